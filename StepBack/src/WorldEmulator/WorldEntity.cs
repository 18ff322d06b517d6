/*
 * Wraps one character, item or terrain entity as a placed object with a holding area and a
 * location, and forwards reads and writes to whichever identity is set. When an identity is
 * assumed it gets a fresh unique serial. Its description and flags are set to null when they match
 * the cached defaults for its type, so the getters fall back to WorldEntityDefaultCache. Clone
 * copies the wrapper, its hold and its identity, except for Air and Void entities, which are
 * shared.
 */
using Ceras;
using StepBack.Game.Items;
using StepBack.Game.Terrain;
using StepBack.Models;
using StepBack.WorldEmulator;
using System.Xml.Linq;

using Formatting = System.Xml.Formatting;

namespace StepBack.WorldEmulator
{
    [Serializable]
    [MemberConfig(TargetMember.AllPublic)]
    public class WorldEntity : ICloneable
    {
        /// <summary>
        /// What is known as: "OBJECT TYPE"
        /// </summary>
        public string Identity { get; set; }
        /// <summary>
        /// Unique ID representing this WorldEntity, drawn from the serial of its character, item or terrain identity.
        /// </summary>

        public long Serial => CharacterIdentity?.Serial ?? ItemIdentity?.Serial ?? TerrainIdentity?.Serial ?? 0;
        /// <summary>
        /// Area where this intentity is placed.
        /// </summary>
        public WorldEntity WorldHold { get; set; }
        /// <summary>
        /// Relative position on the current worldhold.
        /// </summary>
        public WLoc Location { get; set; }

        /// <summary>
        /// When more than one of these is set, GetEntity and Serial prefer character, then item,
        /// then terrain.
        /// </summary>
        public CharacterEntity CharacterIdentity { get; set; } = null;
        public ItemEntity ItemIdentity { get; set; } = null;
        public TerrainEntity TerrainIdentity { get; set; } = null;

        public WorldEntity() { }

        /// <summary>
        /// Types are checked in the order character, terrain, item. Any other subtype, and null,
        /// wraps the Void terrain template instead.
        /// </summary>
        public WorldEntity(WorldBaseEntity e)
        {
            if (e is CharacterEntity) AssumeCharacterIdentity(e);
            else if (e is TerrainEntity) AssumeTerrainIdentity(e);
            else if (e is ItemEntity) AssumeItemIdentity(e);
            else { AssumeTerrainIdentity(TerrainTemplates.Void); }
        }
        public WorldEntity(CharacterEntity e) => AssumeCharacterIdentity(e);
        public WorldEntity(ItemEntity e) => AssumeItemIdentity(e);
        public WorldEntity(TerrainEntity e) => AssumeTerrainIdentity(e);

        /// <summary>
        /// Identity becomes the type name after its last dot, so "A.B.Foo" gives "Foo", and it is
        /// the key for every cache lookup. The entity's serial is overwritten with a new one even
        /// if it already had one. Description is dropped when it equals the cached default for this
        /// type and name.
        /// </summary>
        public void AssumeCharacterIdentity(WorldBaseEntity wbe)
        {
            var e = (CharacterEntity)wbe;
            CharacterIdentity = e;
            Identity = e.GetType().ToString();
            Identity = Identity.Substring(Identity.LastIndexOf('.') + 1);
            CharacterIdentity.Serial = Globals.Ctx.UniqueSerial;

            var nameValue = WorldEntityDefaultCache.GetDefaultDescription(Identity, e.Name);
            if (e.Description == nameValue) e.Description = null;

            if (e.Flags != null && e.Name == Identity)
            {
                var objFlags = WorldEntityDefaultCache.GetDefaultFlags(Identity, null);
                // Flags are cleared only when the name equals the type name and the flags are
                // exactly the default flags.
                if (objFlags.Intersect(e.Flags).Count() == objFlags.Length && !e.Flags.Except(objFlags).Any()) e.Flags = null;
            }
        }
        /// <summary>
        /// Same steps as AssumeCharacterIdentity, applied to an item.
        /// </summary>
        public void AssumeItemIdentity(WorldBaseEntity wbe)
        {
            var e = (ItemEntity)wbe;
            ItemIdentity = e;
            Identity = e.GetType().ToString();
            Identity = Identity.Substring(Identity.LastIndexOf('.') + 1);
            ItemIdentity.Serial = Globals.Ctx.UniqueSerial;

            var nameValue = WorldEntityDefaultCache.GetDefaultDescription(Identity, e.Name);
            if (e.Description == nameValue) e.Description = null;

            if (e.Flags != null && e.Name == Identity)
            {
                var objFlags = WorldEntityDefaultCache.GetDefaultFlags(Identity, null);
                if (objFlags.Intersect(e.Flags).Count() == objFlags.Length && !e.Flags.Except(objFlags).Any()) e.Flags = null;
            }
        }
        /// <summary>
        /// Same steps as AssumeCharacterIdentity, applied to a terrain.
        /// </summary>
        public void AssumeTerrainIdentity(WorldBaseEntity wbe)
        {
            var e = (TerrainEntity)wbe;
            TerrainIdentity = e;
            Identity = e.GetType().ToString();
            Identity = Identity.Substring(Identity.LastIndexOf('.') + 1);
            TerrainIdentity.Serial = Globals.Ctx.UniqueSerial;

            var nameValue = WorldEntityDefaultCache.GetDefaultDescription(Identity, e.Name);
            if (e.Description == nameValue) e.Description = null;

            if (e.Flags != null && e.Name == Identity)
            {
                var objFlags = WorldEntityDefaultCache.GetDefaultFlags(Identity, null);
                if (objFlags.Intersect(e.Flags).Count() == objFlags.Length && !e.Flags.Except(objFlags).Any()) e.Flags = null;
            }
        }

