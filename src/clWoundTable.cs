/*
 * Holds a list of wounds with damage thresholds, a default chance and an ability reference, and
 * picks the wound whose threshold best fits a damage value. Everything else moves the table
 * between memory and four formats: a positional binary stream, a versioned binary stream of keyed
 * field blocks, an FSItem record stream, and a tagged text tree read through ReadItem. Each format
 * writes a wound either as a static ID, resolved through ClassCreator.StaticObjects, or as a
 * per-instance hash, so a wound referenced twice is written once and read back as one shared
 * object. The binary readers that take a GBufferReader expect the leading type tag to be consumed
 * already; their byte-array overloads do that first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;



namespace LogicEngine
{
	/// <summary>
	/// Its HashID doubles as the object key in every duplicate-tracking set and reference table
	/// that the writers below use.
	/// </summary>
	public class clWoundTable : ISerializeBin
   {
      /// <summary>
      /// Only the parameterless constructor raises this. It fires for tables built by the
      /// Deserialize* factories, but not for copies made by the copy constructor or Clone.
      /// </summary>
      public static Action<clWoundTable> OnObjectCreated;
      /// <summary>
      /// Deserialize sets this only when isStatic is true and the input carries a StaticObjectID.
      /// </summary>
      public long clWoundTable_ObjectID;
      private delegate void DReadclWoundTableField(GBufferReader br, clWoundTable obj);
      /// <summary>
      /// Maps a field key to the reader for that field's block in the versioned format. Each reader
      /// is stored under two keys: a hash of the field name and type, and a hash of a numeric pair.
      /// DeserializeFieldVersionSafe can therefore find it by either string the writer emits.
      /// </summary>
      private static Dictionary<string, DReadclWoundTableField> ReadField;
      static clWoundTable()
      {
         ReadField = new Dictionary<string, DReadclWoundTableField>();

         {
            // Uses the same entry codes as DeserializeBin: -1 for null, -2 followed by a static
            // ID, otherwise a reference index. New wounds are read with DeserializeBinVersionSafe,
            // so nested wound data must be in the versioned layout.
            var HashID = Utils.GetHash("Wounds", "List<clWound>");
            var A = Utils.GetHash(1728303932742442049L, 8291180679195747092L);
             ReadField[A] = ReadField[HashID] = (GBufferReader br, clWoundTable obj) =>
             {
                 int oi;
                 int c;

                 // A count of -1 means the list was null when written; a count of 0 gives an empty
                 // list.
                 c = br.ReadInt32();
                 if (c == -1) obj.Wounds = null; else
                 {
                     obj.Wounds = new List<clWound>();
                     for (int i = 0; i < c; i++)
                     {
                         oi = br.ReadInt32(); // индекс объекта или null=-1

                         if (oi == -1) obj.Wounds.Add(null);
                         else if (oi == -2)
                         {
                             long StatID = br.ReadInt64();
                             // A static ID that is zero or not registered in
                             // ClassCreator.StaticObjects gives a null entry rather than an error.
                             if (StatID != 0 && ClassCreator.StaticObjects.ContainsKey(StatID)) obj.Wounds.Add((clWound)ClassCreator.StaticObjects[StatID]);
                             else obj.Wounds.Add(null);
                         }
                         else if (br.ContainReadObject(oi)) obj.Wounds.Add((clWound)br.GetReadObject(oi));
                         else
                         {
                             // The string read here is the class name passed to
                             // ClassCreator.Create. If it does not yield a clWound, the entry is
                             // null and the wound body is not read.
                             clWound Wounds_i = ClassCreator.Create(br.ReadString()) as clWound;
                             if (Wounds_i != null)
                             {
                                 // Registering the index before reading the body lets a nested or
                                 // later reference to the same index resolve to this instance.
                                 br.AddToReadObject(oi, Wounds_i);
                                 Wounds_i.DeserializeBinVersionSafe(br);
                             }
                             obj.Wounds.Add(Wounds_i);
                         }
                     }
                 }
             };
         }
         {
            // The block data is a single Int32.
            var HashID = Utils.GetHash("DefaultChance", "int");
            var A = Utils.GetHash(6669705150917385888L, 1L);
             ReadField[A] = ReadField[HashID] = (GBufferReader br, clWoundTable obj) =>
             {
                 obj.DefaultChance = br.ReadInt32();
             };
         }
      }

      [System.NonSerialized]
      	public clWoundTable PrototypeObject = null;

      [NonSerialized]
      private int hashID;
      public override int GetHashCode() { return HashID; }
      /// <summary>
      /// Assigns an id from ClassCreator.NewHash lazily while the field is still zero. This happens
      /// for objects built by the copy constructor, because it does not chain to the parameterless
      /// one. GetHashCode returns this value, so hash sets key tables by instance id rather than by
      /// content.
      /// </summary>
      public int HashID
      {
         get
         {
            if (hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
            return hashID;
         }
      }

      /// <summary>
      /// Returns the wound with the largest Damage threshold that is still at or below Damage, or
      /// null when none qualifies. Example: with thresholds 0, 10 and 25, Damage 18 gives the wound
      /// at 10 and Damage -1 gives null. Among equal thresholds the first in list order wins,
      /// because the comparison is strict. Wounds must not be null here.
      /// </summary>
      public clWound GetWound(int Damage)
      {
          clWound result = null;
          for (int i = 0; i < Wounds.Count; i++)
              if ((Damage >= Wounds[i].Damage) && ((result == null) || (result.Damage < Wounds[i].Damage)))
                  result = Wounds[i];
          return result;
      }




      public string EditorObjectName { get; set; }

      public long Static_ObjectID
      {
         get { return this.clWoundTable_ObjectID; }
      }

      #region Public fields & properties

      /// <summary>
      /// Only LoadMod builds this value, from a class name and a nested object. The copy routines
      /// pass the same reference through, and none of the writers here emit it.
      /// </summary>
      public IAbility DefenseAbility; 
      	/// <summary>
      	/// May be null. Both binary writers encode null as -1, distinct from an empty list. Save
      	/// and Serialize omit the block, and Deserialize always leaves a list.
      	/// </summary>
      	public List<clWound> Wounds = new List<clWound>();
      	
      	/// <summary>
      	/// Save omits this field when it is zero; the other writers always emit it.
      	/// </summary>
      	public int DefaultChance = 0;
      	

      #endregion

      /// <summary>
      /// Assigns a fresh hash id first, then notifies OnObjectCreated subscribers once field
      /// initializers have run.
      /// </summary>
      public clWoundTable()
      {
         this.hashID = ClassCreator.NewHash;
         if (OnObjectCreated != null) OnObjectCreated(this);
      }

      public virtual void GetFieldList(List<object> list, bool goInDeep = false)
      {
      }

      public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
      {
      }

      ~clWoundTable()
      {
      }

      #region Copy & Clone

      /// <summary>
      /// Shallow copy: the Wounds list instance is shared with obj, so a later Add or Clear on
      /// either table affects both. The copy constructor builds a new list instead.
      /// </summary>
      public void CopyFrom(clWoundTable obj)
      {
         if (obj == null) return;
         
         this.Wounds = obj.Wounds;
         this.DefenseAbility = obj.DefenseAbility;
         this.DefaultChance = obj.DefaultChance;
      }

      /// <summary>
      /// Copies the list. Wounds registered in ClassCreator.StaticObjects are shared, other wounds
      /// are duplicated through clWound's copy constructor, and null entries are kept in place. A
      /// non-static wound that appears at two indexes becomes two separate copies. OnObjectCreated
      /// is not raised here, and hashID is filled lazily by HashID.
      /// </summary>
      public clWoundTable(clWoundTable obj) //copy constructor
      {
         if (obj == null) return;
         
         if (obj.Wounds != null)
         {
            this.Wounds = new List<clWound>();
            for (int i = 0; i < obj.Wounds.Count; i++)
            {
               if (obj.Wounds[i] != null)
               {
                  if (ClassCreator.StaticObjects.ContainsKey(obj.Wounds[i].Static_ObjectID))
                  {
                     this.Wounds.Add(obj.Wounds[i]);
                  }
                  else
                  {
                     this.Wounds.Add(new clWound(obj.Wounds[i]));
                  }
               } else this.Wounds.Add(null);
            }
         }
         else this.Wounds = null;
         
         this.DefenseAbility = obj.DefenseAbility;
         this.DefaultChance = obj.DefaultChance;
      }

      #endregion

      /// <summary>
      /// Empties Wounds in place rather than replacing it, so a list shared through CopyFrom is
      /// emptied for both tables. DefenseAbility is left as it is.
      /// </summary>
      public void Clear()
      {
         if (this.Wounds != null)
         {
            this.Wounds.Clear();
         }
         this.DefaultChance = 0;
      }

      
	  /// <summary>
	  /// Goes through the copy constructor, so static wounds stay shared and all others are
	  /// duplicated.
	  /// </summary>
	  public clWoundTable Clone()
	  {
	     return new clWoundTable(this);
	  }
      

      public void SerializeToBinFile(String fileName)
      {
         File.WriteAllBytes(fileName, SerializeBin());
      }
      public void SerializeToBinFileZip(String fileName)
      {
         File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
      }

      public byte[] SerializeBin()
      {
         using (GBufferWriter bw = new GBufferWriter())
         {
            this.SerializeBin(bw);
            return bw.ToArray();
         }
      }
      /// <summary>
      /// Compresses the whole buffer, type tag included; DeserializeBinZip reverses this.
      /// </summary>
      public byte[] SerializeBinZip()
      {
         using (GBufferWriter bw = new GBufferWriter())
         {
            this.SerializeBin(bw);
            return Utils.CompressData(bw.ToArray());
         }
      }

      /// <summary>
      /// Positional layout: type tag, Wounds count or -1, one entry per wound, then DefaultChance.
      /// Each entry is -1 for null, -2 plus the Int64 static ID for a static wound, or the wound's
      /// HashID followed by its body the first time that id reaches this writer. Example: a wound
      /// stored at indexes 0 and 2 is written in full at 0 and only as its id at 2.
      /// </summary>
      public void SerializeBin(GBufferWriter bw)
      {
         bw.Write("clWoundTable"); // reserved field
        
         if (this.Wounds == null) bw.Write(-1); 
         else
         {
            bw.Write(this.Wounds.Count);
            for (int i = 0; i < this.Wounds.Count; i++)
            {
               if (this.Wounds[i] == null) bw.Write(-1); 
               else if (this.Wounds[i].Static_ObjectID != 0)
               {
                   bw.Write(-2);
                   bw.Write(this.Wounds[i].Static_ObjectID);
               }
               else
               {
                  int ObjID_i = this.Wounds[i].HashID;
                  bw.Write(ObjID_i);
                  if (!bw.ContainSavedObject(ObjID_i))
                  {
                     // Marks the id before writing the body, so a nested reference back to this
                     // wound writes only the id.
                     bw.AddToSaveObject(ObjID_i);                        
                     this.Wounds[i].SerializeBin(bw);
                  }
               }

            }
         }

         bw.Write(this.DefaultChance);
      }
        public void SerializeToBinFileVersionSafe(String fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public void SerializeToBinFileVersionSafeZip(String fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        public byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Versioned layout: type tag, then an Int32 that the reader treats as the number of field
        /// blocks. It is 2, matching the two blocks below. Each block holds two key strings, an
        /// Int32 end position and the field data, so a reader that does not recognise a key can
        /// jump past that block.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            int pos, pos_save;
            bw.Write("clWoundTable"); // reserved field
            bw.Write(2); // version
            {
               string hashID = Utils.GetHash(1728303932742442049L, 8291180679195747092L);
               string hashName = Utils.GetHash("Wounds", "List<clWound>");
               bw.Write(hashID);
               bw.Write(hashName);
               // Reserves a slot for the end position; it is patched once the length of the field
               // data is known.
               pos = bw.Position;
               bw.Write(pos);
               if (this.Wounds == null) bw.Write(-1); 
               else
               {
                  bw.Write(this.Wounds.Count);
                  for (int i = 0; i < this.Wounds.Count; i++)
                  {
                     if (this.Wounds[i] == null) bw.Write(-1); 
                     else if (this.Wounds[i].Static_ObjectID != 0)
                     {
                         bw.Write(-2);
                         bw.Write(this.Wounds[i].Static_ObjectID);
                     }
                     else
                     {
                        int ObjID_i = this.Wounds[i].HashID;
                        bw.Write(ObjID_i);
                        if (!bw.ContainSavedObject(ObjID_i))
                        {
                           bw.AddToSaveObject(ObjID_i);                        
                           this.Wounds[i].SerializeBinVersionSafe(bw);
                        }
                     }
                  }
               }
               // Back-patch step: jump to the slot, store the end position, and return to it.
               // Example: a slot at 40 with data ending at 120 stores 120 at position 40, and
               // writing resumes at 120.
               pos_save = bw.Position;
               bw.Position = pos;
               bw.Write(pos_save);
               bw.Position = pos_save;
            }
            {
               string hashID = Utils.GetHash(6669705150917385888L, 1L);
               string hashName = Utils.GetHash("DefaultChance", "int");
               bw.Write(hashID);
               bw.Write(hashName);
               pos = bw.Position;
               bw.Write(pos);
               bw.Write(this.DefaultChance);
               pos_save = bw.Position;
               bw.Position = pos;
               bw.Write(pos_save);
               bw.Position = pos_save;
            }
         }


      /// <summary>
      /// Does nothing if the file is missing. The bytes must start with the type tag.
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
        /// Skips the type tag without checking it, then reads fields positionally.
        /// </summary>
        public void DeserializeBin(byte[] data)
        {
           using (GBufferReader br = new GBufferReader(data, 0))
           {
            br.ReadString();
            this.DeserializeBin(br);
           }
        }
        
        public void DeserializeBinZip(byte[] data)
        {
        	byte[] cmpdata = Utils.DecompressData(data);
           using (GBufferReader br = new GBufferReader(cmpdata, 0))
           {
              br.ReadString();
              this.DeserializeBin(br);
           }
        }
        /// <summary>
        /// There are no keys or lengths in this format, so fields must be read in exactly the order
        /// they were written. Any mismatch misaligns every later read.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
         int oi; //индекс объекта или null=-1
        int tmp;

         tmp = br.ReadInt32();
         // Reads the layout SerializeBin writes after its type tag.
         if (tmp == -1) this.Wounds = null;
         else
         {
            this.Wounds = new List<clWound>();
            for (int i = 0; i < tmp; i++)
            {
               oi = br.ReadInt32(); 

               if (oi == -1) this.Wounds.Add(null);
               else if (oi == -2)
               {
                   long StatID = br.ReadInt64();
                   // Unregistered or zero static IDs become null entries.
                   if (StatID != 0 && ClassCreator.StaticObjects.ContainsKey(StatID)) this.Wounds.Add((clWound)ClassCreator.StaticObjects[StatID]);
                   else this.Wounds.Add(null);
               }
               else if (br.ContainReadObject(oi)) this.Wounds.Add((clWound)br.GetReadObject(oi));
               else
               {
                   // An index not seen before: read the class name, then create and register the
                   // wound before reading its body so that cycles resolve to this instance. An
                   // unknown class name leaves a null entry.
                   clWound Wounds_i=ClassCreator.Create(br.ReadString()) as clWound;
                   if (Wounds_i != null)
                   {
                       br.AddToReadObject(oi, Wounds_i);
                       Wounds_i.DeserializeBin(br);
                   }
                  this.Wounds.Add(Wounds_i);
               }
            }
         }

         this.DefaultChance = br.ReadInt32();
        }
	        
        /// <summary>
        /// Expects the type tag at the start of data and discards it.
        /// </summary>
        static public clWoundTable DeserializeObject(byte[] data)
		{
           using (GBufferReader br = new GBufferReader(data, 0))
           {
              br.ReadString();
              return clWoundTable.DeserializeObject(br);
           }
		 }
		
        /// <summary>
        /// Builds the table through the parameterless constructor, so OnObjectCreated fires before
        /// any field is read.
        /// </summary>
        static public clWoundTable DeserializeObject(GBufferReader br)
        {
           clWoundTable result = new clWoundTable();
           result.DeserializeBin(br);
           return result;
        }
      
    /// <summary>
    /// Reads a block count, then that many keyed blocks. Any exception stops reading, is logged
    /// through Error.AddError and makes the result false. Fields read before the failure keep their
    /// new values.
    /// </summary>
    public bool DeserializeBinVersionSafe(GBufferReader br)
    {
        bool result=true;
        try
        {
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
               DeserializeFieldVersionSafe(br);
            }
        }
		catch(Exception ex)
		{
		    result=false;
		    Error.AddError(ex.Message,"");
		}
		return result;
    }

      /// <summary>
      /// The first key read is the one the writer emits first. Both keys are registered in
      /// ReadField, so the first lookup succeeds for any known field. When neither key is known,
      /// the reader jumps to nextPos, the end position back-patched by the writer, and continues
      /// with the next block.
      /// </summary>
      private void DeserializeFieldVersionSafe(GBufferReader br)
      {
         string hashName = br.ReadString();
         string hashID = br.ReadString();
         int nextPos = br.ReadInt32();
         if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
         else
         {
            Error.AddError("DeserializeBinVersionSafe: HashID clWoundTable."+hashID+" not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashID)) ReadField[hashID](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clWoundTable."+hashID+" not found. Goto next field.", "");
                    br.Position = nextPos;

                }
         }
      }

      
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
        /// Discards the bool result, so a failed read shows up only through Error.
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
		  	byte[] cmpdata=Utils.DecompressData(data);
		   using (GBufferReader br = new GBufferReader(cmpdata, 0))
		   {
		      br.ReadString();
		      this.DeserializeBinVersionSafe(br);
		   }
		}

        static public clWoundTable DeserializeObjectVersionSafe(byte[] data)
        {
           using (GBufferReader br = new GBufferReader(data, 0))
           {
              br.ReadString();
              return DeserializeObjectVersionSafe(br);
           }
        }
        
        /// <summary>
        /// Returns the table even when reading failed partway; failures are reported only through
        /// Error.
        /// </summary>
        static public clWoundTable DeserializeObjectVersionSafe(GBufferReader br)
        {
           clWoundTable result = new clWoundTable();
           result.DeserializeBinVersionSafe(br);
           return result;
        }
        /// <summary>
        /// Raises pc's maximum by one unit per FSItem that Save writes. That covers the header, the
        /// Wounds start and Count items, one per entry, the Wounds end item, DefaultChance when it
        /// is nonzero, and the closing item. A first occurrence of a non-static wound instead adds
        /// that wound's own count. It uses the same static-ID and duplicate tests as Save.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
         pc.MaxValue++;
         
         if (this.Wounds != null)
         {
            pc.IncMax(1);
            pc.IncMax(1);
            for (int i = 0; i < this.Wounds.Count; i++)
            {
               if (this.Wounds[i]!= null)
               {
                   if (this.Wounds[i].clWound_ObjectID!=0)
                   {
                        pc.IncMax(1);
                   }
                   else
                   {
                        // pc.ObjSet records wounds already counted, so a shared wound adds its
                        // full size once and one unit at each later index. This mirrors Save
                        // writing it once and referencing it afterwards.
                        if (!pc.ObjSet.Contains(this.Wounds[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(this.Wounds[i].GetHashCode());
                            this.Wounds[i].CalcMaxSize(pc);
                        } else pc.IncMax(1);
                    }

               } else pc.IncMax(1); 

            }

            pc.IncMax(1);
         }
         
         if (this.DefaultChance != 0) pc.IncMax(1);
         

         pc.MaxValue++;
        }   
	  
	  /// <summary>
	  /// Computes progress limits first when prg is given, builds the item stream in memory, then
	  /// writes the bytes to fileName.
	  /// </summary>
	  public void Save(string fileName, ProgressCalc prg = null)
      {
        if (prg != null) this.CalcMaxSize(prg);
  		byte[] bbb=null;
        using (FileStringSaver fs = new FileStringSaver(prg))
        {
           this.Save(fs, "clWoundTable", "47FC2B18B206187E", ((uint)this.GetHashCode()).ToString(), "");
           bbb = fs.ToArray();
        }
        File.WriteAllBytes(fileName, bbb);
     }

     public void SaveStr(string fileName, ProgressCalc prg = null)
     {
        if (prg != null) this.CalcMaxSize(prg);

        using (FileStringSaver fs = new FileStringSaver(fileName, prg))
       {
          this.Save(fs, "clWoundTable", "47FC2B18B206187E", ((uint)this.GetHashCode()).ToString(), "");
       }
     }

       
      /// <summary>
      /// Writes an 'O' start item, the field items and an 'E' end item. A nonempty objID marks a
      /// top-level header carrying the class ID; nested calls pass an empty objID and write only
      /// name, key and hash. Each Wounds entry becomes a static ID, a nested object on its first
      /// occurrence in fs.ObjSet, a hash-only reference afterwards, or Value "null". Load depends
      /// on this item order.
      /// </summary>
      public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
      {

          if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "47FC2B18B206187E", FieldID = objID, KeyValue = key, Hash = objHash });
          else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
          

   		if (this.Wounds != null)
   		{
   		fs.Write(new FSItem('O') { Name = "Wounds", FieldID =  "17FC2B4517061C41", ListType = "List", FieldType="Class", ClassID = "731030E6300B6314", Hash = ((uint)Wounds.GetHashCode()).ToString() });
   		    fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Wounds.Count.ToString() });
   		
   		    for (int i = 0; i < this.Wounds.Count; i++)
   		    {
   		        if (this.Wounds[i] != null)
   		        {
   		            if (this.Wounds[i].clWound_ObjectID != 0)
   		            {
   		                   fs.Write(new FSItem('P') { Name = "Wounds[" + i + "]", StaticID = this.Wounds[i].clWound_ObjectID.ToString() });
   		            }
   		            else
   		            {
                        if (!fs.ObjSet.Contains(this.Wounds[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(this.Wounds[i].GetHashCode());
                            Wounds[i].Save(fs, "Wounds[" + i + "]", "", ((uint)Wounds[i].GetHashCode()).ToString(), "");
                        } else
                          fs.Write(new FSItem('P') { Name = "Wounds[" + i + "]", Hash = ((uint)this.Wounds[i].GetHashCode()).ToString() });

                    }
     
     		    } else fs.Write(new FSItem('P') {Name = "Wounds[" + i + "]", Value = "null" });
                                      
   		    }
           fs.Write(new FSItem('E') { Name = "Wounds", FieldID = "17FC2B4517061C41" });
           }
           
           if (this.DefaultChance != 0)
           {
           fs.Write(new FSItem('P') { Name = "DefaultChance", FieldType = "Int", FieldID="5C8F8D7F45061EA0", Value = this.DefaultChance.ToString() });
           }
           
           fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

      /// <summary>
      /// A missing file leaves the table untouched.
      /// </summary>
      public void Load(string fileName, ProgressCalc prg = null)
      {
         if (File.Exists(fileName))
         {
            byte[] bbb = File.ReadAllBytes(fileName);
            using (FileStringLoader fs = new FileStringLoader(bbb, prg))
            {
               this.Load(fs);
            }
         }
      }

      public void LoadStr(string fileName, ProgressCalc prg = null)
      {
         if (File.Exists(fileName))
         {
            using (FileStringLoader fs = new FileStringLoader(fileName, prg))
            {
               this.Load(fs);
            }
         }
      }

      /// <summary>
      /// Consumes items until this object's 'E' item or the end of input, dispatching on FieldID.
      /// Items with an unrecognised FieldID are passed over one at a time.
      /// </summary>
      public void Load(FileStringLoader sr)
      {
         
         while (!sr.EndFile)
         {
            FSItem it = sr.Read();
            if (it.Mode == 'E') return;
            switch (it.FieldID)
            {
               case "17FC2B4517061C41":
    {
         FSItem it2; //Count
     long Wounds_cl;
     uint Wounds_inh;
         clWound Wounds_obj;
    			it2 = it;
    			
         // Reads only a list of the expected class. Otherwise it2 stays at the start item, and the
         // trailing loop skips the whole block.
         if (it.ListType=="List" && it.FieldType=="Class" && it.ClassID == "731030E6300B6314")
         {
             it2 = sr.Read(); //Count
             int c = 0;
             // An unparsable count leaves c at 0 and an empty list. The list is pre-filled with c
             // nulls so entries can be assigned by index, and any entries not read stay null.
             int.TryParse(it2.Value, out c);
             this.Wounds = new List<clWound>(new clWound[c]);
            for (int i = 0; i < c; i++)
            {
                   Wounds_cl = 0;
                   Wounds_inh = 0;
                   Wounds_obj = null;
   
               it2 = sr.Read(); //Wounds[i]
   
                 
               // Fewer entries than Count: the end item stops reading and the rest stay null. The
               // trailing skip loop is bypassed because it2 is already that end item.
               if (it2.Mode == 'E' && it2.FieldID == "17FC2B4517061C41") break;
                 
               // Resolution order: a registered static ID first, then a hash this loader has
               // already seen, then a nested 'O' object. A 'P' item with an unknown hash or Value
               // null leaves the entry null.
               if (!string.IsNullOrEmpty(it2.StaticID) && it2.StaticID != "0") long.TryParse(it2.StaticID, out Wounds_cl);
               if (Wounds_cl != 0 && ClassCreator.StaticObjects.ContainsKey(Wounds_cl)) Wounds_obj = (clWound)ClassCreator.StaticObjects[Wounds_cl];
               else
               {
                  if (!string.IsNullOrEmpty(it2.Hash) && it2.Hash != "0") uint.TryParse(it2.Hash, out Wounds_inh);
                  if (Wounds_inh != 0 && sr.Exists(Wounds_inh)) Wounds_obj = (clWound)sr.Objects[Wounds_inh];
                  else
                  {
                      if (it2.Mode != 'P')
                     { Wounds_obj = new clWound(); 
                         // Registered under its hash before loading, so nested or later references
                         // to the same hash reuse this instance.
                         if (Wounds_inh != 0) sr.Objects[Wounds_inh] = Wounds_obj;
                         Wounds_obj.Load(sr); }
                  }
               }

               this.Wounds[i] = Wounds_obj;

            }
         }

         // After a full read, it2 is the last entry, so this loop reads up to and including the
         // Wounds end item. The next outer read then starts at the following field.
         if (it2.Mode != 'E' || (it2.Mode == 'E' && it2.FieldID != "17FC2B4517061C41"))
         {
            do
            {
               it2 = sr.Read(); //NextField
               if (it2.Mode == 'E' && it2.FieldID == "17FC2B4517061C41") break; else if (sr.EndFile) break;
            } while (true);
         }
    };    
                  break;
               case "5C8F8D7F45061EA0":
    {
    			// Accepted only when FieldType is Int. Any other type makes the loop skip items
    			// until this field's end item or the end of input.
    			FSItem it2 = it; //DefaultChance
    			if (it.FieldType=="Int")
    			{
                    if (it2.Mode == 'E' && it2.FieldID == "5C8F8D7F45061EA0") break;
                 this.DefaultChance = it.AsInt();
    		}
            else if (it2.Mode != 'E' || (it2.Mode == 'E' && it2.FieldID != "5C8F8D7F45061EA0"))
            {
               do
               {
            it2 = sr.Read(); //NextField
                  if (it2.Mode == 'E' && it2.FieldID == "5C8F8D7F45061EA0") break; else if (sr.EndFile) break;
               } while (true);
            }
         };

                  break;
            }
         }
      }

      /// <summary>
      /// Parses the text, takes the clWoundTable object under the root, and merges it only when it
      /// has at least one field. The root is freed even if the merge throws.
      /// </summary>
      public void LoadMod(string data)
      {
         using (GStringReader sr = new GStringReader(data))
         {
            if (sr.RootObject!=null)
            {
               ReadItem roi = sr.RootObject.ReadObject("clWoundTable");
               try
               {
                  if (roi != null) if (roi.Fields != null) if (roi.Fields.Count > 0) 
                  {
                     this.LoadMod(roi);
                  }
               }
               catch (Exception EE) { throw EE; }
               finally
               {
                  sr.RootObject.Free();
               }
            }
         }
      }

      /// <summary>
      /// Merges modifications by static ID. An entry matching an existing wound updates that wound;
      /// an unmatched entry is appended as a new wound and registered in both static registries.
      /// Entries without a nonzero StaticObjectID are ignored. Example: an entry with
      /// StaticObjectID 7, when no wound 7 is in the list, adds a new wound 7.
      /// </summary>
      public void LoadMod(ReadItem sr) // short version
      {
        if (sr == null) return;
        ReadItem roi;

            roi = sr.ReadObject("Wounds");
            if (roi != null)
            {
               foreach (var kv in roi.Fields)
               {
               		long Wounds_key = 0;
               		if (kv.Value.Exists("StaticObjectID"))
               		Wounds_key = kv.Value.ReadInt64("StaticObjectID");
               		if (Wounds_key!=0)
               		{
               			clWound obj=null;
               			// Finds the existing wound by static ID; this loop assumes Wounds is non-null.
               			foreach (var del in Wounds)
               			if (del != null && del.Static_ObjectID==Wounds_key)
               			{
               				obj=del;
               				break;
               			}
               			
                     	if (obj != null)
                     	{
                        	obj.LoadMod(kv.Value);
                     	}
                     	else
                        { 
                        	if (sr.Exists("Wounds"))
                        	{
                        		obj=new clWound();
                        		obj.LoadMod(kv.Value);
                           		this.Wounds.Add(obj);
                           		if (kv.Value.Exists("StaticObjectID")) 
                           		{
                           			obj.clWound_ObjectID=kv.Value.ReadInt64("StaticObjectID");
                           			ClassCreator.StaticObjects[obj.clWound_ObjectID] = obj; //static set
                                    ClassCreator.AllStaticObjects[obj.clWound_ObjectID] = obj;
                           		}
                        	}
                        }
                  	}
               }
            }      

        if (sr.Exists("DefenseAbility"))
        {
           // The class name comes from a separate ClassName_DefenseAbility field and is passed to
           // ClassCreator.CreateStr together with the nested DefenseAbility object.
           string ttype = sr.ReadString("ClassName_DefenseAbility");
           DefenseAbility = (IAbility)ClassCreator.CreateStr(ttype, sr.ReadObject("DefenseAbility"));
        }
        // Absent fields keep their current values, so a modification need list only what it
        // changes.
        if (sr.Exists("DefaultChance")) 
        {
           DefaultChance = sr.ReadInt32("DefaultChance");
        }
      }

      /// <summary>
      /// Same parsing and cleanup as LoadMod(string), but applies InitMod.
      /// </summary>
      public void InitMod(string data)
      {
         using (GStringReader sr = new GStringReader(data))
         {
            if (sr.RootObject!=null)
            {
               ReadItem roi = sr.RootObject.ReadObject("clWoundTable");
               try
               {
                  if (roi != null) if (roi.Fields != null) if (roi.Fields.Count > 0) 
                  {
                     this.InitMod(roi);
                  }
               }
               catch (Exception EE) { throw EE; }
               finally
               {
                  sr.RootObject.Free();
               }
            }
         }
      }
      /// <summary>
      /// Unlike LoadMod, this only updates wounds already in the list that match a nonzero
      /// StaticObjectID. Unmatched entries are not added, and DefenseAbility and DefaultChance are
      /// not touched.
      /// </summary>
      public void InitMod(ReadItem sr) // short version
      {
        if (sr == null) return;
        ReadItem roi;

        if ((roi = sr.ReadObject("Wounds")) != null)
            {
               foreach (var kv in roi.Fields)
                  {
                     long Wounds_key = 0;
                     if (kv.Value.Exists("StaticObjectID")) 
                     Wounds_key = kv.Value.ReadInt64("StaticObjectID");
                     if (Wounds_key != 0)
                     {
                        clWound obj = null;
                        foreach (var del in Wounds)
                            if (del != null && del.Static_ObjectID == Wounds_key)
                            {
                                obj = del;
                                break;
                            }
               			
                     	if (obj != null)
                     	{
                            obj.InitMod(kv.Value);
                     	}
                  	}
               }
            }      

      }

      /// <summary>
      /// An empty tag name falls back to clWoundTable.
      /// </summary>
      public string Serialize(string tag_name)
      {
          if (tag_name == "") tag_name = "clWoundTable";
         using (GStringWriter sw = new GStringWriter())
         {
            this.Serialize(sw, tag_name);
            return sw.ToString();
         }
      }
      /// <summary>
      /// Writes the ClassID constant that Deserialize(string) checks, then Wounds with Count and
      /// per-index keys. A static wound gets Wounds[i].ObjectID; any other gets Wounds[i].Hash
      /// plus, on its first occurrence in sw.ObjSet, a nested Wounds[i] object. Null entries write
      /// no key, so Deserialize leaves them null.
      /// </summary>
      public void Serialize(GStringWriter sw, string tag_name)
      {
          if (tag_name == "") tag_name = "clWoundTable";
         if (sw == null) sw = new GStringWriter();		      	
         sw.WriteObject(tag_name);
          sw.WriteField("ClassID", 5187068255889922174);
         if (this.Wounds != null)
         {
         sw.WriteObject("Wounds");
            sw.WriteField("Count", Wounds.Count);
            for (var i = 0; i < Wounds.Count; i++)
            {
               if (this.Wounds[i] != null)
               {
                    if (this.Wounds[i].clWound_ObjectID != 0) 
                    {
                            sw.WriteField("Wounds["+i+"].ObjectID", Wounds[i].clWound_ObjectID);
                    } else            
                    {
                            sw.WriteField("Wounds["+i+"].Hash", Wounds[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Wounds[i].GetHashCode()))
                            {
                                Wounds[i].Serialize(sw, "Wounds[" + i + "]");
                                sw.ObjSet.Add(Wounds[i].GetHashCode());
                            }
                    }
               }
            }
         sw.WriteEndObject("Wounds");
         }
              sw.WriteField("DefaultChance", DefaultChance);
         sw.WriteEndObject(tag_name);
      }

      /// <summary>
      /// Returns null when there is no root, no object under tag_name, or no fields. When fields
      /// exist but ClassID differs, it returns a fresh table with default values rather than null.
      /// </summary>
      static public clWoundTable Deserialize(string data, string tag_name, bool isStatic = false)
      {
          if (tag_name == "") tag_name = "clWoundTable";
         using (GStringReader sr = new GStringReader(data))
         {
            if (sr.RootObject!=null)
            {
               ReadItem roi = sr.RootObject.ReadObject(tag_name);
               try
               {
                  if (roi != null) if (roi.Fields != null) if (roi.Fields.Count > 0) 
                  {
                  		clWoundTable newobj = new clWoundTable();
                        long classUID = roi.ReadInt64("ClassID");
                        if (classUID == 5187068255889922174) newobj.Deserialize(roi, isStatic);
                     return newobj;
                  }
               }
               catch (Exception EE) { throw EE; }
               finally
               {
                  sr.RootObject.Free();
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Always replaces Wounds, with an empty list when sr is null or has no Wounds object. With
      /// isStatic, a StaticObjectID is stored and added to ClassCreator.AllStaticObjects unless
      /// that ID is already present.
      /// </summary>
      public void Deserialize(ReadItem sr, bool isStatic = false)
      {
        this.Wounds = new List<clWound>();
        if (sr != null) 
        {
        int Wounds_hash=0;
        long Wounds_cl = 0;
        ReadItem roi;
        		if (sr.Exists("StaticObjectID") & isStatic)
        		{
                   this.clWoundTable_ObjectID = sr.ReadInt64("StaticObjectID");
                   if (this.clWoundTable_ObjectID!=0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clWoundTable_ObjectID)) ClassCreator.AllStaticObjects[this.clWoundTable_ObjectID] = this;
                }

            roi = sr.ReadObject("Wounds");
            if (roi != null)
            {
            	var c = roi.ReadInt32("Count");
            	// Pre-filled with Count nulls. Entries whose static ID is unregistered, or that
            	// have no key at all, stay null.
            	this.Wounds = new List<clWound>(new clWound[c]);
            	for (int i = 0; i < c; i++)
                {
               		if (roi.Exists("Wounds["+i+"].ObjectID"))
               		{ 
               			Wounds_cl = roi.ReadInt64("Wounds["+i+"].ObjectID");
			           	if (Wounds_cl!=0 && ClassCreator.StaticObjects.ContainsKey(Wounds_cl)) this.Wounds[i]=(clWound)ClassCreator.StaticObjects[Wounds_cl];
			        } else if (roi.Exists("Wounds["+i+"]") || roi.Exists("Wounds["+i+"].Hash"))
			        { 
			           // A hash already mapped in the shared StringReader reuses that wound.
			           // Otherwise a new wound is read from the nested object and then registered
			           // under a nonzero hash for later indexes.
			           Wounds_hash=roi.ReadInt32("Wounds["+i+"].Hash");
			           if (Wounds_hash!=0 && roi.StringReader.Exists(Wounds_hash))
			           { 
			              this.Wounds[i]=(clWound)roi.StringReader.Objects[Wounds_hash];
			           }
			           else
			           { 
			            this.Wounds[i]= new clWound();
                        ReadItem wbr= roi.ReadObject("Wounds["+i+"]");
                        this.Wounds[i].Deserialize(wbr, isStatic);
                        if (Wounds_hash!=0) roi.StringReader.Objects[Wounds_hash] = this.Wounds[i];
                            }
               	    }
			    }
            }

         // Read without an Exists check, unlike LoadMod, which keeps the old value when the field
         // is missing.
         this.DefaultChance = sr.ReadInt32("DefaultChance");
        }
      }





   }
}
