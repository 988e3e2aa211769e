/*
 * Holds a reference to a clStatType, a list of clAbilityItem entries (AbItems), a text tag id and
 * an IAbility, and moves that state through four formats. The formats are a positional binary
 * layout, a tagged binary layout where each field carries two hash strings and its end offset, an
 * item stream for FileStringSaver and FileStringLoader, and a named-field text form for
 * GStringWriter and GStringReader. LoadMod and InitMod patch an existing instance from that text
 * form instead of rebuilding it. Across all formats, a referenced object with a nonzero static id
 * is written as that id and resolved through ClassCreator's static tables. Any other referenced
 * object is written in full once per writer and afterwards only as its hash key, which the reader
 * maps back to the instance it already built. The static constructor fills ReadField, the shared
 * table that lets the tagged binary reader accept fields in any order and skip unknown ones.
 */
namespace LogicEngine
{
    using System;
    using System.Collections.Generic;
    
    public class clStatCheckType : BaseObject, ISerializeBin
    {
        /// <summary>
        /// Static hook raised by the parameterless constructor, so it also fires for every instance
        /// made by DeserializeObject and DeserializeObjectVersionSafe; the copy constructor does
        /// not raise it.
        /// </summary>
        public static Action<clStatCheckType> OnObjectCreated;

