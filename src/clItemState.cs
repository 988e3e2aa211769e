/*
 * Holds an item state made of an ID, a list of ability items and a tag id that resolves its Name,
 * and moves it through several formats: a fixed-order binary stream, a binary stream of keyed
 * field blocks, a progress-aware item stream, mod overlays and a named-field text format. In the
 * binary, item-stream and text formats, items with a nonzero static id are written as that id and
 * resolved through ClassCreator.StaticObjects on read. Other items are written in full the first
 * time a stream meets them and by reference afterwards, so shared items come back as one instance.
 * Each reader must stay in step with its writer's order and markers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
namespace LogicEngine
{
    public class clItemState : BaseObject, ISerializeBin
    {
        /// <summary>
        /// Static hook that the parameterless constructor calls with each new instance, including
        /// those built by the DeserializeObject factories and Deserialize(string); the copy
        /// constructor does not call it.
        /// </summary>
        public static Action<clItemState> OnObjectCreated;

        /// <summary>
        /// Static id reported by Static_ObjectID; in the code shown it is assigned only by
        /// Deserialize when isStatic is set and the data carries StaticObjectID, and otherwise
        /// stays zero.
        /// </summary>
        public long clItemState_ObjectID;


        /// <summary>
        /// Optional hook for Name: when set, it receives this object and the raw value from
        /// TagValues, and its return value replaces that value.
        /// </summary>
        public DOnGetTagValue<clItemState> OnGetTag_Name = null;
        /// <summary>
        /// Tag key read by Name; every serializer below writes it and every loader can overwrite
        /// it, so Name follows whatever tag id was loaded.
        /// </summary>
        public long Name_TagID = 36742973447263294L;

        #region Property

        public override string EditorObjectName
        {
            get;
            set;
        }
        public override long Static_ObjectID
        {
            get
            {
                return clItemState_ObjectID;
            }
        }
        /// <summary>
        /// Resolved through TagValues on each get rather than cached, so a change to Name_TagID or
        /// to the hook shows up on the next read.
        /// </summary>
        public string Name        {
            get
            {

                if (OnGetTag_Name == null)
                    return TagValues.GetValue(Name_TagID);
                else
                    return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
            }
        }
        #endregion

        #region DeserializeFields
        private delegate void DReadclItemStateField(GBufferReader br, clItemState obj);
        /// <summary>
        /// Maps field keys from the version-safe stream to field readers; each field is registered
        /// under both its numeric hash and its name/type hash, so DeserializeFieldVersionSafe can
        /// fall back to the second key when the first is unknown.
        /// </summary>
        private static Dictionary<string, DReadclItemStateField> ReadField = new Dictionary<string, DReadclItemStateField>();

        /// <summary>
        /// Runs once before the class is first used, so the table is filled before any version-safe
        /// read.
        /// </summary>
        static clItemState()
        {
            DReadclItemStateField readID = (br, obj) => { obj.ID = br.ReadInt64(); };
            ReadField[Utils.GetHash(3567536618255688389L, 8L)] = readID;
            ReadField[Utils.GetHash("ID", "long")] = readID;

            // List layout: a count of -1 means a null list; otherwise each element starts with an
            // int where -1 is null, -2 is followed by a long static id, and any other value is a
            // per-stream object id.
            DReadclItemStateField readAbItems = (br, obj) =>
            {
                int c_id = 0; int count = 0;
                count = br.ReadInt32();
                if (count == -1)
                    obj.AbItems = null;
                else
                {
                    obj.AbItems = new List<clAbilityItem>();
                    for (int i = 0; i < count; i++)
                    {
                        c_id = br.ReadInt32();
                        if (c_id == -1)
                            obj.AbItems.Add(null);
                        else if (c_id == -2)
                        {
                            long static_id = br.ReadInt64();
                            // A zero id, or one not registered in ClassCreator.StaticObjects,
                            // yields a null element instead of an error.
                            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_id]);
                            else
                                obj.AbItems.Add(null);
                        }
                        else
                        {
                            // An id this reader has already seen refers to an object written
                            // earlier in the same stream, so that instance is reused and shared
                            // items stay shared.
                            if (br.ContainReadObject(c_id))
                                obj.AbItems.Add((clAbilityItem)br.GetReadObject(c_id));
                            else
                            {
                                // A first occurrence carries its class name, so ClassCreator
                                // builds the concrete type; it is registered under its id before
                                // its own fields are read, so later references to it inside the
                                // stream resolve to this instance.
                                clAbilityItem AbItems_item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                                if (AbItems_item != null)
                                {
                                    br.AddToReadObject(c_id, AbItems_item);
                                    AbItems_item.DeserializeBinVersionSafe(br);
                                }
                                obj.AbItems.Add(AbItems_item);
                            }
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = readAbItems;
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = readAbItems;

            // Name is stored as the raw tag id, not as the resolved text.
            DReadclItemStateField readName = (br, obj) => { obj.Name_TagID = br.ReadInt64(); };
            ReadField[Utils.GetHash(36742973447263294L, 8L)] = readName;
            ReadField[Utils.GetHash("Name", "long")] = readName;
        }
        #endregion
        /// <summary>
        /// Default construction announces each instance through OnObjectCreated when a handler is
        /// attached.
        /// </summary>
        public clItemState()
            : base()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);

        }

        /// <summary>
        /// Forwards with goInDeep forced to false, whereas GetAbilityFieldList passes the caller's
        /// value through.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }
        ~clItemState()
        {

        }

        /// <summary>
        /// Copies only ID and the AbItems reference, so afterwards both objects share one list
        /// instance; Name_TagID is left unchanged.
        /// </summary>
        public void CopyFrom(clItemState obj)
        {
            if (obj == null) return;
            this.ID = obj.ID;

            this.AbItems = obj.AbItems;
        }

        /// <summary>
        /// Gives the copy a fresh ID from Uin.NewUIN and its own list, and does not raise
        /// OnObjectCreated; a null source leaves every field at its default.
        /// </summary>
        public clItemState(clItemState obj)
        {
            if (obj == null) return;
            this.ID = Uin.NewUIN;

            if (obj.AbItems != null)
            {
                this.AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // Items registered in ClassCreator.StaticObjects are shared by reference,
                        // other items are copied through clAbilityItem's copy constructor, and
                        // null slots stay null, so the copy keeps the source's order and count.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            this.AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else
                        this.AbItems.Add(null);
                }
            }
            else
                this.AbItems = null;
            this.Name_TagID = obj.Name_TagID;
        }

        public override void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// Deep copy through the copy constructor, so the clone gets its own ID and list.
        /// </summary>
        public clItemState Clone()
        {
            return new clItemState(this);
        }


        #region BinSerializeFixSize + Compress All

        /// <summary>
        /// The Zip variants run the same bytes through Utils.CompressData and are read back by the
        /// matching Zip deserializers, which decompress first.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        public override byte[] SerializeBin()
        {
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
        /// Field order (class name, ID, AbItems, Name_TagID) must match DeserializeBin exactly,
        /// because this format carries no field keys; the byte-array readers skip the leading class
        /// name.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clItemState");
            bw.Write(ID);
            if (AbItems == null)
                bw.Write((int)-1);
            else
            {
                bw.Write((int)AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    // Element encoding matches the readers: -1 for null, -2 plus Static_ObjectID
                    // for static items, otherwise HashID; the item body follows only the first
                    // time this writer sees that HashID, so an item listed twice is written once.
                    if (AbItems[i] == null)
                        bw.Write((int)-1);
                    else if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write((long)AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int HashID = AbItems[i].HashID;
                        bw.Write(HashID);
                        if (!bw.ContainSavedObject(HashID))
                        {
                            bw.AddToSaveObject(HashID);
                            // The reader expects a class name string before this body and creates
                            // the item from it with ClassCreator.Create.
                            AbItems[i].SerializeBin(bw);
                        }
                    }
                }
            }
            bw.Write(Name_TagID);
        }
        #endregion

        #region BinVersionSafe + Compress All

        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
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
        /// Layout: class name, field count, then for each field its numeric hash, its name/type
        /// hash, an int holding the absolute position where the field ends, and the value.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clItemState");
            // Must equal the number of field blocks written below, because
            // DeserializeBinVersionSafe reads exactly this many blocks.
            bw.Write(3);

            bw.Write(Utils.GetHash(3567536618255688389L, 8L));
            bw.Write(Utils.GetHash("ID", "long"));
            // The end position is unknown until the value is written, so a placeholder is written
            // and later overwritten; for example, a placeholder at 40 with the value ending at 52
            // leaves 52 stored at 40, and writing resumes at 52.
            int posBlockSize = bw.Position;
            bw.Write(posBlockSize);
            bw.Write(ID);
            int posBlockSizeEnd = bw.Position;
            bw.Position = posBlockSize;
            bw.Write(posBlockSizeEnd);
            bw.Position = posBlockSizeEnd;

            bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            posBlockSize = bw.Position;
            bw.Write(posBlockSize);
            // Same element encoding as SerializeBin, except that nested items are written in the
            // version-safe form that readAbItems reads back.
            if (AbItems == null)
                bw.Write((int)-1);
            else
            {
                bw.Write((int)AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null)
                        bw.Write((int)-1);
                    else if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write((long)AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int HashID = AbItems[i].HashID;
                        bw.Write(HashID);
                        if (!bw.ContainSavedObject(HashID))
                        {
                            bw.AddToSaveObject(HashID);
                            AbItems[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // The back-patched end covers the nested item bodies too, so a reader that does not
            // know this field can jump past the whole list.
            posBlockSizeEnd = bw.Position;
            bw.Position = posBlockSize;
            bw.Write(posBlockSizeEnd);
            bw.Position = posBlockSizeEnd;

            bw.Write(Utils.GetHash(36742973447263294L, 8L));
            bw.Write(Utils.GetHash("Name", "long"));
            posBlockSize = bw.Position;
            bw.Write(posBlockSize);
            bw.Write(Name_TagID);
            posBlockSizeEnd = bw.Position;
            bw.Position = posBlockSize;
            bw.Write(posBlockSizeEnd);
            bw.Position = posBlockSizeEnd;

        }
        #endregion

        #region BinDeserialize + Compress All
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
        /// Skips the leading class name without checking it, then reads the fields in SerializeBin
        /// order.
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
            byte[] data_unzip = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data_unzip, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Must stay in step with SerializeBin; an added field has to go into the same place in
        /// both methods.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int d_id = 0, c_id = 0;
            ID = br.ReadInt64();

            c_id = br.ReadInt32();
            if (c_id == -1)
                AbItems = null;
            else
            {
                AbItems = new List<clAbilityItem>();
                // Here c_id holds the element count and d_id each element's marker; the cases
                // match readAbItems, except that nested items use the fixed-order reader.
                for (int i = 0; i < c_id; i++)
                {
                    d_id = br.ReadInt32();
                    if (d_id == -1)
                        AbItems.Add(null);
                    else if (d_id == -2)
                    {
                        long static_id = br.ReadInt64();
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                            AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_id]);
                        else
                            AbItems.Add(null);

                    }
                    else
                    {

                        if (br.ContainReadObject(d_id))
                            AbItems.Add((clAbilityItem)br.GetReadObject(d_id));
                        else
                        {
                            clAbilityItem AbItems_item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (AbItems_item != null)
                            {
                                br.AddToReadObject(d_id, AbItems_item);
                                AbItems_item.DeserializeBin(br);
                            }
                            AbItems.Add(AbItems_item);
                        }
                    }
                }
            }
            Name_TagID = br.ReadInt64();
        }
        /// <summary>
        /// Builds a fresh instance, which raises OnObjectCreated, and fills it; the byte overload
        /// skips the class name first.
        /// </summary>
        public static clItemState DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static clItemState DeserializeObject(GBufferReader br)
        {
            clItemState obj = new clItemState();
            obj.DeserializeBin(br);
            return obj;
        }
        #endregion

        #region BinDeserializeVersionSafe + Compress All
        /// <summary>
        /// The caller must already have consumed the class name. Any exception ends the read, is
        /// logged through Error.AddError and makes the result false, and the fields read up to that
        /// point stay in place.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool rez = true;
            try
            {
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                rez = false;
                Error.AddError(ex.Message, "");
            }
            return rez;
        }
        /// <summary>
        /// Tries the numeric hash key first and then the name/type key; a field that neither key
        /// knows is logged and skipped by jumping to its stored end position, so the fields that
        /// are known still load.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string HashID = br.ReadString();
            string HashName = br.ReadString();
            int posBlockEnd = br.ReadInt32();
            if (ReadField.ContainsKey(HashID))
                ReadField[HashID](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clItemState." + HashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(HashName))
                    ReadField[HashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clItemState." + HashName + " not found. Goto next field.", "");
                    // Only this branch uses posBlockEnd; a known field is consumed by its reader,
                    // which ends at the block end as long as writer and reader agree.
                    br.Position = posBlockEnd;
                }
            }
        }
        /// <summary>
        /// Missing files are ignored without an error, as in the other file loaders.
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
        /// These entry points return nothing, so a failed read shows only through the messages
        /// logged in Error.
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
            byte[] data_unzip = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data_unzip, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public static clItemState DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static clItemState DeserializeObjectVersionSafe(GBufferReader br)
        {
            clItemState obj = new clItemState();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        #endregion


        #region Utils
        /// <summary>
        /// Counts the items Save will write so that progress has a total: one for the opening item,
        /// one each for a nonzero ID and Name, two for the list header and Count, one per static,
        /// repeated or null element, a recursive count for each first-seen inline element, and one
        /// each for the list end and the closing item. For example, two null elements with nonzero
        /// ID and Name give 1+1+2+2+1+1+1 = 9.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;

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
                            // pc.ObjSet tracks items the way fs.ObjSet does in Save, so a repeated
                            // inline item counts as one reference item and not as a second full
                            // body.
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

            if (Name_TagID != 0) pc.IncMax(1);

            pc.MaxValue++;
        }
        #endregion

        #region SaveLoad
        /// <summary>
        /// Builds the whole item stream in memory and writes the file once, whereas SaveStr hands
        /// the file name to FileStringSaver; both compute the progress total first when a
        /// ProgressCalc is given.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] result = null;
            using (FileStringSaver fss = new FileStringSaver(prg))
            {
                Save(fss, "clItemState", "7182898A2580A7CA", ((uint)this.GetHashCode()).ToString(), "");
                result = fss.ToArray();
            }
            File.WriteAllBytes(fileName, result);
        }
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fss = new FileStringSaver(fileName, prg))
            {
                Save(fss, "clItemState", "7182898A2580A7CA", ((uint)this.GetHashCode()).ToString(), "");
            }
        }
        /// <summary>
        /// Writes an opening 'O' item, one 'P' item per nonzero scalar, the list block, and a
        /// closing 'E' item with the same FieldID; an empty objID, as passed for nested list items,
        /// leaves the class and field ids out of the opening item.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "7182898A2580A7CA", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            // A zero ID or Name_TagID is not written, so Load leaves that field at its current
            // value.
            if (ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });

            if (AbItems != null)
            {
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
                // Static items are written as their clAbilityItem_ObjectID, first-seen inline
                // items as full nested objects keyed by hash, repeats as a hash-only 'P' item, and
                // null slots as Value "null".
                for (int i = 0; i < AbItems.Count; i++)
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
                    }
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }

            if (Name_TagID != 0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "0082898A2850D43E", Value = Name_TagID.ToString() });

            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fss = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(fss);
                }
            }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fss = new FileStringLoader(fileName, prg))
                {
                    Load(fss);
                }
            }
        }
        /// <summary>
        /// Reads items until a closing 'E' item or end of input and dispatches on FieldID; items
        /// whose FieldID matches no case are passed over one by one.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem it1 = sr.Read();
                if (it1.Mode == 'E') return;
                switch (it1.FieldID)
                {
                    case "31826FA7165422C5"://ID
                        // On a type mismatch, reads forward to an 'E' item carrying this field's
                        // id, or to end of input, and assigns nothing.
                        if (!(it1.FieldType == "Long" && (it1.Mode != 'E' || it1.Mode == 'E' && it1.FieldID != "31826FA7165422C5")))
                        {
                            while (!(it1.Mode == 'E' && it1.FieldID == "31826FA7165422C5") && !sr.EndFile) it1 = sr.Read();
                            break;
                        }
                        ID = it1.AsLong();
                        break;
                    case "1759FEC925AAF072": //AbItems 
                        if (!((it1.ListType == "List" && it1.FieldType == "Class" && it1.ClassID == "3B59FE6DC544EA69") && (it1.Mode != 'E' || it1.Mode == 'E' && it1.FieldID != "1759FEC925AAF072")))
                        {
                            while (!(it1.Mode == 'E' && it1.FieldID == "1759FEC925AAF072") && !sr.EndFile) it1 = sr.Read();
                            break;
                        }
                        // The item after the list header is the Count, and a value that does not
                        // parse gives zero; the list is pre-filled with nulls so that unresolved
                        // slots stay null.
                        it1 = sr.Read();
                        int.TryParse(it1.Value, out int countAbItems);
                        AbItems = new List<clAbilityItem>(new clAbilityItem[countAbItems]);
                        for (int i = 0; i < countAbItems; i++)
                        {
                            it1 = sr.Read();
                            // An early list end stops the loop and leaves the remaining slots
                            // null.
                            if (it1.Mode == 'E' && it1.FieldID == "1759FEC925AAF072") break;
                            long static_id = 0;
                            uint hashCode = 0;
                            clAbilityItem item_AbItems = null;
                            if (!string.IsNullOrEmpty(it1.StaticID) && it1.StaticID != "0") long.TryParse(it1.StaticID, out static_id);
                            // Resolution order: registered static id, then an object already
                            // loaded under the same hash, then a nested 'O' object loaded in
                            // place; a 'P' item matching none of these, such as a null slot,
                            // leaves null.
                            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                item_AbItems = (clAbilityItem)ClassCreator.StaticObjects[static_id];
                            else
                            {
                                if (!string.IsNullOrEmpty(it1.Hash) && it1.Hash != "0") uint.TryParse(it1.Hash, out hashCode);
                                if (hashCode != 0 && sr.Exists(hashCode))
                                    item_AbItems = (clAbilityItem)sr.Objects[hashCode];
                                else
                                {
                                    if (it1.Mode != 'P')
                                    {
                                        item_AbItems = new clAbilityItem();
                                        // Registered before loading, so references to the same
                                        // hash inside or after this object resolve to this
                                        // instance.
                                        if (hashCode != 0) sr.Objects[hashCode] = item_AbItems;
                                        item_AbItems.Load(sr);
                                    }
                                }
                            }
                            AbItems[i] = item_AbItems;
                        }
                        // When the loop ends on an element instead of the list end, items are read
                        // up to the list's 'E' item so the outer loop resumes after the list. For
                        // example, with a saved list of [static 5, null], Count is 2, slot 0
                        // resolves id 5 if it is registered, slot 1 stays null, and the 'E' that
                        // follows is consumed here.
                        if (!(it1.Mode == 'E' && it1.FieldID == "1759FEC925AAF072")) while (!(it1.Mode == 'E' && it1.FieldID == "1759FEC925AAF072") && !sr.EndFile) it1 = sr.Read();
                        break;
                    case "0082898A2850D43E"://Name
                        if (!(it1.FieldType == "Long" && (it1.Mode != 'E' || it1.Mode == 'E' && it1.FieldID != "0082898A2850D43E")))
                        {
                            while (!(it1.Mode == 'E' && it1.FieldID == "0082898A2850D43E") && !sr.EndFile) it1 = sr.Read();
                            break;
                        }
                        Name_TagID = it1.AsLong();
                        break;
                }
            }
        }
        #endregion

        #region Mod
        /// <summary>
        /// Parses the mod text, applies the "clItemState" object only when it has fields, and frees
        /// the root object in finally whether or not LoadMod throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem roItem_ = sr.RootObject.ReadObject("clItemState");
                    try
                    {
                        if (roItem_ != null && roItem_.Fields != null && roItem_.Fields.Count > 0)
                        {
                            LoadMod(roItem_);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {//need finaly else return works incorrect
                        sr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Overlays mod data: ID and Name change only when present, and list entries are matched to
        /// existing items by nonzero StaticObjectID and patched in place; entries without one are
        /// ignored.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            int hashCode = 0;
            long static_id = 0;
            ReadItem objItem_ = null;
            ReadItem listItem_ = null;

            if (sr.Exists("ID"))//access check for ID
            {
                ID = sr.ReadInt64("ID");
            }

            listItem_ = sr.ReadObject("AbItems");
            if (listItem_ != null)
            {
                foreach (var it1 in listItem_.Fields)
                {
                    static_id = 0;
                    if (it1.Value.Exists("StaticObjectID")) static_id = it1.Value.ReadInt64("StaticObjectID");
                    if (static_id != 0)
                    {
                        clAbilityItem item_AbItems = null;
                        foreach (clAbilityItem it2 in AbItems)
                        {
                            if (it2 != null && it2.Static_ObjectID == static_id)
                            {
                                item_AbItems = it2;
                                break;
                            }
                        }
                        if (item_AbItems != null)
                        {
                            item_AbItems.LoadMod(it1.Value);
                        }
                        else
                        {
                            // A new item is appended only when this check passes; it takes the
                            // mod's static id and is registered in both StaticObjects and
                            // AllStaticObjects, so later lookups by that id find it.
                            if (sr.Exists("AbItems"))//only when it create in editor
                            {
                                item_AbItems = new clAbilityItem();
                                item_AbItems.LoadMod(it1.Value);
                                AbItems.Add(item_AbItems);
                                if (it1.Value.Exists("StaticObjectID"))
                                {
                                    item_AbItems.clAbilityItem_ObjectID = it1.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[item_AbItems.clAbilityItem_ObjectID] = item_AbItems;
                                    ClassCreator.AllStaticObjects[item_AbItems.clAbilityItem_ObjectID] = item_AbItems;
                                }
                            }
                        }
                    }
                }
            }

            if (sr.Exists("Name"))//access check for Name_TagID
            {
                Name_TagID = sr.ReadInt64("Name");
            }
        }

        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but dispatches to InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem roItem_ = sr.RootObject.ReadObject("clItemState");
                    try
                    {
                        if (roItem_ != null && roItem_.Fields != null && roItem_.Fields.Count > 0)
                        {
                            InitMod(roItem_);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {//need finaly else return works incorrect
                        sr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Passes InitMod to existing list items matched by nonzero StaticObjectID; unlike LoadMod,
        /// it never touches ID or Name and never adds items.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            int hashCode = 0;
            long static_id = 0;
            ReadItem objItem_ = null;
            ReadItem listItem_ = null;


            listItem_ = sr.ReadObject("AbItems");
            if (listItem_ != null)
            {
                foreach (var it1 in listItem_.Fields)
                {
                    static_id = 0;
                    if (it1.Value.Exists("StaticObjectID")) static_id = it1.Value.ReadInt64("StaticObjectID");
                    if (static_id != 0)
                    {
                        clAbilityItem item_AbItems = null;
                        foreach (clAbilityItem it2 in AbItems)
                        {
                            if (it2 != null && it2.Static_ObjectID == static_id)
                            {
                                item_AbItems = it2;
                                break;
                            }
                        }
                        if (item_AbItems != null)
                        {
                            item_AbItems.InitMod(it1.Value);
                        }
                    }
                }
            }
        }
        #endregion

        #region GStringSerialize
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clItemState";
            using (GStringWriter sw = new GStringWriter())
            {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes a named object holding ClassID, ID, the list when it is not null, and Name; an
        /// empty tag name falls back to "clItemState".
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clItemState";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 8179251099685922762L);
            sw.WriteField("ID", ID);
            if (AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    // Static items become an ".ObjectID" field; other items always get a ".Hash"
                    // field, plus a nested object only the first time this writer sees that hash;
                    // null slots write nothing, and Deserialize reads them back as null.
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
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
            sw.WriteField("Name", Name_TagID);
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns null when the text has no root or the named object is empty; otherwise returns a
        /// new instance, filled only when its ClassID matches and left at defaults when it does
        /// not.
        /// </summary>
        public static clItemState Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clItemState";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem roItem_ = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (roItem_ != null && roItem_.Fields != null && roItem_.Fields.Count > 0)
                        {
                            clItemState obj = new clItemState();
                            long classID = roItem_.ReadInt64("ClassID");
                            if (classID == 8179251099685922762L)
                                obj.Deserialize(roItem_, isStatic);
                            return obj;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {//need finaly else return works incorrect
                        sr.RootObject.Free();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// AbItems is reset to an empty list first, so data without a list, including a list that
        /// was null when serialized, loads as an empty list and not as null.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            AbItems = new List<clAbilityItem>();
            if (sr != null)
            {
                int hashCode = 0;
                long static_id = 0;
                ReadItem objItem_ = null;
                ReadItem listItem_ = null;
                // With isStatic, the object records its static id and registers itself in
                // AllStaticObjects unless another object already holds that id.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    clItemState_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clItemState_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clItemState_ObjectID)) ClassCreator.AllStaticObjects[clItemState_ObjectID] = this;
                }

                ID = sr.ReadInt64("ID");

                listItem_ = sr.ReadObject("AbItems");
                if (listItem_ != null)
                {
                    int count = listItem_.ReadInt32("Count");
                    AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                    for (int i = 0; i < count; i++)
                    {
                        // Static slots resolve through StaticObjects and stay null when the id is
                        // not registered; other slots reuse an object already read under the same
                        // nonzero hash, or else deserialize the nested object and then register it
                        // under that hash.
                        if (listItem_.Exists("AbItems[" + i + "].ObjectID"))
                        {
                            static_id = listItem_.ReadInt64("AbItems[" + i + "].ObjectID");
                            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[static_id];
                        }
                        else
                        if (listItem_.Exists("AbItems[" + i + "]") || listItem_.Exists("AbItems[" + i + "].Hash"))
                        {
                            hashCode = listItem_.ReadInt32("AbItems[" + i + "].Hash");
                            if (hashCode != 0 && listItem_.StringReader.Exists(hashCode))
                            {
                                AbItems[i] = (clAbilityItem)listItem_.StringReader.Objects[hashCode];
                            }
                            else
                            {
                                AbItems[i] = new clAbilityItem();
                                ReadItem objNew = listItem_.ReadObject("AbItems[" + i + "]");
                                AbItems[i].Deserialize(objNew, isStatic);
                                if (hashCode != 0) listItem_.StringReader.Objects[hashCode] = AbItems[i];
                            }
                        }
                    }
                }


                // Unlike ID and Name in LoadMod, Name_TagID is read here without an existence
                // check.
                Name_TagID = sr.ReadInt64("Name");
            }
        }
        #endregion

    }




}
