using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;

using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;

using System.Threading;

namespace LogicEngine
{
	/// <summary>
	/// Описание класса запись о знании и прогрессии этого знания.
	/// </summary>
	public class clBookKnowledge : ISerializeBin
	{
		/// <summary>
		/// Действие в котором можно проинициализировать параметры объекта после его создания.
		/// </summary>
		public static Action<clBookKnowledge> OnObjectCreated = null;

		public string EditorObjectName { get; set; }
		/// <summary>
		/// Идентификаторы объекта в речном хранилище.
		/// </summary>
		public long clBookKnowledge_ObjectID = 0;
		public long Static_ObjectID { get { return clBookKnowledge_ObjectID; } }

		static Dictionary<string, DReadclBookKnowledgeField> ReadField;

		private int hashID;

		private delegate void DReadclBookKnowledgeField(GBufferReader br, clBookKnowledge obj);

		static clBookKnowledge()
		{
			ReadField = new Dictionary<string, DReadclBookKnowledgeField>();
			DReadclBookKnowledgeField dRead;

			// Each field reader is registered under two keys, its hash id and its name pair. The
			// version-safe loader can then still find a field when only one of the two keys
			// matches. The byte order read here must mirror the matching block in
			// SerializeBinVersionSafe.
			ReadField[Utils.GetHash(3720308862835131247L, 5206769749451363097L)] = dRead = (GBufferReader br, clBookKnowledge obj) =>
			{
				// Reference marker: -1 means null and -2 means a static object id follows. Any
				// other value is the writer's object hash. The first time a hash appears, a class
				// name and full data follow; a repeat only refers to the object already read.
				int CheckID = 0;
				CheckID = br.ReadInt32();
				if (CheckID == -1) obj.Knowledge = null;
				else if (CheckID == -2)
				{
					long ObjID = br.ReadInt64();
					if (ObjID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjID))
						obj.Knowledge = (clKnowledgeType)ClassCreator.StaticObjects[ObjID];
					else obj.Knowledge = null;
				}
				else
				if (br.ContainReadObject(CheckID)) obj.Knowledge = (clKnowledgeType)br.GetReadObject(CheckID);
				else
				{
					obj.Knowledge = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
					if (obj.Knowledge != null)
					{
						// The object is registered before its own fields are read, so a nested
						// reference back to the same hash resolves to this instance instead of
						// creating a second copy.
						br.AddToReadObject(CheckID, obj.Knowledge);
						obj.Knowledge.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash("Knowledge", "clKnowledgeType")] = dRead;
			
			ReadField[Utils.GetHash(9196686048624018909L, 1L)] = dRead = (GBufferReader br, clBookKnowledge obj)=>
			{
				obj.Progress = br.ReadInt32();
			};
			ReadField[Utils.GetHash("Progress", "int")] = dRead;
		}
		
		public override int GetHashCode() { return HashID; }
		public int HashID
		{
			get
			{
				// The hash is assigned lazily if still zero. The exchange only makes the write
				// itself atomic, so two threads racing here can each observe a different new hash.
				if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}
		public clBookKnowledge PrototypeObject = null;

		/// <summary>
		/// Знание { Object=clKnowledgeType ID=33A131332006836F Type=Class Field=Knowledge }
		/// </summary>
		public clKnowledgeType Knowledge = null;

		/// <summary>
		/// Прогресс изучения знания { Object=int ID=7FA1313C2F0685DD Type=Int Field=Progress }
		/// </summary>
		public int Progress = 0;


		/// <summary>
		/// Конструктор класса запись о знании и прогрессии этого знания.
		/// </summary>
		public clBookKnowledge()
		{
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null) OnObjectCreated(this);
		}

		/// <summary>
		/// Формирует список всех полей при обходе наследников.
		/// </summary>
		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}

		/// <summary>
		/// Формирует список всех абилок полей при обходе наследников.
		/// </summary>
		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}

		/// <summary>
		/// Деструктор класса.
		/// </summary>
		~clBookKnowledge()
		{
		}

		/// <summary>
		/// Копирует данные из переданного объекта clBookKnowledge.
		/// </summary>
		public void CopyFrom(clBookKnowledge obj)
		{
			if (obj == null) return;
			// Copies the reference only, so both records then share the same Knowledge instance.
			Knowledge = obj.Knowledge;
			Progress = obj.Progress;
		}

