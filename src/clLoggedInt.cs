/*
 * Holds one integer together with a list of log entries, each recording which method changed it
 * and the old and new values. The same state can be persisted in four formats: a plain binary
 * stream, a version-safe binary stream with per-field keys and skip positions, a line-based FSItem
 * text stream (Save/Load), and a tree-structured string form (Serialize/Deserialize). LoadMod and
 * InitMod merge a mod file into an existing object. Every format writes a shared log item in full
 * once and refers to it later by its hash or tag. Items registered in ClassCreator.StaticObjects
 * are written by their static id only. The static constructor builds the ReadField table that the
 * version-safe reader dispatches through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;

namespace LogicEngine
{
  public class clLoggedInt : ISerializeBin // класс логгированного интегера
  {
    /// <summary>
    /// Raised only by the parameterless constructor, with the new instance. The copy constructor
    /// does not chain to it, so cloning never raises this event.
    /// </summary>
    public static Action<clLoggedInt> OnObjectCreated;
    /// <summary>
    /// Set only by Deserialize when isStatic is true and a StaticObjectID field exists;
    /// Static_ObjectID exposes it.
    /// </summary>
    public Int64 clLoggedInt_ObjectID;

    //---------------------------------------------------------------------------
    public int GetCount(string Name)
    {
      // всякие дополнительные утилиты поиска, счета...
      int res = 0;
      // Linear scan over the whole log; an empty log gives 0.
      foreach (var item in Log)
      { if (item.Name == Name) { res++; } }
      return res;
    }
    //---------------------------------------------------------------------------
    public void ClearLog() { Log.Clear(); }
    //---------------------------------------------------------------------------
    //https://stackoverflow.com/questions/2652460/c-sharp-how-to-get-the-name-of-the-current-method-from-code
    public static string GetCurrentMethodName()
    {
      try {
        // Frame 0 is this method and frame 1 is UpdateValue or SetValue, so frame 2 is the method
        // that asked for the change. Any exception here yields an empty name instead of
        // propagating.
        StackFrame st = new StackFrame(2, true);
        return st.GetMethod().Name;
      } catch (Exception) { return ""; }
    }
    //---------------------------------------------------------------------------
    // нужно логгировать кто изменил значение
    public void UpdateValue(int Delta)
    {
      // The name of whatever called UpdateValue; entries are grouped by this name.
      string name = GetCurrentMethodName();
      bool flag = true;
      // The loop does not stop at the first match, so every entry from the same caller is checked.
      // Adjusted entries change in place rather than adding a new entry.
      foreach (var item in Log)
      {
        if (item.Name == name)
        {
          int old_delta = (item.NewValue - item.OldValue);
          // A positive product means both changes go in the same direction. A zero or
          // opposite-sign delta leaves flag true, so a new entry is appended.
          if ((old_delta * Delta) > 0)
          {
            flag = false;
            // Only a larger change of the same sign counts. For example, with an entry 10→13
            // (delta 3), UpdateValue(5) adds 2 to Value and sets NewValue to 15. UpdateValue(2)
            // from the same caller changes nothing at all.
            if (Math.Abs(Delta) > Math.Abs(old_delta))
            {
              int newdelta = (Delta - old_delta);
              Value = Value + newdelta;
              item.NewValue += newdelta;
            }
          }
        }
      }
      if (flag)
      {
        // OldValue is captured before Value is changed on the next line, so this order must stay.
        Log.Add(new clLogItem() { Name = name, OldValue = Value, NewValue = Value + Delta });
        Value = Value + Delta;
      }
    }
    //---------------------------------------------------------------------------
    public void SetValue(int NewValue)
    {
      // Unlike UpdateValue, this always appends and never merges with earlier entries from the
      // same caller.
      Log.Add(new clLogItem() { Name = GetCurrentMethodName(), OldValue = Value, NewValue = NewValue });
      Value = NewValue;
    }
    //---------------------------------------------------------------
    public string EditorObjectName { get; set; }
    // нужно опубликовать Static_ObjectID
    public Int64 Static_ObjectID { get { return clLoggedInt_ObjectID; } }
    //---------------------------------------------------------------
    static Dictionary<string, DReadclLoggedIntField> ReadField = new Dictionary<string, DReadclLoggedIntField>();

    /// <summary>
    /// Registers each field reader under two keys, its HashID key and its HashName key, pointing at
    /// the same delegate. This lets DeserializeFieldVersionSafe fall back to the name key. The keys
    /// must match exactly what SerializeBinVersionSafe writes.
    /// </summary>
    static clLoggedInt()
    {
      {
        var fieldName = Utils.GetHash("Value", "int");
        DReadclLoggedIntField item;
        // clLoggedInt.Value
        ReadField[Utils.GetHash(0x224F835876ACE65E, 0x0000000000000001)] = item = (GBufferReader br, clLoggedInt obj) =>
        {
          // Reads an Int32, matching the bw.Write(Value) in SerializeBinVersionSafe.
          obj.Value = br.ReadInt32();
        };
        ReadField[fieldName] = item;
      }
      {
        var fieldName = Utils.GetHash("Log", "List<clLogItem>");
        DReadclLoggedIntField item;
        // clLoggedInt.Log
        ReadField[Utils.GetHash(0x5A4F839895DBEAB7, 0x6A4F836300A5E72E)] = item = (GBufferReader br, clLoggedInt obj) =>
        {
          // Same tag scheme as DeserializeBin: -1 is null, -2 is a static id, and any other value
          // is a HashID tag. Nested items are read with DeserializeBinVersionSafe instead.
          int tag = 0, count = 0;
          count = br.ReadInt32();
          if (count == -1) // null
            obj.Log = null;
          else
          {
            // читаем коллекцию
            obj.Log = new List<clLogItem>();
            for (int n = 0; n < count; n++)
            {
              tag = br.ReadInt32();
              if (tag == -1) // null
                obj.Log.Add(null);
              else if (tag == -2) // static
              {
                var staticLogitem = br.ReadInt64();
                // A zero or unregistered static id becomes a null entry without any error being
                // logged.
                if (staticLogitem != 0 && ClassCreator.StaticObjects.ContainsKey(staticLogitem))
                  obj.Log.Add((clLogItem)ClassCreator.StaticObjects[staticLogitem]);
                else
                  obj.Log.Add(null);
              }
              else if (br.ContainReadObject(tag))
                obj.Log.Add((clLogItem)br.GetReadObject(tag));
              else
              {
                // Otherwise a class name string precedes the item's data. A name that does not
                // produce a clLogItem adds null.
                var clr = (ClassCreator.Create(br.ReadString()) as clLogItem);
                if (clr != null)
                {
                  // Registered before its own data is read, so a later tag pointing back to this
                  // item resolves to the same instance.
                  br.AddToReadObject(tag, clr);
                  clr.DeserializeBinVersionSafe(br);
                }
                obj.Log.Add(clr);
              }
            }
          }
        };
        ReadField[fieldName] = item;
      }
    } // static constructor

    //---------------------------------------------------------------
    /// <summary>
    /// Локальный хэш Id этого объекта. Каждый объект создается со своим уникальным хэш Id. Используется для более оптимальной работы рекурсивных функций.
    /// </summary>
    private int hashID = 0;
    /// <summary>
    /// Hash-based sets and dictionaries, including the ObjSet checks in Save, CalcMaxSize and
    /// Serialize, key on this per-instance id, not on Value or Log.
    /// </summary>
    public override int GetHashCode() { return HashID; }
    public int HashID
    {
      get
      {
        // Lazy assignment covers instances whose hashID is still 0, such as those made by the copy
        // constructor, which never sets it.
        if (hashID == 0)
          System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
        return hashID;
      }
    }

    //---------------------------------------------------------------
    /// <summary>
    /// Указатель на прототипный объект этого класса. Если этот объект создан не из прототипного объекта, то в нем должно быть PrototypeObject = null;
    /// </summary>
    public clLoggedInt PrototypeObject = null;

    //---------------------------------------------------------------------------
    // поля класса:
    /// <summary>
    /// Значение интегера
    /// </summary>
    public Int32 Value = 0;
    /// <summary>
    /// Список изменений интегера
    /// </summary>
    public List<clLogItem> Log = new List<clLogItem>();

    //---------------------------------------------------------------------------
    // конструктор для создания
    public clLoggedInt()
    {
      // Assigned eagerly here, so HashID's lazy branch is not needed for objects built this way.
      hashID = ClassCreator.NewHash;
      if (OnObjectCreated != null) OnObjectCreated(this);
    }

    /// <summary>
    /// Both list hooks add nothing in this class.
    /// </summary>
    public virtual void GetFieldList(List<object> list, bool goInDeep = false)
    {
    }

    //---------------------------------------------------------------
    public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
    }
    //-----------------------------------------------------------------------
    // деструктор
    ~clLoggedInt()
    {
    }
    //---------------------------------------------------------------------------
    /// <summary>
    /// Инициализация из другого объекта.
    /// </summary>
    public void CopyFrom(clLoggedInt obj)
    {
      // A null source leaves this object unchanged.
      if (obj == null)
        return;
      Value = obj.Value;
      // Shares the source's list instance instead of copying it, so log changes made through
      // either object are seen by both. The copy constructor copies instead.
      Log = obj.Log;
    }

    //---------------------------------------------------------------------------
    /// <summary>
    /// Конструктор - клонирование объекта (глубокое) клонирование.
    /// </summary>
    public clLoggedInt(clLoggedInt obj) // copy init
    {
      // A null source leaves the defaults: Value 0, an empty Log, and hashID 0 until HashID is
      // first read.
      if (obj == null) return; // clLoggedInt::copy
      Value = obj.Value;
      if (obj.Log != null)
      {
        Log = new List<clLogItem>();
        for (int n = 0; n < obj.Log.Count; n++)
        {
          if (obj.Log[n] != null)
          {
            // Registered static items are shared by reference, while other items are cloned with
            // clLogItem's copy constructor. Null slots stay null, so indices are preserved.
            if (ClassCreator.StaticObjects.ContainsKey(obj.Log[n].Static_ObjectID))
            {
              Log.Add(obj.Log[n]);
            }
            else
            {
              Log.Add(new clLogItem(obj.Log[n]));
            }
          }
          else
            Log.Add(null);
        }
      }
      else
        Log = null;
    }
    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для очистки полей объекта.
    /// </summary>
    public void Clear() // clLoggedInt::clear
    {
      // Keeps the same list instance; a null Log stays null.
      Value = 0;
      if (Log != null)
      {
        Log.Clear();
      }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для создания нового объекта и глубокого клонирования его из текущего объекта.
    /// </summary>
    public clLoggedInt Clone()
    {
      return new clLoggedInt(this);
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для сериализации объекта в двоичный файл.
    /// </summary>
    public void SerializeToBinFile(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBin());
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для сериализации объекта в двоичный сжатый архив.
    /// </summary>
    public void SerializeToBinFileZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для сериализации в двоичный вид.
    /// </summary>
    public byte[] SerializeBin()
    {
      // The byte array is taken inside the using block, before the writer is disposed.
      using (var m = new GBufferWriter())
      {
        SerializeBin(m);
        return m.ToArray();
      }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для сериализации в двоичный вид в сжатый массив.
    /// </summary>
    public byte[] SerializeBinZip()
    {
      using (var m = new GBufferWriter())
      {
        SerializeBin(m);
        var data = m.ToArray();
        return Utils.CompressData(data);
      }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для сериализации в двоичный поток из уже прогретого потока.
    /// </summary>
    public void SerializeBin(GBufferWriter bw) // clLoggedInt::save to bin
    {
      // Layout: class name, Int32 Value, Int32 count (-1 for a null list), then one tag per item.
      // For example, Value 7 with log [null, static 42] writes "clLoggedInt", 7, 2, -1, -2, 42.
      // The readers consume the class name before calling DeserializeBin(GBufferReader).
      bw.Write("clLoggedInt");
      bw.Write(Value);
      if (Log == null) bw.Write((int)-1);
      else
      {
        bw.Write(Log.Count);
        for (int i = 0; i < Log.Count; i++)
        {
          if (Log[i] == null) bw.Write((int)-1);
          else if (Log[i].Static_ObjectID != 0)
          {
            bw.Write((int)-2);
            bw.Write(Log[i].Static_ObjectID);
          }
          else
          {
            // HashID doubles as the reference tag. The first occurrence writes the tag plus the
            // item's own serialization; later occurrences of the same item write only the tag.
            var hash_Log = Log[i].HashID;
            bw.Write(hash_Log);
            if (!bw.ContainSavedObject(hash_Log))
            {
              // Marked as saved before its body is written, so a reference back to this item from
              // inside it is written as a tag only.
              bw.AddToSaveObject(hash_Log);
              Log[i].SerializeBin(bw);
            }
          }
        }
      }
    }
    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для сериализации в Version Safe-формат бинарного файла.
    /// </summary>
    public void SerializeToBinFileVersionSafe(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для сериализации в Version Safe-формат бинарного сжатого архива.
    /// </summary>
    public void SerializeToBinFileVersionSafeZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для сериализации в Version Safe-формат в двоичный вид.
    /// </summary>
    public byte[] SerializeBinVersionSafe()
    {
      using (var m = new GBufferWriter())
      {
        SerializeBinVersionSafe(m);
        return m.ToArray();
      }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для сериализации в Version Safe-формат в двоичный вид в сжатый массив.
    /// </summary>
    public byte[] SerializeBinVersionSafeZip()
    {
      using (var m = new GBufferWriter())
      {
        SerializeBinVersionSafe(m);
        return Utils.CompressData(m.ToArray());
      }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для сериализации в Version Safe-формат в двоичный поток из уже прогретого потока.
    /// </summary>
    public void SerializeBinVersionSafe(GBufferWriter bw) // clLoggedInt::save to bin
    {
      // Layout: class name, field count, then for each field its HashID key, HashName key, an
      // Int32 end-position slot, and the payload.
      bw.Write("clLoggedInt"); // Class
      bw.Write((int)2); // Fields count
      {
        bw.Write(Utils.GetHash(0x224F835876ACE65E, 0x0000000000000001)); // HashID
        bw.Write(Utils.GetHash("Value", "int")); // HashName
        // Placeholder for the position just past this field's payload. DeserializeFieldVersionSafe
        // seeks there to skip a field it cannot match.
        var pos = bw.Position; bw.Write((int)0);
        bw.Write(Value);
        // Seeks back, overwrites the placeholder with the end position, then returns to the end so
        // writing continues after the payload.
        var oldpos = bw.Position; bw.Position = pos; bw.Write(oldpos); // write size
        bw.Position = oldpos;
      }
      {
        // These two keys are the ones registered in the static constructor for Log; they must stay
        // identical on both sides.
        bw.Write(Utils.GetHash(0x5A4F839895DBEAB7, 0x6A4F836300A5E72E)); // HashID
        bw.Write(Utils.GetHash("Log", "List<clLogItem>")); // HashName
        var pos = bw.Position; bw.Write((int)0);
        // Same tag encoding as SerializeBin, but nested items are written in version-safe form.
        if (Log == null) bw.Write((int)-1);
        else
        {
          bw.Write(Log.Count);
          for (int i = 0; i < Log.Count; i++)
          {
            if (Log[i] == null) bw.Write((int)-1);
            else if (Log[i].Static_ObjectID != 0)
            {
              bw.Write((int)-2);
              bw.Write(Log[i].Static_ObjectID);
            }
            else
            {
              var hash_Log = Log[i].HashID;
              bw.Write(hash_Log);
              if (!bw.ContainSavedObject(hash_Log))
              {
                bw.AddToSaveObject(hash_Log);
                Log[i].SerializeBinVersionSafe(bw);
              }
            }
          }
        }
        var oldpos = bw.Position; bw.Position = pos; bw.Write(oldpos); // write size
        bw.Position = oldpos;
      }
    }
    //-----------------------------------------------------------------------
    /// <summary>
    /// Загрузка из файла, если файл существует.
    /// </summary>
    public void DeserializeFromBinFile(string fileName)
    {
      // A missing file is silently ignored and the object keeps its current state.
      if (File.Exists(fileName))
      {
        DeserializeBin(File.ReadAllBytes(fileName));
      }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Загрузка двоичного сжатого файла из файла, если файл существует.
    /// </summary>
    public void DeserializeFromBinFileZip(string fileName)
    {
      if (File.Exists(fileName))
      {
        DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Десериализация из двоичного массива.
    /// </summary>
    public void DeserializeBin(byte[] data)
    {
      using (var m = new GBufferReader(data, 0))
      {
        // Skips the leading class-name string without checking it; the stream overload expects to
        // start at Value.
        m.ReadString();
        DeserializeBin(m);
      }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Десериализация из двоичного сжатого массива.
    /// </summary>
    public void DeserializeBinZip(byte[] data)
    {
      var unzipData = Utils.DecompressData(data);
      using (var m = new GBufferReader(unzipData, 0))
      {
        m.ReadString();
        DeserializeBin(m);
      }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для десериализации из открытого двоичного потока.
    /// </summary>
    public void DeserializeBin(GBufferReader br) // clLoggedInt::load from bin
    {
      int tag = 0, count = 0;
      Value = br.ReadInt32();
      count = br.ReadInt32();
      // -1 restores a null list, so null and empty lists survive a round trip differently.
      if (count == -1) // null
        Log = null;
      else
      {
        // читаем коллекцию
        Log = new List<clLogItem>();
        for (int n = 0; n < count; n++)
        {
          tag = br.ReadInt32();
          if (tag == -1) // null
            Log.Add(null);
          else if (tag == -2) // static
          {
            var staticLogitem = br.ReadInt64();
            if (staticLogitem != 0 && ClassCreator.StaticObjects.ContainsKey(staticLogitem))
              Log.Add((clLogItem)ClassCreator.StaticObjects[staticLogitem]);
            else
              Log.Add(null);
          }
          else if (br.ContainReadObject(tag))
            Log.Add((clLogItem)br.GetReadObject(tag));
          else
          {
            var clr = (ClassCreator.Create(br.ReadString()) as clLogItem);
            if (clr != null)
            {
              br.AddToReadObject(tag, clr);
              // Registered before its data is read, for the same reason as in the version-safe
              // reader.
              clr.DeserializeBin(br);
            }
            Log.Add(clr);
          }
        }
      }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Десериализация из двоичного массива с возвращением десериализованного объекта.
    /// </summary>
    public static clLoggedInt DeserializeObject(byte[] data)
    {
      using (var m = new GBufferReader(data, 0))
      {
        m.ReadString();
        return DeserializeObject(m);
      }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Десериализация из двоичного потока с возвращением десериализованного объекта.
    /// </summary>
    public static clLoggedInt DeserializeObject(GBufferReader br)
    {
      // Built with the parameterless constructor, so a hash is assigned and OnObjectCreated fires
      // before any data is read.
      var res = new clLoggedInt();
      res.DeserializeBin(br);
      return res;
    }

    //-----------------------------------------------------------------------
    delegate void DReadclLoggedIntField(GBufferReader br, clLoggedInt obj);

    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для десериализации в Version safe-формате из открытого двоичного потока. 
    /// Работает медленнее, чем в обычном, но загружает всегда, даже если в классах произошли изменения.
    /// </summary>
    /// <param name="br">Двоичный поток.</param>
    public bool DeserializeBinVersionSafe(GBufferReader br)
    {
      // Any exception is recorded through Error.AddError and turns the result into false. Fields
      // read before the failure keep their new values.
      bool res = true;
      try
      {
        // The field count comes from the stream, not from this class, so files written with more
        // or fewer fields can still be walked.
        int count = br.ReadInt32();
        for (int i = 0; i < count; i++)
        {
          DeserializeFieldVersionSafe(br);
        }
      }
      catch (Exception e)
      { res = false; Error.AddError(e.Message, ""); }
      return res;
    }

    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
      // Lookup tries the HashID key first, then the HashName key. If both miss, two errors are
      // logged and reading jumps to the stored end position of that field.
      var fieldHashId = br.ReadString();
      var fieldHashName = br.ReadString();
      var filePos = br.ReadInt32();
      if (ReadField.ContainsKey(fieldHashId))
        ReadField[fieldHashId](br, this);
      else
      {
        Error.AddError("DeserializeBinVersionSafe: HashID clLoggedInt." + fieldHashName + " not found. Try load by hashName...", "");
        if (ReadField.ContainsKey(fieldHashName))
          ReadField[fieldHashName](br, this);
        else
        {
          Error.AddError("DeserializeBinVersionSafe: HashName clLoggedInt." + fieldHashName + " not found. Goto next field.", "");
          // Skipping relies on filePos being the absolute end position patched in by
          // SerializeBinVersionSafe, not a length.
          br.Position = filePos;
        }
      }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для десериализации в Version safe-формат заархивированного файла.
    /// </summary>
    public void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if (File.Exists(fileName))
      {
        // The byte-array overload returns nothing, so failures from these file wrappers are
        // visible only through Error.
        DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для десериализации в Version safe-формат из файла в текущий объект.
    /// </summary>
    public void DeserializeFromBinFileVersionSafe(string fileName)
    {
      if (File.Exists(fileName))
      {
        DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
      }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для десериализации в Version safe-формат массива в текущий объект.
    /// </summary>
    public void DeserializeBinVersionSafe(byte[] data)
    {
      using (var m = new GBufferReader(data, 0))
      {
        // Skips the class name; the stream overload then starts at the field count.
        m.ReadString();
        DeserializeBinVersionSafe(m);
      }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для десериализации в Version safe-формат сжатого массива в текущий объект.
    /// </summary>
    public void DeserializeBinVersionSafeZip(byte[] data)
    {
      var unzipData = Utils.DecompressData(data);
      using (var m = new GBufferReader(unzipData, 0))
      {
        m.ReadString();
        DeserializeBinVersionSafe(m);
      }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для десериализации в Version safe-формат  из массива в новый объект.
    /// </summary>
    public static clLoggedInt DeserializeObjectVersionSafe(byte[] data)
    {
      using (var m = new GBufferReader(data, 0))
      {
        m.ReadString();
        return DeserializeObjectVersionSafe(m);
      }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Метод для десериализации в Version safe-формат  из массива в новый объект.
    /// </summary>
    public static clLoggedInt DeserializeObjectVersionSafe(GBufferReader br)
    {
      var res = new clLoggedInt();
      res.DeserializeBinVersionSafe(br);
      return res;
    }
    //---------------------------------------------------------------------------
    /// <summary>
    /// Метод для рассчета количества-размера объекта для динамических объектов.
    /// </summary>
    public void CalcMaxSize(ProgressCalc pc)
    {
      // Counts one progress step per FSItem that Save writes. Start and end are counted through
      // MaxValue, and everything else through IncMax. For example, Value 5 with Log [null] gives
      // 7, matching Save's seven writes: object, Value, Log header, Count, Log[0] null, Log end,
      // object end.
      pc.MaxValue += 1;
      if (Value != 0) pc.IncMax(1);
      if (Log != null)
      {
        pc.IncMax(1);
        pc.IncMax(1);
        {
          for (int j = 0; j < Log.Count; j++)
          {
            if (Log[j] != null)
            {
              // Static items are a single reference line; a shared item is counted in full only
              // the first time its hash enters pc.ObjSet.
              if (Log[j].clLogItem_ObjectID != 0)
              {
                pc.IncMax(1);
              }
              else
              {
                if (!pc.ObjSet.Contains(Log[j].GetHashCode()))
                {
                  pc.ObjSet.Add(Log[j].GetHashCode());
                  Log[j].CalcMaxSize(pc);
                }
                else
                  pc.IncMax(1);
              }
            }
            else
              pc.IncMax(1);
          }
        }
        pc.IncMax(1);
      }
      pc.MaxValue += 1;
    }

    /// <summary>
    /// Sets up the progress total first (when a ProgressCalc is given), builds the whole text in
    /// memory, then writes the file in one call.
    /// </summary>
    public void Save(string fileName, ProgressCalc prg = null)
    {
      if (prg != null)
        CalcMaxSize(prg);
      byte[] data = null;
      using (FileStringSaver fs = new FileStringSaver(prg))
      {
        // The root is written with name clLoggedInt, a class id, and this object's hash formatted
        // as unsigned.
        Save(fs, "clLoggedInt", "6B6A14A2736A5B93", ((uint)GetHashCode()).ToString());
        data = fs.ToArray();
      }
      File.WriteAllBytes(fileName, data);
    }

    /// <summary>
    /// Uses the FileStringSaver constructor that takes the file name, instead of collecting bytes
    /// and writing them here.
    /// </summary>
    public void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if (prg != null)
        CalcMaxSize(prg);
      using (FileStringSaver fs = new FileStringSaver(fileName, prg))
      {
        Save(fs, "clLoggedInt", "6B6A14A2736A5B93", ((uint)GetHashCode()).ToString());
      }
    }

    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      // With an objID the start line also carries FieldType, ClassID and FieldID. Nested items are
      // saved with an empty objID, so they get only name, key and hash.
      if (objID != "")
        fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "6B6A14A2736A5B93", FieldID = objID, KeyValue = key, Hash = objHash });
      else
        fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
      {
        // A zero Value is not written. Load then leaves Value as it was, which is 0 only on a
        // fresh object.
        if (Value != 0)
        {
          fs.Write(new FSItem('P') { Name = "Value", FieldType = "Int", FieldID = "224F835876ACE65E", Value = Value.ToString() });
        }
      }
      {
        if (Log != null)
        {
          // The Count line must come right after this header; Load reads exactly one line after it
          // as the count.
          fs.Write(new FSItem('O') { Name = "Log", FieldID = "5A4F839895DBEAB7", ListType = "List", FieldType = "Class", ClassID = "6A4F836300A5E72E", Hash = ((uint)Log.GetHashCode()).ToString() });
          fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Log.Count.ToString() });
          {
            for (int j = 0; j < Log.Count; j++)
            {
              if (Log[j] != null)
              {
                if (Log[j].clLogItem_ObjectID != 0)
                {
                  // Static items are written as a reference line with StaticID only.
                  fs.Write(new FSItem('P') { Name = "Log[" + j + "]", StaticID = Log[j].clLogItem_ObjectID.ToString() });
                }
                else
                {
                  // A shared item is written in full once and referenced by hash afterwards. The
                  // hash is the item's HashID.
                  if (!fs.ObjSet.Contains(Log[j].GetHashCode()))
                  {
                    fs.ObjSet.Add(Log[j].GetHashCode());
                    Log[j].Save(fs, "Log[" + j + "]", "", ((uint)Log[j].GetHashCode()).ToString());
                  }
                  else
                    fs.Write(new FSItem('P') { Name = "Log[" + j + "]", Hash = ((uint)Log[j].GetHashCode()).ToString() });
                }
              }
              else
              {
                // A 'P' line with no StaticID or Hash. Load leaves that slot null because a 'P'
                // line never creates an object.
                fs.Write(new FSItem('P') { Name = "Log[" + j + "]", Value = "null" });
              }
            }
          }
          // The Log end line; Load's item loop and its skip loop both stop on an 'E' line with
          // this FieldID.
          fs.Write(new FSItem('E') { Name = "Log", FieldID = "5A4F839895DBEAB7" });
        }
      }
      // Load returns at the first 'E' line it meets at its own level, which for nested items is
      // this line.
      fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }

    /// <summary>
    /// Reads the whole file into memory first; LoadStr instead hands the file name to the loader.
    /// </summary>
    public void Load(string fileName, ProgressCalc prg = null)
    {
      if (File.Exists(fileName))
      {
        var data = File.ReadAllBytes(fileName);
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
      // The root start line written by Save carries a FieldID matching neither case below, so it
      // falls through and is ignored.
      while (!sr.EndFile)
      {
        FSItem line = sr.Read();
        // Reaching any 'E' line at this level ends the object; nested objects and lists consume
        // their own end lines first.
        if (line.Mode == 'E')
          return;
        switch (line.FieldID)
        {
          case "224F835876ACE65E":
            {
              // Value is taken only when FieldType is Int. A line with this FieldID but another
              // type is skipped, along with everything up to an 'E' line carrying the same
              // FieldID.
              if (line.FieldType == "Int")
              {
                if (!(line.Mode == 'E' && line.FieldID == "224F835876ACE65E"))
                  Value = line.AsInt();
              }
              else if (line.Mode != 'E' || line.Mode == 'E' && line.FieldID != "224F835876ACE65E")
              {
                do
                  line = sr.Read();
                while ((line.Mode != 'E' || line.FieldID != "224F835876ACE65E") && !sr.EndFile);
              }
            }
            break;
          case "5A4F839895DBEAB7":
            {
              // The list is loaded only when list type, field type and class id all match.
              // Otherwise the skip below discards it.
              if (line.ListType == "List" && line.FieldType == "Class" && line.ClassID == "6A4F836300A5E72E")
              {
                line = sr.Read();
                // A count that fails to parse gives 0. The list is pre-sized with nulls and filled
                // by index, so count "3" starts as [null, null, null].
                int count = 0; int.TryParse(line.Value, out count); Log = new List<clLogItem>(new clLogItem[count]);
                for (int i = 0; i < count; i++)
                {
                  line = sr.Read();
                  // Hitting the Log end line early stops the loop; the remaining slots stay null.
                  if (line.Mode == 'E' && line.FieldID == "5A4F839895DBEAB7")
                    break;
                  long sid = 0; uint hash = 0; clLogItem obj = null;
                  if (line.StaticID != null && line.StaticID != "" && line.StaticID != "0") Int64.TryParse(line.StaticID, out sid);
                  // A known static id wins. An unknown one falls through to the hash lookup.
                  if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                    obj = (clLogItem)ClassCreator.StaticObjects[sid];
                  else
                  {
                    if (line.Hash != null && line.Hash != "" && line.Hash != "0") uint.TryParse(line.Hash, out hash);
                    // A hash already loaded reuses that instance, keeping shared items shared.
                    if (hash != 0 && sr.Exists(hash))
                      obj = (clLogItem)sr.Objects[hash];
                    else if (line.Mode != 'P')
                    {
                      // Only a start ('O') line creates a new item. It is registered under its
                      // hash before Load so later references resolve, and obj.Load consumes lines
                      // up to the item's end line. A 'P' line with an unknown hash leaves null.
                      obj = new clLogItem();
                      if (hash != 0) sr.Objects[hash] = obj;
                      obj.Load(sr);
                    }
                  }
                  Log[i] = obj;
                }
              }
              // After the loop, line is either the Log end line (break) or the last item line or
              // the Count line. In the latter cases, this reads forward to the end line, so the
              // Log end line is consumed exactly once.
              if (line.Mode != 'E' || line.Mode == 'E' && line.FieldID != "5A4F839895DBEAB7")
              {
                do
                  line = sr.Read();
                while ((line.Mode != 'E' || line.FieldID != "5A4F839895DBEAB7") && !sr.EndFile);
              }
            }
            break;
        }
      }
    }

    #region Mod
    /// <summary>
    /// Applies the mod only when a clLoggedInt object with at least one field is found. Free in the
    /// finally block runs whether or not applying throws.
    /// </summary>
    public void LoadMod(string data)
    {
      using (var sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          var root = sr.RootObject.ReadObject("clLoggedInt");
          try
          {
            if (root != null && root.Fields != null && root.Fields.Count > 0)
            {
              LoadMod(root);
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

    public void LoadMod(ReadItem sr)
    {
      // Merges into the current state rather than replacing it.
      if (sr == null) return;
      int hash = 0;
      long sid = 0;
      ReadItem obj = null;
      ReadItem root = null;
      // Value is overwritten only when the mod names it.
      if (sr.Exists("Value"))
      {
        Value = sr.ReadInt32("Value");
      }
      root = sr.ReadObject("Log");
      if (root != null)
      {
        foreach (var kv in root.Fields)
        {
          // Mod entries without a StaticObjectID, or with 0, are ignored entirely.
          long statObjID = 0;
          if (kv.Value.Exists("StaticObjectID"))
            statObjID = kv.Value.ReadInt64("StaticObjectID");
          if (statObjID != 0)
          {
            clLogItem item = null;
            // Matches existing items by static id; the first match wins.
            foreach (var itm in Log)
              if (itm != null && itm.Static_ObjectID == statObjID)
              { item = itm; break; }
            if (item != null)
            {
              item.LoadMod(kv.Value);
            }
            else
            {
              if (sr.Exists("Log"))
              {
                // An unmatched static id appends a new item built from the mod data.
                item = new clLogItem();
                item.LoadMod(kv.Value);
                Log.Add(item);
                if (kv.Value.Exists("StaticObjectID"))
                {
                  // Registered under its static id in both static registries, replacing any
                  // existing entry with the same id.
                  item.clLogItem_ObjectID = kv.Value.ReadInt64("StaticObjectID");
                  ClassCreator.StaticObjects[item.clLogItem_ObjectID] = item;
                  ClassCreator.AllStaticObjects[item.clLogItem_ObjectID] = item;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Same parse-and-free wrapper as LoadMod, but dispatching to InitMod.
    /// </summary>
    public void InitMod(string data)
    {
      using (var sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          var root = sr.RootObject.ReadObject("clLoggedInt");
          try
          {
            if (root != null && root.Fields != null && root.Fields.Count > 0)
            {
              InitMod(root);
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

    /// <summary>
    /// Unlike LoadMod, this leaves Value alone and never adds items; it only forwards mod data to
    /// existing items matched by static id.
    /// </summary>
    public void InitMod(ReadItem sr)
    {
      if (sr == null) return;
      int hash = 0;
      long sid = 0;
      ReadItem obj = null;
      ReadItem root = null;
      root = sr.ReadObject("Log");
      if (root != null)
      {
        foreach (var kv in root.Fields)
        {
          long statObjID = 0;
          if (kv.Value.Exists("StaticObjectID"))
            statObjID = kv.Value.ReadInt64("StaticObjectID");
          if (statObjID != 0)
          {
            clLogItem item = null;
            foreach (var itm in Log)
              if (itm != null && itm.Static_ObjectID == statObjID)
              { item = itm; break; }
            if (item != null)
            {
              item.InitMod(kv.Value);
            }
          }
        }
      }
    }
    #endregion Mod

    #region LoadSave

    public string Serialize(string tag_name)
    {
      // An empty tag falls back to the class name, and Deserialize applies the same default, so
      // both sides agree.
      if (tag_name == "") tag_name = "clLoggedInt";
      using (GStringWriter sw = new GStringWriter())
      {
        Serialize(sw, tag_name);
        return sw.ToString();
      }
    }

    public void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name == "") tag_name = "clLoggedInt";
      if (sw == null) sw = new GStringWriter();
      sw.WriteObject(tag_name);
      // Deserialize compares this constant and skips field loading on any other value.
      sw.WriteField("ClassID", 3409087814669886637L);
      // Always written, even when zero, unlike Save.
      sw.WriteField("Value", Value);
      if (Log != null)
      {
        sw.WriteObject("Log");
        sw.WriteField("Count", Log.Count);
        for (int i = 0; i < Log.Count; i++)
        {
          if (Log[i] != null)
          {
            // Static items are written only as an ObjectID field. Null items write nothing but
            // still count in Count, so the reader leaves their slots null.
            if (Log[i].clLogItem_ObjectID != 0)
              sw.WriteField("Log[" + i + "].ObjectID", Log[i].clLogItem_ObjectID);
            else
            {
              // The Hash field is written at every index; the full object only at the first index
              // for that hash, so later indices carry just the hash.
              sw.WriteField("Log[" + i + "].Hash", Log[i].GetHashCode());
              if (!sw.ObjSet.Contains(Log[i].GetHashCode()))
              {
                Log[i].Serialize(sw, "Log[" + i + "]");
                {
                  sw.ObjSet.Add(Log[i].GetHashCode());
                }
              }
            }
          }
        }
        sw.WriteEndObject("Log");
      }
      sw.WriteEndObject(tag_name);
    }

    //------------------------------------------------------------------
    /// <summary>
    /// Создание нового объекта и загрузка из строки в локальном формате
    /// </summary>
    /// <param name="data">блок подисположения сериализованного объекта</param>
    public static clLoggedInt Deserialize(string data, string tag_name, bool isStatic = false)
    {
      // Returns null when there is no root or the named object has no fields. A ClassID mismatch
      // still returns a new object, with defaults only.
      if (tag_name == "") tag_name = "clLoggedInt";
      using (var sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          var root = sr.RootObject.ReadObject(tag_name);
          try
          {
            if (root != null && root.Fields != null && root.Fields.Count > 0)
            {
              clLoggedInt cla = new clLoggedInt();
              long classID = root.ReadInt64("ClassID");
              if (classID == 3409087814669886637L)
                cla.Deserialize(root, isStatic);
              return cla;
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

    //------------------------------------------------------------------
    /// <summary>
    /// Загрузка из строки в локальном формате
    /// </summary>
    /// <param name="sr">блок подисположения сериализованного объекта</param>
    public void Deserialize(ReadItem sr, bool isStatic = false)
    {
      // Reset first, so a null sr or a missing Log object yields an empty list, never null.
      Log = new List<clLogItem>();
      if (sr != null)
      {
        int hash = 0;
        long sid = 0;
        ReadItem root = null;
        // Both operands are evaluated. The id is read only when isStatic is set and the field
        // exists, and an id already present in AllStaticObjects keeps its first owner.
        if (sr.Exists("StaticObjectID") & isStatic)
        {
          clLoggedInt_ObjectID = sr.ReadInt64("StaticObjectID");
          if (clLoggedInt_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clLoggedInt_ObjectID))
            ClassCreator.AllStaticObjects[clLoggedInt_ObjectID] = this;
        }
        Value = sr.ReadInt32("Value");

        root = sr.ReadObject("Log");
        if (root != null)
        {
          int cnt = root.ReadInt32("Count");
          // Pre-sized with nulls so entries can be filled by index.
          Log = new List<clLogItem>(new clLogItem[cnt]);
          for (int i = 0; i < cnt; i++)
          {
            // сначала ищем ссылки на статические объекты
            if (root.Exists("Log[" + i + "].ObjectID"))
            {
              sid = root.ReadInt64("Log[" + i + "].ObjectID");
              // An unknown or zero static id leaves the slot null.
              if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                Log[i] = (clLogItem)ClassCreator.StaticObjects[sid];
            }
            else
          if (root.Exists("Log[" + i + "]") || root.Exists("Log[" + i + "].Hash") )
            {
              // For example, item A at indices 0 and 2 is written as Log[0].Hash = h plus the
              // Log[0] object, then Log[2].Hash = h. Index 0 finds h unknown, builds A and
              // registers it. Index 2 finds h and reuses the same instance.
              hash = root.ReadInt32("Log[" + i + "].Hash");
              if (hash != 0 && root.StringReader.Exists(hash))
              {
                Log[i] = (clLogItem)root.StringReader.Objects[hash];
              }
              else
              {
                Log[i] = new clLogItem();
                var loadObj = root.ReadObject("Log[" + i + "]");
                Log[i].Deserialize(loadObj, isStatic);
                // Registered after loading, under the hash from the Hash field; a zero hash is
                // never registered.
                if (hash != 0)
                  root.StringReader.Objects[hash] = Log[i];
              }
            }
          }
        }
      }
    }
    #endregion LoadSave
  } // class
} // namespace
