/*
 * Models a loot table as a list of clLoot entries plus MaxAmount and Probability, and GetLoot
 * turns it into clItem results: stable entries are added directly and the rest go through weighted
 * rolls via DM. Most of the class moves the table through four formats: a compact binary form, a
 * version-safe binary form with tagged fields, a tagged item stream read and written through
 * FileStringSaver and FileStringLoader, and a named-field string form through GStringWriter and
 * GStringReader, plus mod merging. In every format an entry with a nonzero static ID is stored as
 * that ID and resolved through ClassCreator.StaticObjects on read. Other entries are written in
 * full once per writer and referenced by hash afterwards, so an entry shared within one table
 * stays shared after a round trip. The plain binary reader expects fields in exactly the order
 * SerializeBin writes them, while the version-safe reader looks up each field by its key.
 */
using System;
using System.Collections.Generic;


namespace LogicEngine
{
    /// <summary>
    /// Implements ISerializeBin. Instances made through the parameterless constructor get a hash ID
    /// at once; copies get one lazily on first use of HashID.
    /// </summary>
    public class clLootTable : ISerializeBin
    {

        /// <summary>
        /// Static hook shared by all instances. Only the parameterless constructor calls it, so
        /// tables built by the copy constructor or Clone do not trigger it.
        /// </summary>
        public static Action<clLootTable> OnObjectCreated = null;

        /// <summary>
        /// Takes a fresh ID from ClassCreator.NewHash. The cast sits inside unchecked, so a value
        /// that does not fit in an int wraps around instead of throwing.
        /// </summary>
        public clLootTable() { unchecked { this.hashID = (int)ClassCreator.NewHash; } if (OnObjectCreated != null) OnObjectCreated(this); }




        public clLootTable PrototypeObject = null;

        /// <summary>
        /// Can become null through CopyFrom, the copy constructor or DeserializeBin. GetLoot,
        /// LoadMod and InitMod enumerate it without a null check.
        /// </summary>
        public List<clLoot> Loot = new List<clLoot>();
        /// <summary>
        /// When positive, this is the number of roll attempts GetLoot makes. Zero or a negative
        /// value makes GetLoot draw from the rollable entries until none are left.
        /// </summary>
        public int MaxAmount = 0;
        /// <summary>
        /// Compared with DM.RandomOut(100) once per attempt, and only when MaxAmount is positive.
        /// </summary>
        public int Probability = 100;

        /// <summary>
        /// Backing value for Static_ObjectID. Within this class only Deserialize sets it, and only
        /// when isStatic is true.
        /// </summary>
        public long clLootTable_ObjectID;


        /// <summary>
        /// Builds the result in two passes. First, every StableDrop entry adds its items and every
        /// other entry is wrapped in a clRollObj carrying its Possibility. Then the rollable
        /// entries are rolled. Example: Loot holds stable A and rollable B and C, MaxAmount is 2
        /// and Probability is 50. A's items always come first. Each of the two attempts proceeds
        /// only if RandomOut(100) &lt;= 50, and in that case DM.Roll picks from B and C. Difficulty
        /// is passed unchanged to every GetItems call.
        /// </summary>
        public List<clItem> GetLoot(int Difficulty = 99)
        {
            List<clItem> items = new List<clItem>();
            List<clRollObj> rollList = new List<clRollObj>();

            foreach (clLoot loot in Loot)
            {
                if (loot.StableDrop)
                {
                    items.AddRange(loot.GetItems(Difficulty));
                }
                else
                {
                    rollList.Add(new clRollObj() { Object = loot, Possibility = loot.Possibility });
                }
            }

            // When MaxAmount is positive, the number of drops is capped by the attempt count.
            // Otherwise the loop below takes every rollable entry.
            if (MaxAmount > 0)
            {
                for (int i = 0; i < MaxAmount; i++)
                {
                    // Each attempt is gated on its own. A failed attempt adds nothing and is not
                    // retried, so the table can yield fewer than MaxAmount rolled drops.
                    if (DM.RandomOut(100) <= Probability)
                    {
                        // Roll is called with false here, and the same rollList serves every
                        // attempt. A null result, or one that is not a clLoot, is skipped.
                        clLoot rolled = DM.Roll(rollList, false) as clLoot;
                        if (rolled != null) items.AddRange(rolled.GetItems(Difficulty));
                    }
                }
            }
            else
            {
                // This loop ends only once rollList is empty, so it depends on DM.Roll with true
                // taking entries out of the list.
                while (rollList.Count > 0)
                {
                    clLoot rolled = DM.Roll(rollList, true) as clLoot;
                    if (rolled != null) items.AddRange(rolled.GetItems(Difficulty));
                }
            }

            return items;
        }


        /// <summary>
        /// Adds nothing in this class; it is virtual so derived classes can supply fields.
        /// </summary>
        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {


        }

