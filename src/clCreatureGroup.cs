/*
 * Holds a creature group: an ID, a list of ability items, two tag IDs that resolve through
 * TagValues into name and description text, and an optional reference to another group. The rest
 * of the code moves that state through plain binary, version-tolerant binary, a line-item text
 * format (Save/Load) and a tagged string format (Serialize/Deserialize), and patches it from mod
 * data (LoadMod/InitMod). Each writer emits a referenced object that has a nonzero static object
 * ID as that ID alone. Other referenced objects are written inline the first time and by hash
 * afterwards, so shared references come back as one instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LogicEngine;
 
namespace LogicEngine
{
    /// <summary>
    /// ID and AbItems are used here but not declared here, so they come through the base type. Each
    /// format override below writes and reads them together with this class's own Name_TagID,
    /// Description_TagID and MainGroup fields.
    /// </summary>
    public class clCreatureGroup : BaseObject, ISerializeBin
    {
        /// <summary>
        /// Static hook fired by the parameterless constructor for each instance it builds, which
        /// includes every object made by the deserializers in this class. The copy constructor does
        /// not call it.
        /// </summary>
        public static Action<clCreatureGroup> OnObjectCreated;
        /// <summary>
        /// When set, Name passes this instance and the text looked up for Name_TagID to this
        /// callback and returns whatever the callback returns instead of the raw text.
        /// </summary>
        public DOnGetTagValue<clCreatureGroup> OnGetTag_Name = null;
        /// <summary>
        /// Key into TagValues for the Name text; it is the stored value in every format. The same
        /// number seeds the numeric field key for Name in the version-safe binary writer and in the
        /// ReadField table.
        /// </summary>
        public long Name_TagID = 3100479182862529113;
        public DOnGetTagValue<clCreatureGroup> OnGetTag_Description = null;
        public long Description_TagID = 2163730488823624601;
        /// <summary>
        /// Optional link to another group. Writers emit it as a static ID when it has one,
        /// otherwise inline once per writer and by hash afterwards, so chains or loops of groups
        /// are not written over and over.
        /// </summary>
        public clCreatureGroup MainGroup = null; //clCreatureGroup
        /// <summary>
        /// Nonzero marks this group as a registered static object. Static_ObjectID returns it, and
        /// every writer then emits only this number instead of the group's contents. Only
        /// Deserialize with isStatic set assigns it here.
        /// </summary>
        public long clCreatureGroup_ObjectID = 0;//Not saved
        /// <summary>
        /// Every deserializer here creates objects through this constructor, so OnObjectCreated
        /// listeners see loaded instances before their fields are filled.
        /// </summary>
        public clCreatureGroup()
        {
          if (OnObjectCreated != null) OnObjectCreated(this);
        }
        public override string EditorObjectName { get; set; }
        /// <summary>
        /// Passes false for goInDeep whatever the caller asked, so the base collects fields without
        /// descending into nested objects. GetAbilityFieldList below forwards the caller's flag
        /// instead.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
          base.GetFieldList(list, false); 
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
          base.GetAbilityFieldList(list, goInDeep);
        }
        ~clCreatureGroup()
        {

        }

        /// <summary>
        /// Assigns obj's references directly instead of cloning like the copy constructor does. The
        /// AbItems list, the tag IDs and MainGroup are taken as they are, and ID is copied too, so
        /// both objects report the same ID afterwards. A null obj leaves this object unchanged.
        /// </summary>
        public void CopyFrom(clCreatureGroup obj)
        {
          if (obj == null) return;
          ID = obj.ID;
          AbItems = obj.AbItems;
          Name_TagID = obj.Name_TagID;
          Description_TagID = obj.Description_TagID;
          MainGroup = obj.MainGroup;
        }
        //=================================================================
        public clCreatureGroup(clCreatureGroup obj)
        {
          // A null source returns early and leaves default fields. Otherwise the copy gets a fresh
          // ID from Uin.NewUIN, so it is distinct from the source. This constructor does not chain
          // to the parameterless one, so OnObjectCreated is not fired for clones.
          if (obj == null) return;
          ID = Uin.NewUIN;
          if (obj.AbItems != null)
          {
            // Builds a new list with the same length and order. Items registered in
            // ClassCreator.StaticObjects under their static ID are shared, other items are cloned
            // through the clAbilityItem copy constructor, and null slots stay null. For example,
            // [static A, null, B] becomes [A, null, copy of B].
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
                  AbItems.Add(new clAbilityItem(obj.AbItems[i]));
              }
              else
                AbItems.Add(null);
            }
          }
          else
            AbItems = null;
          // The tag IDs are plain numbers, so the clone resolves to the same Name and Description
          // text as the source.
          Name_TagID = obj.Name_TagID;
          Description_TagID = obj.Description_TagID;
          // Both branches assign the same reference, so the clone points at the source's own
          // MainGroup whether or not that group is static.
          if (obj.MainGroup != null)
          {
            if (ClassCreator.StaticObjects.ContainsKey(obj.MainGroup.Static_ObjectID))
            {
              MainGroup = obj.MainGroup;
            }
            else
              MainGroup = obj.MainGroup;
          }
          else
            MainGroup = null;
        }
        //-----------------------------------------------------------------
        public override void Clear()
        {
          // Clears the referenced group before clearing this object's base state, so clearing
          // walks up the MainGroup chain.
          if (MainGroup != null) MainGroup.Clear();
          base.Clear();
        }
        public clCreatureGroup Clone()
        {
          // Goes through the copy constructor, so the result has a new ID and cloned non-static
          // ability items but shares MainGroup.
          return new clCreatureGroup(this);
        }
//=================================================================
      public string Name { get { if(OnGetTag_Name == null) return TagValues.GetValue(Name_TagID); return OnGetTag_Name(this, TagValues.GetValue(Name_TagID)); } }
      /// <summary>
      /// Name and Description both look up their tag ID in TagValues on every read rather than
      /// caching text. An installed OnGetTag callback receives that looked-up text and can replace
      /// it.
      /// </summary>
      public string Description { get { if(OnGetTag_Description == null) return TagValues.GetValue(Description_TagID); return OnGetTag_Description(this, TagValues.GetValue(Description_TagID)); } }
      
        
        /// <summary>
        /// The binary writers test this value: nonzero makes them emit a -2 marker plus this number
        /// in place of the group's fields.
        /// </summary>
        public override long Static_ObjectID { get { return clCreatureGroup_ObjectID; } }
//=================================================================
        public override void SerializeToBinFile(string fileName)
        {
          File.WriteAllBytes(fileName, SerializeBin());
        }
//=================================================================
        public override void SerializeToBinFileZip(string fileName)
        {
            // The bytes are compressed with Utils.CompressData; DeserializeFromBinFileZip reverses
            // this by decompressing before parsing.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
//=================================================================
        public override byte[] SerializeBin()
        {
            // SerializeBin(bw) writes the class name header itself. The byte-array readers skip
            // that header with ReadString before calling DeserializeBin(br).
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
//=================================================================
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
//=================================================================
        public override void SerializeBin(GBufferWriter bw)
      {
        // Fixed-order layout: class name, ID, AbItems, Name_TagID, Description_TagID, MainGroup.
        // DeserializeBin(br) reads the same order with no field markers, so any added, removed or
        // reordered field here has to be mirrored there, or older data becomes unreadable.
        bw.Write("clCreatureGroup");
        bw.Write(ID);
          int hash = 0;
          // The list count slot doubles as a null marker: -1 means a null list, otherwise it holds
          // the element count. Each element then gets -1 for null, -2 plus a long static ID, or
          // the item's HashID as an int.
          if (AbItems == null)
            bw.Write((int)-1);
          else
          {
            bw.Write((int)AbItems.Count);
            for (int i = 0; i < AbItems.Count; i++)
            {
              if (AbItems[i] == null)
                bw.Write((int)-1);
              else if (AbItems[i].Static_ObjectID != 0)
              {
                bw.Write((int)-2);
                bw.Write((long)AbItems[i].Static_ObjectID);
              }
              else
              {
                // The HashID is cast to int and written as the reference. The full item follows
                // only if this writer has not yet recorded that hash. A later reference to the
                // same item writes just the hash, and the reader maps it back to the object it
                // already built.
                hash = (int)AbItems[i].HashID;
                bw.Write((int)hash);
                if (!bw.ContainSavedObject(hash))
                {
                  // The hash is recorded before the nested write. A reference back to this item
                  // from inside its own data is then written as a hash instead of recursing again.
                  bw.AddToSaveObject(hash);
                  AbItems[i].SerializeBin(bw);
                }
              }
            }
          }
        // Both tag IDs are written unconditionally as longs, zero included.
        bw.Write(Name_TagID); 
        bw.Write(Description_TagID); 
          hash = 0;
          // MainGroup uses the same encoding as a list element: -1 for null, -2 plus a static ID,
          // or a hash that is followed by the group's fields the first time this writer sees it.
          if (MainGroup == null)
            bw.Write((int)-1);
          else if (MainGroup.Static_ObjectID != 0)
          {
            bw.Write((int)-2);
            bw.Write((long)MainGroup.Static_ObjectID);
          }
          else
          {
            hash = (int)MainGroup.HashID;
            bw.Write((int)hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              // The nested call writes its own "clCreatureGroup" header first. DeserializeBin
              // reads that string and passes it to ClassCreator.Create to choose the type to
              // build.
              MainGroup.SerializeBin(bw);
            }
          }
      }
//=================================================================
      public override void SerializeToBinFileVersionSafe(string fileName)
      {
          File.WriteAllBytes(fileName, SerializeBinVersionSafe());
      }
//=================================================================
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
//=================================================================
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
//=================================================================
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
//=================================================================
        public override void SerializeBinVersionSafe(GBufferWriter bw)
      {
        // Version-tolerant layout: class name, field count, then for each field a numeric-hash key
        // string, a name/type key string, an int end offset and the value. The offset slot is
        // filled with a placeholder, and after the value is written the writer seeks back and
        // stores where the value ended. A reader that does not recognize the field can then jump
        // straight past it.
        bw.Write("clCreatureGroup");
        // Must equal the number of field blocks written below (ID, AbItems, Name, Description,
        // MainGroup), because DeserializeBinVersionSafe loops exactly this many times.
        bw.Write((int)5);//static field count
          // Each field carries two keys: Utils.GetHash of two fixed numbers and Utils.GetHash of
          // the field name and type text. The static constructor registers a reader under both,
          // and the reader tries the first key before the second, so the pairs here must match
          // those entries exactly.
          bw.Write(Utils.GetHash(3567536618255688389,8));
          bw.Write(Utils.GetHash("ID", "long"));
          // Back-patch example: if the offset slot starts at position 100 and the ID value ends at
          // 112, the writer seeks to 100, stores 112, and seeks back to 112 before the next field.
          int pos1 = bw.Position;
          bw.Write(pos1);
          bw.Write(ID);
          int pos2 = bw.Position;
          bw.Position = pos1;
          bw.Write(pos2);
          bw.Position = pos2;
          bw.Write(Utils.GetHash(1682656075673432178,4276729068579514985));
          // The AbItems block keeps the plain binary reference encoding inside the
          // offset-delimited region, so an unknown reader can still skip the whole list in one
          // seek.
          bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
          pos1 = bw.Position;
          bw.Write(pos1);
          int hash = 0;
          if (AbItems == null)
            bw.Write((int)-1);
          else
          {
            bw.Write((int)AbItems.Count);
            for (int i = 0; i < AbItems.Count; i++)
            {
              if (AbItems[i] == null)
                bw.Write((int)-1);
              else if (AbItems[i].Static_ObjectID != 0)
              {
                bw.Write((int)-2);
                bw.Write((long)AbItems[i].Static_ObjectID);
              }
              else
              {
                hash = (int)AbItems[i].HashID;
                bw.Write((int)hash);
                if (!bw.ContainSavedObject(hash))
                {
                  bw.AddToSaveObject(hash);
                  // Nested items are written with their version-safe writer so the whole object
                  // graph stays in one format.
                  AbItems[i].SerializeBinVersionSafe(bw);
                }
              }
            }
          }
          pos2 = bw.Position;
          bw.Position = pos1;
          bw.Write(pos2);
          bw.Position = pos2;
          bw.Write(Utils.GetHash(3100479182862529113,8));
          bw.Write(Utils.GetHash("Name", "long"));
          pos1 = bw.Position;
          bw.Write(pos1);
        // The name key text says long because only the tag ID is stored; the resolved text is
        // never written.
        bw.Write(Name_TagID);
          pos2 = bw.Position;
          bw.Position = pos1;
          bw.Write(pos2);
          bw.Position = pos2;
          bw.Write(Utils.GetHash(2163730488823624601,8));
          bw.Write(Utils.GetHash("Description", "long"));
          pos1 = bw.Position;
          bw.Write(pos1);
        bw.Write(Description_TagID);
          pos2 = bw.Position;
          bw.Position = pos1;
          bw.Write(pos2);
          bw.Position = pos2;
          // MainGroup's block is written last; its end offset is back-patched after any nested
          // group has been fully written.
          bw.Write(Utils.GetHash(1587269780593947865,6271013257079926856));
          bw.Write(Utils.GetHash("MainGroup", "clCreatureGroup"));
          pos1 = bw.Position;
          bw.Write(pos1);
          hash = 0;
          if (MainGroup == null)
            bw.Write((int)-1);
          else if (MainGroup.Static_ObjectID != 0)
          {
            bw.Write((int)-2);
            bw.Write((long)MainGroup.Static_ObjectID);
          }
          else
          {
            hash = (int)MainGroup.HashID;
            bw.Write((int)hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              // The nested group writes its own header and field count, which matches the
              // MainGroup reader in ReadField when it calls DeserializeBinVersionSafe.
              MainGroup.SerializeBinVersionSafe(bw);
            }
          }
          pos2 = bw.Position;
          bw.Position = pos1;
          bw.Write(pos2);
          bw.Position = pos2;
     }
//=================================================================
        public override void DeserializeFromBinFile(string fileName)
        {
          // A missing file leaves the object unchanged and reports nothing.
          if (File.Exists(fileName))
          {
            DeserializeBin(File.ReadAllBytes(fileName));
          }
        }
//=================================================================
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
              DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
//=================================================================
        public override void DeserializeBin(byte[] data)
        {
            // The leading class name is read and discarded without comparing it to
            // clCreatureGroup, then fields are read in place.
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
//=================================================================
        public override void DeserializeBinZip(byte[] data)
        {
            byte[] w = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(w))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
//=================================================================
        public override void DeserializeBin(GBufferReader br)
      {
        // Expects the stream to be positioned just past the class name. hashPos first holds the
        // AbItems count, or -1 for a null list, and hash is reused for each element marker and
        // then for MainGroup.
        int hash = 0;
        int hashPos = 0;
        ID = br.ReadInt64();
        hashPos = br.ReadInt32();
        if (hashPos == -1)
          AbItems = null;
        else
        {
          AbItems = new List<clAbilityItem>();
          for (int i = 0; i < hashPos; i++)
          {
            hash = br.ReadInt32();
            if (hash == -1)
              AbItems.Add(null);
            else if (hash == -2)
            {
              // A static reference resolves through ClassCreator.StaticObjects. An ID of zero, or
              // one not registered when loading happens, leaves a null slot, so static objects
              // need to be registered before binary data that points at them is read.
              long static_oid = br.ReadInt64();
              if (static_oid != 0 && ClassCreator.StaticObjects.ContainsKey(static_oid))
                AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_oid]);
              else
                AbItems.Add(null);
            }
            else if (br.ContainReadObject(hash))
              AbItems.Add((clAbilityItem)br.GetReadObject(hash));
            else
            {
              // For a first occurrence, the stored class name picks the concrete type through
              // ClassCreator.Create. The object is registered under its hash before its fields are
              // read, so later or nested references with that hash resolve to this same instance.
              // A name that does not yield a clAbilityItem adds a null slot.
              clAbilityItem obj1 = ClassCreator.Create(br.ReadString()) as clAbilityItem;
              if (obj1 != null)
              {
                br.AddToReadObject(hash, obj1);
                obj1.DeserializeBin(br);
              }
              AbItems.Add(obj1);
            }
          }
        }
        // The tag IDs sit between the list and MainGroup, matching the writer's order.
        Name_TagID = br.ReadInt64();
        Description_TagID = br.ReadInt64();
        // MainGroup uses the same four cases as list elements: -1 null, -2 static ID, a hash
        // already read, or a new object read inline.
        hash = br.ReadInt32();
        if (hash == -1)
          MainGroup = null;
        else if (hash == -2)
        {
          long static_oid = br.ReadInt64();
          if (static_oid != 0 && ClassCreator.StaticObjects.ContainsKey(static_oid))
            MainGroup = (clCreatureGroup)ClassCreator.StaticObjects[static_oid];
          else
            MainGroup = null;
        }
        else if (br.ContainReadObject(hash))
          MainGroup = (clCreatureGroup)br.GetReadObject(hash);
        else
        {
          // The as-cast lets the stream name any type that ClassCreator.Create can build. A result
          // that is not a clCreatureGroup leaves MainGroup null, and no fields are read for it.
          MainGroup = ClassCreator.Create(br.ReadString()) as clCreatureGroup;
          if (MainGroup != null)
          {
            br.AddToReadObject(hash, MainGroup);
            MainGroup.DeserializeBin(br);
          }
        }
    }
//=================================================================
      public static clCreatureGroup DeserializeObject(byte[] data)
      {
          using (GBufferReader br = new GBufferReader(data))
          {
              br.ReadString();
              return DeserializeObject(br);
          }
      }
//=================================================================
      public static clCreatureGroup DeserializeObject(GBufferReader br)
      {
        // Builds through the parameterless constructor, so OnObjectCreated fires before any field
        // is filled, then reads in plain binary order.
        clCreatureGroup obj = new clCreatureGroup();
        obj.DeserializeBin(br);
        return obj;
      }
//=================================================================
        public override bool DeserializeBinVersionSafe(GBufferReader br)
      {
         // Reads the field count written by SerializeBinVersionSafe and handles that many field
         // blocks. Any exception is recorded through Error.AddError and turned into a false
         // result, and fields read before the failure keep their new values.
         bool res = true;
         try{
            int count = br.ReadInt32();
            for(int i = 0; i < count; i++)
            {
              DeserializeFieldVersionSafe(br);  
            }
         }
         catch(Exception e)
         {
           res = false;
           Error.AddError(e.Message);
         }
         return res;
      }
//=================================================================
      private delegate void DReadclCreatureGroupField(GBufferReader br, clCreatureGroup obj);
//-------------------------------------------------------------------
      static Dictionary<string, DReadclCreatureGroupField> ReadField = new Dictionary<string, DReadclCreatureGroupField>();
      /// <summary>
      /// Runs once per type and fills ReadField. Each reader lambda is stored under both its
      /// numeric-hash key and its name/type key, assigned through Field so a single delegate serves
      /// both lookups. Keys must match what SerializeBinVersionSafe writes for the same field.
      /// </summary>
      static clCreatureGroup()
      {
        DReadclCreatureGroupField Field = null;
            ReadField[Utils.GetHash(3567536618255688389, 8)/*ID*/] = Field = (GBufferReader br, clCreatureGroup obj) =>
            {
              obj.ID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("ID", "long")] = Field;

            // Decodes the list like DeserializeBin, except that newly met items are read with
            // DeserializeBinVersionSafe to match the version-safe writer.
            ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)/*AbItems*/] = Field = (GBufferReader br, clCreatureGroup obj) =>
            {
              int hash = 0;
              int hashPos = 0;
              hashPos = br.ReadInt32();
              if (hashPos == -1)
                obj.AbItems = null;
              else
              {
                obj.AbItems = new List<clAbilityItem>();
                for (int i = 0; i < hashPos; i++)
                {
                  hash = br.ReadInt32();
                  if (hash == -1)
                    obj.AbItems.Add(null);
                  else if (hash == -2)
                  {
                    long static_oid = br.ReadInt64();
                    if (static_oid != 0 && ClassCreator.StaticObjects.ContainsKey(static_oid))
                      obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_oid]);
                    else
                      obj.AbItems.Add(null);
                  }
                  else if (br.ContainReadObject(hash))
                    obj.AbItems.Add((clAbilityItem)br.GetReadObject(hash));
                  else
                  {
                    clAbilityItem refObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                    if (refObj != null)
                    {
                      br.AddToReadObject(hash, refObj);
                      refObj.DeserializeBinVersionSafe(br);
                    }
                    obj.AbItems.Add(refObj);
                  }
                }
              }
            };
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = Field;

            ReadField[Utils.GetHash(3100479182862529113, 8)/*Name*/] = Field = (GBufferReader br, clCreatureGroup obj) =>
            {
              obj.Name_TagID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("Name", "long")] = Field;

            ReadField[Utils.GetHash(2163730488823624601, 8)/*Description*/] = Field = (GBufferReader br, clCreatureGroup obj) =>
            {
              obj.Description_TagID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("Description", "long")] = Field;

            // Same four-way reference decoding as the plain reader, recursing through
            // DeserializeBinVersionSafe for a group seen for the first time.
            ReadField[Utils.GetHash(1587269780593947865, 6271013257079926856)/*MainGroup*/] = Field = (GBufferReader br, clCreatureGroup obj) =>
            {
              int hash = 0;
              hash = br.ReadInt32();
              if (hash == -1)
                obj.MainGroup = null;
              else if (hash == -2)
              {
                long static_oid = br.ReadInt64();
                if (static_oid != 0 && ClassCreator.StaticObjects.ContainsKey(static_oid))
                  obj.MainGroup = (clCreatureGroup)ClassCreator.StaticObjects[static_oid];
                else
                  obj.MainGroup = null;
              }
              else if (br.ContainReadObject(hash))
                obj.MainGroup = (clCreatureGroup)br.GetReadObject(hash);
              else
              {
                obj.MainGroup = ClassCreator.Create(br.ReadString()) as clCreatureGroup;
                if (obj.MainGroup != null)
                {
                  br.AddToReadObject(hash, obj.MainGroup);
                  obj.MainGroup.DeserializeBinVersionSafe(br);
                }
              }
            };
            ReadField[Utils.GetHash("MainGroup", "clCreatureGroup")] = Field;        }
