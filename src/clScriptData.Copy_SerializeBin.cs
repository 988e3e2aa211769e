/*
 * Copies, resets and binary-serializes a script-context object that holds references to game
 * objects, a list of script commands, and a few integer and flag values. The copy constructor
 * shares most references and copies only two kinds of object: History entries and a Location that
 * are not registered in ClassCreator.StaticObjects. Clear resets the referenced objects in place.
 * SerializeBin writes the fields in a fixed order, while SerializeBinVersionSafe wraps each field
 * in a block with identifying hashes and a back-patched end position. Both writers tag each
 * reference as null, as a static ID or as a hash whose body is written once per GBufferWriter; the
 * byte[], file and compressed helpers wrap them, and the loaders skip the leading type name before
 * handing over to DeserializeBin(GBufferReader).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;


namespace LogicEngine
{
    public partial class clScriptData: ISerializeBin
    {

        #region Creation & Cloning & Clear


        /// <summary>
        /// Builds a copy of obj. Single references (Parent, Ability, AbilityItem, AbilityMod,
        /// Quest, Item, both characters, Spell, SpellData, Object, Target, Caster) and GameLog end
        /// up pointing at the same instances as the source, so a change made through either object
        /// shows in both. Every non-null list gets a new List instance, so adding or removing
        /// entries on one side does not affect the other side's list.
        /// </summary>
        public clScriptData(clScriptData obj)
        {
            // With a null source the new instance keeps every field at its default value: null
            // references, zero numbers and false flags.
            if (obj != null)
            {
                // A null check whose else branch assigns null gives the same result as a plain
                // assignment. The pattern repeats for every single-reference field below and adds
                // no copying.
                if (obj.Parent != null)
                {
                    Parent = obj.Parent;
                }
                else
                    Parent = null;

                if (obj.Ability != null)
                {
                    Ability = obj.Ability;
                }
                else
                    Ability = null;

                if (obj.AbilityItem != null)
                {
                    AbilityItem = obj.AbilityItem;
                }
                else
                    AbilityItem = null;

                if (obj.AbilityMod != null)
                {
                    AbilityMod = obj.AbilityMod;
                }
                else
                    AbilityMod = null;

                // History is the only list whose elements can be duplicated rather than shared. A
                // null History stays null in the copy.
                if (obj.History != null)
                {
                    History = new List<BaseObject>();

                    for (int h = 0; h < obj.History.Count; h++)
                    {
                        if (obj.History[h] != null)
                        {
                            // An entry whose Static_ObjectID is a key in
                            // ClassCreator.StaticObjects keeps the same shared instance, and any
                            // other entry is replaced by new BaseObject(entry). Example: a history
                            // of [registered object, unregistered object, null] becomes [same
                            // registered object, fresh copy, null], with the same count and
                            // positions.
                            if (ClassCreator.StaticObjects.ContainsKey(obj.History[h].Static_ObjectID))
                            {
                                History.Add(obj.History[h]);
                            }
                            else
                            {
                                // The BaseObject built here is a separate instance, referenced
                                // only by this object's History.
                                History.Add(new BaseObject(obj.History[h]));
                            }
                        }
                        else
                            History.Add(null);
                    }
                }
                else
                    History = null;

                if (obj.Quest != null)
                {
                    Quest = obj.Quest;
                }
                else
                    Quest = null;

                if (obj.Item != null)
                {
                    Item = obj.Item;
                }
                else
                    Item = null;

                if (obj.CharacterMain != null)
                {
                    CharacterMain = obj.CharacterMain;
                }
                else
                    CharacterMain = null;

                if (obj.CharacterSecond != null)
                {
                    CharacterSecond = obj.CharacterSecond;
                }
                else
                    CharacterSecond = null;

                if (obj.Spell != null)
                {
                    Spell = obj.Spell;
                }
                else
                    Spell = null;

                if (obj.SpellData != null)
                {
                    SpellData = obj.SpellData;
                }
                else
                    SpellData = null;

                if (obj.Object != null)
                {
                    Object = obj.Object;
                }
                else
                    Object = null;

                if (obj.Target != null)
                {
                    Target = obj.Target;
                }
                else
                    Target = null;

                // Targets gets a new list holding the same element instances, nulls included, in
                // the same order. The elements themselves are not copied.
                if (obj.Targets != null)
                {
                    Targets = new List<BaseObject>();

                    for (int x = 0; x < obj.Targets.Count; x++)
                    {
                        if (obj.Targets[x] != null)
                        {
                            Targets.Add(obj.Targets[x]);
                        }
                        else
                            Targets.Add(null);
                    }
                }
                else
                    Targets = null;

                if (obj.Caster != null)
                {
                    Caster = obj.Caster;
                }
                else
                    Caster = null;

                // Like Targets, Inventory becomes a new list of the same clItem instances.
                // Emptying the copy's list leaves the source's list intact, but a change to an
                // item shows on both sides.
                if (obj.Inventory != null)
                {
                    Inventory = new List<clItem>();

                    for (int x = 0; x < obj.Inventory.Count; x++)
                    {
                        if (obj.Inventory[x] != null)
                        {
                            Inventory.Add(obj.Inventory[x]);
                        }
                        else
                            Inventory.Add(null);
                    }

                }
                else
                    Inventory = null;

                // Location follows the History rule: a location registered in
                // ClassCreator.StaticObjects is shared, and any other location is copied through
                // new clLocation.
                if (obj.Location != null)
                {
                    if (ClassCreator.StaticObjects.ContainsKey(obj.Location.Static_ObjectID))
                    {
                        Location = obj.Location;
                    }
                    else
                    {
                        // A copied location is a new instance, so Clear on this object resets only
                        // the copy. A registered location is shared, so Clear resets it for every
                        // holder.
                        Location = new clLocation(obj.Location);
                    }
                }
                else
                    Location = null;

                // GameLog is assigned even when it is null, and afterwards it is the same
                // reference in both objects.
                GameLog = obj.GameLog;

                // Each command is added value by value. The entries are enum values, so the new
                // list is fully independent of the source.
                if (obj.ScriptCommands != null)
                {
                    ScriptCommands = new List<eScriptCommands>();

                    for (int x = 0; x < obj.ScriptCommands.Count; x++)
                    {
                        ScriptCommands.Add(obj.ScriptCommands[x]);
                    }
                }
                else
                    ScriptCommands = null;


                // The four ints and two bools are value copies.
                Value = obj.Value;
                Bonus = obj.Bonus;
                Percent = obj.Percent;
                DangerLevel = obj.DangerLevel;
                Flag = obj.Flag;
                BlockActionFlag = obj.BlockActionFlag;
            }
        }



        /// <summary>
        /// Resets this instance for reuse by clearing the referenced objects in place through their
        /// own Clear methods; they are not detached. After Clone, any object still shared with the
        /// source is therefore emptied for the source as well; only unregistered History entries
        /// and an unregistered Location are not shared. History ends up null, while Targets,
        /// Inventory and ScriptCommands stay as empty lists. GameLog is left untouched.
        /// </summary>
        public void Clear()
        {
            if (Parent != null) Parent.Clear();
            if (Ability != null) Ability.Clear();
            if (AbilityItem != null) AbilityItem.Clear();
            if (AbilityMod != null) AbilityMod.Clear();

            if (History != null)
            {
                // Only the list is emptied; the BaseObject entries it held are not cleared.
                History.Clear();

                History = null;
            }

            if (Quest != null) Quest.Clear();
            if (Item != null) Item.Clear();
            if (CharacterMain != null) CharacterMain.Clear();
            if (CharacterSecond != null) CharacterSecond.Clear();
            if (Spell != null) Spell.Clear();
            if (SpellData != null) SpellData.Clear();
            if (Object != null) Object.Clear();
            if (Target != null) Target.Clear();

            // Targets keeps its now-empty list instead of becoming null, unlike History.
            // SerializeBin then writes a count of 0 for it rather than the -1 null tag. Inventory
            // and ScriptCommands behave the same way.
            if (Targets != null)
            {
                Targets.Clear();
            }

            if (Caster != null) Caster.Clear();

            if (Inventory != null)
            {
                Inventory.Clear();
            }

            if (Location != null) Location.Clear();

            if (ScriptCommands != null)
            {
                ScriptCommands.Clear();
            }

            // Numbers return to 0 and both flags to false. The serializers write these values as
            // they are, with no marker for a cleared state.
            Value = 0;
            Bonus = 0;
            Percent = 0;
            DangerLevel = 0;
            Flag = false;
            BlockActionFlag = false;
        }


        /// <summary>
        /// Returns a new instance through the copy constructor, so the same sharing rules apply:
        /// most references point at the same objects as this one.
        /// </summary>
        public clScriptData Clone()
        {
            return new clScriptData(this);
        }

        #endregion

        #region Serialization-Deserialization

        /// <summary>
        /// File.WriteAllBytes creates fileName, or overwrites it, with the bytes of SerializeBin(),
        /// type name included.
        /// </summary>
        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// Same payload as SerializeToBinFile, passed through Utils.CompressData first.
        /// DeserializeFromBinFileZip reads this form back.
        /// </summary>
        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }


        /// <summary>
        /// Runs the field writer on a new GBufferWriter and returns its bytes. The saved-object
        /// hashes are tracked on the writer, so each call with a new writer decides afresh which
        /// objects to write in full.
        /// </summary>
        public byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // ToArray is taken inside the using block, before the writer is disposed.
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Same as SerializeBin() but returns the bytes after Utils.CompressData. DeserializeBinZip
        /// takes this output.
        /// </summary>
        public byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Writes the type name, then every field in a fixed order; DeserializeBin(GBufferReader)
        /// has to read them in that same order, so adding or moving a field means changing both
        /// methods. Each reference is tagged: -1 for null, -2 followed by the long Static_ObjectID
        /// for a static object, and otherwise the object's HashID. The object's body follows its
        /// HashID only the first time that hash is seen on this writer, so an object reachable from
        /// several fields is written once and later references carry just the hash.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            // The type name is the first value in the output; DeserializeBin(byte[]) reads it and
            // discards it.
            bw.Write("clScriptData");

            // A nonzero Static_ObjectID takes priority over HashID: such an object is stored only
            // by its ID, never by its body.
            if (Parent == null)
                bw.Write((int)-1);
            else
                if (Parent.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(Parent.Static_ObjectID);
            }
            else
            {
                // HashID is written as the tag in place of -1 or -2, and it is also the key for
                // the duplicate check below.
                int hash = Parent.HashID;

                bw.Write(hash);

                // The hash is registered before the recursive call. If Parent's own data leads
                // back to an object with this hash, the nested call writes only the hash, so a
                // cycle stops here instead of recursing forever.
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Parent.SerializeBin(bw);
                }
            }

            // Ability, AbilityItem and AbilityMod each use the same three-way tag and write-once
            // rule as Parent.
            if (Ability == null)
                bw.Write((int)-1);
            else
                if (Ability.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(Ability.Static_ObjectID);
            }
            else
            {
                int hash = Ability.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Ability.SerializeBin(bw);
                }
            }

            if (AbilityItem == null)
                bw.Write((int)-1);
            else
                if (AbilityItem.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(AbilityItem.Static_ObjectID);
            }
            else
            {
                int hash = AbilityItem.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    AbilityItem.SerializeBin(bw);
                }
            }

            if (AbilityMod == null)
                bw.Write((int)-1);
            else
                if (AbilityMod.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(AbilityMod.Static_ObjectID);
            }
            else
            {
                int hash = AbilityMod.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    AbilityMod.SerializeBin(bw);
                }
            }

            // A null list is written as -1; otherwise the Count is written, followed by one tagged
            // entry per element, so an empty list writes just 0. Example: [null, static object
            // with ID 7, new object] writes -1, then -2 and 7, then that object's HashID followed
            // by its body if the hash is unseen.
            if (History == null)
                bw.Write((int)-1);
            else
            {
                // The count comes first, so a reader knows how many tagged entries follow.
                bw.Write(History.Count);
                for (int x = 0; x < History.Count; x++)
                {
                    if (History[x] == null)
                        bw.Write((int)-1);
                    else
                        if (History[x].Static_ObjectID != 0L)
                    {
                        bw.Write((int)-2);
                        bw.Write(History[x].Static_ObjectID);
                    }
                    else
                    {
                        int hash = History[x].HashID;

                        bw.Write(hash);

                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            History[x].SerializeBin(bw);
                        }
                    }
                }
            }

            // Quest, Item, CharacterMain, CharacterSecond, Spell, SpellData and Object follow, in
            // this order, each with the single-reference pattern.
            if (Quest == null)
                bw.Write((int)-1);
            else
                if (Quest.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(Quest.Static_ObjectID);
            }
            else
            {
                int hash = Quest.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Quest.SerializeBin(bw);
                }
            }

            if (Item == null)
                bw.Write((int)-1);
            else
                if (Item.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(Item.Static_ObjectID);
            }
            else
            {
                int hash = Item.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Item.SerializeBin(bw);
                }
            }

            if (CharacterMain == null)
                bw.Write((int)-1);
            else
                if (CharacterMain.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(CharacterMain.Static_ObjectID);
            }
            else
            {
                int hash = CharacterMain.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    CharacterMain.SerializeBin(bw);
                }
            }

            if (CharacterSecond == null)
                bw.Write((int)-1);
            else
                if (CharacterSecond.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(CharacterSecond.Static_ObjectID);
            }
            else
            {
                int hash = CharacterSecond.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    CharacterSecond.SerializeBin(bw);
                }
            }

            if (Spell == null)
                bw.Write((int)-1);
            else
                if (Spell.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(Spell.Static_ObjectID);
            }
            else
            {
                int hash = Spell.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Spell.SerializeBin(bw);
                }
            }

            if (SpellData == null)
                bw.Write((int)-1);
            else
                if (SpellData.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(SpellData.Static_ObjectID);
            }
            else
            {
                int hash = SpellData.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    SpellData.SerializeBin(bw);
                }
            }

            if (Object == null)
                bw.Write((int)-1);
            else
                if (Object.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(Object.Static_ObjectID);
            }
            else
            {
                int hash = Object.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Object.SerializeBin(bw);
                }
            }

            // Target is a single reference; Targets below is the list form.
            if (Target == null)
                bw.Write((int)-1);
            else
                if (Target.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(Target.Static_ObjectID);
            }
            else
            {
                int hash = Target.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Target.SerializeBin(bw);
                }
            }

            // Targets uses the same count-then-entries layout as History. An element that is also
            // Target or a History entry is written in full only once, because the saved-hash check
            // sees its hash again.
            if (Targets == null)
                bw.Write((int)-1);
            else
            {
                bw.Write(Targets.Count);
                for (int x = 0; x < Targets.Count; x++)
                {
                    if (Targets[x] == null)
                        bw.Write((int)-1);
                    else
                        if (Targets[x].Static_ObjectID != 0L)
                    {
                        bw.Write((int)-2);
                        bw.Write(Targets[x].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Targets[x].HashID;

                        bw.Write(hash);

                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Targets[x].SerializeBin(bw);
                        }
                    }
                }
            }

            // Caster uses the single-reference pattern between the Targets and Inventory lists.
            if (Caster == null)
                bw.Write((int)-1);
            else
                if (Caster.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(Caster.Static_ObjectID);
            }
            else
            {
                int hash = Caster.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Caster.SerializeBin(bw);
                }
            }

            // Inventory holds clItem entries and is written with the same tagging as the other
            // lists.
            if (Inventory == null)
                bw.Write((int)-1);
            else
            {
                bw.Write(Inventory.Count);
                for (int x = 0; x < Inventory.Count; x++)
                {
                    if (Inventory[x] == null)
                        bw.Write((int)-1);
                    else
                        if (Inventory[x].Static_ObjectID != 0L)
                    {
                        bw.Write((int)-2);
                        bw.Write(Inventory[x].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Inventory[x].HashID;

                        bw.Write(hash);

                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Inventory[x].SerializeBin(bw);
                        }
                    }
                }
            }

            // Location is tagged like the other single references. It uses the static-ID form when
            // its Static_ObjectID is nonzero, which is independent of the
            // ClassCreator.StaticObjects check in the copy constructor.
            if (Location == null)
                bw.Write((int)-1);
            else
                if (Location.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(Location.Static_ObjectID);
            }
            else
            {
                int hash = Location.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Location.SerializeBin(bw);
                }
            }

            // Commands are stored as their underlying int values, so renumbering the
            // eScriptCommands members changes how existing data reads back.
            if (ScriptCommands == null)
                bw.Write((int)-1);
            else
            {
                bw.Write(ScriptCommands.Count);
                for (int x = 0; x < ScriptCommands.Count; x++)
                {
                    bw.Write((int)ScriptCommands[x]);
                }
            }

            // The scalar fields come last, in the order Value, Bonus, Percent, DangerLevel, Flag,
            // BlockActionFlag, with no tags. Their sizes follow from the GBufferWriter.Write
            // overload used for each type.
            bw.Write(Value);

            bw.Write(Bonus);

            bw.Write(Percent);

            bw.Write(DangerLevel);

            bw.Write(Flag);

            bw.Write(BlockActionFlag);
        }


        /// <summary>
        /// Writes the version-safe form to fileName, replacing any existing file.
        /// </summary>
        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        /// <summary>
        /// Version-safe bytes compressed with Utils.CompressData before they are written to the
        /// file.
        /// </summary>
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }


        /// <summary>
        /// Same wrapper as SerializeBin(), but it uses the block format of
        /// SerializeBinVersionSafe(GBufferWriter).
        /// </summary>
        public byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Version-safe bytes on a new writer, returned compressed.
        /// </summary>
        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Writes the same field payloads as SerializeBin(GBufferWriter), but puts each field in a
        /// block. A block holds a hash of two constants, a hash of the field's name and type name,
        /// an int that ends up holding the block's end position, and then the payload. Nested
        /// objects are also written with SerializeBinVersionSafe, so the whole graph uses blocks.
        /// Because each block records where it ends, a reader can step over a block it does not
        /// recognise by jumping to that position.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clScriptData");
            // 24 equals the number of field blocks written below, from Parent to BlockActionFlag;
            // keep it equal to that count when a block is added or removed.
            bw.Write(24);
            // Each block opens with two identifying hashes. The second one is computed from the
            // field name and its type name as text, so renaming a field or changing its type
            // changes that hash's input.
            bw.Write(Utils.GetHash(4522492165801645917L, 3279256004817334119L));
            bw.Write(Utils.GetHash("Parent", "BaseObject"));


            // Placeholder for the block's end: the current position is written here and
            // overwritten once the payload has been written.
            int curPos = bw.Position;
            bw.Write(curPos);

            if (Parent == null)
                bw.Write((int)-1);
            else
                if (Parent.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(Parent.Static_ObjectID);
            }
            else
            {
                int hash = Parent.HashID;

                bw.Write(hash);

                // As in SerializeBin, the hash is recorded before recursing, so cycles stop and
                // repeated objects are written once per writer.
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Parent.SerializeBinVersionSafe(bw);
                }
            }

            // Back-patch: jump to the placeholder, store the position where the block ended, then
            // return to that end so the next block follows on. Example: if the placeholder sits at
            // offset 100 and Parent's data ends at 140, 140 is written at offset 100 and writing
            // resumes at 140. newPos is read after the recursive call, so the stored end covers
            // any nested object body written inside this block.
            int newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            // Ability block: same header, placeholder and back-patch layout as Parent's, with only
            // the hashes and payload differing.
            bw.Write(Utils.GetHash(5189030195842482792L, 6558119227042850098L));
            bw.Write(Utils.GetHash("Ability", "clAbility"));


            curPos = bw.Position;
            bw.Write(curPos);

            if (Ability == null)
                bw.Write((int)-1);
            else
                if (Ability.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(Ability.Static_ObjectID);
            }
            else
            {
                int hash = Ability.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Ability.SerializeBinVersionSafe(bw);
                }
            }

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            bw.Write(Utils.GetHash(7489624168540813671L, 4276729068579514985L));
            bw.Write(Utils.GetHash("AbilityItem", "clAbilityItem"));


            curPos = bw.Position;
            bw.Write(curPos);

            if (AbilityItem == null)
                bw.Write((int)-1);
            else
                if (AbilityItem.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(AbilityItem.Static_ObjectID);
            }
            else
            {
                int hash = AbilityItem.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    AbilityItem.SerializeBinVersionSafe(bw);
                }
            }

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            bw.Write(Utils.GetHash(8266990538604446171L, 7172135779467397609L));
            bw.Write(Utils.GetHash("AbilityMod", "clAbilityMod"));


            curPos = bw.Position;
            bw.Write(curPos);

            if (AbilityMod == null)
                bw.Write((int)-1);
            else
                if (AbilityMod.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(AbilityMod.Static_ObjectID);
            }
            else
            {
                int hash = AbilityMod.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    AbilityMod.SerializeBinVersionSafe(bw);
                }
            }

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            // History block. The payload is the list layout from SerializeBin (-1, or the count
            // plus tagged entries), with the elements written in version-safe form.
            bw.Write(Utils.GetHash(7201770434898198817L, 3279256004817334119L));
            bw.Write(Utils.GetHash("History", "List<BaseObject>"));


            curPos = bw.Position;
            bw.Write(curPos);

            if (History == null)
                bw.Write((int)-1);
            else
            {
                bw.Write(History.Count);
                for (int x = 0; x < History.Count; x++)
                {
                    if (History[x] == null)
                        bw.Write((int)-1);
                    else
                        if (History[x].Static_ObjectID != 0L)
                    {
                        bw.Write((int)-2);
                        bw.Write(History[x].Static_ObjectID);
                    }
                    else
                    {
                        int hash = History[x].HashID;

                        bw.Write(hash);

                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            History[x].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            // The end position is taken after all elements, so a single number covers the whole
            // list, nested bodies included.
            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            bw.Write(Utils.GetHash(4018089007242909878L, 4035837371337677624L));
            bw.Write(Utils.GetHash("Quest", "clQuest"));


            curPos = bw.Position;
            bw.Write(curPos);

            if (Quest == null)
                bw.Write((int)-1);
            else
                if (Quest.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(Quest.Static_ObjectID);
            }
            else
            {
                int hash = Quest.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Quest.SerializeBinVersionSafe(bw);
                }
            }

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            bw.Write(Utils.GetHash(3675847389280500525L, 6521831278073530071L));
            bw.Write(Utils.GetHash("Item", "clItem"));


            curPos = bw.Position;
            bw.Write(curPos);

            if (Item == null)
                bw.Write((int)-1);
            else
                if (Item.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(Item.Static_ObjectID);
            }
            else
            {
                int hash = Item.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Item.SerializeBinVersionSafe(bw);
                }
            }

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            // CharacterMain and CharacterSecond pass the same type name into the second hash, so
            // only the field name tells those two blocks apart.
            bw.Write(Utils.GetHash(6684219986749039555L, 8503402090408999174L));
            bw.Write(Utils.GetHash("CharacterMain", "clCharacter"));


            curPos = bw.Position;
            bw.Write(curPos);

            if (CharacterMain == null)
                bw.Write((int)-1);
            else
                if (CharacterMain.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(CharacterMain.Static_ObjectID);
            }
            else
            {
                int hash = CharacterMain.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    CharacterMain.SerializeBinVersionSafe(bw);
                }
            }

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            bw.Write(Utils.GetHash(1676217201192458963L, 8503402090408999174L));
            bw.Write(Utils.GetHash("CharacterSecond", "clCharacter"));


            curPos = bw.Position;
            bw.Write(curPos);

            if (CharacterSecond == null)
                bw.Write((int)-1);
            else
                if (CharacterSecond.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(CharacterSecond.Static_ObjectID);
            }
            else
            {
                int hash = CharacterSecond.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    CharacterSecond.SerializeBinVersionSafe(bw);
                }
            }

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            bw.Write(Utils.GetHash(4228499163358513766L, 1946404583668486749L));
            bw.Write(Utils.GetHash("Spell", "clSpell"));


            curPos = bw.Position;
            bw.Write(curPos);

            if (Spell == null)
                bw.Write((int)-1);
            else
                if (Spell.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(Spell.Static_ObjectID);
            }
            else
            {
                int hash = Spell.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Spell.SerializeBinVersionSafe(bw);
                }
            }

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            bw.Write(Utils.GetHash(6495647686781298242L, 3098980154970595590L));
            bw.Write(Utils.GetHash("SpellData", "clSpellData"));


            curPos = bw.Position;
            bw.Write(curPos);

            if (SpellData == null)
                bw.Write((int)-1);
            else
                if (SpellData.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(SpellData.Static_ObjectID);
            }
            else
            {
                int hash = SpellData.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    SpellData.SerializeBinVersionSafe(bw);
                }
            }

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            bw.Write(Utils.GetHash(1496079338303709840L, 3279256004817334119L));
            bw.Write(Utils.GetHash("Object", "BaseObject"));


            curPos = bw.Position;
            bw.Write(curPos);

            if (Object == null)
                bw.Write((int)-1);
            else
                if (Object.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(Object.Static_ObjectID);
            }
            else
            {
                int hash = Object.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Object.SerializeBinVersionSafe(bw);
                }
            }

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            bw.Write(Utils.GetHash(6582964874090492888L, 3279256004817334119L));
            bw.Write(Utils.GetHash("Target", "BaseObject"));


            curPos = bw.Position;
            bw.Write(curPos);

            if (Target == null)
                bw.Write((int)-1);
            else
                if (Target.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(Target.Static_ObjectID);
            }
            else
            {
                int hash = Target.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Target.SerializeBinVersionSafe(bw);
                }
            }

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            // Targets block, with the same list layout as History.
            bw.Write(Utils.GetHash(5934478069971860914L, 3279256004817334119L));
            bw.Write(Utils.GetHash("Targets", "List<BaseObject>"));


            curPos = bw.Position;
            bw.Write(curPos);

            if (Targets == null)
                bw.Write((int)-1);
            else
            {
                bw.Write(Targets.Count);
                for (int x = 0; x < Targets.Count; x++)
                {
                    if (Targets[x] == null)
                        bw.Write((int)-1);
                    else
                        if (Targets[x].Static_ObjectID != 0L)
                    {
                        bw.Write((int)-2);
                        bw.Write(Targets[x].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Targets[x].HashID;

                        bw.Write(hash);

                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Targets[x].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            bw.Write(Utils.GetHash(4591039720465150598L, 3279256004817334119L));
            bw.Write(Utils.GetHash("Caster", "BaseObject"));


            curPos = bw.Position;
            bw.Write(curPos);

            if (Caster == null)
                bw.Write((int)-1);
            else
                if (Caster.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(Caster.Static_ObjectID);
            }
            else
            {
                int hash = Caster.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Caster.SerializeBinVersionSafe(bw);
                }
            }

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            // Inventory block; its clItem entries are tagged like the other list elements.
            bw.Write(Utils.GetHash(7185735825857484102L, 6521831278073530071L));
            bw.Write(Utils.GetHash("Inventory", "List<clItem>"));


            curPos = bw.Position;
            bw.Write(curPos);

            if (Inventory == null)
                bw.Write((int)-1);
            else
            {
                bw.Write(Inventory.Count);
                for (int x = 0; x < Inventory.Count; x++)
                {
                    if (Inventory[x] == null)
                        bw.Write((int)-1);
                    else
                        if (Inventory[x].Static_ObjectID != 0L)
                    {
                        bw.Write((int)-2);
                        bw.Write(Inventory[x].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Inventory[x].HashID;

                        bw.Write(hash);

                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Inventory[x].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            bw.Write(Utils.GetHash(5731909633594259254L, 8233199136616433080L));
            bw.Write(Utils.GetHash("Location", "clLocation"));


            curPos = bw.Position;
            bw.Write(curPos);

            if (Location == null)
                bw.Write((int)-1);
            else
                if (Location.Static_ObjectID != 0L)
            {
                bw.Write((int)-2);
                bw.Write(Location.Static_ObjectID);
            }
            else
            {
                int hash = Location.HashID;

                bw.Write(hash);

                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Location.SerializeBinVersionSafe(bw);
                }
            }

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            // ScriptCommands block, whose payload is -1 or the count followed by each command as
            // an int.
            bw.Write(Utils.GetHash(595359410120436562L, 2865173620852566117L));
            bw.Write(Utils.GetHash("ScriptCommands", "List<eScriptCommands>"));


            curPos = bw.Position;
            bw.Write(curPos);

            if (ScriptCommands == null)
                bw.Write((int)-1);
            else
            {
                bw.Write(ScriptCommands.Count);
                for (int x = 0; x < ScriptCommands.Count; x++)
                {
                    bw.Write((int)ScriptCommands[x]);
                }
            }

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            // The scalar blocks use the same header and back-patch pattern. For Value the payload
            // is a single int, so the block's end is just past that int.
            bw.Write(Utils.GetHash(2468880102828317911L, 1L));
            bw.Write(Utils.GetHash("Value", "int"));


            curPos = bw.Position;
            bw.Write(curPos);

            bw.Write(Value);

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            bw.Write(Utils.GetHash(3621801607469871530L, 1L));
            bw.Write(Utils.GetHash("Bonus", "int"));


            curPos = bw.Position;
            bw.Write(curPos);

            bw.Write(Bonus);

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            bw.Write(Utils.GetHash(6513502854383600183L, 1L));
            bw.Write(Utils.GetHash("Percent", "int"));


            curPos = bw.Position;
            bw.Write(curPos);

            bw.Write(Percent);

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            bw.Write(Utils.GetHash(8602695895383387435L, 1L));
            bw.Write(Utils.GetHash("DangerLevel", "int"));


            curPos = bw.Position;
            bw.Write(curPos);

            bw.Write(DangerLevel);

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            // Flag and BlockActionFlag are bool payloads wrapped in the same block layout.
            bw.Write(Utils.GetHash(5383667207685769879L, 3L));
            bw.Write(Utils.GetHash("Flag", "bool"));


            curPos = bw.Position;
            bw.Write(curPos);

            bw.Write(Flag);

            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;

            bw.Write(Utils.GetHash(4855703422353649857L, 3L));
            bw.Write(Utils.GetHash("BlockActionFlag", "bool"));


            curPos = bw.Position;
            bw.Write(curPos);

            bw.Write(BlockActionFlag);

            // After the last back-patch the writer stands at the end of the BlockActionFlag block,
            // which is also the end of this object's data.
            newPos = bw.Position;
            bw.Position = curPos;
            bw.Write(newPos);
            bw.Position = newPos;
        }


        /// <summary>
        /// Loads fields from a file written by SerializeToBinFile. If the file does not exist, the
        /// method returns without changing anything and without reporting it.
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Decompresses the file contents with Utils.DecompressData and then parses them the same
        /// way. A missing file is likewise ignored.
        /// </summary>
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }


        /// <summary>
        /// Wraps the bytes in a GBufferReader starting at offset 0; the using block disposes the
        /// reader after parsing.
        /// </summary>
        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                // Skips the type name that SerializeBin(GBufferWriter) writes first, so
                // DeserializeBin(GBufferReader) starts at the Parent tag. The name is read but not
                // compared with clScriptData.
                br.ReadString();
                DeserializeBin(br);
            }
        }

        public void DeserializeBinZip(byte[] data)
        {
            // Decompresses the whole buffer first, then parses it exactly as
            // DeserializeBin(byte[]) does, including skipping the type name.
            byte[] newData = Utils.DecompressData(data);

            using (GBufferReader br = new GBufferReader(newData, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        #endregion

    }

}
