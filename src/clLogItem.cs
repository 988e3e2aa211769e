/*
 * Holds a log record of an old integer value, a new integer value and a name, and moves it through
 * four storage formats. The plain binary format writes the three fields in a fixed order after a
 * type-name string. The version-safe binary format tags each field with two keys and an end
 * offset, so a reader can match fields by key or skip them. The FileStringSaver/FileStringLoader
 * format uses tagged items keyed by field IDs, and the GStringWriter/GStringReader text format
 * uses named fields. File and byte-array entry points build a writer or reader and hand it to the
 * GBufferWriter/GBufferReader overloads. The readers first skip the leading type-name string.
 */
using LogicEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace LogicEngine {
    public class clLogItem : LogicEngine.ISerializeBin {
        /// <summary>
        /// Raised only by the parameterless constructor, after the hash is assigned; the copy
        /// constructor does not raise it.
        /// </summary>
        public static Action<clLogItem> OnObjectCreated = null;

        public string EditorObjectName {
            get; set;
        }

        /// <summary>
        /// Set only by Deserialize when it is called with isStatic and the text has a
        /// StaticObjectID field; Static_ObjectID exposes it read-only.
        /// </summary>
        public long clLogItem_ObjectID = 0;
        public long Static_ObjectID { get { return clLogItem_ObjectID; } }

        public clLogItem PrototypeObject = null;

        public int OldValue = 0;

        public int NewValue = 0;

        public string Name = "";

        #region Системное: Конструктор - Деструктор

        /// <summary>
        /// The hash is assigned before the callback runs, so handlers already see a nonzero HashID.
        /// </summary>
        public clLogItem() {
            hashID = ClassCreator.NewHash;

            if(OnObjectCreated != null) OnObjectCreated(this);
        }

        #endregion

        /// <summary>
        /// Adds nothing to the list in this class.
        /// </summary>
        public virtual void GetFieldList(List<object> list, bool goInDeep = false) {
        }

        /// <summary>
        /// Adds nothing to the list in this class.
        /// </summary>
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
        }

        ~clLogItem() {
        }

        #region Системное: Копирование/Сброс

        /// <summary>
        /// Copies only OldValue, NewValue and Name; the object ID, PrototypeObject,
        /// EditorObjectName and hash stay as they were. A null source leaves this object unchanged.
        /// </summary>
        public void CopyFrom(clLogItem obj) {
            if(obj == null) return;

            OldValue = obj.OldValue;
            NewValue = obj.NewValue;
            Name = obj.Name;
        }

        /// <summary>
        /// Copies the same three fields as CopyFrom but assigns no hash and raises no
        /// OnObjectCreated; HashID assigns the hash later, on first read.
        /// </summary>
        public clLogItem(clLogItem obj) {
            if(obj == null) return;

            OldValue = obj.OldValue;
            NewValue = obj.NewValue;
            Name = obj.Name;
        }

        public void Clear() {
            OldValue = 0;
            NewValue = 0;
            Name = "";
        }

        #endregion

        #region Системное: Клонирование

        /// <summary>
        /// Built with the copy constructor, so the clone shares only the three data fields and gets
        /// its own hash when HashID is first read.
        /// </summary>
        public clLogItem Clone() {
            return new clLogItem(this);
        }

        #endregion

        #region Системное: Сериализация

        public void SerializeToBinFile(string fileName) { File.WriteAllBytes(fileName, SerializeBin()); }

        public void SerializeToBinFileZip(string fileName) { File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin())); }

        /// <summary>
        /// The writer is disposed only after ToArray has captured the bytes, because the return
        /// sits inside the using block.
        /// </summary>
        public byte[] SerializeBin() {
            using(GBufferWriter bw = new GBufferWriter()) {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        public byte[] SerializeBinZip() {
            using(GBufferWriter bw = new GBufferWriter()) {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Layout is the type name, then OldValue, NewValue and Name. DeserializeBin(GBufferReader)
        /// reads the same three fields in the same order, but it expects its caller to have
        /// consumed the type name already.
        /// </summary>
        public void SerializeBin(GBufferWriter bw) {
            bw.Write("clLogItem");
            bw.Write(OldValue);
            bw.Write(NewValue);
            bw.Write(Name);
        }

        #endregion

        #region Системное: Версионная сериализация

        public void SerializeToBinFileVersionSafe(string fileName) { File.WriteAllBytes(fileName, SerializeBinVersionSafe()); }

        public void SerializeToBinFileVersionSafeZip(string fileName) { File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe())); }

        public byte[] SerializeBinVersionSafe() {
            using(GBufferWriter bw = new GBufferWriter()) {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        public byte[] SerializeBinVersionSafeZip() {
            using(GBufferWriter bw = new GBufferWriter()) {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// After the type name comes a field count, then one block per field. Each block holds a
        /// numeric-hash key, a name/type key, the offset just past the value, and the value itself.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw) {
            bw.Write("clLogItem");
            // The count must equal the number of field blocks written below, because
            // DeserializeBinVersionSafe reads exactly this many blocks.
            bw.Write(3);

            int pos1, pos2;
            bw.Write(Utils.GetHash(5066412619378387171L, 1L));
            bw.Write(Utils.GetHash("OldValue", "int"));
            // An int placeholder is written and the value follows it. The writer then seeks back
            // and overwrites the placeholder with the end offset. If the placeholder starts at
            // offset p and the value ends at offset q, the slot at p ends up holding q, and
            // writing resumes at q.
            pos1 = bw.Position;
            bw.Write(pos1);
            bw.Write(OldValue);
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;

            // Same backpatch pattern as OldValue.
            bw.Write(Utils.GetHash(1607648153393883573L, 1L));
            bw.Write(Utils.GetHash("NewValue", "int"));
            pos1 = bw.Position;
            bw.Write(pos1);
            bw.Write(NewValue);
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;

            // Same backpatch pattern; the end offset also covers the variable-length string.
            bw.Write(Utils.GetHash(1038665353924729746L, 4L));
            bw.Write(Utils.GetHash("Name", "string"));
            pos1 = bw.Position;
            bw.Write(pos1);
            bw.Write(Name);
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;
        }

        #endregion

        #region Системное: Десериализация

        /// <summary>
        /// A missing file is ignored and the fields keep their current values.
        /// </summary>
        public void DeserializeFromBinFile(string fileName) { if(File.Exists(fileName)) { DeserializeBin(File.ReadAllBytes(fileName)); } }

        public void DeserializeFromBinFileZip(string fileName) { if(File.Exists(fileName)) { DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName))); } }

        /// <summary>
        /// The leading type name is read and discarded without checking that it matches.
        /// </summary>
        public void DeserializeBin(byte[] data) {
            using(GBufferReader br = new GBufferReader(data, 0)) {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Decompresses first, then follows the same steps as DeserializeBin(byte[]).
        /// </summary>
        public void DeserializeBinZip(byte[] data) {
            byte[] data2 = Utils.DecompressData(data);

            using(GBufferReader br = new GBufferReader(data2, 0)) {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        public void DeserializeBin(GBufferReader br) {
            OldValue = br.ReadInt32();
            NewValue = br.ReadInt32();
            Name = br.ReadString();
        }

        /// <summary>
        /// Creates a new instance, so OnObjectCreated fires before the fields are filled.
        /// </summary>
        public static clLogItem DeserializeObject(byte[] data) {
            using(GBufferReader br = new GBufferReader(data, 0)) {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        public static clLogItem DeserializeObject(GBufferReader br) {
            clLogItem obj = new clLogItem();
            obj.DeserializeBin(br);
            return obj;
        }

        #endregion

        #region Системное: Версионная десериализация

        /// <summary>
        /// Reads the field count and then that many field blocks. Any exception is logged through
        /// Error.AddError and turned into a false return. Fields read before the failure keep their
        /// new values.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br) {
            bool result = true;

            try {
                int count = br.ReadInt32();

                for(int i = 0; i < count; i++) {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch(Exception e) {
                result = false;
                Error.AddError(e.Message, "");
            }

            return result;
        }

        /// <summary>
        /// Tries the reader registered for the first key, then the one for the second key, logging
        /// each miss. If neither key is known, it jumps to the stored end offset so the next block
        /// can still be read. When a reader is found, the position is not moved to NextPosition, so
        /// that reader must consume exactly the bytes of its value.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br) {
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int NextPosition = br.ReadInt32();

            if(ReadField.ContainsKey(hashID)) ReadField[hashID](br, this);
            else {
                Error.AddError("DeserializeBinVersionSafe: HashID clLogItem." + hashName + " not found. Try load by hashName...", "");

                if(ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
                else {
                    Error.AddError("DeserializeBinVersionSafe: HashName clLogItem." + hashName + " not found. Goto next field.", "");
                    br.Position = NextPosition;
                }
            }
        }

        /// <summary>
        /// Decompresses the file bytes and passes them to DeserializeBinVersionSafe(byte[]), which
        /// skips the type name. A missing file is ignored.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName) { if(File.Exists(fileName)) { DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName))); } }

        public void DeserializeFromBinFileVersionSafe(string fileName) { if(File.Exists(fileName)) { DeserializeBinVersionSafe(File.ReadAllBytes(fileName)); } }

        /// <summary>
        /// Skips the type name, and then the field count is the first value read.
        /// </summary>
        public void DeserializeBinVersionSafe(byte[] data) {
            using(GBufferReader br = new GBufferReader(data, 0)) {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public void DeserializeBinVersionSafeZip(byte[] data) {
            byte[] data2 = Utils.DecompressData(data);

            using(GBufferReader br = new GBufferReader(data2, 0)) {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public static clLogItem DeserializeObjectVersionSafe(byte[] data) {
            using(GBufferReader br = new GBufferReader(data, 0)) {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Returns the object even when loading failed; the bool result of
        /// DeserializeBinVersionSafe is not passed on.
        /// </summary>
        public static clLogItem DeserializeObjectVersionSafe(GBufferReader br) {
            clLogItem obj = new clLogItem();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        private delegate void DReadclLogItemField(GBufferReader br, clLogItem obj);

        /// <summary>
        /// Static and shared by all instances. Each field's reader is stored under both of its
        /// keys, so a block tagged with either key finds the same lambda.
        /// </summary>
        private static Dictionary<string, DReadclLogItemField> ReadField = new Dictionary<string, DReadclLogItemField>();

        /// <summary>
        /// Each line uses a chained assignment to register one lambda under the name/type key and
        /// the numeric-hash key written by SerializeBinVersionSafe.
        /// </summary>
        static clLogItem() {
            ReadField[Utils.GetHash("OldValue", "int")] = ReadField[Utils.GetHash(5066412619378387171L, 1L)] = (GBufferReader br, clLogItem obj) => { obj.OldValue = br.ReadInt32(); };
            ReadField[Utils.GetHash("NewValue", "int")] = ReadField[Utils.GetHash(1607648153393883573L, 1L)] = (GBufferReader br, clLogItem obj) => { obj.NewValue = br.ReadInt32(); };
            ReadField[Utils.GetHash("Name", "string")] = ReadField[Utils.GetHash(1038665353924729746L, 4L)] = (GBufferReader br, clLogItem obj) => { obj.Name = br.ReadString(); };
        }

        #endregion

        /// <summary>
        /// Zero means no hash has been assigned yet.
        /// </summary>
        private int hashID = 0;

        /// <summary>
        /// The hash code comes from the assigned hash, not from field values, so two objects with
        /// equal fields usually hash differently.
        /// </summary>
        public override int GetHashCode() { return HashID; }
        public int HashID {
            get {
                // Objects made by the copy constructor arrive here with 0 and get their hash on
                // this first read.
                if(hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }

        /// <summary>
        /// Counts one step for the opening item, one for each field that Save will write, and one
        /// for the closing item. For example, OldValue 5, NewValue 0 and Name "x" give two fixed
        /// increments plus two IncMax(1) calls.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc) {
            pc.MaxValue++;

            if(OldValue != 0) pc.IncMax(1);
            if(NewValue != 0) pc.IncMax(1);
            if(Name != "") pc.IncMax(1);

            pc.MaxValue++;
        }

        /// <summary>
        /// The progress maximum is set before saving, so the saver can report against it. The item
        /// stream is built in memory and written to the file in one call.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null) {
            if(prg != null) CalcMaxSize(prg);

            byte[] data = null;

            using(FileStringSaver fs = new FileStringSaver(prg)) {
                // The object's hash is cast to uint so the text form of a negative hash has no
                // minus sign.
                Save(fs, "clLogItem", "6A4F836300A5E72E", ((uint)GetHashCode()).ToString(), "");

                data = fs.ToArray();
            }

            File.WriteAllBytes(fileName, data);
        }

        /// <summary>
        /// The saver is opened on the file itself, so nothing is written by this method after the
        /// using block closes it.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null) {
            if(prg != null) CalcMaxSize(prg);

            using(FileStringSaver fs = new FileStringSaver(fileName, prg)) {
                Save(fs, "clLogItem", "6A4F836300A5E72E", ((uint)GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// Writes an opening 'O' item, one 'P' item per field that is not at its default, and a
        /// closing 'E' item. The opening item carries class and field IDs only when objID is
        /// non-empty. Omitted fields are not touched by Load, so loading into a used object keeps
        /// its old values for them.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
            if(objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "6A4F836300A5E72E", FieldID = objID, KeyValue = key, Hash = objHash }); else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            if(OldValue != 0) fs.Write(new FSItem('P') { Name = "OldValue", FieldType = "Int", FieldID = "464F836F2F9AE8E3", Value = OldValue.ToString() });
            if(NewValue != 0) fs.Write(new FSItem('P') { Name = "NewValue", FieldType = "Int", FieldID = "164F837A52DAE9B5", Value = NewValue.ToString() });
            if(!string.IsNullOrEmpty(Name)) fs.Write(new FSItem('P') { Name = "Name", FieldType = "String", FieldID = "0E6A14A2E5305B92", Value = Name.ToString() });

            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// A missing file is ignored.
        /// </summary>
        public void Load(string fileName, ProgressCalc prg = null) {
            if(File.Exists(fileName)) {
                byte[] data = File.ReadAllBytes(fileName);

                using(FileStringLoader fs = new FileStringLoader(data, prg)) {
                    Load(fs);
                }
            }
        }

        public void LoadStr(string fileName, ProgressCalc prg = null) {
            if(File.Exists(fileName)) {
                using(FileStringLoader fs = new FileStringLoader(fileName, prg)) {
                    Load(fs);
                }
            }
        }

        /// <summary>
        /// Reads items until the first 'E' item or the end of the data, and matches each one by
        /// FieldID. A matching ID with an unexpected FieldType is treated as a nested block and
        /// skipped up to the 'E' item carrying the same ID. Unknown IDs fall through the switch and
        /// are ignored.
        /// </summary>
        public void Load(FileStringLoader sr) {
            while(!sr.EndFile) {
                FSItem fs = sr.Read();

                if(fs.Mode == 'E') break;

                switch(fs.FieldID) {
                    case "464F836F2F9AE8E3":
                        if(fs.FieldType == "Int") {
                            if(!(fs.Mode == 'E' && fs.FieldID == "464F836F2F9AE8E3")) OldValue = fs.AsInt();
                        }
                        else if(!(fs.Mode == 'E' && fs.FieldID == "464F836F2F9AE8E3")) {
                            // Skipping stops at the matching 'E' item or at the end of the file,
                            // whichever comes first.
                            do {
                                fs = sr.Read();
                            } while(!(fs.Mode == 'E' && fs.FieldID == "464F836F2F9AE8E3" || sr.EndFile));
                        }
                        break;

                    case "164F837A52DAE9B5":
                        if(fs.FieldType == "Int") {
                            if(!(fs.Mode == 'E' && fs.FieldID == "164F837A52DAE9B5")) NewValue = fs.AsInt();
                        }
                        else if(!(fs.Mode == 'E' && fs.FieldID == "164F837A52DAE9B5")) {
                            do {
                                fs = sr.Read();
                            } while(!(fs.Mode == 'E' && fs.FieldID == "164F837A52DAE9B5" || sr.EndFile));
                        }
                        break;

                    case "0E6A14A2E5305B92":
                        if(fs.FieldType == "String") {
                            if(!(fs.Mode == 'E' && fs.FieldID == "0E6A14A2E5305B92")) Name = fs.AsString();
                        }
                        else if(!(fs.Mode == 'E' && fs.FieldID == "0E6A14A2E5305B92")) {
                            do {
                                fs = sr.Read();
                            } while(!(fs.Mode == 'E' && fs.FieldID == "0E6A14A2E5305B92" || sr.EndFile));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Parses the text, looks for a "clLogItem" object and applies it only when that object has
        /// at least one field. The root object is freed in the finally block whether or not LoadMod
        /// throws.
        /// </summary>
        public void LoadMod(string data) {
            using(GStringReader sr = new GStringReader(data)) {
                if(sr.RootObject != null) {
                    var ritem = sr.RootObject.ReadObject("clLogItem");

                    try {
                        if(ritem != null && ritem.Fields != null && ritem.Fields.Count > 0) {
                            LoadMod(ritem);
                        }
                    }
                    catch(Exception e) {
                        throw e;
                    }
                    finally {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Overlays only the fields present in the item, so absent fields keep their current
        /// values.
        /// </summary>
        public void LoadMod(ReadItem sr) {
            if(sr == null) return;

            if(sr.Exists("OldValue")) {
                OldValue = (int)sr.ReadInt32("OldValue");
            }

            if(sr.Exists("NewValue")) {
                NewValue = (int)sr.ReadInt32("NewValue");
            }

            if(sr.Exists("Name")) {
                Name = (string)sr.ReadString("Name");
            }
        }

        /// <summary>
        /// Follows the same parse and free path as LoadMod(string) but ends in InitMod(ReadItem).
        /// </summary>
        public void InitMod(string data) {
            using(GStringReader sr = new GStringReader(data)) {
                if(sr.RootObject != null) {
                    var ritem = sr.RootObject.ReadObject("clLogItem");

                    try {
                        if(ritem != null && ritem.Fields != null && ritem.Fields.Count > 0) {
                            InitMod(ritem);
                        }
                    }
                    catch(Exception e) {
                        throw e;
                    }
                    finally {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Changes no fields; it only returns early on null.
        /// </summary>
        public void InitMod(ReadItem sr) {
            if(sr == null) return;

        }

        /// <summary>
        /// An empty tag name falls back to "clLogItem", which Deserialize also uses as its default.
        /// </summary>
        public string Serialize(string tag_name) {
            if(tag_name == "") tag_name = "clLogItem";

            using(GStringWriter sw = new GStringWriter()) {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// The ClassID written here is the value that Deserialize compares before it reads any
        /// fields.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name) {
            if(tag_name == "") tag_name = "clLogItem";
            if(sw == null) sw = new GStringWriter();

            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 7660485952416376622L);
            sw.WriteField("OldValue", OldValue);
            sw.WriteField("NewValue", NewValue);
            sw.WriteField("Name", Name);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root or the named object has no fields. When the
        /// ClassID differs, it returns a new object with default values instead of null.
        /// </summary>
        public static clLogItem Deserialize(string data, string tag_name, bool isStatic = false) {
            if(tag_name == "") tag_name = "clLogItem";

            using(GStringReader sr = new GStringReader(data)) {
                if(sr.RootObject != null) {
                    var ritem = sr.RootObject.ReadObject(tag_name);

                    try {
                        if(ritem != null && ritem.Fields != null && ritem.Fields.Count > 0) {
                            clLogItem obj = new clLogItem();

                            long classHash = ritem.ReadInt64("ClassID");
                            if(classHash == 7660485952416376622L) obj.Deserialize(ritem, isStatic);

                            return obj;
                        }
                    }
                    catch(Exception e) {
                        throw e;
                    }
                    finally {
                        sr.RootObject.Free();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A null item does nothing. With isStatic set, a nonzero StaticObjectID registers this
        /// object in ClassCreator.AllStaticObjects unless that ID is already taken, so the first
        /// object loaded with an ID keeps it.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false) {
            if(sr == null) {
            }
            else {
                if(sr.Exists("StaticObjectID") & isStatic) {
                    clLogItem_ObjectID = sr.ReadInt64("StaticObjectID");

                    if(clLogItem_ObjectID != 0) if(ClassCreator.AllStaticObjects.ContainsKey(clLogItem_ObjectID) == false) ClassCreator.AllStaticObjects[clLogItem_ObjectID] = this;
                }

                // Unlike LoadMod, all three fields are read without an Exists check.
                OldValue = (int)sr.ReadInt32("OldValue");
                NewValue = (int)sr.ReadInt32("NewValue");
                Name = (string)sr.ReadString("Name");
            }
        }
    }
}
