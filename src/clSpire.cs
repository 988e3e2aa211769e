/*
 * Models a spire location that records how many levels of each room type have been built and which
 * spells it holds, and derives energy capacity, income, upkeep, build prices and room space from
 * those levels using room types, constants and the session state in SM. AddRoom asks
 * IsBuildingAllowed first, then charges energy and consumed items, raises the room level and
 * raises a room-changed event, so prices are read while the old level is still in place. The rest
 * of the class moves the same fields through several formats: a compact binary stream, a
 * field-tagged binary stream whose reader can skip fields it has no handler for, line-item text
 * save and load with progress counting, keyed text Serialize and Deserialize, and mod patching.
 * The writers share one reference rule: a nested object with a nonzero static object ID is written
 * by that ID, any other object is written in full the first time it appears in a writer and by
 * hash alone afterwards.
 */
namespace LogicEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Location subclass whose own state is Rooms, Height, Depth, Spells and clSpire_ObjectID;
    /// Type, Coord, Level, Visibility, ID and AbItems come from the base and are handled here as
    /// well by every serializer and both copy paths. The game-logic methods read SM.Mage, SM.Items,
    /// SM.Characters and SM.Quests directly, so they give meaningful results only once that session
    /// state is set up.
    /// </summary>
    public class clSpire : Location, ISerializeBin
    {
        #region Fields

        /// <summary>
        /// Dispatch table for the field-tagged binary reader, filled once by the static
        /// constructor. Each field reader is stored under two string keys, a hash of a numeric pair
        /// and a hash of the field name with its type name, so DeserializeFieldVersionSafe can fall
        /// back from the first key to the second before it skips a field.
        /// </summary>
        private static Dictionary<string, DReadclSpireField> ReadField;

        #endregion

        #region Constructors

        /// <summary>
        /// Raises OnObjectCreated with the still-empty instance. DeserializeObject,
        /// DeserializeObjectVersionSafe and the static Deserialize all create through this
        /// constructor, so subscribers are notified before any field has been read and cannot rely
        /// on loaded values.
        /// </summary>
        public clSpire()
        {
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Maps a room type ID to the number of times that room has been built, which serves as its
        /// level. A missing key and a value of 0 behave the same in GetRoomPower and
        /// GetRoomResCost. RemoveRoom leaves a key at 0 instead of removing it, so ContainsKey
        /// alone does not show that the room currently exists.
        /// </summary>
        public Dictionary<long, int> Rooms = new Dictionary<long, int>();
        /// <summary>
        /// Height and Depth are only cleared, copied and serialized in this class; none of the
        /// game-logic methods here read them.
        /// </summary>
        public int Height = 0;
        public int Depth = 0;
        /// <summary>
        /// Entries may be null, and every serializer keeps those nulls at their positions. An entry
        /// with a nonzero static object ID is a shared registry object, not a copy owned by this
        /// spire.
        /// </summary>
        public List<clSpellData> Spells = new List<clSpellData>();

        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Exposes clSpire_ObjectID through the base property. The binary writers check
        /// Static_ObjectID on nested objects, and the copy constructor looks it up in
        /// ClassCreator.StaticObjects, to decide between referencing a shared instance and writing
        /// or cloning a private one.
        /// </summary>
        public override long Static_ObjectID => clSpire_ObjectID;

        #endregion

        #region Methods

        /// <summary>
        /// Capacity is the power of the magic energy storage room as computed by GetRoomPower: its
        /// start quantity plus its level times its add quantity.
        /// </summary>
        public int GetMaxEnergy()
        {
            return this.GetRoomPower(GameData.Rooms_Obj.MagicEnergyStorage);
        }

        /// <summary>
        /// Uses the same formula on the energy source room type, so an unbuilt source still yields
        /// its StartQuantity.
        /// </summary>
        public int GetEnergyIncome()
        {
            return this.GetRoomPower(GameData.Rooms_Obj.EnergySource);
        }

        /// <summary>
        /// Upkeep grows in steps. After all room levels are summed into S, it adds S minus k times
        /// INC for k = 1, 2 and so on while that term stays positive, where INC is
        /// CONST.ROOMS_UPKEEP_INCREMENT. With INC 5 and levels summing to 12 the terms are 7 and 2,
        /// giving 9. Any total of INC or less gives 0.
        /// </summary>
        public int GetSpireUpkeep()
        {
            var currentUpkeep = 0;
            foreach (var level in this.Rooms.Values)
            {
                currentUpkeep += level;
            }

            var result = 0;
            // Subtracting one increment before the loop makes the first INC levels free; the loop
            // condition then stops before a zero or negative term is added.
            currentUpkeep -= CONST.ROOMS_UPKEEP_INCREMENT;
            while (currentUpkeep > 0)
            {
                result += currentUpkeep;
                currentUpkeep -= CONST.ROOMS_UPKEEP_INCREMENT;
            }

            return result;
        }

        /// <summary>
        /// Counts how many whole increments the summed room levels cover, using integer division:
        /// with INC 5, a total of 12 levels gives 2 and a total of 4 gives 0.
        /// </summary>
        public int GetNewRoomUpkeep()
        {
            var currentUpkeep = 0;
            foreach (var level in this.Rooms.Values)
            {
                currentUpkeep += level;
            }

            return currentUpkeep / CONST.ROOMS_UPKEEP_INCREMENT;
        }

        /// <summary>
        /// Linear room capacity: StartQuantity plus level times AddQuantity. For StartQuantity 10,
        /// AddQuantity 5 and level 3 the result is 25; a room type with no entry in Rooms returns
        /// just its StartQuantity. The same value feeds energy limits, free-space checks and the
        /// payload of room-changed events.
        /// </summary>
        public int GetRoomPower(clRoomType RoomType)
        {
            var result = RoomType.StartQuantity;
            if (this.Rooms.ContainsKey(RoomType.ID))
            {
                result += Rooms[RoomType.ID] * RoomType.AddQuantity;
            }

            return result;
        }

        /// <summary>
        /// Price of the next level of a room type. The base EnergyCost is raised by
        /// CONST.BUILD_COST_PER_LEVEL percent once for each level already built, compounding with
        /// integer truncation. Then every built level of every room adds CONST.BUILD_COST_PER_ROOM.
        /// With EnergyCost 100, 10 percent and level 2, 100 becomes 110 and then 121; if all rooms
        /// together have 5 levels at 20 each, the price is 221.
        /// </summary>
        public int GetRoomCost(clRoomType RoomType)
        {
            var result = RoomType.EnergyCost;
            if (this.Rooms.ContainsKey(RoomType.ID))
            {
                for (var i = 0; i < Rooms[RoomType.ID]; i++)
                {
                    // Each step works on the running result, so the increase compounds. The
                    // division truncates, so a small result or percentage can add nothing in a
                    // step: a result of 9 at 10 percent gives 90 / 100, which is 0.
                    result += result * CONST.BUILD_COST_PER_LEVEL / 100;
                }
            }

            // This sum includes the level of the room being priced, so building any room raises
            // the price of every other room as well.
            foreach (var level in this.Rooms.Values)
            {
                result += level * CONST.BUILD_COST_PER_ROOM;
            }

            return result;
        }

        /// <summary>
        /// Single cost entry used by both IsBuildingAllowed and AddRoom, so the affordability check
        /// and the amount charged always come from the same calculation.
        /// </summary>
        public int GetCurrentRoomCost(clRoomType RoomType)
        {
            return GetRoomCost(RoomType);
        }

        /// <summary>
        /// Builds one more level of a room type and returns true, or returns false without any
        /// change when IsBuildingAllowed refuses. Cost and item requirements are read while the
        /// level is still the old one, so the player pays for the level being built. Moving the
        /// Rooms update above these steps would charge energy and take items for the level after
        /// that one.
        /// </summary>
        public bool AddRoom(clRoomType RoomType)
        {
            if (IsBuildingAllowed(RoomType))
            {
                // Energy is taken from the mage before items are removed, using the price computed
                // at the current level.
                SM.Mage.ChangeEnergy(-GetCurrentRoomCost(RoomType), false, RoomType);
                // Every resource listed for the current level is removed, including those whose
                // item type has a nonzero EnergyCost, which IsBuildingAllowed does not count
                // against stock.
                foreach (var itemNeeded in GetRoomResCost(RoomType))
                {
                    ItemLogic.RemoveItem(itemNeeded.ItemType, itemNeeded.Quantity, SM.Items, null);
                }

                // The first build of a room type creates the entry at level 1. Later builds,
                // including one after RemoveRoom brought the level down to 0, increment the
                // existing value.
                if (Rooms.ContainsKey(RoomType.ID))
                {
                    Rooms[RoomType.ID] = Rooms[RoomType.ID] + 1;
                }
                else
                {
                    Rooms.Add(RoomType.ID, 1);
                }

                // Listeners receive the room type together with its power after the new level has
                // been applied.
                LogicEvents.DoRoomChanged(RoomType, GetRoomPower(RoomType));

                // Each living quarters level marks exactly one character without a room as housed:
                // the first such character in SM.Characters order. If every character already has
                // a room, nothing changes.
                if (RoomType == GameData.Rooms_Obj.LivingQuarters)
                {
                    foreach (var character in SM.Characters)
                    {
                        if (character.HasRoom == false)
                        {
                            character.HasRoom = true;
                            break;
                        }
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Lowers a room by one level and notifies listeners with the reduced power. A room that
        /// was never built or is already at 0 is left alone, and no energy or items are given back
        /// here. The dictionary entry stays at 0 rather than being removed.
        /// </summary>
        public void RemoveRoom(clRoomType RoomType)
        {
            if (Rooms.ContainsKey(RoomType.ID) && (Rooms[RoomType.ID] > 0))
            {
                Rooms[RoomType.ID] = Rooms[RoomType.ID] - 1;
                LogicEvents.DoRoomChanged(RoomType, GetRoomPower(RoomType));
            }
        }

        /// <summary>
        /// Building is refused when the current price exceeds the mage's energy; equal energy is
        /// enough. After that, each required resource whose item type has an EnergyCost of 0 must
        /// be in stock in at least the needed quantity, totalled over all item stacks by
        /// GetResourceQuantity. Resources whose item type has a nonzero EnergyCost are not checked
        /// here.
        /// </summary>
        public bool IsBuildingAllowed(clRoomType RoomType)
        {
            if (GetCurrentRoomCost(RoomType) > SM.Mage.Energy) return false;
            foreach (var itemNeeded in GetRoomResCost(RoomType))
            {
                if ((itemNeeded.ItemType.EnergyCost == 0) &&
                    (GetResourceQuantity(itemNeeded.ItemType) < itemNeeded.Quantity))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Total quantity of an item type over all stacks in SM.Items, or 0 when there are none;
        /// stacks of 3 and 4 of the same type give 7.
        /// </summary>
        public int GetResourceQuantity(clItemType ItemType)
        {
            var result = 0;
            foreach (var itm in SM.Items)
            {
                if (itm.ItemType == ItemType)
                {
                    result += itm.Quantity;
                }
            }

            return result;
        }

        /// <summary>
        /// Energy committed to research. For each research quest where the mage is in Group1 and
        /// MageTime is positive, it adds the quest's energy cost times MageTime. Two such quests,
        /// one costing 4 for 3 units and one costing 2 for 5 units, give 22.
        /// </summary>
        public int GetResearchSpendings()
        {
            var result = 0;
            foreach (var quest in SM.Quests)
            {
                if ((quest.QuestType == GameData.QuestTypes_Obj.Research) && (quest.MageTime > 0) && (quest.Group1.Contains(SM.Mage)))
                {
                    result = result + quest.GetEnergyCost() * quest.MageTime;
                }
            }
            return result;
        }

        /// <summary>
        /// Resource requirements that apply at the room's current level: entries whose Level is at
        /// or below the built level are kept. At level 2 the entries for levels 0, 1 and 2 apply,
        /// and an unbuilt room only picks entries at level 0 or lower. The returned list is new,
        /// but its elements are the same clItemsNeeded objects the room type holds.
        /// </summary>
        public List<clItemsNeeded> GetRoomResCost(clRoomType RoomType)
        {
            var result = new List<clItemsNeeded>();
            var spireRoomLevel = 0;
            if (this.Rooms.ContainsKey(RoomType.ID))
            {
                spireRoomLevel = this.Rooms[RoomType.ID];
            }

            foreach (var itemNeeded in RoomType.Resources)
            {
                if (itemNeeded.Level > spireRoomLevel) continue;
                result.Add(itemNeeded);
            }

            return result;
        }

        /// <summary>
        /// Room capacity still open to characters. It starts from the room power of SM.Game.Spire
        /// for this room type and subtracts one for each character whose current quest type belongs
        /// to that room. Characters in Group1 of a Teach quest take no place. With power 4 and
        /// three such characters, one of them teaching, the result is 2. Nothing keeps the result
        /// from going below zero.
        /// </summary>
        public int GetRoomFreeSpace(clRoomType RoomType)
        {
            var result = SM.Game.Spire.GetRoomPower(RoomType);
            foreach (var character in SM.Characters)
            {
                if ((character.Quest != null) && (character.Quest.QuestType.RoomType == RoomType))
                {
                    if ((character.Quest.QuestType == GameData.QuestTypes_Obj.Teach) &&
                        character.Quest.Group1.Contains(character))
                    {
                        continue;
                    }

                    result--;
                }
            }

            return result;
        }

        #endregion
        #region Methods - Base Overrides

        /// <summary>
        /// Adds the base fields first, then each non-null spell. With goInDeep set, each spell
        /// appends its own nested fields right after itself, so the list comes out depth-first.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list);
            if (Spells != null)
            {
                foreach (var item in Spells)
                {
                    if (item == null) continue;
                    list.Add(item);
                    if (goInDeep) item.GetFieldList(list, goInDeep);
                }
            }
        }

        /// <summary>
        /// Defers entirely to the base with the same depth flag and adds nothing of its own.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        #endregion

        ~clSpire()
        {
        }

        /// <summary>
        /// Assigns every field from obj, so both objects then share the same Type, AbItems, Rooms
        /// and Spells instances, and a later change through one, Clear included, is seen through
        /// the other. The ID is copied as well. Clone gives an independent copy with a fresh ID. A
        /// null obj leaves this object unchanged.
        /// </summary>
        public void CopyFrom(clSpire obj)
        {
            if (obj == null) return;
            this.Type = obj.Type;
            this.Coord = obj.Coord;
            this.Level = obj.Level;
            this.Visibility = obj.Visibility;
            this.ID = obj.ID;
            this.AbItems = obj.AbItems;
            this.Rooms = obj.Rooms;
            this.Height = obj.Height;
            this.Depth = obj.Depth;
            this.Spells = obj.Spells;
        }
        /// <summary>
        /// Copy constructor used by Clone. Nested objects registered in ClassCreator.StaticObjects
        /// are shared by reference, other nested objects are copied through their own copy
        /// constructors, and collections are rebuilt so the copy can change without touching obj.
        /// Nulls, whole lists as well as single entries, are kept at their positions. This
        /// constructor body does not raise OnObjectCreated.
        /// </summary>
        public clSpire(clSpire obj)
        {
            // With a null obj the instance keeps its initializer values: empty Rooms and Spells,
            // zero Height and Depth, and whatever the base sets.
            if (obj == null) return;
            
            if (obj.Type != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
                {
                    this.Type = obj.Type;
                }
                else
                {
                    this.Type = new clLocationType(obj.Type);
                }
            }
            else this.Type = null;

            this.Coord = obj.Coord;
            
            this.Level = obj.Level;
            
            this.Visibility = obj.Visibility;
            
            // The copy always receives a new identifier from Uin.NewUIN, unlike CopyFrom, which
            // copies obj.ID.
            this.ID = Uin.NewUIN;
            
            if (obj.AbItems != null)
            {
                this.AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            this.AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else this.AbItems.Add(null);
                }
            }
            else this.AbItems = null;
            
            // Room levels are plain integers, so copying the pairs is enough to make the new
            // dictionary independent.
            if (obj.Rooms != null)
            {
                this.Rooms = new Dictionary<long, int>();
                foreach (var item in obj.Rooms)
                {
                    this.Rooms.Add(item.Key, item.Value);
                }
            }
            else this.Rooms = null;
            
            this.Height = obj.Height;
            
            this.Depth = obj.Depth;
            
            if (obj.Spells != null)
            {
                this.Spells = new List<clSpellData>();
                for (int i = 0; i < obj.Spells.Count; i++)
                {
                    if (obj.Spells[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Spells[i].Static_ObjectID))
                        {
                            this.Spells.Add(obj.Spells[i]);
                        }
                        else
                        {
                            this.Spells.Add(new clSpellData(obj.Spells[i]));
                        }
                    }
                    else this.Spells.Add(null);
                }
            }
            else this.Spells = null;
        }
        /// <summary>
        /// Empties Rooms and Spells in place instead of replacing them, so an object sharing these
        /// collections, for example after CopyFrom, sees them emptied too. Null collections stay
        /// null. Base state is cleared last.
        /// </summary>
        public override void Clear()
        {
            if (Rooms != null)
            {
                Rooms.Clear();
            }
            this.Height = 0;
            this.Depth = 0;
            if (Spells != null)
            {
                Spells.Clear();
            }
            base.Clear();
        }

        /// <summary>
        /// Independent copy with a new ID, built by the copy constructor.
        /// </summary>
        public clSpire Clone()
        {
            return new clSpire(this);
        }
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBin());
        }
        /// <summary>
        /// Writes the same bytes as SerializeBin passed through CompressData;
        /// DeserializeFromBinFileZip reads them back.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBin().CompressData());
        }
        public override byte[] SerializeBin()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray().CompressData();
            }
        }
        /// <summary>
        /// Compact binary writer. Layout: the tag clSpire, then Type, Coord, Level, Visibility as
        /// Int32, ID, AbItems, Rooms, Height, Depth and Spells, with no field markers, so
        /// DeserializeBin must read in exactly this order and any change here needs the same change
        /// there. Writing the tag first matches how the readers here create nested objects: they
        /// read a class name string and pass it to ClassCreator.Create.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clSpire");
            // Reference encoding used for Type and for every list entry: -1 means null, -2 is
            // followed by a 64-bit static object ID, and any other value is the object's HashID. A
            // HashID must therefore differ from -1 and -2 for the reader to tell the cases apart.
            if (this.Type == null) bw.Write(-1);
            else if (this.Type.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(this.Type.Static_ObjectID);
            }
            else
            {
                var hashID = this.Type.HashID;
                bw.Write(hashID);
                {
                    // The body is written only for the first occurrence of a hash in this writer.
                    // Later occurrences write just the hash, and the reader resolves them to the
                    // instance it already built, so a shared nested object is stored once.
                    if (!bw.ContainSavedObject(hashID))
                    {
                        bw.AddToSaveObject(hashID);
                        this.Type.SerializeBin(bw);
                    }
                }
            }
            this.Coord.SerializeBin(bw);
            bw.Write(this.Level);
            bw.Write((Int32)this.Visibility);
            bw.Write(this.ID);
            // A list is written as -1 when null, otherwise as its count followed by one reference
            // per entry, null entries included, so positions survive a round trip.
            if (this.AbItems == null) bw.Write(-1);
            else
            {
                bw.Write(this.AbItems.Count);
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    if (this.AbItems[i] == null) bw.Write(-1);
                    else if (this.AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(this.AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        var hashID = this.AbItems[i].HashID;
                        bw.Write(hashID);
                        {
                            if (!bw.ContainSavedObject(hashID))
                            {
                                bw.AddToSaveObject(hashID);
                                this.AbItems[i].SerializeBin(bw);
                            }
                        }
                    }
                }
            }
            // Rooms are written as the pair count followed by each key as Int64 and its level as
            // Int32. The reader rebuilds the dictionary by key, so enumeration order does not
            // matter.
            if (this.Rooms == null) bw.Write(-1);
            else
            {
                bw.Write(this.Rooms.Count);
                foreach (var kv in this.Rooms)
                {
                    bw.Write(kv.Key);
                    bw.Write(kv.Value);
                }
            }
            bw.Write(this.Height);
            bw.Write(this.Depth);
            if (this.Spells == null) bw.Write(-1);
            else
            {
                bw.Write(this.Spells.Count);
                for (int i = 0; i < this.Spells.Count; i++)
                {
                    if (this.Spells[i] == null) bw.Write(-1);
                    else if (this.Spells[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(this.Spells[i].Static_ObjectID);
                    }
                    else
                    {
                        var hashID = this.Spells[i].HashID;
                        bw.Write(hashID);
                        {
                            if (!bw.ContainSavedObject(hashID))
                            {
                                bw.AddToSaveObject(hashID);
                                this.Spells[i].SerializeBin(bw);
                            }
                        }
                    }
                }
            }
        }

        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBinVersionSafe().CompressData());
        }
        public override byte[] SerializeBinVersionSafe()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray().CompressData();
            }
        }
        /// <summary>
        /// Field-tagged binary writer. After the tag and a field count of 10, each field is written
        /// as two identifying strings (a hash of a numeric pair and a hash of name and type), an
        /// Int32 slot, then the payload. The slot first holds the start position and is overwritten
        /// with the end position once the payload is written, which lets a reader jump over a field
        /// it has no handler for.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clSpire");
            // Must equal the number of field records written below, because
            // DeserializeBinVersionSafe reads exactly this many records.
            bw.Write(10);
            // Both identifying strings must match keys registered in ReadField by the static
            // constructor; if neither does, the reader logs errors and skips the field.
            bw.Write(Utils.GetHash(6277298425549916490, 7602695188719878047));
            bw.Write(Utils.GetHash("Type", "clLocationType"));
            // Back-patching: remember where the slot is, write a placeholder, write the payload,
            // then seek back, store the end position in the slot and seek forward again. Seeking
            // forward restores the end so the next field is appended instead of overwriting this
            // one.
            int start_position = bw.Position;
            bw.Write(start_position);
            if (this.Type == null) bw.Write(-1);
            else if (this.Type.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(this.Type.Static_ObjectID);
            }
            else
            {
                var hashID = this.Type.HashID;
                bw.Write(hashID);
                {
                    if (!bw.ContainSavedObject(hashID))
                    {
                        bw.AddToSaveObject(hashID);
                        // Nested objects are written in the same field-tagged form, which is why
                        // the Type handler in ReadField reads them with DeserializeBinVersionSafe.
                        this.Type.SerializeBinVersionSafe(bw);
                    }
                }
            }
            int end_position = bw.Position;
            bw.Position = start_position;
            bw.Write(end_position);
            bw.Position = end_position;
            bw.Write(Utils.GetHash(2530248133536439027, 3394243165619188936));
            bw.Write(Utils.GetHash("Coord", "HexCoord"));
            start_position = bw.Position;
            bw.Write(start_position);
            this.Coord.SerializeBinVersionSafe(bw);
            end_position = bw.Position;
            bw.Position = start_position;
            bw.Write(end_position);
            bw.Position = end_position;
            bw.Write(Utils.GetHash(1089151617942783956, 1));
            bw.Write(Utils.GetHash("Level", "int"));
            start_position = bw.Position;
            bw.Write(start_position);
            bw.Write(this.Level);
            end_position = bw.Position;
            bw.Position = start_position;
            bw.Write(end_position);
            bw.Position = end_position;
            bw.Write(Utils.GetHash(7718453645108727883, 4882531350087627612));
            bw.Write(Utils.GetHash("Visibility", "eVisibility"));
            start_position = bw.Position;
            bw.Write(start_position);
            bw.Write((Int32)this.Visibility);
            end_position = bw.Position;
            bw.Position = start_position;
            bw.Write(end_position);
            bw.Position = end_position;
            bw.Write(Utils.GetHash(3567536618255688389, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            start_position = bw.Position;
            bw.Write(start_position);
            bw.Write(this.ID);
            end_position = bw.Position;
            bw.Position = start_position;
            bw.Write(end_position);
            bw.Position = end_position;
            bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            start_position = bw.Position;
            bw.Write(start_position);
            if (this.AbItems == null) bw.Write(-1);
            else
            {
                bw.Write(this.AbItems.Count);
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    if (this.AbItems[i] == null) bw.Write(-1);
                    else if (this.AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(this.AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        var hashID = this.AbItems[i].HashID;
                        bw.Write(hashID);
                        {
                            if (!bw.ContainSavedObject(hashID))
                            {
                                bw.AddToSaveObject(hashID);
                                this.AbItems[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }
            end_position = bw.Position;
            bw.Position = start_position;
            bw.Write(end_position);
            bw.Position = end_position;
            bw.Write(Utils.GetHash(5369109220434985173, 1));
            bw.Write(Utils.GetHash("Rooms", "Dictionary<long,int>"));
            start_position = bw.Position;
            bw.Write(start_position);
            if (this.Rooms == null) bw.Write(-1);
            else
            {
                bw.Write(this.Rooms.Count);
                foreach (var kv in this.Rooms)
                {
                    bw.Write(kv.Key);
                    bw.Write(kv.Value);
                }
            }
            end_position = bw.Position;
            bw.Position = start_position;
            bw.Write(end_position);
            bw.Position = end_position;
            bw.Write(Utils.GetHash(1514027941005969264, 1));
            bw.Write(Utils.GetHash("Height", "int"));
            start_position = bw.Position;
            bw.Write(start_position);
            bw.Write(this.Height);
            end_position = bw.Position;
            bw.Position = start_position;
            bw.Write(end_position);
            bw.Position = end_position;
            bw.Write(Utils.GetHash(937567188731657977, 1));
            bw.Write(Utils.GetHash("Depth", "int"));
            start_position = bw.Position;
            bw.Write(start_position);
            bw.Write(this.Depth);
            end_position = bw.Position;
            bw.Position = start_position;
            bw.Write(end_position);
            bw.Position = end_position;
            bw.Write(Utils.GetHash(2164073107301002481, 3098980154970595590));
            bw.Write(Utils.GetHash("Spells", "List<clSpellData>"));
            start_position = bw.Position;
            bw.Write(start_position);
            if (this.Spells == null) bw.Write(-1);
            else
            {
                bw.Write(this.Spells.Count);
                for (int i = 0; i < this.Spells.Count; i++)
                {
                    if (this.Spells[i] == null) bw.Write(-1);
                    else if (this.Spells[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(this.Spells[i].Static_ObjectID);
                    }
                    else
                    {
                        var hashID = this.Spells[i].HashID;
                        bw.Write(hashID);
                        {
                            if (!bw.ContainSavedObject(hashID))
                            {
                                bw.AddToSaveObject(hashID);
                                this.Spells[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }
            end_position = bw.Position;
            bw.Position = start_position;
            bw.Write(end_position);
            bw.Position = end_position;
        }
        /// <summary>
        /// A missing file is ignored and the object keeps its current state.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName).DecompressData());
            }
        }
        /// <summary>
        /// Skips the leading tag string written by SerializeBin, because
        /// DeserializeBin(GBufferReader) starts at the Type field. The tag's content is not
        /// compared with clSpire.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            var data_unzip = data.DecompressData();
            using (var br = new GBufferReader(data_unzip, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Reads fields in the order SerializeBin wrote them and replaces every field, nulls
        /// included. The reader must already be past the tag. References resolve through the -1, -2
        /// and hash scheme: a static ID not found in ClassCreator.StaticObjects becomes null, and a
        /// hash seen before in this reader returns the instance already built.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            Int32 typeID = 0;
            Int32 count = 0;
            typeID = br.ReadInt32();
            if (typeID == -1) this.Type = null;
            else if (typeID == -2)
            {
                long staticID = br.ReadInt64();
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    this.Type = (clLocationType)ClassCreator.StaticObjects[staticID];
                else this.Type = null;
            }
            else
            {
                if (br.ContainReadObject(typeID))
                    this.Type = (clLocationType)br.GetReadObject(typeID);
                else
                {
                    // First occurrence of a hash: the nested object's tag string names the class
                    // to create. If ClassCreator.Create returns something that is not a
                    // clLocationType, Type becomes null.
                    this.Type = ClassCreator.Create(br.ReadString()) as clLocationType;
                    if (this.Type != null)
                    {
                        // The new object is registered under its hash before its body is read, so
                        // references back to it from inside that body resolve to the same
                        // instance.
                        br.AddToReadObject(typeID, this.Type);
                        this.Type.DeserializeBin(br);
                    }
                }
            }
            this.Coord = HexCoord.DeserializeObject(br);
            this.Level = br.ReadInt32();
            this.Visibility = (eVisibility)br.ReadInt32();
            this.ID = br.ReadInt64();
            // Lists are rebuilt from scratch: -1 restores null, otherwise exactly count entries
            // are read, null entries included.
            count = br.ReadInt32();
            if (count == -1) this.AbItems = null;
            else
            {
                this.AbItems = new List<clAbilityItem>();
                for (int i = 0; i < count; i++)
                {
                    typeID = br.ReadInt32();
                    if (typeID == -1)
                        this.AbItems.Add(null);
                    else if (typeID == -2)
                    {
                        long staticID = br.ReadInt64();
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            this.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticID]);
                        else this.AbItems.Add(null);
                    }
                    else
                    {
                        if (br.ContainReadObject(typeID))
                            this.AbItems.Add((clAbilityItem)br.GetReadObject(typeID));
                        else
                        {
                            var obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (obj != null)
                            {
                                br.AddToReadObject(typeID, obj);
                                obj.DeserializeBin(br);
                            }
                            this.AbItems.Add(obj);
                        }
                    }
                }
            }
            // Indexer assignment rather than Add, so a key repeated in the stream overwrites the
            // earlier level instead of throwing.
            count = br.ReadInt32();
            if (count == -1) this.Rooms = null;
            else
            {
                this.Rooms = new Dictionary<long, int>();
                for (int i = 0; i < count; i++)
                {
                    long rkey = br.ReadInt64();
                    int rvalue = br.ReadInt32();
                    this.Rooms[rkey] = rvalue;
                }
            }
            this.Height = br.ReadInt32();
            this.Depth = br.ReadInt32();
            count = br.ReadInt32();
            if (count == -1) this.Spells = null;
            else
            {
                this.Spells = new List<clSpellData>();
                for (int i = 0; i < count; i++)
                {
                    typeID = br.ReadInt32();
                    if (typeID == -1)
                        this.Spells.Add(null);
                    else if (typeID == -2)
                    {
                        long staticID = br.ReadInt64();
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            this.Spells.Add((clSpellData)ClassCreator.StaticObjects[staticID]);
                        else this.Spells.Add(null);
                    }
                    else
                    {
                        if (br.ContainReadObject(typeID))
                            this.Spells.Add((clSpellData)br.GetReadObject(typeID));
                        else
                        {
                            var obj = ClassCreator.Create(br.ReadString()) as clSpellData;
                            if (obj != null)
                            {
                                br.AddToReadObject(typeID, obj);
                                obj.DeserializeBin(br);
                            }
                            this.Spells.Add(obj);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads and discards the tag, then builds a new spire from the rest of the stream.
        /// </summary>
        public static clSpire DeserializeObject(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Creates through the parameterless constructor, so OnObjectCreated fires before any field
        /// is filled in.
        /// </summary>
        public static clSpire DeserializeObject(GBufferReader br)
        {
            var obj = new clSpire();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Reads the field count, then that many tagged field records in whatever order they were
        /// written. Any exception stops reading, is recorded through Error.AddError and makes the
        /// result false; fields read before the failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                Int32 fieldsCount = br.ReadInt32();
                for (int i = 0; i < fieldsCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                result = false;
                Error.AddError(ex.Message, "");
            }
            return result;
        }

        /// <summary>
        /// Reads one field record: two identifying strings and the absolute position where the next
        /// record begins. The first string selects the reader from ReadField. If it is unknown, an
        /// error is logged and the second string is tried; if that is unknown too, another error is
        /// logged and the reader jumps to the stored position. When a handler runs, the stored
        /// position is not used, so each handler must consume exactly the bytes its writer
        /// produced.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashTypeName = br.ReadString();
            string hashFieldName = br.ReadString();
            int next_field_index = br.ReadInt32();

            if (ReadField.ContainsKey(hashTypeName))
                ReadField[hashTypeName](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clSpire." + hashFieldName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashFieldName))
                    ReadField[hashFieldName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clSpire." + hashFieldName + " not found. Goto next field.", "");
                    br.Position = next_field_index;
                }
            }
        }

        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName).DecompressData());
            }
        }
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Skips the tag, then reads the field count and the field records.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            var data_unzip = data.DecompressData();
            using (var br = new GBufferReader(data_unzip, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public static clSpire DeserializeObjectVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// Creates through the parameterless constructor, raising OnObjectCreated first. The bool
        /// result of the read is discarded, so after a failure a partly read object is returned.
        /// </summary>
        public static clSpire DeserializeObjectVersionSafe(GBufferReader br)
        {
            var obj = new clSpire();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        /// <summary>
        /// Adds to the progress maximum one unit for each item Save writes, so the count matches
        /// the save: one for the object header, one per non-zero scalar, and for each list or
        /// dictionary one for its header, one for its count, one per entry and one for its end
        /// marker, plus one for the closing marker. Nested objects are counted in full once through
        /// pc.ObjSet, as Save checks fs.ObjSet, and later occurrences count one unit for their
        /// reference.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue += 1;
            if (this.Type != null)
            {
                if (this.Type.clLocationType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(this.Type.GetHashCode()))
                    {
                        pc.ObjSet.Add(this.Type.GetHashCode());
                        this.Type.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
            }
            // Coord is counted by its own CalcMaxSize, since Save also hands Coord to its own
            // Save.
            this.Coord.CalcMaxSize(pc);
            if (this.Level != 0) pc.IncMax(1);
            if ((UInt32)this.Visibility != 0) pc.IncMax(1);
            if (this.ID != 0) pc.IncMax(1);
            if (this.AbItems != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (var i = 0; i < this.AbItems.Count; i++)
                {
                    if (this.AbItems[i] != null)
                    {
                        if (this.AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(this.AbItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(this.AbItems[i].GetHashCode());
                                this.AbItems[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (this.Rooms != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                int rooms_count = 0;
                foreach (var kv in this.Rooms)
                {
                    pc.IncMax(1);
                    rooms_count++;
                }
                pc.IncMax(1);
            }
            if (this.Height != 0) pc.IncMax(1);
            if (this.Depth != 0) pc.IncMax(1);
            if (this.Spells != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (var i = 0; i < this.Spells.Count; i++)
                {
                    if (this.Spells[i] != null)
                    {
                        if (this.Spells[i].clSpellData_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(this.Spells[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(this.Spells[i].GetHashCode());
                                this.Spells[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            // Counts the object's closing end marker.
            pc.MaxValue += 1;
        }

        /// <summary>
        /// Counts progress units first when a tracker is supplied, writes the whole object into
        /// memory through FileStringSaver, then writes the bytes to the file in one call. SaveStr
        /// instead passes the file name to FileStringSaver.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) this.CalcMaxSize(prg);
            byte[] data = null;
            using (var fs = new FileStringSaver(prg))
            {
                this.Save(fs, "clSpire", "6C02E86369BAA1E7", ((uint)this.GetHashCode()).ToString(), "");
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) this.CalcMaxSize(prg);
            using (var fs = new FileStringSaver(fileName, prg))
            {
                this.Save(fs, "clSpire", "6C02E86369BAA1E7", ((uint)this.GetHashCode()).ToString(), "");
            }
        }
        /// <summary>
        /// Line-item writer. Each item carries a mode: O opens an object or collection, P is a
        /// single property or reference, E closes what O opened. Fields are identified by fixed
        /// field IDs that Load switches on, so a field ID written here and its case label in Load
        /// must stay identical. Scalars equal to 0 are omitted, and Load then leaves those fields
        /// untouched.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // With an empty objID only name, key and hash are written, as the list-entry saves in
            // this method do for their elements.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "6C02E86369BAA1E7", FieldID = objID, KeyValue = key, Hash = objHash});
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            // Type is written as a static ID reference, as a full nested object the first time its
            // hash code enters fs.ObjSet, or as a hash-only reference after that. A null Type
            // writes nothing.
            if (this.Type != null)
            {
                if (this.Type.clLocationType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Type", ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "571D71A8D405894A", StaticID = this.Type.clLocationType_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(this.Type.GetHashCode()))
                    {
                        fs.ObjSet.Add(this.Type.GetHashCode());
                        this.Type.Save(fs, "Type", "571D71A8D405894A", ((uint)this.Type.GetHashCode()).ToString(), "");
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)this.Type.GetHashCode()).ToString(), ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "571D71A8D405894A" });
                }
            }
            this.Coord.Save(fs, "Coord", "231D3F458908DAF3", ((uint)this.Coord.GetHashCode()).ToString(), "");
            if (this.Level != 0)
                fs.Write(new FSItem('P') { Name = "Level", FieldType = "Int", FieldID = "0F1D71A03E0587D4", Value = this.Level.ToString() });
            if ((UInt32)this.Visibility != 0)
                fs.Write(new FSItem('P') { Name = "Visibility", FieldID = "6B1D74B23406504B", FieldType = "Enum", ClassID = "43C23C64E6AE735C", Value = this.Visibility.ToString() });
            if (this.ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = this.ID.ToString() });
            if (this.AbItems != null)
            {
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)this.AbItems.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = this.AbItems.Count.ToString() });
                for (var i = 0; i < this.AbItems.Count; i++)
                {
                    if (this.AbItems[i] != null)
                    {
                        if (this.AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = this.AbItems[i].clAbilityItem_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(this.AbItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(this.AbItems[i].GetHashCode());
                                this.AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)this.AbItems[i].GetHashCode()).ToString(), "");
                            }
                            else
                                fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)this.AbItems[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }
            // Each room pair becomes one property item with the level in Value and the room type
            // ID in KeyValue; the index in Name is only the enumeration position.
            if (this.Rooms != null)
            {
                fs.Write(new FSItem('O') { Name = "Rooms", FieldID = "4A82E863A44D40D5", ListType = "Dict", FieldType = "Int", Hash = ((uint)this.Rooms.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = this.Rooms.Count.ToString() });
                int rooms_num = 0;
                foreach (var kv in this.Rooms)
                {
                    fs.Write(new FSItem('P') { Name = "Rooms[" + rooms_num + "]", Value = kv.Value.ToString(), KeyValue = kv.Key.ToString().ToString() });
                    rooms_num++;
                }
                fs.Write(new FSItem('E') { Name = "Rooms", FieldID = "4A82E863A44D40D5" });
            }
            if (this.Height != 0)
                fs.Write(new FSItem('P') { Name = "Height", FieldType = "Int", FieldID = "1502E86403AD4770", Value = this.Height.ToString() });
            if (this.Depth != 0)
                fs.Write(new FSItem('P') { Name = "Depth", FieldType = "Int", FieldID = "0D02E86405697EF9", Value = this.Depth.ToString() });
            if (this.Spells != null)
            {
                fs.Write(new FSItem('O') { Name = "Spells", FieldID = "1E0855067CA6ECF1", ListType = "List", FieldType = "Class", ClassID = "2B01CA082701E106", Hash = ((uint)this.Spells.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = this.Spells.Count.ToString() });
                for (var i = 0; i < this.Spells.Count; i++)
                {
                    if (this.Spells[i] != null)
                    {
                        if (this.Spells[i].clSpellData_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Spells[" + i + "]", StaticID = this.Spells[i].clSpellData_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(this.Spells[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(this.Spells[i].GetHashCode());
                                this.Spells[i].Save(fs, "Spells[" + i + "]", "", ((uint)this.Spells[i].GetHashCode()).ToString(), "");
                            }
                            else
                                fs.Write(new FSItem('P') { Name = "Spells[" + i + "]", Hash = ((uint)this.Spells[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Spells[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "Spells", FieldID = "1E0855067CA6ECF1" });
            }
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                var data = File.ReadAllBytes(fileName);
                using (var fs = new FileStringLoader(data, prg))
                {
                    Load(fs);
                }
            }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }
        /// <summary>
        /// Reads items until the end marker of the object being loaded or the end of input,
        /// dispatching on FieldID. Fields whose items are absent keep their current values, so only
        /// loading into a fresh object replaces everything. Unknown field IDs are passed over item
        /// by item; a known field ID whose type information does not match is skipped by reading
        /// forward to the end marker with that field ID.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem i_0 = sr.Read();
                // Returning on the first end marker reached at this level means every nested
                // reader called below must take its own end marker off the stream.
                if (i_0.Mode == 'E') return;
                switch (i_0.FieldID)
                {
                    // Accepted only when the item is a Class with the location type's class ID; an
                    // end marker with this field ID at this point carries no value and is passed
                    // over.
                    case "571D71A8D405894A":
                        FSItem i_1 = i_0;
                        if (i_0.FieldType == "Class" && i_0.ClassID == "698232FE4B383F9F")
                        {
                            if (i_1.Mode == 'E' && i_1.FieldID == "571D71A8D405894A")
                                break;
                            Int64 tmpStaticClassReferenceID = 0;
                            UInt32 tmpReferenceID_hash = 0;
                            clLocationType tmpreferencevaluetobj = null;
                            // Reference resolution in order: a nonzero StaticID found in
                            // ClassCreator.StaticObjects, then a nonzero hash already in
                            // sr.Objects, and only for an item that is not a plain property, a new
                            // object loaded from the items that follow. A property item whose hash
                            // has not been seen yet leaves the reference null.
                            if (!String.IsNullOrEmpty(i_1.StaticID) && i_1.StaticID != "0") Int64.TryParse(i_1.StaticID, out tmpStaticClassReferenceID);
                            if (tmpStaticClassReferenceID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpStaticClassReferenceID))
                                tmpreferencevaluetobj = (clLocationType)(ClassCreator.StaticObjects[tmpStaticClassReferenceID]);
                            else
                            {
                                if (!String.IsNullOrEmpty(i_1.Hash) && i_1.Hash != "0") UInt32.TryParse(i_1.Hash, out tmpReferenceID_hash);
                                if (tmpReferenceID_hash != 0 && sr.Exists(tmpReferenceID_hash))
                                    tmpreferencevaluetobj = (clLocationType)sr.Objects[tmpReferenceID_hash];
                                else
                                {
                                    if (i_1.Mode != 'P')
                                    {
                                        tmpreferencevaluetobj = new clLocationType();
                                        // The new object is stored under its hash before it loads,
                                        // so later hash-only references in the same input resolve
                                        // to it.
                                        if (tmpReferenceID_hash != 0) sr.Objects[tmpReferenceID_hash] = tmpreferencevaluetobj;
                                        tmpreferencevaluetobj.Load(sr);
                                    }
                                }
                            }
                            this.Type = tmpreferencevaluetobj;
                        }
                        else
                        {
                            if (i_1.Mode != 'E' || (i_1.Mode == 'E' && i_1.FieldID != "571D71A8D405894A"))
                            {
                                do { i_1 = sr.Read(); }
                                while ((i_1.Mode != 'E' || i_1.FieldID != "571D71A8D405894A") && !sr.EndFile);
                            }
                        }
                        break;
                    case "231D3F458908DAF3":
                        FSItem i_2 = i_0;
                        if (i_0.FieldType == "Class" && i_0.ClassID == "2F1AC62CF80774C8")
                        {
                            if (i_2.Mode == 'E' && i_2.FieldID == "231D3F458908DAF3")
                                break;
                            this.Coord = new HexCoord(sr);
                        }
                        else
                        {
                            if (i_2.Mode != 'E' || (i_2.Mode == 'E' && i_2.FieldID != "231D3F458908DAF3"))
                            {
                                do { i_2 = sr.Read(); }
                                while ((i_2.Mode != 'E' || i_2.FieldID != "231D3F458908DAF3") && !sr.EndFile);
                            }
                        }
                        break;
                    case "0F1D71A03E0587D4":
                        FSItem i_3 = i_0;
                        if (i_0.FieldType == "Int")
                        {
                            if (i_3.Mode == 'E' && i_3.FieldID == "0F1D71A03E0587D4")
                                break;
                            this.Level = i_3.AsInt();
                        }
                        else
                        {
                            if (i_3.Mode != 'E' || (i_3.Mode == 'E' && i_3.FieldID != "0F1D71A03E0587D4"))
                            {
                                do { i_3 = sr.Read(); }
                                while ((i_3.Mode != 'E' || i_3.FieldID != "0F1D71A03E0587D4") && !sr.EndFile);
                            }
                        }
                        break;
                    case "6B1D74B23406504B":
                        FSItem i_4 = i_0;
                        if (i_0.FieldType == "Enum" && i_0.ClassID == "43C23C64E6AE735C")
                        {
                            if (i_4.Mode == 'E' && i_4.FieldID == "6B1D74B23406504B")
                                break;
                            eVisibility tmpValueToEnum = eVisibility.Hidden;
                            // An empty value leaves Hidden. A value Enum.TryParse cannot parse
                            // gives the enum's zero value, because TryParse assigns default to its
                            // out parameter on failure.
                            if (!String.IsNullOrEmpty(i_4.Value)) System.Enum.TryParse(i_4.Value, out tmpValueToEnum);
                            this.Visibility = tmpValueToEnum;
                        }
                        else
                        {
                            if (i_4.Mode != 'E' || (i_4.Mode == 'E' && i_4.FieldID != "6B1D74B23406504B"))
                            {
                                do { i_4 = sr.Read(); }
                                while ((i_4.Mode != 'E' || i_4.FieldID != "6B1D74B23406504B") && !sr.EndFile);
                            }
                        }
                        break;
                    case "31826FA7165422C5":
                        FSItem i_5 = i_0;
                        if (i_0.FieldType == "Long")
                        {
                            if (i_5.Mode == 'E' && i_5.FieldID == "31826FA7165422C5")
                                break;
                            this.ID = i_5.AsLong();
                        }
                        else
                        {
                            if (i_5.Mode != 'E' || (i_5.Mode == 'E' && i_5.FieldID != "31826FA7165422C5"))
                            {
                                do { i_5 = sr.Read(); }
                                while ((i_5.Mode != 'E' || i_5.FieldID != "31826FA7165422C5") && !sr.EndFile);
                            }
                        }
                        break;
                    case "1759FEC925AAF072":
                        FSItem i_6 = i_0;
                        if (i_0.ListType == "List" && i_0.FieldType == "Class" && i_0.ClassID == "3B59FE6DC544EA69")
                        {
                            i_6 = sr.Read();
                            Int32 tmpCount = 0;
                            Int32.TryParse(i_6.Value, out tmpCount);
                            // The list is pre-filled with tmpCount nulls and filled by index. An
                            // entry written as the text null has neither StaticID nor hash and is
                            // a property item, so it stays null, and an early end marker leaves
                            // the remaining slots null. A Count that fails to parse gives an empty
                            // list.
                            this.AbItems = new List<clAbilityItem>(new clAbilityItem[tmpCount]);
                            for (var i = 0; i < tmpCount; i++)
                            {
                                i_6 = sr.Read();
                                if (i_6.Mode == 'E' && i_6.FieldID == "1759FEC925AAF072")
                                    break;
                                Int64 tmpStaticClassReferenceID = 0;
                                UInt32 tmpReferenceID_hash = 0;
                                clAbilityItem tmpreferencevaluetobj = null;
                                if (!String.IsNullOrEmpty(i_6.StaticID) && i_6.StaticID != "0") Int64.TryParse(i_6.StaticID, out tmpStaticClassReferenceID);
                                if (tmpStaticClassReferenceID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpStaticClassReferenceID))
                                    tmpreferencevaluetobj = (clAbilityItem)(ClassCreator.StaticObjects[tmpStaticClassReferenceID]);
                                else
                                {
                                    if (!String.IsNullOrEmpty(i_6.Hash) && i_6.Hash != "0") UInt32.TryParse(i_6.Hash, out tmpReferenceID_hash);
                                    if (tmpReferenceID_hash != 0 && sr.Exists(tmpReferenceID_hash))
                                        tmpreferencevaluetobj = (clAbilityItem)sr.Objects[tmpReferenceID_hash];
                                    else
                                    {
                                        if (i_6.Mode != 'P')
                                        {
                                            tmpreferencevaluetobj = new clAbilityItem();
                                            if (tmpReferenceID_hash != 0) sr.Objects[tmpReferenceID_hash] = tmpreferencevaluetobj;
                                            tmpreferencevaluetobj.Load(sr);
                                        }
                                    }
                                }
                                this.AbItems[i] = tmpreferencevaluetobj;
                            }
                        }
                        // After the entries, reads forward to this list's end marker unless the
                        // last item read already was that marker; this also consumes the marker
                        // when the type information did not match.
                        if (i_6.Mode != 'E' || (i_6.Mode == 'E' && i_6.FieldID != "1759FEC925AAF072"))
                        {
                            do { i_6 = sr.Read(); }
                            while ((i_6.Mode != 'E' || i_6.FieldID != "1759FEC925AAF072") && !sr.EndFile);
                        }
                        break;
                    case "4A82E863A44D40D5":
                        FSItem i_7 = i_0;
                        if (i_0.ListType == "Dict" && i_0.FieldType == "Int")
                        {
                            i_7 = sr.Read();
                            Int32 tmpCount = 0;
                            Int32.TryParse(i_7.Value, out tmpCount);
                            this.Rooms = new Dictionary<long, int>(tmpCount);
                            for (var i = 0; i < tmpCount; i++)
                            {
                                i_7 = sr.Read();
                                if (i_7.Mode == 'E' && i_7.FieldID == "4A82E863A44D40D5")
                                    break;
                                // A key repeated in the input overwrites the earlier level.
                                this.Rooms[i_7.KeyAsLong()] = i_7.AsInt();
                            }
                        }
                        if (i_7.Mode != 'E' || (i_7.Mode == 'E' && i_7.FieldID != "4A82E863A44D40D5"))
                        {
                            do { i_7 = sr.Read(); }
                            while ((i_7.Mode != 'E' || i_7.FieldID != "4A82E863A44D40D5") && !sr.EndFile);
                        }
                        break;
                    case "1502E86403AD4770":
                        FSItem i_8 = i_0;
                        if (i_0.FieldType == "Int")
                        {
                            if (i_8.Mode == 'E' && i_8.FieldID == "1502E86403AD4770")
                                break;
                            this.Height = i_8.AsInt();
                        }
                        else
                        {
                            if (i_8.Mode != 'E' || (i_8.Mode == 'E' && i_8.FieldID != "1502E86403AD4770"))
                            {
                                do { i_8 = sr.Read(); }
                                while ((i_8.Mode != 'E' || i_8.FieldID != "1502E86403AD4770") && !sr.EndFile);
                            }
                        }
                        break;
                    case "0D02E86405697EF9":
                        FSItem i_9 = i_0;
                        if (i_0.FieldType == "Int")
                        {
                            if (i_9.Mode == 'E' && i_9.FieldID == "0D02E86405697EF9")
                                break;
                            this.Depth = i_9.AsInt();
                        }
                        else
                        {
                            if (i_9.Mode != 'E' || (i_9.Mode == 'E' && i_9.FieldID != "0D02E86405697EF9"))
                            {
                                do { i_9 = sr.Read(); }
                                while ((i_9.Mode != 'E' || i_9.FieldID != "0D02E86405697EF9") && !sr.EndFile);
                            }
                        }
                        break;
                    case "1E0855067CA6ECF1":
                        FSItem i_10 = i_0;
                        if (i_0.ListType == "List" && i_0.FieldType == "Class" && i_0.ClassID == "2B01CA082701E106")
                        {
                            i_10 = sr.Read();
                            Int32 tmpCount = 0;
                            Int32.TryParse(i_10.Value, out tmpCount);
                            this.Spells = new List<clSpellData>(new clSpellData[tmpCount]);
                            for (var i = 0; i < tmpCount; i++)
                            {
                                i_10 = sr.Read();
                                if (i_10.Mode == 'E' && i_10.FieldID == "1E0855067CA6ECF1")
                                    break;
                                Int64 tmpStaticClassReferenceID = 0;
                                UInt32 tmpReferenceID_hash = 0;
                                clSpellData tmpreferencevaluetobj = null;
                                if (!String.IsNullOrEmpty(i_10.StaticID) && i_10.StaticID != "0") Int64.TryParse(i_10.StaticID, out tmpStaticClassReferenceID);
                                if (tmpStaticClassReferenceID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpStaticClassReferenceID))
                                    tmpreferencevaluetobj = (clSpellData)(ClassCreator.StaticObjects[tmpStaticClassReferenceID]);
                                else
                                {
                                    if (!String.IsNullOrEmpty(i_10.Hash) && i_10.Hash != "0") UInt32.TryParse(i_10.Hash, out tmpReferenceID_hash);
                                    if (tmpReferenceID_hash != 0 && sr.Exists(tmpReferenceID_hash))
                                        tmpreferencevaluetobj = (clSpellData)sr.Objects[tmpReferenceID_hash];
                                    else
                                    {
                                        if (i_10.Mode != 'P')
                                        {
                                            tmpreferencevaluetobj = new clSpellData();
                                            if (tmpReferenceID_hash != 0) sr.Objects[tmpReferenceID_hash] = tmpreferencevaluetobj;
                                            tmpreferencevaluetobj.Load(sr);
                                        }
                                    }
                                }
                                this.Spells[i] = tmpreferencevaluetobj;
                            }
                        }
                        if (i_10.Mode != 'E' || (i_10.Mode == 'E' && i_10.FieldID != "1E0855067CA6ECF1"))
                        {
                            do { i_10 = sr.Read(); }
                            while ((i_10.Mode != 'E' || i_10.FieldID != "1E0855067CA6ECF1") && !sr.EndFile);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Parses mod text, finds the clSpire object and patches this instance only when that
        /// object has fields. The root object is freed in every case where one exists, including
        /// when patching throws and the exception is passed on.
        /// </summary>
        public override void LoadMod(String data)
        {
            using (var gs = new GStringReader(data))
            {
                if (gs.RootObject != null)
                {
                    ReadItem tr = gs.RootObject.ReadObject("clSpire");
                    try
                    {
                        if (tr != null && tr.Fields != null && tr.Fields.Count > 0) this.LoadMod(tr);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        gs.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Patches only the fields present in the mod data and leaves every other field, Rooms
        /// included, as it is. A Type with a ValueID is replaced by the matching instance in
        /// ClassCreator.AllStaticObjects when one is found; a Type entry without a ValueID is
        /// patched in place. Lists are merged by static object ID instead of being replaced.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            int typeID = 0;
            long staticID = 0;
            ReadItem item_cl = null;
            ReadItem item_ar = null;
            string tmp = "";
            if (sr.Exists("Type"))
            {
                item_cl = sr.ReadObject("Type");
                if (item_cl != null)
                {
                    if (item_cl.Exists("ValueID"))
                    {
                        staticID = item_cl.ReadInt64("ValueID");
                        if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                            this.Type = (clLocationType)ClassCreator.AllStaticObjects[staticID];
                    }
                    else
                    {
                        this.Type.LoadMod(item_cl);
                    }
                }
            }
            if (sr.Exists("Coord"))
            {
                this.Coord.LoadMod(sr.ReadObject("Coord"));
            }
            if (sr.Exists("Level"))
            {
                this.Level = sr.ReadInt32("Level");
            }
            if (sr.Exists("Visibility"))
            {
                eVisibility tmpValueToEnum = eVisibility.Hidden;
                tmp = sr.ReadString("Visibility");
                if (!string.IsNullOrEmpty(tmp)) System.Enum.TryParse(tmp, out tmpValueToEnum);
                this.Visibility = tmpValueToEnum;
            }
            if (sr.Exists("ID"))
            {
                this.ID = sr.ReadInt64("ID");
            }
            // Each AbItems entry with a nonzero StaticObjectID patches the existing item whose
            // Static_ObjectID matches; entries without one are skipped.
            item_ar = sr.ReadObject("AbItems");
            if (item_ar != null)
            {
                foreach (var pair in item_ar.Fields)
                {
                    long tmpStaticID = 0;
                    if (pair.Value.Exists("StaticObjectID")) tmpStaticID = pair.Value.ReadInt64("StaticObjectID");
                    if (tmpStaticID != 0)
                    {
                        clAbilityItem tmpObj = null;
                        foreach (var item in this.AbItems)
                        {
                            if (item != null && item.Static_ObjectID == tmpStaticID)
                            {
                                tmpObj = item;
                                break;
                            }
                        }
                        if (tmpObj != null)
                        {
                            tmpObj.LoadMod(pair.Value);
                        }
                        else
                        {
                            // An unmatched entry becomes a new item that is appended and
                            // registered in both ClassCreator.StaticObjects and
                            // ClassCreator.AllStaticObjects under its static ID, so later
                            // references by that ID resolve to it.
                            if (sr.Exists("AbItems"))
                            {
                                tmpObj = new clAbilityItem();
                                tmpObj.LoadMod(pair.Value);
                                this.AbItems.Add(tmpObj);
                                if (pair.Value.Exists("StaticObjectID"))
                                {
                                    tmpObj.clAbilityItem_ObjectID = pair.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[tmpObj.clAbilityItem_ObjectID] = tmpObj;
                                    ClassCreator.AllStaticObjects[tmpObj.clAbilityItem_ObjectID] = tmpObj;
                                }
                            }
                        }
                    }
                }
            }
            if (sr.Exists("Height"))
            {
                this.Height = sr.ReadInt32("Height");
            }
            if (sr.Exists("Depth"))
            {
                this.Depth = sr.ReadInt32("Depth");
            }
            // Spells are merged by the same static-ID rule as AbItems, with new unmatched spells
            // appended and registered.
            item_ar = sr.ReadObject("Spells");
            if (item_ar != null)
            {
                foreach (var pair in item_ar.Fields)
                {
                    long tmpStaticID = 0;
                    if (pair.Value.Exists("StaticObjectID")) tmpStaticID = pair.Value.ReadInt64("StaticObjectID");
                    if (tmpStaticID != 0)
                    {
                        clSpellData tmpObj = null;
                        foreach (var item in this.Spells)
                        {
                            if (item != null && item.Static_ObjectID == tmpStaticID)
                            {
                                tmpObj = item;
                                break;
                            }
                        }
                        if (tmpObj != null)
                        {
                            tmpObj.LoadMod(pair.Value);
                        }
                        else
                        {
                            if (sr.Exists("Spells"))
                            {
                                tmpObj = new clSpellData();
                                tmpObj.LoadMod(pair.Value);
                                this.Spells.Add(tmpObj);
                                if (pair.Value.Exists("StaticObjectID"))
                                {
                                    tmpObj.clSpellData_ObjectID = pair.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[tmpObj.clSpellData_ObjectID] = tmpObj;
                                    ClassCreator.AllStaticObjects[tmpObj.clSpellData_ObjectID] = tmpObj;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but applies InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (var gs = new GStringReader(data))
            {
                if (gs.RootObject != null)
                {
                    ReadItem tr = gs.RootObject.ReadObject("clSpire");
                    try
                    {
                        if (tr != null && tr.Fields != null && tr.Fields.Count > 0) this.InitMod(tr);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        gs.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// A narrower pass than LoadMod: it sets Type only from a ValueID found in
        /// ClassCreator.AllStaticObjects and calls InitMod on existing AbItems and Spells entries
        /// matched by static object ID. It never creates entries, never patches Type in place, and
        /// leaves scalars and Rooms alone.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            int typeID = 0;
            long staticID = 0;
            ReadItem item_cl = null;
            ReadItem item_ar = null;
            string tmp = "";
            if (sr.Exists("Type"))
            {
                item_cl = sr.ReadObject("Type");
                if (item_cl != null)
                {
                    if (item_cl.Exists("ValueID"))
                    {
                        staticID = item_cl.ReadInt64("ValueID");
                        if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                            this.Type = (clLocationType)ClassCreator.AllStaticObjects[staticID];
                    }
                }
            }
            item_ar = sr.ReadObject("AbItems");
            if (item_ar != null)
            {
                foreach (var pair in item_ar.Fields)
                {
                    long tmpStaticID = 0;
                    if (pair.Value.Exists("StaticObjectID")) tmpStaticID = pair.Value.ReadInt64("StaticObjectID");
                    if (tmpStaticID != 0)
                    {
                        clAbilityItem tmpObj = null;
                        foreach (var item in this.AbItems)
                        {
                            if (item != null && item.Static_ObjectID == tmpStaticID)
                            {
                                tmpObj = item;
                                break;
                            }
                        }
                        if (tmpObj != null)
                        {
                            tmpObj.InitMod(pair.Value);
                        }
                    }
                }
            }
            item_ar = sr.ReadObject("Spells");
            if (item_ar != null)
            {
                foreach (var pair in item_ar.Fields)
                {
                    long tmpStaticID = 0;
                    if (pair.Value.Exists("StaticObjectID")) tmpStaticID = pair.Value.ReadInt64("StaticObjectID");
                    if (tmpStaticID != 0)
                    {
                        clSpellData tmpObj = null;
                        foreach (var item in this.Spells)
                        {
                            if (item != null && item.Static_ObjectID == tmpStaticID)
                            {
                                tmpObj = item;
                                break;
                            }
                        }
                        if (tmpObj != null)
                        {
                            tmpObj.InitMod(pair.Value);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the keyed text form; an empty tag name falls back to clSpire.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clSpire";
            using (var gs = new GStringWriter())
            {
                this.Serialize(gs, tag_name);
                return gs.ToString();
            }
        }
        /// <summary>
        /// Keyed text writer. Deserialize compares the ClassID field with the same constant before
        /// filling an object. Level, ID, Height and Depth are always written, Visibility only when
        /// nonzero. References follow the shared rule: a static object ID when set, otherwise a
        /// hash field plus, the first time that hash appears in sw.ObjSet, the nested object
        /// itself.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clSpire";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 7783038619722883559);
            if (this.Type != null)
            {
                if (this.Type.clLocationType_ObjectID != 0)
                {
                    sw.WriteField("Type.ObjectID", this.Type.clLocationType_ObjectID);
                }
                else
                {
                    sw.WriteField("Type.Hash", this.Type.GetHashCode());
                    if (!sw.ObjSet.Contains(this.Type.GetHashCode()))
                    {
                        this.Type.Serialize(sw, "Type");
                        sw.ObjSet.Add(this.Type.GetHashCode());
                    }
                }
            }
            this.Coord.Serialize(sw, "Coord");
            sw.WriteField("Level", this.Level);
            if ((UInt32)this.Visibility != 0) sw.WriteField("Visibility", this.Visibility.ToString());
            sw.WriteField("ID", this.ID);
            if (this.AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", this.AbItems.Count);
                for (var i = 0; i < this.AbItems.Count; i++)
                {
                    // A null entry writes nothing; the reader pre-fills the list with nulls from
                    // Count, so its position still comes back as null.
                    if (this.AbItems[i] != null)
                    {
                        if (this.AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            sw.WriteField("AbItems[" + i + "].ObjectID", this.AbItems[i].clAbilityItem_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("AbItems[" + i + "].Hash", this.AbItems[i].GetHashCode());
                            if (!sw.ObjSet.Contains(this.AbItems[i].GetHashCode()))
                            {
                                this.AbItems[i].Serialize(sw, "AbItems[" + i + "]");
                                sw.ObjSet.Add(this.AbItems[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("AbItems");
            }
            if (this.Rooms != null)
            {
                sw.WriteObject("Rooms");
                sw.WriteField("Count", this.Rooms.Count);
                int rooms_num = 0;
                foreach (var kv in this.Rooms)
                {
                    // Keys and levels are written as separate indexed fields, and the reader pairs
                    // them by the same index.
                    sw.WriteField("Rooms[" + rooms_num + "].Key", kv.Key);
                    sw.WriteField("Rooms[" + rooms_num + "].Value", kv.Value);
                    rooms_num++;
                }
                sw.WriteEndObject("Rooms");
            }
            sw.WriteField("Height", this.Height);
            sw.WriteField("Depth", this.Depth);
            if (this.Spells != null)
            {
                sw.WriteObject("Spells");
                sw.WriteField("Count", this.Spells.Count);
                for (var i = 0; i < this.Spells.Count; i++)
                {
                    if (this.Spells[i] != null)
                    {
                        if (this.Spells[i].clSpellData_ObjectID != 0)
                        {
                            sw.WriteField("Spells[" + i + "].ObjectID", this.Spells[i].clSpellData_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Spells[" + i + "].Hash", this.Spells[i].GetHashCode());
                            if (!sw.ObjSet.Contains(this.Spells[i].GetHashCode()))
                            {
                                this.Spells[i].Serialize(sw, "Spells[" + i + "]");
                                sw.ObjSet.Add(this.Spells[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Spells");
            }
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns null when the text has no root or the tag holds no fields. Otherwise a new spire
        /// is returned, but it is filled only when its ClassID equals this class's constant; on a
        /// mismatch the caller gets an empty instance. The root object is freed whenever it exists.
        /// </summary>
        public static clSpire Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clSpire";
            using (var gs = new GStringReader(data))
            {
                if (gs.RootObject != null)
                {
                    ReadItem sr = gs.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            var obj = new clSpire();
                            var clID = sr.ReadInt64("ClassID");
                            if (clID == 7783038619722883559) obj.Deserialize(sr, isStatic);
                            return obj;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        gs.RootObject.Free();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Unlike Load, this resets Type, Coord and the three collections before reading, so
        /// anything absent from the data ends up empty rather than keeping old values, and scalars
        /// are read unconditionally. With isStatic, a StaticObjectID field registers this instance
        /// in ClassCreator.AllStaticObjects unless that ID is already taken, and the flag is passed
        /// on to nested objects.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            this.Type = null;
            this.Coord = new HexCoord();
            this.AbItems = new List<clAbilityItem>();
            this.Rooms = new Dictionary<long, int>();
            this.Spells = new List<clSpellData>();
            if (sr != null)
            {
                int typeID = 0;
                long staticID = 0;
                ReadItem it = null;
                int count;
                string tmp = "";
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    this.clSpire_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (this.clSpire_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clSpire_ObjectID))
                        ClassCreator.AllStaticObjects[this.clSpire_ObjectID] = this;
                }
                if (sr.Exists("Type.ObjectID"))
                {
                    staticID = sr.ReadInt64("Type.ObjectID");
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                        this.Type = (clLocationType)ClassCreator.StaticObjects[staticID];
                }
                else if (sr.Exists("Type") || sr.Exists("Type.Hash"))
                {
                    // Type without a static ID: a hash already known to the shared string reader
                    // returns that instance; otherwise a new one is read from the nested Type
                    // object and then stored under its nonzero hash for later references.
                    typeID = sr.ReadInt32("Type.Hash");
                    if (typeID != 0 && sr.StringReader.Exists(typeID))
                    {
                        this.Type = (clLocationType)sr.StringReader.Objects[typeID];
                    }
                    else
                    {
                        this.Type = new clLocationType();
                        ReadItem it_var = sr.ReadObject("Type");
                        this.Type.Deserialize(it_var, isStatic);
                        if (typeID != 0) sr.StringReader.Objects[typeID] = this.Type;
                    }
                }
                if (sr.Exists("Coord"))
                {
                    this.Coord = new HexCoord(sr.ReadObject("Coord"));
                }
                this.Level = sr.ReadInt32("Level");
                eVisibility tmpValueToEnum = eVisibility.Hidden;
                tmp = sr.ReadString("Visibility");
                if (!string.IsNullOrEmpty(tmp)) System.Enum.TryParse(tmp, out tmpValueToEnum);
                this.Visibility = tmpValueToEnum;
                this.ID = sr.ReadInt64("ID");
                it = sr.ReadObject("AbItems");
                if (it != null)
                {
                    count = it.ReadInt32("Count");
                    // Pre-filling with count nulls lets entries be assigned by index and keeps
                    // skipped or unresolved entries null.
                    this.AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                    for (var i = 0; i < count; i++)
                    {
                        if (it.Exists("AbItems[" + i + "].ObjectID"))
                        {
                            staticID = it.ReadInt64("AbItems[" + i + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                this.AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[staticID];
                        }
                        else if (it.Exists("AbItems[" + i + "]") || it.Exists("AbItems[" + i + "].Hash"))
                        {
                            typeID = it.ReadInt32("AbItems[" + i + "].Hash");
                            if (typeID != 0 && it.StringReader.Exists(typeID))
                            {
                                this.AbItems[i] = (clAbilityItem)it.StringReader.Objects[typeID];
                            }
                            else
                            {
                                this.AbItems[i] = new clAbilityItem();
                                ReadItem it_var = it.ReadObject("AbItems[" + i + "]");
                                this.AbItems[i].Deserialize(it_var, isStatic);
                                if (typeID != 0) it.StringReader.Objects[typeID] = this.AbItems[i];
                            }
                        }
                    }
                }
                it = sr.ReadObject("Rooms");
                if (it != null)
                {
                    count = it.ReadInt32("Count");
                    this.Rooms = new Dictionary<long, int>(count);
                    for (var i = 0; i < count; i++)
                    {
                        // Indexer assignment, so a repeated key keeps the last level read.
                        this.Rooms[it.ReadInt64("Rooms[" + i + "].Key")] = it.ReadInt32("Rooms[" + i + "].Value");
                    }
                }
                this.Height = sr.ReadInt32("Height");
                this.Depth = sr.ReadInt32("Depth");
                it = sr.ReadObject("Spells");
                if (it != null)
                {
                    count = it.ReadInt32("Count");
                    this.Spells = new List<clSpellData>(new clSpellData[count]);
                    for (var i = 0; i < count; i++)
                    {
                        if (it.Exists("Spells[" + i + "].ObjectID"))
                        {
                            staticID = it.ReadInt64("Spells[" + i + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                this.Spells[i] = (clSpellData)ClassCreator.StaticObjects[staticID];
                        }
                        else if (it.Exists("Spells[" + i + "]") || it.Exists("Spells[" + i + "].Hash"))
                        {
                            typeID = it.ReadInt32("Spells[" + i + "].Hash");
                            if (typeID != 0 && it.StringReader.Exists(typeID))
                            {
                                this.Spells[i] = (clSpellData)it.StringReader.Objects[typeID];
                            }
                            else
                            {
                                this.Spells[i] = new clSpellData();
                                ReadItem it_var = it.ReadObject("Spells[" + i + "]");
                                this.Spells[i].Deserialize(it_var, isStatic);
                                if (typeID != 0) it.StringReader.Objects[typeID] = this.Spells[i];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds ReadField once for the type. Each field reader is created once and stored under
        /// both of its keys through tmpField, so both keys call the same delegate. Nested objects
        /// are read with DeserializeBinVersionSafe, matching how SerializeBinVersionSafe writes
        /// them, and the reference markers -1 and -2 work as in DeserializeBin.
        /// </summary>
        static clSpire()
        {
            ReadField = new Dictionary<string, DReadclSpireField>();
            DReadclSpireField tmpField;
            ReadField[Utils.GetHash(6277298425549916490, 7602695188719878047)] = tmpField = new DReadclSpireField(
                (GBufferReader br, clSpire obj) =>
                {
                    Int32 typeID = 0;
                    typeID = br.ReadInt32();
                    if (typeID == -1) obj.Type = null;
                    else if (typeID == -2)
                    {
                        long staticID = br.ReadInt64();
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            obj.Type = (clLocationType)ClassCreator.StaticObjects[staticID];
                        else obj.Type = null;
                    }
                    else
                    {
                        if (br.ContainReadObject(typeID))
                            obj.Type = (clLocationType)br.GetReadObject(typeID);
                        else
                        {
                            obj.Type = ClassCreator.Create(br.ReadString()) as clLocationType;
                            if (obj.Type != null)
                            {
                                br.AddToReadObject(typeID, obj.Type);
                                obj.Type.DeserializeBinVersionSafe(br);
                            }
                        }
                    }
                }
            );
            // Second key for the same delegate, the hash of field name and type name, used when
            // the first key is not found.
            ReadField[Utils.GetHash("Type", "clLocationType")] = tmpField;
            ReadField[Utils.GetHash(2530248133536439027, 3394243165619188936)] = tmpField = new DReadclSpireField(
                (GBufferReader br, clSpire obj) => { obj.Coord = HexCoord.DeserializeObjectVersionSafe(br); }
            );
            ReadField[Utils.GetHash("Coord", "HexCoord")] = tmpField;
            ReadField[Utils.GetHash(1089151617942783956, 1)] = tmpField = new DReadclSpireField(
                (GBufferReader br, clSpire obj) => { obj.Level = br.ReadInt32(); }
            );
            ReadField[Utils.GetHash("Level", "int")] = tmpField;
            ReadField[Utils.GetHash(7718453645108727883, 4882531350087627612)] = tmpField = new DReadclSpireField(
                (GBufferReader br, clSpire obj) => { obj.Visibility = (eVisibility)br.ReadInt32(); }
            );
            ReadField[Utils.GetHash("Visibility", "eVisibility")] = tmpField;
            ReadField[Utils.GetHash(3567536618255688389, 8)] = tmpField = new DReadclSpireField(
                (GBufferReader br, clSpire obj) => { obj.ID = br.ReadInt64(); }
            );
            ReadField[Utils.GetHash("ID", "long")] = tmpField;
            ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = tmpField = new DReadclSpireField(
                (GBufferReader br, clSpire obj) =>
                {
                    Int32 typeID = 0;
                    Int32 count = 0;
                    count = br.ReadInt32();
                    if (count == -1) obj.AbItems = null;
                    else
                    {
                        obj.AbItems = new List<clAbilityItem>();
                        for (int i = 0; i < count; i++)
                        {
                            typeID = br.ReadInt32();
                            if (typeID == -1)
                                obj.AbItems.Add(null);
                            else if (typeID == -2)
                            {
                                long staticID = br.ReadInt64();
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticID]);
                                else obj.AbItems.Add(null);
                            }
                            else
                            {
                                if (br.ContainReadObject(typeID))
                                    obj.AbItems.Add((clAbilityItem)br.GetReadObject(typeID));
                                else
                                {
                                    var _var = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                                    if (_var != null)
                                    {
                                        br.AddToReadObject(typeID, _var);
                                        _var.DeserializeBinVersionSafe(br);
                                    }
                                    obj.AbItems.Add(_var);
                                }
                            }
                        }
                    }
                }
            );
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = tmpField;
            ReadField[Utils.GetHash(5369109220434985173, 1)] = tmpField = new DReadclSpireField(
                (GBufferReader br, clSpire obj) =>
                {
                    Int32 count = 0;
                    count = br.ReadInt32();
                    if (count == -1) obj.Rooms = null;
                    else
                    {
                        obj.Rooms = new Dictionary<long, int>();
                        for (int i = 0; i < count; i++)
                        {
                            long rkey = br.ReadInt64();
                            int rvalue = br.ReadInt32();
                            obj.Rooms[rkey] = rvalue;
                        }
                    }
                }
            );
            ReadField[Utils.GetHash("Rooms", "Dictionary<long,int>")] = tmpField;
            ReadField[Utils.GetHash(1514027941005969264, 1)] = tmpField = new DReadclSpireField(
                (GBufferReader br, clSpire obj) => { obj.Height = br.ReadInt32(); }
            );
            ReadField[Utils.GetHash("Height", "int")] = tmpField;
            ReadField[Utils.GetHash(937567188731657977, 1)] = tmpField = new DReadclSpireField(
                (GBufferReader br, clSpire obj) => { obj.Depth = br.ReadInt32(); }
            );
            ReadField[Utils.GetHash("Depth", "int")] = tmpField;
            ReadField[Utils.GetHash(2164073107301002481, 3098980154970595590)] = tmpField = new DReadclSpireField(
                (GBufferReader br, clSpire obj) =>
                {
                    Int32 typeID = 0;
                    Int32 count = 0;
                    count = br.ReadInt32();
                    if (count == -1) obj.Spells = null;
                    else
                    {
                        obj.Spells = new List<clSpellData>();
                        for (int i = 0; i < count; i++)
                        {
                            typeID = br.ReadInt32();
                            if (typeID == -1)
                                obj.Spells.Add(null);
                            else if (typeID == -2)
                            {
                                long staticID = br.ReadInt64();
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    obj.Spells.Add((clSpellData)ClassCreator.StaticObjects[staticID]);
                                else obj.Spells.Add(null);
                            }
                            else
                            {
                                if (br.ContainReadObject(typeID))
                                    obj.Spells.Add((clSpellData)br.GetReadObject(typeID));
                                else
                                {
                                    var _var = ClassCreator.Create(br.ReadString()) as clSpellData;
                                    if (_var != null)
                                    {
                                        br.AddToReadObject(typeID, _var);
                                        _var.DeserializeBinVersionSafe(br);
                                    }
                                    obj.Spells.Add(_var);
                                }
                            }
                        }
                    }
                }
            );
            ReadField[Utils.GetHash("Spells", "List<clSpellData>")] = tmpField;
        }

        #region Events

        /// <summary>
        /// Static hook invoked by the parameterless constructor with each new instance; null means
        /// no subscriber. One hook is shared by all instances.
        /// </summary>
        public static Action<clSpire> OnObjectCreated;
        #endregion

        /// <summary>
        /// Signature of the per-field readers in ReadField: each reads one field's payload from br
        /// into obj.
        /// </summary>
        private delegate void DReadclSpireField(GBufferReader br, clSpire obj);
        /// <summary>
        /// Static object ID of this spire; a nonzero value marks a registered shared instance and
        /// is what Static_ObjectID returns. Deserialize sets it from StaticObjectID when isStatic
        /// is true.
        /// </summary>
        public long clSpire_ObjectID;
    }



}
