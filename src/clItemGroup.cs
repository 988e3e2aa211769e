/*
 * Models an item group that holds an ability list (AbItems), two tag IDs whose text comes from
 * TagValues, an optional gathering skill and an optional parent group, and persists it in five
 * ways. SerializeBin/DeserializeBin use a fixed field order; the version-safe pair wraps each
 * field in a keyed block with an end offset so unknown fields can be skipped; Save/Load emit and
 * consume 'O'/'P'/'E' records; Serialize/Deserialize use keyed text fields; LoadMod/InitMod patch
 * a group that already exists. Each writer puts a referenced object with a nonzero static ID down
 * by that ID, writes any other object in full once and by hash after that, and each reader
 * resolves these through ClassCreator's static tables or its own object map, so the writer and
 * reader of a pair must stay in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace LogicEngine
{
	/// <summary>
	/// Группа предметов. Группа может содержать ссылку на вышестоящую группу, т.е. может наследовать вышестоящую группу
	/// </summary>
	public class clItemGroup : BaseObject, ISerializeBin
	{
		/// <summary>
		/// Global hook that the parameterless constructor calls with each new instance; the copy
		/// constructor does not call it, so clones made by Clone never reach this hook.
		/// </summary>
		public static Action<clItemGroup> OnObjectCreated;

		public override string EditorObjectName {get;set;}

		#region Члены класса

		/// <summary>
		/// Nonzero means the group is a registered static object: the binary writers then store
		/// only this ID (marker -2) instead of the group's body, and readers look it up again in
		/// ClassCreator.StaticObjects.
		/// </summary>
		public override long Static_ObjectID
		{
			get { return this.clItemGroup_ObjectID; }
		}
		/// <summary>
		/// Stays zero unless Deserialize runs with isStatic and finds a StaticObjectID; Save and
		/// Serialize test this field directly to choose between writing an ID and writing the body.
		/// </summary>
		public long clItemGroup_ObjectID;

		#region Свойства

		/// <summary>
		/// The text is looked up in TagValues by Name_TagID on every read; when OnGetTag_Name is
		/// set, the looked-up value is passed to it together with this group and the hook's result
		/// is returned instead.
		/// </summary>
		public string Name
		{
			get
			{
				if(OnGetTag_Name==null)return TagValues.GetValue(Name_TagID);
				return OnGetTag_Name(this,TagValues.GetValue(Name_TagID));
			}
		}
		/// <summary>
		/// Per-instance override for Name; it is not copied by CopyFrom or the copy constructor,
		/// and no serializer stores it.
		/// </summary>
		public DOnGetTagValue<clItemGroup> OnGetTag_Name=null;
		/// <summary>
		/// Only this key is persisted and copied, never the resolved text, so changing it changes
		/// what Name returns.
		/// </summary>
		public long Name_TagID=5855298533888916711;
		/// <summary>
		/// Works like Name, but keyed by Description_TagID and overridable through
		/// OnGetTag_Description.
		/// </summary>
		public string Description
		{
			get
			{
				if(OnGetTag_Description==null)return TagValues.GetValue(Description_TagID);
				return OnGetTag_Description(this,TagValues.GetValue(Description_TagID));
			}
		}
		public DOnGetTagValue<clItemGroup> OnGetTag_Description=null;
		public long Description_TagID=6900133647461578952;
		
		#endregion // Свойства


		#region Объекты

		/// <summary>
		/// Какое умение повышается при взятие предмета из группы (напр. добыча древесины). Если пусто - то умение не получает опыта
		/// </summary>
		public clSkillType GatherSkill=null;
		/// <summary>
		/// От какой группы наследуется эта группа (например от "Дерева", наследуется подгруппа "Сосны"). Если объект пустой то наследуется общая группа "World item" (или какая там будет)
		/// </summary>
		public clItemGroup MainGroup=null;
		#endregion // Объекты
		#endregion // Члены класса


		#region Конструктор и Деструктор

		public clItemGroup()
		{
			if(OnObjectCreated!=null)OnObjectCreated(this);
		}
		/// <summary>
		/// Copy all object's fields into LocalizationList (and inherited fields from ancestors) into list
		/// </summary>
		/// <param name="list">list into which copy fields</param>
		/// <param name="goInDeep">if true - copy all fields from inherit objects too, else only for this object</param>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			// The base call always receives false, so ancestor fields are not collected here even
			// when goInDeep is true; GetAbilityFieldList, by contrast, passes the flag on.
			base.GetFieldList(list, false);
		}
		/// <summary>
		/// Copy all object's abilities into LocalizationList (and inherited fields from ancestors) into list
		/// </summary>
		/// <param name="list">list into which copy fields</param>
		/// <param name="goInDeep">if true - copy all fields from inherit objects too, else only for this object</param>
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		~clItemGroup()
		{
		}
		#endregion // Конструктор и Деструктор
		/// <summary>
		/// Shallow copy: ID, the AbItems list instance, the skill and the parent are taken by
		/// reference, so adding to or removing from AbItems afterwards shows in both objects. A
		/// null source leaves this group unchanged, and clItemGroup_ObjectID and the tag hooks are
		/// not copied.
		/// </summary>
		public void CopyFrom(clItemGroup obj)
		{
			if(obj==null)return;
			ID = obj.ID;
			AbItems=obj.AbItems;
			Name_TagID=obj.Name_TagID;
			Description_TagID=obj.Description_TagID;
			GatherSkill=obj.GatherSkill;
			MainGroup=obj.MainGroup;
		}
		/// <summary>
		/// Copy constructor used by Clone: the copy gets a fresh ID from Uin.NewUIN and its own
		/// AbItems list, while GatherSkill and MainGroup end up pointing at the same objects as the
		/// source. With a null source every field keeps its default, including ID.
		/// </summary>
		public clItemGroup(clItemGroup obj)
		{
			if(obj==null) return;
			ID = Uin.NewUIN;
			if(obj.AbItems!=null)
			{
				AbItems = new List<clAbilityItem>();
				for(int i = 0;i<obj.AbItems.Count;i++)
				{
					// An ability whose Static_ObjectID is registered in ClassCreator.StaticObjects
					// is shared by reference; any other ability is duplicated with the
					// clAbilityItem copy constructor. Null entries are kept, so indices match the
					// source list.
					if(obj.AbItems[i]!=null){if(ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID)){
						AbItems.Add(obj.AbItems[i]);
					}
					else{AbItems.Add(new clAbilityItem(obj.AbItems[i]));}
					}
					else AbItems.Add(null);
				}
			}else AbItems=null;
			// Tag IDs are plain longs, so the copy points at the same TagValues entries as the
			// source.
			Name_TagID=obj.Name_TagID;
			Description_TagID=obj.Description_TagID;
			if(obj.GatherSkill!=null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.GatherSkill.Static_ObjectID))
				{
					this.GatherSkill = obj.GatherSkill;
				}
				else
				{
					this.GatherSkill = obj.GatherSkill;
				}
			}else GatherSkill=null;
			if(obj.MainGroup!=null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.MainGroup.Static_ObjectID))
				{
					this.MainGroup = obj.MainGroup;
				}
				else
				{
					this.MainGroup = obj.MainGroup;
				}
			}else MainGroup=null;
		}

		/// <summary>
		/// Clear drops the references to the skill and parent group, which other groups may share.
		/// </summary>
		public override void Clear()
		{
			this.GatherSkill=null;
			this.MainGroup=null;
			base.Clear();
		}
		/// <summary>
		/// Because this goes through the copy constructor, the clone has a new ID and deep copies
		/// of its non-static abilities, but it shares its skill and parent group with the original.
		/// </summary>
		public clItemGroup Clone()
		{
			return new clItemGroup(this);
		}
		#region Функции ISerializeBin

		/// <summary>
		/// Serialize to bin file
		/// </summary>
		/// <param name="fileName"></param>
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName)
		{
			// The output is SerializeBin's bytes passed through Utils.CompressData, so it must be
			// read back with DeserializeFromBinFileZip or DeserializeBinZip, not the uncompressed
			// loaders.
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		/// <summary>
		/// The returned bytes start with the class-name string written by SerializeBin(bw);
		/// DeserializeBin(byte[]) reads and discards that string before it reads the fields.
		/// </summary>
		public override byte[] SerializeBin ()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinZip ()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Field order: class name, ID, AbItems, Name_TagID, Description_TagID, GatherSkill,
		/// MainGroup; DeserializeBin reads them back in exactly this order, with no tags. Each
		/// reference is written as -1 for null, as -2 followed by the long static ID, or as its
		/// HashID followed by the body the first time that hash occurs in this writer. For example,
		/// if two list entries are the same non-static ability, the first writes its hash and body
		/// and the second writes only the hash.
		/// </summary>
		public override void SerializeBin (GBufferWriter bw)
		{
			bw.Write("clItemGroup");
			bw.Write(ID);
			if(AbItems!=null)
			{
				// A null list is written as -1 in place of the count, so a reader can tell a null
				// list from an empty one (count 0).
				bw.Write(AbItems.Count);
				for(int i = 0;i<AbItems.Count;i++)
				{
					if(AbItems[i]==null) bw.Write((int)-1);
					else if(AbItems[i].Static_ObjectID!=0){bw.Write((int)-2);bw.Write(AbItems[i].Static_ObjectID);}else{
					int hash = AbItems[i].HashID;
					bw.Write(hash);
					// The hash is recorded before the body is written, so if the same object is
					// reached again while that body is being written, only its hash is emitted.
					if(!bw.ContainSavedObject(hash))
					{
						bw.AddToSaveObject(hash);
					AbItems[i].SerializeBin(bw);
					}}
				}
			}else bw.Write((int)-1);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			// The same three-way reference encoding is used for the skill as for list entries.
			if(GatherSkill==null) bw.Write((int)-1);
			else if(GatherSkill.Static_ObjectID!=0){bw.Write((int)-2);bw.Write(GatherSkill.Static_ObjectID);}else{
			int hash = GatherSkill.HashID;
			bw.Write(hash);
			if(!bw.ContainSavedObject(hash))
			{
				bw.AddToSaveObject(hash);
			GatherSkill.SerializeBin(bw);
			}}
			// For a non-static parent the recursive call starts with the string "clItemGroup",
			// which DeserializeBin passes to ClassCreator.Create to rebuild the parent; a parent
			// chain is therefore written depth-first inside this record.
			if(MainGroup==null) bw.Write((int)-1);
			else if(MainGroup.Static_ObjectID!=0){bw.Write((int)-2);bw.Write(MainGroup.Static_ObjectID);}else{
			int hash = MainGroup.HashID;
			bw.Write(hash);
			if(!bw.ContainSavedObject(hash))
			{
				bw.AddToSaveObject(hash);
			MainGroup.SerializeBin(bw);
			}}
		}
		/// <summary>
		///
		/// </summary>
		/// <param name="fileName"></param>
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		public override byte[] SerializeBinVersionSafe ()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip ()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Serialize bin to GBuffer. Отличается от обычного тем, чтобы записать и по хешу имя и размер поля и в этот самый размер еще раз - для отмотки если какого-то поля нет в объекте
		/// </summary>
		/// <param name="bw"></param>
		public override void SerializeBinVersionSafe (GBufferWriter bw)
		{
			bw.Write("clItemGroup");
			// Must equal the number of blocks written below (ID, AbItems, Name, Description,
			// GatherSkill, MainGroup); adding a field means raising this count and adding a
			// matching ReadField entry.
			bw.Write((int)6);
			bw.Write(Utils.GetHash(3567536618255688389,8));
			bw.Write(Utils.GetHash("ID","long"));
			int setPos = bw.Position;
			// The value written here is only a placeholder, because the end position is not known
			// until the value has been written.
			bw.Write((int)setPos);
			bw.Write(ID);
			int curPos = bw.Position;
			// Jump back to the slot, put the end offset there, then return to the end so the next
			// block follows directly.
			bw.Position = setPos;
			bw.Write(curPos);
			bw.Position = curPos;
			bw.Write(Utils.GetHash(1682656075673432178,4276729068579514985));
			// The list block uses the same -1 / -2 / hash encoding as SerializeBin, but nested
			// bodies go through SerializeBinVersionSafe, so they too carry field blocks.
			bw.Write(Utils.GetHash("AbItems","List<clAbilityItem>"));
			setPos = bw.Position;
			bw.Write((int)setPos);
			if(AbItems!=null)
			{
				bw.Write(AbItems.Count);
				for(int i = 0;i<AbItems.Count;i++)
				{
					if(AbItems[i]==null) bw.Write((int)-1);
					else if(AbItems[i].Static_ObjectID!=0){bw.Write((int)-2);bw.Write(AbItems[i].Static_ObjectID);}else{
					int hash = AbItems[i].HashID;
					bw.Write(hash);
					if(!bw.ContainSavedObject(hash))
					{
						bw.AddToSaveObject(hash);
					AbItems[i].SerializeBinVersionSafe(bw);
					}}
				}
			}else bw.Write((int)-1);
			curPos = bw.Position;
			bw.Position = setPos;
			bw.Write(curPos);
			bw.Position = curPos;
			bw.Write(Utils.GetHash(5855298533888916711,8));
			// The name key is built from "Name" and "long" because the stored value is the tag ID,
			// not the text; ReadField registers its reader under the same pair.
			bw.Write(Utils.GetHash("Name","long"));
			setPos = bw.Position;
			bw.Write((int)setPos);
			bw.Write(Name_TagID);
			curPos = bw.Position;
			bw.Position = setPos;
			bw.Write(curPos);
			bw.Position = curPos;
			bw.Write(Utils.GetHash(6900133647461578952,8));
			bw.Write(Utils.GetHash("Description","long"));
			setPos = bw.Position;
			bw.Write((int)setPos);
			bw.Write(Description_TagID);
			curPos = bw.Position;
			bw.Position = setPos;
			bw.Write(curPos);
			bw.Position = curPos;
			bw.Write(Utils.GetHash(6936172785921021835,2468577795889826115));
			// The skill's body is written in the version-safe form, which the GatherSkill entry in
			// ReadField reads back with DeserializeBinVersionSafe.
			bw.Write(Utils.GetHash("GatherSkill","clSkillType"));
			setPos = bw.Position;
			bw.Write((int)setPos);
			if(GatherSkill==null) bw.Write((int)-1);
			else if(GatherSkill.Static_ObjectID!=0){bw.Write((int)-2);bw.Write(GatherSkill.Static_ObjectID);}else{
			int hash = GatherSkill.HashID;
			bw.Write(hash);
			if(!bw.ContainSavedObject(hash))
			{
				bw.AddToSaveObject(hash);
			GatherSkill.SerializeBinVersionSafe(bw);
			}}
			curPos = bw.Position;
			bw.Position = setPos;
			bw.Write(curPos);
			bw.Position = curPos;
			bw.Write(Utils.GetHash(2290423672491714820,6719989662309351103));
			// The parent group is written recursively in version-safe form, so its own six blocks
			// are nested inside this block, and this block's end offset covers all of them.
			bw.Write(Utils.GetHash("MainGroup","clItemGroup"));
			setPos = bw.Position;
			bw.Write((int)setPos);
			if(MainGroup==null) bw.Write((int)-1);
			else if(MainGroup.Static_ObjectID!=0){bw.Write((int)-2);bw.Write(MainGroup.Static_ObjectID);}else{
			int hash = MainGroup.HashID;
			bw.Write(hash);
			if(!bw.ContainSavedObject(hash))
			{
				bw.AddToSaveObject(hash);
			MainGroup.SerializeBinVersionSafe(bw);
			}}
			curPos = bw.Position;
			bw.Position = setPos;
			bw.Write(curPos);
			bw.Position = curPos;
		}
		/// <summary>
		/// Deserialize from bin file
		/// </summary>
		/// <param name="fileName"></param>
		public override void DeserializeFromBinFile(string fileName)
		{
			// A missing file does nothing, so the object keeps its current state and no error is
			// reported.
			if(File.Exists(fileName))
			{
			DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeFromBinFileZip(string fileName)
		{
			if(File.Exists(fileName))
			{
			DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		/// <summary>
		/// The leading class-name string is read and thrown away without being compared to
		/// "clItemGroup".
		/// </summary>
		public override void DeserializeBin(byte [] data)
		{
			using(GBufferReader bw = new GBufferReader(data))
			{
				bw.ReadString();
				DeserializeBin(bw);
			}
		}
		public override void DeserializeBinZip(byte [] data)
		{
			byte[] data2 = Utils.DecompressData(data);
			using(GBufferReader bw = new GBufferReader(data2))
			{
				bw.ReadString();
				DeserializeBin(bw);
			}
		}
		/// <summary>
		/// The layout has no keys, so every read must follow SerializeBin's order exactly. A
		/// reference marked -2 is looked up in ClassCreator.StaticObjects and becomes null if the
		/// ID is 0 or not registered, so static objects must be registered before loading. A hash
		/// the reader has already seen reuses that object; otherwise a class-name string follows,
		/// an object of that class is created, and it is registered under the hash before its body
		/// is read, so references back to it inside that body resolve.
		/// </summary>
		public override void DeserializeBin (GBufferReader br)
		{
			int index=0;
			int count=0;
			this.ID = br.ReadInt64();
			count = br.ReadInt32();
			// -1 restores a null list; any other count creates a new list, so entries loaded
			// earlier are replaced rather than merged.
			if(count==-1) AbItems=null;
			else
			{
				AbItems = new List<clAbilityItem>();
				for(int i = 0;i<count;i++)
				{
					index = br.ReadInt32();
					if(index==-1) AbItems.Add(null);
					else if(index==-2)
					{
						long staticID = br.ReadInt64();
						// Entries whose static ID is unknown become null but keep their position,
						// so the list length still matches the stored count.
						if(staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID))	AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticID]);
						else AbItems.Add(null);
					}
					else if(br.ContainReadObject(index))AbItems.Add((clAbilityItem)br.GetReadObject(index));
					else 
					{
						// The class name is read from the stream, so a subclass stored here is
						// rebuilt as that subclass.
						var sabItems = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if(sabItems!=null)
						{
						br.AddToReadObject(index, sabItems);
						sabItems.DeserializeBin(br);
						}
						AbItems.Add(sabItems);
					}
				}
			}
			this.Name_TagID = br.ReadInt64();
			this.Description_TagID = br.ReadInt64();
			index = br.ReadInt32();
			if(index==-1) GatherSkill=null;
			else if(index==-2)
			{
				long staticID = br.ReadInt64();
				if(staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID))	GatherSkill=(clSkillType)ClassCreator.StaticObjects[staticID];
				else GatherSkill=null;
			}
			else if(br.ContainReadObject(index))GatherSkill=(clSkillType)br.GetReadObject(index);
			else 
			{
				GatherSkill = ClassCreator.Create(br.ReadString()) as clSkillType;
				if(GatherSkill!=null)
				{
				br.AddToReadObject(index, GatherSkill);
				GatherSkill.DeserializeBin(br);
				}
			}
			index = br.ReadInt32();
			if(index==-1) MainGroup=null;
			else if(index==-2)
			{
				long staticID = br.ReadInt64();
				if(staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID))	MainGroup=(clItemGroup)ClassCreator.StaticObjects[staticID];
				else MainGroup=null;
			}
			else if(br.ContainReadObject(index))MainGroup=(clItemGroup)br.GetReadObject(index);
			else 
			{
				MainGroup = ClassCreator.Create(br.ReadString()) as clItemGroup;
				if(MainGroup!=null)
				{
				br.AddToReadObject(index, MainGroup);
				MainGroup.DeserializeBin(br);
				}
			}
		}
		/// <summary>
		/// Skips the class-name header, then builds a new group, which fires OnObjectCreated, and
		/// fills it with DeserializeBin.
		/// </summary>
		public static clItemGroup DeserializeObject (byte [] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static clItemGroup DeserializeObject (GBufferReader br)
		{
			clItemGroup newobj = new clItemGroup();
			newobj.DeserializeBin(br);
			return newobj;
		}
		// ============  Deserialize version safe  ============
		delegate void DReadclItemGroupField(GBufferReader br, clItemGroup obj);
		/// <summary>
		/// Static table shared by all instances: each field reader is stored under both its ID key
		/// and its name key, and each delegate receives the target object as a parameter.
		/// </summary>
		static Dictionary<string,DReadclItemGroupField> ReadField = new Dictionary<string,DReadclItemGroupField>();
		static clItemGroup()
		{
			// The chained assignment puts one delegate under two keys, so a block is still
			// recognised when only one of its two key strings matches.
			ReadField[Utils.GetHash(3567536618255688389,8)] =  ReadField[Utils.GetHash("ID","long")] = delegate (GBufferReader br, clItemGroup obj){obj.ID = br.ReadInt64();};
			// Mirrors the binary list reader, but nested abilities are read through
			// DeserializeBinVersionSafe because the version-safe writer wrote them that way.
			ReadField[Utils.GetHash(1682656075673432178,4276729068579514985)] =  ReadField[Utils.GetHash("AbItems","List<clAbilityItem>")] = delegate (GBufferReader br, clItemGroup obj){int index=0;int count=0;count = br.ReadInt32();
				if(count==-1) obj.AbItems=null;
				else
				{
					obj.AbItems = new List<clAbilityItem>();
					for(int i = 0;i<count;i++)
					{
						index = br.ReadInt32();
						if(index==-1) obj.AbItems.Add(null);
						else if(index==-2)
						{
							long staticID = br.ReadInt64();
							if(staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID))	obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticID]);
						else obj.AbItems.Add(null);
						}
						else if(br.ContainReadObject(index))obj.AbItems.Add((clAbilityItem)br.GetReadObject(index));
						else 
						{
							var sabItems = ClassCreator.Create(br.ReadString()) as clAbilityItem;
							if(sabItems!=null)
							{
							br.AddToReadObject(index, sabItems);
							sabItems.DeserializeBinVersionSafe(br);
							}
							obj.AbItems.Add(sabItems);
						}
					}
				}
			};
			ReadField[Utils.GetHash(5855298533888916711,8)] =  ReadField[Utils.GetHash("Name","long")] = delegate (GBufferReader br, clItemGroup obj){obj.Name_TagID = br.ReadInt64();};
			ReadField[Utils.GetHash(6900133647461578952,8)] =  ReadField[Utils.GetHash("Description","long")] = delegate (GBufferReader br, clItemGroup obj){obj.Description_TagID = br.ReadInt64();};
			// Same reference decoding as DeserializeBin's skill branch; a -2 reference with an
			// unregistered ID sets GatherSkill to null.
			ReadField[Utils.GetHash(6936172785921021835,2468577795889826115)] =  ReadField[Utils.GetHash("GatherSkill","clSkillType")] = delegate (GBufferReader br, clItemGroup obj){int index=0;
				index = br.ReadInt32();
				if(index==-1) obj.GatherSkill=null;
				else if(index==-2)
				{
					long staticID = br.ReadInt64();
					if(staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						obj.GatherSkill=(clSkillType)ClassCreator.StaticObjects[staticID];
					else obj.GatherSkill=null;
				}
				else if(br.ContainReadObject(index))obj.GatherSkill=(clSkillType)br.GetReadObject(index);
				else 
				{
					obj.GatherSkill = ClassCreator.Create(br.ReadString()) as clSkillType;
					if(obj.GatherSkill!=null)
					{
						br.AddToReadObject(index, obj.GatherSkill);
						obj.GatherSkill.DeserializeBinVersionSafe(br);
					}
				}
			};
			// Rebuilds the parent recursively in version-safe form; the new parent is registered
			// under its hash before its fields are read.
			ReadField[Utils.GetHash(2290423672491714820,6719989662309351103)] =  ReadField[Utils.GetHash("MainGroup","clItemGroup")] = delegate (GBufferReader br, clItemGroup obj){int index=0;
				index = br.ReadInt32();
				if(index==-1) obj.MainGroup=null;
				else if(index==-2)
				{
					long staticID = br.ReadInt64();
					if(staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						obj.MainGroup=(clItemGroup)ClassCreator.StaticObjects[staticID];
					else obj.MainGroup=null;
				}
				else if(br.ContainReadObject(index))obj.MainGroup=(clItemGroup)br.GetReadObject(index);
				else 
				{
					obj.MainGroup = ClassCreator.Create(br.ReadString()) as clItemGroup;
					if(obj.MainGroup!=null)
					{
						br.AddToReadObject(index, obj.MainGroup);
						obj.MainGroup.DeserializeBinVersionSafe(br);
					}
				}
			};
		}
		/// <summary>
		/// Reads the field count, then that many blocks; because each block is dispatched by its
		/// key, the blocks may come in any order. The first exception stops reading, is recorded
		/// with Error.AddError, and makes the method return false; fields read before that point
		/// keep their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool no_error = true;
			try
			{
				int count = br.ReadInt32();
				for (int i = 0; i < count; i++) DeserializeFieldVersionSafe(br);
			}
			catch (Exception ex) { no_error = false; Error.AddError(ex.Message); }
			return no_error;
		}
		/// <summary>
		/// The ID key is tried first and the name key second, each miss being logged; if both miss,
		/// Position jumps to the stored end offset. For example, a block for a field this class
		/// lacks logs two errors and then continues at the next block. The offset is an absolute
		/// writer position, so it only lines up when the reader's buffer starts where the writer's
		/// did.
		/// </summary>
		private void DeserializeFieldVersionSafe (GBufferReader br)
		{
			string hash = br.ReadString();
			string hashName = br.ReadString();
			int size = br.ReadInt32();
			// A matched delegate ignores size and reads the value itself, so it must consume
			// exactly the bytes that were written for that field.
			if (ReadField.ContainsKey(hash)) ReadField[hash](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clItemGroup." + hashName + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clItemGroup." + hashName + " not found. Goto next field.");
					br.Position = size;
				}
			}
		}
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData ( File.ReadAllBytes(fileName)));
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
		/// The bool result of DeserializeBinVersionSafe(br) is dropped here, so a caller only sees
		/// a failure in the Error log.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader bw = new GBufferReader(data))
			{
				bw.ReadString();
				DeserializeBinVersionSafe(bw);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			byte[] data2 = Utils.DecompressData(data);
			using (GBufferReader bw = new GBufferReader(data2))
			{
				bw.ReadString();
				DeserializeBinVersionSafe(bw);
			}
		}
		/// <summary>
		/// Skips the class-name header and returns a new group even when reading failed part way,
		/// because the bool result is ignored.
		/// </summary>
		public static clItemGroup DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static clItemGroup DeserializeObjectVersionSafe(GBufferReader br)
		{
			clItemGroup newobj = new clItemGroup();
			newobj.DeserializeBinVersionSafe(br);
			return newobj;
		}
		#endregion // Функции ISerializeBin

		/// <summary>
		/// Counts the progress units that Save will produce: MaxValue is incremented once for the
		/// opening record and once for the closing one, and IncMax once for every other record Save
		/// writes. For example, a group with nonzero ID, Name and Description, no list and no
		/// references gives 1+1+1+1+1 = 5. Shared objects are counted once through pc.ObjSet, keyed
		/// by GetHashCode just as Save uses fs.ObjSet.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			// Zero-valued fields are not counted, matching Save, which does not write them.
			if(ID!=0)pc.IncMax(1);
			if(AbItems!=null)
			{
				// Two units for the list header and its Count record; the unit at the end of the
				// loop matches the closing 'E' record.
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i =0;i<this.AbItems.Count;i++)
				{
					if(AbItems[i]!=null)
					{
						if (AbItems[i].clAbilityItem_ObjectID!=0)
						{
							pc.IncMax(1);
							// значит этот объект статический объект, и по его ID в файле запишется AbItems
						}
						else
						{
							// Only the first encounter of a non-static ability descends into it;
							// later encounters cost one unit, matching the hash-only record that
							// Save writes.
							if(!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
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
			if(Name_TagID!=0)pc.IncMax(1);
			if(Description_TagID!=0)pc.IncMax(1);
			if(GatherSkill!=null)
			{
				if (GatherSkill.clSkillType_ObjectID!=0)
				{
					pc.IncMax(1);
					// значит этот объект статический объект, и по его ID в файле запишется GatherSkill
				}
				else
				{
					if(!pc.ObjSet.Contains(GatherSkill.GetHashCode()))
					{
						pc.ObjSet.Add(GatherSkill.GetHashCode());
						GatherSkill.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if(MainGroup!=null)
			{
				if (MainGroup.clItemGroup_ObjectID!=0)
				{
					pc.IncMax(1);
					// значит этот объект статический объект, и по его ID в файле запишется MainGroup
				}
				else
				{
					if(!pc.ObjSet.Contains(MainGroup.GetHashCode()))
					{
						pc.ObjSet.Add(MainGroup.GetHashCode());
						MainGroup.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			pc.MaxValue++;
		}
		/// <summary>
		/// When prg is given, the progress total is computed before writing. The records are built
		/// in memory and written to the file in one call, whereas SaveStr hands fileName to
		/// FileStringSaver.
		/// </summary>
		public override void Save(string fileName,ProgressCalc prg=null)
		{
			if(prg!=null) CalcMaxSize(prg);
			byte[] dt;
			using(FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs,"clItemGroup","5D4232FE6C3EFEBF",((uint)GetHashCode()).ToString());
				dt = fs.ToArray();
			}
			File.WriteAllBytes(fileName,dt);
		}
		public override void SaveStr(string fileName,ProgressCalc prg=null)
		{
			if(prg!=null) CalcMaxSize(prg);
			using(FileStringSaver fs = new FileStringSaver(fileName,prg))
			{
				Save(fs,"clItemGroup","5D4232FE6C3EFEBF",((uint)GetHashCode()).ToString());
			}
		}
		/// <summary>
		/// Emits an 'O' record, one 'P' record per non-zero scalar, reference records or nested
		/// objects, and a closing 'E'. Fields that are zero or null are skipped entirely, so Load
		/// leaves such fields at whatever value they already had. References use StaticID when the
		/// target is static, a full nested object the first time its GetHashCode value is seen, and
		/// a Hash-only 'P' record after that.
		/// </summary>
		public override void Save(FileStringSaver fs,string objName,string objID,string objHash,string key="")
		{
		// A nested list element arrives with an empty objID and so gets a header with no class or
		// field ID; Load identifies it by record mode and hash instead.
		if(objID!="")fs.Write(new FSItem('O'){Name=objName, FieldType="Class",ClassID="5D4232FE6C3EFEBF",FieldID=objID,KeyValue=key, Hash=objHash});else fs.Write(new FSItem('O'){Name=objName, KeyValue=key, Hash=objHash});
		if(ID!=0)fs.Write(new FSItem('P'){Name="ID", FieldType="Long",FieldID="31826FA7165422C5",Value=ID.ToString()});
		if(AbItems!=null)
		{
			// Load accepts the list only when ListType, FieldType and ClassID match these exact
			// strings, and it treats the very next record as the element count.
			fs.Write(new FSItem('O'){Name="AbItems", FieldID="1759FEC925AAF072", ListType="List",FieldType="Class", ClassID="3B59FE6DC544EA69", Hash=((uint)AbItems.GetHashCode()).ToString()});
			fs.Write(new FSItem('P'){Name="Count", FieldType="Int",Value=AbItems.Count.ToString()});
			for(int i = 0;i<AbItems.Count;i++)
			{
				if(AbItems[i]!=null)
				{
					if (AbItems[i].clAbilityItem_ObjectID!=0)
					{
						fs.Write(new FSItem('P'){Name="AbItems["+i+"]", StaticID=AbItems[i].clAbilityItem_ObjectID.ToString()});
					}
					else
					{	
						if(!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
						{
							fs.ObjSet.Add(AbItems[i].GetHashCode());
							AbItems[i].Save(fs, "AbItems["+i+"]", "",((uint)AbItems[i].GetHashCode()).ToString());
						}
						else fs.Write(new FSItem('P'){Name="AbItems["+i+"]", Hash=((uint)AbItems[i].GetHashCode()).ToString()});
					}
				}
				else 
				{
						// A null element is a 'P' record with no StaticID or Hash, which Load
						// resolves to null at that index.
						fs.Write(new FSItem('P'){Name="AbItems["+i+"]", Value="null"});
				}
			}
			fs.Write(new FSItem('E'){Name="AbItems", FieldID="1759FEC925AAF072"});
		}
		if(Name_TagID!=0)fs.Write(new FSItem('P'){Name="Name", FieldType="Long",FieldID="514232FE6E507CE7",Value=Name_TagID.ToString()});
		if(Description_TagID!=0)fs.Write(new FSItem('P'){Name="Description", FieldType="Long",FieldID="5FC232FE6FAAF8C8",Value=Description_TagID.ToString()});
		if(GatherSkill!=null)
		{
			if (GatherSkill.clSkillType_ObjectID!=0)
			{
				fs.Write(new FSItem('P'){Name="GatherSkill", ClassID="2242266D206E0943",FieldType="Class", FieldID="60423C663D8DD78B",StaticID=GatherSkill.clSkillType_ObjectID.ToString()});
			}
			else
			{
				if(!fs.ObjSet.Contains(GatherSkill.GetHashCode()))
				{
					fs.ObjSet.Add(GatherSkill.GetHashCode());
					GatherSkill.Save(fs, "GatherSkill", "60423C663D8DD78B", ((uint)GatherSkill.GetHashCode()).ToString());
				}
				else fs.Write(new FSItem('P'){Name="GatherSkill", Hash=((uint)GatherSkill.GetHashCode()).ToString(), ClassID="2242266D206E0943",FieldType="Class", FieldID="60423C663D8DD78B" });
			}
		}
		if(MainGroup!=null)
		{
			if (MainGroup.clItemGroup_ObjectID!=0)
			{
				fs.Write(new FSItem('P'){Name="MainGroup", ClassID="5D4232FE6C3EFEBF",FieldType="Class", FieldID="1FC93831E803A904",StaticID=MainGroup.clItemGroup_ObjectID.ToString()});
			}
			else
			{
				if(!fs.ObjSet.Contains(MainGroup.GetHashCode()))
				{
					fs.ObjSet.Add(MainGroup.GetHashCode());
					MainGroup.Save(fs, "MainGroup", "1FC93831E803A904", ((uint)MainGroup.GetHashCode()).ToString());
				}
				else fs.Write(new FSItem('P'){Name="MainGroup", Hash=((uint)MainGroup.GetHashCode()).ToString(), ClassID="5D4232FE6C3EFEBF",FieldType="Class", FieldID="1FC93831E803A904" });
			}
		}
		// The closing record tells Load, including a nested Load started for a sub-object, where
		// this object ends.
		fs.Write(new FSItem('E'){Name=objName,FieldID=objID});
		}
		/// Not use prg because when is FileStringLoader, prg is set in it
		public override void Load(string fileName,ProgressCalc prg=null)
		{
			// A missing file does nothing; prg is passed on to the loader.
			if(File.Exists(fileName))
			{
				byte[] data = File.ReadAllBytes(fileName);
				using(FileStringLoader fs = new FileStringLoader(data,prg))
				{
					Load(fs);
				}
			}
		}
		public override void LoadStr(string fileName,ProgressCalc prg=null)
		{
			if(File.Exists(fileName))
			{
				using(FileStringLoader fs = new FileStringLoader(fileName,prg))
				{
					Load(fs);
				}
			}
		}
		/// <summary>
		/// Загрузка объекта из файла
		/// </summary>
		/// <param name="sr">Поток из которого грузится объект</param>
		public override void Load(FileStringLoader sr)
		{
			// Reads records until this object's 'E' record or the end of the file and dispatches
			// on FieldID. Records with an unrecognised FieldID fall through the switch and are
			// consumed one at a time. Each case first checks the stored type; when it differs,
			// records are discarded up to the closing 'E' that has the same field ID.
			while(!sr.EndFile)
			{
			FSItem item = sr.Read();
			if(item.Mode=='E')return;
			switch (item.FieldID)
			{
				case "31826FA7165422C5" :
				{
				FSItem e = item;
				if(item.FieldType=="Long")
				{
				if(!(e.Mode=='E' && e.FieldID=="31826FA7165422C5"))ID = e.AsLong();
				}
				else if(e.Mode=='E' && e.FieldID=="31826FA7165422C5"){}else {while(((e.Mode!='E' || e.FieldID!="31826FA7165422C5") && !sr.EndFile))e=sr.Read();};
				}break;

				case "1759FEC925AAF072" :
				{
				FSItem e = item;
				if(item.ListType=="List" && item.FieldType=="Class" && item.ClassID=="3B59FE6DC544EA69")
				{
				// The record after the list header holds the count; if it cannot be parsed, cnt
				// stays 0 and the list is empty. The list is filled with nulls first so every
				// element can be set by its index.
				e = sr.Read();
				int cnt;
				int.TryParse(e.Value, out cnt);
				AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);
				for(int i = 0;i<cnt;i++)
				{
					e=sr.Read();
					// An early closing record ends the loop, and any slots not reached stay null.
					if(e.Mode=='E' && e.FieldID=="1759FEC925AAF072"){break;}
					long staticID = 0;
					uint idHash = 0;
					clAbilityItem readObj=null;
					// Lookup order: the static ID in ClassCreator.StaticObjects, then the hash in
					// the loader's object map, then a nested body. A 'P' record that matches
					// neither, such as the null marker, leaves the slot null.
					if(!string.IsNullOrEmpty(e.StaticID) && e.StaticID!="0")	long.TryParse(e.StaticID, out staticID);
					if(staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID)) readObj=(clAbilityItem)ClassCreator.StaticObjects[staticID];
					else
					{
					if(!string.IsNullOrEmpty(e.Hash) && e.Hash!="0") uint.TryParse(e.Hash, out idHash);
					if(idHash!=0 && sr.Exists(idHash))	readObj=(clAbilityItem)sr.Objects[idHash];
					else
					{
						if(e.Mode=='P'){}
						else
						{
						// The new object is registered under its hash before Load reads its body,
						// so a later Hash-only record (for example a second element with the same
						// hash) resolves to this same instance.
						readObj = new clAbilityItem();
						if(idHash!=0)sr.Objects[idHash] = readObj;
						readObj.Load(sr);
						}
					}
					}
					AbItems[i] = readObj;
				}
				}
				// Consumes the remaining records up to the list's own closing 'E', so the outer
				// loop continues at the next field.
				if(e.Mode=='E' && e.FieldID=="1759FEC925AAF072"){}else {while(((e.Mode!='E' || e.FieldID!="1759FEC925AAF072") && !sr.EndFile))e=sr.Read();};
				}break;

				case "514232FE6E507CE7" :
				{
				FSItem e = item;
				if(item.FieldType=="Long")
				{
				if(!(e.Mode=='E' && e.FieldID=="514232FE6E507CE7"))Name_TagID = e.AsLong();
				}
				else if(e.Mode=='E' && e.FieldID=="514232FE6E507CE7"){}else {while(((e.Mode!='E' || e.FieldID!="514232FE6E507CE7") && !sr.EndFile))e=sr.Read();};
				}break;

				case "5FC232FE6FAAF8C8" :
				{
				FSItem e = item;
				if(item.FieldType=="Long")
				{
				if(!(e.Mode=='E' && e.FieldID=="5FC232FE6FAAF8C8"))Description_TagID = e.AsLong();
				}
				else if(e.Mode=='E' && e.FieldID=="5FC232FE6FAAF8C8"){}else {while(((e.Mode!='E' || e.FieldID!="5FC232FE6FAAF8C8") && !sr.EndFile))e=sr.Read();};
				}break;

				case "60423C663D8DD78B" :
				{
				FSItem e = item;
				// Static and Hash-only skill records also carry ClassID and FieldType, so they
				// pass this check just as a full nested object does.
				if(item.FieldType=="Class" && item.ClassID=="2242266D206E0943")
				{
				if(!(e.Mode=='E' && e.FieldID=="60423C663D8DD78B"))
				{
				long staticID = 0;
				uint idHash = 0;
				clSkillType readObj=null;
				if(!string.IsNullOrEmpty(e.StaticID) && e.StaticID!="0")	long.TryParse(e.StaticID, out staticID);
				if(staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID)) readObj=(clSkillType)ClassCreator.StaticObjects[staticID];
				else
				{
					if(!string.IsNullOrEmpty(e.Hash) && e.Hash!="0") uint.TryParse(e.Hash, out idHash);
					if(idHash!=0 && sr.Exists(idHash))	readObj=(clSkillType)sr.Objects[idHash];
					else
					{
						if(e.Mode=='P'){}
						else
						{
						readObj = new clSkillType();
						if(idHash!=0)sr.Objects[idHash] = readObj;
						readObj.Load(sr);
						}
					}
				}
				// An unresolved reference sets GatherSkill to null even when it was set before
				// loading.
				GatherSkill = readObj;
				}
				}
				else if(e.Mode=='E' && e.FieldID=="60423C663D8DD78B"){}else {while(((e.Mode!='E' || e.FieldID!="60423C663D8DD78B") && !sr.EndFile))e=sr.Read();};
				}break;

				// Parent groups are loaded recursively with clItemGroup.Load; the parent is
				// registered under its hash before its body is read.
				case "1FC93831E803A904" :
				{
				FSItem e = item;
				if(item.FieldType=="Class" && item.ClassID=="5D4232FE6C3EFEBF")
				{
				if(!(e.Mode=='E' && e.FieldID=="1FC93831E803A904"))
				{
				long staticID = 0;
				uint idHash = 0;
				clItemGroup readObj=null;
				if(!string.IsNullOrEmpty(e.StaticID) && e.StaticID!="0")	long.TryParse(e.StaticID, out staticID);
				if(staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID)) readObj=(clItemGroup)ClassCreator.StaticObjects[staticID];
				else
				{
					if(!string.IsNullOrEmpty(e.Hash) && e.Hash!="0") uint.TryParse(e.Hash, out idHash);
					if(idHash!=0 && sr.Exists(idHash))	readObj=(clItemGroup)sr.Objects[idHash];
					else
					{
						if(e.Mode=='P'){}
						else
						{
						readObj = new clItemGroup();
						if(idHash!=0)sr.Objects[idHash] = readObj;
						readObj.Load(sr);
						}
					}
				}
				MainGroup = readObj;
				}
				}
				else if(e.Mode=='E' && e.FieldID=="1FC93831E803A904"){}else {while(((e.Mode!='E' || e.FieldID!="1FC93831E803A904") && !sr.EndFile))e=sr.Read();};
				}break;
			}
			}
		}
		/// <summary>
		/// Parses the text, finds the "clItemGroup" object under the root and patches this group
		/// only when that object has fields. The root is freed in finally, and exceptions are
		/// passed on to the caller.
		/// </summary>
		public override void LoadMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
					if(sr.RootObject!=null)
					{
						var readObj = sr.RootObject.ReadObject("clItemGroup");
						try
						{
							if(readObj!=null && readObj.Fields!=null &&readObj.Fields.Count>0)
							{
								LoadMod(readObj);
							}
						}
						catch(Exception ec)
						{
							throw ec;
						}
						finally{sr.RootObject.Free();}
					}
			}
		}

		/// <summary>
		/// Patch semantics: only keys that are present change anything. A list child with a nonzero
		/// StaticObjectID is matched against the existing elements by Static_ObjectID and patched
		/// in place; if nothing matches, a new ability is created, patched, appended and registered
		/// in StaticObjects and AllStaticObjects under that ID. List children without that ID are
		/// ignored. A ValueID rebinds GatherSkill or MainGroup through AllStaticObjects; otherwise
		/// the object already referenced is patched in place, and every other holder of that object
		/// sees the change.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
		if(sr==null) return;
		int index = 0;
		long staticID = 0;
		ReadItem item = null;
		ReadItem p_rItem = null;
		if(sr.Exists("ID"))
		{
			this.ID = sr.ReadInt64("ID");
		}
		p_rItem = sr.ReadObject("AbItems");
		if(p_rItem!=null)
		{
				foreach(KeyValuePair<string,ReadItem> kp in p_rItem.Fields)
				{
				long staticInListID = 0;
				if (kp.Value.Exists("StaticObjectID")) staticInListID = kp.Value.ReadInt64("StaticObjectID");
			if(staticInListID!=0)
			{
			clAbilityItem p_AbItems=null;
			foreach(clAbilityItem item2 in this.AbItems)
			{
				if(item2!=null && item2.Static_ObjectID==staticInListID){p_AbItems=item2;break;}
			}
			if(p_AbItems!=null)
			{
				p_AbItems.LoadMod(kp.Value);
			}
			else
			{
			if(sr.Exists("AbItems"))
			{
				p_AbItems = new clAbilityItem();
				p_AbItems.LoadMod(kp.Value);
				this.AbItems.Add(p_AbItems);
				if(kp.Value.Exists("StaticObjectID"))
				{
					// The static ID is assigned after LoadMod and then used as the key in both
					// global tables, so later mods and loaders find this new ability.
					p_AbItems.clAbilityItem_ObjectID = kp.Value.ReadInt64("StaticObjectID");
					ClassCreator.StaticObjects[p_AbItems.clAbilityItem_ObjectID]=p_AbItems;
					ClassCreator.AllStaticObjects[p_AbItems.clAbilityItem_ObjectID]=p_AbItems;
				}
			}
			}
			}
			}
		}
		if(sr.Exists("Name"))
		{
			this.Name_TagID = sr.ReadInt64("Name");
		}
		if(sr.Exists("Description"))
		{
			this.Description_TagID = sr.ReadInt64("Description");
		}
		if(sr.Exists("GatherSkill"))
		{
			item = sr.ReadObject("GatherSkill");
			if(item!=null)
			{
			if(item.Exists("ValueID"))
			{
				staticID = item.ReadInt64("ValueID");
				// Mods resolve references through AllStaticObjects, whereas the binary and record
				// loaders use StaticObjects; an unknown ValueID leaves the current skill
				// unchanged.
				if(staticID!=0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))	
					this.GatherSkill =(clSkillType)ClassCreator.AllStaticObjects[staticID];
			}
			else
			{
				if(this.GatherSkill!=null)this.GatherSkill.LoadMod(item);
			}
			}
		}
		if(sr.Exists("MainGroup"))
		{
			item = sr.ReadObject("MainGroup");
			if(item!=null)
			{
			if(item.Exists("ValueID"))
			{
				staticID = item.ReadInt64("ValueID");
				if(staticID!=0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))	
					this.MainGroup =(clItemGroup)ClassCreator.AllStaticObjects[staticID];
			}
			else
			{
				if(this.MainGroup!=null)this.MainGroup.LoadMod(item);
			}
			}
		}
		}

		/// <summary>
		/// Same wrapper as LoadMod(string), but applies InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
					if(sr.RootObject!=null)
					{
						var readObj = sr.RootObject.ReadObject("clItemGroup");
						try
						{
							if(readObj!=null && readObj.Fields!=null &&readObj.Fields.Count>0)
							{
								InitMod(readObj);
							}
						}
						catch(Exception ec)
						{
							throw ec;
						}
						finally{sr.RootObject.Free();}
					}
			}
		}

		/// <summary>
		/// Narrower than LoadMod: ID, Name and Description are never touched, new abilities are
		/// never appended, and only abilities with a matching static ID receive InitMod.
		/// GatherSkill and MainGroup can only be rebound by ValueID; they are never patched in
		/// place.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
		if(sr==null) return;
		int index = 0;
		long staticID = 0;
		ReadItem item = null;
		ReadItem p_rItem = null;
		p_rItem = sr.ReadObject("AbItems");
		if(p_rItem!=null)
		{
				foreach(var kp in p_rItem.Fields)
				{
				long staticInListID = 0;
				if (kp.Value.Exists("StaticObjectID")) staticInListID = kp.Value.ReadInt64("StaticObjectID");
			if(staticInListID!=0)
			{
			clAbilityItem p_AbItems=null;
			foreach(clAbilityItem item2 in this.AbItems)
			{
				if(item2!=null && item2.Static_ObjectID==staticInListID){p_AbItems=item2;break;}
			}
			if(p_AbItems!=null)
			{
				p_AbItems.InitMod(kp.Value);
			}
			}
			}
		}
		if(sr.Exists("GatherSkill"))
		{
			item = sr.ReadObject("GatherSkill");
			if(item!=null)
			{
			if(item.Exists("ValueID"))
			{
				staticID = item.ReadInt64("ValueID");
				if(staticID!=0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))	
					this.GatherSkill =(clSkillType)ClassCreator.AllStaticObjects[staticID];
			}
			}
		}
		if(sr.Exists("MainGroup"))
		{
			item = sr.ReadObject("MainGroup");
			if(item!=null)
			{
			if(item.Exists("ValueID"))
			{
				staticID = item.ReadInt64("ValueID");
				if(staticID!=0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))	
					this.MainGroup =(clItemGroup)ClassCreator.AllStaticObjects[staticID];
			}
			}
		}
		}

		#region Функции IEditable

		/// <summary>
		/// An empty tag falls back to "clItemGroup", the same default that Deserialize(string, ...)
		/// uses to find the object.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if(tag_name=="") tag_name = "clItemGroup";
			using(GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Writes a ClassID field that Deserialize(string, ...) checks, then ID, the list, both tag
		/// IDs and the references. Unlike Save, Name and Description are written even when they are
		/// zero. List entries use the keys "AbItems[i].ObjectID" or "AbItems[i].Hash", plus a
		/// nested object named "AbItems[i]" the first time a hash is written; null entries write
		/// nothing, so Deserialize leaves that slot null.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name=="") tag_name = "clItemGroup";
			if(sw==null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", (long)6719989662309351103);
			sw.WriteField("ID", this.ID);
			if(this.AbItems!=null)
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", this.AbItems.Count);
				for(int i = 0;i<this.AbItems.Count;i++)
				{
				if(this.AbItems[i]!=null) 
				{
					if(this.AbItems[i].clAbilityItem_ObjectID!=0)
					{
						sw.WriteField("AbItems["+i+"].ObjectID", this.AbItems[i].clAbilityItem_ObjectID);
					}
					else
					{
						// The hash key is written on every occurrence, but the body only while
						// sw.ObjSet does not yet hold that hash, so a shared ability appears in
						// full once.
						sw.WriteField("AbItems["+i+"].Hash", this.AbItems[i].GetHashCode());
						if(!sw.ObjSet.Contains(this.AbItems[i].GetHashCode()))
						{
							this.AbItems[i].Serialize(sw, "AbItems["+i+"]");
							sw.ObjSet.Add(this.AbItems[i].GetHashCode());
						}
					}
				}
				}
				sw.WriteEndObject("AbItems");
			}
			sw.WriteField("Name", (long)this.Name_TagID);
			sw.WriteField("Description", (long)this.Description_TagID);
			if(this.GatherSkill!=null) 
			{
				if(this.GatherSkill.clSkillType_ObjectID!=0)
				{
					sw.WriteField("GatherSkill.ObjectID", this.GatherSkill.clSkillType_ObjectID);
				}
				else
				{
					sw.WriteField("GatherSkill.Hash", this.GatherSkill.GetHashCode());
					if(!sw.ObjSet.Contains(this.GatherSkill.GetHashCode()))
					{
						this.GatherSkill.Serialize(sw, "GatherSkill");
						sw.ObjSet.Add(this.GatherSkill.GetHashCode());
					}
				}
			}
			if(this.MainGroup!=null) 
			{
				if(this.MainGroup.clItemGroup_ObjectID!=0)
				{
					sw.WriteField("MainGroup.ObjectID", this.MainGroup.clItemGroup_ObjectID);
				}
				else
				{
					sw.WriteField("MainGroup.Hash", this.MainGroup.GetHashCode());
					if(!sw.ObjSet.Contains(this.MainGroup.GetHashCode()))
					{
						this.MainGroup.Serialize(sw, "MainGroup");
						sw.ObjSet.Add(this.MainGroup.GetHashCode());
					}
				}
			}
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the text has no root or the tag is missing or empty. When ClassID does
		/// not match, a new group is still returned, but with default fields, because Deserialize
		/// is skipped.
		/// </summary>
		public static clItemGroup Deserialize(string data, string tag_name, bool isStatic=false)
		{
			if(tag_name=="") tag_name = "clItemGroup";
			using(GStringReader sr = new GStringReader(data))
			{
					if(sr.RootObject!=null)
					{
						var readObj = sr.RootObject.ReadObject(tag_name);
						try
						{
							if(readObj!=null && readObj.Fields!=null &&readObj.Fields.Count>0)
							{
								clItemGroup newObj=new clItemGroup();
								long classID=readObj.ReadInt64("ClassID");
								if(classID==6719989662309351103)newObj.Deserialize(readObj, isStatic);
								return newObj;
							}
						}
						catch(Exception ec)
						{
							throw ec;
						}
						finally{sr.RootObject.Free();}
					}
			}
			return null;
		}
		/// <summary>
		/// AbItems, GatherSkill and MainGroup are reset first, so a null sr yields an empty group
		/// and absent keys leave those members empty or null. With isStatic, the StaticObjectID is
		/// recorded and added to AllStaticObjects unless that ID is already registered there, so
		/// the first object registered keeps the entry. isStatic is passed on to nested abilities,
		/// skills and parents.
		/// </summary>
		public override void Deserialize(ReadItem sr,bool isStatic=false)
		{
		this.AbItems = new List<clAbilityItem>();
		GatherSkill=null;
		MainGroup=null;
		if(sr!=null)
		{
		int index = 0;
		long staticID = 0;
		ReadItem item = null;
		ReadItem p_rItem = null;
			if(sr.Exists("StaticObjectID") & isStatic)
			{
				clItemGroup_ObjectID = sr.ReadInt64("StaticObjectID");
				if(clItemGroup_ObjectID!=0 && !ClassCreator.AllStaticObjects.ContainsKey(clItemGroup_ObjectID))
						ClassCreator.AllStaticObjects[clItemGroup_ObjectID]=this;
			}
		this.ID = sr.ReadInt64("ID");
		p_rItem = sr.ReadObject("AbItems");
		if(p_rItem!=null)
		{
			int cnt = p_rItem.ReadInt32("Count");
			// The list is pre-sized with nulls to the stored Count, and each index is filled
			// independently, so missing indices stay null.
			this.AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);
			for(int k = 0;k<cnt;k++)
			{
				if(p_rItem.Exists("AbItems["+k+"].ObjectID"))
				{
					staticID = p_rItem.ReadInt64("AbItems["+k+"].ObjectID");
					// Static references are looked up in StaticObjects; an unknown ID leaves the
					// slot null.
					if(staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID)) this.AbItems[k]=(clAbilityItem)ClassCreator.StaticObjects[staticID];
				}
				else if(p_rItem.Exists("AbItems["+k+"]") || p_rItem.Exists("AbItems["+k+"].Hash"))
				{
					index = p_rItem.ReadInt32("AbItems["+k+"].Hash");
					// A nonzero hash already seen by this reader reuses that object; otherwise a
					// new ability is deserialized from "AbItems[k]" and stored under the hash
					// afterwards.
					if(index!=0 && p_rItem.StringReader.Exists(index))
					{
						this.AbItems[k]=(clAbilityItem)p_rItem.StringReader.Objects[index];
					}
					else
					{
						this.AbItems[k]=new clAbilityItem();
						ReadItem itm = p_rItem.ReadObject("AbItems["+k+"]");
						this.AbItems[k].Deserialize(itm, isStatic);
						if(index!=0)p_rItem.StringReader.Objects[index] = this.AbItems[k];
					}
				}
			}
		}
		this.Name_TagID = sr.ReadInt64("Name");
		this.Description_TagID = sr.ReadInt64("Description");
			if(sr.Exists("GatherSkill.ObjectID"))
			{
			staticID = sr.ReadInt64("GatherSkill.ObjectID");
			// Same scheme as the list: an ObjectID key resolves through StaticObjects, otherwise
			// the hash or the nested "GatherSkill" object is used.
			if(staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID))	this.GatherSkill=(clSkillType)ClassCreator.StaticObjects[staticID];
			}
			else if(sr.Exists("GatherSkill") || sr.Exists("GatherSkill.Hash"))
			{
				index = sr.ReadInt32("GatherSkill.Hash");
				if(index!=0 && sr.StringReader.Exists(index))
				{
					this.GatherSkill=(clSkillType)sr.StringReader.Objects[index];
				}
				else
				{
					this.GatherSkill=new clSkillType();
					ReadItem itm = sr.ReadObject("GatherSkill");
					this.GatherSkill.Deserialize(itm, isStatic);
					if(index!=0)sr.StringReader.Objects[index] = this.GatherSkill;
				}
			}
			if(sr.Exists("MainGroup.ObjectID"))
			{
			staticID = sr.ReadInt64("MainGroup.ObjectID");
			if(staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID))	this.MainGroup=(clItemGroup)ClassCreator.StaticObjects[staticID];
			}
			else if(sr.Exists("MainGroup") || sr.Exists("MainGroup.Hash"))
			{
				index = sr.ReadInt32("MainGroup.Hash");
				if(index!=0 && sr.StringReader.Exists(index))
				{
					this.MainGroup=(clItemGroup)sr.StringReader.Objects[index];
				}
				else
				{
					// The parent is rebuilt recursively with the same isStatic flag and cached
					// under its hash once its fields are filled.
					this.MainGroup=new clItemGroup();
					ReadItem itm = sr.ReadObject("MainGroup");
					this.MainGroup.Deserialize(itm, isStatic);
					if(index!=0)sr.StringReader.Objects[index] = this.MainGroup;
				}
			}
		}
		}
		#endregion // Функции IEditable

	}
}
