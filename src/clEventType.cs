/*
 * Holds an event type made of a numeric ID, a list of ability items and a text, and moves it in
 * and out of four formats: a fixed-order binary stream, a "version safe" binary stream of
 * self-describing fields, a line-item save file (Save/Load) and a tagged text form
 * (Serialize/Deserialize, LoadMod/InitMod). Every writer and its reader must visit ID, AbItems and
 * Text in the same order. Ability items are stored in one of three ways: as null, as a reference
 * to a registered static object by its ID, or as a hash with the item's body written only the
 * first time that hash appears. Readers resolve repeated hashes through the reader's object table
 * and static IDs through ClassCreator.StaticObjects, so shared items come back shared.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    /// <summary>
    /// ID and AbItems are assigned here but declared in BaseObject; this class adds the
    /// static-object key and Text.
    /// </summary>
    public class clEventType : BaseObject, ISerializeBin, IAbility
    {
        /// <summary>
        /// Raised by the parameterless constructor only, so objects built by DeserializeObject see
        /// it but copies made by the copy constructor or Clone do not.
        /// </summary>
        public static Action<clEventType> OnObjectCreated;

        /// <summary>
        /// Returned by Static_ObjectID and set only by Deserialize when isStatic is true; zero
        /// means the object is not registered as static.
        /// </summary>
        public long clEventType_ObjectID;
        public string Text = "";

        private delegate void DReadclEventTypeField(GBufferReader br, clEventType obj);
        /// <summary>
        /// Built once by the static constructor and shared by all instances;
        /// DeserializeFieldVersionSafe looks up the key read from the stream and calls the matching
        /// reader, which reads exactly one field's value.
        /// </summary>
        private static Dictionary<string, DReadclEventTypeField> ReadField = new Dictionary<string, DReadclEventTypeField>();
        /// <summary>
        /// The editor name doubles as the display string, so ToString returns null until
        /// EditorObjectName is set.
        /// </summary>
        public override string ToString()
        {
            return EditorObjectName;
        }


        
        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Containers decide whether to store this object by reference by testing this value for
        /// nonzero.
        /// </summary>
        public override long Static_ObjectID
        {
            get
            {
                return clEventType_ObjectID;
            }
        }

        /// <summary>
        /// Each field's reader is stored under two keys, the hash of two numbers and the hash of
        /// its name and type, which are the same two keys SerializeBinVersionSafe writes, so either
        /// key read back finds the same delegate.
        /// </summary>
        static clEventType()
        {
            DReadclEventTypeField f;
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = f = new DReadclEventTypeField((br, obj) => obj.ID = br.ReadInt64());
            // Reads the same item encoding as DeserializeBin, except that a newly met item body is
            // read with DeserializeBinVersionSafe, matching SerializeBinVersionSafe's nested
            // writes.
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = f = new DReadclEventTypeField( (br, obj) =>
            {
                {
                    int len = 0;
                    int typeData = 0;
                    typeData = br.ReadInt32();
                    // A count of -1 marks a null list, which is different from an empty list with
                    // count 0.
                    if (typeData == -1) obj.AbItems = null;
                    else
                    {
                        obj.AbItems = new List<clAbilityItem>();
                        for (int i = 0; i < typeData; ++i)
                        {
                            len = br.ReadInt32();
                            // Each entry starts with an int tag: -1 is a null entry, -2 is
                            // followed by a static object ID, and any other value is the item's
                            // hash.
                            if (len == -1) obj.AbItems.Add(null);//is null
                            else if (len == -2)
                            {
                                // A zero ID or one missing from ClassCreator.StaticObjects yields
                                // a null entry, so list length is kept even when the static object
                                // is not loaded.
                                long lkey = br.ReadInt64();
                                if (lkey != 0 && ClassCreator.StaticObjects.ContainsKey(lkey)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[lkey]);
                                else obj.AbItems.Add(null);
                            }
                            else if (br.ContainReadObject(len)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(len));
                            else
                            {
                                // A hash not yet seen means the item's body follows, starting with
                                // its type name; a name ClassCreator cannot build as clAbilityItem
                                // leaves a null entry.
                                clAbilityItem tmpObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                                if (tmpObj != null)
                                {
                                    // Registering before reading the body lets later entries,
                                    // including ones inside this item, that carry the same hash
                                    // reuse this instance.
                                    br.AddToReadObject(len, tmpObj);
                                    tmpObj.DeserializeBinVersionSafe(br);
                                }
                                obj.AbItems.Add(tmpObj);
                            }
                        }
                    }
                }
            });
            // Text is read as a plain string; its stored keys differ from the ID keys only in the
            // hashed name and type.
            ReadField[Utils.GetHash("Text", "string")] = ReadField[Utils.GetHash(2000476375320490941L, 4L)] = f = new DReadclEventTypeField((br, obj) => obj.Text = br.ReadString());
        }

        public clEventType()
        {
            // Lets outside code observe every instance made through this constructor, including
            // those made by DeserializeObject and DeserializeObjectVersionSafe.
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        public override void GetFieldList(List<Object> list, bool goInDeep = false)
        {
            // goInDeep is ignored and false is always passed to the base.
            base.GetFieldList(list, false);
        }

        public override void GetAbilityFieldList(List<Object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~clEventType()
        {

        }

        #region ========== Copy ==========
        /// <summary>
        /// Shallow copy: the ID is copied and the same AbItems list instance is shared, so later
        /// changes to either object's list show in both; a null source leaves this object
        /// unchanged.
        /// </summary>
        public void CopyFrom(clEventType obj)
        {
            if (obj == null) return;
            ID = obj.ID;
            AbItems = obj.AbItems;
            Text = obj.Text;
        }

        /// <summary>
        /// Deep-ish copy: a null source leaves defaults; otherwise items are copied one by one,
        /// keeping nulls in place.
        /// </summary>
        public clEventType(clEventType obj)
        {
            if (obj == null) return;
            // The copy gets a fresh ID from Uin.NewUIN instead of the source's ID, so copies and
            // originals do not collide.
            ID = Uin.NewUIN;
            if (obj.AbItems != null)
            {
                AbItems = new List<clAbilityItem>();
        	    for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // Items registered as static objects are shared by reference, since they
                        // stand for one global instance.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            // Any other item is duplicated through clAbilityItem's copy
                            // constructor, so editing the copy's items does not touch the source.
                            AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else
                        AbItems.Add(null);
                }
            }
            else
                AbItems = null;
            Text = obj.Text;
        }
        #endregion

        #region ========== Clear ==========
        /// <summary>
        /// Only Text is reset here; the rest of the reset is left to BaseObject.Clear.
        /// </summary>
        public override void Clear()
        {
            Text = "";
            base.Clear();
        }
        #endregion

        #region ===== Clone =====

        /// <summary>
        /// Returns a new object through the copy constructor, so the clone gets a new ID and
        /// OnObjectCreated is not raised.
        /// </summary>
        public clEventType Clone()
        {
            return new clEventType(this);
        }

        #endregion


        #region ========== Serialize ==========
		#region ===== Bin =====

        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// The result starts with the type name, which DeserializeBin(byte[]) and
        /// DeserializeObject(byte[]) skip before reading fields.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (var gbw = new GBufferWriter())
            {
                SerializeBin(gbw);
                return gbw.ToArray();
            }
        }
        public override byte[] SerializeBinZip()
        {
            using (var gbw = new GBufferWriter())
            {
                SerializeBin(gbw);
                return Utils.CompressData(gbw.ToArray());
            }
        }
        /// <summary>
        /// Fixed layout: type name, ID, the AbItems block, Text. DeserializeBin(GBufferReader)
        /// reads the same sequence minus the name, so any change here must be made there too.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // Nested items write their own type name the same way, which lets the reader pick the
            // class through ClassCreator.Create.
            bw.Write("clEventType");
            bw.Write(ID);
            {
				// A null list is written as count -1; an empty list writes count 0 and no entries.
				if (AbItems == null) bw.Write(-1);
                else
                {
                    bw.Write(AbItems.Count);
                    for (int i = 0; i < AbItems.Count; i++)
                    {
                        if (AbItems[i] == null) bw.Write(-1);
                        else if (AbItems[i].Static_ObjectID != 0)
                        {
                            // Items with a nonzero Static_ObjectID are written as a reference (-2
                            // then the ID) and never have their bodies saved here.
                            bw.Write(-2);
                            bw.Write(AbItems[i].Static_ObjectID);
                        }
                        else
                        {
                            // Non-static items are keyed by HashID; the reader uses this value as
                            // the key for its object table.
                            int hash = AbItems[i].HashID;
                            bw.Write(hash);
                            // The writer's saved-object set makes the body appear only once per
                            // stream: an item listed twice writes its body at the first entry and
                            // only its hash at the second.
                            if (!bw.ContainSavedObject(hash))
                            {
                                bw.AddToSaveObject(hash);
                                AbItems[i].SerializeBin(bw);
                            }
                        }
                    }
                }
            }
            // Text goes last; a null Text is handed to the writer as is.
            bw.Write(Text);
        }

        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        public override byte[] SerializeBinVersionSafe()
        {
            using (var gbw = new GBufferWriter())
            {
                SerializeBinVersionSafe(gbw);
                return gbw.ToArray();
            }
        }
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (var gbw = new GBufferWriter())
            {
                SerializeBinVersionSafe(gbw);
                return Utils.CompressData(gbw.ToArray());
            }
        }
        /// <summary>
        /// Writes each field as a block: two lookup keys, an end-position slot, then the value. The
        /// end position lets an older or newer reader skip fields it has no reader for.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            int pos = 0;
            int len_pos = 0;
            bw.Write("clEventType"); //type name
            // The field count must equal the number of field blocks below (ID, AbItems, Text),
            // since DeserializeBinVersionSafe reads exactly that many blocks.
            bw.Write((int)3);
            // The first key is the hash of two numbers and the second the hash of the name and
            // type; DeserializeFieldVersionSafe tries them in this order.
            bw.Write(Utils.GetHash(3567536618255688389L, 8L));
            bw.Write(Utils.GetHash("ID", "long"));
            // The current position is written as a placeholder and is overwritten once the value's
            // end is known.
            pos = bw.Position;
            bw.Write(pos);
            bw.Write(ID);
            // Back-patch: if the slot was written at position P and the value ends at Q, the
            // writer seeks to P, writes Q over the placeholder, then returns to Q to continue; the
            // reader jumps to Q when it skips the field.
            len_pos = bw.Position;
            bw.Position = pos;
            bw.Write(len_pos);
            bw.Position = len_pos;
            bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            pos = bw.Position;
            bw.Write(pos);
            {
				if (AbItems == null) bw.Write(-1);
                else
                {
                    bw.Write(AbItems.Count);
                    for (int i = 0; i < AbItems.Count; i++)
                    {
                        if (AbItems[i] == null) bw.Write(-1);
                        else if (AbItems[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(AbItems[i].Static_ObjectID);
                        }
                        else
                        {
                            int hash = AbItems[i].HashID;
                            bw.Write(hash);
                            if (!bw.ContainSavedObject(hash))
                            {
                                bw.AddToSaveObject(hash);
                                // Nested item bodies use the version-safe writer too, so their
                                // fields can also be skipped by key.
                                AbItems[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }
            len_pos = bw.Position;
            bw.Position = pos;
            bw.Write(len_pos);
            bw.Position = len_pos;
            // The Text block follows the same key, slot and back-patch steps as ID and AbItems.
            bw.Write(Utils.GetHash(2000476375320490941L, 4));
            bw.Write(Utils.GetHash("Text", "string"));
            pos = bw.Position;
            bw.Write(pos);
            bw.Write(Text);
            len_pos = bw.Position;
            bw.Position = pos;
            bw.Write(len_pos);
            bw.Position = len_pos;
        }
		#endregion

        #region ===== Deserialize Bin =====
        /// <summary>
        /// A missing file is silently ignored and the object keeps its current values.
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
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// The leading type name is read and discarded without being checked against this class.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (var gbr = new GBufferReader(data, 0))
            {
                gbr.ReadString();
                DeserializeBin(gbr);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            byte[] data_zip = Utils.DecompressData(data);
            using (var gbr = new GBufferReader(data_zip, 0))
            {
                gbr.ReadString();
                DeserializeBin(gbr);
            }
        }
        /// <summary>
        /// Reads fields in exactly the order SerializeBin writes them, with no keys or lengths, so
        /// the stream must come from the same field layout.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int len = 0;
            int typeData = 0;

            ID = br.ReadInt64();
			{
                typeData = br.ReadInt32();
                // Count -1 restores a null list; otherwise a new list replaces the old one, entry
                // tags are as in the static AbItems reader.
                if (typeData == -1) AbItems = null;
                else
                {
                    AbItems = new List<clAbilityItem>();
                    for (int i = 0; i < typeData; ++i)
                    {
                        len = br.ReadInt32();
                        if (len == -1) AbItems.Add(null);//is null
                        else if (len == -2)
                        {
                            // A static reference whose ID is zero or unknown adds null, keeping
                            // the entry count equal to the stored count.
                            long lkey = br.ReadInt64();
                            if (lkey != 0 && ClassCreator.StaticObjects.ContainsKey(lkey)) AbItems.Add(
                                (clAbilityItem)ClassCreator.StaticObjects[lkey]);
                            else AbItems.Add(null);
                        }
                        else if (br.ContainReadObject(len)) AbItems.Add((clAbilityItem)br.GetReadObject(len));
                        else
                        {
                            // Creates the item from the type name that its SerializeBin wrote
                            // first.
                            clAbilityItem tmpObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (tmpObj != null)
                            {
                                // Registered before its body is read, so repeated hashes later in
                                // the stream resolve to this same instance.
                                br.AddToReadObject(len, tmpObj);
                                // Nested items are read with their plain reader, matching how
                                // SerializeBin calls each item's own SerializeBin.
                                tmpObj.DeserializeBin(br);
                            }
                            AbItems.Add(tmpObj);
                        }
                    }
                }
            }
            // Text is read last, after all item bodies, matching the writer.
            Text = br.ReadString();
        }

        public static clEventType DeserializeObject(byte[] data)
        {
            using (var gbr = new GBufferReader(data, 0))
            {
                gbr.ReadString();
                return DeserializeObject(gbr);
            }
        }
        /// <summary>
        /// Builds through the parameterless constructor, so OnObjectCreated fires before the fields
        /// are read.
        /// </summary>
        public static clEventType DeserializeObject(GBufferReader br)
        {
            clEventType tmpObj = new clEventType();
            tmpObj.DeserializeBin(br);
            return tmpObj;
        }


        #region ===== DeserializeVersionSafe =====

        /// <summary>
        /// Returns false instead of throwing: any exception stops reading, its message goes to
        /// Error.AddError, and fields already read keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                // The type name must already have been consumed; the stream here begins at the
                // field count.
                int count_fields = br.ReadInt32();
                for (int i = 0; i < count_fields; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception exc)
            {
                result = false;
                Error.AddError(exc.Message);
            }
            return result;
        }
        /// <summary>
        /// Each block begins with two keys and the end position written by the back-patch in
        /// SerializeBinVersionSafe.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string name_hash = br.ReadString();
            string name = br.ReadString();
            int next_field = br.ReadInt32();

            // A known key's reader consumes exactly the value, leaving the stream at the next
            // block without seeking.
            if (ReadField.ContainsKey(name_hash)) ReadField[name_hash](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clEventType." + name + " not found. Try load by hashName...");
                // The second key is tried next and is logged first, so a fallback match still
                // leaves one error entry.
                if (ReadField.ContainsKey(name)) ReadField[name](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clEventType." + name + " not found. Goto next field.");
                    // With neither key known the value is skipped by jumping to the stored end
                    // position; this is what lets a reader ignore fields it has no reader for.
                    br.Position = next_field;
                }
            }
        }
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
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
        /// The bool result from the reader overload is not passed on, so callers of the byte-array
        /// and file forms cannot see a failed read.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (var gbr = new GBufferReader(data, 0))
            {
                gbr.ReadString();
                DeserializeBinVersionSafe(gbr);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] data_zip = Utils.DecompressData(data);
            using (var gbr = new GBufferReader(data_zip, 0))
            {
                gbr.ReadString();
                DeserializeBinVersionSafe(gbr);
            }
        }
        public static clEventType DeserializeObjectVersionSafe(byte[] data)
        {
            using (var gbr = new GBufferReader(data, 0))
            {
                gbr.ReadString();
                return DeserializeObjectVersionSafe(gbr);
            }
        }
        /// <summary>
        /// Like DeserializeObject, but a failed read still returns the partly filled object.
        /// </summary>
        public static clEventType DeserializeObjectVersionSafe(GBufferReader br)
        {
            clEventType tmpObj = new clEventType();
            tmpObj.DeserializeBinVersionSafe(br);
            return tmpObj;
        }
        #endregion
		#endregion
		#endregion

        #region ========== CalcMaxSize ==========
        /// <summary>
        /// Counts the progress steps Save will write, one per FSItem. Example: ID 5, AbItems
        /// holding one null and one static item, Text "a": 1 start + 1 ID + 2 list header + 1 + 1
        /// items + 1 list end + 1 Text + 1 end = 9, matching the nine items Save writes.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            {
                if (ID != 0)
                    pc.IncMax(1);
            }
            {
                // Two steps cover the list's opening item and its Count item.
                if (AbItems != null)
                {
                    pc.IncMax(1);
                    pc.IncMax(1);
                    for (int i = 0; i < AbItems.Count; i++)
                    {
                        if (AbItems[i] != null)
                        {
                        // A static item costs one step, like the single reference item Save writes
                        // for it.
                        if (AbItems[i].clAbilityItem_ObjectID != 0) pc.IncMax(1);
                        else
                        {
                            // A non-static item is counted in full only the first time its hash
                            // code is seen; repeats cost one step, as Save writes only a hash
                            // reference for them.
                            if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                        }
                        else pc.IncMax(1);
                    }
                    // Step for the list's closing item.
                    pc.IncMax(1);
                }
            }
            {
                if (Text != "")
                    pc.IncMax(1);
            }
            // Step for the object's closing item.
            pc.MaxValue++;
        }
        #endregion

        #region ========== SAVE MyGame ==========
        #region =========== Save ===========
        /// <summary>
        /// Sizes the progress first when one is given, builds the whole save in memory, then writes
        /// the file in one call.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] bytes = null;
            using (FileStringSaver fss = new FileStringSaver(prg))
            {
                // The top-level object is saved under the name "clEventType" with the class ID
                // string as its object ID and its hash code as its hash.
                Save(fss, "clEventType", "06831EAA09738CE8", ((uint)GetHashCode()).ToString());
                bytes = fss.ToArray();
            }
            File.WriteAllBytes(fileName, bytes);
        }

        /// <summary>
        /// Same content as Save, but the FileStringSaver is opened on the file name itself rather
        /// than collected into a byte array.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fss = new FileStringSaver(fileName, prg))
            {
                Save(fss, "clEventType", "06831EAA09738CE8", ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Writes an opening item, one item per set field and a closing item; Load reads them back
        /// by FieldID until the closing 'E'.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
        {
            // A nonempty objID marks a top-level or class-typed entry carrying class metadata;
            // nested items are saved with objID "" and get only name, key and hash.
            if (objID != "")
            {
                fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "06831EAA09738CE8", FieldID = objID, KeyValue=key, Hash=objHash});
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }

            {
                // ID is written only when nonzero, so a zero ID is simply absent and Load leaves
                // ID unchanged.
                if (ID != 0)
                    fs.Write(new FSItem('P'){Name="ID", FieldType="Long", FieldID="31826FA7165422C5", Value = ID.ToString()});
            }
            {
                if (AbItems != null)
                {
                    // The list is framed by an opening 'O' item and a closing 'E' item with the
                    // same FieldID, with a Count item right after the opening so Load can size the
                    // list.
                    fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
                    fs.Write(new FSItem('P') {Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString()});
                    for (int i = 0; i < AbItems.Count; i++)
                    {
                        if (AbItems[i] != null)
                        {
                            if (AbItems[i].clAbilityItem_ObjectID != 0)
                            {
                                // Static items are saved as a reference holding only their static
                                // ID.
                                fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
                            }
                            else
                            {
                                // fs.ObjSet is shared across the whole save, so an item reached
                                // twice, even from another object, is written in full only once.
                                if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                                {
                                    fs.ObjSet.Add(AbItems[i].GetHashCode());
                                    AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
                                }
                                else
                                {
                                    // Repeats carry only the hash; Load finds the instance in
                                    // sr.Objects under that hash.
                                    fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
                                }
                            }
                        }
                        else
                        {
                            // A null entry is kept as a property with value "null" so indices stay
                            // aligned on load.
                            fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
                        }
                    }
                    // The list's closing item must carry its FieldID, as Load uses it to find
                    // where the list ends.
                    fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
                }
            }
            if (!String.IsNullOrEmpty(Text))
            {
                fs.Write(new FSItem('P'){Name="Text", FieldType="String", FieldID="1BC31EAA1489F3BD", Value = Text.ToString()});
            }
            // The object's closing item ends the Load loop that reads this object.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        #endregion
        #region =========== Load ===========
        /// <summary>
        /// A missing file leaves the object unchanged.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg=null)
        {
            if (File.Exists(fileName))
            {
                byte[] bytes = File.ReadAllBytes(fileName);
                using (FileStringLoader fsl = new FileStringLoader(bytes, prg))
                {
                    Load(fsl);
                }
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fsl = new FileStringLoader(fileName, prg))
                {
                    Load(fsl);
                }
            }
        }
        /// <summary>
        /// Reads items until this object's closing 'E', dispatching on FieldID; for each known
        /// field whose type metadata does not match, the items up to that field's closing 'E' are
        /// skipped.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                // Nested objects consume their own closing items inside their Load calls, so the
                // first 'E' seen here is this object's own.
                if (item.Mode == 'E') break; //end class
                switch (item.FieldID)
                {
                    case "31826FA7165422C5": //long ID
                        if (item.FieldType == "Long")
                        {
                            if (item.Mode == 'E')
                            {
                                if (item.FieldID == "31826FA7165422C5") break; //end field
                            }
                            ID = item.AsLong();
                        }
                        else
                        {
                            // Skips until the 'E' item with this field's FieldID, or until the
                            // file ends.
                            while (item.Mode != 'E' || (item.Mode=='E' && item.FieldID != "31826FA7165422C5"))
                            {
                                item = sr.Read();
                                if (sr.EndFile) break;
                            }
                        }
                        break;
                    case "1759FEC925AAF072": //List<clAbilityItem> AbItems
                        // The list is read only when its list type, field type and class ID all
                        // match what Save writes; otherwise the skip loop below passes over it.
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69")
                        {
                            // Save writes Count directly after the list's opening item; an
                            // unparsable count becomes 0.
                            item = sr.Read(); //get Count
                            int typeData = 0;
                            int.TryParse(item.Value, out typeData);
                            // The list is pre-filled with Count nulls so entries can be assigned
                            // by index and unresolved ones stay null.
                            AbItems = new List<clAbilityItem>(new clAbilityItem[typeData]);
                            for (int i = 0; i < typeData; i++)
                            {
                                item = sr.Read();
                                // An early closing item ends the list with the remaining entries
                                // null and skips the loop below.
                                if (item.Mode == 'E' && item.FieldID == "1759FEC925AAF072") break;
                                long tmpLong = 0;
                                uint tmpUint = 0U;
                                clAbilityItem tmpObj = null;
                                // A static ID wins over a hash: a nonzero ID found in
                                // ClassCreator.StaticObjects gives the shared static instance.
                                if (!String.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out tmpLong);
                                if (tmpLong != 0 && ClassCreator.StaticObjects.ContainsKey(tmpLong)) tmpObj = (clAbilityItem)ClassCreator.StaticObjects[tmpLong];
                                else
                                {
                                    if (!String.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out tmpUint);
                                    // A hash already in sr.Objects means this entry repeats an
                                    // item loaded earlier, so the same instance is reused.
                                    if (tmpUint != 0U && sr.Exists(tmpUint)) tmpObj = (clAbilityItem)sr.Objects[tmpUint];
                                    else
                                    {
                                        // Only an opening item starts a full body; a 'P' item here
                                        // is a null marker or an unresolved reference and leaves
                                        // the entry null.
                                        if (item.Mode != 'P')
                                        {
                                            tmpObj = new clAbilityItem();
                                            // Registered under its hash before Load, so references
                                            // to the same hash met while loading its body resolve
                                            // to it.
                                            if (tmpUint != 0U) sr.Objects[tmpUint] = tmpObj;
                                            tmpObj.Load(sr);
                                        }
                                    }
                                }
                                AbItems[i] = tmpObj;
                            }
                        }
                        // Moves forward to the list's closing item; with Count 0 this reads past
                        // the Count item, and after a full list it consumes the list's 'E'.
                        while (item.Mode != 'E' || (item.Mode=='E' && item.FieldID != "1759FEC925AAF072"))
                        {
                            item = sr.Read();
                            if (sr.EndFile) break;
                        }
                        break;
                    case "1BC31EAA1489F3BD": //string Text
                        if (item.FieldType == "String")
                        {
                            if (item.Mode == 'E')
                            {
                                if (item.FieldID == "1BC31EAA1489F3BD") continue; //end field
                            }
                            Text = item.AsString();
                        }
                        else
                        {
                            while (item.Mode != 'E' || (item.Mode=='E' && item.FieldID != "1BC31EAA1489F3BD"))
                            {
                                item = sr.Read();
                                if (sr.EndFile) break;
                            }
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Parses mod text, finds the "clEventType" root object and applies it only when it has
        /// fields; the root is freed in finally whether or not applying throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (var sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem robj = sr.RootObject.ReadObject("clEventType");
                    try
                    {
                        if (robj != null && robj.Fields != null && robj.Fields.Count > 0)
                        {
                            LoadMod(robj);
                        }
                    }
                    catch (Exception exc)
                    {
                        throw exc;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Applies a mod on top of the current values: only fields present in the mod change, and
        /// list items are matched by their static object ID rather than by position.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            int hash_code = 0;
            long key_value, tmp_obj_id;
            ReadItem tmp_ri, tmp_ri2;
            {
                if (sr.Exists("ID"))
                {
                                // ID is replaced only when the mod carries one.
                                ID = sr.ReadInt64("ID");
                }
            }
            tmp_ri = sr.ReadObject("AbItems");
            if (tmp_ri != null)
            {
                foreach (KeyValuePair<string, ReadItem> VARIABLE in tmp_ri.Fields)
                {
                    key_value = 0;
                    // Entries without a StaticObjectID, or with 0, are ignored, so a mod can only
                    // target or add static items.
                    if (VARIABLE.Value.Exists("StaticObjectID")) key_value = VARIABLE.Value.ReadInt64("StaticObjectID");
                    if (key_value != 0)
                    {
                        clAbilityItem currObj = null;
                        // AbItems must be non-null here whenever the mod has an entry with a
                        // StaticObjectID, since it is searched directly.
                        foreach (clAbilityItem obj in AbItems)
                        {
                            if (obj != null && obj.Static_ObjectID == key_value)
                            {
                                currObj = obj;
                                break;
                            }
                        }
                        if (currObj != null)
                        {
                            currObj.LoadMod(VARIABLE.Value);
                        }
                        else
                        {
                            // An unmatched ID adds a new item built from the mod data, appended
                            // after the existing items.
                            if (sr.Exists("AbItems"))
                            {
                                currObj = new clAbilityItem();
                                currObj.LoadMod(VARIABLE.Value);
                                AbItems.Add(currObj);
                                if (VARIABLE.Value.Exists("StaticObjectID"))
                                {
                                    // The new item takes the mod's static ID and is registered in
                                    // both static tables, so later lookups by that ID, including
                                    // in later mods, find this instance.
                                    currObj.clAbilityItem_ObjectID = VARIABLE.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[currObj.clAbilityItem_ObjectID] = currObj;
                                    ClassCreator.AllStaticObjects[currObj.clAbilityItem_ObjectID] = currObj;
                                }
                            }
                        }
                    }
                }
            }
            {
                if (sr.Exists("Text"))
                {
                                Text = sr.ReadString("Text");
                }
            }
        }
        public override void InitMod(string data)
        {
            using (var sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem robj = sr.RootObject.ReadObject("clEventType");
                    try
                    {
                        if (robj != null && robj.Fields != null && robj.Fields.Count > 0)
                        {
                            InitMod(robj);
                        }
                    }
                    catch (Exception exc)
                    {
                        throw exc;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Like LoadMod but narrower: it only passes mod data to items already in AbItems with a
        /// matching static ID, never adds items and never touches ID or Text.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            int hash_code = 0;
            long key_value, tmp_obj_id;
            ReadItem tmp_ri, tmp_ri2;
            tmp_ri = sr.ReadObject("AbItems");
            if (tmp_ri != null)
            {
                foreach (KeyValuePair<string, ReadItem> VARIABLE in tmp_ri.Fields)
                {
                    key_value = 0;
                    if (VARIABLE.Value.Exists("StaticObjectID")) key_value = VARIABLE.Value.ReadInt64("StaticObjectID");
                    if (key_value != 0)
                    {
                        clAbilityItem currObj = null;
                        foreach (clAbilityItem obj in AbItems)
                        {
                            if (obj != null && obj.Static_ObjectID == key_value)
                            {
                                currObj = obj;
                                break;
                            }
                        }
                        if (currObj != null)
                        {
                            currObj.InitMod(VARIABLE.Value);
                        }
                    }
                }
            }
        }
        #endregion
        #endregion
        #region ========== SERIALIZE cs ==========
        #region =========== Serialize ===========
        /// <summary>
        /// An empty tag name falls back to "clEventType", the same default Deserialize uses, so
        /// both sides agree without a name.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clEventType";
            using (var sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clEventType";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // The class ID number is checked by Deserialize before any field is read.
            sw.WriteField("ClassID", 469252501828504808L);
            {
                sw.WriteField("ID", ID);
                
            }
            {
                if (AbItems != null)
                {
                    sw.WriteObject("AbItems");
                    sw.WriteField("Count", AbItems.Count);
                    for (int i = 0; i < AbItems.Count; i++)
                    {
                        if (AbItems[i] != null)
                        {
                            // Static items are written as a single ObjectID field and have no
                            // body.
                            if (AbItems[i].clAbilityItem_ObjectID != 0)
                            {
                                sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
                            }
                            else
                            {
                                // The hash is written for every non-static entry, while the body
                                // is written only on first sight in sw.ObjSet; Deserialize
                                // resolves repeats from its hash table. Null entries write nothing
                                // and come back as null.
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
            }
            {
                // ID and Text are always written, even when zero or empty, unlike Save.
                sw.WriteField("Text", Text);
                
            }
            sw.WriteEndObject(tag_name);
        }
        #endregion

        #region =========== Deserialize ===========
        /// <summary>
        /// Returns null when the data has no root or the tag is absent or empty; a present tag with
        /// a different class ID returns a new object with default fields.
        /// </summary>
        public static clEventType Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clEventType";
            using (var sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem robj = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (robj != null && robj.Fields != null && robj.Fields.Count > 0)
                        {
                            clEventType resObj = new clEventType();
                                long classID = robj.ReadInt64("ClassID");
                                // Fields are read only when ClassID matches the number Serialize
                                // writes.
                                if (classID == 469252501828504808L) resObj.Deserialize(robj, isStatic);
                            return resObj;
                        }
                    }
                    catch (Exception exc)
                    {
                        throw exc;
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
        /// AbItems is reset to an empty list first, so data without an AbItems object yields an
        /// empty list, not null.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            AbItems = new List<clAbilityItem>();
            if (sr != null)
            {
                int hash_code = 0;
                long key_value, tmp_obj_id;
                ReadItem tmp_ri, tmp_ri2;
                // With isStatic set, the stored static ID becomes this object's key and the object
                // is added to AllStaticObjects unless that ID is already taken, in which case the
                // first one registered stays.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    clEventType_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clEventType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clEventType_ObjectID)) ClassCreator.AllStaticObjects[clEventType_ObjectID] = this;
                }
				{
				    ID = sr.ReadInt64("ID");
				}
                tmp_ri = sr.ReadObject("AbItems");
                if (tmp_ri != null)
                {
                    int obj_count = tmp_ri.ReadInt32("Count");
                    // The list is pre-filled with Count nulls so missing or unresolved entries
                    // stay null at their index.
                    AbItems = new List<clAbilityItem>(new clAbilityItem[obj_count]);
                    for (int i = 0; i < obj_count; i++)
                    {
                        // A static reference to an ID not present in StaticObjects leaves the
                        // entry null.
                        if (tmp_ri.Exists("AbItems[" + i +"].ObjectID"))
                        {
                            tmp_obj_id = tmp_ri.ReadInt64("AbItems[" + i + "].ObjectID");
                            if (tmp_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(tmp_obj_id)) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[tmp_obj_id];
                        }
                        else if (tmp_ri.Exists("AbItems[" + i +"]") || tmp_ri.Exists("AbItems[" + i +"].Hash"))
                        {
                            hash_code = tmp_ri.ReadInt32("AbItems[" + i + "].Hash");
                            // A hash already in the reader's table means a repeat written without
                            // a body, so the stored instance is shared.
                            if (hash_code != 0 && tmp_ri.StringReader.Exists(hash_code))
                            {
                                AbItems[i] = (clAbilityItem)tmp_ri.StringReader.Objects[hash_code];
                            }
                            else
                            {
                                AbItems[i] = new clAbilityItem();
                                ReadItem sr_other = tmp_ri.ReadObject("AbItems[" + i + "]");
                                AbItems[i].Deserialize(sr_other, isStatic);
                                // The new item is registered under its hash only after its body is
                                // read, so later entries with the same hash reuse it.
                                if (hash_code != 0) tmp_ri.StringReader.Objects[hash_code] = AbItems[i];
                            }
                        }
                        
                    }
                }
                {
                    // Text is read unconditionally, as Serialize always writes it.
                    Text = sr.ReadString("Text");
                }
            }
        }
        #endregion
        #endregion
        #region ========== GEVENT classes and routines ==========
        #endregion

    }
}
