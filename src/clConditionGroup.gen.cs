/*
 * Holds a condition group made of an ID, a list of clAbilityItem entries, tag IDs for its name and
 * description text, and three flags, and moves that state through several persistence formats.
 * Each format has a writer with a fixed field order and a reader that must match it: a compact
 * binary form, a binary form with per-field keys and end positions so that unknown fields can be
 * skipped, an FSItem stream used by Save and Load, and a tagged text form used by Serialize,
 * Deserialize and the mod patchers. In every format, an ability item with a nonzero static ID is
 * written as a reference into ClassCreator's static tables. Other items are written in full once
 * and referred to by a key after that, so shared instances come back shared. Static items must be
 * registered before a group that refers to them is read; otherwise the binary, FSItem and text
 * readers leave those slots null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace LogicEngine
{
    /// <summary>
    /// A condition group whose persistent state is the inherited ID and AbItems, two tag IDs and
    /// three flags.
    /// </summary>
    public class clConditionGroup : BaseObject, ISerializeBin
    {
        #region ::::::::::::::::::::: ConditionGroup Class ::::::::::::::::::::::::

        /// <summary>
        /// The parameterless constructor raises this with the new instance, which covers
        /// DeserializeObject, DeserializeObjectVersionSafe and the text Deserialize factory. The
        /// copy constructor, and therefore Clone, does not chain to that constructor and does not
        /// raise it.
        /// </summary>
        public static Action<clConditionGroup> OnObjectCreated;

        /// <summary>
        /// Falls back to a fixed placeholder whenever Name yields null.
        /// </summary>
        public override string ToString()
        {
            return this.Name != null ? this.Name : "*No ConditionGroup name found";
        }

        /// <summary>
        /// Exposes clConditionGroup_ObjectID as the static identity. The serializers here test the
        /// same property on each ability item to decide whether to write a reference instead of the
        /// item's contents.
        /// </summary>
        public override long Static_ObjectID
        {
            get { return clConditionGroup_ObjectID; }

        }
        /// <summary>
        /// Not copied by CopyFrom or the copy constructor, and not written by any serializer in
        /// this class.
        /// </summary>
        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Within this class, only Deserialize sets this, and only when isStatic is true and the
        /// input has a StaticObjectID. Zero means an ordinary, non-static instance.
        /// </summary>
        public long clConditionGroup_ObjectID;
        #endregion ::::::::::::::::::::: ConditionGroup Class ::::::::::::::::::

        #region ::::::::::::::::::::: clConditionGroup Class Fields ::::::::::::::::::::::::

        /// <summary>
        /// Read-only; to change the name, change Name_TagID. Looks up the text stored under
        /// Name_TagID in TagValues. When OnGetTag_Name is set, it passes the object and that text
        /// to the hook and returns the hook's result instead, so the hook can rewrite or replace
        /// the stored text.
        /// </summary>
        public string Name
        {
            get { if (this.OnGetTag_Name == null) return TagValues.GetValue(this.Name_TagID); else return this.OnGetTag_Name(this, TagValues.GetValue(this.Name_TagID)); }

        }

        /// <summary>
        /// Same lookup as Name, keyed by Description_TagID and passed through OnGetTag_Description
        /// when that is set.
        /// </summary>
        public string Description
        {
            get { if (this.OnGetTag_Description == null) return TagValues.GetValue(this.Description_TagID); else return this.OnGetTag_Description(this, TagValues.GetValue(this.Description_TagID)); }

        }

        /// <summary>
        /// Optional hook for Name; null means the raw TagValues text is returned. The hooks are not
        /// copied by Clone or CopyFrom and are not serialized.
        /// </summary>
        public DOnGetTagValue<clConditionGroup> OnGetTag_Name = null;

        /// <summary>
        /// Key into TagValues that Name resolves. Every copy and serialization path stores this
        /// number, not the text.
        /// </summary>
        public long Name_TagID = 6341758952424195256;
        public DOnGetTagValue<clConditionGroup> OnGetTag_Description = null;

        /// <summary>
        /// Key that Description resolves in TagValues; it is persisted and copied like Name_TagID.
        /// </summary>
        public long Description_TagID = 1658015340001546133;

        public bool SelfHeal = false;

        /// <summary>
        /// New objects start with this true, while Clear sets it false.
        /// </summary>
        public bool Visible = true;

        public bool SendToLog = false;
        #endregion ::::::::::::::::::::: clConditionGroup Class Fields ::::::::::::::::::

        /// <summary>
        /// Field initializers run before this body, so an OnObjectCreated handler sees the default
        /// field values, not loaded ones.
        /// </summary>
        public clConditionGroup()
        {
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        /// <summary>
        /// Forwards to the base list with goInDeep forced to false, whatever the caller passed.
        /// This class adds no entries of its own.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        /// <summary>
        /// Unlike GetFieldList, this passes goInDeep through unchanged.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~clConditionGroup()
        {

        }

        #region -------------------- COPY & CLONE ---------

        /// <summary>
        /// Shallow copy. ID is taken over as is, and AbItems is assigned by reference, so both
        /// groups share one list and an Add or Remove on either shows in the other. Name_TagID,
        /// Description_TagID and the hooks keep their current values. A null source leaves this
        /// object untouched.
        /// </summary>
        public void CopyFrom(clConditionGroup obj)
        {
            if (obj == null) return;
            this.ID = obj.ID;
            this.AbItems = obj.AbItems;
            this.SelfHeal = obj.SelfHeal;
            this.Visible = obj.Visible;
            this.SendToLog = obj.SendToLog;
        }

        /// <summary>
        /// Deep copy with a fresh ID from Uin.NewUIN. Null slots stay null, so indexes line up with
        /// the source. A null source leaves a default object. This constructor does not chain to
        /// the parameterless one, so OnObjectCreated is not raised, and the hooks stay at their
        /// null initializers.
        /// </summary>
        public clConditionGroup(clConditionGroup obj)
        {


            if (obj == null) return;
            this.ID = Uin.NewUIN;
            if (obj.AbItems != null)
            {
                this.AbItems = new List<clAbilityItem>();

                for (int i1 = 0; i1 < obj.AbItems.Count; i1++)
                {
                    if (obj.AbItems[i1] != null)
                    {
                        // Only the registry lookup decides whether an item is shared. An item
                        // registered in ClassCreator.StaticObjects ends up as the same object in
                        // both groups. An item whose static ID is nonzero but not registered is
                        // copied through the clAbilityItem copy constructor like an ordinary one.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i1].Static_ObjectID))
                        {
                            this.AbItems.Add(obj.AbItems[i1]);
                        }
                        else
                        {
                            this.AbItems.Add(new clAbilityItem(obj.AbItems[i1]));
                        }
                    }
                    else this.AbItems.Add(null);
                }
            }
            else this.AbItems = null;

            // Tag IDs are copied, so the clone resolves the same Name and Description text unless
            // a hook is later attached to it.
            this.Name_TagID = obj.Name_TagID;
            this.Description_TagID = obj.Description_TagID;
            this.SelfHeal = obj.SelfHeal;
            this.Visible = obj.Visible;
            this.SendToLog = obj.SendToLog;
        }

        /// <summary>
        /// Resets the three flags before the base reset. Visible ends false here rather than at its
        /// initializer value of true. ID, AbItems and the tag IDs are not touched by this override
        /// itself.
        /// </summary>
        public override void Clear()
        {
            this.SelfHeal = false;
            this.Visible = false;
            this.SendToLog = false;
            base.Clear();
        }

        /// <summary>
        /// Deep copy through the copy constructor, so the clone gets a new ID and shares only the
        /// registered static items.
        /// </summary>
        public clConditionGroup Clone()
        {
            return new clConditionGroup(this);
        }

        #endregion

        #region ------------------ SERIALIZE & DESERIALIZE --------------

        #region ----------------------- Version Unsafe ---------------

        /// <summary>
        /// Writes the compact binary form uncompressed. Read it back with DeserializeFromBinFile,
        /// because the Zip readers decompress before parsing.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBin());
        }

        /// <summary>
        /// The same bytes as SerializeBin, passed through Utils.CompressData.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }

        /// <summary>
        /// Each call serializes into a fresh GBufferWriter. Its table of already-saved item keys
        /// therefore starts empty, and every shared item is written in full once per call.
        /// </summary>
        public override Byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return bw.ToArray();
            }

        }

        public override Byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }

        }

        /// <summary>
        /// Compact layout with no field keys or lengths: the type name, ID, the AbItems block,
        /// Name_TagID, Description_TagID and the three flags, in exactly the order DeserializeBin
        /// reads them. Adding, removing or reordering a write here makes existing data unreadable
        /// by the matching reader.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // Type Information
            bw.Write("clConditionGroup");
            // Write public fields
            bw.Write(this.ID);
            // A count of -1 marks a null list, which the reader restores as null rather than
            // empty; 0 means an empty list.
            if (this.AbItems == null) bw.Write((Int32)(-1)); else
            {
                bw.Write((Int32)AbItems.Count);
                for (int i_i = 0; i_i < AbItems.Count; i_i++)
                {
                    // Each item is written as -1 for a null slot, as -2 followed by the Int64
                    // static ID for a static item, and otherwise as the item's HashID. The reader
                    // treats -1 and -2 as markers and any other Int32 as an object key.
                    if (AbItems[i_i] == null) bw.Write((Int32)(-1));
                    else
                       if (AbItems[i_i].Static_ObjectID != 0)
                    { // static
                        bw.Write((Int32)(-2));
                        bw.Write(AbItems[i_i].Static_ObjectID);
                    }
                    else
                    {
                        // The item's contents follow its key only the first time this writer sees
                        // that key. For example, slots A, B, A produce keyA with A's data, keyB
                        // with B's data, then keyA alone.
                        Int32 key = AbItems[i_i].HashID;
                        bw.Write(key);
                        if (!bw.ContainSavedObject(key))
                        {
                            // The key is registered before recursing. A nested reference back to
                            // the same item while it is still being written therefore emits only
                            // its key.
                            bw.AddToSaveObject(key);
                            AbItems[i_i].SerializeBin(bw);
                        }
                    }
                }
            }
            // The scalar fields follow the list. The tag IDs are written as numbers, not as the
            // text that Name and Description resolve to.
            bw.Write(this.Name_TagID);
            bw.Write(this.Description_TagID);
            bw.Write(this.SelfHeal);
            bw.Write(this.Visible);
            bw.Write(this.SendToLog);
        }
        #endregion  ----------------------- Version Unsafe ---------------\
        #region ------------- Version Safe -----------------


        /// <summary>
        /// Writes the version-safe form uncompressed, for DeserializeFromBinFileVersionSafe.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }

        /// <summary>
        /// Compressed version-safe form; it must be read by DeserializeFromBinFileVersionSafeZip.
        /// </summary>
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
        }

        /// <summary>
        /// Each call uses a fresh writer, so shared-item tracking restarts for every byte array
        /// produced.
        /// </summary>
        public override Byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }

        }

        public override Byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }

        }

        /// <summary>
        /// Writes the type name, the number of field blocks, then one block per field. A block
        /// holds a hash key, a name-and-type key, an Int32 with the position where the block's
        /// value ends, and the value itself. The count must equal the number of blocks that follow,
        /// currently seven, because DeserializeBinVersionSafe reads exactly that many.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // Type Information
            bw.Write("clConditionGroup");
            // Save Fiels Count
            bw.Write((int)7);
            Int32 pos1, pos2;
            // Field ID Serialize
            bw.Write(Utils.GetHash(3567536618255688389, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            // Back-patching: remember where the placeholder goes, write a dummy Int32, write the
            // value, then return to the placeholder and overwrite it with the position reached
            // after the value. For example, a placeholder at 100 and an ID ending at 112 leave 112
            // stored at 100, and writing resumes at 112.
            pos1 = bw.Position;
            bw.Write((Int32)pos1);
            bw.Write(this.ID);
            // The order matters here. pos2 must be captured before seeking back, and the position
            // must be restored afterwards, or the next field would overwrite this one's value.
            pos2 = bw.Position; bw.Position = pos1; bw.Write((Int32)pos2); bw.Position = pos2;
            // Field AbItems Serialize
            bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            pos1 = bw.Position;
            bw.Write((Int32)pos1);
            // The list encoding is the same as in SerializeBin, except that nested items use their
            // version-safe serializer.
            if (this.AbItems == null) bw.Write((Int32)(-1)); else
            {
                bw.Write((Int32)AbItems.Count);
                for (int i_i = 0; i_i < AbItems.Count; i_i++)
                {
                    if (AbItems[i_i] == null) bw.Write((Int32)(-1));
                    else
                       if (AbItems[i_i].Static_ObjectID != 0)
                    { // static
                        bw.Write((Int32)(-2));
                        bw.Write(AbItems[i_i].Static_ObjectID);
                    }
                    else
                    {
                        Int32 key = AbItems[i_i].HashID;
                        bw.Write(key);
                        if (!bw.ContainSavedObject(key))
                        {
                            bw.AddToSaveObject(key);
                            // Nested items use their own version-safe layout, which matches the
                            // DeserializeBinVersionSafe call on the reading side.
                            AbItems[i_i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // The end position covers the whole list, including nested items written in full. A
            // reader that skips AbItems therefore jumps past all of them at once.
            pos2 = bw.Position; bw.Position = pos1; bw.Write((Int32)pos2); bw.Position = pos2;
            // Field Name Serialize
            bw.Write(Utils.GetHash(6341758952424195256, 8));
            bw.Write(Utils.GetHash("Name", "long"));
            pos1 = bw.Position;
            bw.Write((Int32)pos1);
            bw.Write(this.Name_TagID);
            pos2 = bw.Position; bw.Position = pos1; bw.Write((Int32)pos2); bw.Position = pos2;
            // Field Description Serialize
            bw.Write(Utils.GetHash(1658015340001546133, 8));
            bw.Write(Utils.GetHash("Description", "long"));
            pos1 = bw.Position;
            bw.Write((Int32)pos1);
            bw.Write(this.Description_TagID);
            pos2 = bw.Position; bw.Position = pos1; bw.Write((Int32)pos2); bw.Position = pos2;
            // Field SelfHeal Serialize
            bw.Write(Utils.GetHash(7892132884840364182, 3));
            bw.Write(Utils.GetHash("SelfHeal", "bool"));
            pos1 = bw.Position;
            bw.Write((Int32)pos1);
            bw.Write(this.SelfHeal);
            pos2 = bw.Position; bw.Position = pos1; bw.Write((Int32)pos2); bw.Position = pos2;
            // Field Visible Serialize
            bw.Write(Utils.GetHash(5071593869439937918, 3));
            bw.Write(Utils.GetHash("Visible", "bool"));
            pos1 = bw.Position;
            bw.Write((Int32)pos1);
            bw.Write(this.Visible);
            pos2 = bw.Position; bw.Position = pos1; bw.Write((Int32)pos2); bw.Position = pos2;
            // Field SendToLog Serialize
            bw.Write(Utils.GetHash(3127218571529438557, 3));
            bw.Write(Utils.GetHash("SendToLog", "bool"));
            pos1 = bw.Position;
            bw.Write((Int32)pos1);
            bw.Write(this.SendToLog);
            pos2 = bw.Position; bw.Position = pos1; bw.Write((Int32)pos2); bw.Position = pos2;
        }


        #endregion ------------- Version Safe -----------------



        #region ---------------- Deserializea Version Unsafe -----------------



        /// <summary>
        /// Does nothing when the file is missing, so the object keeps its current state and no
        /// error is reported.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBin(File.ReadAllBytes(fileName));
            }

        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Skips the leading type name without checking it, then reads the fields.
        /// </summary>
        public override void DeserializeBin(Byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }

        }

        /// <summary>
        /// Decompresses first, so the input must come from SerializeBinZip or
        /// SerializeToBinFileZip.
        /// </summary>
        public override void DeserializeBinZip(Byte[] data)
        {
            Byte[] data1 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data1, 0))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }

        }

        /// <summary>
        /// Reads the compact layout in the writer's order, starting after the type name, which the
        /// caller must already have consumed. Item keys are resolved through the reader's table of
        /// objects already read, so an item written once and referenced again comes back as the
        /// same instance.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            Int32 tag = 0; Int32 ListCount = 0;
            // Read public fields
            this.ID = br.ReadInt64();
            ListCount = br.ReadInt32();
            // A count of -1 restores a null list. Any other count, including 0, creates a new list
            // that replaces whatever list this object held.
            if (ListCount == -1) this.AbItems = null; else
            {
                this.AbItems = new List<clAbilityItem>();
                for (int i_i = 0; i_i < ListCount; i_i++)
                {
                    tag = br.ReadInt32();
                    // -1 restores a null slot, so indexes match the saved list.
                    if (tag == -1) AbItems.Add(null);
                    else if (tag == -2)
                    { // static
                        Int64 static_id = br.ReadInt64();
                        // A zero static ID, or one not registered in ClassCreator.StaticObjects,
                        // yields a null slot; the group does not create the missing item.
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                            AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_id]);
                        else AbItems.Add(null);
                    }
                    else 
                    if (br.ContainReadObject(tag)) AbItems.Add((clAbilityItem)br.GetReadObject(tag));
                    else
                    {
                        // First occurrence of this key. The payload starts with a type name, which
                        // ClassCreator.Create turns into an instance. A result that is not a
                        // clAbilityItem is added as null.
                        clAbilityItem obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (obj != null)
                        {
                            // Registered before its fields are read, so references to the same key
                            // inside its own payload resolve to this instance instead of creating
                            // another.
                            br.AddToReadObject(tag, obj);
                            obj.DeserializeBin(br);
                        }
                        AbItems.Add(obj);
                    }
                }
            }
            // The scalars are read back in write order; a shorter or reordered stream would shift
            // every later value.
            this.Name_TagID = br.ReadInt64();
            this.Description_TagID = br.ReadInt64();
            this.SelfHeal = br.ReadBool();
            this.Visible = br.ReadBool();
            this.SendToLog = br.ReadBool();
        }

        /// <summary>
        /// Factory over raw bytes: skips the type name without checking it, then builds a new
        /// group.
        /// </summary>
        public static clConditionGroup DeserializeObject(Byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return clConditionGroup.DeserializeObject(br);
            }

        }

        /// <summary>
        /// Creates the group through the parameterless constructor, so OnObjectCreated fires before
        /// any field is read.
        /// </summary>
        public static clConditionGroup DeserializeObject(GBufferReader br)
        {
            clConditionGroup obj = new clConditionGroup();
            obj.DeserializeBin(br);
            return obj;
        }
        #endregion ---------------- Deserializea Version Unsafe -----------------\
        #region ------------- Deserialize Version Safe ------------


        /// <summary>
        /// Reads the field count, then that many field blocks in whatever order they appear. Any
        /// exception stops reading, is recorded through Error.AddError, and makes the method return
        /// false. Fields read before the failure keep their new values, and the rest keep their old
        /// ones.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool ret = true;
            try
            {
                Int32 count = br.ReadInt32();
                for (Int32 i = 0; i < count; i++)
                {
                    this.DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception exp)
            {
                ret = false; Error.AddError(exp.Message);
            }
            return ret;
        }

        /// <summary>
        /// Reader for one field's value. It starts with the reader positioned just after the
        /// block's end-position Int32.
        /// </summary>
        private delegate void DReadclConditionGroupField(GBufferReader br, clConditionGroup obj);
        /// <summary>
        /// Maps each field key to its reader. Every field appears twice, once under its hash key
        /// and once under its name-and-type key, with the same reader, so a block can be matched by
        /// either. Each key must equal what SerializeBinVersionSafe writes for that field.
        /// </summary>
        private static Dictionary<string, DReadclConditionGroupField> ReadField = new Dictionary<string, DReadclConditionGroupField>() {
                {  Utils.GetHash(3567536618255688389, 8), (br, obj) => { obj.ID = br.ReadInt64();    } },
                {Utils.GetHash("ID", "long"), (br, obj) => { obj.ID = br.ReadInt64();    } },
                {  Utils.GetHash(1682656075673432178, 4276729068579514985), (br, obj) => { 
                        // Same list decoding as DeserializeBin, except that nested items are read
                        // with DeserializeBinVersionSafe. A count of -1 sets AbItems to null.
                        Int32 tag = 0; Int32 ListCount = 0;
                        ListCount = br.ReadInt32();
                        if (ListCount == -1) obj.AbItems = null; else
                        {
                            obj.AbItems = new  List<clAbilityItem>();
                            for (int i = 0; i < ListCount; i++)
                            {
                                tag = br.ReadInt32();
                                if (tag == -1) obj.AbItems.Add(null);
                                else if (tag == -2)
                                { // static
                                        Int64 static_id = br.ReadInt64();
                                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                            obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_id]);
                                        else obj.AbItems.Add(null);
                                }
                                else
                                if (br.ContainReadObject(tag)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(tag));
                                else
                                {
                                    // Registered before its fields are read, so a nested reference
                                    // to the same key resolves to this instance.
                                    clAbilityItem tag_obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                                    if (tag_obj != null)
                                    {
                                        br.AddToReadObject(tag, tag_obj);
                                        tag_obj.DeserializeBinVersionSafe(br);
                                    }
                                    obj.AbItems.Add(tag_obj);
                                }
                            }
                        }
                    } },
                {Utils.GetHash("AbItems", "List<clAbilityItem>"), (br, obj) => { 
                        // Identical to the entry above. It sits under the name key so that AbItems
                        // is still read when its hash key does not match.
                        Int32 tag = 0; Int32 ListCount = 0;
                        ListCount = br.ReadInt32();
                        if (ListCount == -1) obj.AbItems = null; else
                        {
                            obj.AbItems = new  List<clAbilityItem>();
                            for (int i = 0; i < ListCount; i++)
                            {
                                tag = br.ReadInt32();
                                if (tag == -1) obj.AbItems.Add(null);
                                else if (tag == -2)
                                { // static
                                        Int64 static_id = br.ReadInt64();
                                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                            obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_id]);
                                        else obj.AbItems.Add(null);
                                }
                                else
                                if (br.ContainReadObject(tag)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(tag));
                                else
                                {
                                    clAbilityItem tag_obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                                    if (tag_obj != null)
                                    {
                                        br.AddToReadObject(tag, tag_obj);
                                        tag_obj.DeserializeBinVersionSafe(br);
                                    }
                                    obj.AbItems.Add(tag_obj);
                                }
                            }
                        }
                    } },
                {  Utils.GetHash(6341758952424195256, 8), (br, obj) => { obj.Name_TagID = br.ReadInt64();    } },
                {Utils.GetHash("Name", "long"), (br, obj) => { obj.Name_TagID = br.ReadInt64();    } },
                {  Utils.GetHash(1658015340001546133, 8), (br, obj) => { obj.Description_TagID = br.ReadInt64();    } },
                {Utils.GetHash("Description", "long"), (br, obj) => { obj.Description_TagID = br.ReadInt64();    } },
                {  Utils.GetHash(7892132884840364182, 3), (br, obj) => { obj.SelfHeal = br.ReadBool();    } },
                {Utils.GetHash("SelfHeal", "bool"), (br, obj) => { obj.SelfHeal = br.ReadBool();    } },
                {  Utils.GetHash(5071593869439937918, 3), (br, obj) => { obj.Visible = br.ReadBool();    } },
                {Utils.GetHash("Visible", "bool"), (br, obj) => { obj.Visible = br.ReadBool();    } },
                {  Utils.GetHash(3127218571529438557, 3), (br, obj) => { obj.SendToLog = br.ReadBool();    } },
                {Utils.GetHash("SendToLog", "bool"), (br, obj) => { obj.SendToLog = br.ReadBool();    } },
            };

        /// <summary>
        /// Reads a block header: the hash key, the name key and the stored end position. The lookup
        /// tries the hash key and then the name key, logging each miss through Error.AddError. If
        /// neither key matches, the reader jumps to the stored end to skip the unknown value. For
        /// example, a header value of 240 moves the reader to 240, where the writer began the next
        /// block.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string fieldHash = br.ReadString();
            string fieldName = br.ReadString();
            var fLen = br.ReadInt32();
            // A matched reader consumes the value itself and does not use fLen. A reader that
            // consumes a different amount than the writer wrote leaves every later block
            // misaligned.
            if (ReadField.ContainsKey(fieldHash)) ReadField[fieldHash](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clConditionGroup." + fieldName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(fieldName)) ReadField[fieldName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clConditionGroup." + fieldName + " not found. Goto next field.");
                    br.Position = fLen;
                }
            }
        }


        /// <summary>
        /// Decompresses the whole file before parsing; a missing file is ignored.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Skips the type name, then reads the field count and the blocks.
        /// </summary>
        public override void DeserializeBinVersionSafe(Byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }

        }

        public override void DeserializeBinVersionSafeZip(Byte[] data)
        {
            Byte[] data1 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data1, 0))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }

        }

        /// <summary>
        /// Factory over raw bytes; the leading type name is skipped without checking it.
        /// </summary>
        public static clConditionGroup DeserializeObjectVersionSafe(Byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return clConditionGroup.DeserializeObjectVersionSafe(br);
            }

        }

        /// <summary>
        /// The bool result is discarded, so a failed read still returns the object with whatever
        /// fields were read before the error.
        /// </summary>
        public static clConditionGroup DeserializeObjectVersionSafe(GBufferReader br)
        {
            clConditionGroup obj = new clConditionGroup();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        #endregion


        #endregion ------------------ SERIALIZE & DESERIALIZE --------------

        #region -------------------- SAVE & LOAD ---------


        /// <summary>
        /// Adds to pc the number of progress steps Save will write, using the same conditions Save
        /// uses. That is one step each for the opening and closing items, one for each field Save
        /// writes only when it is nonzero or true, and list steps as below. An item written in full
        /// is counted by its own CalcMaxSize instead, once per hash code through pc.ObjSet.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue += 1;
            if (ID != 0) pc.IncMax(1);
            if (this.AbItems != null)
            {
                // A list costs its header, its count, its closing item and one step per slot, so
                // two static items add 5. With a nonzero ID, both tag IDs set and only Visible
                // true, the total is 1 + 1 + 5 + 2 + 1 + 1 = 11.
                pc.IncMax(1);
                pc.IncMax(1); // Add Foreach item
                for (UInt32 i_i = 0; i_i < this.AbItems.Count; i_i++)
                {
                    if (AbItems[(int)i_i] != null)
                    {
                        if (AbItems[(int)i_i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            // A hash code already in pc.ObjSet counts as a single step, matching
                            // the Hash-only item Save writes for a repeat.
                            if (!pc.ObjSet.Contains(AbItems[(int)i_i].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[(int)i_i].GetHashCode());
                                AbItems[(int)i_i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1); // Close Foreach item
            }
            if (this.Name_TagID != 0) pc.IncMax(1);
            if (this.Description_TagID != 0) pc.IncMax(1);
            if (this.SelfHeal) pc.IncMax(1);
            if (this.Visible) pc.IncMax(1);
            if (this.SendToLog) pc.IncMax(1);
            pc.MaxValue += 1; // Close
        }

        /// <summary>
        /// Runs CalcMaxSize first when a progress object is given, so the total is known before
        /// writing. The stream is built in memory and written to the file in one call.
        /// </summary>
        public override void Save(String fileName, ProgressCalc prg = null)
        {
            if (prg != null) this.CalcMaxSize(prg);
            Byte[] allData = null;
            using (FileStringSaver sw = new FileStringSaver(prg))
            {
                // The root item is named after the class, carries the class ID string as its
                // FieldID, and uses the object's hash code as its Hash.
                this.Save(sw, "clConditionGroup", "2102742AC2190555", ((uint)this.GetHashCode()).ToString(), "");
                allData = sw.ToArray();
            }
            File.WriteAllBytes(fileName, allData);
        }

        /// <summary>
        /// Produces the same stream as Save, but hands the file name to FileStringSaver, which
        /// handles the file itself.
        /// </summary>
        public override void SaveStr(String fileName, ProgressCalc prg = null)
        {
            if (prg != null) this.CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                this.Save(fs, "clConditionGroup", "2102742AC2190555", ((uint)this.GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// Emits an opening 'O' item, a 'P' item per written field, and a closing 'E' item with the
        /// same name and FieldID, which Load uses as its stop marker. Fields that are zero or false
        /// are not written, so loading leaves those fields as they were on the target. Load
        /// switches on the FieldID strings here, so both sides must stay equal.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // With an empty objID, as nested items are saved, the opening item carries no type or
            // class information.
            if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2102742AC2190555", FieldID = objID, KeyValue = key, Hash = objHash });
            else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            if (ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
            if (this.AbItems != null)
            {
                // The list header carries the ListType, FieldType and ClassID that Load checks
                // before reading entries, and the next item is always Count.
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)this.AbItems.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = this.AbItems.Count.ToString() });
                for (UInt32 i_i = 0; i_i < this.AbItems.Count; i_i++)
                {
                    if (AbItems[(int)i_i] != null)
                    {
                        if (AbItems[(int)i_i].clAbilityItem_ObjectID != 0)
                        {
                            // A static item becomes a 'P' item carrying StaticID, which Load
                            // resolves through ClassCreator.StaticObjects.
                            fs.Write(new FSItem('P') { Name = "AbItems[" + i_i + "]", StaticID = AbItems[(int)i_i].clAbilityItem_ObjectID.ToString() });
                        }
                        else
                        {
                            // The first slot holding a given instance writes it in full. Later
                            // slots with the same hash code write a 'P' item with only Hash, which
                            // Load resolves through the loader's object table.
                            if (!fs.ObjSet.Contains(AbItems[(int)i_i].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[(int)i_i].GetHashCode());
                                AbItems[(int)i_i].Save(fs, "AbItems[" + i_i + "]", "", ((uint)this.AbItems[(int)i_i].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "AbItems[" + i_i + "]", Hash = ((uint)this.AbItems[(int)i_i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        // Null slots are kept as a 'P' item with the value "null", so the number
                        // of entries still matches Count.
                        fs.Write(new FSItem('P') { Name = "AbItems[" + i_i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }
            if (Name_TagID != 0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "5802742ACA65C4B8", Value = Name_TagID.ToString() });
            if (Description_TagID != 0) fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "1702742ACCF0CF95", Value = Description_TagID.ToString() });
            if (SelfHeal) fs.Write(new FSItem('P') { Name = "SelfHeal", FieldType = "Bool", FieldID = "6D867D0B6116B896", Value = SelfHeal.ToString() });
            if (Visible) fs.Write(new FSItem('P') { Name = "Visible", FieldType = "Bool", FieldID = "4661EBC0F9042D7E", Value = Visible.ToString() });
            if (SendToLog) fs.Write(new FSItem('P') { Name = "SendToLog", FieldType = "Bool", FieldID = "2B661CB8DB04455D", Value = SendToLog.ToString() });
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// Reads the whole file into memory, then parses it; a missing file leaves the object
        /// unchanged.
        /// </summary>
        public override void Load(String fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                Byte[] data = File.ReadAllBytes(fileName);
                using (FileStringLoader sr = new FileStringLoader(data, prg))
                {
                    this.Load(sr);
                }
            }
        }

        public override void LoadStr(String fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    this.Load(fs);
                }
            }
        }

        /// <summary>
        /// Consumes items until the first 'E' item or the end of input, dispatching on FieldID and
        /// passing over items with an unknown FieldID. Absent fields keep their current values.
        /// Each case checks that the item's FieldType matches. On a mismatch it reads forward to
        /// the 'E' item carrying the same FieldID, so a field saved as an object block is skipped
        /// whole.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                // This 'E' closes this object's block. Returning here leaves the reader positioned
                // for the caller's next item.
                if (item.Mode == 'E') return;
                switch (item.FieldID)
                {
                    case "31826FA7165422C5":
                        {
                            {
                                FSItem buf_item = item;
                                if (item.FieldType == "Long")
                                {
                                    if (buf_item.Mode == 'E' && buf_item.FieldID == "31826FA7165422C5") break;
                                    this.ID = buf_item.AsLong();
                                }
                                else
                                {
                                    // Type mismatch: skip items up to this field's own 'E' item,
                                    // or to the end of input.
                                    if (buf_item.Mode != 'E' || (buf_item.Mode == 'E' && buf_item.FieldID != "31826FA7165422C5"))
                                        while ((buf_item.Mode != 'E' || buf_item.FieldID != "31826FA7165422C5") && !sr.EndFile) buf_item = sr.Read();
                                }
                            }
                            break;
                        }
                    case "1759FEC925AAF072":
                        {
                            {
                                FSItem buf_item = item;
                                // Only a list of the expected class is read; anything else is
                                // skipped through its closing 'E' item.
                                if (!(buf_item.ListType == "List" && buf_item.FieldType == "Class" && buf_item.ClassID == "3B59FE6DC544EA69"))
                                {
                                    while ((buf_item.Mode != 'E' || buf_item.FieldID != "1759FEC925AAF072") && !sr.EndFile) buf_item = sr.Read(); break;
                                }
                                // Save always writes the Count item directly after the list
                                // header.
                                buf_item = sr.Read(); // Read Count Info 
                                int count;
                                // A Count that does not parse leaves count at 0 and gives an empty
                                // list. Otherwise the list is preallocated with count null slots,
                                // which the loop fills by index.
                                int.TryParse(buf_item.Value, out count);
                                this.AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                                int index = 0;
                                while (index < count)
                                {
                                    buf_item = sr.Read();
                                    // An early closing item ends the loop, and any unfilled slots
                                    // stay null.
                                    if (buf_item.Mode == 'E' && buf_item.FieldID == "1759FEC925AAF072") break;

                                    // For Item
                                    long stat_id = 0; uint buf_hash = 0; clAbilityItem obj = null;
                                    // Each entry is resolved in this order: a nonzero StaticID
                                    // found in ClassCreator.StaticObjects; then a nonzero Hash
                                    // already in the loader's object table; then, for an opening
                                    // item, a newly loaded clAbilityItem. A 'P' entry that matches
                                    // none of these, such as the "null" entry, leaves the slot
                                    // null.
                                    if (!String.IsNullOrEmpty(buf_item.StaticID) && buf_item.StaticID != "0") long.TryParse(buf_item.StaticID, out stat_id);
                                    if (stat_id != 0 && ClassCreator.StaticObjects.ContainsKey(stat_id)) obj = (clAbilityItem)ClassCreator.StaticObjects[stat_id];
                                    else
                                    {
                                        if (!String.IsNullOrEmpty(buf_item.Hash) && buf_item.Hash != "0") uint.TryParse(buf_item.Hash, out buf_hash);
                                        if (buf_hash != 0 && sr.Exists(buf_hash)) obj = (clAbilityItem)sr.Objects[buf_hash];
                                        else
                                        {
                                            if (buf_item.Mode != 'P')
                                            {
                                                obj = new clAbilityItem();
                                                // Registered before Load, so references to the same
                                                // hash inside or after this entry get this instance.
                                                if (buf_hash != 0) sr.Objects[buf_hash] = obj;
                                                obj.Load(sr);
                                            }
                                        }
                                    }
                                    this.AbItems[index] = obj;
                                    index++;
                                }
                                // Skips whatever remains of the list up to its own 'E' item. If
                                // the loop already stopped on that item, nothing more is read.
                                if (buf_item.Mode != 'E' || (buf_item.Mode == 'E' && buf_item.FieldID != "1759FEC925AAF072"))
                                    while ((buf_item.Mode != 'E' || buf_item.FieldID != "1759FEC925AAF072") && !sr.EndFile) buf_item = sr.Read();

                            }
                            break;
                        }
                    case "5802742ACA65C4B8":
                        {
                            {
                                FSItem buf_item = item;
                                if (item.FieldType == "Long")
                                {
                                    if (buf_item.Mode == 'E' && buf_item.FieldID == "5802742ACA65C4B8") break;
                                    this.Name_TagID = buf_item.AsLong();
                                }
                                else
                                {
                                    if (buf_item.Mode != 'E' || (buf_item.Mode == 'E' && buf_item.FieldID != "5802742ACA65C4B8"))
                                        while ((buf_item.Mode != 'E' || buf_item.FieldID != "5802742ACA65C4B8") && !sr.EndFile) buf_item = sr.Read();
                                }
                            }
                            break;
                        }
                    case "1702742ACCF0CF95":
                        {
                            {
                                FSItem buf_item = item;
                                if (item.FieldType == "Long")
                                {
                                    if (buf_item.Mode == 'E' && buf_item.FieldID == "1702742ACCF0CF95") break;
                                    this.Description_TagID = buf_item.AsLong();
                                }
                                else
                                {
                                    if (buf_item.Mode != 'E' || (buf_item.Mode == 'E' && buf_item.FieldID != "1702742ACCF0CF95"))
                                        while ((buf_item.Mode != 'E' || buf_item.FieldID != "1702742ACCF0CF95") && !sr.EndFile) buf_item = sr.Read();
                                }
                            }
                            break;
                        }
                    case "6D867D0B6116B896":
                        {
                            {
                                FSItem buf_item = item;
                                if (item.FieldType == "Bool")
                                {
                                    if (buf_item.Mode == 'E' && buf_item.FieldID == "6D867D0B6116B896") break;
                                    this.SelfHeal = buf_item.AsBool();
                                }
                                else
                                {
                                    if (buf_item.Mode != 'E' || (buf_item.Mode == 'E' && buf_item.FieldID != "6D867D0B6116B896"))
                                        while ((buf_item.Mode != 'E' || buf_item.FieldID != "6D867D0B6116B896") && !sr.EndFile) buf_item = sr.Read();
                                }
                            }
                            break;
                        }
                    case "4661EBC0F9042D7E":
                        {
                            {
                                FSItem buf_item = item;
                                if (item.FieldType == "Bool")
                                {
                                    if (buf_item.Mode == 'E' && buf_item.FieldID == "4661EBC0F9042D7E") break;
                                    this.Visible = buf_item.AsBool();
                                }
                                else
                                {
                                    if (buf_item.Mode != 'E' || (buf_item.Mode == 'E' && buf_item.FieldID != "4661EBC0F9042D7E"))
                                        while ((buf_item.Mode != 'E' || buf_item.FieldID != "4661EBC0F9042D7E") && !sr.EndFile) buf_item = sr.Read();
                                }
                            }
                            break;
                        }
                    case "2B661CB8DB04455D":
                        {
                            {
                                FSItem buf_item = item;
                                if (item.FieldType == "Bool")
                                {
                                    if (buf_item.Mode == 'E' && buf_item.FieldID == "2B661CB8DB04455D") break;
                                    this.SendToLog = buf_item.AsBool();
                                }
                                else
                                {
                                    if (buf_item.Mode != 'E' || (buf_item.Mode == 'E' && buf_item.FieldID != "2B661CB8DB04455D"))
                                        while ((buf_item.Mode != 'E' || buf_item.FieldID != "2B661CB8DB04455D") && !sr.EndFile) buf_item = sr.Read();
                                }
                            }
                            break;
                        }
                }
            }
        }


        /// <summary>
        /// Parses the text, takes the clConditionGroup object under the root, and patches this
        /// object only when that object has at least one field. The parsed root is freed in every
        /// case, including when patching throws, and the exception is passed on.
        /// </summary>
        public override void LoadMod(String data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem root = sr.RootObject.ReadObject("clConditionGroup");
                    try
                    {
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                            this.LoadMod(root);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Patches in place. Each scalar changes only when its key is present; absent keys keep
        /// their current values. AbItems entries are matched against existing items by
        /// StaticObjectID: a match is patched, and a miss adds a new item. Entries without a
        /// nonzero StaticObjectID are ignored, so ordinary items cannot be added or patched this
        /// way.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            ReadItem data_list = null;
            if (sr.Exists("ID"))
            {
                this.ID = sr.ReadInt64("ID");
            }
            data_list = sr.ReadObject("AbItems");
            if (data_list != null)
            {
                foreach (var item in data_list.Fields)
                {
                    long stat_id = 0; if (item.Value.Exists("StaticObjectID")) stat_id = item.Value.ReadInt64("StaticObjectID");
                    if (stat_id != 0)
                    {
                        // Takes the first existing non-null item with this static ID; any further
                        // items with the same ID are not patched.
                        var objT = (from x in this.AbItems where x != null && x.Static_ObjectID == stat_id select x).FirstOrDefault();
                        if (objT != null)
                        {
                            objT.LoadMod(item.Value);
                        }
                        else
                        {
                            if (sr.Exists("AbItems"))
                            {
                                // A new item is appended after the existing ones. It is then
                                // registered under its static ID in both
                                // ClassCreator.StaticObjects and ClassCreator.AllStaticObjects,
                                // replacing any entry already stored under that ID.
                                objT = new clAbilityItem();
                                objT.LoadMod(item.Value);
                                this.AbItems.Add(objT);
                                if (item.Value.Exists("StaticObjectID"))
                                {
                                    objT.clAbilityItem_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[objT.clAbilityItem_ObjectID] = objT;
                                    ClassCreator.AllStaticObjects[objT.clAbilityItem_ObjectID] = objT;
                                }
                            }
                        }
                    }
                }

            }
            if (sr.Exists("Name"))
            {
                this.Name_TagID = sr.ReadInt64("Name");
            }
            if (sr.Exists("Description"))
            {
                this.Description_TagID = sr.ReadInt64("Description");
            }
            if (sr.Exists("SelfHeal"))
            {
                this.SelfHeal = sr.ReadBoolean("SelfHeal");
            }
            if (sr.Exists("Visible"))
            {
                this.Visible = sr.ReadBoolean("Visible");
            }
            if (sr.Exists("SendToLog"))
            {
                this.SendToLog = sr.ReadBoolean("SendToLog");
            }
        }


        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but it applies InitMod.
        /// </summary>
        public override void InitMod(String data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem root = sr.RootObject.ReadObject("clConditionGroup");
                    try
                    {
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                            this.InitMod(root);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Narrower than LoadMod. Only AbItems entries whose nonzero StaticObjectID matches an
        /// existing item are passed to that item's InitMod. Nothing is created or registered, and
        /// the group's own fields are left alone.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            ReadItem data_list = null;
            data_list = sr.ReadObject("AbItems");
            if (data_list != null)
            {
                foreach (var item in data_list.Fields)
                {
                    long stat_id = 0; if (item.Value.Exists("StaticObjectID")) stat_id = item.Value.ReadInt64("StaticObjectID");
                    if (stat_id != 0)
                    {
                        var objT = (from x in this.AbItems where x != null && x.Static_ObjectID == stat_id select x).FirstOrDefault();
                        if (objT != null)
                        {
                            objT.InitMod(item.Value);
                        }
                    }
                }

            }
        }

        #endregion


        /// <summary>
        /// An empty tag_name becomes the class name. Each call builds the text in a fresh writer,
        /// so shared-item tracking starts empty.
        /// </summary>
        public override String Serialize(String tag_name)
        {
            if (tag_name == "") tag_name = "clConditionGroup";
            using (GStringWriter sw = new GStringWriter())
            {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }

        }

        /// <summary>
        /// Writes an object block named tag_name with a fixed ClassID field, which the static
        /// Deserialize compares before reading. ID, the AbItems block, the tag IDs and the flags
        /// follow. Name and Description are always written, even when zero.
        /// </summary>
        public override void Serialize(GStringWriter sw, String tag_name)
        {
            if (tag_name == "") tag_name = "clConditionGroup";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 2378591280198911317);
            sw.WriteField("ID", this.ID);
            if (this.AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", this.AbItems.Count);
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    // Null slots write nothing. The reader leaves such an index null because
                    // neither key exists for it.
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            // A static item is written as an ObjectID field only. A non-static
                            // item gets a Hash field, plus its full contents the first time that
                            // hash appears in sw.ObjSet.
                            sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
                            if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                AbItems[i].Serialize(sw, "AbItems[" + i + "]");
                                sw.ObjSet.Add(AbItems[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("AbItems");
            }
            sw.WriteField("Name", this.Name_TagID);
            sw.WriteField("Description", this.Description_TagID);
            sw.WriteField("SelfHeal", this.SelfHeal, false);
            sw.WriteField("Visible", this.Visible, false);
            sw.WriteField("SendToLog", this.SendToLog, false);
            sw.WriteEndObject(tag_name);
        }



        /// <summary>
        /// Returns null when the text has no root or no non-empty object named tag_name; the parsed
        /// root is freed either way. Otherwise it returns a new group. Fields are read only when
        /// ClassID matches the value Serialize writes; with any other ClassID the group keeps its
        /// defaults. isStatic is passed on so that static IDs in the text are applied.
        /// </summary>
        public static clConditionGroup Deserialize(String data, String tag_name , bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clConditionGroup";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem root = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                            clConditionGroup obj = new clConditionGroup();
                            long classid = root.ReadInt64("ClassID");
                            if (classid == 2378591280198911317) obj.Deserialize(root,isStatic);
                            return obj;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// First replaces AbItems with an empty list, so a null sr yields an empty list rather than
        /// a null one. Scalars are read directly, with no presence check of their own.
        /// </summary>
        public override void Deserialize(ReadItem sr , bool isStatic = false)
        {
            this.AbItems = new List<clAbilityItem>();
            if (sr != null)
            {
                Int32 hash = 0; Int64 id = 0; ReadItem buf_rd = null;
                // With isStatic set, the StaticObjectID becomes this group's static identity and
                // is registered in ClassCreator.AllStaticObjects unless that ID is already taken.
                // In that case the earlier object stays registered.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    this.clConditionGroup_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (this.clConditionGroup_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clConditionGroup_ObjectID)) ClassCreator.AllStaticObjects[this.clConditionGroup_ObjectID] = this;
                }
                ID = sr.ReadInt64("ID");
                buf_rd = sr.ReadObject("AbItems");
                if (buf_rd != null)
                {
                    Int32 count = buf_rd.ReadInt32("Count");
                    // The list is preallocated with Count null slots. An index with neither an
                    // ObjectID nor a Hash or object entry stays null, which is how the null slots
                    // Serialize skipped come back.
                    this.AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                    for (int i_i = 0; i_i < count; i_i++)
                    {
                        if (buf_rd.Exists("AbItems[" + i_i + "].ObjectID"))
                        {
                            id = buf_rd.ReadInt64("AbItems[" + i_i + "].ObjectID");
                            // A zero or unregistered static ID leaves the slot null.
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) AbItems[i_i] = (clAbilityItem)ClassCreator.StaticObjects[id];
                        }
                        else if (buf_rd.Exists("AbItems[" + i_i + "]") || buf_rd.Exists("AbItems[" + i_i + "].Hash"))
                        {
                            hash = buf_rd.ReadInt32("AbItems[" + i_i + "].Hash");
                            // A hash already in the shared StringReader table reuses that
                            // instance. An item Serialize wrote once and then referenced by Hash
                            // is therefore restored as one object.
                            if (hash != 0 && buf_rd.StringReader.Exists(hash))
                            {
                                AbItems[i_i] = (clAbilityItem)buf_rd.StringReader.Objects[hash];
                            }
                            else
                            {
                                AbItems[i_i] = new clAbilityItem();
                                ReadItem buf = buf_rd.ReadObject("AbItems[" + i_i + "]");
                                AbItems[i_i].Deserialize(buf,isStatic);
                               // Registered only after its contents are read, and only for a
                               // nonzero hash.
                               if (hash != 0) buf_rd.StringReader.Objects[hash] = AbItems[i_i];
                            }
                        }
                    }
                }
                // The scalars are read after the list, whether or not the list was present.
                Name_TagID = sr.ReadInt64("Name");
                Description_TagID = sr.ReadInt64("Description");
                SelfHeal = sr.ReadBoolean("SelfHeal");
                Visible = sr.ReadBoolean("Visible");
                SendToLog = sr.ReadBoolean("SendToLog");
            }
        }

    }
}
