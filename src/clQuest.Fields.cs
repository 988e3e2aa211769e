/*
 * Holds the state of one quest: its type, character groups, items, path, progress counters, timing
 * values and gathered knowledge, and it raises OnMageTimeChanged and OnMageTimeUsedChanged when
 * the mage-time values are assigned. The copy constructor makes a deep copy with a new ID. In that
 * copy, any object registered in ClassCreator.StaticObjects is shared and every other object is
 * rebuilt through its own copy constructor. CopyFrom instead assigns references field by field, so
 * both quests end up sharing the same lists and objects. GetFieldList and GetAbilityFieldList
 * gather contained objects into a caller's list, recursing when goInDeep is true. Clear resets the
 * quest and its referenced objects in place, and the SerializeBin family turns the quest into
 * bytes, optionally compressed or written to a file.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace LogicEngine
{
    public partial class clQuest : BaseObject, ISerializeBin, ILoggable
    {

        #region Client

        /// <summary>
        /// Computed on every read by GetWholeGroup. Nothing is stored by this property, so repeated
        /// reads repeat that call.
        /// </summary>
        public List<clCharacter> WholeGroup
        {
            get
            {
                return GetWholeGroup();
            }
        }

        /// <summary>
        /// The setter stores the new value first and then raises OnMageTimeChanged with the old and
        /// new values, so a handler that reads MageTime already sees the new one. The event fires
        /// on every assignment, even when the value is unchanged, and that includes the assignments
        /// made by CopyFrom, the copy constructor and Clear.
        /// </summary>
        public int MageTime
        {
            get
            {
                return f_MageTime;
            }
            set
            {
                int oldvalue = f_MageTime;
                f_MageTime = value;
                if (OnMageTimeChanged != null) OnMageTimeChanged(this, oldvalue, value);
            }
        }
        /// <summary>
        /// Same pattern as MageTime: the value is stored, then OnMageTimeUsedChanged is raised with
        /// the old and new values on every assignment, changed or not.
        /// </summary>
        public int MageTimeUsed
        {
            get
            {
                return f_MageTimeUsed;
            }
            set
            {
                int oldvalue = f_MageTimeUsed;
                f_MageTimeUsed = value;
                if (OnMageTimeUsedChanged != null) OnMageTimeUsedChanged(this, oldvalue, value);
            }
        }
        #endregion

        #region Variables

        public clQuestType QuestType = null;
        public clQuestState State = null;
        public clLocation Location = null;
        /// <summary>
        /// Typed as BaseObject, so any object can be a goal here. The copy constructor's non-static
        /// branch rebuilds it as a plain BaseObject.
        /// </summary>
        public BaseObject Goal = null;
        public int GoalValue = 0;
        public int Priority = 0;
        public bool Permanent = false;

        public List<clCharacter> Group1 = new List<clCharacter>();
        public List<clCharacter> Group2 = new List<clCharacter>();
        public List<clCharacter> StartGroup = new List<clCharacter>();
        /// <summary>
        /// Group1Count starts at 0 and Group2Count at -1. Clear sets both of them to 0.
        /// </summary>
        public int Group1Count = 0;
        public int Group2Count = -1;
        /// <summary>
        /// Starts true. Clear sets it to false, and does the same with MoveForward.
        /// </summary>
        public bool Group1First = true;

        public clList<clItem> Items = new clList<clItem>();
        public List<clItemsNeeded> StartItems = new List<clItemsNeeded>();

        /// <summary>
        /// Starts as an empty array, but Clear sets it to null. Code reading Path after Clear, or
        /// on a copy of a cleared quest, has to handle null.
        /// </summary>
        public stCoordinate[] Path = new stCoordinate[0];
        public Dictionary<long, int> CharProgress = new Dictionary<long, int>();
        public int Progress = 0;
        public int WorkCount = 0;
        public bool MoveForward = true;
        public int TravelTime = 0;
        public int WorkTime = 0;
        public int StartTime = 0;
        public int EndTime = 0;
        public clQuestRules Aggro = null;
        public clQuestRules Pathfinding = null;
        public int DangerPredict = 0;
        public int SuccessPredict = 0;
        public clGameLog GameLog = new clGameLog();
        public clQuestReport QuestReport = null;
        public Dictionary<stCoordinate, int> FogReport = new Dictionary<stCoordinate, int>();
        public int SuccessProbability = 0;
        public int GainBonus = 0;
        public List<clSpellData> Spells = new List<clSpellData>();
        public List<clItemEffect> ItemEffects = new List<clItemEffect>();
        public List<clLocation> LocationList = new List<clLocation>();
        /// <summary>
        /// Backing fields for MageTime and MageTimeUsed. Writing these directly skips the change
        /// events that the properties raise.
        /// </summary>
        int f_MageTime = 0;
        int f_MageTimeUsed = 0;
        public int Footwalk = 0;
        public List<clTimeSkip> TimeSkip = new List<clTimeSkip>();
        public clBattle CurrentBattle = null;
        public List<clKnowledgeType> Knowledge = new List<clKnowledgeType>();
        public List<clLocation> DiscoveredLocations = new List<clLocation>();
        /// <summary>
        /// DangerKnowledge and PathLocations are both emptied and then set to null by Clear.
        /// HappenedEvents and CharProgress are only emptied and stay allocated.
        /// </summary>
        public Dictionary<long, clEventList> DangerKnowledge = new Dictionary<long, clEventList>();
        /// <summary>
        /// Starts as an empty array. Clear replaces it with null rather than emptying it.
        /// </summary>
        public IAbility[] Dangers = new IAbility[0];
        public Dictionary<int, stLocationList> PathLocations = new Dictionary<int, stLocationList>();
        public Dictionary<long, int> HappenedEvents = new Dictionary<long, int>();
        public bool Fake = false;
        public clEffectSystem EffectSystem = new clEffectSystem();
        #endregion

        #region Serialization

        /// <summary>
        /// Raises OnObjectCreated for each quest built this way. The copy constructor does not call
        /// this one, so copies do not raise the event.
        /// </summary>
        public clQuest()
        {
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        
        
        

        /// <summary>
        /// Appends, after whatever base.GetFieldList adds, these objects in order: QuestType, the
        /// non-null entries of Spells, ItemEffects and LocationList, and EffectSystem. With
        /// goInDeep, each object asks for its own fields right after it is added, so its children
        /// directly follow it in the list. No duplicate check is made, so an object reachable by
        /// two paths is added twice.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // The base call always receives false, so goInDeep never makes the base part recurse
            // from here. It only affects the objects added below.
            base.GetFieldList(list, false);

            if (QuestType != null)
            {
                list.Add(QuestType);
                if (goInDeep)
                    QuestType.GetFieldList(list, goInDeep);
            }

            if (Spells != null)
                foreach (var item in Spells)
                {
                    if (item != null)
                    {
                        list.Add(item);
                        if (goInDeep)
                            item.GetFieldList(list, goInDeep);
                    }
                }

            if (ItemEffects != null)
                foreach (var item in ItemEffects)
                {
                    if (item != null)
                    {
                        list.Add(item);
                        if (goInDeep)
                            item.GetFieldList(list, goInDeep);
                    }
                }

            if (LocationList != null)
                foreach (var item in LocationList)
                {
                    if (item != null)
                    {
                        list.Add(item);
                        if (goInDeep)
                            item.GetFieldList(list, goInDeep);
                    }
                }
            if (EffectSystem != null)
            {
                list.Add(EffectSystem);
                if (goInDeep)
                    EffectSystem.GetFieldList(list, goInDeep);
            }
        }

        /// <summary>
        /// Adds the base ability fields, then every non-null entry of Items, each followed by its
        /// own ability fields when goInDeep is set. Unlike GetFieldList, goInDeep is passed through
        /// to the base call as well.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);

            if (Items != null)
                foreach (var item in Items)
                    if (item != null)
                    {
                        list.Add(item);
                        if (goInDeep)
                            item.GetAbilityFieldList(list, goInDeep);
                    }
        }

        ~clQuest()
        {
        }

        /// <summary>
        /// Makes a `shallow copy` of the object.
        /// </summary>
        public void CopyFrom(clQuest obj)
        {
            // A null source returns at once and leaves this quest untouched.
            if (obj == null) return;
            // The ID is copied too, so after CopyFrom both quests carry the same ID.
            this.ID = obj.ID;

            // From here on only references are assigned. Lists, dictionaries, arrays and objects
            // become shared, so adding a character to Group1 or clearing Items on one quest shows
            // on the other.
            this.AbItems = obj.AbItems;

            this.QuestType = obj.QuestType;
            this.State = obj.State;
            this.Location = obj.Location;
            this.Goal = obj.Goal;
            this.GoalValue = obj.GoalValue;
            this.Priority = obj.Priority;
            this.Permanent = obj.Permanent;

            this.Group1 = obj.Group1;
            this.Group2 = obj.Group2;
            this.StartGroup = obj.StartGroup;
            this.Group1Count = obj.Group1Count;
            this.Group2Count = obj.Group2Count;
            this.Group1First = obj.Group1First;

            this.Items = obj.Items;
            this.StartItems = obj.StartItems;

            this.CurrentPosition = obj.CurrentPosition;
            this.Path = obj.Path;
            this.CharProgress = obj.CharProgress;
            this.Progress = obj.Progress;
            this.WorkCount = obj.WorkCount;
            this.MoveForward = obj.MoveForward;
            this.TravelTime = obj.TravelTime;
            this.WorkTime = obj.WorkTime;
            this.StartTime = obj.StartTime;
            this.EndTime = obj.EndTime;
            this.Aggro = obj.Aggro;
            this.Pathfinding = obj.Pathfinding;
            this.DangerPredict = obj.DangerPredict;
            this.SuccessPredict = obj.SuccessPredict;
            this.GameLog = obj.GameLog;
            this.QuestReport = obj.QuestReport;
            this.FogReport = obj.FogReport;
            this.SuccessProbability = obj.SuccessProbability;
            this.GainBonus = obj.GainBonus;

            this.Spells = obj.Spells;
            this.ItemEffects = obj.ItemEffects;
            this.LocationList = obj.LocationList;
            // These go through the properties, so OnMageTimeChanged and OnMageTimeUsedChanged fire
            // here with this quest's old values.
            this.MageTime = obj.MageTime;
            this.MageTimeUsed = obj.MageTimeUsed;
            this.Footwalk = obj.Footwalk;
            this.TimeSkip = obj.TimeSkip;
            this.CurrentBattle = obj.CurrentBattle;
            this.Knowledge = obj.Knowledge;
            this.DiscoveredLocations = obj.DiscoveredLocations;
            this.DangerKnowledge = obj.DangerKnowledge;
            this.Dangers = obj.Dangers;
            this.PathLocations = obj.PathLocations;
            this.HappenedEvents = obj.HappenedEvents;
            this.Fake = obj.Fake;
            this.EffectSystem = obj.EffectSystem;


        }


        /// <summary>
        /// Deep copy the object
        /// </summary>
        /// <param name="obj">Copy from this object</param>
        public clQuest(clQuest obj)
        {
            // With a null source the body stops before any assignment. The quest keeps its field
            // initializers and gets no new ID.
            if (obj == null) return;
            // The copy always gets a fresh ID from Uin.NewUIN rather than the source's ID.
            this.ID = Uin.NewUIN;

            // Every object and list below follows the same pattern. An object whose
            // Static_ObjectID is a key in ClassCreator.StaticObjects is shared by reference. Any
            // other object is copied through its own copy constructor, and a null list stays null.
            // Null entries are kept, so counts and positions match the source.
            if (obj.AbItems != null)
            {
                this.AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                    if (obj.AbItems[i] != null)
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            this.AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    else this.AbItems.Add(null);
            }
            else this.AbItems = null;

            if (obj.QuestType != null)
                if (ClassCreator.StaticObjects.ContainsKey(obj.QuestType.Static_ObjectID))
                {
                    this.QuestType = obj.QuestType;
                }
                else
                {
                    this.QuestType = new clQuestType(obj.QuestType);
                }
            else this.QuestType = null;
            if (obj.State != null)
                if (ClassCreator.StaticObjects.ContainsKey(obj.State.Static_ObjectID))
                {
                    this.State = obj.State;
                }
                else
                {
                    this.State = new clQuestState(obj.State);
                }
            else this.State = null;
            if (obj.Location != null)
                if (ClassCreator.StaticObjects.ContainsKey(obj.Location.Static_ObjectID))
                {
                    this.Location = obj.Location;
                }
                else
                {
                    this.Location = new clLocation(obj.Location);
                }
            else this.Location = null;
            if (obj.Goal != null)
                if (ClassCreator.StaticObjects.ContainsKey(obj.Goal.Static_ObjectID))
                {
                    this.Goal = obj.Goal;
                }
                else
                {
                    // Creates an instance of BaseObject itself, whatever the runtime type of the
                    // source goal.
                    this.Goal = new BaseObject(obj.Goal);
                }
            else this.Goal = null;
            this.GoalValue = obj.GoalValue;
            this.Priority = obj.Priority;
            this.Permanent = obj.Permanent;
            // Example: a source Group1 of [static A, null, B] becomes [A, null, copy of B]. A is
            // shared with the source, and B's copy is a separate object.
            if (obj.Group1 != null)
            {
                this.Group1 = new List<clCharacter>();
                for (int i = 0; i < obj.Group1.Count; i++)
                    if (obj.Group1[i] != null)
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Group1[i].Static_ObjectID))
                        {
                            this.Group1.Add(obj.Group1[i]);
                        }
                        else
                        {
                            this.Group1.Add(new clCharacter(obj.Group1[i]));
                        }
                    else this.Group1.Add(null);
            }
            else this.Group1 = null;
            if (obj.Group2 != null)
            {
                this.Group2 = new List<clCharacter>();
                for (int i = 0; i < obj.Group2.Count; i++)
                    if (obj.Group2[i] != null)
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Group2[i].Static_ObjectID))
                        {
                            this.Group2.Add(obj.Group2[i]);
                        }
                        else
                        {
                            this.Group2.Add(new clCharacter(obj.Group2[i]));
                        }
                    else this.Group2.Add(null);
            }
            else this.Group2 = null;
            if (obj.StartGroup != null)
            {
                this.StartGroup = new List<clCharacter>();
                for (int i = 0; i < obj.StartGroup.Count; i++)
                    if (obj.StartGroup[i] != null)
                        if (ClassCreator.StaticObjects.ContainsKey(obj.StartGroup[i].Static_ObjectID))
                        {
                            this.StartGroup.Add(obj.StartGroup[i]);
                        }
                        else
                        {
                            this.StartGroup.Add(new clCharacter(obj.StartGroup[i]));
                        }
                    else this.StartGroup.Add(null);
            }
            else this.StartGroup = null;
            this.Group1Count = obj.Group1Count;
            this.Group2Count = obj.Group2Count;
            this.Group1First = obj.Group1First;
            if (obj.Items != null)
            {
                this.Items = new clList<clItem>();
                for (int i = 0; i < obj.Items.Count; i++)
                    if (obj.Items[i] != null)
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Items[i].Static_ObjectID))
                        {
                            this.Items.Add(obj.Items[i]);
                        }
                        else
                        {
                            this.Items.Add(new clItem(obj.Items[i]));
                        }
                    else this.Items.Add(null);
            }
            else this.Items = null;
            if (obj.StartItems != null)
            {
                this.StartItems = new List<clItemsNeeded>();
                for (int i = 0; i < obj.StartItems.Count; i++)
                    if (obj.StartItems[i] != null)
                        if (ClassCreator.StaticObjects.ContainsKey(obj.StartItems[i].Static_ObjectID))
                        {
                            this.StartItems.Add(obj.StartItems[i]);
                        }
                        else
                        {
                            this.StartItems.Add(new clItemsNeeded(obj.StartItems[i]));
                        }
                    else this.StartItems.Add(null);
            }
            else this.StartItems = null;
            // CurrentPosition is assigned directly, without the static check used for the objects
            // around it.
            this.CurrentPosition = obj.CurrentPosition;
            // A new array of the same length is filled element by element, so replacing an entry
            // in one quest's Path does not change the other's.
            if (obj.Path != null)
            {
                this.Path = new stCoordinate[obj.Path.Length];
                for (int i = 0; i < obj.Path.Length; i++)
                {
                    this.Path[i] = obj.Path[i];
                }
            }
            else this.Path = null;
            // A new dictionary with the same key/value pairs. Adding or changing a progress entry
            // afterwards affects only this quest.
            if (obj.CharProgress != null)
            {
                this.CharProgress = new Dictionary<long, int>();
                foreach (KeyValuePair<long, int> kvp in obj.CharProgress)
                {
                    this.CharProgress.Add(kvp.Key, kvp.Value);
                }
            }
            else this.CharProgress = null;
            this.Progress = obj.Progress;
            this.WorkCount = obj.WorkCount;
            this.MoveForward = obj.MoveForward;
            this.TravelTime = obj.TravelTime;
            this.WorkTime = obj.WorkTime;
            this.StartTime = obj.StartTime;
            this.EndTime = obj.EndTime;
            if (obj.Aggro != null)
                if (ClassCreator.StaticObjects.ContainsKey(obj.Aggro.Static_ObjectID))
                {
                    this.Aggro = obj.Aggro;
                }
                else
                {
                    this.Aggro = new clQuestRules(obj.Aggro);
                }
            else this.Aggro = null;
            if (obj.Pathfinding != null)
                if (ClassCreator.StaticObjects.ContainsKey(obj.Pathfinding.Static_ObjectID))
                {
                    this.Pathfinding = obj.Pathfinding;
                }
                else
                {
                    this.Pathfinding = new clQuestRules(obj.Pathfinding);
                }
            else this.Pathfinding = null;
            this.DangerPredict = obj.DangerPredict;
            this.SuccessPredict = obj.SuccessPredict;
            if (obj.GameLog != null)
                if (ClassCreator.StaticObjects.ContainsKey(obj.GameLog.Static_ObjectID))
                {
                    this.GameLog = obj.GameLog;
                }
                else
                {
                    this.GameLog = new clGameLog(obj.GameLog);
                }
            else this.GameLog = null;
            if (obj.QuestReport != null)
                if (ClassCreator.StaticObjects.ContainsKey(obj.QuestReport.Static_ObjectID))
                {
                    this.QuestReport = obj.QuestReport;
                }
                else
                {
                    this.QuestReport = new clQuestReport(obj.QuestReport);
                }
            else this.QuestReport = null;
            if (obj.FogReport != null)
            {
                this.FogReport = new Dictionary<stCoordinate, int>();
                foreach (KeyValuePair<stCoordinate, int> kvp in obj.FogReport)
                {
                    this.FogReport.Add(kvp.Key, kvp.Value);
                }
            }
            else this.FogReport = null;
            this.SuccessProbability = obj.SuccessProbability;
            this.GainBonus = obj.GainBonus;
            if (obj.Spells != null)
            {
                this.Spells = new List<clSpellData>();
                for (int i = 0; i < obj.Spells.Count; i++)
                    if (obj.Spells[i] != null)
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Spells[i].Static_ObjectID))
                        {
                            this.Spells.Add(obj.Spells[i]);
                        }
                        else
                        {
                            this.Spells.Add(new clSpellData(obj.Spells[i]));
                        }
                    else this.Spells.Add(null);
            }
            else this.Spells = null;
            if (obj.ItemEffects != null)
            {
                this.ItemEffects = new List<clItemEffect>();
                for (int i = 0; i < obj.ItemEffects.Count; i++)
                    if (obj.ItemEffects[i] != null)
                        if (ClassCreator.StaticObjects.ContainsKey(obj.ItemEffects[i].Static_ObjectID))
                        {
                            this.ItemEffects.Add(obj.ItemEffects[i]);
                        }
                        else
                        {
                            this.ItemEffects.Add(new clItemEffect(obj.ItemEffects[i]));
                        }
                    else this.ItemEffects.Add(null);
            }
            else this.ItemEffects = null;
            if (obj.LocationList != null)
            {
                this.LocationList = new List<clLocation>();
                for (int i = 0; i < obj.LocationList.Count; i++)
                    if (obj.LocationList[i] != null)
                        if (ClassCreator.StaticObjects.ContainsKey(obj.LocationList[i].Static_ObjectID))
                        {
                            this.LocationList.Add(obj.LocationList[i]);
                        }
                        else
                        {
                            this.LocationList.Add(new clLocation(obj.LocationList[i]));
                        }
                    else this.LocationList.Add(null);
            }
            else this.LocationList = null;
            // Assigned through the properties, so both mage-time change events fire during
            // construction.
            this.MageTime = obj.MageTime;
            this.MageTimeUsed = obj.MageTimeUsed;
            this.Footwalk = obj.Footwalk;
            if (obj.TimeSkip != null)
            {
                this.TimeSkip = new List<clTimeSkip>();
                for (int i = 0; i < obj.TimeSkip.Count; i++)
                    if (obj.TimeSkip[i] != null)
                        if (ClassCreator.StaticObjects.ContainsKey(obj.TimeSkip[i].Static_ObjectID))
                        {
                            this.TimeSkip.Add(obj.TimeSkip[i]);
                        }
                        else
                        {
                            this.TimeSkip.Add(new clTimeSkip(obj.TimeSkip[i]));
                        }
                    else this.TimeSkip.Add(null);
            }
            else this.TimeSkip = null;
            if (obj.CurrentBattle != null)
                if (ClassCreator.StaticObjects.ContainsKey(obj.CurrentBattle.Static_ObjectID))
                {
                    this.CurrentBattle = obj.CurrentBattle;
                }
                else
                {
                    this.CurrentBattle = new clBattle(obj.CurrentBattle);
                }
            else this.CurrentBattle = null;
            if (obj.Knowledge != null)
            {
                this.Knowledge = new List<clKnowledgeType>();
                for (int i = 0; i < obj.Knowledge.Count; i++)
                    if (obj.Knowledge[i] != null)
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Knowledge[i].Static_ObjectID))
                        {
                            this.Knowledge.Add(obj.Knowledge[i]);
                        }
                        else
                        {
                            this.Knowledge.Add(new clKnowledgeType(obj.Knowledge[i]));
                        }
                    else this.Knowledge.Add(null);
            }
            else this.Knowledge = null;
            if (obj.DiscoveredLocations != null)
            {
                this.DiscoveredLocations = new List<clLocation>();
                for (int i = 0; i < obj.DiscoveredLocations.Count; i++)
                    if (obj.DiscoveredLocations[i] != null)
                        if (ClassCreator.StaticObjects.ContainsKey(obj.DiscoveredLocations[i].Static_ObjectID))
                        {
                            this.DiscoveredLocations.Add(obj.DiscoveredLocations[i]);
                        }
                        else
                        {
                            this.DiscoveredLocations.Add(new clLocation(obj.DiscoveredLocations[i]));
                        }
                    else this.DiscoveredLocations.Add(null);
            }
            else this.DiscoveredLocations = null;
            // Each value is shared or copied like the list entries above, but a key whose value is
            // null is left out. For example, a source holding key 5 with a list and key 7 with
            // null gives a copy containing only key 5.
            if (obj.DangerKnowledge != null)
            {
                this.DangerKnowledge = new Dictionary<long, clEventList>();
                foreach (KeyValuePair<long, clEventList> kvp in obj.DangerKnowledge)
                {
                    if (kvp.Value != null)
                        if (ClassCreator.StaticObjects.ContainsKey(kvp.Value.Static_ObjectID))
                        {
                            this.DangerKnowledge.Add(kvp.Key, kvp.Value);
                        }
                        else
                        {
                            this.DangerKnowledge.Add(kvp.Key, new clEventList(kvp.Value));
                        }
                }
            }
            else this.DangerKnowledge = null;
            // A new array of the same length, but each IAbility entry is the same reference held
            // by the source.
            if (obj.Dangers != null)
            {
                this.Dangers = new IAbility[obj.Dangers.Length];
                for (int i = 0; i < obj.Dangers.Length; i++)
                {
                    this.Dangers[i] = obj.Dangers[i];
                }
            }
            else this.Dangers = null;
            // Entries are copied by assignment. No copy constructor is called for the
            // stLocationList values.
            if (obj.PathLocations != null)
            {
                this.PathLocations = new Dictionary<int, stLocationList>();
                foreach (KeyValuePair<int, stLocationList> kvp in obj.PathLocations)
                {
                    this.PathLocations.Add(kvp.Key, kvp.Value);
                }
            }
            else this.PathLocations = null;
            // A new dictionary with the same keys and counts, independent of the source's
            // afterwards.
            if (obj.HappenedEvents != null)
            {
                this.HappenedEvents = new Dictionary<long, int>();
                foreach (KeyValuePair<long, int> kvp in obj.HappenedEvents)
                {
                    this.HappenedEvents.Add(kvp.Key, kvp.Value);
                }
            }
            else this.HappenedEvents = null;
            this.Fake = obj.Fake;
            if (obj.EffectSystem != null)
                if (ClassCreator.StaticObjects.ContainsKey(obj.EffectSystem.Static_ObjectID))
                {
                    this.EffectSystem = obj.EffectSystem;
                }
                else
                {
                    this.EffectSystem = new clEffectSystem(obj.EffectSystem);
                }
            else this.EffectSystem = null;
        } //constructor CopyFrom

        /// <summary>
        /// Clears the object as if it was newly created
        /// </summary>
        public override void Clear()
        {
            // QuestType, State, Location, Goal, Aggro, Pathfinding, GameLog, QuestReport,
            // CurrentBattle and EffectSystem are cleared in place when they are set. Because
            // these objects may be shared statics or shared through CopyFrom, clearing them also
            // clears them for every quest that holds them.
            if (QuestType != null) QuestType.Clear();
            if (State != null) State.Clear();
            if (Location != null) Location.Clear();
            if (Goal != null) Goal.Clear();
            GoalValue = 0;
            Priority = 0;
            Permanent = false;
            // The lists are emptied in place rather than replaced, so a quest that shares them
            // through CopyFrom also sees them empty.
            if (Group1 != null)
            {
                Group1.Clear();
            }
            if (Group2 != null)
            {
                Group2.Clear();
            }
            if (StartGroup != null)
            {
                StartGroup.Clear();
            }
            // Group1Count and Group2Count both become 0 here, and Group1First becomes false.
            Group1Count = 0;
            Group2Count = 0;
            Group1First = false;
            if (Items != null)
            {
                Items.Clear();
            }
            if (StartItems != null)
            {
                StartItems.Clear();
            }
            // CurrentPosition is cleared in place with no null check.
            CurrentPosition.Clear();
            // Path is set to null instead of being emptied, and CopyFrom or the copy constructor
            // carry that null on to later copies.
            if (Path != null)
            {
                Path = null;
            }
            if (CharProgress != null)
            {
                CharProgress.Clear();
            }
            Progress = 0;
            WorkCount = 0;
            // MoveForward becomes false after Clear.
            MoveForward = false;
            TravelTime = 0;
            WorkTime = 0;
            StartTime = 0;
            EndTime = 0;
            if (Aggro != null) Aggro.Clear();
            if (Pathfinding != null) Pathfinding.Clear();
            DangerPredict = 0;
            SuccessPredict = 0;
            // Cleared without a null check, so Clear expects GameLog to be set.
            GameLog.Clear();
            if (QuestReport != null) QuestReport.Clear();
            if (FogReport != null)
            {
                FogReport.Clear();
            }
            SuccessProbability = 0;
            GainBonus = 0;
            if (Spells != null)
            {
                Spells.Clear();
            }
            if (ItemEffects != null)
            {
                ItemEffects.Clear();
            }
            if (LocationList != null)
            {
                LocationList.Clear();
            }
            // Assigned through the properties, so the change events fire with the previous values
            // and 0.
            MageTime = 0;
            MageTimeUsed = 0;
            Footwalk = 0;
            if (TimeSkip != null)
            {
                TimeSkip.Clear();
            }
            if (CurrentBattle != null) CurrentBattle.Clear();
            if (Knowledge != null)
            {
                Knowledge.Clear();
            }
            if (DiscoveredLocations != null)
            {
                DiscoveredLocations.Clear();
            }
            // DangerKnowledge and PathLocations are emptied first and then set to null. A quest
            // sharing the same dictionary sees it empty, while this one no longer holds it at all.
            if (DangerKnowledge != null)
            {
                DangerKnowledge.Clear();
                DangerKnowledge = null;
            }
            // Dangers is dropped to null rather than replaced by an empty array.
            if (Dangers != null)
            {
                Dangers = null;
            }
            if (PathLocations != null)
            {
                PathLocations.Clear();
                PathLocations = null;
            }
            if (HappenedEvents != null)
            {
                HappenedEvents.Clear();
            }
            Fake = false;
            // Like GameLog, EffectSystem is cleared without a null check, so it is expected to be
            // set.
            EffectSystem.Clear();

            // base.Clear runs last, after all of this class's own fields have been reset.
            base.Clear();
        }

        /// <summary>
        /// Deep copy through the copy constructor. The clone gets a new ID and its own lists, and
        /// shares only registered static objects, CurrentPosition and the array and dictionary
        /// entries assigned there.
        /// </summary>
        public clQuest Clone()
        {
            return new clQuest(this);
        }

        /// <summary>
        /// Serializes the current object to a binary file.
        /// </summary>
        /// <param name="fileName">The file to write to</param>
        public override void SerializeToBinFile(string fileName)
        {
            // File.WriteAllBytes creates the file, or overwrites an existing one, with the
            // uncompressed bytes from SerializeBin.
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public override void SerializeToBinFileZip(string fileName)
        {
            // Same as SerializeToBinFile, but the bytes pass through Utils.CompressData first, so
            // the file holds compressed data.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Writes the quest into a fresh GBufferWriter through the SerializeBin(writer) overload
        /// and returns the writer's contents.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter writer = new GBufferWriter())
            {
                SerializeBin(writer);
                // SerializeBin returns the buffer uncompressed. SerializeBinZip below
                // returns it after Utils.CompressData.
                return writer.ToArray();
            }
        }

       /// <summary>
       /// Builds the same bytes as SerializeBin through a fresh writer, then compresses them before
       /// returning.
       /// </summary>
       public override byte[] SerializeBinZip()
        {
            using (GBufferWriter writer = new GBufferWriter())
            {
                SerializeBin(writer);
             // The writer's bytes are returned after Utils.CompressData.
             return Utils.CompressData(writer.ToArray());
            }
        }



        #endregion
    }



}
