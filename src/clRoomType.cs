/*
 * Defines a room type record that holds a name key, three integer counters and two child lists:
 * ability items and needed items. It converts that record to and from several storage formats.
 * Copies come from CopyFrom, which shares the lists, or from the copy constructor, which
 * duplicates children except registered static ones. Persistence has four paths: a positional
 * binary stream; a version-safe binary stream whose field blocks carry name and type keys plus an
 * end offset; an item stream (Save/Load); and a named-field string form (Serialize/Deserialize).
 * LoadMod and InitMod patch an existing object. Each writer stores a child registered in
 * ClassCreator.StaticObjects as its ID only and writes other children in full once per writer,
 * with later occurrences as hash back-references that the matching reader resolves through its
 * table of objects already read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;


namespace LogicEngine
{
  /// <summary>
  /// BaseObject supplies ID and AbItems. SerializeBin and DeserializeBin must handle the fields in
  /// one fixed order: ID, AbItems, Name_TagID, StartQuantity, AddQuantity, EnergyCost, Resources.
  /// </summary>
  public class clRoomType: BaseObject, ISerializeBin
  {
      /// <summary>
      /// Key passed to TagValues.GetValue to resolve Name. Every format stores this key, never the
      /// resolved text, and the text, string and mod formats label it "Name".
      /// </summary>
      public long Name_TagID = 36847261359176783; 
      /// <summary>
      /// Optional per-instance hook. When set, Name returns what it builds from this object and the
      /// raw tag value, instead of the raw value itself.
      /// </summary>
      public DOnGetTagValue<clRoomType> OnGetTag_Name = null;
      /// <summary>
      /// Resolved on every access, so a change to Name_TagID takes effect at the next read.
      /// ToString guards against a null result.
      /// </summary>
      public string Name {
         get
         {
            if (OnGetTag_Name == null) return TagValues.GetValue(Name_TagID);
            return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
         }
      }
      public int StartQuantity = 0;
      public int AddQuantity = 0;
      public int EnergyCost = 0;
      /// <summary>
      /// Elements may be null. An element registered as a static object is shared by reference in
      /// copies and written only as its ID.
      /// </summary>
      public List<clItemsNeeded> Resources = new List<clItemsNeeded>();
      /// <summary>
      /// Static hook raised only by the parameterless constructor. It runs after field initializers
      /// but before any deserializer has filled the object, so a handler sees initial values.
      /// </summary>
      public static Action<clRoomType> OnObjectCreated;
      /// <summary>
      /// Nonzero only when Deserialize ran with isStatic set and found a StaticObjectID. It is
      /// exposed through Static_ObjectID.
      /// </summary>
      public long clRoomType_ObjectID;

      public override string ToString()
      {
         return Name != null ? Name : "*No room type name*";
      }

      public override string EditorObjectName { get; set; }

      /// <summary>
      /// This class's writers test this same property on its children to decide between a reference
      /// and a full body.
      /// </summary>
      public override long Static_ObjectID
      {
         get { return clRoomType_ObjectID; }
      }

      /// <summary>
      /// DeserializeObject, DeserializeObjectVersionSafe and Deserialize(string) all build through
      /// this constructor, so OnObjectCreated fires for every object they return.
      /// </summary>
      public clRoomType()
      {
         if (OnObjectCreated != null) OnObjectCreated.Invoke(this);
      }

      /// <summary>
      /// Always passes false for goInDeep to the base, whatever the caller asked.
      /// GetAbilityFieldList below forwards the caller's value.
      /// </summary>
      public override void GetFieldList(List<object> list, bool goInDeep = false)
    {
      base.GetFieldList(list, false);
    }
    public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
      base.GetAbilityFieldList(list, goInDeep);
    }

    ~clRoomType()
    {
    }

    /// <summary>
    /// Shallow copy: ID is taken over unchanged and both lists are shared, not duplicated. Adding
    /// to or clearing either list later affects both objects; Clear, for example, empties Resources
    /// in place. A null source leaves this object untouched.
    /// </summary>
    public void CopyFrom(clRoomType obj)
    {
      if (obj == null) return;
      this.ID = obj.ID;
      this.AbItems = obj.AbItems;
      this.StartQuantity = obj.StartQuantity;
      this.AddQuantity = obj.AddQuantity;
      this.EnergyCost = obj.EnergyCost;
      this.Resources = obj.Resources;
    }

    /// <summary>
    /// Deep copy with a fresh ID from Uin.NewUIN. It does not chain to the parameterless
    /// constructor, so OnObjectCreated is not raised. clRoomType_ObjectID stays 0, so writers store
    /// the copy in full rather than by ID. With a null source only the field initializers apply.
    /// </summary>
    public clRoomType(clRoomType obj)
    {
      if (obj == null) return;
      this.ID = Uin.NewUIN;
      if (obj.AbItems != null)
      {
        this.AbItems = new List<clAbilityItem>();
        for (int i = 0; i < obj.AbItems.Count; i++)
        {
          if (obj.AbItems[i] != null)
          {
            // Registered static children are shared, so the copy points to the same registry
            // instance that readers resolve by ID. Every other child gets its own copy, and null
            // slots stay null so indexes match the source.
            if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
            {
              this.AbItems.Add(obj.AbItems[i]);
            }
            else
            {
              this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
            }
          }
          else this.AbItems.Add(null);
        }
      }
      else this.AbItems = null;
      this.Name_TagID = obj.Name_TagID;
      this.StartQuantity = obj.StartQuantity;
      this.AddQuantity = obj.AddQuantity;
      this.EnergyCost = obj.EnergyCost;
      // Resources follows the same rules. A null source list gives a null list, not an empty one.
      if (obj.Resources != null)
      {
        this.Resources = new List<clItemsNeeded>();
        for (int i = 0; i < obj.Resources.Count; i++)
        {
          if (obj.Resources[i] != null)
          {
            if (ClassCreator.StaticObjects.ContainsKey(obj.Resources[i].Static_ObjectID))
            {
              this.Resources.Add(obj.Resources[i]);
            }
            else
            {
              this.Resources.Add(new clItemsNeeded(obj.Resources[i]));
            }
          }
          else this.Resources.Add(null);
        }
      }
      else this.Resources = null;
    }

    /// <summary>
    /// Empties Resources in place rather than replacing it, so an object sharing the list through
    /// CopyFrom also sees it emptied. base.Clear handles the inherited state last.
    /// </summary>
    public override void Clear()
    {
      
      this.StartQuantity = 0;
      this.AddQuantity = 0;
      this.EnergyCost = 0;
      if (this.Resources != null)
      {
        this.Resources.Clear();
      }
      base.Clear();
    }

    /// <summary>
    /// Deep copy through the copy constructor, so the clone also gets a new ID.
    /// </summary>
    public clRoomType Clone()
    {
      return new clRoomType(this);
    }


    /// <summary>
    /// Writes the positional binary form. The Zip variants wrap the same bytes with
    /// Utils.CompressData, and only the matching Zip readers can load those files.
    /// </summary>
    public override void SerializeToBinFile(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBin());
    }
    public override void SerializeToBinFileZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }
    public override byte[] SerializeBin()
    {
      // Each call uses a fresh writer, so its table of written children starts empty and each
      // child appears in full at its first occurrence in this output.
      using (GBufferWriter bw = new GBufferWriter())
      {
        this.SerializeBin(bw);
        return bw.ToArray();
      }
    }
    public override byte[] SerializeBinZip()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        this.SerializeBin(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }
    /// <summary>
    /// Layout: the class name string, ID as a long, the AbItems list, Name_TagID as a long, the
    /// three ints, then the Resources list. Each list is an int count (-1 for a null list), then
    /// per element -1 for null, -2 plus the long static ID, or the int HashID. The child's own
    /// bytes follow the HashID only on its first appearance in this writer. Example: Resources
    /// holding [static 42, null] writes 2, -2, 42, -1.
    /// </summary>
    public override void SerializeBin(GBufferWriter bw)
    {
      //field - clRoomType.clRoomType_ObjectID
      bw.Write(("clRoomType"));
      //field - BaseObject.ID
      
      bw.Write((this.ID));
      //field - BaseObject.AbItems
      if (this.AbItems == null) bw.Write((int)-1); 
      else
      {
        bw.Write((int)this.AbItems.Count);
        for (int i = 0; i < this.AbItems.Count; i++)
        {
          if (this.AbItems[i] == null) bw.Write((int)-1);
          else
          {
            // Registered children are stored as a reference only. DeserializeBin resolves the ID
            // through ClassCreator.StaticObjects and yields null if it is not registered there.
            if (this.AbItems[i].Static_ObjectID != 0)
            {
              bw.Write((int)-2);
              bw.Write(this.AbItems[i].Static_ObjectID);
            }
            else
            {
              int hash_code_obj = this.AbItems[i].HashID;
              bw.Write((int)(hash_code_obj));
              // The child is marked before its body is written, so a path that reaches the same
              // child again writes only its HashID. The reader mirrors this by registering before
              // reading the body.
              if (!bw.ContainSavedObject(hash_code_obj))
              {
                bw.AddToSaveObject(hash_code_obj);
                this.AbItems[i].SerializeBin(bw);
              }
            }
          }
        }
      }
      //field - clRoomType.Name_TagID
      
      bw.Write((this.Name_TagID));
      //field - clRoomType.StartQuantity
      
      bw.Write((this.StartQuantity));
      //field - clRoomType.AddQuantity
      
      bw.Write((this.AddQuantity));
      //field - clRoomType.EnergyCost
      
      bw.Write((this.EnergyCost));
      //field - clRoomType.Resources
      if (this.Resources == null) bw.Write((int)-1); 
      else
      {
        bw.Write((int)this.Resources.Count);
        for (int i = 0; i < this.Resources.Count; i++)
        {
          if (this.Resources[i] == null) bw.Write((int)-1);
          else
          {
            if (this.Resources[i].Static_ObjectID != 0)
            {
              bw.Write((int)-2);
              bw.Write(this.Resources[i].Static_ObjectID);
            }
            else
            {
              int hash_code_obj = this.Resources[i].HashID;
              bw.Write((int)(hash_code_obj));
              if (!bw.ContainSavedObject(hash_code_obj))
              {
                bw.AddToSaveObject(hash_code_obj);
                this.Resources[i].SerializeBin(bw);
              }
            }
          }
        }
      }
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
        this.SerializeBinVersionSafe(bw);
        return bw.ToArray();
      }
    }
    public override byte[] SerializeBinVersionSafeZip()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        this.SerializeBinVersionSafe(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }
    /// <summary>
    /// Version-safe layout: the class name, the field count 7, then seven blocks. Each block holds
    /// a name key string and a type key string from Utils.GetHash, an int slot, and the value. The
    /// slot first holds its own position and is then overwritten with the block's end position, so
    /// a reader that cannot interpret a block can jump past it. The count written must equal the
    /// number of blocks.
    /// </summary>
    public override void SerializeBinVersionSafe(GBufferWriter bw)
    {
      bw.Write(("clRoomType"));
      //field count
      bw.Write((int)(7));
      //field - BaseObject.ID
      //field name
      bw.Write(Utils.GetHash(3567536618255688389, 8));
      //field type
      bw.Write(Utils.GetHash("ID", "long"));
      //field pointer
      int p_p = bw.Position;
      // Placeholder only; it is replaced once the value has been written and its end is known.
      bw.Write((int)p_p);
      //field - BaseObject.ID
      bw.Write(this.ID);
      //end field
      int l_p = bw.Position;
      //return to field pointer
      
      bw.Position = p_p;
      // Seek back, store the end offset in the slot, then return to the end. Example: with the
      // slot at position 40 and the value ending at 52, position 40 ends up holding 52 and writing
      // resumes at 52.
      bw.Write((int)l_p);
      bw.Position = l_p;
      //field - BaseObject.AbItems
      //field name
      bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
      //field type
      bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
      //field pointer
      p_p = bw.Position;
      bw.Write((int)p_p);
      // Lists use the same markers as SerializeBin, but inline children are written with their
      // version-safe writer. The lambdas in ReadField read them back with
      // DeserializeBinVersionSafe to match.
      if (this.AbItems == null) bw.Write((int)-1); 
      else
      {
        bw.Write((int)this.AbItems.Count);
        for (int i = 0; i < this.AbItems.Count; i++)
        {
          if (this.AbItems[i] == null) bw.Write((int)-1);
          else
          {
            if (this.AbItems[i].Static_ObjectID != 0)
            {
              bw.Write((int)-2);
              bw.Write(this.AbItems[i].Static_ObjectID);
            }
            else
            {
              int hash_code_obj = this.AbItems[i].HashID;
              bw.Write((int)(hash_code_obj));
              if (!bw.ContainSavedObject(hash_code_obj))
              {
                bw.AddToSaveObject(hash_code_obj);
                this.AbItems[i].SerializeBinVersionSafe(bw);
              }
            }
          }
        }
      }
      //end field
      l_p = bw.Position;
      //return to field pointer
      
      bw.Position = p_p;
      bw.Write((int)l_p);
      bw.Position = l_p;
      //field - clRoomType.Name_TagID
      //field name
      bw.Write(Utils.GetHash(36847261359176783, 8));
      //field type
      bw.Write(Utils.GetHash("Name", "long"));
      //field pointer
      p_p = bw.Position;
      bw.Write((int)p_p);
      //field - clRoomType.Name_TagID
      bw.Write(this.Name_TagID);
      //end field
      l_p = bw.Position;
      //return to field pointer
      
      bw.Position = p_p;
      bw.Write((int)l_p);
      bw.Position = l_p;
      //field - clRoomType.StartQuantity
      //field name
      bw.Write(Utils.GetHash(172749669120884365, 1));
      //field type
      bw.Write(Utils.GetHash("StartQuantity", "int"));
      //field pointer
      p_p = bw.Position;
      bw.Write((int)p_p);
      //field - clRoomType.StartQuantity
      bw.Write(this.StartQuantity);
      //end field
      l_p = bw.Position;
      //return to field pointer
      
      bw.Position = p_p;
      bw.Write((int)l_p);
      bw.Position = l_p;
      //field - clRoomType.AddQuantity
      //field name
      bw.Write(Utils.GetHash(5360896770933276949, 1));
      //field type
      bw.Write(Utils.GetHash("AddQuantity", "int"));
      //field pointer
      p_p = bw.Position;
      bw.Write((int)p_p);
      //field - clRoomType.AddQuantity
      bw.Write(this.AddQuantity);
      //end field
      l_p = bw.Position;
      //return to field pointer
      
      bw.Position = p_p;
      bw.Write((int)l_p);
      bw.Position = l_p;
      //field - clRoomType.EnergyCost
      //field name
      bw.Write(Utils.GetHash(1685959405776158673, 1));
      //field type
      bw.Write(Utils.GetHash("EnergyCost", "int"));
      //field pointer
      p_p = bw.Position;
      bw.Write((int)p_p);
      //field - clRoomType.EnergyCost
      bw.Write(this.EnergyCost);
      //end field
      l_p = bw.Position;
      //return to field pointer
      
      bw.Position = p_p;
      bw.Write((int)l_p);
      bw.Position = l_p;
      //field - clRoomType.Resources
      //field name
      bw.Write(Utils.GetHash(9107900072833874207, 649378339763180937));
      //field type
      bw.Write(Utils.GetHash("Resources", "List<clItemsNeeded>"));
      //field pointer
      p_p = bw.Position;
      bw.Write((int)p_p);
      if (this.Resources == null) bw.Write((int)-1); 
      else
      {
        bw.Write((int)this.Resources.Count);
        for (int i = 0; i < this.Resources.Count; i++)
        {
          if (this.Resources[i] == null) bw.Write((int)-1);
          else
          {
            if (this.Resources[i].Static_ObjectID != 0)
            {
              bw.Write((int)-2);
              bw.Write(this.Resources[i].Static_ObjectID);
            }
            else
            {
              int hash_code_obj = this.Resources[i].HashID;
              bw.Write((int)(hash_code_obj));
              if (!bw.ContainSavedObject(hash_code_obj))
              {
                bw.AddToSaveObject(hash_code_obj);
                this.Resources[i].SerializeBinVersionSafe(bw);
              }
            }
          }
        }
      }
      //end field
      l_p = bw.Position;
      //return to field pointer
      
      bw.Position = p_p;
      bw.Write((int)l_p);
      bw.Position = l_p;
    }

    /// <summary>
    /// If the file is missing this does nothing, and the object keeps its current values.
    /// </summary>
    public override void DeserializeFromBinFile(string fileName)
    {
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
    /// <summary>
    /// Skips the class name that SerializeBin writes first, then reads the fields positionally. The
    /// buffer must come from SerializeBin.
    /// </summary>
    public override void DeserializeBin(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }
    public override void DeserializeBinZip(byte[] data)
    {
      var buf = Utils.DecompressData(data);
      using (GBufferReader br = new GBufferReader(buf, 0))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }

  
    /// <summary>
    /// Expects the reader just past the class name and reads fields in exactly the order
    /// SerializeBin wrote them. Both lists are rebuilt as new instances, replacing any existing
    /// ones.
    /// </summary>
    public override void DeserializeBin(GBufferReader br)
    {
      int pointer = 0;
      int n = 0;
      
      //field - BaseObject.ID
      this.ID = br.ReadInt64();
      //field - BaseObject.AbItems
      n = br.ReadInt32();
      if (n == -1) this.AbItems = null;
      else
      {
        this.AbItems = new List<clAbilityItem>();
        for (int i = 0; i < n; i++)
        {
          // The int is a marker or the child's HashID: -1 means null, -2 means a static reference,
          // and anything else is a key into the reader's table of objects already read.
          pointer = br.ReadInt32();
          if (pointer == -1) this.AbItems.Add(null);
          else
          if (pointer == -2)
          {
            long obj_id = br.ReadInt64();
            // An ID missing from the registry gives a null slot rather than an error, so the list
            // keeps its length.
            if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id))
              this.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[obj_id]);
            else this.AbItems.Add(null);
          }
          else 
          if (br.ContainReadObject(pointer))
            this.AbItems.Add((clAbilityItem)br.GetReadObject(pointer));
          else
          {
            // First appearance: the child's body starts with its class name, which
            // ClassCreator.Create turns into an instance. If that does not yield a clAbilityItem,
            // null is added.
            var obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
            if (obj != null)
            {
              // Registered before its body is read, so a nested reference back to the same HashID
              // resolves to this instance.
              br.AddToReadObject(pointer, obj);
              obj.DeserializeBin(br);
            }
            this.AbItems.Add(obj);
          }
        }
      }
      
      //field - clRoomType.Name_TagID
      this.Name_TagID = br.ReadInt64();
      //field - clRoomType.StartQuantity
      this.StartQuantity = br.ReadInt32();
      //field - clRoomType.AddQuantity
      this.AddQuantity = br.ReadInt32();
      //field - clRoomType.EnergyCost
      this.EnergyCost = br.ReadInt32();
      //field - clRoomType.Resources
      n = br.ReadInt32();
      if (n == -1) this.Resources = null;
      else
      {
        this.Resources = new List<clItemsNeeded>();
        for (int i = 0; i < n; i++)
        {
          pointer = br.ReadInt32();
          if (pointer == -1) this.Resources.Add(null);
          else
          if (pointer == -2)
          {
            long obj_id = br.ReadInt64();
            if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id))
              this.Resources.Add((clItemsNeeded)ClassCreator.StaticObjects[obj_id]);
            else this.Resources.Add(null);
          }
          else 
          if (br.ContainReadObject(pointer))
            this.Resources.Add((clItemsNeeded)br.GetReadObject(pointer));
          else
          {
            // Resources children follow the same steps as AbItems, with clItemsNeeded as the
            // target type.
            var obj = ClassCreator.Create(br.ReadString()) as clItemsNeeded;
            if (obj != null)
            {
              br.AddToReadObject(pointer, obj);
              obj.DeserializeBin(br);
            }
            this.Resources.Add(obj);
          }
        }
      }
    }
    /// <summary>
    /// Static factory for the positional format: it skips the class name, then fills a new
    /// instance.
    /// </summary>
    public static clRoomType DeserializeObject(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObject(br);
      }
    }
    public static clRoomType DeserializeObject(GBufferReader br)
    {
      // OnObjectCreated has already fired at this point, before any field is read.
      var obj = new clRoomType();
      obj.DeserializeBin(br);
      return obj;
    }    
    
    /// <summary>
    /// Expects the reader just past the class name. It reads the field count and dispatches that
    /// many blocks. Any exception is logged through Error.AddError and turned into false; fields
    /// read before the failure keep their new values.
    /// </summary>
    public override bool DeserializeBinVersionSafe(GBufferReader br)
    {
        bool result = true;
        try
        {
            int n = br.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                DeserializeFieldVersionSafe(br);
            }
        }
        catch (Exception exc)
        {
            result = false;
            Error.AddError(exc.Message, "");
        }
        return result;
    }
    /// <summary>
    /// Reads one field block's value into the given object.
    /// </summary>
    delegate void DReadclRoomTypeField(GBufferReader br, clRoomType obj);
    /// <summary>
    /// Dispatch table keyed by the strings SerializeBinVersionSafe writes. Each field appears
    /// twice, once under its name key and once under its type key, so either key from the stream
    /// finds the reader. The key expressions here must match the writer's, or the field falls
    /// through to skipping.
    /// </summary>
    static Dictionary<string, DReadclRoomTypeField> ReadField = new Dictionary<string, DReadclRoomTypeField>() {
    //field - BaseObject.ID
    //field name
    //field type
    { Utils.GetHash(3567536618255688389, 8), (br, obj) => {obj.ID = br.ReadInt64();} },
    { Utils.GetHash("ID", "long"), (br, obj) => {obj.ID = br.ReadInt64();} },
    //field - BaseObject.AbItems
    //field name
    //field type
    { Utils.GetHash(1682656075673432178, 4276729068579514985), (br, obj) => {
    // Same list decoding as DeserializeBin, except inline children are read with
    // DeserializeBinVersionSafe.
    int pointer = 0;
    int n = 0;
    n = br.ReadInt32();
    if (n == -1) obj.AbItems = null;
    else
    {
    obj.AbItems = new List<clAbilityItem>();
    for (int i = 0; i < n; i++)
    {
    pointer = br.ReadInt32();
    if (pointer == -1) obj.AbItems.Add(null);
    else
    if (pointer == -2)
    {
      long obj_id = br.ReadInt64();
      if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id))
        obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[obj_id]);
      else obj.AbItems.Add(null);
    }
    else 
    if (br.ContainReadObject(pointer))
      obj.AbItems.Add((clAbilityItem)br.GetReadObject(pointer));
    else
    {
      var lobj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
      if (lobj != null)
      {
        br.AddToReadObject(pointer, lobj);
        lobj.DeserializeBinVersionSafe(br);
      }
      obj.AbItems.Add(lobj);
    }
    }
    }} },
    { Utils.GetHash("AbItems", "List<clAbilityItem>"), (br, obj) => {
    // Same body as the entry above, registered under the type key so the list still loads when
    // only that key matches.
    int pointer = 0;
    int n = 0;
    n = br.ReadInt32();
    if (n == -1) obj.AbItems = null;
    else
    {
    obj.AbItems = new List<clAbilityItem>();
    for (int i = 0; i < n; i++)
    {
    pointer = br.ReadInt32();
    if (pointer == -1) obj.AbItems.Add(null);
    else
    if (pointer == -2)
    {
      long obj_id = br.ReadInt64();
      if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id))
        obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[obj_id]);
      else obj.AbItems.Add(null);
    }
    else 
    if (br.ContainReadObject(pointer))
      obj.AbItems.Add((clAbilityItem)br.GetReadObject(pointer));
    else
    {
      var lobj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
      if (lobj != null)
      {
        br.AddToReadObject(pointer, lobj);
        lobj.DeserializeBinVersionSafe(br);
      }
      obj.AbItems.Add(lobj);
    }
    }
    }} },
    //field - clRoomType.Name_TagID
    //field name
    //field type
    { Utils.GetHash(36847261359176783, 8), (br, obj) => {obj.Name_TagID = br.ReadInt64();} },
    { Utils.GetHash("Name", "long"), (br, obj) => {obj.Name_TagID = br.ReadInt64();} },
    //field - clRoomType.StartQuantity
    //field name
    //field type
    { Utils.GetHash(172749669120884365, 1), (br, obj) => {obj.StartQuantity = br.ReadInt32();} },
    { Utils.GetHash("StartQuantity", "int"), (br, obj) => {obj.StartQuantity = br.ReadInt32();} },
    //field - clRoomType.AddQuantity
    //field name
    //field type
    { Utils.GetHash(5360896770933276949, 1), (br, obj) => {obj.AddQuantity = br.ReadInt32();} },
    { Utils.GetHash("AddQuantity", "int"), (br, obj) => {obj.AddQuantity = br.ReadInt32();} },
    //field - clRoomType.EnergyCost
    //field name
    //field type
    { Utils.GetHash(1685959405776158673, 1), (br, obj) => {obj.EnergyCost = br.ReadInt32();} },
    { Utils.GetHash("EnergyCost", "int"), (br, obj) => {obj.EnergyCost = br.ReadInt32();} },
    //field - clRoomType.Resources
    //field name
    //field type
    { Utils.GetHash(9107900072833874207, 649378339763180937), (br, obj) => {
    // Resources decoding mirrors the AbItems entries, with clItemsNeeded children.
    int pointer = 0;
    int n = 0;
    n = br.ReadInt32();
    if (n == -1) obj.Resources = null;
    else
    {
    obj.Resources = new List<clItemsNeeded>();
    for (int i = 0; i < n; i++)
    {
    pointer = br.ReadInt32();
    if (pointer == -1) obj.Resources.Add(null);
    else
    if (pointer == -2)
    {
      long obj_id = br.ReadInt64();
      if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id))
        obj.Resources.Add((clItemsNeeded)ClassCreator.StaticObjects[obj_id]);
      else obj.Resources.Add(null);
    }
    else 
    if (br.ContainReadObject(pointer))
      obj.Resources.Add((clItemsNeeded)br.GetReadObject(pointer));
    else
    {
      var lobj = ClassCreator.Create(br.ReadString()) as clItemsNeeded;
      if (lobj != null)
      {
        br.AddToReadObject(pointer, lobj);
        lobj.DeserializeBinVersionSafe(br);
      }
      obj.Resources.Add(lobj);
    }
    }
    }} },
    { Utils.GetHash("Resources", "List<clItemsNeeded>"), (br, obj) => {
    int pointer = 0;
    int n = 0;
    n = br.ReadInt32();
    if (n == -1) obj.Resources = null;
    else
    {
    obj.Resources = new List<clItemsNeeded>();
    for (int i = 0; i < n; i++)
    {
    pointer = br.ReadInt32();
    if (pointer == -1) obj.Resources.Add(null);
    else
    if (pointer == -2)
    {
      long obj_id = br.ReadInt64();
      if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id))
        obj.Resources.Add((clItemsNeeded)ClassCreator.StaticObjects[obj_id]);
      else obj.Resources.Add(null);
    }
    else 
    if (br.ContainReadObject(pointer))
      obj.Resources.Add((clItemsNeeded)br.GetReadObject(pointer));
    else
    {
      var lobj = ClassCreator.Create(br.ReadString()) as clItemsNeeded;
      if (lobj != null)
      {
        br.AddToReadObject(pointer, lobj);
        lobj.DeserializeBinVersionSafe(br);
      }
      obj.Resources.Add(lobj);
    }
    }
    }} }
    };

    /// <summary>
    /// Reads one block header: the name key, the type key and the end offset from the slot. It
    /// tries the name key, then the type key, logging each miss. If neither matches, it jumps to
    /// the end offset. Example: a block for a field this class does not read, ending at 120, leaves
    /// the reader at 120, ready for the next block.
    /// </summary>
    void DeserializeFieldVersionSafe(GBufferReader br)
    {
        string name = br.ReadString();
        string field_type = br.ReadString();
        int pointer = br.ReadInt32();
        if (ReadField.ContainsKey(name))
            ReadField[name](br, this);
        else
        {
            Error.AddError("DeserializeBinVersionSafe: HashID clRoomType." + field_type + " not found. Try load by hashName...", "");
            if (ReadField.ContainsKey(field_type))
                ReadField[field_type](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashName clRoomType." + field_type + " not found. Goto next field.", "");
                // This works only because the writer back-patched the slot with the block's end
                // position.
                br.Position = pointer;
            }
        }
    }

    /// <summary>
    /// A missing file is ignored, as in the positional path. The Zip variant decompresses before
    /// reading.
    /// </summary>
    public override void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if (File.Exists(fileName))
      {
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
    /// <summary>
    /// Skips the class name, then reads the count-prefixed blocks. The bool result is dropped here,
    /// so failures show only through Error.
    /// </summary>
    public override void DeserializeBinVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
    public override void DeserializeBinVersionSafeZip(byte[] data)
    {
      var buf = Utils.DecompressData(data);
      using (GBufferReader br = new GBufferReader(buf, 0))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
    /// <summary>
    /// Static factory for the version-safe format. It returns the new instance even if reading
    /// failed partway, holding whatever fields were read.
    /// </summary>
    public static clRoomType DeserializeObjectVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
      }
    }
    public static clRoomType DeserializeObjectVersionSafe(GBufferReader br)
    {
      var obj = new clRoomType();
      obj.DeserializeBinVersionSafe(br);
      return obj;
    }    
    
    /// <summary>
    /// Adds to the ProgressCalc maximum a count that follows the items Save writes. That is two
    /// direct increments for this object's open and close items, one per nonzero scalar, and three
    /// per non-null list for header, count and end. Each element adds one, unless it is an inline
    /// child seen for the first time, which adds its own total instead. Example: ID and AddQuantity
    /// nonzero, other scalars zero, AbItems empty and Resources null give two direct increments and
    /// five IncMax(1) calls.
    /// </summary>
    public override void CalcMaxSize(ProgressCalc pc)
    {
      pc.MaxValue++;
      if (this.ID != 0)//BaseObject.ID
        pc.IncMax(1);
      if (this.AbItems != null)//BaseObject.AbItems
      {
        pc.IncMax(1);
        pc.IncMax(1);
        for (int i = 0; i < this.AbItems.Count; i++)
        {
          if (this.AbItems[i] != null)
          {
            if (this.AbItems[i].clAbilityItem_ObjectID != 0)
            {
              pc.IncMax(1);
            }
            else
            {
              // Uses GetHashCode in pc.ObjSet, the same test Save applies with fs.ObjSet, so a
              // child counted in full here is one Save writes in full.
              if (!pc.ObjSet.Contains(this.AbItems[i].GetHashCode()))
              {
                pc.ObjSet.Add(this.AbItems[i].GetHashCode());
                this.AbItems[i].CalcMaxSize(pc);
              }
              else pc.IncMax(1);
            }
          }
          else pc.IncMax(1);
        }
        pc.IncMax(1);
      }
      if (this.Name_TagID != 0)//clRoomType.Name_TagID
        pc.IncMax(1);
      if (this.StartQuantity != 0)//clRoomType.StartQuantity
        pc.IncMax(1);
      if (this.AddQuantity != 0)//clRoomType.AddQuantity
        pc.IncMax(1);
      if (this.EnergyCost != 0)//clRoomType.EnergyCost
        pc.IncMax(1);
      if (this.Resources != null)//clRoomType.Resources
      {
        pc.IncMax(1);
        pc.IncMax(1);
        for (int i = 0; i < this.Resources.Count; i++)
        {
          if (this.Resources[i] != null)
          {
            if (this.Resources[i].clItemsNeeded_ObjectID != 0)
            {
              pc.IncMax(1);
            }
            else
            {
              if (!pc.ObjSet.Contains(this.Resources[i].GetHashCode()))
              {
                pc.ObjSet.Add(this.Resources[i].GetHashCode());
                this.Resources[i].CalcMaxSize(pc);
              }
              else pc.IncMax(1);
            }
          }
          else pc.IncMax(1);
        }
        pc.IncMax(1);
      }
      pc.MaxValue++;
    }
    /// <summary>
    /// Builds the whole text in memory through FileStringSaver and writes the file in one call.
    /// SaveStr instead gives the file name to the saver. Both first size the progress calculator
    /// when one is given, and name the root object "clRoomType" with this object's hash as
    /// unsigned.
    /// </summary>
    public override void Save(string fileName, ProgressCalc prg = null)
    {
      if (prg != null)
        CalcMaxSize(prg);
      byte[] buf = null;
      using (FileStringSaver fs = new FileStringSaver(prg))
      {
        Save(fs, "clRoomType", "1702E86390C05944", ((uint)GetHashCode()).ToString());
        buf = fs.ToArray();
      }
      File.WriteAllBytes(fileName, buf);
    }
    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if (prg != null)
        CalcMaxSize(prg);
      using (FileStringSaver fs = new FileStringSaver(fileName, prg))
      {
        Save(fs, "clRoomType", "1702E86390C05944", ((uint)GetHashCode()).ToString());
      }
    }

    /// <summary>
    /// Writes an 'O' open item, 'P' property items and an 'E' close item. Scalars equal to zero are
    /// omitted, so Load leaves those fields at their prior values. Class details go on the open
    /// item only when objID is non-empty; children are saved with an empty objID.
    /// </summary>
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      //field - clRoomType.clRoomType_ObjectID
      if (objID != "")
        fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "1702E86390C05944", FieldID = objID, KeyValue = key, Hash = objHash }); 
      else
        fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash }); 
      //field - BaseObject.long
      if (this.ID != 0)
        fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = this.ID.ToString() });
      //field - BaseObject.AbItems
      if (this.AbItems != null)
      {
        // List block: an open item carrying the list's field ID, a Count item, one item per
        // element, then an 'E' item with the same field ID. Load uses that 'E' item to find the
        // end of the list.
        fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)this.AbItems.GetHashCode()).ToString() }); 
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = this.AbItems.Count.ToString() });
        for (int i = 0; i < this.AbItems.Count; i++)
        {
          if (this.AbItems[i] != null)
          {
            // Each element takes one of four forms: a StaticID for a registered child; a full
            // nested object the first time its hash is met in this saver; a Hash back-reference
            // after that; or Value "null".
            if (this.AbItems[i].clAbilityItem_ObjectID != 0)
            {
              fs.Write(new FSItem('P') { Name = "AbItems[" + i.ToString() + "]", StaticID = this.AbItems[i].clAbilityItem_ObjectID.ToString() }); 
            }
            else
            {
              if (!fs.ObjSet.Contains(this.AbItems[i].GetHashCode()))
              {
                fs.ObjSet.Add(this.AbItems[i].GetHashCode());
                this.AbItems[i].Save(fs, "AbItems[" + i.ToString() + "]", "", ((uint)this.AbItems[i].GetHashCode()).ToString());
              }
              else
                fs.Write(new FSItem('P') { Name = "AbItems[" + i.ToString() + "]", Hash = ((uint)this.AbItems[i].GetHashCode()).ToString() });
            }
          }
          else
            fs.Write(new FSItem('P') { Name = "AbItems[" + i.ToString() + "]", Value = "null" });
        }
        fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" }); 
      }
      //field - clRoomType.Name_TagID
      if (this.Name_TagID != 0)
        fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "0082E86394427C4F", Value = this.Name_TagID.ToString() });
      //field - clRoomType.StartQuantity
      if (this.StartQuantity != 0)
        fs.Write(new FSItem('P') { Name = "StartQuantity", FieldType = "Int", FieldID = "0265BAE8A7043E8D", Value = this.StartQuantity.ToString() });
      //field - clRoomType.AddQuantity
      if (this.AddQuantity != 0)
        fs.Write(new FSItem('P') { Name = "AddQuantity", FieldType = "Int", FieldID = "4A65BB35BD044115", Value = this.AddQuantity.ToString() });
      //field - clRoomType.EnergyCost
      if (this.EnergyCost != 0)
        fs.Write(new FSItem('P') { Name = "EnergyCost", FieldType = "Int", FieldID = "1765BB259F043FD1", Value = this.EnergyCost.ToString() });
      //field - clRoomType.Resources
      if (this.Resources != null)
      {
        fs.Write(new FSItem('O') { Name = "Resources", FieldID = "7E65C2DC4B04791F", ListType = "List", FieldType = "Class", ClassID = "09030E28D26AD589", Hash = ((uint)this.Resources.GetHashCode()).ToString() }); 
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = this.Resources.Count.ToString() });
        for (int i = 0; i < this.Resources.Count; i++)
        {
          if (this.Resources[i] != null)
          {
            if (this.Resources[i].clItemsNeeded_ObjectID != 0)
            {
              fs.Write(new FSItem('P') { Name = "Resources[" + i.ToString() + "]", StaticID = this.Resources[i].clItemsNeeded_ObjectID.ToString() }); 
            }
            else
            {
              if (!fs.ObjSet.Contains(this.Resources[i].GetHashCode()))
              {
                fs.ObjSet.Add(this.Resources[i].GetHashCode());
                this.Resources[i].Save(fs, "Resources[" + i.ToString() + "]", "", ((uint)this.Resources[i].GetHashCode()).ToString());
              }
              else
                fs.Write(new FSItem('P') { Name = "Resources[" + i.ToString() + "]", Hash = ((uint)this.Resources[i].GetHashCode()).ToString() });
            }
          }
          else
            fs.Write(new FSItem('P') { Name = "Resources[" + i.ToString() + "]", Value = "null" });
        }
        fs.Write(new FSItem('E') { Name = "Resources", FieldID = "7E65C2DC4B04791F" }); 
      }
      fs.Write(new FSItem('E') { Name = objName, FieldID = objID }); 
    }

    public override void Load(string fileName, ProgressCalc prg = null)
    {
      if (File.Exists(fileName))
      {
        var buf = File.ReadAllBytes(fileName);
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
    /// Reads items until this object's 'E' item or the end of the stream, dispatching on FieldID.
    /// Items with unknown field IDs are passed over one at a time. Field order does not matter
    /// here, unlike the binary readers.
    /// </summary>
    public override void Load(FileStringLoader sr)
    {
      while (!sr.EndFile)
      {
        FSItem item = sr.Read();
        if (item.Mode == 'E') return;
        switch (item.FieldID)
        {
          case "31826FA7165422C5"://BaseObject.ID

            FSItem fs_fc_0 = item;
            // On a type mismatch the field is discarded by reading on to an 'E' item with this
            // field's ID.
            if (item.FieldType != "Long")
            {
              if (fs_fc_0.Mode != 'E' || (fs_fc_0.Mode == 'E' && fs_fc_0.FieldID != "31826FA7165422C5"))
                while (((fs_fc_0 = sr.Read()).Mode != 'E' || fs_fc_0.FieldID != "31826FA7165422C5") && !sr.EndFile);
            }
            else
            {
              if (fs_fc_0.Mode == 'E' && fs_fc_0.FieldID == "31826FA7165422C5")
                break;
              ID = fs_fc_0.AsLong();
            }
            break;
          case "1759FEC925AAF072"://BaseObject.AbItems

            FSItem fs_fc_1 = item;
            // Only a list whose header matches the expected list type, element kind and class ID
            // is read. Any other header is skipped to its end item by the code after this block.
            if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69")
            {
              fs_fc_1 = sr.Read();
              // The item after the header holds the count, and an unparsable value gives 0. The
              // list is pre-filled with that many nulls and filled by index, so an early end item
              // leaves the remaining slots null.
              int.TryParse(fs_fc_1.Value, out int count);
              AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
              int n = 0;
              while (n < count)
              {
                fs_fc_1 = sr.Read();
                if (fs_fc_1.Mode == 'E' && fs_fc_1.FieldID == "1759FEC925AAF072") break;
                long staticId = 0;
                uint hashCode = 0;
                clAbilityItem obj = null;
                // Resolution order: the static registry by StaticID, then objects already loaded
                // in this stream by Hash, then a fresh child for a non-'P' item. A 'P' item that
                // resolves to nothing, including Value "null", becomes null.
                if (!string.IsNullOrEmpty(fs_fc_1.StaticID) && fs_fc_1.StaticID != "0") long.TryParse(fs_fc_1.StaticID, out staticId);
                if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                  obj = (clAbilityItem)ClassCreator.StaticObjects[staticId];
                else
                {
                  if (!string.IsNullOrEmpty(fs_fc_1.Hash) && fs_fc_1.Hash != "0") uint.TryParse(fs_fc_1.Hash, out hashCode);
                  if (hashCode != 0 && sr.Exists(hashCode))
                    obj = (clAbilityItem)sr.Objects[hashCode];
                  else
                  {
                    if (fs_fc_1.Mode != 'P')
                    {
                      obj = new clAbilityItem();
                      // Registered under its hash before loading, so references inside its own
                      // items resolve to this instance. The child's Load consumes items up to its
                      // own close item.
                      if (hashCode != 0) sr.Objects[hashCode] = obj;
                      obj.Load(sr);
                    }
                    else obj = null;
                  }
                }
                AbItems[n] = obj;
                n++;
              }
            }
            // Reads on to the list's 'E' item unless the last item read already was it. Example:
            // Count 2 with two 'P' elements leaves the second element as the last item read, so
            // this loop reads until the list's end item.
            if (fs_fc_1.Mode != 'E' || (fs_fc_1.Mode == 'E' && fs_fc_1.FieldID != "1759FEC925AAF072"))
              while (((fs_fc_1 = sr.Read()).Mode != 'E' || fs_fc_1.FieldID != "1759FEC925AAF072") && !sr.EndFile);

            break;
          case "0082E86394427C4F"://clRoomType.Name_TagID

            FSItem fs_fc_2 = item;
            if (item.FieldType != "Long")
            {
              if (fs_fc_2.Mode != 'E' || (fs_fc_2.Mode == 'E' && fs_fc_2.FieldID != "0082E86394427C4F"))
                while (((fs_fc_2 = sr.Read()).Mode != 'E' || fs_fc_2.FieldID != "0082E86394427C4F") && !sr.EndFile);
            }
            else
            {
              if (fs_fc_2.Mode == 'E' && fs_fc_2.FieldID == "0082E86394427C4F")
                break;
              Name_TagID = fs_fc_2.AsLong();
            }
            break;
          case "0265BAE8A7043E8D"://clRoomType.StartQuantity

            FSItem fs_fc_3 = item;
            if (item.FieldType != "Int")
            {
              if (fs_fc_3.Mode != 'E' || (fs_fc_3.Mode == 'E' && fs_fc_3.FieldID != "0265BAE8A7043E8D"))
                while (((fs_fc_3 = sr.Read()).Mode != 'E' || fs_fc_3.FieldID != "0265BAE8A7043E8D") && !sr.EndFile);
            }
            else
            {
              if (fs_fc_3.Mode == 'E' && fs_fc_3.FieldID == "0265BAE8A7043E8D")
                break;
              StartQuantity = fs_fc_3.AsInt();
            }
            break;
          case "4A65BB35BD044115"://clRoomType.AddQuantity

            FSItem fs_fc_4 = item;
            if (item.FieldType != "Int")
            {
              if (fs_fc_4.Mode != 'E' || (fs_fc_4.Mode == 'E' && fs_fc_4.FieldID != "4A65BB35BD044115"))
                while (((fs_fc_4 = sr.Read()).Mode != 'E' || fs_fc_4.FieldID != "4A65BB35BD044115") && !sr.EndFile);
            }
            else
            {
              if (fs_fc_4.Mode == 'E' && fs_fc_4.FieldID == "4A65BB35BD044115")
                break;
              AddQuantity = fs_fc_4.AsInt();
            }
            break;
          case "1765BB259F043FD1"://clRoomType.EnergyCost

            FSItem fs_fc_5 = item;
            if (item.FieldType != "Int")
            {
              if (fs_fc_5.Mode != 'E' || (fs_fc_5.Mode == 'E' && fs_fc_5.FieldID != "1765BB259F043FD1"))
                while (((fs_fc_5 = sr.Read()).Mode != 'E' || fs_fc_5.FieldID != "1765BB259F043FD1") && !sr.EndFile);
            }
            else
            {
              if (fs_fc_5.Mode == 'E' && fs_fc_5.FieldID == "1765BB259F043FD1")
                break;
              EnergyCost = fs_fc_5.AsInt();
            }
            break;
          case "7E65C2DC4B04791F"://clRoomType.Resources

            FSItem fs_fc_6 = item;
            // Same reading as AbItems, using the Resources field and class IDs and clItemsNeeded
            // children.
            if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "09030E28D26AD589")
            {
              fs_fc_6 = sr.Read();
              int.TryParse(fs_fc_6.Value, out int count);
              Resources = new List<clItemsNeeded>(new clItemsNeeded[count]);
              int n = 0;
              while (n < count)
              {
                fs_fc_6 = sr.Read();
                if (fs_fc_6.Mode == 'E' && fs_fc_6.FieldID == "7E65C2DC4B04791F") break;
                long staticId = 0;
                uint hashCode = 0;
                clItemsNeeded obj = null;
                if (!string.IsNullOrEmpty(fs_fc_6.StaticID) && fs_fc_6.StaticID != "0") long.TryParse(fs_fc_6.StaticID, out staticId);
                if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                  obj = (clItemsNeeded)ClassCreator.StaticObjects[staticId];
                else
                {
                  if (!string.IsNullOrEmpty(fs_fc_6.Hash) && fs_fc_6.Hash != "0") uint.TryParse(fs_fc_6.Hash, out hashCode);
                  if (hashCode != 0 && sr.Exists(hashCode))
                    obj = (clItemsNeeded)sr.Objects[hashCode];
                  else
                  {
                    if (fs_fc_6.Mode != 'P')
                    {
                      obj = new clItemsNeeded();
                      if (hashCode != 0) sr.Objects[hashCode] = obj;
                      obj.Load(sr);
                    }
                    else obj = null;
                  }
                }
                Resources[n] = obj;
                n++;
              }
            }
            if (fs_fc_6.Mode != 'E' || (fs_fc_6.Mode == 'E' && fs_fc_6.FieldID != "7E65C2DC4B04791F"))
              while (((fs_fc_6 = sr.Read()).Mode != 'E' || fs_fc_6.FieldID != "7E65C2DC4B04791F") && !sr.EndFile);

            break;

        }
      }
    }
    /// <summary>
    /// Parses the text and applies the "clRoomType" object as a patch only if it has at least one
    /// field. The parsed root is freed in every case, and exceptions reach the caller.
    /// </summary>
    public override void LoadMod(string data)
    {
      using (GStringReader gs = new GStringReader(data))
      {
        if (gs.RootObject != null)
        {
          var ri = gs.RootObject.ReadObject("clRoomType");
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
            gs.RootObject.Free();
          }
        }
      }
    }
    /// <summary>
    /// Patches this object in place. Scalars are overwritten only when their field is present, and
    /// list entries are merged by StaticObjectID instead of replacing the list. Entries without a
    /// nonzero StaticObjectID are ignored.
    /// </summary>
    public override void LoadMod(ReadItem sr)
    {
      if (sr == null) return;
      int id = 0;
      long static_data = 0;
      ReadItem ri = null;
      ReadItem dri = null;
      //field - BaseObject.ID
      if (sr.Exists("ID"))//ID
      {
        this.ID = sr.ReadInt64("ID");
      }
      //field - BaseObject.AbItems
      dri = sr.ReadObject("AbItems");
      if (dri != null)
      {
        foreach (var item in dri.Fields)
        {
          long path_id = 0;
          // The first existing element whose Static_ObjectID equals the entry's ID is patched
          // recursively.
          if (item.Value.Exists("StaticObjectID")) path_id = item.Value.ReadInt64("StaticObjectID");
          if (path_id != 0)
          {
            clAbilityItem path_obj = null;
            // Iterates the current list, so AbItems must be non-null whenever a mod entry carries
            // a StaticObjectID.
            foreach (clAbilityItem abItem in this.AbItems)
            {
              if (abItem != null && abItem.Static_ObjectID == path_id)
              {
                path_obj = abItem;
                break;
              }
            }
            if (path_obj != null)
            {
              path_obj.LoadMod(item.Value);
            }
            else
            {
              // With no match, a new child is built from the entry and appended. It is then
              // registered under its ID in both ClassCreator.StaticObjects and AllStaticObjects,
              // replacing any object already there, so later lookups by that ID return it.
              if (sr.Exists("AbItems"))
              {
                path_obj = new clAbilityItem();
                path_obj.LoadMod(item.Value);
                this.AbItems.Add(path_obj);
                if (item.Value.Exists("StaticObjectID"))
                {
                  path_obj.clAbilityItem_ObjectID = item.Value.ReadInt64("StaticObjectID");
                  ClassCreator.StaticObjects[path_obj.clAbilityItem_ObjectID] = path_obj;
                  ClassCreator.AllStaticObjects[path_obj.clAbilityItem_ObjectID] = path_obj;
                }
              }
            }
          }
        }
      }
      //field - clRoomType.Name_TagID
      if (sr.Exists("Name"))//ID
      {
        this.Name_TagID = sr.ReadInt64("Name");
      }
      //field - clRoomType.StartQuantity
      if (sr.Exists("StartQuantity"))//ID
      {
        this.StartQuantity = sr.ReadInt32("StartQuantity");
      }
      //field - clRoomType.AddQuantity
      if (sr.Exists("AddQuantity"))//ID
      {
        this.AddQuantity = sr.ReadInt32("AddQuantity");
      }
      //field - clRoomType.EnergyCost
      if (sr.Exists("EnergyCost"))//ID
      {
        this.EnergyCost = sr.ReadInt32("EnergyCost");
      }
      //field - clRoomType.Resources
      dri = sr.ReadObject("Resources");
      if (dri != null)
      {
        foreach (var item in dri.Fields)
        {
          long path_id = 0;
          if (item.Value.Exists("StaticObjectID")) path_id = item.Value.ReadInt64("StaticObjectID");
          // Resources entries are merged the same way, with new clItemsNeeded children registered
          // in both tables.
          if (path_id != 0)
          {
            clItemsNeeded path_obj = null;
            foreach (clItemsNeeded resource in this.Resources)
            {
              if (resource != null && resource.Static_ObjectID == path_id)
              {
                path_obj = resource;
                break;
              }
            }
            if (path_obj != null)
            {
              path_obj.LoadMod(item.Value);
            }
            else
            {
              if (sr.Exists("Resources"))
              {
                path_obj = new clItemsNeeded();
                path_obj.LoadMod(item.Value);
                this.Resources.Add(path_obj);
                if (item.Value.Exists("StaticObjectID"))
                {
                  path_obj.clItemsNeeded_ObjectID = item.Value.ReadInt64("StaticObjectID");
                  ClassCreator.StaticObjects[path_obj.clItemsNeeded_ObjectID] = path_obj;
                  ClassCreator.AllStaticObjects[path_obj.clItemsNeeded_ObjectID] = path_obj;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Same parsing and cleanup as LoadMod(string), but it dispatches to InitMod.
    /// </summary>
    public override void InitMod(string data)
    {
      using (GStringReader gs = new GStringReader(data))
      {
        if (gs.RootObject != null)
        {
          var ri = gs.RootObject.ReadObject("clRoomType");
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
            gs.RootObject.Free();
          }
        }
      }
    }
    /// <summary>
    /// Forwards InitMod only to existing children whose Static_ObjectID matches an entry's
    /// StaticObjectID. It leaves this object's scalars unchanged, adds no children, and ignores
    /// entries without a match.
    /// </summary>
    public override void InitMod(ReadItem sr)
    {
      if (sr == null) return;
      int id = 0;
      long static_data = 0;
      ReadItem ri = null;
      ReadItem dri = null;
      //field - BaseObject.AbItems
      dri = sr.ReadObject("AbItems");
      if (dri != null)
      {
        foreach (var item in dri.Fields)
        {
          long path_id = 0;
          if (item.Value.Exists("StaticObjectID")) path_id = item.Value.ReadInt64("StaticObjectID");
          if (path_id != 0)
          {
            clAbilityItem path_obj = null;
            foreach (clAbilityItem abItem in this.AbItems)
            {
              if (abItem != null && abItem.Static_ObjectID == path_id)
              {
                path_obj = abItem;
                break;
              }
            }
            if (path_obj != null)
            {
              path_obj.InitMod(item.Value);
            }
          }
        }
      }
      //field - clRoomType.Resources
      dri = sr.ReadObject("Resources");
      if (dri != null)
      {
        foreach (var item in dri.Fields)
        {
          long path_id = 0;
          if (item.Value.Exists("StaticObjectID")) path_id = item.Value.ReadInt64("StaticObjectID");
          if (path_id != 0)
          {
            clItemsNeeded path_obj = null;
            foreach (clItemsNeeded resource in this.Resources)
            {
              if (resource != null && resource.Static_ObjectID == path_id)
              {
                path_obj = resource;
                break;
              }
            }
            if (path_obj != null)
            {
              path_obj.InitMod(item.Value);
            }
          }
        }
      }
    }

    /// <summary>
    /// An empty tag name falls back to "clRoomType", the same default Deserialize uses.
    /// </summary>
    public override string Serialize(string tag_name)
    {
      if (tag_name == "") tag_name = "clRoomType";
      using (GStringWriter gs = new GStringWriter())
      {
        Serialize(gs, tag_name);
        return gs.ToString();
      }
    }
    /// <summary>
    /// Writes a named object with a ClassID field, which Deserialize checks before reading anything
    /// else. Scalars are always written, even when zero. Null list elements write nothing, so they
    /// come back as null in Deserialize's pre-filled list.
    /// </summary>
    public override void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name == "") tag_name = "clRoomType";
      if (sw == null) sw = new GStringWriter();
      sw.WriteObject(tag_name);
      sw.WriteField("ClassID", 1658143127153695044);
      sw.WriteField("ID", this.ID);//field - BaseObject.long
      if (this.AbItems != null)
      {
        sw.WriteObject("AbItems");
        sw.WriteField("Count", this.AbItems.Count);
        for (int i = 0; i < this.AbItems.Count; i++)
        {
          if (this.AbItems[i] != null)
          {
            if (this.AbItems[i].clAbilityItem_ObjectID != 0)
            {
              // Registered children are written by ID only; Deserialize looks the ID up in
              // ClassCreator.StaticObjects.
              sw.WriteField("AbItems[" + i.ToString() + "].ObjectID", this.AbItems[i].clAbilityItem_ObjectID); 
            }
            else
            {
              sw.WriteField("AbItems[" + i.ToString() + "].Hash", this.AbItems[i].GetHashCode()); 
              // The first time a hash is met, the nested object follows under the indexed name.
              // Later occurrences write only the Hash field, which Deserialize resolves through
              // its object table.
              if (!sw.ObjSet.Contains(this.AbItems[i].GetHashCode()))
              {
                this.AbItems[i].Serialize(sw, "AbItems[" + i.ToString() + "]");
                sw.ObjSet.Add(this.AbItems[i].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("AbItems");
      }
      //field - clRoomType.Name_TagID
      sw.WriteField("Name", this.Name_TagID);//field - clRoomType.TagID
      sw.WriteField("StartQuantity", this.StartQuantity);//field - clRoomType.int
      sw.WriteField("AddQuantity", this.AddQuantity);//field - clRoomType.int
      sw.WriteField("EnergyCost", this.EnergyCost);//field - clRoomType.int
      if (this.Resources != null)
      {
        sw.WriteObject("Resources");
        sw.WriteField("Count", this.Resources.Count);
        for (int i = 0; i < this.Resources.Count; i++)
        {
          if (this.Resources[i] != null)
          {
            if (this.Resources[i].clItemsNeeded_ObjectID != 0)
            {
              sw.WriteField("Resources[" + i.ToString() + "].ObjectID", this.Resources[i].clItemsNeeded_ObjectID); 
            }
            else
            {
              sw.WriteField("Resources[" + i.ToString() + "].Hash", this.Resources[i].GetHashCode()); 
              if (!sw.ObjSet.Contains(this.Resources[i].GetHashCode()))
              {
                this.Resources[i].Serialize(sw, "Resources[" + i.ToString() + "]");
                sw.ObjSet.Add(this.Resources[i].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("Resources");
      }
      sw.WriteEndObject(tag_name);
    }
    /// <summary>
    /// Returns null when the text has no root or no non-empty object under the tag. Otherwise it
    /// returns a new object; if the ClassID differs from this class's value, no fields are read and
    /// the object keeps its constructor values. The parsed root is freed in every case.
    /// </summary>
    public static clRoomType Deserialize(string data, string tag_name, bool isStatic = false)
    {
      if (tag_name == "") tag_name = "clRoomType";
      using (GStringReader gs = new GStringReader(data))
      {
        if (gs.RootObject != null)
        {
          var ri = gs.RootObject.ReadObject(tag_name);
          try
          {
            if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
            {
              var obj = new clRoomType();
              long cid = ri.ReadInt64("ClassID");
              if (cid == 1658143127153695044)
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
            gs.RootObject.Free();
          }
        }
      }
      return null;
    }
    
    /// <summary>
    /// Starts by replacing both lists with empty ones, so a null reader or a missing list field
    /// yields empty lists, not null. With isStatic set and StaticObjectID present, the object takes
    /// that ID and is added to AllStaticObjects only if no object holds it yet.
    /// </summary>
    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
      this.AbItems = new List<clAbilityItem>();
      this.Resources = new List<clItemsNeeded>();
      if (sr != null)
      {
        int id = 0;
        long static_data = 0;
        ReadItem ri = null;
        ReadItem dri = null;
        //field - clRoomType.clRoomType_ObjectID
        if (sr.Exists("StaticObjectID") && isStatic)
        {
          this.clRoomType_ObjectID = sr.ReadInt64("StaticObjectID");
          if (this.clRoomType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clRoomType_ObjectID))
            ClassCreator.AllStaticObjects[this.clRoomType_ObjectID] = this;
        }
        //field - BaseObject.ID
        this.ID = sr.ReadInt64("ID");
        //field - BaseObject.AbItems
        dri = sr.ReadObject("AbItems");
        if (dri != null)
        {
          int count = dri.ReadInt32("Count");
          // The list is pre-filled with Count nulls. Slots whose entry is missing, or whose
          // ObjectID is not in StaticObjects, stay null.
          this.AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
          for (int i = 0; i < count; i++)
          {
            if (dri.Exists("AbItems[" + i.ToString() + "].ObjectID"))
            {
              static_data = dri.ReadInt64("AbItems[" + i.ToString() + "].ObjectID");
              if (static_data != 0 && ClassCreator.StaticObjects.ContainsKey(static_data))
                this.AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[static_data];
            }
            else 
            if (dri.Exists("AbItems[" + i.ToString() + "]") || dri.Exists("AbItems[" + i.ToString() + "].Hash"))
            {
              // A Hash already seen by this reader reuses that instance. Otherwise the nested
              // object stored under the indexed name is read and, if its hash is nonzero, stored
              // for later references. Registration happens only after the nested read.
              id = dri.ReadInt32("AbItems[" + i.ToString() + "].Hash");
              if (id != 0 && dri.StringReader.Exists(id))
              {
                this.AbItems[i] = (clAbilityItem)dri.StringReader.Objects[id];
              }
              else
              {
                this.AbItems[i] = new clAbilityItem();
                var rit = dri.ReadObject("AbItems[" + i.ToString() + "]");
                this.AbItems[i].Deserialize(rit, isStatic);
                if (id != 0)
                  dri.StringReader.Objects[id] = this.AbItems[i];
              }
            }
          }
        }
        //field - clRoomType.Name_TagID
        this.Name_TagID = sr.ReadInt64("Name");
        //field - clRoomType.StartQuantity
        this.StartQuantity = sr.ReadInt32("StartQuantity");
        //field - clRoomType.AddQuantity
        this.AddQuantity = sr.ReadInt32("AddQuantity");
        //field - clRoomType.EnergyCost
        this.EnergyCost = sr.ReadInt32("EnergyCost");
        //field - clRoomType.Resources
        dri = sr.ReadObject("Resources");
        if (dri != null)
        {
          int count = dri.ReadInt32("Count");
          // Resources are rebuilt with the same slot rules as AbItems.
          this.Resources = new List<clItemsNeeded>(new clItemsNeeded[count]);
          for (int i = 0; i < count; i++)
          {
            if (dri.Exists("Resources[" + i.ToString() + "].ObjectID"))
            {
              static_data = dri.ReadInt64("Resources[" + i.ToString() + "].ObjectID");
              if (static_data != 0 && ClassCreator.StaticObjects.ContainsKey(static_data))
                this.Resources[i] = (clItemsNeeded)ClassCreator.StaticObjects[static_data];
            }
            else 
            if (dri.Exists("Resources[" + i.ToString() + "]") || dri.Exists("Resources[" + i.ToString() + "].Hash"))
            {
              id = dri.ReadInt32("Resources[" + i.ToString() + "].Hash");
              if (id != 0 && dri.StringReader.Exists(id))
              {
                this.Resources[i] = (clItemsNeeded)dri.StringReader.Objects[id];
              }
              else
              {
                this.Resources[i] = new clItemsNeeded();
                var rit = dri.ReadObject("Resources[" + i.ToString() + "]");
                this.Resources[i].Deserialize(rit, isStatic);
                if (id != 0)
                  dri.StringReader.Objects[id] = this.Resources[i];
              }
            }
          }
        }
      }
    }
  }
}
