/*
 * Holds one logged object entry: the log blocks it was linked to, a referenced object, a value, a
 * log ID, a gender, a stack flag, an ID and a list of ability items. It saves and loads that state
 * in four formats: positional binary (SerializeBin/DeserializeBin), tagged version-safe binary, a
 * record stream of 'O'/'P'/'E' items (Save/Load), and a text tree (Serialize/Deserialize), plus
 * mod merging through LoadMod and InitMod. Every format writes a reference to another object in
 * one of three ways: as null, as a nonzero static ID that readers look up in
 * ClassCreator.StaticObjects, or as a per-stream hash whose body is written only the first time it
 * appears. Readers resolve repeated hashes from their own object tables, so an object shared by
 * several fields is shared again after loading. Each writer and its reader must keep the same
 * field order and widths.
 */
using System;
using System.IO;
using System.Collections.Generic;
namespace LogicEngine {
public partial class clLogObjectLinked : clLogObject, ISerializeBin {

	/// <summary>
	/// The blocks of the game log that touched the logged object, in the order they were linked.
	/// </summary>
	public List<clLogBlock> EventBlocks = new List<clLogBlock>();

	/// <summary>
	/// Links a block once: a block already in EventBlocks is not added again, so an object met
	/// twice in one block is reported under it once.
	/// </summary>
	public void AddLink(clLogBlock block) {
		// EventBlocks becomes null after a copy or a binary read of a null list, so it is
		// recreated here before the first link.
		if (EventBlocks == null) EventBlocks = new List<clLogBlock>();
		// Contains is a linear scan, so each call costs time in proportion to the number of blocks
		// already linked.
		if (!EventBlocks.Contains(block)) EventBlocks.Add(block);
	}

	/// <summary>
	/// A plain linked entry counts as changed when its logged value is not zero. The derived
	/// entries replace this with their own gains.
	/// </summary>
	public virtual bool IsModified() {
		return Value != 0;
	}

	/// <summary>
	/// When nonzero, this ID marks the entry as a registered static object. Deserialize sets it
	/// only with isStatic. Writers that hold a reference to this entry then emit the ID in place of
	/// its body.
	/// </summary>
	public long clLogObjectLinked_ObjectID;

	public override string EditorObjectName { get; set; }

