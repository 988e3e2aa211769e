#pragma warning disable 1591 // disable warning for public member
using System;
using System.Collections.Generic;
namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Takes no arguments and returns nothing; all of its work is done through side effects on
        /// static collections of GameData. It never creates an object or an array, it only stores
        /// references into existing slots, so each index it uses must already be valid: for example
        /// Items must accept index 153, IngredientProperty index 24, Recipe index 63, Books index
        /// 356, Knowledge index 234, Skills and Crafts index 7, ItemGroups index 36, LocationTypes
        /// index 26, Biomes index 9 and Dictionary.Rarity index 4. An out-of-range index or a null
        /// entry throws, and the catch at the end absorbs it.
        /// </summary>
        public static void InitValues11()
        {
            // A single try spans all four sections (items, ingredient property rarities, recipes,
            // books). Because nothing here resumes after a failure, one bad index stops every
            // later assignment too; a throw while filling Items[140] would leave every
            // IngredientProperty rarity, every recipe and every book unset. When adding entries,
            // keep each one valid so the rest of the method still runs.
            try
            {
                // Items[131] is the only item in this range that gets neither Knowledge, Rarity,
                // Groups nor Legal here; this method fills only its stable ingredient property,
                // one biome and two locations.
                Items[131].StableIngredientProps[0] = IngredientProperty[0];

                Items[131].Biomes[0] = Biomes[4];
                Items[131].Locations[0] = LocationTypes[26];
                Items[131].Locations[1] = LocationTypes[15];
                // Items[132] to Items[153] are 22 items, and between them they take Knowledge[39]
                // to Knowledge[60], 22 entries, each exactly once, though not in index order
                // (Items[134] takes 43 while Items[141] takes 41). A new item in this range that
                // reuses one of these knowledge indices would break that one-to-one pairing.
                Items[132].Knowledge = Knowledge[39];
                // Item rarities here come only from Dictionary.Rarity indices 1 to 4. Items[132]
                // and Items[134] use 1, and the later items with four groups, such as Items[145],
                // Items[146], Items[148] and Items[150], use 4.
                Items[132].Rarity = Dictionary.Rarity[1];

                // Every item from 132 to 153 puts ItemGroups[32] in slot 0 of Groups. The
                // remaining slots draw only on ItemGroups[34], [35], [36] and [2], filled from
                // slot 0 upward without gaps.
                Items[132].Groups[0] = ItemGroups[32];
                Items[132].Groups[1] = ItemGroups[34];
                // ItemLegal[0] is the only legality value assigned in this method, and it goes to
                // each item from 132 to 152; the block for Items[153] assigns no Legal value, so
                // that item keeps whatever it held before this call.
                Items[132].Legal = ItemLegal[0];


                // StableIngredientProps slots receive entries of the IngredientProperty table
                // whose own Rarity values are assigned further down in this same method, after all
                // the item blocks.
                Items[132].StableIngredientProps[0] = IngredientProperty[0];

                // Biome slots are filled from index 0 upward. Items[132] gets three (Biomes[0],
                // [4], [3]); Items[137], [146], [147], [148] and [150] get none in this method.
                Items[132].Biomes[0] = Biomes[0];
                Items[132].Biomes[1] = Biomes[4];
                Items[132].Biomes[2] = Biomes[3];

                Items[133].Knowledge = Knowledge[40];
                Items[133].Rarity = Dictionary.Rarity[2];
                Items[133].Groups[0] = ItemGroups[32];
                Items[133].Groups[1] = ItemGroups[35];
                Items[133].Groups[2] = ItemGroups[36];
                Items[133].Legal = ItemLegal[0];
                // IngredientRarity slots are filled from 0 upward with one to three entries, drawn
                // from Dictionary.Rarity[1] to [3]. Items[133] fills one slot, Items[135] two and
                // Items[137] three; Items[131], [132], [134], [141], [142] and [143] fill none.
                Items[133].IngredientRarity[0] = Dictionary.Rarity[1];

                // StableIngredientProps[0] is absent for Items[137] and [151]. Items[144] and
                // Items[153] are the only items that fill slot 1, so their arrays need room for at
                // least two entries.
                Items[133].StableIngredientProps[0] = IngredientProperty[8];




                Items[133].Biomes[0] = Biomes[4];
                Items[133].Biomes[1] = Biomes[0];

                // Locations only ever use LocationTypes[15] and LocationTypes[26], and their order
                // differs between items: Items[133] lists 15 then 26, while Items[131] lists 26
                // then 15. Items[132], [138], [152] and [153] get no location in this method.
                Items[133].Locations[0] = LocationTypes[15];
                Items[133].Locations[1] = LocationTypes[26];


                Items[134].Knowledge = Knowledge[43];
                Items[134].Rarity = Dictionary.Rarity[1];

                Items[134].Groups[0] = ItemGroups[32];
                Items[134].Groups[1] = ItemGroups[34];
                Items[134].Groups[2] = ItemGroups[35];
                Items[134].Legal = ItemLegal[0];






                Items[134].StableIngredientProps[0] = IngredientProperty[15];

                Items[134].Biomes[0] = Biomes[7];
                Items[134].Biomes[1] = Biomes[4];
                Items[134].Locations[0] = LocationTypes[15];
                Items[134].Locations[1] = LocationTypes[26];

                Items[135].Knowledge = Knowledge[48];
                // Items[135] is the only item that holds IngredientProperty[22] as a stable
                // property; that same property appears again only as an ingredient of Recipe[58].
                Items[135].Rarity = Dictionary.Rarity[2];

                Items[135].Groups[0] = ItemGroups[32];
                Items[135].Groups[1] = ItemGroups[35];
                Items[135].Legal = ItemLegal[0];
                Items[135].IngredientRarity[0] = Dictionary.Rarity[2];
                Items[135].IngredientRarity[1] = Dictionary.Rarity[2];
                // The stable property is assigned after both IngredientRarity slots here. The
                // order of these slot writes does not change the result, since each statement
                // fills a different slot.
                Items[135].StableIngredientProps[0] = IngredientProperty[22];



                Items[135].Biomes[0] = Biomes[4];

                Items[135].Locations[0] = LocationTypes[26];
                Items[135].Locations[1] = LocationTypes[15];

                Items[136].Knowledge = Knowledge[51];
                Items[136].Rarity = Dictionary.Rarity[2];

                Items[136].Groups[0] = ItemGroups[32];
                Items[136].Groups[1] = ItemGroups[35];
                Items[136].Legal = ItemLegal[0];
                Items[136].IngredientRarity[0] = Dictionary.Rarity[2];
                Items[136].IngredientRarity[1] = Dictionary.Rarity[2];

                Items[136].StableIngredientProps[0] = IngredientProperty[15];

                Items[136].Biomes[0] = Biomes[7];
                Items[136].Biomes[1] = Biomes[4];

                // Items[136] gets only one location, LocationTypes[26], so its slot 1 is left
                // untouched by this method.
                Items[136].Locations[0] = LocationTypes[26];

                // Items[137] has the largest IngredientRarity fill among the Rarity[2] items
                // (three slots: 1, 2, 2), yet it gets no stable ingredient property and no biome,
                // only LocationTypes[26].
                Items[137].Knowledge = Knowledge[52];
                Items[137].Rarity = Dictionary.Rarity[2];

                Items[137].Groups[0] = ItemGroups[32];
                Items[137].Groups[1] = ItemGroups[35];
                Items[137].Legal = ItemLegal[0];
                Items[137].IngredientRarity[0] = Dictionary.Rarity[1];
                Items[137].IngredientRarity[1] = Dictionary.Rarity[2];
                Items[137].IngredientRarity[2] = Dictionary.Rarity[2];


                Items[137].Locations[0] = LocationTypes[26];

                // Knowledge[45], given to Items[138] here, is the same entry that Books[151]
                // stores in its KnowledgeList further down, so that book and this item refer to
                // one shared Knowledge element.
                Items[138].Knowledge = Knowledge[45];
                Items[138].Rarity = Dictionary.Rarity[2];

                Items[138].Groups[0] = ItemGroups[32];
                Items[138].Groups[1] = ItemGroups[35];
                Items[138].Legal = ItemLegal[0];
                Items[138].IngredientRarity[0] = Dictionary.Rarity[1];
                Items[138].IngredientRarity[1] = Dictionary.Rarity[2];


                Items[138].StableIngredientProps[0] = IngredientProperty[15];

                Items[138].Biomes[0] = Biomes[3];
                Items[138].Biomes[1] = Biomes[0];

                // Items[139] and Items[140] both use three groups (32, 34, 35) and one
                // IngredientRarity slot, but differ in stable property (0 vs 3) and biome count
                // (two vs one).
                Items[139].Knowledge = Knowledge[49];
                Items[139].Rarity = Dictionary.Rarity[2];

                Items[139].Groups[0] = ItemGroups[32];
                Items[139].Groups[1] = ItemGroups[34];
                Items[139].Groups[2] = ItemGroups[35];
                Items[139].Legal = ItemLegal[0];
                Items[139].IngredientRarity[0] = Dictionary.Rarity[2];

                Items[139].StableIngredientProps[0] = IngredientProperty[0];



                Items[139].Biomes[0] = Biomes[4];
                Items[139].Biomes[1] = Biomes[7];

                Items[139].Locations[0] = LocationTypes[26];

                Items[140].Knowledge = Knowledge[47];
                Items[140].Rarity = Dictionary.Rarity[2];

                Items[140].Groups[0] = ItemGroups[32];
                Items[140].Groups[1] = ItemGroups[34];
                Items[140].Groups[2] = ItemGroups[35];
                Items[140].Legal = ItemLegal[0];
                Items[140].IngredientRarity[0] = Dictionary.Rarity[1];

                Items[140].StableIngredientProps[0] = IngredientProperty[3];



                Items[140].Biomes[0] = Biomes[4];

                Items[140].Locations[0] = LocationTypes[15];
                Items[140].Locations[1] = LocationTypes[26];

                // Items[141], [142] and [143] form a run with the same two groups (32, 34), the
                // same stable property IngredientProperty[3] and the same two locations; they
                // differ only in knowledge, item rarity and, for Items[143], a second biome.
                Items[141].Knowledge = Knowledge[41];
                Items[141].Rarity = Dictionary.Rarity[2];

                Items[141].Groups[0] = ItemGroups[32];
                Items[141].Groups[1] = ItemGroups[34];
                Items[141].Legal = ItemLegal[0];


                Items[141].StableIngredientProps[0] = IngredientProperty[3];

                Items[141].Biomes[0] = Biomes[4];

                Items[141].Locations[0] = LocationTypes[15];
                Items[141].Locations[1] = LocationTypes[26];

                Items[142].Knowledge = Knowledge[42];
                Items[142].Rarity = Dictionary.Rarity[2];

                Items[142].Groups[0] = ItemGroups[32];
                Items[142].Groups[1] = ItemGroups[34];
                Items[142].Legal = ItemLegal[0];


                Items[142].StableIngredientProps[0] = IngredientProperty[3];

                Items[142].Biomes[0] = Biomes[4];

                Items[142].Locations[0] = LocationTypes[15];
                Items[142].Locations[1] = LocationTypes[26];

                Items[143].Knowledge = Knowledge[44];
                Items[143].Rarity = Dictionary.Rarity[1];

                Items[143].Groups[0] = ItemGroups[32];
                Items[143].Groups[1] = ItemGroups[34];
                Items[143].Legal = ItemLegal[0];


                Items[143].StableIngredientProps[0] = IngredientProperty[3];

                Items[143].Biomes[0] = Biomes[4];
                Items[143].Biomes[1] = Biomes[7];

                Items[143].Locations[0] = LocationTypes[15];
                Items[143].Locations[1] = LocationTypes[26];

                // Items[144] is the first item here with four groups; Groups[3] = ItemGroups[2]
                // appears only on items whose Rarity is 3 or 4, namely 144, 145, 146, 147, 148 and
                // 150, while Items[152] and Items[153] take ItemGroups[2] in slot 2.
                Items[144].Knowledge = Knowledge[53];
                Items[144].Rarity = Dictionary.Rarity[3];

                Items[144].Groups[0] = ItemGroups[32];
                Items[144].Groups[1] = ItemGroups[34];
                Items[144].Groups[2] = ItemGroups[35];
                Items[144].Groups[3] = ItemGroups[2];
                Items[144].Legal = ItemLegal[0];
                Items[144].IngredientRarity[0] = Dictionary.Rarity[1];
                Items[144].IngredientRarity[1] = Dictionary.Rarity[2];


                Items[144].StableIngredientProps[0] = IngredientProperty[13];
                // Slot 1 of StableIngredientProps is filled here with IngredientProperty[5], whose
                // rarity tier is set to Dictionary.Rarity[3] below, while slot 0 holds
                // IngredientProperty[13], set to Rarity[1].
                Items[144].StableIngredientProps[1] = IngredientProperty[5];

                Items[144].Biomes[0] = Biomes[4];

                Items[144].Locations[0] = LocationTypes[26];
                Items[144].Locations[1] = LocationTypes[15];

                Items[145].Knowledge = Knowledge[54];
                // Items[145] places ItemGroups[2] in slot 2 and ItemGroups[35] in slot 3, the
                // reverse of the order used by Items[144], [146], [147], [148] and [150]. Code
                // that looks for a group by scanning the slots is unaffected, but code that reads
                // a fixed slot would see a different group.
                Items[145].Rarity = Dictionary.Rarity[4];

                Items[145].Groups[0] = ItemGroups[32];
                Items[145].Groups[1] = ItemGroups[34];
                Items[145].Groups[2] = ItemGroups[2];
                Items[145].Groups[3] = ItemGroups[35];
                Items[145].Legal = ItemLegal[0];
                Items[145].IngredientRarity[0] = Dictionary.Rarity[1];
                Items[145].IngredientRarity[1] = Dictionary.Rarity[2];
                Items[145].IngredientRarity[2] = Dictionary.Rarity[3];


                Items[145].StableIngredientProps[0] = IngredientProperty[5];

                Items[145].Biomes[0] = Biomes[7];
                Items[145].Biomes[1] = Biomes[4];
                // Biomes[9] is the highest biome index used in this method; it appears only here
                // and on Items[152].
                Items[145].Biomes[2] = Biomes[9];

                Items[145].Locations[0] = LocationTypes[26];
                Items[145].Locations[1] = LocationTypes[15];

                // Items[146], [148] and [150] share the same shape: Rarity[4], four groups, three
                // IngredientRarity slots, stable property IngredientProperty[6], no biome and only
                // LocationTypes[26]. They differ in knowledge and in the rarities placed in their
                // IngredientRarity slots.
                Items[146].Knowledge = Knowledge[59];
                Items[146].Rarity = Dictionary.Rarity[4];

                Items[146].Groups[0] = ItemGroups[32];
                Items[146].Groups[1] = ItemGroups[34];
                Items[146].Groups[2] = ItemGroups[35];
                Items[146].Groups[3] = ItemGroups[2];
                Items[146].Legal = ItemLegal[0];
                Items[146].IngredientRarity[0] = Dictionary.Rarity[2];
                Items[146].IngredientRarity[1] = Dictionary.Rarity[2];
                Items[146].IngredientRarity[2] = Dictionary.Rarity[3];


                Items[146].StableIngredientProps[0] = IngredientProperty[6];


                Items[146].Locations[0] = LocationTypes[26];

                // Items[147] matches that shape except for its Rarity[3] and its stable property
                // IngredientProperty[4]; its IngredientRarity slots rise as 1, 2, 3.
                Items[147].Knowledge = Knowledge[58];
                Items[147].Rarity = Dictionary.Rarity[3];

                Items[147].Groups[0] = ItemGroups[32];
                Items[147].Groups[1] = ItemGroups[34];
                Items[147].Groups[2] = ItemGroups[35];
                Items[147].Groups[3] = ItemGroups[2];
                Items[147].Legal = ItemLegal[0];
                Items[147].IngredientRarity[0] = Dictionary.Rarity[1];
                Items[147].IngredientRarity[1] = Dictionary.Rarity[2];
                Items[147].IngredientRarity[2] = Dictionary.Rarity[3];


                Items[147].StableIngredientProps[0] = IngredientProperty[4];

                Items[147].Locations[0] = LocationTypes[26];

                Items[148].Knowledge = Knowledge[57];
                Items[148].Rarity = Dictionary.Rarity[4];

                Items[148].Groups[0] = ItemGroups[32];
                Items[148].Groups[1] = ItemGroups[34];
                Items[148].Groups[2] = ItemGroups[35];
                Items[148].Groups[3] = ItemGroups[2];
                Items[148].Legal = ItemLegal[0];
                Items[148].IngredientRarity[0] = Dictionary.Rarity[2];
                Items[148].IngredientRarity[1] = Dictionary.Rarity[2];
                Items[148].IngredientRarity[2] = Dictionary.Rarity[3];


                Items[148].StableIngredientProps[0] = IngredientProperty[6];


                Items[148].Locations[0] = LocationTypes[26];

                // Items[149] lists its IngredientRarity slots as 2, 2, 1, so these slots are not
                // kept in ascending order; code reading them should not assume sorting.
                Items[149].Knowledge = Knowledge[55];
                Items[149].Rarity = Dictionary.Rarity[3];

                Items[149].Groups[0] = ItemGroups[32];
                Items[149].Groups[1] = ItemGroups[34];
                Items[149].Groups[2] = ItemGroups[35];
                Items[149].Legal = ItemLegal[0];
                Items[149].IngredientRarity[0] = Dictionary.Rarity[2];
                Items[149].IngredientRarity[1] = Dictionary.Rarity[2];
                Items[149].IngredientRarity[2] = Dictionary.Rarity[1];

                Items[149].StableIngredientProps[0] = IngredientProperty[4];

                Items[149].Biomes[0] = Biomes[4];

                Items[149].Locations[0] = LocationTypes[26];
                Items[149].Locations[1] = LocationTypes[15];

                Items[150].Knowledge = Knowledge[60];
                Items[150].Rarity = Dictionary.Rarity[4];

                Items[150].Groups[0] = ItemGroups[32];
                Items[150].Groups[1] = ItemGroups[34];
                Items[150].Groups[2] = ItemGroups[35];
                Items[150].Groups[3] = ItemGroups[2];
                Items[150].Legal = ItemLegal[0];
                Items[150].IngredientRarity[0] = Dictionary.Rarity[2];
                Items[150].IngredientRarity[1] = Dictionary.Rarity[3];
                Items[150].IngredientRarity[2] = Dictionary.Rarity[3];


                Items[150].StableIngredientProps[0] = IngredientProperty[6];


                Items[150].Locations[0] = LocationTypes[26];

                // Items[151] is the second item in this range with no stable ingredient property;
                // it has two biomes and one location.
                Items[151].Knowledge = Knowledge[46];
                Items[151].Rarity = Dictionary.Rarity[2];

                Items[151].Groups[0] = ItemGroups[32];
                Items[151].Groups[1] = ItemGroups[34];
                Items[151].Groups[2] = ItemGroups[35];
                Items[151].Legal = ItemLegal[0];
                Items[151].IngredientRarity[0] = Dictionary.Rarity[2];
                Items[151].IngredientRarity[1] = Dictionary.Rarity[1];


                Items[151].Biomes[0] = Biomes[4];
                Items[151].Biomes[1] = Biomes[7];

                Items[151].Locations[0] = LocationTypes[26];

                // Items[152] gets biomes but no locations, and its groups skip ItemGroups[34],
                // going straight from 32 to 35 and 2.
                Items[152].Knowledge = Knowledge[50];
                Items[152].Rarity = Dictionary.Rarity[3];

                Items[152].Groups[0] = ItemGroups[32];
                Items[152].Groups[1] = ItemGroups[35];
                Items[152].Groups[2] = ItemGroups[2];
                Items[152].Legal = ItemLegal[0];
                Items[152].IngredientRarity[0] = Dictionary.Rarity[2];
                Items[152].IngredientRarity[1] = Dictionary.Rarity[2];
                Items[152].IngredientRarity[2] = Dictionary.Rarity[1];

                Items[152].StableIngredientProps[0] = IngredientProperty[4];



                Items[152].Biomes[0] = Biomes[1];
                Items[152].Biomes[1] = Biomes[9];

                // Items[153] closes the item section and is the only item here besides Items[144]
                // with two stable properties; slot 1 gets IngredientProperty[24], which has
                // Rarity[3].
                Items[153].Knowledge = Knowledge[56];
                Items[153].Rarity = Dictionary.Rarity[3];

                Items[153].Groups[0] = ItemGroups[32];
                Items[153].Groups[1] = ItemGroups[35];
                Items[153].Groups[2] = ItemGroups[2];
                Items[153].IngredientRarity[0] = Dictionary.Rarity[2];
                Items[153].IngredientRarity[1] = Dictionary.Rarity[3];


                Items[153].StableIngredientProps[0] = IngredientProperty[4];
                Items[153].StableIngredientProps[1] = IngredientProperty[24];

                Items[153].Biomes[0] = Biomes[3];

                // Rarities for all 25 ingredient properties, indices 0 to 24. They fall into two
                // runs: 0 to 6 go 1, 1, 1, 2, 2, 3, 3, and 7 to 24 go 1 for nine entries (7 to
                // 15), 2 for seven (16 to 22) and 3 for two (23 and 24). Recipes 0 to 39 use only
                // properties 0 to 6, and recipes 40 to 63 use only properties 7 to 24.
                IngredientProperty[0].Rarity = Dictionary.Rarity[1];

                IngredientProperty[1].Rarity = Dictionary.Rarity[1];

                IngredientProperty[2].Rarity = Dictionary.Rarity[1];

                IngredientProperty[3].Rarity = Dictionary.Rarity[2];

                IngredientProperty[4].Rarity = Dictionary.Rarity[2];

                IngredientProperty[5].Rarity = Dictionary.Rarity[3];

                IngredientProperty[6].Rarity = Dictionary.Rarity[3];

                // IngredientProperty[7] starts the second run of properties, which serves only
                // Recipe[40] and later.
                IngredientProperty[7].Rarity = Dictionary.Rarity[1];

                IngredientProperty[8].Rarity = Dictionary.Rarity[1];

                IngredientProperty[9].Rarity = Dictionary.Rarity[1];

                IngredientProperty[10].Rarity = Dictionary.Rarity[1];

                IngredientProperty[11].Rarity = Dictionary.Rarity[1];

                IngredientProperty[12].Rarity = Dictionary.Rarity[1];

                IngredientProperty[13].Rarity = Dictionary.Rarity[1];

                IngredientProperty[14].Rarity = Dictionary.Rarity[1];

                IngredientProperty[15].Rarity = Dictionary.Rarity[1];

                // IngredientProperty[16] to [22] take the middle tier of the second run;
                // Recipe[43], [45] and [47] use IngredientProperty[16].
                IngredientProperty[16].Rarity = Dictionary.Rarity[2];

                IngredientProperty[17].Rarity = Dictionary.Rarity[2];

                IngredientProperty[18].Rarity = Dictionary.Rarity[2];

                IngredientProperty[19].Rarity = Dictionary.Rarity[2];

                IngredientProperty[20].Rarity = Dictionary.Rarity[2];

                IngredientProperty[21].Rarity = Dictionary.Rarity[2];

                IngredientProperty[22].Rarity = Dictionary.Rarity[2];

                // IngredientProperty[23] and [24] are the only rarity-3 entries of the second run.
                // Among recipes, 23 appears in Recipe[50], [55] and [63], and 24 in Recipe[58] and
                // [59].
                IngredientProperty[23].Rarity = Dictionary.Rarity[3];

                IngredientProperty[24].Rarity = Dictionary.Rarity[3];
                // Recipe[0] to Recipe[39] map to consecutive items: Recipe[n].Item is Items[n +
                // 15], so Recipe[0] yields Items[15] and Recipe[39] yields Items[54]. Inserting a
                // recipe in this run without shifting the rest would break that offset.
                Recipe[0].Item = Items[15];

                // Only the Property of each existing Ingredients slot is set, from slot 0 upward.
                // These recipes use one to five slots, and for Recipe[0] to Recipe[39] no
                // IngredientProperties list is filled in this method.
                Recipe[0].Ingredients[0].Property = IngredientProperty[1];

                Recipe[1].Item = Items[16];

                Recipe[1].Ingredients[0].Property = IngredientProperty[3];

                Recipe[2].Item = Items[17];

                Recipe[2].Ingredients[0].Property = IngredientProperty[3];

                Recipe[2].Ingredients[1].Property = IngredientProperty[3];

                // With Recipe[1] and Recipe[3], this recipe forms one pattern in which the last
                // slot holds a rarer property: Recipe[1] uses [3], Recipe[2] uses [3, 3, 4] and
                // Recipe[3] uses [3, 3, 3, 5]. By the table above, 3 and 4 are Rarity[2] and 5 is
                // Rarity[3].
                Recipe[2].Ingredients[2].Property = IngredientProperty[4];

                Recipe[3].Item = Items[18];

                Recipe[3].Ingredients[0].Property = IngredientProperty[3];

                Recipe[3].Ingredients[1].Property = IngredientProperty[3];

                Recipe[3].Ingredients[2].Property = IngredientProperty[3];

                // Four slots here end with IngredientProperty[5]; the corresponding runs for
                // properties 1 and 2 end with 5 or 6 as well (Recipe[6] ends with 5, Recipe[9]
                // with 6).
                Recipe[3].Ingredients[3].Property = IngredientProperty[5];

                Recipe[4].Item = Items[19];

                Recipe[4].Ingredients[0].Property = IngredientProperty[1];

                Recipe[5].Item = Items[20];

                Recipe[5].Ingredients[0].Property = IngredientProperty[1];

                Recipe[5].Ingredients[1].Property = IngredientProperty[1];

                Recipe[5].Ingredients[2].Property = IngredientProperty[4];

                Recipe[6].Item = Items[21];

                Recipe[6].Ingredients[0].Property = IngredientProperty[1];

                Recipe[6].Ingredients[1].Property = IngredientProperty[1];

                Recipe[6].Ingredients[2].Property = IngredientProperty[1];

                Recipe[6].Ingredients[3].Property = IngredientProperty[5];

                Recipe[7].Item = Items[22];

                Recipe[7].Ingredients[0].Property = IngredientProperty[1];

                Recipe[7].Ingredients[1].Property = IngredientProperty[2];

                Recipe[8].Item = Items[23];

                Recipe[8].Ingredients[0].Property = IngredientProperty[1];

                Recipe[8].Ingredients[1].Property = IngredientProperty[1];

                Recipe[8].Ingredients[2].Property = IngredientProperty[2];

                Recipe[8].Ingredients[3].Property = IngredientProperty[4];

                Recipe[9].Item = Items[24];

                Recipe[9].Ingredients[0].Property = IngredientProperty[1];

                Recipe[9].Ingredients[1].Property = IngredientProperty[1];

                Recipe[9].Ingredients[2].Property = IngredientProperty[2];

                Recipe[9].Ingredients[3].Property = IngredientProperty[2];

                Recipe[9].Ingredients[4].Property = IngredientProperty[6];

                Recipe[10].Item = Items[25];

                Recipe[10].Ingredients[0].Property = IngredientProperty[2];

                Recipe[11].Item = Items[26];

                Recipe[11].Ingredients[0].Property = IngredientProperty[2];

                Recipe[11].Ingredients[1].Property = IngredientProperty[2];

                Recipe[11].Ingredients[2].Property = IngredientProperty[4];

                Recipe[12].Item = Items[27];

                Recipe[12].Ingredients[0].Property = IngredientProperty[2];

                Recipe[12].Ingredients[1].Property = IngredientProperty[2];

                Recipe[12].Ingredients[2].Property = IngredientProperty[5];

                Recipe[13].Item = Items[28];

                Recipe[13].Ingredients[0].Property = IngredientProperty[1];

                Recipe[13].Ingredients[1].Property = IngredientProperty[2];

                Recipe[14].Item = Items[29];

                // WrongItem is set only on Recipe[14], [15], [41] to [45] and [47]. In each case
                // it points to the Item of another recipe in this method: here Items[28], which is
                // Recipe[13].Item.
                Recipe[14].WrongItem = Items[28];

                Recipe[14].Ingredients[0].Property = IngredientProperty[1];

                Recipe[14].Ingredients[1].Property = IngredientProperty[1];

                Recipe[14].Ingredients[2].Property = IngredientProperty[2];

                Recipe[14].Ingredients[3].Property = IngredientProperty[4];

                Recipe[15].Item = Items[30];

                Recipe[15].WrongItem = Items[28];

                Recipe[15].Ingredients[0].Property = IngredientProperty[1];

                Recipe[15].Ingredients[1].Property = IngredientProperty[1];

                Recipe[15].Ingredients[2].Property = IngredientProperty[1];

                Recipe[15].Ingredients[3].Property = IngredientProperty[2];

                Recipe[15].Ingredients[4].Property = IngredientProperty[6];

                Recipe[16].Item = Items[31];

                Recipe[16].Ingredients[0].Property = IngredientProperty[1];

                Recipe[17].Item = Items[32];

                Recipe[17].Ingredients[0].Property = IngredientProperty[1];

                Recipe[17].Ingredients[1].Property = IngredientProperty[1];

                Recipe[17].Ingredients[2].Property = IngredientProperty[4];

                Recipe[18].Item = Items[33];

                Recipe[18].Ingredients[0].Property = IngredientProperty[1];

                Recipe[18].Ingredients[1].Property = IngredientProperty[1];

                Recipe[18].Ingredients[2].Property = IngredientProperty[1];

                Recipe[18].Ingredients[3].Property = IngredientProperty[6];

                Recipe[19].Item = Items[34];

                Recipe[19].Ingredients[0].Property = IngredientProperty[1];

                Recipe[20].Item = Items[35];

                Recipe[20].Ingredients[0].Property = IngredientProperty[1];

                Recipe[20].Ingredients[1].Property = IngredientProperty[1];

                Recipe[20].Ingredients[2].Property = IngredientProperty[4];

                Recipe[21].Item = Items[36];

                Recipe[21].Ingredients[0].Property = IngredientProperty[1];

                Recipe[21].Ingredients[1].Property = IngredientProperty[1];

                Recipe[21].Ingredients[2].Property = IngredientProperty[1];

                Recipe[21].Ingredients[3].Property = IngredientProperty[6];

                Recipe[22].Item = Items[37];

                Recipe[22].Ingredients[0].Property = IngredientProperty[2];

                Recipe[22].Ingredients[1].Property = IngredientProperty[1];

                Recipe[23].Item = Items[38];

                Recipe[23].Ingredients[0].Property = IngredientProperty[2];

                Recipe[23].Ingredients[1].Property = IngredientProperty[2];

                Recipe[23].Ingredients[2].Property = IngredientProperty[1];

                Recipe[23].Ingredients[3].Property = IngredientProperty[4];

                Recipe[24].Item = Items[39];

                Recipe[24].Ingredients[0].Property = IngredientProperty[2];

                Recipe[24].Ingredients[1].Property = IngredientProperty[2];

                Recipe[24].Ingredients[2].Property = IngredientProperty[2];

                Recipe[24].Ingredients[3].Property = IngredientProperty[5];

                // Recipe[24] has five slots and ends with IngredientProperty[1] after the rarity-3
                // IngredientProperty[5], so the rarest property is not always in the last slot;
                // Recipe[27] uses the same layout.
                Recipe[24].Ingredients[4].Property = IngredientProperty[1];

                Recipe[25].Item = Items[40];

                Recipe[25].Ingredients[0].Property = IngredientProperty[2];

                Recipe[25].Ingredients[1].Property = IngredientProperty[1];

                Recipe[26].Item = Items[41];

                Recipe[26].Ingredients[0].Property = IngredientProperty[2];

                Recipe[26].Ingredients[1].Property = IngredientProperty[2];

                Recipe[26].Ingredients[2].Property = IngredientProperty[1];

                Recipe[26].Ingredients[3].Property = IngredientProperty[4];

                Recipe[27].Item = Items[42];

                Recipe[27].Ingredients[0].Property = IngredientProperty[2];

                Recipe[27].Ingredients[1].Property = IngredientProperty[2];

                Recipe[27].Ingredients[2].Property = IngredientProperty[2];

                Recipe[27].Ingredients[3].Property = IngredientProperty[5];

                Recipe[27].Ingredients[4].Property = IngredientProperty[1];

                Recipe[28].Item = Items[43];

                Recipe[28].Ingredients[0].Property = IngredientProperty[3];

                // Recipe[28] to Recipe[39] mix IngredientProperty[3] and [0], which are Rarity[2]
                // and Rarity[1] respectively; with Recipe[31] to [33] using [0] alone, followed by
                // 4 or 6 in the last slot.
                Recipe[28].Ingredients[1].Property = IngredientProperty[0];

                Recipe[29].Item = Items[44];

                Recipe[29].Ingredients[0].Property = IngredientProperty[3];

                Recipe[29].Ingredients[1].Property = IngredientProperty[3];

                Recipe[29].Ingredients[2].Property = IngredientProperty[0];

                Recipe[29].Ingredients[3].Property = IngredientProperty[4];

                Recipe[30].Item = Items[45];

                Recipe[30].Ingredients[0].Property = IngredientProperty[3];

                Recipe[30].Ingredients[1].Property = IngredientProperty[3];

                Recipe[30].Ingredients[2].Property = IngredientProperty[3];

                Recipe[30].Ingredients[3].Property = IngredientProperty[5];

                Recipe[31].Item = Items[46];

                Recipe[31].Ingredients[0].Property = IngredientProperty[0];

                Recipe[32].Item = Items[47];

                Recipe[32].Ingredients[0].Property = IngredientProperty[0];

                Recipe[32].Ingredients[1].Property = IngredientProperty[0];

                Recipe[32].Ingredients[2].Property = IngredientProperty[4];

                Recipe[33].Item = Items[48];

                Recipe[33].Ingredients[0].Property = IngredientProperty[0];

                Recipe[33].Ingredients[1].Property = IngredientProperty[0];

                Recipe[33].Ingredients[2].Property = IngredientProperty[0];

                Recipe[33].Ingredients[3].Property = IngredientProperty[6];

                Recipe[34].Item = Items[49];

                Recipe[34].Ingredients[0].Property = IngredientProperty[0];

                Recipe[34].Ingredients[1].Property = IngredientProperty[3];

                Recipe[35].Item = Items[50];

                Recipe[35].Ingredients[0].Property = IngredientProperty[0];

                Recipe[35].Ingredients[1].Property = IngredientProperty[0];

                Recipe[35].Ingredients[2].Property = IngredientProperty[3];

                Recipe[35].Ingredients[3].Property = IngredientProperty[4];

                Recipe[36].Item = Items[51];

                Recipe[36].Ingredients[0].Property = IngredientProperty[0];

                Recipe[36].Ingredients[1].Property = IngredientProperty[0];

                Recipe[36].Ingredients[2].Property = IngredientProperty[0];

                Recipe[36].Ingredients[3].Property = IngredientProperty[3];

                Recipe[36].Ingredients[4].Property = IngredientProperty[6];

                Recipe[37].Item = Items[52];

                Recipe[37].Ingredients[0].Property = IngredientProperty[0];

                Recipe[37].Ingredients[1].Property = IngredientProperty[3];

                Recipe[38].Item = Items[53];

                Recipe[38].Ingredients[0].Property = IngredientProperty[0];

                Recipe[38].Ingredients[1].Property = IngredientProperty[3];

                Recipe[38].Ingredients[2].Property = IngredientProperty[3];

                Recipe[38].Ingredients[3].Property = IngredientProperty[4];

                Recipe[39].Item = Items[54];

                Recipe[39].Ingredients[0].Property = IngredientProperty[0];

                Recipe[39].Ingredients[1].Property = IngredientProperty[3];

                Recipe[39].Ingredients[2].Property = IngredientProperty[3];

                Recipe[39].Ingredients[3].Property = IngredientProperty[3];

                Recipe[39].Ingredients[4].Property = IngredientProperty[5];

                // Recipe[40] starts the second recipe run, which uses properties 7 to 24. From
                // here through Recipe[60], each recipe also fills IngredientProperties with the
                // same properties as its Ingredients.
                Recipe[40].Item = Items[92];

                Recipe[40].Ingredients[0].Property = IngredientProperty[7];

                // IngredientProperties is a second list of properties kept beside Ingredients. For
                // Recipe[40] it holds just IngredientProperty[7], matching slot 0 of Ingredients.
                Recipe[40].IngredientProperties[0] = IngredientProperty[7];

                Recipe[41].Item = Items[93];

                // Recipes 41 to 45 all take Items[92], the Item of Recipe[40], as WrongItem.
                Recipe[41].WrongItem = Items[92];

                Recipe[41].Ingredients[0].Property = IngredientProperty[7];

                Recipe[41].Ingredients[1].Property = IngredientProperty[7];

                Recipe[41].IngredientProperties[0] = IngredientProperty[7];

                Recipe[41].IngredientProperties[1] = IngredientProperty[7];

                Recipe[42].Item = Items[94];

                Recipe[42].WrongItem = Items[92];

                Recipe[42].Ingredients[0].Property = IngredientProperty[7];

                Recipe[42].Ingredients[1].Property = IngredientProperty[8];

                Recipe[42].IngredientProperties[0] = IngredientProperty[7];

                Recipe[42].IngredientProperties[1] = IngredientProperty[8];

                Recipe[43].Item = Items[95];

                Recipe[43].WrongItem = Items[92];

                Recipe[43].Ingredients[0].Property = IngredientProperty[7];

                Recipe[43].Ingredients[1].Property = IngredientProperty[7];

                Recipe[43].Ingredients[2].Property = IngredientProperty[16];

                Recipe[43].IngredientProperties[0] = IngredientProperty[7];

                Recipe[43].IngredientProperties[1] = IngredientProperty[7];

                Recipe[43].IngredientProperties[2] = IngredientProperty[16];

                Recipe[44].Item = Items[96];

                Recipe[44].WrongItem = Items[92];

                Recipe[44].Ingredients[0].Property = IngredientProperty[7];

                Recipe[44].Ingredients[1].Property = IngredientProperty[7];

                Recipe[44].Ingredients[2].Property = IngredientProperty[13];

                Recipe[44].IngredientProperties[0] = IngredientProperty[7];

                Recipe[44].IngredientProperties[1] = IngredientProperty[7];

                Recipe[44].IngredientProperties[2] = IngredientProperty[13];

                Recipe[45].Item = Items[97];

                Recipe[45].WrongItem = Items[92];

                Recipe[45].Ingredients[0].Property = IngredientProperty[7];

                Recipe[45].Ingredients[1].Property = IngredientProperty[7];

                Recipe[45].Ingredients[2].Property = IngredientProperty[16];

                Recipe[45].Ingredients[3].Property = IngredientProperty[8];

                // Recipe[45] has the largest second-run ingredient list, five slots (7, 7, 16, 8,
                // 13), combining the properties used by Recipe[41] to Recipe[44].
                Recipe[45].Ingredients[4].Property = IngredientProperty[13];

                Recipe[45].IngredientProperties[0] = IngredientProperty[7];

                Recipe[45].IngredientProperties[1] = IngredientProperty[7];

                Recipe[45].IngredientProperties[2] = IngredientProperty[16];

                Recipe[45].IngredientProperties[3] = IngredientProperty[8];

                Recipe[45].IngredientProperties[4] = IngredientProperty[13];

                // Recipe[46] yields Items[99] and Recipe[47] yields Items[98], so this pair does
                // not follow the ascending item order of Recipe[40] to Recipe[45], which map to
                // Items[92] to Items[97].
                Recipe[46].Item = Items[99];

                Recipe[46].Ingredients[0].Property = IngredientProperty[7];

                Recipe[46].Ingredients[1].Property = IngredientProperty[11];

                Recipe[46].IngredientProperties[0] = IngredientProperty[7];

                Recipe[46].IngredientProperties[1] = IngredientProperty[11];

                Recipe[47].Item = Items[98];

                // WrongItem for Recipe[47] is Items[99], the Item of Recipe[46]; the two recipes
                // share IngredientProperty[11] in slot 1 and differ in slot 0 (16 here, 7 there).
                Recipe[47].WrongItem = Items[99];

                Recipe[47].Ingredients[0].Property = IngredientProperty[16];

                Recipe[47].Ingredients[1].Property = IngredientProperty[11];

                Recipe[47].IngredientProperties[0] = IngredientProperty[16];

                Recipe[47].IngredientProperties[1] = IngredientProperty[11];

                // Recipe[48] to Recipe[60] map to consecutive items: Recipe[n].Item is Items[n +
                // 28], so Recipe[48] yields Items[76] and Recipe[60] yields Items[88].
                Recipe[48].Item = Items[76];

                Recipe[48].Ingredients[0].Property = IngredientProperty[13];

                Recipe[48].Ingredients[1].Property = IngredientProperty[10];

                Recipe[48].IngredientProperties[0] = IngredientProperty[13];

                Recipe[48].IngredientProperties[1] = IngredientProperty[10];

                Recipe[49].Item = Items[77];

                Recipe[49].Ingredients[0].Property = IngredientProperty[19];

                Recipe[49].Ingredients[1].Property = IngredientProperty[13];

                Recipe[49].IngredientProperties[0] = IngredientProperty[19];

                Recipe[49].IngredientProperties[1] = IngredientProperty[13];

                Recipe[50].Item = Items[78];

                Recipe[50].Ingredients[0].Property = IngredientProperty[19];

                Recipe[50].Ingredients[1].Property = IngredientProperty[13];

                // Recipe[50] extends Recipe[49] (properties 19 and 13) with a third slot holding
                // IngredientProperty[23], one of the two rarity-3 properties of the second run.
                Recipe[50].Ingredients[2].Property = IngredientProperty[23];

                Recipe[50].IngredientProperties[0] = IngredientProperty[19];

                Recipe[50].IngredientProperties[1] = IngredientProperty[13];

                Recipe[50].IngredientProperties[2] = IngredientProperty[23];

                Recipe[51].Item = Items[79];

                Recipe[51].Ingredients[0].Property = IngredientProperty[20];

                Recipe[51].Ingredients[1].Property = IngredientProperty[11];

                Recipe[51].IngredientProperties[0] = IngredientProperty[20];

                Recipe[51].IngredientProperties[1] = IngredientProperty[11];

                Recipe[52].Item = Items[80];

                Recipe[52].Ingredients[0].Property = IngredientProperty[14];

                Recipe[52].Ingredients[1].Property = IngredientProperty[15];

                Recipe[52].Ingredients[2].Property = IngredientProperty[9];

                Recipe[52].IngredientProperties[0] = IngredientProperty[14];

                Recipe[52].IngredientProperties[1] = IngredientProperty[15];

                Recipe[52].IngredientProperties[2] = IngredientProperty[9];

                Recipe[53].Item = Items[81];

                Recipe[53].Ingredients[0].Property = IngredientProperty[10];

                Recipe[53].Ingredients[1].Property = IngredientProperty[9];

                Recipe[53].IngredientProperties[0] = IngredientProperty[10];

                Recipe[53].IngredientProperties[1] = IngredientProperty[9];

                Recipe[54].Item = Items[82];

                Recipe[54].Ingredients[0].Property = IngredientProperty[17];

                Recipe[54].Ingredients[1].Property = IngredientProperty[9];

                // Here IngredientProperties lists 9 then 17 while Ingredients lists 17 then 9, so
                // for this recipe the two lists do not line up slot by slot; code comparing them
                // must not assume the same order.
                Recipe[54].IngredientProperties[0] = IngredientProperty[9];

                Recipe[54].IngredientProperties[1] = IngredientProperty[17];

                Recipe[55].Item = Items[83];

                Recipe[55].Ingredients[0].Property = IngredientProperty[9];

                Recipe[55].Ingredients[1].Property = IngredientProperty[17];

                Recipe[55].Ingredients[2].Property = IngredientProperty[23];

                Recipe[55].IngredientProperties[0] = IngredientProperty[9];

                Recipe[55].IngredientProperties[1] = IngredientProperty[17];

                Recipe[55].IngredientProperties[2] = IngredientProperty[23];

                Recipe[56].Item = Items[84];

                Recipe[56].Ingredients[0].Property = IngredientProperty[17];

                Recipe[56].Ingredients[1].Property = IngredientProperty[11];

                Recipe[56].IngredientProperties[0] = IngredientProperty[17];

                Recipe[56].IngredientProperties[1] = IngredientProperty[11];

                Recipe[57].Item = Items[85];

                Recipe[57].Ingredients[0].Property = IngredientProperty[10];

                Recipe[57].Ingredients[1].Property = IngredientProperty[14];

                Recipe[57].Ingredients[2].Property = IngredientProperty[18];

                Recipe[57].IngredientProperties[0] = IngredientProperty[10];

                Recipe[57].IngredientProperties[1] = IngredientProperty[14];

                Recipe[57].IngredientProperties[2] = IngredientProperty[18];

                Recipe[58].Item = Items[86];

                Recipe[58].Ingredients[0].Property = IngredientProperty[15];

                Recipe[58].Ingredients[1].Property = IngredientProperty[22];

                Recipe[58].Ingredients[2].Property = IngredientProperty[24];

                Recipe[58].IngredientProperties[0] = IngredientProperty[15];

                Recipe[58].IngredientProperties[1] = IngredientProperty[22];

                Recipe[58].IngredientProperties[2] = IngredientProperty[24];

                Recipe[59].Item = Items[87];

                Recipe[59].Ingredients[0].Property = IngredientProperty[18];

                Recipe[59].Ingredients[1].Property = IngredientProperty[20];

                Recipe[59].Ingredients[2].Property = IngredientProperty[24];

                Recipe[59].IngredientProperties[0] = IngredientProperty[18];

                Recipe[59].IngredientProperties[1] = IngredientProperty[20];

                Recipe[59].IngredientProperties[2] = IngredientProperty[24];

                Recipe[60].Item = Items[88];

                Recipe[60].Ingredients[0].Property = IngredientProperty[14];

                Recipe[60].Ingredients[1].Property = IngredientProperty[17];

                Recipe[60].IngredientProperties[0] = IngredientProperty[14];

                Recipe[60].IngredientProperties[1] = IngredientProperty[17];

                // Recipe[61] to Recipe[63] map to Items[89] to Items[91] and all start with
                // IngredientProperty[12], but they fill only Ingredients; IngredientProperties is
                // not assigned for them in this method.
                Recipe[61].Item = Items[89];

                Recipe[61].Ingredients[0].Property = IngredientProperty[12];

                Recipe[61].Ingredients[1].Property = IngredientProperty[11];

                Recipe[62].Item = Items[90];

                Recipe[62].Ingredients[0].Property = IngredientProperty[12];

                Recipe[62].Ingredients[1].Property = IngredientProperty[20];

                Recipe[63].Item = Items[91];

                Recipe[63].Ingredients[0].Property = IngredientProperty[12];

                Recipe[63].Ingredients[1].Property = IngredientProperty[21];

                Recipe[63].Ingredients[2].Property = IngredientProperty[23];
                // Every book from 0 to 356 gets a Skill, in blocks: 0 to 59 and 180 to 269 take
                // Skills[0] (150 books), 60 to 89 Skills[7], 90 to 119 Skills[3], 120 to 149
                // Skills[4], 150 to 179 Skills[2], 270 to 299 Skills[1] and 300 to 329 Skills[6],
                // 30 each, and 330 to 356 Skills[5] (27 books).
                Books[0].Skill = Skills[0];
                // Crafts[0] to Crafts[7] are each assigned to exactly three books: Crafts[0] to 0,
                // 5 and 17; Crafts[7] to 3, 8 and 18; Crafts[5] to 34, 35 and 53; Crafts[4] to 39,
                // 40 and 51; Crafts[6] to 156, 157 and 158; Crafts[2] to 212, 216 and 220;
                // Crafts[3] to 273, 279 and 296; Crafts[1] to 312, 316 and 327.
                Books[0].Craft = Crafts[0];

                Books[1].Skill = Skills[0];
                // KnowledgeList slots are filled from 0 upward, with at most three entries per
                // book (Books[272]). Knowledge[0] is placed here and again on Books[18].
                Books[1].KnowledgeList[0] = Knowledge[0];


                Books[2].Skill = Skills[0];

                Books[3].Skill = Skills[0];
                Books[3].Craft = Crafts[7];

                Books[4].Skill = Skills[0];
                // Knowledge[143] is shared by Books[4], Books[14] and Books[17], so the same
                // knowledge entry is reachable from three books.
                Books[4].KnowledgeList[0] = Knowledge[143];


                Books[5].Skill = Skills[0];
                Books[5].Craft = Crafts[0];

                Books[6].Skill = Skills[0];

                Books[7].Skill = Skills[0];

                Books[8].Skill = Skills[0];
                Books[8].Craft = Crafts[7];

                Books[9].Skill = Skills[0];

                Books[10].Skill = Skills[0];
                Books[10].KnowledgeList[0] = Knowledge[125];


                Books[11].Skill = Skills[0];

                Books[12].Skill = Skills[0];

                Books[13].Skill = Skills[0];

                Books[14].Skill = Skills[0];
                Books[14].KnowledgeList[0] = Knowledge[143];


                Books[15].Skill = Skills[0];

                Books[16].Skill = Skills[0];

                Books[17].Skill = Skills[0];
                Books[17].Craft = Crafts[0];
                // Books[17] and [18] are two of the five books that get both a Craft and a
                // KnowledgeList entry; the others are Books[273], [279] and [296].
                Books[17].KnowledgeList[0] = Knowledge[143];


                Books[18].Skill = Skills[0];
                Books[18].Craft = Crafts[7];
                Books[18].KnowledgeList[0] = Knowledge[0];


                Books[19].Skill = Skills[0];

                Books[20].Skill = Skills[0];

                Books[21].Skill = Skills[0];

                Books[22].Skill = Skills[0];

                Books[23].Skill = Skills[0];

                Books[24].Skill = Skills[0];

                Books[25].Skill = Skills[0];

                Books[26].Skill = Skills[0];

                Books[27].Skill = Skills[0];

                Books[28].Skill = Skills[0];

                Books[29].Skill = Skills[0];

                Books[30].Skill = Skills[0];

                Books[31].Skill = Skills[0];

                Books[32].Skill = Skills[0];

                Books[33].Skill = Skills[0];

                Books[34].Skill = Skills[0];
                // Crafts[5] books 34 and 35 are adjacent, and the third, Books[53], sits further
                // along in the same Skills[0] block.
                Books[34].Craft = Crafts[5];

                Books[35].Skill = Skills[0];
                Books[35].Craft = Crafts[5];

                Books[36].Skill = Skills[0];

                Books[37].Skill = Skills[0];

                Books[38].Skill = Skills[0];

                Books[39].Skill = Skills[0];
                Books[39].Craft = Crafts[4];

                Books[40].Skill = Skills[0];
                Books[40].Craft = Crafts[4];

                Books[41].Skill = Skills[0];

                Books[42].Skill = Skills[0];

                Books[43].Skill = Skills[0];

                Books[44].Skill = Skills[0];

                Books[45].Skill = Skills[0];

                Books[46].Skill = Skills[0];

                Books[47].Skill = Skills[0];

                Books[48].Skill = Skills[0];

                Books[49].Skill = Skills[0];

                Books[50].Skill = Skills[0];

                Books[51].Skill = Skills[0];
                Books[51].Craft = Crafts[4];

                Books[52].Skill = Skills[0];

                Books[53].Skill = Skills[0];
                Books[53].Craft = Crafts[5];

                Books[54].Skill = Skills[0];

                Books[55].Skill = Skills[0];

                Books[56].Skill = Skills[0];

                Books[57].Skill = Skills[0];

                Books[58].Skill = Skills[0];

                Books[59].Skill = Skills[0];

                // Books[60] to Books[89] take Skills[7]; no book in this block gets a Craft or a
                // KnowledgeList entry.
                Books[60].Skill = Skills[7];

                Books[61].Skill = Skills[7];

                Books[62].Skill = Skills[7];

                Books[63].Skill = Skills[7];

                Books[64].Skill = Skills[7];

                Books[65].Skill = Skills[7];

                Books[66].Skill = Skills[7];

                Books[67].Skill = Skills[7];

                Books[68].Skill = Skills[7];

                Books[69].Skill = Skills[7];

                Books[70].Skill = Skills[7];

                Books[71].Skill = Skills[7];

                Books[72].Skill = Skills[7];

                Books[73].Skill = Skills[7];

                Books[74].Skill = Skills[7];

                Books[75].Skill = Skills[7];

                Books[76].Skill = Skills[7];

                Books[77].Skill = Skills[7];

                Books[78].Skill = Skills[7];

                Books[79].Skill = Skills[7];

                Books[80].Skill = Skills[7];

                Books[81].Skill = Skills[7];

                Books[82].Skill = Skills[7];

                Books[83].Skill = Skills[7];

                Books[84].Skill = Skills[7];

                Books[85].Skill = Skills[7];

                Books[86].Skill = Skills[7];

                Books[87].Skill = Skills[7];

                Books[88].Skill = Skills[7];

                Books[89].Skill = Skills[7];

                // Books[90] to Books[119] take Skills[3]; Books[93] is the only one in the block
                // with a KnowledgeList entry.
                Books[90].Skill = Skills[3];

                Books[91].Skill = Skills[3];

                Books[92].Skill = Skills[3];

                Books[93].Skill = Skills[3];
                // Knowledge[234] is the highest knowledge index used in this method, so the
                // Knowledge table must be addressable at least up to index 234.
                Books[93].KnowledgeList[0] = Knowledge[234];


                Books[94].Skill = Skills[3];

                Books[95].Skill = Skills[3];

                Books[96].Skill = Skills[3];

                Books[97].Skill = Skills[3];

                Books[98].Skill = Skills[3];

                Books[99].Skill = Skills[3];

                Books[100].Skill = Skills[3];

                Books[101].Skill = Skills[3];

                Books[102].Skill = Skills[3];

                Books[103].Skill = Skills[3];

                Books[104].Skill = Skills[3];

                Books[105].Skill = Skills[3];

                Books[106].Skill = Skills[3];

                Books[107].Skill = Skills[3];

                Books[108].Skill = Skills[3];

                Books[109].Skill = Skills[3];

                Books[110].Skill = Skills[3];

                Books[111].Skill = Skills[3];

                Books[112].Skill = Skills[3];

                Books[113].Skill = Skills[3];

                Books[114].Skill = Skills[3];

                Books[115].Skill = Skills[3];

                Books[116].Skill = Skills[3];

                Books[117].Skill = Skills[3];

                Books[118].Skill = Skills[3];

                Books[119].Skill = Skills[3];

                // Books[120] to Books[149] take Skills[4] and get neither a Craft nor a
                // KnowledgeList entry.
                Books[120].Skill = Skills[4];

                Books[121].Skill = Skills[4];

                Books[122].Skill = Skills[4];

                Books[123].Skill = Skills[4];

                Books[124].Skill = Skills[4];

                Books[125].Skill = Skills[4];

                Books[126].Skill = Skills[4];

                Books[127].Skill = Skills[4];

                Books[128].Skill = Skills[4];

                Books[129].Skill = Skills[4];

                Books[130].Skill = Skills[4];

                Books[131].Skill = Skills[4];

                Books[132].Skill = Skills[4];

                Books[133].Skill = Skills[4];

                Books[134].Skill = Skills[4];

                Books[135].Skill = Skills[4];

                Books[136].Skill = Skills[4];

                Books[137].Skill = Skills[4];

                Books[138].Skill = Skills[4];

                Books[139].Skill = Skills[4];

                Books[140].Skill = Skills[4];

                Books[141].Skill = Skills[4];

                Books[142].Skill = Skills[4];

                Books[143].Skill = Skills[4];

                Books[144].Skill = Skills[4];

                Books[145].Skill = Skills[4];

                Books[146].Skill = Skills[4];

                Books[147].Skill = Skills[4];

                Books[148].Skill = Skills[4];

                Books[149].Skill = Skills[4];

                // Books[150] to Books[179] take Skills[2]; this block holds all three Crafts[6]
                // books (156 to 158) and one knowledge link, on Books[151].
                Books[150].Skill = Skills[2];

                Books[151].Skill = Skills[2];
                // Knowledge[45] is also Items[138].Knowledge, so this book and that item share one
                // knowledge entry.
                Books[151].KnowledgeList[0] = Knowledge[45];


                Books[152].Skill = Skills[2];

                Books[153].Skill = Skills[2];

                Books[154].Skill = Skills[2];

                Books[155].Skill = Skills[2];

                Books[156].Skill = Skills[2];
                Books[156].Craft = Crafts[6];

                Books[157].Skill = Skills[2];
                Books[157].Craft = Crafts[6];

                Books[158].Skill = Skills[2];
                Books[158].Craft = Crafts[6];

                Books[159].Skill = Skills[2];

                Books[160].Skill = Skills[2];

                Books[161].Skill = Skills[2];

                Books[162].Skill = Skills[2];

                Books[163].Skill = Skills[2];

                Books[164].Skill = Skills[2];

                Books[165].Skill = Skills[2];

                Books[166].Skill = Skills[2];

                Books[167].Skill = Skills[2];

                Books[168].Skill = Skills[2];

                Books[169].Skill = Skills[2];

                Books[170].Skill = Skills[2];

                Books[171].Skill = Skills[2];

                Books[172].Skill = Skills[2];

                Books[173].Skill = Skills[2];

                Books[174].Skill = Skills[2];

                Books[175].Skill = Skills[2];

                Books[176].Skill = Skills[2];

                Books[177].Skill = Skills[2];

                Books[178].Skill = Skills[2];

                Books[179].Skill = Skills[2];

                // From Books[180] the Skill returns to Skills[0]; together with Books[0] to
                // Books[59], 150 books take this skill.
                Books[180].Skill = Skills[0];

                Books[181].Skill = Skills[0];

                Books[182].Skill = Skills[0];

                Books[183].Skill = Skills[0];

                Books[184].Skill = Skills[0];

                Books[185].Skill = Skills[0];

                Books[186].Skill = Skills[0];

                Books[187].Skill = Skills[0];
                // Books[187] is the only book from 180 to 269 whose KnowledgeList uses a single
                // low index, Knowledge[8].
                Books[187].KnowledgeList[0] = Knowledge[8];


                Books[188].Skill = Skills[0];

                Books[189].Skill = Skills[0];

                Books[190].Skill = Skills[0];

                Books[191].Skill = Skills[0];

                Books[192].Skill = Skills[0];

                Books[193].Skill = Skills[0];

                Books[194].Skill = Skills[0];

                Books[195].Skill = Skills[0];

                Books[196].Skill = Skills[0];

                Books[197].Skill = Skills[0];

                Books[198].Skill = Skills[0];

                Books[199].Skill = Skills[0];

                Books[200].Skill = Skills[0];

                Books[201].Skill = Skills[0];

                Books[202].Skill = Skills[0];

                Books[203].Skill = Skills[0];

                Books[204].Skill = Skills[0];

                Books[205].Skill = Skills[0];

                Books[206].Skill = Skills[0];

                Books[207].Skill = Skills[0];

                Books[208].Skill = Skills[0];

                Books[209].Skill = Skills[0];

                Books[210].Skill = Skills[0];

                Books[211].Skill = Skills[0];

                Books[212].Skill = Skills[0];
                // Crafts[2] goes to Books[212], [216] and [220], evenly spaced by four within the
                // second Skills[0] block.
                Books[212].Craft = Crafts[2];

                Books[213].Skill = Skills[0];

                Books[214].Skill = Skills[0];
                // Books[214] fills two KnowledgeList slots, Knowledge[79] then Knowledge[74]; slot
                // order is not sorted by index.
                Books[214].KnowledgeList[0] = Knowledge[79];

                Books[214].KnowledgeList[1] = Knowledge[74];


                Books[215].Skill = Skills[0];

                Books[216].Skill = Skills[0];
                Books[216].Craft = Crafts[2];

                Books[217].Skill = Skills[0];

                Books[218].Skill = Skills[0];

                Books[219].Skill = Skills[0];

                Books[220].Skill = Skills[0];
                Books[220].Craft = Crafts[2];

                Books[221].Skill = Skills[0];

                Books[222].Skill = Skills[0];

                Books[223].Skill = Skills[0];

                Books[224].Skill = Skills[0];

                Books[225].Skill = Skills[0];

                Books[226].Skill = Skills[0];

                Books[227].Skill = Skills[0];

                Books[228].Skill = Skills[0];

                Books[229].Skill = Skills[0];

                Books[230].Skill = Skills[0];

                Books[231].Skill = Skills[0];

                Books[232].Skill = Skills[0];

                Books[233].Skill = Skills[0];

                Books[234].Skill = Skills[0];

                Books[235].Skill = Skills[0];

                Books[236].Skill = Skills[0];

                Books[237].Skill = Skills[0];

                Books[238].Skill = Skills[0];

                Books[239].Skill = Skills[0];

                Books[240].Skill = Skills[0];

                Books[241].Skill = Skills[0];

                Books[242].Skill = Skills[0];

                Books[243].Skill = Skills[0];

                Books[244].Skill = Skills[0];

                Books[245].Skill = Skills[0];

                Books[246].Skill = Skills[0];

                Books[247].Skill = Skills[0];

                Books[248].Skill = Skills[0];

                Books[249].Skill = Skills[0];

                Books[250].Skill = Skills[0];

                Books[251].Skill = Skills[0];

                Books[252].Skill = Skills[0];

                Books[253].Skill = Skills[0];

                Books[254].Skill = Skills[0];

                Books[255].Skill = Skills[0];

                Books[256].Skill = Skills[0];

                Books[257].Skill = Skills[0];

                Books[258].Skill = Skills[0];

                Books[259].Skill = Skills[0];

                Books[260].Skill = Skills[0];

                Books[261].Skill = Skills[0];

                Books[262].Skill = Skills[0];

                Books[263].Skill = Skills[0];

                Books[264].Skill = Skills[0];

                Books[265].Skill = Skills[0];

                Books[266].Skill = Skills[0];

                Books[267].Skill = Skills[0];

                Books[268].Skill = Skills[0];

                Books[269].Skill = Skills[0];

                // Books[270] to Books[299] take Skills[1], and this block holds most of the
                // knowledge links in the method, mainly Knowledge[196] to Knowledge[214], plus
                // Knowledge[152] on Books[281] and Books[284].
                Books[270].Skill = Skills[1];
                Books[270].KnowledgeList[0] = Knowledge[206];


                Books[271].Skill = Skills[1];
                Books[271].KnowledgeList[0] = Knowledge[198];


                Books[272].Skill = Skills[1];
                // Books[272] fills three KnowledgeList slots, the most of any book here, so its
                // KnowledgeList must have room for at least three entries.
                Books[272].KnowledgeList[0] = Knowledge[209];

                Books[272].KnowledgeList[1] = Knowledge[211];

                Books[272].KnowledgeList[2] = Knowledge[207];


                Books[273].Skill = Skills[1];
                // Crafts[3] goes to Books[273], [279] and [296], and each of them also gets one
                // KnowledgeList entry: Knowledge[196] for 273 and Knowledge[203] for both 279 and
                // 296.
                Books[273].Craft = Crafts[3];
                Books[273].KnowledgeList[0] = Knowledge[196];


                Books[274].Skill = Skills[1];
                Books[274].KnowledgeList[0] = Knowledge[203];

                Books[274].KnowledgeList[1] = Knowledge[201];


                Books[275].Skill = Skills[1];

                Books[276].Skill = Skills[1];
                Books[276].KnowledgeList[0] = Knowledge[210];

                Books[276].KnowledgeList[1] = Knowledge[214];


                Books[277].Skill = Skills[1];
                Books[277].KnowledgeList[0] = Knowledge[196];


                Books[278].Skill = Skills[1];

                Books[279].Skill = Skills[1];
                Books[279].Craft = Crafts[3];
                Books[279].KnowledgeList[0] = Knowledge[203];


                Books[280].Skill = Skills[1];
                Books[280].KnowledgeList[0] = Knowledge[209];


                Books[281].Skill = Skills[1];
                Books[281].KnowledgeList[0] = Knowledge[152];


                Books[282].Skill = Skills[1];

                Books[283].Skill = Skills[1];

                Books[284].Skill = Skills[1];
                Books[284].KnowledgeList[0] = Knowledge[152];


                Books[285].Skill = Skills[1];
                Books[285].KnowledgeList[0] = Knowledge[199];

                Books[285].KnowledgeList[1] = Knowledge[197];


                Books[286].Skill = Skills[1];
                Books[286].KnowledgeList[0] = Knowledge[208];


                Books[287].Skill = Skills[1];

                Books[288].Skill = Skills[1];

                Books[289].Skill = Skills[1];
                Books[289].KnowledgeList[0] = Knowledge[212];

                Books[289].KnowledgeList[1] = Knowledge[207];


                Books[290].Skill = Skills[1];

                Books[291].Skill = Skills[1];
                Books[291].KnowledgeList[0] = Knowledge[211];


                Books[292].Skill = Skills[1];
                // Knowledge[207] is shared by three books in this block: slot 2 of Books[272],
                // slot 1 of Books[289] and slot 0 of Books[292].
                Books[292].KnowledgeList[0] = Knowledge[207];


                Books[293].Skill = Skills[1];

                Books[294].Skill = Skills[1];

                Books[295].Skill = Skills[1];
                Books[295].KnowledgeList[0] = Knowledge[213];


                Books[296].Skill = Skills[1];
                Books[296].Craft = Crafts[3];
                Books[296].KnowledgeList[0] = Knowledge[203];


                Books[297].Skill = Skills[1];
                Books[297].KnowledgeList[0] = Knowledge[208];


                Books[298].Skill = Skills[1];

                Books[299].Skill = Skills[1];
                Books[299].KnowledgeList[0] = Knowledge[210];


                // Books[300] to Books[329] take Skills[6]; none gets a KnowledgeList entry, and
                // three (312, 316 and 327) get Crafts[1].
                Books[300].Skill = Skills[6];

                Books[301].Skill = Skills[6];

                Books[302].Skill = Skills[6];

                Books[303].Skill = Skills[6];

                Books[304].Skill = Skills[6];

                Books[305].Skill = Skills[6];

                Books[306].Skill = Skills[6];

                Books[307].Skill = Skills[6];

                Books[308].Skill = Skills[6];

                Books[309].Skill = Skills[6];

                Books[310].Skill = Skills[6];

                Books[311].Skill = Skills[6];

                Books[312].Skill = Skills[6];
                Books[312].Craft = Crafts[1];

                Books[313].Skill = Skills[6];

                Books[314].Skill = Skills[6];

                Books[315].Skill = Skills[6];

                Books[316].Skill = Skills[6];
                Books[316].Craft = Crafts[1];

                Books[317].Skill = Skills[6];

                Books[318].Skill = Skills[6];

                Books[319].Skill = Skills[6];

                Books[320].Skill = Skills[6];

                Books[321].Skill = Skills[6];

                Books[322].Skill = Skills[6];

                Books[323].Skill = Skills[6];

                Books[324].Skill = Skills[6];

                Books[325].Skill = Skills[6];

                Books[326].Skill = Skills[6];

                Books[327].Skill = Skills[6];
                Books[327].Craft = Crafts[1];

                Books[328].Skill = Skills[6];

                Books[329].Skill = Skills[6];

                // Books[330] to Books[356] take Skills[5]; Books[356] is the highest book index
                // used, so Books must be addressable up to index 356.
                Books[330].Skill = Skills[5];
                // Knowledge[199] also appears on Books[285] in the Skills[1] block, so one
                // knowledge entry links books with different skills.
                Books[330].KnowledgeList[0] = Knowledge[199];

                Books[330].KnowledgeList[1] = Knowledge[204];


                Books[331].Skill = Skills[5];

                Books[332].Skill = Skills[5];

                Books[333].Skill = Skills[5];

                Books[334].Skill = Skills[5];

                Books[335].Skill = Skills[5];

                Books[336].Skill = Skills[5];

                Books[337].Skill = Skills[5];

                Books[338].Skill = Skills[5];

                Books[339].Skill = Skills[5];

                Books[340].Skill = Skills[5];

                Books[341].Skill = Skills[5];

                Books[342].Skill = Skills[5];

                Books[343].Skill = Skills[5];

                Books[344].Skill = Skills[5];

                Books[345].Skill = Skills[5];

                Books[346].Skill = Skills[5];

                Books[347].Skill = Skills[5];

                Books[348].Skill = Skills[5];

                Books[349].Skill = Skills[5];

                Books[350].Skill = Skills[5];

                Books[351].Skill = Skills[5];

                Books[352].Skill = Skills[5];

                Books[353].Skill = Skills[5];

                Books[354].Skill = Skills[5];

                Books[355].Skill = Skills[5];

                Books[356].Skill = Skills[5];
            }
            catch (Exception exc)
            {
                // Any exception from the try block is reduced to its message and stack trace,
                // joined by " Source = ", and passed to Error.AddError with an empty second
                // argument. It is not rethrown, so callers get no sign of failure beyond that
                // recorded entry, and everything after the failing statement stays unassigned.
                Error.AddError(exc.Message + " Source = " + exc.StackTrace, "");
            }
        }
    }
}
#pragma warning restore 1591
