/*
 * Keeps a character's vitals (HP, energy, hunger, sleep) and its collections of items, skills,
 * spells, conditions and relations, and supplies the generic machinery around them. Four
 * properties raise change events carrying old and new values. The copy constructor deep-copies
 * each member but shares any object registered in ClassCreator.StaticObjects, whereas CopyFrom
 * shares every reference outright. GetFieldList and GetAbilityFieldList flatten child objects into
 * a caller-supplied list, optionally recursing. Clear resets scalars to fixed values and empties
 * members in place before the base reset, and serialization writes through a GBufferWriter,
 * optionally compressing with Utils.CompressData.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
namespace LogicEngine
{
    public partial class clCharacter : BaseObject, ISerializeBin, ILoggable
    {
        /// <summary>
        /// Map from origin to test entries. The copy constructor, CopyFrom, Clear and the
        /// field-list methods never touch it, so a clone starts with an empty map and a cleared
        /// character keeps whatever it held.
        /// </summary>
        public Dictionary<clOrigin, List<stTestOrigin>> testOrigins = new Dictionary<clOrigin, List<stTestOrigin>>();
        /// <summary>
        /// Every new instance starts out pointing at the GameData.CharacterPrototype reference.
        /// Copying and clearing leave this field as it was initialized.
        /// </summary>
        public clCharacter PrototypeObject = GameData.CharacterPrototype;
		private clTaskType f_Activity = null;
		/// <summary>
		/// The setter raises OnActivityChanged on every assignment without comparing old and new,
		/// so assigning the same task type still notifies. The copy constructor and CopyFrom both
		/// assign through it.
		/// </summary>
		public clTaskType Activity
		{
		get { return f_Activity; }
		set
		{
				// The old value is captured before the store so handlers get both sides. Handlers
				// run only after the field already holds the new value.
				clTaskType oldValue = f_Activity;
				f_Activity = value;
                if (OnActivityChanged != null)
                    OnActivityChanged(this, oldValue, value);
            }
		}
		/// <summary>
		/// Keyed by long with int values. The copy constructor rebuilds it entry by entry, so a
		/// clone's map is independent of the source's, while CopyFrom makes both characters share
		/// one map.
		/// </summary>
		public Dictionary<long, int> Books = new Dictionary<long, int>();
		public int ChatInterval = 0;
		
		public List<clFlavourText> Comments = new List<clFlavourText>();
		
		/// <summary>
		/// Walked by GetFieldList, which adds each non-null condition to the result.
		/// </summary>
		public clList<clCondition> Conditions = new clList<clCondition>();
		
		public Dictionary<long, clCraft> Crafts = new Dictionary<long, clCraft>();
		
		public clItem Dress = null;
		private int f_Energy = 0;
		/// <summary>
		/// Follows the same notify-on-every-set pattern as Activity. Clear assigns 0 here, so
		/// clearing a character with Energy 40 raises OnEnergyChanged(this, 40, 0).
		/// </summary>
		public int Energy
		{
		get { return f_Energy; }
		set
		{
				int oldValue = f_Energy;
				f_Energy = value;
                if (OnEnergyChanged != null)
                    OnEnergyChanged(this, oldValue, value);
            }
		}
		
		/// <summary>
		/// Keyed by long, and only the values are reported by GetFieldList. The copy constructor
		/// drops entries whose value is null, while list members keep null slots.
		/// </summary>
		public Dictionary<long, clItem> Equipment = new Dictionary<long, clItem>();
		
		public clFace Face = null;
		
		public clGender Gender = null;
		/// <summary>
		/// Starts true on construction, but Clear sets it to false, so a cleared character differs
		/// from a freshly built one here.
		/// </summary>
		public bool HasRoom = true;
		private eHealingStatus f_HealingStatus = eHealingStatus.None;
		/// <summary>
		/// Clear assigns eHealingStatus.None through this setter, which raises
		/// OnHealingStatusChanged even when the status was already None.
		/// </summary>
		public eHealingStatus HealingStatus
		{
		get { return f_HealingStatus; }
		set
		{
				eHealingStatus oldValue = f_HealingStatus;
				f_HealingStatus = value;
                if (OnHealingStatusChanged != null)
                    OnHealingStatusChanged(this, oldValue, value);
            }
		}

		public clList<clHealthItem> HealthHistory = new clList<clHealthItem>();
		
		public List<clCharacterHistory> History = new List<clCharacterHistory>();
		
		public clLocation HomeLocation = null;
		/// <summary>
		/// Starts at 1000, but Clear resets it to 0.
		/// </summary>
		public int HP = 1000;
		public int Hunger = 0;
		
		public List<clItemEffect> ItemEffects = new List<clItemEffect>();
		
		public List<clItem> Items = new List<clItem>();
		
		public List<clSpell> KnownSpells = new List<clSpell>();
		/// <summary>
		/// Clear resets this to 0, the same as its initial value.
		/// </summary>
		public int MaxEnergy = 0;
		public string Name = "";
		public string NickName = "";
		
		public List<clOrigin> Origin = new List<clOrigin>();
		
		public List<clPerk> Perks = new List<clPerk>();
		private clQuest f_Quest = null;
		/// <summary>
		/// Reported by both GetFieldList and GetAbilityFieldList, so a caller merging both lists
		/// sees the same quest twice. The copy constructor and CopyFrom both assign through this
		/// setter.
		/// </summary>
		public clQuest Quest
		{
		get { return f_Quest; }
		set
		{
				clQuest oldValue = f_Quest;
                f_Quest = value;
                if (OnQuestChanged != null)
                    OnQuestChanged(this, oldValue, value);
            }
		}
		
		public List<clRelation> Relations = new List<clRelation>();
		
		public List<clSkill> Skills = new List<clSkill>();
		public int SleepTime = 0;
		public int SleepWish = 0;
		
		public List<clSpellData> Spells = new List<clSpellData>();
		public int Stamina = 0;
		
		public List<clStat> Stats = new List<clStat>();
		
		public clStatusLog StatusLog = new clStatusLog();
		public clLocation TravelLocation = null;
		public clCharacterName TrueName = null;
		
		/// <summary>
		/// Each instance gets its own empty system. The copy constructor shares the source's system
		/// only when its Static_ObjectID is registered, and otherwise builds a copy.
		/// </summary>
		public clEffectSystem EffectSystem = new clEffectSystem();
		
		public clConditionSystem ConditionSystem = new clConditionSystem();
		
        /// <summary>
        /// Only the parameterless constructor runs this. Clones made through the copy constructor
        /// never reach Cache.
        /// </summary>
        private void Init()
        {
            Cache();
        }
		/// <summary>
		/// Field initializers have already run, so Cache sees the default collections.
		/// OnObjectCreated is raised after Init, and only from this constructor.
		/// </summary>
		public clCharacter()
		{
            Init();
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}
            /// <summary>
            /// After the base entries, appends each non-null child from Conditions, Crafts values,
            /// Equipment values, ItemEffects, Origin, Perks, Quest, Skills, Spells and Stats, then
            /// EffectSystem and ConditionSystem, in that order. With goInDeep, each child appends
            /// its own children right after itself, giving depth-first order. Example: Conditions
            /// holding c1, null, c2 with goInDeep false adds only c1 and c2.
            /// </summary>
            public override void GetFieldList(List<object>  list, bool goInDeep = false)
        {
            // The base is always asked for its own entries non-recursively, whatever goInDeep is.
            // GetAbilityFieldList instead forwards goInDeep to its base.
            base.GetFieldList(list, false);
            
            if(this.Conditions != null)
            {
            foreach(var i in this.Conditions) 
            {
                if (i != null)
                    {
                        list.Add(i);
                        // Recursion passes the same list down, so nested children land right after
                        // their parent rather than at the end.
                        if (goInDeep)
                            i.GetFieldList(list,goInDeep);
                    }
            }
            }
            if(this.Crafts != null)
            {
            // Only dictionary values are collected. Keys are ignored, and order follows the
            // dictionary's enumeration.
            foreach(var i in this.Crafts) 
            {
                var obj = i.Value;
                if (obj != null)
                    {
                        list.Add(obj);
                        if (goInDeep)
                            obj.GetFieldList(list,goInDeep);
                    }
            }
            }
            if(this.Equipment != null)
            {
            foreach(var i in this.Equipment) 
            {
                var obj = i.Value;
                if (obj != null)
                    {
                        list.Add(obj);
                        if (goInDeep)
                            obj.GetFieldList(list,goInDeep);
                    }
            }
            }
            if(this.ItemEffects != null)
            {
            foreach(var i in this.ItemEffects) 
            {
                if (i != null)
                    {
                        list.Add(i);
                        if (goInDeep)
                            i.GetFieldList(list,goInDeep);
                    }
            }
            }
            if(this.Origin != null)
            {
            foreach(var i in this.Origin) 
            {
                if (i != null)
                    {
                        list.Add(i);
                        if (goInDeep)
                            i.GetFieldList(list,goInDeep);
                    }
            }
            }
            if(this.Perks != null)
            {
            foreach(var i in this.Perks) 
            {
                if (i != null)
                    {
                        list.Add(i);
                        if (goInDeep)
                            i.GetFieldList(list,goInDeep);
                    }
            }
            }
            // A single object rather than a collection, so it is added once when present.
            if(this.Quest != null)
            {
                if (this.Quest != null)
                    {
                        list.Add(this.Quest);
                        if (goInDeep)
                            Quest.GetFieldList(list,goInDeep);
                    }
            }
            if(this.Skills != null)
            {
            foreach(var i in this.Skills) 
            {
                if (i != null)
                    {
                        list.Add(i);
                        if (goInDeep)
                            i.GetFieldList(list,goInDeep);
                    }
            }
            }
            if(this.Spells != null)
            {
            foreach(var i in this.Spells) 
            {
                if (i != null)
                    {
                        list.Add(i);
                        if (goInDeep)
                            i.GetFieldList(list,goInDeep);
                    }
            }
            }
            if(this.Stats != null)
            {
            foreach(var i in this.Stats) 
            {
                if (i != null)
                    {
                        list.Add(i);
                        if (goInDeep)
                            i.GetFieldList(list,goInDeep);
                    }
            }
            }
                // These two systems are added directly when non-null, after all collection
                // members.
                if (this.EffectSystem != null)
                    {
                        list.Add(this.EffectSystem);
                        if (goInDeep)
                            EffectSystem.GetFieldList(list,goInDeep);
                    }
                if (this.ConditionSystem != null)
                    {
                        list.Add(this.ConditionSystem);
                        if (goInDeep)
                            ConditionSystem.GetFieldList(list,goInDeep);
                    }
        }
            /// <summary>
            /// Appends the non-null Items, KnownSpells and the Quest after the base's entries. When
            /// recursing it calls GetAbilityFieldList on each, not GetFieldList, so the two walks
            /// cover different member sets. Here goInDeep is also handed to the base.
            /// </summary>
            public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
            
            if(this.Items != null)
            {
            foreach(var i in this.Items) 
            {
                if (i != null)
                    {
                        list.Add(i);
                        if (goInDeep)
                            i.GetAbilityFieldList(list, goInDeep);
                    }
            }
            }
            if(this.KnownSpells != null)
            {
            foreach(var i in this.KnownSpells) 
            {
                if (i != null)
                    {
                        list.Add(i);
                        if (goInDeep)
                            i.GetAbilityFieldList(list, goInDeep);
                    }
            }
            }
            if(this.Quest != null)
            {
                if (this.Quest != null)
                    {
                        list.Add(this.Quest);
                        if (goInDeep)
                            Quest.GetAbilityFieldList(list, goInDeep);
                    }
            }
        }
         ~clCharacter()
        {
           
        }

        /// <summary>
        /// Overwrites this instance by plain assignment, ID included. Every list, dictionary and
        /// nested object ends up as the same instance on both characters, so a later change through
        /// either shows in the other. A null source returns at once and leaves this object
        /// unchanged. testOrigins and PrototypeObject are not copied.
        /// </summary>
        public void CopyFrom(clCharacter obj)
        {
            if (obj == null) return;
            this.ID = obj.ID;
            this.AbItems = obj.AbItems;
            // Activity, Energy, HealingStatus and Quest are assigned through their properties, so
            // their change events fire on this instance during the copy.
            this.Activity = obj.Activity;
            this.Books = obj.Books;
            this.ChatInterval = obj.ChatInterval;
            this.Comments = obj.Comments;
            this.Conditions = obj.Conditions;
            this.Crafts = obj.Crafts;
            this.Dress = obj.Dress;
            this.Energy = obj.Energy;
            this.Equipment = obj.Equipment;
            this.Face = obj.Face;
            this.Gender = obj.Gender;
            this.HasRoom = obj.HasRoom;
            this.HealingStatus = obj.HealingStatus;
            this.HealthHistory = obj.HealthHistory;
            this.History = obj.History;
            this.HomeLocation = obj.HomeLocation;
            this.HP = obj.HP;
            this.Hunger = obj.Hunger;
            this.ItemEffects = obj.ItemEffects;
            this.Items = obj.Items;
            this.KnownSpells = obj.KnownSpells;
            this.MaxEnergy = obj.MaxEnergy;
            this.Name = obj.Name;
            this.NickName = obj.NickName;
            this.Origin = obj.Origin;
            this.Perks = obj.Perks;
            this.Quest = obj.Quest;
            this.Relations = obj.Relations;
            this.Skills = obj.Skills;
            this.SleepTime = obj.SleepTime;
            this.SleepWish = obj.SleepWish;
            this.Spells = obj.Spells;
            this.Stamina = obj.Stamina;
            this.Stats = obj.Stats;
            this.StatusLog = obj.StatusLog;
            this.TravelLocation = obj.TravelLocation;
            this.TrueName = obj.TrueName;
            this.EffectSystem = obj.EffectSystem;
            this.ConditionSystem = obj.ConditionSystem;
        }
        /// <summary>
        /// Builds a deep copy with a fresh ID. For each nested object it looks up Static_ObjectID
        /// in ClassCreator.StaticObjects: registered objects are shared by reference, and others
        /// are rebuilt with their own copy constructor. Example: Items [a registered, null, b
        /// unregistered] becomes [a itself, null, new clItem(b)]. Unlike the parameterless
        /// constructor, it neither calls Init nor raises OnObjectCreated.
        /// </summary>
        public clCharacter(clCharacter obj)
        {
            // With a null source the object keeps only its field-initializer defaults, and no new
            // ID is assigned here.
            if (obj == null) return;
            // The ID comes from Uin.NewUIN rather than the source, so a clone never carries the
            // source's ID, unlike CopyFrom.
            this.ID = Uin.NewUIN;
            // A null source collection stays null in the copy instead of the empty default from
            // the field initializer. The same holds for every member below.
            if (obj.AbItems != null)
            {
                this.AbItems = new List<clAbilityItem>();
                // Null entries are copied as null, so each index in the copy matches the same
                // index in the source.
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // A registered static object is shared rather than duplicated, so the copy
                        // and the source refer to that one instance.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            this.AbItems.Add(obj.AbItems[i]);
                        }
                        else 
                        {
                        this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else
                        this.AbItems.Add(null);
                }
            }
            else
                this.AbItems = null;
            // Assigned through the property, so OnActivityChanged can fire while the new object is
            // still being constructed.
            if (obj.Activity != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Activity.Static_ObjectID))
                {
                    this.Activity = obj.Activity;
                }
                else
                {
                    this.Activity = new clTaskType(obj.Activity);
                }
            }
            else
                this.Activity = null;
            if (obj.Books != null)
            {
                this.Books = new Dictionary<long, int>();
                foreach (var i in obj.Books)
                {
                    // The source is a dictionary, so its keys are unique and Add cannot meet a
                    // duplicate in the fresh map.
                    this.Books.Add(i.Key, i.Value);
                }
            }
            else
                this.Books = null;
            this.ChatInterval = obj.ChatInterval;
            if (obj.Comments != null)
            {
                this.Comments = new List<clFlavourText>();
                for (int i = 0; i < obj.Comments.Count; i++)
                {
                    if (obj.Comments[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Comments[i].Static_ObjectID))
                        {
                            this.Comments.Add(obj.Comments[i]);
                        }
                        else 
                        {
                        this.Comments.Add(new clFlavourText(obj.Comments[i]));
                        }
                    }
                    else
                        this.Comments.Add(null);
                }
            }
            else
                this.Comments = null;
            if (obj.Conditions != null)
            {
                this.Conditions = new clList<clCondition>();
                for (int i = 0; i < obj.Conditions.Count; i++)
                {
                    if (obj.Conditions[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Conditions[i].Static_ObjectID))
                        {
                            this.Conditions.Add(obj.Conditions[i]);
                        }
                        else 
                        {
                        this.Conditions.Add(new clCondition(obj.Conditions[i]));
                        }
                    }
                    else
                        this.Conditions.Add(null);
                }
            }
            else
                this.Conditions = null;
            if (obj.Crafts != null)
            {
                this.Crafts = new Dictionary<long, clCraft>();
                foreach (var i in obj.Crafts)
                {
                    // Entries with a null value are skipped rather than copied, so the copy can
                    // hold fewer keys than the source.
                    if (i.Value != null)
                    {
                if (ClassCreator.StaticObjects.ContainsKey(i.Value.Static_ObjectID))
                {
                this.Crafts.Add(i.Key, i.Value);
                }
                else
                {
                        this.Crafts.Add(i.Key, new clCraft(i.Value)); 
                }
                    }
                }
            }
            else
                this.Crafts = null;
            // Single nested objects follow the same rule as list members: share when registered,
            // otherwise copy, and null stays null.
            if (obj.Dress != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Dress.Static_ObjectID))
                {
                    this.Dress = obj.Dress;
                }
                else
                {
                    this.Dress = new clItem(obj.Dress);
                }
            }
            else
                this.Dress = null;
            // Energy and HealingStatus are assigned through their setters here, which raises their
            // change events on the new object.
            this.Energy = obj.Energy;
            if (obj.Equipment != null)
            {
                this.Equipment = new Dictionary<long, clItem>();
                foreach (var i in obj.Equipment)
                {
                    if (i.Value != null)
                    {
                if (ClassCreator.StaticObjects.ContainsKey(i.Value.Static_ObjectID))
                {
                this.Equipment.Add(i.Key, i.Value);
                }
                else
                {
                        this.Equipment.Add(i.Key, new clItem(i.Value)); 
                }
                    }
                }
            }
            else
                this.Equipment = null;
            if (obj.Face != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Face.Static_ObjectID))
                {
                    this.Face = obj.Face;
                }
                else
                {
                    this.Face = new clFace(obj.Face);
                }
            }
            else
                this.Face = null;
            if (obj.Gender != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Gender.Static_ObjectID))
                {
                    this.Gender = obj.Gender;
                }
                else
                {
                    this.Gender = new clGender(obj.Gender);
                }
            }
            else
                this.Gender = null;
            this.HasRoom = obj.HasRoom;
            this.HealingStatus = obj.HealingStatus;
            if (obj.HealthHistory != null)
            {
                this.HealthHistory = new clList<clHealthItem>();
                for (int i = 0; i < obj.HealthHistory.Count; i++)
                {
                    if (obj.HealthHistory[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.HealthHistory[i].Static_ObjectID))
                        {
                            this.HealthHistory.Add(obj.HealthHistory[i]);
                        }
                        else 
                        {
                        this.HealthHistory.Add(new clHealthItem(obj.HealthHistory[i]));
                        }
                    }
                    else
                        this.HealthHistory.Add(null);
                }
            }
            else
                this.HealthHistory = null;
            if (obj.History != null)
            {
                this.History = new List<clCharacterHistory>();
                for (int i = 0; i < obj.History.Count; i++)
                {
                    if (obj.History[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.History[i].Static_ObjectID))
                        {
                            this.History.Add(obj.History[i]);
                        }
                        else 
                        {
                        this.History.Add(new clCharacterHistory(obj.History[i]));
                        }
                    }
                    else
                        this.History.Add(null);
                }
            }
            else
                this.History = null;
            if (obj.HomeLocation != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.HomeLocation.Static_ObjectID))
                {
                    this.HomeLocation = obj.HomeLocation;
                }
                else
                {
                    this.HomeLocation = new clLocation(obj.HomeLocation);
                }
            }
            else
                this.HomeLocation = null;
            this.HP = obj.HP;
            this.Hunger = obj.Hunger;
            if (obj.ItemEffects != null)
            {
                this.ItemEffects = new List<clItemEffect>();
                for (int i = 0; i < obj.ItemEffects.Count; i++)
                {
                    if (obj.ItemEffects[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.ItemEffects[i].Static_ObjectID))
                        {
                            this.ItemEffects.Add(obj.ItemEffects[i]);
                        }
                        else 
                        {
                        this.ItemEffects.Add(new clItemEffect(obj.ItemEffects[i]));
                        }
                    }
                    else
                        this.ItemEffects.Add(null);
                }
            }
            else
                this.ItemEffects = null;
            if (obj.Items != null)
            {
                this.Items = new List<clItem>();
                for (int i = 0; i < obj.Items.Count; i++)
                {
                    if (obj.Items[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Items[i].Static_ObjectID))
                        {
                            this.Items.Add(obj.Items[i]);
                        }
                        else 
                        {
                        this.Items.Add(new clItem(obj.Items[i]));
                        }
                    }
                    else
                        this.Items.Add(null);
                }
            }
            else
                this.Items = null;
            if (obj.KnownSpells != null)
            {
                this.KnownSpells = new List<clSpell>();
                for (int i = 0; i < obj.KnownSpells.Count; i++)
                {
                    if (obj.KnownSpells[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.KnownSpells[i].Static_ObjectID))
                        {
                            this.KnownSpells.Add(obj.KnownSpells[i]);
                        }
                        else 
                        {
                        this.KnownSpells.Add(new clSpell(obj.KnownSpells[i]));
                        }
                    }
                    else
                        this.KnownSpells.Add(null);
                }
            }
            else
                this.KnownSpells = null;
            this.MaxEnergy = obj.MaxEnergy;
            this.Name = obj.Name;
            this.NickName = obj.NickName;
            if (obj.Origin != null)
            {
                this.Origin = new List<clOrigin>();
                for (int i = 0; i < obj.Origin.Count; i++)
                {
                    if (obj.Origin[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Origin[i].Static_ObjectID))
                        {
                            this.Origin.Add(obj.Origin[i]);
                        }
                        else 
                        {
                        this.Origin.Add(new clOrigin(obj.Origin[i]));
                        }
                    }
                    else
                        this.Origin.Add(null);
                }
            }
            else
                this.Origin = null;
            if (obj.Perks != null)
            {
                this.Perks = new List<clPerk>();
                for (int i = 0; i < obj.Perks.Count; i++)
                {
                    if (obj.Perks[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Perks[i].Static_ObjectID))
                        {
                            this.Perks.Add(obj.Perks[i]);
                        }
                        else 
                        {
                        this.Perks.Add(new clPerk(obj.Perks[i]));
                        }
                    }
                    else
                        this.Perks.Add(null);
                }
            }
            else
                this.Perks = null;
            // Quest goes through its setter as well, so OnQuestChanged fires with a null old value
            // during construction.
            if (obj.Quest != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Quest.Static_ObjectID))
                {
                    this.Quest = obj.Quest;
                }
                else
                {
                    this.Quest = new clQuest(obj.Quest);
                }
            }
            else
                this.Quest = null;
            if (obj.Relations != null)
            {
                this.Relations = new List<clRelation>();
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
                        this.Relations.Add(new clRelation(obj.Relations[i]));
                        }
                    }
                    else
                        this.Relations.Add(null);
                }
            }
            else
                this.Relations = null;
            if (obj.Skills != null)
            {
                this.Skills = new List<clSkill>();
                for (int i = 0; i < obj.Skills.Count; i++)
                {
                    if (obj.Skills[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Skills[i].Static_ObjectID))
                        {
                            this.Skills.Add(obj.Skills[i]);
                        }
                        else 
                        {
                        this.Skills.Add(new clSkill(obj.Skills[i]));
                        }
                    }
                    else
                        this.Skills.Add(null);
                }
            }
            else
                this.Skills = null;
            this.SleepTime = obj.SleepTime;
            this.SleepWish = obj.SleepWish;
            if (obj.Spells != null)
            {
                this.Spells = new List<clSpellData>();
                for (int i = 0; i < obj.Spells.Count; i++)
                {
                    if (obj.Spells[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Spells[i].Static_ObjectID))
                        {
                            this.Spells.Add(obj.Spells[i]);
                        }
                        else 
                        {
                        this.Spells.Add(new clSpellData(obj.Spells[i]));
                        }
                    }
                    else
                        this.Spells.Add(null);
                }
            }
            else
                this.Spells = null;
            this.Stamina = obj.Stamina;
            if (obj.Stats != null)
            {
                this.Stats = new List<clStat>();
                for (int i = 0; i < obj.Stats.Count; i++)
                {
                    if (obj.Stats[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Stats[i].Static_ObjectID))
                        {
                            this.Stats.Add(obj.Stats[i]);
                        }
                        else 
                        {
                        this.Stats.Add(new clStat(obj.Stats[i]));
                        }
                    }
                    else
                        this.Stats.Add(null);
                }
            }
            else
                this.Stats = null;
            // StatusLog is replaced with a copy or the shared instance, not the empty log the
            // field initializer created.
            if (obj.StatusLog != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.StatusLog.Static_ObjectID))
                {
                    this.StatusLog = obj.StatusLog;
                }
                else
                {
                    this.StatusLog = new clStatusLog(obj.StatusLog);
                }
            }
            else
                this.StatusLog = null;
            if (obj.TravelLocation != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.TravelLocation.Static_ObjectID))
                {
                    this.TravelLocation = obj.TravelLocation;
                }
                else
                {
                    this.TravelLocation = new clLocation(obj.TravelLocation);
                }
            }
            else
                this.TravelLocation = null;
            if (obj.TrueName != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.TrueName.Static_ObjectID))
                {
                    this.TrueName = obj.TrueName;
                }
                else
                {
                    this.TrueName = new clCharacterName(obj.TrueName);
                }
            }
            else
                this.TrueName = null;
            // The two systems follow the same share-or-copy rule, so a registered system is shared
            // by the source and every clone.
            if (obj.EffectSystem != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.EffectSystem.Static_ObjectID))
                {
                    this.EffectSystem = obj.EffectSystem;
                }
                else
                {
                    this.EffectSystem = new clEffectSystem(obj.EffectSystem);
                }
            }
            else
                this.EffectSystem = null;
            if (obj.ConditionSystem != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.ConditionSystem.Static_ObjectID))
                {
                    this.ConditionSystem = obj.ConditionSystem;
                }
                else
                {
                    this.ConditionSystem = new clConditionSystem(obj.ConditionSystem);
                }
            }
            else
                this.ConditionSystem = null;
        }

        /// <summary>
        /// Resets the character in place. Scalars go to fixed values (HP 0, HasRoom false, Name and
        /// NickName empty), collections are emptied rather than replaced, and single nested objects
        /// are told to clear themselves rather than being set to null. Null members are skipped,
        /// and the base Clear runs last.
        /// </summary>
        public override void Clear()
        {
            // Clears the referenced object itself rather than dropping the reference. Any other
            // holder of that instance, as CopyFrom and the copy constructor allow, sees the reset
            // too.
            if (Activity != null)
                Activity.Clear();
			if (Books != null)
			{
				// Collections are emptied in place. After CopyFrom, the source character holds the
				// same collection instance and loses its entries as well.
				Books.Clear();
			}
ChatInterval = 0;
			if (Comments != null)
			{
				Comments.Clear();
			}
			if (Conditions != null)
			{
				Conditions.Clear();
			}
			if (Crafts != null)
			{
				Crafts.Clear();
			}
            if (Dress != null)
                Dress.Clear();
// Energy is reset through its property, so OnEnergyChanged fires from Clear.
Energy = 0;
			if (Equipment != null)
			{
				Equipment.Clear();
			}
            if (Face != null)
                Face.Clear();
			if (Gender != null)
				Gender.Clear();
// This is false even though a new character starts with true.
HasRoom = false;
// The reset goes through the property, so OnHealingStatusChanged fires with None as the new value.
HealingStatus = eHealingStatus.None;
			if (HealthHistory != null)
			{
				HealthHistory.Clear();
			}
			if (History != null)
			{
				History.Clear();
			}
            if (HomeLocation != null)
                HomeLocation.Clear();
HP = 0;
Hunger = 0;
			if (ItemEffects != null)
			{
				ItemEffects.Clear();
			}
			if (Items != null)
			{
				Items.Clear();
			}
			if (KnownSpells != null)
			{
				KnownSpells.Clear();
			}
MaxEnergy = 0;
// Both names are set to the empty string rather than null, matching their initial values.
Name = "";
NickName = "";
			if (Origin != null)
			{
				Origin.Clear();
			}
			if (Perks != null)
			{
				Perks.Clear();
			}
            if (Quest != null)
                Quest.Clear();
			if (Relations != null)
			{
				Relations.Clear();
			}
			if (Skills != null)
			{
				Skills.Clear();
			}
SleepTime = 0;
SleepWish = 0;
			if (Spells != null)
			{
				Spells.Clear();
			}
Stamina = 0;
			if (Stats != null)
			{
				Stats.Clear();
			}
            if (StatusLog != null)
                StatusLog.Clear();
if (TravelLocation != null)
    TravelLocation.Clear();
if (TrueName != null)
    TrueName.Clear();
            if (EffectSystem != null)
                EffectSystem.Clear();
            if (ConditionSystem != null)
                ConditionSystem.Clear();
            // The base reset runs only after all of this class's own members have been reset.
            base.Clear();
        }
        /// <summary>
        /// Delegates to the copy constructor, so the result gets a new ID and shares only the
        /// objects registered in ClassCreator.StaticObjects.
        /// </summary>
        public clCharacter Clone()
        {
            return new clCharacter(this);
        }
        /// <summary>
        /// Writes the uncompressed SerializeBin bytes to the path, replacing any existing file
        /// there.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }
        /// <summary>
        /// Works like SerializeToBinFile, but the bytes pass through Utils.CompressData before
        /// being written.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, LogicEngine.Utils.CompressData(this.SerializeBin()));
        }
        /// <summary>
        /// Serializes into a GBufferWriter and returns the buffer contents without passing them
        /// through CompressData. The buffer is disposed when the method returns.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter buffer = new GBufferWriter())
            {
                SerializeBin(buffer);
                // ToArray runs inside the using block, so the bytes are taken before the buffer is
                // disposed.
                return buffer.ToArray();
            }
        }
        /// <summary>
        /// Serializes into a GBufferWriter and returns the bytes after Utils.CompressData has run
        /// on them.
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter buffer = new GBufferWriter())
            {
                SerializeBin(buffer);
                // Compression runs on the finished byte array inside the using block, before the
                // buffer is disposed.
                return Utils.CompressData(buffer.ToArray());
            }
        }
	}
}