        /// <summary>
        /// Null only when no identity is set; most methods below use the result without a null
        /// check.
        /// </summary>
        public WorldBaseEntity GetEntity()
        {
            if (CharacterIdentity != null) return CharacterIdentity;
            if (ItemIdentity != null) return ItemIdentity;
            if (TerrainIdentity != null) return TerrainIdentity;
            return null;
        }

        public string GetName(bool getDefault = false)
        {
            var baseEntity = GetEntity();
            // getDefault ignores the entity's own name, and a null name also falls back to the
            // cache.
            if (getDefault) return WorldEntityDefaultCache.GetDefaultName(Identity, null);
            else if (baseEntity.Name is null) return WorldEntityDefaultCache.GetDefaultName(Identity, null);
            else return baseEntity.Name;
        }
        public string GetNaturalName() => GetEntity().GetNaturalName();

        public string GetDescription()
        {
            var baseEntity = GetEntity();
            // A null description falls back to the cached default for this type and the current
            // name. This is how descriptions cleared by the Assume methods come back.
            if (baseEntity.Description is null) return WorldEntityDefaultCache.GetDefaultDescription(Identity, GetName(false));
            else return baseEntity.Description;
        }

        /// <summary>
        /// Get the value from this entity or the cache.
        /// </summary>
        /// <param name="getDefault">Gets the default value from the cache.</param>
        /// <returns>The value of this entity.</returns>
        public long GetValue(bool getDefault=false)
        {
            var baseEntity = GetEntity();
            // Only the default path uses the cache; the stored Value is returned even when it is
            // 0.
            if (getDefault) return WorldEntityDefaultCache.GetDefaultValue(Identity, null);
            else return baseEntity.Value;
        }

        /// <summary>
        /// Convert.ToInt64 rounds to the nearest integer with ties to even, so 2.5 gives 2 and 3.5
        /// gives 4. NaN or out-of-range values throw OverflowException.
        /// </summary>
        public void SetValue(double value) => SetValue(Convert.ToInt64(value));
        public void SetValue(long value)
        {
            var baseEntity = GetEntity();
            baseEntity.Value = value;
        }

        public WorldEntityFlags[] GetFlags(bool forceDefault = false)
        {
            var baseEntity = GetEntity();
            // A null flag array, as the Assume methods leave it for default flags, returns the
            // cached defaults.
            if (baseEntity.Flags == null || forceDefault) return WorldEntityDefaultCache.GetDefaultFlags(Identity, null);
            else return baseEntity.Flags;
        }

        internal void SetElement(Element element)
        {
            var baseEntity = GetEntity();

            // A character has no element of its own here, so the element goes to its carried item.
            // Nothing changes when it carries nothing or the item named "Nothing".
            if (baseEntity is CharacterEntity cha)
            {
                var item = cha.Carry;
                if (item is not null && item.Name != "Nothing")
                    item.Element = element;
                return;
            }

            baseEntity.Element = element;
        }

        public Element GetElement()
        {
            var baseEntity = GetEntity();
            // For characters this is the carry's element, or the enum's default value when the
            // carry has none. GetCarry supplies the Nothing template when Carry is null.
            if(baseEntity is CharacterEntity cha) return GetCarry().Element.GetValueOrDefault(); // Character Element Stance == Character Carry Element else NEUTRAL

            // Other entities use their own element or the cached default for their type; a null
            // default throws on the cast.
            if (baseEntity.Element == null)
                return WorldEntityDefaultCache.GetDefaultElement(Identity, null);
            return baseEntity.Element.Value;
        }

