/*
 * Rebuilds a quest's whole state from a keyed ReadItem record. It first resets every reference
 * field to an empty list, a fresh object or null, then, when a record is given, reads each field
 * from a key named after it. Numbers and flags are read directly, while each object reference
 * takes one of three routes: a nonzero ObjectID is looked up in ClassCreator.StaticObjects, a
 * nonzero Hash already present in the reader's StringReader yields the instance built earlier, and
 * otherwise a new object is created and filled by its own Deserialize with the same isStatic flag.
 * Newly built objects are registered under their Hash so later matches through that StringReader
 * share one instance. Lists are presized from a Count entry, and dictionaries are rebuilt from
 * indexed Key and Value pairs.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
    public partial class clQuest : BaseObject, ISerializeBin, ILoggable
    {
        /// <summary>
        /// When sr is null, only the resets below run, so numeric and boolean fields such as
        /// GoalValue, Progress and Fake keep whatever values the instance already held. isStatic is
        /// passed unchanged to every nested Deserialize call and also decides whether
        /// StaticObjectID is honoured.
        /// </summary>
        override public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Every reference field is replaced before any reading, so a reused instance drops its
            // earlier contents; a field whose key turns out to be absent ends up with the default
            // set in this block instead of old data.
            AbItems = new List<clAbilityItem>();
            // QuestType, State, Location, Goal, Path, Aggro, Pathfinding, QuestReport,
            // CurrentBattle, DangerKnowledge and PathLocations start as null and stay null when
            // the record lacks them or their ObjectID does not resolve, so users of those fields
            // must allow for null.
            QuestType = null;
            State = null;
            Location = null;
            Goal = null;
            Group1 = new List<clCharacter>();
            Group2 = new List<clCharacter>();
            StartGroup = new List<clCharacter>();
            Items = new clList<clItem>();
            StartItems = new List<clItemsNeeded>();
            CurrentPosition = new stCoordinate();
            Path = null;
            CharProgress = new Dictionary<long, int>();
            Aggro = null;
            Pathfinding = null;
            // GameLog starts as a fresh instance, so the quest still has a log object when the
            // GameLog key is missing or its ObjectID is zero or not found in
            // ClassCreator.StaticObjects.
            GameLog = new clGameLog();
            QuestReport = null;
            FogReport = new Dictionary<stCoordinate, int>();
            Spells = new List<clSpellData>();
            ItemEffects = new List<clItemEffect>();
            LocationList = new List<clLocation>();
            TimeSkip = new List<clTimeSkip>();
            CurrentBattle = null;
            Knowledge = new List<clKnowledgeType>();
            DiscoveredLocations = new List<clLocation>();
            DangerKnowledge = null;
            PathLocations = null;
            HappenedEvents = new Dictionary<long, int>();
            // EffectSystem, like GameLog, starts as a fresh instance, which is what remains if its
            // record is absent or its ObjectID cannot be resolved.
            EffectSystem = new clEffectSystem();
            // With no record, the method ends here and the defaults above are the whole result.
            if (sr != null)
            {
                // len, id and sr2 are scratch values shared by all sections below; each section
                // assigns them before use, so one section's values never leak into the next.
                int len = 0;
                long id = 0;
                ReadItem sr2 = null;
                // The StaticObjectID key is used only when isStatic is true; for a non-static load
                // the key is ignored even when present.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    // The id is stored in clQuest_ObjectID even when it is zero, but only a
                    // nonzero id is added to ClassCreator.AllStaticObjects, and an id already
                    // there keeps its existing object instead of being replaced by this one.
                    this.clQuest_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (this.clQuest_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clQuest_ObjectID))
                        ClassCreator.AllStaticObjects[this.clQuest_ObjectID] = this;
                }
        
                // ID, like the other plain values below, is read without an existence check, so
                // what a missing key yields depends on ReadInt64.
                this.ID = sr.ReadInt64("ID");
                // A null result from ReadObject means the AbItems section is absent, and AbItems
                // then keeps the empty list from the reset.
                sr2 = sr.ReadObject("AbItems");
                if ((sr2) != null)
                {
                    len = sr2.ReadInt32("Count");
                    // Wrapping a len-sized array gives a List whose Count is already len with
                    // every slot null, which is what lets the loop assign by index; a Count of
                    // zero gives an empty list and skips the loop. Example: Count 3 with entries
                    // for indexes 0 and 2 only yields [item, null, item].
                    AbItems = new List<clAbilityItem>(new clAbilityItem[len]);
                    
                    for (int i = 0; i < len; i++)
                    {
                        // An ObjectID entry refers to an object already held in
                        // ClassCreator.StaticObjects; an id of zero or one not found leaves the
                        // slot null and does not fall back to any inline data.
                        if (sr2.Exists("AbItems["+i+"].ObjectID"))
                        {
                            id = sr2.ReadInt64("AbItems["+i+"].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                this.AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[id];
                        }
                        else if (sr2.Exists("AbItems["+i+"]") || (sr2.Exists("AbItems["+i+"].Hash")))
                        {
                            System.Int32 obj_hash;
                            // A nonzero Hash identifies an object that may occur more than once in
                            // the data; a Hash of zero means the element is built fresh and never
                            // registered for sharing.
                            obj_hash = sr2.ReadInt32("AbItems["+i+"].Hash");
                            // When an earlier element registered the same hash, that instance is
                            // reused, so AbItems[0] and AbItems[2] both carrying Hash 42 end up as
                            // one object in two slots.
                            if (obj_hash!=0 && sr2.StringReader.Exists(obj_hash))
                            {
                                this.AbItems[i] = (clAbilityItem)sr2.StringReader.Objects[obj_hash];
                            }
                            else
                            {
                                // The fresh item is filled from its own sub-record under the
                                // indexed key, with isStatic passed through.
                                this.AbItems[i] = new clAbilityItem();
                                ((clAbilityItem)this.AbItems[i]).Deserialize(sr2.ReadObject("AbItems["+i+"]"),isStatic);
                                    // Registration comes after Deserialize returns, so while this
                                    // item's own contents are being read its hash is not yet in
                                    // the table; only elements read afterwards share it.
                                    if(obj_hash!=0) sr2.StringReader.Objects[obj_hash] = this.AbItems[i];
                            }
                        }
                    }
                }
                // Single reference fields use the same three-way choice as list elements: a static
                // ObjectID, a Hash already registered, or an inline record built fresh. An
                // ObjectID of zero or one not found leaves QuestType null.
                if (sr.Exists("QuestType.ObjectID"))
                {
                    id = sr.ReadInt64("QuestType.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        this.QuestType = (clQuestType)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("QuestType") || (sr.Exists("QuestType.Hash")))
                {
                    System.Int32 obj_hash;
                    obj_hash = sr.ReadInt32("QuestType.Hash");
                    if (obj_hash!=0 && sr.StringReader.Exists(obj_hash))
                    {
                        // The cast requires that whatever was registered under this hash is a
                        // clQuestType; a hash shared with an object of another type would throw
                        // InvalidCastException here.
                        this.QuestType = (clQuestType)sr.StringReader.Objects[obj_hash];
                    }
                    else
                    {
                        this.QuestType = new clQuestType();
                        ReadItem sr2_QuestType = sr.ReadObject("QuestType");
                        this.QuestType.Deserialize(sr2_QuestType,isStatic);
                        // As with AbItems, the object is registered only after its contents are
                        // read.
                        if(obj_hash!=0) sr.StringReader.Objects[obj_hash] = this.QuestType;
                    }
                }
                // State follows the same order as QuestType: the ObjectID key takes precedence,
                // and an inline record or Hash is considered only when no ObjectID key exists.
                if (sr.Exists("State.ObjectID"))
                {
                    id = sr.ReadInt64("State.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        this.State = (clQuestState)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("State") || (sr.Exists("State.Hash")))
                {
                    System.Int32 obj_hash;
                    obj_hash = sr.ReadInt32("State.Hash");
                    if (obj_hash!=0 && sr.StringReader.Exists(obj_hash))
                    {
                        this.State = (clQuestState)sr.StringReader.Objects[obj_hash];
                    }
                    else
                    {
                        this.State = new clQuestState();
                        ReadItem sr2_State = sr.ReadObject("State");
                        this.State.Deserialize(sr2_State,isStatic);
                        // sr.StringReader is the table used by all top-level references in this
                        // method, so a State registered here can be returned to any later
                        // top-level field carrying the same hash.
                        if(obj_hash!=0) sr.StringReader.Objects[obj_hash] = this.State;
                    }
                }
                // Location resolves the same way; an unresolved ObjectID leaves it null.
                if (sr.Exists("Location.ObjectID"))
                {
                    id = sr.ReadInt64("Location.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        this.Location = (clLocation)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("Location") || (sr.Exists("Location.Hash")))
                {
                    System.Int32 obj_hash;
                    obj_hash = sr.ReadInt32("Location.Hash");
                    if (obj_hash!=0 && sr.StringReader.Exists(obj_hash))
                    {
                        this.Location = (clLocation)sr.StringReader.Objects[obj_hash];
                    }
                    else
                    {
                        this.Location = new clLocation();
                        ReadItem sr2_Location = sr.ReadObject("Location");
                        this.Location.Deserialize(sr2_Location,isStatic);
                        if(obj_hash!=0) sr.StringReader.Objects[obj_hash] = this.Location;
                    }
                }
                // Goal is typed as BaseObject, so it can hold any object found through ObjectID or
                // Hash.
                if (sr.Exists("Goal.ObjectID"))
                {
                    id = sr.ReadInt64("Goal.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        this.Goal = (BaseObject)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("Goal") || (sr.Exists("Goal.Hash")))
                {
                    System.Int32 obj_hash;
                    obj_hash = sr.ReadInt32("Goal.Hash");
                    if (obj_hash!=0 && sr.StringReader.Exists(obj_hash))
                    {
                        this.Goal = (BaseObject)sr.StringReader.Objects[obj_hash];
                    }
                    else
                    {
                        // An inline Goal is created as a plain BaseObject and filled by that
                        // object's Deserialize, so only an ObjectID or a shared Hash can give Goal
                        // a more specific type.
                        this.Goal = new BaseObject();
                        ReadItem sr2_Goal = sr.ReadObject("Goal");
                        this.Goal.Deserialize(sr2_Goal,isStatic);
                        if(obj_hash!=0) sr.StringReader.Objects[obj_hash] = this.Goal;
                    }
                }
                // GoalValue, Priority and Permanent are read directly with no existence check.
                this.GoalValue = sr.ReadInt32("GoalValue");
                this.Priority = sr.ReadInt32("Priority");
                this.Permanent = sr.ReadBoolean("Permanent");
                // Group1, Group2 and StartGroup are character lists read with the same per-element
                // rules as AbItems.
                sr2 = sr.ReadObject("Group1");
                if ((sr2) != null)
                {
                    len = sr2.ReadInt32("Count");
                    // The list length comes from the section's own Count and is not compared with
                    // the Group1Count value read later.
                    Group1 = new List<clCharacter>(new clCharacter[len]);
                    
                    for (int i = 0; i < len; i++)
                    {
                        if (sr2.Exists("Group1["+i+"].ObjectID"))
                        {
                            id = sr2.ReadInt64("Group1["+i+"].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                this.Group1[i] = (clCharacter)ClassCreator.StaticObjects[id];
                        }
                        else if (sr2.Exists("Group1["+i+"]") || (sr2.Exists("Group1["+i+"].Hash")))
                        {
                            System.Int32 obj_hash;
                            obj_hash = sr2.ReadInt32("Group1["+i+"].Hash");
                            if (obj_hash!=0 && sr2.StringReader.Exists(obj_hash))
                            {
                                this.Group1[i] = (clCharacter)sr2.StringReader.Objects[obj_hash];
                            }
                            else
                            {
                                this.Group1[i] = new clCharacter();
                                    // Unlike AbItems, each character is registered under its hash
                                    // before its Deserialize runs, so a reference back to the same
                                    // hash reached through this StringReader while that character
                                    // is being filled resolves to this instance, and a cycle of
                                    // characters rebuilds as one object graph.
                                    if(obj_hash!=0) sr2.StringReader.Objects[obj_hash] = this.Group1[i];
                                ((clCharacter)this.Group1[i]).Deserialize(sr2.ReadObject("Group1["+i+"]"),isStatic);
                            }
                        }
                    }
                }
                // Group2 uses the same sizing and per-element rules as Group1.
                sr2 = sr.ReadObject("Group2");
                if ((sr2) != null)
                {
                    len = sr2.ReadInt32("Count");
                    Group2 = new List<clCharacter>(new clCharacter[len]);
                    
                    for (int i = 0; i < len; i++)
                    {
                        if (sr2.Exists("Group2["+i+"].ObjectID"))
                        {
                            id = sr2.ReadInt64("Group2["+i+"].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                this.Group2[i] = (clCharacter)ClassCreator.StaticObjects[id];
                        }
                        else if (sr2.Exists("Group2["+i+"]") || (sr2.Exists("Group2["+i+"].Hash")))
                        {
                            System.Int32 obj_hash;
                            obj_hash = sr2.ReadInt32("Group2["+i+"].Hash");
                            if (obj_hash!=0 && sr2.StringReader.Exists(obj_hash))
                            {
                                this.Group2[i] = (clCharacter)sr2.StringReader.Objects[obj_hash];
                            }
                            else
                            {
                                this.Group2[i] = new clCharacter();
                                    // Registration again precedes Deserialize, as for Group1.
                                    if(obj_hash!=0) sr2.StringReader.Objects[obj_hash] = this.Group2[i];
                                ((clCharacter)this.Group2[i]).Deserialize(sr2.ReadObject("Group2["+i+"]"),isStatic);
                            }
                        }
                    }
                }
                // StartGroup follows the Group1 pattern; when absent it keeps the empty list from
                // the reset.
                sr2 = sr.ReadObject("StartGroup");
                if ((sr2) != null)
                {
                    len = sr2.ReadInt32("Count");
                    StartGroup = new List<clCharacter>(new clCharacter[len]);
                    
                    for (int i = 0; i < len; i++)
                    {
                        if (sr2.Exists("StartGroup["+i+"].ObjectID"))
                        {
                            id = sr2.ReadInt64("StartGroup["+i+"].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                this.StartGroup[i] = (clCharacter)ClassCreator.StaticObjects[id];
                        }
                        else if (sr2.Exists("StartGroup["+i+"]") || (sr2.Exists("StartGroup["+i+"].Hash")))
                        {
                            System.Int32 obj_hash;
                            obj_hash = sr2.ReadInt32("StartGroup["+i+"].Hash");
                            if (obj_hash!=0 && sr2.StringReader.Exists(obj_hash))
                            {
                                this.StartGroup[i] = (clCharacter)sr2.StringReader.Objects[obj_hash];
                            }
                            else
                            {
                                this.StartGroup[i] = new clCharacter();
                                    // Registration precedes Deserialize here as well.
                                    if(obj_hash!=0) sr2.StringReader.Objects[obj_hash] = this.StartGroup[i];
                                ((clCharacter)this.StartGroup[i]).Deserialize(sr2.ReadObject("StartGroup["+i+"]"),isStatic);
                            }
                        }
                    }
                }
                // Group1Count and Group2Count are stored numbers separate from Group1.Count and
                // Group2.Count; nothing in this method reconciles them.
                this.Group1Count = sr.ReadInt32("Group1Count");
                this.Group2Count = sr.ReadInt32("Group2Count");
                this.Group1First = sr.ReadBoolean("Group1First");
                sr2 = sr.ReadObject("Items");
                if ((sr2) != null)
                {
                    len = sr2.ReadInt32("Count");
                    // Items is a clList built from an array of len nulls and then filled through
                    // its indexer, slot by slot, like the other lists.
                    Items = new clList<clItem>(new clItem[len]);
                    
                    for (int i = 0; i < len; i++)
                    {
                        if (sr2.Exists("Items["+i+"].ObjectID"))
                        {
                            id = sr2.ReadInt64("Items["+i+"].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                this.Items[i] = (clItem)ClassCreator.StaticObjects[id];
                        }
                        else if (sr2.Exists("Items["+i+"]") || (sr2.Exists("Items["+i+"].Hash")))
                        {
                            System.Int32 obj_hash;
                            obj_hash = sr2.ReadInt32("Items["+i+"].Hash");
                            if (obj_hash!=0 && sr2.StringReader.Exists(obj_hash))
                            {
                                this.Items[i] = (clItem)sr2.StringReader.Objects[obj_hash];
                            }
                            else
                            {
                                this.Items[i] = new clItem();
                                ((clItem)this.Items[i]).Deserialize(sr2.ReadObject("Items["+i+"]"),isStatic);
                                    // Items follow the AbItems order, with registration after the
                                    // item is filled.
                                    if(obj_hash!=0) sr2.StringReader.Objects[obj_hash] = this.Items[i];
                            }
                        }
                    }
                }
                // StartItems uses the same per-element rules; unresolved entries stay null.
                sr2 = sr.ReadObject("StartItems");
                if ((sr2) != null)
                {
                    len = sr2.ReadInt32("Count");
                    StartItems = new List<clItemsNeeded>(new clItemsNeeded[len]);
                    
                    for (int i = 0; i < len; i++)
                    {
                        if (sr2.Exists("StartItems["+i+"].ObjectID"))
                        {
                            id = sr2.ReadInt64("StartItems["+i+"].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                this.StartItems[i] = (clItemsNeeded)ClassCreator.StaticObjects[id];
                        }
                        else if (sr2.Exists("StartItems["+i+"]") || (sr2.Exists("StartItems["+i+"].Hash")))
                        {
                            System.Int32 obj_hash;
                            obj_hash = sr2.ReadInt32("StartItems["+i+"].Hash");
                            if (obj_hash!=0 && sr2.StringReader.Exists(obj_hash))
                            {
                                this.StartItems[i] = (clItemsNeeded)sr2.StringReader.Objects[obj_hash];
                            }
                            else
                            {
                                this.StartItems[i] = new clItemsNeeded();
                                ((clItemsNeeded)this.StartItems[i]).Deserialize(sr2.ReadObject("StartItems["+i+"]"),isStatic);
                                    // Registration follows Deserialize, as for AbItems.
                                    if(obj_hash!=0) sr2.StringReader.Objects[obj_hash] = this.StartItems[i];
                            }
                        }
                    }
                }
                // CurrentPosition is rebuilt only when its key exists; otherwise it keeps the
                // fresh coordinate from the reset.
                if (sr.Exists("CurrentPosition"))
                {
                    this.CurrentPosition = new stCoordinate(sr.ReadObject("CurrentPosition"),false);
                    
                }
                sr2 = sr.ReadObject("Path");
                if ((sr2) != null)
                {
                    len = sr2.ReadInt32("Count");
                    // Path stays null when absent; when present it is a fixed array of Count
                    // elements, and an index with no Path[i] key keeps the array's default
                    // element.
                    Path = new stCoordinate[len];
                    
                    for (int i = 0; i < len; i++)
                    {
                        if (sr2.Exists("Path["+i+"]"))
                        {
                            // Coordinates are built inline from each sub-record, with no ObjectID
                            // or Hash sharing.
                            this.Path[i] = new stCoordinate(sr2.ReadObject("Path["+i+"]"),false);
                            
                        }
                    }
                }
                sr2 = sr.ReadObject("CharProgress");
                if ((sr2) != null)
                {
                    len = sr2.ReadInt32("Count");
                    // The capacity is only an initial size; entries are added one pair at a time
                    // below.
                    this.CharProgress = new Dictionary<long,int>(len);
                    
                    for (int i = 0; i < len; i++)
                    {
                        // Keys and values are read without existence checks, and indexer
                        // assignment means a repeated key keeps the last value read. Example: keys
                        // 7, 9, 7 with values 1, 2, 3 give {7:3, 9:2}, two entries from a Count of
                        // three.
                        this.CharProgress[sr2.ReadInt64("CharProgress["+i+"].Key")] = sr2.ReadInt32("CharProgress["+i+"].Value");
                        
                    }
                }
                // Progress through EndTime are read directly from the record with no existence
                // checks.
                this.Progress = sr.ReadInt32("Progress");
                this.WorkCount = sr.ReadInt32("WorkCount");
                this.MoveForward = sr.ReadBoolean("MoveForward");
                this.TravelTime = sr.ReadInt32("TravelTime");
                this.WorkTime = sr.ReadInt32("WorkTime");
                this.StartTime = sr.ReadInt32("StartTime");
                this.EndTime = sr.ReadInt32("EndTime");
                // Aggro and Pathfinding are both clQuestRules resolved through sr.StringReader, so
                // if both carry the same nonzero Hash, Pathfinding below reuses the instance built
                // for Aggro.
                if (sr.Exists("Aggro.ObjectID"))
                {
                    id = sr.ReadInt64("Aggro.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        this.Aggro = (clQuestRules)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("Aggro") || (sr.Exists("Aggro.Hash")))
                {
                    System.Int32 obj_hash;
                    obj_hash = sr.ReadInt32("Aggro.Hash");
                    if (obj_hash!=0 && sr.StringReader.Exists(obj_hash))
                    {
                        this.Aggro = (clQuestRules)sr.StringReader.Objects[obj_hash];
                    }
                    else
                    {
                        // The rules object is filled from its sub-record and registered
                        // afterwards.
                        this.Aggro = new clQuestRules();
                        ReadItem sr2_Aggro = sr.ReadObject("Aggro");
                        this.Aggro.Deserialize(sr2_Aggro,isStatic);
                        if(obj_hash!=0) sr.StringReader.Objects[obj_hash] = this.Aggro;
                    }
                }
                // Pathfinding has its own keys and is resolved independently of Aggro unless their
                // hashes match.
                if (sr.Exists("Pathfinding.ObjectID"))
                {
                    id = sr.ReadInt64("Pathfinding.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        this.Pathfinding = (clQuestRules)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("Pathfinding") || (sr.Exists("Pathfinding.Hash")))
                {
                    System.Int32 obj_hash;
                    obj_hash = sr.ReadInt32("Pathfinding.Hash");
                    if (obj_hash!=0 && sr.StringReader.Exists(obj_hash))
                    {
                        this.Pathfinding = (clQuestRules)sr.StringReader.Objects[obj_hash];
                    }
                    else
                    {
                        this.Pathfinding = new clQuestRules();
                        ReadItem sr2_Pathfinding = sr.ReadObject("Pathfinding");
                        this.Pathfinding.Deserialize(sr2_Pathfinding,isStatic);
                        if(obj_hash!=0) sr.StringReader.Objects[obj_hash] = this.Pathfinding;
                    }
                }
                // DangerPredict and SuccessPredict are read directly as stored integers.
                this.DangerPredict = sr.ReadInt32("DangerPredict");
                this.SuccessPredict = sr.ReadInt32("SuccessPredict");
                // An ObjectID of zero or one not found leaves GameLog as the fresh instance from
                // the reset rather than null.
                if (sr.Exists("GameLog.ObjectID"))
                {
                    id = sr.ReadInt64("GameLog.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        this.GameLog = (clGameLog)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("GameLog") || (sr.Exists("GameLog.Hash")))
                {
                    System.Int32 obj_hash;
                    obj_hash = sr.ReadInt32("GameLog.Hash");
                    if (obj_hash!=0 && sr.StringReader.Exists(obj_hash))
                    {
                        this.GameLog = (clGameLog)sr.StringReader.Objects[obj_hash];
                    }
                    else
                    {
                        // An inline GameLog replaces the instance created during the reset.
                        this.GameLog = new clGameLog();
                        ReadItem sr2_GameLog = sr.ReadObject("GameLog");
                        this.GameLog.Deserialize(sr2_GameLog,isStatic);
                        if(obj_hash!=0) sr.StringReader.Objects[obj_hash] = this.GameLog;
                    }
                }
                // QuestReport stays null when neither its ObjectID resolves nor an inline record
                // or Hash is present.
                if (sr.Exists("QuestReport.ObjectID"))
                {
                    id = sr.ReadInt64("QuestReport.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        this.QuestReport = (clQuestReport)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("QuestReport") || (sr.Exists("QuestReport.Hash")))
                {
                    System.Int32 obj_hash;
                    obj_hash = sr.ReadInt32("QuestReport.Hash");
                    if (obj_hash!=0 && sr.StringReader.Exists(obj_hash))
                    {
                        this.QuestReport = (clQuestReport)sr.StringReader.Objects[obj_hash];
                    }
                    else
                    {
                        this.QuestReport = new clQuestReport();
                        ReadItem sr2_QuestReport = sr.ReadObject("QuestReport");
                        this.QuestReport.Deserialize(sr2_QuestReport,isStatic);
                        if(obj_hash!=0) sr.StringReader.Objects[obj_hash] = this.QuestReport;
                    }
                }
                sr2 = sr.ReadObject("FogReport");
                if ((sr2) != null)
                {
                    len = sr2.ReadInt32("Count");
                    // FogReport keeps the empty dictionary from the reset when its section is
                    // absent.
                    this.FogReport = new Dictionary<stCoordinate,int>(len);
                    
                    for (int i = 0; i < len; i++)
                    {
                        // Keys are stored as strings and turned back into coordinates by
                        // stCoordinate's string constructor; two keys producing equal coordinates
                        // under stCoordinate's equality collapse into one entry holding the later
                        // value.
                        this.FogReport[new stCoordinate(sr2.ReadString("FogReport["+i+"].Key"))] = sr2.ReadInt32("FogReport["+i+"].Value");
                        
                    }
                }
                // SuccessProbability and GainBonus are read directly.
                this.SuccessProbability = sr.ReadInt32("SuccessProbability");
                this.GainBonus = sr.ReadInt32("GainBonus");
                // Spells uses the standard per-element rules, with registration after each spell
                // is filled.
                sr2 = sr.ReadObject("Spells");
                if ((sr2) != null)
                {
                    len = sr2.ReadInt32("Count");
                    Spells = new List<clSpellData>(new clSpellData[len]);
                    
                    for (int i = 0; i < len; i++)
                    {
                        if (sr2.Exists("Spells["+i+"].ObjectID"))
                        {
                            id = sr2.ReadInt64("Spells["+i+"].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                this.Spells[i] = (clSpellData)ClassCreator.StaticObjects[id];
                        }
                        else if (sr2.Exists("Spells["+i+"]") || (sr2.Exists("Spells["+i+"].Hash")))
                        {
                            System.Int32 obj_hash;
                            obj_hash = sr2.ReadInt32("Spells["+i+"].Hash");
                            if (obj_hash!=0 && sr2.StringReader.Exists(obj_hash))
                            {
                                this.Spells[i] = (clSpellData)sr2.StringReader.Objects[obj_hash];
                            }
                            else
                            {
                                this.Spells[i] = new clSpellData();
                                ((clSpellData)this.Spells[i]).Deserialize(sr2.ReadObject("Spells["+i+"]"),isStatic);
                                    if(obj_hash!=0) sr2.StringReader.Objects[obj_hash] = this.Spells[i];
                            }
                        }
                    }
                }
                // ItemEffects uses the same per-element rules; unresolved slots stay null.
                sr2 = sr.ReadObject("ItemEffects");
                if ((sr2) != null)
                {
                    len = sr2.ReadInt32("Count");
                    ItemEffects = new List<clItemEffect>(new clItemEffect[len]);
                    
                    for (int i = 0; i < len; i++)
                    {
                        if (sr2.Exists("ItemEffects["+i+"].ObjectID"))
                        {
                            id = sr2.ReadInt64("ItemEffects["+i+"].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                this.ItemEffects[i] = (clItemEffect)ClassCreator.StaticObjects[id];
                        }
                        else if (sr2.Exists("ItemEffects["+i+"]") || (sr2.Exists("ItemEffects["+i+"].Hash")))
                        {
                            System.Int32 obj_hash;
                            obj_hash = sr2.ReadInt32("ItemEffects["+i+"].Hash");
                            if (obj_hash!=0 && sr2.StringReader.Exists(obj_hash))
                            {
                                this.ItemEffects[i] = (clItemEffect)sr2.StringReader.Objects[obj_hash];
                            }
                            else
                            {
                                this.ItemEffects[i] = new clItemEffect();
                                ((clItemEffect)this.ItemEffects[i]).Deserialize(sr2.ReadObject("ItemEffects["+i+"]"),isStatic);
                                    if(obj_hash!=0) sr2.StringReader.Objects[obj_hash] = this.ItemEffects[i];
                            }
                        }
                    }
                }
                // LocationList and DiscoveredLocations both look up ObjectIDs in
                // ClassCreator.StaticObjects, so a location referenced by the same ObjectID in
                // both lists, or by Location, is one shared object.
                sr2 = sr.ReadObject("LocationList");
                if ((sr2) != null)
                {
                    len = sr2.ReadInt32("Count");
                    LocationList = new List<clLocation>(new clLocation[len]);
                    
                    for (int i = 0; i < len; i++)
                    {
                        if (sr2.Exists("LocationList["+i+"].ObjectID"))
                        {
                            id = sr2.ReadInt64("LocationList["+i+"].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                this.LocationList[i] = (clLocation)ClassCreator.StaticObjects[id];
                        }
                        else if (sr2.Exists("LocationList["+i+"]") || (sr2.Exists("LocationList["+i+"].Hash")))
                        {
                            System.Int32 obj_hash;
                            obj_hash = sr2.ReadInt32("LocationList["+i+"].Hash");
                            if (obj_hash!=0 && sr2.StringReader.Exists(obj_hash))
                            {
                                this.LocationList[i] = (clLocation)sr2.StringReader.Objects[obj_hash];
                            }
                            else
                            {
                                this.LocationList[i] = new clLocation();
                                ((clLocation)this.LocationList[i]).Deserialize(sr2.ReadObject("LocationList["+i+"]"),isStatic);
                                    // Registration after Deserialize matches AbItems.
                                    if(obj_hash!=0) sr2.StringReader.Objects[obj_hash] = this.LocationList[i];
                            }
                        }
                    }
                }
                // MageTime, MageTimeUsed and Footwalk are read directly.
                this.MageTime = sr.ReadInt32("MageTime");
                this.MageTimeUsed = sr.ReadInt32("MageTimeUsed");
                this.Footwalk = sr.ReadInt32("Footwalk");
                // TimeSkip uses the same per-element rules; absent sections keep the empty list.
                sr2 = sr.ReadObject("TimeSkip");
                if ((sr2) != null)
                {
                    len = sr2.ReadInt32("Count");
                    TimeSkip = new List<clTimeSkip>(new clTimeSkip[len]);
                    
                    for (int i = 0; i < len; i++)
                    {
                        if (sr2.Exists("TimeSkip["+i+"].ObjectID"))
                        {
                            id = sr2.ReadInt64("TimeSkip["+i+"].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                this.TimeSkip[i] = (clTimeSkip)ClassCreator.StaticObjects[id];
                        }
                        else if (sr2.Exists("TimeSkip["+i+"]") || (sr2.Exists("TimeSkip["+i+"].Hash")))
                        {
                            System.Int32 obj_hash;
                            obj_hash = sr2.ReadInt32("TimeSkip["+i+"].Hash");
                            if (obj_hash!=0 && sr2.StringReader.Exists(obj_hash))
                            {
                                this.TimeSkip[i] = (clTimeSkip)sr2.StringReader.Objects[obj_hash];
                            }
                            else
                            {
                                this.TimeSkip[i] = new clTimeSkip();
                                ((clTimeSkip)this.TimeSkip[i]).Deserialize(sr2.ReadObject("TimeSkip["+i+"]"),isStatic);
                                    if(obj_hash!=0) sr2.StringReader.Objects[obj_hash] = this.TimeSkip[i];
                            }
                        }
                    }
                }
                // CurrentBattle stays null when there is no battle record or its ObjectID does not
                // resolve.
                if (sr.Exists("CurrentBattle.ObjectID"))
                {
                    id = sr.ReadInt64("CurrentBattle.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        this.CurrentBattle = (clBattle)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("CurrentBattle") || (sr.Exists("CurrentBattle.Hash")))
                {
                    System.Int32 obj_hash;
                    obj_hash = sr.ReadInt32("CurrentBattle.Hash");
                    if (obj_hash!=0 && sr.StringReader.Exists(obj_hash))
                    {
                        this.CurrentBattle = (clBattle)sr.StringReader.Objects[obj_hash];
                    }
                    else
                    {
                        this.CurrentBattle = new clBattle();
                        ReadItem sr2_CurrentBattle = sr.ReadObject("CurrentBattle");
                        this.CurrentBattle.Deserialize(sr2_CurrentBattle,isStatic);
                        if(obj_hash!=0) sr.StringReader.Objects[obj_hash] = this.CurrentBattle;
                    }
                }
                // Knowledge follows the standard list pattern.
                sr2 = sr.ReadObject("Knowledge");
                if ((sr2) != null)
                {
                    len = sr2.ReadInt32("Count");
                    Knowledge = new List<clKnowledgeType>(new clKnowledgeType[len]);
                    
                    for (int i = 0; i < len; i++)
                    {
                        if (sr2.Exists("Knowledge["+i+"].ObjectID"))
                        {
                            id = sr2.ReadInt64("Knowledge["+i+"].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                this.Knowledge[i] = (clKnowledgeType)ClassCreator.StaticObjects[id];
                        }
                        else if (sr2.Exists("Knowledge["+i+"]") || (sr2.Exists("Knowledge["+i+"].Hash")))
                        {
                            System.Int32 obj_hash;
                            obj_hash = sr2.ReadInt32("Knowledge["+i+"].Hash");
                            if (obj_hash!=0 && sr2.StringReader.Exists(obj_hash))
                            {
                                this.Knowledge[i] = (clKnowledgeType)sr2.StringReader.Objects[obj_hash];
                            }
                            else
                            {
                                this.Knowledge[i] = new clKnowledgeType();
                                ((clKnowledgeType)this.Knowledge[i]).Deserialize(sr2.ReadObject("Knowledge["+i+"]"),isStatic);
                                    if(obj_hash!=0) sr2.StringReader.Objects[obj_hash] = this.Knowledge[i];
                            }
                        }
                    }
                }
                // DiscoveredLocations follows the LocationList pattern.
                sr2 = sr.ReadObject("DiscoveredLocations");
                if ((sr2) != null)
                {
                    len = sr2.ReadInt32("Count");
                    DiscoveredLocations = new List<clLocation>(new clLocation[len]);
                    
                    for (int i = 0; i < len; i++)
                    {
                        if (sr2.Exists("DiscoveredLocations["+i+"].ObjectID"))
                        {
                            id = sr2.ReadInt64("DiscoveredLocations["+i+"].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                this.DiscoveredLocations[i] = (clLocation)ClassCreator.StaticObjects[id];
                        }
                        else if (sr2.Exists("DiscoveredLocations["+i+"]") || (sr2.Exists("DiscoveredLocations["+i+"].Hash")))
                        {
                            System.Int32 obj_hash;
                            obj_hash = sr2.ReadInt32("DiscoveredLocations["+i+"].Hash");
                            if (obj_hash!=0 && sr2.StringReader.Exists(obj_hash))
                            {
                                this.DiscoveredLocations[i] = (clLocation)sr2.StringReader.Objects[obj_hash];
                            }
                            else
                            {
                                this.DiscoveredLocations[i] = new clLocation();
                                ((clLocation)this.DiscoveredLocations[i]).Deserialize(sr2.ReadObject("DiscoveredLocations["+i+"]"),isStatic);
                                    if(obj_hash!=0) sr2.StringReader.Objects[obj_hash] = this.DiscoveredLocations[i];
                            }
                        }
                    }
                }
                // DangerKnowledge stays null when absent. When present, each entry is its key with a
                // static ObjectID, a Hash seen before or the event list itself.
                sr2 = sr.ReadObject("DangerKnowledge");
                if ((sr2) != null)
                {
                    len = sr2.ReadInt32("Count");
                    this.DangerKnowledge = new Dictionary<long,clEventList>(len);
                    
                    for (int i = 0; i < len; i++)
                    {
                        // value is reset to null for each entry, so an unresolved ObjectID or an
                        // entry with neither inline record nor Hash still stores its key, mapped
                        // to null.
                        clEventList value = null;
                        if (sr2.Exists("DangerKnowledge["+i+"].ObjectID"))
                        {
                            id = sr2.ReadInt64("DangerKnowledge["+i+"].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                value = (clEventList)ClassCreator.StaticObjects[id];
                        }
                        else if (sr2.Exists("DangerKnowledge["+i+"]") || sr2.Exists("DangerKnowledge["+i+"].Hash"))
                        {
                            System.Int32 obj_hash = sr2.ReadInt32("DangerKnowledge["+i+"].Hash");
                            if (obj_hash!=0 && sr2.StringReader.Exists(obj_hash))
                                value = (clEventList)sr2.StringReader.Objects[obj_hash];
                            else
                            {
                                value = new clEventList();
                                // As with the character lists, the new event list is registered
                                // before it is filled, so a self-reference reached through this
                                // StringReader during its Deserialize finds this instance.
                                if(obj_hash!=0) sr2.StringReader.Objects[obj_hash] = value;
                                value.Deserialize(sr2.ReadObject("DangerKnowledge["+i+"]"),isStatic);
                            }
                        }
                        // The Key is read after the value is resolved, and indexer assignment lets
                        // a repeated key overwrite the earlier entry.
                        this.DangerKnowledge[sr2.ReadInt64("DangerKnowledge["+i+"].Key")] = value;
                    }
                }
                sr2 = sr.ReadObject("PathLocations");
                if ((sr2) != null)
                {
                    len = sr2.ReadInt32("Count");
                    // PathLocations stays null when absent; when present it holds one entry per
                    // pair, with repeated keys overwritten.
                    PathLocations = new Dictionary<int, stLocationList>(len);
                    
                    for (int i = 0; i < len; i++)
                    {
                        // Each value is built inline from its Value sub-record, with no ObjectID
                        // or Hash sharing.
                        PathLocations[sr2.ReadInt32("PathLocations["+i+"].Key")] = new stLocationList(sr2.ReadObject("PathLocations["+i+"].Value"),false);
                        
                    }
                }
                sr2 = sr.ReadObject("HappenedEvents");
                if ((sr2) != null)
                {
                    len = sr2.ReadInt32("Count");
                    this.HappenedEvents = new Dictionary<long,int>(len);
                    
                    for (int i = 0; i < len; i++)
                    {
                        // Key and value are read into locals before the assignment, and a repeated
                        // key keeps the last value read.
                        long keyId = sr2.ReadInt64("HappenedEvents[" + i + "].Key");
                        int value  = sr2.ReadInt32("HappenedEvents[" + i + "].Value");

                            this.HappenedEvents[keyId] = value;
                    }
                }
                // Fake is read directly.
                this.Fake = sr.ReadBoolean("Fake");
                if (sr.Exists("EffectSystem.ObjectID"))
                {
                    id = sr.ReadInt64("EffectSystem.ObjectID");
                    // An ObjectID of zero or one not found keeps the fresh EffectSystem from the
                    // reset.
                    if (id != 0 && (ClassCreator.StaticObjects.ContainsKey(id)))
                        this.EffectSystem = (clEffectSystem)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("EffectSystem") || (sr.Exists("EffectSystem.Hash")))
                {
                    System.Int32 obj_hash;
                    obj_hash = sr.ReadInt32("EffectSystem.Hash");
                    if (obj_hash!=0 && sr.StringReader.Exists(obj_hash))
                    {
                        this.EffectSystem = (clEffectSystem)sr.StringReader.Objects[obj_hash];
                    }
                    else
                    {
                        // An inline EffectSystem replaces the reset instance and is registered
                        // under its hash only after it is filled.
                        this.EffectSystem = new clEffectSystem();
                        ReadItem sr2_EffectSystem = sr.ReadObject("EffectSystem");
                        this.EffectSystem.Deserialize(sr2_EffectSystem,isStatic);
                        if(obj_hash!=0) sr.StringReader.Objects[obj_hash] = this.EffectSystem;
                    }
                }
            }
        }
    }
}
