using System.Collections.Generic;
using StepBack.Game.Items;
using StepBack.Models;
using StepBack.WorldEmulator;

namespace StepBack.Menus
{
    /// <summary>
    /// Root menus of the characters and cores met in the world, as MP_InteractCharacter walks
    /// them: each entry's Name is the command (TALK, BUY, SALVAGE, REPAIR, UPGRADE, HEAL, SAVE,
    /// LEAVE), its Description the label shown, and its Payload the text shown when it is chosen
    /// (for BUY, each sub-entry's Payload is the item sold). Every read builds a fresh tree.
    /// </summary>
    public static class MenuTemplates
    {
        /// <summary>
        /// The root node is always named "ROOT", and its entries become its sub-items in the order
        /// given, which is the order the menu shows them.
        /// </summary>
        static MenuItem Root(string text, params MenuItem[] entries) => new MenuItem("ROOT", text, new List<MenuItem>(entries));
        /// <summary>
        /// A talk entry has no children and is not an item select. Its text is the payload, shown
        /// as the reply.
        /// </summary>
        static MenuItem Talk(string name, string label, string text) => new MenuItem(name, label, null, false, text);
        static MenuItem Leave(string text) => new MenuItem("LEAVE", "Leave", null, false, text);

        /// <summary>
        /// One item on a line of at most 50 columns: name, then power and durability.
        /// </summary>
        public static string DescribeItem_Menu50(ItemEntity item)
        {
            // For Power 12 and Value 30, stats is " 12 ATK 30 DUR", 14 columns, which leaves 36
            // columns for the name.
            string stats = $" {item.Power} ATK {item.Value} DUR";
            string name = item.GetNaturalName();
            // Longer names are cut and shorter ones padded, so the stats always end at column 50
            // whenever they fit.
            if (name.Length > 50 - stats.Length) name = name.Substring(0, 50 - stats.Length);
            return name.PadRight(50 - stats.Length) + stats;
        }

        /// <summary>
        /// Each stock item becomes a sub-entry whose Name is its 50-column line and whose Payload
        /// is the item itself. The BUY node is an item select.
        /// </summary>
        static MenuItem Buy(params ItemEntity[] stock)
        {
            var items = new List<MenuItem>();
            foreach (var it in stock)
                items.Add(new MenuItem(DescribeItem_Menu50(it), it.Description, null, false, it));
            return new MenuItem("BUY", "Buy", items, true, "Pick what you need. The price is taken from your materials.");
        }

        /// <summary>
        /// SALVAGE has no children but is an item select, so the pick comes from the player's own
        /// items rather than from a list here.
        /// </summary>
        public static MenuItem CarelessFirmware_Shop => Root("A shop inside the careless firmware. The shelves are full, the keeper is not watching.",
            Talk("TALK", "Talk", "Everything here was left behind by someone. Now it is for sale."),
            Buy(ItemTemplates.Apple, ItemTemplates.Vial, ItemTemplates.Sword, ItemTemplates.Hammer),
            new MenuItem("SALVAGE", "Salvage", null, true, "Leave me what you do not need, I pay in materials."),
            Leave("Come back when the firmware forgets you again."));

        public static MenuItem CarelessFirmware_Rescue => Root("A quiet corner of the careless firmware, away from its noise.",
            Talk("TALK", "Talk", "You are not the first one to get lost down here."),
            new MenuItem("HEAL", "Rest", null, false, "Rest a while. Those who are hurt the most get patched up."),
            new MenuItem("SAVE", "Save", null, false, "Your progress is written down."),
            Leave("Stay careful."));

        public static MenuItem Forgemaster_Mainline2 => Root("The Forgemaster looks up from the anvil.",
            Talk("TALK", "Talk", "Bring me what you carry and I will make it last longer."),
            new MenuItem("REPAIR", "Repair", null, false, "Materials in, durability out."),
            new MenuItem("UPGRADE", "Upgrade", null, true, "Pick a weapon and I will make it hit harder."),
            Leave("The forge stays warm."));

        /// <summary>
        /// Each entry's Name is the command, so the second talk entry needs its own name, TALK2.
        /// Against Mainline2, this adds that entry and SALVAGE.
        /// </summary>
        public static MenuItem Forgemaster_Mainline3 => Root("The Forgemaster nods. The anvil is still warm.",
            Talk("TALK", "Talk", "Word is you found your way through the crypt."),
            Talk("TALK2", "Ask about clovers", "Clovers open doors that keys do not. Gather them."),
            new MenuItem("REPAIR", "Repair", null, false, "Materials in, durability out."),
            new MenuItem("UPGRADE", "Upgrade", null, true, "Pick a weapon and I will make it hit harder."),
            new MenuItem("SALVAGE", "Salvage", null, true, "Scrap is worth something to me."),
            Leave("The forge stays warm."));

        public static MenuItem OutsidersDen_Mainline3A => Root("The outsiders watch you from the shadows of the den.",
            Talk("TALK", "Talk", "Come back with clovers, three of them, and we talk."),
            Leave("The den goes quiet behind you."));

        /// <summary>
        /// This is the same den as Mainline3A with a second talk entry. Which of the two is used is
        /// decided by the caller.
        /// </summary>
        public static MenuItem OutsidersDen_Mainline3B => Root("The outsiders make room for you in the den.",
            Talk("TALK", "Talk", "Three clovers. You kept your word."),
            Talk("TALK2", "Ask about the backhouse", "The key opens the backhouse of the outpost. Go there next."),
            Leave("The den goes quiet behind you."));

        public static MenuItem Core_Wishful_INTERACT => Root("A wishful core hums, granting nothing it is not asked for.",
            Talk("TALK", "Listen", "The core repeats every wish it has ever heard."),
            Leave("The core keeps humming."));

        public static MenuItem Core_InProd_INTERACT => Root("A core in production. Its processes do not stop for you.",
            Talk("TALK", "Listen", "Status: running. Nothing to report."),
            Leave("The core keeps running."));
    }
}
