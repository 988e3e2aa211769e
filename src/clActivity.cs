/*
 * Holds an activity record whose only data is a tag ID for its name, and moves it between several
 * storage forms. The forms are a plain binary layout, a version-safe binary layout of hashed field
 * records with back-patched end offsets, a line-based item stream through
 * FileStringSaver/FileStringLoader, and tagged text through GStringWriter/GStringReader. Each file
 * or byte[] entry point wraps a buffer reader or writer, optionally through Utils compression, and
 * forwards to the reader or writer overload, so paired overloads must agree on format. The static
 * ReadField table, filled once by the static constructor, drives version-safe reading. The Name
 * property resolves the stored ID through TagValues and an optional per-object hook.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace LogicEngine
{
     public class clActivity : ISerializeBin
    {
        #region Static

        /// <summary>
        /// Invoked with each object built by the parameterless constructor; the copy constructor
        /// does not raise it.
        /// </summary>
        public static Action<clActivity> OnObjectCreated;
        /// <summary>
        /// Set only by Deserialize when isStatic is true and the text has StaticObjectID; exposed
        /// read-only through Static_ObjectID.
        /// </summary>
        public long clActivity_ObjectID;
        #endregion 

        #region Editor
        public string EditorObjectName { get; set; }
        #endregion 

        public long Static_ObjectID { get { return clActivity_ObjectID; } }
        #region Baseobject event
        #endregion 
        #region BaseObject

        /// <summary>
        /// Registers one reader delegate under two keys, the name-based hash and the ID-based hash,
        /// so a version-safe record is found by either of the two strings SerializeBinVersionSafe
        /// writes.
        /// </summary>
        static clActivity()
        {
            ReadField[Utils.GetHash("Name", "long")] = 
                ReadField[Utils.GetHash(0x5E5C9011D1045A5E, 0x08)] = (br, obj) =>
                {
                                            obj.Name_TagID = br.ReadInt64();
                    
                };
        }

        /// <summary>
        /// Looks up the text for Name_TagID in TagValues; when OnGetTag_Name is set, that text is
        /// passed to it along with this object and the hook's return value is used instead.
        /// </summary>
        public string Name
        {
            get
            {
                if (OnGetTag_Name == null)
                    return TagValues.GetValue(Name_TagID);
                else
                    return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
            }
        }

        private int hashID;
        public override int GetHashCode() { return HashID; }
        /// <summary>
        /// Returns a per-object number from ClassCreator.NewHash, assigned in the parameterless
        /// constructor or, for objects made by the copy constructor, on first read while the field
        /// is still zero. GetHashCode returns it, so it is also what Save writes as the object
        /// hash.
        /// </summary>
        public int HashID
        {
            get
            {
                if (hashID == 0)
                    Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }

        public clActivity PrototypeObject = null;
        public DOnGetTagValue<clActivity> OnGetTag_Name = null;
        /// <summary>
        /// The default value equals the Name field ID used by Save, Load and the static reader key.
        /// </summary>
        public long Name_TagID = 0x5E5C9011D1045A5E;
    #endregion 

    #region ConstructorDestructor 
        #region Construct
        #endregion

        /// <summary>
        /// Draws the hash before notifying OnObjectCreated, so subscribers see an object whose
        /// HashID is set but whose fields still hold defaults.
        /// </summary>
        public clActivity()
        {
            hashID = ClassCreator.NewHash;

            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        #endregion 

        #region Interface

        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
          

        }
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
          

        }
        #endregion 

        #region Destructor

        ~clActivity()
        {
        }

        #endregion

        #region CopyClear


        public void CopyFrom(clActivity obj)
        {
            if (obj == null)
            {
            }
        }
        /// <summary>
        /// Copies only Name_TagID; a null source leaves the defaults. It does not chain to the
        /// parameterless constructor, so no hash is drawn here and OnObjectCreated is not raised.
        /// </summary>
        public clActivity(clActivity obj)
        {
            if (obj == null)
                return;
             Name_TagID = obj.Name_TagID;
             
        }
        public void Clear()
        {            
        }
        public clActivity Clone()
        {
            return new clActivity(this); ;
        }
        #endregion 

        #region Bin

        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// Plain layout: the type name string followed by Name_TagID, with no version or field
        /// markers, so readers must take the values back in the same order.
        /// </summary>
        public byte[] SerializeBin()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        /// <summary>
        /// Compresses the whole plain buffer, type name included; DeserializeBinZip reverses this.
        /// </summary>
        public byte[] SerializeBinZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// DeserializeBin(GBufferReader) reads only the ID, so every caller of it must consume the
        /// type name first.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)                          
        {
            bw.Write("clActivity");		
                         bw.Write(Name_TagID);
                     }
        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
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
        /// Layout: type name, class version 1, then one field record made of the ID-based hash
        /// string, the name-based hash string, an int end offset and the long value.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)                          
        {
            //Write object TypeName
            bw.Write("clActivity");		

            //Write class version
            bw.Write(1);                                                   //Class version
                        
            //----------------------  Name ----------------------
            bw.Write(Utils.GetHash(0x5E5C9011D1045A5E, 0x08));
            bw.Write(Utils.GetHash("Name", "long"));

            // Remembers where the size slot goes, writes a placeholder there, writes the value,
            // then seeks back and overwrites the placeholder with the position after the value;
            // e.g. a slot at 40 and a value ending at 52 store 52 at 40. The stored number is an
            // absolute end offset, which DeserializeFieldVersionSafe seeks to when it cannot read
            // a field.
            int fieldSize = bw.Position;
            bw.Write(fieldSize);
            bw.Write(Name_TagID);
            int size_none = bw.Position;
            bw.Position = fieldSize;
            bw.Write(size_none);

            // Without returning to the end position, later writes would overwrite the value.
            bw.Position = size_none;
            //------------------------------------------------
         
        }
        /// <summary>
        /// A missing file is ignored and the object is left unchanged.
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Skips the leading type name without checking it, then reads the ID.
        /// </summary>
        public void DeserializeBin(byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public void DeserializeBinZip(byte[] data)
        {
            var data2 = Utils.DecompressData(data);
            using (var br = new GBufferReader(data2))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        public void DeserializeBin(GBufferReader br)                          
        {         			
                         Name_TagID = br.ReadInt64();
                     }

        public static clActivity DeserializeObject(byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Builds a default object, which fires OnObjectCreated, before the ID is read.
        /// </summary>
        public static clActivity DeserializeObject(GBufferReader br)
        {
            clActivity res = new clActivity();
            res.DeserializeBin(br);
            return res;
        }

        /// <summary>
        /// Expects the type name already consumed. Reads and ignores the class version, then reads
        /// the single field record. Any exception is caught, its message recorded through
        /// Error.AddError, and false returned; a value set before the failure keeps its new value.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)                          
        {
            bool res = true;
            try
            {
            //Read class version
            br.ReadInt32();

            //SerializeBinVersionSafe writes a single field record
            int fieldCount = 1; 

            //Read fields...
            for (int i = 0; i < fieldCount; i++)
            {
                DeserializeFieldVersionSafe(br);
            }
            }
            catch (Exception ex)
            {
                res = false;
                Error.AddError(ex.Message);
            }
            return res;
        }
        delegate void DReadclActivityField(GBufferReader br, clActivity obj);
        static Dictionary<string, DReadclActivityField> ReadField = new Dictionary<string, DReadclActivityField>();
        /// <summary>
        /// Reads the ID-based hash, a second key string (labelled as the field name in the
        /// messages) and the absolute end offset. The first string is tried as a key, then the
        /// second; when both miss, the reader jumps to the stored end offset so the next record
        /// starts at the right place. Each miss is recorded in Error.
        /// </summary>
        void DeserializeFieldVersionSafe(GBufferReader br)                          
        {
            string hashName =br.ReadString();
            string aName = br.ReadString();
            int size = br.ReadInt32();
            if (ReadField.ContainsKey(hashName))
                ReadField[hashName](br, this);
            else
             {
                Error.AddError($"DeserializeBinVersionSafe: HashID clActivity.{aName} not found. Try load by hashName...");
                if (ReadField.ContainsKey(aName))
                    ReadField[aName](br, this);
                else
                {
                    Error.AddError($"DeserializeBinVersionSafe: HashName clActivity.{aName} not found. Goto next field.");
                    br.Position = size;
                }
            }
        }

        /// <summary>
        /// Passes the decompressed bytes to the byte[] overload, which skips the type name.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            var data2 = Utils.DecompressData(data);
            using (var br = new GBufferReader(data2))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public static clActivity DeserializeObjectVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// Builds a default object before reading; the bool result of the read is not returned, so
        /// a failed read yields an object that may hold defaults, with the cause only in Error.
        /// </summary>
        public static clActivity DeserializeObjectVersionSafe(GBufferReader br)
        {
            clActivity res = new clActivity();
            res.DeserializeBinVersionSafe(br);
            return res;
        }

        #endregion 

        #region Calc


        /// <summary>
        /// Raises the progress maximum by two fixed steps plus one through IncMax when Name_TagID
        /// is nonzero, the same condition under which Save writes the Name item; e.g. an ID of 0
        /// adds 2 to MaxValue and skips IncMax.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            //const int version
            pc.MaxValue++;
            //public long Name;
            if (Name_TagID != 0) 
                pc.IncMax(1);	

            //Count children objects for sum
            pc.MaxValue++;
        }
        #endregion  

        #region Save
        /// <summary>
        /// Builds the whole item stream in memory and writes the file only once it is complete. The
        /// class ID string is passed as the object ID and the unsigned form of HashID as the hash;
        /// e.g. a HashID of -1 is written as 4294967295.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if(prg!=null)
                CalcMaxSize(prg);
            
            byte[] data=null;
            using (var fs = new FileStringSaver(prg))
            {
                Save(fs, "clActivity", "3E5C8FFCC2045872", ((uint)GetHashCode()).ToString());
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }
        /// <summary>
        /// Writes the same stream through a FileStringSaver opened on the file name, so output
        /// reaches the file as it is produced.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            
            using (var fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clActivity", "3E5C8FFCC2045872", ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Emits an 'O' start item, a 'P' item for Name only when Name_TagID is nonzero, and an 'E'
        /// end item. An empty objID gives a start item without type, class or field IDs. Load keeps
        /// the current value when the Name item is absent.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "3E5C8FFCC2045872", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            if (Name_TagID  != 0)
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "5E5C9011D1045A5E", Value = Name_TagID .ToString() });

            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        } 
        #endregion 

        #region Load
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                var data = File.ReadAllBytes(fileName);
                using (var fs = new FileStringLoader(data, prg))
                { 
                    Load (fs) ;
                }
            }
        }
        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var fs = new FileStringLoader(fileName, prg))
                { 
                    Load (fs) ;
                }
            }
        }
        /// <summary>
        /// Reads items until an 'E' item or the end of data, and the first 'E' met ends loading of
        /// this object. Items with other field IDs, including the start item, are ignored.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while(!sr.EndFile)
            {
                var fs = sr.Read();
            if (fs.Mode == 'E') return;

            switch (fs.FieldID)
            {
		        case "5E5C9011D1045A5E":
                    // A Name item of another type is not applied. Items are skipped up to an end
                    // item carrying the Name field ID, or to the end of data, so content nested
                    // under it is not taken as this object's fields.
                    if (fs.FieldType != "Long")
                    {
                        if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "5E5C9011D1045A5E"))
                            do { fs = sr.Read(); } while ((fs.Mode != 'E' || fs.FieldID != "5E5C9011D1045A5E") && !sr.EndFile);
                        break;
                    }
                    if (fs.Mode == 'E' && fs.FieldID == "5E5C9011D1045A5E") continue;
			        // The text value is parsed through AsLong.
			        this.Name_TagID = fs.AsLong();
                    break;
                default:
                    break;
	        }
            }
        }
        #endregion  

        #region Mod
        /// <summary>
        /// Applies overrides from tagged text. It finds the clActivity object under the root and,
        /// if that object has at least one field, changes only the fields present. The root is
        /// freed in every case, and exceptions pass on to the caller.
        /// </summary>
        public void LoadMod(string data)
        {
            using (var sr = new GStringReader(data))
            {

                if (sr.RootObject != null)
                {
                    var ri=sr.RootObject.ReadObject("clActivity");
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
        public void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;
            // Name changes only when the item carries it, so an override without Name keeps the
            // current value.
            if (sr.Exists("Name"))
		        {
			        Name_TagID = sr.ReadInt64("Name");
		        }
        }
        /// <summary>
        /// Parses the text the same way as LoadMod, but InitMod(ReadItem) applies no fields.
        /// </summary>
        public void InitMod(string data)
        {
            using (var sr = new GStringReader(data))
            {

                if (sr.RootObject != null)
                {
                    var ri = sr.RootObject.ReadObject("clActivity");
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
        public void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;

        }
        #endregion

        #region Serialize
        /// <summary>
        /// An empty tag name defaults to the class name.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clActivity";
            using (var sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes the class ID first so that Deserialize can check it. StaticObjectID is not
        /// written, so text produced here registers no static object when read back.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clActivity";

            if (sw == null)
                sw = new GStringWriter();

            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 0x3E5C8FFCC2045872);
            sw.WriteField("Name", Name_TagID);
            
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when there is no root, or when the named object is missing or has no
        /// fields. When ClassID differs, the new object is still returned with default fields. The
        /// root is freed in every case.
        /// </summary>
        public static clActivity Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clActivity";
            using (var sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var ri=sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (ri != null &&  ri.Fields != null && ri.Fields.Count > 0)
                        {
                            clActivity val = new clActivity();
                            var classID=ri.ReadInt64("ClassID");
                            if (classID == 0x3E5C8FFCC2045872)
                                val.Deserialize(ri, isStatic);
                            return val;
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
            return null;
        }
        /// <summary>
        /// With isStatic, a nonzero StaticObjectID registers this object in
        /// ClassCreator.AllStaticObjects unless the ID is already there, so the first object loaded
        /// for an ID stays registered. Name is read whether or not the item has it.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            if (sr != null)
            {
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    clActivity_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clActivity_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clActivity_ObjectID))
                        ClassCreator.AllStaticObjects[clActivity_ObjectID] = this;
                }
		            Name_TagID = sr.ReadInt64("Name");
	            
            }
        }
        #endregion 
    }
}
