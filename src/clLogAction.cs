/*
 * Holds one Name string and moves it through four formats: a plain binary stream (type tag then
 * Name), a version-safe binary stream whose field records carry lookup keys and an end offset, an
 * item stream of 'O', 'P' and 'E' records through FileStringSaver and FileStringLoader, and a
 * tagged text form checked by a class ID. The Zip variants pass the same bytes through
 * Utils.CompressData or Utils.DecompressData. The static ReadField table, filled once by the
 * static constructor, drives version-safe reading. The parameterless constructor reports each new
 * instance through OnObjectCreated.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;
namespace LogicEngine
{
    public class clLogAction : ISerializeBin
    {
        /// <summary>
        /// Invoked by the parameterless constructor only, so Clone and the copy constructor never
        /// raise it.
        /// </summary>
        public static Action<clLogAction> OnObjectCreated;
        public long clLogAction_ObjectID;

        /// <summary>
        /// Maps a field key to the reader for that field; DeserializeFieldVersionSafe dispatches
        /// through it.
        /// </summary>
        private static Dictionary<string, DReadclLogActionField> ReadField = new Dictionary<string, DReadclLogActionField>();
        static clLogAction()
        {
            // The same reader is registered under both keys that SerializeBinVersionSafe writes
            // into a field record, so either key finds it.
            ReadField[Utils.GetHash("Name", "string")] = ReadField[Utils.GetHash(836440644062173615L, 4L)] = (GBufferReader br, clLogAction obj) => {
                obj.Name = br.ReadString(); };
        }
        public string EditorObjectName { get;set; }
        public long Static_ObjectID { get { return clLogAction_ObjectID; } }
        private int hashID;
        public override int GetHashCode() { return HashID; }
        /// <summary>
        /// The parameterless constructor sets hashID, but the copy constructor leaves it zero; the
        /// first read then assigns it, and GetHashCode and Save use that value.
        /// </summary>
        public int HashID { get { if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash); return hashID; } }
    public clLogAction PrototypeObject = null ;
    public string Name = "" ;

    public clLogAction()
        {
            this.hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }
    public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }
    public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }
	~clLogAction()
	{
	}
	public void CopyFrom(clLogAction obj)
	{
	    if (obj == null) return;
	    Name = obj.Name ;
	}
	    /// <summary>
	    /// Copies only Name; hashID, clLogAction_ObjectID and PrototypeObject keep their defaults,
	    /// and OnObjectCreated is not raised.
	    /// </summary>
	    public clLogAction(clLogAction obj)
	{
	    if (obj == null) return;
	    Name = obj.Name ;
	}

	public void Clear()
	{
        Name = "" ;
	}

    public clLogAction Clone()
    {
        return new clLogAction(this);
    }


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
		using (GBufferWriter bw = new GBufferWriter()) 
		{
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

	/// <summary>
	/// Writes the type tag before Name; the byte[] readers skip that tag before calling
	/// DeserializeBin(GBufferReader), which expects it already consumed.
	/// </summary>
	public void SerializeBin(GBufferWriter bw)
	{
		bw.Write("clLogAction");
		bw.Write(Name);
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
		bw.Write("clLogAction");
		// Field count; DeserializeBinVersionSafe reads this many field records.
		bw.Write(1);
		bw.Write(Utils.GetHash(836440644062173615L, 4L));
		bw.Write(Utils.GetHash("Name", "string"));
		// Reserves an int slot at pos1 for the field's end offset, which is unknown until Name has
		// been written.
		int pos1 = bw.Position;
		bw.Write(pos1);
		bw.Write(Name);
		// Back-patches the slot: if the slot sits at 40 and Name ends at 58, 58 overwrites the
		// placeholder, and the writer returns to 58 so later writes append. A reader that cannot
		// match the field jumps straight to 58.
		int pos2 = bw.Position;
		bw.Position = pos1;
		bw.Write(pos2);
		bw.Position = pos2;
	}

	public void	DeserializeFromBinFile(string fileName) 
	{
        if (File.Exists(fileName))
        {
            DeserializeBin(File.ReadAllBytes(fileName)); 
        }
	}

	public void	DeserializeFromBinFileZip(string fileName) 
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
		    br.ReadString();
		    DeserializeBin(br);
		}
	}

	public void DeserializeBinZip(byte[] data)
	{
		byte[] uncompress = Utils.DecompressData(data);
		using (GBufferReader br = new GBufferReader(uncompress)) 
		{
		    br.ReadString();
		    DeserializeBin(br);
		}
	}

	/// <summary>
	/// Reads Name with no tag, count or field record, so it only fits bytes from
	/// SerializeBin(GBufferWriter) after the tag.
	/// </summary>
	public void DeserializeBin(GBufferReader br)
	{
		Name = br.ReadString();
	}

	public static clLogAction	DeserializeObject(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data)) 
		{
		    br.ReadString();
		    return DeserializeObject(br);
		}
	}

	public static clLogAction DeserializeObject(GBufferReader br)
	{
		clLogAction obj = new clLogAction();
		obj.DeserializeBin(br);
		return obj;
	}

	/// <summary>
	/// Returns true when every record is read and false when an exception occurs. The message goes
	/// to Error, and fields read before the failure stay applied.
	/// </summary>
	public bool DeserializeBinVersionSafe(GBufferReader br)
	{
		bool hasError = true;

	    int fieldCount;
	    try {
	        fieldCount = br.ReadInt32();
	        for(int i = 0; i < fieldCount; i++) {
		        DeserializeFieldVersionSafe(br);
	        }
	    }
	    catch (Exception ex) {
	        hasError = false;
	        Error.AddError(ex.Message);
	    }

		return hasError;
	}

	/// <summary>
	/// Tries the first key, then the second; if neither is in ReadField, the reader moves to the
	/// stored end offset, so an unknown field is skipped without reading its data.
	/// </summary>
	private void DeserializeFieldVersionSafe(GBufferReader br)
	{
		string hashName = br.ReadString();
		string name = br.ReadString();
		int goOnNextField_index = br.ReadInt32();
		if (ReadField.ContainsKey(hashName))
			ReadField[hashName](br, this);
		else
		{
			Error.AddError("DeserializeBinVersionSafe: HashID clLogAction." + name + " not found. Try load by hashName...");
			if (ReadField.ContainsKey(name))
				ReadField[name](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashName clLogAction." + name + " not found. Goto next field.");
				br.Position = goOnNextField_index;
			}
		}
	}

	public void	DeserializeFromBinFileVersionSafeZip(string fileName) 
	{
        if (File.Exists(fileName))
        {
	        DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName))); 
        }
	}

	public void	DeserializeFromBinFileVersionSafe(string fileName) 
	{
        if (File.Exists(fileName))
        {
	        DeserializeBinVersionSafe(File.ReadAllBytes(fileName)); 
        }
	}

	/// <summary>
	/// Skips the type tag, then reads the count and records; the bool result is discarded here.
	/// </summary>
	public void DeserializeBinVersionSafe(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data)) 
		{
		    br.ReadString();
		    DeserializeBinVersionSafe(br);
		}
	}

	public void DeserializeBinVersionSafeZip(byte[] data)
	{
		byte[] uncompress = Utils.DecompressData(data);
		using (GBufferReader br = new GBufferReader(uncompress)) 
		{
		    br.ReadString();
		    DeserializeBinVersionSafe(br);
		}
	}

	public static clLogAction	DeserializeObjectVersionSafe(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data)) 
		{
		    br.ReadString();
		    return DeserializeObjectVersionSafe(br);
		}
	}

	public static clLogAction DeserializeObjectVersionSafe(GBufferReader br)
	{
		clLogAction obj = new clLogAction();
		obj.DeserializeBinVersionSafe(br);
		return obj;
	}

	/// <summary>
	/// Counts one unit for the 'O' item, one for 'E', and one more for a non-empty Name, matching
	/// what Save writes; a Name of "x" gives 3.
	/// </summary>
	public void CalcMaxSize(ProgressCalc pc)
	{
	    pc.MaxValue++;
	    if (Name != "") pc.IncMax(1);
	    pc.MaxValue++;
	}

	public void Save(string fileName, ProgressCalc prg = null)
	{
	    if (prg != null) CalcMaxSize(prg);
	    byte[] fileData = null;
	    using (FileStringSaver fs = new FileStringSaver(prg))
	    {
	        // The object ID passed here is also the class ID, so the first overload writes the
	        // full 'O' item.
	        Save(fs, "clLogAction", "4F9BA246C6065752", ((uint)this.GetHashCode()).ToString(), "");
	        fileData = fs.ToArray();
	    }
	    File.WriteAllBytes(fileName, fileData);
	}

	public void SaveStr(string fileName, ProgressCalc prg = null)
	{
	    if (prg != null) CalcMaxSize(prg);
	    using (FileStringSaver fs = new FileStringSaver(fileName, prg))
	    {
	        Save(fs, "clLogAction", "4F9BA246C6065752", ((uint)this.GetHashCode()).ToString(), "");
	    }
	}

	/// <summary>
	/// With an empty objID the 'O' item carries only name, key and hash. Name gets a 'P' item only
	/// when it is non-empty, so loading such data leaves Name unchanged.
	/// </summary>
	public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
	{
	    if (objID != "")
	        fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "4F9BA246C6065752", FieldID = objID, KeyValue = key, Hash = objHash});
	    else
	        fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});
	    if (!string.IsNullOrEmpty(Name)) fs.Write(new FSItem('P'){Name="Name", FieldType="String", FieldID="0B9BA255890659AF", Value=Name.ToString()});
	    fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
	}

	public void Load(string fileName, ProgressCalc prg = null)
	{
	    if (File.Exists(fileName))
	    {
	        byte[] bin = File.ReadAllBytes(fileName);
	        using (FileStringLoader fs = new FileStringLoader(bin, prg))
	        {
	            Load(fs);
	        }
	    }
	}

	public void LoadStr(string fileName, ProgressCalc prg = null)
	{
	    if (File.Exists(fileName))
	    {
	        using (FileStringLoader fs = new FileStringLoader(fileName, prg))
	        {
	            Load(fs);
	        }
	    }
	}

	/// <summary>
	/// Reads items until the end of the file or the first 'E' item, which closes the object. Items
	/// with unknown field IDs are passed over one at a time.
	/// </summary>
	public void Load(FileStringLoader sr)
	{
	    while (!sr.EndFile)
	    {
	        FSItem fsItem = sr.Read();
	        if (fsItem.Mode == 'E') return;
	        switch (fsItem.FieldID) {
	            case "0B9BA255890659AF":
	                // Mode cannot be 'E' here because of the return above, so the check reduces to
	                // the field type being "String".
	                if (fsItem.FieldType == "String" && (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "0B9BA255890659AF")))
	                {
	                    Name = fsItem.AsString();
	                    continue;
	                }
	                break;
	            default:
	                continue;
	        }
	        // A Name item of another type lands here, and the loop reads ahead to an 'E' item
	        // carrying the Name field ID, or to the end of the file.
	        if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "0B9BA255890659AF"))
	            do
	            {
	                fsItem = sr.Read();
	            }
	            while ((fsItem.Mode != 'E' || fsItem.FieldID != "0B9BA255890659AF") && !sr.EndFile);
	    }
	}

	public void LoadMod(string data)
	{
		using (GStringReader sr = new GStringReader(data)) 
		{
		    var root = sr.RootObject;
		    if (root != null)
		    {
		        // Data without a "clLogAction" object, or one with no fields, leaves this instance
		        // unchanged; root.Free in the finally block runs even after the early return.
		        var readItem = root.ReadObject("clLogAction");
		        try
				{
			        if (readItem != null)
			        {
			            if (readItem.Fields != null)
			            {
					        if (readItem.Fields.Count > 0)
					        {
					            LoadMod(readItem);
					            return;
					        }
			            }
			        }
				}
				catch (Exception ex)
				{
				    throw ex;
				}
				finally
				{
			        root.Free();
				}
		    }
		}
	}

	/// <summary>
	/// Changes Name only when the data has a "Name" field, so the data can override part of the
	/// object; Deserialize, by contrast, always reads Name.
	/// </summary>
	public void LoadMod(ReadItem sr)
	{
	    if (sr == null) return;
	    if (sr.Exists("Name"))
	        Name = sr.ReadString("Name");
	}

	public void InitMod(string data)
	{
		using (GStringReader sr = new GStringReader(data)) 
		{
		    var root = sr.RootObject;
		    if (root != null)
		    {
		        var readItem = root.ReadObject("clLogAction");
		        try
				{
			        if (readItem != null)
			        {
			            if (readItem.Fields != null)
			            {
					        if (readItem.Fields.Count > 0)
					        {
					            InitMod(readItem);
					            return;
					        }
			            }
			        }
				}
				catch (Exception ex)
				{
				    throw ex;
				}
				finally
				{
			        root.Free();
				}
		    }
		}
	}

	public void InitMod(ReadItem sr)
	{
	    if (sr == null) return;
	}

	public string Serialize(string tag_name)
	{
		if (tag_name == "") tag_name = "clLogAction";
		using (GStringWriter sw = new GStringWriter()) 
		{
		    Serialize(sw, tag_name);
		    return sw.ToString();
		}
	}

	public void Serialize(GStringWriter sw, string tag_name)
	{
		if (tag_name == "") tag_name = "clLogAction";
		if (sw == null) sw = new GStringWriter();
		sw.WriteObject(tag_name);
		// The reader compares this ClassID before filling a new object from the rest of the
		// fields.
		sw.WriteField("ClassID", 5736356975240173394);
		sw.WriteField("Name", Name);
		sw.WriteEndObject(tag_name);
	}

	/// <summary>
	/// Returns null when the text has no root, no matching tag, or an object with no fields. If the
	/// ClassID differs, it returns a new object with default Name.
	/// </summary>
	public static clLogAction Deserialize(string data, string tag_name, bool isStatic = false)
	{
		if (tag_name == "") tag_name = "clLogAction";
		using (GStringReader sr = new GStringReader(data)) 
		{
		    var root = sr.RootObject;
		    if (root != null)
		    {
		        var readItem = root.ReadObject(tag_name);
		        try
				{
			        if (readItem != null)
			        {
			            if (readItem.Fields != null)
			            {
					        if (readItem.Fields.Count > 0)
					        {
					            var obj = new clLogAction();
					            Int64 id = readItem.ReadInt64("ClassID");
					            if (id == 5736356975240173394) obj.Deserialize(readItem,isStatic);
					            return obj;
					        }
			            }
			        }
				}
				catch (Exception ex)
				{
				    throw ex;
				}
				finally
				{
			        root.Free();
				}
		    }
		}
		return null;
	}

	public void Deserialize(ReadItem sr, bool isStatic = false)
	{
	    if (sr != null)
	    {
	        // Only when isStatic is set: a non-zero ID is registered in AllStaticObjects if the ID
	        // is not there yet, so the first object loaded with an ID keeps the slot.
	        if (isStatic && sr.Exists("StaticObjectID"))
	        {
	            clLogAction_ObjectID = sr.ReadInt64("StaticObjectID");
	            if (clLogAction_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clLogAction_ObjectID))
	                ClassCreator.AllStaticObjects[clLogAction_ObjectID] = this;
	        }
	        Name = sr.ReadString("Name");
	    }
	}

        /// <summary>
        /// Signature of the ReadField readers: each reads one field from br into obj.
        /// </summary>
        private delegate void DReadclLogActionField(GBufferReader br, clLogAction obj);

    }

}
