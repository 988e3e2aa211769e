/*
 * Stores one craft definition (ID, a list of ability items, name and description tag IDs, a skill
 * type, max skill experience, difficulty and a quest type) and moves it through four persistence
 * formats. These are a plain binary layout read back in strict field order, a version-safe binary
 * layout whose fields carry hash keys and an end offset, a line-item text format built from FSItem
 * records, and a GStringWriter/ReadItem tree that LoadMod and InitMod also use to patch a live
 * object. In every writer, a referenced object is emitted as its static object ID when it has one,
 * as a bare hash when this pass has already written it, or inline otherwise. Every reader resolves
 * these through ClassCreator's static tables or the reader's own object table, so shared
 * references come back as shared instances. Each reader must consume fields in exactly the order
 * and shape its matching writer produced.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace LogicEngine
{
	/// <summary>
	/// Craft definition record; it keeps the text of its name and description outside itself, as
	/// tag IDs resolved through TagValues.
	/// </summary>
	public class clCraftType : BaseObject, ISerializeBin
	{
		/// <summary>
		/// Global hook called with each instance built by the parameterless constructor; the copy
		/// constructor does not chain to it, so clones made through Clone do not raise it.
		/// </summary>
		public static Action<clCraftType> OnObjectCreated;
		/// <summary>
		/// Static object ID of this instance, exposed through Static_ObjectID; it is set only by
		/// Deserialize when isStatic is true, and zero means the instance is not a registered
		/// static object.
		/// </summary>
		public long clCraftType_ObjectID;
		/// <summary>
		/// Dispatch table for version-safe reading: DeserializeFieldVersionSafe looks up a field
		/// key here and calls the delegate, which must consume exactly the bytes
		/// SerializeBinVersionSafe wrote for that field. Keys are built by Utils.GetHash from the
		/// field name and type, and the static constructor adds a second key per field.
		/// </summary>
		private static Dictionary<string, DReadclCraftTypeField> ReadField = new Dictionary<string, DReadclCraftTypeField>
		{
			{
				Utils.GetHash("ID", "long"),
				(DReadclCraftTypeField)delegate(GBufferReader br, clCraftType obj)
				{
					obj.ID = br.ReadInt64();
				}
			},
			{
				Utils.GetHash("AbItems", "List<clAbilityItem>"),
				(DReadclCraftTypeField)delegate(GBufferReader br, clCraftType obj)
				{
					// num holds the per-item marker and num2 the item count; both are reused for
					// every entry.
					int num = 0;
					int num2 = 0;
					num2 = br.ReadInt32();
					// A count of -1 restores a null list, which stays distinct from an empty list
					// written with count 0.
					if (num2 == -1)
					{
						obj.AbItems = null;
					}
					else
					{
						obj.AbItems = new List<clAbilityItem>();
						for (int i = 0; i < num2; i++)
						{
							// Marker per item: -1 is a null entry, -2 means a static object ID
							// follows, and any other value is the item's hash, either seen earlier
							// in this read or followed by a type name and body.
							num = br.ReadInt32();
							if (num == -1)
							{
								obj.AbItems.Add(null);
							}
							else if (num == -2)
							{
								long num3 = br.ReadInt64();
								// An ID of zero or one missing from ClassCreator.StaticObjects
								// still adds a null, so later items keep their list positions.
								if (num3 != 0L && ClassCreator.StaticObjects.ContainsKey(num3))
								{
									// If the registered object is not a clAbilityItem, the cast
									// throws, and DeserializeBinVersionSafe catches that, logs it
									// and returns false.
									obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[num3]);
								}
								else
								{
									obj.AbItems.Add(null);
								}
							}
							else if (br.ContainReadObject(num))
							{
								obj.AbItems.Add((clAbilityItem)br.GetReadObject(num));
							}
							else
							{
								// The nested writer puts its type name first, as this class's
								// writer does with "clCraftType", so the name is read here to pick
								// the class to create.
								clAbilityItem clAbilityItem = ClassCreator.Create(br.ReadString()) as clAbilityItem;
								if (clAbilityItem != null)
								{
									// The new item is registered under its hash before its body is
									// read, so a reference to the same hash inside that body
									// resolves to this instance instead of creating another.
									br.AddToReadObject(num, clAbilityItem);
									clAbilityItem.DeserializeBinVersionSafe(br);
								}
								// When Create returns null or a non-clAbilityItem object, the slot
								// is filled with null.
								obj.AbItems.Add(clAbilityItem);
							}
						}
					}
				}
			},
			{
				Utils.GetHash("Name", "long"),
				(DReadclCraftTypeField)delegate(GBufferReader br, clCraftType obj)
				{
					// Only the tag ID is stored; the Name property turns it into text on each
					// read.
					obj.Name_TagID = br.ReadInt64();
				}
			},
			{
				Utils.GetHash("Description", "long"),
				(DReadclCraftTypeField)delegate(GBufferReader br, clCraftType obj)
				{
					obj.Description_TagID = br.ReadInt64();
				}
			},
			{
				Utils.GetHash("SkillType", "clSkillType"),
				(DReadclCraftTypeField)delegate(GBufferReader br, clCraftType obj)
				{
					// Same -1, -2, seen-hash or inline marker scheme as the list items, for a
					// single reference.
					int num = 0;
					num = br.ReadInt32();
					if (num == -1)
					{
						obj.SkillType = null;
					}
					else if (num == -2)
					{
						long num2 = br.ReadInt64();
						if (num2 != 0L && ClassCreator.StaticObjects.ContainsKey(num2))
						{
							obj.SkillType = (clSkillType)ClassCreator.StaticObjects[num2];
						}
						else
						{
							obj.SkillType = null;
						}
					}
					else if (br.ContainReadObject(num))
					{
						obj.SkillType = (clSkillType)br.GetReadObject(num);
					}
					else
					{
						// The inline body is read with the version-safe reader because
						// SerializeBinVersionSafe writes nested objects in that format.
						obj.SkillType = ClassCreator.Create(br.ReadString()) as clSkillType;
						if (obj.SkillType != null)
						{
							br.AddToReadObject(num, obj.SkillType);
							obj.SkillType.DeserializeBinVersionSafe(br);
						}
					}
				}
			},
			{
				Utils.GetHash("MaxSkillExp", "int"),
				(DReadclCraftTypeField)delegate(GBufferReader br, clCraftType obj)
				{
					obj.MaxSkillExp = br.ReadInt32();
				}
			},
			{
				Utils.GetHash("Dificulty", "int"),
				(DReadclCraftTypeField)delegate(GBufferReader br, clCraftType obj)
				{
					obj.Dificulty = br.ReadInt32();
				}
			},
			{
				Utils.GetHash("QuestType", "clQuestType"),
				(DReadclCraftTypeField)delegate(GBufferReader br, clCraftType obj)
				{
					int num = 0;
					num = br.ReadInt32();
					if (num == -1)
					{
						obj.QuestType = null;
					}
					else if (num == -2)
					{
						long num2 = br.ReadInt64();
						if (num2 != 0L && ClassCreator.StaticObjects.ContainsKey(num2))
						{
							obj.QuestType = (clQuestType)ClassCreator.StaticObjects[num2];
						}
						else
						{
							obj.QuestType = null;
						}
					}
					else if (br.ContainReadObject(num))
					{
						obj.QuestType = (clQuestType)br.GetReadObject(num);
					}
					else
					{
						obj.QuestType = ClassCreator.Create(br.ReadString()) as clQuestType;
						if (obj.QuestType != null)
						{
							br.AddToReadObject(num, obj.QuestType);
							obj.QuestType.DeserializeBinVersionSafe(br);
						}
					}
				}
			}
		};

		/// <summary>
		/// Adds a second key for every field, computed by Utils.GetHash from numeric argument pairs
		/// and pointing at the same delegate as the name/type key. SerializeBinVersionSafe writes
		/// this numeric key first, so it is the key DeserializeFieldVersionSafe tries first; the
		/// name/type key is its fallback.
		/// </summary>
		static clCraftType()
		{
			ReadField[Utils.GetHash(3567536618255688389L, 8L)] = ReadField[Utils.GetHash("ID", "long")];
			ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")];
			ReadField[Utils.GetHash(1027572013989679628L, 8L)] = ReadField[Utils.GetHash("Name", "long")];
			ReadField[Utils.GetHash(4234134948715806201L, 8L)] = ReadField[Utils.GetHash("Description", "long")];
			ReadField[Utils.GetHash(6287776378839298027L, 2468577795889826115L)] = ReadField[Utils.GetHash("SkillType", "clSkillType")];
			ReadField[Utils.GetHash(1928291939683902397L, 1L)] = ReadField[Utils.GetHash("MaxSkillExp", "int")];
			ReadField[Utils.GetHash(4396264535715280111L, 1L)] = ReadField[Utils.GetHash("Dificulty", "int")];
			ReadField[Utils.GetHash(649374941658949166L, 451068957113019428L)] = ReadField[Utils.GetHash("QuestType", "clQuestType")];
		}

		/// <summary>
		/// Looks up the text for Name_TagID in TagValues; when OnGetTag_Name is set, the looked-up
		/// text is passed through that hook and the hook's return value is used instead.
		/// </summary>
		public string Name
		{
			get
			{
				if (OnGetTag_Name == null)
				{
					return TagValues.GetValue(Name_TagID);
				}
				return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
			}
		}

		/// <summary>
		/// Same as Name, using Description_TagID and the OnGetTag_Description hook.
		/// </summary>
		public string Description
		{
			get
			{
				if (OnGetTag_Description == null)
				{
					return TagValues.GetValue(Description_TagID);
				}
				return OnGetTag_Description(this, TagValues.GetValue(Description_TagID));
			}
		}

		/// <summary>
		/// Reads Name twice, so a set OnGetTag_Name hook runs twice per call; the fixed text is
		/// returned only when the resolved name is null.
		/// </summary>
		public override string ToString()
		{
			if (Name != null)
			{
				return Name;
			}
			return "*No craft name*";
		}

		public string Image;

		/// <summary>
		/// Per-instance override for Name; it receives this object and the text looked up from
		/// TagValues.
		/// </summary>
		public DOnGetTagValue<clCraftType> OnGetTag_Name = null;

		/// <summary>
		/// Nonzero by default, so Save writes a Name item unless the value is set to zero.
		/// </summary>
		public long Name_TagID = 1027572013989679628L;

		public DOnGetTagValue<clCraftType> OnGetTag_Description = null;

		public long Description_TagID = 4234134948715806201L;

		public clSkillType SkillType = null;

		public int MaxSkillExp = 0;

		public int Dificulty = 0;

		public clQuestType QuestType = null;

		public override string EditorObjectName
		{
			get;
			set;
		}

		/// <summary>
		/// Other objects that hold this one read this to decide whether to write it as a static
		/// reference or inline.
		/// </summary>
		public override long Static_ObjectID
		{
			get
			{
				return clCraftType_ObjectID;
			}
		}

		/// <summary>
		/// Raises OnObjectCreated after the field initializers have run, so the hook sees the
		/// default tag IDs and null references.
		/// </summary>
		public clCraftType()
		{
			if (OnObjectCreated != null)
			{
				OnObjectCreated(this);
			}
		}

		/// <summary>
		/// Adds no fields of its own; the list is filled by the base implementation.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		~clCraftType()
		{
		}

		/// <summary>
		/// Shallow copy: the AbItems list and the SkillType and QuestType objects are shared
		/// afterwards, so adding to one object's list changes the other's. A null argument leaves
		/// this object unchanged.
		/// </summary>
		public void CopyFrom(clCraftType obj)
		{
			if (obj != null)
			{
				ID = obj.ID;
				AbItems = obj.AbItems;
				SkillType = obj.SkillType;
				MaxSkillExp = obj.MaxSkillExp;
				Dificulty = obj.Dificulty;
				QuestType = obj.QuestType;
				Image = obj.Image;
			}
		}

		/// <summary>
		/// Builds a copy with a fresh ID from Uin.NewUIN and its own AbItems list. Items whose
		/// Static_ObjectID is registered in ClassCreator.StaticObjects are shared, other non-null
		/// items are copied with the clAbilityItem copy constructor, and nulls stay null. SkillType
		/// and QuestType are shared in both branches. A null argument leaves every field at its
		/// initializer.
		/// </summary>
		public clCraftType(clCraftType obj)
		{
			if (obj != null)
			{
				ID = Uin.NewUIN;
				if (obj.AbItems != null)
				{
					AbItems = new List<clAbilityItem>();
					for (int i = 0; i < obj.AbItems.Count; i++)
					{
						if (obj.AbItems[i] != null)
						{
							if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
							{
								AbItems.Add(obj.AbItems[i]);
							}
							else
							{
								AbItems.Add(new clAbilityItem(obj.AbItems[i]));
							}
						}
						else
						{
							AbItems.Add(null);
						}
					}
				}
				else
				{
					AbItems = null;
				}
				// The tag IDs are copied, so the copy resolves to the same name and description
				// text.
				Name_TagID = obj.Name_TagID;
				Description_TagID = obj.Description_TagID;
				if (obj.SkillType != null)
				{
					if (ClassCreator.StaticObjects.ContainsKey(obj.SkillType.Static_ObjectID))
					{
						SkillType = obj.SkillType;
					}
					else
					{
						SkillType = obj.SkillType;
					}
				}
				else
				{
					SkillType = null;
				}
				MaxSkillExp = obj.MaxSkillExp;
				Dificulty = obj.Dificulty;
				if (obj.QuestType != null)
				{
					if (ClassCreator.StaticObjects.ContainsKey(obj.QuestType.Static_ObjectID))
					{
						QuestType = obj.QuestType;
					}
					else
					{
						QuestType = obj.QuestType;
					}
				}
				else
				{
					QuestType = null;
				}
			}
		}

		/// <summary>
		/// Calls Clear on SkillType and QuestType, so both must be non-null before calling; the
		/// scalars go back to 0 and everything else is left to the base class.
		/// </summary>
		public override void Clear()
		{
			SkillType.Clear();
			MaxSkillExp = 0;
			Dificulty = 0;
			QuestType.Clear();
			base.Clear();
		}

		/// <summary>
		/// Goes through the copy constructor, so the clone gets a new ID and does not raise
		/// OnObjectCreated.
		/// </summary>
		public clCraftType Clone()
		{
			return new clCraftType(this);
		}

		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public override void SerializeToBinFileZip(string fileName)
		{
			// Compressed with Utils.CompressData; DeserializeFromBinFileZip is the matching
			// reader.
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// Returns the class name followed by the plain field layout; DeserializeBin(byte[]) skips
		/// that name before reading the fields.
		/// </summary>
		public override byte[] SerializeBin()
		{
			using (GBufferWriter gBufferWriter = new GBufferWriter())
			{
				SerializeBin(gBufferWriter);
				return gBufferWriter.ToArray();
			}
		}

		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter gBufferWriter = new GBufferWriter())
			{
				SerializeBin(gBufferWriter);
				return Utils.CompressData(gBufferWriter.ToArray());
			}
		}

		/// <summary>
		/// Plain layout in fixed order: class name, ID, list count or -1 with each item, both tag
		/// IDs, the skill type reference, MaxSkillExp, Dificulty, then the quest type reference.
		/// DeserializeBin reads the same sequence with no field keys, so any change here needs the
		/// same change there.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clCraftType");
			bw.Write(ID);
			if (AbItems == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] == null)
					{
						bw.Write(-1);
					}
					else if (AbItems[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else
					{
						// The hash is written every time, but the body only the first time the
						// writer sees it. For example, one item placed twice in the list becomes
						// hash and body, then just the hash, and the reader hands back the same
						// instance for both slots.
						int hashID = AbItems[i].HashID;
						bw.Write(hashID);
						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							AbItems[i].SerializeBin(bw);
						}
					}
				}
			}
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			if (SkillType == null)
			{
				bw.Write(-1);
			}
			else if (SkillType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(SkillType.Static_ObjectID);
			}
			else
			{
				int hashID2 = SkillType.HashID;
				bw.Write(hashID2);
				if (!bw.ContainSavedObject(hashID2))
				{
					bw.AddToSaveObject(hashID2);
					SkillType.SerializeBin(bw);
				}
			}
			bw.Write(MaxSkillExp);
			bw.Write(Dificulty);
			if (QuestType == null)
			{
				bw.Write(-1);
			}
			else if (QuestType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(QuestType.Static_ObjectID);
			}
			else
			{
				int hashID3 = QuestType.HashID;
				bw.Write(hashID3);
				if (!bw.ContainSavedObject(hashID3))
				{
					bw.AddToSaveObject(hashID3);
					QuestType.SerializeBin(bw);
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
			using (GBufferWriter gBufferWriter = new GBufferWriter())
			{
				SerializeBinVersionSafe(gBufferWriter);
				return gBufferWriter.ToArray();
			}
		}

		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter gBufferWriter = new GBufferWriter())
			{
				SerializeBinVersionSafe(gBufferWriter);
				return Utils.CompressData(gBufferWriter.ToArray());
			}
		}

		/// <summary>
		/// Each field is written as a block: the numeric key, the name/type key, an int
		/// placeholder, then the value, after which the placeholder is overwritten with the offset
		/// where the block ends. The reader uses that offset to jump over fields it has no entry
		/// for. The class name comes first, then a field count.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clCraftType");
			// The field count must equal the number of blocks written below, because
			// DeserializeBinVersionSafe calls DeserializeFieldVersionSafe exactly that many times.
			bw.Write(8);
			bw.Write(Utils.GetHash(3567536618255688389L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
			// The current offset is written only to reserve the slot. For example, with the slot
			// at 100 and the writer at 112 after ID, 112 is written at 100 and writing resumes at
			// 112.
			int position = bw.Position;
			bw.Write(position);
			bw.Write(ID);
			int position2 = bw.Position;
			bw.Position = position;
			bw.Write(position2);
			bw.Position = position2;
			bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			position = bw.Position;
			bw.Write(position);
			if (AbItems == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] == null)
					{
						bw.Write(-1);
					}
					else if (AbItems[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else
					{
						int hashID = AbItems[i].HashID;
						bw.Write(hashID);
						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							// Inline items use the version-safe layout too, matching the ReadField
							// delegate that calls DeserializeBinVersionSafe on them.
							AbItems[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// The end offset is taken after the whole list, including any inline item bodies, so
			// skipping this field jumps over all of them.
			position2 = bw.Position;
			bw.Position = position;
			bw.Write(position2);
			bw.Position = position2;
			bw.Write(Utils.GetHash(1027572013989679628L, 8L));
			bw.Write(Utils.GetHash("Name", "long"));
			position = bw.Position;
			bw.Write(position);
			bw.Write(Name_TagID);
			position2 = bw.Position;
			bw.Position = position;
			bw.Write(position2);
			bw.Position = position2;
			bw.Write(Utils.GetHash(4234134948715806201L, 8L));
			bw.Write(Utils.GetHash("Description", "long"));
			position = bw.Position;
			bw.Write(position);
			bw.Write(Description_TagID);
			position2 = bw.Position;
			bw.Position = position;
			bw.Write(position2);
			bw.Position = position2;
			bw.Write(Utils.GetHash(6287776378839298027L, 2468577795889826115L));
			bw.Write(Utils.GetHash("SkillType", "clSkillType"));
			position = bw.Position;
			bw.Write(position);
			if (SkillType == null)
			{
				bw.Write(-1);
			}
			else if (SkillType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(SkillType.Static_ObjectID);
			}
			else
			{
				int hashID2 = SkillType.HashID;
				bw.Write(hashID2);
				if (!bw.ContainSavedObject(hashID2))
				{
					bw.AddToSaveObject(hashID2);
					SkillType.SerializeBinVersionSafe(bw);
				}
			}
			position2 = bw.Position;
			bw.Position = position;
			bw.Write(position2);
			bw.Position = position2;
			bw.Write(Utils.GetHash(1928291939683902397L, 1L));
			bw.Write(Utils.GetHash("MaxSkillExp", "int"));
			position = bw.Position;
			bw.Write(position);
			bw.Write(MaxSkillExp);
			position2 = bw.Position;
			bw.Position = position;
			bw.Write(position2);
			bw.Position = position2;
			bw.Write(Utils.GetHash(4396264535715280111L, 1L));
			bw.Write(Utils.GetHash("Dificulty", "int"));
			position = bw.Position;
			bw.Write(position);
			bw.Write(Dificulty);
			position2 = bw.Position;
			bw.Position = position;
			bw.Write(position2);
			bw.Position = position2;
			bw.Write(Utils.GetHash(649374941658949166L, 451068957113019428L));
			bw.Write(Utils.GetHash("QuestType", "clQuestType"));
			position = bw.Position;
			bw.Write(position);
			if (QuestType == null)
			{
				bw.Write(-1);
			}
			else if (QuestType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(QuestType.Static_ObjectID);
			}
			else
			{
				int hashID3 = QuestType.HashID;
				bw.Write(hashID3);
				if (!bw.ContainSavedObject(hashID3))
				{
					bw.AddToSaveObject(hashID3);
					QuestType.SerializeBinVersionSafe(bw);
				}
			}
			position2 = bw.Position;
			bw.Position = position;
			bw.Write(position2);
			bw.Position = position2;
		}

		/// <summary>
		/// A missing file does nothing, and the object keeps its current values.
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
		/// Skips the leading class-name string without checking it, then reads the fields.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public override void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Mirrors SerializeBin field by field with no keys or offsets; if the stream came from a
		/// writer with a different field order, every later field is misread.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int num = 0;
			int num2 = 0;
			ID = br.ReadInt64();
			num2 = br.ReadInt32();
			if (num2 == -1)
			{
				AbItems = null;
			}
			else
			{
				AbItems = new List<clAbilityItem>();
				for (int i = 0; i < num2; i++)
				{
					num = br.ReadInt32();
					if (num == -1)
					{
						AbItems.Add(null);
					}
					else if (num == -2)
					{
						long num3 = br.ReadInt64();
						if (num3 != 0L && ClassCreator.StaticObjects.ContainsKey(num3))
						{
							AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[num3]);
						}
						else
						{
							AbItems.Add(null);
						}
					}
					else if (br.ContainReadObject(num))
					{
						AbItems.Add((clAbilityItem)br.GetReadObject(num));
					}
					else
					{
						// Inline items here come from SerializeBin, so they are read with the
						// plain DeserializeBin, not the version-safe one.
						clAbilityItem clAbilityItem = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (clAbilityItem != null)
						{
							br.AddToReadObject(num, clAbilityItem);
							clAbilityItem.DeserializeBin(br);
						}
						AbItems.Add(clAbilityItem);
					}
				}
			}
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			num = br.ReadInt32();
			if (num == -1)
			{
				SkillType = null;
			}
			else if (num == -2)
			{
				long num4 = br.ReadInt64();
				if (num4 != 0L && ClassCreator.StaticObjects.ContainsKey(num4))
				{
					SkillType = (clSkillType)ClassCreator.StaticObjects[num4];
				}
				else
				{
					SkillType = null;
				}
			}
			else if (br.ContainReadObject(num))
			{
				SkillType = (clSkillType)br.GetReadObject(num);
			}
			else
			{
				SkillType = ClassCreator.Create(br.ReadString()) as clSkillType;
				if (SkillType != null)
				{
					br.AddToReadObject(num, SkillType);
					SkillType.DeserializeBin(br);
				}
			}
			MaxSkillExp = br.ReadInt32();
			Dificulty = br.ReadInt32();
			num = br.ReadInt32();
			if (num == -1)
			{
				QuestType = null;
			}
			else if (num == -2)
			{
				long num5 = br.ReadInt64();
				if (num5 != 0L && ClassCreator.StaticObjects.ContainsKey(num5))
				{
					QuestType = (clQuestType)ClassCreator.StaticObjects[num5];
				}
				else
				{
					QuestType = null;
				}
			}
			else if (br.ContainReadObject(num))
			{
				QuestType = (clQuestType)br.GetReadObject(num);
			}
			else
			{
				QuestType = ClassCreator.Create(br.ReadString()) as clQuestType;
				if (QuestType != null)
				{
					br.AddToReadObject(num, QuestType);
					QuestType.DeserializeBin(br);
				}
			}
		}

		/// <summary>
		/// Skips the class name and returns a new instance filled by DeserializeBin.
		/// </summary>
		public static clCraftType DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		public static clCraftType DeserializeObject(GBufferReader br)
		{
			clCraftType clCraftType = new clCraftType();
			clCraftType.DeserializeBin(br);
			return clCraftType;
		}

		/// <summary>
		/// The caller must already have consumed the class name, as the byte[] overloads and the
		/// ReadField delegates do. Any exception stops the remaining fields, is logged through
		/// Error.AddError and gives false; fields read before the exception keep their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int num = br.ReadInt32();
				for (int i = 0; i < num; i++)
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
		/// Reads the primary key, the name/type key and the block's end offset. It tries the
		/// primary key first, then the name/type key after logging a message, and when neither is
		/// known it logs again and moves to the end offset. When a delegate runs, the offset is not
		/// used, so the delegate alone must leave the reader at the block's end.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string readHashString = br.ReadString();
			string readHashName = br.ReadString();
			int num = br.ReadInt32();
			if (ReadField.ContainsKey(readHashString))
			{
				ReadField[readHashString](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID clCraftType." + readHashName + " not found. Try load by hashName...");
			if (ReadField.ContainsKey(readHashName))
			{
				ReadField[readHashName](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashName clCraftType." + readHashName + " not found. Goto next field.");
				// This works only because SerializeBinVersionSafe back-patched each block's end
				// offset.
				br.Position = num;
			}
		}

		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				// Goes through the void byte[] overload, so the success flag from
				// DeserializeBinVersionSafe is not returned to this caller.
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
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Like DeserializeObject, but fills the new instance with the version-safe reader; a
		/// failure still returns the partly filled object.
		/// </summary>
		public static clCraftType DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		public static clCraftType DeserializeObjectVersionSafe(GBufferReader br)
		{
			clCraftType clCraftType = new clCraftType();
			clCraftType.DeserializeBinVersionSafe(br);
			return clCraftType;
		}

		/// <summary>
		/// Adds to pc the number of progress steps Save will take, under the same conditions Save
		/// uses to write items. That is one step per nonzero scalar, three list steps (header,
		/// Count, end) plus one per item, and one step per reference that Save emits as a single
		/// item. Each referenced object not yet in pc.ObjSet counts its own steps through its
		/// CalcMaxSize instead.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			// Step for the object's opening item; the increment at the end counts its closing
			// item.
			pc.MaxValue++;
			if (ID != 0)
			{
				pc.IncMax();
			}
			if (AbItems != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						// Static items are written by Save as a single reference line, so they
						// count one step and are not recursed into.
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							pc.IncMax();
						}
						else if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
						{
							pc.ObjSet.Add(AbItems[i].GetHashCode());
							AbItems[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax();
						}
					}
					else
					{
						pc.IncMax();
					}
				}
				pc.IncMax();
			}
			if (Name_TagID != 0)
			{
				pc.IncMax();
			}
			if (Description_TagID != 0)
			{
				pc.IncMax();
			}
			if (SkillType != null)
			{
				if (SkillType.clSkillType_ObjectID != 0)
				{
					pc.IncMax();
				}
				else if (!pc.ObjSet.Contains(SkillType.GetHashCode()))
				{
					pc.ObjSet.Add(SkillType.GetHashCode());
					SkillType.CalcMaxSize(pc);
				}
				else
				{
					pc.IncMax();
				}
			}
			if (MaxSkillExp != 0)
			{
				pc.IncMax();
			}
			if (Dificulty != 0)
			{
				pc.IncMax();
			}
			if (QuestType != null)
			{
				if (QuestType.clQuestType_ObjectID != 0)
				{
					pc.IncMax();
				}
				else if (!pc.ObjSet.Contains(QuestType.GetHashCode()))
				{
					pc.ObjSet.Add(QuestType.GetHashCode());
					QuestType.CalcMaxSize(pc);
				}
				else
				{
					pc.IncMax();
				}
			}
			pc.MaxValue++;
		}

		/// <summary>
		/// CalcMaxSize has to run before saving so the progress maximum is known while items are
		/// written. The text is built in memory and written to the file in one call.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			byte[] data = null;
			using (FileStringSaver fileStringSaver = new FileStringSaver(prg))
			{
				// The object's hash is GetHashCode cast to uint and turned into a string, the same
				// form Load parses back with uint.TryParse.
				Save(fileStringSaver, "clCraftType", "2B02AB4D679984BF", ((uint)GetHashCode()).ToString());
				data = fileStringSaver.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}

		/// <summary>
		/// Unlike Save, this hands the file name to FileStringSaver, so output goes to the file
		/// through the saver, not through an in-memory array.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clCraftType", "2B02AB4D679984BF", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes an 'O' opening item, then 'P' items per field, then an 'E' item with objName and
		/// objID. Scalars equal to zero are left out, so Load keeps the object's current value for
		/// them. A non-empty objID gets a full class header, while the list items saved with an
		/// empty objID get only the name, key and hash.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
			{
				fs.Write(new FSItem('O')
				{
					Name = objName,
					FieldType = "Class",
					ClassID = "2B02AB4D679984BF",
					FieldID = objID,
					KeyValue = key,
					Hash = objHash
				});
			}
			else
			{
				fs.Write(new FSItem('O')
				{
					Name = objName,
					KeyValue = key,
					Hash = objHash
				});
			}
			if (ID != 0)
			{
				fs.Write(new FSItem('P')
				{
					Name = "ID",
					FieldType = "Long",
					FieldID = "31826FA7165422C5",
					Value = ID.ToString()
				});
			}
			// The list header carries the element class ID that Load checks, followed by a Count
			// item, one item per index, and an 'E' item with the list's FieldID.
			if (AbItems != null)
			{
				fs.Write(new FSItem('O')
				{
					Name = "AbItems",
					FieldID = "1759FEC925AAF072",
					ListType = "List",
					FieldType = "Class",
					ClassID = "3B59FE6DC544EA69",
					Hash = ((uint)AbItems.GetHashCode()).ToString()
				});
				fs.Write(new FSItem('P')
				{
					Name = "Count",
					FieldType = "Int",
					Value = AbItems.Count.ToString()
				});
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							// A static item is written as a single 'P' carrying its static ID;
							// Load resolves it through ClassCreator.StaticObjects.
							fs.Write(new FSItem('P')
							{
								Name = "AbItems[" + i + "]",
								StaticID = AbItems[i].clAbilityItem_ObjectID.ToString()
							});
						}
						else if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
						{
							// The hash is added to ObjSet before the body is saved, so a later
							// reference to the same item inside that body is written as a
							// hash-only line.
							fs.ObjSet.Add(AbItems[i].GetHashCode());
							AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
						}
						else
						{
							fs.Write(new FSItem('P')
							{
								Name = "AbItems[" + i + "]",
								Hash = ((uint)AbItems[i].GetHashCode()).ToString()
							});
						}
					}
					else
					{
						// A null slot becomes a 'P' with no StaticID or Hash, which Load turns
						// back into a null entry.
						fs.Write(new FSItem('P')
						{
							Name = "AbItems[" + i + "]",
							Value = "null"
						});
					}
				}
				fs.Write(new FSItem('E')
				{
					Name = "AbItems",
					FieldID = "1759FEC925AAF072"
				});
			}
			if (Name_TagID != 0)
			{
				fs.Write(new FSItem('P')
				{
					Name = "Name",
					FieldType = "Long",
					FieldID = "0E42AB4D6AFCD20C",
					Value = Name_TagID.ToString()
				});
			}
			if (Description_TagID != 0)
			{
				fs.Write(new FSItem('P')
				{
					Name = "Description",
					FieldType = "Long",
					FieldID = "3AC2AB4D6D45BDF9",
					Value = Description_TagID.ToString()
				});
			}
			if (SkillType != null)
			{
				if (SkillType.clSkillType_ObjectID != 0)
				{
					fs.Write(new FSItem('P')
					{
						Name = "SkillType",
						ClassID = "2242266D206E0943",
						FieldType = "Class",
						FieldID = "5742AB4D6FCEEFEB",
						StaticID = SkillType.clSkillType_ObjectID.ToString()
					});
				}
				else if (!fs.ObjSet.Contains(SkillType.GetHashCode()))
				{
					fs.ObjSet.Add(SkillType.GetHashCode());
					// An inline skill type gets the field's FieldID as its objID, so its closing
					// 'E' item carries that FieldID.
					SkillType.Save(fs, "SkillType", "5742AB4D6FCEEFEB", ((uint)SkillType.GetHashCode()).ToString());
				}
				else
				{
					fs.Write(new FSItem('P')
					{
						Name = "SkillType",
						Hash = ((uint)SkillType.GetHashCode()).ToString(),
						ClassID = "2242266D206E0943",
						FieldType = "Class",
						FieldID = "5742AB4D6FCEEFEB"
					});
				}
			}
			if (MaxSkillExp != 0)
			{
				fs.Write(new FSItem('P')
				{
					Name = "MaxSkillExp",
					FieldType = "Int",
					FieldID = "1AC2AB4D781BA3BD",
					Value = MaxSkillExp.ToString()
				});
			}
			if (Dificulty != 0)
			{
				fs.Write(new FSItem('P')
				{
					Name = "Dificulty",
					FieldType = "Int",
					FieldID = "3D02AB4D85F4F4EF",
					Value = Dificulty.ToString()
				});
			}
			if (QuestType != null)
			{
				if (QuestType.clQuestType_ObjectID != 0)
				{
					fs.Write(new FSItem('P')
					{
						Name = "QuestType",
						ClassID = "064284D39DED6C24",
						FieldType = "Class",
						FieldID = "09030B11A39F262E",
						StaticID = QuestType.clQuestType_ObjectID.ToString()
					});
				}
				else if (!fs.ObjSet.Contains(QuestType.GetHashCode()))
				{
					fs.ObjSet.Add(QuestType.GetHashCode());
					QuestType.Save(fs, "QuestType", "09030B11A39F262E", ((uint)QuestType.GetHashCode()).ToString());
				}
				else
				{
					fs.Write(new FSItem('P')
					{
						Name = "QuestType",
						Hash = ((uint)QuestType.GetHashCode()).ToString(),
						ClassID = "064284D39DED6C24",
						FieldType = "Class",
						FieldID = "09030B11A39F262E"
					});
				}
			}
			fs.Write(new FSItem('E')
			{
				Name = objName,
				FieldID = objID
			});
		}

		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				byte[] data = File.ReadAllBytes(fileName);
				using (FileStringLoader sr = new FileStringLoader(data, prg))
				{
					Load(sr);
				}
			}
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader sr = new FileStringLoader(fileName, prg))
				{
					Load(sr);
				}
			}
		}

		/// <summary>
		/// Reads items until an 'E' or the end of the file and dispatches on FieldID; items with an
		/// unrecognised FieldID are read and dropped one at a time. Nested Load calls consume their
		/// own closing items, so the 'E' that ends this loop is this object's own.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem fSItem = sr.Read();
				if (fSItem.Mode == 'E')
				{
					break;
				}
				switch (fSItem.FieldID)
				{
				case "31826FA7165422C5":
				{
					FSItem fSItem3 = fSItem;
					if (fSItem.FieldType == "Long")
					{
						if (fSItem3.Mode != 'E' || (fSItem3.Mode == 'E' && !(fSItem3.FieldID == "31826FA7165422C5")))
						{
							ID = fSItem3.AsLong();
							break;
						}
						break;
					}
					// When the stored type does not match the expected one, items are read forward
					// until an 'E' with this field's FieldID or the end of the file.
					if (fSItem3.Mode != 'E' || (fSItem3.Mode == 'E' && !(fSItem3.FieldID == "31826FA7165422C5")))
					{
						while (true)
						{
							fSItem3 = sr.Read();
							if ((fSItem3.Mode == 'E' && fSItem3.FieldID == "31826FA7165422C5") || sr.EndFile)
							{
								break;
							}
						}
					}
					break;
				}
				case "1759FEC925AAF072":
				{
					FSItem fSItem2 = fSItem;
					// The list is read only when its list type, field type and element class ID
					// all match what Save writes; otherwise it falls through to the skip below.
					if (fSItem.ListType == "List" && fSItem.FieldType == "Class" && fSItem.ClassID == "3B59FE6DC544EA69")
					{
						fSItem2 = sr.Read();
						int result;
						// A Count that fails to parse leaves result at 0, which gives an empty
						// list.
						int.TryParse(fSItem2.Value, out result);
						// The list is pre-sized with nulls so entries can be set by index; slots
						// not reached stay null.
						AbItems = new List<clAbilityItem>(new clAbilityItem[result]);
						for (int j = 0; j < result; j++)
						{
							fSItem2 = sr.Read();
							// An early closing item for the list stops the loop and leaves the
							// remaining slots null.
							if (fSItem2.Mode == 'E' && fSItem2.FieldID == "1759FEC925AAF072")
							{
								break;
							}
							long result2 = 0L;
							uint result3 = 0u;
							clAbilityItem clAbilityItem = null;
							// Each entry is resolved in this order: static ID through
							// ClassCreator.StaticObjects, then a hash already present in the
							// loader's Objects, then, for a non-'P' item, a new inline object. An
							// entry that is 'P' and matches neither stays null.
							if (!string.IsNullOrEmpty(fSItem2.StaticID) && fSItem2.StaticID != "0")
							{
								long.TryParse(fSItem2.StaticID, out result2);
							}
							if (result2 != 0L && ClassCreator.StaticObjects.ContainsKey(result2))
							{
								clAbilityItem = (clAbilityItem)ClassCreator.StaticObjects[result2];
							}
							else
							{
								if (!string.IsNullOrEmpty(fSItem2.Hash) && fSItem2.Hash != "0")
								{
									uint.TryParse(fSItem2.Hash, out result3);
								}
								if (result3 != 0 && sr.Exists(result3))
								{
									clAbilityItem = (clAbilityItem)sr.Objects[result3];
								}
								else if (fSItem2.Mode != 'P')
								{
									clAbilityItem = new clAbilityItem();
									// The new object is stored under its hash before Load reads
									// its body, so references to that hash met inside the body
									// resolve to it.
									if (result3 != 0)
									{
										sr.Objects[result3] = clAbilityItem;
									}
									clAbilityItem.Load(sr);
								}
							}
							AbItems[j] = clAbilityItem;
						}
					}
					// After Count entries the list's own 'E' item has not been read yet, so this
					// reads forward to it. For example, with Count 2 it reads two entries, then
					// the closing item.
					if (fSItem2.Mode != 'E' || !(fSItem2.FieldID == "1759FEC925AAF072"))
					{
						while (true)
						{
							fSItem2 = sr.Read();
							if ((fSItem2.Mode == 'E' && fSItem2.FieldID == "1759FEC925AAF072") || sr.EndFile)
							{
								break;
							}
						}
					}
					break;
				}
				case "0E42AB4D6AFCD20C":
				{
					FSItem fSItem4 = fSItem;
					if (fSItem.FieldType == "Long")
					{
						if (fSItem4.Mode != 'E' || (fSItem4.Mode == 'E' && !(fSItem4.FieldID == "0E42AB4D6AFCD20C")))
						{
							Name_TagID = fSItem4.AsLong();
							break;
						}
						break;
					}
					if (fSItem4.Mode != 'E' || (fSItem4.Mode == 'E' && !(fSItem4.FieldID == "0E42AB4D6AFCD20C")))
					{
						while (true)
						{
							fSItem4 = sr.Read();
							if ((fSItem4.Mode == 'E' && fSItem4.FieldID == "0E42AB4D6AFCD20C") || sr.EndFile)
							{
								break;
							}
						}
					}
					break;
				}
				case "3AC2AB4D6D45BDF9":
				{
					FSItem fSItem6 = fSItem;
					if (fSItem.FieldType == "Long")
					{
						if (fSItem6.Mode != 'E' || (fSItem6.Mode == 'E' && !(fSItem6.FieldID == "3AC2AB4D6D45BDF9")))
						{
							Description_TagID = fSItem6.AsLong();
							break;
						}
						break;
					}
					if (fSItem6.Mode != 'E' || (fSItem6.Mode == 'E' && !(fSItem6.FieldID == "3AC2AB4D6D45BDF9")))
					{
						while (true)
						{
							fSItem6 = sr.Read();
							if ((fSItem6.Mode == 'E' && fSItem6.FieldID == "3AC2AB4D6D45BDF9") || sr.EndFile)
							{
								break;
							}
						}
					}
					break;
				}
				case "5742AB4D6FCEEFEB":
				{
					FSItem fSItem7 = fSItem;
					// Same resolution order as list entries: static ID, then a known hash, then an
					// inline object, otherwise null, which replaces any earlier SkillType.
					if (fSItem.FieldType == "Class" && fSItem.ClassID == "2242266D206E0943")
					{
						if (fSItem7.Mode != 'E' || (fSItem7.Mode == 'E' && !(fSItem7.FieldID == "5742AB4D6FCEEFEB")))
						{
							long result4 = 0L;
							uint result5 = 0u;
							clSkillType clSkillType = null;
							if (!string.IsNullOrEmpty(fSItem7.StaticID) && fSItem7.StaticID != "0")
							{
								long.TryParse(fSItem7.StaticID, out result4);
							}
							if (result4 != 0L && ClassCreator.StaticObjects.ContainsKey(result4))
							{
								clSkillType = (clSkillType)ClassCreator.StaticObjects[result4];
							}
							else
							{
								if (!string.IsNullOrEmpty(fSItem7.Hash) && fSItem7.Hash != "0")
								{
									uint.TryParse(fSItem7.Hash, out result5);
								}
								if (result5 != 0 && sr.Exists(result5))
								{
									clSkillType = (clSkillType)sr.Objects[result5];
								}
								else if (fSItem7.Mode != 'P')
								{
									clSkillType = new clSkillType();
									if (result5 != 0)
									{
										sr.Objects[result5] = clSkillType;
									}
									clSkillType.Load(sr);
								}
							}
							SkillType = clSkillType;
							break;
						}
						break;
					}
					if (fSItem7.Mode != 'E' || (fSItem7.Mode == 'E' && !(fSItem7.FieldID == "5742AB4D6FCEEFEB")))
					{
						while (true)
						{
							fSItem7 = sr.Read();
							if ((fSItem7.Mode == 'E' && fSItem7.FieldID == "5742AB4D6FCEEFEB") || sr.EndFile)
							{
								break;
							}
						}
					}
					break;
				}
				case "1AC2AB4D781BA3BD":
				{
					FSItem fSItem5 = fSItem;
					if (fSItem.FieldType == "Int")
					{
						if (fSItem5.Mode != 'E' || (fSItem5.Mode == 'E' && !(fSItem5.FieldID == "1AC2AB4D781BA3BD")))
						{
							MaxSkillExp = fSItem5.AsInt();
							break;
						}
						break;
					}
					if (fSItem5.Mode != 'E' || (fSItem5.Mode == 'E' && !(fSItem5.FieldID == "1AC2AB4D781BA3BD")))
					{
						while (true)
						{
							fSItem5 = sr.Read();
							if ((fSItem5.Mode == 'E' && fSItem5.FieldID == "1AC2AB4D781BA3BD") || sr.EndFile)
							{
								break;
							}
						}
					}
					break;
				}
				case "3D02AB4D85F4F4EF":
				{
					FSItem fSItem10 = fSItem;
					if (fSItem.FieldType == "Int")
					{
						if (fSItem10.Mode != 'E' || (fSItem10.Mode == 'E' && !(fSItem10.FieldID == "3D02AB4D85F4F4EF")))
						{
							Dificulty = fSItem10.AsInt();
							break;
						}
						break;
					}
					if (fSItem10.Mode != 'E' || (fSItem10.Mode == 'E' && !(fSItem10.FieldID == "3D02AB4D85F4F4EF")))
					{
						while (true)
						{
							fSItem10 = sr.Read();
							if ((fSItem10.Mode == 'E' && fSItem10.FieldID == "3D02AB4D85F4F4EF") || sr.EndFile)
							{
								break;
							}
						}
					}
					break;
				}
				case "09030B11A39F262E":
				{
					FSItem fSItem8 = fSItem;
					// Same handling as SkillType, checked against the quest type class ID.
					if (fSItem.FieldType == "Class" && fSItem.ClassID == "064284D39DED6C24")
					{
						if (fSItem8.Mode != 'E' || (fSItem8.Mode == 'E' && !(fSItem8.FieldID == "09030B11A39F262E")))
						{
							long result6 = 0L;
							uint result7 = 0u;
							clQuestType clQuestType = null;
							if (!string.IsNullOrEmpty(fSItem8.StaticID) && fSItem8.StaticID != "0")
							{
								long.TryParse(fSItem8.StaticID, out result6);
							}
							if (result6 != 0L && ClassCreator.StaticObjects.ContainsKey(result6))
							{
								clQuestType = (clQuestType)ClassCreator.StaticObjects[result6];
							}
							else
							{
								if (!string.IsNullOrEmpty(fSItem8.Hash) && fSItem8.Hash != "0")
								{
									uint.TryParse(fSItem8.Hash, out result7);
								}
								if (result7 != 0 && sr.Exists(result7))
								{
									clQuestType = (clQuestType)sr.Objects[result7];
								}
								else if (fSItem8.Mode != 'P')
								{
									clQuestType = new clQuestType();
									if (result7 != 0)
									{
										sr.Objects[result7] = clQuestType;
									}
									clQuestType.Load(sr);
								}
							}
							QuestType = clQuestType;
							break;
						}
						break;
					}
					if (fSItem8.Mode != 'E' || (fSItem8.Mode == 'E' && !(fSItem8.FieldID == "09030B11A39F262E")))
					{
						while (true)
						{
							fSItem8 = sr.Read();
							if ((fSItem8.Mode == 'E' && fSItem8.FieldID == "09030B11A39F262E") || sr.EndFile)
							{
								break;
							}
						}
					}
					break;
				}
				}
			}
		}

		/// <summary>
		/// Parses the text, takes the "clCraftType" child and applies it only if that child has
		/// fields; the parsed root is freed in every case, including when LoadMod throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader gStringReader = new GStringReader(data))
			{
				if (gStringReader.RootObject != null)
				{
					ReadItem readItem = gStringReader.RootObject.ReadObject("clCraftType");
					try
					{
						if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0)
						{
							LoadMod(readItem);
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						gStringReader.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Patches this object in place, changing only the fields present in sr. List entries are
		/// matched by StaticObjectID against the current items: a match is patched, and an
		/// unmatched ID gives a new item that is appended and registered in StaticObjects and
		/// AllStaticObjects. Entries without a nonzero StaticObjectID are ignored. AbItems must be
		/// non-null whenever sr has an "AbItems" object.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null)
			{
				return;
			}
			long num2 = 0L;
			ReadItem readItem = null;
			ReadItem readItem2 = null;
			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}
			readItem2 = sr.ReadObject("AbItems");
			if (readItem2 != null)
			{
				foreach (KeyValuePair<string, ReadItem> field in readItem2.Fields)
				{
					long num3 = 0L;
					if (field.Value.Exists("StaticObjectID"))
					{
						num3 = field.Value.ReadInt64("StaticObjectID");
					}
					if (num3 != 0L)
					{
						clAbilityItem clAbilityItem = null;
						foreach (clAbilityItem abItem in AbItems)
						{
							if (abItem != null && abItem.Static_ObjectID == num3)
							{
								clAbilityItem = abItem;
								break;
							}
						}
						if (clAbilityItem != null)
						{
							clAbilityItem.LoadMod(field.Value);
						}
						else if (sr.Exists("AbItems"))
						{
							clAbilityItem = new clAbilityItem();
							clAbilityItem.LoadMod(field.Value);
							AbItems.Add(clAbilityItem);
							if (field.Value.Exists("StaticObjectID"))
							{
								clAbilityItem.clAbilityItem_ObjectID = field.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[clAbilityItem.clAbilityItem_ObjectID] = clAbilityItem;
								ClassCreator.AllStaticObjects[clAbilityItem.clAbilityItem_ObjectID] = clAbilityItem;
							}
						}
					}
				}
			}
			if (sr.Exists("Name"))
			{
				Name_TagID = sr.ReadInt64("Name");
			}
			if (sr.Exists("Description"))
			{
				Description_TagID = sr.ReadInt64("Description");
			}
			if (sr.Exists("SkillType"))
			{
				readItem = sr.ReadObject("SkillType");
				if (readItem != null)
				{
					// A ValueID re-points the field to an object from AllStaticObjects, and an
					// unknown or zero ID leaves it unchanged. Without a ValueID the current
					// SkillType is patched in place, so it must be non-null, and every holder of
					// that shared instance sees the change.
					if (readItem.Exists("ValueID"))
					{
						num2 = readItem.ReadInt64("ValueID");
						if (num2 != 0L && ClassCreator.AllStaticObjects.ContainsKey(num2))
						{
							SkillType = (clSkillType)ClassCreator.AllStaticObjects[num2];
						}
					}
					else
					{
						SkillType.LoadMod(readItem);
					}
				}
			}
			if (sr.Exists("MaxSkillExp"))
			{
				MaxSkillExp = sr.ReadInt32("MaxSkillExp");
			}
			if (sr.Exists("Dificulty"))
			{
				Dificulty = sr.ReadInt32("Dificulty");
			}
			// When QuestType is absent nothing remains to read, so the method returns here; it
			// gets the same ValueID or in-place handling as SkillType.
			if (!sr.Exists("QuestType"))
			{
				return;
			}
			readItem = sr.ReadObject("QuestType");
			if (readItem != null)
			{
				if (readItem.Exists("ValueID"))
				{
					num2 = readItem.ReadInt64("ValueID");
					if (num2 != 0L && ClassCreator.AllStaticObjects.ContainsKey(num2))
					{
						QuestType = (clQuestType)ClassCreator.AllStaticObjects[num2];
					}
				}
				else
				{
					QuestType.LoadMod(readItem);
				}
			}
		}

		public override void InitMod(string data)
		{
			using (GStringReader gStringReader = new GStringReader(data))
			{
				if (gStringReader.RootObject != null)
				{
					ReadItem readItem = gStringReader.RootObject.ReadObject("clCraftType");
					try
					{
						if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0)
						{
							InitMod(readItem);
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						gStringReader.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Narrower than LoadMod. It forwards InitMod only to existing list items whose static ID
		/// matches, and re-points SkillType and QuestType by ValueID. It does not read scalars,
		/// append items or patch references in place.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null)
			{
				return;
			}
			long num2 = 0L;
			ReadItem readItem = null;
			ReadItem readItem2 = null;
			readItem2 = sr.ReadObject("AbItems");
			if (readItem2 != null)
			{
				foreach (KeyValuePair<string, ReadItem> field in readItem2.Fields)
				{
					long num3 = 0L;
					if (field.Value.Exists("StaticObjectID"))
					{
						num3 = field.Value.ReadInt64("StaticObjectID");
					}
					if (num3 != 0L)
					{
						clAbilityItem clAbilityItem = null;
						foreach (clAbilityItem abItem in AbItems)
						{
							if (abItem != null && abItem.Static_ObjectID == num3)
							{
								clAbilityItem = abItem;
								break;
							}
						}
						if (clAbilityItem != null)
						{
							clAbilityItem.InitMod(field.Value);
						}
					}
				}
			}
			if (sr.Exists("SkillType"))
			{
				readItem = sr.ReadObject("SkillType");
				if (readItem != null && readItem.Exists("ValueID"))
				{
					num2 = readItem.ReadInt64("ValueID");
					if (num2 != 0L && ClassCreator.AllStaticObjects.ContainsKey(num2))
					{
						SkillType = (clSkillType)ClassCreator.AllStaticObjects[num2];
					}
				}
			}
			if (!sr.Exists("QuestType"))
			{
				return;
			}
			readItem = sr.ReadObject("QuestType");
			if (readItem != null && readItem.Exists("ValueID"))
			{
				num2 = readItem.ReadInt64("ValueID");
				if (num2 != 0L && ClassCreator.AllStaticObjects.ContainsKey(num2))
				{
					QuestType = (clQuestType)ClassCreator.AllStaticObjects[num2];
				}
			}
		}

		/// <summary>
		/// An empty tag name falls back to "clCraftType", the tag LoadMod and Deserialize look for
		/// by default.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "")
			{
				tag_name = "clCraftType";
			}
			using (GStringWriter gStringWriter = new GStringWriter())
			{
				Serialize(gStringWriter, tag_name);
				return gStringWriter.ToString();
			}
		}

		/// <summary>
		/// Writes a ClassID field that Deserialize checks, then the fields. Unlike Save, the
		/// zero-valued scalars are written too. Null list items write nothing, and Deserialize
		/// still leaves those slots null because it pre-sizes the list from Count. A null sw is
		/// replaced by a fresh local writer.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
			{
				tag_name = "clCraftType";
			}
			if (sw == null)
			{
				sw = new GStringWriter();
			}
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 3099227842523268287L);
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
							continue;
						}
						// The hash is written before the body, and the body only when ObjSet does
						// not hold it yet; repeats are written as the hash alone.
						sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
						if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
						{
							AbItems[i].Serialize(sw, "AbItems[" + i + "]");
							sw.ObjSet.Add(AbItems[i].GetHashCode());
						}
					}
				}
				sw.WriteEndObject("AbItems");
			}
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			if (SkillType != null)
			{
				if (SkillType.clSkillType_ObjectID != 0)
				{
					sw.WriteField("SkillType.ObjectID", SkillType.clSkillType_ObjectID);
				}
				else
				{
					sw.WriteField("SkillType.Hash", SkillType.GetHashCode());
					if (!sw.ObjSet.Contains(SkillType.GetHashCode()))
					{
						SkillType.Serialize(sw, "SkillType");
						sw.ObjSet.Add(SkillType.GetHashCode());
					}
				}
			}
			sw.WriteField("MaxSkillExp", MaxSkillExp);
			sw.WriteField("Dificulty", Dificulty);
			if (QuestType != null)
			{
				if (QuestType.clQuestType_ObjectID != 0)
				{
					sw.WriteField("QuestType.ObjectID", QuestType.clQuestType_ObjectID);
				}
				else
				{
					sw.WriteField("QuestType.Hash", QuestType.GetHashCode());
					if (!sw.ObjSet.Contains(QuestType.GetHashCode()))
					{
						QuestType.Serialize(sw, "QuestType");
						sw.ObjSet.Add(QuestType.GetHashCode());
					}
				}
			}
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when the tag is missing or has no fields. When the ClassID does not match,
		/// the new instance is returned with its defaults rather than null. The parsed root is
		/// freed in every case.
		/// </summary>
		public static clCraftType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
			{
				tag_name = "clCraftType";
			}
			using (GStringReader gStringReader = new GStringReader(data))
			{
				if (gStringReader.RootObject != null)
				{
					ReadItem readItem = gStringReader.RootObject.ReadObject(tag_name);
					try
					{
						if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0)
						{
							clCraftType clCraftType = new clCraftType();
							if (readItem.ReadInt64("ClassID") == 3099227842523268287L)
							{
								clCraftType.Deserialize(readItem, isStatic);
							}
							return clCraftType;
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						gStringReader.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// AbItems is reset to an empty list and both references to null before anything is read,
		/// so a null sr, or one without "AbItems", gives an empty list, not a null one. With
		/// isStatic, the first instance to claim a StaticObjectID is kept in AllStaticObjects and
		/// later ones do not replace it.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			AbItems = new List<clAbilityItem>();
			SkillType = null;
			QuestType = null;
			if (sr == null)
			{
				return;
			}
			int num = 0;
			long num2 = 0L;
			ReadItem readItem = null;
			if (sr.Exists("StaticObjectID") && isStatic)
			{
				clCraftType_ObjectID = sr.ReadInt64("StaticObjectID");
				if (clCraftType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clCraftType_ObjectID))
				{
					ClassCreator.AllStaticObjects[clCraftType_ObjectID] = this;
				}
			}
			ID = sr.ReadInt64("ID");
			readItem = sr.ReadObject("AbItems");
			if (readItem != null)
			{
				int num3 = readItem.ReadInt32("Count");
				// Pre-sized from Count, so indexes with no keys (null items written by Serialize)
				// stay null.
				AbItems = new List<clAbilityItem>(new clAbilityItem[num3]);
				for (int i = 0; i < num3; i++)
				{
					// A static ID missing from ClassCreator.StaticObjects leaves that slot null.
					if (readItem.Exists("AbItems[" + i + "].ObjectID"))
					{
						num2 = readItem.ReadInt64("AbItems[" + i + "].ObjectID");
						if (num2 != 0 && ClassCreator.StaticObjects.ContainsKey(num2))
						{
							AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[num2];
						}
					}
					else if (readItem.Exists("AbItems[" + i + "]") || readItem.Exists("AbItems[" + i + "].Hash"))
					{
						// A hash already in the reader's object table reuses that instance.
						// Otherwise a new item is read, and it is stored under its hash only after
						// its own Deserialize finishes.
						num = readItem.ReadInt32("AbItems[" + i + "].Hash");
						if (num != 0 && readItem.StringReader.Exists(num))
						{
							AbItems[i] = (clAbilityItem)readItem.StringReader.Objects[num];
							continue;
						}
						AbItems[i] = new clAbilityItem();
						ReadItem sr2 = readItem.ReadObject("AbItems[" + i + "]");
						AbItems[i].Deserialize(sr2, isStatic);
						if (num != 0)
						{
							readItem.StringReader.Objects[num] = AbItems[i];
						}
					}
				}
			}
			Name_TagID = sr.ReadInt64("Name");
			Description_TagID = sr.ReadInt64("Description");
			if (sr.Exists("SkillType.ObjectID"))
			{
				num2 = sr.ReadInt64("SkillType.ObjectID");
				if (num2 != 0 && ClassCreator.StaticObjects.ContainsKey(num2))
				{
					SkillType = (clSkillType)ClassCreator.StaticObjects[num2];
				}
			}
			else if (sr.Exists("SkillType") || sr.Exists("SkillType.Hash"))
			{
				// Same order as list items: a known hash reuses the instance, otherwise a new
				// skill type is built and then stored under its hash.
				num = sr.ReadInt32("SkillType.Hash");
				if (num != 0 && sr.StringReader.Exists(num))
				{
					SkillType = (clSkillType)sr.StringReader.Objects[num];
				}
				else
				{
					SkillType = new clSkillType();
					ReadItem sr3 = sr.ReadObject("SkillType");
					SkillType.Deserialize(sr3, isStatic);
					if (num != 0)
					{
						sr.StringReader.Objects[num] = SkillType;
					}
				}
			}
			MaxSkillExp = sr.ReadInt32("MaxSkillExp");
			Dificulty = sr.ReadInt32("Dificulty");
			if (sr.Exists("QuestType.ObjectID"))
			{
				num2 = sr.ReadInt64("QuestType.ObjectID");
				if (num2 != 0 && ClassCreator.StaticObjects.ContainsKey(num2))
				{
					QuestType = (clQuestType)ClassCreator.StaticObjects[num2];
				}
			}
			else
			{
				// With neither QuestType key present, QuestType stays at the null set at the
				// start.
				if (!sr.Exists("QuestType") && !sr.Exists("QuestType.Hash"))
				{
					return;
				}
				num = sr.ReadInt32("QuestType.Hash");
				if (num != 0 && sr.StringReader.Exists(num))
				{
					QuestType = (clQuestType)sr.StringReader.Objects[num];
					return;
				}
				QuestType = new clQuestType();
				ReadItem sr4 = sr.ReadObject("QuestType");
				QuestType.Deserialize(sr4, isStatic);
				if (num != 0)
				{
					sr.StringReader.Objects[num] = QuestType;
				}
			}
		}

		/// <summary>
		/// Signature of the ReadField entries: read one field's value from br into obj.
		/// </summary>
		private delegate void DReadclCraftTypeField(GBufferReader br, clCraftType obj);
	}
}
