/*
 * Keeps a deposit's location data (Type, Coord, Level, Visibility, ID, AbItems) and its Resource,
 * and moves them through five formats. These are a fixed-order binary stream, a tagged "version
 * safe" binary stream, a record stream of FSItem entries, mod text applied over an existing
 * object, and a tagged string form. In every format, a reference to a clLocationType,
 * clAbilityItem or clResource is written in one of three ways: as absent, as a static object ID
 * resolved through ClassCreator, or as a hash whose body is written only the first time in one
 * writer. Each reader must consume fields in exactly the order and shape its matching writer
 * produced them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
	/// <summary>
	/// Месторождение
	/// </summary>
	public class Deposit : Location, ISerializeBin
	{
		/// <summary>
		/// Событие - Создан объект
		/// </summary>
		public static Action<Deposit> OnObjectCreated;

		/// <summary>
		/// Идентификатор объекта в БД
		/// </summary>
		public long Deposit_ObjectID;

		/// <summary>
		/// Статический номер объекта. OOP
		/// </summary>
		public override String EditorObjectName { get; set; }
		/// <summary>
		/// A non-zero Deposit_ObjectID marks this deposit as a static object; the string
		/// Deserialize sets it from "StaticObjectID" when isStatic is true.
		/// </summary>
		public override long Static_ObjectID { get { return Deposit_ObjectID; } }

		#region Описание полей

		#region Source fields

		/// <summary>
		/// Ресурсный объект
		/// </summary>
		public clResource Resource = null;

		#endregion

		//// Список функций загрузки сохраненного массива байт класса Deposit
		static Dictionary<string, DReadDepositField> ReadField = new Dictionary<string, DReadDepositField>();
		/// <summary>
		/// Reads one field from the reader's current position into the given deposit, leaving the
		/// position just past that field's bytes.
		/// </summary>
		delegate void DReadDepositField(GBufferReader br, Deposit obj);
		/// <summary>
		/// Registers one reader per saved field, each under two keys: a hash built from two numbers
		/// and a hash built from the field and type names. DeserializeFieldVersionSafe tries the
		/// first key and falls back to the second. A reader that is found does not use the stored
		/// next-field offset. Each reader must therefore consume exactly the bytes the matching
		/// section of SerializeBinVersionSafe writes, or every later field is misread.
		/// </summary>
		static Deposit()
		{
			// Добавление методов загрузки известных полей в список
			// Тип локации
			ReadField[Utils.GetHash(6277298425549916490L, 7602695188719878047L)] = ReadField[Utils.GetHash("Type", "clLocationType")] =
				(br, obj) => {
					// Reference encoding: -1 means null, -2 is followed by a static object ID, and
					// any other value is a hash ID. A hash ID is followed by a class name and body
					// only the first time it appears in the stream.
					int HashID = 0;
					HashID = br.ReadInt32();
					if (HashID == -1)
						obj.Type = null;
					else if (HashID == -2)
					{
						// The long is consumed even when the ID is unknown, so the stream stays
						// aligned and Type simply becomes null.
						long StaticID = br.ReadInt64();
						if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
							obj.Type = (clLocationType)ClassCreator.StaticObjects[StaticID];
						else
							obj.Type = null;
					}
					else if (br.ContainReadObject(HashID))
						obj.Type = (clLocationType)br.GetReadObject(HashID);
					else
					{
						// The body is read only when the created object is a clLocationType.
						obj.Type = ClassCreator.Create(br.ReadString()) as clLocationType;
						if (obj.Type != null)
						{
							// The object is registered before its body is read, so a nested
							// reference back to the same hash ID resolves to this instance rather
							// than creating a second one.
							br.AddToReadObject(HashID, obj.Type);
							obj.Type.DeserializeBinVersionSafe(br);
						}
					}
				};
			// Координаты
			ReadField[Utils.GetHash(2530248133536439027L, 3394243165619188936L)] = ReadField[Utils.GetHash("Coord", "HexCoord")] =
				(br, obj) => {
					// The coordinate's own version-safe reader consumes its bytes.
					obj.Coord = HexCoord.DeserializeObjectVersionSafe(br);
				};
			// Уровень залегания
			ReadField[Utils.GetHash(1089151617942783956L, 1L)] = ReadField[Utils.GetHash("Level", "int")] =
				(br, obj) => {
					obj.Level = br.ReadInt32();
				};
			// Доступность
			ReadField[Utils.GetHash(7718453645108727883L, 4882531350087627612L)] = ReadField[Utils.GetHash("Visibility", "eVisibility")] =
				(br, obj) => {
					obj.Visibility = (eVisibility)br.ReadInt32();
				};
			// Уникальный номер
			ReadField[Utils.GetHash(3567536618255688389L, 8L)] = ReadField[Utils.GetHash("ID", "long")] =
				(br, obj) => {
					obj.ID = br.ReadInt64();
				};
			// Список способностей
			ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] =
				(br, obj) => {
					int HashID = 0;

					// A count of -1 restores a null list, while 0 gives an empty list. This keeps
					// the two states distinct after a round trip.
					int cnt = br.ReadInt32();
					if (cnt == -1)
						obj.AbItems = null;
					else
					{
						// The list is always rebuilt here, replacing any list the deposit already
						// held.
						obj.AbItems = new List<clAbilityItem>();
						for (int i = 0; i < cnt; i++)
						{
							// Each element uses the same -1 / -2 / hash ID encoding as a single
							// reference.
							HashID = br.ReadInt32();
							if (HashID == -1)
								obj.AbItems.Add(null);
							else if (HashID == -2)
							{
								long StaticID = br.ReadInt64();
								if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
									obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[StaticID]);
								else
									obj.AbItems.Add(null);
							}
							else if (br.ContainReadObject(HashID))
								obj.AbItems.Add((clAbilityItem)br.GetReadObject(HashID));
							else
							{
								clAbilityItem v = ClassCreator.Create(br.ReadString()) as clAbilityItem;
								if (v != null)
								{
									br.AddToReadObject(HashID, v);
									v.DeserializeBinVersionSafe(br);
								}
								// A failed creation still adds null, so the element positions
								// match the saved list.
								obj.AbItems.Add(v);
							}
						}
					}
				};
			// Ресурсный объект
			ReadField[Utils.GetHash(7718450190596015002L, 5062675334365572900L)] = ReadField[Utils.GetHash("Resource", "clResource")] =
				(br, obj) => {
					// Same three-way reference decoding as Type, applied to Resource.
					int HashID = 0;
					HashID = br.ReadInt32();
					if (HashID == -1)
						obj.Resource = null;
					else if (HashID == -2)
					{
						long StaticID = br.ReadInt64();
						if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
							obj.Resource = (clResource)ClassCreator.StaticObjects[StaticID];
						else
							obj.Resource = null;
					}
					else if (br.ContainReadObject(HashID))
						obj.Resource = (clResource)br.GetReadObject(HashID);
					else
					{
						obj.Resource = ClassCreator.Create(br.ReadString()) as clResource;
						if (obj.Resource != null)
						{
							br.AddToReadObject(HashID, obj.Resource);
							obj.Resource.DeserializeBinVersionSafe(br);
						}
					}
				};
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Создание нового объекта
		/// </summary>
		public Deposit()
		{
			// Raised only by this parameterless constructor. DeserializeObject and
			// DeserializeObjectVersionSafe raise it, but the copy constructor does not chain here,
			// so copies made by Clone do not.
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}
		/// <summary>
		/// Список полей класса
		/// </summary>
		/// <param name="list"> Список </param>
		/// <param name="goInDeep"> Признак - добавить внутренние объекты </param>
		public override void GetFieldList(List<Object> list, bool goInDeep = false)
		{
			// Only the base list is gathered, and goInDeep is not passed on to the base call.
			base.GetFieldList(list);
		}
		/// <summary>
		/// Список атрибутов класса, для настроек в AbilityCreator
		/// </summary>
		/// <param name="list"></param>
		/// <param name="goInDeep"></param>
		public override void GetAbilityFieldList(List<Object> list, bool goInDeep = false)
		{
			// Adds nothing of its own and forwards both arguments to the base class.
			base.GetAbilityFieldList(list, goInDeep);
		}
		/// <summary>
		/// Финализатор
		/// </summary>
		~Deposit() { }
		/// <summary>
		/// Скопировать все поля данного объекта из переданного
		/// </summary>
		/// <param name="obj"></param>
		public void CopyFrom(Deposit obj)
		{
			// A null source leaves every field unchanged.
			if (obj == null)
				return;

			// A shallow copy: Type, Resource and even the AbItems list instance are shared with
			// the source, so changing one deposit's list changes the other's.
			Type = obj.Type;
			Coord = obj.Coord;
			Level = obj.Level;
			Visibility = obj.Visibility;
			ID = obj.ID;
			AbItems = obj.AbItems;
			Resource = obj.Resource;
		}
		/// <summary>
		/// Конструктор копирования
		/// </summary>
		/// <param name="obj"></param>
		public Deposit(Deposit obj)
		{
			// With a null source the new object keeps its default field values.
			if (obj == null)
				return;

			if (obj.Type != null)
			{
				// Static objects are shared by reference, while non-static ones are deep-copied
				// through their copy constructors. This way a shared game-wide definition is never
				// duplicated.
				if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
				{
					Type = obj.Type;
				}
				else
				{
					Type = new clLocationType(obj.Type);
				}
			}
			else
				Type = null;

			Coord = obj.Coord;				// Координаты
			Level = obj.Level;				// Уровень залегания
			Visibility = obj.Visibility;	// Доступность

			// The copy gets a fresh unique number instead of the source's ID, so the two deposits
			// stay distinguishable.
			ID = Uin.NewUIN;                // Уникальный номер

			if (obj.AbItems != null)		// Список способностей
			{
				AbItems = new List<clAbilityItem>();
				// The new list has the same length as the source, and null slots stay null. For
				// example, [static A, null, local B] becomes [A, null, copy of B].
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
						AbItems.Add(null);
				}
			}
			else
				AbItems = null;

			// Resource follows the same rule as Type: a static instance is shared and a local one
			// is copied.
			if (obj.Resource != null)		// Ресурсный объект
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Resource.Static_ObjectID))
				{
					Resource = obj.Resource;
				}
				else
				{
					Resource = new clResource(obj.Resource);
				}
			}
			else
				Resource = null;
		}
		public override void Clear()
		{
			// The owned Resource is cleared before the base class clears its own state.
			if (Resource != null)
				Resource.Clear();

			base.Clear();
		}
		/// <summary>
		/// Создание копии объекта
		/// </summary>
		/// <returns>Созданный объект</returns>
		public Deposit Clone()
		{
			// The same as the copy constructor, with a new ID, shared static references and copied
			// local ones.
			return new Deposit(this);
		}
		/// <summary>
		/// Сохранить бинарный файл
		/// </summary>
		/// <param name="fileName">Имя файла</param>
		public override void SerializeToBinFile(string fileName)
		{
			// Overwrites the file with the fixed-order binary form.
			File.WriteAllBytes(fileName, SerializeBin());
		}
		/// <summary>
		/// Сохранить архивированый бинарный файл
		/// </summary>
		/// <param name="fileName">Имя файла</param>
		public override void SerializeToBinFileZip(string fileName)
		{
			// The file holds the fixed-order stream after Utils.CompressData, so only
			// DeserializeFromBinFileZip reads it back.
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// Получить массив байт для хранения в файле
		/// </summary>
		/// <returns></returns>
		public override byte[] SerializeBin()
		{
			// The writer is disposed when the method returns, after ToArray has captured the
			// bytes.
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		/// <summary>
		/// Получить архив массива байт для хранения в файле
		/// </summary>
		/// <returns></returns>
		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Получить массив байт для хранения в файле
		/// </summary>
		/// <returns></returns>
		public override void SerializeBin(GBufferWriter bw)
		{
			// The class name leads the stream. The byte[] overloads of DeserializeBin skip it with
			// ReadString, while the GBufferReader overload expects the position to be already past
			// it.
			bw.Write("Deposit");
			// Fields follow with no tags: Type, Coord, Level, Visibility, ID, AbItems, Resource.
			// DeserializeBin(GBufferReader) reads exactly this sequence.
			if (Type == null)
				bw.Write((int)-1);
			else if (Type.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write((long)Type.Static_ObjectID);
			}
			else
			{
				// The hash ID is always written, but the body only the first time this writer sees
				// that ID. Later occurrences become back-references that the reader resolves
				// through its read-object table.
				int HashID = Type.HashID;
				bw.Write((int)HashID);
				if (!bw.ContainSavedObject(HashID))
				{
					bw.AddToSaveObject(HashID);
					Type.SerializeBin(bw);
				}
			}
			// Coord is written unconditionally and has no null marker in this format.
			Coord.SerializeBin(bw);
			bw.Write((int)Level);
			bw.Write((int)Visibility);
			bw.Write((long)ID);
			// A null list is written as -1; otherwise the count comes first, then one encoded
			// reference per element.
			if (AbItems == null)
				bw.Write((int)-1);
			else
			{
				bw.Write((int)AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					// Null elements are kept as -1 so that the element positions survive the round
					// trip.
					if (AbItems[i] == null)
						bw.Write((int)-1);
					else if (AbItems[i].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write((long)AbItems[i].Static_ObjectID);
					}
					else
					{
						int HashID = AbItems[i].HashID;
						bw.Write((int)HashID);
						if (!bw.ContainSavedObject(HashID))
						{
							bw.AddToSaveObject(HashID);
							AbItems[i].SerializeBin(bw);
						}
					}
				}
			}
			// Resource uses the same three-way encoding as Type.
			if (Resource == null)
				bw.Write((int)-1);
			else if (Resource.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write((long)Resource.Static_ObjectID);
			}
			else
			{
				int HashID = Resource.HashID;
				bw.Write((int)HashID);
				if (!bw.ContainSavedObject(HashID))
				{
					bw.AddToSaveObject(HashID);
					Resource.SerializeBin(bw);
				}
			}
		}

		/// <summary>
		/// Сохранить бинарный файл - безопасный
		/// </summary>
		/// <param name="fileName"></param>
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		/// <summary>
		/// Сохранить архивированый бинарный файл - безопасный
		/// </summary>
		/// <param name="fileName"></param>
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		/// <summary>
		/// Получить массив байт для хранения в файле - безопасный
		/// </summary>
		/// <returns></returns>
		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		/// <summary>
		/// Получить архив массива байт для хранения в файле - безопасный
		/// </summary>
		/// <returns></returns>
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Получить массив байт для хранения в файле - безопасный
		/// </summary>
		/// <returns></returns>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// The count of 7 must equal the number of field sections written below, because
			// DeserializeBinVersionSafe runs its field reader exactly that many times.
			bw.Write("Deposit");// ClassName
			bw.Write(7);	// Count Fields
			// VersionSafe save
			#region "Type"
			bw.Write(Utils.GetHash(6277298425549916490L, 7602695188719878047L));
			bw.Write(Utils.GetHash("Type", "clLocationType"));
			// The current position is written as a placeholder and patched once the field is done.
			// For example, if the placeholder sits at 40 and the value ends at 57, then 57 is
			// written at 40 and writing resumes at 57.
			int NextFieldPos = bw.Position;	// Запись смещения на следующую запись
			bw.Write(NextFieldPos);
			if (Type == null)
				bw.Write((int)-1);
			else if (Type.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write((long)Type.Static_ObjectID);
			}
			else
			{
				// Nested objects are written in their version-safe form here, unlike SerializeBin,
				// which keeps the whole tree readable by the version-safe readers.
				int HashID = Type.HashID;
				bw.Write((int)HashID);
				if (!bw.ContainSavedObject(HashID))
				{
					bw.AddToSaveObject(HashID);
					Type.SerializeBinVersionSafe(bw);
				}
			}
			// NF is the end of this field's bytes. Seeking back to patch the placeholder and then
			// returning to NF keeps the next section contiguous.
			int NF = bw.Position;
			bw.Position = NextFieldPos;
			bw.Write((int)NF); // Запись смещения на следующую запись
			bw.Position = NF;
			#endregion
			#region "Coord"
			bw.Write(Utils.GetHash(2530248133536439027L, 3394243165619188936L));
			bw.Write(Utils.GetHash("Coord", "HexCoord"));
			NextFieldPos = bw.Position;	// Запись смещения на следующую запись
			bw.Write(NextFieldPos);
			// The coordinate writes its own version-safe body between the offset and the patch.
			Coord.SerializeBinVersionSafe(bw);
			NF = bw.Position;
			bw.Position = NextFieldPos;
			bw.Write((int)NF); // Запись смещения на следующую запись
			bw.Position = NF;
			#endregion
			#region "Level"
			bw.Write(Utils.GetHash(1089151617942783956L, 1L));
			bw.Write(Utils.GetHash("Level", "int"));
			NextFieldPos = bw.Position;	// Запись смещения на следующую запись
			bw.Write(NextFieldPos);
			// Level is written as a plain int, which the "Level" reader reads back with ReadInt32.
			bw.Write((int)Level);
			NF = bw.Position;
			bw.Position = NextFieldPos;
			bw.Write((int)NF); // Запись смещения на следующую запись
			bw.Position = NF;
			#endregion
			#region "Visibility"
			bw.Write(Utils.GetHash(7718453645108727883L, 4882531350087627612L));
			bw.Write(Utils.GetHash("Visibility", "eVisibility"));
			NextFieldPos = bw.Position;	// Запись смещения на следующую запись
			bw.Write(NextFieldPos);
			// The enum is stored as its int value.
			bw.Write((int)Visibility);
			NF = bw.Position;
			bw.Position = NextFieldPos;
			bw.Write((int)NF); // Запись смещения на следующую запись
			bw.Position = NF;
			#endregion
			#region "ID"
			bw.Write(Utils.GetHash(3567536618255688389L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
			NextFieldPos = bw.Position;	// Запись смещения на следующую запись
			bw.Write(NextFieldPos);
			// ID is written as a long, eight bytes.
			bw.Write((long)ID);
			NF = bw.Position;
			bw.Position = NextFieldPos;
			bw.Write((int)NF); // Запись смещения на следующую запись
			bw.Position = NF;
			#endregion
			#region "AbItems"
			bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			NextFieldPos = bw.Position;	// Запись смещения на следующую запись
			bw.Write(NextFieldPos);
			if (AbItems == null)
				bw.Write((int)-1);
			else
			{
				// The list body has the same layout as in SerializeBin, apart from the
				// version-safe bodies of nested items.
				bw.Write((int)AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] == null)
						bw.Write((int)-1);
					else if (AbItems[i].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write((long)AbItems[i].Static_ObjectID);
					}
					else
					{
						int HashID = AbItems[i].HashID;
						bw.Write((int)HashID);
						if (!bw.ContainSavedObject(HashID))
						{
							bw.AddToSaveObject(HashID);
							AbItems[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			NF = bw.Position;
			bw.Position = NextFieldPos;
			bw.Write((int)NF); // Запись смещения на следующую запись
			bw.Position = NF;
			#endregion
			#region "Resource"
			// Resource is the last section. Its patched offset points to the end of this object's
			// data.
			bw.Write(Utils.GetHash(7718450190596015002L, 5062675334365572900L));
			bw.Write(Utils.GetHash("Resource", "clResource"));
			NextFieldPos = bw.Position;	// Запись смещения на следующую запись
			bw.Write(NextFieldPos);
			if (Resource == null)
				bw.Write((int)-1);
			else if (Resource.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write((long)Resource.Static_ObjectID);
			}
			else
			{
				int HashID = Resource.HashID;
				bw.Write((int)HashID);
				if (!bw.ContainSavedObject(HashID))
				{
					bw.AddToSaveObject(HashID);
					Resource.SerializeBinVersionSafe(bw);
				}
			}
			NF = bw.Position;
			bw.Position = NextFieldPos;
			bw.Write((int)NF); // Запись смещения на следующую запись
			bw.Position = NF;
			#endregion
		}

		/// <summary>
		/// A missing file is ignored without error, and the object keeps its current state.
		/// </summary>
		public override void DeserializeFromBinFile(String fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeFromBinFileZip(String fileName)
		{
			if (File.Exists(fileName))
			{
				// The file must hold compressed fixed-order data, as produced by
				// SerializeToBinFileZip.
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		public override void DeserializeBin(Byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				// Skips the leading class name written by SerializeBin.
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(Byte[] data)
		{
			Byte[] arr = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(arr, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reads the untagged fields in the writer's exact order, so adding, removing or reordering
		/// a field on either side breaks all existing data. The version-safe pair exists for that
		/// case.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int HashID = 0, cnt = 0;
			HashID = br.ReadInt32();
			if (HashID == -1)
				Type = null;
			else if (HashID == -2)
			{
				long StaticID = br.ReadInt64();
				if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
					Type = (clLocationType)ClassCreator.StaticObjects[StaticID];
				else
					Type = null;
			}
			else if (br.ContainReadObject(HashID))
				Type = (clLocationType)br.GetReadObject(HashID);
			else
			{
				// Nested bodies are read with DeserializeBin, matching the SerializeBin calls that
				// wrote them.
				Type = ClassCreator.Create(br.ReadString()) as clLocationType;
				if (Type != null)
				{
					br.AddToReadObject(HashID, Type);
					Type.DeserializeBin(br);
				}
			}
			// Coord is read through HexCoord's own fixed-order reader.
			Coord = HexCoord.DeserializeObject(br);
			Level = br.ReadInt32();
			Visibility = (eVisibility)br.ReadInt32();
			ID = br.ReadInt64();
			// As in the version-safe reader, -1 restores a null list and any other count builds a
			// new list of that many elements.
			cnt = br.ReadInt32();
			if (cnt == -1)
				AbItems = null;
			else
			{
				AbItems = new List<clAbilityItem>();
				for (int i = 0; i < cnt; i++)
				{
					HashID = br.ReadInt32();
					if (HashID == -1)
						AbItems.Add(null);
					else if (HashID == -2)
					{
						long StaticID = br.ReadInt64();
						if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
							AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[StaticID]);
						else
							AbItems.Add(null);
					}
					else if (br.ContainReadObject(HashID))
						AbItems.Add((clAbilityItem)br.GetReadObject(HashID));
					else
					{
						clAbilityItem v = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (v != null)
						{
							br.AddToReadObject(HashID, v);
							v.DeserializeBin(br);
						}
						AbItems.Add(v);
					}
				}
			}
			// Resource is the last field in the stream.
			HashID = br.ReadInt32();
			if (HashID == -1)
				Resource = null;
			else if (HashID == -2)
			{
				long StaticID = br.ReadInt64();
				if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
					Resource = (clResource)ClassCreator.StaticObjects[StaticID];
				else
					Resource = null;
			}
			else if (br.ContainReadObject(HashID))
				Resource = (clResource)br.GetReadObject(HashID);
			else
			{
				Resource = ClassCreator.Create(br.ReadString()) as clResource;
				if (Resource != null)
				{
					br.AddToReadObject(HashID, Resource);
					Resource.DeserializeBin(br);
				}
			}
		}
		/// <summary>
		/// Создание нового экземпляра класса по массиву байт
		/// </summary>
		/// <param name="data"></param>
		public static Deposit DeserializeObject(Byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		/// <summary>
		/// Создание нового экземпляра класса по массиву байт
		/// </summary>
		/// <param name="br"></param>
		public static Deposit DeserializeObject(GBufferReader br)
		{
			// Creating the object through the parameterless constructor raises OnObjectCreated
			// before the fields are filled.
			Deposit OBJ = new Deposit();
			OBJ.DeserializeBin(br);
			return OBJ;
		}

		/// <summary>
		/// Восстановить экземпляр класса из массива байт (безопасный)
		/// </summary>
		/// <param name="br"></param>
		/// <returns>Если ошибка, то false</returns>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			// Any exception stops reading, is logged through Error.AddError and turns the result
			// into false. Fields read before the failure keep their new values.
			bool Result = true;
			try
			{
				// The field count written by the writer. The fields may come in any order, because
				// each one names itself.
				int c = br.ReadInt32();
				for (int i = 0; i < c; i++)
					DeserializeFieldVersionSafe(br);
			}
			catch (Exception ex)
			{
				Result = false;
				Error.AddError(ex.Message);
			}
			return Result;
		}
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// The key strings and offset are always consumed first, so the reader sits at the
			// start of the field's value when a ReadField entry is called.
			string CNameHash = br.ReadString();		// Имя класса 
			string VNameHash = br.ReadString();		// Имя поля
			int NextFieldPos = br.ReadInt32();		// Смещение на следующее поле
			// The numeric-hash key is tried first. The name key is a fallback for data whose first
			// key does not match, for example after the two numbers change.
			if (ReadField.ContainsKey(CNameHash))
			{
				ReadField[CNameHash](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID Deposit." + VNameHash + " not found. Try load by hashName...");
				// Falling back still logs an error, even when the name key then succeeds.
				if (ReadField.ContainsKey(VNameHash))
				{
					ReadField[VNameHash](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName Deposit." + VNameHash + " not found. Goto next field.");
					// Only an unrecognised field is skipped by jumping to the stored offset. This
					// lets data that contains fields this class no longer knows still load.
					br.Position = NextFieldPos;			// Переход к следующей записи
				}
			}
		}

		/// <summary>
		/// Загрузить сохраненный массив байт - безопасный
		/// </summary>
		/// <param name="fileName"></param>
		public override void DeserializeFromBinFileVersionSafeZip(String fileName)
		{
			if (File.Exists(fileName))
			{
				// The file must hold compressed version-safe data, as produced by
				// SerializeToBinFileVersionSafeZip.
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		public override void DeserializeFromBinFileVersionSafe(String fileName)
		{
			if (File.Exists(fileName))
			{
				// Errors are logged by the version-safe reader, but its true/false result is not
				// passed back to the caller here.
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeBinVersionSafe(Byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				// Skips the class name written at the start of SerializeBinVersionSafe.
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(Byte[] data)
		{
			Byte[] arr = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(arr, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		/// <summary>
		/// Создание нового экземпляра класса по массиву байт - безопасный
		/// </summary>
		/// <param name="data"></param>
		public static Deposit DeserializeObjectVersionSafe(Byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		/// <summary>
		/// Создание нового экземпляра класса по массиву байт - безопасный
		/// </summary>
		/// <param name="br"></param>
		public static Deposit DeserializeObjectVersionSafe(GBufferReader br)
		{
			// The object is returned even if reading failed part way. Errors can only be seen
			// through the Error log.
			Deposit OBJ = new Deposit();
			OBJ.DeserializeBinVersionSafe(br);
			return OBJ;
		}

		/// <summary>
		/// Вычисление размера массива сериализации объекта и его объектов
		/// </summary>
		/// <param name="pc"></param>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			// Counts one progress step per FSItem that Save will write, using the same conditions:
			// one for the opening item, one per non-default scalar, a recursive count for each
			// first-seen object, and one for the closing item. The total then matches the steps
			// the saver reports.
			pc.MaxValue++;
			if (Type != null)
			{
				// A static reference is a single item in Save, so it counts as one step.
				if (Type.clLocationType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					// Hash codes seen are remembered in ObjSet, so an object shared by several
					// fields is counted in full only once and as a single reference item
					// afterwards.
					if (!pc.ObjSet.Contains(Type.GetHashCode()))
					{
						pc.ObjSet.Add(Type.GetHashCode());
						Type.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			Coord.CalcMaxSize(pc);
			// Default values are not written by Save, so they add no steps. For example, with
			// Level 0, Visibility Hidden and a non-zero ID, only ID adds a step.
			if (Level != 0)
				pc.IncMax(1);
			if (Visibility != eVisibility.Hidden)
				pc.IncMax(1);
			if (ID != 0)
				pc.IncMax(1);
			if (AbItems != null)
			{
				// These two steps count the list's opening item and its Count item; the step after
				// the loop counts its closing item.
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
						{
							if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								pc.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);
						}
					}
					else
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (Resource != null)
			{
				if (Resource.clResource_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Resource.GetHashCode()))
					{
						pc.ObjSet.Add(Resource.GetHashCode());
						Resource.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}

			// This final step counts the closing 'E' item written at the end of Save.
			pc.MaxValue++;
		}

		/// <summary>
		/// Сохранить сериализованный массив байт объекта в файл
		/// </summary>
		/// <param name="fileName"></param>
		public override void Save(String fileName, ProgressCalc prg = null)
		{
			// The progress maximum must be set before saving starts, because the saver advances
			// progress as items are written.
			if (prg != null)
				CalcMaxSize(prg);
			byte[] arr = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The root is written under the name "Deposit". Its hash is the object's hash code
				// cast to uint, the same form used for references to it.
				this.Save(fs, "Deposit", "171D7151B4057EFF", ((uint)this.GetHashCode()).ToString());
				arr = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, arr);
		}

		/// <summary>
		/// Сохранить в строковый файл
		/// </summary>
		/// <param name="fileName"></param>
		public override void SaveStr(String fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			// The same item stream, written straight to the named file instead of into a byte
			// array.
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
				this.Save(fs, "Deposit", "171D7151B4057EFF", ((uint)this.GetHashCode()).ToString());
		}

		/// <summary>
		/// Сохранить в строковый файл
		/// </summary>
		/// <param name="fs">Файл</param>
		/// <param name="objName">Имя объекта/поля</param>
		/// <param name="objID">ID класса/enum/struct/list объекта/поля</param>
		/// <param name="objHash">Hash объекта/поля присваивается для ссылок</param>
		/// <param name="key">KeyValue значение для списков</param>
		public override void Save(FileStringSaver fs, String objName, String objID, String objHash, String key = "")
		{
			// An empty objID writes a bare header with no type information. This is how list
			// elements are written, since Save passes "" for each AbItems entry.
			if (objID != "")
				fs.Write(new FSItem('O') { Name=objName, FieldType="Class", ClassID="171D7151B4057EFF", FieldID=objID, KeyValue=key, Hash=objHash});
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			// Type takes one of three forms: a 'P' item with a StaticID, a full nested object the
			// first time its hash code is seen, or a 'P' item holding only the hash for later
			// references. Load resolves the hash through its object table.
			if (Type != null)
			{
				if (Type.clLocationType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Type", ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "571D71A8D405894A", StaticID = Type.clLocationType_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(Type.GetHashCode()))
					{
						// The hash code is added before the nested Save call, so a reference back
						// to this object from inside its own body becomes a hash item instead of
						// recursing again.
						fs.ObjSet.Add(Type.GetHashCode());
						Type.Save(fs, "Type", "571D71A8D405894A", ((uint)Type.GetHashCode()).ToString());
					}
					else
						fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "571D71A8D405894A" });
				}
			}
			// Coord is always written as a nested object, whatever its value.
			Coord.Save(fs, "Coord", "231D3F458908DAF3", ((uint)Coord.GetHashCode()).ToString());
			// Fields at their default value are not written. Load then leaves such a field as it
			// is, instead of setting it.
			if (Level != 0)
				fs.Write(new FSItem('P') { Name = "Level", FieldType = "Int", FieldID = "0F1D71A03E0587D4", Value = Level.ToString() });
			if (Visibility != eVisibility.Hidden)
				fs.Write(new FSItem('P') { Name = "Visibility", FieldID = "6B1D74B23406504B", FieldType = "Enum", ClassID = "43C23C64E6AE735C", Value = Visibility.ToString() });
			if (ID != 0)
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
			if (AbItems != null)
			{
				// The list is framed by an 'O' item and an 'E' item that share FieldID, with the
				// element count written right after the opening item.
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							// Static elements are written with their StaticID only, without class
							// or field IDs.
							fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								fs.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
							}
							else
								fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
			}
			if (Resource != null)
			{
				if (Resource.clResource_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Resource", ClassID = "46423C64B5FDEF24", FieldType = "Class", FieldID = "6B1D718DE305839A", StaticID = Resource.clResource_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(Resource.GetHashCode()))
					{
						fs.ObjSet.Add(Resource.GetHashCode());
						Resource.Save(fs, "Resource", "6B1D718DE305839A", ((uint)Resource.GetHashCode()).ToString());
					}
					else
						fs.Write(new FSItem('P') { Name = "Resource", Hash = ((uint)Resource.GetHashCode()).ToString(), ClassID = "46423C64B5FDEF24", FieldType = "Class", FieldID = "6B1D718DE305839A" });
				}
			}

			// The closing item ends this object. Load stops at the first 'E' item that no field
			// handler consumes.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public override void Load(String fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				byte[] arr = System.IO.File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(arr, prg))
					this.Load(fs);
			}
		}

		public override void LoadStr(String fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
					this.Load(fs);
			}
		}

		public override void Load(FileStringLoader sr)
		{
			// Items are dispatched by FieldID. An 'E' item that reaches this level ends the
			// object, and any item with an unknown FieldID is passed over.
			while (!sr.EndFile)
			{
				FSItem fsi = sr.Read();
				if (fsi.Mode == 'E')
					break;
				switch (fsi.FieldID)
				{
					case "571D71A8D405894A": //Type
						{
							FSItem cur = fsi;
							// If the declared type is not the one expected, the loader skips
							// forward to this field's closing item.
							if (fsi.FieldType == "Class" && fsi.ClassID == "698232FE4B383F9F")
							{
								// An 'E' item carrying this field's own ID has no content, so the
								// loop moves on to the next item.
								if (cur.Mode == 'E' && cur.FieldID == "571D71A8D405894A")
									continue;
								long StaticID = 0;
								uint Hash = 0;
								clLocationType obj = null;
								// Resolution order: a known static ID first, then an object
								// already loaded under the same hash, and only then a new object.
								// A new object is created only when the item opens a nested block
								// ('O'); a 'P' item that cannot be resolved leaves Type null.
								if (!String.IsNullOrEmpty(cur.StaticID) && cur.StaticID != "0")
									Int64.TryParse(cur.StaticID, out StaticID);
								if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
									obj = (clLocationType)ClassCreator.StaticObjects[StaticID];
								else
								{
									if (!String.IsNullOrEmpty(cur.Hash) && cur.Hash != "0")
										UInt32.TryParse(cur.Hash, out Hash);
									if (Hash != 0 && sr.Exists(Hash))
										obj = (clLocationType)sr.Objects[Hash];
									else
									{
										if (cur.Mode != 'P')
										{
											obj = new clLocationType();
											// The new object is registered under its hash before
											// loading, so references to it inside its own body
											// resolve to this instance.
											if (Hash != 0)
												sr.Objects[Hash] = obj;
											obj.Load(sr);
										}
									}
								}
								Type = obj;
							}
							else
							{
								// Reads and discards items until this field's end marker or the
								// end of the file.
								if (cur.Mode != 'E' || (cur.Mode == 'E' && cur.FieldID != "571D71A8D405894A"))
									do cur = sr.Read(); while ((cur.Mode != 'E' || cur.FieldID != "571D71A8D405894A") && !sr.EndFile);
							}
						}
						break;
					case "231D3F458908DAF3": //Coord
						{
							FSItem cur = fsi;
							if (fsi.FieldType == "Class" && fsi.ClassID == "2F1AC62CF80774C8")
							{
								if (cur.Mode == 'E' && cur.FieldID == "231D3F458908DAF3")
									continue;
								// The HexCoord constructor reads the nested items that follow from
								// the loader.
								this.Coord = new HexCoord(sr);
							}
							else
							{
								if (cur.Mode != 'E' || (cur.Mode == 'E' && cur.FieldID != "231D3F458908DAF3"))
									do cur = sr.Read(); while ((cur.Mode != 'E' || cur.FieldID != "231D3F458908DAF3") && !sr.EndFile);
							}
						}
						break;
					case "0F1D71A03E0587D4": //Level
						{
							FSItem cur = fsi;
							if (fsi.FieldType == "Int")
							{
								if (cur.Mode == 'E' && cur.FieldID == "0F1D71A03E0587D4")
									continue;
								// Level is taken from the item's own value, so no nested items
								// follow it.
								this.Level = cur.AsInt();
							}
							else
							{
								if (cur.Mode != 'E' || (cur.Mode == 'E' && cur.FieldID != "0F1D71A03E0587D4"))
									do cur = sr.Read(); while ((cur.Mode != 'E' || cur.FieldID != "0F1D71A03E0587D4") && !sr.EndFile);
							}
						}
						break;
					case "6B1D74B23406504B": //Visibility
						{
							FSItem cur = fsi;
							if (fsi.FieldType == "Enum" && fsi.ClassID == "43C23C64E6AE735C")
							{
								if (cur.Mode == 'E' && cur.FieldID == "6B1D74B23406504B")
									continue;
								// An empty value gives Hidden. An unparseable one leaves the
								// enum's zero value instead, because Enum.TryParse overwrites val
								// with its default when it fails.
								eVisibility val = eVisibility.Hidden;
								if (!String.IsNullOrEmpty(cur.Value))
									Enum.TryParse<eVisibility>(cur.Value, out val);
								this.Visibility = val;
							}
							else
							{
								if (cur.Mode != 'E' || (cur.Mode == 'E' && cur.FieldID != "6B1D74B23406504B"))
									do cur = sr.Read(); while ((cur.Mode != 'E' || cur.FieldID != "6B1D74B23406504B") && !sr.EndFile);
							}
						}
						break;
					case "31826FA7165422C5": //ID
						{
							FSItem cur = fsi;
							if (fsi.FieldType == "Long")
							{
								if (cur.Mode == 'E' && cur.FieldID == "31826FA7165422C5")
									continue;
								// ID is taken from the item's own value as a long.
								this.ID = cur.AsLong();
							}
							else
							{
								if (cur.Mode != 'E' || (cur.Mode == 'E' && cur.FieldID != "31826FA7165422C5"))
									do cur = sr.Read(); while ((cur.Mode != 'E' || cur.FieldID != "31826FA7165422C5") && !sr.EndFile);
							}
						}
						break;
					case "1759FEC925AAF072": //AbItems
						{
							FSItem cur = fsi;
							if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "3B59FE6DC544EA69")
							{
								// The item right after the list header must be the Count item. A
								// value that cannot be parsed gives a count of 0.
								cur = sr.Read();
								int cnt;
								int.TryParse(cur.Value, out cnt);
								// The list is pre-filled with nulls so elements can be assigned by
								// index. Entries written as "null", and any cut short by an early
								// end marker, stay null.
								AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);
								for (int i = 0; i < cnt; i++)
								{
									cur = sr.Read();
									// An end marker inside the loop means fewer elements were
									// written than counted, so reading stops.
									if (cur.Mode == 'E' && cur.FieldID == "1759FEC925AAF072")
										break;
									long StaticID = 0;
									uint Hash = 0;
									clAbilityItem obj = null;
									if (!String.IsNullOrEmpty(cur.StaticID) && cur.StaticID != "0")
										Int64.TryParse(cur.StaticID, out StaticID);
									if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
										obj = (clAbilityItem)ClassCreator.StaticObjects[StaticID];
									else
									{
										if (!String.IsNullOrEmpty(cur.Hash) && cur.Hash != "0")
											UInt32.TryParse(cur.Hash, out Hash);
										if (Hash != 0 && sr.Exists(Hash))
											obj = (clAbilityItem)sr.Objects[Hash];
										else
										{
											if (cur.Mode != 'P')
											{
												obj = new clAbilityItem();
												if (Hash != 0)
													sr.Objects[Hash] = obj;
												obj.Load(sr);
											}
										}
									}
									AbItems[i] = obj;
								}
							}
							// After the elements, reads forward to the list's closing item unless
							// it was already consumed. For example, with two elements the next
							// item read is the 'E' for AbItems. The same skip also discards a list
							// whose header did not match.
							if (cur.Mode != 'E' || (cur.Mode == 'E' && cur.FieldID != "1759FEC925AAF072"))
								do cur = sr.Read(); while ((cur.Mode != 'E' || cur.FieldID != "1759FEC925AAF072") && !sr.EndFile);
						}
						break;
					case "6B1D718DE305839A": //Resource
						{
							FSItem cur = fsi;
							if (fsi.FieldType == "Class" && fsi.ClassID == "46423C64B5FDEF24")
							{
								if (cur.Mode == 'E' && cur.FieldID == "6B1D718DE305839A")
									continue;
								long StaticID = 0;
								uint Hash = 0;
								clResource obj = null;
								if (!String.IsNullOrEmpty(cur.StaticID) && cur.StaticID != "0")
									Int64.TryParse(cur.StaticID, out StaticID);
								if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
									obj = (clResource)ClassCreator.StaticObjects[StaticID];
								else
								{
									if (!String.IsNullOrEmpty(cur.Hash) && cur.Hash != "0")
										UInt32.TryParse(cur.Hash, out Hash);
									if (Hash != 0 && sr.Exists(Hash))
										obj = (clResource)sr.Objects[Hash];
									else
									{
										if (cur.Mode != 'P')
										{
											obj = new clResource();
											if (Hash != 0)
												sr.Objects[Hash] = obj;
											obj.Load(sr);
										}
									}
								}
								// Resource follows the same resolution order as Type: static ID,
								// then loaded hash, then a new nested object.
								Resource = obj;
							}
							else
							{
								if (cur.Mode != 'E' || (cur.Mode == 'E' && cur.FieldID != "6B1D718DE305839A"))
									do cur = sr.Read(); while ((cur.Mode != 'E' || cur.FieldID != "6B1D718DE305839A") && !sr.EndFile);
							}
						}
						break;
					default:
						break;
				}
			}
		}

		#region Mod

		/// <summary>
		/// Загрузить Мод файл
		/// </summary>
		/// <param name="data">Данные</param>
		public override void LoadMod(String data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				// Only the "Deposit" node under the root is applied, and only when it has fields.
				// The parsed tree is freed in every case, even when applying it throws.
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("Deposit");
					try
					{
						if (ri != null)
							if (ri.Fields != null && ri.Fields.Count > 0)
							{
								LoadMod(ri);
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
		/// Загрузить Мод файл
		/// </summary>
		/// <param name="sr">SimpleReader</param>
		public override void LoadMod(ReadItem sr)
		{
			// Changes only the fields named in the mod data; everything else keeps its current
			// value.
			if (sr == null)
				return;
			long cid;
			ReadItem ri, ri1;
			String s;

			if (sr.Exists("Type"))
			{
				ri = sr.ReadObject("Type");
				if (ri != null)
				{
					if (ri.Exists("ValueID"))
					{
						// A ValueID swaps the reference for a static object. If the ID is unknown,
						// the current Type stays in place.
						cid = ri.ReadInt64("ValueID");
						if (cid != 0 && ClassCreator.AllStaticObjects.ContainsKey(cid))
							Type = (clLocationType)ClassCreator.AllStaticObjects[cid];
					}
					else
					{
						// This needs Type to be non-null.
						Type.LoadMod(ri);
					}
				}
			}
			if (sr.Exists("Coord"))
			{
				// Coord is edited in place using the nested node's fields.
				Coord.LoadMod(sr.ReadObject("Coord"));
			}
			if (sr.Exists("Level"))
			{
				Level = sr.ReadInt32("Level");
			}
			if (sr.Exists("Visibility"))
			{
				// A Visibility entry that is empty turns into Hidden, as in the other readers.
				eVisibility val2 = eVisibility.Hidden;
				s = sr.ReadString("Visibility");
				if (!String.IsNullOrEmpty(s))
					Enum.TryParse<eVisibility>(s, out val2);
				Visibility = val2;
			}
			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}
			// Mod entries are matched to existing items by StaticObjectID. Entries without one, or
			// with 0, are ignored.
			ri1 = sr.ReadObject("AbItems");
			if (ri1 != null)
			{
				foreach (var v in ri1.Fields)
				{
					cid = 0;
					if (v.Value.Exists("StaticObjectID"))
						cid = v.Value.ReadInt64("StaticObjectID");

					if (cid != 0)
					{
						clAbilityItem OBJ = null;
						// Goes through AbItems without checking for null, so the list must be
						// non-null here.
						foreach (var obj in AbItems)
						{
							if (obj != null && obj.Static_ObjectID == cid)
							{
								OBJ = obj;
								break;
							}
						}
						// A matched item is patched in place; an unmatched one is appended as a
						// new item.
						if (OBJ != null)
						{
							OBJ.LoadMod(v.Value);
						}
						else
						{
							// Только на клиенте за добавление ответственность
							if (sr.Exists("AbItems"))
							{
								// The new item reads its fields from the mod before its static ID
								// is set.
								OBJ = new clAbilityItem();
								OBJ.LoadMod(v.Value);
								AbItems.Add(OBJ);
								if (v.Value.Exists("StaticObjectID"))
								{
									// The new item is registered under its ID in both
									// StaticObjects and AllStaticObjects, so later ValueID and
									// ObjectID lookups can find it.
									OBJ.clAbilityItem_ObjectID = v.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[OBJ.clAbilityItem_ObjectID] = OBJ;
									ClassCreator.AllStaticObjects[OBJ.clAbilityItem_ObjectID] = OBJ;
								}
							}
						}
					}
				}
			}
			if (sr.Exists("Resource"))
			{
				ri = sr.ReadObject("Resource");
				if (ri != null)
				{
					// A ValueID replaces the reference; without one, the current Resource is
					// edited in place.
					if (ri.Exists("ValueID"))
					{
						cid = ri.ReadInt64("ValueID");
						if (cid != 0 && ClassCreator.AllStaticObjects.ContainsKey(cid))
							Resource = (clResource)ClassCreator.AllStaticObjects[cid];
					}
					else
					{
						// This edits the existing Resource and needs Resource to be non-null.
						Resource.LoadMod(ri);
					}
				}
			}

		}
		/// <summary>
		/// Прединициализация Мод файла
		/// Создание только состава объектов (без этого инициализация с других объектов не выйдет)
		/// </summary>
		/// <param name="data">Данные</param>
		public override void InitMod(String data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					// Has the same wrapper structure as LoadMod(string), but applies the InitMod
					// pass instead.
					ReadItem ri = sr.RootObject.ReadObject("Deposit");
					try
					{
						if (ri != null)
							if (ri.Fields != null && ri.Fields.Count > 0)
							{
								InitMod(ri);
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
		/// Прединициализация Мод файла
		/// Создание только состава объектов (без этого инициализация с других объектов не выйдет)
		/// </summary>
		/// <param name="sr">SimpleReader</param>
		public override void InitMod(ReadItem sr)
		{
			// Only links references: Type and Resource by ValueID, plus InitMod forwarded to
			// AbItems already in the list. Unlike LoadMod, it creates no items and leaves scalar
			// fields untouched.
			if (sr == null)
				return;
			long cid;
			ReadItem ri, ri1;

			if (sr.Exists("Type"))
			{
				ri = sr.ReadObject("Type");
				if (ri != null)
				{
					if (ri.Exists("ValueID"))
					{
						cid = ri.ReadInt64("ValueID");
						if (cid != 0 && ClassCreator.AllStaticObjects.ContainsKey(cid))
							Type = (clLocationType)ClassCreator.AllStaticObjects[cid];
					}
				}
			}
			ri1 = sr.ReadObject("AbItems");
			if (ri1 != null)
			{
				foreach (var v in ri1.Fields)
				{
					cid = 0;
					if (v.Value.Exists("StaticObjectID"))
						cid = v.Value.ReadInt64("StaticObjectID");

					if (cid != 0)
					{
						clAbilityItem OBJ = null;
						// Walks AbItems without a null check, so the list must already exist when
						// the mod has AbItems entries.
						foreach (var obj in AbItems)
						{
							if (obj != null && obj.Static_ObjectID == cid)
							{
								OBJ = obj;
								break;
							}
						}
						if (OBJ != null)
						{
							OBJ.InitMod(v.Value);
						}
					}
				}
			}
			if (sr.Exists("Resource"))
			{
				ri = sr.ReadObject("Resource");
				if (ri != null)
				{
					if (ri.Exists("ValueID"))
					{
						cid = ri.ReadInt64("ValueID");
						if (cid != 0 && ClassCreator.AllStaticObjects.ContainsKey(cid))
							Resource = (clResource)ClassCreator.AllStaticObjects[cid];
					}
				}
			}

		}
		/// <summary>
		/// Сериализовать в строку
		/// </summary>
		/// <param name="tag_name"></param>
		/// <returns></returns>
		public override string Serialize(string tag_name)
		{
			// An empty tag name falls back to "Deposit", which is the default Deserialize also
			// uses.
			if (tag_name == "")
				tag_name = "Deposit";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);

				return sw.ToString();
			}
		}
		/// <summary>
		/// Сериализовать в строку
		/// </summary>
		/// <param name="sw"></param>
		/// <param name="tag_name"></param>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "Deposit";
			if (sw == null)
				sw = new GStringWriter();

			sw.WriteObject(tag_name);

			// The class ID written here is the value the static Deserialize compares before it
			// fills the object.
			sw.WriteField("ClassID", (Int64)1665612032923500287L);
			if(Type != null)
			{
				if (Type.clLocationType_ObjectID != 0)
				{
					sw.WriteField("Type.ObjectID", Type.clLocationType_ObjectID);
				}
				else
				{
					// The hash is written every time, but the body only the first time this writer
					// sees it. The hash code is recorded after the body is written.
					sw.WriteField("Type.Hash", Type.GetHashCode());
					if (!sw.ObjSet.Contains(Type.GetHashCode()))
					{
						Type.Serialize(sw, "Type");
						sw.ObjSet.Add(Type.GetHashCode());
					}
				}
			}
			Coord.Serialize(sw, "Coord");
			// Level and ID are always written. Visibility is written only when it is not Hidden,
			// because Deserialize treats a missing entry as Hidden.
			sw.WriteField("Level", Level);
			if (Visibility != eVisibility.Hidden)
				sw.WriteField("Visibility", Visibility.ToString());
			sw.WriteField("ID", ID);

			if (AbItems != null)
			{
				sw.WriteObject("AbItems");
				// The Count field sizes the list on reading. A null element writes no fields, so
				// its slot reads back as null.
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
			if (Resource != null)
			{
				if (Resource.clResource_ObjectID != 0)
				{
					sw.WriteField("Resource.ObjectID", Resource.clResource_ObjectID);
				}
				else
				{
					sw.WriteField("Resource.Hash", Resource.GetHashCode());
					if (!sw.ObjSet.Contains(Resource.GetHashCode()))
					{
						Resource.Serialize(sw, "Resource");
						sw.ObjSet.Add(Resource.GetHashCode());
					}
				}
			}

			// The end tag must match the tag_name the object was opened with.
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Десериализовать из строки
		/// </summary>
		/// <param name="data">Строка</param>
		/// <param name="tag_name">Имя объекта</param>
		/// <param name="isStatic">Признак - статический объект</param>
		/// <returns></returns>
		public static Deposit Deserialize(String data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "Deposit";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					// Returns null when the text has no root, no node under tag_name, or an empty
					// node. The tree is freed in every case.
					ReadItem ri = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (ri != null)
							if (ri.Fields != null && ri.Fields.Count > 0)
							{
								Deposit obj = new Deposit();
								long ClassID = ri.ReadInt64("ClassID");
								// If the class ID does not match, the new object is still
								// returned, but unfilled.
								if (ClassID == 1665612032923500287L)
									obj.Deserialize(ri, isStatic);
								return obj;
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
		/// Заполнить объект из ReadItem
		/// </summary>
		/// <param name="sr">ReadItem</param>
		/// <param name="isStatic"></param>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// The reference fields are reset first, so anything absent from the data ends up null,
			// or an empty AbItems list, rather than keeping old values.
			Type = null;
			Coord = new HexCoord();
			AbItems = new List<clAbilityItem>();
			Resource = null;
			if (sr != null)
			{
				int hash = 0;
				long objID = 0;
				ReadItem ri;
				// The static ID is read only when isStatic is set. If another object is already
				// registered under that ID in AllStaticObjects, the existing one is kept.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					Deposit_ObjectID = sr.ReadInt64("StaticObjectID");
					if (Deposit_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Deposit_ObjectID))
						ClassCreator.AllStaticObjects[Deposit_ObjectID] = this;
				}
				// An ObjectID takes precedence over an inline body or hash. An unknown ID leaves
				// Type null.
				if (sr.Exists("Type.ObjectID"))
				{
					objID = sr.ReadInt64("Type.ObjectID");
					if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
						Type = (clLocationType)ClassCreator.StaticObjects[objID];
				}
				else if (sr.Exists("Type") || sr.Exists("Type.Hash"))
				{
					// An object already read under the same hash is reused. Otherwise a new object
					// is filled from the nested "Type" node and registered under the hash only
					// after it has been filled.
					hash = sr.ReadInt32("Type.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						Type = (clLocationType)sr.StringReader.Objects[hash];
					}
					else
					{
						Type = new clLocationType();
						ri = sr.ReadObject("Type");
						Type.Deserialize(ri, isStatic);
						if (hash != 0)
							sr.StringReader.Objects[hash] = Type;
					}
				}
				if (sr.Exists("Coord"))
				{
					// Without a "Coord" node, the fresh default HexCoord set above is kept.
					Coord = new HexCoord(sr.ReadObject("Coord"));
				}
				// Level and ID are read whether or not they exist in the data, unlike the
				// reference fields.
				Level = sr.ReadInt32("Level");
				eVisibility val = eVisibility.Hidden;
				String s = sr.ReadString("Visibility");
				if (!String.IsNullOrEmpty(s))
					Enum.TryParse<eVisibility>(s, out val);
				Visibility = val;
				ID = sr.ReadInt64("ID");
				ri = sr.ReadObject("AbItems");
				if (ri != null)
				{
					// Count sizes the list with null slots. Each slot is then resolved by its
					// ObjectID, its hash or its nested body, and a slot with none of these stays
					// null.
					int cnt = ri.ReadInt32("Count");
					AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);
					for (int i=0; i<cnt; i++)
					{
						if (ri.Exists("AbItems[" + i + "].ObjectID"))
						{
							objID = ri.ReadInt64("AbItems[" + i + "].ObjectID");
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[objID];
						}
						else if ( ri.Exists("AbItems[" + i + "]") || ri.Exists("AbItems[" + i + "].Hash") )
						{
							hash = ri.ReadInt32("AbItems[" + i + "].Hash");
							if (hash != 0 && ri.StringReader.Exists(hash))
							{
								AbItems[i] = (clAbilityItem)ri.StringReader.Objects[hash];
							}
							else
							{
								AbItems[i] = new clAbilityItem();
								ReadItem br = ri.ReadObject("AbItems[" + i + "]");
								AbItems[i].Deserialize(br, isStatic);
								if (hash != 0)
									ri.StringReader.Objects[hash] = AbItems[i];
							}
						}
					}
				}
				// Resource is resolved the same way as Type: ObjectID first, then a hash or nested
				// "Resource" node.
				if (sr.Exists("Resource.ObjectID"))
				{
					objID = sr.ReadInt64("Resource.ObjectID");
					if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
						Resource = (clResource)ClassCreator.StaticObjects[objID];
				}
				else if (sr.Exists("Resource") || sr.Exists("Resource.Hash"))
				{
					hash = sr.ReadInt32("Resource.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						Resource = (clResource)sr.StringReader.Objects[hash];
					}
					else
					{
						Resource = new clResource();
						ReadItem br = sr.ReadObject("Resource");
						Resource.Deserialize(br, isStatic);
						if (hash != 0)
							sr.StringReader.Objects[hash] = Resource;
					}
				}
			}
		}
		#endregion

		#endregion
	}
}
