/*
 * Applies a mod, given as text or as an already parsed item tree, onto a quest that already
 * exists, changing only what the mod names. The text entry point parses, picks the "clQuest"
 * object, hands it to the tree overload and then frees the parsed tree. The tree overload walks
 * keys in a fixed order. Plain numbers and flags are overwritten, single references are swapped by
 * ValueID or patched in place, and lists are merged by StaticObjectID, with new entries registered
 * in both ClassCreator tables. A ValueID therefore resolves only against objects registered before
 * its key is read.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
	public partial class clQuest : BaseObject, ISerializeBin, ILoggable
	{
        #region Mod Loading

        /// <summary>
        /// Entry point for mod text. The text is parsed, and a "clQuest" object is applied only if
        /// it has at least one field; an empty or missing object leaves the quest untouched and is
        /// not an error.
        /// </summary>
        public override void LoadMod(string data)
        {
            // The finally below frees the root before this using block disposes the reader, so the
            // parsed tree is released first even when loading throws.
            using (GStringReader Reader = new GStringReader(data))
            {
                // When parsing yields no root object, nothing is applied and the call returns
                // quietly.
                if (Reader.RootObject != null)
                {
                    // Only the child named "clQuest" is read; any other objects at the root of the
                    // text are ignored here.
                    ReadItem QuestItem = Reader.RootObject.ReadObject("clQuest");

                    try
                    {
                        // Requiring Fields.Count > 0 means a "clQuest" object with no keys skips
                        // the tree overload entirely, so no field is touched.
                        if (QuestItem != null && QuestItem.Fields != null && QuestItem.Fields.Count > 0)
                        {
                            LoadMod(QuestItem);
                        }
                    }
                    finally
                    {
                        // Freeing the root in finally runs the cleanup whether LoadMod succeeds or
                        // throws, for example on a failed reference cast.
                        Reader.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Patches this quest from a parsed tree, and every key is optional. An absent key keeps
        /// the current value, so a mod holding only "Priority" changes only Priority. Keys are
        /// processed top to bottom, and that order decides which registered objects each ValueID
        /// can reach.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            // A null tree is a no-op, so the result of ReadObject can be passed straight in.
            if (sr == null) return;

            // These three locals are reused by every section below. Each section assigns them
            // before it reads them, so no value carries over from one key to the next.
            long ValueID = 0L;
            ReadItem ReferenceItem = null;
            ReadItem ListItem = null;

            // The quest's own ID is overwritten first, before any list or reference is merged.
            if (sr.Exists("ID"))
            {
                ID = sr.ReadInt64("ID");
            }

            // Ability items
            ListItem = sr.ReadObject("AbItems");
            // A missing "AbItems" key gives null here and the list is left as it is. Entries are
            // only patched or added, never removed, so members the mod does not name stay in the
            // list.
            if (ListItem != null)
            {
                // The keys of the list object are not used. Each entry is identified only by the
                // StaticObjectID inside its value.
                foreach (KeyValuePair<string, ReadItem> Entry in ListItem.Fields)
                {
                    long EntryID = 0L;
                    if (Entry.Value.Exists("StaticObjectID")) EntryID = Entry.Value.ReadInt64("StaticObjectID");
                    // An entry with no StaticObjectID, or with 0, has nothing to match or register
                    // under, so it is skipped without error.
                    if (EntryID == 0L) continue;

                    clAbilityItem Existing = null;
                    // This is a linear search by Static_ObjectID that passes over null slots. For
                    // example, with members whose Static_ObjectID is 5 and 7 and mod entries 7 and
                    // 9: entry 7 patches the existing member, entry 9 becomes a new item, and
                    // member 5 is left unchanged.
                    foreach (clAbilityItem Candidate in AbItems)
                    {
                        if (Candidate != null && Candidate.Static_ObjectID == EntryID)
                        {
                            Existing = Candidate;
                            break;
                        }
                    }

                    // A match is patched in place, so anything else holding the same object
                    // reference sees the new values too.
                    if (Existing != null)
                    {
                        Existing.LoadMod(Entry.Value);
                    }
                    else if (sr.Exists("AbItems"))
                    {
                        // An unmatched entry becomes a new item, which is fully loaded from the
                        // entry before it is appended to AbItems.
                        Existing = new clAbilityItem();
                        Existing.LoadMod(Entry.Value);
                        AbItems.Add(Existing);

                        if (Entry.Value.Exists("StaticObjectID"))
                        {
                            // The type-specific object ID is set after LoadMod, so it ends up
                            // equal to the StaticObjectID whatever the entry's own load did with
                            // it.
                            Existing.clAbilityItem_ObjectID = Entry.Value.ReadInt64("StaticObjectID");
                            // The item is stored under its StaticObjectID in both tables. ValueID
                            // lookups further down this method read AllStaticObjects, so later
                            // sections can resolve this new item by that ID.
                            ClassCreator.StaticObjects[Existing.clAbilityItem_ObjectID] = Existing;
                            ClassCreator.AllStaticObjects[Existing.clAbilityItem_ObjectID] = Existing;
                        }
                    }
                }
            }

            // For the "QuestType" object, a "ValueID" swaps the reference for a registered object.
            // Without a ValueID, the current QuestType is patched in place, which needs QuestType
            // to be non-null.
            if (sr.Exists("QuestType"))
            {
                ReferenceItem = sr.ReadObject("QuestType");
                if (ReferenceItem != null)
                {
                    if (ReferenceItem.Exists("ValueID"))
                    {
                        ValueID = ReferenceItem.ReadInt64("ValueID");
                        // A ValueID of 0, or one not present in AllStaticObjects, leaves QuestType
                        // unchanged. The cast is direct, so a registered object of another type
                        // throws InvalidCastException.
                        if (ValueID != 0L && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) QuestType = (clQuestType)ClassCreator.AllStaticObjects[ValueID];
                    }
                    else
                    {
                        // In-place patching changes the shared object itself, so anything else
                        // holding the same QuestType reference sees the change.
                        QuestType.LoadMod(ReferenceItem);
                    }
                }
            }

            // State follows the same swap-by-ValueID or patch-in-place rule as QuestType, and so
            // do all the later single references.
            if (sr.Exists("State"))
            {
                ReferenceItem = sr.ReadObject("State");
                if (ReferenceItem != null)
                {
                    if (ReferenceItem.Exists("ValueID"))
                    {
                        ValueID = ReferenceItem.ReadInt64("ValueID");
                        if (ValueID != 0L && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) State = (clQuestState)ClassCreator.AllStaticObjects[ValueID];
                    }
                    else
                    {
                        State.LoadMod(ReferenceItem);
                    }
                }
            }

            // Location is resolved here, before LocationList and DiscoveredLocations are merged. A
            // ValueID naming a location that is first created by one of those lists in this same
            // mod finds nothing here, and Location keeps its old value.
            if (sr.Exists("Location"))
            {
                ReferenceItem = sr.ReadObject("Location");
                if (ReferenceItem != null)
                {
                    if (ReferenceItem.Exists("ValueID"))
                    {
                        ValueID = ReferenceItem.ReadInt64("ValueID");
                        if (ValueID != 0L && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) this.Location = (clLocation)ClassCreator.AllStaticObjects[ValueID];
                    }
                    else
                    {
                        this.Location.LoadMod(ReferenceItem);
                    }
                }
            }

            if (sr.Exists("Goal"))
            {
                ReferenceItem = sr.ReadObject("Goal");
                if (ReferenceItem != null)
                {
                    if (ReferenceItem.Exists("ValueID"))
                    {
                        ValueID = ReferenceItem.ReadInt64("ValueID");
                        // Goal is cast only to BaseObject, so any registered object is accepted as
                        // a goal.
                        if (ValueID != 0L && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) Goal = (BaseObject)ClassCreator.AllStaticObjects[ValueID];
                    }
                    else
                    {
                        Goal.LoadMod(ReferenceItem);
                    }
                }
            }

            // Each scalar key overwrites its field with the value read, and an absent key keeps
            // the current value. A 0 or false is therefore written only when the mod states it.
            if (sr.Exists("GoalValue"))
            {
                GoalValue = sr.ReadInt32("GoalValue");
            }

            if (sr.Exists("Priority"))
            {
                Priority = sr.ReadInt32("Priority");
            }

            if (sr.Exists("Permanent"))
            {
                Permanent = sr.ReadBoolean("Permanent");
            }

            // First group
            ListItem = sr.ReadObject("Group1");
            // Group1, Group2 and StartGroup are merged by the same rule as AbItems, each against
            // its own list only. A character ID that is new to two groups gives two distinct
            // clCharacter objects, one per list.
            if (ListItem != null)
            {
                foreach (KeyValuePair<string, ReadItem> Entry in ListItem.Fields)
                {
                    long EntryID = 0L;
                    if (Entry.Value.Exists("StaticObjectID")) EntryID = Entry.Value.ReadInt64("StaticObjectID");
                    if (EntryID == 0L) continue;

                    clCharacter Existing = null;
                    foreach (clCharacter Member in Group1)
                    {
                        if (Member != null && Member.Static_ObjectID == EntryID)
                        {
                            Existing = Member;
                            break;
                        }
                    }

                    if (Existing != null)
                    {
                        Existing.LoadMod(Entry.Value);
                    }
                    else if (sr.Exists("Group1"))
                    {
                        Existing = new clCharacter();
                        Existing.LoadMod(Entry.Value);
                        // The new character is added to Group1 only, even if Group2 or StartGroup
                        // use the same ID.
                        Group1.Add(Existing);

                        if (Entry.Value.Exists("StaticObjectID"))
                        {
                            Existing.clCharacter_ObjectID = Entry.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[Existing.clCharacter_ObjectID] = Existing;
                            ClassCreator.AllStaticObjects[Existing.clCharacter_ObjectID] = Existing;
                        }
                    }
                }
            }

            // Second group
            ListItem = sr.ReadObject("Group2");
            // The second group is matched against Group2 alone, so members of Group1 with the same
            // ID are not reused here.
            if (ListItem != null)
            {
                foreach (KeyValuePair<string, ReadItem> Entry in ListItem.Fields)
                {
                    long EntryID = 0L;
                    if (Entry.Value.Exists("StaticObjectID")) EntryID = Entry.Value.ReadInt64("StaticObjectID");
                    if (EntryID == 0L) continue;

                    clCharacter Existing = null;
                    foreach (clCharacter Member in Group2)
                    {
                        if (Member != null && Member.Static_ObjectID == EntryID)
                        {
                            Existing = Member;
                            break;
                        }
                    }

                    if (Existing != null)
                    {
                        Existing.LoadMod(Entry.Value);
                    }
                    else if (sr.Exists("Group2"))
                    {
                        Existing = new clCharacter();
                        Existing.LoadMod(Entry.Value);
                        Group2.Add(Existing);

                        if (Entry.Value.Exists("StaticObjectID"))
                        {
                            Existing.clCharacter_ObjectID = Entry.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[Existing.clCharacter_ObjectID] = Existing;
                            ClassCreator.AllStaticObjects[Existing.clCharacter_ObjectID] = Existing;
                        }
                    }
                }
            }

            // Starting group
            ListItem = sr.ReadObject("StartGroup");
            // StartGroup matching also looks only in StartGroup, not in Group1 or Group2.
            if (ListItem != null)
            {
                foreach (KeyValuePair<string, ReadItem> Entry in ListItem.Fields)
                {
                    long EntryID = 0L;
                    if (Entry.Value.Exists("StaticObjectID")) EntryID = Entry.Value.ReadInt64("StaticObjectID");
                    if (EntryID == 0L) continue;

                    clCharacter Existing = null;
                    foreach (clCharacter Member in StartGroup)
                    {
                        if (Member != null && Member.Static_ObjectID == EntryID)
                        {
                            Existing = Member;
                            break;
                        }
                    }

                    if (Existing != null)
                    {
                        Existing.LoadMod(Entry.Value);
                    }
                    else if (sr.Exists("StartGroup"))
                    {
                        Existing = new clCharacter();
                        Existing.LoadMod(Entry.Value);
                        StartGroup.Add(Existing);

                        if (Entry.Value.Exists("StaticObjectID"))
                        {
                            Existing.clCharacter_ObjectID = Entry.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[Existing.clCharacter_ObjectID] = Existing;
                            ClassCreator.AllStaticObjects[Existing.clCharacter_ObjectID] = Existing;
                        }
                    }
                }
            }

            // The group counts are plain numbers read after the group lists, and nothing here
            // checks them against the lists' sizes.
            if (sr.Exists("Group1Count"))
            {
                Group1Count = sr.ReadInt32("Group1Count");
            }

            if (sr.Exists("Group2Count"))
            {
                Group2Count = sr.ReadInt32("Group2Count");
            }

            if (sr.Exists("Group1First"))
            {
                Group1First = sr.ReadBoolean("Group1First");
            }

            // Items
            ListItem = sr.ReadObject("Items");
            // Items are merged by the same rule as AbItems: match by Static_ObjectID, then patch
            // in place or create, append and register.
            if (ListItem != null)
            {
                foreach (KeyValuePair<string, ReadItem> Entry in ListItem.Fields)
                {
                    long EntryID = 0L;
                    if (Entry.Value.Exists("StaticObjectID")) EntryID = Entry.Value.ReadInt64("StaticObjectID");
                    if (EntryID == 0L) continue;

                    clItem Existing = null;
                    foreach (clItem CurrentItem in Items)
                    {
                        if (CurrentItem != null && CurrentItem.Static_ObjectID == EntryID)
                        {
                            Existing = CurrentItem;
                            break;
                        }
                    }

                    if (Existing != null)
                    {
                        Existing.LoadMod(Entry.Value);
                    }
                    else if (sr.Exists("Items"))
                    {
                        Existing = new clItem();
                        Existing.LoadMod(Entry.Value);
                        Items.Add(Existing);

                        if (Entry.Value.Exists("StaticObjectID"))
                        {
                            Existing.clItem_ObjectID = Entry.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[Existing.clItem_ObjectID] = Existing;
                            ClassCreator.AllStaticObjects[Existing.clItem_ObjectID] = Existing;
                        }
                    }
                }
            }

            // Starting item needs
            ListItem = sr.ReadObject("StartItems");
            // StartItems holds clItemsNeeded objects, merged by the same StaticObjectID rule.
            if (ListItem != null)
            {
                foreach (KeyValuePair<string, ReadItem> Entry in ListItem.Fields)
                {
                    long EntryID = 0L;
                    if (Entry.Value.Exists("StaticObjectID")) EntryID = Entry.Value.ReadInt64("StaticObjectID");
                    if (EntryID == 0L) continue;

                    clItemsNeeded Existing = null;
                    foreach (clItemsNeeded Need in StartItems)
                    {
                        if (Need != null && Need.Static_ObjectID == EntryID)
                        {
                            Existing = Need;
                            break;
                        }
                    }

                    if (Existing != null)
                    {
                        Existing.LoadMod(Entry.Value);
                    }
                    else if (sr.Exists("StartItems"))
                    {
                        Existing = new clItemsNeeded();
                        Existing.LoadMod(Entry.Value);
                        StartItems.Add(Existing);

                        if (Entry.Value.Exists("StaticObjectID"))
                        {
                            Existing.clItemsNeeded_ObjectID = Entry.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[Existing.clItemsNeeded_ObjectID] = Existing;
                            ClassCreator.AllStaticObjects[Existing.clItemsNeeded_ObjectID] = Existing;
                        }
                    }
                }
            }

            if (sr.Exists("CurrentPosition"))
            {
                // CurrentPosition is loaded in place from its own "CurrentPosition" object, so it
                // must already exist before the load.
                ReferenceItem = sr.ReadObject("CurrentPosition");
                if (ReferenceItem != null) CurrentPosition.LoadMod(ReferenceItem);
            }

            // Progress and the counters and times after it are single Int32 overwrites with no
            // range check, so a mod can set any value, including a negative one.
            if (sr.Exists("Progress"))
            {
                Progress = sr.ReadInt32("Progress");
            }

            if (sr.Exists("WorkCount"))
            {
                WorkCount = sr.ReadInt32("WorkCount");
            }

            if (sr.Exists("MoveForward"))
            {
                MoveForward = sr.ReadBoolean("MoveForward");
            }

            if (sr.Exists("TravelTime"))
            {
                TravelTime = sr.ReadInt32("TravelTime");
            }

            if (sr.Exists("WorkTime"))
            {
                WorkTime = sr.ReadInt32("WorkTime");
            }

            if (sr.Exists("StartTime"))
            {
                StartTime = sr.ReadInt32("StartTime");
            }

            if (sr.Exists("EndTime"))
            {
                EndTime = sr.ReadInt32("EndTime");
            }

            // Aggro and Pathfinding both hold clQuestRules. A ValueID may point both at one
            // registered object, after which an in-place patch of either changes both.
            if (sr.Exists("Aggro"))
            {
                ReferenceItem = sr.ReadObject("Aggro");
                if (ReferenceItem != null)
                {
                    if (ReferenceItem.Exists("ValueID"))
                    {
                        ValueID = ReferenceItem.ReadInt64("ValueID");
                        if (ValueID != 0L && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) Aggro = (clQuestRules)ClassCreator.AllStaticObjects[ValueID];
                    }
                    else
                    {
                        Aggro.LoadMod(ReferenceItem);
                    }
                }
            }

            if (sr.Exists("Pathfinding"))
            {
                ReferenceItem = sr.ReadObject("Pathfinding");
                if (ReferenceItem != null)
                {
                    if (ReferenceItem.Exists("ValueID"))
                    {
                        ValueID = ReferenceItem.ReadInt64("ValueID");
                        if (ValueID != 0L && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) Pathfinding = (clQuestRules)ClassCreator.AllStaticObjects[ValueID];
                    }
                    else
                    {
                        Pathfinding.LoadMod(ReferenceItem);
                    }
                }
            }

            if (sr.Exists("DangerPredict"))
            {
                DangerPredict = sr.ReadInt32("DangerPredict");
            }

            if (sr.Exists("SuccessPredict"))
            {
                SuccessPredict = sr.ReadInt32("SuccessPredict");
            }

            // GameLog and QuestReport use the same ValueID-or-patch rule. Without a ValueID, each
            // must already be non-null for the in-place patch to work.
            if (sr.Exists("GameLog"))
            {
                ReferenceItem = sr.ReadObject("GameLog");
                if (ReferenceItem != null)
                {
                    if (ReferenceItem.Exists("ValueID"))
                    {
                        ValueID = ReferenceItem.ReadInt64("ValueID");
                        if (ValueID != 0L && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) GameLog = (clGameLog)ClassCreator.AllStaticObjects[ValueID];
                    }
                    else
                    {
                        GameLog.LoadMod(ReferenceItem);
                    }
                }
            }

            if (sr.Exists("QuestReport"))
            {
                ReferenceItem = sr.ReadObject("QuestReport");
                if (ReferenceItem != null)
                {
                    if (ReferenceItem.Exists("ValueID"))
                    {
                        ValueID = ReferenceItem.ReadInt64("ValueID");
                        if (ValueID != 0L && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) QuestReport = (clQuestReport)ClassCreator.AllStaticObjects[ValueID];
                    }
                    else
                    {
                        QuestReport.LoadMod(ReferenceItem);
                    }
                }
            }

            if (sr.Exists("SuccessProbability"))
            {
                SuccessProbability = sr.ReadInt32("SuccessProbability");
            }

            if (sr.Exists("GainBonus"))
            {
                GainBonus = sr.ReadInt32("GainBonus");
            }

            // Spells
            ListItem = sr.ReadObject("Spells");
            // Spells are merged by StaticObjectID, and new spells are registered for later ValueID
            // lookups.
            if (ListItem != null)
            {
                foreach (KeyValuePair<string, ReadItem> Entry in ListItem.Fields)
                {
                    long EntryID = 0L;
                    if (Entry.Value.Exists("StaticObjectID")) EntryID = Entry.Value.ReadInt64("StaticObjectID");
                    if (EntryID == 0L) continue;

                    clSpellData Existing = null;
                    foreach (clSpellData Spell in Spells)
                    {
                        if (Spell != null && Spell.Static_ObjectID == EntryID)
                        {
                            Existing = Spell;
                            break;
                        }
                    }

                    if (Existing != null)
                    {
                        Existing.LoadMod(Entry.Value);
                    }
                    else if (sr.Exists("Spells"))
                    {
                        Existing = new clSpellData();
                        Existing.LoadMod(Entry.Value);
                        Spells.Add(Existing);

                        if (Entry.Value.Exists("StaticObjectID"))
                        {
                            Existing.clSpellData_ObjectID = Entry.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[Existing.clSpellData_ObjectID] = Existing;
                            ClassCreator.AllStaticObjects[Existing.clSpellData_ObjectID] = Existing;
                        }
                    }
                }
            }

            // Item effects
            ListItem = sr.ReadObject("ItemEffects");
            // ItemEffects are merged by StaticObjectID in the same way.
            if (ListItem != null)
            {
                foreach (KeyValuePair<string, ReadItem> Entry in ListItem.Fields)
                {
                    long EntryID = 0L;
                    if (Entry.Value.Exists("StaticObjectID")) EntryID = Entry.Value.ReadInt64("StaticObjectID");
                    if (EntryID == 0L) continue;

                    clItemEffect Existing = null;
                    foreach (clItemEffect Effect in ItemEffects)
                    {
                        if (Effect != null && Effect.Static_ObjectID == EntryID)
                        {
                            Existing = Effect;
                            break;
                        }
                    }

                    if (Existing != null)
                    {
                        Existing.LoadMod(Entry.Value);
                    }
                    else if (sr.Exists("ItemEffects"))
                    {
                        Existing = new clItemEffect();
                        Existing.LoadMod(Entry.Value);
                        ItemEffects.Add(Existing);

                        if (Entry.Value.Exists("StaticObjectID"))
                        {
                            Existing.clItemEffect_ObjectID = Entry.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[Existing.clItemEffect_ObjectID] = Existing;
                            ClassCreator.AllStaticObjects[Existing.clItemEffect_ObjectID] = Existing;
                        }
                    }
                }
            }

            // Locations along the way
            ListItem = sr.ReadObject("LocationList");
            // Locations created here are registered, so ValueIDs read later, such as CurrentBattle
            // or EffectSystem, can reach them. Location cannot, because it was read earlier.
            if (ListItem != null)
            {
                foreach (KeyValuePair<string, ReadItem> Entry in ListItem.Fields)
                {
                    long EntryID = 0L;
                    if (Entry.Value.Exists("StaticObjectID")) EntryID = Entry.Value.ReadInt64("StaticObjectID");
                    if (EntryID == 0L) continue;

                    clLocation Existing = null;
                    foreach (clLocation Place in LocationList)
                    {
                        if (Place != null && Place.Static_ObjectID == EntryID)
                        {
                            Existing = Place;
                            break;
                        }
                    }

                    if (Existing != null)
                    {
                        Existing.LoadMod(Entry.Value);
                    }
                    else if (sr.Exists("LocationList"))
                    {
                        Existing = new clLocation();
                        Existing.LoadMod(Entry.Value);
                        LocationList.Add(Existing);

                        if (Entry.Value.Exists("StaticObjectID"))
                        {
                            Existing.clLocation_ObjectID = Entry.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[Existing.clLocation_ObjectID] = Existing;
                            ClassCreator.AllStaticObjects[Existing.clLocation_ObjectID] = Existing;
                        }
                    }
                }
            }

            // MageTime and MageTimeUsed are read independently, and nothing here keeps
            // MageTimeUsed within MageTime.
            if (sr.Exists("MageTime"))
            {
                MageTime = sr.ReadInt32("MageTime");
            }

            if (sr.Exists("MageTimeUsed"))
            {
                MageTimeUsed = sr.ReadInt32("MageTimeUsed");
            }

            if (sr.Exists("Footwalk"))
            {
                Footwalk = sr.ReadInt32("Footwalk");
            }

            // Time skips
            ListItem = sr.ReadObject("TimeSkip");
            // TimeSkip entries are merged by StaticObjectID like the lists above.
            if (ListItem != null)
            {
                foreach (KeyValuePair<string, ReadItem> Entry in ListItem.Fields)
                {
                    long EntryID = 0L;
                    if (Entry.Value.Exists("StaticObjectID")) EntryID = Entry.Value.ReadInt64("StaticObjectID");
                    if (EntryID == 0L) continue;

                    clTimeSkip Existing = null;
                    foreach (clTimeSkip Skip in TimeSkip)
                    {
                        if (Skip != null && Skip.Static_ObjectID == EntryID)
                        {
                            Existing = Skip;
                            break;
                        }
                    }

                    if (Existing != null)
                    {
                        Existing.LoadMod(Entry.Value);
                    }
                    else if (sr.Exists("TimeSkip"))
                    {
                        Existing = new clTimeSkip();
                        Existing.LoadMod(Entry.Value);
                        TimeSkip.Add(Existing);

                        if (Entry.Value.Exists("StaticObjectID"))
                        {
                            Existing.clTimeSkip_ObjectID = Entry.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[Existing.clTimeSkip_ObjectID] = Existing;
                            ClassCreator.AllStaticObjects[Existing.clTimeSkip_ObjectID] = Existing;
                        }
                    }
                }
            }

            // Without a ValueID, CurrentBattle is patched in place, which needs an existing battle
            // object on this quest.
            if (sr.Exists("CurrentBattle"))
            {
                ReferenceItem = sr.ReadObject("CurrentBattle");
                if (ReferenceItem != null)
                {
                    if (ReferenceItem.Exists("ValueID"))
                    {
                        ValueID = ReferenceItem.ReadInt64("ValueID");
                        if (ValueID != 0L && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) CurrentBattle = (clBattle)ClassCreator.AllStaticObjects[ValueID];
                    }
                    else
                    {
                        CurrentBattle.LoadMod(ReferenceItem);
                    }
                }
            }

            // Knowledge
            ListItem = sr.ReadObject("Knowledge");
            // Knowledge entries are merged by StaticObjectID, and new ones are registered.
            if (ListItem != null)
            {
                foreach (KeyValuePair<string, ReadItem> Entry in ListItem.Fields)
                {
                    long EntryID = 0L;
                    if (Entry.Value.Exists("StaticObjectID")) EntryID = Entry.Value.ReadInt64("StaticObjectID");
                    if (EntryID == 0L) continue;

                    clKnowledgeType Existing = null;
                    foreach (clKnowledgeType Known in Knowledge)
                    {
                        if (Known != null && Known.Static_ObjectID == EntryID)
                        {
                            Existing = Known;
                            break;
                        }
                    }

                    if (Existing != null)
                    {
                        Existing.LoadMod(Entry.Value);
                    }
                    else if (sr.Exists("Knowledge"))
                    {
                        Existing = new clKnowledgeType();
                        Existing.LoadMod(Entry.Value);
                        Knowledge.Add(Existing);

                        if (Entry.Value.Exists("StaticObjectID"))
                        {
                            Existing.clKnowledgeType_ObjectID = Entry.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[Existing.clKnowledgeType_ObjectID] = Existing;
                            ClassCreator.AllStaticObjects[Existing.clKnowledgeType_ObjectID] = Existing;
                        }
                    }
                }
            }

            // Discovered locations
            ListItem = sr.ReadObject("DiscoveredLocations");
            // DiscoveredLocations is matched only against its own list, not against LocationList.
            // A location ID that is new to both lists of the mod therefore yields two separate
            // clLocation objects.
            if (ListItem != null)
            {
                foreach (KeyValuePair<string, ReadItem> Entry in ListItem.Fields)
                {
                    long EntryID = 0L;
                    if (Entry.Value.Exists("StaticObjectID")) EntryID = Entry.Value.ReadInt64("StaticObjectID");
                    if (EntryID == 0L) continue;

                    clLocation Existing = null;
                    foreach (clLocation Place in DiscoveredLocations)
                    {
                        if (Place != null && Place.Static_ObjectID == EntryID)
                        {
                            Existing = Place;
                            break;
                        }
                    }

                    if (Existing != null)
                    {
                        Existing.LoadMod(Entry.Value);
                    }
                    else if (sr.Exists("DiscoveredLocations"))
                    {
                        Existing = new clLocation();
                        Existing.LoadMod(Entry.Value);
                        DiscoveredLocations.Add(Existing);

                        if (Entry.Value.Exists("StaticObjectID"))
                        {
                            Existing.clLocation_ObjectID = Entry.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[Existing.clLocation_ObjectID] = Existing;
                            ClassCreator.AllStaticObjects[Existing.clLocation_ObjectID] = Existing;
                        }
                    }
                }
            }

            if (sr.Exists("Fake"))
            {
                Fake = sr.ReadBoolean("Fake");
            }

            // EffectSystem is the last key read, so its ValueID can reach every object registered
            // by the list merges above.
            if (sr.Exists("EffectSystem"))
            {
                ReferenceItem = sr.ReadObject("EffectSystem");
                if (ReferenceItem != null)
                {
                    if (ReferenceItem.Exists("ValueID"))
                    {
                        ValueID = ReferenceItem.ReadInt64("ValueID");
                        if (ValueID != 0L && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) EffectSystem = (clEffectSystem)ClassCreator.AllStaticObjects[ValueID];
                    }
                    else
                    {
                        EffectSystem.LoadMod(ReferenceItem);
                    }
                }
            }
        }

        /// <summary>
        /// The parse, select and free steps are the same as in LoadMod(string), but the selected
        /// object goes to the InitMod overload instead.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader Reader = new GStringReader(data))
            {
                if (Reader.RootObject != null)
                {
                    ReadItem QuestItem = Reader.RootObject.ReadObject("clQuest");

                    try
                    {
                        // As in LoadMod(string), a "clQuest" object with no keys skips InitMod
                        // entirely.
                        if (QuestItem != null && QuestItem.Fields != null && QuestItem.Fields.Count > 0)
                        {
                            InitMod(QuestItem);
                        }
                    }
                    finally
                    {
                        // The root is freed in finally whether InitMod completes or throws.
                        Reader.RootObject.Free();
                    }
                }
            }
        }
        #endregion
	}
}
