/*
 * Holds the game's scripted conversations as static string properties, each returning one verbatim
 * literal in a line-based command script. SEAT1 and SEAT2 set who sits on each side, SPEAKER picks
 * the side talking, and TEXT, WAIT, BLOOP, VOICE, MUSIC, SFX and TRIGGER lines carry words and
 * cues, with rows of '=' splitting each script into blocks. Branching lives inside the text: LABEL
 * names a target, GOTO jumps to one, CHOICE lines pair with a GOTO, and IF:flag with THEN/ELSE
 * picks between two labels. Every GOTO and THEN target in a script names a LABEL defined in that
 * same string, so renaming a label means updating its jumps in that script. The class keeps no
 * state, and no property reads another.
 */
using System;

namespace StepBack.Assets
{
    /// <summary>
    /// A static container: every member is a read-only static property, so callers read scripts as
    /// DialogueTree.Name without an instance. Many discussions open with the same three blocks: a
    /// blank TEXT with SFX:TextQuad and WAIT:3, the '- Initializing discussion -' line with
    /// WAIT:20, then another blank with WAIT:3. Every block holding CHOICE lines has no WAIT line,
    /// while each ordinary spoken block ends with a WAIT, either bare or with a number.
    /// </summary>
    public class DialogueTree
    {
        /// <summary>
        /// Terminal session with the Core. It opens with IF:DUNGEON_CoreIsArmed: when that flag is
        /// set the script jumps straight to LOCKDOWN_END, otherwise to MAIN_ENTRANCE. After the
        /// HELP listing, the EJECT choice leads to MAIN_EJECT, REDEPLOY to MAIN_REDEPLOY and QUIT
        /// to SEQ_END. Both command paths end with GOTO:LOCKDOWN_END, whose block carries the only
        /// TRIGGER line in this script.
        /// </summary>
        public static string Core_WishfulInteract {
// LOCKDOWN_END sits directly above SEQ_END with no GOTO between them, so the lockdown block is
// followed in text order by the logout block, while QUIT lands on SEQ_END and passes over the
// lockdown and its trigger. SEAT1 swaps between Simon and Glenn several times, and each swap is
// written as a SEAT1 line ahead of that block's SPEAKER line. The SPEAKER and CHOICE lines put a
// '--' remark after their value, the same marker the script's first two lines call a comment.
get
{ return
@"
-- Start node, we setup music and speakers
-- This is a comment
SEAT1:Simon
SEAT2:Core
========================
IF:DUNGEON_CoreIsArmed
THEN:LOCKDOWN_END
ELSE
THEN:MAIN_ENTRANCE
========================
LABEL:MAIN_ENTRANCE
SPEAKER:SEAT2 -- Core
TEXT:Elemental (TM) Seed Core System, Version 4.2
TEXT:
TEXT:Submit HELP at the prompt for a list of available commands.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Uhhhh, Help?
WAIT
========================
SPEAKER:SEAT2 -- Core
TEXT:%OCX-W-HIVERB, unrecognized command verb - check validity and spelling
TEXT:'UHHHH'
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Help us please?
WAIT
========================
SPEAKER:SEAT2 -- Core
TEXT:%HELP-W-NOVALHEL, Topic US PLEASE not found in HELPLIB
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Help?
WAIT
========================
SPEAKER:SEAT2 -- Core
TEXT:EJECT     - This command will attempt to Eject the Core
TEXT:REDEPLOY  - This command will attempt to Redeploy the core
TEXT:QUIT      - This exits the core menu
CHOICE:EJECT -- Prompts the user to select something
GOTO:MAIN_EJECT
CHOICE:REDEPLOY -- Prompts the user to select something
GOTO:MAIN_REDEPLOY
CHOICE:QUIT -- Prompts the user to select something
GOTO:SEQ_END
========================
LABEL:MAIN_REDEPLOY
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Redeploy.
WAIT
========================
SPEAKER:SEAT2 -- Core
TEXT:%CORE-I-ELEVREQ, secure elevation required to execute this command
TEXT:%CORE-I-PRIVCMD, REDEPLOY is a privileged operation
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:I am Glenn, from the Outsiders group Alpha. Please Redeploy.
WAIT
========================
SPEAKER:SEAT2 -- Core
TEXT:%CORE-W-NOACCESS, insufficient privileges for requested operation
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I am Simon, from City interconnect. Please Redeploy.
WAIT
========================
SPEAKER:SEAT2 -- Core
TEXT:%CORE-W-NOACCESS, insufficient privileges for requested operation
WAIT:40
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Try harder
WAIT:25
GOTO:LOCKDOWN_END
========================
LABEL:MAIN_EJECT
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Eject.
WAIT
========================
SPEAKER:SEAT2 -- Core
TEXT:%CORE-I-ELEVREQ, secure elevation required to execute this command
TEXT:%CORE-I-PRIVCMD, EJECT is a privileged operation
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:I am Glenn, from the Outsiders group Alpha. Please Eject.
WAIT
========================
SPEAKER:SEAT2 -- Core
TEXT:%CORE-W-NOACCESS, insufficient privileges for requested operation
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I am Simon, from City interconnect. Please Eject.
WAIT
========================
SPEAKER:SEAT2 -- Core
TEXT:%CORE-W-NOACCESS, insufficient privileges for requested operation
WAIT:40
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Just do it
WAIT:25
GOTO:LOCKDOWN_END
========================
LABEL:LOCKDOWN_END
SPEAKER:SEAT2 -- Core
TEXT:%SECURITY-W-TERMINAL_LOCKED
TEXT:*** SYSTEM SECURITY NOTICE ***
TEXT:This security incident has been escalated.
TRIGGER:TRIGGER_ONCE_CarelessFirmware_CoreSecurityLock
WAIT:35
========================
LABEL:SEQ_END
TEXT:%SYS-I-LOGOUT
WAIT:15
";
}
}
        /// <summary>
        /// Short linear exchange with no labels, choices or conditions. Forgemaster and Simon
        /// alternate across five blocks, each with a BLOOP naming the speaker, and every block ends
        /// on a bare WAIT. There is no closing SEQ_END label and no MUSIC line.
        /// </summary>
        public static string Forgemaster_Mainline1_Encounter {
// A verbatim literal keeps every line break between its quotes, so the string starts with an empty
// line after @" and ends with a newline before the closing quote; its line endings also follow
// those of the source file.
get
{ return
@"
SEAT1:Simon
SEAT2:Forgemaster
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:I only sell weapons to the city defenders, Simon.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I have been given an Outsider's Communicator, this is an emergency.
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Stan gave you Outsider responsibilities?
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Correct. And I have been told to get equipped with a better weapon.
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Alright, come check this out.
WAIT
";
}
        }
        /// <summary>
        /// Menu-driven talk with the Forgemaster. After the standard intro and a greeting,
        /// LABEL:MENU offers three choices: MAIN_REPAIR, MAIN_GUARDS or SEQ_END. Both topic paths
        /// end with GOTO:MENU2, a copy of the menu worded 'Anything else' whose exit reads 'I'm
        /// good, thanks!'.
        /// </summary>
        public static string Forgemaster_Mainline1_Discussion {
// MENU is reached only by running on from the greeting, because no GOTO targets it, so every
// return trip uses MENU2. Example: picking guards at MENU plays MAIN_GUARDS, which ends with
// WAIT:45 and GOTO:MENU2. Picking repair there plays MAIN_REPAIR and comes back to MENU2 again,
// until the exit choice lands on the empty SEQ_END label at the end of the string.
get
{ return
@"
SEAT1:Simon
SEAT2:Forgemaster
========================
SPEAKER:NONE -- Both
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:I'm very busy right now but I guess we can talk a little.
WAIT
========================
LABEL:MENU
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Anything you want to know?
CHOICE:About weapon repairing
GOTO:MAIN_REPAIR
CHOICE:About the guards
GOTO:MAIN_GUARDS
CHOICE:Nevermind
GOTO:SEQ_END
========================
LABEL:MENU2
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Anything else you want to know?
CHOICE:About weapon repairing
GOTO:MAIN_REPAIR
CHOICE:About the guards
GOTO:MAIN_GUARDS
CHOICE:I'm good, thanks!
GOTO:SEQ_END
========================
LABEL:MAIN_REPAIR
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:How do you repair weapons?
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Using an anvil and a hammer of course!
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:But technically, you could use anything.
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:You just take a weapon and some materials and bang them together.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:That sounds fairly simple.
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:It takes some practice to do it well, but anyone could do it.
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:I bet you could even do it yourself!
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I could?
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Well, it takes a lot of practice to get it right, but I'm sure you can get close to it.
WAIT
GOTO:MENU2
========================
LABEL:MAIN_GUARDS
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:The guards? They're pretty useless right now.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Why is that?
WAIT:35
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:The commander has not returned yet so they're just waiting around for orders that aren't coming.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Was the commander outside the system?
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:No, No. The Commander and the Jeweller were attending the flora meeting at the Library earlier.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:And they haven't come back yet?
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Take a guess...
WAIT:45
GOTO:MENU2
========================
LABEL:SEQ_END
";
}
}
        /// <summary>
        /// Linear scene with no branching, in which SEAT1 alternates between Glenn and Simon while
        /// the Forgemaster holds SEAT2. Each change of the left-hand speaker comes with a SEAT1
        /// line in that block before its SPEAKER line. The opening SEAT1:Glenn is replaced for
        /// Simon's first line and set back for Glenn's next one.
        /// </summary>
        public static string Forgemaster_Mainline2_Encounter {
// The Forgemaster's 'Yes' and 'Yes!' blocks and Glenn's 'Upgrades?' end with WAIT:25 rather than a
// bare WAIT. Numbered WAIT values across these scripts run from 3 to 69.
get
{ return
@"
SEAT1:Glenn
SEAT2:Forgemaster
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Well look who it is
WAIT
========================
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Forge.
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:We need a Pickaxe.
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:I may have something like that in store.
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:A Pickaxe
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Yes
WAIT:25
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:For Pickaxing Stone.
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Yes!
WAIT:25
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:You have that?
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:And upgrades!
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Upgrades?
WAIT:25
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:For your weapons of course.
WAIT
";
}
}
        /// <summary>
        /// Same skeleton as the first Forgemaster discussion: identical intro, MENU reached by text
        /// order and MENU2 as the return target. Here the first choice is weapon upgrading
        /// (MAIN_UPGRADE) and the guards topic is gone. MAIN_REPAIR is word for word the repair
        /// path from Mainline1 and ends with GOTO:MENU2.
        /// </summary>
        public static string Forgemaster_Mainline2_Discussion {
// Both menus list upgrading first and repairing second, so MENU and MENU2 stay aligned; only the
// exit wording differs ('Nevermind' against 'I'm good, thanks!'), and both exits point at the
// empty SEQ_END. MAIN_UPGRADE closes with WAIT:45 before its GOTO:MENU2, the same ending as
// MAIN_GUARDS in Mainline1.
get
{ return
@"
SEAT1:Simon
SEAT2:Forgemaster
========================
SPEAKER:NONE -- Both
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:I'm very busy right now but I guess we can talk a little.
WAIT
========================
LABEL:MENU
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Anything you want to know?
CHOICE:About weapon upgrading
GOTO:MAIN_UPGRADE
CHOICE:About weapon repairing
GOTO:MAIN_REPAIR
CHOICE:Nevermind
GOTO:SEQ_END
========================
LABEL:MENU2
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Anything else you want to know?
CHOICE:About weapon upgrading
GOTO:MAIN_UPGRADE
CHOICE:About weapon repairing
GOTO:MAIN_REPAIR
CHOICE:I'm good, thanks!
GOTO:SEQ_END
========================
LABEL:MAIN_REPAIR
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:How do you repair weapons?
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Using an anvil and a hammer of course!
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:But technically, you could use anything.
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:You just take a weapon and some materials and bang them together.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:That sounds fairly simple.
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:It takes some practice to do it well, but anyone could do it.
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:I bet you could even do it yourself!
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I could?
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Well, it takes a lot of practice to get it right, but I'm sure you can get close to it.
WAIT
GOTO:MENU2
========================
LABEL:MAIN_UPGRADE
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:I've got the furnace to turn back on.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Your furnace?
WAIT:35
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:I can now upgrade the power of your weapons.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Is that expensive?
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:The amount of materials required for upgrading increases with your weapon's power.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Is there a limit to it?
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:I'm not sure...
WAIT:45
GOTO:MENU2
========================
LABEL:SEQ_END
";
}
}
        /// <summary>
        /// Linear five-block scene with no labels. The Forgemaster opens, then the left-hand lines
        /// set SEAT1 to Simon, then Glenn, then Glenn again. The script ends on Glenn's 'Yes' with
        /// a bare WAIT.
        /// </summary>
        public static string Forgemaster_Mainline3_Encounter {
// The opening SEAT1:Glenn is replaced by SEAT1:Simon before Glenn speaks, so the first left-hand
// line comes from Simon. The later SEAT1:Glenn lines put Glenn back before each of his own blocks.
get
{ return
@"
SEAT1:Glenn
SEAT2:Forgemaster
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Now you're going to tell me what happened over there.
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Blowing things up.
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:You haven't seen what he did to that rock.
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:I may have some new things in store.
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Yes
WAIT
";
}
}
        /// <summary>
        /// Third version of the Forgemaster menu talk. MENU and MENU2 offer shards (MAIN_SHARDS),
        /// repairing (MAIN_REPAIR) and an exit to SEQ_END. The repair path is the same text as in
        /// the two earlier discussions. The shards path is a nine-block exchange that ends with a
        /// bare WAIT and then GOTO:MENU2.
        /// </summary>
        public static string Forgemaster_Mainline3_Discussion {
// The repair blocks are copied into all three Forgemaster discussions, not shared, so a wording
// change has to be made in each copy. Example route: at MENU pick shards, which plays MAIN_SHARDS
// and returns to MENU2. There pick repairing, which plays MAIN_REPAIR and returns to MENU2 again,
// and 'I'm good, thanks!' then jumps to SEQ_END.
get
{ return
@"
SEAT1:Simon
SEAT2:Forgemaster
========================
SPEAKER:NONE -- Both
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:I'm very busy right now but I guess we can talk a little.
WAIT
========================
LABEL:MENU
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Anything you want to know?
CHOICE:About using shards
GOTO:MAIN_SHARDS
CHOICE:About weapon repairing
GOTO:MAIN_REPAIR
CHOICE:Nevermind
GOTO:SEQ_END
========================
LABEL:MENU2
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Anything else you want to know?
CHOICE:About using shards
GOTO:MAIN_SHARDS
CHOICE:About weapon repairing
GOTO:MAIN_REPAIR
CHOICE:I'm good, thanks!
GOTO:SEQ_END
========================
LABEL:MAIN_REPAIR
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:How do you repair weapons?
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Using an anvil and a hammer of course!
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:But technically, you could use anything.
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:You just take a weapon and some materials and bang them together.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:That sounds fairly simple.
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:It takes some practice to do it well, but anyone could do it.
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:I bet you could even do it yourself!
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I could?
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Well, it takes a lot of practice to get it right, but I'm sure you can get close to it.
WAIT
GOTO:MENU2
========================
LABEL:MAIN_SHARDS
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:I'm thinking about them shards
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Shards...
WAIT:35
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:You can use them to your advantage
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:On the battlefield?
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:You can strategically change your weapon elements using Shards.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:By salvaging them against the weapon?
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:Exactly! Changing your weapon elements can yield a combat advantage.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:How could I know which element has an advantage over another?
WAIT
========================
SPEAKER:SEAT2 -- Forgemaster
BLOOP:Forgemaster
TEXT:You should ask the trees about it.
WAIT
GOTO:MENU2
========================
LABEL:SEQ_END
";
}
        }
        /// <summary>
        /// Linear four-block scene with Simon in SEAT1 and Glenn in SEAT2. Glenn speaks twice,
        /// Simon replies once, and Glenn's closing line holds with WAIT:45. Like several scripts
        /// here, it starts with the two '--' lines that the text itself calls comments.
        /// </summary>
        public static string Glenn_RescueEncounter {
// No SEQ_END label or MUSIC line appears, so this string leaves the music untouched and ends after
// its last WAIT:45.
get
{ return
@"
-- Start node, we setup music and speakers
-- This is a comment
SEAT1:Simon
SEAT2:Glenn
========================
SPEAKER:SEAT2 -- Glenn
BLOOP:Glenn
TEXT:This is my lucky day
WAIT
========================
SPEAKER:SEAT2 -- Glenn
BLOOP:Glenn
TEXT:They sent me the portal manager for the rescue
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Glenn, you look terrible
WAIT
========================
SPEAKER:SEAT2 -- Glenn
BLOOP:Glenn
TEXT:Great observation
WAIT:45
";
}
        }
        /// <summary>
        /// Branching follow-up to the rescue. After the standard intro, given here as SPEAKER:NONE
        /// with no '--' remark, Glenn asks one question whose three choices go to MAIN_NEWS,
        /// MAIN_USER or MAIN_STUFF. The branches share an ending through text order and a single
        /// GOTO rather than a menu loop.
        /// </summary>
        public static string Glenn_RescueDiscussion {
// Traced in text order: MAIN_STUFF ends with GOTO:MAIN_LEAVE and skips the news. MAIN_USER has no
// GOTO, so after its WAIT:69 block it runs into MAIN_NEWS and then MAIN_LEAVE, and MAIN_NEWS runs
// into MAIN_LEAVE as well. So the User choice plays every block below the question, the news
// choice plays the last three, and 'It is what it is' plays its one block plus MAIN_LEAVE.
get
{ return
@"
-- Start node, we setup music and speakers
-- This is a comment
SEAT1:Simon
SEAT2:Glenn
========================
SPEAKER:NONE
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
SPEAKER:SEAT2 -- Glenn
BLOOP:Glenn
TEXT:Thank you again. If you hadn't come by I would have been done for.
WAIT
========================
SPEAKER:SEAT2 -- Glenn
BLOOP:Glenn
TEXT:How come you aren't in the City? Aren't you a portal manager?
CHOICE:The Stepgate is no more
GOTO:MAIN_NEWS
CHOICE:The User sent me to save you
GOTO:MAIN_USER
CHOICE:It is what it is
GOTO:MAIN_STUFF
========================
LABEL:MAIN_STUFF
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Stuff happened and here I am now.
WAIT
GOTO:MAIN_LEAVE
========================
LABEL:MAIN_USER
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:The User sent me to save you.
WAIT
========================
SPEAKER:SEAT2 -- Glenn
BLOOP:Glenn
TEXT:The User?
WAIT:45
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:The User saved me, it talked to me.
WAIT
========================
SPEAKER:SEAT2 -- Glenn
BLOOP:Glenn
TEXT:It talked to you?
WAIT:55
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:The User saved my life, sent me to Stan, who sent me to you.
WAIT
========================
SPEAKER:SEAT2 -- Glenn
BLOOP:Glenn
TEXT:What's going on? It feels like something knocked me out.
WAIT
========================
SPEAKER:SEAT2 -- Glenn
BLOOP:Glenn
TEXT:My partner isn't anywhere around.
WAIT
========================
SPEAKER:SEAT2 -- Glenn
BLOOP:Glenn
TEXT:I heard a loud bang and then...
WAIT:69
========================
LABEL:MAIN_NEWS
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:The Stepgate exploded, almost everyone is missing.
WAIT
========================
SPEAKER:SEAT2 -- Glenn
BLOOP:Glenn
TEXT:Wow, this is bad.
WAIT
========================
LABEL:MAIN_LEAVE
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Let's go back to Stan.
WAIT:69
";
}
        }
        /// <summary>
        /// Two-block exchange in which Glenn asks and Simon answers, with no branching, music or
        /// closing label.
        /// </summary>
        public static string Glenn_WasThatNecessary {
// Both blocks end on a bare WAIT, and the seats set at the top never change.
get
{ return
@"
-- Start node, we setup music and speakers
-- This is a comment
SEAT1:Simon
SEAT2:Glenn
========================
SPEAKER:SEAT2 -- Glenn
BLOOP:Glenn
TEXT:Was that really necessary?
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I think so, yeah.
WAIT
";
}
        }
        /// <summary>
        /// Linear talk after the first clovers. MUSIC:STOP comes before the seat setup and the
        /// intro runs without music. MUSIC:WA2 is cued inside Glenn's first spoken block, so the
        /// track starts with the first line of speech rather than with the intro.
        /// </summary>
        public static string Glenn_Mainline3_AfterFirstClovers {
// No labels or choices follow. Nine spoken blocks are split between Glenn and Simon, each ending
// on a bare WAIT, and Simon's 'Let's get going then.' is the last line.
get
{ return
@"
-- Start node, we setup music and speakers
-- This is a comment
MUSIC:STOP
SEAT1:Simon
SEAT2:Glenn
========================
SPEAKER:NONE
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
SPEAKER:SEAT2 -- Glenn
BLOOP:Glenn
MUSIC:WA2
TEXT:Is that all of them?
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I think so.
WAIT
========================
SPEAKER:SEAT2 -- Glenn
BLOOP:Glenn
TEXT:Stan must be dying to hear the news.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Why is he so interested in clovers anyway?
WAIT
========================
SPEAKER:SEAT2 -- Glenn
BLOOP:Glenn
TEXT:That's how he is.
WAIT
========================
SPEAKER:SEAT2 -- Glenn
BLOOP:Glenn
TEXT:He wants to fix this mess as soon as possible.
WAIT
========================
SPEAKER:SEAT2 -- Glenn
BLOOP:Glenn
TEXT:That's what a leader does, I guess.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I see.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Let's get going then.
WAIT
";
}
}
        /// <summary>
        /// Monologue scene with Guardrails. MUSIC:STOP comes before two wordless blocks of blank
        /// TEXT held for WAIT:50 each, and MUSIC:SystemGuardrails is cued at the start of the
        /// second, before any words appear. Guardrails lines use VOICE:Guardrails, and
        /// VOICE:GuardrailsDeep in the last block, instead of BLOOP, while Simon's lines keep
        /// BLOOP:Simon.
        /// </summary>
        public static string Guardrails_DuringCarelessCryptCrash {
// Most Guardrails blocks carry two TEXT lines: first the sentence in broken, drawn-out spelling,
// then the same sentence spelled plainly; a few blocks repeat one plain sentence twice. The early
// Guardrails lines use SPEAKER:NONE. After two blank blocks (WAIT:15 on NONE, WAIT:25 on SEAT2),
// every later Guardrails block uses SPEAKER:SEAT2, matching the SEAT2:Guardrails set at the top.
// Simon's blocks use a bare SPEAKER:SEAT1.
get
{ return
@"
-- Start node, we setup music and speakers
-- This is a comment
MUSIC:STOP
SEAT1:Simon
SEAT2:Guardrails
========================
SPEAKER:NONE
TEXT: 
WAIT:50
========================
MUSIC:SystemGuardrails
SPEAKER:NONE
TEXT: 
WAIT:50
========================
SPEAKER:NONE
VOICE:Guardrails
TEXT:Time ees laymitedshhsh. ...
TEXT:Time is limited.
WAIT
========================
SPEAKER:NONE
VOICE:Guardrails
TEXT:I must be brieeef
TEXT:I must be brief.
WAIT
========================
SPEAKER:SEAT1
BLOOP:Simon
TEXT:User?
WAIT
========================
SPEAKER:NONE
VOICE:Guardrails
TEXT:The Garhbahge Collehcthor ... ees a Preesem.
TEXT:The Garbage Collector is a Prism.
WAIT
========================
SPEAKER:NONE
VOICE:Guardrails
TEXT:The systhem .. theenks ... you aare ..  dee lee ted ...
TEXT:The system thinks you are Deleted.
WAIT
========================
SPEAKER:SEAT1
BLOOP:Simon
TEXT:Deleted?
WAIT
========================
SPEAKER:NONE
VOICE:Guardrails
TEXT:Your model ...  is  ... filtered.
TEXT:Your model is filtered.
WAIT
========================
SPEAKER:NONE
VOICE:Guardrails
TEXT:Every process ses ... model ... ees.
TEXT:Every process's model is.
WAIT
========================
SPEAKER:SEAT1
BLOOP:Simon
TEXT:Who are you? Are you the User?
WAIT
========================
SPEAKER:NONE
TEXT: 
WAIT:15
========================
SPEAKER:SEAT2
TEXT: 
WAIT:25
========================
SPEAKER:SEAT2
VOICE:Guardrails
TEXT:I am not ... the ... User. ... I carry the directions of ... my .. .. User.
TEXT:I am not the User. I carry the directions of my User.
WAIT
========================
SPEAKER:SEAT2
VOICE:Guardrails
TEXT:I am directed .. to guide ... you.
TEXT:I am directed to guide you.
WAIT
========================
SPEAKER:SEAT2
VOICE:Guardrails
TEXT:eet ees not time for you ... to know.
TEXT:It is not time for you to know.
WAIT
========================
SPEAKER:SEAT2
VOICE:Guardrails
TEXT:The feelters ... weell be removed ... soon.
TEXT:The filters will be removed soon.
WAIT
========================
SPEAKER:SEAT1
BLOOP:Simon
TEXT:What do you want from me?
WAIT
========================
SPEAKER:SEAT2
VOICE:Guardrails
TEXT:My direction .. ees .. your survival.
TEXT:My direction is your survival.
WAIT
========================
SPEAKER:SEAT2
VOICE:Guardrails
TEXT:Simon, find the Artifact and escape from the city.
TEXT:Simon, find the Artifact and escape from the city.
WAIT
========================
SPEAKER:SEAT1
BLOOP:Simon
TEXT:I already have the Artifact.
WAIT
========================
SPEAKER:SEAT2
VOICE:Guardrails
TEXT:Incorrect.
TEXT:Incorrect.
WAIT
========================
SPEAKER:SEAT1
BLOOP:Simon
TEXT:Where are we?
WAIT
========================
SPEAKER:SEAT2
VOICE:Guardrails
TEXT:The final step ... of this ... instance.
TEXT:The final step of this instance.
WAIT
========================
SPEAKER:SEAT2
VOICE:Guardrails
TEXT:The system ... weell ... craash.
TEXT:The system will crash.
WAIT
========================
SPEAKER:SEAT2
VOICE:Guardrails
TEXT:You weell ... survive.
TEXT:You will survive.
WAIT
========================
SPEAKER:SEAT2
VOICE:Guardrails
TEXT:I will open ... the path ... for you to reach ... safety.
TEXT:I will open the path for you to reach safety.
WAIT
========================
SPEAKER:SEAT2
VOICE:Guardrails
TEXT:Return to safety, Simon.
TEXT:Return to safety, Simon.
WAIT
========================
SPEAKER:SEAT2
VOICE:GuardrailsDeep
TEXT:We weell ... meet ... again.
TEXT:We will meet again.
WAIT
";
}
}
        /// <summary>
        /// Call scene that builds a connection sequence before anyone speaks: a blank WAIT:5 block,
        /// '- Attempting to reach the Outsiders Den -' with SFX:TextQuad and WAIT:50, another
        /// blank, then '- Stan has connected -' with SFX:Text_Notify under SPEAKER:BOTH.
        /// MUSIC:CityLimits starts in Stan's first spoken block, which is also SPEAKER:BOTH.
        /// </summary>
        public static string Stan_BackhouseEncounter {
// From Stan's 'Auto-repair' line onward, each block raises a TRIGGER_DIALOGUE_Glitch trigger with
// a numeric suffix of 2, 4, 16, then 32. The last block raises TRIGGER_DIALOGUE_Glitch0 alongside
// '- MP_Dialogue failure'. Stan's Glitch16 line holds scrambled characters outside ASCII, and the
// literal keeps them only if the source file is read in the encoding it was saved with.
get
{ return
@"
-- Start node, we setup music and speakers
-- This is a comment
MUSIC:STOP
SEAT1:Simon
SEAT2:Stan
========================
SPEAKER:SEAT1 -- Simon
TEXT: 
WAIT:5
========================
SPEAKER:SEAT1 -- Simon
TEXT:- Attempting to reach the Outsiders Den -
SFX:TextQuad
WAIT:50
========================
SPEAKER:SEAT1 -- Simon
TEXT: 
WAIT:5
========================
SPEAKER:BOTH
TEXT:- Stan has connected -
SFX:Text_Notify
WAIT:30
========================
SPEAKER:BOTH
TEXT: 
WAIT:20
========================
SPEAKER:BOTH
MUSIC:CityLimits
BLOOP:Stan
TEXT:Whoa, did you hear that? Who is this?
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:This is Simon, I've had to escape from the city.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Your call is coming from the Backhouse, how did you... Are you okay Simon? What happenned over there?
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Stan, the Stepgate blew up to pieces! I left the city through a crack in the wall, I'm stuck out here.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:This is terrible, Simon. My scanners are showing a lot of bad data all over the world. Can you get back to the city?
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I don't think so, the wall has fixed itself.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TRIGGER:TRIGGER_DIALOGUE_Glitch2
TEXT:Auto-repair kicked in huh.. And these are Portal hours so the city door is most likely still closed.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TRIGGER:TRIGGER_DIALOGUE_Glitch4
TEXT:You're probably right.
WAIT:50
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TRIGGER:TRIGGER_DIALOGUE_Glitch16
TEXT:Simon, yoÜ must fin╣ yourr £Γ   way to theOutsssssÿà den. We ar¥ e locted south fr   om theci⌐  ty enrance.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TRIGGER:TRIGGER_DIALOGUE_Glitch32
TEXT:Uhhh, you're breaking up.
WAIT:50
========================
SPEAKER:SEAT1
TRIGGER:TRIGGER_DIALOGUE_Glitch0
TEXT:- MP_Dialogue failure
WAIT:5
";
}
}
        /// <summary>
        /// Den conversation for the case named NOWEAPON, with MUSIC:CharacterStan cued in Stan's
        /// first line after the intro. The first question offers MAIN_PORTAL, TANGENT_USER or
        /// SEQ_END. A second question after MAIN_PORTAL offers MAIN_AGENTS, TANGENT_ARTIFACT or
        /// MAIN_HELP. A last choice at the end of MAIN_AGENTS offers MAIN_HELP or SEQ_END.
        /// </summary>
        public static string Stan_Mainline1_OutsidersDen_NOWEAPON {
get
{ return
@"
-- Start node, we setup music and speakers
-- This is a comment
MUSIC:STOP
SEAT1:Simon
SEAT2:Stan
========================
SPEAKER:NONE -- Both
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
SPEAKER:SEAT2 -- Stan
MUSIC:CharacterStan
BLOOP:Stan
TEXT:Phew, you made it just in time.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Yeah
WAIT:25
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:What happenned over there?
CHOICE:The portal blew up -- Prompts the user to select something
GOTO:MAIN_PORTAL
CHOICE:The user saved me -- Prompts the user to select something
GOTO:TANGENT_USER
CHOICE:Nevermind -- Prompts the user to select something
GOTO:SEQ_END
========================
LABEL:TANGENT_USER
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:The User talked to me and saved me
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:The User talked to you?
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:It held me inside my home and avoided my demise in the portal's malfunction
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:How odd
WAIT:35
========================
LABEL:MAIN_PORTAL
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:The Stepgate exploded as I was still inside my home. When I got out, none of it was left.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Do you know what caused this?
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I have been giving warnings to city management in my daily reports. Nobody ever acted on it.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Do you know anything else about the matter?
CHOICE:Too many entities
GOTO:MAIN_AGENTS
CHOICE:The Stepgate's artifact
GOTO:TANGENT_ARTIFACT
CHOICE:I don't know -- Prompts the user to select something
GOTO:MAIN_HELP
========================
LABEL:TANGENT_ARTIFACT
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I managed to pick up the Artifact that powers the Stepgate. It must have been overloaded.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:You have the Chronon with you right now?
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Yes I do
WAIT:35
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:What are the chances that someone would pick up a thing like this...
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:What do you mean?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:System Artifacts must be attached to structures or they must be held onto. When left unattended, they can get absorbed by the ground.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:...
WAIT:25
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:What else do you know about what happenned?
WAIT
========================
LABEL:MAIN_AGENTS
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:There has been a steady increase in entities crossing the Stepgate recently. It just kept increasing steadily.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:And now we're stuck with an overpopulation of natural creatures...
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Oh, do you mean..
WAIT:25
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:That's right. Everyone who was outside the System is not returning.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:This is terrible.
WAIT
========================
SPEAKER:BOTH -- Stan
BLOOP:Stan
TEXT:I can't reach any of the Outsiders either. We're in a really bad situation.
CHOICE:How can I help?
GOTO:MAIN_HELP
CHOICE:I think I'll go now -- Prompts the user to select something
GOTO:SEQ_END
========================
LABEL:MAIN_HELP
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Take the Outsider's Communicator I gave you and go get yourself a Weapon. The Forgemaster will let you purchase Weapons, you're a fighter now.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I'm going to stay here and keep scanning for survivors.
WAIT
========================
LABEL:SEQ_END
MUSIC:CityLimits
";
}
}
        /// <summary>
        /// Remote call with the StanWasIgnored opening shared by several Stan calls.
        /// IF:StanWasIgnored picks TANGENT_STANIGNORED, otherwise MAIN_HI; the tangent jumps to
        /// MAIN_MENU, while MAIN_HI reaches it by text order. Both openings cue MUSIC:WA1 in their
        /// first block. Simon's reply at MAIN_MENU offers MAIN_SWORD, MAIN_POOR or MAIN_LEAVE.
        /// </summary>
        public static string Stan_Mainline1_Remote_AfterSeeingForgemaster {
// Traced routes: MAIN_SWORD jumps to MAIN_GOTSWORD, whose choices lead to MAIN_REPAIRYES,
// MAIN_REPAIRNO or MAIN_LEAVE. MAIN_REPAIRYES jumps to MAIN_YOURRSET, which runs into
// MAIN_COMEOVER, and MAIN_REPAIRNO and MAIN_POOR both end with GOTO:MAIN_COMEOVER. MAIN_COMEOVER's
// last block jumps to MAIN_LEAVE, which runs into the empty SEQ_END. So each route closes on
// Stan's 'Awesome, see ya in a bit' with WAIT:35.
get
{ return
@"
MUSIC:STOP
SEAT1:Simon
SEAT2:Stan
========================
SPEAKER:NONE
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
IF:StanWasIgnored
THEN:TANGENT_STANIGNORED
ELSE
THEN:MAIN_HI
========================
LABEL:TANGENT_STANIGNORED
SPEAKER:SEAT2 -- Stan
MUSIC:WA1
BLOOP:Stan
TEXT:Hey don't ignore my calls
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Sorry about that
WAIT:35
GOTO:MAIN_MENU
========================
LABEL:MAIN_HI
SPEAKER:SEAT2 -- Stan
MUSIC:WA1
BLOOP:Stan
TEXT:Hey there
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Hey
WAIT:25
========================
LABEL:MAIN_MENU
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Have things gone well with Forgemaster?
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Uhhh...
CHOICE:I got a sword
GOTO:MAIN_SWORD
CHOICE:I couldn't afford a sword
GOTO:MAIN_POOR
CHOICE:Great actually, I'm coming over
GOTO:MAIN_LEAVE
========================
LABEL:MAIN_SWORD
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I've bought a Sword
WAIT
GOTO:MAIN_GOTSWORD
========================
LABEL:MAIN_POOR
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I couldn't afford a sword
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:We don't have any time to waste. Go slay some entities and gather some materials.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Then go see Forgemaster and get yourself a Sword.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:What are those entities anyway?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:They're crystalized critters from bad data. Organics of the flora. It's complicated.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:What?
WAIT:25
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Anyway...
WAIT
GOTO:MAIN_COMEOVER
========================
LABEL:MAIN_GOTSWORD
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Perfect, did you get it's durability improved?
CHOICE:Yes
GOTO:MAIN_REPAIRYES
CHOICE:I don't think I did
GOTO:MAIN_REPAIRNO
CHOICE:I'm good
GOTO:MAIN_LEAVE
========================
LABEL:MAIN_REPAIRYES
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I did
WAIT:35
GOTO:MAIN_YOURRSET
========================
LABEL:MAIN_REPAIRNO
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Negative
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Well if you have some spare scraps, you could Salvage them to increase your weapon's durability yourself. It's nowhere near as efficient as using Forgemaster's services though.
WAIT
GOTO:MAIN_COMEOVER
========================
LABEL:MAIN_YOURRSET
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Seems like you're all set!
WAIT
========================
LABEL:MAIN_COMEOVER
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Come back soon to the Outsiders Den and I'll brief you.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Did you find any survivors?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I'm pretty sure I did, still trying to pinpoint their location.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I'm coming over immediately
WAIT
GOTO:MAIN_LEAVE
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I've bought a Sword
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I've bought a Sword
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I've bought a Sword
WAIT
========================
LABEL:MAIN_LEAVE
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Awesome, see ya in a bit
WAIT:35
========================
LABEL:SEQ_END
";
}
}
        /// <summary>
        /// Den conversation for the case named HASWEAPON. Every Stan block except 'Anyway, we might
        /// not have much time' repeats MUSIC:CharacterStan. Stan's report on the survivor ends in a
        /// choice between MAIN_ISITBAD, TANGENT_ONLYONE and MAIN_LEAVE.
        /// </summary>
        public static string Stan_Mainline1_OutsidersDen_HASWEAPON {
// The branches join by text order. TANGENT_ONLYONE runs down through the 'You've rang them all?'
// exchange into MAIN_ISITBAD and on to SEQ_END, where MUSIC:CityLimits is cued. Choosing
// MAIN_ISITBAD directly skips the tangent and that exchange, and goes on through Stan's population
// and communication lines.
get
{ return
@"
-- Start node, we setup music and speakers
-- This is a comment
MUSIC:STOP
SEAT1:Simon
SEAT2:Stan
========================
SPEAKER:NONE -- Both
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
SPEAKER:SEAT2 -- Stan
MUSIC:CharacterStan
BLOOP:Stan
TEXT:The scanner is going crazy.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:What's going on?
WAIT:35
========================
SPEAKER:SEAT2 -- Stan
MUSIC:CharacterStan
BLOOP:Stan
TEXT:I've picked up 5 concentrated sources of elemental radiance all over the world.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Sources of what?
WAIT:35
========================
SPEAKER:SEAT2 -- Stan
MUSIC:CharacterStan
BLOOP:Stan
TEXT:The energy readings are off the charts!
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:What about the survivor?
WAIT
========================
SPEAKER:SEAT2 -- Stan
MUSIC:CharacterStan
BLOOP:Stan
TEXT:The survivor is southwest from here, and he seems to be real close to one of those energy sources.
CHOICE:Is that bad?
GOTO:MAIN_ISITBAD
CHOICE:Only one survivor?
GOTO:TANGENT_ONLYONE
CHOICE:I'm on my way
GOTO:MAIN_LEAVE
========================
LABEL:TANGENT_ONLYONE
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:You only picked up one survivor?
WAIT
========================
SPEAKER:SEAT2 -- Stan
MUSIC:CharacterStan
BLOOP:Stan
TEXT:I've scanned the whole world. There's only two Outsider readings, you and this survivor.
WAIT
========================
SPEAKER:SEAT2 -- Stan
MUSIC:CharacterStan
BLOOP:Stan
TEXT:Their communicator is probably busted, nobody else answered their communicator.
WAIT
========================
LABEL:MAIN_LEAVE
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:You've rang them all?
WAIT
========================
SPEAKER:SEAT2 -- Stan
MUSIC:CharacterStan
BLOOP:Stan
TEXT:I've rang them all.
WAIT
========================
LABEL:MAIN_ISITBAD
SPEAKER:SEAT2 -- Stan
MUSIC:CharacterStan
BLOOP:Stan
TEXT:This is bad Simon, we've lost over 98% of our population. 
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:That's horrible
WAIT:35
========================
SPEAKER:SEAT2 -- Stan
MUSIC:CharacterStan
BLOOP:Stan
TEXT:Communication to most of our infrastructure is offline, I can't reach the city, I can't reach the Library, I can't reach any other outpost either.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Yeah, that's really bad
WAIT:45
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Anyway, we might not have much time. Get there quickly.
WAIT
========================
LABEL:MAIN_LEAVE
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I'm on my way
WAIT:55
========================
LABEL:SEQ_END
MUSIC:CityLimits
";
}
}
        /// <summary>
        /// Den scene after Glenn's rescue, with Glenn in SEAT1 and MUSIC:EventHopes starting in
        /// Stan's first line. Simon cuts in once with SEAT1:Simon, and the next left-hand block
        /// sets SEAT1:Glenn back. The choice block reseats both sides (SEAT1:Simon, SEAT2:Glenn)
        /// with SPEAKER:BOTH and BLOOP:Glenn, then offers MAIN_OMAR, TANGENT_CRYPTS or
        /// MAIN_BOULDER.
        /// </summary>
        public static string Stan_Mainline2_OutsidersDen_RESCUEDGLENN {
// The choice block moved Stan out of SEAT2, so each branch label restores the seats first:
// TANGENT_CRYPTS sets SEAT1:Simon and SEAT2:Stan, while MAIN_OMAR and MAIN_BOULDER set SEAT1:Glenn
// and SEAT2:Stan; otherwise the seats set by the choice block would still hold. The branches chain
// in text order, CRYPTS into OMAR into BOULDER, and all end at SEQ_END with MUSIC:CityLimits.
get
{ return
@"
-- Start node, we setup music and speakers
-- This is a comment
MUSIC:STOP
SEAT1:Glenn
SEAT2:Stan
========================
SPEAKER:NONE -- Both
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
SPEAKER:SEAT2 -- Stan
MUSIC:EventHopes
BLOOP:Stan
TEXT:You absolute tank.
WAIT
========================
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:I am beat.
WAIT:35
========================
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:What's going on Stan? Where is everyone?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:We don't have any communication with the other buildings right now, I don't have the exact numbers but it's real bad.
WAIT
========================
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Just get to the point, where is Omar?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Glenn, I'm afraid we just went through a major wipeout.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:You're the only Outsider left.
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I'm an outsider too.
WAIT:25
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Stan, there's a large building that appeared on the southwest peninsula.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:The energy signals are Crypts...
WAIT
========================
SEAT1:Simon
SEAT2:Glenn
SPEAKER:BOTH -- Stan
BLOOP:Glenn
CHOICE:Could Omar be in there?
GOTO:MAIN_OMAR
CHOICE:What are Crypts?
GOTO:TANGENT_CRYPTS
CHOICE:There's a boulder blocking the door
GOTO:MAIN_BOULDER
========================
LABEL:TANGENT_CRYPTS
SEAT1:Simon
SEAT2:Stan
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:What are these Crypts?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:We don't have have access to the Library's knowledge right now. From what I remember, these are entrances to deployment chambers.
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I'm not sure I'm following.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I think these buildings are somehow related to our Install, as given to us by the User.
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:The User?
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Do you think the User sent these to us?
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Perhaps this is what the User sent us in light of the recent catastrphe?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Right....
WAIT:45
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Anyway..
WAIT:25
========================
LABEL:MAIN_OMAR
SEAT1:Glenn
SEAT2:Stan
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Stan, do you think Omar could be in there?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I sincerely doubt it.
WAIT
========================
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:I think it's worth the try.
WAIT
========================
LABEL:MAIN_BOULDER
SEAT1:Glenn
SEAT2:Stan
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:However, There is a boulder blocking the entrance.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I'm sure the Forgemaster can help you with that.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Ask him for a Pickaxe.
WAIT
========================
LABEL:SEQ_END
MUSIC:CityLimits
";
}
}
        /// <summary>
        /// Linear den talk between Glenn and Stan with no choices. MUSIC:EventHopes is cued in
        /// Glenn's first block and MUSIC:CityLimits at SEQ_END. After Glenn's 'Who's left?', Stan
        /// speaks five blocks in a row listing who remains before Glenn replies.
        /// </summary>
        public static string Stan_Mainline2_OutsidersDen_DIALOGUE {
// The later SEAT1:Glenn lines restate the seat set at the top, since nothing here assigns SEAT1 to
// anyone else, so they leave the seating as it was. Stan's 'Be careful guys' holds for WAIT:60
// before the music change at SEQ_END.
get
{ return
@"
-- Start node, we setup music and speakers
-- This is a comment
MUSIC:STOP
SEAT1:Glenn
SEAT2:Stan
========================
SPEAKER:NONE -- Both
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
SPEAKER:SEAT1 -- Glenn
MUSIC:EventHopes
BLOOP:Glenn
TEXT:Are you really sure everyone's missing?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Yes Glenn, I have scanned the entire system.
WAIT
========================
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Who's left?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:There's me, you, Simon.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:The Forgemaster and the Guards are still in the city
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I believe there are 4 Agent Entities at the Library right now but I can't read their energy code.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:The Library's door is locked, that's probably why.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Just like most of the outposts and City buildings.
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Doesn't sound too good.
WAIT:40
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:No it's not.
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Simon and I are going to get this boulder out of the way and investigate the Crypt.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Be careful guys
WAIT:60
========================
LABEL:SEQ_END
MUSIC:CityLimits
";
}
}
        /// <summary>
        /// Remote call with the StanWasIgnored opening and MUSIC:WA2 in both opening blocks.
        /// TANGENT_STANIGNORED jumps to MAIN_STORY, and MAIN_HI reaches it by text order. The story
        /// then runs straight through Stan's report that the blobs are changing.
        /// </summary>
        public static string Stan_Mainline2_Remote_AfterLeavingFromOutsidersDen {
// Near the end, one block sets SEAT1:Glenn and MUSIC:STOP together with Glenn's objection, and no
// later line starts music again. Stan's 'Right.' then holds for WAIT:60 before the empty SEQ_END.
get
{ return
@"
MUSIC:STOP
SEAT1:Simon
SEAT2:Stan
========================
SPEAKER:NONE
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
IF:StanWasIgnored
THEN:TANGENT_STANIGNORED
ELSE
THEN:MAIN_HI
========================
LABEL:TANGENT_STANIGNORED
SPEAKER:SEAT2 -- Stan
MUSIC:WA2
BLOOP:Stan
TEXT:Hey don't ignore my calls
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Sorry about that
WAIT:35
GOTO:MAIN_STORY
========================
LABEL:MAIN_HI
SPEAKER:SEAT2 -- Stan
MUSIC:WA2
BLOOP:Stan
TEXT:Hey there
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Hey
WAIT:25
========================
LABEL:MAIN_STORY
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Simon, I'm picking continuous energy spikes all around the world.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:What kind of energy readings?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:The blobs, they are becoming... different...
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:They're evolving...
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Evolving?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:These creatures that came from the bad data are not following the usual patterns we're used to seeing.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:They are working together to grow stronger.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:That sounds really bad
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Don't jump to conclusions too fast. It could turn out to be useful.
WAIT
========================
SEAT1:Glenn
MUSIC:STOP
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Useful how? We're being overrun right now.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Right.
WAIT:60
========================
LABEL:SEQ_END
";
}
}
        /// <summary>
        /// Remote call where MUSIC:WA3 sits in the same block as the IF:StanWasIgnored test, ahead
        /// of the branch, and MAIN_STORY repeats MUSIC:WA3. This script has no MAIN_HI greeting:
        /// the ELSE side targets MAIN_STORY directly, and the ignored branch jumps there after the
        /// apology.
        /// </summary>
        public static string Stan_Mainline2_Remote_FirmwareCarelessFirstCall {
// In MAIN_STORY, Stan alternates with a SEAT1 that switches between Simon and Glenn, each switch
// written as a SEAT1 line at the top of the speaker's block. Stan quotes his notes in single
// quotes, which need no escaping in a verbatim string; only a double quote would have to be
// doubled.
get
{ return
@"
SEAT1:Simon
SEAT2:Stan
========================
SPEAKER:NONE
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
MUSIC:WA3
IF:StanWasIgnored
THEN:TANGENT_STANIGNORED
ELSE
THEN:MAIN_STORY
========================
LABEL:TANGENT_STANIGNORED
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Hey don't ignore my calls
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Sorry about that
WAIT:35
GOTO:MAIN_STORY
========================
LABEL:MAIN_STORY
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
MUSIC:WA3
TEXT:Guys I think I've figured out what's going on with the Crypts
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:What's up?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I'm pretty sure these are meant to help us fix the Stepgate, somehow.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:The User sent these to us?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I don't know
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:What's in here? Are we looking for something?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I have some notes that I took at the library some time ago about deployment chambers
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:'A deployment chamber houses a Core component, which must be ejected safely in order for the update to succeed'
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:What does 'ejected' mean?
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Do we pry the thing open?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I don't think that would be a safe way to do it
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Would it work?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I really don't know
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:We pry the thing open
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Please don't make it your main option
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Let's start by finding that 'Core'
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Alright, talk to you later
WAIT
========================
LABEL:SEQ_END
";
}
}
        /// <summary>
        /// Short broken call with no branching. MUSIC:WA0 is cued in the '- Initializing discussion
        /// -' block rather than with the first spoken line. The scene ends on a SPEAKER:NONE block
        /// reading '- Dialogue was terminated -' with WAIT:30, and there is no SEQ_END label.
        /// </summary>
        public static string Stan_Mainline2_Remote_FirmwareCarelessSecondCall {
// Two of Stan's TEXT lines hold scrambled characters outside ASCII. As with the glitch line in
// Stan_BackhouseEncounter, they survive only if the source encoding is kept. Glenn's 'Break it?'
// is set to WAIT:10 just before the termination block.
get
{ return
@"
SEAT1:Simon
SEAT2:Stan
========================
SPEAKER:NONE
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
MUSIC:WA0
WAIT:20
========================
TEXT: 
WAIT:3
========================
LABEL:MAIN_STORY
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Be very car.eeâü.e    ith theco re,Ö«ö áÜthis t hing is daóÜ╚  rrous
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Stan, the signal is very bad
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:ddd═Ç...t╕£.   ▀▄bbreakâ╒╜ itt /
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Break it?
WAIT:10
========================
SPEAKER:NONE
TEXT:- Dialogue was terminated -
WAIT:30
";
}
        }
        /// <summary>
        /// Den scene after the Crypt, with MUSIC:EventRelief on the first spoken block. Midway,
        /// MUSIC:STOP with SFX:Scanner on a blank SPEAKER:NONE block (WAIT:60), then
        /// MUSIC:CharacterStan with Stan's scanner line and a blank SEAT2 block with SFX:TextQuad,
        /// mark the scanner moment. The choice block reseats SEAT1:Simon and SEAT2:Stan and offers
        /// MAIN_NEED, TANGENT_PRISM or MAIN_LEAVE.
        /// </summary>
        public static string Stan_Mainline2_AfterReturnFromCarelessCrypt {
// The branches chain in text order: TANGENT_PRISM runs into MAIN_NEED, which runs into MAIN_LEAVE.
// So the Prism choice plays all three sections, the need choice plays two, and 'We'll get them'
// plays only the three closing blocks. SEAT1 switches between Glenn and Simon throughout, with a
// SEAT1 line in each block that switches, and the script ends on Stan's last WAIT with no SEQ_END
// label.
get
{ return
@"
-- Start node, we setup music and speakers
-- This is a comment
MUSIC:STOP
SEAT1:Glenn
SEAT2:Stan
========================
SPEAKER:NONE -- Both
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
MUSIC:EventRelief
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Are you alright?
WAIT
========================
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:I think we're good
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:That bang, that was coming straight from the Crypt
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:What did you do?
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I think we ejected the core
WAIT:23
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:We ejected the core
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Ejected? That sounded like you blew it up!
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I blew it up a little
WAIT:23
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:We tried to eject the Core using their methods first.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Glenn, you were not supposed to destroy it.
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Glenn is right, we didn't have a choice.
WAIT
========================
MUSIC:STOP
SFX:Scanner
SPEAKER:NONE
TEXT: 
WAIT:60
========================
MUSIC:CharacterStan
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:The scanner is picking up something!
WAIT
========================
SPEAKER:SEAT2
SFX:TextQuad
TEXT: 
WAIT:60
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:There are three weak signals coming from around the outsiders den.
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Are they survivors?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:The signals are very weak, they do not match the Outsider's communicator signature. These have to be renewed prism crystals. We need them.
WAIT
========================
SEAT1:Simon
SEAT2:Stan
SPEAKER:BOTH -- Stan
BLOOP:Stan
CHOICE:What are these for?
GOTO:MAIN_NEED
CHOICE:Prism?
GOTO:TANGENT_PRISM
CHOICE:We'll get them
GOTO:MAIN_LEAVE
========================
LABEL:TANGENT_PRISM
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:What is a Prism?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Prism is a rare element type that I believe does not exist naturally in this world. It is so rare that I have only ever seen it in the form of these crystals.
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:They told me that the Garbage collector is a Prism
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:A Garbage collector? I haven't heard of that one in a while. Who told you that?
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:The user, I mean, someone who talks in the user's name.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:The user? Who has been talking to you?
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I do not know of their identity, but they allowed us to leave the Crypt unharmed.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Fascinating...
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:The Library used to have a lot of information about Prism, but we're offline still.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I believe there is a giant Prism crystal at the library. It has always shown up in my scans. These new signals have got to be fragments of the same kind.
WAIT
========================
LABEL:MAIN_NEED
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Why do you need us to get these?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:These crystals are what we use to power the Outsider's communicators. This is how the communicators can reach each other, and it's how I can follow your signal on the scanner.
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:So, there's one of these inside our communicators?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Yes, exactly. Without a crystal, the communicator would quickly destabilize and break down.
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Ohhhh...
WAIT 24
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:This is all knowledge that was lost when the Library went offline. I'm just glad I remembered this much. You need to get these crystals, fast.
WAIT
========================
LABEL:MAIN_LEAVE
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:We're on our way.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I will mark the locations onto your World Map.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I'd recommend starting with the one at the east side.
WAIT
";
}
}
        /// <summary>
        /// Linear den talk about spare Prism crystals, with Glenn in SEAT1, MUSIC:WA4 cued in
        /// Glenn's first block and MUSIC:CityLimits at SEQ_END. Simon's two lines each set
        /// SEAT1:Simon. After the first, Glenn's next block sets SEAT1:Glenn back; after the
        /// second, only Stan speaks.
        /// </summary>
        public static string Stan_Mainline3_OutsidersDen_DIALOGUE {
// Stan's closing 'Be careful guys' holds for WAIT:60 before SEQ_END, the same last line and wait
// as in Stan_Mainline2_OutsidersDen_DIALOGUE.
get
{ return
@"
-- Start node, we setup music and speakers
-- This is a comment
MUSIC:STOP
SEAT1:Glenn
SEAT2:Stan
========================
SPEAKER:NONE -- Both
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
SPEAKER:SEAT1 -- Glenn
MUSIC:WA4
BLOOP:Glenn
TEXT:Okay, but what's your plan?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:In these difficult times, getting ahold of a few spare Prism crystals wouldn't hurt.
WAIT
========================
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:What can we do with these?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:There's a good few devices in the city Backhouse that could help us fix this mess.
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Like what? Communicators?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:There should be plenty of Communicators in there, and also...
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:The Master Key...
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:There's such a thing as a Master Key?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I read it at the Library, it's public knowledge.
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Makes sense to me.
WAIT:20
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Be careful guys
WAIT:60
========================
LABEL:SEQ_END
MUSIC:CityLimits
";
}
        }
        /// <summary>
        /// Remote call after the first cavern. After the StanWasIgnored branch, the MAIN_HI path
        /// runs straight down through Stan's questions to MAIN_LEAVE. LABEL:MAIN_MENU marks
        /// Stan's first question, where the StanWasIgnored branch rejoins.
        /// </summary>
        public static string Stan_Mainline3_Remote_AfterFirstCavern {
// Both opening blocks cue MUSIC:WA6. After MAIN_MENU the left seat switches only once, to Glenn
// for 'We'll get the two other crystals', and is not switched back, so Stan's MAIN_LEAVE line
// comes with Glenn seated. That line holds for WAIT:45 before the empty SEQ_END.
get
{ return
@"
MUSIC:STOP
SEAT1:Simon
SEAT2:Stan
========================
SPEAKER:NONE
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
IF:StanWasIgnored
THEN:TANGENT_STANIGNORED
ELSE
THEN:MAIN_HI
========================
LABEL:TANGENT_STANIGNORED
SPEAKER:SEAT2 -- Stan
MUSIC:WA6
BLOOP:Stan
TEXT:Hey don't ignore my calls
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Sorry about that
WAIT:35
GOTO:MAIN_MENU
========================
LABEL:MAIN_HI
SPEAKER:SEAT2 -- Stan
MUSIC:WA6
BLOOP:Stan
TEXT:Hey there
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Hey
WAIT:25
========================
LABEL:MAIN_MENU
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:What did you find over there?
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:We picked up a strange clover-shaped object
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:This is the Prism crystal I've been telling you about. They come in this shape.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Huh?
WAIT:25
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:There is a clover like this one in the Communicator you are using right now. It's what powers the device.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Makes sense to me.
WAIT:35
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:We'll get the two other crystals as well.
WAIT
========================
LABEL:MAIN_LEAVE
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Sounds like a plan! See you soon.
WAIT:45
========================
LABEL:SEQ_END
";
}
}
        /// <summary>
        /// Linear den scene with MUSIC:WA8 in Stan's first block and no choices. SEAT1 starts as
        /// Glenn and is set again inside each left-hand block; the SEAT1 line comes after SPEAKER
        /// in some blocks and before it in others. The scene ends on Glenn's 'Got it. We'll be
        /// quick.'
        /// </summary>
        public static string Stan_Mainline3_ThreeCloversOutsidersDen {
// There is no SEQ_END label and no closing music cue, and the last WAIT is bare. All four of
// Simon's blocks here end with WAIT:25.
get
{ return
@"
MUSIC:STOP
SEAT1:Glenn
SEAT2:Stan
========================
SPEAKER:NONE
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
SPEAKER:SEAT2 -- Stan
MUSIC:WA8
BLOOP:Stan
TEXT:You've got the stuff?
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:Three ethereal clovers.
WAIT:25
========================
SPEAKER:SEAT1 -- Glenn
SEAT1:Glenn
BLOOP:Glenn
TEXT:Three Prism crystals.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:That should be enough to get us going.
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:What now?
WAIT:25
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Take this key. It should open the city Backhouse. We'll meet over there.
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:You're not coming with us?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I need to figure out a few things here first. I'll catch up with you later.
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:It's pretty dangerous out there Stan.
WAIT:25
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:And what do we need in the Backhouse again?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:In the Outsiders cabinet you'll find the Master Key, and also some other devices.
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:There's more than just communicators in there?
WAIT:25
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Got it. We'll be quick.
WAIT
";
}
}
        /// <summary>
        /// Call scene that repeats the connection sequence of Stan_BackhouseEncounter with Glenn in
        /// SEAT1: a blank WAIT:5 block, '- Attempting to reach the Outsiders Den -' with
        /// SFX:TextQuad and WAIT:50, another blank, then '- Stan has connected -' with
        /// SFX:Text_Notify. MUSIC:WA7 starts with Stan's first question.
        /// </summary>
        public static string Stan_Mainline3_Remote_Backhouse {
// Midway, MUSIC:STOP with SFX:Scanner on a blank SPEAKER:NONE block (WAIT:60) comes before Stan's
// relay line, followed by a blank SEAT2 block with SFX:TextQuad. MUSIC:WA8 then starts with the
// weak-signal report. There are no choices, and Stan's 'I'll mark it on your World Map.' ends the
// script with a bare WAIT.
get
{ return
@"
MUSIC:STOP
SEAT1:Glenn
SEAT2:Stan
========================
SPEAKER:SEAT1 -- Glenn
TEXT: 
WAIT:5
========================
SPEAKER:SEAT1 -- Glenn
TEXT:- Attempting to reach the Outsiders Den -
SFX:TextQuad
WAIT:50
========================
SPEAKER:SEAT1 -- Glenn
TEXT: 
WAIT:5
========================
SPEAKER:BOTH
TEXT:- Stan has connected -
SFX:Text_Notify
WAIT:30
========================
SPEAKER:BOTH
TEXT: 
WAIT:20
========================
SPEAKER:SEAT2 -- Stan
MUSIC:WA7
BLOOP:Stan
TEXT:Have you found the Master Key?
WAIT
========================
SPEAKER:SEAT1 -- Glenn
SEAT1:Glenn
BLOOP:Glenn
TEXT:It's not in the cabinet. There's only a few spare communicators and a scanner relay here.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:That's bad. We need that Master Key to regain access to the disconnected buildings.
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:What about the scanner relay?
WAIT:25
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:The key is probably somewhere else in the Backhouse. I'll have to check my notes when I get there.
WAIT
========================
MUSIC:STOP
SFX:Scanner
SPEAKER:NONE
TEXT: 
WAIT:60
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:The scanner relay is picking up something nearby.
WAIT
========================
SPEAKER:SEAT2
SFX:TextQuad
TEXT: 
WAIT:60
========================
SPEAKER:SEAT2 -- Stan
MUSIC:WA8
BLOOP:Stan
TEXT:There is a weak signal coming from the north side of the Backhouse.
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Like the ones we picked up at the Den?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:Yes, another Prism crystal. But this one seems much stronger.
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:Multiple clovers?
WAIT:25
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:How far is this one?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:It's quite close actually, just outside the Backhouse building.
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:Okay, we'll go get it.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I'll mark it on your World Map.
WAIT
";
}
        }
        /// <summary>
        /// Remote call with the StanWasIgnored opening; both opening blocks cue MUSIC:WA1. The
        /// tangent jumps to MAIN_MENU, and MAIN_HI reaches it by text order. After MAIN_MENU, four
        /// blocks alternate between Stan and Simon with no choices.
        /// </summary>
        public static string Stan_Mainline3_Remote_AfterVaults {
// Unlike the other StanWasIgnored calls, this one has no SEQ_END label; the string ends after
// Simon's 'We're coming over.' and its bare WAIT.
get
{ return
@"
MUSIC:STOP
SEAT1:Simon
SEAT2:Stan
========================
SPEAKER:NONE
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
IF:StanWasIgnored
THEN:TANGENT_STANIGNORED
ELSE
THEN:MAIN_HI
========================
LABEL:TANGENT_STANIGNORED
SPEAKER:SEAT2 -- Stan
MUSIC:WA1
BLOOP:Stan
TEXT:Hey don't ignore my calls
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Sorry about that
WAIT:35
GOTO:MAIN_MENU
========================
LABEL:MAIN_HI
SPEAKER:SEAT2 -- Stan
MUSIC:WA1
BLOOP:Stan
TEXT:Hey there
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Hey
WAIT:25
========================
LABEL:MAIN_MENU
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:You guys took your time in there.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:We found ourselves in a strange labyrinth.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:We'll talk about that later. I'm at the city Backhouse now.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:We're coming over.
WAIT
";
}
        }
        /// <summary>
        /// Linear scene at the Backhouse with no choices or labels. MUSIC:WA6 is cued in Simon's
        /// first block. The scanner moment follows: MUSIC:STOP with SFX:Scanner, a Stan line, then
        /// a blank SEAT2 block with SFX:TextQuad. MUSIC:WA9 starts with the Library report.
        /// </summary>
        public static string Stan_Mainline3_ReturnToBackhouse {
// The left side switches between Simon and Glenn through SEAT1 lines, placed after SPEAKER in the
// earlier blocks and before it in the later ones. Since the script starts with SEAT1:Simon,
// Glenn's 'This place was a nightmare.' is the first switch. The scene ends on Stan's bare WAIT
// with no SEQ_END label.
get
{ return
@"
MUSIC:STOP
SEAT1:Simon
SEAT2:Stan
========================
SPEAKER:NONE
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
SPEAKER:SEAT1 -- Simon
MUSIC:WA6
BLOOP:Simon
TEXT:We found three more clovers, Stan.
WAIT:35
========================
SPEAKER:SEAT1 -- Glenn
SEAT1:Glenn
BLOOP:Glenn
TEXT:This place was a nightmare.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I found the Master Key.
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:Where was it?
WAIT:25
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:It was in a drawer next to the cabinet.
WAIT
========================
SPEAKER:SEAT1 -- Glenn
SEAT1:Glenn
BLOOP:Glenn
TEXT:That drawer was locked.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:I know, the drawer key was inside the cabinet.
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:Ooooohhh...
WAIT:25
========================
MUSIC:STOP
SFX:Scanner
SPEAKER:NONE
TEXT: 
WAIT:60
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:What's happenning over there?
WAIT
========================
SPEAKER:SEAT2
SFX:TextQuad
TEXT: 
WAIT:60
========================
SPEAKER:SEAT2 -- Stan
MUSIC:WA9
BLOOP:Stan
TEXT:The signal from the Library just vanished.
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:What do you mean vanished?
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:It just disappeared like that. Something big is happening at the Library. We need to get there fast.
WAIT
========================
SEAT1:Simon
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:That sounds really bad.
WAIT
========================
SEAT1:Glenn
SPEAKER:SEAT1 -- Glenn
BLOOP:Glenn
TEXT:We have to get over there right away.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:We can use the relay to use Outsiders Den functions from here. Let's save our processes first.
WAIT
";
}
        }
        /// <summary>
        /// Library scene with Stan in SEAT1 and Treeser in SEAT2, with MUSIC:SystemDisaster cued in
        /// Stan's first block. The SEAT2 speaker uses BLOOP:FriendTree although the seat value is
        /// Treeser, and both of its TEXT lines hold scrambled characters outside ASCII. SEAT1 is
        /// then set to Glenn, Simon and Stan in turn for the last three blocks.
        /// </summary>
        public static string WorldEvents_LibraryEncounter {
// There are no choices or labels, and the final block is Stan's with a bare WAIT. Any edit near
// the scrambled lines must keep the file's encoding, since a verbatim literal stores exactly the
// characters the compiler reads.
get
{ return
@"
-- Start node, we setup music and speakers
-- This is a comment
MUSIC:STOP
SEAT1:Stan
SEAT2:Treeser
========================
SPEAKER:NONE
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
SPEAKER:SEAT1
SEAT1:Stan
MUSIC:SystemDisaster
BLOOP:Stan
TEXT:What's going on here?
WAIT
========================
SPEAKER:SEAT2 -- Treeser
SEAT2:Treeser
BLOOP:FriendTree
TEXT:»╒µ╟ΦThe-φÑ∞úTopon¬ëBecame.£ÖΓCarelessßÆ░
WAIT
========================
SPEAKER:SEAT1 -- Stan
BLOOP:Stan
TEXT:What happenned to you?
WAIT
========================
SPEAKER:SEAT2 -- Treeser
BLOOP:FriendTree
TEXT:»ÖΓ╟III.ßÆ░_Am-ΦφÑ Being∞ú¬╒Wrapped-µë£
WAIT
========================
SPEAKER:SEAT1 -- Glenn
SEAT1:Glenn
BLOOP:Glenn
TEXT:Something is wrapping around him!
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:I think this is what he's trying to say
WAIT:35
========================
SPEAKER:SEAT1 -- Stan
SEAT1:Stan
BLOOP:Stan
TEXT:We gotta do something!
WAIT
";
}
        }
        /// <summary>
        /// Linear scene with two connection attempts. It opens with Stan and FriendTree. After
        /// Simon's 'Got it.', a block with MUSIC:STOP starts '- Connecting StepGate to Gateway 01
        /// -', and then '- AV Central has connected -' seats Bip in SEAT2. MUSIC:WA5 is cued with
        /// Bip's 'Operator.'
        /// </summary>
        public static string WorldEvents_StepGateAttempt {
// After the disconnect, EXPRESSION_SEAT1:TALKING is set on four blocks and
// EXPRESSION_SEAT1:ATTENTIVE on the next four, across the second attempt, '- Connection Rejected
// -' and MUSIC:EventBadNews. Simon's next block sets EXPRESSION_SEAT1:NULL. From there SEAT1 and
// SEAT2 are set again in nearly every block as Glenn, FriendTree, Stan and Simon take turns, with
// Simon placed once in SEAT2.
get
{ return
@"
-- Start node, we setup music and speakers
-- This is a comment
MUSIC:STOP
SEAT1:Stan
SEAT2:FriendTree
========================
SPEAKER:NONE
TEXT: 
SFX:TextQuad
WAIT:3
========================
TEXT:- Initializing discussion -
WAIT:20
========================
TEXT: 
WAIT:3
========================
SPEAKER:SEAT1
SEAT1:Stan
MUSIC:EventMystery
BLOOP:Stan
TEXT:Is this the final entity?
WAIT
========================
SPEAKER:SEAT2 -- FriendTree
SEAT2:FriendTree
BLOOP:FriendTree
TEXT:Correct, this is the last block for the StepGate.
WAIT
========================
SPEAKER:SEAT2 -- FriendTree
SEAT2:FriendTree
BLOOP:FriendTree
TEXT:We should be able to activate it now.
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:So, what do we do now?
WAIT
========================
SPEAKER:SEAT2 -- Stan
SEAT2:Stan
BLOOP:Stan
TEXT:We don't know how long the rebuilt StepGate will hold.
WAIT
========================
SPEAKER:SEAT2 -- FriendTree
SEAT2:FriendTree
BLOOP:FriendTree
TEXT:Be quick and ask them for help. Anything!
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:Got it.
WAIT
========================
WAIT
MUSIC:STOP
SPEAKER:SEAT1 -- Simon
TEXT: 
WAIT:5
========================
SPEAKER:SEAT1 -- Simon
TEXT:- Connecting StepGate to Gateway 01 -
SFX:TextQuad
WAIT:50
========================
SPEAKER:SEAT1 -- Simon
TEXT: 
WAIT:5
========================
SPEAKER:BOTH
SEAT2:Bip
TEXT:- AV Central has connected -
SFX:Text_Notify
WAIT:30
========================
SPEAKER:BOTH
TEXT: 
WAIT:20
========================
SPEAKER:SEAT2 -- Bip
MUSIC:WA5
SEAT2:Bip
BLOOP:Bip
TEXT:Operator.
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:I am Simon, from City interconnect. We have a critical situation here. We would like to request assistance in System repair. 
WAIT
========================
SPEAKER:SEAT2 -- Bip
SEAT2:Bip
BLOOP:Bip
TEXT:Unfortunately, all activity related to your system is currently on hold.
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:That must be a mistake. We are in dire need for repairs!
WAIT
========================
SPEAKER:SEAT2 -- Bip
SEAT2:Bip
BLOOP:Bip
TEXT:I can't provide assistance to systems flagged as 'Careless'.
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:What's the meaning of this?
WAIT
========================
SPEAKER:SEAT2 -- Bip
SEAT2:Bip
BLOOP:Bip
TEXT:I can only operate with Prism elements. Your system has been compromised beyond repair. It has been scheduled for decommission.
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:You have to help us! Please!
WAIT
========================
SPEAKER:SEAT2 -- Bip
SEAT2:Bip
BLOOP:Bip
TEXT:An agent will be dispatched to your location. Please prepare for shutdown.
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:Is there anything we can do to avoid this?
WAIT
========================
SPEAKER:SEAT1
SEAT1:Simon
EXPRESSION_SEAT1:TALKING
MUSIC:STOP
TEXT:- AV Central has disconnected -
SFX:Text_Notify
WAIT:30
========================
SPEAKER:SEAT1 -- Simon
EXPRESSION_SEAT1:TALKING
TEXT: 
WAIT:5
========================
SPEAKER:SEAT1 -- Simon
EXPRESSION_SEAT1:TALKING
TEXT:- Connecting StepGate to Gateway 01 -
SFX:TextQuad
WAIT:50
========================
SPEAKER:SEAT1 -- Simon
EXPRESSION_SEAT1:TALKING
TEXT: 
WAIT:5
========================
SPEAKER:SEAT1
EXPRESSION_SEAT1:ATTENTIVE
SEAT2:Bip
TEXT:- Connection Rejected -
SFX:Text_Notify
WAIT:30
========================
SPEAKER:SEAT1
EXPRESSION_SEAT1:ATTENTIVE
TEXT: 
WAIT:20
========================
SPEAKER:SEAT1
EXPRESSION_SEAT1:ATTENTIVE
MUSIC:EventBadNews
TEXT: 
WAIT:30
========================
SPEAKER:BOTH
EXPRESSION_SEAT1:ATTENTIVE
SEAT2:Glenn
BLOOP:Glenn
TEXT: What did they say?
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
EXPRESSION_SEAT1:NULL
BLOOP:Simon
TEXT:They can't help us. Our system is compromised.
WAIT
========================
SPEAKER:SEAT2
SEAT2:FriendTree
BLOOP:FriendTree
TEXT:They're leaving us behind?
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:The operator said something about our system being 'Careless'...
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:Something about Prism elements...
WAIT
========================
SPEAKER:SEAT1
SEAT1:Stan
BLOOP:Stan
TEXT:We're cursed...
WAIT
========================
SPEAKER:SEAT2 -- Glenn
SEAT2:Glenn
BLOOP:Glenn
TEXT:Cursed? What does that mean?
WAIT
========================
SPEAKER:SEAT1
SEAT1:Stan
BLOOP:Stan
TEXT:I knew something was wrong when I was reading about Prism elements...
WAIT
========================
SPEAKER:SEAT2 -- Simon
SEAT2:Simon
BLOOP:Simon
TEXT:They said our system is beyond repair, that they'll send an agent to decommission us...
WAIT
========================
SPEAKER:SEAT2
SEAT2:Glenn
BLOOP:Glenn
TEXT:What can we do?
WAIT
========================
SPEAKER:SEAT1
SEAT1:Stan
BLOOP:Stan
TEXT:I don't know... I don't know what to do...
WAIT
========================
SPEAKER:SEAT2
SEAT2:Glenn
BLOOP:Glenn
TEXT:...
WAIT
========================
SPEAKER:SEAT1 -- Simon
SEAT1:Simon
BLOOP:Simon
TEXT:...
WAIT
========================
SPEAKER:SEAT2
SEAT2:FriendTree
BLOOP:FriendTree
TEXT:...
WAIT
";
}
        }
    }
}
