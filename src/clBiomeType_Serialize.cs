/*
 * Provides two binary encodings over GBufferWriter and GBufferReader, each with plain and
 * compressed variants. The plain encoding writes the class name and then every field in a fixed
 * order with no tags, so DeserializeBin must read the same fields in the same order. The
 * version-safe encoding writes a field count and then, for each field, an ID key, a name key and
 * the stream position where the field ends, so the reader can find the field in the static
 * ReadField table, fall back to the name key, or jump past a field it does not know. In both
 * encodings a list element is written as -1 for null, as -2 plus a static ID, or as a hash
 * followed by the element's own encoding on its first occurrence only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace LogicEngine
{
public partial class clBiomeType
{
	public override void SerializeToBinFile(string fileName)
	{
		// Writes the plain encoding uncompressed; DeserializeFromBinFile reads it back.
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

	public override void SerializeBin(GBufferWriter bw)
	{
		LogicEngine.clBiomeType obj = this;
		
		// DeserializeBin(byte[]) skips this class name, while readers of nested objects hand it to
		// ClassCreator.Create to pick the type.
		bw.Write("clBiomeType");
		bw.Write(obj.ID);
		{
			//Property AbItems, Type List<clAbilityItem>
			if (obj.AbItems == null) bw.Write(-1);
			else
			{
				// Count of a non-null list; the -1 above marks a null list, so the reader can tell
				// null from empty (Count 0).
				bw.Write(obj.AbItems.Count);
				for(int i=0; i<obj.AbItems.Count; i++)
				{
					// Per element: -1 for null, -2 followed by the Static_ObjectID, otherwise the
					// element's HashID. The full element follows only the first time that hash
					// goes through this writer; later occurrences are the hash alone, and the
					// reader hands back the instance it already built.
					if (obj.AbItems[i] == null) bw.Write(-1);
					else if (obj.AbItems[i].Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(obj.AbItems[i].Static_ObjectID);
						}
					else
					{
						int obj_hash = obj.AbItems[i].HashID;
						bw.Write(obj_hash);
						if (bw.ContainSavedObject(obj_hash) == false)
						{
							// Marked before recursing, so a reference back to this element from
							// inside its own data is written as a hash only.
							bw.AddToSaveObject(obj_hash);
							obj.AbItems[i].SerializeBin(bw);
						}
					}
				}
			}
		}
		// Fixed order with no tags: DeserializeBin reads these in exactly this sequence, so any
		// field added, removed or moved here must change there in the same way.
		bw.Write(obj.Name_TagID);
		bw.Write(obj.Text_TagID);
		bw.Write(obj.Priority);
		bw.Write(obj.EmpireGen);
		bw.Write(obj.WildGen);
		bw.Write(obj.DistortedGen);
		bw.Write(obj.MoveCost);
		bw.Write(obj.GatherRadius);
		bw.Write(obj.ScoutingBonus);
		bw.Write(obj.HideLevel);
		bw.Write(obj.Unique);
		{
			//Property PredictableEvents, Type List<clAbilityItem>
			if (obj.PredictableEvents == null) bw.Write(-1);
			else
			{
				// Same list encoding as AbItems.
				bw.Write(obj.PredictableEvents.Count);
				for(int i=0; i<obj.PredictableEvents.Count; i++)
				{
					if (obj.PredictableEvents[i] == null) bw.Write(-1);
					else if (obj.PredictableEvents[i].Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(obj.PredictableEvents[i].Static_ObjectID);
						}
					else
					{
						// HashID, not GetHashCode, is the key here, and the reader registers
						// elements under the same int.
						int obj_hash = obj.PredictableEvents[i].HashID;
						bw.Write(obj_hash);
						if (bw.ContainSavedObject(obj_hash) == false)
						{
							bw.AddToSaveObject(obj_hash);
							obj.PredictableEvents[i].SerializeBin(bw);
						}
					}
				}
			}
		}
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
	/// Version-safe encoding: class name, field count, then one self-describing block per field, so
	/// a reader built for a different field set can still find the fields it knows.
	/// </summary>
	public override void SerializeBinVersionSafe(GBufferWriter bw)
	{
		LogicEngine.clBiomeType obj = this;
		int writePos;
		int endPos;
		
		bw.Write("clBiomeType");
		// Field count for the reader's loop; it has to equal the number of field blocks written
		// below, which is 14.
		bw.Write(14);
		// Each block starts with two lookup keys, an ID key and a key built from the field's name
		// and type; the reader tries the ID key first, then the name key.
		bw.Write(Utils.GetHash(3567536618255688389L, 8L));
		bw.Write(Utils.GetHash("ID", "long"));
		// Placeholder: the current position is written, and once the value is written it is
		// overwritten with the end position. Example: if the placeholder starts at 100 and the
		// value ends at 112, then 112 is stored at 100 and writing resumes at 112.
		writePos = bw.Position;
		bw.Write(writePos);
		
		bw.Write(obj.ID);
		endPos = bw.Position;
		
		bw.Position = writePos;
		bw.Write(endPos);
		// Seeking forward to endPos again is needed; otherwise the next field would overwrite this
		// one.
		bw.Position = endPos;
		{
			//Property AbItems, Type List<clAbilityItem>
			bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			writePos = bw.Position;
			bw.Write(writePos);
			if (obj.AbItems == null) bw.Write(-1);
			else
			{
				bw.Write(obj.AbItems.Count);
				for(int i=0; i<obj.AbItems.Count; i++)
				{
					if (obj.AbItems[i] == null) bw.Write(-1);
					else if (obj.AbItems[i].Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(obj.AbItems[i].Static_ObjectID);
						}
					else
					{
						int obj_hash = obj.AbItems[i].HashID;
						bw.Write(obj_hash);
						if (bw.ContainSavedObject(obj_hash) == false)
						{
							bw.AddToSaveObject(obj_hash);
							// Nested elements use their own version-safe encoding, so they also
							// tolerate field changes.
							obj.AbItems[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			endPos = bw.Position;
			bw.Position = writePos;
			bw.Write(endPos);
			bw.Position = endPos;
		}
		bw.Write(Utils.GetHash(1910235175974762247L, 8L));
		bw.Write(Utils.GetHash("Name", "long"));
		writePos = bw.Position;
		bw.Write(writePos);
		
		bw.Write(obj.Name_TagID);
		endPos = bw.Position;
		
		bw.Position = writePos;
		bw.Write(endPos);
		bw.Position = endPos;
		bw.Write(Utils.GetHash(5441057286445844779L, 8L));
		bw.Write(Utils.GetHash("Text", "long"));
		writePos = bw.Position;
		bw.Write(writePos);
		
		bw.Write(obj.Text_TagID);
		endPos = bw.Position;
		
		bw.Position = writePos;
		bw.Write(endPos);
		bw.Position = endPos;
		bw.Write(Utils.GetHash(1513993543666438449L, 1L));
		bw.Write(Utils.GetHash("Priority", "int"));
		writePos = bw.Position;
		bw.Write(writePos);
		
		bw.Write(obj.Priority);
		endPos = bw.Position;
		
		bw.Position = writePos;
		bw.Write(endPos);
		bw.Position = endPos;
		bw.Write(Utils.GetHash(3279426173488425581L, 1L));
		bw.Write(Utils.GetHash("EmpireGen", "int"));
		writePos = bw.Position;
		bw.Write(writePos);
		
		bw.Write(obj.EmpireGen);
		endPos = bw.Position;
		
		bw.Position = writePos;
		bw.Write(endPos);
		bw.Position = endPos;
		bw.Write(Utils.GetHash(6702161890492917124L, 1L));
		bw.Write(Utils.GetHash("WildGen", "int"));
		writePos = bw.Position;
		bw.Write(writePos);
		
		bw.Write(obj.WildGen);
		endPos = bw.Position;
		
		bw.Position = writePos;
		bw.Write(endPos);
		bw.Position = endPos;
		bw.Write(Utils.GetHash(4432347678428842077L, 1L));
		bw.Write(Utils.GetHash("DistortedGen", "int"));
		writePos = bw.Position;
		bw.Write(writePos);
		
		bw.Write(obj.DistortedGen);
		endPos = bw.Position;
		
		bw.Position = writePos;
		bw.Write(endPos);
		bw.Position = endPos;
		bw.Write(Utils.GetHash(649329952876931944L, 1L));
		bw.Write(Utils.GetHash("MoveCost", "int"));
		writePos = bw.Position;
		bw.Write(writePos);
		
		bw.Write(obj.MoveCost);
		endPos = bw.Position;
		
		bw.Position = writePos;
		bw.Write(endPos);
		bw.Position = endPos;
		bw.Write(Utils.GetHash(7927185897309413849L, 1L));
		bw.Write(Utils.GetHash("GatherRadius", "int"));
		writePos = bw.Position;
		bw.Write(writePos);
		
		bw.Write(obj.GatherRadius);
		endPos = bw.Position;
		
		bw.Position = writePos;
		bw.Write(endPos);
		bw.Position = endPos;
		bw.Write(Utils.GetHash(8467672346042928245L, 1L));
		bw.Write(Utils.GetHash("ScoutingBonus", "int"));
		writePos = bw.Position;
		bw.Write(writePos);
		
		bw.Write(obj.ScoutingBonus);
		endPos = bw.Position;
		
		bw.Position = writePos;
		bw.Write(endPos);
		bw.Position = endPos;
		bw.Write(Utils.GetHash(5116913332297273498L, 1L));
		bw.Write(Utils.GetHash("HideLevel", "int"));
		writePos = bw.Position;
		bw.Write(writePos);
		
		bw.Write(obj.HideLevel);
		endPos = bw.Position;
		
		bw.Position = writePos;
		bw.Write(endPos);
		bw.Position = endPos;
		bw.Write(Utils.GetHash(6017660536203881757L, 3L));
		bw.Write(Utils.GetHash("Unique", "bool"));
		writePos = bw.Position;
		bw.Write(writePos);
		
		bw.Write(obj.Unique);
		endPos = bw.Position;
		
		bw.Position = writePos;
		bw.Write(endPos);
		bw.Position = endPos;
		bw.Write(Utils.GetHash(3861761545302626763L, 4276729068579514985L));
		bw.Write(Utils.GetHash("PredictableEvents", "List<clAbilityItem>"));
		writePos = bw.Position;
		bw.Write(writePos);
		if (obj.PredictableEvents == null) bw.Write(-1);
		else
		{
			bw.Write(obj.PredictableEvents.Count);
			for(int i=0; i<obj.PredictableEvents.Count; i++)
			{
				if (obj.PredictableEvents[i] == null) bw.Write(-1);
				else if (obj.PredictableEvents[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(obj.PredictableEvents[i].Static_ObjectID);
					}
				else
				{
					int obj_hash = obj.PredictableEvents[i].HashID;
					bw.Write(obj_hash);
					if (bw.ContainSavedObject(obj_hash) == false)
					{
						bw.AddToSaveObject(obj_hash);
						obj.PredictableEvents[i].SerializeBinVersionSafe(bw);
					}
				}
			}
		}
		// The last field's end position is patched the same way; nothing follows it.
		endPos = bw.Position;
		bw.Position = writePos;
		bw.Write(endPos);
		bw.Position = endPos;
	}

	/// <summary>
	/// For a missing file nothing is read and the object keeps its state.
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

	public override void DeserializeBin(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data, 0))
		{
			// Skips the class name written by SerializeBin, since the type is already known here.
			br.ReadString();
			DeserializeBin(br);
		}
	}

	public override void DeserializeBinZip(byte[] data)
	{
		byte[] decompressData = Utils.DecompressData(data);
		using (GBufferReader br = new GBufferReader(decompressData, 0))
		{
			br.ReadString();
			DeserializeBin(br);
		}
	}

	/// <summary>
	/// Reads fields in exactly the order SerializeBin writes them; br must be positioned just after
	/// the class name.
	/// </summary>
	public override void DeserializeBin(GBufferReader br)
	{
		ID = br.ReadInt64();
		{
			//Deserialize AbItems;
			int obj_hash;
			int obj_count;
			
			obj_count = br.ReadInt32();
			// -1 means the list was null; any other count builds a new list, so 0 gives an empty
			// one.
			if (obj_count == -1)
				AbItems= null;
			else
			{
				AbItems = new System.Collections.Generic.List<clAbilityItem>();
				for(int i=0; i<obj_count; i++)
				{
					obj_hash = br.ReadInt32();
					if (obj_hash == -1) AbItems.Add(null);
					else if (obj_hash == -2)
					{
						long static_id = br.ReadInt64();
						// A static ID that is 0 or not registered becomes a null element, so the
						// element count is kept.
						if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
							AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_id]);
						else
							AbItems.Add(null);
					}
					else if (br.ContainReadObject(obj_hash))
						AbItems.Add((clAbilityItem)br.GetReadObject(obj_hash));
					else
					{
						// First occurrence: the element's class name is read and handed to
						// ClassCreator.Create, and the instance is registered under its hash
						// before its fields are read, so later references to it, including any
						// inside it, resolve to this instance.
						clAbilityItem obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (obj != null)
						{
							br.AddToReadObject(obj_hash, obj);
							obj.DeserializeBin(br);
						}
						AbItems.Add(obj);
					}
				}
			}
		}
		Name_TagID = br.ReadInt64();
		Text_TagID = br.ReadInt64();
		Priority = br.ReadInt32();
		EmpireGen = br.ReadInt32();
		WildGen = br.ReadInt32();
		DistortedGen = br.ReadInt32();
		MoveCost = br.ReadInt32();
		GatherRadius = br.ReadInt32();
		ScoutingBonus = br.ReadInt32();
		HideLevel = br.ReadInt32();
		Unique = br.ReadBool();
		{
			//Deserialize PredictableEvents;
			int obj_hash;
			int obj_count;
			
			obj_count = br.ReadInt32();
			if (obj_count == -1)
				PredictableEvents= null;
			else
			{
				PredictableEvents = new System.Collections.Generic.List<clAbilityItem>();
				for(int i=0; i<obj_count; i++)
				{
					// Same list decoding as AbItems.
					obj_hash = br.ReadInt32();
					if (obj_hash == -1) PredictableEvents.Add(null);
					else if (obj_hash == -2)
					{
						long static_id = br.ReadInt64();
						if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
							PredictableEvents.Add((clAbilityItem)ClassCreator.StaticObjects[static_id]);
						else
							PredictableEvents.Add(null);
					}
					else if (br.ContainReadObject(obj_hash))
						PredictableEvents.Add((clAbilityItem)br.GetReadObject(obj_hash));
					else
					{
						clAbilityItem obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (obj != null)
						{
							br.AddToReadObject(obj_hash, obj);
							obj.DeserializeBin(br);
						}
						PredictableEvents.Add(obj);
					}
				}
			}
		}
	}

	public static clBiomeType DeserializeObject(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data, 0))
		{
			br.ReadString();
			return DeserializeObject(br);
		}
	}

	/// <summary>
	/// Builds a fresh object, which fires OnObjectCreated, and fills it; br must already be past
	/// the class name.
	/// </summary>
	public static clBiomeType DeserializeObject(GBufferReader br)
	{
		clBiomeType obj = new clBiomeType();
		obj.DeserializeBin(br);
		return obj;
	}

	/// <summary>
	/// Returns false instead of throwing: an exception is logged through Error.AddError and reading
	/// stops there, leaving the fields already read in place.
	/// </summary>
	public override bool DeserializeBinVersionSafe(GBufferReader br)
	{
		bool ret = true;

		try
		{
			int fieldCount = br.ReadInt32();
			for (int i = 0; i < fieldCount; i++)
			{
				DeserializeFieldVersionSafe(br);
			}
		}
		catch(Exception ex)
		{
			ret = false;
			Error.AddError(ex.Message, "");
		}
		return ret;
	}

	private delegate void DReadclBiomeTypeField (GBufferReader br, clBiomeType obj);
	
	/// <summary>
	/// Maps both the ID key and the name key of each field to the delegate that reads its value, so
	/// a stream keyed either way still loads.
	/// </summary>
	private static Dictionary <string, DReadclBiomeTypeField> ReadField;

	/// <summary>
	/// Fills ReadField once for the type. Each delegate reads exactly what the matching block in
	/// SerializeBinVersionSafe writes, and the key pairs here have to equal the ones written there.
	/// </summary>
	static clBiomeType()
	{
		ReadField = new Dictionary <string, DReadclBiomeTypeField>();
		DReadclBiomeTypeField reader;

		reader = (GBufferReader br, clBiomeType obj) =>
		{
			obj.ID = br.ReadInt64();
		};
		ReadField[Utils.GetHash(3567536618255688389L, 8L)] = reader;
		ReadField[Utils.GetHash("ID", "long")] = reader;

		reader = (GBufferReader br, clBiomeType obj) =>
		{
			int obj_hash;
			int obj_count;
			
			// Same count and element markers as the plain reader.
			obj_count = br.ReadInt32();
			if (obj_count == -1)
				obj.AbItems= null;
			else
			{
				obj.AbItems = new System.Collections.Generic.List<clAbilityItem>();
				for(int i=0; i<obj_count; i++)
				{
					obj_hash = br.ReadInt32();
					if (obj_hash == -1) obj.AbItems.Add(null);
					else if (obj_hash == -2)
					{
						long static_id = br.ReadInt64();
						if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
							obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_id]);
						else
							obj.AbItems.Add(null);
					}
					else if (br.ContainReadObject(obj_hash))
						obj.AbItems.Add((clAbilityItem)br.GetReadObject(obj_hash));
					else
					{
						clAbilityItem new_obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (new_obj != null)
						{
							br.AddToReadObject(obj_hash, new_obj);
							// Elements are read with their version-safe reader, matching how
							// SerializeBinVersionSafe writes them.
							new_obj.DeserializeBinVersionSafe(br);
						}
						obj.AbItems.Add(new_obj);
					}
				}
			}
		};
		ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = reader;
		ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = reader;

		reader = (GBufferReader br, clBiomeType obj) =>
		{
			obj.Name_TagID = br.ReadInt64();
		};
		ReadField[Utils.GetHash(1910235175974762247L, 8L)] = reader;
		ReadField[Utils.GetHash("Name", "long")] = reader;

		reader = (GBufferReader br, clBiomeType obj) =>
		{
			obj.Text_TagID = br.ReadInt64();
		};
		ReadField[Utils.GetHash(5441057286445844779L, 8L)] = reader;
		ReadField[Utils.GetHash("Text", "long")] = reader;

		reader = (GBufferReader br, clBiomeType obj) =>
		{
			obj.Priority = br.ReadInt32();
		};
		ReadField[Utils.GetHash(1513993543666438449L, 1L)] = reader;
		ReadField[Utils.GetHash("Priority", "int")] = reader;

		reader = (GBufferReader br, clBiomeType obj) =>
		{
			obj.EmpireGen = br.ReadInt32();
		};
		ReadField[Utils.GetHash(3279426173488425581L, 1L)] = reader;
		ReadField[Utils.GetHash("EmpireGen", "int")] = reader;

		reader = (GBufferReader br, clBiomeType obj) =>
		{
			obj.WildGen = br.ReadInt32();
		};
		ReadField[Utils.GetHash(6702161890492917124L, 1L)] = reader;
		ReadField[Utils.GetHash("WildGen", "int")] = reader;

		reader = (GBufferReader br, clBiomeType obj) =>
		{
			obj.DistortedGen = br.ReadInt32();
		};
		ReadField[Utils.GetHash(4432347678428842077L, 1L)] = reader;
		ReadField[Utils.GetHash("DistortedGen", "int")] = reader;

		reader = (GBufferReader br, clBiomeType obj) =>
		{
			obj.MoveCost = br.ReadInt32();
		};
		ReadField[Utils.GetHash(649329952876931944L, 1L)] = reader;
		ReadField[Utils.GetHash("MoveCost", "int")] = reader;

		reader = (GBufferReader br, clBiomeType obj) =>
		{
			obj.GatherRadius = br.ReadInt32();
		};
		ReadField[Utils.GetHash(7927185897309413849L, 1L)] = reader;
		ReadField[Utils.GetHash("GatherRadius", "int")] = reader;

		reader = (GBufferReader br, clBiomeType obj) =>
		{
			obj.ScoutingBonus = br.ReadInt32();
		};
		ReadField[Utils.GetHash(8467672346042928245L, 1L)] = reader;
		ReadField[Utils.GetHash("ScoutingBonus", "int")] = reader;

		reader = (GBufferReader br, clBiomeType obj) =>
		{
			obj.HideLevel = br.ReadInt32();
		};
		ReadField[Utils.GetHash(5116913332297273498L, 1L)] = reader;
		ReadField[Utils.GetHash("HideLevel", "int")] = reader;

		reader = (GBufferReader br, clBiomeType obj) =>
		{
			obj.Unique = br.ReadBool();
		};
		ReadField[Utils.GetHash(6017660536203881757L, 3L)] = reader;
		ReadField[Utils.GetHash("Unique", "bool")] = reader;

		reader = (GBufferReader br, clBiomeType obj) =>
		{
			int obj_hash;
			int obj_count;
			
			obj_count = br.ReadInt32();
			if (obj_count == -1)
				obj.PredictableEvents= null;
			else
			{
				obj.PredictableEvents = new System.Collections.Generic.List<clAbilityItem>();
				for(int i=0; i<obj_count; i++)
				{
					obj_hash = br.ReadInt32();
					if (obj_hash == -1) obj.PredictableEvents.Add(null);
					else if (obj_hash == -2)
					{
						long static_id = br.ReadInt64();
						if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
							obj.PredictableEvents.Add((clAbilityItem)ClassCreator.StaticObjects[static_id]);
						else
							obj.PredictableEvents.Add(null);
					}
					else if (br.ContainReadObject(obj_hash))
						obj.PredictableEvents.Add((clAbilityItem)br.GetReadObject(obj_hash));
					else
					{
						clAbilityItem new_obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (new_obj != null)
						{
							br.AddToReadObject(obj_hash, new_obj);
							new_obj.DeserializeBinVersionSafe(br);
						}
						obj.PredictableEvents.Add(new_obj);
					}
				}
			}
		};
		ReadField[Utils.GetHash(3861761545302626763L, 4276729068579514985L)] = reader;
		ReadField[Utils.GetHash("PredictableEvents", "List<clAbilityItem>")] = reader;
	}

	/// <summary>
	/// Reads one block header (ID key, name key and the position where the block ends), then
	/// dispatches to the reader for that field.
	/// </summary>
	private void DeserializeFieldVersionSafe(GBufferReader br)
	{
		string fieldID = br.ReadString();
		string fieldHashName = br.ReadString();
		// This is the end position patched in by SerializeBinVersionSafe, not a length, which is
		// why it can be assigned to Position directly.
		int fieldSize = br.ReadInt32();
		if (ReadField.ContainsKey(fieldID)) // HashID
		{
			ReadField[fieldID](br, this);
		}
		else
		{
			// A miss on the ID key is logged even when the name key then succeeds.
			Error.AddError("DeserializeBinVersionSafe: HashID clBiomeType." + fieldHashName + " not found. Try load by hashName...", "");
			if (ReadField.ContainsKey(fieldHashName)) // HashName
			{
				ReadField[fieldHashName](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashName clBiomeType." + fieldHashName + " not found. Goto next field.", "");
				// Unknown field: jumps to its end position so the next block header is read from
				// the right place.
				br.Position = fieldSize;
			}
		}
	}

	/// <summary>
	/// Decompresses the whole file first; a missing file is ignored.
	/// </summary>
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

	public override void DeserializeBinVersionSafe(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data, 0))
		{
			// Skips the class name so the next read is the field count.
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
	}

	public override void DeserializeBinVersionSafeZip(byte[] data)
	{
		byte[] decompressData = Utils.DecompressData(data);
		using (GBufferReader br = new GBufferReader(decompressData, 0))
		{
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
	}

	public static clBiomeType DeserializeObjectVersionSafe(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data, 0))
		{
			br.ReadString();
			return DeserializeObjectVersionSafe(br);
		}
	}

	/// <summary>
	/// Builds a fresh object and fills it from br, which must already be past the class name.
	/// </summary>
	public static clBiomeType DeserializeObjectVersionSafe(GBufferReader br)
	{
		clBiomeType obj = new clBiomeType();
		obj.DeserializeBinVersionSafe(br);
		return obj;
	}
}
}
