/*
 * Gives the class two binary encodings over GBufferWriter and GBufferReader, plus file, byte-array
 * and compressed wrappers around them. The plain format writes the type name, then Priority,
 * Chance, Safe and the three references in a fixed order, so DeserializeBin must read them in
 * exactly that order. The versioned format tags every field with an ID key, a name-and-type key
 * and a back-patched end offset. The ReadField table maps either key to a reader, so fields can be
 * matched by either key or skipped. In both formats a reference is -1 for null, -2 plus a static
 * ID for a shared static object, or the object's HashID followed by the full body only on its
 * first appearance; the writer's saved set and the reader's read-object map keep shared instances
 * shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

#region UsingDirective
#endregion

namespace LogicEngine
{
	public partial class clAbilityMod : ISerializeBin
  {
    /// <summary>
    /// One field reader for the versioned format: it reads that field's value from the buffer into
    /// the given object.
    /// </summary>
    private delegate void DReadclAbilityModField(GBufferReader br, clAbilityMod obj);

    /// <summary>
    /// Maps a field key to its reader. These entries use the ID keys that SerializeBinVersionSafe
    /// writes first for each field, and the static constructor adds the name-and-type keys as
    /// aliases for the same delegates. The table is static, so all instances share it.
    /// </summary>
    private static Dictionary<string, DReadclAbilityModField> ReadField = new Dictionary<string, DReadclAbilityModField>()
    {
        { Utils.GetHash(8469172605226978229L, 1L), (br, obj) => { obj.Priority = br.ReadInt32();} },
        { Utils.GetHash(8574587712182052214L, 1L), (br, obj) => { obj.Chance = br.ReadInt32();} },
        { Utils.GetHash(1947154761048703692L, 3L), (br, obj) => { obj.Safe = br.ReadBool();} },
        { Utils.GetHash(254606916645686235L, 4276729068579514985L), (br, obj) =>
                                                  {
                                                      // Reference tag: -1 means null, -2 is followed by a
                                                      // static ID, and any other value is the HashID the
                                                      // writer gave the object.
                                                      int id = 0;
                                                      id = br.ReadInt32();
                                                      if (id == -1)
                                                          obj.AbilityItem = null;
                                                      else
                                                         if (id == -2)
                                                          {
                                                              // A static ID of 0, or one that is not in
                                                              // ClassCreator.StaticObjects, resolves to null
                                                              // instead of failing.
                                                              long staticID = br.ReadInt64();
                                                              if ((staticID != 0)&&(ClassCreator.StaticObjects.ContainsKey(staticID)))                                                                  obj.AbilityItem = (clAbilityItem)ClassCreator.StaticObjects[staticID];
                                                              else
                                                                  obj.AbilityItem = null;
                                                          }
                                                      else
                                                         if (br.ContainReadObject(id))
                                                          obj.AbilityItem = (clAbilityItem)br.GetReadObject(id);
                                                      else
                                                      {
                                                          // First appearance of this hash: the stream carries
                                                          // the concrete type name, and ClassCreator.Create
                                                          // turns it into an instance. A name that does not
                                                          // yield a clAbilityItem leaves the field null.
                                                          obj.AbilityItem = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                                                          if (obj.AbilityItem != null)
                                                          {
                                                              // The object is registered before its body is read,
                                                              // so a reference back to the same hash inside that
                                                              // body, or in a later field, resolves to this
                                                              // instance and does not create a copy.
                                                              br.AddToReadObject(id, obj.AbilityItem);
                                                              // Nested objects are read in the versioned format,
                                                              // as SerializeBinVersionSafe writes them.
                                                              obj.AbilityItem.DeserializeBinVersionSafe(br);
                                                          }
                                                     }
                                                  }},
        { Utils.GetHash(254607179259448803L, 3279256004817334119L), (br, obj) =>
                                                  {
                                                      // Decoded like AbilityItem, with BaseObject as the
                                                      // target type.
                                                      int id = 0;
                                                      id = br.ReadInt32();
                                                      if (id == -1)
                                                          obj.Owner = null;
                                                      else
                                                         if (id == -2)
                                                          {
                                                              long staticID = br.ReadInt64();
                                                              if ((staticID != 0)&&(ClassCreator.StaticObjects.ContainsKey(staticID)))                                                                  obj.Owner = (BaseObject)ClassCreator.StaticObjects[staticID];
                                                              else
                                                                  obj.Owner = null;
                                                          }
                                                      else
                                                         if (br.ContainReadObject(id))
                                                          obj.Owner = (BaseObject)br.GetReadObject(id);
                                                      else
                                                      {
                                                          obj.Owner = ClassCreator.Create(br.ReadString()) as BaseObject;
                                                          if (obj.Owner != null)
                                                          {
                                                              br.AddToReadObject(id, obj.Owner);
                                                              obj.Owner.DeserializeBinVersionSafe(br);
                                                          }
                                                     }
                                                  }},
        { Utils.GetHash(8554205179669900524L, 108964530546408446L), (br, obj) =>
                                                  {
                                                      // Same decoding as the other two references. A cast
                                                      // from StaticObjects or from the read-object map to
                                                      // the wrong type throws, and
                                                      // DeserializeBinVersionSafe catches and reports that
                                                      // exception.
                                                      int id = 0;
                                                      id = br.ReadInt32();
                                                      if (id == -1)
                                                          obj.AbilityData = null;
                                                      else
                                                         if (id == -2)
                                                          {
                                                              long staticID = br.ReadInt64();
                                                              if ((staticID != 0)&&(ClassCreator.StaticObjects.ContainsKey(staticID)))                                                                  obj.AbilityData = (clScriptData)ClassCreator.StaticObjects[staticID];
                                                              else
                                                                  obj.AbilityData = null;
                                                          }
                                                      else
                                                         if (br.ContainReadObject(id))
                                                          obj.AbilityData = (clScriptData)br.GetReadObject(id);
                                                      else
                                                      {
                                                          obj.AbilityData = ClassCreator.Create(br.ReadString()) as clScriptData;
                                                          if (obj.AbilityData != null)
                                                          {
                                                              br.AddToReadObject(id, obj.AbilityData);
                                                              obj.AbilityData.DeserializeBinVersionSafe(br);
                                                          }
                                                     }
                                                  }},
    };

    /// <summary>
    /// Registers each reader a second time under the key built from the field's name and type name,
    /// which is the value SerializeBinVersionSafe writes as the second key.
    /// DeserializeFieldVersionSafe tries that key when the ID key is unknown, so data whose ID keys
    /// differ still loads as long as name and type match.
    /// </summary>
    static clAbilityMod()
    {
      ReadField["Priority".GetHash("int")] = ReadField[Utils.GetHash(8469172605226978229L, 1L)];
      ReadField["Chance".GetHash("int")] = ReadField[Utils.GetHash(8574587712182052214L, 1L)];
      ReadField["Safe".GetHash("bool")] = ReadField[Utils.GetHash(1947154761048703692L, 3L)];
      ReadField["AbilityItem".GetHash("clAbilityItem")] = ReadField[Utils.GetHash(254606916645686235L, 4276729068579514985L)];
      ReadField["Owner".GetHash("BaseObject")] = ReadField[Utils.GetHash(254607179259448803L, 3279256004817334119L)];
      ReadField["AbilityData".GetHash("clScriptData")] = ReadField[Utils.GetHash(8554205179669900524L, 108964530546408446L)];
    }

    /// <summary>
    /// The hash code is the HashID, not a value derived from the fields. Two objects with equal
    /// fields therefore hash differently, and the hash-keyed sets in the save paths treat each
    /// instance separately.
    /// </summary>
    public override int GetHashCode() { return HashID; }
    public int HashID
    {
      get
      {
        // An instance whose constructor did not assign hashID gets one on first read. The copy
        // constructor and the item/history constructor do not chain to the parameterless one, so
        // their objects take this path.
        if (hashID == 0)
          Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
        return hashID;
      }
    }

    /// <summary>
    /// The only constructor that assigns a HashID up front and raises OnObjectCreated. The
    /// DeserializeObject factories use it, so every object they produce is announced to the
    /// subscriber before its fields are filled.
    /// </summary>
    public clAbilityMod()
    {
      hashID = ClassCreator.NewHash;
      if (OnObjectCreated != null)
        OnObjectCreated(this);
    }

    public virtual void GetFieldList(List<object> list, bool goInDeep = false)
    {
    }

    public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
    }

    ~clAbilityMod()
    {
    }

    /// <summary>
    /// Shallow copy: scalars are copied and the three references are shared with obj, so later
    /// changes through either object affect the same nested instances. A null obj leaves this
    /// object unchanged.
    /// </summary>
    public void CopyFrom(clAbilityMod obj)
    {
      if (obj == null) return;
      this.Priority = obj.Priority;
      this.Chance = obj.Chance;
      this.Safe = obj.Safe;
      this.AbilityItem = obj.AbilityItem;
      this.Owner = obj.Owner;
      this.AbilityData = obj.AbilityData;
    }

    /// <summary>
    /// Scalars are copied, and nested objects whose static ID is a key in
    /// ClassCreator.StaticObjects are shared. Any other nested object is duplicated through its own
    /// copy constructor. A null obj returns early with the field initializer values, for example
    /// Chance 100, Safe true and a fresh AbilityData.
    /// </summary>
    public clAbilityMod(clAbilityMod obj)
    {
      if (obj == null) return;
      this.Priority = obj.Priority;
      this.Chance = obj.Chance;
      this.Safe = obj.Safe;
      if (obj.AbilityItem != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.AbilityItem.Static_ObjectID))
          this.AbilityItem = obj.AbilityItem;
        else
          this.AbilityItem = new clAbilityItem(obj.AbilityItem);
      }
      else this.AbilityItem = null;
      if (obj.Owner != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.Owner.Static_ObjectID))
          this.Owner = obj.Owner;
        else
          this.Owner = new BaseObject(obj.Owner);
      }
      else this.Owner = null;
      if (obj.AbilityData != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.AbilityData.Static_ObjectID))
          this.AbilityData = obj.AbilityData;
        else
          this.AbilityData = new clScriptData(obj.AbilityData);
      }
      else this.AbilityData = null;
    }

    /// <summary>
    /// Resets the scalars to 0 and false, which differ from the field initializers (Chance 100,
    /// Safe true). The nested objects are cleared in place, not released, so any object sharing
    /// them, for example after CopyFrom, sees them cleared as well. All three must be non-null.
    /// </summary>
    public void Clear()
    {
      Priority = 0;
      Chance = 0;
      Safe = false;
      AbilityItem.Clear();
      Owner.Clear();
      AbilityData.Clear();
    }

    /// <summary>
    /// Copies through the copy constructor, so statically registered nested objects stay shared and
    /// other nested objects are duplicated.
    /// </summary>
    public clAbilityMod Clone()
    {
      return new clAbilityMod(this);
    }

    public void SerializeToBinFile(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBin());
    }

    public void SerializeToBinFileZip(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBin().CompressData());
    }

    /// <summary>
    /// Writes the full plain-format stream into a fresh buffer. The result starts with the type
    /// name, which the byte-array readers skip.
    /// </summary>
    public byte[] SerializeBin()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return bw.ToArray();
      }
    }

    public byte[] SerializeBinZip()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return bw.ToArray().CompressData();
      }
    }

    /// <summary>
    /// Field order is fixed: type name, Priority, Chance, Safe, then the AbilityItem, Owner and
    /// AbilityData references. DeserializeBin reads the same sequence without any tags, so adding,
    /// removing or reordering a write here breaks every stream already written.
    /// </summary>
    public void SerializeBin(GBufferWriter bw)
    {
      bw.Write("clAbilityMod");
	  bw.Write(Priority);
	  bw.Write(Chance);
	  bw.Write(Safe);
	  // A nested object is written as -1 for null, as -2 and its static ID when it has one, or as
	  // its HashID. The body follows only the first time this writer sees that HashID, so an
	  // object shared by several fields is stored once and a cycle ends at the repeated hash.
	  if (AbilityItem == null)
        bw.Write(-1);
      else
      if (AbilityItem.Static_ObjectID != 0)
      {
        bw.Write((int) -2);
        bw.Write(AbilityItem.Static_ObjectID);
      }
      else
      {
        int hash = AbilityItem.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          // Marked before the nested call, so if the nested object's own graph leads back to it,
          // the writer emits only its hash and does not recurse again.
          bw.AddToSaveObject(hash);
          AbilityItem.SerializeBin(bw);
        }
      }
	  if (Owner == null)
        bw.Write(-1);
      else
      if (Owner.Static_ObjectID != 0)
      {
        bw.Write((int) -2);
        bw.Write(Owner.Static_ObjectID);
      }
      else
      {
        int hash = Owner.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          Owner.SerializeBin(bw);
        }
      }
	  if (AbilityData == null)
        bw.Write(-1);
      else
      if (AbilityData.Static_ObjectID != 0)
      {
        bw.Write((int) -2);
        bw.Write(AbilityData.Static_ObjectID);
      }
      else
      {
        int hash = AbilityData.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          AbilityData.SerializeBin(bw);
        }
      }
    }

    public void SerializeToBinFileVersionSafe(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }

    public void SerializeToBinFileVersionSafeZip(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBinVersionSafe().CompressData());
    }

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
        return bw.ToArray().CompressData();
      }
    }

    /// <summary>
    /// Versioned layout: type name, field count, then for each field an ID key, a name-and-type
    /// key, a position slot and the value. The count of 6 must equal the number of fields written
    /// below, because DeserializeBinVersionSafe reads exactly that many field records.
    /// </summary>
    public void SerializeBinVersionSafe(GBufferWriter bw)
    {
      bw.Write("clAbilityMod");
      bw.Write(6);
	  bw.Write(Utils.GetHash(8469172605226978229L, 1L));
	  bw.Write("Priority".GetHash("int"));
      // The slot first holds its own position as a placeholder. After the value is written, the
      // writer seeks back, overwrites the slot with the position just past the value, then returns
      // to that end. Example: with the slot at offset 40 and the value ending at 48, 48 is stored
      // at 40, and a reader with no handler for the field jumps straight to 48.
      int posSize_Priority = bw.Position;
      bw.Write(posSize_Priority);
	  bw.Write(Priority);
      int pos_Priority = bw.Position;
      bw.Position = posSize_Priority;
      bw.Write(pos_Priority);
      bw.Position = pos_Priority;
	  bw.Write(Utils.GetHash(8574587712182052214L, 1L));
	  bw.Write("Chance".GetHash("int"));
      int posSize_Chance = bw.Position;
      bw.Write(posSize_Chance);
	  bw.Write(Chance);
      int pos_Chance = bw.Position;
      bw.Position = posSize_Chance;
      bw.Write(pos_Chance);
      bw.Position = pos_Chance;
	  bw.Write(Utils.GetHash(1947154761048703692L, 3L));
	  bw.Write("Safe".GetHash("bool"));
      int posSize_Safe = bw.Position;
      bw.Write(posSize_Safe);
	  bw.Write(Safe);
      int pos_Safe = bw.Position;
      bw.Position = posSize_Safe;
      bw.Write(pos_Safe);
      bw.Position = pos_Safe;
	  bw.Write(Utils.GetHash(254606916645686235L, 4276729068579514985L));
	  bw.Write("AbilityItem".GetHash("clAbilityItem"));
      int posSize_AbilityItem = bw.Position;
      bw.Write(posSize_AbilityItem);
	  // The reference encoding matches SerializeBin, but a first-seen body is written in the
	  // versioned format so that ReadField can read it back through DeserializeBinVersionSafe.
	  if (AbilityItem == null)
        bw.Write(-1);
      else
      if (AbilityItem.Static_ObjectID != 0)
      {
        bw.Write((int) -2);
        bw.Write(AbilityItem.Static_ObjectID);
      }
      else
      {
        int hash = AbilityItem.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          AbilityItem.SerializeBinVersionSafe(bw);
        }
      }
      // The end offset is taken after any nested body, so skipping this field also skips the
      // nested object it carries.
      int pos_AbilityItem = bw.Position;
      bw.Position = posSize_AbilityItem;
      bw.Write(pos_AbilityItem);
      bw.Position = pos_AbilityItem;
	  bw.Write(Utils.GetHash(254607179259448803L, 3279256004817334119L));
	  bw.Write("Owner".GetHash("BaseObject"));
      int posSize_Owner = bw.Position;
      bw.Write(posSize_Owner);
	  if (Owner == null)
        bw.Write(-1);
      else
      if (Owner.Static_ObjectID != 0)
      {
        bw.Write((int) -2);
        bw.Write(Owner.Static_ObjectID);
      }
      else
      {
        int hash = Owner.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          Owner.SerializeBinVersionSafe(bw);
        }
      }
      int pos_Owner = bw.Position;
      bw.Position = posSize_Owner;
      bw.Write(pos_Owner);
      bw.Position = pos_Owner;
	  bw.Write(Utils.GetHash(8554205179669900524L, 108964530546408446L));
	  bw.Write("AbilityData".GetHash("clScriptData"));
      int posSize_AbilityData = bw.Position;
      bw.Write(posSize_AbilityData);
	  if (AbilityData == null)
        bw.Write(-1);
      else
      if (AbilityData.Static_ObjectID != 0)
      {
        bw.Write((int) -2);
        bw.Write(AbilityData.Static_ObjectID);
      }
      else
      {
        int hash = AbilityData.HashID;
        bw.Write(hash);
        if (!bw.ContainSavedObject(hash))
        {
          bw.AddToSaveObject(hash);
          AbilityData.SerializeBinVersionSafe(bw);
        }
      }
      int pos_AbilityData = bw.Position;
      bw.Position = posSize_AbilityData;
      bw.Write(pos_AbilityData);
      bw.Position = pos_AbilityData;
    }

    /// <summary>
    /// A missing file is ignored and leaves the object as it was.
    /// </summary>
    public void DeserializeFromBinFile(string fileName)
    {
      if (File.Exists(fileName))
        DeserializeBin(File.ReadAllBytes(fileName));
    }

    public void DeserializeFromBinFileZip(string fileName)
    {
      if (File.Exists(fileName))
        DeserializeBin(File.ReadAllBytes(fileName).DecompressData());
    }

    /// <summary>
    /// Skips the leading type name without checking it, then reads the fields into this object.
    /// </summary>
    public void DeserializeBin(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }

    public void DeserializeBinZip(byte[] data)
    {
      byte[] data2 = data.DecompressData();
      using (GBufferReader br = new GBufferReader(data2, 0))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }

    /// <summary>
    /// Reads in the order SerializeBin writes and assumes the type name has already been consumed.
    /// Fields are assigned as they are read, so an exception partway through leaves the earlier
    /// fields updated and the later ones unchanged.
    /// </summary>
    public void DeserializeBin(GBufferReader br)
    {
       int idType = 0;
	  Priority = br.ReadInt32();
	  Chance = br.ReadInt32();
	  Safe = br.ReadBool();
	   // For each reference the tag is -1 for null, or -2 followed by a static ID. Otherwise it is
	   // a HashID, either already seen in this stream or, on first sight, followed by a type name
	   // and the full body.
	   idType = br.ReadInt32();
	  if (idType == -1)
          AbilityItem = null;
      else
         if (idType == -2)
          {
              long staticID = br.ReadInt64();
              if ((staticID != 0)&&(ClassCreator.StaticObjects.ContainsKey(staticID)))                  AbilityItem = (clAbilityItem)ClassCreator.StaticObjects[staticID];
              else
                  AbilityItem = null;
          }
      else
         if (br.ContainReadObject(idType))
          AbilityItem = (clAbilityItem)br.GetReadObject(idType);
      else
      {
          AbilityItem = ClassCreator.Create(br.ReadString()) as clAbilityItem;
          if (AbilityItem != null)
          {
              // Registered before the body is read, so a back reference inside that body resolves
              // to this same instance.
              br.AddToReadObject(idType, AbilityItem);
              AbilityItem.DeserializeBin(br);
          }
     }
	   idType = br.ReadInt32();
	  if (idType == -1)
          Owner = null;
      else
         if (idType == -2)
          {
              long staticID = br.ReadInt64();
              if ((staticID != 0)&&(ClassCreator.StaticObjects.ContainsKey(staticID)))                  Owner = (BaseObject)ClassCreator.StaticObjects[staticID];
              else
                  Owner = null;
          }
      else
         if (br.ContainReadObject(idType))
          Owner = (BaseObject)br.GetReadObject(idType);
      else
      {
          Owner = ClassCreator.Create(br.ReadString()) as BaseObject;
          if (Owner != null)
          {
              br.AddToReadObject(idType, Owner);
              Owner.DeserializeBin(br);
          }
     }
	   idType = br.ReadInt32();
	  if (idType == -1)
          AbilityData = null;
      else
         if (idType == -2)
          {
              long staticID = br.ReadInt64();
              if ((staticID != 0)&&(ClassCreator.StaticObjects.ContainsKey(staticID)))                  AbilityData = (clScriptData)ClassCreator.StaticObjects[staticID];
              else
                  AbilityData = null;
          }
      else
         if (br.ContainReadObject(idType))
          AbilityData = (clScriptData)br.GetReadObject(idType);
      else
      {
          AbilityData = ClassCreator.Create(br.ReadString()) as clScriptData;
          if (AbilityData != null)
          {
              br.AddToReadObject(idType, AbilityData);
              AbilityData.DeserializeBin(br);
          }
     }
    }

    public static clAbilityMod DeserializeObject(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObject(br);
      }
    }

    /// <summary>
    /// The reader must already be positioned past the type name. The new object gets a fresh HashID
    /// and is announced through OnObjectCreated before any field is read.
    /// </summary>
    public static clAbilityMod DeserializeObject(GBufferReader br)
    {
      clAbilityMod obj = new clAbilityMod();
      obj.DeserializeBin(br);
      return obj;
    }

    /// <summary>
    /// Reads the field count, then that many tagged fields. Any exception stops reading, is
    /// recorded through Error.AddError with its message and makes the result false. Fields read
    /// before the failure keep their new values.
    /// </summary>
    public bool DeserializeBinVersionSafe(GBufferReader br)
    {
      bool result = true;
      try
      {
        int propCount = br.ReadInt32();
        for (int i = 0; i < propCount; i++)
        {
          DeserializeFieldVersionSafe(br);
        }
      }
      catch (Exception e)
      {
        result = false;
		Error.AddError(e.Message, "");
      }
      return result;
    }

    /// <summary>
    /// Looks the field up first by its ID key and then by its name-and-type key, logging each miss.
    /// The third value is the end offset the writer back-patched, not a length, so a field with no
    /// reader is skipped by setting the position to it. A field found by either key is read by its
    /// delegate, which must consume exactly the value's bytes for the next record to line up.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
      string hashID = br.ReadString();
      string hashName = br.ReadString();
      int dataLength = br.ReadInt32();
      if (ReadField.ContainsKey(hashID))
        ReadField[hashID](br, this);
      else
      {
        Error.AddError("DeserializeBinVersionSafe: HashID clAbilityMod." + hashName + " not found. Try load by hashName...", "");
        if (ReadField.ContainsKey(hashName))
          ReadField[hashName](br, this);
        else
        {
          Error.AddError("DeserializeBinVersionSafe: HashName clAbilityMod." + hashName + " not found. Goto next field.", "");
          br.Position = dataLength;
        }
      }
    }

    public void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if (File.Exists(fileName))
        DeserializeBinVersionSafe(File.ReadAllBytes(fileName).DecompressData());
    }

    public void DeserializeFromBinFileVersionSafe(string fileName)
    {
      if (File.Exists(fileName))
        DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
    }

    /// <summary>
    /// Failures are reported only through Error.AddError, since this overload returns nothing.
    /// </summary>
    public void DeserializeBinVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }

    public void DeserializeBinVersionSafeZip(byte[] data)
    {
      byte[] data2 = data.DecompressData();
      using (GBufferReader br = new GBufferReader(data2, 0))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }

    public static clAbilityMod DeserializeObjectVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
      }
    }

    /// <summary>
    /// Returns the new object whether or not every field was read; a failure shows only in
    /// Error.AddError.
    /// </summary>
    public static clAbilityMod DeserializeObjectVersionSafe(GBufferReader br)
    {
      clAbilityMod obj = new clAbilityMod();
      obj.DeserializeBinVersionSafe(br);
      return obj;
    }
  }
}
