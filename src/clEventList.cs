/*
    1BEDC8EAAD09D5E5 - Waiting:IAbility - List of component which are waiting for something.
    <Abilities Disabled="False">
        <IAbility ID="419271136">
            <Descr>
                <Value>Waiting:IAbility</Value>
            </Descr>
            <SkillLabel>Waiting:IAbility</SkillLabel>
            <SkillType>Core</SkillType>
        </IAbility>
    </Abilities>
*/

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;


namespace LogicEngine
{
    /// <summary>
    /// Holds a list of IAbility components and moves the object between memory and several storage
    /// forms: plain binary, binary with a field count for version-tolerant reading, a tagged item
    /// stream through FileStringSaver and FileStringLoader, and a JSON-style text form. Each form
    /// has file, byte-array and stream-level entry points. The outer entry points only open a file
    /// or buffer, optionally compress or decompress through Utils, and hand off to the stream-level
    /// method. The writers record a header: the class name, a zero field count, an opening and
    /// closing item pair, or a ClassID field. Text deserialization in static mode can register the
    /// instance in ClassCreator.AllStaticObjects under its StaticObjectID.
    /// </summary>
    public class clEventList : ISerializeBin
    {
        #region CE and static object list
        /// <summary>
        /// Static, so one subscriber list is shared by every instance; only the parameterless
        /// constructor raises it, passing the new object.
        /// </summary>
        public static Action<clEventList> OnObjectCreated;

        public string EditorObjectName{ get; set; }

        /// <summary>
        /// Starts at zero and is set only by Deserialize when isStatic is true and the text carries
        /// a StaticObjectID.
        /// </summary>
        public long clEventList_ObjectID;
        public long Static_ObjectID
        {
            get{ return clEventList_ObjectID; }
        }

        /// <summary>
        /// Signature of a per-field reader used by version-safe loading: it consumes one field's
        /// bytes from the reader and stores the value on the given instance.
        /// </summary>
        private delegate void DReadclEventListField(GBufferReader br, clEventList obj);

        /// <summary>
        /// Keyed by a field's hash name or plain name; DeserializeFieldVersionSafe tries the hash
        /// name first, then the plain name.
        /// </summary>
        private static Dictionary<String, DReadclEventListField> ReadField =
            new Dictionary<String, DReadclEventListField>();

        private int hashID = 0;
        /// <summary>
        /// Hashing follows the assigned HashID and not the Events content, so two instances with
        /// equal lists still hash differently.
        /// </summary>
        public override int GetHashCode() { return HashID; }
        public int HashID
        {
            get
            {
                // Zero means no hash has been assigned yet, for example after the copy
                // constructor, which never sets hashID; the first read then fetches one from
                // ClassCreator.
                if (hashID == 0)
                    Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID; 
            }
        }
        #endregion

        public clEventList()
        {
            // Assigns the hash eagerly, so HashID on an instance built here never takes the lazy
            // branch.
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        public clEventList PrototypeObject = null;

        // List of component.
        public List<IAbility> Events = new List<IAbility>();

        // GetFieldList...
        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }

        // GetAbilityFieldList...
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }

        ~clEventList()
        {
        }

        #region Copy & Clear
        public void CopyFrom(clEventList obj)
        {
            if (obj == null) return;

            // Replaces the reference with a new list holding the same IAbility objects, so the
            // elements are shared and later adds or removes on either list stay separate. A null
            // source list makes this list null as well.
            this.Events = obj.Events == null ? null : new List<IAbility>(obj.Events);
        }

        // Copy Constructor
        public clEventList(clEventList obj)
        {
            // A null source leaves the default empty Events list in place. This constructor
            // neither assigns hashID nor raises OnObjectCreated.
            if (obj == null) return;

            if(obj.Events != null)
            {
                this.Events = new List<IAbility>();
                // Copies element references one by one, giving the same shallow result as
                // CopyFrom.
                for (int i = 0; i < obj.Events.Count; i++)
                {
                    this.Events.Add(obj.Events[i]);
                }
            }
            else
                this.Events = null;

        }

        public void Clear()
        {
            // Empties the existing list instance in place, so any other holder of the same list
            // reference sees it emptied too; a null list stays null.
            if(this.Events != null)
            {
                this.Events.Clear();
            }
        }

        public clEventList Clone()
        {
            // Goes through the copy constructor, so the clone shares its IAbility elements with
            // this object and gets its own hash only when HashID is first read.
            return new clEventList(this);
        }
        #endregion

