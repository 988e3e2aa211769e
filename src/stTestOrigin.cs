/*
 * Holds a reference to a BaseObject plus two integers, and moves that state through several
 * separate encodings. These are a '#'-separated text pair, a compact binary stream, a
 * version-tolerant binary stream with per-field headers, a FileStringSaver item stream and a
 * tag-based text form through GStringWriter/GStringReader, most with file and compressed wrappers.
 * The binary, item-stream and tag-based encodings store the object in one of three forms: absent,
 * a static ID resolved through ClassCreator's static-object tables, or an identity key. With an
 * identity key the body is written only the first time a given writer meets that key, and later
 * references resolve through the reader's table of objects already read. Each reader expects
 * exactly the layout its own writer emits, so writers and readers must be used in matching pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Compression;

namespace LogicEngine
{
    /// <summary>
    /// Value type: assignment copies the two integers and the Object reference, so copies share one
    /// BaseObject unless the copy constructor or Clone is used.
    /// </summary>
    public struct stTestOrigin
    {
        public static Action<stTestOrigin> OnObjectCreated;
        public BaseObject Object;
        public Int32 Value;
        public Int32 SecondaryValue;
        /// <summary>
        /// Produces "Value#SecondaryValue#"; for example Value 5 and SecondaryValue -2 give
        /// "5#-2#". Object is not written, so this text form cannot carry the reference.
        /// </summary>
        public string SerializeStruct()
        {
            string ws = "";
            ws = ws + Value.ToString() + '#';
            ws = ws + SecondaryValue.ToString() + '#';
            return ws;
        }
        /// <summary>
        /// Object is never set from the text and stays null; both integers start at zero, so a
        /// string with no tokens yields an all-zero value.
        /// </summary>
        public stTestOrigin(string s)
        {
            Object = null;
            Value = 0;
            SecondaryValue = 0;
            string[] values = s.Split( new[] { '#' }, StringSplitOptions.RemoveEmptyEntries );
            foreach (var val in values)
            {
                if (!String.IsNullOrEmpty(val))
                    Int32.TryParse(val, out Value);
                if (!String.IsNullOrEmpty(val))
                    Int32.TryParse(val, out SecondaryValue);
            }
        }
        public stTestOrigin(BaseObject _object, Int32 _value, Int32 _secondaryvalue)
        {
            Object = _object;
            Value = _value;
            SecondaryValue = _secondaryvalue;
        }
        /// <summary>
        /// Shallow copy: afterwards this struct shares the very same BaseObject instance as obj,
        /// unlike the copy constructor below.
        /// </summary>
        public void CopyFrom( stTestOrigin obj )
        {
            Object = obj.Object;
            Value = obj.Value;
            SecondaryValue = obj.SecondaryValue;
        }
        /// <summary>
        /// Used by Clone. An Object registered in ClassCreator.StaticObjects under its
        /// Static_ObjectID is shared by reference, matching how the serializers store static
        /// objects by ID only; any other object is duplicated through BaseObject's copy
        /// constructor.
        /// </summary>
        public stTestOrigin(stTestOrigin obj)
        {
            if (obj.Object != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Object.Static_ObjectID))
                {
                    Object = obj.Object;
                }
                else
                {
                    Object = new BaseObject(obj.Object);
                }
            }
            else
                Object = null;
            Value = obj.Value;
            SecondaryValue = obj.SecondaryValue;
        }
        /// <summary>
        /// Resets the integers to zero but keeps the Object reference and calls Clear on that
        /// instance, so every other holder of the same BaseObject sees the cleared state.
        /// </summary>
        public void Clear()
        {
            if (Object != null)
                Object.Clear();
            Value = 0;
            SecondaryValue = 0;
        }
        public stTestOrigin Clone()
        {
            return new stTestOrigin( this);
        }
        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin() );
        }
        /// <summary>
        /// The Zip variants pass the same bytes through Utils.CompressData; data written this way
        /// must be read back with the matching Zip reader.
        /// </summary>
        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin() ) );
        }
        /// <summary>
        /// Each call uses a fresh GBufferWriter, so its table of saved objects starts empty and the
        /// first reference to a dynamic Object writes its full body.
        /// </summary>
        public Byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        public Byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Layout: an Int32 marker, then the two Int32 values. Marker -1 means null, and -2 is
        /// followed by the static ID. Any other marker is the object's HashID, followed by the
        /// object's own serialization only the first time this writer meets that HashID. For
        /// example, two values referencing one dynamic object through a shared writer emit the body
        /// once and only the hash the second time.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            if (Object == null)
                bw.Write(-1);
            else if (Object.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Object.Static_ObjectID);
            }
            else
            {
                Int32 objHash = Object.HashID;
                bw.Write(objHash);
                if (!bw.ContainSavedObject(objHash))
                {
                    // Registering before writing the body means that if the body refers back to
                    // the same object, only its hash is written again.
                    bw.AddToSaveObject(objHash);
                    Object.SerializeBin(bw);
                }
            }
            // The integers follow the object data, so a reader must consume the whole nested
            // object before reading them.
            bw.Write(Value);
            bw.Write(SecondaryValue);
        }

        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe() );
        }
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData( SerializeBinVersionSafe() ) );
        }
        public Byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public Byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Version-tolerant layout: a field count (3), then for each field an ID hash, a name/type
        /// hash, an Int32 end offset and the value. The end offset is first written as a
        /// placeholder holding the current position. After the value is written, the writer seeks
        /// back, overwrites the placeholder with the position after the value and returns there.
        /// The count must equal the number of field blocks written.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write(3);
            
      		// Each field carries two keys, matching the two kinds of keys ReadField holds; the
      		// reader tries the first and falls back to the second.
      		bw.Write(Utils.GetHash(3695096264778904553L, 3279256004817334119L));
      		bw.Write(Utils.GetHash("Object", "BaseObject"));
			// fp records where the placeholder sits so it can be patched once the length of the
			// value is known.
			int fp = bw.Position;
			bw.Write(fp);
			//Field value saving
			if (Object == null)
				bw.Write(-1);
			else if (Object.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Object.Static_ObjectID);
			}
            else
            {
                Int32 objHash = Object.HashID;
                bw.Write(objHash);
                if (!bw.ContainSavedObject(objHash))
                {
                    bw.AddToSaveObject(objHash);
                    // The nested object uses its own version-safe writer, so its field headers sit
                    // inside this field's span.
                    Object.SerializeBinVersionSafe(bw);
                }
            }
			// Patch step: if the placeholder sits at offset 20 and the object data ends at 57,
			// then 57 is written at offset 20 and writing resumes at 57.
			int fe = bw.Position;
			bw.Position = fp;
			bw.Write(fe);
			//Set end field position
			bw.Position = fe;
      		bw.Write(Utils.GetHash(8595012718682240459L, 1L));
      		bw.Write(Utils.GetHash("Value", "int"));
			fp = bw.Position;
			bw.Write(fp);
			//Field value saving
			bw.Write(Value);
			fe = bw.Position;
			bw.Position = fp;
			bw.Write(fe);
			//Set end field position
			bw.Position = fe;
      		bw.Write(Utils.GetHash(5424479887002288396L, 1L));
      		bw.Write(Utils.GetHash("SecondaryValue", "int"));
			fp = bw.Position;
			bw.Write(fp);
			//Field value saving
			bw.Write(SecondaryValue);
			fe = bw.Position;
			bw.Position = fp;
			bw.Write(fe);
			//Set end field position
			bw.Position = fe;
        }


        /// <summary>
        /// A missing file is ignored without any error, leaving the struct unchanged; the other
        /// file readers behave the same way.
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName) );
            }
        }
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName) ) );
            }
        }
        public void DeserializeBin(Byte[] data)
        {
            using(GBufferReader br = new GBufferReader(data, 0))
            {
                DeserializeBin(br);
            }
        }
        public void DeserializeBinZip(Byte[] data)
        {
            var d = Utils.DecompressData(data);
            using(GBufferReader br = new GBufferReader(d, 0))
            {
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Mirror of SerializeBin. A -2 marker with a zero or unregistered static ID gives null
        /// rather than an error. A hash already seen by this reader reuses that instance. A new
        /// hash reads a string that ClassCreator.Create turns into the object, whose body is then
        /// read.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            Int32 objHash = 0;
            objHash = br.ReadInt32();
            if (objHash == -1)
                Object = null;
            else if(objHash == -2)
            {
                long objStaticID = br.ReadInt64();
                if (objStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(objStaticID))
                    Object = (BaseObject)ClassCreator.StaticObjects[objStaticID];
                else
                    Object = null;
            }
            else if (br.ContainReadObject(objHash))
                Object = (BaseObject)br.GetReadObject(objHash);
            else
            {
                Object = ClassCreator.Create( br.ReadString() ) as BaseObject;
                if (Object != null)
                {
                    // Registered before its body is read, so references to the same hash inside
                    // the body resolve to this instance.
                    br.AddToReadObject(objHash, Object);
                    Object.DeserializeBin(br);
                }
            }
            Value = br.ReadInt32();
            SecondaryValue = br.ReadInt32();
        }
        public static stTestOrigin DeserializeObject(Byte[] data)
        {
            using(GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObject(br);
            }
        }
        public static stTestOrigin DeserializeObject(GBufferReader br)
        {
            // Starts from the default struct, so Object is null and the integers are zero until
            // DeserializeBin overwrites them.
            stTestOrigin obj = new stTestOrigin();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Field readers keyed by the name/type hash. The Object handler follows DeserializeBin's
        /// object logic but reads nested bodies with DeserializeBinVersionSafe, pairing it with the
        /// version-safe writer.
        /// </summary>
        private static Dictionary<string, DReadstTestOriginField> ReadField = new Dictionary<string, DReadstTestOriginField>()
        {
{Utils.GetHash("Object", "BaseObject"), new DReadstTestOriginField( (GBufferReader br, ref stTestOrigin obj) =>
{
  Int32 objHash = 0;
  objHash = br.ReadInt32();
  if (objHash == -1)
    obj.Object = null;
  else if (objHash == -2)
  {
    long objStaticID = br.ReadInt64();
    if (objStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(objStaticID))
      obj.Object = (BaseObject)ClassCreator.StaticObjects[objStaticID];
    else
      obj.Object = null;
  }
  else if (br.ContainReadObject(objHash))
    obj.Object = (BaseObject)br.GetReadObject(objHash);
  else
  {
    obj.Object = ClassCreator.Create(br.ReadString()) as BaseObject;
    if (obj.Object != null)
    {
      br.AddToReadObject(objHash, obj.Object);
      obj.Object.DeserializeBinVersionSafe(br);
    }
  }
}
)
},
{Utils.GetHash("Value", "int"), new DReadstTestOriginField( (GBufferReader br, ref stTestOrigin obj) =>
{
  obj.Value = br.ReadInt32();
}
)
},
{Utils.GetHash("SecondaryValue", "int"), new DReadstTestOriginField( (GBufferReader br, ref stTestOrigin obj) =>
{
  obj.SecondaryValue = br.ReadInt32();
}
)
},
        };
        /// <summary>
        /// Adds aliases under the ID-pair hashes that point at the same handlers, so a field
        /// matches by either key. Static field initializers run before this body, so the name/type
        /// entries already exist when they are copied.
        /// </summary>
        static stTestOrigin()
        {
            ReadField[Utils.GetHash(3695096264778904553L, 3279256004817334119L)] = ReadField[Utils.GetHash("Object", "BaseObject")];
            ReadField[Utils.GetHash(8595012718682240459L, 1L)] = ReadField[Utils.GetHash("Value", "int")];
            ReadField[Utils.GetHash(5424479887002288396L, 1L)] = ReadField[Utils.GetHash("SecondaryValue", "int")];
        }
        /// <summary>
        /// The struct is passed by ref so a handler writes into the caller's instance; a by-value
        /// parameter would update only a copy.
        /// </summary>
        private delegate void DReadstTestOriginField(GBufferReader br, ref stTestOrigin obj);

        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                var d = Utils.DecompressData(File.ReadAllBytes(fileName));
                DeserializeBinVersionSafe(d);
            }
        }
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        public void DeserializeBinVersionSafe(Byte[] data)
        {
            using(GBufferReader br = new GBufferReader(data, 0))
            {
                DeserializeBinVersionSafe(br);
            }
        }
        public void DeserializeBinVersionSafeZip(Byte[] data)
        {
            var d = Utils.DecompressData(data);
            using(GBufferReader br = new GBufferReader(d, 0))
            {
                DeserializeBinVersionSafe(br);
            }
        }
        public static stTestOrigin DeserializeObjectVersionSafe(Byte[] data)
        {
            using(GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static stTestOrigin DeserializeObjectVersionSafe(GBufferReader br)
        {
            stTestOrigin obj = new stTestOrigin();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        /// <summary>
        /// Reads the field count, then that many field blocks in whatever order they appear. Any
        /// exception is logged through Error.AddError and turned into a false result; fields read
        /// before the failure keep their new values.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                Int32 fc = br.ReadInt32();
                for(int i = 0; i < fc; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch(Exception e)
            {
                result = false;
                Error.AddError(e.Message, "");
            }
            return result;
        }

        /// <summary>
        /// Each block starts with the ID hash, the name/type hash and the end offset. Lookup tries
        /// the ID hash, then the name hash, logging each miss; if neither matches, the reader jumps
        /// to the end offset so the next block starts at the right place. When a handler is found
        /// the offset is not used, so the handler must consume exactly the field's bytes.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string fHashID = br.ReadString();
            string fHashNm = br.ReadString();
            Int32 fe = br.ReadInt32();
            if (ReadField.ContainsKey(fHashID))
                ReadField[fHashID](br, ref this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID stTestOrigin." + fHashNm + " not found. Try load by hashName...", "" );
                if (ReadField.ContainsKey(fHashNm))
                    ReadField[fHashNm](br, ref this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName stTestOrigin." + fHashNm + " not found. Goto next field.", "" );
					br.Position = fe;
                }
            }
        }
        /// <summary>
        /// Predicts the item count Save will emit. MaxValue is raised twice, for the opening and
        /// closing items, and IncMax(1) is called per non-zero integer and for an Object written by
        /// ID or as a repeat reference. A first-time dynamic Object adds its own CalcMaxSize
        /// instead. Example: Object null, Value 5, SecondaryValue 0 gives two MaxValue increments
        /// and one IncMax, matching Save's opening, Value and closing items.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (Object != null)
            {
                if (Object.BaseObject_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    // pc.ObjSet is keyed by GetHashCode, so an object reached twice is counted in
                    // full only once, in step with Save's fs.ObjSet check.
                    if (!pc.ObjSet.Contains(Object.GetHashCode() ) )
                    {
                        pc.ObjSet.Add(Object.GetHashCode() );
                        Object.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }
            if (Value != 0) pc.IncMax( 1);
            if (SecondaryValue != 0) pc.IncMax( 1);
            pc.MaxValue++;
        }

        /// <summary>
        /// CalcMaxSize runs only when a tracker is supplied, so its maximum is set before the saver
        /// receives it. Save builds the output in memory and writes the file at the end, while
        /// SaveStr hands the file name to FileStringSaver.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            Byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The root's identity is its GetHashCode cast to uint and written in decimal, the
                // same form used for nested objects.
                Save(fs, "stTestOrigin", "0F479E74C604F3B5", ((uint)GetHashCode()).ToString());
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver( fileName, prg))
            {
                Save(fs, "stTestOrigin", "0F479E74C604F3B5", ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Emits an opening 'O' item, 'P' items for fields, then an 'E' item. The opening item
        /// carries class and field IDs only when objID is non-empty. Zero integers are not written,
        /// so Load leaves such fields at whatever value they held before. Object goes out as a
        /// static-ID reference, as a full nested object the first time its hash code enters
        /// fs.ObjSet, or as a hash-only 'P' item after that.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "0F479E74C604F3B5", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            if (Object != null)
            {
                if (Object.BaseObject_ObjectID != 0)
                {
                    fs.Write( new FSItem('P') { Name = "Object", ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "33479E79B104F3E9", StaticID = Object.BaseObject_ObjectID.ToString() } );
                }
                else
                {
                    if (!fs.ObjSet.Contains(Object.GetHashCode() ) )
                    {
                        // Added to the set before the nested Save, so a reference back to the same
                        // object from inside it becomes a hash-only item.
                        fs.ObjSet.Add(Object.GetHashCode() );
                        Object.Save(fs, "Object", "33479E79B104F3E9", ((uint)Object.GetHashCode()).ToString());
                    }
                    else
                        fs.Write( new FSItem('P') { Name = "Object", Hash = ((uint)Object.GetHashCode()).ToString(),  ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "33479E79B104F3E9" } );
                }
            }
            if (Value != 0)
                fs.Write(new FSItem('P') { Name = "Value", FieldType = "Int", FieldID = "77479E878104F5CB", Value = Value.ToString() } );
            if (SecondaryValue != 0)
                fs.Write(new FSItem('P') { Name = "SecondaryValue", FieldType = "Int", FieldID = "4B479FB79405C10C", Value = SecondaryValue.ToString() } );
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID } );
        }

        /// <summary>
        /// Load and LoadStr differ only in whether FileStringLoader gets the file's bytes or its
        /// name.
        /// </summary>
        public void Load(string fileName, ProgressCalc prg = null )
        {
            if (File.Exists(fileName))
            {
                Byte[] data = File.ReadAllBytes(fileName);
                using (FileStringLoader sr = new FileStringLoader( data, prg ) )
                {
                    Load(sr);
                }
            }
        }
        public void LoadStr(string fileName, ProgressCalc prg = null )
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(fileName, prg ) )
                {
                    Load(sr);
                }
            }
        }
        /// <summary>
        /// Assigning a new default struct to this sets every field before Load, an instance method,
        /// is called from the constructor.
        /// </summary>
        public stTestOrigin(FileStringLoader sr) { this = new stTestOrigin(); Load(sr); }
        /// <summary>
        /// Reads items until an 'E' item or the end of the file, and dispatches on FieldID; unknown
        /// IDs are skipped. The first 'E' item returned here ends this object. Fields absent from
        /// the stream keep their current values.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while(!sr.EndFile)
            {
                var fsItem = sr.Read();
                if (fsItem.Mode == 'E') return;
                switch(fsItem.FieldID)
                {
                    case "33479E79B104F3E9":
                    {
                        var sItem = fsItem;
                        // The object is accepted only when both FieldType and ClassID match what
                        // Save writes; otherwise the else branch skips ahead.
                        if (fsItem.FieldType == "Class" && fsItem.ClassID == "2D8241F64EB42F67")
                        {
                            if (sItem.Mode == 'E' && sItem.FieldID == "33479E79B104F3E9") continue;
                            //FieldID: Object
                        {//Field: Object
                            //FieldType: Class
                            long str_o = 0;
                            uint u = 0;
                            BaseObject cv = null;
                           
                            // Resolution order: a non-zero StaticID found in
                            // ClassCreator.StaticObjects, then a non-zero Hash already in
                            // sr.Objects, then, for a non-'P' item only, a new BaseObject loaded
                            // from the following items. A 'P' item whose hash is unknown leaves cv
                            // null, so Object becomes null.
                            if (!string.IsNullOrEmpty(sItem.StaticID) && sItem.StaticID != "0") long.TryParse(sItem.StaticID, out str_o);
                            if (str_o != 0 && ClassCreator.StaticObjects.ContainsKey(str_o)) 
                                cv = (BaseObject)ClassCreator.StaticObjects[str_o];
                            else {
                                if (!string.IsNullOrEmpty(sItem.Hash) && sItem.Hash != "0") uint.TryParse(sItem.Hash, out u);
                                if (u != 0 && sr.Exists(u) ) 
                                    cv = (BaseObject)sr.Objects[u];
                                else {
                                    if (sItem.Mode != 'P')
                                    {
                                        cv = new BaseObject();
                                        // Registered before cv.Load, so later hash-only references
                                        // in the stream, including ones inside cv, resolve to this
                                        // instance.
                                        if (u != 0)
                                            sr.Objects[u] = cv;
                                        cv.Load(sr);
                                    }
                                }
                            }
                            Object = cv;
                        }
                        }
                        else
                        {
                            // Reads forward to the 'E' item carrying this field ID, or stops at
                            // the end of the file; the outer loop then continues with the next
                            // item.
                            while (sItem.Mode != 'E' || (sItem.Mode == 'E' && sItem.FieldID != "33479E79B104F3E9") )
                            {
                                sItem = sr.Read();
                                if (sr.EndFile)
                                    break;
                            }
                        }
                        continue;
                    }
                    case "77479E878104F5CB":
                        // Only Int-typed items are applied; any other type is skipped to its
                        // matching 'E' item, as for Object.
                        if (fsItem.FieldType == "Int")
                        {
                            var sItem = fsItem;
                            if (sItem.Mode == 'E' && sItem.FieldID == "77479E878104F5CB")
                                continue;
                //FieldID: Value
                    {//Field: Value
                        //FieldType: Int
                         
                        Value =  sItem.AsInt();
                    }
                        }
                        else
                        {
                            var sItem = fsItem;
                            while (sItem.Mode != 'E' || (sItem.Mode == 'E' && sItem.FieldID != "77479E878104F5CB") )
                            {
                                sItem = sr.Read();
                                if (sr.EndFile)
                                    break;
                            }
                        }
                        continue;
                    case "4B479FB79405C10C":
                        if (fsItem.FieldType == "Int")
                        {
                            var sItem = fsItem;
                            if (sItem.Mode == 'E' && sItem.FieldID == "4B479FB79405C10C")
                                continue;
                //FieldID: SecondaryValue
                    {//Field: SecondaryValue
                        //FieldType: Int
                         
                        SecondaryValue =  sItem.AsInt();
                    }
                        }
                        else
                        {
                            var sItem = fsItem;
                            while (sItem.Mode != 'E' || (sItem.Mode == 'E' && sItem.FieldID != "4B479FB79405C10C") )
                            {
                                sItem = sr.Read();
                                if (sr.EndFile)
                                    break;
                            }
                        }
                        continue;
                    default: continue;
                }
            }
        }
        /// <summary>
        /// Parses the text, takes the child tagged "stTestOrigin" and applies it only if it has
        /// fields; the root is freed in the finally block whether or not applying succeeds.
        /// </summary>
        public void LoadMod(string data)
        {
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem s = sr.RootObject.ReadObject("stTestOrigin");
                try
                {
                    if (s != null && s.Fields != null && s.Fields.Count > 0)
                    {
                        LoadMod(s);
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
        /// Patch-style update: only keys present in sr overwrite fields. An Object entry with a
        /// non-zero ValueID registered in ClassCreator.AllStaticObjects switches the reference to
        /// that static object; otherwise the reference is left unchanged. An Object entry without
        /// ValueID is applied to the existing object through its own LoadMod.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            long str_o = 0;
            ReadItem str_osr = null;
	        if (sr.Exists("Object"))
	        {
            str_osr = sr.ReadObject("Object");
            if (str_osr != null)
            {
                if (str_osr.Exists("ValueID"))
                {
                    str_o = str_osr.ReadInt64("ValueID");
                    if (str_o != 0 && ClassCreator.AllStaticObjects.ContainsKey(str_o)) Object = (BaseObject)ClassCreator.AllStaticObjects[str_o];
                }
                else
                {
                    Object.LoadMod(str_osr);
                }
            }
        }
	        if (sr.Exists("Value"))
	        {
           Value = sr.ReadInt32("Value");
        }
	        if (sr.Exists("SecondaryValue"))
	        {
           SecondaryValue = sr.ReadInt32("SecondaryValue");
        }
        }

        public void InitMod(string data)
        {
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem s = sr.RootObject.ReadObject("stTestOrigin");
                try
                {
                    if (s != null && s.Fields != null && s.Fields.Count > 0)
                    {
                        InitMod(s);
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
        /// Like LoadMod, but it only resolves a static Object reference by ValueID; integers and
        /// non-static object data are ignored.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            long str_o = 0;
            ReadItem str_osr = null;
	        if (sr.Exists("Object"))
	        {
            str_osr = sr.ReadObject("Object");
            if (str_osr != null)
            {
                if (str_osr.Exists("ValueID"))
                {
                    str_o = str_osr.ReadInt64("ValueID");
                    if (str_o != 0 && ClassCreator.AllStaticObjects.ContainsKey(str_o)) Object = (BaseObject)ClassCreator.AllStaticObjects[str_o];
                }
            }
        }
        }
        /// <summary>
        /// An empty tag name defaults to "stTestOrigin". Unlike Save, both integers are always
        /// written, zero or not.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "stTestOrigin";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes ClassID first, which Deserialize checks. Object appears as Object.ObjectID for a
        /// non-zero BaseObject_ObjectID, otherwise as Object.Hash, followed by a nested "Object"
        /// element only the first time that hash code is seen in sw.ObjSet.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "stTestOrigin";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject( tag_name);
            sw.WriteField("ClassID", 0x0F479E74C604F3B5);
            if (Object != null)
            {
                if (Object.BaseObject_ObjectID != 0)
                {
                    sw.WriteField("Object.ObjectID", Object.BaseObject_ObjectID);
                }
                else
                {
                    sw.WriteField("Object.Hash", Object.GetHashCode() );
                    if (!sw.ObjSet.Contains(Object.GetHashCode() ) )
                    {
                        Object.Serialize(sw, "Object");
                        sw.ObjSet.Add(Object.GetHashCode() );
                    }
                }
            }
            sw.WriteField("Value", Value);
            sw.WriteField("SecondaryValue", SecondaryValue);
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns the parsed value only when the tagged element exists, has fields and carries
        /// this type's ClassID. In every other case it returns a default struct with a null Object
        /// and zero integers.
        /// </summary>
        public static stTestOrigin Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "stTestOrigin";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem s = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (s != null && s.Fields != null && s.Fields.Count > 0)
                        {
                            var classID = s.ReadInt64("ClassID");
                            if (classID == 0x0F479E74C604F3B5) return new stTestOrigin(s, false );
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
            return new stTestOrigin();
        }
        /// <summary>
        /// Resolves Object through Object.ObjectID in ClassCreator.StaticObjects first. Otherwise,
        /// when Object or Object.Hash is present, it reuses an instance registered under that hash
        /// in the shared StringReader, or builds a new BaseObject from the nested "Object" element
        /// and registers it under a non-zero hash. A null sr gives zero integers.
        /// </summary>
        public stTestOrigin(ReadItem sr, bool isStatic = false)
        {
        Object = null;
            if (sr != null)
            {
	        Int32 n = 0;
	        long str_o = 0;
		        if ( sr.Exists("Object.ObjectID" ) )
		        {
                  str_o = sr.ReadInt64("Object.ObjectID");
                  if (str_o != 0 && ClassCreator.StaticObjects.ContainsKey(str_o)) Object = (BaseObject)ClassCreator.StaticObjects[str_o];
			}
		        else if (sr.Exists("Object") || sr.Exists("Object.Hash") )
		        {
	        n = sr.ReadInt32("Object.Hash" );
	        ReadItem nsr = null;
                if (n != 0 && sr.StringReader.Exists(n) )
                {
                    Object = (BaseObject)sr.StringReader.Objects[n];
                }
                else
                {
                 Object = new BaseObject();
                 nsr = sr.ReadObject("Object");
            Object.Deserialize(nsr, isStatic);
                if (n != 0)
                sr.StringReader.Objects[n] = Object;
                }
			    }
            Value = sr.ReadInt32("Value");
            SecondaryValue = sr.ReadInt32("SecondaryValue");
            }
            else
            {
				if (Object != null)
					Object.Clear();
            Value = 0;
            SecondaryValue = 0;
            }
        }

    }
}
