/*
 * Holds one face-part reference and an integer Probability, and moves them through four formats.
 * The formats are a compact binary stream, a version-tolerant binary stream with per-field keys
 * and skip offsets, an item stream written by FileStringSaver and read by FileStringLoader, and a
 * tagged string form with mod patches. A part with a nonzero static id is written as that id.
 * Other parts are written in full the first time and as a hash reference after that, and readers
 * keep a table so a repeated reference resolves to the same instance. The static ReadField table,
 * filled once by the static constructor, dispatches version-safe field blocks.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
namespace LogicEngine 
{ 
  public partial class clFacePartProbability: ISerializeBin
  {  
    /// <summary>
    /// Exposes clFacePartProbability_ObjectID; when FacePart is written to a binary stream, a
    /// nonzero value on the part makes the writer emit only that id.
    /// </summary>
    public long Static_ObjectID
    {
      get
      {
        return clFacePartProbability_ObjectID;
      }
    }
    /// <summary>
    /// Raised only by the parameterless constructor, so copies made by the copy constructor or
    /// Clone do not fire it.
    /// </summary>
    public static Action<clFacePartProbability> OnObjectCreated; 
    /// <summary>
    /// Maps both the numeric-hash key and the name/type-hash key of each field to the same reader,
    /// so a version-safe stream can be read by either key.
    /// </summary>
    private static Dictionary<string, DReadclFacePartProbabilityField> ReadField = new Dictionary<string, DReadclFacePartProbabilityField>();
    /// <summary>
    /// Zero means "not yet assigned"; HashID fills it on first read.
    /// </summary>
    private int hashID = 0;
    public string EditorObjectName { get; set; }
    /// <summary>
    /// Set by Deserialize when isStatic is true and the tagged data carries StaticObjectID.
    /// </summary>
    public long clFacePartProbability_ObjectID;
    public override int GetHashCode() { return HashID; }
    /// <summary>
    /// The copy constructor never assigns hashID, so a clone gets its identity lazily here on first
    /// access. GetHashCode returns this value, and writers use it as the key in their ObjSet sets
    /// of already-written objects.
    /// </summary>
    public int HashID
    {
      get
      {
         if (hashID == 0)
         System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
         return hashID;
      }
    }

    // PrototypeObject 
    public clFacePartProbability PrototypeObject = null;
    private delegate void DReadclFacePartProbabilityField(GBufferReader br, clFacePartProbability obj);


    // FacePart 
    public clFacePart FacePart = null;


    // Probability 
    public int Probability = 0;


    //Generated
    static clFacePartProbability()
    {
      // Reads FacePart in the same reference encoding SerializeBinVersionSafe writes: -1 means
      // null, -2 means a static id follows, and any other value is a per-stream object index.
      DReadclFacePartProbabilityField readFacePart = ( GBufferReader br, clFacePartProbability obj ) => 
      {
        int count = 0;
        count = br.ReadInt32();
        if (count == -1)
        obj.FacePart = null;
        else  if (count == -2)
        {
                    // A static id of zero, or one missing from ClassCreator.StaticObjects, leaves
                    // FacePart null instead of failing.
                    long staticHashID = br.ReadInt64();
                    if (staticHashID != 0 && ClassCreator.StaticObjects.ContainsKey(staticHashID))
                   obj.FacePart = (clFacePart)ClassCreator.StaticObjects[staticHashID];
          else obj.FacePart = null;
        }
                else if (br.ContainReadObject(count))
        obj.FacePart = (clFacePart)br.GetReadObject(count);
        else 
        {
                  // The stream holds the part's class name here; an unknown name or a type that is
                  // not clFacePart leaves FacePart null, and then no body is read.
                  obj.FacePart = ClassCreator.Create(br.ReadString()) as clFacePart;
          if (obj.FacePart != null)
          {
            // The index is registered before the body is read, so any reference to the same index
            // inside the body resolves to this instance.
            br.AddToReadObject(count, obj.FacePart);
            obj.FacePart.DeserializeBinVersionSafe(br);
          }
        }
      };
      // Both keys point at the same reader; DeserializeFieldVersionSafe tries the first key, then
      // falls back to the second.
      ReadField[Utils.GetHash(4234273877532936041L, 7638995191707756206L)] = readFacePart;
      ReadField[Utils.GetHash("FacePart", "clFacePart")] = readFacePart;

      DReadclFacePartProbabilityField readProbability = ( GBufferReader br, clFacePartProbability obj ) => 
      {
        obj.Probability = br.ReadInt32();
      };
      ReadField[Utils.GetHash(4810734629882296599L, 1L)] = readProbability;
      ReadField[Utils.GetHash("Probability", "int")] = readProbability;
    }

    // Constructor 
    public clFacePartProbability()
    {
      // A new hash is assigned eagerly here, so objects built by this constructor never take the
      // lazy path in HashID.
      hashID = ClassCreator.NewHash;
      if (OnObjectCreated != null)
        OnObjectCreated(this);
    }

    // GetFieldList 
    public virtual void GetFieldList(List<object> list, bool goInDeep = false)
    {
    }

    // GetAbilityFieldList 
    public virtual void GetAbilityFieldList(List<object> list, bool goInDeep= false)
    {
    }

    //Destructor 
    ~clFacePartProbability()
    {
    }

    // CopyFrom 
    public void CopyFrom(clFacePartProbability obj)
    {
      // Shallow copy: FacePart is shared, not cloned, and hashID and the object id are left
      // untouched; a null source is ignored.
      if (obj == null)
        return;

      FacePart = obj.FacePart;
      Probability = obj.Probability;
    }

    // Constructor clFacePartProbability 
    public clFacePartProbability(clFacePartProbability obj)
    {
      // Both branches copy the reference, so the clone shares FacePart with the source whether or
      // not the part is registered as static.
      if (obj == null)
        return;
      if (obj.FacePart != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.FacePart.Static_ObjectID))
        {
          FacePart = obj.FacePart;
        }
        else
        {
          FacePart = obj.FacePart;
        }
      }
      else
        FacePart = null;
      Probability = obj.Probability;
    }

    // Clear 
    public void Clear()
    {
      // Clone and CopyFrom share the part, so only the reference is dropped and the part keeps its
      // values for every other owner.
      FacePart = null;
      Probability = 0;
    }

    // Clone 
    public clFacePartProbability Clone()
    {
      // Shares FacePart with this object (see the copy constructor), so changes made to the part
      // through either object are seen by both.
      return new clFacePartProbability(this);
    }


    // Serialize to file
    public void SerializeToBinFile(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBin());
    }


    // Serialize to file with zip
    public void SerializeToBinFileZip(string fileName)
    {
      // Writes the same bytes as SerializeToBinFile after Utils.CompressData; read them back with
      // DeserializeFromBinFileZip.
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }


    // Serialize to array of byte
    public byte[] SerializeBin()
    {
      // The returned bytes start with the class name, which the byte[] overloads of DeserializeBin
      // and DeserializeObject skip before reading fields.
      using(GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return bw.ToArray();
      }
    }


    // Serialize to array of byte with zip
    public byte[] SerializeBinZip()
    {
      using(GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }


    // Serialize to GBufferWriter
    public void SerializeBin(GBufferWriter bw)
    {
      // Field order here (reference code, optional body, then Probability) must match
      // DeserializeBin exactly, because this format has no field keys.
      bw.Write("clFacePartProbability");
      if (FacePart == null)
        bw.Write(-1); 
      else if (FacePart.Static_ObjectID != 0)
      {
        // -2 is followed by an Int64 id. For example, a part with static id 42 is written as -2,
        // then 42, and the reader looks 42 up in ClassCreator.StaticObjects.
        bw.Write(-2); 
        bw.Write(FacePart.Static_ObjectID);
      }
      else 
      {
        // Non-static parts are keyed by HashID. The first time a given hash appears in this
        // writer, the body follows; later occurrences write only the hash, and the reader reuses
        // the instance it stored under it.
        int index = FacePart.HashID;
        bw.Write(index);
        if (!bw.ContainSavedObject(index))
        {
          bw.AddToSaveObject(index);
          FacePart.SerializeBin(bw);
        }
      }
      // Probability always follows the FacePart encoding, even when FacePart is null.
      bw.Write(Probability);
    }


    // Serialize to file (using Version Safe)
    public void SerializeToBinFileVersionSafe(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }


    // Serialize to file with zip (using Version Safe)
    public void SerializeToBinFileVersionSafeZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }


    // Serialize to array of byte (using Version Safe)
    public byte[] SerializeBinVersionSafe()
    {
      using(GBufferWriter bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        return bw.ToArray();
      }
    }


    // Serialize to array of byte (using Version Safe) + zip
    public byte[] SerializeBinVersionSafeZip()
    {
      using(GBufferWriter bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }


    // Serialize to GBufferWriter (using Version Safe)
    public void SerializeBinVersionSafe(GBufferWriter bw)
    {
      // Layout: class name, block count, then per field a numeric-hash key, a name/type-hash key,
      // an end-offset slot and the value. A reader can skip any field it does not know.
      bw.Write("clFacePartProbability");
      // The block count must equal the number of field blocks written below, because
      // DeserializeBinVersionSafe reads exactly that many.
      bw.Write(2);
      bw.Write(Utils.GetHash(4234273877532936041L, 7638995191707756206L));
      bw.Write(Utils.GetHash("FacePart", "clFacePart"));
      // The current position is written only to reserve the slot; it is overwritten once the
      // field's end position is known.
      int currBlockPosition = bw.Position;
      bw.Write(currBlockPosition);
      if (FacePart == null)
        bw.Write(-1); 
      else if (FacePart.Static_ObjectID != 0)
      {
        bw.Write(-2); 
        bw.Write(FacePart.Static_ObjectID);
      }
      else 
      {
        int index = FacePart.HashID;
        bw.Write(index);
        if (!bw.ContainSavedObject(index))
        {
          bw.AddToSaveObject(index);
          FacePart.SerializeBinVersionSafe(bw);
        }
      }
      // Back-patch: if the slot sits at position 100 and the field ends at 130, the writer seeks
      // to 100, writes 130, then returns to 130. A reader that does not recognise the field jumps
      // straight to 130.
      int block2Position = bw.Position;
      bw.Position = currBlockPosition; 
      bw.Write(block2Position);
      bw.Position = block2Position;
      // Second block, with the same key pair that the static constructor registered for the
      // Probability reader.
      bw.Write(Utils.GetHash(4810734629882296599L, 1L));
        bw.Write(Utils.GetHash("Probability", "int"));
      currBlockPosition = bw.Position;
      bw.Write(currBlockPosition);
      bw.Write(Probability);
      block2Position = bw.Position;
      bw.Position = currBlockPosition; 
      bw.Write(block2Position);
      bw.Position = block2Position;
    }


    // Deserialize from file
    public void DeserializeFromBinFile(string fileName)
    {
      // A missing file is silently ignored and leaves the object unchanged; the same holds for the
      // other file-based loaders.
      if (File.Exists(fileName))
      {
        DeserializeBin(File.ReadAllBytes(fileName));
      }
    }


    // Deserialize from file with zip
    public void DeserializeFromBinFileZip(string fileName)
    {
      if (File.Exists(fileName))
      {
        DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }


    // Deserialize from array of byte
    public void DeserializeBin(byte[] data)
    {
      using(GBufferReader br = new GBufferReader(data, 0))
      {
        // Skips the class name that SerializeBin(bw) writes first; DeserializeBin(br) expects the
        // reader to be already past it.
        br.ReadString();
        DeserializeBin(br);
      }
    }


    // Deserialize from array of byte with zip
    public void DeserializeBinZip(byte[] data)
    {
      byte[] dataComp = Utils.DecompressData(data);
      using(GBufferReader br = new GBufferReader(dataComp, 0))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }


    // Deserialize from GBufferReader
    public void DeserializeBin(GBufferReader br)
    {
      // Mirror of SerializeBin(bw): -1 means null, -2 means a static id follows, and any other
      // value is an object index already seen or followed by a class name and body.
      int count = 0;
      count = br.ReadInt32();
      if (count == -1)
        FacePart = null;
      else  if (count == -2)
      {
        long hashID = br.ReadInt64();
        if (hashID != 0 && ClassCreator.StaticObjects.ContainsKey(hashID))
          FacePart = (clFacePart)ClassCreator.StaticObjects[hashID];
        else FacePart = null;
      }
      else if (br.ContainReadObject(count))
        FacePart = (clFacePart)br.GetReadObject(count);
      else 
      {
        // An unknown class name leaves FacePart null without consuming the body, so any bytes that
        // follow are read at the wrong offset.
        FacePart = ClassCreator.Create(br.ReadString()) as clFacePart;
        if (FacePart != null)
        {
          br.AddToReadObject(count, FacePart);
          FacePart.DeserializeBin(br);
        }
      }
      // Read last, matching the write order in SerializeBin.
      Probability = br.ReadInt32();
    }


    // Deserialize from array of byte (Static function)
    public static clFacePartProbability DeserializeObject(byte[] data)
    {
      using(GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObject(br);
      }
    }


    // Deserialize from GBufferReader (Static function)
    public static clFacePartProbability DeserializeObject(GBufferReader br)
    {
      // Building through the parameterless constructor fires OnObjectCreated before any field is
      // filled.
      clFacePartProbability tmp = new clFacePartProbability();
      tmp.DeserializeBin(br);
      return tmp;
    }


    // Deserialize from GBufferReader (using Version Safe)
    public bool DeserializeBinVersionSafe(GBufferReader br)
    {
      // Any exception ends reading, is logged through Error.AddError and yields false; fields read
      // before the failure keep their new values.
      bool result = true;
      try
      {
        int count = br.ReadInt32();
        for (int blockID = 0; blockID < count; blockID++)
        {
          DeserializeFieldVersionSafe(br);
        }
      }
      catch (Exception e)
      {
        result = false;
        Error.AddError(e.Message,"");
      }
      return result;
    }


    // Deserialize from GBufferReader (using Version Safe)
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
      // Reads the two keys and the end offset that SerializeBinVersionSafe wrote for one block;
      // the value follows.
      string fieldID = br.ReadString();
      string fieldName = br.ReadString();
      int currPosition = br.ReadInt32();

      // The numeric-hash key is tried first, so a renamed field can still be found while its
      // numeric key is unchanged.
      if (ReadField.ContainsKey(fieldID))
        ReadField[fieldID](br, this);
      else
      {
        Error.AddError("DeserializeBinVersionSafe: HashID clFacePartProbability."+fieldName+" not found. Try load by hashName...","");
        
        // fieldName holds the second key (the name/type hash), so this lookup matches fields whose
        // numeric key changed but whose name and type did not.
        if (ReadField.ContainsKey(fieldName))
          ReadField[fieldName](br, this);
        else
        {
            Error.AddError("DeserializeBinVersionSafe: HashName clFacePartProbability."+fieldName+" not found. Goto next field.","");
            // No reader knows the field, so the value is skipped by jumping to the end offset
            // stored in its block.
            br.Position = currPosition;
        }
      }
    }


    // Deserialize from file (using Version Safe)
    public void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if (File.Exists(fileName))
      {
        // Decompresses the file bytes and passes them to DeserializeBinVersionSafe(byte[]), which
        // skips the leading class name.
        DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }


    // Deserialize from file (using Version Safe)
    public void DeserializeFromBinFileVersionSafe(string fileName)
    {
      if (File.Exists(fileName))
      {
        DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
      }
    }


    // Deserialize from array of byte (using Version Safe)
    public void DeserializeBinVersionSafe(byte[] data)
    {
      using(GBufferReader br = new GBufferReader(data, 0))
      {
        // Skips the class name that SerializeBinVersionSafe(bw) writes before the block count.
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }


    // Deserialize from array of byte (using Version Safe) + zip
    public void DeserializeBinVersionSafeZip(byte[] data)
    {
      byte[] dataComp = Utils.DecompressData(data);
      using(GBufferReader br = new GBufferReader(dataComp, 0))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }


    // Deserialize from array of byte (using Version Safe) (Static function)
    public static clFacePartProbability DeserializeObjectVersionSafe(byte[] data)
    {
      using(GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
      }
    }


    // Deserialize from GBufferReader (using Version Safe) (Static function)
    public static clFacePartProbability DeserializeObjectVersionSafe(GBufferReader br)
    {
      // The bool result of the version-safe read is discarded, so a partly read object is returned
      // without any signal.
      clFacePartProbability tmp = new clFacePartProbability();
      tmp.DeserializeBinVersionSafe(br);
      return tmp;
    }


    // Increase MaxValue on calculation maxsize
    public void CalcMaxSize(ProgressCalc pc)
    {
      // Mirrors the items Save writes: one unit for the opening item, one per property item
      // through IncMax, a nested count for a part written in full, and one for the closing item.
      // For example, FacePart null and Probability 5 give three units.
      pc.MaxValue += 1;
      if (FacePart != null)
      {
        if (FacePart.clFacePart_ObjectID != 0)
        {
          pc.IncMax(1);
        } else
        {
          // Uses the same ObjSet hash-code test as Save, so a shared part is counted in full once
          // and as a single reference item afterwards.
          if (!pc.ObjSet.Contains(FacePart.GetHashCode()))
          {
            pc.ObjSet.Add(FacePart.GetHashCode());
            FacePart.CalcMaxSize(pc);
          }
          else
            pc.IncMax(1);
        }
      }
      // Counted only when nonzero, because Save omits a zero Probability.
      if (Probability != 0) pc.IncMax(1);
      pc.MaxValue += 1;
    }

    // Save to *.bin file
    public void Save(string fileName, ProgressCalc prg = null)
    {
      // The progress maximum must be computed before saving, so progress can be measured against
      // it as items are written.
      if (prg != null) CalcMaxSize(prg);
      byte[] data = null;
      using(FileStringSaver sr = new FileStringSaver(prg))
      {
        // The hash is written as the unsigned form of GetHashCode, so a negative hash such as -1
        // becomes 4294967295, matching the uint.TryParse in Load.
        Save(sr, "clFacePartProbability", "3EC329A84B061C0E", ((uint)GetHashCode()).ToString());
        data = sr.ToArray();
      }
      File.WriteAllBytes(fileName, data);
    }

    // Save to *.str file
    public void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if (prg != null) CalcMaxSize(prg);
      // Unlike Save, the saver is given the file name and writes the file itself; no byte array is
      // built here.
      using(FileStringSaver sr = new FileStringSaver(fileName, prg))
      {
        Save(sr, "clFacePartProbability", "3EC329A84B061C0E", ((uint)GetHashCode()).ToString());
      }
    }

    // Save to *.str file
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      // An empty objID writes a bare opening item with no class or field id. A non-empty objID
      // also records the class and field ids, which the parent's Load uses to pick the case and
      // check the type.
      if (objID != "")
        fs.Write(new FSItem('O') 
        { Name = objName, FieldType = "Class", ClassID = "3EC329A84B061C0E" , FieldID = objID, KeyValue = key, Hash = objHash});
      else
        fs.Write(new FSItem('O') 
        { Name = objName , KeyValue = key, Hash = objHash});
      if (FacePart != null)
      {
        if (FacePart.clFacePart_ObjectID != 0)
        {
          fs.Write(new FSItem('P') 
          { Name = "FacePart", ClassID = "6A0329A75AA866AE", FieldType = "Class"  , FieldID = "3AC329A850110769", StaticID = FacePart.clFacePart_ObjectID.ToString()});
        } else
        {
          // First sight of a non-static part writes it in full as a nested object. Later
          // occurrences write a 'P' item carrying only its hash, which Load resolves through
          // sr.Objects.
          if (!fs.ObjSet.Contains(FacePart.GetHashCode()))
          {
            fs.ObjSet.Add(FacePart.GetHashCode());
            FacePart.Save(fs, "FacePart", "3AC329A850110769", ((uint)FacePart.GetHashCode()).ToString());
          }
          else
            fs.Write(new FSItem('P') 
            { Name = "FacePart", Hash = ((uint)FacePart.GetHashCode()).ToString(), ClassID = "6A0329A75AA866AE", FieldType = "Class"  , FieldID = "3AC329A850110769"});
        }
      }
    // A zero Probability is not written; loading such data into a reused object keeps that
    // object's earlier Probability.
    if (Probability != 0)
      fs.Write(new FSItem('P') 
      { Name = "Probability" , FieldType = "Int", FieldID = "42C329A852CDF917",  Value = Probability.ToString()});
      // The closing item ends this object's Load loop; a parent that called Load on a nested part
      // then continues with its own items.
      fs.Write(new FSItem('E') 
      {Name = objName, FieldID = objID});
    }

    // Load from *.bin file
    public void Load(string fileName, ProgressCalc prg = null)
    {
      if (File.Exists(fileName))
      {
        byte[] b = File.ReadAllBytes(fileName);
        using(FileStringLoader sr = new FileStringLoader(b, prg))
        {
          Load(sr);
        }
      }
    }

    // Load from *.str file
    public void LoadStr(string fileName, ProgressCalc prg = null)
    {
      if (File.Exists(fileName))
      {
        using(FileStringLoader sr = new FileStringLoader(fileName, prg))
        {
          Load(sr);
        }
      }
    }

    // Load from *.str file
    public void Load(FileStringLoader sr)
    {
      // Reads items until this object's closing 'E' item or the end of input. The opening item's
      // field id matches no case, so it is passed over.
      while(!sr.EndFile)
      {
        FSItem fsItem = sr.Read();
        if (fsItem.Mode == 'E')
          return;
        switch(fsItem.FieldID)
        {
          case "3AC329A850110769": 
            FSItem itemFacePart_fs_read = fsItem;
            if (fsItem.FieldType == "Class" && fsItem.ClassID == "6A0329A75AA866AE") 
            {
              if (fsItem.Mode == 'E' && fsItem.FieldID=="3AC329A850110769")
                break;
              long clFacePart_staticID = 0;
              uint clFacePart_hash = 0;
              clFacePart clFacePart_tmp = null ;
              // A static id takes precedence over a hash. A static id not found in
              // ClassCreator.StaticObjects falls through to the hash lookup.
              if (!string.IsNullOrEmpty(itemFacePart_fs_read.StaticID) && itemFacePart_fs_read.StaticID !="0")
                long.TryParse(itemFacePart_fs_read.StaticID, out clFacePart_staticID);
              if (clFacePart_staticID !=0 && ClassCreator.StaticObjects.ContainsKey(clFacePart_staticID))
                 clFacePart_tmp = (clFacePart)ClassCreator.StaticObjects[clFacePart_staticID];
             else
              {
                if (!string.IsNullOrEmpty(itemFacePart_fs_read.Hash) && itemFacePart_fs_read.Hash !="0")
                  uint.TryParse(itemFacePart_fs_read.Hash, out clFacePart_hash);
                // A hash already in sr.Objects is reused, so shared parts written once by Save
                // resolve to one instance.
                if (clFacePart_hash!=0 && sr.Exists(clFacePart_hash))
                  clFacePart_tmp = (clFacePart)sr.Objects[clFacePart_hash];
                else
                {
                  // Only a full nested object, not a 'P' reference, builds a new part. It is
                  // registered under its hash before its own Load runs, so references inside it to
                  // the same hash resolve to it.
                  if (fsItem.Mode != 'P')
                  {
                    clFacePart_tmp = new clFacePart();
                    if (clFacePart_hash!=0)
                      sr.Objects[clFacePart_hash] = clFacePart_tmp;
                    clFacePart_tmp.Load(sr);
                  }
                }
              }
              // A 'P' reference whose hash was never loaded leaves clFacePart_tmp null, so
              // FacePart is cleared.
              FacePart = clFacePart_tmp;
            }
            else 
            {
              if (itemFacePart_fs_read.Mode == 'E' && itemFacePart_fs_read.FieldID=="3AC329A850110769")
                break;
              // The field has the expected id but an unexpected type or class, so items are
              // skipped up to this field's closing item or the end of input.
              do
              {
                itemFacePart_fs_read = sr.Read();
              } while ((itemFacePart_fs_read.Mode != 'E' || itemFacePart_fs_read.FieldID!="3AC329A850110769") && !sr.EndFile);
            }
            break;
          case "42C329A852CDF917": 
            FSItem itemProbability_fs_read = fsItem;
            if (fsItem.FieldType == "Int") 
            {
              if (fsItem.Mode == 'E' && fsItem.FieldID=="42C329A852CDF917")
                break;
              // Runs only when the item is present; Save omits zero, so a fresh object keeps its
              // default of 0.
              Probability = itemProbability_fs_read.AsInt();
            }
            else 
            {
              if (itemProbability_fs_read.Mode == 'E' && itemProbability_fs_read.FieldID=="42C329A852CDF917")
                break;
              do
              {
                itemProbability_fs_read = sr.Read();
              } while ((itemProbability_fs_read.Mode != 'E' || itemProbability_fs_read.FieldID!="42C329A852CDF917") && !sr.EndFile);
            }
            break;
        }
      }
    }

    // Load mod from string
    public void LoadMod(string data)
    {
      using(GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject!=null)
        {
          // Only a root object named clFacePartProbability that has at least one field is applied.
          // The root is freed in finally whether applying succeeds or throws.
          ReadItem objSer = sr.RootObject.ReadObject("clFacePartProbability");
          try
          {
            if (objSer != null && objSer.Fields != null && objSer.Fields.Count > 0)
              LoadMod(objSer);
          }
          catch(Exception exc)
          { 
            throw exc; 
          }
          finally
          { 
            sr.RootObject.Free(); 
          }
        }
      }
    }

    // Load mod from ReadItem
    public void LoadMod(ReadItem sr)
    {
      if (sr == null)
        return;
      long staticId_clFacePart_2 = 0;
      ReadItem itemFacePart = null;
      if (sr.Exists("FacePart"))
      {
        itemFacePart = sr.ReadObject("FacePart");
        if (itemFacePart != null)
        {
          // ValueID swaps the reference for a registered static part from AllStaticObjects; an
          // unknown id leaves FacePart unchanged. Without ValueID, the existing part is patched in
          // place instead.
          if (itemFacePart.Exists("ValueID"))
          {
            staticId_clFacePart_2 = itemFacePart.ReadInt64("ValueID");
            if (staticId_clFacePart_2 != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticId_clFacePart_2))
              FacePart = (clFacePart)ClassCreator.AllStaticObjects[staticId_clFacePart_2];
          }
          else
            FacePart.LoadMod(itemFacePart);
        }
      }
      // Probability is changed only when the patch names it; absent fields keep their values.
      if (sr.Exists("Probability"))
        Probability = sr.ReadInt32("Probability");
    }

    // Init mod from string
    public void InitMod(string data)
    {
      using(GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject!=null)
        {
          ReadItem objSer = sr.RootObject.ReadObject("clFacePartProbability");
          try
          {
            if (objSer != null && objSer.Fields != null && objSer.Fields.Count > 0)
              InitMod(objSer);
          }
          catch(Exception exc)
          { 
            throw exc; 
          }
          finally
          { 
            sr.RootObject.Free(); 
          }
        }
      }
    }

    // Init mod from ReadItem
    public void InitMod(ReadItem sr)
    {
      if (sr == null)
        return;
      // Unlike LoadMod, this resolves only a static FacePart by ValueID; it neither patches a
      // nested part nor reads Probability.
      long staticId_clFacePart_2 = 0;
      ReadItem itemFacePart = null;
      if (sr.Exists("FacePart"))
      {
        itemFacePart = sr.ReadObject("FacePart");
        if (itemFacePart != null)
        {
          if (itemFacePart.Exists("ValueID"))
          {
            staticId_clFacePart_2 = itemFacePart.ReadInt64("ValueID");
            if (staticId_clFacePart_2 != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticId_clFacePart_2))
              FacePart = (clFacePart)ClassCreator.AllStaticObjects[staticId_clFacePart_2];
          }
        }
      }
    }

    // Serialize to string
    public string Serialize(string tag_name)
    {
      if (tag_name == "")
        tag_name = "clFacePartProbability";
      using(GStringWriter sw = new GStringWriter())
      {
        Serialize(sw, tag_name);
        return sw.ToString();
      }
    }

    // Serialize to string
    public void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name == "")  
        tag_name = "clFacePartProbability";
      if (sw == null)
        sw = new GStringWriter();
      sw.WriteObject(tag_name);
      // Deserialize(string) checks this value before reading any fields.
      sw.WriteField("ClassID", 4522504253600046094);
      if (FacePart != null)
      {
        if (FacePart.clFacePart_ObjectID != 0)
        {
          sw.WriteField("FacePart.ObjectID", FacePart.clFacePart_ObjectID);
        }
        else 
        {
          // The hash is always written; the nested object follows only the first time this writer
          // sees that hash, and Deserialize reuses the instance stored under it otherwise.
          sw.WriteField("FacePart.Hash", FacePart.GetHashCode());
          if (!sw.ObjSet.Contains(FacePart.GetHashCode()))
          {
            FacePart.Serialize(sw, "FacePart");
            sw.ObjSet.Add(FacePart.GetHashCode());
          }
        }
      }
      // Always written here, even when zero, unlike Save.
      sw.WriteField("Probability", Probability);
      sw.WriteEndObject(tag_name);
    }

    // Deserialize from string
    public static clFacePartProbability Deserialize(string data, string tag_name, bool isStatic=false)
    {
      if (tag_name == "")
        tag_name = "clFacePartProbability";
      using(GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject!=null)
        {
          // Reads the element named tag_name, or clFacePartProbability when tag_name is empty.
          ReadItem objSer = sr.RootObject.ReadObject(tag_name);
          try
          {
            if (objSer != null && objSer.Fields != null && objSer.Fields.Count > 0)
            { 
              clFacePartProbability obj = new clFacePartProbability();
              long class_id = objSer.ReadInt64("ClassID");
              // A different ClassID still returns a new object, left with default values rather
              // than null.
              if(class_id==4522504253600046094)
                  obj.Deserialize(objSer, isStatic);
              return obj;
            }
          }
          catch(Exception exc)
          { 
            throw exc; 
          }
          finally
          { 
            sr.RootObject.Free(); 
          }
        }
      }
      // Reached when the text has no root object or the named element is missing or empty.
      return null;
    }

    // Deserialize from string
    public void Deserialize(ReadItem sr, bool isStatic=false)
    {
      // FacePart is cleared first, so data that names no part leaves it null rather than keeping
      // an old reference.
      FacePart = null;
      if (sr != null)
      {
        int hash_clFacePart_2= 0;
        long staticId_clFacePart_2= 0;
        // The id is registered only when isStatic is true, and only if no object holds that id
        // yet; the first object registered under an id keeps it.
        if (sr.Exists("StaticObjectID") & isStatic)
        {
          clFacePartProbability_ObjectID = sr.ReadInt64("StaticObjectID");
          if (clFacePartProbability_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clFacePartProbability_ObjectID))
            ClassCreator.AllStaticObjects[clFacePartProbability_ObjectID] = this;
        }
        if (sr.Exists("FacePart.ObjectID"))
        {
          staticId_clFacePart_2 = sr.ReadInt64("FacePart.ObjectID");
          // Resolved against StaticObjects; an unknown or zero id leaves FacePart null.
          if (staticId_clFacePart_2!=0 && ClassCreator.StaticObjects.ContainsKey(staticId_clFacePart_2))
            FacePart = (clFacePart)ClassCreator.StaticObjects[staticId_clFacePart_2];
        } 
        else if (sr.Exists("FacePart") || sr.Exists("FacePart.Hash"))
        {
          hash_clFacePart_2 = sr.ReadInt32("FacePart.Hash");
          // A hash already registered in the shared StringReader is reused, keeping parts shared
          // across the document as Serialize wrote them.
          if (hash_clFacePart_2 != 0 && sr.StringReader.Exists(hash_clFacePart_2))
          {
            FacePart = (clFacePart)sr.StringReader.Objects[hash_clFacePart_2];
          }
          else 
          {
            // An unseen hash builds a new part from the nested FacePart element and registers it
            // afterwards, so later references to the same hash resolve to this instance.
            FacePart = new clFacePart();
            var itemFacePart = sr.ReadObject("FacePart");
            FacePart.Deserialize(itemFacePart, isStatic);
            if (hash_clFacePart_2 != 0)
                  sr.StringReader.Objects[hash_clFacePart_2] = FacePart;
          }
        }
        // Read regardless of whether a FacePart was found.
        Probability = sr.ReadInt32("Probability");
      }
    }
  }
}
