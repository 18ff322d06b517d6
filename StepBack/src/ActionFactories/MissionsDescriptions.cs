/*
 * Maps mission identifiers to display text. On the first Get call, reflection reads every public
 * property of a fresh instance into a static dictionary keyed by property name. Later lookups
 * strip the "MISSION_" prefix before searching that dictionary, and unknown names get a fallback
 * message that quotes the mission as given.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace StepBack.ActionFactories
{
	public class MissionsDescriptions
	{
		private static bool init = false;
		private static Dictionary<string, string> Descriptions = new Dictionary<string, string>();
		
		public static string Get(string mission)
		{
			if (!init) Init();

			// Replace removes every occurrence of the prefix, so "MISSION_Slice" looks up "Slice".
			// A null mission throws here.
			if (Descriptions.TryGetValue(mission.Replace("MISSION_", ""), out string v)) return v;
			
			return $"Description of [ {mission} ] could not be found";
		}

		private static void Init()
		{
			var desc = new MissionsDescriptions();
			// Any public string property added below becomes a lookup entry, keyed by its exact
			// name. A non-string value would be stored as null through the as cast.
			PropertyInfo[] properties = typeof(MissionsDescriptions).GetProperties();
			foreach (var pi in properties)
			{
				var val = pi.GetValue(desc);
				Descriptions[pi.Name] = val as string;
			}
			// Set only after the dictionary is filled, so Init runs once per process.
			init = true;
		}

		public string Punch => "Punch the opponent as hard as possible";
		public string Smash => "Swing your weapon into the opponent [-1Dur]";
		public string Crash => "A massive impact causing the weapon to break ";
		public string Slice => "Cut your opponent twice in succession [2xAtk][-3Dur]";
		public string Sacrifice => "May the sacrifice of the blade destroy my enemy [Dur+Atk|2xAtk]";
		public string Stomp => "Bonk goes the weapon [-1Dur]";
		public string Stab => "The pointy bit is the strongest [-1Dur]";
		public string PowerStomp => "Swing your hammer from side to side [3xAtk][-5Dur]";
		public string Charge => "Charge your weapon for the next blow [7xAtk][-10Dur]";
		public string Bash => "Collision between a thing and a hard thing [-1Dur]";
		public string Throw => "Throw the darn thing [1xDur]";
		public string Rescue => "Evacuate to a safe location";
		public string Elevate => "Attempt to exploit a pointer";
	}

}
