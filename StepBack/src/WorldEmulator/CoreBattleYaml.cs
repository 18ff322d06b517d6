/*
 * Loads a battle description from a YAML file and picks nodes of its decision tree by name. The
 * constructor fills Battle from the file and sets CurrentNode to "ROOT". GetNode then reads
 * Battle's ROOT and TREE entries, so the file must hold both.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using YamlDotNet.Core;
using YamlDotNet.RepresentationModel;
using YamlDotNet.Serialization;


namespace StepBack.WorldEmulator
{
    public class CoreBattleYaml
    {
        public static CoreBattleYaml Instance { get; set; }
        public dynamic Battle = null;
        public string CurrentNode = null;
        public CoreBattleYaml(string dbName)
        {
            string yamlPath = Path.Combine(Globals.battleDir, dbName + ".yml");
            // Deserializing without a target type turns the YAML into nested dictionaries and
            // lists, which Battle reaches through dynamic indexing.
            var deserializer = new DeserializerBuilder().IgnoreUnmatchedProperties().Build();

            using (var reader = new StringReader(File.ReadAllText(yamlPath)))
            {
                Battle = deserializer.Deserialize(reader);
            }
            CurrentNode = "ROOT";
        }

        public dynamic GetNode(CoreBattleContext context)
        {
            // At the root, the player's stance chooses which ROOT entry names the next node:
            // Attack reads Root["Attack"], and any other stance reads Root["Defense"].
            if (CurrentNode == "ROOT")
            {
                if(context.PlayerStance == CoreBattleStance.Attack)
                {
                    dynamic Root = Battle["ROOT"];
                    string oppositeStance = Root["Attack"];
                    IEnumerable<dynamic> currentChildren = Battle["TREE"];
                    // FirstOrDefault returns null when no TREE entry has a matching Name.
                    return currentChildren.FirstOrDefault(it => it["Name"] == oppositeStance);
                }

                else
                {
                    dynamic Root = Battle["ROOT"];
                    string oppositeStance = Root["Defense"];
                    IEnumerable<dynamic> currentChildren = Battle["TREE"];
                    return currentChildren.FirstOrDefault(it => it["Name"] == oppositeStance);
                }
                
            }
            else
            {
                string current = CurrentNode;
                IEnumerable<dynamic> currentChildren = Battle["TREE"];
                return currentChildren.FirstOrDefault(it => it["Name"] == current);
            }
        }

    }
}