		/// <summary>
		/// Конструктор запись о знании и прогрессии этого знания копии константного объекта копируются ссылки.
		/// </summary>
		public clBookKnowledge(clBookKnowledge obj)
		{
			if (obj == null) return;
			// Static shared objects are copied by reference. All other objects get a new copy, so
			// the clone does not share mutable state with the source.
			if (obj.Knowledge != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.Knowledge.Static_ObjectID))
				{	Knowledge = obj.Knowledge;}
				else
				{Knowledge = new clKnowledgeType(obj.Knowledge);}
			}
			else Knowledge = null;
			Progress = obj.Progress;
		}

		/// <summary>
		/// Очищает данные объекта.
		/// </summary>
		public void Clear()
		{
			// Clears the referenced object in place instead of dropping the reference. Any other
			// record sharing that Knowledge sees the change.
			if (Knowledge != null) Knowledge.Clear();
			Progress = 0;
		}

		/// <summary>
		/// Клонирует данные в новый объект clBookKnowledge.
		/// </summary>
		public clBookKnowledge Clone()
		{
			return new clBookKnowledge(this);
		}

		/// <summary>
		/// Python syntax:
		/// LogicEngine.clBookKnowledge().SerializeToBinFile(fileName)
		///	# НЕ ИСПОЛЬЗУЙТЕ ЭТОТ МЕТОД ПЕРЕД ВЕРСИОННЫМИ ИЗМЕНЕНИЯМИ
		/// </summary>
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		/// <summary>
		/// Python syntax:
		/// LogicEngine.clBookKnowledge().SerializeToBinFileZip(fileName)
		///	# НЕ ИСПОЛЬЗУЙТЕ ЭТОТ МЕТОД ПЕРЕД ВЕРСИОННЫМИ ИЗМЕНЕНИЯМИ
		/// </summary>
		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// Python syntax:
		/// data_out = LogicEngine.clBookKnowledge().SerializeBin()
		///	# НЕ ИСПОЛЬЗУЙТЕ ЭТОТ МЕТОД ПЕРЕД ВЕРСИОННЫМИ ИЗМЕНЕНИЯМИ
		/// </summary>
		public byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		/// <summary>
		/// Python syntax:
		/// data_out = LogicEngine.clBookKnowledge().SerializeBinZip()
		///	# НЕ ИСПОЛЬЗУЙТЕ ЭТОТ МЕТОД ПЕРЕД ВЕРСИОННЫМИ ИЗМЕНЕНИЯМИ
		/// </summary>
		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Python syntax:
		/// value = LogicEngine.clBookKnowledge()
		/// value.SerializeBin(bw)
		///	Сериализует данные объекта в речное хранилище.
		///	# НЕ ИСПОЛЬЗУЙТЕ ЭТОТ МЕТОД ПЕРЕД ВЕРСИОННЫМИ ИЗМЕНЕНИЯМИ
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clBookKnowledge");
			// The plain binary layout has no field tags or sizes, so the reader must use this
			// exact field order. Adding, removing or reordering fields breaks existing data.
			if (Knowledge == null) bw.Write(-1);
			else
			if (Knowledge.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Knowledge.Static_ObjectID);
			}
			else
			{
				// A shared non-static object is written in full only once per writer. Later
				// references write only its hash, and the reader maps that hash back to the first
				// instance.
				int ObjHash = Knowledge.HashID;
				bw.Write(ObjHash);
				if (!bw.ContainSavedObject(ObjHash))
				{
					bw.AddToSaveObject(ObjHash);
					Knowledge.SerializeBin(bw);
				}
			}
			bw.Write(Progress);
		}

		/// <summary>
		/// Python syntax:
		/// LogicEngine.clBookKnowledge().SerializeToBinFileVersionSafe(fileName)
		///	# ИСПОЛЬЗУЙЕ ЭТОТ МЕТОД ПЕРЕД ВЕРСИОННЫМИ ИЗМЕНЕНИЯМИ
		/// </summary>
		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		/// <summary>
		/// Python syntax:
		/// LogicEngine.clBookKnowledge().SerializeToBinFileVersionSafeZip(fileName)
		///	# ИСПОЛЬЗУЙЕ ЭТОТ МЕТОД ПЕРЕД ВЕРСИОННЫМИ ИЗМЕНЕНИЯМИ
		/// </summary>
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		/// <summary>
		/// Python syntax:
		/// data_out = LogicEngine.clBookKnowledge().SerializeBinVersionSafe()
		///	# ИСПОЛЬЗУЙЕ ЭТОТ МЕТОД ПЕРЕД ВЕРСИОННЫМИ ИЗМЕНЕНИЯМИ
		/// </summary>
		public byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		/// <summary>
		/// Python syntax:
		/// data_out = LogicEngine.clBookKnowledge().SerializeBinVersionSafeZip()
		///	# ИСПОЛЬЗУЙЕ ЭТОТ МЕТОД ПЕРЕД ВЕРСИОННЫМИ ИЗМЕНЕНИЯМИ
		/// </summary>
		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Сериализует данные объекта в речное хранилище.
		///	# ИСПОЛЬЗУЙЕ ЭТОТ МЕТОД ПЕРЕД ВЕРСИОННЫМИ ИЗМЕНЕНИЯМИ
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			int BufferSize;
			int curPos;

			bw.Write("clBookKnowledge");
			// This count must match the number of fields written below. The reader loops exactly
			// this many times, so a mismatch shifts every field after it.
			bw.Write(2); // Количество полей в классе.
			bw.Write(Utils.GetHash(3720308862835131247L, 5206769749451363097L));
			bw.Write(Utils.GetHash("Knowledge", "clKnowledgeType"));
			// The int written next is a placeholder. Once the value is written, it is overwritten
			// with the absolute end position of the value. The reader uses that position to skip
			// fields it does not know, so the slot must stay exactly four bytes and must come
			// before the value.
			curPos = bw.Position;
			bw.Write(curPos); // Резервирование места для записи информации о размере записанного параметра value.
			if (Knowledge == null) bw.Write(-1);
			else
			if (Knowledge.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Knowledge.Static_ObjectID);
			}
			else
			{
				int ObjHash = Knowledge.HashID;
				bw.Write(ObjHash);
				if (!bw.ContainSavedObject(ObjHash))
				{
					bw.AddToSaveObject(ObjHash);
					Knowledge.SerializeBinVersionSafe(bw);
				}
			}
			BufferSize = bw.Position;
			bw.Position = curPos; // Перейти чтобы записать размер записанных данных.
			bw.Write(BufferSize);
			// Restores the writer to the end of the written data, so the next field is appended
			// after this value rather than over it.
			bw.Position = BufferSize;
			bw.Write(Utils.GetHash(9196686048624018909L, 1L));
			bw.Write(Utils.GetHash("Progress", "int"));
			curPos = bw.Position;
			bw.Write(curPos); // Резервирование места для записи информации о размере записанного параметра value.
			bw.Write(Progress);
			BufferSize = bw.Position;
			bw.Position = curPos; // Перейти чтобы записать размер записанных данных.
			bw.Write(BufferSize);
			bw.Position = BufferSize;
		}

		/// <summary>
		/// Десериализует данные объекта из файла.
		/// </summary>
		public void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// Десериализует данные объекта из архива.
		/// </summary>
		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Десериализует данные объекта из байтового потока.
		/// </summary>
		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Десериализует данные объекта из архива байтового потока.
		/// </summary>
		public void DeserializeBinZip(byte[] data)
		{
			byte[] buffer = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(buffer))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Десериализует данные объекта из бинарного потока.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			// Mirrors SerializeBin field for field. The type-name string written at its start is
			// not read here, so the caller must already have consumed it.
			int CheckID = 0;
			CheckID = br.ReadInt32();
			if (CheckID == -1) Knowledge = null;
			else if (CheckID == -2)
			{
				long ObjID = br.ReadInt64();
				if (ObjID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjID))
					Knowledge = (clKnowledgeType)ClassCreator.StaticObjects[ObjID];
				else Knowledge = null;
			}
			else
			if (br.ContainReadObject(CheckID)) Knowledge = (clKnowledgeType)br.GetReadObject(CheckID);
			else
			{
				Knowledge = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
				if (Knowledge != null)
				{
					br.AddToReadObject(CheckID, Knowledge);
					Knowledge.DeserializeBin(br);
				}
			}
			Progress = br.ReadInt32();
		}
		
		/// <summary>
		/// Создает и возвращает новый объект clBookKnowledge прочитав его данные из массива байтов.
		/// </summary>
		public static clBookKnowledge DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		/// <summary>
		/// Создает и возвращает новый объект clBookKnowledge прочитав его данные из бинарного потока.
		/// </summary>
		public static clBookKnowledge DeserializeObject(GBufferReader br)
		{
			clBookKnowledge tmp = new clBookKnowledge();
			tmp.DeserializeBin(br);
			return tmp;
		}

		/// <summary>
		/// Десериализует данные объекта из бинарного потока.
		///	# ИСПОЛЬЗУЙЕ ЭТОТ МЕТОД ПЕРЕД ВЕРСИОННЫМИ ИЗМЕНЕНИЯМИ
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			// Returns false and logs the error if any field fails. Fields read before the failure
			// stay applied, so the object may be left partly loaded.
			bool Result = true;
			try
			{
				int FieldsCount = br.ReadInt32();
				for (int i = 0; i < FieldsCount; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				Result = false;
				Error.AddError(ex.Message, "");
			}
			return Result;
		}
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string HID = br.ReadString();
			string HName = br.ReadString();
			int CurPos = br.ReadInt32();
			if (ReadField.ContainsKey(HID)) ReadField[HID](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clBookKnowledge." + HName + " not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(HName)) ReadField[HName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clBookKnowledge." + HName + " not found. Goto next field.", "");
					br.Position = CurPos;
				}
			}
		}

		/// <summary>
		/// Python syntax:
		/// LogicEngine.clBookKnowledge().DeserializeFromBinFileVersionSafeZip(fileName)
		/// Десериализует данные объекта из архива файла.
		///	# ИСПОЛЬЗУЙЕ ЭТОТ МЕТОД ПЕРЕД ВЕРСИОННЫМИ ИЗМЕНЕНИЯМИ
		/// </summary>
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Python syntax:
		/// LogicEngine.clBookKnowledge().DeserializeFromBinFileVersionSafe(fileName)
		/// Десериализует данные объекта из файла.
		///	# ИСПОЛЬЗУЙЕ ЭТОТ МЕТОД ПЕРЕД ВЕРСИОННЫМИ ИЗМЕНЕНИЯМИ
		/// </summary>
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// Python syntax:
		/// LogicEngine.clBookKnowledge().DeserializeBinVersionSafe(data)
		/// Десериализует данные объекта из байтового потока.
		///	# ИСПОЛЬЗУЙЕ ЭТОТ МЕТОД ПЕРЕД ВЕРСИОННЫМИ ИЗМЕНЕНИЯМИ
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Python syntax:
		/// LogicEngine.clBookKnowledge().DeserializeBinVersionSafeZip(data)
		/// Десериализует данные объекта из архива байтового потока.
		///	# ИСПОЛЬЗУЙЕ ЭТОТ МЕТОД ПЕРЕД ВЕРСИОННЫМИ ИЗМЕНЕНИЯМИ
		/// </summary>
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			byte[] buffer = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(buffer))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Python syntax:
		/// data_out = LogicEngine.clBookKnowledge().DeserializeObjectVersionSafe(data)
		/// Создает и возвращает новый объект clBookKnowledge прочитав его данные из массива байтов.
		///	# ИСПОЛЬЗУЙЕ ЭТОТ МЕТОД ПЕРЕД ВЕРСИОННЫМИ ИЗМЕНЕНИЯМИ
		/// </summary>
		public static clBookKnowledge DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		/// <summary>
		/// Python syntax:
		/// value_out = LogicEngine.clBookKnowledge().DeserializeObjectVersionSafe(buffer)
		/// Создает и возвращает новый объект clBookKnowledge прочитав его данные из бинарного потока.
		///	# ИСПОЛЬЗУЙЕ ЭТОТ МЕТОД ПЕРЕД ВЕРСИОННЫМИ ИЗМЕНЕНИЯМИ
		/// </summary>
		public static clBookKnowledge DeserializeObjectVersionSafe(GBufferReader br)
		{
			clBookKnowledge tmp = new clBookKnowledge();
			tmp.DeserializeBinVersionSafe(br);
			return tmp;
		}

		/// <summary>
		/// Python syntax:
		/// value.CalcMaxSize(prg)
		/// Расчитывает сколько элементов надо сохранить.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			// One step is counted for the object's own header and one for its closing tag. This
			// matches the start and end items written by Save.
			pc.MaxValue++;
			if (Knowledge != null)
			{
				if (Knowledge.clKnowledgeType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					// An object already counted is only counted as a reference. This matches how
					// Save writes each non-static object in full only once.
					if (!pc.ObjSet.Contains(Knowledge.GetHashCode()))
					{
						pc.ObjSet.Add(Knowledge.GetHashCode());
						Knowledge.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (Progress != 0)
				pc.IncMax(1);
			pc.MaxValue++;
		}

		/// <summary>
		/// Python syntax:
		/// value.Save(fileName, prg)
		/// Сохраняет объект в файл в бинарном контейнере.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);

			byte[] result = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "clBookKnowledge", "03A1312C69068121", ((uint)GetHashCode()).ToString());
				result = fs.ToArray();
			}
			File.WriteAllBytes(fileName, result);
		}

		/// <summary>
		/// Python syntax:
		/// value.SaveStr(fileName, prg)
		/// Сохраняет объект в файл в текстовом виде.
		/// </summary>
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);

			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clBookKnowledge", "03A1312C69068121", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Python syntax:
		/// value.Save(fs, objName, objID, objHash)
		/// Сохраняет объект в поток.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "03A1312C69068121", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (Knowledge != null)
			{
				if (Knowledge.clKnowledgeType_ObjectID != 0)
				{ // Запись ссылки на статический объект.
					fs.Write(new FSItem('P') { Name = "Knowledge", ClassID = "484229801F4C5319", FieldType = "Class", FieldID = "33A131332006836F", StaticID = Knowledge.clKnowledgeType_ObjectID.ToString() });
				} 
				else
				{
					if (!fs.ObjSet.Contains(Knowledge.GetHashCode()))
					{ // Полная запись объекта.
						fs.ObjSet.Add(Knowledge.GetHashCode());
						Knowledge.Save(fs, "Knowledge", "33A131332006836F", ((uint)Knowledge.GetHashCode()).ToString());
					}
					else // Запись ссылки.
					fs.Write(new FSItem('P') { Name = "Knowledge", Hash = ((uint)Knowledge.GetHashCode()).ToString(), ClassID = "484229801F4C5319", FieldType = "Class", FieldID = "33A131332006836F" });
				}
			}
			// A zero Progress is not written. On load a missing entry leaves Progress unchanged,
			// so loading into a used object keeps its old value.
			if (Progress != 0) fs.Write(new FSItem('P') { Name = "Progress", FieldType = "Int", FieldID = "7FA1313C2F0685DD", Value = Progress.ToString() });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		/// <summary>
		/// Python syntax:
		/// value.Load(fileName, prg)
		/// Загружает объект из файла.
		/// </summary>
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{ // Файл существует.
				byte[] buf = File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(buf, prg))
				{
					Load(fs);
				}
			}
		}

		/// <summary>
		/// Python syntax:
		/// value.LoadStr(fileName, prg)
		/// Загружает объект из файла.
		/// </summary>
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{ // Файл существует.
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}

		/// <summary>
		/// Python syntax:
		/// value.Load(fs)
		/// Загружает объект из потока.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				// An 'E' item ends this object, which stops reading at the closing tag of the
				// enclosing object. Unknown field ids fall through and are ignored.
				if (item.Mode == 'E') return;
				switch(item.FieldID)
				{
					case "33A131332006836F": // clBookKnowledge.Knowledge
						FSItem fs_Knowledge = item;
						if (item.FieldType == "Class" && item.ClassID == "484229801F4C5319")
						{
							#region clBookKnowledge.Knowledge // Запись объекта.
							// Пропускается объект если запись закрывающий таг.
							if (item.Mode == 'E' && item.FieldID == "33A131332006836F")
							{
								break;
							}
							long ObjID = 0;
							uint FieldHash = 0;
							clKnowledgeType newObject = null;
							// A static id takes precedence over the hash. An id that is unknown or
							// fails to parse falls back to lookup by hash.
							if (!string.IsNullOrEmpty(fs_Knowledge.StaticID) && fs_Knowledge.StaticID != "0") long.TryParse(fs_Knowledge.StaticID, out ObjID);
							if (ObjID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjID))
								newObject = (clKnowledgeType)ClassCreator.StaticObjects[ObjID];
							else
							{
								if (!string.IsNullOrEmpty(fs_Knowledge.Hash) && fs_Knowledge.Hash != "0") uint.TryParse(fs_Knowledge.Hash, out FieldHash);
								if (FieldHash != 0 && sr.Exists(FieldHash))
									newObject = (clKnowledgeType)sr.Objects[FieldHash];
								else
								{
									// A 'P' item whose hash is not yet known leaves Knowledge
									// null. Only an object description creates a new instance.
									if (fs_Knowledge.Mode != 'P') // Это не ссылка на объект, а его описание.
									{
										newObject = new clKnowledgeType();
										// The new object is registered before it is loaded, so
										// later references to the same hash inside the stream
										// resolve to it.
										if (FieldHash != 0) sr.Objects[FieldHash] = newObject;
										newObject.Load(sr);
									}
								}
							}
							Knowledge = newObject;
							#endregion
						}
						else
						{ // Найти и загрузить не раскрытые поля.
							// When the type or class does not match, items are skipped until this
							// field's closing tag or the end of the file.
							if (fs_Knowledge.Mode != 'E' || (fs_Knowledge.Mode == 'E' && fs_Knowledge.FieldID != "33A131332006836F"))
							{
								do
								{
									fs_Knowledge = sr.Read();
								} // Найти и загрузить не раскрытые поля.
								while ((fs_Knowledge.Mode != 'E' || fs_Knowledge.FieldID != "33A131332006836F") && !sr.EndFile);
							}
						}
						break;
					case "7FA1313C2F0685DD": // clBookKnowledge.Progress
						FSItem fs_Progress = item;
						if (item.FieldType == "Int")
						{
							#region clBookKnowledge.Progress
							// Пропускается поле если запись закрывающий таг.
							if (fs_Progress.Mode == 'E' && fs_Progress.FieldID == "7FA1313C2F0685DD")
							{
								break;
							}
							Progress = fs_Progress.AsInt();
							#endregion
						}
						else
						{ // Найти и загрузить не раскрытые поля.
							if (fs_Progress.Mode != 'E' || (fs_Progress.Mode == 'E' && fs_Progress.FieldID != "7FA1313C2F0685DD"))
							{
								do
								{
									fs_Progress = sr.Read();
								} // Найти и загрузить не раскрытые поля.
								while ((fs_Progress.Mode != 'E' || fs_Progress.FieldID != "7FA1313C2F0685DD") && !sr.EndFile);
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// Python syntax:
		/// value.LoadMod(data)
		/// Загружает объект из строки в которой задан формат загрузки мода.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("clBookKnowledge");
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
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
		/// Python syntax:
		/// value.LoadMod(sr)
		/// Загружает объект из потока в котором задан формат загрузки мода.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			// ----------
			int ObjHash = 0;
			long ObjID = 0;
			ReadItem Field = null;
			#region BookKnowledge.Knowledge // Запись объекта.
			if (sr.Exists("Knowledge"))
			{
				Field = sr.ReadObject("Knowledge");
				if (Field != null)
				{
					if (Field.Exists("ValueID"))
					{
						ObjID = Field.ReadInt64("ValueID");
						// An unknown or zero ValueID leaves Knowledge unchanged.
						if (ObjID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjID))
						Knowledge = (clKnowledgeType)ClassCreator.AllStaticObjects[ObjID];
					}
					else
					{
					// This requires Knowledge to be non-null already.
					Knowledge.LoadMod(Field);
				}
				}
			}
			#endregion
			#region clBookKnowledge.Progress
			if (sr.Exists("Progress"))
			{
				Progress = sr.ReadInt32("Progress");
			}
			#endregion
			// ----------
		}

		/// <summary>
		/// Python syntax:
		/// value.InitMod(data)
		/// Инициализирует ссылки в объекте из строки, в которой задан формат мода.
		/// </summary>
		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("clBookKnowledge");
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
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
		/// Python syntax:
		/// value.InitMod(sr)
		/// Инициализирует ссылки в объекте из потока, в котором задан формат мода.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			// Only resolves static references; Progress and nested data are left untouched.
			if (sr == null) return;
			// ----------
			int ObjHash = 0;
			long ObjID = 0;
			ReadItem Field = null;
			#region BookKnowledge.Knowledge // Запись объекта.
			if (sr.Exists("Knowledge"))
			{
				Field = sr.ReadObject("Knowledge");
				if (Field != null)
				{
					if (Field.Exists("ValueID"))
					{
						ObjID = Field.ReadInt64("ValueID");
						if (ObjID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjID))
						Knowledge = (clKnowledgeType)ClassCreator.AllStaticObjects[ObjID];
					}
				}
			}
			#endregion
			// ----------
		}

		/// <summary>
		/// Python syntax:
		/// data_out = value.Serialize(tag_name)
		/// Сериализует объект в строку.
		/// </summary>
		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "clBookKnowledge";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Python syntax:
		/// value.Serialize(sw, tag_name)
		/// Сериализует объект в поток текстовый.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clBookKnowledge";
			if (sw == null) sw = new GStringWriter();
			// ----------
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 261544320174555425);
			if (Knowledge != null)
			{
				if (Knowledge.clKnowledgeType_ObjectID != 0)
				{
					sw.WriteField("Knowledge.ObjectID", Knowledge.clKnowledgeType_ObjectID);
				}
				else
				{
					// The hash is written before the full object, and the object only once per
					// writer. A reader meeting this hash again reuses the object it read first.
					sw.WriteField("Knowledge.Hash", Knowledge.GetHashCode());
					if (!sw.ObjSet.Contains(Knowledge.GetHashCode()))
					{
						Knowledge.Serialize(sw, "Knowledge");
						sw.ObjSet.Add(Knowledge.GetHashCode());
					}
				}
			}
			sw.WriteField("Progress", Progress);
			sw.WriteEndObject(tag_name);
			// ----------
		}

		/// <summary>
		/// Python syntax:
		/// value.Deserialize(data, tag_name, isStatic)
		/// Десериализует объект из строки с заполнением полей.
		/// </summary>
		public static clBookKnowledge Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "clBookKnowledge";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
						{
							clBookKnowledge value = new clBookKnowledge();
							long ClassID = ri.ReadInt64("ClassID");
							// When the class id does not match, the fields are not read, but a
							// default object is still returned rather than null.
							if (ClassID == 261544320174555425)
							value.Deserialize(ri, isStatic);
							return value;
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
		/// Python syntax:
		/// value.Deserialize(sr, isStatic)
		/// Загружает объект из потока с заполнением полей.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// Knowledge is reset first, so a missing field or an unresolved static id leaves it
			// null instead of keeping its old value.
			Knowledge = null;
			// ----------
			if (sr != null)
			{
				int ObjHash = 0;
				long ObjID = 0;
				// The static id is only taken when isStatic is set, and the first object
				// registered under an id is kept.
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					clBookKnowledge_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clBookKnowledge_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clBookKnowledge_ObjectID))
						ClassCreator.AllStaticObjects[clBookKnowledge_ObjectID] = this;
				}
				#region clBookKnowledge.Knowledge // Запись объекта.
				if (sr.Exists("Knowledge.ObjectID"))
				{
					ObjID = sr.ReadInt64("Knowledge.ObjectID");
					if (ObjID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjID))
						Knowledge = (clKnowledgeType)ClassCreator.StaticObjects[ObjID];
				}
				else if (sr.Exists("Knowledge") || sr.Exists("Knowledge.Hash"))
				{
					// When only the nested object was written without a hash, the hash reads as
					// zero. A new object is then built and not registered for sharing.
					ObjHash = sr.ReadInt32("Knowledge.Hash");
					if (ObjHash != 0 && sr.StringReader.Exists(ObjHash))
					{
						Knowledge = (clKnowledgeType)sr.StringReader.Objects[ObjHash];
					}
					else
					{
						Knowledge = new clKnowledgeType();
						ReadItem Knowledge_ri = sr.ReadObject("Knowledge");
						Knowledge.Deserialize(Knowledge_ri, isStatic);
						if (ObjHash != 0) sr.StringReader.Objects[ObjHash] = Knowledge;
					}
				}
				#endregion
				#region clBookKnowledge.Progress
				// Read unconditionally, so the reader's behaviour for a missing entry decides the
				// value.
				Progress = sr.ReadInt32("Progress");
				#endregion
			}
			// ----------
		}
	}
}
