/*
 * Holds the data fields of an origin record and copies, clears and serializes them to bytes. The
 * four text properties look up their strings in TagValues by a tag id, and a per-instance delegate
 * may rewrite each one. The copy constructor builds new lists: elements registered in
 * ClassCreator.StaticObjects are shared, and most others are copied through their own copy
 * constructors. CopyFrom instead makes the target share the source's list objects.
 * SerializeBin(GBufferWriter) writes every field in a fixed order, using markers for null, static
 * and hash-tracked references, and the byte, file and zip methods wrap it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
namespace LogicEngine
{
    public partial class clOrigin:
        BaseObject,
        ISerializeBin
    {
        /// <summary>
        /// Static hook shared by all instances, invoked with each object made by the parameterless
        /// constructor. Objects made through the copy constructor or Clone do not raise it.
        /// </summary>
        public static Action<clOrigin> OnObjectCreated;
        /// <summary>
        /// Constructor method
        /// </summary>
        public clOrigin():base()
        {
            // Runs after base() has finished and after the field initializers, so the handler sees
            // the default lists, chances and Gender.
            if(OnObjectCreated != null)
                 OnObjectCreated(this);
        }
        /// <summary>
        /// Per-instance hook. When set, Name passes the raw tag value through it together with this
        /// object and returns whatever the hook returns.
        /// </summary>
        public DOnGetTagValue<clOrigin> OnGetTag_Name = null;
        /// <summary>
        /// Lookup key passed to TagValues.GetValue. The copy constructor copies it; CopyFrom does
        /// not, so a target filled by CopyFrom keeps its own text keys.
        /// </summary>
        public long Name_TagID = -1051406099447833847;
        public string Name {
            get {
                // The string is looked up on every read and never cached here, so a change in
                // TagValues or in the hook shows up on the next access.
                if(OnGetTag_Name == null) return TagValues.GetValue(Name_TagID); else return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
            }
        }
        public DOnGetTagValue<clOrigin> OnGetTag_FemaleName = null;
        /// <summary>
        /// Same pattern as Name: a tag key read through TagValues, with an optional rewrite hook in
        /// the field above.
        /// </summary>
        public long FemaleName_TagID = -2204327491600933249;
        public string FemaleName {
            get {
                // With OnGetTag_FemaleName unset, this returns the TagValues entry for
                // FemaleName_TagID unchanged.
                if(OnGetTag_FemaleName == null) return TagValues.GetValue(FemaleName_TagID); else return OnGetTag_FemaleName(this, TagValues.GetValue(FemaleName_TagID));
            }
        }
        public DOnGetTagValue<clOrigin> OnGetTag_Text = null;
        /// <summary>
        /// Key for the Text property. The four tag keys are written to the binary stream right
        /// after AbItems, in the order Name, FemaleName, Text, FemaleText.
        /// </summary>
        public long Text_TagID = 7170403992396446814;
        public string Text {
            get {
                if(OnGetTag_Text == null) return TagValues.GetValue(Text_TagID); else return OnGetTag_Text(this, TagValues.GetValue(Text_TagID));
            }
        }
        public DOnGetTagValue<clOrigin> OnGetTag_FemaleText = null;
        public long FemaleText_TagID = 6125736702801162377;
        public string FemaleText {
            get {
                // Same lookup as the other text properties, keyed by FemaleText_TagID and
                // optionally rewritten by OnGetTag_FemaleText.
                if(OnGetTag_FemaleText == null) return TagValues.GetValue(FemaleText_TagID); else return OnGetTag_FemaleText(this, TagValues.GetValue(FemaleText_TagID));
            }
        }
        /// <summary>
        /// Serialized as an Int32 cast of the enum. Clear resets it to Place, the same value as
        /// this initializer.
        /// </summary>
        public eOriginTime Time = eOriginTime.Place;
        /// <summary>
        /// Written as a plain Int32 next to FemalePossChange. Both start at zero and Clear resets
        /// both to zero.
        /// </summary>
        public Int32 Possibility = 0;
        public Int32 FemalePossChange = 0;
        /// <summary>
        /// Defaults to a shared object from Dictionary, but Clear sets it to null, so code that
        /// reads Gender after Clear must allow for null.
        /// </summary>
        public clGender Gender = Dictionary.Gender_Obj.Any;
        /// <summary>
        /// Holds other clOrigin objects. Serializing them recurses into their own SerializeBin
        /// unless they are static or already saved in the same writer.
        /// </summary>
        public List<clOrigin> OriginNeeds = new List<clOrigin>();
        public List<clOrigin> OriginRestrict = new List<clOrigin>();
        public List<clStat> Stats = new List<clStat>();
        /// <summary>
        /// Each Rolls/Chance pair starts at 0 and 100. Clear sets both to 0, so a cleared object
        /// differs from a freshly built one in its Chance values.
        /// </summary>
        public Int32 StatRolls = 0;
        public Int32 StatChance = 100;
        public List<clPerk> Perks = new List<clPerk>();
        public Int32 PerkRolls = 0;
        public Int32 PerkChance = 100;
        public List<clSkill> Skills = new List<clSkill>();
        public Int32 SkillRolls = 0;
        public Int32 SkillChance = 100;
        public List<clCraft> Crafts = new List<clCraft>();
        public Int32 CraftRolls = 0;
        public Int32 CraftChance = 100;
        /// <summary>
        /// Location types here, and in NeedSublocation and NewLocation, are shared by reference in
        /// the copy constructor whether or not they are static.
        /// </summary>
        public List<clLocationType> AllowedLocations = new List<clLocationType>();
        public clLocationType NeedSublocation = null;
        public clBiomeType NeedBiome = null;
        public clLocationType NewLocation = null;
        /// <summary>
        /// Starts as Any, while Clear sets it to Hidden.
        /// </summary>
        public eVisibility TalentState = eVisibility.Any;
        public bool TalentRevealed = false;
        /// <summary>
        /// Starts true, while Clear sets it to false.
        /// </summary>
        public bool Proceed = true;
        public List<clFacePartProbability> FaceParts = new List<clFacePartProbability>();
        /// <summary>
        /// The three group lists hold enum values. They are copied value by value and serialized as
        /// bare Int32s with no per-element null marker.
        /// </summary>
        public List<eOriginGroup> Groups = new List<eOriginGroup>();
        public List<eOriginGroup> RestrictedGroups = new List<eOriginGroup>();
        public List<eOriginGroup> NeedGroups = new List<eOriginGroup>();
        /// <summary>
        /// Get a list of all field for current object.
        /// </summary>
        /// <param name="list">List object where method will put all items.</param>
        public override void GetFieldList(List<Object> list, bool goInDeep = false)
        {
            // Always passes false to the base, so a caller's goInDeep request is not forwarded
            // from this override.
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<Object> list, bool goInDeep = false)
        {
            // Unlike GetFieldList, this forwards the caller's goInDeep flag unchanged.
            base.GetAbilityFieldList(list, goInDeep);
        }
        /// <summary>
        /// Describes minimum amount of parameter;
        /// </summary>
        public List<clStat> MinStats = new List<clStat>();
        /// <summary>
        /// Describes maximum amount of parameter; example: stat = 56; MinStat = 45; MaxStat = 55; than result = 55; Prevents stat growth
        /// </summary>
        public List<clStat> MaxStats = new List<clStat>();
        /// <summary>
        /// The Item fields are declared here but serialized right after NeedGroups. A reader must
        /// follow the write order in SerializeBin, not the declaration order.
        /// </summary>
        public Int32 ItemRolls = 0;
        public Int32 ItemChance = 100;
        public List<clLoot> Items = new List<clLoot>();
        /// <summary>
        /// Serialized on its own between the Items list and the Conditions list.
        /// </summary>
        public Int32 MoodChange = 0;
        /// <summary>
        /// The list of origin conditions;
        /// </summary>
        public List<clCondition> Conditions = new List<clCondition>();
        /// <summary>
        /// Serialized right after the Conditions list and before MinStats and MaxStats, which close
        /// the stream.
        /// </summary>
        public Int32 ConditionRolls = 0;
        public Int32 ConditionChance = 100;
        ~clOrigin() 
        {
         }
        /// <summary>
        /// Overwrites this object's fields by plain assignment. Every list, and AbItems, afterwards
        /// refers to the very same list object as obj, so adding to or clearing a list through
        /// either object changes it for both. ID is taken over too, while the four tag keys stay as
        /// they were.
        /// </summary>
        public void CopyFrom(clOrigin obj)
        {
            // A null source leaves this object unchanged.
            if (obj == null) return;
            // The identity is copied as well, so after the call both objects carry the same ID.
            // Clone gets a fresh one instead.
            ID = obj.ID;
            AbItems = obj.AbItems;
            Time = obj.Time;
            Possibility = obj.Possibility;
            FemalePossChange = obj.FemalePossChange;
            Gender = obj.Gender;
            // Reference assignment: OriginNeeds and the lists below become shared with obj rather
            // than duplicated. Clear on either object would empty them for both.
            OriginNeeds = obj.OriginNeeds;
            OriginRestrict = obj.OriginRestrict;
            Stats = obj.Stats;
            StatRolls = obj.StatRolls;
            StatChance = obj.StatChance;
            Perks = obj.Perks;
            PerkRolls = obj.PerkRolls;
            PerkChance = obj.PerkChance;
            Skills = obj.Skills;
            SkillRolls = obj.SkillRolls;
            SkillChance = obj.SkillChance;
            Crafts = obj.Crafts;
            CraftRolls = obj.CraftRolls;
            CraftChance = obj.CraftChance;
            AllowedLocations = obj.AllowedLocations;
            NeedSublocation = obj.NeedSublocation;
            NeedBiome = obj.NeedBiome;
            NewLocation = obj.NewLocation;
            TalentState = obj.TalentState;
            TalentRevealed = obj.TalentRevealed;
            Proceed = obj.Proceed;
            FaceParts = obj.FaceParts;
            Groups = obj.Groups;
            RestrictedGroups = obj.RestrictedGroups;
            NeedGroups = obj.NeedGroups;
            ItemRolls = obj.ItemRolls;
            ItemChance = obj.ItemChance;
            Items = obj.Items;
            MoodChange = obj.MoodChange;
            Conditions = obj.Conditions;
            ConditionRolls = obj.ConditionRolls;
            ConditionChance = obj.ConditionChance;
            MinStats = obj.MinStats;
            MaxStats = obj.MaxStats;
        }
        /// <summary>
        /// Builds an independent copy with a new ID and new list objects. Each non-null element is
        /// either shared or rebuilt by its type's copy constructor, depending on the type and on
        /// whether it is registered in ClassCreator.StaticObjects. Null elements are kept as null
        /// entries, so list lengths and positions match the source.
        /// </summary>
        public clOrigin(clOrigin obj)
        {
            // With a null source the body is skipped, so the object keeps its field-initializer
            // defaults: empty lists, Gender from Dictionary, chances of 100.
            if (obj == null) return;
            // A fresh identifier rather than obj.ID, so the copy and the source do not collide
            // where IDs are compared.
            ID = Uin.NewUIN;
            // A null AbItems in the source yields null here, not an empty list. The serializer
            // keeps this difference by writing -1 for null and 0 for empty.
            if (obj.AbItems != null)
            {
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < obj.AbItems.Count; i++)
                {
                    if (obj.AbItems[i] != null)
                    {
                        // Registered static objects are shared by reference so that copies keep
                        // pointing at the one registered instance.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            // Unregistered ability items get their own copy, so changing the
                            // copy's item leaves the source's item unchanged.
                            AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
                    }
                    else
                        AbItems.Add(null);
                }
            }
            else
                AbItems = null;
            // Copies the text keys, so the copy resolves the same strings. The hook delegates are
            // not copied and start out null.
            Name_TagID = obj.Name_TagID;
            FemaleName_TagID = obj.FemaleName_TagID;
            Text_TagID = obj.Text_TagID;
            FemaleText_TagID = obj.FemaleText_TagID;
            Time = obj.Time;
            Possibility = obj.Possibility;
            FemalePossChange = obj.FemalePossChange;
            // Both branches assign the same reference, so a non-null Gender is shared with the
            // source whether or not it is registered.
            if (obj.Gender != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Gender.Static_ObjectID))
                {
                    Gender = obj.Gender;
                }
                else
                {
                    Gender = obj.Gender;
                }
            }
            else
                Gender = null;
            // A new list is made, but both branches add the source element itself, so each
            // referenced origin is shared. Only the list container is independent.
            if (obj.OriginNeeds != null)
            {
                OriginNeeds = new List<clOrigin>();
                for (int i = 0; i < obj.OriginNeeds.Count; i++)
                {
                    if (obj.OriginNeeds[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.OriginNeeds[i].Static_ObjectID))
                        {
                            OriginNeeds.Add(obj.OriginNeeds[i]);
                        }
                        else
                        {
                            OriginNeeds.Add(obj.OriginNeeds[i]);
                        }
                    }
                    else
                        OriginNeeds.Add(null);
                }
            }
            else
                OriginNeeds = null;
            // Same as OriginNeeds: a new list holding the source's own origin objects.
            if (obj.OriginRestrict != null)
            {
                OriginRestrict = new List<clOrigin>();
                for (int i = 0; i < obj.OriginRestrict.Count; i++)
                {
                    if (obj.OriginRestrict[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.OriginRestrict[i].Static_ObjectID))
                        {
                            OriginRestrict.Add(obj.OriginRestrict[i]);
                        }
                        else
                        {
                            OriginRestrict.Add(obj.OriginRestrict[i]);
                        }
                    }
                    else
                        OriginRestrict.Add(null);
                }
            }
            else
                OriginRestrict = null;
            // Stats are copied in depth unless static. For example, an unregistered stat becomes a
            // new clStat, so changing the copy's stat does not affect the source.
            if (obj.Stats != null)
            {
                Stats = new List<clStat>();
                for (int i = 0; i < obj.Stats.Count; i++)
                {
                    if (obj.Stats[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Stats[i].Static_ObjectID))
                        {
                            Stats.Add(obj.Stats[i]);
                        }
                        else
                        {
                            // Per-element copy through clStat's copy constructor. MinStats and
                            // MaxStats below use the same rule.
                            Stats.Add(new clStat(obj.Stats[i]));
                        }
                    }
                    else
                        Stats.Add(null);
                }
            }
            else
                Stats = null;
            // Plain value copies. Each Rolls/Chance pair follows its list here, matching the order
            // SerializeBin uses for those pairs.
            StatRolls = obj.StatRolls;
            StatChance = obj.StatChance;
            if (obj.Perks != null)
            {
                Perks = new List<clPerk>();
                for (int i = 0; i < obj.Perks.Count; i++)
                {
                    if (obj.Perks[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Perks[i].Static_ObjectID))
                        {
                            Perks.Add(obj.Perks[i]);
                        }
                        else
                        {
                            Perks.Add(new clPerk(obj.Perks[i]));
                        }
                    }
                    else
                        Perks.Add(null);
                }
            }
            else
                Perks = null;
            PerkRolls = obj.PerkRolls;
            PerkChance = obj.PerkChance;
            if (obj.Skills != null)
            {
                Skills = new List<clSkill>();
                for (int i = 0; i < obj.Skills.Count; i++)
                {
                    if (obj.Skills[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Skills[i].Static_ObjectID))
                        {
                            Skills.Add(obj.Skills[i]);
                        }
                        else
                        {
                            Skills.Add(new clSkill(obj.Skills[i]));
                        }
                    }
                    else
                        Skills.Add(null);
                }
            }
            else
                Skills = null;
            SkillRolls = obj.SkillRolls;
            SkillChance = obj.SkillChance;
            if (obj.Crafts != null)
            {
                Crafts = new List<clCraft>();
                for (int i = 0; i < obj.Crafts.Count; i++)
                {
                    if (obj.Crafts[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Crafts[i].Static_ObjectID))
                        {
                            Crafts.Add(obj.Crafts[i]);
                        }
                        else
                        {
                            Crafts.Add(new clCraft(obj.Crafts[i]));
                        }
                    }
                    else
                        Crafts.Add(null);
                }
            }
            else
                Crafts = null;
            CraftRolls = obj.CraftRolls;
            CraftChance = obj.CraftChance;
            // A new list, but every location type in it is the source's own object, since both
            // branches add the same reference.
            if (obj.AllowedLocations != null)
            {
                AllowedLocations = new List<clLocationType>();
                for (int i = 0; i < obj.AllowedLocations.Count; i++)
                {
                    if (obj.AllowedLocations[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AllowedLocations[i].Static_ObjectID))
                        {
                            AllowedLocations.Add(obj.AllowedLocations[i]);
                        }
                        else
                        {
                            AllowedLocations.Add(obj.AllowedLocations[i]);
                        }
                    }
                    else
                        AllowedLocations.Add(null);
                }
            }
            else
                AllowedLocations = null;
            // Single references NeedSublocation, NeedBiome and NewLocation follow the Gender
            // pattern: null stays null, and otherwise the source object is shared.
            if (obj.NeedSublocation != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.NeedSublocation.Static_ObjectID))
                {
                    NeedSublocation = obj.NeedSublocation;
                }
                else
                {
                    NeedSublocation = obj.NeedSublocation;
                }
            }
            else
                NeedSublocation = null;
            if (obj.NeedBiome != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.NeedBiome.Static_ObjectID))
                {
                    NeedBiome = obj.NeedBiome;
                }
                else
                {
                    NeedBiome = obj.NeedBiome;
                }
            }
            else
                NeedBiome = null;
            if (obj.NewLocation != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.NewLocation.Static_ObjectID))
                {
                    NewLocation = obj.NewLocation;
                }
                else
                {
                    NewLocation = obj.NewLocation;
                }
            }
            else
                NewLocation = null;
            TalentState = obj.TalentState;
            TalentRevealed = obj.TalentRevealed;
            Proceed = obj.Proceed;
            // Face-part probabilities are rebuilt through their copy constructor unless registered
            // as static.
            if (obj.FaceParts != null)
            {
                FaceParts = new List<clFacePartProbability>();
                for (int i = 0; i < obj.FaceParts.Count; i++)
                {
                    if (obj.FaceParts[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.FaceParts[i].Static_ObjectID))
                        {
                            FaceParts.Add(obj.FaceParts[i]);
                        }
                        else
                        {
                            FaceParts.Add(new clFacePartProbability(obj.FaceParts[i]));
                        }
                    }
                    else
                        FaceParts.Add(null);
                }
            }
            else
                FaceParts = null;
            // Enum values, so copying each element gives a list that is fully independent of the
            // source.
            if (obj.Groups != null)
            {
                Groups = new List<eOriginGroup>();
                for (int i = 0; i < obj.Groups.Count; i++)
                {
                    Groups.Add(obj.Groups[i]);
                }
            }
            else
                Groups = null;
            if (obj.RestrictedGroups != null)
            {
                RestrictedGroups = new List<eOriginGroup>();
                for (int i = 0; i < obj.RestrictedGroups.Count; i++)
                {
                    RestrictedGroups.Add(obj.RestrictedGroups[i]);
                }
            }
            else
                RestrictedGroups = null;
            if (obj.NeedGroups != null)
            {
                NeedGroups = new List<eOriginGroup>();
                for (int i = 0; i < obj.NeedGroups.Count; i++)
                {
                    NeedGroups.Add(obj.NeedGroups[i]);
                }
            }
            else
                NeedGroups = null;
            // Copied with the same static-or-copy rule as Stats, keeping null entries in place.
            if (obj.MinStats != null)
            {
                MinStats = new List<clStat>();
                for (int i = 0; i < obj.MinStats.Count; i++)
                {
                    if (obj.MinStats[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.MinStats[i].Static_ObjectID))
                        {
                            MinStats.Add(obj.MinStats[i]);
                        }
                        else
                        {
                            MinStats.Add(new clStat(obj.MinStats[i]));
                        }
                    }
                    else
                        MinStats.Add(null);
                }
            }
            else
                MinStats = null;
            if (obj.MaxStats != null)
            {
                MaxStats = new List<clStat>();
                for (int i = 0; i < obj.MaxStats.Count; i++)
                {
                    if (obj.MaxStats[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.MaxStats[i].Static_ObjectID))
                        {
                            MaxStats.Add(obj.MaxStats[i]);
                        }
                        else
                        {
                            MaxStats.Add(new clStat(obj.MaxStats[i]));
                        }
                    }
                    else
                        MaxStats.Add(null);
                }
            }
            else
                MaxStats = null;
            ItemRolls = obj.ItemRolls;
            ItemChance = obj.ItemChance;
            // Loot entries are duplicated through clLoot's copy constructor unless they are
            // registered static objects.
            if (obj.Items != null)
            {
                Items = new List<clLoot>();
                for (int i = 0; i < obj.Items.Count; i++)
                {
                    if (obj.Items[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Items[i].Static_ObjectID))
                        {
                            Items.Add(obj.Items[i]);
                        }
                        else
                        {
                            Items.Add(new clLoot(obj.Items[i]));
                        }
                    }
                    else
                        Items.Add(null);
                }
            }
            else
                Items = null;
            MoodChange = obj.MoodChange;
            // Conditions are duplicated through clCondition's copy constructor unless static. The
            // Roll and Chance values are copied after the list.
            if (obj.Conditions != null)
            {
                Conditions = new List<clCondition>();
                for (int i = 0; i < obj.Conditions.Count; i++)
                {
                    if (obj.Conditions[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Conditions[i].Static_ObjectID))
                        {
                            Conditions.Add(obj.Conditions[i]);
                        }
                        else
                        {
                            Conditions.Add(new clCondition(obj.Conditions[i]));
                        }
                    }
                    else
                        Conditions.Add(null);
                }
            }
            else
                Conditions = null;
            ConditionRolls = obj.ConditionRolls;
            ConditionChance = obj.ConditionChance;
        }
        /// <summary>
        /// Resets this object's data and then calls base.Clear. List fields are emptied in place
        /// rather than replaced with new lists, and a null list is left null.
        /// </summary>
        public override void Clear()
        {
            // Value fields go back to zero or fixed values. Time and Possibility match their
            // initializers, but the Chance fields do not.
            Time = eOriginTime.Place;
            Possibility = 0;
            FemalePossChange = 0;
            // Referenced objects are detached rather than cleared. Gender defaults to
            // Dictionary.Gender_Obj.Any, and the location fields may be shared, so clearing them
            // would reach every holder of those objects.
            Gender = null;
            // Clear() on a shared list also empties it for any other holder, such as an object
            // filled by CopyFrom from this one.
            if (OriginNeeds != null)
            {
                OriginNeeds.Clear();
            }
            if (OriginRestrict != null)
            {
                OriginRestrict.Clear();
            }
            if (Stats != null)
            {
                Stats.Clear();
            }
            StatRolls = 0;
            // Zero here, where the initializer is 100. A cleared object therefore does not return
            // to the state a new instance starts in.
            StatChance = 0;
            if (Perks != null)
            {
                Perks.Clear();
            }
            PerkRolls = 0;
            PerkChance = 0;
            if (Skills != null)
            {
                Skills.Clear();
            }
            SkillRolls = 0;
            SkillChance = 0;
            if (Crafts != null)
            {
                Crafts.Clear();
            }
            CraftRolls = 0;
            CraftChance = 0;
            if (AllowedLocations != null)
            {
                AllowedLocations.Clear();
            }
            // The three location references are detached by setting them to null. The objects
            // themselves are left untouched.
            NeedSublocation = null;
            NeedBiome = null;
            NewLocation = null;
            // Hidden differs from the initializer value Any, so a cleared object and a new one
            // differ here.
            TalentState = eVisibility.Hidden;
            TalentRevealed = false;
            // Set to false, while a new instance starts with true.
            Proceed = false;
            if (FaceParts != null)
            {
                FaceParts.Clear();
            }
            if (Groups != null)
            {
                Groups.Clear();
            }
            if (RestrictedGroups != null)
            {
                RestrictedGroups.Clear();
            }
            if (NeedGroups != null)
            {
                NeedGroups.Clear();
            }
            if (MinStats != null)
            {
                MinStats.Clear();
            }
            if (MaxStats != null)
            {
                MaxStats.Clear();
            }
            ItemRolls = 0;
            ItemChance = 0;
            if (Items != null)
            {
                Items.Clear();
            }
            MoodChange = 0;
            if (Conditions != null)
            {
                Conditions.Clear();
            }
            ConditionRolls = 0;
            ConditionChance = 0;
            // The base reset runs last, after all of this class's own fields have been reset.
            base.Clear();

         }        public clOrigin Clone()
        {
            // Delegates to the copy constructor, so the clone gets a new ID from Uin.NewUIN, new
            // lists, and shared static elements.
            return new clOrigin(this);
        }
                public override void SerializeToBinFile(string fileName)
        {
            // Writes the uncompressed SerializeBin bytes to the file, replacing any existing file
            // with that name.
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            // Same bytes as SerializeToBinFile, but passed through Utils.CompressData before
            // writing.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        public override byte[] SerializeBin()
        {
            // Declared outside the using block so the bytes can be returned after the writer is
            // disposed.
            byte[] res;
            using(GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // The bytes are taken inside the using block, before the writer is disposed when
                // the block ends.
                res = bw.ToArray();
            }
            return res;
        }
        public override byte[] SerializeBinZip()
        {
            byte[] res;
            using(GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // Compresses the full uncompressed stream. Reading it back means decompressing
                // first and then reading in SerializeBin order.
                res = Utils.CompressData(bw.ToArray());
            }
            return res;
        }
        /// <summary>
        /// Writes this object's data to bw in a fixed order that any reader must follow. Object
        /// references use one scheme: -1 for null, -2 followed by Static_ObjectID for static
        /// objects, or the HashID followed by the object's full body the first time that hash is
        /// saved in this writer. Lists first write their count, or -1 when the list itself is null.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // A leading type-name string, ahead of the ID and all fields, that identifies the
            // record kind in the stream.
            bw.Write("clOrigin");
            // The ID comes before every field, so it is the first value after the type name.
            bw.Write(ID);
            // A null list is written as -1, while an empty list is written as 0 with nothing after
            // it. The two cases stay distinct in the stream.
            if(AbItems == null)
            	bw.Write((Int32)(-1));
            else
            {
                // The count comes first, so a reader knows how many element entries follow.
                bw.Write((Int32)AbItems.Count);
                for (int a = 0; a < AbItems.Count; a++)
                {
                    // A null element takes one Int32, -1, so positions inside the list are
                    // preserved.
                    if(AbItems[a] == null)
            			bw.Write((Int32)(-1));
                    else if(AbItems[a].Static_ObjectID != 0)
                    {
                        // A nonzero Static_ObjectID marks a registered object. Only the marker and
                        // the id are written, and its body is not.
                        bw.Write((Int32)(-2));
                        bw.Write(AbItems[a].Static_ObjectID);
                    }
                    else
                    {
                        // Non-static objects are identified by HashID. The hash is always written,
                        // and the body follows only if the writer has not yet saved that hash.
                        Int32 hashId = AbItems[a].HashID;
                        bw.Write(hashId);
                        // The empty branch means an object already saved in this writer is written
                        // as its hash alone. For example, a non-static clStat held in both Stats
                        // and MinStats is written in full once under Stats, and only as its hash
                        // under MinStats.
                        if(bw.ContainSavedObject(hashId))
                        {
                        }
                        else
                        {
                            // The hash is registered before the body is written. A reference to
                            // the same hash met while the body is being written, and already
                            // reported as saved, is then written as the hash only.
                            bw.AddToSaveObject(hashId);
                            AbItems[a].SerializeBin(bw);
                        }
                    }
                }
            }
            // Only the tag keys are stored, not the resolved strings. A reader gets text back by
            // looking the keys up again.
            bw.Write(Name_TagID);
            bw.Write(FemaleName_TagID);
            bw.Write(Text_TagID);
            bw.Write(FemaleText_TagID);
            // Enums are stored as their Int32 values.
            bw.Write((Int32)Time);
            bw.Write(Possibility);
            bw.Write(FemalePossChange);
            // A single reference uses the same scheme as a list element but has no count in front
            // of it.
            if(Gender == null)
            	bw.Write((Int32)(-1));
            else if(Gender.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2));
                bw.Write(Gender.Static_ObjectID);
            }
            else
            {
                Int32 hashId = Gender.HashID;
                bw.Write(hashId);
                if(bw.ContainSavedObject(hashId))
                {
                }
                else
                {
                    bw.AddToSaveObject(hashId);
                    Gender.SerializeBin(bw);
                }
            }
            // Origins that this origin needs are written with the reference scheme. A non-static
            // origin not yet saved in this writer recurses into its own SerializeBin.
            if(OriginNeeds == null)
            	bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)OriginNeeds.Count);
                for (int a = 0; a < OriginNeeds.Count; a++)
                {
                    if(OriginNeeds[a] == null)
            			bw.Write((Int32)(-1));
                    else if(OriginNeeds[a].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(OriginNeeds[a].Static_ObjectID);
                    }
                    else
                    {
                        Int32 hashId = OriginNeeds[a].HashID;
                        bw.Write(hashId);
                        if(bw.ContainSavedObject(hashId))
                        {
                        }
                        else
                        {
                            bw.AddToSaveObject(hashId);
                            // Nested origins write their own type-name header and fields here,
                            // inside this object's stream.
                            OriginNeeds[a].SerializeBin(bw);
                        }
                    }
                }
            }
            if(OriginRestrict == null)
            	bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)OriginRestrict.Count);
                for (int a = 0; a < OriginRestrict.Count; a++)
                {
                    if(OriginRestrict[a] == null)
            			bw.Write((Int32)(-1));
                    else if(OriginRestrict[a].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(OriginRestrict[a].Static_ObjectID);
                    }
                    else
                    {
                        Int32 hashId = OriginRestrict[a].HashID;
                        bw.Write(hashId);
                        if(bw.ContainSavedObject(hashId))
                        {
                        }
                        else
                        {
                            bw.AddToSaveObject(hashId);
                            OriginRestrict[a].SerializeBin(bw);
                        }
                    }
                }
            }
            // Stats use the list scheme. StatRolls and StatChance follow directly after the list.
            if(Stats == null)
            	bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)Stats.Count);
                for (int a = 0; a < Stats.Count; a++)
                {
                    if(Stats[a] == null)
            			bw.Write((Int32)(-1));
                    else if(Stats[a].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(Stats[a].Static_ObjectID);
                    }
                    else
                    {
                        Int32 hashId = Stats[a].HashID;
                        bw.Write(hashId);
                        if(bw.ContainSavedObject(hashId))
                        {
                        }
                        else
                        {
                            bw.AddToSaveObject(hashId);
                            Stats[a].SerializeBin(bw);
                        }
                    }
                }
            }
            // Each Rolls/Chance pair is written right after its list. Items and Conditions later
            // follow the same pattern, except that ItemRolls and ItemChance come before the Items
            // list.
            bw.Write(StatRolls);
            bw.Write(StatChance);
            if(Perks == null)
            	bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)Perks.Count);
                for (int a = 0; a < Perks.Count; a++)
                {
                    if(Perks[a] == null)
            			bw.Write((Int32)(-1));
                    else if(Perks[a].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(Perks[a].Static_ObjectID);
                    }
                    else
                    {
                        Int32 hashId = Perks[a].HashID;
                        bw.Write(hashId);
                        if(bw.ContainSavedObject(hashId))
                        {
                        }
                        else
                        {
                            bw.AddToSaveObject(hashId);
                            Perks[a].SerializeBin(bw);
                        }
                    }
                }
            }
            bw.Write(PerkRolls);
            bw.Write(PerkChance);
            if(Skills == null)
            	bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)Skills.Count);
                for (int a = 0; a < Skills.Count; a++)
                {
                    if(Skills[a] == null)
            			bw.Write((Int32)(-1));
                    else if(Skills[a].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(Skills[a].Static_ObjectID);
                    }
                    else
                    {
                        Int32 hashId = Skills[a].HashID;
                        bw.Write(hashId);
                        if(bw.ContainSavedObject(hashId))
                        {
                        }
                        else
                        {
                            bw.AddToSaveObject(hashId);
                            Skills[a].SerializeBin(bw);
                        }
                    }
                }
            }
            bw.Write(SkillRolls);
            bw.Write(SkillChance);
            if(Crafts == null)
            	bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)Crafts.Count);
                for (int a = 0; a < Crafts.Count; a++)
                {
                    if(Crafts[a] == null)
            			bw.Write((Int32)(-1));
                    else if(Crafts[a].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(Crafts[a].Static_ObjectID);
                    }
                    else
                    {
                        Int32 hashId = Crafts[a].HashID;
                        bw.Write(hashId);
                        if(bw.ContainSavedObject(hashId))
                        {
                        }
                        else
                        {
                            bw.AddToSaveObject(hashId);
                            Crafts[a].SerializeBin(bw);
                        }
                    }
                }
            }
            bw.Write(CraftRolls);
            bw.Write(CraftChance);
            if(AllowedLocations == null)
            	bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)AllowedLocations.Count);
                for (int a = 0; a < AllowedLocations.Count; a++)
                {
                    if(AllowedLocations[a] == null)
            			bw.Write((Int32)(-1));
                    else if(AllowedLocations[a].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(AllowedLocations[a].Static_ObjectID);
                    }
                    else
                    {
                        Int32 hashId = AllowedLocations[a].HashID;
                        bw.Write(hashId);
                        if(bw.ContainSavedObject(hashId))
                        {
                        }
                        else
                        {
                            bw.AddToSaveObject(hashId);
                            AllowedLocations[a].SerializeBin(bw);
                        }
                    }
                }
            }
            // NeedSublocation, NeedBiome and NewLocation are written in that order as single
            // references.
            if(NeedSublocation == null)
            	bw.Write((Int32)(-1));
            else if(NeedSublocation.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2));
                bw.Write(NeedSublocation.Static_ObjectID);
            }
            else
            {
                Int32 hashId = NeedSublocation.HashID;
                bw.Write(hashId);
                if(bw.ContainSavedObject(hashId))
                {
                }
                else
                {
                    bw.AddToSaveObject(hashId);
                    NeedSublocation.SerializeBin(bw);
                }
            }
            if(NeedBiome == null)
            	bw.Write((Int32)(-1));
            else if(NeedBiome.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2));
                bw.Write(NeedBiome.Static_ObjectID);
            }
            else
            {
                Int32 hashId = NeedBiome.HashID;
                bw.Write(hashId);
                if(bw.ContainSavedObject(hashId))
                {
                }
                else
                {
                    bw.AddToSaveObject(hashId);
                    NeedBiome.SerializeBin(bw);
                }
            }
            if(NewLocation == null)
            	bw.Write((Int32)(-1));
            else if(NewLocation.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2));
                bw.Write(NewLocation.Static_ObjectID);
            }
            else
            {
                Int32 hashId = NewLocation.HashID;
                bw.Write(hashId);
                if(bw.ContainSavedObject(hashId))
                {
                }
                else
                {
                    bw.AddToSaveObject(hashId);
                    NewLocation.SerializeBin(bw);
                }
            }
            // The talent state and the two flags follow the location references: the enum as an
            // Int32, then the two booleans.
            bw.Write((Int32)TalentState);
            bw.Write(TalentRevealed);
            bw.Write(Proceed);
            // Face parts use the full reference scheme, so a non-static entry already saved in
            // this writer appears as its hash only.
            if(FaceParts == null)
            	bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)FaceParts.Count);
                for (int a = 0; a < FaceParts.Count; a++)
                {
                    if(FaceParts[a] == null)
            			bw.Write((Int32)(-1));
                    else if(FaceParts[a].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(FaceParts[a].Static_ObjectID);
                    }
                    else
                    {
                        Int32 hashId = FaceParts[a].HashID;
                        bw.Write(hashId);
                        if(bw.ContainSavedObject(hashId))
                        {
                        }
                        else
                        {
                            bw.AddToSaveObject(hashId);
                            FaceParts[a].SerializeBin(bw);
                        }
                    }
                }
            }
            // Group lists hold enum values, so they have a count, or -1 when null, and then one
            // Int32 per value, with no markers.
            if(Groups == null)
            	bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)Groups.Count);
                for (int a = 0; a < Groups.Count; a++)
                {
                    // Each enum value is cast to Int32. A list holding 2 groups writes 2 followed
                    // by the two values.
                    bw.Write((Int32)Groups[a]);
                }
            }
            if(RestrictedGroups == null)
            	bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)RestrictedGroups.Count);
                for (int a = 0; a < RestrictedGroups.Count; a++)
                {
                    bw.Write((Int32)RestrictedGroups[a]);
                }
            }
            if(NeedGroups == null)
            	bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)NeedGroups.Count);
                for (int a = 0; a < NeedGroups.Count; a++)
                {
                    bw.Write((Int32)NeedGroups[a]);
                }
            }
            // Item roll settings are written before the Items list, not after it as with the other
            // Rolls/Chance pairs.
            bw.Write(ItemRolls);
            bw.Write(ItemChance);
            if(Items == null)
            	bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)Items.Count);
                for (int a = 0; a < Items.Count; a++)
                {
                    if(Items[a] == null)
            			bw.Write((Int32)(-1));
                    else if(Items[a].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(Items[a].Static_ObjectID);
                    }
                    else
                    {
                        Int32 hashId = Items[a].HashID;
                        bw.Write(hashId);
                        if(bw.ContainSavedObject(hashId))
                        {
                        }
                        else
                        {
                            bw.AddToSaveObject(hashId);
                            Items[a].SerializeBin(bw);
                        }
                    }
                }
            }
            // MoodChange sits between the Items list and the Conditions list.
            bw.Write(MoodChange);
            if(Conditions == null)
            	bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)Conditions.Count);
                for (int a = 0; a < Conditions.Count; a++)
                {
                    if(Conditions[a] == null)
            			bw.Write((Int32)(-1));
                    else if(Conditions[a].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(Conditions[a].Static_ObjectID);
                    }
                    else
                    {
                        Int32 hashId = Conditions[a].HashID;
                        bw.Write(hashId);
                        if(bw.ContainSavedObject(hashId))
                        {
                        }
                        else
                        {
                            bw.AddToSaveObject(hashId);
                            Conditions[a].SerializeBin(bw);
                        }
                    }
                }
            }
            // Condition roll settings follow the Conditions list, as with stats, perks, skills and
            // crafts.
            bw.Write(ConditionRolls);
            bw.Write(ConditionChance);
            // MinStats and then MaxStats are the last values. The stream ends after the MaxStats
            // entries.
            if(MinStats == null)
            	bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)MinStats.Count);
                for (int a = 0; a < MinStats.Count; a++)
                {
                    if(MinStats[a] == null)
            			bw.Write((Int32)(-1));
                    else if(MinStats[a].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(MinStats[a].Static_ObjectID);
                    }
                    else
                    {
                        Int32 hashId = MinStats[a].HashID;
                        bw.Write(hashId);
                        if(bw.ContainSavedObject(hashId))
                        {
                        }
                        else
                        {
                            bw.AddToSaveObject(hashId);
                            MinStats[a].SerializeBin(bw);
                        }
                    }
                }
            }
            // The last field written. Nothing follows the final MaxStats entry.
            if(MaxStats == null)
            	bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)MaxStats.Count);
                for (int a = 0; a < MaxStats.Count; a++)
                {
                    if(MaxStats[a] == null)
            			bw.Write((Int32)(-1));
                    else if(MaxStats[a].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(MaxStats[a].Static_ObjectID);
                    }
                    else
                    {
                        Int32 hashId = MaxStats[a].HashID;
                        bw.Write(hashId);
                        if(bw.ContainSavedObject(hashId))
                        {
                        }
                        else
                        {
                            bw.AddToSaveObject(hashId);
                            MaxStats[a].SerializeBin(bw);
                        }
                    }
                }
            }
        }
                /// <summary>
                /// File wrapper around SerializeBinVersionSafe, writing uncompressed bytes and
                /// replacing an existing file.
                /// </summary>
                public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            // Compresses the SerializeBinVersionSafe bytes with Utils.CompressData before writing
            // them to the file.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        /// <summary>
        /// Builds a fresh writer, fills it through the SerializeBinVersionSafe(GBufferWriter)
        /// overload and returns its bytes.
        /// </summary>
        public override byte[] SerializeBinVersionSafe()
        {
            byte[] res;
            using(GBufferWriter bw = new GBufferWriter())
            {
                // This output comes from the SerializeBinVersionSafe(GBufferWriter) overload, not
                // from SerializeBin.
                SerializeBinVersionSafe(bw);
                res = bw.ToArray();
            }
            return res;
        }
        public override byte[] SerializeBinVersionSafeZip()
        {
            byte[] res;
            using(GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                // Compression is applied to the whole stream inside the using block, before the
                // writer is disposed.
                res = Utils.CompressData(bw.ToArray());
            }
            return res;
        }
    }
}
