/*
 * Keeps a time-ordered list of clCharacterStatus entries and sends health, energy and stamina
 * changes to the newest one, creating that entry when the list is empty. The rest of the class
 * stores and restores that list in several formats: a compact binary form; a version-safe binary
 * form with per-field keys and end offsets; an item stream written through FileStringSaver and
 * read by FileStringLoader; a tagged string form through GStringWriter and GStringReader; and mod
 * text that patches or adds entries by static ID. The serializers write each entry as null, as a
 * reference to an object in ClassCreator.StaticObjects, or as an instance keyed by its hash. An
 * entry shared by several slots is therefore written once and read back as one shared object. Each
 * format's write and read methods must be used as a pair, and the byte-array readers skip the
 * class name string that the writers put first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
#pragma warning disable
namespace LogicEngine
{
	public class clStatusLog : ISerializeBin
	{
	/// <summary>
	/// Static hook that the parameterless constructor calls with each new instance, including those
	/// built by DeserializeObject and DeserializeObjectVersionSafe; the copy constructor does not
	/// call it.
	/// </summary>
	public static Action<clStatusLog> OnObjectCreated;
	/// <summary>
	/// Nonzero only after Deserialize ran with isStatic and found a StaticObjectID; Static_ObjectID
	/// exposes it.
	/// </summary>
	public long clStatusLog_ObjectID=0;
	/// <summary>
	/// Maps a field key to the code that reads that field in the version-safe format; the static
	/// constructor fills it and DeserializeFieldVersionSafe looks fields up here.
	/// </summary>
	private static Dictionary<string, DReadclStatusLogField> ReadField = new Dictionary<string, DReadclStatusLogField>();
		/// <summary>
		/// Backing value for HashID; 0 means no hash has been assigned yet.
		/// </summary>
		int  hashID = 0;
/// <summary>
/// Applies the change to the newest entry, adding an entry first when the list is empty so there is
/// always a last element to index. Log must not be null.
/// </summary>
public void ChangeHealth(BaseObject Object, int Value)
	{
		if (Log.Count == 0)
		{
			CreateNewEntry();
		}
		Log[Log.Count - 1].ChangeHealth(Object, Value);
	}
	/// <summary>
	/// Same pattern as ChangeHealth, for energy.
	/// </summary>
	public void ChangeEnergy(BaseObject Object, int Value)
	{
		if (Log.Count == 0)
		{
			CreateNewEntry();
		}
		Log[Log.Count - 1].ChangeEnergy(Object, Value);
	}
	/// <summary>
	/// Same pattern as ChangeHealth, for stamina.
	/// </summary>
	public void ChangeStamina(BaseObject Object, int Value)
	{
		if (Log.Count == 0)
		{
			CreateNewEntry();
		}
		Log[Log.Count - 1].ChangeStamina(Object, Value);
	}
	/// <summary>
	/// Appends a new entry built from SM.Time; the Change methods then write to it, because they
	/// always target the last element.
	/// </summary>
	public void CreateNewEntry()
	{
		Log.Add(new clCharacterStatus(SM.Time));
	}
	/// <summary>
	/// Trims the oldest entries from the front so that at most Entries remain. With 12 entries and
	/// Entries 10, RemoveRange(0, 2) drops the first two. Entries 0 empties the list, and nothing
	/// changes when Count is already within the limit.
	/// </summary>
	public void Limit(int Entries)
	{
		if (Log.Count > Entries)
		{
			Log.RemoveRange(0, Log.Count-Entries);
		}
	}
    public string EditorObjectName { get; set;}
    public long Static_ObjectID{get {return clStatusLog_ObjectID;}}
	/// <summary>
	/// Registers the Log reader under both keys that SerializeBinVersionSafe writes, so a stored
	/// field is found by either one. The reader follows DeserializeBin: a count of -1 gives a null
	/// list. Per element, -1 is null; -2 is followed by an Int64 static ID; a hash this reader has
	/// already seen reuses that object; any other hash is followed by a class name and a
	/// version-safe body.
	/// </summary>
	static clStatusLog()
	{
        ReadField[Utils.GetHash("Log", "List<clCharacterStatus>")] = ReadField[Utils.GetHash(3407555285471386831, 2110478699085522690)] = (GBufferReader br, clStatusLog obj) =>
												{
													int valueHash = 0;
													int count = 0;

													count = br.ReadInt32();
													if (count == -1) obj.Log = null;
													else
													{
														obj.Log = new List<clCharacterStatus>();
														for (int i = 0; i < count; i++)
														{
															valueHash = br.ReadInt32();
															if (valueHash == -1) obj.Log.Add(null);
															else if (valueHash == -2)
															{
																var value = br.ReadInt64();
																if (value != 0 && ClassCreator.StaticObjects.ContainsKey(value)) obj.Log.Add((clCharacterStatus)ClassCreator.StaticObjects[value]);
																else obj.Log.Add(null);
															}
															else if (br.ContainReadObject(valueHash)) obj.Log.Add((clCharacterStatus)br.GetReadObject(valueHash));
															else
															{
																clCharacterStatus tmp = ClassCreator.Create(br.ReadString()) as clCharacterStatus;
																if (tmp != null)
																{
																	// Registered before its body is read, so a reference
																	// to the same hash met inside that body resolves to
																	// this instance instead of creating another.
																	br.AddToReadObject(valueHash, tmp);
																	tmp.DeserializeBinVersionSafe(br);
																}
																obj.Log.Add(tmp);
															}
														}
													}
												};
	}
    private delegate void DReadclStatusLogField(GBufferReader br, clStatusLog obj);
   	public clStatusLog PrototypeObject = null;
	/// <summary>
	/// Returns the per-instance HashID rather than a content hash; Save uses this value, cast to
	/// unsigned, as the root item's hash.
	/// </summary>
	public override int GetHashCode() { return HashID; }
	/// <summary>
	/// The parameterless constructor assigns the hash, but the copy constructor does not, so here
	/// the hash is drawn on first read. Interlocked.Exchange stores it atomically.
	/// </summary>
	public int HashID
	  {
	      get
	      {
	           if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
	           return hashID;
	      }
	  }
	  public List<clCharacterStatus> Log = new List<clCharacterStatus>();
    /// <summary>
    /// Draws a fresh hash, then announces the instance through OnObjectCreated.
    /// </summary>
    public clStatusLog()
    {
        hashID = ClassCreator.NewHash;
        if (OnObjectCreated!=null) OnObjectCreated(this);
    }

    public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }
    public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }
        ~clStatusLog()
        {
        }

    /// <summary>
    /// Takes the other object's list reference itself, so both objects then share and modify the
    /// same list. A null argument leaves this object unchanged.
    /// </summary>
    public void CopyFrom(clStatusLog obj)
    {
        if (obj == null) return;
		Log = obj.Log;
    }

	/// <summary>
	/// Builds a copy with a new list. Entries found in ClassCreator.StaticObjects under their
	/// Static_ObjectID are shared, nulls stay null, and all other entries are copied with the
	/// clCharacterStatus copy constructor. A null source Log gives a null Log; a null argument
	/// keeps the default empty list.
	/// </summary>
	public clStatusLog(clStatusLog obj)
	{
        if (obj == null) return;
        if (obj.Log != null)
		{
			Log = new List<clCharacterStatus>();
			for (int i = 0; i<obj.Log.Count;i++)
			{
				if (obj.Log[i] != null) 
				{
					if (ClassCreator.StaticObjects.ContainsKey(obj.Log[i].Static_ObjectID))
					{
						Log.Add(obj.Log[i]);
					}
					else
					{
						Log.Add(new clCharacterStatus(obj.Log[i]));
					}
				} else Log.Add(null);
			}
		} else Log = null;

	}


	/// <summary>
	/// Empties the list in place and keeps the same instance, so an object sharing it through
	/// CopyFrom also sees it cleared. A null Log stays null.
	/// </summary>
	public void Clear()
	{
		if (Log != null)
		{
            	Log.Clear();
		}

	}

	public clStatusLog Clone()
	{
		return new clStatusLog(this);
	}


	public void SerializeToBinFile(string fileName)
	{
		File.WriteAllBytes(fileName, SerializeBin());
	}

	public void SerializeToBinFileZip(string fileName)
	{
		File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
	}
	/// <summary>
	/// The output begins with the class name string, which the byte-array readers skip before
	/// reading the body.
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
	/// Layout: class name, then Log.Count (or -1 for a null list). Each entry is then written as -1
	/// for null, as -2 plus its Int64 Static_ObjectID when that ID is nonzero, or as its HashID
	/// followed by its own SerializeBin output the first time that hash appears in this writer.
	/// With one entry in slots 0 and 2, slot 0 writes hash and body and slot 2 writes only the
	/// hash.
	/// </summary>
	public void SerializeBin(GBufferWriter bw)
	{
		bw.Write("clStatusLog");
		if (Log == null) bw.Write(-1);
		else
		{
			bw.Write(Log.Count);
			for (int i = 0; i < Log.Count; i++)
			{
				if (Log[i] == null) bw.Write(-1);
				else if (Log[i].Static_ObjectID!=0)
				{
					bw.Write(-2);
					bw.Write(Log[i].Static_ObjectID);
				}
				else
				{
                    var hashLog = Log[i].HashID;
                    bw.Write(hashLog);
                    if (!bw.ContainSavedObject(hashLog))
                    {
                        // Marked as saved before recursing, so a later slot holding the same entry
                        // writes only its hash.
                        bw.AddToSaveObject(hashLog);
                        Log[i].SerializeBin(bw);
                    }
				}
			}
		}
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
	/// Version-safe layout: class name; field count 1; two lookup keys for the Log field; a
	/// placeholder for the field's end position; the same list encoding as SerializeBin but with
	/// the entries' version-safe form. At the end the placeholder is overwritten with the position
	/// just after the field.
	/// </summary>
	public void SerializeBinVersionSafe(GBufferWriter bw)
	{
		bw.Write("clStatusLog");
		bw.Write(1);
		bw.Write(Utils.GetHash(3407555285471386831, 2110478699085522690));
		bw.Write(Utils.GetHash("Log", "List<clCharacterStatus>"));
		// The value written here only reserves the slot; it is patched once the end of the field
		// is known.
		int lenPos = bw.Position;
		bw.Write(lenPos);
		if (Log == null) bw.Write(-1);
		else
		{
			bw.Write(Log.Count);
			for (int i = 0; i < Log.Count; i++)
			{
				if (Log[i] == null) bw.Write(-1);
				else if (Log[i].Static_ObjectID!=0)
				{
					bw.Write(-2);
					bw.Write(Log[i].Static_ObjectID);
				}
				else
				{
                    var hashLog = Log[i].HashID;
                    bw.Write(hashLog);
                    if (!bw.ContainSavedObject(hashLog))
                    {
                        bw.AddToSaveObject(hashLog);
                        Log[i].SerializeBinVersionSafe(bw);
                    }
				}
			}
		}
		// Seeks back to store the end offset that DeserializeFieldVersionSafe uses to skip an
		// unknown field, then returns to the end so later writes append.
		int curPos = bw.Position;
		bw.Position = lenPos;
		bw.Write(curPos);
		bw.Position = curPos;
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

	/// <summary>
	/// Skips the leading class name string, then reads the body.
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
	/// Expects the reader to be positioned just after the class name. Replaces Log with a new list
	/// (or null for a count of -1) and decodes each element as SerializeBin encoded it; shared
	/// entries come back shared.
	/// </summary>
	public void DeserializeBin(GBufferReader br)
	{
		int valueHash = 0;
		int count= 0;

		count = br.ReadInt32();
		if (count == -1) Log = null;
		else
		{
		   Log = new List<clCharacterStatus>();
		   for (int i = 0; i < count; i++ )
		   {
				valueHash = br.ReadInt32();
				if (valueHash == -1) Log.Add(null);
				else if (valueHash == -2)
				{
					var value = br.ReadInt64();
					// A static ID of 0, or one not in the registry, yields a null slot rather than
					// an error.
					if (value != 0 && ClassCreator.StaticObjects.ContainsKey(value)) Log.Add((clCharacterStatus)ClassCreator.StaticObjects[value]);
					else Log.Add(null);
				}
				else if (br.ContainReadObject(valueHash)) Log.Add((clCharacterStatus)br.GetReadObject(valueHash));
				else
				{
					// If the class name does not create a clCharacterStatus, tmp is null and a
					// null slot is added.
					clCharacterStatus tmp = ClassCreator.Create(br.ReadString()) as clCharacterStatus;
					if (tmp != null)
					{
						br.AddToReadObject(valueHash, tmp);
						// The entry's class name string comes before its body.
						tmp.DeserializeBin(br);
					}
					Log.Add(tmp);
				}
		   }
		}
	}

	public static clStatusLog DeserializeObject(byte[] data)
	{
		using (var br = new GBufferReader(data, 0))
		{
			br.ReadString();
			return DeserializeObject(br);
		}
	}
	/// <summary>
	/// Builds a fresh instance, which fires OnObjectCreated, before filling it.
	/// </summary>
	public static clStatusLog DeserializeObject(GBufferReader br)
	{
		clStatusLog result = new clStatusLog();
		result.DeserializeBin(br);
		return result;
	}

	/// <summary>
	/// Reads the field count, then each field by key. Any exception stops reading, is recorded
	/// through Error.AddError and makes the result false, leaving Log with whatever was read so
	/// far.
	/// </summary>
	public bool DeserializeBinVersionSafe(GBufferReader br)
	{
		bool result = true;
		try
		{
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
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
	/// Each field carries two keys and its end offset. The first key is tried, then the second; if
	/// neither has a reader, the position jumps to the end offset so the next field can still be
	/// read. Each miss is logged.
	/// </summary>
	private void DeserializeFieldVersionSafe(GBufferReader br)
	{
		string fieldName = br.ReadString();
		string fieldHashName = br.ReadString();
		int endField = br.ReadInt32();
		if (ReadField.ContainsKey(fieldName)) ReadField[fieldName](br, this);
		else
		{
			Error.AddError("DeserializeBinVersionSafe: HashID clStatusLog." + fieldHashName + " not found. Try load by hashName...", "");
			if (ReadField.ContainsKey(fieldHashName))
					ReadField[fieldHashName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clStatusLog." + fieldHashName + " not found. Goto next field.", "");
					br.Position = endField;
				}
		}
	}

	public void DeserializeFromBinFileVersionSafeZip(string fileName){
		if (File.Exists(fileName))
		{
			DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
	}

	public void DeserializeFromBinFileVersionSafe(string fileName){
		if (File.Exists(fileName))
		{
			DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}
	}

	/// <summary>
	/// Skips the class name, then reads field by field; the bool result is discarded here.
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

	public static clStatusLog DeserializeObjectVersionSafe(byte[] data)
	{
		using (var br = new GBufferReader(data, 0))
		{
			br.ReadString();
			return DeserializeObjectVersionSafe(br);
		}
	}
	public static clStatusLog DeserializeObjectVersionSafe(GBufferReader br)
	{
		clStatusLog result = new clStatusLog();
		result.DeserializeBinVersionSafe(br);
		return result;
	}
	/// <summary>
	/// Adds to the progress maximum one unit per item that Save writes. That is one for the object
	/// header, two for the Log header and Count, and one for each null, static or repeated entry.
	/// An entry met for the first time adds its own count. Then one for the Log end and one for the
	/// object end. With three distinct non-static entries the total is 5 plus the three entries'
	/// own counts.
	/// </summary>
	public void CalcMaxSize(ProgressCalc pc)
	{
		pc.MaxValue+=1;
		if (Log != null)
		{
			pc.IncMax(1);
			pc.IncMax(1);
			for (int i = 0; i<Log.Count;i++)
			{
				if (Log[i] != null) 
				{
					if (Log[i].clCharacterStatus_ObjectID != 0)
					{
						pc.IncMax(1);
					}
					else
					{
                        // Uses the same first-seen test as Save, so an entry shared by several
                        // slots is counted in full once and as a single reference item after that.
                        if (!pc.ObjSet.Contains(Log[i].GetHashCode())) 
                        {
                            pc.ObjSet.Add(Log[i].GetHashCode());
                            Log[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax(1);
                    }
				} else pc.IncMax(1);
			}
			pc.IncMax(1);
		}
		pc.MaxValue+=1;
	}

	/// <summary>
	/// When a tracker is given, computes the progress maximum first, then builds the whole item
	/// stream in memory and writes the file in one call.
	/// </summary>
	public void Save(string fileName, ProgressCalc prg = null)
	{
		if (prg != null) CalcMaxSize(prg);

		byte[] result = null;
		using (var fs = new FileStringSaver(prg))
		{
				Save(fs, "clStatusLog", "144A11710506DA43", ((UInt32)GetHashCode()).ToString(), "");
			result = fs.ToArray();
		}
		File.WriteAllBytes(fileName, result);
	}
	/// <summary>
	/// Same as Save, but the saver is opened on the file itself, so no byte array is built here.
	/// </summary>
	public void SaveStr(string fileName, ProgressCalc prg = null)
	{
		if (prg != null) CalcMaxSize(prg);
		using (var fs = new FileStringSaver(fileName, prg))
		{
				Save(fs, "clStatusLog", "144A11710506DA43", ((UInt32)GetHashCode()).ToString(), "");
		}
	}
	/// <summary>
	/// A non-empty objID marks a root item that carries class and field IDs; nested entries pass an
	/// empty objID and get only name, key and hash. A null Log writes no Log block, so Load then
	/// leaves Log unchanged.
	/// </summary>
	public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
	{
		if (objID != "")
			fs.Write(new FSItem('O'){Name = objName, FieldType="Class", ClassID="144A11710506DA43", FieldID=objID, KeyValue = key, Hash = objHash});
		else
			fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});

		if (Log != null)
		{
            fs.Write(new FSItem('O'){Name = "Log", FieldID="2F4A117A6706DCCF", ListType="List", FieldType="Class", ClassID="1D49ED31ED056702", Hash=((UInt32)Log.GetHashCode()).ToString()});
            fs.Write(new FSItem('P'){Name = "Count", FieldType="Int", Value = Log.Count.ToString()});
            for (int i = 0; i < Log.Count; i++)
            {
               if (Log[i] != null) 
               {
                        // Static entries are written as a reference by ID and repeated entries as
                        // a reference by hash. Nulls are written as Value "null", and first-seen
                        // entries as a nested object named Log[i].
                        if (Log[i].clCharacterStatus_ObjectID != 0)
                        {
                                fs.Write(new FSItem('P'){Name = "Log[" + i + "]", StaticID= Log[i].clCharacterStatus_ObjectID.ToString()});
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Log[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Log[i].GetHashCode());
                                Log[i].Save(fs, "Log[" + i + "]", "", ((UInt32)Log[i].GetHashCode()).ToString(), "");
                            }
                            else
                                fs.Write(new FSItem('P') { Name = "Log[" + i + "]", Hash = ((UInt32)Log[i].GetHashCode()).ToString() });
                        }
               }
               else fs.Write(new FSItem('P'){Name = "Log[" + i + "]", Value = "null"});
            }
            fs.Write(new FSItem('E'){Name = "Log", FieldID="2F4A117A6706DCCF"});

		}
		fs.Write(new FSItem('E') {Name = objName, FieldID = objID});
	}

	public void Load(string fileName, ProgressCalc prg = null)
	{
		if (File.Exists(fileName))
		{
			byte[] data = File.ReadAllBytes(fileName);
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
	/// Reads items until the 'E' that closes this object or the end of input. Only the Log field ID
	/// is acted on; any other item is passed over.
	/// </summary>
	public void Load(FileStringLoader sr)
	{
		while (!sr.EndFile)
		{
			var fi = sr.Read();
			if (fi.Mode == 'E') return;
				switch (fi.FieldID)
				{
           case "2F4A117A6706DCCF":
                       var itemLog = fi;
                    // If the list type, field type or class ID differ, the list is left as it was
                    // and the skip below consumes the block.
                    if (fi.ListType == "List" && fi.FieldType == "Class" && fi.ClassID == "1D49ED31ED056702")
                    {
                       itemLog = sr.Read();
                       int cntLog = 0;
                       // An unparsable Count gives 0, so no slots are read and the whole block is
                       // consumed by the skip below.
                       int.TryParse(itemLog.Value, out cntLog);
                       // Pre-sized with nulls so each slot can be set by index. A 'P' item with no
                       // usable static ID or known hash, such as Value "null", leaves its slot
                       // null.
                       this.Log = new List<clCharacterStatus>(new clCharacterStatus[cntLog]);
                       for (int i = 0; i < cntLog; i++)
                       {
                          itemLog = sr.Read();
                          if (itemLog.Mode == 'E' && itemLog.FieldID == "2F4A117A6706DCCF") {break;}
						  long staticID = 0;
						  uint hash = 0;
                          clCharacterStatus o = null;
						  if (!string.IsNullOrEmpty(itemLog.StaticID) && itemLog.StaticID != "0") long.TryParse(itemLog.StaticID, out staticID);
                          if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) o = (clCharacterStatus)ClassCreator.StaticObjects[staticID];
                          else
                          {
                            if (!string.IsNullOrEmpty(itemLog.Hash) && itemLog.Hash != "0") uint.TryParse(itemLog.Hash, out hash);
                            if (hash != 0 && sr.Exists(hash)) o = (clCharacterStatus)sr.Objects[hash];
							else
							{
								// Only an 'O' item starts a nested object. It is registered under
								// its hash before loading, so later references with the same hash
								// resolve to this object.
								if (itemLog.Mode != 'P')
								{
									o = new clCharacterStatus();
									if (hash != 0) sr.Objects[hash] = o;
									o.Load(sr);
								}
							}
                          }
						  this.Log[i] = o;
                       }

                    }
                    // Moves on to the 'E' item that closes the Log block, unless the last item
                    // read already is that item. The outer loop then resumes after the list even
                    // when reading stopped early or the header did not match.
                    if (itemLog.Mode != 'E' || (itemLog.Mode == 'E' && itemLog.FieldID != "2F4A117A6706DCCF")) while (!(itemLog.Mode == 'E' && itemLog.FieldID == "2F4A117A6706DCCF") && !sr.EndFile) { itemLog = sr.Read(); }
               break;
				}
		}
	}

 /// <summary>
 /// Parses the text, finds the clStatusLog object and passes it on only when it has fields. The
 /// root is freed in the finally block whether or not loading throws.
 /// </summary>
 public void LoadMod(string data)
    {
        using (var sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                var i1 = sr.RootObject.ReadObject("clStatusLog");
                try
                {
                    if (i1 != null)
                    {
                        if (i1.Fields != null && i1.Fields.Count > 0)
                        {
                            LoadMod(i1);
                        }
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

    /// <summary>
    /// Patches entries by StaticObjectID. An entry already in Log with that Static_ObjectID is
    /// updated in place. Otherwise a new entry is loaded, appended and registered under that ID in
    /// both ClassCreator.StaticObjects and AllStaticObjects. An item with StaticObjectID 7 and no
    /// matching entry adds one entry registered under 7. Items without a nonzero StaticObjectID are
    /// ignored.
    /// </summary>
    public void LoadMod(ReadItem sr)
    {
        if (sr == null) return;
      long staticID = 0;
         ReadItem i1 = null;
            i1 = sr.ReadObject("Log");
            if (i1 != null)
                foreach (var item in i1.Fields)
                {
                    staticID = 0;
                    if (item.Value.Exists("StaticObjectID")) staticID = item.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                       {
                            clCharacterStatus o1 = null;
                            // A null Log throws here.
                            foreach (var obj in this.Log)
                            {
                                if (obj != null && obj.Static_ObjectID == staticID)
                                {
                                    o1 = obj;
                                    break;
                                }
                            }
                            if (o1 != null) 
                            {
                                o1.LoadMod(item.Value);
                            }
                            else
                            {
                                if (sr.Exists("Log"))
                                {
                                    o1 = new clCharacterStatus();
                                    o1.LoadMod(item.Value);
                                    this.Log.Add(o1);
                                    if (item.Value.Exists("StaticObjectID"))
                                    {
                                        o1.clCharacterStatus_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                        ClassCreator.StaticObjects[o1.clCharacterStatus_ObjectID] = o1;
                                        ClassCreator.AllStaticObjects[o1.clCharacterStatus_ObjectID] = o1;
                                    }
                                }
                            }
                       }
                }
    }

 /// <summary>
 /// Same parsing and cleanup as LoadMod(string), handing the object to InitMod.
 /// </summary>
 public void InitMod(string data)
    {
        using (var sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                var i1 = sr.RootObject.ReadObject("clStatusLog");
                try
                {
                    if (i1 != null)
                    {
                        if (i1.Fields != null && i1.Fields.Count > 0)
                        {
                            InitMod(i1);
                        }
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

    /// <summary>
    /// Unlike LoadMod, only updates entries already in Log with a matching Static_ObjectID;
    /// unmatched IDs add nothing.
    /// </summary>
    public void InitMod(ReadItem sr)
    {
        if (sr == null) return;
      long staticID = 0;
         ReadItem i1 = null;
            i1 = sr.ReadObject("Log");
            if (i1 != null)
                foreach (var item in i1.Fields)
                {
                    staticID = 0;
                    if (item.Value.Exists("StaticObjectID")) staticID = item.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                       {
                            clCharacterStatus o1 = null;
                            foreach (var obj in this.Log)
                            {
                                if (obj != null && obj.Static_ObjectID == staticID)
                                {
                                    o1 = obj;
										break;
                                }
								
                            }
                            if (o1 != null) 
                            {
									o1.InitMod(item.Value);
                            }
                       }
                }
    }

		/// <summary>
		/// An empty tag falls back to the class name.
		/// </summary>
		public string Serialize(string tag_name)
		{
		  if (tag_name == "") tag_name = "clStatusLog";
			using (GStringWriter strw = new GStringWriter())
			{
				Serialize(strw, tag_name);
				return strw.ToString();
			}
		}

		/// <summary>
		/// Writes the ClassID constant that Deserialize checks, then the Log block with Count. Each
		/// slot is written either as Log[i].ObjectID for a static entry, or as Log[i].Hash followed
		/// by a nested Log[i] object the first time that hash is seen by this writer. Null slots
		/// write nothing, and Deserialize reads them back as null. A null Log writes no Log block.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
		 if (tag_name == "") tag_name = "clStatusLog";
			if (sw == null) sw = new GStringWriter();
		  sw.WriteObject(tag_name);
        sw.WriteField("ClassID", 1462000206148459075);
		    if (Log != null)
		    {
                 sw.WriteObject("Log");
                 sw.WriteField("Count", Log.Count);
                    for (int i = 0; i < Log.Count; i++)
                    {
                       if (Log[i] != null) 
                       {
                                if (Log[i].clCharacterStatus_ObjectID != 0)
                                {
                                    sw.WriteField("Log[" + i + "].ObjectID", Log[i].clCharacterStatus_ObjectID);
                                }
                                else
                                {
                                    sw.WriteField("Log[" + i + "].Hash", Log[i].GetHashCode());
                                    if (!sw.ObjSet.Contains(Log[i].GetHashCode()))
                                    {
                                        Log[i].Serialize(sw, "Log[" + i +"]");
										sw.ObjSet.Add(Log[i].GetHashCode());
                                    }
                                }
                       }
                    }
                    sw.WriteEndObject("Log");

		    }
		  sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when the text has no root, no object under the tag, or an object with no
		/// fields. When ClassID differs, the returned instance keeps its default empty Log.
		/// </summary>
		public static clStatusLog Deserialize(string data, string tag_name, bool isStatic = false)
		{
		  if (tag_name == "") tag_name = "clStatusLog";
			using (var sr = new GStringReader(data))
			{
			    if (sr.RootObject != null)
			    {
				      var i1 = sr.RootObject.ReadObject(tag_name);
                    try
                    {
				        if (i1 != null)
				        {
							if (i1.Fields != null && i1.Fields.Count > 0)
							{
								clStatusLog result = new clStatusLog();
                            long classID = i1.ReadInt64("ClassID");
                            if (classID == 1462000206148459075) result.Deserialize(i1, isStatic);
								return result;
							}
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
		/// Always starts from an empty list, so a null item or a missing Log block leaves Log empty
		/// instead of keeping old entries. With isStatic, a stored StaticObjectID becomes this
		/// object's ID and is added to AllStaticObjects unless that ID is already present.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false) 
		{
		  this.Log = new List<clCharacterStatus>();
		  if (sr != null)
		  {
		    long objectID = 0;
		    int hash = 0;
		    ReadItem item = null;
            if (sr.Exists("StaticObjectID") & isStatic) 
               {
                    clStatusLog_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clStatusLog_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clStatusLog_ObjectID)) ClassCreator.AllStaticObjects[clStatusLog_ObjectID] = this;
               }
            item = sr.ReadObject("Log");
            if (item != null)
            {
              int len = item.ReadInt32("Count");
                  // Slots start null. A static ID that is 0 or not registered, or a slot with
                  // neither key, stays null.
                  this.Log = new List<clCharacterStatus>(new clCharacterStatus[len]);
    	        for (int i = 0; i< len; i++)
                { 
                    if (item.Exists("Log[" + i + "].ObjectID"))
                    {
                        objectID = item.ReadInt64("Log[" + i + "].ObjectID");
                        if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
                            this.Log[i] = (clCharacterStatus)ClassCreator.StaticObjects[objectID];
                    }
                    else if (item.Exists("Log[" + i + "]") || item.Exists("Log[" + i + "].Hash"))
                    {
                        hash = item.ReadInt32("Log[" + i + "].Hash");
                        // A hash this reader has already restored reuses that object, so an entry
                        // written once and referenced by hash comes back shared.
                        if (hash != 0 && item.StringReader.Exists(hash))
                        {
                            this.Log[i] = (clCharacterStatus)item.StringReader.Objects[hash];
                            continue;
                        }
                        // Registered under its hash only after its fields have been read.
                        this.Log[i] = new clCharacterStatus();
						 ReadItem i1 = item.ReadObject("Log[" + i + "]");
                        this.Log[i].Deserialize(i1, isStatic);
                        if (hash != 0) item.StringReader.Objects[hash] = this.Log[i];
                    }
                }
            }
		  }
		}
	}
}
