/*
 * Game logic for quests. It checks whether an hour is free on the quest schedule, picks a crafter,
 * reserves inventory for a recipe, works out which quests a map cell or location offers, keeps the
 * hospital log, and saves or loads itself. GetCraftingStock drives the ingredient helpers: the
 * stCraftStock list it builds is passed back into GetIngredientCount, GetFreeItems and
 * GetPotential so units already reserved are not counted twice. The quest-listing methods read
 * shared world state in SM and GameData, list unknown knowledge under Research, and fill a
 * clPossibleQuestsList through GetQuestType and CheckRitual. The serialization methods write no
 * data fields; they fire the four static hooks around framing records, and the version-safe reader
 * dispatches each field through the ReadField table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace LogicEngine
{
    /// <summary>
    /// Тут вся логика работы в квестах.
    /// </summary>
    public static class QuestLogic
    {
        /// <summary>
        /// Signature for a reader that consumes one saved field from the buffer; these readers are
        /// stored in ReadField.
        /// </summary>
        private delegate void DReadQuestLogicField(GBufferReader br);

        /// <summary>
        /// Field readers keyed by hash id or field name. DeserializeFieldVersionSafe tries the id
        /// first, then the name, and skips the field when neither key is present.
        /// </summary>
        private static Dictionary<string, DReadQuestLogicField> ReadField = new Dictionary<string, DReadQuestLogicField>();

        /// <summary>
        /// Hooks fired by the serialization paths below; each is checked for null before it is
        /// called, so an unsubscribed hook is skipped.
        /// </summary>
        public static Action OnBeforeSerialize;
        public static Action OnAfterSerialize;
        public static Action OnBeforeDeserialize;
        public static Action OnAfterDeserialize;
        
        /// <summary>
        /// Проверяет время на оцупность.
        /// </summary>
        /// <param name="Time">Время, 0-23.</param>
        /// <returns>Время занято?</returns>
        public static bool IsWorkTime(int Time)
        {
            // Wraps the hour into the schedule's range, so an hour past the end of the day maps
            // back onto a slot; for example, HOURS_IN_DAY + 2 reads slot 2.
            Time %= CONST.HOURS_IN_DAY;
            // Only Eat and Sleep slots count as free time; any other scheduled task makes the hour
            // busy.
            if (SM.QuestSchedule[Time] == GameData.Tasks_Obj.Eat || SM.QuestSchedule[Time] == GameData.Tasks_Obj.Sleep)
                return false;
            return true;
        }

        /// <summary>
        /// Picks the person best suited to the craft. Anyone who has the craft beats anyone who
        /// lacks it, and within the same group the higher Practice in the craft's skill wins. On a
        /// tie the earlier person stays, and an empty list gives null. Example: A (no craft,
        /// Practice 5), B (craft, 2), C (craft, 3). A is taken first, B replaces A because B has
        /// the craft, and C replaces B because 3 &gt; 2.
        /// </summary>
        public static clCharacter GetBestCrafter(List<clCharacter> people, clCraftType craft)
        {
            clCharacter result = null;
            clSkillType skillType = craft.SkillType;

            foreach (clCharacter person in people)
            {
                // Once result has the craft, only the Practice comparison below can replace it,
                // and only when the newcomer has the craft too.
                if ((result == null) || 
                    ((!result.HasCraft(craft)) && (person.HasCraft(craft))))
                {
                    result = person;
                    continue;
                }
                // A newcomer without the craft never displaces a result that has it.
                if ((result.HasCraft(craft)) && (!person.HasCraft(craft)))
                    continue;
                // Reached when both have the craft or both lack it; the strict less-than keeps the
                // earlier person on equal Practice.
                if (result.GetSkill(skillType).Practice < person.GetSkill(skillType).Practice)
                    result = person;
            }
            return result;
        }

        /// <summary>
        /// Ищет лучшего человека по логике
        /// </summary>
        public static clCharacter GetBestCrafter(List<clCharacter> people, clCraftType craft, int value)
        {
            // Only people whose Theory reaches value are eligible, and null is returned when
            // nobody qualifies. A person replaces the current result unless the result is at least
            // as good in both craft experience and skill chance. So someone better in only one of
            // the two still wins, and the outcome depends on list order.
            clCharacter result = null;
            clSkillType skillType = craft.SkillType;

            foreach (clCharacter person in people)
            {
                if (person.GetSkill(skillType).Theory < value) continue;
                if ((result != null) && (result.GetCraftExp(craft) >= person.GetCraftExp(craft)) &&
                        (result.GetSkillChance(skillType, value) >= person.GetSkillChance(skillType, value)))
                    continue;
                result = person;
            }
            return result;
        }

        /// <summary>
        /// Counts units of the items that match the property or the item type. An item with any
        /// entry in stock is left out with its whole quantity, even if only part of it is reserved.
        /// Example: stacks of 4 and 3 of the type, with the 4-stack listed in stock, give 3.
        /// </summary>
        private static int GetIngredientCount(List<clItem> inventory, List<stCraftStock> stock, 
            clIngredientPropertyType property, clItemType itemType)
        {
            int result = 0;

            foreach (clItem item in inventory)
            {
                // && binds tighter than ||, so this reads as (property set and matched) or (item
                // type set and equal); a null argument simply disables its own test.
                if ((property != null) && (item.CheckIngredient(property)) || ((itemType != null) && (item.ItemType == itemType)))
                {
                    result += item.Quantity;
                    foreach (stCraftStock stcraft in stock)
                        if (stcraft.Item == item)
                        {
                            result -= item.Quantity;
                            break;
                        }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns how many of the recipe's ingredient properties the item satisfies, counting one
        /// per matching property.
        /// </summary>
        private static int GetItemPropCount(clItem item, clRecipe recipe)
        {
            int result = 0;

            foreach (clIngredientPropertyType prop in recipe.IngredientProperties)
                if (item.CheckIngredient(prop))
                    result += 1;
            return result;
        }

        /// <summary>
        /// Gives the units of the item not yet reserved: its quantity minus every stock entry for
        /// the same item, summed when there are several. Example: quantity 5 with entries of 2 and
        /// 1 gives 2.
        /// </summary>
        private static int GetFreeItems(clItem item, List<stCraftStock> stock)
        {
            int result = item.Quantity;

            foreach (stCraftStock sitem in stock)
                if (sitem.Item == item)
                    result -= sitem.Quantity;
            return result;
        }

        /// <summary>
        /// One recipe property slot in GetCraftingStock. Candidates are items that may still go to
        /// this slot, and Used are items committed to it. Both lists are references, so changes
        /// made through a copy of the struct, as in a foreach, reach the slot stored in the list.
        /// </summary>
        private struct stRecipeSlot
        {
            public clIngredientPropertyType Property;
            public List<clItem> Used;
            public List<clItem> Candidates;
        }

        /// <summary>
        /// Total free units a slot can draw on from its candidates and its committed items;
        /// GetCraftingStock uses it to break ties toward the slot with less supply.
        /// </summary>
        private static int GetSlotPotential(stRecipeSlot slot, List<stCraftStock> stock)
        {
            int result = 0;

            foreach (clItem item in slot.Candidates)
                result += GetFreeItems(item, stock);
            foreach (clItem item in slot.Used)
                result += GetFreeItems(item, stock);

            return result;
        }

        /// <summary>
        /// The bottleneck across slots if every candidate of itemType were kept only in slot
        /// slotIndex. Passing null counts all candidates. Returns -1 when there are no slots.
        /// </summary>
        private static int GetPotential(List<stRecipeSlot> slots, clItemType itemType, int slotIndex, List<stCraftStock> stock)
        {
            int result = -1;

            for (int i = 0; i < slots.Count; i++)
            {
                int cur = 0;

                // Committed items always count toward their own slot.
                foreach (clItem item in slots[i].Used)
                    cur += GetFreeItems(item, stock);
                // A candidate of itemType counts only in slotIndex, as if that type were already
                // committed there; candidates of other types count in every slot. With itemType
                // null, every candidate that has a type counts.
                foreach (clItem item in slots[i].Candidates)
                    if ((itemType != item.ItemType) || (i == slotIndex))
                        cur += GetFreeItems(item, stock);

                // Keeps the smallest slot total. Example: X (type T, 3 free) is a candidate in
                // slots 0 and 1, and Y (type U, 2 free) only in slot 1. With null: slot 0 has 3,
                // slot 1 has 5, so the result is 3. With T in slot 0: slot 0 has 3, slot 1 has 2,
                // so 2. With T in slot 1: slot 0 has 0, so 0.
                if ((result < 0) || (cur < result))
                    result = cur;
            }
            return result;
        }

        #region GetCraftingStock
        /// <summary>
        /// Подбирает подходящие ингредиенты для наложения рецепта.
        /// </summary>
        public static List<stCraftStock>GetCraftingStock(clRecipe recipe, List<clItem> inventory, int needQuantity, out int maxQuantity)
        {
            // Reserves inventory for needQuantity crafts of the recipe and returns the
            // reservations, or returns null with maxQuantity set when that is not possible. With
            // needQuantity 0 it instead finds how many crafts fit, reports that in maxQuantity,
            // and reserves for fixed ingredients only. maxQuantity stays -1 when the recipe has
            // neither a positive-quantity ingredient nor a property.
            maxQuantity = -1;
            List<stCraftStock> result = new List<stCraftStock>();

            foreach (clItemsNeeded ing in recipe.Ingredients)
            {
                // An ingredient with zero or negative quantity needs nothing and is skipped, which
                // also keeps the division below from dividing by zero.
                if (ing.Quantity <= 0) continue;
                // Whole crafts this ingredient allows, rounded down: 7 free units at 2 per craft
                // give 3. Items already reserved for earlier ingredients are left out by
                // GetIngredientCount.
                int maxCurQnt = GetIngredientCount(inventory, result, null, ing.ItemType) / ing.Quantity;

                if (maxCurQnt < needQuantity) // количество, которое мы можем скрафтить меньше, чем необходимо
                {
                    maxQuantity = 0;
                    return null;
                }

                int reserveNeed = needQuantity * ing.Quantity;

                // In max-finding mode the reservation follows the smallest count found so far.
                // Example: an ingredient allowing 5 crafts sets maxQuantity to 5; a later one
                // allowing 3 lowers it to 3 and reserves for 3.
                if (needQuantity == 0)
                {
                    if ((maxQuantity < 0) || (maxCurQnt < maxQuantity))
                        maxQuantity = maxCurQnt;
                    reserveNeed = maxQuantity * ing.Quantity;
                }

                // Takes from matching stacks in inventory order until reserveNeed is covered; a
                // stack with too few free units gives all of them and the walk goes on.
                foreach (clItem item in inventory)
                    if (item.ItemType == ing.ItemType)
                    {
                        int freeQnt = GetFreeItems(item, result);
                        if (freeQnt < reserveNeed)
                        {
                            result.Add(new stCraftStock() { Item = item, Quantity = freeQnt });
                            reserveNeed -= freeQnt;
                        }
                        else
                        {
                            result.Add(new stCraftStock() { Item = item, Quantity = reserveNeed });
                            break;
                        }
                    }
            }

            // Property ingredients. Each recipe property is a slot that needs one unit per craft,
            // and any item with the property can fill it, but each item type ends up committed to
            // only one slot.
            if (recipe.IngredientProperties.Count > 0)
            {
                List<stRecipeSlot> slots = new List<stRecipeSlot>();
                foreach (clIngredientPropertyType prop in recipe.IngredientProperties)
                    slots.Add(new stRecipeSlot() { Property = prop, Candidates = new List<clItem>(), Used = new List<clItem>() });

                // An item with several matching properties becomes a candidate in each of those
                // slots; items whose units are all taken by the fixed ingredients are left out.
                foreach (clItem item in inventory)
                    foreach (stRecipeSlot slot in slots)
                        if ((item.CheckIngredient(slot.Property)) && (GetFreeItems(item, result) > 0))
                            slot.Candidates.Add(item);

                bool hasCandidates = true;
                while (hasCandidates)
                {
                    // Bottleneck with every candidate counted. No commitment can raise it, so 0
                    // means some slot can never be filled.
                    int needPot = GetPotential(slots, null, 0, result);
                    if (needPot == 0)
                    {
                        maxQuantity = 0;
                        return null;
                    }

                    int bestPot = -1;
                    clItemType bestItemType = null;
                    int slotIndex = 0;

                    // Tries committing each candidate's type to its slot and keeps the choice with
                    // the highest resulting bottleneck. On a tie for the same type, the slot with
                    // the smaller GetSlotPotential is preferred, leaving richer slots their
                    // alternatives.
                    for (int slot1 = 0; slot1 < slots.Count; slot1++)
                    {
                        foreach (clItem item1 in slots[slot1].Candidates)
                        {
                            int curPot = GetPotential(slots, item1.ItemType, slot1, result);
                            if (bestPot == curPot)
                            {
                                if ((bestItemType == item1.ItemType) && (GetSlotPotential(slots[slot1], result) < GetSlotPotential(slots[slotIndex], result)))
                                    slotIndex = slot1;
                            }
                            if ((bestPot < 0) || (curPot > bestPot))
                            {
                                bestPot = curPot;
                                bestItemType = item1.ItemType;
                                slotIndex = slot1;
                            }
                            // curPot counts a subset of what needPot counts, so it can never
                            // exceed needPot. Reaching needPot means no better choice exists, and
                            // the search stops.
                            if (bestPot == needPot)
                                break;
                        }
                        if (bestPot == needPot)
                            break;
                    }

                    // Guards against a round in which no item type was chosen; the failure is
                    // logged and nothing is reserved.
                    if (bestItemType == null)
                    {
                        Log.AddLog("! Error in GetCraftingStock, cannot choose ingredient! Recipe: " + recipe.Item.Knowledge.Name);
                        maxQuantity = 0;
                        return null;
                    }

                    // Removes the chosen type from the candidates of every slot and commits it
                    // only in the chosen slot. Iterating backwards keeps indexes valid during
                    // removal. Each round removes at least one candidate, so the outer loop ends.
                    for (int slot1 = 0; slot1 < slots.Count; slot1++)
                    {
                        for (int item1 = slots[slot1].Candidates.Count - 1; item1 >= 0; item1--)
                        {
                            if (slots[slot1].Candidates[item1].ItemType == bestItemType)
                            {
                                if (slot1 == slotIndex)
                                    slots[slot1].Used.Add(slots[slot1].Candidates[item1]);
                                slots[slot1].Candidates.Remove(slots[slot1].Candidates[item1]);
                            }
                        }
                    }

                    hasCandidates = false;
                    for (int slot1 = 0; slot1 < slots.Count; slot1++)
                        if (slots[slot1].Candidates.Count > 0)
                        {
                            hasCandidates = true;
                            break;
                        }
                }

                // Crafts the committed items allow: the smallest free total over all slots.
                int needQuantity2 = GetPotential(slots, null, 0, result);

                if ((maxQuantity < 0) || (needQuantity2 < maxQuantity))
                    maxQuantity = needQuantity2;

                // Here maxQuantity keeps the limit just found rather than 0, so a caller can see
                // how many crafts would fit.
                if (needQuantity2 < needQuantity)
                    return null;

                // In max-finding mode nothing is reserved for the slots.
                if (needQuantity > 0)
                {
                    for (int slot1 = 0; slot1 < slots.Count; slot1++)
                    {
                        // Each slot needs needQuantity units, one per craft, taken from its
                        // committed items.
                        int reserveNeed2 = needQuantity;
                        while (reserveNeed2 > 0)
                        {
                            // сортируем по цене
                            clItem bestItem = null;
                            foreach (clItem item1 in slots[slot1].Used)
                            {
                                // Picks the cheapest committed item; among equal prices, the one
                                // with the higher SpoilChance is used first.
                                if ((bestItem == null) || (bestItem.ItemType.Price > item1.ItemType.Price))
                                    bestItem = item1;
                                if ((bestItem.ItemType.Price == item1.ItemType.Price) && (item1.ItemType.SpoilChance > 0))
                                    // если цена равна, ставим на приоритет истребления продукт, который быстрее испортится
                                    if (bestItem.ItemType.SpoilChance < item1.ItemType.SpoilChance)
                                        bestItem = item1;
                            }

                            // The committed items ran out before the slot was covered.
                            if (bestItem == null)
                            {
                                Log.AddLog("! Error in GetCraftingStock, cannot choose item! Recipe: " + recipe.Item.Knowledge.Name);
                                maxQuantity = 0;
                                return null;
                            }

                            // A stack with fewer free units than still needed gives all of them.
                            // Otherwise only the remainder is taken and the slot is done.
                            int freeQnt = GetFreeItems(bestItem, result);
                            if (freeQnt < reserveNeed2)
							{
                                result.Add(new stCraftStock() { Item = bestItem, Quantity = freeQnt, SlotIndex = slot1 });
                                reserveNeed2 -= freeQnt;
                            }
                            else
                            {
                                result.Add(new stCraftStock() { Item = bestItem, Quantity = reserveNeed2, SlotIndex = slot1 });
                                reserveNeed2 = 0;
                            }
							
                            // The item leaves Used so the next pass picks a different one.
                            slots[slot1].Used.Remove(bestItem);
                        }
                    }
                }
            }

            // Holds every reservation: fixed ingredients first, then slot entries tagged with
            // SlotIndex.
            return result;
        }
        #endregion
        

        #region Cultivation

        /// <summary>
        /// Проверяет, можно ли читать книгу с точки зрения знаний.
        /// </summary>
        /// <param name="reader">Читатель.</param>
        /// <param name="book">Книга.</param>
        /// <returns>Меньше или равно 0 - нельзя читать. -1 - читать больше нечего, -2 - уровень знаний слишком низок.</returns>
        public static int GetBookInsight(clCharacter reader, clBookType book)
        {
            // Returns -1 when the reader has finished the book, and -2 when the book has a skill
            // and the reader's Theory is below the book's level; otherwise 1. A book without a
            // skill is readable unless finished.
            if (book.Finished(reader))
                return -1;
            if (book.Skill != null)
            {
                clSkill skill = reader.GetSkill(book.Skill);
                if (skill.Theory < book.GetSkill())
                    return -2;
            }
            return 1;
        }

        /// <summary>
        /// Проверяет, можно ли читать книгу, если скиллом доступны все книги.
        /// </summary>
        /// <param name="reader">Читатель.</param>
        /// <param name="goal">Книга.</param>
        /// <returns>Подходящая для скилла книга есть в мире.</returns>
        public static bool GetBookToRead(clCharacter reader, clSkillType goal)
        {
            // Scans every item in the world for a non-fiction book on the goal skill that
            // GetBookInsight lets this reader read; the first match returns true.
            foreach (clItem item in SM.Items)
            {
                if ((item.ItemType != null) && (item.ItemType.Book != null) && (!item.ItemType.Book.IsFiction) && (item.ItemType.Book.Skill == goal) 
                    && (GetBookInsight(reader, item.ItemType.Book) > 0))
                    return true;
            }
            return false;
        }
        #endregion

        #region Общие
        /// <summary>
        /// Возвращает тип квеста по типу предмета (ресурса / варенки).
        /// </summary>
        /// <param name="item">Предмет.</param>
        /// <returns>Если что-то пошло не так - то null</returns>
        public static clQuestType GetQuestType(clItemType item)
        {
            // Returns the first quest type whose skill and craft both equal those of the item's
            // knowledge.
            foreach (clQuestType qt in GameData.QuestTypes)
                if (qt.Skill == item.Knowledge.SkillType && qt.Craft == item.Knowledge.CraftType)
                    return qt;
            Log.AddLog("!! Error! No valid quest type for item " + item.Knowledge.Name);
            return null;
        }

        /// <summary>
        /// Выдает возможные квесты в данной местности.
        /// </summary>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <returns>Список возможных квестов.</returns>
        public static clPossibleQuestsList GetPossibleQuests(int x, int y)
        {
            // Collects quests for the hex at (x, y) from its resources, plus Exploration when
            // fog-free cells lie within the scouting radius.
            clPossibleQuestsList result = new clPossibleQuestsList();

            List<clResource> res = MapLogic.MapGetResources(new HexCoord(x,y), true, null);
            // Resources whose quest type or knowledge record is missing are skipped. Known ones
            // (Level above 0) go under their quest type, with several items sharing one entry;
            // unknown ones are listed under Research by their knowledge.
            foreach (clResource r in res)
            {
                clQuestType qt = GetQuestType(r.Item);
                if (qt != null)
                {
                    clKnowledge k = MainLogic.GetKnowledge(r.Item.Knowledge);
                    if (k != null)
                    {
                        if (k.Level > 0)
                        {
                            if (!result.Quests.ContainsKey(qt))
                            {
                                result.Quests.Add(qt, new clPossibleQuests());
                            }
                            result.Quests[qt].Objects.Add(r.Item);
                        }
                        else
                        {
                            if (!result.Quests.ContainsKey(GameData.QuestTypes_Obj.Research))
                                result.Quests.Add(GameData.QuestTypes_Obj.Research, new clPossibleQuests());
                            result.Quests[GameData.QuestTypes_Obj.Research].Objects.Add(r.Item.Knowledge);
                        }
                    }
                }
            }

            // Scans the square around (x, y), clipped to the map with an inclusive lower bound and
            // an exclusive upper bound, and tests only cells inside the circle; the first cell
            // whose Fog flag is false ends both loops.
            int radius = CONST.SCOUTING_RADIUS;
            bool hasClearCell = false;
            for (int xx = DM.GetMax(x - radius, 0); xx < DM.GetMin(x + radius, SM.Map.Settings.X); xx++)
            {
                if (hasClearCell)
                    break;
                for (int yy = DM.GetMax(y - radius, 0); yy < DM.GetMin(y + radius, SM.Map.Settings.Y); yy++)
                {
                    if (MapLogic.IsInsideCircle(xx, yy, x, y, radius) && !SM.Map.Fog[xx][yy])
                    {
                        hasClearCell = true;
                        break;
                    }
                }
            }
            if (hasClearCell)
                result.Quests.Add(GameData.QuestTypes_Obj.Exploration, new clPossibleQuests());

            return result;
        }

        /// <summary>
        /// Выдает возможные квесты для локации.
        /// </summary>
        /// <param name="location">Локация.</param>
        /// <returns>Список возможных квестов.</returns>
        public static clPossibleQuestsList GetPossibleQuests(clLocation location)
        {
            clPossibleQuestsList result = new clPossibleQuestsList();

            // Village, Town, Castle and Mill locations offer no quests and get an empty list.
            if (location.LocationType == GameData.LocationTypes_Obj.Village ||
                location.LocationType == GameData.LocationTypes_Obj.Town ||
                location.LocationType == GameData.LocationTypes_Obj.Castle ||
                location.LocationType == GameData.LocationTypes_Obj.Mill)
                return result;

            // рит.
            if (location.LocationType.QuestTypes.Contains(GameData.QuestTypes_Obj.Ritual)
                && location.Energy > 0)
            {
                // Ritual quests need the location type to allow them and some Energy left. An
                // EnergyStash location always gets the check; an EnergyIncome location only when
                // no ritual in SM.Rituals is already bound to it.
                if (location.LocationType.GetAbility(GameData.Abilities_Obj.EnergyStash) != null)
                    CheckRitual(result, GameData.Abilities_Obj.EnergyStash);

                if (location.LocationType.GetAbility(GameData.Abilities_Obj.EnergyIncome) != null)
                {
                    bool noRitual = true;
                    foreach (clRitual r in SM.Rituals)
                        if (r.Location == location)
                        {
                            noRitual = false;
                            break;
                        }
                    if (noRitual)
                        CheckRitual(result, GameData.Abilities_Obj.EnergyIncome);
                }
            }

            // сырье
            if (location.LocationType == GameData.LocationTypes_Obj.Deposit && location.Resource != null)
            {
                // A known deposit offers its quest only while Deposit is above 0; an unknown one
                // adds its knowledge to Research whatever the amount.
                clResource dep = location.Resource;
                clQuestType qt = GetQuestType(dep.Item);
                if (qt != null)
                {
                    clKnowledge k = MainLogic.GetKnowledge(dep.Item.Knowledge);
                    if (k != null)
                    {
                        if (k.Level > 0)
                        {
                            if (!result.Quests.ContainsKey(qt) && dep.Deposit > 0)
                            {
                                result.Quests.Add(qt, new clPossibleQuests());
                                result.Quests[qt].Objects.Add(dep);
                            }
                        }
                        else
                        {
                            if (!result.Quests.ContainsKey(GameData.QuestTypes_Obj.Research))
                                result.Quests.Add(GameData.QuestTypes_Obj.Research, new clPossibleQuests());
                            result.Quests[GameData.QuestTypes_Obj.Research].Objects.Add(dep.Item.Knowledge);
                        }
                    }
                }
            }

            // охота и рыболовство
            if ((location.LocationType == GameData.LocationTypes_Obj.Areal || 
                location.LocationType == GameData.LocationTypes_Obj.Dwelling) && location.Dweller != null)
            {
                // Hunting and fishing depend on knowledge of the creature, not of the resource. A
                // known creature offers the quest for location.Resource while it has stock left;
                // an unknown one adds the creature knowledge's type to Research.
                clDweller dweller = location.Dweller;
                clKnowledge k = MainLogic.GetKnowledge(dweller.Creature.Knowledge);
                if (k != null)
                {
                    if (k.Level > 0)
                    {
                        if (location.Resource != null)
                        {
                            clResource res = location.Resource;
                            clQuestType qt = GetQuestType(res.Item);
                            if (qt != null)
                            {
                                if (!result.Quests.ContainsKey(qt) && res.Deposit > 0)
                                {
                                    result.Quests.Add(qt, new clPossibleQuests());
                                    result.Quests[qt].Objects.Add(res);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (!result.Quests.ContainsKey(GameData.QuestTypes_Obj.Research))
                            result.Quests.Add(GameData.QuestTypes_Obj.Research, new clPossibleQuests());
                        result.Quests[GameData.QuestTypes_Obj.Research].Objects.Add(k.KnowledgeType);
                    }
                }
            }

            // разведка.
            bool hasHidden = false;
            // Exploration is offered when at least one inner location is still hidden.
            foreach (clLocation inner in location.InnerLocations)
                if (inner.Visibility == eVisibility.Hidden)
                {
                    hasHidden = true;
                    break;
                }
            if (hasHidden)
                result.Quests.Add(GameData.QuestTypes_Obj.Exploration, new clPossibleQuests());

            return result;
        }

        /// <summary>
        /// Проверяет, можно ли выполнить ритуал, и если можно, добавляет соответствующий квест.
        /// </summary>
        private static void CheckRitual(clPossibleQuestsList result, IAbility ability)
        {
            // Uses the first spell with a positive cast time that has the ability, and adds
            // nothing when no such spell exists. A known spell is offered as a Ritual object;
            // otherwise its knowledge is listed under Research.
            clSpell spell = null;
            foreach (clSpell s in GameData.Spells)
                if (s.CastTime > 0 && s.GetAbility(ability) != null)
                {
                    spell = s;
                    break;
                }
            if (spell == null)
                return;
            clKnowledge k = MainLogic.GetKnowledge(spell.Knowledge);
            if (k != null && k.Level > 0)
            {
                if (!result.Quests.ContainsKey(GameData.QuestTypes_Obj.Ritual))
                    result.Quests.Add(GameData.QuestTypes_Obj.Ritual, new clPossibleQuests());
                result.Quests[GameData.QuestTypes_Obj.Ritual].Objects.Add(spell);
            }
            else
            {
                if (!result.Quests.ContainsKey(GameData.QuestTypes_Obj.Research))
                    result.Quests.Add(GameData.QuestTypes_Obj.Research, new clPossibleQuests());
                result.Quests[GameData.QuestTypes_Obj.Research].Objects.Add((spell).Knowledge);
            }
        }
        
        /// <summary>
        /// Проверяет группу квеста на доступность.
        /// </summary>
        /// <param name="Quest">Проверяемый квест.</param>
        /// <returns>Ксли в проверяемом квесте есть занятый совместный член - возвращает соответствующий квест.</returns>
        public static clQuest CheckAvailability(clQuest Quest)
        {
            // Returns the first existing quest with the same type and goal whose group has no
            // member outside Quest's group, or null if there is none. A quest with an empty group
            // matches on type and goal alone.
            foreach (clQuest q in SM.Quests)
            {
                if (q.QuestType != Quest.QuestType) continue;
                if (q.Goal != Quest.Goal) continue;
                if (q.WholeGroup.Except(Quest.WholeGroup).ToList().Count > 0) continue;
                return q;
            }
            return null;
        }
        #endregion

      #region Медицина

        /// <summary>
        /// Добавляет запись в журнал больницы о ходе лечения персонажа.
        /// </summary>
        /// <param name="Entry">Данные по лечению.</param>
        public static void AddHospitalLog(clHospitalLog Entry)
        {
            // The log keeps one entry per patient and illness pair.
            for (int i = 0; i < SM.HospitalLog.Count; i++)
            {
                if (SM.HospitalLog[i].Patient == Entry.Patient && SM.HospitalLog[i].Illness == Entry.Illness)
                {
                    // An entry with the same Action leaves the stored one untouched, Time
                    // included; only a changed Action overwrites the fields and raises Modified.
                    if (Entry.Action != SM.HospitalLog[i].Action)
                    {
                        SM.HospitalLog[i].Action = Entry.Action;
                        SM.HospitalLog[i].Doctor = Entry.Doctor;
                        SM.HospitalLog[i].Illness = Entry.Illness;
                        SM.HospitalLog[i].InBad = Entry.InBad;
                        SM.HospitalLog[i].NeedItem = Entry.NeedItem;
                        SM.HospitalLog[i].Patient = Entry.Patient;
                        SM.HospitalLog[i].Time = Entry.Time;
                        SM.HospitalLog[i].UsedItem = Entry.UsedItem;
                        if (clHospitalLog.Modified != null) clHospitalLog.Modified(SM.HospitalLog[i]);
                    }
                    return;
                }
            }
            // A new pair is appended without raising Modified.
            SM.HospitalLog.Add(Entry);
        }

        /// <summary>
        /// Возвращает ближайшую нужду в лечении.
        /// </summary>
        public static clCondition GetHealingGoal(clCharacter patient)
        {
            // No HealthLack condition means no healing is needed, and null is returned.
            clCondition result = patient.GetCondition(GameData.Conditions_Obj.HealthLack);
            if (result == null)
                return null;

            // Power is overwritten with the current HP damage on the condition object returned by
            // GetCondition.
            result.Power = patient.CountHPDamage();
            return result;
            
        }
        #endregion

        #region Serialization
        public static string SourcePath
        {
            get
            {
                // Directory of the running executable, with a trailing backslash.
                string path = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\";
                // When the path contains the prefix, its first six characters, the prefix's
                // length, are dropped.
                if (path.IndexOf("file:\\") > -1)
                    path = path.Substring(6);
                return path;
            }
        }

        public static void InitValues()
        {
        }

        public static void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public static byte[] SerializeBin()
        {
            using (GBufferWriter writer = new GBufferWriter())
            {
                SerializeBin(writer);
                return writer.ToArray();
            }
        }

        /// <summary>
        /// Fires the before and after hooks with nothing written between them.
        /// </summary>
        public static void SerializeBin(GBufferWriter bw)
        {
            if (OnBeforeSerialize != null) OnBeforeSerialize();
            if (OnAfterSerialize != null) OnAfterSerialize();
        }

        public static void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public static byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter writer = new GBufferWriter())
            {
                SerializeBinVersionSafe(writer);
                return writer.ToArray();
            }
        }

        /// <summary>
        /// Writes a field count of 0 between the hooks; DeserializeBinVersionSafe reads this count
        /// first.
        /// </summary>
        public static void SerializeBinVersionSafe(GBufferWriter bw)
        {
            if (OnBeforeSerialize != null) OnBeforeSerialize();
            bw.Write(0);
            if (OnAfterSerialize != null) OnAfterSerialize();
        }

        public static void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored and leaves state unchanged.
            if (File.Exists(fileName))
                DeserializeBin(File.ReadAllBytes(fileName));
        }

        public static void DeserializeBin(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(data, 0))
            {
                DeserializeBin(reader);
            }
        }

        /// <summary>
        /// Mirrors SerializeBin: no data is read, and only the hooks fire.
        /// </summary>
        public static void DeserializeBin(GBufferReader br)
        {
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();
            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }

        public static void DeserializeBinVersionSafe(GBufferReader br)
        {
            // Reads the field count written by SerializeBinVersionSafe; with 0, no field is read
            // and no hook fires.
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
                DeserializeFieldVersionSafe(br);
        }

        private static void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // The hooks fire around each field, not once around the whole read.
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();
            string hashId = br.ReadString();
            string hashName = br.ReadString();
            // Offset where the next field begins, used to skip a field that no reader handles.
            int nextPosition = br.ReadInt32();
            // Lookup goes by hash id first, then by name, so a field still loads by name when its
            // id changes; each miss is logged.
            if (ReadField.ContainsKey(hashId))
                ReadField[hashId](br);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID QuestLogic." + hashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashName))
                    ReadField[hashName](br);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName QuestLogic." + hashName + " not found. Goto next field.", "");
                    br.Position = nextPosition;
                }
            }
            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }

        public static void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }

        public static void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(data, 0))
            {
                DeserializeBinVersionSafe(reader);
            }
        }

        /// <summary>
        /// Adds two steps to the progress total; Save writes two records.
        /// </summary>
        private static void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            pc.MaxValue++;
        }

        public static void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            // Buffers the records in memory and writes them with one WriteAllBytes; SaveStr passes
            // the file name to the saver instead.
            using (FileStringSaver saver = new FileStringSaver(prg))
            {
                Save(saver, "QuestLogic", "5FC2E477F7F8A6D3", "");
                data = saver.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        public static void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver saver = new FileStringSaver(fileName, prg))
            {
                Save(saver, "QuestLogic", "5FC2E477F7F8A6D3", "");
            }
        }

        public static void Save(FileStringSaver fs, string objName, string objID, string key = "")
        {
            // An 'O' record opens the static object and an 'E' record closes it; no fields are
            // written between them.
            fs.Write(new FSItem('O') { Name = objName, FieldID = objID, ListType = "None", FieldType = "Static", ClassID = "5FC2E477F7F8A6D3", KeyValue = key });
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public static void Load(string fileName, ProgressCalc prg = null)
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

        public static void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader loader = new FileStringLoader(fileName, prg))
                {
                    Load(loader);
                }
            }
        }

        public static void Load(FileStringLoader sr)
        {
            // Reads records until the 'E' closing record or the end of the file, discarding their
            // contents.
            while (!sr.EndFile)
            {
                if (sr.Read().Mode == 'E')
                    return;
            }
        }

        public static string Serialize()
        {
            // The before hook fires here and the after hook inside Serialize(GStringWriter,
            // string), so calling that overload directly fires only the after hook.
            if (OnBeforeSerialize != null) OnBeforeSerialize();
            using (GStringWriter writer = new GStringWriter())
            {
                Serialize(writer, "QuestLogic");
                return writer.ToString();
            }
        }

        public static void Serialize(GStringWriter sw, string tag_name)
        {
            // An empty tag falls back to "QuestLogic"; a null writer is replaced by a new one
            // whose output is not returned.
            if (tag_name == "") tag_name = "QuestLogic";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteEndObject(tag_name);
            if (OnAfterSerialize != null) OnAfterSerialize();
        }

        public static void Deserialize(string data)
        {
            using (GStringReader reader = new GStringReader(data))
            {
                // The object is passed on only when it exists and has fields; the root is freed in
                // finally even if deserializing throws.
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject("QuestLogic");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                            Deserialize(item, true);
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
        }

        public static void Deserialize(ReadItem sr, bool isStatic = true)
        {
            // The before hook fires even for null input; the after hook fires only when sr is
            // present.
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();
            if (sr == null) return;
            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }

        /// <summary>
        /// Parses the mod file for a QuestLogic object, then has TagValues load the same file, then
        /// InitMod reads and parses it again.
        /// </summary>
        public static void LoadMod(string fileName)
        {
            if (!File.Exists(fileName)) return;
            string text = File.ReadAllText(fileName);
            using (GStringReader reader = new GStringReader(text))
            {
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject("QuestLogic");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                            LoadMod(item);
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
            TagValues.LoadMod(fileName);
            InitMod(fileName);
        }

        public static void LoadMod(ReadItem sr)
        {
        }

        /// <summary>
        /// Parses the file as LoadMod does but hands the object to InitMod(ReadItem); a missing
        /// file returns at once.
        /// </summary>
        public static void InitMod(string fileName)
        {
            if (!File.Exists(fileName)) return;
            string text = File.ReadAllText(fileName);
            using (GStringReader reader = new GStringReader(text))
            {
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject("QuestLogic");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                            InitMod(item);
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
        }

        public static void InitMod(ReadItem sr)
        {
        }
        #endregion
    }
}