//=================================================================
        private void DeserializeFieldVersionSafe(GBufferReader br)
      {
         // Reads the field header in write order: numeric-hash key, name/type key, end offset. It
         // tries the first key, then the second, logging an error each time a key is not found. If
         // neither matches, it seeks to the end offset, skipping the value. A matched field is
         // read by its delegate, and the offset is not checked.
         string hashName = br.ReadString();
         string name = br.ReadString();
         int goToPos = br.ReadInt32();
         if (ReadField.ContainsKey(hashName))
            ReadField[hashName](br, this);
         else
         {
           Error.AddError("DeserializeBinVersionSafe: HashID clCreatureGroup." + name + " not found. Try load by hashName...");
           if (ReadField.ContainsKey(name))
              ReadField[name](br, this);
           else
           {
             Error.AddError("DeserializeBinVersionSafe: HashName clCreatureGroup." + name + " not found. Goto next field.");
             br.Position = goToPos;
           }
         }
      }
//=================================================================
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
              // Decompresses first. The byte-array overload then skips the class name, and the
              // reader overload's true or false result is dropped.
              DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
//=================================================================
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
              DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
//=================================================================
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Skips the class name without checking it, then hands the positioned reader to
                // the counted field loop.
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
//=================================================================
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] w = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(w))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
//=================================================================
      public static clCreatureGroup DeserializeObjectVersionSafe(byte[] data)
      {
          using (GBufferReader br = new GBufferReader(data))
          {
              br.ReadString();
              // Creates a fresh object and fills it through the version-safe reader; a read
              // failure still returns the partly filled object.
              return DeserializeObjectVersionSafe(br);
          }
      }
