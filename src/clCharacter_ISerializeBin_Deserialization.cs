/*
 * Rebuilds a clCharacter from a binary buffer in one of two formats. DeserializeBin reads a
 * positional stream of scalars, strings, nested objects and collections, where each nested object
 * uses the shared int marker scheme and each collection is preceded by an int count in which -1
 * means null. The reader br carries state through the whole call tree: its position and its table
 * of objects already read, which nested DeserializeBin calls also add to, so an instance
 * referenced twice in the graph comes back as one object. The version-safe path instead reads a
 * field count and then, for each field, an id, a name and an end position, hands the field to a
 * ReadField handler and skips fields it has no handler for. The byte[] and file entry points skip
 * one leading string before the body, while the GBufferReader overloads expect the reader to be
 * past it already.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace LogicEngine
{
    public partial class clCharacter : BaseObject, ISerializeBin, ILoggable
    {
        /// <summary>
        /// Reads the character in a fixed field order with no field tags, so every read here must
        /// match the writer's order and types exactly. One misplaced read shifts every later field.
        /// References use an int marker: -1 means null, and -2 means a shared static object looked
        /// up by its saved id. An index already seen in this stream means the same instance is
        /// reused. Any other index is followed by a type name and that object's body.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            // sInd holds each reference marker and cnt each collection count; both are reused for
            // every field below, so each is reassigned by a read before it is tested.
            int sInd = 0;
            int cnt = 0;
            // ID comes first and has no marker of its own, unlike the object fields, so it is
            // never null-checked.
            ID = br.ReadInt64();
            // Counts are signed: -1 gives a null collection and 0 gives an empty one, so a saved
            // empty list comes back empty, not null. Any other negative count skips the loop and
            // also yields an empty collection.
            cnt = br.ReadInt32();
            if (cnt == -1) { AbItems = null; }
            else
            {
                // A fresh list replaces whatever AbItems held, so running DeserializeBin on an
                // object that already has data does not merge old entries with loaded ones.
                AbItems = new List<clAbilityItem>();
                for (int i = 0; i < cnt; i++)
                {
                    // Each element carries its own marker and goes through the same four-way test
                    // as a single reference, so one list may mix nulls, static objects, repeated
                    // instances and new ones.
                    sInd = br.ReadInt32(); clAbilityItem val;
                    if (sInd == -1) { val = null; }
                    else if (sInd == -2)
                    {
                        long savedId = br.ReadInt64();
                        // The static lookup gives null both when the saved id is 0 and when
                        // nothing is registered under it; the id is read in either case, so the
                        // stream stays aligned. A registered object of another type makes the
                        // direct cast throw.
                        if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) val = (clAbilityItem)ClassCreator.StaticObjects[savedId];
                        else val = null;
                    }
                    else if (br.ContainReadObject(sInd)) val = (clAbilityItem)br.GetReadObject(sInd);
                    else
                    {
                        string sType = br.ReadString();
                        // The type name lets ClassCreator build a subclass of the element type.
                        // The instance is registered under sInd before its own body is read, so a
                        // reference to the same index met inside that body, or later in the
                        // stream, can be resolved to it through ContainReadObject. When as yields
                        // null, no body is read and null is added.
                        val = ClassCreator.Create(sType) as clAbilityItem; if (val != null) { br.AddToReadObject(sInd, val); val.DeserializeBin(br); }
                    }
                    // Null elements are kept rather than dropped, so the list keeps the saved
                    // element positions.
                    AbItems.Add(val);
                }
            }
            // Single references use the same markers with no count in front. The field is assigned
            // in every branch, so any earlier value is always replaced.
            sInd = br.ReadInt32();
            if (sInd == -1) { Activity = null; }
            else if (sInd == -2)
            {
                long savedId = br.ReadInt64();
                if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) Activity = (clTaskType)ClassCreator.StaticObjects[savedId];
                else Activity = null;
            }
            else if (br.ContainReadObject(sInd)) Activity = (clTaskType)br.GetReadObject(sInd);
            else
            {
                string sType = br.ReadString();
                // Activity is set before it is registered and filled, so while its own
                // DeserializeBin runs the field already points at the object being built.
                Activity = ClassCreator.Create(sType) as clTaskType; if (Activity != null) { br.AddToReadObject(sInd, Activity); Activity.DeserializeBin(br); }
            }
            cnt = br.ReadInt32();
            if (cnt == -1) { Books = null; }
            else
            {
                // Books holds plain values with no markers: each entry is a long key followed by
                // an int value, read in that order.
                Books = new Dictionary<long, int>();
                for (int i = 0; i < cnt; i++)
                {
                    long key = br.ReadInt64();
                    int val = br.ReadInt32();
                    // Indexer assignment lets a repeated key overwrite the earlier value instead
                    // of throwing, so with a repeated key the dictionary ends up with fewer
                    // entries than cnt.
                    Books[key] = val;
                }
            }
            // ChatInterval sits between two collections with no marker, so the reads before and
            // after it must consume exactly their own bytes.
            ChatInterval = br.ReadInt32();
            cnt = br.ReadInt32();
            if (cnt == -1) { Comments = null; }
            else
            {
                Comments = new List<clFlavourText>();
                for (int i = 0; i < cnt; i++)
                {
                    sInd = br.ReadInt32(); clFlavourText val;
                    if (sInd == -1) { val = null; }
                    else if (sInd == -2)
                    {
                        long savedId = br.ReadInt64();
                        if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) val = (clFlavourText)ClassCreator.StaticObjects[savedId];
                        else val = null;
                    }
                    else if (br.ContainReadObject(sInd)) val = (clFlavourText)br.GetReadObject(sInd);
                    else
                    {
                        string sType = br.ReadString();
                        val = ClassCreator.Create(sType) as clFlavourText; if (val != null) { br.AddToReadObject(sInd, val); val.DeserializeBin(br); }
                    }
                    Comments.Add(val);
                }
            }
            cnt = br.ReadInt32();
            if (cnt == -1) { Conditions = null; }
            else
            {
                // Conditions is built as a clList rather than a List; only Add is used on it here.
                Conditions = new clList<clCondition>();
                for (int i = 0; i < cnt; i++)
                {
                    sInd = br.ReadInt32(); clCondition val;
                    if (sInd == -1) { val = null; }
                    else if (sInd == -2)
                    {
                        long savedId = br.ReadInt64();
                        if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) val = (clCondition)ClassCreator.StaticObjects[savedId];
                        else val = null;
                    }
                    else if (br.ContainReadObject(sInd)) val = (clCondition)br.GetReadObject(sInd);
                    else
                    {
                        string sType = br.ReadString();
                        val = ClassCreator.Create(sType) as clCondition; if (val != null) { br.AddToReadObject(sInd, val); val.DeserializeBin(br); }
                    }
                    Conditions.Add(val);
                }
            }
            cnt = br.ReadInt32();
            if (cnt == -1) { Crafts = null; }
            else
            {
                Crafts = new Dictionary<long, clCraft>();
                for (int i = 0; i < cnt; i++)
                {
                    // For Crafts the key is read before the value's marker. Swapping the two reads
                    // would take the key's bytes as a marker.
                    long key = br.ReadInt64();
                    sInd = br.ReadInt32(); clCraft val;
                    if (sInd == -1) { val = null; }
                    else if (sInd == -2)
                    {
                        long savedId = br.ReadInt64();
                        if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) val = (clCraft)ClassCreator.StaticObjects[savedId];
                        else val = null;
                    }
                    else if (br.ContainReadObject(sInd)) val = (clCraft)br.GetReadObject(sInd);
                    else
                    {
                        string sType = br.ReadString();
                        val = ClassCreator.Create(sType) as clCraft; if (val != null) { br.AddToReadObject(sInd, val); val.DeserializeBin(br); }
                    }
                    // As with Books, a repeated key keeps only the last value read for it.
                    Crafts[key] = val;
                }
            }
            sInd = br.ReadInt32();
            if (sInd == -1) { Dress = null; }
            else if (sInd == -2)
            {
                long savedId = br.ReadInt64();
                if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) Dress = (clItem)ClassCreator.StaticObjects[savedId];
                else Dress = null;
            }
            else if (br.ContainReadObject(sInd)) Dress = (clItem)br.GetReadObject(sInd);
            else
            {
                string sType = br.ReadString();
                Dress = ClassCreator.Create(sType) as clItem; if (Dress != null) { br.AddToReadObject(sInd, Dress); Dress.DeserializeBin(br); }
            }
            // Energy is read between the Dress reference and the Equipment count; moving it would
            // shift both.
            Energy = br.ReadInt32();
            cnt = br.ReadInt32();
            if (cnt == -1) { Equipment = null; }
            else
            {
                // Equipment uses the same layout as Crafts: a long key, then a marked clItem.
                Equipment = new Dictionary<long, clItem>();
                for (int i = 0; i < cnt; i++)
                {
                    long key = br.ReadInt64();
                    sInd = br.ReadInt32(); clItem val;
                    if (sInd == -1) { val = null; }
                    else if (sInd == -2)
                    {
                        long savedId = br.ReadInt64();
                        if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) val = (clItem)ClassCreator.StaticObjects[savedId];
                        else val = null;
                    }
                    else if (br.ContainReadObject(sInd)) val = (clItem)br.GetReadObject(sInd);
                    else
                    {
                        string sType = br.ReadString();
                        val = ClassCreator.Create(sType) as clItem; if (val != null) { br.AddToReadObject(sInd, val); val.DeserializeBin(br); }
                    }
                    Equipment[key] = val;
                }
            }
            sInd = br.ReadInt32();
            if (sInd == -1) { Face = null; }
            else if (sInd == -2)
            {
                long savedId = br.ReadInt64();
                if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) Face = (clFace)ClassCreator.StaticObjects[savedId];
                else Face = null;
            }
            else if (br.ContainReadObject(sInd)) Face = (clFace)br.GetReadObject(sInd);
            else
            {
                string sType = br.ReadString();
                Face = ClassCreator.Create(sType) as clFace; if (Face != null) { br.AddToReadObject(sInd, Face); Face.DeserializeBin(br); }
            }
            sInd = br.ReadInt32();
            if (sInd == -1) { Gender = null; }
            else if (sInd == -2)
            {
                long savedId = br.ReadInt64();
                if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) Gender = (clGender)ClassCreator.StaticObjects[savedId];
                else Gender = null;
            }
            else if (br.ContainReadObject(sInd)) Gender = (clGender)br.GetReadObject(sInd);
            else
            {
                string sType = br.ReadString();
                Gender = ClassCreator.Create(sType) as clGender; if (Gender != null) { br.AddToReadObject(sInd, Gender); Gender.DeserializeBin(br); }
            }
            // HasRoom and HealingStatus are raw values with no marker or count in front of them.
            HasRoom = br.ReadBool();
            // The enum is rebuilt from its raw int with an unchecked cast, so a number that
            // matches no named member is still accepted and stored as it is.
            HealingStatus = (eHealingStatus)br.ReadInt32();
            cnt = br.ReadInt32();
            if (cnt == -1) { HealthHistory = null; }
            else
            {
                // HealthHistory, like Conditions, is built as a clList.
                HealthHistory = new clList<clHealthItem>();
                for (int i = 0; i < cnt; i++)
                {
                    sInd = br.ReadInt32(); clHealthItem val;
                    if (sInd == -1) { val = null; }
                    else if (sInd == -2)
                    {
                        long savedId = br.ReadInt64();
                        if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) val = (clHealthItem)ClassCreator.StaticObjects[savedId];
                        else val = null;
                    }
                    else if (br.ContainReadObject(sInd)) val = (clHealthItem)br.GetReadObject(sInd);
                    else
                    {
                        string sType = br.ReadString();
                        val = ClassCreator.Create(sType) as clHealthItem; if (val != null) { br.AddToReadObject(sInd, val); val.DeserializeBin(br); }
                    }
                    HealthHistory.Add(val);
                }
            }
            cnt = br.ReadInt32();
            if (cnt == -1) { History = null; }
            else
            {
                // History is rebuilt in the saved order; entries are appended one by one, and null
                // entries stay in place.
                History = new List<clCharacterHistory>();
                for (int i = 0; i < cnt; i++)
                {
                    sInd = br.ReadInt32(); clCharacterHistory val;
                    if (sInd == -1) { val = null; }
                    else if (sInd == -2)
                    {
                        long savedId = br.ReadInt64();
                        if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) val = (clCharacterHistory)ClassCreator.StaticObjects[savedId];
                        else val = null;
                    }
                    else if (br.ContainReadObject(sInd)) val = (clCharacterHistory)br.GetReadObject(sInd);
                    else
                    {
                        string sType = br.ReadString();
                        val = ClassCreator.Create(sType) as clCharacterHistory; if (val != null) { br.AddToReadObject(sInd, val); val.DeserializeBin(br); }
                    }
                    History.Add(val);
                }
            }
            sInd = br.ReadInt32();
            // HomeLocation and TravelLocation share the type clLocation. If both were written with
            // the same index, TravelLocation takes the instance already made for HomeLocation, so
            // the two fields end up as one object.
            if (sInd == -1) { HomeLocation = null; }
            else if (sInd == -2)
            {
                long savedId = br.ReadInt64();
                if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) HomeLocation = (clLocation)ClassCreator.StaticObjects[savedId];
                else HomeLocation = null;
            }
            else if (br.ContainReadObject(sInd)) HomeLocation = (clLocation)br.GetReadObject(sInd);
            else
            {
                string sType = br.ReadString();
                HomeLocation = ClassCreator.Create(sType) as clLocation; if (HomeLocation != null) { br.AddToReadObject(sInd, HomeLocation); HomeLocation.DeserializeBin(br); }
            }
            // HP and Hunger follow directly with no marker; nothing in the stream marks where they
            // start.
            HP = br.ReadInt32();
            Hunger = br.ReadInt32();
            cnt = br.ReadInt32();
            if (cnt == -1) { ItemEffects = null; }
            else
            {
                ItemEffects = new List<clItemEffect>();
                for (int i = 0; i < cnt; i++)
                {
                    sInd = br.ReadInt32(); clItemEffect val;
                    if (sInd == -1) { val = null; }
                    else if (sInd == -2)
                    {
                        long savedId = br.ReadInt64();
                        if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) val = (clItemEffect)ClassCreator.StaticObjects[savedId];
                        else val = null;
                    }
                    else if (br.ContainReadObject(sInd)) val = (clItemEffect)br.GetReadObject(sInd);
                    else
                    {
                        string sType = br.ReadString();
                        val = ClassCreator.Create(sType) as clItemEffect; if (val != null) { br.AddToReadObject(sInd, val); val.DeserializeBin(br); }
                    }
                    ItemEffects.Add(val);
                }
            }
            cnt = br.ReadInt32();
            if (cnt == -1) { Items = null; }
            else
            {
                // Items holds clItem elements; one that was written as the same instance as Dress
                // or an Equipment value comes back through the seen-index branch as that same
                // object.
                Items = new List<clItem>();
                for (int i = 0; i < cnt; i++)
                {
                    sInd = br.ReadInt32(); clItem val;
                    if (sInd == -1) { val = null; }
                    else if (sInd == -2)
                    {
                        long savedId = br.ReadInt64();
                        if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) val = (clItem)ClassCreator.StaticObjects[savedId];
                        else val = null;
                    }
                    else if (br.ContainReadObject(sInd)) val = (clItem)br.GetReadObject(sInd);
                    else
                    {
                        string sType = br.ReadString();
                        val = ClassCreator.Create(sType) as clItem; if (val != null) { br.AddToReadObject(sInd, val); val.DeserializeBin(br); }
                    }
                    Items.Add(val);
                }
            }
            cnt = br.ReadInt32();
            if (cnt == -1) { KnownSpells = null; }
            else
            {
                KnownSpells = new List<clSpell>();
                for (int i = 0; i < cnt; i++)
                {
                    sInd = br.ReadInt32(); clSpell val;
                    if (sInd == -1) { val = null; }
                    else if (sInd == -2)
                    {
                        long savedId = br.ReadInt64();
                        if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) val = (clSpell)ClassCreator.StaticObjects[savedId];
                        else val = null;
                    }
                    else if (br.ContainReadObject(sInd)) val = (clSpell)br.GetReadObject(sInd);
                    else
                    {
                        string sType = br.ReadString();
                        val = ClassCreator.Create(sType) as clSpell; if (val != null) { br.AddToReadObject(sInd, val); val.DeserializeBin(br); }
                    }
                    KnownSpells.Add(val);
                }
            }
            MaxEnergy = br.ReadInt32();
            // Name and NickName are read as plain strings, without the -1 marker that object
            // fields use.
            Name = br.ReadString();
            NickName = br.ReadString();
            cnt = br.ReadInt32();
            if (cnt == -1) { Origin = null; }
            else
            {
                Origin = new List<clOrigin>();
                for (int i = 0; i < cnt; i++)
                {
                    sInd = br.ReadInt32(); clOrigin val;
                    if (sInd == -1) { val = null; }
                    else if (sInd == -2)
                    {
                        long savedId = br.ReadInt64();
                        if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) val = (clOrigin)ClassCreator.StaticObjects[savedId];
                        else val = null;
                    }
                    else if (br.ContainReadObject(sInd)) val = (clOrigin)br.GetReadObject(sInd);
                    else
                    {
                        string sType = br.ReadString();
                        val = ClassCreator.Create(sType) as clOrigin; if (val != null) { br.AddToReadObject(sInd, val); val.DeserializeBin(br); }
                    }
                    Origin.Add(val);
                }
            }
            cnt = br.ReadInt32();
            if (cnt == -1) { Perks = null; }
            else
            {
                Perks = new List<clPerk>();
                for (int i = 0; i < cnt; i++)
                {
                    sInd = br.ReadInt32(); clPerk val;
                    if (sInd == -1) { val = null; }
                    else if (sInd == -2)
                    {
                        long savedId = br.ReadInt64();
                        if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) val = (clPerk)ClassCreator.StaticObjects[savedId];
                        else val = null;
                    }
                    else if (br.ContainReadObject(sInd)) val = (clPerk)br.GetReadObject(sInd);
                    else
                    {
                        string sType = br.ReadString();
                        val = ClassCreator.Create(sType) as clPerk; if (val != null) { br.AddToReadObject(sInd, val); val.DeserializeBin(br); }
                    }
                    Perks.Add(val);
                }
            }
            // Quest is a single reference resolved the same way as Activity.
            sInd = br.ReadInt32();
            if (sInd == -1) { Quest = null; }
            else if (sInd == -2)
            {
                long savedId = br.ReadInt64();
                if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) Quest = (clQuest)ClassCreator.StaticObjects[savedId];
                else Quest = null;
            }
            else if (br.ContainReadObject(sInd)) Quest = (clQuest)br.GetReadObject(sInd);
            else
            {
                string sType = br.ReadString();
                Quest = ClassCreator.Create(sType) as clQuest; if (Quest != null) { br.AddToReadObject(sInd, Quest); Quest.DeserializeBin(br); }
            }
            cnt = br.ReadInt32();
            if (cnt == -1) { Relations = null; }
            else
            {
                // Relations keeps the saved element order, including null entries.
                Relations = new List<clRelation>();
                for (int i = 0; i < cnt; i++)
                {
                    sInd = br.ReadInt32(); clRelation val;
                    if (sInd == -1) { val = null; }
                    else if (sInd == -2)
                    {
                        long savedId = br.ReadInt64();
                        if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) val = (clRelation)ClassCreator.StaticObjects[savedId];
                        else val = null;
                    }
                    else if (br.ContainReadObject(sInd)) val = (clRelation)br.GetReadObject(sInd);
                    else
                    {
                        string sType = br.ReadString();
                        val = ClassCreator.Create(sType) as clRelation; if (val != null) { br.AddToReadObject(sInd, val); val.DeserializeBin(br); }
                    }
                    Relations.Add(val);
                }
            }
            cnt = br.ReadInt32();
            if (cnt == -1) { Skills = null; }
            else
            {
                Skills = new List<clSkill>();
                for (int i = 0; i < cnt; i++)
                {
                    sInd = br.ReadInt32(); clSkill val;
                    if (sInd == -1) { val = null; }
                    else if (sInd == -2)
                    {
                        long savedId = br.ReadInt64();
                        if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) val = (clSkill)ClassCreator.StaticObjects[savedId];
                        else val = null;
                    }
                    else if (br.ContainReadObject(sInd)) val = (clSkill)br.GetReadObject(sInd);
                    else
                    {
                        string sType = br.ReadString();
                        val = ClassCreator.Create(sType) as clSkill; if (val != null) { br.AddToReadObject(sInd, val); val.DeserializeBin(br); }
                    }
                    Skills.Add(val);
                }
            }
            // SleepTime and SleepWish are two raw ints back to back; their order here must match
            // the writer's.
            SleepTime = br.ReadInt32();
            SleepWish = br.ReadInt32();
            cnt = br.ReadInt32();
            if (cnt == -1) { Spells = null; }
            else
            {
                Spells = new List<clSpellData>();
                for (int i = 0; i < cnt; i++)
                {
                    sInd = br.ReadInt32(); clSpellData val;
                    if (sInd == -1) { val = null; }
                    else if (sInd == -2)
                    {
                        long savedId = br.ReadInt64();
                        if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) val = (clSpellData)ClassCreator.StaticObjects[savedId];
                        else val = null;
                    }
                    else if (br.ContainReadObject(sInd)) val = (clSpellData)br.GetReadObject(sInd);
                    else
                    {
                        string sType = br.ReadString();
                        val = ClassCreator.Create(sType) as clSpellData; if (val != null) { br.AddToReadObject(sInd, val); val.DeserializeBin(br); }
                    }
                    Spells.Add(val);
                }
            }
            // Stamina sits between Spells and Stats with no marker, so those two collections must
            // each be read in full around it.
            Stamina = br.ReadInt32();
            cnt = br.ReadInt32();
            if (cnt == -1) { Stats = null; }
            else
            {
                Stats = new List<clStat>();
                for (int i = 0; i < cnt; i++)
                {
                    sInd = br.ReadInt32(); clStat val;
                    if (sInd == -1) { val = null; }
                    else if (sInd == -2)
                    {
                        long savedId = br.ReadInt64();
                        if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) val = (clStat)ClassCreator.StaticObjects[savedId];
                        else val = null;
                    }
                    else if (br.ContainReadObject(sInd)) val = (clStat)br.GetReadObject(sInd);
                    else
                    {
                        string sType = br.ReadString();
                        val = ClassCreator.Create(sType) as clStat; if (val != null) { br.AddToReadObject(sInd, val); val.DeserializeBin(br); }
                    }
                    Stats.Add(val);
                }
            }
            // StatusLog is the last of the alphabetical run that began with AbItems after ID.
            sInd = br.ReadInt32();
            if (sInd == -1) { StatusLog = null; }
            else if (sInd == -2)
            {
                long savedId = br.ReadInt64();
                if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) StatusLog = (clStatusLog)ClassCreator.StaticObjects[savedId];
                else StatusLog = null;
            }
            else if (br.ContainReadObject(sInd)) StatusLog = (clStatusLog)br.GetReadObject(sInd);
            else
            {
                string sType = br.ReadString();
                StatusLog = ClassCreator.Create(sType) as clStatusLog; if (StatusLog != null) { br.AddToReadObject(sInd, StatusLog); StatusLog.DeserializeBin(br); }
            }
            sInd = br.ReadInt32();
            if (sInd == -1) { TravelLocation = null; }
            else if (sInd == -2)
            {
                long savedId = br.ReadInt64();
                if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) TravelLocation = (clLocation)ClassCreator.StaticObjects[savedId];
                else TravelLocation = null;
            }
            else if (br.ContainReadObject(sInd)) TravelLocation = (clLocation)br.GetReadObject(sInd);
            else
            {
                string sType = br.ReadString();
                TravelLocation = ClassCreator.Create(sType) as clLocation; if (TravelLocation != null) { br.AddToReadObject(sInd, TravelLocation); TravelLocation.DeserializeBin(br); }
            }
            // TrueName closes the alphabetical run of fields; the two that follow are out of that
            // order and must stay last in the writer too.
            sInd = br.ReadInt32();
            if (sInd == -1) { TrueName = null; }
            else if (sInd == -2)
            {
                long savedId = br.ReadInt64();
                if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) TrueName = (clCharacterName)ClassCreator.StaticObjects[savedId];
                else TrueName = null;
            }
            else if (br.ContainReadObject(sInd)) TrueName = (clCharacterName)br.GetReadObject(sInd);
            else
            {
                string sType = br.ReadString();
                TrueName = ClassCreator.Create(sType) as clCharacterName; if (TrueName != null) { br.AddToReadObject(sInd, TrueName); TrueName.DeserializeBin(br); }
            }
            // EffectSystem and ConditionSystem come after TrueName rather than in alphabetical
            // place, so a new field added by name order must still go before them.
            sInd = br.ReadInt32();
            if (sInd == -1) { EffectSystem = null; }
            else if (sInd == -2)
            {
                long savedId = br.ReadInt64();
                if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) EffectSystem = (clEffectSystem)ClassCreator.StaticObjects[savedId];
                else EffectSystem = null;
            }
            else if (br.ContainReadObject(sInd)) EffectSystem = (clEffectSystem)br.GetReadObject(sInd);
            else
            {
                string sType = br.ReadString();
                EffectSystem = ClassCreator.Create(sType) as clEffectSystem; if (EffectSystem != null) { br.AddToReadObject(sInd, EffectSystem); EffectSystem.DeserializeBin(br); }
            }
            sInd = br.ReadInt32();
            if (sInd == -1) { ConditionSystem = null; }
            else if (sInd == -2)
            {
                long savedId = br.ReadInt64();
                if (savedId != 0 && ClassCreator.StaticObjects.ContainsKey(savedId)) ConditionSystem = (clConditionSystem)ClassCreator.StaticObjects[savedId];
                else ConditionSystem = null;
            }
            else if (br.ContainReadObject(sInd)) ConditionSystem = (clConditionSystem)br.GetReadObject(sInd);
            else
            {
                string sType = br.ReadString();
                // Nothing is read after ConditionSystem, so the reader is left just past this
                // character's last field; a caller reading the character as part of a larger graph
                // continues from that position.
                ConditionSystem = ClassCreator.Create(sType) as clConditionSystem; if (ConditionSystem != null) { br.AddToReadObject(sInd, ConditionSystem); ConditionSystem.DeserializeBin(br); }
            }
        }

        /// <summary>
        /// Entry point for a whole buffer: a new reader over data, the leading string is skipped,
        /// then the body is read. The skipped string is not checked, so a buffer that holds a
        /// different type is not rejected here.
        /// </summary>
        public static clCharacter DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return clCharacter.DeserializeObject(br); 
            }
        }
        
        /// <summary>
        /// Used when the reader is already at the body, as in the overload above. It creates a new
        /// character, fills it from the current position and lets any exception from the reads
        /// reach the caller.
        /// </summary>
        public static clCharacter DeserializeObject(GBufferReader br)
        {
            clCharacter result = new clCharacter();
            result.DeserializeBin(br);
            return result;
        }
        
        /// <summary>
        /// Reads a field count and then that many self-describing field records. It returns true
        /// when every record was handled and false when a read threw; the message goes to Error,
        /// records read before the failure stay applied, and the rest are not read.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // hasError starts true and is set false only in the catch, so a count of 0 or a
            // negative count returns true with no field read.
            bool hasError = true;
            try
            {
                int countOfField = br.ReadInt32();
                for (int j = 0; j < countOfField; j++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception exc)
            {
                hasError = false;
                Error.AddError(exc.Message);
            }
            return hasError;
        }
        
        /// <summary>
        /// Each record starts with a hash id, a field name and the position where the next record
        /// begins, read in that order.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            // nextPos is used only when no handler is found; it is assigned straight to
            // br.Position, so it is an absolute position in the buffer.
            int nextPos = br.ReadInt32();
            
            // ReadField maps a key to a handler that reads one field from br into this character.
            // The position is not reset to nextPos after a handler runs, so each handler must
            // consume exactly its field's bytes.
            if (ReadField.ContainsKey(hashID)) ReadField[hashID](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clCharacter." + hashName + " not found. Try load by hashName...");
                // The name is tried only after the id has no handler; the miss on the id is logged
                // even when the name lookup then succeeds.
                if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
                else 
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clCharacter." + hashName + " not found. Goto next field.");
                    // With three records where the second has neither a known id nor a known name,
                    // its bytes are skipped by jumping to its nextPos and the third record is read
                    // normally.
                    br.Position = nextPos;
                }
            }
        }
        
        /// <summary>
        /// A missing file is passed over silently: nothing is read and no error is logged.
        /// Otherwise the file's bytes are decompressed and passed to the byte[] overload, which
        /// skips the leading string.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        
        /// <summary>
        /// Same as the zip variant without decompression; a missing file again leaves the object
        /// unchanged.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        
        /// <summary>
        /// The bool result from the reader overload is discarded, so callers of this overload learn
        /// of a failure only through Error.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br); 
            }
        }
        
        /// <summary>
        /// Decompresses first and then follows the same steps as the byte[] overload above,
        /// including skipping the leading string and dropping the result.
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] decompressedData = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(decompressedData))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br); 
            }
        }
        
        /// <summary>
        /// Skips the leading string and then delegates, as DeserializeObject does for the
        /// positional format.
        /// </summary>
        public static clCharacter DeserializeObjectVersionSafe(byte[] data) 
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return clCharacter.DeserializeObjectVersionSafe(br); 
            }
        }
        
        /// <summary>
        /// The new character is returned even when the version-safe read failed part way, so it may
        /// be only partly filled; the return value does not show whether that happened.
        /// </summary>
        public static clCharacter DeserializeObjectVersionSafe(GBufferReader br)
        {
            clCharacter result = new clCharacter();
            result.DeserializeBinVersionSafe(br);
            return result;
        }
    }
}
