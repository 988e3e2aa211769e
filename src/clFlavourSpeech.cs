/*
 * Pairs a clFlavourText with the clCharacter that speaks it and an integer Priority, carries the
 * base object's AbItems list, and copies and persists that small graph in four formats: a compact
 * binary stream, a version-tolerant binary stream with per-field headers, a tagged item stream
 * used by Save and Load, and a keyed text form used by Serialize, Deserialize and the mod loaders.
 * Every writer treats a referenced object the same way: a registered static object is written as
 * its id, an object already written is written as a hash, and only the first sighting is written
 * in full, so an object shared by several fields is stored once. Readers resolve ids through
 * ClassCreator.StaticObjects or AllStaticObjects and hashes through the reader's own object table,
 * so static objects must be registered before loading. Each reader must be paired with the writer
 * of the same format, and the binary byte[] entry points skip the class name that the binary
 * writers put first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using System.IO;
using System;
namespace LogicEngine
{
 /// <summary>
 /// DataContract serialization sees only DataMember fields, so of the fields declared in this class
 /// only Priority takes part; Speech and Speaker travel through the custom formats below.
 /// IsReference makes the contract serializer keep object identity, so an instance reached twice is
 /// written once.
 /// </summary>
 [DataContract(Namespace = "http://lorlerex.ru/", IsReference = true)] 
 public class clFlavourSpeech:BaseObject, ISerializeBin
 {
	/// <summary>
	/// Static hook that the parameterless constructor calls with each new instance, including the
	/// ones DeserializeObject and DeserializeObjectVersionSafe create; when it is null nothing is
	/// notified.
	/// </summary>
	public static Action<clFlavourSpeech> OnObjectCreated;
	/// <summary>
	/// Static registration id of this speech, exposed through Static_ObjectID. Deserialize sets it
	/// from StaticObjectID when isStatic is true. The copy constructor does not copy it, so a clone
	/// starts with 0, and CopyFrom keeps the target's own value.
	/// </summary>
	public long clFlavourSpeech_ObjectID;
	[IgnoreDataMember]
	public clFlavourText Speech = null;
	[IgnoreDataMember]
	public clCharacter Speaker = null;
	/// <summary>
	/// The one field here marked for DataContract. Every custom writer also stores it, though Save
	/// and CalcMaxSize skip it when it is 0.
	/// </summary>
	[DataMember]
	public int Priority = 0;
	
	[IgnoreDataMember]
	public override string EditorObjectName { get; set; }

	/// <summary>
	/// The writers in this file check Static_ObjectID on Speech, Speaker and each ability item. A
	/// non-zero value makes them write only the id, and readers then look that object up instead of
	/// rebuilding it.
	/// </summary>
	[IgnoreDataMember]
	public override long Static_ObjectID {
	    get { return clFlavourSpeech_ObjectID; }
	}
 	#region mixed

	/// <summary>
	/// Raises OnObjectCreated before any reader fills in fields, so listeners see a default-valued
	/// instance.
	/// </summary>
	public clFlavourSpeech()
	{
		if (OnObjectCreated != null) OnObjectCreated(this);
	}

	/// <summary>
	/// Asks the base for a shallow list whatever goInDeep says; this class adds no entries of its
	/// own.
	/// </summary>
	public override void GetFieldList(List<object> list, bool goInDeep = false)
	{
		base.GetFieldList(list, false);
	}

	public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
	{
		base.GetAbilityFieldList(list, goInDeep);
	}

	~clFlavourSpeech()
	{
	}

	/// <summary>
	/// Shallow copy: the AbItems list, Speech and Speaker become shared with obj rather than
	/// duplicated, and ID is copied as well, so both objects carry the same ID. A null obj leaves
	/// this object unchanged.
	/// </summary>
	public void CopyFrom(clFlavourSpeech obj)
	{
		if (obj == null) return;
		ID=obj.ID;
		AbItems=obj.AbItems;
		Speech=obj.Speech;
		Speaker=obj.Speaker;
		Priority=obj.Priority;
	}

	/// <summary>
	/// Deep copy that takes a fresh ID from Uin.NewUIN. A referenced object registered in
	/// ClassCreator.StaticObjects under its Static_ObjectID is shared as it is, any other is copied
	/// through its own copy constructor, and null slots stay null. For example, [static A, null, B]
	/// becomes [A, null, copy of B]. This constructor does not chain to the parameterless one, so
	/// OnObjectCreated is not raised, and a null obj leaves every field at its default.
	/// </summary>
	public clFlavourSpeech(clFlavourSpeech obj)
	{
		if (obj == null) return;
		ID = Uin.NewUIN;

		// A null source list stays null rather than becoming an empty list.
		if (obj.AbItems != null)
		{
			AbItems = new List<clAbilityItem>();
			for (int i = 0; i < obj.AbItems.Count; i++)
			{
				if (obj.AbItems[i] != null)
				{
					if (ClassCreator.StaticObjects.ContainsKey(
						obj.AbItems[i].Static_ObjectID))
					{
						AbItems.Add(obj.AbItems[i]);
					} else 
					{
						AbItems.Add(new clAbilityItem(obj.AbItems[i]));
					}
				} else AbItems.Add(null);
			} 
		} else AbItems = null;

		if (obj.Speech != null)
		{
			if (ClassCreator.StaticObjects.ContainsKey(
				obj.Speech.Static_ObjectID))
			{
				Speech = obj.Speech; 
			} else 
			{
				Speech = new clFlavourText(obj.Speech); 
			}
		} else Speech = null;

		if (obj.Speaker != null)
		{
			if (ClassCreator.StaticObjects.ContainsKey(
				obj.Speaker.Static_ObjectID))
			{
				Speaker = obj.Speaker; 
			} else 
			{
				Speaker = new clCharacter(obj.Speaker); 
			}
		} else Speaker = null;

		Priority = obj.Priority;
	}

	/// <summary>
	/// Speech and Speaker are reset through their own Clear. That changes those objects in place,
	/// so every other holder that shares them sees the reset. Priority is zeroed before the base
	/// reset runs.
	/// </summary>
	public override void Clear()
	{
		Speech.Clear();
		Speaker.Clear();
		Priority = 0;
		base.Clear();
	}

	/// <summary>
	/// Returns a deep copy made by the copy constructor: it has a new ID and shares only the static
	/// objects.
	/// </summary>
	public clFlavourSpeech Clone()
	{
		return new clFlavourSpeech(this);
	}
	#endregion

	#region mixed
	public override void SerializeToBinFile(string fileName)
	{
		File.WriteAllBytes(fileName, SerializeBin());
	}
	/// <summary>
	/// Same bytes as SerializeToBinFile, compressed with Utils.CompressData. Only the Zip readers,
	/// which decompress first, can load them.
	/// </summary>
	public override void SerializeToBinFileZip(string fileName)
	{
		File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
	}
	/// <summary>
	/// Each call uses a new GBufferWriter, so the saved-object table starts empty and every
	/// non-static object reachable from here is written in full exactly once.
	/// </summary>
	public override byte[] SerializeBin()
	{
		using (GBufferWriter bw = new GBufferWriter())
		{
			SerializeBin(bw);
			return bw.ToArray();
		}
	}
	/// <summary>
	/// The whole buffer is compressed after writing; DeserializeBinZip decompresses it before
	/// skipping the class name.
	/// </summary>
	public override byte[] SerializeBinZip()
	{
		using (GBufferWriter bw = new GBufferWriter())
		{
			SerializeBin(bw);
			return Utils.CompressData(bw.ToArray());
		}
	}
	/// <summary>
	/// Layout: the class name, ID, then AbItems as -1 for a null list or as a count followed by one
	/// entry per slot, then Speech, Speaker and Priority. Every reference entry is -1 for null, or
	/// -2 followed by the long static id, or the int HashID. The object's full record follows the
	/// hash only the first time that hash appears in this writer. For example, a list holding the
	/// same non-static item twice writes count 2, then h with the item's record, then h alone.
	/// DeserializeBin reads the fields in exactly this order.
	/// </summary>
	public override void SerializeBin(GBufferWriter bw)
	{
		// The reader's caller consumes this name before DeserializeBin(GBufferReader) starts at
		// ID, as this file does for nested objects with ClassCreator.Create.
		// clFlavourSpeech_ObjectID is not part of this format.
		bw.Write("clFlavourSpeech");
		bw.Write(ID);

		if (AbItems == null) bw.Write(-1);
		else
		{
			bw.Write(AbItems.Count);
			for (int i = 0; i < AbItems.Count; i++)
			{
				if (AbItems[i] == null) bw.Write(-1);
				else if (AbItems[i].Static_ObjectID != 0)
				{
					bw.Write(-2); 
					bw.Write(AbItems[i].Static_ObjectID); 
				} else
				{
					int hash = AbItems[i].HashID;
					bw.Write(hash); 
					// The hash is registered before the nested record is written. If the item's
					// graph leads back to an object with the same hash, only the hash is written
					// there and the recursion stops. Two distinct objects that share a HashID are
					// written once and read back as one instance.
					if (!bw.ContainSavedObject(hash))
					{
						bw.AddToSaveObject(hash);
						AbItems[i].SerializeBin(bw);
					}
				}
			}
		}

		if (Speech == null) bw.Write(-1);
		else if (Speech.Static_ObjectID != 0)
		{
			bw.Write(-2); 
			bw.Write(Speech.Static_ObjectID); 
		} else
		{
			int hash = Speech.HashID;
			bw.Write(hash); 
			if (!bw.ContainSavedObject(hash))
			{
				bw.AddToSaveObject(hash);
				Speech.SerializeBin(bw);
			}
		}
		if (Speaker == null) bw.Write(-1);
		else if (Speaker.Static_ObjectID != 0)
		{
			bw.Write(-2); 
			bw.Write(Speaker.Static_ObjectID); 
		} else
		{
			int hash = Speaker.HashID;
			bw.Write(hash); 
			if (!bw.ContainSavedObject(hash))
			{
				bw.AddToSaveObject(hash);
				Speaker.SerializeBin(bw);
			}
		}
		bw.Write(Priority);
	}
	/// <summary>
	/// Writes the version-tolerant form. Read it back with the VersionSafe readers; the compact
	/// readers expect a different layout.
	/// </summary>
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
	/// Version-tolerant layout: the class name, a field count, then for each field its identifier
	/// hash, its name/type hash, an int slot and the field's data. The slot first receives its own
	/// position and is then overwritten with the position where the field's data ends, so a reader
	/// that does not know the field can jump straight past it. Readers dispatch each block by its
	/// hashes, so the order of blocks here does not have to match any reader.
	/// </summary>
	public override void SerializeBinVersionSafe(GBufferWriter bw)
	{
		int index1 = 0;
		int index2 = 0;

		bw.Write("clFlavourSpeech");
		// Must equal the number of field blocks written below (five), because
		// DeserializeBinVersionSafe reads exactly that many blocks.
		bw.Write(5);
		bw.Write(Utils.GetHash(3567536618255688389L, 8L));
		bw.Write(Utils.GetHash("ID", "long"));
		// Example: if the slot sits at position 40 and the data after it ends at 52, then 52 is
		// written back at 40 and writing resumes at 52.
		index1 = bw.Position;
		bw.Write(index1);
		bw.Write(ID);
		index2 = bw.Position;
		bw.Position = index1;
		bw.Write(index2);
		bw.Position = index2;

		bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
		bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
		index1 = bw.Position;
		bw.Write(index1);
		// Uses the same entry rules as the compact writer: -1, or -2 with a static id, or a hash
		// followed once by the nested record.
		if (AbItems == null) bw.Write(-1);
		else
		{
			bw.Write(AbItems.Count);
			for (int i = 0; i < AbItems.Count; i++)
			{
				if (AbItems[i] == null) bw.Write(-1);
				else if (AbItems[i].Static_ObjectID != 0)
				{
					bw.Write(-2); 
					bw.Write(AbItems[i].Static_ObjectID); 
				} else
				{
					int hash = AbItems[i].HashID;
					bw.Write(hash); 
					if (!bw.ContainSavedObject(hash))
					{
						bw.AddToSaveObject(hash);
						// Nested items are written in their own version-tolerant form, and the
						// ReadField entry for AbItems reads them back that way.
						AbItems[i].SerializeBinVersionSafe(bw);
					}
				}
			}
		}
		index2 = bw.Position;
		bw.Position = index1;
		bw.Write(index2);
		bw.Position = index2;

		bw.Write(Utils.GetHash(1045672728462133798L, 7584899272888242565L));
		bw.Write(Utils.GetHash("Speech", "clFlavourText"));
		index1 = bw.Position;
		bw.Write(index1);
		if (Speech == null) bw.Write(-1);
		else if (Speech.Static_ObjectID != 0)
		{
			bw.Write(-2); 
			bw.Write(Speech.Static_ObjectID); 
		} else
		{
			int hash = Speech.HashID;
			bw.Write(hash); 
			if (!bw.ContainSavedObject(hash))
			{
				bw.AddToSaveObject(hash);
				Speech.SerializeBinVersionSafe(bw);
			}
		}
		index2 = bw.Position;
		bw.Position = index1;
		bw.Write(index2);
		bw.Position = index2;
		bw.Write(Utils.GetHash(5369128370841881111L, 8503402090408999174L));
		bw.Write(Utils.GetHash("Speaker", "clCharacter"));
		index1 = bw.Position;
		bw.Write(index1);
		if (Speaker == null) bw.Write(-1);
		else if (Speaker.Static_ObjectID != 0)
		{
			bw.Write(-2); 
			bw.Write(Speaker.Static_ObjectID); 
		} else
		{
			int hash = Speaker.HashID;
			bw.Write(hash); 
			if (!bw.ContainSavedObject(hash))
			{
				bw.AddToSaveObject(hash);
				Speaker.SerializeBinVersionSafe(bw);
			}
		}
		index2 = bw.Position;
		bw.Position = index1;
		bw.Write(index2);
		bw.Position = index2;
		bw.Write(Utils.GetHash(7949414248411965721L, 1L));
		bw.Write(Utils.GetHash("Priority", "int"));
		index1 = bw.Position;
		bw.Write(index1);
		bw.Write(Priority);
		index2 = bw.Position;
		bw.Position = index1;
		bw.Write(index2);
		bw.Position = index2;
	}
	/// <summary>
	/// A missing file is ignored and leaves the object as it was. An existing file must hold the
	/// uncompressed output of SerializeToBinFile.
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
	/// Skips the leading class name written by SerializeBin, then reads the fields with a fresh
	/// read-object table.
	/// </summary>
	public override void DeserializeBin(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data, 0))
		{
			br.ReadString();
			DeserializeBin(br);
		}
	}
	public override void DeserializeBinZip(byte[] data)
	{
		byte[] buf = Utils.DecompressData(data);
		using (GBufferReader br = new GBufferReader(buf, 0))
		{
			br.ReadString();
			DeserializeBin(br);
		}
	}
	/// <summary>
	/// Reads the layout SerializeBin writes, starting after the class name. A -2 entry resolves
	/// only when its id is non-zero and registered in ClassCreator.StaticObjects; otherwise the
	/// slot or reference becomes null. A hash this reader has seen before resolves to the instance
	/// already built. A new hash is followed by the nested object's class name, which
	/// ClassCreator.Create turns into an instance.
	/// </summary>
	public override void DeserializeBin(GBufferReader br)
	{
		int ftype = 0;
		int count = 0;

		ID=br.ReadInt64();

		count = br.ReadInt32();
		if (count == -1) AbItems = null;
		else 
		{
			AbItems = new List<clAbilityItem>();
			for (int i = 0; i < count; i++)
			{
				ftype = br.ReadInt32();
				if (ftype == -1) AbItems.Add(null);
				else if (ftype == -2)
				{
					long ObjectID = br.ReadInt64();
					if ((ObjectID != 0) && 
						(ClassCreator.StaticObjects.ContainsKey(ObjectID))) 
						AbItems.Add((clAbilityItem)ClassCreator.
						StaticObjects[ObjectID]);
					else AbItems.Add(null);
				}
				else if (br.ContainReadObject(ftype)) AbItems.Add((clAbilityItem)br.GetReadObject(ftype));
				else 
				{
					clAbilityItem item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
					if (item != null)
					{
						// The new item is stored under its hash before its fields are read, so a
						// reference to the same hash inside its own graph resolves to this
						// instance.
						br.AddToReadObject(ftype, item);
						item.DeserializeBin(br);
					}
					AbItems.Add(item);
				}
			}
		}

		ftype = br.ReadInt32();
		if (ftype == -1) Speech = null;
		else if (ftype == -2)
		{
			long ObjectID = br.ReadInt64();
			if ((ObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(ObjectID))) 
				Speech = (clFlavourText)ClassCreator.
				StaticObjects[ObjectID];
			else Speech = null;
		}
		else if (br.ContainReadObject(ftype)) Speech = (clFlavourText)br.GetReadObject(ftype);
		else
		{
			Speech = ClassCreator.Create(br.ReadString()) as clFlavourText;
			if (Speech != null) 
			{
				// Registered before reading, for the same reason as list items.
				br.AddToReadObject(ftype, Speech);
				Speech.DeserializeBin(br);
			}
		}
		ftype = br.ReadInt32();
		if (ftype == -1) Speaker = null;
		else if (ftype == -2)
		{
			long ObjectID = br.ReadInt64();
			if ((ObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(ObjectID))) 
				Speaker = (clCharacter)ClassCreator.
				StaticObjects[ObjectID];
			else Speaker = null;
		}
		else if (br.ContainReadObject(ftype)) Speaker = (clCharacter)br.GetReadObject(ftype);
		else
		{
			Speaker = ClassCreator.Create(br.ReadString()) as clCharacter;
			if (Speaker != null) 
			{
				br.AddToReadObject(ftype, Speaker);
				Speaker.DeserializeBin(br);
			}
		}
		Priority=br.ReadInt32();
	}
	/// <summary>
	/// Reads a byte[] produced by SerializeBin into a new instance, skipping the class name first.
	/// </summary>
	public static clFlavourSpeech DeserializeObject(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data, 0))
		{
			br.ReadString();
			return DeserializeObject(br);
		}
	}
	/// <summary>
	/// The instance comes from the parameterless constructor, so OnObjectCreated fires before any
	/// field is read.
	/// </summary>
	public static clFlavourSpeech DeserializeObject(GBufferReader br)
	{
		clFlavourSpeech res = new clFlavourSpeech();
		res.DeserializeBin(br);
		return res;
	}
	/// <summary>
	/// Reads one field's data from br into obj on the version-tolerant path.
	/// </summary>
	private delegate void DReadclFlavourSpeechField(GBufferReader br, clFlavourSpeech obj);
	/// <summary>
	/// Shared by all instances and filled once by the static constructor. Its keys are the hash
	/// strings SerializeBinVersionSafe writes in each field header.
	/// </summary>
	private static Dictionary<string, DReadclFlavourSpeechField> ReadField = 
			new Dictionary<string, DReadclFlavourSpeechField>();
	/// <summary>
	/// Registers each field's reader under both hashes the writer emits for that field, the
	/// identifier hash and the name/type hash, so DeserializeFieldVersionSafe can fall back from
	/// one to the other.
	/// </summary>
	static clFlavourSpeech()
	{
		ReadField[Utils.GetHash("ID", "long")]=ReadField[Utils.GetHash(3567536618255688389L, 8L)] = 
			(br, obj) =>  { obj.ID = br.ReadInt64(); };

		// Mirrors the compact list reader, but reads nested items with DeserializeBinVersionSafe,
		// because SerializeBinVersionSafe writes them in that form.
		ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")]=ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = 
			(br, obj) =>  { int ftype = 0; int count = 0; count=br.ReadInt32();
			if (count == -1) obj.AbItems = null;
			else
			{
				obj.AbItems = new List<clAbilityItem>();
				for (int i = 0; i < count; i++)
				{
					ftype = br.ReadInt32();
					if (ftype == -1) obj.AbItems.Add(null);
					else if (ftype == -2)
					{
						long ObjectID = br.ReadInt64();
						if ((ObjectID != 0) && 
							(ClassCreator.StaticObjects.ContainsKey(ObjectID))) 
							obj.AbItems.Add((clAbilityItem)ClassCreator.
							StaticObjects[ObjectID]);
						else obj.AbItems.Add(null);
					}
					else if (br.ContainReadObject(ftype)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(ftype));
					else
					{
						clAbilityItem item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (item != null)
						{
							br.AddToReadObject(ftype, item);
							item.DeserializeBinVersionSafe(br);
						}
						obj.AbItems.Add(item);
					}
				}
			}};

		ReadField[Utils.GetHash("Speech", "clFlavourText")]=ReadField[Utils.GetHash(1045672728462133798L, 7584899272888242565L)] = 
			(br, obj) =>  { int ftype = 0; ftype=br.ReadInt32();
			if (ftype == -1) obj.Speech = null;
			else if (ftype == -2)
			{
				long ObjectID = br.ReadInt64();
				if ((ObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(ObjectID))) 
					obj.Speech = (clFlavourText)ClassCreator.
					StaticObjects[ObjectID];
				else obj.Speech = null;
			}
			else if (br.ContainReadObject(ftype)) obj.Speech = (clFlavourText)br.GetReadObject(ftype);
			else
			{
				obj.Speech = ClassCreator.Create(br.ReadString()) as clFlavourText;
				if (obj.Speech != null) 
				{
					br.AddToReadObject(ftype, obj.Speech);
					obj.Speech.DeserializeBinVersionSafe(br);
				}
			}};
		ReadField[Utils.GetHash("Speaker", "clCharacter")]=ReadField[Utils.GetHash(5369128370841881111L, 8503402090408999174L)] = 
			(br, obj) =>  { int ftype = 0; ftype=br.ReadInt32();
			if (ftype == -1) obj.Speaker = null;
			else if (ftype == -2)
			{
				long ObjectID = br.ReadInt64();
				if ((ObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(ObjectID))) 
					obj.Speaker = (clCharacter)ClassCreator.
					StaticObjects[ObjectID];
				else obj.Speaker = null;
			}
			else if (br.ContainReadObject(ftype)) obj.Speaker = (clCharacter)br.GetReadObject(ftype);
			else
			{
				obj.Speaker = ClassCreator.Create(br.ReadString()) as clCharacter;
				if (obj.Speaker != null) 
				{
					br.AddToReadObject(ftype, obj.Speaker);
					obj.Speaker.DeserializeBinVersionSafe(br);
				}
			}};
		ReadField[Utils.GetHash("Priority", "int")]=ReadField[Utils.GetHash(7949414248411965721L, 1L)] = 
			(br, obj) =>  { obj.Priority = br.ReadInt32(); };
	}
	/// <summary>
	/// Expects the class name to be consumed already. It reads the field count and then that many
	/// field blocks. Any exception stops reading, is recorded through Error.AddError and makes the
	/// result false; fields read before the failure keep their new values.
	/// </summary>
	public override bool DeserializeBinVersionSafe(GBufferReader br)
	{
		bool res = true;
		try
		{
			int fcount = br.ReadInt32();
			for (int i = 0; i < fcount; i++) DeserializeFieldVersionSafe(br);
		} catch (Exception exc)
		{
			res = false; Error.AddError(exc.Message, "");
		}
		return res;
	}
	
	/// <summary>
	/// fbeg holds the end position patched in by the writer, not the start of the field. A block is
	/// matched first by its identifier hash and then by its name/type hash, and each miss is
	/// logged. If neither matches, the reader jumps to fbeg and skips the unknown field's data. A
	/// matched reader must consume exactly that field's data, because the position is not reset to
	/// fbeg afterwards.
	/// </summary>
	private void DeserializeFieldVersionSafe(GBufferReader br)
	{
		string hashid = br.ReadString();
		string hashname = br.ReadString();
		int fbeg = br.ReadInt32();
		if (ReadField.ContainsKey(hashid)) ReadField[hashid](br, this);
		else
		{
			Error.AddError("DeserializeBinVersionSafe: HashID clFlavourSpeech."+
				hashname+" not found. Try load by hashName...", "");
			if (ReadField.ContainsKey(hashname)) 
				ReadField[hashname](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashName clFlavourSpeech."+
			hashname+" not found. Goto next field.", "");
				br.Position = fbeg;
			}
		}
	}
	/// <summary>
	/// Decompresses first and then reads the version-tolerant form; a missing file changes nothing.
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
	/// <summary>
	/// Skips the class name and reads the fields. The bool result of the inner call is dropped, so
	/// a failure shows only through Error.
	/// </summary>
	public override void DeserializeBinVersionSafe(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data, 0)) { br.ReadString(); DeserializeBinVersionSafe(br); }
	}
	public override void DeserializeBinVersionSafeZip(byte[] data)
	{
		byte[] buf = Utils.DecompressData(data);
		using (GBufferReader br = new GBufferReader(buf, 0)) { br.ReadString(); DeserializeBinVersionSafe(br); }
	}
	public static clFlavourSpeech DeserializeObjectVersionSafe(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data, 0))
		{
			br.ReadString();
			return DeserializeObjectVersionSafe(br);
		}
	}
	/// <summary>
	/// Returns the new instance even when reading failed, in which case it may have only some
	/// fields set.
	/// </summary>
	public static clFlavourSpeech DeserializeObjectVersionSafe(GBufferReader br)
	{
		clFlavourSpeech res = new clFlavourSpeech();
		res.DeserializeBinVersionSafe(br);
		return res;
	}
	/// <summary>
	/// Adds to the progress maximum one step for each item Save(FileStringSaver) writes for this
	/// object: the opening and closing items, each non-zero scalar, and for each reference either
	/// one step (static id, already-seen object or null slot) or the nested object's own count.
	/// pc.ObjSet is keyed by GetHashCode, just as Save keys fs.ObjSet, so a shared object is
	/// counted in full only once.
	/// </summary>
	public override void CalcMaxSize(ProgressCalc pc)
	{
		pc.MaxValue++;
		if (ID!=0) pc.IncMax(1);

		// Example: for a list of [static item, null, unseen item X] this adds 1 for the header, 1
		// for Count, 1, 1, X's own count, and 1 for the closing item.
		if (AbItems!=null)
		{
			pc.IncMax(1);
			pc.IncMax(1); //Count
			for (int i = 0; i < AbItems.Count; i++)
			{
				if (AbItems[i] != null)
				{
					if (AbItems[i].clAbilityItem_ObjectID != 0)
					{
						pc.IncMax(1);
					} else
					{
						if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
						{
							pc.ObjSet.Add(AbItems[i].GetHashCode());
							AbItems[i].CalcMaxSize(pc);
						} else pc.IncMax(1);
					}
				} else pc.IncMax(1);
			}
			pc.IncMax(1);
		}

		if (Speech!=null)
		{
			if (Speech.clFlavourText_ObjectID != 0)
			{
				pc.IncMax(1);
			} else
			{
				if (!pc.ObjSet.Contains(Speech.GetHashCode()))
				{
					pc.ObjSet.Add(Speech.GetHashCode());
					Speech.CalcMaxSize(pc);
				} else pc.IncMax(1);
			}
		}
		if (Speaker!=null)
		{
			if (Speaker.clCharacter_ObjectID != 0)
			{
				pc.IncMax(1);
			} else
			{
				if (!pc.ObjSet.Contains(Speaker.GetHashCode()))
				{
					pc.ObjSet.Add(Speaker.GetHashCode());
					Speaker.CalcMaxSize(pc);
				} else pc.IncMax(1);
			}
		}
		if (Priority!=0) pc.IncMax(1);
		pc.MaxValue++;
	}

	/// <summary>
	/// Counts progress first when prg is given, builds the whole tagged stream in memory, and then
	/// writes the file in one call, so the file is not touched until serialization has finished.
	/// </summary>
	public override void Save(string fileName, ProgressCalc prg = null)
	{
		if (prg!=null) CalcMaxSize(prg);
		byte[] buf=null;
		using (FileStringSaver sw = new FileStringSaver(prg))
		{
			Save (sw, "clFlavourSpeech", "0D02F9CE60D77F42", ((uint)GetHashCode()).ToString(), "");
			buf = sw.ToArray();
		}
		File.WriteAllBytes(fileName, buf);
	}
	/// <summary>
	/// Writes the same stream, but the FileStringSaver is given the file name and writes the file
	/// itself.
	/// </summary>
	public override void SaveStr(string fileName, ProgressCalc prg = null)
	{
		if (prg!=null) CalcMaxSize(prg);
		using (FileStringSaver sw = new FileStringSaver(fileName, prg))
		{
			Save (sw, "clFlavourSpeech", "0D02F9CE60D77F42", ((uint)GetHashCode()).ToString(), "");
		}
	}
	/// <summary>
	/// Emits an 'O' item that opens the object, 'P' items for properties and references, nested
	/// blocks for objects seen for the first time, and an 'E' item that closes the object. objID
	/// becomes the FieldID that Load matches to recognise this object as a field of its parent;
	/// with an empty objID the opening item carries only the name, key and hash. ID and Priority
	/// are written only when non-zero, so loading then keeps whatever value the target already has.
	/// </summary>
	public override void Save(FileStringSaver fs, 
		string objName, string objID, string objHash, string key = "")
	{
		if (objID != "") fs.Write(new FSItem('O'){	Name=objName,
			FieldType="Class", ClassID="0D02F9CE60D77F42", 
			FieldID=objID, KeyValue = key, Hash = objHash});
		else fs.Write(new FSItem('O'){	Name=objName, KeyValue = key, Hash = objHash});
		if (ID != 0) fs.Write(new FSItem('P'){	Name="ID", 
			FieldType="Long", FieldID="31826FA7165422C5", Value=ID.ToString()});

		if (AbItems!=null)
		{
			fs.Write(new FSItem('O'){Name="AbItems", FieldID="1759FEC925AAF072", 
				ListType="List", FieldType="Class", ClassID="3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString()});
			fs.Write(new FSItem('P'){Name="Count", FieldType = "Int", Value = AbItems.Count.ToString()});
			for (int i = 0; i < AbItems.Count; i++)
			{
				if (AbItems[i] != null)
				{
					if (AbItems[i].clAbilityItem_ObjectID != 0)
					{
						fs.Write(new FSItem('P'){Name="AbItems["+i+"]", 
							StaticID = AbItems[i].clAbilityItem_ObjectID.ToString()});
					} else
					{
						// The object is marked in fs.ObjSet before its nested Save. A later
						// reference to it, here or deeper in the graph, then writes only the hash,
						// which Load maps back through sr.Objects.
						if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
						{
							fs.ObjSet.Add(AbItems[i].GetHashCode());
							AbItems[i].Save(fs, "AbItems["+i+"]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
						} else
						{
							fs.Write(new FSItem('P'){Name="AbItems["+i+"]", 
								Hash = ((uint)AbItems[i].GetHashCode()).ToString()});
						}
					}
				} else
				{
					// A null slot becomes a 'P' item with Value "null". Load finds no static id or
					// hash there and, because the item is a 'P', leaves the slot null.
					fs.Write(new FSItem('P'){Name="AbItems["+i+"]", Value="null"});
				}
			}
			fs.Write(new FSItem('E'){Name="AbItems", FieldID="1759FEC925AAF072"});
		}

		if (Speech != null)
		{
			if (Speech.clFlavourText_ObjectID != 0)
			{
				fs.Write(new FSItem('P'){	Name="Speech", ClassID="6942F9B3C19F5185",
					FieldType="Class", FieldID="0E82F9CE6B4C8A26", 
					StaticID=Speech.clFlavourText_ObjectID.ToString()});
			} else
			{
				if (!fs.ObjSet.Contains(Speech.GetHashCode()))
				{
					fs.ObjSet.Add(Speech.GetHashCode());
					Speech.Save(fs, "Speech", "0E82F9CE6B4C8A26", ((uint)Speech.GetHashCode()).ToString(), "");
				} else
				{
					fs.Write(new FSItem('P'){	Name="Speech",
					Hash=((uint)Speech.GetHashCode()).ToString(), ClassID="6942F9B3C19F5185",
					FieldType="Class", FieldID="0E82F9CE6B4C8A26"});
				}
			}
		}
		if (Speaker != null)
		{
			if (Speaker.clCharacter_ObjectID != 0)
			{
				fs.Write(new FSItem('P'){	Name="Speaker", ClassID="76022725F5247906",
					FieldType="Class", FieldID="4A82F9CE71808A17", 
					StaticID=Speaker.clCharacter_ObjectID.ToString()});
			} else
			{
				if (!fs.ObjSet.Contains(Speaker.GetHashCode()))
				{
					fs.ObjSet.Add(Speaker.GetHashCode());
					Speaker.Save(fs, "Speaker", "4A82F9CE71808A17", ((uint)Speaker.GetHashCode()).ToString(), "");
				} else
				{
					fs.Write(new FSItem('P'){	Name="Speaker",
					Hash=((uint)Speaker.GetHashCode()).ToString(), ClassID="76022725F5247906",
					FieldType="Class", FieldID="4A82F9CE71808A17"});
				}
			}
		}

		if (Priority != 0) fs.Write(new FSItem('P'){	Name="Priority", 
			FieldType="Int", FieldID="6E51FE2421062919", Value=Priority.ToString()});
		fs.Write(new FSItem('E'){Name=objName, FieldID = objID});
	}

	/// <summary>
	/// Reads the whole file into memory before loading; a missing file leaves the object unchanged.
	/// The top-level opening item that Save writes matches none of the field cases and is passed
	/// over.
	/// </summary>
	public override void Load(string fileName, ProgressCalc prg = null)
	{
		if (File.Exists(fileName))
		{
			byte[] buf = File.ReadAllBytes(fileName);
			using (FileStringLoader sr = new FileStringLoader(buf, prg)) Load(sr);
		}
	}
	public override void LoadStr(string fileName, ProgressCalc prg = null)
	{
		if (File.Exists(fileName))
		{
			using (FileStringLoader sr = new FileStringLoader(fileName, prg)) Load(sr);
		}
	}
	/// <summary>
	/// Reads items until the 'E' item closing this object or the end of the stream, dispatching on
	/// FieldID; items with an unknown FieldID are passed over. A field whose type or class does not
	/// match is skipped up to its own 'E' item, so it is never read as a different type.
	/// </summary>
	public override void Load(FileStringLoader sr)
	{
		FSItem item;
		while (!sr.EndFile)
		{
			item = sr.Read();
			if (item.Mode=='E') { return;}
			switch (item.FieldID)
			{
				// ID is taken only from a Long item; an item of any other type is skipped up to
				// the item that closes it.
				case "31826FA7165422C5": //ID
				{
					if ((item.FieldType == "Long") && 
					((item.Mode != 'E') || ((item.Mode == 'E') && (item.FieldID != "31826FA7165422C5")))) 
					ID = item.AsLong(); 
					else if ((item.FieldType != "Long") && ((item.Mode != 'E') || 
						((item.Mode == 'E') && (item.FieldID != "31826FA7165422C5"))))
						do item = sr.Read(); while (((item.Mode != 'E') || 
							(item.FieldID != "31826FA7165422C5")) && (!sr.EndFile)); 
				}break;

				case "1759FEC925AAF072": //AbItems
				{
					// The item after the list header is Count. If Count does not parse, count is 0
					// and the list is empty. The list is pre-filled with count nulls. Each slot is
					// resolved by static id, then by a hash already in sr.Objects, and only a
					// non-'P' item starts a new nested clAbilityItem. An early 'E' for the list
					// stops filling and leaves the remaining slots null.
					if ((item.ListType == "List") && (item.FieldType == "Class") && 
					(item.ClassID == "3B59FE6DC544EA69"))
					{
						item = sr.Read();
						int count;
						int.TryParse(item.Value, out count);
						AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
						for (int i = 0; i < count; i++)
						{
							item = sr.Read();
							if ((item.Mode == 'E') && (item.FieldID == "1759FEC925AAF072")) break;
							long foundStaticID = 0;
							uint foundHash = 0;
							clAbilityItem fres = null;
							if (!string.IsNullOrEmpty(item.StaticID) && 
								(item.StaticID!="0")) long.TryParse(item.StaticID, out foundStaticID);
							if ((foundStaticID != 0) && (ClassCreator.
								StaticObjects.ContainsKey(foundStaticID))) 
								fres = (clAbilityItem)ClassCreator.
								StaticObjects[foundStaticID];
							else
							{
							if (!string.IsNullOrEmpty(item.Hash) && 
								(item.Hash!="0")) uint.TryParse(item.Hash, out foundHash);
								if ((foundHash!=0) && (sr.Exists(foundHash))) 
									fres = (clAbilityItem)sr.Objects[foundHash];
								else
								{
									if (item.Mode != 'P')
									{
										fres = new clAbilityItem();
										// The new item is stored under its hash before Load reads
										// it, so references to it inside its own graph resolve to
										// this instance.
										if (foundHash!=0) sr.Objects[foundHash] = fres;
										fres.Load(sr);
									}
								}
							}
							AbItems[i] = fres;
						}
					}
					// After the loop, the last item read is either the list's 'E' item or one
					// inside the list, so the reader advances until it reaches the list's 'E'
					// item. The same step skips a list whose header does not match.
					if ((item.Mode != 'E') || ((item.Mode == 'E') && 
						(item.FieldID != "1759FEC925AAF072"))) 
						do item = sr.Read(); while (((item.Mode != 'E') || 
							(item.FieldID != "1759FEC925AAF072")) && (!sr.EndFile)); 
				}break;

				case "0E82F9CE6B4C8A26": //Speech
				{
					// Speech is resolved like a list slot: static id first, then a hash already
					// loaded, then a nested object when the item opens one. A 'P' item whose id
					// and hash both fail sets Speech to null.
					if (item.FieldType == "Class" && (item.ClassID == "6942F9B3C19F5185"))
					{
						if ((item.Mode != 'E') || ((item.Mode == 'E') && 
							(item.FieldID != "0E82F9CE6B4C8A26"))) 
						{
							long foundStaticID = 0;
							uint foundHash = 0;
							clFlavourText fres = null;
							if (!string.IsNullOrEmpty(item.StaticID) && 
								(item.StaticID!="0")) long.TryParse(item.StaticID, out foundStaticID);
							if ((foundStaticID != 0) && (ClassCreator.
								StaticObjects.ContainsKey(foundStaticID))) 
								fres = (clFlavourText)ClassCreator.
								StaticObjects[foundStaticID];
							else
							{
							if (!string.IsNullOrEmpty(item.Hash) && 
								(item.Hash!="0")) uint.TryParse(item.Hash, out foundHash);
								if ((foundHash!=0) && (sr.Exists(foundHash))) 
									fres = (clFlavourText)sr.Objects[foundHash];
								else
								{
									if (item.Mode != 'P')
									{
										fres = new clFlavourText();
										if (foundHash!=0) sr.Objects[foundHash] = fres;
										fres.Load(sr);
									}
								}
							}
							Speech = fres;
						}
					} else if ((item.Mode != 'E') || ((item.Mode == 'E') && 
						(item.FieldID != "0E82F9CE6B4C8A26")))
						do item = sr.Read(); while (((item.Mode != 'E') || 
							(item.FieldID != "0E82F9CE6B4C8A26")) && (!sr.EndFile)); 
				}break;

				// Speaker is resolved by the same steps as Speech, producing a clCharacter.
				case "4A82F9CE71808A17": //Speaker
				{
					if (item.FieldType == "Class" && (item.ClassID == "76022725F5247906"))
					{
						if ((item.Mode != 'E') || ((item.Mode == 'E') && 
							(item.FieldID != "4A82F9CE71808A17"))) 
						{
							long foundStaticID = 0;
							uint foundHash = 0;
							clCharacter fres = null;
							if (!string.IsNullOrEmpty(item.StaticID) && 
								(item.StaticID!="0")) long.TryParse(item.StaticID, out foundStaticID);
							if ((foundStaticID != 0) && (ClassCreator.
								StaticObjects.ContainsKey(foundStaticID))) 
								fres = (clCharacter)ClassCreator.
								StaticObjects[foundStaticID];
							else
							{
							if (!string.IsNullOrEmpty(item.Hash) && 
								(item.Hash!="0")) uint.TryParse(item.Hash, out foundHash);
								if ((foundHash!=0) && (sr.Exists(foundHash))) 
									fres = (clCharacter)sr.Objects[foundHash];
								else
								{
									if (item.Mode != 'P')
									{
										fres = new clCharacter();
										if (foundHash!=0) sr.Objects[foundHash] = fres;
										fres.Load(sr);
									}
								}
							}
							Speaker = fres;
						}
					} else if ((item.Mode != 'E') || ((item.Mode == 'E') && 
						(item.FieldID != "4A82F9CE71808A17")))
						do item = sr.Read(); while (((item.Mode != 'E') || 
							(item.FieldID != "4A82F9CE71808A17")) && (!sr.EndFile)); 
				}break;

				// Priority is taken only from an Int item; any other type is skipped up to its
				// closing item.
				case "6E51FE2421062919": //Priority
				{
					if ((item.FieldType == "Int") && 
					((item.Mode != 'E') || ((item.Mode == 'E') && (item.FieldID != "6E51FE2421062919")))) 
					Priority = item.AsInt(); 
					else if ((item.FieldType != "Int") && ((item.Mode != 'E') || 
						((item.Mode == 'E') && (item.FieldID != "6E51FE2421062919"))))
						do item = sr.Read(); while (((item.Mode != 'E') || 
							(item.FieldID != "6E51FE2421062919")) && (!sr.EndFile)); 
				}break;

			}
		}
	}

	/// <summary>
	/// Parses the mod text and applies the "clFlavourSpeech" object only if it has at least one
	/// field. The parsed tree is freed in finally even when applying throws, and the exception
	/// still reaches the caller.
	/// </summary>
	public override void LoadMod(string data)
	{
		using (GStringReader sr = new GStringReader(data))
		{
			if (sr.RootObject != null)
			{
				ReadItem ms = sr.RootObject.ReadObject("clFlavourSpeech");
				try
				{
					if (ms != null && ms.Fields != null && ms.Fields.Count > 0)
					{
						LoadMod(ms);
					}
				} catch (Exception exc)
				{
					throw exc;
				} finally
				{
					sr.RootObject.Free();
				}
			}
		}
	}

	/// <summary>
	/// Patches this object in place: only fields present in sr change, and ID and Priority are
	/// overwritten when present. Ability items are matched against the current list by
	/// StaticObjectID. A match is patched; an unmatched id adds a new item and registers it under
	/// that id in both ClassCreator.StaticObjects and AllStaticObjects, so later lookups by id find
	/// it. Entries with no StaticObjectID, or a zero one, are ignored.
	/// </summary>
	public override void LoadMod(ReadItem sr)
	{
		if (sr == null) return;
		long id = 0;
		ReadItem xrec = null;
		ReadItem xroot = null;

		if (sr.Exists("ID")) 
		{
			ID = sr.ReadInt64("ID");
		}
		#region AbItems
		xroot = sr.ReadObject("AbItems");
		if (xroot != null)
		{
			foreach (KeyValuePair<string, ReadItem> rec in xroot.Fields)
			{
				long id3 = 0;
				if (rec.Value.Exists("StaticObjectID")) 
					id3 = rec.Value.ReadInt64("StaticObjectID");
				if (id3 != 0)
				{
					clAbilityItem fa = null;
					foreach (clAbilityItem els in AbItems)
					{
						if (els != null && els.Static_ObjectID == id3)
						{
							fa = els;
							break;
						}
					}
					if (fa != null) 
					{
						fa.LoadMod(rec.Value); 
					} else
					{
						if (sr.Exists("AbItems"))
						{
							fa = new clAbilityItem();
							// The new item is filled from the mod record before its id is assigned
							// and registered.
							fa.LoadMod(rec.Value);
							AbItems.Add(fa);
							if (rec.Value.Exists("StaticObjectID")) 
							{
								fa.clAbilityItem_ObjectID = 
									rec.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[
									fa.clAbilityItem_ObjectID] = fa;
								ClassCreator.AllStaticObjects[
									fa.clAbilityItem_ObjectID] = fa;
							}
						}
					}
				}
			}
		}
		#endregion
		#region Speech
		if (sr.Exists("Speech"))
		{
			xrec = sr.ReadObject("Speech");
			if (xrec != null)
			{
				// With a ValueID, the reference is swapped for the registered object. Without one,
				// the current Speech is updated in place.
				if (xrec.Exists("ValueID"))
				{
					id = xrec.ReadInt64("ValueID");
					// A ValueID of 0, or one that is not in AllStaticObjects, leaves Speech
					// unchanged rather than clearing it.
					if ((id !=0)&&(ClassCreator.AllStaticObjects.ContainsKey(id))) 
						Speech = (clFlavourText)ClassCreator.AllStaticObjects[id];
				} else
				{
					Speech.LoadMod(xrec);
				}
			}
		}
		#endregion
		#region Speaker
		if (sr.Exists("Speaker"))
		{
			xrec = sr.ReadObject("Speaker");
			if (xrec != null)
			{
				if (xrec.Exists("ValueID"))
				{
					id = xrec.ReadInt64("ValueID");
					if ((id !=0)&&(ClassCreator.AllStaticObjects.ContainsKey(id))) 
						Speaker = (clCharacter)ClassCreator.AllStaticObjects[id];
				} else
				{
					Speaker.LoadMod(xrec);
				}
			}
		}
		#endregion
		if (sr.Exists("Priority")) 
		{
			Priority = sr.ReadInt32("Priority");
		}
	}

	public override void InitMod(string data)
	{
		using (GStringReader sr = new GStringReader(data))
		{
			if (sr.RootObject != null)
			{
				ReadItem ms = sr.RootObject.ReadObject("clFlavourSpeech");
				try
				{
					if (ms != null && ms.Fields != null && ms.Fields.Count > 0)
					{
						InitMod(ms);
					}
				} catch (Exception exc)
				{
					throw exc;
				} finally
				{
					sr.RootObject.Free();
				}
			}
		}
	}

	/// <summary>
	/// A lighter pass than LoadMod. Existing ability items matched by StaticObjectID get InitMod,
	/// but unmatched ids add nothing. Speech and Speaker change only when a ValueID names an object
	/// in AllStaticObjects. ID, Priority and in-place patches of Speech and Speaker are not applied
	/// here.
	/// </summary>
	public override void InitMod(ReadItem sr)
	{
		if (sr == null) return;
		long id = 0;
		ReadItem xrec = null;
		ReadItem xroot = null;
		xroot = sr.ReadObject("AbItems");
		if (xroot != null)
		{
			foreach (KeyValuePair<string, ReadItem> rec in xroot.Fields)
			{
				long id3 = 0;
				if (rec.Value.Exists("StaticObjectID")) 
					id3 = rec.Value.ReadInt64("StaticObjectID");
				if (id3 != 0)
				{
					clAbilityItem fa = null;
					foreach (clAbilityItem els in AbItems)
					{
						if (els != null && els.Static_ObjectID == id3)
						{
							fa = els;
							break;
						}
					}
					if (fa != null) fa.InitMod(rec.Value);
				}
			}
		}
		if (sr.Exists("Speech"))
		{
			xrec = sr.ReadObject("Speech");
			if (xrec != null)
			{
				if (xrec.Exists("ValueID"))
				{
					id = xrec.ReadInt64("ValueID");
					if ((id !=0)&&(ClassCreator.AllStaticObjects.ContainsKey(id))) 
						Speech = (clFlavourText)ClassCreator.AllStaticObjects[id];
				}
			}
		}
		if (sr.Exists("Speaker"))
		{
			xrec = sr.ReadObject("Speaker");
			if (xrec != null)
			{
				if (xrec.Exists("ValueID"))
				{
					id = xrec.ReadInt64("ValueID");
					if ((id !=0)&&(ClassCreator.AllStaticObjects.ContainsKey(id))) 
						Speaker = (clCharacter)ClassCreator.AllStaticObjects[id];
				}
			}
		}
	}

	/// <summary>
	/// An empty tag_name falls back to "clFlavourSpeech", the tag that Deserialize uses by default
	/// and that LoadMod and InitMod look for.
	/// </summary>
	public override string Serialize(string tag_name)
	{
		if (tag_name == "") tag_name = "clFlavourSpeech";
		using (GStringWriter sw = new GStringWriter())
		{
			Serialize(sw, tag_name);
			return sw.ToString();
		}
	}

	/// <summary>
	/// Writes the keyed text form: the ClassID that Deserialize checks, ID, the list, the
	/// references and Priority. A list slot becomes AbItems[i].ObjectID for a static item, or
	/// AbItems[i].Hash plus a nested AbItems[i] object the first time that hash appears. Null slots
	/// write nothing and read back as null. Unlike Save, this always writes ID and Priority. A null
	/// AbItems writes no block, and Deserialize reads that back as an empty list. A null sw gets a
	/// new writer whose output this call does not return.
	/// </summary>
	public override void Serialize(GStringWriter sw, string tag_name)
	{
		if (tag_name == "") tag_name = "clFlavourSpeech";
		if (sw == null) sw = new GStringWriter();

		sw.WriteObject(tag_name);
		sw.WriteField("ClassID", 937586337229799234L);
		sw.WriteField("ID", ID);
		
		if (AbItems!=null)
		{
			sw.WriteObject("AbItems");
			sw.WriteField("Count", AbItems.Count);
			for (int i = 0; i < AbItems.Count; i++)
			{
				if (AbItems[i] != null)
				{
					if (AbItems[i].clAbilityItem_ObjectID != 0)
					{
						sw.WriteField("AbItems[" + i + "].ObjectID", 
							AbItems[i].clAbilityItem_ObjectID);
					} else
					{
						sw.WriteField("AbItems[" + i + "].Hash", 
							AbItems[i].GetHashCode());
						if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
						{
							AbItems[i].Serialize(sw, 
								"AbItems[" + i + "]");
							sw.ObjSet.Add(AbItems[i].GetHashCode());
						}
					}
				}
			}
			sw.WriteEndObject("AbItems");
		}

		if (Speech!=null)
		{
			if (Speech.clFlavourText_ObjectID != 0)
			{
				sw.WriteField("Speech.ObjectID", Speech.clFlavourText_ObjectID);
			} else
			{
				sw.WriteField("Speech.Hash", Speech.GetHashCode());
				if (!sw.ObjSet.Contains(Speech.GetHashCode()))
				{
					Speech.Serialize(sw, "Speech");
					sw.ObjSet.Add(Speech.GetHashCode());
				}
			}
		}
		if (Speaker!=null)
		{
			if (Speaker.clCharacter_ObjectID != 0)
			{
				sw.WriteField("Speaker.ObjectID", Speaker.clCharacter_ObjectID);
			} else
			{
				sw.WriteField("Speaker.Hash", Speaker.GetHashCode());
				if (!sw.ObjSet.Contains(Speaker.GetHashCode()))
				{
					Speaker.Serialize(sw, "Speaker");
					sw.ObjSet.Add(Speaker.GetHashCode());
				}
			}
		}
		sw.WriteField("Priority", Priority);
		sw.WriteEndObject(tag_name);
	}

	/// <summary>
	/// Returns null when the text has no root, or no non-empty object under tag_name. When the
	/// stored ClassID differs, it returns a new default clFlavourSpeech without reading any fields.
	/// </summary>
	public static clFlavourSpeech Deserialize(string data, 
		string tag_name, bool isStatic = false)
	{
		if (tag_name == "") tag_name = "clFlavourSpeech";
		using (GStringReader sr = new GStringReader(data))
		{
			if (sr.RootObject != null)
			{
				ReadItem ms = sr.RootObject.ReadObject(tag_name);
				try
				{
					if (ms != null && ms.Fields != null && ms.Fields.Count > 0)
					{
						clFlavourSpeech os = new clFlavourSpeech();
						long classID = ms.ReadInt64("ClassID");
						if (classID == 937586337229799234L) os.Deserialize(ms, isStatic);
						return os;
					}
				} catch (Exception exc)
				{
					throw exc;
				} finally
				{
					sr.RootObject.Free();
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Resets AbItems to an empty list and both references to null before reading, so a null sr
	/// yields exactly that state and fields absent from sr stay cleared. With isStatic, a non-zero
	/// StaticObjectID becomes clFlavourSpeech_ObjectID and registers this object in
	/// AllStaticObjects unless that id is already taken, so the first instance loaded under an id
	/// keeps it.
	/// </summary>
	public override void Deserialize(ReadItem sr, bool isStatic = false)
	{
		AbItems = new List<clAbilityItem>();
		Speech = null;
		Speaker = null;
		if (sr != null)
		{
			int hash = 0;
			long id = 0;
			ReadItem xrec = null;
			if (sr.Exists("StaticObjectID") & isStatic)
			{
				clFlavourSpeech_ObjectID = sr.ReadInt64("StaticObjectID");
				if ((clFlavourSpeech_ObjectID != 0)&&(!ClassCreator.AllStaticObjects.ContainsKey(
					clFlavourSpeech_ObjectID))) 
					ClassCreator.AllStaticObjects[clFlavourSpeech_ObjectID] = this;
			}

			ID=sr.ReadInt64("ID");

			xrec = sr.ReadObject("AbItems");
			if (xrec != null)
			{
				int count = xrec.ReadInt32("Count");
				AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
				for (int i = 0; i < count; i++)
				{
					// For each slot, a present ObjectID resolves through
					// ClassCreator.StaticObjects, and the slot stays null when that id is 0 or
					// unknown. Otherwise, a Hash already in the reader's table reuses that
					// instance. Anything else deserializes a new item from the nested AbItems[i]
					// object and caches it under a non-zero hash. A slot with neither key stays
					// null.
					if (xrec.Exists("AbItems[" + i + "].ObjectID")) 
					{
						id = xrec.ReadInt64("AbItems[" + i + "].ObjectID");
						if (id != 0)
						{
							if (ClassCreator.StaticObjects.ContainsKey(id))
								AbItems[i] = (clAbilityItem)
								ClassCreator.
								StaticObjects[id];
						}
					} else if (xrec.Exists(
						"AbItems[" + i + "]") || xrec.
						Exists("AbItems[" + i + "].Hash"))
					{
						hash = xrec.ReadInt32("AbItems[" + i + "].Hash");
						if ((hash != 0) && (xrec.
							StringReader.Exists(hash))) 
							AbItems[i] = (clAbilityItem)xrec.
							StringReader.Objects[hash];
						else
						{
							AbItems[i] = new clAbilityItem();
							ReadItem fo = xrec.ReadObject("AbItems[" + i + "]");
							AbItems[i].Deserialize(fo, isStatic);
							if (hash != 0) xrec.StringReader.
								Objects[hash] = AbItems[i];
						}
					}
				}
			}

			// Speech and Speaker follow the same rules as list slots, using the keys
			// Speech.ObjectID, Speech.Hash and Speech (and the Speaker equivalents).
			if (sr.Exists("Speech.ObjectID"))
			{
				id = sr.ReadInt64("Speech.ObjectID");
				if (id != 0)
				{
					if (ClassCreator.StaticObjects.ContainsKey(id))
						Speech = (clFlavourText)ClassCreator.
						StaticObjects[id];
				}
			} else if (sr.Exists("Speech") || sr.
				Exists("Speech.Hash"))
			{
				hash = sr.ReadInt32("Speech.Hash");
				if ((hash != 0) && (sr.
					StringReader.Exists(hash))) 
					Speech = (clFlavourText)sr.
					StringReader.Objects[hash];
				else
				{
					Speech = new clFlavourText();
					ReadItem ms = sr.ReadObject("Speech");
					Speech.Deserialize(ms, isStatic);
					if (hash != 0) sr.StringReader.
						Objects[hash] = Speech;
				}
			}
			if (sr.Exists("Speaker.ObjectID"))
			{
				id = sr.ReadInt64("Speaker.ObjectID");
				if (id != 0)
				{
					if (ClassCreator.StaticObjects.ContainsKey(id))
						Speaker = (clCharacter)ClassCreator.
						StaticObjects[id];
				}
			} else if (sr.Exists("Speaker") || sr.
				Exists("Speaker.Hash"))
			{
				hash = sr.ReadInt32("Speaker.Hash");
				if ((hash != 0) && (sr.
					StringReader.Exists(hash))) 
					Speaker = (clCharacter)sr.
					StringReader.Objects[hash];
				else
				{
					Speaker = new clCharacter();
					ReadItem ps = sr.ReadObject("Speaker");
					Speaker.Deserialize(ps, isStatic);
					if (hash != 0) sr.StringReader.
						Objects[hash] = Speaker;
				}
			}

			// Priority is read unconditionally, matching Serialize, which always writes it.
			Priority=sr.ReadInt32("Priority");
		}
	}
	#endregion
 }
}