        /// <summary>
        /// Like GetFieldList, this adds nothing here and is virtual for derived classes.
        /// </summary>
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {

        }





        ~clLootTable()
        {



        }


        /// <summary>
        /// Assigns the source's list reference rather than copying it, so both tables then share
        /// one list, and Clear on either empties it for both. A null source leaves this table
        /// unchanged. The static ID, hash ID and EditorObjectName are not copied.
        /// </summary>
        public void CopyFrom(clLootTable obj)
        {
            if (obj == null) return;

            this.Loot = obj.Loot;
            this.MaxAmount = obj.MaxAmount;
            this.Probability = obj.Probability;
        }

        /// <summary>
        /// This constructor does not chain to the parameterless one. The hash stays 0 until HashID
        /// is first read, and OnObjectCreated is not called. A null source leaves the field
        /// defaults: an empty Loot list, MaxAmount 0 and Probability 100.
        /// </summary>
        public clLootTable(clLootTable obj)
        {
            if (obj == null) return;

            if (obj.Loot != null)
            {
                this.Loot = new List<clLoot>();
                for (int i = 0; i < obj.Loot.Count; i++)
                {
                    if (obj.Loot[i] != null)
                    {
                        // Entries registered as static objects are shared by reference.
                        // Unregistered entries are copied through clLoot's copy constructor, and
                        // null slots are kept, so positions line up with the source.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Loot[i].Static_ObjectID))
                        {
                            this.Loot.Add(obj.Loot[i]);
                        }
                        else
                        {
                            this.Loot.Add(new clLoot(obj.Loot[i]));
                        }
                    }
                    else this.Loot.Add(null);
                }
            }
            else this.Loot = null;

            this.MaxAmount = obj.MaxAmount;

            this.Probability = obj.Probability;
        }

        /// <summary>
        /// Empties the list in place rather than replacing it. Probability becomes 0, not the
        /// default of 100.
        /// </summary>
        public void Clear()
        {
            if (this.Loot != null)
            {
                this.Loot.Clear();
            }

            this.MaxAmount = 0;

            this.Probability = 0;
        }

        /// <summary>
        /// The clone comes from the copy constructor, so it shares registered static entries with
        /// this table and receives its own hash ID lazily.
        /// </summary>
        public clLootTable Clone()
        {
            return new clLootTable(this);
        }


        public void SerializeToBinFile(string fileName)//ISerializeBin
        {
            System.IO.File.WriteAllBytes(fileName, this.SerializeBin());
        }

        /// <summary>
        /// Writes the same bytes as SerializeBin after Utils.CompressData;
        /// DeserializeFromBinFileZip undoes this with Utils.DecompressData.
        /// </summary>
        public void SerializeToBinFileZip(string fileName)//ISerializeBin
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }

