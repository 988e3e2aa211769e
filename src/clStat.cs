/*
 * Holds one stat entry (a StatType reference, an integer Value, a Visibility, a Possibility and a
 * StableDrop flag, plus the ID and AbItems list from the base class) and moves it between memory
 * and several storage forms. SerializeBin and DeserializeBin use a fixed-order binary layout. The
 * VersionSafe pair tags each field with hash keys and an end offset, so unknown fields can be
 * skipped. Save and Load use FileStringSaver items keyed by field-ID strings, Serialize and
 * Deserialize use a GStringWriter tag tree, and LoadMod and InitMod merge partial data into an
 * existing object. In every form, a referenced clStatType or clAbilityItem is written either as a
 * static object ID, resolved through ClassCreator's tables on read, or as a hash whose first
 * occurrence carries the body and whose later occurrences reuse that instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace LogicEngine
{
    public class clStat:BaseObject, ISerializeBin
    {
        /// <summary>
        /// Optional global hook called only by the parameterless constructor. It fires for objects
        /// built by DeserializeObject, DeserializeObjectVersionSafe and the static Deserialize, but
        /// not for the copy constructor or Clone, which do not chain to that constructor.
        /// </summary>
        public static Action<clStat> OnObjectCreated=null;
        /// <summary>
        /// May be shared by many stats: copying assigns the same instance, and readers reuse an
        /// existing instance whenever the reference is a registered static object or a hash already
        /// read.
        /// </summary>
        public clStatType StatType = null;
        public int Value=0;
        /// <summary>
        /// Zero means this stat is not registered as a static object. Only Deserialize with
        /// isStatic sets it, and the copy constructor does not copy it, so a clone reports zero
        /// through Static_ObjectID.
        /// </summary>
        public long clStat_ObjectID=0;
        public eVisibility Visibility;
        public int Possibility=0;
        public bool StableDrop=false;
        public override string ToString()
        {
            // String concatenation calls StatType.ToString(), so a StatType that prints as
            // Strength with Value 5 gives "Strength: 5".
            if (StatType!=null) return StatType+": "+Value;
            return "*StatType null*";
        }
        public override string EditorObjectName { get; set; }
        public override long Static_ObjectID
        {
            get { return clStat_ObjectID; }
        }
                public clStat()
		{
            // Runs after field initializers, so the hook sees an object with default field values.
            if (OnObjectCreated != null) OnObjectCreated(this);
        }
        /// <summary>
        /// The base list is always gathered non-recursively, whatever goInDeep is. StatType is then
        /// appended and, only when goInDeep is true, walked through its own GetFieldList. A null
        /// StatType adds nothing.
        /// </summary>
        public override void GetFieldList(List<object> list,bool goInDeep=false)
        {
            base.GetFieldList(list,false);
            if (StatType!=null) 
            {
                list.Add(StatType);
                if (goInDeep) StatType.GetFieldList(list,goInDeep);
            }
        }
        public override void GetAbilityFieldList(List<object> list,bool goInDeep=false)
        {
            // Unlike GetFieldList, this passes goInDeep through to the base unchanged.
            base.GetAbilityFieldList(list,goInDeep);
        }

					 	~clStat()
		{

		}
	    /// <summary>
	    /// Overwrites this stat in place and keeps obj's ID instead of issuing a new one. AbItems
	    /// and StatType are assigned by reference, so both stats then share one list and one
	    /// StatType, and a change to either list shows in the other. clStat_ObjectID and
	    /// EditorObjectName keep their old values, and a null obj leaves everything unchanged.
	    /// </summary>
	    public void CopyFrom(clStat obj)
	    {
 		   if (obj==null) return;
		ID=obj.ID;
        AbItems=obj.AbItems;
        StatType=obj.StatType;
        Value=obj.Value;
        Visibility=obj.Visibility;
        Possibility=obj.Possibility;
        StableDrop=obj.StableDrop;
        }
	     /// <summary>
	     /// Builds an independent copy with a fresh ID from Uin.NewUIN. AbItems gets a new list
	     /// with the same length and slot order, and null slots stay null. With a null obj, the new
	     /// stat keeps its field defaults and this constructor assigns no ID.
	     /// </summary>
	     public clStat(clStat obj)
	     {
		if (obj==null) return;
		ID=Uin.NewUIN;   
            if (obj.AbItems!=null)
            {
                AbItems=new List<clAbilityItem>();
                for(int i=0;i<obj.AbItems.Count;i++)
                {
                    if (obj.AbItems[i]!=null)
                    {
                        // Items registered in ClassCreator.StaticObjects are shared definitions,
                        // so the copy references them. Any other item is duplicated through the
                        // clAbilityItem copy constructor.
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
            else AbItems=null;
            // Both branches assign the same reference, so the copy always shares StatType with the
            // source.
            if (obj.StatType!=null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.StatType.Static_ObjectID))
                {
    						 StatType=obj.StatType;
                }
                else
                {
                    StatType=obj.StatType;
                }
            }
            else StatType=null;
            Value=obj.Value;
            Visibility=obj.Visibility;
            Possibility=obj.Possibility;
            StableDrop=obj.StableDrop;
        	}
        /// <summary>
        /// Requires a non-null StatType. StatType.Clear() acts on the instance itself, which other
        /// stats may also hold. The scalars are then reset and base.Clear handles inherited state.
        /// </summary>
        override  public void Clear()
        {
         StatType.Clear();
   Value=0;
            Visibility=eVisibility.Hidden;
            Possibility=0;
            StableDrop=false;
   base.Clear();
        }
        public clStat Clone()
        {
                    // Goes through the copy constructor: a new ID, copied non-static items, and no
                    // OnObjectCreated call.
                    return new clStat(this);
        }

  public override void SerializeToBinFile(string fileName)
        {
            // File.WriteAllBytes replaces any existing file. The bytes start with the class name,
            // which DeserializeFromBinFile skips.
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            // Writes the same bytes as SerializeBin after Utils.CompressData; read them back with
            // DeserializeFromBinFileZip.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        public override byte[] SerializeBin()
        {
            // A new GBufferWriter per call means its saved-object set covers only this one output,
            // so hash back-references never point into another buffer.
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
        /// Writes the class name, then ID, AbItems, StatType, Value, Visibility, Possibility and
        /// StableDrop. DeserializeBin(GBufferReader) reads the same fields in the same order, minus
        /// the class name, so any added, removed or reordered write here needs the same change
        /// there.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
	    	bw.Write("clStat");
	    	bw.Write(ID);
        // A count of -1 marks a null list. An empty list writes count 0 and no entries, so the
        // reader can tell the two apart.
        if (AbItems==null) bw.Write((int)-1);
        else
        {
            bw.Write(AbItems.Count);
            for (int i=0;i< AbItems.Count;i++)
            {
                // Each entry starts with an int marker: -1 for a null slot, -2 followed by the
                // long static ID for a registered item, and otherwise the item's HashID.
                if(AbItems[i]==null) bw.Write((int)-1);
                else if (AbItems[i].Static_ObjectID!=0)
                    {
                        bw.Write((int)-2);
                        bw.Write(AbItems[i].Static_ObjectID);                                             
                    }
                else 
                {
                    int hash=AbItems[i].HashID;
                    bw.Write(hash);
                    // The body follows the hash only the first time that hash appears in this
                    // writer. The hash is recorded before recursing, so a reference back to the
                    // same item from inside its own body writes only the hash.
                    if (!bw.ContainSavedObject(hash))
                    {
                        bw.AddToSaveObject(hash);
                        AbItems[i].SerializeBin(bw);
                    }
                }
            }
        }
        // Uses the same -1, -2 or hash encoding as a list entry, with the body written only on the
        // hash's first appearance.
        if (StatType==null) bw.Write((int)-1);
        else if (StatType.Static_ObjectID!=0)
        {
            bw.Write((int)-2);
            bw.Write(StatType.Static_ObjectID);                                             
        }
        else 
        {
            int hash=StatType.HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
                bw.AddToSaveObject(hash);
                StatType.SerializeBin(bw);
            }
        }
	    	bw.Write(Value);
        // Written as the enum's underlying int; the reader casts the int back.
        bw.Write((int)Visibility);
	    	bw.Write(Possibility);
	    	bw.Write(StableDrop);
         }
        
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        /// <summary>
        /// Produces the tagged layout that DeserializeBinVersionSafe(byte[]) reads after skipping
        /// the leading class name.
        /// </summary>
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
        /// Writes a field count, then one record per field: a numeric-pair hash key, a
        /// name-and-type hash key, an int slot, and the payload. The count of 7 must match the
        /// records below and the entries in ReadField. The slot is written as a placeholder and
        /// then overwritten with the absolute position after the payload, so a reader can jump past
        /// a field it does not know.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
	    	bw.Write("clStat");
	    	bw.Write((int)7);//variables count
	    	bw.Write(Utils.GetHash(3567536618255688389,8));
	    	bw.Write(Utils.GetHash("ID","long"));
	    	// For example, if the slot starts at 40, an int takes 4 bytes and a long 8, the ID
	    	// occupies 44 to 51 and the slot is rewritten to 52.
	    	int sizePos=bw.Position;
	    	bw.Write((int)sizePos);
	    	bw.Write(ID);
	    	int newPos=bw.Position;
	    	// Seeking back only overwrites the placeholder. Restoring newPos afterwards is what
	    	// makes the next record append after the payload instead of over it.
	    	bw.Position=sizePos;
	    	bw.Write((int)newPos);    
            bw.Position=newPos;
	    	bw.Write(Utils.GetHash(1682656075673432178,4276729068579514985));
	    	bw.Write(Utils.GetHash("AbItems","List<clAbilityItem>"));
	    	sizePos=bw.Position;
	    	bw.Write((int)sizePos);
        if (AbItems==null) bw.Write((int)-1);
        else
        {
            bw.Write(AbItems.Count);
            for (int i=0;i< AbItems.Count;i++)
            {
                if(AbItems[i]==null) bw.Write((int)-1);
                else if (AbItems[i].Static_ObjectID!=0)
                    {
                        bw.Write((int)-2);
                        bw.Write(AbItems[i].Static_ObjectID);                                             
                    }
                else 
                {
                    int hash=AbItems[i].HashID;
                    bw.Write(hash);
                    if (!bw.ContainSavedObject(hash))
                    {
                        bw.AddToSaveObject(hash);
                        // Nested items are written in their version-safe form, so the whole graph
                        // stays readable by the version-safe readers.
                        AbItems[i].SerializeBinVersionSafe(bw);
                    }
                }
            }
        }
    	newPos=bw.Position;
    	bw.Position=sizePos;
    	bw.Write((int)newPos);    
        bw.Position=newPos;
	    	bw.Write(Utils.GetHash(1369700275382187690,8377300507587016620));
	    	bw.Write(Utils.GetHash("StatType","clStatType"));
	    	sizePos=bw.Position;
	    	bw.Write((int)sizePos);
        // Same -1, -2 or hash encoding as the list entries, with the nested body also in
        // version-safe form.
        if (StatType==null) bw.Write((int)-1);
        else if (StatType.Static_ObjectID!=0)
        {
            bw.Write((int)-2);
            bw.Write(StatType.Static_ObjectID);                                             
        }
        else 
        {
            int hash=StatType.HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
                bw.AddToSaveObject(hash);
                StatType.SerializeBinVersionSafe(bw);
            }
        }
    	newPos=bw.Position;
    	bw.Position=sizePos;
    	bw.Write((int)newPos);    
        bw.Position=newPos;
	    	bw.Write(Utils.GetHash(1279628282877725208,1));
	    	bw.Write(Utils.GetHash("Value","int"));
	    	sizePos=bw.Position;
	    	bw.Write((int)sizePos);
	    	bw.Write(Value);
	    	newPos=bw.Position;
	    	bw.Position=sizePos;
	    	bw.Write((int)newPos);    
            bw.Position=newPos;
	    	bw.Write(Utils.GetHash(4233989646213925379,4882531350087627612));
	    	bw.Write(Utils.GetHash("Visibility","eVisibility"));
	    	sizePos=bw.Position;
	    	bw.Write((int)sizePos);
            bw.Write((int)Visibility);
	    	newPos=bw.Position;
	    	bw.Position=sizePos;
	    	bw.Write((int)newPos);    
            bw.Position=newPos;
	    	bw.Write(Utils.GetHash(8251436442366480446,1));
	    	bw.Write(Utils.GetHash("Possibility","int"));
	    	sizePos=bw.Position;
	    	bw.Write((int)sizePos);
	    	bw.Write(Possibility);
	    	newPos=bw.Position;
	    	bw.Position=sizePos;
	    	bw.Write((int)newPos);    
            bw.Position=newPos;
	    	bw.Write(Utils.GetHash(8174950813479846518,3));
	    	bw.Write(Utils.GetHash("StableDrop","bool"));
	    	sizePos=bw.Position;
	    	bw.Write((int)sizePos);
	    	bw.Write(StableDrop);
	    	newPos=bw.Position;
	    	bw.Position=sizePos;
	    	bw.Write((int)newPos);    
            bw.Position=newPos;
         }
		/// <summary>
		/// Reads one field's payload from br into obj; br must be positioned just after that
		/// field's keys and end slot.
		/// </summary>
		private delegate void DReadclStatField(GBufferReader br,clStat obj);
 
        /// <summary>
        /// Maps a field key to the reader for that field's payload. The initializer keys each entry
        /// by its name-and-type hash, and the static constructor adds the numeric-pair keys as
        /// aliases for the same delegates, so either key written by SerializeBinVersionSafe finds a
        /// reader.
        /// </summary>
        static Dictionary<string,DReadclStatField> ReadField=new  Dictionary<string,DReadclStatField>() 
        {
        	{Utils.GetHash("ID","long"),new DReadclStatField((br, obj) => 
            { 
                obj.ID=br.ReadInt64();
            }  )},
            { Utils.GetHash("AbItems","List<clAbilityItem>"),new DReadclStatField((br,obj) => 
            { 
                int hash=0;
                int count=0;
                count=br.ReadInt32();
                // Mirrors the list encoding. Count -1 gives a null list. For each entry, -1 is a
                // null slot, -2 resolves a static ID through ClassCreator.StaticObjects (a zero or
                // unknown ID gives null), and a hash already read reuses that instance.
                if (count==-1) obj.AbItems=null;
                else
                {
                    obj.AbItems=new List<clAbilityItem>();
                    for(int i=0;i< count;i++)
                    {
                        hash=br.ReadInt32();
                        if (hash==-1) obj.AbItems.Add(null);
                        else if (hash==-2)
                        {
                            long id=br.ReadInt64();
                            if (id!=0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[id]);
                            else obj.AbItems.Add(null);
                        }
                        else if (br.ContainReadObject(hash)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(hash));
                        else
                        {
                            // An unseen hash is followed by a class-name string.
                            // ClassCreator.Create builds the instance, and the as cast stores null
                            // if the result is not a clAbilityItem.
                            clAbilityItem value=ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (value!=null) 
                            {
                                // Registering before reading the body lets references to the same
                                // hash inside that body resolve to this instance.
                                br.AddToReadObject(hash,value);
                                value.DeserializeBinVersionSafe(br);
                            }
                            obj.AbItems.Add(value);
                        }
                    }
                }
            }  )},
            { Utils.GetHash("StatType","clStatType"),new DReadclStatField((br,obj) => 
            { 
                int hash=0;
                hash=br.ReadInt32();
                // Same decoding as a list entry. An unknown static ID or a failed cast leaves
                // StatType null rather than keeping the old value.
                if (hash==-1) obj.StatType=null;
                else if (hash==-2)
                {
                    long id=br.ReadInt64();
                    if (id!=0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.StatType=(clStatType)ClassCreator.StaticObjects[id];
                    else obj.StatType=null;
                }
                else if (br.ContainReadObject(hash)) obj.StatType=(clStatType)br.GetReadObject(hash);
                else
                {
                    obj.StatType=ClassCreator.Create(br.ReadString()) as clStatType;
                    if (obj.StatType!=null) 
                    {
                        br.AddToReadObject(hash,obj.StatType);
                        obj.StatType.DeserializeBinVersionSafe(br);
                    }
                }
            }  )},
            { Utils.GetHash("Value","int"),new DReadclStatField((br, obj) => 
            { 
                obj.Value=br.ReadInt32();
            }  )},
            { Utils.GetHash("Visibility","eVisibility"),new DReadclStatField((br, obj) => 
            { 
                obj.Visibility=(eVisibility)br.ReadInt32();
            }  )},
            { Utils.GetHash("Possibility","int"),new DReadclStatField((br, obj) => 
            { 
                obj.Possibility=br.ReadInt32();
            }  )},
            { Utils.GetHash("StableDrop","bool"),new DReadclStatField((br, obj) => 
            { 
                obj.StableDrop=br.ReadBool();
            }  )},
        };
        /// <summary>
        /// Static field initializers run before this body, so the name-and-type entries already
        /// exist when each numeric-pair key is pointed at the same delegate.
        /// </summary>
        static clStat()
        {
            ReadField[Utils.GetHash(3567536618255688389,8)]=ReadField[Utils.GetHash("ID","long")];
            ReadField[Utils.GetHash(1682656075673432178,4276729068579514985)]=ReadField[Utils.GetHash("AbItems","List<clAbilityItem>")];
            ReadField[Utils.GetHash(1369700275382187690,8377300507587016620)]=ReadField[Utils.GetHash("StatType","clStatType")];
            ReadField[Utils.GetHash(1279628282877725208,1)]=ReadField[Utils.GetHash("Value","int")];
            ReadField[Utils.GetHash(4233989646213925379,4882531350087627612)]=ReadField[Utils.GetHash("Visibility","eVisibility")];
            ReadField[Utils.GetHash(8251436442366480446,1)]=ReadField[Utils.GetHash("Possibility","int")];
            ReadField[Utils.GetHash(8174950813479846518,3)]=ReadField[Utils.GetHash("StableDrop","bool")];
        }
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored and the object is left unchanged. The file must hold the
            // plain SerializeBin layout, not the compressed or version-safe one.
            if(File.Exists(fileName))
			{
					 DeserializeBin(File.ReadAllBytes(fileName));
			}
        }
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if(File.Exists(fileName))
			{
					 // Decompresses the whole file before parsing; it expects
					 // SerializeToBinFileZip output.
					 DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
        }
        public override void DeserializeBin(byte[] data) 
        {
    		using (GBufferReader br = new GBufferReader(data, 0))
		    {		
					 // Discards the leading class name without checking it, then reads the fields
					 // in SerializeBin order.
					 br.ReadString();
					 DeserializeBin(br);
    		}
        }
        public override void DeserializeBinZip(byte[] data) 
        {
            byte[] dataDecompressed=Utils.DecompressData(data);
    		using (GBufferReader br = new GBufferReader(dataDecompressed, 0))
		    {		
					 br.ReadString();
					 DeserializeBin(br);
    		}
        }

    	
        /// <summary>
        /// Reads in exactly the order SerializeBin writes and assigns every field, so all previous
        /// values are replaced. The table of objects already read lives on br, so a hash seen
        /// earlier in the same reader, even in an enclosing object, resolves to that existing
        /// instance.
        /// </summary>
        public override void DeserializeBin(GBufferReader br) 
        {
			int hash=0;
            int count=0;
     	ID=br.ReadInt64();
            count=br.ReadInt32();
            if (count==-1) AbItems=null;
            else
            {
                AbItems=new List<clAbilityItem>();
                for(int i=0;i< count;i++)
                {
                    hash=br.ReadInt32();
                    if (hash==-1) AbItems.Add(null);
                    else if (hash==-2)
                    {
                        long id=br.ReadInt64();
                        if (id!=0 && ClassCreator.StaticObjects.ContainsKey(id)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[id]);
                        else AbItems.Add(null);
                    }
                    else if (br.ContainReadObject(hash)) AbItems.Add((clAbilityItem)br.GetReadObject(hash));
                    else
                    {
                        // As in the version-safe reader, the class-name string picks the type, and
                        // a failed cast stores null in the slot.
                        clAbilityItem value=ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (value!=null) 
                        {
                            br.AddToReadObject(hash,value);
                            value.DeserializeBin(br);
                        }
                        AbItems.Add(value);
                    }
                }
            }
            // StatType uses the same marker scheme. With -1, or an unknown or zero static ID,
            // StatType becomes null.
            hash=br.ReadInt32();
            if (hash==-1) StatType=null;
            else if (hash==-2)
            {
                long id=br.ReadInt64();
                    if (id!=0 && ClassCreator.StaticObjects.ContainsKey(id)) StatType=(clStatType)ClassCreator.StaticObjects[id];
                    else StatType=null;
            }
            else if (br.ContainReadObject(hash)) StatType=(clStatType)br.GetReadObject(hash);
            else
            {
                StatType=ClassCreator.Create(br.ReadString()) as clStatType;
                if (StatType!=null) 
                {
                    br.AddToReadObject(hash,StatType);
                    StatType.DeserializeBin(br);
                }
            }
     	// The remaining scalars follow StatType directly, with Visibility read as an int and cast.
     	Value=br.ReadInt32();
     	Visibility=(eVisibility)br.ReadInt32();
     	Possibility=br.ReadInt32();
     	StableDrop=br.ReadBool();
        }
        public static clStat DeserializeObject(byte[] data) 
     	{
			using (GBufferReader br = new GBufferReader(data, 0))
		   	{
			   // Expects the leading class name written by SerializeBin() and discards it.
			   br.ReadString();
			   return DeserializeObject(br);
            }
		}
        public static clStat DeserializeObject(GBufferReader br) 
    	{
			// A fresh stat fires OnObjectCreated and is then filled from br, which must already be
			// past the class name.
			clStat obj=new clStat();
     		obj.DeserializeBin(br);
     		return obj;
        }
        /// <summary>
        /// Reads the field count and then that many field records, in whatever order they appear.
        /// Any exception stops reading, is logged through Error.AddError, and makes the result
        /// false. Fields read before the failure keep their new values, and the others keep their
        /// old ones.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            int varCnt=0;
            bool retValue=true;
            try
            {
                varCnt=br.ReadInt32();
                for(int i=0;i< varCnt;i++)
                {
                    DeserializeFieldVersionSafe(br);
                 }
            }
            catch (System.Exception e)
            {
                    retValue=false;
                    Error.AddError(e.Message);
            }
            return retValue;
        }
        void DeserializeFieldVersionSafe(GBufferReader br)
        {
	    	// The keys come in the writer's order: the numeric-pair hash first, then the
	    	// name-and-type hash. fieldSize holds the absolute end position of the payload, not a
	    	// length.
	    	string fieldHash=br.ReadString();
	    	string fieldName=br.ReadString();
	    	int fieldSize=br.ReadInt32();
            // Lookup tries the first key, which matches the aliases from the static constructor,
            // then the second key, logging a message at each miss.
            if (ReadField.ContainsKey(fieldHash)) ReadField[fieldHash](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clStat."+fieldName+" not found. Try load by hashName...");
                if (ReadField.ContainsKey(fieldName)) ReadField[fieldName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clStat."+fieldName+" not found. Goto next field.");
                    // Jumps to the stored end position. For example, a stored 52 moves the reader
                    // to byte 52, where the next field record starts.
                    br.Position=fieldSize;
                }
            }
         }
        
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if(File.Exists(fileName))
			{
					 // Decompresses the file and then discards its class name, as the byte[]
					 // overload does.
					 DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
        }
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if(File.Exists(fileName))
			{
					 DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
        }
        public override void DeserializeBinVersionSafe(byte[] data) 
        {
    		using (GBufferReader br = new GBufferReader(data, 0))
		    {		
					 br.ReadString();
					 // The bool result of the reader is dropped, so callers of this overload
					 // cannot tell whether reading failed.
					 DeserializeBinVersionSafe(br);
    		}
        }
        public override void DeserializeBinVersionSafeZip(byte[] data) 
        {
            byte[] dataDecompressed=Utils.DecompressData(data);
    		using (GBufferReader br = new GBufferReader(dataDecompressed, 0))
		    {		
					 br.ReadString();
					 DeserializeBinVersionSafe(br);
    		}
        }
        public static clStat DeserializeObjectVersionSafe(byte[] data) 
    	{
			using (GBufferReader br = new GBufferReader(data, 0))
		    {
			   br.ReadString();
			   return  DeserializeObjectVersionSafe(br);
            }
		}
        /// <summary>
        /// Returns the new object even when reading failed; the failure is recorded only through
        /// Error.AddError.
        /// </summary>
        public static clStat DeserializeObjectVersionSafe(GBufferReader br) 
    	    {
			clStat obj=new clStat();
            obj.DeserializeBinVersionSafe(br);
     		return obj;
     		}

        /// <summary>
        /// Adds to pc the number of progress steps that Save will emit, mirroring its branches: one
        /// for the opening item and one for the closing item, one per non-default scalar, and two
        /// plus one per slot plus one for a non-null list. Shared and static references count one
        /// step each, and new children recurse. If IncMax adds one step, a stat with ID 3, no list,
        /// a static StatType and Value 5 adds 1+1+1+1+1 = 5.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
        if (ID!=0) pc.IncMax();
        if (AbItems!=null)
        {
            pc.IncMax();
            pc.IncMax();
            for(int i=0;i< AbItems.Count;i++)
            {
                if(AbItems[i]!=null)
                {
                    if (AbItems[i].clAbilityItem_ObjectID!=0)
                    {
                        pc.IncMax();
                    }
                    else
                    {
                        // pc.ObjSet tracks children already counted, matching Save's own fs.ObjSet
                        // check, so a repeated child counts as a one-step reference instead of a
                        // second full body.
                        if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(AbItems[i].GetHashCode());
                            AbItems[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax();
                    }
                }
                else pc.IncMax();
            }
            pc.IncMax();
        }
        if (StatType!=null)
        {
            if (StatType.clStatType_ObjectID!=0)
            {
                pc.IncMax();
            }
            else
            {
                if (!pc.ObjSet.Contains(StatType.GetHashCode()))
                {
                    pc.ObjSet.Add(StatType.GetHashCode());
                    StatType.CalcMaxSize(pc);
                }
                else pc.IncMax();
            }
        }
        if (Value!=0) pc.IncMax();
        if ((int)Visibility!=0) pc.IncMax();
        if (Possibility!=0) pc.IncMax();
        if (StableDrop) pc.IncMax();

          	pc.MaxValue++;

        }
                public override void  Save(string fileName, ProgressCalc prg = null)
        {
            // The counter is sized before writing, so the progress maximum is known up front. The
            // whole text is built in memory and then written to the file in one call.
            if (prg != null) CalcMaxSize(prg);
            byte[] data;
            using (FileStringSaver sw = new  FileStringSaver(prg))
            {
                // The object's hash code, cast to uint, becomes its hash tag; repeated children
                // are referenced later by the same kind of value.
                Save(sw, "clStat", "76022724B7055C4E", ((uint)GetHashCode()).ToString());
                data = sw.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName,data);
        }
        public override void  SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            // Unlike Save, the saver is given the file name and writes the file itself.
            using (FileStringSaver sw = new  FileStringSaver(fileName, prg))
            {
                Save(sw,"clStat","76022724B7055C4E",((uint)GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// Emits an 'O' opening item, one 'P' item per non-default field, nested blocks for the
        /// list and for new children, and a closing 'E' carrying objName and objID. Fields equal to
        /// zero, false or null are omitted, so Load leaves those fields as they were; load into a
        /// fresh object to get defaults.
        /// </summary>
        public override void  Save(FileStringSaver fs,string objName,string objID,string objHash,string key="")
        {
            // An empty objID, as passed for list entries, gives an opening item without class or
            // field IDs.
            if (objID!="")
            {
                fs.Write(new FSItem('O') {Name=objName,FieldType="Class",ClassID="76022724B7055C4E",FieldID=objID, KeyValue=key,Hash=objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash=objHash });
            }
        if (ID!=0) fs.Write(new FSItem('P') { Name="ID",FieldType="Long",FieldID="31826FA7165422C5",Value=ID.ToString()});
        if (AbItems!=null)
        {
            // Opens the list block and writes its Count. Then each slot gets a StaticID entry for
            // a static item, a full nested object the first time its hash code enters fs.ObjSet, a
            // hash-only entry afterwards, or the text null for an empty slot.
            fs.Write(new FSItem('O') {Name="AbItems",FieldID="1759FEC925AAF072",ListType="List",FieldType="Class",ClassID="3B59FE6DC544EA69",Hash=((uint)AbItems.GetHashCode()).ToString()});
            fs.Write(new FSItem('P') { Name="Count",FieldType="Int",Value=AbItems.Count.ToString()});
            for(int i=0;i< AbItems.Count;i++)
            {
                if (AbItems[i]!=null)
                {
                    if (AbItems[i].clAbilityItem_ObjectID!=0)
                    {
                         fs.Write(new FSItem('P') { Name="AbItems["+i+"]",StaticID=AbItems[i].clAbilityItem_ObjectID.ToString()});
                    }
                    else
                    {
                        if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(AbItems[i].GetHashCode());
                            AbItems[i].Save(fs,"AbItems["+i+"]","",((uint)AbItems[i].GetHashCode()).ToString());
                        }
                        else
                        {                            fs.Write(new FSItem('P') { Name="AbItems["+i+"]",Hash=((uint)AbItems[i].GetHashCode()).ToString()});
                        }
                    }
                }
                else { fs.Write(new FSItem('P') { Name="AbItems["+i+"]",Value="null"});}
            }
            fs.Write(new FSItem('E') {Name="AbItems",FieldID="1759FEC925AAF072"});
        }
        if (StatType!=null)
        {
            if (StatType.clStatType_ObjectID!=0)
            {
                fs.Write(new FSItem('P') { Name="StatType",ClassID="7442266D436C77AC",FieldType="Class",FieldID="13022724BAE8F6AA",StaticID=StatType.clStatType_ObjectID.ToString()});
            }
            else
            {
                // A new StatType is saved in full under this field ID, and later occurrences in
                // the same saver write only its hash plus the class and field IDs.
                if (!fs.ObjSet.Contains(StatType.GetHashCode()))
                {
                    fs.ObjSet.Add(StatType.GetHashCode());
                    StatType.Save(fs,"StatType","13022724BAE8F6AA",((uint)StatType.GetHashCode()).ToString());
                }
                else
                {                    fs.Write(new FSItem('P') { Name="StatType",Hash=((uint)StatType.GetHashCode()).ToString(),ClassID="7442266D436C77AC",FieldType="Class",FieldID="13022724BAE8F6AA"});
                }
            }
        }
        if (Value!=0) fs.Write(new FSItem('P') { Name="Value",FieldType="Int",FieldID="11C22724BD784A18",Value=Value.ToString()});
        // Stored by enum name, and only when its underlying value is non-zero.
        if ((int)Visibility!=0) fs.Write(new FSItem('P') { Name="Visibility",FieldID="3AC227268D434A03",FieldType="Enum",ClassID="43C23C64E6AE735C",Value=Visibility.ToString()});
        if (Possibility!=0) fs.Write(new FSItem('P') { Name="Possibility",FieldType="Int",FieldID="7282FDB9F1F7903E",Value=Possibility.ToString()});
        if (StableDrop) fs.Write(new FSItem('P') { Name="StableDrop",FieldType="Bool",FieldID="71734273BDC1C276",Value=StableDrop.ToString()});

        fs.Write(new FSItem('E') {Name=objName,FieldID=objID});
        }
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            // A missing file leaves the object unchanged, and so does a file without the fields,
            // since Load never resets them.
            if (File.Exists(fileName))
            {
                byte[] data = System.IO.File.ReadAllBytes(fileName);
                using (FileStringLoader sr = new FileStringLoader(data, prg))
                {
                    Load(sr);
                }
            }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(fileName, prg))
                {
                    Load(sr);
                }
            }
        }
        public override void Load(FileStringLoader sr)
        {
            // Reads items until this object's 'E' item or the end of file, and dispatches on
            // FieldID; items with unknown field IDs are passed over one at a time. Each case
            // checks the stored FieldType, plus the ClassID for classes and enums. On a mismatch
            // it reads forward to the 'E' item carrying the same FieldID, discarding everything in
            // between.
            while(!sr.EndFile)
            {
                FSItem fsItem=sr.Read();
                // Consuming the closing item here leaves sr just past this object, which is what a
                // parent's Load expects after calling a child's Load.
                if (fsItem.Mode=='E') return;
                switch(fsItem.FieldID)
                {
                    case "31826FA7165422C5":
                    {
                        {
                            FSItem fsil=fsItem;
                            if (fsItem.FieldType=="Long")
                            {
                                if (fsil.Mode=='E' && fsil.FieldID=="31826FA7165422C5") break;
                                ID = fsil.AsLong();
                            }
                            else
                            {
                                if (fsil.Mode!='E' || (fsil.Mode=='E' && fsil.FieldID!="31826FA7165422C5"))
                                {
                                    do
                                    {
                                        fsil=sr.Read();
                                    }
                                    while ((fsil.Mode!='E' || fsil.FieldID!="31826FA7165422C5") && !sr.EndFile);
                                }
                            }
                        }
                        break;
                    }
                    case "1759FEC925AAF072":
                    {
                        {
                            FSItem fsil=fsItem;
                            // Only a list item with the expected list type, field type and class
                            // ID is read; otherwise the skip at the end of this case runs.
                            if (fsItem.ListType=="List" && fsItem.FieldType=="Class" && fsItem.ClassID=="3B59FE6DC544EA69")
                            {
                                fsil=sr.Read();
                                Int32 count;
                                Int32.TryParse(fsil.Value,out count);
                                // Preallocates count null slots; a Count that does not parse gives
                                // 0. Slots that are never filled stay null, and so do the null
                                // text entries, which are 'P' items with no StaticID or Hash.
                                this.AbItems = new List<LogicEngine.clAbilityItem>(new clAbilityItem[count]);
                                for(int i=0;i<count;i++)
                                {
                                    fsil=sr.Read();
                                    // An early closing item for the list stops filling; the
                                    // remaining slots stay null.
                                    if (fsil.Mode=='E' && fsil.FieldID=="1759FEC925AAF072") break;
                                    {
                                        long staticID=0;
                                        uint objHash=0;
                                        clAbilityItem objClassType=null;
										// Resolution order is a registered static ID, then a hash
										// already loaded by this reader, then a new object, built
										// only for a nested 'O' item and not for a 'P' reference.
										if (!string.IsNullOrEmpty(fsil.StaticID) && fsil.StaticID!="0") long.TryParse(fsil.StaticID,out staticID);
										if (staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID)) objClassType=(clAbilityItem)ClassCreator.StaticObjects[staticID];
										else
										{
											if (!string.IsNullOrEmpty(fsil.Hash) && fsil.Hash!="0") UInt32.TryParse(fsil.Hash,out objHash);
											if (objHash!=0 && sr.Exists(objHash)) objClassType=(clAbilityItem)sr.Objects[objHash];
											else 
											{
												if (fsil.Mode!='P')
												{
													objClassType = new clAbilityItem();
													// Registering before Load lets a later hash-only
													// reference, including one inside this item's own
													// block, resolve to the same instance.
													if (objHash!=0) sr.Objects[objHash] = objClassType;
													objClassType.Load(sr);
												}
											}
										}
                                        this.AbItems[i] = objClassType;
                                    }
                                }
                            }
                            // Unless the last item read is already the list's own closing item,
                            // reading continues to it, so the next loop pass starts at the
                            // following field. For an empty list, the last item read is Count, so
                            // this consumes the closing item.
                            if (fsil.Mode!='E' || (fsil.Mode=='E' && fsil.FieldID!="1759FEC925AAF072"))
                            {
                                do
                                {
                                    fsil=sr.Read();
                                }
                                while ((fsil.Mode!='E' || fsil.FieldID!="1759FEC925AAF072") && !sr.EndFile);
                            }
                        }
                        break;
                    }
                    case "13022724BAE8F6AA":
                    {
                        {
                            FSItem fsil=fsItem;
                            if (fsItem.FieldType=="Class" && fsItem.ClassID=="7442266D436C77AC")
                            {
                                if (fsil.Mode=='E' && fsil.FieldID=="13022724BAE8F6AA") break;
                                {
                                    long staticID=0;
                                    uint objHash=0;
                                    clStatType objClassType=null;
									if (!string.IsNullOrEmpty(fsil.StaticID) && fsil.StaticID!="0") long.TryParse(fsil.StaticID,out staticID);
									if (staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID)) objClassType=(clStatType)ClassCreator.StaticObjects[staticID];
									else
									{
										if (!string.IsNullOrEmpty(fsil.Hash) && fsil.Hash!="0") UInt32.TryParse(fsil.Hash,out objHash);
										if (objHash!=0 && sr.Exists(objHash)) objClassType=(clStatType)sr.Objects[objHash];
										else 
										{
											// A 'P' reference whose static ID and hash both fail
											// to resolve leaves StatType null rather than keeping
											// the previous value.
											if (fsil.Mode!='P')
											{
												objClassType = new clStatType();
												if (objHash!=0) sr.Objects[objHash] = objClassType;
												objClassType.Load(sr);
											}
										}
									}

                                    this.StatType = objClassType;
                                }
                            }
                            else
                            {
                                if (fsil.Mode!='E' || (fsil.Mode=='E' && fsil.FieldID!="13022724BAE8F6AA"))
                                {
                                    do
                                    {
                                        fsil=sr.Read();
                                    }
                                    while ((fsil.Mode!='E' || fsil.FieldID!="13022724BAE8F6AA") && !sr.EndFile);
                                }
                            }
                        }
                        break;
                    }
                    case "11C22724BD784A18":
                    {
                        {
                            FSItem fsil=fsItem;
                            if (fsItem.FieldType=="Int")
                            {
                                if (fsil.Mode=='E' && fsil.FieldID=="11C22724BD784A18") break;
                                Value = fsil.AsInt();
                            }
                            else
                            {
                                if (fsil.Mode!='E' || (fsil.Mode=='E' && fsil.FieldID!="11C22724BD784A18"))
                                {
                                    do
                                    {
                                        fsil=sr.Read();
                                    }
                                    while ((fsil.Mode!='E' || fsil.FieldID!="11C22724BD784A18") && !sr.EndFile);
                                }
                            }
                        }
                        break;
                    }
                    case "3AC227268D434A03":
                    {
                        {
                            FSItem fsil=fsItem;
                            if (fsItem.FieldType=="Enum" && fsItem.ClassID=="43C23C64E6AE735C")
                            {
                                if (fsil.Mode=='E' && fsil.FieldID=="3AC227268D434A03") break;
                                {
                                    eVisibility resEnum;
                                    // An empty value gives Hidden. A value that Enum.TryParse
                                    // rejects gives the enum's default value, because TryParse
                                    // sets its out argument to default on failure.
                                    resEnum=eVisibility.Hidden;
									if (!string.IsNullOrEmpty(fsil.Value)) Enum.TryParse<eVisibility>(fsil.Value,out resEnum);
                                    this.Visibility = resEnum;
                                }
                            }
                            else
                            {
                                if (fsil.Mode!='E' || (fsil.Mode=='E' && fsil.FieldID!="3AC227268D434A03"))
                                {
                                    do
                                    {
                                        fsil=sr.Read();
                                    }
                                    while ((fsil.Mode!='E' || fsil.FieldID!="3AC227268D434A03") && !sr.EndFile);
                                }
                            }
                        }
                        break;
                    }
                    case "7282FDB9F1F7903E":
                    {
                        {
                            FSItem fsil=fsItem;
                            if (fsItem.FieldType=="Int")
                            {
                                if (fsil.Mode=='E' && fsil.FieldID=="7282FDB9F1F7903E") break;
                                Possibility = fsil.AsInt();
                            }
                            else
                            {
                                if (fsil.Mode!='E' || (fsil.Mode=='E' && fsil.FieldID!="7282FDB9F1F7903E"))
                                {
                                    do
                                    {
                                        fsil=sr.Read();
                                    }
                                    while ((fsil.Mode!='E' || fsil.FieldID!="7282FDB9F1F7903E") && !sr.EndFile);
                                }
                            }
                        }
                        break;
                    }
                    case "71734273BDC1C276":
                    {
                        {
                            FSItem fsil=fsItem;
                            if (fsItem.FieldType=="Bool")
                            {
                                if (fsil.Mode=='E' && fsil.FieldID=="71734273BDC1C276") break;
                                StableDrop = fsil.AsBool();
                            }
                            else
                            {
                                if (fsil.Mode!='E' || (fsil.Mode=='E' && fsil.FieldID!="71734273BDC1C276"))
                                {
                                    do
                                    {
                                        fsil=sr.Read();
                                    }
                                    while ((fsil.Mode!='E' || fsil.FieldID!="71734273BDC1C276") && !sr.EndFile);
                                }
                            }
                        }
                        break;
                    }

	    	}
		}
        }
        public override void  LoadMod(string data)
        {

        // Only a root object named clStat with at least one field is merged. The root is freed in
        // every case, including when LoadMod throws.
        using (GStringReader sr=new GStringReader(data))
        {
            if (sr.RootObject!=null)
            {
                ReadItem ro=sr.RootObject.ReadObject("clStat");

                try
                {
                    if (ro!=null && ro.Fields!=null && ro.Fields.Count>0)
                    {
                        LoadMod(ro);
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
        /// Applies a partial change set: only keys present in sr change anything, and every other
        /// field keeps its current value.
        /// </summary>
        public override void  LoadMod(ReadItem sr)
        {
        if (sr ==null) return;
        long objID=0;

        ReadItem ri=null;

        ReadItem ripos=null;

        string strUn="";

        if (sr.Exists("ID"))
        {
    ID=sr.ReadInt64("ID");
        }

        // Each entry under AbItems is matched to an existing item by its non-zero StaticObjectID
        // and merged into that item through LoadMod.
        ripos=sr.ReadObject("AbItems");
        if (ripos!=null)
        {
            foreach(KeyValuePair<string,ReadItem> fld in ripos.Fields)
            {
                long propObjID=0;
                if (fld.Value.Exists("StaticObjectID")) propObjID=fld.Value.ReadInt64("StaticObjectID");
                if (propObjID!=0)
                {
                    clAbilityItem obj=null;
                    // AbItems must be non-null here. Only entries with a non-zero StaticObjectID
                    // are merged.
                    foreach(clAbilityItem item in AbItems)
                    {
                        if (item!=null && item.Static_ObjectID==propObjID)
                        {
                            obj=item;
                            break;
                        }
                    }
                    if (obj!=null)
                    {
                        obj.LoadMod(fld.Value);
                    }
                    else
                    {
                        // An ID with no match is added as a new item only when sr itself reports
                        // an AbItems key. The new item is then registered in both static-object
                        // tables under that ID, replacing any earlier entry.
                        if (sr.Exists("AbItems"))
                        {
                            obj=new clAbilityItem();
                            obj.LoadMod(fld.Value);
                            AbItems.Add(obj);
                            if (fld.Value.Exists("StaticObjectID"))
                            {
                                obj.clAbilityItem_ObjectID=fld.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID]=obj;
                                ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID]=obj;
                            }
                        }
                    }
                }
            }
        }
        if (sr.Exists("StatType"))
        {
        ri=sr.ReadObject("StatType");
        if (ri!=null)
        {

            // ValueID repoints StatType at an object from ClassCreator.AllStaticObjects; a zero or
            // unknown ID leaves StatType unchanged.
            if (ri.Exists("ValueID"))
            {
                objID=ri.ReadInt64("ValueID");
                if (objID!=0 && ClassCreator.AllStaticObjects.ContainsKey(objID)) StatType=(clStatType)ClassCreator.AllStaticObjects[objID];
                
            }
            else
            {
                            // Without a ValueID, the StatType record is passed to the existing
                            // StatType, which must be non-null.
                            StatType.LoadMod(ri);
            }
        }
        }
        if (sr.Exists("Value"))
        {
    Value=sr.ReadInt32("Value");
        }
        if (sr.Exists("Visibility"))
        {
     	// Same parsing as Load: empty text gives Hidden, and text that TryParse rejects gives the
     	// enum's default value.
     	eVisibility _Visibility=eVisibility.Hidden;
		strUn=sr.ReadString("Visibility");
		if (!string.IsNullOrEmpty(strUn)) Enum.TryParse<eVisibility>(strUn,out _Visibility);
		Visibility=_Visibility;
        }
        if (sr.Exists("Possibility"))
        {
    Possibility=sr.ReadInt32("Possibility");
        }
        if (sr.Exists("StableDrop"))
        {
    StableDrop=sr.ReadBoolean("StableDrop");
        }

        }
        public override void  InitMod(string data)
        {

        // Same root handling as LoadMod(string), but it calls the narrower InitMod.
        using (GStringReader sr=new GStringReader(data))
        {
            if (sr.RootObject!=null)
            {
                ReadItem ro=sr.RootObject.ReadObject("clStat");

                try
                {
                    if (ro!=null && ro.Fields!=null && ro.Fields.Count>0)
                    {
                        InitMod(ro);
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
        /// A narrower pass than LoadMod. It forwards changes to AbItems entries already present
        /// with a matching non-zero static ID and repoints StatType by ValueID. It adds no items,
        /// leaves ID and the scalar fields alone, and ignores a StatType record without ValueID.
        /// AbItems must be non-null whenever sr has an AbItems object.
        /// </summary>
        public override void  InitMod(ReadItem sr)
        {
        if (sr ==null) return;
        long objID=0;

        ReadItem ri=null;

        ReadItem ripos=null;

        ripos=sr.ReadObject("AbItems");
        if (ripos!=null)
        {
            foreach(KeyValuePair<string,ReadItem> fld in ripos.Fields)
            {
                long propObjID=0;
                if (fld.Value.Exists("StaticObjectID")) propObjID=fld.Value.ReadInt64("StaticObjectID");
                if (propObjID!=0)
                {
                    clAbilityItem obj=null;
                    foreach(clAbilityItem item in AbItems)
                    {
                        if (item!=null && item.Static_ObjectID==propObjID)
                        {
                            obj=item;
                            break;
                        }
                    }
                    if (obj!=null)
                    {
                        
                            obj.InitMod(fld.Value);
                    }
                }
            }
        }
        if (sr.Exists("StatType"))
        {
        ri=sr.ReadObject("StatType");
        if (ri!=null)
        {

            if (ri.Exists("ValueID"))
            {
                objID=ri.ReadInt64("ValueID");
                if (objID!=0 && ClassCreator.AllStaticObjects.ContainsKey(objID)) StatType=(clStatType)ClassCreator.AllStaticObjects[objID];
                
            }
        }
        }

        }
        public override string Serialize(string tag_name)
        {
            // An empty tag_name falls back to "clStat", the tag the static Deserialize also uses
            // by default.
            if (tag_name=="") tag_name="clStat";
            using (GStringWriter writer=new GStringWriter())
            {
                Serialize(writer,tag_name);
                return writer.ToString();
            }
         }
        /// <summary>
        /// Writes a ClassID field, which Deserialize compares before reading, then ID, the list,
        /// StatType and the scalars. Value, Possibility and StableDrop are always written;
        /// Visibility only when non-zero.
        /// </summary>
        public override void Serialize(GStringWriter sw,string tag_name)
        {
            if (tag_name=="") tag_name="clStat";
            if (sw==null) sw=new GStringWriter();
            sw.WriteObject(tag_name);
        	sw.WriteField("ClassID",8503402085071805518);
            sw.WriteField("ID",ID);
        if (AbItems!=null)
        {
            sw.WriteObject("AbItems");
            sw.WriteField("Count",AbItems.Count);
            for(int i=0;i< AbItems.Count;i++)
            {
                // Null slots write nothing at all, so Deserialize finds no key for them and leaves
                // those slots null.
                if (AbItems[i]!=null)
                {
                    if (AbItems[i].clAbilityItem_ObjectID!=0)
                    {
                         sw.WriteField("AbItems["+i+"].ObjectID",AbItems[i].clAbilityItem_ObjectID);
                    }
                    else
                    {
                        // The hash field is written for every occurrence, but the body follows
                        // only while the hash code is not yet in sw.ObjSet.
                        sw.WriteField("AbItems["+i+"].Hash",AbItems[i].GetHashCode());
                        if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
                        {
                            AbItems[i].Serialize(sw,"AbItems["+i+"]");
                            sw.ObjSet.Add(AbItems[i].GetHashCode());
                        }
                    }
                }
            }
            sw.WriteEndObject("AbItems");
        }
        if (StatType!=null)
        {
            if (StatType.clStatType_ObjectID!=0)
            {
                 sw.WriteField("StatType.ObjectID",StatType.clStatType_ObjectID);
            }
            else
            {
                // StatType follows the same rule: always the hash field, and the body only on the
                // first occurrence in this writer.
                sw.WriteField("StatType.Hash",StatType.GetHashCode());
                if (!sw.ObjSet.Contains(StatType.GetHashCode()))
                {
                    StatType.Serialize(sw,"StatType");
                    sw.ObjSet.Add(StatType.GetHashCode());
                }
            }
        }
        sw.WriteField("Value",Value);
        if ((int)Visibility!=0) sw.WriteField("Visibility",Visibility.ToString());
        sw.WriteField("Possibility",Possibility);
        sw.WriteField("StableDrop",StableDrop,false);

        sw.WriteEndObject(tag_name);
        }
        public static clStat Deserialize(string data,string tag_name,bool isStatic=false)
        {
            // Returns null when the text has no root or the tag is missing or has no fields. A tag
            // whose ClassID differs still yields a new clStat, left with default values.
            if (tag_name=="") tag_name="clStat";
            using (GStringReader reader=new GStringReader(data))
            {
            if (reader.RootObject!=null)
            {
                ReadItem ext=reader.RootObject.ReadObject(tag_name);
                try
                {
                    if (ext!=null && ext.Fields!=null && ext.Fields.Count>0)
                    {
                        clStat objType=new clStat();
        				long objClassID=ext.ReadInt64("ClassID");
						if (objClassID==8503402085071805518) objType.Deserialize(ext,isStatic);
                        return objType;
                    }
                 }
                catch (Exception ex)
                {
                     throw ex;
                }
                finally
                {
                    // The root is freed whether reading succeeds or throws.
                    reader.RootObject.Free();
                }
            }
            }
            return null;
        }
        public override void Deserialize(ReadItem sr,bool isStatic=false)
        {
        // AbItems and StatType are reset before any check on sr, so even a null sr leaves the list
        // empty and StatType null.
        AbItems = new List<clAbilityItem>();
        StatType=null;
        if (sr !=null)
        {
        int hashID=0;
        long objID=0;
        ReadItem li=null;
        string strUn="";

        // With isStatic, the stat takes its static ID and registers in
        // ClassCreator.AllStaticObjects only if that ID is not already present, so the first
        // object registered under an ID stays.
        if (sr.Exists("StaticObjectID") & isStatic)
        {
        	clStat_ObjectID=sr.ReadInt64("StaticObjectID");
            if (clStat_ObjectID!=0 && !ClassCreator.AllStaticObjects.ContainsKey(clStat_ObjectID)) ClassCreator.AllStaticObjects[clStat_ObjectID]=this;
        }
        this.ID=sr.ReadInt64("ID");
        li=sr.ReadObject("AbItems");
         if (li!=null)
        {
            int count=li.ReadInt32("Count");
            // Preallocates count null slots, which the loop below fills by index.
            this.AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
            for(int i1=0;i1<count;i1++)
            {
                // An ObjectID key resolves through ClassCreator.StaticObjects, and an unknown ID
                // leaves the slot null. Otherwise a hash seen earlier in this StringReader reuses
                // that instance, and a new hash gets a new item read from the nested tag.
                if (li.Exists("AbItems["+i1+"].ObjectID"))
                {
                    objID=li.ReadInt64("AbItems["+i1+"].ObjectID");
                    if (objID!=0 && ClassCreator.StaticObjects.ContainsKey(objID)) AbItems[i1]=(clAbilityItem)ClassCreator.StaticObjects[objID];
                }
                else if (li.Exists("AbItems["+i1+"]") || li.Exists("AbItems["+i1+"].Hash"))
                {
                    hashID=li.ReadInt32("AbItems["+i1+"].Hash");
                    if (hashID!=0 && li.StringReader.Exists(hashID))
                    {
                        AbItems[i1]=(clAbilityItem)li.StringReader.Objects[hashID];
                    }
                    else
                    {
                        this.AbItems[i1] = new clAbilityItem();
                        ReadItem ritem=li.ReadObject("AbItems["+i1+"]");
                        AbItems[i1].Deserialize(ritem,isStatic);
                        // The hash is registered only after the item has been deserialized.
                        if (hashID!=0) li.StringReader.Objects[hashID]=AbItems[i1];
                    }
                }
                
            }
        }
        // Same resolution as list entries: a static ObjectID, then a known hash, then a new
        // clStatType read from the nested StatType tag.
        if (sr.Exists("StatType.ObjectID"))
        {
            objID=sr.ReadInt64("StatType.ObjectID");
            if (objID!=0 && ClassCreator.StaticObjects.ContainsKey(objID)) StatType=(clStatType)ClassCreator.StaticObjects[objID];

        }
                else if (sr.Exists("StatType") || sr.Exists("StatType.Hash"))
        {
        	hashID=sr.ReadInt32("StatType.Hash");
        	if (hashID!=0 && sr.StringReader.Exists(hashID))
        	{
        		StatType=(clStatType)sr.StringReader.Objects[hashID];
        	}
        	else
        	{
            this.StatType = new clStatType();
			ReadItem ritem=sr.ReadObject("StatType");
    		StatType.Deserialize(ritem,isStatic);
            if (hashID!=0) sr.StringReader.Objects[hashID]=StatType;
            }
        }
        // Value, Possibility and StableDrop are read unconditionally, matching Serialize, which
        // always writes them.
        this.Value=sr.ReadInt32("Value");
    	// An absent or empty Visibility text gives Hidden, and text that TryParse rejects gives
    	// the enum's default value.
    	eVisibility _Visibility=eVisibility.Hidden;
		strUn=sr.ReadString("Visibility");
		if (!string.IsNullOrEmpty(strUn)) Enum.TryParse<eVisibility>(strUn,out _Visibility);
        this.Visibility=_Visibility;
        this.Possibility=sr.ReadInt32("Possibility");
        this.StableDrop=sr.ReadBoolean("StableDrop");

        }
    }

        
    }
}
