/*
 * Holds an event filter value and a list of filter parameters, and converts them to and from four
 * formats: a compact binary stream, a version-tolerant binary stream with per-field keys and skip
 * offsets, a line-item text form through FileStringSaver and FileStringLoader, and a tag-based
 * string form through GStringWriter and GStringReader. Every format writes a list element in one
 * of three ways: as a reference to a registered static object, as a hash pointing back to an
 * element already written in the same stream, or as a full nested body the first time it appears.
 * Shared elements therefore come back as one instance after reading. A static constructor builds
 * the field-reader table that the version-tolerant reader dispatches on, while LoadMod and InitMod
 * patch an existing instance by matching list elements on static object ID.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
  ///<summary>
  ///clQuestEventFilter
  ///</summary>
  public class clQuestEventFilter : ISerializeBin
  {
    /// <summary>
    /// Raised only by the parameterless constructor, so objects built by the copy constructor or
    /// Clone never reach this callback.
    /// </summary>
    public static Action<clQuestEventFilter> OnObjectCreated;
    /// <summary>
    /// A nonzero value marks this object as a registered static object. Deserialize sets it only
    /// when isStatic is true and a StaticObjectID field is present.
    /// </summary>
    public long clQuestEventFilter_ObjectID;
    /// <summary>
    /// Shared by all instances and filled once in the static constructor. The key is a field hash
    /// string and the value is the reader that DeserializeFieldVersionSafe calls for that field.
    /// </summary>
    private static Dictionary<string, DReadclQuestEventFilterField> ReadField;
    public eEventFilter Filter;
    public List<clFilterParameter> Parameters = new List<clFilterParameter>();
    public string EditorObjectName { get; set; }
    public long Static_ObjectID { get { return clQuestEventFilter_ObjectID; } }

    static clQuestEventFilter()
    {
      ReadField = new Dictionary<string, DReadclQuestEventFilterField>();
      DReadclQuestEventFilterField ReadclQuestEventFilterField;
      // Each reader is stored under two keys: the hash built from the field name and type here,
      // and the hash built from two numbers on the next registration line. A stream can therefore
      // be matched by either key.
      ReadField[Utils.GetHash("Filter", "eEventFilter")] = ReadclQuestEventFilterField =
      (br, obj) =>
      {
        obj.Filter = (eEventFilter)br.ReadInt32();
      }
      ;
      // Registers the same Filter reader a second time, under the key that SerializeBinVersionSafe
      // writes first for this field.
      ReadField[Utils.GetHash(7779190057323949747L, 573431150707176153L)] = ReadclQuestEventFilterField;
      ReadField[Utils.GetHash("Parameters", "List<clFilterParameter>")] = ReadclQuestEventFilterField =
      (br, obj) =>
      {
        Int32 ctype = 0;
        Int32 count = 0;
        count = br.ReadInt32();
        // A count of -1 restores a null list, which is kept distinct from an empty list with count
        // 0.
        if (count == -1) obj.Parameters = null;
        else
        {
          obj.Parameters = new List<clFilterParameter>();
          for (int i = 0; i < count; i++)
          {
            ctype = br.ReadInt32();
            if (ctype == -1) obj.Parameters.Add(null);
            else if (ctype == -2)
            {
              Int64 link_id = br.ReadInt64();
              // A zero id, or an id not yet present in ClassCreator.StaticObjects, yields a null
              // element, so static objects must be registered before this stream is read.
              if (link_id != 0 && ClassCreator.StaticObjects.ContainsKey(link_id))
                obj.Parameters.Add((clFilterParameter)ClassCreator.StaticObjects[link_id]);
              else
                obj.Parameters.Add(null);

            }
            else if (br.ContainReadObject(ctype))
              obj.Parameters.Add((clFilterParameter)br.GetReadObject(ctype));
            else
            {
              // создаем и десериализуем объект список
              clFilterParameter new_obj = ClassCreator.Create(br.ReadString()) as clFilterParameter;
              if (new_obj != null)
              {
                // The instance is registered under its hash before its body is read. A later
                // element carrying the same hash then resolves to this same instance and not to a
                // copy.
                br.AddToReadObject(ctype, new_obj);
                // Nested elements are read with their own version-tolerant field layout, which
                // starts after the class-name string read just above.
                new_obj.DeserializeBinVersionSafe(br);
              }
              obj.Parameters.Add(new_obj);
            }
          }
        }
      }
      ;
      ReadField[Utils.GetHash(1726072437789444991L, 3455728704620814440L)] = ReadclQuestEventFilterField;
    }
    private delegate void DReadclQuestEventFilterField(GBufferReader br, clQuestEventFilter obj);
    /// <summary>
    /// Returns HashID, so the hash written to streams and the key used in the ObjSet sets are the
    /// same value.
    /// </summary>
    public override int GetHashCode() { return HashID; }
    /// <summary>
    /// The parameterless constructor assigns hashID, but the copy constructor does not, so a copy
    /// gets its hash lazily on the first read of this property.
    /// </summary>
    public int HashID { get { if (hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash); return hashID; } }
    public clQuestEventFilter PrototypeObject = null;
    private int hashID;
    public clQuestEventFilter()
    {
      // A fresh hash per instance is what lets the writers tell shared list elements apart from
      // distinct ones.
      hashID = ClassCreator.NewHash;
      if (OnObjectCreated != null) OnObjectCreated(this);
    }

    public virtual void GetFieldList(List<object> list, bool goInDeep = false)
    {
    }
    public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
    }
    ~clQuestEventFilter()
    {
    }
    public void CopyFrom(clQuestEventFilter obj)
    {
      if (obj == null) return;
      Filter = obj.Filter;
      // Shares the source's list instance, so adding or removing elements through either object
      // changes both; the copy constructor builds a new list.
      Parameters = obj.Parameters;
    }
    public clQuestEventFilter(clQuestEventFilter obj)
    {
      // With a null source, the new object keeps the default values: Filter at its default value
      // and an empty list that is not null.
      if (obj == null) return;
      Filter = obj.Filter;
      if (obj.Parameters != null)
      {
        Parameters = new List<clFilterParameter>();
        for (int i = 0; i < obj.Parameters.Count; i++)
        {
          if(obj.Parameters[i] != null)
          {
            // An element found in ClassCreator.StaticObjects under its Static_ObjectID is kept by
            // reference; any other element is deep-copied through the clFilterParameter copy
            // constructor.
            if(ClassCreator.StaticObjects.ContainsKey(obj.Parameters[i].Static_ObjectID))
            {
              Parameters.Add(obj.Parameters[i]);
            }
            else
            {
               Parameters.Add(new clFilterParameter(obj.Parameters[i]));
            }
          }
          else Parameters.Add(null);
        }
      }
      else Parameters = null;
    }
    public void Clear()
    {
      // Resets Filter and empties the list in place, so other holders of the same list instance,
      // for example through CopyFrom, see it emptied too; a null list stays null.
      Filter = eEventFilter.CreatureKnowledge;
if (Parameters != null)
      { 
        Parameters.Clear(); //массив не очищаем, только его содержимое
      }
    }

    public clQuestEventFilter Clone()
    {
      return new clQuestEventFilter(this);
    }

    #region serialize functions
    ///<summary>
    ///Сериализация в файл
    ///</summary>
    public void SerializeToBinFile(string fileName)
    {
      // The bytes come from SerializeBin and are not compressed, so reading this file back
      // needs DeserializeFromBinFile, not DeserializeFromBinFileZip.
      File.WriteAllBytes(fileName, SerializeBin());
    }
    /// <summary>
    /// The compressed file must be read back with DeserializeFromBinFileZip, which decompresses
    /// before parsing.
    /// </summary>
    public void SerializeToBinFileZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }
    ///<summary>
    ///Сериализация в байтовый массив
    ///</summary>
    public byte[] SerializeBin()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        // SerializeBin returns raw bytes while SerializeBinZip returns compressed bytes, so each
        // must be paired with the matching reader: DeserializeBin expects uncompressed data and
        // DeserializeBinZip decompresses first.
        return bw.ToArray();
      }
    }
    /// <summary>
    /// Compresses the same bytes that SerializeBin produces, so DeserializeBinZip can read the
    /// result back.
    /// </summary>
    public byte[] SerializeBinZip()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }
    ///<summary>
    ///Сериализация в существующий буфер
    ///</summary>
    public void SerializeBin(GBufferWriter bw)
    {
      // The leading class name is skipped by DeserializeBin(byte[]). DeserializeBin(GBufferReader)
      // expects the reader to be positioned after it already, and a list reader uses this name to
      // choose the class to create.
      bw.Write("clQuestEventFilter");
      bw.Write((Int32)Filter);
      // The field order written here (name, Filter, count, elements) must match DeserializeBin
      // exactly, because the compact format has no field keys.
      if (Parameters == null) bw.Write((Int32)(-1));
      else
      {
        bw.Write(Parameters.Count);
        for (int i = 0; i < Parameters.Count; i++)
        {
          // Element tags: -1 for null, -2 followed by an Int64 static id, or otherwise the
          // element's HashID followed by its body on first sight.
          if (Parameters[i] == null) bw.Write((Int32)(-1));
          else if (Parameters[i].Static_ObjectID != 0)
          {
            bw.Write((Int32)(-2));
            bw.Write((Int64)Parameters[i].Static_ObjectID);
          }
          else
          {
            Int32 objhash = Parameters[i].HashID; ;
            bw.Write(objhash);
            // Example: for the list [A, A] with A not static and hash h, this writes count 2, then
            // h and A's body, then h alone. The reader registers A on the first h and reuses it on
            // the second.
            if (!bw.ContainSavedObject(objhash))
            {
              bw.AddToSaveObject(objhash);
              Parameters[i].SerializeBin(bw);
            }
          }
        }
      }

    }

    ///<summary>
    ///Сериализация в файл, версионозависимая
    ///</summary>
    public void SerializeToBinFileVersionSafe(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }
    public void SerializeToBinFileVersionSafeZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }
    ///<summary>
    ///Сериализация в байтовый массив, версионозависимая
    ///</summary>
    public byte[] SerializeBinVersionSafe()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        return bw.ToArray();
      }
    }
    public byte[] SerializeBinVersionSafeZip()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }
    ///<summary>
    ///Сериализация в существующий буфер, версионозависимая
    ///</summary>
    public void SerializeBinVersionSafe(GBufferWriter bw)
    {
      bw.Write("clQuestEventFilter");
      // The field count must equal the number of fields written below, because
      // DeserializeBinVersionSafe loops exactly this many times.
      bw.Write((Int32)2);
      int backUfNextField;

      // Filter
      bw.Write(Utils.GetHash(7779190057323949747L, 573431150707176153L));
      // Each field starts with two key strings. The reader tries the first key, then the second,
      // and skips the field if neither is in ReadField.
      bw.Write(Utils.GetHash("Filter", "eEventFilter"));
      // Writes a placeholder Int32 that is overwritten once the field's value has been written.
      backUfNextField = bw.Position;
      bw.Write(backUfNextField);
      bw.Write((Int32)Filter);
      // --Filter

      int backUfNextField1 = bw.Position;
      bw.Position = backUfNextField;
      bw.Write(backUfNextField1);
      bw.Position = backUfNextField1;

      bw.Write(Utils.GetHash(1726072437789444991L, 3455728704620814440L));
      bw.Write(Utils.GetHash("Parameters", "List<clFilterParameter>"));
      // Same placeholder and back-patch pattern as for Filter; the element tags that follow match
      // the compact format.
      backUfNextField = bw.Position;
      bw.Write(backUfNextField);
      if (Parameters == null) bw.Write((Int32)(-1));
      else
      {
        bw.Write(Parameters.Count);
        for (int i = 0; i < Parameters.Count; i++)
        {
          if (Parameters[i] == null) bw.Write((Int32)(-1));
          else if (Parameters[i].Static_ObjectID != 0)
          {
            bw.Write((Int32)(-2));
            bw.Write((Int64)Parameters[i].Static_ObjectID);
          }
          else
          {
            Int32 objhash = Parameters[i].HashID; ;
            bw.Write(objhash);
            if (!bw.ContainSavedObject(objhash))
            {
              bw.AddToSaveObject(objhash);
              // Nested elements use their own version-tolerant layout, so a change to their fields
              // does not break reading this list.
              Parameters[i].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      // --Parameters

      int backUfNextField2 = bw.Position;
      bw.Position = backUfNextField;
      bw.Write(backUfNextField2);
      bw.Position = backUfNextField2;

    }

    ///<summary>
    ///Десериализация содержимого файла
    ///</summary>
    public void DeserializeFromBinFile(string fileName)
    {
      // An absent file leaves the object unchanged and raises no error.
      if (File.Exists(fileName))
      {
        DeserializeBin(File.ReadAllBytes(fileName));
      }
    }
    public void DeserializeFromBinFileZip(string fileName)
    {
      if (File.Exists(fileName))
      {
        // Reads a file written by SerializeToBinFileZip; the data must be decompressed before the
        // class-name string can be skipped.
        DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }
    ///<summary>
    ///Десериализация содержимого массива
    ///</summary>
    public void DeserializeBin(byte[] data)
    {
      // Skips the class-name string that SerializeBin(GBufferWriter) writes first.
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }
    public void DeserializeBinZip(byte[] data)
    {
      byte[] obj = Utils.DecompressData(data);
      using (GBufferReader br = new GBufferReader(obj, 0))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }
    ///<summary>
    ///Десериализация содержимого буфера
    ///</summary>
    public void DeserializeBin(GBufferReader br)
    {
      Int32 ctype = 0;
      Int32 count = 0;

      // Reads fields in the same fixed order as SerializeBin(GBufferWriter), so any change to one
      // must be mirrored in the other.
      Filter = (eEventFilter)br.ReadInt32();
      count = br.ReadInt32();
      // The list is always replaced, never merged: -1 gives null and any other count gives a new
      // list.
      if (count == -1) Parameters = null;
      else
      {
        Parameters = new List<clFilterParameter>();
        for (int i = 0; i < count; i++)
        {
          ctype = br.ReadInt32();
          if (ctype == -1) Parameters.Add(null);
          else if (ctype == -2)
          {
            Int64 link_id = br.ReadInt64();
            if (link_id != 0 && ClassCreator.StaticObjects.ContainsKey(link_id))
              Parameters.Add((clFilterParameter)ClassCreator.StaticObjects[link_id]);
            else
              Parameters.Add(null);

          }
          else if (br.ContainReadObject(ctype))
            Parameters.Add((clFilterParameter)br.GetReadObject(ctype));
          else
          {
            // создаем и десериализуем объект список
            clFilterParameter new_obj = ClassCreator.Create(br.ReadString()) as clFilterParameter;
            if (new_obj != null)
            {
              // Registered before its body is read, so a repeated hash later in the same stream
              // returns this instance.
              br.AddToReadObject(ctype, new_obj);
              // An element whose class name cannot be created is added as null,
              // and its body is then not consumed.
              new_obj.DeserializeBin(br);
            }
            Parameters.Add(new_obj);
          }
        }
      }
    }
    #endregion serialize functions
    ///<summary>
    ///Десериализация содержимого массива в новый объект clQuestEventFilter
    ///</summary>
    public static clQuestEventFilter DeserializeObject(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObject(br);
      }
    }
    ///<summary>
    ///Десериализация содержимого буфера в новый объект clQuestEventFilter
    ///</summary>
    public static clQuestEventFilter DeserializeObject(GBufferReader br)
    {
      // Builds a new instance, which gets a fresh hash and triggers OnObjectCreated, then fills it
      // from the reader positioned after the class name.
      clQuestEventFilter obj = new clQuestEventFilter();
      obj.DeserializeBin(br);
      return obj;
    }

    /// <summary>
    /// Returns false when any exception is thrown; fields read before the failure keep their new
    /// values, and the message goes to Error.
    /// </summary>
    public bool DeserializeBinVersionSafe(GBufferReader br)
    {
      bool ret = true;
      try
      {
        // The field count comes from the stream, so data written with fewer or more fields is
        // still read field by field.
        int fc = br.ReadInt32();
        for (int i = 0; i < fc; i++)
        {
          DeserializeFieldVersionSafe(br);
        }
      }
      catch (Exception ex)
      {
        ret = false;
        Error.AddError(ex.Message);
      }
      return ret;
    }

    void DeserializeFieldVersionSafe(GBufferReader br)
    {
      string hashID = br.ReadString();
      string hashName = br.ReadString();
      // The skip offset is read before dispatch but used only when neither key matches; a matched
      // reader leaves the position wherever it stops.
      int bufPosNextField = br.ReadInt32();
      if (ReadField.ContainsKey(hashID)) ReadField[hashID](br, this);
      else
      {
        Error.AddError("DeserializeBinVersionSafe: HashID clQuestEventFilter." + hashName + " not found. Try load by hashName...");
        // Falls back to the second key, which the static constructor also registered, before
        // giving up on the field.
        if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
        else
        {
          Error.AddError("DeserializeBinVersionSafe: HashName clQuestEventFilter." + hashName + " not found. Goto next field.");
          // Jumps to the back-patched end of the field, so the next iteration starts at the
          // following field's keys.
          br.Position = bufPosNextField;
        }
      }
    }

    public void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if (File.Exists(fileName))
      {
        // Pairs with SerializeToBinFileVersionSafeZip: decompresses first, then the byte[]
        // overload skips the class name.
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
    ///<summary>
    ///Десериализация содержимого массива, версионозависимая
    ///</summary>
    public void DeserializeBinVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        // Skips the class-name string that SerializeBinVersionSafe(GBufferWriter) writes before
        // the field count.
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
    public void DeserializeBinVersionSafeZip(byte[] data)
    {
      byte[] obj = Utils.DecompressData(data);
      using (GBufferReader br = new GBufferReader(obj, 0))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
    // Десериализация содержимого массива в новый объект clQuestEventFilter, версионозависимая
    public static clQuestEventFilter DeserializeObjectVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
      }
    }
    ///<summary>
    ///Десериализация содержимого буфера в новый объект clQuestEventFilter, версионозависимая
    ///</summary>
    public static clQuestEventFilter DeserializeObjectVersionSafe(GBufferReader br)
    {
      // Unlike DeserializeBinVersionSafe, this gives the caller no success flag; failures are only
      // recorded through Error.
      clQuestEventFilter obj = new clQuestEventFilter();
      obj.DeserializeBinVersionSafe(br);
      return obj;
    }


    ///<summary>
    ///Расчет размера объекта - используется при сжатии
    ///</summary>
    public void CalcMaxSize(ProgressCalc pc)
    {
      // Adds one progress unit per open and end item, plus units for the items that Save writes,
      // so the progress total is set before saving starts.
      pc.MaxValue++; // Начало объекта
      // Filter - не записываем при дефолтном значении
      if ((Int32)Filter != 0) pc.IncMax(1);
      // Parameters
      if (Parameters != null)
      {
        pc.IncMax(1);// ObjectID/признак объекта
        pc.IncMax(1); // Count
        for (int j = 0; j < Parameters.Count; j++)
        {
          if (Parameters[j] != null)
          {
            if (Parameters[j].clFilterParameter_ObjectID != 0)
            {
              pc.IncMax(1);
            }
            else
            {
              // A shared element is counted in full the first time and as one unit after that,
              // matching Save, which writes its body only once.
              if (!pc.ObjSet.Contains(Parameters[j].GetHashCode()))
              {
                pc.ObjSet.Add(Parameters[j].GetHashCode());
                Parameters[j].CalcMaxSize(pc);
              }
              else pc.IncMax(1);
            }
          }
          else pc.IncMax(1);
        }
        pc.IncMax(1); // Признак конца объекта
      }
      pc.MaxValue++; // Признак конца объекта
    }

    // Построчная сериализация - сохранить как текст в файл
    public void Save(string fileName, ProgressCalc prg = null)
    {
      // The progress maximum must be computed before the saver starts reporting, so CalcMaxSize
      // runs first.
      if (prg != null) CalcMaxSize(prg);
      byte[] bytes = null;
      // Builds the text in memory and writes the file once the saver is disposed; SaveStr instead
      // gives the file name to the saver.
      using (FileStringSaver fs = new FileStringSaver(prg))
      {
        // The root object passes a nonempty objID, so its open item carries class and field ids;
        // nested elements pass an empty objID and get a shorter open item.
        Save(fs, "clQuestEventFilter", "2BF43D84390846C9", ((uint)(GetHashCode())).ToString());
        bytes = fs.ToArray();
      }
      File.WriteAllBytes(fileName, bytes);
    }

    public void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if (prg != null) CalcMaxSize(prg);
      using (FileStringSaver fs = new FileStringSaver(fileName, prg))
      {
        Save(fs, "clQuestEventFilter", "2BF43D84390846C9", ((uint)(GetHashCode())).ToString());
      }
    }
    /// <summary>
    /// Writes an open item ('O'), one property item ('P') per value, and a closing end item ('E')
    /// that Load stops on.
    /// </summary>
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      FSItem fsi;
      // Начало объекта
      if (objID != "")
        fs.Write(fsi = new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2BF43D84390846C9", FieldID = objID, KeyValue = key, Hash = objHash });
      else
        fs.Write(fsi = new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
      // Filter
      if ((Int32)Filter != 0)
        fs.Write(fsi = new FSItem('P') { Name = "Filter", FieldID = "6BF53C24270B6EB3", FieldType = "Enum", ClassID = "07F53C97E90B72D9", Value = Filter.ToString() });
      // Parameters
      if (Parameters != null)
      {
        // The list open item must be followed directly by the Count item, because Load reads the
        // item after the list header as the count.
        fs.Write(fsi = new FSItem('O') { Name = "Parameters", FieldID = "17F43DBCAF084B7F", ListType = "List", FieldType = "Class", ClassID = "2FF536F2970B6068", Hash = ((uint)(Parameters.GetHashCode())).ToString() });
        fs.Write(fsi = new FSItem('P') { Name = "Count", FieldType = "Int", Value = Parameters.Count.ToString() });
        if (Parameters != null)
        for (int i0 = 0; i0 < Parameters.Count; i0++)
        {
          if (Parameters[i0] != null)
          {
            if (Parameters[i0].clFilterParameter_ObjectID != 0)
            {
              // A static element is stored only as its StaticID; Load resolves it through
              // ClassCreator.StaticObjects.
              fs.Write(fsi = new FSItem('P') { Name = "Parameters[" + i0 + "]", StaticID = Parameters[i0].clFilterParameter_ObjectID.ToString() });
            }
            else
            {
              // Shared elements are keyed by GetHashCode here, which is the HashID that the
              // binary formats key them by.
              if (!fs.ObjSet.Contains(Parameters[i0].GetHashCode()))
              {
                fs.ObjSet.Add(Parameters[i0].GetHashCode());
                // The first time an element's hash is seen, its full nested object is written
                // under that hash; repeats write a 'P' item with the hash alone.
                Parameters[i0].Save(fs, "Parameters[" + i0 + "]", "", ((uint)(Parameters[i0].GetHashCode())).ToString());
              }
              else
              {
                fs.Write(fsi = new FSItem('P') { Name = "Parameters[" + i0 + "]", Hash = ((uint)(Parameters[i0].GetHashCode())).ToString() });
              }
            }
          }
          else
          {
            // Null is written as a 'P' item with no StaticID or hash, so Load leaves that index
            // null.
            fs.Write(fsi = new FSItem('P') { Name = "Parameters[" + i0 + "]", Value = "null" });
          }
        }
        // Load's skip loop looks for this end item to leave the list section.
        fs.Write(fsi = new FSItem('E') { Name = "Parameters", FieldID = "17F43DBCAF084B7F" });
      }
      // The first 'E' item read by Load(FileStringLoader) at this nesting level ends loading of
      // this object.
      fs.Write(fsi = new FSItem('E') { Name = objName, FieldID = objID });
    }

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
      while (!sr.EndFile)
      {
        FSItem fsi = sr.Read();
        // Any end item returns, so a nested element's Load must consume its own end item before
        // control comes back here.
        if (fsi.Mode == 'E') return;
        // Items are matched by FieldID and not by name; items with an unrecognised FieldID are
        // read and ignored.
        switch (fsi.FieldID)
        {
          case "6BF53C24270B6EB3": //Filter
            FSItem Filter = fsi;
            if (fsi.FieldType == "Enum" && fsi.ClassID == "07F53C97E90B72D9")
            {
              if (Filter.Mode == 'E' && Filter.FieldID == "6BF53C24270B6EB3") continue;
              eEventFilter Filter_value = eEventFilter.CreatureKnowledge;
              // An empty value keeps CreatureKnowledge, but an unparsable name gives the enum's
              // zero value, because TryParse overwrites its out argument on failure.
              if (!string.IsNullOrEmpty(Filter.Value)) Enum.TryParse<eEventFilter>(Filter.Value, out Filter_value);
                this.Filter = Filter_value;
            }
            else
            {
              // On a type or class mismatch, items are skipped until an end item with this field's
              // id is read, or the file ends.
              while (Filter.Mode != 'E' || (Filter.Mode == 'E' && Filter.FieldID != "6BF53C24270B6EB3")) { Filter = sr.Read(); if (sr.EndFile) break; }
            }
          break;
          case "17F43DBCAF084B7F": //Parameters
            FSItem Parameters = fsi; // List
            if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "2FF536F2970B6068")
            {
              // The item right after the list header is taken as the count; a value that fails to
              // parse gives 0.
              Parameters = sr.Read();
              int count; int.TryParse(Parameters.Value, out count);
              // The list is presized with nulls, so any index that is not resolved below stays
              // null.
              this.Parameters = new List<clFilterParameter>(new clFilterParameter[count]);
              for (int i = 0; i < count; i++)
              {
                Parameters = sr.Read();
                // An early end item for the list stops reading, and the remaining slots keep null.
                if (Parameters.Mode == 'E' && Parameters.FieldID == "17F43DBCAF084B7F") { break; }
                long StaticID = 0;
                uint ob_hash = 0;
                clFilterParameter value = null;
                // A StaticID of "0" or an empty one counts as no static reference, and the hash is
                // tried next.
                if (!string.IsNullOrEmpty(Parameters.StaticID) && Parameters.StaticID != "0") long.TryParse(Parameters.StaticID, out StaticID);
                if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) value = (clFilterParameter)ClassCreator.StaticObjects[StaticID];
                else
                {
                  if (!string.IsNullOrEmpty(Parameters.Hash) && Parameters.Hash != "0") uint.TryParse(Parameters.Hash, out ob_hash);
                  // A hash already in sr.Objects reuses the earlier instance, which keeps elements
                  // that were shared when saved shared after loading.
                  if (ob_hash != 0 && sr.Exists(ob_hash))
                    value = (clFilterParameter)sr.Objects[ob_hash];
                  else
                    if (Parameters.Mode != 'P')
                    {
                      value = new clFilterParameter();
                      if (ob_hash != 0)
                        sr.Objects[ob_hash] = value;
                      value.Load(sr);
                    }
                }
                this.Parameters[i] = value;
              }
            }
            // After a normal run the last item read is the Count or an element item, so this loop
            // advances to the list's end item; if the loop broke on that end item, nothing is
            // skipped.
            if(Parameters.Mode != 'E' || (Parameters.Mode == 'E' && Parameters.FieldID != "17F43DBCAF084B7F"))
            { while(Parameters.Mode != 'E' || (Parameters.Mode == 'E' && Parameters.FieldID != "17F43DBCAF084B7F")) { Parameters = sr.Read(); if (sr.EndFile) break; } }
          break;
        } //switch
      }
    }

    public void LoadMod(string data)
    {
      using (GStringReader sr = new GStringReader(data))
      {
        // Loads nothing if the text has no root object or no "clQuestEventFilter" object with
        // fields; the root is freed in every case.
        if (sr.RootObject != null)
        {
          ReadItem read_obj = sr.RootObject.ReadObject("clQuestEventFilter");
          try
          {
            if (read_obj != null && read_obj.Fields != null && read_obj.Fields.Count > 0)
            {
              LoadMod(read_obj);
            }
          }
          catch (Exception ex)
          {
            throw ex;
          }
          finally { sr.RootObject.Free(); }
        }
      }
    }

    /// <summary>
    /// Applies a patch on top of the current values. Fields absent from the patch keep their values
    /// and the list is never cleared.
    /// </summary>
    public void LoadMod(ReadItem sr)
    {
      if (sr == null) return;

      Int64 link_id = 0;
      ReadItem sub_obj = null;
      string str;

      #region Filter
      // Filter changes only when the patch names it; an empty value then resets it to
      // CreatureKnowledge.
      if (sr.Exists("Filter"))
      {
        eEventFilter Filter = eEventFilter.CreatureKnowledge;
        str = sr.ReadString("Filter");
        if (!string.IsNullOrEmpty(str)) Enum.TryParse<eEventFilter>(str, out Filter);
        this.Filter = Filter;
      }
      #endregion Filter
      #region Parameters
      sub_obj = sr.ReadObject("Parameters");
      if (sub_obj != null)
      {
        foreach (var kvp in sub_obj.Fields)
        {
          link_id = 0;
          // Patch entries without a nonzero StaticObjectID are ignored, so only static elements
          // can be updated or added here.
          if (kvp.Value.Exists("StaticObjectID")) link_id = kvp.Value.ReadInt64("StaticObjectID");
          if (link_id != 0)
          {
            clFilterParameter find_val = null;
            // The loop requires Parameters to be non-null.
            foreach (clFilterParameter l in Parameters)
            {
              if (l != null && l.Static_ObjectID == link_id)
              {
                find_val = l;
                break;
              }
            }
            // A matching element is patched in place; otherwise a new element is built from the
            // entry, appended, and registered under its id.
            if (find_val != null)
            {
              find_val.LoadMod(kvp.Value);
            }
            else
            {
              if (sr.Exists("Parameters"))
              {
                clFilterParameter new_val = new clFilterParameter();
                new_val.LoadMod(kvp.Value);
                Parameters.Add(new_val);
                if (kvp.Value.Exists("StaticObjectID"))
                {
                  // The id is assigned after the element's own LoadMod and written into both
                  // StaticObjects and AllStaticObjects, replacing any object stored under that id.
                  new_val.clFilterParameter_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
                  ClassCreator.StaticObjects[new_val.clFilterParameter_ObjectID] = new_val;
                  ClassCreator.AllStaticObjects[new_val.clFilterParameter_ObjectID] = new_val;
                }
              }
            }
          }
        }
      }
      #endregion Parameters
    }

    // только инициализация ссылочных свойств - вызывается после LoadMod
    public void InitMod(string data)
    {
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          // Same lookup and cleanup as LoadMod(string), but only reference initialisation runs on
          // the match.
          ReadItem read_obj = sr.RootObject.ReadObject("clQuestEventFilter");
          try
          {
            if (read_obj != null && read_obj.Fields != null && read_obj.Fields.Count > 0)
            {
              InitMod(read_obj);
            }
          }
          catch (Exception ex)
          {
            throw ex;
          }
          finally
          { sr.RootObject.Free(); }
        }
      }
    }

    /// <summary>
    /// Unlike LoadMod, adds no elements and leaves Filter alone; only elements already in the list
    /// that carry a matching static id get InitMod.
    /// </summary>
    public void InitMod(ReadItem sr)
    {
      if (sr == null) return;

      Int64 link_id = 0;
      ReadItem sub_obj = null;

      #region Parameters
      sub_obj = sr.ReadObject("Parameters");
      if (sub_obj != null)
      {
        foreach (var kvp in sub_obj.Fields)
        {
          link_id = 0;
          if (kvp.Value.Exists("StaticObjectID")) link_id = kvp.Value.ReadInt64("StaticObjectID");
          if (link_id != 0)
          {
            clFilterParameter find_val = null;
            foreach (clFilterParameter l in Parameters)
            {
              if (l != null && l.Static_ObjectID == link_id)
              {
                find_val = l;
                break;
              }
            }
            if (find_val != null)
            {
              find_val.InitMod(kvp.Value);
            }
          }
        }
      }
      #endregion Parameters
    }

    public string Serialize(string tag_name)
    {
      // An empty tag falls back to the class name, which Deserialize also uses as its default tag.
      if (tag_name == "") tag_name = "clQuestEventFilter";
      using (GStringWriter sw = new GStringWriter())
      {
        Serialize(sw, tag_name);
        return sw.ToString();
      }
    }

    public void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name == "") tag_name = "clQuestEventFilter";
      if (sw == null) sw = new GStringWriter();
      sw.WriteObject(tag_name);
      // Deserialize checks this ClassID and reads fields only when it matches.
      sw.WriteField("ClassID", 3167224076050122441);

      // Filter is omitted when its underlying value is zero; Deserialize then uses
      // CreatureKnowledge.
      if ((Int32)Filter != 0) sw.WriteField("Filter", Filter.ToString());

      if (Parameters != null)
      {
        sw.WriteObject("Parameters");
        sw.WriteField("Count", Parameters.Count);
        // Null elements write nothing, so Deserialize leaves that index null in its presized list.
        for (int i0 = 0; i0 < Parameters.Count; i0++)
        {
          if (Parameters[i0] != null)
          {
            if (Parameters[i0].clFilterParameter_ObjectID != 0)
            {
              // Static elements are written as their ObjectID only, with no nested body.
              sw.WriteField("Parameters[" + i0 + "].ObjectID", Parameters[i0].clFilterParameter_ObjectID);
            }
            else
            {
              // The hash is written for every occurrence, but the nested body only for the first.
              // The hash is added to ObjSet after the body is written.
              sw.WriteField("Parameters[" + i0 + "].Hash", Parameters[i0].GetHashCode());
              if (!sw.ObjSet.Contains(Parameters[i0].GetHashCode()))
              {
                Parameters[i0].Serialize(sw, "Parameters[" + i0 + "]");
                sw.ObjSet.Add(Parameters[i0].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("Parameters");
      }
      sw.WriteEndObject(tag_name);
    }

    /// <summary>
    /// Returns null if the text has no root object or the tagged object has no fields. With the
    /// wrong ClassID, a new object with default values is returned.
    /// </summary>
    public static clQuestEventFilter Deserialize(string data, string tag_name, bool isStatic = false)
    {
      if (tag_name == "") tag_name = "clQuestEventFilter";
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem read_obj = sr.RootObject.ReadObject(tag_name);
          try
          {
            if (read_obj != null && read_obj.Fields != null && read_obj.Fields.Count > 0)
            {
              clQuestEventFilter obj = new clQuestEventFilter();
              Int64 cid = read_obj.ReadInt64("ClassID");
              // With a mismatched ClassID the fields are not read, so the returned object keeps
              // its constructor defaults.
              if (cid == 3167224076050122441) obj.Deserialize(read_obj, isStatic);
              return obj;
            }
          }
          catch (Exception ex)
          {
          throw ex;
          }
          finally
          { sr.RootObject.Free(); }
        }
      }
      return null;
    }

    public void Deserialize(ReadItem sr, bool isStatic = false)
    {
      // The list is reset first, so a null ReadItem gives an empty list, not null and not the
      // previous contents.
      Parameters = new List<clFilterParameter>();
      if (sr != null)
      {
        Int32 id_hash = 0;
        Int64 link_id = 0;
        ReadItem sub_obj = null;
        string str;

        // The static id is taken only when isStatic is true. AllStaticObjects keeps the first
        // object stored under an id and does not replace it.
        if (sr.Exists("StaticObjectID") & isStatic)
        {
          clQuestEventFilter_ObjectID = sr.ReadInt64("StaticObjectID");
          if (clQuestEventFilter_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clQuestEventFilter_ObjectID))
            ClassCreator.AllStaticObjects[clQuestEventFilter_ObjectID] = this;
        }
        #region Filter
        eEventFilter Filter = eEventFilter.CreatureKnowledge;
        // An absent or empty Filter leaves CreatureKnowledge; an unparsable name gives the enum's
        // zero value through TryParse.
        str = sr.ReadString("Filter");
        if(!string.IsNullOrEmpty(str)) Enum.TryParse<eEventFilter>(str, out Filter);
        this.Filter = Filter;
        #endregion Filter
        #region Parameters
        sub_obj = sr.ReadObject("Parameters");
        if (sub_obj != null)
        {
          Int32 Parameters_count = sub_obj.ReadInt32("Count");
          // Presized with nulls, so elements with no ObjectID or Hash entry, or with an ObjectID
          // that does not resolve, stay null.
          Parameters = new List<clFilterParameter>(new clFilterParameter[Parameters_count]);
          for (int i = 0; i < Parameters_count; i++)
          {
            if (sub_obj.Exists("Parameters[" + i + "].ObjectID"))
            {
              link_id = sub_obj.ReadInt64("Parameters[" + i + "].ObjectID");
              // A static reference resolves only if the object is already in
              // ClassCreator.StaticObjects; otherwise the slot stays null.
              if (link_id != 0 && ClassCreator.StaticObjects.ContainsKey(link_id)) Parameters[i] = (clFilterParameter)ClassCreator.StaticObjects[link_id];
            }
            else if (sub_obj.Exists("Parameters[" + i + "]") || sub_obj.Exists("Parameters[" + i + "].Hash"))
            {
              id_hash = sub_obj.ReadInt32("Parameters[" + i + "].Hash");
              // A hash already read earlier in this string returns the same instance, which keeps
              // shared elements shared.
              if (id_hash != 0 && sub_obj.StringReader.Exists(id_hash))
                Parameters[i] = (clFilterParameter)sub_obj.StringReader.Objects[id_hash];
              else
              {
                Parameters[i] = new clFilterParameter();
                ReadItem r_obj = sub_obj.ReadObject("Parameters[" + i + "]");
                Parameters[i].Deserialize(r_obj, isStatic);
                // A new element is registered under its hash only after it has been deserialized,
                // so later indices with the same hash reuse it.
                if (id_hash != 0)
                  sub_obj.StringReader.Objects[id_hash] = Parameters[i];
              }
            }
          }
        }
        #endregion Parameters
      }
    }
  } //clQuestEventFilter
} //namespace
