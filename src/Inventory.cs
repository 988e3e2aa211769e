/*
 * Gives Inventory several ways to be saved and loaded: a tagged binary form, a version-safe binary
 * form with a field count and per-field records, an item-based file format written through
 * FileStringSaver and read through FileStringLoader, and a tagged string form handled by
 * GStringWriter and GStringReader. Each binary entry point that takes a byte array first skips the
 * class-name string that the matching writer puts at the front, then passes the reader to the
 * stream-level method. The Zip variants run the same bytes through Utils.CompressData or
 * DecompressData. Each instance's hash serves as its GetHashCode value and as the hash recorded in
 * saved files.
 */
#pragma warning disable 168


using System;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using System.Threading;



namespace LogicEngine {
/// <summary>
/// Subscribers to the static OnObjectCreated callback receive each instance made through the
/// parameterless constructor, before any of its data has been loaded.
/// </summary>
public class Inventory : ISerializeBin
{

    //------------------------------------ получение адреса создаваемого объекта ------------------------------------
    public static Action<Inventory> OnObjectCreated;

    // поля
  public long          Inventory_ObjectID = 0;
  //--------------------------- геттеры-сеттеры ---------------------------
  public string EditorObjectName { get; set; }
  /// <summary>
  /// Read-only view of Inventory_ObjectID, which string deserialization sets when a static id is
  /// present.
  /// </summary>
  public long Static_ObjectID { get { return Inventory_ObjectID; } }

    //--------------------------- кеширование и сравнение -----------------------------
        #region кеширование и сравнение
        private static Dictionary<string,DReadInventoryField> ReadField = new Dictionary<string,DReadInventoryField>();
        private delegate void DReadInventoryField(GBufferReader br, Inventory obj);
        /// <summary>
        /// Zero means no hash has been assigned yet; the HashID getter relies on this sentinel to
        /// assign one lazily.
        /// </summary>
        private int hashID = 0;
        /// <summary>
        /// Equal hashes come from HashID rather than from any field values, so two instances with
        /// the same contents still normally hash differently.
        /// </summary>
        public override int GetHashCode() { return HashID; }
        /// <summary>
        /// Instances built by the copy constructor skip the parameterless constructor and start at
        /// zero, so they get their hash here on first access. Interlocked.Exchange makes the store
        /// atomic, but two threads racing on a zero value can each fetch a new hash.
        /// </summary>
        public int HashID { get { if (hashID == 0) { Interlocked.Exchange(ref hashID, ClassCreator.NewHash); } return hashID; } }
        #endregion
    //--------------------------- Конструктор ---------------------------------
        #region конструктор
        public Inventory PrototypeObject = null;
        /// <summary>
        /// Assigns the hash up front and then notifies OnObjectCreated, so a subscriber already
        /// sees a valid HashID.
        /// </summary>
        public Inventory()
        {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null) { OnObjectCreated.Invoke(this); }
		}

