/*
 * Prepares the game's book records at startup. It gives every book in GameData.Books the same
 * knowledge type, durability, storage space and group list, and derives rarity and legality from
 * the book's level. It then adds all books to GameData.Items.
 */
using System.Collections.Generic;

using LogicEngine;


namespace LogicEngine
{
    public static class EventDSP
    {

        #region Start/Stop

        public static void StartApp()
        {
            foreach (clBookType item in GameData.Books)
            {
                item.Knowledge = GameData.Knowledge_Obj.CommonBook;
                // Levels 1 to 5 map to rising rarity tiers; any other level leaves Rarity as it
                // was.
                switch (item.Level)
                {
                    case 1:
                        item.Rarity = Dictionary.Rarity_Obj.Common;
                        break;
                    case 2:
                        item.Rarity = Dictionary.Rarity_Obj.Uncommon;
                        break;
                    case 3:
                        item.Rarity = Dictionary.Rarity_Obj.Rare;
                        break;
                    case 4:
                        item.Rarity = Dictionary.Rarity_Obj.VeryRare;
                        break;
                    case 5:
                        item.Rarity = Dictionary.Rarity_Obj.Unique;
                        break;
                    default:
                        break;
                }
                // Any level below 3, including 0 or a negative one, is legal; level 3 and up is
                // illegal.
                if (item.Level < 3)
                {
                    item.Legal = GameData.ItemLegal_Obj.Legal;
                }
                else
                {
                    item.Legal = GameData.ItemLegal_Obj.Illegal;
                }
                item.Durability = 100;
                item.StorageSpace = 0.5f;

                // A new list replaces whatever groups the book had, so repeated calls do not stack
                // groups.
                item.Groups = new List<clItemGroup>();
                item.Groups.Add(GameData.ItemGroups_Obj.Books);
                item.Groups.Add(GameData.ItemGroups_Obj.Readable);
                item.Groups.Add(GameData.ItemGroups_Obj.LootChest);
                if (item.IsFiction)
                {
                    item.Groups.Add(GameData.ItemGroups_Obj.Fiction);
                }

            }
            // Books are added to Items on each call, so calling StartApp twice lists them twice.
            GameData.Items.AddRange(GameData.Books);
        }

        public static void StopApp()
        {

        }
        #endregion

    }
}
