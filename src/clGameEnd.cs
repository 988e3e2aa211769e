/*
 * Keeps an end-of-game record made of an ID, a list of ability items and two tag IDs that resolve
 * to a title and a text, and moves it through five formats. The formats are a plain binary stream,
 * a field-tagged binary stream that can skip unknown fields, a FileStringSaver/FileStringLoader
 * record stream with progress counting, a GStringWriter/GStringReader tree, and mod data that
 * patches an existing object. Every format writes the list entries the same way: a null marker, a
 * reference to a registered static object, or a shared-object reference whose body appears only
 * the first time. Readers rebuild these entries through ClassCreator.StaticObjects and the
 * reader's own object table. Each writer has a matching reader that must consume the same field
 * order.
 */
namespace LogicEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    public class clGameEnd : BaseObject, ISerializeBin
    {
        #region Object Created Event
        /// <summary>
        /// Static hook raised only by the parameterless constructor, so it fires before any fields
        /// are read in DeserializeObject and DeserializeObjectVersionSafe, and not at all for the
        /// clone constructor.
        /// </summary>
        public static Action<clGameEnd> OnObjectCreated;
        #endregion //Object Created Event

        #region Static_ObjectID
        /// <summary>
        /// Registry ID of this object when it is loaded as a static object. It is set only by
        /// Deserialize with isStatic, and zero means the object is not registered.
        /// </summary>
        public long clGameEnd_ObjectID;
        public override long Static_ObjectID
        {
            get { return clGameEnd_ObjectID; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Raises OnObjectCreated with the object still holding its initial field values.
        /// </summary>
        public clGameEnd()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }
        /// <summary>
        /// Passes false to the base whatever goInDeep is, so this class never asks for a deep field
        /// walk.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }
        ~clGameEnd()
        {
        }
        /// <summary>
        /// Signature of one field reader: it consumes one field's bytes from the reader and stores
        /// them on the target object.
        /// </summary>
        private delegate void DReadclGameEndField(GBufferReader br, clGameEnd obj);
        /// <summary>
        /// Map of field readers used by DeserializeFieldVersionSafe, filled once by the static
        /// constructor. Keys are the strings returned by Utils.GetHash.
        /// </summary>
        private static Dictionary<string, DReadclGameEndField> ReadField = new Dictionary<string, DReadclGameEndField>();
        /// <summary>
        /// Registers one reader per field under two keys, so a field written by
        /// SerializeBinVersionSafe is found by its hash key first and by its name/type key as a
        /// fallback.
        /// </summary>
        static clGameEnd()
        {
            DReadclGameEndField readID = (GBufferReader br, clGameEnd obj) =>
            {
                obj.ID = br.ReadInt64();
            };
            // The number-pair key and the string-pair key below must stay equal to the two keys
            // that SerializeBinVersionSafe writes for this field, or the field falls through to
            // the skip path.
            ReadField[Utils.GetHash(3567536618255688389L, 8L)] = readID;
            ReadField[Utils.GetHash("ID", "long")] = readID;

            DReadclGameEndField readAbItems = (GBufferReader br, clGameEnd obj) =>
            {
                int hash = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                // A count of -1 stands for a null list, which is kept distinct from an empty list
                // with a count of 0.
                if (cnt == -1)
                    obj.AbItems = null;
                else
                {
                    obj.AbItems = new List<clAbilityItem>();
                    for (int i = 0; i < cnt; i++)
                    {
                        hash = br.ReadInt32();
                        // Per-entry marker: -1 is a null entry, -2 is followed by a static ID, and
                        // any other value is the item's HashID.
                        if (hash == -1)
                            obj.AbItems.Add(null);
                        else if (hash == -2)
                        {
                            long staticID = br.ReadInt64();
                            // A static ID of zero, or one not found in ClassCreator.StaticObjects,
                            // yields a null entry instead of an error.
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticID]);
                            else
                                obj.AbItems.Add((clAbilityItem)null);
                        }
                        else if (br.ContainReadObject(hash))
                            obj.AbItems.Add((clAbilityItem)br.GetReadObject(hash));
                        else
                        {
                            // First time this hash appears in the stream: the item's class name
                            // string comes next, and ClassCreator builds the instance from it. A
                            // null result (unknown name or another type) adds a null entry.
                            clAbilityItem val = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (val != null)
                            {
                                // The item is registered before its body is read, so any later
                                // entry carrying the same hash, including one nested inside this
                                // item, resolves to this instance.
                                br.AddToReadObject(hash, val);
                                // Items are read with the version-safe reader here, as
                                // SerializeBinVersionSafe writes them; the plain DeserializeBin
                                // reads them with their own DeserializeBin.
                                val.DeserializeBinVersionSafe(br);
                            }
                            obj.AbItems.Add(val);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = readAbItems;
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = readAbItems;

            DReadclGameEndField readTitle = (GBufferReader br, clGameEnd obj) =>
            {
                obj.Title_TagID = br.ReadInt64();
            };
            ReadField[Utils.GetHash(8016898544294607559L, 8L)] = readTitle;
            ReadField[Utils.GetHash("Title", "long")] = readTitle;

            DReadclGameEndField readText = (GBufferReader br, clGameEnd obj) =>
            {
                obj.Text_TagID = br.ReadInt64();
            };
            ReadField[Utils.GetHash(2412937940598828100L, 8L)] = readText;
            ReadField[Utils.GetHash("Text", "long")] = readText;
        }
        #endregion //Constructors

        #region INameable Members
        public override string EditorObjectName { get; set; }
        #endregion //INameable members

        #region Tags
        /// <summary>
        /// Resolves Title_TagID through TagValues. If OnGetTag_Title is set, it receives this
        /// object and the looked-up string, and its return value is used.
        /// </summary>
        public string Title
        {
            get
            {
                if (OnGetTag_Title == null)
                    return TagValues.GetValue(Title_TagID);
                else
                    return OnGetTag_Title(this, TagValues.GetValue(Title_TagID));
            }
        }
        /// <summary>
        /// Per-instance override for the Title lookup. It is not copied by the clone constructor,
        /// CopyFrom or any serializer.
        /// </summary>
        public DOnGetTagValue<clGameEnd> OnGetTag_Title = null;
        public long Title_TagID = 0x6f41bec02d06bac7;
        public string Text
        {
            get
            {
                if (OnGetTag_Text == null)
                    return TagValues.GetValue(Text_TagID);
                else
                    return OnGetTag_Text(this, TagValues.GetValue(Text_TagID));
            }
        }
        public DOnGetTagValue<clGameEnd> OnGetTag_Text = null;
        public long Text_TagID = 0x217c7a45ce74ac44;
        #endregion //Tags

        #region CopyFrom
        /// <summary>
        /// Copies only ID and the AbItems reference, so both objects then share one list instance.
        /// Title_TagID and Text_TagID are left as they are, and a null argument does nothing.
        /// </summary>
        public void CopyFrom(clGameEnd obj)
        {
            if (obj == null) return;
            ID = obj.ID;
            AbItems = obj.AbItems;
        }
        #endregion //CopyFrom

        #region Clone Constructors
        /// <summary>
        /// Clone constructor. It does not chain to the parameterless constructor, so
        /// OnObjectCreated is not raised, and a null argument leaves a default object.
        /// </summary>
        public clGameEnd(clGameEnd obj)
        {
            if (obj == null) return;
            // The clone gets a fresh ID from Uin.NewUIN instead of the source's ID.
            ID = Uin.NewUIN;
            if (obj.AbItems != null)
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // Items whose Static_ObjectID is a key in ClassCreator.StaticObjects are
                        // shared by reference, since they are registry objects.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            // Every other item is deep-copied per index, so one item that appears
                            // at two indexes becomes two separate copies.
                            AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else 
                        AbItems.Add(null);
                }
            }
            else
                AbItems = null;
            // Tag IDs are plain longs and are copied by value.
            Title_TagID = obj.Title_TagID;
            Text_TagID = obj.Text_TagID;
        }
        public override void Clear()
        {
            base.Clear();
        }
        /// <summary>
        /// Same as the clone constructor, so the result has a new ID and shares only static items.
        /// </summary>
        public clGameEnd Clone()
        {
            return new clGameEnd(this);
        }
        #endregion //Clone Constructors

        #region Serialize

        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Returns the stream starting with the class name. DeserializeBin(byte[]) and
        /// DeserializeObject(byte[]) skip that name before reading the fields.
        /// </summary>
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
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Plain layout: class name, ID, list, Title_TagID, Text_TagID, with no field keys.
        /// DeserializeBin(GBufferReader) must read the same fields in the same order and expects
        /// the class name to be consumed already.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            //Write Class Name
            bw.Write("clGameEnd");
            //Fields

            //Serialize Field clGameEnd.ID
            {
                bw.Write(ID);
            }


            //Serialize Field clGameEnd.AbItems
            if (AbItems == null) bw.Write(-1);
            else
            {
                // A null list is written as -1 (above), otherwise as the count followed by one
                // entry per element.
                int count = AbItems.Count;
                bw.Write(count);
                for (int i = 0; i < count; i++)
                {
                    // A nonzero Static_ObjectID is written as -2 plus that ID, with no body, so
                    // the reader must have the same static registry loaded.
                    if (AbItems[i] == null) bw.Write(-1);
                    else if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        // Items are keyed by HashID. The body follows only the first time the
                        // writer sees that hash, and later occurrences are the bare hash, which
                        // the reader resolves through its read-object table.
                        int hashcode = AbItems[i].HashID;
                        bw.Write(hashcode);
                        if (!bw.ContainSavedObject(hashcode))
                        {
                            bw.AddToSaveObject(hashcode);
                            AbItems[i].SerializeBin(bw);
                        }
                    }
                }
            }


            //Serialize Field clGameEnd.Title_TagID
            {
                bw.Write(Title_TagID);
            }


            //Serialize Field clGameEnd.Text_TagID
            {
                bw.Write(Text_TagID);
            }


        }
        //Serialize VersionSafe:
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
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Field-tagged layout: class name, a field count of 4, then four blocks. Each block holds
        /// the hash key, the name key, an end-offset slot and the field data, so
        /// DeserializeBinVersionSafe can skip fields it does not know.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            //Write Class Name
            bw.Write("clGameEnd");
            //Write Field Count
            bw.Write(4);
            //Fields

            //Serialize Field clGameEnd.ID
            {
                bw.Write(Utils.GetHash(3567536618255688389L, 8L));
                bw.Write(Utils.GetHash("ID", "long"));
                // Writes the current position as a placeholder in the slot where the field's end
                // offset will go.
                int ofsPos = bw.Position;
                bw.Write(ofsPos);
                {
                    bw.Write(ID);
                }
                // Back-patches the slot with the end position and then returns there. For example,
                // if the slot sits at 40 and the ID data ends at 52, then 52 is written at 40 and
                // writing goes on from 52.
                int endPos = bw.Position;
                bw.Position = ofsPos;
                bw.Write(endPos);
                bw.Position = endPos;
            }


            //Serialize Field clGameEnd.AbItems
            {
                // Same block framing as ID. Items inside it are written with their own
                // SerializeBinVersionSafe, so the slot's end offset covers all nested item bodies.
                bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
                bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
                int ofsPos = bw.Position;
                bw.Write(ofsPos);
                if (AbItems == null) bw.Write(-1);
                else
                {
                    int count = AbItems.Count;
                    bw.Write(count);
                    for (int i = 0; i < count; i++)
                    {
                        if (AbItems[i] == null) bw.Write(-1);
                        else if (AbItems[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(AbItems[i].Static_ObjectID);
                        }
                        else
                        {
                            int hashcode = AbItems[i].HashID;
                            bw.Write(hashcode);
                            if (!bw.ContainSavedObject(hashcode))
                            {
                                bw.AddToSaveObject(hashcode);
                                AbItems[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
                int endPos = bw.Position;
                bw.Position = ofsPos;
                bw.Write(endPos);
                bw.Position = endPos;
            }


            //Serialize Field clGameEnd.Title_TagID
            {
                bw.Write(Utils.GetHash(8016898544294607559L, 8L));
                bw.Write(Utils.GetHash("Title", "long"));
                int ofsPos = bw.Position;
                bw.Write(ofsPos);
                {
                    bw.Write(Title_TagID);
                }
                int endPos = bw.Position;
                bw.Position = ofsPos;
                bw.Write(endPos);
                bw.Position = endPos;
            }


            //Serialize Field clGameEnd.Text_TagID
            {
                bw.Write(Utils.GetHash(2412937940598828100L, 8L));
                bw.Write(Utils.GetHash("Text", "long"));
                int ofsPos = bw.Position;
                bw.Write(ofsPos);
                {
                    bw.Write(Text_TagID);
                }
                int endPos = bw.Position;
                bw.Position = ofsPos;
                bw.Write(endPos);
                bw.Position = endPos;
            }


        }
        #endregion //Serialize

        #region Deserialize
        /// <summary>
        /// Missing files are ignored silently, and the object keeps its current values.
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
        /// Skips the leading class name, then reads the fields in plain layout.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            var decomp = Utils.DecompressData(data);
            using (var br = new GBufferReader(decomp))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Reads in plain layout. The reader must already be past the class name, and the field
        /// order must match SerializeBin exactly, because nothing in the stream marks field
        /// boundaries.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int hash = 0;
            int cnt = 0;
            //Read Fields

            //Deserialize Field clGameEnd.ID
            {
                ID = br.ReadInt64();
            }


            //Deserialize Field clGameEnd.AbItems
            {
                // Mirrors the list layout of SerializeBin: -1 gives a null list, otherwise count
                // entries follow.
                cnt = br.ReadInt32();
                if (cnt == -1)
                    AbItems = null;
                else
                {
                    AbItems = new List<clAbilityItem>();
                    for (int i = 0; i < cnt; i++)
                    {
                        hash = br.ReadInt32();
                        if (hash == -1)
                            AbItems.Add(null);
                        else if (hash == -2)
                        {
                            long staticID = br.ReadInt64();
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticID]);
                            else
                                AbItems.Add(null);
                        }
                        else if (br.ContainReadObject(hash))
                            AbItems.Add((clAbilityItem)br.GetReadObject(hash));
                        else
                        {
                            // Unseen hash: reads the class name and creates the item, registering
                            // it before its body is read so self-references resolve. A failed
                            // create adds null.
                            clAbilityItem val = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (val != null)
                            {
                                br.AddToReadObject(hash, val);
                                val.DeserializeBin(br);
                            }
                            AbItems.Add(val);
                        }
                    }
                }
            }


            //Deserialize Field clGameEnd.Title_TagID
            {
                Title_TagID = br.ReadInt64();
            }


            //Deserialize Field clGameEnd.Text_TagID
            {
                Text_TagID = br.ReadInt64();
            }


        }
        /// <summary>
        /// Static entry point for plain-layout bytes. It skips the class name, then builds a new
        /// object and fills it.
        /// </summary>
        public static clGameEnd DeserializeObject(byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// The reader must already be past the class name. OnObjectCreated fires inside the
        /// constructor, before any field is set.
        /// </summary>
        public static clGameEnd DeserializeObject(GBufferReader br)
        {
            var ret = new clGameEnd();
            ret.DeserializeBin(br);
            return ret;
        }
        /// <summary>
        /// Reads the field count, then one framed field per iteration. Any exception stops the
        /// loop, is recorded through Error.AddError and returns false, leaving the fields read so
        /// far in place.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool res = true;
            try
            {
                // The count written by SerializeBinVersionSafe is 4. Fields missing from older
                // data simply keep their current values.
                int FieldCount = br.ReadInt32();
                for (int j = 0; j < FieldCount; j++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                res = false;
                Error.AddError(ex.Message, "");
            }
            return res;
        }

        /// <summary>
        /// Reads one field block: hash key, name key, end offset, then the data.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            int LenOfs;
            string FieldHashName = br.ReadString();
            string FieldName = br.ReadString();
            // End offset of this field's data, taken from the slot the writer back-patched.
            LenOfs = br.ReadInt32();
            if (ReadField.ContainsKey(FieldHashName))
                ReadField[FieldHashName](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clGameEnd." + FieldName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(FieldName))
                    ReadField[FieldName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clGameEnd." + FieldName + " not found. Goto next field.", "");
                    // Neither key matches, so the reader jumps to the field's end offset and the
                    // next block is read intact.
                    br.Position = LenOfs;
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
        /// Skips the class name written by SerializeBinVersionSafe and then reads the field count.
        /// The bool result is discarded here.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            var decomp = Utils.DecompressData(data);
            using (var br = new GBufferReader(decomp))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }


        public static clGameEnd DeserializeObjectVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// The reader must be past the class name. Read errors are logged but not returned, so a
        /// partly filled object can come back.
        /// </summary>
        public static clGameEnd DeserializeObjectVersionSafe(GBufferReader br)
        {
            var ret = new clGameEnd();
            ret.DeserializeBinVersionSafe(br);
            return ret;
        }

        #endregion //Deserialize

        #region Save/Load Binary

        /// <summary>
        /// Counts in advance the records that Save writes, so the progress bar reaches its maximum
        /// exactly. Each increment matches one fs.Write in Save, and a nested item adds its own
        /// count.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            // Zero-valued fields are not written by Save, so they add no step here.
            if (ID != 0)
                pc.IncMax();
            if (AbItems != null)
            {
                pc.IncMax();
                pc.IncMax();
                // Example: a nonzero ID, a list of two static items and nonzero tags give
                // 1+1+2+2+1+1+1+1 = 10, the same as the ten records Save writes.
                for (int _i23 = 0; _i23 < AbItems.Count; _i23++)
                {
                    if (AbItems[_i23] != null)
                    {
                        if (AbItems[_i23].clAbilityItem_ObjectID != 0) pc.IncMax();
                        else
                        {
                            // A first-seen item counts its own records recursively. Later
                            // occurrences count one link record, which matches Save's use of
                            // fs.ObjSet.
                            if (!pc.ObjSet.Contains(AbItems[_i23].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[_i23].GetHashCode());
                                AbItems[_i23].CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax();
                        }
                    }
                    else
                        pc.IncMax();
                }
                // The list's end record.
                pc.IncMax();
            }
            if (Title_TagID != 0)
                pc.IncMax();
            if (Text_TagID != 0)
                pc.IncMax();
            // The object's closing end record.
            pc.MaxValue++;
        }

        /// <summary>
        /// Builds the record stream in memory, then writes it out in one call. Progress limits are
        /// set by CalcMaxSize before any record is written.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] buf = null;
            using (var fs = new FileStringSaver(prg))
            {
                Save(fs, "clGameEnd", "517C7A102836AAA3", ((uint)GetHashCode()).ToString());
                buf = fs.ToArray();
            }
            File.WriteAllBytes(fileName, buf);
        }
        /// <summary>
        /// Same as Save, but FileStringSaver writes straight to the named file.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (var fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clGameEnd", "517C7A102836AAA3", ((uint)GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// Writes an opening 'O' record, one 'P' record per nonzero field, the list as a nested
        /// block, and a closing 'E' record. Because zero fields are omitted, Load leaves those
        /// fields unchanged, so a zero tag loaded into a fresh object comes back as its initializer
        /// value.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            FSItem fsi;
            // A nonempty objID marks a top-level or field object and carries class information. An
            // empty objID marks a list element, which writes only its name, key and hash.
            if (objID != "")
            {
                fs.Write(fsi = new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "517C7A102836AAA3", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else //Array Item
            {
                fs.Write(fsi = new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }

            //Save ID Long Field
            if (ID != 0)
            {
                // The FieldID text written here is the key that Load switches on, so the two must
                // stay equal.
                fs.Write(fsi = new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
            }

            //Save AbItems List<Class> Field
            if (AbItems != null)
            {
                fs.Write(fsi = new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
                fs.Write(fsi = new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // Static items are written as one record holding only their registry ID.
                        if (AbItems[i].clAbilityItem_ObjectID != 0) fs.Write(fsi = new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
                        else
                        {
                            // The first occurrence of an item is saved in full under its hash, and
                            // later ones write a 'P' record carrying only that hash, which Load
                            // resolves through sr.Objects.
                            if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
                            }
                            else //Link to shared object
                                fs.Write(fsi = new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                        fs.Write(fsi = new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
                }

                // Closes the list. Load's skip loops search for this 'E' record with the list's
                // FieldID.
                fs.Write(fsi = new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }

            //Save clGameEnd.Title_TagID Long Field
            if (Title_TagID != 0)
            {
                fs.Write(fsi = new FSItem('P') { Name = "Title", FieldType = "Long", FieldID = "6F41BEC02D06BAC7", Value = Title_TagID.ToString() });
            }

            //Save clGameEnd.Text_TagID Long Field
            if (Text_TagID != 0)
            {
                fs.Write(fsi = new FSItem('P') { Name = "Text", FieldType = "Long", FieldID = "217C7A45CE74AC44", Value = Text_TagID.ToString() });

            }
            // Closing record that makes the caller's Load loop stop.
            fs.Write(fsi = new FSItem('E') { Name = objName, FieldID = objID });
        }
        /// <summary>
        /// Reads the whole file into memory before parsing, and does nothing if the file is
        /// missing.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] data1 = File.ReadAllBytes(fileName);
                using (var sr = new FileStringLoader(data1, prg))
                {
                    Load(sr);
                }
            }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var sr = new FileStringLoader(fileName, prg))
                {
                    Load(sr);
                }
            }
        }
        /// <summary>
        /// Consumes records up to this object's 'E' record or the end of input, dispatching each
        /// one on FieldID. Unknown FieldIDs are ignored one record at a time.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fsi = sr.Read();
                // This 'E' is the end of the current object, so nested objects must consume their
                // own 'E' before returning.
                if (fsi.Mode == 'E') break;
                // Each case checks the stored type. On a mismatch it skips every record up to the
                // 'E' carrying the same FieldID.
                switch (fsi.FieldID)
                {
                    //Read clGameEnd.ID Long Field
                    case "31826FA7165422C5":

                        if (fsi.FieldType == "Long")
                        {
                            FSItem ns = fsi;
                            if (ns.Mode == 'E' && ns.FieldID == "31826FA7165422C5")
                                break;
                            else
                            {
                                ID = fsi.AsLong();
                                break;
                            }
                        }
                        else
                        {
                            // Type mismatch: reads forward to this field's end record, or to the
                            // end of input if there is none.
                            FSItem ns = fsi;
                            if (ns.Mode != 'E' || (ns.Mode == 'E' && ns.FieldID != "31826FA7165422C5"))
                            {
                                do
                                {
                                    ns = sr.Read();
                                } while ((ns.Mode != 'E' || ns.FieldID != "31826FA7165422C5") && !sr.EndFile);
                            }
                        }
                        break;
                    //Read clGameEnd.AbItems List<Class> Field
                    case "1759FEC925AAF072":

                        FSItem fsi1 = fsi;
                        // Only a list of the expected class is read. Otherwise fsi1 stays the
                        // opening record, and the skip below discards the block.
                        if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "3B59FE6DC544EA69")
                        {
                            FSItem ns = sr.Read();
                            // A Count that fails to parse gives 0, so an empty list is built and
                            // the entries are discarded by the skip loop.
                            int.TryParse(ns.Value, out var cnt0);
                            // Preallocates cnt0 null slots. Slots left unfilled, for example after
                            // an early end record, stay null.
                            AbItems = new List<clAbilityItem>(new clAbilityItem[cnt0]);
                            for (int i = 0; i < cnt0; i++)
                            {
                                ns = sr.Read();
                                if (ns.Mode == 'E' && ns.FieldID == "1759FEC925AAF072")
                                    break; //Error
                                long longval = 0;
                                uint objhash = 0;
                                clAbilityItem val = null;
                                // A nonzero StaticID is resolved in ClassCreator.StaticObjects
                                // before any hash lookup.
                                if (!string.IsNullOrEmpty(ns.StaticID) && ns.StaticID != "0")
                                    long.TryParse(ns.StaticID, out longval);
                                if (longval != 0 && ClassCreator.StaticObjects.ContainsKey(longval))
                                    val = (clAbilityItem)ClassCreator.StaticObjects[longval];
                                else
                                {
                                    if (!string.IsNullOrEmpty(ns.Hash) && ns.Hash != "0")
                                        uint.TryParse(ns.Hash, out objhash);
                                    // A hash already seen in this load links to the object read
                                    // earlier, which keeps shared items shared.
                                    if (objhash != 0 && sr.Exists(objhash)) val = (clAbilityItem)sr.Objects[objhash];
                                    else
                                    {
                                        // Only an opening record carries a nested body. A 'P'
                                        // record that matched nothing (such as Value "null" or an
                                        // unknown static ID) leaves the slot null.
                                        if (ns.Mode != 'P')
                                        {
                                            val = new clAbilityItem();
                                            // Registered before Load so links to this hash inside
                                            // its own body resolve to it.
                                            if (objhash != 0) sr.Objects[objhash] = val;
                                            val.Load(sr);
                                        }
                                    }
                                }
                                AbItems[i] = val;
                            }
                            // Hands the last record read to the skip logic. If the loop ended on
                            // the list's 'E', nothing more is read, otherwise records are consumed
                            // up to that 'E'.
                            fsi1 = ns;
                        }

                        if (fsi1.Mode == 'E' && fsi1.FieldID == "1759FEC925AAF072")
                            break;
                        else
                        {
                            // Normal path after all items: the last item record is not the end
                            // record, so this loop reads on to the list's 'E'.
                            if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "1759FEC925AAF072"))
                            {
                                do
                                {
                                    fsi1 = sr.Read();
                                } while ((fsi1.Mode != 'E' || fsi1.FieldID != "1759FEC925AAF072") && !sr.EndFile);
                            }
                            break;
                        }
                    //Read clGameEnd.Title_TagID Long Field
                    case "6F41BEC02D06BAC7":

                        if (fsi.FieldType == "Long")
                        {
                            FSItem ns = fsi;
                            if (ns.Mode == 'E' && ns.FieldID == "6F41BEC02D06BAC7")
                                break;
                            else
                            {
                                Title_TagID = fsi.AsLong();
                                break;
                            }
                        }
                        else
                        {
                            FSItem ns = fsi;
                            if (ns.Mode != 'E' || (ns.Mode == 'E' && ns.FieldID != "6F41BEC02D06BAC7"))
                            {
                                do
                                {
                                    ns = sr.Read();
                                } while ((ns.Mode != 'E' || ns.FieldID != "6F41BEC02D06BAC7") && !sr.EndFile);
                            }
                        }
                        break;
                    //Read clGameEnd.Text_TagID Long Field
                    case "217C7A45CE74AC44":

                        if (fsi.FieldType == "Long")
                        {
                            FSItem ns = fsi;
                            if (ns.Mode == 'E' && ns.FieldID == "217C7A45CE74AC44")
                                continue;
                            else
                            {
                                Text_TagID = fsi.AsLong();
                                break;
                            }
                        }
                        else
                        {
                            FSItem ns = fsi;
                            if (ns.Mode != 'E' || (ns.Mode == 'E' && ns.FieldID != "217C7A45CE74AC44"))
                            {
                                do
                                {
                                    ns = sr.Read();
                                } while ((ns.Mode != 'E' || ns.FieldID != "217C7A45CE74AC44") && !sr.EndFile);
                            }
                        }
                        break;
                }
            }
        }
        #endregion


        #region LoadMod
        /// <summary>
        /// Parses mod text and applies it only when a "clGameEnd" object with at least one field is
        /// present. The parsed tree is freed in finally even when applying throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (var sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clGameEnd");

                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            LoadMod(ri);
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
        /// Patches this object in place: only keys present in the mod data overwrite fields, and
        /// everything else keeps its value.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            ReadItem tmp = null;
            if (sr.Exists("ID"))
            {
                ID = sr.ReadInt64("ID");
            }
            //Loading Field clGameEnd.AbItems : List<clAbilityItem>
            tmp = sr.ReadObject("AbItems");
            if (tmp != null)
            {
                foreach (var field in tmp.Fields)
                {
                    long structID = 0;
                    // List entries are matched to existing items by StaticObjectID, and entries
                    // with no ID or a zero ID are ignored.
                    if (field.Value.Exists("StaticObjectID"))
                        structID = field.Value.ReadInt64("StaticObjectID");
                    if (structID != 0)
                    {
                        clAbilityItem listObj = null;
                        // AbItems must not be null, or this loop throws.
                        foreach (var c in this.AbItems)
                        {
                            if (c != null && c.Static_ObjectID == structID)
                            {
                                listObj = c;
                                break;
                            }
                        }
                        // A matching existing item is patched in place rather than replaced.
                        if (listObj != null)
                        {
                            listObj.LoadMod(field.Value);
                        }
                        else
                        {
                            // An unmatched ID creates a new item, appends it, and registers it
                            // under that ID in both static registries, replacing any earlier
                            // entry.
                            if (sr.Exists("AbItems"))
                            {
                                listObj = new clAbilityItem();
                                listObj.LoadMod(field.Value);
                                AbItems.Add(listObj);
                                if (field.Value.Exists("StaticObjectID"))
                                {
                                    listObj.clAbilityItem_ObjectID = field.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[listObj.clAbilityItem_ObjectID] = (object)listObj;
                                    ClassCreator.AllStaticObjects[listObj.clAbilityItem_ObjectID] = (object)listObj;
                                }
                            }
                        }
                    }
                }
            }
            if (sr.Exists("Title"))
            {
                Title_TagID = sr.ReadInt64("Title");
            }
            if (sr.Exists("Text"))
            {
                Text_TagID = sr.ReadInt64("Text");
            }
        }
        #endregion

        #region InitMod
        public override void InitMod(string data)
        {
            using (var sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clGameEnd");

                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            InitMod(ri);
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
        /// Like LoadMod, but it only forwards InitMod to list items that already exist with a
        /// matching StaticObjectID. It never adds items and never touches ID, Title or Text.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            ReadItem tmp = null;
            //Loading Field clGameEnd.AbItems : List<clAbilityItem>
            tmp = sr.ReadObject("AbItems");
            if (tmp != null)
            {
                foreach (var field in tmp.Fields)
                {
                    long structID = 0;
                    if (field.Value.Exists("StaticObjectID"))
                        structID = field.Value.ReadInt64("StaticObjectID");
                    if (structID != 0)
                    {
                        clAbilityItem listObj = null;
                        // Iterating AbItems requires the list to be non-null here as well.
                        foreach (var c in this.AbItems)
                        {
                            if (c != null && c.Static_ObjectID == structID)
                            {
                                listObj = c;
                                break;
                            }
                        }
                        if (listObj != null)
                        {
                            listObj.InitMod(field.Value);
                        }
                    }
                }
            }
        }

        #endregion

        #region Serialize String
        /// <summary>
        /// An empty tag name falls back to "clGameEnd", which is also the name the static
        /// Deserialize looks for by default.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "clGameEnd";
            using (var sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "clGameEnd";
            // A null writer is replaced by a new one, but that writer is local, so its output does
            // not reach the caller.
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // Class marker that the static Deserialize compares before it reads any fields.
            sw.WriteField("ClassID", 0x517c7a102836aaa3);
            sw.WriteField("ID", ID);
            if (AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // Static items are written as an ObjectID field only. Null items write
                        // nothing, so Deserialize leaves their slots null.
                        if (AbItems[i].clAbilityItem_ObjectID != 0) sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID); //Static Object
                                    else
                        {
                            // Hash field written before the body. The nested object appears only
                            // on the first occurrence, tracked in sw.ObjSet.
                            sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
                            //Object Ref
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
            // Unlike Save, this writes the tags even when they are zero.
            sw.WriteField("Title", Title_TagID);
            sw.WriteField("Text", Text_TagID);
            sw.WriteEndObject(tag_name);
        }
        #endregion //Serialize String

        #region Deserialize String
        /// <summary>
        /// Returns null when there is no root, no object with the tag name, or an object with no
        /// fields. If ClassID does not match, it returns a new object without reading any fields.
        /// </summary>
        public static clGameEnd Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "clGameEnd";
            using (var sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject(tag_name);

                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            clGameEnd ret = new clGameEnd();
                            long ClassID = ri.ReadInt64("ClassID");
                            // Reads fields only when the class marker written by Serialize is
                            // present.
                            if (ClassID == 0x517c7a102836aaa3) ret.Deserialize(ri, isStatic);
                            return ret;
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
            // Reached only when the text has no root object.
            return null;
        }
        /// <summary>
        /// Fills this object from a parsed tree. AbItems is reset first, so a missing "AbItems"
        /// block yields an empty list rather than keeping old items.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Runs even when sr is null, which leaves an empty list and all other fields
            // unchanged.
            AbItems = new List<clAbilityItem>();
            if (sr != null)
            {
                int hash = 0; long objID = 0;
                // Registration happens only when the caller asks for static loading and the data
                // carries a StaticObjectID.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    clGameEnd_ObjectID = sr.ReadInt64("StaticObjectID");
                    // The first object registered under an ID wins, and later ones with the same
                    // ID are not stored.
                    if (clGameEnd_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clGameEnd_ObjectID))
                        ClassCreator.AllStaticObjects[clGameEnd_ObjectID] = this;
                }
                ID = sr.ReadInt64("ID");
                ReadItem AbItemsItem = sr.ReadObject("AbItems");
                if (AbItemsItem != null)
                {
                    int cnt = AbItemsItem.ReadInt32("Count");
                    AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);
                    for (int i = 0; i < cnt; i++)
                    {
                        // An ObjectID is resolved only against already-registered static objects,
                        // and an unknown ID leaves the slot null.
                        if (AbItemsItem.Exists("AbItems[" + i + "].ObjectID"))
                        {
                            objID = AbItemsItem.ReadInt64("AbItems[" + i + "].ObjectID");
                            if ((objID != 0) && ClassCreator.StaticObjects.ContainsKey(objID))
                                AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[objID];
                        }
                        else if (AbItemsItem.Exists("AbItems[" + i + "]") || AbItemsItem.Exists("AbItems[" + i + "].Hash"))
                        {
                            // A missing Hash key reads as the value the reader returns, and a hash
                            // of zero is neither looked up nor stored.
                            hash = AbItemsItem.ReadInt32("AbItems[" + i + "].Hash");
                            if (hash != 0 && AbItemsItem.StringReader.Exists(hash))
                            {
                                AbItems[i] = (clAbilityItem)AbItemsItem.StringReader.Objects[hash];
                            }
                            else
                            {
                                // A hash not seen before creates and reads a new item. The item is
                                // registered after its body is read, so later entries with the
                                // same hash share it.
                                AbItems[i] = new clAbilityItem();
                                ReadItem s = AbItemsItem.ReadObject("AbItems[" + i + "]");
                                AbItems[i].Deserialize(s, isStatic);
                                if (hash != 0)
                                    AbItemsItem.StringReader.Objects[hash] = AbItems[i];
                            }
                        }
                    }
                }
                // Title and Text are read unconditionally, so their values come from whatever
                // ReadInt64 returns when a key is absent.
                Title_TagID = sr.ReadInt64("Title");
                Text_TagID = sr.ReadInt64("Text");
            }
        }
        #endregion //Deserialize String
    }
}
