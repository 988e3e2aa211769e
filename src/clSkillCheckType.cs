/*
 * Models one check definition that links a list of ability items, a skill type, a craft type and a
 * text tag id, and moves it through four formats. SerializeBin and DeserializeBin use a fixed
 * binary field order. The version-safe pair writes one record per field with two name hashes and
 * an end position, and reads them back through the static ReadField table. Save and Load use
 * FSItem records keyed by FieldID strings, and the GString pair covers Serialize, Deserialize,
 * LoadMod and InitMod. Every format writes a registered static object as an id resolved through
 * ClassCreator.StaticObjects. Other objects are written in full once per writer and registered on
 * read, so repeated or cyclic references come back as one shared instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LogicEngine
{
	public class clSkillCheckType : BaseObject, ISerializeBin
	{
		/// <summary>
		/// Саздается после создания объекта
		/// </summary>
		public static Action<clSkillCheckType> OnObjectCreated;
		/// <summary>
		/// StaticObject clSkillCheckType
		/// </summary>
		public long clSkillCheckType_ObjectID = 0;
		/// <summary>
		/// Each persisted field is registered under two keys: the hash of a numeric pair and the
		/// hash of its name and type string. DeserializeFieldVersionSafe can then find a field by
		/// either string stored in its record. The table is static and shared by all instances, and
		/// the static constructor fills it.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, DReadclSkillCheckTypeField> ReadField = new Dictionary<string, DReadclSkillCheckTypeField>();
		/// <summary>
		/// A reader consumes exactly one field value from the stream and stores it on the given
		/// object. The record header has already been read by then.
		/// </summary>
		private delegate void DReadclSkillCheckTypeField(GBufferReader br, clSkillCheckType obj);

		/// <summary>
		/// Объект реализующий внешний интерфейс IAbility
		/// </summary>
		public IAbility Ability = null;

		/// <summary>
		/// Объект Навыка
		/// </summary>
		public clSkillType SkillType = null;

		/// <summary>
		/// Объект Ремесла
		/// </summary>
		public clCraftType CraftType = null;

		/// <summary>
		/// Описание проверки
		/// </summary>
		public string Text => OnGetTag_Text == null ? TagValues.GetValue(Text_TagID) : OnGetTag_Text.Invoke(this, TagValues.GetValue(Text_TagID));
		/// <summary>
		/// Описание проверки, Для получения значений информации
		/// </summary>
		public DOnGetTagValue<clSkillCheckType> OnGetTag_Text = null;
		/// <summary>
		/// Описание проверки, Идентификатор информации
		/// </summary>
		public long Text_TagID = 8645443545379284259L;

		/// <summary>
		/// Преобразование объекта в строку для дизайнера
		/// </summary>
		/// <returns>Строка, содержащая текстовое представление объекта</returns>
		public override string ToString()
		{
			// string.Concat treats a null SkillType as an empty string. With Text "A" and no skill
			// type the result is "A-".
			return string.Concat(Text, "-", SkillType);
		}
		/// <summary>
		/// Возвращает имя объекта-справочника для целей редактора.
		/// </summary>
		public override string EditorObjectName { get; set; }
		/// <summary>
		/// Идентификатор статического объекта
		/// </summary>
		public override long Static_ObjectID => clSkillCheckType_ObjectID;
		/// <summary>
		/// The static constructor runs before any instance or static member is used, so ReadField
		/// is complete before the first version-safe read. Each line assigns one lambda to both
		/// keys through a chained assignment.
		/// </summary>
		static clSkillCheckType()
		{
// The value is read directly, with no type tag, and matches the bw.Write(ID) in
// SerializeBinVersionSafe.
ReadField[Utils.GetHash(3567536618255688389L, 8L)] = ReadField[Utils.GetHash("ID", "long")] = (GBufferReader br, clSkillCheckType obj) =>
{
	obj.ID = br.ReadInt64();
};
// The list layout is a count, where -1 means null, followed by one int tag per element. A tag of
// -1 adds null. A tag of -2 is followed by a long static id; an id of 0 or an unregistered id adds
// null. A tag already seen by this reader reuses that object. Any other tag is followed by a class
// name string, and a new object is built from it.
ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = (GBufferReader br, clSkillCheckType obj) =>
{
	int source_id = 0;
	int count = 0;
        count = br.ReadInt32();
        if (count == -1) obj.AbItems = null;
        else
        {
            obj.AbItems = new List<clAbilityItem>();
            for (int __i = 0; __i < count; __i ++)
            {
    		source_id = br.ReadInt32();
    		if (source_id == -1) obj.AbItems.Add((clAbilityItem)null);
				else if (source_id == -2)
				{
					long st_id = br.ReadInt64();
					if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id))
						obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[st_id]);
					else obj.AbItems.Add((clAbilityItem)null);
				}
    		else if (br.ContainReadObject(source_id)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(source_id));
			else
    		{
    			// ClassCreator.Create reads the class name that the nested SerializeBinVersionSafe
    			// wrote first. The `as` cast gives null for an unknown or wrong type.
    			clAbilityItem item0 = ClassCreator.Create(br.ReadString()) as clAbilityItem;
    			if (item0 != null)
    			{
    				 // The new item is registered under its tag before its fields are read. A
    				 // reference back to it inside its own data then resolves through
    				 // ContainReadObject and does not build a second copy.
    				 br.AddToReadObject(source_id, item0);
    				 item0.DeserializeBinVersionSafe(br);
    			}
    			obj.AbItems.Add(item0);
    		}
            }
        }
};
// This uses the same -1 / -2 / seen / new tag scheme as the list elements, applied to the single
// SkillType reference.
ReadField[Utils.GetHash(7780752274267480401L, 2468577795889826115L)] = ReadField[Utils.GetHash("SkillType", "clSkillType")] = (GBufferReader br, clSkillCheckType obj) =>
{
	int source_id = 0;
	source_id = br.ReadInt32();
	if (source_id == -1) obj.SkillType = null;
		else if (source_id == -2)
		{
			long st_id = br.ReadInt64();
			if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id))
				obj.SkillType = (clSkillType)ClassCreator.StaticObjects[st_id];
			else obj.SkillType = null;
		}
	else if (br.ContainReadObject(source_id)) obj.SkillType = (clSkillType)br.GetReadObject(source_id);
	else
    {
    	obj.SkillType = ClassCreator.Create(br.ReadString()) as clSkillType;
    	if (obj.SkillType != null)
    	{
    		br.AddToReadObject(source_id, obj.SkillType);
    		obj.SkillType.DeserializeBinVersionSafe(br);
    	}
    }
};
// This uses the same tag scheme for the single CraftType reference.
ReadField[Utils.GetHash(5186982680075900788L, 3099227842523268287L)] = ReadField[Utils.GetHash("CraftType", "clCraftType")] = (GBufferReader br, clSkillCheckType obj) =>
{
	int source_id = 0;
	source_id = br.ReadInt32();
	if (source_id == -1) obj.CraftType = null;
		else if (source_id == -2)
		{
			long st_id = br.ReadInt64();
			if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id))
				obj.CraftType = (clCraftType)ClassCreator.StaticObjects[st_id];
			else obj.CraftType = null;
		}
	else if (br.ContainReadObject(source_id)) obj.CraftType = (clCraftType)br.GetReadObject(source_id);
	else
    {
    	obj.CraftType = ClassCreator.Create(br.ReadString()) as clCraftType;
    	if (obj.CraftType != null)
    	{
    		br.AddToReadObject(source_id, obj.CraftType);
    		obj.CraftType.DeserializeBinVersionSafe(br);
    	}
    }
};
// Only the tag id is stored. The Text property resolves it through TagValues when it is read.
ReadField[Utils.GetHash(8645443545379284259L, 8L)] = ReadField[Utils.GetHash("Text", "long")] = (GBufferReader br, clSkillCheckType obj) =>
{
	obj.Text_TagID = br.ReadInt64();
};
		}
		/// <summary>
		/// Конструктор
		/// </summary>
		public clSkillCheckType()
		{
			// The hook runs only from this parameterless constructor. The copy constructor does
			// not chain to it. The deserialize factories call this constructor, so the hook sees
			// the object before any field is loaded.
			OnObjectCreated?.Invoke(this);
		}
		/// <summary>
		/// Получить перечень свойств объекта
		/// </summary>
		public override void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
		{
			// This always passes false to the base, whatever goInDeep is.
			base.GetFieldList(list, false);
		}
		/// <summary>
		/// Получить перечень свойств объекта Abilities
		/// </summary>
		public override void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		///<summary>
		/// Деструктор
		///</summary>
		~clSkillCheckType()
		{

		}
		/// <summary>
		/// Создание копии clSkillCheckType
		/// </summary>
		public void CopyFrom(clSkillCheckType obj)
		{
			// A null source leaves every field unchanged. Unlike the copy constructor, this keeps
			// the source's ID.
			if (obj == null) return;
			// Only references are copied, so the list and nested objects are shared with the
			// source.
			ID = obj.ID;
			AbItems = obj.AbItems;
			SkillType = obj.SkillType;
			CraftType = obj.CraftType;
			Text_TagID = obj.Text_TagID;
			Ability = obj.Ability;
		}
		/// <summary>
		/// Конструктор копирования нового объекта, созданного на основе переданного объекта
		/// </summary>
		public clSkillCheckType(clSkillCheckType obj)
		{
			// With a null source the new object keeps its field defaults. Otherwise it gets a
			// fresh ID from Uin.NewUIN, so the copy never shares the source's identity.
			if (obj == null) return;
			ID = Uin.NewUIN;
			// A null list stays null and null entries are kept, so indexes in the copy match the
			// source.
			if (obj.AbItems != null)
			{
				AbItems = new List<clAbilityItem>();
				for (int i = 0; i < obj.AbItems.Count; i++)
				{
					if (obj.AbItems[i] != null)
					{
						// An item whose Static_ObjectID is registered in
						// ClassCreator.StaticObjects is shared by reference. Any other item is
						// copied through the clAbilityItem copy constructor.
						if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))

						{
							AbItems.Add(obj.AbItems[i]);
						}
						else
						{
							AbItems.Add(new clAbilityItem(obj.AbItems[i]));
						}
					}
				else AbItems.Add(null);
				}
			}
			else AbItems = null;
			// Both branches assign the source's reference, so the copy always shares the source's
			// SkillType.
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
			else SkillType = null;
			if (obj.CraftType != null)
			{
				// A registered static CraftType is shared by reference. Any other CraftType is
				// copied through its copy constructor.
				if (ClassCreator.StaticObjects.ContainsKey(obj.CraftType.Static_ObjectID))

				{
					CraftType = obj.CraftType;
				}
				else
				{
					CraftType = new clCraftType(obj.CraftType);
				}
			}
			else CraftType = null;
			Text_TagID = obj.Text_TagID;
			// The Ability reference is shared, not copied.
			Ability = obj.Ability;
		}

		/// <summary>
		/// Очистить поля класса
		/// </summary>
		public override void Clear()
		{
			// Clear is called on the referenced objects themselves. Any other holder of the same
			// SkillType or CraftType instance sees the cleared state.
			SkillType?.Clear();
			CraftType?.Clear();
			base.Clear();
		}
		/// <summary>
		/// Создать копию класса
		/// </summary>
		/// <returns>копия класса</returns>
		public clSkillCheckType Clone()
		{
			// A clone gets a new ID and the copy rules of the copy constructor.
			return new clSkillCheckType(this);
		}
		// Serialize

		// Сериализация объекта в файл
		public override void SerializeToBinFile(string fileName)
		{
			// The bytes include the class-name header, so the file can be read back through
			// DeserializeFromBinFile.
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public override void SerializeToBinFileZip(string fileName)
		{
			// The output of SerializeBin is compressed with Utils.CompressData, and
			// DeserializeFromBinFileZip undoes it.
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		// Сериализация объекта в массив байт
		public override byte[] SerializeBin()
		{
			// The writer is disposed after ToArray has taken its contents.
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		/// <summary>
		/// This matches DeserializeBinZip, which decompresses before skipping the header.
		/// </summary>
		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		// Сериализация полей класса в бинарный Writer
		public override void SerializeBin(GBufferWriter bw)
		{
			// The class name is written as a header, but DeserializeBin does not read it back; it
			// starts at ID. The caller must already have consumed the name, for example the
			// ReadString in the readers before DeserializeBin.
			bw.Write("clSkillCheckType");
			// The fields follow in a fixed order with no names: ID, AbItems, SkillType, CraftType,
			// Text_TagID. DeserializeBin reads that same order, so any change here must be
			// mirrored there.
			bw.Write(ID);		//ID
			// The count -1 marks a null list, and 0 marks an empty one. For a list of two entries
			// that point to the same non-static item with HashID 77, the output is 2, then 77 and
			// the item body, then 77 alone.
			if (AbItems == null) bw.Write(-1);
			else
			{
				bw.Write(AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] == null) bw.Write(-1);
					else
					if (AbItems[i].Static_ObjectID != 0)
					{
						// The -2 marker tells the reader that a long static id follows in place of
						// an object body.
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					}
				else
					{
						int hashid = AbItems[i].HashID;
						bw.Write(hashid);
						// The item is recorded as saved before it is serialized, so a reference
						// back to it from inside its own body writes only the hash. The nested
						// SerializeBin begins with its class name, which the reader passes to
						// ClassCreator.Create.
						if (bw.ContainSavedObject(hashid) == false)
						{
							bw.AddToSaveObject(hashid);
							AbItems[i].SerializeBin(bw);
						}
					}
				}
			}
			// A single reference uses the same -1 / -2 / hash scheme as the list elements.
			if (SkillType == null) bw.Write(-1);
			else
			if (SkillType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(SkillType.Static_ObjectID);
			}
			else
			{
				int hashid = SkillType.HashID;
				bw.Write(hashid);
				if (bw.ContainSavedObject(hashid) == false)
				{
					bw.AddToSaveObject(hashid);
					SkillType.SerializeBin(bw);
				}
			}
			if (CraftType == null) bw.Write(-1);
			else
			if (CraftType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(CraftType.Static_ObjectID);
			}
			else
			{
				int hashid = CraftType.HashID;
				bw.Write(hashid);
				if (bw.ContainSavedObject(hashid) == false)
				{
					bw.AddToSaveObject(hashid);
					CraftType.SerializeBin(bw);
				}
			}
			// Text_TagID is written last, matching the final ReadInt64 in DeserializeBin.
			bw.Write(Text_TagID);		//Text_TagID
		}
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			// The bytes are in the field-record format, which DeserializeFromBinFileVersionSafe
			// reads.
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			// Compressed version-safe bytes are read back by DeserializeFromBinFileVersionSafeZip.
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		// Сериализация объекта в массив байт
		public override byte[] SerializeBinVersionSafe()
		{
			// The class-name header is written first, and the byte-array readers skip it.
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		/// <summary>
		/// Compressing the whole buffer keeps the header inside the compressed data.
		/// DeserializeBinVersionSafeZip expects it there after decompression.
		/// </summary>
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		// Сериализация полей класса в бинарный Writer
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clSkillCheckType");//clSkillCheckType
			// The 5 is the number of field records that follow. DeserializeBinVersionSafe loops
			// exactly that many times, so adding or removing a record below means changing this
			// count.
			bw.Write(5);
			//Запись информации о поле ID
			bw.Write(Utils.GetHash(3567536618255688389L, 8L));	//ID.Source.HashName
			bw.Write(Utils.GetHash("ID", "long"));					//ID.HashName
			// An int placeholder is written at pos1 and the value follows. The writer then seeks
			// back to overwrite the placeholder with the end position pos1_1, and returns to the
			// end. For example, with the placeholder at 40 and the value ending at 52, the number
			// 52 is stored at 40. A reader that does not know the field jumps straight to 52.
			int pos1 = bw.Position;						//Position
			bw.Write(pos1);
			bw.Write(ID);							//Value
			int pos1_1 = bw.Position;					//Position
			bw.Position = pos1;
			bw.Write(pos1_1);
			bw.Position = pos1_1;
			//Запись информации о поле AbItems
			bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));	//AbItems.Source.HashName
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));		//AbItems.HashName
			pos1 = bw.Position;						//Position
			bw.Write(pos1);
			// The list body uses the same tags as SerializeBin, but nested items are written in
			// version-safe form.
			if (AbItems == null) bw.Write(-1);
			else
			{
				bw.Write(AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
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
						int hashid = AbItems[i].HashID;
						bw.Write(hashid);
						if (bw.ContainSavedObject(hashid) == false)
						{
							bw.AddToSaveObject(hashid);
							AbItems[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// The end position is back-patched only after the variable-length list is complete, so
			// it covers every nested item body.
			pos1_1 = bw.Position;					//Position
			bw.Position = pos1;
			bw.Write(pos1_1);
			bw.Position = pos1_1;
			//Запись информации о поле SkillType
			bw.Write(Utils.GetHash(7780752274267480401L, 2468577795889826115L));	//SkillType.Source.HashName
			bw.Write(Utils.GetHash("SkillType", "clSkillType"));			//SkillType.HashName
			pos1 = bw.Position;						//Position
			bw.Write(pos1);
			// The same tag scheme applies to SkillType, and the nested object is written
			// version-safe.
			if (SkillType == null) bw.Write(-1);
			else
			if (SkillType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(SkillType.Static_ObjectID);
			}
			else
			{
				int hashid = SkillType.HashID;
				bw.Write(hashid);
				if (bw.ContainSavedObject(hashid) == false)
				{
					bw.AddToSaveObject(hashid);
					SkillType.SerializeBinVersionSafe(bw);
				}
			}
			// Back-patching the end of the SkillType record lets a reader skip it even when the
			// nested body is large.
			pos1_1 = bw.Position;					//Position
			bw.Position = pos1;
			bw.Write(pos1_1);
			bw.Position = pos1_1;
			//Запись информации о поле CraftType
			bw.Write(Utils.GetHash(5186982680075900788L, 3099227842523268287L));	//CraftType.Source.HashName
			bw.Write(Utils.GetHash("CraftType", "clCraftType"));			//CraftType.HashName
			pos1 = bw.Position;						//Position
			bw.Write(pos1);
			// The same tag scheme applies to CraftType.
			if (CraftType == null) bw.Write(-1);
			else
			if (CraftType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(CraftType.Static_ObjectID);
			}
			else
			{
				int hashid = CraftType.HashID;
				bw.Write(hashid);
				if (bw.ContainSavedObject(hashid) == false)
				{
					bw.AddToSaveObject(hashid);
					CraftType.SerializeBinVersionSafe(bw);
				}
			}
			pos1_1 = bw.Position;					//Position
			bw.Position = pos1;
			bw.Write(pos1_1);
			bw.Position = pos1_1;
			//Запись информации о поле Text
			bw.Write(Utils.GetHash(8645443545379284259L, 8L));	//Text_TagID.Source.HashName
			bw.Write(Utils.GetHash("Text", "long"));				//Text_TagID.HashName
			pos1 = bw.Position;						//Position
			bw.Write(pos1);
			bw.Write(Text_TagID);						//Value
			pos1_1 = bw.Position;					//Position
			bw.Position = pos1;
			bw.Write(pos1_1);
			bw.Position = pos1_1;
		}
		// Десериализация объекта
		public override void DeserializeFromBinFile(string fileName)
		{
			// A missing file is ignored, and the object keeps its current values.
			if (File.Exists(fileName))
			{
				 DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				 // The data is decompressed first and then read like an uncompressed file.
				 DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		//Десериализация объекта из массива байт
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader bw = new GBufferReader(data, 0))
			{
				// The class-name header written by SerializeBin is read and discarded so that
				// DeserializeBin(GBufferReader) starts at ID.
				bw.ReadString();
				DeserializeBin(bw);
			}
		}
		public override void DeserializeBinZip(byte[] data)
		{
			// After decompression the layout matches SerializeBin's, header included.
			byte[] data0 = Utils.DecompressData(data);
			using (GBufferReader bw = new GBufferReader(data0, 0))
			{
				bw.ReadString();
				DeserializeBin(bw);
			}
		}
		// Десериализация полей из потока
		public override void DeserializeBin(GBufferReader br)
		{
			// Reads run in exactly the order SerializeBin writes. Every earlier value is
			// overwritten, and the list is rebuilt from scratch.
			int source_id = 0;
			int count = 0;
			ID = br.ReadInt64();
			//AbItems
			count = br.ReadInt32();
			if (count == -1) AbItems = null;
			else
			{
			AbItems = new List<clAbilityItem>();
			for (int i = 0; i < count; i++)
			{
				source_id = br.ReadInt32();
				// A -1 tag keeps the slot as null, so the element positions match the written
				// list.
				if (source_id == -1) AbItems.Add((clAbilityItem)null);
						else if (source_id == -2)
						{
							long st_id = br.ReadInt64();
							if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id))
								AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[st_id]);
							else AbItems.Add((clAbilityItem)null);
						}
				else if (br.ContainReadObject(source_id)) AbItems.Add((clAbilityItem)br.GetReadObject(source_id));
				else
				{
					// The class name written by the nested SerializeBin is read here. The item is
					// registered before its fields are read, so a reference back to it resolves to
					// this instance.
					clAbilityItem item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
					if (item != null)
					{
						 br.AddToReadObject(source_id, item);
						 // Nested items in this format are read with DeserializeBin, not the
						 // version-safe reader.
						 item.DeserializeBin(br);
					}
					AbItems.Add(item);
				}
			}
			}
			//SkillType
			source_id = br.ReadInt32();
			if (source_id == -1) SkillType = null;
					else if (source_id == -2)
					{
						long st_id = br.ReadInt64();
						if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id))
							SkillType = (clSkillType)ClassCreator.StaticObjects[st_id];
						else SkillType = null;
					}
			else if (br.ContainReadObject(source_id)) SkillType = (clSkillType)br.GetReadObject(source_id);
			else
			{
				SkillType = ClassCreator.Create(br.ReadString()) as clSkillType;
				if (SkillType != null)
				{
					 br.AddToReadObject(source_id, SkillType);
					 SkillType.DeserializeBin(br);
				}
			}
			//CraftType
			source_id = br.ReadInt32();
			if (source_id == -1) CraftType = null;
					else if (source_id == -2)
					{
						long st_id = br.ReadInt64();
						if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id))
							CraftType = (clCraftType)ClassCreator.StaticObjects[st_id];
						else CraftType = null;
					}
			else if (br.ContainReadObject(source_id)) CraftType = (clCraftType)br.GetReadObject(source_id);
			else
			{
				CraftType = ClassCreator.Create(br.ReadString()) as clCraftType;
				if (CraftType != null)
				{
					 br.AddToReadObject(source_id, CraftType);
					 CraftType.DeserializeBin(br);
				}
			}
			//Text
			Text_TagID = br.ReadInt64();
		}
		public static clSkillCheckType DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				// The header is skipped here. The stream overload expects the caller to have
				// consumed it already.
				br.ReadString();
				return clSkillCheckType.DeserializeObject(br);
			}
		}
		public static clSkillCheckType DeserializeObject(GBufferReader br)
		{
			// The parameterless constructor fires OnObjectCreated before the fields are filled.
			clSkillCheckType obj1 = new clSkillCheckType();
			obj1.DeserializeBin(br);
			return obj1;
		}
		// Безопасная версионная десериализация объекта
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			// Any exception stops reading, is logged through Error.AddError, and makes the method
			// return false. Fields read before the failure keep their new values.
			bool Rez = true;
			try
			{
				// The count is the field-record count written by SerializeBinVersionSafe, 5 for
				// this class.
				int count = br.ReadInt32();						//ParamsCount
				for (int ij = 0; ij < count; ij++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch(Exception e)
			{
				Rez = false;
				Error.AddError(e.Message, "");
			}
			return Rez;
		}
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// A record starts with two strings and an end position. The first string is the
			// numeric-pair hash and the second is the name and type hash, called Name here.
			string HashName = br.ReadString();					//HashName
			string Name = br.ReadString();						//FieldName
			int NextPos = br.ReadInt32();						//NextPos
			// When the hash is known, the reader consumes the value itself and leaves the stream
			// at the record's end. NextPos is then not needed.
			if (ReadField.ContainsKey(HashName)) ReadField[HashName](br, this);
			else
			{
				Error.AddError($"DeserializeBinVersionSafe: HashID clSkillCheckType.{Name} not found. Try load by hashName...", "");
				// The second string is tried as a key, which matches when only the numeric-pair
				// hash differs.
				if (ReadField.ContainsKey(Name)) ReadField[Name](br, this);
				else
				{
					Error.AddError($"DeserializeBinVersionSafe: HashName clSkillCheckType.{Name} not found. Goto next field.", "");
					// For an unknown field, the reader seeks to the back-patched end position and
					// moves on. This lets data with extra or renamed fields still load.
					br.Position = NextPos;
				}
			}
		}
		// Десериализация объекта
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				// The data is decompressed, and then the byte-array overload skips the header.
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				 // A missing file is ignored.
				 DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		//Десериализация объекта из массива байт
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				// The header string is discarded before the parameter count is read.
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			// This is the same as the uncompressed overload after decompression.
			byte[] data0 = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(data0, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Any exception during reading is caught inside DeserializeBinVersionSafe, so this returns
		/// an object even if some fields were not loaded.
		/// </summary>
		public static clSkillCheckType DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return clSkillCheckType.DeserializeObjectVersionSafe(br);
			}
		}
		public static clSkillCheckType DeserializeObjectVersionSafe(GBufferReader br)
		{
			// The bool result of DeserializeBinVersionSafe is dropped, so a caller cannot tell a
			// partial load apart here.
			clSkillCheckType obj1 = new clSkillCheckType();
			obj1.DeserializeBinVersionSafe(br);
			return obj1;
		}
		// Расчет общей длины
		public override void CalcMaxSize(ProgressCalc pc)
		{
			// This adds to pc the steps that Save will report. There is one MaxValue increment at
			// the start and one at the end, plus one IncMax(1) for each nonzero ID or Text_TagID.
			// A non-null list adds two on open and one on close, with one per element in between.
			// A non-static object is recursed into only the first time its GetHashCode is seen in
			// pc.ObjSet.
			pc.MaxValue++;
			if (ID != 0) pc.IncMax(1);
			if (AbItems != null)
			{
				pc.IncMax(1); //All AbItems;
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
						{
							// pc.ObjSet is shared across the whole recursion, so an object reached
							// through several paths is counted in full only once.
							if (pc.ObjSet.Contains(AbItems[i].GetHashCode()) == false)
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
			if (SkillType != null)
			{
				// A static SkillType is saved as a single record, so it counts one step.
				if (SkillType.clSkillType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (pc.ObjSet.Contains(SkillType.GetHashCode()) == false)
					{
						pc.ObjSet.Add(SkillType.GetHashCode());
						SkillType.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (CraftType != null)
			{
				// CraftType is counted the same way as SkillType.
				if (CraftType.clCraftType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (pc.ObjSet.Contains(CraftType.GetHashCode()) == false)
					{
						pc.ObjSet.Add(CraftType.GetHashCode());
						CraftType.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (Text_TagID != 0) pc.IncMax(1);
			pc.MaxValue++;
		}
		// Запись в поток
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			// The step total is computed only when a progress object is given, and before any
			// record is written. The records are built in memory and written to the file in one
			// call.
			if (prg != null) CalcMaxSize(prg);
			byte[] b = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The class id string is passed as objID, so the top-level header carries FieldID
				// and ClassID. The object's own hash, as an unsigned number, becomes its Hash.
				Save(fs, "clSkillCheckType", "3FFAC830DC069A77", ((uint)GetHashCode()).ToString(), "");
				b = fs.ToArray();
			}
			File.WriteAllBytes(fileName, b);
		}

		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			// This overload hands the file name to FileStringSaver, which writes the output
			// itself, so nothing is written here after the using block.
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clSkillCheckType", "3FFAC830DC069A77", ((uint)GetHashCode()).ToString(), "");
			}
		}

		public override void Save(FileStringSaver fs, string objName, string objID, string objHash,  string key = "")
		{
			// With a non-empty objID the 'O' header carries field and class ids. List elements are
			// saved with an empty objID and get the shorter header with only name, key and hash.
			if (objID != "") fs.Write(new FSItem('O')
			{
				Name = objName,
				FieldType = "Class",
				ClassID = "3FFAC830DC069A77",
				FieldID = objID,
				KeyValue = key,
				Hash = objHash,
			});
			else fs.Write(new FSItem('O')
			{
				Name = objName,
				KeyValue = key,
				Hash = objHash
			});
			// A zero ID writes no record, and Load then leaves the ID unchanged.
			if (ID != 0) fs.Write(new FSItem('P')
			{
				Name = "ID",
				FieldType = "Long",
				FieldID = "31826FA7165422C5",
				Value = ID.ToString(),
			});
			if (AbItems != null)
			{
				// The list is an 'O' record, then a 'P' Count record, then one record or nested
				// object per element, then an 'E' record with the same FieldID. Load relies on
				// that 'E' record to resynchronize.
				fs.Write(new FSItem('O')
				{
					Name = "AbItems",
					FieldID = "1759FEC925AAF072",
					ListType = "List",
					FieldType = "Class",
					ClassID = "3B59FE6DC544EA69",
					Hash = ((uint)AbItems.GetHashCode()).ToString(),
				});
				fs.Write(new FSItem('P')
				{
					Name = "Count",
					FieldType = "Int",
					Value = AbItems.Count.ToString(),
				});
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						// A static element is written as a 'P' record carrying only its StaticID.
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							fs.Write(new FSItem('P')
							{
								Name = "AbItems[" + i + "]",
								StaticID = AbItems[i].clAbilityItem_ObjectID.ToString(),
							});
						}
						else
						{
							// The first occurrence of a non-static element in this saver is
							// written in full. Later ones write a 'P' record with only its hash,
							// which Load resolves through sr.Objects.
							if (fs.ObjSet.Contains(AbItems[i].GetHashCode()) == false)
							{
								fs.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
							}
							else fs.Write(new FSItem('P')
							{
								Name = "AbItems[" + i + "]",
								Hash = ((uint)AbItems[i].GetHashCode()).ToString(),
							});
						}
					}
				else fs.Write(new FSItem('P')
				{
					Name = "AbItems[" + i + "]",
					Value = "null",
				});
				}
				fs.Write(new FSItem('E')
				{
					Name = "AbItems",
					FieldID = "1759FEC925AAF072",
				});
			}
			// A static SkillType becomes one 'P' record with StaticID. Otherwise the object is
			// written in full once, and later references write a 'P' record carrying the Hash.
			if (SkillType != null)
			{
				if (SkillType.clSkillType_ObjectID != 0)
				{
					fs.Write(new FSItem('P')
					{
						Name = "SkillType",
						ClassID = "2242266D206E0943",
						FieldType = "Class",
						FieldID = "6BFAC8F82106A151",
						StaticID = SkillType.clSkillType_ObjectID.ToString(),
					});
				}
				else
				{
					if (fs.ObjSet.Contains(SkillType.GetHashCode()) == false)
					{
						fs.ObjSet.Add(SkillType.GetHashCode());
						SkillType.Save(fs, "SkillType", "6BFAC8F82106A151", ((uint)SkillType.GetHashCode()).ToString(), "");
					}
					else fs.Write(new FSItem('P')
					{
						Name = "SkillType",
						Hash = ((uint)SkillType.GetHashCode()).ToString(),
						ClassID = "2242266D206E0943",
						FieldType = "Class",
						FieldID = "6BFAC8F82106A151",
					});
				}
			}
			// CraftType follows the same rules as SkillType.
			if (CraftType != null)
			{
				if (CraftType.clCraftType_ObjectID != 0)
				{
					fs.Write(new FSItem('P')
					{
						Name = "CraftType",
						ClassID = "2B02AB4D679984BF",
						FieldType = "Class",
						FieldID = "47FBDD4406071774",
						StaticID = CraftType.clCraftType_ObjectID.ToString(),
					});
				}
				else
				{
					if (fs.ObjSet.Contains(CraftType.GetHashCode()) == false)
					{
						fs.ObjSet.Add(CraftType.GetHashCode());
						CraftType.Save(fs, "CraftType", "47FBDD4406071774", ((uint)CraftType.GetHashCode()).ToString(), "");
					}
					else fs.Write(new FSItem('P')
					{
						Name = "CraftType",
						Hash = ((uint)CraftType.GetHashCode()).ToString(),
						ClassID = "2B02AB4D679984BF",
						FieldType = "Class",
						FieldID = "47FBDD4406071774",
					});
				}
			}
			// A zero Text_TagID writes no record.
			if (Text_TagID != 0) fs.Write(new FSItem('P')
			{
				Name = "Text",
				FieldType = "Long",
				FieldID = "77FAC9195806A523",
				Value = Text_TagID.ToString(),
			});
			// The closing 'E' record ends this object. When this object is nested, the parent's
			// Load relies on it to stop reading.
			fs.Write(new FSItem('E')
			{
				Name = objName,
				FieldID = objID,
			});
		}

		public override void Load(string fileName, ProgressCalc prg = null)
		{
			// A missing file is ignored. Otherwise the whole file is read into memory and parsed
			// from the buffer.
			if (File.Exists(fileName))
			{
				byte[] b = File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(b, prg))
				{
					Load(fs);
				}
			}
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				// This overload hands the file name to FileStringLoader, which reads the file
				// itself.
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}

		/// <summary>
		/// Records are read until the first 'E' record or the end of the data. Nested objects
		/// consume their own 'E', so the 'E' seen here is this object's own. The opening 'O' header
		/// and any unknown FieldID match no case and are skipped.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				if (item.Mode == 'E') return;
				switch (item.FieldID)
				{
				case "31826FA7165422C5":
					if (item.FieldType == "Long")
					{
						if (item.Mode == 'E' && item.FieldID == "31826FA7165422C5") break;
						ID = item.AsLong();
					}
					else
					{
						// A record with this FieldID but an unexpected type is skipped by reading
						// forward to the 'E' record with the same FieldID.
						if (item.Mode != 'E' || item.FieldID != "31826FA7165422C5") while (!((item.Mode == 'E' && item.FieldID == "31826FA7165422C5") || sr.EndFile)) item = sr.Read();
					}
					break;
				case "1759FEC925AAF072":
					if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69")
					{
						// The record after the list header is the Count record. A value that does
						// not parse leaves count at 0 and gives an empty list.
						item = sr.Read();
						int.TryParse(item.Value, out int count);
						// The list is pre-filled with count nulls so entries can be assigned by
						// index. Entries that are never resolved stay null.
						AbItems = new List<clAbilityItem>(new clAbilityItem[count]);

						for (int i = 0; i < count; i++)
						{
							item = sr.Read();
							// An early end record for the list stops the loop, leaving the
							// remaining slots null.
							if (item.Mode == 'E' && item.FieldID == "1759FEC925AAF072") break;
							long nid00 = 0;
							uint hid00 = 0;
							clAbilityItem item00 = null;
							// A static id is tried first. For example, StaticID "0" or an
							// unregistered id falls through to the hash lookup.
							if (string.IsNullOrEmpty(item.StaticID) == false && item.StaticID != "0") long.TryParse(item.StaticID, out nid00);
							if (nid00 != 0 && ClassCreator.StaticObjects.ContainsKey(nid00))
								item00 = (clAbilityItem)ClassCreator.StaticObjects[nid00];
							else
							{
								if (string.IsNullOrEmpty(item.Hash) == false && item.Hash != "0") uint.TryParse(item.Hash, out hid00);
								// A hash already seen by this loader reuses the object, which
								// restores the sharing that Save wrote as a hash-only record.
								if (hid00 != 0 && sr.Exists(hid00)) item00 = (clAbilityItem)sr.Objects[hid00];
								else
								{
									// Only an 'O' record starts a nested object. A 'P' record that
									// resolved to nothing, such as the "null" element, leaves the
									// slot null.
									if (item.Mode != 'P')
									{
										item00 = new clAbilityItem();
										// The new item is registered under its hash before Load
										// reads its fields, so later hash-only references in the
										// same file resolve to it.
										if (hid00 != 0) sr.Objects[hid00] = item00;
										item00.Load(sr);
									}
								}
							}
							AbItems[i] = item00;
						}
					}
					// After the list, the reader advances to the list's own 'E' record, so the
					// next outer record starts cleanly.
					if (item.Mode != 'E' || item.FieldID != "1759FEC925AAF072") while (!((item.Mode == 'E' && item.FieldID == "1759FEC925AAF072") || sr.EndFile)) item = sr.Read();
					break;
				case "6BFAC8F82106A151":
					// Resolution order matches the list elements: static id, then a hash already
					// loaded, then a nested 'O' object.
					if (item.FieldType == "Class" && item.ClassID == "2242266D206E0943")
					{
						if (item.Mode == 'E' && item.FieldID == "6BFAC8F82106A151") break;
						long nid01 = 0;
						uint hid01 = 0;
						clSkillType item01 = null;
						if (string.IsNullOrEmpty(item.StaticID) == false && item.StaticID != "0") long.TryParse(item.StaticID, out nid01);
						if (nid01 != 0 && ClassCreator.StaticObjects.ContainsKey(nid01))
							item01 = (clSkillType)ClassCreator.StaticObjects[nid01];
						else
						{
							if (string.IsNullOrEmpty(item.Hash) == false && item.Hash != "0") uint.TryParse(item.Hash, out hid01);
							if (hid01 != 0 && sr.Exists(hid01)) item01 = (clSkillType)sr.Objects[hid01];
							else
							{
								if (item.Mode != 'P')
								{
									item01 = new clSkillType();
									if (hid01 != 0) sr.Objects[hid01] = item01;
									item01.Load(sr);
								}
							}
						}
						SkillType = item01;
					}
					else
					{
						// A record with the wrong type is skipped up to its matching end record.
						if(item.Mode != 'E' || item.FieldID != "6BFAC8F82106A151") while (!((item.Mode == 'E' && item.FieldID == "6BFAC8F82106A151") || sr.EndFile)) item = sr.Read();
					}
					break;
				case "47FBDD4406071774":
					// CraftType is resolved the same way as SkillType.
					if (item.FieldType == "Class" && item.ClassID == "2B02AB4D679984BF")
					{
						if (item.Mode == 'E' && item.FieldID == "47FBDD4406071774") break;
						long nid02 = 0;
						uint hid02 = 0;
						clCraftType item02 = null;
						if (string.IsNullOrEmpty(item.StaticID) == false && item.StaticID != "0") long.TryParse(item.StaticID, out nid02);
						if (nid02 != 0 && ClassCreator.StaticObjects.ContainsKey(nid02))
							item02 = (clCraftType)ClassCreator.StaticObjects[nid02];
						else
						{
							if (string.IsNullOrEmpty(item.Hash) == false && item.Hash != "0") uint.TryParse(item.Hash, out hid02);
							if (hid02 != 0 && sr.Exists(hid02)) item02 = (clCraftType)sr.Objects[hid02];
							else
							{
								if (item.Mode != 'P')
								{
									item02 = new clCraftType();
									if (hid02 != 0) sr.Objects[hid02] = item02;
									item02.Load(sr);
								}
							}
						}
						CraftType = item02;
					}
				else
				{
						if (item.Mode != 'E' || item.FieldID != "47FBDD4406071774") while (!((item.Mode == 'E' && item.FieldID == "47FBDD4406071774") || sr.EndFile)) item = sr.Read();
					}
					break;
				case "77FAC9195806A523":
					// Text_TagID is read with AsLong from a Long record.
					if (item.FieldType == "Long")
					{
						if (item.Mode == 'E' && item.FieldID == "77FAC9195806A523") break;
						Text_TagID = item.AsLong();
					}
					else
					{
						if (item.Mode != 'E' || item.FieldID != "77FAC9195806A523") while (!((item.Mode == 'E' && item.FieldID == "77FAC9195806A523") || sr.EndFile)) item = sr.Read();
					}
					break;
				}
			}
		}
		//---------------------
		public override void LoadMod(string data)
		{
			// The data is parsed and the "clSkillCheckType" block is applied only when it has
			// fields. The root is freed in finally, whether or not applying the block throws.
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem sri = sr.RootObject.ReadObject("clSkillCheckType");
					try
					{
						if (sri != null && sri.Fields != null && sri.Fields.Count > 0)
						{
							LoadMod(sri);
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		public override void LoadMod(ReadItem sr)
		{
			// Changes are applied to the current object: only keys present in sr are changed, and
			// everything else keeps its value.
			if (sr == null) return;
			long obj_id = 0;
			ReadItem sri = null;
			ReadItem sri1 = null;
			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}
			sri1 = sr.ReadObject("AbItems");
			if (sri1 != null)
			{
				// List entries are matched by StaticObjectID against the current items'
				// Static_ObjectID. Entries without a nonzero StaticObjectID are ignored.
				foreach (KeyValuePair<string, ReadItem> x in sri1.Fields)
				{
					long uid = 0;
					if (x.Value.Exists("StaticObjectID")) uid = x.Value.ReadInt64("StaticObjectID");
					if (uid != 0)
					{
						clAbilityItem item = null;
						foreach (clAbilityItem _item in AbItems ?? Enumerable.Empty<clAbilityItem>())
						{
							if (_item != null && _item.Static_ObjectID == uid)
							{
								item = _item;
								break;
							}
						}
						if (item != null)
						{
							// A matching item is changed in place, so every holder of that
							// instance sees the change.
							item.LoadMod(x.Value);
						}
						else
						{
							if (sr.Exists("AbItems"))
							{
								// An entry with no match becomes a new item appended to the list,
								// creating the list if it was null. It is then registered in both
								// static tables under its id.
								item = new clAbilityItem();
								item.LoadMod(x.Value);
								if (AbItems == null) AbItems = new List<clAbilityItem>();
								AbItems.Add(item);
							
								if (x.Value.Exists("StaticObjectID")) {
									item.clAbilityItem_ObjectID = x.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[item.clAbilityItem_ObjectID] = item;
									ClassCreator.AllStaticObjects[item.clAbilityItem_ObjectID] = item;
								}

							}
						}
					}
				}
			}
			if (sr.Exists("SkillType"))
			{
				sri = sr.ReadObject("SkillType");
				if (sri != null) {
					// A ValueID replaces the reference with the registered static object, and an
					// unknown id leaves the current one. Without a ValueID the block is applied to
					// the current SkillType in place, which does nothing when that is null.
					if (sri.Exists("ValueID"))
					{
						obj_id = sri.ReadInt64("ValueID");
						if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id)) SkillType = (clSkillType)ClassCreator.AllStaticObjects[obj_id];
					}
				else
					{
						SkillType?.LoadMod(sri);
					}
				}
			}
			if (sr.Exists("CraftType"))
			{
				sri = sr.ReadObject("CraftType");
				if (sri != null) {
					// CraftType is handled the same way as SkillType.
					if (sri.Exists("ValueID"))
					{
						obj_id = sri.ReadInt64("ValueID");
						if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id)) CraftType = (clCraftType)ClassCreator.AllStaticObjects[obj_id];
					}
				else
					{
						CraftType?.LoadMod(sri);
					}
				}
			}
			if (sr.Exists("Text"))
			{
				Text_TagID = sr.ReadInt64("Text");
			}
			if (sr.Exists("Ability"))
			{
				// The class to build comes from the sibling key ClassName_Ability. Its data comes
				// from the Ability block.
				string class_Name = sr.ReadString("ClassName_Ability");
				Ability = (IAbility)ClassCreator.CreateStr(class_Name, sr.ReadObject("Ability"));
			}
		}
		//---------------------
		public override void InitMod(string data)
		{
			// This has the same parse, check and free sequence as LoadMod(string), but it applies
			// InitMod.
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem sri = sr.RootObject.ReadObject("clSkillCheckType");
					try
					{
						if (sri != null && sri.Fields != null && sri.Fields.Count > 0)
						{
							InitMod(sri);
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		public override void InitMod(ReadItem sr)
		{
			// This is narrower than LoadMod. It only passes InitMod to existing list items matched
			// by StaticObjectID and swaps SkillType or CraftType by ValueID. It adds no items and
			// leaves ID, Text_TagID and Ability as they are.
			if (sr == null) return;
			long obj_id = 0;
			ReadItem sri = null;
			ReadItem sri1 = null;
			sri1 = sr.ReadObject("AbItems");
			if (sri1 != null)
			{
				foreach (KeyValuePair<string, ReadItem> x in sri1.Fields)
				{
					long uid = 0;
					if (x.Value.Exists("StaticObjectID")) uid = x.Value.ReadInt64("StaticObjectID");
					if (uid != 0)
					{
						clAbilityItem item = null;
						foreach (clAbilityItem _item in AbItems ?? Enumerable.Empty<clAbilityItem>())
						{
							if (_item != null && _item.Static_ObjectID == uid)
							{
								item = _item;
								break;
							}
						}
						// An entry whose id matches no current item is ignored here, whereas
						// LoadMod would add it.
						if (item != null)
						{
							item.InitMod(x.Value);
						}
					}
				}
			}
			if (sr.Exists("SkillType"))
			{
				sri = sr.ReadObject("SkillType");
				if (sri != null) {
					if (sri.Exists("ValueID"))
					{
						obj_id = sri.ReadInt64("ValueID");
						// Only a registered nonzero ValueID changes the reference. The referenced
						// object is not updated in place.
						if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id)) SkillType = (clSkillType)ClassCreator.AllStaticObjects[obj_id];
					}
				}
			}
			if (sr.Exists("CraftType"))
			{
				sri = sr.ReadObject("CraftType");
				if (sri != null) {
					if (sri.Exists("ValueID"))
					{
						obj_id = sri.ReadInt64("ValueID");
						if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id)) CraftType = (clCraftType)ClassCreator.AllStaticObjects[obj_id];
					}
				}
			}
		}
		// Сериализация в строку
		public override string Serialize(string tag_name)
		{
			// An empty tag defaults to the class name, which is also what Deserialize looks up by
			// default.
			if (tag_name == "") tag_name = "clSkillCheckType";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		// Сериализация в строку
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clSkillCheckType";
			// A null writer is replaced by a new one. The output of that replacement writer is
			// never returned to the caller.
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// The ClassID constant written here is checked by the static Deserialize before any
			// field is loaded.
			sw.WriteField("ClassID", 4610217280742529655L);
			sw.WriteField("ID", ID);
			if (AbItems != null)
			{
				sw.WriteObject("AbItems");
				// Count is written first so Deserialize can pre-size the list. A null element
				// writes no key, and its slot reads back as null.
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
							// The Hash key is written for every non-static element, but the body
							// only for the first occurrence in this writer. Later occurrences are
							// resolved by hash on read.
							sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
							if (sw.ObjSet.Contains(AbItems[i].GetHashCode()) == false)
							{
								AbItems[i].Serialize(sw, "AbItems[" + i + "]");
								sw.ObjSet.Add(AbItems[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("AbItems");
			}
			if (SkillType != null)
			{
				if (SkillType.clSkillType_ObjectID != 0)
				{
					sw.WriteField("SkillType.ObjectID", SkillType.clSkillType_ObjectID);
				}
				else
				{
					// SkillType is written as an ObjectID when static. Otherwise it gets a Hash
					// plus a nested "SkillType" block the first time.
					sw.WriteField("SkillType.Hash", SkillType.GetHashCode());
					if (sw.ObjSet.Contains(SkillType.GetHashCode()) == false)
					{
						SkillType.Serialize(sw, "SkillType");
						sw.ObjSet.Add(SkillType.GetHashCode());
					}
				}
			}
			if (CraftType != null)
			{
				if (CraftType.clCraftType_ObjectID != 0)
				{
					sw.WriteField("CraftType.ObjectID", CraftType.clCraftType_ObjectID);
				}
				else
				{
					// CraftType is written the same way as SkillType.
					sw.WriteField("CraftType.Hash", CraftType.GetHashCode());
					if (sw.ObjSet.Contains(CraftType.GetHashCode()) == false)
					{
						CraftType.Serialize(sw, "CraftType");
						sw.ObjSet.Add(CraftType.GetHashCode());
					}
				}
			}
			// Text is always written, even when zero, unlike Save, which omits it.
			sw.WriteField("Text", Text_TagID);
			sw.WriteEndObject(tag_name);
		}
		// Загрузить поля объекта из строки
		public static clSkillCheckType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			// The result is null when the data has no root or no non-empty block under tag_name.
			if (tag_name == "") tag_name = "clSkillCheckType";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem sri = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (sri != null && sri.Fields != null && sri.Fields.Count > 0)
						{
							clSkillCheckType Rez = new clSkillCheckType();
							long cid = sri.ReadInt64("ClassID");
							// On a ClassID mismatch the object is still returned, with only its
							// defaults, because no fields are loaded.
							if (cid == 4610217280742529655L) Rez.Deserialize(sri, isStatic);
							return Rez;
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}
		// Загрузить поля объекта из GStringReader.ReadItem
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// References are reset before reading. Keys missing from sr leave an empty list and
			// null links, not the previous values.
			AbItems = new List<clAbilityItem>();
			SkillType = null;
			CraftType = null;
			if (sr != null)
			{
				int source_id = 0;
				long obj_id = 0;
				ReadItem sri = null;
				// The static id is read only when isStatic is set. The first object registered
				// under an id stays in AllStaticObjects, and later ones do not replace it.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					clSkillCheckType_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clSkillCheckType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clSkillCheckType_ObjectID)) ClassCreator.AllStaticObjects[clSkillCheckType_ObjectID] = this;
				}
				ID = sr.ReadInt64("ID");
				sri = sr.ReadObject("AbItems");
				// The list is pre-sized from Count, so elements with no key stay null.
				if (sri != null) { int cnt = sri.ReadInt32("Count");
				AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);

					for (int i = 0; i < cnt; i++)
					{
						// Each element is tried as a static ObjectID first and then by Hash. A
						// hash this reader has already seen reuses that object. Otherwise a new
						// item is filled from its nested block and registered under the hash. For
						// example, AbItems[0].Hash and AbItems[1].Hash both 123 give one shared
						// instance.
						if (sri.Exists("AbItems[" + i + "].ObjectID"))
						{
							obj_id = sri.ReadInt64("AbItems[" + i + "].ObjectID");
							if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[obj_id];
						}
						else if (sri.Exists("AbItems[" + i + "]") || sri.Exists("AbItems[" + i + "].Hash"))
						{
							source_id = sri.ReadInt32("AbItems[" + i + "].Hash");
							if (source_id != 0 && sri.StringReader.Exists(source_id))
							{
								AbItems[i] = (clAbilityItem)sri.StringReader.Objects[source_id];
							}
							else
							{
								AbItems[i] = new clAbilityItem();
								ReadItem sri2 = sri.ReadObject("AbItems[" + i + "]");
								AbItems[i].Deserialize(sri2, isStatic);
								if (source_id != 0) sri.StringReader.Objects[source_id] = AbItems[i];
							}
						}
					}
			}
			// SkillType uses the same ObjectID, Hash or nested-block resolution as the list
			// elements.
			if (sr.Exists("SkillType.ObjectID"))
			{
				obj_id = sr.ReadInt64("SkillType.ObjectID");
				if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) SkillType = (clSkillType)ClassCreator.StaticObjects[obj_id];
			}
			else if (sr.Exists("SkillType") || sr.Exists("SkillType.Hash"))
			{
				source_id = sr.ReadInt32("SkillType.Hash");
				if (source_id != 0 && sr.StringReader.Exists(source_id))
				{
					SkillType = (clSkillType)sr.StringReader.Objects[source_id];
				}
				else
				{
					SkillType = new clSkillType();
					sri = sr.ReadObject("SkillType");
					SkillType.Deserialize(sri, isStatic);
					if (source_id != 0) sr.StringReader.Objects[source_id] = SkillType;
				}
			}
			// CraftType is resolved the same way.
			if (sr.Exists("CraftType.ObjectID"))
			{
				obj_id = sr.ReadInt64("CraftType.ObjectID");
				if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id)) CraftType = (clCraftType)ClassCreator.StaticObjects[obj_id];
			}
			else if (sr.Exists("CraftType") || sr.Exists("CraftType.Hash"))
			{
				source_id = sr.ReadInt32("CraftType.Hash");
				if (source_id != 0 && sr.StringReader.Exists(source_id))
				{
					CraftType = (clCraftType)sr.StringReader.Objects[source_id];
				}
				else
				{
					CraftType = new clCraftType();
					sri = sr.ReadObject("CraftType");
					CraftType.Deserialize(sri, isStatic);
					if (source_id != 0) sr.StringReader.Objects[source_id] = CraftType;
				}
			}
			// The "Text" key fills Text_TagID, mirroring the WriteField in Serialize.
			Text_TagID = sr.ReadInt64("Text");
			}
		}
	}
}