        #region Реализация тэгов
        public string Text
        {
            get
            {
                // The stored value is only a tag id; each read looks the string up again in
                // TagValues, and when OnGetTag_Text is set its return value replaces the looked-up
                // string.
                if (OnGetTag_Text == null) return TagValues.GetValue(Text_TagID); else return OnGetTag_Text(this,TagValues.GetValue(Text_TagID));
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// May be null. When its static id is nonzero, every serializer in this class writes only
        /// that id rather than the object's fields.
        /// </summary>
        public clStatType StatType = null;
        #endregion

        public DOnGetTagValue<clStatCheckType> OnGetTag_Text = null;
        /// <summary>
        /// Every loader in this class overwrites this default: the binary readers, Load, LoadMod
        /// when a "Text" field is present, and Deserialize.
        /// </summary>
        public long Text_TagID = 8645447423432768044;
        /// <summary>
        /// Stays zero unless Deserialize runs with isStatic and finds a "StaticObjectID" field;
        /// Static_ObjectID exposes it to owners that decide between by-id and full serialization.
        /// </summary>
        public long clStatCheckType_ObjectID;
        public override long Static_ObjectID { get { return clStatCheckType_ObjectID; } }
        
        private delegate void DReadclStatCheckTypeField(GBufferReader br, clStatCheckType obj);
        /// <summary>
        /// Maps a field hash string to the routine that reads that field's value. It is static,
        /// filled once by the static constructor and shared by all instances, and
        /// DeserializeFieldVersionSafe looks fields up in it.
        /// </summary>
        private static Dictionary<string, DReadclStatCheckTypeField> ReadField = new Dictionary<string, DReadclStatCheckTypeField>();
        public override string EditorObjectName { get; set; }
        /// <summary>
        /// None of the serializers in this class write this field; it is copied by reference in
        /// CopyFrom and the copy constructor and only assigned by LoadMod.
        /// </summary>
        public IAbility Ability;

        static clStatCheckType()
        {
            // Each reader is registered under two keys, the numeric-argument hash and the
            // name/type hash, so DeserializeFieldVersionSafe can match a field by either string
            // that SerializeBinVersionSafe writes.
            DReadclStatCheckTypeField readID = (br, obj) =>
            {
                obj.ID = br.ReadInt64();
            };
            ReadField[Utils.GetHash(3567536618255688389L, 8L)] = readID;
            ReadField[Utils.GetHash("ID", "long")] = readID;

            // List layout: an int count, or -1 for a null list, then one int tag per entry. A tag
            // of -1 means a null entry, and -2 means a long static id follows. Any other tag is an
            // object key, already read or followed by a class name and that object's tagged body.
            DReadclStatCheckTypeField readAbItems = (br, obj) =>
            {
                var _g1 = 0;
                var _g = br.ReadInt32();
                if(_g == -1) obj.AbItems = null; else
                {
                    obj.AbItems = new List<clAbilityItem>();
                    for(var i0=0; i0<_g;++i0)
                    {
                        _g1 = br.ReadInt32();
                        if(_g1 == -1) obj.AbItems.Add(null); else
                        if(_g1 == -2)
                        {
                            long vid=br.ReadInt64();
                            // An unknown or zero static id still adds a null entry, so the entries
                            // keep the same indexes they had when written.
                            if(vid != 0 && ClassCreator.StaticObjects.ContainsKey(vid)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[vid]); else obj.AbItems.Add(null);
                        }
                        else
                        if (br.ContainReadObject(_g1))
                        {
                            // The key was already seen earlier in this reader, so the same
                            // instance is shared instead of a second copy being built.
                            obj.AbItems.Add((clAbilityItem)br.GetReadObject(_g1));
                        }
                        else
                        {
                            clAbilityItem retobjc = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (retobjc != null)
                            {
                                // The key is registered before the body is read, so references
                                // back to this item from inside its own body resolve to this
                                // instance.
                                br.AddToReadObject(_g1, retobjc);
                                retobjc.DeserializeBinVersionSafe(br);
                            }
                            obj.AbItems.Add(retobjc);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = readAbItems;
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = readAbItems;

            // Same tag scheme as one AbItems entry: -1 null, -2 static id, otherwise a key that is
            // either known or followed by a class name and the object's tagged body.
            DReadclStatCheckTypeField readStatType = (br, obj) =>
            {
                var _g1 = br.ReadInt32();
                if(_g1 == -1) obj.StatType = null; else
                if(_g1 == -2)
                {
                    long vid=br.ReadInt64();
                    if(vid != 0 && ClassCreator.StaticObjects.ContainsKey(vid)) obj.StatType = (clStatType)ClassCreator.StaticObjects[vid]; else obj.StatType = null;
                }
                else
                if (br.ContainReadObject(_g1))
                {
                    obj.StatType = (clStatType)br.GetReadObject(_g1);
                }
                else
                {
                    obj.StatType = ClassCreator.Create(br.ReadString()) as clStatType;
                    if (obj.StatType != null)
                    {
                        br.AddToReadObject(_g1, obj.StatType);
                        obj.StatType.DeserializeBinVersionSafe(br);
                    }
                }
            };
            ReadField[Utils.GetHash(5186682778011743522L, 8377300507587016620L)] = readStatType;
            ReadField[Utils.GetHash("StatType", "clStatType")] = readStatType;

            // The Text field carries only the tag id; the string is resolved later through the
            // Text getter.
            DReadclStatCheckTypeField readText = (br, obj) =>
            {
                obj.Text_TagID = br.ReadInt64();
            };
            ReadField[Utils.GetHash(8645447423432768044L, 8L)] = readText;
            ReadField[Utils.GetHash("Text", "long")] = readText;
        }

        #region Constructors

        public clStatCheckType() : base()
        {
            if (OnObjectCreated != null) OnObjectCreated(this);
        }
        /// <summary>
        /// Adds nothing of its own; the list contents come from the base implementation.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~clStatCheckType()
        {

        }
        public override string ToString()
        {
            // Concatenating a null StatType yields an empty string, so Text "A" with no StatType
            // gives "A-".
            return Text + "-" + StatType;
        }
        /// <summary>
        /// Shallow copy that includes ID: the AbItems list instance itself is shared, so adding to
        /// or removing from it through either object affects both. A null argument leaves this
        /// object unchanged.
        /// </summary>
        public void CopyFrom(clStatCheckType obj)
        {
            if (obj == null) return;
            this.ID = obj.ID;
            this.AbItems = obj.AbItems;
            this.StatType = obj.StatType;
            this.Text_TagID = obj.Text_TagID;
            this.Ability = obj.Ability;
        }
        /// <summary>
        /// Unlike CopyFrom, the result gets a new ID, and a new AbItems list in which only entries
        /// not found in ClassCreator.StaticObjects are duplicated through the clAbilityItem copy
        /// constructor. Registered items, StatType and Ability are shared by reference, and null
        /// entries stay null at the same index.
        /// </summary>
        public clStatCheckType(clStatCheckType obj)
        {
            if (obj == null) return;
            // A fresh ID keeps the clone distinct from its source; with a null argument the method
            // returns before this, leaving every field at its default.
            this.ID = Uin.NewUIN;
                if(obj.AbItems != null)
                {
                    this.AbItems = new List<clAbilityItem>();
                    for(int i0=0;i0<obj.AbItems.Count;++i0)
                    {
                        if(obj.AbItems[i0] != null)
                        {
                            // The lookup uses each item's Static_ObjectID, so registered shared
                            // items are reused as they are rather than copied.
                            if(ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i0].Static_ObjectID))
                            {
                             this.AbItems.Add(obj.AbItems[i0]);
                            }
                            else
                            {
            this.AbItems.Add(new clAbilityItem(obj.AbItems[i0]));
                            }
                        }
                        else this.AbItems.Add(null);
                    }
                }
                else this.AbItems = null;
                if(obj.StatType != null)
                {
                    if(ClassCreator.StaticObjects.ContainsKey(obj.StatType.Static_ObjectID))
                    {
                     this.StatType = obj.StatType;
                    }
                    else
                    {
            this.StatType = obj.StatType;
                    }
                }
                else this.StatType = null;
            this.Text_TagID = obj.Text_TagID;
            this.Ability = obj.Ability;
        }

        public override void Clear()
        {
                // StatType is cleared only when it is set.
                if (StatType != null) StatType.Clear();
                // StatType may be shared through Clone, CopyFrom or the static tables, so the
                // clear above reaches every holder of that instance.
                base.Clear();
        }
        public clStatCheckType Clone()
        {
            // Follows the copy constructor's rules: new ID, new list, shared StatType.
            return new clStatCheckType(this);
        }
        #endregion

        #region Binary

        #region Serialize/Deserialize 
        public override void SerializeToBinFile(string fileName)
        {
            // Writes the positional layout uncompressed; it must be read back with
            // DeserializeFromBinFile, not the Zip or tagged loaders.
            System.IO.File.WriteAllBytes(fileName, this.SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            // Compressed with Utils.CompressData, so only DeserializeFromBinFileZip, which
            // decompresses first, reads it back.
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }
        public override byte[] SerializeBin()
        {
           using(GBufferWriter bw = new GBufferWriter())
           {
             SerializeBin(bw);
             // The array is taken before the writer is disposed at the end of the using block.
             return bw.ToArray();
			}
        }

        public override byte[] SerializeBinZip()
        {
           using(GBufferWriter bw = new GBufferWriter())
           {
             SerializeBin(bw);
             return Utils.CompressData(bw.ToArray());
           }
        }
#region SerializeBin
        /// <summary>
        /// Positional layout with no field markers: class name, ID, AbItems, StatType, then
        /// Text_TagID. DeserializeBin(GBufferReader) reads the same sequence minus the class name,
        /// so the order here and there must change together.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
			  bw.Write("clStatCheckType");
			  bw.Write(ID);
			  if(AbItems == null) bw.Write(-1); else
              {
			    bw.Write(AbItems.Count);
                for(int i0=0;i0<AbItems.Count;i0++)
                {
                  if(AbItems[i0] == null) bw.Write(-1); else
                  if(AbItems[i0].Static_ObjectID != 0)
                  {
                     bw.Write(-2);
                     bw.Write(AbItems[i0].Static_ObjectID);                    
                  }
                  else
                  {
                    // The HashID doubles as the reference key, and the reader treats -1 and -2 as
                    // markers, so a key must not take either value.
                    int k0 = AbItems[i0].HashID;
                    bw.Write(k0);
                    if (!bw.ContainSavedObject(k0))
                    {
                      // The key is recorded before the body is written, so a reference back to
                      // this item from inside its own body writes only the key. Example: the same
                      // item at indexes 0 and 3 is written in full at 0, and only its key at 3.
                      bw.AddToSaveObject(k0);
                      AbItems[i0].SerializeBin(bw);  
                    }          
                  }
                }
       
              }
			  if(StatType == null) bw.Write(-1); else
                  if(StatType.Static_ObjectID != 0)
                  {
                     bw.Write(-2);
                     bw.Write(StatType.Static_ObjectID);                    
                  }
                  else
                  {
                    // Same by-id or by-key choice as for a list entry, applied to the single
                    // StatType reference.
                    int k0 = StatType.HashID;
                    bw.Write(k0);
                    if (!bw.ContainSavedObject(k0))
                    {
                      bw.AddToSaveObject(k0);
                      StatType.SerializeBin(bw);  
                    }          
                  }
			  // Text is stored as its tag id; the text itself is not written.
			  bw.Write(Text_TagID);
        }
#endregion 
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
        }
        public override byte[] SerializeBinVersionSafe()
        {
           using(GBufferWriter bw = new GBufferWriter())
           {
             SerializeBinVersionSafe(bw);
             return bw.ToArray();
			}
        }

        public override byte[] SerializeBinVersionSafeZip()
        {
           using(GBufferWriter bw = new GBufferWriter())
           {
             SerializeBinVersionSafe(bw);
             return Utils.CompressData(bw.ToArray());
           }
        }

        /// <summary>
        /// Tagged layout: class name, a field count, then for each field a hashID string, a
        /// hashName string, an int end offset and the value. The count written next must equal the
        /// number of fields that follow, because DeserializeBinVersionSafe reads exactly that many.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
          bw.Write("clStatCheckType");
           bw.Write(4);
                     bw.Write(Utils.GetHash(3567536618255688389L, 8L));
                     bw.Write(Utils.GetHash("ID", "long"));
                     // An int placeholder is reserved for the end offset, the value is written,
                     // and then the writer seeks back to fill in the offset and returns to the
                     // end. Example: with the slot at 40 and the value ending at 52, 52 is stored
                     // at 40 and writing continues from 52.
                     int pos0 = bw.Position;
                     bw.Write( (int) pos0 );
                     bw.Write(ID);
                     int pos1 = bw.Position;
                     bw.Position = pos0;
                     bw.Write(pos1);
                     bw.Position = pos1;
                     bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
                     bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
                     // pos0 and pos1 are reused for each field, so each placeholder must be
                     // backfilled before the next field begins.
                     pos0 = bw.Position;
                     bw.Write( (int) pos0 );
                    if(AbItems == null) bw.Write(-1);
					 else
              {
			    bw.Write(AbItems.Count);
                for(int i0=0;i0<AbItems.Count;i0++)
                {
                  if(AbItems[i0] == null) bw.Write(-1); else
                  if(AbItems[i0].Static_ObjectID != 0)
                  {
                     bw.Write(-2);
                     bw.Write(AbItems[i0].Static_ObjectID);                    
                  }
                  else
                  {
                    int k0 = AbItems[i0].HashID;
                    bw.Write(k0);
                    if (!bw.ContainSavedObject(k0))
                    {
                      bw.AddToSaveObject(k0);
                      // Nested items use the tagged layout too, matching readAbItems, which calls
                      // DeserializeBinVersionSafe on them.
                      AbItems[i0].SerializeBinVersionSafe(bw);
                    }
                  }
                }
       
              }
                     pos1 = bw.Position;
                     bw.Position = pos0;
                     bw.Write(pos1);
                     bw.Position = pos1;
                     bw.Write(Utils.GetHash(5186682778011743522L, 8377300507587016620L));
                     bw.Write(Utils.GetHash("StatType", "clStatType"));
                     pos0 = bw.Position;
                     bw.Write( (int) pos0 );
			  if(StatType == null) bw.Write(-1); else
                  if(StatType.Static_ObjectID != 0)
                  {
                     bw.Write(-2);
                     bw.Write(StatType.Static_ObjectID);                    
                  }
                  else
                  {
                    int k0 = StatType.HashID;
                    bw.Write(k0);
                    if (!bw.ContainSavedObject(k0))
                    {
                      bw.AddToSaveObject(k0);
                      // Nested StatType uses the tagged layout, matching readStatType.
                      StatType.SerializeBinVersionSafe(bw);
                    }
                  }
                     pos1 = bw.Position;
                     bw.Position = pos0;
                     bw.Write(pos1);
                     bw.Position = pos1;
                     bw.Write(Utils.GetHash(8645447423432768044L, 8L));
                     bw.Write(Utils.GetHash("Text", "long"));
                     pos0 = bw.Position;
                     bw.Write( (int) pos0 );
			  bw.Write(Text_TagID);
                     pos1 = bw.Position;
                     bw.Position = pos0;
                     bw.Write(pos1);
                     // The writer is left at the end of the last field, so whatever an owner
                     // writes next follows directly.
                     bw.Position = pos1;
        }

        #endregion 

        #region Deserialize
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored without error and the object keeps its current state.
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
               // Skips the class name written first by SerializeBin before the fields are read.
               br.ReadString();
               DeserializeBin(br);
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {
            var data2 = Utils.DecompressData(data);            
            using (GBufferReader br = new GBufferReader(data2))
            {
               br.ReadString();
               DeserializeBin(br);
            }
        }
#region DeserializeBin
        /// <summary>
        /// Reads in exactly the order SerializeBin writes. It expects the class name to have been
        /// consumed already, either by DeserializeBin(byte[]) or by an owner that created this
        /// object from that name.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            var _g1 = 0;
            var _g = 0;
			this.ID = br.ReadInt64();
			_g = br.ReadInt32();
			if(_g == -1) AbItems = null; else
			{
			// A fresh list replaces any existing one, so earlier entries are dropped rather than
			// merged.
			AbItems = new List<clAbilityItem>();
			for(var i0=0; i0<_g;++i0)
			{
			  _g1 = br.ReadInt32();
			  if(_g1 == -1) AbItems.Add(null); else
               if(_g1 == -2)
                  {
				  long vid=br.ReadInt64();
				  if(vid != 0 && ClassCreator.StaticObjects.ContainsKey(vid)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[vid]); else AbItems.Add(null);
                  }
                  else
                  if (br.ContainReadObject(_g1))
                  {
                    AbItems.Add((clAbilityItem)br.GetReadObject(_g1) );                
                  }
                  else
                  {
                      clAbilityItem retobjc = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                      if (retobjc != null)
                      { 
					   // Registered before the body is read, so later keys in the same reader,
					   // including ones inside the body, resolve to this item.
					   br.AddToReadObject(_g1, retobjc);
					   retobjc.DeserializeBin(br);                          
                      }			  
                    AbItems.Add( retobjc);  
                  }
			}
			}
			// _g1 is reused here as the tag of the single StatType reference.
			_g1 = br.ReadInt32();
			if(_g1 == -1) StatType = null; else
               if(_g1 == -2)
                  {
				  long vid=br.ReadInt64();
				  if(vid != 0 && ClassCreator.StaticObjects.ContainsKey(vid)) StatType = (clStatType)ClassCreator.StaticObjects[vid]; else StatType = null;
                  }
                  else
                  if (br.ContainReadObject(_g1))
                  {
                    StatType = (clStatType)br.GetReadObject(_g1) ;                
                  }
                  else
                  {
                    StatType = ClassCreator.Create(br.ReadString()) as clStatType;
                    if (StatType != null)
                    { 
					   br.AddToReadObject(_g1, StatType);
					   StatType.DeserializeBin(br);                          
                    }
                  }
			Text_TagID = br.ReadInt64();
        }
#endregion 
        public static clStatCheckType DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // The class name is skipped without being checked, so data written for another
                // class is read as if it were this one.
                br.ReadString();
                return DeserializeObject(br);
            }
        }  
        public static clStatCheckType DeserializeObject(GBufferReader br)
        {
                var retobj = new clStatCheckType();
                retobj.DeserializeBin(br);
                return retobj;            
        }  

