/*
 * Holds a mood range (MinMood, MaxMood) and an optional clConditionType reference, and moves that
 * state through four storage formats. The formats are a positional binary stream, a field-tagged
 * binary stream whose unknown fields can be skipped by offset, a string item stream with progress
 * counting, and a tagged text format that also serves mod patches. Each format writes Condition
 * either as a static object ID, resolved later through ClassCreator's dictionaries, or as a
 * per-stream hash. The hash lets a Condition shared by several owners be written once and reused
 * on reading. Readers must consume data in the order the matching writer produced it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Threading;


namespace LogicEngine
{
	public class clMoodCondition: ISerializeBin
	{
		/// <summary>
		/// Called by the parameterless constructor with each new instance; the copy constructor
		/// does not call it.
		/// </summary>
		public static Action<clMoodCondition> OnObjectCreated = null;
		/// <summary>
		/// Set only by Deserialize when isStatic is true and the text carries a StaticObjectID;
		/// Static_ObjectID exposes it.
		/// </summary>
		public long clMoodCondition_ObjectID = 0L;
		public string EditorObjectName { get; set; }
		public long Static_ObjectID { get { return  clMoodCondition_ObjectID; } }

		public clMoodCondition PrototypeObject = null;
		/// <summary>
		/// Zero is the default that Save and CalcMaxSize treat as absent, so a zero MinMood is
		/// never written as a string item.
		/// </summary>
		public int MinMood = (int)default; 
		public int MaxMood = (int)default; 
		/// <summary>
		/// May be shared between instances: CopyFrom, the copy constructor and the readers all
		/// store references, not copies.
		/// </summary>
		public clConditionType Condition = null; 

		/// <summary>
		/// Maps a field key to the reader for that field. Each field is registered under two keys,
		/// its hash ID and its name-and-type hash, so DeserializeFieldVersionSafe can still match a
		/// field when one of the two keys differs.
		/// </summary>
		private static Dictionary<string, DReadclMoodConditionField> ReadField = new Dictionary<string, DReadclMoodConditionField>();
		static clMoodCondition()
		{
			// Both keys get the same lambda; each reads exactly the bytes SerializeBinVersionSafe
			// wrote for that field.
			ReadField[Utils.GetHash("MinMood", "int")] = ReadField[Utils.GetHash(3765894373074271567, 1)] = (br, obj) => { obj.MinMood = br.ReadInt32(); };
			ReadField[Utils.GetHash("MaxMood", "int")] = ReadField[Utils.GetHash(5243075050898619269, 1)] = (br, obj) => { obj.MaxMood = br.ReadInt32(); };
			// The leading int is a tag: -1 means null, -2 is followed by a 64-bit static ID, and
			// any other value is the object's per-stream hash. A hash already read reuses that
			// object; otherwise a type-name string and the object's version-safe fields follow.
			ReadField[Utils.GetHash("Condition", "clConditionType")] = ReadField[Utils.GetHash(3850759551204856980, 4990679061932117451)] = (br, obj) => {
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1) obj.Condition = null;
				else if (cnt == -2)
				{
					Int64 _id = br.ReadInt64();
					// A zero or unregistered static ID yields null instead of an error.
					if (_id != 0 && ClassCreator.StaticObjects.ContainsKey(_id)) obj.Condition = (clConditionType)ClassCreator.StaticObjects[_id];
					else obj.Condition = null;
				}
				else if (br.ContainReadObject(cnt)) obj.Condition = (clConditionType)br.GetReadObject(cnt);
				else
				{
					// ClassCreator.Create builds the object from the type name; the as cast gives
					// null if the result is not a clConditionType.
					obj.Condition = ClassCreator.Create(br.ReadString()) as clConditionType;
					if (obj.Condition != null)
					{
						// Registered before its body is read, so a reference to the same hash
						// nested inside that body resolves to this object.
						br.AddToReadObject(cnt, obj.Condition);
						obj.Condition.DeserializeBinVersionSafe(br);
					}
				}
			};
		}
		
		public clMoodCondition()
		{
			// Assigns the hash eagerly, then notifies OnObjectCreated.
			hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null) OnObjectCreated(this);
		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}

		~clMoodCondition()
		{
		}

		/// <summary>
		/// Copy all fields.
		/// </summary>
		public void CopyFrom(clMoodCondition obj)
		{
			// A null source leaves every field unchanged.
			if (obj == null) return;
			MinMood = obj.MinMood; 
			MaxMood = obj.MaxMood; 
			// Both instances now point to one Condition, so a change made through either owner is
			// seen by both.
			Condition = obj.Condition; 
		}
		
		/// <summary>
		/// Copy all fields.
		/// </summary>
		public clMoodCondition(clMoodCondition obj)
		{
			// Unlike the parameterless constructor, this one neither raises OnObjectCreated nor
			// assigns hashID; HashID creates the hash lazily on first use.
			if (obj == null) return;
			MinMood = obj.MinMood; 
			MaxMood = obj.MaxMood; 
			// Both branches share the reference, whether or not Condition is registered in
			// ClassCreator.StaticObjects.
			if (obj.Condition != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Condition.Static_ObjectID))
				{
					Condition = obj.Condition; 
				}
				else
				{
					Condition = obj.Condition; 
				}
			}
			else Condition = null;
		}

		/// <summary>
		/// Free all classes.
		/// </summary>
		public void Clear()
		{
			// Resets the range to the defaults that Save omits.
			MinMood = (int)default; 
			MaxMood = (int)default; 
			// Condition is shared with any copy and may be a static object, so it is detached
			// rather than cleared.
			Condition = null;
		}

		/// <summary>
		/// Create clone of clMoodCondition class.
		/// </summary>
		public clMoodCondition Clone()
		{
			// The clone shares Condition with this instance.
			return new clMoodCondition(this);
		}

		/// <summary>
		/// Zero means not yet assigned; GetHashCode, Save and the binary writers of an owner use
		/// this value as the object's identity.
		/// </summary>
		int hashID = 0;
		public override int GetHashCode() { return HashID; }
		public int HashID
		{
			get
			{
				// Interlocked.Exchange stores the new hash atomically; this branch runs for
				// instances made by the copy constructor.
				if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}

	///////////////////////////////////// <summary>
	///////////////////////////////////// /// Serialize object fields only to bin format. 
	///////////////////////////////////// /// Does not serialize private fields! 
	///////////////////////////////////// /// </summary>
	///////////////////////////////////// /// <returns>bytes in bin format</returns>
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public void SerializeToBinFileZip(string fileName)
		{
			// Read back with DeserializeFromBinFileZip, which decompresses before parsing.
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		public byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter()) { SerializeBin(bw); return bw.ToArray(); }
		}
		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter()) { SerializeBin(bw); return Utils.CompressData(bw.ToArray()); }
		}
		public void SerializeBin(GBufferWriter bw)
		{
			// Positional layout: type name, MinMood, MaxMood, Condition tag. The layout has no
			// field keys, so DeserializeBin must read the same fields in the same order.
			bw.Write("clMoodCondition");
			bw.Write(MinMood);
			bw.Write(MaxMood);
			// Condition encoding: -1 for null, -2 plus Static_ObjectID for a static object, and
			// otherwise the HashID. The full content follows the HashID only the first time that
			// hash appears in this writer. Example: two owners sharing a Condition with HashID 7
			// write "7, content" and then just "7".
			if (Condition == null) bw.Write(-1);
			else
			if (Condition.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Condition.Static_ObjectID);
			}
			else
			{
				int hh = Condition.HashID;
				bw.Write(hh);
				if (!bw.ContainSavedObject(hh))
				{
					bw.AddToSaveObject(hh);
					// Marked as saved before recursing, so a back-reference inside the nested
					// object writes only its hash.
					Condition.SerializeBin(bw);
				}
			}
		}

	///////////////////////////////////// <summary>
	///////////////////////////////////// /// Serialize object fields only to bin format.
	///////////////////////////////////// /// This function make all data fields unique in the stream
	///////////////////////////////////// /// and does not depend on their order in the class.
	///////////////////////////////////// /// This function in safe with versions of the game.
	///////////////////////////////////// /// Does not serialize private fields! 
	///////////////////////////////////// /// </summary>
	///////////////////////////////////// /// <returns>bytes in bin format</returns>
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
			using (GBufferWriter bw = new GBufferWriter()) { SerializeBinVersionSafe(bw); return bw.ToArray(); }
		}
		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter()) { SerializeBinVersionSafe(bw); return Utils.CompressData(bw.ToArray()); }
		}
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// Version-safe layout: type name, field count, then per field a hash ID key, a
			// name-and-type key, an int end offset and the value.
			bw.Write("clMoodCondition");
			// Must equal the number of field blocks written below; the reader loops over the count
			// it finds in the stream.
			bw.Write(3); // fields count //
			bw.Write(Utils.GetHash(3765894373074271567, 1)); // HashID clMoodCondition.MinMood //
			bw.Write(Utils.GetHash("MinMood", "int"));
			// The offset slot first holds its own position as a placeholder and is patched once
			// the value is written.
			int pos55 = bw.Position;
			bw.Write(pos55);
			bw.Write(MinMood);
			{
				// Example: the slot is written at position 40 and MinMood occupies 44 to 48. The
				// writer seeks back to 40, writes 48, then returns to 48. A reader skipping the
				// field jumps to 48.
				int pos56 = bw.Position;
				bw.Position = pos55;
				bw.Write(pos56);
				bw.Position = pos56;
			}
			bw.Write(Utils.GetHash(5243075050898619269, 1)); // HashID clMoodCondition.MaxMood //
			bw.Write(Utils.GetHash("MaxMood", "int"));
			pos55 = bw.Position;
			bw.Write(pos55);
			bw.Write(MaxMood);
			{
				int pos56 = bw.Position;
				bw.Position = pos55;
				bw.Write(pos56);
				bw.Position = pos56;
			}
			// Condition uses the same tag encoding as SerializeBin, but nested content is written
			// in version-safe form.
			bw.Write(Utils.GetHash(3850759551204856980, 4990679061932117451)); // HashID clMoodCondition.Condition //
			bw.Write(Utils.GetHash("Condition", "clConditionType"));
			pos55 = bw.Position;
			bw.Write(pos55);
			if (Condition == null) bw.Write(-1);
			else
			if (Condition.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Condition.Static_ObjectID);
			}
			else
			{
				int hh = Condition.HashID;
				bw.Write(hh);
				if (!bw.ContainSavedObject(hh))
				{
					bw.AddToSaveObject(hh);
					Condition.SerializeBinVersionSafe(bw);
				}
			}
			{
				// The patched end offset covers the entire nested object, so skipping Condition
				// also skips its content.
				int pos56 = bw.Position;
				bw.Position = pos55;
				bw.Write(pos56);
				bw.Position = pos56;
			}
		}

	///////////////////////////////////// <summary>
	///////////////////////////////////// /// Deserialize object fields only from bin format. 
	///////////////////////////////////// /// Does not deserialize private fields! 
	///////////////////////////////////// /// </summary>
	///////////////////////////////////// /// <param name="data">bytes in bin format</param>
		public void DeserializeFromBinFile(string fileName)
		{
			// A missing file leaves the object unchanged, with no error.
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
		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				// Skips the type name written first by SerializeBin; DeserializeBin(GBufferReader)
				// expects a reader already positioned past it.
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public void DeserializeBinZip(byte[] data)
		{
			byte[] data1 = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(data1, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reads fields in SerializeBin's order, with Condition decoded by the same tag rules as
		/// the ReadField reader, but in positional form.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int cnt = 0;
			MinMood = br.ReadInt32();
			MaxMood = br.ReadInt32();
			cnt = br.ReadInt32();
			if (cnt == -1) Condition = null;
			else if (cnt == -2)
			{
				Int64 _id = br.ReadInt64();
				if (_id != 0 && ClassCreator.StaticObjects.ContainsKey(_id)) Condition = (clConditionType)ClassCreator.StaticObjects[_id];
				else Condition = null;
			}
			else if (br.ContainReadObject(cnt)) Condition = (clConditionType)br.GetReadObject(cnt);
			else
			{
				Condition = ClassCreator.Create(br.ReadString()) as clConditionType;
				if (Condition != null)
				{
					// Registered before reading its body so nested back-references resolve.
					br.AddToReadObject(cnt, Condition);
					Condition.DeserializeBin(br);
				}
			}
		}

		public static clMoodCondition DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0)) { br.ReadString(); return DeserializeObject(br); }
		}
		public static clMoodCondition DeserializeObject(GBufferReader br)
		{
			// Built through the parameterless constructor, so OnObjectCreated fires before the
			// fields are read.
			clMoodCondition obj = new clMoodCondition();
			obj.DeserializeBin(br);
			return obj;
		}

	///////////////////////////////////// <summary>
	///////////////////////////////////// /// Deserialize object fields only from bin format.
	///////////////////////////////////// /// This function in safe with versions of the game.
	///////////////////////////////////// /// Does not deserialize private fields! 
	///////////////////////////////////// /// </summary>
	///////////////////////////////////// /// <param name="data">bytes in bin format</param>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			// Any exception is logged through Error.AddError and reported as false; fields read
			// before the failure keep their new values.
			bool _res = true;
			try
			{
				// The count comes from the stream rather than being fixed at 3, so streams with
				// more or fewer fields still load.
				int _cnt = (int)br.ReadInt32();
				for (int _i = 0; _i < _cnt; _i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception err)
			{
				_res = false;
				Error.AddError(err.Message, "");
			}
			return _res;
		}
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// Each block starts with the two keys and the absolute end position that the writer
			// patched in.
			string HashID = br.ReadString();
			string HashName = br.ReadString();
			int SkipOffset = br.ReadInt32();

			// Lookup order: hash ID first, then name-and-type key, else a skip. A hash-ID miss is
			// logged even when the name key succeeds. Example: a block for a field this class
			// lacks misses both keys, and reading resumes at its recorded end.
			if (ReadField.ContainsKey(HashID)) ReadField[HashID](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clMoodCondition." + HashName + " not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(HashName)) ReadField[HashName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clMoodCondition." + HashName + " not found. Goto next field.", "");
					// SkipOffset is absolute because the writer stored bw.Position values.
					br.Position = SkipOffset;
				}
			}
		}
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				// Skips the leading type name before the field count.
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			byte[] data1 = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(data1, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public static clMoodCondition DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0)) { br.ReadString(); return DeserializeObjectVersionSafe(br); }
		}
		public static clMoodCondition DeserializeObjectVersionSafe(GBufferReader br)
		{
			// Uses the parameterless constructor; read errors only show in the result of
			// DeserializeBinVersionSafe, which is discarded here.
			clMoodCondition obj = new clMoodCondition();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

	///////////////////////////////////// <summary>
	///////////////////////////////////// /// Calc max value for progress
	///////////////////////////////////// /// </summary>
	///////////////////////////////////// /// <param name="pc">progress indicator class</param>
		public void CalcMaxSize(ProgressCalc pc)
		{
			// Mirrors Save: one unit each for the opening and closing items, one per non-default
			// field, and a recursive count for a non-static Condition seen for the first time.
			// Example: MinMood 3, MaxMood 0, Condition null gives MaxValue +2 and IncMax(1).
			pc.MaxValue++;
			if (MinMood != (int)default) pc.IncMax(1);
			if (MaxMood != (int)default) pc.IncMax(1);
			if (Condition != null)
			{
				if (Condition.clConditionType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					// pc.ObjSet spans the whole recursion, so a shared Condition is counted in
					// full only once, matching how Save writes it.
					if (!pc.ObjSet.Contains(Condition.GetHashCode()))
					{
						pc.ObjSet.Add(Condition.GetHashCode());
						Condition.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			pc.MaxValue++;
		}
	///////////////////////////////////// <summary>
	///////////////////////////////////// /// Save full object to string file with binary format. 
	///////////////////////////////////// /// </summary>
	///////////////////////////////////// /// <param name="fileName">file name</param>
	///////////////////////////////////// /// <param name="prg">progress indicator class</param>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			// The progress range is computed before writing so prg knows its total.
			if (prg != null) CalcMaxSize(prg);
			byte[] SaveData = null;
			using (FileStringSaver fso = new FileStringSaver(prg))
			{
				// Builds the whole output in memory and writes it with one WriteAllBytes; SaveStr
				// instead hands the file name to FileStringSaver.
				Save(fso, "clMoodCondition", "21C324FABBDBE70F", ((uint)GetHashCode()).ToString());
				SaveData = fso.ToArray();
			}
			File.WriteAllBytes(fileName, SaveData);

		}
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clMoodCondition", "21C324FABBDBE70F", ((uint)GetHashCode()).ToString());
			}
		}
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// An 'O' item opens the object; with a non-empty objID it also carries class and field
			// IDs, which an owner's Load matches on.
			if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "21C324FABBDBE70F", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			// Default values are not written, and Load then leaves those fields untouched, so
			// loading into a used object keeps its old value for any field that was zero when
			// saved.
			if (MinMood != (int)default) fs.Write(new FSItem('P') { Name = "MinMood", FieldType = "Int", FieldID = "344324FAD0BBFD4F", Value=MinMood.ToString() });
			if (MaxMood != (int)default) fs.Write(new FSItem('P') { Name = "MaxMood", FieldType = "Int", FieldID = "48C324FAD3867B85", Value=MaxMood.ToString() });
			if (Condition != null)
			{
				// A static Condition becomes a 'P' item with StaticID. A non-static one is written
				// as a nested object the first time its hash appears in fs.ObjSet, and afterwards
				// as a 'P' item carrying only the hash.
				if (Condition.clConditionType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Condition", ClassID = "4542742A42718DCB", FieldType = "Class", FieldID = "3570A568DD021494", StaticID = Condition.clConditionType_ObjectID.ToString() });
				}
				else 
				{
					if (!fs.ObjSet.Contains(Condition.GetHashCode()))
					{
						fs.ObjSet.Add(Condition.GetHashCode()); 
						Condition.Save(fs, "Condition", "3570A568DD021494", ((uint)Condition.GetHashCode()).ToString());
					}
					else fs.Write(new FSItem('P') { Name = "Condition", Hash = ((uint)Condition.GetHashCode()).ToString(), ClassID = "4542742A42718DCB", FieldType = "Class", FieldID = "3570A568DD021494" }); 
				}
			}
			// The 'E' item ends the object; Load returns on the first 'E' it reads at this level.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

	///////////////////////////////////// <summary>
	///////////////////////////////////// /// Load full object from string file with binary format. 
	///////////////////////////////////// /// </summary>
	///////////////////////////////////// /// <param name="fileName">File name</param>
	///////////////////////////////////// /// <param name="prg">progress indicator class</param>
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				byte[] data = File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(data, prg))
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
		public void Load(FileStringLoader sr)
		{
			// Items with unrecognised field IDs match no case and are passed over.
			while (!sr.EndFile)
			{
				FSItem _loadItem = sr.Read();
				if (_loadItem.Mode == 'E') return;
				string _fieldID = _loadItem.FieldID;
				switch (_fieldID)
				{
					case "344324FAD0BBFD4F":
					{
						FSItem _fi5 = _loadItem;
						// When the type does not match, items are read and discarded up to the 'E'
						// item with this field ID or the end of file, so a mismatched nested
						// object is skipped whole.
						if (_loadItem.FieldType == "Int")
						{
							if (_fi5.Mode == 'E' ? (_fi5.FieldID == "344324FAD0BBFD4F") : false) break;
							MinMood = _fi5.AsInt();
							break;
						}
						else if (!(_fi5.Mode == 'E' ? (_fi5.FieldID == "344324FAD0BBFD4F") : false)) do _fi5 = sr.Read(); while (!((_fi5.Mode == 'E' ? (_fi5.FieldID == "344324FAD0BBFD4F") : false) || sr.EndFile));
							break;
					}
					case "48C324FAD3867B85":
					{
						FSItem _fi5 = _loadItem;
						if (_loadItem.FieldType == "Int")
						{
							if (_fi5.Mode == 'E' ? (_fi5.FieldID == "48C324FAD3867B85") : false) break;
							MaxMood = _fi5.AsInt();
							break;
						}
						else if (!(_fi5.Mode == 'E' ? (_fi5.FieldID == "48C324FAD3867B85") : false)) do _fi5 = sr.Read(); while (!((_fi5.Mode == 'E' ? (_fi5.FieldID == "48C324FAD3867B85") : false) || sr.EndFile));
							break;
					}
					case "3570A568DD021494":
					{
						FSItem _fi5 = _loadItem;
						// Condition is accepted only as a Class item with the expected class ID.
						if (_loadItem.FieldType == "Class" && _loadItem.ClassID == "4542742A42718DCB")
						{
							if (_fi5.Mode == 'E' ? (_fi5.FieldID == "3570A568DD021494") : false) break;
							{
								long _id = 0;
								uint _hash = 0;
								clConditionType _val = null;
								// Resolution order: StaticID in ClassCreator.StaticObjects, then a
								// hash already loaded into sr.Objects, then, for an opening item,
								// a new clConditionType loaded from the following items. A 'P'
								// item with an unknown hash leaves _val null.
								if (!String.IsNullOrEmpty(_fi5.StaticID) && _fi5.StaticID != "0") Int64.TryParse(_fi5.StaticID, out _id);
								if (_id != 0 && ClassCreator.StaticObjects.ContainsKey(_id)) _val = (clConditionType)ClassCreator.StaticObjects[_id];
								else
								{
									if (!String.IsNullOrEmpty(_fi5.Hash) && _fi5.Hash != "0") uint.TryParse(_fi5.Hash, out _hash);
									if (_hash != 0 && sr.Exists(_hash)) _val = (clConditionType)sr.Objects[_hash];
									else
									{
										if (_fi5.Mode != 'P')
										{
											_val = new clConditionType();
											// Registered before Load runs so nested references to
											// the same hash resolve to it.
											if (_hash != 0) sr.Objects[_hash] = _val;
											_val.Load(sr);
										}
									}
								}
								// Assigned even when resolution fails, in which case Condition
								// becomes null.
								Condition = _val;
							}
						}
						else if (!(_fi5.Mode == 'E' ? (_fi5.FieldID == "3570A568DD021494") : false))
							do _fi5 = sr.Read(); while (!((_fi5.Mode == 'E' ? (_fi5.FieldID == "3570A568DD021494") : false) || sr.EndFile));
						break;
					}
				}
			}
		}

	///////////////////////////////////// <summary>
	///////////////////////////////////// /// Load object fields from mod string. 
	///////////////////////////////////// /// </summary>
	///////////////////////////////////// /// <param name="data">mod data in string format</param>
		public void LoadMod(string data)
		{
			// Parses the text, takes the clMoodCondition item and applies it as a patch; the
			// finally block frees RootObject whether or not patching throws.
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr != null && sr.RootObject != null)
				{
					ReadItem _item = sr.RootObject.ReadObject("clMoodCondition");
					try
					{
						if (_item != null && _item.Fields != null && _item.Fields.Count > 0)
						{
							LoadMod(_item);
						}
					}
					catch (Exception err)
					{
						throw err;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		public void LoadMod(ReadItem sr)
		{
			// for load mod patchs
			if (sr == null) return;
			// Patch semantics: only keys present in the item change fields; absent keys keep
			// current values.
			int clNumber = 0;
			long lgNum = 0;
			ReadItem clobj = null;

			if (sr.Exists("MinMood"))
			{
				MinMood = sr.ReadInt32("MinMood");
			}
			if (sr.Exists("MaxMood"))
			{
				MaxMood = sr.ReadInt32("MaxMood");
			}
			if (sr.Exists("Condition"))
			{
				clobj = sr.ReadObject("Condition");
				if (clobj != null)
				{
					// A ValueID rebinds Condition to a static object from AllStaticObjects, and an
					// unknown ID leaves it unchanged. Without ValueID the nested item patches the
					// current Condition in place.
					if (clobj.Exists("ValueID"))
					{
						lgNum = clobj.ReadInt64("ValueID");
						if (lgNum != 0 && ClassCreator.AllStaticObjects.ContainsKey(lgNum)) Condition = (clConditionType)ClassCreator.AllStaticObjects[lgNum];
					}
					else
					{
						Condition.LoadMod(clobj);
					}
				}
			}

		}

	///////////////////////////////////// <summary>
	///////////////////////////////////// /// Load static object references from mod string. 
	///////////////////////////////////// /// This function not clear object, not create static objects
	///////////////////////////////////// /// and use objects from dictionary ClassCreator.AllStaticObjects.
	///////////////////////////////////// /// Also it not free static objects. 
	///////////////////////////////////// /// </summary>
	///////////////////////////////////// /// <param name="data">mod data in string format</param>
		public void InitMod(string data)
		{
			// Parses like LoadMod but only rebinds static references.
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr != null && sr.RootObject != null)
				{
					ReadItem _item = sr.RootObject.ReadObject("clMoodCondition");
					try
					{
						if (_item != null && _item.Fields != null && _item.Fields.Count > 0)
						{
							InitMod(_item);
						}
					}
					catch (Exception err)
					{
						throw err;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Only Condition can change, and only through a ValueID; MinMood and MaxMood stay as they
		/// are.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			// for load mod patchs
			if (sr == null) return;
			int clNumber = 0;
			long lgNum = 0;
			ReadItem clobj = null;

			if (sr.Exists("Condition"))
			{
				clobj = sr.ReadObject("Condition");
				if (clobj != null)
				{
					if (clobj.Exists("ValueID"))
					{
						lgNum = clobj.ReadInt64("ValueID");
						if (lgNum != 0 && ClassCreator.AllStaticObjects.ContainsKey(lgNum)) Condition = (clConditionType)ClassCreator.AllStaticObjects[lgNum];
					}
				}
			}

		}
		public string Serialize(string tag_name)
		{
			// An empty tag falls back to the class name; Deserialize applies the same default, so
			// both sides agree.
			if (tag_name == "") tag_name = "clMoodCondition";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clMoodCondition";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// The static Deserialize compares this ClassID before reading any field.
			sw.WriteField("ClassID", 2432828883022374671L);
			sw.WriteField("MinMood", MinMood);
			sw.WriteField("MaxMood", MaxMood);
			// A static Condition is written as Condition.ObjectID. Otherwise Condition.Hash is
			// always written, and the nested Condition object only when the hash is not yet in
			// sw.ObjSet.
			if (Condition != null)
			{
				if (Condition.clConditionType_ObjectID != 0)
				{
					sw.WriteField("Condition.ObjectID", Condition.clConditionType_ObjectID);
				}
				else 
				{
					sw.WriteField("Condition.Hash", Condition.GetHashCode());
					if (!sw.ObjSet.Contains(Condition.GetHashCode()))
					{
						Condition.Serialize(sw, "Condition");
						sw.ObjSet.Add(Condition.GetHashCode());
					}
				}
			}
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when the tag is missing or has no fields. When the ClassID differs it
		/// returns a fresh object with default fields.
		/// </summary>
		public static clMoodCondition Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "clMoodCondition";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr != null && sr.RootObject != null)
				{
					ReadItem _item = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (_item != null && _item.Fields != null && _item.Fields.Count > 0)
						{
							clMoodCondition obj = new clMoodCondition();
							long ClassID = _item.ReadInt64("ClassID");
							if (ClassID == 2432828883022374671L) obj.Deserialize(_item, isStatic);
							return obj;
						}
					}
					catch (Exception err)
					{
						throw err;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}

		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// Condition is cleared first, so it stays null unless the text resolves it; MinMood
			// and MaxMood are read unconditionally, not patched.
			Condition = null; 
			if (sr != null)
			{
				int clNumber = 0;
				Int64 lgNum = 0;
				// StaticObjectID is honoured only when isStatic is true. This instance is
				// registered in AllStaticObjects only if the ID is not already taken, so the first
				// registration wins.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
				  clMoodCondition_ObjectID = sr.ReadInt64("StaticObjectID");
				  if (clMoodCondition_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clMoodCondition_ObjectID)) ClassCreator.AllStaticObjects[clMoodCondition_ObjectID] = this;
				}
				MinMood = sr.ReadInt32("MinMood"); 
				MaxMood = sr.ReadInt32("MaxMood"); 
				if (sr.Exists("Condition.ObjectID"))
				{
					lgNum = sr.ReadInt64("Condition.ObjectID");
					// Looked up in StaticObjects; a zero or unknown ID leaves Condition null.
					if (lgNum != 0 && ClassCreator.StaticObjects.ContainsKey(lgNum)) Condition = (clConditionType)ClassCreator.StaticObjects[lgNum];
				}
				else if (sr.Exists("Condition") || sr.Exists("Condition.Hash"))
				{
					// Example: two owners whose text both carries Condition.Hash 12. The first
					// builds the object from its nested item and stores it under 12, and the
					// second reuses it. The object is stored only after Deserialize finishes.
					clNumber = sr.ReadInt32("Condition.Hash");
					if (clNumber != 0 && sr.StringReader.Exists(clNumber))
					{
						Condition = (clConditionType)sr.StringReader.Objects[clNumber];
					}
					else
					{
						Condition = new clConditionType();
						ReadItem clobj = sr.ReadObject("Condition");
						Condition.Deserialize(clobj, isStatic);
						if (clNumber != 0) sr.StringReader.Objects[clNumber] = Condition;
					}
				}
			}
		}

		/// <summary>
		/// Each reader takes its target explicitly because the lambdas in ReadField are static and
		/// shared by all instances.
		/// </summary>
		private delegate void DReadclMoodConditionField(GBufferReader br, clMoodCondition obj);

	}
} ///////////// end of namespace LogicEngine
