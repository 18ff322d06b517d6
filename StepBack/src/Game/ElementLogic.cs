using StepBack.Models;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using System.Linq;
using System.Text;

namespace StepBack.Game
{
    /// <summary>
    /// Element rules: the six elements beat each other in a ring (Silly, Talkative, Careless,
    /// Wishful, Unlucky, Reasonable, then Silly again), Prism beats all of them, and Neutral and
    /// Void beat nothing. Radiance symbols on a map spread their element over nearby tiles.
    /// </summary>
    public static class ElementLogic
    {
        static readonly Element[] Ring = { Element.Silly, Element.Talkative, Element.Careless, Element.Wishful, Element.Unlucky, Element.Reasonable };

        /// <summary>
        /// True when a beats b.
        /// </summary>
        public static bool IsStrongAgainst(Element a, Element b)
        {
            if (a == Element.Prism) return Ring.Contains(b);
            int ia = Array.IndexOf(Ring, a), ib = Array.IndexOf(Ring, b);
            if (ia < 0 || ib < 0) return false;
            return (ia + 1) % Ring.Length == ib;
        }

        /// <summary>
        /// The element that wins when a meets b; a unless b beats it.
        /// </summary>
        public static Element GetResultingStrongerElement(Element a, Element b) => IsStrongAgainst(b, a) || a == Element.Neutral ? b : a;

        /// <summary>
        /// Damage is the attack power, doubled when the attacker's element beats the defender's and
        /// halved when the defender's beats the attacker's; good tells an advantaged hit.
        /// </summary>
        public static (int damage, bool good) CalculateAttack(Rationale rat, WorldEntity input, WorldEntity output, long attackPower)
        {
            Element attacker = input?.GetElement() ?? Element.Neutral;
            Element defender = output?.GetElement() ?? Element.Neutral;
            long damage = attackPower;
            bool good = IsStrongAgainst(attacker, defender);
            if (good) damage *= 2;
            else if (IsStrongAgainst(defender, attacker)) damage /= 2;
            return ((int)Math.Max(0, damage), good);
        }

        /// <summary>
        /// Sets the entity's own element, and its value when one is given; returns the entity so
        /// templates can chain it.
        /// </summary>
        public static T SetEntityElement<T>(this T entity, Element element, long? value = null) where T : WorldBaseEntity
        {
            entity.Element = element;
            if (value.HasValue) entity.Value = value.Value;
            return entity;
        }

        public static WorldEntity SetEntityElement(this WorldEntity entity, Element element)
        {
            entity.GetEntity().SetEntityElement(element);
            return entity;
        }

        /// <summary>
        /// A character takes its element from what it carries, so the carried item gets the
        /// element (an empty hand is left alone); any other entity gets it itself.
        /// </summary>
        public static T SetCarryElement<T>(this T entity, Element element) where T : WorldBaseEntity
        {
            if (entity is CharacterEntity character)
            {
                if (character.Carry != null && character.Carry.Name != "Nothing") character.Carry.Element = element;
            }
            else entity.Element = element;
            return entity;
        }

        /// <summary>
        /// Reworks a template item: the given stats replace its own, SpeedUp adds to its Value and
        /// HealthUp to its Power, ItemFlags is a bit mask of WorldEntityFlags, Charges gives it a
        /// '$' charge of that power, and PreferredMission is put first among its missions.
        /// The element (Element or element) is set unless LockElement is false and the item
        /// already has a non-neutral element of its own.
        /// </summary>
        public static T CustomizeItem<T>(T item, string Name = null, long? Power = null, string Description = null, long? Value = null,
            int SpeedUp = 0, int HealthUp = 0, Element? Element = null, bool LockElement = true, string PreferredMission = null,
            int ItemFlags = 0, int Charges = 0, Element? element = null) where T : ItemEntity
        {
            if (Name != null) item.Name = Name;
            if (Description != null) item.Description = Description;
            if (Power.HasValue) item.Power = Power.Value;
            if (Value.HasValue) item.Value = Value.Value;
            item.Value += SpeedUp;
            item.Power += HealthUp;

            var newElement = Element ?? element;
            if (newElement.HasValue && (LockElement || (item.Element ?? Models.Element.Neutral) == Models.Element.Neutral))
                item.Element = newElement.Value;

            if (ItemFlags != 0)
                item.Flags = Enum.GetValues(typeof(WorldEntityFlags)).Cast<WorldEntityFlags>().Where(it => (ItemFlags & (1 << (int)it)) != 0).ToArray();

            if (Charges != 0)
            {
                item.Items ??= new List<ItemEntity>();
                item.Items.Add(new ItemConsumable() { Name = "$" + item.Name, Power = Charges, Element = item.Element });
            }

            if (PreferredMission != null)
            {
                var missions = item.Missions?.Where(it => it != PreferredMission).ToList() ?? new List<string>();
                missions.Insert(0, PreferredMission);
                item.Missions = missions;
            }
            return item;
        }

