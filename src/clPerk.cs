/*
 * Holds one perk's data: a reference to its perk type, a list of ability items and a few scalar
 * flags. It moves that data through four separate persistence formats: a compact binary stream, a
 * tagged binary stream read by field key, a FileStringSaver item stream and a GStringWriter text
 * form, plus partial mod overlays. In every format a nested clAbilityItem or clPerkType is written
 * either as a static-object ID, looked up in ClassCreator's registries on load, or as a hash key
 * whose full body appears only at its first occurrence, so shared instances come back shared. Each
 * writer has a reader that must consume exactly what it produced, so a change on one side needs
 * the same change on the other. The ProgressCalc sizing pass mirrors Save item by item.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.IO.Compression;
using LogicEngine;

namespace LogicEngine {
	public partial class clPerk : BaseObject, ISerializeBin    {
        /// <summary>
        /// Static hook raised by the parameterless constructor with the new instance. The copy
        /// constructor does not chain to it, so perks made through Clone or new clPerk(other) are
        /// not reported. DeserializeObject and DeserializeObjectVersionSafe build through the
        /// parameterless path, so the hook sees the perk before any field has been read.
        /// </summary>
        public static Action<clPerk> OnObjectCreated;
        /// <summary>
        /// Value returned by Static_ObjectID. Zero means an ordinary instance. Deserialize sets it
        /// only when called with isStatic and the source holds StaticObjectID.
        /// </summary>
        public long clPerk_ObjectID;
        /// <summary>
        /// No copy, clear or serialization method in this class reads or writes Progress, so
        /// CopyFrom, the copy constructor and every save format leave it out.
        /// </summary>
        public int Progress { get; set; }
        public override string ToString()
        {
            return "Perk: " + (PerkType != null ? PerkType.ToString() : "*PerkType null*");
        }
        /// <summary>
        /// A perk with no type counts as broken. ToString reports the same condition with its null
        /// marker.
        /// </summary>
        public bool IsBroken()
        {
            return PerkType == null;
        }
        public void Uncover()
        {
            Visibility = eVisibility.Visible;
        }
        /// <summary>
        /// Held as a shared reference, not an owned copy. CopyFrom, the copy constructor and the
        /// readers assign an already existing instance whenever one is registered, so several perks
        /// can point at the same clPerkType.
        /// </summary>
        public clPerkType PerkType = null;
        /// <summary>
        /// For Value and Possibility, zero acts as the default. Save and CalcMaxSize skip them when
        /// they are zero.
        /// </summary>
        public int Value = 0;
        /// <summary>
        /// The constructors leave this at the enum's default value, and Clear sets it to Hidden.
        /// Save and Serialize omit it when its integer value is zero.
        /// </summary>
        public eVisibility Visibility;
        public int Possibility = 0;
        public bool Inherited = false;
        public bool StableDrop = false;

        public clPerk()
        {
			if (OnObjectCreated != null) OnObjectCreated(this);
        }
        /// <summary>
        /// Base entries are always gathered shallowly, because false is passed to the base whatever
        /// goInDeep is. Only the perk type is expanded recursively, and only when goInDeep is set.
        /// A null PerkType adds nothing.
        /// </summary>
        public override void GetFieldList(List<Object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
            if (PerkType != null)
            {
                list.Add(PerkType);
                if (goInDeep) PerkType.GetFieldList(list, goInDeep);
            }
        }
		/// <summary>
		/// Unlike GetFieldList, this passes goInDeep to the base call as well as to the perk type's
		/// own ability list.
		/// </summary>
		public override void GetAbilityFieldList(List<Object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
			if (PerkType != null)
			{
				list.Add(PerkType);
				if (goInDeep) PerkType.GetAbilityFieldList(list, goInDeep);
			}
		}
		~clPerk()
        {
        }

        /// <summary>
        /// Overwrites this perk shallowly. Afterwards this perk shares obj's AbItems list instance
        /// and PerkType reference, and it copies obj's ID, so both report the same ID and adding to
        /// one list changes the other. A null obj leaves this perk untouched.
        /// </summary>
        public void CopyFrom(clPerk obj)
        {
            if (obj == null) return;
            ID = obj.ID;
            AbItems = obj.AbItems;
            PerkType = obj.PerkType;
            Value = obj.Value;
            Visibility = obj.Visibility;
            Possibility = obj.Possibility;
            Inherited = obj.Inherited;
            StableDrop = obj.StableDrop;
        }
        /// <summary>
        /// Copy used by Clone. The new perk gets a fresh ID from Uin.NewUIN and its own AbItems
        /// list. Entries registered in ClassCreator.StaticObjects are shared, other entries are
        /// cloned through the clAbilityItem copy constructor, and null entries stay at their
        /// positions so indexes match the source. PerkType is assigned as is in both branches of
        /// its check. With a null obj the method returns before setting anything.
        /// </summary>
        public clPerk(clPerk obj)
        {
            if (obj == null) return;
            ID = Uin.NewUIN;
            if (obj.AbItems != null)
            {
                AbItems = new List<clAbilityItem>();
                for (int I = 0; I <= obj.AbItems.Count - 1; I++)
                {
                    if (obj.AbItems[I] != null)
                    {
                        // Static status is decided here by looking the item's Static_ObjectID up
                        // in the registry. The serializers instead test that ID for being
                        // non-zero.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[I].Static_ObjectID))
                        {
                            AbItems.Add(obj.AbItems[I]);
                        }
                        else
                        {
                            AbItems.Add(new clAbilityItem(obj.AbItems[I]));
                        }
                    }
                    else AbItems.Add(null);
                }
            }
            else AbItems = null;
            
            if (obj.PerkType != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.PerkType.Static_ObjectID))
                {
                    PerkType = obj.PerkType;
                }
				else
                {
                    PerkType = obj.PerkType;
                }
            }
            else PerkType = null;
            
            Value = obj.Value;
            Visibility = obj.Visibility;
            Possibility = obj.Possibility;
            Inherited = obj.Inherited;
            StableDrop = obj.StableDrop;
        }
        /// <summary>
        /// Resets the fields declared here and then calls BaseObject.Clear. AbItems is not reset by
        /// the lines in this method.
        /// </summary>
        public override void Clear()
        {
            PerkType = null;
            Value = 0;
            Visibility = eVisibility.Hidden;
            Possibility = 0;
            Inherited = false;
            StableDrop = false;
            base.Clear();
        }
        public clPerk Clone()
        {
            return new clPerk(this);
        }
        /// <summary>
        /// Exposes clPerk_ObjectID through the base-class contract. The serializers here use this
        /// contract on nested objects to tell static objects (non-zero) from ordinary ones.
        /// </summary>
        public override long Static_ObjectID
        {
            get
            {
                return clPerk_ObjectID;
            }
        }
        public override string EditorObjectName
        {
            get;
            set;
        }

        #region FileSerialize
        /// <summary>
        /// The file and zip wrappers all lead to SerializeBin(GBufferWriter). The Zip variants pass
        /// the finished bytes through Utils.CompressData, so the matching reader must call
        /// DecompressData before parsing.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// The returned bytes begin with the clPerk header string. Every byte[] reader here skips
        /// that string before reading fields.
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
        /// Compact format that depends on order: header string, ID, AbItems, PerkType, then Value,
        /// Visibility as int, Possibility, Inherited and StableDrop. DeserializeBin(GBufferReader)
        /// reads back exactly this sequence, so inserting, removing or reordering a write here
        /// makes existing streams unreadable unless the reader changes the same way.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clPerk");
            bw.Write(ID);

            // A list is written as -1 when null, otherwise as its count followed by one tagged
            // entry per element. An entry is -1 for null, -2 followed by a long static ID, or the
            // HashID followed by the body on first sight. For example, [A, A, null] with A
            // non-static and HashID 57 writes 3, 57, A's body, 57, -1.
            if (AbItems == null) bw.Write(-1); else
            {
                bw.Write(AbItems.Count);
                for (int I = 0; I <= AbItems.Count - 1; I++)
                {
                    if (AbItems[I] == null) bw.Write(-1); else
                    {
                        if (AbItems[I].Static_ObjectID != 0) // is staticObject
                        {
                            bw.Write(-2);
                            bw.Write(AbItems[I].Static_ObjectID);
                        }
                        else // is not staticObject
                        {
                            int idx = AbItems[I].HashID;
                            bw.Write(idx);
                            // The writer remembers each HashID it has emitted, so a later
                            // reference writes only the key. The reader resolves that key with
                            // GetReadObject to the instance it created at the first occurrence.
                            if (!bw.ContainSavedObject(idx))
                            {
                                bw.AddToSaveObject(idx);
                                AbItems[I].SerializeBin(bw);
                            }
                        }
                    }
                }
            }
            
            // PerkType uses the same single-entry tagging as a list element: -1, or -2 plus the
            // static ID, or the HashID plus the body on its first occurrence.
            if (PerkType == null) bw.Write(-1); else
            {
                if (PerkType.Static_ObjectID != 0) // is staticObject
                {
                    bw.Write(-2);
                    bw.Write(PerkType.Static_ObjectID);
                }
                else // is not staticObject
                {
                    int idx = PerkType.HashID;
                    bw.Write(idx);
                    if (!bw.ContainSavedObject(idx))
                    {
                        bw.AddToSaveObject(idx);
                        PerkType.SerializeBin(bw);
                    }
                }
            }
            
            // Visibility is stored as its underlying int, so renumbering eVisibility members
            // changes what existing streams mean.
            bw.Write(Value);
            bw.Write((int)Visibility);
            bw.Write(Possibility);
            bw.Write(Inherited);
            bw.Write(StableDrop);
        }
        /// <summary>
        /// Wrappers for the tagged format. Their output must be read back by the VersionSafe
        /// readers, not by DeserializeBin, because the framing differs.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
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
        /// Tagged format. After the header and the field count, each field is written as two keys
        /// from Utils.GetHash, an int slot and the value. The slot is first written with its own
        /// position and then overwritten with the position where the field's data ends, so a reader
        /// that does not know the field can jump past it. For example, if the slot sits at 120 and
        /// the data ends at 133, the slot ends up holding 133. The count of 8 must equal the number
        /// of field blocks below.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clPerk");
            bw.Write(8); //Fields count
            int l, ll;

			// Each block starts with its hash key. The name/type key follows as a fallback for
			// readers that lack the hash key.
			bw.Write(Utils.GetHash(3567536618255688389, 8));
            bw.Write(Utils.GetHash("ID", "long"));
			l = bw.Position;
            bw.Write(l);
            bw.Write(ID);
            ll = bw.Position;
            // Seeks back to the slot, stores the end position, then returns to the end so the next
            // field is appended instead of overwriting this one.
            bw.Position = l;
            bw.Write(ll);
            bw.Position = ll;

            bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			l = bw.Position;
            bw.Write(l);
            // Nested items are written in their versioned form, matching the versioned reads in
            // the ReadField entries.
            if (AbItems == null) bw.Write(-1); else
            {
                bw.Write(AbItems.Count);
                for (int I = 0; I <= AbItems.Count - 1; I++)
                {
                    if (AbItems[I] == null) bw.Write(-1); else
                    {
                        if (AbItems[I].Static_ObjectID != 0) // is staticObject
                        {
                            bw.Write(-2);
                            bw.Write(AbItems[I].Static_ObjectID);
                        }
                        else // is not staticObject
                        {
                            int idx = AbItems[I].HashID;
                            bw.Write(idx);
                            if (!bw.ContainSavedObject(idx))
                            {
                                bw.AddToSaveObject(idx);
                                AbItems[I].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }
            ll = bw.Position;
            bw.Position = l;
            bw.Write(ll);
            bw.Position = ll;

            // Same backfilled-slot framing as the list. PerkType uses the -1/-2/HashID tagging,
            // and a first-occurrence body is written in versioned form.
            bw.Write(Utils.GetHash(6467775889194520556, 4504205602346438174));
            bw.Write(Utils.GetHash("PerkType", "clPerkType"));
			l = bw.Position;
            bw.Write(l);
            if (PerkType == null) bw.Write(-1); else
            {
                if (PerkType.Static_ObjectID != 0) // is staticObject
                {
                    bw.Write(-2);
                    bw.Write(PerkType.Static_ObjectID);
                }
                else // is not staticObject
                {
                    int idx = PerkType.HashID;
                    bw.Write(idx);
                    if (!bw.ContainSavedObject(idx))
                    {
                        bw.AddToSaveObject(idx);
                        PerkType.SerializeBinVersionSafe(bw);
                    }
                }
            }
            ll = bw.Position;
            bw.Position = l;
            bw.Write(ll);
            bw.Position = ll;

            bw.Write(Utils.GetHash(7008207844541541636, 1));
            bw.Write(Utils.GetHash("Value", "int"));
			l = bw.Position;
            bw.Write(l);
            bw.Write(Value);
            ll = bw.Position;
            bw.Position = l;
            bw.Write(ll);
            bw.Position = ll;

            bw.Write(Utils.GetHash(7818855777500370693, 4882531350087627612));
            bw.Write(Utils.GetHash("Visibility", "eVisibility"));
			l = bw.Position;
            bw.Write(l);
            bw.Write((int)Visibility);
            ll = bw.Position;
            bw.Position = l;
            bw.Write(ll);
            bw.Position = ll;

            bw.Write(Utils.GetHash(7242630125562099768, 1));
            bw.Write(Utils.GetHash("Possibility", "int"));
			l = bw.Position;
            bw.Write(l);
            bw.Write(Possibility);
            ll = bw.Position;
            bw.Position = l;
            bw.Write(ll);
            bw.Position = ll;

            bw.Write(Utils.GetHash(2126577163151283858, 3));
            bw.Write(Utils.GetHash("Inherited", "bool"));
			l = bw.Position;
            bw.Write(l);
            bw.Write(Inherited);
            ll = bw.Position;
            bw.Position = l;
            bw.Write(ll);
            bw.Position = ll;

            bw.Write(Utils.GetHash(3995607756637251988, 3));
            bw.Write(Utils.GetHash("StableDrop", "bool"));
			l = bw.Position;
            bw.Write(l);
            bw.Write(StableDrop);
            ll = bw.Position;
            bw.Position = l;
            bw.Write(ll);
            bw.Position = ll;
        }

        /// <summary>
        /// When the file does not exist, nothing happens and the perk keeps its current values. The
        /// zip variant below behaves the same way.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Discards the header string written by SerializeBin before handing over to the field
        /// reader. The header text is not compared with clPerk.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader bw = new GBufferReader(data))
            {
                bw.ReadString();
                DeserializeBin(bw);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            byte[] data2 = Utils.DecompressData(data);
            using (GBufferReader bw = new GBufferReader(data2))
            {
                bw.ReadString();
                DeserializeBin(bw);
            }
        }
        /// <summary>
        /// Reads in the same order SerializeBin writes. Nested objects that are not static are read
        /// through DeserializeBin after a class-name string. The name picks the concrete
        /// type through ClassCreator.Create, and a name that does not produce a clAbilityItem or
        /// clPerkType gives null.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            string className = "";
            int readState = 0;
            int readCount = 0;
            // The caller has already consumed the header string, so the stream is positioned at
            // the ID.
            ID = br.ReadInt64();
            readCount = br.ReadInt32();
            if (readCount == -1) AbItems = null; else
            {
                AbItems = new List<clAbilityItem>();
                for (int I = 0; I <= readCount - 1; I++)
                {
                    readState = br.ReadInt32();
                    if (readState == -1) AbItems.Add(null); else
                    {
                        if (readState == -2) // is staticObject
                        {
                            long staticObjectID = br.ReadInt64();
                            // A static ID that is zero or not registered in
                            // ClassCreator.StaticObjects gives a null entry, not an error. The
                            // slot is still added, so indexes stay aligned with the writer's list.
                            if ((staticObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
                            {
                                AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticObjectID]);
                            }
                            else
                            {
                                AbItems.Add(null);
                            }
                        }
                        else // is not staticObject
                        {
                            if (br.ContainReadObject(readState))
                            {
                                AbItems.Add((clAbilityItem)br.GetReadObject(readState));
                            }
                            else
                            {
                                className = br.ReadString();
                                var obj = ClassCreator.Create(className) as clAbilityItem;
                                if (obj != null)
                                {
                                    // The new object is registered under its key before its body
                                    // is read. Any later entry with the same key, including one
                                    // inside its own body, therefore resolves to this same
                                    // instance.
                                    br.AddToReadObject(readState, obj);
                                    obj.DeserializeBin(br);
                                }
                                AbItems.Add(obj);
                            }
                        }
                    }
                }
            }
            readState = br.ReadInt32();
            if (readState == -1) PerkType = null; else
            {
                if (readState == -2) // is staticObject
                {
                    long staticObjectID = br.ReadInt64();
                    if ((staticObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
                    {
                        PerkType = (clPerkType)ClassCreator.StaticObjects[staticObjectID];
                    }
                    else
                    {
                        PerkType = null;
                    }
                }
                else // is not staticObject
                {
                    if (br.ContainReadObject(readState))
                    {
                        PerkType = (clPerkType)br.GetReadObject(readState);
                    }
                    else
                    {
                        PerkType = ClassCreator.Create(br.ReadString()) as clPerkType;
                        if (PerkType != null)
                        {
                            br.AddToReadObject(readState, PerkType);
                            PerkType.DeserializeBin(br);
                        }
                    }
                }
            }
            Value = br.ReadInt32();
            Visibility = (eVisibility)br.ReadInt32();
            Possibility = br.ReadInt32();
            Inherited = br.ReadBool();
            StableDrop = br.ReadBool();
        }
        public static clPerk DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Builds the perk through the parameterless constructor, so OnObjectCreated fires before
        /// any data is read. The caller must already have consumed the header string, as the byte[]
        /// overload does.
        /// </summary>
        public static clPerk DeserializeObject(GBufferReader br)
        {
            clPerk obj = new clPerk();
            obj.DeserializeBin(br);
            return obj;
        }
        /// <summary>
        /// Reads the field count, then that many tagged fields in stream order. Any exception is
        /// caught, logged through LogicEngine.Error and reported as false. Fields read before the
        /// failure keep their new values and later fields keep their old ones, so the perk can end
        /// up partly updated.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // + Try-Catch for app don't hang after an exception
            var result = true;
            try
            {
                int fieldCount = br.ReadInt32();
                for (int i = 0; i < fieldCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                result = false;
                LogicEngine.Error.AddError(ex.Message);
            }
            return result;
        }
		/// <summary>
		/// The target perk is a parameter because the ReadField table is static and shared by all
		/// instances.
		/// </summary>
		delegate void DReadclPerkField(GBufferReader br, clPerk obj);

		/// <summary>
		/// Maps a field key to its reader. The static constructor fills it once, before any
		/// instance uses it.
		/// </summary>
		static Dictionary<string, DReadclPerkField> ReadField = new Dictionary<string, DReadclPerkField>();

		/// <summary>
		/// Registers every field under both of its keys, so DeserializeFieldVersionSafe finds the
		/// same reader through either key. The name/type strings here must stay identical to those
		/// given to Utils.GetHash in SerializeBinVersionSafe, or the fallback lookup stops
		/// matching.
		/// </summary>
		static clPerk()
		{
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)] = (GBufferReader br, clPerk obj) => { obj.ID = br.ReadInt64(); };
			// Mirrors the list framing written by SerializeBinVersionSafe. Each non-static body
			// follows its class-name string, is registered under its key before being read, and is
			// read with DeserializeBinVersionSafe.
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = (GBufferReader br, clPerk obj) =>
			{
				int readState = 0, readCount = 0;

				readCount = br.ReadInt32();
				if (readCount == -1) obj.AbItems = null; else
				{
					obj.AbItems = new List<clAbilityItem>();
					for (int I = 0; I <= readCount - 1; I++)
					{
						readState = br.ReadInt32();
						if (readState == -1) obj.AbItems.Add(null); else
						{
							if (readState == -2) // is staticObject
							{
								long staticObjectID = br.ReadInt64();
								if ((staticObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
								{
									obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticObjectID]);
								}
								else
								{
									obj.AbItems.Add(null);
								}
							}
							else // is not staticObject
							{
								if (br.ContainReadObject(readState))
								{
									obj.AbItems.Add((clAbilityItem)br.GetReadObject(readState));
								}
								else
								{
									var obj2 = ClassCreator.Create(br.ReadString()) as clAbilityItem;
									if (obj2 != null)
									{
										br.AddToReadObject(readState, obj2);
										obj2.DeserializeBinVersionSafe(br);
									}
									obj.AbItems.Add(obj2);
								}
							}
						}
					}
				}
			};
			// Same tagging for the single PerkType reference. A static ID that is zero or
			// unregistered leaves PerkType null.
			ReadField[Utils.GetHash("PerkType", "clPerkType")] = ReadField[Utils.GetHash(6467775889194520556, 4504205602346438174)] = (GBufferReader br, clPerk obj) =>
			{
				int readState = 0;

				readState = br.ReadInt32();
				if (readState == -1) obj.PerkType = null; else
				{
					if (readState == -2) // is staticObject
					{
						long staticObjectID = br.ReadInt64();
						if ((staticObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
						{
							obj.PerkType = (clPerkType)ClassCreator.StaticObjects[staticObjectID];
						}
						else
						{
							obj.PerkType = null;
						}
					}
					else // is not staticObject
					{
						if (br.ContainReadObject(readState))
						{
							obj.PerkType = (clPerkType)br.GetReadObject(readState);
						}
						else
						{
							obj.PerkType = ClassCreator.Create(br.ReadString()) as clPerkType;
							if (obj.PerkType != null)
							{
								br.AddToReadObject(readState, obj.PerkType);
								obj.PerkType.DeserializeBinVersionSafe(br);
							}
						}
					}
				}
			};
			ReadField[Utils.GetHash("Value", "int")] = ReadField[Utils.GetHash(7008207844541541636, 1)] = (GBufferReader br, clPerk obj) => { obj.Value = br.ReadInt32(); };
			ReadField[Utils.GetHash("Visibility", "eVisibility")] = ReadField[Utils.GetHash(7818855777500370693, 4882531350087627612)] = (GBufferReader br, clPerk obj) => { obj.Visibility = (eVisibility)br.ReadInt32(); };
			ReadField[Utils.GetHash("Possibility", "int")] = ReadField[Utils.GetHash(7242630125562099768, 1)] = (GBufferReader br, clPerk obj) => { obj.Possibility = br.ReadInt32(); };
			ReadField[Utils.GetHash("Inherited", "bool")] = ReadField[Utils.GetHash(2126577163151283858, 3)] = (GBufferReader br, clPerk obj) => { obj.Inherited = br.ReadBool(); };
			ReadField[Utils.GetHash("StableDrop", "bool")] = ReadField[Utils.GetHash(3995607756637251988, 3)] = (GBufferReader br, clPerk obj) => { obj.StableDrop = br.ReadBool(); };
		}

        /// <summary>
        /// Each field block starts with the hash key, then the name/type key held in className,
        /// then the end position stored by the writer. Lookup tries the hash key first, then the
        /// name/type key. When neither is known, the reader jumps to the stored end position. An
        /// unknown field therefore adds two log entries but does not stop the remaining fields from
        /// loading.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
			var idx = br.ReadString();
            var className = br.ReadString();
            var length = br.ReadInt32();

			if (ReadField.ContainsKey(idx)) ReadField[idx](br, this);
			else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clPerk." + className + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(className)) ReadField[className](br, this);
				else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clPerk." + className + " not found. Goto next field.");
                    br.Position = length;
                }
            }
        }
        /// <summary>
        /// Both file readers ignore a missing file. The zip variant decompresses the whole file
        /// before parsing it.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// The byte[] overloads discard the header string and ignore the bool result, so a failure
        /// shows only in the error log.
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
        public static clPerk DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// Parameterless construction raises OnObjectCreated first. The returned perk may be only
        /// partly filled if DeserializeBinVersionSafe failed.
        /// </summary>
        public static clPerk DeserializeObjectVersionSafe(GBufferReader br)
        {
            clPerk obj = new clPerk();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        #endregion

        /// <summary>
        /// Pre-counts the items Save will write, one increment per FSItem. That is one for the
        /// opening item, one per non-default scalar, two for the list's opening item and Count, one
        /// per static, null or repeated entry, one for the list's closing item and one for the
        /// final closing item. A nested non-static object is counted by its own CalcMaxSize the
        /// first time its hash code enters pc.ObjSet, matching Save's de-duplication through
        /// fs.ObjSet. Any condition changed in Save must change here too.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (ID != 0) pc.IncMax(1);
            if (AbItems != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int I = 0; I < AbItems.Count; I++)
                {
                    if (AbItems[I] != null)
                    {
                        if (AbItems[I].clAbilityItem_ObjectID != 0) // is staticObject
                        {
                            pc.IncMax(1);
                        }
                        else // is not staticObject
                        {
                            if (!pc.ObjSet.Contains(AbItems[I].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[I].GetHashCode());
                                AbItems[I].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (PerkType != null)
            {
                if (PerkType.clPerkType_ObjectID != 0) // is staticObject
                {
                    pc.IncMax(1);
                }
                else // is not staticObject
                {
                    if (!pc.ObjSet.Contains(PerkType.GetHashCode()))
                    {
                        pc.ObjSet.Add(PerkType.GetHashCode());
                        PerkType.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
            }
            if (Value != 0) pc.IncMax(1);
            if (((int)Visibility) != 0) pc.IncMax(1);
            if (Possibility != 0) pc.IncMax(1);
            if (Inherited) pc.IncMax(1);
            if (StableDrop) pc.IncMax(1);
            pc.MaxValue++;
        }
        /// <summary>
        /// Builds the whole item stream in memory and writes it in one call, whereas SaveStr passes
        /// the file name to FileStringSaver. The sizing pass runs only when a ProgressCalc is
        /// given, and it runs before saving so the total is set before the first item is written.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] fileData = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The top-level item carries this class's ID string and the perk's hash code as a
                // uint. Load skips this header because its FieldID matches none of the field
                // cases.
                Save(fs, "clPerk", "15C227E73E7AF299", ((uint)GetHashCode()).ToString());
                fileData = fs.ToArray();
            }
            File.WriteAllBytes(fileName, fileData);
        }
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clPerk", "15C227E73E7AF299", ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Writes an opening 'O' item, the fields, and a closing 'E' item. An empty objID, as used
        /// for list elements, gives a minimal opening item. Scalars at 0 or false are left out
        /// entirely, and Load does not reset missing fields, so loading into a perk that is not
        /// fresh can keep old values.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "15C227E73E7AF299", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }
            if (ID != 0)
            {
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
            }
            if (AbItems != null)
            {
				// The list is framed by an 'O' item and an 'E' item that share the AbItems
				// FieldID, with the Count item first. Load uses that FieldID to find the end of
				// the list.
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
                for (int I = 0; I < AbItems.Count; I++)
                {
                    // Each element becomes exactly one entry: a 'P' item with StaticID, a nested
                    // object written the first time its hash code is seen, a 'P' item carrying
                    // only Hash for a repeat, or a 'P' item whose Value is null. Load matches
                    // elements by position, not by the indexed Name.
                    if (AbItems[I] != null)
                    {
                        if (AbItems[I].clAbilityItem_ObjectID != 0) // is staticObject
                        {
                            fs.Write(new FSItem('P') { Name = "AbItems[" + I + "]", StaticID = AbItems[I].clAbilityItem_ObjectID.ToString() });
                        }
                        else // is not staticObject
                        {
                            if (!fs.ObjSet.Contains(AbItems[I].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[I].GetHashCode());
                                AbItems[I].Save(fs, "AbItems[" + I + "]", "", ((uint)AbItems[I].GetHashCode()).ToString());
                            }
                            else fs.Write(new FSItem('P') { Name = "AbItems[" + I + "]", Hash = ((uint)AbItems[I].GetHashCode()).ToString() });
                        }
                    }
                    else fs.Write(new FSItem('P') { Name = "AbItems[" + I + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }
			// A null PerkType writes nothing, so after Load the field keeps whatever value it had
			// before.
			if (PerkType != null)
			{
				if (PerkType.clPerkType_ObjectID != 0) // is staticObject
				{
					fs.Write(new FSItem('P') { Name = "PerkType", ClassID = "3E8227218B2F0E1E", FieldType = "Class", FieldID = "59C227E74A468FEC", StaticID = PerkType.clPerkType_ObjectID.ToString() });
				}
				else // is not staticObject
				{
					if (!fs.ObjSet.Contains(PerkType.GetHashCode()))
					{
						fs.ObjSet.Add(PerkType.GetHashCode());
						PerkType.Save(fs, "PerkType", "59C227E74A468FEC", ((uint)PerkType.GetHashCode()).ToString());
					}
					else fs.Write(new FSItem('P') { Name = "PerkType", Hash = ((uint)PerkType.GetHashCode()).ToString(), ClassID = "3E8227218B2F0E1E", FieldType = "Class", FieldID = "59C227E74A468FEC" });
				}
			}

			if (Value != 0)
			{
				fs.Write(new FSItem('P') { Name = "Value", FieldType = "Int", FieldID = "614227E74E012D04", Value = Value.ToString() });
			}
			if ((int)Visibility != 0)
			{
				// Visibility is stored by member name, so renaming an eVisibility member stops old
				// files from mapping to it, while renumbering members does not affect them.
				fs.Write(new FSItem('P') { Name = "Visibility", FieldID = "6C8227E74FEB9705", FieldType = "Enum", ClassID = "43C23C64E6AE735C", Value = Visibility.ToString() });
			}
			if (Possibility != 0)
			{
				fs.Write(new FSItem('P') { Name = "Possibility", FieldType = "Int", FieldID = "6482FDB9E1ABF838", Value = Possibility.ToString() });
			}
			if (Inherited)
            {
                fs.Write(new FSItem('P') { Name = "Inherited", FieldType = "Bool", FieldID = "1D831EA9AD171692", Value = Inherited.ToString() });
            }
            if (StableDrop)
            {
                fs.Write(new FSItem('P') { Name = "StableDrop", FieldType = "Bool", FieldID = "37734015C428A994", Value = StableDrop.ToString() });
            }
            // Load returns at the first 'E' item it reads at its own level, so this closing item
            // ends the Load call that reads this object.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// A missing file is ignored. Otherwise the whole file is read into memory before parsing,
        /// whereas LoadStr lets FileStringLoader open the file by name.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] fileData = File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(fileData, prg))
                {
                    Load(fs);
                }
            }
        }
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
        /// Reads items until an 'E' item closes this object or the stream ends. Each item is routed
        /// by its FieldID. The opening header and any item whose FieldID is not listed fall through
        /// the switch and are ignored, and every case ends with continue to read the next item.
        /// </summary>
        public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem fsItem = sr.Read();
				switch (fsItem.Mode)
				{
					case 'E':
						return;
				}
				switch (fsItem.FieldID)
				{
					case "31826FA7165422C5": // ID
						// When the stored FieldType does not match, the value is not converted.
						// Items are instead skipped until an 'E' item with the same FieldID or the
						// end of the stream. The same check-or-skip pattern repeats for every
						// field below.
						if (fsItem.FieldType == "Long")
						{
							FSItem item = fsItem;
							if (!(item.Mode == 'E' && item.FieldID == "31826FA7165422C5"))
							{
								ID = item.AsLong();
							}
						}
						else
						{
							FSItem item = fsItem;
							if (!(item.Mode == 'E' && item.FieldID == "31826FA7165422C5"))
							{
								while (true)
								{
									item = sr.Read();
									if ((item.Mode == 'E' && item.FieldID == "31826FA7165422C5") || sr.EndFile) break;
								}
							}
						}
						continue;
					case "1759FEC925AAF072": // AbItems
						{
							FSItem item = fsItem;
							// The list is accepted only when its opening item declares a List of
							// Class with the expected ClassID. Otherwise the skip loop below
							// discards everything up to the list's closing item.
							if ((fsItem.ListType == "List") && (fsItem.FieldType == "Class") && (fsItem.ClassID == "3B59FE6DC544EA69"))
							{
								// + read Count of output items in list
								item = sr.Read();
								int count;
								// If Count does not parse, count stays 0 and the list is empty.
								// The list is pre-filled with count nulls so elements can be set
								// by index. For example, Count 3 with a static entry, a repeat and
								// a null entry gives [registered static item, earlier loaded item,
								// null].
								int.TryParse(item.Value, out count);
								AbItems = new List<clAbilityItem>(new clAbilityItem[count]);

								for (int I = 0; I < count; I++)
								{
									item = sr.Read();
									// Meeting the list's closing item early stops the filling. The
									// remaining slots stay null, and the check below sees that the
									// closing item is already consumed.
									if (item.Mode == 'E' && item.FieldID == "1759FEC925AAF072") break;
									else
									{
										string fieldIDValue = "";
										long staticObjectID = 0;
										uint hashKey = 0;
										clAbilityItem listValue = null;
										// + !!! Restore Static Objects
										fieldIDValue = item.StaticID;
										// Resolution order: a StaticID found in
										// ClassCreator.StaticObjects, then a Hash already in
										// sr.Objects, then a nested 'O' object loaded fresh. A 'P'
										// item that matches neither, such as one written with
										// Value null, leaves the slot null.
										if (!string.IsNullOrEmpty(fieldIDValue)) fieldIDValue = fieldIDValue.Trim();
										if (!(string.IsNullOrWhiteSpace(fieldIDValue) || (fieldIDValue == "0"))) long.TryParse(fieldIDValue, out staticObjectID);
										if ((staticObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(staticObjectID)) listValue = (clAbilityItem)ClassCreator.StaticObjects[staticObjectID];
										else
										{
											fieldIDValue = item.Hash;
											if (!string.IsNullOrEmpty(fieldIDValue)) fieldIDValue = fieldIDValue.Trim();
											if (!(string.IsNullOrWhiteSpace(fieldIDValue) || (fieldIDValue == "0"))) uint.TryParse(fieldIDValue, out hashKey);
											if ((hashKey != 0) && (sr.Exists(hashKey)))
											{
												listValue = (clAbilityItem)sr.Objects[hashKey];
											}
											else
											{
												if (item.Mode != 'P')
												{
													listValue = new clAbilityItem();
													// The new item is registered under its hash before
													// its body is loaded, so later repeats of that hash,
													// including any inside its own body, resolve to this
													// instance.
													if (hashKey != 0) sr.Objects[hashKey] = listValue;
													listValue.Load(sr);
												}
											}
										}
										AbItems[I] = listValue;
									}
								}
							}
                            // After count elements, the list's own closing item is still unread,
                            // because each nested Load consumes only its own closing item. This
                            // loop reads up to it, and it also serves as the skip path when the
                            // list header did not match.
                            if (!(item.Mode == 'E' && item.FieldID == "1759FEC925AAF072"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if ((item.Mode == 'E' && item.FieldID == "1759FEC925AAF072") || sr.EndFile) break;
                                }
                            }
						}
						continue;
					case "59C227E74A468FEC": // PerkType
						// PerkType arrives either as a 'P' item carrying StaticID or Hash, or as
						// the opening item of the nested object that Save writes with this FieldID
						// as objID. The same resolution order as for list elements applies.
						if ((fsItem.FieldType == "Class") && (fsItem.ClassID == "3E8227218B2F0E1E"))
						{
							FSItem item = fsItem;
							if (!(item.Mode == 'E' && item.FieldID == "59C227E74A468FEC"))
							{
                                string fieldIDValue = "";
                                long staticObjectID = 0;
                                uint hashKey = 0;
								clPerkType fieldValue = null;
								// + !!! Restore Static Objects
								fieldIDValue = item.StaticID;
								if (!string.IsNullOrEmpty(fieldIDValue)) fieldIDValue = fieldIDValue.Trim();
								if (!(string.IsNullOrWhiteSpace(fieldIDValue) || (fieldIDValue == "0"))) long.TryParse(fieldIDValue, out staticObjectID);
								if ((staticObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(staticObjectID)) fieldValue = (clPerkType)ClassCreator.StaticObjects[staticObjectID];
								else
								{
									// + otherwise
									fieldIDValue = item.Hash;
									if (!string.IsNullOrEmpty(fieldIDValue)) fieldIDValue = fieldIDValue.Trim();
									if (!(string.IsNullOrWhiteSpace(fieldIDValue) || (fieldIDValue == "0"))) uint.TryParse(fieldIDValue, out hashKey);
									if ((hashKey != 0) && (sr.Exists(hashKey)))
									{
										fieldValue = (clPerkType)sr.Objects[hashKey];
									}
									else
									{
										// A 'P' item whose hash has not been seen before leaves
										// fieldValue null, so PerkType is set to null below.
										if (item.Mode != 'P')
										{
											// + Если объект есть в списке загруженных, то выводим в поле класса,
											// + иначе загржуем его первый раз
											fieldValue = new clPerkType();
											if (hashKey != 0) sr.Objects[hashKey] = fieldValue;
											fieldValue.Load(sr);
										}
									}
								}
								PerkType = fieldValue;
							}
						}
						else
						{
							FSItem item = fsItem;
                            if (!(item.Mode == 'E' && item.FieldID == "59C227E74A468FEC"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if ((item.Mode == 'E' && item.FieldID == "59C227E74A468FEC") || sr.EndFile) break;
                                }
                            }
						}
						continue;
					case "614227E74E012D04": // Value
						if (fsItem.FieldType == "Int")
						{
							FSItem item = fsItem;
							if (!(item.Mode == 'E' && item.FieldID == "614227E74E012D04"))
							{
								Value = item.AsInt();
							}
						}
						else
						{
							FSItem item = fsItem;
							if (!(item.Mode == 'E' && item.FieldID == "614227E74E012D04"))
							{
								while (true)
								{
									item = sr.Read();
									if ((item.Mode == 'E' && item.FieldID == "614227E74E012D04") || sr.EndFile) break;
								}
							}
						}
						continue;
					case "6C8227E74FEB9705": // Visibility
						if ((fsItem.FieldType == "Enum") && (fsItem.ClassID == "43C23C64E6AE735C"))
						{
							FSItem item = fsItem;
							if (!(item.Mode == 'E' && item.FieldID == "6C8227E74FEB9705"))
							{
								// An empty Value keeps Hidden. Otherwise the text goes through
								// Enum.TryParse, which accepts member names as written by Save and
								// also numeric strings.
								eVisibility fieldValue = eVisibility.Hidden;
								if (!string.IsNullOrEmpty(item.Value)) Enum.TryParse(item.Value, out fieldValue);
								Visibility = fieldValue;
							}
						}
						else
						{
							FSItem item = fsItem;
							if (!(item.Mode == 'E' && item.FieldID == "6C8227E74FEB9705"))
							{
								while (true)
								{
									item = sr.Read();
									if ((item.Mode == 'E' && item.FieldID == "6C8227E74FEB9705") || sr.EndFile) break;
								}
							}
						}
						continue;
					case "6482FDB9E1ABF838": // Possibility
						if (fsItem.FieldType == "Int")
						{
							FSItem item = fsItem;
							if (!(item.Mode == 'E' && item.FieldID == "6482FDB9E1ABF838"))
							{
								Possibility = item.AsInt();
							}
						}
						else
						{
							FSItem item = fsItem;
							if (!(item.Mode == 'E' && item.FieldID == "6482FDB9E1ABF838"))
							{
								while (true)
								{
									item = sr.Read();
									if ((item.Mode == 'E' && item.FieldID == "6482FDB9E1ABF838") || sr.EndFile) break;
								}
							}
						}
						continue;
					case "1D831EA9AD171692": // Inherited
						if (fsItem.FieldType == "Bool")
						{
							FSItem item = fsItem;
							if (!(item.Mode == 'E' && item.FieldID == "1D831EA9AD171692"))
							{
								Inherited = item.AsBool();
							}
						}
						else
						{
							FSItem item = fsItem;
							if (!(item.Mode == 'E' && item.FieldID == "1D831EA9AD171692"))
							{
								while (true)
								{
									item = sr.Read();
									if ((item.Mode == 'E' && item.FieldID == "1D831EA9AD171692") || sr.EndFile) break;
								}
							}
						}
						continue;
					case "37734015C428A994": // StableDrop
						if (fsItem.FieldType == "Bool")
						{
							FSItem item = fsItem;
							if (!(item.Mode == 'E' && item.FieldID == "37734015C428A994"))
							{
								StableDrop = item.AsBool();
							}
						}
						else
						{
							FSItem item = fsItem;
							if (!(item.Mode == 'E' && item.FieldID == "37734015C428A994"))
							{
								while (true)
								{
									item = sr.Read();
									if ((item.Mode == 'E' && item.FieldID == "37734015C428A994") || sr.EndFile) break;
								}
							}
						}
						continue;
				}
			}
		}


		#region Mod
        /// <summary>
        /// Applies mod text on top of the current state. It parses the text, takes the clPerk
        /// object from the root and applies it only when that object has at least one field. The
        /// root is freed in finally, and any exception still reaches the caller.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem obj = sr.RootObject.ReadObject("clPerk");
                    try
                    {
                        if ((obj != null) && (obj.Fields != null) && (obj.Fields.Count > 0))
                        {
                            LoadMod(obj);
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }
		/// <summary>
		/// Partial update: each key that is present overwrites its field, and absent keys leave
		/// fields unchanged. Unlike Deserialize, it does not reset AbItems or PerkType first.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
            int hashRef = 0;
            long staticObjectID = 0;
            ReadItem subObj = null;
            ReadItem subObjList = null;
            int I;
            string strValue = "";
			
			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}
            
			subObjList = sr.ReadObject("AbItems");
			if (subObjList != null)
			{
				// Only entries with a non-zero StaticObjectID are acted on; the rest are ignored.
				// A matching item with the same Static_ObjectID is updated in place through its
				// own LoadMod. The search runs over AbItems, so the list must exist at this point.
				foreach (KeyValuePair<string, ReadItem> item in subObjList.Fields)
				{
                    
					staticObjectID = 0;
					if (item.Value.Exists("StaticObjectID")) staticObjectID = item.Value.ReadInt64("StaticObjectID");
					if (staticObjectID != 0)
					{
						clAbilityItem found1 = null;
						foreach (var item1 in AbItems) if (item1 != null && item1.Static_ObjectID == staticObjectID) { found1 = item1; break; }
						if (found1 != null)
						{
							// + Обновление статического объекта
							found1.LoadMod(item.Value);
						}
						else
						{
							// + Создание нового статического объекта
							// + если ListItem не существует, то создаём и добавляем
							if (sr.Exists("AbItems"))
							{
								// An unmatched static entry becomes a new clAbilityItem appended
								// to the list. It is given the entry's StaticObjectID and stored
								// in ClassCreator.StaticObjects and ClassCreator.AllStaticObjects,
								// replacing any object already held under that ID.
								found1 = new clAbilityItem();
								found1.LoadMod(item.Value);
								AbItems.Add(found1);
								if (item.Value.Exists("StaticObjectID"))
								{
									found1.clAbilityItem_ObjectID = item.Value.ReadInt64("StaticObjectID");// + новой id, старая не подходит, т.к. небезопасно
									ClassCreator.StaticObjects[found1.clAbilityItem_ObjectID] = found1;
									ClassCreator.AllStaticObjects[found1.clAbilityItem_ObjectID] = found1;
								}
							}
						}
					}
				}
			}
			// A ValueID switches PerkType to the object registered in AllStaticObjects, not
			// StaticObjects. A zero or unknown ID keeps the current PerkType. Without ValueID the
			// sub-object is applied to the current PerkType in place, so PerkType must already be
			// set.
			if (sr.Exists("PerkType"))
			{
				subObj = sr.ReadObject("PerkType");
				if (subObj != null)
				{
					// + Либо ID объекта
					if (subObj.Exists("ValueID"))
					{
						staticObjectID = subObj.ReadInt64("ValueID");
						// + ValueID - аналог FieldType = TFieldType.Class
						if ((staticObjectID != 0) && ClassCreator.AllStaticObjects.ContainsKey(staticObjectID))
							PerkType = (clPerkType)ClassCreator.AllStaticObjects[staticObjectID];
					}
					else
					{
						// + Либо сам объект
						PerkType.LoadMod(subObj);
					}
				}
			}
			if (sr.Exists("Value"))
			{
				Value = sr.ReadInt32("Value");
			}
			if (sr.Exists("Visibility"))
			{
				// + Restore Enum value:
				eVisibility fieldValue = eVisibility.Hidden;
				// A Visibility string that is present but empty resets the field to Hidden.
				strValue = sr.ReadString("Visibility");
				if (!string.IsNullOrEmpty(strValue)) Enum.TryParse(strValue, out fieldValue);
				Visibility = fieldValue;
			}
			if (sr.Exists("Possibility"))
			{
				Possibility = sr.ReadInt32("Possibility");
			}
			if (sr.Exists("Inherited"))
			{
				Inherited = sr.ReadBoolean("Inherited");
			}
			if (sr.Exists("StableDrop"))
			{
				StableDrop = sr.ReadBoolean("StableDrop");
			}
		}
        /// <summary>
        /// Same wrapper as LoadMod(string): parse the text, apply it only if the clPerk object has
        /// fields, and free the root in finally. It dispatches to InitMod instead.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem obj = sr.RootObject.ReadObject("clPerk");
                    try
                    {
                        if ((obj != null) && (obj.Fields != null) && (obj.Fields.Count > 0))
                        {
                            InitMod(obj);
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }
		/// <summary>
		/// A narrower pass than LoadMod. It forwards InitMod to existing static AbItems matched by
		/// StaticObjectID and re-points PerkType through ValueID. It adds no list items, applies no
		/// nested PerkType body, and leaves ID and every scalar field untouched.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;
            int hashRef = 0;
            long staticObjectID = 0;
            ReadItem subObj = null;
            ReadItem subObjList = null;
            int I;
            string strValue = "";
			
			subObjList = sr.ReadObject("AbItems");
			if (subObjList != null)
			{
				foreach (KeyValuePair<string, ReadItem> item in subObjList.Fields)
				{
                    
					staticObjectID = 0;
					if (item.Value.Exists("StaticObjectID")) staticObjectID = item.Value.ReadInt64("StaticObjectID");
					if (staticObjectID != 0)
					{
						clAbilityItem found1 = null;
						foreach (var item1 in AbItems) if (item1 != null && item1.Static_ObjectID == staticObjectID) { found1 = item1; break; }
						if (found1 != null)
						{
							// + Обновление статического объекта
							found1.InitMod(item.Value);
						}
					}
				}
			}
			if (sr.Exists("PerkType"))
			{
				subObj = sr.ReadObject("PerkType");
				if (subObj != null)
				{
					// + Либо ID объекта
					if (subObj.Exists("ValueID"))
					{
						staticObjectID = subObj.ReadInt64("ValueID");
						// + ValueID - аналог FieldType = TFieldType.Class
						if ((staticObjectID != 0) && ClassCreator.AllStaticObjects.ContainsKey(staticObjectID))
							PerkType = (clPerkType)ClassCreator.AllStaticObjects[staticObjectID];
					}
				}
			}
		}
		#endregion
		#region ObjectSerializer
		/// <summary>
		/// An empty tag_name defaults to clPerk. The static Deserialize uses the same default, so
		/// both sides agree on the tag when none is given.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "clPerk";
			using (GStringWriter writer = new GStringWriter())
			{
				Serialize(writer, tag_name);
				return writer.ToString();
			}
		}
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clPerk";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
            // The static Deserialize compares this ClassID value before filling a new perk. If the
            // two values differ, that method returns an unfilled perk.
            sw.WriteField("ClassID", 1567859494417527449);
			// ID
			sw.WriteField("ID", ID);

			if (AbItems != null)
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", AbItems.Count);
                // Null elements write no key, and because the reader pre-sizes the list from
                // Count, those indexes stay null. A non-static element always writes its Hash
                // field. Its body is written only when its hash code is not yet in sw.ObjSet.
                for (int I = 0; I < AbItems.Count; I++)
                { if (AbItems[I] != null) {
                    if (AbItems[I].clAbilityItem_ObjectID != 0) // is staticObject
                    {
                        sw.WriteField("AbItems[" + I + "].ObjectID", AbItems[I].clAbilityItem_ObjectID);
                    }
                    else // is not staticObject
                    {
                        sw.WriteField("AbItems[" + I + "].Hash", AbItems[I].GetHashCode());
                        if (!sw.ObjSet.Contains(AbItems[I].GetHashCode()))
                        {
                            AbItems[I].Serialize(sw, "AbItems[" + I + "]");
                            sw.ObjSet.Add(AbItems[I].GetHashCode());
                        }
                    }
                }}
				sw.WriteEndObject("AbItems");
			}
			// PerkType
			if (PerkType != null)
			{
				// PerkType uses the same static-ID-or-hash scheme as the list elements. A null
				// PerkType writes no key, which Deserialize reads back as null.
				if (PerkType.clPerkType_ObjectID != 0) // is staticObject
				{
					sw.WriteField("PerkType.ObjectID", PerkType.clPerkType_ObjectID);
				}
				else // is not staticObject
				{
					sw.WriteField("PerkType.Hash", PerkType.GetHashCode());
					if (!sw.ObjSet.Contains(PerkType.GetHashCode()))
					{
						PerkType.Serialize(sw, "PerkType");
						sw.ObjSet.Add(PerkType.GetHashCode());
					}
				}
			}
			// Value
			sw.WriteField("Value", Value);
			// Visibility
			if (((int)Visibility) != 0)
				sw.WriteField("Visibility", Visibility.ToString());
			// Possibility
			sw.WriteField("Possibility", Possibility);
			// Inherited
			sw.WriteField("Inherited", Inherited, false);
			// StableDrop
			sw.WriteField("StableDrop", StableDrop, false);
			// Value and Possibility are always written, Visibility only when its integer value is
			// non-zero, and the two bools through the overload that takes an extra false argument.
			// The object is closed with the same tag it was opened with.
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the text has no root, the tag is absent or the tagged object has no
		/// fields. Otherwise it returns a new perk, filled only when its ClassID matches the
		/// constant written by Serialize. On a mismatch the perk is returned exactly as the
		/// constructor left it.
		/// </summary>
		public static clPerk Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "clPerk";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem obj = sr.RootObject.ReadObject(tag_name);
					try
					{
						if ((obj != null) && (obj.Fields != null) && (obj.Fields.Count > 0))
						{
							clPerk t = new clPerk();
                            long id = obj.ReadInt64("ClassID");
                            if (id == 1567859494417527449) t.Deserialize(obj, isStatic);
							return t;
						}
					}
					catch (Exception)
					{
						throw;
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
		/// Replaces rather than merges: AbItems becomes an empty list and PerkType null before
		/// anything is read. A null sr therefore leaves the perk with an empty list and no type.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
            // + Поля класса
			AbItems = new List<clAbilityItem>();
			PerkType = null;

            // + Код десериализации
			if (sr != null)
			{
                int hashRef = 0;
                long staticObjectID = 0;
                ReadItem subObj = null;
                ReadItem subObjList = null;
                int I;
                string strValue = "";
              
				// With isStatic, the perk takes its StaticObjectID and registers itself in
				// ClassCreator.AllStaticObjects unless that ID is already taken, in which case the
				// earlier object stays registered. It is not added to ClassCreator.StaticObjects
				// here.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					clPerk_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clPerk_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clPerk_ObjectID)) ClassCreator.AllStaticObjects[clPerk_ObjectID] = this;
				}
				ID = sr.ReadInt64("ID");
				subObjList = sr.ReadObject("AbItems");
				if (subObjList != null)
				{
					// The list is pre-sized to Count with nulls. Each index is then resolved from
					// its ObjectID key, giving the registered static object or null, or from its
					// Hash key or nested object. A hash the StringReader already knows reuses that
					// instance. Otherwise a new clAbilityItem is read from the nested object and
					// registered under the hash after reading.
					I = subObjList.ReadInt32("Count");
					AbItems = new List<clAbilityItem>(new clAbilityItem[I]);
					for (int i = 0; i < I; i++)
					{
						if (subObjList.Exists("AbItems[" + i + "].ObjectID"))
						{
							staticObjectID = subObjList.ReadInt64("AbItems[" + i + "].ObjectID");
							if ((staticObjectID!=0) && ClassCreator.StaticObjects.ContainsKey(staticObjectID)) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[staticObjectID];
						}
						else if (subObjList.Exists("AbItems[" + i + "]") || subObjList.Exists("AbItems[" + i + "].Hash"))
						{
							hashRef = subObjList.ReadInt32("AbItems[" + i + "].Hash");
							if ((hashRef != 0) && subObjList.StringReader.Exists(hashRef))
							{
								AbItems[i] = (clAbilityItem)subObjList.StringReader.Objects[hashRef];
							}
							else
							{
								AbItems[i] = new clAbilityItem();
								subObj = subObjList.ReadObject("AbItems[" + i + "]");
								AbItems[i].Deserialize(subObj, isStatic);
								if (hashRef != 0) subObjList.StringReader.Objects[hashRef] = AbItems[i];
							}
						}
					}
				}
				// PerkType is resolved the same way. If neither key exists, it stays null from the
				// reset at the top.
				if (sr.Exists("PerkType.ObjectID"))
				{
					staticObjectID = sr.ReadInt64("PerkType.ObjectID");
					if ((staticObjectID!=0) && ClassCreator.StaticObjects.ContainsKey(staticObjectID)) PerkType = (clPerkType)ClassCreator.StaticObjects[staticObjectID];
				}
				else if (sr.Exists("PerkType") || sr.Exists("PerkType.Hash"))
				{
					hashRef = sr.ReadInt32("PerkType.Hash");
					if ((hashRef!=0) && sr.StringReader.Exists(hashRef))
					{
						PerkType = (clPerkType)sr.StringReader.Objects[hashRef];
					}
					else
					{
						PerkType = new clPerkType();
						subObj = sr.ReadObject("PerkType");
						PerkType.Deserialize(subObj, isStatic);
						if (hashRef != 0) sr.StringReader.Objects[hashRef] = PerkType;
					}
				}
                eVisibility fieldValue;
                Value = sr.ReadInt32("Value");

				// Visibility is parsed by name, and empty text gives Hidden. This matches
				// Serialize, which omits the field when its integer value is zero.
				fieldValue = eVisibility.Hidden;
				strValue = sr.ReadString("Visibility");
				if (!string.IsNullOrEmpty(strValue)) Enum.TryParse(strValue, out fieldValue);// + Restore Enum Value:
				Visibility = fieldValue;

                Possibility = sr.ReadInt32("Possibility");

                Inherited = sr.ReadBoolean("Inherited");

                StableDrop = sr.ReadBoolean("StableDrop");
			}
		}
		#endregion
	}
}
