/*
 * Defines a perk type: a trait definition holding display text keys, stat lists, face-part and
 * relation modifiers, antiperks and flags, and reveals a hidden perk through a chance roll in
 * Action. Most of the class persists the same fields in five ways: a positional binary stream, a
 * keyed binary stream that tolerates missing fields, an item-based text file with progress
 * counting, a tagged text form, and mod patches. In each form, list elements registered by static
 * id are written only as references, and other elements are written in full once and then only by
 * hash. Each reader must consume fields exactly as its own writer produced them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    /// <summary>
    /// ID, AbItems and HashID come from BaseObject and are handled here alongside the class's own
    /// fields. A field added to this class has to be handled separately in
    /// SerializeBin/DeserializeBin, the version-safe writer and ReadField table,
    /// Save/Load/CalcMaxSize, Serialize/Deserialize, LoadMod/InitMod, the copy constructor and
    /// Clear. Any path that leaves it out will drop or ignore that field without any error.
    /// </summary>
    public class clPerkType : BaseObject, ISerializeBin
    {

        /*      Event Handling      */
        public static Action<clPerkType> OnObjectCreated = null;

        /*      Reflection Dictionary    */
        private delegate void DReadclPerkTypeField(GBufferReader br, clPerkType obj);
        /// <summary>
        /// One table shared by all instances and filled once by the static constructor. It maps a
        /// field key string to a reader that consumes that field's bytes and stores the value on
        /// the target object. Each field is registered under two keys, so
        /// DeserializeFieldVersionSafe can match a stream by either one.
        /// </summary>
        private static Dictionary<string, DReadclPerkTypeField> ReadField = new Dictionary<string, DReadclPerkTypeField>();

        /*      Static CLSID    */
		public long clPerkType_ObjectID = 0;

        /*      Fields      */
        public DOnGetTagValue<clPerkType> OnGetTag_Name = null;
        /// <summary>
        /// Key passed to TagValues.GetValue by the Name property. The text itself is held in
        /// TagValues, so every persistence path stores only this number. Changing the number points
        /// the property at different text without touching any string.
        /// </summary>
        public long Name_TagID = 1892117818873936794;
        /// <summary>
        /// Optional per-instance hook. When set, it receives this perk and the looked-up text, and
        /// its return value replaces the text; when null, the raw lookup is returned. Hooks are
        /// never persisted or cloned.
        /// </summary>
        public DOnGetTagValue<clPerkType> OnGetTag_FemaleName = null;
        public long FemaleName_TagID = 7452435308655953562;
        public DOnGetTagValue<clPerkType> OnGetTag_Description = null;
        public long Description_TagID = 3495399286243221449;
        public DOnGetTagValue<clPerkType> OnGetTag_FemaleDescription = null;
        public long FemaleDescription_TagID = 6876016788765952310;
        /// <summary>
        /// Lists start non-null, but every reader that meets a count of -1 sets the list to null.
        /// LoadMod and InitMod iterate these lists without a null check, so code that walks them
        /// should allow for null after loading.
        /// </summary>
        public List<clStat> MinStats = new List<clStat>();
        public List<clStat> MaxStats = new List<clStat>();
        public bool Hidden = false;
        public int DefaultValue = 0;
        public int Possibility = 0;
        public int Positiveness = 0;
        /// <summary>
        /// Base percentage that Action reads from a found perk's type. Action adds a bonus to it in
        /// proportion to that perk's Progress. Clear sets it to 0 rather than back to this
        /// initializer, and Save omits it when it is 0.
        /// </summary>
        public float UncoverChance = 100f;
        public List<clFacePartProbability> FaceParts = new List<clFacePartProbability>();
        public List<clPerkRelationsMod> Relations = new List<clPerkRelationsMod>();
        /// <summary>
        /// Other perk types linked to this one. The copy constructor shares these references
        /// instead of cloning them. Every writer stores an antiperk with a nonzero
        /// clPerkType_ObjectID only as that id.
        /// </summary>
        public List<clPerkType> Antiperks = new List<clPerkType>();
        public bool Personality = false;
        /// <summary>
        /// Starts as true. Clear sets it to false, Save writes it only while it is true, and the
        /// tagged text form always writes it.
        /// </summary>
        public bool MageCanHave = true;

        /// <summary>
        /// Resolves the text for Name_TagID again on every read, so a change in TagValues shows at
        /// once. With OnGetTag_Name set, the hook's return value is used instead of the raw lookup.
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

        /// <summary>
        /// Same lookup as Name, but keyed by FemaleName_TagID and routed through
        /// OnGetTag_FemaleName when that hook is set.
        /// </summary>
        public string FemaleName
        {
            get
            {
                if (OnGetTag_FemaleName == null)
                    return TagValues.GetValue(FemaleName_TagID);
                else
                    return OnGetTag_FemaleName(this, TagValues.GetValue(FemaleName_TagID));
            }
        }

        /// <summary>
        /// Same lookup as Name, but keyed by Description_TagID and routed through
        /// OnGetTag_Description when that hook is set.
        /// </summary>
        public string Description
        {
            get
            {
                if (OnGetTag_Description == null)
                    return TagValues.GetValue(Description_TagID);
                else
                    return OnGetTag_Description(this, TagValues.GetValue(Description_TagID));
            }
        }

        /// <summary>
        /// Same lookup as Name, but keyed by FemaleDescription_TagID and routed through
        /// OnGetTag_FemaleDescription when that hook is set.
        /// </summary>
        public string FemaleDescription
        {
            get
            {
                if (OnGetTag_FemaleDescription == null)
                    return TagValues.GetValue(FemaleDescription_TagID);
                else
                    return OnGetTag_FemaleDescription(this, TagValues.GetValue(FemaleDescription_TagID));
            }
        }

        /// <summary>
        /// No serializer in this class writes or reads it, and neither CopyFrom nor the copy
        /// constructor copies it. It is therefore lost on any save and load or clone.
        /// </summary>
        public override string EditorObjectName { get; set; }

        /// <summary>
        /// A nonzero value marks this perk as a registered static object. A containing list then
        /// persists it only by this id, and the readers fetch the shared instance from
        /// ClassCreator.StaticObjects instead of building a copy.
        /// </summary>
        public override long Static_ObjectID
        {
            get { return clPerkType_ObjectID; }
        }

        public override string ToString()
        {
            // Falls back to a fixed placeholder when the tag lookup gives null. Messages that
            // concatenate the perk, such as the log entry in Action, therefore always show some
            // text.
            return Name != null ? Name : "*No perk name*";
        }

        /// <summary>
        /// Script hook that tries to reveal a hidden perk taken from data.History. It returns true
        /// on every path, including no history, no perk, a failed roll and a success, so the result
        /// cannot be used to detect a reveal.
        /// </summary>
        public override bool Action(clScriptData data)
        {
            // With null or empty history there is no perk to work on, so the call does nothing.
            if (data.History == null || data.History.Count == 0)
                return true;

            // The perk comes from the history list, not from this type. Its own PerkType drives
            // the chance below, and that may be a different perk type than this instance.
            clPerk perk = DM.FindInHistory<clPerk>(data.History);
            if (perk == null)
            {
                // A missing perk is logged rather than thrown, and the action still reports
                // success.
                Error.AddLog("There is no perk for " + this + " Object Action");
                return true;
            }

            // Only a perk that is not yet visible is rolled. A visible perk passes straight to the
            // return unchanged.
            if (perk.Visibility != eVisibility.Visible)
            {
                // The chance is the found perk type's base plus Progress × base ×
                // CONST.PERK_UNCOVER_CHANCE / 100. For example, with base 20, Progress 3 and the
                // constant at 10, the chance is 20 + 3 × (20 × 10 / 100) = 26. Each failed roll
                // raises Progress, so the next chance grows by the same step.
                float chance = perk.PerkType.UncoverChance + perk.Progress * (perk.PerkType.UncoverChance * CONST.PERK_UNCOVER_CHANCE / 100f);
                // The value returned by DM.RandomFloatOut(100, chance) succeeds when it is at or
                // below chance. No cap is applied here, so a chance at or above the roll range can
                // succeed every time. On failure, the perk's Progress is incremented instead.
                if (DM.RandomFloatOut(100, chance) <= chance)
                {
                    perk.Uncover();
                    // The perk is uncovered even without a main character. Only the reveal log
                    // entry, which carries this perk's type, depends on data.CharacterMain being
                    // set.
                    if (data.CharacterMain != null)
                        data.CharacterMain.AddLogBlock(new object[] { GameData.LogBlockTypes_Obj.CharTraitReveal, GameData.LogTexts_Obj.CharTraitReveal, perk.PerkType, 1 });
                }
                else
                    perk.Progress++;
            }
            return true;
        }

        /// <summary>
        /// Fills ReadField once, before the type is first used. Each reader must consume exactly
        /// the bytes SerializeBinVersionSafe wrote for its field, because
        /// DeserializeFieldVersionSafe does not move the stream to the stored end position after a
        /// reader succeeds.
        /// </summary>
        static clPerkType()
        {
            DReadclPerkTypeField reader;

            // ID is inherited, but its reader is registered here so that a keyed stream for this
            // class can restore it.
            reader = (br, obj) => { obj.ID = br.ReadInt64(); };
            // Both keys point to the same delegate. They match the two key strings
            // SerializeBinVersionSafe writes in front of the field, so a stream can be matched by
            // either one.
            ReadField[Utils.GetHash(3567536618255688389, 8)] = reader;
            ReadField[Utils.GetHash("ID", "long")] = reader;

            // Reads a list in this layout. First an int count, where -1 means a null list. Then
            // one int marker per element: -1 for null, -2 followed by a long static id, a hash
            // already seen in this stream, or a new hash followed by a class name and the
            // element's keyed data.
            reader = (br, obj) =>
            {
                int hash;
                // A count of 0 gives an empty list, not null, so the writer's null and empty lists
                // stay distinct after reading.
                int lenlist = br.ReadInt32();
                if (lenlist == -1)
                    obj.AbItems = null;
                else
                {
                    obj.AbItems = new List<clAbilityItem>();
                    for (int __i = 0; __i < lenlist; __i++)
                    {
                        hash = br.ReadInt32();

                        // Markers are tested in order: -1, then -2, then known hashes. Any other
                        // int is treated as the hash of a new element whose class name follows.
                        if (hash == -1)
                            obj.AbItems.Add(null);
                        else if (hash == -2)
                        {
                            long __staticID = br.ReadInt64();
                            // Static references are resolved through ClassCreator.StaticObjects.
                            // An id of 0, or one not registered there, gives a null slot. The long
                            // has already been read, so the stream stays in step either way.
                            if (__staticID != 0 && ClassCreator.StaticObjects.ContainsKey(__staticID))
                                obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[__staticID]);
                            else
                                obj.AbItems.Add(null);
                        }
                        else if (br.ContainReadObject(hash))
                        {
                            obj.AbItems.Add((clAbilityItem)br.GetReadObject(hash));
                        }
                        else
                        {
                            // ClassCreator.Create builds the element from its written class name.
                            // The as-cast gives null when the result is not a clAbilityItem, and
                            // null is then added to the list.
                            clAbilityItem tmpObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (tmpObj != null)
                            {
                                // The element is registered under its hash before its own body is
                                // read. A reference back to it from inside its data then resolves
                                // to this instance instead of starting another read.
                                br.AddToReadObject(hash, tmpObj);
                                tmpObj.DeserializeBinVersionSafe(br);
                            }
                            obj.AbItems.Add(tmpObj);
                        }
                    }
                }
            };
            // The AbItems reader registered under its numeric key and its name/type key.
            ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = reader;
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = reader;

            reader = (br, obj) => { obj.Name_TagID = br.ReadInt64(); };
            ReadField[Utils.GetHash(1892117818873936794, 8)] = reader;
            ReadField[Utils.GetHash("Name", "long")] = reader;

            reader = (br, obj) => { obj.FemaleName_TagID = br.ReadInt64(); };
            ReadField[Utils.GetHash(7452435308655953562, 8)] = reader;
            ReadField[Utils.GetHash("FemaleName", "long")] = reader;

            reader = (br, obj) => { obj.Description_TagID = br.ReadInt64(); };
            ReadField[Utils.GetHash(3495399286243221449, 8)] = reader;
            ReadField[Utils.GetHash("Description", "long")] = reader;

            reader = (br, obj) => { obj.FemaleDescription_TagID = br.ReadInt64(); };
            ReadField[Utils.GetHash(6876016788765952310, 8)] = reader;
            ReadField[Utils.GetHash("FemaleDescription", "long")] = reader;

            // Same element protocol as the AbItems reader, but the elements are clStat and go into
            // MinStats.
            reader = (br, obj) =>
            {
                int hash;
                int lenlist = br.ReadInt32();
                if (lenlist == -1)
                    obj.MinStats = null;
                else
                {
                    // A new list is created on each read, so the old MinStats instance is
                    // replaced, not appended to.
                    obj.MinStats = new List<clStat>();
                    for (int __i = 0; __i < lenlist; __i++)
                    {
                        hash = br.ReadInt32();

                        if (hash == -1)
                            obj.MinStats.Add(null);
                        else if (hash == -2)
                        {
                            long __staticID = br.ReadInt64();
                            if (__staticID != 0 && ClassCreator.StaticObjects.ContainsKey(__staticID))
                                obj.MinStats.Add((clStat)ClassCreator.StaticObjects[__staticID]);
                            else
                                obj.MinStats.Add(null);
                        }
                        else if (br.ContainReadObject(hash))
                        {
                            obj.MinStats.Add((clStat)br.GetReadObject(hash));
                        }
                        else
                        {
                            clStat tmpObj = ClassCreator.Create(br.ReadString()) as clStat;
                            if (tmpObj != null)
                            {
                                br.AddToReadObject(hash, tmpObj);
                                tmpObj.DeserializeBinVersionSafe(br);
                            }
                            obj.MinStats.Add(tmpObj);
                        }
                    }
                }
            };
            // MinStats and MaxStats share the second argument of the numeric key and differ only
            // in the first. Their name keys differ by field name.
            ReadField[Utils.GetHash(3387312913092530029, 8503402085071805518)] = reader;
            ReadField[Utils.GetHash("MinStats", "List<clStat>")] = reader;

            // Same element protocol as the MinStats reader, but it fills MaxStats.
            reader = (br, obj) =>
            {
                int hash;
                int lenlist = br.ReadInt32();
                if (lenlist == -1)
                    obj.MaxStats = null;
                else
                {
                    obj.MaxStats = new List<clStat>();
                    for (int __i = 0; __i < lenlist; __i++)
                    {
                        hash = br.ReadInt32();

                        if (hash == -1)
                            obj.MaxStats.Add(null);
                        else if (hash == -2)
                        {
                            long __staticID = br.ReadInt64();
                            if (__staticID != 0 && ClassCreator.StaticObjects.ContainsKey(__staticID))
                                obj.MaxStats.Add((clStat)ClassCreator.StaticObjects[__staticID]);
                            else
                                obj.MaxStats.Add(null);
                        }
                        else if (br.ContainReadObject(hash))
                        {
                            obj.MaxStats.Add((clStat)br.GetReadObject(hash));
                        }
                        else
                        {
                            clStat tmpObj = ClassCreator.Create(br.ReadString()) as clStat;
                            if (tmpObj != null)
                            {
                                br.AddToReadObject(hash, tmpObj);
                                tmpObj.DeserializeBinVersionSafe(br);
                            }
                            obj.MaxStats.Add(tmpObj);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(2018218626690016530, 8503402085071805518)] = reader;
            ReadField[Utils.GetHash("MaxStats", "List<clStat>")] = reader;

            // A scalar reader consumes one value of the written type. The reader and the writer
            // must use the same width for a field, or every following field is read from the wrong
            // position.
            reader = (br, obj) => { obj.Hidden = br.ReadBool(); };
            ReadField[Utils.GetHash(2810853151110288029, 3)] = reader;
            ReadField[Utils.GetHash("Hidden", "bool")] = reader;

            // An int field, read with ReadInt32 to match the int written by
            // SerializeBinVersionSafe.
            reader = (br, obj) => { obj.DefaultValue = br.ReadInt32(); };
            ReadField[Utils.GetHash(4053920043135275514, 1)] = reader;
            ReadField[Utils.GetHash("DefaultValue", "int")] = reader;

            reader = (br, obj) => { obj.Possibility = br.ReadInt32(); };
            ReadField[Utils.GetHash(2090512246921707239, 1)] = reader;
            ReadField[Utils.GetHash("Possibility", "int")] = reader;

            reader = (br, obj) => { obj.Positiveness = br.ReadInt32(); };
            ReadField[Utils.GetHash(4985846869281277712, 1)] = reader;
            ReadField[Utils.GetHash("Positiveness", "int")] = reader;

            // A float field, read with ReadFloat to match the float written for UncoverChance.
            reader = (br, obj) => { obj.UncoverChance = br.ReadFloat(); };
            ReadField[Utils.GetHash(3454759959983248745, 10)] = reader;
            ReadField[Utils.GetHash("UncoverChance", "float")] = reader;

            // Same element protocol as the AbItems reader, with clFacePartProbability elements.
            reader = (br, obj) =>
            {
                int hash;
                int lenlist = br.ReadInt32();
                if (lenlist == -1)
                    obj.FaceParts = null;
                else
                {
                    obj.FaceParts = new List<clFacePartProbability>();
                    for (int __i = 0; __i < lenlist; __i++)
                    {
                        hash = br.ReadInt32();

                        if (hash == -1)
                            obj.FaceParts.Add(null);
                        else if (hash == -2)
                        {
                            long __staticID = br.ReadInt64();
                            if (__staticID != 0 && ClassCreator.StaticObjects.ContainsKey(__staticID))
                                obj.FaceParts.Add((clFacePartProbability)ClassCreator.StaticObjects[__staticID]);
                            else
                                obj.FaceParts.Add(null);
                        }
                        else if (br.ContainReadObject(hash))
                        {
                            obj.FaceParts.Add((clFacePartProbability)br.GetReadObject(hash));
                        }
                        else
                        {
                            clFacePartProbability tmpObj = ClassCreator.Create(br.ReadString()) as clFacePartProbability;
                            if (tmpObj != null)
                            {
                                br.AddToReadObject(hash, tmpObj);
                                tmpObj.DeserializeBinVersionSafe(br);
                            }
                            obj.FaceParts.Add(tmpObj);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(5585353767224552418, 4522504253600046094)] = reader;
            ReadField[Utils.GetHash("FaceParts", "List<clFacePartProbability>")] = reader;

            // Same element protocol as the AbItems reader, with clPerkRelationsMod elements.
            reader = (br, obj) =>
            {
                int hash;
                int lenlist = br.ReadInt32();
                if (lenlist == -1)
                    obj.Relations = null;
                else
                {
                    obj.Relations = new List<clPerkRelationsMod>();
                    for (int __i = 0; __i < lenlist; __i++)
                    {
                        hash = br.ReadInt32();

                        if (hash == -1)
                            obj.Relations.Add(null);
                        else if (hash == -2)
                        {
                            long __staticID = br.ReadInt64();
                            if (__staticID != 0 && ClassCreator.StaticObjects.ContainsKey(__staticID))
                                obj.Relations.Add((clPerkRelationsMod)ClassCreator.StaticObjects[__staticID]);
                            else
                                obj.Relations.Add(null);
                        }
                        else if (br.ContainReadObject(hash))
                        {
                            obj.Relations.Add((clPerkRelationsMod)br.GetReadObject(hash));
                        }
                        else
                        {
                            clPerkRelationsMod tmpObj = ClassCreator.Create(br.ReadString()) as clPerkRelationsMod;
                            if (tmpObj != null)
                            {
                                br.AddToReadObject(hash, tmpObj);
                                tmpObj.DeserializeBinVersionSafe(br);
                            }
                            obj.Relations.Add(tmpObj);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(-1051696870876645432, -2204617974105376694)] = reader;
            ReadField[Utils.GetHash("Relations", "List<clPerkRelationsMod>")] = reader;

            // Antiperks hold clPerkType, so reading a new element recurses through this same
            // ReadField table by calling DeserializeBinVersionSafe on the newly created perk.
            reader = (br, obj) =>
            {
                int hash;
                int lenlist = br.ReadInt32();
                if (lenlist == -1)
                    obj.Antiperks = null;
                else
                {
                    obj.Antiperks = new List<clPerkType>();
                    for (int __i = 0; __i < lenlist; __i++)
                    {
                        hash = br.ReadInt32();

                        if (hash == -1)
                            obj.Antiperks.Add(null);
                        else if (hash == -2)
                        {
                            long __staticID = br.ReadInt64();
                            if (__staticID != 0 && ClassCreator.StaticObjects.ContainsKey(__staticID))
                                obj.Antiperks.Add((clPerkType)ClassCreator.StaticObjects[__staticID]);
                            else
                                obj.Antiperks.Add(null);
                        }
                        else if (br.ContainReadObject(hash))
                        {
                            obj.Antiperks.Add((clPerkType)br.GetReadObject(hash));
                        }
                        else
                        {
                            // A new antiperk goes through ClassCreator.Create and therefore
                            // through whichever constructor that uses. Its data is read before it
                            // is added to the list.
                            clPerkType tmpObj = ClassCreator.Create(br.ReadString()) as clPerkType;
                            if (tmpObj != null)
                            {
                                br.AddToReadObject(hash, tmpObj);
                                // The return value of the nested read is ignored. A failed
                                // antiperk is still added, holding whatever it managed to read.
                                tmpObj.DeserializeBinVersionSafe(br);
                            }
                            obj.Antiperks.Add(tmpObj);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(7597722442748961478, 4504205602346438174)] = reader;
            ReadField[Utils.GetHash("Antiperks", "List<clPerkType>")] = reader;

            // The last two readers are the bools Personality and MageCanHave. They are written
            // after Antiperks, but in the keyed format order does not matter.
            reader = (br, obj) => { obj.Personality = br.ReadBool(); };
            ReadField[Utils.GetHash(8064487115767554196, 3)] = reader;
            ReadField[Utils.GetHash("Personality", "bool")] = reader;

            reader = (br, obj) => { obj.MageCanHave = br.ReadBool(); };
            ReadField[Utils.GetHash(9103357940974584800, 3)] = reader;
            ReadField[Utils.GetHash("MageCanHave", "bool")] = reader;
        }

        /// <summary>
        /// Raises OnObjectCreated for every instance built through this constructor, including
        /// those made by DeserializeObject, DeserializeObjectVersionSafe, Load, LoadMod and
        /// Deserialize. The copy constructor does not chain here, so clones do not raise it.
        /// </summary>
        public clPerkType()
        {
			// The hook runs before any field is read, so a handler sees only the initializer
			// values and base defaults.
			if (OnObjectCreated != null)
				OnObjectCreated(this);
        }
        
        /*           Reflection          */
        #region Reflection

        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // goInDeep is not forwarded; the base always receives false.
            base.GetFieldList(list, false);
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            // Passes goInDeep through unchanged and adds nothing of this class's own.
            base.GetAbilityFieldList(list, goInDeep);

        }


        #endregion

        /*           Destructor          */
        ~clPerkType()
        {

        }


        /*           Cloner          */
        #region clone

        public void CopyFrom(clPerkType obj)
        {
            // A null source leaves this object untouched.
            if (obj == null) return;

            // ID is copied as is, so both objects then carry the same ID. The copy constructor
            // gives a fresh ID instead.
            this.ID = obj.ID;
            // Lists are assigned by reference. Afterwards both objects hold the same list
            // instances, so adding to or clearing one, including through Clear, changes both. The
            // four tag ids and clPerkType_ObjectID are not copied by this method.
            this.AbItems = obj.AbItems;
            this.MinStats = obj.MinStats;
            this.MaxStats = obj.MaxStats;
            this.Hidden = obj.Hidden;
            this.DefaultValue = obj.DefaultValue;
            this.Possibility = obj.Possibility;
            this.Positiveness = obj.Positiveness;
            this.UncoverChance = obj.UncoverChance;
            this.FaceParts = obj.FaceParts;
            this.Relations = obj.Relations;
            this.Antiperks = obj.Antiperks;
            this.Personality = obj.Personality;
            this.MageCanHave = obj.MageCanHave;
        }

        /// <summary>
        /// Builds an independent copy with a new ID from Uin.NewUIN. List elements found in
        /// ClassCreator.StaticObjects by their static id are shared, other elements are cloned
        /// through their own copy constructors, and null slots stay null at the same index.
        /// clPerkType_ObjectID, the hooks and EditorObjectName keep their defaults.
        /// </summary>
        public clPerkType(clPerkType obj)
        {
            // A null source gives an object with initializer values and no new ID.
            if (obj == null) return;

            // The new ID is assigned before any list is built, so nothing is left holding the
            // source's ID.
            this.ID = Uin.NewUIN;

            if (obj.AbItems != null)
            {
                this.AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // Static elements are shared by reference, so the clone keeps pointing at
                        // the one registered instance.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            this.AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            // Non-static items are cloned, so editing the clone's item leaves the
                            // source's item unchanged.
                            this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else
                        this.AbItems.Add(null);
                }
            }
            else
                this.AbItems = null;

			// Tag ids are plain numbers, so the clone resolves to the same text as the source.
			this.Name_TagID = obj.Name_TagID;
			this.FemaleName_TagID = obj.FemaleName_TagID;
			this.Description_TagID = obj.Description_TagID;
			this.FemaleDescription_TagID = obj.FemaleDescription_TagID;
            // A null source list gives a null list here, not an empty one, matching the source
            // exactly.
            if (obj.MinStats != null)
            {
                this.MinStats = new List<clStat>();
                for (int i = 0; i < obj.MinStats.Count; i++)
                {
                    if (obj.MinStats[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.MinStats[i].Static_ObjectID))
                        {
                            this.MinStats.Add(obj.MinStats[i]);
                        }
                        else
                        {
                            this.MinStats.Add(new clStat(obj.MinStats[i]));
                        }
                    }
                    else
                        this.MinStats.Add(null);
                }
            }
            else
                this.MinStats = null;

            // Same rule as MinStats: static stats are shared and other stats are cloned.
            if (obj.MaxStats != null)
            {
                this.MaxStats = new List<clStat>();
                for (int i = 0; i < obj.MaxStats.Count; i++)
                {
                    if (obj.MaxStats[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.MaxStats[i].Static_ObjectID))
                        {
                            this.MaxStats.Add(obj.MaxStats[i]);
                        }
                        else
                        {
                            this.MaxStats.Add(new clStat(obj.MaxStats[i]));
                        }
                    }
                    else
                        this.MaxStats.Add(null);
                }
            }
            else
                this.MaxStats = null;
            this.Hidden = obj.Hidden;
            this.DefaultValue = obj.DefaultValue;
            this.Possibility = obj.Possibility;
            this.Positiveness = obj.Positiveness;
            this.UncoverChance = obj.UncoverChance;
            // Face-part entries follow the same rule as the stat lists.
            if (obj.FaceParts != null)
            {
                this.FaceParts = new List<clFacePartProbability>();
                for (int i = 0; i < obj.FaceParts.Count; i++)
                {
                    if (obj.FaceParts[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.FaceParts[i].Static_ObjectID))
                        {
                            this.FaceParts.Add(obj.FaceParts[i]);
                        }
                        else
                        {
                            this.FaceParts.Add(new clFacePartProbability(obj.FaceParts[i]));
                        }
                    }
                    else
                        this.FaceParts.Add(null);
                }
            }
            else
                this.FaceParts = null;
            // Relation modifiers follow the same rule as the stat lists.
            if (obj.Relations != null)
            {
                this.Relations = new List<clPerkRelationsMod>();
                for (int i = 0; i < obj.Relations.Count; i++)
                {
                    if (obj.Relations[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Relations[i].Static_ObjectID))
                        {
                            this.Relations.Add(obj.Relations[i]);
                        }
                        else
                        {
                            this.Relations.Add(new clPerkRelationsMod(obj.Relations[i]));
                        }
                    }
                    else
                        this.Relations.Add(null);
                }
            }
            else
                this.Relations = null;
            // Both branches below add the same reference, so every non-null antiperk is shared
            // rather than cloned. As a result, copying never recurses through antiperks that refer
            // to each other.
            if (obj.Antiperks != null)
            {
                this.Antiperks = new List<clPerkType>();
                for (int i = 0; i < obj.Antiperks.Count; i++)
                {
                    if (obj.Antiperks[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Antiperks[i].Static_ObjectID))
                        {
                            this.Antiperks.Add(obj.Antiperks[i]);
                        }
                        else
                        {
                            this.Antiperks.Add(obj.Antiperks[i]);
                        }
                    }
                    else
                        this.Antiperks.Add(null);
                }
            }
            else
                this.Antiperks = null;
            // The last two flags are copied after all the lists, which keeps the same field order
            // as the serializers.
            this.Personality = obj.Personality;
            this.MageCanHave = obj.MageCanHave;
        }

        /// <summary>
        /// Lists are emptied in place rather than replaced. Any object sharing these list
        /// instances, such as one filled by CopyFrom, sees them emptied too. Null lists stay null.
        /// </summary>
        public override void Clear()
        {
            if (MinStats != null)
            {
                this.MinStats.Clear();
            }
            if (MaxStats != null)
            {
                this.MaxStats.Clear();
            }
            this.Hidden = false;
            this.DefaultValue = 0;
            this.Possibility = 0;
            this.Positiveness = 0;
            // UncoverChance and MageCanHave are set to 0 and false, not to their initializers 100
            // and true.
            this.UncoverChance = 0f;
            if (FaceParts != null)
            {
                this.FaceParts.Clear();
            }
            if (Relations != null)
            {
                this.Relations.Clear();
            }
            if (Antiperks != null)
            {
                this.Antiperks.Clear();
            }
            this.Personality = false;
            this.MageCanHave = false;
            // base.Clear runs after this class's own fields have been reset.
            base.Clear();
        }

        /// <summary>
        /// Same as calling the copy constructor: a new ID, shared static elements and copies of the
        /// rest.
        /// </summary>
        public clPerkType Clone()
        {
            return new clPerkType(this);
        }

         #endregion

        #region Serialization

        public override void SerializeToBinFile(string fileName)
        {
            // Overwrites the file with the raw positional stream from SerializeBin. The file can
            // only be read back by the positional readers.
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public override void SerializeToBinFileZip(string fileName)
        {
            // Compressed with Utils.CompressData, so only DeserializeFromBinFileZip or
            // DeserializeBinZip, which decompress first, can read it back.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// A new writer is used per call, so its saved-object set starts empty. The first inline
        /// occurrence of each element in this stream is written in full.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Identical to SerializeBin() except that the finished bytes are compressed before being
        /// returned.
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Writes the positional format: the class name, then every field in a fixed order with no
        /// keys or lengths. DeserializeBin reads by position alone, so both methods must list the
        /// fields in the same order and with the same types. A field inserted in one but not the
        /// other shifts every read after it.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The class name comes first so a containing object's reader can pass it to
            // ClassCreator.Create. The top-level readers discard it with ReadString.
            bw.Write("clPerkType");
            bw.Write(this.ID);
            // A count of -1 stands for a null list. An empty list writes 0 and no elements, so the
            // reader can tell the two apart.
            if (AbItems == null)
                bw.Write((int)-1);
            else
            {
                bw.Write((int)AbItems.Count);
                for (int __i = 0; __i < AbItems.Count; __i++)
                {
                    // Each element is written as a marker: -1 for null, -2 followed by the static
                    // id, or otherwise the element's HashID.
                    if (AbItems[__i] == null)
                        bw.Write((int)-1);
                    else if ((AbItems[__i].Static_ObjectID) != 0)
                    {
                        // Static elements are never written in full. The reader must find the same
                        // id in ClassCreator.StaticObjects, or it stores null.
                        bw.Write((int)-2);
                        bw.Write(AbItems[__i].Static_ObjectID);
                    }
                    else
                    {
                        // The hash is always written, but the body only the first time this writer
                        // meets that hash. Because the hash is registered before the body is
                        // written, a reference back to the same element from inside it writes only
                        // the hash.
                        int hash = AbItems[__i].HashID;
                        bw.Write((int)hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            AbItems[__i].SerializeBin(bw);
                        }
                    }
                }
            }
			// The four tag ids sit between AbItems and MinStats, and DeserializeBin reads them at
			// the same point.
			bw.Write(this.Name_TagID);
			bw.Write(this.FemaleName_TagID);
			bw.Write(this.Description_TagID);
			bw.Write(this.FemaleDescription_TagID);
            // MinStats uses the same element protocol as AbItems.
            if (MinStats == null)
                bw.Write((int)-1);
            else
            {
                bw.Write((int)MinStats.Count);
                for (int __i = 0; __i < MinStats.Count; __i++)
                {
                    if (MinStats[__i] == null)
                        bw.Write((int)-1);
                    else if ((MinStats[__i].Static_ObjectID) != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(MinStats[__i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = MinStats[__i].HashID;
                        bw.Write((int)hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            MinStats[__i].SerializeBin(bw);
                        }
                    }
                }
            }
            if (MaxStats == null)
                bw.Write((int)-1);
            else
            {
                bw.Write((int)MaxStats.Count);
                for (int __i = 0; __i < MaxStats.Count; __i++)
                {
                    if (MaxStats[__i] == null)
                        bw.Write((int)-1);
                    else if ((MaxStats[__i].Static_ObjectID) != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(MaxStats[__i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = MaxStats[__i].HashID;
                        bw.Write((int)hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            MaxStats[__i].SerializeBin(bw);
                        }
                    }
                }
            }
            // The scalars follow MaxStats in this order: Hidden, DefaultValue, Possibility,
            // Positiveness, UncoverChance.
            bw.Write(this.Hidden);
            bw.Write(this.DefaultValue);
            bw.Write(this.Possibility);
            bw.Write(this.Positiveness);
            bw.Write(this.UncoverChance);
            if (FaceParts == null)
                bw.Write((int)-1);
            else
            {
                bw.Write((int)FaceParts.Count);
                for (int __i = 0; __i < FaceParts.Count; __i++)
                {
                    if (FaceParts[__i] == null)
                        bw.Write((int)-1);
                    else if ((FaceParts[__i].Static_ObjectID) != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(FaceParts[__i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = FaceParts[__i].HashID;
                        bw.Write((int)hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            FaceParts[__i].SerializeBin(bw);
                        }
                    }
                }
            }
            if (Relations == null)
                bw.Write((int)-1);
            else
            {
                bw.Write((int)Relations.Count);
                for (int __i = 0; __i < Relations.Count; __i++)
                {
                    if (Relations[__i] == null)
                        bw.Write((int)-1);
                    else if ((Relations[__i].Static_ObjectID) != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(Relations[__i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Relations[__i].HashID;
                        bw.Write((int)hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Relations[__i].SerializeBin(bw);
                        }
                    }
                }
            }
            // Antiperks are written the same way. An inline antiperk recurses into another
            // clPerkType's SerializeBin, which writes its own class name first.
            if (Antiperks == null)
                bw.Write((int)-1);
            else
            {
                bw.Write((int)Antiperks.Count);
                for (int __i = 0; __i < Antiperks.Count; __i++)
                {
                    if (Antiperks[__i] == null)
                        bw.Write((int)-1);
                    else if ((Antiperks[__i].Static_ObjectID) != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(Antiperks[__i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Antiperks[__i].HashID;
                        bw.Write((int)hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Antiperks[__i].SerializeBin(bw);
                        }
                    }
                }
            }
            // These two bools end this object's data. A containing object's next field follows
            // them directly, with no terminator.
            bw.Write(this.Personality);
            bw.Write(this.MageCanHave);
        }

        #region Version Safe

        /// <summary>
        /// File wrapper around the keyed format. DeserializeFromBinFileVersionSafe reads it back.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        /// <summary>
        /// A new writer per call, so hash tracking for shared elements starts empty, as it does in
        /// SerializeBin().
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
        /// Writes the keyed format: the class name, a field count, then for each field two key
        /// strings, an int holding the absolute position just past the field's data, and the data
        /// itself. A reader can therefore skip a field it does not know, and fields can be matched
        /// by key instead of by position.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // The class name is written first, as in SerializeBin.
            // DeserializeBinVersionSafe(byte[]) skips it, and a containing list's reader passes it
            // to ClassCreator.Create.
            bw.Write("clPerkType");
            // Must equal the number of fields written below, 18 here. The reader loops exactly
            // this many times, so adding a field means raising this count as well.
            bw.Write((int)18);
            // Two keys per field: the first built from numeric arguments and the second from the
            // field's name and type strings. The static constructor registers the same two values
            // in ReadField.
            bw.Write(Utils.GetHash(3567536618255688389, 8));
            bw.Write(Utils.GetHash("ID", "long"));

            // Placeholder for the end position. Its value is overwritten once the field's data has
            // been written and its end is known.
            var tmpPos = bw.Position;
            bw.Write((int)tmpPos);

            // The field's data goes straight after the placeholder, in the same encoding that its
            // ReadField reader expects.
            bw.Write(this.ID);

            // Back-patching: move back to the placeholder, store the current end, then move
            // forward again. For example, if the placeholder starts at 100, an int takes 4 bytes
            // and the long ID takes 8, the slot ends up holding 112.
            var endPos = bw.Position;

            bw.Position = tmpPos;
            bw.Write((int)endPos);

            // Moving back to the end is required, or the next field's keys would overwrite this
            // field's data.
            bw.Position = endPos;

            // The same pattern repeats for each field: two keys, a placeholder, the data, then the
            // patch.
            bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
            bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));

            tmpPos = bw.Position;
            bw.Write((int)tmpPos);

            if (AbItems == null)
                bw.Write((int)-1);
            else
            {
                bw.Write((int)AbItems.Count);
                for (int __i = 0; __i < AbItems.Count; __i++)
                {
                    if (AbItems[__i] == null)
                        bw.Write((int)-1);
                    else if ((AbItems[__i].Static_ObjectID) != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(AbItems[__i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = AbItems[__i].HashID;
                        bw.Write((int)hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            // Nested elements are written in the keyed form too, which matches the
                            // ReadField list readers that call DeserializeBinVersionSafe on new
                            // elements.
                            AbItems[__i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            endPos = bw.Position;

            bw.Position = tmpPos;
            bw.Write((int)endPos);

            bw.Position = endPos;

            bw.Write(Utils.GetHash(1892117818873936794, 8));
            bw.Write(Utils.GetHash("Name", "long"));

            tmpPos = bw.Position;
            bw.Write((int)tmpPos);

            bw.Write(this.Name_TagID);

            endPos = bw.Position;

            bw.Position = tmpPos;
            bw.Write((int)endPos);

            bw.Position = endPos;

            bw.Write(Utils.GetHash(7452435308655953562, 8));
            bw.Write(Utils.GetHash("FemaleName", "long"));

            tmpPos = bw.Position;
            bw.Write((int)tmpPos);

            bw.Write(this.FemaleName_TagID);

            endPos = bw.Position;

            bw.Position = tmpPos;
            bw.Write((int)endPos);

            bw.Position = endPos;

            bw.Write(Utils.GetHash(3495399286243221449, 8));
            bw.Write(Utils.GetHash("Description", "long"));

            tmpPos = bw.Position;
            bw.Write((int)tmpPos);

            bw.Write(this.Description_TagID);

            endPos = bw.Position;

            bw.Position = tmpPos;
            bw.Write((int)endPos);

            bw.Position = endPos;

            bw.Write(Utils.GetHash(6876016788765952310, 8));
            bw.Write(Utils.GetHash("FemaleDescription", "long"));

            tmpPos = bw.Position;
            bw.Write((int)tmpPos);

            bw.Write(this.FemaleDescription_TagID);

            endPos = bw.Position;

            bw.Position = tmpPos;
            bw.Write((int)endPos);

            bw.Position = endPos;

            bw.Write(Utils.GetHash(3387312913092530029, 8503402085071805518));
            bw.Write(Utils.GetHash("MinStats", "List<clStat>"));

            tmpPos = bw.Position;
            bw.Write((int)tmpPos);

            if (MinStats == null)
                bw.Write((int)-1);
            else
            {
                bw.Write((int)MinStats.Count);
                for (int __i = 0; __i < MinStats.Count; __i++)
                {
                    if (MinStats[__i] == null)
                        bw.Write((int)-1);
                    else if ((MinStats[__i].Static_ObjectID) != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(MinStats[__i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = MinStats[__i].HashID;
                        bw.Write((int)hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            MinStats[__i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            endPos = bw.Position;

            bw.Position = tmpPos;
            bw.Write((int)endPos);

            bw.Position = endPos;

            bw.Write(Utils.GetHash(2018218626690016530, 8503402085071805518));
            bw.Write(Utils.GetHash("MaxStats", "List<clStat>"));

            tmpPos = bw.Position;
            bw.Write((int)tmpPos);

            if (MaxStats == null)
                bw.Write((int)-1);
            else
            {
                bw.Write((int)MaxStats.Count);
                for (int __i = 0; __i < MaxStats.Count; __i++)
                {
                    if (MaxStats[__i] == null)
                        bw.Write((int)-1);
                    else if ((MaxStats[__i].Static_ObjectID) != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(MaxStats[__i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = MaxStats[__i].HashID;
                        bw.Write((int)hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            MaxStats[__i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            endPos = bw.Position;

            bw.Position = tmpPos;
            bw.Write((int)endPos);

            bw.Position = endPos;

            // Bools, ints and floats each take one value between their placeholder and the patched
            // end.
            bw.Write(Utils.GetHash(2810853151110288029, 3));
            bw.Write(Utils.GetHash("Hidden", "bool"));

            tmpPos = bw.Position;
            bw.Write((int)tmpPos);

            bw.Write(this.Hidden);

            endPos = bw.Position;

            bw.Position = tmpPos;
            bw.Write((int)endPos);

            bw.Position = endPos;

            bw.Write(Utils.GetHash(4053920043135275514, 1));
            bw.Write(Utils.GetHash("DefaultValue", "int"));

            tmpPos = bw.Position;
            bw.Write((int)tmpPos);

            bw.Write(this.DefaultValue);

            endPos = bw.Position;

            bw.Position = tmpPos;
            bw.Write((int)endPos);

            bw.Position = endPos;

            bw.Write(Utils.GetHash(2090512246921707239, 1));
            bw.Write(Utils.GetHash("Possibility", "int"));

            tmpPos = bw.Position;
            bw.Write((int)tmpPos);

            bw.Write(this.Possibility);

            endPos = bw.Position;

            bw.Position = tmpPos;
            bw.Write((int)endPos);

            bw.Position = endPos;

            bw.Write(Utils.GetHash(4985846869281277712, 1));
            bw.Write(Utils.GetHash("Positiveness", "int"));

            tmpPos = bw.Position;
            bw.Write((int)tmpPos);

            bw.Write(this.Positiveness);

            endPos = bw.Position;

            bw.Position = tmpPos;
            bw.Write((int)endPos);

            bw.Position = endPos;

            bw.Write(Utils.GetHash(3454759959983248745, 10));
            bw.Write(Utils.GetHash("UncoverChance", "float"));

            tmpPos = bw.Position;
            bw.Write((int)tmpPos);

            bw.Write(this.UncoverChance);

            endPos = bw.Position;

            bw.Position = tmpPos;
            bw.Write((int)endPos);

            bw.Position = endPos;

            bw.Write(Utils.GetHash(5585353767224552418, 4522504253600046094));
            bw.Write(Utils.GetHash("FaceParts", "List<clFacePartProbability>"));

            tmpPos = bw.Position;
            bw.Write((int)tmpPos);

            if (FaceParts == null)
                bw.Write((int)-1);
            else
            {
                bw.Write((int)FaceParts.Count);
                for (int __i = 0; __i < FaceParts.Count; __i++)
                {
                    if (FaceParts[__i] == null)
                        bw.Write((int)-1);
                    else if ((FaceParts[__i].Static_ObjectID) != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(FaceParts[__i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = FaceParts[__i].HashID;
                        bw.Write((int)hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            FaceParts[__i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            endPos = bw.Position;

            bw.Position = tmpPos;
            bw.Write((int)endPos);

            bw.Position = endPos;

            bw.Write(Utils.GetHash(-1051696870876645432, -2204617974105376694));
            bw.Write(Utils.GetHash("Relations", "List<clPerkRelationsMod>"));

            tmpPos = bw.Position;
            bw.Write((int)tmpPos);

            if (Relations == null)
                bw.Write((int)-1);
            else
            {
                bw.Write((int)Relations.Count);
                for (int __i = 0; __i < Relations.Count; __i++)
                {
                    if (Relations[__i] == null)
                        bw.Write((int)-1);
                    else if ((Relations[__i].Static_ObjectID) != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(Relations[__i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Relations[__i].HashID;
                        bw.Write((int)hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Relations[__i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            endPos = bw.Position;

            bw.Position = tmpPos;
            bw.Write((int)endPos);

            bw.Position = endPos;

            // Antiperks use the same element protocol. Inline antiperks recurse into this method
            // on another perk.
            bw.Write(Utils.GetHash(7597722442748961478, 4504205602346438174));
            bw.Write(Utils.GetHash("Antiperks", "List<clPerkType>"));

            tmpPos = bw.Position;
            bw.Write((int)tmpPos);

            if (Antiperks == null)
                bw.Write((int)-1);
            else
            {
                bw.Write((int)Antiperks.Count);
                for (int __i = 0; __i < Antiperks.Count; __i++)
                {
                    if (Antiperks[__i] == null)
                        bw.Write((int)-1);
                    else if ((Antiperks[__i].Static_ObjectID) != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(Antiperks[__i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Antiperks[__i].HashID;
                        bw.Write((int)hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Antiperks[__i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            endPos = bw.Position;

            bw.Position = tmpPos;
            bw.Write((int)endPos);

            bw.Position = endPos;

            bw.Write(Utils.GetHash(8064487115767554196, 3));
            bw.Write(Utils.GetHash("Personality", "bool"));

            tmpPos = bw.Position;
            bw.Write((int)tmpPos);

            bw.Write(this.Personality);

            endPos = bw.Position;

            bw.Position = tmpPos;
            bw.Write((int)endPos);

            bw.Position = endPos;

            bw.Write(Utils.GetHash(9103357940974584800, 3));
            bw.Write(Utils.GetHash("MageCanHave", "bool"));

            tmpPos = bw.Position;
            bw.Write((int)tmpPos);

            bw.Write(this.MageCanHave);

            endPos = bw.Position;

            bw.Position = tmpPos;
            bw.Write((int)endPos);

            // After the last patch the writer is left at the end, where a containing object writes
            // its next field.
            bw.Position = endPos;
        }
        #endregion

        #endregion

               
        #region Deserialization

        /// <summary>
        /// A missing file is ignored without any error, and the object keeps its current values.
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
                // The file must have been written with SerializeToBinFileZip.
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Reads data produced by SerializeBin() into this object.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // The class name is discarded without being checked, so data from another class
                // would be read into this perk's fields one by one.
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// The input must be compressed with Utils.CompressData, as SerializeBinZip produces.
        /// </summary>
        public override void DeserializeBinZip(byte[] data)
        {
            byte[] dataOut = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(dataOut))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads the fields in the same order that SerializeBin writes them, starting at ID. The
        /// class name must already have been consumed.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int hash;
            int lenlist;
            // Reads back in SerializeBin's order. The position after each field is the start of
            // the next, and there are no markers to resync on if a read goes wrong.
            this.ID = br.ReadInt64();
            // A count of -1 gives a null AbItems, and 0 gives an empty list.
            lenlist = br.ReadInt32();
            if (lenlist == -1)
                AbItems = null;
            else
            {
                AbItems = new List<clAbilityItem>();
                for (int __i = 0; __i < lenlist; __i++)
                {
                    // Element markers mirror SerializeBin: -1 for null, -2 for a static id, a
                    // known hash reuses the instance, and anything else is followed by a class
                    // name and a full body.
                    hash = br.ReadInt32();

                    if (hash == -1)
                        AbItems.Add(null);
                    else if (hash == -2)
                    {
                        // The long is consumed whether or not the id resolves, so an unknown
                        // static id only costs the element, not the stream position.
                        long __staticID = br.ReadInt64();
                        if (__staticID != 0 && ClassCreator.StaticObjects.ContainsKey(__staticID))
                            AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[__staticID]);
                        else
                            AbItems.Add(null);
                    }
                    else if (br.ContainReadObject(hash))
                    {
                        // Reuse by hash keeps shared elements shared after reading, as they were
                        // when written.
                        AbItems.Add((clAbilityItem)br.GetReadObject(hash));
                    }
                    else
                    {
                        // The class name read here is the one that the element's own SerializeBin
                        // wrote first.
                        clAbilityItem tmpObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                        if (tmpObj != null)
                        {
                            // Registering before reading the body lets self-references inside the
                            // element resolve to this instance.
                            br.AddToReadObject(hash, tmpObj);
                            // Nested elements are read with DeserializeBin, the positional form,
                            // matching SerializeBin's nested SerializeBin calls. The keyed readers
                            // in ReadField call DeserializeBinVersionSafe instead.
                            tmpObj.DeserializeBin(br);
                        }
                        AbItems.Add(tmpObj);
                    }
                }
            }
			// The tag ids follow AbItems, exactly where SerializeBin wrote them.
			this.Name_TagID = br.ReadInt64();
			this.FemaleName_TagID = br.ReadInt64();
			this.Description_TagID = br.ReadInt64();
			this.FemaleDescription_TagID = br.ReadInt64();
            // MinStats, MaxStats, FaceParts, Relations and Antiperks below use the same list
            // protocol as AbItems.
            lenlist = br.ReadInt32();
            if (lenlist == -1)
                MinStats = null;
            else
            {
                MinStats = new List<clStat>();
                for (int __i = 0; __i < lenlist; __i++)
                {
                    hash = br.ReadInt32();

                    if (hash == -1)
                        MinStats.Add(null);
                    else if (hash == -2)
                    {
                        long __staticID = br.ReadInt64();
                        if (__staticID != 0 && ClassCreator.StaticObjects.ContainsKey(__staticID))
                            MinStats.Add((clStat)ClassCreator.StaticObjects[__staticID]);
                        else
                            MinStats.Add(null);
                    }
                    else if (br.ContainReadObject(hash))
                    {
                        MinStats.Add((clStat)br.GetReadObject(hash));
                    }
                    else
                    {
                        clStat tmpObj = ClassCreator.Create(br.ReadString()) as clStat;
                        if (tmpObj != null)
                        {
                            br.AddToReadObject(hash, tmpObj);
                            tmpObj.DeserializeBin(br);
                        }
                        MinStats.Add(tmpObj);
                    }
                }
            }
            lenlist = br.ReadInt32();
            if (lenlist == -1)
                MaxStats = null;
            else
            {
                MaxStats = new List<clStat>();
                for (int __i = 0; __i < lenlist; __i++)
                {
                    hash = br.ReadInt32();

                    if (hash == -1)
                        MaxStats.Add(null);
                    else if (hash == -2)
                    {
                        long __staticID = br.ReadInt64();
                        if (__staticID != 0 && ClassCreator.StaticObjects.ContainsKey(__staticID))
                            MaxStats.Add((clStat)ClassCreator.StaticObjects[__staticID]);
                        else
                            MaxStats.Add(null);
                    }
                    else if (br.ContainReadObject(hash))
                    {
                        MaxStats.Add((clStat)br.GetReadObject(hash));
                    }
                    else
                    {
                        clStat tmpObj = ClassCreator.Create(br.ReadString()) as clStat;
                        if (tmpObj != null)
                        {
                            br.AddToReadObject(hash, tmpObj);
                            tmpObj.DeserializeBin(br);
                        }
                        MaxStats.Add(tmpObj);
                    }
                }
            }
            // The scalars are read in the order SerializeBin wrote them: Hidden, DefaultValue,
            // Possibility, Positiveness, UncoverChance.
            this.Hidden = br.ReadBool();
            this.DefaultValue = br.ReadInt32();
            this.Possibility = br.ReadInt32();
            this.Positiveness = br.ReadInt32();
            this.UncoverChance = br.ReadFloat();
            // FaceParts comes straight after UncoverChance, matching the writer.
            lenlist = br.ReadInt32();
            if (lenlist == -1)
                FaceParts = null;
            else
            {
                FaceParts = new List<clFacePartProbability>();
                for (int __i = 0; __i < lenlist; __i++)
                {
                    hash = br.ReadInt32();

                    if (hash == -1)
                        FaceParts.Add(null);
                    else if (hash == -2)
                    {
                        long __staticID = br.ReadInt64();
                        if (__staticID != 0 && ClassCreator.StaticObjects.ContainsKey(__staticID))
                            FaceParts.Add((clFacePartProbability)ClassCreator.StaticObjects[__staticID]);
                        else
                            FaceParts.Add(null);
                    }
                    else if (br.ContainReadObject(hash))
                    {
                        FaceParts.Add((clFacePartProbability)br.GetReadObject(hash));
                    }
                    else
                    {
                        clFacePartProbability tmpObj = ClassCreator.Create(br.ReadString()) as clFacePartProbability;
                        if (tmpObj != null)
                        {
                            br.AddToReadObject(hash, tmpObj);
                            tmpObj.DeserializeBin(br);
                        }
                        FaceParts.Add(tmpObj);
                    }
                }
            }
            lenlist = br.ReadInt32();
            if (lenlist == -1)
                Relations = null;
            else
            {
                Relations = new List<clPerkRelationsMod>();
                for (int __i = 0; __i < lenlist; __i++)
                {
                    hash = br.ReadInt32();

                    if (hash == -1)
                        Relations.Add(null);
                    else if (hash == -2)
                    {
                        long __staticID = br.ReadInt64();
                        if (__staticID != 0 && ClassCreator.StaticObjects.ContainsKey(__staticID))
                            Relations.Add((clPerkRelationsMod)ClassCreator.StaticObjects[__staticID]);
                        else
                            Relations.Add(null);
                    }
                    else if (br.ContainReadObject(hash))
                    {
                        Relations.Add((clPerkRelationsMod)br.GetReadObject(hash));
                    }
                    else
                    {
                        clPerkRelationsMod tmpObj = ClassCreator.Create(br.ReadString()) as clPerkRelationsMod;
                        if (tmpObj != null)
                        {
                            br.AddToReadObject(hash, tmpObj);
                            tmpObj.DeserializeBin(br);
                        }
                        Relations.Add(tmpObj);
                    }
                }
            }
            // Antiperks are the last list. New antiperks recurse into this method on the created
            // perk.
            lenlist = br.ReadInt32();
            if (lenlist == -1)
                Antiperks = null;
            else
            {
                Antiperks = new List<clPerkType>();
                for (int __i = 0; __i < lenlist; __i++)
                {
                    hash = br.ReadInt32();

                    if (hash == -1)
                        Antiperks.Add(null);
                    else if (hash == -2)
                    {
                        long __staticID = br.ReadInt64();
                        if (__staticID != 0 && ClassCreator.StaticObjects.ContainsKey(__staticID))
                            Antiperks.Add((clPerkType)ClassCreator.StaticObjects[__staticID]);
                        else
                            Antiperks.Add(null);
                    }
                    else if (br.ContainReadObject(hash))
                    {
                        Antiperks.Add((clPerkType)br.GetReadObject(hash));
                    }
                    else
                    {
                        clPerkType tmpObj = ClassCreator.Create(br.ReadString()) as clPerkType;
                        if (tmpObj != null)
                        {
                            br.AddToReadObject(hash, tmpObj);
                            // A perk created from its class name reads its own fields here before
                            // it is added.
                            tmpObj.DeserializeBin(br);
                        }
                        Antiperks.Add(tmpObj);
                    }
                }
            }
            // The two trailing bools. After them, the reader's position is where a containing
            // object's next field begins.
            this.Personality = br.ReadBool();
            this.MageCanHave = br.ReadBool();
        }

        /// <summary>
        /// The class name written by SerializeBin is skipped, and the rest is read from ID
        /// onward.
        /// </summary>
        public static clPerkType DeserializeObject(byte[] data)
        {
            // Strips the leading class name before the positional read.
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Creates the perk with the parameterless constructor, so OnObjectCreated fires before any
        /// data is read. The reader must already be past the class name.
        /// </summary>
        public static clPerkType DeserializeObject(GBufferReader br)
        {
            clPerkType tmpObj = new clPerkType();
            tmpObj.DeserializeBin(br);
            return tmpObj;
        }



        #region Version Safe

        /// <summary>
        /// Reads the field count and then that many keyed fields. Any exception is caught, logged
        /// with Error.AddError, and reported by returning false. Fields read before the failure
        /// keep their new values and later fields keep their old ones. This overload does not read
        /// the class name; the byte[] overload skips it first.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool Result = true;
            try
            {
                // The count comes from the stream, not from this class, so a stream written with
                // fewer or more fields still reads that many entries.
                int lenlist = br.ReadInt32();
                for (int __i = 0; __i < lenlist; __i++)
                {

                    // Fields can arrive in any order. A field absent from the stream keeps
                    // whatever value the object already had, such as its initializer on a new
                    // object.
                    DeserializeFieldVersionSafe(br);

                }
            }
            catch (Exception e)
            {
                // The failure is reported only through the return value and the error log. No
                // exception reaches the caller.
                Result = false;
                Error.AddError(e.Message);
            }
            return Result;
        }

        /// <summary>
        /// Handles one field. It looks up the numeric key first, then the name key after logging
        /// the miss, and finally skips the field by jumping to its stored end. When a reader is
        /// found, the position is not reset afterwards.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // The keys are read in the order SerializeBinVersionSafe wrote them: the numeric key,
            // then the name key.
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            // The absolute position just past this field's data, stored by the writer's
            // back-patching.
            int nextPosition = br.ReadInt32();

            // The numeric key is tried first. The delegate reads the value and stores it on this
            // object.
            if (ReadField.ContainsKey(hashID))
                ReadField[hashID](br, this);
            else
            {
                // Logged as an error even when the name key then succeeds, so a successful load
                // can still leave entries in the error log.
                Error.AddError("DeserializeBinVersionSafe: HashID clPerkType."+hashName+" not found. Try load by hashName...");

                // The fallback match is by the name key, registered from the field's name and type
                // strings.
                if (ReadField.ContainsKey(hashName))
                    ReadField[hashName](br, this);
                else
                {
                    // After the logged message, the jump to the stored end skips the unknown
                    // field's data so the next field's keys are read correctly.
                    Error.AddError("DeserializeBinVersionSafe: HashName clPerkType."+hashName+" not found. Goto next field.");

                    // при ошибке выставим текущую позицию в следующее значение
                    br.Position = nextPosition;
                }
            }

        }

        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// A missing file is ignored and the object keeps its values. A file that fails to parse
        /// only logs, because the bool result is discarded.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Skips the class name written by SerializeBinVersionSafe before reading the keyed fields.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // The class name is discarded without checking it against this class.
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Decompresses input made by SerializeBinVersionSafeZip, then follows the same path as the
        /// uncompressed overload.
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] dataOut = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(dataOut))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Strips the class name and builds a new perk from the keyed fields that follow.
        /// </summary>
        public static clPerkType DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// The bool result of the read is discarded, so the new object is returned even after a
        /// failure. A caller cannot tell a partial read from a full one except through the error
        /// log.
        /// </summary>
        public static clPerkType DeserializeObjectVersionSafe(GBufferReader br)
        {
            clPerkType tmpObj = new clPerkType();
            tmpObj.DeserializeBinVersionSafe(br);
            return tmpObj;
        }

        #endregion

        #endregion


        /// <summary>
        /// Adds to pc the number of items Save will write for this object, so progress can reach
        /// its maximum exactly. That is one unit for the opening item and one for the end item, one
        /// per non-default scalar, and for each non-null list one for the header, one for Count,
        /// one per element and one for the end. New inline elements recurse instead of counting one
        /// unit.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // The unit for the object's opening item.
            pc.MaxValue++;
            // Each condition mirrors Save. A field that Save skips when it is zero or false must
            // be skipped here too, or the counted maximum and the written items will differ.
            if (ID != 0) pc.IncMax(1);
            if (AbItems != null)
            {
                // Two units cover the list's header item and its Count item, and the unit after
                // the loop covers its end item. For example, MinStats holding two static stats
                // adds 2 + 2 + 1 = 5.
                pc.IncMax(1);
                pc.IncMax(1);
                for (int __i = 0; __i < AbItems.Count; __i++)
                {
                    if (AbItems[__i] != null)
                    {
                        // A static element becomes one reference item in Save, so it counts one
                        // unit.
                        if (AbItems[__i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            // Duplicate elements are detected by GetHashCode in pc.ObjSet, the
                            // same key Save uses in its own ObjSet. A repeated element counts one
                            // unit, just as Save writes one reference item for it.
                            if (!pc.ObjSet.Contains(AbItems[__i].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[__i].GetHashCode());
                                AbItems[__i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                // The unit for the list's end item.
                pc.IncMax(1);
            }
            // Tag ids count only when nonzero, just as Save writes them.
            if (Name_TagID != 0) pc.IncMax(1);
            if (FemaleName_TagID != 0) pc.IncMax(1);
            if (Description_TagID != 0) pc.IncMax(1);
            if (FemaleDescription_TagID != 0) pc.IncMax(1);
            if (MinStats != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int __i = 0; __i < MinStats.Count; __i++)
                {
                    if (MinStats[__i] != null)
                    {
                        if (MinStats[__i].clStat_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(MinStats[__i].GetHashCode()))
                            {
                                pc.ObjSet.Add(MinStats[__i].GetHashCode());
                                MinStats[__i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (MaxStats != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int __i = 0; __i < MaxStats.Count; __i++)
                {
                    if (MaxStats[__i] != null)
                    {
                        if (MaxStats[__i].clStat_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(MaxStats[__i].GetHashCode()))
                            {
                                pc.ObjSet.Add(MaxStats[__i].GetHashCode());
                                MaxStats[__i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            // Bool flags count only when true, and numeric scalars only when nonzero.
            if (Hidden == true) pc.IncMax(1);
            if (DefaultValue != 0) pc.IncMax(1);
            if (Possibility != 0) pc.IncMax(1);
            if (Positiveness != 0) pc.IncMax(1);
            // UncoverChance starts at 100, so on a new perk it counts. After Clear sets it to 0,
            // it does not.
            if (UncoverChance != 0) pc.IncMax(1);
            if (FaceParts != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int __i = 0; __i < FaceParts.Count; __i++)
                {
                    if (FaceParts[__i] != null)
                    {
                        if (FaceParts[__i].clFacePartProbability_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(FaceParts[__i].GetHashCode()))
                            {
                                pc.ObjSet.Add(FaceParts[__i].GetHashCode());
                                FaceParts[__i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (Relations != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int __i = 0; __i < Relations.Count; __i++)
                {
                    if (Relations[__i] != null)
                    {
                        if (Relations[__i].clPerkRelationsMod_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Relations[__i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Relations[__i].GetHashCode());
                                Relations[__i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (Antiperks != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int __i = 0; __i < Antiperks.Count; __i++)
                {
                    if (Antiperks[__i] != null)
                    {
                        // Antiperks are checked by clPerkType_ObjectID, the same field Save uses
                        // to choose a reference item.
                        if (Antiperks[__i].clPerkType_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Antiperks[__i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Antiperks[__i].GetHashCode());
                                Antiperks[__i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (Personality == true) pc.IncMax(1);
            if (MageCanHave == true) pc.IncMax(1);
            // The unit for the object's end item, which Save writes last.
            pc.MaxValue++;
        }

        #region ISerializeText

        /// <summary>
        /// Counts the work first when a progress tracker is given, then builds all the text in
        /// memory and writes the file in one call.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // Counting has to happen before the saver starts, so the tracker knows its maximum
            // before the first item is reported.
            if (prg != null)
                CalcMaxSize(prg);
            byte[] dataOut;

            using (FileStringSaver fss = new FileStringSaver(prg))
            {
                // The object hash is this instance's GetHashCode reinterpreted as unsigned, the
                // same form used for nested element references.
                Save(fss, "clPerkType", "3E8227218B2F0E1E", ((uint)GetHashCode()).ToString());
                dataOut = fss.ToArray();
            }
            // The file is only written after the saver has finished, so an exception during Save
            // leaves any existing file untouched.
            File.WriteAllBytes(fileName, dataOut);
        }

        /// <summary>
        /// Same content as Save, but the path is handed to FileStringSaver instead of collecting
        /// the bytes here.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);

            using (FileStringSaver fss = new FileStringSaver(fileName, prg))
            {
                Save(fss, "clPerkType", "3E8227218B2F0E1E", ((uint)GetHashCode()).ToString());
            }

        }

        /// <summary>
        /// Writes this object as an opening item, one item per field that is not zero, false or
        /// null, a nested block per list, and an end item. A non-empty objID adds the type and
        /// class fields to the opening item. Nested elements pass an empty objID, so they carry
        /// only name, key and hash.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // The class id written here is the same string used as ClassID in the Antiperks list
            // header.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "3E8227218B2F0E1E", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            // Zero, false and null fields are left out. Load then keeps whatever value the target
            // already holds for them.
            if (this.ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = this.ID.ToString() });
            if (AbItems != null)
            {
                // A list is written as a block: a header carrying the list and element class ids,
                // a Count item, one item per element, and an end item with the same FieldID. Load
                // uses that end item to find where the list stops.
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
                // Count includes null elements, so Load can pre-size the list and keep each
                // element at its index.
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
                for (int __i = 0; __i < AbItems.Count; __i++)
                {
                    if (AbItems[__i] != null)
                    {
                        // A static element is written as a reference by static id only. Load
                        // resolves it through ClassCreator.StaticObjects.
                        if (AbItems[__i].clAbilityItem_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "AbItems[" + __i.ToString() + "]", StaticID = AbItems[__i].clAbilityItem_ObjectID.ToString() });
                        }
                        else
                        {
                            // The first time an element appears anywhere in this saver, it is
                            // written in full as a nested block. Later appearances write only its
                            // hash, which Load resolves to the instance it built earlier.
                            if (!fs.ObjSet.Contains(AbItems[__i].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[__i].GetHashCode());
                                AbItems[__i].Save(fs, "AbItems[" + __i.ToString() + "]", "", ((uint)AbItems[__i].GetHashCode()).ToString());
                            }
                            else
                            {
                                // A reference item carries only a name and a hash, with no type,
                                // so Load's resolve step treats it as a lookup and never as a new
                                // object.
                                fs.Write(new FSItem('P') { Name = "AbItems[" + __i.ToString() + "]", Hash = ((uint)AbItems[__i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        // A null element still gets an item, so Load keeps later elements at their
                        // correct positions.
                        fs.Write(new FSItem('P') { Name = "AbItems[" + __i.ToString() + "]", Value = "null" });
                    }
                }
                // The end item repeats the list's FieldID, which is what Load's skip loops search
                // for.
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }
            // The tag ids are stored as decimal strings and read back with AsLong.
            if (Name_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "1A422721A32AFB9A", Value = Name_TagID.ToString() });
            if (FemaleName_TagID != 0)
                fs.Write(new FSItem('P') { Name = "FemaleName", FieldType = "Long", FieldID = "676C5E6DB404469A", Value = FemaleName_TagID.ToString() });
            if (Description_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "30822721A4AE5FC9", Value = Description_TagID.ToString() });
            if (FemaleDescription_TagID != 0)
                fs.Write(new FSItem('P') { Name = "FemaleDescription", FieldType = "Long", FieldID = "5F6C84D6B4044936", Value = FemaleDescription_TagID.ToString() });
            if (MinStats != null)
            {
                fs.Write(new FSItem('O') { Name = "MinStats", FieldID = "2F022725CFF94F6D", ListType = "List", FieldType = "Class", ClassID = "76022724B7055C4E", Hash = ((uint)MinStats.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = MinStats.Count.ToString() });
                for (int __i = 0; __i < MinStats.Count; __i++)
                {
                    if (MinStats[__i] != null)
                    {
                        if (MinStats[__i].clStat_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "MinStats[" + __i.ToString() + "]", StaticID = MinStats[__i].clStat_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(MinStats[__i].GetHashCode()))
                            {
                                fs.ObjSet.Add(MinStats[__i].GetHashCode());
                                MinStats[__i].Save(fs, "MinStats[" + __i.ToString() + "]", "", ((uint)MinStats[__i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "MinStats[" + __i.ToString() + "]", Hash = ((uint)MinStats[__i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "MinStats[" + __i.ToString() + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "MinStats", FieldID = "2F022725CFF94F6D" });
            }
            if (MaxStats != null)
            {
                fs.Write(new FSItem('O') { Name = "MaxStats", FieldID = "1C022725E2EF6512", ListType = "List", FieldType = "Class", ClassID = "76022724B7055C4E", Hash = ((uint)MaxStats.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = MaxStats.Count.ToString() });
                for (int __i = 0; __i < MaxStats.Count; __i++)
                {
                    if (MaxStats[__i] != null)
                    {
                        if (MaxStats[__i].clStat_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "MaxStats[" + __i.ToString() + "]", StaticID = MaxStats[__i].clStat_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(MaxStats[__i].GetHashCode()))
                            {
                                fs.ObjSet.Add(MaxStats[__i].GetHashCode());
                                MaxStats[__i].Save(fs, "MaxStats[" + __i.ToString() + "]", "", ((uint)MaxStats[__i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "MaxStats[" + __i.ToString() + "]", Hash = ((uint)MaxStats[__i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "MaxStats[" + __i.ToString() + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "MaxStats", FieldID = "1C022725E2EF6512" });
            }
            // Bool flags are written only when true, so a false flag in the text is simply absent.
            if (this.Hidden == true)
                fs.Write(new FSItem('P') { Name = "Hidden", FieldType = "Bool", FieldID = "2702280C63B7529D", Value = this.Hidden.ToString() });
            if (this.DefaultValue != 0)
                fs.Write(new FSItem('P') { Name = "DefaultValue", FieldType = "Int", FieldID = "38426ACCF6EA11FA", Value = this.DefaultValue.ToString() });
            if (this.Possibility != 0)
                fs.Write(new FSItem('P') { Name = "Possibility", FieldType = "Int", FieldID = "1D02FDD0045F3EE7", Value = this.Possibility.ToString() });
            if (this.Positiveness != 0)
                fs.Write(new FSItem('P') { Name = "Positiveness", FieldType = "Int", FieldID = "4531494FBC010710", Value = this.Positiveness.ToString() });
            // Written with float.ToString(), which follows the current culture. Load reads the
            // value back through AsFloat.
            if (this.UncoverChance != 0)
                fs.Write(new FSItem('P') { Name = "UncoverChance", FieldType = "Float", FieldID = "2FF1C5E1270B5569", Value = this.UncoverChance.ToString() });
            if (FaceParts != null)
            {
                fs.Write(new FSItem('O') { Name = "FaceParts", FieldID = "4D8329A8A84F2BE2", ListType = "List", FieldType = "Class", ClassID = "3EC329A84B061C0E", Hash = ((uint)FaceParts.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = FaceParts.Count.ToString() });
                for (int __i = 0; __i < FaceParts.Count; __i++)
                {
                    if (FaceParts[__i] != null)
                    {
                        if (FaceParts[__i].clFacePartProbability_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "FaceParts[" + __i.ToString() + "]", StaticID = FaceParts[__i].clFacePartProbability_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(FaceParts[__i].GetHashCode()))
                            {
                                fs.ObjSet.Add(FaceParts[__i].GetHashCode());
                                FaceParts[__i].Save(fs, "FaceParts[" + __i.ToString() + "]", "", ((uint)FaceParts[__i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "FaceParts[" + __i.ToString() + "]", Hash = ((uint)FaceParts[__i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "FaceParts[" + __i.ToString() + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "FaceParts", FieldID = "4D8329A8A84F2BE2" });
            }
            if (Relations != null)
            {
                fs.Write(new FSItem('O') { Name = "Relations", FieldID = "F1679F44A001F7C8", ListType = "List", FieldType = "Class", ClassID = "E1679FA21401F84A", Hash = ((uint)Relations.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Relations.Count.ToString() });
                for (int __i = 0; __i < Relations.Count; __i++)
                {
                    if (Relations[__i] != null)
                    {
                        if (Relations[__i].clPerkRelationsMod_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Relations[" + __i.ToString() + "]", StaticID = Relations[__i].clPerkRelationsMod_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Relations[__i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Relations[__i].GetHashCode());
                                Relations[__i].Save(fs, "Relations[" + __i.ToString() + "]", "", ((uint)Relations[__i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "Relations[" + __i.ToString() + "]", Hash = ((uint)Relations[__i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Relations[" + __i.ToString() + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Relations", FieldID = "F1679F44A001F7C8" });
            }
            if (Antiperks != null)
            {
                // The Antiperks header carries clPerkType's own class id, the same value Save
                // passes as objID for a top-level perk.
                fs.Write(new FSItem('O') { Name = "Antiperks", FieldID = "6970884EA610A2C6", ListType = "List", FieldType = "Class", ClassID = "3E8227218B2F0E1E", Hash = ((uint)Antiperks.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Antiperks.Count.ToString() });
                for (int __i = 0; __i < Antiperks.Count; __i++)
                {
                    if (Antiperks[__i] != null)
                    {
                        if (Antiperks[__i].clPerkType_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Antiperks[" + __i.ToString() + "]", StaticID = Antiperks[__i].clPerkType_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Antiperks[__i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Antiperks[__i].GetHashCode());
                                Antiperks[__i].Save(fs, "Antiperks[" + __i.ToString() + "]", "", ((uint)Antiperks[__i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "Antiperks[" + __i.ToString() + "]", Hash = ((uint)Antiperks[__i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Antiperks[" + __i.ToString() + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Antiperks", FieldID = "6970884EA610A2C6" });
            }
            // Personality and MageCanHave are the last items before the closing item.
            if (this.Personality == true)
                fs.Write(new FSItem('P') { Name = "Personality", FieldType = "Bool", FieldID = "6FEAD04DE70A2094", Value = this.Personality.ToString() });
            if (this.MageCanHave == true)
                fs.Write(new FSItem('P') { Name = "MageCanHave", FieldType = "Bool", FieldID = "7E559FD0CF0583E0", Value = this.MageCanHave.ToString() });
            // Closes the block with the caller's name and objID. For a nested element, objID is
            // empty.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// A missing file is ignored. Otherwise the whole file is read into memory before parsing.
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

        /// <summary>
        /// Like Load(string), but FileStringLoader reads from the path itself.
        /// </summary>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fsr = new FileStringLoader(fileName, prg))
                {
                    Load(fsr);
                }
            }
        }

        /// <summary>
        /// Reads items until the input ends or an end item closes this object's block, dispatching
        /// each item by FieldID. Unknown FieldIDs fall through the switch and are ignored. Fields
        /// absent from the input keep their current values.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            FSItem fsItem;
            // Each loop pass consumes at least one item, and list cases consume their whole block.
            while (!sr.EndFile)
            {
                fsItem = sr.Read();
                // For a nested element this end item belongs to the element. Returning here hands
                // control back to the containing list's loop at the right place.
                if (fsItem.Mode == 'E')
                    return;

                // The FieldID strings in these cases must match exactly those written by Save, or
                // the field is ignored.
                switch (fsItem.FieldID)
                {
                    case "31826FA7165422C5": // ID
                        // A type mismatch skips forward to an end item with this FieldID instead
                        // of parsing the value.
                        if ((fsItem.FieldType == "Long"))
                        {
                            // An end item with this FieldID is passed over without assigning
                            // anything.
                            if ((fsItem.Mode == 'E' && fsItem.FieldID == "31826FA7165422C5"))
                                continue;
                            // The value is parsed and assigned, and the loop continues with the
                            // next item.
                            this.ID = fsItem.AsLong();
                            continue;
                        }
					    // Skip loop: it returns from Load entirely if the input runs out before
					    // the matching end item.
					    while (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "31826FA7165422C5"))
					    {
					        fsItem = sr.Read();
					        if (sr.EndFile) return;
					    }
                        break;
                    case "1759FEC925AAF072": // AbItems clAbilityItem[]
                        // The list is read only when the header's list type, field type and
                        // element class id all match what Save writes. Otherwise the whole block
                        // is skipped.
                        if ((fsItem.ListType == "List") && (fsItem.FieldType == "Class") && fsItem.ClassID == "3B59FE6DC544EA69")
                        {
                            fsItem = sr.Read();

                            int len;
                            // The item after the header holds Count. A value that does not parse
                            // leaves len at 0, which gives an empty list.
                            int.TryParse(fsItem.Value, out len);
                            // Pre-sized with len nulls, so elements are assigned by index and any
                            // slot never filled stays null.
                            AbItems = new List<clAbilityItem>(new clAbilityItem[len]);

                            // Elements are matched by their order, not by the index written in
                            // their names.
                            for (int __i = 0; __i < len; __i++)
                            {
                                fsItem = sr.Read();
                                // An early end item means fewer elements than Count, and the
                                // remaining slots stay null.
                                if (fsItem.Mode == 'E' && fsItem.FieldID == "1759FEC925AAF072")
                                    break;
                                long staticID = 0;
                                uint hash = 0;
                                clAbilityItem obj = null;
                                // A StaticID that is empty, "0" or does not parse leaves staticID
                                // at 0, which sends resolution on to the hash.
                                if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0")
                                    long.TryParse(fsItem.StaticID, out staticID);
                                // Resolution order: a static id in ClassCreator.StaticObjects,
                                // then a hash already loaded by this loader, then a new object for
                                // a block item. For example, Count 3 with the items [StaticID of a
                                // registered item, a nested block, Value null] gives [the
                                // registered instance, a newly loaded item, null].
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    obj = (clAbilityItem)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0")
                                        uint.TryParse(fsItem.Hash, out hash);
                                    // The hash lookup finds elements written in full earlier in
                                    // the same file, possibly inside another list or object.
                                    if (hash != 0 && sr.Exists(hash))
                                        obj = (clAbilityItem)sr.Objects[hash];
                                    else
                                    {
                                        // A property item with no static id or hash that resolves,
                                        // such as a null marker, leaves the slot null. Only a
                                        // block item builds a new object.
                                        if (fsItem.Mode != 'P')
                                        {
                                            obj = new clAbilityItem();
                                            // Registered before Load, so references to this
                                            // element from inside its own block resolve to it.
                                            if (hash != 0)
                                                sr.Objects[hash] = obj;
                                            // The nested Load consumes up to and including the
                                            // element's own end item.
                                            obj.Load(sr);
                                        }
                                    }
                                }

                                // An element that did not resolve is stored as null.
                                AbItems[__i] = obj;
                            }

                        }
                        // If the last item read is not this list's end item, for example because
                        // the header did not match, items are skipped until it appears.
                        if (!(fsItem.Mode == 'E' && fsItem.FieldID == "1759FEC925AAF072"))
                        {
                        	while (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "1759FEC925AAF072"))
						    {
						        fsItem = sr.Read();
						        if (sr.EndFile) return;
						    }
                        }
                        break;
                    case "1A422721A32AFB9A": // Name
                        if ((fsItem.FieldType == "Long"))
                        {
                            if ((fsItem.Mode == 'E' && fsItem.FieldID == "1A422721A32AFB9A"))
                                continue;
                            this.Name_TagID = fsItem.AsLong();
                            continue;
                        }
					    while (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "1A422721A32AFB9A"))
					    {
					        fsItem = sr.Read();
					        if (sr.EndFile) return;
					    }
                        break;
                    case "676C5E6DB404469A": // FemaleName
                        if ((fsItem.FieldType == "Long"))
                        {
                            if ((fsItem.Mode == 'E' && fsItem.FieldID == "676C5E6DB404469A"))
                                continue;
                            this.FemaleName_TagID = fsItem.AsLong();
                            continue;
                        }
					    while (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "676C5E6DB404469A"))
					    {
					        fsItem = sr.Read();
					        if (sr.EndFile) return;
					    }
                        break;
                    case "30822721A4AE5FC9": // Description
                        if ((fsItem.FieldType == "Long"))
                        {
                            if ((fsItem.Mode == 'E' && fsItem.FieldID == "30822721A4AE5FC9"))
                                continue;
                            this.Description_TagID = fsItem.AsLong();
                            continue;
                        }
					    while (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "30822721A4AE5FC9"))
					    {
					        fsItem = sr.Read();
					        if (sr.EndFile) return;
					    }
                        break;
                    case "5F6C84D6B4044936": // FemaleDescription
                        if ((fsItem.FieldType == "Long"))
                        {
                            if ((fsItem.Mode == 'E' && fsItem.FieldID == "5F6C84D6B4044936"))
                                continue;
                            this.FemaleDescription_TagID = fsItem.AsLong();
                            continue;
                        }
					    while (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "5F6C84D6B4044936"))
					    {
					        fsItem = sr.Read();
					        if (sr.EndFile) return;
					    }
                        break;
                    case "2F022725CFF94F6D": // MinStats clStat[]
                        // Same list protocol as AbItems, with clStat elements. MinStats and
                        // MaxStats share the element class id and differ only in FieldID.
                        if ((fsItem.ListType == "List") && (fsItem.FieldType == "Class") && fsItem.ClassID == "76022724B7055C4E")
                        {
                            fsItem = sr.Read();

                            int len;
                            int.TryParse(fsItem.Value, out len);
                            MinStats = new List<clStat>(new clStat[len]);

                            for (int __i = 0; __i < len; __i++)
                            {
                                fsItem = sr.Read();
                                if (fsItem.Mode == 'E' && fsItem.FieldID == "2F022725CFF94F6D")
                                    break;
                                long staticID = 0;
                                uint hash = 0;
                                clStat obj = null;
                                if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0")
                                    long.TryParse(fsItem.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    obj = (clStat)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0")
                                        uint.TryParse(fsItem.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                        obj = (clStat)sr.Objects[hash];
                                    else
                                    {
                                        if (fsItem.Mode != 'P')
                                        {
                                            obj = new clStat();
                                            if (hash != 0)
                                                sr.Objects[hash] = obj;
                                            obj.Load(sr);
                                        }
                                    }
                                }

                                MinStats[__i] = obj;
                            }

                        }
                        if (!(fsItem.Mode == 'E' && fsItem.FieldID == "2F022725CFF94F6D"))
                        {
                        	while (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "2F022725CFF94F6D"))
						    {
						        fsItem = sr.Read();
						        if (sr.EndFile) return;
						    }
                        }
                        break;
                    case "1C022725E2EF6512": // MaxStats clStat[]
                        // The MaxStats header check uses the same element class id as MinStats.
                        if ((fsItem.ListType == "List") && (fsItem.FieldType == "Class") && fsItem.ClassID == "76022724B7055C4E")
                        {
                            fsItem = sr.Read();

                            int len;
                            int.TryParse(fsItem.Value, out len);
                            MaxStats = new List<clStat>(new clStat[len]);

                            for (int __i = 0; __i < len; __i++)
                            {
                                fsItem = sr.Read();
                                if (fsItem.Mode == 'E' && fsItem.FieldID == "1C022725E2EF6512")
                                    break;
                                long staticID = 0;
                                uint hash = 0;
                                clStat obj = null;
                                if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0")
                                    long.TryParse(fsItem.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    obj = (clStat)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0")
                                        uint.TryParse(fsItem.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                        obj = (clStat)sr.Objects[hash];
                                    else
                                    {
                                        if (fsItem.Mode != 'P')
                                        {
                                            obj = new clStat();
                                            if (hash != 0)
                                                sr.Objects[hash] = obj;
                                            obj.Load(sr);
                                        }
                                    }
                                }

                                MaxStats[__i] = obj;
                            }

                        }
                        if (!(fsItem.Mode == 'E' && fsItem.FieldID == "1C022725E2EF6512"))
                        {
                        	while (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "1C022725E2EF6512"))
						    {
						        fsItem = sr.Read();
						        if (sr.EndFile) return;
						    }
                        }
                        break;
                    case "2702280C63B7529D": // Hidden
                        // A type mismatch on a scalar skips forward exactly as described for ID.
                        if ((fsItem.FieldType == "Bool"))
                        {
                            if ((fsItem.Mode == 'E' && fsItem.FieldID == "2702280C63B7529D"))
                                continue;
                            this.Hidden = fsItem.AsBool();
                            continue;
                        }
					    while (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "2702280C63B7529D"))
					    {
					        fsItem = sr.Read();
					        if (sr.EndFile) return;
					    }
                        break;
                    case "38426ACCF6EA11FA": // DefaultValue
                        if ((fsItem.FieldType == "Int"))
                        {
                            if ((fsItem.Mode == 'E' && fsItem.FieldID == "38426ACCF6EA11FA"))
                                continue;
                            this.DefaultValue = fsItem.AsInt();
                            continue;
                        }
					    while (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "38426ACCF6EA11FA"))
					    {
					        fsItem = sr.Read();
					        if (sr.EndFile) return;
					    }
                        break;
                    case "1D02FDD0045F3EE7": // Possibility
                        if ((fsItem.FieldType == "Int"))
                        {
                            if ((fsItem.Mode == 'E' && fsItem.FieldID == "1D02FDD0045F3EE7"))
                                continue;
                            this.Possibility = fsItem.AsInt();
                            continue;
                        }
					    while (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "1D02FDD0045F3EE7"))
					    {
					        fsItem = sr.Read();
					        if (sr.EndFile) return;
					    }
                        break;
                    case "4531494FBC010710": // Positiveness
                        if ((fsItem.FieldType == "Int"))
                        {
                            if ((fsItem.Mode == 'E' && fsItem.FieldID == "4531494FBC010710"))
                                continue;
                            this.Positiveness = fsItem.AsInt();
                            continue;
                        }
					    while (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "4531494FBC010710"))
					    {
					        fsItem = sr.Read();
					        if (sr.EndFile) return;
					    }
                        break;
                    case "2FF1C5E1270B5569": // UncoverChance
                        // The item must be typed Float. Save marks UncoverChance that way.
                        if ((fsItem.FieldType == "Float"))
                        {
                            if ((fsItem.Mode == 'E' && fsItem.FieldID == "2FF1C5E1270B5569"))
                                continue;
                            this.UncoverChance = fsItem.AsFloat();
                            continue;
                        }
					    while (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "2FF1C5E1270B5569"))
					    {
					        fsItem = sr.Read();
					        if (sr.EndFile) return;
					    }
                        break;
                    case "4D8329A8A84F2BE2": // FaceParts clFacePartProbability[]
                        if ((fsItem.ListType == "List") && (fsItem.FieldType == "Class") && fsItem.ClassID == "3EC329A84B061C0E")
                        {
                            fsItem = sr.Read();

                            int len;
                            int.TryParse(fsItem.Value, out len);
                            FaceParts = new List<clFacePartProbability>(new clFacePartProbability[len]);

                            for (int __i = 0; __i < len; __i++)
                            {
                                fsItem = sr.Read();
                                if (fsItem.Mode == 'E' && fsItem.FieldID == "4D8329A8A84F2BE2")
                                    break;
                                long staticID = 0;
                                uint hash = 0;
                                clFacePartProbability obj = null;
                                if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0")
                                    long.TryParse(fsItem.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    obj = (clFacePartProbability)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0")
                                        uint.TryParse(fsItem.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                        obj = (clFacePartProbability)sr.Objects[hash];
                                    else
                                    {
                                        if (fsItem.Mode != 'P')
                                        {
                                            obj = new clFacePartProbability();
                                            if (hash != 0)
                                                sr.Objects[hash] = obj;
                                            obj.Load(sr);
                                        }
                                    }
                                }

                                FaceParts[__i] = obj;
                            }

                        }
                        if (!(fsItem.Mode == 'E' && fsItem.FieldID == "4D8329A8A84F2BE2"))
                        {
                        	while (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "4D8329A8A84F2BE2"))
						    {
						        fsItem = sr.Read();
						        if (sr.EndFile) return;
						    }
                        }
                        break;
                    case "F1679F44A001F7C8": // Relations clPerkRelationsMod[]
                        if ((fsItem.ListType == "List") && (fsItem.FieldType == "Class") && fsItem.ClassID == "E1679FA21401F84A")
                        {
                            fsItem = sr.Read();

                            int len;
                            int.TryParse(fsItem.Value, out len);
                            Relations = new List<clPerkRelationsMod>(new clPerkRelationsMod[len]);

                            for (int __i = 0; __i < len; __i++)
                            {
                                fsItem = sr.Read();
                                if (fsItem.Mode == 'E' && fsItem.FieldID == "F1679F44A001F7C8")
                                    break;
                                long staticID = 0;
                                uint hash = 0;
                                clPerkRelationsMod obj = null;
                                if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0")
                                    long.TryParse(fsItem.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    obj = (clPerkRelationsMod)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0")
                                        uint.TryParse(fsItem.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                        obj = (clPerkRelationsMod)sr.Objects[hash];
                                    else
                                    {
                                        if (fsItem.Mode != 'P')
                                        {
                                            obj = new clPerkRelationsMod();
                                            if (hash != 0)
                                                sr.Objects[hash] = obj;
                                            obj.Load(sr);
                                        }
                                    }
                                }

                                Relations[__i] = obj;
                            }

                        }
                        if (!(fsItem.Mode == 'E' && fsItem.FieldID == "F1679F44A001F7C8"))
                        {
                        	while (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "F1679F44A001F7C8"))
						    {
						        fsItem = sr.Read();
						        if (sr.EndFile) return;
						    }
                        }
                        break;
                    case "6970884EA610A2C6": // Antiperks clPerkType[]
                        // The Antiperks header must carry clPerkType's own class id.
                        if ((fsItem.ListType == "List") && (fsItem.FieldType == "Class") && fsItem.ClassID == "3E8227218B2F0E1E")
                        {
                            fsItem = sr.Read();

                            int len;
                            int.TryParse(fsItem.Value, out len);
                            Antiperks = new List<clPerkType>(new clPerkType[len]);

                            for (int __i = 0; __i < len; __i++)
                            {
                                fsItem = sr.Read();
                                if (fsItem.Mode == 'E' && fsItem.FieldID == "6970884EA610A2C6")
                                    break;
                                long staticID = 0;
                                uint hash = 0;
                                clPerkType obj = null;
                                if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0")
                                    long.TryParse(fsItem.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    obj = (clPerkType)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0")
                                        uint.TryParse(fsItem.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                        obj = (clPerkType)sr.Objects[hash];
                                    else
                                    {
                                        if (fsItem.Mode != 'P')
                                        {
                                            // New antiperks are loaded recursively through this
                                            // same method. Each one stops at its own end item.
                                            obj = new clPerkType();
                                            if (hash != 0)
                                                sr.Objects[hash] = obj;
                                            // The nested perk fires OnObjectCreated in its
                                            // constructor before this Load fills it.
                                            obj.Load(sr);
                                        }
                                    }
                                }

                                Antiperks[__i] = obj;
                            }

                        }
                        if (!(fsItem.Mode == 'E' && fsItem.FieldID == "6970884EA610A2C6"))
                        {
                        	while (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "6970884EA610A2C6"))
						    {
						        fsItem = sr.Read();
						        if (sr.EndFile) return;
						    }
                        }
                        break;
                    case "6FEAD04DE70A2094": // Personality
                        if ((fsItem.FieldType == "Bool"))
                        {
                            if ((fsItem.Mode == 'E' && fsItem.FieldID == "6FEAD04DE70A2094"))
                                continue;
                            this.Personality = fsItem.AsBool();
                            continue;
                        }
					    while (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "6FEAD04DE70A2094"))
					    {
					        fsItem = sr.Read();
					        if (sr.EndFile) return;
					    }
                        break;
                    case "7E559FD0CF0583E0": // MageCanHave
                        if ((fsItem.FieldType == "Bool"))
                        {
                            if ((fsItem.Mode == 'E' && fsItem.FieldID == "7E559FD0CF0583E0"))
                                continue;
                            this.MageCanHave = fsItem.AsBool();
                            continue;
                        }
					    while (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "7E559FD0CF0583E0"))
					    {
					        fsItem = sr.Read();
					        if (sr.EndFile) return;
					    }
                        break;
                }
            }
        }

        #endregion      // ISerializeText

        #region Mod

        /// <summary>
        /// Parses mod text and applies the object tagged clPerkType as a patch via
        /// LoadMod(ReadItem). An absent or empty object changes nothing.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader gsr = new GStringReader(data))
            {
                // With no root object there is nothing to apply, and the call returns without an
                // error.
                if (gsr.RootObject != null)
                {
                    // The patch must be wrapped in an object named after this class.
                    ReadItem loadObj = gsr.RootObject.ReadObject("clPerkType");
                    try
                    {
                        // Only an object with at least one field is applied.
                        if (loadObj != null && loadObj.Fields != null && loadObj.Fields.Count > 0)
                        {
                            LoadMod(loadObj);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // RootObject.Free runs whether or not patching throws. Any exception still
                        // propagates to the caller.
                        gsr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Patches this object. Each scalar or tag id is replaced only when its key is present. In
        /// each list only entries with a nonzero StaticObjectID are used: a matching existing
        /// element is patched recursively, and otherwise a new element is built, appended and
        /// registered in both static object tables. Entries without StaticObjectID are ignored.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            long staticID;
            ReadItem root;
            // ID changes only when the patch names it.
            if (sr.Exists("ID"))
            {
                this.ID = sr.ReadInt64("ID");
            }
            // A missing list object leaves the list unchanged. A patch can add or modify elements
            // but never remove them.
            root = sr.ReadObject("AbItems");
            if (root != null)
            {
                foreach (KeyValuePair<string, ReadItem> kvp in root.Fields)
                {
                    staticID = 0;
                    // The static id identifies which existing element an entry patches.
                    if (kvp.Value.Exists("StaticObjectID"))
                        staticID = kvp.Value.ReadInt64("StaticObjectID");
                    // An entry with 0 or no StaticObjectID cannot be matched and is skipped.
                    if (staticID != 0)
                    {
                        clAbilityItem findObj = null;
                        // This search walks the current list. A null list would throw here.
                        foreach (clAbilityItem obj in this.AbItems)
                        {
                            if (obj != null && obj.Static_ObjectID == staticID)
                            {
                                findObj = obj;
                                break;
                            }
                        }
                        // Patching an existing element changes that shared instance, so every list
                        // referring to it sees the change.
                        if (findObj != null)
                        {
                            findObj.LoadMod(kvp.Value);

                        }
                        else
                        {
                            // The new element is only created when the patch has an AbItems key.
                            if (sr.Exists("AbItems"))
                            {
                                // The new element is patched before its static id is set, and the
                                // id is then taken from the same entry.
                                findObj = new clAbilityItem();
                                findObj.LoadMod(kvp.Value);
                                // The element is appended at the end of the list, after any
                                // existing elements.
                                this.AbItems.Add(findObj);

                                // Сохраним объект в репозиторий статических объектов
                                if (kvp.Value.Exists("StaticObjectID"))
                                {
                                    // The entry's StaticObjectID becomes the new element's static
                                    // id, so later saves write it as a reference.
                                    findObj.clAbilityItem_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
                                    // Both tables are written for this id, so an object already
                                    // registered under the same id is replaced by the new one.
                                    ClassCreator.StaticObjects[findObj.clAbilityItem_ObjectID] = findObj;
                                    ClassCreator.AllStaticObjects[findObj.clAbilityItem_ObjectID] = findObj;
                                }
                            }
                        }
                    }
                }
            }
            // Tag ids follow the same rule as the scalars: overwritten only when present.
            if (sr.Exists("Name"))
            {
                this.Name_TagID = sr.ReadInt64("Name");
            }
            if (sr.Exists("FemaleName"))
            {
                this.FemaleName_TagID = sr.ReadInt64("FemaleName");
            }
            if (sr.Exists("Description"))
            {
                this.Description_TagID = sr.ReadInt64("Description");
            }
            if (sr.Exists("FemaleDescription"))
            {
                this.FemaleDescription_TagID = sr.ReadInt64("FemaleDescription");
            }
            // MinStats, MaxStats, FaceParts, Relations and Antiperks are patched the same way as
            // AbItems.
            root = sr.ReadObject("MinStats");
            if (root != null)
            {
                foreach (KeyValuePair<string, ReadItem> kvp in root.Fields)
                {
                    staticID = 0;
                    if (kvp.Value.Exists("StaticObjectID"))
                        staticID = kvp.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        clStat findObj = null;
                        foreach (clStat obj in this.MinStats)
                        {
                            if (obj != null && obj.Static_ObjectID == staticID)
                            {
                                findObj = obj;
                                break;
                            }
                        }
                        if (findObj != null)
                        {
                            findObj.LoadMod(kvp.Value);

                        }
                        else
                        {
                            if (sr.Exists("MinStats"))
                            {
                                findObj = new clStat();
                                findObj.LoadMod(kvp.Value);
                                this.MinStats.Add(findObj);

                                // Сохраним объект в репозиторий статических объектов
                                if (kvp.Value.Exists("StaticObjectID"))
                                {
                                    findObj.clStat_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[findObj.clStat_ObjectID] = findObj;
                                    ClassCreator.AllStaticObjects[findObj.clStat_ObjectID] = findObj;
                                }
                            }
                        }
                    }
                }
            }
            root = sr.ReadObject("MaxStats");
            if (root != null)
            {
                foreach (KeyValuePair<string, ReadItem> kvp in root.Fields)
                {
                    staticID = 0;
                    if (kvp.Value.Exists("StaticObjectID"))
                        staticID = kvp.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        clStat findObj = null;
                        foreach (clStat obj in this.MaxStats)
                        {
                            if (obj != null && obj.Static_ObjectID == staticID)
                            {
                                findObj = obj;
                                break;
                            }
                        }
                        if (findObj != null)
                        {
                            findObj.LoadMod(kvp.Value);

                        }
                        else
                        {
                            if (sr.Exists("MaxStats"))
                            {
                                findObj = new clStat();
                                findObj.LoadMod(kvp.Value);
                                this.MaxStats.Add(findObj);

                                // Сохраним объект в репозиторий статических объектов
                                if (kvp.Value.Exists("StaticObjectID"))
                                {
                                    findObj.clStat_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[findObj.clStat_ObjectID] = findObj;
                                    ClassCreator.AllStaticObjects[findObj.clStat_ObjectID] = findObj;
                                }
                            }
                        }
                    }
                }
            }
            // Scalars absent from the patch keep their current values.
            if (sr.Exists("Hidden"))
            {
                this.Hidden = sr.ReadBoolean("Hidden");
            }
            if (sr.Exists("DefaultValue"))
            {
                this.DefaultValue = sr.ReadInt32("DefaultValue");
            }
            if (sr.Exists("Possibility"))
            {
                this.Possibility = sr.ReadInt32("Possibility");
            }
            if (sr.Exists("Positiveness"))
            {
                this.Positiveness = sr.ReadInt32("Positiveness");
            }
            if (sr.Exists("UncoverChance"))
            {
                this.UncoverChance = sr.ReadSingle("UncoverChance");
            }
            root = sr.ReadObject("FaceParts");
            if (root != null)
            {
                foreach (KeyValuePair<string, ReadItem> kvp in root.Fields)
                {
                    staticID = 0;
                    if (kvp.Value.Exists("StaticObjectID"))
                        staticID = kvp.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        clFacePartProbability findObj = null;
                        foreach (clFacePartProbability obj in this.FaceParts)
                        {
                            if (obj != null && obj.Static_ObjectID == staticID)
                            {
                                findObj = obj;
                                break;
                            }
                        }
                        if (findObj != null)
                        {
                            findObj.LoadMod(kvp.Value);

                        }
                        else
                        {
                            if (sr.Exists("FaceParts"))
                            {
                                findObj = new clFacePartProbability();
                                findObj.LoadMod(kvp.Value);
                                this.FaceParts.Add(findObj);

                                // Сохраним объект в репозиторий статических объектов
                                if (kvp.Value.Exists("StaticObjectID"))
                                {
                                    findObj.clFacePartProbability_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[findObj.clFacePartProbability_ObjectID] = findObj;
                                    ClassCreator.AllStaticObjects[findObj.clFacePartProbability_ObjectID] = findObj;
                                }
                            }
                        }
                    }
                }
            }
            root = sr.ReadObject("Relations");
            if (root != null)
            {
                foreach (KeyValuePair<string, ReadItem> kvp in root.Fields)
                {
                    staticID = 0;
                    if (kvp.Value.Exists("StaticObjectID"))
                        staticID = kvp.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        clPerkRelationsMod findObj = null;
                        foreach (clPerkRelationsMod obj in this.Relations)
                        {
                            if (obj != null && obj.Static_ObjectID == staticID)
                            {
                                findObj = obj;
                                break;
                            }
                        }
                        if (findObj != null)
                        {
                            findObj.LoadMod(kvp.Value);

                        }
                        else
                        {
                            if (sr.Exists("Relations"))
                            {
                                findObj = new clPerkRelationsMod();
                                findObj.LoadMod(kvp.Value);
                                this.Relations.Add(findObj);

                                // Сохраним объект в репозиторий статических объектов
                                if (kvp.Value.Exists("StaticObjectID"))
                                {
                                    findObj.clPerkRelationsMod_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[findObj.clPerkRelationsMod_ObjectID] = findObj;
                                    ClassCreator.AllStaticObjects[findObj.clPerkRelationsMod_ObjectID] = findObj;
                                }
                            }
                        }
                    }
                }
            }
            // Antiperks are patched the same way. A new antiperk is itself patched through this
            // method before being registered.
            root = sr.ReadObject("Antiperks");
            if (root != null)
            {
                foreach (KeyValuePair<string, ReadItem> kvp in root.Fields)
                {
                    staticID = 0;
                    if (kvp.Value.Exists("StaticObjectID"))
                        staticID = kvp.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        clPerkType findObj = null;
                        foreach (clPerkType obj in this.Antiperks)
                        {
                            if (obj != null && obj.Static_ObjectID == staticID)
                            {
                                findObj = obj;
                                break;
                            }
                        }
                        if (findObj != null)
                        {
                            findObj.LoadMod(kvp.Value);

                        }
                        else
                        {
                            if (sr.Exists("Antiperks"))
                            {
                                // The new perk's constructor fires OnObjectCreated before the
                                // patch is applied to it.
                                findObj = new clPerkType();
                                findObj.LoadMod(kvp.Value);
                                this.Antiperks.Add(findObj);

                                // Сохраним объект в репозиторий статических объектов
                                if (kvp.Value.Exists("StaticObjectID"))
                                {
                                    findObj.clPerkType_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[findObj.clPerkType_ObjectID] = findObj;
                                    ClassCreator.AllStaticObjects[findObj.clPerkType_ObjectID] = findObj;
                                }
                            }
                        }
                    }
                }
            }
            // The last flags are patched like the other scalars.
            if (sr.Exists("Personality"))
            {
                this.Personality = sr.ReadBoolean("Personality");
            }
            if (sr.Exists("MageCanHave"))
            {
                this.MageCanHave = sr.ReadBoolean("MageCanHave");
            }
        }


        /// <summary>
        /// Same wrapper as LoadMod(string), but it forwards to InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader gsr = new GStringReader(data))
            {
                if (gsr.RootObject != null)
                {
                    ReadItem loadObj = gsr.RootObject.ReadObject("clPerkType");
                    try
                    {
                        if (loadObj != null && loadObj.Fields != null && loadObj.Fields.Count > 0)
                        {
                            InitMod(loadObj);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        gsr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Walks the same list entries as LoadMod but only forwards to InitMod on elements already
        /// present with a matching static id. It changes no scalar, adds no element and registers
        /// nothing.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            long staticID;
            ReadItem root;
            // The lists are visited in the same order as in LoadMod.
            root = sr.ReadObject("AbItems");
            if (root != null)
            {
                foreach (KeyValuePair<string, ReadItem> kvp in root.Fields)
                {
                    staticID = 0;
                    if (kvp.Value.Exists("StaticObjectID"))
                        staticID = kvp.Value.ReadInt64("StaticObjectID");
                    // Entries without a static id are ignored, as in LoadMod.
                    if (staticID != 0)
                    {
                        clAbilityItem findObj = null;
                        foreach (clAbilityItem obj in this.AbItems)
                        {
                            if (obj != null && obj.Static_ObjectID == staticID)
                            {
                                findObj = obj;
                                break;
                            }
                        }
                        if (findObj != null)
                        {
                            // An entry whose static id matches no current element does nothing
                            // here, whereas LoadMod would create and add one.
                            findObj.InitMod(kvp.Value);
                        }
                    }
                }
            }
            root = sr.ReadObject("MinStats");
            if (root != null)
            {
                foreach (KeyValuePair<string, ReadItem> kvp in root.Fields)
                {
                    staticID = 0;
                    if (kvp.Value.Exists("StaticObjectID"))
                        staticID = kvp.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        clStat findObj = null;
                        foreach (clStat obj in this.MinStats)
                        {
                            if (obj != null && obj.Static_ObjectID == staticID)
                            {
                                findObj = obj;
                                break;
                            }
                        }
                        if (findObj != null)
                        {
                            findObj.InitMod(kvp.Value);
                        }
                    }
                }
            }
            root = sr.ReadObject("MaxStats");
            if (root != null)
            {
                foreach (KeyValuePair<string, ReadItem> kvp in root.Fields)
                {
                    staticID = 0;
                    if (kvp.Value.Exists("StaticObjectID"))
                        staticID = kvp.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        clStat findObj = null;
                        foreach (clStat obj in this.MaxStats)
                        {
                            if (obj != null && obj.Static_ObjectID == staticID)
                            {
                                findObj = obj;
                                break;
                            }
                        }
                        if (findObj != null)
                        {
                            findObj.InitMod(kvp.Value);
                        }
                    }
                }
            }
            root = sr.ReadObject("FaceParts");
            if (root != null)
            {
                foreach (KeyValuePair<string, ReadItem> kvp in root.Fields)
                {
                    staticID = 0;
                    if (kvp.Value.Exists("StaticObjectID"))
                        staticID = kvp.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        clFacePartProbability findObj = null;
                        foreach (clFacePartProbability obj in this.FaceParts)
                        {
                            if (obj != null && obj.Static_ObjectID == staticID)
                            {
                                findObj = obj;
                                break;
                            }
                        }
                        if (findObj != null)
                        {
                            findObj.InitMod(kvp.Value);
                        }
                    }
                }
            }
            root = sr.ReadObject("Relations");
            if (root != null)
            {
                foreach (KeyValuePair<string, ReadItem> kvp in root.Fields)
                {
                    staticID = 0;
                    if (kvp.Value.Exists("StaticObjectID"))
                        staticID = kvp.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        clPerkRelationsMod findObj = null;
                        foreach (clPerkRelationsMod obj in this.Relations)
                        {
                            if (obj != null && obj.Static_ObjectID == staticID)
                            {
                                findObj = obj;
                                break;
                            }
                        }
                        if (findObj != null)
                        {
                            findObj.InitMod(kvp.Value);
                        }
                    }
                }
            }
            // Antiperks forward InitMod recursively into matching existing perks.
            root = sr.ReadObject("Antiperks");
            if (root != null)
            {
                foreach (KeyValuePair<string, ReadItem> kvp in root.Fields)
                {
                    staticID = 0;
                    if (kvp.Value.Exists("StaticObjectID"))
                        staticID = kvp.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        clPerkType findObj = null;
                        foreach (clPerkType obj in this.Antiperks)
                        {
                            if (obj != null && obj.Static_ObjectID == staticID)
                            {
                                findObj = obj;
                                break;
                            }
                        }
                        if (findObj != null)
                        {
                            findObj.InitMod(kvp.Value);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// An empty tag_name falls back to the class name, the same default that Deserialize uses.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "clPerkType";
            using (GStringWriter gsw = new GStringWriter())
            {
                // The GStringWriter created here tracks shared elements only for this one call.
                Serialize(gsw, tag_name);
                return gsw.ToString();
            }
        }
        
        /// <summary>
        /// Writes the tagged text form: ClassID, ID, tag ids, scalars and list blocks. Unlike Save,
        /// scalars and tag ids are written with no zero check. Null list elements write nothing,
        /// and Deserialize leaves their slots null by pre-sizing the list from Count.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "clPerkType";
            // A null writer is replaced with a new local one.
            if (sw == null)
                sw = new GStringWriter();
            // The block is opened under tag_name, and the call ends by closing it with
            // WriteEndObject.
            sw.WriteObject(tag_name);
            // Deserialize(string, ...) fills the object only when it reads back this exact
            // ClassID.
            sw.WriteField("ClassID", 4504205602346438174);
            // ID is written unconditionally, including 0.
            sw.WriteField("ID", this.ID);
            if (AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", AbItems.Count);
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // A static element writes only its .ObjectID entry.
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            sw.WriteField("AbItems[" + i.ToString() + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
                        }
                        else
                        {
                            // A non-static element always writes .Hash, but writes its full nested
                            // object only the first time its hash appears in this writer's ObjSet.
                            sw.WriteField("AbItems[" + i.ToString() + "].Hash", AbItems[i].GetHashCode());
                            if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                AbItems[i].Serialize(sw, "AbItems[" + i.ToString() + "]");
                                sw.ObjSet.Add(AbItems[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("AbItems");
            }
			// Tag ids are written unconditionally, so a zero id is stored too.
			sw.WriteField("Name", this.Name_TagID);
			sw.WriteField("FemaleName", this.FemaleName_TagID);
			sw.WriteField("Description", this.Description_TagID);
			sw.WriteField("FemaleDescription", this.FemaleDescription_TagID);
            if (MinStats != null)
            {
                sw.WriteObject("MinStats");
                sw.WriteField("Count", MinStats.Count);
                for (int i = 0; i < MinStats.Count; i++)
                {
                    if (MinStats[i] != null)
                    {
                        if (MinStats[i].clStat_ObjectID != 0)
                        {
                            sw.WriteField("MinStats[" + i.ToString() + "].ObjectID", MinStats[i].clStat_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("MinStats[" + i.ToString() + "].Hash", MinStats[i].GetHashCode());
                            if (!sw.ObjSet.Contains(MinStats[i].GetHashCode()))
                            {
                                MinStats[i].Serialize(sw, "MinStats[" + i.ToString() + "]");
                                sw.ObjSet.Add(MinStats[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("MinStats");
            }
            if (MaxStats != null)
            {
                sw.WriteObject("MaxStats");
                sw.WriteField("Count", MaxStats.Count);
                for (int i = 0; i < MaxStats.Count; i++)
                {
                    if (MaxStats[i] != null)
                    {
                        if (MaxStats[i].clStat_ObjectID != 0)
                        {
                            sw.WriteField("MaxStats[" + i.ToString() + "].ObjectID", MaxStats[i].clStat_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("MaxStats[" + i.ToString() + "].Hash", MaxStats[i].GetHashCode());
                            if (!sw.ObjSet.Contains(MaxStats[i].GetHashCode()))
                            {
                                MaxStats[i].Serialize(sw, "MaxStats[" + i.ToString() + "]");
                                sw.ObjSet.Add(MaxStats[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("MaxStats");
            }
            // Hidden, Personality and MageCanHave are written through the three-argument
            // WriteField overload.
            sw.WriteField("Hidden", this.Hidden, false);
            sw.WriteField("DefaultValue", this.DefaultValue);
            sw.WriteField("Possibility", this.Possibility);
            sw.WriteField("Positiveness", this.Positiveness);
            sw.WriteField("UncoverChance", this.UncoverChance);
            if (FaceParts != null)
            {
                sw.WriteObject("FaceParts");
                sw.WriteField("Count", FaceParts.Count);
                for (int i = 0; i < FaceParts.Count; i++)
                {
                    if (FaceParts[i] != null)
                    {
                        if (FaceParts[i].clFacePartProbability_ObjectID != 0)
                        {
                            sw.WriteField("FaceParts[" + i.ToString() + "].ObjectID", FaceParts[i].clFacePartProbability_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("FaceParts[" + i.ToString() + "].Hash", FaceParts[i].GetHashCode());
                            if (!sw.ObjSet.Contains(FaceParts[i].GetHashCode()))
                            {
                                FaceParts[i].Serialize(sw, "FaceParts[" + i.ToString() + "]");
                                sw.ObjSet.Add(FaceParts[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("FaceParts");
            }
            if (Relations != null)
            {
                sw.WriteObject("Relations");
                sw.WriteField("Count", Relations.Count);
                for (int i = 0; i < Relations.Count; i++)
                {
                    if (Relations[i] != null)
                    {
                        if (Relations[i].clPerkRelationsMod_ObjectID != 0)
                        {
                            sw.WriteField("Relations[" + i.ToString() + "].ObjectID", Relations[i].clPerkRelationsMod_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Relations[" + i.ToString() + "].Hash", Relations[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Relations[i].GetHashCode()))
                            {
                                Relations[i].Serialize(sw, "Relations[" + i.ToString() + "]");
                                sw.ObjSet.Add(Relations[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Relations");
            }
            if (Antiperks != null)
            {
                sw.WriteObject("Antiperks");
                sw.WriteField("Count", Antiperks.Count);
                for (int i = 0; i < Antiperks.Count; i++)
                {
                    if (Antiperks[i] != null)
                    {
                        // Static antiperks are written by clPerkType_ObjectID, and inline ones
                        // recurse into this method under the name Antiperks[i].
                        if (Antiperks[i].clPerkType_ObjectID != 0)
                        {
                            sw.WriteField("Antiperks[" + i.ToString() + "].ObjectID", Antiperks[i].clPerkType_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Antiperks[" + i.ToString() + "].Hash", Antiperks[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Antiperks[i].GetHashCode()))
                            {
                                Antiperks[i].Serialize(sw, "Antiperks[" + i.ToString() + "]");
                                sw.ObjSet.Add(Antiperks[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Antiperks");
            }
            sw.WriteField("Personality", this.Personality, false);
            sw.WriteField("MageCanHave", this.MageCanHave, false);
            // Closes the block with the same tag_name that opened it.
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root or the tagged object is missing or empty.
        /// Otherwise it returns a new perk, filled only when ClassID matches and left at its
        /// constructor values when it does not.
        /// </summary>
        public static clPerkType Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "clPerkType";
            using (GStringReader gsr = new GStringReader(data))
            {
                if (gsr.RootObject != null)
                {
                    // tag_name must match the name given to Serialize, or nothing is found and
                    // null is returned.
                    ReadItem loadObj = gsr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (loadObj != null && loadObj.Fields != null && loadObj.Fields.Count > 0)
                        {
                            // The constructor fires OnObjectCreated before the ClassID is checked.
                            clPerkType newObj = new clPerkType();
                            // A ClassID that does not match skips the fill, but the empty perk is
                            // still returned.
                            long classID = loadObj.ReadInt64("ClassID");
                            if (classID == 4504205602346438174)
                                newObj.Deserialize(loadObj, isStatic);
							// Returning inside try still runs the finally block, so the root is
							// freed.
							return newObj;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        gsr.RootObject.Free();
                    }
                }
            }
			// Reached only when there is no root object or the tagged object is empty or missing.
			return null;
        }

        /// <summary>
        /// Replaces all six lists with new empty lists before reading, so a list missing from the
        /// input ends up empty rather than null or holding old elements. A null sr leaves just
        /// those empty lists. Scalars and tag ids are read without checking that they are present.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Because the lists are replaced here, Deserialize never merges into existing lists,
            // unlike LoadMod.
            AbItems = new List<clAbilityItem>();
            MinStats = new List<clStat>();
            MaxStats = new List<clStat>();
            FaceParts = new List<clFacePartProbability>();
            Relations = new List<clPerkRelationsMod>();
            Antiperks = new List<clPerkType>();
            if (sr != null)
            {
                int hash = 0;
                long staticID = 0;
                ReadItem root = null;
                // The static id is taken only when isStatic is true. The object is registered in
                // AllStaticObjects only if no object holds that id yet, so the first one
                // registered keeps the id. It is not added to StaticObjects here.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    this.clPerkType_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (this.clPerkType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clPerkType_ObjectID)) ClassCreator.AllStaticObjects[this.clPerkType_ObjectID] = this;
                }
                // ID is read without an Exists check, unlike LoadMod.
                this.ID = sr.ReadInt64("ID");
                root = sr.ReadObject("AbItems");
                if (root != null)
                {
                    // Count sets the list size. Entries written for index i fill slot i, and any
                    // slot with no entry stays null.
                    int len = root.ReadInt32("Count");
                    // Pre-sizing by Count keeps a null that Serialize skipped at its original
                    // index.
                    this.AbItems = new List<clAbilityItem>(new clAbilityItem[len]);
                    for (int i = 0; i < len; i++)
                    {
                        // A .ObjectID entry takes priority over any nested object or hash for the
                        // same index.
                        if (root.Exists("AbItems[" + i.ToString() + "].ObjectID"))
                        {
                            staticID = root.ReadInt64("AbItems[" + i.ToString() + "].ObjectID");
                            // A static id that is unknown leaves the slot null.
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                this.AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[staticID];
                        }
                        else
                        if (root.Exists("AbItems[" + i.ToString() + "]") || root.Exists("AbItems[" + i.ToString() + "].Hash"))
                        {
                            // When only the nested object exists, with no .Hash entry, the hash
                            // read here is expected to come back as 0. The element is then read
                            // fresh and not registered.
                            hash = root.ReadInt32("AbItems[" + i.ToString() + "].Hash");
                            // A hash seen earlier in the same reader reuses that instance instead
                            // of reading another copy.
                            if (hash != 0 && root.StringReader.Exists(hash))
                            {
                                this.AbItems[i] = (clAbilityItem)root.StringReader.Objects[hash];
                            }
                            else
                            {
                                // A new element is created before its nested object is looked up,
                                // so the slot is filled even if that object is absent.
                                this.AbItems[i] = new clAbilityItem();
                                // The nested object is named after the list and index, exactly as
                                // Serialize wrote it.
                                ReadItem readObj = root.ReadObject("AbItems[" + i.ToString() + "]");
                                this.AbItems[i].Deserialize(readObj, isStatic);
                                // The element is registered after its own Deserialize, so later
                                // references to the same hash reuse it.
                                if (hash != 0)
                                    root.StringReader.Objects[hash] = this.AbItems[i];
                            }
                        }
                    }
                }
                // The tag ids are read without checks, so an id absent from the text takes
                // whatever the reader returns for a missing key.
                this.Name_TagID = sr.ReadInt64("Name");
                this.FemaleName_TagID = sr.ReadInt64("FemaleName");
                this.Description_TagID = sr.ReadInt64("Description");
                this.FemaleDescription_TagID = sr.ReadInt64("FemaleDescription");
                root = sr.ReadObject("MinStats");
                if (root != null)
                {
                    int len = root.ReadInt32("Count");
                    this.MinStats = new List<clStat>(new clStat[len]);
                    for (int i = 0; i < len; i++)
                    {
                        if (root.Exists("MinStats[" + i.ToString() + "].ObjectID"))
                        {
                            staticID = root.ReadInt64("MinStats[" + i.ToString() + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                this.MinStats[i] = (clStat)ClassCreator.StaticObjects[staticID];
                        }
                        else
                        if (root.Exists("MinStats[" + i.ToString() + "]") || root.Exists("MinStats[" + i.ToString() + "].Hash"))
                        {
                            hash = root.ReadInt32("MinStats[" + i.ToString() + "].Hash");
                            if (hash != 0 && root.StringReader.Exists(hash))
                            {
                                this.MinStats[i] = (clStat)root.StringReader.Objects[hash];
                            }
                            else
                            {
                                this.MinStats[i] = new clStat();
                                ReadItem readObj = root.ReadObject("MinStats[" + i.ToString() + "]");
                                this.MinStats[i].Deserialize(readObj, isStatic);
                                if (hash != 0)
                                    root.StringReader.Objects[hash] = this.MinStats[i];
                            }
                        }
                    }
                }
                root = sr.ReadObject("MaxStats");
                if (root != null)
                {
                    int len = root.ReadInt32("Count");
                    this.MaxStats = new List<clStat>(new clStat[len]);
                    for (int i = 0; i < len; i++)
                    {
                        if (root.Exists("MaxStats[" + i.ToString() + "].ObjectID"))
                        {
                            staticID = root.ReadInt64("MaxStats[" + i.ToString() + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                this.MaxStats[i] = (clStat)ClassCreator.StaticObjects[staticID];
                        }
                        else
                        if (root.Exists("MaxStats[" + i.ToString() + "]") || root.Exists("MaxStats[" + i.ToString() + "].Hash"))
                        {
                            hash = root.ReadInt32("MaxStats[" + i.ToString() + "].Hash");
                            if (hash != 0 && root.StringReader.Exists(hash))
                            {
                                this.MaxStats[i] = (clStat)root.StringReader.Objects[hash];
                            }
                            else
                            {
                                this.MaxStats[i] = new clStat();
                                ReadItem readObj = root.ReadObject("MaxStats[" + i.ToString() + "]");
                                this.MaxStats[i].Deserialize(readObj, isStatic);
                                if (hash != 0)
                                    root.StringReader.Objects[hash] = this.MaxStats[i];
                            }
                        }
                    }
                }
                // The scalars are read without Exists checks, unlike LoadMod, which leaves absent
                // fields untouched.
                this.Hidden = sr.ReadBoolean("Hidden");
                this.DefaultValue = sr.ReadInt32("DefaultValue");
                this.Possibility = sr.ReadInt32("Possibility");
                this.Positiveness = sr.ReadInt32("Positiveness");
                this.UncoverChance = sr.ReadSingle("UncoverChance");
                root = sr.ReadObject("FaceParts");
                if (root != null)
                {
                    int len = root.ReadInt32("Count");
                    this.FaceParts = new List<clFacePartProbability>(new clFacePartProbability[len]);
                    for (int i = 0; i < len; i++)
                    {
                        if (root.Exists("FaceParts[" + i.ToString() + "].ObjectID"))
                        {
                            staticID = root.ReadInt64("FaceParts[" + i.ToString() + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                this.FaceParts[i] = (clFacePartProbability)ClassCreator.StaticObjects[staticID];
                        }
                        else
                        if (root.Exists("FaceParts[" + i.ToString() + "]") || root.Exists("FaceParts[" + i.ToString() + "].Hash"))
                        {
                            hash = root.ReadInt32("FaceParts[" + i.ToString() + "].Hash");
                            if (hash != 0 && root.StringReader.Exists(hash))
                            {
                                this.FaceParts[i] = (clFacePartProbability)root.StringReader.Objects[hash];
                            }
                            else
                            {
                                this.FaceParts[i] = new clFacePartProbability();
                                ReadItem readObj = root.ReadObject("FaceParts[" + i.ToString() + "]");
                                this.FaceParts[i].Deserialize(readObj, isStatic);
                                if (hash != 0)
                                    root.StringReader.Objects[hash] = this.FaceParts[i];
                            }
                        }
                    }
                }
                root = sr.ReadObject("Relations");
                if (root != null)
                {
                    int len = root.ReadInt32("Count");
                    this.Relations = new List<clPerkRelationsMod>(new clPerkRelationsMod[len]);
                    for (int i = 0; i < len; i++)
                    {
                        if (root.Exists("Relations[" + i.ToString() + "].ObjectID"))
                        {
                            staticID = root.ReadInt64("Relations[" + i.ToString() + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                this.Relations[i] = (clPerkRelationsMod)ClassCreator.StaticObjects[staticID];
                        }
                        else
                        if (root.Exists("Relations[" + i.ToString() + "]") || root.Exists("Relations[" + i.ToString() + "].Hash"))
                        {
                            hash = root.ReadInt32("Relations[" + i.ToString() + "].Hash");
                            if (hash != 0 && root.StringReader.Exists(hash))
                            {
                                this.Relations[i] = (clPerkRelationsMod)root.StringReader.Objects[hash];
                            }
                            else
                            {
                                this.Relations[i] = new clPerkRelationsMod();
                                ReadItem readObj = root.ReadObject("Relations[" + i.ToString() + "]");
                                this.Relations[i].Deserialize(readObj, isStatic);
                                if (hash != 0)
                                    root.StringReader.Objects[hash] = this.Relations[i];
                            }
                        }
                    }
                }
                root = sr.ReadObject("Antiperks");
                if (root != null)
                {
                    int len = root.ReadInt32("Count");
                    // Antiperks are pre-sized from Count like the other lists.
                    this.Antiperks = new List<clPerkType>(new clPerkType[len]);
                    for (int i = 0; i < len; i++)
                    {
                        if (root.Exists("Antiperks[" + i.ToString() + "].ObjectID"))
                        {
                            staticID = root.ReadInt64("Antiperks[" + i.ToString() + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                this.Antiperks[i] = (clPerkType)ClassCreator.StaticObjects[staticID];
                        }
                        else
                        if (root.Exists("Antiperks[" + i.ToString() + "]") || root.Exists("Antiperks[" + i.ToString() + "].Hash"))
                        {
                            hash = root.ReadInt32("Antiperks[" + i.ToString() + "].Hash");
                            if (hash != 0 && root.StringReader.Exists(hash))
                            {
                                this.Antiperks[i] = (clPerkType)root.StringReader.Objects[hash];
                            }
                            else
                            {
                                // A new antiperk is deserialized recursively through this method
                                // with the same isStatic flag.
                                this.Antiperks[i] = new clPerkType();
                                ReadItem readObj = root.ReadObject("Antiperks[" + i.ToString() + "]");
                                this.Antiperks[i].Deserialize(readObj, isStatic);
                                if (hash != 0)
                                    root.StringReader.Objects[hash] = this.Antiperks[i];
                            }
                        }
                    }
                }
                // The last two flags are read unconditionally, the same way Serialize wrote them.
                this.Personality = sr.ReadBoolean("Personality");
                this.MageCanHave = sr.ReadBoolean("MageCanHave");
            }
        }

        #endregion


    }
}
