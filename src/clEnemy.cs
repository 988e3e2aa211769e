/*
 * Holds one enemy entry: a creature type, a possibility value, a minimum and maximum quantity,
 * plus the ID and ability item list kept by BaseObject. Most of the code writes and reads that
 * state in several formats: a positional binary stream, a field-tagged binary stream with skip
 * offsets, a text item stream driven by FileStringSaver and FileStringLoader, a tagged string tree
 * through GStringWriter and GStringReader, and mod overlays that patch an existing object. Each
 * format encodes a reference to a child the same way. A registered static object is written as its
 * ID, a shared object is written in full once and then by hash, and a null is written as a marker.
 * The reading side of each format has to consume values in the exact order its writing side emits
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace LogicEngine
{
    public class clEnemy : BaseObject, ISerializeBin
    {
        /// <summary>
        /// Raised only by the parameterless constructor. The copy constructor does not chain to it,
        /// so clones made through Clone or new clEnemy(obj) are not announced.
        /// </summary>
        public static Action<clEnemy> OnObjectCreated;

	   /// <summary>
	   /// Reads the payload of one tagged field from the reader into the given enemy. It is used
	   /// only by the field-tagged binary load.
	   /// </summary>
	   private delegate void DReadclEnemyField(GBufferReader br, clEnemy obj);
        /// <summary>
        /// Maps field keys to their readers. Each field is registered twice, once under its
        /// numeric-hash key and once under its name-and-type hash key, so a field can be found by
        /// either. The table is filled once in the static constructor and shared by all instances.
        /// </summary>
        private static Dictionary<string, DReadclEnemyField> ReadField;

	   /// <summary>
	   /// Backs Static_ObjectID. Zero means this enemy is not a registered static object.
	   /// Deserialize sets it from "StaticObjectID" only when isStatic is passed.
	   /// </summary>
	   public long clEnemy_ObjectID = 0;

        /// <summary>
        /// Subscribers see the object before any fields are loaded, because every factory method
        /// here constructs first and deserializes afterwards.
        /// </summary>
        public clEnemy()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        public override string ToString()
        {
            return "Enemy: " + (Creature != null ? Creature.ToString() : "*Creature null*");
        }

        /// <summary>
        /// Starts as a fresh instance. Every loader below may replace it with a shared or static
        /// CreatureType, so it cannot be assumed to be owned by this enemy.
        /// </summary>
        public CreatureType Creature = new CreatureType();

        /// <summary>
        /// Possibility, MinQuantity and MaxQuantity default to zero. The text Save and CalcMaxSize
        /// leave out zero values, so a zero here produces no item in a saved file.
        /// </summary>
        public int Possibility = 0;

        public int MinQuantity = 0;

        public int MaxQuantity = 0;
        
        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Adds no fields of its own and passes the list straight to the base implementation.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
          base.GetFieldList(list);
        }
        /// <summary>
        /// Passes both arguments through to the base class unchanged.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
          base.GetAbilityFieldList(list, goInDeep);
        }

        ~clEnemy()
        {
        }

	    /// <summary>
	    /// Copies references, not contents. After the call this enemy shares the source's AbItems
	    /// list and Creature instance, so a change made through either object shows in both. A null
	    /// source leaves everything unchanged. Unlike the copy constructor, the ID is copied rather
	    /// than regenerated.
	    /// </summary>
	    public void CopyFrom(clEnemy obj)
	    {
            if (obj == null) return;

	        ID = obj.ID;

            AbItems = obj.AbItems;

            Creature = obj.Creature;

            Possibility = obj.Possibility;

            MinQuantity = obj.MinQuantity;

            MaxQuantity = obj.MaxQuantity;
        }

        /// <summary>
        /// Builds a copy that gets a fresh ID from Uin.NewUIN instead of the source's. For a null
        /// source it returns with default fields and no ID assigned.
        /// </summary>
        public clEnemy(clEnemy obj)
        {
            if (obj == null) return;

            ID = Uin.NewUIN;

            // Rebuilds the list slot by slot so that indexes line up with the source. Items
            // registered in ClassCreator.StaticObjects are shared by reference, other items are
            // copied with the clAbilityItem copy constructor, and null slots stay null.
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
                    else AbItems.Add(null);
                }
            }
            else AbItems = null;
            
            // Creature is assigned by reference in both branches, so the copy and the source share
            // one CreatureType.
            if (obj.Creature != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Creature.Static_ObjectID))
                {
                    Creature = obj.Creature;
                }
                else
                {
                    Creature = obj.Creature;
                }
            }
            else Creature = null;

            Possibility = obj.Possibility;

            MinQuantity = obj.MinQuantity;

            MaxQuantity = obj.MaxQuantity;
        }

        /// <summary>
        /// Clears the current Creature in place rather than replacing it. Any other enemy holding
        /// the same instance, for example after CopyFrom or Clone, sees the cleared creature too.
        /// The base class is cleared last.
        /// </summary>
        public override void Clear()
        {
            Creature.Clear();
            Possibility = 0;
            MinQuantity = 0;
            MaxQuantity = 0;
            base.Clear();
        }

        /// <summary>
        /// Goes through the copy constructor, so the clone gets a new ID and shares static ability
        /// items and the Creature.
        /// </summary>
        public clEnemy Clone()
        {
            return new clEnemy(this);
        }

        public override long Static_ObjectID { get { return clEnemy_ObjectID;} } 
        
        /// <summary>
        /// Writes the positional binary form to the file. The Zip variants below compress the whole
        /// buffer with Utils.CompressData before writing or returning it.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            byte[] data = SerializeBin();
            File.WriteAllBytes(fileName, data);
        }

        public override void SerializeToBinFileZip(string fileName)
        {
            byte[] data = Utils.CompressData(SerializeBin());
            File.WriteAllBytes(fileName, data);
        }
        
        /// <summary>
        /// The writer is disposed once ToArray has produced the bytes.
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
        /// Writes the positional layout: class name, ID, the AbItems block, the Creature block,
        /// then the three ints. The order must match DeserializeBin exactly, because the reader has
        /// no field tags to realign on.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The leading class name is what DeserializeBin reads back through ClassCreator.Create
            // when this enemy is nested inside another object. The byte[] loaders discard it at
            // the top level.
            bw.Write("clEnemy");

                bw.Write(ID);
            
            // -1 marks a null list. Otherwise the count is written, followed by one reference
            // entry per slot.
            if (AbItems == null) bw.Write(-1);
            else
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    // Each slot is encoded as -1 for null, as -2 followed by the long static ID
                    // for a registered object, or as the item's HashID. The hash is followed by
                    // the item's full body only the first time this writer sees that hash. For
                    // example, the list [A, null, A], where A is non-static with hash h, writes 3,
                    // h, A's body, -1, h.
                    if (AbItems[i] == null) bw.Write(-1);
                    else if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int hashCode = AbItems[i].HashID;
                        bw.Write(hashCode);

                        // Marks the hash before writing the body, so a reference back to the same
                        // object from inside that body writes only the hash.
                        if (!bw.ContainSavedObject(hashCode))
                        {
                            bw.AddToSaveObject(hashCode);
                            AbItems[i].SerializeBin(bw);
                        }
                    }
                }
            }
            
            // Uses the same reference encoding as the list slots: -1, -2 with a static ID, or a
            // hash with the body on first sight.
            if (Creature == null) bw.Write(-1);
            else if (Creature.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(Creature.Static_ObjectID);
            }
            else
            {
                int hashCode = Creature.HashID;
                bw.Write(hashCode);

                if (!bw.ContainSavedObject(hashCode))
                {
                    bw.AddToSaveObject(hashCode);
                    Creature.SerializeBin(bw);
                }
            }
            
                // Scalars are written unconditionally, so a zero still occupies its four bytes.
                bw.Write(Possibility);
            
                bw.Write(MinQuantity);
            
                bw.Write(MaxQuantity);
            
        }


        /// <summary>
        /// Writes the field-tagged binary form. The Zip variant compresses it first.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            byte[] data = SerializeBinVersionSafe();
            File.WriteAllBytes(fileName, data);
        }

        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            byte[] data = Utils.CompressData(SerializeBinVersionSafe());
            File.WriteAllBytes(fileName, data);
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
        /// Writes the class name and a field count, then six fields. Each field is a pair of key
        /// strings, an int placeholder, and the payload. The placeholder is afterwards overwritten
        /// with the absolute position where the field ends, which lets a reader skip a field it
        /// does not know.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clEnemy");
            
            // Must equal the number of fields written below. Adding a field means raising this
            // count and registering a reader for the field in the static constructor.
            bw.Write(6);

            // Both keys are stored because DeserializeFieldVersionSafe looks up the first key and
            // falls back to the second. The static constructor registers the same values.
            bw.Write(Utils.GetHash(3567536618255688389, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            
            // Reserves four bytes for the end offset. For example, with the placeholder at
            // position 40, the long ID occupies 44 to 51, endField becomes 52, and 52 is written
            // back at 40.
            int startField = bw.Position;
            bw.Write((int)0);
                
            bw.Write(ID);
            
            // Jumps back to patch the placeholder, then returns to the end so the next field
            // follows on.
            int endField = bw.Position;
            bw.Position = startField;
            bw.Write(endField);
            bw.Position = endField;
            
            bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            
            startField = bw.Position;
            bw.Write((int)0);
                
            // The list payload uses the same -1, -2 and hash encoding as SerializeBin.
            if (AbItems == null) bw.Write(-1);
            else
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null) bw.Write(-1);
                    else if (AbItems[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(AbItems[i].Static_ObjectID);
                    }
                    else
                    {
                        int hashCode = AbItems[i].HashID;
                        bw.Write(hashCode);

                        if (!bw.ContainSavedObject(hashCode))
                        {
                            bw.AddToSaveObject(hashCode);
                            // Nested items are written in the field-tagged form as well. Because
                            // they lie between this field's placeholder and its end, the stored
                            // end offset spans them and a skip passes over the whole child.
                            AbItems[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            
            endField = bw.Position;
            bw.Position = startField;
            bw.Write(endField);
            bw.Position = endField;
            
            bw.Write(Utils.GetHash(7662739124377624487, 1315760028363062114));
            bw.Write(Utils.GetHash("Creature", "CreatureType"));
            
            startField = bw.Position;
            bw.Write((int)0);
                
            if (Creature == null) bw.Write(-1);
            else if (Creature.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(Creature.Static_ObjectID);
            }
            else
            {
                int hashCode = Creature.HashID;
                bw.Write(hashCode);

                if (!bw.ContainSavedObject(hashCode))
                {
                    bw.AddToSaveObject(hashCode);
                    // The Creature body also uses the field-tagged form, so the field's skip
                    // offset covers it.
                    Creature.SerializeBinVersionSafe(bw);
                }
            }
            
            endField = bw.Position;
            bw.Position = startField;
            bw.Write(endField);
            bw.Position = endField;
            
            // The three int fields follow the same key, placeholder, payload and patch pattern.
            bw.Write(Utils.GetHash(7663490555766407370, 1));
            bw.Write(Utils.GetHash("Possibility", "int"));
            
            startField = bw.Position;
            bw.Write((int)0);
                
            bw.Write(Possibility);
            
            endField = bw.Position;
            bw.Position = startField;
            bw.Write(endField);
            bw.Position = endField;
            
            bw.Write(Utils.GetHash(1970940655744352734, 1));
            bw.Write(Utils.GetHash("MinQuantity", "int"));
            
            startField = bw.Position;
            bw.Write((int)0);
                
            bw.Write(MinQuantity);
            
            endField = bw.Position;
            bw.Position = startField;
            bw.Write(endField);
            bw.Position = endField;
            
            bw.Write(Utils.GetHash(2187113465171444466, 1));
            bw.Write(Utils.GetHash("MaxQuantity", "int"));
            
            startField = bw.Position;
            bw.Write((int)0);
                
            bw.Write(MaxQuantity);
            
            endField = bw.Position;
            bw.Position = startField;
            bw.Write(endField);
            bw.Position = endField;
            
        }

        /// <summary>
        /// A missing file is ignored and the object is left as it was. The same holds for every
        /// file loader here.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                DeserializeBin(data);
            }
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                byte[] data = Utils.DecompressData(File.ReadAllBytes(fileName));
                DeserializeBin(data);
            }
        }

        /// <summary>
        /// Skips the leading class name and then reads the fields in the positional order.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Decompresses first and then reads like the uncompressed form.
        /// </summary>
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
        /// Mirrors SerializeBin field for field. The reader's read-object table maps hashes to
        /// instances already built in this stream, which is how a second reference to a shared
        /// object resolves to the same instance.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int count = 0;

            int itemType = 0;

            ID = br.ReadInt64();
            
            count = br.ReadInt32();
            // A count of -1 restores a null list. Any other count rebuilds a new list, so a count
            // of 0 gives an empty list rather than null.
            if (count == -1) AbItems = null;
            else
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < count; i++)
                {
                    itemType = br.ReadInt32();

                    if (itemType == -1)
                        AbItems.Add(null);
                    else if (itemType == -2)
                    {
                        long dsoID = br.ReadInt64();
                        // A zero or unregistered static ID still yields a slot holding null, which
                        // keeps the list length equal to the stored count.
                        if (dsoID != 0 && ClassCreator.StaticObjects.ContainsKey(dsoID))
                            AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[dsoID]);
                        else
                            AbItems.Add(null);
                    }
                    else if (br.ContainReadObject(itemType)) AbItems.Add((clAbilityItem)br.GetReadObject(itemType));
                    else
                    {
                        // The child's class name chooses the type through ClassCreator.Create. If
                        // that does not produce a clAbilityItem, null is added in its place.
                        clAbilityItem item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (item != null)
                        {
                            // Registers the item under its hash before reading its body, so a
                            // reference to the same hash inside that body resolves to this
                            // instance.
                            br.AddToReadObject(itemType, item);
                            item.DeserializeBin(br);
                        }

                        AbItems.Add(item);
                    }
                }
            }
            
            // Decodes the Creature reference with the same markers as the list slots.
            itemType = br.ReadInt32();

            if (itemType == -1)
                Creature = null;
            else if (itemType == -2)
            {
                long dsoID = br.ReadInt64();
                if (dsoID != 0 && ClassCreator.StaticObjects.ContainsKey(dsoID))
                    Creature = (CreatureType)ClassCreator.StaticObjects[dsoID];
                else
                    Creature = null;
            }
            else if (br.ContainReadObject(itemType)) Creature = (CreatureType)br.GetReadObject(itemType);
            else
            {
                Creature = ClassCreator.Create(br.ReadString()) as CreatureType;
                if (Creature != null)
                {
                    // Registered before its body is read, for the same reason as the ability
                    // items.
                    br.AddToReadObject(itemType, Creature);
                    Creature.DeserializeBin(br);
                }
            }
            
            // The ints come last, in the same order SerializeBin wrote them.
            Possibility = br.ReadInt32();
            
            MinQuantity = br.ReadInt32();
            
            MaxQuantity = br.ReadInt32();
            
        }

        /// <summary>
        /// Skips the class name. The reader overload below expects that name to be consumed
        /// already.
        /// </summary>
        public static clEnemy DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Builds through the parameterless constructor, so OnObjectCreated fires before the fields
        /// are read.
        /// </summary>
        public static clEnemy DeserializeObject(GBufferReader br)
        {
            clEnemy res = new clEnemy();
            res.DeserializeBin(br);
            return res;
        }

        /// <summary>
        /// Expects the class name to be consumed already. It reads the field count and then that
        /// many tagged fields. Any exception ends the read, is logged through Error.AddError and
        /// turns into false. Fields assigned before the failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int len = br.ReadInt32();
                for (int i = 0; i < len; ++i)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                result = false;
                Error.AddError(ex.Message);
            }
            return result;
        }

        
        	/// <summary>
        	/// Десериализует одно поле в версионстойком варианте
        	/// </summary>
        	private void DeserializeFieldVersionSafe(GBufferReader br)
        	{
        	    // Reads both keys and the end offset first. The first key is tried, then the
        	    // second. If neither is registered, the position jumps to the stored end offset.
        	    // When a reader is found, it consumes the payload itself and the offset is not
        	    // used.
        	    string fieldHashId = br.ReadString();
        	    string fieldHashName = br.ReadString();
        	    int nextField = br.ReadInt32();
        	    if (ReadField.ContainsKey(fieldHashId))
        	        ReadField[fieldHashId](br, this);
        	    else
        	    {
        	        // This message is logged even when the fallback lookup then succeeds.
        	        Error.AddError("DeserializeBinVersionSafe: HashID clEnemy." + fieldHashName + " not found. Try load by hashName...");
        	        if (ReadField.ContainsKey(fieldHashName))
        	            ReadField[fieldHashName](br, this);
        	        else
        	        {
        	            Error.AddError("DeserializeBinVersionSafe: HashName clEnemy." + fieldHashName + " not found. Goto next field.");
        	            br.Position = nextField;
        	        }
        	    }
        	}
        	
        /// <summary>
        /// Runs once, before the first use of the class, and registers one reader per field under
        /// both of its keys. Each reader must consume exactly the payload that
        /// SerializeBinVersionSafe writes for that field.
        /// </summary>
        static clEnemy()
        	{
        	    ReadField = new Dictionary<string, DReadclEnemyField>();
        	    
        	    DReadclEnemyField action;
        	    ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)] = action = (br, obj) => { obj.ID = br.ReadInt64(); };
        	
        	// Decodes the list with the same -1, -2 and hash markers as DeserializeBin, but reads
        	// each new child body with DeserializeBinVersionSafe to match how it was written.
        	ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = action = (br, obj) => { int itemType = 0; int count = 0; count = br.ReadInt32();
        	if (count == -1) obj.AbItems = null;
        			else
        			{
        				obj.AbItems = new List<clAbilityItem>();
        				for (int i = 0; i < count; i++)
        				{
        					itemType = br.ReadInt32();

        					if (itemType == -1)
        					    obj.AbItems.Add(null);
        					else if (itemType == -2)
        					{
        						long dsoID = br.ReadInt64();
        						if (dsoID != 0 && ClassCreator.StaticObjects.ContainsKey(dsoID))
        						    obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[dsoID]);
        						else
        						    obj.AbItems.Add(null);
        					}
        					else if (br.ContainReadObject(itemType)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(itemType));
        					else
        					{
        						clAbilityItem item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
        						if (item != null)
        						{
        							br.AddToReadObject(itemType, item);
        							item.DeserializeBinVersionSafe(br);
        						}

        						obj.AbItems.Add(item);
        					}
        				}
        			}
         };
        
        // Decodes the creature reference the same way, reading a new body in the field-tagged
        // form.
        ReadField[Utils.GetHash(7662739124377624487, 1315760028363062114)] = ReadField[Utils.GetHash("Creature", "CreatureType")] = action = (br, obj) => { int itemType = 0; itemType = br.ReadInt32();

        			if (itemType == -1)
        				obj.Creature = null;
        			else if (itemType == -2)
        			{
        				long dsoID = br.ReadInt64();
        				if (dsoID != 0 && ClassCreator.StaticObjects.ContainsKey(dsoID))
        					obj.Creature = (CreatureType)ClassCreator.StaticObjects[dsoID];
        				else
        					obj.Creature = null;
        			}
        			else if (br.ContainReadObject(itemType)) obj.Creature = (CreatureType)br.GetReadObject(itemType);
        			else
        			{
        				obj.Creature = ClassCreator.Create(br.ReadString()) as CreatureType;
        				if (obj.Creature != null)
        				{
        					br.AddToReadObject(itemType, obj.Creature);
        					// Registered under its hash before its fields are read, so references
        					// back to it resolve to this instance.
        					obj.Creature.DeserializeBinVersionSafe(br);
        				}
        			}
         };
        	
         	// Each int field reads exactly four bytes, matching the single int written between its
         	// placeholder and end offset.
         	ReadField[Utils.GetHash("Possibility", "int")] = ReadField[Utils.GetHash(7663490555766407370, 1)] = action = (br, obj) => { obj.Possibility = br.ReadInt32(); };
        	
         	ReadField[Utils.GetHash("MinQuantity", "int")] = ReadField[Utils.GetHash(1970940655744352734, 1)] = action = (br, obj) => { obj.MinQuantity = br.ReadInt32(); };
        	
         	ReadField[Utils.GetHash("MaxQuantity", "int")] = ReadField[Utils.GetHash(2187113465171444466, 1)] = action = (br, obj) => { obj.MaxQuantity = br.ReadInt32(); };
        	
        }
        /// <summary>
        /// Decompresses the file and then reads it in the field-tagged form.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                byte[] data = Utils.DecompressData(File.ReadAllBytes(fileName));
                DeserializeBinVersionSafe(data);
            }
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                DeserializeBinVersionSafe(data);
            }
        }

        /// <summary>
        /// Skips the class name. The success flag returned by the reader overload is not passed on.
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

        /// <summary>
        /// Skips the class name and builds a new enemy from the tagged fields.
        /// </summary>
        public static clEnemy DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        } 
        
        /// <summary>
        /// Returns the object even when the read failed part-way. The failure shows only in the
        /// logged errors.
        /// </summary>
        public static clEnemy DeserializeObjectVersionSafe(GBufferReader br)
        {
            clEnemy res = new clEnemy();
            res.DeserializeBinVersionSafe(br);
            return res;
        }

        #region Calc max size

        /// <summary>
        /// Raises the progress maximum by the number of items Save will write for this object. That
        /// is one for the opening item, one per nonzero scalar, two for the list opening and its
        /// count, one per list slot that is written as a single item, one for the list end, and one
        /// for the object end. Shared children are counted in full only once, through pc.ObjSet.
        /// For example, ID 5, AbItems null, a static Creature and Possibility 10 give 1 + 1 + 1 + 1
        /// + 1 = 5.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            
            if (ID != 0)
    		
                pc.IncMax(1);
            
    		
            if (AbItems != null)
            {
                pc.IncMax(1);
                pc.IncMax(1); //start
                            	
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // A static item costs one reference item. A non-static item seen for the
                        // first time adds its own count recursively. A repeat costs one hash item.
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1); //end
                
            }
            
    		
            // A null Creature adds nothing, because Save writes nothing for it.
            if (Creature != null)
            {
                if (Creature.CreatureType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(Creature.GetHashCode()))
                    {
                        pc.ObjSet.Add(Creature.GetHashCode());
                        Creature.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
            }
            
    		
            if (Possibility != 0)
    		
                pc.IncMax(1);
            
    		
            if (MinQuantity != 0)
    		
                pc.IncMax(1);
            
    		
            if (MaxQuantity != 0)
    		
                pc.IncMax(1);
            
            
            // Counts the end item written at the close of Save.
            pc.MaxValue++;
        }

        #endregion
        
        
        #region Save
        
        /// <summary>
        /// Counts the progress maximum first when a tracker is given. The item stream is built in
        /// memory and then written to the file in one call. The hash argument is this object's
        /// GetHashCode taken as unsigned.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            
            byte[] res = null;
            
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "clEnemy", "7657843A080415DD", ((uint)GetHashCode()).ToString());
                res = fs.ToArray();
            }
                
            File.WriteAllBytes(fileName, res);
        }
        
        /// <summary>
        /// Same as Save, except that FileStringSaver is given the file name and writes to it
        /// directly.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clEnemy", "7657843A080415DD", ((uint)GetHashCode()).ToString());
            }
        }
        
        /// <summary>
        /// Writes an item stream in which 'O' opens an object, 'P' is a property and 'E' closes the
        /// object opened with the same name and field ID. The class and field IDs are attached only
        /// when objID is not empty. Nested list elements pass an empty objID, so they carry only
        /// their name, key and hash.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            FSItem sItem;
            if (objID != "")
                fs.Write(sItem = new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "7657843A080415DD", FieldID = objID, KeyValue = key, Hash = objHash});
            else
                fs.Write(sItem = new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});
            
		
            // Zero scalars and null references are left out. Load therefore leaves those fields at
            // whatever values they already had.
            if (ID != 0)
            {
                fs.Write(sItem = new FSItem('P'){Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID + ""});
            }
            
		
            if (AbItems != null)
            {
                // The list opens with an 'O' item, followed at once by a Count property, which
                // Load reads as the very next item.
                fs.Write(sItem = new FSItem('O'){Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()) + ""});
                fs.Write(sItem = new FSItem('P'){Name = "Count", FieldType = "Int", Value = AbItems.Count+""});
                
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // A static item is written as a single 'P' carrying its StaticID. A
                        // non-static item is written in full the first time its hash is seen and
                        // as a 'P' carrying only its hash after that.
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            fs.Write(sItem = new FSItem('P'){Name = "AbItems[" + i +"]",  StaticID = AbItems[i].clAbilityItem_ObjectID + ""});
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                // The hash is recorded before the body is written, so a nested
                                // reference to the same object writes only the hash.
                                fs.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].Save(fs, "AbItems[" + i +"]", "", ((uint)AbItems[i].GetHashCode()) + "");
                            }
                            else
                            {
                                fs.Write(sItem = new FSItem('P'){Name = "AbItems[" + i +"]", Hash = ((uint)AbItems[i].GetHashCode()) + ""});
                            }
                        }
                    }
                    else
                    {
                        // Null slots are written as 'P' items with no StaticID and no hash. Load
                        // then keeps the pre-filled null at that index.
                        fs.Write(sItem = new FSItem('P'){Name = "AbItems[" + i +"]", Value="null"});
                    } 
                }
                // Closes the list. Load scans forward for this end item to realign after reading
                // the elements.
                fs.Write(sItem = new FSItem('E'){Name = "AbItems", FieldID = "1759FEC925AAF072",});
            }
            
		
            if (Creature != null)
            {
                // Uses the same three cases as the list items: a StaticID, a full nested object,
                // or a hash-only back-reference.
                if (Creature.CreatureType_ObjectID != 0)
                {
                   fs.Write(sItem = new FSItem('P'){Name = "Creature", ClassID = "124284C64C3CFB62", FieldType = "Class", FieldID = "6A5784A27B041FA7", StaticID = Creature.CreatureType_ObjectID + ""});
                }
                else
                {
                    if (!fs.ObjSet.Contains(Creature.GetHashCode()))
                    {
                        fs.ObjSet.Add(Creature.GetHashCode());
                        Creature.Save(fs, "Creature", "6A5784A27B041FA7", ((uint)Creature.GetHashCode()) + "");
                    }
                    else
                    {
                        fs.Write(sItem = new FSItem('P'){Name = "Creature", Hash = ((uint)Creature.GetHashCode()) + "", ClassID = "124284C64C3CFB62", FieldType = "Class", FieldID = "6A5784A27B041FA7"});
                    }
                }
            }
            
		
            if (Possibility != 0)
            {
                fs.Write(sItem = new FSItem('P'){Name = "Possibility", FieldType = "Int", FieldID = "6A5A300EBC0480CA", Value = Possibility + ""});
            }
            
		
            if (MinQuantity != 0)
            {
                fs.Write(sItem = new FSItem('P'){Name = "MinQuantity", FieldType = "Int", FieldID = "1B5A30157B0481DE", Value = MinQuantity + ""});
            }
            
		
            if (MaxQuantity != 0)
            {
                fs.Write(sItem = new FSItem('P'){Name = "MaxQuantity", FieldType = "Int", FieldID = "1E5A301BD70482F2", Value = MaxQuantity + ""});
            }
            
            // Closes this object. Load returns when it reads any 'E' item at this level.
            fs.Write(sItem = new FSItem('E'){Name = objName, FieldID = objID});
            
        }
        #endregion
        #region Load
        
        /// <summary>
        /// Reads the whole file into memory and parses the items from the buffer.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] buf = File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(buf, prg))
                {
                    Load(fs);
                }
            }
            
        }

        /// <summary>
        /// Parses directly from the named file.
        /// </summary>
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
        /// Reads items until the first 'E' at this level or the end of the stream, and dispatches
        /// on FieldID. Items whose FieldID matches no case, such as this object's own opening item,
        /// fall through and the loop reads on.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                var objItem = sr.Read();
                
                if (objItem.Mode == 'E') return;
                
                switch (objItem.FieldID)
                {
                    // If the field type matches, the value is parsed. Otherwise the item is
                    // treated as a block and skipped up to its matching end item.
                    case "31826FA7165422C5":
                        var objID = objItem;
                        if (objItem.FieldType == "Long")
                        {
                            if (objID.Mode == 'E' && objID.FieldID == "31826FA7165422C5")
                                continue;

                            ID = objID.AsLong();
                            continue;
                        }

                        if (objID.Mode != 'E' || (objID.Mode == 'E' && objID.FieldID != "31826FA7165422C5"))
                            do
                            {
                                objID = sr.Read();
                            } while ((objID.Mode != 'E' || objID.FieldID != "31826FA7165422C5") && !sr.EndFile);

                        continue;
                    case "1759FEC925AAF072":
                        var AbItemsList = objItem;
                        // After the opening item, the next item is the Count property. The list is
                        // pre-sized with nulls, so slots that resolve to nothing stay null. A
                        // Count that fails to parse gives 0 and an empty list.
                        if (objItem.ListType == "List" && objItem.FieldType == "Class" && objItem.ClassID == "3B59FE6DC544EA69")
                        {
                            AbItemsList = sr.Read();
                            int count;
                            int.TryParse(AbItemsList.Value, out count);
                            AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                            for (int i = 0; i < count; i++)
                            {
                                AbItemsList = sr.Read();
                                // Stops early if the list's end item arrives before count elements
                                // have been read. The realignment check below then sees that end
                                // item and reads nothing more.
                                if (AbItemsList.Mode == 'E' && AbItemsList.FieldID == "1759FEC925AAF072") break;
                                
                                long dso = 0;
                                uint hash = 0;
                                
                                clAbilityItem t = null;
                                // Resolution order is a registered static ID first, then an object
                                // already loaded under the same hash, then a new object when the
                                // item opens one ('O'). A 'P' with an unknown hash resolves to
                                // null.
                                if (!string.IsNullOrEmpty(AbItemsList.StaticID) && AbItemsList.StaticID != "0")
                                    long.TryParse(AbItemsList.StaticID, out dso);

                                if (dso != 0 && ClassCreator.StaticObjects.ContainsKey(dso))
                                    t = (clAbilityItem) ClassCreator.StaticObjects[dso];
                                else
                                {
                                    if (!string.IsNullOrEmpty(AbItemsList.Hash) && AbItemsList.Hash != "0")
                                        uint.TryParse(AbItemsList.Hash, out hash);

                                    if (hash != 0 && sr.Exists(hash))
                                        t = (clAbilityItem) sr.Objects[hash];
                                    else if (AbItemsList.Mode != 'P')
                                    {
                                        t = new clAbilityItem();
                                        // Registered under its hash before Load, so references to
                                        // it from inside its own body resolve to this instance.
                                        if (hash != 0) sr.Objects[hash] = t;
                                        t.Load(sr);
                                    }
                                }

                                AbItems[i] = t;
                            }
                        }
                        // After a full read, the last item consumed is the last element rather
                        // than the list's end item, so this loop consumes items up to and
                        // including that end. With count 0, the Count item is the last one read
                        // and the same loop skips to the end.
                        if (AbItemsList.Mode != 'E' || (AbItemsList.Mode == 'E' && AbItemsList.FieldID != "1759FEC925AAF072"))
                            do
                            {
                                AbItemsList = sr.Read();
                            } while ((AbItemsList.Mode != 'E' || AbItemsList.FieldID != "1759FEC925AAF072") && !sr.EndFile);

                        continue;
                    case "6A5784A27B041FA7":
                        // This local shadows the field, which is why the result is assigned
                        // through this.Creature.
                        var Creature = objItem;
                if (objItem.FieldType == "Class" && objItem.ClassID == "124284C64C3CFB62")
            {
                if (Creature.Mode == 'E' && Creature.FieldID == "6A5784A27B041FA7")
                    continue;

                long dso = 0;
                uint hash = 0;
                
                CreatureType t = null; 
                
                if (!string.IsNullOrEmpty(Creature.StaticID) && Creature.StaticID != "0")
                    long.TryParse(Creature.StaticID, out dso);
                
                // Resolves in the same order as the list elements. A 'P' carrying a hash that has
                // not been loaded yet leaves the Creature null.
                if (dso != 0 && ClassCreator.StaticObjects.ContainsKey(dso))
                    t = (CreatureType) ClassCreator.StaticObjects[dso];
                else
                {
                    if (!string.IsNullOrEmpty(Creature.Hash) && Creature.Hash != "0")
                        uint.TryParse(Creature.Hash, out hash);
                    
                    if (hash != 0 && sr.Exists(hash))
                        t = (CreatureType) sr.Objects[hash];
                    else if (Creature.Mode != 'P')
                    {
                        t = new CreatureType();
                        if (hash != 0) sr.Objects[hash] = t;
                        t.Load(sr);
                    }
                }
                
                this.Creature = t;
            }
            else
            {
                // A Creature item with the wrong type or class ID is skipped up to its matching
                // end item.
                if (Creature.Mode != 'E' || (Creature.Mode == 'E' && Creature.FieldID != "6A5784A27B041FA7"))
                    do
                    {
                        Creature = sr.Read();
                    } while ((Creature.Mode != 'E' || Creature.FieldID != "6A5784A27B041FA7") && !sr.EndFile);
            }

                        continue;
                    case "6A5A300EBC0480CA":
                        // Each int case parses with AsInt when the type is "Int" and otherwise
                        // skips to the field's end item. The local again shadows the field of the
                        // same name.
                        var Possibility = objItem;
                        if (objItem.FieldType == "Int")
                        {
                            if (Possibility.Mode == 'E' && Possibility.FieldID == "6A5A300EBC0480CA")
                                continue;

                            this.Possibility = Possibility.AsInt();
                            continue;
                        }

                        if (Possibility.Mode != 'E' || (Possibility.Mode == 'E' && Possibility.FieldID != "6A5A300EBC0480CA"))
                            do
                            {
                                Possibility = sr.Read();
                            } while ((Possibility.Mode != 'E' || Possibility.FieldID != "6A5A300EBC0480CA") && !sr.EndFile);

                        continue;
                    case "1B5A30157B0481DE":
                        var MinQuantity = objItem;
                        if (objItem.FieldType == "Int")
                        {
                            if (MinQuantity.Mode == 'E' && MinQuantity.FieldID == "1B5A30157B0481DE")
                                continue;

                            this.MinQuantity = MinQuantity.AsInt();
                            continue;
                        }

                        if (MinQuantity.Mode != 'E' || (MinQuantity.Mode == 'E' && MinQuantity.FieldID != "1B5A30157B0481DE"))
                            do
                            {
                                MinQuantity = sr.Read();
                            } while ((MinQuantity.Mode != 'E' || MinQuantity.FieldID != "1B5A30157B0481DE") && !sr.EndFile);

                        continue;
                    case "1E5A301BD70482F2":
                        var MaxQuantity = objItem;
                        if (objItem.FieldType == "Int")
                        {
                            if (MaxQuantity.Mode == 'E' && MaxQuantity.FieldID == "1E5A301BD70482F2")
                                continue;

                            this.MaxQuantity = MaxQuantity.AsInt();
                            continue;
                        }

                        if (MaxQuantity.Mode != 'E' || (MaxQuantity.Mode == 'E' && MaxQuantity.FieldID != "1E5A301BD70482F2"))
                            do
                            {
                                MaxQuantity = sr.Read();
                            } while ((MaxQuantity.Mode != 'E' || MaxQuantity.FieldID != "1E5A301BD70482F2") && !sr.EndFile);

                        continue;
                }
            }
        }
        
        #endregion
        
        #region Mod

        /// <summary>
        /// Parses the mod text and looks for a "clEnemy" object at the root. It applies the object
        /// only if it has at least one field. The parsed tree is freed in the finally block whether
        /// or not applying it throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rootItem = sr.RootObject.ReadObject("clEnemy");
                    try
                    {
                        if (rootItem != null && rootItem.Fields != null && rootItem.Fields.Count > 0)
                        {
                            LoadMod(rootItem);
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
        /// Overlays only the keys present in the mod node. Anything the mod does not name keeps its
        /// current value.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;
            int hash;
            long objID;
            ReadItem temp = null;
            ReadItem itemsSubnode = null;

            if(sr.Exists("ID"))
            {
                        ID = sr.ReadInt64("ID");
            }
            
    	    itemsSubnode = sr.ReadObject("AbItems");
                
                
            // Each entry with a nonzero StaticObjectID is matched against the current items by
            // Static_ObjectID and patched in place. Entries without a StaticObjectID are ignored.
            if (itemsSubnode != null)
            {
            	foreach (var q in itemsSubnode.Fields)
            	{
                	long dsoID = 0;
                	if (q.Value.Exists("StaticObjectID")) dsoID = q.Value.ReadInt64("StaticObjectID");

                	if (dsoID != 0)
                	{
                    	clAbilityItem item = null;

                    	foreach (var p in AbItems)
                    	if (p != null && p.Static_ObjectID == dsoID)
                    	{
                        	item = p;
                        	break;
                    	}

                    	if (item != null)
                    	{
                        	item.LoadMod(q.Value);
                    	}
                    	else
                    	{
                        	// When no current item matches and the node has "AbItems", a new item
                        	// is built from the entry and appended. It is then registered under
                        	// its ID in both ClassCreator.StaticObjects and
                        	// ClassCreator.AllStaticObjects, so later lookups by that ID find it.
                        	if (sr.Exists("AbItems"))
                        	{
                            	item = new clAbilityItem();
                            	item.LoadMod(q.Value);
                            	AbItems.Add(item);
                            	if (q.Value.Exists("StaticObjectID"))
                            	{
                                	item.clAbilityItem_ObjectID = q.Value.ReadInt64("StaticObjectID");
                                	ClassCreator.StaticObjects[item.clAbilityItem_ObjectID] = item;
                                	ClassCreator.AllStaticObjects[item.clAbilityItem_ObjectID] = item;
                            	}
                        	}
                    	}
                	}
            	}
            }
            
    		
            if (sr.Exists("Creature"))
            {
    		temp = sr.ReadObject("Creature");
    		if (temp != null)
    		{
        		// A ValueID swaps in a registered object from AllStaticObjects. An ID of zero or
        		// an unknown ID leaves the current creature. Without a ValueID, the current
        		// Creature is patched in place, which also changes it for every holder of that
        		// instance.
        		if (temp.Exists("ValueID"))
        		{
            		objID = temp.ReadInt64("ValueID");
            		if (objID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objID))
                		Creature = (CreatureType)ClassCreator.AllStaticObjects[objID];
        		}
        		else
        		{
            		Creature.LoadMod(temp);
        		}
    		}
            }
            
    		
            // Scalars change only when the mod names them.
            if (sr.Exists("Possibility"))
            {
    		Possibility = sr.ReadInt32("Possibility");
            }
            
    		
            if (sr.Exists("MinQuantity"))
            {
    		MinQuantity = sr.ReadInt32("MinQuantity");
            }
            
    		
            if (sr.Exists("MaxQuantity"))
            {
    		MaxQuantity = sr.ReadInt32("MaxQuantity");
            }
            
        }
        
        /// <summary>
        /// Uses the same parse-and-free wrapper as LoadMod(string), but applies InitMod instead.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rootItem = sr.RootObject.ReadObject("clEnemy");
                    try
                    {
                        if (rootItem != null && rootItem.Fields != null && rootItem.Fields.Count > 0)
                        {
                            InitMod(rootItem);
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
        /// A narrower overlay than LoadMod. It forwards entries only to ability items that already
        /// match by static ID and never appends new ones. It can swap Creature only by ValueID and
        /// never patches it in place. ID and the scalars are not touched.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;
            int hash;
            long objID;
            ReadItem temp = null;
            ReadItem itemsSubnode = null;

    	    itemsSubnode = sr.ReadObject("AbItems");
                
                
            if (itemsSubnode != null)
            {
            	foreach (var q in itemsSubnode.Fields)
            	{
                	long dsoID = 0;
                	if (q.Value.Exists("StaticObjectID")) dsoID = q.Value.ReadInt64("StaticObjectID");

                	if (dsoID != 0)
                	{
                    	clAbilityItem item = null;

                    	foreach (var p in AbItems)
                    	if (p != null && p.Static_ObjectID == dsoID)
                    	{
                        	item = p;
                        	break;
                    	}

                    	if (item != null)
                    	{
                        	item.InitMod(q.Value);
                    	}
                	}
            	}
            }
            
    		
            if (sr.Exists("Creature"))
            {
    		temp = sr.ReadObject("Creature");
    		if (temp != null)
    		{
        		if (temp.Exists("ValueID"))
        		{
            		objID = temp.ReadInt64("ValueID");
            		if (objID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objID))
                		Creature = (CreatureType)ClassCreator.AllStaticObjects[objID];
        		}
    		}
            }
            
        }
        
        #endregion


        #region Serialize

        /// <summary>
        /// An empty tag becomes "clEnemy". The text is produced in a new writer and returned.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "clEnemy";

            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes a tagged object with a class ID constant that Deserialize checks before reading
        /// anything. Unlike Save, ID and the three ints are written even when they are zero.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "clEnemy";
            if (sw == null)
                sw = new GStringWriter();

            sw.WriteObject(tag_name);
            // Must stay equal to the constant compared in Deserialize, or the fields of every
            // serialized enemy are ignored on reading.
            sw.WriteField("ClassID", 8527429804226778589);

		    sw.WriteField("ID", ID);
            
		    if (AbItems != null)
            {
                sw.WriteObject("AbItems");
                // Slots holding null write no key at all. On reading, that index finds neither an
                // ObjectID nor a Hash key and stays null.
                sw.WriteField("Count", AbItems.Count);
                
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            sw.WriteField("AbItems["+i+"].ObjectID" , AbItems[i].clAbilityItem_ObjectID);
                        }
                        else
                        {
                            // The hash key is written on every occurrence. The body is written
                            // only the first time a hash appears in this writer, and is recorded
                            // after it has been written.
                            sw.WriteField("AbItems["+i+"].Hash" , AbItems[i].GetHashCode());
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
            
		    if (Creature != null)
            {
                // The creature follows the same choice between a static ObjectID and a hash, with
                // the body written the first time only.
                if (Creature.CreatureType_ObjectID != 0)
                {
                   sw.WriteField("Creature.ObjectID", Creature.CreatureType_ObjectID);
                }
                else
                {
                    sw.WriteField("Creature.Hash", Creature.GetHashCode());
                    if (!sw.ObjSet.Contains(Creature.GetHashCode()))
                    {
                        Creature.Serialize(sw, "Creature");
                        sw.ObjSet.Add(Creature.GetHashCode());
                    }
                }
            }
            
		    sw.WriteField("Possibility", Possibility);
            
		    sw.WriteField("MinQuantity", MinQuantity);
            
		    sw.WriteField("MaxQuantity", MaxQuantity);
            
            sw.WriteEndObject(tag_name);
            
        }

        /// <summary>
        /// Returns null when the root tag is missing or has no fields. When the class ID differs,
        /// it returns a new enemy left at its defaults. isStatic is passed down to every nested
        /// Deserialize.
        /// </summary>
        public static clEnemy Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "clEnemy";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rootItem = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (rootItem != null && rootItem.Fields != null && rootItem.Fields.Count > 0)
                        {
                            clEnemy res = new clEnemy();

                            long classID = rootItem.ReadInt64("ClassID");
                            if (classID == 8527429804226778589)
                                res.Deserialize(rootItem, isStatic);
                            return res;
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
        /// Resets AbItems to an empty list and Creature to a fresh instance before reading.
        /// Sections absent from the text therefore give empty values rather than the old ones, and
        /// this holds even when sr is null.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            AbItems = new List<clAbilityItem>();
            Creature = new CreatureType();
            
            if (sr != null)
            {
                int hash;
                long objID;
                ReadItem temp = null;

			    // The single & evaluates both sides. The ID is taken only for static loads, and
			    // the object is registered in AllStaticObjects only if no object is already stored
			    // under that ID.
			    if (sr.Exists("StaticObjectID") & isStatic)
                {
       	            clEnemy_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clEnemy_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clEnemy_ObjectID))
                        ClassCreator.AllStaticObjects[clEnemy_ObjectID] = this;
                }


		        // Read without an existence check, unlike the list and creature sections.
		        ID = sr.ReadInt64("ID");
                
                temp = sr.ReadObject("AbItems");
                if (temp != null)
                {
                    var count = temp.ReadInt32("Count");
                    // Pre-sized with nulls. A static ObjectID that is zero or not in StaticObjects
                    // leaves that slot null.
                    AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                    for (int i = 0; i < count; i++)
                    {
                        if (temp.Exists("AbItems[" + i + "].ObjectID"))
                        {
                            objID = temp.ReadInt64("AbItems[" + i + "].ObjectID");
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[objID];
                        }
                        else if (temp.Exists("AbItems[" + i + "]")||temp.Exists("AbItems[" + i + "].Hash"))
                        {
                            // A hash that the shared string reader already knows reuses that
                            // instance. Otherwise a new item is built from the nested node and, if
                            // the hash is nonzero, stored under it after its body is read. For
                            // example, two slots with hash h build the object once and share it.
                            hash = temp.ReadInt32("AbItems[" + i + "].Hash");
                            if (hash != 0 && temp.StringReader.Exists(hash))
                            {
                                AbItems[i] = (clAbilityItem) temp.StringReader.Objects[hash];
                            }
                            else
                            {
                                AbItems[i] = new clAbilityItem();
                                ReadItem tmp2 = temp.ReadObject("AbItems[" + i + "]");
                                AbItems[i].Deserialize(tmp2, isStatic);
                                if (hash != 0) temp.StringReader.Objects[hash] = AbItems[i];
                            }
                        }
                    }
                }
		
                // Resolves the creature the same way. When there is neither an ObjectID nor a
                // Creature node, the fresh instance from the top of the method remains.
                if (sr.Exists("Creature.ObjectID"))
                {
                    objID = sr.ReadInt64("Creature.ObjectID");
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        Creature = (CreatureType)ClassCreator.StaticObjects[objID];
                }
                else if (sr.Exists("Creature") || sr.Exists("Creature.Hash"))
                {
                    hash = sr.ReadInt32("Creature.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                    {
                        Creature = (CreatureType) sr.StringReader.Objects[hash];
                    }
                    else
                    {
                        Creature = new CreatureType();
                        ReadItem tmp2 = sr.ReadObject("Creature");
                        Creature.Deserialize(tmp2, isStatic);
                        if (hash != 0) sr.StringReader.Objects[hash] = Creature;
                    }
                }
		
		        // The ints are read without existence checks, matching Serialize, which always
		        // writes them.
		        Possibility = sr.ReadInt32("Possibility");
                
		        MinQuantity = sr.ReadInt32("MinQuantity");
                
		        MaxQuantity = sr.ReadInt32("MaxQuantity");
                
            }
        }
        
        #endregion

    }
}