	public override long Static_ObjectID
	{
		get { return clLogObjectLinked_ObjectID; }
	}
}
// Full Class: LogEngine.clLogObjectLinked copyfrom
public partial class clLogObjectLinked
{
	/// <summary>
	/// Shallow copy onto an existing object. EventBlocks and AbItems become the same list instances
	/// as in obj, so later adds or removes on either side show in both. ID is copied as is. A null
	/// obj leaves everything unchanged.
	/// </summary>
	public void CopyFrom(clLogObjectLinked obj)
	{
		if (obj == null) return;
		EventBlocks = obj.EventBlocks;
		Obj = obj.Obj;
		Value = obj.Value;
		LogID = obj.LogID;
		Gender = obj.Gender;
		NotStackable = obj.NotStackable;
		ID = obj.ID;
		AbItems = obj.AbItems;
	}
}
// Full Class: LogEngine.clLogObjectLinked copy
public partial class clLogObjectLinked
{
	/// <summary>
	/// Copy constructor. It builds new lists, but the EventBlocks elements, Obj and Gender are the
	/// same instances as in obj. It does not raise OnObjectCreated, which only the parameterless
	/// constructor of this class raises. A null obj leaves the fresh object with its empty
	/// EventBlocks and default fields.
	/// </summary>
	public clLogObjectLinked(clLogObjectLinked obj)
	{
		if (obj == null) return;
		if (obj.EventBlocks != null)
		{
			EventBlocks = new List<clLogBlock>();
			for (int i = 0; i < obj.EventBlocks.Count; i++) // Copy
			{
				if (obj.EventBlocks[i] != null)
				{
					// The cast copies the reference only, so both entries point at the same block.
					EventBlocks.Add((clLogBlock)obj.EventBlocks[i]); // static type
				}
				else EventBlocks.Add((clLogBlock)null);
			}
		}
		else EventBlocks = null;
		if (obj.Obj != null)
		{
			Obj = ((BaseObject)obj.Obj); // static type
		}
		else Obj = null;
		Value = obj.Value;
		LogID = obj.LogID;
		if (obj.Gender != null)
		{
			Gender = ((clGender)obj.Gender); // static type
		}
		else Gender = null;
		NotStackable = obj.NotStackable;
		// Unlike CopyFrom, the copy gets a fresh ID from Uin.NewUIN, so it does not share obj's
		// ID.
		ID = Uin.NewUIN;
		if (obj.AbItems != null)
		{
			AbItems = new List<clAbilityItem>();
			for (int i = 0; i < obj.AbItems.Count; i++) // Copy
			{
				if (obj.AbItems[i] != null)
				{
					// An ability item registered under its Static_ObjectID is shared. Any other
					// item, including one whose ID is 0 or not registered, gets its own copy
					// through the clAbilityItem copy constructor.
					if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
					{
						AbItems.Add((clAbilityItem)obj.AbItems[i]); // static type
					}
					else
					{
						AbItems.Add(new clAbilityItem(obj.AbItems[i]));
					}
				}
				else AbItems.Add((clAbilityItem)null);
			}
		}
		else AbItems = null;
	}
}
// Full Class: LogEngine.clLogObjectLinked clear
public partial class clLogObjectLinked 
{
	/// <summary>
	/// Only EventBlocks is emptied here, keeping the same list instance. Everything else is left to
	/// base.Clear.
	/// </summary>
	public override void Clear()
	{
		if (EventBlocks != null) EventBlocks.Clear();
		base.Clear();
	}
}
// Full Class: LogEngine.clLogObjectLinked clone
public partial class clLogObjectLinked 
{
	/// <summary>
	/// A clone follows the copy constructor's rules: it has new lists, shares blocks, Obj, Gender
	/// and static ability items, and gets a new ID.
	/// </summary>
	public clLogObjectLinked Clone()
	{
		return new clLogObjectLinked(this);
	}
}
// Full Class: LogEngine.clLogObjectLinked binfns
public partial class clLogObjectLinked 
{
	/// <summary>
	/// Writes the positional binary form, which DeserializeFromBinFile reads back. The Zip variant
	/// compresses it with Utils.CompressData and pairs with DeserializeFromBinFileZip.
	/// </summary>
	public override void SerializeToBinFile(string fileName)
	{
		File.WriteAllBytes(fileName, SerializeBin());
	}
	public override void SerializeToBinFileZip(string fileName)
	{
		File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
	}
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
	/// The positional layout is the class name followed by the fields in a fixed order with no
	/// names or lengths: EventBlocks, Obj, Value (int), LogID (long), Gender, NotStackable (bool),
	/// ID (long), AbItems. DeserializeBin reads them back in exactly this order, so any change to
	/// the order or to a width makes earlier data unreadable. Each reference is written as -1 for
	/// null, as -2 followed by a long static ID, or as its HashID followed, on first use in this
	/// writer only, by the object's own SerializeBin, which starts with its class name.
	/// </summary>
	public override void SerializeBin(GBufferWriter bw)
	{
		bw.Write("clLogObjectLinked");
		// The -1 marker keeps a null list distinct from an empty list, which is written as count
		// 0.
		if (EventBlocks == null) bw.Write((int)-1);
		else
		{
			bw.Write((int)EventBlocks.Count);
			for (int i = 0; i < EventBlocks.Count; i++)
			{
				if (EventBlocks[i] == null) bw.Write((int)-1);
				else
				{
					// A static object is written by ID only. The reader takes it from
					// ClassCreator.StaticObjects instead of rebuilding it.
					if (EventBlocks[i].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write((long)EventBlocks[i].Static_ObjectID);
					}
					else
					{
						int id = EventBlocks[i].HashID;
						bw.Write((int)id);
						// The writer remembers the hashes it has already written. The hash is
						// recorded before the body is written, so a reference back to the same
						// object while its body is being written emits the hash alone. For
						// example, a block listed twice gets its hash written twice but its body
						// only once.
						if (!bw.ContainSavedObject(id))
						{
							bw.AddToSaveObject(id);
							EventBlocks[i].SerializeBin(bw);
						}
					}
				}
			}
		}
		if (Obj == null) bw.Write((int)-1);
		else
		{
			if (Obj.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write((long)Obj.Static_ObjectID);
			}
			else
			{
				int id = Obj.HashID;
				bw.Write((int)id);
				if (!bw.ContainSavedObject(id))
				{
					bw.AddToSaveObject(id);
					Obj.SerializeBin(bw);
				}
			}
		}
		// The widths here (int, then long) must match the ReadInt32 and ReadInt64 calls in
		// DeserializeBin.
		bw.Write((int)Value);
		bw.Write((long)LogID);
		if (Gender == null) bw.Write((int)-1);
		else
		{
			if (Gender.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write((long)Gender.Static_ObjectID);
			}
			else
			{
				int id = Gender.HashID;
				bw.Write((int)id);
				if (!bw.ContainSavedObject(id))
				{
					bw.AddToSaveObject(id);
					Gender.SerializeBin(bw);
				}
			}
		}
		bw.Write((bool)NotStackable);
		bw.Write((long)ID);
		if (AbItems == null) bw.Write((int)-1);
		else
		{
			bw.Write((int)AbItems.Count);
			for (int i = 0; i < AbItems.Count; i++)
			{
				if (AbItems[i] == null) bw.Write((int)-1);
				else
				{
					if (AbItems[i].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write((long)AbItems[i].Static_ObjectID);
					}
					else
					{
						int id = AbItems[i].HashID;
						bw.Write((int)id);
						if (!bw.ContainSavedObject(id))
						{
							bw.AddToSaveObject(id);
							AbItems[i].SerializeBin(bw);
						}
					}
				}
			}
		}
	}
}
// Full Class: LogEngine.clLogObjectLinked binvsfns
public partial class clLogObjectLinked 
{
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
	/// Version-safe layout: the class name, a field count, then for each field a HashID string, a
	/// HashName string, an int end position and the field data. The reader picks each field's
	/// handler by either key, so fields may be added, removed or reordered between versions without
	/// breaking older data.
	/// </summary>
	public override void SerializeBinVersionSafe(GBufferWriter bw)
	{
		bw.Write("clLogObjectLinked");
		// The reader loops exactly this many times, so the count must equal the number of field
		// blocks written below.
		bw.Write((int)8); // field count
		// Class clLogObjectLinked local fields
		// EventBlocks
		bw.Write(Utils.GetHash(3392796192731368895L, 5893970538333971557L)); // HashID
		// Each field carries two keys. DeserializeFieldVersionSafe tries the HashID first, then
		// this name-and-type key.
		bw.Write(Utils.GetHash("EventBlocks", "List<clLogBlock>")); // HashName
		// The int at oldpos is a placeholder, later overwritten with the position where the field
		// data ends. For example, if the placeholder sits at 40 and the data ends at 57, 57 is
		// written at 40 and the writer returns to 57. A reader that has no handler for the field
		// jumps straight to 57.
		int oldpos = bw.Position;
		bw.Write((int)oldpos); // field end placeholder
		if (EventBlocks == null) bw.Write((int)-1);
		else
		{
			bw.Write((int)EventBlocks.Count);
			for (int i = 0; i < EventBlocks.Count; i++)
			{
				if (EventBlocks[i] == null) bw.Write((int)-1);
				else
				{
					if (EventBlocks[i].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write((long)EventBlocks[i].Static_ObjectID);
					}
					else
					{
						int id = EventBlocks[i].HashID;
						bw.Write((int)id);
						if (!bw.ContainSavedObject(id))
						{
							bw.AddToSaveObject(id);
							// Nested objects also use their version-safe form, matching the
							// DeserializeBinVersionSafe calls in the field handlers.
							EventBlocks[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
		}
		int newpos = bw.Position;
		bw.Position = oldpos; bw.Write((int)newpos); // update field end
		bw.Position = newpos;
		// Obj
		bw.Write(Utils.GetHash(4179900740334237546L, 3279256004817334119L)); // HashID
		bw.Write(Utils.GetHash("Obj", "BaseObject")); // HashName
		oldpos = bw.Position;
		bw.Write((int)oldpos); // field end placeholder
		if (Obj == null) bw.Write((int)-1);
		else
		{
			if (Obj.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write((long)Obj.Static_ObjectID);
			}
			else
			{
				int id = Obj.HashID;
				bw.Write((int)id);
				if (!bw.ContainSavedObject(id))
				{
					bw.AddToSaveObject(id);
					Obj.SerializeBinVersionSafe(bw);
				}
			}
		}
		newpos = bw.Position;
		bw.Position = oldpos; bw.Write((int)newpos); // update field end
		bw.Position = newpos;
		// Value
		bw.Write(Utils.GetHash(8488077274640534975L, 1L)); // HashID
		bw.Write(Utils.GetHash("Value", "int")); // HashName
		oldpos = bw.Position;
		bw.Write((int)oldpos); // field end placeholder
		bw.Write((int)Value);
		newpos = bw.Position;
		bw.Position = oldpos; bw.Write((int)newpos); // update field end
		bw.Position = newpos;
		// LogID
		bw.Write(Utils.GetHash(5124422106784058935L, 8L)); // HashID
		bw.Write(Utils.GetHash("LogID", "long")); // HashName
		oldpos = bw.Position;
		bw.Write((int)oldpos); // field end placeholder
		bw.Write((long)LogID);
		newpos = bw.Position;
		bw.Position = oldpos; bw.Write((int)newpos); // update field end
		bw.Position = newpos;
		// Gender
		bw.Write(Utils.GetHash(5667409354924776462L, 8179155949651958877L)); // HashID
		bw.Write(Utils.GetHash("Gender", "clGender")); // HashName
		oldpos = bw.Position;
		bw.Write((int)oldpos); // field end placeholder
		if (Gender == null) bw.Write((int)-1);
		else
		{
			if (Gender.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write((long)Gender.Static_ObjectID);
			}
			else
			{
				int id = Gender.HashID;
				bw.Write((int)id);
				if (!bw.ContainSavedObject(id))
				{
					bw.AddToSaveObject(id);
					Gender.SerializeBinVersionSafe(bw);
				}
			}
		}
		newpos = bw.Position;
		bw.Position = oldpos; bw.Write((int)newpos); // update field end
		bw.Position = newpos;
		// NotStackable
		bw.Write(Utils.GetHash(3244391230360408675L, 3L)); // HashID
		bw.Write(Utils.GetHash("NotStackable", "bool")); // HashName
		oldpos = bw.Position;
		bw.Write((int)oldpos); // field end placeholder
		bw.Write((bool)NotStackable);
		newpos = bw.Position;
		bw.Position = oldpos; bw.Write((int)newpos); // update field end
		bw.Position = newpos;
		// ID
		bw.Write(Utils.GetHash(3567536618255688389L, 8L)); // HashID
		bw.Write(Utils.GetHash("ID", "long")); // HashName
		oldpos = bw.Position;
		bw.Write((int)oldpos); // field end placeholder
		bw.Write((long)ID);
		newpos = bw.Position;
		bw.Position = oldpos; bw.Write((int)newpos); // update field end
		bw.Position = newpos;
		// AbItems
		bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L)); // HashID
		bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>")); // HashName
		oldpos = bw.Position;
		bw.Write((int)oldpos); // field end placeholder
		if (AbItems == null) bw.Write((int)-1);
		else
		{
			bw.Write((int)AbItems.Count);
			for (int i = 0; i < AbItems.Count; i++)
			{
				if (AbItems[i] == null) bw.Write((int)-1);
				else
				{
					if (AbItems[i].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write((long)AbItems[i].Static_ObjectID);
					}
					else
					{
						int id = AbItems[i].HashID;
						bw.Write((int)id);
						if (!bw.ContainSavedObject(id))
						{
							bw.AddToSaveObject(id);
							AbItems[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
		}
		newpos = bw.Position;
		bw.Position = oldpos; bw.Write((int)newpos); // update field end
		bw.Position = newpos;
		newpos = bw.Position;
		bw.Position = oldpos; bw.Write((int)newpos); // update field end
		bw.Position = newpos;
	}
}
// Full Class: LogEngine.clLogObjectLinked deserializebinfns
public partial class clLogObjectLinked 
{
	/// <summary>
	/// A missing file leaves the object unchanged and reports nothing.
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
	/// Reads what SerializeBin() wrote: the class name, then the body.
	/// </summary>
	public override void DeserializeBin(byte[] data)
	{
		// The leading class name is read and discarded without being checked.
		using (GBufferReader br = new GBufferReader(data, 0))
		{
			br.ReadString();
			DeserializeBin(br);
		}
	}
	public override void DeserializeBinZip(byte[] data)
	{
		byte[] data1 = Utils.DecompressData(data);
		using (GBufferReader br = new GBufferReader(data1, 0))
		{
			br.ReadString();
			DeserializeBin(br);
		}
	}
	/// <summary>
	/// Reads the positional layout in SerializeBin's order and replaces both lists with new ones.
	/// For a reference, -1 gives null. -2 reads a static ID and looks it up, giving null if the ID
	/// is unknown, but the ID is still consumed so the following fields stay aligned. Any other
	/// value is a hash: if this reader has already seen it, the same instance is reused; otherwise
	/// a class name follows, and ClassCreator.Create builds the object.
	/// </summary>
	public override void DeserializeBin(GBufferReader br)
	{
		int type = 0;
		int countItem = 0;
		countItem = br.ReadInt32();
		if (countItem == -1) EventBlocks = null;
		else
		{
			EventBlocks = new List<clLogBlock>();
			for (int i = 0; i < countItem; i++)
			{
				type = br.ReadInt32();
				if (type == -1) EventBlocks.Add((clLogBlock)null);
				else
				if (type == -2)
				{
					long id = br.ReadInt64();
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))EventBlocks.Add((clLogBlock)ClassCreator.StaticObjects[id]); // static
					else EventBlocks.Add((clLogBlock)null);
				}
				else
				{
					bool old = br.ContainReadObject(type);
					if (old) EventBlocks.Add((clLogBlock)br.GetReadObject(type));
					else
					{
						// A null from Create, or an object of another type, becomes null through
						// the cast and is still added, so the list keeps the written count.
						clLogBlock newObj = ClassCreator.Create(br.ReadString()) as clLogBlock;
						if (newObj != null)
						{
							// The new object is registered under its hash before its body is read,
							// so a reference back to it inside the body resolves to this same
							// instance.
							br.AddToReadObject(type, newObj);
							newObj.DeserializeBin(br);
						}
						EventBlocks.Add(newObj);
					}
				}
			}
		}
		type = br.ReadInt32();
		if (type == -1) Obj = null;
		else
		if (type == -2)
		{
			long id = br.ReadInt64();
			if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))Obj = (BaseObject)ClassCreator.StaticObjects[id]; // static
			else Obj = null;
		}
		else
		{
			bool old = br.ContainReadObject(type);
			if (old) Obj = (BaseObject)br.GetReadObject(type);
			else
			{
				Obj = ClassCreator.Create(br.ReadString()) as BaseObject;
				if (Obj != null)
				{
					br.AddToReadObject(type, Obj);
					Obj.DeserializeBin(br);
				}
			}
		}
		// Must mirror the widths SerializeBin uses: Value as int, LogID as long.
		Value = br.ReadInt32();
		LogID = br.ReadInt64();
		type = br.ReadInt32();
		if (type == -1) Gender = null;
		else
		if (type == -2)
		{
			long id = br.ReadInt64();
			if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))Gender = (clGender)ClassCreator.StaticObjects[id]; // static
			else Gender = null;
		}
		else
		{
			bool old = br.ContainReadObject(type);
			if (old) Gender = (clGender)br.GetReadObject(type);
			else
			{
				Gender = ClassCreator.Create(br.ReadString()) as clGender;
				if (Gender != null)
				{
					br.AddToReadObject(type, Gender);
					Gender.DeserializeBin(br);
				}
			}
		}
		NotStackable = br.ReadBool();
		ID = br.ReadInt64();
		countItem = br.ReadInt32();
		if (countItem == -1) AbItems = null;
		else
		{
			AbItems = new List<clAbilityItem>();
			for (int i = 0; i < countItem; i++)
			{
				type = br.ReadInt32();
				if (type == -1) AbItems.Add((clAbilityItem)null);
				else
				if (type == -2)
				{
					long id = br.ReadInt64();
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[id]); // static
					else AbItems.Add((clAbilityItem)null);
				}
				else
				{
					bool old = br.ContainReadObject(type);
					if (old) AbItems.Add((clAbilityItem)br.GetReadObject(type));
					else
					{
						clAbilityItem newObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (newObj != null)
						{
							br.AddToReadObject(type, newObj);
							newObj.DeserializeBin(br);
						}
						AbItems.Add(newObj);
					}
				}
			}
		}
	}
	/// <summary>
	/// Both factories always build a clLogObjectLinked, whatever class name was stored. The byte[]
	/// form skips that name itself, while the reader form expects the caller to have read it
	/// already.
	/// </summary>
	public static clLogObjectLinked DeserializeObject(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data, 0))
		{
			br.ReadString();
			return DeserializeObject(br);
		}
	}
	public static clLogObjectLinked DeserializeObject(GBufferReader br)
	{
		clLogObjectLinked newObj = new clLogObjectLinked();
		newObj.DeserializeBin(br);
		return newObj;
	}
}
// Full Class: LogEngine.clLogObjectLinked deserializebinvsfns
public partial class clLogObjectLinked 
{
	/// <summary>
	/// Reads the field count and then each field. The first exception stops the loop, is logged,
	/// and makes the method return false. Fields read before it keep their new values.
	/// </summary>
	public override bool DeserializeBinVersionSafe(GBufferReader br)
	{
		bool ret = true;
		try
		{
			int countFields = br.ReadInt32();
			for (int i = 0; i < countFields; i++) // read all fields by HashID
			{
				DeserializeFieldVersionSafe(br);
			}
		}
		catch(Exception e)
		{
			ret = false;
			Error.AddError(e.Message, "");
		}
		return ret;
	}
	/// <summary>
	/// Each field header is a HashID, a HashName and an end position. A known field's handler reads
	/// the data itself and the end position is not used, so a handler must consume exactly the
	/// field's bytes. A field matching neither key is skipped by jumping to its end position.
	/// </summary>
	private void DeserializeFieldVersionSafe(GBufferReader br)
	{
		string hashID = br.ReadString();
		string hashName = br.ReadString();
		int fieldEnd = br.ReadInt32();
		if (ReadField.ContainsKey(hashID)) ReadField[hashID](br, this);
		else
		{
			// The message names the field by its HashName, since the HashID alone does not
			// identify it to a reader.
			Error.AddError("DeserializeBinVersionSafe: HashID clLogObjectLinked." + hashName + " not found. Try load by hashName...", "");
			if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashName clLogObjectLinked." + hashName + " not found. Goto next field.", "");
				br.Position = fieldEnd;
			}
		}
	}
	private delegate void DReadclLogObjectLinkedField(LogicEngine.GBufferReader br, LogicEngine.clLogObjectLinked obj);
	/// <summary>
	/// One table shared by all instances and filled once by the static constructor. Both keys of a
	/// field map to the same handler.
	/// </summary>
	private static Dictionary<string, DReadclLogObjectLinkedField> ReadField = new Dictionary<string, DReadclLogObjectLinkedField>(); // static
	/// <summary>
	/// The chained assignments register each handler under the name-and-type key and under the
	/// numeric HashID that SerializeBinVersionSafe writes. Each handler mirrors that method's field
	/// body and reads nested objects in their version-safe form.
	/// </summary>
	static clLogObjectLinked() // static constructor
	{
		// EventBlocks
		ReadField[Utils.GetHash("EventBlocks", "List<clLogBlock>")] = ReadField[Utils.GetHash(3392796192731368895L, 5893970538333971557L)] = (GBufferReader br, clLogObjectLinked obj) =>
		{
			int type = 0;
			int countItem = 0;
			countItem = br.ReadInt32();
			if (countItem == -1) obj.EventBlocks = null;
			else
			{
				obj.EventBlocks = new List<clLogBlock>();
				for (int i = 0; i < countItem; i++)
				{
					type = br.ReadInt32();
					if (type == -1) obj.EventBlocks.Add((clLogBlock)null);
					else
					if (type == -2)
					{
						long id = br.ReadInt64();
						if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))obj.EventBlocks.Add((clLogBlock)ClassCreator.StaticObjects[id]); // static
						else obj.EventBlocks.Add((clLogBlock)null);
					}
					else
					{
						bool old = br.ContainReadObject(type);
						if (old) obj.EventBlocks.Add((clLogBlock)br.GetReadObject(type));
						else
						{
							clLogBlock newObj = ClassCreator.Create(br.ReadString()) as clLogBlock;
							if (newObj != null)
							{
								br.AddToReadObject(type, newObj);
								// The bool result is not checked. A nested object whose read fails
								// logs its error, keeps whatever it read, and is still added to
								// the list.
								newObj.DeserializeBinVersionSafe(br);
							}
							obj.EventBlocks.Add(newObj);
						}
					}
				}
			}
		};
		// Obj
		ReadField[Utils.GetHash("Obj", "BaseObject")] = ReadField[Utils.GetHash(4179900740334237546L, 3279256004817334119L)] = (GBufferReader br, clLogObjectLinked obj) =>
		{
			int type = 0;
			type = br.ReadInt32();
			if (type == -1) obj.Obj = null;
			else
			if (type == -2)
			{
				long id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))obj.Obj = (BaseObject)ClassCreator.StaticObjects[id]; // static
				else obj.Obj = null;
			}
			else
			{
				bool old = br.ContainReadObject(type);
				if (old) obj.Obj = (BaseObject)br.GetReadObject(type);
				else
				{
					obj.Obj = ClassCreator.Create(br.ReadString()) as BaseObject;
					if (obj.Obj != null)
					{
						br.AddToReadObject(type, obj.Obj);
						obj.Obj.DeserializeBinVersionSafe(br);
					}
				}
			}
		};
		// Value
		ReadField[Utils.GetHash("Value", "int")] = ReadField[Utils.GetHash(8488077274640534975L, 1L)] = (GBufferReader br, clLogObjectLinked obj) =>
		{
			obj.Value = br.ReadInt32();
		};
		// LogID
		ReadField[Utils.GetHash("LogID", "long")] = ReadField[Utils.GetHash(5124422106784058935L, 8L)] = (GBufferReader br, clLogObjectLinked obj) =>
		{
			obj.LogID = br.ReadInt64();
		};
		// Gender
		ReadField[Utils.GetHash("Gender", "clGender")] = ReadField[Utils.GetHash(5667409354924776462L, 8179155949651958877L)] = (GBufferReader br, clLogObjectLinked obj) =>
		{
			int type = 0;
			type = br.ReadInt32();
			if (type == -1) obj.Gender = null;
			else
			if (type == -2)
			{
				long id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))obj.Gender = (clGender)ClassCreator.StaticObjects[id]; // static
				else obj.Gender = null;
			}
			else
			{
				bool old = br.ContainReadObject(type);
				if (old) obj.Gender = (clGender)br.GetReadObject(type);
				else
				{
					obj.Gender = ClassCreator.Create(br.ReadString()) as clGender;
					if (obj.Gender != null)
					{
						br.AddToReadObject(type, obj.Gender);
						obj.Gender.DeserializeBinVersionSafe(br);
					}
				}
			}
		};
		// NotStackable
		ReadField[Utils.GetHash("NotStackable", "bool")] = ReadField[Utils.GetHash(3244391230360408675L, 3L)] = (GBufferReader br, clLogObjectLinked obj) =>
		{
			obj.NotStackable = br.ReadBool();
		};
		// ID
		ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = (GBufferReader br, clLogObjectLinked obj) =>
		{
			obj.ID = br.ReadInt64();
		};
		// AbItems
		ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = (GBufferReader br, clLogObjectLinked obj) =>
		{
			int type = 0;
			int countItem = 0;
			countItem = br.ReadInt32();
			if (countItem == -1) obj.AbItems = null;
			else
			{
				obj.AbItems = new List<clAbilityItem>();
				for (int i = 0; i < countItem; i++)
				{
					type = br.ReadInt32();
					if (type == -1) obj.AbItems.Add((clAbilityItem)null);
					else
					if (type == -2)
					{
						long id = br.ReadInt64();
						if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[id]); // static
						else obj.AbItems.Add((clAbilityItem)null);
					}
					else
					{
						bool old = br.ContainReadObject(type);
						if (old) obj.AbItems.Add((clAbilityItem)br.GetReadObject(type));
						else
						{
							clAbilityItem newObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
							if (newObj != null)
							{
								br.AddToReadObject(type, newObj);
								newObj.DeserializeBinVersionSafe(br);
							}
							obj.AbItems.Add(newObj);
						}
					}
				}
			}
		};
	}

	/// <summary>
	/// The base always receives false here, whatever goInDeep was passed. GetAbilityFieldList below
	/// passes goInDeep through.
	/// </summary>
	public override void GetFieldList(List<object> list, bool goInDeep = false) // ISerializeBin
	{
		base.GetFieldList(list, false);
	}
	public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
	{
		base.GetAbilityFieldList(list, goInDeep);
	}

   /// <summary>
   /// The hook lets outside code see every entry built this way, including the ones made by
   /// DeserializeObject, DeserializeObjectVersionSafe and Deserialize(string, ...).
   /// </summary>
   public clLogObjectLinked() 
   {
      if(OnObjectCreated != null) OnObjectCreated(this); 
   }

	~clLogObjectLinked()
	{
		// destructor
	}

   /// <summary>
   /// A static hook shared by all instances. It is raised only from the parameterless constructor.
   /// </summary>
   public static Action<clLogObjectLinked> OnObjectCreated;
}
// Full Class: LogEngine.clLogObjectLinked deserializebinvsfns
public partial class clLogObjectLinked 
{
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
	/// Skips the class name and reads the version-safe layout. The success flag from the reader
	/// overload is discarded, so a failed read is known only from the logged errors.
	/// </summary>
	public override void DeserializeBinVersionSafe(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data, 0))
		{
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
	}
	public override void DeserializeBinVersionSafeZip(byte[] data)
	{
		byte[] data1 = Utils.DecompressData(data);
		using (GBufferReader br = new GBufferReader(data1, 0))
		{
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
	}
	/// <summary>
	/// Like DeserializeObject but for the tagged layout. It always returns a new clLogObjectLinked,
	/// even when some fields failed to read.
	/// </summary>
	public static clLogObjectLinked DeserializeObjectVersionSafe(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data, 0))
		{
			br.ReadString();
			return DeserializeObjectVersionSafe(br);
		}
	}
	public static clLogObjectLinked DeserializeObjectVersionSafe(GBufferReader br)
	{
		clLogObjectLinked newObj = new clLogObjectLinked();
		newObj.DeserializeBinVersionSafe(br);
		return newObj;
	}
}
// Full Class: LogEngine.clLogObjectLinked calcmaxsize
public partial class clLogObjectLinked 
{
	/// <summary>
	/// Counts the items Save will write, so a progress bar's maximum matches the real work. It
	/// counts one for the header and one for the end item, two per list header and Count, one per
	/// list element unless that element is a first-seen, non-static object that counts its own
	/// items, one per list end, and one per scalar only when Save writes it. For example, two
	/// static blocks, Value 5 and every other field zero, false or null give 1+2+2+1+1+1 = 8.
	/// </summary>
	public override void CalcMaxSize(ProgressCalc pc)
	{
		pc.MaxValue++;
		if (EventBlocks != null)
		{
			pc.IncMax(1);
			pc.IncMax(1);
			for (long i = 0; i < EventBlocks.Count; i++)
			{
				if (EventBlocks[(int)i] != null)
				{
					if (EventBlocks[(int)i].clLogBlock_ObjectID != 0)
					{
						pc.IncMax(1);
					}
					else
					{
						// pc.ObjSet mirrors fs.ObjSet in Save, so an object reached twice is
						// counted in full once and as a single item afterwards.
						if (!pc.ObjSet.Contains(EventBlocks[(int)i].GetHashCode()))
						{
							pc.ObjSet.Add(EventBlocks[(int)i].GetHashCode());
							EventBlocks[(int)i].CalcMaxSize(pc);
						}
						else pc.IncMax(1);
					}
				}
				else pc.IncMax(1);
			}
			pc.IncMax(1);
		}
		if (Obj != null)
		{
			if (Obj.BaseObject_ObjectID != 0)
			{
				pc.IncMax(1);
			}
			else
			{
				if (!pc.ObjSet.Contains(Obj.GetHashCode()))
				{
					pc.ObjSet.Add(Obj.GetHashCode());
					Obj.CalcMaxSize(pc);
				}
				else pc.IncMax(1);
			}
		}
		if (Value != 0) pc.IncMax(1);
		if (LogID != 0) pc.IncMax(1);
		if (Gender != null)
		{
			if (Gender.clGender_ObjectID != 0)
			{
				pc.IncMax(1);
			}
			else
			{
				if (!pc.ObjSet.Contains(Gender.GetHashCode()))
				{
					pc.ObjSet.Add(Gender.GetHashCode());
					Gender.CalcMaxSize(pc);
				}
				else pc.IncMax(1);
			}
		}
		if (NotStackable) pc.IncMax(1);
		if (ID != 0) pc.IncMax(1);
		if (AbItems != null)
		{
			pc.IncMax(1);
			pc.IncMax(1);
			for (long i = 0; i < AbItems.Count; i++)
			{
				if (AbItems[(int)i] != null)
				{
					if (AbItems[(int)i].clAbilityItem_ObjectID != 0)
					{
						pc.IncMax(1);
					}
					else
					{
						if (!pc.ObjSet.Contains(AbItems[(int)i].GetHashCode()))
						{
							pc.ObjSet.Add(AbItems[(int)i].GetHashCode());
							AbItems[(int)i].CalcMaxSize(pc);
						}
						else pc.IncMax(1);
					}
				}
				else pc.IncMax(1);
			}
			pc.IncMax(1);
		}
		pc.MaxValue++;
	}
}
// Full Class: LogEngine.clLogObjectLinked save
public partial class clLogObjectLinked 
{
	/// <summary>
	/// If prg is given, its maximum is set first. The whole record stream is then built in memory
	/// and written in one call. SaveStr instead lets FileStringSaver write straight to fileName.
	/// </summary>
	public override void Save(string fileName, ProgressCalc prg = null)
	{
		if (prg != null)
			CalcMaxSize(prg);
		byte[] ret = null;
		using (FileStringSaver fss = new FileStringSaver(prg))
		{
			// The hash is GetHashCode as an unsigned decimal, so a negative code still gives a
			// digit string. For example, -1 becomes "4294967295".
			Save(fss, "clLogObjectLinked", "3215A18FA70D08A5", ((uint)GetHashCode()).ToString(), "");
			ret = fss.ToArray();
		}
		System.IO.File.WriteAllBytes(fileName, ret);
	}
	public override void SaveStr(string fileName, ProgressCalc prg = null)
	{
		if (prg != null)
			CalcMaxSize(prg);
		using (FileStringSaver fss = new FileStringSaver(fileName, prg))
		{
			Save(fss, "clLogObjectLinked", "3215A18FA70D08A5", ((uint)GetHashCode()).ToString(), "");
		}
	}
	/// <summary>
	/// Record layout: an 'O' header, the fields, then an 'E' with the same name and objID. The
	/// header carries the class information only when objID is not empty; list elements pass "" and
	/// so get a plain header. A list is written as an 'O', a 'P' Count, one entry per element and
	/// an 'E'. An element is a 'P' with its StaticID, a nested Save the first time it is seen, a
	/// 'P' with only its hash afterwards, or a 'P' with Value "null".
	/// </summary>
	public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
	{
		if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "3215A18FA70D08A5", FieldID = objID, KeyValue = key, Hash = objHash });
		else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
		if (EventBlocks != null)
		{
			fs.Write(new FSItem('O') { Name = "EventBlocks", FieldID = "2F15A229570D0DBF", ListType = "List", FieldType = "Class", ClassID = "51CB96FA1E03A465", Hash = ((uint)EventBlocks.GetHashCode()).ToString() });
			fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = EventBlocks.Count.ToString() });
			for (int i2 = 0; i2 < EventBlocks.Count; i2++)
			{
				if (EventBlocks[i2] != null)
				{
					if (EventBlocks[i2].clLogBlock_ObjectID != 0)
					{
						fs.Write(new FSItem('P') { Name = "EventBlocks[" + i2 + "]", StaticID = EventBlocks[i2].clLogBlock_ObjectID.ToString() });
					}
					else
					{
						if (!fs.ObjSet.Contains(EventBlocks[i2].GetHashCode()))
						{
							// The hash is recorded before the nested Save, so a reference back to
							// this block from inside it writes only a hash item.
							fs.ObjSet.Add(EventBlocks[i2].GetHashCode());
							EventBlocks[i2].Save(fs, "EventBlocks[" + i2 + "]", "", ((uint)EventBlocks[i2].GetHashCode()).ToString(), "");
						}
						else
						{
							fs.Write(new FSItem('P') { Name = "EventBlocks[" + i2 + "]", Hash = ((uint)EventBlocks[i2].GetHashCode()).ToString() });
						}
					}
				}
				else
				{
					fs.Write(new FSItem('P') { Name = "EventBlocks[" + i2 + "]", Value = "null" });
				}
			}
			fs.Write(new FSItem('E') { Name = "EventBlocks", FieldID = "2F15A229570D0DBF" });
		}
		if (Obj != null)
		{
			if (Obj.Static_ObjectID != 0)
			{
				fs.Write(new FSItem('P') { Name = "Obj", ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "3A01FD93C803B76A", StaticID = Obj.Static_ObjectID.ToString() });
			}
			else
			{
				if (!fs.ObjSet.Contains(Obj.GetHashCode()))
				{
					fs.ObjSet.Add(Obj.GetHashCode());
					Obj.Save(fs, "Obj", "3A01FD93C803B76A", ((uint)Obj.GetHashCode()).ToString(), "");
				}
				else
				{
					fs.Write(new FSItem('P') { Name = "Obj", Hash = ((uint)Obj.GetHashCode()).ToString(), ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "3A01FD93C803B76A" });
				}
			}
		}
		// Zero and false scalars are not written. On Load the field then keeps whatever value it
		// already had.
		if (Value != 0) fs.Write(new FSItem('P') { Name = "Value", FieldType = "Int", FieldID = "75CBB54F3D03CDBF", Value = Value.ToString() });
		if (LogID != 0) fs.Write(new FSItem('P') { Name = "LogID", FieldType = "Long", FieldID = "471D9AC17A05CE37", Value = LogID.ToString() });
		if (Gender != null)
		{
			if (Gender.clGender_ObjectID != 0)
			{
				fs.Write(new FSItem('P') { Name = "Gender", ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "4EA6AEC7F5045C0E", StaticID = Gender.clGender_ObjectID.ToString() });
			}
			else
			{
				if (!fs.ObjSet.Contains(Gender.GetHashCode()))
				{
					fs.ObjSet.Add(Gender.GetHashCode());
					Gender.Save(fs, "Gender", "4EA6AEC7F5045C0E", ((uint)Gender.GetHashCode()).ToString(), "");
				}
				else
				{
					fs.Write(new FSItem('P') { Name = "Gender", Hash = ((uint)Gender.GetHashCode()).ToString(), ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "4EA6AEC7F5045C0E" });
				}
			}
		}
		if (NotStackable) fs.Write(new FSItem('P') { Name = "NotStackable", FieldType = "Bool", FieldID = "2D0664A26E065263", Value = NotStackable.ToString() });
		if (ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
		if (AbItems != null)
		{
			fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
			fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
			for (int i2 = 0; i2 < AbItems.Count; i2++)
			{
				if (AbItems[i2] != null)
				{
					if (AbItems[i2].clAbilityItem_ObjectID != 0)
					{
						fs.Write(new FSItem('P') { Name = "AbItems[" + i2 + "]", StaticID = AbItems[i2].clAbilityItem_ObjectID.ToString() });
					}
					else
					{
						if (!fs.ObjSet.Contains(AbItems[i2].GetHashCode()))
						{
							fs.ObjSet.Add(AbItems[i2].GetHashCode());
							AbItems[i2].Save(fs, "AbItems[" + i2 + "]", "", ((uint)AbItems[i2].GetHashCode()).ToString(), "");
						}
						else
						{
							fs.Write(new FSItem('P') { Name = "AbItems[" + i2 + "]", Hash = ((uint)AbItems[i2].GetHashCode()).ToString() });
						}
					}
				}
				else
				{
					fs.Write(new FSItem('P') { Name = "AbItems[" + i2 + "]", Value = "null" });
				}
			}
			fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
		}
		fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
	}
}
// Full Class: LogEngine.clLogObjectLinked load
public partial class clLogObjectLinked 
{
	/// <summary>
	/// A missing file leaves the object unchanged. The caller of Load(FileStringLoader) must
	/// already have read the object's own 'O' header.
	/// </summary>
	public override void Load(string fileName, ProgressCalc prg = null)
	{
		if (File.Exists(fileName))
		{
			byte[] data = File.ReadAllBytes(fileName);
			using (FileStringLoader fss = new FileStringLoader(data, prg))
			{
				Load(fss);
			}
		}
	}
	public override void LoadStr(string fileName, ProgressCalc prg = null)
	{
		if (File.Exists(fileName))
		{
			using (FileStringLoader fss = new FileStringLoader(fileName, prg))
			{
				Load(fss);
			}
		}
	}
	/// <summary>
	/// Reads items up to this object's end item and picks each field by FieldID. An item whose
	/// FieldID matches no case is consumed and ignored.
	/// </summary>
	public override void Load(FileStringLoader sr)
	{
		while (!sr.EndFile)
		{
			FSItem si = sr.Read();
			// Nested objects and lists consume their own end items, so the next 'E' seen here is
			// this object's own end.
			if (si.Mode == 'E') return;
			switch (si.FieldID)
			{
				case "2F15A229570D0DBF": // EventBlocks
					FSItem isl = si;
					// If the list metadata does not match, nothing is read into the list and the
					// code below skips ahead to the list's own end item.
					if (isl.ListType == "List" && isl.FieldType == "Class" && isl.ClassID == "51CB96FA1E03A465")
					{
						// The item after the list header is Count. If its value cannot be parsed,
						// count stays 0 and the list comes out empty.
						isl = sr.Read();
						int count;
						int.TryParse(isl.Value, out count);
						// The list is pre-filled with nulls so elements can be set by index. A
						// slot that is never filled stays null: with count 3 and the list's end
						// item arriving after two elements, the loop breaks and the third slot
						// stays null.
						EventBlocks = new List<clLogBlock>(new clLogBlock[count]);
						for (int i = 0; i < count; i++)
						{
							isl = sr.Read();
							if (isl.Mode == 'E' && isl.FieldID == "2F15A229570D0DBF") break;
							long staticID = 0;
							uint idHash = 0;
							clLogBlock val = null;
							// An element is resolved in this order: a registered static ID gives
							// the shared object; a hash this loader has already seen gives that
							// instance; an 'O' item gives a new block loaded from the stream. A
							// 'P' item that matches none of these, such as one with Value "null",
							// gives null.
							if (!string.IsNullOrEmpty(isl.StaticID) && isl.StaticID != "0") long.TryParse(isl.StaticID, out staticID);
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) val = (clLogBlock)ClassCreator.StaticObjects[staticID];
							else
							{
								if (!string.IsNullOrEmpty(isl.Hash) && isl.Hash != "0") uint.TryParse(isl.Hash, out idHash);
								if (idHash != 0 && sr.Exists(idHash)) val = (clLogBlock)sr.Objects[idHash];
								else
								{
									if (isl.Mode != 'P')
									{
										val = new clLogBlock();
										// The new block is registered under its hash before Load,
										// so later hash-only items, including ones inside its own
										// body, resolve to it.
										if (idHash != 0) sr.Objects[idHash] = val; // !!!
										val.Load(sr);
									}
								}
							}
							EventBlocks[i] = val;
						}
					}
					// After the loop the last item read is an element or the Count, unless the
					// loop broke on the end item, so the code reads forward until it reaches the
					// list's end item.
					if (isl.Mode != 'E' || isl.FieldID != "2F15A229570D0DBF")
					{
						do isl = sr.Read();
						while ((isl.Mode != 'E' || isl.FieldID != "2F15A229570D0DBF") && !sr.EndFile);
					}
					break;
				case "3A01FD93C803B76A": // Obj
					FSItem ism = si;
					if (si.FieldType == "Class" && si.ClassID == "2D8241F64EB42F67")
					{
						if (ism.Mode == 'E' && ism.FieldID == "3A01FD93C803B76A") continue;
						long staticID = 0;
						uint idHash = 0;
						BaseObject val = null;
						if (!string.IsNullOrEmpty(ism.StaticID) && ism.StaticID != "0") long.TryParse(ism.StaticID, out staticID);
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) val = (BaseObject)ClassCreator.StaticObjects[staticID];
						else
						{
							if (!string.IsNullOrEmpty(ism.Hash) && ism.Hash != "0") uint.TryParse(ism.Hash, out idHash);
							if (idHash != 0 && sr.Exists(idHash)) val = (BaseObject)sr.Objects[idHash];
							else
							{
								// A 'P' item carries only a static ID or a hash. Only an 'O' item
								// has a body that follows in the stream.
								if (ism.Mode != 'P')
								{
									val = new BaseObject();
									if (idHash != 0) sr.Objects[idHash] = val; // !!!
									val.Load(sr);
								}
							}
						}
						// Obj is assigned even when nothing resolved, so an unresolved reference
						// clears it to null.
						Obj = val;
					}
					else if (ism.Mode != 'E' || ism.FieldID != "3A01FD93C803B76A")
					{
						do ism = sr.Read();
						while ((ism.Mode != 'E' || ism.FieldID != "3A01FD93C803B76A") && !sr.EndFile);
					}
					break;
				case "75CBB54F3D03CDBF": // Value
					FSItem isn = si;
					if (si.FieldType == "Int")
					{
						if (isn.Mode == 'E' && isn.FieldID == "75CBB54F3D03CDBF")
						{
							continue;
						}
						// AsInt converts the item's value text. Here the type check on FieldType
						// "Int" has already passed.
						Value = isn.AsInt();
					}
					else if (isn.Mode != 'E' || isn.FieldID != "75CBB54F3D03CDBF")
					{
						do isn = sr.Read();
						while ((isn.Mode != 'E' || isn.FieldID != "75CBB54F3D03CDBF") && !sr.EndFile);
					}
					break;
				case "471D9AC17A05CE37": // LogID
					FSItem iso = si;
					if (si.FieldType == "Long")
					{
						if (iso.Mode == 'E' && iso.FieldID == "471D9AC17A05CE37")
						{
							continue;
						}
						LogID = iso.AsLong();
					}
					else if (iso.Mode != 'E' || iso.FieldID != "471D9AC17A05CE37")
					{
						do iso = sr.Read();
						while ((iso.Mode != 'E' || iso.FieldID != "471D9AC17A05CE37") && !sr.EndFile);
					}
					break;
				case "4EA6AEC7F5045C0E": // Gender
					FSItem isp = si;
					if (si.FieldType == "Class" && si.ClassID == "718233004D871C5D")
					{
						if (isp.Mode == 'E' && isp.FieldID == "4EA6AEC7F5045C0E") continue;
						long staticID = 0;
						uint idHash = 0;
						clGender val = null;
						if (!string.IsNullOrEmpty(isp.StaticID) && isp.StaticID != "0") long.TryParse(isp.StaticID, out staticID);
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) val = (clGender)ClassCreator.StaticObjects[staticID];
						else
						{
							if (!string.IsNullOrEmpty(isp.Hash) && isp.Hash != "0") uint.TryParse(isp.Hash, out idHash);
							if (idHash != 0 && sr.Exists(idHash)) val = (clGender)sr.Objects[idHash];
							else
							{
								if (isp.Mode != 'P')
								{
									val = new clGender();
									if (idHash != 0) sr.Objects[idHash] = val; // !!!
									val.Load(sr);
								}
							}
						}
						Gender = val;
					}
					else if (isp.Mode != 'E' || isp.FieldID != "4EA6AEC7F5045C0E")
					{
						// A field whose type does not match is skipped by reading forward to an
						// end item carrying this FieldID, or to the end of the file.
						do isp = sr.Read();
						while ((isp.Mode != 'E' || isp.FieldID != "4EA6AEC7F5045C0E") && !sr.EndFile);
					}
					break;
				case "2D0664A26E065263": // NotStackable
					FSItem isq = si;
					if (si.FieldType == "Bool")
					{
						if (isq.Mode == 'E' && isq.FieldID == "2D0664A26E065263")
						{
							continue;
						}
						NotStackable = isq.AsBool();
					}
					else if (isq.Mode != 'E' || isq.FieldID != "2D0664A26E065263")
					{
						do isq = sr.Read();
						while ((isq.Mode != 'E' || isq.FieldID != "2D0664A26E065263") && !sr.EndFile);
					}
					break;
				case "31826FA7165422C5": // ID
					FSItem isr = si;
					if (si.FieldType == "Long")
					{
						if (isr.Mode == 'E' && isr.FieldID == "31826FA7165422C5")
						{
							continue;
						}
						ID = isr.AsLong();
					}
					else if (isr.Mode != 'E' || isr.FieldID != "31826FA7165422C5")
					{
						do isr = sr.Read();
						while ((isr.Mode != 'E' || isr.FieldID != "31826FA7165422C5") && !sr.EndFile);
					}
					break;
				case "1759FEC925AAF072": // AbItems
					FSItem iss = si;
					if (iss.ListType == "List" && iss.FieldType == "Class" && iss.ClassID == "3B59FE6DC544EA69")
					{
						iss = sr.Read();
						int count;
						int.TryParse(iss.Value, out count);
						// Same scheme as EventBlocks: the list is pre-filled with nulls and each
						// slot is resolved by static ID, then by hash, then from a nested 'O'
						// body.
						AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
						for (int i = 0; i < count; i++)
						{
							iss = sr.Read();
							if (iss.Mode == 'E' && iss.FieldID == "1759FEC925AAF072") break;
							long staticID = 0;
							uint idHash = 0;
							clAbilityItem val = null;
							if (!string.IsNullOrEmpty(iss.StaticID) && iss.StaticID != "0") long.TryParse(iss.StaticID, out staticID);
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) val = (clAbilityItem)ClassCreator.StaticObjects[staticID];
							else
							{
								if (!string.IsNullOrEmpty(iss.Hash) && iss.Hash != "0") uint.TryParse(iss.Hash, out idHash);
								if (idHash != 0 && sr.Exists(idHash)) val = (clAbilityItem)sr.Objects[idHash];
								else
								{
									if (iss.Mode != 'P')
									{
										val = new clAbilityItem();
										if (idHash != 0) sr.Objects[idHash] = val; // !!!
										val.Load(sr);
									}
								}
							}
							AbItems[i] = val;
						}
					}
					if (iss.Mode != 'E' || iss.FieldID != "1759FEC925AAF072")
					{
						do iss = sr.Read();
						while ((iss.Mode != 'E' || iss.FieldID != "1759FEC925AAF072") && !sr.EndFile);
					}
					break;
			}
		}
	}
}
// Full Class: LogEngine.clLogObjectLinked loadfrommod
public partial class clLogObjectLinked 
{
	/// <summary>
	/// RootObject.Free runs in finally, whether loading succeeds or throws. A record missing its
	/// clLogObjectLinked section or having no fields changes nothing.
	/// </summary>
	public override void LoadMod(string data)
	{
		using (GStringReader sr = new GStringReader(data))
		{
			if(sr.RootObject != null)
			{
				// Only the section named clLogObjectLinked is applied. Other sections in the text
				// are ignored.
				ReadItem src = sr.RootObject.ReadObject("clLogObjectLinked");
				try
				{
					if (src != null && src.Fields != null && src.Fields.Count > 0)
					{
						LoadMod(src);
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
	/// LoadMod merges onto the current state. List entries are matched to existing items by static
	/// ID and updated in place. Entries without a nonzero StaticObjectID are ignored. Scalars
	/// change only when present in the mod. Both lists must be non-null whenever the mod lists
	/// items.
	/// </summary>
	public override void LoadMod(ReadItem sr)
	{
		if (sr == null) return;
		long staticID = 0;
		ReadItem rootObj = null;
		ReadItem objLoaded2329 = null;
		// Each child of the EventBlocks section is one mod entry. It is matched to a current block
		// by its StaticObjectID, and the first block with that ID gets the entry's fields.
		objLoaded2329 = sr.ReadObject("EventBlocks");
		if (objLoaded2329 != null)
		{
			foreach (KeyValuePair<string, ReadItem> subItem in objLoaded2329.Fields)
			{
				staticID = 0;
				if (subItem.Value.Exists("StaticObjectID")) staticID = subItem.Value.ReadInt64("StaticObjectID");
				if (staticID != 0)
				{
					clLogBlock objSub = null;
					foreach (clLogBlock subObj in EventBlocks)
					{
						if (subObj != null && subObj.Static_ObjectID == staticID)
						{
							objSub = subObj;
							break;
						}
					}
					if (objSub != null)
					{
						objSub.LoadMod(subItem.Value);
					}
					else
					{
						if (sr.Exists("EventBlocks"))
						{
							objSub = new clLogBlock();
							// An entry that matches no current block becomes a new block. It is
							// modded first, then appended, then registered under its static ID in
							// both StaticObjects and AllStaticObjects, replacing any object
							// already stored under that ID there.
							objSub.LoadMod(subItem.Value);
							EventBlocks.Add(objSub);
							if (subItem.Value.Exists("StaticObjectID"))
							{
								objSub.clLogBlock_ObjectID = subItem.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[objSub.clLogBlock_ObjectID] = objSub;
								ClassCreator.AllStaticObjects[objSub.clLogBlock_ObjectID] = objSub;
							}
						}
					}
				}
			}
		}
		// Obj BaseObject
		if (sr.Exists("Obj"))
		{
			rootObj = sr.ReadObject("Obj");
			if (rootObj != null)
			{
				// With ValueID, Obj is re-pointed at the static object stored under that ID in
				// AllStaticObjects; a zero or unknown ID leaves Obj as it was. Without ValueID,
				// the mod's fields are applied to the current Obj in place, so Obj must not be
				// null.
				if (rootObj.Exists("ValueID"))
				{
					staticID = rootObj.ReadInt64("ValueID");
					if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Obj = (BaseObject)ClassCreator.AllStaticObjects[staticID];
				}
				else
				{
					Obj.LoadMod(rootObj);
				}
			}
		}
		// Value Integer
		if (sr.Exists("Value"))
		{
			// A scalar changes only when the mod names it. An absent name keeps the current value.
			Value = sr.ReadInt32("Value");
		}
		// LogID Long
		if (sr.Exists("LogID"))
		{
			LogID = sr.ReadInt64("LogID");
		}
		// Gender clGender
		if (sr.Exists("Gender"))
		{
			rootObj = sr.ReadObject("Gender");
			if (rootObj != null)
			{
				// Same rule as Obj: ValueID swaps the reference, and anything else edits the
				// current Gender in place.
				if (rootObj.Exists("ValueID"))
				{
					staticID = rootObj.ReadInt64("ValueID");
					if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Gender = (clGender)ClassCreator.AllStaticObjects[staticID];
				}
				else
				{
					Gender.LoadMod(rootObj);
				}
			}
		}
		// NotStackable Boolean
		if (sr.Exists("NotStackable"))
		{
			NotStackable = sr.ReadBoolean("NotStackable");
		}
		// ID Long
		if (sr.Exists("ID"))
		{
			ID = sr.ReadInt64("ID");
		}
		// AbItems clAbilityItem
		objLoaded2329 = sr.ReadObject("AbItems");
		if (objLoaded2329 != null)
		{
			foreach (KeyValuePair<string, ReadItem> subItem in objLoaded2329.Fields)
			{
				staticID = 0;
				if (subItem.Value.Exists("StaticObjectID")) staticID = subItem.Value.ReadInt64("StaticObjectID");
				if (staticID != 0)
				{
					clAbilityItem objSub = null;
					// The loop reads AbItems directly, so AbItems must be a list and not null once
					// the mod lists any item with a nonzero StaticObjectID.
					foreach (clAbilityItem subObj in AbItems)
					{
						if (subObj != null && subObj.Static_ObjectID == staticID)
						{
							objSub = subObj;
							break;
						}
					}
					if (objSub != null)
					{
						objSub.LoadMod(subItem.Value);
					}
					else
					{
						if (sr.Exists("AbItems"))
						{
							objSub = new clAbilityItem();
							objSub.LoadMod(subItem.Value);
							AbItems.Add(objSub);
							if (subItem.Value.Exists("StaticObjectID"))
							{
								objSub.clAbilityItem_ObjectID = subItem.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[objSub.clAbilityItem_ObjectID] = objSub;
								ClassCreator.AllStaticObjects[objSub.clAbilityItem_ObjectID] = objSub;
							}
						}
					}
				}
			}
		}
	}
}
// Full Class: LogEngine.clLogObjectLinked InitFromMod
public partial class clLogObjectLinked 
{
	public override void InitMod(string data)
	{
		using (GStringReader sr = new GStringReader(data))
		{
			if(sr.RootObject != null)
			{
				ReadItem src = sr.RootObject.ReadObject("clLogObjectLinked");
				try
				{
					if (src != null && src.Fields != null && src.Fields.Count > 0)
					{
						InitMod(src);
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
	/// A narrower pass than LoadMod. It edits only list items that already exist, matched by static
	/// ID, through their InitMod, and it re-points Obj and Gender by ValueID. It never adds items,
	/// never edits Obj or Gender in place, and never changes Value, LogID, NotStackable or ID.
	/// </summary>
	public override void InitMod(ReadItem sr)
	{
		if (sr == null) return;
		long staticID = 0;
		ReadItem rootObj = null;
		ReadItem objLoaded2329 = null;
		objLoaded2329 = sr.ReadObject("EventBlocks");
		if (objLoaded2329 != null)
		{
			foreach (KeyValuePair<string, ReadItem> subItem in objLoaded2329.Fields)
			{
				staticID = 0;
				if (subItem.Value.Exists("StaticObjectID")) staticID = subItem.Value.ReadInt64("StaticObjectID");
				if (staticID != 0)
				{
					clLogBlock objSub = null;
					foreach (clLogBlock subObj in EventBlocks)
					{
						if (subObj != null && subObj.Static_ObjectID == staticID)
						{
							objSub = subObj;
							break;
						}
					}
					if (objSub != null)
					{
						objSub.InitMod(subItem.Value);
					}
				}
			}
		}
		// Obj BaseObject
		if (sr.Exists("Obj"))
		{
			rootObj = sr.ReadObject("Obj");
			if (rootObj != null)
			{
				if (rootObj.Exists("ValueID"))
				{
					staticID = rootObj.ReadInt64("ValueID");
					// A zero or unknown ValueID leaves Obj unchanged.
					if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Obj = (BaseObject)ClassCreator.AllStaticObjects[staticID];
				}
			}
		}
		// Gender clGender
		if (sr.Exists("Gender"))
		{
			rootObj = sr.ReadObject("Gender");
			if (rootObj != null)
			{
				if (rootObj.Exists("ValueID"))
				{
					staticID = rootObj.ReadInt64("ValueID");
					if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Gender = (clGender)ClassCreator.AllStaticObjects[staticID];
				}
			}
		}
		// AbItems clAbilityItem
		objLoaded2329 = sr.ReadObject("AbItems");
		if (objLoaded2329 != null)
		{
			foreach (KeyValuePair<string, ReadItem> subItem in objLoaded2329.Fields)
			{
				staticID = 0;
				if (subItem.Value.Exists("StaticObjectID")) staticID = subItem.Value.ReadInt64("StaticObjectID");
				if (staticID != 0)
				{
					clAbilityItem objSub = null;
					foreach (clAbilityItem subObj in AbItems)
					{
						if (subObj != null && subObj.Static_ObjectID == staticID)
						{
							objSub = subObj;
							break;
						}
					}
					if (objSub != null)
					{
						objSub.InitMod(subItem.Value);
					}
				}
			}
		}
	}
}
// Full Class: LogEngine.clLogObjectLinked saveload
public partial class clLogObjectLinked 
{
	public override string Serialize(string tag_name)
	{
		if (tag_name == "") tag_name = "clLogObjectLinked";
		using (GStringWriter sw = new GStringWriter())
		{
			Serialize(sw, tag_name);
			return sw.ToString();
		}
	}
	/// <summary>
	/// Text layout: an object tag, the ClassID constant that Deserialize(string, ...) and
	/// CreateSaved check, then the fields. A reference is written as "Name.ObjectID" when it is
	/// static, or as "Name.Hash" followed by the nested object the first time it is written. Unlike
	/// Save, the scalars are written even when they are zero.
	/// </summary>
	public override void Serialize(GStringWriter sw, string tag_name)
	{
		if (tag_name == "") tag_name = "clLogObjectLinked";
		if (sw == null) sw = new GStringWriter();
		sw.WriteObject(tag_name);
		sw.WriteField("ClassID", (long)3608968314762365093L);
		if (EventBlocks != null)
		{
			sw.WriteObject("EventBlocks");
			sw.WriteField("Count", EventBlocks.Count);
			// A null element writes nothing but still counts in Count. Deserialize then leaves
			// that slot null, so [A, null, B] comes back as [A, null, B].
			for (int i = 0; i < EventBlocks.Count; i++)
			{
				if (EventBlocks[i] != null)
				{
					if (EventBlocks[i].clLogBlock_ObjectID != 0)
					{
						sw.WriteField("EventBlocks[" + i + "].ObjectID", EventBlocks[i].clLogBlock_ObjectID);
					}
					else
					{
						// Every occurrence carries its hash. The nested object itself is written
						// only the first time this writer sees the hash.
						sw.WriteField("EventBlocks[" + i + "].Hash", EventBlocks[i].GetHashCode());
						if (!sw.ObjSet.Contains(EventBlocks[i].GetHashCode()))
						{
							EventBlocks[i].Serialize(sw, "EventBlocks[" + i + "]");
							sw.ObjSet.Add(EventBlocks[i].GetHashCode());
						}
					}
				}
			}
			sw.WriteEndObject("EventBlocks");
		}
		if (Obj != null)
		{
			if (Obj.Static_ObjectID != 0)
			{
				sw.WriteField("Obj.ObjectID", Obj.Static_ObjectID);
			}
			else
			{
				sw.WriteField("Obj.Hash", Obj.GetHashCode());
				if (!sw.ObjSet.Contains(Obj.GetHashCode()))
				{
					Obj.Serialize(sw, "Obj");
					sw.ObjSet.Add(Obj.GetHashCode());
				}
			}
		}
		sw.WriteField("Value", Value);
		sw.WriteField("LogID", LogID);
		if (Gender != null)
		{
			if (Gender.clGender_ObjectID != 0)
			{
				sw.WriteField("Gender.ObjectID", Gender.clGender_ObjectID);
			}
			else
			{
				sw.WriteField("Gender.Hash", Gender.GetHashCode());
				if (!sw.ObjSet.Contains(Gender.GetHashCode()))
				{
					Gender.Serialize(sw, "Gender");
					sw.ObjSet.Add(Gender.GetHashCode());
				}
			}
		}
		sw.WriteField("NotStackable", NotStackable, false);
		sw.WriteField("ID", ID);
		if (AbItems != null)
		{
			sw.WriteObject("AbItems");
			sw.WriteField("Count", AbItems.Count);
			for (int i = 0; i < AbItems.Count; i++)
			{
				if (AbItems[i] != null)
				{
					if (AbItems[i].clAbilityItem_ObjectID != 0)
					{
						sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
					}
					else
					{
						sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
						if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
						{
							AbItems[i].Serialize(sw, "AbItems[" + i + "]");
							sw.ObjSet.Add(AbItems[i].GetHashCode());
						}
					}
				}
			}
			sw.WriteEndObject("AbItems");
		}
		sw.WriteEndObject(tag_name);
	}
	/// <summary>
	/// Returns null when there is no root or the tagged section has no fields. When the section's
	/// ClassID differs from this class's constant, it returns a new object that keeps its defaults,
	/// because Deserialize is not called.
	/// </summary>
	public static clLogObjectLinked Deserialize(string data, string tag_name, bool isStatic = false)
	{
		if (tag_name == "") tag_name = "clLogObjectLinked";
		using (GStringReader sr = new GStringReader(data))
		{
			if(sr.RootObject != null)
			{
				ReadItem src = sr.RootObject.ReadObject(tag_name);
				try
				{
					if (src != null && src.Fields != null && src.Fields.Count > 0)
					{
						clLogObjectLinked newObj = new clLogObjectLinked();
						long classTag = src.ReadInt64("ClassID");
						if (classTag == 3608968314762365093L) newObj.Deserialize(src, isStatic);
						return newObj;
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
	/// The class a text entry was written from, by its ClassID: clLogObjectMerged, clLogSkill
	/// (which writes 0) or clLogObjectLinked.
	/// </summary>
	public static clLogObjectLinked CreateSaved(ReadItem sr)
	{
		// A null reader falls through to the plain clLogObjectLinked case.
		long classTag = sr == null ? 3608968314762365093L : sr.ReadInt64("ClassID");
		return classTag == 3417277552036020662L ? new clLogObjectMerged() : classTag == 0 ? new clLogSkill() : new clLogObjectLinked();
	}
	/// <summary>
	/// The class a record entry was written from, by the ClassID on its 'O' item: clLogObjectMerged,
	/// clLogSkill or, with none, clLogObjectLinked.
	/// </summary>
	public static clLogObjectLinked CreateSaved(FSItem item)
	{
		return item.ClassID == "2F6C9BD3FC0601B6" ? new clLogObjectMerged() : item.ClassID == "1E143F2E5E046351" ? new clLogSkill() : new clLogObjectLinked();
	}
	/// <summary>
	/// References are reset first: both lists become empty and not null, and Obj and Gender become
	/// null. This happens even when sr is null or when sr has no entry for a list. Scalars are read
	/// only when sr is present.
	/// </summary>
	public override void Deserialize(ReadItem sr, bool isStatic = false)
	{
		EventBlocks = new List<clLogBlock>();
		Obj = null;
		Gender = null;
		AbItems = new List<clAbilityItem>();
		if (sr != null)
		{
			int id2;
			long staticID = 0;
			ReadItem rootObj = null;
			int count;
			// Registers this entry as a static object only with isStatic and a nonzero ID that is
			// not already in use. When two entries share an ID, the first one keeps it.
			if (sr.Exists("StaticObjectID") & isStatic)
			{
				clLogObjectLinked_ObjectID = sr.ReadInt64("StaticObjectID");
				if (clLogObjectLinked_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clLogObjectLinked_ObjectID)) ClassCreator.AllStaticObjects[clLogObjectLinked_ObjectID] = this;
			}
			rootObj = sr.ReadObject("EventBlocks");
			if (rootObj != null)
			{
				count = rootObj.ReadInt32("Count");
				// The list is pre-filled with nulls. An index that has neither an ObjectID nor a
				// Hash entry, which is how Serialize writes a null element, stays null.
				EventBlocks = new List<clLogBlock>(new clLogBlock[count]);
				for (int i = 0; i < count; i++)
				{
					if (rootObj.Exists("EventBlocks[" + i + "].ObjectID"))
					{
						staticID = rootObj.ReadInt64("EventBlocks[" + i + "].ObjectID");
						// A static ID that is not registered leaves the slot null.
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) EventBlocks[i] = (clLogBlock)ClassCreator.StaticObjects[staticID];
					}
					else if (rootObj.Exists("EventBlocks[" + i + "]") || rootObj.Exists("EventBlocks[" + i + "].Hash"))
					{
						id2 = rootObj.ReadInt32("EventBlocks[" + i + "].Hash");
						// A hash already loaded by this reader reuses that instance. Otherwise a
						// new block is built from the nested entry and registered under its hash
						// only after its own fields are read.
						if (id2 != 0 && rootObj.StringReader.Exists(id2))
						{
							EventBlocks[i] = (clLogBlock)rootObj.StringReader.Objects[id2];
						}
						else
						{
							EventBlocks[i] = new clLogBlock();
							ReadItem objLoaded = rootObj.ReadObject("EventBlocks[" + i + "]");
							EventBlocks[i].Deserialize(objLoaded, isStatic);
							if (id2 != 0) rootObj.StringReader.Objects[id2] = EventBlocks[i];
						}
					}
				}
			}
			if (sr.Exists("Obj.ObjectID"))
			{
				staticID = sr.ReadInt64("Obj.ObjectID");
				// When both are present, ObjectID is used and Hash is ignored. An unknown static
				// ID leaves Obj null, as it was reset above.
				if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Obj = (BaseObject)ClassCreator.StaticObjects[staticID];
			}
			else if (sr.Exists("Obj") || sr.Exists("Obj.Hash"))
			{
				id2 = sr.ReadInt32("Obj.Hash");
				if (id2 != 0 && sr.StringReader.Exists(id2))
				{
					Obj = (BaseObject)sr.StringReader.Objects[id2];
				}
				else
				{
					Obj = new BaseObject();
					ReadItem objLoaded3 = sr.ReadObject("Obj");
					Obj.Deserialize(objLoaded3, isStatic);
					if (id2 != 0) sr.StringReader.Objects[id2] = Obj;
				}
			}
			// Value and LogID are always read, unlike Save and Load, which skip zeros.
			Value = sr.ReadInt32("Value");
			LogID = sr.ReadInt64("LogID");
			if (sr.Exists("Gender.ObjectID"))
			{
				staticID = sr.ReadInt64("Gender.ObjectID");
				if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Gender = (clGender)ClassCreator.StaticObjects[staticID];
			}
			else if (sr.Exists("Gender") || sr.Exists("Gender.Hash"))
			{
				// Same resolution as Obj: reuse by hash if already loaded, otherwise build a new
				// clGender from the nested entry and register it.
				id2 = sr.ReadInt32("Gender.Hash");
				if (id2 != 0 && sr.StringReader.Exists(id2))
				{
					Gender = (clGender)sr.StringReader.Objects[id2];
				}
				else
				{
					Gender = new clGender();
					ReadItem objLoaded6 = sr.ReadObject("Gender");
					Gender.Deserialize(objLoaded6, isStatic);
					if (id2 != 0) sr.StringReader.Objects[id2] = Gender;
				}
			}
			NotStackable = sr.ReadBoolean("NotStackable");
			ID = sr.ReadInt64("ID");
			rootObj = sr.ReadObject("AbItems");
			if (rootObj != null)
			{
				count = rootObj.ReadInt32("Count");
				// Filled by the same rules as EventBlocks: ObjectID first, then a hash already
				// seen, then a new clAbilityItem built from its nested entry.
				AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
				for (int i = 0; i < count; i++)
				{
					if (rootObj.Exists("AbItems[" + i + "].ObjectID"))
					{
						staticID = rootObj.ReadInt64("AbItems[" + i + "].ObjectID");
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[staticID];
					}
					else if (rootObj.Exists("AbItems[" + i + "]") || rootObj.Exists("AbItems[" + i + "].Hash"))
					{
						id2 = rootObj.ReadInt32("AbItems[" + i + "].Hash");
						if (id2 != 0 && rootObj.StringReader.Exists(id2))
						{
							AbItems[i] = (clAbilityItem)rootObj.StringReader.Objects[id2];
						}
						else
						{
							AbItems[i] = new clAbilityItem();
							ReadItem objLoaded12 = rootObj.ReadObject("AbItems[" + i + "]");
							AbItems[i].Deserialize(objLoaded12, isStatic);
							if (id2 != 0) rootObj.StringReader.Objects[id2] = AbItems[i];
						}
					}
				}
			}
		}
	}
}
}
