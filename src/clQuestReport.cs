/*
 * Builds an end-of-quest summary. Start takes a snapshot of the group's items and of its visible
 * skills, conditions, perks and crafts, storing them in per-character logs and shared logs keyed
 * by ID. Merge folds each block of the quest's game log into those logs. Finish then groups the
 * changed entries into one block per block type inside EventReport, which TransferToLog appends to
 * a game log. Start must run before Merge and Finish, because both use CurrentQuest and the
 * Characters map it fills. The rest of the class saves and restores the report as plain binary,
 * tagged version-safe binary, a FileStringSaver item stream or GStringWriter text, and each writes
 * a shared nested object in full once per writer, then refers to it by hash or static ID.
 */
namespace LogicEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;

    /// <summary>
    /// Implements ISerializeBin by hand. The [Serializable] marking only affects .NET
    /// serialization, where the scratch map below is excluded.
    /// </summary>
    [Serializable()]
    public class clQuestReport : ISerializeBin
    {
        #region //Fields

        /// <summary>
        /// Scratch map used only inside Finish. It holds one block per block type while one
        /// character, or the quest-level objects, is summarised, and it is replaced before each
        /// such pass.
        /// </summary>
        [NonSerialized()]
        private Dictionary<clLogBlockType, clLogBlock> finalBlocks;

        /// <summary>
        /// Raised only by the parameterless constructor, so objects made by the copy constructor or
        /// Clone do not fire it.
        /// </summary>
        public static Action<clQuestReport> OnObjectCreated;//Событие. Создался объект.
        /// <summary>
        /// Static identity of this report. Deserialize fills it from a StaticObjectID field when
        /// isStatic is true.
        /// </summary>
        public long clQuestReport_ObjectID;

        /// <summary>
        /// Maps both keys of each serialized field (the numeric-pair hash and the name/type hash)
        /// to a reader. The static constructor fills it once and DeserializeFieldVersionSafe looks
        /// fields up in it.
        /// </summary>
        private static Dictionary<string, DReadclQuestReportField> ReadField;
        /// <summary>
        /// Identity returned by GetHashCode and HashID, and used as this object's reference key by
        /// every serializer; zero means not yet assigned.
        /// </summary>
        private int hashID;

        public clQuestReport PrototypeObject = null;
        public clQuest CurrentQuest = null;
        /// <summary>
        /// Shared item log. Artifacts (Durability above zero) are keyed by item instance ID with
        /// their durability, stackable items by item type ID with their quantity, and Merge adds
        /// game-log entries by LogID or object ID. Finish leaves this map filled.
        /// </summary>
        public Dictionary<long, clLogObjectLinked> Items = new Dictionary<long, clLogObjectLinked>();
        /// <summary>
        /// Entries from game-log blocks that name no character. Finish turns them into quest-level
        /// blocks and then empties the map.
        /// </summary>
        public Dictionary<long, clLogObjectLinked> QuestObjects = new Dictionary<long, clLogObjectLinked>();
        /// <summary>
        /// One log per character ID, each holding that character's skill, condition, perk and craft
        /// entries keyed by type ID. Merge reports an error for block characters not found here.
        /// </summary>
        public Dictionary<long, clLogDictionary> Characters = new Dictionary<long, clLogDictionary>();
        /// <summary>
        /// Final event built by Finish. It stays null until Finish runs, and TransferToLog reads
        /// its blocks.
        /// </summary>
        public clLogEvent EventReport = null;

        /// <summary>
        /// Signature of the ReadField entries: reads one field's body from the stream and stores it
        /// on obj.
        /// </summary>
        private delegate void DReadclQuestReportField(GBufferReader br, clQuestReport obj);
        #endregion

        #region Custom code
        /// <summary>
        /// Takes the opening snapshot that later changes are merged against. With an empty
        /// WholeGroup it only logs a message and leaves CurrentQuest and all maps as they were.
        /// </summary>
        public void Start(clQuest Quest)
        {
            if (Quest.WholeGroup.Count == 0)
            {
                Log.AddLog("No disciples in Quest groups");
            }
            else
            {
                CurrentQuest = Quest;
                // Quest-level items go to the shared Items map. For two stacks of one non-artifact
                // type, the second AddLog updates the entry under the type ID instead of adding
                // another entry.
                foreach (clItem a in Quest.Items)
                {
                    if (a.ItemType.Durability > 0)//Artifacts are logged by item
                    {
                        AddLog(a.ItemType, a.ID, Items, a.Durability);
                    }
                    else
                    {
                        AddLog(a.ItemType, Items, a.Quantity);
                    }
                }
                foreach (clCharacter a in Quest.WholeGroup)
                {
                    // Each character gets its own log whose Obj is the character itself, which
                    // Finish later casts back to clCharacter.
                    clLogDictionary rec = new clLogDictionary
                    {
                        Obj = a,
                        Objects = new Dictionary<long, clLogObjectLinked>()
                    };
                    foreach (clSkill b in a.Skills)
                    {
                        // Null slots and hidden skills are left out. Skills are keyed by skill
                        // type ID through the clSkill overload of AddLog.
                        if ((b != null) && (b.Visibility == eVisibility.Visible))
                            AddLog(b, rec.Objects);
                    }
                    foreach (clCondition b in a.Conditions)
                    {
                        // A condition is recorded with value 1 only if it has a type, is visible,
                        // and its condition group is visible.
                        if ((b.ConditionType != null) && (b.Visibility == eVisibility.Visible) && (b.ConditionType.ConditionGroup.Visible))
                            AddLog(b.ConditionType, rec.Objects, 1);
                    }
                    foreach (clPerk b in a.Perks)
                    {
                        // Perks are recorded per perk type with value 1 when visible.
                        if ((b.PerkType != null) && (b.Visibility == eVisibility.Visible))
                            AddLog(b.PerkType, rec.Objects, 1);
                    }
                    foreach (clItem b in a.Items)
                    {
                        // A character's artifacts go into the shared Items map keyed by item
                        // instance ID, not into the character's own log. Non-artifact items a
                        // character carries are not recorded here.
                        if ((b.ItemType != null) && (b.ItemType.Durability > 0))
                        {
                            AddLog(b.ItemType, b.ID, Items, b.Durability);
                        }
                    }
                    foreach (KeyValuePair<long, clCraft> b in a.Crafts)
                    {
                        clCraft fGetCraft = b.Value;
                        // A craft is recorded only when the character's skill for the craft's
                        // skill type is visible, and the stored value is the craft's Exp. GetSkill
                        // is expected to return a skill for that type.
                        if (a.GetSkill(fGetCraft.CraftType.SkillType).Visibility == eVisibility.Visible)
                            AddLog(fGetCraft.CraftType, rec.Objects, fGetCraft.Exp);
                    }

                    // The first character with a given ID keeps its log. A later duplicate is only
                    // reported, though its artifacts have already been added to Items.
                    if (!Characters.ContainsKey(a.ID))
                        Characters.Add(a.ID, rec);
                    else
                        Log.AddLog("This Character " + a.Name + " is already in the dictionary");
                }
            }
        }

        /// <summary>
        /// Folds one log object from a game-log block into the report. A null Obj is ignored, and
        /// skill types are ignored here; skill changes reach the report through MergeSkills in
        /// Finish and through AddLogSkill.
        /// </summary>
        public void Merge(clLogObject Log, clLogBlock Block)
        {
            if (Log.Obj != null)
            {
                if (Log.Obj is clSkillType)
                {
                    return;
                }

                // Every item type is merged into the shared Items map, linked to its block when
                // there is one. Items with a Slot stop there, while slotless items also go on to
                // the quest or character log below.
                if (Log.Obj is clItemType)
                {
                    AddLog(Log, Items, Block);
                    if ((Log.Obj as clItemType).Slot != null)
                    {
                        return;
                    }
                }
                if ((Block == null) || (Block.Character == null))//The subject of the block is not specified
                {
                    AddLog(Log, QuestObjects, Block);
                }
                else//Subject is specified
                {
                    long lBlockCharacterID = Block.Character.ID;
                    // Blocks that name a character merge into that character's log, so the
                    // character must be in Characters from Start. Because Finish clears
                    // Characters, a later Merge of such a block always takes the error branch.
                    if (Characters.ContainsKey(lBlockCharacterID))
                    {
                        Dictionary<long, clLogObjectLinked> lLogDictionary = Characters[lBlockCharacterID].Objects;
                        AddLog(Log, lLogDictionary, Block);
                    }
                    else//Character not found. Bad situation, likely a mistake
                    {
                        // The error message lists the group's names beside the unknown character's
                        // name, and the log object is not merged anywhere.
                        string lNames = "";
                        foreach (clCharacter a in CurrentQuest.WholeGroup)
                            lNames += a.Name + " ";
                        Error.AddLog("There is no such characterID. You have characters " + lNames + "in your group. And you are trying to check " + Block.Character.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Adds each visible skill again at the end of the quest. An entry already present from
        /// Start takes the current skill as its change unless it is already modified, and a skill
        /// that became visible during the quest gets a new entry.
        /// </summary>
        private void MergeSkills(clCharacter disciple, clLogDictionary dict)
        {
            foreach (clSkill a in disciple.Skills)
            {
                if (a.Visibility == eVisibility.Visible)//If visible, then we will enter
                {
                    AddLog(a, dict.Objects);//We add the skill to the report
                }
            }
        }

        private void MergeEquipment(clCharacter disciple, Dictionary<long, clLogObjectLinked> dict)
        {
            foreach (KeyValuePair<long, clItem> a in disciple.Equipment)
                if (a.Value.ItemType.Durability > 0)//It's an artifact
                {
                    AddLog(a.Value.ItemType, a.Value.ID, dict, a.Value.Durability);
                }
        }

        /// <summary>
        /// Records end-of-quest artifacts that have a Slot, keyed by item instance ID with their
        /// current durability, so an artifact logged in Start is merged with its new durability.
        /// </summary>
        private void MergeEquipment(List<clItem> inventory, Dictionary<long, clLogObjectLinked> dict)
        {
            foreach (clItem a in inventory)
            {
                if ((a.ItemType.Durability > 0) && (a.ItemType.Slot != null))
                {
                    AddLog(a.ItemType, a.ID, dict, a.Durability);
                }
            }
        }

        /// <summary>
        /// Turns the collected logs into EventReport. Game-log blocks are merged first, then
        /// end-state equipment and skills, and only then are entries grouped, so every change is in
        /// place before IsModified is checked. Finish relies on CurrentQuest being set and ends by
        /// clearing Characters and QuestObjects.
        /// </summary>
        public void Finish(clQuest Quest)
        {
            //Adding final events and records
            EventReport = new clLogEvent
            {
                Type = GameData.LogEventTypes_Obj.Final,
                BlockList = new List<clLogBlock>()
            };

            //Parsing contents of Quest Game Log
            foreach (clLogEvent a in Quest.GameLog.List)
            {
                // Each object of each block is merged together with the block it came from, so the
                // resulting entries keep links to their source blocks.
                foreach (clLogBlock b in a.BlockList)
                {
                    foreach (clLogObject c in b.ObjList)
                    {
                        Merge(c, b);
                    }
                }
            }
            // Quest-level artifacts with a Slot are merged with their end state, keyed by item
            // instance ID.
            MergeEquipment(Quest.Items, Items);

            foreach (KeyValuePair<long, clLogDictionary> a in Characters)
            {
                clLogDictionary fLogDictionary = a.Value;
                clCharacter fCharacter = (clCharacter)fLogDictionary.Obj;
                // For quests whose type has TaskFlag set, end-of-quest skills and character
                // equipment are not compared, so only game-log changes appear.
                if (!CurrentQuest.QuestType.TaskFlag)
                {
                    MergeSkills(fCharacter, fLogDictionary);
                    MergeEquipment(fCharacter.Items, Items);
                }

                // A fresh map per character puts each character's changes into their own blocks,
                // one per block type, each carrying that character.
                finalBlocks = new Dictionary<clLogBlockType, clLogBlock>();

                foreach (KeyValuePair<long, clLogObjectLinked> b in fLogDictionary.Objects)
                {
                    clLogObjectLinked fLogObject = b.Value;
                    // Only modified entries are reported. Items and crafts both go to
                    // InventoryChange, perks to CharTraitReveal and skills to CharSkillProgress,
                    // and any other type is dropped.
                    if (fLogObject.IsModified())
                    {
                        if (fLogObject.Obj is clItemType)
                        {
                            AddToBlock(GameData.LogBlockTypes_Obj.InventoryChange, fLogObject, fCharacter);
                        }
                        else
                        {
                            if (fLogObject.Obj is clConditionType)
                            {
                                // A condition needs a clLogObjectMerged entry with Gain of zero or
                                // more; an entry of any other linked type is skipped.
                                clLogObjectMerged fLogObjectMerged = fLogObject as clLogObjectMerged;
                                if ((fLogObjectMerged != null) && (fLogObjectMerged.Gain >= 0))
                                //Negative Gain - debuffs can not be discovered
                                {
                                    AddToBlock(GameData.LogBlockTypes_Obj.ConditionChange, fLogObject, fCharacter);
                                }
                            }
                            else
                            {
                                if (fLogObject.Obj is clPerkType)
                                {
                                    AddToBlock(GameData.LogBlockTypes_Obj.CharTraitReveal, fLogObject, fCharacter);
                                }
                                else
                                {
                                    if (fLogObject.Obj is clSkillType)
                                    {
                                        AddToBlock(GameData.LogBlockTypes_Obj.CharSkillProgress, fLogObject, fCharacter);
                                    }
                                    else
                                    {
                                        if (fLogObject.Obj is clCraftType)
                                        {
                                            AddToBlock(GameData.LogBlockTypes_Obj.InventoryChange, fLogObject, fCharacter);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The character's blocks are appended to the event in the map's enumeration order.
                foreach (KeyValuePair<clLogBlockType, clLogBlock> b in finalBlocks)
                    EventReport.BlockList.Add(b.Value);
            }

            // Quest-level objects and the item summary share one new map, so they form blocks with
            // no character.
            finalBlocks = new Dictionary<clLogBlockType, clLogBlock>();
            foreach (KeyValuePair<long, clLogObjectLinked> a in QuestObjects)
            {
                clLogObjectLinked fLogObject = a.Value;
                // Modified items and locations each go to their own block and skip the checks
                // below.
                if (fLogObject.IsModified())
                {
                    if (fLogObject.Obj is clItemType)
                    {
                        AddToBlock(GameData.LogBlockTypes_Obj.InventoryChange, fLogObject);
                        continue;
                    }
                    if (fLogObject.Obj is clLocation)
                    {
                        AddToBlock(GameData.LogBlockTypes_Obj.Discovered, fLogObject);
                        continue;
                    }
                }

                // Battles and knowledge are reported whether or not they are modified. An
                // unmodified item or location matches none of these checks and is dropped.
                if (fLogObject.Obj is clBattle)
                {
                    AddToBlock(GameData.LogBlockTypes_Obj.Battle, fLogObject);
                }
                if (fLogObject.Obj is clKnowledgeType)
                {
                    AddToBlock(GameData.LogBlockTypes_Obj.Knowledge, fLogObject);
                }
            }
            // Every modified entry of the shared Items map, artifacts included, goes into one
            // ItemSummary block. A slotless item type from a block sits in both Items and
            // QuestObjects, so it can appear both here and in InventoryChange.
            foreach (KeyValuePair<long, clLogObjectLinked> a in Items)
                if (a.Value.IsModified()) AddToBlock(GameData.LogBlockTypes_Obj.ItemSummary, a.Value);
            foreach (KeyValuePair<clLogBlockType, clLogBlock> a in finalBlocks)
                EventReport.BlockList.Add(a.Value);

            // Items is not cleared, so its entries remain for saving or a later report.
            Characters.Clear();
            QuestObjects.Clear();
        }

        /// <summary>
        /// Finds or creates the block for type in finalBlocks and appends the object. Only the
        /// first call for a type sets the block's Character, so within one pass all entries of a
        /// type share one block.
        /// </summary>
        private void AddToBlock(clLogBlockType type, clLogObject logObject, clCharacter character = null)
        {
            if (!finalBlocks.ContainsKey(type))
            {
                if (character != null)
                {
                    finalBlocks.Add(type, new clLogBlock { Character = character });
                }
                else
                {
                    finalBlocks.Add(type, new clLogBlock());
                }
                finalBlocks[type].Type = type;
            }
            finalBlocks[type].ObjList.Add(logObject);
        }

        /// <summary>
        /// Add object obj to the report log
        /// </summary>
        /// <param name="obj">Object</param>
        /// <param name="log">Log</param>
        /// <param name="value">Change value</param>
        private void AddLog(BaseObject obj, Dictionary<long, clLogObjectLinked> log, int value = 0)//For CLogDictionary
        {
            // Keys by the object's own ID, so repeated calls for the same object merge into one
            // entry.
            AddLog(obj, obj.ID, log, value);
        }

        /// <summary>
        /// Adds a new clLogObjectMerged holding value, or updates the entry already under ID:
        /// ApplyChange when it reports NeedToApply, otherwise AddChange. An entry already under ID
        /// must be a clLogObjectMerged, or the cast throws InvalidCastException.
        /// </summary>
        private void AddLog(BaseObject obj, long ID, Dictionary<long, clLogObjectLinked> log, int value = 0)
        {
            if (!log.ContainsKey(ID))
                log.Add(ID, new clLogObjectMerged(obj, value));
            else //If an object is already obtained, it will become merged
            {
                clLogObjectMerged lObj = (clLogObjectMerged)log[ID];
                if (lObj.NeedToApply)
                    lObj.ApplyChange(value);
                else
                    lObj.AddChange(value);
            }
        }

        private void AddLog(clLogObject logObj, Dictionary<long, clLogObjectLinked> log, clLogBlock block = null)
        {
            // The key is LogID when it is nonzero, else the object's ID. LogID 0 with Obj.ID 42
            // gives key 42, while LogID 7 gives key 7 whatever the object is.
            long lObjID = logObj.LogID == 0 ? logObj.Obj.ID : logObj.LogID;//It is useful only for blocks,
            if (log.ContainsKey(lObjID))
            {
                clLogObjectMerged lObj = (clLogObjectMerged)log[lObjID];
                if (lObj.NeedToApply)
                    lObj.ApplyChange(logObj.Value);
                else
                    lObj.AddChange(logObj.Value);
            }
            else
            {
                // A new entry is built from the incoming log object itself.
                log.Add(lObjID, new clLogObjectMerged(logObj));
            }

            // The block is linked after the merge, so both new and existing entries point back to
            // every block that touched them.
            if (block != null)
                log[lObjID].AddLink(block);
        }

        /// <summary>
        /// Skill entries are keyed by skill type ID and hold a clLogSkill, and a skill without a
        /// type is skipped. An existing entry takes the skill as its change only while unmodified,
        /// so later calls leave a recorded change alone.
        /// </summary>
        private void AddLog(clSkill skill, Dictionary<long, clLogObjectLinked> log)
        {
            if (skill.SkillType == null) return;//damn you, code generator
            if (!log.ContainsKey(skill.SkillType.ID))
                log.Add(skill.SkillType.ID, new clLogSkill(skill));
            else
            {
                clLogSkill lObj = (clLogSkill)log[skill.SkillType.ID];
                if (!lObj.IsModified()) lObj.AddChange(skill);
            }
        }

        /// <summary>
        /// Applies skillObj to the entry for its skill type in the character's log, even when that
        /// entry is already modified. Nothing happens for a null character, a character not in
        /// Characters, or a skill type with no entry yet.
        /// </summary>
        public void AddLogSkill(clLogSkill skillObj, clCharacter character)
        {
            if (character == null) return;
            if (this.Characters.ContainsKey(character.ID))
            {
                Dictionary<long, clLogObjectLinked> log = this.Characters[character.ID].Objects;
                if (log.ContainsKey(skillObj.Obj.ID))
                {
                    clLogSkill lLogSkill = (clLogSkill)log[skillObj.Obj.ID];
                    lLogSkill.AddChange(skillObj);
                }
            }
        }

        /// <summary>
        /// Appends the blocks built by Finish to gameLog in order. EventReport must already be set
        /// by Finish.
        /// </summary>
        public void TransferToLog(clGameLog gameLog)
        {
            foreach (clLogBlock lBlock in this.EventReport.BlockList)
            {
                gameLog.AddBlock(lBlock);
            }
        }
        #endregion

        #region Object
        /// <summary>
        /// No serializer in this class writes or reads this property.
        /// </summary>
        public string EditorObjectName { get; set; }

        /// <summary>
        /// The Write helpers in this class check this same property on nested objects, treating a
        /// nonzero value as a static object written by ID only.
        /// </summary>
        public long Static_ObjectID
        {
            get { return clQuestReport_ObjectID; }
        }

        public override int GetHashCode() { return HashID; }
        /// <summary>
        /// Returns the stored identity, assigning a new one on first read when it is zero, as it is
        /// after the copy constructor, which never sets it. The assignment itself is atomic through
        /// Interlocked.Exchange.
        /// </summary>
        public int HashID
        {
            get
            {
                if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }

        /// <summary>
        /// Registers each of the five fields under two keys, the same pair BeginField writes, so
        /// version-safe reading can match a field by either key. Both keys of a field share one
        /// reader delegate.
        /// </summary>
        static clQuestReport()
        {
            ReadField = new Dictionary<string, DReadclQuestReportField>();

            DReadclQuestReportField reader = (br, obj) => obj.CurrentQuest = ReadQuest(br, true);
            ReadField[Utils.GetHash(8044573179538387897L, 4035837371337677624L)] = reader;
            ReadField[Utils.GetHash("CurrentQuest", "clQuest")] = reader;

            reader = (br, obj) => obj.Items = ReadLinkedDictionary(br, true);
            ReadField[Utils.GetHash(5700896373655086435L, 3608968314762365093L)] = reader;
            ReadField[Utils.GetHash("Items", "Dictionary<long,clLogObjectLinked>")] = reader;

            reader = (br, obj) => obj.QuestObjects = ReadLinkedDictionary(br, true);
            ReadField[Utils.GetHash(1015221079415764904L, 3608968314762365093L)] = reader;
            ReadField[Utils.GetHash("QuestObjects", "Dictionary<long,clLogObjectLinked>")] = reader;

            reader = (br, obj) => obj.Characters = ReadCharacters(br, true);
            ReadField[Utils.GetHash(4185057169320384428L, 3968883797588077904L)] = reader;
            ReadField[Utils.GetHash("Characters", "Dictionary<long,clLogDictionary>")] = reader;

            reader = (br, obj) => obj.EventReport = ReadEvent(br, true);
            ReadField[Utils.GetHash(7644545021836903244L, 5893667021903865230L)] = reader;
            ReadField[Utils.GetHash("EventReport", "clLogEvent")] = reader;
        }

        /// <summary>
        /// Gives the object its identity before raising OnObjectCreated, so subscribers already see
        /// a hashed object.
        /// </summary>
        public clQuestReport()
        {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        /// <summary>
        /// Copies obj field by field. Nested objects found in ClassCreator.StaticObjects are shared
        /// by reference, others are copied with their own copy constructors, and null dictionary
        /// entries are dropped. A null obj leaves every field at its initialiser.
        /// </summary>
        public clQuestReport(clQuestReport obj)
        {
            if (obj == null) return;

            if (obj.CurrentQuest != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.CurrentQuest.Static_ObjectID))
                    CurrentQuest = obj.CurrentQuest;
                else
                    CurrentQuest = new clQuest(obj.CurrentQuest);
            }
            else CurrentQuest = null;

            // A null source dictionary stays null in the copy.
            Items = CopyLinkedDictionary(obj.Items);
            QuestObjects = CopyLinkedDictionary(obj.QuestObjects);

            if (obj.Characters != null)
            {
                Characters = new Dictionary<long, clLogDictionary>();
                foreach (KeyValuePair<long, clLogDictionary> pair in obj.Characters)
                {
                    if (pair.Value == null) continue;
                    if (ClassCreator.StaticObjects.ContainsKey(pair.Value.Static_ObjectID))
                        Characters.Add(pair.Key, pair.Value);
                    else
                        Characters.Add(pair.Key, new clLogDictionary(pair.Value));
                }
            }
            else Characters = null;

            if (obj.EventReport != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.EventReport.Static_ObjectID))
                    EventReport = obj.EventReport;
                else
                    EventReport = new clLogEvent(obj.EventReport);
            }
            else EventReport = null;
        }

        ~clQuestReport()
        {
        }

        /// <summary>
        /// Returns null for a null source. Otherwise static log objects are shared, others are
        /// copied through clLogObjectLinked's copy constructor, and null entries are skipped.
        /// </summary>
        private static Dictionary<long, clLogObjectLinked> CopyLinkedDictionary(Dictionary<long, clLogObjectLinked> source)
        {
            if (source == null) return null;
            Dictionary<long, clLogObjectLinked> result = new Dictionary<long, clLogObjectLinked>();
            foreach (KeyValuePair<long, clLogObjectLinked> pair in source)
            {
                if (pair.Value == null) continue;
                if (ClassCreator.StaticObjects.ContainsKey(pair.Value.Static_ObjectID))
                    result.Add(pair.Key, pair.Value);
                else
                    result.Add(pair.Key, new clLogObjectLinked(pair.Value));
            }
            return result;
        }

        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }

        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }

        /// <summary>
        /// Assigns obj's references without copying them, so both reports then share one quest, the
        /// same maps and one event. Clear on either report then empties what the other sees.
        /// </summary>
        public void CopyFrom(clQuestReport obj)
        {
            if (obj == null) return;
            CurrentQuest = obj.CurrentQuest;
            Items = obj.Items;
            QuestObjects = obj.QuestObjects;
            Characters = obj.Characters;
            EventReport = obj.EventReport;
        }

        /// <summary>
        /// Empties the maps and calls Clear on the quest and the event in place instead of dropping
        /// the references. Objects shared through CopyFrom or reached as static objects are
        /// therefore emptied too.
        /// </summary>
        public void Clear()
        {
            if (CurrentQuest != null)
            {
                CurrentQuest.Clear();
            }
            if (Items != null)
            {
                Items.Clear();
            }
            if (QuestObjects != null)
            {
                QuestObjects.Clear();
            }
            if (Characters != null)
            {
                Characters.Clear();
            }
            if (EventReport != null)
            {
                EventReport.Clear();
            }
        }

        /// <summary>
        /// Same as the copy constructor, so shared static objects stay shared and OnObjectCreated
        /// is not raised.
        /// </summary>
        public clQuestReport Clone()
        {
            return new clQuestReport(this);
        }
        #endregion

        #region Binary serialization
        /// <summary>
        /// Writes the plain binary form, which DeserializeFromBinFile reads back.
        /// </summary>
        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// ToArray is taken before the writer is disposed at the end of the using block.
        /// </summary>
        public byte[] SerializeBin()
        {
            using (GBufferWriter writer = new GBufferWriter())
            {
                SerializeBin(writer);
                return writer.ToArray();
            }
        }

        public byte[] SerializeBinZip()
        {
            using (GBufferWriter writer = new GBufferWriter())
            {
                SerializeBin(writer);
                return Utils.CompressData(writer.ToArray());
            }
        }

        /// <summary>
        /// Plain layout: the class name, then the five fields in fixed order without field tags.
        /// DeserializeBin(GBufferReader) reads them in exactly this order, so adding or reordering
        /// fields here makes older data unreadable, while the version-safe form tolerates such
        /// changes.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clQuestReport");
            WriteQuest(bw, CurrentQuest, false);
            WriteLinkedDictionary(bw, Items, false);
            WriteLinkedDictionary(bw, QuestObjects, false);
            WriteCharacters(bw, Characters, false);
            WriteEvent(bw, EventReport, false);
        }

        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        public byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter writer = new GBufferWriter())
            {
                SerializeBinVersionSafe(writer);
                return writer.ToArray();
            }
        }

        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter writer = new GBufferWriter())
            {
                SerializeBinVersionSafe(writer);
                return Utils.CompressData(writer.ToArray());
            }
        }

        /// <summary>
        /// Layout: the class name, a field count of 5, then for each field its two keys, an end
        /// position and the body. The count must equal the number of fields written, because the
        /// reader loops exactly that many times.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clQuestReport");
            bw.Write(5);

            // BeginField leaves a placeholder that EndField fills in once the body's end is known.
            int start = BeginField(bw, Utils.GetHash(8044573179538387897L, 4035837371337677624L), Utils.GetHash("CurrentQuest", "clQuest"));
            WriteQuest(bw, CurrentQuest, true);
            EndField(bw, start);

            start = BeginField(bw, Utils.GetHash(5700896373655086435L, 3608968314762365093L), Utils.GetHash("Items", "Dictionary<long,clLogObjectLinked>"));
            WriteLinkedDictionary(bw, Items, true);
            EndField(bw, start);

            start = BeginField(bw, Utils.GetHash(1015221079415764904L, 3608968314762365093L), Utils.GetHash("QuestObjects", "Dictionary<long,clLogObjectLinked>"));
            WriteLinkedDictionary(bw, QuestObjects, true);
            EndField(bw, start);

            start = BeginField(bw, Utils.GetHash(4185057169320384428L, 3968883797588077904L), Utils.GetHash("Characters", "Dictionary<long,clLogDictionary>"));
            WriteCharacters(bw, Characters, true);
            EndField(bw, start);

            start = BeginField(bw, Utils.GetHash(7644545021836903244L, 5893667021903865230L), Utils.GetHash("EventReport", "clLogEvent"));
            WriteEvent(bw, EventReport, true);
            EndField(bw, start);
        }

        /// <summary>
        /// Writes both field keys and a placeholder holding the current position, and returns that
        /// position for EndField.
        /// </summary>
        private static int BeginField(GBufferWriter bw, string hashID, string hashName)
        {
            bw.Write(hashID);
            bw.Write(hashName);
            int start = bw.Position;
            bw.Write(start);
            return start;
        }

        /// <summary>
        /// Back-patches the placeholder with the position after the body, then returns to the end
        /// to keep writing. With the placeholder at 100 and the body ending at 180, 180 is written
        /// at 100 and writing resumes at 180.
        /// </summary>
        private static void EndField(GBufferWriter bw, int start)
        {
            int end = bw.Position;
            bw.Position = start;
            bw.Write(end);
            bw.Position = end;
        }

        /// <summary>
        /// Reference encoding shared by all four Write helpers: -1 for null, or -2 plus the static
        /// ID for static objects. Otherwise the HashID is written, followed by the body only the
        /// first time this writer sees that hash. The hash is marked as saved before the body, so a
        /// cycle back to the same object ends in a bare hash.
        /// </summary>
        private static void WriteQuest(GBufferWriter bw, clQuest value, bool versionSafe)
        {
            if (value == null) bw.Write(-1);
            else if (value.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(value.Static_ObjectID);
            }
            else
            {
                int hash = value.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    if (versionSafe) value.SerializeBinVersionSafe(bw);
                    else value.SerializeBin(bw);
                }
            }
        }

        /// <summary>
        /// Same reference encoding as WriteQuest, for a linked log object.
        /// </summary>
        private static void WriteLinked(GBufferWriter bw, clLogObjectLinked value, bool versionSafe)
        {
            if (value == null) bw.Write(-1);
            else if (value.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(value.Static_ObjectID);
            }
            else
            {
                int hash = value.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    if (versionSafe) value.SerializeBinVersionSafe(bw);
                    else value.SerializeBin(bw);
                }
            }
        }

        /// <summary>
        /// Same reference encoding as WriteQuest, for a per-character log dictionary.
        /// </summary>
        private static void WriteLogDictionary(GBufferWriter bw, clLogDictionary value, bool versionSafe)
        {
            if (value == null) bw.Write(-1);
            else if (value.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(value.Static_ObjectID);
            }
            else
            {
                int hash = value.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    if (versionSafe) value.SerializeBinVersionSafe(bw);
                    else value.SerializeBin(bw);
                }
            }
        }

        /// <summary>
        /// Same reference encoding as WriteQuest, for the event.
        /// </summary>
        private static void WriteEvent(GBufferWriter bw, clLogEvent value, bool versionSafe)
        {
            if (value == null) bw.Write(-1);
            else if (value.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(value.Static_ObjectID);
            }
            else
            {
                int hash = value.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    if (versionSafe) value.SerializeBinVersionSafe(bw);
                    else value.SerializeBin(bw);
                }
            }
        }

        /// <summary>
        /// Writes -1 for a null dictionary, otherwise the count followed by key/value pairs. An
        /// empty dictionary is written as 0, which reads back as empty rather than null.
        /// </summary>
        private static void WriteLinkedDictionary(GBufferWriter bw, Dictionary<long, clLogObjectLinked> dict, bool versionSafe)
        {
            if (dict == null)
            {
                bw.Write(-1);
                return;
            }
            bw.Write(dict.Count);
            foreach (KeyValuePair<long, clLogObjectLinked> pair in dict)
            {
                bw.Write(pair.Key);
                WriteLinked(bw, pair.Value, versionSafe);
            }
        }

        /// <summary>
        /// Same layout as WriteLinkedDictionary, with log dictionaries as values.
        /// </summary>
        private static void WriteCharacters(GBufferWriter bw, Dictionary<long, clLogDictionary> dict, bool versionSafe)
        {
            if (dict == null)
            {
                bw.Write(-1);
                return;
            }
            bw.Write(dict.Count);
            foreach (KeyValuePair<long, clLogDictionary> pair in dict)
            {
                bw.Write(pair.Key);
                WriteLogDictionary(bw, pair.Value, versionSafe);
            }
        }

        /// <summary>
        /// A missing file is silently ignored and the report stays unchanged.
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
        /// Skips the class-name string that SerializeBin writes first; the reader overload expects
        /// the stream positioned just after it.
        /// </summary>
        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(data, 0))
            {
                reader.ReadString();
                DeserializeBin(reader);
            }
        }

        public void DeserializeBinZip(byte[] data)
        {
            byte[] unpacked = Utils.DecompressData(data);
            using (GBufferReader reader = new GBufferReader(unpacked, 0))
            {
                reader.ReadString();
                DeserializeBin(reader);
            }
        }

        /// <summary>
        /// Reads the five fields in SerializeBin's order and replaces each one, with null wherever
        /// -1 was written.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            CurrentQuest = ReadQuest(br, false);
            Items = ReadLinkedDictionary(br, false);
            QuestObjects = ReadLinkedDictionary(br, false);
            Characters = ReadCharacters(br, false);
            EventReport = ReadEvent(br, false);
        }

        /// <summary>
        /// Mirrors WriteQuest. -1 gives null, and -2 gives the registered static object, or null if
        /// that ID is unknown. A hash read before gives the same instance, and a new hash is
        /// followed by a class name that ClassCreator turns into an instance. The instance is
        /// registered before its body is read, so back references to it resolve.
        /// </summary>
        private static clQuest ReadQuest(GBufferReader br, bool versionSafe)
        {
            int mark = br.ReadInt32();
            if (mark == -1) return null;
            if (mark == -2)
            {
                long staticID = br.ReadInt64();
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) return (clQuest)ClassCreator.StaticObjects[staticID];
                return null;
            }
            if (br.ContainReadObject(mark)) return (clQuest)br.GetReadObject(mark);
            // The class name read here is what a nested SerializeBin writes first, as this class's
            // own SerializeBin does.
            clQuest value = ClassCreator.Create(br.ReadString()) as clQuest;
            if (value != null)
            {
                br.AddToReadObject(mark, value);
                if (versionSafe) value.DeserializeBinVersionSafe(br);
                else value.DeserializeBin(br);
            }
            return value;
        }

        /// <summary>
        /// Same decoding as ReadQuest, for a linked log object.
        /// </summary>
        private static clLogObjectLinked ReadLinked(GBufferReader br, bool versionSafe)
        {
            int mark = br.ReadInt32();
            if (mark == -1) return null;
            if (mark == -2)
            {
                long staticID = br.ReadInt64();
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) return (clLogObjectLinked)ClassCreator.StaticObjects[staticID];
                return null;
            }
            if (br.ContainReadObject(mark)) return (clLogObjectLinked)br.GetReadObject(mark);
            clLogObjectLinked value = ClassCreator.Create(br.ReadString()) as clLogObjectLinked;
            if (value != null)
            {
                br.AddToReadObject(mark, value);
                if (versionSafe) value.DeserializeBinVersionSafe(br);
                else value.DeserializeBin(br);
            }
            return value;
        }

        /// <summary>
        /// Same decoding as ReadQuest, for a per-character log dictionary.
        /// </summary>
        private static clLogDictionary ReadLogDictionary(GBufferReader br, bool versionSafe)
        {
            int mark = br.ReadInt32();
            if (mark == -1) return null;
            if (mark == -2)
            {
                long staticID = br.ReadInt64();
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) return (clLogDictionary)ClassCreator.StaticObjects[staticID];
                return null;
            }
            if (br.ContainReadObject(mark)) return (clLogDictionary)br.GetReadObject(mark);
            clLogDictionary value = ClassCreator.Create(br.ReadString()) as clLogDictionary;
            if (value != null)
            {
                br.AddToReadObject(mark, value);
                if (versionSafe) value.DeserializeBinVersionSafe(br);
                else value.DeserializeBin(br);
            }
            return value;
        }

        /// <summary>
        /// Same decoding as ReadQuest, for the event.
        /// </summary>
        private static clLogEvent ReadEvent(GBufferReader br, bool versionSafe)
        {
            int mark = br.ReadInt32();
            if (mark == -1) return null;
            if (mark == -2)
            {
                long staticID = br.ReadInt64();
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) return (clLogEvent)ClassCreator.StaticObjects[staticID];
                return null;
            }
            if (br.ContainReadObject(mark)) return (clLogEvent)br.GetReadObject(mark);
            clLogEvent value = ClassCreator.Create(br.ReadString()) as clLogEvent;
            if (value != null)
            {
                br.AddToReadObject(mark, value);
                if (versionSafe) value.DeserializeBinVersionSafe(br);
                else value.DeserializeBin(br);
            }
            return value;
        }

        /// <summary>
        /// Reads a count, with -1 meaning null, then that many key/value pairs; a repeated key
        /// keeps the last value read.
        /// </summary>
        private static Dictionary<long, clLogObjectLinked> ReadLinkedDictionary(GBufferReader br, bool versionSafe)
        {
            int count = br.ReadInt32();
            if (count == -1) return null;
            Dictionary<long, clLogObjectLinked> dict = new Dictionary<long, clLogObjectLinked>();
            for (int i = 0; i < count; i++)
            {
                long key = br.ReadInt64();
                dict[key] = ReadLinked(br, versionSafe);
            }
            return dict;
        }

        private static Dictionary<long, clLogDictionary> ReadCharacters(GBufferReader br, bool versionSafe)
        {
            int count = br.ReadInt32();
            if (count == -1) return null;
            Dictionary<long, clLogDictionary> dict = new Dictionary<long, clLogDictionary>();
            for (int i = 0; i < count; i++)
            {
                long key = br.ReadInt64();
                dict[key] = ReadLogDictionary(br, versionSafe);
            }
            return dict;
        }

        /// <summary>
        /// Skips the class-name tag, then builds the report through the public constructor, so
        /// OnObjectCreated fires before any field is read.
        /// </summary>
        public static clQuestReport DeserializeObject(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(data, 0))
            {
                reader.ReadString();
                return DeserializeObject(reader);
            }
        }

        public static clQuestReport DeserializeObject(GBufferReader br)
        {
            clQuestReport result = new clQuestReport();
            result.DeserializeBin(br);
            return result;
        }

        /// <summary>
        /// Reads the field count, then each field in turn. Any exception stops reading, is logged
        /// and makes the result false; fields already read keep their new values and the rest keep
        /// their old ones.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                result = false;
                Error.AddError(e.Message, "");
            }
            return result;
        }

        /// <summary>
        /// A field is matched by its first key, then by its name key, and otherwise skipped by
        /// jumping to its stored end position, so data with extra or renamed fields still loads. A
        /// matched reader must consume exactly the field's body, because nextPosition is used only
        /// when skipping.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int nextPosition = br.ReadInt32();
            if (ReadField.ContainsKey(hashID))
            {
                ReadField[hashID](br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clQuestReport." + hashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashName))
                {
                    ReadField[hashName](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clQuestReport." + hashName + " not found. Goto next field.", "");
                    br.Position = nextPosition;
                }
            }
        }

        /// <summary>
        /// Decompresses the whole file, then reads it like the uncompressed version-safe form.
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
        /// Skips the class-name tag before reading the field count.
        /// </summary>
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(data, 0))
            {
                reader.ReadString();
                DeserializeBinVersionSafe(reader);
            }
        }

        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] unpacked = Utils.DecompressData(data);
            using (GBufferReader reader = new GBufferReader(unpacked, 0))
            {
                reader.ReadString();
                DeserializeBinVersionSafe(reader);
            }
        }

        /// <summary>
        /// Skips the class-name tag and reads into a new report built by the public constructor.
        /// </summary>
        public static clQuestReport DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(data, 0))
            {
                reader.ReadString();
                return DeserializeObjectVersionSafe(reader);
            }
        }

        /// <summary>
        /// The result is returned even when reading failed part-way; DeserializeBinVersionSafe's
        /// bool is not passed on.
        /// </summary>
        public static clQuestReport DeserializeObjectVersionSafe(GBufferReader br)
        {
            clQuestReport result = new clQuestReport();
            result.DeserializeBinVersionSafe(br);
            return result;
        }
        #endregion

        #region File string serialization
        /// <summary>
        /// Adds to pc the number of items Save writes: one for this object's opening and one for
        /// its end, one per static or already-seen reference, and a nested object's own count the
        /// first time it is met. pc.ObjSet mirrors fs.ObjSet in Save, so each shared object is
        /// counted in full only once.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (CurrentQuest != null)
            {
                if (CurrentQuest.clQuest_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(CurrentQuest.GetHashCode()))
                {
                    pc.ObjSet.Add(CurrentQuest.GetHashCode());
                    CurrentQuest.CalcMaxSize(pc);
                }
                else pc.IncMax(1);
            }
            CalcLinkedMaxSize(pc, Items);
            CalcLinkedMaxSize(pc, QuestObjects);
            // A dictionary counts its opening item and its Count item, one per null, static or
            // repeated entry, and one for its end. A Characters map with two new dictionaries and
            // one null entry adds 4 plus the two dictionaries' own counts.
            if (Characters != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                foreach (KeyValuePair<long, clLogDictionary> pair in Characters)
                {
                    if (pair.Value == null || pair.Value.clLogDictionary_ObjectID != 0)
                    {
                        pc.IncMax(1);
                    }
                    else if (!pc.ObjSet.Contains(pair.Value.GetHashCode()))
                    {
                        pc.ObjSet.Add(pair.Value.GetHashCode());
                        pair.Value.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (EventReport != null)
            {
                if (EventReport.clLogEvent_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(EventReport.GetHashCode()))
                {
                    pc.ObjSet.Add(EventReport.GetHashCode());
                    EventReport.CalcMaxSize(pc);
                }
                else pc.IncMax(1);
            }
            pc.MaxValue++;
        }

        /// <summary>
        /// Same counting as for Characters. A null dictionary adds nothing, matching Save, which
        /// writes nothing for it.
        /// </summary>
        private static void CalcLinkedMaxSize(ProgressCalc pc, Dictionary<long, clLogObjectLinked> dict)
        {
            if (dict == null) return;
            pc.IncMax(1);
            pc.IncMax(1);
            foreach (KeyValuePair<long, clLogObjectLinked> pair in dict)
            {
                if (pair.Value == null || pair.Value.clLogObjectLinked_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(pair.Value.GetHashCode()))
                {
                    pc.ObjSet.Add(pair.Value.GetHashCode());
                    pair.Value.CalcMaxSize(pc);
                }
                else pc.IncMax(1);
            }
            pc.IncMax(1);
        }

        /// <summary>
        /// Builds the whole stream in memory and writes the file at the end. A progress calculator,
        /// if given, is first sized with CalcMaxSize.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver saver = new FileStringSaver(prg))
            {
                // The top object uses its fixed class ID as field ID and its hash cast to uint as
                // text, so the hash string carries no minus sign.
                Save(saver, "clQuestReport", "7F1447B60C08F542", ((uint)GetHashCode()).ToString(), "");
                data = saver.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        /// <summary>
        /// Same as Save, but the saver is given the file name instead of returning bytes.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver saver = new FileStringSaver(fileName, prg))
            {
                Save(saver, "clQuestReport", "7F1447B60C08F542", ((uint)GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// Writes an 'O' opening item, then the fields, then an 'E' item with the same FieldID.
        /// With an empty objID the opening item carries no class or field ID, as for dictionary
        /// entries.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "7F1447B60C08F542", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            // A reference is written one of three ways: a 'P' item with StaticID for static
            // objects, the full nested object the first time its hash is met, or a hash-only 'P'
            // item afterwards. A null quest writes nothing, so Load then leaves CurrentQuest as it
            // was.
            if (CurrentQuest != null)
            {
                if (CurrentQuest.clQuest_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "CurrentQuest", ClassID = "38022CB4D9D41B38", FieldType = "Class", FieldID = "6FA410AF500533B9", StaticID = CurrentQuest.clQuest_ObjectID.ToString() });
                }
                else if (!fs.ObjSet.Contains(CurrentQuest.GetHashCode()))
                {
                    // The hash is added before the nested save, so a cycle back to this quest is
                    // written as a hash-only item.
                    fs.ObjSet.Add(CurrentQuest.GetHashCode());
                    CurrentQuest.Save(fs, "CurrentQuest", "6FA410AF500533B9", ((uint)CurrentQuest.GetHashCode()).ToString(), "");
                }
                else
                {
                    fs.Write(new FSItem('P') { Name = "CurrentQuest", Hash = ((uint)CurrentQuest.GetHashCode()).ToString(), ClassID = "38022CB4D9D41B38", FieldType = "Class", FieldID = "6FA410AF500533B9" });
                }
            }

            SaveLinkedDictionary(fs, "Items", "4F1DA70C15062563", Items);
            SaveLinkedDictionary(fs, "QuestObjects", "0E16CA315F10B7A8", QuestObjects);

            if (Characters != null)
            {
                // Characters is written as a dictionary block: an 'O' header, a Count item, one
                // item per entry with the key in KeyValue, then the closing 'E'.
                fs.Write(new FSItem('O') { Name = "Characters", FieldID = "3A144F52760B17AC", ListType = "Dict", FieldType = "Class", ClassID = "37144EC92E0A6D50", Hash = ((uint)Characters.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Characters.Count.ToString() });
                int index = 0;
                foreach (KeyValuePair<long, clLogDictionary> pair in Characters)
                {
                    string itemName = "Characters[" + index + "]";
                    if (pair.Value == null)
                    {
                        // A null value is kept as an explicit "null" item, so the number of
                        // entries still matches Count.
                        fs.Write(new FSItem('P') { Name = itemName, Value = "null", KeyValue = pair.Key.ToString() });
                    }
                    else if (pair.Value.clLogDictionary_ObjectID != 0)
                    {
                        fs.Write(new FSItem('P') { Name = itemName, StaticID = pair.Value.clLogDictionary_ObjectID.ToString(), KeyValue = pair.Key.ToString() });
                    }
                    else if (!fs.ObjSet.Contains(pair.Value.GetHashCode()))
                    {
                        fs.ObjSet.Add(pair.Value.GetHashCode());
                        pair.Value.Save(fs, itemName, "", ((uint)pair.Value.GetHashCode()).ToString(), pair.Key.ToString());
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = itemName, KeyValue = pair.Key.ToString(), Hash = ((uint)pair.Value.GetHashCode()).ToString() });
                    }
                    index++;
                }
                fs.Write(new FSItem('E') { Name = "Characters", FieldID = "3A144F52760B17AC" });
            }

            if (EventReport != null)
            {
                if (EventReport.clLogEvent_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "EventReport", ClassID = "51CA82EE3103A58E", FieldType = "Class", FieldID = "6A16E131E011C34C", StaticID = EventReport.clLogEvent_ObjectID.ToString() });
                }
                else if (!fs.ObjSet.Contains(EventReport.GetHashCode()))
                {
                    fs.ObjSet.Add(EventReport.GetHashCode());
                    EventReport.Save(fs, "EventReport", "6A16E131E011C34C", ((uint)EventReport.GetHashCode()).ToString(), "");
                }
                else
                {
                    fs.Write(new FSItem('P') { Name = "EventReport", Hash = ((uint)EventReport.GetHashCode()).ToString(), ClassID = "51CA82EE3103A58E", FieldType = "Class", FieldID = "6A16E131E011C34C" });
                }
            }

            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// Same dictionary layout as Characters; a null dictionary is skipped entirely.
        /// </summary>
        private static void SaveLinkedDictionary(FileStringSaver fs, string name, string fieldID, Dictionary<long, clLogObjectLinked> dict)
        {
            if (dict == null) return;
            fs.Write(new FSItem('O') { Name = name, FieldID = fieldID, ListType = "Dict", FieldType = "Class", ClassID = "3215A18FA70D08A5", Hash = ((uint)dict.GetHashCode()).ToString() });
            fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = dict.Count.ToString() });
            int index = 0;
            foreach (KeyValuePair<long, clLogObjectLinked> pair in dict)
            {
                string itemName = name + "[" + index + "]";
                if (pair.Value == null)
                {
                    fs.Write(new FSItem('P') { Name = itemName, Value = "null", KeyValue = pair.Key.ToString() });
                }
                else if (pair.Value.clLogObjectLinked_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = itemName, StaticID = pair.Value.clLogObjectLinked_ObjectID.ToString(), KeyValue = pair.Key.ToString() });
                }
                else if (!fs.ObjSet.Contains(pair.Value.GetHashCode()))
                {
                    fs.ObjSet.Add(pair.Value.GetHashCode());
                    pair.Value.Save(fs, itemName, "", ((uint)pair.Value.GetHashCode()).ToString(), pair.Key.ToString());
                }
                else
                {
                    fs.Write(new FSItem('P') { Name = itemName, KeyValue = pair.Key.ToString(), Hash = ((uint)pair.Value.GetHashCode()).ToString() });
                }
                index++;
            }
            fs.Write(new FSItem('E') { Name = name, FieldID = fieldID });
        }

        /// <summary>
        /// A missing file leaves the report unchanged. The loader is built from the file's bytes,
        /// while LoadStr hands it the file name.
        /// </summary>
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                using (FileStringLoader loader = new FileStringLoader(data, prg))
                {
                    Load(loader);
                }
            }
        }

        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader loader = new FileStringLoader(fileName, prg))
                {
                    Load(loader);
                }
            }
        }

        /// <summary>
        /// Reads items until an 'E' item or the end of the stream, dispatching on FieldID. A field
        /// whose class or list type doesn't match is skipped through its closing item, and unknown
        /// FieldIDs are passed over item by item.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                if (item.Mode == 'E') return;
                switch (item.FieldID)
                {
                    case "6FA410AF500533B9":
                        if (item.FieldType == "Class" && item.ClassID == "38022CB4D9D41B38")
                            CurrentQuest = LoadQuest(sr, item);
                        else
                            SkipToEnd(sr, item, "6FA410AF500533B9");
                        break;
                    case "4F1DA70C15062563":
                        if (item.ListType == "Dict" && item.FieldType == "Class" && item.ClassID == "3215A18FA70D08A5")
                            item = LoadLinkedDictionary(sr, "4F1DA70C15062563", out Items);
                        SkipToEnd(sr, item, "4F1DA70C15062563");
                        break;
                    case "0E16CA315F10B7A8":
                        if (item.ListType == "Dict" && item.FieldType == "Class" && item.ClassID == "3215A18FA70D08A5")
                            item = LoadLinkedDictionary(sr, "0E16CA315F10B7A8", out QuestObjects);
                        SkipToEnd(sr, item, "0E16CA315F10B7A8");
                        break;
                    case "3A144F52760B17AC":
                        if (item.ListType == "Dict" && item.FieldType == "Class" && item.ClassID == "37144EC92E0A6D50")
                        {
                            // The item after the header holds Count; a value that doesn't parse
                            // gives 0 and an empty map.
                            item = sr.Read();
                            int count;
                            int.TryParse(item.Value, out count);
                            Characters = new Dictionary<long, clLogDictionary>(count);
                            for (int i = 0; i < count; i++)
                            {
                                item = sr.Read();
                                // A closing item arriving before Count entries ends the loop
                                // early.
                                if (item.Mode == 'E' && item.FieldID == "3A144F52760B17AC") break;
                                Characters[item.KeyAsLong()] = LoadLogDictionary(sr, item);
                            }
                        }
                        SkipToEnd(sr, item, "3A144F52760B17AC");
                        break;
                    case "6A16E131E011C34C":
                        if (item.FieldType == "Class" && item.ClassID == "51CA82EE3103A58E")
                            EventReport = LoadEvent(sr, item);
                        else
                            SkipToEnd(sr, item, "6A16E131E011C34C");
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns at once if item is already the closing 'E' for fieldID. Otherwise it reads and
        /// drops items until that closing item or the end of the stream.
        /// </summary>
        private static void SkipToEnd(FileStringLoader sr, FSItem item, string fieldID)
        {
            if (item.Mode == 'E' && item.FieldID == fieldID) return;
            do
            {
                item = sr.Read();
            } while ((item.Mode != 'E' || item.FieldID != fieldID) && !sr.EndFile);
        }

        /// <summary>
        /// Reads the Count item and up to that many entries, then returns the last item read for
        /// the caller's SkipToEnd.
        /// </summary>
        private static FSItem LoadLinkedDictionary(FileStringLoader sr, string fieldID, out Dictionary<long, clLogObjectLinked> dict)
        {
            FSItem item = sr.Read();
            int count;
            int.TryParse(item.Value, out count);
            dict = new Dictionary<long, clLogObjectLinked>(count);
            for (int i = 0; i < count; i++)
            {
                item = sr.Read();
                if (item.Mode == 'E' && item.FieldID == fieldID) break;
                dict[item.KeyAsLong()] = LoadLinked(sr, item);
            }
            return item;
        }

        /// <summary>
        /// Resolves a reference item. A registered StaticID wins; otherwise a nonzero hash already
        /// in sr.Objects gives the shared instance. Otherwise any item other than 'P' starts a full
        /// object, registered under its hash before Load so later hash-only items find it. A 'P'
        /// item whose hash is not known yet yields null.
        /// </summary>
        private static clQuest LoadQuest(FileStringLoader sr, FSItem item)
        {
            long staticID = 0;
            uint hash = 0;
            clQuest value = null;
            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticID);
            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
            {
                value = (clQuest)ClassCreator.StaticObjects[staticID];
            }
            else
            {
                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hash);
                if (hash != 0 && sr.Exists(hash))
                {
                    value = (clQuest)sr.Objects[hash];
                }
                else if (item.Mode != 'P')
                {
                    value = new clQuest();
                    if (hash != 0) sr.Objects[hash] = value;
                    value.Load(sr);
                }
            }
            return value;
        }

        /// <summary>
        /// Same resolution as LoadQuest, for a linked log object.
        /// </summary>
        private static clLogObjectLinked LoadLinked(FileStringLoader sr, FSItem item)
        {
            long staticID = 0;
            uint hash = 0;
            clLogObjectLinked value = null;
            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticID);
            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
            {
                value = (clLogObjectLinked)ClassCreator.StaticObjects[staticID];
            }
            else
            {
                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hash);
                if (hash != 0 && sr.Exists(hash))
                {
                    value = (clLogObjectLinked)sr.Objects[hash];
                }
                else if (item.Mode != 'P')
                {
                    // The instance comes from CreateSaved on the item rather than from a plain
                    // constructor.
                    value = clLogObjectLinked.CreateSaved(item);
                    if (hash != 0) sr.Objects[hash] = value;
                    value.Load(sr);
                }
            }
            return value;
        }

        /// <summary>
        /// Same resolution as LoadQuest, for a per-character log dictionary.
        /// </summary>
        private static clLogDictionary LoadLogDictionary(FileStringLoader sr, FSItem item)
        {
            long staticID = 0;
            uint hash = 0;
            clLogDictionary value = null;
            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticID);
            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
            {
                value = (clLogDictionary)ClassCreator.StaticObjects[staticID];
            }
            else
            {
                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hash);
                if (hash != 0 && sr.Exists(hash))
                {
                    value = (clLogDictionary)sr.Objects[hash];
                }
                else if (item.Mode != 'P')
                {
                    value = new clLogDictionary();
                    if (hash != 0) sr.Objects[hash] = value;
                    value.Load(sr);
                }
            }
            return value;
        }

        /// <summary>
        /// Same resolution as LoadQuest, for the event.
        /// </summary>
        private static clLogEvent LoadEvent(FileStringLoader sr, FSItem item)
        {
            long staticID = 0;
            uint hash = 0;
            clLogEvent value = null;
            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out staticID);
            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
            {
                value = (clLogEvent)ClassCreator.StaticObjects[staticID];
            }
            else
            {
                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hash);
                if (hash != 0 && sr.Exists(hash))
                {
                    value = (clLogEvent)sr.Objects[hash];
                }
                else if (item.Mode != 'P')
                {
                    value = new clLogEvent();
                    if (hash != 0) sr.Objects[hash] = value;
                    value.Load(sr);
                }
            }
            return value;
        }
        #endregion

        #region Mods
        /// <summary>
        /// Parses the mod text and applies its "clQuestReport" object only when that object has
        /// fields. The root is freed whether or not the mod was applied.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject("clQuestReport");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            LoadMod(item);
                        }
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Mods change only CurrentQuest and EventReport. A ValueID switches the field to that
        /// object from ClassCreator.AllStaticObjects and is ignored when zero or unknown. Without a
        /// ValueID the mod's fields are applied to the current object in place, which must then be
        /// non-null.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            long valueID;
            ReadItem item;
            if (sr.Exists("CurrentQuest"))
            {
                item = sr.ReadObject("CurrentQuest");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        valueID = item.ReadInt64("ValueID");
                        if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID)) CurrentQuest = (clQuest)ClassCreator.AllStaticObjects[valueID];
                    }
                    else
                    {
                        CurrentQuest.LoadMod(item);
                    }
                }
            }
            if (sr.Exists("EventReport"))
            {
                item = sr.ReadObject("EventReport");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        valueID = item.ReadInt64("ValueID");
                        if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID)) EventReport = (clLogEvent)ClassCreator.AllStaticObjects[valueID];
                    }
                    else
                    {
                        EventReport.LoadMod(item);
                    }
                }
            }
        }

        /// <summary>
        /// Parses the text the same way as LoadMod(string), then hands the "clQuestReport" object
        /// to InitMod.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject("clQuestReport");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            InitMod(item);
                        }
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Like LoadMod, but it only switches references by ValueID and never edits the current
        /// objects in place.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            long valueID;
            ReadItem item;
            if (sr.Exists("CurrentQuest"))
            {
                item = sr.ReadObject("CurrentQuest");
                if (item != null && item.Exists("ValueID"))
                {
                    valueID = item.ReadInt64("ValueID");
                    if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID)) CurrentQuest = (clQuest)ClassCreator.AllStaticObjects[valueID];
                }
            }
            if (sr.Exists("EventReport"))
            {
                item = sr.ReadObject("EventReport");
                if (item != null && item.Exists("ValueID"))
                {
                    valueID = item.ReadInt64("ValueID");
                    if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID)) EventReport = (clLogEvent)ClassCreator.AllStaticObjects[valueID];
                }
            }
        }
        #endregion

        #region String serialization
        /// <summary>
        /// An empty tag_name becomes "clQuestReport"; the method returns the text written by the
        /// writer overload.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clQuestReport";
            using (GStringWriter writer = new GStringWriter())
            {
                Serialize(writer, tag_name);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Writes an object tag and ClassID, then each reference as an .ObjectID field for static
        /// objects or as a .Hash field. A .Hash field is followed by the nested object under the
        /// field's own name the first time that hash is met in sw.ObjSet. Null references and null
        /// dictionaries write nothing.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clQuestReport";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // Deserialize(string) checks this ClassID before reading any field.
            sw.WriteField("ClassID", 9157022789562594626L);
            if (CurrentQuest != null)
            {
                if (CurrentQuest.clQuest_ObjectID != 0)
                {
                    sw.WriteField("CurrentQuest.ObjectID", CurrentQuest.clQuest_ObjectID);
                }
                else
                {
                    sw.WriteField("CurrentQuest.Hash", CurrentQuest.GetHashCode());
                    if (!sw.ObjSet.Contains(CurrentQuest.GetHashCode()))
                    {
                        CurrentQuest.Serialize(sw, "CurrentQuest");
                        sw.ObjSet.Add(CurrentQuest.GetHashCode());
                    }
                }
            }

            SerializeLinkedDictionary(sw, "Items", Items);
            SerializeLinkedDictionary(sw, "QuestObjects", QuestObjects);

            if (Characters != null)
            {
                sw.WriteObject("Characters");
                sw.WriteField("Count", Characters.Count);
                int index = 0;
                foreach (KeyValuePair<long, clLogDictionary> pair in Characters)
                {
                    string itemName = "Characters[" + index + "]";
                    // Each entry writes its key first. A null value writes only the key, which
                    // Deserialize reads back as a null entry.
                    sw.WriteField(itemName + ".Key", pair.Key.ToString());
                    if (pair.Value != null)
                    {
                        if (pair.Value.clLogDictionary_ObjectID != 0)
                        {
                            sw.WriteField(itemName + ".ObjectID", pair.Value.clLogDictionary_ObjectID);
                        }
                        else
                        {
                            sw.WriteField(itemName + ".Hash", pair.Value.GetHashCode());
                            if (!sw.ObjSet.Contains(pair.Value.GetHashCode()))
                            {
                                pair.Value.Serialize(sw, itemName);
                                sw.ObjSet.Add(pair.Value.GetHashCode());
                            }
                        }
                    }
                    index++;
                }
                sw.WriteEndObject("Characters");
            }

            if (EventReport != null)
            {
                if (EventReport.clLogEvent_ObjectID != 0)
                {
                    sw.WriteField("EventReport.ObjectID", EventReport.clLogEvent_ObjectID);
                }
                else
                {
                    sw.WriteField("EventReport.Hash", EventReport.GetHashCode());
                    if (!sw.ObjSet.Contains(EventReport.GetHashCode()))
                    {
                        EventReport.Serialize(sw, "EventReport");
                        sw.ObjSet.Add(EventReport.GetHashCode());
                    }
                }
            }
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Same entry layout as Characters: name[i].Key, then .ObjectID or .Hash, with the full
        /// object written the first time its hash appears.
        /// </summary>
        private static void SerializeLinkedDictionary(GStringWriter sw, string name, Dictionary<long, clLogObjectLinked> dict)
        {
            if (dict == null) return;
            sw.WriteObject(name);
            sw.WriteField("Count", dict.Count);
            int index = 0;
            foreach (KeyValuePair<long, clLogObjectLinked> pair in dict)
            {
                string itemName = name + "[" + index + "]";
                sw.WriteField(itemName + ".Key", pair.Key.ToString());
                if (pair.Value != null)
                {
                    if (pair.Value.clLogObjectLinked_ObjectID != 0)
                    {
                        sw.WriteField(itemName + ".ObjectID", pair.Value.clLogObjectLinked_ObjectID);
                    }
                    else
                    {
                        sw.WriteField(itemName + ".Hash", pair.Value.GetHashCode());
                        if (!sw.ObjSet.Contains(pair.Value.GetHashCode()))
                        {
                            pair.Value.Serialize(sw, itemName);
                            sw.ObjSet.Add(pair.Value.GetHashCode());
                        }
                    }
                }
                index++;
            }
            sw.WriteEndObject(name);
        }

        /// <summary>
        /// Returns null when the text has no root, or no tag_name object with fields. When the
        /// ClassID doesn't match, the result is a new report with its initial empty fields rather
        /// than null.
        /// </summary>
        public static clQuestReport Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clQuestReport";
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            clQuestReport result = new clQuestReport();
                            long classID = item.ReadInt64("ClassID");
                            if (classID == 9157022789562594626L) result.Deserialize(item, isStatic);
                            return result;
                        }
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Resets every field first, so anything absent from sr ends up null or empty rather than
        /// left over, and a null sr stops right there. With isStatic and a StaticObjectID field,
        /// the report registers itself in AllStaticObjects unless that ID is already taken.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            CurrentQuest = null;
            Items = new Dictionary<long, clLogObjectLinked>();
            QuestObjects = new Dictionary<long, clLogObjectLinked>();
            Characters = new Dictionary<long, clLogDictionary>();
            EventReport = null;
            if (sr == null) return;

            int hash;
            long staticID;
            ReadItem list;
            if (sr.Exists("StaticObjectID") && isStatic)
            {
                clQuestReport_ObjectID = sr.ReadInt64("StaticObjectID");
                if (clQuestReport_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clQuestReport_ObjectID)) ClassCreator.AllStaticObjects[clQuestReport_ObjectID] = this;
            }

            // A reference is resolved by ObjectID from StaticObjects, else by a hash already read,
            // else by reading the nested object, which is registered under its hash afterwards. An
            // ObjectID unknown to StaticObjects leaves CurrentQuest null.
            if (sr.Exists("CurrentQuest.ObjectID"))
            {
                staticID = sr.ReadInt64("CurrentQuest.ObjectID");
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) CurrentQuest = (clQuest)ClassCreator.StaticObjects[staticID];
            }
            else if (sr.Exists("CurrentQuest") || sr.Exists("CurrentQuest.Hash"))
            {
                hash = sr.ReadInt32("CurrentQuest.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash))
                {
                    CurrentQuest = (clQuest)sr.StringReader.Objects[hash];
                }
                else
                {
                    CurrentQuest = new clQuest();
                    CurrentQuest.Deserialize(sr.ReadObject("CurrentQuest"), isStatic);
                    if (hash != 0) sr.StringReader.Objects[hash] = CurrentQuest;
                }
            }

            list = sr.ReadObject("Items");
            if (list != null) Items = DeserializeLinkedDictionary(list, "Items", isStatic);
            list = sr.ReadObject("QuestObjects");
            if (list != null) QuestObjects = DeserializeLinkedDictionary(list, "QuestObjects", isStatic);
            list = sr.ReadObject("Characters");
            if (list != null)
            {
                // Count bounds the loop, and entries are addressed by the same index i that
                // Serialize numbered them with.
                int count = list.ReadInt32("Count");
                Characters = new Dictionary<long, clLogDictionary>(count);
                // Each entry is its key with a static ObjectID, a Hash seen before or the log dictionary itself.
                for (int i = 0; i < count; i++)
                {
                    string name = "Characters[" + i + "]";
                    clLogDictionary value = null;
                    if (list.Exists(name + ".ObjectID"))
                    {
                        staticID = list.ReadInt64(name + ".ObjectID");
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) value = (clLogDictionary)ClassCreator.StaticObjects[staticID];
                    }
                    else if (list.Exists(name) || list.Exists(name + ".Hash"))
                    {
                        hash = list.ReadInt32(name + ".Hash");
                        if (hash != 0 && list.StringReader.Exists(hash)) value = (clLogDictionary)list.StringReader.Objects[hash];
                        else
                        {
                            // The new dictionary is registered under its hash before its body is
                            // read, so references back to it from inside resolve.
                            value = new clLogDictionary();
                            if (hash != 0) list.StringReader.Objects[hash] = value;
                            value.Deserialize(list.ReadObject(name), isStatic);
                        }
                    }
                    // The key is read last, and a repeated key overwrites the earlier value.
                    Characters[list.ReadInt64(name + ".Key")] = value;
                }
            }

            // EventReport is resolved the same way as CurrentQuest.
            if (sr.Exists("EventReport.ObjectID"))
            {
                staticID = sr.ReadInt64("EventReport.ObjectID");
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) EventReport = (clLogEvent)ClassCreator.StaticObjects[staticID];
            }
            else if (sr.Exists("EventReport") || sr.Exists("EventReport.Hash"))
            {
                hash = sr.ReadInt32("EventReport.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash))
                {
                    EventReport = (clLogEvent)sr.StringReader.Objects[hash];
                }
                else
                {
                    EventReport = new clLogEvent();
                    EventReport.Deserialize(sr.ReadObject("EventReport"), isStatic);
                    if (hash != 0) sr.StringReader.Objects[hash] = EventReport;
                }
            }
        }

        /// <summary>
        /// Reads what SerializeLinkedDictionary writes: each entry is its key with a static ObjectID,
        /// a Hash seen before or the log object itself, made as the class its ClassID names.
        /// </summary>
        private static Dictionary<long, clLogObjectLinked> DeserializeLinkedDictionary(ReadItem list, string name, bool isStatic)
        {
            int count = list.ReadInt32("Count");
            Dictionary<long, clLogObjectLinked> dict = new Dictionary<long, clLogObjectLinked>(count);
            for (int i = 0; i < count; i++)
            {
                string itemName = name + "[" + i + "]";
                clLogObjectLinked value = null;
                if (list.Exists(itemName + ".ObjectID"))
                {
                    long staticID = list.ReadInt64(itemName + ".ObjectID");
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) value = (clLogObjectLinked)ClassCreator.StaticObjects[staticID];
                }
                else if (list.Exists(itemName) || list.Exists(itemName + ".Hash"))
                {
                    int hash = list.ReadInt32(itemName + ".Hash");
                    if (hash != 0 && list.StringReader.Exists(hash)) value = (clLogObjectLinked)list.StringReader.Objects[hash];
                    else
                    {
                        ReadItem element = list.ReadObject(itemName);
                        value = clLogObjectLinked.CreateSaved(element);
                        // Registration under the hash comes before Deserialize, so references to
                        // the same hash inside the element resolve to this instance.
                        if (hash != 0) list.StringReader.Objects[hash] = value;
                        value.Deserialize(element, isStatic);
                    }
                }
                dict[list.ReadInt64(itemName + ".Key")] = value;
            }
            return dict;
        }
        #endregion
    }
}
