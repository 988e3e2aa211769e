/*
 * Converts an object that holds one condition reference and eight integer settings to and from
 * several stored forms, and copies and clears it. The forms are a fixed-order binary layout, a
 * version-tolerant binary layout with per-field keys and end offsets, a tagged item stream, and a
 * named-field text form; mod text can also overlay selected fields. The binary, tagged and text
 * writers record Condition in one of three ways: nothing or a null marker, its static object ID
 * when that is nonzero, or its hash ID. In the last case the nested object is written in full only
 * the first time that writer meets that hash. Readers resolve static IDs through ClassCreator
 * registries and hashes through a per-reader object table, so a shared Condition comes back as one
 * instance. Each writer and its matching reader must agree on field order and keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace LogicEngine
{
    /// <summary>
    /// Implements ISerializeBin; identity for hashing comes from an assigned hash ID rather than
    /// from field values.
    /// </summary>
    public class clConditionProgression : ISerializeBin
    {
        /// <summary>
        /// Raised only by the parameterless constructor, so objects made by the copy constructor or
        /// Clone never reach its handlers.
        /// </summary>
        public static Action<clConditionProgression> OnObjectCreated;
        /// <summary>
        /// Zero unless Deserialize is called with isStatic true on text that carries
        /// StaticObjectID; Static_ObjectID exposes it.
        /// </summary>
        public long clConditionProgression_ObjectID = 0;
        /// <summary>
        /// Zero means no ID has been assigned yet: the parameterless constructor fills it at once,
        /// while the copy constructor leaves it zero for HashID to fill on first read.
        /// </summary>
        private int hashID;
        public string EditorObjectName { get; set; }
        public long Static_ObjectID
        {
            get
            {
                return clConditionProgression_ObjectID;
            }
        }

        /// <summary>
        /// Returns HashID, so two objects with equal field values still hash differently; Save and
        /// Serialize use this value as the key in their ObjSet tables.
        /// </summary>
        public override int GetHashCode() { return HashID; }
        public int HashID
        {
            get
            {
                // ClassCreator.NewHash is evaluated first and then stored with
                // Interlocked.Exchange; after the first call every later read returns the same
                // nonzero value.
                if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }

        public clConditionProgression PrototypeObject = null;
        public clConditionType Condition = null;
        /// <summary>
        /// All eight integers default to 0. Save writes only the nonzero ones, and Load changes a
        /// field only when its item is present, so loading into a reused object keeps old values
        /// for fields saved as zero.
        /// </summary>
        public int AppearHour = 0;
        public int AppearChance = 0;
        public int AppearHealthImpact = 0;
        public int DisappearHour = 0;
        public int DisappearChance = 0;
        public int DisappearHealthImpact = 0;
        public int MinPeriod = 0;
        public int MaxPeriod = 0;

        /// <summary>
        /// Assigns the hash ID before raising OnObjectCreated, so handlers already see a usable
        /// GetHashCode; DeserializeObject and DeserializeObjectVersionSafe construct through here,
        /// so handlers run before any field is read.
        /// </summary>
        public clConditionProgression()
        {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        /// <summary>
        /// Reads one field's value from the reader's current position into the given object,
        /// advancing past exactly that value.
        /// </summary>
        private delegate void DReadclConditionProgressionField(GBufferReader br, clConditionProgression obj);

        /// <summary>
        /// Maps a field key string to its reader. Each field is registered twice, once under the
        /// hash built from numbers and once under the hash built from name and type. The
        /// version-safe reader can therefore match on either of the two header strings that
        /// SerializeBinVersionSafe writes.
        /// </summary>
        private static Dictionary<string, DReadclConditionProgressionField> ReadField = new Dictionary<string, DReadclConditionProgressionField>();

        static clConditionProgression()
        {
            // Mirrors the Condition encoding: -1 means null and -2 is followed by an int64 static
            // ID. Any other value is a hash index, which is either already in the reader's table
            // or followed by a class name and the nested object. The nested object is read with
            // DeserializeBinVersionSafe, so it must have been written in the version-safe form.
            ReadField[Utils.GetHash("Condition", "clConditionType")] = ReadField[Utils.GetHash(844008230828139356L, 4990679061932117451L)] = (GBufferReader br, clConditionProgression obj) =>
            {
                var index = 0;
                index = br.ReadInt32();
                if (index == -1) obj.Condition = null;
                else if (index == -2)
                {
                    var id = br.ReadInt64();
                    // An ID of zero or one missing from StaticObjects gives a null Condition, but
                    // the eight ID bytes have still been consumed, so the stream stays aligned.
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.Condition = (clConditionType)ClassCreator.StaticObjects[id];
                    else obj.Condition = null;
                }
                else
                {
                    // A hash seen earlier in this same reader returns the instance already built,
                    // which preserves sharing between several fields or objects that referenced
                    // one Condition.
                    if (br.ContainReadObject(index)) obj.Condition = (clConditionType)br.GetReadObject(index);
                    else
                    {
                        // If the as-cast yields null, because the name is unknown or of another
                        // type, Condition stays null and nothing more of this field is read here.
                        obj.Condition = ClassCreator.Create(br.ReadString()) as clConditionType;
                        if (obj.Condition != null)
                        {
                            // The instance is registered under its index before its contents are
                            // read, so a reference back to it from inside its own data resolves to
                            // this same object.
                            br.AddToReadObject(index, obj.Condition);
                            obj.Condition.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            };
            // Each integer field reads exactly four bytes, matching the single int32 that
            // SerializeBinVersionSafe writes between the field header and the end offset.
            ReadField[Utils.GetHash("AppearHour", "int")] = ReadField[Utils.GetHash(1707116710391471389L, 1)] = (GBufferReader br, clConditionProgression obj) =>
            {
                obj.AppearHour = br.ReadInt32();
            };
            ReadField[Utils.GetHash("AppearChance", "int")] = ReadField[Utils.GetHash(842425702346415669L, 1)] = (GBufferReader br, clConditionProgression obj) =>
            {
                obj.AppearChance = br.ReadInt32();
            };
            ReadField[Utils.GetHash("AppearHealthImpact", "int")] = ReadField[Utils.GetHash(6607033263179718477L, 1)] = (GBufferReader br, clConditionProgression obj) =>
            {
                obj.AppearHealthImpact = br.ReadInt32();
            };
            ReadField[Utils.GetHash("DisappearHour", "int")] = ReadField[Utils.GetHash(4301190371842744421L, 1)] = (GBufferReader br, clConditionProgression obj) =>
            {
                obj.DisappearHour = br.ReadInt32();
            };
            ReadField[Utils.GetHash("DisappearChance", "int")] = ReadField[Utils.GetHash(8264358092649816445L, 1)] = (GBufferReader br, clConditionProgression obj) =>
            {
                obj.DisappearChance = br.ReadInt32();
            };
            ReadField[Utils.GetHash("DisappearHealthImpact", "int")] = ReadField[Utils.GetHash(9129049273298870933L, 1)] = (GBufferReader br, clConditionProgression obj) =>
            {
                obj.DisappearHealthImpact = br.ReadInt32();
            };
            ReadField[Utils.GetHash("MinPeriod", "int")] = ReadField[Utils.GetHash(4807834687345295873L, 1)] = (GBufferReader br, clConditionProgression obj) =>
            {
                obj.MinPeriod = br.ReadInt32();
            };
            ReadField[Utils.GetHash("MaxPeriod", "int")] = ReadField[Utils.GetHash(4231373991413318425L, 1)] = (GBufferReader br, clConditionProgression obj) =>
            {
                obj.MaxPeriod = br.ReadInt32();
            };
        }

        /// <summary>
        /// Adds nothing to the list here; being virtual, a derived class can supply entries.
        /// </summary>
        virtual public void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }

        virtual public void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }

        ~clConditionProgression()
        {
        }

        /// <summary>
        /// Makes a shallow copy: Condition becomes the same shared reference, and a null argument
        /// leaves this object unchanged. Hash ID, static object ID, EditorObjectName and
        /// PrototypeObject are not touched.
        /// </summary>
        public void CopyFrom(clConditionProgression obj)
        {
            if (obj == null) return;
            Condition = obj.Condition;
            AppearHour = obj.AppearHour;
            AppearChance = obj.AppearChance;
            AppearHealthImpact = obj.AppearHealthImpact;
            DisappearHour = obj.DisappearHour;
            DisappearChance = obj.DisappearChance;
            DisappearHealthImpact = obj.DisappearHealthImpact;
            MinPeriod = obj.MinPeriod;
            MaxPeriod = obj.MaxPeriod;
        }

        /// <summary>
        /// The Condition reference is shared rather than cloned, whether or not its ID is
        /// registered in StaticObjects. This constructor neither assigns hashID nor raises
        /// OnObjectCreated, and it does not copy the static object ID or EditorObjectName.
        /// </summary>
        public clConditionProgression(clConditionProgression obj)
        {
            if (obj == null) return;
            if (obj.Condition != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Condition.Static_ObjectID))
                {
                    Condition = obj.Condition;
                }
                else
                {
                    Condition = obj.Condition;
                }
            }
            else Condition = null;
            AppearHour = obj.AppearHour;
            AppearChance = obj.AppearChance;
            AppearHealthImpact = obj.AppearHealthImpact;
            DisappearHour = obj.DisappearHour;
            DisappearChance = obj.DisappearChance;
            DisappearHealthImpact = obj.DisappearHealthImpact;
            MinPeriod = obj.MinPeriod;
            MaxPeriod = obj.MaxPeriod;
        }

        /// <summary>
        /// Condition must be non-null here. Clear resets the contents of the Condition instance
        /// itself rather than dropping the reference, so every other holder of that same instance
        /// sees it cleared too.
        /// </summary>
        public void Clear()
        {
            Condition.Clear();
            AppearHour = 0;
            AppearChance = 0;
            AppearHealthImpact = 0;
            DisappearHour = 0;
            DisappearChance = 0;
            DisappearHealthImpact = 0;
            MinPeriod = 0;
            MaxPeriod = 0;
        }

        /// <summary>
        /// Copies through the copy constructor, so the clone shares Condition and gets a fresh hash
        /// ID on its first GetHashCode.
        /// </summary>
        public clConditionProgression Clone()
        {
            return new clConditionProgression(this);
        }
        /// <summary>
        /// Writes the uncompressed fixed-order layout; SerializeToBinFileZip differs only by
        /// passing the bytes through Utils.CompressData.
        /// </summary>
        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Uses a fresh writer on every call, so its saved-object set starts empty and each
        /// Condition reached from this call is written in full once.
        /// </summary>
        public byte[] SerializeBin()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        public byte[] SerializeBinZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Layout: class name string, then a Condition marker int32, then the eight integers in
        /// declared order. A -1 marker means null; -2 is followed by an int64 static ID; any other
        /// marker is the HashID, followed on its first occurrence by the nested object. For
        /// example, a null Condition with AppearHour 6 and the rest 0 gives the name, -1, 6 and
        /// seven zeros. The reader must consume the same sequence in the same order.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            // The class name is written here but DeserializeBin(GBufferReader) does not read it:
            // the byte[] overloads, or a parent's ClassCreator.Create(br.ReadString()), consume it
            // first.
            bw.Write("clConditionProgression");
            if (Condition == null) bw.Write(-1);
            else if (Condition.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Condition.Static_ObjectID);
            }
            else
            {
                var hashcode = Condition.HashID;
                bw.Write(hashcode);
                // A later reference to the same Condition within this writer writes only its hash,
                // and the reader resolves that hash through its read-object table.
                if (!bw.ContainSavedObject(hashcode))
                {
                    bw.AddToSaveObject(hashcode);
                    Condition.SerializeBin(bw);
                }
            }
            // Appending a field means adding it here, in DeserializeBin at the same position, and
            // in every other form.
            bw.Write(AppearHour);
            bw.Write(AppearChance);
            bw.Write(AppearHealthImpact);
            bw.Write(DisappearHour);
            bw.Write(DisappearChance);
            bw.Write(DisappearHealthImpact);
            bw.Write(MinPeriod);
            bw.Write(MaxPeriod);
        }

        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        /// <summary>
        /// Same buffering as SerializeBin, but in the version-tolerant layout; the Zip variant
        /// compresses the finished bytes.
        /// </summary>
        public byte[] SerializeBinVersionSafe()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public byte[] SerializeBinVersionSafeZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Writes the class name, a field count, and then, per field, two key strings, a four-byte
        /// end-offset slot, and the value. After each value the writer seeks back, stores the
        /// position just past the value in the slot, and returns. A reader that does not recognise
        /// a field can jump straight to the next one.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clConditionProgression");
            // Must equal the number of field blocks below, because DeserializeBinVersionSafe loops
            // exactly this many times; a new field needs a new block, this count raised, and a
            // ReadField entry.
            bw.Write(9); // Fields Count
            bw.Write(Utils.GetHash(844008230828139356L, 4990679061932117451L));
            bw.Write(Utils.GetHash("Condition", "clConditionType"));
            // index1 is where the offset slot begins; writing index1 there only reserves the four
            // bytes until the real end position is known.
            var index1 = bw.Position;
            bw.Write(index1);
            int index2;
            // Condition uses the same null, static-ID and hash encoding as SerializeBin, except
            // the nested object is written with SerializeBinVersionSafe to match the ReadField
            // reader.
            if (Condition == null) bw.Write(-1);
            else if (Condition.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Condition.Static_ObjectID);
            }
            else
            {
                var hashcode = Condition.HashID;
                bw.Write(hashcode);
                if (!bw.ContainSavedObject(hashcode))
                {
                    bw.AddToSaveObject(hashcode);
                    Condition.SerializeBinVersionSafe(bw);
                }
            }
            // Back-patch: suppose the slot sits at 100, Condition is null and occupies 104 to 107;
            // then index2 is 108, 108 is written at 100, and writing resumes at 108.
            index2 = bw.Position;
            bw.Position = index1;
            bw.Write(index2);
            bw.Position = index2;

            // The first string is the key, looked up before the second name string; both must
            // match the pair registered for AppearHour in the static constructor.
            bw.Write(Utils.GetHash(1707116710391471389L, 1L));
            bw.Write(Utils.GetHash("AppearHour", "int"));
            index1 = bw.Position;
            bw.Write(index1);
            bw.Write(AppearHour);
            index2 = bw.Position;
            bw.Position = index1;
            bw.Write(index2);
            bw.Position = index2;

            bw.Write(Utils.GetHash(842425702346415669L, 1L));
            bw.Write(Utils.GetHash("AppearChance", "int"));
            index1 = bw.Position;
            bw.Write(index1);
            bw.Write(AppearChance);
            index2 = bw.Position;
            bw.Position = index1;
            bw.Write(index2);
            bw.Position = index2;

            bw.Write(Utils.GetHash(6607033263179718477L, 1L));
            bw.Write(Utils.GetHash("AppearHealthImpact", "int"));
            index1 = bw.Position;
            bw.Write(index1);
            bw.Write(AppearHealthImpact);
            index2 = bw.Position;
            bw.Position = index1;
            bw.Write(index2);
            bw.Position = index2;

            bw.Write(Utils.GetHash(4301190371842744421L, 1L));
            bw.Write(Utils.GetHash("DisappearHour", "int"));
            index1 = bw.Position;
            bw.Write(index1);
            bw.Write(DisappearHour);
            index2 = bw.Position;
            bw.Position = index1;
            bw.Write(index2);
            bw.Position = index2;

            bw.Write(Utils.GetHash(8264358092649816445L, 1L));
            bw.Write(Utils.GetHash("DisappearChance", "int"));
            index1 = bw.Position;
            bw.Write(index1);
            bw.Write(DisappearChance);
            index2 = bw.Position;
            bw.Position = index1;
            bw.Write(index2);
            bw.Position = index2;

            bw.Write(Utils.GetHash(9129049273298870933L, 1L));
            bw.Write(Utils.GetHash("DisappearHealthImpact", "int"));
            index1 = bw.Position;
            bw.Write(index1);
            bw.Write(DisappearHealthImpact);
            index2 = bw.Position;
            bw.Position = index1;
            bw.Write(index2);
            bw.Position = index2;

            bw.Write(Utils.GetHash(4807834687345295873L, 1L));
            bw.Write(Utils.GetHash("MinPeriod", "int"));
            index1 = bw.Position;
            bw.Write(index1);
            bw.Write(MinPeriod);
            index2 = bw.Position;
            bw.Position = index1;
            bw.Write(index2);
            bw.Position = index2;

            // The last block: its end offset equals the end of this object's data, which a parent
            // skipping this whole object would also rely on.
            bw.Write(Utils.GetHash(4231373991413318425L, 1L));
            bw.Write(Utils.GetHash("MaxPeriod", "int"));
            index1 = bw.Position;
            bw.Write(index1);
            bw.Write(MaxPeriod);
            index2 = bw.Position;
            bw.Position = index1;
            bw.Write(index2);
            bw.Position = index2;
        }

        /// <summary>
        /// A missing file returns silently and leaves the object unchanged; the Zip variant
        /// decompresses before reading.
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                var data = File.ReadAllBytes(fileName);
                DeserializeBin(data);
            }
        }
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                var data = File.ReadAllBytes(fileName);
                var data2 = Utils.DecompressData(data);
                DeserializeBin(data2);
            }
        }

        /// <summary>
        /// Reads the class name and discards it without checking it, then reads the fields in fixed
        /// order.
        /// </summary>
        public void DeserializeBin(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        public void DeserializeBinZip(byte[] data)
        {
            var data2 = Utils.DecompressData(data);
            using (var br = new GBufferReader(data2, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Expects the reader to sit just past the class name. It reads fields in exactly the order
        /// SerializeBin wrote them, and any mismatch in order or types shifts every later value.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            var index = 0;
            index = br.ReadInt32();
            if (index == -1) Condition = null;
            else if (index == -2)
            {
                // Static IDs resolve only through ClassCreator.StaticObjects, so those objects
                // must be registered before loading; otherwise Condition becomes null.
                var id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) Condition = (clConditionType)ClassCreator.StaticObjects[id];
                else Condition = null;
            }
            else
            {
                if (br.ContainReadObject(index)) Condition = (clConditionType)br.GetReadObject(index);
                else
                {
                    // The class name is read only when the hash has not been seen yet by this
                    // reader, matching the writer's first-occurrence rule.
                    Condition = ClassCreator.Create(br.ReadString()) as clConditionType;
                    if (Condition != null)
                    {
                        // Registering before reading contents lets a reference back to this hash
                        // from inside the nested data resolve to this same instance.
                        br.AddToReadObject(index, Condition);
                        Condition.DeserializeBin(br);
                    }
                }
            }
            // The eight integers follow the Condition data directly, so any nested object must
            // have been consumed completely first.
            AppearHour = br.ReadInt32();
            AppearChance = br.ReadInt32();
            AppearHealthImpact = br.ReadInt32();
            DisappearHour = br.ReadInt32();
            DisappearChance = br.ReadInt32();
            DisappearHealthImpact = br.ReadInt32();
            MinPeriod = br.ReadInt32();
            MaxPeriod = br.ReadInt32();
        }

        /// <summary>
        /// Skips the class name, then builds a new instance, which raises OnObjectCreated, and
        /// fills it in fixed order.
        /// </summary>
        public static clConditionProgression DeserializeObject(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static clConditionProgression DeserializeObject(GBufferReader br)
        {
            var obj = new clConditionProgression();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Reads the field count and then that many field blocks. Any exception ends the loop, is
        /// reported through Error.AddError, and makes the result false. Fields read before the
        /// failure keep their new values and the rest keep their previous ones.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            var result = true;
            try
            {
                var fieldCount = br.ReadInt32();
                for (int i = 0; i < fieldCount; i++)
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
        /// Each block begins with a key string, a name string and an absolute end offset. If the
        /// key or the name is known, the registered reader consumes the value and the offset is not
        /// used, so that reader must read exactly the field's bytes. If neither is known, the
        /// reader seeks to the offset; in the earlier example that is 108, the start of the next
        /// block.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string key = br.ReadString(), name = br.ReadString();
            var offset = br.ReadInt32();
            if (ReadField.ContainsKey(key))
            {
                ReadField[key](br, this);
            }
            else
            {
                // This is logged even when the name lookup then succeeds, so a field matched only
                // by name still leaves one error entry, and a skipped field leaves two.
                Error.AddError("DeserializeBinVersionSafe: HashID clConditionProgression." + name + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(name))
                {
                    ReadField[name](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clConditionProgression." + name + " not found. Goto next field.", "");
                    br.Position = offset;
                }
            }
        }

        /// <summary>
        /// A missing file is ignored. The byte[] overload that this calls discards the success
        /// result, so failures surface only through Error.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                var data = File.ReadAllBytes(fileName);
                var data2 = Utils.DecompressData(data);
                DeserializeBinVersionSafe(data2);
            }
        }
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                var data = File.ReadAllBytes(fileName);
                DeserializeBinVersionSafe(data);
            }
        }

        /// <summary>
        /// Skips the class name before handing over, because
        /// DeserializeBinVersionSafe(GBufferReader) begins at the field count.
        /// </summary>
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            var data2 = Utils.DecompressData(data);
            using (var br = new GBufferReader(data2, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Returns the new object even when reading failed, because the bool from
        /// DeserializeBinVersionSafe is not checked; the object then holds whatever fields were
        /// read.
        /// </summary>
        public static clConditionProgression DeserializeObjectVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static clConditionProgression DeserializeObjectVersionSafe(GBufferReader br)
        {
            var obj = new clConditionProgression();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        /// <summary>
        /// Estimates progress steps for Save, following the same choices about which items Save
        /// writes. It adds one at the start and one at the end, one for each nonzero integer, and
        /// one for a Condition written by static ID or as a repeat reference. For a Condition met
        /// for the first time it recurses once, keyed by its hash in pc.ObjSet. For example, a null
        /// Condition with only AppearHour set gives three increments.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (Condition != null)
            {
                if (Condition.clConditionType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    // pc.ObjSet plays the role that fs.ObjSet plays in Save, so a shared Condition
                    // is counted in full only once.
                    if (!pc.ObjSet.Contains(Condition.GetHashCode()))
                    {
                        pc.ObjSet.Add(Condition.GetHashCode());
                        Condition.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }
            if (AppearHour != 0) pc.IncMax(1);
            if (AppearChance != 0) pc.IncMax(1);
            if (AppearHealthImpact != 0) pc.IncMax(1);
            if (DisappearHour != 0) pc.IncMax(1);
            if (DisappearChance != 0) pc.IncMax(1);
            if (DisappearHealthImpact != 0) pc.IncMax(1);
            if (MinPeriod != 0) pc.IncMax(1);
            if (MaxPeriod != 0) pc.IncMax(1);
            pc.MaxValue++;
        }

        /// <summary>
        /// When a ProgressCalc is given, its maximum is computed before saving so the saver can
        /// report against it. The items are built in memory and written to the file in one call at
        /// the end.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (var fs = new FileStringSaver(prg))
            {
                // The hash is written as the unsigned decimal form of GetHashCode; for example, a
                // hash of -1 becomes "4294967295", the same text Load parses with uint.TryParse.
                Save(fs, "clConditionProgression", "7AB0E553FA045B20", (((uint)GetHashCode()).ToString()), "");
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        /// <summary>
        /// Unlike Save, this passes the file name to FileStringSaver, which writes to the path
        /// itself rather than returning bytes.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (var fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clConditionProgression", "7AB0E553FA045B20", (((uint)GetHashCode()).ToString()), "");
            }
        }

        /// <summary>
        /// Emits an opening 'O' item, one 'P' item per stored property, and an 'E' end item
        /// carrying objName and objID. Load stops at that 'E', so every nested object must close
        /// with its own end item. With an empty objID the header omits class and field IDs.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "7AB0E553FA045B20", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            if (Condition != null)
            {
                // A Condition with a nonzero static ID is stored as a reference only, and Load
                // resolves it through ClassCreator.StaticObjects.
                if (Condition.clConditionType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Condition", ClassID = "4542742A42718DCB", FieldType = "Class", FieldID = "0BB68503A204635C", StaticID = Condition.clConditionType_ObjectID.ToString() });
                }
                else
                {
                    // ObjSet holds the GetHashCode values, which are the HashIDs. The first
                    // occurrence writes the nested object in full; later ones write only a 'P'
                    // reference with Hash.
                    if (!fs.ObjSet.Contains(Condition.GetHashCode()))
                    {
                        fs.ObjSet.Add(Condition.GetHashCode());
                        Condition.Save(fs, "Condition", "0BB68503A204635C", (((uint)Condition.GetHashCode()).ToString()), "");
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Condition", Hash = ((uint)Condition.GetHashCode()).ToString(), ClassID = "4542742A42718DCB", FieldType = "Class", FieldID = "0BB68503A204635C" });
                }
            }
            // Zero-valued integers are omitted, so the file alone cannot tell a saved 0 from an
            // absent field.
            if (AppearHour != 0) fs.Write(new FSItem('P') { Name = "AppearHour", FieldType = "Int", FieldID = "17B0E59A79045D1D", Value = AppearHour.ToString() });
            if (AppearChance != 0) fs.Write(new FSItem('P') { Name = "AppearChance", FieldType = "Int", FieldID = "0BB0E5B682045E35", Value = AppearChance.ToString() });
            if (AppearHealthImpact != 0) fs.Write(new FSItem('P') { Name = "AppearHealthImpact", FieldType = "Int", FieldID = "5BB0E5BF4F045F4D", Value = AppearHealthImpact.ToString() });
            if (DisappearHour != 0) fs.Write(new FSItem('P') { Name = "DisappearHour", FieldType = "Int", FieldID = "3BB0E5DAC1046065", Value = DisappearHour.ToString() });
            if (DisappearChance != 0) fs.Write(new FSItem('P') { Name = "DisappearChance", FieldType = "Int", FieldID = "72B0E5E61904617D", Value = DisappearChance.ToString() });
            if (DisappearHealthImpact != 0) fs.Write(new FSItem('P') { Name = "DisappearHealthImpact", FieldType = "Int", FieldID = "7EB0E5F240046295", Value = DisappearHealthImpact.ToString() });
            if (MinPeriod != 0) fs.Write(new FSItem('P') { Name = "MinPeriod", FieldType = "Int", FieldID = "42B8DC2CD6048201", Value = MinPeriod.ToString() });
            if (MaxPeriod != 0) fs.Write(new FSItem('P') { Name = "MaxPeriod", FieldType = "Int", FieldID = "3AB8DC39F6048319", Value = MaxPeriod.ToString() });
            // The end item's FieldID is objID; a parent's Load recognises the nested object's end
            // by that ID.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// A missing file is ignored. Load reads the whole file first and parses from bytes, while
        /// LoadStr lets FileStringLoader open the path.
        /// </summary>
        public void Load(string fileName, ProgressCalc prg = null)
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

        public void LoadStr(string fileName, ProgressCalc prg = null)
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
        /// Reads items until an 'E' item or the end of the stream and dispatches on FieldID. The
        /// object's own 'O' header matches no case and is passed over, as are items with
        /// unrecognised field IDs. Integer fields change only when their item appears.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                if (item.Mode == 'E') return;
                switch (item.FieldID)
                {
                    // The Condition field: for a Class-typed item with the expected ClassID, the
                    // code resolves a static reference, then a hash reference, and otherwise loads
                    // a full nested object.
                    case "0BB68503A204635C":
                        {
                            var objItem = item;
                            if (item.FieldType == "Class" && item.ClassID == "4542742A42718DCB")
                            {
                                if (objItem.Mode == 'E' && objItem.FieldID == "0BB68503A204635C")
                                {
                                    break;
                                }
                                long staticId = 0;
                                uint realHash = 0;
                                clConditionType obj = null;
                                // A StaticID that is empty, "0" or unparsable leaves staticId at 0
                                // and moves on to the hash lookup.
                                if (!string.IsNullOrEmpty(objItem.StaticID) && objItem.StaticID != "0") long.TryParse(objItem.StaticID, out staticId);
                                if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                                {
                                    obj = (clConditionType)ClassCreator.StaticObjects[staticId];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(objItem.Hash) && objItem.Hash != "0") uint.TryParse(objItem.Hash, out realHash);
                                    // A hash already in sr.Objects returns the instance loaded
                                    // earlier in this stream, which keeps a shared Condition as
                                    // one object.
                                    if (realHash != 0 && sr.Exists(realHash))
                                    {
                                        obj = (clConditionType)sr.Objects[realHash];
                                    }
                                    else
                                        if (objItem.Mode != 'P')
                                    {
                                        // Only an opening item leads to a full load here. A 'P'
                                        // item whose static ID and hash both fail to resolve
                                        // leaves obj null, so Condition is set to null.
                                        obj = new clConditionType();
                                        // Registered before obj.Load reads the nested items, so
                                        // references back to this hash inside them find this
                                        // instance; obj.Load consumes up to and including the
                                        // nested end item.
                                        if (realHash != 0) sr.Objects[realHash] = obj;
                                        obj.Load(sr);
                                    }
                                }
                                Condition = obj;
                            }
                            else
                                if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "0BB68503A204635C"))
                            {
                                // An item with this field ID but an unexpected type or ClassID
                                // causes items to be read and discarded until an 'E' item with
                                // this field ID or the end of the stream.
                                do
                                {
                                    objItem = sr.Read();
                                } while ((objItem.Mode != 'E' || objItem.FieldID != "0BB68503A204635C") && !sr.EndFile);
                            }
                        }
                        break;
                    // Each integer field follows one pattern: for an Int-typed item, AsInt
                    // supplies the value; a stray end item with this ID is ignored; any other type
                    // causes items to be skipped up to the matching end item.
                    case "17B0E59A79045D1D":
                        {
                            var secondItem = item;
                            if (item.FieldType == "Int")
                            {
                                if (secondItem.Mode == 'E' && secondItem.FieldID == "17B0E59A79045D1D")
                                {
                                    break;
                                }
                                AppearHour = secondItem.AsInt();
                            }
                            else
                                if (secondItem.Mode != 'E' || (secondItem.Mode == 'E' && secondItem.FieldID != "17B0E59A79045D1D"))
                            {
                                do
                                {
                                    secondItem = sr.Read();
                                } while ((secondItem.Mode != 'E' || secondItem.FieldID != "17B0E59A79045D1D") && !sr.EndFile);
                            }
                        }
                        break;
                    case "0BB0E5B682045E35":
                        {
                            var secondItem = item;
                            if (item.FieldType == "Int")
                            {
                                if (secondItem.Mode == 'E' && secondItem.FieldID == "0BB0E5B682045E35")
                                {
                                    break;
                                }
                                AppearChance = secondItem.AsInt();
                            }
                            else
                                if (secondItem.Mode != 'E' || (secondItem.Mode == 'E' && secondItem.FieldID != "0BB0E5B682045E35"))
                            {
                                do
                                {
                                    secondItem = sr.Read();
                                } while ((secondItem.Mode != 'E' || secondItem.FieldID != "0BB0E5B682045E35") && !sr.EndFile);
                            }
                        }
                        break;
                    // Same pattern as AppearHour, for AppearHealthImpact.
                    case "5BB0E5BF4F045F4D":
                        {
                            var secondItem = item;
                            if (item.FieldType == "Int")
                            {
                                if (secondItem.Mode == 'E' && secondItem.FieldID == "5BB0E5BF4F045F4D")
                                {
                                    break;
                                }
                                AppearHealthImpact = secondItem.AsInt();
                            }
                            else
                                if (secondItem.Mode != 'E' || (secondItem.Mode == 'E' && secondItem.FieldID != "5BB0E5BF4F045F4D"))
                            {
                                do
                                {
                                    secondItem = sr.Read();
                                } while ((secondItem.Mode != 'E' || secondItem.FieldID != "5BB0E5BF4F045F4D") && !sr.EndFile);
                            }
                        }
                        break;
                    case "3BB0E5DAC1046065":
                        {
                            var secondItem = item;
                            if (item.FieldType == "Int")
                            {
                                if (secondItem.Mode == 'E' && secondItem.FieldID == "3BB0E5DAC1046065")
                                {
                                    break;
                                }
                                DisappearHour = secondItem.AsInt();
                            }
                            else
                                if (secondItem.Mode != 'E' || (secondItem.Mode == 'E' && secondItem.FieldID != "3BB0E5DAC1046065"))
                            {
                                do
                                {
                                    secondItem = sr.Read();
                                } while ((secondItem.Mode != 'E' || secondItem.FieldID != "3BB0E5DAC1046065") && !sr.EndFile);
                            }
                        }
                        break;
                    case "72B0E5E61904617D":
                        {
                            var secondItem = item;
                            if (item.FieldType == "Int")
                            {
                                if (secondItem.Mode == 'E' && secondItem.FieldID == "72B0E5E61904617D")
                                {
                                    break;
                                }
                                DisappearChance = secondItem.AsInt();
                            }
                            else
                                if (secondItem.Mode != 'E' || (secondItem.Mode == 'E' && secondItem.FieldID != "72B0E5E61904617D"))
                            {
                                do
                                {
                                    secondItem = sr.Read();
                                } while ((secondItem.Mode != 'E' || secondItem.FieldID != "72B0E5E61904617D") && !sr.EndFile);
                            }
                        }
                        break;
                    case "7EB0E5F240046295":
                        {
                            var secondItem = item;
                            if (item.FieldType == "Int")
                            {
                                if (secondItem.Mode == 'E' && secondItem.FieldID == "7EB0E5F240046295")
                                {
                                    break;
                                }
                                DisappearHealthImpact = secondItem.AsInt();
                            }
                            else
                                if (secondItem.Mode != 'E' || (secondItem.Mode == 'E' && secondItem.FieldID != "7EB0E5F240046295"))
                            {
                                do
                                {
                                    secondItem = sr.Read();
                                } while ((secondItem.Mode != 'E' || secondItem.FieldID != "7EB0E5F240046295") && !sr.EndFile);
                            }
                        }
                        break;
                    // Same pattern as AppearHour, for MinPeriod; nothing here checks MinPeriod
                    // against MaxPeriod.
                    case "42B8DC2CD6048201":
                        {
                            var secondItem = item;
                            if (item.FieldType == "Int")
                            {
                                if (secondItem.Mode == 'E' && secondItem.FieldID == "42B8DC2CD6048201")
                                {
                                    break;
                                }
                                MinPeriod = secondItem.AsInt();
                            }
                            else
                                if (secondItem.Mode != 'E' || (secondItem.Mode == 'E' && secondItem.FieldID != "42B8DC2CD6048201"))
                            {
                                do
                                {
                                    secondItem = sr.Read();
                                } while ((secondItem.Mode != 'E' || secondItem.FieldID != "42B8DC2CD6048201") && !sr.EndFile);
                            }
                        }
                        break;
                    case "3AB8DC39F6048319":
                        {
                            var secondItem = item;
                            if (item.FieldType == "Int")
                            {
                                if (secondItem.Mode == 'E' && secondItem.FieldID == "3AB8DC39F6048319")
                                {
                                    break;
                                }
                                MaxPeriod = secondItem.AsInt();
                            }
                            else
                                if (secondItem.Mode != 'E' || (secondItem.Mode == 'E' && secondItem.FieldID != "3AB8DC39F6048319"))
                            {
                                do
                                {
                                    secondItem = sr.Read();
                                } while ((secondItem.Mode != 'E' || secondItem.FieldID != "3AB8DC39F6048319") && !sr.EndFile);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Parses mod text, looks for an object named after the class under the root, and applies
        /// it only when that object has at least one field. The root is freed in finally even when
        /// applying throws, and the exception is then rethrown.
        /// </summary>
        public void LoadMod(string data)
        {
            using (var hr = new GStringReader(data))
            {
                if (hr.RootObject != null)
                {
                    var sr = hr.RootObject.ReadObject("clConditionProgression");
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            LoadMod(sr);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        hr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Overlays only the fields present in the mod item; absent fields keep their values. For
        /// example, mod text containing only MaxPeriod 12 changes MaxPeriod to 12 and nothing else.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            var tmpInt32 = 0;
            var tmpInt64 = 0L;
            var tmpRead = (ReadItem)null;
            if (sr.Exists("Condition"))
            {
                tmpRead = sr.ReadObject("Condition");
                if (tmpRead != null)
                {
                    // With ValueID, Condition is replaced from ClassCreator.AllStaticObjects,
                    // unlike the other readers, which use StaticObjects. A zero or unknown ID
                    // leaves Condition unchanged. Without ValueID, the mod is applied to the
                    // current Condition instance, which every holder of that instance then sees.
                    if (tmpRead.Exists("ValueID"))
                    {
                        tmpInt64 = tmpRead.ReadInt64("ValueID");
                        if (tmpInt64 != 0 && ClassCreator.AllStaticObjects.ContainsKey(tmpInt64)) Condition = (clConditionType)ClassCreator.AllStaticObjects[tmpInt64];
                    }
                    else
                    {
                        // Throws NullReferenceException when Condition is null.
                        Condition.LoadMod(tmpRead);
                    }
                }
            }
            if (sr.Exists("AppearHour"))
            {
                AppearHour = sr.ReadInt32("AppearHour");
            }
            if (sr.Exists("AppearChance"))
            {
                AppearChance = sr.ReadInt32("AppearChance");
            }
            if (sr.Exists("AppearHealthImpact"))
            {
                AppearHealthImpact = sr.ReadInt32("AppearHealthImpact");
            }
            if (sr.Exists("DisappearHour"))
            {
                DisappearHour = sr.ReadInt32("DisappearHour");
            }
            if (sr.Exists("DisappearChance"))
            {
                DisappearChance = sr.ReadInt32("DisappearChance");
            }
            if (sr.Exists("DisappearHealthImpact"))
            {
                DisappearHealthImpact = sr.ReadInt32("DisappearHealthImpact");
            }
            if (sr.Exists("MinPeriod"))
            {
                MinPeriod = sr.ReadInt32("MinPeriod");
            }
            if (sr.Exists("MaxPeriod"))
            {
                MaxPeriod = sr.ReadInt32("MaxPeriod");
            }
        }
        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but it applies InitMod instead.
        /// </summary>
        public void InitMod(string data)
        {
            using (var hr = new GStringReader(data))
            {
                if (hr.RootObject != null)
                {
                    var sr = hr.RootObject.ReadObject("clConditionProgression");
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            InitMod(sr);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        hr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Applies only a Condition ValueID looked up in AllStaticObjects; integer fields in the
        /// mod text are ignored here.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            var tmpInt32 = 0;
            var tmpInt64 = 0L;
            var tmpRead = (ReadItem)null;
            if (sr.Exists("Condition"))
            {
                tmpRead = sr.ReadObject("Condition");
                if (tmpRead != null)
                {
                    if (tmpRead.Exists("ValueID"))
                    {
                        tmpInt64 = tmpRead.ReadInt64("ValueID");
                        if (tmpInt64 != 0 && ClassCreator.AllStaticObjects.ContainsKey(tmpInt64)) Condition = (clConditionType)ClassCreator.AllStaticObjects[tmpInt64];
                    }
                }
            }
        }
        /// <summary>
        /// An empty tag name falls back to the class name; the result is the text of a fresh
        /// writer, so hash de-duplication starts empty for each call.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clConditionProgression";
            using (var sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes a ClassID field, the Condition as an ObjectID or as a Hash, and then all eight
        /// integers, including zeros, unlike Save. On the first occurrence of a hash in this
        /// writer, a nested object tagged "Condition" follows the Hash field.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clConditionProgression";
            if (sw == null) sw = new GStringWriter();

            sw.WriteObject(tag_name);
            // Deserialize(string) compares ClassID against this same number and fills fields only
            // when the two match.
            sw.WriteField("ClassID", 8840818217367919392);
            if (Condition != null)
            {
                if (Condition.clConditionType_ObjectID != 0)
                {
                    sw.WriteField("Condition.ObjectID", Condition.clConditionType_ObjectID);
                }
                else
                {
                    sw.WriteField("Condition.Hash", Condition.GetHashCode());
                    if (!sw.ObjSet.Contains(Condition.GetHashCode()))
                    {
                        Condition.Serialize(sw, "Condition");
                        sw.ObjSet.Add(Condition.GetHashCode());
                    }
                }
            }
            sw.WriteField("AppearHour", AppearHour);
            sw.WriteField("AppearChance", AppearChance);
            sw.WriteField("AppearHealthImpact", AppearHealthImpact);
            sw.WriteField("DisappearHour", DisappearHour);
            sw.WriteField("DisappearChance", DisappearChance);
            sw.WriteField("DisappearHealthImpact", DisappearHealthImpact);
            sw.WriteField("MinPeriod", MinPeriod);
            sw.WriteField("MaxPeriod", MaxPeriod);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root or no fields under the tag. A ClassID other than
        /// the expected value yields a new default object rather than null. The root is freed in
        /// finally.
        /// </summary>
        public static clConditionProgression Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clConditionProgression";
            using (var hr = new GStringReader(data))
            {
                if (hr.RootObject != null)
                {
                    var sr = hr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            var obj = new clConditionProgression();
                            var ClassID = sr.ReadInt64("ClassID");
                            if (ClassID == 8840818217367919392) obj.Deserialize(sr, isStatic);
                            return obj;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        hr.RootObject.Free();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Condition is reset to null first, so text without a Condition entry leaves it null,
        /// while the integers are read unconditionally.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Condition = null;
            if (sr != null)
            {
                var tmpInt32 = 0;
                var tmpInt64 = 0L;
                // Only when isStatic is true and StaticObjectID is present does the object take
                // that ID, registering itself in AllStaticObjects unless some object already holds
                // it; the first registration wins.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    clConditionProgression_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clConditionProgression_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clConditionProgression_ObjectID)) ClassCreator.AllStaticObjects[clConditionProgression_ObjectID] = this;
                }
                // ObjectID takes precedence over Hash. An ObjectID that is zero or not in
                // StaticObjects leaves Condition null.
                if (sr.Exists("Condition.ObjectID"))
                {
                    tmpInt64 = sr.ReadInt64("Condition.ObjectID");
                    if (tmpInt64 != 0 && ClassCreator.StaticObjects.ContainsKey(tmpInt64)) Condition = (clConditionType)ClassCreator.StaticObjects[tmpInt64];
                }
                else
                    if (sr.Exists("Condition") || sr.Exists("Condition.Hash"))
                {
                    tmpInt32 = sr.ReadInt32("Condition.Hash");
                    // A hash already seen by this string reader returns the shared instance.
                    // Otherwise a new Condition is built from the nested "Condition" object and
                    // stored under its hash when the hash is nonzero.
                    if (tmpInt32 != 0 && sr.StringReader.Exists(tmpInt32))
                    {
                        Condition = (clConditionType)sr.StringReader.Objects[tmpInt32];
                    }
                    else
                    {
                        Condition = new clConditionType();
                        var item = sr.ReadObject("Condition");
                        Condition.Deserialize(item, isStatic);
                        if (tmpInt32 != 0) sr.StringReader.Objects[tmpInt32] = Condition;
                    }
                }
                AppearHour = sr.ReadInt32("AppearHour");
                AppearChance = sr.ReadInt32("AppearChance");
                AppearHealthImpact = sr.ReadInt32("AppearHealthImpact");
                DisappearHour = sr.ReadInt32("DisappearHour");
                DisappearChance = sr.ReadInt32("DisappearChance");
                DisappearHealthImpact = sr.ReadInt32("DisappearHealthImpact");
                MinPeriod = sr.ReadInt32("MinPeriod");
                MaxPeriod = sr.ReadInt32("MaxPeriod");
            }
        }
    }
}
