/*
 * Holds one reaction-state record (an ID, a list of ability items, a list of flavour texts and a
 * priority) and converts it to and from five formats: a fixed-order binary stream, a version-safe
 * binary stream of tagged field blocks, an FSItem record stream, a mod overlay, and a tagged
 * string tree. In every format, a list element is one of three things: null, a static object ID
 * resolved through ClassCreator.StaticObjects, or a hash-keyed reference whose body is written
 * once and reused for later occurrences. The static constructor fills ReadField, which the
 * version-safe reader uses to dispatch each field block. Each reader must consume exactly what its
 * matching writer produced, so the field order in a writer and its reader must change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace LogicEngine
{
public class clReactionStates :
	BaseObject, ISerializeBin
{
	/// <summary>
	/// Reads one field's payload from the reader into the given instance; the reader must be
	/// positioned just after that field's block header.
	/// </summary>
	private delegate void DReadclReactionStatesField(GBufferReader br, clReactionStates obj);

	/// <summary>
	/// Each field is registered twice, under the key hashed from two numbers and under the key
	/// hashed from name and type strings. DeserializeFieldVersionSafe tries the first key, then the
	/// second.
	/// </summary>
	private static Dictionary<string, DReadclReactionStatesField> ReadField;
	static clReactionStates()
	{
		ReadField = new Dictionary<string, DReadclReactionStatesField>();
		// The chained assignment stores one lambda under both keys, so either lookup runs
		// identical code.
		ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 0x8)] = (GBufferReader br, clReactionStates obj) =>
		{
			obj.ID = br.ReadInt64();
		};
		// A count of -1 restores a null list, which is distinct from an empty list. Each element
		// starts with an Int32 tag: -1 means null; -2 means an Int64 static ID follows; any other
		// value is an object hash ID, followed by a class name and body only on that hash's first
		// occurrence.
		ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = (GBufferReader br, clReactionStates obj) =>
		{
			int cnt = 0;
			int objType = 0;
			cnt = br.ReadInt32();
			if (cnt == -1) obj.AbItems = null;
			else
			{
				obj.AbItems= new List<clAbilityItem>(); 
				for (int i = 0; i < cnt; i++)
				{
					objType = br.ReadInt32();
					if (objType == -1) obj.AbItems.Add(null);
					else
					if (objType == -2)
					{
					    long staticClassID = br.ReadInt64();
					    // A static ID of 0, or one not registered in StaticObjects, adds a null
					    // element rather than failing, so the list keeps its written length.
					    if (staticClassID != 0 && ClassCreator.StaticObjects.ContainsKey(staticClassID))
					        obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticClassID]);
						else obj.AbItems.Add(null);
					}
					else
					if (br.ContainReadObject(objType)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(objType));
					else
					{
						// The class name string written before the body picks the type to build.
						// Only an instance that casts to clAbilityItem is registered and has its
						// body read.
						clAbilityItem refVal = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (refVal != null)
						{
						    // The instance is registered before its body is read. A reference back
						    // to this hash inside the body therefore resolves to the same
						    // instance.
						    br.AddToReadObject(objType, refVal);
						    refVal.DeserializeBinVersionSafe(br);
						}
						obj.AbItems.Add(refVal);
					}
				}
			}
		};
		// Uses the same list encoding as AbItems, with clFlavourText elements.
		ReadField[Utils.GetHash("Texts", "List<clFlavourText>")] = ReadField[Utils.GetHash(6796583463228269034, 7584899272888242565)] = (GBufferReader br, clReactionStates obj) =>
		{
			int cnt = 0;
			int objType = 0;
			cnt = br.ReadInt32();
			if (cnt == -1) obj.Texts = null;
			else
			{
				obj.Texts= new List<clFlavourText>(); 
				for (int i = 0; i < cnt; i++)
				{
					objType = br.ReadInt32();
					if (objType == -1) obj.Texts.Add(null);
					else
					if (objType == -2)
					{
					    long staticClassID = br.ReadInt64();
					    if (staticClassID != 0 && ClassCreator.StaticObjects.ContainsKey(staticClassID))
					        obj.Texts.Add((clFlavourText)ClassCreator.StaticObjects[staticClassID]);
						else obj.Texts.Add(null);
					}
					else
					if (br.ContainReadObject(objType)) obj.Texts.Add((clFlavourText)br.GetReadObject(objType));
					else
					{
						clFlavourText refVal = ClassCreator.Create(br.ReadString()) as clFlavourText;
						if (refVal != null)
						{
						    br.AddToReadObject(objType, refVal);
						    refVal.DeserializeBinVersionSafe(br);
						}
						obj.Texts.Add(refVal);
					}
				}
			}
		};
		// Reads a plain Int32 payload with no further tags.
		ReadField[Utils.GetHash("Priority", "int")] = ReadField[Utils.GetHash(2256587779826245031, 0x1)] = (GBufferReader br, clReactionStates obj) =>
		{
			obj.Priority = br.ReadInt32();
		};
	}

	public override string EditorObjectName { get; set; }
	/// <summary>
	/// Invoked by the parameterless constructor for each instance it builds, including those made
	/// by DeserializeObject and the list readers. The copy constructor does not invoke it.
	/// </summary>
	public static Action<clReactionStates> OnObjectCreated;
	/// <summary>
	/// Static object ID of this instance, exposed through Static_ObjectID. Deserialize sets it only
	/// when isStatic is true.
	/// </summary>
	public long clReactionStates_ObjectID;
	public override long Static_ObjectID
	{
		get
		{
			return clReactionStates_ObjectID;
		}
	}
	public clReactionStates()
	{
		if (OnObjectCreated != null) OnObjectCreated(this);
	}
	/// <summary>
	/// Texts starts as an empty list and Priority as 0. Clear returns both to these states.
	/// </summary>
	public List<clFlavourText> Texts = new List<clFlavourText>();
	public int Priority = 0;
#region CopyConstructors

/// <summary>
/// Contributes no fields of its own. The base is called with goInDeep fixed to false.
/// </summary>
public override void GetFieldList(List<Object> list, bool goInDeep = false)
{
	base.GetFieldList(list, false);
}

public override void GetAbilityFieldList(List<Object> list, bool goInDeep = false)
{
	base.GetAbilityFieldList(list, goInDeep);
}

~clReactionStates()
{
}

/// <summary>
/// Assigns field values directly, so afterwards both instances share the same AbItems and Texts
/// list objects. A null source leaves this instance unchanged.
/// </summary>
public void CopyFrom(clReactionStates obj)
{
	if (obj == null) return;
	ID = obj.ID;
	AbItems = obj.AbItems;
	Texts = obj.Texts;
	Priority = obj.Priority;
}

/// <summary>
/// Gives the copy a fresh ID from Uin.NewUIN and keeps Priority. AbItems becomes a new list:
/// elements whose Static_ObjectID is registered are shared, other elements are copied through the
/// clAbilityItem copy constructor, and nulls stay null. Texts becomes a new list that holds the
/// same clFlavourText instances as the source.
/// </summary>
public clReactionStates(clReactionStates obj)
{
	if (obj == null) return;
	ID = Uin.NewUIN;
	if (obj.AbItems != null)
	{
		AbItems = new List<clAbilityItem>(); 
		for( int i = 0; i < obj.AbItems.Count; i++ )
		{
			if (obj.AbItems[i] != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
				{
					AbItems.Add(obj.AbItems[i]);
				}
				else
				{
					AbItems.Add( new clAbilityItem(obj.AbItems[i]));
				}
			}
			else AbItems.Add(null);
		}
	}
	else AbItems = null;
	if (obj.Texts != null)
	{
		Texts = new List<clFlavourText>(); 
		for( int i = 0; i < obj.Texts.Count; i++ )
		{
			if (obj.Texts[i] != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Texts[i].Static_ObjectID))
				{
					Texts.Add(obj.Texts[i]);
				}
				else
				{
					Texts.Add( obj.Texts[i] );
				}
			}
			else Texts.Add(null);
		}
	}
	else Texts = null;
	Priority = obj.Priority;
}
#endregion //CopyConstructors

/// <summary>
/// Empties Texts in place, so any other holder of that list also sees it empty. Resets Priority,
/// then lets the base clear its own state.
/// </summary>
public override void Clear()
{
	if (Texts != null) 
	{
		Texts.Clear();
	}
	Priority = 0;
	base.Clear();
}

public clReactionStates Clone()
{
	return new clReactionStates(this);
}
#region SerializeDeserializeBin

public override void SerializeToBinFile(string fileName)
{
	File.WriteAllBytes(fileName, SerializeBin());
}
public override void SerializeToBinFileZip(string fileName)
{
	File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
}

/// <summary>
/// The output begins with the class name string, which DeserializeBin(byte[]) skips before reading
/// fields.
/// </summary>
public override byte[] SerializeBin()
{
	using (GBufferWriter bw = new GBufferWriter())
	{
        SerializeBin(bw);
        return bw.ToArray();
	}
}

public override byte[] SerializeBinZip()
{
	using (GBufferWriter bw = new GBufferWriter())
	{
        SerializeBin(bw);
		return Utils.CompressData(bw.ToArray());
	}
}

/// <summary>
/// Writes the class name, ID as Int64, the AbItems list, the Texts list, then Priority as Int32,
/// with no field tags. DeserializeBin(GBufferReader) must read the same sequence.
/// </summary>
public override void SerializeBin(GBufferWriter bw)
{
	bw.Write("clReactionStates");
	bw.Write(ID);
	// -1 marks a null list, while a count of 0 marks an empty list. The reader keeps the two
	// apart.
	if (AbItems == null) bw.Write(-1); 
	else 
	{
		bw.Write(AbItems.Count);
		for(int i = 0; i < AbItems.Count; i++)
		{
			if (AbItems[i] == null) bw.Write(-1); 
			else
			if (AbItems[i].Static_ObjectID != 0)
			{
				// A registered static element is written only by its ID. On read it is looked up
				// again rather than rebuilt.
				bw.Write(-2);
				bw.Write(AbItems[i].Static_ObjectID);
			}
			else
			{
				int objHashID = AbItems[i].HashID;
				bw.Write(objHashID);
				// The hash is recorded before the body is written. A later occurrence of the same
				// element, including one nested inside its own body, is then written as the bare
				// hash ID. For example, an element listed twice gives hash, body, then just the
				// hash.
				if (!bw.ContainSavedObject(objHashID))
				{
					bw.AddToSaveObject(objHashID);
					AbItems[i].SerializeBin(bw); 
				}
			}
		}
	}
	// Uses the same encoding as AbItems.
	if (Texts == null) bw.Write(-1); 
	else 
	{
		bw.Write(Texts.Count);
		for(int i = 0; i < Texts.Count; i++)
		{
			if (Texts[i] == null) bw.Write(-1); 
			else
			if (Texts[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Texts[i].Static_ObjectID);
			}
			else
			{
				int objHashID = Texts[i].HashID;
				bw.Write(objHashID);
				if (!bw.ContainSavedObject(objHashID))
				{
					bw.AddToSaveObject(objHashID);
					Texts[i].SerializeBin(bw); 
				}
			}
		}
	}
	bw.Write(Priority);
}

public override void SerializeToBinFileVersionSafe(string fileName)
{
	File.WriteAllBytes(fileName, SerializeBinVersionSafe());
}
public override void SerializeToBinFileVersionSafeZip(string fileName)
{
	File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
}
public override byte[] SerializeBinVersionSafe()
{
	using (GBufferWriter bw = new GBufferWriter())
	{
		SerializeBinVersionSafe(bw);
        return bw.ToArray();
	}
}
public override byte[] SerializeBinVersionSafeZip()
{
	using (GBufferWriter bw = new GBufferWriter())
	{
		SerializeBinVersionSafe(bw);
        return Utils.CompressData(bw.ToArray());
	}
}
/// <summary>
/// Writes the class name, a field count of 4, then one block per field. Each block holds a hash ID
/// string, a hash name string, an Int32 end-offset placeholder and the payload. The count must
/// equal the number of blocks written, because the reader loops exactly that many times.
/// </summary>
public override void SerializeBinVersionSafe(GBufferWriter bw)
{
	bw.Write("clReactionStates");
	bw.Write(4);

	//field 1 ID long
	bw.Write(Utils.GetHash(3567536618255688389, 0x8));
	bw.Write(Utils.GetHash("ID", "long"));
	// BlockStart records where the placeholder sits. Writing BlockStart itself there only reserves
	// the space.
	int BlockStart = bw.Position;
	bw.Write(BlockStart);
	bw.Write(ID);

	// After the payload, the writer seeks back and overwrites the placeholder with the position
	// just past the payload, then returns to that position. For example, if BlockStart is 100 and
	// writing the placeholder and ID leaves Position at 112, then 112 is stored at 100 and writing
	// resumes at 112.
	int LastPosition = bw.Position;
	//Go To Block Start
	bw.Position = BlockStart;
	bw.Write(LastPosition);
	//Go To Last Position
	bw.Position = LastPosition;
	//field 2 AbItems List<clAbilityItem>
	bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
	bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
	BlockStart = bw.Position;
	bw.Write(BlockStart);
	if (AbItems == null) bw.Write(-1); 
	else 
	{
		bw.Write(AbItems.Count);
		for(int i = 0; i < AbItems.Count; i++)
		{
			if (AbItems[i] == null) bw.Write(-1); 
			else
			if (AbItems[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(AbItems[i].Static_ObjectID);
			}
			else
			{
				int objHashID = AbItems[i].HashID;
				bw.Write(objHashID);
				if (!bw.ContainSavedObject(objHashID))
				{
					bw.AddToSaveObject(objHashID);
					// Nested elements use their own version-safe form, so their fields are also
					// tagged and can be skipped on read.
					AbItems[i].SerializeBinVersionSafe(bw); 
				}
			}
		}
	}

	// Patches the AbItems block's end offset. The payload size here depends on the list contents,
	// which is why the offset is computed after writing.
	LastPosition = bw.Position;
	//Go To Block Start
	bw.Position = BlockStart;
	bw.Write(LastPosition);
	//Go To Last Position
	bw.Position = LastPosition;
	//field 3 Texts List<clFlavourText>
	bw.Write(Utils.GetHash(6796583463228269034, 7584899272888242565));
	bw.Write(Utils.GetHash("Texts", "List<clFlavourText>"));
	BlockStart = bw.Position;
	bw.Write(BlockStart);
	if (Texts == null) bw.Write(-1); 
	else 
	{
		bw.Write(Texts.Count);
		for(int i = 0; i < Texts.Count; i++)
		{
			if (Texts[i] == null) bw.Write(-1); 
			else
			if (Texts[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Texts[i].Static_ObjectID);
			}
			else
			{
				int objHashID = Texts[i].HashID;
				bw.Write(objHashID);
				if (!bw.ContainSavedObject(objHashID))
				{
					bw.AddToSaveObject(objHashID);
					Texts[i].SerializeBinVersionSafe(bw); 
				}
			}
		}
	}

	LastPosition = bw.Position;
	//Go To Block Start
	bw.Position = BlockStart;
	bw.Write(LastPosition);
	//Go To Last Position
	bw.Position = LastPosition;
	//field 4 Priority int
	bw.Write(Utils.GetHash(2256587779826245031, 0x1));
	bw.Write(Utils.GetHash("Priority", "int"));
	BlockStart = bw.Position;
	bw.Write(BlockStart);
	bw.Write(Priority);

	LastPosition = bw.Position;
	//Go To Block Start
	bw.Position = BlockStart;
	bw.Write(LastPosition);
	//Go To Last Position
	bw.Position = LastPosition;
}

/// <summary>
/// A missing file is ignored and leaves the instance unchanged. The same applies to the other
/// file-based readers.
/// </summary>
public override void DeserializeFromBinFile(string fileName)
{
    if (File.Exists(fileName))
    {
       DeserializeBin(File.ReadAllBytes(fileName));    
    }
}

public override void DeserializeFromBinFileZip(string fileName)
{
    if (File.Exists(fileName))
    {
       DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));    
    }
}

/// <summary>
/// Skips the leading class name string before reading the untagged fields.
/// </summary>
public override void DeserializeBin(byte[] data)
{
    using (GBufferReader br = new GBufferReader(data)) { br.ReadString(); DeserializeBin(br); }
}

public override void DeserializeBinZip(byte[] data)
{
    using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) { br.ReadString(); DeserializeBin(br); }
}

/// <summary>
/// Reads fields in the same fixed order SerializeBin writes them. Nothing marks field boundaries,
/// so a change in field order or type in either method misaligns every later read.
/// </summary>
public override void DeserializeBin(GBufferReader br)
{
	int objType = 0;
	int cnt = 0;
	ID = br.ReadInt64();
	cnt = br.ReadInt32();
	if (cnt == -1) AbItems = null;
	else
	{
		AbItems= new List<clAbilityItem>(); 
		for (int i = 0; i < cnt; i++)
		{
			objType = br.ReadInt32();
			if (objType == -1) AbItems.Add(null);
			else
			if (objType == -2)
			{
			    long staticClassID = br.ReadInt64();
			    if (staticClassID != 0 && ClassCreator.StaticObjects.ContainsKey(staticClassID))
			        AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticClassID]);
				else AbItems.Add(null);
			}
			else
			if (br.ContainReadObject(objType)) AbItems.Add((clAbilityItem)br.GetReadObject(objType));
			else
			{
				// Nested bodies here are read with the plain DeserializeBin, matching the plain
				// writer.
				clAbilityItem refVal = ClassCreator.Create(br.ReadString()) as clAbilityItem;
				if (refVal != null)
				{
				    br.AddToReadObject(objType, refVal);
				    refVal.DeserializeBin(br);
				}
				AbItems.Add(refVal);
			}
		}
	}
	cnt = br.ReadInt32();
	if (cnt == -1) Texts = null;
	else
	{
		Texts= new List<clFlavourText>(); 
		for (int i = 0; i < cnt; i++)
		{
			objType = br.ReadInt32();
			if (objType == -1) Texts.Add(null);
			else
			if (objType == -2)
			{
			    long staticClassID = br.ReadInt64();
			    if (staticClassID != 0 && ClassCreator.StaticObjects.ContainsKey(staticClassID))
			        Texts.Add((clFlavourText)ClassCreator.StaticObjects[staticClassID]);
				else Texts.Add(null);
			}
			else
			if (br.ContainReadObject(objType)) Texts.Add((clFlavourText)br.GetReadObject(objType));
			else
			{
				clFlavourText refVal = ClassCreator.Create(br.ReadString()) as clFlavourText;
				if (refVal != null)
				{
				    br.AddToReadObject(objType, refVal);
				    refVal.DeserializeBin(br);
				}
				Texts.Add(refVal);
			}
		}
	}
	Priority = br.ReadInt32();
}

/// <summary>
/// Builds a new instance, which fires OnObjectCreated, and fills it from the stream after the class
/// name.
/// </summary>
public static clReactionStates DeserializeObject(byte[] data)
{
    using (GBufferReader br = new GBufferReader(data)) { br.ReadString(); return DeserializeObject(br); }
}

public static clReactionStates DeserializeObject(GBufferReader br)
{
    clReactionStates retval = new clReactionStates();
    retval.DeserializeBin(br);
    return retval;
}



/// <summary>
/// Reads a field count, then that many field blocks. Any exception stops reading, is logged through
/// Error.AddError, and makes the method return false. Fields read before the failure keep their new
/// values.
/// </summary>
public override bool DeserializeBinVersionSafe(GBufferReader br)
{
	bool Result = true;
	try
	{
		int cnt = br.ReadInt32();
		for (int i = 0; i < cnt; i++)
		{
			DeserializeFieldVersionSafe(br);
		}
	}
	catch(Exception e)
	{
		Result=false;
		Error.AddError(e.Message, ""); //$NON-NLS-1$
	}
	return Result;
}

/// <summary>
/// Reads the block header and dispatches on the hash ID first, then on the hash name. It logs an
/// error on a hash ID miss even when the name lookup succeeds.
/// </summary>
private void DeserializeFieldVersionSafe(GBufferReader br)
{
    string fieldHashID = br.ReadString();
	string fieldHashName = br.ReadString();
	// StreamPosition is the end offset the version-safe writer patched into the placeholder.
	int StreamPosition = br.ReadInt32();
	if (ReadField.ContainsKey(fieldHashID)) ReadField[fieldHashID](br, this);
	else
	{
	    Error.AddError("DeserializeBinVersionSafe: HashID clReactionStates." + fieldHashName + " not found. Try load by hashName...", ""); //$NON-NLS-1$ //$NON-NLS-2$
		if (ReadField.ContainsKey(fieldHashName)) ReadField[fieldHashName](br, this);
		else 
		{
			Error.AddError("DeserializeBinVersionSafe: HashName clReactionStates." + fieldHashName + " not found. Goto next field.", ""); //$NON-NLS-1$ //$NON-NLS-2$
			// When neither key is known, seeking to the end offset skips the payload and lands on
			// the next field's header.
			br.Position = StreamPosition;
		}
	}
}

public override void DeserializeFromBinFileVersionSafeZip(string fileName)
{
    if (File.Exists(fileName))
    {
       DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));    
    }
}
public override void DeserializeFromBinFileVersionSafe(string fileName)
{
    if (File.Exists(fileName))
    {
       DeserializeBinVersionSafe(File.ReadAllBytes(fileName));    
    }
}
/// <summary>
/// Skips the class name string, then reads the field count and blocks.
/// </summary>
public override void DeserializeBinVersionSafe(byte[] data)
{
    using (GBufferReader br = new GBufferReader(data)) { br.ReadString(); DeserializeBinVersionSafe(br); }
}
public override void DeserializeBinVersionSafeZip(byte[] data)
{
    using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) { br.ReadString(); DeserializeBinVersionSafe(br); }
}

public static clReactionStates DeserializeObjectVersionSafe(byte[] data)
{
    using (GBufferReader br = new GBufferReader(data)) { br.ReadString(); return DeserializeObjectVersionSafe(br); }
}

public static clReactionStates DeserializeObjectVersionSafe(GBufferReader br)
{
    clReactionStates retval = new clReactionStates();
    retval.DeserializeBinVersionSafe(br);
    return retval;
}


	#endregion //SerializeDeserializeBin

/// <summary>
/// Counts the items Save will write, so ProgressCalc knows its maximum beforehand. For example, a
/// nonzero ID, two static AbItems, null Texts and Priority 0 give 8 items: header, ID, list open,
/// count, two elements, list end and object end.
/// </summary>
public override void CalcMaxSize(ProgressCalc pc)
{
	pc.MaxValue++;
	if (ID!=0) pc.IncMax(1);

	if (AbItems != null)
	{
		pc.IncMax(1);
		pc.IncMax(1);
		for (int i = 0; i< AbItems.Count; i++)
		{
			if (AbItems[i] != null)
			{
				if (AbItems[i].clAbilityItem_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					// An element already in ObjSet is counted once. This matches the single
					// hash-only item Save writes for a repeated reference.
					if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
					{
						pc.ObjSet.Add(AbItems[i].GetHashCode());
						AbItems[i].CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			else pc.IncMax(1);
		}
		pc.IncMax(1);
	}
	if (Texts != null)
	{
		pc.IncMax(1);
		pc.IncMax(1);
		for (int i = 0; i< Texts.Count; i++)
		{
			if (Texts[i] != null)
			{
				if (Texts[i].clFlavourText_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Texts[i].GetHashCode()))
					{
						pc.ObjSet.Add(Texts[i].GetHashCode());
						Texts[i].CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			else pc.IncMax(1);
		}
		pc.IncMax(1);
	}
	if (Priority!=0) pc.IncMax(1);
	pc.MaxValue++;
}

#region SerializeDeserializeStr
/// <summary>
/// Builds the whole FSItem stream in memory before writing the file. The object hash passed in is
/// GetHashCode cast to uint.
/// </summary>
public override void Save(string fileName, ProgressCalc prg = null)
{
	if (prg != null) CalcMaxSize(prg);
	byte[] Bytes = null;
	using (FileStringSaver fs = new FileStringSaver(prg))
	{
		Save(fs, "clReactionStates", "6650FAFD920B671C", 
			((uint)GetHashCode()).ToString(), "");
		Bytes = fs.ToArray();
	}
	File.WriteAllBytes(fileName, Bytes);
}

/// <summary>
/// Streams directly through a saver opened on the file instead of buffering the bytes first.
/// </summary>
public override void SaveStr(string fileName, ProgressCalc prg = null)
{
	if (prg != null) CalcMaxSize(prg);
	using (FileStringSaver fs = new FileStringSaver(fileName, prg))
	{
		Save(fs, "clReactionStates", "6650FAFD920B671C", 
			((uint)GetHashCode()).ToString(), "");
	}
}

/// <summary>
/// Writes an 'O' item to open the object, 'P' items for properties and 'E' items to close. ID and
/// Priority are written only when nonzero, so loading leaves them at their current values when the
/// stored value was 0.
/// </summary>
public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
{
	// With an empty objID, the header carries no class or field ID. Nested list elements are saved
	// this way.
	if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "6650FAFD920B671C", FieldID = objID, KeyValue = key, Hash = objHash }); 
	else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
	if (ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() }); 
	if (AbItems != null)
	{
		// A null list writes nothing at all. An existing list writes an open item, a Count item,
		// one entry per element and a closing 'E' with the list's FieldID.
		fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() }); 
		fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
		for (int i = 0; i < AbItems.Count; i++)
		{
			if (AbItems[i] != null)
			{
				// Each element entry is one of four forms: a static element as a 'P' item with
				// StaticID; a first-seen element as its full nested object; a repeated element as
				// a 'P' item with only its Hash; a null element as a 'P' item with Value "null".
				if (AbItems[i].clAbilityItem_ObjectID != 0) fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() }); 
				else
				{
					if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
					{
						fs.ObjSet.Add(AbItems[i].GetHashCode());
						AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
					}
					else fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() }); 
				}
			}
			else fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
		}
		fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" }); 
	}
	if (Texts != null)
	{
		fs.Write(new FSItem('O') { Name = "Texts", FieldID = "5E5250A66403E1EA", ListType = "List", FieldType = "Class", ClassID = "6942F9B3C19F5185", Hash = ((uint)Texts.GetHashCode()).ToString() }); 
		fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Texts.Count.ToString() });
		for (int i = 0; i < Texts.Count; i++)
		{
			if (Texts[i] != null)
			{
				if (Texts[i].clFlavourText_ObjectID != 0) fs.Write(new FSItem('P') { Name = "Texts[" + i + "]", StaticID = Texts[i].clFlavourText_ObjectID.ToString() }); 
				else
				{
					if (!fs.ObjSet.Contains(Texts[i].GetHashCode()))
					{
						fs.ObjSet.Add(Texts[i].GetHashCode());
						Texts[i].Save(fs, "Texts[" + i + "]", "", ((uint)Texts[i].GetHashCode()).ToString(), "");
					}
					else fs.Write(new FSItem('P') { Name = "Texts[" + i + "]", Hash = ((uint)Texts[i].GetHashCode()).ToString() }); 
				}
			}
			else fs.Write(new FSItem('P') { Name = "Texts[" + i + "]", Value = "null" });
		}
		fs.Write(new FSItem('E') { Name = "Texts", FieldID = "5E5250A66403E1EA" }); 
	}
	if (Priority != 0) fs.Write(new FSItem('P') { Name = "Priority", FieldType = "Int", FieldID = "1F5102A13D07DDA7", Value = Priority.ToString() }); 
	fs.Write(new FSItem('E') { Name = objName, FieldID = objID }); 
}

/// <summary>
/// Reads the whole file into memory before parsing. LoadStr instead lets the loader open the file
/// itself.
/// </summary>
public override void Load(string fileName, ProgressCalc prg = null)
{
	if (File.Exists(fileName))
	{
		byte[] Bytes = File.ReadAllBytes(fileName);
		using (FileStringLoader fs = new FileStringLoader(Bytes, prg))
		{
			Load(fs);
		}
	}
}

public override void LoadStr(string fileName, ProgressCalc prg = null)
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
/// Reads items until this object's 'E' or end of file, dispatching on FieldID. Items whose FieldID
/// is unknown are skipped one at a time.
/// </summary>
public override void Load(FileStringLoader sr)
{
	while (!sr.EndFile)
	{
		FSItem item = sr.Read();
 		if (item.Mode == 'E') return;
		switch(item.FieldID)
		{
			case "31826FA7165422C5":
				if (item.FieldType == "Long")
				{
					FSItem fsitem = item;
					{
						if (fsitem.Mode == 'E' && fsitem.FieldID == "31826FA7165422C5") break;
						ID = fsitem.AsLong();
					}
				}
				else
				if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "31826FA7165422C5"))
				{
					do {
						item = sr.Read();
					}
					while ((item.Mode != 'E' || item.FieldID != "31826FA7165422C5") && !sr.EndFile);
				}
			break;
			case "1759FEC925AAF072":
				{
					FSItem fsitem = item;
					// Only a list stored as a class list with the expected ClassID is read. Any
					// other content under this FieldID is skipped by the loop after this block.
					if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69")
					{
						fsitem = sr.Read();
						int count;
						// TryParse sets count to 0 when the text does not parse, which gives an
						// empty list.
						Int32.TryParse(fsitem.Value, out count);
						// The list is pre-sized with count nulls and filled by index. If the
						// list's 'E' item appears early, the remaining entries stay null.
						AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
						for (int i = 0; i < count; i++)
						{
							fsitem = sr.Read();
							if (fsitem.Mode == 'E' && fsitem.FieldID == "1759FEC925AAF072") break;
							long staticIndex = 0;
							uint refIndex = 0;
							clAbilityItem val = null;
							if (!string.IsNullOrEmpty(fsitem.StaticID) && fsitem.StaticID!="0") Int64.TryParse(fsitem.StaticID, out staticIndex);
							// Resolution order is: registered static ID, then a hash already known
							// to the loader, then a new nested object. A 'P' item that matches
							// neither of the first two, such as Value "null", leaves the entry
							// null.
							if (staticIndex != 0 && ClassCreator.StaticObjects.ContainsKey(staticIndex)) val = (clAbilityItem)ClassCreator.StaticObjects[staticIndex];
							else
							{
								if (!string.IsNullOrEmpty(fsitem.Hash) && fsitem.Hash!="0") UInt32.TryParse(fsitem.Hash, out refIndex);
								if (refIndex != 0 && sr.Exists(refIndex)) val = (clAbilityItem)sr.Objects[refIndex];
								else
								{
									if (fsitem.Mode != 'P')
									{
										val = new clAbilityItem();
										// The new element is registered under its hash before it
										// loads. Later references to that hash, including any
										// within its own body, then resolve to this instance.
										if (refIndex != 0) sr.Objects[refIndex] = val;
										val.Load(sr);
									}
								}
							}
							AbItems[i] = val;
						}
					}
					// After the loop runs to count, the list's own 'E' item is still unread, so
					// this loop reads forward to it. It also skips the content of a mismatched
					// list.
					if (fsitem.Mode != 'E' || (fsitem.Mode == 'E' && fsitem.FieldID != "1759FEC925AAF072"))
					{
						do {
							fsitem = sr.Read();
						}
						while ((fsitem.Mode != 'E' || fsitem.FieldID != "1759FEC925AAF072") && !sr.EndFile);
					}
				}
			break;
			case "5E5250A66403E1EA":
				{
					FSItem fsitem = item;
					if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "6942F9B3C19F5185")
					{
						fsitem = sr.Read();
						int count;
						Int32.TryParse(fsitem.Value, out count);
						// Texts is read with the same steps as AbItems.
						Texts = new List<clFlavourText>(new clFlavourText[count]);
						for (int i = 0; i < count; i++)
						{
							fsitem = sr.Read();
							if (fsitem.Mode == 'E' && fsitem.FieldID == "5E5250A66403E1EA") break;
							long staticIndex = 0;
							uint refIndex = 0;
							clFlavourText val = null;
							if (!string.IsNullOrEmpty(fsitem.StaticID) && fsitem.StaticID!="0") Int64.TryParse(fsitem.StaticID, out staticIndex);
							if (staticIndex != 0 && ClassCreator.StaticObjects.ContainsKey(staticIndex)) val = (clFlavourText)ClassCreator.StaticObjects[staticIndex];
							else
							{
								if (!string.IsNullOrEmpty(fsitem.Hash) && fsitem.Hash!="0") UInt32.TryParse(fsitem.Hash, out refIndex);
								if (refIndex != 0 && sr.Exists(refIndex)) val = (clFlavourText)sr.Objects[refIndex];
								else
								{
									if (fsitem.Mode != 'P')
									{
										val = new clFlavourText();
										if (refIndex != 0) sr.Objects[refIndex] = val;
										val.Load(sr);
									}
								}
							}
							Texts[i] = val;
						}
					}
					if (fsitem.Mode != 'E' || (fsitem.Mode == 'E' && fsitem.FieldID != "5E5250A66403E1EA"))
					{
						do {
							fsitem = sr.Read();
						}
						while ((fsitem.Mode != 'E' || fsitem.FieldID != "5E5250A66403E1EA") && !sr.EndFile);
					}
				}
			break;
			// Priority is read like ID, with an Int type check.
			case "1F5102A13D07DDA7":
				if (item.FieldType == "Int")
				{
					FSItem fsitem = item;
					{
						if (fsitem.Mode == 'E' && fsitem.FieldID == "1F5102A13D07DDA7") break;
						Priority = fsitem.AsInt();
					}
				}
				else
				if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "1F5102A13D07DDA7"))
				{
					do {
						item = sr.Read();
					}
					while ((item.Mode != 'E' || item.FieldID != "1F5102A13D07DDA7") && !sr.EndFile);
				}
			break;
		}
	}
}
#endregion //SerializeDeserializeStr

#region 'Mod' Deserialization
/// <summary>
/// Parses the mod text and applies only a non-empty "clReactionStates" child. The root is freed in
/// finally, even when LoadMod throws.
/// </summary>
public override void LoadMod(string data)
{
	using (GStringReader sr = new GStringReader(data)) //$NON-NLS-1$
	{
		if (sr.RootObject != null)
		{
			ReadItem childSR = sr.RootObject.ReadObject("clReactionStates"); //$NON-NLS-1$
			try
			{
				if (childSR != null)
				{
					if (childSR.Fields != null && childSR.Fields.Count > 0)
					{ 
						LoadMod(childSR);
					}
				}
			}
			catch(Exception e) { throw e; }
			finally { sr.RootObject.Free(); }
		}
	}
}

/// <summary>
/// Overlays mod data onto the current state. ID and Priority change only when present in the data.
/// </summary>
public override void LoadMod(ReadItem sr)
{
	if (sr == null) return;
	int objHash = 0;
	long staticIndex = 0;
	ReadItem currDataRead = null;
	ReadItem objectDataRead = null;
	if (sr.Exists("ID")) //$NON-NLS-1$
	{ 
		ID = sr.ReadInt64("ID"); //$NON-NLS-1$
	}
	objectDataRead = sr.ReadObject("AbItems"); //$NON-NLS-1$
	if (objectDataRead != null) 
	{
		// Only entries with a nonzero StaticObjectID take part. An entry is matched against
		// existing elements by Static_ObjectID and, if found, updated in place. Elements the mod
		// does not mention stay as they are.
		foreach(KeyValuePair<string, ReadItem> currItem in objectDataRead.Fields) 
		{
			staticIndex = 0;
			if (currItem.Value.Exists("StaticObjectID")) staticIndex = currItem.Value.ReadInt64("StaticObjectID"); 
			if (staticIndex != 0) 
			{
				clAbilityItem obj = null;
				foreach (clAbilityItem checkObj in AbItems)
				{
					if (checkObj != null && checkObj.Static_ObjectID == staticIndex) { obj = checkObj; break; }
				}
			
				if (obj != null)
				{ 
					obj.LoadMod(currItem.Value); 
				}
				else 
				{
					if (sr.Exists("AbItems")) 
					{
						// An unmatched entry becomes a new element added to the list. It is
						// registered under its StaticObjectID in both StaticObjects and
						// AllStaticObjects, so later lookups by that ID find it.
						obj = new clAbilityItem();
						obj.LoadMod(currItem.Value); 
						AbItems.Add(obj);
						if (currItem.Value.Exists("StaticObjectID")) 
						{
							obj.clAbilityItem_ObjectID = currItem.Value.ReadInt64("StaticObjectID"); 
							ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID] = obj; 
							ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID] = obj; 
						}
					}
				} 
			}
		}
	} 
	// Texts entries follow the same match-or-add steps.
	objectDataRead = sr.ReadObject("Texts"); //$NON-NLS-1$
	if (objectDataRead != null) 
	{
		foreach(KeyValuePair<string, ReadItem> currItem in objectDataRead.Fields) 
		{
			staticIndex = 0;
			if (currItem.Value.Exists("StaticObjectID")) staticIndex = currItem.Value.ReadInt64("StaticObjectID"); 
			if (staticIndex != 0) 
			{
				clFlavourText obj = null;
				foreach (clFlavourText checkObj in Texts)
				{
					if (checkObj != null && checkObj.Static_ObjectID == staticIndex) { obj = checkObj; break; }
				}
			
				if (obj != null)
				{ 
					obj.LoadMod(currItem.Value); 
				}
				else 
				{
					if (sr.Exists("Texts")) 
					{
						obj = new clFlavourText();
						obj.LoadMod(currItem.Value); 
						Texts.Add(obj);
						if (currItem.Value.Exists("StaticObjectID")) 
						{
							obj.clFlavourText_ObjectID = currItem.Value.ReadInt64("StaticObjectID"); 
							ClassCreator.StaticObjects[obj.clFlavourText_ObjectID] = obj; 
							ClassCreator.AllStaticObjects[obj.clFlavourText_ObjectID] = obj; 
						}
					}
				} 
			}
		}
	} 
	// A missing Priority key keeps the current value.
	if (sr.Exists("Priority")) //$NON-NLS-1$
	{ 
		Priority = sr.ReadInt32("Priority"); //$NON-NLS-1$
	}
}

public override void InitMod(string data)
{
	using (GStringReader sr = new GStringReader(data)) //$NON-NLS-1$
	{
		if (sr.RootObject != null)
		{
			ReadItem childSR = sr.RootObject.ReadObject("clReactionStates"); //$NON-NLS-1$
			try
			{
				if (childSR != null)
				{
					if (childSR.Fields != null && childSR.Fields.Count > 0)
					{ 
						InitMod(childSR);
					}
				}
			}
			catch(Exception e) { throw e; }
			finally { sr.RootObject.Free(); }
		}
	}
}

/// <summary>
/// Unlike LoadMod, this method only updates existing elements matched by static ID. It never adds
/// elements, and it leaves ID and Priority untouched.
/// </summary>
public override void InitMod(ReadItem sr)
{
	if (sr == null) return;
	int objHash = 0;
	long staticIndex = 0;
	ReadItem currDataRead = null;
	ReadItem objectDataRead = null;
	objectDataRead = sr.ReadObject("AbItems"); //$NON-NLS-1$
	if (objectDataRead != null) 
	{
		foreach(KeyValuePair<string, ReadItem> currItem in objectDataRead.Fields) 
		{
			staticIndex = 0;
			if (currItem.Value.Exists("StaticObjectID")) staticIndex = currItem.Value.ReadInt64("StaticObjectID"); 
			if (staticIndex != 0) 
			{
				clAbilityItem obj = null;
				foreach (clAbilityItem checkObj in AbItems)
				{
					if (checkObj != null && checkObj.Static_ObjectID == staticIndex) { obj = checkObj; break; }
				}
			
				if (obj != null)
				{ 
					obj.InitMod(currItem.Value); 
				}
			}
		}
	} 
	objectDataRead = sr.ReadObject("Texts"); //$NON-NLS-1$
	if (objectDataRead != null) 
	{
		foreach(KeyValuePair<string, ReadItem> currItem in objectDataRead.Fields) 
		{
			staticIndex = 0;
			if (currItem.Value.Exists("StaticObjectID")) staticIndex = currItem.Value.ReadInt64("StaticObjectID"); 
			if (staticIndex != 0) 
			{
				clFlavourText obj = null;
				foreach (clFlavourText checkObj in Texts)
				{
					if (checkObj != null && checkObj.Static_ObjectID == staticIndex) { obj = checkObj; break; }
				}
			
				if (obj != null)
				{ 
					obj.InitMod(currItem.Value); 
				}
			}
		}
	} 
}
#endregion 'Mod' Deserialization

#region New Serialization

/// <summary>
/// An empty tag name falls back to the class name. The matching Deserialize uses the same default.
/// </summary>
public override string Serialize(string tag_name)
{
	if (tag_name == "") tag_name = "clReactionStates";
	using (GStringWriter sw = new GStringWriter())
	{
		Serialize(sw, tag_name);
		return sw.ToString();
	}
}

/// <summary>
/// Writes a ClassID field, which Deserialize checks before filling the instance. Each list element
/// is written as either "[i].ObjectID" for a static element, or "[i].Hash" followed by the nested
/// object on the hash's first occurrence. Null elements write nothing, so that index reads back as
/// null.
/// </summary>
public override void Serialize(GStringWriter sw, string tag_name)
{
	if (tag_name == "") tag_name = "clReactionStates";
	if (sw == null) sw = new GStringWriter();
	sw.WriteObject(tag_name);
	sw.WriteField("ClassID", 7372668556989392668);
	sw.WriteField("ID", ID);
	if (AbItems != null)
	{
		sw.WriteObject("AbItems");
		sw.WriteField("Count", AbItems.Count);
		for (int i = 0; i < AbItems.Count; i++)
		{
			if (AbItems[i] != null)
			{
				if (AbItems[i].clAbilityItem_ObjectID != 0) sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID); 
				else
				{
					sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
					if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
					{
						AbItems[i].Serialize(sw, "AbItems[" + i + "]");
						// The hash is added after the nested object is written. A later occurrence
						// of the same element then writes only its Hash field.
						sw.ObjSet.Add(AbItems[i].GetHashCode());
					}
				}
			}
		}
		sw.WriteEndObject("AbItems");
	}
	if (Texts != null)
	{
		sw.WriteObject("Texts");
		sw.WriteField("Count", Texts.Count);
		for (int i = 0; i < Texts.Count; i++)
		{
			if (Texts[i] != null)
			{
				if (Texts[i].clFlavourText_ObjectID != 0) sw.WriteField("Texts[" + i + "].ObjectID", Texts[i].clFlavourText_ObjectID); 
				else
				{
					sw.WriteField("Texts[" + i + "].Hash", Texts[i].GetHashCode());
					if (!sw.ObjSet.Contains(Texts[i].GetHashCode()))
					{
						Texts[i].Serialize(sw, "Texts[" + i + "]");
						sw.ObjSet.Add(Texts[i].GetHashCode());
					}
				}
			}
		}
		sw.WriteEndObject("Texts");
	}
	sw.WriteField("Priority", Priority);
	sw.WriteEndObject(tag_name);
}

/// <summary>
/// Returns null if there is no root, no child under the tag, or the child has no fields. If ClassID
/// differs, an instance is still returned but not filled, keeping its default values.
/// </summary>
public static clReactionStates Deserialize(string data, string tag_name, bool isStatic = false)
{
	if (tag_name == "") tag_name = "clReactionStates";
	using (GStringReader sr = new GStringReader(data)) //$NON-NLS-1$
	{
		if (sr.RootObject != null)
		{
			ReadItem childSR = sr.RootObject.ReadObject(tag_name);
			try
			{
				if (childSR != null)
				{
					if (childSR.Fields != null && childSR.Fields.Count > 0)
					{ 
						clReactionStates Result = new clReactionStates();
						long classID = childSR.ReadInt64("ClassID");
						if (classID == 7372668556989392668) Result.Deserialize(childSR, isStatic);
						return Result;
					}
				}
			}
			catch(Exception e) { throw e; }
			finally { sr.RootObject.Free(); }
		}
	}
	return null;
}

/// <summary>
/// Both lists are replaced with empty lists first. A missing list section therefore yields an empty
/// list rather than null or the old contents.
/// </summary>
public override void Deserialize(ReadItem sr, bool isStatic = false)
{
	AbItems = new List<clAbilityItem>();
	Texts = new List<clFlavourText>();
	if (sr != null)
	{
		int objHash = 0;
		long staticIndex = 0;
		ReadItem childSR = null;
		// With isStatic, this instance is registered in AllStaticObjects under its StaticObjectID.
		// An ID already present keeps its earlier object.
		if (sr.Exists("StaticObjectID") && isStatic) 
		{
			clReactionStates_ObjectID = sr.ReadInt64("StaticObjectID");
			if (clReactionStates_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clReactionStates_ObjectID)) ClassCreator.AllStaticObjects[clReactionStates_ObjectID] = this;
		}
		ID = sr.ReadInt64("ID");
		childSR = sr.ReadObject("AbItems");
		if (childSR != null)
		{
			int childCNT = childSR.ReadInt32("Count");
			// The list is pre-sized with nulls, so an index whose key is absent, or whose static
			// ID is unregistered, stays null.
			AbItems = new List<clAbilityItem>(new clAbilityItem[childCNT]);
			for (int i = 0; i < childCNT; i++)
			{

				if (childSR.Exists("AbItems[" + i + "].ObjectID"))
				{
					staticIndex = childSR.ReadInt64("AbItems[" + i + "].ObjectID");
					if (staticIndex != 0 && ClassCreator.StaticObjects.ContainsKey(staticIndex)) AbItems[i] = ((clAbilityItem)ClassCreator.StaticObjects[staticIndex]);
				}
				else
				if (childSR.Exists("AbItems[" + i + "]")
					|| childSR.Exists("AbItems[" + i + "].Hash"))
				{
					// A nonzero hash already known to the reader shares the earlier instance.
					// Otherwise a new element is built from the nested object and then recorded
					// under the hash for later occurrences.
					objHash = childSR.ReadInt32("AbItems[" + i + "].Hash");
					if (objHash != 0 && childSR.StringReader.Exists(objHash)) AbItems[i] = ((clAbilityItem)childSR.StringReader.Objects[objHash]);
					else
					{
						AbItems[i] = new clAbilityItem();
						ReadItem item = childSR.ReadObject("AbItems[" + i + "]"); 
						AbItems[i].Deserialize(item, isStatic);
						if (objHash != 0) childSR.StringReader.Objects[objHash] = AbItems[i];
					}
				}
			}
		}
		childSR = sr.ReadObject("Texts");
		if (childSR != null)
		{
			int childCNT = childSR.ReadInt32("Count");
			// Texts is read with the same steps as AbItems.
			Texts = new List<clFlavourText>(new clFlavourText[childCNT]);
			for (int i = 0; i < childCNT; i++)
			{

				if (childSR.Exists("Texts[" + i + "].ObjectID"))
				{
					staticIndex = childSR.ReadInt64("Texts[" + i + "].ObjectID");
					if (staticIndex != 0 && ClassCreator.StaticObjects.ContainsKey(staticIndex)) Texts[i] = ((clFlavourText)ClassCreator.StaticObjects[staticIndex]);
				}
				else
				if (childSR.Exists("Texts[" + i + "]")
					|| childSR.Exists("Texts[" + i + "].Hash"))
				{
					objHash = childSR.ReadInt32("Texts[" + i + "].Hash");
					if (objHash != 0 && childSR.StringReader.Exists(objHash)) Texts[i] = ((clFlavourText)childSR.StringReader.Objects[objHash]);
					else
					{
						Texts[i] = new clFlavourText();
						ReadItem item = childSR.ReadObject("Texts[" + i + "]"); 
						Texts[i].Deserialize(item, isStatic);
						if (objHash != 0) childSR.StringReader.Objects[objHash] = Texts[i];
					}
				}
			}
		}
		// Priority is read unconditionally, with no Exists check as ID has none.
		Priority = sr.ReadInt32("Priority");
	}
}
#endregion //new serialization
}
}
