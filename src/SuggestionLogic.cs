/*
 * Builds suggestions for a quest from game state: which item types and spells match a given
 * ability or event, how much food the group needs, and what equipment the dangers along the path
 * call for. FindItem and FindSpell each combine matches already in play (SM) with matches from the
 * static catalog (GameData), and only the catalog matches are filtered by skill level through
 * FilterKnowledge. CreateSuggestion uses both to record dangers per location and to reveal
 * knowledge to a quest or globally. The food methods compare the group's hunger over the estimated
 * time with ration power, and FindEquipment feeds path dangers through FindItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace LogicEngine
{
    public static partial class SuggestionLogic
    {
        /// <summary>
        /// Per-field readers for version-safe binary loading, keyed by field hash name or hash ID;
        /// DeserializeFieldVersionSafe tries the name first, then the ID.
        /// </summary>
        private static Dictionary<string, DReadSuggestionLogicField> ReadField = new Dictionary<string, DReadSuggestionLogicField>();

        /// <summary>
        /// In-play matches come first and are not filtered. Catalog matches are appended only when
        /// not already present and not marked NotResearchable, and each appended one also adds its
        /// knowledge to KnowledgeToReveal when that list is given.
        /// </summary>
        public static List<IHasKnowledge> FindItem(IAbility Event, List<clKnowledgeType> KnowledgeToReveal = null, int Level = -1)
        {
            List<IHasKnowledge> result = FindItemInGame(Event);
            List<IHasKnowledge> list = FindItemInData(Event, Level);
            foreach (IHasKnowledge kn in list)
            {
                if (!result.Contains(kn) && (!kn.GetKnowledge().NotResearchable))
                {
                    if (KnowledgeToReveal != null) KnowledgeToReveal.Add(kn.GetKnowledge());
                    result.Add(kn);
                }
            }
            return result;
        }

        private static List<IHasKnowledge> FindItemInGame(IAbility Event)
        {
            List<IHasKnowledge> result = new List<IHasKnowledge>();

            // Null items and items without a type are skipped, but there is no duplicate check, so
            // a type held by three items is added three times.
            foreach (clItem it in SM.Items)
                if ((it != null) && (it.ItemType != null))
                    if (it.ItemType.HasAbility(Event)) result.Add(it.ItemType);

            return result;
        }

        private static List<IHasKnowledge> FindItemInData(IAbility Event, int Level = -1)
        {
            List<IHasKnowledge> result = new List<IHasKnowledge>();

            foreach (clItemType it in GameData.Items)
                if (it.HasAbility(Event)) result.Add(it);

            return FilterKnowledge(result, Level);
        }

        public static List<IHasKnowledge> FindSpell(IAbility Event, List<clKnowledgeType> KnowledgeToReveal = null, int Level = -1)
        {
            List<IHasKnowledge> result = FindSpellInGame(Event);
            List<IHasKnowledge> list = FindSpellInData(Event, Level);
            foreach (IHasKnowledge kn in list)
            {
                if (!result.Contains(kn) && (!kn.GetKnowledge().NotResearchable))
                {
                    if (KnowledgeToReveal != null) KnowledgeToReveal.Add(kn.GetKnowledge());
                    result.Add(kn);
                }
            }
            return result;
        }

        private static List<IHasKnowledge> FindSpellInGame(IAbility Event)
        {
            List<IHasKnowledge> result = new List<IHasKnowledge>();
            // Collects spells known by any character; a spell known by two characters is added
            // twice.
            foreach (clCharacter ch in SM.Characters)
            {
                foreach (clSpell sp in ch.KnownSpells)
                {
                    if ((sp != null) && sp.HasAbility(Event)) result.Add(sp);
                }
            }
            return result;
        }

        private static List<IHasKnowledge> FindSpellInData(IAbility Event, int Level = -1)
        {
            List<IHasKnowledge> result = new List<IHasKnowledge>();
            foreach (clSpell sp in GameData.Spells)
                if (sp.HasAbility(Event)) result.Add(sp);
            return FilterKnowledge(result, Level);
        }

        /// <summary>
        /// With Level -1, entries are sorted by SkillValue ascending, and every entry at the lowest
        /// value is kept, plus any whose knowledge ID is already in SM.Knowledge. For example,
        /// values 2, 2, 5, 7 with the 7 known keep both 2s and the 7. Otherwise, entries with
        /// SkillValue above Level are dropped and repeats removed, so Level 3 keeps only entries at
        /// 3 or below.
        /// </summary>
        private static List<IHasKnowledge> FilterKnowledge(List<IHasKnowledge> list, int Level = -1)
        {
            List<IHasKnowledge> result = new List<IHasKnowledge>();

            if (Level == -1)
            {
                list = list.OrderBy(x => x.GetKnowledge().SkillValue).ToList();
                foreach (IHasKnowledge kn in list)
                {
                    // list[0] is read only inside the loop, so an empty list is never indexed.
                    if ((kn.GetKnowledge().SkillValue == list[0].GetKnowledge().SkillValue) || (SM.Knowledge.ContainsKey(kn.GetKnowledge().ID)))
                        result.Add(kn);
                }
            }
            else
            {
                foreach (IHasKnowledge kn in list)
                {
                    if (kn.GetKnowledge().SkillValue > Level) continue;
                    if (!result.Contains(kn)) result.Add(kn);
                }
            }
            return result;
        }

        public static void CreateSuggestion(IAbility Event, clQuest Quest, clLocation Location)
        {
            // This single list is shared by FindItem and FindSpell, so it collects the newly added
            // catalog knowledge from both.
            List<clKnowledgeType> KnowledgeToReveal = new List<clKnowledgeType>();
            List<IHasKnowledge> ListOfRelatedObjects = FindItem(Event, KnowledgeToReveal);
            List<IHasKnowledge> ListOfRelatedSpells = FindSpell(Event, KnowledgeToReveal);

            // Pridame informaci o nebezpeci do databaze
            if ((Location != null) && (Quest != null))
            {
                long lid = Location.GetLocationID();
                // Both the quest's map and the global map get an empty entry for this location, so
                // the lookups below always find one.
                if (!Quest.DangerKnowledge.ContainsKey(lid))
                {
                    Quest.DangerKnowledge.Add(lid, new clEventList() { Events = new List<IAbility>() });
                }
                if (!SM.DangerKnowledge.ContainsKey(lid))
                {
                    SM.DangerKnowledge.Add(lid, new clEventList() { Events = new List<IAbility>() });
                }
                // The event is recorded only on the quest, and only when neither map already lists
                // it; UpdateDangers runs only after such an addition.
                if (!Quest.DangerKnowledge[lid].Events.Contains(Event) && !SM.DangerKnowledge[lid].Events.Contains(Event))
                {
                    Quest.DangerKnowledge[lid].Events.Add(Event);
                    Quest.UpdateDangers();
                }
            }

            foreach (clKnowledgeType kn in KnowledgeToReveal)
            {
                // A quest whose type lacks TaskFlag logs unknown knowledge and keeps it on the
                // quest. With no quest at all, or a TaskFlag quest, unknown knowledge goes
                // straight into global knowledge.
                if ((Quest != null) && (!Quest.QuestType.TaskFlag))
                {
                    // Checking Quest.Knowledge as well stops the same knowledge from being logged
                    // twice on one quest.
                    if (!SM.Knowledge.ContainsKey(kn.ID) && (!Quest.Knowledge.Contains(kn)))
                    {
                        Quest.AddLogBlock(new object[] { GameData.LogBlockTypes_Obj.Knowledge , GameData.LogIcons_Obj.KnowledgeDiscovered , kn , 0 });
                        Quest.Knowledge.Add(kn);
                    }
                }
                else
                {
                    if (!SM.Knowledge.ContainsKey(kn.ID)) // Pokud TaskFlag a neznámé, pak přečtu
                    {
                        MainLogic.AddKnowledge(kn , 0);
                    }
                }

            }
        }

        public static clItemsNeeded GiveFoodSuggestion(clQuest Quest)
        {
            // Hunger per member is the hourly rate plus half the work rate, times EstimatedTime.
            // Integer division drops any remainder, so a work rate of 5 adds 2.
            int energyNeeds = Quest.EstimatedTime * ( CONST.HUNGER_FOR_HOUR + CONST.HUNGER_FOR_WORK / 2 );
            int power = GameData.Items_Obj.RationSimple.GetAbility(GameData.Abilities_Obj.HungerChange).Power;
            // Energy needed by the whole group, divided by the ration power and rounded up, so
            // with needs 100, power 30 and 4 members the result is 14. A
            // HungerChange power of zero throws DivideByZeroException.
            int q = (energyNeeds * Quest.WholeGroup.Count + power - 1) / power;
            return new clItemsNeeded() { Quantity = q , ItemType = GameData.Items_Obj.RationSimple };
        }

        public static void FindFood(clQuest Quest, List<clItemsNeeded> FoodInSpire, List<clItemsNeeded> NeedMoreFood)
        {
            // Porovnam vyzivovou hodnotu jednotlivych stravitelnych veci
            List<clAbilityMod> list = Quest.GetAbilityList(GameData.Abilities_Obj.HungerChange);
            list = list.OrderByDescending(x => x.AbilityItem.Power).ToList();
            // Jdu od nejlepsiho po nejhorsi a zkousim jak dlouho vydrzi ve vsech charakteru
            int energyNeeds = Quest.EstimatedTime * (CONST.HUNGER_FOR_HOUR + CONST.HUNGER_FOR_WORK / 2) * Quest.WholeGroup.Count;
            int energy = 0;
            // Takes food greedily from the highest power down, adding each unit's power until the
            // needs are met or that stack's Quantity runs out. With needs of 100, a stack of 2 at
            // power 40 and a stack of 5 at power 10, it takes 2 units and then 2 units, stopping
            // at 100. Every stack visited gets an entry in FoodInSpire, even one whose Quantity is
            // 0.
            foreach (clAbilityMod mod in list)
            {
                int n = 0;
                clItemsNeeded needed = new clItemsNeeded { Quantity = 0 , ItemType = mod.AbilityData.Item.ItemType };
                while ((energy < energyNeeds) && (n < mod.AbilityData.Item.Quantity))
                {
                    needed.Quantity += 1;
                    energy += mod.AbilityItem.Power;
                    n++;
                }
                FoodInSpire.Add(needed);
                // Jestlize uz jsem dal dost vydrze, nepotrebuji lepsi a koncim
                if (energy >= energyNeeds) break;
            }

            // Ja nedostal dost veci ze zasoby jeste precist jestli chce neco koupit ($$BUY food$$)
            if (energyNeeds > energy)
            {
                // Only the shortfall left after the quest's own food is requested, as
                // RationSimple.
                int power = GameData.Items_Obj.RationSimple.GetAbility(GameData.Abilities_Obj.HungerChange).Power;
                int q = (energyNeeds - energy) / power;
                // Rounds up, as GiveFoodSuggestion does: a 70 shortfall at power 30 asks for 3
                // rations.
                if ((energyNeeds - energy) % power > 0) q++;
                clItemsNeeded needed = new clItemsNeeded();
                needed.ItemType = GameData.Items_Obj.RationSimple;
                needed.Quantity = q;
                NeedMoreFood.Add(needed);
            }
        }

        public static void FindEquipment(clQuest Quest, List<clItemsNeeded> NeedEquipment)
        {
            List<clEventType> AllDangers = new List<clEventType>();
            // Dangers are collected only from path coordinates whose Fog entry is true; Fog is
            // indexed by X, then Y.
            foreach (stCoordinate crd in Quest.Path)
            {
                if (SM.Map.Fog[crd.X][crd.Y])
                {
                    Quest.CollectDangers(AllDangers, crd);
                }
            }

            List<IHasKnowledge> ItemsList = new List<IHasKnowledge>();
            foreach (clEventType EvType in AllDangers)
            {
                // FindItem is called without a reveal list and with Level -1, so only in-play
                // matches and the lowest-skill or already known catalog items count. ItemsList
                // keeps one entry per object across all dangers.
                foreach (IHasKnowledge obj in FindItem(EvType))
                {
                    if (!ItemsList.Contains(obj)) ItemsList.Add(obj);
                }
            }
            
            foreach (IHasKnowledge item in ItemsList)
            {
                // Suggests one unit of each item; the cast throws InvalidCastException for any
                // match that is not a clItemType.
                NeedEquipment.Add(new clItemsNeeded() { ItemType = (clItemType)item , Quantity = 1 });
            }
        }
    }
}
