/*
 * Holds a list of Skill objects, looks up skills by type, and moves that list through several
 * formats: a compact binary stream, a version-tolerant binary stream with per-field keys and end
 * offsets, a tagged item stream written by FileStringSaver and read by FileStringLoader, and a
 * keyed text format read through GStringReader. It also applies mod data that patches skills, or
 * adds them, by static id. In every stream format, a Skill with a nonzero static id is stored as
 * that id and resolved through ClassCreator.StaticObjects; other skills are written in full once
 * and then referenced by hash, so shared Skill instances come back shared. Readers that take a
 * GBufferReader expect the leading class-name string to be consumed already, and the byte-array
 * entry points do that.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;

namespace LogicEngine
{
	/// <summary>
	/// Тег пользовательской группы способностей
	/// </summary>
	public class SkillSystem : ISerializeBin
	{
		/// <summary>
		/// Static hook that the parameterless constructor runs with each new instance; the copy
		/// constructor does not call it.
		/// </summary>
		static public Action<SkillSystem> OnObjectCreated;
// Start embedded types
		private delegate void DReadSkillSystemField(GBufferReader br, SkillSystem obj);
// End embedded types

		public long				SkillSystem_ObjectID;
		/// <summary>
		/// Maps a field key from the version-safe stream to the code that reads that field into an
		/// instance; the static constructor fills it once.
		/// </summary>
		static Dictionary<string, SkillSystem.DReadSkillSystemField> ReadField;
		/// <summary>
		/// Zero means not yet assigned, and the HashID getter fills it on first use. This matters
		/// for instances made by the copy constructor, because only the parameterless constructor
		/// sets it.
		/// </summary>
		int hashID;

		/// <summary>
		/// Получить значение скилла по типу
		/// </summary>
		public int GetSkillValue(clSkillType type)
		{
			// Returns the Level of the first skill whose Type matches, or 0 when none matches; a
			// missing type gives 0 rather than an error.
			Skill s = GetSkill(type);
			return s != null ? s.Level : 0;
		}

		public Skill GetSkill(clSkillType type)
		{
			// Scans in list order, so with duplicate types the earliest entry wins. Skills must be
			// non-null and hold no null entries here, because each element's Type is read.
			foreach(Skill i in Skills)
				if (i.Type == type)
					return i;

			return null;
		}

		[Description("Название объекта, для отображения в редакторе."),
		Category("Редактор")]
		public string EditorObjectName { get; set; }

		/// <summary>
		/// Read-only view of SkillSystem_ObjectID, which Deserialize sets when loading with
		/// isStatic.
		/// </summary>
		[Description("Статический идентификатор объекта, по которому он будет доступен в логике."),
		Category("Общее")]
		public long Static_ObjectID { get { return SkillSystem_ObjectID; } }

		#region Properties

				/// <summary>
				/// Hash codes come from the assigned HashID rather than the reference, so the
				/// ObjSet checks in Save, Serialize and CalcMaxSize identify skills by this id.
				/// </summary>
				public override int GetHashCode() { return HashID; }
				public int HashID
				{
					get
					{
						if (hashID == 0)
							Interlocked.Exchange(ref hashID, ClassCreator.NewHash);

						return hashID;
					}
				}

				public SkillSystem PrototypeObject = null;
		
				/// <summary>
				/// Starts empty. Entries may be null, and the same Skill may appear more than once;
				/// the binary formats keep both.
				/// </summary>
				public List<Skill> Skills = new List<Skill>();
	
		#endregion //Properties

		/// <summary>
		/// Assigns a fresh hash id before notifying OnObjectCreated, so the hook sees an instance
		/// that has its id but no loaded data.
		/// </summary>
		public SkillSystem()
		{
			hashID = ClassCreator.NewHash;

			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}


		/// <summary>
		/// The base version adds nothing to list and ignores goInDeep.
		/// </summary>
		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}

		~SkillSystem()
		{
		}

		#region Serialization

			/// <summary>
			/// Shares obj's list instance instead of copying it, so later changes made through
			/// either object show in both. A null obj leaves this object unchanged.
			/// </summary>
			public void CopyFrom(SkillSystem obj)
			{
				if (obj == null)
					return ;

				Skills = obj.Skills;
			}

			/// <summary>
			/// Builds a new list. Entries whose static id is registered in
			/// ClassCreator.StaticObjects are shared, other entries are copied with the Skill copy
			/// constructor, and null entries and a null list stay null. A null obj leaves Skills as
			/// the empty list from its initializer.
			/// </summary>
			public SkillSystem(SkillSystem obj)
			{
				if (obj == null)
					return ;
		
							{
								if (obj.Skills != null)
								{
									Skills = new List<Skill>();
									for (int i = 0; i < obj.Skills.Count; i++)
									{
										if (obj.Skills[i] != null)
											if (ClassCreator.StaticObjects.ContainsKey(obj.Skills[i].Static_ObjectID))
											{
												Skills.Add(obj.Skills[i]);
											}
											else
											{
												Skills.Add(new Skill(obj.Skills[i]));
											}
										else
											Skills.Add(null);
									}
								}
								else
									Skills = null;
							}
			}

			/// <summary>
			/// Empties the existing list in place, so an object sharing it through CopyFrom sees it
			/// empty too. A null list stays null.
			/// </summary>
			public void Clear()
			{
				if (Skills != null)
				{
					Skills.Clear();
				}

			}

			public SkillSystem Clone()
			{
				return new SkillSystem(this);
			}

		#region Bin

				public void SerializeToBinFile(string fileName)
				{
					File.WriteAllBytes(fileName, SerializeBin());
				}

				public void SerializeToBinFileZip(string fileName)
				{
					// SerializeBin returns uncompressed bytes, so they are compressed here.
					File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
				}

			public byte[] SerializeBin()
			{
				using (var bw = new GBufferWriter())
				{
					SerializeBin(bw);

					// Uncompressed bytes, as DeserializeBin expects; SerializeBinZip compresses.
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
			/// Layout is the class name, then the item count, or -1 for a null list. Each item is
			/// -1 for null, or -2 followed by the 64-bit static id, or the item's hash id. The hash
			/// id is followed by the item's own record only the first time that id appears in this
			/// writer. Example: [A, null, A] with non-static A of hash id 7 writes 3, 7, A's
			/// record, -1, 7.
			/// </summary>
			public void SerializeBin(GBufferWriter bw)
			{
                bw.Write("SkillSystem");
							{ //"Skills"
								if (Skills == null)
									bw.Write(-1);
								else
								{
									bw.Write(Skills.Count);
									for (int i = 0; i < Skills.Count; i++)
									{
										if (Skills[i] == null)
											bw.Write(-1);
										else
										if (Skills[i].Static_ObjectID != 0) //static object
										{
											bw.Write(-2);
											bw.Write(Skills[i].Static_ObjectID);
										}
										else
										{
											int hashID = Skills[i].HashID;
											bw.Write(hashID);
											// The writer tracks saved ids across the whole write,
											// so a skill shared with other objects serialized
											// through the same writer is also written only once.
											if (!bw.ContainSavedObject(hashID))
											{
												bw.AddToSaveObject(hashID);
												Skills[i].SerializeBin(bw);
											}
										}
									}
								}
							}
			}

			/// <summary>
			/// The leading class name is read and discarded without being checked.
			/// </summary>
			public static SkillSystem DeserializeObject(byte[] data)
			{
				using (GBufferReader br = new GBufferReader(data, 0))
				{
					br.ReadString();
					return DeserializeObject(br);
				}
			}

			/// <summary>
			/// Expects the class name to be consumed already; the new instance's list comes only
			/// from the stream.
			/// </summary>
			public static SkillSystem DeserializeObject(GBufferReader br)
			{
				SkillSystem result = new SkillSystem();
				result.DeserializeBin(br);
				return result;
			}

			/// <summary>
			/// A missing file leaves this object unchanged and reports no error.
			/// </summary>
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
				var buf = Utils.DecompressData(data);

				using (var br = new GBufferReader(buf, 0))
				{
					br.ReadString();
					DeserializeBin(br);
				}
			}

			/// <summary>
			/// Mirrors SerializeBin after the class name. A count of -1 gives a null list and an
			/// item of -1 gives null. An item of -2 reads a static id, which becomes null if it is
			/// not registered. A hash id already seen reuses that object; otherwise a type name is
			/// read and the object is created through ClassCreator.
			/// </summary>
			public void DeserializeBin(GBufferReader br)
			{
							{ //"Skills"
								int tmpCount = 0;
								int tmpID = 0;
								tmpCount = br.ReadInt32();
								if (tmpCount == -1)
									Skills = null;
								else
								{
									Skills = new List<Skill>();

									for (int i = 0; i < tmpCount; i++)
									{
										tmpID = br.ReadInt32();
										if (tmpID == -1)
											Skills.Add(null);
										else
										if (tmpID == -2) //static object
										{
											long staticObjID = br.ReadInt64();
											if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID))
												Skills.Add((Skill)ClassCreator.StaticObjects[staticObjID]);
											else
												Skills.Add(null);
										}
										else //объект нормальный
										if (br.ContainReadObject(tmpID))
											Skills.Add((Skill)br.GetReadObject(tmpID));
										else //создаем новый объект
										{
											Skill tmpField = ClassCreator.Create(br.ReadString()) as Skill;
											if (tmpField != null)
											{
												// Registered before its own fields are read, so
												// references back to it inside its record resolve to
												// this same instance.
												br.AddToReadObject(tmpID, tmpField);
												tmpField.DeserializeBin(br);
											}
											// When ClassCreator does not yield a Skill, null is
											// added and that record's fields are not read.
											Skills.Add(tmpField);
										}
									}
								}
							}
			}

		#endregion //Bin

		#region VersionSafe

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
			/// Uses the same item encoding as SerializeBin. The field is preceded by two keys and a
			/// placeholder, which is later overwritten with the stream position just past the
			/// field, so a reader that does not know the field can jump over it.
			/// </summary>
			public void SerializeBinVersionSafe(GBufferWriter bw)
			{
                bw.Write("SkillSystem");
                bw.Write(1); //field count
							{ //"Skills"
								bw.Write(Utils.GetHash(5988690668087558039L, 4259307398806515781L));
								bw.Write(Utils.GetHash("Skills", "List<Skill>"));

								//резервируем память под длину
								int pos = bw.Position;
								bw.Write((int)pos);

								if (Skills == null)
									bw.Write(-1);
								else
								{
									bw.Write(Skills.Count);
									for (int i = 0; i < Skills.Count; i++)
									{
										if (Skills[i] == null)
											bw.Write(-1);
										else
										if (Skills[i].Static_ObjectID != 0) //static object
										{
											bw.Write(-2);
											bw.Write(Skills[i].Static_ObjectID);
										}
										else
										{
											int hashID = Skills[i].HashID;
											bw.Write(hashID);
											if (!bw.ContainSavedObject(hashID))
											{
												bw.AddToSaveObject(hashID);
												Skills[i].SerializeBinVersionSafe(bw);
											}
										}
									}
								}

								//сохраняем длину
								int size = bw.Position;
								// Goes back to the placeholder and stores the end position there,
								// then returns to the end so later writes append.
								bw.Position = pos;
								bw.Write((int)size);
								bw.Position = size;
							}
			}

			public static SkillSystem DeserializeObjectVersionSafe(byte[] data)
			{
				using (GBufferReader br = new GBufferReader(data, 0))
				{
					br.ReadString();
					return DeserializeObjectVersionSafe(br);
				}
			}

			public static SkillSystem DeserializeObjectVersionSafe(GBufferReader br)
			{
				SkillSystem result = new SkillSystem();
				result.DeserializeBinVersionSafe(br);
				return result;
			}

			/// <summary>
			/// Returns false and logs the message through Error when any read throws; fields read
			/// before the failure stay applied.
			/// </summary>
			public bool DeserializeBinVersionSafe(GBufferReader br)
			{
				bool result = true;
				try
				{
					int tmpCount = br.ReadInt32();
					// The field count is read here; SerializeBinVersionSafe writes it after the
					// class name, which the caller must already have consumed.
					for (int i = 0; i < tmpCount; i++)
					{
						DeserializeFieldVersionSafe(br);
					}
				}
				catch (Exception ex)
				{
					result = false;
					Error.AddError(ex.Message);
				}

				return result;
			}

			/// <summary>
			/// Each field begins with two keys and its end position. The first key is tried, then
			/// the second. If neither has a reader, the stream jumps to the stored end position so
			/// the next field can still be read.
			/// </summary>
			private void DeserializeFieldVersionSafe(GBufferReader br)
			{
				string hashID = br.ReadString();
				string hashName = br.ReadString();
				int startPos = br.ReadInt32();

				if (ReadField.ContainsKey(hashID))
					ReadField[hashID](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashID SkillSystem." + hashName + " not found. Try load by hashName...");

					if (ReadField.ContainsKey(hashName))
						ReadField[hashName](br, this);
					else
					{
						Error.AddError("DeserializeBinVersionSafe: HashName SkillSystem." + hashName + " not found. Goto next field.");
						br.Position = startPos;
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

			/// <summary>
			/// Reads past the class name before handing the reader on; the bool result is dropped
			/// here.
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
				var buf = Utils.DecompressData(data);

				using (var br = new GBufferReader(buf, 0))
				{
					br.ReadString();
					DeserializeBinVersionSafe(br);
				}
			}
		
			/// <summary>
			/// Registers the Skills reader under both keys that SerializeBinVersionSafe writes, so
			/// lookup by either key succeeds.
			/// </summary>
			static SkillSystem()
			{
				ReadField = new Dictionary<string, DReadSkillSystemField>();
				ReadField[Utils.GetHash("Skills", "List<Skill>")] = ReadField[Utils.GetHash(5988690668087558039L, 4259307398806515781L)] = delegate(GBufferReader br, SkillSystem obj)
				{ //"Skills"
					int tmpCount = 0;
					int tmpID = 0;
					tmpCount = br.ReadInt32();
					if (tmpCount == -1)
						obj.Skills = null;
					else
					{
						obj.Skills = new List<Skill>();

						for (int i = 0; i < tmpCount; i++)
						{
							tmpID = br.ReadInt32();
							if (tmpID == -1)
								obj.Skills.Add(null);
							else
							if (tmpID == -2) //static object
							{
								long staticObjID = br.ReadInt64();
								if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID))
									obj.Skills.Add((Skill)ClassCreator.StaticObjects[staticObjID]);
								else
									obj.Skills.Add(null);
							}
							else //объект нормальный
							if (br.ContainReadObject(tmpID))
								obj.Skills.Add((Skill)br.GetReadObject(tmpID));
							else //создаем новый объект
							{
								// Unlike DeserializeBin, nested skills here are read with their
								// version-safe reader.
								Skill tmpField = ClassCreator.Create(br.ReadString()) as Skill;
								if (tmpField != null)
								{
									br.AddToReadObject(tmpID, tmpField);
									tmpField.DeserializeBinVersionSafe(br);
								}
								obj.Skills.Add(tmpField);
							}
						}
					}
				};
			}
			#endregion //VersionSafe
		#endregion //Serialization
		#region Progress
		/// <summary>
		/// Adds one unit to the progress maximum per item Save writes: the object's open and close,
		/// the Skills open, Count and close, and one per element. A first-seen non-static skill
		/// adds its own count instead. Example: two static skills give 2 + 3 + 2 = 7.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc) {
			pc.MaxValue++;

			if (Skills != null)
			{
				pc.IncMax(1);

				pc.IncMax(1);
				for (int i = 0; i < Skills.Count; i++)
				{
					if (Skills[i] != null)
					{
						if (Skills[i].Skill_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						if (!pc.ObjSet.Contains(Skills[i].GetHashCode()))
						{
							// Marks the skill in pc.ObjSet, so a repeated reference counts as a
							// single hash item, matching what Save writes.
							pc.ObjSet.Add(Skills[i].GetHashCode());
							Skills[i].CalcMaxSize(pc);
						}
						else
							pc.IncMax(1);
					}
					else
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}

			pc.MaxValue++;
		}
		#endregion //Progress

		#region Str

		/// <summary>
		/// Sets the progress maximum first when prg is given, then builds the whole item stream in
		/// memory and writes the file only afterwards. SaveStr instead hands the file name to
		/// FileStringSaver.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);

			byte[] buffer = null;
			using (var fs = new FileStringSaver(prg))
			{
				Save(fs, "SkillSystem", "531C1A69510E3CE5" ,((uint)GetHashCode()).ToString());
				buffer = fs.ToArray();
			}

			File.WriteAllBytes(fileName, buffer);
		}

		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);

			using (var fs = new FileStringSaver(fileName, prg))
				Save(fs, "SkillSystem", "531C1A69510E3CE5" ,((uint)GetHashCode()).ToString());
		}

		/// <summary>
		/// Writes an 'O' item that opens the object, nested items for Skills, and an 'E' item that
		/// closes it; Load matches on the class and field ids in these items. When objID is empty,
		/// as for nested skills, the open item carries only name, key and hash.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O') {Name=objName, FieldType="Class", ClassID="531C1A69510E3CE5", FieldID=objID, KeyValue=key, Hash=objHash});
			else
				fs.Write(new FSItem('O') {Name=objName, KeyValue=key, Hash=objHash});
			if (Skills != null)
			{
				fs.Write(new FSItem('O') {Name="Skills", FieldID="531C1A6EE50E3F97", ListType="List", FieldType="Class", ClassID="3B1C19832F0E3045", Hash=((uint)Skills.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') {Name="Count", FieldType="Int", Value=Skills.Count.ToString()});
				for (int f1 = 0; f1 < Skills.Count; f1++)
				{
					if (Skills[f1] != null)
					{

						// A skill with a nonzero Skill_ObjectID is written as its id only. A
						// first-seen skill is written in full under its hash, a repeat only as its
						// hash, and null as the value "null".
						if (Skills[f1].Skill_ObjectID != 0)
							fs.Write(new FSItem('P') {Name="Skills["+f1+"]", StaticID=Skills[f1].Skill_ObjectID.ToString()});
						else
							if (!fs.ObjSet.Contains(Skills[f1].GetHashCode()))
							{
								fs.ObjSet.Add(Skills[f1].GetHashCode());
								Skills[f1].Save(fs, "Skills["+f1+"]", "", ((uint)Skills[f1].GetHashCode()).ToString());
							}
							else
								fs.Write(new FSItem('P') {Name="Skills["+f1+"]",Hash=((uint)Skills[f1].GetHashCode()).ToString()});
					}
					else
						fs.Write(new FSItem('P') {Name="Skills["+f1+"]", Value="null"});
				}
				fs.Write(new FSItem('E') {Name="Skills", FieldID="531C1A6EE50E3F97"});
			}
			fs.Write(new FSItem('E') {Name=objName, FieldID=objID});
		}

		/// <summary>
		/// A missing file leaves this object unchanged.
		/// </summary>
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				byte[] buffer = File.ReadAllBytes(fileName);
				using (var fs = new FileStringLoader(buffer, prg))
					Load(fs);
			}
			}

		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
				using (var fs = new FileStringLoader(fileName, prg))
					Load(fs);
			}

		/// <summary>
		/// Reads items until the 'E' that closes this object; items with other field ids are read
		/// and dropped.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				var item = sr.Read();
				if (item.Mode == 'E') return;
				switch (item.FieldID)
				{
					case "531C1A6EE50E3F97":
					var nextItem = item;
					// Acts only when the list type, field type and class id all match what Save
					// writes; otherwise the whole Skills block is skipped below.
					if ((item.ListType == "List") && (item.FieldType == "Class") && (item.ClassID == "3B1C19832F0E3045"))
					{
						nextItem = sr.Read();
						int tmpCount;
						// An unparsable count yields 0 and therefore an empty list.
						int.TryParse(nextItem.Value, out tmpCount);
						// Pre-filled with nulls, so entries left unresolved stay null.
						Skills = new List<Skill>(new Skill[tmpCount]);
						for (int i = 0; i < tmpCount; i++)
						{
							nextItem = sr.Read();
							// An early close of the Skills block ends the loop and leaves the
							// remaining slots null.
							if ((nextItem.Mode == 'E') && (nextItem.FieldID == "531C1A6EE50E3F97"))
								break;
							long staticObjectID = 0;
							uint hash = 0;
							Skill tmpObj = null;
							if (!String.IsNullOrEmpty(nextItem.StaticID) && nextItem.StaticID != "0")
								Int64.TryParse(nextItem.StaticID, out staticObjectID);
							if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
								tmpObj = (Skill)ClassCreator.StaticObjects[staticObjectID];
							else
							{
								if (!String.IsNullOrEmpty(nextItem.Hash) && nextItem.Hash != "0")
									uint.TryParse(nextItem.Hash, out hash);
								// A hash already in sr.Objects reuses that object. An unknown hash
								// on a 'P' item, or a "null" value, leaves the slot null; only an
								// item that opens a nested object creates a new Skill.
								if (hash != 0 && sr.Exists(hash))
									tmpObj = (Skill)sr.Objects[hash];
								else
								if (nextItem.Mode != 'P')
								{
									tmpObj = new Skill();
									// Registered before loading, so later hash references inside
									// or after it resolve to this instance.
									if (hash != 0)
										sr.Objects[hash] = tmpObj;
									tmpObj.Load(sr);
								}
							}
							Skills[i] = tmpObj;
						}
						}
					// Unless the loop stopped on the Skills close item, this reads forward to that
					// item or to the end of the file, so the outer loop resumes after the block.
					// Example: with two elements, the last item read is the second element, so
					// this step consumes the close.
					if ((nextItem.Mode != 'E') || (nextItem.Mode == 'E') && (nextItem.FieldID != "531C1A6EE50E3F97"))
					{
						do
						{
							nextItem = sr.Read();
						} while (((nextItem.Mode != 'E') || (nextItem.FieldID != "531C1A6EE50E3F97")) && (!sr.EndFile));
					}
					break;
				}
			}
			}
		#endregion //Str

		#region LocMod
		/// <summary>
		/// Parses the text and applies only a non-empty SkillSystem object; the root is freed in
		/// finally whether or not applying it throws.
		/// </summary>
		public void LoadMod(string data)
		{
			using (var reader = new GStringReader(data)) {
				if (reader.RootObject != null) {
					var readList = reader.RootObject.ReadObject("SkillSystem");
					try {
						if (readList != null && readList.Fields != null && readList.Fields.Count > 0) {
							LoadMod(readList);
						}
					} catch (Exception e) {
						throw e;
					} finally {
						reader.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// For each entry under Skills with a nonzero StaticObjectID, an existing skill with that
		/// Static_ObjectID is patched from the entry. Otherwise a new Skill is loaded from it,
		/// appended, and registered in both static tables under its Skill_ObjectID. Entries without
		/// a nonzero id are ignored, and Skills must be non-null when any entry has one.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			long staticObjID = 0;
			ReadItem objList;
			objList = sr.ReadObject("Skills");
			if (objList != null)
				foreach(KeyValuePair<string, ReadItem> i in objList.Fields)
				{
					staticObjID = 0;
					if (i.Value.Exists("StaticObjectID")) staticObjID = i.Value.ReadInt64("StaticObjectID");
					if (staticObjID != 0)
					{
						Skill tmpItem = null;
						// Matching is by Static_ObjectID, while new items get their id through
						// Skill_ObjectID.
						foreach(Skill j in Skills)
						{
							if (j != null && j.Static_ObjectID == staticObjID) {
								tmpItem = j;
								break;
							}
						}
						if (tmpItem != null) {
							tmpItem.LoadMod(i.Value);
						} else {
							if (sr.Exists("Skills")) {
				tmpItem = new Skill();
								tmpItem.LoadMod(i.Value);
								Skills.Add(tmpItem);
								if (i.Value.Exists("StaticObjectID"))
								{
									tmpItem.Skill_ObjectID = i.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[tmpItem.Skill_ObjectID] = tmpItem;
									ClassCreator.AllStaticObjects[tmpItem.Skill_ObjectID] = tmpItem;
								}
				}
						}
					}
		}
		}
		#endregion //LocMod

		#region LocRes
		public void InitMod(string data)
		{
			using (var reader = new GStringReader(data)) {
				if (reader.RootObject != null) {
					var readList = reader.RootObject.ReadObject("SkillSystem");
					try {
						if (readList != null && readList.Fields != null && readList.Fields.Count > 0) {
							InitMod(readList);
						}
					} catch (Exception e) {
						throw e;
					} finally {
						reader.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Uses the same matching as LoadMod but only updates existing skills; entries with no
		/// matching skill are dropped.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			long staticObjID = 0;
			ReadItem objList;
			objList = sr.ReadObject("Skills");
			if (objList != null)
				foreach(KeyValuePair<string, ReadItem> i in objList.Fields)
				{
					staticObjID = 0;
					if (i.Value.Exists("StaticObjectID")) staticObjID = i.Value.ReadInt64("StaticObjectID");
					if (staticObjID != 0)
					{
						Skill tmpItem = null;
						foreach(Skill j in Skills)
						{
							if (j != null && j.Static_ObjectID == staticObjID) {
								tmpItem = j;
								break;
							}
						}
						if (tmpItem != null) {
							tmpItem.InitMod(i.Value);
						}
					}
		}
		}
		#endregion //LocRes

		#region XmlStr

		/// <summary>
		/// An empty tag_name becomes "SkillSystem".
		/// </summary>
		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "SkillSystem";
			using (var writer = new GStringWriter()) {
				Serialize(writer, tag_name);
				return writer.ToString();
			}
		}

		/// <summary>
		/// Writes a ClassID field that Deserialize checks, then a Skills object with Count. Each
		/// element gets either its Skill_ObjectID, or its hash followed by a nested object the
		/// first time that hash is seen in sw. Null elements write no key, and a null list writes
		/// no Skills object.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "SkillSystem";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 5988690644129692901);
						if (Skills != null)
						{
							sw.WriteObject("Skills");
							sw.WriteField("Count", Skills.Count);
							for (int f1=0; f1 < Skills.Count; f1++)
							{
								if (Skills[f1] != null)
								{

									if (Skills[f1].Skill_ObjectID != 0)
										sw.WriteField("Skills["+f1+"].ObjectID", Skills[f1].Skill_ObjectID);
									else
									{
										sw.WriteField("Skills["+f1+"].Hash", Skills[f1].GetHashCode());
										if (!sw.ObjSet.Contains(Skills[f1].GetHashCode()))
										{
											Skills[f1].Serialize(sw, "Skills["+f1+"]");
											sw.ObjSet.Add(Skills[f1].GetHashCode());
										}
									}
								}
							}
							sw.WriteEndObject("Skills");
						}
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when the text has no root or no non-empty object under tag_name. A ClassID
		/// other than this class's yields an empty instance rather than null.
		/// </summary>
		public static SkillSystem Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "SkillSystem";
			using (var reader = new GStringReader(data)) {
				if (reader.RootObject != null) {
					var readList = reader.RootObject.ReadObject(tag_name);
					try {
						if (readList != null && readList.Fields != null && readList.Fields.Count > 0) {
							SkillSystem tmpItem = new SkillSystem();
							long EContext_Type  = readList.ReadInt64("ClassID");
							if (EContext_Type == 5988690644129692901) tmpItem.Deserialize(readList, isStatic);
							return tmpItem;
						}
					} catch (Exception e) {
						throw e;
					} finally {
						reader.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Starts from an empty list, so a missing Skills object reads back as empty, not null.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Skills = new List<Skill>();
			if (sr != null) {
				int tmpHash = 0;
				long staticObjID = 0;
				ReadItem objList;
				// With isStatic, the stored StaticObjectID becomes this object's id, and the
				// object is registered in AllStaticObjects unless that id is already taken.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					SkillSystem_ObjectID = sr.ReadInt64("StaticObjectID");
					if (SkillSystem_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(SkillSystem_ObjectID))
						ClassCreator.AllStaticObjects[SkillSystem_ObjectID] = this;
				}
				objList = sr.ReadObject("Skills");
				if (objList!= null) {
					int listCount = objList.ReadInt32("Count");
					Skills = new List<Skill>(new Skill[listCount]);
					for (int i = 0; i < listCount; i++)
					{
						// For each index, an ObjectID key resolves through StaticObjects and stays
						// null if the id is unknown. A hash the reader already knows reuses that
						// object; otherwise a nested object is read into a new Skill, which is
						// then stored under its hash. Indexes with neither key stay null, which is
						// how Serialize leaves null elements.
						if (objList.Exists("Skills["+i+"].ObjectID"))
						{
							staticObjID = objList.ReadInt64("Skills["+i+"].ObjectID");
							if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID))
								Skills[i] = (Skill)ClassCreator.StaticObjects[staticObjID];
						}
						else
						if (objList.Exists("Skills["+i+"]") || objList.Exists("Skills["+i+"].Hash"))
						{
							tmpHash = objList.ReadInt32("Skills["+i+"].Hash");
							if (tmpHash != 0 && objList.StringReader.Exists(tmpHash))
							{
								Skills[i] = (Skill)objList.StringReader.Objects[tmpHash];
							}
							else
							{
								Skills[i] = new Skill();
								var tmpObject = objList.ReadObject("Skills["+i+"]");
								Skills[i].Deserialize(tmpObject, isStatic);
								if (tmpHash != 0)
									objList.StringReader.Objects[tmpHash] = Skills[i];
							}
						}
					}
				}
			}
		}

		#endregion //XmlStr
	}
}