        /// <summary>
        /// The bytes start with the class name string. DeserializeBin(byte[]) and
        /// DeserializeObject(byte[]) read and discard it before parsing the fields.
        /// </summary>
        public byte[] SerializeBin()//ISerializeBin
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return bw.ToArray();
            }
        }


        public byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Layout: class name, then the Loot count, with -1 for a null list. Each entry follows as
        /// a marker: -1 for null, -2 followed by a long static ID, or otherwise the entry's HashID.
        /// A HashID is followed by the entry's own serialized body only the first time that hash is
        /// written to this writer. MaxAmount and Probability come last as ints. Example: [A, null,
        /// A], where A is non-static with hash h, writes 3, h, A's body, -1, h. The leading name is
        /// what a parent reader passes to ClassCreator.Create.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)//ISerializeBin
        {
            bw.Write("clLootTable");

            if (this.Loot == null) bw.Write((int)-1);
            else
            {
                bw.Write((int)this.Loot.Count);
                for (int i = 0; i < this.Loot.Count; i++)
                {
                    if (this.Loot[i] == null) bw.Write((int)-1);
                    else
                        if (this.Loot[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write((long)this.Loot[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash_loot_i = this.Loot[i].HashID;

                        bw.Write(hash_loot_i);

                        // The hash is recorded before the body is written. If the entry's data
                        // leads back to the same entry, only its hash is written, with no second
                        // body.
                        if (!bw.ContainSavedObject(hash_loot_i))
                        {
                            bw.AddToSaveObject(hash_loot_i);
                            this.Loot[i].SerializeBin(bw);
                        }
                    }
                }
            }

            // There are no field tags in this format, so these two ints must stay in the same
            // order as the reads at the end of DeserializeBin(GBufferReader).
            bw.Write((int)this.MaxAmount);

            bw.Write((int)this.Probability);

        }

        public void SerializeToBinFileVersionSafe(string fileName)//ISerializeBin
        {
            System.IO.File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }

        /// <summary>
        /// Version-safe counterpart of SerializeToBinFileZip; DeserializeFromBinFileVersionSafeZip
        /// reads it back.
        /// </summary>
        public void SerializeToBinFileVersionSafeZip(string fileName)//ISerializeBin
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
        }

        public byte[] SerializeBinVersionSafe()//ISerializeBin
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }


        /// <summary>
        /// Layout: class name, field count, then one block per field. A block holds a key string
        /// from Utils.GetHash of two longs, a second string from Utils.GetHash of the field's name
        /// and type, an int giving the absolute position where the block ends, and the value. A
        /// reader that knows neither string for a field can jump to that end position and carry on.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)//ISerializeBin
        {
            bw.Write("clLootTable");

            // DeserializeBinVersionSafe reads exactly this many blocks, so the number must match
            // the field blocks written below.
            bw.Write((int)3);//fields count

            bw.Write(Utils.GetHash(5689229199332904667L, 8521624844690296360L));//hash for Loot
            bw.Write(Utils.GetHash("Loot", "List<clLoot>"));

            // The placeholder is first written with its own position. Once the value has been
            // written, it is patched with the position where the value ends.
            int posValueSize = bw.Position;
            bw.Write(posValueSize);

            if (this.Loot == null) bw.Write((int)-1);
            else
            {
                bw.Write((int)this.Loot.Count);
                for (int i = 0; i < this.Loot.Count; i++)
                {
                    if (this.Loot[i] == null) bw.Write((int)-1);
                    else
                        if (this.Loot[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write((long)this.Loot[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash_loot_i = this.Loot[i].HashID;

                        bw.Write(hash_loot_i);

                        if (!bw.ContainSavedObject(hash_loot_i))
                        {
                            bw.AddToSaveObject(hash_loot_i);
                            this.Loot[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            // Patches the placeholder and returns to the end. Example: a placeholder at position
            // 40 and a value ending at 57 puts 57 at position 40, then writing resumes at 57.
            // size_Loot is reused as the end position for the two int fields that follow.
            int size_Loot = bw.Position;
            bw.Position = posValueSize;
            bw.Write(size_Loot);
            bw.Position = size_Loot;
            bw.Write(Utils.GetHash(6049522464596662415L, 1L));//hash for MaxAmount
            bw.Write(Utils.GetHash("MaxAmount", "int"));

            posValueSize = bw.Position;
            bw.Write(posValueSize);
            bw.Write((int)this.MaxAmount);
            size_Loot = bw.Position;
            bw.Position = posValueSize;
            bw.Write(size_Loot);
            bw.Position = size_Loot;
            bw.Write(Utils.GetHash(796468217936983231L, 1L));//hash for Probability
            bw.Write(Utils.GetHash("Probability", "int"));

            posValueSize = bw.Position;
            bw.Write(posValueSize);
            bw.Write((int)this.Probability);
            size_Loot = bw.Position;
            bw.Position = posValueSize;
            bw.Write(size_Loot);
            bw.Position = size_Loot;
        }


        /// <summary>
        /// If the file does not exist, the table is left unchanged with no error.
        /// </summary>
        public void DeserializeFromBinFile(string fileName)//ISerializeBin
        {
            if (System.IO.File.Exists(fileName))
            {
                this.DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }

        public void DeserializeFromBinFileZip(string fileName)//ISerializeBin
        {
            if (System.IO.File.Exists(fileName))
            {
                this.DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// The wrapper consumes the leading class name. The GBufferReader overload starts directly
        /// at the Loot count.
        /// </summary>
        public void DeserializeBin(byte[] data)//ISerializeBin
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }

        public void DeserializeBinZip(byte[] data)//ISerializeBin
        {
            byte[] deCompressedBytes = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(deCompressedBytes))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }

        /// <summary>
        /// Mirrors SerializeBin field for field. A -1 count sets Loot to null. An entry marker
        /// resolves to null, to a registered static object, to an instance already read under the
        /// same hash in this reader, or to a new object whose class name comes next in the stream.
        /// </summary>
        public void DeserializeBin(GBufferReader br)//ISerializeBin
        {
            int hash = 0;
            int count = 0;

            {


                count = br.ReadInt32();
                if (count == -1) this.Loot = null; else
                {
                    this.Loot = new List<clLoot>();
                    for (int i = 0; i < count; i++)
                    {

                        hash = br.ReadInt32();
                        if (hash == -1) this.Loot.Add(null); else
                            if (hash == -2)
                        {
                            long staticID = br.ReadInt64();
                            // A static ID that is 0 or not yet registered yields a null slot
                            // rather than an error, so loading this before its static entries are
                            // registered leaves those slots null.
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                this.Loot.Add((clLoot)ClassCreator.StaticObjects[staticID]);
                            else this.Loot.Add(null);
                        }
                        else
                            if (br.ContainReadObject(hash))
                            this.Loot.Add((clLoot)br.GetReadObject(hash));
                        else
                        {
                            // A loot entry seen for the first time carries its class name, which
                            // ClassCreator resolves to an instance. A name
                            // that does not give a clLoot adds a null entry.
                            clLoot r_object = ClassCreator.Create(br.ReadString()) as clLoot;
                            if (r_object != null)
                            {
                                // The new object is registered under its hash before its body is
                                // read. A reference to the same hash inside that body then
                                // resolves to this instance.
                                br.AddToReadObject(hash, r_object);
                                r_object.DeserializeBin(br);
                            }

                            this.Loot.Add(r_object);
                        }

                    }
                }
            }

            // Read in the same order SerializeBin writes them.
            this.MaxAmount = br.ReadInt32();

            this.Probability = br.ReadInt32();
        }

        public static clLootTable DeserializeObject(byte[] data)//ISerializeBin
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Uses the parameterless constructor, so the new table gets a hash ID and OnObjectCreated
        /// is called before the fields are filled.
        /// </summary>
        public static clLootTable DeserializeObject(GBufferReader br)//ISerializeBin
        {
            clLootTable obj = new clLootTable();
            obj.DeserializeBin(br);
            return obj;
        }


        /// <summary>
        /// Reads the field count and hands each block to DeserializeFieldVersionSafe. Any exception
        /// stops the loop, is logged through Error.AddError and makes the result false. Fields read
        /// before the failure keep their new values. Like DeserializeBin, it expects the class name
        /// to have been consumed already.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)//ISerializeBin
        {
            bool success = true;
            try
            {

                int fieldCount = br.ReadInt32();

                for (int i = 0; i < fieldCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }

            }
            catch (Exception e)
            {
                success = false;

                Error.AddError(e.Message);
            }

            return success;
        }

        private delegate void DReadclLootTableField(GBufferReader br, clLootTable obj);
        /// <summary>
        /// Shared by all instances and filled once in the static constructor. Each field reader is
        /// stored under both its key string and its name-and-type string, so either one found in a
        /// block selects it.
        /// </summary>
        private static Dictionary<string, DReadclLootTableField> ReadField;

        static clLootTable()
        {
            ReadField = new Dictionary<string, DReadclLootTableField>();

            // Same entry-resolution rules as DeserializeBin, except that newly created entries are
            // read with DeserializeBinVersionSafe, matching how SerializeBinVersionSafe writes
            // them.
            DReadclLootTableField readLoot = (br, obj) =>
            {
                int hash = 0;
                int count = 0;

                {


                    count = br.ReadInt32();
                    if (count == -1) obj.Loot = null; else
                    {
                        obj.Loot = new List<clLoot>();
                        for (int i = 0; i < count; i++)
                        {

                            hash = br.ReadInt32();
                            if (hash == -1) obj.Loot.Add(null); else
                                if (hash == -2)
                            {
                                long staticID = br.ReadInt64();
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    obj.Loot.Add((clLoot)ClassCreator.StaticObjects[staticID]);
                                else obj.Loot.Add(null);
                            }
                            else
                                if (br.ContainReadObject(hash))
                                obj.Loot.Add((clLoot)br.GetReadObject(hash));
                            else
                            {
                                clLoot r_object = ClassCreator.Create(br.ReadString()) as clLoot;
                                if (r_object != null)
                                {
                                    br.AddToReadObject(hash, r_object);
                                    r_object.DeserializeBinVersionSafe(br);
                                }

                                obj.Loot.Add(r_object);
                            }

                        }
                    }
                }
            };
            ReadField[Utils.GetHash(5689229199332904667L, 8521624844690296360L)] = readLoot;
            ReadField[Utils.GetHash("Loot", "List<clLoot>")] = readLoot;

            DReadclLootTableField readMaxAmount = (br, obj) =>
            {
                obj.MaxAmount = br.ReadInt32();
            };
            ReadField[Utils.GetHash(6049522464596662415L, 1L)] = readMaxAmount;
            ReadField[Utils.GetHash("MaxAmount", "int")] = readMaxAmount;

            DReadclLootTableField readProbability = (br, obj) =>
            {
                obj.Probability = br.ReadInt32();
            };
            ReadField[Utils.GetHash(796468217936983231L, 1L)] = readProbability;
            ReadField[Utils.GetHash("Probability", "int")] = readProbability;
        }

        /// <summary>
        /// Reads the block header, then tries the key string, then the name-and-type string. If
        /// both miss, it moves the reader to the block's stored end position so the next block can
        /// be read. A miss on the key is logged even when the fallback then succeeds. When a reader
        /// is found, it reads the value itself and the stored end position is not used.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string key = br.ReadString();
            string keyName = br.ReadString();
            int valueSize = br.ReadInt32();

            if (ReadField.ContainsKey(key))
                ReadField[key](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clLootTable." + keyName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(keyName))
                    ReadField[keyName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clLootTable." + keyName + " not found. Goto next field.");
                    // valueSize holds the absolute end position written by
                    // SerializeBinVersionSafe, not a length, so it is assigned directly to
                    // Position.
                    br.Position = valueSize;
                }
            }
        }


        public void DeserializeFromBinFileVersionSafeZip(string fileName)//ISerializeBin
        {
            if (System.IO.File.Exists(fileName))
            {
                // Decompresses the file contents before handing them to the byte[] overload, which
                // skips the class name.
                this.DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        public void DeserializeFromBinFileVersionSafe(string fileName)//ISerializeBin
        {
            if (System.IO.File.Exists(fileName))
            {
                this.DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Skips the leading class name, then parses the tagged field blocks.
        /// </summary>
        public void DeserializeBinVersionSafe(byte[] data)//ISerializeBin
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }

        public void DeserializeBinVersionSafeZip(byte[] data)//ISerializeBin
        {
            byte[] deCompressedBytes = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(deCompressedBytes))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }

        public static clLootTable DeserializeObjectVersionSafe(byte[] data)//ISerializeBin
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Uses the parameterless constructor, so OnObjectCreated is called before the fields are
        /// read.
        /// </summary>
        public static clLootTable DeserializeObjectVersionSafe(GBufferReader br)//ISerializeBin
        {
            clLootTable obj = new clLootTable();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        public long Static_ObjectID
        {
            get
            {
                return clLootTable_ObjectID;
            }
        }

        /// <summary>
        /// The savers and writers key their ObjSet on this value, so it doubles as the table's
        /// identity in every format that writes hashes.
        /// </summary>
        public override int GetHashCode() { return HashID; }
        /// <summary>
        /// Assigns an ID on first read when it is still 0, which is the case after the copy
        /// constructor. After that the value stays fixed.
        /// </summary>
        public int HashID
        {
            get
            {
                if (hashID == 0)
                    unchecked { System.Threading.Interlocked.Exchange(ref this.hashID, (int)ClassCreator.NewHash); }

                return hashID;
            }
        }
        private int hashID = 0;
        public string EditorObjectName { get; set; }

        /// <summary>
        /// Adds to the progress total the number of steps Save will report, following the same
        /// branches as Save. Shared entries are counted once through pc.ObjSet, and MaxAmount and
        /// Probability count only when nonzero, because only then are they written.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++; //for hashes counters

            {
                if (Loot != null)
                {
                    pc.IncMax(1);
                    pc.IncMax(1); // Loot.Count
                    for (int key = 0; key < Loot.Count; key++)
                    {
                        if (Loot[key] != null)
                        {
                            if (Loot[key].clLoot_ObjectID != 0)
                            {
                                pc.IncMax(1);
                            }
                            else
                            {
                                if (!pc.ObjSet.Contains(Loot[key].GetHashCode()))
                                {
                                    pc.ObjSet.Add(Loot[key].GetHashCode());
                                    Loot[key].CalcMaxSize(pc);
                                }
                                else pc.IncMax(1);
                            }
                        }
                        else pc.IncMax(1);
                    }
                    pc.IncMax(1);
                }

                if (MaxAmount != 0) pc.IncMax(1);
                if (Probability != 0) pc.IncMax(1);

                pc.MaxValue++; //for end objects
            }
        }

        /// <summary>
        /// Builds the whole output in memory through FileStringSaver and then writes the file in
        /// one call. When a ProgressCalc is given, its maximum is computed first.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] buf = null;

            {
                using (FileStringSaver fs = new FileStringSaver(prg))
                {
                    Save(fs, "clLootTable", "5AF433C867048CA9", ((uint)GetHashCode()).ToString(), "");
                    buf = fs.ToArray();
                }
            }
            System.IO.File.WriteAllBytes(fileName, buf);
        }

        /// <summary>
        /// Unlike Save(fileName), this passes the file name to FileStringSaver instead of
        /// collecting the bytes and writing them here.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);

            {
                using (FileStringSaver fs = new FileStringSaver(fileName, prg))
                {
                    Save(fs, "clLootTable", "5AF433C867048CA9", ((uint)GetHashCode()).ToString(), "");
                }
            }
        }

        /// <summary>
        /// Writes an 'O' item to open the object and an 'E' item to close it. The list becomes its
        /// own 'O' item with a 'P' count item and one item per entry: a StaticID reference, a
        /// nested Save on first occurrence, a Hash reference on later occurrences, or Value "null".
        /// MaxAmount and Probability are written only when nonzero. A table saved with Probability
        /// 0 and loaded into a new table therefore gets 100, because Load never sees the field.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // Calls with a nonempty objID write the class and field IDs that Load matches. Calls
            // with an empty objID write only the name, key and hash.
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "5AF433C867048CA9", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }

            {
                if (Loot != null)
                {
                    fs.Write(new FSItem('O') { Name = "Loot", FieldID = "4EF433D060048EDB", ListType = "List", FieldType = "Class", ClassID = "7642E4A590E88E28", Hash = ((uint)Loot.GetHashCode()).ToString() });
                    fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Loot.Count.ToString() });
                    for (int i = 0; i < Loot.Count; i++)
                    {
                        if (Loot[i] != null)
                        {
                            if (Loot[i].clLoot_ObjectID != 0)
                            {
                                fs.Write(new FSItem('P') { Name = "Loot[" + i + "]", StaticID = Loot[i].clLoot_ObjectID.ToString() });
                            }
                            else
                            {
                                // The hash is added to fs.ObjSet before the nested save, so any
                                // later reference to the same entry is written as a Hash item and
                                // not as a second copy.
                                if (!fs.ObjSet.Contains(Loot[i].GetHashCode()))
                                {
                                    fs.ObjSet.Add(Loot[i].GetHashCode());
                                    Loot[i].Save(fs, "Loot[" + i + "]", "", ((uint)Loot[i].GetHashCode()).ToString(), "");
                                }
                                else
                                {
                                    fs.Write(new FSItem('P') { Name = "Loot[" + i + "]", Hash = ((uint)Loot[i].GetHashCode()).ToString() });
                                }
                            }
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = "Loot[" + i + "]", Value = "null" });
                        }
                    }
                    fs.Write(new FSItem('E') { Name = "Loot", FieldID = "4EF433D060048EDB" });
                }

                if (MaxAmount != 0)
                {
                    fs.Write(new FSItem('P') { Name = "MaxAmount", FieldType = "Int", FieldID = "53F438A13B07988F", Value = MaxAmount.ToString() });
                }

                if (Probability != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Probability", FieldType = "Int", FieldID = "0B0D9F9FD505B4BF", Value = Probability.ToString() });
                }

                fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
            }
        }

        /// <summary>
        /// A missing file is ignored. Otherwise the bytes are read first and then parsed by a
        /// FileStringLoader.
        /// </summary>
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                byte[] chars = System.IO.File.ReadAllBytes(fileName);

                using (FileStringLoader fs = new FileStringLoader(chars, prg))
                {
                    Load(fs);
                }
            }
        }

        public void LoadStr(string fileName, ProgressCalc prg = null)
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
        /// Reads items until an 'E' item reaches this loop or the stream ends, and dispatches by
        /// FieldID. Items with other IDs are read and dropped one at a time. Each field branch
        /// consumes its own items up to its end marker, so the 'E' that returns here is normally
        /// the one closing this object.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem tag = sr.Read();
                if (tag.Mode == 'E') return;

                switch (tag.FieldID)
                {

                    case "4EF433D060048EDB":
                        {
                            FSItem item = tag;
                            // The list is read only when its header matches the list kind, field
                            // type and class ID that Save writes. Otherwise the skip loop below
                            // consumes items up to the list's end marker.
                            if (item.ListType == "List" && item.FieldType == "Class" && (item.ClassID == "7642E4A590E88E28"))
                            {
                                item = sr.Read();
                                int count = 0;
                                int.TryParse(item.Value, out count);
                                // Pre-sized with nulls. Slots not filled, for example when the end
                                // marker arrives before count entries, stay null. A count that
                                // fails to parse gives an empty list.
                                Loot = new List<clLoot>(new clLoot[count]);
                                for (int key = 0; key < count; key++)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "4EF433D060048EDB") break;
                                    long rStaticID = 0;
                                    uint rHash = 0;
                                    clLoot currValue = null;
                                    // Resolution order: a registered static ID, then an object
                                    // already loaded under this hash, then, for an item that opens
                                    // an object rather than a 'P' item, a new clLoot. A 'P' item
                                    // that resolves to nothing, including Value "null", leaves the
                                    // slot null.
                                    if (!String.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out rStaticID);
                                    if (rStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(rStaticID))
                                        currValue = (clLoot)ClassCreator.StaticObjects[rStaticID];
                                    else
                                    {
                                        if (!String.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out rHash);
                                        if (rHash != 0 && sr.Exists(rHash))
                                            currValue = (clLoot)sr.Objects[rHash];
                                        else
                                        {
                                            if (item.Mode != 'P')
                                            {
                                                currValue = new clLoot();
                                                // Registered before the body is loaded, so a
                                                // reference to the same hash within it resolves to
                                                // this instance.
                                                if (rHash != 0) sr.Objects[rHash] = currValue;
                                                currValue.Load(sr);
                                            }
                                        }
                                    }
                                    Loot[key] = currValue;
                                }
                            };

                            // After a normal read, the last item consumed is an entry, not the
                            // list's end marker, so this loop reads forward to that marker.
                            // Example: with count 2, it reads the header, the count and two
                            // entries, and then the 'E' item here.
                            if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "4EF433D060048EDB"))
                            {
                                do
                                {
                                    item = sr.Read();
                                } while ((item.Mode != 'E' || item.FieldID != "4EF433D060048EDB") && !sr.EndFile);
                            }
                        }
                        break;

                    case "53F438A13B07988F":
                        {
                            FSItem item = tag;
                            // Accepted only from an Int item that is not an end marker. Anything
                            // else is skipped up to the matching end marker.
                            if (item.FieldType == "Int" && !(item.Mode == 'E' && item.FieldID == "53F438A13B07988F"))
                            {
                                MaxAmount = item.AsInt();
                            }
                            else if (tag.Mode != 'E' || (tag.Mode == 'E' && tag.FieldID != "53F438A13B07988F"))
                            {
                                do
                                {
                                    tag = sr.Read();
                                } while ((tag.Mode != 'E' || tag.FieldID != "53F438A13B07988F") && !sr.EndFile);
                            }
                        }
                        break;

                    case "0B0D9F9FD505B4BF":
                        {
                            FSItem item = tag;
                            if (item.FieldType == "Int" && !(item.Mode == 'E' && item.FieldID == "0B0D9F9FD505B4BF"))
                            {
                                Probability = item.AsInt();
                            }
                            else if (tag.Mode != 'E' || (tag.Mode == 'E' && tag.FieldID != "0B0D9F9FD505B4BF"))
                            {
                                do
                                {
                                    tag = sr.Read();
                                } while ((tag.Mode != 'E' || tag.FieldID != "0B0D9F9FD505B4BF") && !sr.EndFile);
                            }
                        }
                        break;
                }
            }
        }




        /// <summary>
        /// Finds the "clLootTable" object in the parsed text and merges it only if it has fields.
        /// The root is freed whether or not the merge throws, and exceptions are passed on to the
        /// caller.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem r1 = sr.RootObject.ReadObject("clLootTable");
                    try
                    {
                        if (r1 != null && r1.Fields != null && r1.Fields.Count > 0)
                        {
                            LoadMod(r1);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Merges a mod into the existing table without rebuilding it. Only list entries with a
        /// nonzero StaticObjectID are used: a row with that static ID is updated in place, and
        /// otherwise a new clLoot is built from the mod and appended. MaxAmount and Probability
        /// change only when present in the mod.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            int hash = 0;
            long staticID = 0;
            ReadItem or = null;
            ReadItem objReader_1 = null;

            {
                objReader_1 = sr.ReadObject("Loot");
                if (objReader_1 != null)
                {
                    foreach (KeyValuePair<string, ReadItem> kv in objReader_1.Fields)
                    {
                        staticID = 0;
                        if (kv.Value.Exists("StaticObjectID"))
                            staticID = kv.Value.ReadInt64("StaticObjectID");

                        if (staticID != 0)
                        {
                            clLoot item = null;
                            // Assumes the Loot list is non-null.
                            foreach (clLoot row in Loot)
                            {
                                if (row != null && row.Static_ObjectID == staticID)
                                {
                                    item = row;
                                    break;
                                }
                            }

                            if (item != null)
                            {
                                item.LoadMod(kv.Value);
                            }
                            else
                            {
                                if (sr.Exists("Loot"))
                                {
                                    item = new clLoot();
                                    item.LoadMod(kv.Value);

                                    this.Loot.Add(item);

                                    if (kv.Value.Exists("StaticObjectID"))
                                    {
                                        // The appended entry takes the mod's static ID and is
                                        // registered in both ClassCreator registries, so later
                                        // reads and merges that refer to that ID find it.
                                        item.clLoot_ObjectID = kv.Value.ReadInt64("StaticObjectID");
                                        ClassCreator.StaticObjects[item.clLoot_ObjectID] = item;
                                        ClassCreator.AllStaticObjects[item.clLoot_ObjectID] = item;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            {
                if (sr.Exists("MaxAmount"))
                {
                    this.MaxAmount = sr.ReadInt32("MaxAmount");
                }
            }

            {
                if (sr.Exists("Probability"))
                {
                    this.Probability = sr.ReadInt32("Probability");
                }
            }
        }


        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but delegates to InitMod.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem r1 = sr.RootObject.ReadObject("clLootTable");
                    try
                    {
                        if (r1 != null && r1.Fields != null && r1.Fields.Count > 0)
                        {
                            InitMod(r1);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike LoadMod, this only calls InitMod on existing rows whose static ID matches a mod
        /// entry. It never adds rows and leaves MaxAmount and Probability unchanged.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            int hash = 0;
            long staticID = 0;
            ReadItem or = null;
            ReadItem objReader_1 = null;

            {
                objReader_1 = sr.ReadObject("Loot");
                if (objReader_1 != null)
                {
                    foreach (KeyValuePair<string, ReadItem> kv in objReader_1.Fields)
                    {
                        staticID = 0;
                        if (kv.Value.Exists("StaticObjectID"))
                            staticID = kv.Value.ReadInt64("StaticObjectID");

                        if (staticID != 0)
                        {
                            clLoot item = null;
                            foreach (clLoot row in Loot)
                            {
                                if (row != null && row.Static_ObjectID == staticID)
                                {
                                    item = row;
                                    break;
                                }
                            }

                            if (item != null)
                            {
                                item.InitMod(kv.Value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty tag name falls back to "clLootTable", which is also the default Deserialize
        /// looks for.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clLootTable";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes a ClassID field that Deserialize checks before reading. Each entry is written as
        /// an ObjectID field if static, and otherwise as a Hash field followed by its body, but
        /// only for the first occurrence of that hash. Null entries write nothing, yet the Count
        /// still includes them, so they come back as null slots. MaxAmount and Probability are
        /// always written here, including zero.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clLootTable";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 6553920293545741481L);

            {
                if (Loot != null)
                {
                    sw.WriteObject("Loot");
                    sw.WriteField("Count", Loot.Count);
                    for (int i = 0; i < Loot.Count; i++)
                    {
                        if (Loot[i] != null)
                        {
                            if (Loot[i].clLoot_ObjectID != 0)
                            {
                                sw.WriteField("Loot[" + i + "].ObjectID", Loot[i].clLoot_ObjectID);
                            }
                            else
                            {
                                // The hash is written for every non-static occurrence, so a
                                // repeated entry can be matched on read even though its body
                                // appears only once.
                                sw.WriteField("Loot[" + i + "].Hash", Loot[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Loot[i].GetHashCode()))
                                {
                                    Loot[i].Serialize(sw, "Loot[" + i + "]");
                                    sw.ObjSet.Add(Loot[i].GetHashCode());
                                }
                            }
                        }
                    }
                    sw.WriteEndObject("Loot");
                }

                sw.WriteField("MaxAmount", MaxAmount);

                sw.WriteField("Probability", Probability);
            }

            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when there is no root object or the tagged object is missing or has no
        /// fields. If the ClassID does not match, it still returns a new table with default values:
        /// an empty Loot list, MaxAmount 0 and Probability 100.
        /// </summary>
        public static clLootTable Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clLootTable";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem r1 = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (r1 != null && r1.Fields != null && r1.Fields.Count > 0)
                        {
                            clLootTable res = new clLootTable();
                            long classID = r1.ReadInt64("ClassID");
                            if (classID == 6553920293545741481L)
                                res.Deserialize(r1, isStatic);
                            return res;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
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
        /// Loot is replaced with an empty list before anything is read, so a source without a
        /// "Loot" object leaves the table empty rather than keeping earlier entries. When isStatic
        /// is set, the static ID is stored and added to AllStaticObjects unless that ID is already
        /// registered, in which case the existing registration stays.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {

            {
                Loot = new List<clLoot>();
            }

            if (sr != null)
            {
                int hash = 0;
                long staticID = 0;
                ReadItem or = null;

                {
                    if (sr.Exists("StaticObjectID") && isStatic)
                    {
                        this.clLootTable_ObjectID = sr.ReadInt64("StaticObjectID");
                        if (this.clLootTable_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clLootTable_ObjectID)) ClassCreator.AllStaticObjects[this.clLootTable_ObjectID] = this;
                    }
                }

                {
                    or = sr.ReadObject("Loot");
                    if (or != null)
                    {
                        int listCount = or.ReadInt32("Count");
                        // Pre-sized with nulls. A static ID that is not registered, or an index
                        // with no ObjectID, body or Hash field, leaves its slot null.
                        Loot = new List<clLoot>(new clLoot[listCount]);
                        for (int i = 0; i < listCount; i++)
                        {
                            if (or.Exists("Loot[" + i + "].ObjectID"))
                            {
                                staticID = or.ReadInt64("Loot[" + i + "].ObjectID");
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    Loot[i] = (clLoot)ClassCreator.StaticObjects[staticID];
                            }
                            else
                            if (or.Exists("Loot[" + i + "]") || or.Exists("Loot[" + i + "].Hash"))
                            {
                                // Repeats are resolved through StringReader.Objects, which is
                                // shared across the whole read. A hash not seen yet causes the
                                // body under "Loot[i]" to be read and then stored under that hash
                                // for later occurrences. A hash of 0 is never stored.
                                hash = or.ReadInt32("Loot[" + i + "].Hash");
                                if (hash != 0 && or.StringReader.Exists(hash))
                                {
                                    Loot[i] = (clLoot)or.StringReader.Objects[hash];
                                }
                                else
                                {
                                    Loot[i] = new clLoot();
                                    ReadItem obj = or.ReadObject("Loot[" + i + "]");
                                    Loot[i].Deserialize(obj, isStatic);
                                    if (hash != 0) or.StringReader.Objects[hash] = Loot[i];
                                }
                            }
                        }
                    }
                }

                {
                    // Unlike LoadMod, these are read without an Exists check.
                    this.MaxAmount = sr.ReadInt32("MaxAmount");
                }

                {
                    this.Probability = sr.ReadInt32("Probability");
                }
            }
        }

    }
}
