/*
 * Holds one record made of an ID, a list of ability items, a polymorphic Obj, a Value, a LogID, a
 * Gender and a NotStackable flag, and reads and writes it in five forms: a compact binary stream,
 * a tagged binary stream that can skip unknown fields, an item-based record file (Save/Load), a
 * named-field text form (Serialize/Deserialize), and mod patches (LoadMod/InitMod). The binary,
 * record and text writers encode each referenced object in one of three ways: as null or absent,
 * as its static object ID when it is registered in ClassCreator's tables, or as a hash whose body
 * is written only at its first appearance. Each writer and reader keeps a per-stream table of
 * hashes already seen, so an object referenced twice is written once and read back as one shared
 * instance, provided both sides visit the fields in the same order. Nested objects are created by
 * ClassCreator from a stored class name or, for Obj in the record and text forms, from the ClassID
 * that InlineClass maps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LogicEngine
{
    /// <summary>
    /// Implements ISerializeBin on top of BaseObject; ID and AbItems are inherited from BaseObject,
    /// while Obj, Value, LogID, Gender and NotStackable are declared here, and every format below
    /// handles all seven.
    /// </summary>
    public class clLogObject : BaseObject, ISerializeBin
    {
        public override string ToString()
        {
            // Falls back to a fixed placeholder when Obj is null, so producing the text never
            // dereferences a missing Obj.
            return "Log Object: " + (Obj != null ? Obj.ToString() : "*No name found*");
        }
        public override string EditorObjectName { get; set; }
        /// <summary>
        /// Declared as BaseObject so it can hold any derived class; the record and text readers
        /// rebuild it as the class InlineClass returns for its ClassID, or as a plain BaseObject
        /// when that ClassID is not mapped.
        /// </summary>
        public BaseObject Obj = null;
        /// <summary>
        /// The class of an Obj written inline, by the ClassID its own writer saves (text form: a
        /// number, record form: a hex string); null for any other ClassID.
        /// </summary>
        static Func<BaseObject> InlineClass(object classID) => classID switch
        {
            1033467082257533666L or "0E579CD5F5050AE2" => () => new clBattle(),
            0L or "71CBB82C8508BE98" => () => new clLogText(),
            4871667130443389834L or "439BA371A6065B8A" => () => new clLogSkillCheck(),
            6914520469589371622L or "5FF54FBB7E0AAAE6" => () => new clLogStatCheck(),
            5645148237959795006L or "4E579869C404113E" => () => new clBattleUnit(),
            _ => null
        };
        /// <summary>
        /// Save writes this only when nonzero and CalcMaxSize counts it only then, whereas
        /// SerializeBin and Serialize write it unconditionally.
        /// </summary>
        public int Value = 0;
        /// <summary>
        /// Like Value, omitted by Save when zero but written unconditionally by both binary forms
        /// and by Serialize.
        /// </summary>
        public long LogID = 0;
        /// <summary>
        /// Shared by reference in copies; a registered instance is written by its static ID and
        /// resolved back to the same registry object by every reader.
        /// </summary>
        public clGender Gender = null;
        /// <summary>
        /// Starts as true for a new instance; Save and CalcMaxSize include it only when it is true.
        /// </summary>
        public bool NotStackable = true;

        /// <summary>
        /// Static hook, shared by all instances, raised by the parameterless constructor, which
        /// means it also fires for objects built by DeserializeObject, DeserializeObjectVersionSafe
        /// and the static Deserialize before any field is read, so a handler sees default values.
        /// The copy constructor does not raise it.
        /// </summary>
        public static Action<clLogObject> OnObjectCreated;

        #region static ObjectID
        /// <summary>
        /// Nonzero marks this instance as a registered static object; Deserialize sets it from
        /// StaticObjectID only when isStatic is true.
        /// </summary>
        public long clLogObject_ObjectID;
        /// <summary>
        /// Writers that hold this object test this value to choose between writing a static ID and
        /// writing the object inline.
        /// </summary>
        public override long Static_ObjectID { get { return clLogObject_ObjectID; } }
        #endregion static ObjectID

        public clLogObject() : base()
        {
            // With no subscriber the handler is null and nothing is called; a subscriber receives
            // the instance right after base construction.
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }
        
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // Adds no fields of its own; the list contains only what BaseObject puts in it.
            base.GetFieldList(list);
        }
        
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~clLogObject()
        {
        }

        /// <summary>
        /// Shallow copy into an existing instance: unlike the copy constructor it keeps the
        /// source's ID and takes the source's AbItems list object itself, so adding to or removing
        /// from either list shows in both. Obj and Gender are shared as well. A null source leaves
        /// this instance untouched.
        /// </summary>
        public void CopyFrom(clLogObject obj)
        {
            if (obj == null)
                return;
            this.ID = obj.ID;
            this.AbItems = obj.AbItems;
            this.Obj = obj.Obj;
            this.Value = obj.Value;
            this.LogID = obj.LogID;
            this.Gender = obj.Gender;
            this.NotStackable = obj.NotStackable;
        }
        
        /// <summary>
        /// Builds a separate entry with a fresh ID from Uin.NewUIN. AbItems gets a new list in
        /// which registered items are shared, other items are copied, and null slots stay null at
        /// the same index, so the indexes match the source. Obj and Gender are shared references,
        /// not copies. A null source returns an object whose fields keep their defaults, including
        /// an ID of 0.
        /// </summary>
        public clLogObject(clLogObject obj)
        {
            if (obj == null)
                return;
            this.ID = Uin.NewUIN;
            if (obj.AbItems != null)
            {
                this.AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // An item whose static ID is a key in ClassCreator.StaticObjects is kept
                        // by reference, so the copy points at the same registry entry that the
                        // readers resolve by that ID.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            this.AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            // Unregistered items are rebuilt through clAbilityItem's copy
                            // constructor, so the new list holds different instances from the
                            // source's list.
                            this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else
                        this.AbItems.Add(null);
                }
            }
            else
                this.AbItems = null;
            if (obj.Obj != null)
            {
                this.Obj = obj.Obj;
            }
            else
                this.Obj = null;
            this.Value = obj.Value;
            this.LogID = obj.LogID;
            if (obj.Gender != null)
            {
                this.Gender = obj.Gender;
            }
            else
                this.Gender = null;
            this.NotStackable = obj.NotStackable;
        }

        public override void Clear()
        {
            // Obj and Gender are cleared in place rather than dropped; since the copy constructor
            // and CopyFrom share these references, clearing one entry also clears them for every
            // entry holding the same instances.
            if (this.Obj != null)
                this.Obj.Clear();
            this.Value = 0;
            this.LogID = 0;
            if (this.Gender != null)
                this.Gender.Clear();
            this.NotStackable = false;
            base.Clear();
        }
        
        /// <summary>
        /// Same result as the copy constructor: a new ID, rebuilt non-static ability items, and
        /// shared Obj and Gender.
        /// </summary>
        public clLogObject Clone()
        {
            return new clLogObject(this);
        }
        
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBin());
        }
        
        public override void SerializeToBinFileZip(string fileName)
        {
            // Compressed form of SerializeBin; it must be read back with
            // DeserializeFromBinFileZip, because DeserializeFromBinFile expects the uncompressed
            // stream.
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }

        public override byte[] SerializeBin()
        {
            // Each call creates a new writer, so its saved-object table starts empty and each
            // non-static object in this stream gets its body written at its first reference.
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
        /// Untagged layout: the class name, then ID, AbItems, Obj, Value, LogID, Gender and
        /// NotStackable in this fixed order, which DeserializeBin reads back by position, so
        /// adding, removing or reordering a field breaks existing streams. Each reference is an int
        /// marker: -1 for null, -2 followed by the long static ID, or the object's HashID followed
        /// by its own SerializeBin output only the first time that hash appears in this writer.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
        	// This name is not read by DeserializeBin(GBufferReader); DeserializeBin(byte[]) skips
        	// it, and a holder reading this object as a nested one passes it to
        	// ClassCreator.Create to choose the class.
        	bw.Write("clLogObject");
        	bw.Write(this.ID);
        	// A null list is written as -1, which differs from an empty list, which writes a count
        	// of 0 and no items.
        	if (this.AbItems == null)
        		bw.Write((int)-1);
        	else
        	{
        		bw.Write(this.AbItems.Count);
        		for (int i = 0; i < this.AbItems.Count; i++)
        		{
        			if (this.AbItems[i] == null)
        				bw.Write((int)-1);
        			else if(this.AbItems[i].Static_ObjectID != 0)
        			{
        				// A registered item is written as -2 plus its ID, so the reader takes the
        				// instance from ClassCreator.StaticObjects instead of building a new one.
        				bw.Write((int)-2);
        				bw.Write((this.AbItems[i].Static_ObjectID));
        			}
        			else
	        		{
    	    			int hashid = this.AbItems[i].HashID;
        				bw.Write(hashid);
    					// The hash is marked as saved before the item's body is written, so any
    					// later reference to the same item, including one reached inside its own
    					// body, writes only the hash.
    					if(!bw.ContainSavedObject(hashid))
    					{
    						bw.AddToSaveObject(hashid);
	        				this.AbItems[i].SerializeBin(bw);
        				}
           			}
           		}
        	}       	
        	// Obj uses the same three-way encoding as each list item; the nested body begins with
        	// its own class name, which the reader passes to ClassCreator.Create to pick Obj's
        	// runtime class.
        	if (this.Obj == null)
        		bw.Write((int)-1);
        	else if(this.Obj.Static_ObjectID != 0)
        	{
        		bw.Write((int)-2);
        		bw.Write((this.Obj.Static_ObjectID));
        	}
        	else
        	{
    	    	int hashid = this.Obj.HashID;
        		bw.Write(hashid);
    			if(!bw.ContainSavedObject(hashid))
    			{
    				bw.AddToSaveObject(hashid);
				        		this.Obj.SerializeBin(bw);
        		}
           	}

        	// Scalars are written even when zero or false, unlike Save, which omits them.
        	bw.Write(this.Value);
        	bw.Write(this.LogID);
        	if (this.Gender == null)
        		bw.Write((int)-1);
        	else if(this.Gender.Static_ObjectID != 0)
        	{
        		bw.Write((int)-2);
        		bw.Write((this.Gender.Static_ObjectID));
        	}
        	else
        	{
    	    	int hashid = this.Gender.HashID;
        		bw.Write(hashid);
    			if(!bw.ContainSavedObject(hashid))
    			{
    				bw.AddToSaveObject(hashid);
				        		this.Gender.SerializeBin(bw);
        		}
           	}

        	bw.Write(this.NotStackable);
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
        /// Tagged layout: the class name, a field count, then one block per field made of an
        /// ID-hash string, a name-and-type hash string, an int end offset and the value. The reader
        /// looks a block up by either key and uses the end offset to jump over a block it cannot
        /// match, so a field can be added or renamed without breaking existing data as long as one
        /// of its two keys still matches.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clLogObject");
            // Must equal the number of field blocks written below, seven, because
            // DeserializeBinVersionSafe reads exactly this many blocks.
            bw.Write((int)7);

            // First key of the block, the one ReadField tries first; the next line writes the
            // fallback key, a hash of the field name and type text.
            bw.Write(Utils.GetHash(3567536618255688389L, 8L));
            bw.Write(Utils.GetHash("ID", "long"));

            // Back-patch pattern: write the current position as a placeholder, write the value,
            // then seek back and overwrite the placeholder with the position after the value. For
            // example, a placeholder at offset 100 whose value ends at offset 112 ends up holding
            // 112, and a reader that cannot match the field sets its position to 112 to skip the
            // value.
            int memoryBookMarkPos = bw.Position;
            bw.Write((int)memoryBookMarkPos);
            bw.Write(this.ID);
            int memoryCurrentPos = bw.Position;
            bw.Position = memoryBookMarkPos;
            bw.Write((int)memoryCurrentPos);
            // Returning to the end position is required; without it the next block would overwrite
            // the value just written.
            bw.Position = memoryCurrentPos;

            bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            // The AbItems block can be long, because each first-seen item's body is written inside
            // it.
            memoryBookMarkPos = bw.Position;
            bw.Write((int)memoryBookMarkPos);
            if (this.AbItems == null)
                bw.Write((int)-1);
            else
            {
                bw.Write(this.AbItems.Count);
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    if (this.AbItems[i] == null)
                        bw.Write((int)-1);
                    else if (this.AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write((this.AbItems[i].Static_ObjectID));
                    }
                    else
                    {
                        int hashid = this.AbItems[i].HashID;
                        bw.Write(hashid);
                        if (!bw.ContainSavedObject(hashid))
                        {
                            bw.AddToSaveObject(hashid);
                            // Nested items are written in their own tagged form, which the
                            // ReadField entries for AbItems read back with
                            // DeserializeBinVersionSafe.
                            this.AbItems[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // The end offset is patched only after every nested body has been written, so skipping
            // this block on read also skips every item body inside it.
            memoryCurrentPos = bw.Position;
            bw.Position = memoryBookMarkPos;
            bw.Write((int)memoryCurrentPos);
            bw.Position = memoryCurrentPos;

            bw.Write(Utils.GetHash(4179900740334237546L, 3279256004817334119L));
            bw.Write(Utils.GetHash("Obj", "BaseObject"));
            memoryBookMarkPos = bw.Position;
            bw.Write((int)memoryBookMarkPos);
            if (this.Obj == null)
                bw.Write((int)-1);
            else if (this.Obj.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write((this.Obj.Static_ObjectID));
            }
            else
            {
                int hashid = this.Obj.HashID;
                bw.Write(hashid);
                if (!bw.ContainSavedObject(hashid))
                {
                    bw.AddToSaveObject(hashid);
                    this.Obj.SerializeBinVersionSafe(bw);
                }
            }
            memoryCurrentPos = bw.Position;
            bw.Position = memoryBookMarkPos;
            bw.Write((int)memoryCurrentPos);
            bw.Position = memoryCurrentPos;

            bw.Write(Utils.GetHash(8488077274640534975L, 1L));
            bw.Write(Utils.GetHash("Value", "int"));
            memoryBookMarkPos = bw.Position;
            bw.Write((int)memoryBookMarkPos);
            bw.Write(this.Value);
            memoryCurrentPos = bw.Position;
            bw.Position = memoryBookMarkPos;
            bw.Write((int)memoryCurrentPos);
            bw.Position = memoryCurrentPos;

            bw.Write(Utils.GetHash(5124422106784058935L, 8L));
            bw.Write(Utils.GetHash("LogID", "long"));
            memoryBookMarkPos = bw.Position;
            bw.Write((int)memoryBookMarkPos);
            bw.Write(this.LogID);
            memoryCurrentPos = bw.Position;
            bw.Position = memoryBookMarkPos;
            bw.Write((int)memoryCurrentPos);
            bw.Position = memoryCurrentPos;

            bw.Write(Utils.GetHash(5667409354924776462L, 8179155949651958877L));
            bw.Write(Utils.GetHash("Gender", "clGender"));
            memoryBookMarkPos = bw.Position;
            bw.Write((int)memoryBookMarkPos);
            if (this.Gender == null)
                bw.Write((int)-1);
            else if (this.Gender.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write((this.Gender.Static_ObjectID));
            }
            else
            {
                int hashid = this.Gender.HashID;
                bw.Write(hashid);
                if (!bw.ContainSavedObject(hashid))
                {
                    bw.AddToSaveObject(hashid);
                    this.Gender.SerializeBinVersionSafe(bw);
                }
            }
            memoryCurrentPos = bw.Position;
            bw.Position = memoryBookMarkPos;
            bw.Write((int)memoryCurrentPos);
            bw.Position = memoryCurrentPos;

            bw.Write(Utils.GetHash(3244391230360408675L, 3L));
            bw.Write(Utils.GetHash("NotStackable", "bool"));
            memoryBookMarkPos = bw.Position;
            bw.Write((int)memoryBookMarkPos);
            bw.Write(this.NotStackable);
            memoryCurrentPos = bw.Position;
            bw.Position = memoryBookMarkPos;
            bw.Write((int)memoryCurrentPos);
            bw.Position = memoryCurrentPos;
        }


        /// <summary>
        /// A missing file is ignored: the object is left unchanged and no error is reported.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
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

        /// <summary>
        /// Skips the leading class name written by SerializeBin before reading the fields.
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
            // Expects data from SerializeBinZip; it is decompressed first, and then the class name
            // is skipped as in the uncompressed path.
            var data1 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data1))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads the fields in the order SerializeBin wrote them, starting after the class name.
        /// For each reference, -1 gives null, -2 reads a long and takes the instance from
        /// ClassCreator.StaticObjects (null when the ID is zero or unknown), a hash already read
        /// returns the earlier instance, and a new hash reads a class name, creates that class and
        /// reads its body. A new instance is registered under its hash before its body is read, so
        /// later or inner references to that hash resolve to it.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int hash = 0;
            int countList = 0;
			this.ID = br.ReadInt64();
			countList = br.ReadInt32();
                // A count of -1 restores a null list; a count of 0 gives an empty list.
                if(countList == -1)
                    this.AbItems = null;
                else
            	{
                    this.AbItems = new List<clAbilityItem>();
                for(int i = 0; i < countList; i++)
                {
                	hash = br.ReadInt32();
                	if(hash == -1)
                		this.AbItems.Add(null);
					else if(hash == -2)
					{
						long staticOID = br.ReadInt64();
						// An unknown static ID gives a null slot rather than an error; only the
						// long followed the marker, so nothing else needs to be skipped.
						if(staticOID != 0 && ClassCreator.StaticObjects.ContainsKey(staticOID))
							this.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticOID]);
						else
							this.AbItems.Add(null);
					}
                	else if(br.ContainReadObject(hash))
                		this.AbItems.Add((clAbilityItem)br.GetReadObject(hash));
                	else
                	{
                        // The as cast leaves obj null when the created instance is not a
                        // clAbilityItem, and that null is added to keep the list's length equal to
                        // the count.
                        var obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                    	if (obj != null)
                    	{
                    		br.AddToReadObject(hash, obj);
                        	obj.DeserializeBin(br);
                        }
                    	this.AbItems.Add(obj);
                	}
                }
            	}
                hash = br.ReadInt32();
                if(hash == -1)
                    this.Obj = null;
                else if(hash == -2)
				{
					long staticOID = br.ReadInt64();
					if(staticOID != 0 && ClassCreator.StaticObjects.ContainsKey(staticOID))
						this.Obj = (BaseObject)ClassCreator.StaticObjects[staticOID];
					else
						this.Obj = null;
				}
                else if(br.ContainReadObject(hash))
                    this.Obj = (BaseObject)br.GetReadObject(hash);
                else
                {
                    // Obj's runtime class is whatever class the stored name makes ClassCreator
                    // create, as long as it derives from BaseObject.
                    this.Obj = ClassCreator.Create(br.ReadString()) as BaseObject;
                    if (this.Obj != null)
                    {
                        br.AddToReadObject(hash, this.Obj);
                        this.Obj.DeserializeBin(br);
                    }
                }
            this.Value = br.ReadInt32();
            this.LogID = br.ReadInt64();
                hash = br.ReadInt32();
                if(hash == -1)
                    this.Gender = null;
                else if(hash == -2)
				{
					long staticOID = br.ReadInt64();
					if(staticOID != 0 && ClassCreator.StaticObjects.ContainsKey(staticOID))
						this.Gender = (clGender)ClassCreator.StaticObjects[staticOID];
					else
						this.Gender = null;
				}
                else if(br.ContainReadObject(hash))
                    this.Gender = (clGender)br.GetReadObject(hash);
                else
                {
                    this.Gender = ClassCreator.Create(br.ReadString()) as clGender;
                    if (this.Gender != null)
                    {
                        br.AddToReadObject(hash, this.Gender);
                        this.Gender.DeserializeBin(br);
                    }
                }
            // The last field read; the stream position afterwards is just past this object, where
            // a holder continues with its own next field.
            this.NotStackable = br.ReadBool();

        }

        public static clLogObject DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Uses the parameterless constructor, so OnObjectCreated fires before any field is read.
        /// </summary>
        public static clLogObject DeserializeObject(GBufferReader br)
        {
            clLogObject obj = new clLogObject();
            obj.DeserializeBin(br);
            return obj;
        }
        
        
        /// <summary>
        /// Signature of one entry in ReadField: it reads one field's value from br and stores it on
        /// obj.
        /// </summary>
        private delegate void DReadclLogObjectField(GBufferReader br, clLogObject obj);
        
        
        /// <summary>
        /// Maps both keys of each field, the ID hash and the name-and-type hash, to readers that do
        /// the same work, fourteen entries for seven fields. Being static, it is built once and
        /// shared by all instances. Nested objects are read with DeserializeBinVersionSafe,
        /// matching what SerializeBinVersionSafe writes for them.
        /// </summary>
        private static Dictionary<string, DReadclLogObjectField> ReadField = new Dictionary<string, DReadclLogObjectField> ()
        {
            [Utils.GetHash(3567536618255688389L, 8L)] = (GBufferReader br, clLogObject obj) => { obj.ID = br.ReadInt64(); },
            [Utils.GetHash("ID", "long")] = (GBufferReader br, clLogObject obj) => { obj.ID = br.ReadInt64(); },
            [Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = (GBufferReader br,clLogObject obj) =>
                {
        		// Same list and reference decoding as DeserializeBin, except that new nested items
        		// are read in their tagged form.
        		int hash = 0;
                int countList = 0;
                    countList = br.ReadInt32();
                    if(countList == -1)
                        obj.AbItems = null;
                    else
                    {
                        obj.AbItems = new List<clAbilityItem>();
                        for(int i = 0; i < countList; i++)
                        {
	                	hash = br.ReadInt32();
    	            	if(hash == -1)
        	        		obj.AbItems.Add(null);
						else if(hash == -2)
						{
							long staticOID = br.ReadInt64();
							if(staticOID != 0 && ClassCreator.StaticObjects.ContainsKey(staticOID))
								obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticOID]);
							else
								obj.AbItems.Add(null);
						}
                        else if(br.ContainReadObject(hash))
                        	obj.AbItems.Add((clAbilityItem)br.GetReadObject(hash));
                        else                        
                        {
                        	var objTmp = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                    		if (objTmp != null)
                    		{
                    			br.AddToReadObject(hash, objTmp);
                        		objTmp.DeserializeBinVersionSafe(br);
                        	}
	                    	obj.AbItems.Add(objTmp);
        	        	}
            	    	}
            		}
            },
            [Utils.GetHash("AbItems", "List<clAbilityItem>")] = (GBufferReader br,clLogObject obj) =>
                {
        		// Copy of the reader above under the name-and-type key; the two must keep the same
        		// decoding so either key reads a block the same way.
        		int hash = 0;
                int countList = 0;
                    countList = br.ReadInt32();
                    if(countList == -1)
                        obj.AbItems = null;
                    else
                    {
                        obj.AbItems = new List<clAbilityItem>();
                        for(int i = 0; i < countList; i++)
                        {
	                	hash = br.ReadInt32();
    	            	if(hash == -1)
        	        		obj.AbItems.Add(null);
						else if(hash == -2)
						{
							long staticOID = br.ReadInt64();
							if(staticOID != 0 && ClassCreator.StaticObjects.ContainsKey(staticOID))
								obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticOID]);
							else
								obj.AbItems.Add(null);
						}
                        else if(br.ContainReadObject(hash))
                        	obj.AbItems.Add((clAbilityItem)br.GetReadObject(hash));
                        else                        
                        {
                        	var objTmp = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                    		if (objTmp != null)
                    		{
                    			br.AddToReadObject(hash, objTmp);
                        		objTmp.DeserializeBinVersionSafe(br);
                        	}
	                    	obj.AbItems.Add(objTmp);
        	        	}
            	    	}
            		}
            },
            [Utils.GetHash(4179900740334237546L, 3279256004817334119L)] = (GBufferReader br,clLogObject obj) =>
                {
        		// Same reference decoding as DeserializeBin for Obj, with a new nested object read
        		// in its tagged form after it is registered under its hash.
        		int hash = 0;
                    hash = br.ReadInt32();
                    if(hash == -1)
                        obj.Obj = null;
                    else if(hash == -2)
					{
						long staticOID = br.ReadInt64();
						if(staticOID != 0 && ClassCreator.StaticObjects.ContainsKey(staticOID))
							obj.Obj = (BaseObject)ClassCreator.StaticObjects[staticOID];
						else
							obj.Obj = null;
					}
                    else if(br.ContainReadObject(hash))
                        obj.Obj = (BaseObject)br.GetReadObject(hash);
                    else
                    {
                        obj.Obj = ClassCreator.Create(br.ReadString()) as BaseObject;
                        if (obj.Obj != null)
                        {
                            br.AddToReadObject(hash, obj.Obj);
                            obj.Obj.DeserializeBinVersionSafe(br);
                        }
                    }
            },
            [Utils.GetHash("Obj", "BaseObject")] = (GBufferReader br,clLogObject obj) =>
                {
        		int hash = 0;
                    hash = br.ReadInt32();
                    if(hash == -1)
                        obj.Obj = null;
                    else if(hash == -2)
					{
						long staticOID = br.ReadInt64();
						if(staticOID != 0 && ClassCreator.StaticObjects.ContainsKey(staticOID))
							obj.Obj = (BaseObject)ClassCreator.StaticObjects[staticOID];
						else
							obj.Obj = null;
					}
                    else if(br.ContainReadObject(hash))
                        obj.Obj = (BaseObject)br.GetReadObject(hash);
                    else
                    {
                        obj.Obj = ClassCreator.Create(br.ReadString()) as BaseObject;
                        if (obj.Obj != null)
                        {
                            br.AddToReadObject(hash, obj.Obj);
                            obj.Obj.DeserializeBinVersionSafe(br);
                        }
                    }
            },
            [Utils.GetHash(8488077274640534975L, 1L)] = (GBufferReader br, clLogObject obj) => { obj.Value = br.ReadInt32(); },
            [Utils.GetHash("Value", "int")] = (GBufferReader br, clLogObject obj) => { obj.Value = br.ReadInt32(); },
            [Utils.GetHash(5124422106784058935L, 8L)] = (GBufferReader br, clLogObject obj) => { obj.LogID = br.ReadInt64(); },
            [Utils.GetHash("LogID", "long")] = (GBufferReader br, clLogObject obj) => { obj.LogID = br.ReadInt64(); },
            [Utils.GetHash(5667409354924776462L, 8179155949651958877L)] = (GBufferReader br,clLogObject obj) =>
                {
        		int hash = 0;
                    hash = br.ReadInt32();
                    if(hash == -1)
                        obj.Gender = null;
                    else if(hash == -2)
					{
						long staticOID = br.ReadInt64();
						if(staticOID != 0 && ClassCreator.StaticObjects.ContainsKey(staticOID))
							obj.Gender = (clGender)ClassCreator.StaticObjects[staticOID];
						else
							obj.Gender = null;
					}
                    else if(br.ContainReadObject(hash))
                        obj.Gender = (clGender)br.GetReadObject(hash);
                    else
                    {
                        obj.Gender = ClassCreator.Create(br.ReadString()) as clGender;
                        if (obj.Gender != null)
                        {
                            br.AddToReadObject(hash, obj.Gender);
                            obj.Gender.DeserializeBinVersionSafe(br);
                        }
                    }
            },
            [Utils.GetHash("Gender", "clGender")] = (GBufferReader br,clLogObject obj) =>
                {
        		int hash = 0;
                    hash = br.ReadInt32();
                    if(hash == -1)
                        obj.Gender = null;
                    else if(hash == -2)
					{
						long staticOID = br.ReadInt64();
						if(staticOID != 0 && ClassCreator.StaticObjects.ContainsKey(staticOID))
							obj.Gender = (clGender)ClassCreator.StaticObjects[staticOID];
						else
							obj.Gender = null;
					}
                    else if(br.ContainReadObject(hash))
                        obj.Gender = (clGender)br.GetReadObject(hash);
                    else
                    {
                        obj.Gender = ClassCreator.Create(br.ReadString()) as clGender;
                        if (obj.Gender != null)
                        {
                            br.AddToReadObject(hash, obj.Gender);
                            obj.Gender.DeserializeBinVersionSafe(br);
                        }
                    }
            },
            [Utils.GetHash(3244391230360408675L, 3L)] = (GBufferReader br, clLogObject obj) => { obj.NotStackable = br.ReadBool(); },
            [Utils.GetHash("NotStackable", "bool")] = (GBufferReader br, clLogObject obj) => { obj.NotStackable = br.ReadBool(); },
        };
        
        /// <summary>
        /// Reads fieldCount blocks after the class name has been consumed. Any exception stops
        /// reading, is recorded through Error.AddError and makes the method return false; fields
        /// read before the failure keep their new values and the remaining ones keep their old
        /// values, so the object can end up partly updated.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int fieldCount = br.ReadInt32();
                // Blocks are matched by key, not by position, so their order does not matter to
                // this loop, and a field with no block keeps its current value.
                for (int i = 0; i < fieldCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception exp)
            {
                result = false;
                Error.AddError(exp.Message);
            }
            return result;
        }
        
        /// <summary>
        /// Handles one block: reads the two key strings and the end offset, tries the ID-hash key,
        /// then the name-and-type key, and only when neither matches jumps to the end offset,
        /// logging an error at each miss. When a reader is found the end offset is not used, so
        /// that reader must consume exactly the bytes the writer produced for the value.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashId = br.ReadString();
            string hashName = br.ReadString();
            int position = br.ReadInt32();
            if (ReadField.ContainsKey(hashId))
                ReadField[hashId](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clLogObject." + hashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName))
                    ReadField[hashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clLogObject." + hashName + " not found. Goto next field.");
                    // Jumping to the stored end offset keeps the stream aligned for the next block
                    // even though the layout of this value is unknown.
                    br.Position = position;
                }
            }
        }

        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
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

        /// <summary>
        /// Skips the class name that SerializeBinVersionSafe writes first, so the field count is
        /// the next value read. The success flag of the stream reader is not passed on; failures
        /// show up only in Error.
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
            var data1 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data1))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public static clLogObject DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// A failed read still returns the new instance, filled up to the field where reading
        /// stopped, rather than null.
        /// </summary>
        public static clLogObject DeserializeObjectVersionSafe(GBufferReader br)
        {
            clLogObject obj = new clLogObject();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        /// <summary>
        /// Adds to pc's maximum the number of record items Save writes for this object: one for the
        /// opening item, one for each nonzero scalar or true flag, for AbItems two plus one per
        /// element plus one for its end item, one for a static or repeated reference, the nested
        /// object's own count for a first-seen one, and one for the closing item. For example, an
        /// entry with an ID, a LogID and NotStackable true and nothing else counts 1 + 1 + 1 + 1 +
        /// 1 = 5, matching the opening, ID, LogID, NotStackable and closing items.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (this.ID != 0) pc.IncMax();
            if (AbItems != null)
            {
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax();
                        }
                        else
                        {
                            // Repeats are detected by GetHashCode in pc.ObjSet, the same test Save
                            // applies with fs.ObjSet, so an element met twice counts in full once
                            // and as a single reference item the second time.
                            if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax();
                        }
                    }
                    else
                        pc.IncMax();
                }
                pc.IncMax();
            }
            if (Obj != null)
            {
                if (Obj.BaseObject_ObjectID != 0)
                {
                    pc.IncMax();
                }
                else
                {
                    if (!pc.ObjSet.Contains(Obj.GetHashCode()))
                    {
                        pc.ObjSet.Add(Obj.GetHashCode());
                        Obj.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax();
                }
            }
            // Scalars count only when nonzero or true, because Save writes no item for them
            // otherwise.
            if (this.Value != 0) pc.IncMax();
            if (this.LogID != 0) pc.IncMax();
            if (Gender != null)
            {
                if (Gender.clGender_ObjectID != 0)
                {
                    pc.IncMax();
                }
                else
                {
                    if (!pc.ObjSet.Contains(Gender.GetHashCode()))
                    {
                        pc.ObjSet.Add(Gender.GetHashCode());
                        Gender.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax();
                }
            }
            if (this.NotStackable) pc.IncMax();
            pc.MaxValue++;
        }

        /// <summary>
        /// When a tracker is given, it first computes the progress maximum, then builds the whole
        /// record in memory and writes the file in a single call.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The hash text is GetHashCode cast to uint, the same form used for nested
                // references, so Load can parse it as a uint when matching objects.
                Save(fs, "clLogObject", "3FCB970E0403A56B", ((uint)this.GetHashCode()).ToString(), "");
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            // Writes the same items as Save, but FileStringSaver is given the file name instead of
            // returning the bytes.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clLogObject", "3FCB970E0403A56B", ((uint)this.GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// Writes an opening 'O' item, one 'P' item for each field holding a non-default value,
        /// nested objects as their own runs of items ending in an 'E' item, and a closing 'E' item
        /// carrying objName and objID. Zero numbers, false flags and null references produce no
        /// item at all.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            FSItem item;
            if (objID != "")
                fs.Write(item = new FSItem('O')
                {
                    Name = objName,
                    FieldType = "Class",
                    ClassID = "3FCB970E0403A56B",
                    FieldID = objID,
                    KeyValue = key,
                    Hash = objHash,
                });
            else
                fs.Write(item = new FSItem('O')
                {
                    Name = objName,
                    KeyValue = key,
                    Hash = objHash,
                });
            if (this.ID != 0)
                fs.Write(item = new FSItem('P')
                {
                    Name = "ID",
                    FieldType = "Long",
                    FieldID = "31826FA7165422C5",
                    Value = this.ID.ToString(),
                });
            // The list is written as an 'O' header with its ClassID, a Count item, one entry per
            // element, and an 'E' item carrying the same FieldID, which Load uses to find the end
            // of the list.
            if (AbItems != null)
            {
                fs.Write(item = new FSItem('O')
                {
                    Name = "AbItems",
                    FieldID = "1759FEC925AAF072",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "3B59FE6DC544EA69",
                    Hash = ((uint)AbItems.GetHashCode()).ToString(),
                });
                fs.Write(item = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = AbItems.Count.ToString(),
                });
                // Each element is written under the name AbItems[i] as exactly one entry: a
                // StaticID item for a registered item, a nested record for a first-seen one, a
                // Hash-only item for a repeat, or a Value of null, so the number of entries always
                // matches the Count item.
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            fs.Write(item = new FSItem('P')
                            {
                                Name = "AbItems[" + i + "]",
                                StaticID = AbItems[i].clAbilityItem_ObjectID.ToString(),
                            });
                        }
                        else
                        {
                            // The hash goes into fs.ObjSet before the nested Save, so a reference
                            // back to this item from inside its own body writes only the hash.
                            if(!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
                            }
                            else
                            {
                            fs.Write(item = new FSItem('P')
                            {
                                Name = "AbItems[" + i + "]",
                                Hash = ((uint)AbItems[i].GetHashCode()).ToString(),
                            });
                            }
                        }
                    }
                    else
                        fs.Write(item = new FSItem('P')
                        {
                            Name = "AbItems[" + i + "]",
                            Value = "null",
                        });
                }
                fs.Write(item = new FSItem('E')
                {
                    Name = "AbItems",
                    FieldID = "1759FEC925AAF072",
                });
            }
            // Obj's body comes from the Save override of its runtime class; Load keeps it only if
            // its header's ClassID is the one written on Obj's reference items here or one that
            // InlineClass maps.
            if (Obj != null)
            {
                if (Obj.Static_ObjectID != 0)
                {
                    fs.Write(item = new FSItem('P')
                    {
                        Name = "Obj",
                        ClassID = "2D8241F64EB42F67",
                        FieldType = "Class",
                        FieldID = "3A01FD93C803B76A",
                        StaticID = Obj.Static_ObjectID.ToString(),
                    });
                }
                else
                {
                    if(!fs.ObjSet.Contains(Obj.GetHashCode()))
                    {
                        fs.ObjSet.Add(Obj.GetHashCode());
                        Obj.Save(fs, "Obj", "3A01FD93C803B76A", ((uint)Obj.GetHashCode()).ToString());
                    }
                    else
                    {
                    fs.Write(item = new FSItem('P')
                    {
                        Name = "Obj",
                        Hash = ((uint)Obj.GetHashCode()).ToString(),
                        ClassID = "2D8241F64EB42F67",
                        FieldType = "Class",
                        FieldID = "3A01FD93C803B76A",
                    });
                    }
                }
            }
            // A zero Value writes no item, so a later Load leaves the target's Value as it was.
            if (this.Value != 0) 
                fs.Write(item = new FSItem('P')
                {
                    Name = "Value",
                    FieldType = "Int",
                    FieldID = "75CBB54F3D03CDBF",
                    Value = this.Value.ToString(),
                });
            if (this.LogID != 0) 
                fs.Write(item = new FSItem('P')
                {
                    Name = "LogID",
                    FieldType = "Long",
                    FieldID = "471D9AC17A05CE37",
                    Value = this.LogID.ToString(),
                });
            if (Gender != null)
            {
                if (Gender.clGender_ObjectID != 0)
                {
                    fs.Write(item = new FSItem('P')
                    {
                        Name = "Gender",
                        ClassID = "718233004D871C5D",
                        FieldType = "Class",
                        FieldID = "4EA6AEC7F5045C0E",
                        StaticID = Gender.clGender_ObjectID.ToString(),
                    });
                }
                else
                {
                    if(!fs.ObjSet.Contains(Gender.GetHashCode()))
                    {
                        fs.ObjSet.Add(Gender.GetHashCode());
                        Gender.Save(fs, "Gender", "4EA6AEC7F5045C0E", ((uint)Gender.GetHashCode()).ToString());
                    }
                    else
                    {
                    fs.Write(item = new FSItem('P')
                    {
                        Name = "Gender",
                        Hash = ((uint)Gender.GetHashCode()).ToString(),
                        ClassID = "718233004D871C5D",
                        FieldType = "Class",
                        FieldID = "4EA6AEC7F5045C0E",
                    });
                    }
                }
            }
            if (this.NotStackable) 
                fs.Write(item = new FSItem('P')
                {
                    Name = "NotStackable",
                    FieldType = "Bool",
                    FieldID = "2D0664A26E065263",
                    Value = this.NotStackable.ToString(),
                });
            fs.Write(item = new FSItem('E')
            {
                Name = objName,
                FieldID = objID,
            });
        }

        /// <summary>
        /// Reads the whole file into memory before parsing, and ignores a missing file; LoadStr
        /// passes the file name to FileStringLoader instead.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                using (FileStringLoader sr = new FileStringLoader(data, prg))
                {
                    this.Load(sr);
                }
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(fileName, prg))
                {
                    this.Load(sr);
                }
            }
        }

        /// <summary>
        /// Reads items until this object's end item. Field IDs that are not recognised are skipped,
        /// a nested object whole, and fields that are absent keep their current values.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                // Any end item seen here is this object's own, because each nested object read
                // below consumes its items up to and including its own end item.
                if (item.Mode == 'E') return;
                // Fields are recognised by their FieldID and must also carry the expected
                // FieldType, plus the expected ClassID for objects; a matching ID with another
                // type is skipped forward to an end item carrying that FieldID.
                switch (item.FieldID)
                {
                    case "31826FA7165422C5": // ID
                        {
                            FSItem item1 = item;
                            // Only an item typed Long is taken; its Value text is converted by
                            // AsLong.
                            if (item.FieldType == "Long")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "31826FA7165422C5") break;
                                this.ID = item1.AsLong();
                            }
                            else
                            {
                                // On a type mismatch, items are read until one is an end item
                                // carrying the ID field's FieldID, or the file ends.
                                while (!((item1.Mode == 'E' && item1.FieldID == "31826FA7165422C5") || sr.EndFile))
                                {
                                    item1 = sr.Read();
                                }
                            }
                        }
                        break;
                    case "1759FEC925AAF072": // AbItems
                        {
                            FSItem item1 = item;
                            int num10;
                            int count1;
                            // Only a List of Class with the ClassID Save writes for this list is
                            // read; the item after the header is the Count item.
                            if ((item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69"))
                            {
                                item1 = sr.Read();
                                // A Count that fails to parse leaves count1 at 0 and gives an
                                // empty list; otherwise the list is pre-filled with count1 nulls
                                // so each element can be stored by its index.
                                int.TryParse(item1.Value, out count1);
                                AbItems = new List<clAbilityItem>(new clAbilityItem[count1]);
                                num10 = 0;
                                while (num10 < count1)
                                {
                                    item1 = sr.Read();
                                    // A list that ends early stops at its end item, and the slots
                                    // not reached stay null.
                                    if ((item1.Mode == 'E' && item1.FieldID == "1759FEC925AAF072"))
                                        break;
                                    long objectID = 0;
                                    uint hash = 0;
                                    clAbilityItem obj = null;
                                    // An element is resolved by its registered static ID first,
                                    // then by a hash already loaded from this file, and finally as
                                    // a nested record. A 'P' item that resolves neither way, such
                                    // as the null entry Save writes, leaves the slot null.
                                    if (!String.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0")
                                        long.TryParse(item1.StaticID, out objectID);
                                    if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
                                        obj = (clAbilityItem)ClassCreator.StaticObjects[objectID];
                                    else
                                    {
                                        if (!String.IsNullOrEmpty(item1.Hash) && item1.Hash != "0")
                                            uint.TryParse(item1.Hash, out hash);
                                        if (hash != 0 && sr.Exists(hash))
                                            obj = (clAbilityItem)sr.Objects[hash];
                                        else
                                        {
                                            if (item1.Mode != 'P')
                                            {
                                                obj = new clAbilityItem();
                                                // The new item is registered under its hash before
                                                // its body is loaded, so references to it from
                                                // inside that body resolve to this same instance.
                                                if (hash != 0)
                                                    sr.Objects[hash] = obj;
                                                obj.Load(sr);
                                            }
                                        }
                                    }
                                    AbItems[num10] = obj;
                                    num10++;
                                }
                            }
                            // After a complete list the last item read is an element, so this
                            // reads on to and consumes the list's end item; after an early end
                            // that item has already been consumed; after a ClassID mismatch item1
                            // is still the header, and the whole list is skipped.
                            if (!(item1.Mode == 'E' && item1.FieldID == "1759FEC925AAF072"))
                            {
                                while (!((item1.Mode == 'E' && item1.FieldID == "1759FEC925AAF072") || sr.EndFile))
                                {
                                    item1 = sr.Read();
                                }
                            }
                        }
                        break;
                    case "3A01FD93C803B76A": // Obj
                        {
                            FSItem item1 = item;
                            // Also accepts any ClassID that InlineClass maps, so an inline body of
                            // one of the mapped classes is loaded rather than skipped.
                            if ((item.FieldType == "Class" && (item.ClassID == "2D8241F64EB42F67" || InlineClass(item.ClassID) != null)))
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "3A01FD93C803B76A") break;
                                long objectID = 0;
                                uint hash = 0;
                                BaseObject obj = null;
                                // Unlike an absent field, an Obj item that resolves to nothing
                                // sets Obj to null.
                                if (!String.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0")
                                    long.TryParse(item1.StaticID, out objectID);
                                if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
                                    obj = (BaseObject)ClassCreator.StaticObjects[objectID];
                                else
                                {
                                    if (!String.IsNullOrEmpty(item1.Hash) && item1.Hash != "0")
                                        uint.TryParse(item1.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                        obj = (BaseObject)sr.Objects[hash];
                                    else
                                    {
                                        // A 'P' item is only a reference and has no body or end
                                        // item after it, so nothing more is read for an unresolved
                                        // one.
                                        if (item1.Mode != 'P')
                                        {
                                            // An inline game object (a log entry's battle, text,
                                            // check, unit) is read as the class its ClassID names.
                                            obj = InlineClass(item1.ClassID)?.Invoke() ?? new BaseObject();
                                            if (hash != 0)
                                                sr.Objects[hash] = obj;
                                            obj.Load(sr);
                                        }
                                    }
                                }
                                Obj = obj;
                            }
                            else
                            {
                                // For an unaccepted class, items are read until an end item
                                // carrying Obj's FieldID, or the file ends.
                                while (!((item1.Mode == 'E' && item1.FieldID == "3A01FD93C803B76A") || sr.EndFile))
                                {
                                    item1 = sr.Read();
                                }
                            }
                        }
                        break;
                    case "75CBB54F3D03CDBF": // Value
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "75CBB54F3D03CDBF") break;
                                this.Value = item1.AsInt();
                            }
                            else
                            {
                                while (!((item1.Mode == 'E' && item1.FieldID == "75CBB54F3D03CDBF") || sr.EndFile))
                                {
                                    item1 = sr.Read();
                                }
                            }
                        }
                        break;
                    case "471D9AC17A05CE37": // LogID
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Long")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "471D9AC17A05CE37") break;
                                this.LogID = item1.AsLong();
                            }
                            else
                            {
                                while (!((item1.Mode == 'E' && item1.FieldID == "471D9AC17A05CE37") || sr.EndFile))
                                {
                                    item1 = sr.Read();
                                }
                            }
                        }
                        break;
                    case "4EA6AEC7F5045C0E": // Gender
                        {
                            FSItem item1 = item;
                            // Gender accepts a single ClassID and, when inline, is always rebuilt
                            // as a clGender.
                            if ((item.FieldType == "Class" && item.ClassID == "718233004D871C5D"))
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "4EA6AEC7F5045C0E") break;
                                long objectID = 0;
                                uint hash = 0;
                                clGender obj = null;
                                if (!String.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0")
                                    long.TryParse(item1.StaticID, out objectID);
                                if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
                                    obj = (clGender)ClassCreator.StaticObjects[objectID];
                                else
                                {
                                    if (!String.IsNullOrEmpty(item1.Hash) && item1.Hash != "0")
                                        uint.TryParse(item1.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                        obj = (clGender)sr.Objects[hash];
                                    else
                                    {
                                        if (item1.Mode != 'P')
                                        {
                                            obj = new clGender();
                                            if (hash != 0)
                                                sr.Objects[hash] = obj;
                                            obj.Load(sr);
                                        }
                                    }
                                }
                                Gender = obj;
                            }
                            else
                            {
                                while (!((item1.Mode == 'E' && item1.FieldID == "4EA6AEC7F5045C0E") || sr.EndFile))
                                {
                                    item1 = sr.Read();
                                }
                            }
                        }
                        break;
                    case "2D0664A26E065263": // NotStackable
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Bool")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "2D0664A26E065263") break;
                                this.NotStackable = item1.AsBool();
                            }
                            else
                            {
                                while (!((item1.Mode == 'E' && item1.FieldID == "2D0664A26E065263") || sr.EndFile))
                                {
                                    item1 = sr.Read();
                                }
                            }
                        }
                        break;
                    default:
                        // A nested object of a derived class's record (the EventBlocks of a clLogObjectLinked
                        // read back as the clLogObject its list holds) is skipped whole, so its end item does
                        // not end this object.
                        for (int depth = item.Mode == 'O' ? 1 : 0; depth > 0 && !sr.EndFile; )
                        {
                            FSItem inner = sr.Read();
                            // Counting opening and end items keeps nested objects inside the
                            // skipped one from ending the skip early: an 'O' at depth 1 holding
                            // one nested 'O' and its 'E' returns to depth 0 only at the outer 'E'.
                            // A 'P' item starts at depth 0 and is skipped by itself.
                            if (inner.Mode == 'O') depth++;
                            else if (inner.Mode == 'E') depth--;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Parses a text patch, applies the clLogObject object at its root when that object has
        /// fields, and frees the parsed tree in the finally block whether or not applying it
        /// throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject("clLogObject");
                    try
                    {
                        if (item != null && (item.Fields != null && item.Fields.Count > 0))
                        {
                            LoadMod(item);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Applies a patch: only keys present in sr change this object, and fields not named keep
        /// their values.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            long objectID = 0;
            ReadItem objItem = null;
            ReadItem item = null;
            if (sr.Exists("ID"))
            {
                this.ID = sr.ReadInt64("ID");
            }
            item = sr.ReadObject("AbItems");
            if (item != null)
            {
                // Only children with a nonzero StaticObjectID are used. Each either patches in
                // place the element with that static ID or, when none exists, becomes a new
                // clAbilityItem appended to the list and registered under that ID in both
                // StaticObjects and AllStaticObjects, so later lookups by ID find it.
                foreach (KeyValuePair<string, ReadItem> obj in item.Fields)
                {
                    long objID = 0;
                    if (obj.Value.Exists("StaticObjectID"))
                        objID = obj.Value.ReadInt64("StaticObjectID");
                    if (objID != 0)
                    {
                        clAbilityItem foundedObj = null;
                        // The first element with a matching static ID wins, and null elements are
                        // passed over.
                        foreach (clAbilityItem o in AbItems)
                        {
                            if (o != null && o.Static_ObjectID == objID)
                            {
                                foundedObj = o;
                                break;
                            }
                        }
                        if (foundedObj != null)
                        {
                            foundedObj.LoadMod(obj.Value);
                        }
                        else
                        {
                            if (sr.Exists("AbItems"))
                            {
                                foundedObj = new clAbilityItem();
                                foundedObj.LoadMod(obj.Value);
                                AbItems.Add(foundedObj);
                                if (obj.Value.Exists("StaticObjectID"))
                                {
                                    foundedObj.clAbilityItem_ObjectID = obj.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[foundedObj.clAbilityItem_ObjectID] = foundedObj;
                                    ClassCreator.AllStaticObjects[foundedObj.clAbilityItem_ObjectID] = foundedObj;
                                }
                            }
                        }
                    }
                }
            }
            if (sr.Exists("Obj"))
            {
                objItem = sr.ReadObject("Obj");
                if (objItem != null)
                {
                    // A ValueID relinks Obj to the instance registered under that ID in
                    // AllStaticObjects and leaves Obj unchanged when the ID is zero or unknown;
                    // without a ValueID the patch is applied to the current Obj in place.
                    if (objItem.Exists("ValueID"))
                    {
                        objectID = objItem.ReadInt64("ValueID");
                        if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID))
                            Obj = (BaseObject)ClassCreator.AllStaticObjects[objectID];
                    }
                    else
                    {
                        this.Obj.LoadMod(objItem);
                    }
                }
            }
            // Scalars are replaced only when their key is present, so an empty patch changes
            // nothing.
            if (sr.Exists("Value"))
            {
                this.Value = sr.ReadInt32("Value");
            }
            if (sr.Exists("LogID"))
            {
                this.LogID = sr.ReadInt64("LogID");
            }
            if (sr.Exists("Gender"))
            {
                objItem = sr.ReadObject("Gender");
                if (objItem != null)
                {
                    if (objItem.Exists("ValueID"))
                    {
                        objectID = objItem.ReadInt64("ValueID");
                        if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID))
                            Gender = (clGender)ClassCreator.AllStaticObjects[objectID];
                    }
                    else
                    {
                        this.Gender.LoadMod(objItem);
                    }
                }
            }
            if (sr.Exists("NotStackable"))
            {
                this.NotStackable = sr.ReadBoolean("NotStackable");
            }
        }

        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject("clLogObject");
                    try
                    {
                        if (item != null && (item.Fields != null && item.Fields.Count > 0))
                        {
                            InitMod(item);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// A narrower pass than LoadMod: it patches only existing AbItems elements matched by
        /// StaticObjectID, never adds elements, changes Obj and Gender only by relinking through
        /// ValueID, and leaves ID, Value, LogID and NotStackable untouched.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            long objectID = 0;
            ReadItem objItem = null;
            ReadItem item = null;
            item = sr.ReadObject("AbItems");
            if (item != null)
            {
                foreach (KeyValuePair<string, ReadItem> obj in item.Fields)
                {
                    long objID = 0;
                    if (obj.Value.Exists("StaticObjectID"))
                        objID = obj.Value.ReadInt64("StaticObjectID");
                    if (objID != 0)
                    {
                        clAbilityItem foundedObj = null;
                        foreach (clAbilityItem o in AbItems)
                        {
                            if (o != null && o.Static_ObjectID == objID)
                            {
                                foundedObj = o;
                                break;
                            }
                        }
                        if (foundedObj != null)
                        {
                            foundedObj.InitMod(obj.Value);
                        }
                    }
                }
            }
            if (sr.Exists("Obj"))
            {
                objItem = sr.ReadObject("Obj");
                if (objItem != null)
                {
                    if (objItem.Exists("ValueID"))
                    {
                        objectID = objItem.ReadInt64("ValueID");
                        if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID))
                            Obj = (BaseObject)ClassCreator.AllStaticObjects[objectID];
                    }
                }
            }
            if (sr.Exists("Gender"))
            {
                objItem = sr.ReadObject("Gender");
                if (objItem != null)
                {
                    if (objItem.Exists("ValueID"))
                    {
                        objectID = objItem.ReadInt64("ValueID");
                        if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID))
                            Gender = (clGender)ClassCreator.AllStaticObjects[objectID];
                    }
                }
            }
        }

        /// <summary>
        /// An empty tag defaults to the class name, and each call uses a new writer, so its ObjSet
        /// starts empty.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "clLogObject";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes a named object with a ClassID of 0, the value the static Deserialize requires
        /// before it reads any field, followed by named fields. Unlike Save, ID, Value, LogID and
        /// NotStackable are written even when zero or false. A reference appears as Name.ObjectID
        /// for a registered object, or as Name.Hash followed, on first sight, by a nested object
        /// named after the field.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "clLogObject";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 0);
            sw.WriteField("ID", this.ID);
            if (AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    // A null element writes no key, so Deserialize finds neither key for that
                    // index and keeps its pre-filled null, which keeps the indexes aligned with
                    // Count.
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
                            // A repeated element writes only its Hash key; Deserialize resolves it
                            // from the objects it has already read under that hash.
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
            if (Obj != null)
            {
                if (Obj.Static_ObjectID != 0)
                {
                    sw.WriteField("Obj.ObjectID", Obj.Static_ObjectID);
                }
                else
                {
                    sw.WriteField("Obj.Hash", Obj.GetHashCode());
                    if (!sw.ObjSet.Contains(Obj.GetHashCode()))
                    {
                        Obj.Serialize(sw, "Obj");
                        sw.ObjSet.Add(Obj.GetHashCode());
                    }
                }
            }
            sw.WriteField("Value", this.Value);
            sw.WriteField("LogID", this.LogID);
            if (Gender != null)
            {
                if (Gender.clGender_ObjectID != 0)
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
            sw.WriteField("NotStackable", this.NotStackable, false);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root or the tag is missing or has no fields; otherwise
        /// returns a new object that is filled only when its ClassID reads as 0 and otherwise keeps
        /// its defaults. The parsed tree is freed in every case.
        /// </summary>
        public static clLogObject Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "clLogObject";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (item != null && (item.Fields != null && item.Fields.Count > 0))
                        {
                            clLogObject obj = new clLogObject();
                            long classID = item.ReadInt64("ClassID");
                            if (classID == 0)
                                obj.Deserialize(item, isStatic);
                            return obj;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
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
        /// Unlike Load and LoadMod, this first resets AbItems to an empty list and Obj and Gender
        /// to null, so references missing from sr end up empty rather than keeping old values, and
        /// a null sr leaves only this reset. A null AbItems, which Serialize does not write,
        /// therefore comes back as an empty list.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            AbItems = new List<clAbilityItem>();
            Obj = null;
            Gender = null;
            if (sr != null)
            {
                int hashCode = 0;
                long objectID = 0;
                ReadItem readItem = null;
                // Registers this object in AllStaticObjects only with isStatic, and keeps an
                // existing entry for the same ID rather than replacing it.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    this.clLogObject_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (this.clLogObject_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clLogObject_ObjectID))
                        ClassCreator.AllStaticObjects[this.clLogObject_ObjectID] = this;
                }
                this.ID = sr.ReadInt64("ID");
                readItem = sr.ReadObject("AbItems");
                if (readItem != null)
                {
                    int count1 = readItem.ReadInt32("Count");
                    // Pre-filled with count1 nulls so each element is stored by index and skipped
                    // indexes stay null.
                    AbItems = new List<clAbilityItem>(new clAbilityItem[count1]);
                    for (int i = 0; i < count1; i++)
                    {
                        // For each index, a static ObjectID resolves through StaticObjects, giving
                        // null when unknown; otherwise a hash this reader already knows reuses
                        // that instance, and a new one is built from the nested object of the same
                        // name and recorded under its hash.
                        if (readItem.Exists("AbItems[" + i + "].ObjectID"))
                        {
                            objectID = readItem.ReadInt64("AbItems[" + i + "].ObjectID");
                            if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
                                AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[objectID];
                        }
                        else
                            if (readItem.Exists("AbItems[" + i + "]") || readItem.Exists("AbItems[" + i + "].Hash"))
                        {
                            hashCode = readItem.ReadInt32("AbItems[" + i + "].Hash");
                            if (hashCode != 0 && readItem.StringReader.Exists(hashCode))
                            {
                                AbItems[i] = (clAbilityItem)readItem.StringReader.Objects[hashCode];
                            }
                            else
                            {
                                AbItems[i] = new clAbilityItem();
                                ReadItem objReadItem = readItem.ReadObject("AbItems[" + i + "]");
                                AbItems[i].Deserialize(objReadItem, isStatic);
                                if (hashCode != 0) readItem.StringReader.Objects[hashCode] = AbItems[i];
                            }
                        }
                    }
                }
                if (sr.Exists("Obj.ObjectID"))
                {
                    objectID = sr.ReadInt64("Obj.ObjectID");
                    if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
                        Obj = (BaseObject)ClassCreator.StaticObjects[objectID];
                }
                else
                    if (sr.Exists("Obj") || sr.Exists("Obj.Hash"))
                {
                    hashCode = sr.ReadInt32("Obj.Hash");
                    if (hashCode != 0 && sr.StringReader.Exists(hashCode))
                    {
                        Obj = (BaseObject)sr.StringReader.Objects[hashCode];
                    }
                    else
                    {
                        // An inline game object (a log entry's battle, text, check, unit) is
                        // read as the class its ClassID names.
                        ReadItem objReadItem = sr.ReadObject("Obj");
                        // Picks Obj's class from the nested object's ClassID; when there is no
                        // nested object the ?. yields null, which InlineClass treats like any
                        // unmapped ID, so Obj becomes a plain BaseObject.
                        Obj = InlineClass(objReadItem?.ReadInt64("ClassID"))?.Invoke() ?? new BaseObject();
                        Obj.Deserialize(objReadItem, isStatic);
                        if (hashCode != 0) sr.StringReader.Objects[hashCode] = Obj;
                    }
                }
                // Value and LogID are read without an Exists check, because Serialize always
                // writes them.
                this.Value = sr.ReadInt32("Value");
                this.LogID = sr.ReadInt64("LogID");
                if (sr.Exists("Gender.ObjectID"))
                {
                    objectID = sr.ReadInt64("Gender.ObjectID");
                    if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
                        Gender = (clGender)ClassCreator.StaticObjects[objectID];
                }
                else
                    if (sr.Exists("Gender") || sr.Exists("Gender.Hash"))
                {
                    hashCode = sr.ReadInt32("Gender.Hash");
                    if (hashCode != 0 && sr.StringReader.Exists(hashCode))
                    {
                        Gender = (clGender)sr.StringReader.Objects[hashCode];
                    }
                    else
                    {
                        Gender = new clGender();
                        ReadItem objReadItem = sr.ReadObject("Gender");
                        Gender.Deserialize(objReadItem, isStatic);
                        if (hashCode != 0) sr.StringReader.Objects[hashCode] = Gender;
                    }
                }
                this.NotStackable = sr.ReadBoolean("NotStackable");
            }
        }
    }
}
