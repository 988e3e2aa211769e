/*
 * Holds one ability's data (priority, modifier flags, event types, an optional counter ability, a
 * name tag, text, visibility and stack mode) and converts it between four forms. These are a
 * positional binary stream, a version-safe binary stream whose fields carry lookup keys and end
 * positions, an itemised text format handled by FileStringSaver and FileStringLoader, and a keyed
 * text tree that also carries patches. In each form, static objects travel as their ID and resolve
 * against ClassCreator's registries. Other shared objects are written once and then referenced by
 * hash. Each writer and its reader must keep the same order and markers.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace LogicEngine
{
  /// <summary>
  /// Reference fields use one binary scheme throughout: -1 means null, and -2 is followed by a
  /// static object ID. Any other int is the object's HashID; the class name and the full object
  /// follow it only the first time that hash is written to the stream.
  /// </summary>
  public class clAbility : BaseObject, ISerializeBin, IAbility
  {
    // Создание объектов с определенными свойствами
    public static Action<clAbility> OnObjectCreated = null;
    // Статические объекты
    public long clAbility_ObjectID;

    // Бинарный десериализатор-читатель
    private delegate void DReadclAbilityField(GBufferReader br, clAbility obj);
    /// <summary>
    /// Reader delegates for the version-safe format, keyed by the string Utils.GetHash builds from
    /// a field's name and type. Each delegate reads exactly the bytes its matching writer block
    /// emits. Adding a field needs an entry here, a writer block, an alias in the static
    /// constructor and a new field count.
    /// </summary>
    private static Dictionary<string, DReadclAbilityField> ReadField = new Dictionary<string, DReadclAbilityField>()
    {
      { Utils.GetHash("ID", "long"), (br, obj) => { obj.ID = br.ReadInt64();}},
      { Utils.GetHash("AbItems", "List<clAbilityItem>"), (br, obj) =>
      {
        int ftype = 0;
        int lCount = 0;
        // A count of -1 stands for a null list, while 0 gives an empty list; each element then
        // starts with its own int marker.
        lCount = br.ReadInt32();
        if (lCount == -1) obj.AbItems = null;
        else
        {
          obj.AbItems = new List<clAbilityItem>();
          for (int i = 0; i < lCount; i++)
          {
            ftype = br.ReadInt32();
            if (ftype == -1) obj.AbItems.Add((clAbilityItem)null);
            else if (ftype == -2) 
            {
              // A static reference resolves only if that ID is already registered in
              // ClassCreator.StaticObjects at read time; an unknown or zero ID yields a null
              // element, not an error.
              long staticID = br.ReadInt64();
              if ((staticID != 0) && (ClassCreator.StaticObjects.ContainsKey(staticID)))
                obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticID]);
              else
                obj.AbItems.Add((clAbilityItem)null);
            }
            else if(br.ContainReadObject(ftype)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(ftype));
            else
            {
              // First sight of this hash: the element's class name comes next and
              // ClassCreator.Create builds the instance from it; a name that yields no
              // clAbilityItem stores a null.
              clAbilityItem o = ClassCreator.Create(br.ReadString()) as clAbilityItem;
              if (o != null)
              {
                // The instance is registered under its hash before its fields are read, so a
                // reference back to it inside its own data resolves to this same object.
                br.AddToReadObject(ftype, o);
                o.DeserializeBinVersionSafe(br);
              }
              obj.AbItems.Add(o);
            }
          }
        }
      } },
      { Utils.GetHash("Priority", "int"), (br, obj) => { obj.Priority = br.ReadInt32();}},
      { Utils.GetHash("ModFlagList", "List<clModificatorFlag>"), (br, obj) =>
      {
        int ftype = 0;
        int lCount = 0;
        // Same list encoding and resolution steps as the AbItems reader, applied to
        // clModificatorFlag elements.
        lCount = br.ReadInt32();
        if (lCount == -1) obj.ModFlagList = null;
        else
        {
          obj.ModFlagList = new List<clModificatorFlag>();
          for (int i = 0; i < lCount; i++)
          {
            ftype = br.ReadInt32();
            if (ftype == -1) obj.ModFlagList.Add((clModificatorFlag)null);
            else if (ftype == -2) 
            {
              long staticID = br.ReadInt64();
              if ((staticID != 0) && (ClassCreator.StaticObjects.ContainsKey(staticID)))
                obj.ModFlagList.Add((clModificatorFlag)ClassCreator.StaticObjects[staticID]);
              else
                obj.ModFlagList.Add((clModificatorFlag)null);
            }
            else if(br.ContainReadObject(ftype)) obj.ModFlagList.Add((clModificatorFlag)br.GetReadObject(ftype));
            else
            {
              clModificatorFlag o = ClassCreator.Create(br.ReadString()) as clModificatorFlag;
              if (o != null)
              {
                br.AddToReadObject(ftype, o);
                o.DeserializeBinVersionSafe(br);
              }
              obj.ModFlagList.Add(o);
            }
          }
        }
      } },
      { Utils.GetHash("EventTypes", "List<clEventType>"), (br, obj) =>
      {
        int ftype = 0;
        int lCount = 0;
        // Same list encoding and resolution steps as the AbItems reader, applied to clEventType
        // elements.
        lCount = br.ReadInt32();
        if (lCount == -1) obj.EventTypes = null;
        else
        {
          obj.EventTypes = new List<clEventType>();
          for (int i = 0; i < lCount; i++)
          {
            ftype = br.ReadInt32();
            if (ftype == -1) obj.EventTypes.Add((clEventType)null);
            else if (ftype == -2) 
            {
              long staticID = br.ReadInt64();
              if ((staticID != 0) && (ClassCreator.StaticObjects.ContainsKey(staticID)))
                obj.EventTypes.Add((clEventType)ClassCreator.StaticObjects[staticID]);
              else
                obj.EventTypes.Add((clEventType)null);
            }
            else if(br.ContainReadObject(ftype)) obj.EventTypes.Add((clEventType)br.GetReadObject(ftype));
            else
            {
              clEventType o = ClassCreator.Create(br.ReadString()) as clEventType;
              if (o != null)
              {
                br.AddToReadObject(ftype, o);
                o.DeserializeBinVersionSafe(br);
              }
              obj.EventTypes.Add(o);
            }
          }
        }
      } },
      { Utils.GetHash("Counter", "clAbility"), (br, obj) =>
      {
        int ftype = 0;
        // Counter is a single reference, so the marker scheme is used directly with no count in
        // front: -1 null, -2 static ID, a known hash, or a new object built from its class name.
        ftype = br.ReadInt32();
            if (ftype == -1) obj.Counter = null;
        else if (ftype == -2) 
        {
          long staticID = br.ReadInt64();
          if ((staticID != 0) && (ClassCreator.StaticObjects.ContainsKey(staticID)))
            obj.Counter = (clAbility)ClassCreator.StaticObjects[staticID];
          else
            obj.Counter = null;
        }
        else if(br.ContainReadObject(ftype)) obj.Counter = (clAbility)br.GetReadObject(ftype);
        else
        {
          obj.Counter = ClassCreator.Create(br.ReadString()) as clAbility;
          if (obj.Counter != null)
          {
            br.AddToReadObject(ftype, obj.Counter);
            obj.Counter.DeserializeBinVersionSafe(br);
          }
        }
      } },
      { Utils.GetHash("Name", "long"), (br, obj) => { obj.Name_TagID = br.ReadInt64();}},
      { Utils.GetHash("Text", "string"), (br, obj) => { obj.Text = br.ReadString();}},
      { Utils.GetHash("Visibility", "bool"), (br, obj) => { obj.Visibility = br.ReadBool();}},
      { Utils.GetHash("StackMode", "eStackMode"), (br, obj) => { obj.StackMode = (eStackMode)br.ReadInt32();}},
    };

    // Те же читатели полей, доступные по хешу идентификаторов поля и типа
    static clAbility()
    {
      // Static field initializers run before this body, so ReadField already holds the name-based
      // readers. Each line adds the same delegate under a second key built by Utils.GetHash from
      // two numbers. SerializeBinVersionSafe writes that key as each field's ID, so a field is
      // found by ID first and by name-and-type as the fallback.
      ReadField[Utils.GetHash(3567536618255688389L, 8L)] = ReadField[Utils.GetHash("ID", "long")];
      ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")];
      ReadField[Utils.GetHash(3281021393030219262L, 1L)] = ReadField[Utils.GetHash("Priority", "int")];
      ReadField[Utils.GetHash(9189744690655004769L, 5584605377875631963L)] = ReadField[Utils.GetHash("ModFlagList", "List<clModificatorFlag>")];
      ReadField[Utils.GetHash(1711286403507653162L, 469252501828504808L)] = ReadField[Utils.GetHash("EventTypes", "List<clEventType>")];
      ReadField[Utils.GetHash(8817084254397258577L, 6558119227042850098L)] = ReadField[Utils.GetHash("Counter", "clAbility")];
      ReadField[Utils.GetHash(2191150985399961433L, 8L)] = ReadField[Utils.GetHash("Name", "long")];
      ReadField[Utils.GetHash(5433739439006483751L, 4L)] = ReadField[Utils.GetHash("Text", "string")];
      ReadField[Utils.GetHash(2254266298630938209L, 3L)] = ReadField[Utils.GetHash("Visibility", "bool")];
      ReadField[Utils.GetHash(6810839931415121059L, 901809482693674803L)] = ReadField[Utils.GetHash("StackMode", "eStackMode")];
    }

    /// <summary>
    /// Looks up the tag text for Name_TagID on every read. When OnGetTag_Name is set, the looked-up
    /// text is passed to it together with this object, and its return value is used instead.
    /// </summary>
    public string Name { get => OnGetTag_Name != null ? OnGetTag_Name.Invoke(this, TagValues.GetValue(Name_TagID)) : TagValues.GetValue(Name_TagID); }

    // Объекты&Поля
    public int Priority = 10;
    // использующиеся модификаторы
    public List<clModificatorFlag> ModFlagList = new List<clModificatorFlag>();
    // список отслеживаемых событий
    public List<clEventType> EventTypes = new List<clEventType>();
    // счетчик срабатывания данной способности, если не 0, то при срабатывании увеличивает этот счетчик, если счетчик достигает своего максимального значения, 
    // то способность отключается и счетчик сбрасывается
    public clAbility Counter = null;
    // Геттер для Name
    public DOnGetTagValue<clAbility> OnGetTag_Name = null;
    /// <summary>
    /// Tag ID that Name resolves; every serializer writes it as the field called Name.
    /// </summary>
    public long Name_TagID = 2191150985399961433;
    public string Text = "";
    // Показывать ли эту способность всем
    public bool Visibility = true;
    public DscAbility Script;
    // Режим применения эффекта
    public eStackMode StackMode;


    // IAbility
    public override string EditorObjectName { get; set; }
    public override string ToString()
    {
      // EditorObjectName can be null, and then the fixed text is returned.
      return EditorObjectName != null ? EditorObjectName : "No name";
    }
    /// <summary>
    /// A nonzero value makes the binary writers emit this ability as a -2 marker plus this ID
    /// instead of its contents, wherever it is referenced.
    /// </summary>
    public override long Static_ObjectID { get => clAbility_ObjectID; }
    
    // ----------------------------------- Конструктор и деструктор  -----------------------------------
    public clAbility() : base()
    {
      // Runs for every instance built by this parameterless constructor, including those made by
      // DeserializeObject, DeserializeObjectVersionSafe, Deserialize and nested Counter loads. The
      // copy constructor does not chain here, so clones skip the hook.
      if (OnObjectCreated != null) OnObjectCreated(this);
    }
    
    public override void GetFieldList(List<object> list, bool goInDeep = false)
    {
      // goInDeep is not forwarded; the base call always receives false.
      base.GetFieldList(list, false);
    }
    public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
      base.GetAbilityFieldList(list, goInDeep);
    }
    ~clAbility()
    {
    }

    public void CopyFrom(clAbility obj)
    {
      // Shallow copy onto an existing instance; a null source leaves this object untouched.
      if (obj == null) return;
      ID = obj.ID;
      // Lists are assigned by reference, so afterwards both abilities share the same list objects,
      // and Clear or Add on one is seen through the other.
      AbItems = obj.AbItems;

      Priority = obj.Priority;
      ModFlagList = obj.ModFlagList;

      EventTypes = obj.EventTypes;

      Counter = obj.Counter;
      Text = obj.Text;
      Visibility = obj.Visibility;
      StackMode = obj.StackMode;
    }

    public clAbility(clAbility obj)
    {
      // A null source returns early, leaving the initializer values: Priority 10, Visibility true,
      // and the ModFlagList and EventTypes lists created by their initializers.
      if (obj == null) return;
      // The copy gets a fresh ID from Uin.NewUIN, and clAbility_ObjectID is not copied, so the
      // clone is not treated as static and is written out in full.
      ID = Uin.NewUIN;
      if (obj.AbItems != null)
      {
        AbItems = new List<clAbilityItem>();
        for (int i = 0; i < obj.AbItems.Count; i++)
        {
          if (obj.AbItems[i] != null)
          {
            // Items registered as static objects are shared by reference, and any other item is
            // deep-copied with the clAbilityItem copy constructor. Editing the clone's items
            // therefore leaves the source's items alone, and null slots stay null.
            if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID)) // статический, то просто добавить
            {
              AbItems.Add(obj.AbItems[i]);
            }
            else
            {
              AbItems.Add(new clAbilityItem(obj.AbItems[i])); // не статический, то создать новый
            }
          }
          else AbItems.Add(null);
        }
      }
      else AbItems = null;

      Priority = obj.Priority;
      // A new list is built whose slots hold the source's element references, nulls included.
      if (obj.ModFlagList != null)
      {
        ModFlagList = new List<clModificatorFlag>();
        for (int i = 0; i < obj.ModFlagList.Count; i++)
        {
          if (obj.ModFlagList[i] != null)
          {
            if (ClassCreator.StaticObjects.ContainsKey(obj.ModFlagList[i].Static_ObjectID)) // статический, то просто добавить
            {
              ModFlagList.Add(obj.ModFlagList[i]);
            }
            else
            {
              ModFlagList.Add(obj.ModFlagList[i]);
            }
          }
          else ModFlagList.Add(null);
        }
      }
      else ModFlagList = null;

      if (obj.EventTypes != null)
      {
        EventTypes = new List<clEventType>();
        for (int i = 0; i < obj.EventTypes.Count; i++)
        {
          if (obj.EventTypes[i] != null)
          {
            if (ClassCreator.StaticObjects.ContainsKey(obj.EventTypes[i].Static_ObjectID)) // статический, то просто добавить
            {
              EventTypes.Add(obj.EventTypes[i]);
            }
            else
            {
              EventTypes.Add(obj.EventTypes[i]);
            }
          }
          else EventTypes.Add(null);
        }
      }
      else EventTypes = null;

      // The clone points at the same Counter instance as the source.
      if (obj.Counter != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.Counter.Static_ObjectID)) // статический, то просто добавить
        {
          Counter = obj.Counter;
        }
        else
        {
          Counter = obj.Counter;
        }
      }
      else Counter = null;
      Name_TagID = obj.Name_TagID;
      Text = obj.Text;
      Visibility = obj.Visibility;
      StackMode = obj.StackMode;

    }
    // Методы

    public override void Clear()
    {
      // Resets to empty values, not to the initializer values: Priority becomes 0 and Visibility
      // false.
      Priority = 0;
      if (ModFlagList != null)
      {
        // Lists are emptied in place rather than replaced, so another ability that shares them
        // through CopyFrom loses its elements too.
        ModFlagList.Clear();
      }
      if (EventTypes != null)
      {
        EventTypes.Clear();
      }
      if (Counter != null)
      {
        // Counter is cleared in place, which affects every ability that references the same
        // Counter instance.
        Counter.Clear();
      }
      Text = "";
      Visibility = false;
      StackMode = eStackMode.Replace;
      base.Clear();
    }

    public clAbility Clone()
    {
      // Deep-copies according to the copy constructor's rules: static items are shared, other
      // items are copied, and the other lists hold the same element references.
      return new clAbility(this);
    }


    public override void SerializeToBinFile(string fileName) 
    {
      File.WriteAllBytes(fileName, SerializeBin());
    }
    public override void SerializeToBinFileZip(string fileName) 
    {
      // Compresses the same bytes SerializeBin produces with Utils.CompressData, so the file must
      // be read back with DeserializeFromBinFileZip.
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }
    public override byte[] SerializeBin()
    {
      using (var bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return bw.ToArray();
      }
    }
    public override byte[] SerializeBinZip()
    {
      using (var bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }
    public override void SerializeBin(GBufferWriter bw)
    {
      // Positional layout, read back by DeserializeBin in exactly this order: class name, ID,
      // AbItems, Priority, ModFlagList, EventTypes, Counter, Name_TagID, Text, Visibility, and
      // StackMode as an int. There are no field tags, so inserting or reordering a write changes
      // the format for every existing stream and for the reader.
      bw.Write("clAbility"); // ClassName
      bw.Write(ID);
      // -1 written in place of a count marks a null list, which is distinct from a count of 0.
      if (AbItems == null) bw.Write(-1); // No array
      else
      {
        bw.Write(AbItems.Count);
        for (int i = 0; i < AbItems.Count; i++)
        {
          if (AbItems[i] == null) bw.Write(-1); //clAbilityItem
          else if (AbItems[i].Static_ObjectID != 0)
          {
            // Static elements are written as -2 and their ID only; the reader resolves that ID
            // against ClassCreator.StaticObjects, so the object must already be registered on the
            // reading side.
            bw.Write(-2); // is static object
            bw.Write(AbItems[i].Static_ObjectID);
          }
          else
          {
            // если объект уже был записан, то будет записан только его хеш
            int hash = AbItems[i].HashID;
            // For a non-static element the hash is always written, but the body follows only the
            // first time, so several references to one object come back as one shared instance.
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              // The hash is recorded before the body is written, so a reference back to this
              // element inside its own body is written as a bare hash rather than recursing.
              bw.AddToSaveObject(hash);
              AbItems[i].SerializeBin(bw);
            }
          }
        }
      }
      bw.Write(Priority);
      if (ModFlagList == null) bw.Write(-1); // No array
      else
      {
        bw.Write(ModFlagList.Count);
        for (int i = 0; i < ModFlagList.Count; i++)
        {
          if (ModFlagList[i] == null) bw.Write(-1); //clModificatorFlag
          else if (ModFlagList[i].Static_ObjectID != 0)
          {
            bw.Write(-2); // is static object
            bw.Write(ModFlagList[i].Static_ObjectID);
          }
          else
          {
            // если объект уже был записан, то будет записан только его хеш
            int hash = ModFlagList[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              ModFlagList[i].SerializeBin(bw);
            }
          }
        }
      }
      if (EventTypes == null) bw.Write(-1); // No array
      else
      {
        bw.Write(EventTypes.Count);
        for (int i = 0; i < EventTypes.Count; i++)
        {
          if (EventTypes[i] == null) bw.Write(-1); //clEventType
          else if (EventTypes[i].Static_ObjectID != 0)
          {
            bw.Write(-2); // is static object
            bw.Write(EventTypes[i].Static_ObjectID);
          }
          else
          {
            // если объект уже был записан, то будет записан только его хеш
            int hash = EventTypes[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              EventTypes[i].SerializeBin(bw);
            }
          }
        }
      }
      // Counter follows the same marker scheme as a list element, but with no count in front.
      if (Counter == null) bw.Write(-1); //clAbility
      else if (Counter.Static_ObjectID != 0)
      {
        bw.Write(-2); // is static object
        bw.Write(Counter.Static_ObjectID);
      }
      else
      {
        // если объект уже был записан, то будет записан только его хеш
        int hash = Counter.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          Counter.SerializeBin(bw);
        }
      }
      // StackMode is stored as its underlying int, so renumbering eStackMode members changes the
      // meaning of saved data.
      bw.Write(Name_TagID);
      bw.Write(Text);
      bw.Write(Visibility);
      bw.Write((int)StackMode);
    }


    // -------------------------- Версионно-безопасная сериализация --------------------------
    public override void SerializeToBinFileVersionSafe(string fileName)
    {
      // Produces the version-safe layout, which DeserializeBinVersionSafe and the ReadField table
      // read.
      File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }
    public override void SerializeToBinFileVersionSafeZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }
    public override byte[] SerializeBinVersionSafe()
    {
      using (var bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        return bw.ToArray();
      }
    }
    public override byte[] SerializeBinVersionSafeZip()
    {
      using (var bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }
    public override void SerializeBinVersionSafe(GBufferWriter bw)
    {
      // Layout: class name, field count, then for each field an ID key, a name key, an int end
      // position and the field body.
      bw.Write("clAbility"); // ClassName
      // Must equal the number of BeginField calls below, because the reader loops exactly this
      // many times.
      bw.Write(10); // Число полей
      int fieldStart = 0;

      // Заголовок поля: хеш идентификатора, хеш имени и место под позицию конца поля
      void BeginField(string fieldID, string fieldName)
      {
        // fieldID and fieldName are the two ReadField keys; the reader tries fieldID first, then
        // fieldName.
        bw.Write(fieldID);
        bw.Write(fieldName);
        // The current position is written as a placeholder int; EndField later overwrites it, so a
        // reader can skip the field without understanding its body.
        fieldStart = bw.Position;
        bw.Write(fieldStart);
      }
      // Записать позицию конца поля в его заголовок
      void EndField()
      {
        // Seeks back to the placeholder, stores the end position there, then returns to the end.
        // Example: a placeholder at offset 40 and a body ending at 52 leave 52 in the header, and
        // a reader that does not know the field sets its position to 52. fieldStart is one shared
        // variable, so each BeginField must be closed by EndField before the next one.
        int fieldEnd = bw.Position;
        bw.Position = fieldStart;
        bw.Write(fieldEnd);
        bw.Position = fieldEnd;
      }

      BeginField(Utils.GetHash(3567536618255688389L, 8L), Utils.GetHash("ID", "long"));
      bw.Write(ID);
      EndField();

      BeginField(Utils.GetHash(1682656075673432178L, 4276729068579514985L), Utils.GetHash("AbItems", "List<clAbilityItem>"));
      if (AbItems == null) bw.Write(-1); // No array
      else
      {
        bw.Write(AbItems.Count);
        for (int i = 0; i < AbItems.Count; i++)
        {
          if (AbItems[i] == null) bw.Write(-1);
          else if (AbItems[i].Static_ObjectID != 0)
          {
            bw.Write(-2); // is static object
            bw.Write(AbItems[i].Static_ObjectID);
          }
          else
          {
            int hash = AbItems[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              // Nested elements use their own version-safe layout, so each carries its own class
              // name, field count and field headers inside this field's body.
              AbItems[i].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      EndField();

      BeginField(Utils.GetHash(3281021393030219262L, 1L), Utils.GetHash("Priority", "int"));
      bw.Write(Priority);
      EndField();

      BeginField(Utils.GetHash(9189744690655004769L, 5584605377875631963L), Utils.GetHash("ModFlagList", "List<clModificatorFlag>"));
      if (ModFlagList == null) bw.Write(-1); // No array
      else
      {
        bw.Write(ModFlagList.Count);
        for (int i = 0; i < ModFlagList.Count; i++)
        {
          if (ModFlagList[i] == null) bw.Write(-1);
          else if (ModFlagList[i].Static_ObjectID != 0)
          {
            bw.Write(-2); // is static object
            bw.Write(ModFlagList[i].Static_ObjectID);
          }
          else
          {
            int hash = ModFlagList[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              ModFlagList[i].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      EndField();

      BeginField(Utils.GetHash(1711286403507653162L, 469252501828504808L), Utils.GetHash("EventTypes", "List<clEventType>"));
      if (EventTypes == null) bw.Write(-1); // No array
      else
      {
        bw.Write(EventTypes.Count);
        for (int i = 0; i < EventTypes.Count; i++)
        {
          if (EventTypes[i] == null) bw.Write(-1);
          else if (EventTypes[i].Static_ObjectID != 0)
          {
            bw.Write(-2); // is static object
            bw.Write(EventTypes[i].Static_ObjectID);
          }
          else
          {
            int hash = EventTypes[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              EventTypes[i].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      EndField();

      // Counter is one reference with the same -1, -2 and hash markers; the field's end position
      // covers a nested ability's full data.
      BeginField(Utils.GetHash(8817084254397258577L, 6558119227042850098L), Utils.GetHash("Counter", "clAbility"));
      if (Counter == null) bw.Write(-1);
      else if (Counter.Static_ObjectID != 0)
      {
        bw.Write(-2); // is static object
        bw.Write(Counter.Static_ObjectID);
      }
      else
      {
        int hash = Counter.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          Counter.SerializeBinVersionSafe(bw);
        }
      }
      EndField();

      BeginField(Utils.GetHash(2191150985399961433L, 8L), Utils.GetHash("Name", "long"));
      bw.Write(Name_TagID);
      EndField();

      BeginField(Utils.GetHash(5433739439006483751L, 4L), Utils.GetHash("Text", "string"));
      bw.Write(Text);
      EndField();

      BeginField(Utils.GetHash(2254266298630938209L, 3L), Utils.GetHash("Visibility", "bool"));
      bw.Write(Visibility);
      EndField();

      BeginField(Utils.GetHash(6810839931415121059L, 901809482693674803L), Utils.GetHash("StackMode", "eStackMode"));
      // Written as an int; the matching ReadField delegate casts it back from int.
      bw.Write((int)StackMode);
      EndField();
    }


    // -------------------------- Десериализация-заполнение полей объекта данными --------------------------
    public override void DeserializeFromBinFile(string fileName)
    {
      // A missing file is ignored and the object is left unchanged.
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


    public override void DeserializeBin(byte[] data)
    {
      using (var br = new GBufferReader(data, 0))
      {
        // Skips the class name that SerializeBin writes first, because
        // DeserializeBin(GBufferReader) expects the reader to be past it.
        br.ReadString();
        DeserializeBin(br);
      }
    }
    public override void DeserializeBinZip(byte[] data)
    {
      byte[] array = Utils.DecompressData(data);
      using (var br = new GBufferReader(array, 0))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }
    public override void DeserializeBin(GBufferReader br)
    {
      // Reads fields in the exact order SerializeBin writes them, with no per-field checks, so it
      // works only on data in that same layout.
      int ftype = 0;
      int lCount = 0;
      ID = br.ReadInt64();
      lCount = br.ReadInt32();
      if (lCount == -1) AbItems = null;
      else
      {
        AbItems = new List<clAbilityItem>();
        for (int i = 0; i < lCount; i++)
        {
          // Per element: -1 means null, -2 is followed by a static ID, a hash may already be known
          // to this reader, or a new hash is followed by the class name and the full element.
          ftype = br.ReadInt32();
          if (ftype == -1) AbItems.Add((clAbilityItem)null);
          else if (ftype == -2) 
          {
            long staticID = br.ReadInt64();
            // Static IDs unknown to ClassCreator.StaticObjects produce null slots.
            if ((staticID != 0) && (ClassCreator.StaticObjects.ContainsKey(staticID)))
              AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticID]);
            else
              AbItems.Add((clAbilityItem)null);
          }
          else if(br.ContainReadObject(ftype)) AbItems.Add((clAbilityItem)br.GetReadObject(ftype));
          else
          {
            clAbilityItem o = ClassCreator.Create(br.ReadString()) as clAbilityItem;
            if (o != null)
            {
              // Registered before its body is read, so references back to it inside that body
              // resolve to the same instance.
              br.AddToReadObject(ftype, o);
              o.DeserializeBin(br);
            }
            AbItems.Add(o);
          }
        }
      }
      // Priority sits between AbItems and ModFlagList, mirroring the writer.
      Priority = br.ReadInt32();
      lCount = br.ReadInt32();
      if (lCount == -1) ModFlagList = null;
      else
      {
        ModFlagList = new List<clModificatorFlag>();
        for (int i = 0; i < lCount; i++)
        {
          ftype = br.ReadInt32();
          if (ftype == -1) ModFlagList.Add((clModificatorFlag)null);
          else if (ftype == -2) 
          {
            long staticID = br.ReadInt64();
            if ((staticID != 0) && (ClassCreator.StaticObjects.ContainsKey(staticID)))
              ModFlagList.Add((clModificatorFlag)ClassCreator.StaticObjects[staticID]);
            else
              ModFlagList.Add((clModificatorFlag)null);
          }
          else if(br.ContainReadObject(ftype)) ModFlagList.Add((clModificatorFlag)br.GetReadObject(ftype));
          else
          {
            clModificatorFlag o = ClassCreator.Create(br.ReadString()) as clModificatorFlag;
            if (o != null)
            {
              br.AddToReadObject(ftype, o);
              o.DeserializeBin(br);
            }
            ModFlagList.Add(o);
          }
        }
      }
      lCount = br.ReadInt32();
      if (lCount == -1) EventTypes = null;
      else
      {
        EventTypes = new List<clEventType>();
        for (int i = 0; i < lCount; i++)
        {
          ftype = br.ReadInt32();
          if (ftype == -1) EventTypes.Add((clEventType)null);
          else if (ftype == -2) 
          {
            long staticID = br.ReadInt64();
            if ((staticID != 0) && (ClassCreator.StaticObjects.ContainsKey(staticID)))
              EventTypes.Add((clEventType)ClassCreator.StaticObjects[staticID]);
            else
              EventTypes.Add((clEventType)null);
          }
          else if(br.ContainReadObject(ftype)) EventTypes.Add((clEventType)br.GetReadObject(ftype));
          else
          {
            clEventType o = ClassCreator.Create(br.ReadString()) as clEventType;
            if (o != null)
            {
              br.AddToReadObject(ftype, o);
              o.DeserializeBin(br);
            }
            EventTypes.Add(o);
          }
        }
      }
      // Counter uses the single-reference form of the marker scheme.
      ftype = br.ReadInt32();
          if (ftype == -1) Counter = null;
      else if (ftype == -2) 
      {
        long staticID = br.ReadInt64();
        if ((staticID != 0) && (ClassCreator.StaticObjects.ContainsKey(staticID)))
          Counter = (clAbility)ClassCreator.StaticObjects[staticID];
        else
          Counter = null;
      }
      else if(br.ContainReadObject(ftype)) Counter = (clAbility)br.GetReadObject(ftype);
      else
      {
        Counter = ClassCreator.Create(br.ReadString()) as clAbility;
        if (Counter != null)
        {
          br.AddToReadObject(ftype, Counter);
          Counter.DeserializeBin(br);
        }
      }
      Name_TagID = br.ReadInt64();
      Text = br.ReadString();
      Visibility = br.ReadBool();
      // Cast directly from the stored int.
      StackMode = (eStackMode)br.ReadInt32();
    }
    public static clAbility DeserializeObject(byte[] data)
    {
      using (var br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObject(br);
      }
    }
    public static clAbility DeserializeObject(GBufferReader br)
    {
      // Built through the parameterless constructor, so OnObjectCreated runs before the data is
      // read in.
      clAbility o = new clAbility();
      o.DeserializeBin(br);
      return o;
    }
    
    
    public override bool DeserializeBinVersionSafe(GBufferReader br)
    {
      // Returns false and logs the exception message if any field read throws. Fields read before
      // the failure keep their new values, and the rest keep what the object already had. A
      // failure inside a nested Counter is caught and logged by that nested call and does not
      // change this result.
      bool result = true;
      try
      {
        // The count comes from the data, not from this class, so streams with extra or fewer
        // fields are still walked field by field.
        int fieldCount = br.ReadInt32(); // Число полей
        for (int i = 0; i < fieldCount; i++)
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
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
      // Поле
      string fieldID = br.ReadString(); // FieldID
      string fieldName = br.ReadString(); // FieldName
      // This is the absolute end position stored by EndField, not a length.
      int fieldLength = br.ReadInt32(); // FieldLength
      {
        // Resolution order: the ID key, then the name-and-type key (after logging an error), then
        // a skip.
        if (ReadField.ContainsKey(fieldID)) ReadField[fieldID](br, this);
        else
        {
          Error.AddError("DeserializeBinVersionSafe: HashID clAbility." + fieldName + " not found. Try load by hashName...");
          if (ReadField.ContainsKey(fieldName)) ReadField[fieldName](br, this);
          else
          {
            Error.AddError("DeserializeBinVersionSafe: HashName clAbility." + fieldName + " not found. Goto next field.");
            // Jumps to the stored end position. Only this path uses it, because known fields are
            // consumed by their own readers.
            br.Position = fieldLength;
          }
        }
      }
    }

    public override void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if (File.Exists(fileName))
      {
        // Decompresses, then takes the same path as the uncompressed byte overload, which skips
        // the leading class name.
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
      using (var br = new GBufferReader(data, 0))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
    public override void DeserializeBinVersionSafeZip(byte[] data)
    {
      byte[] array = Utils.DecompressData(data);
      using (var br = new GBufferReader(array, 0))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
    public static clAbility DeserializeObjectVersionSafe(byte[] data)
    {
      using (var br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
      }
    }
    public static clAbility DeserializeObjectVersionSafe(GBufferReader br)
    {
      clAbility o = new clAbility();
      // The bool result is discarded, so after a failed read the caller gets a partly filled
      // ability rather than an error.
      o.DeserializeBinVersionSafe(br);
      return o;
    }
    
    
    
    // -------------------------------

    public override void CalcMaxSize(ProgressCalc pc)
    {
      // Adds to pc's maximum the number of items Save will write, so progress can be reported;
      // each branch here mirrors one write in Save(FileStringSaver, ...).
      pc.MaxValue += 1; // name field
      if (ID != 0) pc.IncMax(1);
      if (AbItems != null)
      {
        // A list counts its header and its Count item, one item per element, and one end marker.
        // Example: AbItems holding two nulls adds 1 + 1 + 1 + 1 + 1 = 5.
        pc.IncMax(1);
        pc.IncMax(1);
        for (int i = 0; i < AbItems.Count; i++)
        {
          if (AbItems[i] != null)
          {
            if (AbItems[i].clAbilityItem_ObjectID != 0) // static
            {
              pc.IncMax(1);
            }
            else
            {
              // pc.ObjSet is keyed by GetHashCode, like fs.ObjSet in Save, so an object reached
              // twice is counted in full once and as a single hash item after that.
              if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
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
      if (Priority != 0) pc.IncMax(1);
      if (ModFlagList != null)
      {
        pc.IncMax(1);
        pc.IncMax(1);
        for (int i = 0; i < ModFlagList.Count; i++)
        {
          if (ModFlagList[i] != null)
          {
            if (ModFlagList[i].clModificatorFlag_ObjectID != 0) // static
            {
              pc.IncMax(1);
            }
            else
            {
              if (!pc.ObjSet.Contains(ModFlagList[i].GetHashCode()))
              {
                pc.ObjSet.Add(ModFlagList[i].GetHashCode());
                ModFlagList[i].CalcMaxSize(pc);
              }
              else pc.IncMax(1);
            }
          }
          else pc.IncMax(1);
        }
        pc.IncMax(1);
      }
      if (EventTypes != null)
      {
        pc.IncMax(1);
        pc.IncMax(1);
        for (int i = 0; i < EventTypes.Count; i++)
        {
          if (EventTypes[i] != null)
          {
            if (EventTypes[i].clEventType_ObjectID != 0) // static
            {
              pc.IncMax(1);
            }
            else
            {
              if (!pc.ObjSet.Contains(EventTypes[i].GetHashCode()))
              {
                pc.ObjSet.Add(EventTypes[i].GetHashCode());
                EventTypes[i].CalcMaxSize(pc);
              }
              else pc.IncMax(1);
            }
          }
          else pc.IncMax(1);
        }
        pc.IncMax(1);
      }
      // A null Counter adds nothing, matching Save, which writes no item for it.
      if (Counter != null)
          {
            if (Counter.clAbility_ObjectID != 0) // static
            {
              pc.IncMax(1);
            }
            else
            {
              if (!pc.ObjSet.Contains(Counter.GetHashCode()))
              {
                pc.ObjSet.Add(Counter.GetHashCode());
                Counter.CalcMaxSize(pc);
              }
              else pc.IncMax(1);
            }
          }
      // Scalars count one each when nonzero, non-empty or true.
      if (Name_TagID != 0) pc.IncMax(1);
      if (Text != "") pc.IncMax(1);
      if (Visibility) pc.IncMax(1);
      if (StackMode != 0) pc.IncMax(1);
      pc.MaxValue += 1; // end class
    }
    public override void Save(string fileName, ProgressCalc prg = null)
    {
      // CalcMaxSize must run before writing starts, so the progress maximum is known. The whole
      // text is built in memory and written to the file in one call.
      if (prg != null) CalcMaxSize(prg);
      byte[] buf = null;
      using (FileStringSaver sb = new FileStringSaver(prg))
      {
        // Root call: this class's identifier string is passed as objID, so the root header carries
        // FieldType Class and ClassID, and the unsigned GetHashCode serves as its hash.
        Save(sb, "clAbility", "5B031EB0CA8C6532", ((uint)GetHashCode()).ToString(), "");
        buf = sb.ToArray();
      }
      File.WriteAllBytes(fileName, buf);
    }
    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if (prg != null) CalcMaxSize(prg);
      // Same as Save, except that FileStringSaver is given the file name and writes the file
      // itself.
      using (FileStringSaver sb = new FileStringSaver(fileName, prg))
      {
        Save(sb, "clAbility", "5B031EB0CA8C6532", ((uint)GetHashCode()).ToString(), "");
      }
    }
    
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      // Opens this object with an 'O' item. A nonempty objID marks a class-typed field and goes
      // into FieldID, which is what Load's Counter case matches. List elements pass an empty objID
      // and are matched by position instead.
      if (objID != "") fs.Write(new FSItem('O') {Name=objName, FieldType="Class", ClassID="5B031EB0CA8C6532", FieldID = objID, KeyValue = key, Hash = objHash});
      else fs.Write(new FSItem('O') {Name=objName, KeyValue = key, Hash = objHash});
      // Fields at 0, null, empty or false are not written. Load assigns only the fields whose
      // items it finds, so those fields keep whatever the receiving object already holds.
      if (ID != 0)
      {
        fs.Write(new FSItem('P') {Name = "ID", FieldType="Long", FieldID = "31826FA7165422C5", Value = ID.ToString()});
      }
      if (AbItems != null)
      {
        // List header item with the list's FieldID, ListType List and the element ClassID; Load
        // checks all three before reading elements.
        fs.Write(new FSItem('O') {Name = "AbItems", FieldID = "1759FEC925AAF072", ListType="List", FieldType="Class", ClassID="3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString()});
        fs.Write(new FSItem('P') {Name = "Count", FieldType="Int", Value = AbItems.Count.ToString()});
        for (int i = 0; i < AbItems.Count; i++)
        {
          if (AbItems[i] != null)
          {
            // Each element becomes one of: a 'P' with StaticID, a nested object the first time its
            // hash is seen, a 'P' with just the hash for repeats, or a 'P' whose Value is null.
            if (AbItems[i].clAbilityItem_ObjectID != 0) // static
            {
              fs.Write(new FSItem('P') {Name = "AbItems["+i+"]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString()});
            }
            else
            {
              if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
              {
                fs.ObjSet.Add(AbItems[i].GetHashCode());
                AbItems[i].Save(fs, "AbItems["+i+"]", "", ((uint)AbItems[i].GetHashCode()).ToString());
              }
              else
              {
                fs.Write(new FSItem('P') {Name = "AbItems["+i+"]", Hash = ((uint)AbItems[i].GetHashCode()).ToString()});
              }
            }
          }
          else fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
        }
        // The closing 'E' item carries the list's FieldID, which Load's skip loops search for.
        fs.Write(new FSItem('E') {Name = "AbItems", FieldID = "1759FEC925AAF072"});
      }
      if (Priority != 0)
      {
        fs.Write(new FSItem('P') {Name = "Priority", FieldType="Int", FieldID = "2D888792C80605FE", Value = Priority.ToString()});
      }
      if (ModFlagList != null)
      {
        fs.Write(new FSItem('O') {Name = "ModFlagList", FieldID = "7F88881B57060861", ListType="List", FieldType="Class", ClassID="4D808100AF035F5B", Hash = ((uint)ModFlagList.GetHashCode()).ToString()});
        fs.Write(new FSItem('P') {Name = "Count", FieldType="Int", Value = ModFlagList.Count.ToString()});
        for (int i = 0; i < ModFlagList.Count; i++)
        {
          if (ModFlagList[i] != null)
          {
            if (ModFlagList[i].clModificatorFlag_ObjectID != 0) // static
            {
              fs.Write(new FSItem('P') {Name = "ModFlagList["+i+"]", StaticID = ModFlagList[i].clModificatorFlag_ObjectID.ToString()});
            }
            else
            {
              if (!fs.ObjSet.Contains(ModFlagList[i].GetHashCode()))
              {
                fs.ObjSet.Add(ModFlagList[i].GetHashCode());
                ModFlagList[i].Save(fs, "ModFlagList["+i+"]", "", ((uint)ModFlagList[i].GetHashCode()).ToString());
              }
              else
              {
                fs.Write(new FSItem('P') {Name = "ModFlagList["+i+"]", Hash = ((uint)ModFlagList[i].GetHashCode()).ToString()});
              }
            }
          }
          else fs.Write(new FSItem('P') { Name = "ModFlagList[" + i + "]", Value = "null" });
        }
        fs.Write(new FSItem('E') {Name = "ModFlagList", FieldID = "7F88881B57060861"});
      }
      if (EventTypes != null)
      {
        fs.Write(new FSItem('O') {Name = "EventTypes", FieldID = "17BFB5EACE078A2A", ListType="List", FieldType="Class", ClassID="06831EAA09738CE8", Hash = ((uint)EventTypes.GetHashCode()).ToString()});
        fs.Write(new FSItem('P') {Name = "Count", FieldType="Int", Value = EventTypes.Count.ToString()});
        for (int i = 0; i < EventTypes.Count; i++)
        {
          if (EventTypes[i] != null)
          {
            if (EventTypes[i].clEventType_ObjectID != 0) // static
            {
              fs.Write(new FSItem('P') {Name = "EventTypes["+i+"]", StaticID = EventTypes[i].clEventType_ObjectID.ToString()});
            }
            else
            {
              if (!fs.ObjSet.Contains(EventTypes[i].GetHashCode()))
              {
                fs.ObjSet.Add(EventTypes[i].GetHashCode());
                EventTypes[i].Save(fs, "EventTypes["+i+"]", "", ((uint)EventTypes[i].GetHashCode()).ToString());
              }
              else
              {
                fs.Write(new FSItem('P') {Name = "EventTypes["+i+"]", Hash = ((uint)EventTypes[i].GetHashCode()).ToString()});
              }
            }
          }
          else fs.Write(new FSItem('P') { Name = "EventTypes[" + i + "]", Value = "null" });
        }
        fs.Write(new FSItem('E') {Name = "EventTypes", FieldID = "17BFB5EACE078A2A"});
      }
      if (Counter != null)
          {
            if (Counter.clAbility_ObjectID != 0) // static
            {
              fs.Write(new FSItem('P') {Name = "Counter", ClassID="5B031EB0CA8C6532", FieldType="Class", FieldID="7A5C936A1A09DB51", StaticID = Counter.clAbility_ObjectID.ToString()});
            }
            else
            {
              if (!fs.ObjSet.Contains(Counter.GetHashCode()))
              {
                fs.ObjSet.Add(Counter.GetHashCode());
                // The field ID is passed as objID, so the nested header's FieldID and ClassID
                // match the Counter case in Load.
                Counter.Save(fs, "Counter", "7A5C936A1A09DB51", ((uint)Counter.GetHashCode()).ToString());
              }
              else
              {
                fs.Write(new FSItem('P') {Name = "Counter", Hash = ((uint)Counter.GetHashCode()).ToString(), ClassID="5B031EB0CA8C6532", FieldType="Class", FieldID="7A5C936A1A09DB51"});
              }
            }
          }
      if (Name_TagID != 0)
      {
        fs.Write(new FSItem('P') {Name = "Name", FieldType="Long", FieldID = "1E68883646030759", Value = Name_TagID.ToString()});
      }
      if (!string.IsNullOrEmpty(Text))
      {
        fs.Write(new FSItem('P') {Name = "Text", FieldType="String", FieldID = "4B68853B08030527", Value = Text.ToString()});
      }
      if (Visibility)
      {
        fs.Write(new FSItem('P') {Name = "Visibility", FieldType="Bool", FieldID = "1F48C34147081E61", Value = Visibility.ToString()});
      }
      if (StackMode != 0)
      {
        // StackMode is written by member name, not number, and Load parses it back by name.
        fs.Write(new FSItem('P') {Name = "StackMode", FieldID = "5E84F6D50E0B4CA3", FieldType="Enum", ClassID="0C83DEF24F090733", Value = StackMode.ToString()});
      }
      // Closes this object; Load returns when it reads an 'E' item at this level.
      fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }


    public override void Load(string fileName, ProgressCalc prg = null)
    {
      // Reads the whole file into memory first, whereas LoadStr lets FileStringLoader read the
      // file itself; both do nothing when the file is missing.
      if (File.Exists(fileName))
      {
        byte[] buf = File.ReadAllBytes(fileName);
        using (FileStringLoader fs = new FileStringLoader(buf, prg))
        {
          Load(fs);
        }
      }
    }
    public override void LoadStr(string fileName, ProgressCalc prg = null)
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
    /// Consumes items up to and including this object's closing 'E' item, so the caller's loader is
    /// positioned after this object on return. Items are dispatched by FieldID, and IDs not listed
    /// here are passed over.
    /// </summary>
    public override void Load(FileStringLoader sr)
    {
      // Класс clAbility
      while (!sr.EndFile)
      {
        FSItem o = sr.Read();
        if (o.Mode == 'E') return; // end class
        switch (o.FieldID)
        {
          // Поле:ID
          case "31826FA7165422C5": // ID	Long
            // Assigns only when the stored FieldType matches; otherwise items are read until an
            // 'E' with this FieldID or the end of the file.
            if (o.FieldType == "Long")
            {
              if (o.Mode == 'E' && o.FieldID == "31826FA7165422C5") continue; // empty
              ID = o.AsLong();
            }
            else
            {
              if (o.Mode != 'E' || (o.Mode == 'E' && o.FieldID != "31826FA7165422C5"))
                do o = sr.Read();
                while ((o.Mode != 'E' || o.FieldID != "31826FA7165422C5") && !sr.EndFile);
            }
            break;
          // Поле:AbItems
          case "1759FEC925AAF072": // AbItems	List<clAbilityItem>
            FSItem AbItems = o;
            // All three header properties must match; otherwise no elements are read, and the loop
            // below skips to the list's closing item.
            if (o.ListType == "List" && o.FieldType == "Class" && o.ClassID == "3B59FE6DC544EA69")
            {
              AbItems = sr.Read();
              int AbItems_Count = 0;
              // A Count that fails to parse gives 0, and the list is then created empty.
              int.TryParse(AbItems.Value, out AbItems_Count);
              // Pre-sized with nulls so that each element is stored by index; a 'P' item whose
              // Value is null leaves its slot null.
              this.AbItems = new List<clAbilityItem>(new clAbilityItem[AbItems_Count]);
              for (int i = 0; i < AbItems_Count; i++)
              {
                AbItems = sr.Read();
                // An early closing item stops reading, and the remaining slots stay null.
                if (AbItems.Mode == 'E' && AbItems.FieldID == "1759FEC925AAF072") break;
                // AbItems	Class
                long AbItems_staticID = 0;
                uint AbItems_hash = 0;
                clAbilityItem AbItems_v = null;
                // Resolution order: a registered static ID, then an object already loaded under
                // the same hash, then a nested object when the item is not a 'P'.
                if (!string.IsNullOrEmpty(AbItems.StaticID) && AbItems.StaticID != "0") long.TryParse(AbItems.StaticID, out AbItems_staticID);
                if (AbItems_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(AbItems_staticID)) AbItems_v = (clAbilityItem)ClassCreator.StaticObjects[AbItems_staticID];
                else
                {
                  if (!string.IsNullOrEmpty(AbItems.Hash) && AbItems.Hash != "0") uint.TryParse(AbItems.Hash, out AbItems_hash);
                  if (AbItems_hash != 0 && sr.Exists(AbItems_hash)) AbItems_v = (clAbilityItem)sr.Objects[AbItems_hash];
                  else
                  {
                    if (AbItems.Mode != 'P')
                    {
                      AbItems_v = new clAbilityItem();
                      // The new object is registered under its hash before loading, so items after
                      // it, or inside it, that carry only that hash resolve to this instance.
                      if (AbItems_hash != 0) sr.Objects[AbItems_hash] = AbItems_v;
                      AbItems_v.Load(sr);
                    }
                  }
                }
                this.AbItems[i] = AbItems_v;
              }
            }
            // Reads forward to the list's closing 'E' item unless that item was just read, so the
            // outer loop resumes at the next field.
            if (AbItems.Mode != 'E' || (AbItems.Mode == 'E' && AbItems.FieldID != "1759FEC925AAF072"))
              do AbItems = sr.Read();
              while ((AbItems.Mode != 'E' || AbItems.FieldID != "1759FEC925AAF072") && !sr.EndFile);
            break;
          // Поле:Priority
          case "2D888792C80605FE": // Priority	Int
            if (o.FieldType == "Int")
            {
              if (o.Mode == 'E' && o.FieldID == "2D888792C80605FE") continue; // empty
              Priority = o.AsInt();
            }
            else
            {
              if (o.Mode != 'E' || (o.Mode == 'E' && o.FieldID != "2D888792C80605FE"))
                do o = sr.Read();
                while ((o.Mode != 'E' || o.FieldID != "2D888792C80605FE") && !sr.EndFile);
            }
            break;
          // Поле:ModFlagList
          case "7F88881B57060861": // ModFlagList	List<clModificatorFlag>
            FSItem ModFlagList = o;
            if (o.ListType == "List" && o.FieldType == "Class" && o.ClassID == "4D808100AF035F5B")
            {
              ModFlagList = sr.Read();
              int ModFlagList_Count = 0;
              int.TryParse(ModFlagList.Value, out ModFlagList_Count);
              this.ModFlagList = new List<clModificatorFlag>(new clModificatorFlag[ModFlagList_Count]);
              for (int i = 0; i < ModFlagList_Count; i++)
              {
                ModFlagList = sr.Read();
                if (ModFlagList.Mode == 'E' && ModFlagList.FieldID == "7F88881B57060861") break;
                // ModFlagList	Class
                long ModFlagList_staticID = 0;
                uint ModFlagList_hash = 0;
                clModificatorFlag ModFlagList_v = null;
                if (!string.IsNullOrEmpty(ModFlagList.StaticID) && ModFlagList.StaticID != "0") long.TryParse(ModFlagList.StaticID, out ModFlagList_staticID);
                if (ModFlagList_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(ModFlagList_staticID)) ModFlagList_v = (clModificatorFlag)ClassCreator.StaticObjects[ModFlagList_staticID];
                else
                {
                  if (!string.IsNullOrEmpty(ModFlagList.Hash) && ModFlagList.Hash != "0") uint.TryParse(ModFlagList.Hash, out ModFlagList_hash);
                  if (ModFlagList_hash != 0 && sr.Exists(ModFlagList_hash)) ModFlagList_v = (clModificatorFlag)sr.Objects[ModFlagList_hash];
                  else
                  {
                    if (ModFlagList.Mode != 'P')
                    {
                      ModFlagList_v = new clModificatorFlag();
                      if (ModFlagList_hash != 0) sr.Objects[ModFlagList_hash] = ModFlagList_v;
                      ModFlagList_v.Load(sr);
                    }
                  }
                }
                this.ModFlagList[i] = ModFlagList_v;
              }
            }
            if (ModFlagList.Mode != 'E' || (ModFlagList.Mode == 'E' && ModFlagList.FieldID != "7F88881B57060861"))
              do ModFlagList = sr.Read();
              while ((ModFlagList.Mode != 'E' || ModFlagList.FieldID != "7F88881B57060861") && !sr.EndFile);
            break;
          // Поле:EventTypes
          case "17BFB5EACE078A2A": // EventTypes	List<clEventType>
            FSItem EventTypes = o;
            if (o.ListType == "List" && o.FieldType == "Class" && o.ClassID == "06831EAA09738CE8")
            {
              EventTypes = sr.Read();
              int EventTypes_Count = 0;
              int.TryParse(EventTypes.Value, out EventTypes_Count);
              this.EventTypes = new List<clEventType>(new clEventType[EventTypes_Count]);
              for (int i = 0; i < EventTypes_Count; i++)
              {
                EventTypes = sr.Read();
                if (EventTypes.Mode == 'E' && EventTypes.FieldID == "17BFB5EACE078A2A") break;
                // EventTypes	Class
                long EventTypes_staticID = 0;
                uint EventTypes_hash = 0;
                clEventType EventTypes_v = null;
                if (!string.IsNullOrEmpty(EventTypes.StaticID) && EventTypes.StaticID != "0") long.TryParse(EventTypes.StaticID, out EventTypes_staticID);
                if (EventTypes_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(EventTypes_staticID)) EventTypes_v = (clEventType)ClassCreator.StaticObjects[EventTypes_staticID];
                else
                {
                  if (!string.IsNullOrEmpty(EventTypes.Hash) && EventTypes.Hash != "0") uint.TryParse(EventTypes.Hash, out EventTypes_hash);
                  if (EventTypes_hash != 0 && sr.Exists(EventTypes_hash)) EventTypes_v = (clEventType)sr.Objects[EventTypes_hash];
                  else
                  {
                    if (EventTypes.Mode != 'P')
                    {
                      EventTypes_v = new clEventType();
                      if (EventTypes_hash != 0) sr.Objects[EventTypes_hash] = EventTypes_v;
                      EventTypes_v.Load(sr);
                    }
                  }
                }
                this.EventTypes[i] = EventTypes_v;
              }
            }
            if (EventTypes.Mode != 'E' || (EventTypes.Mode == 'E' && EventTypes.FieldID != "17BFB5EACE078A2A"))
              do EventTypes = sr.Read();
              while ((EventTypes.Mode != 'E' || EventTypes.FieldID != "17BFB5EACE078A2A") && !sr.EndFile);
            break;
          // Поле:Counter
          case "7A5C936A1A09DB51": // Counter	clAbility
            FSItem Counter = o;
            // Counter's item is a 'P' for a static or repeated reference, or an 'O' header that
            // starts a nested ability.
            if (o.FieldType == "Class" && o.ClassID == "5B031EB0CA8C6532")
            {
              if (Counter.Mode == 'E' && Counter.FieldID == "7A5C936A1A09DB51") continue; // empty
              // Counter	Class
              long Counter_staticID = 0;
              uint Counter_hash = 0;
              clAbility Counter_v = null;
              if (!string.IsNullOrEmpty(Counter.StaticID) && Counter.StaticID != "0") long.TryParse(Counter.StaticID, out Counter_staticID);
              if (Counter_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(Counter_staticID)) Counter_v = (clAbility)ClassCreator.StaticObjects[Counter_staticID];
              else
              {
                if (!string.IsNullOrEmpty(Counter.Hash) && Counter.Hash != "0") uint.TryParse(Counter.Hash, out Counter_hash);
                if (Counter_hash != 0 && sr.Exists(Counter_hash)) Counter_v = (clAbility)sr.Objects[Counter_hash];
                else
                {
                  if (Counter.Mode != 'P')
                  {
                    Counter_v = new clAbility();
                    if (Counter_hash != 0) sr.Objects[Counter_hash] = Counter_v;
                    // The recursive Load reads the nested ability up to its own closing item.
                    Counter_v.Load(sr);
                  }
                }
              }
              this.Counter = Counter_v;
            }
            else
            {
              if (Counter.Mode != 'E' || (Counter.Mode == 'E' && Counter.FieldID != "7A5C936A1A09DB51"))
                do Counter = sr.Read();
                while ((Counter.Mode != 'E' || Counter.FieldID != "7A5C936A1A09DB51") && !sr.EndFile);
            }
            break;
          // Поле:Name
          case "1E68883646030759": // Name	Long
            if (o.FieldType == "Long")
            {
              if (o.Mode == 'E' && o.FieldID == "1E68883646030759") continue; // empty
              Name_TagID = o.AsLong();
            }
            else
            {
              if (o.Mode != 'E' || (o.Mode == 'E' && o.FieldID != "1E68883646030759"))
                do o = sr.Read();
                while ((o.Mode != 'E' || o.FieldID != "1E68883646030759") && !sr.EndFile);
            }
            break;
          // Поле:Text
          case "4B68853B08030527": // Text	String
            if (o.FieldType == "String")
            {
              if (o.Mode == 'E' && o.FieldID == "4B68853B08030527") continue; // empty
              Text = o.AsString();
            }
            else
            {
              if (o.Mode != 'E' || (o.Mode == 'E' && o.FieldID != "4B68853B08030527"))
                do o = sr.Read();
                while ((o.Mode != 'E' || o.FieldID != "4B68853B08030527") && !sr.EndFile);
            }
            break;
          // Поле:Visibility
          case "1F48C34147081E61": // Visibility	Bool
            if (o.FieldType == "Bool")
            {
              if (o.Mode == 'E' && o.FieldID == "1F48C34147081E61") continue; // empty
              Visibility = o.AsBool();
            }
            else
            {
              if (o.Mode != 'E' || (o.Mode == 'E' && o.FieldID != "1F48C34147081E61"))
                do o = sr.Read();
                while ((o.Mode != 'E' || o.FieldID != "1F48C34147081E61") && !sr.EndFile);
            }
            break;
          // Поле:StackMode
          case "5E84F6D50E0B4CA3": // StackMode	eStackMode
            if (o.FieldType == "Enum" && o.ClassID == "0C83DEF24F090733")
            {
              if (o.Mode == 'E' && o.FieldID == "5E84F6D50E0B4CA3") continue; // empty
              // Falls back to Replace when no value is stored. If the name does not parse,
              // Enum.TryParse sets the value to default(eStackMode).
              eStackMode StackMode_v = eStackMode.Replace;
              if (!String.IsNullOrEmpty(o.Value)) Enum.TryParse(o.Value, out StackMode_v);
              StackMode = StackMode_v;
            }
            else
            {
              if (o.Mode != 'E' || (o.Mode == 'E' && o.FieldID != "5E84F6D50E0B4CA3"))
                do o = sr.Read();
                while ((o.Mode != 'E' || o.FieldID != "5E84F6D50E0B4CA3") && !sr.EndFile);
            }
            break;
        }
      }
    }

    // -------------------------------------------------------------------

    // Загрузка модификаций (патча)
    public override void LoadMod(string data)
    {
      // Parses the patch text and applies the node named clAbility only when it has fields; the
      // parsed tree is freed in every case.
      using (GStringReader gr = new GStringReader(data))
      {
        if (gr.RootObject != null)
        {
          ReadItem obj = gr.RootObject.ReadObject("clAbility");
          try
          {
            if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
            {
              LoadMod(obj);
            }
          }
          catch (Exception ex)
          {
            throw ex;
          }
          finally
          {
            gr.RootObject.Free();
          }
        }
      }
    }
    
    // Загрузка модификаций (патча)
    public override void LoadMod(ReadItem sr)
    {
      // Applies a patch: only the fields present in sr change, and everything else keeps its
      // current value.
      if (sr == null) return;
      
      // личные кэш-значения
      long staticID = 0;
      ReadItem o = null;
      ReadItem f = null;
      string s = "";
      if (sr.Exists("ID"))
      {
        ID = sr.ReadInt64("ID");
      }
      // obj AbItems : ListObj<List<clAbilityItem>>
      f = sr.ReadObject("AbItems");
      if (f != null)
      {
        foreach (var o0 in f.Fields)
        {
          // Only list entries with a nonzero StaticObjectID are applied; entries without one are
          // ignored.
          staticID = 0;
          if (o0.Value.Exists("StaticObjectID")) staticID = o0.Value.ReadInt64("StaticObjectID");
          if (staticID != 0)
          {
            clAbilityItem co = null;
            // Looks for an existing element with the same static ID and patches it in place;
            // AbItems must not be null here.
            foreach (var io in this.AbItems)
            {
              if (io != null && io.Static_ObjectID == staticID)
              {
                co = io;
                break;
              }
            }
            if (co != null)
            {
              // Мод объекта со статическим ID
              co.LoadMod(o0.Value);
            }
            else
            {
              // Если нет в списке, то добавить если есть поле в текущем объекте
              if (sr.Exists("AbItems"))
              {
                // When nothing matches, a new element is built from the patch, appended, and
                // registered in both static registries under the patch's ID, so later patches and
                // loads find it.
                co = new clAbilityItem();
                co.LoadMod(o0.Value);
                this.AbItems.Add(co);
                // Если объект статический, то обновить кэш
                if (o0.Value.Exists("StaticObjectID"))
                {
                  co.clAbilityItem_ObjectID = o0.Value.ReadInt64("StaticObjectID");
                  ClassCreator.StaticObjects[co.clAbilityItem_ObjectID] = co;
                  ClassCreator.AllStaticObjects[co.clAbilityItem_ObjectID] = co;
                }
              }
            }
          }
        }
      }
      // простое поле Priority : Int
      if (sr.Exists("Priority"))
      {
        this.Priority = sr.ReadInt32("Priority");
      }
      // obj ModFlagList : ListObj<List<clModificatorFlag>>
      f = sr.ReadObject("ModFlagList");
      if (f != null)
      {
        foreach (var o0 in f.Fields)
        {
          staticID = 0;
          if (o0.Value.Exists("StaticObjectID")) staticID = o0.Value.ReadInt64("StaticObjectID");
          if (staticID != 0)
          {
            clModificatorFlag co = null;
            foreach (var io in this.ModFlagList)
            {
              if (io != null && io.Static_ObjectID == staticID)
              {
                co = io;
                break;
              }
            }
            if (co != null)
            {
              // Мод объекта со статическим ID
              co.LoadMod(o0.Value);
            }
            else
            {
              // Если нет в списке, то добавить если есть поле в текущем объекте
              if (sr.Exists("ModFlagList"))
              {
                co = new clModificatorFlag();
                co.LoadMod(o0.Value);
                this.ModFlagList.Add(co);
                // Если объект статический, то обновить кэш
                if (o0.Value.Exists("StaticObjectID"))
                {
                  co.clModificatorFlag_ObjectID = o0.Value.ReadInt64("StaticObjectID");
                  ClassCreator.StaticObjects[co.clModificatorFlag_ObjectID] = co;
                  ClassCreator.AllStaticObjects[co.clModificatorFlag_ObjectID] = co;
                }
              }
            }
          }
        }
      }
      // obj EventTypes : ListObj<List<clEventType>>
      f = sr.ReadObject("EventTypes");
      if (f != null)
      {
        foreach (var o0 in f.Fields)
        {
          staticID = 0;
          if (o0.Value.Exists("StaticObjectID")) staticID = o0.Value.ReadInt64("StaticObjectID");
          if (staticID != 0)
          {
            clEventType co = null;
            foreach (var io in this.EventTypes)
            {
              if (io != null && io.Static_ObjectID == staticID)
              {
                co = io;
                break;
              }
            }
            if (co != null)
            {
              // Мод объекта со статическим ID
              co.LoadMod(o0.Value);
            }
            else
            {
              // Если нет в списке, то добавить если есть поле в текущем объекте
              if (sr.Exists("EventTypes"))
              {
                co = new clEventType();
                co.LoadMod(o0.Value);
                this.EventTypes.Add(co);
                // Если объект статический, то обновить кэш
                if (o0.Value.Exists("StaticObjectID"))
                {
                  co.clEventType_ObjectID = o0.Value.ReadInt64("StaticObjectID");
                  ClassCreator.StaticObjects[co.clEventType_ObjectID] = co;
                  ClassCreator.AllStaticObjects[co.clEventType_ObjectID] = co;
                }
              }
            }
          }
        }
      }
      // obj Counter : clAbility
            if (sr.Exists("Counter"))
            {
              // ValueID swaps the reference for a registered static ability, and an unknown or
              // zero ID keeps the current one. Without ValueID the existing Counter is patched in
              // place, so it must not be null then.
              o = sr.ReadObject("Counter");
              if (o != null)
              {
                // статическое значение
                if (o.Exists("ValueID"))
                {
                  staticID = o.ReadInt64("ValueID");
                  if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) this.Counter = (clAbility)ClassCreator.AllStaticObjects[staticID];
                }
                else
                {
                  // только ссылка
                  this.Counter.LoadMod(o);
                }
              }
            }
      // простое поле Name : Long
      if (sr.Exists("Name"))
      {
        this.Name_TagID = sr.ReadInt64("Name");
      }
      // простое поле Text : String
      if (sr.Exists("Text"))
      {
        this.Text = sr.ReadString("Text");
      }
      // простое поле Visibility : Boolean
      if (sr.Exists("Visibility"))
      {
        this.Visibility = sr.ReadBoolean("Visibility");
      }
        // простое поле StackMode : eStackMode
      if (sr.Exists("StackMode"))
      {
              // Parsed by member name with the same fallback as Load.
              eStackMode StackMode_v = eStackMode.Replace;
              s = sr.ReadString("StackMode");
              if (!String.IsNullOrEmpty(s)) Enum.TryParse(s, out StackMode_v);
              this.StackMode = StackMode_v;
      }
    }
    
    // инициализация объекта данными, использующимися при патчинге объекта
    public override void InitMod(string data)
    {
      // Same parsing and cleanup as LoadMod(string), but routed to InitMod.
      using (GStringReader gr = new GStringReader(data))
      {
        if (gr.RootObject != null)
        {
          ReadItem obj = gr.RootObject.ReadObject("clAbility");
          try
          {
            if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
            {
              InitMod(obj);
            }
          }
          catch (Exception ex)
          {
            throw ex;
          }
          finally
          {
            gr.RootObject.Free();
          }
        }
      }
    }
    
    // инициализация объекта данными, использующимися при патчинге объекта
    public override void InitMod(ReadItem sr)
    {
      // Unlike LoadMod, this only forwards InitMod to list elements already present with a
      // matching static ID. It never adds elements or changes scalar fields, and Counter is
      // replaced only through ValueID.
      if (sr == null) return;
      
      // личные кэш-значения
      long staticID = 0;
      ReadItem o = null;
      ReadItem f = null;
      
      // obj AbItems : ListObj<List<clAbilityItem>>
      f = sr.ReadObject("AbItems");
      if (f != null)
      {
        foreach (var o0 in f.Fields)
        {
          staticID = 0;
          if (o0.Value.Exists("StaticObjectID")) staticID = o0.Value.ReadInt64("StaticObjectID");
          if (staticID != 0)
          {
            clAbilityItem co = null;
            foreach (var io in this.AbItems)
            {
              if (io != null && io.Static_ObjectID == staticID)
              {
                co = io;
                break;
              }
            }
            if (co != null)
            {
              // Мод объекта со статическим ID
              co.InitMod(o0.Value);
            }
          }
        }
      }
      // obj ModFlagList : ListObj<List<clModificatorFlag>>
      f = sr.ReadObject("ModFlagList");
      if (f != null)
      {
        foreach (var o0 in f.Fields)
        {
          staticID = 0;
          if (o0.Value.Exists("StaticObjectID")) staticID = o0.Value.ReadInt64("StaticObjectID");
          if (staticID != 0)
          {
            clModificatorFlag co = null;
            foreach (var io in this.ModFlagList)
            {
              if (io != null && io.Static_ObjectID == staticID)
              {
                co = io;
                break;
              }
            }
            if (co != null)
            {
              // Мод объекта со статическим ID
              co.InitMod(o0.Value);
            }
          }
        }
      }
      // obj EventTypes : ListObj<List<clEventType>>
      f = sr.ReadObject("EventTypes");
      if (f != null)
      {
        foreach (var o0 in f.Fields)
        {
          staticID = 0;
          if (o0.Value.Exists("StaticObjectID")) staticID = o0.Value.ReadInt64("StaticObjectID");
          if (staticID != 0)
          {
            clEventType co = null;
            foreach (var io in this.EventTypes)
            {
              if (io != null && io.Static_ObjectID == staticID)
              {
                co = io;
                break;
              }
            }
            if (co != null)
            {
              // Мод объекта со статическим ID
              co.InitMod(o0.Value);
            }
          }
        }
      }
      // obj Counter : clAbility
            if (sr.Exists("Counter"))
            {
              o = sr.ReadObject("Counter");
              if (o != null)
              {
                // статическое значение
                if (o.Exists("ValueID"))
                {
                  staticID = o.ReadInt64("ValueID");
                  if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) this.Counter = (clAbility)ClassCreator.AllStaticObjects[staticID];
                }
              }
            }
    }
    
    // -------------------------------------------------------------------

    public override string Serialize(string tag_name)
    {
      // An empty tag name defaults to the class name; Serialize(GStringWriter, string) does the
      // writing.
      if (tag_name == "") tag_name = "clAbility";
      using (GStringWriter gw = new GStringWriter())
      {
        Serialize(gw, tag_name);
        return gw.ToString();
      }
    }
    
    public override void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name == "") tag_name = "clAbility";
      if (sw == null) sw = new GStringWriter();
      sw.WriteObject(tag_name);
      // Type marker that Deserialize(string, string, bool) compares before reading any fields.
      sw.WriteField("ClassID", 6558119227042850098);
      sw.WriteField("ID", ID);
      if (AbItems != null)
      {
        sw.WriteObject("AbItems");
        sw.WriteField("Count", AbItems.Count);
        for (int i = 0; i < AbItems.Count; i++)
        {
          if (AbItems[i] != null)
          {
            // Static elements are written as an indexed ObjectID field. Others get an indexed Hash
            // field, followed by the nested object only when the hash is not yet in sw.ObjSet.
            // Null elements write nothing, and the reader leaves their pre-sized slots null.
            if (AbItems[i].clAbilityItem_ObjectID != 0) // static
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
      // Priority, Name and Text are written even when zero or empty, while StackMode is written
      // only when nonzero, by member name.
      sw.WriteField("Priority", Priority);
      if (ModFlagList != null)
      {
        sw.WriteObject("ModFlagList");
        sw.WriteField("Count", ModFlagList.Count);
        for (int i = 0; i < ModFlagList.Count; i++)
        {
          if (ModFlagList[i] != null)
          {
            if (ModFlagList[i].clModificatorFlag_ObjectID != 0) // static
            {
              sw.WriteField("ModFlagList["+i+"].ObjectID", ModFlagList[i].clModificatorFlag_ObjectID);
            }
            else
            {
              sw.WriteField("ModFlagList["+i+"].Hash", ModFlagList[i].GetHashCode());
              if (!sw.ObjSet.Contains(ModFlagList[i].GetHashCode()))
              {
                ModFlagList[i].Serialize(sw, "ModFlagList["+i+"]");
                sw.ObjSet.Add(ModFlagList[i].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("ModFlagList");
      }
      if (EventTypes != null)
      {
        sw.WriteObject("EventTypes");
        sw.WriteField("Count", EventTypes.Count);
        for (int i = 0; i < EventTypes.Count; i++)
        {
          if (EventTypes[i] != null)
          {
            if (EventTypes[i].clEventType_ObjectID != 0) // static
            {
              sw.WriteField("EventTypes["+i+"].ObjectID", EventTypes[i].clEventType_ObjectID);
            }
            else
            {
              sw.WriteField("EventTypes["+i+"].Hash", EventTypes[i].GetHashCode());
              if (!sw.ObjSet.Contains(EventTypes[i].GetHashCode()))
              {
                EventTypes[i].Serialize(sw, "EventTypes["+i+"]");
                sw.ObjSet.Add(EventTypes[i].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("EventTypes");
      }
            // Counter follows the element rules using the fixed names Counter.ObjectID,
            // Counter.Hash and a nested node called Counter.
            if (Counter != null)
            {
              if (Counter.clAbility_ObjectID != 0) // static
              {
                sw.WriteField("Counter.ObjectID", Counter.clAbility_ObjectID);
              }
              else
              {
                sw.WriteField("Counter.Hash", Counter.GetHashCode());
                if (!sw.ObjSet.Contains(Counter.GetHashCode()))
                {
                  Counter.Serialize(sw,"Counter");
                  sw.ObjSet.Add(Counter.GetHashCode());
                }
              }
            }
      sw.WriteField("Name", Name_TagID);
      sw.WriteField("Text", Text);
      sw.WriteField("Visibility", Visibility, false);
      if (StackMode != 0) sw.WriteField("StackMode", StackMode.ToString());
      sw.WriteEndObject(tag_name);
    }
    
    /// <summary>
    /// Returns null when the tagged node is missing or has no fields, a default ability when
    /// ClassID does not match, and otherwise a filled one. isStatic is passed on so that static IDs
    /// in the data are registered.
    /// </summary>
    public static clAbility Deserialize(string data, string tag_name, bool isStatic = false)
    {
      if (tag_name == "") tag_name = "clAbility";
      using (GStringReader gr = new GStringReader(data))
      {
        if (gr.RootObject != null)
        {
          ReadItem obj = gr.RootObject.ReadObject(tag_name);
          try
          {
            if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
            {
              clAbility o = new clAbility();
              long ClassID = obj.ReadInt64("ClassID");
              if(ClassID == 6558119227042850098) o.Deserialize(obj, isStatic);
              return o;
            }
          }
          catch (Exception ex)
          {
            throw ex;
          }
          finally
          {
            gr.RootObject.Free();
          }
        }
      }
      return null;
    }
    
    /// <summary>
    /// Lists are replaced by fresh empty ones and Counter is cleared before reading, so with a null
    /// sr the result is an ability with empty lists and no counter.
    /// </summary>
    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
      // создать вложенные объекты
      AbItems = new List<clAbilityItem>();
      ModFlagList = new List<clModificatorFlag>();
      EventTypes = new List<clEventType>();
      Counter = null;

      if (sr != null)
      {
        // личные кэш-значения
        int hash = 0;
        long staticID = 0;
        ReadItem o = null;
        ReadItem f = null;
        int lc;
        string s = "";
        // With isStatic, the stored ID becomes this object's static ID and is added to
        // AllStaticObjects only if that ID is not there yet, so the first object loaded under an
        // ID stays registered.
        if (sr.Exists("StaticObjectID") & isStatic)
        {
          this.clAbility_ObjectID = sr.ReadInt64("StaticObjectID");
          if (this.clAbility_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clAbility_ObjectID)) ClassCreator.AllStaticObjects[this.clAbility_ObjectID] = this;
        }
        ID = sr.ReadInt64("ID");
        // list of class AbItems : ListObj<List<clAbilityItem>>
        f = sr.ReadObject("AbItems");
        if (f != null)
        {
          lc = f.ReadInt32("Count");
          // Pre-sized by Count so that elements are assigned by index; slots with no data stay
          // null.
          this.AbItems = new List<clAbilityItem>(new clAbilityItem[lc]);
          for (int i = 0; i < lc; i++)
          {
            // An ObjectID entry resolves only against StaticObjects; an unknown ID leaves the slot
            // null.
            if (f.Exists("AbItems["+i+"].ObjectID"))
            {
              staticID = f.ReadInt64("AbItems["+i+"].ObjectID");
              // Статический объект с определенным uin, не клонировать и оставить ссылку
              if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                this.AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[staticID];
            }
            else if (f.Exists("AbItems["+i+"]") || f.Exists("AbItems["+i+"].Hash"))
            {
              // A hash already recorded in the shared StringReader map reuses that instance.
              // Otherwise the nested node is read into a new element, which is then recorded under
              // its hash.
              hash = f.ReadInt32("AbItems["+i+"].Hash");
              if (hash != 0 && f.StringReader.Exists(hash))
              {
                this.AbItems[i] = (clAbilityItem)f.StringReader.Objects[hash];
                continue;
              }
              this.AbItems[i] = new clAbilityItem();
              o = f.ReadObject("AbItems[" + i + "]");
              this.AbItems[i].Deserialize(o, isStatic);
              if (hash != 0) f.StringReader.Objects[hash] = this.AbItems[i];
            }
          }
        }
        // простое поле Priority : Int
        this.Priority = sr.ReadInt32("Priority");
        // list of class ModFlagList : ListObj<List<clModificatorFlag>>
        f = sr.ReadObject("ModFlagList");
        if (f != null)
        {
          lc = f.ReadInt32("Count");
          this.ModFlagList = new List<clModificatorFlag>(new clModificatorFlag[lc]);
          for (int i = 0; i < lc; i++)
          {
            if (f.Exists("ModFlagList["+i+"].ObjectID"))
            {
              staticID = f.ReadInt64("ModFlagList["+i+"].ObjectID");
              // Статический объект с определенным uin, не клонировать и оставить ссылку
              if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                this.ModFlagList[i] = (clModificatorFlag)ClassCreator.StaticObjects[staticID];
            }
            else if (f.Exists("ModFlagList["+i+"]") || f.Exists("ModFlagList["+i+"].Hash"))
            {
              hash = f.ReadInt32("ModFlagList["+i+"].Hash");
              if (hash != 0 && f.StringReader.Exists(hash))
              {
                this.ModFlagList[i] = (clModificatorFlag)f.StringReader.Objects[hash];
                continue;
              }
              this.ModFlagList[i] = new clModificatorFlag();
              o = f.ReadObject("ModFlagList[" + i + "]");
              this.ModFlagList[i].Deserialize(o, isStatic);
              if (hash != 0) f.StringReader.Objects[hash] = this.ModFlagList[i];
            }
          }
        }
        // list of class EventTypes : ListObj<List<clEventType>>
        f = sr.ReadObject("EventTypes");
        if (f != null)
        {
          lc = f.ReadInt32("Count");
          this.EventTypes = new List<clEventType>(new clEventType[lc]);
          for (int i = 0; i < lc; i++)
          {
            if (f.Exists("EventTypes["+i+"].ObjectID"))
            {
              staticID = f.ReadInt64("EventTypes["+i+"].ObjectID");
              // Статический объект с определенным uin, не клонировать и оставить ссылку
              if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                this.EventTypes[i] = (clEventType)ClassCreator.StaticObjects[staticID];
            }
            else if (f.Exists("EventTypes["+i+"]") || f.Exists("EventTypes["+i+"].Hash"))
            {
              hash = f.ReadInt32("EventTypes["+i+"].Hash");
              if (hash != 0 && f.StringReader.Exists(hash))
              {
                this.EventTypes[i] = (clEventType)f.StringReader.Objects[hash];
                continue;
              }
              this.EventTypes[i] = new clEventType();
              o = f.ReadObject("EventTypes[" + i + "]");
              this.EventTypes[i].Deserialize(o, isStatic);
              if (hash != 0) f.StringReader.Objects[hash] = this.EventTypes[i];
            }
          }
        }
        // class of class Counter : clAbility
              if (sr.Exists("Counter.ObjectID"))
              {
                // Same resolution steps as the list elements, using the names Counter.ObjectID,
                // Counter.Hash and Counter.
                staticID = sr.ReadInt64("Counter.ObjectID");
                // Статический объект с определенным uin, не клонировать и оставить ссылку
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                  this.Counter = (clAbility)ClassCreator.StaticObjects[staticID];
              }
              else if (sr.Exists("Counter") || sr.Exists("Counter.Hash"))
              {
                hash = sr.ReadInt32("Counter.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash))
                {
                  this.Counter = (clAbility)sr.StringReader.Objects[hash];
                }
                else
                {
                  this.Counter = new clAbility();
                  o = sr.ReadObject("Counter");
                  this.Counter.Deserialize(o, isStatic);
                  if (hash != 0) sr.StringReader.Objects[hash] = this.Counter;
                }
              }
        // простое поле Name : Long
        Name_TagID = sr.ReadInt64("Name");
        // простое поле Text : String
        Text = sr.ReadString("Text");
        // простое поле Visibility : Boolean
        Visibility = sr.ReadBoolean("Visibility");
        // простое поле StackMode : eStackMode
              eStackMode StackMode_v = eStackMode.Replace;
              // Parsed by member name; missing or empty text keeps Replace.
              s = sr.ReadString("StackMode");
              if (!String.IsNullOrEmpty(s)) Enum.TryParse(s, out StackMode_v);
              StackMode = StackMode_v;
      }
    }
    
  }
}
