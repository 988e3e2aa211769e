/*
 * Records which clOption a clCharacter will choose, with a priority, chance, weight and two lists
 * of clPerkType. It moves that object graph through several persistence forms: a compact binary
 * stream, a tagged binary stream that tolerates changed fields, an FSItem stream (Save/Load), a
 * text form (Serialize/Deserialize) and mod data (LoadMod/InitMod). Writers emit a referenced
 * object by its static object ID when that ID is nonzero. Otherwise they emit its hash code, and
 * write the full object only when the writer has not yet recorded that hash. Readers resolve
 * static IDs through ClassCreator's registries and hashes through a per-read table, so a shared
 * object comes back as one instance. Each reader consumes fields in exactly the order its matching
 * writer produced them, so the two sides of a format have to change together.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{	
	/// <summary>
	/// Plain data holder whose persistence code is spelled out field by field; adding a field means
	/// touching every writer, every reader, CalcMaxSize, the copy constructor and the ReadField
	/// table.
	/// </summary>
	public class clChosenOption : ISerializeBin
	{
		public string EditorObjectName { get; set; }
		/// <summary>
		/// Static hook invoked by the parameterless constructor with the new instance. The copy
		/// constructor does not call it, so objects made by Clone or by copying are never reported.
		/// DeserializeObject and Deserialize do create through the parameterless constructor and
		/// are reported.
		/// </summary>
		public static Action<clChosenOption> OnObjectCreated;
		
		/// <summary>
		/// Read-only view of clChosenOption_ObjectID. Deserialize sets that field from
		/// StaticObjectID when isStatic is true, and registers the instance in
		/// ClassCreator.AllStaticObjects under it.
		/// </summary>
		public long Static_ObjectID
		{
			get { return clChosenOption_ObjectID; }
		}
		public long clChosenOption_ObjectID;
		public clChosenOption PrototypeObject = null;
        public clCharacter Character = null;
        public clOption Option = null;
        public int BonusPriority = 0;
        /// <summary>
        /// New instances start at 100. Clear sets it to 0. Save and CalcMaxSize skip it only when
        /// it is 0, so a freshly built object still writes a Chance item.
        /// </summary>
        public int Chance = 100;
        public int Weight = 0;
        public List<clPerkType> PositivePerks = new List<clPerkType>();
        public List<clPerkType> NegativePerks = new List<clPerkType>();

        /// <summary>
        /// Returns BonusPriority alone; Chance and Weight play no part in this value.
        /// </summary>
        public int GetDecisionPossibility()
        {
            return BonusPriority;
        }

        /// <summary>
        /// String concatenation turns a null Character or Option into empty text, so this never
        /// throws on missing references. The number shown is Weight.
        /// </summary>
        public override string ToString()
        {
            return this.Character + " will choose " + Option + " with " + Weight + " possibility";
        }

		private int hashID;
		public override int GetHashCode() { return HashID; }
		/// <summary>
		/// Serves as the object's hash code and as its reference key in every writer below, so two
		/// instances with equal fields still get different keys. The parameterless constructor
		/// fills it. The copy constructor leaves it at 0, so the first read here draws a value from
		/// ClassCreator.NewHash and stores it with Interlocked.Exchange.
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
		
        /// <summary>
        /// Gives each instance its own hash key up front, before any serializer can ask for it,
        /// then announces the instance through OnObjectCreated if a handler is set.
        /// </summary>
        public clChosenOption()
        {
        	hashID = ClassCreator.NewHash;
        	if (OnObjectCreated != null) OnObjectCreated(this);
        }

        /// <summary>
        /// Both list hooks have empty bodies here and add nothing to the list passed in.
        /// </summary>
        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
		}
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
		}

        ~clChosenOption()
		{
		}
		
        /// <summary>
        /// Shallow copy: Character, Option and both perk lists end up as the very same instances as
        /// in obj, so adding a perk through one object shows up in the other. The hash key and
        /// static ID are not copied. A null obj leaves this object untouched.
        /// </summary>
        public void CopyFrom(clChosenOption obj)
        {
            if (obj == null) return;
            this.Character = obj.Character;
            this.Option = obj.Option;
            this.BonusPriority = obj.BonusPriority;
            this.Chance = obj.Chance;
            this.Weight = obj.Weight;
            this.PositivePerks = obj.PositivePerks;
            this.NegativePerks = obj.NegativePerks;
        }

        /// <summary>
        /// Deep copy with sharing of registered objects. A referenced object whose Static_ObjectID
        /// is a key in ClassCreator.StaticObjects is reused as is; any other is copied through its
        /// own copy constructor. Example: PositivePerks [registeredPerk, null, localPerk] becomes
        /// [registeredPerk, null, new clPerkType(localPerk)]. A null obj returns at once, leaving
        /// the field defaults (Chance 100, empty lists).
        /// </summary>
        public clChosenOption(clChosenOption obj)
        {
            if (obj == null) return;
            this.Character = obj.Character != null ? (ClassCreator.StaticObjects.ContainsKey(obj.Character.Static_ObjectID) ? obj.Character : new clCharacter(obj.Character)) : null;
            this.Option = obj.Option != null ? (ClassCreator.StaticObjects.ContainsKey(obj.Option.Static_ObjectID) ? obj.Option : new clOption(obj.Option)) : null;
            this.BonusPriority = obj.BonusPriority;
            this.Chance = obj.Chance;
            this.Weight = obj.Weight;
            // A null list in the source stays null here rather than becoming empty, so the
            // null-versus-empty distinction that the serializers encode survives the copy.
            if (obj.PositivePerks != null)
            {
                this.PositivePerks = new List<clPerkType>();
                for (int jj = 0; jj < obj.PositivePerks.Count; jj++)
                {
                    if (obj.PositivePerks[jj] != null)
                    {
                        this.PositivePerks.Add(ClassCreator.StaticObjects.ContainsKey(obj.PositivePerks[jj].Static_ObjectID) ? obj.PositivePerks[jj] : new clPerkType(obj.PositivePerks[jj]));
                    }
                    else
                    {
                        // Null slots are copied as null so element indices line up with the
                        // source.
                        this.PositivePerks.Add(null);
                    }
                }
            }
            else
            {
                this.PositivePerks = null;
            }
            if (obj.NegativePerks != null)
            {
                this.NegativePerks = new List<clPerkType>();
                for (int jj = 0; jj < obj.NegativePerks.Count; jj++)
                {
                    if (obj.NegativePerks[jj] != null)
                    {
                        this.NegativePerks.Add(ClassCreator.StaticObjects.ContainsKey(obj.NegativePerks[jj].Static_ObjectID) ? obj.NegativePerks[jj] : new clPerkType(obj.NegativePerks[jj]));
                    }
                    else
                    {
                        this.NegativePerks.Add(null);
                    }
                }
            }
            else
            {
                this.NegativePerks = null;
            }
        }
		
        /// <summary>
        /// Calls Clear on the referenced Character and Option themselves rather than dropping the
        /// references, so every other holder of those objects sees them cleared too. The lists are
        /// emptied in place, not replaced.
        /// </summary>
        public void Clear()
        {
		this.Character.Clear();
            this.Option.Clear();
            this.BonusPriority = 0;
            this.Chance = 0;
            this.Weight = 0;
            if (PositivePerks != null)
            {
                PositivePerks.Clear();
            }
            if (NegativePerks != null)
            {
                NegativePerks.Clear();
            }
        }

        /// <summary>
        /// Same as the copy constructor: registered objects are shared, everything else is
        /// duplicated.
        /// </summary>
        public clChosenOption Clone()
        {
            return new clChosenOption(this);
        }

        /// <summary>
        /// The file and Zip wrappers all funnel into SerializeBin(GBufferWriter). The Zip forms
        /// pass the finished bytes through Utils.CompressData, so they must be read with the
        /// matching Zip deserializer.
        /// </summary>
        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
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
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Layout: class name, Character and Option as references, BonusPriority, Chance and Weight
        /// as Int32, then each list as a count (-1 for null) followed by one reference per element.
        /// A reference is -1 for null, or -2 followed by the Int64 static ID. Otherwise it is the
        /// Int32 hash key, followed by the nested object's own serialization unless bw already
        /// reports that hash as saved. DeserializeBin reads back in exactly this order.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clChosenOption");
		
			// Character
            if (this.Character == null) bw.Write((int)-1);
            else if (this.Character.Static_ObjectID != 0)
            {
            	bw.Write((int)-2);
                bw.Write(this.Character.Static_ObjectID);
            }
            else
            {
				int objHashID = this.Character.HashID;
				bw.Write((int)objHashID);
				if (!bw.ContainSavedObject(objHashID))
                {
                    // The hash is recorded before recursing, so if the nested object leads back to
                    // this same object, the inner visit writes only the hash and the recursion
                    // ends.
                    bw.AddToSaveObject(objHashID);
                    this.Character.SerializeBin(bw);
                }
            }
            // Option
            if (this.Option == null) bw.Write((int)-1);
            else if (Option.Static_ObjectID != 0)
            {
            	bw.Write((int)-2);
                bw.Write(Option.Static_ObjectID);
            }
            else
            {
				int objHashID = Option.HashID;
				bw.Write((int)objHashID);
				if (!bw.ContainSavedObject(objHashID))
                {
                    bw.AddToSaveObject(objHashID);
                    Option.SerializeBin(bw);
                }
            }
            bw.Write((int)BonusPriority);
            bw.Write((int)Chance);
            bw.Write((int)Weight);
            // PositivePerks
            if (PositivePerks == null) bw.Write((int)-1);
            else
            {
                // Count is written before the elements so the reader knows how many references to
                // read; an empty list writes 0 and nothing else.
                bw.Write((int)PositivePerks.Count);
                for (int i = 0; i < PositivePerks.Count; i++) 
                {
                    if (PositivePerks[i] == null) bw.Write((int)-1);
                    else if (PositivePerks[i].Static_ObjectID != 0)
                    {
                    	bw.Write((int)-2);
                        bw.Write(PositivePerks[i].Static_ObjectID);
                    }
                    else
                    {
						int objHashID = PositivePerks[i].HashID;
						bw.Write((int)objHashID);
						if (!bw.ContainSavedObject(objHashID))
                        {
                            bw.AddToSaveObject(objHashID);
                            PositivePerks[i].SerializeBin(bw);
                        }
                    }
                }
            }
            // NegativePerks
            if (NegativePerks == null) bw.Write((int)-1);
            else
            {
                bw.Write((int)NegativePerks.Count);
                for (int i = 0; i < NegativePerks.Count; i++) 
                {
                    if (NegativePerks[i] == null) bw.Write((int)-1);
                    else if (NegativePerks[i].Static_ObjectID != 0)
                    {
                    	bw.Write((int)-2);
                        bw.Write(NegativePerks[i].Static_ObjectID);
                    }
                    else
                    {
						int objHashID = NegativePerks[i].HashID;
						bw.Write((int)objHashID);
						if (!bw.ContainSavedObject(objHashID))
                        {
                            bw.AddToSaveObject(objHashID);
                            NegativePerks[i].SerializeBin(bw);
                        }
                    }
                }
            }
        }

        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        /// <summary>
        /// Version-tolerant counterpart of SerializeBin; each field is wrapped in a header so a
        /// reader can look it up by key or skip it.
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
        /// Writes a field header: the hash key, the name key, and an Int32 placeholder that
        /// temporarily holds the current position. That position is returned so EndVersionSafeField
        /// can overwrite the placeholder later.
        /// </summary>
        private static int BeginVersionSafeField(GBufferWriter bw, string hashName, string varName)
        {
            bw.Write(hashName);
            bw.Write(varName);
            int fieldStart = bw.Position;
            bw.Write((int)fieldStart);
            return fieldStart;
        }
        /// <summary>
        /// Back-patches the placeholder with the offset just past the field's data, then returns
        /// the writer to that end. Example: a placeholder at offset 40 with field data ending at 57
        /// leaves 57 stored at offset 40. DeserializeFieldVersionSafe jumps to 57 when it cannot
        /// read the field.
        /// </summary>
        private static void EndVersionSafeField(GBufferWriter bw, int fieldStart)
        {
            int fieldEnd = bw.Position;
            bw.Position = fieldStart;
            bw.Write((int)fieldEnd);
            bw.Position = fieldEnd;
        }

        /// <summary>
        /// Writes the class name, a field count, and then one header-wrapped block per field, in
        /// the same order as SerializeBin.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clChosenOption");
            // Read by DeserializeBinVersionSafe as the number of field blocks to expect; it has to
            // equal the number of Begin/End pairs below, which is seven.
            bw.Write((int)7);
            int fieldStart;

            // Character
            fieldStart = BeginVersionSafeField(bw, Utils.GetHash(792363244928522422L, 8503402090408999174L), Utils.GetHash("Character", "clCharacter"));
            if (this.Character == null) bw.Write((int)-1);
            else if (this.Character.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(this.Character.Static_ObjectID);
            }
            else
            {
                int objHashID = this.Character.HashID;
                bw.Write((int)objHashID);
                if (!bw.ContainSavedObject(objHashID))
                {
                    bw.AddToSaveObject(objHashID);
                    // Nested objects are written in their own version-safe form, so the whole
                    // graph stays readable field by field.
                    this.Character.SerializeBinVersionSafe(bw);
                }
            }
            EndVersionSafeField(bw, fieldStart);

            // Option
            fieldStart = BeginVersionSafeField(bw, Utils.GetHash(8574583311518291408L, 7781865029779318107L), Utils.GetHash("Option", "clOption"));
            if (Option == null) bw.Write((int)-1);
            else if (Option.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(Option.Static_ObjectID);
            }
            else
            {
                int objHashID = Option.HashID;
                bw.Write((int)objHashID);
                if (!bw.ContainSavedObject(objHashID))
                {
                    bw.AddToSaveObject(objHashID);
                    Option.SerializeBinVersionSafe(bw);
                }
            }
            EndVersionSafeField(bw, fieldStart);

            // BonusPriority
            fieldStart = BeginVersionSafeField(bw, Utils.GetHash(4539358205365082882L, 1L), Utils.GetHash("BonusPriority", "int"));
            bw.Write((int)BonusPriority);
            EndVersionSafeField(bw, fieldStart);

            // Chance
            fieldStart = BeginVersionSafeField(bw, Utils.GetHash(9152148528687678285L, 1L), Utils.GetHash("Chance", "int"));
            bw.Write((int)Chance);
            EndVersionSafeField(bw, fieldStart);

            // Weight
            fieldStart = BeginVersionSafeField(bw, Utils.GetHash(1966847345199298358L, 1L), Utils.GetHash("Weight", "int"));
            bw.Write((int)Weight);
            EndVersionSafeField(bw, fieldStart);

            // PositivePerks
            fieldStart = BeginVersionSafeField(bw, Utils.GetHash(6340679468625557196L, 4504205602346438174L), Utils.GetHash("PositivePerks", "List<clPerkType>"));
            if (PositivePerks == null) bw.Write((int)-1);
            else
            {
                bw.Write((int)PositivePerks.Count);
                for (int i = 0; i < PositivePerks.Count; i++)
                {
                    if (PositivePerks[i] == null) bw.Write((int)-1);
                    else if (PositivePerks[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(PositivePerks[i].Static_ObjectID);
                    }
                    else
                    {
                        int objHashID = PositivePerks[i].HashID;
                        bw.Write((int)objHashID);
                        if (!bw.ContainSavedObject(objHashID))
                        {
                            bw.AddToSaveObject(objHashID);
                            PositivePerks[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            EndVersionSafeField(bw, fieldStart);

            // NegativePerks
            fieldStart = BeginVersionSafeField(bw, Utils.GetHash(5475988472039340378L, 4504205602346438174L), Utils.GetHash("NegativePerks", "List<clPerkType>"));
            if (NegativePerks == null) bw.Write((int)-1);
            else
            {
                bw.Write((int)NegativePerks.Count);
                for (int i = 0; i < NegativePerks.Count; i++)
                {
                    if (NegativePerks[i] == null) bw.Write((int)-1);
                    else if (NegativePerks[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(NegativePerks[i].Static_ObjectID);
                    }
                    else
                    {
                        int objHashID = NegativePerks[i].HashID;
                        bw.Write((int)objHashID);
                        if (!bw.ContainSavedObject(objHashID))
                        {
                            bw.AddToSaveObject(objHashID);
                            NegativePerks[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            EndVersionSafeField(bw, fieldStart);
        }
        
        /// <summary>
        /// Signature for a reader that consumes one field's payload (the header is already read)
        /// and stores the result on obj.
        /// </summary>
        private delegate void DReadclChosenOptionField(GBufferReader br, clChosenOption obj);
        /// <summary>
        /// Static and shared by all instances; the static constructor fills it once, and
        /// DeserializeFieldVersionSafe only reads from it.
        /// </summary>
        private static Dictionary<string, DReadclChosenOptionField> ReadField = new Dictionary<string, DReadclChosenOptionField>();

        /// <summary>
        /// Registers each field reader under both its keys through chained assignment. A stream can
        /// therefore still be loaded when only one of the two keys written for a field matches.
        /// </summary>
        static clChosenOption()
        {
        	ReadField[Utils.GetHash("Character", "clCharacter")] = ReadField[Utils.GetHash(792363244928522422L, 8503402090408999174L)] = (br, obj) =>
                {
                	int refID = 0;
                	refID = (int)br.ReadInt32();
                	// Reference decoding mirrors the writer: -1 is null; -2 is followed by an
                	// Int64 static ID; any other value is a hash key that either names an object
                	// already read or precedes the object's class name and body.
                	if (refID == -1) obj.Character = null;
                	else if (refID == -2)
                    {
                        long staticObjectID = (long)br.ReadInt64();
                        // A static ID that is 0 or not registered yields null, but its eight bytes
                        // have already been read, so the stream stays aligned.
                        if (staticObjectID != 0L && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
                            obj.Character = (clCharacter)ClassCreator.StaticObjects[staticObjectID];
                        else 
                        	obj.Character = null;
                    }
                    else if (br.ContainReadObject(refID)) 
                    	obj.Character = (clCharacter)br.GetReadObject((int)refID);
                    else
                    {
                        // The class name stored by the nested writer picks the concrete type. The
                        // object is registered under refID before its body is read, so references
                        // back to it inside that body resolve to this same instance.
                        obj.Character = ClassCreator.Create(br.ReadString()) as clCharacter;
                        if (obj.Character != null)
                        {
                            br.AddToReadObject(refID, obj.Character);
                            obj.Character.DeserializeBinVersionSafe(br);
                        }
                    }
				};
        	ReadField[Utils.GetHash("Option", "clOption")] = ReadField[Utils.GetHash(8574583311518291408L, 7781865029779318107L)] = (br, obj) =>
                {
                	int refID = 0;
                	refID = (int)br.ReadInt32();
                	if (refID == -1) obj.Option = null;
                	else if (refID == -2)
                    {
                        long staticObjectID = (long)br.ReadInt64();
                        if (staticObjectID != 0L && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
                            obj.Option = (clOption)ClassCreator.StaticObjects[staticObjectID];
                        else 
                        	obj.Option = null;
                    }
                    else if (br.ContainReadObject(refID)) 
                    	obj.Option = (clOption)br.GetReadObject((int)refID);
                    else
                    {
                        obj.Option = ClassCreator.Create(br.ReadString()) as clOption;
                        if (obj.Option != null)
                        {
                            br.AddToReadObject(refID, obj.Option);
                            obj.Option.DeserializeBinVersionSafe(br);
                        }
                    }
				};
        	ReadField[Utils.GetHash("BonusPriority", "int")] = ReadField[Utils.GetHash(4539358205365082882L, 1L)] = (br, obj) =>
                {
                    obj.BonusPriority = (int)br.ReadInt32();
				};
        	ReadField[Utils.GetHash("Chance", "int")] = ReadField[Utils.GetHash(9152148528687678285L, 1L)] = (br, obj) =>
                {
                    obj.Chance = (int)br.ReadInt32();
				};
        	ReadField[Utils.GetHash("Weight", "int")] = ReadField[Utils.GetHash(1966847345199298358L, 1L)] = (br, obj) =>
                {
                    obj.Weight = (int)br.ReadInt32();
				};
        	ReadField[Utils.GetHash("PositivePerks", "List<clPerkType>")] = ReadField[Utils.GetHash(6340679468625557196L, 4504205602346438174L)] = (br, obj) =>
                {
                	int refID = 0;
                    int length = 0;
                    length = (int)br.ReadInt32();
                    // -1 restores a null list, while 0 gives an empty one, matching what the
                    // writer encoded.
                    if (length == -1) obj.PositivePerks = null;
                    else 
                    {
                        obj.PositivePerks = new List<clPerkType>();
                        for(int i = 0; i < length; i++)
                        {
                        	refID = (int)br.ReadInt32();
                        	if (refID == -1) obj.PositivePerks.Add(null);
                        	else if (refID == -2)
                            {
                                long staticObjectID = (long)br.ReadInt64();
                                if (staticObjectID != 0L && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
                                    obj.PositivePerks.Add((clPerkType)ClassCreator.StaticObjects[staticObjectID]);
                                else 
                                	obj.PositivePerks.Add(null);
                            }
                            else if (br.ContainReadObject(refID)) 
                            	obj.PositivePerks.Add((clPerkType)br.GetReadObject((int)refID));
                            else
                            {
                                clPerkType obj_PositivePerks = ClassCreator.Create(br.ReadString()) as clPerkType;
                                if (obj_PositivePerks != null)
                                {
                                    br.AddToReadObject(refID, obj_PositivePerks);
                                    obj_PositivePerks.DeserializeBinVersionSafe(br);
                                }
                                // The element is added even when Create returned null, so
                                // positions in the list keep their meaning.
                                obj.PositivePerks.Add(obj_PositivePerks);
                            }
                        }
                    }
				};
        	ReadField[Utils.GetHash("NegativePerks", "List<clPerkType>")] = ReadField[Utils.GetHash(5475988472039340378L, 4504205602346438174L)] = (br, obj) =>
                {
                	int refID = 0;
                    int length = 0;
                    length = (int)br.ReadInt32();
                    if (length == -1) obj.NegativePerks = null;
                    else 
                    {
                        obj.NegativePerks = new List<clPerkType>();
                        for(int i = 0; i < length; i++)
                        {
                        	refID = (int)br.ReadInt32();
                        	if (refID == -1) obj.NegativePerks.Add(null);
                        	else if (refID == -2)
                            {
                                long staticObjectID = (long)br.ReadInt64();
                                if (staticObjectID != 0L && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
                                    obj.NegativePerks.Add((clPerkType)ClassCreator.StaticObjects[staticObjectID]);
                                else 
                                	obj.NegativePerks.Add(null);
                            }
                            else if (br.ContainReadObject(refID)) 
                            	obj.NegativePerks.Add((clPerkType)br.GetReadObject((int)refID));
                            else
                            {
                                clPerkType obj_NegativePerks = ClassCreator.Create(br.ReadString()) as clPerkType;
                                if (obj_NegativePerks != null)
                                {
                                    br.AddToReadObject(refID, obj_NegativePerks);
                                    obj_NegativePerks.DeserializeBinVersionSafe(br);
                                }
                                obj.NegativePerks.Add(obj_NegativePerks);
                            }
                        }
                    }
				};
		}
   
		
        /// <summary>
        /// A missing file is ignored silently and the object keeps its current values; the same
        /// holds for every File-based loader below.
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        
        /// <summary>
        /// Skips the class-name string that SerializeBin wrote, then reads the fields. The reader
        /// and its table of already-read objects exist only for this call.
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
            byte[] dec = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(dec, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Expects the class name already consumed and reads the fields in exactly SerializeBin's
        /// order. Fields are overwritten as they are read, so the object is replaced rather than
        /// merged. A static ID missing from ClassCreator.StaticObjects becomes null instead of
        /// raising an error.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
        	int refID = 0;
            int length = 0;
            // Character
            refID = (int)br.ReadInt32();
            if (refID == -1) this.Character = null;
            else if (refID == -2)
            {
                long staticObjectID = (long)br.ReadInt64();
                if (staticObjectID != 0L && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
                    this.Character = (clCharacter)ClassCreator.StaticObjects[staticObjectID];
                else 
                	this.Character = null;
            }
            else if (br.ContainReadObject(refID)) 
            	this.Character = (clCharacter)br.GetReadObject(refID);
            else
            {
                this.Character = ClassCreator.Create(br.ReadString()) as clCharacter;
                if (this.Character != null)
                {
                    // Registered before the nested read so that cyclic references back to this
                    // Character resolve to it instead of creating a second copy.
                    br.AddToReadObject(refID, this.Character);
                    this.Character.DeserializeBin(br);
                }
            }
            // Option
            refID = (int)br.ReadInt32();
            if (refID == -1) Option = null;
            else if (refID == -2)
            {
                long staticObjectID = (long)br.ReadInt64();
                if (staticObjectID != 0L && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
                    Option = (clOption)ClassCreator.StaticObjects[staticObjectID];
                else 
                	Option = null;
            }
            else if (br.ContainReadObject(refID)) 
            	Option = (clOption)br.GetReadObject(refID);
            else
            {
                Option = ClassCreator.Create(br.ReadString()) as clOption;
                if (Option != null)
                {
                    br.AddToReadObject(refID, Option);
                    Option.DeserializeBin(br);
                }
            }
            BonusPriority = (int)br.ReadInt32();
            Chance = (int)br.ReadInt32();
            Weight = (int)br.ReadInt32();
            // PositivePerks
            length = (int)br.ReadInt32();
            if (length == -1) PositivePerks = null;
            else 
            {
                PositivePerks = new List<clPerkType>();
                for(int i = 0; i < length; i++)
                {
                	refID = (int)br.ReadInt32();
                	if (refID == -1) PositivePerks.Add(null);
                	else if (refID == -2)
                    {
                        long staticObjectID = (long)br.ReadInt64();
                        if (staticObjectID != 0L && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
                            PositivePerks.Add((clPerkType)ClassCreator.StaticObjects[staticObjectID]);
                        else 
                        	PositivePerks.Add(null);
                    }
                    else if (br.ContainReadObject(refID)) 
                    	PositivePerks.Add((clPerkType)br.GetReadObject(refID));
                    else
                    {
                        clPerkType obj_PositivePerks = ClassCreator.Create(br.ReadString()) as clPerkType;
                        if (obj_PositivePerks != null)
                        {
                            br.AddToReadObject(refID, obj_PositivePerks);
                            obj_PositivePerks.DeserializeBin(br);
                        }
                        PositivePerks.Add(obj_PositivePerks);
                    }
                }
            }
            // NegativePerks
            length = (int)br.ReadInt32();
            if (length == -1) NegativePerks = null;
            else 
            {
                NegativePerks = new List<clPerkType>();
                for(int i = 0; i < length; i++)
                {
                	refID = (int)br.ReadInt32();
                	if (refID == -1) NegativePerks.Add(null);
                	else if (refID == -2)
                    {
                        long staticObjectID = (long)br.ReadInt64();
                        if (staticObjectID != 0L && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
                            NegativePerks.Add((clPerkType)ClassCreator.StaticObjects[staticObjectID]);
                        else 
                        	NegativePerks.Add(null);
                    }
                    else if (br.ContainReadObject(refID)) 
                    	NegativePerks.Add((clPerkType)br.GetReadObject(refID));
                    else
                    {
                        clPerkType obj_NegativePerks = ClassCreator.Create(br.ReadString()) as clPerkType;
                        if (obj_NegativePerks != null)
                        {
                            br.AddToReadObject(refID, obj_NegativePerks);
                            obj_NegativePerks.DeserializeBin(br);
                        }
                        NegativePerks.Add(obj_NegativePerks);
                    }
                }
            }
        }
        /// <summary>
        /// Builds a fresh instance, which fires OnObjectCreated, and fills it from bytes that begin
        /// with the class name.
        /// </summary>
        public static clChosenOption DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static clChosenOption DeserializeObject(GBufferReader br)
        {
            clChosenOption obj = new clChosenOption();
            obj.DeserializeBin(br);
            return obj;
        }
        /// <summary>
        /// Reads the field count, then that many header-wrapped fields. Any exception stops the
        /// loop, is logged through Error.AddError, and makes the result false. Fields read before
        /// the failure keep their new values, so a false result can leave the object partly
        /// updated.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
        	bool res = true;
        	try
        	{
            	int fieldAmount = br.ReadInt32();
            	for (int i = 0; i < fieldAmount; i++)
            	{
                	DeserializeFieldVersionSafe(br);
            	}
        	}
        	catch(Exception ex)
        	{
				res = false;
				Error.AddError(ex.Message);        		
        	}
        	return res;
        }
        /// <summary>
        /// Reads the header, then dispatches on the hash key, falling back to the name key. If
        /// neither is known, both misses are logged and the reader jumps to the end offset that
        /// EndVersionSafeField stored, skipping the payload. Example: a field removed from this
        /// class since the data was written is skipped without disturbing the fields after it.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
        	String hashName = br.ReadString(); 
            String varName = br.ReadString();
            Int32 fieldPosition = br.ReadInt32();
            if (ReadField.ContainsKey(hashName)) 
                    ReadField[hashName](br, this);
            else {
            	Error.AddError("DeserializeBinVersionSafe: HashID clChosenOption." + varName + " not found. Try load by hashName...");
            	if (ReadField.ContainsKey(varName))
                    ReadField[varName](br, this);
                else {
            		Error.AddError("DeserializeBinVersionSafe: HashName clChosenOption." + varName + " not found. Goto next field.");
                	br.Position = fieldPosition;
                }
            }
        }
        /// <summary>
        /// Decompresses first, then uses the byte-array overload, which skips the leading class
        /// name.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        
        /// <summary>
        /// Skips the class name, then reads fields. The success flag from the reader overload is
        /// discarded here, so failures surface only through the Error log.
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
            byte[] dec = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(dec, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Static form: creates a new instance and fills it in version-safe mode, returning it even
        /// if reading failed part way.
        /// </summary>
        public static clChosenOption DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static clChosenOption DeserializeObjectVersionSafe(GBufferReader br)
        {
            clChosenOption obj = new clChosenOption();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        
        /// <summary>
        /// Adds to pc one unit for each FSItem that Save writes for the same graph, walking
        /// references the same way Save does: a static reference or a repeated hash counts 1, and a
        /// first-seen object recurses. Example: Chance 100, other ints 0, no Character or Option,
        /// both lists empty gives 1 + 1 + 3 + 3 + 1 = 9, the nine items Save writes.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
        	// ev
			pc.MaxValue++;
			// Character
            if (this.Character != null)
            {
                // Static references are written by Save as a single item, so they count 1 and are
                // not walked.
                if (this.Character.clCharacter_ObjectID != 0)
            	{
            		pc.IncMax(1);
        		}
        		else
        		{
                	// pc.ObjSet plays the role of fs.ObjSet in Save; only the first sighting of a
                	// hash descends into the object.
                	if (!pc.ObjSet.Contains(this.Character.GetHashCode()))
                	{
                    	pc.ObjSet.Add(this.Character.GetHashCode());
                    	this.Character.CalcMaxSize(pc);
                	}
                	else pc.IncMax(1);
            	}
            }
            if (Option != null)
            {
                if (Option.clOption_ObjectID != 0)
            	{
            		pc.IncMax(1);
        		}
        		else
        		{
                	if (!pc.ObjSet.Contains(Option.GetHashCode()))
                	{
                    	pc.ObjSet.Add(Option.GetHashCode());
                    	Option.CalcMaxSize(pc);
                	}
                	else pc.IncMax(1);
            	}
            }
            // Zero ints are skipped because Save omits them.
            if (BonusPriority != 0) pc.IncMax(1);
            if (Chance != 0) pc.IncMax(1);
            if (Weight != 0) pc.IncMax(1);
            // A list counts its opening item, its Count item, one unit or a nested walk per
            // element, and its closing item.
            if (PositivePerks != null) 
            {
                // field
                pc.IncMax(1);
                // Count
                pc.IncMax(1);
                for (int i = 0; i < PositivePerks.Count; i++) 
                {
                    if (PositivePerks[i] != null)
                    {
                        if (PositivePerks[i].clPerkType_ObjectID != 0)
            			{
            				pc.IncMax(1);
        				}
        				else
        				{
                			if (!pc.ObjSet.Contains(PositivePerks[i].GetHashCode()))
                			{
                    			pc.ObjSet.Add(PositivePerks[i].GetHashCode());
                    			PositivePerks[i].CalcMaxSize(pc);
                			}
                			else pc.IncMax(1);
            			}
            		}
            		else pc.IncMax(1);
                }
                // /field
                pc.IncMax(1);
            }
            if (NegativePerks != null) 
            {
                // field
                pc.IncMax(1);
                // Count
                pc.IncMax(1);
                for (int i = 0; i < NegativePerks.Count; i++) 
                {
                    if (NegativePerks[i] != null)
                    {
                        if (NegativePerks[i].clPerkType_ObjectID != 0)
            			{
            				pc.IncMax(1);
        				}
        				else
        				{
                			if (!pc.ObjSet.Contains(NegativePerks[i].GetHashCode()))
                			{
                    			pc.ObjSet.Add(NegativePerks[i].GetHashCode());
                    			NegativePerks[i].CalcMaxSize(pc);
                			}
                			else pc.IncMax(1);
            			}
            		}
            		else pc.IncMax(1);
                }
                // /field
                pc.IncMax(1);
            }
        	// /ev
			pc.MaxValue++;
        }
		
        /// <summary>
        /// When a ProgressCalc is given, the total is computed first so the saver can report
        /// against it. The top-level object is written under the fixed class key with its own hash,
        /// the whole stream is built in memory, and it is written to the file in one call.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "clChosenOption", "2EFEFE5F2F0A4D10", ((uint)GetHashCode()).ToString());
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        /// <summary>
        /// Same as Save but hands the file name to FileStringSaver instead of collecting the bytes
        /// and writing them here.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clChosenOption", "2EFEFE5F2F0A4D10", ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Writes an opening 'O' item, the fields, and a closing 'E' item with the same name and
        /// objID; Load stops at that 'E'. When objID is empty, as for list elements, the opening
        /// item carries only name, key and hash, without class or field IDs.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
        	if (objID != "")
        	{
            	fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2EFEFE5F2F0A4D10", FieldID = objID, KeyValue = key, Hash = objHash});
            }
            else
            {
            	fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash});
            }
            // Character
            if (this.Character != null)
            {
            	// A registered Character is written as a 'P' item with its static ID and is not
            	// expanded.
            	if (this.Character.clCharacter_ObjectID != 0)
            	{
	                fs.Write(new FSItem('P') { Name = "Character", ClassID = "76022725F5247906", FieldType = "Class", FieldID = "0AFF0A2C530A58B6", StaticID = this.Character.clCharacter_ObjectID.ToString()});
				}
				else
				{
	                // The first sighting of this hash in fs writes the whole object and records
	                // the hash; later sightings write a 'P' item holding just the hash, which Load
	                // resolves through its object table.
	                if (!fs.ObjSet.Contains(this.Character.GetHashCode()))
	                {
	                    fs.ObjSet.Add(this.Character.GetHashCode());
	                    this.Character.Save(fs, "Character", "0AFF0A2C530A58B6", ((uint)this.Character.GetHashCode()).ToString());
	                }
	                else
	                {
	                    fs.Write(new FSItem('P') { Name = "Character",Hash = ((uint)this.Character.GetHashCode()).ToString(), ClassID = "76022725F5247906", FieldType = "Class", FieldID = "0AFF0A2C530A58B6"});
	                }
	            }
            }
            // Option
            if (Option != null)
            {
            	if (Option.clOption_ObjectID != 0)
            	{
	                fs.Write(new FSItem('P') { Name = "Option", ClassID = "6BFEBD03B607E55B", FieldType = "Class", FieldID = "76FF0A177C0A55D0", StaticID = Option.clOption_ObjectID.ToString()});
				}
				else
				{
	                if (!fs.ObjSet.Contains(Option.GetHashCode()))
	                {
	                    fs.ObjSet.Add(Option.GetHashCode());
	                    Option.Save(fs, "Option", "76FF0A177C0A55D0", ((uint)Option.GetHashCode()).ToString());
	                }
	                else
	                {
	                    fs.Write(new FSItem('P') { Name = "Option",Hash = ((uint)Option.GetHashCode()).ToString(), ClassID = "6BFEBD03B607E55B", FieldType = "Class", FieldID = "76FF0A177C0A55D0"});
	                }
	            }
            }
            // BonusPriority
            if (BonusPriority != 0) fs.Write(new FSItem('P') { Name = "BonusPriority", FieldType = "Int", FieldID = "3EFF0A3CBB0A5B02", Value = BonusPriority.ToString()});
            // Chance
            if (Chance != 0) fs.Write(new FSItem('P') { Name = "Chance", FieldType = "Int", FieldID = "7F02F698C00B034D", Value = Chance.ToString()});
            // Weight
            if (Weight != 0) fs.Write(new FSItem('P') { Name = "Weight", FieldType = "Int", FieldID = "1B4BA53D5A063736", Value = Weight.ToString()});
            // PositivePerks
            if (PositivePerks != null) 
            {
                // A list is an 'O' item, a Count item, one item per element and an 'E' item. Load
                // reads the Count item directly after the opening item, so that order must hold.
                fs.Write(new FSItem('O') { Name = "PositivePerks", FieldID = "57FE9E61E209F6CC", ListType = "List", FieldType = "Class", ClassID = "3E8227218B2F0E1E", Hash = ((uint)PositivePerks.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = PositivePerks.Count.ToString()});
                for (int i = 0; i < PositivePerks.Count; i++) 
                {
                    if (PositivePerks[i] != null)
                    {
                        if (PositivePerks[i].clPerkType_ObjectID != 0)
            			{
                        	fs.Write(new FSItem('P') { Name ="PositivePerks[" + i + "]", StaticID = PositivePerks[i].clPerkType_ObjectID.ToString()});
						}
						else
						{
                        	if (!fs.ObjSet.Contains(PositivePerks[i].GetHashCode()))
                        	{
                            	fs.ObjSet.Add(PositivePerks[i].GetHashCode());
                            	PositivePerks[i].Save(fs, "PositivePerks[" + i + "]", "", ((uint)PositivePerks[i].GetHashCode()).ToString());
                        	}
                        	else
                        	{
                            	fs.Write(new FSItem('P') { Name = "PositivePerks[" + i + "]",Hash = ((uint)PositivePerks[i].GetHashCode()).ToString()});
                        	}
                    	}
                	}
                    else
                    {
                        // Null elements get an explicit item with Value "null" so element
                        // positions are kept.
                        fs.Write(new FSItem('P') { Name = "PositivePerks[" + i + "]", Value = "null"});
                    }
                }
                fs.Write(new FSItem('E') { Name = "PositivePerks", FieldID = "57FE9E61E209F6CC"});
            }
            // NegativePerks
            if (NegativePerks != null) 
            {
                fs.Write(new FSItem('O') { Name = "NegativePerks", FieldID = "4BFE9E809609F95A", ListType = "List", FieldType = "Class", ClassID = "3E8227218B2F0E1E", Hash = ((uint)NegativePerks.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = NegativePerks.Count.ToString()});
                for (int i = 0; i < NegativePerks.Count; i++) 
                {
                    if (NegativePerks[i] != null)
                    {
                        if (NegativePerks[i].clPerkType_ObjectID != 0)
            			{
                        	fs.Write(new FSItem('P') { Name ="NegativePerks[" + i + "]", StaticID = NegativePerks[i].clPerkType_ObjectID.ToString()});
						}
						else
						{
                        	if (!fs.ObjSet.Contains(NegativePerks[i].GetHashCode()))
                        	{
                            	fs.ObjSet.Add(NegativePerks[i].GetHashCode());
                            	NegativePerks[i].Save(fs, "NegativePerks[" + i + "]", "", ((uint)NegativePerks[i].GetHashCode()).ToString());
                        	}
                        	else
                        	{
                            	fs.Write(new FSItem('P') { Name = "NegativePerks[" + i + "]",Hash = ((uint)NegativePerks[i].GetHashCode()).ToString()});
                        	}
                    	}
                	}
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "NegativePerks[" + i + "]", Value = "null"});
                    }
                }
                fs.Write(new FSItem('E') { Name = "NegativePerks", FieldID = "4BFE9E809609F95A"});
            }
            // Closes this object; the FieldID lets a parent's skip loop recognise where the object
            // ends.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
        }
        /// <summary>
        /// Reads the whole file into memory before parsing; SaveStr's counterpart is LoadStr.
        /// </summary>
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                using (FileStringLoader sr = new FileStringLoader(data, prg))
                {
                    Load(sr);
                }
            }
        }

        public void LoadStr(string fileName, ProgressCalc prg = null)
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
        /// Consumes items until the first 'E' item, which closes this object, or until the end of
        /// input, and dispatches each one on its FieldID. Unknown FieldIDs fall through the switch
        /// and are ignored. Fields that never appear keep their current values.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem t = sr.Read();
                if (t.Mode == 'E') return;
                switch(t.FieldID)
                {
                case "0AFF0A2C530A58B6":
                    FSItem obj_Character = t;
                    // The item is accepted only if both its type and class key match what this
                    // field expects; otherwise the whole field is skipped below.
                    if (t.FieldType == "Class" && t.ClassID == "76022725F5247906")
                    {
                        if (obj_Character.Mode == 'E' && obj_Character.FieldID == "0AFF0A2C530A58B6") continue;
                        long objStaticID = 0;
                        uint objHashID = 0;
                        clCharacter obj = null;
                        // A StaticID that is empty, "0" or unparsable leaves objStaticID at 0,
                        // which moves on to the hash lookup.
                        if (!(String.IsNullOrEmpty(obj_Character.StaticID) || obj_Character.StaticID == "0")) long.TryParse(obj_Character.StaticID, out objStaticID);
                        if (objStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(objStaticID))
                            obj = (clCharacter)ClassCreator.StaticObjects[objStaticID];
                        else
                        {
                            // A back-reference resolves through sr.Objects. When a 'P' item's hash
                            // is not known, obj stays null; only a non-'P' item builds a new
                            // object.
                            if (!(String.IsNullOrEmpty(obj_Character.Hash) || obj_Character.Hash == "0")) uint.TryParse(obj_Character.Hash, out objHashID);
                            if (objHashID != 0 && sr.Exists(objHashID))
                                obj = (clCharacter)sr.Objects[objHashID];
                            else
                            if (obj_Character.Mode != 'P')
                            {
                                obj = new clCharacter();
                                // Registered before Load so that items inside the nested object
                                // referring back to this hash resolve to it.
                                if (objHashID != 0)
                                    sr.Objects[objHashID] = obj;
                                obj.Load(sr);
                            }
                        }
                        Character = obj;
                    }
                    else
                    {
                        // Type mismatch: items are read and dropped until the 'E' item for this
                        // FieldID or the end of input, so an incompatible field does not leave its
                        // contents in the stream.
                        if (obj_Character.Mode != 'E' || (obj_Character.Mode == 'E' && obj_Character.FieldID != "0AFF0A2C530A58B6"))
                        while(true)
                        {
                            obj_Character = sr.Read();
                            if ((obj_Character.Mode == 'E' && obj_Character.FieldID == "0AFF0A2C530A58B6") || sr.EndFile) break;
                        }
                    }
                    break;
                case "76FF0A177C0A55D0":
                    FSItem obj_Option = t;
                    if (t.FieldType == "Class" && t.ClassID == "6BFEBD03B607E55B")
                    {
                        if (obj_Option.Mode == 'E' && obj_Option.FieldID == "76FF0A177C0A55D0") continue;
                        long objStaticID = 0;
                        uint objHashID = 0;
                        clOption obj = null;
                        if (!(String.IsNullOrEmpty(obj_Option.StaticID) || obj_Option.StaticID == "0")) long.TryParse(obj_Option.StaticID, out objStaticID);
                        if (objStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(objStaticID))
                            obj = (clOption)ClassCreator.StaticObjects[objStaticID];
                        else
                        {
                            if (!(String.IsNullOrEmpty(obj_Option.Hash) || obj_Option.Hash == "0")) uint.TryParse(obj_Option.Hash, out objHashID);
                            if (objHashID != 0 && sr.Exists(objHashID))
                                obj = (clOption)sr.Objects[objHashID];
                            else
                            if (obj_Option.Mode != 'P')
                            {
                                obj = new clOption();
                                if (objHashID != 0)
                                    sr.Objects[objHashID] = obj;
                                obj.Load(sr);
                            }
                        }
                        Option = obj;
                    }
                    else
                    {
                        if (obj_Option.Mode != 'E' || (obj_Option.Mode == 'E' && obj_Option.FieldID != "76FF0A177C0A55D0"))
                        while(true)
                        {
                            obj_Option = sr.Read();
                            if ((obj_Option.Mode == 'E' && obj_Option.FieldID == "76FF0A177C0A55D0") || sr.EndFile) break;
                        }
                    }
                    break;
                case "3EFF0A3CBB0A5B02":
                    // The local FSItem has the same name as the field, which is why the field is
                    // assigned through this.
                    FSItem BonusPriority = t;
                    if (t.FieldType == "Int")
                    {
                        if (BonusPriority.Mode == 'E' && BonusPriority.FieldID == "3EFF0A3CBB0A5B02") continue;
                        this.BonusPriority = BonusPriority.AsInt();
                    }
                    else
                    {
                        if (BonusPriority.Mode != 'E' || (BonusPriority.Mode == 'E' && BonusPriority.FieldID != "3EFF0A3CBB0A5B02"))
                        while(true)
                        {
                            BonusPriority = sr.Read();
                            if ((BonusPriority.Mode == 'E' && BonusPriority.FieldID == "3EFF0A3CBB0A5B02") || sr.EndFile) break;
                        }
                    }
                    break;
                case "7F02F698C00B034D":
                    FSItem Chance = t;
                    if (t.FieldType == "Int")
                    {
                        if (Chance.Mode == 'E' && Chance.FieldID == "7F02F698C00B034D") continue;
                        this.Chance = Chance.AsInt();
                    }
                    else
                    {
                        if (Chance.Mode != 'E' || (Chance.Mode == 'E' && Chance.FieldID != "7F02F698C00B034D"))
                        while(true)
                        {
                            Chance = sr.Read();
                            if ((Chance.Mode == 'E' && Chance.FieldID == "7F02F698C00B034D") || sr.EndFile) break;
                        }
                    }
                    break;
                case "1B4BA53D5A063736":
                    FSItem Weight = t;
                    if (t.FieldType == "Int")
                    {
                        if (Weight.Mode == 'E' && Weight.FieldID == "1B4BA53D5A063736") continue;
                        this.Weight = Weight.AsInt();
                    }
                    else
                    {
                        if (Weight.Mode != 'E' || (Weight.Mode == 'E' && Weight.FieldID != "1B4BA53D5A063736"))
                        while(true)
                        {
                            Weight = sr.Read();
                            if ((Weight.Mode == 'E' && Weight.FieldID == "1B4BA53D5A063736") || sr.EndFile) break;
                        }
                    }
                    break;
                case "57FE9E61E209F6CC":
                    FSItem PositivePerks = t;
                    if (t.ListType == "List" && t.FieldType == "Class" && t.ClassID == "3E8227218B2F0E1E")
                    {
                        // The item right after the list's opening item is its Count; an unparsable
                        // value gives 0 and an empty list.
                        PositivePerks = sr.Read();
                        int count = 0;
                        int.TryParse(PositivePerks.Value, out count);
                        // Preallocated with count nulls so elements can be placed by index, and
                        // unresolved elements stay null.
                        this.PositivePerks = new List<clPerkType>(new clPerkType[count]);
                        for (int i = 0; i < count; i++)
                        {
                            PositivePerks = sr.Read();
                            // Stops early if the list closes before count elements were read.
                            if (PositivePerks.Mode == 'E' && PositivePerks.FieldID == "57FE9E61E209F6CC") break;
                            long objStaticID = 0;
                            uint objHashID = 0;
                            clPerkType obj = null;
                            if (!(String.IsNullOrEmpty(PositivePerks.StaticID) || PositivePerks.StaticID == "0")) long.TryParse(PositivePerks.StaticID, out objStaticID);
                            if (objStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(objStaticID))
                                obj = (clPerkType)ClassCreator.StaticObjects[objStaticID];
                            else
                            {
                                if (!(String.IsNullOrEmpty(PositivePerks.Hash) || PositivePerks.Hash == "0")) uint.TryParse(PositivePerks.Hash, out objHashID);
                                if (objHashID != 0 && sr.Exists(objHashID))
                                    obj = (clPerkType)sr.Objects[objHashID];
                                else
                                if (PositivePerks.Mode != 'P')
                                {
                                    obj = new clPerkType();
                                    if (objHashID != 0)
                                        sr.Objects[objHashID] = obj;
                                    obj.Load(sr);
                                }
                            }
                            this.PositivePerks[i] = obj;
                        }
                    }
                    // Consumes the list's closing 'E' unless the loop already did so. Example:
                    // Count 2 reads two element items, the last item seen is an element, and this
                    // loop then reads through the 'E'. On a type mismatch it skips the whole list
                    // the same way.
                    if (PositivePerks.Mode != 'E' || (PositivePerks.Mode == 'E' && PositivePerks.FieldID != "57FE9E61E209F6CC"))
                    while(true)
                    {
                        PositivePerks = sr.Read();
                        if ((PositivePerks.Mode == 'E' && PositivePerks.FieldID == "57FE9E61E209F6CC") || sr.EndFile) break;
                    }
                    break;
                case "4BFE9E809609F95A":
                    FSItem NegativePerks = t;
                    if (t.ListType == "List" && t.FieldType == "Class" && t.ClassID == "3E8227218B2F0E1E")
                    {
                        NegativePerks = sr.Read();
                        int count = 0;
                        int.TryParse(NegativePerks.Value, out count);
                        this.NegativePerks = new List<clPerkType>(new clPerkType[count]);
                        for (int i = 0; i < count; i++)
                        {
                            NegativePerks = sr.Read();
                            if (NegativePerks.Mode == 'E' && NegativePerks.FieldID == "4BFE9E809609F95A") break;
                            long objStaticID = 0;
                            uint objHashID = 0;
                            clPerkType obj = null;
                            if (!(String.IsNullOrEmpty(NegativePerks.StaticID) || NegativePerks.StaticID == "0")) long.TryParse(NegativePerks.StaticID, out objStaticID);
                            if (objStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(objStaticID))
                                obj = (clPerkType)ClassCreator.StaticObjects[objStaticID];
                            else
                            {
                                if (!(String.IsNullOrEmpty(NegativePerks.Hash) || NegativePerks.Hash == "0")) uint.TryParse(NegativePerks.Hash, out objHashID);
                                if (objHashID != 0 && sr.Exists(objHashID))
                                    obj = (clPerkType)sr.Objects[objHashID];
                                else
                                if (NegativePerks.Mode != 'P')
                                {
                                    obj = new clPerkType();
                                    if (objHashID != 0)
                                        sr.Objects[objHashID] = obj;
                                    obj.Load(sr);
                                }
                            }
                            this.NegativePerks[i] = obj;
                        }
                    }
                    if (NegativePerks.Mode != 'E' || (NegativePerks.Mode == 'E' && NegativePerks.FieldID != "4BFE9E809609F95A"))
                    while(true)
                    {
                        NegativePerks = sr.Read();
                        if ((NegativePerks.Mode == 'E' && NegativePerks.FieldID == "4BFE9E809609F95A") || sr.EndFile) break;
                    }
                    break;
				}
			}
		}
		/// <summary>
		/// Parses text mod data and applies the "clChosenOption" object to this instance only when
		/// it has at least one field. The reader's root is freed in finally, whether or not
		/// applying succeeded.
		/// </summary>
		public void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem obj = sr.RootObject.ReadObject("clChosenOption");
                    try
                    {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                        {
                            LoadMod(obj);
                        }
                    }
                    catch (Exception ee)
                    {
                        throw ee;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Applies a partial change: every block is guarded by an existence check, so keys missing
        /// from the mod leave fields as they are. Unlike Deserialize, nothing is reset first.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            			long lstaticObjectID = 0;
            			ReadItem _obj = null;
            			ReadItem arr = null;
            // Character
            if (sr.Exists("Character"))
            {
                _obj = sr.ReadObject("Character");
                if (_obj != null)
                {
                    if (_obj.Exists("ValueID"))
                    {
                        // ValueID swaps in the object registered in ClassCreator.AllStaticObjects;
                        // a zero or unknown ID leaves the current reference unchanged.
                        lstaticObjectID = _obj.ReadInt64("ValueID");
                        if (lstaticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(lstaticObjectID))
                            this.Character = (clCharacter)ClassCreator.AllStaticObjects[lstaticObjectID];
                    }
                    else
                    {
                    	// Without ValueID the mod edits the existing Character in place; if that
                    	// object is a shared static one, every holder sees the change.
                    	this.Character.LoadMod(_obj);
                	}
                }
            }
            // Option
            if (sr.Exists("Option"))
            {
                _obj = sr.ReadObject("Option");
                if (_obj != null)
                {
                    if (_obj.Exists("ValueID"))
                    {
                        lstaticObjectID = _obj.ReadInt64("ValueID");
                        if (lstaticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(lstaticObjectID))
                            Option = (clOption)ClassCreator.AllStaticObjects[lstaticObjectID];
                    }
                    else
                    {
                    	Option.LoadMod(_obj);
                	}
                }
            }
            // Only ints named in the mod are overwritten; absent ones keep their values.
            if (sr.Exists("BonusPriority"))
            {
                BonusPriority = sr.ReadInt32("BonusPriority");
            }
            if (sr.Exists("Chance"))
            {
                Chance = sr.ReadInt32("Chance");
            }
            if (sr.Exists("Weight"))
            {
                Weight = sr.ReadInt32("Weight");
            }
            // PositivePerks
            arr = sr.ReadObject("PositivePerks");
            if (arr != null)
            {
                // Each mod entry is matched to an existing perk by static object ID and updated in
                // place. Entries without a StaticObjectID, or with zero, are ignored. The loop
                // assumes PositivePerks is non-null.
                foreach(KeyValuePair<string, ReadItem> kvp_PositivePerks in arr.Fields)
                {
                	long objStaticID = 0;
                    if (kvp_PositivePerks.Value.Exists("StaticObjectID")) objStaticID = kvp_PositivePerks.Value.ReadInt64("StaticObjectID");
                    if (objStaticID != 0)
                    {
                        clPerkType obj = null;
                        foreach(clPerkType tobj in this.PositivePerks)
                        {
                            if (tobj != null && tobj.Static_ObjectID == objStaticID)
                            {
                                obj = tobj;
                                break;
                            }
                        }
                        if (obj != null) 
                        {
                            obj.LoadMod(kvp_PositivePerks.Value);
                        }
                        else
                        {
                            if (sr.Exists("PositivePerks"))
						{
							// An entry whose ID matches no existing perk becomes a new clPerkType.
							// It is built from the entry and appended, then registered under the
							// entry's ID in both StaticObjects and AllStaticObjects, so later
							// lookups by that ID find it.
							obj = new clPerkType();
							obj.LoadMod(kvp_PositivePerks.Value);
							PositivePerks.Add(obj);
							if (kvp_PositivePerks.Value.Exists("StaticObjectID"))
							{
								obj.clPerkType_ObjectID = kvp_PositivePerks.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[obj.clPerkType_ObjectID] = obj;
								ClassCreator.AllStaticObjects[obj.clPerkType_ObjectID] = obj;
                           	}
                        }
                        }
                    }
                }
            }
            // NegativePerks
            arr = sr.ReadObject("NegativePerks");
            if (arr != null)
            {
                // Same matching as for PositivePerks: an entry with a matching static ID updates
                // that perk in place, and any other entry with a nonzero ID is appended as a new
                // registered perk.
                foreach(KeyValuePair<string, ReadItem> kvp_NegativePerks in arr.Fields)
                {
                	long objStaticID = 0;
                    if (kvp_NegativePerks.Value.Exists("StaticObjectID")) objStaticID = kvp_NegativePerks.Value.ReadInt64("StaticObjectID");
                    if (objStaticID != 0)
                    {
                        clPerkType obj = null;
                        foreach(clPerkType tobj in this.NegativePerks)
                        {
                            if (tobj != null && tobj.Static_ObjectID == objStaticID)
                            {
                                obj = tobj;
                                break;
                            }
                        }
                        if (obj != null) 
                        {
                            obj.LoadMod(kvp_NegativePerks.Value);
                        }
                        else
                        {
                            if (sr.Exists("NegativePerks"))
						{
							obj = new clPerkType();
							obj.LoadMod(kvp_NegativePerks.Value);
							NegativePerks.Add(obj);
							if (kvp_NegativePerks.Value.Exists("StaticObjectID"))
							{
								obj.clPerkType_ObjectID = kvp_NegativePerks.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[obj.clPerkType_ObjectID] = obj;
								ClassCreator.AllStaticObjects[obj.clPerkType_ObjectID] = obj;
                           	}
                        }
                        }
                    }
                }
            }
        }
		/// <summary>
		/// Parses text mod data and passes it to InitMod(ReadItem) under the same conditions and
		/// cleanup as LoadMod.
		/// </summary>
		public void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem obj = sr.RootObject.ReadObject("clChosenOption");
                    try
                    {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                        {
                            InitMod(obj);
                        }
                    }
                    catch (Exception ee)
                    {
                        throw ee;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

		/// <summary>
		/// Narrower than LoadMod. It can repoint Character and Option by ValueID and forwards
		/// InitMod to perks whose static ID matches an entry. It never edits Character or Option in
		/// place, never touches the ints, and ignores perk entries that match no existing perk.
		/// </summary>
		public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            			long lstaticObjectID = 0;
            			ReadItem _obj = null;
            			ReadItem arr = null;
            // Character
            if (sr.Exists("Character"))
            {
                _obj = sr.ReadObject("Character");
                if (_obj != null)
                {
                	if (_obj.Exists("ValueID"))
                	{
                    lstaticObjectID = _obj.ReadInt64("ValueID");
                    if (lstaticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(lstaticObjectID))
                        this.Character = (clCharacter)ClassCreator.AllStaticObjects[lstaticObjectID];
               		}
               	}
            }
            // Option
            if (sr.Exists("Option"))
            {
                _obj = sr.ReadObject("Option");
                if (_obj != null)
                {
                	if (_obj.Exists("ValueID"))
                	{
                    lstaticObjectID = _obj.ReadInt64("ValueID");
                    if (lstaticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(lstaticObjectID))
                        Option = (clOption)ClassCreator.AllStaticObjects[lstaticObjectID];
               		}
               	}
            }
            // PositivePerks
            arr = sr.ReadObject("PositivePerks");
            if (arr != null)
            {
                foreach(KeyValuePair<string, ReadItem> kvp_PositivePerks in arr.Fields)
                {
                	long objStaticID = 0;
                    if (kvp_PositivePerks.Value.Exists("StaticObjectID")) objStaticID = kvp_PositivePerks.Value.ReadInt64("StaticObjectID");
                    if (objStaticID != 0)
                    {
                        clPerkType obj = null;
                        foreach(clPerkType tobj in this.PositivePerks)
                        {
                            if (tobj != null && tobj.Static_ObjectID == objStaticID)
                            {
                                obj = tobj;
                                break;
                            }
                        }
                        if (obj != null) 
                        {
                            obj.InitMod(kvp_PositivePerks.Value);
                        }
                    }
                }
            }
            // NegativePerks
            arr = sr.ReadObject("NegativePerks");
            if (arr != null)
            {
                foreach(KeyValuePair<string, ReadItem> kvp_NegativePerks in arr.Fields)
                {
                	long objStaticID = 0;
                    if (kvp_NegativePerks.Value.Exists("StaticObjectID")) objStaticID = kvp_NegativePerks.Value.ReadInt64("StaticObjectID");
                    if (objStaticID != 0)
                    {
                        clPerkType obj = null;
                        foreach(clPerkType tobj in this.NegativePerks)
                        {
                            if (tobj != null && tobj.Static_ObjectID == objStaticID)
                            {
                                obj = tobj;
                                break;
                            }
                        }
                        if (obj != null) 
                        {
                            obj.InitMod(kvp_NegativePerks.Value);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// An empty tag_name falls back to the class name; the result is the text built by the
        /// writer overload.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clChosenOption";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes a named object containing ClassID, references and values. Unlike Save, the three
        /// ints are written even when they are 0. The writer's ObjSet prevents writing a shared
        /// object's body twice.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clChosenOption";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // Deserialize(string, ...) compares this value and reads the fields only when it
            // matches.
            sw.WriteField("ClassID", 3386423654593744144L);
            // Character
            if (this.Character != null)
            {
                if (this.Character.clCharacter_ObjectID != 0)
            	{
            		sw.WriteField("Character.ObjectID", this.Character.clCharacter_ObjectID);
        		}
                else
            	{
                	// The Hash field is written on every occurrence; the object body follows only
                	// when ObjSet does not yet hold that hash, and the hash is added after the
                	// body is written.
                	sw.WriteField("Character.Hash", this.Character.GetHashCode());
                	if (!sw.ObjSet.Contains(this.Character.GetHashCode()))
                	{
                    	this.Character.Serialize(sw, "Character");
                    	sw.ObjSet.Add(this.Character.GetHashCode());
                	}
            	}
            }
            // Option
            if (Option != null)
            {
                if (Option.clOption_ObjectID != 0)
            	{
            		sw.WriteField("Option.ObjectID", Option.clOption_ObjectID);
        		}
                else
            	{
                	sw.WriteField("Option.Hash", Option.GetHashCode());
                	if (!sw.ObjSet.Contains(Option.GetHashCode()))
                	{
                    	Option.Serialize(sw, "Option");
                    	sw.ObjSet.Add(Option.GetHashCode());
                	}
            	}
            }
            sw.WriteField("BonusPriority", BonusPriority);
            sw.WriteField("Chance", Chance);
            sw.WriteField("Weight", Weight);
            // PositivePerks
            if (PositivePerks != null) 
            {
                sw.WriteObject("PositivePerks");
                sw.WriteField("Count", PositivePerks.Count);
                for (int i = 0; i < PositivePerks.Count; i++) 
                {
                    // Null elements write no key at all; Deserialize leaves those slots null
                    // because the list is preallocated with Count nulls.
                    if (PositivePerks[i] != null)
                    {
                        if (PositivePerks[i].clPerkType_ObjectID != 0)
            			{
            				sw.WriteField("PositivePerks[" + i + "].ObjectID", PositivePerks[i].clPerkType_ObjectID);
            			}
                        else
            			{
                    		sw.WriteField("PositivePerks[" + i + "].Hash", PositivePerks[i].GetHashCode());
                    		if (!sw.ObjSet.Contains(PositivePerks[i].GetHashCode()))
                    		{
                        		PositivePerks[i].Serialize(sw, "PositivePerks[" + i + "]");
                        		sw.ObjSet.Add(PositivePerks[i].GetHashCode());
                    		}
            			}
                	}
            	}
                sw.WriteEndObject("PositivePerks");
            }
            // NegativePerks
            if (NegativePerks != null) 
            {
                sw.WriteObject("NegativePerks");
                sw.WriteField("Count", NegativePerks.Count);
                for (int i = 0; i < NegativePerks.Count; i++) 
                {
                    if (NegativePerks[i] != null)
                    {
                        if (NegativePerks[i].clPerkType_ObjectID != 0)
            			{
            				sw.WriteField("NegativePerks[" + i + "].ObjectID", NegativePerks[i].clPerkType_ObjectID);
            			}
                        else
            			{
                    		sw.WriteField("NegativePerks[" + i + "].Hash", NegativePerks[i].GetHashCode());
                    		if (!sw.ObjSet.Contains(NegativePerks[i].GetHashCode()))
                    		{
                        		NegativePerks[i].Serialize(sw, "NegativePerks[" + i + "]");
                        		sw.ObjSet.Add(NegativePerks[i].GetHashCode());
                    		}
            			}
                	}
            	}
                sw.WriteEndObject("NegativePerks");
            }
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns null when there is no root, no object under tag_name, or an object without
        /// fields. If ClassID does not match, a fresh default instance is returned without reading
        /// any fields. The root is freed in finally.
        /// </summary>
        public static clChosenOption Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clChosenOption";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem obj = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                        {
                            clChosenOption res = new clChosenOption();
                            long id = obj.ReadInt64("ClassID");
							if (id == 3386423654593744144L) res.Deserialize(obj, isStatic);
                            return res;
                        }
                    }
                    catch (Exception ee)
                    {
                        throw ee;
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
        /// Resets both references to null and both lists to empty before reading, so this replaces
        /// the object's contents rather than merging. With a null sr the result is that reset
        /// state, and the ints are left alone.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            this.Character = null;
            this.Option = null;
            this.PositivePerks = new List<clPerkType>();
            this.NegativePerks = new List<clPerkType>();
            if (sr != null)
            {
                int hashID = 0;
                long objStaticID = 0;
                ReadItem obj = null;
                // Only with isStatic does the object take a static ID. It is added to
                // AllStaticObjects only when no object already holds that ID, so the first
                // registration is kept.
                if ((sr.Exists("StaticObjectID")) & isStatic)
                {
                    clChosenOption_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clChosenOption_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clChosenOption_ObjectID))
                        ClassCreator.AllStaticObjects[clChosenOption_ObjectID] = this;
                }
                // Character
                if (sr.Exists("Character.ObjectID"))
                {
                    objStaticID = sr.ReadInt64("Character.ObjectID");
                    // ObjectID lookups use ClassCreator.StaticObjects; an unregistered ID leaves
                    // the reference null.
                    if (objStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(objStaticID))
                        this.Character = (clCharacter)ClassCreator.StaticObjects[objStaticID];
                }
                else
                    if (sr.Exists("Character") || sr.Exists("Character.Hash"))
                    {
                        // A known hash reuses the instance already read. Otherwise a new object is
                        // built from the nested "Character" entry and stored under the hash after
                        // its own fields are read.
                        hashID = sr.ReadInt32("Character.Hash");
                        if (hashID != 0 && sr.StringReader.Exists(hashID))
                        {
                            this.Character = (clCharacter)sr.StringReader.Objects[hashID];
                        }
                        else
                        {
                            this.Character = new clCharacter();
                            ReadItem _obj = sr.ReadObject("Character");
                            this.Character.Deserialize(_obj, isStatic);
                            if (hashID != 0)
                                sr.StringReader.Objects[hashID] = this.Character;
                        }
                    }
                // Option
                if (sr.Exists("Option.ObjectID"))
                {
                    objStaticID = sr.ReadInt64("Option.ObjectID");
                    if (objStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(objStaticID))
                        Option = (clOption)ClassCreator.StaticObjects[objStaticID];
                }
                else
                    if (sr.Exists("Option") || sr.Exists("Option.Hash"))
                    {
                        hashID = sr.ReadInt32("Option.Hash");
                        if (hashID != 0 && sr.StringReader.Exists(hashID))
                        {
                            Option = (clOption)sr.StringReader.Objects[hashID];
                        }
                        else
                        {
                            Option = new clOption();
                            ReadItem _obj = sr.ReadObject("Option");
                            Option.Deserialize(_obj, isStatic);
                            if (hashID != 0)
                                sr.StringReader.Objects[hashID] = Option;
                        }
                    }
                // Read unconditionally, matching Serialize, which always writes the three ints.
                BonusPriority = sr.ReadInt32("BonusPriority");
                Chance = sr.ReadInt32("Chance");
                Weight = sr.ReadInt32("Weight");
                // PositivePerks
                obj = sr.ReadObject("PositivePerks");
                if (obj != null)
                {
                        int count = obj.ReadInt32("Count");
                        // Preallocated to Count nulls; each index is filled from its ObjectID or
                        // Hash key, and an index with neither stays null. Example: Count 3 with
                        // keys only for indices 0 and 2 gives [perk, null, perk].
                        this.PositivePerks = new List<clPerkType>(new clPerkType[count]);
                        for (int i = 0; i < count; i++)
                        {
                            if (obj.Exists("PositivePerks[" + i + "].ObjectID"))
                            {
                                objStaticID = obj.ReadInt64("PositivePerks[" + i + "].ObjectID");
                                if (objStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(objStaticID))
                                    this.PositivePerks[i] = (clPerkType)ClassCreator.StaticObjects[objStaticID];
                            }
                            else 
                            if (obj.Exists("PositivePerks[" + i + "]") || obj.Exists("PositivePerks[" + i + "].Hash"))
                            {
                                hashID = obj.ReadInt32("PositivePerks[" + i + "].Hash");
                                if (hashID != 0 && obj.StringReader.Exists(hashID))
                                {
                                    this.PositivePerks[i] = (clPerkType)obj.StringReader.Objects[hashID];
                                }
                                else
                                {
                                    this.PositivePerks[i] = new clPerkType();
                                    ReadItem _obj = obj.ReadObject("PositivePerks[" + i + "]");
                                    this.PositivePerks[i].Deserialize(_obj, isStatic);
                                    if (hashID != 0)
                                        obj.StringReader.Objects[hashID] = this.PositivePerks[i];
                                }
                            }
                        }
                }
                // NegativePerks
                obj = sr.ReadObject("NegativePerks");
                if (obj != null)
                {
                        int count = obj.ReadInt32("Count");
                        // NegativePerks follows the same index-by-index rules as PositivePerks
                        // above.
                        this.NegativePerks = new List<clPerkType>(new clPerkType[count]);
                        for (int i = 0; i < count; i++)
                        {
                            if (obj.Exists("NegativePerks[" + i + "].ObjectID"))
                            {
                                objStaticID = obj.ReadInt64("NegativePerks[" + i + "].ObjectID");
                                if (objStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(objStaticID))
                                    this.NegativePerks[i] = (clPerkType)ClassCreator.StaticObjects[objStaticID];
                            }
                            else 
                            if (obj.Exists("NegativePerks[" + i + "]") || obj.Exists("NegativePerks[" + i + "].Hash"))
                            {
                                hashID = obj.ReadInt32("NegativePerks[" + i + "].Hash");
                                if (hashID != 0 && obj.StringReader.Exists(hashID))
                                {
                                    this.NegativePerks[i] = (clPerkType)obj.StringReader.Objects[hashID];
                                }
                                else
                                {
                                    this.NegativePerks[i] = new clPerkType();
                                    ReadItem _obj = obj.ReadObject("NegativePerks[" + i + "]");
                                    this.NegativePerks[i].Deserialize(_obj, isStatic);
                                    if (hashID != 0)
                                        obj.StringReader.Objects[hashID] = this.NegativePerks[i];
                                }
                            }
                        }
                }
             }
        }
     }
}
