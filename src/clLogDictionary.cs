/*
 * Holds a map of linked log objects keyed by long, next to the inherited fields Obj, Value, LogID,
 * Gender, NotStackable, ID and AbItems, and saves and loads all of them in four formats. These are
 * a fixed-order binary stream, a version-safe binary stream that tags each field, an item stream
 * through FileStringSaver and FileStringLoader, and a tagged string form through GStringWriter and
 * GStringReader. A reference is written as null, as a static ID looked up in ClassCreator, or as a
 * per-stream hash, so an object shared within one stream is written in full only once. Each reader
 * must consume exactly what its matching writer emitted, in the same order.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace LogicEngine
{
	public class clLogDictionary:clLogObject, ISerializeBin
	{
		/// <summary>
		/// Invoked with each instance built by the parameterless constructor; the copy constructor
		/// does not chain to it, so copies and clones never raise this hook.
		/// </summary>
		public static Action<clLogDictionary> OnObjectCreated = null;
		/// <summary>
		/// Signature of the per-field readers that version-safe decoding looks up in ReadField and
		/// runs against the instance being filled.
		/// </summary>
		private delegate void DReadclLogDictionaryField(GBufferReader br, clLogDictionary obj);
		public override string EditorObjectName { get; set; }
		public clLogDictionary()
		{
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}
		~clLogDictionary()
		{
		}
		static clLogDictionary()
		{
			// Each reader is stored under two keys, the name-based hash and the numeric-pair hash.
			// SerializeBinVersionSafe writes the numeric one as the field ID and the name one
			// second, so DeserializeFieldVersionSafe can find a reader by either. A reference
			// reads -1 as null, -2 followed by a static ID, a hash already seen in this reader as
			// that same instance, or else a class name followed by the object's own version-safe
			// body.
			ReadField[Utils.GetHash("Obj", "BaseObject")] = ReadField[Utils.GetHash(4179900740334237546L, 3279256004817334119L)] = (GBufferReader br, clLogDictionary obj) =>
			{
				int id = 0;
				id = br.ReadInt32();
				if (id == -1)
					obj.Obj = null;
				else if (id == -2)
				{
					// A static ID of 0, or one not registered in ClassCreator.StaticObjects,
					// leaves the field null instead of failing.
					long new_id = br.ReadInt64();
					if (new_id != 0 && ClassCreator.StaticObjects.ContainsKey(new_id))
						obj.Obj = (BaseObject)ClassCreator.StaticObjects[new_id];
					else
						obj.Obj = null;
				}
				else if (br.ContainReadObject(id))
					obj.Obj = (BaseObject)br.GetReadObject(id);
				else
				{ 
					// The id is registered before the nested body is read, so a reference back to
					// this same object from inside its body resolves to the instance being filled.
					obj.Obj = ClassCreator.Create(br.ReadString()) as BaseObject;
					if (obj.Obj != null)
					{
						br.AddToReadObject(id, obj.Obj);
						obj.Obj.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash("Value", "int")] = ReadField[Utils.GetHash(8488077274640534975L, 1L)] = (GBufferReader br, clLogDictionary obj) =>
			{
				obj.Value = br.ReadInt32();
			};
			ReadField[Utils.GetHash("LogID", "long")] = ReadField[Utils.GetHash(5124422106784058935L, 8L)] = (GBufferReader br, clLogDictionary obj) =>
			{
				obj.LogID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Gender", "clGender")] = ReadField[Utils.GetHash(5667409354924776462L, 8179155949651958877L)] = (GBufferReader br, clLogDictionary obj) =>
			{
				int id = 0;
				id = br.ReadInt32();
				if (id == -1)
					obj.Gender = null;
				else if (id == -2)
				{
					long new_id = br.ReadInt64();
					if (new_id != 0 && ClassCreator.StaticObjects.ContainsKey(new_id))
						obj.Gender = (clGender)ClassCreator.StaticObjects[new_id];
					else
						obj.Gender = null;
				}
				else if (br.ContainReadObject(id))
					obj.Gender = (clGender)br.GetReadObject(id);
				else
				{ 
					obj.Gender = ClassCreator.Create(br.ReadString()) as clGender;
					if (obj.Gender != null)
					{
						br.AddToReadObject(id, obj.Gender);
						obj.Gender.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash("NotStackable", "bool")] = ReadField[Utils.GetHash(3244391230360408675L, 3L)] = (GBufferReader br, clLogDictionary obj) =>
			{
				obj.NotStackable = br.ReadBool();
			};
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = (GBufferReader br, clLogDictionary obj) =>
			{
				obj.ID = br.ReadInt64();
			};
			// A count of -1 means a null list. Otherwise exactly count references follow, and null
			// entries are kept as null items so positions match what was written.
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = (GBufferReader br, clLogDictionary obj) =>
			{
				int id = 0;
				int count = 0;
				count = br.ReadInt32();
				if (count == -1)
					obj.AbItems = null;
				else
				{
					obj.AbItems = new List<clAbilityItem>();
					for (int j = 0; j < count; j++)
					{
						id = br.ReadInt32();
						if (id == -1)
							obj.AbItems.Add(null);
						else if (id == -2)
						{
							long new_id = br.ReadInt64();
							if (new_id != 0 && ClassCreator.StaticObjects.ContainsKey(new_id))
								obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[new_id]);
							else
								obj.AbItems.Add(null);
						}
						else if (br.ContainReadObject(id))
							obj.AbItems.Add((clAbilityItem)br.GetReadObject(id));
						else
						{ 
							clAbilityItem obj_1 = ClassCreator.Create(br.ReadString()) as clAbilityItem;
							if (obj_1 != null)
							{
								br.AddToReadObject(id, obj_1);
								obj_1.DeserializeBinVersionSafe(br);
							}
							obj.AbItems.Add(obj_1);
						}
					}
				}
			};
			// Each entry is an Int64 key followed by one reference. Entries are assigned through
			// the indexer, so a key that repeats in the data keeps the last value read.
			ReadField[Utils.GetHash("Objects", "Dictionary<long,clLogObjectLinked>")] = ReadField[Utils.GetHash(4473985742587083562L, 3608968314762365093L)] = (GBufferReader br, clLogDictionary obj) =>
			{
				int id = 0;
				int count = 0;
				count = br.ReadInt32();
				if (count == -1)
					obj.Objects = null;
				else
				{
					obj.Objects = new Dictionary<long, clLogObjectLinked>();
					for (int j = 0; j < count; j++)
					{
						long key = br.ReadInt64();
						id = br.ReadInt32();
						clLogObjectLinked obj_1; if (id == -1)
							obj_1 = null;
						else if (id == -2)
						{
							long new_id = br.ReadInt64();
							if (new_id != 0 && ClassCreator.StaticObjects.ContainsKey(new_id))
								obj_1 = (clLogObjectLinked)ClassCreator.StaticObjects[new_id];
							else
								obj_1 = null;
						}
						else if (br.ContainReadObject(id))
							obj_1 = (clLogObjectLinked)br.GetReadObject(id);
						else
						{ 
							obj_1 = ClassCreator.Create(br.ReadString()) as clLogObjectLinked;
							if (obj_1 != null)
							{
								br.AddToReadObject(id, obj_1);
								obj_1.DeserializeBinVersionSafe(br);
							}
						}
						obj.Objects[key] = obj_1;
					}
				}
			};
		}
		/// <summary>
		/// C# runs static field initializers before the static constructor body, so this map
		/// already exists when the constructor above fills it.
		/// </summary>
		private static Dictionary<string, DReadclLogDictionaryField> ReadField = new Dictionary<string, DReadclLogDictionaryField>();
		/// <summary>
		/// When nonzero, this is the static object ID reported through Static_ObjectID. Deserialize
		/// sets it only when isStatic is true and the data carries a StaticObjectID.
		/// </summary>
		public long clLogDictionary_ObjectID;
		public override long Static_ObjectID { get { return this.clLogDictionary_ObjectID; } }
		/// <summary>
		/// Starts as an empty map, so a newly built instance serializes an empty Objects block
		/// rather than the -1 null marker.
		/// </summary>
		public Dictionary<long, clLogObjectLinked> Objects = new Dictionary<long, clLogObjectLinked>();
		/// <summary>
		/// Always passes false for goInDeep to the base, whatever the caller asked for.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep=false)
		{
			base.GetFieldList(list, false);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep=false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		/// <summary>
		/// Shallow copy: the target ends up holding the same referenced objects and the very same
		/// AbItems list and Objects map, so a later change to either collection shows through both.
		/// A null source is ignored.
		/// </summary>
		public void CopyFrom(clLogDictionary obj)
		{
			if (obj == null)
				return;
			this.Obj = obj.Obj;
			this.Value = obj.Value;
			this.LogID = obj.LogID;
			this.Gender = obj.Gender;
			this.NotStackable = obj.NotStackable;
			this.ID = obj.ID;
			this.AbItems = obj.AbItems;
			this.Objects = obj.Objects;
		}
		
		/// <summary>
		/// Deeper copy than CopyFrom. References to Obj and Gender are shared; AbItems and Objects
		/// get new collections. Items registered in ClassCreator.StaticObjects are shared, and any
		/// other item is duplicated through its own copy constructor.
		/// </summary>
		public clLogDictionary(clLogDictionary obj)
		{
			if (obj == null)
				return;
			if (obj.Obj != null)
			{
				this.Obj = obj.Obj;
			}
			else
				this.Obj = null;
			this.Value = obj.Value;
			this.LogID = obj.LogID;
			if (obj.Gender != null)
			{
				this.Gender = obj.Gender;
			}
			else
				this.Gender = null;
			this.NotStackable = obj.NotStackable;
			// The copy takes a fresh ID from Uin.NewUIN instead of the source's ID.
			this.ID = Uin.NewUIN;
			if (obj.AbItems != null)
			{
				this.AbItems = new List<clAbilityItem>();
				for (int i = 0; i < obj.AbItems.Count; i++)
				{
					if (obj.AbItems[i] != null)
					{
						// Registered static objects stay shared by reference so that only one
						// instance exists per static ID.
						if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
						{
							this.AbItems.Add(obj.AbItems[i]);
						}
						else
						{
							this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
						}
					}
					else
						this.AbItems.Add(null);
				}
			}
			else
				this.AbItems = null;
			if (obj.Objects != null)
			{
				this.Objects = new Dictionary<long, clLogObjectLinked>();
				foreach (var v in obj.Objects)
				{
					if (v.Value != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(v.Value.Static_ObjectID))
						{
							this.Objects.Add(v.Key, v.Value);
						}
						else
						{
							this.Objects.Add(v.Key, new clLogObjectLinked(v.Value));
						}
					}
			}
			}
			else
				this.Objects = null;
		}
		
		/// <summary>
		/// Empties the Objects map in place, so any instance that shares this map through CopyFrom
		/// sees it emptied too; the base Clear runs afterwards.
		/// </summary>
		public override void Clear()
		{
			if (Objects != null)
			{
				Objects.Clear();
			}


			base.Clear();
		}
		
		/// <summary>
		/// Built through the copy constructor, so the clone gets a new ID and shares registered
		/// static items.
		/// </summary>
		public clLogDictionary Clone()
		{
			return new clLogDictionary(this);
		}
		
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		/// <summary>
		/// Same bytes as SerializeBin, passed through Utils.CompressData; DeserializeFromBinFileZip
		/// reverses the compression.
		/// </summary>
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
		/// Writes the class name and then the fields in a fixed order: Obj, Value, LogID, Gender,
		/// NotStackable, ID, AbItems, Objects. DeserializeBin(GBufferReader) reads them back in
		/// this order with no tags, so adding, removing or reordering a field breaks data written
		/// earlier.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			//ClassID
			bw.Write("clLogDictionary");
			if (Obj == null)
				bw.Write(-1);
			else 
			if (Obj.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Obj.Static_ObjectID);
			}
			else
			{
				// A nested object's SerializeBin begins with its own class name, which the reader
				// passes to ClassCreator.Create before reading that object's fields.
				int id = Obj.HashID;
				bw.Write(id);
				if (!bw.ContainSavedObject(id))
				{
					// The id is marked as saved before the body is written, so any later or cyclic
					// reference within this writer emits only the id.
					bw.AddToSaveObject(id);
					Obj.SerializeBin(bw);
				}
			}
			bw.Write(Value);
			bw.Write(LogID);
			if (Gender == null)
				bw.Write(-1);
			else 
			if (Gender.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Gender.Static_ObjectID);
			}
			else
			{
				int id = Gender.HashID;
				bw.Write(id);
				if (!bw.ContainSavedObject(id))
				{
					bw.AddToSaveObject(id);
					Gender.SerializeBin(bw);
				}
			}
			bw.Write(NotStackable);
			bw.Write(ID);
			if (AbItems == null)
				bw.Write(-1);
			else
			{
				bw.Write(AbItems.Count);
				for (int j = 0; j < AbItems.Count; j++)
				{
					if (AbItems[j] == null)
						bw.Write(-1);
					else 
					if (AbItems[j].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(AbItems[j].Static_ObjectID);
					}
					else
					{
						int id = AbItems[j].HashID;
						bw.Write(id);
						if (!bw.ContainSavedObject(id))
						{
							bw.AddToSaveObject(id);
							AbItems[j].SerializeBin(bw);
						}
					}
				}
			}
			if (Objects == null)
				bw.Write(-1);
			else
			{
				bw.Write(Objects.Count);
			// Entries are written in the map's enumeration order; the reader rebuilds the map by
			// key, so that order does not matter on reload.
			foreach (var v in Objects)
				{
					bw.Write(v.Key);
					if (v.Value == null)
						bw.Write(-1);
					else 
					if (v.Value.Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(v.Value.Static_ObjectID);
					}
					else
					{
						int id = v.Value.HashID;
						bw.Write(id);
						if (!bw.ContainSavedObject(id))
						{
							bw.AddToSaveObject(id);
							v.Value.SerializeBin(bw);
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
		/// Writes the class name, a field count, and then for each field its ID hash, its name
		/// hash, a placeholder for the end position and the value. After each value the writer
		/// seeks back and replaces the placeholder with the current position, so a reader that does
		/// not know the field can jump straight past it.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			//ClassID
			bw.Write("clLogDictionary");
			//Count
			bw.Write(8);

			bw.Write(Utils.GetHash(4179900740334237546L, 3279256004817334119L));
			bw.Write(Utils.GetHash("Obj", "BaseObject"));
			// pos is the location of the placeholder itself. If the placeholder sits at P and the
			// value ends at Q, then Q is written over the placeholder at P and writing resumes at
			// Q.
			int pos = bw.Position;
			bw.Write(pos);
			if (Obj == null)
				bw.Write(-1);
			else 
			if (Obj.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Obj.Static_ObjectID);
			}
			else
			{
				int id = Obj.HashID;
				bw.Write(id);
				if (!bw.ContainSavedObject(id))
				{
					bw.AddToSaveObject(id);
					// Nested objects are also written version-safe, so each one carries its own
					// field count and field tags.
					Obj.SerializeBinVersionSafe(bw);
				}
			}
			// Back-patches the placeholder with the end of this field's value, then returns to the
			// end so the next field is written after it.
			int tek_pos = bw.Position;
			bw.Position = pos;
			bw.Write(tek_pos);
			bw.Position = tek_pos;

			bw.Write(Utils.GetHash(8488077274640534975L, 1L));
			bw.Write(Utils.GetHash("Value", "int"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Value);
			tek_pos = bw.Position;
			bw.Position = pos;
			bw.Write(tek_pos);
			bw.Position = tek_pos;

			bw.Write(Utils.GetHash(5124422106784058935L, 8L));
			bw.Write(Utils.GetHash("LogID", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(LogID);
			tek_pos = bw.Position;
			bw.Position = pos;
			bw.Write(tek_pos);
			bw.Position = tek_pos;

			bw.Write(Utils.GetHash(5667409354924776462L, 8179155949651958877L));
			bw.Write(Utils.GetHash("Gender", "clGender"));
			pos = bw.Position;
			bw.Write(pos);
			if (Gender == null)
				bw.Write(-1);
			else 
			if (Gender.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Gender.Static_ObjectID);
			}
			else
			{
				int id = Gender.HashID;
				bw.Write(id);
				if (!bw.ContainSavedObject(id))
				{
					bw.AddToSaveObject(id);
					Gender.SerializeBinVersionSafe(bw);
				}
			}
			tek_pos = bw.Position;
			bw.Position = pos;
			bw.Write(tek_pos);
			bw.Position = tek_pos;

			bw.Write(Utils.GetHash(3244391230360408675L, 3L));
			bw.Write(Utils.GetHash("NotStackable", "bool"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(NotStackable);
			tek_pos = bw.Position;
			bw.Position = pos;
			bw.Write(tek_pos);
			bw.Position = tek_pos;

			bw.Write(Utils.GetHash(3567536618255688389L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(ID);
			tek_pos = bw.Position;
			bw.Position = pos;
			bw.Write(tek_pos);
			bw.Position = tek_pos;

			bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			pos = bw.Position;
			bw.Write(pos);
			if (AbItems == null)
				bw.Write(-1);
			else
			{
				bw.Write(AbItems.Count);
			for (int k = 0; k < AbItems.Count; k++)
				{
					if (AbItems[k] == null)
						bw.Write(-1);
					else 
					if (AbItems[k].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(AbItems[k].Static_ObjectID);
					}
					else
					{
						int id = AbItems[k].HashID;
						bw.Write(id);
						if (!bw.ContainSavedObject(id))
						{
							bw.AddToSaveObject(id);
							AbItems[k].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			tek_pos = bw.Position;
			bw.Position = pos;
			bw.Write(tek_pos);
			bw.Position = tek_pos;

			bw.Write(Utils.GetHash(4473985742587083562L, 3608968314762365093L));
			bw.Write(Utils.GetHash("Objects", "Dictionary<long,clLogObjectLinked>"));
			pos = bw.Position;
			bw.Write(pos);
			if (Objects == null)
				bw.Write(-1);
			else
			{
				bw.Write(Objects.Count);
			foreach (var v_3 in Objects)
				{
					bw.Write(v_3.Key);
					if (v_3.Value == null)
						bw.Write(-1);
					else 
					if (v_3.Value.Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(v_3.Value.Static_ObjectID);
					}
					else
					{
						int id = v_3.Value.HashID;
						bw.Write(id);
						if (!bw.ContainSavedObject(id))
						{
							bw.AddToSaveObject(id);
							v_3.Value.SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			tek_pos = bw.Position;
			bw.Position = pos;
			bw.Write(tek_pos);
			bw.Position = tek_pos;
		}

		/// <summary>
		/// A missing file is ignored silently and the object keeps its current values.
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
		/// Skips the leading class name string that SerializeBin wrote and then reads the fields in
		/// place.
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
			byte[] data_1 = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(data_1, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Mirrors SerializeBin step by step. The caller must already have consumed this object's
		/// class name.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int id = 0;
			int count = 0;
			id = br.ReadInt32();
			if (id == -1)
				this.Obj = null;
			else if (id == -2)
			{
				long new_id = br.ReadInt64();
				if (new_id != 0 && ClassCreator.StaticObjects.ContainsKey(new_id))
					this.Obj = (BaseObject)ClassCreator.StaticObjects[new_id];
				else
					this.Obj = null;
			}
			else if (br.ContainReadObject(id))
				this.Obj = (BaseObject)br.GetReadObject(id);
			else
			{ 
				this.Obj = ClassCreator.Create(br.ReadString()) as BaseObject;
				if (this.Obj != null)
				{
					br.AddToReadObject(id, this.Obj);
					// The nested object's class name was already consumed as the argument to
					// Create, so its DeserializeBin continues with its first field.
					this.Obj.DeserializeBin(br);
				}
			}
			this.Value = br.ReadInt32();
			this.LogID = br.ReadInt64();
			id = br.ReadInt32();
			if (id == -1)
				this.Gender = null;
			else if (id == -2)
			{
				long new_id = br.ReadInt64();
				if (new_id != 0 && ClassCreator.StaticObjects.ContainsKey(new_id))
					this.Gender = (clGender)ClassCreator.StaticObjects[new_id];
				else
					this.Gender = null;
			}
			else if (br.ContainReadObject(id))
				this.Gender = (clGender)br.GetReadObject(id);
			else
			{ 
				this.Gender = ClassCreator.Create(br.ReadString()) as clGender;
				if (this.Gender != null)
				{
					br.AddToReadObject(id, this.Gender);
					this.Gender.DeserializeBin(br);
				}
			}
			this.NotStackable = br.ReadBool();
			this.ID = br.ReadInt64();
			// Same count convention as the writer: -1 gives a null list, and any other value is
			// the number of entries that follow.
			count = br.ReadInt32();
			if (count == -1)
				this.AbItems = null;
			else
			{
				this.AbItems = new List<clAbilityItem>();
				for (int j = 0; j < count; j++)
				{
					id = br.ReadInt32();
					if (id == -1)
						this.AbItems.Add(null);
					else if (id == -2)
					{
						long new_id = br.ReadInt64();
						if (new_id != 0 && ClassCreator.StaticObjects.ContainsKey(new_id))
							this.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[new_id]);
						else
							this.AbItems.Add(null);
					}
					else if (br.ContainReadObject(id))
						this.AbItems.Add((clAbilityItem)br.GetReadObject(id));
					else
					{ 
						clAbilityItem obj_1 = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (obj_1 != null)
						{
							br.AddToReadObject(id, obj_1);
							obj_1.DeserializeBin(br);
						}
						this.AbItems.Add(obj_1);
					}
				}
			}
			count = br.ReadInt32();
			if (count == -1)
				this.Objects = null;
			else
			{
				this.Objects = new Dictionary<long, clLogObjectLinked>();
				for (int j = 0; j < count; j++)
				{
					long key = br.ReadInt64();
					id = br.ReadInt32();
					clLogObjectLinked obj_1; if (id == -1)
						obj_1 = null;
					else if (id == -2)
					{
						long new_id = br.ReadInt64();
						if (new_id != 0 && ClassCreator.StaticObjects.ContainsKey(new_id))
							obj_1 = (clLogObjectLinked)ClassCreator.StaticObjects[new_id];
						else
							obj_1 = null;
					}
					else if (br.ContainReadObject(id))
						obj_1 = (clLogObjectLinked)br.GetReadObject(id);
					else
					{ 
						obj_1 = ClassCreator.Create(br.ReadString()) as clLogObjectLinked;
						if (obj_1 != null)
						{
							br.AddToReadObject(id, obj_1);
							obj_1.DeserializeBin(br);
						}
					}
					this.Objects[key] = obj_1;
				}
			}
		}

		/// <summary>
		/// Consumes the class name and builds a new instance, which raises OnObjectCreated before
		/// its fields are read.
		/// </summary>
		public static clLogDictionary DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		public static clLogDictionary DeserializeObject(GBufferReader br)
		{
			clLogDictionary obj = new clLogDictionary();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Reads the field count and runs one tagged field read per field. Any exception is
		/// recorded through Error.AddError and the method returns false, keeping the fields
		/// assigned before the failure.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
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
			catch (Exception e)
			{
				result = false;
				Error.AddError(e.Message,"");
			}
			return result;
		}

		/// <summary>
		/// Tries the reader registered for the field's ID hash first and then the one for its name
		/// hash. If neither exists, it moves the reader to the stored end position so the unknown
		/// field's value is skipped.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string fieldID = br.ReadString();
			string fieldName = br.ReadString();
			// The end position written by the back-patch in SerializeBinVersionSafe; it is used
			// only when no reader matches.
			int pos = br.ReadInt32();
			if (ReadField.ContainsKey(fieldID))
				ReadField[fieldID](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clLogDictionary."+fieldName+" not found. Try load by hashName...","");
				if (ReadField.ContainsKey(fieldName))
					ReadField[fieldName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clLogDictionary."+fieldName+" not found. Goto next field.","");
					// Jumping to the stored end keeps the stream aligned for the next field's tag.
					br.Position = pos;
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
		/// The bool result of the stream overload is discarded here; failures can only be seen
		/// through Error.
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
			byte[] data_1 = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(data_1, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public static clLogDictionary DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		/// <summary>
		/// Creates a new instance and fills it version-safe; a failed read still returns the partly
		/// filled object.
		/// </summary>
		public static clLogDictionary DeserializeObjectVersionSafe(GBufferReader br)
		{
			clLogDictionary obj = new clLogDictionary();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		
		/// <summary>
		/// Adds to the progress maximum one step for each item that Save will write, so progress
		/// can be reported against it. The start and end each add 1 to MaxValue, and each
		/// non-default scalar adds one IncMax(1). A nested object is counted by recursion only the
		/// first time its hash code appears in ObjSet. A list or map adds 2 for its header and
		/// Count, one per entry and 1 for its end.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			// Example: with Obj, Gender and AbItems null, only Value nonzero and Objects empty,
			// this method adds 1 here, calls IncMax(1) once for Value and three times for the
			// empty Objects block, then adds 1 at the end.
			pc.MaxValue += 1;
			if (Obj != null)
			{
				if (Obj.BaseObject_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else 
				if (!pc.ObjSet.Contains(Obj.GetHashCode()))
				{
					pc.ObjSet.Add(Obj.GetHashCode());
					Obj.CalcMaxSize(pc);
				} else
					pc.IncMax(1);
			}
			if (Value != 0)
				pc.IncMax(1);
			if (LogID != 0)
				pc.IncMax(1);
			if (Gender != null)
			{
				if (Gender.clGender_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else 
				if (!pc.ObjSet.Contains(Gender.GetHashCode()))
				{
					pc.ObjSet.Add(Gender.GetHashCode());
					Gender.CalcMaxSize(pc);
				} else
					pc.IncMax(1);
			}
			if (NotStackable)
				pc.IncMax(1);
			if (ID != 0)
				pc.IncMax(1);
			if (AbItems != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else 
						if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
						{
							pc.ObjSet.Add(AbItems[i].GetHashCode());
							AbItems[i].CalcMaxSize(pc);
						} else
							pc.IncMax(1);
					} else
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (Objects != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				int i = 0;
				foreach (var v in Objects)
				{
					if (v.Value != null)
					{
						if (v.Value.clLogObjectLinked_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else 
						if (!pc.ObjSet.Contains(v.Value.GetHashCode()))
						{
							pc.ObjSet.Add(v.Value.GetHashCode());
							v.Value.CalcMaxSize(pc);
						} else
							pc.IncMax(1);
					} else
						pc.IncMax(1);
					i++;
				}
				pc.IncMax(1);
			}
			pc.MaxValue += 1;
		}

		/// <summary>
		/// Builds the whole item stream in memory and then writes the file in one go; SaveStr below
		/// streams straight into the file instead.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg=null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] ResultFile = null;
			using (FileStringSaver fsv = new FileStringSaver(prg))
			{
				// The root item uses the class name, this class's ID string and the unsigned form
				// of GetHashCode as its hash.
				Save(fsv, "clLogDictionary", "37144EC92E0A6D50", ((uint)GetHashCode()).ToString(), "");
				ResultFile = fsv.ToArray();
			}
			File.WriteAllBytes(fileName, ResultFile);
		}
		public override void SaveStr(string fileName, ProgressCalc prg=null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clLogDictionary", "37144EC92E0A6D50", ((uint)GetHashCode()).ToString(), "");
			}
		}
		/// <summary>
		/// Emits an 'O' item to open this object, one 'P' item per field and an 'E' item to close
		/// it. Scalars equal to 0 or false and null references are left out, so Load leaves those
		/// fields unchanged. A referenced object is written as a StaticID, as a hash for a repeat,
		/// or in full the first time its hash code is met in fs.ObjSet.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
		{
			// List and map entries call this with an empty objID, so their opening item carries no
			// class or field ID.
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "37144EC92E0A6D50", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (Obj != null)
			{
				if (Obj.Static_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Obj", ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "3A01FD93C803B76A", StaticID = Obj.Static_ObjectID.ToString() });
				}
				else 
				if (!fs.ObjSet.Contains(Obj.GetHashCode()))
				{
					fs.ObjSet.Add(Obj.GetHashCode());
					Obj.Save(fs, "Obj", "3A01FD93C803B76A", ((uint)Obj.GetHashCode()).ToString(), "");
				}
				else
					fs.Write(new FSItem('P') { Name = "Obj", Hash = ((uint)Obj.GetHashCode()).ToString(), ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "3A01FD93C803B76A" });
			}
			if (Value != 0)
			{
				fs.Write(new FSItem('P') { Name = "Value", FieldType = "Int", FieldID = "75CBB54F3D03CDBF", Value = Value.ToString() });
			}
			if (LogID != 0)
			{
				fs.Write(new FSItem('P') { Name = "LogID", FieldType = "Long", FieldID = "471D9AC17A05CE37", Value = LogID.ToString() });
			}
			if (Gender != null)
			{
				if (Gender.clGender_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Gender", ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "4EA6AEC7F5045C0E", StaticID = Gender.clGender_ObjectID.ToString() });
				}
				else 
				if (!fs.ObjSet.Contains(Gender.GetHashCode()))
				{
					fs.ObjSet.Add(Gender.GetHashCode());
					Gender.Save(fs, "Gender", "4EA6AEC7F5045C0E", ((uint)Gender.GetHashCode()).ToString(), "");
				}
				else
					fs.Write(new FSItem('P') { Name = "Gender", Hash = ((uint)Gender.GetHashCode()).ToString(), ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "4EA6AEC7F5045C0E" });
			}
			if (NotStackable)
			{
				fs.Write(new FSItem('P') { Name = "NotStackable", FieldType = "Bool", FieldID = "2D0664A26E065263", Value = NotStackable.ToString() });
			}
			if (ID != 0)
			{
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
			}
			if (AbItems != null)
			{
				// A list is written as an opening item, a Count item, one item per index and an
				// 'E' item with the same FieldID, which Load uses to find the end of the list.
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "AbItems["+i+"]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
						}
						else 
						if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
						{
							fs.ObjSet.Add(AbItems[i].GetHashCode());
							AbItems[i].Save(fs, "AbItems["+i+"]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
						}
						else
							fs.Write(new FSItem('P') { Name = "AbItems["+i+"]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
					}
					else
					{
						// A null entry is written as a 'P' item with no StaticID or Hash; Load
						// leaves that slot null.
						fs.Write(new FSItem('P') { Name = "AbItems["+i+"]", Value = "null" });
					}
				}
				fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
			}
			if (Objects != null)
			{
				fs.Write(new FSItem('O') { Name = "Objects", FieldID = "3E16CA542510BB2A", ListType = "Dict", FieldType = "Class", ClassID = "3215A18FA70D08A5", Hash = ((uint)Objects.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Objects.Count.ToString() });
				int j = 0;
			foreach (var v in Objects)
				{
					if (v.Value != null)
					{
						if (v.Value.clLogObjectLinked_ObjectID != 0)
						{
							// Every map entry carries its key in KeyValue, which Load reads back
							// with KeyAsLong.
							fs.Write(new FSItem('P') { Name = "Objects["+j+"]", StaticID = v.Value.clLogObjectLinked_ObjectID.ToString(), KeyValue = v.Key.ToString() });
						}
						else 
						if (!fs.ObjSet.Contains(v.Value.GetHashCode()))
						{
							fs.ObjSet.Add(v.Value.GetHashCode());
							v.Value.Save(fs, "Objects["+j+"]", "", ((uint)v.Value.GetHashCode()).ToString(), v.Key.ToString());
						}
						else
							fs.Write(new FSItem('P') { Name = "Objects["+j+"]", KeyValue = v.Key.ToString(), Hash = ((uint)v.Value.GetHashCode()).ToString() });
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Objects["+j+"]", Value = "null", KeyValue = v.Key.ToString() });
					}
					j++;
				}
				fs.Write(new FSItem('E') { Name = "Objects", FieldID = "3E16CA542510BB2A" });
			}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		/// <summary>
		/// Missing files are ignored. The whole file is read into memory and parsed through the
		/// same Load(FileStringLoader) as LoadStr.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg=null)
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
		public override void LoadStr(string fileName, ProgressCalc prg=null)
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
		/// Reads items until the 'E' that closes this object or the end of the file, and dispatches
		/// each item on its FieldID. Items whose ID matches no case are passed over.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem nObj = sr.Read();
				if (nObj.Mode == 'E') return;
				switch (nObj.FieldID)
				{
					case "3A01FD93C803B76A"://Obj
					{
						FSItem obj_1 = nObj;
						// A reference is resolved first by StaticID in ClassCreator.StaticObjects,
						// then by hash among objects this loader has already built. Otherwise, for
						// an opening item, a new object is built and loaded from the items that
						// follow.
						if (nObj.FieldType == "Class" && nObj.ClassID == "2D8241F64EB42F67")
						{
							if (obj_1.Mode == 'E' && obj_1.FieldID == "3A01FD93C803B76A") break;
							long newObjID_1 = 0;
							uint newHash_1 = 0;
							BaseObject obj_2 = null;
							// An unparsable StaticID leaves the ID at 0, so resolution falls
							// through to the hash.
							if (!string.IsNullOrEmpty(obj_1.StaticID) && obj_1.StaticID != "0") long.TryParse(obj_1.StaticID, out newObjID_1);
							if (newObjID_1 != 0 && ClassCreator.StaticObjects.ContainsKey(newObjID_1)) obj_2 = (BaseObject)ClassCreator.StaticObjects[newObjID_1];
							else
							{
								if (!string.IsNullOrEmpty(obj_1.Hash) && obj_1.Hash != "0") uint.TryParse(obj_1.Hash, out newHash_1);
								if (newHash_1 != 0 && sr.Exists(newHash_1)) obj_2 = (BaseObject)sr.Objects[newHash_1];
								else
								if (obj_1.Mode != 'P')
								{
									// A new BaseObject is built for this field, and it is
									// registered under its hash before loading so that nested
									// references back to it resolve.
									obj_2 = new BaseObject();
									if (newHash_1 != 0) sr.Objects[newHash_1] = obj_2;
									obj_2.Load(sr);
								}
							}
							Obj = obj_2;
						}
						else
						{
							// On a type or class mismatch, items are consumed up to the 'E' with
							// this field's ID so that the rest of the object stays aligned.
							if (obj_1.Mode != 'E' || (obj_1.Mode == 'E' && obj_1.FieldID != "3A01FD93C803B76A"))
							do
							obj_1 = sr.Read();
							while ((obj_1.Mode != 'E' || obj_1.FieldID != "3A01FD93C803B76A") && !sr.EndFile);
						}
						break;
					}
					case "75CBB54F3D03CDBF"://Value
					{
						FSItem obj_4 = nObj;
						if (nObj.FieldType == "Int")
						{
							if (obj_4.Mode == 'E' && obj_4.FieldID == "75CBB54F3D03CDBF") break;
							Value = obj_4.AsInt();
						}
						else
						{
							if (obj_4.Mode != 'E' || (obj_4.Mode == 'E' && obj_4.FieldID != "75CBB54F3D03CDBF"))
							do
							obj_4 = sr.Read();
							while ((obj_4.Mode != 'E' || obj_4.FieldID != "75CBB54F3D03CDBF") && !sr.EndFile);
						}
						break;
					}
					case "471D9AC17A05CE37"://LogID
					{
						FSItem obj_5 = nObj;
						if (nObj.FieldType == "Long")
						{
							if (obj_5.Mode == 'E' && obj_5.FieldID == "471D9AC17A05CE37") break;
							LogID = obj_5.AsLong();
						}
						else
						{
							if (obj_5.Mode != 'E' || (obj_5.Mode == 'E' && obj_5.FieldID != "471D9AC17A05CE37"))
							do
							obj_5 = sr.Read();
							while ((obj_5.Mode != 'E' || obj_5.FieldID != "471D9AC17A05CE37") && !sr.EndFile);
						}
						break;
					}
					case "4EA6AEC7F5045C0E"://Gender
					{
						FSItem obj_7 = nObj;
						if (nObj.FieldType == "Class" && nObj.ClassID == "718233004D871C5D")
						{
							if (obj_7.Mode == 'E' && obj_7.FieldID == "4EA6AEC7F5045C0E") break;
							long newObjID_8 = 0;
							uint newHash_8 = 0;
							clGender obj_8 = null;
							if (!string.IsNullOrEmpty(obj_7.StaticID) && obj_7.StaticID != "0") long.TryParse(obj_7.StaticID, out newObjID_8);
							if (newObjID_8 != 0 && ClassCreator.StaticObjects.ContainsKey(newObjID_8)) obj_8 = (clGender)ClassCreator.StaticObjects[newObjID_8];
							else
							{
								if (!string.IsNullOrEmpty(obj_7.Hash) && obj_7.Hash != "0") uint.TryParse(obj_7.Hash, out newHash_8);
								if (newHash_8 != 0 && sr.Exists(newHash_8)) obj_8 = (clGender)sr.Objects[newHash_8];
								else
								if (obj_7.Mode != 'P')
								{
									obj_8 = new clGender();
									if (newHash_8 != 0) sr.Objects[newHash_8] = obj_8;
									obj_8.Load(sr);
								}
							}
							Gender = obj_8;
						}
						else
						{
							if (obj_7.Mode != 'E' || (obj_7.Mode == 'E' && obj_7.FieldID != "4EA6AEC7F5045C0E"))
							do
							obj_7 = sr.Read();
							while ((obj_7.Mode != 'E' || obj_7.FieldID != "4EA6AEC7F5045C0E") && !sr.EndFile);
						}
						break;
					}
					case "2D0664A26E065263"://NotStackable
					{
						FSItem obj_10 = nObj;
						if (nObj.FieldType == "Bool")
						{
							if (obj_10.Mode == 'E' && obj_10.FieldID == "2D0664A26E065263") break;
							NotStackable = obj_10.AsBool();
						}
						else
						{
							if (obj_10.Mode != 'E' || (obj_10.Mode == 'E' && obj_10.FieldID != "2D0664A26E065263"))
							do
							obj_10 = sr.Read();
							while ((obj_10.Mode != 'E' || obj_10.FieldID != "2D0664A26E065263") && !sr.EndFile);
						}
						break;
					}
					case "31826FA7165422C5"://ID
					{
						FSItem obj_11 = nObj;
						if (nObj.FieldType == "Long")
						{
							if (obj_11.Mode == 'E' && obj_11.FieldID == "31826FA7165422C5") break;
							ID = obj_11.AsLong();
						}
						else
						{
							if (obj_11.Mode != 'E' || (obj_11.Mode == 'E' && obj_11.FieldID != "31826FA7165422C5"))
							do
							obj_11 = sr.Read();
							while ((obj_11.Mode != 'E' || obj_11.FieldID != "31826FA7165422C5") && !sr.EndFile);
						}
						break;
					}
					case "1759FEC925AAF072"://AbItems
					{
						FSItem obj_13 = nObj;
						if (nObj.ListType == "List" && nObj.FieldType == "Class" && nObj.ClassID == "3B59FE6DC544EA69")
						{
							// The item after the list header is its Count; an unparsable value
							// gives 0. The list is sized up front with null slots so that each
							// index can be assigned directly.
							obj_13 = sr.Read();
							int cnt_13 = 0;
							int.TryParse(obj_13.Value, out cnt_13);
							AbItems = new List<clAbilityItem>(new clAbilityItem[cnt_13]);
							int fr_j_13 = 0;
							while (fr_j_13 < cnt_13)
							{
								obj_13 = sr.Read();
								if (!(obj_13.Mode == 'E' && obj_13.FieldID == "1759FEC925AAF072"))
								{
									long newObjID_14 = 0;
									uint newHash_14 = 0;
									clAbilityItem obj_14 = null;
									if (!string.IsNullOrEmpty(obj_13.StaticID) && obj_13.StaticID != "0") long.TryParse(obj_13.StaticID, out newObjID_14);
									if (newObjID_14 != 0 && ClassCreator.StaticObjects.ContainsKey(newObjID_14)) obj_14 = (clAbilityItem)ClassCreator.StaticObjects[newObjID_14];
									else
									{
										if (!string.IsNullOrEmpty(obj_13.Hash) && obj_13.Hash != "0") uint.TryParse(obj_13.Hash, out newHash_14);
										if (newHash_14 != 0 && sr.Exists(newHash_14)) obj_14 = (clAbilityItem)sr.Objects[newHash_14];
										else
										if (obj_13.Mode != 'P')
										{
											obj_14 = new clAbilityItem();
											if (newHash_14 != 0) sr.Objects[newHash_14] = obj_14;
											obj_14.Load(sr);
										}
									}
									// Entries that resolve to nothing, such as ones written as
									// "null", keep their null slot.
									AbItems[fr_j_13] =  obj_14;
									fr_j_13++;

								}
								else
								{
									break;
								}
							}
						}
						// If the loop already stopped on the list's 'E', this condition is false;
						// otherwise items are consumed up to that 'E', including after a header
						// mismatch.
						if (obj_13.Mode != 'E' || (obj_13.Mode == 'E' && obj_13.FieldID != "1759FEC925AAF072"))
						do
						obj_13 = sr.Read();
						while ((obj_13.Mode != 'E' || obj_13.FieldID != "1759FEC925AAF072") && !sr.EndFile);
						break;
					}
					case "3E16CA542510BB2A"://Objects
					{
						FSItem obj_17 = nObj;
						if (nObj.ListType == "Dict" && nObj.FieldType == "Class" && nObj.ClassID == "3215A18FA70D08A5")
						{
							obj_17 = sr.Read();
							int cnt_17 = 0;
							int.TryParse(obj_17.Value, out cnt_17);
							Objects = new Dictionary<long, clLogObjectLinked>(cnt_17);
							int fr_i_17 = 0;
							while (fr_i_17 < cnt_17)
							{
								obj_17 = sr.Read();
								if (!(obj_17.Mode == 'E' && obj_17.FieldID == "3E16CA542510BB2A"))
								{
									long newObjID_18 = 0;
									uint newHash_18 = 0;
									clLogObjectLinked obj_18 = null;
									if (!string.IsNullOrEmpty(obj_17.StaticID) && obj_17.StaticID != "0") long.TryParse(obj_17.StaticID, out newObjID_18);
									if (newObjID_18 != 0 && ClassCreator.StaticObjects.ContainsKey(newObjID_18)) obj_18 = (clLogObjectLinked)ClassCreator.StaticObjects[newObjID_18];
									else
									{
										if (!string.IsNullOrEmpty(obj_17.Hash) && obj_17.Hash != "0") uint.TryParse(obj_17.Hash, out newHash_18);
										if (newHash_18 != 0 && sr.Exists(newHash_18)) obj_18 = (clLogObjectLinked)sr.Objects[newHash_18];
										else
										if (obj_17.Mode != 'P')
										{
											// Built through clLogObjectLinked.CreateSaved from the
											// opening item instead of a plain constructor.
											obj_18 = clLogObjectLinked.CreateSaved(obj_17);
											if (newHash_18 != 0) sr.Objects[newHash_18] = obj_18;
											obj_18.Load(sr);
										}
									}
									Objects[obj_17.KeyAsLong()] =  obj_18;
									fr_i_17++;

								}
								else
								{
									break;
								}
							}
						}
						if (obj_17.Mode != 'E' || (obj_17.Mode == 'E' && obj_17.FieldID != "3E16CA542510BB2A"))
						do
						obj_17 = sr.Read();
						while ((obj_17.Mode != 'E' || obj_17.FieldID != "3E16CA542510BB2A") && !sr.EndFile);
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Parses the string, finds the object tagged clLogDictionary under the root and applies it
		/// only when it has fields. The root is freed in the finally block whether or not applying
		/// it throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader rdr = new GStringReader(data))
			{
				if (rdr.RootObject != null)
				{
							ReadItem mod = rdr.RootObject.ReadObject("clLogDictionary");
							try
							{
			if (mod != null && mod.Fields != null && mod.Fields.Count > 0)
			{
				LoadMod(mod);
			}
							}
							catch (Exception e)
							{
								throw e;
							}
							finally
							{
								rdr.RootObject.Free();
							}
				}
			}
		}
		/// <summary>
		/// Applies only the fields present in the mod. A ValueID on Obj or Gender swaps the
		/// reference for the object with that ID in ClassCreator.AllStaticObjects, and any other
		/// Obj or Gender data modifies the current object in place. For AbItems, each entry with a
		/// nonzero StaticObjectID updates the item with that ID or is added as a new item; entries
		/// without one are ignored.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			long newObjID = 0;
			ReadItem obj = null;
			ReadItem obj_1 = null;
			if (sr.Exists("Obj"))
			{
				obj = sr.ReadObject("Obj");
				if (obj != null)
				{
					if (obj.Exists("ValueID"))
					{
						newObjID = obj.ReadInt64("ValueID");
						// An unknown or zero ValueID leaves the current reference as it is.
						if (newObjID != 0 && ClassCreator.AllStaticObjects.ContainsKey(newObjID))
							Obj = (BaseObject)ClassCreator.AllStaticObjects[newObjID];
					}
					else
					{
						// This branch calls through Obj without a null check.
						Obj.LoadMod(obj);
					}
				}
			}
			if (sr.Exists("Value"))
			{
				Value = sr.ReadInt32("Value");
			}
			if (sr.Exists("LogID"))
			{
				LogID = sr.ReadInt64("LogID");
			}
			if (sr.Exists("Gender"))
			{
				obj = sr.ReadObject("Gender");
				if (obj != null)
				{
					if (obj.Exists("ValueID"))
					{
						newObjID = obj.ReadInt64("ValueID");
						if (newObjID != 0 && ClassCreator.AllStaticObjects.ContainsKey(newObjID))
							Gender = (clGender)ClassCreator.AllStaticObjects[newObjID];
					}
					else
					{
						Gender.LoadMod(obj);
					}
				}
			}
			if (sr.Exists("NotStackable"))
			{
				NotStackable = sr.ReadBoolean("NotStackable");
			}
			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}
			obj_1 = sr.ReadObject("AbItems");
			if (obj_1 != null)
			{
			foreach (var v in obj_1.Fields)
			{
				long objectID = 0;
				if (v.Value.Exists("StaticObjectID"))
				objectID = v.Value.ReadInt64("StaticObjectID");
				// The lookup is a linear scan over AbItems that stops at the first item whose
				// Static_ObjectID matches.
				if (objectID != 0 )
				{
					clAbilityItem item_1 = null;
					// Enumerates the current AbItems, which must be non-null here.
					foreach (clAbilityItem item in AbItems)
					{					
						if (item != null && item.Static_ObjectID == objectID)
						{
							item_1 = item;
							break;
						}
					}
					if (item_1 != null)
					{
						item_1.LoadMod(v.Value);
					}
					else
					{
										if (sr.Exists("AbItems"))
										{
											item_1 = new clAbilityItem(); 
											item_1.LoadMod(v.Value);
											AbItems.Add(item_1);
											if (v.Value.Exists("StaticObjectID"))
											{
												item_1.clAbilityItem_ObjectID = v.Value.ReadInt64("StaticObjectID");
												// The new item is registered in both static maps
												// under its ID, so later mods and loads that name
												// this ID resolve to it.
												ClassCreator.StaticObjects[item_1.clAbilityItem_ObjectID] = item_1;
												ClassCreator.AllStaticObjects[item_1.clAbilityItem_ObjectID] = item_1;
											}
											
										}
					}
				}
			}
			}
		}
		
		public override void InitMod(string data)
		{
			using (GStringReader rdr = new GStringReader(data))
			{
				if (rdr.RootObject != null)
				{
							ReadItem mod = rdr.RootObject.ReadObject("clLogDictionary");
							try
							{
			if (mod != null && mod.Fields != null && mod.Fields.Count > 0)
			{
				InitMod(mod);
			}
							}
							catch (Exception e)
							{
								throw e;
							}
							finally
							{
								rdr.RootObject.Free();
							}
				}
			}
		}
		/// <summary>
		/// A lighter pass than LoadMod. It only swaps Obj and Gender by ValueID and runs InitMod on
		/// the AbItems entries whose StaticObjectID matches an existing item. Scalars, new items
		/// and Objects are left as they are.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			long newObjID = 0;
			ReadItem obj = null;
			ReadItem obj_1 = null;
			if (sr.Exists("Obj"))
			{
				obj = sr.ReadObject("Obj");
				if (obj != null)
				{
					if (obj.Exists("ValueID"))
					{
						newObjID = obj.ReadInt64("ValueID");
						if (newObjID != 0 && ClassCreator.AllStaticObjects.ContainsKey(newObjID))
							Obj = (BaseObject)ClassCreator.AllStaticObjects[newObjID];
					}
				}
			}
			if (sr.Exists("Gender"))
			{
				obj = sr.ReadObject("Gender");
				if (obj != null)
				{
					if (obj.Exists("ValueID"))
					{
						newObjID = obj.ReadInt64("ValueID");
						if (newObjID != 0 && ClassCreator.AllStaticObjects.ContainsKey(newObjID))
							Gender = (clGender)ClassCreator.AllStaticObjects[newObjID];
					}
				}
			}
			obj_1 = sr.ReadObject("AbItems");
			if (obj_1 != null)
			{
			foreach (var v in obj_1.Fields)
			{
				long objectID = 0;
				if (v.Value.Exists("StaticObjectID"))
				objectID = v.Value.ReadInt64("StaticObjectID");
				if (objectID != 0 )
				{
					clAbilityItem item_1 = null;
					foreach (clAbilityItem item in AbItems)
					{					
						if (item != null && item.Static_ObjectID == objectID)
						{
							item_1 = item;
							break;
						}
					}
					if (item_1 != null)
					{
						item_1.InitMod(v.Value);
					}
				}
			}
			}
		}
		
		/// <summary>
		/// An empty tag name falls back to the class name.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "clLogDictionary";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Writes a ClassID constant that the static Deserialize checks before filling a new
		/// instance. A reference becomes an ObjectID field, or a Hash field followed by the nested
		/// object the first time that hash code is seen in sw.ObjSet.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clLogDictionary";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 3968883797588077904);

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
					// A null item writes no field at all; Deserialize leaves that slot null in its
					// pre-sized list.
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							sw.WriteField("AbItems["+i+"].ObjectID", AbItems[i].clAbilityItem_ObjectID);
						}
						else
						{
							sw.WriteField("AbItems["+i+"].Hash", AbItems[i].GetHashCode());
							if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								AbItems[i].Serialize(sw, "AbItems["+i+"]");
								sw.ObjSet.Add(AbItems[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("AbItems");
			}
			if (Objects != null)
			{
				sw.WriteObject("Objects");
				sw.WriteField("Count", Objects.Count);
				int j =0;
			foreach (var v in Objects)
				{
					// Each key is written as text under an indexed name, and Deserialize reads it
					// back with ReadInt64.
					sw.WriteField("Objects["+j+"].Key", v.Key.ToString());
					if (v.Value != null)
					{
						if (v.Value.clLogObjectLinked_ObjectID != 0)
						{
							sw.WriteField("Objects["+j+"].ObjectID", v.Value.clLogObjectLinked_ObjectID);
						}
						else
						{
							sw.WriteField("Objects["+j+"].Hash", v.Value.GetHashCode());
							if (!sw.ObjSet.Contains(v.Value.GetHashCode()))
							{
								v.Value.Serialize(sw, "Objects["+j+"]");
								sw.ObjSet.Add(v.Value.GetHashCode());
							}
						}
					}
					j++;
				}
				sw.WriteEndObject("Objects");
			}

			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when there is no root or the tagged object has no fields. When the ClassID
		/// does not match, it still returns a new instance but leaves it unfilled.
		/// </summary>
		public static clLogDictionary Deserialize(string data, string tag_name, bool isStatic=false)
		{
			if (tag_name == "") tag_name = "clLogDictionary";
			using (GStringReader rdr = new GStringReader(data))
			{
				if (rdr.RootObject != null)
				{
							ReadItem sr = rdr.RootObject.ReadObject(tag_name);
							try
							{
			if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
			{
				clLogDictionary result = new clLogDictionary();
				long classID = sr.ReadInt64("ClassID");
				if (classID == 3968883797588077904L) // clLogDictionary
					result.Deserialize(sr, isStatic);
				return result;
			}
							}
							catch (Exception e)
							{
								throw e;
							}
							finally
							{
								rdr.RootObject.Free();
							}
				}
			}
			return null;
		}
		/// <summary>
		/// Resets Obj and Gender to null and the two collections to empty first, so any section
		/// missing from the data comes out empty rather than keeping old contents. References are
		/// resolved through static IDs or through hashes cached in sr.StringReader.Objects.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic=false)
		{
			 this.Obj = null;
			 this.Gender = null;
			this.AbItems = new List<clAbilityItem>();
			this.Objects = new Dictionary<long, clLogObjectLinked>();
			if (sr != null)
			{
				int hash = 0;
				long newObjID = 0;
				// Only with isStatic true is the ID taken and registered in
				// ClassCreator.AllStaticObjects; if the ID is already registered, the earlier
				// entry stays.
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					this.clLogDictionary_ObjectID = sr.ReadInt64("StaticObjectID");
					if (this.clLogDictionary_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clLogDictionary_ObjectID)) ClassCreator.AllStaticObjects[this.clLogDictionary_ObjectID] = this;
				}
				
				if (sr.Exists("Obj.ObjectID"))
				{
					newObjID = sr.ReadInt64("Obj.ObjectID");
					if (newObjID != 0 && ClassCreator.StaticObjects.ContainsKey(newObjID))
						Obj = (BaseObject)ClassCreator.StaticObjects[newObjID];
				}else if (sr.Exists("Obj") || sr.Exists("Obj.Hash"))
				{
					// A zero hash or one not yet seen builds a new object from the nested section;
					// a nonzero hash is then cached so that later references share the instance.
					hash = sr.ReadInt32("Obj.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						Obj = (BaseObject)sr.StringReader.Objects[hash];
					}
					else
					{
						Obj = new BaseObject();
						ReadItem obj_1 = sr.ReadObject("Obj");
						Obj.Deserialize(obj_1, isStatic);
						if (hash != 0)
							sr.StringReader.Objects[hash] = Obj;
					}
				}
			
				Value = sr.ReadInt32("Value");
			
				LogID = sr.ReadInt64("LogID");
			
				if (sr.Exists("Gender.ObjectID"))
				{
					newObjID = sr.ReadInt64("Gender.ObjectID");
					if (newObjID != 0 && ClassCreator.StaticObjects.ContainsKey(newObjID))
						Gender = (clGender)ClassCreator.StaticObjects[newObjID];
				}else if (sr.Exists("Gender") || sr.Exists("Gender.Hash"))
				{
					hash = sr.ReadInt32("Gender.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						Gender = (clGender)sr.StringReader.Objects[hash];
					}
					else
					{
						Gender = new clGender();
						ReadItem obj_2 = sr.ReadObject("Gender");
						Gender.Deserialize(obj_2, isStatic);
						if (hash != 0)
							sr.StringReader.Objects[hash] = Gender;
					}
				}
			
				NotStackable = sr.ReadBoolean("NotStackable");
			
				ID = sr.ReadInt64("ID");
			
				ReadItem obj_3 = sr.ReadObject("AbItems");
				if (obj_3 != null)
				{
					int cnt_3 = obj_3.ReadInt32("Count");
					// Pre-sized with null slots because the writer emits nothing for null items,
					// leaving those indices unassigned.
					this.AbItems = new List<clAbilityItem>(new clAbilityItem[cnt_3]);
					for (int i_3 = 0; i_3 < cnt_3; i_3++)
					{
						if (obj_3.Exists("AbItems["+i_3+"].ObjectID"))
						{
							newObjID = obj_3.ReadInt64("AbItems["+i_3+"].ObjectID");
							if (newObjID != 0 && ClassCreator.StaticObjects.ContainsKey(newObjID))
								this.AbItems[i_3] = (clAbilityItem)ClassCreator.StaticObjects[newObjID];
						}else if (obj_3.Exists("AbItems["+i_3+"]") || obj_3.Exists("AbItems["+i_3+"].Hash"))
						{
							hash = obj_3.ReadInt32("AbItems["+i_3+"].Hash");
							if (hash != 0 && obj_3.StringReader.Exists(hash))
							{
								this.AbItems[i_3] = (clAbilityItem)obj_3.StringReader.Objects[hash];
							}
							else
							{
								this.AbItems[i_3] = new clAbilityItem();
								ReadItem obj_4 = obj_3.ReadObject("AbItems["+i_3+"]");
								AbItems[i_3].Deserialize(obj_4, isStatic);
								if (hash != 0)
									obj_3.StringReader.Objects[hash] = this.AbItems[i_3];
							}
						}
					}
				}
				ReadItem obj_5 = sr.ReadObject("Objects");
				if (obj_5 != null)
				{
					int cnt_5 = obj_5.ReadInt32("Count");
					// Each entry is its key with a static ObjectID, a Hash seen before or the object itself,
					// made as the class it was written from.
					this.Objects = new Dictionary<long, clLogObjectLinked>(cnt_5);
					for (int i_5 = 0 ; i_5 < cnt_5; i_5++)
					{
						clLogObjectLinked value = null;
						if (obj_5.Exists("Objects["+i_5+"].ObjectID"))
						{
							newObjID = obj_5.ReadInt64("Objects["+i_5+"].ObjectID");
							if (newObjID != 0 && ClassCreator.StaticObjects.ContainsKey(newObjID))
								value = (clLogObjectLinked)ClassCreator.StaticObjects[newObjID];
						}
						else if (obj_5.Exists("Objects["+i_5+"]") || obj_5.Exists("Objects["+i_5+"].Hash"))
						{
							hash = obj_5.ReadInt32("Objects["+i_5+"].Hash");
							if (hash != 0 && obj_5.StringReader.Exists(hash))
								value = (clLogObjectLinked)obj_5.StringReader.Objects[hash];
							else
							{
								// Here the new value is cached under its hash before its fields
								// are read, so references inside it back to itself resolve to this
								// instance.
								value = clLogObjectLinked.CreateSaved(obj_5.ReadObject("Objects["+i_5+"]"));
								if (hash != 0) obj_5.StringReader.Objects[hash] = value;
								value.Deserialize(obj_5.ReadObject("Objects["+i_5+"]"), isStatic);
							}
						}
						// The key is read for every index even when the value stays null; a
						// repeated key overwrites the earlier entry.
						this.Objects[obj_5.ReadInt64("Objects["+i_5+"].Key")] = value;
					}
				}

			}
		}
	}
}