        /// <summary>
        /// Only characters carry, so items and terrain give null. A character without a carry gives
        /// ItemTemplates.Nothing rather than null.
        /// </summary>
        public ItemEntity GetCarry()
        {
            var baseEntity = GetEntity();

            if (baseEntity is ItemEntity extraEntity)
            { // -- NO CARRY --
                return null;
            }

            if (baseEntity is TerrainEntity terrainEntity)
            { // -- NO CARRY --
                return null;
            }

            if (baseEntity is CharacterEntity charSheet)
            {
                return charSheet.Carry ?? ItemTemplates.Nothing;
            }

            return null; // Something has gone wrong...
        }
        /// <summary>
        /// Null becomes the Nothing template. Items and terrain have no carry slot, so anything
        /// other than Nothing is appended to their Items list. A character's carry is replaced, and
        /// with no identity nothing happens.
        /// </summary>
        public void SetCarry(ItemEntity carry = null)
        {
            if (carry == null) carry = ItemTemplates.Nothing;
            var baseEntity = GetEntity();

            if (baseEntity is ItemEntity extraEntity)
            { // CARRY SET COLLECTION:
                if (carry.Name != "Nothing")
                    GetItems().Add(carry);
                return;
            }

            if (baseEntity is TerrainEntity terrainEntity)
            { // CARRY SET TERRAIN:
                if (carry.Name != "Nothing")
                    GetItems().Add(carry);
                return;
            }

            if (baseEntity is CharacterEntity charSheet)
            { // CARRY SET CHARACTER:
                charSheet.Carry = carry;
                return;
            }
        }

        public Element GetEntityTerrainElement()
        {
            // The element of the holding area, or Neutral when there is none.
            return WorldHold?.GetElement() ?? Element.Neutral;
        }
        public List<string> GetCarryMissions()
        {
            var baseEntity = GetEntity();

            if (baseEntity is ItemEntity extraEntity)
            { // -- NO CARRY --
                return new List<string>();
            }

            if (baseEntity is TerrainEntity terrainEntity)
            { // -- NO CARRY --
                return new List<string>();
            }

            if (baseEntity is CharacterEntity charSheet)
            {
                // Missions come from the carried item, not the character. A missing carry or list
                // gives a new empty list.
                return charSheet.Carry?.Missions ?? new List<string>();
            }

            return null; // Something has gone wrong...
        }
        public List<string> GetWishes()
        {
            var baseEntity = GetEntity();

            if (baseEntity is ItemEntity extraEntity)
            { // -- NO CARRY --
                return new List<string>();
            }

            if (baseEntity is TerrainEntity terrainEntity)
            { // -- NO CARRY --
                return new List<string>();
            }

            if (baseEntity is CharacterEntity charSheet)
            {
                // Wishes are the character's own. Other kinds get a new empty list on each call,
                // so adding to that list changes nothing.
                return charSheet.Wishes ?? new List<string>();
            }

            return null; // Something has gone wrong...
        }
        /// <summary>
        /// Creates and stores an empty list when none exists. The returned list is the live one, so
        /// changes to it persist.
        /// </summary>
        internal List<ItemEntity> GetItems()
        {
            var baseEntity = GetEntity();

            if (baseEntity.Items == null)
                baseEntity.Items = new List<ItemEntity>();

            return baseEntity.Items;
        }

        internal void SetItems(List<ItemEntity> entityItems)
        {
            var baseEntity = GetEntity();

            // Stores the given list itself, without copying it, and accepts null.
            baseEntity.Items = entityItems;
        }

        public object Clone()
        {
            // An entity whose name starts with "Air" or ends with "Void" returns this same
            // instance, so it is shared between copies.
            if (GetName(false).StartsWith("Air") || GetName(false).EndsWith("Void")) // Variable Air types...
            { // do not duplicate AIR...
                return this;
            }

            var clone = new WorldEntity();

            clone.Identity = Identity;
            // The hold is cloned unless it has this entity's serial, which covers an entity that
            // is its own hold and would otherwise recurse. That case and a missing hold both get a
            // new AirTerrain1 hold.
            if (WorldHold != null && !(WorldHold.Serial == Serial))
                clone.WorldHold = (WorldEntity)WorldHold?.Clone();
            else clone.WorldHold = new WorldEntity((TerrainEntity)TerrainTemplates.AirTerrain1);
            clone.Location = Location;

            // Each identity is cloned through its own Clone override, and a null identity stays
            // null.
            clone.CharacterIdentity = (CharacterEntity)CharacterIdentity?.Clone();
            clone.ItemIdentity = (ItemEntity)ItemIdentity?.Clone();
            clone.TerrainIdentity = (TerrainEntity)TerrainIdentity?.Clone();

            return clone;
        }

        public bool HasTrigger()
        {
            var items = GetItems();
            var total = items.Count;
            for (int i = 0; i < total; i++)
            {
                var item = items[i];
                // A null item in the list throws here; CleanItems removes nulls.
                if (item.IsTrigger()) return true;
            }
            return false;
        }

        /// <summary>
        /// How this entity is drawn at the given size.
        /// </summary>
        public Glyph GetGlyph(Rendering.DisplayLevel dl) => Rendering.EntityAvatar.GetGlyph(this, dl);

        public void CleanItems()
        {
            // List.Remove takes out one null per call and returns false when none is left, so the
            // loop clears every null from the live list.
            var items = GetItems();
            while (items.Remove(null)) ;
        }
    }
}
