/*
 * Keeps per-source tallies of health, stamina and energy changes for a character, plus an integer
 * Time. Each tally is a clLogObject entry that pairs a source object with a summed value. The
 * Change methods add to an entry or create one, and the Get methods split each list into positive
 * and negative totals. The rest carries the state in four forms: a fixed-order binary stream, a
 * binary stream of self-describing fields, an item stream with progress counting, and tagged text
 * with mod overlays. Each form writes static entries as IDs and repeated entries as hash
 * references.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace LogicEngine {
    /// <summary>
    /// Every format below follows the same element rules. An entry with a nonzero object ID is
    /// written as that ID and resolved through ClassCreator.StaticObjects. Any other entry is
    /// written in full once per stream, and later occurrences point back to it by hash.
    /// </summary>
    public class clCharacterStatus : ISerializeBin {
        /// <summary>
        /// Only the parameterless constructor raises this hook, so objects built by the int or copy
        /// constructors never reach it. DeserializeObject, DeserializeObjectVersionSafe and the
        /// text Deserialize all build through the parameterless one.
        /// </summary>
        public static Action<clCharacterStatus> OnObjectCreated;
        /// <summary>
        /// A nonzero value marks this instance as a static object. The text Deserialize sets it
        /// from StaticObjectID when isStatic is true, and Static_ObjectID exposes it.
        /// </summary>
        public long clCharacterStatus_ObjectID;
        public clCharacterStatus PrototypeObject = null;
        /// <summary>
        /// Deserialization can set any of these lists to null (count -1 in binary). Change, the Get
        /// methods, LoadMod and InitMod all dereference the list, so they need it non-null.
        /// </summary>
        public List<clLogObject> HealthImpact = new List<clLogObject>();
        public List<clLogObject> StaminaImpact = new List<clLogObject>();
        public List<clLogObject> EnergyImpact = new List<clLogObject>();
        /// <summary>
        /// Save and CalcMaxSize write Time only when it is nonzero, but the binary writers and the
        /// text Serialize always write it.
        /// </summary>
        public int Time = 0;
 
        /// <summary>
        /// Sets only Time. It neither assigns hashID nor raises OnObjectCreated, so HashID is drawn
        /// lazily the first time it is read.
        /// </summary>
        public clCharacterStatus(int time) {
            Time = time;
        }
        /// <summary>
        /// Values are stored as given. GetHealth later divides the health sums by CONST.HP_MULT,
        /// while the energy and stamina sums come back unscaled.
        /// </summary>
        public void ChangeHealth(BaseObject Object, int Value) {
            Change(HealthImpact, Object, Value);
        }
        /// <summary>
        /// Same accumulation as ChangeHealth, applied to EnergyImpact.
        /// </summary>
        public void ChangeEnergy(BaseObject Object, int Value) {
            Change(EnergyImpact, Object, Value);
        }
        /// <summary>
        /// Same accumulation as ChangeHealth, applied to StaminaImpact.
        /// </summary>
        public void ChangeStamina(BaseObject Object, int Value) {
            Change(StaminaImpact, Object, Value);
        }

        /// <summary>
        /// Looks up the entry whose Obj equals the source by ==. A hit accumulates: ChangeHealth(a,
        /// 5) then ChangeHealth(a, -3) leaves one entry for a with Value 2. A miss appends a new
        /// entry. When Object is null, Find may hit an entry whose Obj is null, but the lo.Obj ==
        /// null test sends that case to the add branch, so each null-source change gets its own
        /// entry.
        /// </summary>
        private void Change(List<clLogObject> Impact, BaseObject Object, int Value) {
            clLogObject lo = Impact.Find(x => x.Obj == Object);
            if (lo == null || lo.Obj == null) {
                Impact.Add(new clLogObject {Obj = Object,  Value = Value});
            } else {
                lo.Value += Value;
            }
        }

        /// <summary>
        /// Entries are summed by their net per-source value before scaling, so a source at +25 adds
        /// to pos and one at -25 adds to neg. The division is integer and truncates toward zero:
        /// with a multiplier of 10, those sums become 2 and -2.
        /// </summary>
        public void GetHealth(out int pos, out int neg) {
            pos = neg = 0;
            GetResult(HealthImpact, ref pos, ref neg);
            pos /= CONST.HP_MULT;
            neg /= CONST.HP_MULT;
        }

        /// <summary>
        /// Returns the raw sums with no scaling, unlike GetHealth.
        /// </summary>
        public void GetEnergy(out int pos, out int neg) {
            pos = neg = 0;
            GetResult(EnergyImpact, ref pos, ref neg);
        }

        /// <summary>
        /// Returns the raw sums with no scaling, unlike GetHealth.
        /// </summary>
        public void GetStamina(out int pos, out int neg) {
            pos = neg = 0;
            GetResult(StaminaImpact, ref pos, ref neg);
        }

        /// <summary>
        /// Adds into pos and neg rather than assigning, which is why every caller zeroes both
        /// first. An entry whose Value is 0 touches neither side. Each entry lands on one side by
        /// its net value, so a source that received +5 and -3 shows only as +2 in pos. Entries must
        /// be non-null, because r.Value is read directly.
        /// </summary>
        private void GetResult(List<clLogObject> Impact, ref int pos, ref int neg) {
            foreach (clLogObject r in Impact) {
                if (r.Value > 0) {
                    pos += r.Value;
                }
                if (r.Value < 0) {
                    neg += r.Value;
                }
            }
        }

        public string EditorObjectName { get; set; }

        /// <summary>
        /// Returns the same value as clCharacterStatus_ObjectID. The binary writers in this class
        /// test each element's Static_ObjectID the same way to choose an ID reference over an
        /// inline body.
        /// </summary>
        public long Static_ObjectID {
            get {
                return clCharacterStatus_ObjectID;
            }
        }

        /// <summary>
        /// Each reader consumes one field's payload from the version-safe stream and stores the
        /// result on the given object.
        /// </summary>
        private delegate void DReadclCharacterStatusField(GBufferReader br, clCharacterStatus obj);
        /// <summary>
        /// Maps a field key to its reader. The initial keys come from Utils.GetHash over two
        /// numbers, the same FieldID values SerializeBinVersionSafe writes. The static constructor
        /// adds second keys built from each field's name and type text, so a field can be matched
        /// by either key.
        /// </summary>
        private static Dictionary<string, DReadclCharacterStatusField> ReadField = new Dictionary<string, DReadclCharacterStatusField>() {
            { Utils.GetHash(8379489443517917578, 4596933931114407275), (GBufferReader br, clCharacterStatus obj) => { //HealthImpact List<clLogObject> 
                // The payload matches the HealthImpact block of SerializeBinVersionSafe. It starts
                // with an int count, where -1 means the list was null. Each element then has an
                // int tag: -1 for null, -2 followed by a long static ID, or otherwise the
                // element's object hash.
                int type = 0;
                int HealthImpactCount = 0;
                HealthImpactCount = br.ReadInt32();
                if (HealthImpactCount == -1) obj.HealthImpact = null; else {
                    obj.HealthImpact = new List<clLogObject>();
                    for (int it = 0; it < HealthImpactCount; it++) {
                        type = br.ReadInt32();
                        if (type == -1) obj.HealthImpact.Add((clLogObject)null); else if (type == -2) {
                            long ObjectID = br.ReadInt64();
                            // A static ID that is zero or unregistered yields a null element. The
                            // long has already been consumed, so the stream stays aligned for the
                            // next tag.
                            if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) obj.HealthImpact.Add((clLogObject)ClassCreator.StaticObjects[ObjectID]);
                            else obj.HealthImpact.Add((clLogObject)null);
                        }else
                            if (br.ContainReadObject(type)) obj.HealthImpact.Add((clLogObject)br.GetReadObject(type));
                            else {
                                // This is the first sight of this hash, so a body follows,
                                // starting with its class name, which ClassCreator turns into an
                                // instance. The object is registered under the hash before its
                                // fields are read, so the same hash inside its own body or later
                                // in the stream resolves to this instance. If Create yields
                                // nothing usable as a clLogObject, a null element is added.
                                clLogObject o = ClassCreator.Create(br.ReadString()) as clLogObject;
                                if (o != null) {
                                    br.AddToReadObject(type, o);
                                    o.DeserializeBinVersionSafe(br);
                                }
                                obj.HealthImpact.Add(o);
                            }
                    }
                }
            } },
            { Utils.GetHash(3407515542259854368, 4596933931114407275), (GBufferReader br, clCharacterStatus obj) => { //StaminaImpact List<clLogObject> 
                // Same layout and tag rules as the HealthImpact reader, filling StaminaImpact
                // instead; a count of -1 sets StaminaImpact to null.
                int type = 0;
                int StaminaImpactCount = 0;
                StaminaImpactCount = br.ReadInt32();
                if (StaminaImpactCount == -1) obj.StaminaImpact = null; else {
                    obj.StaminaImpact = new List<clLogObject>();
                    for (int it = 0; it < StaminaImpactCount; it++) {
                        type = br.ReadInt32();
                        if (type == -1) obj.StaminaImpact.Add((clLogObject)null); else if (type == -2) {
                            long ObjectID = br.ReadInt64();
                            if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) obj.StaminaImpact.Add((clLogObject)ClassCreator.StaticObjects[ObjectID]);
                            else obj.StaminaImpact.Add((clLogObject)null);
                        }else
                            if (br.ContainReadObject(type)) obj.StaminaImpact.Add((clLogObject)br.GetReadObject(type));
                            else {
                                clLogObject o = ClassCreator.Create(br.ReadString()) as clLogObject;
                                if (o != null) {
                                    br.AddToReadObject(type, o);
                                    o.DeserializeBinVersionSafe(br);
                                }
                                obj.StaminaImpact.Add(o);
                            }
                    }
                }
            } },
            { Utils.GetHash(8451547166690078388, 4596933931114407275), (GBufferReader br, clCharacterStatus obj) => { //EnergyImpact List<clLogObject> 
                // Same layout and tag rules again, for EnergyImpact. The three list readers share
                // one reader-wide hash table, so an entry first read under HealthImpact is reused
                // here by hash.
                int type = 0;
                int EnergyImpactCount = 0;
                EnergyImpactCount = br.ReadInt32();
                if (EnergyImpactCount == -1) obj.EnergyImpact = null; else {
                    obj.EnergyImpact = new List<clLogObject>();
                    for (int it = 0; it < EnergyImpactCount; it++) {
                        type = br.ReadInt32();
                        if (type == -1) obj.EnergyImpact.Add((clLogObject)null); else if (type == -2) {
                            long ObjectID = br.ReadInt64();
                            if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) obj.EnergyImpact.Add((clLogObject)ClassCreator.StaticObjects[ObjectID]);
                            else obj.EnergyImpact.Add((clLogObject)null);
                        }else
                            if (br.ContainReadObject(type)) obj.EnergyImpact.Add((clLogObject)br.GetReadObject(type));
                            else {
                                clLogObject o = ClassCreator.Create(br.ReadString()) as clLogObject;
                                if (o != null) {
                                    br.AddToReadObject(type, o);
                                    o.DeserializeBinVersionSafe(br);
                                }
                                obj.EnergyImpact.Add(o);
                            }
                    }
                }
            } },
            { Utils.GetHash(1678173753991191797, 1), (GBufferReader br, clCharacterStatus obj) => { //Time System.Int32 
                // Time is stored as a bare int with no count or tags.
                obj.Time = br.ReadInt32();
            } },
        };

        /// <summary>
        /// Static field initializers run before this body, so ReadField is already filled and the
        /// lookups on the right succeed. Each line aliases an existing delegate under the
        /// name-and-type key, which DeserializeFieldVersionSafe tries when the ID key is absent.
        /// </summary>
        static clCharacterStatus() {
            ReadField[Utils.GetHash("HealthImpact", "List<clLogObject>")] = ReadField[Utils.GetHash(8379489443517917578, 4596933931114407275)];
            ReadField[Utils.GetHash("StaminaImpact", "List<clLogObject>")] = ReadField[Utils.GetHash(3407515542259854368, 4596933931114407275)];
            ReadField[Utils.GetHash("EnergyImpact", "List<clLogObject>")] = ReadField[Utils.GetHash(8451547166690078388, 4596933931114407275)];
            ReadField[Utils.GetHash("Time", "int")] = ReadField[Utils.GetHash(1678173753991191797, 1)];
        }

        /// <summary>
        /// Per-instance identity, used as GetHashCode and as the reference key in every format.
        /// Zero means no value has been assigned yet.
        /// </summary>
        private int hashID;
        /// <summary>
        /// Equal hashes stand for the same object in the ObjSet checks of Save, Serialize and
        /// CalcMaxSize, and in the saved-object checks of the binary writers.
        /// </summary>
        public override int GetHashCode() { return HashID; }
        /// <summary>
        /// Draws ClassCreator.NewHash on first read while the value is still zero. That is the case
        /// for objects made by the int or copy constructors, and the value stays fixed after that.
        /// </summary>
        public int HashID {
            get {
                if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }

        /// <summary>
        /// Assigns the hash eagerly, then announces the new object to OnObjectCreated before any
        /// field has been filled by a deserializer.
        /// </summary>
        public clCharacterStatus() { 
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        /// <summary>
        /// Both methods are empty here, so this class contributes nothing to the lists passed in.
        /// </summary>
        public virtual void GetFieldList(List<object> list, bool goInDeep = false) {}
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) {}

        ~clCharacterStatus() {
        }

        /// <summary>
        /// Copies the source's list references, so afterward both objects share the same three
        /// lists: a Change or Clear on one shows in the other. A null source leaves this object
        /// untouched. The copy constructor, by contrast, builds new lists.
        /// </summary>
        public void CopyFrom(clCharacterStatus obj) {
            if (obj == null) return;
            HealthImpact = obj.HealthImpact;
            StaminaImpact = obj.StaminaImpact;
            EnergyImpact = obj.EnergyImpact;
            Time = obj.Time;
        }

        /// <summary>
        /// Builds new lists element by element. Entries whose Static_ObjectID is a key of
        /// ClassCreator.StaticObjects are shared, other entries are copied through the clLogObject
        /// copy constructor, and nulls stay null. A null source list stays null. With a null
        /// source, the empty lists from the field initializers and Time 0 remain. hashID is left at
        /// zero for lazy assignment.
        /// </summary>
        public clCharacterStatus(clCharacterStatus obj) {
            if (obj == null) return;
            if (obj.HealthImpact != null) {
                HealthImpact = new List<clLogObject>();
                for (int i = 0; i < obj.HealthImpact.Count; i++) {
                    if (obj.HealthImpact[i] != null) {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.HealthImpact[i].Static_ObjectID)) {
                            HealthImpact.Add(obj.HealthImpact[i]);
                        } else {
                            HealthImpact.Add(new clLogObject(obj.HealthImpact[i]));
                        }
                    } else HealthImpact.Add(null);
                } 
            } else HealthImpact = null;
            if (obj.StaminaImpact != null) {
                StaminaImpact = new List<clLogObject>();
                for (int i = 0; i < obj.StaminaImpact.Count; i++) {
                    if (obj.StaminaImpact[i] != null) {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.StaminaImpact[i].Static_ObjectID)) {
                            StaminaImpact.Add(obj.StaminaImpact[i]);
                        } else {
                            StaminaImpact.Add(new clLogObject(obj.StaminaImpact[i]));
                        }
                    } else StaminaImpact.Add(null);
                } 
            } else StaminaImpact = null;
            if (obj.EnergyImpact != null) {
                EnergyImpact = new List<clLogObject>();
                for (int i = 0; i < obj.EnergyImpact.Count; i++) {
                    if (obj.EnergyImpact[i] != null) {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.EnergyImpact[i].Static_ObjectID)) {
                            EnergyImpact.Add(obj.EnergyImpact[i]);
                        } else {
                            EnergyImpact.Add(new clLogObject(obj.EnergyImpact[i]));
                        }
                    } else EnergyImpact.Add(null);
                } 
            } else EnergyImpact = null;
            Time = obj.Time;
        }

        /// <summary>
        /// Empties the lists in place rather than replacing them, so lists shared through CopyFrom
        /// are emptied for every holder. Null lists stay null, and Time resets to 0.
        /// </summary>
        public void Clear() {
            if (HealthImpact != null) {
                HealthImpact.Clear();
            }
            if (StaminaImpact != null) {
                StaminaImpact.Clear();
            }
            if (EnergyImpact != null) {
                EnergyImpact.Clear();
            }
            Time = 0;
        }

        /// <summary>
        /// The result has its own lists; the copy constructor decides which elements are shared and
        /// which are copied.
        /// </summary>
        public clCharacterStatus Clone() {
            return new clCharacterStatus(this);
        }

        #region Serialize
        /// <summary>
        /// Writes the fixed-layout binary form, which only DeserializeBin can read, field by field
        /// in the same order.
        /// </summary>
        public void SerializeToBinFile(string fileName) {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        /// <summary>
        /// Compresses with Utils.CompressData; DeserializeFromBinFileZip decompresses before
        /// parsing.
        /// </summary>
        public void SerializeToBinFileZip(string fileName) {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// A new GBufferWriter is created per call, and the saved-object checks in SerializeBin are
        /// made against that writer.
        /// </summary>
        public byte[] SerializeBin() {
            using (GBufferWriter bw = new GBufferWriter()) {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        /// <summary>
        /// Same bytes as SerializeBin, compressed; DeserializeBinZip reverses it.
        /// </summary>
        public byte[] SerializeBinZip() {
            using (GBufferWriter bw = new GBufferWriter()) {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Layout: the class name string; for each list, -1 if it is null, otherwise its count
        /// followed by one tagged element per slot; then Time. A tag is -1 for null, -2 followed by
        /// the long Static_ObjectID, or the element's HashID, followed by its body only the first
        /// time that hash is written to this writer. Example: a list holding the same unsaved entry
        /// twice writes count 2, hash, body, hash.
        /// </summary>
        public void SerializeBin(GBufferWriter bw) {
            // Top-level readers skip this name. For nested objects, a reader uses the name to pick
            // the class to create.
            bw.Write("clCharacterStatus");
            if (HealthImpact == null) bw.Write(-1);
            else {
                bw.Write(HealthImpact.Count);
                for (int i = 0; i < HealthImpact.Count; i++) {
                    if (HealthImpact[i] == null) bw.Write(-1);
                    else if (HealthImpact[i].Static_ObjectID != 0) {
                        bw.Write( -2);
                        bw.Write(HealthImpact[i].Static_ObjectID);
                    } else {
                        int hash = HealthImpact[i].HashID;
                        bw.Write(hash);
                        // The hash is recorded before the body is written, so a reference back to
                        // this entry from inside its own body is written as a hash only.
                        if (!bw.ContainSavedObject(hash)) {
                            bw.AddToSaveObject(hash);
                            ((clLogObject)HealthImpact[i]).SerializeBin(bw);
                        }
                    }
                }
            }
            if (StaminaImpact == null) bw.Write(-1);
            else {
                bw.Write(StaminaImpact.Count);
                for (int i = 0; i < StaminaImpact.Count; i++) {
                    if (StaminaImpact[i] == null) bw.Write(-1);
                    else if (StaminaImpact[i].Static_ObjectID != 0) {
                        bw.Write( -2);
                        bw.Write(StaminaImpact[i].Static_ObjectID);
                    } else {
                        int hash = StaminaImpact[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash)) {
                            bw.AddToSaveObject(hash);
                            ((clLogObject)StaminaImpact[i]).SerializeBin(bw);
                        }
                    }
                }
            }
            if (EnergyImpact == null) bw.Write(-1);
            else {
                bw.Write(EnergyImpact.Count);
                for (int i = 0; i < EnergyImpact.Count; i++) {
                    if (EnergyImpact[i] == null) bw.Write(-1);
                    else if (EnergyImpact[i].Static_ObjectID != 0) {
                        bw.Write( -2);
                        bw.Write(EnergyImpact[i].Static_ObjectID);
                    } else {
                        int hash = EnergyImpact[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash)) {
                            bw.AddToSaveObject(hash);
                            ((clLogObject)EnergyImpact[i]).SerializeBin(bw);
                        }
                    }
                }
            }
            // Time goes last, matching the final read in DeserializeBin.
            bw.Write(Time);
        }
        #endregion

        #region Serialize Version Safe
        /// <summary>
        /// Each field in this form carries its own keys and end position, so a reader can match
        /// fields by either key or skip fields it does not know.
        /// </summary>
        public void SerializeToBinFileVersionSafe(string fileName) {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public void SerializeToBinFileVersionSafeZip(string fileName) {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        /// <summary>
        /// Uses a new writer per call, as SerializeBin does.
        /// </summary>
        public byte[] SerializeBinVersionSafe() {
            using (GBufferWriter bw = new GBufferWriter()) {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public byte[] SerializeBinVersionSafeZip() {
            using (GBufferWriter bw = new GBufferWriter()) {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Layout: the class name, the field count, then for each field its FieldID, its
        /// name-and-type hash, an int holding the absolute end position of the field, and the
        /// payload. The end position is not known until the payload has been written, so a
        /// placeholder goes in first and is patched afterwards.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw) {
            bw.Write("clCharacterStatus");
            // Must equal the number of field blocks written below, because the reader loops
            // exactly this many times.
            bw.Write(4);//FieldCount
            bw.Write(Utils.GetHash(8379489443517917578, 4596933931114407275));//FieldID
            bw.Write(Utils.GetHash("HealthImpact", "List<clLogObject>"));//FieldHashName{FieldName,FieldType}
            // lenpos is the placeholder's offset. The value written there is only filler and is
            // overwritten once the payload is done.
            int lenpos = bw.Position;
            bw.Write(lenpos);
            if (HealthImpact == null) bw.Write(-1);
            else {
                bw.Write(HealthImpact.Count);
                for (int i = 0; i < HealthImpact.Count; i++) {
                    if (HealthImpact[i] == null) bw.Write(-1);
                    else if (HealthImpact[i].Static_ObjectID != 0) {
                        bw.Write( -2);
                        bw.Write(HealthImpact[i].Static_ObjectID);
                    } else {
                        int hash = HealthImpact[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash)) {
                            // Nested entries use the version-safe form too, matching the ReadField
                            // readers, which call DeserializeBinVersionSafe on each new element.
                            bw.AddToSaveObject(hash);
                            ((clLogObject)HealthImpact[i]).SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // Seeks back, overwrites the placeholder with the current end offset, then returns to
            // the end. Example: a placeholder at 120 and a payload ending at 180 store 180 at
            // offset 120, and writing resumes at 180. A reader that does not know this field sets
            // its position to 180.
            int len = bw.Position;
            bw.Position = lenpos;
            bw.Write(len);
            bw.Position = len;
            bw.Write(Utils.GetHash(3407515542259854368, 4596933931114407275));//FieldID
            bw.Write(Utils.GetHash("StaminaImpact", "List<clLogObject>"));//FieldHashName{FieldName,FieldType}
            lenpos = bw.Position;
            bw.Write(lenpos);
            if (StaminaImpact == null) bw.Write(-1);
            else {
                bw.Write(StaminaImpact.Count);
                for (int i = 0; i < StaminaImpact.Count; i++) {
                    if (StaminaImpact[i] == null) bw.Write(-1);
                    else if (StaminaImpact[i].Static_ObjectID != 0) {
                        bw.Write( -2);
                        bw.Write(StaminaImpact[i].Static_ObjectID);
                    } else {
                        int hash = StaminaImpact[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash)) {
                            bw.AddToSaveObject(hash);
                            ((clLogObject)StaminaImpact[i]).SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // Same patch-and-return step closing the StaminaImpact block; the next field's keys
            // start at the restored end position.
            len = bw.Position;
            bw.Position = lenpos;
            bw.Write(len);
            bw.Position = len;
            bw.Write(Utils.GetHash(8451547166690078388, 4596933931114407275));//FieldID
            bw.Write(Utils.GetHash("EnergyImpact", "List<clLogObject>"));//FieldHashName{FieldName,FieldType}
            lenpos = bw.Position;
            bw.Write(lenpos);
            if (EnergyImpact == null) bw.Write(-1);
            else {
                bw.Write(EnergyImpact.Count);
                for (int i = 0; i < EnergyImpact.Count; i++) {
                    if (EnergyImpact[i] == null) bw.Write(-1);
                    else if (EnergyImpact[i].Static_ObjectID != 0) {
                        bw.Write( -2);
                        bw.Write(EnergyImpact[i].Static_ObjectID);
                    } else {
                        int hash = EnergyImpact[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash)) {
                            bw.AddToSaveObject(hash);
                            ((clLogObject)EnergyImpact[i]).SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            len = bw.Position;
            bw.Position = lenpos;
            bw.Write(len);
            bw.Position = len;
            // Time's block follows the same key, placeholder and patch pattern around a single
            // int.
            bw.Write(Utils.GetHash(1678173753991191797, 1));//FieldID
            bw.Write(Utils.GetHash("Time", "int"));//FieldHashName{FieldName,FieldType}
            lenpos = bw.Position;
            bw.Write(lenpos);
            bw.Write(Time);
            len = bw.Position;
            bw.Position = lenpos;
            bw.Write(len);
            bw.Position = len;
        }
        #endregion

        #region Deserialize
        /// <summary>
        /// A missing file is ignored silently and leaves the object unchanged.
        /// </summary>
        public void DeserializeFromBinFile(string fileName) {
            if (File.Exists(fileName)) {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        public void DeserializeFromBinFileZip(string fileName) {
            if (File.Exists(fileName)) {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Consumes the leading class name without checking it, then reads the fields into this
        /// object in place.
        /// </summary>
        public void DeserializeBin(byte[] data) {
            using (GBufferReader br = new GBufferReader(data)) {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Decompresses first, then reads as DeserializeBin does.
        /// </summary>
        public void DeserializeBinZip(byte[] data) {
            byte[] buffer = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(buffer)) {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Expects the reader to sit just past the class name. Reads the three lists and Time in
        /// exactly the order SerializeBin writes them. A count of -1 sets the list to null;
        /// otherwise the list is replaced by a new one. Tags decode as in the ReadField readers,
        /// except that new nested entries are read with DeserializeBin, not the version-safe form.
        /// </summary>
        public void DeserializeBin(GBufferReader br) {
            long ObjectID = 0;
            int type = 0;
            int HealthImpactCount = 0;
            HealthImpactCount = br.ReadInt32();
            if (HealthImpactCount == -1) HealthImpact = null; else {
                HealthImpact = new List<clLogObject>();
                for (int it = 0; it < HealthImpactCount; it++) {
                    type = br.ReadInt32();
                    if (type == -1) HealthImpact.Add((clLogObject)null); else if (type == -2) {
                        ObjectID = br.ReadInt64();
                        // A zero or unregistered static ID has still consumed its long, and it
                        // yields null.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) HealthImpact.Add((clLogObject)ClassCreator.StaticObjects[ObjectID]);
                        else HealthImpact.Add((clLogObject)null);
                    }else
                        if (br.ContainReadObject(type)) HealthImpact.Add((clLogObject)br.GetReadObject(type));
                        else {
                            // The new body is registered under its hash before it is read, so
                            // later tags with the same hash, in any of the three lists, reuse this
                            // instance.
                            clLogObject o = ClassCreator.Create(br.ReadString()) as clLogObject;
                            if (o != null) {
                                br.AddToReadObject(type, o);
                                o.DeserializeBin(br);
                            }
                            HealthImpact.Add(o);
                        }
                }
            }
            // The StaminaImpact block starts right where HealthImpact ended, since this form has
            // no field keys or end positions.
            int StaminaImpactCount = 0;
            StaminaImpactCount = br.ReadInt32();
            if (StaminaImpactCount == -1) StaminaImpact = null; else {
                StaminaImpact = new List<clLogObject>();
                for (int it = 0; it < StaminaImpactCount; it++) {
                    type = br.ReadInt32();
                    if (type == -1) StaminaImpact.Add((clLogObject)null); else if (type == -2) {
                        ObjectID = br.ReadInt64();
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) StaminaImpact.Add((clLogObject)ClassCreator.StaticObjects[ObjectID]);
                        else StaminaImpact.Add((clLogObject)null);
                    }else
                        if (br.ContainReadObject(type)) StaminaImpact.Add((clLogObject)br.GetReadObject(type));
                        else {
                            clLogObject o = ClassCreator.Create(br.ReadString()) as clLogObject;
                            if (o != null) {
                                br.AddToReadObject(type, o);
                                o.DeserializeBin(br);
                            }
                            StaminaImpact.Add(o);
                        }
                }
            }
            // The EnergyImpact block uses the same tag rules; the shared reader table still holds
            // hashes seen in the earlier lists.
            int EnergyImpactCount = 0;
            EnergyImpactCount = br.ReadInt32();
            if (EnergyImpactCount == -1) EnergyImpact = null; else {
                EnergyImpact = new List<clLogObject>();
                for (int it = 0; it < EnergyImpactCount; it++) {
                    type = br.ReadInt32();
                    if (type == -1) EnergyImpact.Add((clLogObject)null); else if (type == -2) {
                        ObjectID = br.ReadInt64();
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) EnergyImpact.Add((clLogObject)ClassCreator.StaticObjects[ObjectID]);
                        else EnergyImpact.Add((clLogObject)null);
                    }else
                        if (br.ContainReadObject(type)) EnergyImpact.Add((clLogObject)br.GetReadObject(type));
                        else {
                            clLogObject o = ClassCreator.Create(br.ReadString()) as clLogObject;
                            if (o != null) {
                                br.AddToReadObject(type, o);
                                o.DeserializeBin(br);
                            }
                            EnergyImpact.Add(o);
                        }
                }
            }
            // Read last, mirroring the write order.
            Time = br.ReadInt32();
        }

        /// <summary>
        /// Skips the class name and returns a new instance filled from the stream.
        /// </summary>
        public static clCharacterStatus DeserializeObject(byte[] data) {
            using (GBufferReader br = new GBufferReader(data)) {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Builds through the parameterless constructor, so the result has a hash and
        /// OnObjectCreated has fired before any field is read.
        /// </summary>
        public static clCharacterStatus DeserializeObject(GBufferReader br) {
            clCharacterStatus obj = new clCharacterStatus();
            obj.DeserializeBin(br);
            return obj;
        }
        #endregion

        #region Deserialize Version Safe
        /// <summary>
        /// Reads the field count and dispatches each field. Any exception stops the loop, is logged
        /// through Error.AddError, and makes the result false. Fields read before the failure stay
        /// applied, and fields absent from the stream keep their current values, whatever their
        /// order in the stream.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br) {
            bool isSuccess = true;
            try {
                int c = br.ReadInt32();//Fields count
                for (int i = 0; i < c; i++) {
                    DeserializeFieldVersionSafe(br);
                }
            } catch (Exception ex) {
                isSuccess = false;
                Error.AddError(ex.Message, "");
            }
            return isSuccess;
        }

        /// <summary>
        /// Tries the FieldID key first, then the name-and-type key, so a field is still found when
        /// only one of the two keys matches. A field matching neither is logged and skipped by
        /// jumping to its stored end position. A matched field is not checked against FieldEnd, so
        /// its reader must consume exactly its payload.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br) {
            string FieldID = br.ReadString();
            string FieldHashName = br.ReadString();
            int FieldEnd = br.ReadInt32();
            if (ReadField.ContainsKey(FieldID)) ReadField[FieldID](br, this);
            else {
                Error.AddError("DeserializeBinVersionSafe: HashID clCharacterStatus." + FieldHashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(FieldHashName)) ReadField[FieldHashName](br, this);
                else {
                    Error.AddError("DeserializeBinVersionSafe: HashName clCharacterStatus." + FieldHashName + " not found. Goto next field.", "");
                    br.Position = FieldEnd;
                }
            }
        }

        /// <summary>
        /// Decompresses the file before parsing. The overload called returns nothing, so a failure
        /// shows only in the error log.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName) {
            if (File.Exists(fileName)) {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// A missing file is ignored. Otherwise the class name is skipped and fields are read into
        /// this object.
        /// </summary>
        public void DeserializeFromBinFileVersionSafe(string fileName) {
            if (File.Exists(fileName)) {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Skips the class name, then reads fields; the success flag from the inner call is
        /// dropped.
        /// </summary>
        public void DeserializeBinVersionSafe(byte[] data) {
            using (GBufferReader br = new GBufferReader(data)) {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Decompresses, skips the class name, then reads fields.
        /// </summary>
        public void DeserializeBinVersionSafeZip(byte[] data) {
            byte[] buffer = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(buffer)) {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Skips the class name and returns a new instance filled by the version-safe reader.
        /// </summary>
        public static clCharacterStatus DeserializeObjectVersionSafe(byte[] data) {
            using (GBufferReader br = new GBufferReader(data)) {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// Returns the new object even when reading failed, holding whatever fields were read
        /// before the error.
        /// </summary>
        public static clCharacterStatus DeserializeObjectVersionSafe(GBufferReader br) {
            clCharacterStatus obj = new clCharacterStatus();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        #endregion

        /// <summary>
        /// Counts one progress step per item Save will write, so progress reaches its maximum as
        /// saving ends. For each non-null list it counts two steps for the header and Count, one
        /// per static, repeated or null element, a recursive count for each first-seen element, and
        /// one for the list end. It adds one step for a nonzero Time and one for each object
        /// boundary. Example: HealthImpact holding one static entry and one null, other lists null,
        /// Time 5 gives 1 + 2 + 1 + 1 + 1 + 1 + 1 = 8.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc) {
            pc.MaxValue++;
            if (HealthImpact != null) {
                pc.IncMax();
                pc.IncMax();
                for (int ie = 0; ie < HealthImpact.Count; ie++) {
                    if (HealthImpact[ie] != null) {
                        if (HealthImpact[ie].clLogObject_ObjectID != 0) {
                            pc.IncMax();
                        } else {
                            // pc.ObjSet mirrors the fs.ObjSet check in Save, so a shared entry is
                            // counted in full only once across all three lists.
                            if (!pc.ObjSet.Contains(HealthImpact[ie].GetHashCode())) {
                                pc.ObjSet.Add(HealthImpact[ie].GetHashCode());
                                HealthImpact[ie].CalcMaxSize(pc);
                            } else pc.IncMax();
                        }
                    } else pc.IncMax();
                }
                pc.IncMax();
            }
            if (StaminaImpact != null) {
                pc.IncMax();
                pc.IncMax();
                for (int ie = 0; ie < StaminaImpact.Count; ie++) {
                    if (StaminaImpact[ie] != null) {
                        if (StaminaImpact[ie].clLogObject_ObjectID != 0) {
                            pc.IncMax();
                        } else {
                            if (!pc.ObjSet.Contains(StaminaImpact[ie].GetHashCode())) {
                                pc.ObjSet.Add(StaminaImpact[ie].GetHashCode());
                                StaminaImpact[ie].CalcMaxSize(pc);
                            } else pc.IncMax();
                        }
                    } else pc.IncMax();
                }
                pc.IncMax();
            }
            if (EnergyImpact != null) {
                pc.IncMax();
                pc.IncMax();
                for (int ie = 0; ie < EnergyImpact.Count; ie++) {
                    if (EnergyImpact[ie] != null) {
                        if (EnergyImpact[ie].clLogObject_ObjectID != 0) {
                            pc.IncMax();
                        } else {
                            if (!pc.ObjSet.Contains(EnergyImpact[ie].GetHashCode())) {
                                pc.ObjSet.Add(EnergyImpact[ie].GetHashCode());
                                EnergyImpact[ie].CalcMaxSize(pc);
                            } else pc.IncMax();
                        }
                    } else pc.IncMax();
                }
                pc.IncMax();
            }
            // Matches Save, which writes Time only when it is nonzero.
            if (Time != 0) pc.IncMax();
            pc.MaxValue++;
        }

        /// <summary>
        /// When a tracker is given, sizes the progress first. Then builds the whole item stream in
        /// memory and writes the file in one call.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null) {
            if (prg != null) CalcMaxSize(prg);
            byte[] xdata = null;
            using (FileStringSaver fs = new FileStringSaver(prg)) {
                // The top-level object passes the class ID as its field ID and its unsigned hash
                // as Hash, which selects the long header form below.
                Save(fs, "clCharacterStatus", "1D49ED31ED056702", ((uint)GetHashCode()).ToString());
                xdata = fs.ToArray();
            }
            File.WriteAllBytes(fileName, xdata);
        }

        /// <summary>
        /// Produces the same items as Save, but the saver is created with the file name and writes
        /// there itself.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null) {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
                Save(fs, "clCharacterStatus", "1D49ED31ED056702", ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Writes an 'O' header, one block per non-null list, an optional Time item, and an 'E'
        /// item carrying objName and objID; Load stops at the first 'E' it meets at its own level.
        /// Nested entries are saved with an empty objID, which selects the short header without
        /// type fields. Null lists are not written at all, so Load leaves such a list as it was.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
            if (objID != "") fs.Write(new FSItem('O') {
                Name = objName,
                FieldType = "Class",
                ClassID = "1D49ED31ED056702",
                FieldID =  objID,
                KeyValue = key,
                Hash = objHash });
            else fs.Write(new FSItem('O') {
                Name = objName,
                KeyValue = key,
                Hash = objHash});
            // List block: an 'O' header with the list's FieldID and element ClassID, a Count item,
            // one item or nested object per slot, and an 'E' with the same FieldID, which Load
            // uses to find the end.
            if (HealthImpact != null) {
                fs.Write(new FSItem('O') {
                    Name = "HealthImpact",
                    FieldID = "7449ED40A005698A",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "3FCB970E0403A56B",
                    Hash = ((uint)HealthImpact.GetHashCode()).ToString()
                });
                fs.Write(new FSItem('P') {
                    Name = "Count",
                    FieldType = "Int",
                    Value = HealthImpact.Count.ToString()
                });
                for (int i = 0; i < HealthImpact.Count; i++) {
                    if (HealthImpact[i] != null) {
                        // An entry with a nonzero clLogObject_ObjectID is written as a StaticID
                        // reference only, and Load looks it up in ClassCreator.StaticObjects.
                        if (HealthImpact[i].clLogObject_ObjectID != 0) {
                            fs.Write(new FSItem('P') {
                                Name = "HealthImpact[" + i + "]",
                                StaticID = HealthImpact[i].clLogObject_ObjectID.ToString()
                            });
                        } else {
                            // The hash enters fs.ObjSet before the nested save, so a shared entry
                            // is written in full once. Every later slot holding it, here or in
                            // another list, becomes a 'P' item carrying just its Hash.
                            if (!fs.ObjSet.Contains(HealthImpact[i].GetHashCode())) {
                                fs.ObjSet.Add(HealthImpact[i].GetHashCode());
                                HealthImpact[i].Save(fs, "HealthImpact[" + i + "]", "", ((uint)HealthImpact[i].GetHashCode()).ToString());
                            }
                            else {
                                fs.Write(new FSItem('P') {
                                    Name = "HealthImpact[" + i + "]",
                                    Hash = ((uint)HealthImpact[i].GetHashCode()).ToString()
                                });
                            }
                        }
                    } else fs.Write(new FSItem('P') {
                        Name = "HealthImpact[" + i + "]",
                        Value = "null"
                    });
                }
                fs.Write(new FSItem('E') {
                    Name = "HealthImpact",
                    FieldID = "7449ED40A005698A"
                });
            }
            // Same block shape as HealthImpact, with this list's own FieldID, so Load can tell the
            // blocks apart.
            if (StaminaImpact != null) {
                fs.Write(new FSItem('O') {
                    Name = "StaminaImpact",
                    FieldID = "2F49ED54F7056C20",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "3FCB970E0403A56B",
                    Hash = ((uint)StaminaImpact.GetHashCode()).ToString()
                });
                fs.Write(new FSItem('P') {
                    Name = "Count",
                    FieldType = "Int",
                    Value = StaminaImpact.Count.ToString()
                });
                for (int i = 0; i < StaminaImpact.Count; i++) {
                    if (StaminaImpact[i] != null) {
                        if (StaminaImpact[i].clLogObject_ObjectID != 0) {
                            fs.Write(new FSItem('P') {
                                Name = "StaminaImpact[" + i + "]",
                                StaticID = StaminaImpact[i].clLogObject_ObjectID.ToString()
                            });
                        } else {
                            if (!fs.ObjSet.Contains(StaminaImpact[i].GetHashCode())) {
                                fs.ObjSet.Add(StaminaImpact[i].GetHashCode());
                                StaminaImpact[i].Save(fs, "StaminaImpact[" + i + "]", "", ((uint)StaminaImpact[i].GetHashCode()).ToString());
                            }
                            else {
                                fs.Write(new FSItem('P') {
                                    Name = "StaminaImpact[" + i + "]",
                                    Hash = ((uint)StaminaImpact[i].GetHashCode()).ToString()
                                });
                            }
                        }
                    } else fs.Write(new FSItem('P') {
                        Name = "StaminaImpact[" + i + "]",
                        Value = "null"
                    });
                }
                fs.Write(new FSItem('E') {
                    Name = "StaminaImpact",
                    FieldID = "2F49ED54F7056C20"
                });
            }
            // Same block shape once more. fs.ObjSet is shared across the lists, so entries already
            // written above appear here as Hash items only.
            if (EnergyImpact != null) {
                fs.Write(new FSItem('O') {
                    Name = "EnergyImpact",
                    FieldID = "7549ED5EB1056EB4",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "3FCB970E0403A56B",
                    Hash = ((uint)EnergyImpact.GetHashCode()).ToString()
                });
                fs.Write(new FSItem('P') {
                    Name = "Count",
                    FieldType = "Int",
                    Value = EnergyImpact.Count.ToString()
                });
                for (int i = 0; i < EnergyImpact.Count; i++) {
                    if (EnergyImpact[i] != null) {
                        if (EnergyImpact[i].clLogObject_ObjectID != 0) {
                            fs.Write(new FSItem('P') {
                                Name = "EnergyImpact[" + i + "]",
                                StaticID = EnergyImpact[i].clLogObject_ObjectID.ToString()
                            });
                        } else {
                            if (!fs.ObjSet.Contains(EnergyImpact[i].GetHashCode())) {
                                fs.ObjSet.Add(EnergyImpact[i].GetHashCode());
                                EnergyImpact[i].Save(fs, "EnergyImpact[" + i + "]", "", ((uint)EnergyImpact[i].GetHashCode()).ToString());
                            }
                            else {
                                fs.Write(new FSItem('P') {
                                    Name = "EnergyImpact[" + i + "]",
                                    Hash = ((uint)EnergyImpact[i].GetHashCode()).ToString()
                                });
                            }
                        }
                    } else fs.Write(new FSItem('P') {
                        Name = "EnergyImpact[" + i + "]",
                        Value = "null"
                    });
                }
                fs.Write(new FSItem('E') {
                    Name = "EnergyImpact",
                    FieldID = "7549ED5EB1056EB4"
                });
            }
            // Zero is not written, so on Load Time keeps whatever value it had.
            if (Time != 0) {
                fs.Write(new FSItem('P') {
                    Name = "Time",
                    FieldType = "Int",
                    FieldID = "174A12234E075CF5",
                    Value = Time.ToString()
                });
            }
            // Closes this object. objID is empty for nested entries, and their reader stops at any
            // 'E'.
            fs.Write(new FSItem('E') {
                Name = objName,
                FieldID = objID
            });
        }

        /// <summary>
        /// A missing file is ignored; otherwise the whole file is read into memory for the loader.
        /// </summary>
        public void Load(string fileName, ProgressCalc prg = null) {
            if (File.Exists(fileName)) {
                byte[] data = File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(data, prg)) {
                    Load(fs);
                }
            }
        }

        /// <summary>
        /// Same as Load, but the loader is given the file name and reads the file itself.
        /// </summary>
        public void LoadStr(string fileName, ProgressCalc prg = null) {
            if (File.Exists(fileName)) {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg)) {
                    Load(fs);
                }
            }
        }

        /// <summary>
        /// Reads items until this object's 'E' or the end of input, dispatching on FieldID; items
        /// with unknown IDs are read and dropped. Each case leaves the reader just after its
        /// field's closing item, so the next pass sees the next field.
        /// </summary>
        public void Load(FileStringLoader sr) {
            while (!sr.EndFile) {
                FSItem FieldFs = sr.Read();
                if (FieldFs.Mode == 'E') return; //Закончили чтение
                switch (FieldFs.FieldID) {
                    case "7449ED40A005698A":
                        // The header attributes are checked before the layout is trusted. On a
                        // mismatch the whole block is skipped by the scan after the loop.
                        if (FieldFs.ListType == "List" && FieldFs.FieldType == "Class" && FieldFs.ClassID == "3FCB970E0403A56B") {
                        FieldFs = sr.Read();
                        // A missing or unparsable Count gives 0. The list is sized to Count with
                        // null slots so each element can be assigned by index.
                        int.TryParse(FieldFs.Value, out int HealthImpactCount);
                        HealthImpact = new List<clLogObject>(new clLogObject[HealthImpactCount]);
                        for (int i = 0; i < HealthImpactCount; i++) {
                            FieldFs = sr.Read();
                            // A list end that arrives early stops filling, and the remaining slots
                            // stay null.
                            if (FieldFs.Mode == 'E' && FieldFs.FieldID == "7449ED40A005698A") break;
                            long ObjectID = 0;
                            uint hash = 0;
                            clLogObject lo = null;
                            // Resolution order: the static ID through ClassCreator.StaticObjects,
                            // then an object already loaded under this hash in sr.Objects, then a
                            // new object when the item opens one (any mode but 'P'). A 'P' item
                            // that resolves neither way, such as a saved null, leaves the slot
                            // null.
                            if (!string.IsNullOrEmpty(FieldFs.StaticID) && FieldFs.StaticID != "0") long.TryParse(FieldFs.StaticID, out ObjectID);
                            if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) lo = (clLogObject)ClassCreator.StaticObjects[ObjectID];
                            else {
                                if (!string.IsNullOrEmpty(FieldFs.Hash) && FieldFs.Hash != "0") uint.TryParse(FieldFs.Hash, out hash);
                                if (hash != 0 && sr.Exists(hash)) lo = (clLogObject)sr.Objects[hash];
                                else {
                                    if (FieldFs.Mode != 'P') {
                                        lo = new clLogObject();
                                        // Registered before Load, so later items carrying the same
                                        // hash resolve to this instance.
                                        if (hash != 0) sr.Objects[hash] = lo;
                                        lo.Load(sr);
                                    }
                                }
                            }
                            HealthImpact[i] = lo;
                        }
                        }
                        // After the loop, the last item read is normally the final element, so
                        // this scan consumes the list's own 'E'. Example: for Count 2, two element
                        // items are read, then the do-while reads the closing 'E'. The scan also
                        // stops at the end of input.
                        if (FieldFs.Mode != 'E' || (FieldFs.Mode == 'E' && FieldFs.FieldID != "7449ED40A005698A")) {
                            do FieldFs = sr.Read(); while((FieldFs.Mode != 'E' || (FieldFs.FieldID != "7449ED40A005698A")) && !sr.EndFile);
                        }
                        break;
                    case "2F49ED54F7056C20":
                        // Same steps as the HealthImpact case, keyed on StaminaImpact's FieldID,
                        // including the scan to its own closing item.
                        if (FieldFs.ListType == "List" && FieldFs.FieldType == "Class" && FieldFs.ClassID == "3FCB970E0403A56B") {
                        FieldFs = sr.Read();
                        int.TryParse(FieldFs.Value, out int StaminaImpactCount);
                        StaminaImpact = new List<clLogObject>(new clLogObject[StaminaImpactCount]);
                        for (int i = 0; i < StaminaImpactCount; i++) {
                            FieldFs = sr.Read();
                            if (FieldFs.Mode == 'E' && FieldFs.FieldID == "2F49ED54F7056C20") break;
                            long ObjectID = 0;
                            uint hash = 0;
                            clLogObject lo = null;
                            if (!string.IsNullOrEmpty(FieldFs.StaticID) && FieldFs.StaticID != "0") long.TryParse(FieldFs.StaticID, out ObjectID);
                            if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) lo = (clLogObject)ClassCreator.StaticObjects[ObjectID];
                            else {
                                if (!string.IsNullOrEmpty(FieldFs.Hash) && FieldFs.Hash != "0") uint.TryParse(FieldFs.Hash, out hash);
                                if (hash != 0 && sr.Exists(hash)) lo = (clLogObject)sr.Objects[hash];
                                else {
                                    if (FieldFs.Mode != 'P') {
                                        lo = new clLogObject();
                                        if (hash != 0) sr.Objects[hash] = lo;
                                        lo.Load(sr);
                                    }
                                }
                            }
                            StaminaImpact[i] = lo;
                        }
                        }
                        if (FieldFs.Mode != 'E' || (FieldFs.Mode == 'E' && FieldFs.FieldID != "2F49ED54F7056C20")) {
                            do FieldFs = sr.Read(); while((FieldFs.Mode != 'E' || (FieldFs.FieldID != "2F49ED54F7056C20")) && !sr.EndFile);
                        }
                        break;
                    case "7549ED5EB1056EB4":
                        // Same steps for EnergyImpact. sr.Objects is shared, so hashes loaded in
                        // earlier lists resolve here.
                        if (FieldFs.ListType == "List" && FieldFs.FieldType == "Class" && FieldFs.ClassID == "3FCB970E0403A56B") {
                        FieldFs = sr.Read();
                        int.TryParse(FieldFs.Value, out int EnergyImpactCount);
                        EnergyImpact = new List<clLogObject>(new clLogObject[EnergyImpactCount]);
                        for (int i = 0; i < EnergyImpactCount; i++) {
                            FieldFs = sr.Read();
                            if (FieldFs.Mode == 'E' && FieldFs.FieldID == "7549ED5EB1056EB4") break;
                            long ObjectID = 0;
                            uint hash = 0;
                            clLogObject lo = null;
                            if (!string.IsNullOrEmpty(FieldFs.StaticID) && FieldFs.StaticID != "0") long.TryParse(FieldFs.StaticID, out ObjectID);
                            if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) lo = (clLogObject)ClassCreator.StaticObjects[ObjectID];
                            else {
                                if (!string.IsNullOrEmpty(FieldFs.Hash) && FieldFs.Hash != "0") uint.TryParse(FieldFs.Hash, out hash);
                                if (hash != 0 && sr.Exists(hash)) lo = (clLogObject)sr.Objects[hash];
                                else {
                                    if (FieldFs.Mode != 'P') {
                                        lo = new clLogObject();
                                        if (hash != 0) sr.Objects[hash] = lo;
                                        lo.Load(sr);
                                    }
                                }
                            }
                            EnergyImpact[i] = lo;
                        }
                        }
                        if (FieldFs.Mode != 'E' || (FieldFs.Mode == 'E' && FieldFs.FieldID != "7549ED5EB1056EB4")) {
                            do FieldFs = sr.Read(); while((FieldFs.Mode != 'E' || (FieldFs.FieldID != "7549ED5EB1056EB4")) && !sr.EndFile);
                        }
                        break;
                    case "174A12234E075CF5":
                        if (FieldFs.FieldType == "Int") {
                            // An Int item with this ID is a single 'P' item, so nothing further
                            // needs skipping. The Mode guard keeps an end item with this ID from
                            // setting Time.
                            if (FieldFs.Mode != 'E' || FieldFs.FieldID != "174A12234E075CF5") Time = FieldFs.AsInt();
                            break;
                        }
                        // A Time item of another type is skipped up to a matching end item or the
                        // end of input.
                        if (FieldFs.Mode != 'E' || (FieldFs.Mode == 'E' && FieldFs.FieldID != "174A12234E075CF5")) {
                            do FieldFs = sr.Read(); while((FieldFs.Mode != 'E' || (FieldFs.FieldID != "174A12234E075CF5")) && !sr.EndFile);
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Parses the text and applies the 'clCharacterStatus' object as an overlay if it has any
        /// fields. The parsed root is freed in every case, including when LoadMod throws.
        /// </summary>
        public void LoadMod(string data) {
            using (GStringReader sr = new GStringReader(data)) {
                if (sr.RootObject != null) {
                    ReadItem Object = sr.RootObject.ReadObject("clCharacterStatus");
                    try {
                        if (Object != null && Object.Fields != null && Object.Fields.Count > 0) {
                            LoadMod(Object);
                        }
                    } catch (Exception e) {
                        throw e;
                    } finally {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Merges a mod into the current lists by static ID. Each child with a nonzero
        /// StaticObjectID updates the entry whose Static_ObjectID matches. If none matches, a new
        /// clLogObject is filled, appended, and registered under that ID in
        /// ClassCreator.StaticObjects and AllStaticObjects, replacing any earlier registration.
        /// Children without a static ID are ignored, nothing is removed, and the lists must be
        /// non-null. Time changes only when the mod has it.
        /// </summary>
        public void LoadMod(ReadItem sr) {
            if (sr == null) return;
            long ObjectID;
            ReadItem FieldItem;
            FieldItem = sr.ReadObject("HealthImpact");
            if (FieldItem != null) {
                foreach (KeyValuePair<string, ReadItem> el in FieldItem.Fields) {
                    ObjectID = 0;
                    if (el.Value.Exists("StaticObjectID")) ObjectID = el.Value.ReadInt64("StaticObjectID");
                    if (ObjectID != 0) {
                        clLogObject o = null;
                        // Linear search; if several entries share the ID, the first match is
                        // updated.
                        foreach (clLogObject lo in HealthImpact) {
                            if (lo != null && lo.Static_ObjectID == ObjectID) {
                                o = lo;
                                break;
                            }
                        }
                        if (o != null) {
                            o.LoadMod(el.Value);
                        } else {
                        if (sr.Exists("HealthImpact")) {
                            o = new clLogObject();
                            // The ID assigned after this call comes from the child's
                            // StaticObjectID and overrides anything the nested LoadMod set.
                            o.LoadMod(el.Value);
                            HealthImpact.Add(o);
                            if (el.Value.Exists("StaticObjectID")) {
                                o.clLogObject_ObjectID = el.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[o.clLogObject_ObjectID] = o;
                                ClassCreator.AllStaticObjects[o.clLogObject_ObjectID] = o;
                            }
                        }} 
                    }
                }
            }
            // Same merge rules applied to StaminaImpact.
            FieldItem = sr.ReadObject("StaminaImpact");
            if (FieldItem != null) {
                foreach (KeyValuePair<string, ReadItem> el in FieldItem.Fields) {
                    ObjectID = 0;
                    if (el.Value.Exists("StaticObjectID")) ObjectID = el.Value.ReadInt64("StaticObjectID");
                    if (ObjectID != 0) {
                        clLogObject o = null;
                        foreach (clLogObject lo in StaminaImpact) {
                            if (lo != null && lo.Static_ObjectID == ObjectID) {
                                o = lo;
                                break;
                            }
                        }
                        if (o != null) {
                            o.LoadMod(el.Value);
                        } else {
                        if (sr.Exists("StaminaImpact")) {
                            o = new clLogObject();
                            o.LoadMod(el.Value);
                            StaminaImpact.Add(o);
                            if (el.Value.Exists("StaticObjectID")) {
                                o.clLogObject_ObjectID = el.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[o.clLogObject_ObjectID] = o;
                                ClassCreator.AllStaticObjects[o.clLogObject_ObjectID] = o;
                            }
                        }} 
                    }
                }
            }
            // Same merge rules applied to EnergyImpact.
            FieldItem = sr.ReadObject("EnergyImpact");
            if (FieldItem != null) {
                foreach (KeyValuePair<string, ReadItem> el in FieldItem.Fields) {
                    ObjectID = 0;
                    if (el.Value.Exists("StaticObjectID")) ObjectID = el.Value.ReadInt64("StaticObjectID");
                    if (ObjectID != 0) {
                        clLogObject o = null;
                        foreach (clLogObject lo in EnergyImpact) {
                            if (lo != null && lo.Static_ObjectID == ObjectID) {
                                o = lo;
                                break;
                            }
                        }
                        if (o != null) {
                            o.LoadMod(el.Value);
                        } else {
                        if (sr.Exists("EnergyImpact")) {
                            o = new clLogObject();
                            o.LoadMod(el.Value);
                            EnergyImpact.Add(o);
                            if (el.Value.Exists("StaticObjectID")) {
                                o.clLogObject_ObjectID = el.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[o.clLogObject_ObjectID] = o;
                                ClassCreator.AllStaticObjects[o.clLogObject_ObjectID] = o;
                            }
                        }} 
                    }
                }
            }
            // Without a Time entry in the mod, the current Time is kept.
            if (sr.Exists("Time")) {
                Time = sr.ReadInt32("Time");
            }
        }

        /// <summary>
        /// Parses and frees the text exactly as LoadMod(string) does, but applies InitMod.
        /// </summary>
        public void InitMod(string data) {
            using (GStringReader sr = new GStringReader(data)) {
                if (sr.RootObject != null) {
                    ReadItem Object = sr.RootObject.ReadObject("clCharacterStatus");
                    try {
                        if (Object != null && Object.Fields != null && Object.Fields.Count > 0) {
                            InitMod(Object);
                        }
                    } catch (Exception e) {
                        throw e;
                    } finally {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Like LoadMod, but it only updates existing entries matched by Static_ObjectID. Unmatched
        /// children create and register nothing, and Time is not touched.
        /// </summary>
        public void InitMod(ReadItem sr) {
            if (sr == null) return;
            long ObjectID;
            ReadItem FieldItem;
            FieldItem = sr.ReadObject("HealthImpact");
            if (FieldItem != null) {
                foreach (KeyValuePair<string, ReadItem> el in FieldItem.Fields) {
                    ObjectID = 0;
                    if (el.Value.Exists("StaticObjectID")) ObjectID = el.Value.ReadInt64("StaticObjectID");
                    if (ObjectID != 0) {
                        clLogObject o = null;
                        foreach (clLogObject lo in HealthImpact) {
                            if (lo != null && lo.Static_ObjectID == ObjectID) {
                                o = lo;
                                break;
                            }
                        }
                        if (o != null) {
                            // Passes the child item to the entry's own InitMod; no list is changed
                            // in size.
                            o.InitMod(el.Value);
                        }
                    }
                }
            }
            FieldItem = sr.ReadObject("StaminaImpact");
            if (FieldItem != null) {
                foreach (KeyValuePair<string, ReadItem> el in FieldItem.Fields) {
                    ObjectID = 0;
                    if (el.Value.Exists("StaticObjectID")) ObjectID = el.Value.ReadInt64("StaticObjectID");
                    if (ObjectID != 0) {
                        clLogObject o = null;
                        foreach (clLogObject lo in StaminaImpact) {
                            if (lo != null && lo.Static_ObjectID == ObjectID) {
                                o = lo;
                                break;
                            }
                        }
                        if (o != null) {
                            o.InitMod(el.Value);
                        }
                    }
                }
            }
            FieldItem = sr.ReadObject("EnergyImpact");
            if (FieldItem != null) {
                foreach (KeyValuePair<string, ReadItem> el in FieldItem.Fields) {
                    ObjectID = 0;
                    if (el.Value.Exists("StaticObjectID")) ObjectID = el.Value.ReadInt64("StaticObjectID");
                    if (ObjectID != 0) {
                        clLogObject o = null;
                        foreach (clLogObject lo in EnergyImpact) {
                            if (lo != null && lo.Static_ObjectID == ObjectID) {
                                o = lo;
                                break;
                            }
                        }
                        if (o != null) {
                            o.InitMod(el.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty tag name falls back to the class name. Returns the text written by the overload
        /// below.
        /// </summary>
        public string Serialize(string tag_name) {
            if (tag_name == "") tag_name = "clCharacterStatus";
            using (GStringWriter sw = new GStringWriter()) {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes ClassID, then for each non-null list its Count and, per slot, either an
        /// '.ObjectID' field or a '.Hash' field plus the nested object the first time that hash
        /// appears. Null elements write nothing, and Deserialize reads them back as null.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name) {
            if (tag_name == "") tag_name = "clCharacterStatus";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // Deserialize compares this value and fills the object only when it matches.
            sw.WriteField("ClassID", 0x1D49ED31ED056702);
            if (HealthImpact != null) {
                sw.WriteObject("HealthImpact");
                sw.WriteField("Count", HealthImpact.Count);
                for (int i = 0; i < HealthImpact.Count; i++) {
                    if (HealthImpact[i] != null) {
                        if (HealthImpact[i].clLogObject_ObjectID != 0) {
                            sw.WriteField("HealthImpact[" + i + "].ObjectID", HealthImpact[i].clLogObject_ObjectID);
                        } else {
                            sw.WriteField("HealthImpact[" + i + "].Hash", HealthImpact[i].GetHashCode());
                            // The hash enters sw.ObjSet once the nested object has been written,
                            // and later slots with the same hash then write only their '.Hash'
                            // field.
                            if (!sw.ObjSet.Contains(HealthImpact[i].GetHashCode())) {
                                HealthImpact[i].Serialize(sw, "HealthImpact[" + i + "]");
                                sw.ObjSet.Add(HealthImpact[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("HealthImpact");
            }
            // Same shape for StaminaImpact. sw.ObjSet spans all lists, so entries already written
            // appear here as '.Hash' only.
            if (StaminaImpact != null) {
                sw.WriteObject("StaminaImpact");
                sw.WriteField("Count", StaminaImpact.Count);
                for (int i = 0; i < StaminaImpact.Count; i++) {
                    if (StaminaImpact[i] != null) {
                        if (StaminaImpact[i].clLogObject_ObjectID != 0) {
                            sw.WriteField("StaminaImpact[" + i + "].ObjectID", StaminaImpact[i].clLogObject_ObjectID);
                        } else {
                            sw.WriteField("StaminaImpact[" + i + "].Hash", StaminaImpact[i].GetHashCode());
                            if (!sw.ObjSet.Contains(StaminaImpact[i].GetHashCode())) {
                                StaminaImpact[i].Serialize(sw, "StaminaImpact[" + i + "]");
                                sw.ObjSet.Add(StaminaImpact[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("StaminaImpact");
            }
            if (EnergyImpact != null) {
                sw.WriteObject("EnergyImpact");
                sw.WriteField("Count", EnergyImpact.Count);
                for (int i = 0; i < EnergyImpact.Count; i++) {
                    if (EnergyImpact[i] != null) {
                        if (EnergyImpact[i].clLogObject_ObjectID != 0) {
                            sw.WriteField("EnergyImpact[" + i + "].ObjectID", EnergyImpact[i].clLogObject_ObjectID);
                        } else {
                            sw.WriteField("EnergyImpact[" + i + "].Hash", EnergyImpact[i].GetHashCode());
                            if (!sw.ObjSet.Contains(EnergyImpact[i].GetHashCode())) {
                                EnergyImpact[i].Serialize(sw, "EnergyImpact[" + i + "]");
                                sw.ObjSet.Add(EnergyImpact[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("EnergyImpact");
            }
            // Time is always written here, which matches the unconditional read in Deserialize.
            sw.WriteField("Time", Time);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root, or when the tag is missing or has no fields.
        /// </summary>
        public static clCharacterStatus Deserialize(string data, string tag_name, bool isStatic = false) {
            if (tag_name == "") tag_name = "clCharacterStatus";
            using (GStringReader sr = new GStringReader(data)) {
                if (sr.RootObject != null) {
                    ReadItem Object = sr.RootObject.ReadObject(tag_name);
                    try {
                        if (Object != null && Object.Fields != null && Object.Fields.Count > 0) {
                            clCharacterStatus o = new clCharacterStatus();
                            // A ClassID other than this class's yields a new, unfilled instance
                            // rather than null.
                            if (Object.ReadInt64("ClassID") == 0x1D49ED31ED056702) o.Deserialize(Object, isStatic);
                            return o;
                        }
                    } catch (Exception e) {
                        throw e;
                    } finally {
                        sr.RootObject.Free();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces all three lists with empty ones first, so a list missing from the text ends up
        /// empty rather than null or unchanged.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false) {
            HealthImpact = new List<clLogObject>();
            StaminaImpact = new List<clLogObject>();
            EnergyImpact = new List<clLogObject>();
            if (sr != null) {
                int hash = 0;
                int c;
                long ObjectID = 0;
                ReadItem subsr = null;
                // With isStatic, the StaticObjectID is kept as this object's ID and registered in
                // ClassCreator.AllStaticObjects unless that ID is already there, so the first
                // registration stays.
                if (sr.Exists("StaticObjectID") & isStatic) {
                    clCharacterStatus_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clCharacterStatus_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clCharacterStatus_ObjectID)) ClassCreator.AllStaticObjects[clCharacterStatus_ObjectID] = this;
                }
                subsr = sr.ReadObject("HealthImpact");
                if (subsr != null) {
                    c = subsr.ReadInt32("Count");
                    HealthImpact = new List<clLogObject>(new clLogObject[c]);
                    for (int i = 0; i < c; i++) {
                        // Per slot: an '.ObjectID' key resolves through ClassCreator.StaticObjects
                        // and leaves null if the ID is unregistered. Otherwise, a hash already in
                        // the reader's Objects is reused, or the nested object is read and then
                        // registered under its nonzero hash. A slot with neither key stays null.
                        if (subsr.Exists("HealthImpact[" + i + "].ObjectID")) {
                            ObjectID = subsr.ReadInt64("HealthImpact[" + i + "].ObjectID");
                            if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) HealthImpact[i] = (clLogObject)ClassCreator.StaticObjects[ObjectID];
                        } else if (subsr.Exists("HealthImpact[" + i + "]") || subsr.Exists("HealthImpact[" + i + "].Hash")) {
                            hash = subsr.ReadInt32("HealthImpact[" + i + "].Hash");
                            if (hash != 0 && subsr.StringReader.Exists(hash)) {
                                HealthImpact[i] = (clLogObject)subsr.StringReader.Objects[hash];
                            } else {
                                HealthImpact[i] = new clLogObject();
                                ReadItem NewEl = subsr.ReadObject("HealthImpact[" + i + "]");
                                HealthImpact[i].Deserialize(NewEl, isStatic);
                                // Later slots with the same hash, in this list or the two below,
                                // reuse this instance through the shared StringReader.
                                if (hash != 0) subsr.StringReader.Objects[hash] = HealthImpact[i];
                            } 
                        }
                    }
                }
                // Same slot rules for StaminaImpact. Slots are preallocated to Count, so their
                // indices match those written by Serialize.
                subsr = sr.ReadObject("StaminaImpact");
                if (subsr != null) {
                    c = subsr.ReadInt32("Count");
                    StaminaImpact = new List<clLogObject>(new clLogObject[c]);
                    for (int i = 0; i < c; i++) {
                        if (subsr.Exists("StaminaImpact[" + i + "].ObjectID")) {
                            ObjectID = subsr.ReadInt64("StaminaImpact[" + i + "].ObjectID");
                            if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) StaminaImpact[i] = (clLogObject)ClassCreator.StaticObjects[ObjectID];
                        } else if (subsr.Exists("StaminaImpact[" + i + "]") || subsr.Exists("StaminaImpact[" + i + "].Hash")) {
                            hash = subsr.ReadInt32("StaminaImpact[" + i + "].Hash");
                            if (hash != 0 && subsr.StringReader.Exists(hash)) {
                                StaminaImpact[i] = (clLogObject)subsr.StringReader.Objects[hash];
                            } else {
                                StaminaImpact[i] = new clLogObject();
                                ReadItem NewEl = subsr.ReadObject("StaminaImpact[" + i + "]");
                                StaminaImpact[i].Deserialize(NewEl, isStatic);
                                if (hash != 0) subsr.StringReader.Objects[hash] = StaminaImpact[i];
                            } 
                        }
                    }
                }
                // Same slot rules for EnergyImpact.
                subsr = sr.ReadObject("EnergyImpact");
                if (subsr != null) {
                    c = subsr.ReadInt32("Count");
                    EnergyImpact = new List<clLogObject>(new clLogObject[c]);
                    for (int i = 0; i < c; i++) {
                        if (subsr.Exists("EnergyImpact[" + i + "].ObjectID")) {
                            ObjectID = subsr.ReadInt64("EnergyImpact[" + i + "].ObjectID");
                            if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) EnergyImpact[i] = (clLogObject)ClassCreator.StaticObjects[ObjectID];
                        } else if (subsr.Exists("EnergyImpact[" + i + "]") || subsr.Exists("EnergyImpact[" + i + "].Hash")) {
                            hash = subsr.ReadInt32("EnergyImpact[" + i + "].Hash");
                            if (hash != 0 && subsr.StringReader.Exists(hash)) {
                                EnergyImpact[i] = (clLogObject)subsr.StringReader.Objects[hash];
                            } else {
                                EnergyImpact[i] = new clLogObject();
                                ReadItem NewEl = subsr.ReadObject("EnergyImpact[" + i + "]");
                                EnergyImpact[i].Deserialize(NewEl, isStatic);
                                if (hash != 0) subsr.StringReader.Objects[hash] = EnergyImpact[i];
                            } 
                        }
                    }
                }
                // Read without an Exists check; Serialize always writes Time.
                Time = sr.ReadInt32("Time");
            }
        }
     }
}