        #region Serialization
        // SerializeToBinFile...
        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        // SerializeToBinFileZip...
        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        public byte[] SerializeBin()
        {
            using(GBufferWriter bw = new GBufferWriter())
            {
                // The writer is disposed when the using block ends, so the bytes must be taken
                // with ToArray inside the block.
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        public byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        public void SerializeBin(GBufferWriter bw)
        {
            // Writes only the class name string; the matching DeserializeBin(GBufferReader) reads
            // nothing back.
            bw.Write("clEventList");
        }
        #endregion

        #region VersionSafe Serialization
        // SerializeToBinFileVersionSafe...
        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        // SerializeToBinFileVersionSafeZip...
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        public byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clEventList"); // Class Name...
            // The count tells DeserializeBinVersionSafe(GBufferReader) how many field records
            // follow; with zero, no records are written.
            bw.Write(0); // Field count...
        }
        #endregion

        #region Deserialization
        // DeserializeFromBinFile...
        public void DeserializeFromBinFile(string fileName)
        {
            // A missing file is skipped silently and leaves the object unchanged.
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        // DeserializeFromBinFileZip...
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                DeserializeBin(br);
            }
        }

        public void DeserializeBinZip(byte[] data)
        {
            byte[] dat = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(dat))
            {
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Leaves the reader position where it was, so the class name written by SerializeBin is
        /// not consumed here.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
        }