        /// <summary>
        /// Reads a field count and then that many tagged fields. Any exception is logged through
        /// Error.AddError and makes the result false, and fields read before the failure keep their
        /// new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
              var result = true;
              try
              {
                      // The class name must already have been read by the caller; this starts at
                      // the field count.
                      int _gCount = br.ReadInt32();
                    for (int _i = 0; _i < _gCount; ++_i)
                    {
                       DeserializeFieldVersionSafe(br);
                    }

              }
              catch(Exception e)
              {
                  result = false;
                  Error.AddError(e.Message);
              }
              return result;

        }
        
        /// <summary>
        /// The hashID string is tried first, then the hashName string. If neither is in ReadField,
        /// the reader jumps to the stored end offset, so unknown fields are skipped and the fields
        /// after them still load.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
             var hashID = br.ReadString();
             var hashName = br.ReadString();
             var nextFieldPos = br.ReadInt32();
             
             // When a reader is found, the stored end offset is not used; the reader itself must
             // consume exactly that field's bytes so the next field header lines up.
             if(ReadField.ContainsKey(hashID))
                 ReadField[hashID](br,this);
              else
              {
                  // Logged even when the hashName fallback then succeeds, so an error entry alone
                  // does not mean data was lost.
                  Error.AddError("DeserializeBinVersionSafe: HashID clStatCheckType."+hashName+" not found. Try load by hashName...");
                  
                  if(ReadField.ContainsKey(hashName))
                       ReadField[hashName](br,this);
                  else
                  {
                      Error.AddError("DeserializeBinVersionSafe: HashName clStatCheckType."+hashName+" not found. Goto next field.");
                      // Example: a stream with an extra field whose hashes match neither key logs
                      // two errors, jumps to that field's end and continues with the next field.
                      br.Position = nextFieldPos;
                  }       
              }          

        }        
        
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                // The bool result of the tagged reader is discarded here; failures show only
                // through the Error log.
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
            }
        }

        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
               // Consumes the class name written by SerializeBinVersionSafe so the tagged reader
               // starts at the field count.
               br.ReadString();
               DeserializeBinVersionSafe(br);
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            var data2 = Utils.DecompressData(data);            
            using (GBufferReader br = new GBufferReader(data2))
            {
               br.ReadString();
               DeserializeBinVersionSafe(br);
            }
        }
        public static clStatCheckType DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }  
        public static clStatCheckType DeserializeObjectVersionSafe(GBufferReader br)
        {
                var retobj = new clStatCheckType();
                retobj.DeserializeBinVersionSafe(br);
                return retobj;            
        }  
        #endregion
        #endregion

        #region EditorApp
        /// <summary>
        /// Raises the progress maximum by one for each item Save will write: the opening and
        /// closing items, each nonzero scalar, and the list's open, Count and end items. Each
        /// static, repeated or null entry counts one item, and each first-seen nested object adds
        /// its own count. pc.ObjSet keys on GetHashCode, so an object referenced twice is counted
        /// in full once and then as a single item.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
           pc.MaxValue++;
            if(ID != 0) pc.IncMax(1);
	           if(AbItems != null) {
	              pc.IncMax(1);
	              pc.IncMax(1);
	               for(int i0=0;i0<AbItems.Count;++i0)
	               {
				    if(AbItems[i0] != null) {
				    if(AbItems[i0].clAbilityItem_ObjectID != 0) { pc.IncMax(1); } 
					else
					 {
					  if (!pc.ObjSet.Contains(AbItems[i0].GetHashCode()))
					   {
					     pc.ObjSet.Add(AbItems[i0].GetHashCode());
					     AbItems[i0].CalcMaxSize(pc);
					   }
					 else pc.IncMax(1);
					 }
					}
					else pc.IncMax(1);
					}
	              pc.IncMax(1);
	           }
	           if(StatType != null) {
	              if(StatType.clStatType_ObjectID != 0) { pc.IncMax(1); } 
					else
					 {
					  if (!pc.ObjSet.Contains(StatType.GetHashCode()))
					   {
					     pc.ObjSet.Add(StatType.GetHashCode());
					     StatType.CalcMaxSize(pc);
					   }
					 else pc.IncMax(1);
					 }
           }
            if(Text_TagID != 0) pc.IncMax(1);
           pc.MaxValue++;
        }

        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // The progress maximum is computed before saving so that progress is measured against
            // the full item count.
            if(prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using(var fs = new FileStringSaver(prg))
            {
                // The root is written with a nonempty objID, so it gets a full 'O' item carrying
                // class and field ids.
                Save(fs,"clStatCheckType", "2BFACC698F06B2B6", ((uint)this.GetHashCode()).ToString(),"");
                data = fs.ToArray();
             }
             System.IO.File.WriteAllBytes(fileName, data);
          }

        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
           if(prg != null) CalcMaxSize(prg);
            // This saver is given the file name directly; the bytes are not collected into an
            // array first.
            using(var fs = new FileStringSaver(fileName, prg))
            {
                Save(fs,"clStatCheckType", "2BFACC698F06B2B6", ((uint)this.GetHashCode()).ToString(),"");
            }
         }

        /// <summary>
        /// Emits an 'O' item, the fields as 'P' items, nested 'O'…'E' sections, and a closing 'E'.
        /// When objID is empty, as for list entries, the opening item carries only name, key and
        /// hash. ID and Text are skipped when zero, so loading such output leaves those fields as
        /// they were.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if(objID != ""){fs.Write(new FSItem('O'){Name=objName, FieldType="Class",ClassID=("2BFACC698F06B2B6"), FieldID=objID, KeyValue=key, Hash=objHash});}
                                         else {fs.Write(new FSItem('O'){Name=objName, KeyValue=key, Hash=objHash});}

            if (ID != 0) { fs.Write(new FSItem('P'){Name = "ID", FieldType = "Long", FieldID = ("31826FA7165422C5"), Value = ID.ToString()}); }
                        if (AbItems != null) {
                        // The list's own opening item, keyed by the FieldID that Load's switch
                        // matches; the Count item must follow it directly because Load reads it
                        // next.
                        fs.Write(new FSItem('O'){Name = "AbItems", FieldID=("1759FEC925AAF072"), ListType="List", FieldType="Class", ClassID=("3B59FE6DC544EA69"), Hash=((uint)AbItems.GetHashCode()).ToString()}); 
                        fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value=AbItems.Count.ToString()});
                        for(int i0=0;i0<AbItems.Count;++i0)
                        {
                        if(AbItems[i0] != null){
                        if(AbItems[i0].clAbilityItem_ObjectID != 0){
                        fs.Write(new FSItem('P'){Name = "AbItems"+"["+(i0).ToString()+"]", StaticID=AbItems[i0].clAbilityItem_ObjectID.ToString()});
                        }
                        else {
                        // fs.ObjSet keys on GetHashCode: the first occurrence is written in full,
                        // and later ones become a 'P' item carrying only the hash, which Load maps
                        // to the instance it already built.
                        if (!fs.ObjSet.Contains(AbItems[i0].GetHashCode()))
                        {
                            fs.ObjSet.Add(AbItems[i0].GetHashCode());
                            AbItems[i0].Save(fs, "AbItems"+"["+(i0).ToString()+"]","",((uint)AbItems[i0].GetHashCode()).ToString());
                        }
                        else {
                        fs.Write(new FSItem('P'){Name = "AbItems"+"["+(i0).ToString()+"]", Hash=((uint)AbItems[i0].GetHashCode()).ToString()});
                        }
                        }
                        }
                       else {                        
                        // A null entry becomes a 'P' item with neither StaticID nor Hash, which
                        // Load turns back into a null slot at the same index.
                        fs.Write(new FSItem('P'){Name = "AbItems"+"["+(i0).ToString()+"]", Value="null"});
                       }
                        }
                fs.Write(new FSItem('E'){Name = "AbItems", FieldID=("1759FEC925AAF072")});
        }