        /// <summary>
        /// Paints the terrain under the controlled entity with the element.
        /// </summary>
        public static void SetControlTerrainElement(Rationale rat, Element element) => rat.GameCtx.GetControlEntity()?.WorldHold?.SetElement(element);

        /// <summary>
        /// The element of the terrain under the controlled entity.
        /// </summary>
        public static Element GetTerrainElement(Rationale rat) => rat?.GameCtx?.GetControlEntity()?.GetEntityTerrainElement() ?? Element.Neutral;

        /// <summary>
        /// The element a map symbol radiates, or null for any other symbol.
        /// </summary>
        public static Element? GetRadianceElement(char sprite) => sprite switch
        {
            'I' => Element.Silly,
            'Q' => Element.Talkative,
            'T' => Element.Careless,
            'W' => Element.Wishful,
            'U' => Element.Unlucky,
            'R' => Element.Reasonable,
            _ => null,
        };

        /// <summary>
        /// For every tile of the map, the elements of the radiance symbols within reach of it
        /// (a diamond of 4 tiles plus the area level).
        /// </summary>
        public static List<Element>[][] CalculateRadiance(LocalArea area, Glyph mapGlyph, int level, ProviderFirmwareContext pfc)
        {
            int width = mapGlyph.size.Width, height = mapGlyph.size.Height;
            int reach = 4 + level;
            var result = new List<Element>[height][];
            for (int y = 0; y < height; y++)
            {
                result[y] = new List<Element>[width];
                for (int x = 0; x < width; x++) result[y][x] = new List<Element>();
            }

            for (int y = 0; y < height; y++)
                for (int x = 0; x < mapGlyph.charArrays[y].Length && x < width; x++)
                {
                    var source = GetRadianceElement(mapGlyph.charArrays[y][x]);
                    if (source == null) continue;
                    for (int j = Math.Max(0, y - reach); j <= Math.Min(height - 1, y + reach); j++)
                        for (int i = Math.Max(0, x - reach); i <= Math.Min(width - 1, x + reach); i++)
                            if (Math.Abs(i - x) + Math.Abs(j - y) <= reach) result[j][i].Add(source.Value);
                }
            return result;
        }

        /// <summary>
        /// One element per tile: the most common one reaching it.
        /// </summary>
        public static Element[][] FlattenRadiance(List<Element>[][] radiance) => radiance.Select(row => row.Select(MostCommonElement).ToArray()).ToArray();

        /// <summary>
        /// Neutral for an empty list; ties go to the element met first.
        /// </summary>
        public static Element MostCommonElement(List<Element> elements) => elements.Count == 0 ? Element.Neutral : elements.GroupBy(it => it).OrderByDescending(g => g.Count()).First().Key;

        /// <summary>
        /// A count of the radiance symbols of a map, one line per element found.
        /// </summary>
        public static string GetScanText(char[][] map)
        {
            var found = map.SelectMany(row => row).Select(GetRadianceElement).Where(it => it != null).GroupBy(it => it.Value);
            var sb = new StringBuilder();
            foreach (var g in found) sb.AppendLine($"{g.Key}: {g.Count()}");
            return sb.Length == 0 ? "No element found" : sb.ToString();
        }

        /// <summary>
        /// Colours each radiance symbol of the map with its element, the map's corner at (x, y).
        /// </summary>
        public static void DrawElementColors(char[][] map, int x, int y)
        {
            for (int j = 0; j < map.Length; j++)
                for (int i = 0; i < map[j].Length; i++)
                {
                    var element = GetRadianceElement(map[j][i]);
                    if (element == null) continue;
                    var (back, fore) = ColorLogic.GetWorldSceneColors(element.Value);
                    ColorGrid.ColorizeRegion(x + i, y + j, 1, 1, back, fore);
                }
        }

        /// <summary>
        /// The natural name with its value, e.g. "Careless Sword (12)".
        /// </summary>
        public static string GetNaturalName(WorldBaseEntity entity) => $"{entity.GetNaturalName()} ({entity.Value})";
    }
}
