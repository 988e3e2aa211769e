/*
 * Holds an object made of an ID, a list of clAbilityItem entries and a tag ID that resolves to a
 * display name, and moves it through several storage forms: plain binary, version-safe binary with
 * per-field keys and end offsets, an FSItem stream for file save and load, a tagged text form read
 * through ReadItem, and partial patches applied by LoadMod and InitMod. Every form encodes list
 * elements in the same three ways: as null, as a reference by static object ID resolved against
 * ClassCreator.StaticObjects, or as a hash whose item data is written once and pointed back to on
 * later occurrences, so items shared within one stream stay shared after reading. Each reader
 * expects exactly the layout its matching writer produces, so a change to one side must be made to
 * the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace LogicEngine
{
    public class clGender : BaseObject, ISerializeBin
    {

       /// <summary>
       /// Static hook invoked with each instance built by the parameterless constructor, which
       /// includes every object made by DeserializeObject and DeserializeObjectVersionSafe, before
       /// any data is read into it; the copy constructor does not call it.
       /// </summary>
       public static Action<clGender> OnObjectCreated = null;

       /// <summary>
       /// Non-zero only after the text Deserialize ran with isStatic and found StaticObjectID;
       /// Static_ObjectID reports this value.
       /// </summary>
       public long clGender_ObjectID = 0;

       /// <summary>
       /// Reader for one field of the version-safe format; it must consume exactly the bytes
       /// SerializeBinVersionSafe wrote for that field's value.
       /// </summary>
       private delegate void DReadclGenderField(GBufferReader br, clGender obj);
       /// <summary>
       /// Filled once by the static constructor, where each field is entered under two keys, so
       /// DeserializeFieldVersionSafe can fall back from the key hash to the name hash.
       /// </summary>
       private static Dictionary<string, DReadclGenderField> ReadField = null;

           // Конструктор класса
            public clGender()
            {
    			  if (OnObjectCreated!=null) OnObjectCreated(this);
	    	}



           public override string ToString()
           {
               // Name resolves the tag through TagValues, so the fallback text appears only when
               // that lookup, or the OnGetTag_Name hook, yields null.
               return this.Name ?? "*No gender name*";
           }

       public override string EditorObjectName { get; set; }

       public override long Static_ObjectID
       {
           get
           {
               return this.clGender_ObjectID;
           }
       }
       /// <summary>
       /// Registers one reader per field written by SerializeBinVersionSafe; a reader that consumes
       /// more or fewer bytes than were written shifts the position for every later field.
       /// </summary>
       static clGender()
       {
           ReadField = new Dictionary<string, DReadclGenderField>();



                         // The chained assignment stores the same lambda under both keys.
                         ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = (br, obj) =>
             { obj.ID = br.ReadInt64(); };


                         ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = (br, obj) =>
             {
               int type = 0;
               int len = 0;
               // A count of -1 marks a null list, while 0 gives an empty list.
               len = br.ReadInt32();
               if (len == -1) obj.AbItems = null;
               else
               {
                   obj.AbItems = new List<clAbilityItem>();
                   for (int i = 0; i < len; i++)
                   {
                       // Element tag: -1 is null, -2 is a reference by static ID, and any other
                       // value is the item's HashID.
                       type = br.ReadInt32();
                       if (type == -1) obj.AbItems.Add(null);
                       else if (type == -2)
                       {
                           long staticObjectID = br.ReadInt64();
                           // A zero or unregistered static ID adds null instead of failing, so the
                           // list keeps its written length.
                           if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticObjectID]);
                           else obj.AbItems.Add(null);
                       }
                       else
                       {
                           // A hash already seen in this stream returns the same instance, so two
                           // slots that held one item on write hold one item after read.
                           if (br.ContainReadObject(type))
                             obj.AbItems.Add((clAbilityItem)br.GetReadObject(type));
                           else {
                             // On first occurrence the stream carries a class name and then the
                             // item's version-safe data; the object is registered under its hash
                             // before that data is read, so references back to it from inside its
                             // own data resolve to it.
                             var _obj = (ClassCreator.Create(br.ReadString()) as clAbilityItem);
                             if (_obj!=null) {
                                 br.AddToReadObject(type, _obj);
                                 _obj.DeserializeBinVersionSafe(br);
                             }
                             obj.AbItems.Add(_obj);
                           }
                       }
                    }
               }
             };


                         // The key names the field Name, but the stored value is the tag ID, never
                         // the resolved text.
                         ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(5495010571768284462L, 8L)] = (br, obj) =>
             { obj.Name_TagID = br.ReadInt64(); };

       }




          public string Name     // (clGender_Name) Имя пола - Имя и Aббревиатура
          { get
               { 
									 // Without a hook the resolved tag text is returned as it is;
									 // with one, the hook receives this object and that text, and
									 // its return value is used instead.
									 if (OnGetTag_Name==null) return TagValues.GetValue(this.Name_TagID);
			                       return OnGetTag_Name(this,TagValues.GetValue(this.Name_TagID));
               }
          }
 
         /// <summary>
         /// Per-instance hook, null by default.
         /// </summary>
         public DOnGetTagValue<clGender> OnGetTag_Name = null;
         /// <summary>
         /// Default tag ID, kept until a reader or the copy constructor assigns another; every
         /// serializer writes this ID, never the resolved name.
         /// </summary>
         public long Name_TagID = 5495010571768284462L;


       public override void GetFieldList(List<object> list, bool goInDeep = false)
       {
           // Passes false whatever goInDeep is, so the base routine is never asked to go deeper
           // from here.
           base.GetFieldList(list, false);
       }

       public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
       {
           base.GetAbilityFieldList(list, goInDeep);
       }

       ~clGender()
       {
       }



    // Копирование данных из другого объекта
    public void CopyFrom(clGender obj)
    {
        // Assigns the source list reference, so both objects then share one list; Name_TagID is
        // left as it was.
        if (obj == null) return;
        this.ID = obj.ID;
        this.AbItems = obj.AbItems;
    }

    // Конструктор с параметром - исходным объектом
    public clGender(clGender obj)
    {
           if (obj == null) return;
           // The copy gets a fresh ID from Uin.NewUIN rather than the source ID.
           this.ID = Uin.NewUIN;
           if (obj.AbItems != null) 
           {
              this.AbItems = new List<clAbilityItem>();
              for (int n=0;n< obj.AbItems.Count;n++)
              {
                if (obj.AbItems[n] != null) 
                {
                    // Items found in the static registry are shared by reference; all others are
                    // duplicated through clAbilityItem's copy constructor, so editing such an item
                    // in the copy leaves the source untouched. Null entries keep their positions.
                    if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[n].Static_ObjectID))
                        this.AbItems.Add(obj.AbItems[n]);
                    else
                        this.AbItems.Add(new clAbilityItem(obj.AbItems[n]));
                }
                else 
                    this.AbItems.Add(null);
              }
           } 
           else this.AbItems = null;
           this.Name_TagID = obj.Name_TagID;
    }

    // Метод, освобождающий память выделенную под клонированный объект
    public override void Clear()
    {
        base.Clear();
    }

    // Клонирование объекта
    public clGender Clone()
    {
        // Goes through the copy constructor, so the clone has a new ID and its own list, sharing
        // only static items.
        return new clGender(this);
    }

  

    public override void SerializeToBinFile(string fileName) //saving
    {
        // The whole payload is built in memory first, then written to the file in one call.
        File.WriteAllBytes(fileName, this.SerializeBin());
    }

    public override void SerializeToBinFileZip(string fileName)
    {
        File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
    }

    public override byte[] SerializeBin()
    {
        // The bytes start with the class name, which DeserializeBin(byte[]) and
        // DeserializeObject(byte[]) skip before reading fields.
        using (var bw = new GBufferWriter())
        {
         this.SerializeBin(bw);
         return bw.ToArray();
        }
    }


    public override byte[] SerializeBinZip()
    {
        using (var bw = new GBufferWriter())
        {
         this.SerializeBin(bw);
         return Utils.CompressData(bw.ToArray());
        }
    }


    public override void SerializeBin(GBufferWriter bw)
    {
    // Only the byte-array entry points and a parent's list reader consume this name;
    // DeserializeBin(GBufferReader) expects to start at the ID.
    bw.Write("clGender");

    //ID 
    bw.Write(ID); // long

    // Same tags the readers check: -1 for a null list or element, -2 for a static reference,
    // otherwise the count or the item hash.
    if (AbItems==null) bw.Write(-1);
    else {
      bw.Write(AbItems.Count);
      for (int i=0;i<AbItems.Count;i++)
      {
        if (AbItems[i] == null) bw.Write(-1);
        else if (AbItems[i].Static_ObjectID != 0)
        {
            // A static item is written as its ID alone; reading it back needs an object with the
            // same ID in ClassCreator.StaticObjects.
            bw.Write(-2);
            bw.Write(AbItems[i].Static_ObjectID);
        }  
        else 
        {
          // The hash is written on every occurrence but the item's data only on the first per
          // writer; ContainSavedObject and AddToSaveObject track this across the whole buffer, so
          // an item referenced twice in one stream is stored once.
          int hash = AbItems[i].HashID;
          bw.Write(hash);
          if (!bw.ContainSavedObject(hash))
          {
            bw.AddToSaveObject(hash);
            AbItems[i].SerializeBin(bw);
          }
        }
      }
    }
    // Fixed order of ID, list, Name_TagID, matching what DeserializeBin reads.
    bw.Write(Name_TagID);

    }

    public override void SerializeToBinFileVersionSafe(string fileName)
    {
        File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
    }

    public override void SerializeToBinFileVersionSafeZip(string fileName)
    {
        File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
     }

    public override byte[] SerializeBinVersionSafe()
    {
        using (var bw = new GBufferWriter())
        {
            this.SerializeBinVersionSafe(bw);
            return bw.ToArray();
        }
    }

    public override byte[] SerializeBinVersionSafeZip()
    {
        using (var bw = new GBufferWriter())
        {
         this.SerializeBinVersionSafe(bw);
         return Utils.CompressData(bw.ToArray());
        }
    }


    public override void SerializeBinVersionSafe(GBufferWriter bw)
    {
    // Запись названия класса
    bw.Write("clGender");
    // The reader loops exactly this many times, so this count must equal the number of field
    // blocks written below.
    bw.Write(3); // Число полей, которые пишутся по умолчанию
    int pos = -1;
    int currPos = -1; 


    // Each field block is the key hash, the name hash, an int slot, then the value. The slot first
    // holds its own position as a placeholder; after the value, the code seeks back, stores the
    // position just past the value and returns to the end. Example: slot at 100, 4-byte slot,
    // 8-byte long, so currPos is 112 and the slot holds 112.
    bw.Write(Utils.GetHash(3567536618255688389L, 8L)); // Записываем hash код поля 
    bw.Write(Utils.GetHash("ID", "long")); // hash код имени поля - на случай, если поле не найдется по первому hash 
    pos = bw.Position;
    bw.Write(pos); // длина поля
    //ID 
    bw.Write(ID); // long
    currPos = bw.Position; // длина поля
    bw.Position = pos;
    bw.Write(currPos);
    bw.Position = currPos;


    // Uses the same element tags as SerializeBin, but nested items are written in their
    // version-safe form.
    bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L)); // Записываем hash код поля 
    bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>")); // hash код имени поля - на случай, если поле не найдется по первому hash 
    pos = bw.Position;
    bw.Write(pos); // длина поля
    if (AbItems==null) bw.Write(-1);
    else {
      bw.Write(AbItems.Count);
      for (int i=0;i<AbItems.Count;i++)
      {
        if (AbItems[i] == null) bw.Write(-1);
        else if (AbItems[i].Static_ObjectID != 0)
        {
            bw.Write(-2);
            bw.Write(AbItems[i].Static_ObjectID);
        }  
        else 
        {
          int hash2 = AbItems[i].HashID;
          bw.Write(hash2);
          if (!bw.ContainSavedObject(hash2))
          {
            bw.AddToSaveObject(hash2);
            // Read back by the AbItems reader in the static constructor through
            // DeserializeBinVersionSafe.
            AbItems[i].SerializeBinVersionSafe(bw);
          }
        }
      }
    }
    // The stored end position covers all nested item data, so a reader that does not know this
    // field can skip the whole list in one jump.
    currPos = bw.Position; // длина поля
    bw.Position = pos;
    bw.Write(currPos);
    bw.Position = currPos;


    bw.Write(Utils.GetHash(5495010571768284462L, 8L)); // Записываем hash код поля 
    bw.Write(Utils.GetHash("Name", "long")); // hash код имени поля - на случай, если поле не найдется по первому hash 
    pos = bw.Position;
    bw.Write(pos); // длина поля
    bw.Write(Name_TagID);
    currPos = bw.Position; // длина поля
    bw.Position = pos;
    bw.Write(currPos);
    bw.Position = currPos;


       }

    public override void DeserializeFromBinFile(string fileName)
    {
        // A missing file leaves the object unchanged without any error.
        if (File.Exists(fileName))
        {
            this.DeserializeBin(File.ReadAllBytes(fileName));
        }
    }

    public override void DeserializeFromBinFileZip(string fileName)
    {
        if (File.Exists(fileName))
        {
            this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
    }

        public override void DeserializeBin(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                // Skips the class name that SerializeBin writes first.
                br.ReadString();
                this.DeserializeBin(br);
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {
            byte[] _data = Utils.DecompressData(data);
            using (var br = new GBufferReader(_data, 0))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }



    /// <summary>
    /// Expects the position at the ID, with the class name already consumed. The layout carries no
    /// keys or field count, so any change to the field order or types makes older data unreadable
    /// here.
    /// </summary>
    public override void DeserializeBin(GBufferReader br)
    {
                int type = 0;
                int len = 0;
               
        ID = br.ReadInt64(); // long
        len = br.ReadInt32();
        if (len == -1) AbItems = null;
        else
        {
            AbItems = new List<clAbilityItem>();
            for (int i = 0; i < len; i++)
            {
                // Same element tags as in SerializeBin.
                type = br.ReadInt32();
                 if (type == -1) AbItems.Add(null);
                else if (type == -2)
                {
                    long staticObjectID = br.ReadInt64();
                    if (staticObjectID != 0&&ClassCreator.StaticObjects.ContainsKey(staticObjectID)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticObjectID]);
                    else AbItems.Add(null);
                }
                else
                {
                    if (br.ContainReadObject(type))
                        AbItems.Add((clAbilityItem)br.GetReadObject(type));
                    else
                    {
                            // Nested items in this format are read with plain DeserializeBin,
                            // after their class name.
                            var _obj = (ClassCreator.Create(br.ReadString()) as clAbilityItem);
                            if (_obj!=null) {
                                br.AddToReadObject(type, _obj);
                                _obj.DeserializeBin(br);
                            }
                            AbItems.Add(_obj);
                    }
                }
            }
        }
        // Read last, matching the write order.
        Name_TagID = br.ReadInt64(); // long


    }

    /// <summary>
    /// Expects the class name first, as SerializeBin writes it.
    /// </summary>
    public static clGender DeserializeObject(byte[] data)
    {
            using (var br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
     }


    public static clGender DeserializeObject(GBufferReader br)
    {
        // Built with the parameterless constructor, so OnObjectCreated fires before the fields are
        // filled.
        clGender obj = new clGender();
        obj.DeserializeBin(br);
        return obj;
    }


    /// <summary>
    /// Returns false and logs through Error.AddError if any read throws; fields read before the
    /// failure keep their new values.
    /// </summary>
    public override bool DeserializeBinVersionSafe(GBufferReader br)
    {
        bool Result = true;
        try
        {
           int FieldCount = br.ReadInt32();
           // Each pass consumes exactly one field block, whether its field is known or not.
           for (int i=0; i<FieldCount; i++) DeserializeFieldVersionSafe(br);
        }
        catch (Exception exc)
        {
          Result = false;
          Error.AddError(exc.Message, "");
        }
        return Result;
    }

        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // Both keys are read as strings to match the keys stored in ReadField.
            string hash = br.ReadString(); // Hash code имени поля
            string hashName = br.ReadString(); // Имя поля для случая, когда не удоется найти поле по hash
            // The end position that SerializeBinVersionSafe wrote into the slot.
            int pos = br.ReadInt32(); // Позиция для перехода к следующему полю

            // A known key reads the value itself and leaves the stream at the next block, so pos
            // is not used in that case.
            if (ReadField.ContainsKey(hash)) ReadField[hash](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clGender." + hashName + " not found. Try load by hashName...", "");
                // Finds the field when its key hash is not registered but its name hash is.
                if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
                else 
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clGender." + hashName + " not found. Goto next field.", "");
                    // Neither key is known, so the value is skipped by jumping to the stored end
                    // position.
                    br.Position = pos;
                }
            }
          }


    public override void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
        if (File.Exists(fileName))
        {
            // The decompressed bytes still begin with the class name, which the byte-array
            // overload skips.
            this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
    }

    public override void DeserializeFromBinFileVersionSafe(string fileName)
    {
        if (File.Exists(fileName))
        {
            this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }
    }
    public override void DeserializeBinVersionSafe(byte[] data)
    {
        using (var br = new GBufferReader(data, 0))
        {
            br.ReadString();
            // The success flag from the reader overload is discarded here.
            this.DeserializeBinVersionSafe(br);
        }
    }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] _data = Utils.DecompressData(data);
            using (var br = new GBufferReader(_data, 0))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }
        

    /// <summary>
    /// Expects the class name first, as SerializeBinVersionSafe writes it.
    /// </summary>
    public static clGender DeserializeObjectVersionSafe(byte[] data)
    {
            using (var br = new GBufferReader(data, 0))
            {
            
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
     }


    public static clGender DeserializeObjectVersionSafe(GBufferReader br)
    {
        // Built with the parameterless constructor, so OnObjectCreated fires first; a failed read
        // still returns the partly filled object.
        clGender obj = new clGender();
        obj.DeserializeBinVersionSafe(br);
        return obj;
    }

           #region Database Routines
         
    /// <summary>
    /// Adds one unit for each FSItem that Save writes, branch by branch: start and end items, ID
    /// and Name when non-zero, and for the list its start, Count and end items plus one per null,
    /// static or repeated element, with new elements counted recursively. Example: ID and Name set,
    /// list with one null and one static item gives 1+1+5+1+1 = 9.
    /// </summary>
    public override void CalcMaxSize(ProgressCalc pc)
    {
        pc.MaxValue++;


      if (this.ID != 0) pc.IncMax(1);

      if (this.AbItems != null)
      {
           pc.IncMax(1);
           pc.IncMax(1);
           for (int i = 0; i < AbItems.Count; i++)
           {
             if (AbItems[i] == null) pc.IncMax(1);
             else if (AbItems[i].clAbilityItem_ObjectID != 0)
             {
               pc.IncMax(1);
             }
             else 
             {
               // ObjSet, shared with the recursion, keeps an item from being counted twice, just
               // as Save's ObjSet keeps it from being written twice.
               if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
               { 
                 pc.ObjSet.Add(AbItems[i].GetHashCode());
                 AbItems[i].CalcMaxSize(pc);
               }
               else pc.IncMax(1);
             }
           }
           pc.IncMax(1);
         }



      // LogicEngine.TagName Name
      if (this.Name_TagID != 0) pc.IncMax(1);


         pc.MaxValue++;
    }
   
    public override void Save(string fileName, ProgressCalc prg = null)
    {
      // The progress maximum is computed before any item is written.
      if (prg != null) CalcMaxSize(prg);
      byte[] data = null;
      using (var fs = new FileStringSaver(prg))
      {
        // The top-level call passes the fixed class ID and this object's hash code as unsigned
        // text; the key is empty.
        this.Save(fs, "clGender", "718233004D871C5D", ((uint)this.GetHashCode()).ToString(), "");
        data = fs.ToArray();
      }
      File.WriteAllBytes(fileName, data);
    }

    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if (prg != null) CalcMaxSize(prg);
      using (var fs = new FileStringSaver(fileName, prg))
      {
        this.Save(fs, "clGender", "718233004D871C5D", ((uint)this.GetHashCode()).ToString(), "");
      }
    }

    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      // A non-empty objID gives a full header with class information; nested calls pass an empty
      // objID and get a short header with only name, key and hash.
      if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "718233004D871C5D", FieldID = objID, KeyValue = key, Hash = objHash });
      else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

      // long ID
      if (this.ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });

      if (this.AbItems != null)
      {
            // The list opens with a start item whose list kind, element kind and class ID Load
            // checks, followed by a Count item.
            fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
            fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
               for (int i = 0; i < AbItems.Count; i++)
               {
                 // A null slot still writes an item, so Load consumes one item per slot.
                 if (AbItems[i] == null) fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
                 else if (AbItems[i].clAbilityItem_ObjectID != 0)
                 {
                   fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
                 }
                 else 
                 {
                   // The first occurrence writes the nested object; later ones write only the
                   // hash, which Load resolves through sr.Objects.
                   if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                   { 
                          fs.ObjSet.Add(AbItems[i].GetHashCode());
                          AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
                   }
                   else fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
                 }
               }
            // The closing item carries the list's FieldID, which Load uses to skip to the end of
            // the list.
            fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
      }

      // Long Name
      if (this.Name_TagID != 0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "4C4233004F43C52E", Value = Name_TagID.ToString() });

      // This end item is what stops Load's loop for this object.
      fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }

    public override void Load(string fileName, ProgressCalc prg = null)
    {
       if (File.Exists(fileName))
       {
        // The whole file is read into memory; LoadStr instead passes the file name to the loader.
        byte[] data = File.ReadAllBytes(fileName);
        using (var fs = new FileStringLoader(data, prg))
        {
          this.Load(fs);
        }
       }
    }


    public override void LoadStr(string fileName, ProgressCalc prg = null)
    {
       if (File.Exists(fileName))
       {
        using (var fs = new FileStringLoader(fileName, prg))
        {
          this.Load(fs);
        }
       }
    }


    /// <summary>
    /// Reads FSItems until the first end item at this level, which is this object's own end; nested
    /// objects consume their own end items inside their Load, so those do not stop this loop.
    /// Fields are matched by FieldID, and unknown IDs are ignored.
    /// </summary>
    public override void Load(FileStringLoader sr)
    {
      while (!sr.EndFile)
      {
        // Читаем поля класса
        var fsi = sr.Read();
        if (fsi.Mode == 'E')  return;

        switch (fsi.FieldID)
        {
           // On a type mismatch, unless this item is already the field's end item, items are
           // skipped up to that end item, so a field whose type changed is passed over instead of
           // misread.
           case "31826FA7165422C5": if (!(fsi.FieldType == "Long")) {if(fsi.Mode == 'E' && fsi.FieldID == "31826FA7165422C5") break;while (!((fsi = sr.Read()).Mode == 'E' && fsi.FieldID == "31826FA7165422C5") && !sr.EndFile);} else ID = fsi.AsLong();
            							break;
           case "1759FEC925AAF072": 
           {
            // The header is kept so that after the loop the reader can skip forward to this list's
            // end item, unless the last item read already is that end item.
            var fsi1 = fsi;
            // If the header does not match, the list is left as it was and all its items are
            // skipped by that skip-forward.
            if ((fsi.ListType == "List") && (fsi.FieldType == "Class") && (fsi.ClassID == "3B59FE6DC544EA69"))
            {
               fsi = sr.Read();
               // An unparsable Count leaves count at 0, giving an empty list.
               int.TryParse(fsi.Value, out int count);
               // Pre-sized with nulls, so any slot left unresolved stays null.
               AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
               for (int i=0;i<count;i++)
               {
                 fsi = sr.Read();
                 // If the list ends early, the remaining slots stay null.
                 if (fsi.Mode == 'E' && fsi.FieldID == "1759FEC925AAF072") break;
                 long staticObjectID = 0;
                 uint hash = 0;
                 clAbilityItem _obj = null; 

                 if (!String.IsNullOrEmpty(fsi.StaticID)&&fsi.StaticID!="0") long.TryParse(fsi.StaticID, out staticObjectID);
                 // A static ID is tried first and must already be registered in
                 // ClassCreator.StaticObjects.
                 if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID)) _obj = (clAbilityItem)ClassCreator.StaticObjects[staticObjectID];
                  else
                  {
                     if (!String.IsNullOrEmpty(fsi.Hash) && fsi.Hash!="0") uint.TryParse(fsi.Hash, out hash);
                     // A known hash returns the instance loaded earlier in this stream.
                     if (hash != 0 && sr.Exists(hash)) _obj = (clAbilityItem)sr.Objects[hash];
                     else if (fsi.Mode != 'P')
                     {
                      // A non-P item opens a nested object, which is registered under its hash
                      // before loading so inner references resolve; a P item with an unknown hash
                      // or the value "null" leaves the slot null.
                      _obj = new clAbilityItem();
                      if (hash != 0) sr.Objects[hash] = _obj;
                      _obj.Load(sr);

                     }
                  }
                  AbItems[i] = _obj;
                }
            }
            
            // Перемотка пока не будет найден конец FSitem с ID поля AbItems
            if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != fsi1.FieldID)) while (!((fsi = sr.Read()).Mode == 'E' && fsi.FieldID == fsi1.FieldID) && !sr.EndFile);

          } 
            break;
           case "4C4233004F43C52E": if (!(fsi.FieldType == "Long")) {if(fsi.Mode == 'E' && fsi.FieldID == "4C4233004F43C52E") break;while (!((fsi = sr.Read()).Mode == 'E' && fsi.FieldID == "4C4233004F43C52E") && !sr.EndFile);} else Name_TagID = fsi.AsLong();
            							break;
        }

      }//Main while
    }



    /// <summary>
    /// Parses the text, takes the clGender object under the root and patches this object only when
    /// that object has fields; the root is freed in finally whether or not patching throws.
    /// </summary>
    public override void LoadMod(string data) //Загрузка объекта только с измененными данными
    {
    using (var rs = new GStringReader(data))
    {
           if (rs.RootObject != null)
           {
            ReadItem sr = rs.RootObject.ReadObject("clGender");
             try
               {

                 if ((sr != null) && (sr.Fields != null) && (sr.Fields.Count > 0))
                 {
                     this.LoadMod(sr);
                 }

               } catch (Exception exc)
               {
                throw exc;
               }
               finally
               {
                 rs.RootObject.Free();
               }
            }
    }
    }

    /// <summary>
    /// Applies a partial change: ID and Name change only when their keys are present, and list
    /// entries are handled only when they carry a non-zero StaticObjectID.
    /// </summary>
    public override void LoadMod(ReadItem sr)
    {
      if (sr == null) return;

      int typeId=0;
      long staticID=0;
      ReadItem readItemArr = null;
      ReadItem readItemObj = null;
      

          if (sr.Exists("ID"))
            {
             // long ID
             this.ID = sr.ReadInt64("ID"); 

            }

          readItemObj = sr.ReadObject("AbItems");
          
          if (readItemObj != null)
          {
           //List<clAbilityItem> AbItems (Абилки гендера)
           foreach (KeyValuePair<string, ReadItem> kvp in readItemObj.Fields)
           {
            staticID = 0;
            if (kvp.Value.Exists("StaticObjectID")) staticID = kvp.Value.ReadInt64("StaticObjectID");
            if (staticID != 0)
            {
                 clAbilityItem tempObj = null;
                 // This search needs AbItems to be non-null whenever the mod contains an ID.
                 foreach (var el in this.AbItems)
                 {
                     // Existing entries are matched by Static_ObjectID, and the first match wins.
                     if (el != null && el.Static_ObjectID == staticID)
                     {
                              tempObj = el;
                              break;
                     }
                 }
                 if (tempObj != null)
                 {
                       // A matched item is patched in place and keeps its position in the list.
                       tempObj.LoadMod(kvp.Value);                             
                 }
                 else
                 {
                   // An unmatched entry is appended only when the change has an AbItems key, and
                   // it is registered in both ClassCreator registries under its static ID so later
                   // references resolve to it.
                   if (sr.Exists("AbItems")) 
                   { 
                       tempObj = new clAbilityItem();
                       tempObj.LoadMod(kvp.Value);
                       this.AbItems.Add(tempObj);
                       
                      if (kvp.Value.Exists("StaticObjectID")) 
                        {
                            tempObj.clAbilityItem_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[tempObj.clAbilityItem_ObjectID] = tempObj;
                            ClassCreator.AllStaticObjects[tempObj.clAbilityItem_ObjectID] = tempObj;
                        } 
                   }

               }
            }
         }
        }

          if (sr.Exists("Name"))
            {
            // LogicEngine.TagName Name
            this.Name_TagID = sr.ReadInt64("Name"); 

            }

    }

    /// <summary>
    /// Same wrapper as LoadMod, but calls InitMod.
    /// </summary>
    public override void InitMod(string data) //Загрузка объекта только с измененными данными
    {
    using (var rs = new GStringReader(data))
    {
           if (rs.RootObject != null)
           {
            ReadItem sr = rs.RootObject.ReadObject("clGender");
             try
               {

                 if ((sr != null) && (sr.Fields != null) && (sr.Fields.Count > 0))
                 {
                     this.InitMod(sr);
                 }

               } catch (Exception exc)
               {
                throw exc;
               }
               finally
               {
                 rs.RootObject.Free();
               }
            }
    }
    }

    /// <summary>
    /// Narrower than LoadMod: it never touches ID or Name and never adds items; it only forwards to
    /// list items already present with a matching static ID.
    /// </summary>
    public override void InitMod(ReadItem sr)
    {
      if (sr == null) return;

      int typeId=0;
      long staticID=0;
      ReadItem readItemArr = null;
      ReadItem readItemObj = null;
      

          readItemObj = sr.ReadObject("AbItems");
          
          if (readItemObj != null)
          {
           //List<clAbilityItem> AbItems (Абилки гендера)
           foreach (KeyValuePair<string, ReadItem> kvp in readItemObj.Fields)
           {
            staticID = 0;
            if (kvp.Value.Exists("StaticObjectID")) staticID = kvp.Value.ReadInt64("StaticObjectID");
            if (staticID != 0)
            {
                 clAbilityItem tempObj = null;
                 foreach (var el in this.AbItems)
                 {
                     if (el != null && el.Static_ObjectID == staticID)
                     {
                              tempObj = el;
                              break;
                     }
                 }
                 if (tempObj != null)
                 {
                       tempObj.InitMod(kvp.Value);                             
                 }
               }
            }
         }
    }

    public override string Serialize(string tag_name) // сохранение объекта 
    {
        // An empty tag name falls back to the class name.
        if (tag_name == "") tag_name = "clGender";
        using (var sw = new GStringWriter())
        {
        Serialize(sw, tag_name);
        return sw.ToString();
        }
    }

    public override void Serialize(GStringWriter sw, string tag_name) // сохранение объекта 
    {
        if (tag_name == "") tag_name = "clGender";
        if (sw == null) sw = new GStringWriter();
        // Запись названия класса
        sw.WriteObject(tag_name);
		
        // A fixed class ID that Deserialize checks before reading any field.
        sw.WriteField("ClassID", 8179155949651958877);

        sw.WriteField("ID", ID);
      if (AbItems!=null)
      {

        sw.WriteObject("AbItems");


        sw.WriteField("Count", AbItems.Count);
           for (int i = 0; i < AbItems.Count; i++)
           {
                  if (AbItems[i] != null)
                  {
                   // A static item is written under an ObjectID key; any other item gets a Hash
                   // key and, on its first occurrence for this writer, a nested object named after
                   // its slot. Null items write nothing, so Deserialize finds no key and leaves
                   // that slot null.
                   if (AbItems[i].clAbilityItem_ObjectID!=0)
                   {
                   sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
                   }
                   else 
                   {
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
        // The tag ID is written, not the resolved name.
        sw.WriteField("Name", Name_TagID);
        sw.WriteEndObject(tag_name);
    }

        /// <summary>
        /// Returns null when there is no root or no tagged object with fields; when ClassID differs
        /// it returns a new object with constructor defaults, without reading any field.
        /// </summary>
        public static clGender Deserialize(string data, string tag_name, bool isStatic = false) // Загрузка объекта 
        {
            if (tag_name == "") tag_name = "clGender";
            using (var rs = new GStringReader(data))
            {
                if (rs.RootObject != null)
                {
                    ReadItem sr = rs.RootObject.ReadObject(tag_name);
                    try
                    {
                        if ((sr != null) && (sr.Fields != null) && (sr.Fields.Count > 0))
                        {
                            var res = new clGender();
                            long id = sr.ReadInt64("ClassID");
                            if (id == 8179155949651958877) res.Deserialize(sr, isStatic);
                            return res;
                        }
                    }
                    catch (Exception exc)
                    {
                        throw exc;
                    }
                    finally
                    {
                        rs.RootObject.Free();
                    }
                }

            }
            return null;
        }


    public override void Deserialize(ReadItem sr, bool isStatic = false) // Загрузка объекта 
    {
      // The list is reset first, so a null sr leaves an empty list and every other field
      // unchanged.
      AbItems = new List<clAbilityItem>(); 
      if (sr != null)
        {
           int typeId=0;
           long staticID=0;
           ReadItem readItemArr = null;

           // static ID
           if (sr.Exists("StaticObjectID")&isStatic) 
             {
               this.clGender_ObjectID = sr.ReadInt64("StaticObjectID");
               if (this.clGender_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clGender_ObjectID)) ClassCreator.AllStaticObjects[this.clGender_ObjectID] = this;
             }

           ID = sr.ReadInt64("ID"); // long
           readItemArr = sr.ReadObject("AbItems"); //List<clAbilityItem> AbItems
           if (readItemArr != null)
           {
            int count1 = readItemArr.ReadInt32("Count");
            // Pre-sized with nulls for slots that resolve to nothing.
            AbItems = new List<clAbilityItem>(new clAbilityItem[count1]);
            for (int i = 0; i < count1; i++)
            {
               if (readItemArr.Exists("AbItems[" + i + "].ObjectID"))
               {
                 staticID = readItemArr.ReadInt64("AbItems[" + i + "].ObjectID");
                 // An unregistered static ID leaves the slot null.
                 if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[staticID];
               }
               else if (readItemArr.Exists("AbItems[" + i + "]") || readItemArr.Exists("AbItems[" + i + "].Hash"))
               {
                    // A hash already in the shared StringReader.Objects reuses that instance;
                    // otherwise a new item is read from the nested object and stored under its
                    // hash afterwards, so later slots with the same hash reuse it.
                    typeId = readItemArr.ReadInt32("AbItems[" + i + "].Hash");
                    if (typeId != 0 && readItemArr.StringReader.Exists(typeId))
                    {
                       AbItems[i] = (clAbilityItem)readItemArr.StringReader.Objects[typeId];

                    }
                    else 
                    {
                     AbItems[i] = new clAbilityItem();
                     var readItemArrayEl = readItemArr.ReadObject("AbItems[" + i + "]");
                     AbItems[i].Deserialize(readItemArrayEl, isStatic);
                     if (typeId != 0) readItemArr.StringReader.Objects[typeId] = AbItems[i];
                    }

                  }
            }
           }
           // Read without an existence check, unlike LoadMod.
           Name_TagID = sr.ReadInt64("Name"); // long


      }
    }
    #endregion
  }


}