        public static clEventList DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                return DeserializeObject(br);
            }
        }

        public static clEventList DeserializeObject(GBufferReader br)
        {
            // Goes through the parameterless constructor, so the result gets a fresh hash and
            // OnObjectCreated fires before any data is read.
            clEventList resObject = new clEventList();
            resObject.DeserializeBin(br);
            return resObject;
        }
        #endregion

        #region VersionSafe Deserialization
        /// <summary>
        /// Expects the reader positioned just past the class name, as the byte-array overloads
        /// arrange. Any exception while reading is logged through Error.AddError and turns the
        /// result to false instead of propagating. For example, a stream written by
        /// SerializeBinVersionSafe carries a count of 0, so the loop never runs and the result is
        /// true.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool res = true;

            try
            {
                int fieldCount = br.ReadInt32();
                for(int i = 0; i < fieldCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception exc)
            {
                res = false;
                Error.AddError(exc.Message, "");
            }
            return res;
        }

        /// <summary>
        /// Each field record holds a hash name, a plain name and the absolute position of the next
        /// record, in that order.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashName = br.ReadString();
            string stringName = br.ReadString();
            int nextFieldPosition = br.ReadInt32();
            if (ReadField.ContainsKey(hashName))
                ReadField[hashName](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clEventList." + stringName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(stringName))
                    ReadField[stringName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clEventList." + stringName + " not found. Goto next field.", "");
                    // Unknown fields are skipped by jumping to the stored position instead of
                    // parsing them, so the next record can still be read.
                    br.Position = nextFieldPosition; 
                }
            }
        }

        // DeserializeFromBinFileVersionSafeZip...
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // The bool result of the stream-level method is not passed back here; failures
                // show up only as entries added through Error.AddError.
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        // DeserializeFromBinFileVersionSafe...
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Skips the class name written first by SerializeBinVersionSafe so the next read
                // is the field count.
                br.ReadString(); // Class Name...
                DeserializeBinVersionSafe(br);
            }
        }

        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] dat = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(dat))
            {
                br.ReadString(); // Class Name...
                DeserializeBinVersionSafe(br);
            }
        }

        public static clEventList DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Callers of the GBufferReader overload must skip the class name themselves, as
                // this line does.
                br.ReadString(); // Class Name...
                return DeserializeObjectVersionSafe(br);
            }
        }

        public static clEventList DeserializeObjectVersionSafe(GBufferReader br)
        {
            clEventList resObject = new clEventList();
            resObject.DeserializeBinVersionSafe(br);
            return resObject;
        }
        #endregion

        #region FS serialize
        /// <summary>
        /// Calk MaxValue for ProgressCalk object.
        /// </summary>
        /// <param name="pc">ProgressCalk object.</param>
        public void CalcMaxSize(ProgressCalc pc)
        {
            // Together these raise MaxValue by two, e.g. 10 becomes 12.
            pc.MaxValue++;
            pc.MaxValue += 1;
        }

        public void Save(string fileName, ProgressCalc prg = null)
        {
            if(prg != null) CalcMaxSize(prg);
            Byte[] bt = null;
            using (FileStringSaver fsSaver = new FileStringSaver(prg))
            {
                // Casting to uint keeps the hash text free of a minus sign, e.g. a hash of -1 is
                // written as 4294967295.
                Save(fsSaver, "clEventList", "1BEDC8EAAD09D5E5", ((uint)GetHashCode()).ToString(), "");
                // Taken inside the using block, before the saver is disposed.
                bt = fsSaver.ToArray();
            }

            File.WriteAllBytes(fileName, bt);
        }

        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            // Hands the file name to the saver instead of writing a byte array afterwards, unlike
            // Save(string, ProgressCalc).
            using (FileStringSaver fsSaver = new FileStringSaver(fileName, prg))
            {
                Save(fsSaver, "clEventList", "1BEDC8EAAD09D5E5", ((uint)GetHashCode()).ToString(), "");
            }
        }

        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A non-empty objID produces an opening item with class and field identifiers; an
            // empty one writes only the name, key and hash.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "1BEDC8EAAD09D5E5", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });



            // The closing 'E' item is what Load(FileStringLoader) stops at.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                Byte[] bt = File.ReadAllBytes(fileName);
                using (FileStringLoader fsLoader = new FileStringLoader(bt, prg))
                {
                    Load(fsLoader);
                }
            }
        }

        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fsLoader = new FileStringLoader(fileName, prg))
                {
                    Load(fsLoader);
                }
            }
        }

        public void Load(FileStringLoader sr)
        {
            // Consumes items until the first 'E' item or the end of input; any other item is read
            // and discarded.
            while(!sr.EndFile)
            {
                FSItem item = sr.Read();
                if (item.Mode == 'E') return;

            }

        }
        #endregion

        #region Mod
        public void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem objReadItem = sr.RootObject.ReadObject("clEventList");

                    try
                    {
                        // LoadMod(ReadItem) runs only when a clEventList object with at least one
                        // field is found; otherwise nothing is applied.
                        if (objReadItem != null && objReadItem.Fields != null && objReadItem.Fields.Count > 0)
                        {
                            LoadMod(objReadItem);
                        }
                    }
                    catch (Exception exc)
                    {
                        throw exc;
                    }
                    finally
                    {
                        // Runs on success and on exception, so the parsed tree is released before
                        // the exception leaves the method.
                        sr.RootObject.Free();
                    }
                }
            }
        }

        public void LoadMod(ReadItem sr)
        {
            // A null item returns at once; a non-null one applies no values in this method.
            if (sr == null) return;
        }


        public void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem objReadItem = sr.RootObject.ReadObject("clEventList");

                    try
                    {
                        // Same guard as LoadMod: an object with no fields leads to no
                        // InitMod(ReadItem) call.
                        if (objReadItem != null && objReadItem.Fields != null && objReadItem.Fields.Count > 0)
                        {
                            InitMod(objReadItem);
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

        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
        }
        #endregion

        #region Serialize & Deserialize text in json format.
        public string Serialize(string tag_name)
        {
            // An empty tag name falls back to the class name, so the default output uses the tag
            // clEventList.
            if (tag_name == "") tag_name = "clEventList";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clEventList";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);



            // Deserialize compares this constant with the ClassID it reads and skips field loading
            // on any other value.
            sw.WriteField("ClassID", 2012485518755485157);
            sw.WriteEndObject(tag_name);
        }

        public static clEventList Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clEventList";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem objReadItem = sr.RootObject.ReadObject(tag_name);

                    try
                    {
                        // Null is returned when the root is missing, the tag is absent or the
                        // object has no fields.
                        if (objReadItem != null && objReadItem.Fields != null && objReadItem.Fields.Count > 0)
                        {
                            clEventList resObject = new clEventList();
                            long clsid = objReadItem.ReadInt64("ClassID");
                            // On a ClassID mismatch the new object is still returned, just without
                            // anything read into it.
                            if (clsid == 2012485518755485157)
                                resObject.Deserialize(objReadItem, isStatic);

                            return resObject;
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

        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            if (sr != null)
            {
                // The ID is read only when the field is present and isStatic is true; otherwise
                // clEventList_ObjectID keeps its value.
                if (sr.Exists("StaticObjectID"))
                {
                    if (isStatic)
                    {
                        clEventList_ObjectID = sr.ReadInt64("StaticObjectID");

                        // The first instance registered under an ID stays in the table. For
                        // example, if ID 5 is already present, this object still takes 5 as its
                        // own ID but is not stored in AllStaticObjects.
                        if (clEventList_ObjectID != 0)
                            if (!ClassCreator.AllStaticObjects.ContainsKey(clEventList_ObjectID))
                                ClassCreator.AllStaticObjects[clEventList_ObjectID] = this;
                    }
                }

            }
        }
        #endregion
    }
}
