/*
 * Biome holds an ID, a list of ability items, a biome type, a level, a visibility and a hex
 * coordinate. It converts them to and from a positional binary stream, a tagged version-tolerant
 * binary stream, a keyed item stream (FileStringSaver/FileStringLoader) and a named-field text
 * tree (GStringWriter/GStringReader), and it applies mod overlays to an existing instance. In each
 * format a registered static object is written as its static ID, and an object already written in
 * the same pass is written as a hash back-reference, so readers resolve shared objects through the
 * reader's own object table. The version-safe reader depends on a static table of per-field
 * delegates built once in the static constructor. Entry points taking bytes skip a leading
 * class-name string before calling the stream overloads.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
  public class Biome : BaseObject, ISerializeBin
  {
    /// <summary>
    /// Reads one field's payload from the version-safe stream and stores it on the given instance;
    /// each reader must consume exactly the bytes its matching block in SerializeBinVersionSafe
    /// writes.
    /// </summary>
    delegate void DReadBiomeField(GBufferReader br, Biome obj);
    /// <summary>
    /// Maps field keys to readers; DeserializeFieldVersionSafe first looks up the key read from the
    /// stream, then tries the field-name string read after it.
    /// </summary>
    static Dictionary<string, DReadBiomeField> ReadField = new Dictionary<string, DReadBiomeField>();

    #region Fields
    /// <summary>
    /// Static registry ID returned by Static_ObjectID; within this class it is set only by
    /// Deserialize when isStatic is true and the text carries StaticObjectID.
    /// </summary>
    public long Biome_ObjectID;
    /// <summary>
    /// May be null; the binary writers encode null as -1, while Save and Serialize simply omit the
    /// field.
    /// </summary>
    public clBiomeType Type = null;
    public eVisibility Visibility;
    public HexCoord Coord;
    public int Level = 0;

    public override long Static_ObjectID {
      get { return Biome_ObjectID; }
    }

    public override string EditorObjectName { get; set; }
    #endregion Fields

    /// <summary>
    /// Called by the parameterless constructor with each new instance; the copy constructor does
    /// not invoke it itself.
    /// </summary>
    public static Action<Biome> OnObjectCreated;

    //*************
    //** Methods **
    //*************
    #region Methods
    static Biome()
    {
      DReadBiomeField df;
      // Chained assignment stores one delegate under two keys, so a stream carrying either key
      // form reaches the same reader.
      ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)] = df = new DReadBiomeField((br, obj) => { obj.ID = br.ReadInt64(); });
      ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = df = new DReadBiomeField((br, obj) =>
      {
        int TypeCode = 0;
        int nn = 0;
        // A count of -1 means the list was null, which is distinct from an empty list with count
        // 0.
        nn = br.ReadInt32();
        if (nn == -1) obj.AbItems = null;
        else
        {
          obj.AbItems = new List<clAbilityItem>();
          for (int i = 0; i < nn; i++)
          {
            // Element codes: -1 is null; -2 is followed by a static ID looked up in
            // ClassCreator.StaticObjects (zero or unknown gives null); a code already seen in this
            // read returns the earlier instance; any other code is followed by a class name and a
            // full body.
            TypeCode = br.ReadInt32();
            if (TypeCode == -1)
              obj.AbItems.Add(null);
            else if (TypeCode == -2)
            {
              long ID = br.ReadInt64();
              if (ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
                obj.AbItems.Add((clAbilityItem) (ClassCreator.StaticObjects[ID]));
              else
                obj.AbItems.Add(null);
            }
            else if (br.ContainReadObject(TypeCode))
              obj.AbItems.Add((clAbilityItem) br.GetReadObject(TypeCode));
            else
            {
              // If ClassCreator does not yield a clAbilityItem, null is added at this position.
              clAbilityItem val = ClassCreator.Create(br.ReadString()) as clAbilityItem;
              if (val != null)
              {
                // Registering before reading the body lets references inside that body, including
                // ones back to this same item, resolve to the instance being filled.
                br.AddToReadObject(TypeCode, val);
                // Nested items are read in version-safe form because SerializeBinVersionSafe
                // writes them that way.
                val.DeserializeBinVersionSafe(br);
              }
              obj.AbItems.Add(val);
            }
          }
        }
      });
      // Type uses the same code scheme as a single list element.
      ReadField[Utils.GetHash("Type", "clBiomeType")] = ReadField[Utils.GetHash(9159602363009700141, 7963073074583192681)] = df = new DReadBiomeField((br, obj) =>
      {
        int TypeCode = 0;
        TypeCode = br.ReadInt32();
        if (TypeCode == -1) obj.Type = null;
        else if (TypeCode == -2)
        {
          long ID = br.ReadInt64();
          if (ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
            obj.Type = (clBiomeType) (ClassCreator.StaticObjects[ID]);
          else
            obj.Type = null;
        }
        else if (br.ContainReadObject(TypeCode))
          obj.Type = (clBiomeType) br.GetReadObject(TypeCode);
        else
        {
          obj.Type = ClassCreator.Create(br.ReadString()) as clBiomeType;
          if (obj.Type != null)
          {
            br.AddToReadObject(TypeCode, obj.Type);
            obj.Type.DeserializeBinVersionSafe(br);
          }
        }
      });
      ReadField[Utils.GetHash("Level", "int")] = ReadField[Utils.GetHash(5124379042455636909, 1)] = df = new DReadBiomeField((br, obj) => { obj.Level = br.ReadInt32(); });
      ReadField[Utils.GetHash("Visibility", "eVisibility")] = ReadField[Utils.GetHash(9159605458892639525, 4882531350087627612)] = df = new DReadBiomeField((br, obj) => { obj.Visibility = (eVisibility) br.ReadInt32(); });
      // Coord reads its own version-safe layout through HexCoord.
      ReadField[Utils.GetHash("Coord", "HexCoord")] = ReadField[Utils.GetHash(4547924427291509622, 3394243165619188936)] = df = new DReadBiomeField((br, obj) => { obj.Coord = HexCoord.DeserializeObjectVersionSafe(br); });

    }
    /// <summary>
    /// Used by every static factory here, so objects built by deserialization also raise
    /// OnObjectCreated.
    /// </summary>
    public Biome()
    {
      if (OnObjectCreated != null)
        OnObjectCreated(this);
    }
    /// <summary>
    /// The base call always receives false, so goInDeep has no effect here; GetAbilityFieldList
    /// below forwards it unchanged.
    /// </summary>
    public override void GetFieldList(List<object> list, bool goInDeep = false)
    {
      base.GetFieldList(list, false);
    }
    public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
      base.GetAbilityFieldList(list, goInDeep);
    }

    ~Biome()
    {
    }

    /// <summary>
    /// Shallow copy: the AbItems list and Type become the same references as obj's, so editing the
    /// list through one object is visible through the other. A null obj leaves this instance
    /// unchanged.
    /// </summary>
    public void CopyFrom(Biome obj)
    {
      if (obj == null) return;
      ID = obj.ID;
      AbItems = obj.AbItems;
      Type = obj.Type;
      Level = obj.Level;
      Visibility = obj.Visibility;
      Coord = obj.Coord;
    }

    /// <summary>
    /// Deep-ish copy with a fresh ID. A list element whose Static_ObjectID is a key in
    /// StaticObjects is shared; any other element is copied through clAbilityItem's copy
    /// constructor; nulls keep their slots. Example: [registered item 5, null, local item] becomes
    /// [same item 5, null, new copy of the local item].
    /// </summary>
    public Biome(Biome obj)
    {
      if (obj == null) return;
      // A new UIN keeps the clone from sharing the source's ID.
      ID = Uin.NewUIN;
      if (obj.AbItems != null)
      {
        AbItems = new List<clAbilityItem>();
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
      if (obj.Type != null)
      {
        // Type follows the same rule: a registered type is shared, any other type is copied.
        if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
        {
          Type = obj.Type;
        }
        else
        {
          Type = new clBiomeType(obj.Type);
        }
      }
      else
        Type = null;
      Level = obj.Level;
      Visibility = obj.Visibility;
      Coord = obj.Coord;
    }

    /// <summary>
    /// Resets Level to 0 and Visibility to Hidden, and clears the Type object and Coord in place
    /// before the base fields.
    /// </summary>
    public override void Clear()
    {
      Type.Clear();
      Level = 0;
      Visibility = eVisibility.Hidden;
      Coord.Clear();
      base.Clear();
    }

    /// <summary>
    /// Follows the copy-constructor rules, so registered items and type are shared rather than
    /// duplicated.
    /// </summary>
    public Biome Clone()
    {
      return new Biome(this);
    }

    
    public override void SerializeToBinFile(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBin());
    }

    /// <summary>
    /// Output is compressed with Utils.CompressData and has to be read through the Zip
    /// deserializers.
    /// </summary>
    public override void SerializeToBinFileZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }

    /// <summary>
    /// Each call uses a fresh writer, so its saved-object set starts empty and every shared object
    /// gets its full body exactly once in this output.
    /// </summary>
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
    /// Positional layout: class name, ID, AbItems, Type, Level, Visibility as int, Coord. There are
    /// no tags, so DeserializeBin must read the same fields in the same order, and changing a
    /// field's order or type breaks data written before the change. A nested reader uses the
    /// leading name to create the class through ClassCreator.
    /// </summary>
    public override void SerializeBin(GBufferWriter bw)
    {
      bw.Write("Biome");
      bw.Write(ID);
      
      // -1 marks a null list; otherwise the count precedes the elements.
      if (AbItems == null) bw.Write(-1);
      else
      {
        bw.Write(AbItems.Count);
        for (int i = 0; i < AbItems.Count; i++)
        {
          // Per element: -1 for null; -2 plus the static ID for a registered object; otherwise the
          // item's HashID, followed by its body only the first time this writer sees that hash.
          // Example: the same unregistered item at positions 0 and 3 is written as hash+body, then
          // as the hash alone.
          if(AbItems[i] == null) bw.Write(-1);
          else if (AbItems[i].Static_ObjectID != 0)
          {
            bw.Write(-2);
            bw.Write(AbItems[i].Static_ObjectID);
          }
          else
          {
            // The reader treats every code other than -1 and -2 as an object code, so a HashID
            // must not equal either value for the tags to stay unambiguous.
            int hash = AbItems[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              // The hash is marked before the body is written, so a path that leads back to this
              // object writes only its hash.
              bw.AddToSaveObject(hash);
              AbItems[i].SerializeBin(bw);
            }
          }
        }
      }      
      
      // Type uses the same tag scheme as a list element.
      if (Type == null) bw.Write(-1);
      else if (Type.Static_ObjectID != 0)
      {
        bw.Write(-2);
        bw.Write(Type.Static_ObjectID);
      }
      else
      {
        int hash = Type.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          Type.SerializeBin(bw);
        }
      }
      
      bw.Write(Level);
      bw.Write((int) Visibility);
      Coord.SerializeBin(bw);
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
    /// Version-safe layout: class name, a field count, then for each field a numeric-pair key, a
    /// name/type key, an int end-offset slot and the payload. The count 6 must match the six blocks
    /// below, because DeserializeBinVersionSafe reads exactly that many fields.
    /// </summary>
    public override void SerializeBinVersionSafe(GBufferWriter bw)
    {
      bw.Write("Biome");
      bw.Write(6);
      bw.Write(Utils.GetHash(3567536618255688389, 8));
      bw.Write(Utils.GetHash("ID","long"));
      // The current position is written as a placeholder. After the payload, the writer seeks back
      // and overwrites it with the end position, then returns to the end. If the slot sits at p
      // and the payload ends at q, the slot ends up holding q. The reader uses q to skip fields it
      // does not know.
      int position = bw.Position;
      bw.Write(position);
      bw.Write(ID);
      int end = bw.Position;
      bw.Position = position;
      bw.Write(end);
      bw.Position = end;
      bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
      bw.Write(Utils.GetHash("AbItems","List<clAbilityItem>"));
      position = bw.Position;
      bw.Write(position);
      if (AbItems == null) bw.Write(-1);
      else
      {
        bw.Write(AbItems.Count);
        for (int i = 0; i < AbItems.Count; i++)
        {
          if(AbItems[i] == null) bw.Write(-1);
          else if (AbItems[i].Static_ObjectID != 0)
          {
            bw.Write(-2);
            bw.Write(AbItems[i].Static_ObjectID);
          }
          else
          {
            int hash = AbItems[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              // Nested items use their own version-safe form so they also tolerate field changes.
              AbItems[i].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      // Same back-patch as for ID: the slot at position receives the end of the whole list
      // payload.
      end = bw.Position;
      bw.Position = position;
      bw.Write(end);
      bw.Position = end;
      bw.Write(Utils.GetHash(9159602363009700141, 7963073074583192681));
      bw.Write(Utils.GetHash("Type","clBiomeType"));
      position = bw.Position;
      bw.Write(position);
      if (Type == null) bw.Write(-1);
      else if (Type.Static_ObjectID != 0)
      {
        bw.Write(-2);
        bw.Write(Type.Static_ObjectID);
      }
      else
      {
        int hash = Type.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          Type.SerializeBinVersionSafe(bw);
        }
      }
      end = bw.Position;
      bw.Position = position;
      bw.Write(end);
      bw.Position = end;
      bw.Write(Utils.GetHash(5124379042455636909, 1));
      bw.Write(Utils.GetHash("Level","int"));
      position = bw.Position;
      bw.Write(position);
      bw.Write(Level);
      end = bw.Position;
      bw.Position = position;
      bw.Write(end);
      bw.Position = end;
      bw.Write(Utils.GetHash(9159605458892639525, 4882531350087627612));
      bw.Write(Utils.GetHash("Visibility","eVisibility"));
      position = bw.Position;
      bw.Write(position);
      bw.Write((int) Visibility);
      end = bw.Position;
      bw.Position = position;
      bw.Write(end);
      bw.Position = end;
      bw.Write(Utils.GetHash(4547924427291509622, 3394243165619188936));
      bw.Write(Utils.GetHash("Coord","HexCoord"));
      position = bw.Position;
      bw.Write(position);
      // Coord writes its own version-safe layout between this field's slot and end.
      Coord.SerializeBinVersionSafe(bw);
      end = bw.Position;
      bw.Position = position;
      bw.Write(end);
      bw.Position = end;
    }


    /// <summary>
    /// A missing file is ignored and leaves the instance as it was; the same holds for the other
    /// file loaders below.
    /// </summary>
    public override void DeserializeFromBinFile(string fileName)
    {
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
    /// Skips the class-name string SerializeBin writes first, since DeserializeBin(GBufferReader)
    /// starts at the ID.
    /// </summary>
    public override void DeserializeBin(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data)) 
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }

    public override void DeserializeBinZip(byte[] data)
    {
      byte[] data2 = Utils.DecompressData(data);
      using (GBufferReader br = new GBufferReader(data2)) 
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }

    /// <summary>
    /// Reads the fields in exactly the order SerializeBin writes them, resolving element and Type
    /// codes the same way as the version-safe delegates.
    /// </summary>
    public override void DeserializeBin(GBufferReader br)
    {
      int TypeCode = 0; 
      int nn = 0;
      ID = br.ReadInt64();
      nn = br.ReadInt32();
      if(nn == -1) AbItems = null;
      else
      {
        AbItems = new List<clAbilityItem>();
        for(int i = 0; i < nn; i++)
        {
          TypeCode = br.ReadInt32();
          if(TypeCode == -1)
            AbItems.Add(null);
          else if(TypeCode == -2)
          {
            long ID = br.ReadInt64();
            if(ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
              AbItems.Add((clAbilityItem) (ClassCreator.StaticObjects[ID]));
            else
              AbItems.Add(null);
          }
          else if(br.ContainReadObject(TypeCode))
            AbItems.Add((clAbilityItem) br.GetReadObject(TypeCode));
          else
          {
            clAbilityItem val = ClassCreator.Create(br.ReadString()) as clAbilityItem;
            if(val != null)
            {
              br.AddToReadObject(TypeCode, val);
              // Nested bodies in this format are positional, matching SerializeBin's nested calls.
              val.DeserializeBin(br);
            }
            AbItems.Add(val);
          }
        }
      }
      TypeCode = br.ReadInt32();
      if(TypeCode == -1) Type = null;
      else if(TypeCode == -2)
      {
        long ID = br.ReadInt64();
        if(ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
          Type = (clBiomeType) (ClassCreator.StaticObjects[ID]);
        else
          Type = null;
      }
      else if(br.ContainReadObject(TypeCode))
        Type = (clBiomeType) br.GetReadObject(TypeCode);
      else
      {
        Type = ClassCreator.Create(br.ReadString()) as clBiomeType;
        if(Type != null)
        {
          br.AddToReadObject(TypeCode, Type);
          Type.DeserializeBin(br);
        }
      }
      Level = br.ReadInt32();
      Visibility = (eVisibility) br.ReadInt32();
      Coord = HexCoord.DeserializeObject(br);
    }

    public static Biome DeserializeObject(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data))
      {
        br.ReadString();
        return DeserializeObject(br);
      }
    }

    /// <summary>
    /// Expects the stream positioned after the class name; builds a new Biome and fills it.
    /// </summary>
    public static Biome DeserializeObject(GBufferReader br)
    {
      Biome ret = new Biome();
      ret.DeserializeBin(br);
      return ret;
    }

    /// <summary>
    /// Reads the field count and then that many tagged fields. Any exception stops reading, is
    /// reported through Error.AddError, and makes the method return false; fields read before the
    /// failure keep their new values.
    /// </summary>
    public override bool DeserializeBinVersionSafe(GBufferReader br)
    {
      bool ret = true;
      try
      {
        int size = br.ReadInt32();
        for (int i = 0; i < size; i++)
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

    /// <summary>
    /// Each field starts with its key, its name key and its end offset. A known key dispatches to
    /// its reader, which must consume the payload exactly because endPos is then unused. If neither
    /// lookup succeeds, seeking to endPos skips the payload, so data with fields this class no
    /// longer has still loads.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
      string hashName = br.ReadString();
      String name = br.ReadString(); //FieldName
      int endPos = br.ReadInt32();

      if (ReadField.ContainsKey(hashName))
        ReadField[hashName](br, this);
      else
      {
        Error.AddError("DeserializeBinVersionSafe: HashID Biome." + name + " not found. Try load by hashName...");
        if (ReadField.ContainsKey(name))
          ReadField[name](br, this);
        else
        {
          Error.AddError("DeserializeBinVersionSafe: HashName Biome." + name + " not found. Goto next field.");
          br.Position = endPos;
        }
      }
    }
    
    public override void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if(File.Exists(fileName))
      {
        DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }

    public override void DeserializeFromBinFileVersionSafe(string fileName)
    {
      if(File.Exists(fileName))
      {
        DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
      }
    }

    /// <summary>
    /// This overload discards the success flag; failures are visible only through Error.
    /// </summary>
    public override void DeserializeBinVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data)) 
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }

    public override void DeserializeBinVersionSafeZip(byte[] data)
    {
      byte[] data2 = Utils.DecompressData(data);
      using (GBufferReader br = new GBufferReader(data2))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }

    public static Biome DeserializeObjectVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data))
      {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
      }
    }

    /// <summary>
    /// Returns the instance even when reading stopped early, so callers need Error to detect a
    /// partial load.
    /// </summary>
    public static Biome DeserializeObjectVersionSafe(GBufferReader br)
    {
      Biome ret = new Biome();
      ret.DeserializeBinVersionSafe(br);
      return ret;
    }

    
    /// <summary>
    /// Sizes the progress tracker for Save by counting the items Save will emit. That means one
    /// each for this object's opening and end items, and one for ID, Level and Visibility only when
    /// they are non-zero. A list adds its open item, its count item and its end item. Shared
    /// objects are tracked in pc.ObjSet by GetHashCode, so a repeat adds one unit instead of a full
    /// recount, as fs.ObjSet does in Save.
    /// </summary>
    public override void CalcMaxSize(ProgressCalc pc)
    {
      pc.MaxValue++;
      if(ID != 0) pc.IncMax(1);
      if(AbItems != null)
      {
        pc.IncMax(1);
        pc.IncMax(1);
        for(int i = 0; i < AbItems.Count; i++)
        {
          if(AbItems[i] != null)
          {
            if(AbItems[i].clAbilityItem_ObjectID != 0)
            {
              pc.IncMax(1);
            }
            else
            {
              if(!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
              {
                pc.ObjSet.Add(AbItems[i].GetHashCode());
                AbItems[i].CalcMaxSize(pc);
              }
              else pc.IncMax(1);
            }
          }
          else
            pc.IncMax(1);
        }
        pc.IncMax(1);
      }
      if(Type != null)
      {
        if(Type.clBiomeType_ObjectID != 0)
        {
          pc.IncMax(1);
        }
        else
        {
          if(!pc.ObjSet.Contains(Type.GetHashCode()))
          {
            pc.ObjSet.Add(Type.GetHashCode());
            Type.CalcMaxSize(pc);
          }
          else pc.IncMax(1);
        }
      }
      if(Level != 0) pc.IncMax(1);
      if((int) Visibility != 0) pc.IncMax(1);
      Coord.CalcMaxSize(pc);
      pc.MaxValue++;
    }
    
    /// <summary>
    /// Sizes the tracker first when one is given, builds the whole output in memory, then writes
    /// the bytes; SaveStr instead hands the file name to FileStringSaver.
    /// </summary>
    public override void Save(string fileName, ProgressCalc prg = null)
    {
      if(prg != null) CalcMaxSize(prg);
      byte[] data = null;
      using (FileStringSaver fs = new FileStringSaver(prg))
      {
        // The top-level object uses this instance's GetHashCode, cast to uint, as its hash so
        // references to it can be matched.
        Save(fs, "Biome", "2B1D71CCE3058E53", ((uint)GetHashCode()).ToString());
        data = fs.ToArray();
      }
      File.WriteAllBytes(fileName, data);
    }

    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if(prg != null) CalcMaxSize(prg);
      using (FileStringSaver fs = new FileStringSaver(fileName, prg))
      {
        Save(fs, "Biome", "2B1D71CCE3058E53", ((uint)GetHashCode()).ToString());
      }
    }

    /// <summary>
    /// Emits an 'O' opening item, 'P' property items and nested objects, then an 'E' item named
    /// objName with objID. Null AbItems and Type, and a zero ID, Level or Visibility, are omitted,
    /// and Load then leaves those fields untouched. Load matches fields by FieldID, not by
    /// position.
    /// </summary>
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      FSItem i;
      // List elements pass an empty objID, which produces a bare opening item without class
      // metadata.
      if(objID != "")
      {
        fs.Write(i = new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2B1D71CCE3058E53", FieldID = objID, KeyValue = key, Hash = objHash });
      }
      else fs.Write(i = new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
      if(ID != 0)
      {
        fs.Write(i = new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
      }
      if(AbItems != null)
      {
        fs.Write(i = new FSItem('O'){ Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString()});
        fs.Write(i = new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
        for(int ic = 0; ic < AbItems.Count; ic++)
        {
          // Element forms: a registered item as 'P' with StaticID; a first occurrence as a full
          // nested object named "AbItems[i]"; a repeat as 'P' with only Hash; a null as 'P' with
          // Value "null". Load tells them apart by StaticID, Hash and Mode.
          if(AbItems[ic] != null)
          {
            if(AbItems[ic].clAbilityItem_ObjectID != 0)
            {
              fs.Write(i = new FSItem('P') { Name = "AbItems[" + ic + "]", StaticID = AbItems[ic].clAbilityItem_ObjectID.ToString() });
            }
            else
            {
              // fs.ObjSet is shared by every nested Save on this saver, so an item already written
              // elsewhere in the file is referenced by hash here.
              if(!fs.ObjSet.Contains(AbItems[ic].GetHashCode()))
              {
                fs.ObjSet.Add(AbItems[ic].GetHashCode());
                AbItems[ic].Save(fs, "AbItems[" + ic + "]", "", ((uint)AbItems[ic].GetHashCode()).ToString());
              }
              else
              {
                fs.Write(i = new FSItem('P') { Name = "AbItems[" + ic + "]", Hash = ((uint)AbItems[ic].GetHashCode()).ToString() });
              }
            }
          }
          else
          {
            fs.Write(i = new FSItem('P') { Name = "AbItems[" + ic + "]", Value = "null" });
          }
        }
        fs.Write(i = new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
      }
      if(Type != null)
      {
        if(Type.clBiomeType_ObjectID != 0)
        {
          fs.Write(i = new FSItem('P') { Name = "Type", ClassID = "6E8284C56B024469", FieldType = "Class", FieldID = "7F1D71D1CB05912D", StaticID = Type.clBiomeType_ObjectID.ToString() });
        }
        else
        {
          // Type follows the same pattern: full object on first occurrence under its FieldID, then
          // hash references.
          if(!fs.ObjSet.Contains(Type.GetHashCode()))
          {
            fs.ObjSet.Add(Type.GetHashCode());
            Type.Save(fs, "Type", "7F1D71D1CB05912D", ((uint)Type.GetHashCode()).ToString());
          }
          else
          {
            fs.Write(i = new FSItem('P') { Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "6E8284C56B024469", FieldType = "Class", FieldID = "7F1D71D1CB05912D" });
          }
        }
      }
      if(Level != 0)
      {
        fs.Write(i = new FSItem('P') { Name = "Level", FieldType = "Int", FieldID = "471D7396C8064BAD", Value = Level.ToString() });
      }
      if((int) Visibility != 0)
      {
        // Visibility is stored by enum name; Load and Deserialize parse it back with
        // Enum.TryParse.
        fs.Write(i = new FSItem('P') { Name = "Visibility", FieldID = "7F1D74A29C064D25", FieldType = "Enum", ClassID = "43C23C64E6AE735C", Value = Visibility.ToString() });
      }
      Coord.Save(fs, "Coord", "3F1D792BB2084376", ((uint)Coord.GetHashCode()).ToString());
      fs.Write(i = new FSItem('E') { Name = objName, FieldID = objID });
    }


    /// <summary>
    /// Reads the file into memory for the loader; LoadStr passes the file name instead.
    /// </summary>
    public override void Load(string fileName, ProgressCalc prg = null)
    {
      if(File.Exists(fileName))
      {
        byte[] t = File.ReadAllBytes(fileName);
        using (FileStringLoader fs = new FileStringLoader(t, prg))
        {
          Load(fs);
        }
      }
    }
    
    public override void LoadStr(string fileName, ProgressCalc prg = null)
    {
      if(File.Exists(fileName))
      {
        using (FileStringLoader fs = new FileStringLoader(fileName, prg))
        {
          Load(fs);
        }
      }
    }

    /// <summary>
    /// Reads items until an 'E' item or end of input. Any 'E' at this level ends the object, so
    /// each field branch must consume its own end items. Items whose FieldID matches no case fall
    /// through and are skipped, which is how this object's own opening item is passed over.
    /// </summary>
    public override void Load(FileStringLoader sr)
    {
      while(!sr.EndFile)
      {
        FSItem item = sr.Read();
        if(item.Mode == 'E') return; // обработка конца структуры или файла
        switch(item.FieldID)
        {
          case "31826FA7165422C5":
            // When the FieldType does not match, the loop below reads forward to this field's end
            // item instead of reading the value.
            if(item.FieldType == "Long")
            {
              if(!(item.Mode == 'E' && item.FieldID == "31826FA7165422C5"))
                ID = item.AsLong();
              break;
            }
            while(!(item.Mode == 'E' && item.FieldID == "31826FA7165422C5") && !sr.EndFile)
              item = sr.Read();
            break;
          case "1759FEC925AAF072":
            if(item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69")
            {
              // The item after the list opener is the Count property; an unparsable count gives nn
              // = 0 and an empty list.
              item = sr.Read();
              // разбор списка массивов
              int nn; // число
              clAbilityItem obj;
              long sid;
              uint hash;
              int.TryParse(item.Value, out nn);
              // The list is pre-sized with nulls so elements land at their saved positions; "null"
              // elements stay null because they have no StaticID or Hash and their Mode is 'P'.
              AbItems = new List<clAbilityItem>(new clAbilityItem[nn]);

              for(int i = 0; i < nn; i++)
              {
                item = sr.Read();
                // An early end item stops the loop, and any remaining slots stay null.
                if(item.Mode == 'E' && item.FieldID == "1759FEC925AAF072") break; // конец массива
                sid = 0;
                hash = 0;
                obj = null;
                // Resolution order: the static registry by StaticID, then the loader's object
                // table by Hash, then a new clAbilityItem for non-'P' items. Example: a repeat
                // saved as Hash "123" resolves to sr.Objects[123].
                if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                  long.TryParse(item.StaticID, out sid);
                if(sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) obj = (clAbilityItem) ClassCreator.StaticObjects[sid];
                else
                {
                  if(!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                    uint.TryParse(item.Hash, out hash);
                  if(hash != 0 && sr.Exists(hash)) obj = (clAbilityItem) sr.Objects[hash];
                  else
                  {
                    if(item.Mode != 'P') // если не одиночный объект ...
                    {
                      obj = new clAbilityItem();
                      // Registered under its hash before loading so later references and
                      // references inside its own body resolve to this instance.
                      if(hash != 0) sr.Objects[hash] = obj;
                      obj.Load(sr);
                    }
                  }
                }
                AbItems[i] = obj;
              }
            }
            // Consumes items up to the list's own end item; otherwise the outer loop would treat
            // it as this object's end and return early.
            while(!(item.Mode == 'E' && item.FieldID == "1759FEC925AAF072") && !sr.EndFile)
              item = sr.Read();
            break;
          case "7F1D71D1CB05912D":
            if(item.FieldType == "Class" && item.ClassID == "6E8284C56B024469")
            {
              // An end item arriving directly means the field is empty, and Type is left
              // unchanged.
              if(item.Mode == 'E' && item.FieldID == "7F1D71D1CB05912D")
                break;
              long sid = 0;
              uint hash = 0;
              clBiomeType obj = null;
              if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                long.TryParse(item.StaticID, out sid);
              if(sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) obj = (clBiomeType) ClassCreator.StaticObjects[sid];
              else
              {
                if(!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                  uint.TryParse(item.Hash, out hash);
                if(hash != 0 && sr.Exists(hash)) obj = (clBiomeType) sr.Objects[hash];
                else
                {
                  // A 'P' item with an unresolvable reference leaves obj null, so Type becomes
                  // null.
                  if(item.Mode != 'P') // если не одиночный объект ...
                  {
                    obj = new clBiomeType();
                    if(hash != 0) sr.Objects[hash] = obj;
                    obj.Load(sr);
                  }
                }
              }
              Type = obj;
              break;
            }
            while(!(item.Mode == 'E' && item.FieldID == "7F1D71D1CB05912D") && !sr.EndFile)
              item = sr.Read();
            break;
          case "471D7396C8064BAD":
            if(item.FieldType == "Int")
            {
              // An end item for this field in place of a value leaves Level unchanged.
              if(item.Mode == 'E' && item.FieldID == "471D7396C8064BAD") break;
              Level = item.AsInt();
              break;
            }
            while(!(item.Mode == 'E' && item.FieldID == "471D7396C8064BAD") && !sr.EndFile)
              item = sr.Read();
            break;
          case "7F1D74A29C064D25":
            if(item.FieldType == "Enum" && item.ClassID == "43C23C64E6AE735C")
            {
              if(item.Mode == 'E' && item.FieldID == "7F1D74A29C064D25")
                break;
              // An empty or unparsable name gives Hidden.
              eVisibility obj = eVisibility.Hidden;
              if(!string.IsNullOrEmpty(item.Value))
                Enum.TryParse(item.Value, out obj);
              Visibility = obj;
              break;
            }
            while(!(item.Mode == 'E' && item.FieldID == "7F1D74A29C064D25") && !sr.EndFile)
              item = sr.Read();
            break;
          case "3F1D792BB2084376":
            if(item.FieldType == "Class" && item.ClassID == "2F1AC62CF80774C8")
            {
              if(item.Mode == 'E' && item.FieldID == "3F1D792BB2084376")
                break;
              // HexCoord reads its own items, including its end item, from the same loader.
              Coord = new HexCoord(sr);
              break;
            }
            while(!(item.Mode == 'E' && item.FieldID == "3F1D792BB2084376") && !sr.EndFile)
              item = sr.Read();
            break;
        }
      }
    }

    /// <summary>
    /// Applies the "Biome" object from the text as an overlay; if the root or that object is
    /// missing or empty, nothing changes. The root is freed in finally on every path.
    /// </summary>
    public override void LoadMod(string data)
    {
      using (GStringReader sr = new GStringReader(data))
      {
        if(sr.RootObject != null)
        {
          ReadItem mb = sr.RootObject.ReadObject("Biome");
          try
          {
            if(mb != null && mb.Fields != null && mb.Fields.Count > 0)
            {
              LoadMod(mb);
              return;
            }
          }
          catch(Exception e)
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
    /// Overlay: only fields present in sr are changed. Mod entries in AbItems are matched to
    /// current items by StaticObjectID and patched in place, and entries without one or with 0 are
    /// ignored. An unmatched entry becomes a new clAbilityItem that is appended and registered in
    /// both StaticObjects and AllStaticObjects under its StaticObjectID.
    /// </summary>
    public override void LoadMod(ReadItem sr)
    {
      if(sr == null) return;
      int hsh = 0;
      long sid = 0;
      ReadItem o = null;
      ReadItem ls = null;
      int n;
      string s = "";
      if(sr.Exists("ID"))
      {
        ID = sr.ReadInt64("ID");
      }
      ls = sr.ReadObject("AbItems");
      if(ls != null)
      {
        foreach(var r in ls.Fields)
        {
          long objID = 0;
          if(r.Value.Exists("StaticObjectID"))
            objID = r.Value.ReadInt64("StaticObjectID");
          if(objID != 0)
          {
            clAbilityItem tmp = null;
            // Поиск объекта в динамической коллекции
            foreach(var lsi in AbItems)
            {
              if(lsi != null && lsi.Static_ObjectID == objID)
              {
                tmp = lsi;
                break;
              }
            }
            if(tmp != null) // Если нашли объект - обновляем
            {
              tmp.LoadMod(r.Value);
            }
            else
            {
              if(sr.Exists("AbItems")) // добавляем динамический объект
              {
                tmp = new clAbilityItem();
                tmp.LoadMod(r.Value);
                AbItems.Add(tmp);
                if(r.Value.Exists("StaticObjectID")) // добавляем объект в коллекцию статических объектов
                {
                  tmp.clAbilityItem_ObjectID = r.Value.ReadInt64("StaticObjectID");
                  ClassCreator.StaticObjects[tmp.clAbilityItem_ObjectID] = tmp;
                  ClassCreator.AllStaticObjects[tmp.clAbilityItem_ObjectID] = tmp;
                }
              }
            }
          }
        }
      }
      if(sr.Exists("Type"))
      {
        o = sr.ReadObject("Type");
        if(o != null)
        {
          // ValueID swaps in a registered type from AllStaticObjects, and an unknown ID leaves
          // Type as it was; without ValueID the current Type object is patched in place.
          if(o.Exists("ValueID"))
          {
            sid = o.ReadInt64("ValueID");
            if(sid != 0 && ClassCreator.AllStaticObjects.ContainsKey(sid))
              Type = (clBiomeType) ClassCreator.AllStaticObjects[sid];
          }
          else
          {
            Type.LoadMod(o);
          }
        }
      }
      if(sr.Exists("Level"))
      {
        Level = sr.ReadInt32("Level");
      }
      if(sr.Exists("Visibility"))
      {
        eVisibility tmp = eVisibility.Hidden;
        s = sr.ReadString("Visibility");
        // A present but unparsable Visibility becomes Hidden.
        if(!string.IsNullOrEmpty(s)) Enum.TryParse(s, out tmp);
        Visibility = tmp;
      }
      if(sr.Exists("Coord"))
      {
        // Coord is patched in place rather than replaced.
        Coord.LoadMod(sr.ReadObject("Coord"));
      }
    }

    public override void InitMod(string data)
    {
      using (GStringReader sr = new GStringReader(data))
      {
        if(sr.RootObject != null)
        {
          ReadItem mb = sr.RootObject.ReadObject("Biome");
          try
          {
            if(mb != null && mb.Fields != null && mb.Fields.Count > 0)
            {
              InitMod(mb);
              return;
            }
          }
          catch(Exception e)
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
    /// Narrower than LoadMod: it only calls InitMod on existing AbItems matched by StaticObjectID
    /// and swaps Type by ValueID. It adds no items, changes no scalar fields and does not patch
    /// Type in place.
    /// </summary>
    public override void InitMod(ReadItem sr)
    {
      if(sr == null) return;
      int hsh = 0;
      long sid = 0;
      ReadItem o = null;
      ReadItem ls = null;
      int n;
      string s = "";
      ls = sr.ReadObject("AbItems");
      if(ls != null)
      {
        foreach(var r in ls.Fields)
        {
          long objID = 0;
          if(r.Value.Exists("StaticObjectID"))
            objID = r.Value.ReadInt64("StaticObjectID");
          if(objID != 0)
          {
            clAbilityItem tmp = null;
            // Поиск объекта в динамической коллекции
            foreach(var lsi in AbItems)
            {
              if(lsi != null && lsi.Static_ObjectID == objID)
              {
                tmp = lsi;
                break;
              }
            }
            if(tmp != null) // Если нашли объект - обновляем
            {
              tmp.InitMod(r.Value);
            }
          }
        }
      }
      if(sr.Exists("Type"))
      {
        o = sr.ReadObject("Type");
        if(o != null)
        {
          if(o.Exists("ValueID"))
          {
            sid = o.ReadInt64("ValueID");
            if(sid != 0 && ClassCreator.AllStaticObjects.ContainsKey(sid))
              Type = (clBiomeType) ClassCreator.AllStaticObjects[sid];
          }
        }
      }
    }

    public override string Serialize(string tag_name)
    {
      if(tag_name == "") tag_name = "Biome";
      using (GStringWriter sw = new GStringWriter())
      {
        Serialize(sw, tag_name);
        return sw.ToString();
      }
    }

    /// <summary>
    /// Writes a fixed ClassID that Deserialize checks before reading. ID, Level and Coord are
    /// always written; Visibility only when non-zero; AbItems and Type only when non-null. Null
    /// list elements write nothing, so their slots stay null in Deserialize's pre-sized list.
    /// </summary>
    public override void Serialize(GStringWriter sw, string tag_name)
    {
      if(tag_name == "") tag_name = "Biome";
      if(sw == null) sw = new GStringWriter();
      sw.WriteObject(tag_name);
      sw.WriteField("ClassID", 3106764442751569491);
      sw.WriteField("ID", ID);
      if(AbItems != null)
      {
        sw.WriteObject("AbItems");
        sw.WriteField("Count", AbItems.Count);
        for(int i = 0; i < AbItems.Count; i++)
        {
          if(AbItems[i] != null)
          {
            if(AbItems[i].clAbilityItem_ObjectID != 0)
            {
              sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
            }
            else
            {
              // The hash field is written for every unregistered element, and the body only the
              // first time that hash appears in this writer's ObjSet.
              sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
              if(!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
              {
                AbItems[i].Serialize(sw, "AbItems[" + i + "]");
                sw.ObjSet.Add(AbItems[i].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("AbItems");
      }
      if(Type != null)
      {
        if(Type.clBiomeType_ObjectID != 0)
        {
          sw.WriteField("Type.ObjectID", Type.clBiomeType_ObjectID);
        }
        else
        {
          sw.WriteField("Type.Hash", Type.GetHashCode());
          if(!sw.ObjSet.Contains(Type.GetHashCode()))
          {
            Type.Serialize(sw, "Type");
            sw.ObjSet.Add(Type.GetHashCode());
          }
        }
      }
      sw.WriteField("Level", Level);
      if((int) Visibility != 0) sw.WriteField("Visibility", Visibility.ToString());
      Coord.Serialize(sw, "Coord");
      sw.WriteEndObject(tag_name);
    }

    /// <summary>
    /// Returns null when the text has no root or no non-empty tag_name object. When ClassID does
    /// not match, it returns a Biome with constructor defaults and reads no fields. The root is
    /// freed in finally.
    /// </summary>
    public static Biome Deserialize(string data, string tag_name, bool isStatic = false)
    {
      if(tag_name == "") tag_name = "Biome";
      using (GStringReader sr = new GStringReader(data))
      {
        if(sr.RootObject != null)
        {
          ReadItem mb = sr.RootObject.ReadObject(tag_name);
          try
          {
            if(mb != null && mb.Fields != null && mb.Fields.Count > 0)
            {
              Biome ret = new Biome();
              long tmpVal = mb.ReadInt64("ClassID");
              if(3106764442751569491 == tmpVal) ret.Deserialize(mb, isStatic);
              return ret;
            }
          }
          catch(Exception e)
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

    /// <summary>
    /// Resets AbItems to an empty list, Type to null and Coord to a new HexCoord first, so fields
    /// absent from sr end at these values, unlike LoadMod, which keeps prior values; a null sr
    /// leaves just these defaults.
    /// </summary>
    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
      AbItems = new List<clAbilityItem>();
      Type = null;
      Coord = new HexCoord();
      if(sr != null)
      {
        int hsh = 0;
        long sid = 0;
        ReadItem o = null;
        int n;
        string s = "";
        // Registers this object in AllStaticObjects only when isStatic is set and the ID is
        // non-zero; an ID that is already registered keeps its earlier object.
        if(sr.Exists("StaticObjectID") & isStatic)
        {
          Biome_ObjectID = sr.ReadInt64("StaticObjectID");
          if(Biome_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Biome_ObjectID))
            ClassCreator.AllStaticObjects[Biome_ObjectID] = this;
        }
        ID = sr.ReadInt64("ID");
        ReadItem ls = sr.ReadObject("AbItems");
        if(ls != null)
        {
          n = ls.ReadInt32("Count");
          // Pre-sized with nulls; a static reference to an unregistered ID leaves its slot null.
          AbItems = new List<clAbilityItem>(new clAbilityItem[n]);
          for(int i = 0; i < n; i++)
          {
            if(ls.Exists("AbItems[" + i + "].ObjectID"))
            {
              sid = ls.ReadInt64("AbItems[" + i + "].ObjectID");
              if(sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) AbItems[i] = (clAbilityItem) ClassCreator.StaticObjects[sid];
            }
            else if(ls.Exists("AbItems[" + i + "]") || ls.Exists("AbItems[" + i + "].Hash"))
            {
              hsh = ls.ReadInt32("AbItems[" + i + "].Hash");
              if(hsh != 0 && ls.StringReader.Exists(hsh))
              {
                AbItems[i] = (clAbilityItem) ls.StringReader.Objects[hsh];
              }
              else
              {
                AbItems[i] = new clAbilityItem();
                ReadItem ob = ls.ReadObject("AbItems[" + i + "]");
                AbItems[i].Deserialize(ob, isStatic);
                if(hsh != 0) ls.StringReader.Objects[hsh] = AbItems[i];
              }
            }
          }
        }
        if(sr.Exists("Type.ObjectID"))
        {
          sid = sr.ReadInt64("Type.ObjectID");
          if(sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
            Type = (clBiomeType) ClassCreator.StaticObjects[sid];
        }
        else if(sr.Exists("Type") || sr.Exists("Type.Hash"))
        {
          // Type follows the element rule: table reuse by hash, or a new clBiomeType read from the
          // "Type" object and then stored under its hash.
          hsh = sr.ReadInt32("Type.Hash");
          if(hsh != 0 && sr.StringReader.Exists(hsh))
          {
            Type = (clBiomeType) sr.StringReader.Objects[hsh];
          }
          else
          {
            Type = new clBiomeType();
            ReadItem ob = sr.ReadObject("Type");
            Type.Deserialize(ob, isStatic);
            if(hsh != 0) sr.StringReader.Objects[hsh] = Type;
          }
        }
        Level = sr.ReadInt32("Level");
        eVisibility tVisibility = eVisibility.Hidden;
        s = sr.ReadString("Visibility");
        // A missing or unparsable Visibility leaves Hidden.
        if(!string.IsNullOrEmpty(s)) Enum.TryParse(s, out tVisibility);
        Visibility = tVisibility;
        if(sr.Exists("Coord"))
        {
          // When Coord is absent, the fresh HexCoord created at the start remains.
          Coord = new HexCoord(sr.ReadObject("Coord"), false);
        }
      }
    }
    #endregion Methods
  }
}