if(StatType != null) {
              if(StatType.clStatType_ObjectID != 0){
                  fs.Write(new FSItem('P'){Name = "StatType", ClassID=("7442266D436C77AC"), FieldType="Class", FieldID=("47FACC81A206B522"), StaticID=StatType.clStatType_ObjectID.ToString()});
                  }
               else {
                 if (!fs.ObjSet.Contains(StatType.GetHashCode()))
                  {
                     fs.ObjSet.Add(StatType.GetHashCode());
                     // The nested object is given this field's FieldID, so its opening 'O' item is
                     // what Load's StatType case receives.
                     StatType.Save(fs, "StatType","47FACC81A206B522",((uint)StatType.GetHashCode()).ToString());
                  }
                  else {
                    fs.Write(new FSItem('P'){Name = "StatType", Hash=((uint)StatType.GetHashCode()).ToString(), ClassID=("7442266D436C77AC"), FieldType="Class", FieldID=("47FACC81A206B522")});
                }
              }
       }
            if (Text_TagID != 0) { fs.Write(new FSItem('P'){Name = "Text", FieldType = "Long", FieldID = ("77FACCA04606BA2C"), Value = Text_TagID.ToString()}); }
            // Closing item that ends this object's Load loop.
            fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
        }

        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if(!System.IO.File.Exists(fileName)) return;
            var data = System.IO.File.ReadAllBytes(fileName);
            using(var fs = new FileStringLoader(data, prg))
            {
                Load(fs);
            }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if(!System.IO.File.Exists(fileName)) return;
            using(var fs = new FileStringLoader(fileName, prg))
            {
                 Load(fs);
            }
        }
        /// <summary>
        /// Reads items until this object's 'E' item or the end of the file, dispatching on FieldID;
        /// items whose FieldID matches no case are read and ignored. When called from Load(string),
        /// the first item is this object's own 'O' item, which matches no case and is skipped.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem it = sr.Read();
                if (it.Mode == 'E') return;
                switch (it.FieldID)
                {
                   case "31826FA7165422C5":
// An 'E' item carrying this FieldID is not taken as a value. Items of any other type are skipped
// forward to this field's end item.
if (it.FieldType=="Long") { if (!(it.Mode == 'E' && it.FieldID == "31826FA7165422C5")) ID = it.AsLong(); }
else while (it.Mode != 'E' || it.FieldID != "31826FA7165422C5"){ it = sr.Read(); if(sr.EndFile) break; }
continue;
case "1759FEC925AAF072":
// The list is pre-sized with Count nulls and filled by index. If Count does not parse, _gcount
// stays 0 and the list is empty. An early 'E' item for the list stops the loop and leaves the
// remaining slots null.
if (it.ListType=="List" && it.FieldType=="Class" && (it.ClassID=="3B59FE6DC544EA69")){
                                         FSItem _stl = sr.Read();
                                        int _gcount;
                                        int.TryParse(_stl.Value, out _gcount);
                                        AbItems = new List<clAbilityItem>(new clAbilityItem[_gcount]);

                                        for (int i = 0; i < _gcount; ++i)
                                        {
                                             _stl = sr.Read();
                                             if ((_stl.Mode == 'E' && _stl.FieldID == "1759FEC925AAF072")) break;
                                             long _staticID = 0;
                                             uint _hashID = 0;
                                             clAbilityItem fld = null;
                                             if (!string.IsNullOrEmpty(_stl.StaticID) && _stl.StaticID != "0") long.TryParse(_stl.StaticID,out _staticID);
                                             // Resolution order: static id in
                                             // ClassCreator.StaticObjects, then a hash already in
                                             // sr.Objects, otherwise a nested object is loaded.
                                             if(_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID)) fld = (clAbilityItem)ClassCreator.StaticObjects[_staticID];
                                             else
                                             {
                                             if (!string.IsNullOrEmpty(_stl.Hash) && _stl.Hash != "0") uint.TryParse(_stl.Hash,out _hashID);
                                             if(_hashID != 0 && sr.Exists(_hashID)) fld = (clAbilityItem)sr.Objects[_hashID];
                                             else 
                                             {
                                              // A 'P' item that resolved to nothing, such as a
                                              // saved null or an unknown hash, leaves the slot
                                              // null.
                                              if(_stl.Mode=='P') continue;
                                              fld= new clAbilityItem();
                                              // The new item is registered before its body loads,
                                              // so later hash references, including ones inside
                                              // that body, resolve to it.
                                              if(_hashID !=0) sr.Objects[_hashID] = fld;
                                              fld.Load(sr);
                                             }
                                            }
                                            AbItems[i] = fld;

                                        }
                                        // Hands the last item read to the skip loop below: if it
                                        // was the list's 'E' item the loop ends at once, otherwise
                                        // items are read until that end item.
                                        it = _stl;
 }
 // Also runs when the list header fails the type check, so the whole section is skipped.
 while(it.Mode != 'E' || it.FieldID != "1759FEC925AAF072"){ it = sr.Read(); if (sr.EndFile) break; }