//=================================================================
      public static clCreatureGroup DeserializeObjectVersionSafe(GBufferReader br)
      {
        clCreatureGroup obj = new clCreatureGroup();
        obj.DeserializeBinVersionSafe(br);
        return obj;
      }
//=================================================================
        public override void CalcMaxSize(ProgressCalc pc)
      {
          // Adds to pc.MaxValue one step for each item Save writes: opener and closer, each
          // nonzero scalar, the list opener, count, slots and list end, and recursion into unseen
          // children. Example: nonzero ID, two static items, both tags nonzero and no MainGroup
          // gives 1+1+1+1+2+1+1+1+1 = 10.
          pc.MaxValue +=1;
          if (ID != 0) pc.IncMax(); //ID
          if (AbItems != null)
          {
            pc.IncMax(); //AbItems object
            pc.IncMax(); //AbItems count
            for (int i = 0; i < AbItems.Count; i++)
            {
              if (AbItems[i] != null)
              {
                if (AbItems[i].clAbilityItem_ObjectID != 0)
                {
                  pc.IncMax(); // use existed static object
                }
                else
                {
                    // Tracks children by GetHashCode, the same value Save puts in fs.ObjSet, so a
                    // shared child is sized once and later references add one step each.
                    if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                    {
                        pc.ObjSet.Add(AbItems[i].GetHashCode());
                        AbItems[i].CalcMaxSize(pc);
                    }
                    else pc.IncMax();
                }
              }
              else
                pc.IncMax(); 
            }
            pc.IncMax(); //AbItems end list
          }
          if (Name_TagID != 0) pc.IncMax(); //Name
          if (Description_TagID != 0) pc.IncMax(); //Description
          if (MainGroup != null)
          {
            if (MainGroup.clCreatureGroup_ObjectID != 0)
            {
                pc.IncMax(); // use existed static object
            }
            else
            {    
              if(!pc.ObjSet.Contains(MainGroup.GetHashCode()))
              {
                pc.ObjSet.Add(MainGroup.GetHashCode());
                MainGroup.CalcMaxSize(pc);
              }
              else pc.IncMax();
            }
          }
          pc.MaxValue+=1;
      }

        public override void Save(string fileName, ProgressCalc prg = null)
      {
          // CalcMaxSize runs before the saver is created with prg, so the progress maximum is set
          // before anything is written.
          if (prg != null) CalcMaxSize(prg);
          byte[] res = null;
          using(FileStringSaver fw = new FileStringSaver(prg))
          {
              // The root's field ID is the class ID and its hash is the unsigned hash code. Output
              // is gathered in memory and written to disk after the saver is done.
              Save(fw, "clCreatureGroup", "57071D550203B048", ((uint)GetHashCode()).ToString());
              res = fw.ToArray();
          }
          File.WriteAllBytes(fileName, res);
      }

        public override void SaveStr(string fileName, ProgressCalc prg = null)
      {
        if (prg != null) CalcMaxSize(prg);
        // Same item stream as Save, but the file name goes to the saver instead of bytes being
        // gathered here.
        using (FileStringSaver fw = new FileStringSaver(fileName, prg))
        {
          Save(fw, "clCreatureGroup", "57071D550203B048", ((uint)GetHashCode()).ToString());
        }
      }

      /// <summary>
      /// Writes an 'O' opener, 'P' items for fields, nested 'O'…'E' blocks for AbItems and for each
      /// child written inline, and an 'E' closer carrying objID. ID and tags are written only when
      /// nonzero, and Load leaves a missing field at whatever value the object already holds.
      /// </summary>
      public override void Save(FileStringSaver fs , string objName, string objID, string objHash, string key = "")
      {
        // List entries pass an empty objID, so their opener carries only the name, key and hash.
        if(objID != "")
          fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "57071D550203B048", FieldID = objID, KeyValue = key, Hash = objHash });
        else
          fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
        if(ID != 0) 
          fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
        if(AbItems != null) 
        {
          // The list opener carries a list type and an element class ID. Load checks both before
          // reading the Count line that follows.
          fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
          fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
          for (int i = 0; i < AbItems.Count; i++)
          {
            if(AbItems[i] != null)
            {
              // A static item becomes a single 'P' with StaticID. An already saved item becomes a
              // 'P' with only its hash, and a null slot becomes a 'P' with Value "null". Load
              // treats any 'P' slot it cannot resolve as null, and an 'O' slot as an inline
              // object.
              if (AbItems[i].clAbilityItem_ObjectID != 0)
              {
                  fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
              }
              else
              {
                if(!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                {
                  // The hash is added before recursing, so a reference back to this item from
                  // inside its own data is written as a hash line.
                  fs.ObjSet.Add(AbItems[i].GetHashCode());
                  AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
                }
                else
                  fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
              }
            }
            else
              fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
          }
          fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
        }
        if(Name_TagID != 0) 
          fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "2B071D63C803B259", Value = Name_TagID.ToString() });
        if(Description_TagID != 0) 
          fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "1E071D6A6803B399", Value = Description_TagID.ToString() });
        if (MainGroup != null)
        {
          if (MainGroup.clCreatureGroup_ObjectID != 0)
          {
              // A static group is written as one 'P' with its static ID plus the class and field
              // IDs, which Load needs in order to match the MainGroup case.
              fs.Write(new FSItem('P') { Name = "MainGroup", ClassID = "57071D550203B048", FieldType = "Class", FieldID = "16071D74AB03B4D9", StaticID = MainGroup.clCreatureGroup_ObjectID.ToString() }); // use existed static object
          }
          else if(!fs.ObjSet.Contains(MainGroup.GetHashCode()))
          {
            fs.ObjSet.Add(MainGroup.GetHashCode());
            MainGroup.Save(fs, "MainGroup", "16071D74AB03B4D9", ((uint)MainGroup.GetHashCode()).ToString());
          }
          else
              fs.Write(new FSItem('P') { Name = "MainGroup", Hash = ((uint)MainGroup.GetHashCode()).ToString(), ClassID = "57071D550203B048", FieldType = "Class", FieldID = "16071D74AB03B4D9" });
        }
        // The closing 'E' is what ends the Load loop for this object.
        fs.Write(new FSItem('E') { Name = objName, FieldID=objID});
      }

      public override void Load(string fileName, ProgressCalc prg = null)
      {
         if (File.Exists(fileName))
         {
             byte[] data = File.ReadAllBytes(fileName);
             // The whole file is read into memory and parsed from the start; prg goes to the
             // loader for progress.
             using (FileStringLoader fr = new FileStringLoader(data, prg))
             {
               Load(fr);
             }
         }
      }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
      {
        if (File.Exists(fileName))
        {
        using (FileStringLoader fr = new FileStringLoader(fileName, prg))
        {
          Load(fr);
        }
       }
      }

        public override void Load(FileStringLoader sr)
        {
            // Reads items until the first 'E' at this level, which closes the current object. The
            // root's opener has the class ID as its FieldID, matches no case and is skipped, and
            // unknown field IDs are skipped one item at a time as well. Nested objects are loaded
            // by recursive calls that consume through their own 'E'.
            while (!sr.EndFile)
            {
                FSItem line = sr.Read();
                if (line.Mode == 'E') return; //end of object
                switch (line.FieldID)
                {
                    case "31826FA7165422C5": //ID
                        // A matching type sets ID. Any other type discards items up to an 'E' with
                        // this field's ID or the end of the file.
                        if (line.FieldType == "Long")
                        {
                            if (line.Mode == 'E' && line.FieldID == "31826FA7165422C5") continue;
                            ID = line.AsLong();
                        }
                        else
                        {
                            if (line.Mode != 'E' || (line.Mode == 'E' && line.FieldID != "31826FA7165422C5"))
                            {
                                do
                                {
                                    line = sr.Read();
                                } while ((line.Mode != 'E' || line.FieldID != "31826FA7165422C5") && !sr.EndFile);
                            }
                        }
                        continue;
                    case "1759FEC925AAF072": //AbItems
                        if (line.ListType == "List" && line.FieldType == "Class" && line.ClassID == "3B59FE6DC544EA69")
                        {
                            // The Count line follows the list opener. A missing or unparsable
                            // count gives 0. The list is filled in advance with nulls so slot i
                            // can be assigned by index, and any slots left after an early list end
                            // stay null.
                            line = sr.Read(); //count
                            int xpc;
                            int.TryParse(line.Value, out xpc);
                            AbItems = new List<clAbilityItem>(new clAbilityItem[xpc]);
                            for (int i = 0; i < xpc; i++)
                            {
                                line = sr.Read();
                                if (line.Mode == 'E' && line.FieldID == "1759FEC925AAF072") break;
                                long sobj_id = 0;
                                uint obj_id = 0;
                                clAbilityItem refObj = null;
                                // Each slot resolves in order: a StaticID found in
                                // ClassCreator.StaticObjects, then a hash of an object this loader
                                // has already read, then an inline 'O' block loaded recursively as
                                // a clAbilityItem. A 'P' line that resolves neither way, including
                                // a "null" value, leaves the slot null.
                                if (!string.IsNullOrEmpty(line.StaticID)  && line.StaticID != "0") long.TryParse(line.StaticID, out sobj_id);
                                if (sobj_id != 0 && ClassCreator.StaticObjects.ContainsKey(sobj_id)) refObj = (clAbilityItem)ClassCreator.StaticObjects[sobj_id];
                                else
                                {
                                    if (!string.IsNullOrEmpty(line.Hash) && line.Hash != "0") uint.TryParse(line.Hash, out obj_id);
                                    if (obj_id != 0 && sr.Exists(obj_id)) refObj = (clAbilityItem)sr.Objects[obj_id];
                                    else
                                    {
                                        if (line.Mode != 'P')
                                        {
                                            refObj = new clAbilityItem();
                                            // Registered under its hash before loading, so nested
                                            // references with the same hash find this instance.
                                            if (obj_id != 0) sr.Objects[obj_id] = refObj;
                                            refObj.Load(sr);
                                        }
                                    }
                                }
                                AbItems[i] = refObj;
                            }
                        }
                        // Reads forward to the list's own 'E' unless the last item read was
                        // already that closer. After an inline last element, the last item read is
                        // that element's opener, so this step consumes the list end. The same step
                        // discards a list whose types did not match.
                        if (line.Mode != 'E' || (line.Mode == 'E' && line.FieldID != "1759FEC925AAF072"))
                        {
                            do
                            {
                                line = sr.Read();
                            } while ((line.Mode != 'E' || line.FieldID != "1759FEC925AAF072") && !sr.EndFile);
                        }
                        continue;
                    case "2B071D63C803B259": //Name
                        if (line.FieldType == "Long")
                        {
                            if (line.Mode == 'E' && line.FieldID == "2B071D63C803B259") continue;
                            Name_TagID = line.AsLong();
                        }
                        else
                        {
                            if (line.Mode != 'E' || (line.Mode == 'E' && line.FieldID != "2B071D63C803B259"))
                            {
                                do
                                {
                                    line = sr.Read();
                                } while ((line.Mode != 'E' || line.FieldID != "2B071D63C803B259") && !sr.EndFile);
                            }
                        }
                        continue;
                    case "1E071D6A6803B399": //Description
                        if (line.FieldType == "Long")
                        {
                            if (line.Mode == 'E' && line.FieldID == "1E071D6A6803B399") continue;
                            Description_TagID = line.AsLong();
                        }
                        else
                        {
                            if (line.Mode != 'E' || (line.Mode == 'E' && line.FieldID != "1E071D6A6803B399"))
                            {
                                do
                                {
                                    line = sr.Read();
                                } while ((line.Mode != 'E' || line.FieldID != "1E071D6A6803B399") && !sr.EndFile);
                            }
                        }
                        continue;
                    case "16071D74AB03B4D9": //MainGroup
                        // Accepts only a class-typed item with this class's ID and resolves it
                        // like a list slot: static ID, known hash, or a new group loaded inline.
                        if (line.FieldType == "Class" && line.ClassID == "57071D550203B048")
                        {
                            if (line.Mode == 'E' && line.FieldID == "16071D74AB03B4D9") continue;
                            long sobj_id = 0;
                            uint obj_id = 0;
                            clCreatureGroup refObj = null;
                            if (!string.IsNullOrEmpty(line.StaticID) && line.StaticID != "0") long.TryParse(line.StaticID, out sobj_id);
                            if (sobj_id != 0 && ClassCreator.StaticObjects.ContainsKey(sobj_id)) refObj = (clCreatureGroup)ClassCreator.StaticObjects[sobj_id];
                            else
                            {
                                if (!string.IsNullOrEmpty(line.Hash) && line.Hash != "0") uint.TryParse(line.Hash, out obj_id);
                                if (obj_id != 0 && sr.Exists(obj_id)) refObj = (clCreatureGroup)sr.Objects[obj_id];
                                else
                                {
                                    if (line.Mode != 'P')
                                    {
                                        // A new group is registered under its hash before its
                                        // Load, so a loop of references that leads back to it
                                        // resolves to this instance.
                                        refObj = new clCreatureGroup();
                                        if (obj_id != 0) sr.Objects[obj_id] = refObj;
                                        refObj.Load(sr);
                                    }
                                }
                            }
                            MainGroup = refObj;
                        }
                        else
                        {
                            if (line.Mode != 'E' || (line.Mode == 'E' && line.FieldID != "16071D74AB03B4D9"))
                            {
                                do
                                {
                                    line = sr.Read();
                                } while ((line.Mode != 'E' || line.FieldID != "16071D74AB03B4D9") && !sr.EndFile);
                            }
                        }
                        continue;
                }
            }
        }//Load

        public override void LoadMod(string data)
      {
         // Parses the text, takes the clCreatureGroup object under the root, and applies it only
         // when it has fields. The root is freed in every case, and exceptions are rethrown to the
         // caller.
         using (GStringReader fw = new GStringReader(data))
         {
           if (fw.RootObject != null)
           {
             ReadItem rs = fw.RootObject.ReadObject("clCreatureGroup");
             try
             {
                 if (rs != null && rs.Fields != null && rs.Fields.Count > 0)
                 {
                   LoadMod(rs);
                 }
             }
             catch(Exception e)
             {
                 throw e;
             }
             finally
             {
                 fw.RootObject.Free();
             }
           }
         }
      }

      public override void LoadMod(ReadItem sr)
      {
        // Patches this object in place: a field changes only when its key is present in sr, so
        // absent keys keep their current values.
        if (sr == null) return;
        int hash = 0;
        long refID = 0;
        ReadItem item = null;//ref item
        ReadItem ff = null;//ref field item
        if(sr.Exists("ID"))
        {
          ID = sr.ReadInt64("ID");
        }
        // Only entries with a nonzero StaticObjectID count. A match by Static_ObjectID among the
        // current items is patched. Otherwise a new item is built from the entry, appended, and
        // registered under that ID in both StaticObjects and AllStaticObjects. Entries without a
        // static ID are ignored, and a non-null AbItems is expected.
        ff = sr.ReadObject("AbItems");
        if (ff != null)
        {
          foreach (KeyValuePair<string, ReadItem> field in ff.Fields)
          {
            long static_item_id = 0;
            if(field.Value.Exists("StaticObjectID")) static_item_id = field.Value.ReadInt64("StaticObjectID");
            if(static_item_id != 0)
            {
              clAbilityItem refObj = null;
              //find child static object
              for(int i2 = 0; i2 < AbItems.Count; i2++)
              {
                if(AbItems[i2] != null && AbItems[i2].Static_ObjectID == static_item_id)
                {
                  refObj = AbItems[i2];
                  break;
                }
              }
              if(refObj != null)
              {
                refObj.LoadMod(field.Value);
              }
              else if(sr.Exists("AbItems")) //create new
              {
                refObj = new clAbilityItem();
                refObj.LoadMod(field.Value);
                AbItems.Add(refObj);
                if(field.Value.Exists("StaticObjectID"))
                {
                  refObj.clAbilityItem_ObjectID = field.Value.ReadInt64("StaticObjectID");
                  ClassCreator.StaticObjects[refObj.clAbilityItem_ObjectID] = refObj;
                  ClassCreator.AllStaticObjects[refObj.clAbilityItem_ObjectID] = refObj;
                }
              }
            }
          }
        }
        if(sr.Exists("Name"))
        {
          Name_TagID = sr.ReadInt64("Name");
        }
        if(sr.Exists("Description"))
        {
          Description_TagID = sr.ReadInt64("Description");
        }
        if(sr.Exists("MainGroup"))
        {
          item = sr.ReadObject("MainGroup");
          if(item != null)
          {
            // ValueID rebinds MainGroup to the group registered in AllStaticObjects, and a zero or
            // unknown ID leaves it unchanged. Without ValueID the current MainGroup is patched in
            // place, so it must already be set.
            if(item.Exists("ValueID"))
            {
              refID = item.ReadInt64("ValueID");
              if(refID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refID)) MainGroup = (clCreatureGroup)ClassCreator.AllStaticObjects[refID];
            }
            else
            {
              MainGroup.LoadMod(item);
            }
          }
        }
      }

      public override void InitMod(string data)
      {
         using (GStringReader fw = new GStringReader(data))
         {
           if (fw.RootObject != null)
           {
            ReadItem rs = fw.RootObject.ReadObject("clCreatureGroup");
            try
            {
                if (rs != null && rs.Fields != null && rs.Fields.Count > 0)
                {
                  InitMod(rs);
                }
            }
            catch(Exception e)
            {
                throw e;
            }
            finally
            {
                fw.RootObject.Free();
            }
           }
         }
      }

      /// <summary>
      /// Narrower than LoadMod: ID and the two tags are ignored, InitMod is forwarded only to
      /// existing items matched by static ID with nothing appended, and MainGroup is only rebound
      /// through ValueID.
      /// </summary>
      public override void InitMod(ReadItem sr)
      {
        if (sr == null) return;
        int hash = 0;
        long refID = 0;
        ReadItem item = null;//ref item
        ReadItem ff = null;//ref field item
        ff = sr.ReadObject("AbItems");
        if (ff != null)
        {
          foreach (KeyValuePair<string, ReadItem> field in ff.Fields)
          {
            long static_item_id = 0;
            if(field.Value.Exists("StaticObjectID")) static_item_id = field.Value.ReadInt64("StaticObjectID");
            if(static_item_id != 0)
            {
              clAbilityItem refObj = null;
              for(int i2 = 0; i2 < AbItems.Count; i2++)
              {
                if(AbItems[i2] != null && AbItems[i2].Static_ObjectID == static_item_id)
                {
                  refObj = AbItems[i2];
                  break;
                }
              }
              if(refObj != null)
              {
                refObj.InitMod(field.Value);
              }
            }
          }
        }
        if(sr.Exists("MainGroup"))
        {
          item = sr.ReadObject("MainGroup");
          if(item != null)
          {
            if(item.Exists("ValueID"))
            {
              refID = item.ReadInt64("ValueID");
              if(refID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refID)) MainGroup = (clCreatureGroup)ClassCreator.AllStaticObjects[refID];
            }
          }
        }
      }

      public override string Serialize(string tag_name)
      {
         // An empty tag name falls back to the class name, so the same default is used when
         // reading back.
         if (tag_name == "") tag_name = "clCreatureGroup";
         using (GStringWriter fw = new GStringWriter())
         {
           Serialize(fw, tag_name);
           return fw.ToString();
         }
      }

      public override void Serialize(GStringWriter sw, string tag_name)
      {
        if (tag_name == "") tag_name = "clCreatureGroup";
        if (sw == null) sw = new GStringWriter();
         // Tagged layout: an object named tag_name with ClassID, ID, an AbItems sub-object holding
         // Count and per-slot ObjectID or Hash keys, Name, Description, and MainGroup as ObjectID
         // or Hash plus an inline object. Deserialize looks up these same keys.
         sw.WriteObject(tag_name);
         // Deserialize(string) compares this value and leaves fields unread when it differs.
         sw.WriteField("ClassID", 6271013257079926856);  
        sw.WriteField("ID", ID);
        if(AbItems != null)
        {
          sw.WriteObject("AbItems");
          sw.WriteField("Count", AbItems.Count);
          for(int i = 0; i < AbItems.Count; i++)
          {
            // Null slots write nothing, and the reader leaves them null in its list filled with
            // nulls in advance. A non-static item writes its hash at every occurrence but its
            // inline object only the first time, and the hash is recorded after the nested write.
            if(AbItems[i] != null)
            {
              if (AbItems[i].clAbilityItem_ObjectID != 0)
              {
                sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
              }
              else
              {
                sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
                if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
                {
                  AbItems[i].Serialize(sw, "AbItems[" + i + "]");
                  sw.ObjSet.Add(AbItems[i].GetHashCode());
                } 
              }
            }
          }
          sw.WriteEndObject("AbItems"); 
        }
        // ID and both tags are written even when zero, unlike Save.
        sw.WriteField("Name", Name_TagID);
        sw.WriteField("Description", Description_TagID);
        if(MainGroup != null)
        {
          if (MainGroup.clCreatureGroup_ObjectID != 0)
          {
            sw.WriteField("MainGroup.ObjectID", MainGroup.clCreatureGroup_ObjectID);
          }
          else
          {
            sw.WriteField("MainGroup.Hash", MainGroup.GetHashCode());
            if (!sw.ObjSet.Contains(MainGroup.GetHashCode()))
            {
              MainGroup.Serialize(sw, "MainGroup"); 
              sw.ObjSet.Add(MainGroup.GetHashCode());
            } 
          }
        }
         sw.WriteEndObject(tag_name); 
      }

      public static clCreatureGroup Deserialize(string data, string tag_name, bool isStatic = false)
      {
        // Returns null when there is no root or the named object is missing or empty. A ClassID
        // mismatch returns a new object with no fields read. Exceptions are rethrown after the
        // root is freed.
        if (tag_name == "") tag_name = "clCreatureGroup";
        using (GStringReader fw = new GStringReader(data))
        {
           if (fw.RootObject != null)
           {
            ReadItem rs = fw.RootObject.ReadObject(tag_name);
            try
            {
                if (rs != null && rs.Fields != null && rs.Fields.Count > 0)
                {
                  clCreatureGroup obj = new clCreatureGroup();
                  long classID = rs.ReadInt64("ClassID");
                  if(classID == 6271013257079926856)
                   obj.Deserialize(rs, isStatic);
                  return obj;
                }
            }
            catch(Exception e)
            {
                throw e;
            }
            finally
            {
                fw.RootObject.Free();
            }
           }
        }
        return null;
      }

      public override void Deserialize(ReadItem sr, bool isStatic = false)
      {
        // Resets AbItems to an empty list and MainGroup to null before reading, so a null sr or a
        // missing AbItems key leaves an empty list rather than null.
        AbItems = new List<clAbilityItem>();
        MainGroup = null;
        if(sr != null)
        {
          int hash = 0;
          long refID = 0;
          ReadItem item = null;//ref item
          ReadItem ff = null;//ref field item
          // Only with isStatic does the object take StaticObjectID as its own static ID, and it
          // registers itself in AllStaticObjects only if that ID is not already present. isStatic
          // is passed on to each nested item and group.
          if (sr.Exists("StaticObjectID") && isStatic)
          {
            clCreatureGroup_ObjectID = sr.ReadInt64("StaticObjectID");
            if(clCreatureGroup_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clCreatureGroup_ObjectID))
                ClassCreator.AllStaticObjects[clCreatureGroup_ObjectID] = this;
          }
          ID = sr.ReadInt64("ID");
          ff = sr.ReadObject("AbItems");
          if(ff != null)
          {
            int cntitem = ff.ReadInt32("Count");
            AbItems = new List<clAbilityItem>(new clAbilityItem[cntitem]);
            for(int i = 0; i < cntitem; i++)
            {
              // Slot resolution: ObjectID looks up ClassCreator.StaticObjects and leaves the slot
              // null if unknown. Otherwise a hash already held by the shared StringReader is
              // reused. Otherwise a new clAbilityItem is read from the inline object and cached
              // under its hash when nonzero. Slots with neither key stay null.
              if(ff.Exists("AbItems[" + i + "].ObjectID"))
              {
                refID = ff.ReadInt64("AbItems[" + i + "].ObjectID");
                if(refID != 0 && ClassCreator.StaticObjects.ContainsKey(refID)) 
                  AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[refID];
              }
              else if(ff.Exists("AbItems[" + i + "]") || ff.Exists("AbItems[" + i + "].Hash"))
              {
                hash = ff.ReadInt32("AbItems[" + i + "].Hash");
                if(hash != 0 && ff.StringReader.Exists(hash))
                {
                  AbItems[i] = (clAbilityItem)ff.StringReader.Objects[hash];
                }
                else
                {
                  AbItems[i] = new clAbilityItem();
                  ReadItem r = ff.ReadObject("AbItems[" + i + "]");
                  AbItems[i].Deserialize(r, isStatic);
                  if(hash != 0) ff.StringReader.Objects[hash] = AbItems[i];
                }
              }
            }
          }
          // ID, Name and Description are read without an Exists check, matching Serialize, which
          // writes them unconditionally.
          Name_TagID = sr.ReadInt64("Name");
          Description_TagID = sr.ReadInt64("Description");
          if(sr.Exists("MainGroup.ObjectID"))
          {
            refID = sr.ReadInt64("MainGroup.ObjectID");
            if(refID != 0 && ClassCreator.StaticObjects.ContainsKey(refID)) 
              MainGroup = (clCreatureGroup)ClassCreator.StaticObjects[refID];
          }
          else  if(sr.Exists("MainGroup") || sr.Exists("MainGroup.Hash"))
          {
                // Same resolution as list slots. When the hash is unknown, a new group is read
                // from the inline MainGroup object and cached after it is filled. A null result
                // from ReadObject gives an empty group with no fields read.
                hash = sr.ReadInt32("MainGroup.Hash");
                if(hash != 0 && sr.StringReader.Exists(hash))
                {
                  MainGroup = (clCreatureGroup)sr.StringReader.Objects[hash];
                }
                else
                {
                  MainGroup = new clCreatureGroup();
                  ReadItem y = sr.ReadObject("MainGroup");
                  MainGroup.Deserialize(y, isStatic);
                  if(hash != 0) sr.StringReader.Objects[hash] = MainGroup;
                }
          }
        }
      }
   } 
}
