/*
 * Holds an ordered list of clLocation references and converts it to and from four formats. The
 * first is a compact binary stream. The second is a version-safe binary stream whose field is
 * tagged and carries its end offset, so readers can skip fields they do not know. The third is an
 * item stream written by FileStringSaver and read by FileStringLoader, and the fourth is a keyed
 * string form via GStringWriter/GStringReader, with LoadMod and InitMod applying mod overlays to
 * it. Elements are encoded as a static-object ID, as an object hash whose full contents are
 * written only on first appearance, or (except in the keyed string form, which omits them) as
 * null. Readers keep a hash-to-object map so repeated references come back as one shared instance,
 * and static references resolve only if ClassCreator.StaticObjects already holds that ID, so
 * static objects must be registered first.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
public class clLocationList:ISerializeBin
{
	 /// <summary>
	 /// Raised with the new instance by the parameterless constructor only; the copy constructor
	 /// does not raise it.
	 /// </summary>
	 public static Action<clLocationList> OnObjectCreated;
	/// <summary>
	/// Static object ID; nonzero marks this list as a registered static object. Set by Deserialize
	/// when isStatic is true and exposed through Static_ObjectID.
	/// </summary>
	public long clLocationList_ObjectID = 0;
	public clLocationList PrototypeObject = null;
	public List<clLocation> Location = new List<clLocation>();

	/// <summary>
	/// Field readers for the version-safe format, keyed by the field's hash string;
	/// DeserializeFieldVersionSafe looks fields up here.
	/// </summary>
	private static Dictionary<string, DReadclLocationListField> ReadField = new Dictionary<string, DReadclLocationListField>();
	private delegate void DReadclLocationListField(GBufferReader br, clLocationList obj);
	static clLocationList()
	{
		// The same reader is stored under two keys, the hash of the field's name and type and the
		// hash of the two numeric constants, which are the two values SerializeBinVersionSafe
		// writes before the field data, so either key finds it.
		ReadField[Utils.GetHash("Location", "List<clLocation>")] =
		ReadField[Utils.GetHash(234969468391194632, 8233199136616433080)] = (GBufferReader br, clLocationList obj) => 
		{
			int hash = 0;
			int cnt = 0;
			// A count of -1 restores a null list, distinct from an empty one (count 0).
			cnt = br.ReadInt32();
			if(cnt == -1)
				obj.Location = null;
			else
			{
				obj.Location = new List<clLocation>();
				for (int i = 0; i < cnt; i++)
				{
					// Per element: -1 is null, -2 is followed by a static ID, and any other value
					// is the element's HashID.
					hash = br.ReadInt32();
					if(hash == -1)
						obj.Location.Add(null);
					else if(hash == -2)
					{
						long id = br.ReadInt64();
						// An unknown or zero static ID gives a null slot rather than an error, so
						// slot positions are kept.
						if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
							obj.Location.Add((clLocation)ClassCreator.StaticObjects[id]);
						else
							obj.Location.Add(null);
					}
					else if (br.ContainReadObject(hash))
						obj.Location.Add((clLocation)br.GetReadObject(hash));
					else
					{
						// First appearance of this hash: the type-name string that precedes the
						// element's data picks the class to create. It is registered under the
						// hash before its fields are read, so later references to the same hash,
						// including ones inside it, resolve to this instance. If creation fails,
						// null is added and its fields are not read.
						clLocation locationLogicEngineNewObj = ClassCreator.Create(br.ReadString()) as clLocation;
						if (locationLogicEngineNewObj != null)
						{
							br.AddToReadObject(hash, locationLogicEngineNewObj);
							locationLogicEngineNewObj.DeserializeBinVersionSafe(br);
						}
						obj.Location.Add(locationLogicEngineNewObj);
                       }
				}
			}
		};
	}

	public string EditorObjectName {get; set;}
	public long Static_ObjectID { get { return clLocationList_ObjectID; }}
	/// <summary>
	/// Lazily assigned identity hash, also returned by GetHashCode; the serializers use it to
	/// detect objects already written.
	/// </summary>
	private int hashID = 0;
	public override int GetHashCode() { return HashID; }
	/// <summary>
	/// The copy constructor leaves hashID at 0, so the first read assigns one from
	/// ClassCreator.NewHash.
	/// </summary>
	public int HashID { get { if (hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);return hashID; } }
	

	public clLocationList()
	{
		hashID = ClassCreator.NewHash;
		if (OnObjectCreated != null) OnObjectCreated(this);
	}

	public virtual void GetFieldList(List<Object> list, bool goInDeep = false) 
	{
	}

	public virtual void GetAbilityFieldList(List<Object> list, bool goInDeep = false) 
	{
	}

	~clLocationList()
	{}


	/// <summary>
	/// Shares obj's list instance rather than copying it, so later changes to either list are seen
	/// by both objects. A null obj leaves this unchanged.
	/// </summary>
	public void CopyFrom (clLocationList obj)
	{
		if(obj == null) return;
		this.Location = obj.Location;
	}

	/// <summary>
	/// Rebuilds the list: elements whose Static_ObjectID is in ClassCreator.StaticObjects are
	/// shared, others are copied with the clLocation copy constructor, and null slots stay null. A
	/// non-static element that appears twice becomes two separate copies. The parameterless
	/// constructor is not called, so OnObjectCreated is not raised.
	/// </summary>
	public clLocationList(clLocationList obj)
	{
		if(obj == null) return;
		if (obj.Location != null)
		{
		this.Location = new List<clLocation>();
			for (int i = 0; i < obj.Location.Count; i++)
			{
				if(obj.Location[i] != null)
				{
					if(ClassCreator.StaticObjects.ContainsKey(obj.Location[i].Static_ObjectID))
					{
						this.Location.Add(obj.Location[i]);
					}
					else
					{
						this.Location.Add(new clLocation(obj.Location[i]));
					}
				}
				else
					this.Location.Add(null);
			}
		}
		else
			this.Location = null;
	}

	/// <summary>
	/// Empties the existing list in place; a null list stays null.
	/// </summary>
	public void Clear()
		{
		if (this.Location != null)
		{
			this.Location.Clear();
		}
	}

	public clLocationList Clone()
	{
		return new clLocationList(this);
	}

	public void SerializeToBinFile(string fileName) 
	{
		System.IO.File.WriteAllBytes(fileName, this.SerializeBin());
	}

			public void SerializeToBinFileZip(string fileName) 
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
		}

	/// <summary>
	/// Compact format: no field tags, so the reader must read fields in exactly this order.
	/// </summary>
	public byte[] SerializeBin() 
	{
		using (GBufferWriter fs = new GBufferWriter())
		{
			SerializeBin(fs);
			return fs.ToArray();
		}
	}

			public byte[] SerializeBinZip() 
		{
			using (GBufferWriter fs = new GBufferWriter())
			{
				SerializeBin(fs);
				return Utils.CompressData(fs.ToArray());
			}
		}

	/// <summary>
	/// Layout: class-name string, element count (or -1 for a null list), then per element -1, or -2
	/// plus an Int64 static ID, or the HashID followed by the element's own data only the first
	/// time that hash is written to this writer. For example [A, A, null] with A non-static writes
	/// 3, A's hash and A's data, A's hash alone, then -1.
	/// </summary>
	public void SerializeBin(GBufferWriter bw) 
	{
		bw.Write("clLocationList");
		if (this.Location == null)
			bw.Write(-1);
		else
		{
			bw.Write(this.Location.Count);
			for (int i = 0; i < this.Location.Count; i++)
			{
				if(this.Location[i] == null)
					bw.Write(-1);
				else if(this.Location[i].Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(this.Location[i].Static_ObjectID);
				}
				else 
				{
					int hashIndex = this.Location[i].HashID;
					bw.Write(hashIndex);
					if (!bw.ContainSavedObject(hashIndex))
					{
    					bw.AddToSaveObject(hashIndex);
						this.Location[i].SerializeBin(bw);    
					}
				}
			}
		}
	}

	public void SerializeToBinFileVersionSafe(string fileName) 
	{
		System.IO.File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
	}

			public void SerializeToBinFileVersionSafeZip(string fileName) 
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
		}

	public byte[] SerializeBinVersionSafe() 
	{
		using (GBufferWriter fs = new GBufferWriter())
		{
			SerializeBinVersionSafe(fs);
			return fs.ToArray();
		}
	}

			public byte[] SerializeBinVersionSafeZip() 
		{
			using (GBufferWriter fs = new GBufferWriter())
			{
				SerializeBinVersionSafe(fs);
				return Utils.CompressData(fs.ToArray());
			}
		}

	/// <summary>
	/// Version-safe layout: class name, field count 1, the field's two hash keys, an end-position
	/// placeholder, then the same element encoding as SerializeBin, with nested elements also
	/// written version-safe.
	/// </summary>
	public void SerializeBinVersionSafe(GBufferWriter bw) 
	{
		bw.Write("clLocationList");
		bw.Write(1);
		bw.Write(Utils.GetHash(234969468391194632, 8233199136616433080));
		bw.Write(Utils.GetHash("Location", "List<clLocation>"));
		int szPos = bw.Position;
		// Placeholder for the field's end offset, patched below once the data length is known.
		bw.Write(szPos);
		if (this.Location == null)
			bw.Write(-1);
		else
		{
			bw.Write(this.Location.Count);
			for (int i = 0; i < this.Location.Count; i++)
			{
				if(this.Location[i] == null)
					bw.Write(-1);
				else if(this.Location[i].Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(this.Location[i].Static_ObjectID);
				}
				else 
				{
					int hashIndex = this.Location[i].HashID;
					bw.Write(hashIndex);
					if (!bw.ContainSavedObject(hashIndex))
					{
    					bw.AddToSaveObject(hashIndex);
						this.Location[i].SerializeBinVersionSafe(bw);    
					}
				}
			}
		}
			// Overwrites the placeholder with the end position and returns to the end. For
			// example, a placeholder at 40 and data ending at 120 stores 120, letting a reader
			// that does not know the field jump straight to 120.
			int p = bw.Position;
			bw.Position = szPos;
			bw.Write(p);
			bw.Position = p;
	}

	public void DeserializeFromBinFile(string fileName) 
	{
		if (File.Exists(fileName))
		{
			this.DeserializeBin(File.ReadAllBytes(fileName));
		}
	}

		public void DeserializeFromBinFileZip(string fileName) 
		{
			if (File.Exists(fileName))
			{
				this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

	/// <summary>
	/// Skips the leading class-name string that SerializeBin writes, then reads the fields.
	/// </summary>
	public void DeserializeBin(byte[] data) 
	{
		using (GBufferReader br = new GBufferReader(data, 0))
		{
			br.ReadString();
			DeserializeBin(br);
		}
	}

			public void DeserializeBinZip(byte[] data) 
		{
			byte[] tempData = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(tempData, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

	/// <summary>
	/// Expects the reader to be positioned after the class name; mirrors SerializeBin's element
	/// encoding, and nested elements are read in the compact format.
	/// </summary>
	public void DeserializeBin(GBufferReader br) 
	{
		int hashIndex = 0;
		int cntIndex = 0;
		cntIndex = br.ReadInt32();
		if(cntIndex == -1)
			this.Location = null;
		else
		{
			this.Location = new List<clLocation>();
			for (int i = 0; i < cntIndex; i++)
			{
				hashIndex = br.ReadInt32();
				if(hashIndex == -1)
					this.Location.Add(null);
				else if(hashIndex == -2)
				{
					long id = br.ReadInt64();
					if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
						this.Location.Add((clLocation)ClassCreator.StaticObjects[id]);
					else
						this.Location.Add(null);
				}
				else if (br.ContainReadObject(hashIndex))
					this.Location.Add((clLocation)br.GetReadObject(hashIndex));
				else
				{
					clLocation locationLogicEngineNewObj = ClassCreator.Create(br.ReadString()) as clLocation;
					if (locationLogicEngineNewObj != null)
					{
						br.AddToReadObject(hashIndex, locationLogicEngineNewObj);
						locationLogicEngineNewObj.DeserializeBin(br);
					}
				this.Location.Add(locationLogicEngineNewObj);
	               }
			}
		}
	}

	public static clLocationList DeserializeObject (byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data, 0))
		{
			br.ReadString();
			return DeserializeObject(br);
		}
	}

	public static clLocationList DeserializeObject (GBufferReader br) 
	{
		clLocationList obj = new clLocationList();
		obj.DeserializeBin(br);
		return obj;
	}

	/// <summary>
	/// Reads the field count, then each field. Any exception is logged through Error.AddError and
	/// false is returned, leaving whatever was read so far in place.
	/// </summary>
	public bool DeserializeBinVersionSafe(GBufferReader br)
	{
		bool result = true;
		try{
		int cntField = br.ReadInt32();
		for(int i=0;i<cntField;i++)
				DeserializeFieldVersionSafe(br);
		}catch(Exception e)
		{
		result = false; 
		Error.AddError(e.Message, "");
		}
		return result;
	}

	/// <summary>
	/// Each field starts with two keys and the end offset of its data. Lookup tries the first key,
	/// then the second; if neither is registered, it jumps to the end offset, so fields written by
	/// other versions are skipped.
	/// </summary>
	private void DeserializeFieldVersionSafe(GBufferReader br)
	{
    string nameFieldHash = br.ReadString();
	string nameField = br.ReadString();
	int endSizePos = br.ReadInt32();
		if (ReadField.ContainsKey(nameFieldHash))
		ReadField[nameFieldHash](br, this);
    else
    {
	Error.AddError("DeserializeBinVersionSafe: HashID clLocationList." + nameField + " not found. Try load by hashName...", "");
	if (ReadField.ContainsKey(nameField))
	ReadField[nameField](br, this);
	 else
		{
		Error.AddError("DeserializeBinVersionSafe: HashName clLocationList." + nameField + " not found. Goto next field.", "");
		br.Position = endSizePos;   
		}
	}
	}

	public void DeserializeFromBinFileVersionSafeZip(string fileName) 
	{
		if (File.Exists(fileName))
		{
			this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
	}

	public void DeserializeFromBinFileVersionSafe(string fileName) 
	{
		if (File.Exists(fileName))
		{
			this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}
	}

public void DeserializeBinVersionSafe(byte[] data) 
	{
		using (GBufferReader br = new GBufferReader(data, 0))
		{
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
	}

			public void DeserializeBinVersionSafeZip(byte[] data) 
		{
			byte[] tempData = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(tempData, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

	public static clLocationList DeserializeObjectVersionSafe (byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data, 0))
		{
			br.ReadString();
			return DeserializeObjectVersionSafe(br);
		}
	}

	public static clLocationList DeserializeObjectVersionSafe (GBufferReader br) 
	{
		clLocationList obj = new clLocationList();
		obj.DeserializeBinVersionSafe(br);
		return obj;
	}

	/// <summary>
	/// Adds to the progress maximum the number of items Save writes: one each for this object's
	/// open and close items, two for the list open item and Count, one per null, static or repeated
	/// element, the element's own total for a first-seen element, and one for the list close.
	/// </summary>
	public void CalcMaxSize(ProgressCalc pc)
	{
		pc.MaxValue++;
		if (this.Location != null)
		{
			pc.IncMax(1);
			pc.IncMax(1);
for (int i = 0; i < this.Location.Count; i++)
			{
				if(this.Location[i] != null)
				{
					if (this.Location[i].clLocation_ObjectID != 0)
					{
						pc.IncMax(1);
					}
					else
					{
						// pc.ObjSet mirrors the ObjSet check in Save, so a shared element is
						// counted in full only once.
						if(!pc.ObjSet.Contains(this.Location[i].GetHashCode()))
						{
							pc.ObjSet.Add(this.Location[i].GetHashCode());
							this.Location[i].CalcMaxSize(pc);
						}
						else
							pc.IncMax(1);
					}
				}
				else
					pc.IncMax(1);
			}

			pc.IncMax(1);
		}
		pc.MaxValue++;
	}

	/// <summary>
	/// Builds the whole item stream in memory, then writes the file; SaveStr passes the file name
	/// to FileStringSaver instead.
	/// </summary>
	public void Save(string fileName, ProgressCalc prg = null)
	{
		if (prg != null) CalcMaxSize(prg);
		byte[] data = null;
		using(FileStringSaver fls = new FileStringSaver(prg))
		{
			Save(fls, "clLocationList", "3C42C77C8C4262E8", ((uint)GetHashCode()).ToString(), "");
			data = fls.ToArray();
		}
		File.WriteAllBytes(fileName, data);   
	}

	public void SaveStr(string fileName, ProgressCalc prg = null)
	{
		if (prg != null) CalcMaxSize(prg);
		using(FileStringSaver fls = new FileStringSaver(fileName, prg))
		{
			Save(fls, "clLocationList", "3C42C77C8C4262E8", ((uint)GetHashCode()).ToString(), "");
		}
	}

	/// <summary>
	/// Writes an open item for the object, the list as an open item with a Count property, one item
	/// per element, then close items for the list and the object. A nonempty objID marks the item
	/// as a typed class entry; nested elements are written with an empty objID.
	/// </summary>
	public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
	{
		if (objID != "")
		{
			fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "3C42C77C8C4262E8", FieldID = objID, KeyValue = key, Hash = objHash });
		}
		else
		{
			fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash   });
		}
		if (this.Location != null)
		{
			fs.Write(new FSItem('O') { Name = "Location", FieldID="0342C77C90850008", ListType = "List", FieldType = "Class", ClassID = "724232FE4F1345B8", Hash = ((uint)this.Location.GetHashCode()).ToString() });
			fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = this.Location.Count.ToString() });
			for (int i = 0; i < this.Location.Count; i++)
			{
				if(this.Location[i] != null)
				{
					if (this.Location[i].clLocation_ObjectID != 0)
					{
						fs.Write(new FSItem('P') { Name = "Location[" + i + "]" , StaticID = this.Location[i].clLocation_ObjectID.ToString() });
					}
					else
										{
					// The first time this saver sees the element, it is written in full under its
					// hash; later occurrences write only a property carrying the hash.
					if(!fs.ObjSet.Contains(this.Location[i].GetHashCode()))
					{
						fs.ObjSet.Add(this.Location[i].GetHashCode());
						this.Location[i].Save(fs, "Location[" + i + "]", "", ((uint)this.Location[i].GetHashCode()).ToString());
					}
					else
						fs.Write(new FSItem('P') { Name = "Location[" + i + "]", Hash = ((uint)this.Location[i].GetHashCode()).ToString() });
				}
				}
				else
					fs.Write(new FSItem('P') { Name = "Location[" + i + "]", Value = "null" });
			}
			fs.Write(new FSItem('E') { Name = "Location", FieldID="0342C77C90850008" });
		}
		fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
	}

	public void Load (string fileName, ProgressCalc prg = null)
	{
		if (File.Exists(fileName))
		{
			byte[] data = File.ReadAllBytes(fileName);
			using(FileStringLoader fls = new FileStringLoader(data, prg))
			{
				Load(fls);
			}   
		}		
	}

	public void LoadStr (string fileName, ProgressCalc prg = null)
	{
		if (File.Exists(fileName))
		{
			using(FileStringLoader fls = new FileStringLoader(fileName, prg))
			{
				Load(fls);
			}   
		}		
	}

	/// <summary>
	/// Reads items until this object's close item; items with other field IDs are ignored.
	/// </summary>
	public void Load(FileStringLoader sr)
	{
		while(!sr.EndFile)
		{
			FSItem item = sr.Read();
			if (item.Mode == 'E')
				return;
			switch(item.FieldID)
			{
				case "0342C77C90850008": //Location
					// Only a header matching the list field's type and class IDs is read;
					// otherwise the skip below discards the list.
					if (item is FSItem && item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "724232FE4F1345B8")
					{
						item = sr.Read();
						int num;
						// A Count that does not parse leaves num at 0, giving an empty list.
						Int32.TryParse(item.Value, out num);
						// Pre-filled with nulls, so slots that resolve to nothing, such as written
						// null values, stay null.
						this.Location = new List<clLocation>(new clLocation[num]);
						for(int i = 0; i < num; i++)
						{
							item = sr.Read();
							// A close item for the list that arrives before num elements ends the
							// loop early.
							if(item.Mode == 'E' && item.FieldID == "0342C77C90850008")
							{
								break;
							}
							long staticID = 0;
							UInt32 objectHash = 0;
							clLocation obj = null;
							if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
								Int64.TryParse(item.StaticID, out staticID);
							// Resolution order: registered static ID, then an object already
							// loaded under the same hash, then a new object when the item opens
							// one; 'P' items matching neither leave the slot null.
							if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
								obj = (clLocation)ClassCreator.StaticObjects[staticID];
							else
							{
								if(!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
									UInt32.TryParse(item.Hash, out objectHash);
								if (objectHash != 0 && sr.Exists(objectHash))
									obj = (clLocation)sr.Objects[objectHash];
								else
								{
								if(item.Mode != 'P')
		                            {
		                               obj = new clLocation();
		                               if(objectHash != 0)
		                               sr.Objects[objectHash] = obj;
		                               obj.Load(sr);
		                            }
								}
							}
							this.Location[i] = obj;
						}
					}
					// After a full loop the last item read is an element, not the list's close
					// item, so items are read up to and including that close item or the end of
					// the file.
					if ( item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "0342C77C90850008"))
					{
						do
						{
							item = sr.Read();
						}while((item.Mode != 'E' || item.FieldID != "0342C77C90850008") && !sr.EndFile);
					}
				break;

			}
		}
	}

	/// <summary>
	/// Finds the clLocationList object under the root and hands it to LoadMod(ReadItem) if it has
	/// fields, freeing the root whether or not that throws.
	/// </summary>
	public void LoadMod(string data)
	{
	    using(GStringReader sr = new GStringReader(data))
	    {
			if(sr.RootObject != null)
			{
				ReadItem robj = sr.RootObject.ReadObject("clLocationList");
				try
				{
				if (robj != null && robj.Fields != null && robj.Fields.Count > 0)
				{
					LoadMod(robj);
				}
				}
				catch(Exception e)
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
	/// For each entry under Location with a nonzero StaticObjectID, updates the element with that
	/// ID in place. If no element matches, it creates, applies and appends a new element and
	/// registers it under that ID in both static registries. Entries without a StaticObjectID are
	/// ignored.
	/// </summary>
	public void LoadMod(ReadItem sr)
	{
		if(sr == null) return;
		ReadItem fieldRead = null;
		fieldRead = sr.ReadObject("Location"); 
		if(fieldRead != null)
		{
			foreach(var item in fieldRead.Fields)
			{
				long staticIDLoad = 0;
				if(item.Value.Exists("StaticObjectID"))
					staticIDLoad = item.Value.ReadInt64("StaticObjectID");
				if(staticIDLoad != 0)
				{
					clLocation loadListObj = null;
					// Entries are matched by Static_ObjectID.
					foreach(var loadlistItem in this.Location)
					{
						if(loadlistItem != null && loadlistItem.Static_ObjectID == staticIDLoad)
						{
							loadListObj = loadlistItem;
							break;
						}
					}
			if(loadListObj != null)
			{
				loadListObj.LoadMod(item.Value); 
			}
			else
			{
				if(sr.Exists("Location"))
				{
			        loadListObj = new clLocation();
					loadListObj.LoadMod(item.Value); 
					this.Location.Add(loadListObj);
					if(item.Value.Exists("StaticObjectID"))
					{
						loadListObj.clLocation_ObjectID = item.Value.ReadInt64("StaticObjectID");
						ClassCreator.StaticObjects[loadListObj.clLocation_ObjectID] = loadListObj;
						ClassCreator.AllStaticObjects[loadListObj.clLocation_ObjectID] = loadListObj;
					}
				}
			}
			}
			}
		}
	}

	public void InitMod(string data)
	{
	    using(GStringReader sr = new GStringReader(data))
	    {
			if(sr.RootObject != null)
			{
				ReadItem robj = sr.RootObject.ReadObject("clLocationList");
				try
				{
				if (robj != null && robj.Fields != null && robj.Fields.Count > 0)
				{
					InitMod(robj);
				}
				}
				catch(Exception e)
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
	/// Like LoadMod, but only updates elements already in the list; entries whose StaticObjectID
	/// matches nothing are ignored.
	/// </summary>
	public void InitMod(ReadItem sr)
	{
		if(sr == null) return;
		ReadItem fieldRead = null;
		fieldRead = sr.ReadObject("Location"); 
		if(fieldRead != null)
		{
			foreach(var item in fieldRead.Fields)
			{
				long staticIDLoad = 0;
				if(item.Value.Exists("StaticObjectID"))
					staticIDLoad = item.Value.ReadInt64("StaticObjectID");
				if(staticIDLoad != 0)
				{
					clLocation loadListObj = null;
					foreach(var loadlistItem in this.Location)
					{
						if(loadlistItem != null && loadlistItem.Static_ObjectID == staticIDLoad)
						{
							loadListObj = loadlistItem;
							break;
						}
					}
					if(loadListObj != null)
					{
						loadListObj.InitMod(item.Value); 
					}
				}
			}
		}
	}

	/// <summary>
	/// An empty tag name falls back to the class name.
	/// </summary>
	public string Serialize(string tag_name)
	{
		if (tag_name == "")
			tag_name = "clLocationList";
		using(GStringWriter sw = new GStringWriter())
		{
			Serialize(sw, tag_name);
			return sw.ToString();
		}
	}

	/// <summary>
	/// Writes the tag object with the ClassID field, then a Location object with Count and, per
	/// element, either an ObjectID field or a Hash field. The Hash field is followed by the
	/// element's nested object only the first time that hash is seen. Null elements write nothing,
	/// and a null list writes no Location object.
	/// </summary>
	public void Serialize (GStringWriter sw, string tag_name)
	{
		if (tag_name == "")
			tag_name = "clLocationList";
		if(sw == null)
			sw = new GStringWriter();
		sw.WriteObject(tag_name);
		sw.WriteField("ClassID", 4342252328481612520);
		if (this.Location != null)
		{
			sw.WriteObject("Location");
			sw.WriteField("Count", Location.Count);
			for (int i = 0; i < this.Location.Count; i++)
			{
				if(this.Location[i] != null)
				{
					if(this.Location[i].clLocation_ObjectID != 0)
					{
						sw.WriteField("Location[" + i + "].ObjectID", this.Location[i].clLocation_ObjectID);
					}
					else
					{
						sw.WriteField("Location[" + i + "].Hash", this.Location[i].GetHashCode());
						if(!sw.ObjSet.Contains(this.Location[i].GetHashCode()))
						{
							this.Location[i].Serialize(sw, "Location[" + i + "]");
							sw.ObjSet.Add(this.Location[i].GetHashCode());
						}
					}
				}
			}
			sw.WriteEndObject("Location");
		}
		sw.WriteEndObject(tag_name);
	}

	/// <summary>
	/// Returns null when the tag is missing or has no fields. When the ClassID does not match, the
	/// new list is returned without its fields being read.
	/// </summary>
	public static clLocationList Deserialize (string data, string tag_name, bool isStatic = false)
	{
		if (tag_name == "")
			tag_name = "clLocationList";
	    using(GStringReader sr = new GStringReader(data))
	    {
			if(sr.RootObject != null)
			{
				ReadItem robj = sr.RootObject.ReadObject(tag_name);
				try
				{
				if (robj != null && robj.Fields != null && robj.Fields.Count > 0)
				{
					clLocationList obj = new clLocationList();
					long classID = robj.ReadInt64("ClassID");
					if (classID == 4342252328481612520)
					obj.Deserialize(robj, isStatic);
					return obj;
				}
				}
				catch(Exception e)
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
	/// Starts from an empty list, so a null item yields an empty list rather than null. With
	/// isStatic set, a StaticObjectID registers this list in ClassCreator.AllStaticObjects unless
	/// that ID is already taken.
	/// </summary>
	public void Deserialize(ReadItem sr, bool isStatic = false)
	{
		Location = new List<clLocation>();   
		if(sr != null)
		{
			int intTemp = 0;
			long longTemp = 0;
			ReadItem fieldRead = null;
			if(sr.Exists("StaticObjectID") & isStatic)
			{
				clLocationList_ObjectID = sr.ReadInt64("StaticObjectID");
				if(clLocationList_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clLocationList_ObjectID))
					ClassCreator.AllStaticObjects[clLocationList_ObjectID] = this;
			}
			fieldRead = sr.ReadObject("Location"); 
			if(fieldRead != null)
			{
				int cnt = fieldRead.ReadInt32("Count");
				// Slots are pre-filled with null; entries with neither key, or with an
				// unregistered static ID, stay null, matching Serialize writing nothing for null
				// elements.
				this.Location = new List<clLocation>(new clLocation[cnt]);  
				for(int i = 0; i < cnt; i++)
				{
					if(fieldRead.Exists("Location[" + i + "].ObjectID"))
					{
						longTemp = fieldRead.ReadInt64("Location[" + i + "].ObjectID");
						if(longTemp != 0 && ClassCreator.StaticObjects.ContainsKey(longTemp))
							this.Location[i] = (clLocation)ClassCreator.StaticObjects[longTemp];
					}
					else if(fieldRead.Exists("Location[" + i + "]") || fieldRead.Exists("Location[" + i + "].Hash"))
					{
						intTemp = fieldRead.ReadInt32("Location[" + i + "].Hash");
						// Reuses an element already read under this hash; otherwise deserializes
						// the nested object and records it under the hash once read.
						if(intTemp != 0 && fieldRead.StringReader.Exists(intTemp))
						{
							this.Location[i] = (clLocation)fieldRead.StringReader.Objects[intTemp];   
						}
						else
						{
							this.Location[i] = new clLocation();   
							ReadItem fieldTemp = fieldRead.ReadObject("Location[" + i + "]");
							this.Location[i].Deserialize(fieldTemp, isStatic);
							if(intTemp != 0)
								fieldRead.StringReader.Objects[intTemp] = this.Location[i];
						}
					}			
				}
			}
		}
	}
}
}