continue;
case "47FACC81A206B522":
if (it.FieldType=="Class" && (it.ClassID=="7442266D436C77AC")){
                                        // A bare end item for this field leaves StatType
                                        // unchanged.
                                        if(it.Mode == 'E' && it.FieldID == "47FACC81A206B522") continue;
                                        long _staticID = 0;
                                        uint _hashID = 0;
                                        clStatType fld = null;
                                        if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0") long.TryParse(it.StaticID,out _staticID);
                                        if(_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID)) fld = (clStatType)ClassCreator.StaticObjects[_staticID];
                                        else
                                        {
                                        if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0") uint.TryParse(it.Hash,out _hashID);
                                        if(_hashID != 0 && sr.Exists(_hashID)) fld = (clStatType)sr.Objects[_hashID];
                                        else 
                                        {
                                         // Only an 'O' item has a body to load; an unresolved 'P'
                                         // leaves fld null, and StatType is then set to null
                                         // below.
                                         if(it.Mode!='P')
                                         {
                                         fld= new clStatType();
                                         if(_hashID !=0) sr.Objects[_hashID] = fld;
                                         fld.Load(sr);
                                         }
                                        }
                                        }
                                        StatType = (clStatType)fld;                                        
                                 }else while(it.Mode != 'E' || it.FieldID != "47FACC81A206B522"){ it = sr.Read(); if(sr.EndFile) break; }
                                  continue;