  // методы
  public virtual void GetFieldList(List<object> list, bool goInDeep = false) { }
  public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) { }
  #endregion
  //----------------------------------------- Деструктор ------------------------------------------
  #region деструктор
  ~Inventory()
  {
  }
  #endregion
  //----------------------------------------- копирование -------------------------------------
  #region копирование
  public void CopyFrom(Inventory obj)
  {
    // A null source leaves this object unchanged.
    if(obj == null) return;

  }
  /// <summary>
  /// Does not chain to the parameterless constructor, so copies neither get an eager hash nor
  /// trigger OnObjectCreated; field initializers still run.
  /// </summary>
  public Inventory(Inventory obj)
  {
    if(obj == null) return;

  }

  public void Clear() {
  }
  // клонирует объект с его подчиненными объектами в новый объект
  public Inventory Clone()
  {
    // Goes through the copy constructor, so the clone gets its own lazily assigned hash, not the
    // source's.
    return new Inventory(this);
  }
  #endregion

  //----------------------------------- сериализация -----------------------------------
  #region сериализация BIN
  public void SerializeToBinFile(string fileName) { File.WriteAllBytes(fileName, SerializeBin()); }
  public void SerializeToBinFileZip(string fileName) { 
    // Compresses the whole tagged binary image, class name included; DeserializeFromBinFileZip
    // reverses this.
    File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
  }
  public byte[] SerializeBin()
  {
    using(GBufferWriter bw = new GBufferWriter())
    {
      // Writes the class-name tag first; DeserializeBin(byte[]) depends on that string being at
      // the front.
      SerializeBin(bw);
      return bw.ToArray();
    }
  }
  public byte[] SerializeBinZip()
  {
    using(GBufferWriter bw = new GBufferWriter())
    {
      SerializeBin(bw);
      // Compression runs only after the writer holds the complete image.
      return Utils.CompressData(bw.ToArray());
    }
  }

  // SerializeBin
  public void SerializeBin(GBufferWriter bw) {
    // сериализуем класс Inventory
    bw.Write("Inventory"); // имя класса
  }

  #endregion
  //--------------------------- Сериализация класса Inventory (Version Safe) --------------------------
  #region Сериализация Version Safe
  public void SerializeToBinFileVersionSafe(string fileName) { File.WriteAllBytes(fileName, SerializeBinVersionSafe()); }
  public void SerializeToBinFileVersionSafeZip(string fileName) { 
    // Pairs with DeserializeFromBinFileVersionSafeZip, which decompresses before reading.
    File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
  }
  public byte[] SerializeBinVersionSafe()
  {
    using(GBufferWriter bw = new GBufferWriter())
    {
      SerializeBinVersionSafe(bw);
      return bw.ToArray();
    }
  }
  public byte[] SerializeBinVersionSafeZip()
  {
    using(GBufferWriter bw = new GBufferWriter())
    {
      SerializeBinVersionSafe(bw);
      return Utils.CompressData(bw.ToArray());
    }
  }
  public void SerializeBinVersionSafe(GBufferWriter bw)
  {
    // сериализуем класс Inventory
    bw.Write("Inventory"); // имя класса
    
    // A field count of zero makes the version-safe reader run its field loop no times; any field
    // records would have to follow this count.
    bw.Write(0); // количество сериализуемых полей 
  }
  #endregion

  //--------------------------- Десериализация класса Inventory --------------------------
  #region Десериализация класса Inventory

  public void DeserializeFromBinFile(string fileName) { 
    if(File.Exists(fileName)) { 
      // Nothing happens if the file is missing, and the caller gets no signal of it.
      DeserializeBin(File.ReadAllBytes(fileName));
    }
  }
  public void DeserializeFromBinFileZip(string fileName) { 
    if(File.Exists(fileName)) { 
      DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
    }
  }
  public void DeserializeBin(byte[] data)
  {
    using(GBufferReader br = new GBufferReader(data, 0))
    {
      // Discards the class-name string written by SerializeBin so the reader is positioned at the
      // field data.
      br.ReadString();
      DeserializeBin(br);
    }
  }
  public void DeserializeBinZip(byte[] data)
  {
    byte[] dataUncompress = Utils.DecompressData(data);
    using(GBufferReader br = new GBufferReader(dataUncompress, 0))
    {
      // Skips the class-name string the same way, but only after the bytes have been decompressed.
      br.ReadString();
      DeserializeBin(br);
    }
  }
  // DeserializeBin
  public void DeserializeBin(GBufferReader br)
  {
   }
  // создаёт Inventory класса Inventory из массива байт
  public static Inventory DeserializeObject(byte[] data)
  {
    using(GBufferReader br = new GBufferReader(data, 0))
    {
      // Consumes the class-name tag before building the object, matching the SerializeBin layout.
      br.ReadString();
      return DeserializeObject(br);
    }
  }
  public static Inventory DeserializeObject(GBufferReader br)
  {
    // The parameterless constructor runs first, so OnObjectCreated subscribers see the object
    // before its data is read.
    Inventory obj = new Inventory();
    obj.DeserializeBin(br);
    return obj;
  }
  #endregion
  //--------------------------- Десериализация класса Inventory  (Version Safe) --------------------------
  #region Десериализация Version Safe
  public bool DeserializeBinVersionSafe(GBufferReader br)
  {
    // Returns false when any read throws. Fields read before the failure stay applied to this
    // object, and the error message goes to Error.
    bool returnValue = true;
    try
    {

      // The reader must already be past the class-name string; the byte-array overloads take care
      // of that.
      int fieldsCount = br.ReadInt32(); // количество сериализуемых полей
      for (int i = 0; i < fieldsCount; i++)
      {
        DeserializeFieldVersionSafe(br);
      }
    }
    catch (Exception ex)
    {
      returnValue = false;
      Error.AddError(ex.Message);
    }
    return returnValue;
  }
  private void DeserializeFieldVersionSafe(GBufferReader br) {
    // Each field record holds a type key string, a name string and an int offset, in that order,
    // followed by the field data.
    string hashType = br.ReadString();
    string hashName = br.ReadString();
    // Offset just past this field's data, used to skip a field that has no reader.
    int position = br.ReadInt32();

    // A reader found by type key is expected to consume exactly this field's data, because the
    // stream position is not reset afterwards.
    if (ReadField.ContainsKey(hashType)) ReadField[hashType](br, this);
    else {
      Error.AddError("DeserializeBinVersionSafe: HashID Inventory." + hashName + " not found. Try load by hashName...");
      if (ReadField.ContainsKey(hashName)) ReadField[hashType](br, this);
      else {
        Error.AddError("DeserializeBinVersionSafe: HashName Inventory." + hashName + " not found. Goto next field.");
        // Seeking to the stored offset lets the loop go on to the next record without knowing how
        // this field was encoded.
        br.Position = position;
      }
    }
  }

  public void DeserializeFromBinFileVersionSafeZip(string fileName) {
    if(File.Exists(fileName)) {
      // Decompresses the file bytes and then goes through the byte-array overload, which strips
      // the class-name string.
      DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
    }
  }
  public void DeserializeFromBinFileVersionSafe(string fileName) {
    if(File.Exists(fileName)) {
      DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
    }
  }
  public void DeserializeBinVersionSafe(byte[] data) {
    using(GBufferReader br = new GBufferReader(data, 0)) {
      // Skips the class-name string written by SerializeBinVersionSafe before reading the field
      // count.
      br.ReadString();
      DeserializeBinVersionSafe(br);
    }
  }
  public void DeserializeBinVersionSafeZip(byte[] data) {
    byte[] dataUncompress = Utils.DecompressData(data);
    using(GBufferReader br = new GBufferReader(dataUncompress, 0)) {
      br.ReadString();
      DeserializeBinVersionSafe(br);
    }
  }
  /// <summary>
  /// The byte-array overload strips the class-name tag; the reader overload expects it already
  /// gone.
  /// </summary>
  public static Inventory DeserializeObjectVersionSafe(byte[] data) {
    using(GBufferReader br = new GBufferReader(data, 0)) {
      br.ReadString();
      return DeserializeObjectVersionSafe(br);
    }
  }
  public static Inventory DeserializeObjectVersionSafe(GBufferReader br) {
    Inventory obj = new Inventory();
    // The bool result is dropped, so a failed read still returns an object, holding whatever
    // fields were applied before the error.
    obj.DeserializeBinVersionSafe(br);
    return obj;
  }
  #endregion


    //------------------------- считывание величины прогресса----------------------
    #region CalcMaxSize
    public void CalcMaxSize(ProgressCalc pc) {
        // The two increments must match the number of steps the saver reports, or the progress
        // total will be off.
        pc.MaxValue++;//номер версии сериализации
        pc.MaxValue++;//количество полей
    }
    #endregion
    //--------------------- Сохранение в файл (формат fsp) ----------------------------
    #region Сохранение в файл
    public void Save(string fileName, ProgressCalc prg = null) {
        // Sets the progress maximum before any writing starts, so the progress range is known from
        // the first step.
        if(prg != null) CalcMaxSize(prg);
        byte[] data = null;
        using(FileStringSaver fs = new FileStringSaver(prg))
        {
            // The unsigned cast turns a negative hash into a non-negative decimal string, e.g. -1
            // becomes "4294967295".
            Save(fs, "Inventory", "271BB53F72061BA0", ((uint)GetHashCode()).ToString());
            data = fs.ToArray();
        }
        // The file is written only after the saver has been disposed, so a failure while saving
        // leaves any existing file unchanged.
        File.WriteAllBytes(fileName, data);
    }
    public void SaveStr(string fileName, ProgressCalc prg = null) {
        if(prg != null) CalcMaxSize(prg);
        // This overload hands the file name to the saver itself instead of collecting a byte array
        // and writing it here.
        using(FileStringSaver fs = new FileStringSaver(fileName, prg))
        {
      
      Save(fs, "Inventory", "271BB53F72061BA0", ((uint)GetHashCode()).ToString());
      
        }
    }
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
        // A non-empty objID adds the field type, class id and field id to the opening item; an
        // empty objID writes only the name, key and hash.
        if(objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "271BB53F72061BA0", FieldID = objID, KeyValue = key, Hash = objHash });
        else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
        

        
        // Every object written here is closed by an 'E' item with the same name and id;
        // Load(FileStringLoader) stops when it reaches such an item.
        fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }
    #endregion

    //--------------------- Чтение из файла ----------------------------
    #region Чтение из файла
    public void Load(string fileName, ProgressCalc prg = null)
    {
        if( System.IO.File.Exists(fileName) )            
        {
            byte[] data = File.ReadAllBytes(fileName);
            using(FileStringLoader sr = new FileStringLoader(data, prg))
            {
                Load(sr);
            };
        }
    }
    public void LoadStr(string fileName, ProgressCalc prg = null) {
        if(System.IO.File.Exists(fileName)) {
            using(FileStringLoader sr = new FileStringLoader(fileName, prg))
            {
                Load(sr);
            }
        }
        
    }
    /// <summary>
    /// Consumes items up to and including the first closing 'E' item, or up to end of file, and
    /// applies none of their contents to this object.
    /// </summary>
    public void Load(FileStringLoader sr) {
        while( !sr.EndFile )
        {
            FSItem item = sr.Read();
            if( item.Mode == 'E' ) return;
            
        }
    }
    
    public void LoadMod(string data) {// грузим ветку инвентаря загрузка как есть
        using (GStringReader gsr = new GStringReader(data)) {
            if (gsr.RootObject != null) {
                ReadItem obj = gsr.RootObject.ReadObject("Inventory"); // ищем стартовый объект указанной ветки
                try {
                    // An Inventory node that has no fields is ignored, so LoadMod(ReadItem) is
                    // never called for it.
                    if (obj != null && obj.Fields != null && obj.Fields.Count > 0) {
                        LoadMod(obj);
                    }
                } catch (Exception ex) { throw ex; } finally {
                    // Frees the parsed tree whether or not loading throws.
                    gsr.RootObject.Free();
                }
            }
        }
    }
    public void LoadMod(ReadItem sr) {// грузим ветку инвентаря загрузка как есть
        if (sr == null) return; // контейнер содержимого инвентаря (если надо)
    }

    /// <summary>
    /// Uses the same lookup and cleanup as LoadMod(string) but hands the node to InitMod(ReadItem).
    /// </summary>
    public void InitMod(string data) {// грузим ветку инвентаря с инициализацией данных по цепочке зависимостей
        using (GStringReader gsr = new GStringReader(data)) {
            if (gsr.RootObject != null) {
                ReadItem obj = gsr.RootObject.ReadObject("Inventory"); // ищем стартовый объект указанной ветки
                try {
                    if (obj != null && obj.Fields != null && obj.Fields.Count > 0 ) {
                        InitMod(obj);
                    }
                } catch (Exception ex) { throw ex; } finally {
                    gsr.RootObject.Free();
                }
            }
        }
    }
    public void InitMod(ReadItem sr) {// грузим ветку инвентаря с инициализацией данных по цепочке зависимостей
        if (sr == null) return; // контейнер содержимого инвентаря (если надо)
    }
    #endregion

    //--------------------------------- сериализация в строку ------------------------------
    #region Сериализация в строку

    // сериализация в строку
    public string Serialize(string tag_name) { // "" => "Inventory"
        // An empty tag name falls back to the class name, so Serialize("") and
        // Serialize("Inventory") give the same text.
        if (tag_name == "") tag_name = "Inventory";
        using(GStringWriter sw = new GStringWriter())
        {
            Serialize(sw, tag_name);
            return sw.ToString();
        }
    }
    public void Serialize(GStringWriter sw, string tag_name) {
        if (tag_name == "") tag_name = "Inventory";
        // A null writer is replaced with a local one whose output is not returned to the caller.
        if(sw==null) sw = new GStringWriter();
        sw.WriteObject(tag_name);
        // Deserialize accepts a node's data only when this exact ClassID value is present.
        sw.WriteField("ClassID", 2818045275950947232);
        sw.WriteEndObject(tag_name);
    }
    #endregion
    //--------------------------------- десериализация---------------------------------
    #region Десериализация
    
    public static Inventory Deserialize(string data, string tag_name, bool isStatic = false)
    {
        if (tag_name == "") tag_name = "Inventory";
        using(GStringReader gsr = new GStringReader(data))
        {
            if(gsr.RootObject != null) 
            {
                // Looks up the node by the given tag, which must match the tag used when
                // serializing.
                ReadItem obj = gsr.RootObject.ReadObject(tag_name); // искать по типу (T_Object)
                try {
                    if( obj != null && obj.Fields != null && obj.Fields.Count > 0 ) 
                    {
                        // A node whose ClassID does not match still yields a new default Inventory
                        // rather than null.
                        Inventory ret = new Inventory();
                        long classID = obj.ReadInt64("ClassID");
                        if(classID == 2818045275950947232) ret.Deserialize(obj, isStatic);

                        return ret;
                    }
                }
                catch(Exception ex) { throw ex; }  
                finally { gsr.RootObject.Free(); }  
            }
        }
        // Null means the text had no root or no non-empty node under the requested tag.
        return null;
    }

    public void Deserialize(ReadItem sr, bool isStatic = false) {
        if(sr != null) 
        { 
            // Both conditions are required: without isStatic, a stored StaticObjectID is ignored.
            if( sr.Exists("StaticObjectID") && isStatic) 
            {
                Inventory_ObjectID = sr.ReadInt64("StaticObjectID");
                // Registers only non-zero ids that are not yet in the table, so the first instance
                // registered under an id keeps the slot.
                if(Inventory_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Inventory_ObjectID)) ClassCreator.AllStaticObjects[Inventory_ObjectID] = this;
            }
        }
  }

  #endregion

  // финал класса Inventory
}


}
