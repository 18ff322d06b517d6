/*
 * Serves the game's display text by key. Per-language text files can override the built-in
 * strings, which are held as properties on a shared instance. Init records the language and
 * pronoun mode, indexes the files under the language folder by base name, and reads whether random
 * picks are on; GET calls Init for English itself if nothing did so first, so another language
 * must be initialized before the first lookup. GET reads a key's file once, caches its cleaned
 * non-blank lines, picks one, falls back to the same-named property through reflection when no
 * file matches, and passes the result through ApplySTY. RenderToCsv writes each property's
 * built-in text to a CSV file.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using StepBack.Helpers;
using System.Reflection;
using System.Collections.Generic;

namespace StepBack.Assets
{
    /// <summary>
    /// Static members do the work; the single instance exists only so reflection can read the
    /// instance properties by name. Each string property's name is a lookup key for GET and also
    /// the base file name that overrides it, so renaming a property changes which key and which
    /// file reach that text.
    /// </summary>
    public class RNDSTR
    {
        public const string WAIT = "WAIT";
        public const string LITERALLY = "LITERALLY";
        public const string NEWLINE = "NEWLINE";

        /// <summary>
        /// Sets up shared state for one language and must run before lookups that need a language
        /// other than the default. Entries in the path index are added or overwritten by file name,
        /// never removed.
        /// </summary>
        public static void Init(string lang = "EN")
        {
            // Assigned before the folder path is built, because the path below reads
            // Globals.Language rather than the lang argument.
            Globals.Language = lang;
            // Stored exactly as read; ApplySTY reacts only to the exact values "S" and "TY", and
            // any other value, including null, leaves text unchanged.
            STY = Params.ReadParam("REGENDERIZED_TEXT");

            // Store all file paths
            string folderPath = Path.Combine(Globals.rndstrDir, Globals.Language);
            // A missing language folder gives an empty list, so that language has no file
            // overrides and GET falls back to the properties for every key.
            List<FileInfo> allFiles = GetFilesRecursively(folderPath);
            // The key is the file name without extension, so a file named
            // Mainline1_Backhouse_Line1 with any extension is found by
            // GET("Mainline1_Backhouse_Line1"). When two files share a base name the later one in
            // the list wins; since a folder's own files are listed before its subfolders' files, a
            // file in a subfolder replaces a same-named file above it.
            foreach (var file in allFiles)
                RndstrPathDico[Path.GetFileNameWithoutExtension(file.Name)] = file.FullName;

            // Marks setup as done so GET does not run its own Init, which would switch the
            // language back to the default.
            isInit = true;

            // Check if this should be random or not
            isEnabled = !Params.IsParamSet("NO_RANDOMIZED_TEXT");
        }

        /// <summary>
        /// Exports the built-in text: one header row, then one row per public property whose value
        /// is a string, in the order GetProperties returns them. Values come from the properties
        /// only, so language file overrides and pronoun substitution do not appear in the output.
        /// The file name is relative, so the file is written to the process's current directory and
        /// replaces any existing file of that name.
        /// </summary>
        public static void RenderToCsv()
        {
            // Get all properties of the current class
            PropertyInfo[] properties = singleton.GetType().GetProperties();

            // Collects every row in memory first so the file is written in a single call at the
            // end.
            List<string> lines = new List<string>();

            // join quotes each field and separates fields with commas, so this header row comes
            // out as "DialogueName","DialogueValue".
            string header = join("DialogueName", "DialogueValue"); // "Names","Values"
            lines.Add(header);

            // Loop through each property
            foreach (PropertyInfo property in properties)
            {
                // Get the value of the property
                string value = singleton.GetPropertyValue(typeof(RNDSTR), property.Name) as string;
                // The as cast yields null for a null value or a value that is not a string, and
                // such properties get no row.
                if (value == null) continue;
                string line = join(property.Name, value); // "Names","Values"
                lines.Add(line);
            }
            // WriteAllLines ends each row with a newline; a value that itself contains a line
            // break, such as the quest descriptions holding \r\n, therefore spans more than one
            // physical line inside its quotes.
            File.WriteAllLines("AllBaseDialogue.csv", lines);
        }

        /// <summary>
        /// Resolves a key in this order: lines already cached for it, then its language file, then
        /// the property of the same name, else a not-found message naming the key. When both a file
        /// and a property exist, the file text is used and the property is never read. The result,
        /// whatever its source, goes through ApplySTY before it is returned.
        /// </summary>
        public static string GET(string name)
        {
            // Lazy setup uses Init's default language, so a caller wanting another language calls
            // Init explicitly before the first GET.
            if (!isInit) Init(); // Default to EN
            
            // Kept only when neither a file nor a property matches; for example GET("Foo") with
            // neither returns Text for RNDSTR "Foo" was not found, after ApplySTY.
            string returnValue = $"Text for RNDSTR \"{name}\" was not found";
            // Public properties of the shared instance; their names are the built-in keys.
            PropertyInfo[] properties = singleton.GetType().GetProperties();
            // An exact, case-sensitive name match. It only decides whether the property step
            // further down may run, and it keeps that step from calling GetPropertyValue with a
            // name that would make it throw.
            bool fallback = properties.Any(it => it.Name == name);
            // Becomes true only when file text was found, either in the cache or read from disk in
            // this call.
            bool fileExists = false;

            // Check if it already exists in the dictionary
            if (RndstrDico.TryGetValue(name, out var lines))
            {
                // With random text turned off, index 0, the first non-blank line of the file, is
                // the fixed choice; otherwise PickOne chooses among all cached lines.
                if (isEnabled)
                    returnValue = lines.PickOne(); // Pick a random line         
                else
                    returnValue = lines[0]; // First line (base reference)

                // Marks that file text exists, so the property fallback below is skipped.
                fileExists = true;
            }
            else
            {
                // If not, check if a file with that name exists in Assets/Text/()/RNDSTR
                if(RndstrPathDico.TryGetValue(name, out var fileName))
                {
                    // If it does, add the full text to the dico (exclude empty lines)
                    lines = File.ReadAllLines(fileName);
                    // Blank and whitespace-only lines are dropped before anything else, so index 0
                    // of the cached array is the first non-blank line of the file. Each kept line
                    // is then normalised: the two characters backslash and n become a real
                    // newline, each quote-comma pair is removed, then every remaining double
                    // quote, the typographic apostrophe becomes a plain one, and the ends are
                    // trimmed. Traced: the line "Hello, user", becomes Hello, user.
                    lines = lines.Where(it => !string.IsNullOrWhiteSpace(it))
                        .Select(line => line.Replace("\\n", "\n").Replace("\",", "").Replace("\"", "").Replace("’", "'").Trim())
                        .ToArray();

                    // Cached under the key, so the file is read from disk only on the first GET
                    // for that key; later calls for it take the cached branch above.
                    RndstrDico[name] = lines;

                    // A line is chosen now so the first lookup already returns file text without a
                    // second pass.
                    returnValue = lines.PickOne(); // Pick a random line
                    fileExists = true;
                }
            }

            // if want to force default text
            if(fileExists && Globals.Flags.UseDefaultText)
            {
                // UseDefaultText overrides any random pick made above with the first cleaned line,
                // whether the lines came from the cache or were just read.
                returnValue = lines.First();
            }
            else if(!fileExists || Globals.Flags.UseDefaultText)
            {
                // Try using the property if neither of the two options are valid
                if (fallback)
                {
                    // The branch above already takes file text whenever UseDefaultText is set, so
                    // this branch is reached with file text only when UseDefaultText is off, and
                    // then its condition is false. In effect the property is read only when no
                    // file text exists. If fallback is false here, the not-found message stays as
                    // the result.
                    returnValue = singleton.GetPropertyValue(typeof(RNDSTR), name) as string;
                }
            }

            // Pronoun substitution runs on every result, including property text and the not-found
            // message.
            returnValue = ApplySTY(returnValue);           

            return returnValue;

        }

        /// <summary>
        /// Swaps a fixed set of masculine pronoun forms according to STY: "S" gives the feminine
        /// forms, "TY" the plural ones, and any other value leaves each word as it is. Only exact
        /// whole tokens match, case-sensitively, so "he," or "him." with punctuation attached, or
        /// "HE", are kept. Traced with STY "TY": "He's sure his map works" becomes "They're sure
        /// their map works".
        /// </summary>
        public static string ApplySTY(string text)
        {
            // The text is rebuilt token by token, so the result has the same spacing as the input.
            StringBuilder builder = new StringBuilder();
            // Splitting on single spaces and rejoining with single spaces keeps the original
            // spacing: two spaces in a row give an empty token, which is rejoined into two spaces
            // again. Newlines and tabs are not separators, so a pronoun right after a line break
            // stays joined to it and does not match.
            string[] words = text.Split(' ');

            // Walks every token, including empty ones, so the space count between tokens is
            // preserved.
            for (int i = 0; i < words.Length; i++)
            {
                string word = words[i];
                bool isFirst = i == 0;
                // Used below to avoid appending a space after the last token.
                bool isLast = i == words.Length - 1;

                string modifiedWord;

                // STY is read for each token, and nothing in this loop changes it, so all tokens
                // of one call get the same mode.
                if (STY == "S")
                {
                    // Both the object form and the possessive map to "Her" or "her" here, so "his"
                    // and "him" end up as the same word.
                    modifiedWord = word switch
                    {
                        "He" => "She",
                        "he" => "she",
                        "His" => "Her",
                        "his" => "her",
                        "Him" => "Her",
                        "him" => "her",
                        "He'll" => "She'll",
                        "he'll" => "she'll",
                        "He'd" => "She'd",
                        "he'd" => "she'd",
                        "He's" => "She's",
                        "he's" => "she's",
                        _ => word
                    };
                }
                else if(STY == "TY")
                {
                    // Contractions take the plural verb form, for example "he's" becomes
                    // "they're"; "He'll" and "He'd" keep their own endings.
                    modifiedWord = word switch
                    {
                        "He" => "They",
                        "he" => "they",
                        "His" => "Their",
                        "his" => "their",
                        "Him" => "Them",
                        "him" => "them",
                        "He'll" => "They'll",
                        "he'll" => "they'll",
                        "He'd" => "They'd",
                        "he'd" => "they'd",
                        "He's" => "They're",
                        "he's" => "they're",
                        _ => word
                    };
                }
                else
                {
                    // Any STY other than "S" or "TY" leaves the token as it is.
                    modifiedWord = word;
                }


                // Appended whether or not it was replaced, so unmatched tokens keep their exact
                // text.
                builder.Append(modifiedWord);

                if (!isLast)
                {
                    builder.Append(' ');
                }
            }

            // For a one-token input with no match, the result equals the input.
            return builder.ToString();
        }

        /// <summary>
        /// Looks up a public property by exact name on classType and reads it from this instance;
        /// callers in this class pass typeof(RNDSTR) and the singleton. GET checks fallback first,
        /// and RenderToCsv passes names that reflection just returned, so neither reaches the
        /// missing-name case.
        /// </summary>
        private object GetPropertyValue(Type classType, string propertyName)
        {
            PropertyInfo property = classType.GetProperty(propertyName);
            if (property == null)
            {
                // A plain Exception without the property name; it is thrown only when the name
                // matches no public property of classType.
                throw new Exception("Property not found.");
            }
            // Returns the raw object; callers cast it to string and treat a non-string as null.
            return property.GetValue(this);
        }

        /// <summary>
        /// Checked by GET to decide whether it must run Init with the default language.
        /// </summary>
        private static bool isInit = false;
        /// <summary>
        /// Public, but Init overwrites it from the NO_RANDOMIZED_TEXT parameter, so a value set
        /// before Init does not survive it; within GET only the cached-lines branch reads it.
        /// </summary>
        public static bool isEnabled = true;
        /// <summary>
        /// Needed because the text lives in instance properties; the class keeps no per-instance
        /// data, so one shared instance serves every reflection read.
        /// </summary>
        private static RNDSTR singleton = new RNDSTR();
        /// <summary>
        /// Key to the cleaned non-blank lines of that key's file; filled lazily by GET with one
        /// entry for each key that was looked up and had a file.
        /// </summary>
        private static Dictionary<string, string[]> RndstrDico = new Dictionary<string, string[]>();
        /// <summary>
        /// Key, which is a file base name, to the file's full path; filled by Init and read by GET
        /// to locate a key's file on its first lookup.
        /// </summary>
        private static Dictionary<string, string> RndstrPathDico = new Dictionary<string, string>();
        /// <summary>
        /// Pronoun mode used by ApplySTY; null until Init runs, which leaves text unchanged.
        /// </summary>
        public static string STY = null;

        /// <summary>
        /// Depth-first walk of a folder tree. A missing folder gives an empty list, and the same
        /// existence check ends the recursion.
        /// </summary>
        internal static List<FileInfo> GetFilesRecursively(string folderPath)
        {
            // A fresh list at each level, merged into the caller's list after return, so results
            // from sibling folders never mix out of order.
            List<FileInfo> allFiles = new List<FileInfo>();

            // Check if the directory exists
            if (Directory.Exists(folderPath))
            {
                // Get all files in the current directory
                allFiles.AddRange(Directory.GetFiles(folderPath).Select(f => new FileInfo(f)));

                // Recursively get files in subdirectories
                var directories = Directory.GetDirectories(folderPath);
                // Each subfolder is fully walked before the next one, and every subfolder's files
                // come after all files directly in its parent.
                foreach (var subfolder in directories)
                    allFiles.AddRange(GetFilesRecursively(subfolder));
            }

            // Files directly in folderPath come first in the list, followed by each subfolder's
            // files in turn.
            return allFiles;
        }

        /// <summary>
        /// Surrounds one field with double quotes; for example abc becomes "abc".
        /// </summary>
        internal static string joinValue(string input) => "\"" + input + "\"";
        /// <summary>
        /// Quotes every field with joinValue and joins them with commas; for example join("a", "b
        /// c") returns "a","b c".
        /// </summary>
        internal static string join(params string[] input) => string.Join(',', input.Select(it => joinValue(it)));


        #region Single_use
        // Mainline 1
        public string Caverns_ONCE_InterconnectRejected => "The Interconnect rejected your entrance request";

        // Caverns
        public string Caverns_ONCE_Cavern1_Name => "Vaults of Obsolete Code";
        /// <summary>
        /// Cavern names are fetched through GET like any other key; entries 0, 13 and 14 return "-"
        /// unless a language file with the same name overrides them.
        /// </summary>
        public string Caverns_ONCE_Cavern2_Name => "Pierce and Pierce Bigger";
        public string Caverns_ONCE_Cavern3_Name => "The Flow of Sides";
        public string Caverns_ONCE_Cavern4_Name => "Embracing the Odd";
        public string Caverns_ONCE_Cavern5_Name => "Racing the clock";
        public string Caverns_ONCE_Cavern6_Name => "One Way";
        public string Caverns_ONCE_Cavern7_Name => "Safety nets on the go";
        public string Caverns_ONCE_Cavern8_Name => "Velocity chaining";
        public string Caverns_ONCE_Cavern9_Name => "Hiding in plain sight";
        public string Caverns_ONCE_Cavern0_Name => "-";
        public string Caverns_ONCE_Cavern10_Name => "Low Energy column";
        public string Caverns_ONCE_Cavern11_Name => "Dropdown Funnel";
        public string Caverns_ONCE_Cavern12_Name => "The Large Gauntlet";
        public string Caverns_ONCE_Cavern13_Name => "-";
        public string Caverns_ONCE_Cavern14_Name => "-";
        public string Caverns_ONCE_Cavern15_Name => "Process Climbing";
        #endregion

        #region SIGNPOSTS
        /// <summary>
        /// Short labels with no matched pronoun, so ApplySTY returns them unchanged in every mode.
        /// </summary>
        public string C_Forgemaster => "Forgemaster";
        public string C_OutsidersDen => "Outsiders Den";
        public string C_Library => "Library";
        public string C_Crypt => "Crypt";
        public string C_Cavern => "Cavern";
        public string C_Outpost => "Outpost";
        public string C_Backhouse => "Backhouse";

        public string C_Investigate => "Investigate";
        public string C_Chester => "Chester";
        public string C_Demon => "Demon";
        public string C_Packet => "Packet";
        public string C_DotDotDot => "...";
        public string C_Unknown => "??????";
        #endregion

        #region Trigger
        //Mainline 1
        public string Mainline1_SimulationRoot_Line1 => "You have delayed my leave user, user.";
        /// <summary>
        /// Each numbered LineN is a separate key, and a language file named after one of them
        /// replaces only that line.
        /// </summary>
        public string Mainline1_SimulationRoot_Line2 => "It appears your actions have shielded me from this terrible event. Why do you need my help?";
        public string Mainline1_SimulationRoot_Line3 => "Simon, Grab the artifact and run from the city. We need to survive.";
        public string Mainline1_SimulationRoot_Line4 => "I seek your guidance, user.";

        public string Mainline1_Investigate_Line1 => "Stan rushes to the entrance of the Den to bring Simon some news";
        public string Mainline1_Investigate_Line2 => "Stan: I have located one survivor somewhere south from here. I'll highlight the location of the signal I caught. Hopefully, they are still alive and just weakened from the system failure.";

        public string Mainline1_PickupArtifact_Line1 => "I feel the strength of changing my mind.";
        public string Mainline1_PickupArtifact_Line2 => "hurry and depart from the city. With power comes the ability to make choices. ";
        public string Mainline1_PickupArtifact_Line3 => "I will reflect your purposeful energy through my actions, user.";

        public string Mainline1_Backhouse_Line1 => "Simon arrived at the outpost behind the city.";
        public string Mainline1_Backhouse_Line2 => "No one answered the door, so Simon entered the outpost.";
        public string Mainline1_Backhouse_Line3 => "A communicator was left on a table.";
        public string Mainline1_Backhouse_Line4 => "'Who is this?' Shouted a voice.";
        public string Mainline1_Backhouse_Line5 => "Simon explained the situation.";
        public string Mainline1_Backhouse_Line6 => "'Hurry to the other side of the city, you have no time.' The voice added.";
        public string Mainline1_Backhouse_Line7 => "'Grab a stick from the outpost and keep it on you. Reinforce it with other materials if needed. Ensure it doesn't break.'";
        public string Mainline1_Backhouse_Line8 => "'I'm afraid the city's gate might still be shut. You might need to defend yourself on the way here.'";
        public string Mainline1_Backhouse_Line9 => "'We're situated on the other side of the forest...'";
        public string Mainline1_Backhouse_Line10 => "The communication stopped.";

        public string Mainline1_EnterDen_Line1 => "Simon has arrived at the southern outpost.";
        public string Mainline1_EnterDen_Line2 => "'Quick, come here and get saved.'";
        /// <summary>
        /// With STY "S", ApplySTY turns "his process" into "her process"; with "TY" it becomes
        /// "their process".
        /// </summary>
        public string Mainline1_EnterDen_Line3 => "Simon handed his process to the operator.";
        public string Mainline1_EnterDen_Line4 => "The operator requests Simon to stay.";
        public string Mainline1_EnterDen_Line5 => "'The system will restart at any moment,'";
        public string Mainline1_EnterDen_Line6 => "Said the operation leader.";
        public string Mainline1_EnterDen_Line7 => "'That was a nasty one, what happenned over there?'";
        public string Mainline1_EnterDen_Line8 => "Simon started to explain the situation to the operator-";
        public string Mainline1_EnterDen_Line9 => "Critical simulation error.";
        public string Mainline1_EnterDen_Line10 => "The system ran out of agent seats and has to restart.";
        public string Mainline1_EnterDen_Line11 => "Critical simulation error.";

        // Mainline 2
        public string Mainline2_Start_Line1 => "The world has finally stopped trembling.";
        public string Mainline2_Start_Line2 => "'This is terrible' said Stan";
        /// <summary>
        /// The leading "He" is a standalone token, so ApplySTY swaps it; only the pronoun changes
        /// and the rest of the sentence is kept word for word.
        /// </summary>
        public string Mainline2_Start_Line3 => "He rushes to the control center apparatus.";
        /// <summary>
        /// "him" sits between spaces here, so ApplySTY turns it into "her" or "them".
        /// </summary>
        public string Mainline2_Start_Line4 => "'Oh great.' says Stan, as Simon observes him pressing buttons";
        public string Mainline2_Start_Line5 => "'We literally lost everyone' says Stan.";
        public string Mainline2_Start_Line6 => "Simon doesn't respond.";
        public string Mainline2_Start_Line7 => "'Simon, our entire fleet of Outsiders has disapeared. I can't communicate with the town hall anymore.'";
        public string Mainline2_Start_Line8 => "'We don't have any spare weapons here, go find a sword or something'";
        #endregion

        #region FORGEMASTER_TRIGGER_ONCE
        public string Mainline1_Forgemaster_Intro_Line1 => "Leave me be, I only work for the city's guards.";
        public string Mainline1_Forgemaster_Intro_Line2 => "We require a weapon to assist the team at the southern base, it's a matter of urgency.";
        public string Mainline1_Forgemaster_Intro_Line3 => "It seems like something important must be going on if the outsiders are sending a rando to deal with it. Check out my inventory, but keep it quiet that I showed it to you.";

        public string Mainline1_GotoForgemaster_Line1 => "go back to the city. The gate has been opened. Go see the Forgemaster.";
        public string Mainline1_GotoForgemaster_Line2 => "You sound rushed, user.";




        public string Mainline1_ONCE_PickupArtifact => "Simon picked up a strange thing.";

        public string Mainline1_ONCE_ExitCity => "The breach in the wall was closed from within the city.";

        public string Mainline1_ONCE_CitySignpostText_Part1 => "This is the location of where the portal used to be.";

        public string Mainline1_ONCE_CitySignpostText_Part2 => "We witnessed the StepGate's fiery demise, taking away all of our friends.";

        public string Mainline1_ONCE_CitySignpostText_Part3 => "In an instant, most of us were swept into the void.";

        public string Mainline1_ONCE_BackhouseAttempt2_Part1 => "The communicator doesn't seem to work anymore.";

        public string Mainline1_ONCE_BackhouseAttempt2_Part2 => "I should probably hurry to that other outpost.\u00AD";

        public string Mainline1_ONCE_BackhouseAttempt2_Part3 => "They said it would be somewhere southern of the city's gate.";

        public string Mainline1_ONCE_EnterDenMarkedLocation => "Stan marked the exact location of the survivor.";

        /// <summary>
        /// {carryname} passes through GET unchanged, because neither the file cleaning nor ApplySTY
        /// touches braces; any replacement happens on the returned text.
        /// </summary>
        public string Mainline1_ONCE_EnterDenGetBetterDur => "'You should get that {carryname}'s Durability improved. Try salvaging some junk.' said Stan.";

        public string Mainline1_ONCE_GlennRescuedJoinsParty => "Glenn has joined the Party";

        #endregion

        #region QUESTS
        public string Mainline0_QUEST_Mainline => "MAINLINE0";
        public string Mainline0_QUEST_Subquest1 => "Escape the city";
        public string Mainline0_QUEST_Subquest1_Desc => "A voice from above told you to leave the city";
        public string Mainline0_QUEST_Subquest1_Hint => "There is an opening in the middle of the top wall";

        public string Mainline1_QUEST_Mainline => "Mainline1 : INTO THE FOG";
        public string Mainline1_QUEST_Subquest1 => "Finding help";
        public string Mainline1_QUEST_Subquest1_Desc => "Stuck outside of the city, you need to find help.";
        public string Mainline1_QUEST_Subquest1_Hint => "Find an outpost that you can visit";

        public string Mainline1_QUEST_Subquest2 => "Reaching the Outsiders Den";
        public string Mainline1_QUEST_Subquest2_Desc => "You must reach the Outsiders Den to get help";
        public string Mainline1_QUEST_Subquest2_Hint => "Check your map for the Outsiders Den location";

        public string Mainline1_QUEST_Subquest3 => "Back to the city";
        public string Mainline1_QUEST_Subquest3_Desc => "Simon was asked to find a sword";
        public string Mainline1_QUEST_Subquest3_Hint => "You must come back to the Outsiders Den with a Sword equipped";

        public string Mainline1_QUEST_Subquest4 => "Rescuing the Outsiders";
        public string Mainline1_QUEST_Subquest4_Desc => "Search for the missing Outsiders";
        public string Mainline1_QUEST_Subquest4_Hint => "Navigate to the location marked on your map";

        public string Mainline1_QUEST_Subquest5 => "Return to the Outsiders Den";
        public string Mainline1_QUEST_Subquest5_Desc => "You need to bring Glenn back to Stan";
        public string Mainline1_QUEST_Subquest5_Hint => "Return to the Outsiders Den";
        #endregion

        #region CreditPageText

        // Mainline 2
        public string Mainline2_ReturnToDen_Line1 => "Stan: Glenn, you don't look so good!";
        public string Mainline2_ReturnToDen_Line2 => "Glenn: That's irrelevant. Did Omar come back?";
        public string Mainline2_ReturnToDen_Line3 => "Stan: I think you might be the sole Outsider to make it through the crash.";
        /// <summary>
        /// "he's" is a whole token here, so with STY "TY" this reads "they're definitely".
        /// </summary>
        public string Mainline2_ReturnToDen_Line4 => "Glenn: No doubt about it, he's definitely in that building.";
        public string Mainline2_ReturnToDen_Line5 => "Stan: Which structure?";
        public string Mainline2_ReturnToDen_Line6 => "Glenn: During the System failure, a skyscraper appeared out of nowhere. When I regained consciousness, Omar had vanished.";
        public string Mainline2_ONCE_ReturnToDen_Line6A => "Stan: A crypt!?";
        public string Mainline2_ReturnToDen_Line7 => "Glenn: It's surely worth investigating, but the entrance is blocked by a stone. We need a way to get past it.";
        public string Mainline2_ReturnToDen_Line8 => "Stan: Move quickly and fetch a pickaxe from the City. Also, take the opportunity to repair your weapons.";
        public string Mainline2_ONCE_ReturnToDen_Line8A => "Glenn: We'll make sure to search that place thoroughly.";

        # region FORGEMASTER_TRIGGER_ONCE
        public string Mainline2_Forgemaster_Intro_Line1 => "Returned already and who might this be accompanying you?";
        public string Mainline2_Forgemaster_Intro_Line2 => "If you wish to converse, we can do so within. Additionally, I possess novel merchandise that could pique your curiosity.";
        #endregion

        public string Mainline2_ReturnToDen_StanMarkedLocation => "Stan marked the location of the Crypt on the Map.";

        /// <summary>
        /// Holds real newline characters; ApplySTY splits on spaces only, so each line break stays
        /// inside its token and the layout is returned as written.
        /// </summary>
        public string Mainline2_SecondCrash_ErrorMessage => "SAFEMODE ABORTED\n\nFIRMWARE MODULE IMPROPERLY REMOVED\n\n>SCHEDULING MODULE REINSTALL..\n\n>REBOOTING SYSTEM NOW...";

        #region QUESTS_ 2

        public string Mainline2_QUEST_Mainline => "Mainline2 : THERE ARE NO MEMORIES NOW";
        public string Mainline2_QUEST_Subquest1 => "Facing the crypt";
        public string Mainline2_QUEST_Subquest1_Desc => "Investigate the crypt in the southern region";
        public string Mainline2_QUEST_Subquest1_Hint => "Get a Pickaxe in the city then avigate to the crypt on your map";

        public string Mainline2_QUEST_Subquest2 => "Investigate the secret of the crypt";
        /// <summary>
        /// The \r\n here is already a real line break in the property value; only file lines go
        /// through GET's conversion of the two-character sequence backslash n.
        /// </summary>
        public string Mainline2_QUEST_Subquest2_Desc => "Simon and Glenn are searching the for traces of Omar\r\nin the Crypt that surfaced in the Careless Sector.";
        public string Mainline2_QUEST_Subquest2_Hint => "Activate the Toggle switches and find your way to the manual update chamber";
        #endregion QUESTS

        public string Mainline2_SimonElevateCall => "Simon, Grab the artifact and";

        // Mainline 3
        #region QUESTS_
        public string Mainline3_QUEST_Mainline => "Mainline3 : NOTHING LEFT BEHIND";
        public string Mainline3_QUEST_Subquest1 => "Harvest the Ethereal Power";
        public string Mainline3_QUEST_Subquest1_Desc => "Stan requested the party to investigate the nearby locations to gather Prism crystals.";
        public string Mainline3_QUEST_Subquest1_Hint => "Complete the three Caverns marked on your map";

        public string Mainline3_QUEST_Subquest2 => "Return to the Backhouse";
        public string Mainline3_QUEST_Subquest2_Desc => "Use the key to unlock the Backhouse and find \r\nthe Master Key.";
        public string Mainline3_QUEST_Subquest2_Hint => "Go to the Backhouse and use the Key on the door.";

        public string Mainline3_QUEST_Subquest3 => "Investigate the greater cavern";
        public string Mainline3_QUEST_Subquest3_Desc => "A nearby cavern is outputting higher\r\nlevels of energy.";
        public string Mainline3_QUEST_Subquest3_Hint => "Find the cavern and capture the Ethereal Clovers.";

        public string Mainline3_QUEST_Subquest4 => "Return to the Backhouse for next steps";
        public string Mainline3_QUEST_Subquest4_Desc => "Return to the Backhouse for\r\nthe next steps.";
        public string Mainline3_QUEST_Subquest4_Hint => "Go to the Backhouse.";

        public string Mainline3_QUEST_Subquest5 => "Find the Library";
        public string Mainline3_QUEST_Subquest5_Desc => "Use the Any Key to unlock the Library";
        public string Mainline3_QUEST_Subquest5_Hint => "Go to the Library and use the Any Key on the door.";
        #endregion QUESTS
        public string Mainline3_ONCE_StanJoinsParty => "Stan has joined the Party";

        // Mainline 4
        #region QUESTS_
        public string Mainline4_QUEST_Mainline => "Mainline4 : The walls are falling";
        public string Mainline4_QUEST_Subquest1 => "End of scenario";
        public string Mainline4_QUEST_Subquest1_Desc => "End of scenario";
        public string Mainline4_QUEST_Subquest1_Hint => "There is no more story for now. Explore the world to find new challenges.";
        #endregion QUESTS

        #endregion

        #region CITY_GUARD
        /// <summary>
        /// Guard texts are plain keys, so each can be overridden by a language file of the same
        /// name.
        /// </summary>
        public string CityGuard_ENTRANCE => "Hello there, citizen. Glad to see you're still doing well. Can I help you with something?";
        public string CityGuard_TALK_TEXT => "We're all still under the shock of the portal collapsing. Keep your chin up, we can probably still bring everyone back. I sure hope so.";
        public string CityGuard_TALK2_TEXT => "Unfortunately, Grand was one of the casualties. Sounds like no taxes are going to be collected for a while.";
        public string CityGuard_TALK3_TEXT => "The city Commander was away the system during the crash. No orders have been given to us since, so we're stuck waiting right now.";
        public string CityGuard_LEAVE_TEXT => "Stay safe and don't forget to save your process.";
        public string CityGuard_TALK => "Inquire about the disaster.";
        public string CityGuard_TALK2 => "Wonder if the Mayor has shown up yet.";
        public string CityGuard_TALK3 => "Ask about the city's security.";
        /// <summary>
        /// "his" is a standalone token, so under "S" this ends with "her work."
        /// </summary>
        public string CityGuard_LEAVE => "Let the Guard do his work.";
        #endregion CITY_GUARD

        #region BUTTONS_CORE
        public string Core_ENTRANCE_PROD => "THE CORE IS CURRENTLY IN PRODUCTION";
        public string Core_ENTRANCE_UNLOADED => "THE CORE IS SUSPENDED";
        public string Core_INTERFACE => "INTERFACE";
        public string Core_LEAVE => "LEAVE";
        public string Core_LEAVE_TEXT => "INTERACTION ABORTED";
        #endregion

        #region LARRY
        public string Larry_ENTRANCE_TEXT => "Hello, fellow seeker of arcane remedies! My shelves overflow with potions aplenty.";
        public string Larry_LEAVE_TEXT => "Goodbye, traveler! I hope to see you again in the near future!";
        public string Larry_TALK_TEXT => "Greetings! You'd think it's silent here, but it's more like a tightly woven tapestry of souls. All bundled up, they are.";
        public string Larry_TALK2_TEXT => "You can use them to change the element of the terrain you're standing on. Experienced crafters can also use them to change a weapon's element.";
        public string Larry_BUY_TEXT => "As you observe, I offer many potions for purchase.";
        public string Larry_TALK => "Learn about the threats in this zone";
        public string Larry_TALK2 => "Tell me how shards work";
        /// <summary>
        /// "his" is replaced by ApplySTY, giving "their wares" under "TY".
        /// </summary>
        public string Larry_BUY => "Request the potion seller exhibit his wares";
        public string Larry_LEAVE => "Exit the potion store";
        public string Larry_TOOPOOR => "Oh, I'm afraid you don't have enough. But there's money nearby, go find some.";
        public string Larry_CANBUY => "A wise investment, indeed! May your health flourish.";
        #endregion LARRY

        #region CAPTAIN_HARRY
        public string Harry_ENTRANCE_TEXT => "Are you sure you're protected? It's hazardous out there.";
        public string Harry_BUY_TEXT => "Use this rescue item to get to safety.";
        public string Harry_LEAVE_TEXT => "Return anytime, I've got loads of supplies.";
        public string Harry_TALK_TEXT => "Circuits and switches control the doors here. It's really simple, you'll catch on.";
        public string Harry_TALK2_TEXT => "It’s straightforward. If you’re in trouble, use the rescue gem to teleport to safety.";
        public string Harry_TALK3_TEXT => "Some elements are stronger than others. Neutral entities inherit from the terrain's element. Weapons can also deal extra damage when used a terrain with the same elemental charge.";
        public string Harry_BUY => "Reveal your protection offer.";
        public string Harry_TALK => "Share what you know about this region.";
        public string Harry_TALK2 => "Can you explain your rescue service?";
        public string Harry_TALK3 => "How does elemental damage work?";
        /// <summary>
        /// Both "him" and "his" are standalone tokens, so under "TY" this reads "Let them focus on
        /// their items."
        /// </summary>
        public string Harry_LEAVE => "Let him focus on his items.";
        public string Harry_TOOPOOR => "Bummer, you don't have the funds. Dig deeper, you'll uncover some gold.";
        public string Harry_CANBUY => "Excellent pick, you won't be disappointed. That item is always handy.";
        #endregion CAPTAIN_HARRY

        #region FORGEMASTER
        public string Forgemaster_Mainline1_ENTRANCE => "Greetings, my name is the smith, and this is my forge. Peruse my offerings at your leisure, or, if you prefer, let us engage in idle conversation.";
        public string Forgemaster_Mainline1_TALK => "Hoodlums? They're kin, but keep it hush-hush. You're a stranger to me though, and I have to keep breathing, so no discounts for you.";
        public string Forgemaster_Mainline2_ENTRANCE => "While the others were confined, I was left free to roam. Why? My arsenal is too valuable to the guards.";
        public string Forgemaster_Mainline2_TALK => "The city is in a state of chaos, with the church vanishing and those within still missing. Business, however, is booming for me and my weapon sales.";
        public string Forgemaster_Mainline3_ENTRANCE => "Come get your goods and upgrades";
        public string Forgemaster_Mainline3_TALK => "Forgemaster_Mainline3_TALK is not set";
        public string Forgemaster_Mainline4_ENTRANCE => "Forgemaster_Mainline4_ENTRANCE is not set";
        public string Forgemaster_Mainline4_TALK => "Forgemaster_Mainline4_TALK is not set";

        public string Forgemaster_SALVAGE_TEXT => "Salvaging, you say? Well, what do you have in mind? Please hand over whatever you would like me to salvage for you.";
        public string Forgemaster_UPGRADE_TEXT => "Of course, dear customer. I would be happy to upgrade your weapon for you. Just bring it by my shop and I'll get to work.";
        public string Forgemaster_REPAIR_TEXT => "My expertise in weapon repair is unparalleled. Bring me your damaged gear and I'll make it good as new.";
        public string Forgemaster_LEAVE_TEXT => "Ah, departing already? Well, goodbye for now. If you need my services again, you know where to find me.";
        public string Forgemaster_BUY_TEXT => "Request the forge master exhibit his wares.";
        public string Forgemaster_TALK => "Consult with the blacksmith.";
        public string Forgemaster_BUY => "Request the forge master exhibit his wares.";
        public string Forgemaster_SALVAGE => "Gather scraps for crafting tools.";
        public string Forgemaster_UPGRADE => "Consult the weapon-crafter about augmentations.";
        public string Forgemaster_REPAIR => "Enhance the longevity of your weapons. ";
        public string Forgemaster_LEAVE => "Depart at once.";
        public string Forgemaster_TOOPOOR => "Unfortunately, I can't extend credit at this time. Try again when you have more financial resources.";
        public string Forgemaster_CANBUY => "Glad to see you're happy with your purchase! I hope it's everything you hoped for.";
        public string Forgemaster_REPAIRNOTHING => "What do you mean, you want me to fix nothing?";
        public string Forgemaster_SALVAGEGOOD => "Interesting, that produced quite a few resources. I wonder how you plan on using them?";
        public string Forgemaster_REPAIRGOOD => "Looks like your weapon is getting some much-needed help. You could say I'm fixing what's broken, if you will. Or, you know, not. Up to you.";

        #endregion FORGEMASTER

        #region GLENN
        public string Glenn_Mainline1_ENTRANCE => "Hi, I'm Glenn. I have no idea where Omar is currently, but I'm in serious trouble and need assiGlennce.";
        public string Glenn_Mainline1_TALK => "I was on the verge of collapse when the system crashed. I'm in shock that I'm even conscious. I'm begging for a healing item.";
        public string Glenn_LEAVE_TEXT => "Hold on, I can't let you go and leave me here to perish.";
        public string Glenn_HELP_TEXT => "I'm ready to depart. Let's return to Stan.";
        public string Glenn_HELP_BAD => "This isn't enough to fix me.";
        public string Glenn_HELP_OKAY => "I suppose this will suffice.";
        public string Glenn_HELP_GOOD => "Perfect! This will help me get moving again.";
        public string Glenn_TALK => "Could you tell me what occurred?";
        public string Glenn_HELP => "Give Glenn a healing item.";
        /// <summary>
        /// "his" is swapped by ApplySTY, e.g. "her current state." under "S".
        /// </summary>
        public string Glenn_LEAVE => "Abandon Glenn in his current state.";

        public string Glenn_Mainline1_RescuingDone_Part1 => "I'm ready to depart. Let's return to Stan.";

        public string Glenn_Mainline1_RescuingDone_Part2 => "You and Glenn embark on a journey to the Outsiders Den.";

        public string Glenn_Mainline1_ThanksForRescuing_Part1 => "Thank you again. If you hadn't come by I would have been done for. Actually, why did you come for me?";

        public string Glenn_Mainline1_ThanksForRescuing_Part2 => "Stan told me to come look for you and Omar. We should look for him now, no?";

        public string Glenn_Mainline1_ThanksForRescuing_Part3 => "Yes but no. We need to go back to the Outsiders Den.";

        public string Glenn_Mainline1_ThanksForRescuing_Part4 => "Last thing I remember was the system crashing and then when I awoke Omar was not there anymore and there was a strange building that wasn't there before.";

        /// <summary>
        /// "He" opens the sentence as its own token, so ApplySTY swaps it in both modes.
        /// </summary>
        public string Glenn_Mainline1_ThanksForRescuing_Part5 => "He must have gotten into the strange building somehow. We need to find a way in.";

        public string Glenn_Mainline1_ThanksForRescuing_Part6 => "Stan should have something that will let us get past that mess of boulders. Let's head there now.";

        #endregion GLENN

        #region STAN
        /// <summary>
        /// The value comes from a DialogueTree member instead of a literal; GET and RenderToCsv
        /// read it through the same reflection path as the other properties, and RenderToCsv writes
        /// no row for it if it is not a string.
        /// </summary>
        public string OutsidersDen_Mainline1_DIALOGUE_NOWEAPON => DialogueTree.Stan_Mainline1_OutsidersDen_NOWEAPON;
        public string OutsidersDen_Mainline1_TALK_NOWEAPON => "I'm scanning the surroundings for survivors. You need to bring back a better weapon.";
        public string OutsidersDen_Mainline1_ENTRANCE_NOWEAPON => "Still haven't found any survivor...";
        public string OutsidersDen_Mainline1_ENTRANCE => "You should be well equipped now that you have a suitable weapon. I'll highlight the location of the signal I caught. Hopefully, they are still in the area and just weakened from the system failure.";
        public string OutsidersDen_Mainline1_TALK => "A sword will do the trick. Go out and look for any crash survivor at the location on your map.";
        public string OutsidersDen_Mainline1_DIALOGUE => DialogueTree.Stan_Mainline1_OutsidersDen_HASWEAPON;
        public string OutsidersDen_Mainline2_DIALOGUE => DialogueTree.Stan_Mainline2_OutsidersDen_DIALOGUE;
        public string OutsidersDen_Mainline2_TALK => "It seems like all of these creatures roaming around are linked to the missing ones. Something turned them into monsters. I need more time to investigate this phenomenon, maybe this crypt could help us understand what is happenning.";
        public string OutsidersDen_Mainline2_ENTRANCE => "Go investigate the crypt, maybe that could answer some questions.";
        public string OutsidersDen_Mainline3_DIALOGUE => DialogueTree.Stan_Mainline3_OutsidersDen_DIALOGUE;
        public string OutsidersDen_Mainline3_TEXT => "Go to the Backhouse, I'll join you later.";

        public string OutsidersDen_Mainline3A_ENTRANCE => "Get 3 Ethereal Clovers and come back";
        public string OutsidersDen_Mainline3B_ENTRANCE => "Get the Master Key at the Backhouse";
        public string OutsidersDen_Mainline3C_ENTRANCE => "Investigate the Cavern above the City Backhouse";
        public string OutsidersDen_Mainline3D_ENTRANCE => "Investigate the Library for the missing signal";
        public string OutsidersDen_Mainline4_TALK => "[STORY MISSING] Relink the Library";
        public string OutsidersDen_Mainline4_ENTRANCE => "[STORY MISSING] CONTEXT EXHAUSTED";

        public string OutsidersDen_VIMARKET_TEXT => "Let me improve your ability to carry my burden";
        public string OutsidersDen_SAVE_TEXT => "Would you like to save your progress? Absolutely, it's always a good idea to save your work.";
        public string OutsidersDen_HEAL_TEXT => "I'm willing to try, but I can't guarantee I'll be able to fix everything.";
        public string OutsidersDen_LEAVE_TEXT => "I guess I'll catch you later, Simon.";
        public string OutsidersDen_VIMARKET => "Open [ERROR]";
        public string OutsidersDen_TALK => "Speak with Stan.";
        public string OutsidersDen_SAVE => "Save your game progress at the Outsiders Den.";
        public string OutsidersDen_HEAL => "Restore the health of your group.";
        public string OutsidersDen_LEAVE => "Leave the Outsiders Den.";
        public string OutsidersDenRemote_LEAVE => "Disconnect from the Outsiders Den.";

        #endregion STAN

        #region OMAR
        public string Stone_ENTRANCE => "Why do people always inquire about my culinary skills? I'm not a professional chef, you know?";
        public string Stone_TALK_TEXT => "After years of searching, I have finally found my inner peace in this spot.";
        public string Stone_THREATEN => "Menace the boulder with an item.";
        public string Stone_BECOMESAD => "I suppose we must go through with this. I can't say I'm thrilled about it. My heart is heavy and my spirits are low. But if this is what must be done, then I will move.";
        /// <summary>
        /// {WEAPON} stays literal text through GET; ApplySTY ignores braces.
        /// </summary>
        public string Stone_REFUSESAD => "The weight of this {WEAPON} holds no power over me, what is your intention?";
        /// <summary>
        /// Only the he, his and him forms are swapped, so "it" and "its" here stay as written, and
        /// the real newlines stay inside their tokens.
        /// </summary>
        public string Stone_TRANSFORM => "The stone lay there, broken and alone, as it realized the harsh reality that sometimes, even the closest companions can turn against you, and cause you pain. It could only hope that one day, it would be able to move on and heal from this betrayal. \n> \n\nBut for now, the stone was left to mourn the loss of a friendship and the destruction caused by the one it thought it could trust.";
        public string Stone_LEAVE_TEXT => "My next stop is to realign my energy centers before we meet again.";
        public string Stone_TALK => "Converse with the Boulder.";
        public string Stone_LEAVE => "Let's rock and roll our way out of here";

        public string Sadstone_ENTRANCE => "The stone lay there, forsaken and alone, as memories of happier times with you flooded its mind. Now, it can only feel the weight of betrayal and sorrow.";
        public string Sadstone_TALK => "Converse with the Gloomy Pebble.";
        public string Sadstone_ASKTOMOVE => "Encourage the Gloomy Boulder to shift its position once more.";
        public string Sadstone_WILLTRY => "I can attempt to move forward, but what's the point? You took everything I loved away. Why should I bother to keep going? I'll try, but don't force me.";
        public string Sadstone_LEAVE_TEXT => "...";
        public string Sadstone_TALK_TEXT => "The memories of your betrayal still haunt me, even though we used to be close.";
        public string Sadstone_LEAVE => "Allow the gloomy boulder to sink in its sorrows.";

        #endregion

        #region TREES
        /// <summary>
        /// Several trees share the same ENTRANCE and LEAVE text, but each is a separate key, so a
        /// language file can override one tree's line without affecting the others.
        /// </summary>
        public string CareTree_ENTRANCE => "I'm not sure if I'm a pine tree or a fir tree, I'm coniferous.";
        public string CareTree_TALK_TEXT => "Well, hello there! Life as a tree? It's all about sunbathing and slow growth. Worries? Nah, I'll leaf those to the shrubs.";
        public string CareTree_TALK2_TEXT => "Those Talkative and Unlucky trees just can't leaf well enough alone, always rustling up trouble with their endless chatter.";
        public string CareTree_LEAVE_TEXT => "I'll contact you later, but I'm not sure why we are chatting. I'm just a tree, after all.";
        public string CareTree_TALK => "Communicate with the tree.";
        public string CareTree_TALK2 => "Spill the sap on the latest buzz.";
        public string CareTree_LEAVE => "Bark your way out of here.";

        public string CubeTree_ENTRANCE => "I'm not sure if I'm a pine tree or a fir tree, I'm coniferous.";
        public string CubeTree_TALK_TEXT => "Listen up, my non-photosynthetic friend. Life as a tree? It's all about patience and photosynthesis. Oh, and the occasional stone drama. Speaking of which, did you hear about Rocky and his sand heist last autumn? Classic Rocky.";
        public string CubeTree_TALK2_TEXT => "Those Wishful trees are always barking up the wrong branch, dreaming of leaves they'll never sprout!";
        public string CubeTree_LEAVE_TEXT => "I'll contact you later, but I'm not sure why we are chatting. I'm just a tree, after all.";
        public string CubeTree_TALK => "Communicate with the tree.";
        public string CubeTree_TALK2 => "Spill the sap on the latest buzz.";
        public string CubeTree_LEAVE => "Bark your way out of here.";

        public string WishTree_ENTRANCE => "I'm not sure if I'm a pine tree or a fir tree, I'm coniferous.";
        public string WishTree_TALK_TEXT => "Greetings, wanderer! My branches sway to celestial harmonies, and your words? Like comet trails—brief, yet enchanting.";
        public string WishTree_TALK2_TEXT => "Oh, those Unlucky and Careless trees are always losing their leaves in the wind, they should really branch out and get a grip!";
        public string WishTree_LEAVE_TEXT => "I'll contact you later, but I'm not sure why we are chatting. I'm just a tree, after all.";
        public string WishTree_TALK => "Communicate with the tree.";
        public string WishTree_TALK2 => "Spill the sap on the latest buzz.";
        public string WishTree_LEAVE => "Bark your way out of here.";

        public string SilTree_ENTRANCE => "I'm not sure if I'm a pine tree or a fir tree, I'm coniferous.";
        public string SilTree_TALK_TEXT => "Well, hello there! You're not a stone, are you? I've heard they have corners like jackhammers. Terrifying!";
        public string SilTree_TALK2_TEXT => "Oh dear, I hope the other trees don't come rustling through here; their branches are always so unpredictable!";
        public string SilTree_LEAVE_TEXT => "I'll contact you later, but I'm not sure why we are chatting. I'm just a tree, after all.";
        public string SilTree_TALK => "Communicate with the tree.";
        public string SilTree_TALK2 => "Spill the sap on the latest buzz.";
        public string SilTree_LEAVE => "Bark your way out of here.";

        public string UnTree_ENTRANCE => "I'm not sure if I'm a pine tree or a fir tree, I'm coniferous.";
        public string UnTree_TALK_TEXT => "Ah, a non-leafy visitor! You see, my roots are firmly planted in the soil of stoicism. Your words, like a gentle breeze, barely rustle my leaves.";
        public string UnTree_TALK2_TEXT => "Those Talkative trees are always barking up the wrong branch, chattering away without a leaf of sense!";
        public string UnTree_LEAVE_TEXT => "I'll contact you later, but I'm not sure why we are chatting. I'm just a tree, after all.";
        public string UnTree_TALK => "Communicate with the tree.";
        public string UnTree_TALK2 => "Spill the sap on the latest buzz.";
        public string UnTree_LEAVE => "Bark your way out of here.";

        public string ResTree_ENTRANCE => "I'm not sure if I'm a pine tree or a fir tree, I'm coniferous.";
        public string ResTree_TALK_TEXT => "Greetings, fellow observer! You know, I've always admired the sprightly ferns—they're like the forest's perpetual dancers. Meanwhile, I'm rooted here, swaying gently in the breeze. Envy? Oh, just a leaf.";
        public string ResTree_TALK2_TEXT => "I must admit, I find the other trees quite intriguing. It's like they have a story for every breeze that passes through the forest.";
        public string ResTree_LEAVE_TEXT => "I'll contact you later, but I'm not sure why we are chatting. I'm just a tree, after all.";
        public string ResTree_TALK => "Communicate with the tree.";
        public string ResTree_TALK2 => "Spill the sap on the latest buzz.";
        public string ResTree_LEAVE => "Bark your way out of here.";
        #endregion

        #region SYSTEM

        /// <summary>
        /// System messages go through the same file override and ApplySTY steps as dialogue.
        /// </summary>
        public string System_Warning1_Line1 => "Warning: Eternal Degrade will contain flashy visuals and loud noises.";
        public string System_Warning1_Line2 => "This software is currently in early development and may contain unintentional glitches.";
        public string System_Warning1_Line3 => "Thanks for understanding.";
        public string System_Warning2_Line1 => "Do not let yourself get influenced by the simulated entities.";
        public string System_Warning2_Line2 => "Always remember that.";
        /// <summary>
        /// GET returns {trigger} literally; filling it in is left to whoever uses the returned
        /// text.
        /// </summary>
        public string System_TriggerNotFound => "Game script error: Failed to find code for trigger: {trigger}";

        /// <summary>
        /// {passive} is likewise returned unreplaced.
        /// </summary>
        public string System_PassiveNotFound => "Game script error: Failed to find code for passive: {passive}";

        /// <summary>
        /// Same placeholder as the trigger message; GET does not fill it in.
        /// </summary>
        public string System_FailedInterconnect => "Failed Interconnect {trigger}";

        #endregion
    }
}