case "77FACCA04606BA2C":
if (it.FieldType=="Long") { if (!(it.Mode == 'E' && it.FieldID == "77FACCA04606BA2C")) Text_TagID = it.AsLong(); }
else while (it.Mode != 'E' || it.FieldID != "77FACCA04606BA2C"){ it = sr.Read(); if(sr.EndFile) break; }
continue;
                }
            }
        }

        public override void LoadMod(string data)
        {
          using (var sr = new GStringReader(data)) 
          {
              if(sr.RootObject != null)
              { 
                 // Only the object tagged "clStatCheckType" directly under the root is applied,
                 // and only when it has fields. Exceptions propagate, and the root is freed in
                 // finally either way.
                 var tv = sr.RootObject.ReadObject("clStatCheckType");
                 try
                 {
                   if (tv != null && tv.Fields != null && tv.Fields.Count >0)
                   {
                      LoadMod(tv);                      
                   }
                 }
                 catch(Exception ex){throw ex;}
                 finally
                 {
                    sr.RootObject.Free();
                 }
              }
          }
        }
        /// <summary>
        /// Patches this object in place: only fields present in sr change, and missing ones keep
        /// their current values.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
                if (sr == null) return;
                long _Id_Static = 0;
	               ReadItem _gRdItAbItems = null;
	               ReadItem _gRdItStatType = null;
	              if(sr.Exists("ID")) 
                   {
                         ID = sr.ReadInt64("ID");
}
	                _gRdItAbItems = sr.ReadObject("AbItems");

	                if(_gRdItAbItems != null)
                    {
	                  foreach (var item in _gRdItAbItems.Fields)
	                  {
				       long _Id_Static_2 = 0;
				       // Only entries carrying a nonzero StaticObjectID take part; entries without
				       // one are ignored.
				       if (item.Value.Exists("StaticObjectID")) _Id_Static_2 = item.Value.ReadInt64("StaticObjectID");
				        if (_Id_Static_2 != 0)
				        {
			           clAbilityItem _fld = null;
			           // Throws when AbItems is null. Only the first
			           // item with the matching static id is patched.
			           foreach (var item2 in AbItems)
			           {
			             if (item2 != null && item2.Static_ObjectID == _Id_Static_2)
			             {
			               _fld = item2;
			               break;
			             }
			           }
			             if(_fld != null)
			             {
							    _fld.LoadMod(item.Value);
				             }
			            else if (sr.Exists("AbItems"))
			            {
			              // No existing item had that static id, so a new item is built from the
			              // entry and appended to the list.
			              _fld= new clAbilityItem();
                          _fld.LoadMod(item.Value);
                              AbItems.Add(_fld);
	                          if (item.Value.Exists("StaticObjectID"))
	                          {
	                           _fld.clAbilityItem_ObjectID = item.Value.ReadInt64("StaticObjectID");
	                           // Both static tables now return this new item for its id, replacing
	                           // any earlier entry under the same key.
	                           ClassCreator.StaticObjects[_fld.clAbilityItem_ObjectID]= _fld;
	                           ClassCreator.AllStaticObjects[_fld.clAbilityItem_ObjectID]= _fld;
	                          }
			            }
				         }
	                   }
	                  }
		              if (sr.Exists("StatType"))
		              {
		                  _gRdItStatType = sr.ReadObject("StatType");
		                  if (_gRdItStatType != null)
                         {
                            if (_gRdItStatType.Exists("ValueID"))
                               {
                                _Id_Static = _gRdItStatType.ReadInt64("ValueID");
                                // With a ValueID, StatType is replaced only when the id is
                                // registered in AllStaticObjects; otherwise it is left as it was.
                                if (_Id_Static != 0 && ClassCreator.AllStaticObjects.ContainsKey(_Id_Static)) StatType = (clStatType)ClassCreator.AllStaticObjects[_Id_Static];
                               }
                             else
                               {
                                // Patches the existing StatType from the StatType item, if one is set.
                                if (StatType != null) StatType.LoadMod(_gRdItStatType);
                               }
                         }
                   }
              if (sr.Exists("Text"))
               {
                         Text_TagID = sr.ReadInt64("Text");
                }
              if (sr.Exists("Ability"))
                {
                  var fldStr = sr.ReadString("ClassName_Ability");
                  // The "ClassName_Ability" field names the class that ClassCreator.CreateStr
                  // builds from the "Ability" object; the result replaces the current Ability.
                  Ability = (IAbility)ClassCreator.CreateStr(fldStr, sr.ReadObject("Ability"));
                }
        }

        /// <summary>
        /// Same parsing, root lookup and cleanup as LoadMod(string), but it calls the narrower
        /// InitMod(ReadItem).
        /// </summary>
        public override void InitMod(string data)
        {
          using (var sr = new GStringReader(data)) 
          {
              if(sr.RootObject != null)
              { 
                  var tv = sr.RootObject.ReadObject("clStatCheckType");
                 try
                 {
                   if (tv != null && tv.Fields != null && tv.Fields.Count >0)
                   {
                      InitMod(tv);                      
                   }
                 }
                 catch(Exception ex){throw ex;}
                 finally
                 {
                    sr.RootObject.Free();
                 }
              }
          }
        }
        /// <summary>
        /// Narrower than LoadMod: ID, Text and Ability are not touched, and no AbItems entries are
        /// added. Existing items matched by static id get InitMod, and StatType changes only
        /// through a registered ValueID; it is never patched in place.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
          if (sr == null) return;
                    long _Id_Static = 0;
	               ReadItem _gRdItAbItems = null;
	               ReadItem _gRdItStatType = null;
	                _gRdItAbItems = sr.ReadObject("AbItems");

	                if(_gRdItAbItems != null)
                    {
	                  foreach (var item in _gRdItAbItems.Fields)
	                  {
				       long _Id_Static_2 = 0;
				       if (item.Value.Exists("StaticObjectID")) _Id_Static_2 = item.Value.ReadInt64("StaticObjectID");
				        if (_Id_Static_2 != 0)
				        {
			           clAbilityItem _fld = null;
			           foreach (var item2 in AbItems)
			           {
			             if (item2 != null && item2.Static_ObjectID == _Id_Static_2)
			             {
			               _fld = item2;
			               break;
			             }
			           }
			             if(_fld != null)
			             {
							    _fld.InitMod(item.Value);
				             }
				         }
	                   }
	                  }
		              if (sr.Exists("StatType"))
		              {
		                  _gRdItStatType = sr.ReadObject("StatType");
		                  if (_gRdItStatType != null)
                         {
                            if (_gRdItStatType.Exists("ValueID"))
                               {
                                _Id_Static = _gRdItStatType.ReadInt64("ValueID");
                                if (_Id_Static != 0 && ClassCreator.AllStaticObjects.ContainsKey(_Id_Static)) StatType = (clStatType)ClassCreator.AllStaticObjects[_Id_Static];
                               }
                         }
                   }
        }

        public override string Serialize(string tag_name)
        {
            // An empty tag name falls back to the class name, which is also the name Deserialize,
            // LoadMod and InitMod default to or look up.
            if (tag_name == "") tag_name = "clStatCheckType";
            using(var sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes a ClassID field that Deserialize checks, then ID, AbItems, StatType and Text.
        /// Text is written even when zero, unlike Save. A null AbItems entry writes nothing for its
        /// index, which Deserialize reads back as a null slot.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clStatCheckType";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 3169070041551778486L);
            sw.WriteField("ID", ID);
                 if(AbItems != null) {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", AbItems.Count);
               for(int i0=0;i0<AbItems.Count;++i0)
               {
                 if(AbItems[i0] != null){
               if(AbItems[i0].clAbilityItem_ObjectID != 0){
                           // A registered item is written as "AbItems[i].ObjectID", which
                           // Deserialize resolves through ClassCreator.StaticObjects.
                           sw.WriteField("AbItems"+"["+(i0).ToString()+"]"+"."+"ObjectID", AbItems[i0].clAbilityItem_ObjectID);
			    }
			    else {
			                 // Every non-static occurrence carries its hash, but only the first
			                 // occurrence within this writer also writes the nested "AbItems[i]"
			                 // object. Deserialize uses the hash to reuse the instance it built
			                 // earlier.
			                 sw.WriteField("AbItems"+"["+(i0).ToString()+"]"+"."+"Hash", AbItems[i0].GetHashCode());
			        if (!sw.ObjSet.Contains(AbItems[i0].GetHashCode()))
				    {
				      AbItems[i0].Serialize(sw, "AbItems"+"["+(i0).ToString()+"]");
				      sw.ObjSet.Add(AbItems[i0].GetHashCode());
    				}
			      }
			   }
			   }
                   sw.WriteEndObject("AbItems");
               }
                 if(StatType != null) {
                                 if(StatType.clStatType_ObjectID != 0){
                           // A registered StatType is written as "StatType.ObjectID"; otherwise a
                           // "StatType.Hash" field is written, plus a nested "StatType" object the
                           // first time that hash is seen.
                           sw.WriteField("StatType"+"."+"ObjectID", StatType.clStatType_ObjectID);
			    }
			    else {
			                 sw.WriteField("StatType"+"."+"Hash", StatType.GetHashCode());
			        if (!sw.ObjSet.Contains(StatType.GetHashCode()))
				    {
				      StatType.Serialize(sw, "StatType");
				      sw.ObjSet.Add(StatType.GetHashCode());
    				}
			      }
                }
            sw.WriteField("Text", Text_TagID);
            sw.WriteEndObject(tag_name);
 }

        /// <summary>
        /// Returns null only when the root or the tagged object is missing or has no fields. If the
        /// ClassID does not match, it still returns a new instance left at its defaults.
        /// </summary>
        public static clStatCheckType Deserialize(string data, string tag_name, bool isStatic=false)
        {
            if (tag_name == "") tag_name = "clStatCheckType";
            using (var sr = new GStringReader(data))
            {
                if(sr.RootObject != null)
                {
                  var tItem = sr.RootObject.ReadObject(tag_name);
                  try
                  {
                    if (tItem != null && tItem.Fields != null && tItem.Fields.Count >0)
                    {
                     var retObj = new clStatCheckType();
                     long ClassID = tItem.ReadInt64("ClassID");
                     if(ClassID == 3169070041551778486L) retObj.Deserialize(tItem, isStatic);
                     return retObj;
                    }
                  }
                  catch(Exception ex){throw ex;}
                  finally
                  {
                   sr.RootObject.Free();
                  }                  
                }
            }
            return null;
        }
        /// <summary>
        /// AbItems and StatType are reset first, even when sr is null, so entries not found in sr
        /// end up empty or null rather than keeping old values.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic=false)
        {
           AbItems = new List<clAbilityItem>();
           StatType = null;
            if(sr != null)
            {
            int _Id = 0;
			long _staticId = 0;
			if(sr.Exists("StaticObjectID") & isStatic) 
            {
              clStatCheckType_ObjectID = sr.ReadInt64("StaticObjectID");
              // The first object registered under a static id wins; a later one with the same id
              // is not stored in AllStaticObjects.
              if(clStatCheckType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clStatCheckType_ObjectID)) ClassCreator.AllStaticObjects[clStatCheckType_ObjectID]= this;
            }
                   ID = sr.ReadInt64("ID");
            ReadItem _gRdItAbItems = null;
            _gRdItAbItems = sr.ReadObject("AbItems");
            if(_gRdItAbItems != null)
            {
	               	var count =_gRdItAbItems.ReadInt32("Count");
					// Pre-sized to Count nulls, so each index that has neither an ObjectID nor an
					// object or Hash field stays null.
					AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                    for (int i = 0; i < count; ++i)
                    {
                      if(_gRdItAbItems.Exists("AbItems"+"["+(i).ToString()+"]"+".ObjectID"))
                      {
					    _staticId = _gRdItAbItems.ReadInt64("AbItems"+"["+(i).ToString()+"]"+".ObjectID");
                        if(_staticId != 0 && ClassCreator.StaticObjects.ContainsKey(_staticId)) AbItems[i]=(clAbilityItem) ClassCreator.StaticObjects[_staticId];
                      }
                      else
                      if(_gRdItAbItems.Exists("AbItems"+"["+(i).ToString()+"]") ||
                      _gRdItAbItems.Exists("AbItems"+"["+(i).ToString()+"]"+".Hash"))
                      {
                        _Id = _gRdItAbItems.ReadInt32("AbItems"+"["+(i).ToString()+"]"+".Hash");
                        // The hash map lives on the shared StringReader, so an object built
                        // anywhere earlier in the same parse is reused. A new object is added to
                        // the map only after it has been deserialized.
                        if (_Id != 0 && _gRdItAbItems.StringReader.Exists(_Id))
                        {
                       AbItems[i] = (clAbilityItem)_gRdItAbItems.StringReader.Objects[_Id]; 
                        }
                        else
                        {
					     AbItems[i] = new clAbilityItem();
                         var rit = _gRdItAbItems.ReadObject("AbItems"+"["+(i).ToString()+"]");
                         AbItems[i].Deserialize(rit, isStatic);
                         if (_Id != 0) _gRdItAbItems.StringReader.Objects[_Id] = AbItems[i];
                        }
                      }
                    }
            }
			if(sr.Exists("StatType.ObjectID")) 
			{
			   _staticId = sr.ReadInt64("StatType.ObjectID");
			   if(_staticId != 0 && ClassCreator.StaticObjects.ContainsKey(_staticId)) StatType = (clStatType)ClassCreator.StaticObjects[_staticId];
			}
            else
                if(sr.Exists("StatType") || sr.Exists("StatType.Hash")) 
                {
                        // Same by-id, by-hash or nested-object order as for the list entries,
                        // applied to StatType.
                        _Id = sr.ReadInt32("StatType.Hash");
                        if (_Id != 0 && sr.StringReader.Exists(_Id))
                        {
                       StatType = (clStatType) sr.StringReader.Objects[_Id]; 
                        }
                        else
                        {
					    StatType = new clStatType();
                         var rit = sr.ReadObject("StatType");
                         StatType.Deserialize(rit, isStatic);
                         if (_Id != 0) sr.StringReader.Objects[_Id] = StatType;
                        }
                }
             // Read unconditionally, matching Serialize, which always writes "Text".
             Text_TagID = sr.ReadInt64("Text");
            }
        }
#endregion

  }
}
