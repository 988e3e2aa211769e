/*
 * Stores an object type record made of an ID, a list of clAbilityItem entries and a name, and
 * converts it to and from four forms: a positional binary stream, a tagged binary stream that
 * tolerates changed fields, an FSItem record stream with progress counting, and a string tree of
 * named fields. In every form, an ability item with a nonzero static ID is written only as that ID
 * and is looked up again on reading through ClassCreator's static tables. Other items are written
 * in full the first time they appear and by a key after that, so an instance used more than once
 * is rebuilt as one shared instance. The static ReadField table maps field keys to reader
 * delegates for the tagged binary form. LoadMod and InitMod patch an existing object from string
 * data instead of rebuilding it. The copy constructor makes a deep copy that still shares the
 * static items.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
namespace LogicEngine
{
    /// <summary>
    /// ID, AbItems and HashID are used below but not declared in this class, so they come from the
    /// inherited BaseObject chain.
    /// </summary>
    public class clLogObjectType : BaseObject, ISerializeBin
    {
        /// <summary>
        /// Hook called by the parameterless constructor for each new instance, including those
        /// built by DeserializeObject, DeserializeObjectVersionSafe and the static Deserialize. The
        /// copy constructor does not chain to it, so clones do not raise it.
        /// </summary>
        public static Action<clLogObjectType> OnObjectCreated;
        public override string EditorObjectName { get; set; }
   
        /// <summary>
        /// Set by Deserialize when isStatic is true and the input has a StaticObjectID.
        /// Static_ObjectID returns this value.
        /// </summary>
        public long clLogObjectType_ObjectID;

        public override long Static_ObjectID { get { return clLogObjectType_ObjectID; } }
        /// <summary>
        /// Maps a field key string to the delegate that reads that field's value in the tagged
        /// format. DeserializeFieldVersionSafe looks fields up here.
        /// </summary>
        private static Dictionary<string, DReadclLogObjectTypeField> ReadField;

        /// <summary>
        /// Reads one field's value from the reader's current position and assigns it to the target
        /// object.
        /// </summary>
        private delegate void DReadclLogObjectTypeField(GBufferReader br, clLogObjectType obj);

        /// <summary>
        /// Registers each field reader twice: once under the hash of the numeric pair and once
        /// under the hash of name and type. SerializeBinVersionSafe writes both keys for every
        /// field, so a match on either key finds the same reader.
        /// </summary>
        static clLogObjectType()
        {
            ReadField = new Dictionary<string, DReadclLogObjectTypeField>();
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)] = (br, obj) =>
            {
                obj.ID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = (br, obj) =>
            {
                int objectType = 0;
                int objCount = 0;
                // A count of -1 stands for a null list, as opposed to an empty list with count 0.
                objCount = br.ReadInt32();
                if (objCount == -1)
                    obj.AbItems = null;
                else
                {
                    obj.AbItems = new List<clAbilityItem>();
                    for (int i = 0; i < objCount; i++)
                    {

                        // Element marker. -1 means a null element. -2 means a static reference
                        // followed by a long ID. Any other value is the writer's HashID key for an
                        // object that is either already read or follows in full.
                        objectType = br.ReadInt32();
                        if (objectType == -1)
                            obj.AbItems.Add(null);
                        else if (objectType == -2)
                        {
                            long id = br.ReadInt64();
                            // A zero ID, or an ID not registered in StaticObjects, yields a null
                            // element rather than an error.
                            if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[id]);
                            else
                                obj.AbItems.Add((clAbilityItem)null);
                        }
                            
                        else if (br.ContainReadObject(objectType))
                            obj.AbItems.Add((clAbilityItem)br.GetReadObject(objectType));
                        else
                        {
                            // First time this key is seen: the class name string is read and
                            // passed to ClassCreator.Create. If the result is null or is not a
                            // clAbilityItem, null is added to the list.
                            clAbilityItem o = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (o != null)
                            {
                                // The object is registered under its key before its body is read.
                                // References to the same key inside the nested data then resolve
                                // to this instance instead of building a second one.
                                br.AddToReadObject(objectType, o);
                                // Reads the nested item in the tagged format, matching
                                // SerializeBinVersionSafe, which writes nested items with their
                                // own tagged serializer.
                                o.DeserializeBinVersionSafe(br);
                            }
                            obj.AbItems.Add(o);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash("Name", "string")] = ReadField[Utils.GetHash(6614578742054603043, 4)] = (br, obj) =>
            {
                obj.Name = br.ReadString();
            };
        }

        /// <summary>
        /// Starts empty. Save treats an empty name as absent and writes no record for it.
        /// </summary>
        public string Name = "";

        public clLogObjectType()
        {
            // Raised before any field is deserialized, so a handler sees default values.
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // Always passes false for goInDeep, whatever the caller asked for.
            base.GetFieldList(list, false);
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            // Unlike GetFieldList, this forwards the caller's goInDeep flag unchanged.
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~clLogObjectType()
        {

        }

        /// <summary>
        /// Shallow copy. ID and Name are copied, and AbItems takes the same list reference, so
        /// later changes to that list show in both objects. A null argument leaves this object
        /// unchanged.
        /// </summary>
        public void CopyFrom(clLogObjectType obj)
        {
            if (obj == null) return;
            this.ID = obj.ID;
            this.AbItems = obj.AbItems;	// Типы способностей, влияющие на объект
            this.Name = obj.Name;	// Наименование
        }

        /// <summary>
        /// Deep copy with a new ID from Uin.NewUIN instead of the source's ID. With a null argument
        /// the object keeps its default values.
        /// </summary>
        public clLogObjectType(clLogObjectType obj)
        {
            if (obj == null) return;
            this.ID = Uin.NewUIN;
            if (obj.AbItems != null)	// Типы способностей, влияющие на объект
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // для способностей атрибуты только клонируем если не статические
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            // Registered static items are added by reference, so the clone and the
                            // source point at the same instance.
                            AbItems.Add(obj.AbItems[i]); 
                        }
                        else
                        {
                            // Each non-static item gets a new instance built by clAbilityItem's
                            // copy constructor.
                            AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else
                        AbItems.Add(null);
                }
            }
            else
                AbItems = null;
            // Strings are immutable, so sharing the reference is enough here.
            this.Name = obj.Name;	// Наименование
        }

        public override void Clear()
        {
            // Only Name is reset in this class; anything else is left to base.Clear.
            Name = "";  // Наименование
            base.Clear();
        }

        public clLogObjectType Clone()
        {
            // Returns a deep copy with a new ID; see the copy constructor for how static items are
            // kept shared.
            return new clLogObjectType(this);
        }

        public override void SerializeToBinFile(string fileName)
        {
            // Overwrites any existing file. The Zip variant writes the compressed form of the same
            // bytes.
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        public override byte[] SerializeBin()
        {
            // The writer is disposed after ToArray has copied out its contents.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Positional format: class name, ID, the AbItems list, then Name, with no field keys or
        /// lengths. DeserializeBin must read in exactly this order.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // Type tag. DeserializeBin(byte[]) and DeserializeObject(byte[]) skip it. A containing
            // list's reader passes it to ClassCreator.Create.
            bw.Write("clLogObjectType");

            bw.Write(ID);

            // -1 marks a null list, distinct from an empty list, which writes a count of 0.
            if (AbItems == null)
                bw.Write((int)-1);
            else
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null)
                    {
                        bw.Write((int)-1);
                    }
                    else if (AbItems[i].Static_ObjectID != 0)
                    {
                        // Items with a nonzero static ID are written as marker -2 plus that ID
                        // only, and the reader resolves them through ClassCreator.StaticObjects.
                        bw.Write((int)-2);
                        bw.Write((long)AbItems[i].Static_ObjectID);
                    }
                    else
                    {

                        // HashID is the key for shared references. For example, if one item sits
                        // at indexes 0 and 2, index 0 writes the key and the full body, index 1
                        // writes its own data, and index 2 writes the key alone.
                        int id = AbItems[i].HashID;
                        bw.Write(id);
                        // The key is recorded before the nested write, so a reference back to the
                        // same object from inside it is written as a key only.
                        if (bw.ContainSavedObject(id)) continue;
                        else bw.AddToSaveObject(id);
                        AbItems[i].SerializeBin(bw);
                    }
                }
            }
            // Name is the last value, so DeserializeBin reads it after the whole list, including
            // any nested bodies.
            bw.Write(Name);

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
        /// Tagged format. After the class name and an int, each field is written as two key
        /// strings, an end-position slot and the value, so a reader can skip any field it does not
        /// know.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clLogObjectType");
            // DeserializeBinVersionSafe reads this int as the number of fields that follow, and
            // three fields are written below.
            bw.Write((int)3); // major version   начиная с версии 2 идет контроль и добавление/удаление необходимых полей
            // Primary key, the same hash registered in ReadField. DeserializeFieldVersionSafe
            // tries it before the name key.
            bw.Write(Utils.GetHash(3567536618255688389, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            // Placeholder for the position just past this field's value; it is overwritten once
            // the value has been written.
            int seekPosition = bw.Position;
            bw.Write((int)seekPosition);
            bw.Write(ID);
            int currPosition = bw.Position;
            // Seeks back to patch the slot with the end position, then returns to the end. For
            // example, a slot at offset 40 whose value ends at offset 52 ends up holding 52, and a
            // reader that does not know the field jumps straight there.
            bw.Position = seekPosition;
            bw.Write((int)currPosition);
            bw.Position = currPosition;
            // Same key, slot and patch sequence as for ID, now for the list.
            bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            seekPosition = bw.Position;
            bw.Write((int)seekPosition);
            if (AbItems == null)
                bw.Write((int)-1);
            else
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null)
                    {
                        bw.Write((int)-1);
                    }
                    else if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write((long)AbItems[i].Static_ObjectID);
                    }
                    else
                    {

                        int id = AbItems[i].HashID;
                        bw.Write(id);
                        if (bw.ContainSavedObject(id)) continue;
                        else bw.AddToSaveObject(id);
                        // Nested items are also written in the tagged format, matching the
                        // ReadField reader, which calls DeserializeBinVersionSafe on them.
                        AbItems[i].SerializeBinVersionSafe(bw);
                    }
                }
            }
            // The slot covers the whole list, including nested objects, so a reader can skip the
            // entire list with one seek.
            currPosition = bw.Position;
            bw.Position = seekPosition;
            bw.Write((int)currPosition);
            bw.Position = currPosition;
            // Last field, written with the same pattern; nothing follows it in this object.
            bw.Write(Utils.GetHash(6614578742054603043, 4));
            bw.Write(Utils.GetHash("Name", "string"));
            seekPosition = bw.Position;
            bw.Write((int)seekPosition);
            bw.Write(Name);
            currPosition = bw.Position;
            bw.Position = seekPosition;
            bw.Write((int)currPosition);
            bw.Position = currPosition;
        }
        /// <summary>
        /// A missing file is ignored and leaves the object as it was.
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
                // The whole file is decompressed first, then read exactly as the uncompressed
                // form.
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Skips the leading class-name string written by SerializeBin before reading the body.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            byte[] originalData = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(originalData, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Expects the reader to sit just past the class name. Mirrors SerializeBin step for step
        /// and uses the same -1, -2 and key markers as the AbItems reader in ReadField.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int objectType = 0;
            int objCount = 0;
            ID = br.ReadInt64();
            objCount = br.ReadInt32();
            if (objCount == -1)
                AbItems = null;
            else
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < objCount; i++)
                {

                    objectType = br.ReadInt32();
                    if (objectType == -1)
                        AbItems.Add(null);
                    else if (objectType == -2)
                    {
                        long id = br.ReadInt64();
                        // A zero ID, or one not found in StaticObjects, yields a null element.
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[id]);
                        else
                            AbItems.Add((clAbilityItem)null);
                    }
                    else if (br.ContainReadObject(objectType))
                        AbItems.Add((clAbilityItem)br.GetReadObject(objectType));
                    else
                    {
                        // First time this key is seen: the item is built from the class name that
                        // precedes its body. A null or non-clAbilityItem result adds null.
                        clAbilityItem o = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (o != null)
                        {
                            // Registered before reading, so a nested back-reference to the same
                            // key returns this instance.
                            br.AddToReadObject(objectType, o);
                            // Nested items use the positional format, matching SerializeBin.
                            o.DeserializeBin(br);
                        }
                        AbItems.Add(o);
                    }
                }
            }
            Name = br.ReadString();
        }
        /// <summary>
        /// Builds the object through the parameterless constructor, so OnObjectCreated is raised
        /// before any field is read.
        /// </summary>
        public static clLogObjectType DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static clLogObjectType DeserializeObject(GBufferReader br)
        {
            clLogObjectType obj = new clLogObjectType();
            obj.DeserializeBin(br);
            return obj;
        }
        /// <summary>
        /// Reads the field count, then one tagged field per iteration. Any exception stops reading,
        /// is logged through Error.AddError and makes the result false. Fields read before the
        /// failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int fieldsCount = br.ReadInt32();
                for (int i = 0; i < fieldsCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                result = false;
                Error.AddError(ex.Message);
            }
            return result;
        }
        /// <summary>
        /// Each field starts with a primary key, a name key and an end position. The primary key is
        /// tried first; if it is missing, a message is logged and the name key is tried. If neither
        /// matches, the reader seeks to the stored end position so the next field starts at the
        /// right place.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string id = br.ReadString();
            string name = br.ReadString();
            // This is the end position patched in by the writer, not the field's start.
            int startSeek = br.ReadInt32();
            if (ReadField.ContainsKey(id))
                ReadField[id](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clLogObjectType." + name + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(name))
                    ReadField[name](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clLogObjectType." + name + " not found. Goto next field.");
                    br.Position = startSeek;
                }
            }
        }
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // Unlike DeserializeBinVersionSafeZip, this passes the decompressed bytes straight
                // to the byte-array overload, which skips the class name itself.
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
        /// Skips the class-name string, then reads the field count and the tagged fields.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] originalData = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(originalData, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Returns a new object even if reading fails partway; the failure is only logged.
        /// </summary>
        public static clLogObjectType DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static clLogObjectType DeserializeObjectVersionSafe(GBufferReader br)
        {
            clLogObjectType obj = new clLogObjectType();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        /// <summary>
        /// Adds one progress step for each FSItem record that Save writes: header and end, ID when
        /// nonzero, and for a list its header, Count, each element and end, plus Name when not
        /// empty. For example, a nonzero ID, two static items and Name "A" give 1 + 1 + 2 + 2 + 1 +
        /// 1 + 1 = 9.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue += 1;
            if (ID != 0) pc.IncMax(1);
            if (AbItems != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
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
                            // An item already seen in this pass counts as one reference record.
                            // Only its first appearance recurses, just as Save writes it in full
                            // only once.
                            if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax(1);
                        }
                    }
                    else
                        pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (Name != "") pc.IncMax(1);
            pc.MaxValue += 1;
        }

        /// <summary>
        /// Counts the progress total first, so the progress object has its maximum before writing
        /// starts. Records are built in memory and written to the file at the end.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "clLogObjectType", "37CB971AA803A673", ((uint)GetHashCode()).ToString());
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            // Same records as Save, but the FileStringSaver is given the file name and writes
            // there itself.
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clLogObjectType", "37CB971AA803A673", ((uint)GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// Writes an 'O' header, 'P' records for set fields, nested records for AbItems and a
        /// closing 'E' record. A nonempty objID gives a full class header with ClassID; nested
        /// calls pass an empty objID and get a header with name, key and hash only.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // сигнатура объекта
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "37CB971AA803A673", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            // Поле ID

            if (ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });


            // Поле Типы способностей, влияющие на объект
            if (AbItems != null)
            {
                // List header. Load checks its FieldID, ListType, FieldType and ClassID before it
                // reads any elements.
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
                // The Count record follows the header directly, and Load reads it as the next
                // record.
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = (AbItems.Count).ToString() });
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            // Static items are written as a reference that carries only the
                            // StaticID.
                            fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
                        }
                        else
                        {
                            // A non-static item is written in full under its hash the first time
                            // and as a hash-only 'P' record after that. Load tells the two apart
                            // by the record mode.
                            if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        // Null elements still write a record, so element records stay aligned with
                        // Count.
                        fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
                    }
                }
                // List end record. Load consumes it so the object-level loop does not stop on it.
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }


            // Поле Наименование
            if (!String.IsNullOrEmpty(Name))
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "String", FieldID = "5BCBB4520303C923", Value = Name.ToString() });

            // Closing record. Load of this object stops at the first 'E' record it reads.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            // A missing file is ignored.
            if (!File.Exists(fileName)) return;
            byte[] data = File.ReadAllBytes(fileName);
            using (FileStringLoader fs = new FileStringLoader(data, prg))
            {
                Load(fs);
            }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (!File.Exists(fileName)) return;
            using (FileStringLoader fs = new FileStringLoader(fileName, prg))
            {
                Load(fs);
            }
        }
        /// <summary>
        /// Reads records until an 'E' record or the end of input and dispatches on FieldID. Records
        /// whose FieldID matches no case are passed over one at a time.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem curr = sr.Read();
                // The first 'E' seen at this level ends the object, so each nested read must
                // consume its own end record.
                if (curr.Mode == 'E') break;
                switch (curr.FieldID)
                {
                    case "31826FA7165422C5":// поле ID
                        // On a type mismatch, records are read and discarded up to an end record
                        // with this field's FieldID or the end of input.
                        if (curr.FieldType != "Long")
                        {
                            if (curr.Mode != 'E' || (curr.Mode == 'E' && curr.FieldID != "31826FA7165422C5"))
                            {
                                while (true)
                                {
                                    curr = sr.Read();
                                    if ((curr.Mode == 'E' && curr.FieldID == "31826FA7165422C5") || sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        ID = curr.AsLong();
                        break;
                    case "1759FEC925AAF072":// поле Типы способностей, влияющие на объект
                        // The list is read only when its header matches the list type, field type
                        // and class written by Save. Otherwise its records are skipped the same
                        // way as for a mismatched ID.
                        if (!(curr.ListType == "List" && curr.FieldType == "Class" && curr.ClassID == "3B59FE6DC544EA69"))
                        {
                            if (curr.Mode != 'E' || (curr.Mode == 'E' && curr.FieldID != "1759FEC925AAF072"))
                            {
                                while (true)
                                {
                                    curr = sr.Read();
                                    if ((curr.Mode == 'E' && curr.FieldID == "1759FEC925AAF072") || sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        // The record after the list header holds the element count. An unparsable
                        // value leaves count at 0.
                        FSItem objCount = sr.Read();
                        int count = 0; int.TryParse(objCount.Value, out count);
                        // Pre-filled with count nulls so each element is stored by index. Elements
                        // that resolve to nothing stay null.
                        AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                        for(int i = 0; i < count; i++)
                        {
                            objCount = sr.Read();
                            // An early list end stops reading, and the remaining slots stay null.
                            if(objCount.Mode == 'E' && objCount.FieldID ==  "1759FEC925AAF072")
                            {
                                break;
                            }

                            long staticid = 0;
                            uint objHash = 0;
                            clAbilityItem newObj = null;

                            if (!string.IsNullOrEmpty(objCount.StaticID) &&  objCount.StaticID != "0")
                                long.TryParse(objCount.StaticID, out staticid);

                            // A static reference is looked up in ClassCreator.StaticObjects. An
                            // unknown ID falls through to the hash check.
                            if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid))
                            {
                                newObj = (clAbilityItem)ClassCreator.StaticObjects[staticid];
                            }
                            else
                            {

                                if (!string.IsNullOrEmpty(objCount.Hash) && objCount.Hash != "0")
                                    uint.TryParse(objCount.Hash, out objHash);

                                // A hash already registered in this loader returns the shared
                                // instance.
                                if (objHash != 0 && sr.Exists(objHash))
                                {
                                    newObj = (clAbilityItem)sr.Objects[objHash];
                                }
                                else
                                {
                                    // Only a non-'P' record, the 'O' header of a full object,
                                    // creates a new item. A 'P' record that resolved to nothing,
                                    // such as a "null" value, leaves the slot null.
                                    if (objCount.Mode != 'P')
                                    {
                                        newObj = new clAbilityItem();
                                        // Registered under its hash before loading, so later
                                        // hash-only records for the same item, or references from
                                        // inside it, get this instance.
                                        if (objHash != 0) sr.Objects[objHash] = newObj;
                                        newObj.Load(sr);
                                    }
                                }
                            }
                            AbItems[i] = newObj;
                        }
                        
                        // Consumes records up to this list's end record unless the last record
                        // read was that record. For example, with Count 0 the last record is the
                        // Count record, so this loop reads on to the list's 'E'. Without it, the
                        // object-level loop would stop on that 'E' and never reach Name.
                        if (objCount.Mode != 'E' || (objCount.Mode == 'E' && objCount.FieldID != "1759FEC925AAF072"))
                        {
                            while (true)
                            {
                                objCount = sr.Read();
                                if ((objCount.Mode == 'E' && objCount.FieldID == "1759FEC925AAF072") || sr.EndFile) break;
                            }
                        }
                        break;
                    case "5BCBB4520303C923":// поле Наименование
                        if (curr.FieldType != "String")
                        {
                            if (curr.Mode != 'E' || (curr.Mode == 'E' && curr.FieldID != "5BCBB4520303C923"))
                            {
                                while (true)
                                {
                                    curr = sr.Read();
                                    if ((curr.Mode == 'E' && curr.FieldID == "5BCBB4520303C923") || sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        Name = curr.AsString();
                        break;
                }
            }
        }

        /// <summary>
        /// Parses the text and applies only the root object named clLogObjectType, and only when it
        /// has fields. RootObject.Free runs in the finally block, so it also runs when LoadMod
        /// throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {

                    ReadItem myObj = sr.RootObject.ReadObject("clLogObjectType");
                    try
                    {
                        if (myObj != null)
                        {
                            if (myObj.Fields != null && myObj.Fields.Count > 0)
                            {
                                LoadMod(myObj);
                            }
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
        /// Patch semantics: only fields present in the input overwrite current values. A missing ID
        /// or Name is left unchanged, and list entries are merged by static ID instead of replacing
        /// the list.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            ReadItem readObjs = null;

            if (sr.Exists("ID"))  // Поле ID
            {
                ID = sr.ReadInt64("ID");
            }

                
            readObjs = sr.ReadObject("AbItems"); // Поле Типы способностей, влияющие на объект
            if (readObjs != null)
            {
                foreach(KeyValuePair<string, ReadItem> p in readObjs.Fields)
                {
                    long staticID = 0;
                    if (p.Value.Exists("StaticObjectID")) staticID = p.Value.ReadInt64("StaticObjectID");
                    // Entries without a nonzero StaticObjectID are ignored.
                    if(staticID != 0)
                    {
                        clAbilityItem readAItem = null;
                        // Assumes AbItems is not null.
                        foreach (clAbilityItem ai in AbItems)  // Типы способностей, влияющие на объект
                        {
                            if (ai != null && ai.Static_ObjectID == staticID)
                            {
                                readAItem = ai; break;
                            }
                        }
                        // если нашли на загружаем данные
                        if (readAItem != null)
                        {
                            // The matched item is changed in place. When it is the instance held
                            // in ClassCreator.StaticObjects, every holder of that instance sees
                            // the change.
                            readAItem.LoadMod(p.Value);
                        }
                        else// если не нашли то создаем новый и добавляем в список
                        {
                            if (sr.Exists("AbItems"))
                            {
                                // An unmatched entry becomes a new item appended to the list and
                                // stored in both static tables under its StaticObjectID, so later
                                // lookups by that ID find it.
                                readAItem = new clAbilityItem();
                                readAItem.LoadMod(p.Value);
                                AbItems.Add(readAItem);
                                if (p.Value.Exists("StaticObjectID"))
                                {
                                    readAItem.clAbilityItem_ObjectID = p.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[readAItem.clAbilityItem_ObjectID] = readAItem;
                                    ClassCreator.AllStaticObjects[readAItem.clAbilityItem_ObjectID] = readAItem;
                                }
                            }
                        }
                    }
                }
            }

            if (sr.Exists("Name"))  // Поле Наименование
            {
                Name = sr.ReadString("Name");
            }
        }

        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but it applies InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {

                    ReadItem myObj = sr.RootObject.ReadObject("clLogObjectType");
                    try
                    {
                        if (myObj != null)
                        {
                            if (myObj.Fields != null && myObj.Fields.Count > 0)
                            {
                                InitMod(myObj);
                            }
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
        /// Unlike LoadMod, this touches only existing list items matched by static ID, through
        /// their own InitMod. ID and Name are not read, and nothing is added.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            ReadItem readObjs = null;

            readObjs = sr.ReadObject("AbItems"); // Поле Типы способностей, влияющие на объект
            if (readObjs != null)
            {
                foreach (KeyValuePair<string, ReadItem> p in readObjs.Fields)
                {
                    long staticID = 0;
                    if (p.Value.Exists("StaticObjectID")) staticID = p.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        clAbilityItem readAItem = null;
                        foreach (clAbilityItem ai in AbItems)  // Типы способностей, влияющие на объект
                        {
                            if (ai != null && ai.Static_ObjectID == staticID)
                            {
                                readAItem = ai; break;
                            }
                        }
                        // если нашли на загружаем данные
                        if (readAItem != null)
                        {
                            readAItem.InitMod(p.Value);
                        }
                    }
                }
            }
        }



        public override string Serialize(string tag_name)
        {
            // An empty tag_name falls back to the class name.
            if (tag_name == "") tag_name = "clLogObjectType";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes ClassID 0, ID, the AbItems block and Name. The static Deserialize fills fields
        /// only when it reads ClassID 0.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clLogObjectType";
            // A null writer is replaced by a new one, whose output is not returned to the caller.
            if (sw == null) sw = new GStringWriter();

            sw.WriteObject(tag_name);

            sw.WriteField("ClassID", (int)0);

            // Поле ID
            sw.WriteField("ID", ID);

            // Поле Типы способностей, влияющие на объект
            if (AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", (int)AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    // Null elements write no field. Deserialize leaves their slot null because it
                    // pre-fills the list.
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            // Static items write only an .ObjectID field.
                            sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
                        }
                        else
                        {
                            // Non-static items always write a .Hash field. The nested object
                            // follows only the first time this writer sees that hash, so
                            // Deserialize can reuse the instance for later indexes.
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

            // Поле Наименование
            sw.WriteField("Name", Name);

            sw.WriteEndObject(tag_name);

        }

        /// <summary>
        /// Returns null when the text has no root or no non-empty object under tag_name. An object
        /// whose ClassID is not 0 comes back freshly constructed, without its fields read.
        /// </summary>
        public static clLogObjectType Deserialize(string data, string tag_name, bool isStatic = false)
        {

            if (tag_name == "") tag_name = "clLogObjectType";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {

                    ReadItem myObj = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (myObj != null)
                        {
                            if (myObj.Fields != null && myObj.Fields.Count > 0)
                            {
                                clLogObjectType obj = new clLogObjectType();
                                long cid = myObj.ReadInt64("ClassID");
                                if (cid == 0)
                                    obj.Deserialize(myObj, isStatic);
                                return obj;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        // Freed in finally, so it is also released when the object is returned
                        // from inside the try block.
                        sr.RootObject.Free();
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// AbItems is replaced by an empty list first, so a null input gives an empty list rather
        /// than keeping the old items.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            AbItems = new List<clAbilityItem>();
            if (sr != null)
            {
                int objHash = 0;
                long objOID = 0;
                ReadItem readObjs = null;

                // With isStatic set, the first instance to claim a StaticObjectID stays in
                // AllStaticObjects; later ones do not replace it.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    clLogObjectType_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clLogObjectType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clLogObjectType_ObjectID))
                        ClassCreator.AllStaticObjects[clLogObjectType_ObjectID] = this;
                }


                ID = sr.ReadInt64("ID");


                readObjs = sr.ReadObject("AbItems"); // Поле Типы способностей, влияющие на объект
                if (readObjs != null)
                {
                    int count = readObjs.ReadInt32("Count");
                    // Pre-filled with nulls so unresolved or null elements keep their index.
                    AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                    for (int i = 0; i < count; i++)
                    {
                        if (readObjs.Exists("AbItems[" + i + "].ObjectID"))
                        {
                            objOID = readObjs.ReadInt64("AbItems[" + i + "].ObjectID");
                            // An unknown static ID leaves the slot null.
                            if (objOID != 0 && ClassCreator.StaticObjects.ContainsKey(objOID))
                                AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[objOID];
                        }
                        else if (readObjs.Exists("AbItems[" + i + "]") || readObjs.Exists("AbItems[" + i + "].Hash"))
                        {


                            objHash = readObjs.ReadInt32("AbItems[" + i + "].Hash");
                            // A hash already registered on the shared StringReader returns the
                            // same instance for every index that refers to it.
                            if (objHash != 0 && readObjs.StringReader.Exists(objHash))
                            {
                                AbItems[i] = (clAbilityItem)readObjs.StringReader.Objects[objHash];
                            }
                            else
                            {
                                AbItems[i] = new clAbilityItem();
                                ReadItem nextItem = readObjs.ReadObject("AbItems[" + i + "]");
                                AbItems[i].Deserialize(nextItem, isStatic);
                                // Registered after the nested object is read, under the stored
                                // hash, so later indexes with that hash reuse it.
                                if (objHash != 0) readObjs.StringReader.Objects[objHash] = AbItems[i];
                            }
                        }
                    }
                }

                // Name is read last, after the list; its order in the input does not matter
                // because fields are looked up by name.
                Name = sr.ReadString("Name");
            }
        }
    }
}
