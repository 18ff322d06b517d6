/*
 * Abstract root of character, item and terrain entities. It holds the shared properties and a copy
 * routine that subclasses call first from their own TransferTraits. It also has name-prefix tests
 * for special items and serial-based equality. Its element and natural-name helpers read a
 * character's element from its carried item.
 */
using System.Collections.Concurrent;
using StepBack.Game;
using StepBack.Game.Items;
using StepBack.Models;

namespace StepBack.WorldEmulator
{
    public abstract class WorldBaseEntity : ISerialized, IEquatable<ISerialized>, ICloneable
    {

        public abstract string Name { get; set; }
        public abstract string Description { get; set; }
        /// <summary>
        /// Use the WorldEntity SetValue() and GetValue() methods...
        /// </summary>
        public abstract long Value { get; set; }


        public abstract Element? Element { get; set; }

        /// <summary>
        /// 0 means unassigned. TransferTraits replaces 0 with a unique serial and gives the copy
        /// the same serial, so the original and the copy compare equal.
        /// </summary>
        public long Serial { get; set; }

        public abstract WorldEntityFlags[] Flags { get; set; }
        public abstract List<ItemEntity> Items { get; set; }

        public abstract CharacterSide Side { get; set; }
        public abstract List<string> Wishes { get; set; }
        public abstract List<string> Missions { get; set; }
        public abstract string Interact { get; set; }

        public abstract object Clone();

        /// <summary>
        /// Transfer side data for a brand new instance of the specified world entity type. 
        /// </summary>
        protected static void TransferTraits(WorldBaseEntity input, WorldBaseEntity output)
        {
            // Strings, Value, Element, Side and Interact are assigned directly. Flags, Items,
            // Wishes and Missions get new containers below, and a null container stays null.
            output.Name = input.Name;
            output.Description = input.Description;
            output.Value = input.Value;
            output.Element = input.Element;
            output.Side = input.Side;
            output.Interact = input.Interact;

            // Serials are equal by design, or at least always designed to be.
            if (input.Serial == 0L)
            {
                // The input itself is changed here, so any later copy of it keeps this same
                // serial.
                var uniqueSerial = Globals.Ctx.UniqueSerial;
                input.Serial = uniqueSerial; // Force a Unique Value instead of SERIAL = 0
                output.Serial = uniqueSerial;
            }

            output.Serial = input.Serial; // The new instance keeps the same serial value: ID preservation is important!!


            // Array.Clone gives a new array holding the same elements.
            if (input.Flags != null)
                output.Flags = (WorldEntityFlags[])input.Flags.Clone();
            else output.Flags = null;

            if (input.Items != null)
            {
                var count = input.Items.Count;
                ItemEntity[] items = new ItemEntity[count];
                // A null slot becomes ItemTemplates.Apple, and every other item is cloned. The
                // copy therefore has the same count but no null items.
                for (int i = 0; i < count; i++)
                    if (input.Items[i] == null) items[i] = ItemTemplates.Apple;
                    else items[i] = (ItemEntity)input.Items[i].Clone();
                output.Items = new List<ItemEntity>(items);
            }
            else output.Items = null;

            if (input.Wishes != null)
                output.Wishes = new List<string>(input.Wishes);
            else output.Wishes = null;

            if (input.Missions != null)
                output.Missions = new List<string>(input.Missions);
            else output.Missions = null;
        }

        /// <summary>
        /// True when Name has any of the prefixes tested by the four methods below; a null Name
        /// throws.
        /// </summary>
        public bool IsSpecialItem()
        {
            var a = IsTrigger();
            var b = IsTrinket();
            var c = IsPassive();
            var d = IsEnergy();
            if (!a && !b && !c && !d) return false;
            return true;
        }
        public bool IsTrigger()
        {
            return Name.StartsWith("TRIGGER_");
        }
        public bool IsTrinket()
        {
            return Name.StartsWith("TRINKET_");
        }
        public bool IsPassive()
        {
            return Name.StartsWith("PASSIVE_");
        }
        public bool IsEnergy()
        {
            // Any name starting with "$" counts as energy.
            return Name.StartsWith("$");
        }
        /// <summary>
        /// Equality looks only at Serial.
        /// </summary>
        public bool Equals(ISerialized other) => Serial == other.Serial;
        /// <summary>
        /// For a character, the carried item's element is used and the character's own Element is
        /// ignored. A missing carry or element gives Neutral.
        /// </summary>
        public Element GetElement() => (this is CharacterEntity ? (this as CharacterEntity).Carry?.Element : Element) ?? Models.Element.Neutral;


        /// <summary>
        /// A non-neutral element is put in front with a space, so element E and name N give "E N".
        /// A neutral one gives just N.
        /// </summary>
        public string GetNaturalName() => (GetElement() == Models.Element.Neutral ? "" : $"{GetElement()} ") + Name;


        public string GetNaturalValueName() => ElementLogic.GetNaturalName(this);
        protected WorldBaseEntity() { }
    }
}
