/*
 * Reads clScriptData back from a binary stream and counts progress units before it is saved.
 * DeserializeBin reads a fixed sequence of fields. Each object reference starts with an Int32 tag
 * that marks null, a static object found by a 64-bit id, an object already read from this stream,
 * or a new object whose type name and body follow. The version-safe path reads a count of labelled
 * fields and passes each one to a ReadField delegate looked up by hash id or by name, and it skips
 * fields it does not know. CalcMaxSize follows the same references in the same order to total the
 * progress units, and Save and SaveStr run it before writing when they are given a ProgressCalc.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    public partial class clScriptData : ISerializeBin
    {
        /// <summary>
        /// Fills every field from br in one fixed order: Parent, Ability, AbilityItem, AbilityMod,
        /// History, Quest, Item, the two characters, Spell, SpellData, Object, Target, Targets,
        /// Caster, Inventory, Location, ScriptCommands, and then the six scalars. The position of
        /// each value in the stream is set by this order, so reordering, adding or removing a block
        /// here changes which bytes land in which field.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            // i32 holds the reference tag of the current field. ac holds the element count of the
            // current list.
            Int32 i32;
            Int32 ac;

            // The reference tag is -1 for null or -2 for a static object. Any other value is a
            // reader-assigned id, which is either an object already seen in this stream or a new
            // object whose body follows.
            i32 = br.ReadInt32();
            // -2 is followed by an Int64 object id. An id of 0, or one that is not in
            // ClassCreator.StaticObjects, leaves Parent null. Either way the 8 bytes are consumed,
            // so the stream stays aligned.
            if (i32 == -1) Parent = null;
            else
            if (i32 == -2) { long oid = br.ReadInt64(); if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) Parent = (BaseObject)ClassCreator.StaticObjects[oid]; else Parent = null; }
            else
            if (br.ContainReadObject(i32)) Parent = (BaseObject)br.GetReadObject(i32);
            else
            {
                // A new object: its type name comes next in the stream and ClassCreator.Create
                // builds an instance. The as-cast turns an instance of the wrong type into null.
                Parent = ClassCreator.Create(br.ReadString()) as BaseObject;
                if (Parent != null)
                {
                    // The object is registered under its id before its body is read. A reference
                    // back to it, for example from a child that points to its parent, then
                    // resolves through ContainReadObject and does not start a second copy.
                    br.AddToReadObject(i32, Parent);
                    // Reads the object's own fields recursively from the same reader, so nested
                    // objects share one table of read objects.
                    Parent.DeserializeBin(br);
                }
            }

            // Ability and every single reference below use the same four-way tag scheme as Parent,
            // with only the cast type changed.
            i32 = br.ReadInt32();
            if (i32 == -1) Ability = null;
            else
            if (i32 == -2) { long oid = br.ReadInt64(); if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) Ability = (clAbility)ClassCreator.StaticObjects[oid]; else Ability = null; }
            else
            if (br.ContainReadObject(i32)) Ability = (clAbility)br.GetReadObject(i32);
            else
            {
                Ability = ClassCreator.Create(br.ReadString()) as clAbility;
                if (Ability != null)
                {
                    br.AddToReadObject(i32, Ability);
                    Ability.DeserializeBin(br);
                }
            }

            i32 = br.ReadInt32();
            if (i32 == -1) AbilityItem = null;
            else
            if (i32 == -2) { long oid = br.ReadInt64(); if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) AbilityItem = (clAbilityItem)ClassCreator.StaticObjects[oid]; else AbilityItem = null; }
            else
            if (br.ContainReadObject(i32)) AbilityItem = (clAbilityItem)br.GetReadObject(i32);
            else
            {
                AbilityItem = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                if (AbilityItem != null)
                {
                    br.AddToReadObject(i32, AbilityItem);
                    AbilityItem.DeserializeBin(br);
                }
            }

            i32 = br.ReadInt32();
            if (i32 == -1) AbilityMod = null;
            else
            if (i32 == -2) { long oid = br.ReadInt64(); if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) AbilityMod = (clAbilityMod)ClassCreator.StaticObjects[oid]; else AbilityMod = null; }
            else
            if (br.ContainReadObject(i32)) AbilityMod = (clAbilityMod)br.GetReadObject(i32);
            else
            {
                AbilityMod = ClassCreator.Create(br.ReadString()) as clAbilityMod;
                if (AbilityMod != null)
                {
                    br.AddToReadObject(i32, AbilityMod);
                    AbilityMod.DeserializeBin(br);
                }
            }

            // A list starts with its element count. -1 means the whole list is null, and 0 gives
            // an empty list.
            ac = br.ReadInt32();
            if (ac == -1) History = null;
            else
            {
                // A fresh list replaces any earlier History, so items are never added to an old
                // list.
                History = new List<BaseObject>();
                for (int i = 0; i < ac; i++)
                {
                    i32 = br.ReadInt32();
                    // Null elements are kept as null entries, so the list length always equals ac
                    // and indexes match the stream.
                    if (i32 == -1) History.Add(null);
                    else
                    if (i32 == -2) { long oid = br.ReadInt64(); if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) History.Add((BaseObject)ClassCreator.StaticObjects[oid]); else History.Add(null); }
                    else
                    if (br.ContainReadObject(i32)) History.Add((BaseObject)br.GetReadObject(i32));
                    else
                    {
                        // A new element is built and read the same way as a single reference.
                        var item = ClassCreator.Create(br.ReadString()) as BaseObject;
                        if (item != null)
                        {
                            br.AddToReadObject(i32, item);
                            item.DeserializeBin(br);
                        }
                        // The item is added even when Create returned null, which keeps the count
                        // at ac.
                        History.Add(item);
                    }
                }
            }

            i32 = br.ReadInt32();
            if (i32 == -1) Quest = null;
            else
            if (i32 == -2) { long oid = br.ReadInt64(); if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) Quest = (clQuest)ClassCreator.StaticObjects[oid]; else Quest = null; }
            else
            if (br.ContainReadObject(i32)) Quest = (clQuest)br.GetReadObject(i32);
            else
            {
                Quest = ClassCreator.Create(br.ReadString()) as clQuest;
                if (Quest != null)
                {
                    br.AddToReadObject(i32, Quest);
                    Quest.DeserializeBin(br);
                }
            }

            i32 = br.ReadInt32();
            if (i32 == -1) Item = null;
            else
            if (i32 == -2) { long oid = br.ReadInt64(); if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) Item = (clItem)ClassCreator.StaticObjects[oid]; else Item = null; }
            else
            if (br.ContainReadObject(i32)) Item = (clItem)br.GetReadObject(i32);
            else
            {
                Item = ClassCreator.Create(br.ReadString()) as clItem;
                if (Item != null)
                {
                    br.AddToReadObject(i32, Item);
                    Item.DeserializeBin(br);
                }
            }

            i32 = br.ReadInt32();
            if (i32 == -1) CharacterMain = null;
            else
            if (i32 == -2) { long oid = br.ReadInt64(); if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) CharacterMain = (clCharacter)ClassCreator.StaticObjects[oid]; else CharacterMain = null; }
            else
            if (br.ContainReadObject(i32)) CharacterMain = (clCharacter)br.GetReadObject(i32);
            else
            {
                CharacterMain = ClassCreator.Create(br.ReadString()) as clCharacter;
                if (CharacterMain != null)
                {
                    br.AddToReadObject(i32, CharacterMain);
                    CharacterMain.DeserializeBin(br);
                }
            }

            i32 = br.ReadInt32();
            if (i32 == -1) CharacterSecond = null;
            else
            if (i32 == -2) { long oid = br.ReadInt64(); if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) CharacterSecond = (clCharacter)ClassCreator.StaticObjects[oid]; else CharacterSecond = null; }
            else
            if (br.ContainReadObject(i32)) CharacterSecond = (clCharacter)br.GetReadObject(i32);
            else
            {
                CharacterSecond = ClassCreator.Create(br.ReadString()) as clCharacter;
                if (CharacterSecond != null)
                {
                    br.AddToReadObject(i32, CharacterSecond);
                    CharacterSecond.DeserializeBin(br);
                }
            }

            i32 = br.ReadInt32();
            if (i32 == -1) Spell = null;
            else
            if (i32 == -2) { long oid = br.ReadInt64(); if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) Spell = (clSpell)ClassCreator.StaticObjects[oid]; else Spell = null; }
            else
            if (br.ContainReadObject(i32)) Spell = (clSpell)br.GetReadObject(i32);
            else
            {
                Spell = ClassCreator.Create(br.ReadString()) as clSpell;
                if (Spell != null)
                {
                    br.AddToReadObject(i32, Spell);
                    Spell.DeserializeBin(br);
                }
            }

            i32 = br.ReadInt32();
            if (i32 == -1) SpellData = null;
            else
            if (i32 == -2) { long oid = br.ReadInt64(); if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) SpellData = (clSpellData)ClassCreator.StaticObjects[oid]; else SpellData = null; }
            else
            if (br.ContainReadObject(i32)) SpellData = (clSpellData)br.GetReadObject(i32);
            else
            {
                SpellData = ClassCreator.Create(br.ReadString()) as clSpellData;
                if (SpellData != null)
                {
                    br.AddToReadObject(i32, SpellData);
                    SpellData.DeserializeBin(br);
                }
            }

            // Object, Target and Caster are read as BaseObject, so these slots accept any concrete
            // type that ClassCreator can create.
            i32 = br.ReadInt32();
            if (i32 == -1) Object = null;
            else
            if (i32 == -2) { long oid = br.ReadInt64(); if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) Object = (BaseObject)ClassCreator.StaticObjects[oid]; else Object = null; }
            else
            if (br.ContainReadObject(i32)) Object = (BaseObject)br.GetReadObject(i32);
            else
            {
                Object = ClassCreator.Create(br.ReadString()) as BaseObject;
                if (Object != null)
                {
                    br.AddToReadObject(i32, Object);
                    Object.DeserializeBin(br);
                }
            }

            i32 = br.ReadInt32();
            if (i32 == -1) Target = null;
            else
            if (i32 == -2) { long oid = br.ReadInt64(); if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) Target = (BaseObject)ClassCreator.StaticObjects[oid]; else Target = null; }
            else
            if (br.ContainReadObject(i32)) Target = (BaseObject)br.GetReadObject(i32);
            else
            {
                Target = ClassCreator.Create(br.ReadString()) as BaseObject;
                if (Target != null)
                {
                    br.AddToReadObject(i32, Target);
                    Target.DeserializeBin(br);
                }
            }

            // Targets follows the same count-then-elements layout as History.
            ac = br.ReadInt32();
            if (ac == -1) Targets = null;
            else
            {
                Targets = new List<BaseObject>();
                for (int i = 0; i < ac; i++)
                {
                    i32 = br.ReadInt32();
                    if (i32 == -1) Targets.Add(null);
                    else
                    if (i32 == -2) { long oid = br.ReadInt64(); if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) Targets.Add((BaseObject)ClassCreator.StaticObjects[oid]); else Targets.Add(null); }
                    else
                    if (br.ContainReadObject(i32)) Targets.Add((BaseObject)br.GetReadObject(i32));
                    else
                    {
                        var item = ClassCreator.Create(br.ReadString()) as BaseObject;
                        if (item != null)
                        {
                            br.AddToReadObject(i32, item);
                            item.DeserializeBin(br);
                        }
                        Targets.Add(item);
                    }
                }
            }

            i32 = br.ReadInt32();
            if (i32 == -1) Caster = null;
            else
            if (i32 == -2) { long oid = br.ReadInt64(); if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) Caster = (BaseObject)ClassCreator.StaticObjects[oid]; else Caster = null; }
            else
            if (br.ContainReadObject(i32)) Caster = (BaseObject)br.GetReadObject(i32);
            else
            {
                Caster = ClassCreator.Create(br.ReadString()) as BaseObject;
                if (Caster != null)
                {
                    br.AddToReadObject(i32, Caster);
                    Caster.DeserializeBin(br);
                }
            }

            // Inventory uses the same list layout, but each element is cast to clItem.
            ac = br.ReadInt32();
            if (ac == -1) Inventory = null;
            else
            {
                Inventory = new List<clItem>();
                for (int i = 0; i < ac; i++)
                {
                    i32 = br.ReadInt32();
                    if (i32 == -1) Inventory.Add(null);
                    else
                    if (i32 == -2) { long oid = br.ReadInt64(); if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) Inventory.Add((clItem)ClassCreator.StaticObjects[oid]); else Inventory.Add(null); }
                    else
                    if (br.ContainReadObject(i32)) Inventory.Add((clItem)br.GetReadObject(i32));
                    else
                    {
                        var item = ClassCreator.Create(br.ReadString()) as clItem;
                        if (item != null)
                        {
                            br.AddToReadObject(i32, item);
                            item.DeserializeBin(br);
                        }
                        Inventory.Add(item);
                    }
                }
            }

            i32 = br.ReadInt32();
            if (i32 == -1) Location = null;
            else
            if (i32 == -2) { long oid = br.ReadInt64(); if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) Location = (clLocation)ClassCreator.StaticObjects[oid]; else Location = null; }
            else
            if (br.ContainReadObject(i32)) Location = (clLocation)br.GetReadObject(i32);
            else
            {
                Location = ClassCreator.Create(br.ReadString()) as clLocation;
                if (Location != null)
                {
                    br.AddToReadObject(i32, Location);
                    Location.DeserializeBin(br);
                }
            }

            // ScriptCommands holds plain enum values, not references. After the count (-1 means
            // null), each element is one Int32 cast to eScriptCommands, with no tag, type name or
            // id.
            ac = br.ReadInt32();
            if (ac == -1) ScriptCommands = null;
            else
            {
                ScriptCommands = new List<eScriptCommands>();
                for (int i = 0; i < ac; i++)
                {
                    // The cast does not check the value, so an Int32 with no matching member is
                    // kept as a number.
                    ScriptCommands.Add((eScriptCommands)br.ReadInt32());
                }
            }

            // The four Int32 scalars are always present and have no tag, unlike in CalcMaxSize,
            // which counts them only when they are nonzero.
            Value = br.ReadInt32();
            Bonus = br.ReadInt32();
            Percent = br.ReadInt32();
            DangerLevel = br.ReadInt32();
            // The two bools come last, so they are the final values this method reads.
            Flag = br.ReadBool();
            BlockActionFlag = br.ReadBool();

        }

        /// <summary>
        /// Skips one leading string (a header) and then reads the body, so data must begin with
        /// that string.
        /// </summary>
        public static clScriptData DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                // The header value is read only to move past it and is then discarded.
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Reads from the reader's current position with no header skip, so br must already point
        /// at the body.
        /// </summary>
        public static clScriptData DeserializeObject(GBufferReader br)
        {
            clScriptData obj = new clScriptData();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Returns false and logs the message through Error.AddError if any exception happens
        /// during reading. The fields read before the failure keep their new values.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                // The stream gives the number of labelled fields, so fields can be missing or in
                // any order. Each one is handled separately by DeserializeFieldVersionSafe.
                Int32 fieldCount = br.ReadInt32();
                for (int i = 0; i < fieldCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                // A single failing field stops the whole loop, so none of the later fields are
                // read.
                result = false;
                Error.AddError(e.Message, "");
            }
            return result;
        }

        /// <summary>
        /// Each field record is laid out as its hash id, its hash name, the stream position just
        /// past its data, and then the data itself.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashId = br.ReadString();
            string hashName = br.ReadString();
            // nextPosition lets an unknown field be skipped without knowing its format.
            Int32 nextPosition = br.ReadInt32();
            // The delegate looked up by hash id reads the value into this instance. It must
            // consume exactly the field's data, because nextPosition is used only when no delegate
            // is found.
            if (ReadField.ContainsKey(hashId)) ReadField[hashId].Invoke(br, this);
            else
            {
                // If the id is not found, the method logs this and tries the name, so a field
                // whose id changed but whose name stayed the same still loads.
                Error.AddError("DeserializeBinVersionSafe: HashID clScriptData." + hashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashName)) ReadField[hashName].Invoke(br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clScriptData." + hashName + " not found. Goto next field.", "");
                    // If neither id nor name is known, the reader jumps to the end of this field's
                    // data and continues with the next one.
                    br.Position = nextPosition;
                }
            }
        }

        /// <summary>
        /// Decompresses the whole file with Utils.DecompressData and then reads it like the plain
        /// file variant, header string included. A missing file leaves the instance unchanged and
        /// logs nothing.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Reads the file's raw bytes. If the file does not exist, nothing is read and no error is
        /// recorded.
        /// </summary>
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Skips the leading header string and then reads labelled fields. The bool result of the
        /// reader overload is dropped, so callers of this overload learn of a failure only through
        /// Error.
        /// </summary>
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Decompresses first, then reads exactly as the uncompressed byte-array overload does.
        /// </summary>
        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] unpacked = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(unpacked, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Creates a new instance from bytes that start with a header string. Fields the stream
        /// does not mention keep the values set by the constructor.
        /// </summary>
        public static clScriptData DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Returns the object even when reading failed partway. Whether it failed can be seen only
        /// in Error.
        /// </summary>
        public static clScriptData DeserializeObjectVersionSafe(GBufferReader br)
        {
            clScriptData obj = new clScriptData();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        /// <summary>
        /// Adds to pc the number of progress units that saving this object is expected to take.
        /// MaxValue goes up by one at the start and one at the end, and IncMax adds the units in
        /// between. Example: if only Value is 5 and ScriptCommands has 3 entries, IncMax adds 2+3+1
        /// for the list and 1 for Value, which is 7 units, on top of the two direct MaxValue steps.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;

            // A null reference adds nothing. A non-null one adds 1 if it has a nonzero ObjectID,
            // which is read elsewhere as a static-id reference.
            if (Parent != null)
            {
                // With an ObjectID of 0, the first visit records the hash code in pc.ObjSet and
                // recurses. Later visits to the same hash code add only 1, which also stops
                // endless recursion when references form a cycle.
                if (Parent.BaseObject_ObjectID != 0) pc.IncMax(1);
                else
                if (!pc.ObjSet.Contains(Parent.GetHashCode())) { pc.ObjSet.Add(Parent.GetHashCode()); Parent.CalcMaxSize(pc); }
                else pc.IncMax(1);
            }

            if (Ability != null)
            {
                if (Ability.clAbility_ObjectID != 0) pc.IncMax(1);
                else
                if (!pc.ObjSet.Contains(Ability.GetHashCode())) { pc.ObjSet.Add(Ability.GetHashCode()); Ability.CalcMaxSize(pc); }
                else pc.IncMax(1);
            }

            if (AbilityItem != null)
            {
                if (AbilityItem.clAbilityItem_ObjectID != 0) pc.IncMax(1);
                else
                if (!pc.ObjSet.Contains(AbilityItem.GetHashCode())) { pc.ObjSet.Add(AbilityItem.GetHashCode()); AbilityItem.CalcMaxSize(pc); }
                else pc.IncMax(1);
            }

            if (AbilityMod != null)
            {
                if (AbilityMod.clAbilityMod_ObjectID != 0) pc.IncMax(1);
                else
                if (!pc.ObjSet.Contains(AbilityMod.GetHashCode())) { pc.ObjSet.Add(AbilityMod.GetHashCode()); AbilityMod.CalcMaxSize(pc); }
                else pc.IncMax(1);
            }

            // A non-null list adds 2 units before its elements and 1 after them. Each null element
            // or element with a static id adds 1, and each new element is walked recursively.
            if (History != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < History.Count; i++)
                {
                    var item = History[i];
                    if (item == null) pc.IncMax(1);
                    else
                    if (item.BaseObject_ObjectID != 0) pc.IncMax(1);
                    else
                    if (!pc.ObjSet.Contains(item.GetHashCode())) { pc.ObjSet.Add(item.GetHashCode()); item.CalcMaxSize(pc); }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }

            if (Quest != null)
            {
                if (Quest.clQuest_ObjectID != 0) pc.IncMax(1);
                else
                if (!pc.ObjSet.Contains(Quest.GetHashCode())) { pc.ObjSet.Add(Quest.GetHashCode()); Quest.CalcMaxSize(pc); }
                else pc.IncMax(1);
            }

            if (Item != null)
            {
                if (Item.clItem_ObjectID != 0) pc.IncMax(1);
                else
                if (!pc.ObjSet.Contains(Item.GetHashCode())) { pc.ObjSet.Add(Item.GetHashCode()); Item.CalcMaxSize(pc); }
                else pc.IncMax(1);
            }

            if (CharacterMain != null)
            {
                if (CharacterMain.clCharacter_ObjectID != 0) pc.IncMax(1);
                else
                if (!pc.ObjSet.Contains(CharacterMain.GetHashCode())) { pc.ObjSet.Add(CharacterMain.GetHashCode()); CharacterMain.CalcMaxSize(pc); }
                else pc.IncMax(1);
            }

            if (CharacterSecond != null)
            {
                if (CharacterSecond.clCharacter_ObjectID != 0) pc.IncMax(1);
                else
                if (!pc.ObjSet.Contains(CharacterSecond.GetHashCode())) { pc.ObjSet.Add(CharacterSecond.GetHashCode()); CharacterSecond.CalcMaxSize(pc); }
                else pc.IncMax(1);
            }

            if (Spell != null)
            {
                if (Spell.clSpell_ObjectID != 0) pc.IncMax(1);
                else
                if (!pc.ObjSet.Contains(Spell.GetHashCode())) { pc.ObjSet.Add(Spell.GetHashCode()); Spell.CalcMaxSize(pc); }
                else pc.IncMax(1);
            }

            if (SpellData != null)
            {
                if (SpellData.clSpellData_ObjectID != 0) pc.IncMax(1);
                else
                if (!pc.ObjSet.Contains(SpellData.GetHashCode())) { pc.ObjSet.Add(SpellData.GetHashCode()); SpellData.CalcMaxSize(pc); }
                else pc.IncMax(1);
            }

            if (Object != null)
            {
                if (Object.BaseObject_ObjectID != 0) pc.IncMax(1);
                else
                if (!pc.ObjSet.Contains(Object.GetHashCode())) { pc.ObjSet.Add(Object.GetHashCode()); Object.CalcMaxSize(pc); }
                else pc.IncMax(1);
            }

            if (Target != null)
            {
                if (Target.BaseObject_ObjectID != 0) pc.IncMax(1);
                else
                if (!pc.ObjSet.Contains(Target.GetHashCode())) { pc.ObjSet.Add(Target.GetHashCode()); Target.CalcMaxSize(pc); }
                else pc.IncMax(1);
            }

            // Targets is counted with the same rules as History.
            if (Targets != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Targets.Count; i++)
                {
                    var item = Targets[i];
                    if (item == null) pc.IncMax(1);
                    else
                    if (item.BaseObject_ObjectID != 0) pc.IncMax(1);
                    else
                    if (!pc.ObjSet.Contains(item.GetHashCode())) { pc.ObjSet.Add(item.GetHashCode()); item.CalcMaxSize(pc); }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }

            if (Caster != null)
            {
                if (Caster.BaseObject_ObjectID != 0) pc.IncMax(1);
                else
                if (!pc.ObjSet.Contains(Caster.GetHashCode())) { pc.ObjSet.Add(Caster.GetHashCode()); Caster.CalcMaxSize(pc); }
                else pc.IncMax(1);
            }

            // Inventory follows the same list rules, using the clItem object id to find static
            // items.
            if (Inventory != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Inventory.Count; i++)
                {
                    var item = Inventory[i];
                    if (item == null) pc.IncMax(1);
                    else
                    if (item.clItem_ObjectID != 0) pc.IncMax(1);
                    else
                    if (!pc.ObjSet.Contains(item.GetHashCode())) { pc.ObjSet.Add(item.GetHashCode()); item.CalcMaxSize(pc); }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }

            if (Location != null)
            {
                if (Location.clLocation_ObjectID != 0) pc.IncMax(1);
                else
                if (!pc.ObjSet.Contains(Location.GetHashCode())) { pc.ObjSet.Add(Location.GetHashCode()); Location.CalcMaxSize(pc); }
                else pc.IncMax(1);
            }

            // ScriptCommands holds plain values, so there is no recursion: 2 units, then 1 unit
            // per entry, then 1 unit. Three commands give 6.
            if (ScriptCommands != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < ScriptCommands.Count; i++)
                {
                    pc.IncMax(1);
                }
                pc.IncMax(1);
            }

            // Scalars count only when they differ from their default: a nonzero Int32 or a true
            // bool adds 1 each.
            if (Value != 0) pc.IncMax(1);
            if (Bonus != 0) pc.IncMax(1);
            if (Percent != 0) pc.IncMax(1);
            if (DangerLevel != 0) pc.IncMax(1);
            if (Flag) pc.IncMax(1);
            if (BlockActionFlag) pc.IncMax(1);

            // This is the closing step that pairs with the increment at the start of the method.
            pc.MaxValue++;
        }

        /// <summary>
        /// When prg is given, it is sized before anything is written, so the progress total is
        /// known while saving. The whole output is built in memory and written to fileName in one
        /// go.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver saver = new FileStringSaver(prg))
            {
                // Passes the class name, a fixed type key, this instance's hash code printed as an
                // unsigned number (so it never has a minus sign), and an empty string.
                Save(saver, "clScriptData", "01831EA9C855FBFE", ((uint)GetHashCode()).ToString(), "");
                data = saver.ToArray();
            }
            // The file is written only after the saver is disposed, so an exception while building
            // the data leaves any existing file untouched.
            File.WriteAllBytes(fileName, data);
        }

        /// <summary>
        /// Unlike Save, this gives fileName to the FileStringSaver constructor. The output
        /// therefore goes straight through the saver instead of through a byte array that is
        /// written at the end.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver saver = new FileStringSaver(fileName, prg))
            {
                Save(saver, "clScriptData", "01831EA9C855FBFE", ((uint)GetHashCode()).ToString(), "");
            }
        }
    }
}
