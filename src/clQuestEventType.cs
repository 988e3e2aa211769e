/*
 * Defines a random quest event type: a record with a level range, a list of filters and a logic
 * delegate, plus the routines that save and restore it. At run time a caller first checks
 * FilterEvent against the quest's map position and location. StartEvent then writes the opening
 * log entry, sets QuestEventLogic's shared Difficulty and People, and hands control to the Logic
 * delegate; StartSubEvent runs that delegate alone. The rest of the class stores the same sixteen
 * fields in four forms: a positional binary stream, a version-safe binary stream of tagged field
 * records, an FSItem item stream and a GStringWriter tree, with mod patches applied through
 * LoadMod and InitMod. In every form, a nested object that has a static object ID is written as a
 * reference into ClassCreator's registries, and other shared objects are written once and then
 * referred back to by hash.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
    /// <summary>
    /// Тип случайного события
    /// </summary>
    public class clQuestEventType : clAbility, ISerializeBin
    {
        /// <summary>
        /// Static hook raised by the parameterless constructor for each new instance, including
        /// those built by DeserializeObject and DeserializeObjectVersionSafe. The copying
        /// constructor does not raise it, so objects made by Clone never reach this hook.
        /// </summary>
        public static Action<clQuestEventType> OnObjectCreated;
        /// <summary>
        /// Registry key that Static_ObjectID returns. Deserialize fills it from StaticObjectID only
        /// when isStatic is set. While it stays 0, a containing object's serializers embed this
        /// object in full instead of writing a reference to it.
        /// </summary>
        public long clQuestEventType_ObjectID;
        /// <summary>
        /// Delegate that carries the event's behaviour; StartEvent and StartSubEvent call it with
        /// the quest, this type and the location. No serializer in this class writes or reads it,
        /// so it survives only through CopyFrom and the copying constructor. A freshly loaded
        /// object has it null until something assigns it.
        /// </summary>
        public dQuestEvent Logic;

        /// <summary>
        /// Intro text looked up in the tag table by Intro_TagID, so changing the tag ID changes the
        /// text without touching this property.
        /// </summary>
        public string Intro
        {
            get
            {
                // Without a hook, the tag-table text is returned as is. With a hook, that text and
                // this object are passed to it, and its return value is used instead.
                if (OnGetTag_Intro == null)
                    return TagValues.GetValue(Intro_TagID);
                else
                    return OnGetTag_Intro(this, TagValues.GetValue(Intro_TagID));
            }
        }


        /// <summary>
        /// Log event kind for the opening log entry. StartEvent replaces a null value with the
        /// RandomEvent log type and keeps it in this field, so the field stays set after the first
        /// run and is saved that way.
        /// </summary>
        public clLogEventType LogEventType = null;
        /// <summary>
        /// Per-instance override for Intro that receives this object and the tag-table text.
        /// Neither the copying constructor nor CopyFrom carries it over, and no serializer stores
        /// it.
        /// </summary>
        public DOnGetTagValue<clQuestEventType> OnGetTag_Intro = null;
        /// <summary>
        /// Tag ID shared by the Intro property and the intro log block; every serializer stores it
        /// under the field name Intro.
        /// </summary>
        public long Intro_TagID = 0x4FF1B00AC005AC04;

        /// <summary>
        /// Stored, copied and serialized here; no method of this class reads it.
        /// </summary>
        public int Cooldown = 0;

        /// <summary>
        /// Inclusive lower bound for the map level that FilterEvent accepts.
        /// </summary>
        public int MinLevel = 0;

        /// <summary>
        /// Inclusive upper bound. With the defaults 0 and 150, a level of 150 passes and 151 fails.
        /// </summary>
        public int MaxLevel = 150;

        /// <summary>
        /// Conditions that FilterEvent checks in list order; every one must pass. Null entries are
        /// logged and skipped rather than failing the check.
        /// </summary>
        public List<clQuestEventFilter> Filters = new List<clQuestEventFilter>();

        /// <summary>
        /// Field initializers run before this body, so the hook already sees defaults such as
        /// MaxLevel 150 and an empty Filters list.
        /// </summary>
        public clQuestEventType()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        /// <summary>
        /// Falls back to a fixed label when no editor name has been set, so lists in the editor
        /// never show an empty entry.
        /// </summary>
        public override string ToString()
        {
            return EditorObjectName ?? "No name";
        }

        /// <summary>
        /// Begins a top-level event. It records a log entry naming the actors that fit the
        /// location, adds the intro text block if there is one, primes QuestEventLogic's shared
        /// Difficulty and People for this quest, then runs Logic. It returns Logic's result, or
        /// Exit when no delegate is set.
        /// </summary>
        public eEventResult StartEvent(clQuest Quest, clLocation Location)
        {
            // The default is assigned to the field itself, not to a local, so later calls and
            // later saves see RandomEvent.
            if (LogEventType == null)
                LogEventType = GameData.LogEventTypes_Obj.RandomEvent;
            // Chooses the actors for the log entry. No location, a biome or the global-events
            // location gives no actors. A dwelling or an areal gives the dweller's creature, which
            // needs Location.Dweller to be set. Any other location gives both the quest's location
            // and the target when they differ, or only the quest's location when they are the
            // same.
            if (Location == null || Location.LocationType == GameData.LocationTypes_Obj.Biome || Location.LocationType == GameData.LocationTypes_Obj.GlobalEvents)
                Quest.AddLogEvent(LogEventType, null, null, this);
            else if (Location.LocationType == GameData.LocationTypes_Obj.Dwelling || Location.LocationType == GameData.LocationTypes_Obj.Areal)
                Quest.AddLogEvent(LogEventType, null, Location.Dweller.Creature, this);
            else if (Location != Quest.Location)
                Quest.AddLogEvent(LogEventType, Quest.Location, Location, this);
            else
                Quest.AddLogEvent(LogEventType, Quest.Location, null, this);
            // The block is added only when the resolved Intro text is non-empty, but it stores
            // Intro_TagID rather than that text, so the text is looked up again wherever the block
            // is shown.
            if (!string.IsNullOrEmpty(Intro))
                Quest.AddLogBlock(new object[] { GameData.LogBlockTypes_Obj.Text, new clLogText() { Text_TagID = Intro_TagID } });
            // Difficulty is the level at the quest's current map cell, the same value FilterEvent
            // compares with MinLevel and MaxLevel. Both shared values are set before Logic runs,
            // so the delegate sees this quest's numbers; StartSubEvent does not refresh them.
            QuestEventLogic.Difficulty = MapLogic.GetLocationLevel(Quest.CurrentPosition.X, Quest.CurrentPosition.Y);
            // People is taken from the quest just before Logic runs, after the log entry has been
            // added.
            QuestEventLogic.People = SubEvents.GetPeopleFromQuest(Quest);
            // A missing delegate ends the event at once with Exit instead of failing.
            if (Logic != null)
                return Logic(Quest, this, Location);
            else
                return eEventResult.Exit;
        }

        /// <summary>
        /// Runs Logic without a log entry or intro and without resetting QuestEventLogic's
        /// Difficulty and People, so it works with whatever the last StartEvent set. Returns Exit
        /// when no delegate is set.
        /// </summary>
        public eEventResult StartSubEvent(clQuest Quest, clLocation Location)
        {
            if (Logic != null)
                return Logic(Quest, this, Location);
            else
                return eEventResult.Exit;
        }

        /// <summary>
        /// Decides whether this event may fire for the quest at the given location. The map level
        /// at the quest's current position must lie within MinLevel..MaxLevel; then each filter is
        /// tested in list order, and the first failure logs a reason and returns false. A
        /// SameLocation filter ends the check with its own result, so filters after it are never
        /// tested.
        /// </summary>
        public bool FilterEvent(clQuest Quest, clLocation Location)
        {
            // Same level source as StartEvent's Difficulty, taken from the quest's current
            // position rather than from the Location argument.
            int level = MapLogic.GetLocationLevel(Quest.CurrentPosition.X, Quest.CurrentPosition.Y);
            // Example: with MinLevel 5, MaxLevel 20 and a level of 4, the check fails here before
            // any filter is looked at; a level of 20 passes on to the filters.
            if (level < MinLevel || level > MaxLevel)
            {
                Log.AddLog("Level difficulty check failed");
                return false;
            }
            // Filters run in list order, so a SameLocation entry placed early hides every check
            // after it.
            foreach (clQuestEventFilter filter in Filters)
            {
                // A null entry is reported to the error log but does not stop the event.
                if (filter == null)
                {
                    Error.AddLog("There is null filter!");
                    continue;
                }
                switch (filter.Filter)
                {
                    // Passes when the location has no dweller. Otherwise it compares what the
                    // player knows about the dweller's creature with the first parameter.
                    case eEventFilter.CreatureKnowledge:
                        if (Location.Dweller == null)
                            break;
                        // The creature's Knowledge reference is resolved through MainLogic to the
                        // player's knowledge record.
                        CreatureType creature = Location.Dweller.Creature;
                        clKnowledge knowledge = MainLogic.GetKnowledge(creature.Knowledge);
                        // Known means a knowledge record exists for the creature and its level is
                        // above zero.
                        bool isKnown = knowledge != null && knowledge.Level > 0;
                        // A known creature with no parameters passes outright.
                        if (isKnown && filter.Parameters.Count == 0)
                            break;
                        // Fails when Invert equals isKnown. Invert false with an unknown creature
                        // fails, so it demands a known one; Invert true with a known creature
                        // fails, so it demands an unknown one.
                        if (filter.Parameters[0].Invert == isKnown)
                        {
                            Log.AddLog("Creature Knowledge failed");
                            return false;
                        }
                        break;
                    // Needs at least one parameter; with none, the filter passes.
                    case eEventFilter.HaveItemGroup:
                        if (filter.Parameters.Count == 0)
                            break;
                        // A first parameter that is not an item group is ignored and the filter
                        // passes.
                        clItemGroup itemGroup = filter.Parameters[0].Object as clItemGroup;
                        if (itemGroup != null)
                        {
                            // At least one quest item must match the group; no match fails the
                            // event.
                            clItem foundItem = ItemLogic.FindItem(itemGroup, Quest.Items);
                            if (foundItem == null)
                            {
                                Log.AddLog("Item Group failed");
                                return false;
                            }
                        }
                        break;
                    // Fails only when the quest carries no items at all.
                    case eEventFilter.HaveInventory:
                        if (Quest.Items.Count == 0)
                        {
                            Log.AddLog("Inventory failed");
                            return false;
                        }
                        break;
                    // Passes when the location has no dweller, when there are no parameters, or
                    // when the first parameter is not a reputation.
                    case eEventFilter.DwellerRelationship:
                        if (Location.Dweller == null)
                            break;
                        if (filter.Parameters.Count == 0)
                            break;
                        clReputation reputation = filter.Parameters[0].Object as clReputation;
                        if (reputation == null)
                            break;
                        // The dweller's reputation is compared with the parameter's reputation
                        // object itself.
                        bool sameReputation = Location.Dweller.Reputation == reputation;
                        // Same Invert rule as for knowledge: Invert false fails unless the
                        // dweller's reputation is that one, and Invert true fails when it is.
                        if (filter.Parameters[0].Invert == sameReputation)
                        {
                            Log.AddLog("Dweller Relationship failed");
                            return false;
                        }
                        break;
                    case eEventFilter.SameLocation:
                        // Returns at once with whether the quest is already at this location,
                        // skipping every later filter and the final true.
                        return Quest.Location == Location;
                    default:
                        // Any filter kind not handled above throws instead of being skipped.
                        throw new ArgumentOutOfRangeException();
                }
            }
            // Reached only when the level fits and no filter failed or returned early.
            return true;
        }

        /// <summary>
        /// Always passes false to the base method, so the goInDeep argument has no effect here.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        /// <summary>
        /// Forwards goInDeep unchanged; nothing is added for this class's own fields.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~clQuestEventType()
        {
        }

        /// <summary>
        /// Reads one field of the version-safe binary form from the stream into obj.
        /// </summary>
        private delegate void DReadclQuestEventTypeField(GBufferReader br, clQuestEventType obj);
        /// <summary>
        /// Field readers keyed by hash string. The static constructor fills the table once, and
        /// DeserializeFieldVersionSafe uses it for every record.
        /// </summary>
        private static Dictionary<string, DReadclQuestEventTypeField> ReadField;
        /// <summary>
        /// Registers a reader for each of the sixteen stored fields under two keys: a hash of the
        /// field's name and type, and a hash built from the field's ID constants. The version-safe
        /// writer emits both keys in each record and the reader tries the ID-based one first, so a
        /// record is still read when only one of its two keys matches. The order of registration
        /// does not matter.
        /// </summary>
        static clQuestEventType()
        {
            ReadField = new Dictionary<string, DReadclQuestEventTypeField>();
            // clAbilityItem;clActiveObject;clAbility;clQuestEventType
            ReadField[Utils.GetHash("Priority", "int")] = ReadField[Utils.GetHash(0x2D888792C80605FE, 0x1)] = (br, obj) => { obj.Priority = br.ReadInt32(); };
            // Reference lists are encoded as a count, where -1 means a null list, then one tag per
            // entry: -1 for a null entry, -2 followed by a 64-bit static object ID, or a hash. A
            // hash either repeats an object already read from this stream or is followed by that
            // object's class name and body. Example: [null, static 42, new flag X] reads as 3, -1,
            // -2, 42, hash of X, class name, body of X.
            ReadField[Utils.GetHash("ModFlagList", "List<clModificatorFlag>")] = ReadField[Utils.GetHash(0x7F88881B57060861, 0x4D808100AF035F5B)] = (br, obj) =>
            {
                int t = 0;
                int count = 0;
                count = br.ReadInt32();
                // -1 leaves the list null while 0 gives an empty list, so the two round-trip
                // differently.
                if (count == -1)
                    obj.ModFlagList = null;
                else
                {
                    obj.ModFlagList = new List<clModificatorFlag>();
                    for (int i = 0; i < count; i++)
                    {
                        t = br.ReadInt32();
                        // A null entry keeps its slot, so positions in the list are preserved.
                        if (t == -1)
                            obj.ModFlagList.Add(null);
                        else if (t == -2)
                        {
                            // A static ID that is 0 or not in ClassCreator.StaticObjects becomes a
                            // null entry instead of an error.
                            long static_id = br.ReadInt64();
                            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                obj.ModFlagList.Add((clModificatorFlag)ClassCreator.StaticObjects[static_id]);
                            else
                                obj.ModFlagList.Add(null);
                        }
                        else if (br.ContainReadObject(t))
                            obj.ModFlagList.Add((clModificatorFlag)br.GetReadObject(t));
                        else
                        {
                            // The class name written before the body picks the concrete type; if
                            // it yields no object of the list's type, a null entry is added.
                            clModificatorFlag readObj = ClassCreator.Create(br.ReadString()) as clModificatorFlag;
                            if (readObj != null)
                            {
                                // The new object is registered under its hash before its body is
                                // read, so a reference back to it from inside its own fields
                                // resolves to this instance.
                                br.AddToReadObject(t, readObj);
                                readObj.DeserializeBinVersionSafe(br);
                            }
                            obj.ModFlagList.Add(readObj);
                        }
                    }
                }
            };
            // Same list encoding as ModFlagList, for event types.
            ReadField[Utils.GetHash("EventTypes", "List<clEventType>")] = ReadField[Utils.GetHash(0x17BFB5EACE078A2A, 0x6831EAA09738CE8)] = (br, obj) =>
            {
                int t = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1)
                    obj.EventTypes = null;
                else
                {
                    obj.EventTypes = new List<clEventType>();
                    // Each entry goes through the same four cases: null, static reference, earlier
                    // object, or new object with class name.
                    for (int i = 0; i < count; i++)
                    {
                        t = br.ReadInt32();
                        if (t == -1)
                            obj.EventTypes.Add(null);
                        else if (t == -2)
                        {
                            long static_id = br.ReadInt64();
                            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                obj.EventTypes.Add((clEventType)ClassCreator.StaticObjects[static_id]);
                            else
                                obj.EventTypes.Add(null);
                        }
                        else if (br.ContainReadObject(t))
                            obj.EventTypes.Add((clEventType)br.GetReadObject(t));
                        else
                        {
                            clEventType readObj = ClassCreator.Create(br.ReadString()) as clEventType;
                            if (readObj != null)
                            {
                                br.AddToReadObject(t, readObj);
                                readObj.DeserializeBinVersionSafe(br);
                            }
                            obj.EventTypes.Add(readObj);
                        }
                    }
                }
            };
            // Single references use the same tags as list entries, without a count.
            ReadField[Utils.GetHash("Counter", "clAbility")] = ReadField[Utils.GetHash(0x7A5C936A1A09DB51, 0x5B031EB0CA8C6532)] = (br, obj) =>
            {
                int t = 0;
                t = br.ReadInt32();
                if (t == -1)
                    obj.Counter = null;
                else if (t == -2)
                {
                    long static_id = br.ReadInt64();
                    if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                        obj.Counter = (clAbility)ClassCreator.StaticObjects[static_id];
                    else
                        obj.Counter = null;
                }
                else if (br.ContainReadObject(t))
                    obj.Counter = (clAbility)br.GetReadObject(t);
                else
                {
                    // The created object is stored in the field and registered under its hash
                    // before its body is read, so a nested back-reference finds it.
                    obj.Counter = ClassCreator.Create(br.ReadString()) as clAbility;
                    if (obj.Counter != null)
                    {
                        br.AddToReadObject(t, obj.Counter);
                        obj.Counter.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Name travels as a 64-bit tag ID, not as text.
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(0x1E68883646030759, 0x8)] = (br, obj) => { obj.Name_TagID = br.ReadInt64(); };
            ReadField[Utils.GetHash("Text", "string")] = ReadField[Utils.GetHash(0x4B68853B08030527, 0x4)] = (br, obj) => { obj.Text = br.ReadString(); };
            ReadField[Utils.GetHash("Visibility", "bool")] = ReadField[Utils.GetHash(0x1F48C34147081E61, 0x3)] = (br, obj) => { obj.Visibility = br.ReadBool(); };
            // The enum is stored as its integer value; an integer with no named member still casts
            // without error.
            ReadField[Utils.GetHash("StackMode", "eStackMode")] = ReadField[Utils.GetHash(0x5E84F6D50E0B4CA3, 0x0C83DEF24F090733)] = (br, obj) => { obj.StackMode = (eStackMode)br.ReadInt32(); };
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(0x31826FA7165422C5, 0x8)] = (br, obj) => { obj.ID = br.ReadInt64(); };
            // Same list encoding, for ability items.
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(0x1759FEC925AAF072, 0x3B59FE6DC544EA69)] = (br, obj) =>
            {
                int t = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1)
                    obj.AbItems = null;
                else
                {
                    obj.AbItems = new List<clAbilityItem>();
                    for (int i = 0; i < count; i++)
                    {
                        t = br.ReadInt32();
                        if (t == -1)
                            obj.AbItems.Add(null);
                        else if (t == -2)
                        {
                            long static_id = br.ReadInt64();
                            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_id]);
                            else
                                obj.AbItems.Add(null);
                        }
                        else if (br.ContainReadObject(t))
                            obj.AbItems.Add((clAbilityItem)br.GetReadObject(t));
                        else
                        {
                            clAbilityItem readObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
                            if (readObj != null)
                            {
                                br.AddToReadObject(t, readObj);
                                readObj.DeserializeBinVersionSafe(br);
                            }
                            obj.AbItems.Add(readObj);
                        }
                    }
                }
            };
            // Same single-reference encoding as Counter, for the log event type.
            ReadField[Utils.GetHash("LogEventType", "clLogEventType")] = ReadField[Utils.GetHash(0x4FB9236B3303917F, 0x59CB97279803A77D)] = (br, obj) =>
            {
                int t = 0;
                t = br.ReadInt32();
                if (t == -1)
                    obj.LogEventType = null;
                else if (t == -2)
                {
                    long static_id = br.ReadInt64();
                    if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                        obj.LogEventType = (clLogEventType)ClassCreator.StaticObjects[static_id];
                    else
                        obj.LogEventType = null;
                }
                else if (br.ContainReadObject(t))
                    obj.LogEventType = (clLogEventType)br.GetReadObject(t);
                else
                {
                    obj.LogEventType = ClassCreator.Create(br.ReadString()) as clLogEventType;
                    if (obj.LogEventType != null)
                    {
                        br.AddToReadObject(t, obj.LogEventType);
                        obj.LogEventType.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Intro is stored as its tag ID.
            ReadField[Utils.GetHash("Intro", "long")] = ReadField[Utils.GetHash(0x4FF1B00AC005AC04, 0x8)] = (br, obj) => { obj.Intro_TagID = br.ReadInt64(); };
            ReadField[Utils.GetHash("Cooldown", "int")] = ReadField[Utils.GetHash(0x7747768DA405C5CD, 0x1)] = (br, obj) => { obj.Cooldown = br.ReadInt32(); };
            ReadField[Utils.GetHash("MinLevel", "int")] = ReadField[Utils.GetHash(0x73F43DF9C7084F2F, 0x1)] = (br, obj) => { obj.MinLevel = br.ReadInt32(); };
            ReadField[Utils.GetHash("MaxLevel", "int")] = ReadField[Utils.GetHash(0x0FF43E0DC308510B, 0x1)] = (br, obj) => { obj.MaxLevel = br.ReadInt32(); };
            // Same list encoding, for filters; null entries read here are later skipped by
            // FilterEvent.
            ReadField[Utils.GetHash("Filters", "List<clQuestEventFilter>")] = ReadField[Utils.GetHash(0x2FF43F2CAA08EE02, 0x2BF43D84390846C9)] = (br, obj) =>
            {
                int t = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1)
                    obj.Filters = null;
                else
                {
                    obj.Filters = new List<clQuestEventFilter>();
                    for (int i = 0; i < count; i++)
                    {
                        t = br.ReadInt32();
                        if (t == -1)
                            obj.Filters.Add(null);
                        else if (t == -2)
                        {
                            long static_id = br.ReadInt64();
                            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                obj.Filters.Add((clQuestEventFilter)ClassCreator.StaticObjects[static_id]);
                            else
                                obj.Filters.Add(null);
                        }
                        else if (br.ContainReadObject(t))
                            obj.Filters.Add((clQuestEventFilter)br.GetReadObject(t));
                        else
                        {
                            clQuestEventFilter readObj = ClassCreator.Create(br.ReadString()) as clQuestEventFilter;
                            if (readObj != null)
                            {
                                br.AddToReadObject(t, readObj);
                                readObj.DeserializeBinVersionSafe(br);
                            }
                            obj.Filters.Add(readObj);
                        }
                    }
                }
            };
        }


        // Конструктор копирования данных из класса
        public void CopyFrom(clQuestEventType obj)
        {
            // Copies onto this existing object. A null source does nothing. Lists and nested
            // objects are shared with the source rather than duplicated, so a later change to a
            // list through either object shows in both.
            if (obj == null) return;

            //clAbilityItem
            //clActiveObject
            //clAbility
            //clQuestEventType
            Priority = obj.Priority;
            // The list objects themselves are shared, not their contents copied into new lists.
            ModFlagList = obj.ModFlagList;
            EventTypes = obj.EventTypes;
            Counter = obj.Counter;
            Text = obj.Text;
            Visibility = obj.Visibility;
            StackMode = obj.StackMode;
            // Unlike the copying constructor, ID is taken over as is, so both objects end up with
            // the same ID.
            ID = obj.ID;
            AbItems = obj.AbItems;
            LogEventType = obj.LogEventType;
            // The delegate is copied, so this object runs the same event logic.
            Logic = obj.Logic;
            Cooldown = obj.Cooldown;
            MinLevel = obj.MinLevel;
            MaxLevel = obj.MaxLevel;
            Filters = obj.Filters;
        }
        // Конструктор копии объекта
        public clQuestEventType(clQuestEventType obj)
        {
            // Copying constructor behind Clone. A null source leaves only the field initializer
            // values, and OnObjectCreated is not raised in either case. Lists are rebuilt; ability
            // items and filters without a static ID are cloned, other nested objects are shared,
            // and ID gets a fresh value.
            if (obj == null) return;

            //clAbilityItem
            //clActiveObject
            //clAbility
            //clQuestEventType
            Priority = obj.Priority;
            // A new list is built, but each entry is the same modifier flag object as in the
            // source, so changing a flag affects both objects while adding or removing entries
            // does not.
            if (obj.ModFlagList != null)
            {
                ModFlagList = new List<clModificatorFlag>();
                for (int i = 0; i < obj.ModFlagList.Count; i++)
                {
                    if (obj.ModFlagList[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.ModFlagList[i].Static_ObjectID))
                            ModFlagList.Add((clModificatorFlag)obj.ModFlagList[i]);
                        else
                            ModFlagList.Add((clModificatorFlag)obj.ModFlagList[i]);
                    }
                    else
                        ModFlagList.Add(null);
                }
            }
            else
                ModFlagList = null;
            // Event types follow the same rule: new list, same entries.
            if (obj.EventTypes != null)
            {
                EventTypes = new List<clEventType>();
                for (int i = 0; i < obj.EventTypes.Count; i++)
                {
                    if (obj.EventTypes[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.EventTypes[i].Static_ObjectID))
                            EventTypes.Add((clEventType)obj.EventTypes[i]);
                        else
                            EventTypes.Add((clEventType)obj.EventTypes[i]);
                    }
                    else
                        EventTypes.Add(null);
                }
            }
            else
                EventTypes = null;
            // Counter refers to the same object as the source's.
            if (obj.Counter != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Counter.Static_ObjectID))
                    Counter = (clAbility)obj.Counter;
                else
                    Counter = (clAbility)obj.Counter;
            }
            else
                Counter = null;
            // Name and text settings are copied as plain values.
            Name_TagID = obj.Name_TagID;
            Text = obj.Text;
            Visibility = obj.Visibility;
            StackMode = obj.StackMode;
            // The copy gets a new unique ID from Uin rather than the source's.
            ID = Uin.NewUIN;
            if (obj.AbItems != null)
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // Entries registered as static objects are shared; any other ability item
                        // is cloned with its own copying constructor, so changing it leaves the
                        // source untouched.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                            AbItems.Add((clAbilityItem)obj.AbItems[i]);
                        else
                            AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                    }
                    else
                        AbItems.Add(null);
                }
            }
            else
                AbItems = null;
            // LogEventType is shared with the source.
            if (obj.LogEventType != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.LogEventType.Static_ObjectID))
                    LogEventType = (clLogEventType)obj.LogEventType;
                else
                    LogEventType = (clLogEventType)obj.LogEventType;
            }
            else
                LogEventType = null;

            // Shares the delegate and copies the Intro tag and the three integer settings.
            Logic = obj.Logic;
            Intro_TagID = obj.Intro_TagID;
            Cooldown = obj.Cooldown;
            MinLevel = obj.MinLevel;
            MaxLevel = obj.MaxLevel;
            // Filters follow the ability-item rule: static filters are shared, others are cloned.
            if (obj.Filters != null)
            {
                Filters = new List<clQuestEventFilter>();
                for (int i = 0; i < obj.Filters.Count; i++)
                {
                    if (obj.Filters[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Filters[i].Static_ObjectID))
                            Filters.Add((clQuestEventFilter)obj.Filters[i]);
                        else
                            Filters.Add(new clQuestEventFilter(obj.Filters[i]));
                    }
                    else
                        Filters.Add(null);
                }
            }
            else
                Filters = null;
        }

        /// <summary>
        /// Name shown in the editor; ToString falls back to a fixed label when it is null. None of
        /// the serializers in this class write it.
        /// </summary>
        public override string EditorObjectName
        {
            set;
            get;
        }

        // Загрузка/сохранение в/из файла в бинарном формате - Общий объект

        /// <summary>
        /// Очищает данные в свойствах и обнуляет значения:)
        /// </summary>
        public override void Clear()
        {
            // Resets this event type in place. The LogEventType object is cleared rather than
            // detached, so any other object that holds the same instance sees it cleared too.
            if (LogEventType != null)
                LogEventType.Clear();
            Cooldown = 0;
            MinLevel = 0;
            // After Clear both level bounds are 0, so FilterEvent then accepts only a level of 0
            // until new bounds are set.
            MaxLevel = 0;
            if (Filters != null)
            {
                // The existing list is emptied rather than replaced; an object that got this list
                // through CopyFrom loses its filters too.
                Filters.Clear();
            }
            // The base class clears its own fields last.
            base.Clear();
        }

		/// <summary>
		/// Copy made through the copying constructor; see it for which parts are shared and which
		/// are cloned.
		/// </summary>
		public clQuestEventType Clone()
		{
			return new clQuestEventType(this);
		}

		/// <summary>
		/// Serializers use a nonzero value to write this object as a registry reference instead of
		/// its full data.
		/// </summary>
		public override long Static_ObjectID 
		{
			get
			{
				return clQuestEventType_ObjectID; 
			}
		}

		/// <summary>
		/// Writes the positional binary form to a file, replacing any existing file.
		/// </summary>
		public override void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}

		/// <summary>
		/// Same bytes, compressed as a whole with Utils.CompressData; DeserializeFromBinFileZip
		/// reads them back.
		/// </summary>
		public override void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// A fresh writer is made per call, so its record of already-saved hashes starts empty and
		/// each shared object is written in full once per call.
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
		/// Compresses the finished buffer as a whole rather than field by field.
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
		/// Positional form: the class name, then every field in a fixed order with no field tags.
		/// DeserializeBin reads the same order, so adding, removing or moving a field here needs
		/// the same change there, and data written in the old order can no longer be read.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			// A nested read picks the class from this name, while the top-level DeserializeBin
			// overloads skip it.
			bw.Write(/*ClassName*/"clQuestEventType");
			bw.Write(Priority);
			// -1 marks a null list; otherwise the count follows.
			if (ModFlagList == null) 
				bw.Write(-1);
			else
			{
				bw.Write(ModFlagList.Count);
				for (int pi0 = 0; pi0 < ModFlagList.Count; pi0++)
				{
					if (ModFlagList[pi0] == null)
						bw.Write(-1);
					else if (ModFlagList[pi0].Static_ObjectID != 0)
					{
						// Objects with a static ID are written as -2 plus the ID; the reader looks
						// them up in ClassCreator.StaticObjects.
						bw.Write(-2);
						bw.Write(ModFlagList[pi0].Static_ObjectID);
					}
					else
					{
						int h = 0;
						// Other objects are keyed by HashID. The first occurrence in this writer
						// writes the hash and then the full object, later ones write only the
						// hash. Because the hash is recorded before the body is written, a cycle
						// back to the object ends at its hash.
						h = ModFlagList[pi0].HashID;
						bw.Write(h);
						if (!bw.ContainSavedObject(h))
						{
							bw.AddToSaveObject(h);
							ModFlagList[pi0].SerializeBin(bw);
						}
					}
				}
			}
			if (EventTypes == null) 
				bw.Write(-1);
			else
			{
				bw.Write(EventTypes.Count);
				for (int pi0 = 0; pi0 < EventTypes.Count; pi0++)
				{
					if (EventTypes[pi0] == null)
						bw.Write(-1);
					else if (EventTypes[pi0].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(EventTypes[pi0].Static_ObjectID);
					}
					else
					{
						int h = 0;
						h = EventTypes[pi0].HashID;
						bw.Write(h);
						if (!bw.ContainSavedObject(h))
						{
							bw.AddToSaveObject(h);
							EventTypes[pi0].SerializeBin(bw);
						}
					}
				}
			}
			// Single reference, same tags as list entries but without a count.
			if (Counter == null)
				bw.Write(-1);
			else if (Counter.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Counter.Static_ObjectID);
			}
			else
			{
				int h = 0;
				h = Counter.HashID;
				bw.Write(h);
				if (!bw.ContainSavedObject(h))
				{
					bw.AddToSaveObject(h);
					Counter.SerializeBin(bw);
				}
			}
			// Scalar fields are written bare, in this order.
			bw.Write(Name_TagID);
			bw.Write(Text);
			bw.Write(Visibility);
			bw.Write((int)StackMode);
			bw.Write(ID);
			// Ability items use the list encoding above.
			if (AbItems == null) 
				bw.Write(-1);
			else
			{
				bw.Write(AbItems.Count);
				for (int pi0 = 0; pi0 < AbItems.Count; pi0++)
				{
					if (AbItems[pi0] == null)
						bw.Write(-1);
					else if (AbItems[pi0].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(AbItems[pi0].Static_ObjectID);
					}
					else
					{
						int h = 0;
						h = AbItems[pi0].HashID;
						bw.Write(h);
						if (!bw.ContainSavedObject(h))
						{
							bw.AddToSaveObject(h);
							AbItems[pi0].SerializeBin(bw);
						}
					}
				}
			}
			// LogEventType uses the single-reference tags.
			if (LogEventType == null)
				bw.Write(-1);
			else if (LogEventType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(LogEventType.Static_ObjectID);
			}
			else
			{
				int h = 0;
				h = LogEventType.HashID;
				bw.Write(h);
				if (!bw.ContainSavedObject(h))
				{
					bw.AddToSaveObject(h);
					LogEventType.SerializeBin(bw);
				}
			}
			// Intro's tag ID, then the three integer settings.
			bw.Write(Intro_TagID);
			bw.Write(Cooldown);
			bw.Write(MinLevel);
			bw.Write(MaxLevel);
			// Filters come last; DeserializeBin ends after reading them.
			if (Filters == null) 
				bw.Write(-1);
			else
			{
				bw.Write(Filters.Count);
				for (int pi0 = 0; pi0 < Filters.Count; pi0++)
				{
					if (Filters[pi0] == null)
						bw.Write(-1);
					else if (Filters[pi0].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Filters[pi0].Static_ObjectID);
					}
					else
					{
						int h = 0;
						h = Filters[pi0].HashID;
						bw.Write(h);
						if (!bw.ContainSavedObject(h))
						{
							bw.AddToSaveObject(h);
							Filters[pi0].SerializeBin(bw);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes the version-safe form to a file, replacing any existing file.
		/// </summary>
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		/// <summary>
		/// Version-safe bytes compressed as a whole.
		/// </summary>
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		/// <summary>
		/// A fresh writer per call, as for the positional form.
		/// </summary>
		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		/// <summary>
		/// Compressed version-safe bytes in memory.
		/// </summary>
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Version-safe form: the class name, a field count, then one record per field holding the
		/// ID-based hash, the name-and-type hash, an end offset and the value. A reader that meets
		/// a record it has no reader for jumps to the end offset, so one unknown record is skipped
		/// instead of throwing off the rest.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write(/*ClassName*/"clQuestEventType");
			// Read back as the number of field records; it equals the sixteen records written
			// below and has to change with them.
			bw.Write(/*ClassStructHash*/16);
			// Each record starts with the two lookup keys that ReadField is keyed by.
			bw.Write(Utils.GetHash(0x2D888792C80605FE, 0x1)/*HashID*/);
			bw.Write(Utils.GetHash("Priority", "int")/*HashName*/);
			// Placeholder for the record's end offset, overwritten once the value is written.
			int pos = bw.Position;
			bw.Write(pos);
			bw.Write(Priority);
			// Back-patch. For example, with the placeholder at offset 100 and the value ending at
			// 112, the writer jumps to 100, writes 112 there, and returns to 112 to start the next
			// record. The reader treats this number as an absolute position, not a length.
			int last = bw.Position;
			bw.Position = pos;
			bw.Write(last);
			bw.Position = last;
			// ModFlagList record, with the same list encoding as the positional form.
			bw.Write(Utils.GetHash(0x7F88881B57060861, 0x4D808100AF035F5B)/*HashID*/);
			bw.Write(Utils.GetHash("ModFlagList", "List<clModificatorFlag>")/*HashName*/);
			pos = bw.Position;
			bw.Write(pos);
			if (ModFlagList == null) 
				bw.Write(-1);
			else
			{
				bw.Write(ModFlagList.Count);
				for (int pi0 = 0; pi0 < ModFlagList.Count; pi0++)
				{
					if (ModFlagList[pi0] == null)
						bw.Write(-1);
					else if (ModFlagList[pi0].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(ModFlagList[pi0].Static_ObjectID);
					}
					else
					{
						int h = 0;
						h = ModFlagList[pi0].HashID;
						bw.Write(h);
						if (!bw.ContainSavedObject(h))
						{
							bw.AddToSaveObject(h);
							// Nested objects are written in the version-safe form too, so each
							// carries its own field records and count.
							ModFlagList[pi0].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			last = bw.Position;
			bw.Position = pos;
			bw.Write(last);
			bw.Position = last;
			bw.Write(Utils.GetHash(0x17BFB5EACE078A2A, 0x6831EAA09738CE8)/*HashID*/);
			bw.Write(Utils.GetHash("EventTypes", "List<clEventType>")/*HashName*/);
			pos = bw.Position;
			bw.Write(pos);
			if (EventTypes == null) 
				bw.Write(-1);
			else
			{
				bw.Write(EventTypes.Count);
				for (int pi0 = 0; pi0 < EventTypes.Count; pi0++)
				{
					if (EventTypes[pi0] == null)
						bw.Write(-1);
					else if (EventTypes[pi0].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(EventTypes[pi0].Static_ObjectID);
					}
					else
					{
						int h = 0;
						h = EventTypes[pi0].HashID;
						bw.Write(h);
						if (!bw.ContainSavedObject(h))
						{
							bw.AddToSaveObject(h);
							EventTypes[pi0].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			last = bw.Position;
			bw.Position = pos;
			bw.Write(last);
			bw.Position = last;
			// Counter record, with single-reference tags.
			bw.Write(Utils.GetHash(0x7A5C936A1A09DB51, 0x5B031EB0CA8C6532)/*HashID*/);
			bw.Write(Utils.GetHash("Counter", "clAbility")/*HashName*/);
			pos = bw.Position;
			bw.Write(pos);
			if (Counter == null)
				bw.Write(-1);
			else if (Counter.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Counter.Static_ObjectID);
			}
			else
			{
				int h = 0;
				h = Counter.HashID;
				bw.Write(h);
				if (!bw.ContainSavedObject(h))
				{
					bw.AddToSaveObject(h);
					Counter.SerializeBinVersionSafe(bw);
				}
			}
			last = bw.Position;
			bw.Position = pos;
			bw.Write(last);
			bw.Position = last;
			// Scalar records repeat the same steps: keys, placeholder, value, back-patch.
			bw.Write(Utils.GetHash(0x1E68883646030759, 0x8)/*HashID*/);
			bw.Write(Utils.GetHash("Name", "long")/*HashName*/);
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Name_TagID);
			last = bw.Position;
			bw.Position = pos;
			bw.Write(last);
			bw.Position = last;
			bw.Write(Utils.GetHash(0x4B68853B08030527, 0x4)/*HashID*/);
			bw.Write(Utils.GetHash("Text", "string")/*HashName*/);
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Text);
			last = bw.Position;
			bw.Position = pos;
			bw.Write(last);
			bw.Position = last;
			bw.Write(Utils.GetHash(0x1F48C34147081E61, 0x3)/*HashID*/);
			bw.Write(Utils.GetHash("Visibility", "bool")/*HashName*/);
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Visibility);
			last = bw.Position;
			bw.Position = pos;
			bw.Write(last);
			bw.Position = last;
			bw.Write(Utils.GetHash(0x5E84F6D50E0B4CA3, 0x0C83DEF24F090733)/*HashID*/);
			bw.Write(Utils.GetHash("StackMode", "eStackMode")/*HashName*/);
			pos = bw.Position;
			bw.Write(pos);
			bw.Write((int)StackMode);
			last = bw.Position;
			bw.Position = pos;
			bw.Write(last);
			bw.Position = last;
			bw.Write(Utils.GetHash(0x31826FA7165422C5, 0x8)/*HashID*/);
			bw.Write(Utils.GetHash("ID", "long")/*HashName*/);
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(ID);
			last = bw.Position;
			bw.Position = pos;
			bw.Write(last);
			bw.Position = last;
			// AbItems record with the list encoding.
			bw.Write(Utils.GetHash(0x1759FEC925AAF072, 0x3B59FE6DC544EA69)/*HashID*/);
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>")/*HashName*/);
			pos = bw.Position;
			bw.Write(pos);
			if (AbItems == null) 
				bw.Write(-1);
			else
			{
				bw.Write(AbItems.Count);
				for (int pi0 = 0; pi0 < AbItems.Count; pi0++)
				{
					if (AbItems[pi0] == null)
						bw.Write(-1);
					else if (AbItems[pi0].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(AbItems[pi0].Static_ObjectID);
					}
					else
					{
						int h = 0;
						h = AbItems[pi0].HashID;
						bw.Write(h);
						if (!bw.ContainSavedObject(h))
						{
							bw.AddToSaveObject(h);
							AbItems[pi0].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			last = bw.Position;
			bw.Position = pos;
			bw.Write(last);
			bw.Position = last;
			// LogEventType record with single-reference tags.
			bw.Write(Utils.GetHash(0x4FB9236B3303917F, 0x59CB97279803A77D)/*HashID*/);
			bw.Write(Utils.GetHash("LogEventType", "clLogEventType")/*HashName*/);
			pos = bw.Position;
			bw.Write(pos);
			if (LogEventType == null)
				bw.Write(-1);
			else if (LogEventType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(LogEventType.Static_ObjectID);
			}
			else
			{
				int h = 0;
				h = LogEventType.HashID;
				bw.Write(h);
				if (!bw.ContainSavedObject(h))
				{
					bw.AddToSaveObject(h);
					LogEventType.SerializeBinVersionSafe(bw);
				}
			}
			last = bw.Position;
			bw.Position = pos;
			bw.Write(last);
			bw.Position = last;
			// Intro record holding the tag ID.
			bw.Write(Utils.GetHash(0x4FF1B00AC005AC04, 0x8)/*HashID*/);
			bw.Write(Utils.GetHash("Intro", "long")/*HashName*/);
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Intro_TagID);
			last = bw.Position;
			bw.Position = pos;
			bw.Write(last);
			bw.Position = last;
			bw.Write(Utils.GetHash(0x7747768DA405C5CD, 0x1)/*HashID*/);
			bw.Write(Utils.GetHash("Cooldown", "int")/*HashName*/);
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Cooldown);
			last = bw.Position;
			bw.Position = pos;
			bw.Write(last);
			bw.Position = last;
			bw.Write(Utils.GetHash(0x73F43DF9C7084F2F, 0x1)/*HashID*/);
			bw.Write(Utils.GetHash("MinLevel", "int")/*HashName*/);
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(MinLevel);
			last = bw.Position;
			bw.Position = pos;
			bw.Write(last);
			bw.Position = last;
			bw.Write(Utils.GetHash(0x0FF43E0DC308510B, 0x1)/*HashID*/);
			bw.Write(Utils.GetHash("MaxLevel", "int")/*HashName*/);
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(MaxLevel);
			last = bw.Position;
			bw.Position = pos;
			bw.Write(last);
			bw.Position = last;
			// Filters record, the last of the sixteen.
			bw.Write(Utils.GetHash(0x2FF43F2CAA08EE02, 0x2BF43D84390846C9)/*HashID*/);
			bw.Write(Utils.GetHash("Filters", "List<clQuestEventFilter>")/*HashName*/);
			pos = bw.Position;
			bw.Write(pos);
			if (Filters == null) 
				bw.Write(-1);
			else
			{
				bw.Write(Filters.Count);
				for (int pi0 = 0; pi0 < Filters.Count; pi0++)
				{
					if (Filters[pi0] == null)
						bw.Write(-1);
					else if (Filters[pi0].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Filters[pi0].Static_ObjectID);
					}
					else
					{
						int h = 0;
						h = Filters[pi0].HashID;
						bw.Write(h);
						if (!bw.ContainSavedObject(h))
						{
							bw.AddToSaveObject(h);
							Filters[pi0].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// The final back-patch leaves the writer at the end of the data.
			last = bw.Position;
			bw.Position = pos;
			bw.Write(last);
			bw.Position = last;
		}

		/// <summary>
		/// Does nothing when the file does not exist, leaving the object unchanged.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// Decompresses the whole file, then reads the positional form.
		/// </summary>
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Skips the class name that SerializeBin wrote first.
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
		/// Decompresses, skips the class name, then reads the positional form.
		/// </summary>
		public override void DeserializeBinZip(byte[] data)
		{
			byte[] temp = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(temp, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Reads the positional form in exactly the order SerializeBin wrote it. There are no tags
		/// to resync on, so any difference in order or types misreads every later field. Objects
		/// come back through the same -1, -2 and hash tags as in the version-safe readers, but
		/// nested bodies are read positionally.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int t = 0, count = 0;
			// Priority, then the ModFlagList count.
			Priority = br.ReadInt32(); count = br.ReadInt32();
			if (count == -1)
				ModFlagList = null;
			else
			{
				ModFlagList = new List<clModificatorFlag>();
				for (int i = 0; i < count; i++)
				{
					t = br.ReadInt32();
					if (t == -1) ModFlagList.Add(null);
					else if (t == -2)
					{
						long static_id = br.ReadInt64();
						// Unknown or zero static IDs become null entries.
						if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) ModFlagList.Add((clModificatorFlag)ClassCreator.StaticObjects[static_id]);
						else ModFlagList.Add(null);
					}
					else if (br.ContainReadObject(t))
						ModFlagList.Add((clModificatorFlag)br.GetReadObject(t));
					else
					{
						// First sight of this hash: the class name, then the body.
						clModificatorFlag readObj = ClassCreator.Create(br.ReadString()) as clModificatorFlag;
						if (readObj != null)
						{
							// Registered before reading so references back to it resolve to this
							// instance.
							br.AddToReadObject(t, readObj);
							readObj.DeserializeBin(br);
						}
						ModFlagList.Add(readObj);
					}
				}
			}
			count = br.ReadInt32();
			if (count == -1)
				EventTypes = null;
			else
			{
				EventTypes = new List<clEventType>();
				for (int i = 0; i < count; i++)
				{
					t = br.ReadInt32();
					if (t == -1) EventTypes.Add(null);
					else if (t == -2)
					{
						long static_id = br.ReadInt64();
						if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) EventTypes.Add((clEventType)ClassCreator.StaticObjects[static_id]);
						else EventTypes.Add(null);
					}
					else if (br.ContainReadObject(t))
						EventTypes.Add((clEventType)br.GetReadObject(t));
					else
					{
						clEventType readObj = ClassCreator.Create(br.ReadString()) as clEventType;
						if (readObj != null)
						{
							br.AddToReadObject(t, readObj);
							readObj.DeserializeBin(br);
						}
						EventTypes.Add(readObj);
					}
				}
			}
			// Counter uses the single-reference tags.
			t = br.ReadInt32();
			if (t == -1)
				Counter = null;
			else if (t == -2)
			{
				long static_id = br.ReadInt64();
				if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) Counter = (clAbility)ClassCreator.StaticObjects[static_id];
				else Counter = null;
			}
			else if (br.ContainReadObject(t))
				Counter = (clAbility)br.GetReadObject(t);
			else
			{
				Counter = ClassCreator.Create(br.ReadString()) as clAbility;
				if (Counter != null)
				{
					br.AddToReadObject(t, Counter);
					Counter.DeserializeBin(br);
				}
			}
			// Scalars come back in the written order: Name tag, Text, Visibility, StackMode, ID.
			Name_TagID = br.ReadInt64();
			Text = br.ReadString();
			Visibility = br.ReadBool();
			StackMode = (eStackMode)br.ReadInt32();
			ID = br.ReadInt64(); count = br.ReadInt32();
			if (count == -1)
				AbItems = null;
			else
			{
				AbItems = new List<clAbilityItem>();
				for (int i = 0; i < count; i++)
				{
					t = br.ReadInt32();
					if (t == -1) AbItems.Add(null);
					else if (t == -2)
					{
						long static_id = br.ReadInt64();
						if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_id]);
						else AbItems.Add(null);
					}
					else if (br.ContainReadObject(t))
						AbItems.Add((clAbilityItem)br.GetReadObject(t));
					else
					{
						clAbilityItem readObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (readObj != null)
						{
							br.AddToReadObject(t, readObj);
							readObj.DeserializeBin(br);
						}
						AbItems.Add(readObj);
					}
				}
			}
			t = br.ReadInt32();
			if (t == -1)
				LogEventType = null;
			else if (t == -2)
			{
				long static_id = br.ReadInt64();
				if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) LogEventType = (clLogEventType)ClassCreator.StaticObjects[static_id];
				else LogEventType = null;
			}
			else if (br.ContainReadObject(t))
				LogEventType = (clLogEventType)br.GetReadObject(t);
			else
			{
				LogEventType = ClassCreator.Create(br.ReadString()) as clLogEventType;
				if (LogEventType != null)
				{
					br.AddToReadObject(t, LogEventType);
					LogEventType.DeserializeBin(br);
				}
			}
			// Intro tag and the three integer settings, then the Filters count.
			Intro_TagID = br.ReadInt64();
			Cooldown = br.ReadInt32();
			MinLevel = br.ReadInt32();
			MaxLevel = br.ReadInt32(); count = br.ReadInt32();
			if (count == -1)
				Filters = null;
			else
			{
				Filters = new List<clQuestEventFilter>();
				for (int i = 0; i < count; i++)
				{
					t = br.ReadInt32();
					if (t == -1) Filters.Add(null);
					else if (t == -2)
					{
						long static_id = br.ReadInt64();
						if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) Filters.Add((clQuestEventFilter)ClassCreator.StaticObjects[static_id]);
						else Filters.Add(null);
					}
					else if (br.ContainReadObject(t))
						Filters.Add((clQuestEventFilter)br.GetReadObject(t));
					else
					{
						clQuestEventFilter readObj = ClassCreator.Create(br.ReadString()) as clQuestEventFilter;
						if (readObj != null)
						{
							br.AddToReadObject(t, readObj);
							readObj.DeserializeBin(br);
						}
						Filters.Add(readObj);
					}
				}
			}
		}

		/// <summary>
		/// Builds a new instance from bytes written by SerializeBin, skipping the class name first.
		/// </summary>
		public static clQuestEventType DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		/// <summary>
		/// Expects the reader to be positioned just after the class name.
		/// </summary>
		public static clQuestEventType DeserializeObject(GBufferReader br)
		{
			// The parameterless constructor raises OnObjectCreated before any field is read.
			clQuestEventType obj = new clQuestEventType();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Reads the field count written by SerializeBinVersionSafe, then that many records. Any
		/// exception stops the read, is logged, and makes the result false; fields read before the
		/// failure keep their new values, the rest keep their old ones.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				// The count comes from the writer's fixed field count, not from the table of known
				// readers.
				int len = br.ReadInt32();
				for (int i = 0; i < len; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch(Exception e)
			{
				result = false;
				Error.AddError(e.Message, "");
			}
			return result;
		}

		/// <summary>
		/// Reads one record: the ID-based key, the name key and the record's end offset. A matching
		/// reader consumes the value; a record with neither key known is reported and skipped by
		/// moving to the end offset.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hash = br.ReadString();
			string hashName = br.ReadString();
			// size holds the absolute end position from the writer's back-patch, not a byte count.
			int size = br.ReadInt32();
			// The ID-based key is tried first; a miss is logged even when the name key then
			// succeeds.
			if (ReadField.ContainsKey(hash))
				ReadField[hash](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clQuestEventType." + hashName + " not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(hashName))
					ReadField[hashName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clQuestEventType." + hashName + " not found. Goto next field.", "");
					// Jumping to the end position lands at the start of the next record.
					br.Position = size;
				}
			}
		}

		/// <summary>
		/// Does nothing when the file is missing.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Reads the version-safe form from a file; a missing file leaves the object unchanged.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// Skips the class name, then reads the records.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Decompresses, skips the class name, then reads the records.
		/// </summary>
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			byte[] temp = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(temp, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Builds a new instance from bytes written by SerializeBinVersionSafe; a failed read still
		/// returns the partly filled object.
		/// </summary>
		public static clQuestEventType DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		/// <summary>
		/// The read result is not checked, so the caller gets the object either way.
		/// </summary>
		public static clQuestEventType DeserializeObjectVersionSafe(GBufferReader br)
		{
			clQuestEventType obj = new clQuestEventType();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		/// <summary>
		/// Adds to pc's total the number of items Save will write for this object, as the progress
		/// maximum for that save. It follows Save's choices: one unit each for the opening and
		/// closing items, one for each non-default scalar, three for a list's header, count and end
		/// plus one per entry, and for an embedded object not yet seen, that object's own total
		/// instead of one. Example: Filters with two static filters adds 2 + 2 + 1 = 5.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;

			// Scalars count only when they differ from the default that Save skips.
			if(Priority != 0)
				pc.IncMax(1);
			// Two units for the list header and its Count item.
			if (ModFlagList != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int pi0 = 0; pi0 < ModFlagList.Count; pi0++)
				{
					if (ModFlagList[pi0] == null)
						pc.IncMax(1);
					else if(ModFlagList[pi0].clModificatorFlag_ObjectID != 0)
					{
						pc.IncMax(1);
					}
					else
					{
						// Seen objects are tracked by GetHashCode in pc.ObjSet, matching the
						// sharing in Save, so a shared object is counted in full once and as one
						// item afterwards.
						if (!pc.ObjSet.Contains( ModFlagList[pi0].GetHashCode()))
						{
							pc.ObjSet.Add(ModFlagList[pi0].GetHashCode());
							ModFlagList[pi0].CalcMaxSize(pc);
						}
						else
							pc.IncMax(1);
					}
				}
				// One unit for the list's closing item.
				pc.IncMax(1);
			}
			if (EventTypes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int pi0 = 0; pi0 < EventTypes.Count; pi0++)
				{
					if (EventTypes[pi0] == null)
						pc.IncMax(1);
					else if(EventTypes[pi0].clEventType_ObjectID != 0)
					{
						pc.IncMax(1);
					}
					else
					{
						if (!pc.ObjSet.Contains( EventTypes[pi0].GetHashCode()))
						{
							pc.ObjSet.Add(EventTypes[pi0].GetHashCode());
							EventTypes[pi0].CalcMaxSize(pc);
						}
						else
							pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Counter counts as one item when static or already seen, or as its own full total
			// otherwise.
			if (Counter != null)
			{
				if(Counter.clAbility_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains( Counter.GetHashCode()))
					{
						pc.ObjSet.Add(Counter.GetHashCode());
						Counter.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			if (Name_TagID != 0)
				pc.IncMax(1);
			if (Text != "")
				pc.IncMax(1);
			if (Visibility)
				pc.IncMax(1);
			// StackMode counts only when not Replace, matching Save.
			if (StackMode != eStackMode.Replace)
				pc.IncMax(1);
			if (ID != 0)
				pc.IncMax(1);
			if (AbItems != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int pi0 = 0; pi0 < AbItems.Count; pi0++)
				{
					if (AbItems[pi0] == null)
						pc.IncMax(1);
					else if(AbItems[pi0].clAbilityItem_ObjectID != 0)
					{
						pc.IncMax(1);
					}
					else
					{
						if (!pc.ObjSet.Contains( AbItems[pi0].GetHashCode()))
						{
							pc.ObjSet.Add(AbItems[pi0].GetHashCode());
							AbItems[pi0].CalcMaxSize(pc);
						}
						else
							pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			if (LogEventType != null)
			{
				if(LogEventType.clLogEventType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains( LogEventType.GetHashCode()))
					{
						pc.ObjSet.Add(LogEventType.GetHashCode());
						LogEventType.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			if (Intro_TagID != 0)
				pc.IncMax(1);
			if (Cooldown != 0)
				pc.IncMax(1);
			if (MinLevel != 0)
				pc.IncMax(1);
			if (MaxLevel != 0)
				pc.IncMax(1);
			if (Filters != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int pi0 = 0; pi0 < Filters.Count; pi0++)
				{
					if (Filters[pi0] == null)
						pc.IncMax(1);
					else if(Filters[pi0].clQuestEventFilter_ObjectID != 0)
					{
						pc.IncMax(1);
					}
					else
					{
						if (!pc.ObjSet.Contains( Filters[pi0].GetHashCode()))
						{
							pc.ObjSet.Add(Filters[pi0].GetHashCode());
							Filters[pi0].CalcMaxSize(pc);
						}
						else
							pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}

			// Closing item of this object.
			pc.MaxValue++;
		}

		/// <summary>
		/// Writes the FSItem form to a file: the whole output is built in memory first, then
		/// written in one go. With a progress object, CalcMaxSize sets its maximum before writing
		/// starts.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			byte[] res = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The root item carries this class's ID and the object's own hash code as its
				// identity.
				Save(
					fs,
					"clQuestEventType", "74C3268FB2F9307F", ((uint)GetHashCode()).ToString(), "");

				res = fs.ToArray();
			}
			// The file is replaced only after the whole output has been built.
			System.IO.File.WriteAllBytes(fileName, res);
		}

		/// <summary>
		/// Same output, but the saver is given the file name and writes to it directly instead of
		/// returning a buffer.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(
					fs,
					"clQuestEventType", "74C3268FB2F9307F", ((uint)GetHashCode()).ToString(), "");

			}
		}

		/// <summary>
		/// Writes this object as an 'O' item, its non-default fields as 'P' items or nested groups,
		/// and a closing 'E' item that Load stops at. Field items carry fixed FieldID strings that
		/// Load dispatches on, so each string here must match its case label there.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// With an objID, the opening item also records the field and class it fills; without
			// one, only the name, key and hash.
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "74C3268FB2F9307F", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			// Scalars equal to their defaults are not written; Load then leaves the field's
			// current value alone.
			if(Priority != 0)
				fs.Write(new FSItem('P') { Name = "Priority", FieldType = "Int", FieldID = "2D888792C80605FE" , Value = Priority.ToString() });
			if (ModFlagList != null)
			{
				// A list becomes its own group: an 'O' header naming the element class, a Count
				// item, one item per entry and an 'E' end item. Example: one unshared flag gives
				// the header, Count 1, a nested group named ModFlagList[0], then the end item.
				fs.Write(new FSItem('O') { Name = "ModFlagList", FieldID = "7F88881B57060861", ListType = "List", FieldType = "Class", ClassID = "4D808100AF035F5B", Hash = ((uint)ModFlagList.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = ModFlagList.Count.ToString() });
				// Each entry is written as a static ID, a hash pointing to an object already
				// written in this output, a nested object on first sight, or the value null.
				for (int i = 0; i < ModFlagList.Count; i++)
				{
					if (ModFlagList[i] != null)
					{
						if (ModFlagList[i].clModificatorFlag_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "ModFlagList[" + i + "]", StaticID = ModFlagList[i].clModificatorFlag_ObjectID.ToString() });
						}
						else
						{
							// fs.ObjSet is keyed by GetHashCode, and the object is added before
							// its own Save, so a cycle back to it writes only its hash.
							if (!fs.ObjSet.Contains(ModFlagList[i].GetHashCode()))
							{
								fs.ObjSet.Add(ModFlagList[i].GetHashCode());
								ModFlagList[i].Save(fs, "ModFlagList[" + i + "]", "", ((uint)ModFlagList[i].GetHashCode()).ToString(), "");
							}
							else
								fs.Write(new FSItem('P') { Name = "ModFlagList[" + i + "]", Hash = ((uint)ModFlagList[i].GetHashCode()).ToString() });
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "ModFlagList[" + i + "]", Value = "null" });
				}
				// The end item carries the list's FieldID so Load can find it when skipping.
				fs.Write(new FSItem('E') { Name = "ModFlagList", FieldID = "7F88881B57060861" });
			}
			if (EventTypes != null)
			{
				fs.Write(new FSItem('O') { Name = "EventTypes", FieldID = "17BFB5EACE078A2A", ListType = "List", FieldType = "Class", ClassID = "06831EAA09738CE8", Hash = ((uint)EventTypes.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = EventTypes.Count.ToString() });
				for (int i = 0; i < EventTypes.Count; i++)
				{
					if (EventTypes[i] != null)
					{
						if (EventTypes[i].clEventType_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "EventTypes[" + i + "]", StaticID = EventTypes[i].clEventType_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(EventTypes[i].GetHashCode()))
							{
								fs.ObjSet.Add(EventTypes[i].GetHashCode());
								EventTypes[i].Save(fs, "EventTypes[" + i + "]", "", ((uint)EventTypes[i].GetHashCode()).ToString(), "");
							}
							else
								fs.Write(new FSItem('P') { Name = "EventTypes[" + i + "]", Hash = ((uint)EventTypes[i].GetHashCode()).ToString() });
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "EventTypes[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "EventTypes", FieldID = "17BFB5EACE078A2A" });
			}
			// Counter is written as a static ID, a back-reference hash, or a nested object under
			// the field ID.
			if (Counter != null)
			{
				if(Counter.clAbility_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Counter", ClassID = "5B031EB0CA8C6532", FieldType = "Class", FieldID = "7A5C936A1A09DB51", StaticID = Counter.clAbility_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(Counter.GetHashCode()))
					{
						fs.ObjSet.Add(Counter.GetHashCode());
						Counter.Save(fs, "Counter", "7A5C936A1A09DB51", ((uint)Counter.GetHashCode()).ToString(), "");
					}
					else
						fs.Write(new FSItem('P') { Name = "Counter", Hash = ((uint)Counter.GetHashCode()).ToString(), ClassID = "5B031EB0CA8C6532", FieldType = "Class", FieldID = "7A5C936A1A09DB51" });
				}
			}
			if (Name_TagID != 0)
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "1E68883646030759", Value = Name_TagID.ToString() });
			// Null and empty text are both omitted.
			if(!string.IsNullOrEmpty(Text))
				fs.Write(new FSItem('P') { Name = "Text", FieldType = "String", FieldID = "4B68853B08030527", Value = Text.ToString() });
			if (Visibility != false)
				fs.Write(new FSItem('P') { Name = "Visibility", FieldType = "Bool", FieldID = "1F48C34147081E61", Value = Visibility.ToString() });
			// StackMode is written by member name, and only when not Replace.
			if (StackMode != eStackMode.Replace)
				fs.Write(new FSItem('P') { Name = "StackMode", FieldID = "5E84F6D50E0B4CA3", FieldType = "Enum", ClassID = "0C83DEF24F090733", Value = StackMode.ToString() });
			if (ID != 0)
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
			if (AbItems != null)
			{
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								fs.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
							}
							else
								fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
			}
			if (LogEventType != null)
			{
				if(LogEventType.clLogEventType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "LogEventType", ClassID = "59CB97279803A77D", FieldType = "Class", FieldID = "4FB9236B3303917F", StaticID = LogEventType.clLogEventType_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(LogEventType.GetHashCode()))
					{
						fs.ObjSet.Add(LogEventType.GetHashCode());
						LogEventType.Save(fs, "LogEventType", "4FB9236B3303917F", ((uint)LogEventType.GetHashCode()).ToString(), "");
					}
					else
						fs.Write(new FSItem('P') { Name = "LogEventType", Hash = ((uint)LogEventType.GetHashCode()).ToString(), ClassID = "59CB97279803A77D", FieldType = "Class", FieldID = "4FB9236B3303917F" });
				}
			}
			if (Intro_TagID != 0)
				fs.Write(new FSItem('P') { Name = "Intro", FieldType = "Long", FieldID = "4FF1B00AC005AC04", Value = Intro_TagID.ToString() });
			if (Cooldown != 0)
				fs.Write(new FSItem('P') { Name = "Cooldown", FieldType = "Int", FieldID = "7747768DA405C5CD" , Value = Cooldown.ToString() });
			if (MinLevel != 0)
				fs.Write(new FSItem('P') { Name = "MinLevel", FieldType = "Int", FieldID = "73F43DF9C7084F2F" , Value = MinLevel.ToString() });
			if (MaxLevel != 0)
				fs.Write(new FSItem('P') { Name = "MaxLevel", FieldType = "Int", FieldID = "0FF43E0DC308510B" , Value = MaxLevel.ToString() });
			if (Filters != null)
			{
				fs.Write(new FSItem('O') { Name = "Filters", FieldID = "2FF43F2CAA08EE02", ListType = "List", FieldType = "Class", ClassID = "2BF43D84390846C9", Hash = ((uint)Filters.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Filters.Count.ToString() });
				for (int i = 0; i < Filters.Count; i++)
				{
					if (Filters[i] != null)
					{
						if (Filters[i].clQuestEventFilter_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "Filters[" + i + "]", StaticID = Filters[i].clQuestEventFilter_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(Filters[i].GetHashCode()))
							{
								fs.ObjSet.Add(Filters[i].GetHashCode());
								Filters[i].Save(fs, "Filters[" + i + "]", "", ((uint)Filters[i].GetHashCode()).ToString(), "");
							}
							else
								fs.Write(new FSItem('P') { Name = "Filters[" + i + "]", Hash = ((uint)Filters[i].GetHashCode()).ToString() });
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "Filters[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "Filters", FieldID = "2FF43F2CAA08EE02" });
			}
			// Closes this object's group; the Load that reads it returns on this item.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		/// <summary>
		/// Reads the whole file into memory and parses it; a missing file leaves the object
		/// unchanged.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				byte[] data = System.IO.File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(data, prg))
				{
					Load(
						fs);
				}
			}
		}

		/// <summary>
		/// Same, but the loader reads from the file name itself; a missing file leaves the object
		/// unchanged.
		/// </summary>
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}

		/// <summary>
		/// Reads items until this object's closing 'E' or the end of input and dispatches each on
		/// its FieldID. A field whose type data matches is parsed; otherwise the reader skips
		/// forward to that field's 'E' item. FieldIDs with no case are passed over, and fields not
		/// present keep their current values.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				if (item.Mode == 'E') return;

				switch (item.FieldID)
				{
					// An 'Int' item sets Priority; anything else under this ID is skipped.
					case "2D888792C80605FE"/*Priority/Int*/:
                    {
                        FSItem it = item;
                        if (item.FieldType == "Int")
                        {
                            if (it.Mode == 'E' && it.FieldID == "2D888792C80605FE")
                                break;
                            Priority = (System.Int32)it.AsInt();
                        }
                        else if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "2D888792C80605FE")
                        {
                            do
                            {
                                it = sr.Read();
                            } while ((it.Mode != 'E' || it.FieldID != "2D888792C80605FE") && !sr.EndFile);
                        }
                    }
						break;
					// List group: read the Count item, then up to that many entry items.
					case "7F88881B57060861"/*ModFlagList/List<clModificatorFlag>*/:
                    {
                        FSItem it = item;
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "4D808100AF035F5B")
                        {
                            it = sr.Read();
                            // An unparsable count gives 0, which produces an empty list.
                            int count = 0; int.TryParse(it.Value, out count);
                            // Filling the new list with Count nulls lets entries be assigned by
                            // index; entries never read stay null.
                            ModFlagList = new List<clModificatorFlag>(new clModificatorFlag[count]);
                            int lastValue = 0;
                            while (lastValue < count)
                            {
                                it = sr.Read();
                                // A group shorter than its Count ends at its 'E' item, leaving the
                                // remaining entries null.
                                if (it.Mode == 'E' && it.FieldID == "7F88881B57060861")
                                    break;
                                long static_id = 0;
                                // Resolution order: a registered static ID, then an object already
                                // loaded under the same hash, then a nested object.
                                if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0")
                                    long.TryParse(it.StaticID, out static_id);
                                if(static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                    ModFlagList[lastValue] = (clModificatorFlag)ClassCreator.StaticObjects[static_id];
                                else
                                {
                                    uint hash = 0;
                                    if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0")
                                        uint.TryParse(it.Hash, out hash);
                                    if(hash != 0 && sr.Exists(hash))
                                        ModFlagList[lastValue] = (clModificatorFlag)sr.Objects[hash];
                                    else
                                    {
                                        // A 'P' item that resolved to neither is a null entry or a
                                        // hash with no loaded object, and stores null.
                                        if (it.Mode == 'P')
                                            ModFlagList[lastValue] = null;
                                        else
                                        {
                                            // Nested group: a new object is registered under its
                                            // hash before its Load, so references back to it
                                            // resolve, and that Load reads items through its own
                                            // 'E'.
                                            ModFlagList[lastValue] = new clModificatorFlag();
                                            if (hash != 0)
                                                sr.Objects[hash] = ModFlagList[lastValue];
                                            ModFlagList[lastValue].Load(sr);
                                        }
                                    }
                                }
                                lastValue++;
                            }
                        }
                        // Пропуск не считанной части свойства
                        if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "7F88881B57060861")
                        {
                            // After a full list the current item is the last entry, so this loop
                            // reads the list's 'E' item; it also skips a group whose header did
                            // not match. Example: Count 2 reads the Count item, two entries, then
                            // the 'E' here.
                            do
                            {
                                it = sr.Read();
                            } while ((it.Mode != 'E' || it.FieldID != "7F88881B57060861") && !sr.EndFile);
                        }
                    }
						break;
					case "17BFB5EACE078A2A"/*EventTypes/List<clEventType>*/:
                    {
                        FSItem it = item;
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "06831EAA09738CE8")
                        {
                            it = sr.Read();
                            int count = 0; int.TryParse(it.Value, out count);
                            EventTypes = new List<clEventType>(new clEventType[count]);
                            int lastValue = 0;
                            while (lastValue < count)
                            {
                                it = sr.Read();
                                if (it.Mode == 'E' && it.FieldID == "17BFB5EACE078A2A")
                                    break;
                                long static_id = 0;
                                if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0")
                                    long.TryParse(it.StaticID, out static_id);
                                if(static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                    EventTypes[lastValue] = (clEventType)ClassCreator.StaticObjects[static_id];
                                else
                                {
                                    uint hash = 0;
                                    if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0")
                                        uint.TryParse(it.Hash, out hash);
                                    if(hash != 0 && sr.Exists(hash))
                                        EventTypes[lastValue] = (clEventType)sr.Objects[hash];
                                    else
                                    {
                                        if (it.Mode == 'P')
                                            EventTypes[lastValue] = null;
                                        else
                                        {
                                            EventTypes[lastValue] = new clEventType();
                                            if (hash != 0)
                                                sr.Objects[hash] = EventTypes[lastValue];
                                            EventTypes[lastValue].Load(sr);
                                        }
                                    }
                                }
                                lastValue++;
                            }
                        }
                        // Пропуск не считанной части свойства
                        if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "17BFB5EACE078A2A")
                        {
                            do
                            {
                                it = sr.Read();
                            } while ((it.Mode != 'E' || it.FieldID != "17BFB5EACE078A2A") && !sr.EndFile);
                        }
                    }
						break;
					// A Counter item with a static ID or a known hash is resolved directly; an 'O'
					// item is loaded in place.
					case "7A5C936A1A09DB51"/*Counter/clAbility*/:
                    {
                        FSItem it = item;
                        if (item.FieldType == "Class" && item.ClassID == "5B031EB0CA8C6532")
                        {
                            if (it.Mode == 'E' && it.FieldID == "7A5C936A1A09DB51")
                                break;
                            long static_id = 0;
                            uint hash = 0;
                            if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0")
                                long.TryParse(it.StaticID, out static_id);
                            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                Counter = (clAbility)ClassCreator.StaticObjects[static_id];
                            else
                            {
                                if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0")
                                    uint.TryParse(it.Hash, out hash);
                                if (hash != 0 && sr.Exists(hash))
                                    Counter = (clAbility)sr.Objects[hash];
                                else
                                {
                                    if (it.Mode == 'P')
                                        Counter = null;
                                    else
                                    {
                                        // The nested object is created as clAbility, whatever type
                                        // was saved.
                                        Counter = new clAbility();
                                        if (hash != 0)
                                            sr.Objects[hash] = Counter;
                                        Counter.Load(sr);
                                    }
                                }
                            }
                        }
                        // Пропуск не считанной части свойства
                        else if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "7A5C936A1A09DB51")
                        {
                            do
                            {
                                it = sr.Read();
                            } while ((it.Mode != 'E' || it.FieldID != "7A5C936A1A09DB51") && !sr.EndFile);
                        }
                    }
						break;
					// Name is read as its long tag ID.
					case "1E68883646030759"/*Name/long String tag*/:
                    {
                        FSItem it = item;
                        if (item.FieldType == "Long")
                        {
                            if (it.Mode == 'E' && it.FieldID == "1E68883646030759")
                                break;
                            Name_TagID = (System.Int64)it.AsLong();
                        }
                        else if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "1E68883646030759")
                        {
                            do
                            {
                                it = sr.Read();
                            } while ((it.Mode != 'E' || it.FieldID != "1E68883646030759") && !sr.EndFile);
                        }
                    }
						break;
					case "4B68853B08030527"/*Text/string*/:
                    {
                        FSItem it = item;
                        if (item.FieldType == "String")
                        {
                            if (it.Mode == 'E' && it.FieldID == "4B68853B08030527")
                                break;
                            Text = (System.String)it.AsString();
                        }
                        else if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "4B68853B08030527")
                        {
                            do
                            {
                                it = sr.Read();
                            } while ((it.Mode != 'E' || it.FieldID != "4B68853B08030527") && !sr.EndFile);
                        }
                    }
						break;
					case "1F48C34147081E61"/*Visibility/bool*/:
                    {
                        FSItem it = item;
                        if (item.FieldType == "Bool")
                        {
                            if (it.Mode == 'E' && it.FieldID == "1F48C34147081E61")
                                break;
                            Visibility = (System.Boolean)it.AsBool();
                        }
                        else if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "1F48C34147081E61")
                        {
                            do
                            {
                                it = sr.Read();
                            } while ((it.Mode != 'E' || it.FieldID != "1F48C34147081E61") && !sr.EndFile);
                        }
                    }
						break;
					// StackMode is parsed from its member name.
					case "5E84F6D50E0B4CA3"/*StackMode/eStackMode*/:
                    {
                        FSItem it = item;
                        if (item.FieldType == "Enum" && item.ClassID == "0C83DEF24F090733")
                        {
                            if (it.Mode == 'E' && it.FieldID == "5E84F6D50E0B4CA3")
                                break;
                            eStackMode tempEnum = eStackMode.Replace;
                            // An empty value keeps Replace. A non-empty name that does not parse
                            // gives the enum's zero value, because Enum.TryParse sets its out
                            // argument to default on failure.
                            if(!string.IsNullOrEmpty(it.Value)) System.Enum.TryParse<eStackMode>(it.Value, out tempEnum);
                            StackMode = tempEnum;
                        }
                        // Пропуск не считанной части свойства
                        else if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "5E84F6D50E0B4CA3")
                        {
                            do
                            {
                                it = sr.Read();
                            } while ((it.Mode != 'E' || it.FieldID != "5E84F6D50E0B4CA3") && !sr.EndFile);
                        }
                    }
						break;
					case "31826FA7165422C5"/*ID/long*/:
                    {
                        FSItem it = item;
                        if (item.FieldType == "Long")
                        {
                            if (it.Mode == 'E' && it.FieldID == "31826FA7165422C5")
                                break;
                            ID = (System.Int64)it.AsLong();
                        }
                        else if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "31826FA7165422C5")
                        {
                            do
                            {
                                it = sr.Read();
                            } while ((it.Mode != 'E' || it.FieldID != "31826FA7165422C5") && !sr.EndFile);
                        }
                    }
						break;
					// Ability items: same list loading as ModFlagList, creating clAbilityItem
					// objects for nested groups.
					case "1759FEC925AAF072"/*AbItems/List<clAbilityItem>*/:
                    {
                        FSItem it = item;
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69")
                        {
                            it = sr.Read();
                            int count = 0; int.TryParse(it.Value, out count);
                            AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                            int lastValue = 0;
                            while (lastValue < count)
                            {
                                it = sr.Read();
                                if (it.Mode == 'E' && it.FieldID == "1759FEC925AAF072")
                                    break;
                                long static_id = 0;
                                if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0")
                                    long.TryParse(it.StaticID, out static_id);
                                if(static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                    AbItems[lastValue] = (clAbilityItem)ClassCreator.StaticObjects[static_id];
                                else
                                {
                                    uint hash = 0;
                                    if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0")
                                        uint.TryParse(it.Hash, out hash);
                                    if(hash != 0 && sr.Exists(hash))
                                        AbItems[lastValue] = (clAbilityItem)sr.Objects[hash];
                                    else
                                    {
                                        if (it.Mode == 'P')
                                            AbItems[lastValue] = null;
                                        else
                                        {
                                            AbItems[lastValue] = new clAbilityItem();
                                            if (hash != 0)
                                                sr.Objects[hash] = AbItems[lastValue];
                                            AbItems[lastValue].Load(sr);
                                        }
                                    }
                                }
                                lastValue++;
                            }
                        }
                        // Пропуск не считанной части свойства
                        if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "1759FEC925AAF072")
                        {
                            do
                            {
                                it = sr.Read();
                            } while ((it.Mode != 'E' || it.FieldID != "1759FEC925AAF072") && !sr.EndFile);
                        }
                    }
						break;
					// LogEventType: same resolution as Counter.
					case "4FB9236B3303917F"/*LogEventType/clLogEventType*/:
                    {
                        FSItem it = item;
                        if (item.FieldType == "Class" && item.ClassID == "59CB97279803A77D")
                        {
                            if (it.Mode == 'E' && it.FieldID == "4FB9236B3303917F")
                                break;
                            long static_id = 0;
                            uint hash = 0;
                            if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0")
                                long.TryParse(it.StaticID, out static_id);
                            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                LogEventType = (clLogEventType)ClassCreator.StaticObjects[static_id];
                            else
                            {
                                if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0")
                                    uint.TryParse(it.Hash, out hash);
                                if (hash != 0 && sr.Exists(hash))
                                    LogEventType = (clLogEventType)sr.Objects[hash];
                                else
                                {
                                    if (it.Mode == 'P')
                                        LogEventType = null;
                                    else
                                    {
                                        // Nested log types are created as clLogEventType.
                                        LogEventType = new clLogEventType();
                                        if (hash != 0)
                                            sr.Objects[hash] = LogEventType;
                                        LogEventType.Load(sr);
                                    }
                                }
                            }
                        }
                        // Пропуск не считанной части свойства
                        else if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "4FB9236B3303917F")
                        {
                            do
                            {
                                it = sr.Read();
                            } while ((it.Mode != 'E' || it.FieldID != "4FB9236B3303917F") && !sr.EndFile);
                        }
                    }
						break;
					// Intro is read as its tag ID.
					case "4FF1B00AC005AC04"/*Intro/long String tag*/:
                    {
                        FSItem it = item;
                        if (item.FieldType == "Long")
                        {
                            if (it.Mode == 'E' && it.FieldID == "4FF1B00AC005AC04")
                                break;
                            Intro_TagID = (System.Int64)it.AsLong();
                        }
                        else if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "4FF1B00AC005AC04")
                        {
                            do
                            {
                                it = sr.Read();
                            } while ((it.Mode != 'E' || it.FieldID != "4FF1B00AC005AC04") && !sr.EndFile);
                        }
                    }
						break;
					case "7747768DA405C5CD"/*Cooldown/Int*/:
                    {
                        FSItem it = item;
                        if (item.FieldType == "Int")
                        {
                            if (it.Mode == 'E' && it.FieldID == "7747768DA405C5CD")
                                break;
                            Cooldown = (System.Int32)it.AsInt();
                        }
                        else if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "7747768DA405C5CD")
                        {
                            do
                            {
                                it = sr.Read();
                            } while ((it.Mode != 'E' || it.FieldID != "7747768DA405C5CD") && !sr.EndFile);
                        }
                    }
						break;
					case "73F43DF9C7084F2F"/*MinLevel/Int*/:
                    {
                        FSItem it = item;
                        if (item.FieldType == "Int")
                        {
                            if (it.Mode == 'E' && it.FieldID == "73F43DF9C7084F2F")
                                break;
                            MinLevel = (System.Int32)it.AsInt();
                        }
                        else if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "73F43DF9C7084F2F")
                        {
                            do
                            {
                                it = sr.Read();
                            } while ((it.Mode != 'E' || it.FieldID != "73F43DF9C7084F2F") && !sr.EndFile);
                        }
                    }
						break;
					case "0FF43E0DC308510B"/*MaxLevel/Int*/:
                    {
                        FSItem it = item;
                        if (item.FieldType == "Int")
                        {
                            if (it.Mode == 'E' && it.FieldID == "0FF43E0DC308510B")
                                break;
                            MaxLevel = (System.Int32)it.AsInt();
                        }
                        else if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "0FF43E0DC308510B")
                        {
                            do
                            {
                                it = sr.Read();
                            } while ((it.Mode != 'E' || it.FieldID != "0FF43E0DC308510B") && !sr.EndFile);
                        }
                    }
						break;
					// Filters: same list loading; nested groups become clQuestEventFilter objects.
					case "2FF43F2CAA08EE02"/*Filters/List<clQuestEventFilter>*/:
                    {
                        FSItem it = item;
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "2BF43D84390846C9")
                        {
                            it = sr.Read();
                            int count = 0; int.TryParse(it.Value, out count);
                            Filters = new List<clQuestEventFilter>(new clQuestEventFilter[count]);
                            int lastValue = 0;
                            while (lastValue < count)
                            {
                                it = sr.Read();
                                if (it.Mode == 'E' && it.FieldID == "2FF43F2CAA08EE02")
                                    break;
                                long static_id = 0;
                                if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0")
                                    long.TryParse(it.StaticID, out static_id);
                                if(static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                    Filters[lastValue] = (clQuestEventFilter)ClassCreator.StaticObjects[static_id];
                                else
                                {
                                    uint hash = 0;
                                    if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0")
                                        uint.TryParse(it.Hash, out hash);
                                    if(hash != 0 && sr.Exists(hash))
                                        Filters[lastValue] = (clQuestEventFilter)sr.Objects[hash];
                                    else
                                    {
                                        if (it.Mode == 'P')
                                            Filters[lastValue] = null;
                                        else
                                        {
                                            Filters[lastValue] = new clQuestEventFilter();
                                            if (hash != 0)
                                                sr.Objects[hash] = Filters[lastValue];
                                            Filters[lastValue].Load(sr);
                                        }
                                    }
                                }
                                lastValue++;
                            }
                        }
                        // Пропуск не считанной части свойства
                        if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "2FF43F2CAA08EE02")
                        {
                            do
                            {
                                it = sr.Read();
                            } while ((it.Mode != 'E' || it.FieldID != "2FF43F2CAA08EE02") && !sr.EndFile);
                        }
                    }
						break;
				}
			}
		}

		/// <summary>
		/// Applies a mod patch given as text. It parses the text, finds the clQuestEventType object
		/// at the root and patches this instance when that object has at least one field. The root
		/// is freed whether or not patching throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem sourceObj = sr.RootObject.ReadObject("clQuestEventType");
					try
					{
						if (sourceObj != null && sourceObj.Fields != null && sourceObj.Fields.Count > 0)
						{
							LoadMod(sourceObj);
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Patches this object from a parsed mod item. Scalars change only when their key is
		/// present. List entries are matched by StaticObjectID: a match is patched in place, while
		/// an unmatched one is created, patched, appended and registered. Counter and LogEventType
		/// follow the ValueID rule noted below.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;
			int i = 0;
			long staticID = 0;
			ReadItem item = null, itemChilds = null;
			string strVal = "";
			// Each scalar is guarded by Exists, so a patch that omits it leaves the current value
			// alone.
			if (sr.Exists("Priority"))
			{
				Priority = sr.ReadInt32("Priority");
			}
			// Only children with a nonzero StaticObjectID take part; other children of the list
			// are ignored.
			itemChilds = sr.ReadObject("ModFlagList");
			if (itemChilds != null)
			{
				foreach (var child in itemChilds.Fields)
				{
					long static_id = 0;
					if (child.Value.Exists("StaticObjectID")) static_id = child.Value.ReadInt64("StaticObjectID");
					if (static_id != 0)
					{
						clModificatorFlag itObj = null;
						// A null list throws here as soon as any entry has a static ID.
						foreach (clModificatorFlag litem in ModFlagList)
						{
							// The first entry with the same static ID is the one patched.
							if (litem != null && litem.Static_ObjectID == static_id)
							{
								itObj = litem;
								break;
							}
						}
						if (itObj != null)
						{
							// An existing entry is patched recursively and keeps its identity, so
							// every holder of it sees the change.
							itObj.LoadMod(child.Value);
						}
						else
						{
							if (sr.Exists("ModFlagList"))
							{
								// A new entry is patched first, then appended and registered under
								// its ID in both StaticObjects and AllStaticObjects, so later
								// references by that ID find it.
								itObj = new clModificatorFlag();
								itObj.LoadMod(child.Value);
								ModFlagList.Add(itObj);
								if (child.Value.Exists("StaticObjectID"))
								{
									itObj.clModificatorFlag_ObjectID = child.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[itObj.clModificatorFlag_ObjectID] = itObj;
									ClassCreator.AllStaticObjects[itObj.clModificatorFlag_ObjectID] = itObj;
								}
							}
						}
					}
				}
			}
			// Event types: same patch rules as ModFlagList.
			itemChilds = sr.ReadObject("EventTypes");
			if (itemChilds != null)
			{
				foreach (var child in itemChilds.Fields)
				{
					long static_id = 0;
					if (child.Value.Exists("StaticObjectID")) static_id = child.Value.ReadInt64("StaticObjectID");
					if (static_id != 0)
					{
						clEventType itObj = null;
						foreach (clEventType litem in EventTypes)
						{
							if (litem != null && litem.Static_ObjectID == static_id)
							{
								itObj = litem;
								break;
							}
						}
						if (itObj != null)
						{
							itObj.LoadMod(child.Value);
						}
						else
						{
							if (sr.Exists("EventTypes"))
							{
								itObj = new clEventType();
								itObj.LoadMod(child.Value);
								EventTypes.Add(itObj);
								if (child.Value.Exists("StaticObjectID"))
								{
									itObj.clEventType_ObjectID = child.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[itObj.clEventType_ObjectID] = itObj;
									ClassCreator.AllStaticObjects[itObj.clEventType_ObjectID] = itObj;
								}
							}
						}
					}
				}
			}
			if (sr.Exists("Counter"))
			{
				item = sr.ReadObject("Counter");
				if (item != null)
				{
					// ValueID swaps the reference to a registered object. When ValueID is absent,
					// the Counter sub-item is applied to the existing Counter, which must not be
					// null.
					if (item.Exists("ValueID"))
					{
						staticID = item.ReadInt64("ValueID");
						if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
							Counter = (clAbility)ClassCreator.AllStaticObjects[staticID];
					}
					else
					{
						Counter.LoadMod(item);
					}
				}
			}
			if (sr.Exists("Name"))
			{
				Name_TagID = sr.ReadInt64("Name");
			}
			if (sr.Exists("Text"))
			{
				Text = sr.ReadString("Text");
			}
			if (sr.Exists("Visibility"))
			{
				Visibility = sr.ReadBoolean("Visibility");
			}
			if (sr.Exists("StackMode"))
			{
				// Unlike the binary readers, StackMode comes in by member name; an empty value
				// sets Replace.
				eStackMode tempEnum = eStackMode.Replace;
				strVal = sr.ReadString("StackMode");
				if (!string.IsNullOrEmpty(strVal))
					System.Enum.TryParse<eStackMode>(strVal, out tempEnum);
				StackMode = tempEnum;
			}
			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}
			// Ability items: same patch rules.
			itemChilds = sr.ReadObject("AbItems");
			if (itemChilds != null)
			{
				foreach (var child in itemChilds.Fields)
				{
					long static_id = 0;
					if (child.Value.Exists("StaticObjectID")) static_id = child.Value.ReadInt64("StaticObjectID");
					if (static_id != 0)
					{
						clAbilityItem itObj = null;
						foreach (clAbilityItem litem in AbItems)
						{
							if (litem != null && litem.Static_ObjectID == static_id)
							{
								itObj = litem;
								break;
							}
						}
						if (itObj != null)
						{
							itObj.LoadMod(child.Value);
						}
						else
						{
							if (sr.Exists("AbItems"))
							{
								itObj = new clAbilityItem();
								itObj.LoadMod(child.Value);
								AbItems.Add(itObj);
								if (child.Value.Exists("StaticObjectID"))
								{
									itObj.clAbilityItem_ObjectID = child.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[itObj.clAbilityItem_ObjectID] = itObj;
									ClassCreator.AllStaticObjects[itObj.clAbilityItem_ObjectID] = itObj;
								}
							}
						}
					}
				}
			}
			// LogEventType follows the same ValueID rule as Counter.
			if (sr.Exists("LogEventType"))
			{
				item = sr.ReadObject("LogEventType");
				if (item != null)
				{
					if (item.Exists("ValueID"))
					{
						staticID = item.ReadInt64("ValueID");
						if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
							LogEventType = (clLogEventType)ClassCreator.AllStaticObjects[staticID];
					}
					else
					{
						LogEventType.LoadMod(item);
					}
				}
			}
			// Intro and the integer settings change only when present in the patch.
			if (sr.Exists("Intro"))
			{
				Intro_TagID = sr.ReadInt64("Intro");
			}
			if (sr.Exists("Cooldown"))
			{
				Cooldown = sr.ReadInt32("Cooldown");
			}
			if (sr.Exists("MinLevel"))
			{
				MinLevel = sr.ReadInt32("MinLevel");
			}
			if (sr.Exists("MaxLevel"))
			{
				MaxLevel = sr.ReadInt32("MaxLevel");
			}
			// Filters: same patch rules; new filters are registered as static objects.
			itemChilds = sr.ReadObject("Filters");
			if (itemChilds != null)
			{
				foreach (var child in itemChilds.Fields)
				{
					long static_id = 0;
					if (child.Value.Exists("StaticObjectID")) static_id = child.Value.ReadInt64("StaticObjectID");
					if (static_id != 0)
					{
						clQuestEventFilter itObj = null;
						foreach (clQuestEventFilter litem in Filters)
						{
							if (litem != null && litem.Static_ObjectID == static_id)
							{
								itObj = litem;
								break;
							}
						}
						if (itObj != null)
						{
							itObj.LoadMod(child.Value);
						}
						else
						{
							if (sr.Exists("Filters"))
							{
								itObj = new clQuestEventFilter();
								itObj.LoadMod(child.Value);
								Filters.Add(itObj);
								if (child.Value.Exists("StaticObjectID"))
								{
									itObj.clQuestEventFilter_ObjectID = child.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[itObj.clQuestEventFilter_ObjectID] = itObj;
									ClassCreator.AllStaticObjects[itObj.clQuestEventFilter_ObjectID] = itObj;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Text entry point for InitMod, with the same parsing, field-count check and cleanup as
		/// LoadMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem sourceObj = sr.RootObject.ReadObject("clQuestEventType");
					try
					{
						if (sourceObj != null && sourceObj.Fields != null && sourceObj.Fields.Count > 0)
						{
							InitMod(sourceObj);
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// A narrower pass than LoadMod. It only forwards InitMod to list entries that already
		/// exist with a matching static ID, and swaps Counter and LogEventType through ValueID. It
		/// never changes scalars, never appends entries, and never patches Counter or LogEventType
		/// in place.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null)
				return;
			int i = 0;
			long staticID = 0;
			ReadItem item = null, itemChilds = null;
			string strVal = "";
			itemChilds = sr.ReadObject("ModFlagList");
			if (itemChilds != null)
			{
				foreach (var child in itemChilds.Fields)
				{
					long static_id = 0;
					if (child.Value.Exists("StaticObjectID")) static_id = child.Value.ReadInt64("StaticObjectID");
					if (static_id != 0)
					{
						clModificatorFlag itObj = null;
						foreach (clModificatorFlag litem in ModFlagList)
						{
							if (litem != null && litem.Static_ObjectID == static_id)
							{
								itObj = litem;
								break;
							}
						}
						if (itObj != null)
						{
							// Only existing entries are reached; children with unknown IDs are
							// dropped.
							itObj.InitMod(child.Value);
						}
					}
				}
			}
			itemChilds = sr.ReadObject("EventTypes");
			if (itemChilds != null)
			{
				foreach (var child in itemChilds.Fields)
				{
					long static_id = 0;
					if (child.Value.Exists("StaticObjectID")) static_id = child.Value.ReadInt64("StaticObjectID");
					if (static_id != 0)
					{
						clEventType itObj = null;
						foreach (clEventType litem in EventTypes)
						{
							if (litem != null && litem.Static_ObjectID == static_id)
							{
								itObj = litem;
								break;
							}
						}
						if (itObj != null)
						{
							itObj.InitMod(child.Value);
						}
					}
				}
			}
			// Only a ValueID found in AllStaticObjects changes Counter; otherwise it stays as it
			// is.
			if (sr.Exists("Counter"))
			{
				item = sr.ReadObject("Counter");
				if (item != null)
				{
					if (item.Exists("ValueID"))
					{
						staticID = item.ReadInt64("ValueID");
						if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
							Counter = (clAbility)ClassCreator.AllStaticObjects[staticID];
					}
				}
			}
			itemChilds = sr.ReadObject("AbItems");
			if (itemChilds != null)
			{
				foreach (var child in itemChilds.Fields)
				{
					long static_id = 0;
					if (child.Value.Exists("StaticObjectID")) static_id = child.Value.ReadInt64("StaticObjectID");
					if (static_id != 0)
					{
						clAbilityItem itObj = null;
						foreach (clAbilityItem litem in AbItems)
						{
							if (litem != null && litem.Static_ObjectID == static_id)
							{
								itObj = litem;
								break;
							}
						}
						if (itObj != null)
						{
							itObj.InitMod(child.Value);
						}
					}
				}
			}
			// LogEventType is swapped the same way; nothing else about it changes here.
			if (sr.Exists("LogEventType"))
			{
				item = sr.ReadObject("LogEventType");
				if (item != null)
				{
					if (item.Exists("ValueID"))
					{
						staticID = item.ReadInt64("ValueID");
						if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
							LogEventType = (clLogEventType)ClassCreator.AllStaticObjects[staticID];
					}
				}
			}
			itemChilds = sr.ReadObject("Filters");
			if (itemChilds != null)
			{
				foreach (var child in itemChilds.Fields)
				{
					long static_id = 0;
					if (child.Value.Exists("StaticObjectID")) static_id = child.Value.ReadInt64("StaticObjectID");
					if (static_id != 0)
					{
						clQuestEventFilter itObj = null;
						foreach (clQuestEventFilter litem in Filters)
						{
							if (litem != null && litem.Static_ObjectID == static_id)
							{
								itObj = litem;
								break;
							}
						}
						if (itObj != null)
						{
							itObj.InitMod(child.Value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the GStringWriter form and returns it as a string; an empty tag name becomes the
		/// class name.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "clQuestEventType";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes this object under tag_name: ClassID first, which the static Deserialize checks,
		/// then the fields. Unlike Save, most scalars are written even at their default values.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "clQuestEventType";
			if (sw == null)
				sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// Same class ID as Save writes; Deserialize rejects a tree whose ClassID differs.
			sw.WriteField("ClassID", 0x74C3268FB2F9307F);
			sw.WriteField("Priority", Priority);
			// Lists are written as a child object with a Count and fields for each non-null entry;
			// null entries write nothing, and Deserialize leaves those slots null.
			if (ModFlagList != null)
			{
				sw.WriteObject("ModFlagList");
				sw.WriteField("Count", ModFlagList.Count);
				for (int i = 0; i < ModFlagList.Count; i++)
				{
					if (ModFlagList[i] != null)
					{
						if (ModFlagList[i].clModificatorFlag_ObjectID != 0)
						{
							sw.WriteField("ModFlagList[" + i + "].ObjectID", ModFlagList[i].clModificatorFlag_ObjectID);
						}
						else
						{
							// The hash field is written at every occurrence and the body only at
							// the first; the hash enters sw.ObjSet after the body is written.
							sw.WriteField("ModFlagList[" + i + "].Hash", ModFlagList[i].GetHashCode());
							if (!sw.ObjSet.Contains(ModFlagList[i].GetHashCode()))
							{
								ModFlagList[i].Serialize(sw, "ModFlagList[" + i + "]");
								sw.ObjSet.Add(ModFlagList[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("ModFlagList");
			}
			if (EventTypes != null)
			{
				sw.WriteObject("EventTypes");
				sw.WriteField("Count", EventTypes.Count);
				for (int i = 0; i < EventTypes.Count; i++)
				{
					if (EventTypes[i] != null)
					{
						if (EventTypes[i].clEventType_ObjectID != 0)
						{
							sw.WriteField("EventTypes[" + i + "].ObjectID", EventTypes[i].clEventType_ObjectID);
						}
						else
						{
							sw.WriteField("EventTypes[" + i + "].Hash", EventTypes[i].GetHashCode());
							if (!sw.ObjSet.Contains(EventTypes[i].GetHashCode()))
							{
								EventTypes[i].Serialize(sw, "EventTypes[" + i + "]");
								sw.ObjSet.Add(EventTypes[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("EventTypes");
			}
			if (Counter != null)
			{
				if(Counter.clAbility_ObjectID != 0)
				{
					sw.WriteField("Counter.ObjectID", Counter.clAbility_ObjectID);
				}
				else
				{
					sw.WriteField("Counter.Hash", Counter.GetHashCode());
					if (!sw.ObjSet.Contains(Counter.GetHashCode()))
					{
						Counter.Serialize(sw, "Counter");
						sw.ObjSet.Add(Counter.GetHashCode());
					}
				}
			}
			// These scalars are written even when they hold defaults.
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Text", Text);
			sw.WriteField("Visibility", Visibility, false);
			// StackMode is omitted when Replace; Deserialize then reads an empty value and uses
			// Replace.
			if (StackMode != eStackMode.Replace)
				sw.WriteField("StackMode", StackMode.ToString());
			sw.WriteField("ID", ID);
			if (AbItems != null)
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
						}
						else
						{
							sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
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
			if (LogEventType != null)
			{
				if(LogEventType.clLogEventType_ObjectID != 0)
				{
					sw.WriteField("LogEventType.ObjectID", LogEventType.clLogEventType_ObjectID);
				}
				else
				{
					sw.WriteField("LogEventType.Hash", LogEventType.GetHashCode());
					if (!sw.ObjSet.Contains(LogEventType.GetHashCode()))
					{
						LogEventType.Serialize(sw, "LogEventType");
						sw.ObjSet.Add(LogEventType.GetHashCode());
					}
				}
			}
			sw.WriteField("Intro", Intro_TagID);
			sw.WriteField("Cooldown", Cooldown);
			sw.WriteField("MinLevel", MinLevel);
			sw.WriteField("MaxLevel", MaxLevel);
			if (Filters != null)
			{
				sw.WriteObject("Filters");
				sw.WriteField("Count", Filters.Count);
				for (int i = 0; i < Filters.Count; i++)
				{
					if (Filters[i] != null)
					{
						if (Filters[i].clQuestEventFilter_ObjectID != 0)
						{
							sw.WriteField("Filters[" + i + "].ObjectID", Filters[i].clQuestEventFilter_ObjectID);
						}
						else
						{
							sw.WriteField("Filters[" + i + "].Hash", Filters[i].GetHashCode());
							if (!sw.ObjSet.Contains(Filters[i].GetHashCode()))
							{
								Filters[i].Serialize(sw, "Filters[" + i + "]");
								sw.ObjSet.Add(Filters[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Filters");
			}
			// Closes the object opened under the same tag name.
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Parses text and builds a new instance from the object under tag_name. Returns null when
		/// the text has no root or the object is missing or empty, and a fresh default instance
		/// rather than null when its ClassID differs.
		/// </summary>
		public static clQuestEventType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "clQuestEventType";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem sourceObj = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (sourceObj != null && sourceObj.Fields != null && sourceObj.Fields.Count > 0)
						{
							clQuestEventType obj = new clQuestEventType();
							// Only a matching class ID lets the tree be read into the new object.
							long ClassID = sourceObj.ReadInt64("ClassID");
							if (ClassID == 0x74C3268FB2F9307F)
								obj.Deserialize(sourceObj, isStatic);
							return obj;
						}
					}
					catch (Exception e)
					{
						throw e;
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
		/// Rebuilds this object from a parsed tree. Lists are reset to empty and Counter and
		/// LogEventType to null first, so anything absent from the tree ends up empty, while
		/// scalars are read without an Exists check. With isStatic, the object's StaticObjectID is
		/// recorded and registered, and the flag is passed to every nested Deserialize.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			//clAbilityItem
			//clActiveObject
			//clAbility
			ModFlagList = new List<clModificatorFlag>();
			EventTypes = new List<clEventType>();
			Counter = null;
			AbItems = new List<clAbilityItem>();
			LogEventType = null;
			//clQuestEventType
			Filters = new List<clQuestEventFilter>();
			// With a null tree only the reset above happens; scalars keep their values.
			if (sr != null)
			{
				int i = 0;
				long staticID = 0;
				ReadItem item = null;
				int count2 = 0; string strVal = "";
				// The first object registered under an ID stays; a later one with the same ID only
				// records the ID. Registration goes to AllStaticObjects, not StaticObjects.
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					clQuestEventType_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clQuestEventType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clQuestEventType_ObjectID))
						ClassCreator.AllStaticObjects[clQuestEventType_ObjectID] = this;
				}
				//clAbilityItem
				//clActiveObject
				//clAbility
				//clQuestEventType
				Priority = sr.ReadInt32("Priority");
				item = sr.ReadObject("ModFlagList");
				if (item != null)
				{
					// The Count field sizes the list; slots the tree has no entry for stay null.
					count2 = item.ReadInt32("Count");
					ModFlagList = new List<clModificatorFlag>(new clModificatorFlag[count2]);
					for (i = 0; i < count2; i++)
					{
						// Static references are looked up in StaticObjects only; an unknown ID
						// leaves the slot null.
						if (item.Exists("ModFlagList[" + i + "].ObjectID"))
						{
							staticID = item.ReadInt64("ModFlagList[" + i + "].ObjectID");
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
								ModFlagList[i] = (clModificatorFlag)ClassCreator.StaticObjects[staticID];
						}
						else if (item.Exists("ModFlagList[" + i + "]") || item.Exists("ModFlagList[" + i + "].Hash"))
						{
							// A hash the string reader already knows reuses that object; otherwise
							// a new object is read from the entry's subtree.
							int hash = 0;
							hash = item.ReadInt32("ModFlagList[" + i + "].Hash");
							if (hash != 0 && item.StringReader.Exists(hash))
							{
								ModFlagList[i] = (clModificatorFlag)item.StringReader.Objects[hash];
							}
							else
							{
								ModFlagList[i] = new clModificatorFlag();
								ReadItem subItem = item.ReadObject("ModFlagList[" + i + "]");
								ModFlagList[i].Deserialize(subItem, isStatic);
								// The new object is registered under its hash after its subtree is
								// read; later entries with this hash reuse it.
								if (hash != 0)
									item.StringReader.Objects[hash] = ModFlagList[i];
							}
						}
					}
				}
				item = sr.ReadObject("EventTypes");
				if (item != null)
				{
					count2 = item.ReadInt32("Count");
					EventTypes = new List<clEventType>(new clEventType[count2]);
					for (i = 0; i < count2; i++)
					{
						if (item.Exists("EventTypes[" + i + "].ObjectID"))
						{
							staticID = item.ReadInt64("EventTypes[" + i + "].ObjectID");
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
								EventTypes[i] = (clEventType)ClassCreator.StaticObjects[staticID];
						}
						else if (item.Exists("EventTypes[" + i + "]") || item.Exists("EventTypes[" + i + "].Hash"))
						{
							int hash = 0;
							hash = item.ReadInt32("EventTypes[" + i + "].Hash");
							if (hash != 0 && item.StringReader.Exists(hash))
							{
								EventTypes[i] = (clEventType)item.StringReader.Objects[hash];
							}
							else
							{
								EventTypes[i] = new clEventType();
								ReadItem subItem = item.ReadObject("EventTypes[" + i + "]");
								EventTypes[i].Deserialize(subItem, isStatic);
								if (hash != 0)
									item.StringReader.Objects[hash] = EventTypes[i];
							}
						}
					}
				}
				// Counter: the ObjectID form first, then a hash or a nested subtree, as for list
				// entries.
				if (sr.Exists("Counter.ObjectID"))
				{
					staticID = sr.ReadInt64("Counter.ObjectID");
					if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						Counter = (clAbility)ClassCreator.StaticObjects[staticID];
				}
				else if (sr.Exists("Counter") || sr.Exists("Counter.Hash"))
				{
					int hash = 0;
					hash = sr.ReadInt32("Counter.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						Counter = (clAbility)sr.StringReader.Objects[hash];
					}
					else
					{
						// A nested Counter is created as clAbility.
						Counter = new clAbility();
						ReadItem subItem = sr.ReadObject("Counter");
						Counter.Deserialize(subItem, isStatic);
						if (hash != 0)
							sr.StringReader.Objects[hash] = Counter;
					}
				}
				// Name through ID are read without an Exists check.
				Name_TagID = sr.ReadInt64("Name");
				Text = sr.ReadString("Text");
				Visibility = sr.ReadBoolean("Visibility");
				// An absent or empty StackMode leaves Replace.
				eStackMode tempEnum = eStackMode.Replace;
				strVal = sr.ReadString("StackMode");
				if (!string.IsNullOrEmpty(strVal))
					System.Enum.TryParse<eStackMode>(strVal, out tempEnum);
				StackMode = tempEnum;
				ID = sr.ReadInt64("ID");
				item = sr.ReadObject("AbItems");
				if (item != null)
				{
					count2 = item.ReadInt32("Count");
					AbItems = new List<clAbilityItem>(new clAbilityItem[count2]);
					for (i = 0; i < count2; i++)
					{
						if (item.Exists("AbItems[" + i + "].ObjectID"))
						{
							staticID = item.ReadInt64("AbItems[" + i + "].ObjectID");
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
								AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[staticID];
						}
						else if (item.Exists("AbItems[" + i + "]") || item.Exists("AbItems[" + i + "].Hash"))
						{
							int hash = 0;
							hash = item.ReadInt32("AbItems[" + i + "].Hash");
							if (hash != 0 && item.StringReader.Exists(hash))
							{
								AbItems[i] = (clAbilityItem)item.StringReader.Objects[hash];
							}
							else
							{
								AbItems[i] = new clAbilityItem();
								ReadItem subItem = item.ReadObject("AbItems[" + i + "]");
								AbItems[i].Deserialize(subItem, isStatic);
								if (hash != 0)
									item.StringReader.Objects[hash] = AbItems[i];
							}
						}
					}
				}
				if (sr.Exists("LogEventType.ObjectID"))
				{
					staticID = sr.ReadInt64("LogEventType.ObjectID");
					if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						LogEventType = (clLogEventType)ClassCreator.StaticObjects[staticID];
				}
				else if (sr.Exists("LogEventType") || sr.Exists("LogEventType.Hash"))
				{
					int hash = 0;
					hash = sr.ReadInt32("LogEventType.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						LogEventType = (clLogEventType)sr.StringReader.Objects[hash];
					}
					else
					{
						LogEventType = new clLogEventType();
						ReadItem subItem = sr.ReadObject("LogEventType");
						LogEventType.Deserialize(subItem, isStatic);
						if (hash != 0)
							sr.StringReader.Objects[hash] = LogEventType;
					}
				}
				// The Intro tag and the level settings are likewise read without an Exists check.
				Intro_TagID = sr.ReadInt64("Intro");
				Cooldown = sr.ReadInt32("Cooldown");
				MinLevel = sr.ReadInt32("MinLevel");
				MaxLevel = sr.ReadInt32("MaxLevel");
				// Filters come last, with the same list rules.
				item = sr.ReadObject("Filters");
				if (item != null)
				{
					count2 = item.ReadInt32("Count");
					Filters = new List<clQuestEventFilter>(new clQuestEventFilter[count2]);
					for (i = 0; i < count2; i++)
					{
						if (item.Exists("Filters[" + i + "].ObjectID"))
						{
							staticID = item.ReadInt64("Filters[" + i + "].ObjectID");
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
								Filters[i] = (clQuestEventFilter)ClassCreator.StaticObjects[staticID];
						}
						else if (item.Exists("Filters[" + i + "]") || item.Exists("Filters[" + i + "].Hash"))
						{
							int hash = 0;
							hash = item.ReadInt32("Filters[" + i + "].Hash");
							if (hash != 0 && item.StringReader.Exists(hash))
							{
								Filters[i] = (clQuestEventFilter)item.StringReader.Objects[hash];
							}
							else
							{
								// Nested filters are created as clQuestEventFilter.
								Filters[i] = new clQuestEventFilter();
								ReadItem subItem = item.ReadObject("Filters[" + i + "]");
								Filters[i].Deserialize(subItem, isStatic);
								if (hash != 0)
									item.StringReader.Objects[hash] = Filters[i];
							}
						}
					}
				}
			}
		}
	}
}
