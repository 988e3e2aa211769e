/*
 * Holds one record made of an ID, a name, a preview image, a picture list, group, subgroup and
 * gender links, two integer weights, a list of restricted parts and minimum and maximum stat
 * lists, and moves it in and out of four storage formats. The plain binary and version-safe binary
 * pairs share one reference scheme: null is -1, a registered static object is -2 plus its ID, and
 * any other object is its hash, written in full only where it is first met. The version-safe form
 * wraps each field in a keyed record that the static ReadField table maps back to a setter. The
 * item-based Save/Load pair and the tagged-text Serialize/Deserialize pair carry the same fields
 * by field ID or tag name, and LoadMod/InitMod patch a live object from a parsed text tree. Each
 * reader resolves shared objects through ClassCreator's static tables or a per-reader cache, so
 * static objects have to be registered before loading or their references come back null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace LogicEngine
{
  /// <summary>
  /// Each instance is a node in an object graph: its Group, Subgroup, Gender and list entries can
  /// be shared with other objects or point at other face parts, so every writer tracks visited
  /// objects by hash to write a shared node once, and every reader rebuilds the sharing from those
  /// hashes.
  /// </summary>
  public class clFacePart: ISerializeBin
  {
    /// <summary>
    /// Static hook raised by the parameterless constructor with the new instance. The copy
    /// constructor does not chain to it, so parts made by Clone or new clFacePart(obj) never raise
    /// it, and a null handler is skipped.
    /// </summary>
    public static Action<clFacePart> OnObjectCreated;
    /// <summary>
    /// Non-zero marks an object registered in ClassCreator's static tables; any writer that meets
    /// this object as a reference emits only this ID instead of its fields. Zero, the default,
    /// means the object is written in full. It is set by Deserialize with isStatic and by LoadMod
    /// for list entries it adds.
    /// </summary>
    public long clFacePart_ObjectID;
    /// <summary>
    /// Maps a version-safe field key to the setter that reads that field's value into an object;
    /// filled once by the static constructor, with each setter stored under two keys, and consulted
    /// by DeserializeFieldVersionSafe.
    /// </summary>
    static Dictionary<string, DReadclFacePartField> ReadField = new Dictionary<string, DReadclFacePartField>();
 
    public String EditorObjectName
    {
      get;
      set;
    }
    /// <summary>
    /// Alias of clFacePart_ObjectID used by the binary reference writers and by LoadMod/InitMod
    /// when matching list entries by static ID.
    /// </summary>
    public long Static_ObjectID
    {
      get { return clFacePart_ObjectID; }
    }
    /// <summary>
    /// Created non-null for every new instance and written inline, never as a shared reference, by
    /// every serializer; Clear and all the writers call its methods without a null check, so it has
    /// to stay non-null.
    /// </summary>
    public stImage PreviewImage = new stImage();
    /// <summary>
    /// Identity hash behind GetHashCode and the reference keys in every format; 0 means not yet
    /// assigned, which is the state a copy-constructed part starts in.
    /// </summary>
    int hashID = 0;
    /// <summary>
    /// Runs once before the type is first used and fills ReadField. Each entry is registered under
    /// the same two keys that SerializeBinVersionSafe writes ahead of the matching field, so a
    /// stored record can be matched by either key. Reference setters call the nested type's
    /// DeserializeBinVersionSafe, keeping nested objects in the version-safe layout.
    /// </summary>
    static clFacePart()
    {
      // The chained assignment stores one delegate under both keys. The first key is built from
      // two numeric arguments and the second from the field and type names; the writer emits them
      // in that order and the reader tries them in that order.
      ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(7386793612698991512L, 8L)] = delegate(GBufferReader br, clFacePart obj)
      { obj.ID = br.ReadInt64(); };
      ReadField[Utils.GetHash("Name", "string")] = ReadField[Utils.GetHash(5729468949885841673L, 4L)] = delegate(GBufferReader br, clFacePart obj)
      { obj.Name = br.ReadString(); };
      ReadField[Utils.GetHash("PreviewImage", "stImage")] = ReadField[Utils.GetHash(6954450626135936104L, 1604174268362115508L)] = delegate(GBufferReader br, clFacePart obj)
      { obj.PreviewImage = stImage.DeserializeObjectVersionSafe(br); };
      // A count of -1 restores a null list; otherwise that many images follow inline, read one
      // after another with no hash markers, so pictures are never shared by reference the way
      // object fields are.
      ReadField[Utils.GetHash("Pictures", "List<stImage>")] = ReadField[Utils.GetHash(5351169158619949880L, 1604174268362115508L)] = delegate(GBufferReader br, clFacePart obj)
      { 
        int c = 0;
        c = br.ReadInt32();
        if (c == -1)
          obj.Pictures = null;
        else
        {
          obj.Pictures = new List<stImage>();
          for(int i=0; i<c; i++)
          {
             obj.Pictures.Add(stImage.DeserializeObjectVersionSafe(br));
          }
        }
      };
      // Decodes one reference: -1 is null, -2 is followed by a static ID, and any other value is a
      // hash. A hash this reader has already seen returns the same instance; a new hash is
      // followed by a type name and the full object.
      ReadField[Utils.GetHash("Group", "clFaceGroup")] = ReadField[Utils.GetHash(8107369553171868402L, 3855971504962005847L)] = delegate(GBufferReader br, clFacePart obj)
      { 
        int o = 0;
        o = br.ReadInt32();
        if(o == -1)
          obj.Group = null;
        else if(o == -2)
        {
          // A static ID of 0, or one not yet in ClassCreator.StaticObjects, yields null rather
          // than an error, so static objects must be registered before this stream is read.
          long sid = br.ReadInt64();
          if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
            obj.Group = (clFaceGroup)ClassCreator.StaticObjects[sid];
          else
            obj.Group = null;
        }
        else if (br.ContainReadObject(o)) 
          obj.Group = (clFaceGroup)br.GetReadObject(o);
        else
        {
          // ClassCreator.Create builds the instance from the type name read here; a name that does
          // not produce a clFaceGroup leaves Group null and the nested read is not attempted.
          obj.Group = ClassCreator.Create(br.ReadString()) as clFaceGroup;
          if (obj.Group != null)
          {
            // Registering the hash before reading the nested object's fields means a reference
            // back to it from inside its own graph resolves to this instance instead of starting a
            // second copy.
            br.AddToReadObject(o, obj.Group);
            obj.Group.DeserializeBinVersionSafe(br);
          }
        }
      };
      // Same reference decoding as Group, here producing a clFaceSubgroup; the Gender setter below
      // follows it with clGender.
      ReadField[Utils.GetHash("Subgroup", "clFaceSubgroup")] = ReadField[Utils.GetHash(7530933181913380160L, 2252714418105572405L)] = delegate(GBufferReader br, clFacePart obj)
      { 
        int o = 0;
        o = br.ReadInt32();
        if(o == -1)
          obj.Subgroup = null;
        else if(o == -2)
        {
          long sid = br.ReadInt64();
          if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
            obj.Subgroup = (clFaceSubgroup)ClassCreator.StaticObjects[sid];
          else
            obj.Subgroup = null;
        }
        else if (br.ContainReadObject(o)) 
          obj.Subgroup = (clFaceSubgroup)br.GetReadObject(o);
        else
        {
          obj.Subgroup = ClassCreator.Create(br.ReadString()) as clFaceSubgroup;
          if (obj.Subgroup != null)
          {
            br.AddToReadObject(o, obj.Subgroup);
            obj.Subgroup.DeserializeBinVersionSafe(br);
          }
        }
      };
      ReadField[Utils.GetHash("Gender", "clGender")] = ReadField[Utils.GetHash(397206991486149908L, 8179155949651958877L)] = delegate(GBufferReader br, clFacePart obj)
      { 
        int o = 0;
        o = br.ReadInt32();
        if(o == -1)
          obj.Gender = null;
        else if(o == -2)
        {
          long sid = br.ReadInt64();
          if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
            obj.Gender = (clGender)ClassCreator.StaticObjects[sid];
          else
            obj.Gender = null;
        }
        else if (br.ContainReadObject(o)) 
          obj.Gender = (clGender)br.GetReadObject(o);
        else
        {
          obj.Gender = ClassCreator.Create(br.ReadString()) as clGender;
          if (obj.Gender != null)
          {
            br.AddToReadObject(o, obj.Gender);
            obj.Gender.DeserializeBinVersionSafe(br);
          }
        }
      };
      // Possibility and FemalePossChange are raw ints with no marker, restored exactly as written,
      // including 0.
      ReadField[Utils.GetHash("Possibility", "int")] = ReadField[Utils.GetHash(1856373271771976706L, 1L)] = delegate(GBufferReader br, clFacePart obj)
      { obj.Possibility = br.ReadInt32(); };
      ReadField[Utils.GetHash("FemalePossChange", "int")] = ReadField[Utils.GetHash(8197441548883428720L, 1L)] = delegate(GBufferReader br, clFacePart obj)
      { obj.FemalePossChange = br.ReadInt32(); };
      // A count of -1 restores a null list; otherwise each slot carries its own reference marker
      // in the Group scheme, so null entries, static entries and repeated entries all keep their
      // positions.
      ReadField[Utils.GetHash("RestrictedParts", "List<clFacePart>")] = ReadField[Utils.GetHash(559336579908503376L, 7638995191707756206L)] = delegate(GBufferReader br, clFacePart obj)
      { 
        int o = 0;
        int c = 0;
        c = br.ReadInt32();
        if (c == -1)
          obj.RestrictedParts = null;
        else
        {
          obj.RestrictedParts = new List<clFacePart>();
          for(int i=0; i<c; i++)
          {
            o = br.ReadInt32();
            if(o == -1)
              obj.RestrictedParts.Add(null);
            else if(o == -2)
            {
              long sid = br.ReadInt64();
              if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                obj.RestrictedParts.Add((clFacePart)ClassCreator.StaticObjects[sid]);
              else
                obj.RestrictedParts.Add(null);
            }
            else if (br.ContainReadObject(o)) 
              obj.RestrictedParts.Add((clFacePart)br.GetReadObject(o));
            else
            {
              // Every branch adds exactly one entry, including a null when Create fails, so the
              // list length always equals the stored count.
              clFacePart Newclass = ClassCreator.Create(br.ReadString()) as clFacePart;
              if (Newclass != null)
              {
                br.AddToReadObject(o, Newclass);
                Newclass.DeserializeBinVersionSafe(br);
              }
              obj.RestrictedParts.Add(Newclass);
            }
          }
        }
      };
      // Same slot-by-slot reference decoding as RestrictedParts, with entries cast to clStat; the
      // MaxStats setter below differs only in its target list and its first key.
      ReadField[Utils.GetHash("MinStats", "List<clStat>")] = ReadField[Utils.GetHash(5513296172561673200L, 8503402085071805518L)] = delegate(GBufferReader br, clFacePart obj)
      { 
        int o = 0;
        int c = 0;
        c = br.ReadInt32();
        if (c == -1)
          obj.MinStats = null;
        else
        {
          obj.MinStats = new List<clStat>();
          for(int i=0; i<c; i++)
          {
            o = br.ReadInt32();
            if(o == -1)
              obj.MinStats.Add(null);
            else if(o == -2)
            {
              long sid = br.ReadInt64();
              if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                obj.MinStats.Add((clStat)ClassCreator.StaticObjects[sid]);
              else
                obj.MinStats.Add(null);
            }
            else if (br.ContainReadObject(o)) 
              obj.MinStats.Add((clStat)br.GetReadObject(o));
            else
            {
              clStat Newclass = ClassCreator.Create(br.ReadString()) as clStat;
              if (Newclass != null)
              {
                br.AddToReadObject(o, Newclass);
                Newclass.DeserializeBinVersionSafe(br);
              }
              obj.MinStats.Add(Newclass);
            }
          }
        }
      };
      ReadField[Utils.GetHash("MaxStats", "List<clStat>")] = ReadField[Utils.GetHash(1351970117089548128L, 8503402085071805518L)] = delegate(GBufferReader br, clFacePart obj)
      { 
        int o = 0;
        int c = 0;
        c = br.ReadInt32();
        if (c == -1)
          obj.MaxStats = null;
        else
        {
          obj.MaxStats = new List<clStat>();
          for(int i=0; i<c; i++)
          {
            o = br.ReadInt32();
            if(o == -1)
              obj.MaxStats.Add(null);
            else if(o == -2)
            {
              long sid = br.ReadInt64();
              if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                obj.MaxStats.Add((clStat)ClassCreator.StaticObjects[sid]);
              else
                obj.MaxStats.Add(null);
            }
            else if (br.ContainReadObject(o)) 
              obj.MaxStats.Add((clStat)br.GetReadObject(o));
            else
            {
              clStat Newclass = ClassCreator.Create(br.ReadString()) as clStat;
              if (Newclass != null)
              {
                br.AddToReadObject(o, Newclass);
                Newclass.DeserializeBinVersionSafe(br);
              }
              obj.MaxStats.Add(Newclass);
            }
          }
        }
      };
    }
    /// <summary>
    /// Signature of every ReadField entry: read one field's value from the reader's current
    /// position into the given object.
    /// </summary>
    private delegate void DReadclFacePartField(GBufferReader br, clFacePart obj);

    /// <summary>
    /// Returns the assigned identity hash rather than one computed from field values, so editing
    /// fields never changes it and the reference tables keep finding the object.
    /// </summary>
    public override int GetHashCode() { return HashID; }
    /// <summary>
    /// Assigns a value from ClassCreator.NewHash on first read when hashID is still 0, which covers
    /// parts built by the copy constructor; after that only the default constructor or this getter
    /// write hashID, so the value stays put.
    /// </summary>
    public int HashID
    {
      get
      {
        if (hashID == 0)
          Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
        return hashID;
      }
    }
    public clFacePart PrototypeObject = null;
    /// <summary>
    /// Each new instance draws a value from Uin.NewUIN as a field initializer, before any
    /// constructor body runs; Clear later sets it to 0 and the copy constructor draws another.
    /// </summary>
    public Int64 ID = Uin.NewUIN;
    public string Name = "";
    /// <summary>
    /// The lists start empty rather than null, but the binary readers set them to null when the
    /// stored count is -1, so code using them has to allow both.
    /// </summary>
    public List<stImage> Pictures = new List<stImage>();
    public clFaceGroup Group = null;
    public clFaceSubgroup Subgroup = null;
    public clGender Gender = null;
    public Int32 Possibility = 0;
    public Int32 FemalePossChange = 0;
    public List<clFacePart> RestrictedParts = new List<clFacePart>();
    public List<clStat> MinStats = new List<clStat>();
    public List<clStat> MaxStats = new List<clStat>();
 
    /// <summary>
    /// Assigns an identity hash up front, then raises OnObjectCreated, so handlers see an object
    /// whose field initializers have run but whose data fields are still at defaults.
    /// </summary>
    public clFacePart()
    {
      hashID = ClassCreator.NewHash;
      if (OnObjectCreated != null)
        OnObjectCreated(this);
    }
 
    public virtual void GetFieldList(List<Object> list, bool goInDeep = false)
    {
    }
 
    public virtual void GetAbilityFieldList(List<Object> list, bool goInDeep = false)
    {
    }
 
    ~clFacePart()
    {
    }
 
    /// <summary>
    /// Shallow copy: takes obj's ID and data fields and shares its list instances and referenced
    /// objects, so adding to this.Pictures afterwards also changes obj.Pictures.
    /// clFacePart_ObjectID, EditorObjectName and the identity hash are kept, and a null obj leaves
    /// this unchanged.
    /// </summary>
    public void CopyFrom(clFacePart obj)
    {
      if (obj == null)
        return;
      ID = obj.ID;
      Name = obj.Name;
      PreviewImage = obj.PreviewImage;
      Pictures = obj.Pictures;
      Group = obj.Group;
      Subgroup = obj.Subgroup;
      Gender = obj.Gender;
      Possibility = obj.Possibility;
      FemalePossChange = obj.FemalePossChange;
      RestrictedParts = obj.RestrictedParts;
      MinStats = obj.MinStats;
      MaxStats = obj.MaxStats;
    }
    /// <summary>
    /// Copy used by Clone: the new part gets a fresh ID, its own list containers and copies of
    /// non-static stats, while group, subgroup, gender and restricted parts stay shared with obj.
    /// It does not chain to the default constructor, so OnObjectCreated is not raised and the hash
    /// is assigned on first HashID read. A null obj leaves the initializer defaults: a fresh ID,
    /// empty lists and an empty name.
    /// </summary>
    public clFacePart(clFacePart obj)
    {
      if (obj == null)
        return;
      ID = Uin.NewUIN;
      Name = obj.Name;
      PreviewImage = obj.PreviewImage;
      // A null source list stays null in the copy; otherwise a new list receives obj's entries in
      // order, so later additions or removals on either list do not affect the other.
      if (obj.Pictures != null)
      {
        Pictures = new List<stImage>();
        for (int i = 0; i < obj.Pictures.Count; i++)
      {
        Pictures.Add(obj.Pictures[i]);
      }
      }
      else
        Pictures = null;
      // Both branches keep the same reference, so Group, Subgroup and Gender are shared with obj
      // whether or not they are registered static objects.
      if (obj.Group != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.Group.Static_ObjectID))
        {
          Group = obj.Group;
        }
        else
        {
          Group = obj.Group;
        }
      }
      else
        Group = null;
      if (obj.Subgroup != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.Subgroup.Static_ObjectID))
        {
          Subgroup = obj.Subgroup;
        }
        else
        {
          Subgroup = obj.Subgroup;
        }
      }
      else
        Subgroup = null;
      if (obj.Gender != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.Gender.Static_ObjectID))
        {
          Gender = obj.Gender;
        }
        else
        {
          Gender = obj.Gender;
        }
      }
      else
        Gender = null;
      Possibility = obj.Possibility;
      FemalePossChange = obj.FemalePossChange;
      // Entries are shared with obj in both branches and null entries stay null at the same index,
      // so the result is a new container over the same parts.
      if (obj.RestrictedParts != null)
      {
        RestrictedParts = new List<clFacePart>();
        for (int i = 0; i < obj.RestrictedParts.Count; i++)
      {
        if (obj.RestrictedParts[i] != null)
        {
          if (ClassCreator.StaticObjects.ContainsKey(obj.RestrictedParts[i].Static_ObjectID))
          {
            RestrictedParts.Add(obj.RestrictedParts[i]);
          }
          else
          {
            RestrictedParts.Add(obj.RestrictedParts[i]);
          }
        }
        else
          RestrictedParts.Add(null);
      }
      }
      else
        RestrictedParts = null;
      // Unlike the other reference lists, non-static stats are duplicated through the clStat copy
      // constructor, so editing such a stat in the clone leaves obj's stat alone; registered
      // static stats remain shared.
      if (obj.MinStats != null)
      {
        MinStats = new List<clStat>();
        for (int i = 0; i < obj.MinStats.Count; i++)
      {
        if (obj.MinStats[i] != null)
        {
          if (ClassCreator.StaticObjects.ContainsKey(obj.MinStats[i].Static_ObjectID))
          {
            MinStats.Add(obj.MinStats[i]);
          }
          else
          {
            MinStats.Add(new clStat(obj.MinStats[i]));
          }
        }
        else
          MinStats.Add(null);
      }
      }
      else
        MinStats = null;
      // Handled like MinStats: static stats shared, others copied, nulls kept at their index.
      if (obj.MaxStats != null)
      {
        MaxStats = new List<clStat>();
        for (int i = 0; i < obj.MaxStats.Count; i++)
      {
        if (obj.MaxStats[i] != null)
        {
          if (ClassCreator.StaticObjects.ContainsKey(obj.MaxStats[i].Static_ObjectID))
          {
            MaxStats.Add(obj.MaxStats[i]);
          }
          else
          {
            MaxStats.Add(new clStat(obj.MaxStats[i]));
          }
        }
        else
          MaxStats.Add(null);
      }
      }
      else
        MaxStats = null;
    }
    /// <summary>
    /// Resets data in place: ID becomes 0 rather than a new UIN, references become null, and
    /// existing lists are emptied but kept, while null lists stay null. The identity hash and
    /// static ID are untouched, so tables keyed on the hash still find this object.
    /// </summary>
    public void Clear()
    {
      ID = 0;
      Name = "";
      PreviewImage.Clear();
      if (Pictures != null)
      {
        Pictures.Clear();
      }
      Group = null;
      Subgroup = null;
      Gender = null;
      Possibility = 0;
      FemalePossChange = 0;
      if (RestrictedParts != null)
      {
        RestrictedParts.Clear();
      }
      if (MinStats != null)
      {
        MinStats.Clear();
      }
      if (MaxStats != null)
      {
        MaxStats.Clear();
      }
    }
 
    /// <summary>
    /// Returns a new part through the copy constructor, so it follows that constructor's sharing
    /// rules and has a fresh ID.
    /// </summary>
    public clFacePart Clone()
    {
      return new clFacePart(this);
    }

    /// <summary>
    /// Writes the plain binary form, class name first, to fileName, replacing any existing file.
    /// </summary>
    public void SerializeToBinFile(String fileName)
    {
      File.WriteAllBytes(fileName, SerializeBin());
    }
 
    /// <summary>
    /// Same bytes as SerializeToBinFile passed through Utils.CompressData;
    /// DeserializeFromBinFileZip reads them back.
    /// </summary>
    public void SerializeToBinFileZip(String fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }
 
    /// <summary>
    /// Each call uses its own GBufferWriter, so the record of already-written objects is scoped to
    /// this one call.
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
    /// Compresses the whole buffer only after the full graph has been written; DeserializeBinZip is
    /// its counterpart.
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
    /// Plain layout: class name, then the fields in a fixed order with no keys, so the reader has
    /// to consume them in exactly this order, and changing the set or order of fields here changes
    /// the format. DeserializeBin(GBufferReader) mirrors it field by field, starting after the
    /// class name.
    /// </summary>
    public void SerializeBin(GBufferWriter bw)
    {
      // The class name comes first so that a reader meeting this part as a nested reference can
      // pass it to ClassCreator.Create; top-level readers skip it.
      bw.Write("clFacePart");
      bw.Write(ID);
      bw.Write(Name);
      PreviewImage.SerializeBin(bw);
      // -1 marks a null list, distinct from a count of 0 for an empty one.
      if (Pictures == null)
        bw.Write(-1);
      else
      {
        bw.Write(Pictures.Count);
        for (int i = 0; i < Pictures.Count; i++)
        {
          Pictures[i].SerializeBin(bw);
        }
      }
      // Reference encoding used by every object field: -1 for null, -2 plus the static ID for
      // registered objects, otherwise the hash. Example: a non-static group with HashID 57 is
      // written as 57 followed by its full body the first time; a second part pointing at the same
      // group in this stream writes only 57.
      if (Group == null)
        bw.Write(-1);
      else if (Group.Static_ObjectID != 0)
      {
        bw.Write(-2);
        bw.Write(Group.Static_ObjectID);
      }
      else
      {
        int objHash = Group.HashID;
        bw.Write(objHash);
        // The hash is recorded before the nested object is written, so if its graph leads back to
        // an object already in progress, the recursion writes only that hash and stops.
        if (!bw.ContainSavedObject(objHash))
        {
          bw.AddToSaveObject(objHash);
          Group.SerializeBin(bw);
        }
      }
      if (Subgroup == null)
        bw.Write(-1);
      else if (Subgroup.Static_ObjectID != 0)
      {
        bw.Write(-2);
        bw.Write(Subgroup.Static_ObjectID);
      }
      else
      {
        int objHash = Subgroup.HashID;
        bw.Write(objHash);
        if (!bw.ContainSavedObject(objHash))
        {
          bw.AddToSaveObject(objHash);
          Subgroup.SerializeBin(bw);
        }
      }
      if (Gender == null)
        bw.Write(-1);
      else if (Gender.Static_ObjectID != 0)
      {
        bw.Write(-2);
        bw.Write(Gender.Static_ObjectID);
      }
      else
      {
        int objHash = Gender.HashID;
        bw.Write(objHash);
        if (!bw.ContainSavedObject(objHash))
        {
          bw.AddToSaveObject(objHash);
          Gender.SerializeBin(bw);
        }
      }
      // Written raw with no marker, fixing their place in the stream between Gender and
      // RestrictedParts.
      bw.Write(Possibility);
      bw.Write(FemalePossChange);
      // Each entry uses the same null, static and hash encoding as the single references, so one
      // list may mix nulls, static entries and inline objects.
      if (RestrictedParts == null)
        bw.Write(-1);
      else
      {
        bw.Write(RestrictedParts.Count);
        for (int i = 0; i < RestrictedParts.Count; i++)
        {
      if (RestrictedParts[i] == null)
        bw.Write(-1);
      else if (RestrictedParts[i].Static_ObjectID != 0)
      {
        bw.Write(-2);
        bw.Write(RestrictedParts[i].Static_ObjectID);
      }
      else
      {
        int objHash = RestrictedParts[i].HashID;
        bw.Write(objHash);
        if (!bw.ContainSavedObject(objHash))
        {
          bw.AddToSaveObject(objHash);
          RestrictedParts[i].SerializeBin(bw);
        }
      }
        }
      }
      // MinStats and MaxStats follow RestrictedParts in that order; a stat referenced from both
      // lists is written in full only once, at its first appearance, because the saved-object
      // record spans the whole stream.
      if (MinStats == null)
        bw.Write(-1);
      else
      {
        bw.Write(MinStats.Count);
        for (int i = 0; i < MinStats.Count; i++)
        {
      if (MinStats[i] == null)
        bw.Write(-1);
      else if (MinStats[i].Static_ObjectID != 0)
      {
        bw.Write(-2);
        bw.Write(MinStats[i].Static_ObjectID);
      }
      else
      {
        int objHash = MinStats[i].HashID;
        bw.Write(objHash);
        if (!bw.ContainSavedObject(objHash))
        {
          bw.AddToSaveObject(objHash);
          MinStats[i].SerializeBin(bw);
        }
      }
        }
      }
      if (MaxStats == null)
        bw.Write(-1);
      else
      {
        bw.Write(MaxStats.Count);
        for (int i = 0; i < MaxStats.Count; i++)
        {
      if (MaxStats[i] == null)
        bw.Write(-1);
      else if (MaxStats[i].Static_ObjectID != 0)
      {
        bw.Write(-2);
        bw.Write(MaxStats[i].Static_ObjectID);
      }
      else
      {
        int objHash = MaxStats[i].HashID;
        bw.Write(objHash);
        if (!bw.ContainSavedObject(objHash))
        {
          bw.AddToSaveObject(objHash);
          MaxStats[i].SerializeBin(bw);
        }
      }
        }
      }
    }

    /// <summary>
    /// Writes the version-safe layout to fileName; because each field carries keys and an end
    /// offset, a reader can skip fields it no longer knows.
    /// </summary>
    public void SerializeToBinFileVersionSafe(String fileName)
    {
      File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }
 
    public void SerializeToBinFileVersionSafeZip(String fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }
 
    /// <summary>
    /// Version-safe bytes in memory, class name first; DeserializeBinVersionSafe(byte[]) and
    /// DeserializeObjectVersionSafe read them.
    /// </summary>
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
    /// <summary>
    /// Version-safe layout: class name, field count, then one record per field holding the first
    /// key, the second key, an end offset and the value. Reference fields nest through
    /// SerializeBinVersionSafe, so the whole graph uses this layout.
    /// </summary>
    public void SerializeBinVersionSafe(GBufferWriter bw)
    {
      bw.Write("clFacePart");
      // The count the reader loops on; it equals the twelve records written below and has to
      // change together with them.
      bw.Write(12);
      // Each record writes a placeholder at posadd, writes the value, then seeks back to store the
      // end position there and returns to it. Example: if the placeholder sits at 40 and the value
      // ends at 52, 52 is written at 40, and a reader that cannot map the keys jumps straight to
      // 52.
      bw.Write(Utils.GetHash(7386793612698991512L, 8L)); bw.Write(Utils.GetHash("ID", "long")); int posadd = bw.Position; bw.Write(posadd); bw.Write(ID); int OldPos = bw.Position; bw.Position = posadd; bw.Write(OldPos); bw.Position = OldPos;
      bw.Write(Utils.GetHash(5729468949885841673L, 4L)); bw.Write(Utils.GetHash("Name", "string")); posadd = bw.Position; bw.Write(posadd); bw.Write(Name); OldPos = bw.Position; bw.Position = posadd; bw.Write(OldPos); bw.Position = OldPos;
      bw.Write(Utils.GetHash(6954450626135936104L, 1604174268362115508L)); bw.Write(Utils.GetHash("PreviewImage", "stImage")); posadd = bw.Position; bw.Write(posadd); PreviewImage.SerializeBinVersionSafe(bw); OldPos = bw.Position; bw.Position = posadd; bw.Write(OldPos); bw.Position = OldPos;
      // The Pictures record wraps the count and every image, so a reader that does not know this
      // field skips the whole list in one jump.
      bw.Write(Utils.GetHash(5351169158619949880L, 1604174268362115508L)); bw.Write(Utils.GetHash("Pictures", "List<stImage>")); posadd = bw.Position; bw.Write(posadd); if (Pictures == null)
        bw.Write(-1);
      else
      {
        bw.Write(Pictures.Count);
        for (int i = 0; i < Pictures.Count; i++)
        {
          Pictures[i].SerializeBinVersionSafe(bw);
        }
      }
      OldPos = bw.Position; bw.Position = posadd; bw.Write(OldPos); bw.Position = OldPos;
      // A reference's full nested body, written only on first sight, lies inside this record, and
      // the patched end offset covers it, so skipping the record also skips the nested object.
      bw.Write(Utils.GetHash(8107369553171868402L, 3855971504962005847L)); bw.Write(Utils.GetHash("Group", "clFaceGroup")); posadd = bw.Position; bw.Write(posadd); if (Group == null)
        bw.Write(-1);
      else if (Group.Static_ObjectID != 0)
      {
        bw.Write(-2);
        bw.Write(Group.Static_ObjectID);
      }
      else
      {
        int objHash = Group.HashID;
        bw.Write(objHash);
        if (!bw.ContainSavedObject(objHash))
        {
          bw.AddToSaveObject(objHash);
          Group.SerializeBinVersionSafe(bw);
        }
      }
      OldPos = bw.Position; bw.Position = posadd; bw.Write(OldPos); bw.Position = OldPos;
      bw.Write(Utils.GetHash(7530933181913380160L, 2252714418105572405L)); bw.Write(Utils.GetHash("Subgroup", "clFaceSubgroup")); posadd = bw.Position; bw.Write(posadd); if (Subgroup == null)
        bw.Write(-1);
      else if (Subgroup.Static_ObjectID != 0)
      {
        bw.Write(-2);
        bw.Write(Subgroup.Static_ObjectID);
      }
      else
      {
        int objHash = Subgroup.HashID;
        bw.Write(objHash);
        if (!bw.ContainSavedObject(objHash))
        {
          bw.AddToSaveObject(objHash);
          Subgroup.SerializeBinVersionSafe(bw);
        }
      }
      OldPos = bw.Position; bw.Position = posadd; bw.Write(OldPos); bw.Position = OldPos;
      bw.Write(Utils.GetHash(397206991486149908L, 8179155949651958877L)); bw.Write(Utils.GetHash("Gender", "clGender")); posadd = bw.Position; bw.Write(posadd); if (Gender == null)
        bw.Write(-1);
      else if (Gender.Static_ObjectID != 0)
      {
        bw.Write(-2);
        bw.Write(Gender.Static_ObjectID);
      }
      else
      {
        int objHash = Gender.HashID;
        bw.Write(objHash);
        if (!bw.ContainSavedObject(objHash))
        {
          bw.AddToSaveObject(objHash);
          Gender.SerializeBinVersionSafe(bw);
        }
      }
      OldPos = bw.Position; bw.Position = posadd; bw.Write(OldPos); bw.Position = OldPos;
      // Scalar records hold only the raw int between the end offset and the end.
      bw.Write(Utils.GetHash(1856373271771976706L, 1L)); bw.Write(Utils.GetHash("Possibility", "int")); posadd = bw.Position; bw.Write(posadd); bw.Write(Possibility); OldPos = bw.Position; bw.Position = posadd; bw.Write(OldPos); bw.Position = OldPos;
      bw.Write(Utils.GetHash(8197441548883428720L, 1L)); bw.Write(Utils.GetHash("FemalePossChange", "int")); posadd = bw.Position; bw.Write(posadd); bw.Write(FemalePossChange); OldPos = bw.Position; bw.Position = posadd; bw.Write(OldPos); bw.Position = OldPos;
      // List records use the same -1 and per-entry reference markers as the plain form, but nested
      // objects are written version-safe.
      bw.Write(Utils.GetHash(559336579908503376L, 7638995191707756206L)); bw.Write(Utils.GetHash("RestrictedParts", "List<clFacePart>")); posadd = bw.Position; bw.Write(posadd); if (RestrictedParts == null)
        bw.Write(-1);
      else
      {
        bw.Write(RestrictedParts.Count);
        for (int i = 0; i < RestrictedParts.Count; i++)
        {
          if (RestrictedParts[i] == null)
            bw.Write(-1);
          else if (RestrictedParts[i].Static_ObjectID != 0)
          {
            bw.Write(-2);
            bw.Write(RestrictedParts[i].Static_ObjectID);
          }
          else
          {
            int objHash = RestrictedParts[i].HashID;
            bw.Write(objHash);
            if (!bw.ContainSavedObject(objHash))
            {
              bw.AddToSaveObject(objHash);
              RestrictedParts[i].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      OldPos = bw.Position; bw.Position = posadd; bw.Write(OldPos); bw.Position = OldPos;
      bw.Write(Utils.GetHash(5513296172561673200L, 8503402085071805518L)); bw.Write(Utils.GetHash("MinStats", "List<clStat>")); posadd = bw.Position; bw.Write(posadd); if (MinStats == null)
        bw.Write(-1);
      else
      {
        bw.Write(MinStats.Count);
        for (int i = 0; i < MinStats.Count; i++)
        {
          if (MinStats[i] == null)
            bw.Write(-1);
          else if (MinStats[i].Static_ObjectID != 0)
          {
            bw.Write(-2);
            bw.Write(MinStats[i].Static_ObjectID);
          }
          else
          {
            int objHash = MinStats[i].HashID;
            bw.Write(objHash);
            if (!bw.ContainSavedObject(objHash))
            {
              bw.AddToSaveObject(objHash);
              MinStats[i].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      OldPos = bw.Position; bw.Position = posadd; bw.Write(OldPos); bw.Position = OldPos;
      bw.Write(Utils.GetHash(1351970117089548128L, 8503402085071805518L)); bw.Write(Utils.GetHash("MaxStats", "List<clStat>")); posadd = bw.Position; bw.Write(posadd); if (MaxStats == null)
        bw.Write(-1);
      else
      {
        bw.Write(MaxStats.Count);
        for (int i = 0; i < MaxStats.Count; i++)
        {
          if (MaxStats[i] == null)
            bw.Write(-1);
          else if (MaxStats[i].Static_ObjectID != 0)
          {
            bw.Write(-2);
            bw.Write(MaxStats[i].Static_ObjectID);
          }
          else
          {
            int objHash = MaxStats[i].HashID;
            bw.Write(objHash);
            if (!bw.ContainSavedObject(objHash))
            {
              bw.AddToSaveObject(objHash);
              MaxStats[i].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      // The last record is patched like the others; nothing else is written for this part, so a
      // parent's record ends right here.
      OldPos = bw.Position; bw.Position = posadd; bw.Write(OldPos); bw.Position = OldPos;
    }
    /// <summary>
    /// Does nothing when the file is missing; otherwise reads the plain form, class name first.
    /// </summary>
    public void DeserializeFromBinFile(String fileName)
    {
      if (File.Exists(fileName))
      {
        DeserializeBin(File.ReadAllBytes(fileName));
      }
    }
    public void DeserializeFromBinFileZip(String fileName)
    {
      if (File.Exists(fileName))
      {
        DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }
    /// <summary>
    /// Entry point for top-level plain data: skips the class name the writer put first and reads
    /// the fields into this object.
    /// </summary>
    public void DeserializeBin(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }
 
    public void DeserializeBinZip(byte[] data)
    {
      var Newdata = Utils.DecompressData(data);
      using (GBufferReader br = new GBufferReader(Newdata))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }
    /// <summary>
    /// Reads fields in the exact order SerializeBin writes them, starting at ID, so the class name
    /// must already have been consumed. Reference slots use the -1, -2 and hash markers, and the
    /// reader's object table maps hashes to instances across the whole stream.
    /// </summary>
    public void DeserializeBin(GBufferReader br)
    {
      int o = 0;
      int c = 0;
      ID = br.ReadInt64();
      Name = br.ReadString();
      PreviewImage = stImage.DeserializeObject(br);
      c = br.ReadInt32();
      if (c == -1)
        Pictures = null;
      else
      {
        Pictures = new List<stImage>();
        for(int i=0; i<c; i++)
        {
          Pictures.Add(stImage.DeserializeObject(br));
        }
      }
      // Same reference decoding as the version-safe setters, except that nested objects continue
      // with DeserializeBin.
      o = br.ReadInt32();
      if(o == -1)
        Group = null;
      else if(o == -2)
      {
        long sid = br.ReadInt64();
        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
          Group = (clFaceGroup)ClassCreator.StaticObjects[sid];
        else
          Group = null;
      }
      else if (br.ContainReadObject(o)) 
        Group = (clFaceGroup)br.GetReadObject(o);
      else
      {
        Group = ClassCreator.Create(br.ReadString()) as clFaceGroup;
        if (Group != null)
        {
          br.AddToReadObject(o, Group);
          Group.DeserializeBin(br);
        }
      }
      o = br.ReadInt32();
      if(o == -1)
        Subgroup = null;
      else if(o == -2)
      {
        long sid = br.ReadInt64();
        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
          Subgroup = (clFaceSubgroup)ClassCreator.StaticObjects[sid];
        else
          Subgroup = null;
      }
      else if (br.ContainReadObject(o)) 
        Subgroup = (clFaceSubgroup)br.GetReadObject(o);
      else
      {
        Subgroup = ClassCreator.Create(br.ReadString()) as clFaceSubgroup;
        if (Subgroup != null)
        {
          br.AddToReadObject(o, Subgroup);
          Subgroup.DeserializeBin(br);
        }
      }
      o = br.ReadInt32();
      if(o == -1)
        Gender = null;
      else if(o == -2)
      {
        long sid = br.ReadInt64();
        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
          Gender = (clGender)ClassCreator.StaticObjects[sid];
        else
          Gender = null;
      }
      else if (br.ContainReadObject(o)) 
        Gender = (clGender)br.GetReadObject(o);
      else
      {
        Gender = ClassCreator.Create(br.ReadString()) as clGender;
        if (Gender != null)
        {
          br.AddToReadObject(o, Gender);
          Gender.DeserializeBin(br);
        }
      }
      // Raw ints read in the writer's order between Gender and RestrictedParts.
      Possibility = br.ReadInt32();
      FemalePossChange = br.ReadInt32();
      c = br.ReadInt32();
      if (c == -1)
        RestrictedParts = null;
      else
      {
        RestrictedParts = new List<clFacePart>();
        for(int i=0; i<c; i++)
        {
          o = br.ReadInt32();
          if(o == -1)
            RestrictedParts.Add(null);
          else if(o == -2)
          {
            long sid = br.ReadInt64();
            if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
              RestrictedParts.Add((clFacePart)ClassCreator.StaticObjects[sid]);
            else
              RestrictedParts.Add(null);
          }
          else if (br.ContainReadObject(o)) 
            RestrictedParts.Add((clFacePart)br.GetReadObject(o));
          else
          {
            clFacePart Newclass = ClassCreator.Create(br.ReadString()) as clFacePart;
            if (Newclass != null)
            {
              br.AddToReadObject(o, Newclass);
              Newclass.DeserializeBin(br);
            }
            RestrictedParts.Add(Newclass);
          }
        }
      }
      // MinStats then MaxStats, each a count followed by per-entry references; a stat already read
      // from either list in this stream is reused by hash.
      c = br.ReadInt32();
      if (c == -1)
        MinStats = null;
      else
      {
        MinStats = new List<clStat>();
        for(int i=0; i<c; i++)
        {
          o = br.ReadInt32();
          if(o == -1)
            MinStats.Add(null);
          else if(o == -2)
          {
            long sid = br.ReadInt64();
            if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
              MinStats.Add((clStat)ClassCreator.StaticObjects[sid]);
            else
              MinStats.Add(null);
          }
          else if (br.ContainReadObject(o)) 
            MinStats.Add((clStat)br.GetReadObject(o));
          else
          {
            clStat Newclass = ClassCreator.Create(br.ReadString()) as clStat;
            if (Newclass != null)
            {
              br.AddToReadObject(o, Newclass);
              Newclass.DeserializeBin(br);
            }
            MinStats.Add(Newclass);
          }
        }
      }
      c = br.ReadInt32();
      if (c == -1)
        MaxStats = null;
      else
      {
        MaxStats = new List<clStat>();
        for(int i=0; i<c; i++)
        {
          o = br.ReadInt32();
          if(o == -1)
            MaxStats.Add(null);
          else if(o == -2)
          {
            long sid = br.ReadInt64();
            if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
              MaxStats.Add((clStat)ClassCreator.StaticObjects[sid]);
            else
              MaxStats.Add(null);
          }
          else if (br.ContainReadObject(o)) 
            MaxStats.Add((clStat)br.GetReadObject(o));
          else
          {
            clStat Newclass = ClassCreator.Create(br.ReadString()) as clStat;
            if (Newclass != null)
            {
              br.AddToReadObject(o, Newclass);
              Newclass.DeserializeBin(br);
            }
            MaxStats.Add(Newclass);
          }
        }
      }
    }
    /// <summary>
    /// Skips the class name, then reads the plain binary layout starting at ID.
    /// </summary>
    public static clFacePart DeserializeObject(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data))
      {
        br.ReadString();
        return DeserializeObject(br);
      }
    }
 
    /// <summary>
    /// Builds a part through the default constructor, so OnObjectCreated fires before any field is
    /// read, then fills it from the reader's current position.
    /// </summary>
    public static clFacePart DeserializeObject(GBufferReader br)
    {
      var res = new clFacePart();
      res.DeserializeBin(br);
      return res;
    }
    /// <summary>
    /// Reads the field count and then one record per field. Any exception stops the loop, is
    /// recorded through Error.AddError and makes the result false, while fields read before it stay
    /// set on this object.
    /// </summary>
    public bool DeserializeBinVersionSafe(GBufferReader br)
    {
      var res = true;
      try
      {
        int fieldCount = br.ReadInt32();
        for (int i = 0; i < fieldCount; i++)
        {
          DeserializeFieldVersionSafe(br);
        }
      }
      catch (Exception e)
      {
        res = false;
        Error.AddError(e.Message);
      }
      return res;
    }
    
    /// <summary>
    /// Reads one record header and dispatches it. A known key hands the reader to its setter, which
    /// leaves the position after the value; a pair of keys not in ReadField is logged and skipped
    /// by jumping to the end offset.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
      string fHashtype = br.ReadString();
      string fNametype = br.ReadString();
      // Position of the first byte after this field's value, patched in by the writer.
      int fPos = br.ReadInt32();
      if (ReadField.ContainsKey(fHashtype))
      {
        ReadField[fHashtype](br, this);
      }
      else
      {
        Error.AddError("DeserializeBinVersionSafe: HashID " + "clFacePart" + "." + fNametype + " not found. Try load by hashName...");
        // Second chance: tries the key built from the field and type names.
        if (ReadField.ContainsKey(fNametype))
        {
          ReadField[fNametype](br, this);
        }
        else
        {
          Error.AddError("DeserializeBinVersionSafe: HashName " + "clFacePart" + "." + fNametype + " not found. Goto next field.");
          // Jumping to fPos discards the unknown value without having to know its format.
          br.Position = fPos;
        }
      }
    }

    /// <summary>
    /// Missing files are ignored; existing ones are decompressed and read in the version-safe
    /// layout.
    /// </summary>
    public void DeserializeFromBinFileVersionSafeZip(String fileName)
    {
      if (File.Exists(fileName))
      {
        DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }
 
    public void DeserializeFromBinFileVersionSafe(String fileName)
    {
      if (File.Exists(fileName))
      {
        DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
      }
    }
    /// <summary>
    /// Skips the class name and reads the version-safe body into this object; the result of the
    /// inner call is dropped, so failures surface only through Error.AddError.
    /// </summary>
    public void DeserializeBinVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
 
    public void DeserializeBinVersionSafeZip(byte[] data)
    {
      var Newdata = Utils.DecompressData(data);
      using (GBufferReader br = new GBufferReader(Newdata))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
    public static clFacePart DeserializeObjectVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data))
      {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
      }
    }
 
    /// <summary>
    /// Like DeserializeObject, but returns the part even when reading fails, holding whichever
    /// fields were read.
    /// </summary>
    public static clFacePart DeserializeObjectVersionSafe(GBufferReader br)
    {
      var res = new clFacePart();
      res.DeserializeBinVersionSafe(br);
      return res;
    }

    /// <summary>
    /// Adds to pc's maximum one unit per item that Save writes for this object, so progress can run
    /// to completion: MaxValue rises once for the opening item and once for the closing item, and
    /// each non-default scalar, list header, count item and list end adds one. Shared objects are
    /// counted in full once, tracked by hash in pc.ObjSet.
    /// </summary>
    public void CalcMaxSize(ProgressCalc pc)
    {
      pc.MaxValue++;
      // Scalars count only when non-default, because Save leaves out zero and empty values.
      if (ID != 0)
        pc.IncMax(1);
      if (Name != "")
        pc.IncMax(1);
      PreviewImage.CalcMaxSize(pc);
      // Two units for the list header and count item, the images' own counts, and one for the
      // closing item.
      if (Pictures != null)
      {
        pc.IncMax(1); pc.IncMax(1);
        for (int i = 0; i < Pictures.Count; i++)
        {
          Pictures[i].CalcMaxSize(pc);
        }
        pc.IncMax(1);
      }
      // A static group counts as one reference item, a non-static group met for the first time is
      // recorded in ObjSet and counted in full, and a repeat counts one hash item. Example:
      // RestrictedParts holding the same non-static part twice adds that part's full count once
      // and 1 for the second slot.
      if (Group != null)
      {
        if (Group.clFaceGroup_ObjectID != 0 )
        {
          pc.IncMax(1);
        }
        else
        {
          if (!pc.ObjSet.Contains(Group.GetHashCode()))
          {
            pc.ObjSet.Add(Group.GetHashCode());
            Group.CalcMaxSize(pc);
          }
          else
            pc.IncMax(1);
        }
      }
      if (Subgroup != null)
      {
        if (Subgroup.clFaceSubgroup_ObjectID != 0 )
        {
          pc.IncMax(1);
        }
        else
        {
          if (!pc.ObjSet.Contains(Subgroup.GetHashCode()))
          {
            pc.ObjSet.Add(Subgroup.GetHashCode());
            Subgroup.CalcMaxSize(pc);
          }
          else
            pc.IncMax(1);
        }
      }
      if (Gender != null)
      {
        if (Gender.clGender_ObjectID != 0 )
        {
          pc.IncMax(1);
        }
        else
        {
          if (!pc.ObjSet.Contains(Gender.GetHashCode()))
          {
            pc.ObjSet.Add(Gender.GetHashCode());
            Gender.CalcMaxSize(pc);
          }
          else
            pc.IncMax(1);
        }
      }
      if (Possibility != 0)
        pc.IncMax(1);
      if (FemalePossChange != 0)
        pc.IncMax(1);
      if (RestrictedParts != null)
      {
        pc.IncMax(1); pc.IncMax(1);
        for (int i = 0; i < RestrictedParts.Count; i++)
        {
      // A null entry counts 1, matching the null item Save writes for it.
      if (RestrictedParts[i] != null)
      {
        if (RestrictedParts[i].clFacePart_ObjectID != 0 )
        {
          pc.IncMax(1);
        }
        else
        {
          if (!pc.ObjSet.Contains(RestrictedParts[i].GetHashCode()))
          {
            pc.ObjSet.Add(RestrictedParts[i].GetHashCode());
            RestrictedParts[i].CalcMaxSize(pc);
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
      if (MinStats != null)
      {
        pc.IncMax(1); pc.IncMax(1);
        for (int i = 0; i < MinStats.Count; i++)
        {
      if (MinStats[i] != null)
      {
        if (MinStats[i].clStat_ObjectID != 0 )
        {
          pc.IncMax(1);
        }
        else
        {
          if (!pc.ObjSet.Contains(MinStats[i].GetHashCode()))
          {
            pc.ObjSet.Add(MinStats[i].GetHashCode());
            MinStats[i].CalcMaxSize(pc);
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
      if (MaxStats != null)
      {
        pc.IncMax(1); pc.IncMax(1);
        for (int i = 0; i < MaxStats.Count; i++)
        {
      if (MaxStats[i] != null)
      {
        if (MaxStats[i].clStat_ObjectID != 0 )
        {
          pc.IncMax(1);
        }
        else
        {
          if (!pc.ObjSet.Contains(MaxStats[i].GetHashCode()))
          {
            pc.ObjSet.Add(MaxStats[i].GetHashCode());
            MaxStats[i].CalcMaxSize(pc);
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
      // Unit for the closing item of this object.
      pc.MaxValue++;
    }
    /// <summary>
    /// Counts progress first when prg is given, then builds the whole item stream in memory and
    /// writes fileName only at the end, so an exception while saving leaves any existing file as it
    /// was.
    /// </summary>
    public void Save(String fileName, ProgressCalc prg = null)
    {
      if(prg != null)
        CalcMaxSize(prg);
      byte[] Newdata = null;
      using (FileStringSaver fs = new FileStringSaver(prg))
      {
        // The top-level call passes the class ID string as the field ID and the unsigned form of
        // the identity hash, the same form nested references use and Load parses with
        // uint.TryParse. Example: a GetHashCode of -5 is written as 4294967291.
        Save(fs, "clFacePart", "6A0329A75AA866AE", ((uint)GetHashCode()).ToString());
        Newdata = fs.ToArray();
      }
      File.WriteAllBytes(fileName, Newdata);
    }
 
    /// <summary>
    /// Same items as Save, but fileName goes to FileStringSaver and no bytes are written by this
    /// method itself.
    /// </summary>
    public void SaveStr(String fileName, ProgressCalc prg = null)
    {
      if(prg != null)
        CalcMaxSize(prg);
      using (FileStringSaver fs = new FileStringSaver(fileName, prg))
      {
        Save(fs, "clFacePart", "6A0329A75AA866AE", ((uint)GetHashCode()).ToString());
      }
    }
    /// <summary>
    /// Writes an opening item, one item per stored field and a closing item whose FieldID is objID.
    /// objName labels the item, objID is the field ID a parent uses for this field, and objHash
    /// lets later references to the same object be written as just a hash.
    /// </summary>
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      // Only a non-empty objID carries the type details Load checks on a field; list entries pass
      // an empty objID and get only the name, key and hash.
      if (objID != "")
        fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "6A0329A75AA866AE", FieldID = objID, KeyValue = key, Hash = objHash});
      else
        fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});
      // Zero and empty values are left out, so Load keeps whatever the target already holds.
      // Example: a saved ID of 0 loaded into a newly constructed part leaves its fresh UIN from
      // the initializer, not 0.
      if (ID != 0)
        fs.Write(new FSItem('P'){Name = "ID", FieldType = "Long", FieldID = "668329A7620C3B98", Value = ID.ToString()});
      if (!String.IsNullOrEmpty(Name))
        fs.Write(new FSItem('P'){Name = "Name", FieldType = "String", FieldID = "4F8329A765937109", Value = Name.ToString()});
      
      // The preview image is saved unconditionally, nested under its own field ID.
      PreviewImage.Save(fs, "PreviewImage", "60832BFF8AD34C68", ((uint)PreviewImage.GetHashCode()).ToString());
      if (Pictures != null)
      {
        fs.Write(new FSItem('O'){Name = "Pictures", FieldID = "4A432BFF80916B38", ListType = "List", FieldType = "Class", ClassID = "16432BFF6F8BC9B4", Hash = ((uint)Pictures.GetHashCode()).ToString()});
        fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value = Pictures.Count.ToString()});
        for (int i = 0; i < Pictures.Count; i++)
        {
          stImage obj = Pictures[i];
          obj.Save(fs, "Pictures[" + i + "]", "", ((uint)Pictures[i].GetHashCode()).ToString());
        }
        fs.Write(new FSItem('E'){Name = "Pictures", FieldID = "4A432BFF80916B38"});
      }
      
      // Three outcomes for a reference: a static group becomes one item with its StaticID, a
      // non-static group met for the first time is saved in full under this field ID, and a repeat
      // becomes one item with the hash Load uses to find the earlier instance.
      if (Group != null)
      {
        if (Group.clFaceGroup_ObjectID != 0 )
        {
          fs.Write(new FSItem('P'){Name = "Group", ClassID = "358329A76949EB57", FieldType = "Class", FieldID = "708329A767A06AF2", StaticID = Group.clFaceGroup_ObjectID.ToString()});
        }
        else
        {
          // ObjSet belongs to the saver and is shared with every nested Save on it, so an object
          // reached by two paths is written in full only where it is met first.
          if (!fs.ObjSet.Contains(Group.GetHashCode()))
          {
            fs.ObjSet.Add(Group.GetHashCode());
            Group.Save(fs, "Group", "708329A767A06AF2", ((uint)Group.GetHashCode()).ToString());
          }
          else
          fs.Write(new FSItem('P'){Name = "Group", Hash = ((uint)Group.GetHashCode()).ToString(), ClassID = "358329A76949EB57", FieldType = "Class", FieldID = "708329A767A06AF2" });
        }
      }
      
      if (Subgroup != null)
      {
        if (Subgroup.clFaceSubgroup_ObjectID != 0 )
        {
          fs.Write(new FSItem('P'){Name = "Subgroup", ClassID = "1F433FD3EF955C35", FieldType = "Class", FieldID = "68833FD40F263540", StaticID = Subgroup.clFaceSubgroup_ObjectID.ToString()});
        }
        else
        {
          if (!fs.ObjSet.Contains(Subgroup.GetHashCode()))
          {
            fs.ObjSet.Add(Subgroup.GetHashCode());
            Subgroup.Save(fs, "Subgroup", "68833FD40F263540", ((uint)Subgroup.GetHashCode()).ToString());
          }
          else
          fs.Write(new FSItem('P'){Name = "Subgroup", Hash = ((uint)Subgroup.GetHashCode()).ToString(), ClassID = "1F433FD3EF955C35", FieldType = "Class", FieldID = "68833FD40F263540" });
        }
      }
      
      if (Gender != null)
      {
        if (Gender.clGender_ObjectID != 0 )
        {
          fs.Write(new FSItem('P'){Name = "Gender", ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "058329A77DD56514", StaticID = Gender.clGender_ObjectID.ToString()});
        }
        else
        {
          if (!fs.ObjSet.Contains(Gender.GetHashCode()))
          {
            fs.ObjSet.Add(Gender.GetHashCode());
            Gender.Save(fs, "Gender", "058329A77DD56514", ((uint)Gender.GetHashCode()).ToString());
          }
          else
          fs.Write(new FSItem('P'){Name = "Gender", Hash = ((uint)Gender.GetHashCode()).ToString(), ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "058329A77DD56514" });
        }
      }
      
      if (Possibility != 0)
        fs.Write(new FSItem('P'){Name = "Possibility", FieldType = "Int", FieldID = "19C329A7BA7F9402", Value = Possibility.ToString()});
      if (FemalePossChange != 0)
        fs.Write(new FSItem('P'){Name = "FemalePossChange", FieldType = "Int", FieldID = "71C329A824398570", Value = FemalePossChange.ToString()});
      // A list is an opening item, a Count item, one item per entry and a closing item with the
      // list's field ID; entries carry no field ID, so Load reads them by position.
      if (RestrictedParts != null)
      {
        fs.Write(new FSItem('O'){Name = "RestrictedParts", FieldID = "07C329A7EB540750", ListType = "List", FieldType = "Class", ClassID = "6A0329A75AA866AE", Hash = ((uint)RestrictedParts.GetHashCode()).ToString()});
        fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value = RestrictedParts.Count.ToString()});
        for (int i = 0; i < RestrictedParts.Count; i++)
        {
          if (RestrictedParts[i] != null)
          {
        if (RestrictedParts[i].clFacePart_ObjectID != 0 )
        {
          fs.Write(new FSItem('P'){Name = "RestrictedParts[" + i + "]", StaticID = RestrictedParts[i].clFacePart_ObjectID.ToString()});
        }
        else
        {
          if (!fs.ObjSet.Contains(RestrictedParts[i].GetHashCode()))
          {
            fs.ObjSet.Add(RestrictedParts[i].GetHashCode());
            RestrictedParts[i].Save(fs, "RestrictedParts[" + i + "]", "", ((uint)RestrictedParts[i].GetHashCode()).ToString());
          }
          else
          fs.Write(new FSItem('P'){Name = "RestrictedParts[" + i + "]", Hash = ((uint)RestrictedParts[i].GetHashCode()).ToString()});
        }
          }
          else
          {
            // Null entries are written as their own item so that the positions after them stay
            // aligned on load.
            fs.Write(new FSItem('P'){Name = "RestrictedParts[" + i + "]", Value = "null"});
          }
        }
        fs.Write(new FSItem('E'){Name = "RestrictedParts", FieldID = "07C329A7EB540750"});
      }
      // The stat lists use the same layout; the ClassID on their header is what Load checks before
      // reading the entries.
      if (MinStats != null)
      {
        fs.Write(new FSItem('O'){Name = "MinStats", FieldID = "4C8329A8830F2BF0", ListType = "List", FieldType = "Class", ClassID = "76022724B7055C4E", Hash = ((uint)MinStats.GetHashCode()).ToString()});
        fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value = MinStats.Count.ToString()});
        for (int i = 0; i < MinStats.Count; i++)
        {
          if (MinStats[i] != null)
          {
        if (MinStats[i].clStat_ObjectID != 0 )
        {
          fs.Write(new FSItem('P'){Name = "MinStats[" + i + "]", StaticID = MinStats[i].clStat_ObjectID.ToString()});
        }
        else
        {
          if (!fs.ObjSet.Contains(MinStats[i].GetHashCode()))
          {
            fs.ObjSet.Add(MinStats[i].GetHashCode());
            MinStats[i].Save(fs, "MinStats[" + i + "]", "", ((uint)MinStats[i].GetHashCode()).ToString());
          }
          else
          fs.Write(new FSItem('P'){Name = "MinStats[" + i + "]", Hash = ((uint)MinStats[i].GetHashCode()).ToString()});
        }
          }
          else
          {
            fs.Write(new FSItem('P'){Name = "MinStats[" + i + "]", Value = "null"});
          }
        }
        fs.Write(new FSItem('E'){Name = "MinStats", FieldID = "4C8329A8830F2BF0"});
      }
      if (MaxStats != null)
      {
        fs.Write(new FSItem('O'){Name = "MaxStats", FieldID = "12C329A89010D760", ListType = "List", FieldType = "Class", ClassID = "76022724B7055C4E", Hash = ((uint)MaxStats.GetHashCode()).ToString()});
        fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value = MaxStats.Count.ToString()});
        for (int i = 0; i < MaxStats.Count; i++)
        {
          if (MaxStats[i] != null)
          {
        if (MaxStats[i].clStat_ObjectID != 0 )
        {
          fs.Write(new FSItem('P'){Name = "MaxStats[" + i + "]", StaticID = MaxStats[i].clStat_ObjectID.ToString()});
        }
        else
        {
          if (!fs.ObjSet.Contains(MaxStats[i].GetHashCode()))
          {
            fs.ObjSet.Add(MaxStats[i].GetHashCode());
            MaxStats[i].Save(fs, "MaxStats[" + i + "]", "", ((uint)MaxStats[i].GetHashCode()).ToString());
          }
          else
          fs.Write(new FSItem('P'){Name = "MaxStats[" + i + "]", Hash = ((uint)MaxStats[i].GetHashCode()).ToString()});
        }
          }
          else
          {
            fs.Write(new FSItem('P'){Name = "MaxStats[" + i + "]", Value = "null"});
          }
        }
        fs.Write(new FSItem('E'){Name = "MaxStats", FieldID = "12C329A89010D760"});
      }
      // Closing item that ends this object's Load loop.
      fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
    }
    /// <summary>
    /// Reads the whole file into memory and loads its items into this object; a missing file leaves
    /// the object unchanged.
    /// </summary>
    public void Load(String fileName, ProgressCalc prg = null)
    {
      if (File.Exists(fileName))
      {
 var Newdata = File.ReadAllBytes(fileName);
        using (FileStringLoader sr = new FileStringLoader(Newdata, prg))
        {
          Load(sr);
        }
      }
    }
 
    public void LoadStr(String fileName, ProgressCalc prg = null)
    {
      if (File.Exists(fileName))
      {
        using (FileStringLoader sr = new FileStringLoader(fileName, prg))
        {
          Load(sr);
        }
      }
    }

    /// <summary>
    /// Reads items until the first closing item, which ends this object, or the end of input. Each
    /// item is routed by FieldID: a matching type reads the value, a mismatch skips ahead to that
    /// field's closing item, and an unknown FieldID is ignored. Fields with no item keep their
    /// current values.
    /// </summary>
    public void Load(FileStringLoader sr)
    {
      while (!sr.EndFile)
      {
        FSItem BaseStr = sr.Read();
        if (BaseStr.Mode == 'E')
          return;
switch(BaseStr.FieldID)
{ 
 case "668329A7620C3B98":
 {
   var fs = BaseStr;
   if (BaseStr.FieldType == "Long")
   {
     if(fs.Mode == 'E' && fs.FieldID == "668329A7620C3B98")
       continue;
     ID = fs.AsLong();
   }
   else
   {
     // On a type mismatch this reads forward until the closing item carrying this field ID or the
     // end of input, discarding every item in between.
     if(fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "668329A7620C3B98"))
       do
         fs = sr.Read();
       while (((fs.Mode != 'E' || fs.FieldID != "668329A7620C3B98")) && !sr.EndFile);
   }
   break; 
 }
 case "4F8329A765937109":
 {
   var fs = BaseStr;
   if (BaseStr.FieldType == "String")
   {
     if(fs.Mode == 'E' && fs.FieldID == "4F8329A765937109")
       continue;
     Name = fs.AsString();
   }
   else
   {
     if(fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "4F8329A765937109"))
       do
         fs = sr.Read();
       while (((fs.Mode != 'E' || fs.FieldID != "4F8329A765937109")) && !sr.EndFile);
   }
   break; 
 }
 case "60832BFF8AD34C68":
 {
   var fs = BaseStr;
   if (BaseStr.FieldType == "Class" && BaseStr.ClassID == "16432BFF6F8BC9B4")
   {
     if(fs.Mode == 'E' && fs.FieldID == "60832BFF8AD34C68")
       continue;
     // The stImage constructor reads the image's own items from the same loader.
     PreviewImage = new stImage(sr);
   }
   else
   {
     if(fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "60832BFF8AD34C68"))
       do
         fs = sr.Read();
       while (((fs.Mode != 'E' || fs.FieldID != "60832BFF8AD34C68")) && !sr.EndFile);
   }
   break; 
 }
 // List layout on load: the header, a Count item whose Value sets the slot count, then one item
 // per slot. Example: Count "3" presizes three null slots; if the list's closing item arrives
 // after two pictures, the loop stops and the third slot stays null.
 case "4A432BFF80916B38":
 {
    var fs = BaseStr;
    if ((fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "16432BFF6F8BC9B4"))
    {
      fs = sr.Read();
      int HelpVar;
      // An unparsable count leaves HelpVar at 0, giving an empty list whose remaining items are
      // skipped below.
      int.TryParse(fs.Value, out HelpVar);
      Pictures = new List<stImage>(new stImage[HelpVar]);
      for(int i= 0; i < HelpVar; i++)
      {
        fs = sr.Read();
        if (fs.Mode == 'E' && fs.FieldID == "4A432BFF80916B38")
          break;
        Pictures[i] = new stImage(sr);
      }
    }
    // Runs after both a type mismatch and a full read. Example: for an empty list fs is still the
    // Count item, so this reads on until the list's closing item has been consumed.
    if(fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "4A432BFF80916B38"))
      do
        fs = sr.Read();
      while (((fs.Mode != 'E' || fs.FieldID != "4A432BFF80916B38")) && !sr.EndFile);
    break;
 }
 // A reference resolves in this order: a non-zero registered StaticID gives the static object, a
 // hash already known to the loader gives the instance loaded earlier from this input, and
 // otherwise a full nested object is loaded. An unknown StaticID or hash on a plain item leaves
 // Group null.
 case "708329A767A06AF2":
 {
   var fs = BaseStr;
   if (BaseStr.FieldType == "Class" && BaseStr.ClassID == "358329A76949EB57")
   {
     if(fs.Mode == 'E' && fs.FieldID == "708329A767A06AF2")
       continue;
     long objectID = 0;
     uint Hash = 0;
     clFaceGroup buf = null;
     // A StaticID of "0" or one that fails to parse leaves objectID at 0, so the hash path is
     // tried next.
     if(!string.IsNullOrEmpty(fs.StaticID) && fs.StaticID != "0")
       long.TryParse(fs.StaticID, out objectID);
     if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
       buf = ((clFaceGroup)ClassCreator.StaticObjects[objectID]);
     else
     {
       if(!string.IsNullOrEmpty(fs.Hash) && fs.Hash != "0")
         uint.TryParse(fs.Hash, out Hash);
      
       if(Hash != 0 && sr.Exists(Hash))
         buf = ((clFaceGroup)sr.Objects[Hash]);
       else
       {
         // Only an opening item has a body to read; a plain item whose hash is not yet known has
         // nothing to load, so the reference ends up null.
         if (fs.Mode != 'P')
         {
            buf = new clFaceGroup();
     // The new object is registered under its hash before its body is read, so references back to
     // it from inside that body reuse it.
     if(Hash != 0)
              sr.Objects[Hash] = buf;
            buf.Load(sr);
         }
       }
     }
     Group = buf;
   }
   else
   {
     if(fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "708329A767A06AF2"))
       do
         fs = sr.Read();
       while (((fs.Mode != 'E' || fs.FieldID != "708329A767A06AF2")) && !sr.EndFile);
   }
   break; 
 }
 // Same resolution order as Group, producing a clFaceSubgroup; the Gender case below does the same
 // for clGender.
 case "68833FD40F263540":
 {
   var fs = BaseStr;
   if (BaseStr.FieldType == "Class" && BaseStr.ClassID == "1F433FD3EF955C35")
   {
     if(fs.Mode == 'E' && fs.FieldID == "68833FD40F263540")
       continue;
     long objectID = 0;
     uint Hash = 0;
     clFaceSubgroup buf = null;
     if(!string.IsNullOrEmpty(fs.StaticID) && fs.StaticID != "0")
       long.TryParse(fs.StaticID, out objectID);
     if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
       buf = ((clFaceSubgroup)ClassCreator.StaticObjects[objectID]);
     else
     {
       if(!string.IsNullOrEmpty(fs.Hash) && fs.Hash != "0")
         uint.TryParse(fs.Hash, out Hash);
      
       if(Hash != 0 && sr.Exists(Hash))
         buf = ((clFaceSubgroup)sr.Objects[Hash]);
       else
       {
         if (fs.Mode != 'P')
         {
            buf = new clFaceSubgroup();
     if(Hash != 0)
              sr.Objects[Hash] = buf;
            buf.Load(sr);
         }
       }
     }
     Subgroup = buf;
   }
   else
   {
     if(fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "68833FD40F263540"))
       do
         fs = sr.Read();
       while (((fs.Mode != 'E' || fs.FieldID != "68833FD40F263540")) && !sr.EndFile);
   }
   break; 
 }
 case "058329A77DD56514":
 {
   var fs = BaseStr;
   if (BaseStr.FieldType == "Class" && BaseStr.ClassID == "718233004D871C5D")
   {
     if(fs.Mode == 'E' && fs.FieldID == "058329A77DD56514")
       continue;
     long objectID = 0;
     uint Hash = 0;
     clGender buf = null;
     if(!string.IsNullOrEmpty(fs.StaticID) && fs.StaticID != "0")
       long.TryParse(fs.StaticID, out objectID);
     if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
       buf = ((clGender)ClassCreator.StaticObjects[objectID]);
     else
     {
       if(!string.IsNullOrEmpty(fs.Hash) && fs.Hash != "0")
         uint.TryParse(fs.Hash, out Hash);
      
       if(Hash != 0 && sr.Exists(Hash))
         buf = ((clGender)sr.Objects[Hash]);
       else
       {
         if (fs.Mode != 'P')
         {
            buf = new clGender();
     if(Hash != 0)
              sr.Objects[Hash] = buf;
            buf.Load(sr);
         }
       }
     }
     Gender = buf;
   }
   else
   {
     if(fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "058329A77DD56514"))
       do
         fs = sr.Read();
       while (((fs.Mode != 'E' || fs.FieldID != "058329A77DD56514")) && !sr.EndFile);
   }
   break; 
 }
 // Int fields replace the current value only when the item's FieldType is "Int".
 case "19C329A7BA7F9402":
 {
   var fs = BaseStr;
   if (BaseStr.FieldType == "Int")
   {
     if(fs.Mode == 'E' && fs.FieldID == "19C329A7BA7F9402")
       continue;
     Possibility = fs.AsInt();
   }
   else
   {
     if(fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "19C329A7BA7F9402"))
       do
         fs = sr.Read();
       while (((fs.Mode != 'E' || fs.FieldID != "19C329A7BA7F9402")) && !sr.EndFile);
   }
   break; 
 }
 case "71C329A824398570":
 {
   var fs = BaseStr;
   if (BaseStr.FieldType == "Int")
   {
     if(fs.Mode == 'E' && fs.FieldID == "71C329A824398570")
       continue;
     FemalePossChange = fs.AsInt();
   }
   else
   {
     if(fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "71C329A824398570"))
       do
         fs = sr.Read();
       while (((fs.Mode != 'E' || fs.FieldID != "71C329A824398570")) && !sr.EndFile);
   }
   break; 
 }
 // Each slot is resolved like a single reference; the type was checked once on the list header, so
 // slot items are not type-checked.
 case "07C329A7EB540750":
 {
    var fs = BaseStr;
    if ((fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "6A0329A75AA866AE"))
    {
      fs = sr.Read();
      int HelpVar;
      int.TryParse(fs.Value, out HelpVar);
      RestrictedParts = new List<clFacePart>(new clFacePart[HelpVar]);
      for(int i= 0; i < HelpVar; i++)
      {
        fs = sr.Read();
        if (fs.Mode == 'E' && fs.FieldID == "07C329A7EB540750")
          break;
        long objectID = 0;
        uint Hash = 0;
        clFacePart buf = null;
        if(!string.IsNullOrEmpty(fs.StaticID) && fs.StaticID != "0")
          long.TryParse(fs.StaticID, out objectID);
        if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
          buf = ((clFacePart)ClassCreator.StaticObjects[objectID]);
        else
        {
          if(!string.IsNullOrEmpty(fs.Hash) && fs.Hash != "0")
            uint.TryParse(fs.Hash, out Hash);
          
          if(Hash != 0 && sr.Exists(Hash))
            buf = ((clFacePart)sr.Objects[Hash]);
          else
          {
            // A null entry, saved as a plain item with neither StaticID nor Hash, falls through
            // here and leaves its slot null.
            if (fs.Mode != 'P')
            {
               buf = new clFacePart();
               if(Hash != 0)
                 sr.Objects[Hash] = buf;
               buf.Load(sr);
            }
          }
        }
        RestrictedParts[i] = buf;
      }
    }
    if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "07C329A7EB540750"))
      do
        fs = sr.Read();
      while ((fs.Mode != 'E' || fs.FieldID != "07C329A7EB540750") && !sr.EndFile);
    break;
 }
 // Same slot reading for MinStats, with the stat ClassID checked on the header; the MaxStats case
 // repeats it.
 case "4C8329A8830F2BF0":
 {
    var fs = BaseStr;
    if ((fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "76022724B7055C4E"))
    {
      fs = sr.Read();
      int HelpVar;
      int.TryParse(fs.Value, out HelpVar);
      MinStats = new List<clStat>(new clStat[HelpVar]);
      for(int i= 0; i < HelpVar; i++)
      {
        fs = sr.Read();
        if (fs.Mode == 'E' && fs.FieldID == "4C8329A8830F2BF0")
          break;
        long objectID = 0;
        uint Hash = 0;
        clStat buf = null;
        if(!string.IsNullOrEmpty(fs.StaticID) && fs.StaticID != "0")
          long.TryParse(fs.StaticID, out objectID);
        if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
          buf = ((clStat)ClassCreator.StaticObjects[objectID]);
        else
        {
          if(!string.IsNullOrEmpty(fs.Hash) && fs.Hash != "0")
            uint.TryParse(fs.Hash, out Hash);
          
          if(Hash != 0 && sr.Exists(Hash))
            buf = ((clStat)sr.Objects[Hash]);
          else
          {
            if (fs.Mode != 'P')
            {
               buf = new clStat();
               if(Hash != 0)
                 sr.Objects[Hash] = buf;
               buf.Load(sr);
            }
          }
        }
        MinStats[i] = buf;
      }
    }
    if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "4C8329A8830F2BF0"))
      do
        fs = sr.Read();
      while ((fs.Mode != 'E' || fs.FieldID != "4C8329A8830F2BF0") && !sr.EndFile);
    break;
 }
 case "12C329A89010D760":
 {
    var fs = BaseStr;
    if ((fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "76022724B7055C4E"))
    {
      fs = sr.Read();
      int HelpVar;
      int.TryParse(fs.Value, out HelpVar);
      MaxStats = new List<clStat>(new clStat[HelpVar]);
      for(int i= 0; i < HelpVar; i++)
      {
        fs = sr.Read();
        if (fs.Mode == 'E' && fs.FieldID == "12C329A89010D760")
          break;
        long objectID = 0;
        uint Hash = 0;
        clStat buf = null;
        if(!string.IsNullOrEmpty(fs.StaticID) && fs.StaticID != "0")
          long.TryParse(fs.StaticID, out objectID);
        if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
          buf = ((clStat)ClassCreator.StaticObjects[objectID]);
        else
        {
          if(!string.IsNullOrEmpty(fs.Hash) && fs.Hash != "0")
            uint.TryParse(fs.Hash, out Hash);
          
          if(Hash != 0 && sr.Exists(Hash))
            buf = ((clStat)sr.Objects[Hash]);
          else
          {
            if (fs.Mode != 'P')
            {
               buf = new clStat();
               if(Hash != 0)
                 sr.Objects[Hash] = buf;
               buf.Load(sr);
            }
          }
        }
        MaxStats[i] = buf;
      }
    }
    if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "12C329A89010D760"))
      do
        fs = sr.Read();
      while ((fs.Mode != 'E' || fs.FieldID != "12C329A89010D760") && !sr.EndFile);
    break;
 }
  }
      }
    }
 
    /// <summary>
    /// Parses text with GStringReader, finds the "clFacePart" object at the root and applies it as
    /// a patch; nothing happens when the root or that object is missing or has no fields. The
    /// parsed tree is freed in the finally block even when applying the patch throws.
    /// </summary>
    public void LoadMod(String data)
    {
      using (GStringReader sw = new GStringReader(data))
      {
        if (sw.RootObject != null)
        {
          ReadItem ri = sw.RootObject.ReadObject("clFacePart");
          try
          {
            if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
            {
              LoadMod(ri);
            }
          }
          catch (Exception e)
          {
            throw e;
          }
          finally
          {
            sw.RootObject.Free();
          }
        }
      }
    }
 
    /// <summary>
    /// Applies a patch: only keys present in sr change this part, absent keys keep current values.
    /// Single references with ValueID are rebound through ClassCreator.AllStaticObjects, and a
    /// reference item without ValueID goes to the existing object's LoadMod. List entries are
    /// matched to existing elements by static ID, and unmatched ones are created and registered.
    /// Pictures are not patched here.
    /// </summary>
    public void LoadMod(ReadItem sr)
    {
      if (sr == null)
        return;
Int64 objectID = 0;
ReadItem sri;
ReadItem objectRead = null;
      if (sr.Exists("ID"))
      {
        ID = sr.ReadInt64("ID");
      }
      if (sr.Exists("Name"))
      {
        Name = sr.ReadString("Name");
      }
      if (sr.Exists("PreviewImage"))
      {
        PreviewImage.LoadMod(sr.ReadObject("PreviewImage"));
      }
      if (sr.Exists("Group"))
      {
        sri = sr.ReadObject("Group");
        if(sri != null)
        {
          // An ID of 0, or one missing from AllStaticObjects, leaves Group as it was.
          if (sri.Exists("ValueID"))
          {
            objectID = sri.ReadInt64("ValueID");
            if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID))
              Group = (clFaceGroup)ClassCreator.AllStaticObjects[objectID];
          }
          else
            Group.LoadMod(sri);
        }
      }
      if (sr.Exists("Subgroup"))
      {
        sri = sr.ReadObject("Subgroup");
        if(sri != null)
        {
          if (sri.Exists("ValueID"))
          {
            objectID = sri.ReadInt64("ValueID");
            if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID))
              Subgroup = (clFaceSubgroup)ClassCreator.AllStaticObjects[objectID];
          }
          else
            Subgroup.LoadMod(sri);
        }
      }
      if (sr.Exists("Gender"))
      {
        sri = sr.ReadObject("Gender");
        if(sri != null)
        {
          if (sri.Exists("ValueID"))
          {
            objectID = sri.ReadInt64("ValueID");
            if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID))
              Gender = (clGender)ClassCreator.AllStaticObjects[objectID];
          }
          else
            Gender.LoadMod(sri);
        }
      }
      if (sr.Exists("Possibility"))
      {
        Possibility = sr.ReadInt32("Possibility");
      }
      if (sr.Exists("FemalePossChange"))
      {
        FemalePossChange = sr.ReadInt32("FemalePossChange");
      }
      // Each child of the list object is one entry; entries without a non-zero StaticObjectID are
      // ignored, so only static parts can be patched or added.
      objectRead = sr.ReadObject("RestrictedParts");
      if (objectRead != null)
      {
        foreach (var cr in objectRead.Fields)
        {
          objectID = 0;
          if (cr.Value.Exists("StaticObjectID"))
            objectID = cr.Value.ReadInt64("StaticObjectID");
          if (objectID != 0)
          {
            clFacePart buf = null;
            foreach (var v in RestrictedParts)
            {
              if (v != null && v.Static_ObjectID == objectID)
              {
                buf = v;
                break;
              }
            }
            // A match found by static ID is patched in place, keeping its position and every other
            // reference to it.
            if (buf != null)
            {
              buf.LoadMod(cr.Value);
            }
            else
          {
              // An unmatched ID creates a new part, applies the patch, appends it and registers it
              // under that ID in both StaticObjects and AllStaticObjects, so later references by
              // static ID resolve to it.
              if (sr.Exists("RestrictedParts"))
            {
                buf = new clFacePart();
              buf.LoadMod(cr.Value);
                RestrictedParts.Add(buf);
              if (cr.Value.Exists("StaticObjectID"))
              {
              buf.clFacePart_ObjectID = cr.Value.ReadInt64("StaticObjectID");
                  ClassCreator.StaticObjects[buf.clFacePart_ObjectID] = buf;
                  ClassCreator.AllStaticObjects[buf.clFacePart_ObjectID] = buf;
                }
              }
            }
          }
        }
      }
      // MinStats and MaxStats use the same matching, creation and registration rule with clStat
      // entries.
      objectRead = sr.ReadObject("MinStats");
      if (objectRead != null)
      {
        foreach (var cr in objectRead.Fields)
        {
          objectID = 0;
          if (cr.Value.Exists("StaticObjectID"))
            objectID = cr.Value.ReadInt64("StaticObjectID");
          if (objectID != 0)
          {
            clStat buf = null;
            foreach (var v in MinStats)
            {
              if (v != null && v.Static_ObjectID == objectID)
              {
                buf = v;
                break;
              }
            }
            if (buf != null)
            {
              buf.LoadMod(cr.Value);
            }
            else
          {
              if (sr.Exists("MinStats"))
            {
                buf = new clStat();
              buf.LoadMod(cr.Value);
                MinStats.Add(buf);
              if (cr.Value.Exists("StaticObjectID"))
              {
              buf.clStat_ObjectID = cr.Value.ReadInt64("StaticObjectID");
                  ClassCreator.StaticObjects[buf.clStat_ObjectID] = buf;
                  ClassCreator.AllStaticObjects[buf.clStat_ObjectID] = buf;
                }
              }
            }
          }
        }
      }
      objectRead = sr.ReadObject("MaxStats");
      if (objectRead != null)
      {
        foreach (var cr in objectRead.Fields)
        {
          objectID = 0;
          if (cr.Value.Exists("StaticObjectID"))
            objectID = cr.Value.ReadInt64("StaticObjectID");
          if (objectID != 0)
          {
            clStat buf = null;
            foreach (var v in MaxStats)
            {
              if (v != null && v.Static_ObjectID == objectID)
              {
                buf = v;
                break;
              }
            }
            if (buf != null)
            {
              buf.LoadMod(cr.Value);
            }
            else
          {
              if (sr.Exists("MaxStats"))
            {
                buf = new clStat();
              buf.LoadMod(cr.Value);
                MaxStats.Add(buf);
              if (cr.Value.Exists("StaticObjectID"))
              {
              buf.clStat_ObjectID = cr.Value.ReadInt64("StaticObjectID");
                  ClassCreator.StaticObjects[buf.clStat_ObjectID] = buf;
                  ClassCreator.AllStaticObjects[buf.clStat_ObjectID] = buf;
                }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Same parsing and cleanup as LoadMod(string), but applies InitMod.
    /// </summary>
    public void InitMod(String data)
    {
      using (GStringReader sw = new GStringReader(data))
      {
        if (sw.RootObject != null)
        {
          ReadItem ri = sw.RootObject.ReadObject("clFacePart");
          try
          {
            if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
            {
              InitMod(ri);
            }
          }
          catch (Exception e)
          {
            throw e;
          }
          finally
          {
            sw.RootObject.Free();
          }
        }
      }
    }
 
    /// <summary>
    /// A lighter pass than LoadMod: it only rebinds Group, Subgroup and Gender by ValueID through
    /// AllStaticObjects and forwards InitMod to list entries already present with a matching static
    /// ID. Scalars are not changed and no entries are added.
    /// </summary>
    public void InitMod(ReadItem sr)
    {
      if (sr == null)
        return;
Int64 objectID = 0;
ReadItem sri;
ReadItem objectRead = null;
      if (sr.Exists("Group"))
      {
        sri = sr.ReadObject("Group");
        if(sri != null)
        {
          if (sri.Exists("ValueID"))
          {
            objectID = sri.ReadInt64("ValueID");
            if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID))
              Group = (clFaceGroup)ClassCreator.AllStaticObjects[objectID];
          }
        }
      }
      if (sr.Exists("Subgroup"))
      {
        sri = sr.ReadObject("Subgroup");
        if(sri != null)
        {
          if (sri.Exists("ValueID"))
          {
            objectID = sri.ReadInt64("ValueID");
            if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID))
              Subgroup = (clFaceSubgroup)ClassCreator.AllStaticObjects[objectID];
          }
        }
      }
      if (sr.Exists("Gender"))
      {
        sri = sr.ReadObject("Gender");
        if(sri != null)
        {
          if (sri.Exists("ValueID"))
          {
            objectID = sri.ReadInt64("ValueID");
            if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID))
              Gender = (clGender)ClassCreator.AllStaticObjects[objectID];
          }
        }
      }
      objectRead = sr.ReadObject("RestrictedParts");
      if (objectRead != null)
      {
        foreach (var cr in objectRead.Fields)
        {
          objectID = 0;
          if (cr.Value.Exists("StaticObjectID"))
            objectID = cr.Value.ReadInt64("StaticObjectID");
          if (objectID != 0)
          {
            clFacePart buf = null;
            foreach (var v in RestrictedParts)
            {
              if (v != null && v.Static_ObjectID == objectID)
              {
                buf = v;
                break;
              }
            }
            if (buf != null)
            {
              buf.InitMod(cr.Value);
            }
          }
        }
      }
      objectRead = sr.ReadObject("MinStats");
      if (objectRead != null)
      {
        foreach (var cr in objectRead.Fields)
        {
          objectID = 0;
          if (cr.Value.Exists("StaticObjectID"))
            objectID = cr.Value.ReadInt64("StaticObjectID");
          if (objectID != 0)
          {
            clStat buf = null;
            foreach (var v in MinStats)
            {
              if (v != null && v.Static_ObjectID == objectID)
              {
                buf = v;
                break;
              }
            }
            if (buf != null)
            {
              buf.InitMod(cr.Value);
            }
          }
        }
      }
      objectRead = sr.ReadObject("MaxStats");
      if (objectRead != null)
      {
        foreach (var cr in objectRead.Fields)
        {
          objectID = 0;
          if (cr.Value.Exists("StaticObjectID"))
            objectID = cr.Value.ReadInt64("StaticObjectID");
          if (objectID != 0)
          {
            clStat buf = null;
            foreach (var v in MaxStats)
            {
              if (v != null && v.Static_ObjectID == objectID)
              {
                buf = v;
                break;
              }
            }
            if (buf != null)
            {
              buf.InitMod(cr.Value);
            }
          }
        }
      }
    }
    /// <summary>
    /// Returns the tagged text form; an empty tag name becomes "clFacePart", the same default
    /// Deserialize applies.
    /// </summary>
    public String Serialize(string tag_name)
    {
      if (tag_name == "")
        tag_name = "clFacePart";
      using (GStringWriter sw = new GStringWriter())
      {
        Serialize(sw, tag_name);
        return sw.ToString();
      }
    }
    /// <summary>
    /// Writes an object named tag_name holding a ClassID check value, the scalars, the preview
    /// image, the lists and the references. A reference is written as Name.ObjectID for a static
    /// object, or as Name.Hash plus, the first time, a nested object of that name; sw.ObjSet
    /// records what has been written.
    /// </summary>
    public void Serialize(GStringWriter sw, String tag_name)
    {
      if (tag_name == "")
        tag_name = "clFacePart";
      if (sw == null)
        sw = new GStringWriter();
      sw.WriteObject(tag_name);
      // Deserialize compares this value before reading any field and leaves the object blank when
      // it differs.
      sw.WriteField("ClassID", 7638995191707756206);
      sw.WriteField("ID", ID);
      sw.WriteField("Name", Name);
      PreviewImage.Serialize(sw, "PreviewImage");
      if (Pictures != null)
      {
        sw.WriteObject("Pictures");
        sw.WriteField("Count", Pictures.Count);
        for (var i = 0; i < Pictures.Count; i++)
        {
          Pictures[i].Serialize(sw, "Pictures[" + i + "]");
        }
        sw.WriteEndObject("Pictures");
      }
      if (Group != null)
      {
        if (Group.clFaceGroup_ObjectID != 0 )
        {
          sw.WriteField("Group.ObjectID", Group.clFaceGroup_ObjectID);
        }
        else
        {
          // The hash is written before the check so every occurrence carries it, while the body is
          // written only for the first; Deserialize reuses the earlier instance by that hash.
          sw.WriteField("Group.Hash", Group.GetHashCode());
          if (!sw.ObjSet.Contains(Group.GetHashCode()))
          {
            Group.Serialize(sw, "Group");
            sw.ObjSet.Add(Group.GetHashCode());
          }
        }
      }
      if (Subgroup != null)
      {
        if (Subgroup.clFaceSubgroup_ObjectID != 0 )
        {
          sw.WriteField("Subgroup.ObjectID", Subgroup.clFaceSubgroup_ObjectID);
        }
        else
        {
          sw.WriteField("Subgroup.Hash", Subgroup.GetHashCode());
          if (!sw.ObjSet.Contains(Subgroup.GetHashCode()))
          {
            Subgroup.Serialize(sw, "Subgroup");
            sw.ObjSet.Add(Subgroup.GetHashCode());
          }
        }
      }
      if (Gender != null)
      {
        if (Gender.clGender_ObjectID != 0 )
        {
          sw.WriteField("Gender.ObjectID", Gender.clGender_ObjectID);
        }
        else
        {
          sw.WriteField("Gender.Hash", Gender.GetHashCode());
          if (!sw.ObjSet.Contains(Gender.GetHashCode()))
          {
            Gender.Serialize(sw, "Gender");
            sw.ObjSet.Add(Gender.GetHashCode());
          }
        }
      }
      sw.WriteField("Possibility", Possibility);
      sw.WriteField("FemalePossChange", FemalePossChange);
      if (RestrictedParts != null)
      {
        sw.WriteObject("RestrictedParts");
        sw.WriteField("Count", RestrictedParts.Count);
        for (var i = 0; i < RestrictedParts.Count; i++)
        {
          // Null entries are left out while Count still includes them, so the reader leaves those
          // slots null.
          if (RestrictedParts[i] != null)
          {
        if (RestrictedParts[i].clFacePart_ObjectID != 0 )
        {
          sw.WriteField("RestrictedParts[" + i + "].ObjectID", RestrictedParts[i].clFacePart_ObjectID);
        }
        else
        {
          sw.WriteField("RestrictedParts[" + i + "].Hash", RestrictedParts[i].GetHashCode());
          if (!sw.ObjSet.Contains(RestrictedParts[i].GetHashCode()))
          {
            RestrictedParts[i].Serialize(sw, "RestrictedParts[" + i + "]");
            sw.ObjSet.Add(RestrictedParts[i].GetHashCode());
          }
        }
          }
        }
        sw.WriteEndObject("RestrictedParts");
      }
      if (MinStats != null)
      {
        sw.WriteObject("MinStats");
        sw.WriteField("Count", MinStats.Count);
        for (var i = 0; i < MinStats.Count; i++)
        {
          if (MinStats[i] != null)
          {
        if (MinStats[i].clStat_ObjectID != 0 )
        {
          sw.WriteField("MinStats[" + i + "].ObjectID", MinStats[i].clStat_ObjectID);
        }
        else
        {
          sw.WriteField("MinStats[" + i + "].Hash", MinStats[i].GetHashCode());
          if (!sw.ObjSet.Contains(MinStats[i].GetHashCode()))
          {
            MinStats[i].Serialize(sw, "MinStats[" + i + "]");
            sw.ObjSet.Add(MinStats[i].GetHashCode());
          }
        }
          }
        }
        sw.WriteEndObject("MinStats");
      }
      if (MaxStats != null)
      {
        sw.WriteObject("MaxStats");
        sw.WriteField("Count", MaxStats.Count);
        for (var i = 0; i < MaxStats.Count; i++)
        {
          if (MaxStats[i] != null)
          {
        if (MaxStats[i].clStat_ObjectID != 0 )
        {
          sw.WriteField("MaxStats[" + i + "].ObjectID", MaxStats[i].clStat_ObjectID);
        }
        else
        {
          sw.WriteField("MaxStats[" + i + "].Hash", MaxStats[i].GetHashCode());
          if (!sw.ObjSet.Contains(MaxStats[i].GetHashCode()))
          {
            MaxStats[i].Serialize(sw, "MaxStats[" + i + "]");
            sw.ObjSet.Add(MaxStats[i].GetHashCode());
          }
        }
          }
        }
        sw.WriteEndObject("MaxStats");
      }
      sw.WriteEndObject(tag_name);
    }
    /// <summary>
    /// Parses data, finds the object named tag_name and returns a new part. Returns null when the
    /// text has no root or the object is missing or empty, and a blank part when ClassID does not
    /// match. isStatic is passed on to every nested read.
    /// </summary>
    public static clFacePart Deserialize(String data, string tag_name, bool isStatic = false)
    {
      if (tag_name == "")
        tag_name = "clFacePart";
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem ri = sr.RootObject.ReadObject(tag_name);
          try
          {
            if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
            {
              clFacePart obj = new clFacePart();
              long ClassID = ri.ReadInt64("ClassID");
              if (ClassID == 7638995191707756206)
                obj.Deserialize(ri, isStatic);
              return obj;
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
    /// <summary>
    /// Fills this part from a tagged-text item, first resetting every reference and list so that
    /// entries absent from sr give empty lists and null references rather than old values.
    /// </summary>
    public void Deserialize(ReadItem sr, bool isStatic = false)
    {
      PreviewImage = new stImage();
      Pictures = new List<stImage>();
      Group = null;
      Subgroup = null;
      Gender = null;
      RestrictedParts = new List<clFacePart>();
      MinStats = new List<clStat>();
      MaxStats = new List<clStat>();
      if (sr != null)
      {
        int Hash = 0;
        Int64 ObjectID = 0;
        ReadItem RIcount = null;
        // Only with isStatic is the stored static ID taken and registered in AllStaticObjects; an
        // ID already there keeps its earlier object.
        if (sr.Exists("StaticObjectID") && isStatic)
        {
          clFacePart_ObjectID = sr.ReadInt64("StaticObjectID");
          if (clFacePart_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clFacePart_ObjectID))
          ClassCreator.AllStaticObjects[clFacePart_ObjectID] = this;
        }
        ID = sr.ReadInt64("ID");
        Name = sr.ReadString("Name");
        if (sr.Exists("PreviewImage"))
        {
          PreviewImage = new stImage(sr.ReadObject("PreviewImage"));
        }
        RIcount = sr.ReadObject("Pictures");
        if(RIcount != null)
        {
          int IntVar = RIcount.ReadInt32("Count");
          Pictures = new List<stImage>(new stImage[IntVar]);
          for (var i = 0; i < IntVar; i++)
          {
            if (RIcount.Exists("Pictures[" + i + "]"))
            {
            Pictures[i] = new stImage(RIcount.ReadObject("Pictures[" + i + "]"));
            }
          }
        }
        // The static lookup goes through StaticObjects, not AllStaticObjects, so an ID present
        // only in AllStaticObjects leaves Group null.
        if (sr.Exists("Group.ObjectID"))
        {
          ObjectID = sr.ReadInt64("Group.ObjectID");
          if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
          Group = (clFaceGroup)ClassCreator.StaticObjects[ObjectID];
        }
        else
        if (sr.Exists("Group") || sr.Exists("Group.Hash"))
        {
          // Otherwise a known hash reuses the earlier instance; if not, a new group is read from
          // the nested item and cached under its hash after reading.
          Hash = sr.ReadInt32("Group.Hash");
          if (Hash != 0 && sr.StringReader.Exists(Hash))
          {
            Group = (clFaceGroup)sr.StringReader.Objects[Hash];
          }
          else
          {
            Group = new clFaceGroup();
            ReadItem RI = sr.ReadObject("Group");
            Group.Deserialize(RI, isStatic);
            if (Hash != 0)
              sr.StringReader.Objects[Hash] = Group;
          }
        }
        if (sr.Exists("Subgroup.ObjectID"))
        {
          ObjectID = sr.ReadInt64("Subgroup.ObjectID");
          if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
          Subgroup = (clFaceSubgroup)ClassCreator.StaticObjects[ObjectID];
        }
        else
        if (sr.Exists("Subgroup") || sr.Exists("Subgroup.Hash"))
        {
          Hash = sr.ReadInt32("Subgroup.Hash");
          if (Hash != 0 && sr.StringReader.Exists(Hash))
          {
            Subgroup = (clFaceSubgroup)sr.StringReader.Objects[Hash];
          }
          else
          {
            Subgroup = new clFaceSubgroup();
            ReadItem RI = sr.ReadObject("Subgroup");
            Subgroup.Deserialize(RI, isStatic);
            if (Hash != 0)
              sr.StringReader.Objects[Hash] = Subgroup;
          }
        }
        if (sr.Exists("Gender.ObjectID"))
        {
          ObjectID = sr.ReadInt64("Gender.ObjectID");
          if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
          Gender = (clGender)ClassCreator.StaticObjects[ObjectID];
        }
        else
        if (sr.Exists("Gender") || sr.Exists("Gender.Hash"))
        {
          Hash = sr.ReadInt32("Gender.Hash");
          if (Hash != 0 && sr.StringReader.Exists(Hash))
          {
            Gender = (clGender)sr.StringReader.Objects[Hash];
          }
          else
          {
            Gender = new clGender();
            ReadItem RI = sr.ReadObject("Gender");
            Gender.Deserialize(RI, isStatic);
            if (Hash != 0)
              sr.StringReader.Objects[Hash] = Gender;
          }
        }
        Possibility = sr.ReadInt32("Possibility");
        FemalePossChange = sr.ReadInt32("FemalePossChange");
        RIcount = sr.ReadObject("RestrictedParts");
        if(RIcount != null)
        {
          int IntVar = RIcount.ReadInt32("Count");
          // Slots start null; each index is filled from Name[i].ObjectID, or from Name[i].Hash
          // with an optional nested body, and indexes with neither stay null. Example: Count 3
          // with entries only at 0 and 2 gives part, null, part.
          RestrictedParts = new List<clFacePart>(new clFacePart[IntVar]);
          for (var i = 0; i < IntVar; i++)
          {
        if (RIcount.Exists("RestrictedParts[" + i + "].ObjectID"))
        {
          ObjectID = RIcount.ReadInt64("RestrictedParts[" + i + "].ObjectID");
          if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
          RestrictedParts[i] = (clFacePart)ClassCreator.StaticObjects[ObjectID];
        }
        else
        if (RIcount.Exists("RestrictedParts[" + i + "]") || RIcount.Exists("RestrictedParts[" + i + "].Hash"))
        {
          Hash = RIcount.ReadInt32("RestrictedParts[" + i + "].Hash");
          if (Hash != 0 && RIcount.StringReader.Exists(Hash))
          {
            RestrictedParts[i] = (clFacePart)RIcount.StringReader.Objects[Hash];
          }
          else
          {
            RestrictedParts[i] = new clFacePart();
            ReadItem RI = RIcount.ReadObject("RestrictedParts[" +i + "]");
            RestrictedParts[i].Deserialize(RI, isStatic);
            if (Hash != 0)
              RIcount.StringReader.Objects[Hash] = RestrictedParts[i];
          }
        }
          }
        }
        // MinStats and MaxStats are read slot by slot the same way, each new stat cached under its
        // hash in the string reader that both lists share.
        RIcount = sr.ReadObject("MinStats");
        if(RIcount != null)
        {
          int IntVar = RIcount.ReadInt32("Count");
          MinStats = new List<clStat>(new clStat[IntVar]);
          for (var i = 0; i < IntVar; i++)
          {
        if (RIcount.Exists("MinStats[" + i + "].ObjectID"))
        {
          ObjectID = RIcount.ReadInt64("MinStats[" + i + "].ObjectID");
          if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
          MinStats[i] = (clStat)ClassCreator.StaticObjects[ObjectID];
        }
        else
        if (RIcount.Exists("MinStats[" + i + "]") || RIcount.Exists("MinStats[" + i + "].Hash"))
        {
          Hash = RIcount.ReadInt32("MinStats[" + i + "].Hash");
          if (Hash != 0 && RIcount.StringReader.Exists(Hash))
          {
            MinStats[i] = (clStat)RIcount.StringReader.Objects[Hash];
          }
          else
          {
            MinStats[i] = new clStat();
            ReadItem RI = RIcount.ReadObject("MinStats[" +i + "]");
            MinStats[i].Deserialize(RI, isStatic);
            if (Hash != 0)
              RIcount.StringReader.Objects[Hash] = MinStats[i];
          }
        }
          }
        }
        RIcount = sr.ReadObject("MaxStats");
        if(RIcount != null)
        {
          int IntVar = RIcount.ReadInt32("Count");
          MaxStats = new List<clStat>(new clStat[IntVar]);
          for (var i = 0; i < IntVar; i++)
          {
        if (RIcount.Exists("MaxStats[" + i + "].ObjectID"))
        {
          ObjectID = RIcount.ReadInt64("MaxStats[" + i + "].ObjectID");
          if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
          MaxStats[i] = (clStat)ClassCreator.StaticObjects[ObjectID];
        }
        else
        if (RIcount.Exists("MaxStats[" + i + "]") || RIcount.Exists("MaxStats[" + i + "].Hash"))
        {
          Hash = RIcount.ReadInt32("MaxStats[" + i + "].Hash");
          if (Hash != 0 && RIcount.StringReader.Exists(Hash))
          {
            MaxStats[i] = (clStat)RIcount.StringReader.Objects[Hash];
          }
          else
          {
            MaxStats[i] = new clStat();
            ReadItem RI = RIcount.ReadObject("MaxStats[" +i + "]");
            MaxStats[i].Deserialize(RI, isStatic);
            if (Hash != 0)
              RIcount.StringReader.Objects[Hash] = MaxStats[i];
          }
        }
          }
        }
      }
    }
  }
}
