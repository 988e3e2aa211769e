/*
 * Holds one knowledge entry (text tag IDs, ability items, a skill link, a craft link, prerequisite
 * entries and two flags) and moves it through several storage forms: plain binary, tagged binary,
 * an item stream with progress counting, keyed text, and mod text that is merged in. In the
 * written forms, a link to a registered static object becomes just its ID. Any other linked object
 * is written in full the first time it appears and as a hash back-reference after that, so shared
 * or cyclic graphs are stored once. The stream readers keep a per-stream table of rebuilt objects
 * and look up static IDs in ClassCreator's registries. Each reader must consume exactly the layout
 * its matching writer produced.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine {
/// <summary>
/// An instance becomes a shared static object when clKnowledgeType_ObjectID is nonzero. Every
/// writer here then stores only that ID, and every reader looks it up again in
/// ClassCreator.StaticObjects instead of rebuilding it.
/// </summary>
public class clKnowledgeType : BaseObject, ISerializeBin {

    #region Fields

    #region Class Objects events
    /// <summary>
    /// Raised only from the parameterless constructor. Field initializers have run by then, but no
    /// loader has filled the object yet, so handlers see default values. The copy constructor does
    /// not raise it.
    /// </summary>
    public static Action<clKnowledgeType> OnObjectCreated;
    #endregion Class Objects events

    #region Class Objects
    /// <summary>
    /// Nonzero marks a registered static object. Static_ObjectID returns this value, and writers
    /// then store just the ID. LoadMod sets it on newly added list entries, and Deserialize sets it
    /// when isStatic is true. The copy constructor leaves it zero.
    /// </summary>
    public long clKnowledgeType_ObjectID = 0;
    #endregion Class Objects

    #region Class Fields HashID
    /// <summary>
    /// Reads one field's payload from the tagged binary stream into the target. It must stop
    /// exactly at the payload's end, because the caller continues reading from wherever the reader
    /// stops.
    /// </summary>
    private delegate void DReadclKnowledgeTypeField(GBufferReader br, clKnowledgeType obj);

    /// <summary>
    /// Maps field keys to readers for DeserializeFieldVersionSafe. Each field is registered twice,
    /// under the key built from its numeric pair and under the key built from its name and type
    /// strings, matching the two keys the writer puts in every block header.
    /// </summary>
    static Dictionary<string, DReadclKnowledgeTypeField> ReadField = new Dictionary<string, DReadclKnowledgeTypeField>();

    /// <summary>
    /// Fills ReadField once per type, before first use. Each reader mirrors the payload that
    /// SerializeBinVersionSafe writes for the same field, including the -1, -2 and hash markers
    /// used for links.
    /// </summary>
    static clKnowledgeType()
    {
        DReadclKnowledgeTypeField reader;

        reader = delegate(GBufferReader br, clKnowledgeType obj)
        {
            obj.ID = br.ReadInt64();
        };
        // The numeric-pair key is looked up first when reading. The name-and-type key on the next
        // line is the fallback when the first is not found.
        ReadField[Utils.GetHash(3567536618255688389L, 8L)] = reader;
        ReadField[Utils.GetHash("ID", "long")] = reader;

        reader = delegate(GBufferReader br, clKnowledgeType obj)
        {
            int hash = 0;
            int count = 0;
            count = br.ReadInt32();
            // A count of -1 encodes a null list, which differs from an empty list with count 0.
            if (count == -1)
                obj.AbItems = null;
            else
            {
                obj.AbItems = new List<clAbilityItem>();
                for (int i = 0; i < count; i++)
                {
                    // Element marker: -1 is null, -2 is followed by a static ID, and any other
                    // value is the writer's HashID for a nonstatic object.
                    hash = br.ReadInt32();
                    if (hash == -1) obj.AbItems.Add(null);
                    else if (hash == -2)
                    {
                        long staticObjectID = br.ReadInt64();
                        // A zero ID, or one not found in StaticObjects, gives a null slot rather
                        // than an error, so the list keeps the written length.
                        if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
                            obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticObjectID]);
                        else
                            obj.AbItems.Add(null);
                    }
                    else
                        if (br.ContainReadObject(hash))
                            obj.AbItems.Add((clAbilityItem)br.GetReadObject(hash));
                        else
                        {
                            // First occurrence of this hash: the type name comes before the body,
                            // and ClassCreator builds the instance from it. A result that is not a
                            // clAbilityItem leaves a null slot.
                            clAbilityItem bufVal = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (bufVal != null)
                            {
                                // Registering before the body is read lets a back-reference inside
                                // that body, to this same hash, resolve to the object being built.
                                br.AddToReadObject(hash, bufVal);
                                bufVal.DeserializeBinVersionSafe(br);
                            }
                            obj.AbItems.Add(bufVal);
                        }
                }
            }
        };
        ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = reader;
        ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = reader;

        reader = delegate(GBufferReader br, clKnowledgeType obj)
        {
            obj.Name_TagID = br.ReadInt64();
        };
        ReadField[Utils.GetHash(8359289488653377969L, 8L)] = reader;
        ReadField[Utils.GetHash("Name", "long")] = reader;

        reader = delegate(GBufferReader br, clKnowledgeType obj)
        {
            obj.Description1_TagID = br.ReadInt64();
        };
        ReadField[Utils.GetHash(5296841742078194765L, 8L)] = reader;
        ReadField[Utils.GetHash("Description1", "long")] = reader;

        reader = delegate(GBufferReader br, clKnowledgeType obj)
        {
            obj.Description2_TagID = br.ReadInt64();
        };
        ReadField[Utils.GetHash(4702468651068736055L, 8L)] = reader;
        ReadField[Utils.GetHash("Description2", "long")] = reader;

        reader = delegate(GBufferReader br, clKnowledgeType obj)
        {
            obj.Description3_TagID = br.ReadInt64();
        };
        ReadField[Utils.GetHash(5459073388564359039L, 8L)] = reader;
        ReadField[Utils.GetHash("Description3", "long")] = reader;

        reader = delegate(GBufferReader br, clKnowledgeType obj)
        {
            int hash = 0;
            hash = br.ReadInt32();
            // Same three-way marker scheme as the list elements, applied to a single link. -1
            // means null, and -2 means a static ID follows.
            if (hash == -1) obj.SkillType = null;
            else if (hash == -2)
            {
                long staticObjectID = br.ReadInt64();
                if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
                    obj.SkillType = (clSkillType)ClassCreator.StaticObjects[staticObjectID];
                else
                    obj.SkillType = null;
            }
            else
                if (br.ContainReadObject(hash))
                    obj.SkillType = (clSkillType)br.GetReadObject(hash);
                else
                {
                    // The type name is consumed here before the nested tagged record. An unknown
                    // name leaves SkillType null.
                    obj.SkillType = ClassCreator.Create(br.ReadString()) as clSkillType;
                    if (obj.SkillType != null)
                    {
                        // Registered before the nested read so that cycles back to this skill type
                        // resolve to this instance.
                        br.AddToReadObject(hash, obj.SkillType);
                        obj.SkillType.DeserializeBinVersionSafe(br);
                    }
                }
        };
        ReadField[Utils.GetHash(2810854747815063977L, 2468577795889826115L)] = reader;
        ReadField[Utils.GetHash("SkillType", "clSkillType")] = reader;

        reader = delegate(GBufferReader br, clKnowledgeType obj)
        {
            obj.SkillValue = br.ReadInt32();
        };
        ReadField[Utils.GetHash(5152726554135052099L, 1L)] = reader;
        ReadField[Utils.GetHash("SkillValue", "int")] = reader;

        reader = delegate(GBufferReader br, clKnowledgeType obj)
        {
            int hash = 0;
            hash = br.ReadInt32();
            if (hash == -1) obj.CraftType = null;
            else if (hash == -2)
            {
                long staticObjectID = br.ReadInt64();
                if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
                    obj.CraftType = (clCraftType)ClassCreator.StaticObjects[staticObjectID];
                else
                    obj.CraftType = null;
            }
            else
                if (br.ContainReadObject(hash))
                    obj.CraftType = (clCraftType)br.GetReadObject(hash);
                else
                {
                    // Same first-occurrence path as SkillType, for the craft link.
                    obj.CraftType = ClassCreator.Create(br.ReadString()) as clCraftType;
                    if (obj.CraftType != null)
                    {
                        br.AddToReadObject(hash, obj.CraftType);
                        obj.CraftType.DeserializeBinVersionSafe(br);
                    }
                }
        };
        ReadField[Utils.GetHash(1982348053453406454L, 3099227842523268287L)] = reader;
        ReadField[Utils.GetHash("CraftType", "clCraftType")] = reader;

        reader = delegate(GBufferReader br, clKnowledgeType obj)
        {
            int hash = 0;
            int count = 0;
            count = br.ReadInt32();
            if (count == -1)
                obj.NeedKnowledge = null;
            else
            {
                // The entries are themselves clKnowledgeType records, so this reader recurses
                // through the same ReadField table. Objects that enclosing reads have already
                // registered resolve as back-references.
                obj.NeedKnowledge = new List<clKnowledgeType>();
                for (int i = 0; i < count; i++)
                {
                    hash = br.ReadInt32();
                    if (hash == -1) obj.NeedKnowledge.Add(null);
                    else if (hash == -2)
                    {
                        long staticObjectID = br.ReadInt64();
                        if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
                            obj.NeedKnowledge.Add((clKnowledgeType)ClassCreator.StaticObjects[staticObjectID]);
                        else
                            obj.NeedKnowledge.Add(null);
                    }
                    else
                        if (br.ContainReadObject(hash))
                            obj.NeedKnowledge.Add((clKnowledgeType)br.GetReadObject(hash));
                        else
                        {
                            clKnowledgeType bufVal = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
                            if (bufVal != null)
                            {
                                br.AddToReadObject(hash, bufVal);
                                bufVal.DeserializeBinVersionSafe(br);
                            }
                            obj.NeedKnowledge.Add(bufVal);
                        }
                }
            }
        };
        ReadField[Utils.GetHash(8251448641650380189L, 5206769749451363097L)] = reader;
        ReadField[Utils.GetHash("NeedKnowledge", "List<clKnowledgeType>")] = reader;

        reader = delegate(GBufferReader br, clKnowledgeType obj)
        {
            obj.Known = br.ReadBool();
        };
        ReadField[Utils.GetHash(4255886984947792279L, 3L)] = reader;
        ReadField[Utils.GetHash("Known", "bool")] = reader;

        reader = delegate(GBufferReader br, clKnowledgeType obj)
        {
            obj.NotResearchable = br.ReadBool();
        };
        ReadField[Utils.GetHash(4315320047779611850L, 3L)] = reader;
        ReadField[Utils.GetHash("NotResearchable", "bool")] = reader;
    }
    #endregion Class Fields HashID


    /// <summary>
    /// Optional override. It receives this object and the looked-up tag text, and whatever it
    /// returns replaces that text.
    /// </summary>
    public DOnGetTagValue<clKnowledgeType> OnGetTag_Name = null;
    /// <summary>
    /// Tag ID that TagValues turns into Name. Save omits it when zero, so a zero loads back into a
    /// fresh instance as this initializer value.
    /// </summary>
    public long Name_TagID = 8359289488653377969L; //Name
    /// <summary>
    /// Read-only. The value is recomputed on every access, so changes to the tag ID, the tag table
    /// or the override show up at once.
    /// </summary>
    public string Name
    {
        get
        {
            if (OnGetTag_Name == null)
                return TagValues.GetValue(Name_TagID);
            else
                return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
        }
    }

    public DOnGetTagValue<clKnowledgeType> OnGetTag_Description1 = null;
    /// <summary>
    /// Same lookup scheme as Name, for the first description slot. The second and third slots below
    /// follow it exactly.
    /// </summary>
    public long Description1_TagID = 5296841742078194765L; //Description1
    public string Description1
    {
        get
        {
            if (OnGetTag_Description1 == null)
                return TagValues.GetValue(Description1_TagID);
            else
                return OnGetTag_Description1(this, TagValues.GetValue(Description1_TagID));
        }
    }

    public DOnGetTagValue<clKnowledgeType> OnGetTag_Description2 = null;
    public long Description2_TagID = 4702468651068736055L; //Description2
    public string Description2
    {
        get
        {
            if (OnGetTag_Description2 == null)
                return TagValues.GetValue(Description2_TagID);
            else
                return OnGetTag_Description2(this, TagValues.GetValue(Description2_TagID));
        }
    }

    public DOnGetTagValue<clKnowledgeType> OnGetTag_Description3 = null;
    public long Description3_TagID = 5459073388564359039L; //Description3
    public string Description3
    {
        get
        {
            if (OnGetTag_Description3 == null)
                return TagValues.GetValue(Description3_TagID);
            else
                return OnGetTag_Description3(this, TagValues.GetValue(Description3_TagID));
        }
    }

    /// <summary>
    /// Shared link. Writers store it as a static ID when the skill type is registered, and
    /// otherwise in full once per stream.
    /// </summary>
    public clSkillType SkillType = null;
    /// <summary>
    /// Multiplies the per-level research cost in GetMaxProgress. Save skips it when it is zero.
    /// </summary>
    public int SkillValue = 0;
    public clCraftType CraftType = null;
    /// <summary>
    /// Starts as an empty list. The binary readers set it to null when the stream holds count -1,
    /// and the keyed-text Deserialize resets it to empty.
    /// </summary>
    public List<clKnowledgeType> NeedKnowledge = new List<clKnowledgeType>();
    public bool Known = false;
    public bool NotResearchable = false;
    #endregion

    #region Consructor, Destructor
    /// <summary>
    /// Raises OnObjectCreated when a handler is attached. The factories and loaders here that
    /// create new entries go through this constructor.
    /// </summary>
    public clKnowledgeType() : base()
    {
		if (OnObjectCreated != null)
			OnObjectCreated(this);
    }
    #region GetFieldList
    /// <summary>
    /// Passes false to the base whatever goInDeep says, while GetAbilityFieldList passes its
    /// argument on unchanged.
    /// </summary>
    public override void GetFieldList(List<object> list, bool goInDeep = false)
    {
        base.GetFieldList(list, false);
    }
    public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
        base.GetAbilityFieldList(list, goInDeep);
    }
    #endregion GetFieldList
    ~clKnowledgeType() {}
    #endregion Consructor, Destructor

    #region Clone, CopyFrom
    /// <summary>
    /// Shallow copy. The lists and links become shared with obj, so a change made to a list through
    /// either object is seen by both. The four tag IDs and clKnowledgeType_ObjectID are not copied.
    /// </summary>
    public void CopyFrom(clKnowledgeType obj)
    {
        if (obj == null)
            return;

        this.ID = obj.ID;
        this.AbItems = obj.AbItems;
        this.SkillType = obj.SkillType;
        this.SkillValue = obj.SkillValue;
        this.CraftType = obj.CraftType;
        this.NeedKnowledge = obj.NeedKnowledge;
        this.Known = obj.Known;
        this.NotResearchable = obj.NotResearchable;
    }

    /// <summary>
    /// Builds a new instance with a fresh ID from Uin.NewUIN. Nonstatic ability items are cloned
    /// with the clAbilityItem copy constructor, while SkillType, CraftType and NeedKnowledge
    /// elements stay shared. The clone keeps clKnowledgeType_ObjectID at zero, so writers store it
    /// in full rather than as a static reference. OnObjectCreated is not raised.
    /// </summary>
    public clKnowledgeType(clKnowledgeType obj) : base()
    {
        // With a null source, the new object keeps its field initializers.
        if (obj == null)
            return;

        this.ID = Uin.NewUIN;

        if (obj.AbItems != null)
        {
            AbItems = new List<clAbilityItem>();
            for (int i = 0; i < obj.AbItems.Count; i++)
            {
                if (obj.AbItems[i] != null)
                {
                    // An item whose Static_ObjectID is a key in StaticObjects is shared as is,
                    // because the registry holds one instance per ID.
                    if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                    {
                        this.AbItems.Add(obj.AbItems[i]);
                    }
                    else
                        this.AbItems.Add(new clAbilityItem(obj.AbItems[i])); //Copy
                }
                else
                    this.AbItems.Add(null);
            }
        }
        else 
            AbItems = null;

        this.Name_TagID = obj.Name_TagID;
        this.Description1_TagID = obj.Description1_TagID;
        this.Description2_TagID = obj.Description2_TagID;
        this.Description3_TagID = obj.Description3_TagID;

        // Both branches assign the same reference, so the skill type is shared whether or not it
        // is registered.
        if (obj.SkillType != null)
        {
            if (ClassCreator.StaticObjects.ContainsKey(obj.SkillType.Static_ObjectID))
            {
                this.SkillType = obj.SkillType;
            }
            else
                this.SkillType = obj.SkillType;
        }
        else this.SkillType = null;
        this.SkillValue = obj.SkillValue;

        if (obj.CraftType != null)
        {
            if (ClassCreator.StaticObjects.ContainsKey(obj.CraftType.Static_ObjectID))
            {
                this.CraftType = obj.CraftType;
            }
            else
                this.CraftType = obj.CraftType;
        }
        else this.CraftType = null;

        // A null source list gives null here, not an empty list. Null elements are kept at their
        // positions.
        if (obj.NeedKnowledge != null)
        {
            NeedKnowledge = new List<clKnowledgeType>();
            for (int i = 0; i < obj.NeedKnowledge.Count; i++)
            {
                if (obj.NeedKnowledge[i] != null)
                {
                    if (ClassCreator.StaticObjects.ContainsKey(obj.NeedKnowledge[i].Static_ObjectID))
                    {
                        this.NeedKnowledge.Add(obj.NeedKnowledge[i]);
                    }
                    else
                        this.NeedKnowledge.Add(obj.NeedKnowledge[i]);
                }
                else
                    this.NeedKnowledge.Add(null);
            }
        }
        else 
            NeedKnowledge = null;

        this.Known = obj.Known;
        this.NotResearchable = obj.NotResearchable;
    }
    #endregion Clone, CopyFrom

    #region Clear
    /// <summary>
    /// Drops the links to the skill and craft objects rather than clearing them, as these may be
    /// shared (see CopyFrom and the static objects). NeedKnowledge is emptied but kept non-null.
    /// </summary>
    public override void Clear()
    {
        this.SkillType = null;
        this.SkillValue = 0;
        this.CraftType = null;

        if (NeedKnowledge != null)
        {
            this.NeedKnowledge.Clear();
        }
        this.Known = false;
        this.NotResearchable = false;

        base.Clear();
    }
    #endregion Clear

    /// <summary>
    /// Goes through Name, so the tag lookup and any OnGetTag_Name override both apply. The fallback
    /// text is used only when that result is null.
    /// </summary>
    public override string ToString()
    {
        return Name != null ? Name : "*No knowledge name*";
    }

    /// <summary>
    /// Linear in SkillValue. SkillValue 2 gives RESEARCH_WORK plus two RESEARCH_WORK_PER_LEVEL
    /// steps, SkillValue 0 gives RESEARCH_WORK alone, and a negative value lowers the total.
    /// </summary>
    public int GetMaxProgress()
    {
        return CONST.RESEARCH_WORK + SkillValue * CONST.RESEARCH_WORK_PER_LEVEL;
    }

    /// <summary>
    /// Uses the copy constructor, so the clone gets a new ID, its own cloned nonstatic ability
    /// items, and shared links for everything else.
    /// </summary>
    public clKnowledgeType Clone()
    {
        return new clKnowledgeType(this);
    }

    #region Property
    public override string EditorObjectName { get; set; }
    /// <summary>
    /// Exposes clKnowledgeType_ObjectID to the base contract. The writers test it for nonzero to
    /// decide between an ID-only reference and a full record.
    /// </summary>
    public override long Static_ObjectID
    {
        get
        {
            return clKnowledgeType_ObjectID;
        }
    }
    #endregion Property

    #region Serialize custom
    /// <summary>
    /// Writes the uncompressed plain form. The file begins with the type name, which
    /// DeserializeFromBinFile skips before reading fields.
    /// </summary>
    public override void SerializeToBinFile(string fileName)
    {
        File.WriteAllBytes(fileName, SerializeBin());
    }
    /// <summary>
    /// Same bytes as SerializeBin, compressed with Utils.CompressData. Read them back with
    /// DeserializeFromBinFileZip.
    /// </summary>
    public override void SerializeToBinFileZip(string fileName)
    {
        File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }
    /// <summary>
    /// Uses a fresh writer, so its saved-object set starts empty and each nonstatic link is written
    /// in full at its first occurrence in this call.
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
    /// Plain binary layout with no field tags. The reader must consume the fields in exactly this
    /// order, so any field change breaks files written earlier.
    /// </summary>
    public override void SerializeBin(GBufferWriter bw)
    {
        // The type name comes first so that a parent's reader can pass it to ClassCreator.Create.
        // Top-level readers skip it with ReadString.
        bw.Write("clKnowledgeType");
        bw.Write(this.ID); //long, ID

        // -1 stands for a null list. Count 0 is an empty list and writes no elements.
        if (AbItems == null)
            bw.Write(-1);
        else
        {
            bw.Write(AbItems.Count); //count
            for (int i = 0; i < AbItems.Count; i++)
            {
                // Element markers: -1 for null, -2 followed by the static ID for registered
                // objects, otherwise the HashID, followed by the full object only at its first
                // occurrence.
                if (AbItems[i] == null)
                    bw.Write(-1);
                else if (AbItems[i].Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(AbItems[i].Static_ObjectID);
                }
                else
                {
                    int objHashCode = AbItems[i].HashID;
                    bw.Write(objHashCode);
                    if (!bw.ContainSavedObject(objHashCode))
                    {
                        // Marking before recursing means that a cycle back to this element writes
                        // only its hash the second time, which ends the recursion.
                        bw.AddToSaveObject(objHashCode);
                        AbItems[i].SerializeBin(bw);
                    }
                }
            }
        }
        // The tag IDs are written unconditionally here as fixed longs, unlike Save, which skips
        // zeros.
        bw.Write(this.Name_TagID); //long, Name
        bw.Write(this.Description1_TagID); //long, Description1
        bw.Write(this.Description2_TagID); //long, Description2
        bw.Write(this.Description3_TagID); //long, Description3
        if (this.SkillType == null)
            bw.Write(-1);
        else if (this.SkillType.Static_ObjectID != 0)
        {
            bw.Write(-2);
            bw.Write(this.SkillType.Static_ObjectID);
        }
        else
        {
            int objHashCode = this.SkillType.HashID;
            bw.Write(objHashCode);
            if (!bw.ContainSavedObject(objHashCode))
            {
                bw.AddToSaveObject(objHashCode);
                this.SkillType.SerializeBin(bw);
            }
        }
        // SkillValue sits between the two link fields, matching the order DeserializeBin reads
        // them in.
        bw.Write(this.SkillValue); //int, SkillValue
        if (this.CraftType == null)
            bw.Write(-1);
        else if (this.CraftType.Static_ObjectID != 0)
        {
            bw.Write(-2);
            bw.Write(this.CraftType.Static_ObjectID);
        }
        else
        {
            int objHashCode = this.CraftType.HashID;
            bw.Write(objHashCode);
            if (!bw.ContainSavedObject(objHashCode))
            {
                bw.AddToSaveObject(objHashCode);
                this.CraftType.SerializeBin(bw);
            }
        }
        // Same list encoding as AbItems. Nonstatic entries recurse into this method and write
        // their own type name first.
        if (NeedKnowledge == null)
            bw.Write(-1);
        else
        {
            bw.Write(NeedKnowledge.Count); //count
            for (int i = 0; i < NeedKnowledge.Count; i++)
            {
                if (NeedKnowledge[i] == null)
                    bw.Write(-1);
                else if (NeedKnowledge[i].Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(NeedKnowledge[i].Static_ObjectID);
                }
                else
                {
                    int objHashCode = NeedKnowledge[i].HashID;
                    bw.Write(objHashCode);
                    if (!bw.ContainSavedObject(objHashCode))
                    {
                        bw.AddToSaveObject(objHashCode);
                        NeedKnowledge[i].SerializeBin(bw);
                    }
                }
            }
        }
        // The two flags close the record, and DeserializeBin reads them last.
        bw.Write(this.Known); //bool, Known
        bw.Write(this.NotResearchable); //bool, NotResearchable
    }
    #endregion Serialize custom

    #region Serialize
    public override void SerializeToBinFileVersionSafe(string fileName)
    {
        File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }
    public override void SerializeToBinFileVersionSafeZip(string fileName)
    {
        File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }
    /// <summary>
    /// Fresh writer, so de-duplication by HashID applies only within this one call.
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
    /// Every field is a block: the numeric-pair key, the name-and-type key, an int slot that is
    /// later patched with the block's end position, then the payload. A reader that knows neither
    /// key jumps to that end position, which lets fields be added or dropped without breaking older
    /// or newer readers.
    /// </summary>
    public override void SerializeBinVersionSafe(GBufferWriter bw)
    {
        //Ver 12
        bw.Write("clKnowledgeType");
        // DeserializeBinVersionSafe reads this value as the number of field blocks to loop over,
        // so it must equal the number of blocks written below, which is twelve.
        bw.Write(12);
        #region ID
        bw.Write(Utils.GetHash(3567536618255688389L, 8L)); //hashID name
        bw.Write(Utils.GetHash("ID", "long")); //hashType name
        // posLen remembers where the end position goes. The value first written there only
        // reserves space of the right size.
        int posLen = bw.Position;
        bw.Write(posLen); //position length
        bw.Write(this.ID); //long, ID
        // Seek back, overwrite the reserved slot with the absolute end offset, then return to the
        // end so the next block follows on. For example, if the slot is at 40 and the ID payload
        // ends at 52, then 52 replaces the filler at 40.
        int posEndField = bw.Position;
        bw.Position = posLen;
        bw.Write(posEndField);
        bw.Position = posEndField;
        #endregion ID
        #region AbItems
        bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L)); //hashID name
        bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>")); //hashType name
        // Nested objects in this block are written in the tagged form too, so each carries its own
        // block count and keys inside this block's span.
        posLen = bw.Position;
        bw.Write(posLen); //position length
        if (AbItems == null)
            bw.Write(-1);
        else
        {
            bw.Write(AbItems.Count); //count
            for (int i = 0; i < AbItems.Count; i++)
            {
                if (AbItems[i] == null)
                    bw.Write(-1);
                else if (AbItems[i].Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(AbItems[i].Static_ObjectID);
                }
                else
                {
                    int objHashCode = AbItems[i].HashID;
                    bw.Write(objHashCode);
                    if (!bw.ContainSavedObject(objHashCode))
                    {
                        bw.AddToSaveObject(objHashCode);
                        // Recursing into the tagged writer keeps nested objects readable by the
                        // ReadField readers, which call DeserializeBinVersionSafe on them.
                        AbItems[i].SerializeBinVersionSafe(bw);
                    }
                }
            }
        }
        posEndField = bw.Position;
        bw.Position = posLen;
        bw.Write(posEndField);
        bw.Position = posEndField;
        #endregion AbItems
        #region Name
        bw.Write(Utils.GetHash(8359289488653377969L, 8L)); //hashID name
        bw.Write(Utils.GetHash("Name", "long")); //hashType name
        posLen = bw.Position;
        bw.Write(posLen); //position length
        bw.Write(this.Name_TagID); //long, Name
        posEndField = bw.Position;
        bw.Position = posLen;
        bw.Write(posEndField);
        bw.Position = posEndField;
        #endregion Name
        #region Description1
        bw.Write(Utils.GetHash(5296841742078194765L, 8L)); //hashID name
        bw.Write(Utils.GetHash("Description1", "long")); //hashType name
        posLen = bw.Position;
        bw.Write(posLen); //position length
        bw.Write(this.Description1_TagID); //long, Description1
        posEndField = bw.Position;
        bw.Position = posLen;
        bw.Write(posEndField);
        bw.Position = posEndField;
        #endregion Description1
        #region Description2
        bw.Write(Utils.GetHash(4702468651068736055L, 8L)); //hashID name
        bw.Write(Utils.GetHash("Description2", "long")); //hashType name
        posLen = bw.Position;
        bw.Write(posLen); //position length
        bw.Write(this.Description2_TagID); //long, Description2
        posEndField = bw.Position;
        bw.Position = posLen;
        bw.Write(posEndField);
        bw.Position = posEndField;
        #endregion Description2
        #region Description3
        bw.Write(Utils.GetHash(5459073388564359039L, 8L)); //hashID name
        bw.Write(Utils.GetHash("Description3", "long")); //hashType name
        posLen = bw.Position;
        bw.Write(posLen); //position length
        bw.Write(this.Description3_TagID); //long, Description3
        posEndField = bw.Position;
        bw.Position = posLen;
        bw.Write(posEndField);
        bw.Position = posEndField;
        #endregion Description3
        #region SkillType
        // The link uses the same -1, -2 and hash markers as the plain form, now wrapped in a keyed
        // block.
        bw.Write(Utils.GetHash(2810854747815063977L, 2468577795889826115L)); //hashID name
        bw.Write(Utils.GetHash("SkillType", "clSkillType")); //hashType name
        posLen = bw.Position;
        bw.Write(posLen); //position length
        if (this.SkillType == null)
            bw.Write(-1);
        else if (this.SkillType.Static_ObjectID != 0)
        {
            bw.Write(-2);
            bw.Write(this.SkillType.Static_ObjectID);
        }
        else
        {
            int objHashCode = this.SkillType.HashID;
            bw.Write(objHashCode);
            if (!bw.ContainSavedObject(objHashCode))
            {
                bw.AddToSaveObject(objHashCode);
                this.SkillType.SerializeBinVersionSafe(bw);
            }
        }
        posEndField = bw.Position;
        bw.Position = posLen;
        bw.Write(posEndField);
        bw.Position = posEndField;
        #endregion SkillType
        #region SkillValue
        bw.Write(Utils.GetHash(5152726554135052099L, 1L)); //hashID name
        bw.Write(Utils.GetHash("SkillValue", "int")); //hashType name
        posLen = bw.Position;
        bw.Write(posLen); //position length
        bw.Write(this.SkillValue); //int, SkillValue
        posEndField = bw.Position;
        bw.Position = posLen;
        bw.Write(posEndField);
        bw.Position = posEndField;
        #endregion SkillValue
        #region CraftType
        bw.Write(Utils.GetHash(1982348053453406454L, 3099227842523268287L)); //hashID name
        bw.Write(Utils.GetHash("CraftType", "clCraftType")); //hashType name
        posLen = bw.Position;
        bw.Write(posLen); //position length
        if (this.CraftType == null)
            bw.Write(-1);
        else if (this.CraftType.Static_ObjectID != 0)
        {
            bw.Write(-2);
            bw.Write(this.CraftType.Static_ObjectID);
        }
        else
        {
            int objHashCode = this.CraftType.HashID;
            bw.Write(objHashCode);
            if (!bw.ContainSavedObject(objHashCode))
            {
                bw.AddToSaveObject(objHashCode);
                this.CraftType.SerializeBinVersionSafe(bw);
            }
        }
        posEndField = bw.Position;
        bw.Position = posLen;
        bw.Write(posEndField);
        bw.Position = posEndField;
        #endregion CraftType
        #region NeedKnowledge
        // Nonstatic entries recurse into this same method, so whole tagged records nest inside
        // this block.
        bw.Write(Utils.GetHash(8251448641650380189L, 5206769749451363097L)); //hashID name
        bw.Write(Utils.GetHash("NeedKnowledge", "List<clKnowledgeType>")); //hashType name
        posLen = bw.Position;
        bw.Write(posLen); //position length
        if (NeedKnowledge == null)
            bw.Write(-1);
        else
        {
            bw.Write(NeedKnowledge.Count); //count
            for (int i = 0; i < NeedKnowledge.Count; i++)
            {
                if (NeedKnowledge[i] == null)
                    bw.Write(-1);
                else if (NeedKnowledge[i].Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(NeedKnowledge[i].Static_ObjectID);
                }
                else
                {
                    int objHashCode = NeedKnowledge[i].HashID;
                    bw.Write(objHashCode);
                    if (!bw.ContainSavedObject(objHashCode))
                    {
                        bw.AddToSaveObject(objHashCode);
                        NeedKnowledge[i].SerializeBinVersionSafe(bw);
                    }
                }
            }
        }
        posEndField = bw.Position;
        bw.Position = posLen;
        bw.Write(posEndField);
        bw.Position = posEndField;
        #endregion NeedKnowledge
        #region Known
        bw.Write(Utils.GetHash(4255886984947792279L, 3L)); //hashID name
        bw.Write(Utils.GetHash("Known", "bool")); //hashType name
        posLen = bw.Position;
        bw.Write(posLen); //position length
        bw.Write(this.Known); //bool, Known
        posEndField = bw.Position;
        bw.Position = posLen;
        bw.Write(posEndField);
        bw.Position = posEndField;
        #endregion Known
        #region NotResearchable
        bw.Write(Utils.GetHash(4315320047779611850L, 3L)); //hashID name
        bw.Write(Utils.GetHash("NotResearchable", "bool")); //hashType name
        posLen = bw.Position;
        bw.Write(posLen); //position length
        bw.Write(this.NotResearchable); //bool, NotResearchable
        posEndField = bw.Position;
        bw.Position = posLen;
        bw.Write(posEndField);
        bw.Position = posEndField;
        #endregion NotResearchable
    }

    /// <summary>
    /// Does nothing when the file is missing, and the object keeps its current values.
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
    /// Skips the type-name header, then reads the fields in SerializeBin order.
    /// </summary>
    public override void DeserializeBin(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data, 0))
        {
            br.ReadString();
            DeserializeBin(br);
        }
    }
    /// <summary>
    /// Decompresses the whole buffer first, so data must be compressed the way SerializeBinZip
    /// compresses it.
    /// </summary>
    public override void DeserializeBinZip(byte[] data)
    {
        byte[] buf = Utils.DecompressData(data);
        using (GBufferReader br = new GBufferReader(buf, 0))
        {
            br.ReadString();
            DeserializeBin(br);
        }
    }
    /// <summary>
    /// Reads the untagged layout in exactly SerializeBin's order, starting after this object's type
    /// name. Nested objects are read with DeserializeBin, so the whole graph must have been written
    /// in the plain form. Any change to the field order breaks existing data.
    /// </summary>
    public override void DeserializeBin(GBufferReader br)
    {
        int hash = 0;
        int count = 0;
this.ID = br.ReadInt64();
count = br.ReadInt32();
// -1 gives a null list. Otherwise exactly count entries are read, and null or unresolved entries
// are kept as null slots.
if (count == -1)
    this.AbItems = null;
else
{
this.AbItems = new List<clAbilityItem>();
for (int i = 0; i < count; i++)
{
    // Back-references come from the reader's table. New objects are registered before their bodies
    // are read, mirroring AddToSaveObject on the writer side.
    hash = br.ReadInt32();
    if (hash == -1) this.AbItems.Add(null);
    else if (hash == -2)
    {
        long staticObjectID = br.ReadInt64();
        if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
            this.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticObjectID]);
        else
            this.AbItems.Add(null);
    }
    else
        if (br.ContainReadObject(hash))
            this.AbItems.Add((clAbilityItem)br.GetReadObject(hash));
        else
        {
            // ClassCreator.Create consumes the type name written by the nested SerializeBin call.
            // A result that is not a clAbilityItem leaves a null slot.
            clAbilityItem bufVal = ClassCreator.Create(br.ReadString()) as clAbilityItem;
            if (bufVal != null)
            {
br.AddToReadObject(hash, bufVal);
                bufVal.DeserializeBin(br);
}
            this.AbItems.Add(bufVal);
        }
}
}
// The four tag IDs are plain longs with no marker, in the order Name, Description1, Description2,
// Description3.
this.Name_TagID = br.ReadInt64();
this.Description1_TagID = br.ReadInt64();
this.Description2_TagID = br.ReadInt64();
this.Description3_TagID = br.ReadInt64();
// SkillType marker: -1 for null, -2 followed by a static ID, otherwise a hash that is resolved or
// read in full.
hash = br.ReadInt32();
if (hash == -1) this.SkillType = null;
else if (hash == -2)
{
    long staticObjectID = br.ReadInt64();
    if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
        this.SkillType = (clSkillType)ClassCreator.StaticObjects[staticObjectID];
    else
        this.SkillType = null;
}
else
    if (br.ContainReadObject(hash))
        this.SkillType = (clSkillType)br.GetReadObject(hash);
    else
    {
        this.SkillType = ClassCreator.Create(br.ReadString()) as clSkillType;
        if (this.SkillType != null)
        {
br.AddToReadObject(hash, this.SkillType);
            this.SkillType.DeserializeBin(br);
}
    }
// SkillValue is read between the two links, matching the writer.
this.SkillValue = br.ReadInt32();
hash = br.ReadInt32();
if (hash == -1) this.CraftType = null;
else if (hash == -2)
{
    long staticObjectID = br.ReadInt64();
    if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
        this.CraftType = (clCraftType)ClassCreator.StaticObjects[staticObjectID];
    else
        this.CraftType = null;
}
else
    if (br.ContainReadObject(hash))
        this.CraftType = (clCraftType)br.GetReadObject(hash);
    else
    {
        this.CraftType = ClassCreator.Create(br.ReadString()) as clCraftType;
        if (this.CraftType != null)
        {
br.AddToReadObject(hash, this.CraftType);
            this.CraftType.DeserializeBin(br);
}
    }
// Prerequisite entries follow the same count and marker scheme as AbItems, and nested entries are
// read through this same method.
count = br.ReadInt32();
if (count == -1)
    this.NeedKnowledge = null;
else
{
this.NeedKnowledge = new List<clKnowledgeType>();
for (int i = 0; i < count; i++)
{
    hash = br.ReadInt32();
    if (hash == -1) this.NeedKnowledge.Add(null);
    else if (hash == -2)
    {
        long staticObjectID = br.ReadInt64();
        if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
            this.NeedKnowledge.Add((clKnowledgeType)ClassCreator.StaticObjects[staticObjectID]);
        else
            this.NeedKnowledge.Add(null);
    }
    else
        if (br.ContainReadObject(hash))
            this.NeedKnowledge.Add((clKnowledgeType)br.GetReadObject(hash));
        else
        {
            clKnowledgeType bufVal = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
            if (bufVal != null)
            {
br.AddToReadObject(hash, bufVal);
                bufVal.DeserializeBin(br);
}
            this.NeedKnowledge.Add(bufVal);
        }
}
}
// The flags are the last two values of the record.
this.Known = br.ReadBool();
this.NotResearchable = br.ReadBool();
    }

    /// <summary>
    /// Creates a new instance and fills it from plain binary, after skipping the type-name
    /// header.
    /// </summary>
    public static clKnowledgeType DeserializeObject(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data, 0))
        {
            br.ReadString();
            return DeserializeObject(br);
        }
    }
    /// <summary>
    /// Builds the object with the parameterless constructor, so OnObjectCreated fires before any
    /// field is read.
    /// </summary>
    public static clKnowledgeType DeserializeObject(GBufferReader br)
    {
        clKnowledgeType obj = new clKnowledgeType();
        obj.DeserializeBin(br);
        return obj;
    }

    /// <summary>
    /// Reads the block count that follows the type name, then handles one block per iteration. An
    /// exception stops the loop, its message goes to Error.AddError, and the result is false.
    /// Blocks read before the failure keep their new values.
    /// </summary>
    public override bool DeserializeBinVersionSafe(GBufferReader br)
    {
        bool res = true;
        try
        {
            // For data written by SerializeBinVersionSafe this count is 12.
            int loop = br.ReadInt32();
            for (int i = 0; i < loop; i++)
            {
                DeserializeFieldVersionSafe(br);
            }
        }
        catch (Exception ex)
        {
            res = false;
            Error.AddError(ex.Message);
        }

        return res;
    }

    /// <summary>
    /// Reads one block header: two key strings and the absolute end position. A reader found under
    /// either key consumes the payload. If neither key is known, the payload is skipped by seeking
    /// to the end position, so unknown fields do not stop the load.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
        string hashName = br.ReadString();
        string hashType = br.ReadString();
        int posNextBlock = br.ReadInt32();

        // The numeric-pair key is tried first. A miss is logged even when the name-and-type
        // fallback then succeeds.
        if (ReadField.ContainsKey(hashName))
            ReadField[hashName](br, this);
        else
        {
            Error.AddError("DeserializeBinVersionSafe: HashID clKnowledgeType." + hashType + " not found. Try load by hashName...");
            if (ReadField.ContainsKey(hashType))
                ReadField[hashType](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashName clKnowledgeType." + hashType + " not found. Goto next field.");
                // The seek happens only on a miss. On a hit, the stream continues from wherever
                // the field reader stopped.
                br.Position = posNextBlock;
            }
        }
    }

    /// <summary>
    /// Missing file: nothing happens. Otherwise the file is decompressed and read as the tagged
    /// form.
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
    /// Skips the type-name string, so the next int is the block count. The bool result is dropped,
    /// and failures appear only through Error.
    /// </summary>
    public override void DeserializeBinVersionSafe(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data, 0))
        {
            br.ReadString();
            DeserializeBinVersionSafe(br);
        }
    }
    public override void DeserializeBinVersionSafeZip(byte[] data)
    {
        byte[] buf = Utils.DecompressData(data);
        using (GBufferReader br = new GBufferReader(buf, 0))
        {
            br.ReadString();
            DeserializeBinVersionSafe(br);
        }
    }
    public static clKnowledgeType DeserializeObjectVersionSafe(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data, 0))
        {
            br.ReadString();
            return DeserializeObjectVersionSafe(br);
        }
    }
    /// <summary>
    /// Fields missing from the data keep their initializer values. For example, Name_TagID keeps
    /// its default tag and NeedKnowledge stays an empty list.
    /// </summary>
    public static clKnowledgeType DeserializeObjectVersionSafe(GBufferReader br)
    {
        clKnowledgeType obj = new clKnowledgeType();
        obj.DeserializeBinVersionSafe(br);
        return obj;
    }
    #endregion Serialize

    #region Save/Load

    #region CalcMaxSize
    /// <summary>
    /// Adds to the progress maximum one step for each item Save writes for this object, using the
    /// same skip conditions, so progress reaches the maximum when the save ends. For example, an
    /// AbItems list holding one static item and one null counts 2 for its open item and Count, 1
    /// per element and 1 for its end item: 5 in all.
    /// </summary>
    public override void CalcMaxSize(ProgressCalc pc)
    {
        // The object's opening item, paired with the closing increment at the end.
        pc.MaxValue++;
        if (ID != 0) pc.IncMax(1);
        if (AbItems != null)
        {
            pc.IncMax(1);
            pc.IncMax(1);
            for (int i = 0; i < AbItems.Count; i++)
            {
                if (AbItems[i] != null)
                {
                    // A static item is saved as a single reference item.
                    if (AbItems[i].clAbilityItem_ObjectID != 0)
                    {
                        pc.IncMax(1);
                    }
                    else
                    {
                        // The skip set uses GetHashCode, the HashID. This keeps it consistent with
                        // Save, which dedupes the same way.
                        if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(AbItems[i].GetHashCode());
                            // A first visit recurses so the linked object's own items are counted.
                            // A repeat counts one step, matching the hash-only item Save writes.
                            AbItems[i].CalcMaxSize(pc);
                        }
                        else
                            pc.IncMax(1);
                    }
                }
                else
                    pc.IncMax(1);
            }
            pc.IncMax(1);
        }
        // These tests match Save's: zero tag IDs, a zero SkillValue and false flags produce no
        // item, and so no step.
        if (Name_TagID != 0) pc.IncMax(1);
        if (Description1_TagID != 0) pc.IncMax(1);
        if (Description2_TagID != 0) pc.IncMax(1);
        if (Description3_TagID != 0) pc.IncMax(1);
        if (SkillType != null)
        {
            if (SkillType.clSkillType_ObjectID != 0)
            {
                pc.IncMax(1);
            }
            else
            {
                // Same first-visit or repeat rule for the skill link. A static skill type is one
                // step.
                if (!pc.ObjSet.Contains(SkillType.GetHashCode()))
                {
                    pc.ObjSet.Add(SkillType.GetHashCode());
                    SkillType.CalcMaxSize(pc);
                }
                else
                    pc.IncMax(1);
            }
        }
        if (SkillValue != 0) pc.IncMax(1);
        if (CraftType != null)
        {
            if (CraftType.clCraftType_ObjectID != 0)
            {
                pc.IncMax(1);
            }
            else
            {
                if (!pc.ObjSet.Contains(CraftType.GetHashCode()))
                {
                    pc.ObjSet.Add(CraftType.GetHashCode());
                    CraftType.CalcMaxSize(pc);
                }
                else
                    pc.IncMax(1);
            }
        }
        // Prerequisite list: two steps for the open item and Count, one per null, static or
        // repeated entry, a recursive count for each new entry, and one for the end item.
        if (NeedKnowledge != null)
        {
            pc.IncMax(1);
            pc.IncMax(1);
            for (int i = 0; i < NeedKnowledge.Count; i++)
            {
                if (NeedKnowledge[i] != null)
                {
                    if (NeedKnowledge[i].clKnowledgeType_ObjectID != 0)
                    {
                        pc.IncMax(1);
                    }
                    else
                    {
                        if (!pc.ObjSet.Contains(NeedKnowledge[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(NeedKnowledge[i].GetHashCode());
                            NeedKnowledge[i].CalcMaxSize(pc);
                        }
                        else
                            pc.IncMax(1);
                    }
                }
                else
                    pc.IncMax(1);
            }
            pc.IncMax(1);
        }
        if (Known) pc.IncMax(1);
        if (NotResearchable) pc.IncMax(1);
        // The object's closing item.
        pc.MaxValue++;
    }
    #endregion CalcMaxSize
    #region Save
    /// <summary>
    /// Counts progress first when a tracker is given, then builds the whole item stream in memory
    /// and writes the file in one call.
    /// </summary>
    public override void Save(string fileName, ProgressCalc prg = null)
    {
        if (prg != null) CalcMaxSize(prg);
        byte[] buf = null;
        using (FileStringSaver fs = new FileStringSaver(prg))
        {
            // The root is written with the class ID as objID and its hash in unsigned form. A hash
            // of -1 becomes 4294967295, the same text that uint.TryParse reads back in Load.
            Save(fs, "clKnowledgeType", "484229801F4C5319", ((uint)GetHashCode()).ToString());
            buf = fs.ToArray();
        }
        File.WriteAllBytes(fileName, buf);
    }

    /// <summary>
    /// Same item stream, but the saver is given the file name and writes to it directly instead of
    /// returning a buffer.
    /// </summary>
    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
        if (prg != null) CalcMaxSize(prg);
        using (FileStringSaver fs = new FileStringSaver(fileName, prg))
        {
            Save(fs, "clKnowledgeType", "484229801F4C5319", ((uint)GetHashCode()).ToString());
        }
    }

    /// <summary>
    /// Emits an open item, one item per non-default field and a closing item. Static links become a
    /// single item carrying StaticID. Nonstatic links are saved in full the first time their hash
    /// is met in fs.ObjSet, and as a hash-only item after that. Fields at default values are
    /// omitted, so Load leaves those fields as they already were.
    /// </summary>
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
        FSItem itm;
        // A nonempty objID marks a root or a named field, whose header carries the class and field
        // IDs. List elements are saved with an empty objID and get a bare header.
        if (objID != "")
        {
            itm = new FSItem('O');
            itm.Name = objName;
            itm.FieldType = "Class";
            itm.ClassID = "484229801F4C5319";
            itm.FieldID = objID;
            itm.KeyValue = key;
            itm.Hash = objHash;
            fs.Write(itm);
        }
        else
        {
            itm = new FSItem('O');
            itm.Name = objName;
            itm.KeyValue = key;
            itm.Hash = objHash;
            fs.Write(itm);
        }
        if (ID != 0)
        {
            itm = new FSItem('P');
            itm.Name = "ID";
            itm.FieldType = "Long";
            itm.FieldID = "31826FA7165422C5";
            itm.Value = ID.ToString();
            fs.Write(itm);
        }
        // The list is framed by an open item, a Count item, one item or nested object per element,
        // and an end item with the same FieldID, which Load uses to find the list's end.
        if (AbItems != null)
        {
            itm = new FSItem('O');
            itm.Name = "AbItems";
            itm.FieldID = "1759FEC925AAF072";
            itm.ListType = "List";
            itm.FieldType = "Class";
            itm.ClassID = "3B59FE6DC544EA69";
            itm.Hash = ((uint)AbItems.GetHashCode()).ToString();
            fs.Write(itm);
            itm = new FSItem('P');
            itm.Name = "Count";
            itm.FieldType = "Int";
            itm.Value = AbItems.Count.ToString();
            fs.Write(itm);
            for (int i = 0; i < AbItems.Count; i++)
            {
                if (AbItems[i] != null)
                {
                    if (AbItems[i].clAbilityItem_ObjectID != 0)
                    {
                        itm = new FSItem('P');
                        itm.Name = "AbItems[" + i + "]";
                        itm.StaticID = AbItems[i].clAbilityItem_ObjectID.ToString();
                        fs.Write(itm);
                    }
                    else
                    {
                        if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                        {
                            // The hash is added before the element is saved, so a cycle back to it
                            // from inside its own fields writes only a hash item.
                            fs.ObjSet.Add(AbItems[i].GetHashCode());
                            AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
                        }
                        else
                        {
                            itm = new FSItem('P');
                            itm.Name = "AbItems[" + i + "]";
                            itm.Hash = ((uint)AbItems[i].GetHashCode()).ToString();
                            fs.Write(itm);
                        }
                    }
                }
                else
                {
                    // A null element is a property item whose Value is the text null. Load leaves
                    // that slot null because the item has no StaticID or Hash.
                    itm = new FSItem('P');
                    itm.Name = "AbItems[" + i + "]";
                    itm.Value = "null";
                    fs.Write(itm);
                }
            }
            itm = new FSItem('E');
            itm.Name = "AbItems";
            itm.FieldID = "1759FEC925AAF072";
            fs.Write(itm);
        }
        if (Name_TagID != 0)
        {
            itm = new FSItem('P');
            itm.Name = "Name";
            itm.FieldType = "Long";
            itm.FieldID = "7402298021D761B1";
            itm.Value = Name_TagID.ToString();
            fs.Write(itm);
        }
        if (Description1_TagID != 0)
        {
            itm = new FSItem('P');
            itm.Name = "Description1";
            itm.FieldType = "Long";
            itm.FieldID = "498229802408344D";
            itm.Value = Description1_TagID.ToString();
            fs.Write(itm);
        }
        if (Description2_TagID != 0)
        {
            itm = new FSItem('P');
            itm.Name = "Description2";
            itm.FieldType = "Long";
            itm.FieldID = "41428652CA5CC237";
            itm.Value = Description2_TagID.ToString();
            fs.Write(itm);
        }
        if (Description3_TagID != 0)
        {
            itm = new FSItem('P');
            itm.Name = "Description3";
            itm.FieldType = "Long";
            itm.FieldID = "4BC28652D02AA77F";
            itm.Value = Description3_TagID.ToString();
            fs.Write(itm);
        }
        // Unlike list elements, SkillType items carry ClassID and FieldType even as references,
        // because Load checks both before it accepts the field.
        if (SkillType != null)
        {
            if (SkillType.clSkillType_ObjectID != 0)
            {
                itm = new FSItem('P');
                itm.Name = "SkillType";
                itm.ClassID = "2242266D206E0943";
                itm.FieldType = "Class";
                itm.FieldID = "2702298026BCB1A9";
                itm.StaticID = SkillType.clSkillType_ObjectID.ToString();
                fs.Write(itm);
            }
            else
            {
                if (!fs.ObjSet.Contains(SkillType.GetHashCode()))
                {
                    fs.ObjSet.Add(SkillType.GetHashCode());
                    // The field's own FieldID is passed as objID, so the nested object's header
                    // and its end item both carry it. Load routes the open item to the SkillType
                    // case by that ID.
                    SkillType.Save(fs, "SkillType", "2702298026BCB1A9", ((uint)SkillType.GetHashCode()).ToString());
                }
                else
                {
                    itm = new FSItem('P');
                    itm.Name = "SkillType";
                    itm.Hash = ((uint)SkillType.GetHashCode()).ToString();
                    itm.ClassID = "2242266D206E0943";
                    itm.FieldType = "Class";
                    itm.FieldID = "2702298026BCB1A9";
                    fs.Write(itm);
                }
            }
        }
        if (SkillValue != 0)
        {
            itm = new FSItem('P');
            itm.Name = "SkillValue";
            itm.FieldType = "Int";
            itm.FieldID = "478229802BF13F43";
            itm.Value = SkillValue.ToString();
            fs.Write(itm);
        }
        if (CraftType != null)
        {
            if (CraftType.clCraftType_ObjectID != 0)
            {
                itm = new FSItem('P');
                itm.Name = "CraftType";
                itm.ClassID = "2B02AB4D679984BF";
                itm.FieldType = "Class";
                itm.FieldID = "1B82B70D3B4700F6";
                itm.StaticID = CraftType.clCraftType_ObjectID.ToString();
                fs.Write(itm);
            }
            else
            {
                if (!fs.ObjSet.Contains(CraftType.GetHashCode()))
                {
                    fs.ObjSet.Add(CraftType.GetHashCode());
                    // Same full-or-reference choice as SkillType, keyed on the craft link's hash
                    // in fs.ObjSet.
                    CraftType.Save(fs, "CraftType", "1B82B70D3B4700F6", ((uint)CraftType.GetHashCode()).ToString());
                }
                else
                {
                    itm = new FSItem('P');
                    itm.Name = "CraftType";
                    itm.Hash = ((uint)CraftType.GetHashCode()).ToString();
                    itm.ClassID = "2B02AB4D679984BF";
                    itm.FieldType = "Class";
                    itm.FieldID = "1B82B70D3B4700F6";
                    fs.Write(itm);
                }
            }
        }
        // Same list framing as AbItems. Entries are saved recursively through this method with an
        // empty objID.
        if (NeedKnowledge != null)
        {
            itm = new FSItem('O');
            itm.Name = "NeedKnowledge";
            itm.FieldID = "728308D24FF34D9D";
            itm.ListType = "List";
            itm.FieldType = "Class";
            itm.ClassID = "484229801F4C5319";
            itm.Hash = ((uint)NeedKnowledge.GetHashCode()).ToString();
            fs.Write(itm);
            itm = new FSItem('P');
            itm.Name = "Count";
            itm.FieldType = "Int";
            itm.Value = NeedKnowledge.Count.ToString();
            fs.Write(itm);
            for (int i = 0; i < NeedKnowledge.Count; i++)
            {
                if (NeedKnowledge[i] != null)
                {
                    if (NeedKnowledge[i].clKnowledgeType_ObjectID != 0)
                    {
                        itm = new FSItem('P');
                        itm.Name = "NeedKnowledge[" + i + "]";
                        itm.StaticID = NeedKnowledge[i].clKnowledgeType_ObjectID.ToString();
                        fs.Write(itm);
                    }
                    else
                    {
                        if (!fs.ObjSet.Contains(NeedKnowledge[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(NeedKnowledge[i].GetHashCode());
                            NeedKnowledge[i].Save(fs, "NeedKnowledge[" + i + "]", "", ((uint)NeedKnowledge[i].GetHashCode()).ToString());
                        }
                        else
                        {
                            itm = new FSItem('P');
                            itm.Name = "NeedKnowledge[" + i + "]";
                            itm.Hash = ((uint)NeedKnowledge[i].GetHashCode()).ToString();
                            fs.Write(itm);
                        }
                    }
                }
                else
                {
                    itm = new FSItem('P');
                    itm.Name = "NeedKnowledge[" + i + "]";
                    itm.Value = "null";
                    fs.Write(itm);
                }
            }
            itm = new FSItem('E');
            itm.Name = "NeedKnowledge";
            itm.FieldID = "728308D24FF34D9D";
            fs.Write(itm);
        }
        // A false flag is not written, so loading this stream into an object whose flag is already
        // true leaves it true.
        if (Known)
        {
            itm = new FSItem('P');
            itm.Name = "Known";
            itm.FieldType = "Bool";
            itm.FieldID = "3B0FF2AA06057997";
            itm.Value = Known.ToString();
            fs.Write(itm);
        }
        if (NotResearchable)
        {
            itm = new FSItem('P');
            itm.Name = "NotResearchable";
            itm.FieldType = "Bool";
            itm.FieldID = "3BE318B84C0684CA";
            itm.Value = NotResearchable.ToString();
            fs.Write(itm);
        }
        // Closing item. Its FieldID is objID, which is empty for list elements.
        itm = new FSItem('E');
        itm.Name = objName;
        itm.FieldID = objID;
        fs.Write(itm);
    }
    #endregion Save

    #region Load
    /// <summary>
    /// Missing file: nothing happens. The whole file is read into memory before parsing.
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
    /// The loader opens the file itself instead of being handed bytes.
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
    /// Reads items until the first end item, which closes this object, or until the input ends.
    /// Items are routed by FieldID, and unknown IDs are ignored one item at a time. When a field's
    /// stored type or class does not match, items are discarded up to the end item that carries
    /// that field's ID.
    /// </summary>
    public override void Load(FileStringLoader sr)
    {
        while (!sr.EndFile)
        {
            FSItem itm = sr.Read();
            // Nested objects consume their own end items inside their Load call, so the first end
            // item seen here belongs to this object.
            if (itm.Mode == 'E')
                return;
            switch (itm.FieldID)
            {
                case "31826FA7165422C5": //long, ID
                //------------------
                    if (itm.FieldType == "Long")
                    {
                        if (itm.Mode == 'E' && itm.FieldID == "31826FA7165422C5")
                            break;
                        this.ID = itm.AsLong();
                    }
                    else 
                    {
                        // Type mismatch: items are discarded until this field's end marker or the
                        // end of input.
                        if (itm.Mode != 'E' || (itm.Mode == 'E' && itm.FieldID != "31826FA7165422C5"))
                        {
                            do
                            {
                                itm = sr.Read();
                            }
                            while ((itm.Mode != 'E' || itm.FieldID != "31826FA7165422C5") && !sr.EndFile);
                        }
                    }
                    break;
                case "1759FEC925AAF072": //List<clAbilityItem>, AbItems
                //------------------
                    FSItem itm1 = itm;
                    if (itm.ListType == "List" && itm.FieldType == "Class" && itm.ClassID == "3B59FE6DC544EA69")
                    {
                        // The item after the open item is Count. A value that fails to parse
                        // leaves count at 0.
                        itm1 = sr.Read();
                        int count;
                        int.TryParse(itm1.Value, out count);
                        // Pre-filled with count nulls so elements can be stored by index, and any
                        // slot that is never matched stays null.
                        this.AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                        for (int ArrayIdx = 0; ArrayIdx < count; ArrayIdx++)
                        {
                            itm1 = sr.Read();
                            // An early end marker means fewer elements than Count, and the
                            // remaining slots stay null.
                            if (itm1.Mode == 'E' && itm1.FieldID == "1759FEC925AAF072")
                                break;

                            long staticID = 0;
                            uint hashCode = 0;
                            clAbilityItem bufVal = null;
                            // Resolution order: a registered static ID, then a hash already in the
                            // loader's table, then, for an open item only, a new object loaded
                            // from the items that follow.
                            if (!String.IsNullOrEmpty(itm1.StaticID) && itm1.StaticID != "0")
                                long.TryParse(itm1.StaticID, out staticID);
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                bufVal = (clAbilityItem)ClassCreator.StaticObjects[staticID];
                            else
                            {
                                if (!String.IsNullOrEmpty(itm1.Hash) && itm1.Hash != "0")
                                    uint.TryParse(itm1.Hash, out hashCode);
                                // A property item with an unknown hash, or a null item, leaves the
                                // slot null.
                                if (hashCode != 0 && sr.Exists(hashCode))
                                    bufVal = (clAbilityItem)sr.Objects[hashCode];
                                else if (itm1.Mode != 'P')
                                {
                                    bufVal = new clAbilityItem();
                                    // Registered before its own Load so that back-references
                                    // inside it resolve to this instance.
                                    if (hashCode != 0)
                                        sr.Objects[hashCode] = bufVal;
                                    bufVal.Load(sr);
                                }
                            }
                            this.AbItems[ArrayIdx] = bufVal;
                        }
                    }
                    // After the elements, reads through the list's end item so the outer loop
                    // resumes at the next field. If the early break already consumed that item,
                    // nothing more is read.
                    if (itm1.Mode != 'E' || (itm1.Mode == 'E' && itm1.FieldID != "1759FEC925AAF072"))
                    {
                        do
                        {
                            itm1 = sr.Read();
                        }
                        while ((itm1.Mode != 'E' || itm1.FieldID != "1759FEC925AAF072") && !sr.EndFile);
                    }
                    break;
                case "7402298021D761B1": //long, Name
                //------------------
                    FSItem itm2 = itm;
                    // Only an item typed Long is accepted. Anything else is skipped up to its end
                    // marker.
                    if (itm.FieldType == "Long")
                    {
                        if (itm2.Mode == 'E' && itm2.FieldID == "7402298021D761B1")
                            break;
                        this.Name_TagID = itm2.AsLong();
                    }
                    else 
                    {
                        if (itm2.Mode != 'E' || (itm2.Mode == 'E' && itm2.FieldID != "7402298021D761B1"))
                        {
                            do
                            {
                                itm2 = sr.Read();
                            }
                            while ((itm2.Mode != 'E' || itm2.FieldID != "7402298021D761B1") && !sr.EndFile);
                        }
                    }
                    break;
                case "498229802408344D": //long, Description1
                //------------------
                    FSItem itm3 = itm;
                    if (itm.FieldType == "Long")
                    {
                        if (itm3.Mode == 'E' && itm3.FieldID == "498229802408344D")
                            break;
                        this.Description1_TagID = itm3.AsLong();
                    }
                    else 
                    {
                        if (itm3.Mode != 'E' || (itm3.Mode == 'E' && itm3.FieldID != "498229802408344D"))
                        {
                            do
                            {
                                itm3 = sr.Read();
                            }
                            while ((itm3.Mode != 'E' || itm3.FieldID != "498229802408344D") && !sr.EndFile);
                        }
                    }
                    break;
                case "41428652CA5CC237": //long, Description2
                //------------------
                    FSItem itm4 = itm;
                    if (itm.FieldType == "Long")
                    {
                        if (itm4.Mode == 'E' && itm4.FieldID == "41428652CA5CC237")
                            break;
                        this.Description2_TagID = itm4.AsLong();
                    }
                    else 
                    {
                        if (itm4.Mode != 'E' || (itm4.Mode == 'E' && itm4.FieldID != "41428652CA5CC237"))
                        {
                            do
                            {
                                itm4 = sr.Read();
                            }
                            while ((itm4.Mode != 'E' || itm4.FieldID != "41428652CA5CC237") && !sr.EndFile);
                        }
                    }
                    break;
                case "4BC28652D02AA77F": //long, Description3
                //------------------
                    FSItem itm5 = itm;
                    if (itm.FieldType == "Long")
                    {
                        if (itm5.Mode == 'E' && itm5.FieldID == "4BC28652D02AA77F")
                            break;
                        this.Description3_TagID = itm5.AsLong();
                    }
                    else 
                    {
                        if (itm5.Mode != 'E' || (itm5.Mode == 'E' && itm5.FieldID != "4BC28652D02AA77F"))
                        {
                            do
                            {
                                itm5 = sr.Read();
                            }
                            while ((itm5.Mode != 'E' || itm5.FieldID != "4BC28652D02AA77F") && !sr.EndFile);
                        }
                    }
                    break;
                case "2702298026BCB1A9": //clSkillType, SkillType
                //------------------
                    FSItem itm6 = itm;
                    // The class ID must match the expected skill type class, and a mismatch skips
                    // the field.
                    if (itm.FieldType == "Class" && itm.ClassID == "2242266D206E0943")
                    {
                        if (itm6.Mode == 'E' && itm6.FieldID == "2702298026BCB1A9")
                            break;

                        long staticID = 0;
                        uint hashCode = 0;
                        clSkillType bufVal = null;
                        if (!String.IsNullOrEmpty(itm6.StaticID) && itm6.StaticID != "0")
                            long.TryParse(itm6.StaticID, out staticID);
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            bufVal = (clSkillType)ClassCreator.StaticObjects[staticID];
                        else
                        {
                            if (!String.IsNullOrEmpty(itm6.Hash) && itm6.Hash != "0")
                                uint.TryParse(itm6.Hash, out hashCode);
                            // Hash-only items resolve here. An open item with a hash not yet seen
                            // is loaded as a new object from the items that follow.
                            if (hashCode != 0 && sr.Exists(hashCode))
                                bufVal = (clSkillType)sr.Objects[hashCode];
                            else if (itm6.Mode != 'P')
                            {
                                bufVal = new clSkillType();
                                if (hashCode != 0)
                                    sr.Objects[hashCode] = bufVal;
                                bufVal.Load(sr);
                            }
                        }
                        this.SkillType = bufVal;
                    }
                    else 
                    {
                        if (itm6.Mode != 'E' || (itm6.Mode == 'E' && itm6.FieldID != "2702298026BCB1A9"))
                        {
                            do
                            {
                                itm6 = sr.Read();
                            }
                            while ((itm6.Mode != 'E' || itm6.FieldID != "2702298026BCB1A9") && !sr.EndFile);
                        }
                    }
                    break;
                case "478229802BF13F43": //int, SkillValue
                //------------------
                    FSItem itm7 = itm;
                    if (itm.FieldType == "Int")
                    {
                        if (itm7.Mode == 'E' && itm7.FieldID == "478229802BF13F43")
                            break;
                        this.SkillValue = itm7.AsInt();
                    }
                    else 
                    {
                        if (itm7.Mode != 'E' || (itm7.Mode == 'E' && itm7.FieldID != "478229802BF13F43"))
                        {
                            do
                            {
                                itm7 = sr.Read();
                            }
                            while ((itm7.Mode != 'E' || itm7.FieldID != "478229802BF13F43") && !sr.EndFile);
                        }
                    }
                    break;
                case "1B82B70D3B4700F6": //clCraftType, CraftType
                //------------------
                    FSItem itm8 = itm;
                    // Same checks and resolution as SkillType, for the craft class.
                    if (itm.FieldType == "Class" && itm.ClassID == "2B02AB4D679984BF")
                    {
                        if (itm8.Mode == 'E' && itm8.FieldID == "1B82B70D3B4700F6")
                            break;

                        long staticID = 0;
                        uint hashCode = 0;
                        clCraftType bufVal = null;
                        if (!String.IsNullOrEmpty(itm8.StaticID) && itm8.StaticID != "0")
                            long.TryParse(itm8.StaticID, out staticID);
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            bufVal = (clCraftType)ClassCreator.StaticObjects[staticID];
                        else
                        {
                            if (!String.IsNullOrEmpty(itm8.Hash) && itm8.Hash != "0")
                                uint.TryParse(itm8.Hash, out hashCode);
                            if (hashCode != 0 && sr.Exists(hashCode))
                                bufVal = (clCraftType)sr.Objects[hashCode];
                            else if (itm8.Mode != 'P')
                            {
                                bufVal = new clCraftType();
                                if (hashCode != 0)
                                    sr.Objects[hashCode] = bufVal;
                                bufVal.Load(sr);
                            }
                        }
                        this.CraftType = bufVal;
                    }
                    else 
                    {
                        if (itm8.Mode != 'E' || (itm8.Mode == 'E' && itm8.FieldID != "1B82B70D3B4700F6"))
                        {
                            do
                            {
                                itm8 = sr.Read();
                            }
                            while ((itm8.Mode != 'E' || itm8.FieldID != "1B82B70D3B4700F6") && !sr.EndFile);
                        }
                    }
                    break;
                case "728308D24FF34D9D": //List<clKnowledgeType>, NeedKnowledge
                //------------------
                    itm1 = itm;
                    // Same scheme as AbItems. New entries are loaded as clKnowledgeType through
                    // this same method and may refer back to objects already in the table.
                    if (itm.ListType == "List" && itm.FieldType == "Class" && itm.ClassID == "484229801F4C5319")
                    {
                        itm1 = sr.Read();
                        int count;
                        int.TryParse(itm1.Value, out count);
                        this.NeedKnowledge = new List<clKnowledgeType>(new clKnowledgeType[count]);
                        for (int ArrayIdx = 0; ArrayIdx < count; ArrayIdx++)
                        {
                            itm1 = sr.Read();
                            if (itm1.Mode == 'E' && itm1.FieldID == "728308D24FF34D9D")
                                break;

                            long staticID = 0;
                            uint hashCode = 0;
                            clKnowledgeType bufVal = null;
                            if (!String.IsNullOrEmpty(itm1.StaticID) && itm1.StaticID != "0")
                                long.TryParse(itm1.StaticID, out staticID);
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                bufVal = (clKnowledgeType)ClassCreator.StaticObjects[staticID];
                            else
                            {
                                if (!String.IsNullOrEmpty(itm1.Hash) && itm1.Hash != "0")
                                    uint.TryParse(itm1.Hash, out hashCode);
                                if (hashCode != 0 && sr.Exists(hashCode))
                                    bufVal = (clKnowledgeType)sr.Objects[hashCode];
                                else if (itm1.Mode != 'P')
                                {
                                    bufVal = new clKnowledgeType();
                                    if (hashCode != 0)
                                        sr.Objects[hashCode] = bufVal;
                                    bufVal.Load(sr);
                                }
                            }
                            this.NeedKnowledge[ArrayIdx] = bufVal;
                        }
                    }
                    if (itm1.Mode != 'E' || (itm1.Mode == 'E' && itm1.FieldID != "728308D24FF34D9D"))
                    {
                        do
                        {
                            itm1 = sr.Read();
                        }
                        while ((itm1.Mode != 'E' || itm1.FieldID != "728308D24FF34D9D") && !sr.EndFile);
                    }
                    break;
                case "3B0FF2AA06057997": //bool, Known
                //------------------
                    FSItem itm9 = itm;
                    if (itm.FieldType == "Bool")
                    {
                        if (itm9.Mode == 'E' && itm9.FieldID == "3B0FF2AA06057997")
                            break;
                        this.Known = itm9.AsBool();
                    }
                    else 
                    {
                        if (itm9.Mode != 'E' || (itm9.Mode == 'E' && itm9.FieldID != "3B0FF2AA06057997"))
                        {
                            do
                            {
                                itm9 = sr.Read();
                            }
                            while ((itm9.Mode != 'E' || itm9.FieldID != "3B0FF2AA06057997") && !sr.EndFile);
                        }
                    }
                    break;
                case "3BE318B84C0684CA": //bool, NotResearchable
                //------------------
                    FSItem itm10 = itm;
                    if (itm.FieldType == "Bool")
                    {
                        if (itm10.Mode == 'E' && itm10.FieldID == "3BE318B84C0684CA")
                            break;
                        this.NotResearchable = itm10.AsBool();
                    }
                    else 
                    {
                        if (itm10.Mode != 'E' || (itm10.Mode == 'E' && itm10.FieldID != "3BE318B84C0684CA"))
                        {
                            do
                            {
                                itm10 = sr.Read();
                            }
                            while ((itm10.Mode != 'E' || itm10.FieldID != "3BE318B84C0684CA") && !sr.EndFile);
                        }
                    }
                    break;
            }
        }
    }
    #endregion Load

    #region LoadMod
    /// <summary>
    /// Parses the text, takes the object named clKnowledgeType under the root, and merges it only
    /// when it has at least one field. The root is freed in finally, both on success and on error.
    /// </summary>
    public override void LoadMod(string data)
    {
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem objItem = sr.RootObject.ReadObject("clKnowledgeType");
                try
                {
                    if (objItem != null && objItem.Fields != null && objItem.Fields.Count > 0)
                    {
                        LoadMod(objItem);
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
    /// Merges mod data into this object. List entries are matched by StaticObjectID against
    /// existing elements; unmatched entries create new objects and register them globally, and
    /// entries without an ID are ignored. Iterating over AbItems or NeedKnowledge assumes the list
    /// is non-null.
    /// </summary>
    public override void LoadMod(ReadItem sr)
    {
        // A null item changes nothing.
        if (sr == null)
            return;
        int hashCode = 0;
        long classID = 0;
        ReadItem rdItem = null;
        ReadItem haveList = null;

        #region ID
        // Each scalar changes only when its key is present. Absent keys leave the current value.
        if (sr.Exists("ID"))
        {
            this.ID = sr.ReadInt64("ID");
        }
        #endregion ID
        #region AbItems
        haveList = sr.ReadObject("AbItems");
        if (haveList != null)
        {
            foreach (var pair in haveList.Fields) //List<clAbilityItem>
            {
                long objectID = 0;
                if (pair.Value.Exists("StaticObjectID"))
                    objectID = pair.Value.ReadInt64("StaticObjectID");
                if (objectID != 0)
                {
                    clAbilityItem obj = null;
                    // Linear search for the first non-null element with the same static ID. Only
                    // that first match is updated.
                    foreach (var item in AbItems)
                    {
                        if (item != null && item.Static_ObjectID == objectID)
                        {
                            obj = item;
                            break;
                        }
                    }
                    if (obj != null)
                    {
                        obj.LoadMod(pair.Value);
                    }
                    else
                    {
                        if (sr.Exists("AbItems"))
                        {
                            // A new entry is appended after its own LoadMod, then given the static
                            // ID and registered in both StaticObjects and AllStaticObjects,
                            // replacing any object already stored under that ID.
                            obj = new clAbilityItem();
                            obj.LoadMod(pair.Value);
                            this.AbItems.Add(obj);
                            if (pair.Value.Exists("StaticObjectID"))
                            {
                                obj.clAbilityItem_ObjectID = pair.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID] = obj;
                                ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID] = obj;
                            }
                        }
                    }
                }
            }
        }
        #endregion AbItems
        #region Name
        if (sr.Exists("Name"))
        {
                this.Name_TagID = sr.ReadInt64("Name");
        }
        #endregion Name
        #region Description1
        if (sr.Exists("Description1"))
        {
                this.Description1_TagID = sr.ReadInt64("Description1");
        }
        #endregion Description1
        #region Description2
        if (sr.Exists("Description2"))
        {
                this.Description2_TagID = sr.ReadInt64("Description2");
        }
        #endregion Description2
        #region Description3
        if (sr.Exists("Description3"))
        {
                this.Description3_TagID = sr.ReadInt64("Description3");
        }
        #endregion Description3
        #region SkillType
        if (sr.Exists("SkillType"))
        {
            rdItem = sr.ReadObject("SkillType");
            if (rdItem != null)
            {
                // A ValueID switches the reference to another registered static object; without
                // it, the existing object is modified in place, and SkillType must already be
                // non-null.
                if (rdItem.Exists("ValueID"))
                {
                    // A zero ValueID, or one not in AllStaticObjects, leaves SkillType unchanged.
                    classID = rdItem.ReadInt64("ValueID");
                    if (classID != 0 && ClassCreator.AllStaticObjects.ContainsKey(classID))
                        this.SkillType = (clSkillType)ClassCreator.AllStaticObjects[classID];
                }
                else
                {
                    this.SkillType.LoadMod(rdItem);
                }
            }
        }
        #endregion SkillType
        #region SkillValue
        if (sr.Exists("SkillValue"))
        {
                this.SkillValue = sr.ReadInt32("SkillValue");
        }
        #endregion SkillValue
        #region CraftType
        if (sr.Exists("CraftType"))
        {
            rdItem = sr.ReadObject("CraftType");
            if (rdItem != null)
            {
                if (rdItem.Exists("ValueID"))
                {
                    // Same ValueID relink as SkillType. Without a ValueID, CraftType is modified
                    // in place and must be non-null.
                    classID = rdItem.ReadInt64("ValueID");
                    if (classID != 0 && ClassCreator.AllStaticObjects.ContainsKey(classID))
                        this.CraftType = (clCraftType)ClassCreator.AllStaticObjects[classID];
                }
                else
                {
                    this.CraftType.LoadMod(rdItem);
                }
            }
        }
        #endregion CraftType
        #region NeedKnowledge
        haveList = sr.ReadObject("NeedKnowledge");
        if (haveList != null)
        {
            foreach (var pair in haveList.Fields) //List<clKnowledgeType>
            {
                long objectID = 0;
                if (pair.Value.Exists("StaticObjectID"))
                    objectID = pair.Value.ReadInt64("StaticObjectID");
                if (objectID != 0)
                {
                    clKnowledgeType obj = null;
                    foreach (var item in NeedKnowledge)
                    {
                        if (item != null && item.Static_ObjectID == objectID)
                        {
                            obj = item;
                            break;
                        }
                    }
                    if (obj != null)
                    {
                        obj.LoadMod(pair.Value);
                    }
                    else
                    {
                        if (sr.Exists("NeedKnowledge"))
                        {
                            // New prerequisite entries are created, merged and registered the same
                            // way as new ability items.
                            obj = new clKnowledgeType();
                            obj.LoadMod(pair.Value);
                            this.NeedKnowledge.Add(obj);
                            if (pair.Value.Exists("StaticObjectID"))
                            {
                                obj.clKnowledgeType_ObjectID = pair.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[obj.clKnowledgeType_ObjectID] = obj;
                                ClassCreator.AllStaticObjects[obj.clKnowledgeType_ObjectID] = obj;
                            }
                        }
                    }
                }
            }
        }
        #endregion NeedKnowledge
        #region Known
        if (sr.Exists("Known"))
        {
                this.Known = sr.ReadBoolean("Known");
        }
        #endregion Known
        #region NotResearchable
        if (sr.Exists("NotResearchable"))
        {
                this.NotResearchable = sr.ReadBoolean("NotResearchable");
        }
        #endregion NotResearchable
    }
    #endregion LoadMod

    #region InitMod
    /// <summary>
    /// Same parse, lookup and free sequence as LoadMod(string), but it applies InitMod.
    /// </summary>
    public override void InitMod(string data)
    {
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem objItem = sr.RootObject.ReadObject("clKnowledgeType");
                try
                {
                    if (objItem != null && objItem.Fields != null && objItem.Fields.Count > 0)
                    {
                        InitMod(objItem);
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
    /// A lighter pass than LoadMod. Existing list elements matched by static ID get InitMod, no
    /// elements are added, SkillType and CraftType are only relinked through ValueID, and scalars
    /// are not read. Iterating AbItems or NeedKnowledge needs them non-null when the data names
    /// them.
    /// </summary>
    public override void InitMod(ReadItem sr)
    {
        if (sr == null)
            return;
        int hashCode = 0;
        long classID = 0;
        ReadItem rdItem = null;
        ReadItem haveList = null;

        #region AbItems
        haveList = sr.ReadObject("AbItems");
        if (haveList != null)
        {
            foreach (var pair in haveList.Fields) //List<clAbilityItem>
            {
                long objectID = 0;
                if (pair.Value.Exists("StaticObjectID"))
                    objectID = pair.Value.ReadInt64("StaticObjectID");
                if (objectID != 0)
                {
                    clAbilityItem obj = null;
                    // First match by static ID only. An entry with no match is ignored here rather
                    // than added.
                    foreach (var item in AbItems)
                    {
                        if (item != null && item.Static_ObjectID == objectID)
                        {
                            obj = item;
                            break;
                        }
                    }
                    if (obj != null)
                    {
                        obj.InitMod(pair.Value);
                    }
                }
            }
        }
        #endregion AbItems
        #region SkillType
        if (sr.Exists("SkillType"))
        {
            rdItem = sr.ReadObject("SkillType");
            if (rdItem != null)
            {
                if (rdItem.Exists("ValueID"))
                {
                    classID = rdItem.ReadInt64("ValueID");
                    if (classID != 0 && ClassCreator.AllStaticObjects.ContainsKey(classID))
                        this.SkillType = (clSkillType)ClassCreator.AllStaticObjects[classID];
                }
            }
        }
        #endregion SkillType
        #region CraftType
        if (sr.Exists("CraftType"))
        {
            rdItem = sr.ReadObject("CraftType");
            if (rdItem != null)
            {
                if (rdItem.Exists("ValueID"))
                {
                    classID = rdItem.ReadInt64("ValueID");
                    if (classID != 0 && ClassCreator.AllStaticObjects.ContainsKey(classID))
                        this.CraftType = (clCraftType)ClassCreator.AllStaticObjects[classID];
                }
            }
        }
        #endregion CraftType
        #region NeedKnowledge
        haveList = sr.ReadObject("NeedKnowledge");
        if (haveList != null)
        {
            foreach (var pair in haveList.Fields) //List<clKnowledgeType>
            {
                long objectID = 0;
                if (pair.Value.Exists("StaticObjectID"))
                    objectID = pair.Value.ReadInt64("StaticObjectID");
                if (objectID != 0)
                {
                    clKnowledgeType obj = null;
                    foreach (var item in NeedKnowledge)
                    {
                        if (item != null && item.Static_ObjectID == objectID)
                        {
                            obj = item;
                            break;
                        }
                    }
                    if (obj != null)
                    {
                        obj.InitMod(pair.Value);
                    }
                }
            }
        }
        #endregion NeedKnowledge
    }
    #endregion InitMod

    #region Serialize
    /// <summary>
    /// An empty tag name falls back to the class name. Output comes from a fresh writer, so
    /// de-duplication applies per call.
    /// </summary>
    public override string Serialize(string tag_name)
    {
        if (tag_name == "") tag_name = "clKnowledgeType";
        using (GStringWriter sw = new GStringWriter())
        {
            Serialize(sw, tag_name);
            return sw.ToString();
        }
    }
    /// <summary>
    /// Writes the keyed text form: a ClassID field that Deserialize checks, scalars
    /// unconditionally, and links either as an ObjectID field for static objects or as a Hash field
    /// followed, on first occurrence, by the nested object. Null list elements write nothing, but
    /// Count still includes them.
    /// </summary>
    public override void Serialize(GStringWriter sw, string tag_name)
    {
        if (tag_name == "") tag_name = "clKnowledgeType";
        // A null writer is replaced by a local one whose text is not returned to the caller.
        if (sw == null) sw = new GStringWriter();

        sw.WriteObject(tag_name);
        // Deserialize compares against this exact value and fills nothing when it differs.
        sw.WriteField("ClassID", 5206769749451363097);
        sw.WriteField("ID", ID);
        if (AbItems != null)
        {
            sw.WriteObject("AbItems");
            sw.WriteField("Count", AbItems.Count);
            for (int ArrayIdx = 0; ArrayIdx < AbItems.Count; ArrayIdx++)
            {
                if (AbItems[ArrayIdx] != null)
                {
                    if (AbItems[ArrayIdx].clAbilityItem_ObjectID != 0)
                    {
                        sw.WriteField("AbItems[" + ArrayIdx + "].ObjectID", AbItems[ArrayIdx].clAbilityItem_ObjectID);
                    }
                    else
                    {
                        // The Hash field is written before the nested object, and the hash is
                        // added to ObjSet only after it. A later element with the same hash writes
                        // only its Hash field.
                        sw.WriteField("AbItems[" + ArrayIdx + "].Hash", AbItems[ArrayIdx].GetHashCode());
                        if (!sw.ObjSet.Contains(AbItems[ArrayIdx].GetHashCode()))
                        {
                            AbItems[ArrayIdx].Serialize(sw, "AbItems[" + ArrayIdx + "]");
                            sw.ObjSet.Add(AbItems[ArrayIdx].GetHashCode());
                        }
                    }
                }
            }
            sw.WriteEndObject("AbItems");
        }
        sw.WriteField("Name", Name_TagID);
        sw.WriteField("Description1", Description1_TagID);
        sw.WriteField("Description2", Description2_TagID);
        sw.WriteField("Description3", Description3_TagID);
        if (SkillType != null)
        {
            if (SkillType.clSkillType_ObjectID != 0)
            {
                sw.WriteField("SkillType.ObjectID", SkillType.clSkillType_ObjectID);
            }
            else
            {
                sw.WriteField("SkillType.Hash", SkillType.GetHashCode());
                if (!sw.ObjSet.Contains(SkillType.GetHashCode()))
                {
                    SkillType.Serialize(sw, "SkillType");
                    sw.ObjSet.Add(SkillType.GetHashCode());
                }
            }
        }
        sw.WriteField("SkillValue", SkillValue);
        if (CraftType != null)
        {
            if (CraftType.clCraftType_ObjectID != 0)
            {
                sw.WriteField("CraftType.ObjectID", CraftType.clCraftType_ObjectID);
            }
            else
            {
                sw.WriteField("CraftType.Hash", CraftType.GetHashCode());
                if (!sw.ObjSet.Contains(CraftType.GetHashCode()))
                {
                    CraftType.Serialize(sw, "CraftType");
                    sw.ObjSet.Add(CraftType.GetHashCode());
                }
            }
        }
        if (NeedKnowledge != null)
        {
            sw.WriteObject("NeedKnowledge");
            sw.WriteField("Count", NeedKnowledge.Count);
            for (int ArrayIdx = 0; ArrayIdx < NeedKnowledge.Count; ArrayIdx++)
            {
                if (NeedKnowledge[ArrayIdx] != null)
                {
                    if (NeedKnowledge[ArrayIdx].clKnowledgeType_ObjectID != 0)
                    {
                        sw.WriteField("NeedKnowledge[" + ArrayIdx + "].ObjectID", NeedKnowledge[ArrayIdx].clKnowledgeType_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("NeedKnowledge[" + ArrayIdx + "].Hash", NeedKnowledge[ArrayIdx].GetHashCode());
                        if (!sw.ObjSet.Contains(NeedKnowledge[ArrayIdx].GetHashCode()))
                        {
                            NeedKnowledge[ArrayIdx].Serialize(sw, "NeedKnowledge[" + ArrayIdx + "]");
                            sw.ObjSet.Add(NeedKnowledge[ArrayIdx].GetHashCode());
                        }
                    }
                }
            }
            sw.WriteEndObject("NeedKnowledge");
        }
        sw.WriteField("Known", Known, false);
        sw.WriteField("NotResearchable", NotResearchable, false);
        sw.WriteEndObject(tag_name);
    }
    /// <summary>
    /// Returns null when the text has no root or the named object has no fields. With a different
    /// ClassID it still returns a new instance, left at its initializer values.
    /// </summary>
    public static clKnowledgeType Deserialize(string data, string tag_name, bool isStatic = false)
    {
        if (tag_name == "") tag_name = "clKnowledgeType";
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem objItem = sr.RootObject.ReadObject(tag_name);
                try
                {
                    if (objItem != null && objItem.Fields != null && objItem.Fields.Count > 0)
                    {
                        clKnowledgeType obj = new clKnowledgeType();
                        long classID = objItem.ReadInt64("ClassID");
                        if (classID == 5206769749451363097) obj.Deserialize(objItem, isStatic);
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
    /// Resets the lists to empty and the links to null first, so keys absent from the text give
    /// empty lists rather than null ones. With a null sr, that reset is the only effect.
    /// </summary>
    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
        AbItems = new List<clAbilityItem>();
        SkillType = null;
        CraftType = null;
        NeedKnowledge = new List<clKnowledgeType>();
        if (sr != null)
        {
            int objHashCode = 0;
            long objIID = 0;
            ReadItem haveList = null;
            // With isStatic, a nonzero StaticObjectID is kept, and the object is registered in
            // AllStaticObjects only if that ID is free, so the first object seen under an ID stays
            // registered.
            if (sr.Exists("StaticObjectID") && isStatic) 
            {
                this.clKnowledgeType_ObjectID = sr.ReadInt64("StaticObjectID");
                if (clKnowledgeType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clKnowledgeType_ObjectID))
                    ClassCreator.AllStaticObjects[clKnowledgeType_ObjectID] = this;
            }
            this.ID = sr.ReadInt64("ID");
            haveList = sr.ReadObject("AbItems");
            if (haveList != null)
            {
                int loopAbItems = haveList.ReadInt32("Count");
                // Slots start null. An index with no ObjectID, Hash or nested-object key stays
                // null, which is how null elements come back. For example, [A, null, B] is written
                // with Count 3 and keys for indexes 0 and 2 only, so slot 1 stays null.
                AbItems = new List<clAbilityItem>(new clAbilityItem[loopAbItems]);
                for (int ArrayIdx = 0; ArrayIdx < loopAbItems; ArrayIdx++)
                {
                    if (haveList.Exists("AbItems[" + ArrayIdx + "].ObjectID"))
                    {
                        objIID = haveList.ReadInt64("AbItems[" + ArrayIdx + "].ObjectID");
                        // Static references resolve through StaticObjects, and an unknown ID
                        // leaves the slot null.
                        if (objIID != 0 && ClassCreator.StaticObjects.ContainsKey(objIID))
                            this.AbItems[ArrayIdx] = (clAbilityItem)ClassCreator.StaticObjects[objIID];
                    }
                    else if (haveList.Exists( "AbItems[" + ArrayIdx + "]") || haveList.Exists("AbItems[" + ArrayIdx + "].Hash"))
                    {
                        // A hash seen before shares the object already built from its earlier
                        // occurrence.
                        objHashCode = haveList.ReadInt32("AbItems[" + ArrayIdx + "].Hash");
                        if (objHashCode != 0 && haveList.StringReader.Exists(objHashCode))
                        {
                            this.AbItems[ArrayIdx] = (clAbilityItem)haveList.StringReader.Objects[objHashCode];
                        }
                        else
                        {
                            this.AbItems[ArrayIdx] = new clAbilityItem();

                            ReadItem item = haveList.ReadObject("AbItems[" + ArrayIdx + "]");
		                    this.AbItems[ArrayIdx].Deserialize(item, isStatic);
			                // Registered only after the nested object is fully read, so later
			                // references to the same hash share it.
			                if (objHashCode != 0) haveList.StringReader.Objects[objHashCode] = this.AbItems[ArrayIdx];
                        }
                    }
                }
            }
            this.Name_TagID = sr.ReadInt64("Name");
            this.Description1_TagID = sr.ReadInt64("Description1");
            this.Description2_TagID = sr.ReadInt64("Description2");
            this.Description3_TagID = sr.ReadInt64("Description3");
            // The skill link is resolved in the same order as list elements: static ID, then known
            // hash, then a nested object.
            if (sr.Exists("SkillType.ObjectID"))
            {
                objIID = sr.ReadInt64("SkillType.ObjectID");
                if (objIID != 0 && ClassCreator.StaticObjects.ContainsKey(objIID))
                    this.SkillType = (clSkillType)ClassCreator.StaticObjects[objIID];
            }
            else if (sr.Exists("SkillType") || sr.Exists("SkillType.Hash"))
            {
                objHashCode = sr.ReadInt32("SkillType.Hash");
                if (objHashCode != 0 && sr.StringReader.Exists(objHashCode))
                {
                    this.SkillType = (clSkillType)sr.StringReader.Objects[objHashCode];
                }
                else
                {
                    this.SkillType = new clSkillType();
                    ReadItem item = sr.ReadObject("SkillType");
	    	        this.SkillType.Deserialize(item, isStatic);
		            if (objHashCode != 0) sr.StringReader.Objects[objHashCode] = this.SkillType;
                }
            }
            this.SkillValue = sr.ReadInt32("SkillValue");
                // Same resolution order for the craft link.
                if (sr.Exists("CraftType.ObjectID"))
                {
                    objIID = sr.ReadInt64("CraftType.ObjectID");
                    if (objIID != 0 && ClassCreator.StaticObjects.ContainsKey(objIID))
                        this.CraftType = (clCraftType)ClassCreator.StaticObjects[objIID];
                }
            else if (sr.Exists("CraftType") || sr.Exists("CraftType.Hash"))
            {
                objHashCode = sr.ReadInt32("CraftType.Hash");
                if (objHashCode != 0 && sr.StringReader.Exists(objHashCode))
                {
                    this.CraftType = (clCraftType)sr.StringReader.Objects[objHashCode];
                }
                else
                {
                    this.CraftType = new clCraftType();
                    ReadItem item = sr.ReadObject("CraftType");
	    	        this.CraftType.Deserialize(item, isStatic);
		            if (objHashCode != 0) sr.StringReader.Objects[objHashCode] = this.CraftType;
                }
            }
            haveList = sr.ReadObject("NeedKnowledge");
            if (haveList != null)
            {
                int loopNeedKnowledge = haveList.ReadInt32("Count");
                // Same slot-by-slot scheme as AbItems. Nested entries are read through this same
                // method with the same isStatic flag.
                NeedKnowledge = new List<clKnowledgeType>(new clKnowledgeType[loopNeedKnowledge]);
                for (int ArrayIdx = 0; ArrayIdx < loopNeedKnowledge; ArrayIdx++)
                {
                    if (haveList.Exists("NeedKnowledge[" + ArrayIdx + "].ObjectID"))
                    {
                        objIID = haveList.ReadInt64("NeedKnowledge[" + ArrayIdx + "].ObjectID");
                        if (objIID != 0 && ClassCreator.StaticObjects.ContainsKey(objIID))
                            this.NeedKnowledge[ArrayIdx] = (clKnowledgeType)ClassCreator.StaticObjects[objIID];
                    }
                    else if (haveList.Exists( "NeedKnowledge[" + ArrayIdx + "]") || haveList.Exists("NeedKnowledge[" + ArrayIdx + "].Hash"))
                    {
                        objHashCode = haveList.ReadInt32("NeedKnowledge[" + ArrayIdx + "].Hash");
                        if (objHashCode != 0 && haveList.StringReader.Exists(objHashCode))
                        {
                            this.NeedKnowledge[ArrayIdx] = (clKnowledgeType)haveList.StringReader.Objects[objHashCode];
                        }
                        else
                        {
                            this.NeedKnowledge[ArrayIdx] = new clKnowledgeType();

                            ReadItem item = haveList.ReadObject("NeedKnowledge[" + ArrayIdx + "]");
		                    this.NeedKnowledge[ArrayIdx].Deserialize(item, isStatic);
			                if (objHashCode != 0) haveList.StringReader.Objects[objHashCode] = this.NeedKnowledge[ArrayIdx];
                        }
                    }
                }
            }
            // The flags are read last, in the order Serialize wrote them.
            this.Known = sr.ReadBoolean("Known");
            this.NotResearchable = sr.ReadBoolean("NotResearchable");
        }
    }
    #endregion Serialize

    #endregion Save/Load
}
}
