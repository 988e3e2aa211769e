/*
 * Manages lists of clItem as inventories: adding, removing, finding, moving, damaging, creating
 * and using items, and checking recipes against an inventory. Item types with Durability 0 are
 * stackable and live as one entry whose Quantity grows and shrinks. Types with positive Durability
 * are kept as separate entries of Quantity 1, each wearing down on its own. Moving, damaging and
 * the type-based overloads go through the object-based AddItem and RemoveItem, so they follow the
 * same merging, unequipping and logging rules. Logging goes to an optional ILoggable, and the add
 * and remove methods skip it when none is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LogicEngine;


namespace LogicEngine
{
    /// <summary>
    /// This class help to work with clItem
    /// </summary>

    public static partial class ItemLogic
    {
        /// <summary>
        /// Stackable items merge into an existing entry of the same type; in that case the passed
        /// object itself is not stored. Otherwise the object is added as is. Durable items are
        /// split into Quantity entries of one unit each: the passed object becomes the first and
        /// the rest are copies with InUse cleared. One log entry is written per unit. A zero
        /// Quantity adds nothing.
        /// </summary>
        public static void AddItem(clItem Item, List<clItem> Inventory, ILoggable GameLog = null)
        {
            if (Item.Quantity == 0)
                return;

            if (Item.ItemType.Durability == 0)
            {
                if (GameLog != null)
                    GameLog.AddLogObjects(Item.ItemType, Item.Quantity);

                clItem FindItm = FindItem(Item.ItemType, Inventory);

                if (FindItm != null)
                {
                    FindItm.Quantity += Item.Quantity;
                }
                else
                    Inventory.Add(Item);
            }

            else
            {
                // Example: Quantity 3 of a durable type leaves Item with Quantity 1 in the list,
                // followed by two copies, three entries in all.
                int Qu = Item.Quantity;
                Item.Quantity = 1;

                for (int i = 0; i < Qu; i++)
                {
                    if (i == 0)
                    {
                        Inventory.Add(Item);
                    }
                    else
                    {
                        clItem NewItem = new clItem(Item);
                        NewItem.InUse = null;

                        if (Item.Durability < Item.ItemType.Durability) // Copies of a used item are not created as new ones.
                        {
                            // Copies of a worn item get 70 percent of the type's Durability plus
                            // DM.RandomOut of 30 percent, in integer math; for Durability 100 that
                            // is 100*7/10 = 70 plus DM.RandomOut(30).
                            NewItem.Durability = (Item.ItemType.Durability * 7 / 10) + DM.RandomOut(Item.ItemType.Durability * 3 / 10);
                        }

                        Inventory.Add(NewItem);
                    }

                    if (GameLog != null)
                        GameLog.AddLogObjects(Item, Item.Durability);
                }
            }
        }

        /// <summary>
        /// Creates new objects instead of taking one. A durable type with Quantity above 1 becomes
        /// Quantity full-durability entries, with no logging. A stackable type merges into or
        /// creates one entry and logs the amount. The remaining case, a durable type with Quantity
        /// 1 or less, adds exactly one full-durability entry and logs it.
        /// </summary>
        public static void AddItem(clItemType ItemType, int Quantity, List<clItem> Inventory, ILoggable GameLog = null)
        {
            if (ItemType.Durability > 0 && Quantity > 1)
            {
                Inventory.AddRange(CreateItems(ItemType, Quantity, ItemType.Durability));
            }
            else if (ItemType.Durability == 0)
            {
                clItem FindItm = FindItem(ItemType, Inventory);

                if (FindItm != null)
                    FindItm.Quantity += Quantity;
                else
                {
                    Inventory.Add(CreateItem(ItemType, Quantity));
                }
                if (GameLog != null)
                    GameLog.AddLogObjects(ItemType, Quantity);
            }
            else
            {
                Inventory.Add(CreateItem(ItemType));

                // Inventory.Last() is the entry just added, so the log receives the new object.
                if (GameLog != null)
                    GameLog.AddLogObjects(Inventory.Last());
            }
        }
        /// <summary>
        /// Each item goes through AddItem in list order, so several entries of one stackable type
        /// in ItemList fold into a single inventory entry.
        /// </summary>
        public static void AddItems(List<clItem> ItemList, List<clItem> Inventory, ILoggable GameLog = null)
        {
            foreach (var Item in ItemList)
            {
                AddItem(Item, Inventory, GameLog);
            }
        }

        /// <summary>
        /// Removal is by object. Quantity is capped at the item's own Quantity, so asking for too
        /// many takes the whole stack. A stackable item loses that many units, and its entry
        /// disappears at zero. A durable item is always removed whole; if its type has a Slot, it
        /// is first taken off whatever InUse holds. An item not in Inventory only produces an
        /// Error.AddLog entry.
        /// </summary>
        public static void RemoveItem(clItem Item, int Quantity, List<clItem> Inventory, ILoggable GameLog = null)
        {
            if (Inventory.Contains(Item) == false)
            {
                Error.AddLog("You are trying to remove item " + Item + " that is not in Inventory");
                return;
            }

            if (Item.Quantity < Quantity)
                Quantity = Item.Quantity;

            if (Item.ItemType.Durability == 0)
            {
                if (GameLog != null)
                {
                    // The log gets a negative amount to mark a loss, e.g. -2 when two units are
                    // taken.
                    GameLog.AddLogObjects(Item.ItemType, -Quantity);
                }

                Item.Quantity -= Quantity;

                if (Item.Quantity == 0)
                    Inventory.Remove(Item);
            }
            else
            {
                if (Item.ItemType.Slot != null)
                {
                    if (Item.InUse != null)
                        Item.InUse.RemoveEquipment(Item.ItemType.Slot);
                }
                Inventory.Remove(Item);

                if (GameLog != null)
                {
                    GameLog.AddLogObjects(Item, -1);
                }
            }
        }
        /// <summary>
        /// Removes by type; a zero Quantity or a null Inventory does nothing. For a durable type
        /// with Quantity above 1, up to Quantity matching entries are removed one by one without
        /// logging, and fewer if fewer exist. Otherwise the first entry of the type goes to the
        /// object overload. When there is none, FindItem gives null and that overload reports it
        /// through Error.AddLog.
        /// </summary>
        public static void RemoveItem(clItemType ItemType, int Quantity, List<clItem> Inventory, ILoggable GameLog = null)
        {
            if (Quantity == 0 || Inventory == null)
            {
                return;
            }
            if (ItemType.Durability > 0 && Quantity > 1)
            {
                List<clItem> Items = FindItems(ItemType, Inventory);

                // FindItems returns null when nothing matches, hence the empty-list fallback. Its
                // result is a separate list, so removing from Inventory inside the loop does not
                // disturb the iteration.
                foreach (var Item in Items ?? new List<clItem>())
                {
                    RemoveItem(Item, 1, Inventory, null);
                    Quantity--;

                    if (Quantity == 0)
                        break;
                }
            }
            else
            {
                RemoveItem(FindItem(ItemType, Inventory), Quantity, Inventory, GameLog);
            }
        }

        /// <summary>
        /// Get how many times the recipe can be made from the inventory
        /// </summary>
        public static int GetIngredients(clRecipe recipe, List<clItem> inventory, int quantity, bool takeItems)
        {
            // InventoryTmp is the list that gets consumed: new copies of every entry for a dry
            // run, or the real inventory when takeItems is true.
            List<clItem> InventoryTmp;
            int Result = 0;

            if (takeItems == true)
            {
                // A dry run on copies comes first, so real units are taken only when every
                // craft asked for can be completed.
                int Possible = GetIngredients(recipe, inventory, quantity, false);
                if (Possible == 0)
                    return 0;
                // An unlimited request (quantity 0) becomes a consuming run for exactly the
                // counted number and returns that count if it succeeds. As a result, the consuming
                // pass below always sees a positive quantity.
                if (quantity == 0)
                    return GetIngredients(recipe, inventory, Possible, true) > 0 ? Possible : 0;
                InventoryTmp = inventory;
            }
            else
            {
                // Each entry is replaced by a new clItem built from it, so the dry run decrements
                // those new objects rather than the caller's.
                InventoryTmp = new List<clItem>();

                foreach (var item in inventory)
                {
                    InventoryTmp.Add(new clItem(item));
                }
            }

            if (recipe.IngredientProperties.Count > 0)
            {
                bool AllFound = true;

                // Each pass attempts one craft. With quantity 0, passes repeat until some property
                // can no longer be met.
                while (AllFound && (quantity == 0 || Result < quantity))
                {
                    // Types already used in this craft are skipped, so one item type cannot
                    // satisfy two properties of the same recipe.
                    List<clItemType> ItemTypeUsed = new List<clItemType>();

                    foreach (var IngProp in recipe.IngredientProperties)
                    {
                        clItem ItemToUse = null;

                        foreach (var item in InventoryTmp)
                        {
                            if (ItemTypeUsed.Contains(item.ItemType) == false)
                            {
                                // A match is sought first in the type's StableIngredientProps,
                                // then in the SM.Ingredients entry keyed by the type's ID. The
                                // first inventory entry matching either way is taken.
                                foreach (var prop in item.ItemType.StableIngredientProps)
                                {
                                    if (prop == IngProp)
                                    {
                                        ItemToUse = item;
                                        break;
                                    }
                                }

                                if (ItemToUse == null && SM.Ingredients.ContainsKey(item.ItemType.ID))
                                {
                                    foreach (var prop in SM.Ingredients[item.ItemType.ID].Ingredients)
                                    {
                                        if (prop == IngProp)
                                        {
                                            ItemToUse = item;
                                            break;
                                        }
                                    }
                                }

                                if (ItemToUse != null)
                                {
                                    break;
                                }
                            }
                        }

                        if (ItemToUse != null)
                        {
                            ItemTypeUsed.Add(ItemToUse.ItemType);
                            // One unit is consumed per property. An emptied entry is removed, so
                            // later passes and the fixed-ingredient count no longer see it.
                            ItemToUse.Quantity--;
                            if (ItemToUse.Quantity == 0)
                            {
                                InventoryTmp.Remove(ItemToUse);
                            }
                        }
                        else
                        {
                            // In unlimited mode, a failure after at least one full craft ends the
                            // loop and keeps the count. With a set quantity, a failure returns 0
                            // at once. Units already taken for the unfinished craft stay taken
                            // from InventoryTmp.
                            if (quantity == 0)
                            {
                                if (Result == 0)
                                    return 0;
                            }
                            else
                                return 0;

                            AllFound = false; // We break the loop if no ingredient was found
                            break;
                        }
                    }

                    if (AllFound)
                        Result++;
                }
            }

            // Fixed ingredients only cap Result and subtract no units. Each needs It.Quantity
            // units per craft, counted across all remaining entries of its type.
            if (recipe.Ingredients.Count > 0)
            {
                foreach (var It in recipe.Ingredients)
                {
                    int Qu = 0;
                    foreach (var item in InventoryTmp)
                    {
                        if (item.ItemType == It.ItemType)
                            Qu += item.Quantity;
                    }

                    // Integer division counts full sets: with 7 units and It.Quantity 3 the cap is
                    // 2, so a Result of 5 drops to 2.
                    if (Result > Qu / It.Quantity)
                        Result = Qu / It.Quantity;
                }
            }

            // With a requested quantity, the return value is a flag: 1 when at least quantity
            // crafts fit, else 0. With quantity 0 the count itself is returned, e.g. 3 when three
            // crafts fit.
            if (quantity > 0)
            {
                if (Result >= quantity)
                    return 1;
                return 0;
            }

            return Result;
        }

        /// <summary>
        /// Reports the Quantity of the first entry of the type only, or 0 when there is none. For
        /// durable types stored as one-unit entries, this is not the number of entries.
        /// </summary>
        public static int GetItemQuantity(clItemType ItemType, List<clItem> Inventory)
        {
            int Result = 0;
            clItem FindItm = FindItem(ItemType, Inventory);
            if (FindItm != null)
            {
                Result += FindItm.Quantity;
            }

            return Result;
        }

        /// <summary>
        /// Compares with == and returns the first entry whose ItemType is the given type, or null.
        /// </summary>
        public static clItem FindItem(clItemType ItemType, List<clItem> Inventory)
        {
            foreach (var Item in Inventory)
            {
                if (Item.ItemType == ItemType)
                    return Item;
            }
            return null;
        }
        /// <summary>
        /// Entries with a null ItemType are skipped before the group test; the first entry whose
        /// type's Groups contains the group wins.
        /// </summary>
        public static clItem FindItem(clItemGroup Group, List<clItem> Inventory)
        {
            foreach (var Item in Inventory)
            {
                if (Item.ItemType != null)
                {
                    if (Item.ItemType.Groups.Contains(Group))
                        return Item;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null rather than an empty list when nothing matches, so callers must check for
        /// null before iterating.
        /// </summary>
        public static List<clItem> FindItems(clItemGroup Group, List<clItem> Inventory)
        {
            var Result = new List<clItem>();

            foreach (var Item in Inventory)
            {
                if (Item.ItemType != null)
                {
                    if (Item.ItemType.Groups.Contains(Group))
                        Result.Add(Item);
                }
            }
            return Result.Count > 0 ? Result : null;
        }
        /// <summary>
        /// Same null-for-empty rule, matching ItemType by ==.
        /// </summary>
        public static List<clItem> FindItems(clItemType ItemType, List<clItem> Inventory)
        {
            var Result = new List<clItem>();

            foreach (var Item in Inventory)
            {
                if (Item.ItemType == ItemType)
                    Result.Add(Item);
            }
            return Result.Count > 0 ? Result : null;
        }

        /// <summary>
        /// Returns true only when the item is destroyed, and a rolled damage of 0 ends at once.
        /// With a character, the ItemDamage scripts may change the damage through SD before it is
        /// applied. A surviving item is only logged. A destroyed one gets Durability 0 and is
        /// removed from the list that holds it; when no Inventory is given, it is destroyed as the
        /// character's equipment instead.
        /// </summary>
        public static bool DamageItem(clItem Item, int MinDamage, int MaxDamage, clCharacter Character, List<clItem> Inventory, ILoggable GameLog = null)
        {
            int Damage;

            Damage = DM.Random(MinDamage, MaxDamage);
            if (Damage == 0)
                return false;

            if (Character != null)
            {
                clScriptData SD = new clScriptData() { Bonus = Damage, CharacterMain = Character };
                Character.RunScripts(GameData.Events_Obj.ItemDamage, SD);

                // Scripts may change SD.Bonus and SD.Percent. The final damage is Bonus times
                // Percent over 100 in integer math, so Bonus 10 and Percent 50 give 5.
                Damage = (SD.Bonus * SD.Percent) / 100;

                if (GameLog != null)
                    GameLog.AddLogBlock(GameData.LogBlockTypes_Obj.ItemUsed, Character);
            }

            Item.Durability -= Damage;

            if (Item.Durability > 0)
            {
                if (GameLog != null)
                    GameLog.AddLogObjects(GameData.LogBlockTypes_Obj.ItemUsed, GameData.LogIcons_Obj.ItemDamaged, Item);
            }
            else
            {
                // Without a log, the character itself serves as the log for the destruction, and
                // an ItemDestroyed block is added to it. When a log was passed, no such block is
                // added here.
                if (Character != null && GameLog == null)
                {
                    GameLog = Character;
                    GameLog.AddLogBlock(GameData.LogBlockTypes_Obj.ItemDestroyed, Character);
                }

                Item.Durability = 0;

                if (GameLog != null)
                    GameLog.AddLogObjects(GameData.LogBlockTypes_Obj.ItemDestroyed, GameData.LogIcons_Obj.ItemLost);

                if (Inventory != null)
                {
                    // When the given list does not hold the item, RemoveItem is pointed at the
                    // character's Items if they hold it. Failing that, it uses the quest's Items
                    // if there is a quest, and otherwise SM.Items.
                    if (Inventory.Contains(Item) == false)
                    {
                        if (Character != null)
                        {
                            if (Character.Items.Contains(Item))
                            {
                                Inventory = Character.Items;
                            }
                            else if (Character.Quest != null)
                            {
                                Inventory = Character.Quest.Items;
                            }
                            else
                                Inventory = SM.Items;
                        }
                    }

                    RemoveItem(Item, 1, Inventory, GameLog);
                }
                else
                {
                    if (Character != null && Character.Equipment.ContainsValue(Item))
                    {
                        Character.DestroyEquipment(Item, GameLog);
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// A Durability of -1 means the type's full Durability. A durable type with Quantity above
        /// 1 only writes an Error.AddLog warning; one object with that Quantity is still returned.
        /// </summary>
        public static clItem CreateItem(clItemType ItemType, int Quantity = 1, int Durability = -1, clItemState State = null)
        {
            if (ItemType.Durability > 0 && Quantity > 1)
            {
                Error.AddLog("You are using wrong method for this");
            }

            if (Durability == -1)
                Durability = ItemType.Durability;

            return new clItem()
            {
                ItemType = ItemType,
                Quantity = Quantity,
                Durability = Durability,
                State = State
            };
        }

        /// <summary>
        /// A durable type yields Quantity separate one-unit entries, all with the same Durability.
        /// A stackable type yields a list holding one entry with the whole Quantity. A Durability
        /// of -1 takes the type's value.
        /// </summary>
        public static List<clItem> CreateItems(clItemType ItemType, int Quantity, int Durability, clItemState State = null)
        {
            if (Durability == -1)
                Durability = ItemType.Durability;

            List<clItem> IL = new List<clItem>();

            if (ItemType.Durability > 0)
            {
                for (var i = 0; i < Quantity; i++)
                    IL.Add(CreateItem(ItemType, 1, Durability, State));
            }
            else
                IL.Add(CreateItem(ItemType, Quantity, Durability, State));

            return IL;
        }

        /// <summary>
        /// Falls back to SM.GameLog and SM.Items when no log or inventory is given. The type's
        /// Action then runs on the script data gathered for this use.
        /// </summary>
        public static void UseItem(clItem Item, clCharacter Caster, BaseObject Target, List<clItem> Inventory = null, ILoggable GameLog = null)
        {
            var D = new clScriptData();

            if (GameLog == null)
                GameLog = SM.GameLog;

            D.CollectDataForUse(Item, Caster, Target, Inventory != null ? Inventory : SM.Items, GameLog);
            Item.ItemType.Action(D);
        }

        public static void MoveItem(clItem Item, List<clItem> StartInventory, List<clItem> EndInventory)
        {
            MoveItem(Item, Item.Quantity, StartInventory, EndInventory);
        }
        /// <summary>
        /// Walks from the last index down, because moving a whole entry removes it from
        /// StartInventory and would shift later indices in a forward loop.
        /// </summary>
        public static void MoveAllItems(List<clItem> StartInventory, List<clItem> EndInventory)
        {
            int i = StartInventory.Count;
            while (i-- > 0)
            {
                MoveItem(StartInventory[i], StartInventory[i].Quantity, StartInventory, EndInventory);
            }
        }
        /// <summary>
        /// Quantity is capped at the item's Quantity. A durable item moves as the same object:
        /// RemoveItem takes it off any equipment and out of the source, then AddItem puts it in the
        /// target. A stackable item is reduced in the source, and the amount is added to the target
        /// by type, merging into an existing stack; moving 2 of a stack of 5 leaves 3 behind.
        /// Nothing is logged. An item not in StartInventory only logs an error.
        /// </summary>
        public static void MoveItem(clItem Item, int Quantity, List<clItem> StartInventory, List<clItem> EndInventory)
        {
            if (StartInventory.Contains(Item) == false)
            {
                Error.AddLog("Inventory doesn't have this Item " + Item);
                return;
            }

            if (Item.Quantity < Quantity)
                Quantity = Item.Quantity;

            if (Item.ItemType.Durability > 0)
            {
                RemoveItem(Item, 1, StartInventory);
                AddItem(Item, EndInventory);
            }
            else
            {
                RemoveItem(Item, Quantity, StartInventory);
                AddItem(Item.ItemType, Quantity, EndInventory);
            }
        }
    }
}
