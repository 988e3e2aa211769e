using System.Collections.Generic;
using System.Security;

namespace LogicEngine
{
	/**
		\~english <summary>ITagInfo</summary>
		\~russian <summary>Интерфейс информации об установке ключей тегов</summary>
	*/
	public interface ITagInfo
	{
		long ID { get; set; }
		
		string TagText { get; set; } 
	}
	
	/// <summary>
	/// Root of every logic object. Each virtual member below is a do-nothing default, so a subclass
	/// that does not override a format simply writes nothing and reads nothing in that format.
	/// </summary>
	public abstract class BaseObject
	{
		/**
			\~english <summary>Reference to overrided property</summary>
			\~russian <summary>Ссылка на перегруженное свойство</summary>
		*/
		public abstract long Static_ObjectID { get; }
		
		public virtual string EditorObjectName { get; set; } 
		
		public virtual string ObjectName
		{
			get
			{
				// An empty editor name falls back to the static object id in hex. A null name is
				// not equal to "", so it is returned as null rather than falling back.
				if (EditorObjectName != "")
					return EditorObjectName;
				
				// Example: a static id of 255 gives the name "FF".
				return Static_ObjectID.ToString("X");
			}
		}
		
		/// <summary>
		/// By default only the object itself is collected. Subclasses that want their children
		/// listed must override this.
		/// </summary>
		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
			list.Add(this);
		}
		
		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			list.Add(this);
		}
		
		public virtual void Clear() { }
		
		/**
			\~english <summary>Serialize object to the byte[] data</summary>
			\~russian <summary>Сохранить бинарный класс в массив данных</summary>
		*/
		public virtual byte[] SerializeBin() { return new byte[] { }; }
		
		/**
			\~english <summary>Serialize object to the byte[] data</summary>
			\~russian <summary>Сохранить бинарный класс в массив данных</summary>
		*/
		public virtual byte[] SerializeBinZip() { return new byte[] { }; }
		
		/**
			\~english <summary>Save binary object to the file</summary>
			\~russian <summary>Записать объект в бинарный файл</summary>
		*/
		public virtual void SerializeToBinFile(string binaryFileName) { }
		
		/**
			\~english <summary>Save binary object to the compressed file</summary>
			\~russian <summary>Записать объект в бинарный файл в сжатом виде</summary>
		*/
		public virtual void SerializeToBinFileZip(string binaryFileName) { }
		
		/**
			\~english <summary>Load binary object from the file</summary>
			\~russian <summary>Загрузить бинарный класс из файла</summary>
		*/
		public virtual void DeserializeFromBinFile(string binaryFileName) { }
		
		/**
			\~english <summary>Load binary object from the compressd file</summary>
			\~russian <summary>Загрузить бинарный из файла в сжатом виде</summary>
		*/
		public virtual void DeserializeFromBinFileZip(string binaryFileName) { }
		
		public virtual void SerializeBin(GBufferWriter bw) { }
		
		public virtual void DeserializeBin(byte[] data) { }
		
		public virtual void DeserializeBinZip(byte[] binarydata) { }
		
		public virtual void DeserializeBin(GBufferReader br) { }
		
		public virtual void SerializeToBinFileVersionSafe(string binaryFileName) { }
		
		public virtual void SerializeToBinFileVersionSafeZip(string binaryFileName) { }
		
		public virtual void DeserializeFromBinFileVersionSafe(string binaryFileName) { }
		
		public virtual void DeserializeFromBinFileVersionSafeZip(string binaryFileName) { }
		
		public virtual byte[] SerializeBinVersionSafe() { return new byte[] { }; }
		
		public virtual byte[] SerializeBinVersionSafeZip() { return new byte[] { }; }
		
		public virtual void SerializeBinVersionSafe(GBufferWriter bw) { }
		
		public virtual bool DeserializeBinVersionSafe(GBufferReader br) { return false; }
		
		public virtual void DeserializeBinVersionSafe(byte[] data) { }
		
		public virtual void DeserializeBinVersionSafeZip(byte[] binarydata) { }
		
		/// <summary>
		/// Counts one progress step per object. Overrides add steps for every field they will
		/// write, so the progress bar can reach its maximum.
		/// </summary>
		public virtual void CalcMaxSize(ProgressCalc pc) { pc.MaxValue++; }
		
		public virtual void Save(string fileName, ProgressCalc prg = null) { }
		
		public virtual void SaveStr(string fileName, ProgressCalc prg = null) { }
		
		public virtual void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") { }
		
		public virtual void Load(string fileName, ProgressCalc prg = null) { }
		
		public virtual void LoadStr(string fileName, ProgressCalc prg = null) { }
		
		public virtual void Load(FileStringLoader sr) { }
		
		public virtual void LoadMod(string modData) { }
		
		public virtual void LoadMod(ReadItem readItem) { }
		
		/// <summary>
		/// The mapping is ignored by default and forwarded to the one-argument overload, so a
		/// subclass only needs to override that one.
		/// </summary>
		public virtual void LoadMod(ReadItem readItem, Dictionary<long, object> mapping) { LoadMod(readItem); }
		
		public virtual void InitMod(string modData) { }
		
		public virtual void InitMod(ReadItem readItem) { }
		
		/// <summary>
		/// Same forwarding as LoadMod: the mapping overload defers to the one-argument InitMod.
		/// </summary>
		public virtual void InitMod(ReadItem readItem, Dictionary<long, object> mapping) { InitMod(readItem); }
		
		public virtual string Serialize() { return ""; }

		public virtual string Serialize(string tag_name) { return ""; }
		
		public virtual void Serialize(GStringWriter sw) { }
		
		public virtual void Serialize(GStringWriter sw, string tag_name) { }
		
		public virtual void Deserialize(ReadItem sr, bool isStatic = false) { }
	}
}
