/*
 * Holds a reputation record: an ID, a list of ability items, and two tag IDs that resolve to
 * display strings through TagValues. The record persists in four formats: a positional binary
 * stream, a "version safe" binary stream where every field carries hash keys and an end offset, an
 * item stream through FileStringSaver/FileStringLoader, and a tagged string format through
 * GStringWriter/GStringReader that also backs mod merging. In every format an ability item is
 * written in one of three ways: as a static object ID looked up in ClassCreator.StaticObjects on
 * read, as a reference to an object already written to the same stream, or inline. Each reader
 * keeps its own object table so that shared items come back as one instance. Writer and reader of
 * each format must walk the fields in the same order: ID, AbItems, Name, Text.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    public class clReputation : BaseObject, ISerializeBin
    {
        /// <summary>
        /// Raised only by the parameterless constructor, so the static factories and
        /// Deserialize-created objects trigger it, while the copy constructor and Clone do not.
        /// </summary>
        public static Action<clReputation> OnObjectCreated;
        public override string EditorObjectName { get; set; }

        /// <summary>
        /// A nonzero clReputation_ObjectID marks this object as a registered static object;
        /// Deserialize sets it only when called with isStatic and the input has StaticObjectID.
        /// </summary>
        public override long Static_ObjectID { get { return clReputation_ObjectID; } }
        public long clReputation_ObjectID;

        /// <summary>
        /// Optional hook for the Name getter: it receives this object and the raw text looked up
        /// for Name_TagID, and its return value replaces that text.
        /// </summary>
        public DOnGetTagValue<clReputation> OnGetTag_Name = null;
        /// <summary>
        /// Key into TagValues for the Name property; this initializer is only a default, because
        /// every deserializer and the copy constructor overwrite it.
        /// </summary>
        public long Name_TagID = 3909834211805594732;

        /// <summary>
        /// Optional hook for the Text getter, used the same way as OnGetTag_Name but with
        /// Text_TagID.
        /// </summary>
        public DOnGetTagValue<clReputation> OnGetTag_Text = null;
        public long Text_TagID = 2774927105727668091;

        /// <summary>
        /// Shared by all instances and filled once by the static constructor;
        /// DeserializeFieldVersionSafe picks the reader for each field by the key strings found in
        /// the stream.
        /// </summary>
        static Dictionary<string, DReadclReputationField> ReadField =
            new Dictionary<string, DReadclReputationField>();
        /// <summary>
        /// Registers each of the four fields under two keys that point at the same delegate: one
        /// hashed from the numeric field identifier and size, one hashed from the field name and
        /// type text. A stream can then be matched by either key, and the name key serves as the
        /// fallback lookup.
        /// </summary>
        static clReputation()
        {
            DReadclReputationField readField;

            readField =
                (GBufferReader br, clReputation obj) =>
                {
                    obj.ID = br.ReadInt64();
                };
            ReadField[Utils.GetHash(3567536618255688389, 8)] = readField;
            ReadField[Utils.GetHash("ID", "long")] = readField;

            readField =
                (GBufferReader br, clReputation obj) =>
                {
                    // Mirrors the list loop in SerializeBinVersionSafe. A count of -1 restores a
                    // null list. Each element starts with an Int32 marker: -1 is a null entry, -2
                    // is followed by an Int64 static object ID, and any other value is an object
                    // hash. That hash either refers to an object already read from this buffer or
                    // is followed by a class name and that object's version-safe body.
                    int hashID = 0;
                    int count = 0;
                    count = br.ReadInt32();
                    if (count == (int)-1) obj.AbItems = null;
                    else
                    {
                        obj.AbItems = new List<clAbilityItem>();
                        for (int i = 0; i < count; i++)
                        {
                            hashID = br.ReadInt32();
                            if (hashID == (int)-1) obj.AbItems.Add(null);
                            else if (hashID == (int)-2)
                            {
                                long objID = br.ReadInt64();
                                // An ID of zero or one absent from StaticObjects still adds a null
                                // entry, so the list always ends up with exactly count elements.
                                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                    obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[objID]);
                                else obj.AbItems.Add(null);
                            }
                            else if (br.ContainReadObject(hashID))
                                obj.AbItems.Add((clAbilityItem)br.GetReadObject(hashID));
                            else
                            {
                                // When Create does not produce a clAbilityItem, the as-cast gives
                                // null, that null is added, and no body is read for it.
                                clAbilityItem item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                                if (item != null)
                                {
                                    // Registers the item under its hash before reading its body,
                                    // so a reference to the same hash inside that body, or later
                                    // in the stream, resolves to this same instance.
                                    br.AddToReadObject(hashID, item);
                                    item.DeserializeBinVersionSafe(br);
                                }
                                obj.AbItems.Add(item);
                            }
                        }
                    }
                };
            ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = readField;
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = readField;

            readField =
                (GBufferReader br, clReputation obj) =>
                {
                    obj.Name_TagID = br.ReadInt64();
                };
            ReadField[Utils.GetHash(3909834211805594732, 8)] = readField;
            ReadField[Utils.GetHash("Name", "long")] = readField;

            readField =
                (GBufferReader br, clReputation obj) =>
                {
                    obj.Text_TagID = br.ReadInt64();
                };
            ReadField[Utils.GetHash(2774927105727668091, 8)] = readField;
            ReadField[Utils.GetHash("Text", "long")] = readField;

        }

        /// <summary>
        /// Looks the text up by Name_TagID on every access, so changing the tag ID or the TagValues
        /// table changes the result at once; the hook, when set, gets the final say.
        /// </summary>
        public string Name
        {
            get
            {
                if (OnGetTag_Name == null)
                    return TagValues.GetValue(Name_TagID);
                else return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
            }
        }

        /// <summary>
        /// Resolved the same way as Name, from Text_TagID and OnGetTag_Text.
        /// </summary>
        public string Text
        {
            get
            {
                if (OnGetTag_Text == null)
                    return TagValues.GetValue(Text_TagID);
                else return OnGetTag_Text(this, TagValues.GetValue(Text_TagID));
            }
        }

        public clReputation()
        {
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        /// <summary>
        /// Always passes false to the base method, whatever goInDeep is, whereas
        /// GetAbilityFieldList passes the caller's value on.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~clReputation()
        {
        }

        /// <summary>
        /// Copies only ID and the list reference, so afterwards both objects share one AbItems list
        /// and see each other's changes; Name_TagID, Text_TagID and clReputation_ObjectID keep this
        /// object's values.
        /// </summary>
        public void CopyFrom(clReputation obj)
        {
            if (obj == null) return;
            ID = obj.ID;
            AbItems = obj.AbItems;
        }

        /// <summary>
        /// Builds a copy with a fresh ID from Uin.NewUIN. Items whose Static_ObjectID is a key in
        /// StaticObjects are shared by reference; every other item is deep-copied through the
        /// clAbilityItem copy constructor. Null entries and a null list carry over as null, and
        /// both tag IDs are copied. A null source leaves the new object with its field defaults.
        /// </summary>
        public clReputation(clReputation obj)
        {
            if (obj == null) return;
            ID = Uin.NewUIN;
            if (obj.AbItems != null)
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else AbItems.Add(null);
                }
            }
            else AbItems = null;
            Name_TagID = obj.Name_TagID;
            Text_TagID = obj.Text_TagID;
        }
        public override void Clear()
        {
            base.Clear();
        }
        /// <summary>
        /// Goes through the copy constructor, so the clone gets a new ID rather than this object's
        /// ID.
        /// </summary>
        public clReputation Clone()
        {
            return new clReputation(this);
        }

        public override void SerializeToBinFile(String fileName)
        {
            // Writes the uncompressed positional format; DeserializeFromBinFile reads it back,
            // while files written by the Zip variant need DeserializeFromBinFileZip.
            System.IO.File.WriteAllBytes(fileName, this.SerializeBin());
        }
        public override void SerializeToBinFileZip(String fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }
        /// <summary>
        /// Serializes into a fresh writer per call, so each call starts with empty saved-object
        /// tracking and writes every shared item in full once.
        /// </summary>
        public override byte[] SerializeBin()
        {
            byte[] result;
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                result = bw.ToArray();
            }
            return result;
        }
        public override byte[] SerializeBinZip()
        {
            byte[] result;
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                result = Utils.CompressData(bw.ToArray());
            }
            return result;

        }
        /// <summary>
        /// Positional layout: class name, Int64 ID, Int32 item count (or -1 for a null list), one
        /// entry per item, then the Name and Text tag IDs. Example: [null, item with static ID 5,
        /// unsaved item with hash h] becomes -1; -2 then 5; h then the item's own SerializeBin
        /// output. A second occurrence of h later in the same writer writes only h.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clReputation");
            bw.Write(ID);
            if (AbItems == null) bw.Write((int)-1);
            else
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null) bw.Write((int)-1);
                    else if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = AbItems[i].HashID;
                        bw.Write(hash);
                        // Records the hash before recursing, so an item reached again through its
                        // own nested data is written as a bare hash and the recursion stops.
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            AbItems[i].SerializeBin(bw);
                        }
                    }
                }
            }
            bw.Write(Name_TagID);
            bw.Write(Text_TagID);
        }

        public override void SerializeToBinFileVersionSafe(String fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(String fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
        }
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Version-safe layout: class name, a field count, then per field the two key strings, an
        /// Int32 end offset and the value. The count written here must equal the number of field
        /// blocks that follow, because the reader loops exactly that many times.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clReputation");
            bw.Write(4); // count properties

            bw.Write(Utils.GetHash(3567536618255688389, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            // Writes a placeholder, writes the value, then returns to the placeholder and
            // overwrites it with the position just after the value before going back to the end.
            // The stored number is the absolute offset where the next field begins, which lets a
            // reader skip a field it does not know.
            int savePos1 = bw.Position;
            bw.Write(savePos1);
            bw.Write(ID);
            int savePos2 = bw.Position;
            bw.Position = savePos1;
            bw.Write(savePos2);
            bw.Position = savePos2;
            bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            savePos1 = bw.Position;
            bw.Write(savePos1);
            if (AbItems == null) bw.Write((int)-1);
            else
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null) bw.Write((int)-1);
                    else if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = AbItems[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            // Nested items use their own version-safe encoding, and the AbItems
                            // reader in ReadField reads them back with DeserializeBinVersionSafe
                            // after reading their class name.
                            AbItems[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // The AbItems end offset is patched only after the whole list, including any inline
            // nested items, has been written, so skipping this field skips those items too.
            savePos2 = bw.Position;
            bw.Position = savePos1;
            bw.Write(savePos2);
            bw.Position = savePos2;
            bw.Write(Utils.GetHash(3909834211805594732, 8));
            bw.Write(Utils.GetHash("Name", "long"));
            savePos1 = bw.Position;
            bw.Write(savePos1);
            bw.Write(Name_TagID);
            savePos2 = bw.Position;
            bw.Position = savePos1;
            bw.Write(savePos2);
            bw.Position = savePos2;
            bw.Write(Utils.GetHash(2774927105727668091, 8));
            bw.Write(Utils.GetHash("Text", "long"));
            savePos1 = bw.Position;
            bw.Write(savePos1);
            bw.Write(Text_TagID);
            savePos2 = bw.Position;
            bw.Position = savePos1;
            bw.Write(savePos2);
            bw.Position = savePos2;
        }

        public override void DeserializeFromBinFile(String fileName)
        {
            // A missing file leaves the object unchanged and raises no error.
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }
        public override void DeserializeFromBinFileZip(String fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Consumes the leading class name that SerializeBin(GBufferWriter) writes and does not
        /// check it; DeserializeBin(GBufferReader) expects that name to be read already, which is
        /// also how nested items are read after ClassCreator.Create.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            byte[] unData = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(unData))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads strictly in the order SerializeBin wrote, with no keys or offsets, so any change
        /// to either method's field order shifts every later value.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int hashID = 0;
            int count = 0;
            ID = br.ReadInt64();
            count = br.ReadInt32();
            // A new list always replaces the current one, and entries are decoded with the same
            // marker rules as the version-safe reader, except that nested bodies use
            // DeserializeBin.
            if (count == (int)-1) AbItems = null;
            else
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < count; i++)
                {
                    hashID = br.ReadInt32();
                    if (hashID == (int)-1) AbItems.Add(null);
                    else if (hashID == (int)-2)
                    {
                        long objID = br.ReadInt64();
                        if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                            AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[objID]);
                        else AbItems.Add(null);
                    }
                    else if (br.ContainReadObject(hashID))
                        AbItems.Add((clAbilityItem)br.GetReadObject(hashID));
                    else
                    {
                        clAbilityItem item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (item != null)
                        {
                            // Registered before its body is read so that references back to this
                            // hash inside the body resolve to this instance.
                            br.AddToReadObject(hashID, item);
                            item.DeserializeBin(br);
                        }
                        AbItems.Add(item);
                    }
                }
            }
            Name_TagID = br.ReadInt64();
            Text_TagID = br.ReadInt64();
        }

        /// <summary>
        /// Skips the class name and creates the object through the parameterless constructor, so
        /// OnObjectCreated fires before any field is read.
        /// </summary>
        public static clReputation DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static clReputation DeserializeObject(GBufferReader br)
        {
            clReputation result = new clReputation();
            result.DeserializeBin(br);
            return result;
        }

        /// <summary>
        /// Reads the field count and then that many field blocks. The first exception stops the
        /// loop, is reported through Error.AddError, and makes the method return false; fields read
        /// before the failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception E)
            {
                result = false;
                Error.AddError(E.Message, "");
            }
            return result;
        }

        private delegate void DReadclReputationField(GBufferReader br, clReputation obj);
        /// <summary>
        /// Tries the key hashed from the identifier first, then the name key, and only if both fail
        /// jumps to the stored end offset. A matched reader ignores savePos and must consume
        /// exactly the bytes its field occupies, or every following field is misread.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int savePos = br.ReadInt32();
            if (ReadField.ContainsKey(hashID))
                ReadField[hashID](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clReputation." + hashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashName))
                    ReadField[hashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clReputation." + hashName + " not found. Goto next field.", "");
                    // savePos is an absolute offset in the writer's buffer, so the jump lands on
                    // the next field only when the reader walks the same byte array from its
                    // start, as the byte[] and Zip entry points here do.
                    br.Position = savePos;
                }
            }
        }

        public override void DeserializeFromBinFileVersionSafeZip(String fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        public override void DeserializeFromBinFileVersionSafe(String fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// The success flag from DeserializeBinVersionSafe(GBufferReader) is dropped here; failures
        /// show up only in Error.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] unData = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(unData))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// The object is created before reading, so a failed read still returns an instance that
        /// holds whatever fields were read.
        /// </summary>
        public static clReputation DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static clReputation DeserializeObjectVersionSafe(GBufferReader br)
        {
            clReputation result = new clReputation();
            result.DeserializeBinVersionSafe(br);
            return result;
        }

        /// <summary>
        /// Counts the items Save will write, so the progress maximum matches the work. Example: ID
        /// set, a list of two nulls, and both tag IDs set gives 1 start + 1 ID + 1 list header + 1
        /// count + 2 nulls + 1 list end + 1 Name + 1 Text + 1 object end = 10, which equals the ten
        /// FSItems Save writes.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (ID != 0) pc.IncMax(1);
            if (AbItems != null)
            {
                pc.IncMax(1);
                pc.IncMax(1); // size
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            // An item first seen here adds its own count through its CalcMaxSize;
                            // later occurrences add 1, just as Save writes one hash-only item for
                            // them.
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
                pc.IncMax(1); // end
            }
            if (Name_TagID != 0) pc.IncMax(1);
            if (Text_TagID != 0) pc.IncMax(1);
            pc.MaxValue++;
        }

        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // Fills in the progress maximum before any writing starts, so a saver that reports
            // progress has its total ready from the first item.
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The object's hash is its GetHashCode cast to uint and written as decimal text,
                // which is the form Load parses back with uint.TryParse.
                Save(fs, "clReputation", "67428580189F5142", ((uint)this.GetHashCode()).ToString(), "");
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clReputation", "67428580189F5142", ((uint)this.GetHashCode()).ToString(), "");
            }
        }
        /// <summary>
        /// Writes an 'O' header, a 'P' item for each nonzero scalar, the list block, and a closing
        /// 'E'. Zero fields are omitted, so Load leaves them as they were. Nested items are saved
        /// with an empty objID and therefore get the short header without ClassID.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            FSItem item;
            if (objID != "")
                fs.Write(item = new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "67428580189F5142", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(item = new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            if (ID != 0)
                fs.Write(item = new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
            if (AbItems != null)
            {
                fs.Write(item = new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
                fs.Write(item = new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            fs.Write(item = new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = (AbItems[i].clAbilityItem_ObjectID).ToString() });
                        }
                        else
                        {
                            // fs.ObjSet is keyed by GetHashCode, so an item's full body is written
                            // once per saver and later occurrences carry only the hash, which Load
                            // resolves through sr.Objects.
                            if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(item = new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        // Null entries are written as a 'P' item with value "null"; Load finds no
                        // static ID or hash on it and leaves the presized slot null.
                        fs.Write(item = new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(item = new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }
            if (Name_TagID != 0)
                fs.Write(item = new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "364285801D57846C", Value = Name_TagID.ToString() });
            if (Text_TagID != 0)
                fs.Write(item = new FSItem('P') { Name = "Text", FieldType = "Long", FieldID = "268285801E801F7B", Value = Text_TagID.ToString() });
            fs.Write(item = new FSItem('E') { Name = objName, FieldID = objID });
        }

        public override void Load(String fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                byte[] data = System.IO.File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(data, prg))
                {
                    Load(fs);
                }
            }
        }
        public override void LoadStr(String fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }
        /// <summary>
        /// Reads items until an 'E' at this level or the end of the stream and dispatches on
        /// FieldID. Items with unknown FieldIDs are read and ignored, and fields absent from the
        /// stream keep their current values.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read(); if (item.Mode == 'E') return;
                switch (item.FieldID)
                {
                    case "31826FA7165422C5": // ID
                        // A field with the expected type is read directly; if its type differs,
                        // the reader skips forward to this field's 'E' so that the next field
                        // starts in step.
                        if (((FSItem)item).FieldType == "Long")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "31826FA7165422C5"))
                            {
                                ID = ((FSItem)item).AsLong();
                            }
                        }
                        else if (item.Mode != 'E' || item.FieldID != "31826FA7165422C5")
                        {
                            do item = sr.Read(); while ((item.Mode != 'E' || item.FieldID != "31826FA7165422C5") && !sr.EndFile);
                        }
                        break;
                    case "1759FEC925AAF072": // AbItems
                        if (((FSItem)item).ListType == "List" && ((FSItem)item).FieldType == "Class" && ((FSItem)item).ClassID == "3B59FE6DC544EA69")
                        {
                            // The item after the list header is the Count item; when its value
                            // does not parse, TryParse leaves 0 and the list is rebuilt empty.
                            item = sr.Read();
                            int Count;
                            int.TryParse(item.Value, out Count);
                            // Presized with nulls so that each entry can be stored by index; slots
                            // the stream never fills stay null.
                            AbItems = new List<clAbilityItem>(new clAbilityItem[Count]);
                            for (int i = 0; i < Count; i++)
                            {
                                item = sr.Read();
                                // An early list end stops the loop; the check after the list then
                                // sees that 'E' and does not read past it.
                                if (item.Mode == 'E' && item.FieldID == "1759FEC925AAF072") break;
                                {
                                    long objID = 0;
                                    uint objHash = 0;
                                    clAbilityItem obj = null;
                                    // Resolves each entry in order: a known static ID first, then
                                    // a hash already loaded from this stream, and otherwise, for
                                    // an 'O' item only, a new clAbilityItem. The new item is
                                    // registered under its hash before its Load, so references
                                    // inside it and later hash-only entries resolve to the same
                                    // instance.
                                    if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out objID);
                                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) obj = (clAbilityItem)ClassCreator.StaticObjects[objID];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out objHash);
                                        if (objHash != 0 && sr.Exists(objHash)) obj = (clAbilityItem)sr.Objects[objHash];
                                        else
                                        {
                                            if (item.Mode != 'P')
                                            {
                                                obj = new clAbilityItem();
                                                if (objHash != 0) sr.Objects[objHash] = obj;
                                                obj.Load(sr);
                                            }
                                        }
                                    }
                                    AbItems[i] = obj;
                                }
                            }
                        }
                        // Reads forward to the list's own 'E' when the loop stopped elsewhere, for
                        // example on a type mismatch, so the outer loop continues with the next
                        // field.
                        if (item.Mode != 'E' || item.FieldID != "1759FEC925AAF072")
                        {
                            do item = sr.Read(); while ((item.Mode != 'E' || item.FieldID != "1759FEC925AAF072") && !sr.EndFile);
                        }
                        break;
                    case "364285801D57846C": // Name
                        if (((FSItem)item).FieldType == "Long")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "364285801D57846C"))
                            {
                                Name_TagID = ((FSItem)item).AsLong();
                            }
                        }
                        else if (item.Mode != 'E' || item.FieldID != "364285801D57846C")
                        {
                            do item = sr.Read(); while ((item.Mode != 'E' || item.FieldID != "364285801D57846C") && !sr.EndFile);
                        }
                        break;
                    case "268285801E801F7B": // Text
                        if (((FSItem)item).FieldType == "Long")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "268285801E801F7B"))
                            {
                                Text_TagID = ((FSItem)item).AsLong();
                            }
                        }
                        else if (item.Mode != 'E' || item.FieldID != "268285801E801F7B")
                        {
                            do item = sr.Read(); while ((item.Mode != 'E' || item.FieldID != "268285801E801F7B") && !sr.EndFile);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Parses the text, applies the "clReputation" object only when it has at least one field,
        /// and always frees the root in finally, even when applying throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject("clReputation");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            LoadMod(item);
                        }
                    }
                    catch (Exception E) { throw E; }
                    finally { sr.RootObject.Free(); }
                }
            }
        }

        /// <summary>
        /// Merges rather than replaces: ID, Name and Text change only when present. Each list entry
        /// with a nonzero StaticObjectID updates the existing item that has that Static_ObjectID.
        /// If no item matches and the input has an "AbItems" field, a new item is appended and
        /// registered in both StaticObjects and AllStaticObjects. Entries without a StaticObjectID
        /// are ignored.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            ReadItem items = null;

            if (sr.Exists("ID"))
            {
                ID = sr.ReadInt64("ID");
            }

            items = sr.ReadObject("AbItems");
            if (items != null)
            {
                foreach (KeyValuePair<string, ReadItem> objInfo in items.Fields)
                {
                    long objID2 = 0;
                    if (((ReadItem)objInfo.Value).Exists("StaticObjectID")) objID2 = ((ReadItem)objInfo.Value).ReadInt64("StaticObjectID");
                    if (objID2 != 0)
                    {
                        clAbilityItem ObjClass = null;
                        // AbItems must not be null here.
                        foreach (clAbilityItem ObjClassTmp in AbItems)
                        {
                            if (ObjClassTmp != null && ObjClassTmp.Static_ObjectID == objID2)
                            { ObjClass = ObjClassTmp; break; }
                        }
                        if (ObjClass != null)
                        {
                            ObjClass.LoadMod(((ReadItem)objInfo.Value));
                        }
                        else
                        {
                            if (sr.Exists("AbItems"))
                            {
                                ObjClass = new clAbilityItem();
                                ObjClass.LoadMod(((ReadItem)objInfo.Value));
                                AbItems.Add(ObjClass);
                                if (((ReadItem)objInfo.Value).Exists("StaticObjectID"))
                                {
                                    ObjClass.clAbilityItem_ObjectID = ((ReadItem)objInfo.Value).ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[ObjClass.clAbilityItem_ObjectID] = ObjClass;
                                    ClassCreator.AllStaticObjects[ObjClass.clAbilityItem_ObjectID] = ObjClass;
                                }
                            }
                        }
                    }
                }
            }

            if (sr.Exists("Name"))
            {
                Name_TagID = sr.ReadInt64("Name");
            }
            if (sr.Exists("Text"))
            {
                Text_TagID = sr.ReadInt64("Text");
            }
        }

        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but applies InitMod to the found object.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject("clReputation");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            InitMod(item);
                        }
                    }
                    catch (Exception E) { throw E; }
                    finally { sr.RootObject.Free(); }
                }
            }
        }

        /// <summary>
        /// Only forwards InitMod to existing items matched by static ID; it adds no items and
        /// changes no scalar fields.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            ReadItem items = null;

            items = sr.ReadObject("AbItems");
            if (items != null)
            {
                foreach (KeyValuePair<string, ReadItem> objInfo in items.Fields)
                {
                    long objID2 = 0;
                    if (((ReadItem)objInfo.Value).Exists("StaticObjectID")) objID2 = ((ReadItem)objInfo.Value).ReadInt64("StaticObjectID");
                    if (objID2 != 0)
                    {
                        clAbilityItem ObjClass = null;
                        foreach (clAbilityItem ObjClassTmp in AbItems)
                        {
                            if (ObjClassTmp != null && ObjClassTmp.Static_ObjectID == objID2)
                            { ObjClass = ObjClassTmp; break; }
                        }
                        if (ObjClass != null)
                        {
                            ObjClass.InitMod(((ReadItem)objInfo.Value));
                        }
                    }
                }
            }
        }

        public override String Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clReputation";
            using (GStringWriter gw = new GStringWriter())
            {
                Serialize(gw, tag_name);
                return gw.ToString();
            }
        }
        /// <summary>
        /// Unlike Save, ID, Name and Text are written even when zero. The ClassID field lets
        /// Deserialize confirm the type. Static items are written as an ObjectID field; other items
        /// are written as a Hash field, followed by the inline body the first time a writer meets
        /// that hash. Null entries write nothing, so Deserialize leaves them null in its presized
        /// list.
        /// </summary>
        public override void Serialize(GStringWriter sw, String tag_name)
        {
            if (tag_name == "") tag_name = "clReputation";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 7440656319584883010);
            sw.WriteField("ID", ID);
            if (AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            sw.WriteField("AbItems[" + i + "].ObjectID", (AbItems[i].clAbilityItem_ObjectID));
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
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Text", Text_TagID);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when there is no root or the named object has no fields. When ClassID does
        /// not match, it returns a new object that still holds its defaults, not null.
        /// </summary>
        public static clReputation Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clReputation";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            clReputation result = new clReputation();
                            long cid = item.ReadInt64("ClassID");
                            if (cid == 7440656319584883010) result.Deserialize(item, isStatic);
                            return result;
                        }
                    }
                    catch (Exception E) { throw E; }
                    finally { sr.RootObject.Free(); }
                }
            }
            return null;
        }

        /// <summary>
        /// AbItems is reset to an empty list before anything else, even when sr is null. The object
        /// registers itself in AllStaticObjects only when isStatic is set, the input has
        /// StaticObjectID, and that key is not yet taken, so the first object registered under an
        /// ID keeps the slot.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            AbItems = new List<clAbilityItem>();
            if (sr != null)
            {
                int hash = 0;
                long objID = 0;
                ReadItem item = null;
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    clReputation_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clReputation_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clReputation_ObjectID))
                        ClassCreator.AllStaticObjects[clReputation_ObjectID] = this;
                }
                ID = sr.ReadInt64("ID");
                item = sr.ReadObject("AbItems");
                if (item != null)
                {
                    int Count = item.ReadInt32("Count");
                    AbItems = new List<clAbilityItem>(new clAbilityItem[Count]);
                    for (int i = 0; i < Count; i++)
                    {
                        // A static ID that is zero or absent from StaticObjects leaves the slot
                        // null.
                        if (item.Exists("AbItems[" + i + "].ObjectID"))
                        {
                            objID = item.ReadInt64("AbItems[" + i + "].ObjectID");
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[objID];
                        }
                        else if (item.Exists("AbItems[" + i + "]") || item.Exists("AbItems[" + i + "].Hash"))
                        {
                            // A nonzero hash already present in the StringReader's table reuses
                            // that object; otherwise a new item is read from the nested object and
                            // stored under the hash, so later entries with the same hash share it.
                            hash = item.ReadInt32("AbItems[" + i + "].Hash");
                            if (hash != 0 && ((ReadItem)item).StringReader.Exists(hash))
                            {
                                AbItems[i] = (clAbilityItem)((ReadItem)item).StringReader.Objects[hash];
                            }
                            else
                            {
                                AbItems[i] = new clAbilityItem();
                                ReadItem item2 = item.ReadObject("AbItems[" + i + "]");
                                AbItems[i].Deserialize(item2, isStatic);
                                if (hash != 0) ((ReadItem)item).StringReader.Objects[hash] = AbItems[i];
                            }
                        }
                    }
                }
                // Read without an Exists check, unlike LoadMod, so these two fields are always
                // overwritten from whatever ReadInt64 returns.
                Name_TagID = sr.ReadInt64("Name");
                Text_TagID = sr.ReadInt64("Text");
            }
        }
    }
}
