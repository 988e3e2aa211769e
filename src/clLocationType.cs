using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    //clLocationType


    public class clLocationType : BaseObject,ISerializeBin
    {
        /// <summary>
        /// Static hook shared by all instances. The parameterless constructor invokes it with the
        /// new object before any stored data is applied, so a handler sees initializer values only:
        /// empty lists, zero numbers and ShowOnMap set to true. Because it is static, one
        /// registered handler also runs for objects built inside DeserializeObject,
        /// DeserializeObjectVersionSafe and the nested branches of Load and Deserialize.
        /// </summary>
        public static Action<clLocationType> OnObjectCreated;

        /// <summary>
        /// Runs field initializers first and then the creation hook, so any handler can rely on the
        /// list fields being non-null at that moment.
        /// </summary>
        public clLocationType()
        {
            // The null test lets the constructor work when no handler is registered. The call is
            // synchronous, so an exception thrown by a handler propagates out of new
            // clLocationType() and no object is returned.
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        /// <summary>
        /// Static id of this instance. A nonzero value marks it as a shared, registered object, and
        /// then every serializer in this class writes just this id in place of the body when
        /// another object refers to it. Static_ObjectID returns this field. Deserialize fills it
        /// from StaticObjectID when isStatic is true, and LoadMod sets it on the elements it
        /// appends.
        /// </summary>
        public long clLocationType_ObjectID;

        #region Field
        /// <summary>
        /// Optional filter for Name. When it is set, it receives this object and the string
        /// TagValues holds for Name_TagID, and whatever it returns becomes Name. When it is null,
        /// the stored string is returned unchanged.
        /// </summary>
        public DOnGetTagValue<clLocationType> OnGetTag_Name = null;
        /// <summary>
        /// Key into TagValues for the display name. Every serializer stores only this key, never
        /// the resolved text, so a name changes through the tag table and not through saved data.
        /// The initializer gives a default key, and each loader replaces it when the stream carries
        /// a value.
        /// </summary>
        public long Name_TagID = 5476996172694623792;
        /// <summary>
        /// Read-only and recomputed on every access: there is no cached copy, so a change to
        /// Name_TagID or to TagValues shows on the next read.
        /// </summary>
        public string Name
        {
            get 
            {
                // Without a filter, the result is exactly what TagValues returns for the key. If
                // that is null, ToString substitutes its placeholder.
                if (OnGetTag_Name == null)
                    return TagValues.GetValue(Name_TagID);
                return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
            }
        }
        /// <summary>
        /// Same filter pattern as OnGetTag_Name, applied to the Description lookup. It is
        /// independent of the Name filter, so either one can be set alone.
        /// </summary>
        public DOnGetTagValue<clLocationType> OnGetTag_Description = null;
        /// <summary>
        /// Key for the description text in TagValues. It travels through the same serializers as
        /// Name_TagID, under its own field keys and field id.
        /// </summary>
        public long Description_TagID = 8215184746163652235;
        /// <summary>
        /// Read-only. Like Name, it goes through TagValues on every access and holds no text
        /// itself.
        /// </summary>
        public string Description
        {
            get
            {
                if (OnGetTag_Description == null)
                    return TagValues.GetValue(Description_TagID);
                return OnGetTag_Description(this, TagValues.GetValue(Description_TagID));
            }
        }
        /// <summary>
        /// Single reference to a group object. Each writer encodes it as null, a static id, a
        /// back-reference hash or the full nested object, depending on its state and on whether the
        /// same pass has already written it.
        /// </summary>
        public clLocationGroup Group = null;
        public string Image;
        /// <summary>
        /// Starts as an empty list. In both binary forms a null list is written as count -1 and an
        /// empty list as count 0, so the two stay distinct after a round trip. The text Save omits
        /// a null list, so on a fresh instance it loads back as this initializer's empty list.
        /// </summary>
        public List<clBiomeType> Biomes = new List<clBiomeType>();
        public int RadiusMin = 0;
        public int RadiusMax = 0;
        public int BlockRadius = 0;
        public int EmpireGen = 0;
        public int WildGen = 0;
        public int DistortedGen = 0;
        public int GenWeight = 0;
        public int MinCount = 0;
        /// <summary>
        /// Single biome reference with the same four-way encoding as Group. It is independent of
        /// the Biomes list, and the same object may sit in both places.
        /// </summary>
        public clBiomeType BiomeGen = null;
        public int NeedRoad = 0;
        public bool NeedName = false;
        /// <summary>
        /// List of other location types. Because the elements are this same class, each writer
        /// recurses into the element's own serializer, and each reader resolves repeated hashes
        /// through its per-pass table so a shared element comes back as one object.
        /// </summary>
        public List<clLocationType> SatelliteOf = new List<clLocationType>();
        public int MinSatellites = 0;
        public int MaxSatellites = 0;
        public int SatelliteRadius = 0;
        /// <summary>
        /// Second self-typed list, handled exactly like SatelliteOf by every serializer but under
        /// its own field keys and ids.
        /// </summary>
        public List<clLocationType> InnerOf = new List<clLocationType>();
        public int MinInner = 0;
        public int MaxInner = 0;
        public int InnerBalance = 0;
        /// <summary>
        /// Single self-typed reference. It is read and written through the same static-id, hash or
        /// nested path as the list elements of SatelliteOf and InnerOf.
        /// </summary>
        public clLocationType FinalInnerSite = null;
        public int MinHumans = 0;
        public int MaxHumans = 0;
        /// <summary>
        /// List of quest types, encoded per element as null, static id, hash or nested body, in
        /// that order of checks.
        /// </summary>
        public List<clQuestType> QuestTypes = new List<clQuestType>();
        public bool ShowOnMap = true;
        public int MinLoot = 0;
        public int MaxLoot = 0;
        public string MapImage;
        public int ExploreNeed = 0;
        /// <summary>
        /// Single quest-event reference, the last field written by every serializer. A reader that
        /// stops early therefore leaves it at its previous value.
        /// </summary>
        public clQuestEventType Event = null;

        /// <summary>
        /// Falls back to a fixed placeholder only when Name is null. An empty string from the tag
        /// table or the filter is returned unchanged.
        /// </summary>
        public override string ToString()
        {
            return Name ?? "*No location type name*";
        }
        /// <summary>
        /// Plain auto-property. None of the serializers in this class read or write it, so its
        /// value stays in memory only.
        /// </summary>
        public override string EditorObjectName { get; set; }
        /// <summary>
        /// Exposes the typed id under the name declared in the base type, so code holding any
        /// object can test its static id. The binary writers use this to choose between writing an
        /// id and writing a body.
        /// </summary>
        public override long Static_ObjectID
        {
            get { return clLocationType_ObjectID; }
        }
        #endregion
        #region GetFieldList
        /// <summary>
        /// Ignores goInDeep and passes false to the base, so the base never receives a deep request
        /// from this type. This type adds no fields of its own to the list.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        #endregion //!GetFieldList
        #region GetAbilityFieldList
        /// <summary>
        /// Passes goInDeep through to the base unchanged and adds nothing of its own.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }
        #endregion //!GetAbilityFieldList

        ~clLocationType()
        {

        }

        /// <summary>
        /// Shallow copy into this existing object. Lists and object references are assigned by
        /// reference, so afterwards this object and obj share the same list instances and
        /// referenced objects, and a later Add on one list is visible through the other. A null obj
        /// leaves this object untouched.
        /// </summary>
        public void CopyFrom(clLocationType obj)
        {
            if (obj == null)
                return;
            // The ID is taken as is, so both objects carry the same ID after the call. The copy
            // constructor instead draws a new one.
            ID = obj.ID;
            AbItems = obj.AbItems;
            Group = obj.Group;
            // Shares the list object itself rather than copying its elements. From here on,
            // Biomes.Clear on either object empties the list for both.
            Biomes = obj.Biomes;
            RadiusMin = obj.RadiusMin;
            RadiusMax = obj.RadiusMax;
            BlockRadius = obj.BlockRadius;
            EmpireGen = obj.EmpireGen;
            WildGen = obj.WildGen;
            DistortedGen = obj.DistortedGen;
            GenWeight = obj.GenWeight;
            MinCount = obj.MinCount;
            BiomeGen = obj.BiomeGen;
            NeedRoad = obj.NeedRoad;
            NeedName = obj.NeedName;
            // SatelliteOf and InnerOf are shared the same way, including any null list.
            SatelliteOf = obj.SatelliteOf;
            MinSatellites = obj.MinSatellites;
            MaxSatellites = obj.MaxSatellites;
            SatelliteRadius = obj.SatelliteRadius;
            InnerOf = obj.InnerOf;
            MinInner = obj.MinInner;
            MaxInner = obj.MaxInner;
            InnerBalance = obj.InnerBalance;
            FinalInnerSite = obj.FinalInnerSite;
            MinHumans = obj.MinHumans;
            MaxHumans = obj.MaxHumans;
            QuestTypes = obj.QuestTypes;
            ShowOnMap = obj.ShowOnMap;
            MinLoot = obj.MinLoot;
            MaxLoot = obj.MaxLoot;
            MapImage = obj.MapImage;
            ExploreNeed = obj.ExploreNeed;
            Event = obj.Event;
            Image = obj.Image;
        }

        //CopyConstructor
        public clLocationType(clLocationType obj)
        {
            // Copy constructor. A null source returns at once, leaving the initializer defaults
            // and an ID that was never assigned. For a non-null source, each list gets a new
            // container while the element objects are shared, except for non-static AbItems
            // entries, which are copied.
            if (obj == null)
                return;
            // The copy gets a new ID from Uin.NewUIN, so it does not carry the source's identity.
            ID = Uin.NewUIN;
            // AbItems is the one list whose elements can be deep-copied. For a source [static A,
            // B, null], the result is [A itself, a new copy of B, null]. Null slots are kept so
            // indexes match the source.
            if (obj.AbItems != null)
            {
                AbItems = new List<clAbilityItem>();
                for (int x = 0; x < obj.AbItems.Count; x++)
                {
                    if (obj.AbItems[x] != null)
                    {
                        // An element whose static id is registered in ClassCreator.StaticObjects
                        // is shared by reference. Any other element is copied through the
                        // clAbilityItem copy constructor.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[x].Static_ObjectID))
                        {
                            AbItems.Add(obj.AbItems[x]);
                        }
                        else
                        {
                            AbItems.Add(new clAbilityItem(obj.AbItems[x]));
                        }
                    }
                    else
                        AbItems.Add(null);
                }
            }
            else
                AbItems = null;
            // Tag keys are copied, so the copy shows the same Name and Description through
            // TagValues.
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;
            // The group object is shared with the source, and a null source group gives a null
            // group here.
            if (obj.Group != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Group.Static_ObjectID))
                {
                    Group = obj.Group;
                }
                else
                {
                    Group = obj.Group;
                }
            }
            else
                Group = null;
            // A new list container is filled with the source's element references, so adding to or
            // removing from the copy's Biomes later does not change the source's list, even though
            // the biome objects are shared.
            if (obj.Biomes != null)
            {
                Biomes = new List<clBiomeType>();
                for (int x = 0; x < obj.Biomes.Count; x++)
                {
                    if (obj.Biomes[x] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Biomes[x].Static_ObjectID))
                        {
                            Biomes.Add(obj.Biomes[x]);
                        }
                        else
                        {
                            Biomes.Add(obj.Biomes[x]);
                        }
                    }
                    else
                        Biomes.Add(null);
                }
            }
            else
                Biomes = null;
            // Numeric settings are plain value copies.
            RadiusMin = obj.RadiusMin;
            RadiusMax = obj.RadiusMax;
            BlockRadius = obj.BlockRadius;
            EmpireGen = obj.EmpireGen;
            WildGen = obj.WildGen;
            DistortedGen = obj.DistortedGen;
            GenWeight = obj.GenWeight;
            MinCount = obj.MinCount;
            // The BiomeGen reference is shared with the source, and null stays null.
            if (obj.BiomeGen != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.BiomeGen.Static_ObjectID))
                {
                    BiomeGen = obj.BiomeGen;
                }
                else
                {
                    BiomeGen = obj.BiomeGen;
                }
            }
            else
                BiomeGen = null;
            NeedRoad = obj.NeedRoad;
            NeedName = obj.NeedName;
            // Same treatment as Biomes: a new container with shared elements. A null source list
            // gives null here rather than the initializer's empty list.
            if (obj.SatelliteOf != null)
            {
                SatelliteOf = new List<clLocationType>();
                for (int x = 0; x < obj.SatelliteOf.Count; x++)
                {
                    if (obj.SatelliteOf[x] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.SatelliteOf[x].Static_ObjectID))
                        {
                            SatelliteOf.Add(obj.SatelliteOf[x]);
                        }
                        else
                        {
                            SatelliteOf.Add(obj.SatelliteOf[x]);
                        }
                    }
                    else
                        SatelliteOf.Add(null);
                }
            }
            else
                SatelliteOf = null;
            MinSatellites = obj.MinSatellites;
            MaxSatellites = obj.MaxSatellites;
            SatelliteRadius = obj.SatelliteRadius;
            // InnerOf follows the SatelliteOf pattern, including keeping null slots so positions
            // match.
            if (obj.InnerOf != null)
            {
                InnerOf = new List<clLocationType>();
                for (int x = 0; x < obj.InnerOf.Count; x++)
                {
                    if (obj.InnerOf[x] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.InnerOf[x].Static_ObjectID))
                        {
                            InnerOf.Add(obj.InnerOf[x]);
                        }
                        else
                        {
                            InnerOf.Add(obj.InnerOf[x]);
                        }
                    }
                    else
                        InnerOf.Add(null);
                }
            }
            else
                InnerOf = null;
            MinInner = obj.MinInner;
            MaxInner = obj.MaxInner;
            InnerBalance = obj.InnerBalance;
            // FinalInnerSite keeps pointing at the source's object; no nested location type is
            // copied.
            if (obj.FinalInnerSite != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.FinalInnerSite.Static_ObjectID))
                {
                    FinalInnerSite = obj.FinalInnerSite;
                }
                else
                {
                    FinalInnerSite = obj.FinalInnerSite;
                }
            }
            else
                FinalInnerSite = null;
            MinHumans = obj.MinHumans;
            MaxHumans = obj.MaxHumans;
            // QuestTypes gets a new container holding the source's quest objects.
            if (obj.QuestTypes != null)
            {
                QuestTypes = new List<clQuestType>();
                for (int x = 0; x < obj.QuestTypes.Count; x++)
                {
                    if (obj.QuestTypes[x] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.QuestTypes[x].Static_ObjectID))
                        {
                            QuestTypes.Add(obj.QuestTypes[x]);
                        }
                        else
                        {
                            QuestTypes.Add(obj.QuestTypes[x]);
                        }
                    }
                    else
                        QuestTypes.Add(null);
                }
            }
            else
                QuestTypes = null;
            ShowOnMap = obj.ShowOnMap;
            MinLoot = obj.MinLoot;
            MaxLoot = obj.MaxLoot;
            ExploreNeed = obj.ExploreNeed;
            // Event is shared with the source, and null stays null.
            if (obj.Event != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Event.Static_ObjectID))
                {
                    Event = obj.Event;
                }
                else
                {
                    Event = obj.Event;
                }
            }
            else
                Event = null;
        }
        
        /// <summary>
        /// Resets this object's settings: numbers go to zero, NeedName and ShowOnMap go to false,
        /// and lists are emptied in place, so the list objects themselves remain. Clear is called
        /// on each non-null referenced object (Group, BiomeGen, FinalInnerSite, Event), but the
        /// references stay set. base.Clear runs last.
        /// </summary>
        public override void Clear()
        {
            if (Group != null)
                Group.Clear();
            // The null check matters because binary loading and the copy constructor can leave a
            // list null. In that case it stays null rather than becoming an empty list.
            if (Biomes != null)
            {
                Biomes.Clear();
            }
            RadiusMin = 0;
            RadiusMax = 0;
            BlockRadius = 0;
            EmpireGen = 0;
            WildGen = 0;
            DistortedGen = 0;
            GenWeight = 0;
            MinCount = 0;
            if (BiomeGen != null)
                BiomeGen.Clear();
            NeedRoad = 0;
            NeedName = false;
            if (SatelliteOf != null)
            {
                SatelliteOf.Clear();
            }
            MinSatellites = 0;
            MaxSatellites = 0;
            SatelliteRadius = 0;
            if (InnerOf != null)
            {
                InnerOf.Clear();
            }
            MinInner = 0;
            MaxInner = 0;
            InnerBalance = 0;
            if (FinalInnerSite != null)
                FinalInnerSite.Clear();
            MinHumans = 0;
            MaxHumans = 0;
            if (QuestTypes != null)
            {
                QuestTypes.Clear();
            }
            ShowOnMap = false;
            MinLoot = 0;
            MaxLoot = 0;
            ExploreNeed = 0;
            if (Event != null)
                Event.Clear();
            // The base reset runs after this type's own fields, so anything the base clears is
            // handled last.
            base.Clear();
        }
        /// <summary>
        /// Produces the same result as the copy constructor: a new ID, copied non-static AbItems,
        /// and new list containers that share their element objects.
        /// </summary>
        public clLocationType Clone()
        {
            return new clLocationType(this);
        }

        #region Serialize
        #region SerializeToBinFile
        /// <summary>
        /// The file receives the uncompressed output of SerializeBin.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            // File.WriteAllBytes creates the file or overwrites an existing one. Read it back with
            // DeserializeFromBinFile.
            File.WriteAllBytes(fileName,SerializeBin());
        }
        #endregion
        #region SerializeToBinFileZipZip
        /// <summary>
        /// The bytes written here are the output of SerializeBin, compressed.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            // Read it back with DeserializeFromBinFileZip, which decompresses before parsing.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        #endregion
        #region SerializeBin
        /// <summary>
        /// A new writer per call means the table of already-saved hashes starts empty, so each
        /// result is self-contained and contains the first occurrence of every nested object it
        /// refers to.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // The bytes are taken before the using block disposes the writer.
                return bw.ToArray();
            }
        }
        #endregion
        #region SerializeBinZip
        /// <summary>
        /// The result of this method is compressed.
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            // Same byte layout as SerializeBin, passed through Utils.CompressData.
            // DeserializeBinZip reverses it.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        #endregion
        #region SerializeBin
        /// <summary>
        /// Layout: class name, then the fields in declaration order. Scalars are written raw. Each
        /// reference or list element is written as -1 for null, as -2 followed by a long static id,
        /// or as an int hash followed, on its first appearance in the stream, by the element's own
        /// SerializeBin output. Lists are prefixed by a count, or -1 when null.
        /// DeserializeBin(GBufferReader) must read in exactly this order.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The name is written first so a reader can create the right type. Top-level byte
            // readers skip it with ReadString, while nested readers pass it to
            // ClassCreator.Create.
            bw.Write("clLocationType");//ClassName
            //ID
            bw.Write(ID);
            //AbItems
            if (AbItems == null) 
                bw.Write(-1);
            else
            {
                // Count, then one entry per element. For [null, static 42, new X], the output is
                // 3, -1, -2, 42 (as a long), then X's hash followed by X's body. A null list
                // writes only -1, with no entries.
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null)
                        bw.Write(-1);
                    else
                    {
                        // Any element with a nonzero static id is written by id only, so its body
                        // is never copied into this stream. The reader finds the element again
                        // through ClassCreator.StaticObjects.
                        if (AbItems[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(AbItems[i].Static_ObjectID);
                        }
                        else
                        {
                            // Any element without a static id is identified by its HashID. The
                            // hash is written every time; the body follows only if this writer has
                            // not yet saved that hash.
                            int hash = AbItems[i].HashID;
                            bw.Write(hash);
                            if (!bw.ContainSavedObject(hash))
                            {
                                // The hash is recorded before recursing, so if the element reaches
                                // a path back to an object with the same hash, only the hash is
                                // written and the recursion ends.
                                bw.AddToSaveObject(hash);
                                AbItems[i].SerializeBin(bw);
                            }
                        }
                    }
                }
            }
            //Name_TagID
            bw.Write(Name_TagID);
            //Description_TagID
            bw.Write(Description_TagID);
            //Group
            if (Group == null)
                bw.Write(-1);
            else if (Group.Static_ObjectID != 0)
            {
                // Group is a single reference, so there is no count. It uses the same -1, -2 with
                // id, or hash-and-body encoding as a list element.
                bw.Write(-2);
                bw.Write(Group.Static_ObjectID);
            }
            else
            {
                // A Group already met earlier in this stream, for instance as a nested field of
                // some other element, is written as its hash alone.
                int hash = Group.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Group.SerializeBin(bw);
                }
            }
            //Biomes
            if (Biomes == null) 
                bw.Write(-1);
            else
            {
                // Biomes uses the same count-then-entries layout as AbItems. A reader cannot tell
                // the two lists apart by shape, so the order of fields is what identifies them.
                bw.Write(Biomes.Count);
                for (int i = 0; i < Biomes.Count; i++)
                {
                    if (Biomes[i] == null)
                        bw.Write(-1);
                    else
                    {
                        // A biome with a static id contributes 12 bytes if ints are 4 bytes and
                        // longs 8: the -2 marker and the id.
                        if (Biomes[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(Biomes[i].Static_ObjectID);
                        }
                        else
                        {
                            // The first time a biome's hash appears, its full body follows. Later
                            // positions carry just the 4-byte hash.
                            int hash = Biomes[i].HashID;
                            bw.Write(hash);
                            if (!bw.ContainSavedObject(hash))
                            {
                                bw.AddToSaveObject(hash);
                                Biomes[i].SerializeBin(bw);
                            }
                        }
                    }
                }
            }
            //RadiusMin
            bw.Write(RadiusMin);
            //RadiusMax
            bw.Write(RadiusMax);
            //BlockRadius
            bw.Write(BlockRadius);
            //EmpireGen
            bw.Write(EmpireGen);
            //WildGen
            bw.Write(WildGen);
            //DistortedGen
            bw.Write(DistortedGen);
            //GenWeight
            bw.Write(GenWeight);
            //MinCount
            bw.Write(MinCount);
            //BiomeGen
            if (BiomeGen == null)
                bw.Write(-1);
            else if (BiomeGen.Static_ObjectID != 0)
            {
                // BiomeGen may be the same object as an element of Biomes. If it has no static id
                // and its hash is already saved, only the hash is written here.
                bw.Write(-2);
                bw.Write(BiomeGen.Static_ObjectID);
            }
            else
            {
                // Hash and body come in that order so the reader can register the object under the
                // hash before reading its fields.
                int hash = BiomeGen.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    BiomeGen.SerializeBin(bw);
                }
            }
            //NeedRoad
            bw.Write(NeedRoad);
            //NeedName
            bw.Write(NeedName);
            //SatelliteOf
            if (SatelliteOf == null) 
                bw.Write(-1);
            else
            {
                // Elements are location types, so the body written here is another full
                // clLocationType stream starting with its class name.
                bw.Write(SatelliteOf.Count);
                for (int i = 0; i < SatelliteOf.Count; i++)
                {
                    if (SatelliteOf[i] == null)
                        bw.Write(-1);
                    else
                    {
                        // Static location types are written by id, which keeps registered types
                        // out of the nested stream.
                        if (SatelliteOf[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(SatelliteOf[i].Static_ObjectID);
                        }
                        else
                        {
                            // A non-static satellite contributes its whole nested body once. Later
                            // references to it, from here or from InnerOf, write its hash alone.
                            int hash = SatelliteOf[i].HashID;
                            bw.Write(hash);
                            if (!bw.ContainSavedObject(hash))
                            {
                                bw.AddToSaveObject(hash);
                                SatelliteOf[i].SerializeBin(bw);
                            }
                        }
                    }
                }
            }
            //MinSatellites
            bw.Write(MinSatellites);
            //MaxSatellites
            bw.Write(MaxSatellites);
            //SatelliteRadius
            bw.Write(SatelliteRadius);
            //InnerOf
            if (InnerOf == null) 
                bw.Write(-1);
            else
            {
                // InnerOf mirrors SatelliteOf and shares the same saved-hash table, so an element
                // present in both lists is written in full only at its first position.
                bw.Write(InnerOf.Count);
                for (int i = 0; i < InnerOf.Count; i++)
                {
                    if (InnerOf[i] == null)
                        bw.Write(-1);
                    else
                    {
                        // The static-id branch writes 8 more bytes after the marker, which the
                        // reader consumes with ReadInt64.
                        if (InnerOf[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(InnerOf[i].Static_ObjectID);
                        }
                        else
                        {
                            int hash = InnerOf[i].HashID;
                            bw.Write(hash);
                            if (!bw.ContainSavedObject(hash))
                            {
                                bw.AddToSaveObject(hash);
                                InnerOf[i].SerializeBin(bw);
                            }
                        }
                    }
                }
            }
            //MinInner
            bw.Write(MinInner);
            //MaxInner
            bw.Write(MaxInner);
            //InnerBalance
            bw.Write(InnerBalance);
            //FinalInnerSite
            if (FinalInnerSite == null)
                bw.Write(-1);
            else if (FinalInnerSite.Static_ObjectID != 0)
            {
                // FinalInnerSite is written by id when it is registered as static.
                bw.Write(-2);
                bw.Write(FinalInnerSite.Static_ObjectID);
            }
            else
            {
                // Otherwise its hash is written, and its body follows only if the same object has
                // not been written earlier in this stream.
                int hash = FinalInnerSite.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    FinalInnerSite.SerializeBin(bw);
                }
            }
            //MinHumans
            bw.Write(MinHumans);
            //MaxHumans
            bw.Write(MaxHumans);
            //QuestTypes
            if (QuestTypes == null) 
                bw.Write(-1);
            else
            {
                // QuestTypes uses the same count-then-entries layout. Its elements recurse into
                // the quest type's own SerializeBin.
                bw.Write(QuestTypes.Count);
                for (int i = 0; i < QuestTypes.Count; i++)
                {
                    if (QuestTypes[i] == null)
                        bw.Write(-1);
                    else
                    {
                        // A static quest type costs an id, not a body.
                        if (QuestTypes[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(QuestTypes[i].Static_ObjectID);
                        }
                        else
                        {
                            // The first reference to a non-static quest type embeds it; any later
                            // one is its hash alone.
                            int hash = QuestTypes[i].HashID;
                            bw.Write(hash);
                            if (!bw.ContainSavedObject(hash))
                            {
                                bw.AddToSaveObject(hash);
                                QuestTypes[i].SerializeBin(bw);
                            }
                        }
                    }
                }
            }
            //ShowOnMap
            bw.Write(ShowOnMap);
            //MinLoot
            bw.Write(MinLoot);
            //MaxLoot
            bw.Write(MaxLoot);
            //ExploreNeed
            bw.Write(ExploreNeed);
            //Event
            if (Event == null)
                bw.Write(-1);
            else if (Event.Static_ObjectID != 0)
            {
                // Event closes the stream. Nothing follows it, so a reader that finishes the Event
                // branch has consumed the whole object.
                bw.Write(-2);
                bw.Write(Event.Static_ObjectID);
            }
            else
            {
                // A non-static event is embedded at its first reference in the stream.
                int hash = Event.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Event.SerializeBin(bw);
                }
            }

        }

        #endregion
        #region SerializeToBinFileVersionSafe
        /// <summary>
        /// File form of the keyed layout. DeserializeFromBinFileVersionSafe reads it back.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        #endregion
        #region SerializeToBinFileVersionSafeZip
        /// <summary>
        /// Compressed file form of the keyed layout. DeserializeFromBinFileVersionSafeZip
        /// decompresses it and reads it back.
        /// </summary>
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        #endregion
        #region SerializeBinVersionSafe
        /// <summary>
        /// A new writer per call, so offsets start at zero for this object and the saved-hash table
        /// starts empty.
        /// </summary>
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        #endregion
        #region SerializeBinVersionSafe
        /// <summary>
        /// Compression wraps the finished buffer, so the field offsets inside refer to positions in
        /// the uncompressed data. A reader must decompress before using them.
        /// </summary>
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        #endregion
        #region SerializeBinVersionSafe
        /// <summary>
        /// Keyed layout: class name, field count, then per field two key strings, an int holding
        /// the absolute position just past the field, and the value encoded as in SerializeBin. The
        /// stored position lets a reader that does not recognise a key jump straight to the next
        /// field instead of failing.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // As in SerializeBin, the class name comes first so nested readers can pass it to
            // ClassCreator.Create and top-level readers can skip it.
            bw.Write("clLocationType");//ClassName
            // The count must equal the number of field blocks written below, because the reader
            // loops exactly this many times. Adding or removing a field block requires changing
            // this number.
            bw.Write(34);
            int posSize;
            int posNext;
            //ID
            bw.Write(Utils.GetHash(3567536618255688389L, 8L));
            // Each field carries two key strings built by Utils.GetHash. ReadField is registered
            // under both, so a reader finds the field by either one.
            bw.Write(Utils.GetHash("ID", "long"));
            // posSize remembers where the offset slot starts. The value written into the slot is
            // only a placeholder and is overwritten once the field's end is known.
            posSize = bw.Position;
            bw.Write(posSize);//Next field position placeholder
            bw.Write(ID);
            // Back-patching: record the end, seek back to the slot, write the end, seek forward
            // again. With a 4-byte slot at position 100 and an 8-byte ID, the value runs from 104
            // to 111 and 112 is written into the slot.
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);//Next field position
            // Returning to posNext is needed because the next key must follow the value, not
            // overwrite it.
            bw.Position = posNext;
            //AbItems
            bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
            // The list key strings differ from those of the scalar fields, so a reader with no
            // AbItems entry skips the whole list.
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
            posSize = bw.Position;
            // The slot covers the entire list, including any nested bodies, so skipping an unknown
            // list also skips every object embedded in it.
            bw.Write(posSize);
            if (AbItems == null)
                bw.Write(-1);
            else
            {
                bw.Write(AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] == null)
                        bw.Write(-1);
                    else
                    {
                        if (AbItems[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(AbItems[i].Static_ObjectID);
                        }
                        else
                        {
                            int hash = AbItems[i].HashID;
                            bw.Write(hash);
                            if (!bw.ContainSavedObject(hash))
                            {
                                bw.AddToSaveObject(hash);
                                // Nested objects are written in their keyed form too, so a newer
                                // or older reader can skip unknown fields inside the elements as
                                // well.
                                AbItems[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }
            // The offset is patched only after the last element, so it points past all nested data
            // written above.
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //Name_TagID
            bw.Write(Utils.GetHash(5476996172694623792L, 8L));
            // The Name key string is built from the property name, not the field name Name_TagID,
            // and the reader's registration uses the same string.
            bw.Write(Utils.GetHash("Name", "long"));
            posSize = bw.Position;
            bw.Write(posSize);
            // The key number is stored, not the text, exactly as in the compact binary form.
            bw.Write(Name_TagID);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //Description_TagID
            bw.Write(Utils.GetHash(8215184746163652235L, 8L));
            // The Description key is built the same way, from the property name.
            bw.Write(Utils.GetHash("Description", "long"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(Description_TagID);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //Group
            bw.Write(Utils.GetHash(4596267904345348329L, 1137503032851338127L));
            // A single reference has the same null, static-id or hash-and-body encoding as in
            // SerializeBin, inside its own offset frame.
            bw.Write(Utils.GetHash("Group", "clLocationGroup"));
            posSize = bw.Position;
            bw.Write(posSize);
            if (Group == null)
                bw.Write(-1);
            else if (Group.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Group.Static_ObjectID);
            }
            else
            {
                int hash = Group.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    // An embedded group is written in its keyed form, so its own field count and
                    // offsets follow.
                    Group.SerializeBinVersionSafe(bw);
                }
            }
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //Biomes
            bw.Write(Utils.GetHash(1189659238514453499L, 7963073074583192681L));
            // Biomes list block. Its offset covers the count and every entry.
            bw.Write(Utils.GetHash("Biomes", "List<clBiomeType>"));
            posSize = bw.Position;
            bw.Write(posSize);
            if (Biomes == null)
                bw.Write(-1);
            else
            {
                bw.Write(Biomes.Count);
                for (int i = 0; i < Biomes.Count; i++)
                {
                    if (Biomes[i] == null)
                        bw.Write(-1);
                    else
                    {
                        if (Biomes[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(Biomes[i].Static_ObjectID);
                        }
                        else
                        {
                            int hash = Biomes[i].HashID;
                            bw.Write(hash);
                            if (!bw.ContainSavedObject(hash))
                            {
                                bw.AddToSaveObject(hash);
                                // Embedded biomes use the keyed form, which keeps nested field
                                // skipping available.
                                Biomes[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //RadiusMin
            bw.Write(Utils.GetHash(7098382005953824858L, 1L));
            // Scalar int fields all follow one pattern: keys, slot, 4-byte value, patch.
            bw.Write(Utils.GetHash("RadiusMin", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            // With the slot at position p and a 4-byte value, p plus 8 is written into the slot,
            // if ints take 4 bytes.
            bw.Write(RadiusMin);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //RadiusMax
            bw.Write(Utils.GetHash(2180451212956423836L, 1L));
            // RadiusMax block, the same scalar pattern under its own keys.
            bw.Write(Utils.GetHash("RadiusMax", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(RadiusMax);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //BlockRadius
            bw.Write(Utils.GetHash(2847080696407393717L, 1L));
            // BlockRadius block. Its position in the stream does not matter to the keyed reader,
            // which dispatches on keys.
            bw.Write(Utils.GetHash("BlockRadius", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(BlockRadius);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //EmpireGen
            bw.Write(Utils.GetHash(2702965507895010091L, 1L));
            // EmpireGen block.
            bw.Write(Utils.GetHash("EmpireGen", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(EmpireGen);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //WildGen
            bw.Write(Utils.GetHash(4972779720885040839L, 1L));
            // WildGen block.
            bw.Write(Utils.GetHash("WildGen", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(WildGen);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //DistortedGen
            bw.Write(Utils.GetHash(1910331974304597254L, 1L));
            // DistortedGen block.
            bw.Write(Utils.GetHash("DistortedGen", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(DistortedGen);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //GenWeight
            bw.Write(Utils.GetHash(6918334759974748496L, 1L));
            // GenWeight block.
            bw.Write(Utils.GetHash("GenWeight", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(GenWeight);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //MinCount
            bw.Write(Utils.GetHash(2126504756502586449L, 1L));
            // MinCount block.
            bw.Write(Utils.GetHash("MinCount", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(MinCount);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //BiomeGen
            bw.Write(Utils.GetHash(144920920975691348L, 7963073074583192681L));
            // BiomeGen is a single reference. An unrecognised key skips the reference together
            // with any embedded body.
            bw.Write(Utils.GetHash("BiomeGen", "clBiomeType"));
            posSize = bw.Position;
            bw.Write(posSize);
            if (BiomeGen == null)
                bw.Write(-1);
            else if (BiomeGen.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(BiomeGen.Static_ObjectID);
            }
            else
            {
                int hash = BiomeGen.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    // A biome embedded here is registered in the saved-hash table, so later Biomes
                    // or BiomeGen references to it in the same stream write only its hash.
                    BiomeGen.SerializeBinVersionSafe(bw);
                }
            }
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //NeedRoad
            bw.Write(Utils.GetHash(1838279285480456932L, 1L));
            // NeedRoad block.
            bw.Write(Utils.GetHash("NeedRoad", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(NeedRoad);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //NeedName
            bw.Write(Utils.GetHash(289041014117309351L, 3L));
            // Bool fields use different key strings from ints, so a type change of a field yields
            // keys that an older reader does not match, and the field is skipped.
            bw.Write(Utils.GetHash("NeedName", "bool"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(NeedName);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //SatelliteOf
            bw.Write(Utils.GetHash(5513216583932647636L, 7602695188719878047L));
            // SatelliteOf list block. Self-typed elements embed whole location-type streams in
            // keyed form.
            bw.Write(Utils.GetHash("SatelliteOf", "List<clLocationType>"));
            posSize = bw.Position;
            bw.Write(posSize);
            if (SatelliteOf == null)
                bw.Write(-1);
            else
            {
                bw.Write(SatelliteOf.Count);
                for (int i = 0; i < SatelliteOf.Count; i++)
                {
                    if (SatelliteOf[i] == null)
                        bw.Write(-1);
                    else
                    {
                        if (SatelliteOf[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(SatelliteOf[i].Static_ObjectID);
                        }
                        else
                        {
                            int hash = SatelliteOf[i].HashID;
                            bw.Write(hash);
                            if (!bw.ContainSavedObject(hash))
                            {
                                bw.AddToSaveObject(hash);
                                // The recursion writes a full keyed location type, with its own
                                // count of 34 fields, inside this field's frame.
                                SatelliteOf[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }
            // Patching after the loop lets the offset span recursively nested satellites of any
            // depth.
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //MinSatellites
            bw.Write(Utils.GetHash(2126509664699880166L, 1L));
            // MinSatellites block.
            bw.Write(Utils.GetHash("MinSatellites", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(MinSatellites);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //MaxSatellites
            bw.Write(Utils.GetHash(2811056808103139551L, 1L));
            // MaxSatellites block.
            bw.Write(Utils.GetHash("MaxSatellites", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(MaxSatellites);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //SatelliteRadius
            bw.Write(Utils.GetHash(7801047869200532418L, 1L));
            // SatelliteRadius block.
            bw.Write(Utils.GetHash("SatelliteRadius", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(SatelliteRadius);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //InnerOf
            bw.Write(Utils.GetHash(36839437690554285L, 7602695188719878047L));
            // InnerOf list block. Its key strings differ from those of SatelliteOf, so the two are
            // never confused even though the element types match.
            bw.Write(Utils.GetHash("InnerOf", "List<clLocationType>"));
            posSize = bw.Position;
            bw.Write(posSize);
            if (InnerOf == null)
                bw.Write(-1);
            else
            {
                bw.Write(InnerOf.Count);
                for (int i = 0; i < InnerOf.Count; i++)
                {
                    if (InnerOf[i] == null)
                        bw.Write(-1);
                    else
                    {
                        if (InnerOf[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(InnerOf[i].Static_ObjectID);
                        }
                        else
                        {
                            int hash = InnerOf[i].HashID;
                            bw.Write(hash);
                            if (!bw.ContainSavedObject(hash))
                            {
                                bw.AddToSaveObject(hash);
                                // An embedded inner location type is written in keyed form, like
                                // the satellites.
                                InnerOf[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //MinInner
            bw.Write(Utils.GetHash(3747805530754903835L, 1L));
            // MinInner block.
            bw.Write(Utils.GetHash("MinInner", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(MinInner);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //MaxInner
            bw.Write(Utils.GetHash(2126509664942357052L, 1L));
            // MaxInner block.
            bw.Write(Utils.GetHash("MaxInner", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(MaxInner);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //InnerBalance
            bw.Write(Utils.GetHash(8215474171019606230L, 1L));
            // InnerBalance block.
            bw.Write(Utils.GetHash("InnerBalance", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(InnerBalance);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //FinalInnerSite
            bw.Write(Utils.GetHash(6851496771584377092L, 7602695188719878047L));
            // FinalInnerSite single-reference block, using the self-typed key strings for a single
            // value rather than a list.
            bw.Write(Utils.GetHash("FinalInnerSite", "clLocationType"));
            posSize = bw.Position;
            bw.Write(posSize);
            if (FinalInnerSite == null)
                bw.Write(-1);
            else if (FinalInnerSite.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(FinalInnerSite.Static_ObjectID);
            }
            else
            {
                int hash = FinalInnerSite.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    // An embedded final site recurses into the keyed writer.
                    FinalInnerSite.SerializeBinVersionSafe(bw);
                }
            }
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //MinHumans
            bw.Write(Utils.GetHash(6702199100921368124L, 1L));
            // MinHumans block.
            bw.Write(Utils.GetHash("MinHumans", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(MinHumans);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //MaxHumans
            bw.Write(Utils.GetHash(4396356091766931507L, 1L));
            // MaxHumans block.
            bw.Write(Utils.GetHash("MaxHumans", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(MaxHumans);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //QuestTypes
            bw.Write(Utils.GetHash(1748246287231006282L, 451068957113019428L));
            // QuestTypes list block.
            bw.Write(Utils.GetHash("QuestTypes", "List<clQuestType>"));
            posSize = bw.Position;
            bw.Write(posSize);
            if (QuestTypes == null)
                bw.Write(-1);
            else
            {
                bw.Write(QuestTypes.Count);
                for (int i = 0; i < QuestTypes.Count; i++)
                {
                    if (QuestTypes[i] == null)
                        bw.Write(-1);
                    else
                    {
                        if (QuestTypes[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(QuestTypes[i].Static_ObjectID);
                        }
                        else
                        {
                            int hash = QuestTypes[i].HashID;
                            bw.Write(hash);
                            if (!bw.ContainSavedObject(hash))
                            {
                                bw.AddToSaveObject(hash);
                                // Embedded quest types use their keyed form.
                                QuestTypes[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //ShowOnMap
            bw.Write(Utils.GetHash(505257067166939451L, 3L));
            // ShowOnMap uses the bool key strings.
            bw.Write(Utils.GetHash("ShowOnMap", "bool"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(ShowOnMap);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //MinLoot
            bw.Write(Utils.GetHash(2722744196249401153L, 1L));
            // MinLoot block.
            bw.Write(Utils.GetHash("MinLoot", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(MinLoot);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //MaxLoot
            bw.Write(Utils.GetHash(8055006309632817211L, 1L));
            // MaxLoot block.
            bw.Write(Utils.GetHash("MaxLoot", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(MaxLoot);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //ExploreNeed
            bw.Write(Utils.GetHash(8199434745282158761L, 1L));
            // ExploreNeed block.
            bw.Write(Utils.GetHash("ExploreNeed", "int"));
            posSize = bw.Position;
            bw.Write(posSize);
            bw.Write(ExploreNeed);
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;
            //Event
            bw.Write(Utils.GetHash(6486005967686473137L, 8413610927483072639L));
            // Event single-reference block, the 34th field frame and the last thing written for
            // this object.
            bw.Write(Utils.GetHash("Event", "clQuestEventType"));
            posSize = bw.Position;
            bw.Write(posSize);
            if (Event == null)
                bw.Write(-1);
            else if (Event.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Event.Static_ObjectID);
            }
            else
            {
                int hash = Event.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Event.SerializeBinVersionSafe(bw);
                }
            }
            // After this patch the writer sits at the end of the object, which is where an
            // enclosing frame's offset will point.
            posNext = bw.Position;
            bw.Position = posSize;
            bw.Write(posNext);
            bw.Position = posNext;

        }
        #endregion
        #endregion
        #region DeSerialize
        #region DeserializeFromBinFile
        /// <summary>
        /// A missing file is a silent no-op and leaves this object unchanged. The bytes must come
        /// from SerializeToBinFile or SerializeBin.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        #endregion
        #region DeserializeFromBinFileZip
        /// <summary>
        /// The file must hold the output of SerializeToBinFileZip. A missing file leaves this
        /// object as it was.
        /// </summary>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        #endregion
        #region DeserializeBin
        /// <summary>
        /// The leading class name is read and discarded without being checked, so the caller must
        /// supply bytes that were written for this class.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        #endregion
        #region DeserializeBinZip
        /// <summary>
        /// Decompression happens before the reader is created, because the layout is parsed from
        /// the uncompressed bytes.
        /// </summary>
        public override void DeserializeBinZip(byte[] data)
        {
            byte[] data2 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data2, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        #endregion
        #region DeserializeBin
        /// <summary>
        /// Reads the field section written by SerializeBin(GBufferWriter), in the same order. The
        /// class name must already have been consumed by the caller. A field added on one side only
        /// shifts every later read, because nothing in this layout marks field boundaries.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            // Shared scratch values. readHash is one of -1, -2 or an object hash, and tmpCount is
            // a list length or -1.
            int readHash = 0;
            int tmpCount = 0;
            //ID
            ID = br.ReadInt64();
            //AbItems
            tmpCount = br.ReadInt32();
            // -1 restores a null list, while 0 yields a new empty list, matching the writer's
            // distinction.
            if (tmpCount == -1)
                AbItems = null;
            else
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < tmpCount; i++)
                {
                    // The marker decides the branch: -1 adds a null slot, -2 reads a long id, and
                    // any other value is an object hash.
                    readHash = br.ReadInt32();
                    if (readHash == -1)
                        AbItems.Add(null);
                    else if (readHash == -2)
                    {
                        // The long is read even when the id is unknown, so the stream stays
                        // aligned. An id missing from ClassCreator.StaticObjects becomes a null
                        // slot.
                        long classID = br.ReadInt64();
                        if (classID != 0 && ClassCreator.StaticObjects.ContainsKey(classID))
                            AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[classID]);
                        else
                            AbItems.Add(null);
                    }
                    else
                    {
                        // A hash seen earlier in this reader gives back the same instance, so
                        // shared elements are not duplicated.
                        if (br.ContainReadObject(readHash))
                            AbItems.Add((clAbilityItem)br.GetReadObject(readHash));
                        else
                        {
                            // The class name that begins the nested body selects the concrete type
                            // through ClassCreator.Create.
                            clAbilityItem tmpObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (tmpObj != null)
                            {
                                // Registering the new object before reading its fields lets a
                                // nested reference back to the same hash resolve to this partly
                                // filled instance instead of recursing.
                                br.AddToReadObject(readHash, tmpObj);
                                tmpObj.DeserializeBin(br);
                            }
                            AbItems.Add(tmpObj);
                        }
                    }
                }
            }
            //Name_TagID
            Name_TagID = br.ReadInt64();
            //Description_TagID
            Description_TagID = br.ReadInt64();
            //Group
            readHash = br.ReadInt32();
            // Single-reference decoding for Group. The three cases are the same as for a list
            // element, but the result is assigned to the field.
            if (readHash == -1)
                Group = null;
            else if (readHash == -2)
            {
                // An unregistered static id sets Group to null after consuming the id.
                long classID = br.ReadInt64();
                if (classID != 0 && ClassCreator.StaticObjects.ContainsKey(classID))
                    Group = (clLocationGroup)ClassCreator.StaticObjects[classID];
                else
                    Group = null;
            }
            else
            {
                if (br.ContainReadObject(readHash))
                    Group = (clLocationGroup)br.GetReadObject(readHash);
                else
                {
                    // The object comes from the class name in the stream, so any subtype that
                    // ClassCreator.Create returns and that casts to clLocationGroup is accepted.
                    Group = ClassCreator.Create(br.ReadString()) as clLocationGroup;
                    if (Group != null)
                    {
                        br.AddToReadObject(readHash, Group);
                        Group.DeserializeBin(br);
                    }
                }
            }
            //Biomes
            tmpCount = br.ReadInt32();
            // Biomes decoding. For bytes 2, -2, 7 (as a long), -1, the result is [StaticObjects[7]
            // if registered, otherwise null; null].
            if (tmpCount == -1)
                Biomes = null;
            else
            {
                Biomes = new List<clBiomeType>();
                for (int i = 0; i < tmpCount; i++)
                {
                    readHash = br.ReadInt32();
                    if (readHash == -1)
                        Biomes.Add(null);
                    else if (readHash == -2)
                    {
                        long classID = br.ReadInt64();
                        if (classID != 0 && ClassCreator.StaticObjects.ContainsKey(classID))
                            Biomes.Add((clBiomeType)ClassCreator.StaticObjects[classID]);
                        else
                            Biomes.Add(null);
                    }
                    else
                    {
                        if (br.ContainReadObject(readHash))
                            Biomes.Add((clBiomeType)br.GetReadObject(readHash));
                        else
                        {
                            // A new biome is created and filled in place here. Later hashes for it
                            // in the same stream reuse it.
                            clBiomeType tmpObj = ClassCreator.Create(br.ReadString()) as clBiomeType;
                            if (tmpObj != null)
                            {
                                br.AddToReadObject(readHash, tmpObj);
                                tmpObj.DeserializeBin(br);
                            }
                            Biomes.Add(tmpObj);
                        }
                    }
                }
            }
            //RadiusMin
            RadiusMin = br.ReadInt32();
            //RadiusMax
            RadiusMax = br.ReadInt32();
            //BlockRadius
            BlockRadius = br.ReadInt32();
            //EmpireGen
            EmpireGen = br.ReadInt32();
            //WildGen
            WildGen = br.ReadInt32();
            //DistortedGen
            DistortedGen = br.ReadInt32();
            //GenWeight
            GenWeight = br.ReadInt32();
            //MinCount
            MinCount = br.ReadInt32();
            //BiomeGen
            readHash = br.ReadInt32();
            // BiomeGen decoding. The same hash table serves every field, so a BiomeGen equal to a
            // Biomes element resolves to that instance.
            if (readHash == -1)
                BiomeGen = null;
            else if (readHash == -2)
            {
                long classID = br.ReadInt64();
                if (classID != 0 && ClassCreator.StaticObjects.ContainsKey(classID))
                    BiomeGen = (clBiomeType)ClassCreator.StaticObjects[classID];
                else
                    BiomeGen = null;
            }
            else
            {
                if (br.ContainReadObject(readHash))
                    BiomeGen = (clBiomeType)br.GetReadObject(readHash);
                else
                {
                    BiomeGen = ClassCreator.Create(br.ReadString()) as clBiomeType;
                    if (BiomeGen != null)
                    {
                        br.AddToReadObject(readHash, BiomeGen);
                        BiomeGen.DeserializeBin(br);
                    }
                }
            }
            //NeedRoad
            NeedRoad = br.ReadInt32();
            //NeedName
            NeedName = br.ReadBool();
            //SatelliteOf
            tmpCount = br.ReadInt32();
            // SatelliteOf decoding. Self-typed elements recurse into this same method.
            if (tmpCount == -1)
                SatelliteOf = null;
            else
            {
                SatelliteOf = new List<clLocationType>();
                for (int i = 0; i < tmpCount; i++)
                {
                    readHash = br.ReadInt32();
                    if (readHash == -1)
                        SatelliteOf.Add(null);
                    else if (readHash == -2)
                    {
                        long classID = br.ReadInt64();
                        if (classID != 0 && ClassCreator.StaticObjects.ContainsKey(classID))
                            SatelliteOf.Add((clLocationType)ClassCreator.StaticObjects[classID]);
                        else
                            SatelliteOf.Add(null);
                    }
                    else
                    {
                        if (br.ContainReadObject(readHash))
                            SatelliteOf.Add((clLocationType)br.GetReadObject(readHash));
                        else
                        {
                            // The nested location type is created through ClassCreator rather than
                            // new, so the factory decides the concrete type.
                            clLocationType tmpObj = ClassCreator.Create(br.ReadString()) as clLocationType;
                            if (tmpObj != null)
                            {
                                br.AddToReadObject(readHash, tmpObj);
                                tmpObj.DeserializeBin(br);
                            }
                            SatelliteOf.Add(tmpObj);
                        }
                    }
                }
            }
            //MinSatellites
            MinSatellites = br.ReadInt32();
            //MaxSatellites
            MaxSatellites = br.ReadInt32();
            //SatelliteRadius
            SatelliteRadius = br.ReadInt32();
            //InnerOf
            tmpCount = br.ReadInt32();
            // InnerOf decoding, the same as SatelliteOf.
            if (tmpCount == -1)
                InnerOf = null;
            else
            {
                InnerOf = new List<clLocationType>();
                for (int i = 0; i < tmpCount; i++)
                {
                    readHash = br.ReadInt32();
                    if (readHash == -1)
                        InnerOf.Add(null);
                    else if (readHash == -2)
                    {
                        long classID = br.ReadInt64();
                        if (classID != 0 && ClassCreator.StaticObjects.ContainsKey(classID))
                            InnerOf.Add((clLocationType)ClassCreator.StaticObjects[classID]);
                        else
                            InnerOf.Add(null);
                    }
                    else
                    {
                        if (br.ContainReadObject(readHash))
                            InnerOf.Add((clLocationType)br.GetReadObject(readHash));
                        else
                        {
                            // Registration happens before recursion, so an inner site whose fields
                            // refer back to the same hash get this instance.
                            clLocationType tmpObj = ClassCreator.Create(br.ReadString()) as clLocationType;
                            if (tmpObj != null)
                            {
                                br.AddToReadObject(readHash, tmpObj);
                                tmpObj.DeserializeBin(br);
                            }
                            InnerOf.Add(tmpObj);
                        }
                    }
                }
            }
            //MinInner
            MinInner = br.ReadInt32();
            //MaxInner
            MaxInner = br.ReadInt32();
            //InnerBalance
            InnerBalance = br.ReadInt32();
            //FinalInnerSite
            readHash = br.ReadInt32();
            // FinalInnerSite decoding.
            if (readHash == -1)
                FinalInnerSite = null;
            else if (readHash == -2)
            {
                long classID = br.ReadInt64();
                if (classID != 0 && ClassCreator.StaticObjects.ContainsKey(classID))
                    FinalInnerSite = (clLocationType)ClassCreator.StaticObjects[classID];
                else
                    FinalInnerSite = null;
            }
            else
            {
                if (br.ContainReadObject(readHash))
                    FinalInnerSite = (clLocationType)br.GetReadObject(readHash);
                else
                {
                    FinalInnerSite = ClassCreator.Create(br.ReadString()) as clLocationType;
                    if (FinalInnerSite != null)
                    {
                        br.AddToReadObject(readHash, FinalInnerSite);
                        FinalInnerSite.DeserializeBin(br);
                    }
                }
            }
            //MinHumans
            MinHumans = br.ReadInt32();
            //MaxHumans
            MaxHumans = br.ReadInt32();
            //QuestTypes
            tmpCount = br.ReadInt32();
            // QuestTypes decoding.
            if (tmpCount == -1)
                QuestTypes = null;
            else
            {
                QuestTypes = new List<clQuestType>();
                for (int i = 0; i < tmpCount; i++)
                {
                    readHash = br.ReadInt32();
                    if (readHash == -1)
                        QuestTypes.Add(null);
                    else if (readHash == -2)
                    {
                        long classID = br.ReadInt64();
                        if (classID != 0 && ClassCreator.StaticObjects.ContainsKey(classID))
                            QuestTypes.Add((clQuestType)ClassCreator.StaticObjects[classID]);
                        else
                            QuestTypes.Add(null);
                    }
                    else
                    {
                        if (br.ContainReadObject(readHash))
                            QuestTypes.Add((clQuestType)br.GetReadObject(readHash));
                        else
                        {
                            clQuestType tmpObj = ClassCreator.Create(br.ReadString()) as clQuestType;
                            if (tmpObj != null)
                            {
                                br.AddToReadObject(readHash, tmpObj);
                                tmpObj.DeserializeBin(br);
                            }
                            QuestTypes.Add(tmpObj);
                        }
                    }
                }
            }
            //ShowOnMap
            ShowOnMap = br.ReadBool();
            //MinLoot
            MinLoot = br.ReadInt32();
            //MaxLoot
            MaxLoot = br.ReadInt32();
            //ExploreNeed
            ExploreNeed = br.ReadInt32();
            //Event
            readHash = br.ReadInt32();
            // Event decoding, the last read. The reader is then positioned just past this object,
            // which is where an enclosing read continues.
            if (readHash == -1)
                Event = null;
            else if (readHash == -2)
            {
                long classID = br.ReadInt64();
                if (classID != 0 && ClassCreator.StaticObjects.ContainsKey(classID))
                    Event = (clQuestEventType)ClassCreator.StaticObjects[classID];
                else
                    Event = null;
            }
            else
            {
                if (br.ContainReadObject(readHash))
                    Event = (clQuestEventType)br.GetReadObject(readHash);
                else
                {
                    Event = ClassCreator.Create(br.ReadString()) as clQuestEventType;
                    if (Event != null)
                    {
                        br.AddToReadObject(readHash, Event);
                        Event.DeserializeBin(br);
                    }
                }
            }
        }
        #endregion
        #region DeserializeObject
        /// <summary>
        /// Builds a new instance from bytes produced by SerializeBin, skipping the class name
        /// first.
        /// </summary>
        public static clLocationType DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        #endregion
        #region DeserializeObject
        /// <summary>
        /// The new instance goes through the parameterless constructor, so OnObjectCreated fires
        /// before the stream is applied.
        /// </summary>
        public static clLocationType DeserializeObject(GBufferReader br)
        {
            clLocationType tmpObj = new clLocationType();
            tmpObj.DeserializeBin(br);
            return tmpObj;
        }
        #endregion
        #region DeserializeBinVersionSafe
        /// <summary>
        /// Reads the field count and then that many keyed fields. On any exception the message is
        /// logged through Error.AddError and false is returned. Fields read before the failure keep
        /// their new values, and later ones keep their old values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool ret = true;
            try
            {
                // The count comes from the stream, not from the writer's current number of fields,
                // so a stream with fewer or more fields is read as long as each field's key
                // resolves or its offset allows a skip.
                int cnt = br.ReadInt32();
                for (int i = 0; i < cnt; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                ret = false;
                Error.AddError(ex.Message, "");
            }
            return ret;
        }
        #endregion
        #region DeserializeFieldVersionSafe
        /// <summary>
        /// Signature of one field reader: it consumes exactly that field's value from br and stores
        /// it on obj.
        /// </summary>
        private delegate void DReadclLocationTypeField(GBufferReader br, clLocationType obj);
        /// <summary>
        /// Maps a key string to its field reader. Each field is registered under both of the keys
        /// the writer emits, so either key finds the same delegate.
        /// </summary>
        private static Dictionary<string, DReadclLocationTypeField> ReadField;
        /// <summary>
        /// The static constructor builds the table once per process, before the first use of the
        /// type, so every instance shares it.
        /// </summary>
        static clLocationType()
        {
            ReadField = new Dictionary<string, DReadclLocationTypeField>();
            DReadclLocationTypeField read;
            //ID
            read = (br, obj) => {
                    obj.ID = br.ReadInt64();
                };
            // The first key is the one the field dispatcher tries first.
            ReadField[Utils.GetHash(3567536618255688389L, 8L)] = read;
            // The second key is the fallback the dispatcher tries after logging a miss on the
            // first.
            ReadField[Utils.GetHash("ID", "long")] = read;
            //AbItems
            read = (br, obj) => {
                // Decodes the list like DeserializeBin, except that nested bodies are read with
                // DeserializeBinVersionSafe, matching the keyed writer.
                int readHash = 0;
                int tmpCount = 0;
                tmpCount = br.ReadInt32();
                if (tmpCount == -1)
                    obj.AbItems = null;
                else
                {
                    obj.AbItems = new List<clAbilityItem>();
                    for (int i = 0; i < tmpCount; i++)
                    {
                        readHash = br.ReadInt32();
                        if (readHash == -1)
                            obj.AbItems.Add(null);
                        else if (readHash == -2)
                        {
                            long classID = br.ReadInt64();
                            // An unregistered static id yields a null slot after the 8-byte id has
                            // been consumed.
                            if (classID != 0 && ClassCreator.StaticObjects.ContainsKey(classID))
                                obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[classID]);
                            else
                                obj.AbItems.Add(null);
                        }
                        else
                        {
                            if (br.ContainReadObject(readHash))
                                obj.AbItems.Add((clAbilityItem)br.GetReadObject(readHash));
                            else
                            {
                                clAbilityItem tmpObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                                if (tmpObj != null)
                                {
                                    // Registration precedes the nested read, so back-references
                                    // inside the element resolve to it.
                                    br.AddToReadObject(readHash, tmpObj);
                                    tmpObj.DeserializeBinVersionSafe(br);
                                }
                                obj.AbItems.Add(tmpObj);
                            }
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = read;
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = read;
            //Name_TagID
            read = (br, obj) => {
                    // The value lands in the tag key; the Name text is still resolved through
                    // TagValues.
                    obj.Name_TagID = br.ReadInt64();
                };
            ReadField[Utils.GetHash(5476996172694623792L, 8L)] = read;
            ReadField[Utils.GetHash("Name", "long")] = read;
            //Description_TagID
            read = (br, obj) => {
                    obj.Description_TagID = br.ReadInt64();
                };
            ReadField[Utils.GetHash(8215184746163652235L, 8L)] = read;
            ReadField[Utils.GetHash("Description", "long")] = read;
            //Group
            read = (br, obj) => {
                // Single-reference decoding for Group in keyed form.
                int readHash = 0;
                readHash = br.ReadInt32();
                if (readHash == -1)
                    obj.Group = null;
                else if (readHash == -2)
                {
                    long classID = br.ReadInt64();
                    if (classID != 0 && ClassCreator.StaticObjects.ContainsKey(classID))
                        obj.Group = (clLocationGroup)ClassCreator.StaticObjects[classID];
                    else
                        obj.Group = null;
                }
                else
                {
                    if (br.ContainReadObject(readHash))
                        obj.Group = (clLocationGroup)br.GetReadObject(readHash);
                    else
                    {
                        obj.Group = ClassCreator.Create(br.ReadString()) as clLocationGroup;
                        if (obj.Group != null)
                        {
                            br.AddToReadObject(readHash, obj.Group);
                            // An embedded group is read in its keyed form, so its own unknown
                            // fields can be skipped.
                            obj.Group.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(4596267904345348329L, 1137503032851338127L)] = read;
            ReadField[Utils.GetHash("Group", "clLocationGroup")] = read;
            //Biomes
            read = (br, obj) => {
                // Biomes reader. The list is replaced whole, so earlier contents are dropped.
                int readHash = 0;
                int tmpCount = 0;
                tmpCount = br.ReadInt32();
                if (tmpCount == -1)
                    obj.Biomes = null;
                else
                {
                    obj.Biomes = new List<clBiomeType>();
                    for (int i = 0; i < tmpCount; i++)
                    {
                        readHash = br.ReadInt32();
                        if (readHash == -1)
                            obj.Biomes.Add(null);
                        else if (readHash == -2)
                        {
                            long classID = br.ReadInt64();
                            if (classID != 0 && ClassCreator.StaticObjects.ContainsKey(classID))
                                obj.Biomes.Add((clBiomeType)ClassCreator.StaticObjects[classID]);
                            else
                                obj.Biomes.Add(null);
                        }
                        else
                        {
                            if (br.ContainReadObject(readHash))
                                obj.Biomes.Add((clBiomeType)br.GetReadObject(readHash));
                            else
                            {
                                clBiomeType tmpObj = ClassCreator.Create(br.ReadString()) as clBiomeType;
                                if (tmpObj != null)
                                {
                                    br.AddToReadObject(readHash, tmpObj);
                                    // Nested biomes are read in keyed form.
                                    tmpObj.DeserializeBinVersionSafe(br);
                                }
                                obj.Biomes.Add(tmpObj);
                            }
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(1189659238514453499L, 7963073074583192681L)] = read;
            ReadField[Utils.GetHash("Biomes", "List<clBiomeType>")] = read;
            //RadiusMin
            read = (br, obj) => {
                    // Scalar readers take 4 bytes and need no offset handling, because the value
                    // is exactly what the writer put in the frame.
                    obj.RadiusMin = br.ReadInt32();
                };
            ReadField[Utils.GetHash(7098382005953824858L, 1L)] = read;
            ReadField[Utils.GetHash("RadiusMin", "int")] = read;
            //RadiusMax
            read = (br, obj) => {
                    // RadiusMax reader.
                    obj.RadiusMax = br.ReadInt32();
                };
            ReadField[Utils.GetHash(2180451212956423836L, 1L)] = read;
            ReadField[Utils.GetHash("RadiusMax", "int")] = read;
            //BlockRadius
            read = (br, obj) => {
                    // BlockRadius reader.
                    obj.BlockRadius = br.ReadInt32();
                };
            ReadField[Utils.GetHash(2847080696407393717L, 1L)] = read;
            ReadField[Utils.GetHash("BlockRadius", "int")] = read;
            //EmpireGen
            read = (br, obj) => {
                    // EmpireGen reader.
                    obj.EmpireGen = br.ReadInt32();
                };
            ReadField[Utils.GetHash(2702965507895010091L, 1L)] = read;
            ReadField[Utils.GetHash("EmpireGen", "int")] = read;
            //WildGen
            read = (br, obj) => {
                    // WildGen reader.
                    obj.WildGen = br.ReadInt32();
                };
            ReadField[Utils.GetHash(4972779720885040839L, 1L)] = read;
            ReadField[Utils.GetHash("WildGen", "int")] = read;
            //DistortedGen
            read = (br, obj) => {
                    // DistortedGen reader.
                    obj.DistortedGen = br.ReadInt32();
                };
            ReadField[Utils.GetHash(1910331974304597254L, 1L)] = read;
            ReadField[Utils.GetHash("DistortedGen", "int")] = read;
            //GenWeight
            read = (br, obj) => {
                    // GenWeight reader.
                    obj.GenWeight = br.ReadInt32();
                };
            ReadField[Utils.GetHash(6918334759974748496L, 1L)] = read;
            ReadField[Utils.GetHash("GenWeight", "int")] = read;
            //MinCount
            read = (br, obj) => {
                    // MinCount reader.
                    obj.MinCount = br.ReadInt32();
                };
            ReadField[Utils.GetHash(2126504756502586449L, 1L)] = read;
            ReadField[Utils.GetHash("MinCount", "int")] = read;
            //BiomeGen
            read = (br, obj) => {
                // BiomeGen reader, using the same hash table as the Biomes reader for shared
                // instances.
                int readHash = 0;
                readHash = br.ReadInt32();
                if (readHash == -1)
                    obj.BiomeGen = null;
                else if (readHash == -2)
                {
                    long classID = br.ReadInt64();
                    if (classID != 0 && ClassCreator.StaticObjects.ContainsKey(classID))
                        obj.BiomeGen = (clBiomeType)ClassCreator.StaticObjects[classID];
                    else
                        obj.BiomeGen = null;
                }
                else
                {
                    if (br.ContainReadObject(readHash))
                        obj.BiomeGen = (clBiomeType)br.GetReadObject(readHash);
                    else
                    {
                        obj.BiomeGen = ClassCreator.Create(br.ReadString()) as clBiomeType;
                        if (obj.BiomeGen != null)
                        {
                            br.AddToReadObject(readHash, obj.BiomeGen);
                            obj.BiomeGen.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(144920920975691348L, 7963073074583192681L)] = read;
            ReadField[Utils.GetHash("BiomeGen", "clBiomeType")] = read;
            //NeedRoad
            read = (br, obj) => {
                    // NeedRoad reader.
                    obj.NeedRoad = br.ReadInt32();
                };
            ReadField[Utils.GetHash(1838279285480456932L, 1L)] = read;
            ReadField[Utils.GetHash("NeedRoad", "int")] = read;
            //NeedName
            read = (br, obj) => {
                    // Bool fields are read with ReadBool, matching bw.Write(bool) in the writer.
                    obj.NeedName = br.ReadBool();
                };
            ReadField[Utils.GetHash(289041014117309351L, 3L)] = read;
            ReadField[Utils.GetHash("NeedName", "bool")] = read;
            //SatelliteOf
            read = (br, obj) => {
                // SatelliteOf reader. Elements recurse into the keyed reader of this class.
                int readHash = 0;
                int tmpCount = 0;
                tmpCount = br.ReadInt32();
                if (tmpCount == -1)
                    obj.SatelliteOf = null;
                else
                {
                    obj.SatelliteOf = new List<clLocationType>();
                    for (int i = 0; i < tmpCount; i++)
                    {
                        readHash = br.ReadInt32();
                        if (readHash == -1)
                            obj.SatelliteOf.Add(null);
                        else if (readHash == -2)
                        {
                            long classID = br.ReadInt64();
                            if (classID != 0 && ClassCreator.StaticObjects.ContainsKey(classID))
                                obj.SatelliteOf.Add((clLocationType)ClassCreator.StaticObjects[classID]);
                            else
                                obj.SatelliteOf.Add(null);
                        }
                        else
                        {
                            if (br.ContainReadObject(readHash))
                                obj.SatelliteOf.Add((clLocationType)br.GetReadObject(readHash));
                            else
                            {
                                clLocationType tmpObj = ClassCreator.Create(br.ReadString()) as clLocationType;
                                if (tmpObj != null)
                                {
                                    br.AddToReadObject(readHash, tmpObj);
                                    // The nested location type reads its own field count and keyed
                                    // fields.
                                    tmpObj.DeserializeBinVersionSafe(br);
                                }
                                obj.SatelliteOf.Add(tmpObj);
                            }
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(5513216583932647636L, 7602695188719878047L)] = read;
            ReadField[Utils.GetHash("SatelliteOf", "List<clLocationType>")] = read;
            //MinSatellites
            read = (br, obj) => {
                    // MinSatellites reader.
                    obj.MinSatellites = br.ReadInt32();
                };
            ReadField[Utils.GetHash(2126509664699880166L, 1L)] = read;
            ReadField[Utils.GetHash("MinSatellites", "int")] = read;
            //MaxSatellites
            read = (br, obj) => {
                    // MaxSatellites reader.
                    obj.MaxSatellites = br.ReadInt32();
                };
            ReadField[Utils.GetHash(2811056808103139551L, 1L)] = read;
            ReadField[Utils.GetHash("MaxSatellites", "int")] = read;
            //SatelliteRadius
            read = (br, obj) => {
                    // SatelliteRadius reader.
                    obj.SatelliteRadius = br.ReadInt32();
                };
            ReadField[Utils.GetHash(7801047869200532418L, 1L)] = read;
            ReadField[Utils.GetHash("SatelliteRadius", "int")] = read;
            //InnerOf
            read = (br, obj) => {
                // InnerOf reader, the same as SatelliteOf.
                int readHash = 0;
                int tmpCount = 0;
                tmpCount = br.ReadInt32();
                if (tmpCount == -1)
                    obj.InnerOf = null;
                else
                {
                    obj.InnerOf = new List<clLocationType>();
                    for (int i = 0; i < tmpCount; i++)
                    {
                        readHash = br.ReadInt32();
                        if (readHash == -1)
                            obj.InnerOf.Add(null);
                        else if (readHash == -2)
                        {
                            long classID = br.ReadInt64();
                            if (classID != 0 && ClassCreator.StaticObjects.ContainsKey(classID))
                                obj.InnerOf.Add((clLocationType)ClassCreator.StaticObjects[classID]);
                            else
                                obj.InnerOf.Add(null);
                        }
                        else
                        {
                            if (br.ContainReadObject(readHash))
                                obj.InnerOf.Add((clLocationType)br.GetReadObject(readHash));
                            else
                            {
                                clLocationType tmpObj = ClassCreator.Create(br.ReadString()) as clLocationType;
                                if (tmpObj != null)
                                {
                                    br.AddToReadObject(readHash, tmpObj);
                                    tmpObj.DeserializeBinVersionSafe(br);
                                }
                                obj.InnerOf.Add(tmpObj);
                            }
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(36839437690554285L, 7602695188719878047L)] = read;
            ReadField[Utils.GetHash("InnerOf", "List<clLocationType>")] = read;
            //MinInner
            read = (br, obj) => {
                    // MinInner reader.
                    obj.MinInner = br.ReadInt32();
                };
            ReadField[Utils.GetHash(3747805530754903835L, 1L)] = read;
            ReadField[Utils.GetHash("MinInner", "int")] = read;
            //MaxInner
            read = (br, obj) => {
                    // MaxInner reader.
                    obj.MaxInner = br.ReadInt32();
                };
            ReadField[Utils.GetHash(2126509664942357052L, 1L)] = read;
            ReadField[Utils.GetHash("MaxInner", "int")] = read;
            //InnerBalance
            read = (br, obj) => {
                    // InnerBalance reader.
                    obj.InnerBalance = br.ReadInt32();
                };
            ReadField[Utils.GetHash(8215474171019606230L, 1L)] = read;
            ReadField[Utils.GetHash("InnerBalance", "int")] = read;
            //FinalInnerSite
            read = (br, obj) => {
                // FinalInnerSite reader.
                int readHash = 0;
                readHash = br.ReadInt32();
                if (readHash == -1)
                    obj.FinalInnerSite = null;
                else if (readHash == -2)
                {
                    long classID = br.ReadInt64();
                    if (classID != 0 && ClassCreator.StaticObjects.ContainsKey(classID))
                        obj.FinalInnerSite = (clLocationType)ClassCreator.StaticObjects[classID];
                    else
                        obj.FinalInnerSite = null;
                }
                else
                {
                    if (br.ContainReadObject(readHash))
                        obj.FinalInnerSite = (clLocationType)br.GetReadObject(readHash);
                    else
                    {
                        obj.FinalInnerSite = ClassCreator.Create(br.ReadString()) as clLocationType;
                        if (obj.FinalInnerSite != null)
                        {
                            br.AddToReadObject(readHash, obj.FinalInnerSite);
                            obj.FinalInnerSite.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(6851496771584377092L, 7602695188719878047L)] = read;
            ReadField[Utils.GetHash("FinalInnerSite", "clLocationType")] = read;
            //MinHumans
            read = (br, obj) => {
                    // MinHumans reader.
                    obj.MinHumans = br.ReadInt32();
                };
            ReadField[Utils.GetHash(6702199100921368124L, 1L)] = read;
            ReadField[Utils.GetHash("MinHumans", "int")] = read;
            //MaxHumans
            read = (br, obj) => {
                    // MaxHumans reader.
                    obj.MaxHumans = br.ReadInt32();
                };
            ReadField[Utils.GetHash(4396356091766931507L, 1L)] = read;
            ReadField[Utils.GetHash("MaxHumans", "int")] = read;
            //QuestTypes
            read = (br, obj) => {
                // QuestTypes reader.
                int readHash = 0;
                int tmpCount = 0;
                tmpCount = br.ReadInt32();
                if (tmpCount == -1)
                    obj.QuestTypes = null;
                else
                {
                    obj.QuestTypes = new List<clQuestType>();
                    for (int i = 0; i < tmpCount; i++)
                    {
                        readHash = br.ReadInt32();
                        if (readHash == -1)
                            obj.QuestTypes.Add(null);
                        else if (readHash == -2)
                        {
                            long classID = br.ReadInt64();
                            if (classID != 0 && ClassCreator.StaticObjects.ContainsKey(classID))
                                obj.QuestTypes.Add((clQuestType)ClassCreator.StaticObjects[classID]);
                            else
                                obj.QuestTypes.Add(null);
                        }
                        else
                        {
                            if (br.ContainReadObject(readHash))
                                obj.QuestTypes.Add((clQuestType)br.GetReadObject(readHash));
                            else
                            {
                                clQuestType tmpObj = ClassCreator.Create(br.ReadString()) as clQuestType;
                                if (tmpObj != null)
                                {
                                    br.AddToReadObject(readHash, tmpObj);
                                    tmpObj.DeserializeBinVersionSafe(br);
                                }
                                obj.QuestTypes.Add(tmpObj);
                            }
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(1748246287231006282L, 451068957113019428L)] = read;
            ReadField[Utils.GetHash("QuestTypes", "List<clQuestType>")] = read;
            //ShowOnMap
            read = (br, obj) => {
                    // ShowOnMap reader.
                    obj.ShowOnMap = br.ReadBool();
                };
            ReadField[Utils.GetHash(505257067166939451L, 3L)] = read;
            ReadField[Utils.GetHash("ShowOnMap", "bool")] = read;
            //MinLoot
            read = (br, obj) => {
                    // MinLoot reader.
                    obj.MinLoot = br.ReadInt32();
                };
            ReadField[Utils.GetHash(2722744196249401153L, 1L)] = read;
            ReadField[Utils.GetHash("MinLoot", "int")] = read;
            //MaxLoot
            read = (br, obj) => {
                    // MaxLoot reader.
                    obj.MaxLoot = br.ReadInt32();
                };
            ReadField[Utils.GetHash(8055006309632817211L, 1L)] = read;
            ReadField[Utils.GetHash("MaxLoot", "int")] = read;
            //ExploreNeed
            read = (br, obj) => {
                    // ExploreNeed reader.
                    obj.ExploreNeed = br.ReadInt32();
                };
            ReadField[Utils.GetHash(8199434745282158761L, 1L)] = read;
            ReadField[Utils.GetHash("ExploreNeed", "int")] = read;
            //Event
            read = (br, obj) => {
                // Event reader.
                int readHash = 0;
                readHash = br.ReadInt32();
                if (readHash == -1)
                    obj.Event = null;
                else if (readHash == -2)
                {
                    long classID = br.ReadInt64();
                    if (classID != 0 && ClassCreator.StaticObjects.ContainsKey(classID))
                        obj.Event = (clQuestEventType)ClassCreator.StaticObjects[classID];
                    else
                        obj.Event = null;
                }
                else
                {
                    if (br.ContainReadObject(readHash))
                        obj.Event = (clQuestEventType)br.GetReadObject(readHash);
                    else
                    {
                        obj.Event = ClassCreator.Create(br.ReadString()) as clQuestEventType;
                        if (obj.Event != null)
                        {
                            br.AddToReadObject(readHash, obj.Event);
                            obj.Event.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(6486005967686473137L, 8413610927483072639L)] = read;
            ReadField[Utils.GetHash("Event", "clQuestEventType")] = read;
        }
        /// <summary>
        /// Dispatches one keyed field: it reads both keys and the end offset, then tries the first
        /// key, then the second, and otherwise jumps to the offset. After a reader runs, the
        /// position is not reset to the offset, so each delegate must consume exactly the field's
        /// bytes.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string HashName = br.ReadString();
            string FullHashName = br.ReadString();
            // An absolute position in the buffer, valid because the reader works on the same
            // uncompressed bytes the writer produced.
            int posNextField = br.ReadInt32();
            if (ReadField.ContainsKey(HashName))
                ReadField[HashName](br, this);
            else
            {
                // A first-key miss is logged even when the second key then succeeds, so error logs
                // can show entries for fields that still loaded.
                Error.AddError("DeserializeBinVersionSafe: HashID clLocationType." + FullHashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(FullHashName))
                    ReadField[FullHashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clLocationType." + FullHashName + " not found. Goto next field.", "");
                    // Skipping by offset drops the field's value, including any embedded objects,
                    // and the field keeps its previous value.
                    br.Position = posNextField;
                }
            }
        }
        #endregion
        #region DeserializeFromBinFileVersionSafe
        /// <summary>
        /// Decompresses before parsing so the stored offsets match the buffer. A missing file does
        /// nothing.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // The success flag from the keyed reader is not passed on. Failures show up only
                // in Error.
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        #endregion
        #region DeserializeFromBinFileVersionSafe
        /// <summary>
        /// Reads an uncompressed keyed file. A missing file leaves the object unchanged.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        #endregion
        #region DeserializeBinFileVersionSafe
        /// <summary>
        /// Skips the class name, then runs the keyed reader. Its return value is ignored here.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        #endregion
        #region DeserializeBinVersionSafeZip
        /// <summary>
        /// Decompresses first because the offsets refer to the uncompressed layout.
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] data2 = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(data2, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        #endregion
        #region DeserializeObjectVersionSafe
        /// <summary>
        /// Builds a new instance from keyed bytes, skipping the class name first.
        /// </summary>
        public static clLocationType DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        #endregion
        #region DeserializeObjectVersionSafe
        /// <summary>
        /// The keyed reader's success flag is dropped, so a partly read object is still returned.
        /// </summary>
        public static clLocationType DeserializeObjectVersionSafe(GBufferReader br)
        {
            clLocationType tmpObj = new clLocationType();
            tmpObj.DeserializeBinVersionSafe(br);
            return tmpObj;
        }
        #endregion
        #endregion
        

        #region Save
        #region CalcMaxSize
        /// <summary>
        /// Sets the progress maximum to match the number of items Save will write: 2 for this
        /// object's header and end, 1 per nonzero scalar, 3 per non-null list plus 1 per element,
        /// and for a reference either 1 or the nested object's own count. The checks must match
        /// Save's exactly, or progress will not end at its maximum.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Counts the object header item that Save writes first.
            pc.MaxValue += 1; // Объект
            // Zero values are not written by Save, so they add nothing here.
            if (ID != 0) pc.IncMax(1);
            // The list header and the Count item are counted here, and the end item after the
            // loop, giving 3 for any non-null list, even an empty one.
            if (AbItems != null)
            {
                pc.IncMax(1); // ListItem
                pc.IncMax(1); // EndListItem
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // A static element is saved as a single item carrying its id.
                        if (AbItems[i].clAbilityItem_ObjectID != 0) //static
                        {
                            pc.IncMax(1); // Item
                        }
                        else
                        {
                            // pc.ObjSet mirrors fs.ObjSet in Save: the first sighting counts the
                            // whole nested object, and later sightings count a single
                            // back-reference item.
                            if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].CalcMaxSize(pc); // Object
                            }
                            else
                                pc.IncMax(1); // Item
                        }
                    }
                    else
                        pc.IncMax(1); // Item
                }
                pc.IncMax(1); // EndListItem
            }
            // Tag keys count only when nonzero, as Save skips zero keys.
            if (Name_TagID != 0) pc.IncMax(1);
            if (Description_TagID != 0) pc.IncMax(1);
            // A null Group adds nothing, because Save writes nothing for it.
            if (Group != null)
            {
                // A static group costs one item.
                if (Group.clLocationGroup_ObjectID != 0) //static
                {
                    pc.IncMax(1); // Item
                }
                else
                {
                    // A non-static group counts fully the first time and as one item afterwards.
                    if (!pc.ObjSet.Contains(Group.GetHashCode()))
                    {
                        pc.ObjSet.Add(Group.GetHashCode());
                        Group.CalcMaxSize(pc); // Object
                    }
                    else
                        pc.IncMax(1); // Item
                }
            }
            // Biomes is counted like AbItems: 3 for the frame plus 1 per element, or the nested
            // count.
            if (Biomes != null)
            {
                pc.IncMax(1); // ListItem
                pc.IncMax(1); // EndListItem
                for (int i = 0; i < Biomes.Count; i++)
                {
                    if (Biomes[i] != null)
                    {
                        if (Biomes[i].clBiomeType_ObjectID != 0) //static
                        {
                            pc.IncMax(1); // Item
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Biomes[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Biomes[i].GetHashCode());
                                Biomes[i].CalcMaxSize(pc); // Object
                            }
                            else
                                pc.IncMax(1); // Item
                        }
                    }
                    else
                        pc.IncMax(1); // Item
                }
                pc.IncMax(1); // EndListItem
            }
            // Each nonzero int field is one item in Save. For RadiusMin 5, RadiusMax 0 and
            // BlockRadius 2, these lines add 2.
            if (RadiusMin != 0) pc.IncMax(1);
            if (RadiusMax != 0) pc.IncMax(1);
            if (BlockRadius != 0) pc.IncMax(1);
            if (EmpireGen != 0) pc.IncMax(1);
            if (WildGen != 0) pc.IncMax(1);
            if (DistortedGen != 0) pc.IncMax(1);
            if (GenWeight != 0) pc.IncMax(1);
            if (MinCount != 0) pc.IncMax(1);
            // BiomeGen is counted like Group.
            if (BiomeGen != null)
            {
                if (BiomeGen.clBiomeType_ObjectID != 0) //static
                {
                    pc.IncMax(1); // Item
                }
                else
                {
                    if (!pc.ObjSet.Contains(BiomeGen.GetHashCode()))
                    {
                        pc.ObjSet.Add(BiomeGen.GetHashCode());
                        BiomeGen.CalcMaxSize(pc); // Object
                    }
                    else
                        pc.IncMax(1); // Item
                }
            }
            if (NeedRoad != 0) pc.IncMax(1);
            // NeedName counts only when true, matching Save.
            if (NeedName) pc.IncMax(1);
            // SatelliteOf counting recurses into CalcMaxSize of nested location types.
            if (SatelliteOf != null)
            {
                pc.IncMax(1); // ListItem
                pc.IncMax(1); // EndListItem
                for (int i = 0; i < SatelliteOf.Count; i++)
                {
                    if (SatelliteOf[i] != null)
                    {
                        if (SatelliteOf[i].clLocationType_ObjectID != 0) //static
                        {
                            pc.IncMax(1); // Item
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(SatelliteOf[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(SatelliteOf[i].GetHashCode());
                                SatelliteOf[i].CalcMaxSize(pc); // Object
                            }
                            else
                                pc.IncMax(1); // Item
                        }
                    }
                    else
                        pc.IncMax(1); // Item
                }
                pc.IncMax(1); // EndListItem
            }
            if (MinSatellites != 0) pc.IncMax(1);
            if (MaxSatellites != 0) pc.IncMax(1);
            if (SatelliteRadius != 0) pc.IncMax(1);
            // InnerOf counting follows the same rules.
            if (InnerOf != null)
            {
                pc.IncMax(1); // ListItem
                pc.IncMax(1); // EndListItem
                for (int i = 0; i < InnerOf.Count; i++)
                {
                    if (InnerOf[i] != null)
                    {
                        if (InnerOf[i].clLocationType_ObjectID != 0) //static
                        {
                            pc.IncMax(1); // Item
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(InnerOf[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(InnerOf[i].GetHashCode());
                                InnerOf[i].CalcMaxSize(pc); // Object
                            }
                            else
                                pc.IncMax(1); // Item
                        }
                    }
                    else
                        pc.IncMax(1); // Item
                }
                pc.IncMax(1); // EndListItem
            }
            if (MinInner != 0) pc.IncMax(1);
            if (MaxInner != 0) pc.IncMax(1);
            if (InnerBalance != 0) pc.IncMax(1);
            // FinalInnerSite counting follows the same rules as Group.
            if (FinalInnerSite != null)
            {
                if (FinalInnerSite.clLocationType_ObjectID != 0) //static
                {
                    pc.IncMax(1); // Item
                }
                else
                {
                    if (!pc.ObjSet.Contains(FinalInnerSite.GetHashCode()))
                    {
                        pc.ObjSet.Add(FinalInnerSite.GetHashCode());
                        FinalInnerSite.CalcMaxSize(pc); // Object
                    }
                    else
                        pc.IncMax(1); // Item
                }
            }
            if (MinHumans != 0) pc.IncMax(1);
            if (MaxHumans != 0) pc.IncMax(1);
            // QuestTypes counting follows the same rules.
            if (QuestTypes != null)
            {
                pc.IncMax(1); // ListItem
                pc.IncMax(1); // EndListItem
                for (int i = 0; i < QuestTypes.Count; i++)
                {
                    if (QuestTypes[i] != null)
                    {
                        if (QuestTypes[i].clQuestType_ObjectID != 0) //static
                        {
                            pc.IncMax(1); // Item
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(QuestTypes[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(QuestTypes[i].GetHashCode());
                                QuestTypes[i].CalcMaxSize(pc); // Object
                            }
                            else
                                pc.IncMax(1); // Item
                        }
                    }
                    else
                        pc.IncMax(1); // Item
                }
                pc.IncMax(1); // EndListItem
            }
            // ShowOnMap counts only when true, matching Save.
            if (ShowOnMap) pc.IncMax(1);
            if (MinLoot != 0) pc.IncMax(1);
            if (MaxLoot != 0) pc.IncMax(1);
            if (ExploreNeed != 0) pc.IncMax(1);
            // Event counting follows the same rules as Group.
            if (Event != null)
            {
                if (Event.clQuestEventType_ObjectID != 0) //static
                {
                    pc.IncMax(1); // Item
                }
                else
                {
                    if (!pc.ObjSet.Contains(Event.GetHashCode()))
                    {
                        pc.ObjSet.Add(Event.GetHashCode());
                        Event.CalcMaxSize(pc); // Object
                    }
                    else
                        pc.IncMax(1); // Item
                }
            }
            // Counts the end item that closes this object.
            pc.MaxValue += 1; // EndObject
        }
        #endregion
        #region Save
        /// <summary>
        /// Optionally sizes the progress first, builds the whole text in memory, and writes the
        /// file only after the saver is disposed.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            byte[] savBA = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The object's uint hash becomes its Hash attribute, which nested back-references
                // use to point at it.
                Save(fs, "clLocationType", "698232FE4B383F9F", ((uint)GetHashCode()).ToString(), "");
                savBA = fs.ToArray();
            }
            File.WriteAllBytes(fileName, savBA);
        }
        #endregion
        #region SaveStr
        /// <summary>
        /// Same output as Save, but the saver is given the file name and writes there directly.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clLocationType", "698232FE4B383F9F", ((uint)GetHashCode()).ToString(), "");
            }
        }
        #endregion
        #region Save
        /// <summary>
        /// Writes an 'O' header, one 'P' item per non-default field, nested 'O' to 'E' blocks for
        /// embedded objects, and a closing 'E'. An empty objID gives a shorter header, which is how
        /// list elements are written. Fields equal to zero, false or null produce no item, and Load
        /// then leaves them at the loaded object's current values.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // With an objID, the header carries the class and field ids that the parent's Load
            // checks before descending.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "698232FE4B383F9F", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            //ID
            if (ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
            //AbItems
            if (AbItems != null)
            {
                // List header. Load requires ListType, FieldType and ClassID to match exactly
                // before it reads elements.
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
                // The count is written before the elements so Load can preallocate and know how
                // many element items to read.
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0) //static
                        {
                            // A static element is one 'P' item with StaticID. Load resolves it
                            // through ClassCreator.StaticObjects.
                            fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
                        }
                        else
                        {
                            // The first sighting adds the hash to fs.ObjSet and writes the element
                            // in full. Later sightings anywhere in this save write only its hash.
                            if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[i].GetHashCode());
                                // List elements are saved with an empty objID, so their header is
                                // the short form.
                                AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
                            }
                            else
                                fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
                }
                // The end item repeats the list's field id. Load scans for this exact pair to
                // finish or skip the list.
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }
            //Name_TagID
            if (Name_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "4C0233002DA31630", Value = Name_TagID.ToString() });
            //Description_TagID
            if (Description_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "720233002F4AC68B", Value = Description_TagID.ToString() });
            //Group
            if (Group != null)
            {
                // A static group is written inline as one 'P' item with its ids.
                if (Group.clLocationGroup_ObjectID != 0) //static
                {
                    fs.Write(new FSItem('P') { Name = "Group", ClassID = "0FC938FB4C08938F", FieldType = "Class", FieldID = "3FC9394E930898E9", StaticID = Group.clLocationGroup_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(Group.GetHashCode()))
                    {
                        fs.ObjSet.Add(Group.GetHashCode());
                        // A non-static group's first sighting is written as a nested block that
                        // carries this field id, so Load routes it to the Group case.
                        Group.Save(fs, "Group", "3FC9394E930898E9", ((uint)Group.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Group", Hash = ((uint)Group.GetHashCode()).ToString(), ClassID = "0FC938FB4C08938F", FieldType = "Class", FieldID = "3FC9394E930898E9" });
                }
            }
            //Biomes
            if (Biomes != null)
            {
                // Biomes list frame, the same structure as AbItems under its own ids.
                fs.Write(new FSItem('O') { Name = "Biomes", FieldID = "108284C63B6A6BFB", ListType = "List", FieldType = "Class", ClassID = "6E8284C56B024469", Hash = ((uint)Biomes.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Biomes.Count.ToString() });
                for (int i = 0; i < Biomes.Count; i++)
                {
                    if (Biomes[i] != null)
                    {
                        if (Biomes[i].clBiomeType_ObjectID != 0) //static
                        {
                            fs.Write(new FSItem('P') { Name = "Biomes[" + i + "]", StaticID = Biomes[i].clBiomeType_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Biomes[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Biomes[i].GetHashCode());
                                // Nested biomes use the short header, as all list elements do.
                                Biomes[i].Save(fs, "Biomes[" + i + "]", "", ((uint)Biomes[i].GetHashCode()).ToString());
                            }
                            else
                                fs.Write(new FSItem('P') { Name = "Biomes[" + i + "]", Hash = ((uint)Biomes[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Biomes[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "Biomes", FieldID = "108284C63B6A6BFB" });
            }
            //RadiusMin
            if (RadiusMin != 0)
                fs.Write(new FSItem('P') { Name = "RadiusMin", FieldType = "Int", FieldID = "628284D358E7085A", Value = RadiusMin.ToString() });
            //RadiusMax
            if (RadiusMax != 0)
                fs.Write(new FSItem('P') { Name = "RadiusMax", FieldType = "Int", FieldID = "1E4284D35E56569C", Value = RadiusMax.ToString() });
            //BlockRadius
            if (BlockRadius != 0)
                fs.Write(new FSItem('P') { Name = "BlockRadius", FieldType = "Int", FieldID = "2782DCCF143C05B5", Value = BlockRadius.ToString() });
            //EmpireGen
            if (EmpireGen != 0)
                fs.Write(new FSItem('P') { Name = "EmpireGen", FieldType = "Int", FieldID = "2582DCCEFA37232B", Value = EmpireGen.ToString() });
            //WildGen
            if (WildGen != 0)
                fs.Write(new FSItem('P') { Name = "WildGen", FieldType = "Int", FieldID = "4502DCCF299E76C7", Value = WildGen.ToString() });
            //DistortedGen
            if (DistortedGen != 0)
                fs.Write(new FSItem('P') { Name = "DistortedGen", FieldType = "Int", FieldID = "1A82DCCF2B7F0506", Value = DistortedGen.ToString() });
            //GenWeight
            if (GenWeight != 0)
                fs.Write(new FSItem('P') { Name = "GenWeight", FieldType = "Int", FieldID = "6002DCCF2D884150", Value = GenWeight.ToString() });
            //MinCount
            if (MinCount != 0)
                fs.Write(new FSItem('P') { Name = "MinCount", FieldType = "Int", FieldID = "1D82DCCF3083E451", Value = MinCount.ToString() });
            //BiomeGen
            if (BiomeGen != null)
            {
                // BiomeGen is written like Group, under its own field id.
                if (BiomeGen.clBiomeType_ObjectID != 0) //static
                {
                    fs.Write(new FSItem('P') { Name = "BiomeGen", ClassID = "6E8284C56B024469", FieldType = "Class", FieldID = "0202DCCF4F474E54", StaticID = BiomeGen.clBiomeType_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(BiomeGen.GetHashCode()))
                    {
                        fs.ObjSet.Add(BiomeGen.GetHashCode());
                        BiomeGen.Save(fs, "BiomeGen", "0202DCCF4F474E54", ((uint)BiomeGen.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "BiomeGen", Hash = ((uint)BiomeGen.GetHashCode()).ToString(), ClassID = "6E8284C56B024469", FieldType = "Class", FieldID = "0202DCCF4F474E54" });
                }
            }
            //NeedRoad
            if (NeedRoad != 0)
                fs.Write(new FSItem('P') { Name = "NeedRoad", FieldType = "Int", FieldID = "1982E145410582E4", Value = NeedRoad.ToString() });
            //NeedName
            if (NeedName)
                fs.Write(new FSItem('P') { Name = "NeedName", FieldType = "Bool", FieldID = "0402E1455BFB1BA7", Value = NeedName.ToString() });
            //SatelliteOf
            if (SatelliteOf != null)
            {
                // SatelliteOf's element class id is the same string this type writes in its own
                // header.
                fs.Write(new FSItem('O') { Name = "SatelliteOf", FieldID = "4C82E145D71918D4", ListType = "List", FieldType = "Class", ClassID = "698232FE4B383F9F", Hash = ((uint)SatelliteOf.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = SatelliteOf.Count.ToString() });
                for (int i = 0; i < SatelliteOf.Count; i++)
                {
                    if (SatelliteOf[i] != null)
                    {
                        if (SatelliteOf[i].clLocationType_ObjectID != 0) //static
                        {
                            fs.Write(new FSItem('P') { Name = "SatelliteOf[" + i + "]", StaticID = SatelliteOf[i].clLocationType_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(SatelliteOf[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(SatelliteOf[i].GetHashCode());
                                // Nested location types recurse into this Save method, so their
                                // own nested objects share the same fs.ObjSet.
                                SatelliteOf[i].Save(fs, "SatelliteOf[" + i + "]", "", ((uint)SatelliteOf[i].GetHashCode()).ToString());
                            }
                            else
                                fs.Write(new FSItem('P') { Name = "SatelliteOf[" + i + "]", Hash = ((uint)SatelliteOf[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "SatelliteOf[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "SatelliteOf", FieldID = "4C82E145D71918D4" });
            }
            //MinSatellites
            if (MinSatellites != 0)
                fs.Write(new FSItem('P') { Name = "MinSatellites", FieldType = "Int", FieldID = "1D82E145F7DF12E6", Value = MinSatellites.ToString() });
            //MaxSatellites
            if (MaxSatellites != 0)
                fs.Write(new FSItem('P') { Name = "MaxSatellites", FieldType = "Int", FieldID = "2702E145FA6E58DF", Value = MaxSatellites.ToString() });
            //SatelliteRadius
            if (SatelliteRadius != 0)
                fs.Write(new FSItem('P') { Name = "SatelliteRadius", FieldType = "Int", FieldID = "6C42E3B48F8403C2", Value = SatelliteRadius.ToString() });
            //InnerOf
            if (InnerOf != null)
            {
                // InnerOf list frame.
                fs.Write(new FSItem('O') { Name = "InnerOf", FieldID = "0082E145FD4547AD", ListType = "List", FieldType = "Class", ClassID = "698232FE4B383F9F", Hash = ((uint)InnerOf.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = InnerOf.Count.ToString() });
                for (int i = 0; i < InnerOf.Count; i++)
                {
                    if (InnerOf[i] != null)
                    {
                        if (InnerOf[i].clLocationType_ObjectID != 0) //static
                        {
                            fs.Write(new FSItem('P') { Name = "InnerOf[" + i + "]", StaticID = InnerOf[i].clLocationType_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(InnerOf[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(InnerOf[i].GetHashCode());
                                // An element already written under SatelliteOf appears here only
                                // as a hash.
                                InnerOf[i].Save(fs, "InnerOf[" + i + "]", "", ((uint)InnerOf[i].GetHashCode()).ToString());
                            }
                            else
                                fs.Write(new FSItem('P') { Name = "InnerOf[" + i + "]", Hash = ((uint)InnerOf[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "InnerOf[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "InnerOf", FieldID = "0082E145FD4547AD" });
            }
            //MinInner
            if (MinInner != 0)
                fs.Write(new FSItem('P') { Name = "MinInner", FieldType = "Int", FieldID = "3402E14603E3EF1B", Value = MinInner.ToString() });
            //MaxInner
            if (MaxInner != 0)
                fs.Write(new FSItem('P') { Name = "MaxInner", FieldType = "Int", FieldID = "1D82E1460652FA3C", Value = MaxInner.ToString() });
            //InnerBalance
            if (InnerBalance != 0)
                fs.Write(new FSItem('P') { Name = "InnerBalance", FieldType = "Int", FieldID = "72033A3B290538D6", Value = InnerBalance.ToString() });
            //FinalInnerSite
            if (FinalInnerSite != null)
            {
                // FinalInnerSite is written like Group, under its own field id.
                if (FinalInnerSite.clLocationType_ObjectID != 0) //static
                {
                    fs.Write(new FSItem('P') { Name = "FinalInnerSite", ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "5F1568035205C104", StaticID = FinalInnerSite.clLocationType_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(FinalInnerSite.GetHashCode()))
                    {
                        fs.ObjSet.Add(FinalInnerSite.GetHashCode());
                        FinalInnerSite.Save(fs, "FinalInnerSite", "5F1568035205C104", ((uint)FinalInnerSite.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "FinalInnerSite", Hash = ((uint)FinalInnerSite.GetHashCode()).ToString(), ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "5F1568035205C104" });
                }
            }
            //MinHumans
            if (MinHumans != 0)
                fs.Write(new FSItem('P') { Name = "MinHumans", FieldType = "Int", FieldID = "5D02FE92905C4E3C", Value = MinHumans.ToString() });
            //MaxHumans
            if (MaxHumans != 0)
                fs.Write(new FSItem('P') { Name = "MaxHumans", FieldType = "Int", FieldID = "3D02FE9293E48033", Value = MaxHumans.ToString() });
            //QuestTypes
            if (QuestTypes != null)
            {
                // QuestTypes list frame.
                fs.Write(new FSItem('O') { Name = "QuestTypes", FieldID = "184304BC524CB64A", ListType = "List", FieldType = "Class", ClassID = "064284D39DED6C24", Hash = ((uint)QuestTypes.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = QuestTypes.Count.ToString() });
                for (int i = 0; i < QuestTypes.Count; i++)
                {
                    if (QuestTypes[i] != null)
                    {
                        if (QuestTypes[i].clQuestType_ObjectID != 0) //static
                        {
                            fs.Write(new FSItem('P') { Name = "QuestTypes[" + i + "]", StaticID = QuestTypes[i].clQuestType_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(QuestTypes[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(QuestTypes[i].GetHashCode());
                                QuestTypes[i].Save(fs, "QuestTypes[" + i + "]", "", ((uint)QuestTypes[i].GetHashCode()).ToString());
                            }
                            else
                                fs.Write(new FSItem('P') { Name = "QuestTypes[" + i + "]", Hash = ((uint)QuestTypes[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "QuestTypes[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "QuestTypes", FieldID = "184304BC524CB64A" });
            }
            //ShowOnMap
            if (ShowOnMap)
                fs.Write(new FSItem('P') { Name = "ShowOnMap", FieldType = "Bool", FieldID = "070308A028BDB93B", Value = ShowOnMap.ToString() });
            //MinLoot
            if (MinLoot != 0)
                fs.Write(new FSItem('P') { Name = "MinLoot", FieldType = "Int", FieldID = "25C9216BB7B3B741", Value = MinLoot.ToString() });
            //MaxLoot
            if (MaxLoot != 0)
                fs.Write(new FSItem('P') { Name = "MaxLoot", FieldType = "Int", FieldID = "6FC9218FB531B83B", Value = MaxLoot.ToString() });
            //ExploreNeed
            if (ExploreNeed != 0)
                fs.Write(new FSItem('P') { Name = "ExploreNeed", FieldType = "Int", FieldID = "71CA3E755789E0A9", Value = ExploreNeed.ToString() });
            //Event
            if (Event != null)
            {
                // Event is written like Group, under its own field id.
                if (Event.clQuestEventType_ObjectID != 0) //static
                {
                    fs.Write(new FSItem('P') { Name = "Event", ClassID = "74C3268FB2F9307F", FieldType = "Class", FieldID = "5A02EC10330415B1", StaticID = Event.clQuestEventType_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(Event.GetHashCode()))
                    {
                        fs.ObjSet.Add(Event.GetHashCode());
                        Event.Save(fs, "Event", "5A02EC10330415B1", ((uint)Event.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Event", Hash = ((uint)Event.GetHashCode()).ToString(), ClassID = "74C3268FB2F9307F", FieldType = "Class", FieldID = "5A02EC10330415B1" });
                }
            }
            // The closing item carries objName and objID, so a parent's Load can recognise where
            // this nested object ends.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        #endregion
        #endregion
        #region Load
        #region Load
        /// <summary>
        /// Reads the whole file into memory first. A missing file leaves the object unchanged.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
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
        #endregion
        #region LoadStr
        /// <summary>
        /// Lets the loader open the file by name. A missing file does nothing.
        /// </summary>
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
        #endregion
        #region Load
        /// <summary>
        /// Reads items until an 'E' item or the end of the file. The first 'E' seen at this level
        /// ends the object, so nested blocks must be consumed fully by their own handlers. Fields
        /// absent from the file keep the values this instance already had.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                // The header 'O' item of this object has already been read by the caller, so the
                // first 'E' met here is this object's own end.
                if (item.Mode == 'E')
                    break;
                // Dispatch is by field id, not by name, so renaming a field in Save does not
                // affect loading. Items whose id matches no case are passed over.
                switch (item.FieldID)
                {
                    case "31826FA7165422C5"://ID
                        {
                            FSItem item1 = item;
                            // The value is used only when the stored type matches. AsLong converts
                            // the item's Value text.
                            if (item.FieldType == "Long")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "31826FA7165422C5")
                                    break;
                                ID = item1.AsLong();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "31826FA7165422C5")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "31826FA7165422C5") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "1759FEC925AAF072"://AbItems
                        {
                            FSItem item1 = item;
                            // Elements are read only when the header matches the expected list
                            // kind and element class. Otherwise control falls to the skip loop
                            // below.
                            if ((item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69"))
                            {
                                // The item right after the header is the Count item written by
                                // Save.
                                item1 = sr.Read();
                                int count = 0;
                                // TryParse leaves count at 0 when the text is bad, giving an empty
                                // list whose skip loop then consumes the elements.
                                int.TryParse(item1.Value, out count);
                                // Preallocating count null slots lets elements be stored by index,
                                // and slots that are never filled stay null.
                                AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                                int tmpCount = 0;
                                while (tmpCount < count)
                                {
                                    item1 = sr.Read();
                                    // An early end item stops the loop. The unread slots remain
                                    // null and the skip check below sees the end item already
                                    // consumed.
                                    if (item1.Mode == 'E' && item1.FieldID == "1759FEC925AAF072")
                                        break;
                                    long objID = 0;
                                    uint objHash = 0;
                                    clAbilityItem tmpObj = null;
                                    // A StaticID of "0" or empty is ignored, so only a real id
                                    // reaches the registry lookup.
                                    if (!String.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0")
                                        long.TryParse(item1.StaticID, out objID);
                                    // A static id missing from the registry falls through to the
                                    // hash path, which for a 'P' item leaves the slot null.
                                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                        tmpObj = (clAbilityItem)ClassCreator.StaticObjects[objID];
                                    else
                                    {
                                        // The hash is parsed as a uint because Save wrote it from
                                        // the object's hash cast to uint.
                                        if (!String.IsNullOrEmpty(item1.Hash) && item1.Hash != "0")
                                            uint.TryParse(item1.Hash, out objHash);
                                        if (objHash != 0 && sr.Exists(objHash))
                                            tmpObj = (clAbilityItem)sr.Objects[objHash];
                                        else if (item1.Mode != 'P')
                                        {
                                            tmpObj = new clAbilityItem();
                                            // Registering before Load lets nested back-references
                                            // to this hash resolve to the same instance.
                                            if (objHash != 0)
                                                sr.Objects[objHash] = tmpObj;
                                            // The nested Load consumes items through the element's
                                            // own end item, leaving the reader at the next
                                            // element.
                                            tmpObj.Load(sr);
                                        }
                                    }
                                    AbItems[tmpCount] = tmpObj;
                                    tmpCount++;
                                }
                            }
                            // After the elements, the reader normally sits on the last element
                            // item, so one more read should return the list's end. If it does not,
                            // items are read until the end with this field id appears or the file
                            // ends.
                            if (item1.Mode != 'E' || item1.FieldID != "1759FEC925AAF072")
                            {
                                item1 = sr.Read();
                                if (item1.Mode == 'E' && item1.FieldID == "1759FEC925AAF072")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "1759FEC925AAF072") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "4C0233002DA31630"://Name_TagID
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Long")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "4C0233002DA31630")
                                    break;
                                // Loaded into the tag key; the display text still comes from
                                // TagValues.
                                Name_TagID = item1.AsLong();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "4C0233002DA31630")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "4C0233002DA31630") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "720233002F4AC68B"://Description_TagID
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Long")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "720233002F4AC68B")
                                    break;
                                Description_TagID = item1.AsLong();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "720233002F4AC68B")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "720233002F4AC68B") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "3FC9394E930898E9"://Group
                        {
                            FSItem item1 = item;
                            // The class and type check guards against a file whose Group item has
                            // a different shape.
                            if ((item.FieldType == "Class" && item.ClassID == "0FC938FB4C08938F"))
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "3FC9394E930898E9")
                                    break;
                                long objID = 0;
                                uint objHash = 0;
                                clLocationGroup tmpObj = null;
                                // Resolution order for a single reference: static id, then a hash
                                // already loaded, then a nested 'O' body. Otherwise the result is
                                // null.
                                if (!String.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0")
                                    long.TryParse(item1.StaticID, out objID);
                                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                    tmpObj = (clLocationGroup)ClassCreator.StaticObjects[objID];
                                else
                                {
                                    if (!String.IsNullOrEmpty(item1.Hash) && item1.Hash != "0")
                                        uint.TryParse(item1.Hash, out objHash);
                                    if (objHash != 0 && sr.Exists(objHash))
                                        tmpObj = (clLocationGroup)sr.Objects[objHash];
                                    else if (item1.Mode != 'P')
                                    {
                                        // A nested group is created with new and registered under
                                        // its hash before its fields load.
                                        tmpObj = new clLocationGroup();
                                        if (objHash != 0)
                                            sr.Objects[objHash] = tmpObj;
                                        tmpObj.Load(sr);
                                    }
                                }
                                // A 'P' back-reference whose hash was not loaded yet sets Group to
                                // null.
                                Group = (clLocationGroup)tmpObj;
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "3FC9394E930898E9")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "3FC9394E930898E9") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "108284C63B6A6BFB"://Biomes
                        {
                            FSItem item1 = item;
                            // Biomes list header check.
                            if ((item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "6E8284C56B024469"))
                            {
                                item1 = sr.Read();
                                int count = 0;
                                int.TryParse(item1.Value, out count);
                                // The list is replaced by a new one sized from Count, so the
                                // previous elements are dropped.
                                Biomes = new List<clBiomeType>(new clBiomeType[count]);
                                int tmpCount = 0;
                                while (tmpCount < count)
                                {
                                    item1 = sr.Read();
                                    if (item1.Mode == 'E' && item1.FieldID == "108284C63B6A6BFB")
                                        break;
                                    long objID = 0;
                                    uint objHash = 0;
                                    clBiomeType tmpObj = null;
                                    if (!String.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0")
                                        long.TryParse(item1.StaticID, out objID);
                                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                        tmpObj = (clBiomeType)ClassCreator.StaticObjects[objID];
                                    else
                                    {
                                        if (!String.IsNullOrEmpty(item1.Hash) && item1.Hash != "0")
                                            uint.TryParse(item1.Hash, out objHash);
                                        if (objHash != 0 && sr.Exists(objHash))
                                            tmpObj = (clBiomeType)sr.Objects[objHash];
                                        else if (item1.Mode != 'P')
                                        {
                                            tmpObj = new clBiomeType();
                                            if (objHash != 0)
                                                sr.Objects[objHash] = tmpObj;
                                            // The nested biome loads through its own Load, ending
                                            // at its end item.
                                            tmpObj.Load(sr);
                                        }
                                    }
                                    Biomes[tmpCount] = tmpObj;
                                    tmpCount++;
                                }
                            }
                            // The same end-of-list scan as AbItems.
                            if (item1.Mode != 'E' || item1.FieldID != "108284C63B6A6BFB")
                            {
                                item1 = sr.Read();
                                if (item1.Mode == 'E' && item1.FieldID == "108284C63B6A6BFB")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "108284C63B6A6BFB") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "628284D358E7085A"://RadiusMin
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "628284D358E7085A")
                                    break;
                                // AsInt converts the item's text value.
                                RadiusMin = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "628284D358E7085A")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "628284D358E7085A") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "1E4284D35E56569C"://RadiusMax
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "1E4284D35E56569C")
                                    break;
                                // RadiusMax case.
                                RadiusMax = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "1E4284D35E56569C")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "1E4284D35E56569C") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "2782DCCF143C05B5"://BlockRadius
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "2782DCCF143C05B5")
                                    break;
                                // BlockRadius case.
                                BlockRadius = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "2782DCCF143C05B5")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "2782DCCF143C05B5") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "2582DCCEFA37232B"://EmpireGen
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "2582DCCEFA37232B")
                                    break;
                                // EmpireGen case.
                                EmpireGen = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "2582DCCEFA37232B")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "2582DCCEFA37232B") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "4502DCCF299E76C7":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "4502DCCF299E76C7")
                                    break;
                                // WildGen case.
                                WildGen = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "4502DCCF299E76C7")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "4502DCCF299E76C7") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "1A82DCCF2B7F0506":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "1A82DCCF2B7F0506")
                                    break;
                                // DistortedGen case.
                                DistortedGen = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "1A82DCCF2B7F0506")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "1A82DCCF2B7F0506") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "6002DCCF2D884150":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "6002DCCF2D884150")
                                    break;
                                // GenWeight case.
                                GenWeight = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "6002DCCF2D884150")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "6002DCCF2D884150") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "1D82DCCF3083E451":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "1D82DCCF3083E451")
                                    break;
                                // MinCount case.
                                MinCount = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "1D82DCCF3083E451")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "1D82DCCF3083E451") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "0202DCCF4F474E54"://BiomeGen
                        {
                            FSItem item1 = item;
                            // BiomeGen case, with the same resolution order as Group and the biome
                            // class id check.
                            if ((item.FieldType == "Class" && item.ClassID == "6E8284C56B024469"))
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "0202DCCF4F474E54")
                                    break;
                                long objID = 0;
                                uint objHash = 0;
                                clBiomeType tmpObj = null;
                                if (!String.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0")
                                    long.TryParse(item1.StaticID, out objID);
                                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                    tmpObj = (clBiomeType)ClassCreator.StaticObjects[objID];
                                else
                                {
                                    if (!String.IsNullOrEmpty(item1.Hash) && item1.Hash != "0")
                                        uint.TryParse(item1.Hash, out objHash);
                                    if (objHash != 0 && sr.Exists(objHash))
                                        tmpObj = (clBiomeType)sr.Objects[objHash];
                                    else if (item1.Mode != 'P')
                                    {
                                        // A nested biome is registered under its hash before
                                        // loading.
                                        tmpObj = new clBiomeType();
                                        if (objHash != 0)
                                            sr.Objects[objHash] = tmpObj;
                                        tmpObj.Load(sr);
                                    }
                                }
                                BiomeGen = (clBiomeType)tmpObj;
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "0202DCCF4F474E54")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "0202DCCF4F474E54") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "1982E145410582E4":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "1982E145410582E4")
                                    break;
                                // NeedRoad case.
                                NeedRoad = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "1982E145410582E4")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "1982E145410582E4") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "0402E1455BFB1BA7":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Bool")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "0402E1455BFB1BA7")
                                    break;
                                // AsBool converts the saved ToString text of the bool.
                                NeedName = item1.AsBool();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "0402E1455BFB1BA7")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "0402E1455BFB1BA7") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "4C82E145D71918D4"://SatelliteOf
                        {
                            FSItem item1 = item;
                            // SatelliteOf uses this type's own class id for its elements.
                            if ((item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "698232FE4B383F9F"))
                            {
                                item1 = sr.Read();
                                int count = 0;
                                int.TryParse(item1.Value, out count);
                                SatelliteOf = new List<clLocationType>(new clLocationType[count]);
                                int tmpCount = 0;
                                while (tmpCount < count)
                                {
                                    item1 = sr.Read();
                                    if (item1.Mode == 'E' && item1.FieldID == "4C82E145D71918D4")
                                        break;
                                    long objID = 0;
                                    uint objHash = 0;
                                    clLocationType tmpObj = null;
                                    if (!String.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0")
                                        long.TryParse(item1.StaticID, out objID);
                                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                        tmpObj = (clLocationType)ClassCreator.StaticObjects[objID];
                                    else
                                    {
                                        if (!String.IsNullOrEmpty(item1.Hash) && item1.Hash != "0")
                                            uint.TryParse(item1.Hash, out objHash);
                                        if (objHash != 0 && sr.Exists(objHash))
                                            tmpObj = (clLocationType)sr.Objects[objHash];
                                        else if (item1.Mode != 'P')
                                        {
                                            // Nested location types are built with new, so
                                            // OnObjectCreated fires for each one, and they load
                                            // through this same method.
                                            tmpObj = new clLocationType();
                                            if (objHash != 0)
                                                sr.Objects[objHash] = tmpObj;
                                            tmpObj.Load(sr);
                                        }
                                    }
                                    SatelliteOf[tmpCount] = tmpObj;
                                    tmpCount++;
                                }
                            }
                            // The same end-of-list scan.
                            if (item1.Mode != 'E' || item1.FieldID != "4C82E145D71918D4")
                            {
                                item1 = sr.Read();
                                if (item1.Mode == 'E' && item1.FieldID == "4C82E145D71918D4")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "4C82E145D71918D4") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "1D82E145F7DF12E6":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "1D82E145F7DF12E6")
                                    break;
                                // MinSatellites case.
                                MinSatellites = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "1D82E145F7DF12E6")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "1D82E145F7DF12E6") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "2702E145FA6E58DF":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "2702E145FA6E58DF")
                                    break;
                                // MaxSatellites case.
                                MaxSatellites = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "2702E145FA6E58DF")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "2702E145FA6E58DF") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "6C42E3B48F8403C2":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "6C42E3B48F8403C2")
                                    break;
                                // SatelliteRadius case.
                                SatelliteRadius = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "6C42E3B48F8403C2")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "6C42E3B48F8403C2") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "0082E145FD4547AD"://InnerOf
                        {
                            FSItem item1 = item;
                            // InnerOf header check.
                            if ((item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "698232FE4B383F9F"))
                            {
                                item1 = sr.Read();
                                int count = 0;
                                int.TryParse(item1.Value, out count);
                                InnerOf = new List<clLocationType>(new clLocationType[count]);
                                int tmpCount = 0;
                                while (tmpCount < count)
                                {
                                    item1 = sr.Read();
                                    if (item1.Mode == 'E' && item1.FieldID == "0082E145FD4547AD")
                                        break;
                                    long objID = 0;
                                    uint objHash = 0;
                                    clLocationType tmpObj = null;
                                    if (!String.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0")
                                        long.TryParse(item1.StaticID, out objID);
                                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                        tmpObj = (clLocationType)ClassCreator.StaticObjects[objID];
                                    else
                                    {
                                        if (!String.IsNullOrEmpty(item1.Hash) && item1.Hash != "0")
                                            uint.TryParse(item1.Hash, out objHash);
                                        if (objHash != 0 && sr.Exists(objHash))
                                            tmpObj = (clLocationType)sr.Objects[objHash];
                                        else if (item1.Mode != 'P')
                                        {
                                            // Nested inner sites are registered before they load,
                                            // like satellites.
                                            tmpObj = new clLocationType();
                                            if (objHash != 0)
                                                sr.Objects[objHash] = tmpObj;
                                            tmpObj.Load(sr);
                                        }
                                    }
                                    InnerOf[tmpCount] = tmpObj;
                                    tmpCount++;
                                }
                            }
                            if (item1.Mode != 'E' || item1.FieldID != "0082E145FD4547AD")
                            {
                                item1 = sr.Read();
                                if (item1.Mode == 'E' && item1.FieldID == "0082E145FD4547AD")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "0082E145FD4547AD") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "3402E14603E3EF1B":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "3402E14603E3EF1B")
                                    break;
                                // MinInner case.
                                MinInner = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "3402E14603E3EF1B")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "3402E14603E3EF1B") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "1D82E1460652FA3C":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "1D82E1460652FA3C")
                                    break;
                                // MaxInner case.
                                MaxInner = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "1D82E1460652FA3C")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "1D82E1460652FA3C") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "72033A3B290538D6":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "72033A3B290538D6")
                                    break;
                                // InnerBalance case.
                                InnerBalance = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "72033A3B290538D6")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "72033A3B290538D6") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "5F1568035205C104"://FinalInnerSite
                        {
                            FSItem item1 = item;
                            // FinalInnerSite case, self-typed.
                            if ((item.FieldType == "Class" && item.ClassID == "698232FE4B383F9F"))
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "5F1568035205C104")
                                    break;
                                long objID = 0;
                                uint objHash = 0;
                                clLocationType tmpObj = null;
                                if (!String.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0")
                                    long.TryParse(item1.StaticID, out objID);
                                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                    tmpObj = (clLocationType)ClassCreator.StaticObjects[objID];
                                else
                                {
                                    if (!String.IsNullOrEmpty(item1.Hash) && item1.Hash != "0")
                                        uint.TryParse(item1.Hash, out objHash);
                                    if (objHash != 0 && sr.Exists(objHash))
                                        tmpObj = (clLocationType)sr.Objects[objHash];
                                    else if (item1.Mode != 'P')
                                    {
                                        // A nested final site is created and registered before
                                        // loading.
                                        tmpObj = new clLocationType();
                                        if (objHash != 0)
                                            sr.Objects[objHash] = tmpObj;
                                        tmpObj.Load(sr);
                                    }
                                }
                                FinalInnerSite = (clLocationType)tmpObj;
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "5F1568035205C104")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "5F1568035205C104") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "5D02FE92905C4E3C":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "5D02FE92905C4E3C")
                                    break;
                                // MinHumans case.
                                MinHumans = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "5D02FE92905C4E3C")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "5D02FE92905C4E3C") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "3D02FE9293E48033":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "3D02FE9293E48033")
                                    break;
                                // MaxHumans case.
                                MaxHumans = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "3D02FE9293E48033")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "3D02FE9293E48033") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "184304BC524CB64A"://QuestTypes
                        {
                            FSItem item1 = item;
                            // QuestTypes header check.
                            if ((item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "064284D39DED6C24"))
                            {
                                item1 = sr.Read();
                                int count = 0;
                                int.TryParse(item1.Value, out count);
                                QuestTypes = new List<clQuestType>(new clQuestType[count]);
                                int tmpCount = 0;
                                while (tmpCount < count)
                                {
                                    item1 = sr.Read();
                                    if (item1.Mode == 'E' && item1.FieldID == "184304BC524CB64A")
                                        break;
                                    long objID = 0;
                                    uint objHash = 0;
                                    clQuestType tmpObj = null;
                                    if (!String.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0")
                                        long.TryParse(item1.StaticID, out objID);
                                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                        tmpObj = (clQuestType)ClassCreator.StaticObjects[objID];
                                    else
                                    {
                                        if (!String.IsNullOrEmpty(item1.Hash) && item1.Hash != "0")
                                            uint.TryParse(item1.Hash, out objHash);
                                        if (objHash != 0 && sr.Exists(objHash))
                                            tmpObj = (clQuestType)sr.Objects[objHash];
                                        else if (item1.Mode != 'P')
                                        {
                                            // Nested quest types are created with new and loaded
                                            // in place.
                                            tmpObj = new clQuestType();
                                            if (objHash != 0)
                                                sr.Objects[objHash] = tmpObj;
                                            tmpObj.Load(sr);
                                        }
                                    }
                                    QuestTypes[tmpCount] = tmpObj;
                                    tmpCount++;
                                }
                            }
                            if (item1.Mode != 'E' || item1.FieldID != "184304BC524CB64A")
                            {
                                item1 = sr.Read();
                                if (item1.Mode == 'E' && item1.FieldID == "184304BC524CB64A")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "184304BC524CB64A") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "070308A028BDB93B":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Bool")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "070308A028BDB93B")
                                    break;
                                // ShowOnMap case.
                                ShowOnMap = item1.AsBool();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "070308A028BDB93B")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "070308A028BDB93B") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "25C9216BB7B3B741":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "25C9216BB7B3B741")
                                    break;
                                // MinLoot case.
                                MinLoot = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "25C9216BB7B3B741")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "25C9216BB7B3B741") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "6FC9218FB531B83B":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "6FC9218FB531B83B")
                                    break;
                                // MaxLoot case.
                                MaxLoot = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "6FC9218FB531B83B")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "6FC9218FB531B83B") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "71CA3E755789E0A9":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Int")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "71CA3E755789E0A9")
                                    break;
                                // ExploreNeed case.
                                ExploreNeed = item1.AsInt();
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "71CA3E755789E0A9")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "71CA3E755789E0A9") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                    case "5A02EC10330415B1"://Event
                        {
                            FSItem item1 = item;
                            // Event case, checked against the event class id.
                            if ((item.FieldType == "Class" && item.ClassID == "74C3268FB2F9307F"))
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "5A02EC10330415B1")
                                    break;
                                long objID = 0;
                                uint objHash = 0;
                                clQuestEventType tmpObj = null;
                                if (!String.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0")
                                    long.TryParse(item1.StaticID, out objID);
                                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                    tmpObj = (clQuestEventType)ClassCreator.StaticObjects[objID];
                                else
                                {
                                    if (!String.IsNullOrEmpty(item1.Hash) && item1.Hash != "0")
                                        uint.TryParse(item1.Hash, out objHash);
                                    if (objHash != 0 && sr.Exists(objHash))
                                        tmpObj = (clQuestEventType)sr.Objects[objHash];
                                    else if (item1.Mode != 'P')
                                    {
                                        // A nested event is created and registered before loading.
                                        tmpObj = new clQuestEventType();
                                        if (objHash != 0)
                                            sr.Objects[objHash] = tmpObj;
                                        tmpObj.Load(sr);
                                    }
                                }
                                Event = (clQuestEventType)tmpObj;
                            }
                            else
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "5A02EC10330415B1")
                                    break;
                                while ((item1.Mode != 'E' || item1.FieldID != "5A02EC10330415B1") && !sr.EndFile)
                                    item1 = sr.Read();
                            }
                        }
                        break;
                }
            }
        }
        #endregion
        
        #region LoadMod
        /// <summary>
        /// Parses mod text and patches this existing object with the entry found under the
        /// clLocationType tag. The reader's tree is freed in the finally block, whether or not the
        /// patch throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader gr = new GStringReader(data))
            {
                if (gr.RootObject != null)
                {
                    ReadItem item = gr.RootObject.ReadObject("clLocationType");
                    try
                    {
                        // An absent or empty entry leaves the object unchanged.
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            LoadMod(item);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        gr.RootObject.Free();
                    }
                }
            }
        }
        #endregion
        #region LoadMod
        /// <summary>
        /// Overlays mod data onto current values: only entries present in sr change anything. List
        /// entries are matched to existing elements by static id and patched, or appended when no
        /// match is found. Reference fields are either repointed by ValueID or patched in place.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;
            int ZALLELOR_tmp = 0;
            long ZALLELOR_classID = 0;
            ReadItem ZALLELOR_container = null;
            ReadItem ZALLELOR_class = null;

            // Every scalar assignment below is guarded by Exists, so an absent field keeps its
            // current value.
            if (sr.Exists("ID"))
            {
                ID = sr.ReadInt64("ID");
            }
            // Each child of the AbItems entry describes one element. Children without a nonzero
            // StaticObjectID are ignored.
            ZALLELOR_class = sr.ReadObject("AbItems");
            if (ZALLELOR_class != null)
            {
                foreach (KeyValuePair<string, ReadItem> item in ZALLELOR_class.Fields)
                {
                    long objID = 0;
                    if (item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64("StaticObjectID");
                    if (objID != 0)
                    {
                        clAbilityItem obj = null;
                        // A linear search picks the first existing element whose static id
                        // matches.
                        foreach (var item2 in AbItems)
                        {
                            if (item2 != null && item2.Static_ObjectID == objID)
                            {
                                obj = item2;
                                break;
                            }
                        }
                        if (obj != null)
                        {
                            // A matching element is patched in place, so other holders of that
                            // shared object see the change.
                            obj.LoadMod(item.Value);
                        }
                        else
                        {
                            // An unmatched id creates a new element, loads it from the entry,
                            // appends it, and registers it under that id.
                            if (sr.Exists("AbItems"))
                            {
                                obj = new clAbilityItem();
                                obj.LoadMod(item.Value);
                                AbItems.Add(obj);
                                if (item.Value.Exists("StaticObjectID"))
                                {
                                    // The new element is written into both StaticObjects and
                                    // AllStaticObjects, replacing any object already registered
                                    // under the same id.
                                    obj.clAbilityItem_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID] = obj;
                                    ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID] = obj;
                                }
                            }
                        }
                    }
                }

            }
            if (sr.Exists("Name"))
            {
                // The mod supplies a new tag key, not text.
                Name_TagID = sr.ReadInt64("Name");
            }
            if (sr.Exists("Description"))
            {
                Description_TagID = sr.ReadInt64("Description");
            }
            // Group patching needs the Group entry to exist.
            if (sr.Exists("Group"))
            {
                ZALLELOR_container = sr.ReadObject("Group");
                if (ZALLELOR_container != null)
                {
                    // ValueID repoints Group to a registered object from AllStaticObjects. An
                    // unknown or zero id leaves Group unchanged.
                    if (ZALLELOR_container.Exists("ValueID"))
                    {
                        ZALLELOR_classID = ZALLELOR_container.ReadInt64("ValueID");
                        if (ZALLELOR_classID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ZALLELOR_classID))
                            Group = (clLocationGroup)ClassCreator.AllStaticObjects[ZALLELOR_classID];
                    }
                    else
                    {
                        // Without ValueID, the entry's fields are applied to the group object
                        // already referenced.
                        Group.LoadMod(ZALLELOR_container);
                    }
                }

            }
            // Biomes merge, with the same match-patch-or-append rules as AbItems.
            ZALLELOR_class = sr.ReadObject("Biomes");
            if (ZALLELOR_class != null)
            {
                foreach (KeyValuePair<string, ReadItem> item in ZALLELOR_class.Fields)
                {
                    long objID = 0;
                    if (item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64("StaticObjectID");
                    if (objID != 0)
                    {
                        clBiomeType obj = null;
                        foreach (var item2 in Biomes)
                        {
                            if (item2 != null && item2.Static_ObjectID == objID)
                            {
                                obj = item2;
                                break;
                            }
                        }
                        if (obj != null)
                        {
                            obj.LoadMod(item.Value);
                        }
                        else
                        {
                            if (sr.Exists("Biomes"))
                            {
                                // The new biome is patched from the entry before it is added and
                                // registered.
                                obj = new clBiomeType();
                                obj.LoadMod(item.Value);
                                Biomes.Add(obj);
                                if (item.Value.Exists("StaticObjectID"))
                                {
                                    obj.clBiomeType_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[obj.clBiomeType_ObjectID] = obj;
                                    ClassCreator.AllStaticObjects[obj.clBiomeType_ObjectID] = obj;
                                }
                            }
                        }
                    }
                }

            }
            if (sr.Exists("RadiusMin"))
            {
                // Scalar overrides apply only when present.
                RadiusMin = sr.ReadInt32("RadiusMin");
            }
            if (sr.Exists("RadiusMax"))
            {
                RadiusMax = sr.ReadInt32("RadiusMax");
            }
            if (sr.Exists("BlockRadius"))
            {
                BlockRadius = sr.ReadInt32("BlockRadius");
            }
            if (sr.Exists("EmpireGen"))
            {
                EmpireGen = sr.ReadInt32("EmpireGen");
            }
            if (sr.Exists("WildGen"))
            {
                WildGen = sr.ReadInt32("WildGen");
            }
            if (sr.Exists("DistortedGen"))
            {
                DistortedGen = sr.ReadInt32("DistortedGen");
            }
            if (sr.Exists("GenWeight"))
            {
                GenWeight = sr.ReadInt32("GenWeight");
            }
            if (sr.Exists("MinCount"))
            {
                MinCount = sr.ReadInt32("MinCount");
            }
            // BiomeGen is repointed by ValueID or patched in place.
            if (sr.Exists("BiomeGen"))
            {
                ZALLELOR_container = sr.ReadObject("BiomeGen");
                if (ZALLELOR_container != null)
                {
                    if (ZALLELOR_container.Exists("ValueID"))
                    {
                        ZALLELOR_classID = ZALLELOR_container.ReadInt64("ValueID");
                        if (ZALLELOR_classID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ZALLELOR_classID))
                            BiomeGen = (clBiomeType)ClassCreator.AllStaticObjects[ZALLELOR_classID];
                    }
                    else
                    {
                        BiomeGen.LoadMod(ZALLELOR_container);
                    }
                }

            }
            if (sr.Exists("NeedRoad"))
            {
                NeedRoad = sr.ReadInt32("NeedRoad");
            }
            if (sr.Exists("NeedName"))
            {
                NeedName = sr.ReadBoolean("NeedName");
            }
            // SatelliteOf merge. New entries become new location types registered under their
            // static ids.
            ZALLELOR_class = sr.ReadObject("SatelliteOf");
            if (ZALLELOR_class != null)
            {
                foreach (KeyValuePair<string, ReadItem> item in ZALLELOR_class.Fields)
                {
                    long objID = 0;
                    if (item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64("StaticObjectID");
                    if (objID != 0)
                    {
                        clLocationType obj = null;
                        foreach (var item2 in SatelliteOf)
                        {
                            if (item2 != null && item2.Static_ObjectID == objID)
                            {
                                obj = item2;
                                break;
                            }
                        }
                        if (obj != null)
                        {
                            obj.LoadMod(item.Value);
                        }
                        else
                        {
                            if (sr.Exists("SatelliteOf"))
                            {
                                // The appended satellite is patched through LoadMod of this same
                                // class.
                                obj = new clLocationType();
                                obj.LoadMod(item.Value);
                                SatelliteOf.Add(obj);
                                if (item.Value.Exists("StaticObjectID"))
                                {
                                    obj.clLocationType_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[obj.clLocationType_ObjectID] = obj;
                                    ClassCreator.AllStaticObjects[obj.clLocationType_ObjectID] = obj;
                                }
                            }
                        }
                    }
                }

            }
            if (sr.Exists("MinSatellites"))
            {
                MinSatellites = sr.ReadInt32("MinSatellites");
            }
            if (sr.Exists("MaxSatellites"))
            {
                MaxSatellites = sr.ReadInt32("MaxSatellites");
            }
            if (sr.Exists("SatelliteRadius"))
            {
                SatelliteRadius = sr.ReadInt32("SatelliteRadius");
            }
            // InnerOf merge.
            ZALLELOR_class = sr.ReadObject("InnerOf");
            if (ZALLELOR_class != null)
            {
                foreach (KeyValuePair<string, ReadItem> item in ZALLELOR_class.Fields)
                {
                    long objID = 0;
                    if (item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64("StaticObjectID");
                    if (objID != 0)
                    {
                        clLocationType obj = null;
                        foreach (var item2 in InnerOf)
                        {
                            if (item2 != null && item2.Static_ObjectID == objID)
                            {
                                obj = item2;
                                break;
                            }
                        }
                        if (obj != null)
                        {
                            obj.LoadMod(item.Value);
                        }
                        else
                        {
                            if (sr.Exists("InnerOf"))
                            {
                                // The appended inner site is registered in both maps.
                                obj = new clLocationType();
                                obj.LoadMod(item.Value);
                                InnerOf.Add(obj);
                                if (item.Value.Exists("StaticObjectID"))
                                {
                                    obj.clLocationType_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[obj.clLocationType_ObjectID] = obj;
                                    ClassCreator.AllStaticObjects[obj.clLocationType_ObjectID] = obj;
                                }
                            }
                        }
                    }
                }

            }
            if (sr.Exists("MinInner"))
            {
                MinInner = sr.ReadInt32("MinInner");
            }
            if (sr.Exists("MaxInner"))
            {
                MaxInner = sr.ReadInt32("MaxInner");
            }
            if (sr.Exists("InnerBalance"))
            {
                InnerBalance = sr.ReadInt32("InnerBalance");
            }
            // FinalInnerSite is repointed by ValueID or patched in place.
            if (sr.Exists("FinalInnerSite"))
            {
                ZALLELOR_container = sr.ReadObject("FinalInnerSite");
                if (ZALLELOR_container != null)
                {
                    if (ZALLELOR_container.Exists("ValueID"))
                    {
                        ZALLELOR_classID = ZALLELOR_container.ReadInt64("ValueID");
                        if (ZALLELOR_classID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ZALLELOR_classID))
                            FinalInnerSite = (clLocationType)ClassCreator.AllStaticObjects[ZALLELOR_classID];
                    }
                    else
                    {
                        FinalInnerSite.LoadMod(ZALLELOR_container);
                    }
                }

            }
            if (sr.Exists("MinHumans"))
            {
                MinHumans = sr.ReadInt32("MinHumans");
            }
            if (sr.Exists("MaxHumans"))
            {
                MaxHumans = sr.ReadInt32("MaxHumans");
            }
            // QuestTypes merge.
            ZALLELOR_class = sr.ReadObject("QuestTypes");
            if (ZALLELOR_class != null)
            {
                foreach (KeyValuePair<string, ReadItem> item in ZALLELOR_class.Fields)
                {
                    long objID = 0;
                    if (item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64("StaticObjectID");
                    if (objID != 0)
                    {
                        clQuestType obj = null;
                        foreach (var item2 in QuestTypes)
                        {
                            if (item2 != null && item2.Static_ObjectID == objID)
                            {
                                obj = item2;
                                break;
                            }
                        }
                        if (obj != null)
                        {
                            obj.LoadMod(item.Value);
                        }
                        else
                        {
                            if (sr.Exists("QuestTypes"))
                            {
                                // The appended quest type is registered in both maps.
                                obj = new clQuestType();
                                obj.LoadMod(item.Value);
                                QuestTypes.Add(obj);
                                if (item.Value.Exists("StaticObjectID"))
                                {
                                    obj.clQuestType_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[obj.clQuestType_ObjectID] = obj;
                                    ClassCreator.AllStaticObjects[obj.clQuestType_ObjectID] = obj;
                                }
                            }
                        }
                    }
                }

            }
            if (sr.Exists("ShowOnMap"))
            {
                // ShowOnMap override.
                ShowOnMap = sr.ReadBoolean("ShowOnMap");
            }
            if (sr.Exists("MinLoot"))
            {
                MinLoot = sr.ReadInt32("MinLoot");
            }
            if (sr.Exists("MaxLoot"))
            {
                MaxLoot = sr.ReadInt32("MaxLoot");
            }
            if (sr.Exists("ExploreNeed"))
            {
                ExploreNeed = sr.ReadInt32("ExploreNeed");
            }
            // Event is repointed by ValueID or patched in place.
            if (sr.Exists("Event"))
            {
                ZALLELOR_container = sr.ReadObject("Event");
                if (ZALLELOR_container != null)
                {
                    if (ZALLELOR_container.Exists("ValueID"))
                    {
                        ZALLELOR_classID = ZALLELOR_container.ReadInt64("ValueID");
                        if (ZALLELOR_classID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ZALLELOR_classID))
                            Event = (clQuestEventType)ClassCreator.AllStaticObjects[ZALLELOR_classID];
                    }
                    else
                    {
                        Event.LoadMod(ZALLELOR_container);
                    }
                }

            }
        }
        #endregion
        #region InitMod
        /// <summary>
        /// Parses mod text like LoadMod(string) and passes the clLocationType entry to InitMod. The
        /// tree is freed in finally.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader gr = new GStringReader(data))
            {
                if (gr.RootObject != null)
                {
                    ReadItem item = gr.RootObject.ReadObject("clLocationType");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            InitMod(item);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        gr.RootObject.Free();
                    }
                }
            }
        }
        #endregion
        #region InitMod
        /// <summary>
        /// A lighter pass than LoadMod: it changes no scalar fields and appends nothing. It
        /// repoints single references given by ValueID and forwards InitMod to existing list
        /// elements matched by static id.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;
            int ZALLELOR_tmp = 0;
            long ZALLELOR_classID = 0;
            ReadItem ZALLELOR_container = null;
            ReadItem ZALLELOR_class = null;


            // Entries whose static id matches no existing element are skipped here, unlike in
            // LoadMod.
            ZALLELOR_class = sr.ReadObject("AbItems");
            if (ZALLELOR_class != null)
            {
                foreach (KeyValuePair<string, ReadItem> item in ZALLELOR_class.Fields)
                {
                    long objID = 0;
                    if (item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64("StaticObjectID");
                    if (objID != 0)
                    {
                        clAbilityItem obj = null;
                        foreach (var item2 in AbItems)
                        {
                            if (item2 != null && item2.Static_ObjectID == objID)
                            {
                                obj = item2;
                                break;
                            }
                        }
                        if (obj != null)
                        {
                            // The element receives its own InitMod with the entry, so the pass
                            // reaches nested objects.
                            obj.InitMod(item.Value);
                        }
                    }
                }

            }
            // Group changes only through a ValueID found in AllStaticObjects.
            if (sr.Exists("Group"))
            {
                ZALLELOR_container = sr.ReadObject("Group");
                if (ZALLELOR_container != null)
                {
                    if (ZALLELOR_container.Exists("ValueID"))
                    {
                        ZALLELOR_classID = ZALLELOR_container.ReadInt64("ValueID");
                        if (ZALLELOR_classID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ZALLELOR_classID))
                            Group = (clLocationGroup)ClassCreator.AllStaticObjects[ZALLELOR_classID];
                    }
                }

            }
            // Biomes elements matched by static id get InitMod.
            ZALLELOR_class = sr.ReadObject("Biomes");
            if (ZALLELOR_class != null)
            {
                foreach (KeyValuePair<string, ReadItem> item in ZALLELOR_class.Fields)
                {
                    long objID = 0;
                    if (item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64("StaticObjectID");
                    if (objID != 0)
                    {
                        clBiomeType obj = null;
                        foreach (var item2 in Biomes)
                        {
                            if (item2 != null && item2.Static_ObjectID == objID)
                            {
                                obj = item2;
                                break;
                            }
                        }
                        if (obj != null)
                        {
                            obj.InitMod(item.Value);
                        }
                    }
                }

            }
            // BiomeGen is repointed only.
            if (sr.Exists("BiomeGen"))
            {
                ZALLELOR_container = sr.ReadObject("BiomeGen");
                if (ZALLELOR_container != null)
                {
                    if (ZALLELOR_container.Exists("ValueID"))
                    {
                        ZALLELOR_classID = ZALLELOR_container.ReadInt64("ValueID");
                        if (ZALLELOR_classID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ZALLELOR_classID))
                            BiomeGen = (clBiomeType)ClassCreator.AllStaticObjects[ZALLELOR_classID];
                    }
                }

            }
            // SatelliteOf elements get InitMod, recursing into this method.
            ZALLELOR_class = sr.ReadObject("SatelliteOf");
            if (ZALLELOR_class != null)
            {
                foreach (KeyValuePair<string, ReadItem> item in ZALLELOR_class.Fields)
                {
                    long objID = 0;
                    if (item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64("StaticObjectID");
                    if (objID != 0)
                    {
                        clLocationType obj = null;
                        foreach (var item2 in SatelliteOf)
                        {
                            if (item2 != null && item2.Static_ObjectID == objID)
                            {
                                obj = item2;
                                break;
                            }
                        }
                        if (obj != null)
                        {
                            obj.InitMod(item.Value);
                        }
                    }
                }

            }
            // InnerOf elements get InitMod.
            ZALLELOR_class = sr.ReadObject("InnerOf");
            if (ZALLELOR_class != null)
            {
                foreach (KeyValuePair<string, ReadItem> item in ZALLELOR_class.Fields)
                {
                    long objID = 0;
                    if (item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64("StaticObjectID");
                    if (objID != 0)
                    {
                        clLocationType obj = null;
                        foreach (var item2 in InnerOf)
                        {
                            if (item2 != null && item2.Static_ObjectID == objID)
                            {
                                obj = item2;
                                break;
                            }
                        }
                        if (obj != null)
                        {
                            obj.InitMod(item.Value);
                        }
                    }
                }

            }
            // FinalInnerSite is repointed only.
            if (sr.Exists("FinalInnerSite"))
            {
                ZALLELOR_container = sr.ReadObject("FinalInnerSite");
                if (ZALLELOR_container != null)
                {
                    if (ZALLELOR_container.Exists("ValueID"))
                    {
                        ZALLELOR_classID = ZALLELOR_container.ReadInt64("ValueID");
                        if (ZALLELOR_classID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ZALLELOR_classID))
                            FinalInnerSite = (clLocationType)ClassCreator.AllStaticObjects[ZALLELOR_classID];
                    }
                }

            }
            // QuestTypes elements get InitMod.
            ZALLELOR_class = sr.ReadObject("QuestTypes");
            if (ZALLELOR_class != null)
            {
                foreach (KeyValuePair<string, ReadItem> item in ZALLELOR_class.Fields)
                {
                    long objID = 0;
                    if (item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64("StaticObjectID");
                    if (objID != 0)
                    {
                        clQuestType obj = null;
                        foreach (var item2 in QuestTypes)
                        {
                            if (item2 != null && item2.Static_ObjectID == objID)
                            {
                                obj = item2;
                                break;
                            }
                        }
                        if (obj != null)
                        {
                            obj.InitMod(item.Value);
                        }
                    }
                }

            }
            // Event is repointed only.
            if (sr.Exists("Event"))
            {
                ZALLELOR_container = sr.ReadObject("Event");
                if (ZALLELOR_container != null)
                {
                    if (ZALLELOR_container.Exists("ValueID"))
                    {
                        ZALLELOR_classID = ZALLELOR_container.ReadInt64("ValueID");
                        if (ZALLELOR_classID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ZALLELOR_classID))
                            Event = (clQuestEventType)ClassCreator.AllStaticObjects[ZALLELOR_classID];
                    }
                }

            }
        }
        #endregion
        #endregion
        #region Serialize
        #region Serialize
        /// <summary>
        /// An empty tag name falls back to the class name, so Deserialize with an empty tag finds
        /// it again.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clLocationType";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        #endregion
        #region Serialize
        /// <summary>
        /// Writes a tagged tree: ClassID, then every scalar and tag key unconditionally, and
        /// references as Name.ObjectID for static objects or Name.Hash followed by a nested block
        /// the first time a hash is met. Null list elements write nothing, and Deserialize leaves
        /// those slots null.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clLocationType";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);

            // Deserialize(string) reads the fields only when this same constant is found.
            sw.WriteField("ClassID", 7602695188719878047);
            sw.WriteField("ID", ID);
            // Lists are written as a sub-object holding Count and indexed entries such as
            // AbItems[2].ObjectID.
            if (AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // A static element is written as its id under an indexed key.
                        if (AbItems[i].clAbilityItem_ObjectID != 0) //static
                        {
                            sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
                        }
                        else
                        {
                            // The hash is written every time. The nested block follows only when
                            // sw.ObjSet has not yet seen it.
                            sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
                            if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                // The nested block is named after the indexed slot, which is the
                                // name Deserialize asks for.
                                AbItems[i].Serialize(sw, "AbItems[" + i + "]");
                                sw.ObjSet.Add(AbItems[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("AbItems");
            }
            // Unlike the line-item Save, zero values are written here.
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Description", Description_TagID);
            if (Group != null)
            {
                // A static group is written as Group.ObjectID.
                if (Group.clLocationGroup_ObjectID != 0) //static
                {
                    sw.WriteField("Group.ObjectID", Group.clLocationGroup_ObjectID);
                }
                else
                {
                    // A non-static group is written as Group.Hash and embedded at first sight.
                    sw.WriteField("Group.Hash", Group.GetHashCode());
                    if (!sw.ObjSet.Contains(Group.GetHashCode()))
                    {
                        Group.Serialize(sw, "Group");
                        sw.ObjSet.Add(Group.GetHashCode());
                    }
                }
            }
            // Biomes list block.
            if (Biomes != null)
            {
                sw.WriteObject("Biomes");
                sw.WriteField("Count", Biomes.Count);
                for (int i = 0; i < Biomes.Count; i++)
                {
                    if (Biomes[i] != null)
                    {
                        if (Biomes[i].clBiomeType_ObjectID != 0) //static
                        {
                            sw.WriteField("Biomes[" + i + "].ObjectID", Biomes[i].clBiomeType_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Biomes[" + i + "].Hash", Biomes[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Biomes[i].GetHashCode()))
                            {
                                Biomes[i].Serialize(sw, "Biomes[" + i + "]");
                                sw.ObjSet.Add(Biomes[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Biomes");
            }
            // Scalars are written unconditionally.
            sw.WriteField("RadiusMin", RadiusMin);
            sw.WriteField("RadiusMax", RadiusMax);
            sw.WriteField("BlockRadius", BlockRadius);
            sw.WriteField("EmpireGen", EmpireGen);
            sw.WriteField("WildGen", WildGen);
            sw.WriteField("DistortedGen", DistortedGen);
            sw.WriteField("GenWeight", GenWeight);
            sw.WriteField("MinCount", MinCount);
            // BiomeGen follows the Group pattern.
            if (BiomeGen != null)
            {
                if (BiomeGen.clBiomeType_ObjectID != 0) //static
                {
                    sw.WriteField("BiomeGen.ObjectID", BiomeGen.clBiomeType_ObjectID);
                }
                else
                {
                    sw.WriteField("BiomeGen.Hash", BiomeGen.GetHashCode());
                    if (!sw.ObjSet.Contains(BiomeGen.GetHashCode()))
                    {
                        BiomeGen.Serialize(sw, "BiomeGen");
                        sw.ObjSet.Add(BiomeGen.GetHashCode());
                    }
                }
            }
            sw.WriteField("NeedRoad", NeedRoad);
            sw.WriteField("NeedName", NeedName, false);
            // SatelliteOf list block. Nested location types recurse into this method.
            if (SatelliteOf != null)
            {
                sw.WriteObject("SatelliteOf");
                sw.WriteField("Count", SatelliteOf.Count);
                for (int i = 0; i < SatelliteOf.Count; i++)
                {
                    if (SatelliteOf[i] != null)
                    {
                        if (SatelliteOf[i].clLocationType_ObjectID != 0) //static
                        {
                            sw.WriteField("SatelliteOf[" + i + "].ObjectID", SatelliteOf[i].clLocationType_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("SatelliteOf[" + i + "].Hash", SatelliteOf[i].GetHashCode());
                            if (!sw.ObjSet.Contains(SatelliteOf[i].GetHashCode()))
                            {
                                SatelliteOf[i].Serialize(sw, "SatelliteOf[" + i + "]");
                                sw.ObjSet.Add(SatelliteOf[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("SatelliteOf");
            }
            sw.WriteField("MinSatellites", MinSatellites);
            sw.WriteField("MaxSatellites", MaxSatellites);
            sw.WriteField("SatelliteRadius", SatelliteRadius);
            // InnerOf list block.
            if (InnerOf != null)
            {
                sw.WriteObject("InnerOf");
                sw.WriteField("Count", InnerOf.Count);
                for (int i = 0; i < InnerOf.Count; i++)
                {
                    if (InnerOf[i] != null)
                    {
                        if (InnerOf[i].clLocationType_ObjectID != 0) //static
                        {
                            sw.WriteField("InnerOf[" + i + "].ObjectID", InnerOf[i].clLocationType_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("InnerOf[" + i + "].Hash", InnerOf[i].GetHashCode());
                            if (!sw.ObjSet.Contains(InnerOf[i].GetHashCode()))
                            {
                                InnerOf[i].Serialize(sw, "InnerOf[" + i + "]");
                                sw.ObjSet.Add(InnerOf[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("InnerOf");
            }
            sw.WriteField("MinInner", MinInner);
            sw.WriteField("MaxInner", MaxInner);
            sw.WriteField("InnerBalance", InnerBalance);
            // FinalInnerSite follows the Group pattern.
            if (FinalInnerSite != null)
            {
                if (FinalInnerSite.clLocationType_ObjectID != 0) //static
                {
                    sw.WriteField("FinalInnerSite.ObjectID", FinalInnerSite.clLocationType_ObjectID);
                }
                else
                {
                    sw.WriteField("FinalInnerSite.Hash", FinalInnerSite.GetHashCode());
                    if (!sw.ObjSet.Contains(FinalInnerSite.GetHashCode()))
                    {
                        FinalInnerSite.Serialize(sw, "FinalInnerSite");
                        sw.ObjSet.Add(FinalInnerSite.GetHashCode());
                    }
                }
            }
            sw.WriteField("MinHumans", MinHumans);
            sw.WriteField("MaxHumans", MaxHumans);
            // QuestTypes list block.
            if (QuestTypes != null)
            {
                sw.WriteObject("QuestTypes");
                sw.WriteField("Count", QuestTypes.Count);
                for (int i = 0; i < QuestTypes.Count; i++)
                {
                    if (QuestTypes[i] != null)
                    {
                        if (QuestTypes[i].clQuestType_ObjectID != 0) //static
                        {
                            sw.WriteField("QuestTypes[" + i + "].ObjectID", QuestTypes[i].clQuestType_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("QuestTypes[" + i + "].Hash", QuestTypes[i].GetHashCode());
                            if (!sw.ObjSet.Contains(QuestTypes[i].GetHashCode()))
                            {
                                QuestTypes[i].Serialize(sw, "QuestTypes[" + i + "]");
                                sw.ObjSet.Add(QuestTypes[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("QuestTypes");
            }
            sw.WriteField("ShowOnMap", ShowOnMap, false);
            sw.WriteField("MinLoot", MinLoot);
            sw.WriteField("MaxLoot", MaxLoot);
            sw.WriteField("ExploreNeed", ExploreNeed);
            // Event follows the Group pattern.
            if (Event != null)
            {
                if (Event.clQuestEventType_ObjectID != 0) //static
                {
                    sw.WriteField("Event.ObjectID", Event.clQuestEventType_ObjectID);
                }
                else
                {
                    sw.WriteField("Event.Hash", Event.GetHashCode());
                    if (!sw.ObjSet.Contains(Event.GetHashCode()))
                    {
                        Event.Serialize(sw, "Event");
                        sw.ObjSet.Add(Event.GetHashCode());
                    }
                }
            }
            // Closes the block opened under tag_name.
            sw.WriteEndObject(tag_name);
        }
        #endregion
        #region Deserialize
        /// <summary>
        /// Parses text and builds a new instance from the block under tag_name. It returns null
        /// when there is no root, or when the block is missing or empty. The tree is freed in
        /// finally.
        /// </summary>
        public static clLocationType Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clLocationType";
            using (GStringReader gr = new GStringReader(data))
            {
                if (gr.RootObject != null)
                {
                    ReadItem item = gr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            clLocationType tmpObj = new clLocationType();
                            // The fields are filled only when the stored ClassID equals the
                            // constant Serialize writes.
                            long classID = item.ReadInt64("ClassID");
                            if(classID == 7602695188719878047)
                                tmpObj.Deserialize(item, isStatic);
                            return tmpObj;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        gr.RootObject.Free();
                    }
                }
            }
            return null;
        }
        #endregion
        #region Deserialize
        /// <summary>
        /// Clears every reference field to an empty list or null first, so references missing from
        /// sr do not keep values from before. Lists are then rebuilt from Count with indexed
        /// entries, and single references from Name.ObjectID or Name.Hash.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            AbItems = new List<clAbilityItem>();
            Group = null;
            Biomes = new List<clBiomeType>();
            BiomeGen = null;
            SatelliteOf = new List<clLocationType>();
            InnerOf = new List<clLocationType>();
            FinalInnerSite = null;
            QuestTypes = new List<clQuestType>();
            Event = null;
            // A null sr leaves the object with those cleared references and untouched scalars.
            if (sr != null)
            {
                int ZALLELOR_tmp = 0;
                int ZALLELOR_count = 0;
                long ZALLELOR_classID = 0;
                ReadItem ZALLELOR_class = null;
                // When called with isStatic, this object is registered in AllStaticObjects under
                // its StaticObjectID, unless that id is zero or already taken.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    clLocationType_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clLocationType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clLocationType_ObjectID))
                        ClassCreator.AllStaticObjects[clLocationType_ObjectID] = this;
                }
                // Scalars are read directly by name.
                ID = sr.ReadInt64("ID");
                ZALLELOR_class = sr.ReadObject("AbItems");
                if (ZALLELOR_class != null)
                {
                    // Count sizes a list of null slots. An element with no entry stays null.
                    ZALLELOR_count = ZALLELOR_class.ReadInt32("Count");
                    AbItems = new List<clAbilityItem>(new clAbilityItem[ZALLELOR_count]);
                    for (int i = 0; i < ZALLELOR_count; i++)
                    {
                        // A static element resolves through StaticObjects, and an unknown id
                        // leaves the slot null.
                        if (ZALLELOR_class.Exists("AbItems[" + i + "].ObjectID"))
                        {
                            ZALLELOR_classID = ZALLELOR_class.ReadInt64("AbItems[" + i + "].ObjectID");
                            if (ZALLELOR_classID != 0 && ClassCreator.StaticObjects.ContainsKey(ZALLELOR_classID))
                                AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[ZALLELOR_classID];
                        }
                        else if (ZALLELOR_class.Exists("AbItems[" + i + "]") || ZALLELOR_class.Exists("AbItems[" + i + "].Hash"))
                        {
                            // The hash links repeated references: a hash already in the reader's
                            // object table returns that instance.
                            ZALLELOR_tmp = ZALLELOR_class.ReadInt32("AbItems[" + i + "].Hash");
                            if (ZALLELOR_tmp != 0 && ZALLELOR_class.StringReader.Exists(ZALLELOR_tmp))
                            {
                                AbItems[i] = (clAbilityItem)ZALLELOR_class.StringReader.Objects[ZALLELOR_tmp];
                            }
                            else
                            {
                                // Otherwise a new element is built from the nested block named
                                // after its slot, then recorded under its hash when the hash is
                                // nonzero.
                                AbItems[i] = new clAbilityItem();
                                ReadItem container = ZALLELOR_class.ReadObject("AbItems[" + i + "]");
                                AbItems[i].Deserialize(container, isStatic);
                                if(ZALLELOR_tmp != 0)
                                    ZALLELOR_class.StringReader.Objects[ZALLELOR_tmp] = AbItems[i];
                            }
                        }
                    }
                }
                // Tag keys are read by their property names, as Serialize wrote them.
                Name_TagID = sr.ReadInt64("Name");
                Description_TagID = sr.ReadInt64("Description");
                // Group.ObjectID takes priority over Group.Hash.
                if (sr.Exists("Group.ObjectID"))
                {
                    ZALLELOR_classID = sr.ReadInt64("Group.ObjectID");
                    if (ZALLELOR_classID != 0 && ClassCreator.StaticObjects.ContainsKey(ZALLELOR_classID))
                            Group = (clLocationGroup)ClassCreator.StaticObjects[ZALLELOR_classID];
                }
                else if (sr.Exists("Group") || sr.Exists("Group.Hash"))
                {
                    ZALLELOR_tmp = sr.ReadInt32("Group.Hash");
                    if (ZALLELOR_tmp != 0 && sr.StringReader.Exists(ZALLELOR_tmp))
                    {
                        Group = (clLocationGroup)sr.StringReader.Objects[ZALLELOR_tmp];
                    }
                    else
                    {
                        // A new group is filled from its nested block and recorded under its hash.
                        Group = new clLocationGroup();
                        ReadItem container = sr.ReadObject("Group");
                        Group.Deserialize(container, isStatic);
                        if (ZALLELOR_tmp != 0)
                            sr.StringReader.Objects[ZALLELOR_tmp] = Group;
                    }
                }
                // Biomes rebuild.
                ZALLELOR_class = sr.ReadObject("Biomes");
                if (ZALLELOR_class != null)
                {
                    ZALLELOR_count = ZALLELOR_class.ReadInt32("Count");
                    Biomes = new List<clBiomeType>(new clBiomeType[ZALLELOR_count]);
                    for (int i = 0; i < ZALLELOR_count; i++)
                    {
                        if (ZALLELOR_class.Exists("Biomes[" + i + "].ObjectID"))
                        {
                            ZALLELOR_classID = ZALLELOR_class.ReadInt64("Biomes[" + i + "].ObjectID");
                            if (ZALLELOR_classID != 0 && ClassCreator.StaticObjects.ContainsKey(ZALLELOR_classID))
                                Biomes[i] = (clBiomeType)ClassCreator.StaticObjects[ZALLELOR_classID];
                        }
                        else if (ZALLELOR_class.Exists("Biomes[" + i + "]") || ZALLELOR_class.Exists("Biomes[" + i + "].Hash"))
                        {
                            ZALLELOR_tmp = ZALLELOR_class.ReadInt32("Biomes[" + i + "].Hash");
                            if (ZALLELOR_tmp != 0 && ZALLELOR_class.StringReader.Exists(ZALLELOR_tmp))
                            {
                                Biomes[i] = (clBiomeType)ZALLELOR_class.StringReader.Objects[ZALLELOR_tmp];
                            }
                            else
                            {
                                // A new biome is built from the slot's nested block.
                                Biomes[i] = new clBiomeType();
                                ReadItem container = ZALLELOR_class.ReadObject("Biomes[" + i + "]");
                                Biomes[i].Deserialize(container, isStatic);
                                if(ZALLELOR_tmp != 0)
                                    ZALLELOR_class.StringReader.Objects[ZALLELOR_tmp] = Biomes[i];
                            }
                        }
                    }
                }
                // Scalars in the order Serialize wrote them.
                RadiusMin = sr.ReadInt32("RadiusMin");
                RadiusMax = sr.ReadInt32("RadiusMax");
                BlockRadius = sr.ReadInt32("BlockRadius");
                EmpireGen = sr.ReadInt32("EmpireGen");
                WildGen = sr.ReadInt32("WildGen");
                DistortedGen = sr.ReadInt32("DistortedGen");
                GenWeight = sr.ReadInt32("GenWeight");
                MinCount = sr.ReadInt32("MinCount");
                // BiomeGen resolution, the same as Group.
                if (sr.Exists("BiomeGen.ObjectID"))
                {
                    ZALLELOR_classID = sr.ReadInt64("BiomeGen.ObjectID");
                    if (ZALLELOR_classID != 0 && ClassCreator.StaticObjects.ContainsKey(ZALLELOR_classID))
                            BiomeGen = (clBiomeType)ClassCreator.StaticObjects[ZALLELOR_classID];
                }
                else if (sr.Exists("BiomeGen") || sr.Exists("BiomeGen.Hash"))
                {
                    ZALLELOR_tmp = sr.ReadInt32("BiomeGen.Hash");
                    if (ZALLELOR_tmp != 0 && sr.StringReader.Exists(ZALLELOR_tmp))
                    {
                        BiomeGen = (clBiomeType)sr.StringReader.Objects[ZALLELOR_tmp];
                    }
                    else
                    {
                        // A new biome for BiomeGen is recorded under its hash for later
                        // references.
                        BiomeGen = new clBiomeType();
                        ReadItem container = sr.ReadObject("BiomeGen");
                        BiomeGen.Deserialize(container, isStatic);
                        if (ZALLELOR_tmp != 0)
                            sr.StringReader.Objects[ZALLELOR_tmp] = BiomeGen;
                    }
                }
                NeedRoad = sr.ReadInt32("NeedRoad");
                // NeedName is read as a boolean by name.
                NeedName = sr.ReadBoolean("NeedName");
                // SatelliteOf rebuild. Nested location types recurse into this method with the
                // same isStatic flag.
                ZALLELOR_class = sr.ReadObject("SatelliteOf");
                if (ZALLELOR_class != null)
                {
                    ZALLELOR_count = ZALLELOR_class.ReadInt32("Count");
                    SatelliteOf = new List<clLocationType>(new clLocationType[ZALLELOR_count]);
                    for (int i = 0; i < ZALLELOR_count; i++)
                    {
                        if (ZALLELOR_class.Exists("SatelliteOf[" + i + "].ObjectID"))
                        {
                            ZALLELOR_classID = ZALLELOR_class.ReadInt64("SatelliteOf[" + i + "].ObjectID");
                            if (ZALLELOR_classID != 0 && ClassCreator.StaticObjects.ContainsKey(ZALLELOR_classID))
                                SatelliteOf[i] = (clLocationType)ClassCreator.StaticObjects[ZALLELOR_classID];
                        }
                        else if (ZALLELOR_class.Exists("SatelliteOf[" + i + "]") || ZALLELOR_class.Exists("SatelliteOf[" + i + "].Hash"))
                        {
                            ZALLELOR_tmp = ZALLELOR_class.ReadInt32("SatelliteOf[" + i + "].Hash");
                            if (ZALLELOR_tmp != 0 && ZALLELOR_class.StringReader.Exists(ZALLELOR_tmp))
                            {
                                SatelliteOf[i] = (clLocationType)ZALLELOR_class.StringReader.Objects[ZALLELOR_tmp];
                            }
                            else
                            {
                                // A nested satellite is built here, which runs the creation hook.
                                SatelliteOf[i] = new clLocationType();
                                ReadItem container = ZALLELOR_class.ReadObject("SatelliteOf[" + i + "]");
                                SatelliteOf[i].Deserialize(container, isStatic);
                                if(ZALLELOR_tmp != 0)
                                    ZALLELOR_class.StringReader.Objects[ZALLELOR_tmp] = SatelliteOf[i];
                            }
                        }
                    }
                }
                // Satellite counts and radius.
                MinSatellites = sr.ReadInt32("MinSatellites");
                MaxSatellites = sr.ReadInt32("MaxSatellites");
                SatelliteRadius = sr.ReadInt32("SatelliteRadius");
                // InnerOf rebuild.
                ZALLELOR_class = sr.ReadObject("InnerOf");
                if (ZALLELOR_class != null)
                {
                    ZALLELOR_count = ZALLELOR_class.ReadInt32("Count");
                    InnerOf = new List<clLocationType>(new clLocationType[ZALLELOR_count]);
                    for (int i = 0; i < ZALLELOR_count; i++)
                    {
                        if (ZALLELOR_class.Exists("InnerOf[" + i + "].ObjectID"))
                        {
                            ZALLELOR_classID = ZALLELOR_class.ReadInt64("InnerOf[" + i + "].ObjectID");
                            if (ZALLELOR_classID != 0 && ClassCreator.StaticObjects.ContainsKey(ZALLELOR_classID))
                                InnerOf[i] = (clLocationType)ClassCreator.StaticObjects[ZALLELOR_classID];
                        }
                        else if (ZALLELOR_class.Exists("InnerOf[" + i + "]") || ZALLELOR_class.Exists("InnerOf[" + i + "].Hash"))
                        {
                            ZALLELOR_tmp = ZALLELOR_class.ReadInt32("InnerOf[" + i + "].Hash");
                            if (ZALLELOR_tmp != 0 && ZALLELOR_class.StringReader.Exists(ZALLELOR_tmp))
                            {
                                InnerOf[i] = (clLocationType)ZALLELOR_class.StringReader.Objects[ZALLELOR_tmp];
                            }
                            else
                            {
                                // A nested inner site is built and filled before it is recorded
                                // under its hash.
                                InnerOf[i] = new clLocationType();
                                ReadItem container = ZALLELOR_class.ReadObject("InnerOf[" + i + "]");
                                InnerOf[i].Deserialize(container, isStatic);
                                if(ZALLELOR_tmp != 0)
                                    ZALLELOR_class.StringReader.Objects[ZALLELOR_tmp] = InnerOf[i];
                            }
                        }
                    }
                }
                // Inner limits and balance.
                MinInner = sr.ReadInt32("MinInner");
                MaxInner = sr.ReadInt32("MaxInner");
                InnerBalance = sr.ReadInt32("InnerBalance");
                // FinalInnerSite resolution.
                if (sr.Exists("FinalInnerSite.ObjectID"))
                {
                    ZALLELOR_classID = sr.ReadInt64("FinalInnerSite.ObjectID");
                    if (ZALLELOR_classID != 0 && ClassCreator.StaticObjects.ContainsKey(ZALLELOR_classID))
                            FinalInnerSite = (clLocationType)ClassCreator.StaticObjects[ZALLELOR_classID];
                }
                else if (sr.Exists("FinalInnerSite") || sr.Exists("FinalInnerSite.Hash"))
                {
                    ZALLELOR_tmp = sr.ReadInt32("FinalInnerSite.Hash");
                    if (ZALLELOR_tmp != 0 && sr.StringReader.Exists(ZALLELOR_tmp))
                    {
                        FinalInnerSite = (clLocationType)sr.StringReader.Objects[ZALLELOR_tmp];
                    }
                    else
                    {
                        // A new final site is built from its nested block.
                        FinalInnerSite = new clLocationType();
                        ReadItem container = sr.ReadObject("FinalInnerSite");
                        FinalInnerSite.Deserialize(container, isStatic);
                        if (ZALLELOR_tmp != 0)
                            sr.StringReader.Objects[ZALLELOR_tmp] = FinalInnerSite;
                    }
                }
                // Human limits.
                MinHumans = sr.ReadInt32("MinHumans");
                MaxHumans = sr.ReadInt32("MaxHumans");
                // QuestTypes rebuild.
                ZALLELOR_class = sr.ReadObject("QuestTypes");
                if (ZALLELOR_class != null)
                {
                    ZALLELOR_count = ZALLELOR_class.ReadInt32("Count");
                    QuestTypes = new List<clQuestType>(new clQuestType[ZALLELOR_count]);
                    for (int i = 0; i < ZALLELOR_count; i++)
                    {
                        if (ZALLELOR_class.Exists("QuestTypes[" + i + "].ObjectID"))
                        {
                            ZALLELOR_classID = ZALLELOR_class.ReadInt64("QuestTypes[" + i + "].ObjectID");
                            if (ZALLELOR_classID != 0 && ClassCreator.StaticObjects.ContainsKey(ZALLELOR_classID))
                                QuestTypes[i] = (clQuestType)ClassCreator.StaticObjects[ZALLELOR_classID];
                        }
                        else if (ZALLELOR_class.Exists("QuestTypes[" + i + "]") || ZALLELOR_class.Exists("QuestTypes[" + i + "].Hash"))
                        {
                            ZALLELOR_tmp = ZALLELOR_class.ReadInt32("QuestTypes[" + i + "].Hash");
                            if (ZALLELOR_tmp != 0 && ZALLELOR_class.StringReader.Exists(ZALLELOR_tmp))
                            {
                                QuestTypes[i] = (clQuestType)ZALLELOR_class.StringReader.Objects[ZALLELOR_tmp];
                            }
                            else
                            {
                                // A new quest type is built from its slot's block.
                                QuestTypes[i] = new clQuestType();
                                ReadItem container = ZALLELOR_class.ReadObject("QuestTypes[" + i + "]");
                                QuestTypes[i].Deserialize(container, isStatic);
                                if(ZALLELOR_tmp != 0)
                                    ZALLELOR_class.StringReader.Objects[ZALLELOR_tmp] = QuestTypes[i];
                            }
                        }
                    }
                }
                // ShowOnMap, loot limits and ExploreNeed are read by name.
                ShowOnMap = sr.ReadBoolean("ShowOnMap");
                MinLoot = sr.ReadInt32("MinLoot");
                MaxLoot = sr.ReadInt32("MaxLoot");
                ExploreNeed = sr.ReadInt32("ExploreNeed");
                // Event resolution, the last field.
                if (sr.Exists("Event.ObjectID"))
                {
                    ZALLELOR_classID = sr.ReadInt64("Event.ObjectID");
                    if (ZALLELOR_classID != 0 && ClassCreator.StaticObjects.ContainsKey(ZALLELOR_classID))
                            Event = (clQuestEventType)ClassCreator.StaticObjects[ZALLELOR_classID];
                }
                else if (sr.Exists("Event") || sr.Exists("Event.Hash"))
                {
                    ZALLELOR_tmp = sr.ReadInt32("Event.Hash");
                    if (ZALLELOR_tmp != 0 && sr.StringReader.Exists(ZALLELOR_tmp))
                    {
                        Event = (clQuestEventType)sr.StringReader.Objects[ZALLELOR_tmp];
                    }
                    else
                    {
                        // A new event is built from its nested block and recorded under its hash
                        // when the hash is nonzero.
                        Event = new clQuestEventType();
                        ReadItem container = sr.ReadObject("Event");
                        Event.Deserialize(container, isStatic);
                        if (ZALLELOR_tmp != 0)
                            sr.StringReader.Objects[ZALLELOR_tmp] = Event;
                    }
                }
            }
        }
        #endregion
        #endregion

    }
}
