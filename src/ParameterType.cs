/*
 * ParameterType carries no data fields of its own, so each of its serialization paths writes and
 * reads only framing. The binary form holds a type-name string, the version-safe form adds an int,
 * the FileStringSaver form holds an open item and an end item, and the GString form holds a tagged
 * object with a class ID. Byte-array and file entry points wrap the data in a GBufferReader or
 * GBufferWriter, compressing or decompressing through Utils when asked, then delegate to the
 * overload that takes the reader or writer. Readers skip the leading type-name string before they
 * delegate.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Threading;
namespace LogicEngine
{
    public class ParameterType : ISerializeBin
    {
    /// <summary>
    /// Signature of a per-field reader; DeserializeFieldVersionSafe looks these up in ReadField by
    /// field name and calls them with the reader and the target object.
    /// </summary>
    private delegate void DReadParameterTypeField(GBufferReader br,ParameterType obj);
/// <summary>
/// Static hook shared by all instances. Only the parameterless constructor invokes it, with the new
/// object; the copy constructor does not.
/// </summary>
public static Action<ParameterType> OnObjectCreated;
/// <summary>
/// Set only by Deserialize(ReadItem) when isStatic is true and the data holds StaticObjectID;
/// Static_ObjectID exposes the same value.
/// </summary>
public long ParameterType_ObjectID;
public string EditorObjectName {get; set;}
            public long Static_ObjectID { get{ return ParameterType_ObjectID;} }

        /// <summary>
        /// Created empty in the static constructor, and the shown code adds no entries, so every
        /// version-safe field lookup misses and falls through to the skip path.
        /// </summary>
        static Dictionary<string, DReadParameterTypeField> ReadField;
        /// <summary>
        /// Zero means no hash has been assigned yet; HashID fills it in on first read.
        /// </summary>
        int hashID = 0;
        /// <summary>
        /// The hash is per instance, not derived from content, so two instances with equal contents
        /// still hash differently; Save also turns this value into its hash string.
        /// </summary>
        public override int GetHashCode() { return HashID; }
        /// <summary>
        /// When hashID is still 0, as after the copy constructor, a fresh value is taken from
        /// ClassCreator.NewHash and stored with Interlocked.Exchange.
        /// </summary>
        public int HashID { get { if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash); return hashID; } }
        public ParameterType PrototypeObject = null;
        static ParameterType()
        {
            ReadField = new Dictionary<string, DReadParameterTypeField>();
        }

        public ParameterType()
        {
        // Each new instance gets its own hash up front, before the OnObjectCreated callback sees
        // the object.
        hashID = ClassCreator.NewHash;
        if (OnObjectCreated != null) OnObjectCreated(this);
        }

        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }

        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }

        ~ParameterType() { }
        public void CopyFrom(ParameterType obj)
        {
        if(obj == null)
        {
        }
        }
        /// <summary>
        /// Does not chain to the parameterless constructor, so a copy gets no hash until HashID is
        /// first read and does not trigger OnObjectCreated.
        /// </summary>
        public ParameterType(ParameterType obj)
        {
        if(obj == null)
        {
        }
        }
        public void Clear()
        {
        }
        public ParameterType Clone()
        {
        // The clone goes through the copy constructor, so it gets a new hash lazily and no
        // creation callback.
        return new ParameterType(this);
        }
#region Bin serialization
        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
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
        public void SerializeBin(GBufferWriter bw)
        {
            // Only the type name is written; the DeserializeBin(byte[]) and
            // DeserializeObject(byte[]) overloads read it back with ReadString before delegating.
            bw.Write("ParameterType");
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
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("ParameterType");
            // Writes the int 0 after the name. DeserializeBinVersionSafe reads this int as its
            // field count, so output from here yields zero field reads.
            bw.Write(0);//< VERSION
        }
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
        public void DeserializeBin(byte[] data)
        {
		using (var br = new GBufferReader(data, 0))
		{
            // Consumes the type-name string written by SerializeBin; the reader overload that
            // follows reads nothing further.
            br.ReadString();
            DeserializeBin(br);
		}
        }
        public void DeserializeBinZip(byte[] data)
        {
            var uzdata = Utils.DecompressData(data);
		using (var br = new GBufferReader(uzdata, 0))
		{
            br.ReadString();
            DeserializeBin(br);
		}
        }
        public void DeserializeBin(GBufferReader br)
        {
        }
        public static ParameterType DeserializeObject(byte[] data)
        {
		using (var br = new GBufferReader(data, 0))
		{
                 br.ReadString();
                 return DeserializeObject(br);
		}
        }
        public static ParameterType DeserializeObject(GBufferReader br)
        {
            // Built through the parameterless constructor, so the result gets a hash and fires
            // OnObjectCreated before any data is applied.
            var result = new ParameterType();
            result.DeserializeBin(br);
            return result;
        }
            /// <summary>
            /// Any exception thrown while reading fields is caught, its message is logged through
            /// Error.AddError, and false is returned; fields read before the failure stay applied.
            /// </summary>
            public bool DeserializeBinVersionSafe(GBufferReader br)
            {
                bool result = true;
                try
                {
                int count_fields = br.ReadInt32();
                for (int i=0;i<count_fields;i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
                }
                catch(Exception e)
                {
                    result = false;
                    Error.AddError(e.Message,"");
                }
                return result;
            }
            /// <summary>
            /// Each field record holds a name key, a readable name, and a position. Lookup tries
            /// the key first, then the readable name, and otherwise moves the reader to the stored
            /// position. For example, a record named Speed with position 120 and no matching reader
            /// logs two errors, and reading resumes at offset 120.
            /// </summary>
            private void DeserializeFieldVersionSafe(GBufferReader br)
            {
                string name = br.ReadString();
                string textname = br.ReadString();
                int position = br.ReadInt32();
                if (ReadField.ContainsKey(name))
                    ReadField[name](br,this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashID ParameterType." + textname + " not found. Try load by hashName...","");
                    if (ReadField.ContainsKey(textname))
                        ReadField[textname](br,this);
                    else
                    {
                        Error.AddError("DeserializeBinVersionSafe: HashName ParameterType." + textname + " not found. Goto next field.","");
                        // Skipping relies on the stored position pointing past this field's data;
                        // otherwise the next record would be read from the wrong offset.
                        br.Position = position;
                    }
                }
            }
            public void DeserializeFromBinFileVersionSafeZip(string fileName)
            {
                if (File.Exists(fileName))
                {
                    // The bool from the version-safe read is not surfaced here, and a missing file
                    // returns without any error.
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
		    using (var br = new GBufferReader(data, 0))
		    {
                br.ReadString();
                DeserializeBinVersionSafe(br);
		    }
            }
            public void DeserializeBinVersionSafeZip(byte[] data)
            {
                var uzdata = Utils.DecompressData(data);
		    using (var br = new GBufferReader(uzdata, 0))
		    {
                br.ReadString();
                DeserializeBinVersionSafe(br);
		    }
            }
            public static ParameterType DeserializeObjectVersionSafe(byte[] data)
            {
		        using (var br = new GBufferReader(data, 0))
                {
                    br.ReadString();
                    return DeserializeObjectVersionSafe(br);
		        }
            }
            public static ParameterType DeserializeObjectVersionSafe(GBufferReader br)
            {
                var result = new ParameterType();
                result.DeserializeBinVersionSafe(br);
                return result;
            }
#endregion

#region Save/Load

            public void CalcMaxSize(ProgressCalc pc)
            {
                // Adds two to the progress maximum; Save(FileStringSaver...) writes two items for
                // this object, the opening 'O' and the closing 'E'.
                pc.MaxValue++;
                pc.MaxValue++;
            }
           /// <summary>
           /// Builds the whole output in memory and writes the file once at the end; SaveStr
           /// instead hands the file name to the saver.
           /// </summary>
           public void Save(string fileName, ProgressCalc prg = null)
            {
                if (prg != null) CalcMaxSize(prg);
                byte[] data = null;
                using (var s = new FileStringSaver(prg))
                {
                    // The hash is cast to uint before formatting so it is never written with a
                    // minus sign; a hash of -1 becomes "4294967295".
                    Save(s, "ParameterType", "771BBB68C0061EC5", ((uint)GetHashCode()).ToString(), "");
                    data = s.ToArray();
                }
                File.WriteAllBytes(fileName, data);
            }
            public void SaveStr(string fileName, ProgressCalc prg = null)
            {
                if (prg != null) CalcMaxSize(prg);
                using (var s = new FileStringSaver(fileName, prg))
                {
                    Save(s, "ParameterType", "771BBB68C0061EC5", ((uint)GetHashCode()).ToString(), "");
               }
            }

            /// <summary>
            /// A non-empty objID writes a full class header with type, class ID and field ID; an
            /// empty one writes only name, key and hash. Both cases end with the matching 'E' item.
            /// </summary>
            public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
            {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "771BBB68C0061EC5", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
            }

           public void Load(string fileName, ProgressCalc prg = null)
            {
                if (File.Exists(fileName))
                {
                    var data = File.ReadAllBytes(fileName);
                    using (var sr = new FileStringLoader(data, prg))
                    {
                        Load(sr);
               }
                }
            }
           public void LoadStr(string fileName, ProgressCalc prg = null)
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
            /// Reads and discards items until this object's 'E' item or the end of input, which
            /// leaves a shared loader positioned just after this object.
            /// </summary>
            public void Load(FileStringLoader sr)
            {
                while (!sr.EndFile)
                {
                    var t = sr.Read();
                    if (t.Mode == 'E')
                        break;
                }
            }
#endregion

#region MOD
            /// <summary>
            /// Parses the text, reads the "ParameterType" object, and applies it only when it has
            /// at least one field. The finally block frees the root object even when the apply step
            /// throws.
            /// </summary>
            public void LoadMod(string data)
            {
            using (GStringReader gs = new GStringReader(data))
            {
            if (gs.RootObject != null)
            {
            ReadItem it = gs.RootObject.ReadObject("ParameterType");
            try
            {
                if (it != null && it.Fields != null && it.Fields.Count > 0)
                {
                    LoadMod(it);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
             gs.RootObject.Free();
            }
            }
            }
            }
            /// <summary>
            /// Apart from the null check this applies nothing, since the type has no fields to set.
            /// </summary>
            public void LoadMod(ReadItem sr)
            {
            if(sr == null)
            {
                return;
            }
            }
            /// <summary>
            /// Same parse, apply and free sequence as LoadMod(string), but it routes to
            /// InitMod(ReadItem).
            /// </summary>
            public void InitMod(string data)
            {
            using (GStringReader gs = new GStringReader(data))
            {
            if (gs.RootObject != null)
            {
            ReadItem it = gs.RootObject.ReadObject("ParameterType");
            try
            {
                if (it != null && it.Fields != null && it.Fields.Count > 0)
                {
                    InitMod(it);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
             gs.RootObject.Free();
            }
            }
            }
            }
            public void InitMod(ReadItem sr)
            {
            if(sr == null)
            {
                return;
            }
            }
#endregion

#region GString

        public string Serialize(string tag_name)
        {
            // An empty tag falls back to the class name, matching the default that Deserialize
            // uses for reading.
            if (tag_name == "")
                tag_name = "ParameterType";
        using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "ParameterType";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // Deserialize compares this ClassID and applies the object's data only when the value
            // read back is identical.
            sw.WriteField("ClassID",8582659573457231557L);
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns null when there is no root object or the tagged object is missing or empty. When
        /// the ClassID differs, it still returns a new instance, just without calling Deserialize
        /// on it.
        /// </summary>
        public static ParameterType Deserialize(string data, string tag_name, bool isStatic=false)
        {    
            if (tag_name == "")
                tag_name = "ParameterType";
        using (GStringReader sr = new GStringReader(data))
        {
		if (sr.RootObject != null)
		{
       ReadItem obj = sr.RootObject.ReadObject(tag_name);
       try
       {
       // A correctly serialized object always has its ClassID field, so Fields.Count is at least 1
       // for this class's own output.
       if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
       {
        ParameterType ret  = new ParameterType() ;
        long ptype = obj.ReadInt64("ClassID");
        if (ptype == 8582659573457231557L)
            ret.Deserialize(obj, isStatic);
        return ret;
        }
       }
       catch(Exception e)
       {
                    throw e;
       }
       finally
       {
          // Frees the parsed tree on every path, including the early return of ret and rethrown
          // exceptions.
          sr.RootObject.Free();
       }
			}
        }
            return null;
        }
        public void Deserialize(ReadItem sr, bool isStatic=false)
        {
        if(sr != null)
        {
                // The non-short-circuit & evaluates Exists even when isStatic is false; the block
                // runs only when both are true.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    ParameterType_ObjectID = sr.ReadInt64("StaticObjectID");
                    // An ID of 0 is never registered, and an ID that is already registered keeps
                    // its first object, so later duplicates are not stored.
                    if (ParameterType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(ParameterType_ObjectID))
                        ClassCreator.AllStaticObjects[ParameterType_ObjectID] = this;
                }
        }
        }
#endregion
    }
}
