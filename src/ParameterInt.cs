/*
 * ParameterInt holds an integer Value and an optional reference to a shared ParameterType, and
 * converts itself to and from four formats: plain binary, version-safe binary with per-field
 * hashes and skip offsets, an FSItem record stream, and a tagged text form. Every format writes
 * Type in one of three ways: absent, by static object ID, or by hash, with the full nested object
 * written only the first time that hash appears in the current writer. On reading, the reader's
 * object table turns repeated hashes back into one shared instance. The byte[] and file wrappers
 * consume the leading class-name string before calling the stream-level readers, which expect it
 * already gone.
 */
namespace LogicEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Security.Authentication.ExtendedProtection;
    using System.Threading;
    
    // Generate from ParameterInt
    public class ParameterInt:
        IParameter,
        ISerializeBin
    {
        /// <summary>
        /// Raised only by the parameterless constructor, so instances made by the copy constructor
        /// or Clone are not reported to subscribers.
        /// </summary>
        public static Action<ParameterInt> OnObjectCreated;
        public long ParameterInt_ObjectID;
        
		/// <summary>
		/// Zero means "not yet assigned"; HashID fills it from ClassCreator.NewHash on first read,
		/// and GetHashCode returns it, so writers use it as the identity key for deduplicating
		/// shared objects.
		/// </summary>
		private int hashID = 0;
		public override int GetHashCode() { return HashID; }
		public int HashID
		{
			get
			{
				if(hashID == 0)
				{
					Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				}
				return hashID;
			}
		}
		
        public string EditorObjectName { get; set; }
        
        /// <summary>
        /// Статический ID объекта. Класс является статическим, значит любой объект класса будет записан глобально в поле с ID равным этому.
        /// </summary>
        public long Static_ObjectID
        {
            // The binary writers test this on a referenced object: a nonzero value selects the
            // compact static-reference encoding instead of writing the object's body.
            get { return ParameterInt_ObjectID; }
        }
        
        #region properties
        public ParameterInt PrototypeObject = null;
        public ParameterType Type = null;
        public int Value = 0;
        #endregion
        
        #region constructors
        public ParameterInt()
        {
            // Assigned eagerly here, whereas the copy constructor leaves it at 0 so that HashID
            // assigns it lazily on first use.
            hashID = ClassCreator.NewHash;
            if(OnObjectCreated != null)
            {
                OnObjectCreated(this);
            }
        }
        #endregion
        #region Destructor

        ~ParameterInt()
        {
            
        }

        #endregion
        #region Methods
        virtual public void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }
        virtual public void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }
        /// <summary>
        /// Type is shared by reference rather than cloned, so both objects point at the same
        /// ParameterType afterwards. A null argument leaves this object unchanged.
        /// </summary>
        public void CopyFrom(ParameterInt obj) 
        {
            if(obj == null)
            {
                return;
            }
            Type = obj.Type;
            Value = obj.Value;
        }

        /// <summary>
        /// Copies Value and shares the Type reference; it does not raise OnObjectCreated and leaves
        /// hashID at 0.
        /// </summary>
        public ParameterInt(ParameterInt obj)
        {
            if(obj == null)
            {
                return;
            }
            if(obj.Type != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
				{
					Type = obj.Type;
				}
				else
				{
					Type = obj.Type;
				}
			}
			else
			{
				Type = null;
			}
				Value = obj.Value;
        }
       
        public void Clear()
        {
            // Type is shared, so clearing it also affects every other ParameterInt that references
            // the same ParameterType instance; the reference itself is kept.
            if(Type != null) Type.Clear();
            Value = 0;
        }
        
        public ParameterInt Clone()
        {
            // Shallow with respect to Type: the clone gets a new hash, but its Type is the same
            // object as the original's.
            return new ParameterInt(this);
        }
        #endregion
		#region ISerialize Members

		#region NEW VERSION
		public void SerializeToBinFile(string fileName)
		{
		    File.WriteAllBytes(fileName, SerializeBin());
		}
		public void SerializeToBinFileZip(string fileName)
		{
		    File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		/// <summary>
		/// Serialize object to uncompressed data
		/// </summary>
		public byte[] SerializeBin()
		{
		    using(GBufferWriter bw = new GBufferWriter())
		    {
		        SerializeBin(bw);
		        return bw.ToArray();
		    }
		}
		/// <summary>
		/// Serialize object to compressed GZipped byte[]
		/// </summary>
		public byte[] SerializeBinZip()
		{
		    using(GBufferWriter bw = new GBufferWriter())
		    {
		        SerializeBin(bw);
		        return Utils.CompressData(bw.ToArray());
		    }
		}
		/// <summary>
		/// Layout is the class name, then an int marker (-1 for null Type, or -2 followed by the
		/// int64 static ID, or otherwise the type's hash), then Value as int32. After a hash, the
		/// type's body follows only if this writer has not saved that hash yet. Example: Type null
		/// and Value 5 gives the name, -1, 5.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
		    bw.Write("ParameterInt");
		    if(Type == null) bw.Write(-1);
		    else
		    if(Type.Static_ObjectID != 0) 
		    {
		        bw.Write(-2);//static object
		        bw.Write(Type.Static_ObjectID);
		    }
		    else
		    {
		        int hash = Type.HashID;
				bw.Write(hash);
		        if(!bw.ContainSavedObject(hash))
		        {
		            // Marked before the nested write, so any reference back to this same type
		            // inside its own body is written as a bare hash.
		            bw.AddToSaveObject(hash);
		            Type.SerializeBin(bw);
		        }
		    }
		    bw.Write(Value);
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
		/// Serialize object to uncompressed data
		/// </summary>
		public byte[] SerializeBinVersionSafe()
		{
		    using(GBufferWriter bw = new GBufferWriter())
		    {
		        SerializeBinVersionSafe(bw);
		        return bw.ToArray();
		    }
		}
		/// <summary>
		/// Serialize object to compressed GZipped byte[]
		/// </summary>
		public byte[] SerializeBinVersionSafeZip()
		{
		    using(GBufferWriter bw = new GBufferWriter())
		    {
		        SerializeBinVersionSafe(bw);
		        return Utils.CompressData(bw.ToArray());
		    }
		}
		/// <summary>
		/// Each field is written as an id-hash string, a name-hash string, an int offset slot, then
		/// the payload. Once the payload is written, the slot is patched with the position where
		/// the field ends, so a reader that does not recognise the field can jump past it.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
		    bw.Write("ParameterInt");
		    bw.Write(2);//field count
		    // 7429808579261463358 TYPE
			// 8582659573457231557 ParameterType
			bw.Write(Utils.GetHash(7429808579261463358L, 8582659573457231557L));
		    bw.Write(Utils.GetHash("Type", "ParameterType"));
		    // The current position is written only to reserve the int-sized slot; the lines after
		    // the payload overwrite it with the end position and move the cursor back.
		    int fieldPos = bw.Position;
		    bw.Write(fieldPos);
		    if(Type == null) bw.Write(-1);
		    else
		    if(Type.Static_ObjectID != 0) 
		    {
		        bw.Write(-2);//static object
		        bw.Write(Type.Static_ObjectID);
		    }
		    else
		    {
		        int hash = Type.HashID;
		        bw.Write(hash);
		        if(!bw.ContainSavedObject(hash))
		        {
		            bw.AddToSaveObject(hash);
		            Type.SerializeBinVersionSafe(bw);
		        }
		    }
			int curpos = bw.Position;
			bw.Position = fieldPos;
			bw.Write(curpos);
			bw.Position = curpos;
			// 4835735226678738434 INT
			// 1 int
			bw.Write(Utils.GetHash(4835735226678738434L, 1L));
		    bw.Write(Utils.GetHash("Value", "int"));
		    fieldPos = bw.Position;
		    bw.Write(fieldPos);
		    bw.Write(Value);
			curpos = bw.Position;
			bw.Position = fieldPos;
			bw.Write(curpos);
			bw.Position = curpos;
		}
		#endregion
		#region NEW VERSION
		public void DeserializeFromBinFile(string fileName)
		{
		    // A missing file is ignored silently, leaving the object's fields unchanged.
		    if(File.Exists(fileName))
		    {
		        DeserializeBin(File.ReadAllBytes(fileName));
		    }
		}
		public void DeserializeFromBinFileZip(string fileName)
		{
		    if(File.Exists(fileName))
		    {
		        DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		    }
		}
		/// <summary>
		/// Deserialize object from uncompressed byte[]
		/// </summary>
		public void DeserializeBin(byte[] data)
		{
		    using(GBufferReader br = new GBufferReader(data))
		    {
		        // Discards the class name written by SerializeBin; the stream overload starts at
		        // the Type marker.
		        br.ReadString();
		        DeserializeBin(br);
		    }
		}
		/// <summary>
		/// Deserialize object from compressed GZipped byte[]
		/// </summary>
		public void DeserializeBinZip(byte[] data)
		{
		    byte [] outData = Utils.DecompressData(data);
		    using(GBufferReader br = new GBufferReader(outData))
		    {
		        br.ReadString();
		        DeserializeBin(br);
		    }
		}
		/// <summary>
		/// Reads back the layout written by SerializeBin. A static ID of 0, or one absent from
		/// ClassCreator.StaticObjects, leaves Type null.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
		    int typeID = 0;
		    typeID = br.ReadInt32();
		    if(typeID == -1) Type = null;
		    else
		    if(typeID == -2)//static object
		    {
		        long static_id = br.ReadInt64();
		        if(static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) Type = (ParameterType)ClassCreator.StaticObjects[static_id];
		        else Type = null;
		    }
		    else
		    if(br.ContainReadObject(typeID))
		    {
		        Type = (ParameterType)br.GetReadObject(typeID);
		    }
		    else
		    {
		        // The nested body begins with its class name, which ClassCreator.Create uses to
		        // build the instance; the cast yields null if the result is not a ParameterType.
		        Type = ClassCreator.Create(br.ReadString()) as ParameterType;
		        if(Type != null)
		        {
		            // Registered before its body is read, so references to the same hash inside
		            // that body resolve to this instance instead of creating a second one.
		            br.AddToReadObject(typeID, Type);
		            Type.DeserializeBin(br);
		        }
		    }
		    Value = br.ReadInt32();
		}
		public static ParameterInt DeserializeObject(byte[] data)
		{
		    using(GBufferReader br = new GBufferReader(data))
		    {
		        br.ReadString();
		        return DeserializeObject(br);
		    }
		}
		public static ParameterInt DeserializeObject(GBufferReader br)
		{
		    ParameterInt obj = new ParameterInt();
		    obj.DeserializeBin(br);
		    return obj;
		}
		
		delegate void DReadParameterIntField(GBufferReader br, ParameterInt obj);
		/// <summary>
		/// Maps both the id hash and the name hash of each field to its reader, so a version-safe
		/// record can be matched by either key.
		/// </summary>
		static Dictionary<string, DReadParameterIntField> ReadField = new Dictionary<string, DReadParameterIntField>();
		static ParameterInt()
		{
		//7429808579261463358 TYPE
		//8582659573457231557 ParameterType
		ReadField[Utils.GetHash(7429808579261463358, 8582659573457231557)] = ReadField[Utils.GetHash("Type", "ParameterType")] = delegate(GBufferReader br, ParameterInt obj){
		   int typeID = 0;
		      typeID = br.ReadInt32();
		      if(typeID == -1) obj.Type = null;
		      else
		      if(typeID == -2)//static object
		      {
		          long static_id = br.ReadInt64();
		          if(static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) obj.Type = (ParameterType)ClassCreator.StaticObjects[static_id];
		          else obj.Type = null;
		      }
		      else
		      if(br.ContainReadObject(typeID))
		      {
		          obj.Type = (ParameterType)br.GetReadObject(typeID);
		      }
		      else
		      {
		          obj.Type = ClassCreator.Create(br.ReadString()) as ParameterType;
		          if(obj.Type != null)
		          {
		              br.AddToReadObject(typeID, obj.Type);
		              // Nested types inside a version-safe stream are read with the version-safe
		              // reader as well, matching SerializeBinVersionSafe.
		              obj.Type.DeserializeBinVersionSafe(br);
		          }
		      }

		};
		//4835735226678738434 INT
		//1 int
		ReadField[Utils.GetHash(4835735226678738434, 1)] = ReadField[Utils.GetHash("Value", "int")] = delegate(GBufferReader br, ParameterInt obj){
		   obj.Value = br.ReadInt32();

		};
		}
		/// <summary>
		/// Version safe of the class Deserialize
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
		    // Any exception stops reading, is logged through Error.AddError, and makes the method
		    // return false. Fields read before the failure keep their new values.
		    bool success = true;
		    try
		    {
		        int count = br.ReadInt32();
		        for(int i = 0; i < count; ++i)
		        {
		            DeserializeFieldVersionSafe(br);
		        }
		    }
		    catch(Exception e)
		    {
		        success = false;
		        Error.AddError(e.Message);
		    }
		    return success; 
		}
		
		/// <summary>
		/// Tries the id hash first, then the name hash, and only if both are unknown jumps to the
		/// stored end offset. A matched reader must consume exactly the field's payload, because
		/// nextField is not applied in that case.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
		    string hashID = br.ReadString();
		    string hashName = br.ReadString();
		    int nextField = br.ReadInt32();
		    if(ReadField.ContainsKey(hashID)) ReadField[hashID](br, this);
		    else
		    {
		        Error.AddError("DeserializeBinVersionSafe: HashID ParameterInt."+hashName+" not found. Try load by hashName...");
		        if(ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
		        else 
		        {
		            Error.AddError("DeserializeBinVersionSafe: HashName ParameterInt."+hashName+" not found. Goto next field.");
		            br.Position = nextField;
		        }
		    }
		}

		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
		    if(File.Exists(fileName))
		    {
		        // Goes through the byte[] overload, which skips the class-name string before
		        // reading the field count.
		        DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		    }
		}
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
		    if(File.Exists(fileName))
		    {
		        DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		    }
		}
		public void DeserializeBinVersionSafe(byte[] data)
		{
		    using(GBufferReader br = new GBufferReader(data))
		    {
		        br.ReadString();
		        DeserializeBinVersionSafe(br);
		    }
		}
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
		    byte [] outData = Utils.DecompressData(data);
		    using(GBufferReader br = new GBufferReader(outData))
		    {
		        br.ReadString();
		        DeserializeBinVersionSafe(br);
		    }
		}
		public static ParameterInt DeserializeObjectVersionSafe(byte[] data)
		{
		    using(GBufferReader br = new GBufferReader(data))
		    {
		        br.ReadString();
		        return DeserializeObjectVersionSafe(br);
		    }
		}
		public static ParameterInt DeserializeObjectVersionSafe(GBufferReader br)
		{
		    ParameterInt obj = new ParameterInt();
		    obj.DeserializeBinVersionSafe(br);
		    return obj;
		}

		#endregion
        /// <summary>
        /// Adds to pc the number of records Save will emit: one for the object start, one for a
        /// static or repeated Type reference (or the nested type's own count the first time it is
        /// seen), one if Value is nonzero, and one for the end. Example: Type null and Value 3 adds
        /// 3.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if(Type != null)
            {
			    if(Type.ParameterType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					// Uses the same GetHashCode deduplication as Save's fs.ObjSet, so the estimate
					// matches what Save actually writes.
					if(!pc.ObjSet.Contains(Type.GetHashCode()))
					{
					pc.ObjSet.Add(Type.GetHashCode());
					Type.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
                 }
            if(Value != 0) pc.IncMax(1);
            pc.MaxValue++;
        }
	    public void Save(string fileName, ProgressCalc prg = null)
	    {
	        // The progress maximum must be set before saving so that the saver can report progress
	        // against it.
	        if(prg != null) CalcMaxSize(prg);
	        byte [] data = null;
	        using(FileStringSaver fs = new FileStringSaver(prg))
	        {
	            // The whole output is built in memory first and written to disk only after the
	            // saver is disposed; SaveStr instead gives the file name to the saver.
	            Save(fs, "ParameterInt", "471BFB81AF07787D", ((uint)GetHashCode()).ToString(), "");
	            data = fs.ToArray();
	        }
	        File.WriteAllBytes(fileName, data);
	    }

	    public void SaveStr(string fileName, ProgressCalc prg = null)
	    {
	        if(prg != null) CalcMaxSize(prg);
	        using(FileStringSaver fs = new FileStringSaver(fileName, prg))
	        {
	            Save(fs, "ParameterInt", "471BFB81AF07787D", ((uint)GetHashCode()).ToString(), "");
	        }
	    }

	    /// <summary>
	    /// Emits an 'O' start record (with class and field IDs only when objID is non-empty), then
	    /// the Type record(s), then Value, then an 'E' end record carrying objID, which Load uses
	    /// to find the end of this object.
	    /// </summary>
	    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
	    {
	        if(objID != "") fs.Write(new FSItem('O') {Name=objName, FieldType="Class", ClassID="471BFB81AF07787D", FieldID=objID, KeyValue = key, Hash = objHash});
	        else fs.Write(new FSItem('O') {Name=objName, KeyValue = key, Hash = objHash});
			    if(Type != null)
			    {
			    if(Type.ParameterType_ObjectID != 0)
				{
					fs.Write(new FSItem('P')
					{
						Name = "Type",
						ClassID = "771BBB68C0061EC5", FieldType="Class", FieldID = "671BFB89BC077B3E",
						StaticID = Type.ParameterType_ObjectID.ToString()
					});
				}
				else
				{
					// A type without a static ID is saved in full the first time its hash appears
					// in this saver; later references become 'P' records carrying only the hash.
					if (!fs.ObjSet.Contains(Type.GetHashCode()))
					{
						fs.ObjSet.Add(Type.GetHashCode());
						Type.Save(fs, "Type", "671BFB89BC077B3E", ((uint)Type.GetHashCode()).ToString());
					}
					else 
					fs.Write(new FSItem('P')
					{
						Name = "Type",
						Hash = ((uint)Type.GetHashCode()).ToString(),
						ClassID = "771BBB68C0061EC5", FieldType="Class", FieldID = "671BFB89BC077B3E"
					});
				}
			    }
		    // Zero is not written, so on Load an absent Value record leaves the existing Value
		    // unchanged.
		    if(Value != 0) fs.Write(new FSItem('P') {Name="Value", FieldType="Int", FieldID = "431BFB915E077E02", Value = Value.ToString()});
	        fs.Write(new FSItem('E') {Name=objName, FieldID=objID});
	    }
	    public void Load(string fileName, ProgressCalc prg = null)
	    {
	        if(File.Exists(fileName))
	        {
	            byte[] data = File.ReadAllBytes(fileName);
	            using(FileStringLoader fs = new FileStringLoader(data, prg))
	            {
	                Load(fs);
	            }
	        }
	    }
	    public void LoadStr(string fileName, ProgressCalc prg = null)
	    {
	        if(File.Exists(fileName))
	        {
	            using(FileStringLoader fs = new FileStringLoader(fileName, prg))
	            {
	                Load(fs);
	            }
	        }
	    }
	    /// <summary>
	    /// Reads records until this object's 'E' record or the end of the data, dispatching on
	    /// FieldID; unknown field IDs are ignored.
	    /// </summary>
	    public void Load(FileStringLoader sr)
	    {
	        // First item must be desetiralized before
	        while(!sr.EndFile)
	        {
	            FSItem fsi = sr.Read();
	            if(fsi.Mode == 'E') return;
	            switch(fsi.FieldID)
	            {
	                case "671BFB89BC077B3E":
	                {
	                    FSItem itm = fsi;
	                    if(fsi.FieldType == "Class" && fsi.ClassID == "771BBB68C0061EC5")
	                    {
	                        if(itm.Mode == 'E' && itm.FieldID == "671BFB89BC077B3E")
	                        {
	                        }
	                        else
	                        {
	                        long obj_id = 0;
	                        uint obj_h = 0;
	                        ParameterType obj_val = null;
	                        // Type is resolved in order: by static ID in
	                        // ClassCreator.StaticObjects, then by hash in the loader's object
	                        // table, and finally by loading a new nested object.
	                        if (!string.IsNullOrEmpty(itm.StaticID) && itm.StaticID != "0") long.TryParse(itm.StaticID, out obj_id);
	                        if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) obj_val = (ParameterType)ClassCreator.StaticObjects[obj_id];
	                        else
	                        {
	                            if (!string.IsNullOrEmpty(itm.Hash) && itm.Hash != "0") uint.TryParse(itm.Hash, out obj_h);
	                            if (obj_h != 0 && sr.Exists(obj_h)) obj_val = (ParameterType)sr.Objects[obj_h];
	                            else
	                            {
	                                // A 'P' record is only a reference; if its hash was not seen
	                                // earlier, Type becomes null. Any other mode starts a nested
	                                // object, which is registered under its hash before Load reads
	                                // its records up to its own end marker.
	                                if (itm.Mode != 'P')//parametr and not create
	                                {
	                                    obj_val = new ParameterType();
	                                    if(obj_h != 0) sr.Objects[obj_h] = obj_val;
	                                    obj_val.Load(sr);
	                                }
	                            }
	                        }
	                        Type = obj_val;
	                        }
	                    }
	                    else
	                    {
	                        if(itm.Mode == 'E' && itm.FieldID == "671BFB89BC077B3E")
	                        {
	                        }
	                        else
	                        {
	                            // A record with this field ID but an unexpected type or class is
	                            // skipped, together with everything up to the matching end record
	                            // or the end of the data.
	                            do
	                            {
	                                itm = sr.Read();
	                            }
	                            while(!(itm.Mode == 'E' && itm.FieldID == "671BFB89BC077B3E") && !sr.EndFile);
	                        }
	                    }
	                    break;
	                }
	                case "431BFB915E077E02":
	                {
	                    FSItem itm = fsi;
	                    if(fsi.FieldType == "Int")//Simple value
	                    {
	                        if(itm.Mode == 'E' && itm.FieldID == "431BFB915E077E02")
	                        {
	                        }
	                        else
	                        {
	                            // AsInt converts the record's stored text value.
	                            Value = itm.AsInt();
	                        }
	                    }
	                    else
	                    {
	                        if(itm.Mode == 'E' && itm.FieldID == "431BFB915E077E02")
	                        {
	                        }
	                        else
	                        {
	                            do
	                            {
	                                itm = sr.Read();
	                            }
	                            while(!(itm.Mode == 'E' && itm.FieldID == "431BFB915E077E02") && !sr.EndFile);
	                        }
	                    }
	                    break;
	                }
	                default:
	                {
	                    break;
	                }
	            }
	        }
	    }
	    
		public void LoadMod(string data)
		{
		    using(GStringReader sr = new GStringReader(data))
		    {
		        // Changes are applied only when the "ParameterInt" root has at least one field;
		        // the parsed root is freed whether or not applying them throws.
		        if(sr.RootObject != null)//root object is read
		        {
		            ReadItem rootItem = sr.RootObject.ReadObject("ParameterInt");
		            try
		            {
		                if(rootItem != null && rootItem.Fields != null && rootItem.Fields.Count > 0)
		                {
		                    LoadMod(rootItem);
		                }
		            }
		            catch(Exception ex)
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
		/// Partial update: only the fields that are present change. A ValueID is looked up in
		/// ClassCreator.AllStaticObjects, and a zero or unknown ID leaves Type as it was.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
		    if(sr == null) return;
		    int HashCode = 0;
		    long VID = 0;
		    ReadItem OBJ = null;
			if(sr.Exists("Type"))
			{
			    OBJ = sr.ReadObject("Type");
			    if(OBJ != null)
					{
						if(OBJ.Exists("ValueID"))
						{
						    VID = OBJ.ReadInt64("ValueID");
						    if(VID != 0 && ClassCreator.AllStaticObjects.ContainsKey(VID)) 
						        Type = (ParameterType)ClassCreator.AllStaticObjects[VID];
					    }
						else
						{
							// A Type entry without ValueID is applied to the existing Type object,
							// so Type must be non-null at this point.
							Type.LoadMod(OBJ);
						}
					}
			}
			if(sr.Exists("Value"))
			{
			    // Value is overwritten only when the entry exists, so omitting it keeps the
			    // current value.
			    Value = sr.ReadInt32("Value");
			}
		    
		}
		 

		public void InitMod(string data)
		{
		    using(GStringReader sr = new GStringReader(data))
		    {
		        if(sr.RootObject != null)//root object is read
		        {
		            ReadItem rootItem = sr.RootObject.ReadObject("ParameterInt");
		            try
		            {
		                if(rootItem != null && rootItem.Fields != null && rootItem.Fields.Count > 0)
		                {
		                    InitMod(rootItem);
		                }
		            }
		            catch(Exception ex)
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
		/// Unlike LoadMod, this only re-links Type to a registered static object by ValueID. Value
		/// and nested Type changes are ignored.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
		    if(sr == null) return;
		    int HashCode = 0;
		    long VID = 0;
		    ReadItem OBJ = null;
			if(sr.Exists("Type"))
			{
			    OBJ = sr.ReadObject("Type");
			    if(OBJ != null)
					{
						if(OBJ.Exists("ValueID"))
						{
						    VID = OBJ.ReadInt64("ValueID");
						    if(VID != 0 && ClassCreator.AllStaticObjects.ContainsKey(VID)) 
						        Type = (ParameterType)ClassCreator.AllStaticObjects[VID];
					    }
					}
			}
		    
		}



	    public string Serialize(string tag_name)
	    {
	        // An empty tag falls back to the class name, which is also the tag Deserialize looks
	        // for by default.
	        if(tag_name == "") tag_name = "ParameterInt";
	        using(GStringWriter sw = new GStringWriter())
	        {
	            Serialize(sw, tag_name);
	            return sw.ToString();
	        }
	    }
	    /// <summary>
	    /// Writes ClassID, then Type as "Type.ObjectID" when the type is static, or otherwise as
	    /// "Type.Hash" followed by the full nested object the first time that hash appears in
	    /// sw.ObjSet. Value is always written, even when it is 0.
	    /// </summary>
	    public void Serialize(GStringWriter sw, string tag_name)
	    {
	        if(tag_name == "") tag_name = "ParameterInt";
	        if(sw == null) sw = new GStringWriter();
	        sw.WriteObject(tag_name);
	        sw.WriteField("ClassID", 0x471BFB81AF07787D);
			if(Type != null)
			{
			    if(Type.ParameterType_ObjectID != 0)
				{
				    sw.WriteField("Type.ObjectID", Type.ParameterType_ObjectID);
				}
				else
				{
				    sw.WriteField("Type.Hash", Type.GetHashCode());
					if (!sw.ObjSet.Contains(Type.GetHashCode()))
					{
						Type.Serialize(sw, "Type");
						sw.ObjSet.Add(Type.GetHashCode());
					}
				}
			}
			    sw.WriteField("Value", Value);
	        sw.WriteEndObject(tag_name);
	    }
	    
	    /// <summary>
	    /// Returns null when there is no root or the tag has no fields. If ClassID does not match,
	    /// it returns a new object with default values instead of null.
	    /// </summary>
	    public static ParameterInt Deserialize(string data, string tag_name, bool isStatic = false)
	    {
	        if(tag_name == "") tag_name = "ParameterInt";
	        using(GStringReader sr = new GStringReader(data))
	        {
	            if(sr.RootObject != null)//root object is read
	            {
	                ReadItem rootItem = sr.RootObject.ReadObject(tag_name);
	                try
	                {
	                    if(rootItem != null && rootItem.Fields != null && rootItem.Fields.Count > 0)
	                    {
	                        ParameterInt obj = new ParameterInt();
						    long cid = rootItem.ReadInt64("ClassID");
							if(cid == 0x471BFB81AF07787D)
	                            obj.Deserialize(rootItem, isStatic);
	                        return obj;
	                    }
	                }
	                catch(Exception ex)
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
	    /// Type is reset to null first, so a record without any Type entry yields a null Type.
	    /// </summary>
	    public void Deserialize(ReadItem sr, bool isStatic = false)
	    {
            Type = null;
	        if(sr != null)
	        {
	            int HashCode = 0;
	            long VID = 0;
			    // With isStatic set, a nonzero StaticObjectID registers this instance in
			    // ClassCreator.AllStaticObjects unless another object already holds that ID.
			    if(sr.Exists("StaticObjectID") & isStatic)
			    {
			        ParameterInt_ObjectID = sr.ReadInt64("StaticObjectID");
			        if(ParameterInt_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(ParameterInt_ObjectID)) ClassCreator.AllStaticObjects[ParameterInt_ObjectID] = this;
			    }
				if(sr.Exists("Type.ObjectID"))
				{
				    VID = sr.ReadInt64("Type.ObjectID");
				    // A static reference missing from ClassCreator.StaticObjects leaves Type null
				    // instead of creating an object.
				    if(VID != 0 && ClassCreator.StaticObjects.ContainsKey(VID)) Type = (ParameterType)ClassCreator.StaticObjects[VID];
				}
				else if(sr.Exists("Type") || sr.Exists("Type.Hash"))
				{
				    HashCode = (int)sr.ReadInt32("Type.Hash");
					// A hash already in the reader's table resolves to the shared instance.
					// Otherwise a new ParameterType is read from the "Type" child and recorded
					// under the hash afterwards, so later references to that hash reuse it.
					if(HashCode != 0 && sr.StringReader.Exists(HashCode))
					{
						Type = (ParameterType)sr.StringReader.Objects[HashCode];
					}
					else
					{
					    Type = new ParameterType();
						ReadItem OBJ = sr.ReadObject("Type");
						Type.Deserialize(OBJ, isStatic);
						if(HashCode != 0) sr.StringReader.Objects[HashCode] = Type;
					}
				}
			    Value = sr.ReadInt32("Value");
	        }
	    }
		#endregion
    }
}
