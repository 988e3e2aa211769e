/*
 * Holds a skill's type reference and four integer stats (Level, Interest, Exp, Efficiency) and
 * converts them to and from four formats: positional binary, tagged "version-safe" binary, an item
 * stream written by FileStringSaver and read by FileStringLoader, and GStringWriter/GStringReader
 * text, with LoadMod/InitMod overlays on top. Each format writes the shared Type either as a
 * static registry ID from ClassCreator, or by a per-stream hash, so one Type instance is written
 * once and later occurrences only refer back to it. The static constructor fills the ReadField
 * table that version-safe reads depend on. Byte-array entry points consume the leading "Skill" tag
 * before handing the reader to the field readers.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
	public class Skill : ISerializeBin
	{
		public static Action<Skill> OnObjectCreated;
		public long Skill_ObjectID;
		public string EditorObjectName { get; set; }
		public long Static_ObjectID
		{
			get { return Skill_ObjectID; }
		}
		#region ReadField
		/// <summary>
		/// Maps a field key string to the routine that reads that field's value in the version-safe
		/// format; DeserializeFieldVersionSafe looks fields up here.
		/// </summary>
		private static Dictionary<string, DReadSkillField> ReadField;
		private delegate void DReadSkillField(GBufferReader br, Skill obj);
		static Skill()
		{
			ReadField = new Dictionary<string, DReadSkillField>();
			// Each reader is stored under two keys: the id-based hash, which the reader tries
			// first, and the name+type hash, which is the fallback when the id key is unknown.
			ReadField[Utils.GetHash("Type", "clSkillType")] = ReadField[Utils.GetHash(6853380827171926771L, 2468577795889826115L)] = delegate (GBufferReader br, Skill obj)
			{
				int hash = 0;
				hash = br.ReadInt32();
				// Type encoding: -1 means null, -2 means a static registry ID follows, and any
				// other value is the per-stream object hash.
				if (hash == -1) obj.Type = null;
				else if (hash == -2)
				{
					long id = br.ReadInt64();
					// An ID of zero, or one not in the registry, leaves Type null instead of
					// throwing.
					if (id != 0L && ClassCreator.StaticObjects.ContainsKey(id))
						obj.Type = (clSkillType)ClassCreator.StaticObjects[id];
					else obj.Type = null;
				}
				else if (br.ContainReadObject(hash)) obj.Type = (clSkillType)br.GetReadObject(hash);
				else
				{
					// First occurrence of this hash: the class name string comes first, then the
					// body. The object is registered before its body is read, so references to the
					// same hash inside the body resolve to this instance.
					obj.Type = ClassCreator.Create(br.ReadString()) as clSkillType;
					if (obj.Type != null) br.AddToReadObject(hash, obj.Type);
					if (obj.Type != null) obj.Type.DeserializeBinVersionSafe(br);
				}
			};
			ReadField[Utils.GetHash("Level", "int")] = ReadField[Utils.GetHash(2529925255310227060L, 1L)] = delegate (GBufferReader br, Skill obj)
			{
				obj.Level = br.ReadInt32();
			};
			ReadField[Utils.GetHash("Interest", "int")] = ReadField[Utils.GetHash(2818155653976963042L, 1L)] = delegate (GBufferReader br, Skill obj)
			{
				obj.Interest = br.ReadInt32();
			};
			ReadField[Utils.GetHash("Exp", "int")] = ReadField[Utils.GetHash(6853380938555865424L, 1L)] = delegate (GBufferReader br, Skill obj)
			{
				obj.Exp = br.ReadInt32();
			};
			ReadField[Utils.GetHash("Efficiency", "int")] = ReadField[Utils.GetHash(5700459511241652926L, 1L)] = delegate (GBufferReader br, Skill obj)
			{
				obj.Efficiency = br.ReadInt32();
			};
		}
	#endregion ReadField
	private int hashID;
	/// <summary>
	/// Hashing returns HashID, so the ObjSet and object tables in the save/load code key each Skill
	/// by this per-instance number, not by its contents.
	/// </summary>
	public override int GetHashCode() { return HashID; }
	/// <summary>
	/// Assigns a hash lazily when none is set yet; the copy constructor does not set one.
	/// </summary>
	public int HashID { get { if (hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash); return hashID; } }
	public Skill PrototypeObject = null;
	public clSkillType Type = null;
	public int Level = 0;
	public int Interest = 0;
	public int Exp = 0;
	public int Efficiency = 0;
	public Skill()
	{
		// Every instance created with new Skill() gets a fresh hash and is announced to the
		// OnObjectCreated hook, if one is attached.
		hashID = ClassCreator.NewHash;
		if (OnObjectCreated != null) OnObjectCreated(this);
	}
	public virtual void GetFieldList(List<object> list, bool goInDeep = false) { }
	public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) { }
    ~Skill()
    {
    }
	/// <summary>
	/// Shallow copy: Type becomes the same shared reference as the source's. A null source leaves
	/// this object unchanged, and PrototypeObject is not copied.
	/// </summary>
	public void CopyFrom(Skill obj)
	{
		if (obj == null) return;
		Type = obj.Type;
		Level = obj.Level;
		Interest = obj.Interest;
		Exp = obj.Exp;
		Efficiency = obj.Efficiency;
	}
	/// <summary>
	/// Deep-ish copy used by Clone. A Type found in the static registry is shared; any other Type
	/// is duplicated with clSkillType's copy constructor. This constructor does not assign hashID
	/// and does not raise OnObjectCreated.
	/// </summary>
	public Skill(Skill obj)
	{
		if (obj == null) return;
		if (obj.Type != null)
		{
			if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
			{
				Type = obj.Type;
			}
			else
			{
				Type = new clSkillType(obj.Type);
			}
		}
		else Type = null;
		Level = obj.Level;
		Interest = obj.Interest;
		Exp = obj.Exp;
		Efficiency = obj.Efficiency;
	}
	public void Clear()
	{
		// Clears the Type instance in place instead of dropping it, so every holder of the same
		// Type reference sees it cleared.
		if (Type != null) Type.Clear();
		Level = 0;
		Interest = 0;
		Exp = 0;
		Efficiency = 0;
	}
	public Skill Clone() { return new Skill(this); } 
	public void SerializeToBinFile(string fileName) { System.IO.File.WriteAllBytes(fileName, SerializeBin()); }
	public void SerializeToBinFileZip(string fileName) { System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin())); }
	public byte[] SerializeBin()
	{
		using (GBufferWriter bw = new GBufferWriter()) { SerializeBin(bw); return bw.ToArray(); } 
	}
	public byte[] SerializeBinZip()
	{
		using (GBufferWriter bw = new GBufferWriter()) { SerializeBin(bw); return Utils.CompressData(bw.ToArray()); } 
	}
	/// <summary>
	/// Positional format: a "Skill" tag, then Type, then the four ints in fixed order. Nested types
	/// write their own tag first, which the reader uses as the class name for ClassCreator.Create.
	/// </summary>
	public void SerializeBin(GBufferWriter bw)
	{
		/// Type
		bw.Write("Skill");
		if (Type == null) bw.Write((int)-1);
		else if (Type.Static_ObjectID != 0) //static object
		{
			bw.Write((int)-2);
			bw.Write(Type.Static_ObjectID);
		} else
		{
			int hash = Type.HashID;
			bw.Write(hash);
			// The writer remembers saved hashes, so a Type shared by several objects in one buffer
			// has its body written once; later occurrences write only the hash.
			if (!bw.ContainSavedObject(hash))
			{
				bw.AddToSaveObject(hash);
				Type.SerializeBin(bw);
			}
		}
		/// Level
		bw.Write(Level);
		/// Interest
		bw.Write(Interest);
		/// Exp
		bw.Write(Exp);
		/// Efficiency
		bw.Write(Efficiency);
	}
	public void SerializeToBinFileVersionSafe(string fileName) { System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe()); }
	public void SerializeToBinFileVersionSafeZip(string fileName) { System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe())); }
	public byte[] SerializeBinVersionSafe()
	{
		using (GBufferWriter bw = new GBufferWriter()) { SerializeBinVersionSafe(bw); return bw.ToArray(); } 
	}
	public byte[] SerializeBinVersionSafeZip()
	{
		using (GBufferWriter bw = new GBufferWriter()) { SerializeBinVersionSafe(bw); return Utils.CompressData(bw.ToArray()); } 
	}
	public void SerializeBinVersionSafe(GBufferWriter bw)
	{
		bw.Write("Skill");
		// The count must equal the number of field blocks written below, because the reader loops
		// exactly this many times.
		bw.Write(5); // Fields count
		/// Type
		bw.Write(Utils.GetHash(6853380827171926771L, 2468577795889826115L));
		bw.Write(Utils.GetHash("Type", "clSkillType"));
		// Reserves a slot that is overwritten after the value is written. For example, if the slot
		// is at offset 40 and the value ends at 48, then 48 is stored at 40, and a reader that
		// does not know the field jumps straight to 48.
		int lengthWritePos = bw.Position; bw.Write(lengthWritePos);
		if (Type == null) bw.Write((int)-1);
		else if (Type.Static_ObjectID != 0) //static object
		{
			bw.Write((int)-2);
			bw.Write(Type.Static_ObjectID);
		} else
		{
			int hash = Type.HashID;
			bw.Write(hash);
			if (!bw.ContainSavedObject(hash))
			{
				bw.AddToSaveObject(hash);
				Type.SerializeBinVersionSafe(bw);
			}
		}
		int typeEndPos = bw.Position;
		// Back-patches the slot with the absolute end offset, then returns to the end so the next
		// field is appended and does not overwrite the value.
		bw.Position = lengthWritePos; bw.Write(typeEndPos);
		bw.Position = typeEndPos;

		/// Level
		bw.Write(Utils.GetHash(2529925255310227060L, 1L));
		bw.Write(Utils.GetHash("Level", "int"));
		lengthWritePos = bw.Position; bw.Write(lengthWritePos);
		bw.Write(Level);
		typeEndPos = bw.Position;
		bw.Position = lengthWritePos; bw.Write(typeEndPos);
		bw.Position = typeEndPos;

		/// Interest
		bw.Write(Utils.GetHash(2818155653976963042L, 1L));
		bw.Write(Utils.GetHash("Interest", "int"));
		lengthWritePos = bw.Position; bw.Write(lengthWritePos);
		bw.Write(Interest);
		typeEndPos = bw.Position;
		bw.Position = lengthWritePos; bw.Write(typeEndPos);
		bw.Position = typeEndPos;

		/// Exp
		bw.Write(Utils.GetHash(6853380938555865424L, 1L));
		bw.Write(Utils.GetHash("Exp", "int"));
		lengthWritePos = bw.Position; bw.Write(lengthWritePos);
		bw.Write(Exp);
		typeEndPos = bw.Position;
		bw.Position = lengthWritePos; bw.Write(typeEndPos);
		bw.Position = typeEndPos;

		/// Efficiency
		bw.Write(Utils.GetHash(5700459511241652926L, 1L));
		bw.Write(Utils.GetHash("Efficiency", "int"));
		lengthWritePos = bw.Position; bw.Write(lengthWritePos);
		bw.Write(Efficiency);
		typeEndPos = bw.Position;
		bw.Position = lengthWritePos; bw.Write(typeEndPos);
		bw.Position = typeEndPos;
	}
	public void DeserializeFromBinFile(string fileName)
	{
		// A missing file is silently ignored, and the object keeps its current values.
		if (System.IO.File.Exists(fileName))
		{
			var data = System.IO.File.ReadAllBytes(fileName);
			DeserializeBin(data);
		}
	}
	public void DeserializeFromBinFileZip(string fileName)
	{
		if (System.IO.File.Exists(fileName))
		{
			var data = System.IO.File.ReadAllBytes(fileName);
			DeserializeBin(Utils.DecompressData(data));
		}
	}
	public void DeserializeBin(byte[] data)
	{
		// Skips the top-level "Skill" tag; DeserializeBin(GBufferReader) expects the reader to
		// start at the Type marker.
		using (GBufferReader br = new GBufferReader(data, 0)) { br.ReadString(); DeserializeBin(br); }
	}
	public void DeserializeBinZip(byte[] data)
	{
		var newData = Utils.DecompressData(data);
		using (GBufferReader br = new GBufferReader(newData, 0)) { br.ReadString(); DeserializeBin(br); }
	}
	/// <summary>
	/// Reads strictly in SerializeBin's order with no field keys or count, so both methods must
	/// change together.
	/// </summary>
	public void DeserializeBin(GBufferReader br)
	{
		int hash = 0;
		hash = br.ReadInt32();
	if (hash == -1) Type = null;
	else if (hash == -2)
	{
		long id = br.ReadInt64();
		if (id != 0L && ClassCreator.StaticObjects.ContainsKey(id))
			Type = (clSkillType)ClassCreator.StaticObjects[id];
		else Type = null;
	}
	else if (br.ContainReadObject(hash)) Type = (clSkillType)br.GetReadObject(hash);
	else 
	{
		Type = ClassCreator.Create(br.ReadString()) as clSkillType;
		if (Type != null) br.AddToReadObject(hash, Type);
		if (Type != null) Type.DeserializeBin(br);
	}
		Level = br.ReadInt32();
		Interest = br.ReadInt32();
		Exp = br.ReadInt32();
		Efficiency = br.ReadInt32();
	}
	public static Skill DeserializeObject(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data, 0)) { br.ReadString(); return DeserializeObject(br); }
	}
	public static Skill DeserializeObject(GBufferReader br)
	{
		// Goes through the public constructor, so the result gets a fresh hash and fires
		// OnObjectCreated before its fields are read.
		Skill obj = new Skill();
		obj.DeserializeBin(br);
		return obj;
	}
	/// <summary>
	/// Returns false and logs the message on any exception. Fields read before the failure keep
	/// their new values, and later fields keep their old ones.
	/// </summary>
	public bool DeserializeBinVersionSafe(GBufferReader br)
	{
		bool result = true;
		try
		{
			/// Fields count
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
	/// Reads one block written by SerializeBinVersionSafe. Lookup tries the id key, then the name
	/// key, and otherwise seeks past the value using the stored end offset.
	/// </summary>
	void DeserializeFieldVersionSafe(GBufferReader br)
	{
		/// Key
		string keyID = br.ReadString(), keyName = br.ReadString();
		int length = br.ReadInt32();

		// A known field's reader consumes the value itself, so the stored end offset is not used
		// on this path.
		if (ReadField.ContainsKey(keyID)) ReadField[keyID](br, this);
		else
		{
			Error.AddError("DeserializeBinVersionSafe: HashID Skill." + keyName + " not found. Try load by hashName...", "");
			if (ReadField.ContainsKey(keyName)) ReadField[keyName](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashName Skill." + keyName + " not found. Goto next field.", "");
				// The stored value is an absolute position, so it can be assigned directly to skip
				// the unknown value.
				br.Position = length;
			}
		}
	}
	public void DeserializeFromBinFileVersionSafeZip(string fileName)
	{
		if (System.IO.File.Exists(fileName))
		{
			var data = System.IO.File.ReadAllBytes(fileName);
			DeserializeBinVersionSafe(Utils.DecompressData(data));
		}
	}
	public void DeserializeFromBinFileVersionSafe(string fileName)
	{
		if (System.IO.File.Exists(fileName))
		{
			var data = System.IO.File.ReadAllBytes(fileName);
			DeserializeBinVersionSafe(data);
		}
	}
	public void DeserializeBinVersionSafe(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data, 0)) { br.ReadString(); DeserializeBinVersionSafe(br); }
	}
	public void DeserializeBinVersionSafeZip(byte[] data)
	{
		var newData = Utils.DecompressData(data);
		using (GBufferReader br = new GBufferReader(newData, 0)) { br.ReadString(); DeserializeBinVersionSafe(br); }
	}
	public static Skill DeserializeObjectVersionSafe(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data, 0)) { br.ReadString(); return DeserializeObjectVersionSafe(br); }
	}
	/// <summary>
	/// Unlike DeserializeObject, this overload swallows read errors, so a partly filled Skill can
	/// be returned.
	/// </summary>
	public static Skill DeserializeObjectVersionSafe(GBufferReader br)
	{
		Skill obj = new Skill();
		obj.DeserializeBinVersionSafe(br);
		return obj;
	}
	#region CalcMaxSize

	/// <summary>
	/// Adds up the progress units that Save will report. It adds 1 at the start and 1 at the end, 1
	/// per non-zero int, and 1 for a static or already counted Type; an unseen Type is counted by
	/// recursing into it. Example: with Type null, Level 3, Exp 10 and the rest zero, MaxValue
	/// rises by 2 and IncMax(1) is called twice.
	/// </summary>
	public void CalcMaxSize(ProgressCalc pc)
	{
		pc.MaxValue += 1;
		/// clSkillType Type
		if (Type != null)
		{
			if (Type.clSkillType_ObjectID != 0) { pc.IncMax(1); }
			else
			{
				// ObjSet keeps a shared Type from being counted twice, matching the saver's own
				// dedupe.
				if (!pc.ObjSet.Contains(Type.GetHashCode()))
				{
					pc.ObjSet.Add(Type.GetHashCode());
					Type.CalcMaxSize(pc);
				}
				else pc.IncMax(1);
			}
		}
		/// int Level
		if (Level != 0) pc.IncMax(1);
		/// int Interest
		if (Interest != 0) pc.IncMax(1);
		/// int Exp
		if (Exp != 0) pc.IncMax(1);
		/// int Efficiency
		if (Efficiency != 0) pc.IncMax(1);
		pc.MaxValue += 1;
	}
	#endregion CalcMaxSize

	#region SaveLoad
	public void Save(string fileName, ProgressCalc prg = null)
	{
		// Sizes the progress range before writing, because the saver reports progress as items are
		// written.
		if (prg != null) CalcMaxSize(prg);
		byte[] bytes = null;
		using (FileStringSaver fs = new FileStringSaver(prg))
		{
			// The hash is cast to uint so the text form is never negative; Load parses it back
			// with uint.TryParse.
			Save(fs, "Skill", "3B1C19832F0E3045", ((uint)GetHashCode()).ToString(), "");
			bytes = fs.ToArray();
		}
		System.IO.File.WriteAllBytes(fileName, bytes);
	}
	public void SaveStr(string fileName, ProgressCalc prg = null)
	{
		if (prg != null) CalcMaxSize(prg);
		using (FileStringSaver fs = new FileStringSaver(fileName, prg)) { Save(fs, "Skill", "3B1C19832F0E3045", ((uint)GetHashCode()).ToString(), ""); }
	}
	/// <summary>
	/// Emits an 'O' start item, 'P' items for the fields, and an 'E' end item that carries objID.
	/// Zero ints are not written, so on load a missing field keeps whatever value the target
	/// already had.
	/// </summary>
	public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
	{
		if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "3B1C19832F0E3045", FieldID = objID, KeyValue = key, Hash = objHash });
		else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
		/// clSkillType Type
		if (Type != null)
		{
			if (Type.clSkillType_ObjectID != 0)
			{
				// A static Type is written only as its registry ID and is resolved on load through
				// ClassCreator.StaticObjects.
				fs.Write(new FSItem('P') { Name = "Type", ClassID = "2242266D206E0943", FieldType = "Class", FieldID = "5F1C198D320E32F3", StaticID = Type.clSkillType_ObjectID.ToString() });
			}
			else
			{
				// The first occurrence writes the full nested object under this field ID; later
				// ones write a 'P' item carrying just the hash.
				if (!fs.ObjSet.Contains(Type.GetHashCode()))
				{
					fs.ObjSet.Add(Type.GetHashCode());
					Type.Save(fs, "Type", "5F1C198D320E32F3", ((uint)Type.GetHashCode()).ToString(), "");
				}
				else fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "2242266D206E0943", FieldType = "Class", FieldID = "5F1C198D320E32F3" });
			}
		}
		/// int Level
		if (Level != 0) fs.Write(new FSItem('P') { Name = "Level", FieldType = "Int", FieldID = "231C199D970E3674", Value = Level.ToString() });
		/// int Interest
		if (Interest != 0) fs.Write(new FSItem('P') { Name = "Interest", FieldType = "Int", FieldID = "271C19A2D50E37E2", Value = Interest.ToString() });
		/// int Exp
		if (Exp != 0) fs.Write(new FSItem('P') { Name = "Exp", FieldType = "Int", FieldID = "5F1C19A7210E3950", Value = Exp.ToString() });
		/// int Efficiency
		if (Efficiency != 0) fs.Write(new FSItem('P') { Name = "Efficiency", FieldType = "Int", FieldID = "4F1C19B9200E3ABE", Value = Efficiency.ToString() });
		fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
	}

	public void Load(string fileName, ProgressCalc prg = null)
	{
		if (System.IO.File.Exists(fileName))
		{
			var data = System.IO.File.ReadAllBytes(fileName);
			using (FileStringLoader fs = new FileStringLoader(data, prg)) { Load(fs); }
		}
	}
	public void LoadStr(string fileName, ProgressCalc prg = null)
	{
		if (System.IO.File.Exists(fileName))
		{
			using (FileStringLoader fs = new FileStringLoader(fileName, prg)) { Load(fs); }
		}
	}
	/// <summary>
	/// Consumes items until an 'E' item or the end of input, dispatching on FieldID. Items with
	/// unmatched IDs, including the object's own start item written with the class ID, fall through
	/// the switch unhandled.
	/// </summary>
	public void Load(FileStringLoader sr)
	{
		while(!sr.EndFile)
		{
			FSItem item = sr.Read();
			if (item.Mode == 'E') break;
			switch (item.FieldID)
			{
                case "5F1C198D320E32F3": //Type 
				{
					var fsItem = item;
					// Resolution order: static ID, then an object already loaded under the same
					// hash, then a new object built from a nested 'O' block. A 'P' item whose hash
					// is not yet known sets Type to null.
					if (item.FieldType == "Class" && item.ClassID == "2242266D206E0943")
					{
						if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "5F1C198D320E32F3"))
						{
							long id = 0;
							uint hash = 0;
							clSkillType obj = null;
							if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0") long.TryParse(fsItem.StaticID, out id);
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj = (clSkillType)ClassCreator.StaticObjects[id];
							else
							{
								if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0") uint.TryParse(fsItem.Hash, out hash);
								if (hash != 0 && sr.Exists(hash)) obj = (clSkillType)sr.Objects[hash];
								else
								{
									if (fsItem.Mode != 'P')
									{
										obj = new clSkillType();
										// Registers the new object under its hash before loading
										// its contents, so references to that hash inside the
										// block resolve to it.
										if (hash != 0) sr.Objects[hash] = obj;
										obj.Load(sr);
									}
								}
							}
							Type = obj;
						}
					} else { 
					// When the stored type or class ID does not match, items are skipped until
					// this field's 'E' item or the end of input.
					if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "5F1C198D320E32F3"))
					do
					{
						fsItem = sr.Read();
					}
					while ((fsItem.Mode != 'E' || fsItem.FieldID !=  "5F1C198D320E32F3") && !sr.EndFile);
					}
					}
					break;

                case "231C199D970E3674": //Level 
					{
					var fsItem = item;
					// Int fields are read only from items marked "Int"; any other FieldType takes
					// the skip loop below.
					if (fsItem.FieldType == "Int")
					{
						if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "231C199D970E3674"))
						Level = fsItem.AsInt();
					} else { 
					if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "231C199D970E3674"))
					do
					{
						fsItem = sr.Read();
					}
					while ((fsItem.Mode != 'E' || fsItem.FieldID !=  "231C199D970E3674") && !sr.EndFile);
					}
					}
					break;

                case "271C19A2D50E37E2": //Interest 
					{
					var fsItem = item;
					if (fsItem.FieldType == "Int")
					{
						if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "271C19A2D50E37E2"))
						Interest = fsItem.AsInt();
					} else { 
					if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "271C19A2D50E37E2"))
					do
					{
						fsItem = sr.Read();
					}
					while ((fsItem.Mode != 'E' || fsItem.FieldID !=  "271C19A2D50E37E2") && !sr.EndFile);
					}
					}
					break;

                case "5F1C19A7210E3950": //Exp 
					{
					var fsItem = item;
					if (fsItem.FieldType == "Int")
					{
						if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "5F1C19A7210E3950"))
						Exp = fsItem.AsInt();
					} else { 
					if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "5F1C19A7210E3950"))
					do
					{
						fsItem = sr.Read();
					}
					while ((fsItem.Mode != 'E' || fsItem.FieldID !=  "5F1C19A7210E3950") && !sr.EndFile);
					}
					}
					break;

                case "4F1C19B9200E3ABE": //Efficiency 
					{
					var fsItem = item;
					if (fsItem.FieldType == "Int")
					{
						if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "4F1C19B9200E3ABE"))
						Efficiency = fsItem.AsInt();
					} else { 
					if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "4F1C19B9200E3ABE"))
					do
					{
						fsItem = sr.Read();
					}
					while ((fsItem.Mode != 'E' || fsItem.FieldID !=  "4F1C19B9200E3ABE") && !sr.EndFile);
					}
					}
					break;

			}
		}
	}
	/// <summary>
	/// Applies a mod overlay taken from the "Skill" object in the text. An empty or missing object
	/// changes nothing, and the parsed root is freed even when the overlay throws.
	/// </summary>
	public void LoadMod(string data)
	{
		using (GStringReader sr = new GStringReader(data))
		{
			if (sr.RootObject != null)
			{
				ReadItem ri = sr.RootObject.ReadObject("Skill");
				try
				{
					if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
					{
						LoadMod(ri);
					}
				}
				catch (Exception ex) { throw ex; }
				finally { sr.RootObject.Free(); }
			}
		}
	}
	/// <summary>
	/// Only keys present in the data overwrite fields. An unknown or zero ValueID leaves Type as it
	/// is, while a Type block without ValueID edits the current Type in place and so needs Type to
	/// be non-null.
	/// </summary>
	public void LoadMod(ReadItem sr)
	{
		if (sr == null) return;
		
		long id = 0;
		ReadItem ri = null;
        /// Type
		if (sr.Exists("Type"))
		{
			ri = sr.ReadObject("Type");
			if (ri != null)
			{
				if (ri.Exists("ValueID")) { id = ri.ReadInt64("ValueID"); if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id)) Type = (clSkillType)ClassCreator.AllStaticObjects[id]; }
				else {
					Type.LoadMod(ri);
				}
			}
		}
		/// Level
		if (sr.Exists("Level"))
		{
			Level = sr.ReadInt32("Level");
		}
		/// Interest
		if (sr.Exists("Interest"))
		{
			Interest = sr.ReadInt32("Interest");
		}
		/// Exp
		if (sr.Exists("Exp"))
		{
			Exp = sr.ReadInt32("Exp");
		}
		/// Efficiency
		if (sr.Exists("Efficiency"))
		{
			Efficiency = sr.ReadInt32("Efficiency");
		}
	}
	public void InitMod(string data)
	{
		using (GStringReader sr = new GStringReader(data))
		{
			if (sr.RootObject != null)
			{
				ReadItem ri = sr.RootObject.ReadObject("Skill");
				try
				{
					if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
					{
						InitMod(ri);
					}
				}
				catch (Exception ex) { throw ex; }
				finally { sr.RootObject.Free(); }
			}
		}
	}
	/// <summary>
	/// Unlike LoadMod, this only rebinds Type through ValueID; the int fields are left untouched.
	/// </summary>
	public void InitMod(ReadItem sr)
	{
		if (sr == null) return;
		
		long id = 0;
		ReadItem ri = null;
        /// Type
		if (sr.Exists("Type"))
		{
			ri = sr.ReadObject("Type");
			if (ri != null)
			{
				if (ri.Exists("ValueID")) { id = ri.ReadInt64("ValueID"); if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id)) Type = (clSkillType)ClassCreator.AllStaticObjects[id]; }
			}
		}
	}

	public string Serialize(string tag_name)
	{
		// An empty tag falls back to "Skill", matching Deserialize's default.
		if (tag_name == "") tag_name = "Skill";
		using (GStringWriter sw = new GStringWriter())
		{
			Serialize(sw, tag_name);
			return sw.ToString();
		}
	}

	public void Serialize(GStringWriter sw, string tag_name)
	{
		if (tag_name == "") tag_name = "Skill";
		if (sw == null) sw = new GStringWriter();
		sw.WriteObject(tag_name);
		// Deserialize compares this ClassID and skips field loading when it differs.
		sw.WriteField("ClassID", 0x3B1C19832F0E3045);

		/// Type
		if (Type != null)
		{
			if (Type.clSkillType_ObjectID != 0) {
				sw.WriteField("Type.ObjectID", Type.clSkillType_ObjectID);
			} else {
				// The hash is written on every occurrence, but the nested body only on the first
				// one per writer, so readers must resolve later references through the hash table.
				sw.WriteField("Type.Hash", Type.GetHashCode());
				if (!sw.ObjSet.Contains(Type.GetHashCode()))
				{
					Type.Serialize(sw, "Type");
					sw.ObjSet.Add(Type.GetHashCode());
				}
			}
		}
		/// Level
		sw.WriteField("Level", Level);
		/// Interest
		sw.WriteField("Interest", Interest);
		/// Exp
		sw.WriteField("Exp", Exp);
		/// Efficiency
		sw.WriteField("Efficiency", Efficiency);
		sw.WriteEndObject(tag_name);
	}

	/// <summary>
	/// Returns null when there is no root or the tag is missing or empty. A ClassID mismatch still
	/// returns a new Skill with default values.
	/// </summary>
	public static Skill Deserialize(string data, string tag_name, bool isStatic = false)
	{
		if (tag_name == "") tag_name = "Skill";
		using (GStringReader sr = new GStringReader(data))
		{
			if (sr.RootObject != null)
			{
				ReadItem ri = sr.RootObject.ReadObject(tag_name);
				try
				{
					if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
					{
						Skill obj = new Skill();
						long ClassID = ri.ReadInt64("ClassID");
						if (ClassID == 0x3B1C19832F0E3045) obj.Deserialize(ri, isStatic);
						return obj;
					}
				}
				catch (Exception ex) { throw ex; }
				finally { sr.RootObject.Free(); }
			}
		}
		return null;
	}

	public void Deserialize(ReadItem sr, bool isStatic = false)
	{
		// Type is reset first, so a record with neither Type key leaves it null instead of keeping
		// the previous reference.
		Type = null;
		if (sr != null)
		{
			int hash = 0;
		long id = 0;
			// With isStatic set, this instance registers itself in AllStaticObjects under its
			// StaticObjectID, unless the ID is zero or already taken.
			if (sr.Exists("StaticObjectID") && isStatic) { Skill_ObjectID = sr.ReadInt64("StaticObjectID"); if (Skill_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Skill_ObjectID)) ClassCreator.AllStaticObjects[Skill_ObjectID] = this; }
			/// Type
			if (sr.Exists("Type.ObjectID"))
			{
				id = sr.ReadInt64("Type.ObjectID");
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) Type = (clSkillType)ClassCreator.StaticObjects[id];
			}
			else if (sr.Exists("Type") || sr.Exists("Type.Hash"))
			{
				// A hash already seen in this reader is reused. Otherwise a new type is built from
				// the nested "Type" object and registered only after its contents are read.
				hash = sr.ReadInt32("Type.Hash");
				if (hash != 0 && sr.StringReader.Exists(hash))
				{
					Type = (clSkillType)sr.StringReader.Objects[hash];
				} else { 
					Type = new clSkillType();
					ReadItem type = sr.ReadObject("Type");
					Type.Deserialize(type, isStatic);
					if (hash != 0) sr.StringReader.Objects[hash] = Type;
				}
			}
			/// Level
			Level = sr.ReadInt32("Level");
			/// Interest
			Interest = sr.ReadInt32("Interest");
			/// Exp
			Exp = sr.ReadInt32("Exp");
			/// Efficiency
			Efficiency = sr.ReadInt32("Efficiency");
		}
	}
	#endregion SaveLoad
	}
}
