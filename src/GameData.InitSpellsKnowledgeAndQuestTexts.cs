/*
 * Wires links between entries of static game tables that must already be filled, and gives quest
 * and flavour-text entries a way to look up their text. It all happens inside one static method of
 * the partial GameData class. The first half assigns biomes to maps, creatures to enemy-group
 * slots and items to room resource slots. It also links events and counters to abilities,
 * abilities and skill checks to spells, skills, crafts and prerequisites to knowledge entries, and
 * types to colors. The second half gives each quest-related and flavour-text entry a 64-bit tag id
 * and a lambda that resolves that id through TagValues, with an empty string as the fallback. Only
 * the text entries are null-checked, and one try block covers everything, so the first failing
 * line logs an error and skips all later ones.
 */
using System;

namespace LogicEngine
{
    public static partial class GameData
    {
        #region part 13 

        /// <summary>
        /// Takes no arguments and returns nothing; its only effect is writing into GameData's
        /// static arrays and into the objects they hold. None of its assignments reads a field that
        /// an earlier assignment in this method wrote; each right-hand side is an array element
        /// read as it stands. Calling it a second time therefore writes the same links and tag ids
        /// again. It also replaces every lookup lambda with an equivalent new one.
        /// </summary>
        public static void InitValues13()
        {
            // One try block spans every section. An exception from any line ends the method at
            // that line, for example an index past an array's end, or a null array or element
            // being dereferenced. Assignments made before the failing line stay in place and those
            // after it are never made. The catch at the end records the failure instead of letting
            // it reach the caller.
            try
            {
                // p0Map Data [13] ...
                MapNames[490].Biome = Biomes[0];
                // Maps 490 to 503 take Biomes[0], starting with the entry just above. The whole
                // section sets the Biome of 125 maps, 490 to 614, in four unbroken runs. Neither
                // MapNames nor its elements are null-checked, so MapNames needs at least 615
                // entries and each of those maps must already exist. Otherwise the first missing
                // one stops the method and every section after it.
                MapNames[491].Biome = Biomes[0];
                MapNames[492].Biome = Biomes[0];
                MapNames[493].Biome = Biomes[0];
                MapNames[494].Biome = Biomes[0];
                MapNames[495].Biome = Biomes[0];
                // Each map from 490 to 614 is written by exactly one line, and no map outside that
                // range is written here. A map's biome can therefore be changed by editing a
                // single line without side effects on other maps.
                MapNames[496].Biome = Biomes[0];
                MapNames[497].Biome = Biomes[0];
                MapNames[498].Biome = Biomes[0];
                MapNames[499].Biome = Biomes[0];
                MapNames[500].Biome = Biomes[0];
                MapNames[501].Biome = Biomes[0];
                MapNames[502].Biome = Biomes[0];
                MapNames[503].Biome = Biomes[0];
                // Maps 504 to 533, thirty entries, take Biomes[3]. The runs use biome indices in
                // the order 0, 3, 2, 1, so a map's biome index does not grow with its map index.
                // Each map's biome has to be read off its own line.
                MapNames[504].Biome = Biomes[3];
                MapNames[505].Biome = Biomes[3];
                MapNames[506].Biome = Biomes[3];
                MapNames[507].Biome = Biomes[3];
                MapNames[508].Biome = Biomes[3];
                MapNames[509].Biome = Biomes[3];
                MapNames[510].Biome = Biomes[3];
                MapNames[511].Biome = Biomes[3];
                MapNames[512].Biome = Biomes[3];
                MapNames[513].Biome = Biomes[3];
                MapNames[514].Biome = Biomes[3];
                MapNames[515].Biome = Biomes[3];
                MapNames[516].Biome = Biomes[3];
                MapNames[517].Biome = Biomes[3];
                MapNames[518].Biome = Biomes[3];
                MapNames[519].Biome = Biomes[3];
                // Each assignment overwrites the map's Biome without looking at its previous
                // value. Whatever a map in this range held before this method runs is replaced.
                MapNames[520].Biome = Biomes[3];
                MapNames[521].Biome = Biomes[3];
                MapNames[522].Biome = Biomes[3];
                MapNames[523].Biome = Biomes[3];
                MapNames[524].Biome = Biomes[3];
                MapNames[525].Biome = Biomes[3];
                MapNames[526].Biome = Biomes[3];
                MapNames[527].Biome = Biomes[3];
                MapNames[528].Biome = Biomes[3];
                MapNames[529].Biome = Biomes[3];
                MapNames[530].Biome = Biomes[3];
                MapNames[531].Biome = Biomes[3];
                MapNames[532].Biome = Biomes[3];
                MapNames[533].Biome = Biomes[3];
                // Maps 534 to 563, again thirty entries, take Biomes[2]. Biomes itself is never
                // written in this method, so entries 0 to 3 must already be set before this point.
                // Otherwise the maps receive whatever those slots hold at this moment.
                MapNames[534].Biome = Biomes[2];
                MapNames[535].Biome = Biomes[2];
                MapNames[536].Biome = Biomes[2];
                MapNames[537].Biome = Biomes[2];
                MapNames[538].Biome = Biomes[2];
                MapNames[539].Biome = Biomes[2];
                MapNames[540].Biome = Biomes[2];
                MapNames[541].Biome = Biomes[2];
                MapNames[542].Biome = Biomes[2];
                MapNames[543].Biome = Biomes[2];
                MapNames[544].Biome = Biomes[2];
                MapNames[545].Biome = Biomes[2];
                MapNames[546].Biome = Biomes[2];
                MapNames[547].Biome = Biomes[2];
                MapNames[548].Biome = Biomes[2];
                MapNames[549].Biome = Biomes[2];
                MapNames[550].Biome = Biomes[2];
                MapNames[551].Biome = Biomes[2];
                MapNames[552].Biome = Biomes[2];
                MapNames[553].Biome = Biomes[2];
                MapNames[554].Biome = Biomes[2];
                MapNames[555].Biome = Biomes[2];
                MapNames[556].Biome = Biomes[2];
                MapNames[557].Biome = Biomes[2];
                MapNames[558].Biome = Biomes[2];
                MapNames[559].Biome = Biomes[2];
                MapNames[560].Biome = Biomes[2];
                MapNames[561].Biome = Biomes[2];
                MapNames[562].Biome = Biomes[2];
                MapNames[563].Biome = Biomes[2];
                // The last and longest run, maps 564 to 614 (51 entries), takes Biomes[1]. Nothing
                // loops over a range; every index is written out, so adding a map past 614 needs a
                // new line here and room for it in MapNames.
                MapNames[564].Biome = Biomes[1];
                MapNames[565].Biome = Biomes[1];
                MapNames[566].Biome = Biomes[1];
                MapNames[567].Biome = Biomes[1];
                MapNames[568].Biome = Biomes[1];
                MapNames[569].Biome = Biomes[1];
                MapNames[570].Biome = Biomes[1];
                MapNames[571].Biome = Biomes[1];
                MapNames[572].Biome = Biomes[1];
                MapNames[573].Biome = Biomes[1];
                MapNames[574].Biome = Biomes[1];
                MapNames[575].Biome = Biomes[1];
                MapNames[576].Biome = Biomes[1];
                MapNames[577].Biome = Biomes[1];
                MapNames[578].Biome = Biomes[1];
                MapNames[579].Biome = Biomes[1];
                MapNames[580].Biome = Biomes[1];
                MapNames[581].Biome = Biomes[1];
                MapNames[582].Biome = Biomes[1];
                MapNames[583].Biome = Biomes[1];
                MapNames[584].Biome = Biomes[1];
                MapNames[585].Biome = Biomes[1];
                MapNames[586].Biome = Biomes[1];
                MapNames[587].Biome = Biomes[1];
                MapNames[588].Biome = Biomes[1];
                MapNames[589].Biome = Biomes[1];
                MapNames[590].Biome = Biomes[1];
                MapNames[591].Biome = Biomes[1];
                MapNames[592].Biome = Biomes[1];
                MapNames[593].Biome = Biomes[1];
                MapNames[594].Biome = Biomes[1];
                MapNames[595].Biome = Biomes[1];
                MapNames[596].Biome = Biomes[1];
                MapNames[597].Biome = Biomes[1];
                MapNames[598].Biome = Biomes[1];
                MapNames[599].Biome = Biomes[1];
                MapNames[600].Biome = Biomes[1];
                MapNames[601].Biome = Biomes[1];
                MapNames[602].Biome = Biomes[1];
                MapNames[603].Biome = Biomes[1];
                MapNames[604].Biome = Biomes[1];
                MapNames[605].Biome = Biomes[1];
                MapNames[606].Biome = Biomes[1];
                MapNames[607].Biome = Biomes[1];
                MapNames[608].Biome = Biomes[1];
                MapNames[609].Biome = Biomes[1];
                MapNames[610].Biome = Biomes[1];
                MapNames[611].Biome = Biomes[1];
                MapNames[612].Biome = Biomes[1];
                MapNames[613].Biome = Biomes[1];
                // Map 614 is the highest map index written; maps from 615 upward get no biome from
                // this method.
                MapNames[614].Biome = Biomes[1];
                // ... p0Map Data [13]
                // p0EnemyGroup Data [13] ...
                EnemyGroups[0].Enemies[0].Creature = Creatures[1];
                // Group 0 fills two enemy slots, Creatures[1] then Creatures[2], starting with the
                // line above. Group 4 further down repeats exactly the same pair, so the two
                // groups end up with the same line-up as far as this method sets it. Each group's
                // Enemies array must already have the slots used here: two for groups 0 and 4, one
                // for groups 1 to 3.
                EnemyGroups[0].Enemies[1].Creature = Creatures[2];
                // Groups 1, 2 and 3 set only slot 0, with Creatures[10], [18] and [21]. Any
                // further slots those groups have keep the Creature they held before this method.
                EnemyGroups[1].Enemies[0].Creature = Creatures[10];
                EnemyGroups[2].Enemies[0].Creature = Creatures[18];
                EnemyGroups[3].Enemies[0].Creature = Creatures[21];
                // Group 4 matches group 0 slot for slot. Only groups 0 to 4 are touched; any group
                // beyond index 4 keeps its creatures as they were.
                EnemyGroups[4].Enemies[0].Creature = Creatures[1];
                EnemyGroups[4].Enemies[1].Creature = Creatures[2];
                // ... p0EnemyGroup Data [13]
                // p1Room Data [13] ...
                Rooms[1].Resources[0].ItemType = Items[131];
                // Room 1 gets five resource slots. Room 0 is not touched, and rooms 1 to 11 are
                // filled from slot 0 upward without gaps. Items[131] and Items[70] appear in every
                // one of rooms 1 to 11 but not at a fixed slot index; Items[131], for example, is
                // slot 0 in room 1 and slot 1 in room 3. A search for them by slot position would
                // give different answers per room.
                Rooms[1].Resources[1].ItemType = Items[140];
                Rooms[1].Resources[2].ItemType = Items[139];
                Rooms[1].Resources[3].ItemType = Items[74];
                Rooms[1].Resources[4].ItemType = Items[70];
                // Room 2 uses three slots. Slot counts for rooms 1 to 11 are 5, 3, 3, 5, 6, 5, 4,
                // 4, 4, 3 and 6. Each room's Resources array must be at least that long, or the
                // assignment throws an index error and ends the method.
                Rooms[2].Resources[0].ItemType = Items[131];
                Rooms[2].Resources[1].ItemType = Items[141];
                Rooms[2].Resources[2].ItemType = Items[70];
                Rooms[3].Resources[0].ItemType = Items[132];
                Rooms[3].Resources[1].ItemType = Items[131];
                Rooms[3].Resources[2].ItemType = Items[70];
                Rooms[4].Resources[0].ItemType = Items[131];
                Rooms[4].Resources[1].ItemType = Items[70];
                // Room 4 adds Items[143], which appears again only in room 5, and shares
                // Items[140] with room 1 and Items[141] with room 2.
                Rooms[4].Resources[2].ItemType = Items[143];
                Rooms[4].Resources[3].ItemType = Items[141];
                Rooms[4].Resources[4].ItemType = Items[140];
                Rooms[5].Resources[0].ItemType = Items[132];
                Rooms[5].Resources[1].ItemType = Items[131];
                Rooms[5].Resources[2].ItemType = Items[70];
                Rooms[5].Resources[3].ItemType = Items[141];
                Rooms[5].Resources[4].ItemType = Items[143];
                // Room 5 is one of two rooms with six slots, the other being room 11, so its
                // Resources array needs an index 5.
                Rooms[5].Resources[5].ItemType = Items[142];
                Rooms[6].Resources[0].ItemType = Items[132];
                Rooms[6].Resources[1].ItemType = Items[131];
                // Items[142] appears only in rooms 5, 6 and 7, at slot 5 in room 5 and slot 2 in
                // rooms 6 and 7.
                Rooms[6].Resources[2].ItemType = Items[142];
                Rooms[6].Resources[3].ItemType = Items[140];
                Rooms[6].Resources[4].ItemType = Items[70];
                Rooms[7].Resources[0].ItemType = Items[132];
                Rooms[7].Resources[1].ItemType = Items[131];
                Rooms[7].Resources[2].ItemType = Items[142];
                Rooms[7].Resources[3].ItemType = Items[70];
                Rooms[8].Resources[0].ItemType = Items[131];
                Rooms[8].Resources[1].ItemType = Items[70];
                Rooms[8].Resources[2].ItemType = Items[132];
                // Items[110] appears only in rooms 8 and 9, both times in slot 3.
                Rooms[8].Resources[3].ItemType = Items[110];
                Rooms[9].Resources[0].ItemType = Items[132];
                Rooms[9].Resources[1].ItemType = Items[131];
                Rooms[9].Resources[2].ItemType = Items[70];
                Rooms[9].Resources[3].ItemType = Items[110];
                Rooms[10].Resources[0].ItemType = Items[132];
                Rooms[10].Resources[1].ItemType = Items[131];
                Rooms[10].Resources[2].ItemType = Items[70];
                Rooms[11].Resources[0].ItemType = Items[131];
                Rooms[11].Resources[1].ItemType = Items[141];
                // Room 11 is the only room that uses Items[153] and Items[151]. It shares
                // Items[74] with room 1 and Items[141] with rooms 2, 4 and 5.
                Rooms[11].Resources[2].ItemType = Items[153];
                Rooms[11].Resources[3].ItemType = Items[74];
                Rooms[11].Resources[4].ItemType = Items[151];
                // Items[70] closes room 11 in slot 5. Across rooms 1 to 11 it sits at slots 4, 2,
                // 2, 1, 2, 4, 3, 1, 2, 2 and 5, which is why its position cannot be assumed.
                Rooms[11].Resources[5].ItemType = Items[70];
                // ... p1Room Data [13]
                // p1Ability Data [13] ...
                Abilities[16].EventTypes[0] = Events[42];
                // Abilities 39 to 42 share Events[45] as their first event type, and 43 to 46
                // share Events[44]. Counter links pair the two groups: 39 and 43 point at each
                // other, as do 40 and 44, and 42 and 46. Following Counter twice from any of these
                // six abilities leads back to where it started.
                Abilities[39].EventTypes[0] = Events[45];
                Abilities[39].Counter = Abilities[43];
                Abilities[40].EventTypes[0] = Events[45];
                Abilities[40].Counter = Abilities[44];
                Abilities[41].EventTypes[0] = Events[45];
                // Ability 41 gets an event type but no Counter, unlike 39, 40 and 42. Its Counter
                // keeps whatever value it had before this method.
                Abilities[42].EventTypes[0] = Events[45];
                Abilities[42].Counter = Abilities[46];
                Abilities[43].EventTypes[0] = Events[44];
                Abilities[43].Counter = Abilities[39];
                Abilities[44].EventTypes[0] = Events[44];
                Abilities[44].Counter = Abilities[40];
                // Ability 45 counters 39, but 39 counters 43, so the link is one-way. Following
                // Counter from 45 gives 39 and then 43, never back to 45.
                Abilities[45].EventTypes[0] = Events[44];
                Abilities[45].Counter = Abilities[39];
                Abilities[46].EventTypes[0] = Events[44];
                Abilities[46].Counter = Abilities[42];
                // Abilities 47 and 48 get only a Counter, to 40 and 42, and no event type in this
                // method. In the spells below, 47 always sits next to 44 and 48 next to 46. That
                // puts each of those pairs on a single shared Counter, 40 or 42.
                Abilities[47].Counter = Abilities[40];
                Abilities[48].Counter = Abilities[42];
                // Abilities 49 and 50 share Events[46] and ability 51 takes Events[47]. Spells 9
                // and 8 below use 49 and 50.
                Abilities[49].EventTypes[0] = Events[46];
                Abilities[50].EventTypes[0] = Events[46];
                Abilities[51].EventTypes[0] = Events[47];
                // From here on the events come mostly from the low end (7, 8, 9, then 6 down to
                // 1), mixed with more abilities on Events[42]. Indices that never appear, such as
                // 53, 59, 66 and 69, keep their EventTypes as they were before this method.
                Abilities[52].EventTypes[0] = Events[7];
                Abilities[54].EventTypes[0] = Events[42];
                Abilities[55].EventTypes[0] = Events[42];
                Abilities[56].EventTypes[0] = Events[42];
                Abilities[57].EventTypes[0] = Events[42];
                Abilities[58].EventTypes[0] = Events[42];
                // Abilities 54 to 58 and 60 share Events[42] with ability 16 at the top of the
                // section. Events[42] is the most-used event here, with nine abilities including
                // slot 0 of 67 and 70.
                Abilities[60].EventTypes[0] = Events[42];
                Abilities[61].EventTypes[0] = Events[41];
                Abilities[62].EventTypes[0] = Events[41];
                // Abilities 61 and 62 share Events[41]. Abilities 63, 64 and 65 take Events[8],
                // [9] and [9].
                Abilities[63].EventTypes[0] = Events[8];
                Abilities[64].EventTypes[0] = Events[9];
                Abilities[65].EventTypes[0] = Events[9];
                Abilities[67].EventTypes[0] = Events[42];
                // Ability 67 is one of only two abilities here given a second event type. Its
                // EventTypes array needs at least two slots, or this line throws and skips the
                // rest of the method.
                Abilities[67].EventTypes[1] = Events[6];
                Abilities[68].EventTypes[0] = Events[5];
                Abilities[70].EventTypes[0] = Events[42];
                // Slot 1 of ability 70, the other two-event ability, gets Events[4], which ability
                // 74 further down takes as its only event.
                Abilities[70].EventTypes[1] = Events[4];
                Abilities[71].EventTypes[0] = Events[3];
                Abilities[73].EventTypes[0] = Events[2];
                Abilities[74].EventTypes[0] = Events[4];
                // Abilities 81, 85 and 87 share Events[10]. Every ability that gets an event type
                // here gets slot 0, so no ability is left with slot 1 filled and slot 0 unset.
                Abilities[81].EventTypes[0] = Events[10];
                Abilities[85].EventTypes[0] = Events[10];
                Abilities[87].EventTypes[0] = Events[10];
                // Ability 91 is the highest ability index written in this section, and Events is
                // indexed up to 47. Abilities therefore needs at least 92 elements and Events at
                // least 48.
                Abilities[91].EventTypes[0] = Events[1];
                // ... p1Ability Data [13]
                // p1Spell Data [13] ...
                Spells[0].AbItems[0].Ability = Abilities[41];
                // Each of spells 0 to 33 links to one Knowledge entry between 219 and 252, and
                // each of those 34 entries is used by exactly one spell, so spells and these
                // knowledge entries match one to one. They are not assigned in index order: spell
                // 0 takes 219, spell 3 takes 224 and spell 4 takes 222.
                Spells[0].Knowledge = Knowledge[219];
                // Spell 1 uses ability 43, whose Counter set above is 39. Spell 4 below uses 43
                // again in slot 0 and adds a second item.
                Spells[1].AbItems[0].Ability = Abilities[43];
                Spells[1].Knowledge = Knowledge[220];
                Spells[2].AbItems[0].Ability = Abilities[46];
                // Spells 2 and 5 have identical ability lists, 46 then 48, and differ only in
                // their Knowledge entry. Both abilities have Counter 42.
                Spells[2].AbItems[1].Ability = Abilities[48];
                Spells[2].Knowledge = Knowledge[221];
                Spells[3].AbItems[0].Ability = Abilities[44];
                Spells[3].AbItems[1].Ability = Abilities[21];
                // Obj is set only on ability items that come with a skill check. Throughout this
                // section each such ability is paired with the same SkillChecks entry every time
                // it appears. Ability 21 goes with SkillChecks[22] here and again for spell 33,
                // and ability 24 with SkillChecks[7] for spells 4, 23 and 24.
                Spells[3].AbItems[1].Obj = SkillChecks[22];
                // Spell 3 fills three slots. Slot 2 holds ability 47, which, like slot 0's ability
                // 44, has Counter 40.
                Spells[3].AbItems[2].Ability = Abilities[47];
                Spells[3].Knowledge = Knowledge[224];
                Spells[4].AbItems[0].Ability = Abilities[43];
                Spells[4].AbItems[1].Ability = Abilities[24];
                Spells[4].AbItems[1].Obj = SkillChecks[7];
                // Spell 4 puts an item without Obj (ability 43) next to one with Obj (ability 24
                // and its check). An item whose Obj is not written here keeps the Obj it already
                // had.
                Spells[4].Knowledge = Knowledge[222];
                Spells[5].AbItems[0].Ability = Abilities[46];
                Spells[5].AbItems[1].Ability = Abilities[48];
                Spells[5].Knowledge = Knowledge[225];
                Spells[6].AbItems[0].Ability = Abilities[44];
                Spells[6].AbItems[1].Ability = Abilities[47];
                Spells[6].Knowledge = Knowledge[223];
                // Spell 7 repeats spell 0's single ability 41, the only ability of the 39 to 46
                // group left without a Counter.
                Spells[7].AbItems[0].Ability = Abilities[41];
                Spells[7].Knowledge = Knowledge[226];
                // Spells 8 and 9 each use one of the two abilities, 50 and 49, that share
                // Events[46].
                Spells[8].AbItems[0].Ability = Abilities[50];
                Spells[8].Knowledge = Knowledge[234];
                Spells[9].AbItems[0].Ability = Abilities[49];
                Spells[9].Knowledge = Knowledge[233];
                // Spells 10 and 11 get a Knowledge entry but no ability item in this method, so
                // their AbItems stay as they were.
                Spells[10].Knowledge = Knowledge[228];
                Spells[11].Knowledge = Knowledge[227];
                // Spell 12 has five ability items, the most of any spell here. Its items are
                // exactly those of spells 13 (19, 18, 13), 14 (10) and 18 (31) combined, each with
                // the same skill check but in a different slot order. Its AbItems array needs at
                // least five entries.
                Spells[12].AbItems[0].Ability = Abilities[31];
                Spells[12].AbItems[0].Obj = SkillChecks[2];
                Spells[12].AbItems[1].Ability = Abilities[18];
                Spells[12].AbItems[1].Obj = SkillChecks[13];
                Spells[12].AbItems[2].Ability = Abilities[19];
                Spells[12].AbItems[2].Obj = SkillChecks[15];
                Spells[12].AbItems[3].Ability = Abilities[13];
                Spells[12].AbItems[3].Obj = SkillChecks[16];
                Spells[12].AbItems[4].Ability = Abilities[10];
                Spells[12].AbItems[4].Obj = SkillChecks[20];
                Spells[12].Knowledge = Knowledge[235];
                // Spell 13 lists its abilities as 19, 18, 13, while spell 12 holds them as 18, 19,
                // 13 in slots 1 to 3. Slot positions do not line up between spells that share
                // abilities.
                Spells[13].AbItems[0].Ability = Abilities[19];
                Spells[13].AbItems[0].Obj = SkillChecks[15];
                Spells[13].AbItems[1].Ability = Abilities[18];
                Spells[13].AbItems[1].Obj = SkillChecks[13];
                Spells[13].AbItems[2].Ability = Abilities[13];
                Spells[13].AbItems[2].Obj = SkillChecks[16];
                Spells[13].Knowledge = Knowledge[229];
                Spells[14].AbItems[0].Ability = Abilities[10];
                Spells[14].AbItems[0].Obj = SkillChecks[20];
                Spells[14].Knowledge = Knowledge[230];
                // Spells 15 and 16 have identical ability items and differ only in Knowledge, as
                // do the pairs 2/5, 20/21, 23/24, 25/26, 27/28 and 31/32.
                Spells[15].AbItems[0].Ability = Abilities[11];
                Spells[15].AbItems[0].Obj = SkillChecks[21];
                Spells[15].Knowledge = Knowledge[232];
                Spells[16].AbItems[0].Ability = Abilities[11];
                Spells[16].AbItems[0].Obj = SkillChecks[21];
                Spells[16].Knowledge = Knowledge[236];
                // Spell 17 uses ability 0 with no skill-check object.
                Spells[17].AbItems[0].Ability = Abilities[0];
                Spells[17].Knowledge = Knowledge[231];
                Spells[18].AbItems[0].Ability = Abilities[31];
                Spells[18].AbItems[0].Obj = SkillChecks[2];
                // Spells 18 to 22 take Knowledge 237 to 241, which the Knowledge section gives
                // Skills[6]. Spells 23 to 28 take 242 to 247 (Skills[5]) and spells 29 to 33 take
                // 248 to 252 (Skills[4]). Spells 0 to 7 and 8 to 17 likewise map onto the
                // Skills[7] and Skills[3] runs, so the spells fall into five unbroken blocks by
                // the skill of their knowledge.
                Spells[18].Knowledge = Knowledge[239];
                Spells[19].AbItems[0].Ability = Abilities[25];
                Spells[19].AbItems[0].Obj = SkillChecks[4];
                Spells[19].Knowledge = Knowledge[237];
                Spells[20].AbItems[0].Ability = Abilities[12];
                Spells[20].AbItems[0].Obj = SkillChecks[19];
                Spells[20].Knowledge = Knowledge[238];
                Spells[21].AbItems[0].Ability = Abilities[12];
                Spells[21].AbItems[0].Obj = SkillChecks[19];
                Spells[21].Knowledge = Knowledge[241];
                // Spell 22 uses ability 88, which appears nowhere else in this method.
                Spells[22].AbItems[0].Ability = Abilities[88];
                Spells[22].Knowledge = Knowledge[240];
                Spells[23].AbItems[0].Ability = Abilities[24];
                Spells[23].AbItems[0].Obj = SkillChecks[7];
                Spells[23].AbItems[1].Ability = Abilities[16];
                Spells[23].AbItems[1].Obj = SkillChecks[11];
                Spells[23].Knowledge = Knowledge[243];
                Spells[24].AbItems[0].Ability = Abilities[24];
                Spells[24].AbItems[0].Obj = SkillChecks[7];
                Spells[24].AbItems[1].Ability = Abilities[16];
                Spells[24].AbItems[1].Obj = SkillChecks[11];
                Spells[24].Knowledge = Knowledge[245];
                Spells[25].AbItems[0].Ability = Abilities[17];
                Spells[25].AbItems[0].Obj = SkillChecks[12];
                Spells[25].Knowledge = Knowledge[242];
                Spells[26].AbItems[0].Ability = Abilities[17];
                Spells[26].AbItems[0].Obj = SkillChecks[12];
                Spells[26].Knowledge = Knowledge[246];
                Spells[27].AbItems[0].Ability = Abilities[15];
                Spells[27].AbItems[0].Obj = SkillChecks[14];
                Spells[27].Knowledge = Knowledge[244];
                Spells[28].AbItems[0].Ability = Abilities[15];
                Spells[28].AbItems[0].Obj = SkillChecks[14];
                Spells[28].Knowledge = Knowledge[247];
                // Spell 29's single ability 75 has no skill check. Spell 29 is also the only spell
                // whose own Events array is written here.
                Spells[29].AbItems[0].Ability = Abilities[75];
                Spells[29].Knowledge = Knowledge[248];
                // Events[0] goes into slot 0 of spell 29's Events, so that array must already have
                // at least one slot.
                Spells[29].Events[0] = Events[0];
                // Ability 14 with SkillChecks[17] appears only in spell 30, and ability 25 with
                // SkillChecks[4] only in spell 19.
                Spells[30].AbItems[0].Ability = Abilities[14];
                Spells[30].AbItems[0].Obj = SkillChecks[17];
                Spells[30].Knowledge = Knowledge[250];
                Spells[31].AbItems[0].Ability = Abilities[22];
                Spells[31].AbItems[0].Obj = SkillChecks[9];
                Spells[31].Knowledge = Knowledge[249];
                Spells[32].AbItems[0].Ability = Abilities[22];
                Spells[32].AbItems[0].Obj = SkillChecks[9];
                Spells[32].Knowledge = Knowledge[252];
                // Spell 33 reuses the ability 21 and SkillChecks[22] pair that spell 3 holds in
                // its second slot.
                Spells[33].AbItems[0].Ability = Abilities[21];
                Spells[33].AbItems[0].Obj = SkillChecks[22];
                // The Knowledge entries linked in this section get their SkillType only in the
                // next section. If anything throws between here and there, these spells point at
                // entries whose SkillType this method never set.
                Spells[33].Knowledge = Knowledge[251];
                // ... p1Spell Data [13]
                // p1Knowledge Data [13] ...
                Knowledge[2].SkillType = Skills[1];
                // Knowledge 4 to 17 and 20 get Skills[0] and no CraftType, and entry 2 just above
                // gets Skills[1]. Entries 0, 1, 3, 18, 19 and 21 to 37 are not touched in this
                // method.
                Knowledge[4].SkillType = Skills[0];
                Knowledge[5].SkillType = Skills[0];
                Knowledge[6].SkillType = Skills[0];
                Knowledge[7].SkillType = Skills[0];
                Knowledge[8].SkillType = Skills[0];
                Knowledge[9].SkillType = Skills[0];
                Knowledge[10].SkillType = Skills[0];
                Knowledge[11].SkillType = Skills[0];
                Knowledge[12].SkillType = Skills[0];
                Knowledge[13].SkillType = Skills[0];
                Knowledge[14].SkillType = Skills[0];
                Knowledge[15].SkillType = Skills[0];
                Knowledge[16].SkillType = Skills[0];
                Knowledge[17].SkillType = Skills[0];
                Knowledge[20].SkillType = Skills[0];
                // Entries 38 to 60 form one run sharing Skills[2] and Crafts[6]. Skills[2] and
                // Crafts[6] are used nowhere else in this method.
                Knowledge[38].SkillType = Skills[2];
                Knowledge[38].CraftType = Crafts[6];
                Knowledge[39].SkillType = Skills[2];
                Knowledge[39].CraftType = Crafts[6];
                Knowledge[40].SkillType = Skills[2];
                Knowledge[40].CraftType = Crafts[6];
                Knowledge[41].SkillType = Skills[2];
                Knowledge[41].CraftType = Crafts[6];
                Knowledge[42].SkillType = Skills[2];
                Knowledge[42].CraftType = Crafts[6];
                Knowledge[43].SkillType = Skills[2];
                Knowledge[43].CraftType = Crafts[6];
                Knowledge[44].SkillType = Skills[2];
                Knowledge[44].CraftType = Crafts[6];
                Knowledge[45].SkillType = Skills[2];
                Knowledge[45].CraftType = Crafts[6];
                Knowledge[46].SkillType = Skills[2];
                Knowledge[46].CraftType = Crafts[6];
                Knowledge[47].SkillType = Skills[2];
                Knowledge[47].CraftType = Crafts[6];
                Knowledge[48].SkillType = Skills[2];
                Knowledge[48].CraftType = Crafts[6];
                Knowledge[49].SkillType = Skills[2];
                Knowledge[49].CraftType = Crafts[6];
                Knowledge[50].SkillType = Skills[2];
                Knowledge[50].CraftType = Crafts[6];
                Knowledge[51].SkillType = Skills[2];
                Knowledge[51].CraftType = Crafts[6];
                Knowledge[52].SkillType = Skills[2];
                Knowledge[52].CraftType = Crafts[6];
                Knowledge[53].SkillType = Skills[2];
                Knowledge[53].CraftType = Crafts[6];
                Knowledge[54].SkillType = Skills[2];
                Knowledge[54].CraftType = Crafts[6];
                Knowledge[55].SkillType = Skills[2];
                Knowledge[55].CraftType = Crafts[6];
                Knowledge[56].SkillType = Skills[2];
                Knowledge[56].CraftType = Crafts[6];
                Knowledge[57].SkillType = Skills[2];
                Knowledge[57].CraftType = Crafts[6];
                Knowledge[58].SkillType = Skills[2];
                Knowledge[58].CraftType = Crafts[6];
                Knowledge[59].SkillType = Skills[2];
                Knowledge[59].CraftType = Crafts[6];
                Knowledge[60].SkillType = Skills[2];
                Knowledge[60].CraftType = Crafts[6];
                // From 61 onward, skill and craft change in short runs. In this method Crafts[3]
                // only ever comes with Skills[1], while Crafts[0], [2], [4], [5] and [7] only come
                // with Skills[0].
                Knowledge[61].SkillType = Skills[0];
                Knowledge[61].CraftType = Crafts[2];
                Knowledge[62].SkillType = Skills[0];
                Knowledge[62].CraftType = Crafts[2];
                Knowledge[63].SkillType = Skills[1];
                Knowledge[63].CraftType = Crafts[3];
                Knowledge[64].SkillType = Skills[1];
                Knowledge[64].CraftType = Crafts[3];
                Knowledge[65].SkillType = Skills[0];
                Knowledge[65].CraftType = Crafts[5];
                Knowledge[67].SkillType = Skills[1];
                Knowledge[67].CraftType = Crafts[3];
                Knowledge[68].SkillType = Skills[0];
                Knowledge[68].CraftType = Crafts[2];
                Knowledge[69].SkillType = Skills[0];
                Knowledge[69].CraftType = Crafts[2];
                Knowledge[70].SkillType = Skills[0];
                Knowledge[70].CraftType = Crafts[2];
                Knowledge[71].SkillType = Skills[0];
                Knowledge[71].CraftType = Crafts[2];
                Knowledge[72].SkillType = Skills[0];
                Knowledge[72].CraftType = Crafts[2];
                Knowledge[73].SkillType = Skills[0];
                Knowledge[73].CraftType = Crafts[2];
                Knowledge[74].SkillType = Skills[0];
                Knowledge[74].CraftType = Crafts[2];
                Knowledge[75].SkillType = Skills[0];
                Knowledge[75].CraftType = Crafts[2];
                Knowledge[76].SkillType = Skills[0];
                Knowledge[76].CraftType = Crafts[2];
                Knowledge[77].SkillType = Skills[0];
                Knowledge[77].CraftType = Crafts[2];
                Knowledge[78].SkillType = Skills[0];
                Knowledge[78].CraftType = Crafts[2];
                Knowledge[79].SkillType = Skills[0];
                Knowledge[79].CraftType = Crafts[2];
                Knowledge[80].SkillType = Skills[0];
                Knowledge[80].CraftType = Crafts[2];
                Knowledge[81].SkillType = Skills[0];
                Knowledge[81].CraftType = Crafts[2];
                Knowledge[82].SkillType = Skills[0];
                Knowledge[82].CraftType = Crafts[2];
                Knowledge[83].SkillType = Skills[0];
                Knowledge[83].CraftType = Crafts[2];
                Knowledge[84].SkillType = Skills[0];
                Knowledge[84].CraftType = Crafts[2];
                Knowledge[85].SkillType = Skills[0];
                Knowledge[85].CraftType = Crafts[2];
                Knowledge[86].SkillType = Skills[0];
                Knowledge[86].CraftType = Crafts[2];
                // Knowledge 87 breaks the Crafts[2] run with Crafts[0], the craft otherwise used
                // by entries 138 to 145.
                Knowledge[87].SkillType = Skills[0];
                Knowledge[87].CraftType = Crafts[0];
                Knowledge[88].SkillType = Skills[0];
                Knowledge[88].CraftType = Crafts[2];
                Knowledge[89].SkillType = Skills[0];
                Knowledge[89].CraftType = Crafts[2];
                Knowledge[90].SkillType = Skills[0];
                Knowledge[90].CraftType = Crafts[5];
                Knowledge[91].SkillType = Skills[0];
                Knowledge[91].CraftType = Crafts[5];
                Knowledge[92].SkillType = Skills[0];
                Knowledge[92].CraftType = Crafts[5];
                Knowledge[93].SkillType = Skills[0];
                Knowledge[93].CraftType = Crafts[5];
                Knowledge[94].SkillType = Skills[0];
                Knowledge[94].CraftType = Crafts[5];
                Knowledge[95].SkillType = Skills[0];
                Knowledge[95].CraftType = Crafts[5];
                Knowledge[96].SkillType = Skills[0];
                Knowledge[96].CraftType = Crafts[5];
                Knowledge[97].SkillType = Skills[0];
                Knowledge[97].CraftType = Crafts[5];
                Knowledge[98].SkillType = Skills[0];
                Knowledge[98].CraftType = Crafts[5];
                // Index 99 is skipped here, as is 66 further up. Those two entries keep the
                // SkillType and CraftType they had before this method.
                Knowledge[100].SkillType = Skills[0];
                Knowledge[100].CraftType = Crafts[5];
                Knowledge[101].SkillType = Skills[0];
                Knowledge[101].CraftType = Crafts[5];
                Knowledge[102].SkillType = Skills[0];
                Knowledge[102].CraftType = Crafts[5];
                Knowledge[103].SkillType = Skills[0];
                Knowledge[103].CraftType = Crafts[5];
                Knowledge[104].SkillType = Skills[0];
                Knowledge[104].CraftType = Crafts[5];
                Knowledge[105].SkillType = Skills[0];
                Knowledge[105].CraftType = Crafts[5];
                Knowledge[106].SkillType = Skills[0];
                Knowledge[106].CraftType = Crafts[5];
                // Entries 107 to 121 each get one prerequisite, each pointing to a different entry
                // between 196 and 214. Those targets are given Skills[1] further down, the same
                // skill as the entries that need them.
                Knowledge[107].SkillType = Skills[1];
                Knowledge[107].CraftType = Crafts[3];
                // Only slot 0 of NeedKnowledge is written, so each of these entries needs a
                // NeedKnowledge array with at least one slot. Any later slots keep their previous
                // values.
                Knowledge[107].NeedKnowledge[0] = Knowledge[204];
                Knowledge[108].SkillType = Skills[1];
                Knowledge[108].CraftType = Crafts[3];
                Knowledge[108].NeedKnowledge[0] = Knowledge[207];
                Knowledge[109].SkillType = Skills[1];
                Knowledge[109].CraftType = Crafts[3];
                Knowledge[109].NeedKnowledge[0] = Knowledge[205];
                Knowledge[110].SkillType = Skills[1];
                Knowledge[110].CraftType = Crafts[3];
                Knowledge[110].NeedKnowledge[0] = Knowledge[209];
                Knowledge[111].SkillType = Skills[1];
                Knowledge[111].CraftType = Crafts[3];
                Knowledge[111].NeedKnowledge[0] = Knowledge[208];
                Knowledge[112].SkillType = Skills[1];
                Knowledge[112].CraftType = Crafts[3];
                Knowledge[112].NeedKnowledge[0] = Knowledge[210];
                Knowledge[113].SkillType = Skills[1];
                Knowledge[113].CraftType = Crafts[3];
                Knowledge[113].NeedKnowledge[0] = Knowledge[211];
                Knowledge[114].SkillType = Skills[1];
                Knowledge[114].CraftType = Crafts[3];
                Knowledge[114].NeedKnowledge[0] = Knowledge[212];
                Knowledge[115].SkillType = Skills[1];
                Knowledge[115].CraftType = Crafts[3];
                // Entry 115 needs 198 and entry 116 needs 203, so the prerequisite targets do not
                // follow the order of the entries that need them; each pairing has to be read line
                // by line.
                Knowledge[115].NeedKnowledge[0] = Knowledge[198];
                Knowledge[116].SkillType = Skills[1];
                Knowledge[116].CraftType = Crafts[3];
                Knowledge[116].NeedKnowledge[0] = Knowledge[203];
                Knowledge[117].SkillType = Skills[1];
                Knowledge[117].CraftType = Crafts[3];
                Knowledge[117].NeedKnowledge[0] = Knowledge[213];
                Knowledge[118].SkillType = Skills[1];
                Knowledge[118].CraftType = Crafts[3];
                Knowledge[118].NeedKnowledge[0] = Knowledge[202];
                Knowledge[119].SkillType = Skills[1];
                Knowledge[119].CraftType = Crafts[3];
                Knowledge[119].NeedKnowledge[0] = Knowledge[200];
                Knowledge[120].SkillType = Skills[1];
                Knowledge[120].CraftType = Crafts[3];
                Knowledge[120].NeedKnowledge[0] = Knowledge[201];
                Knowledge[121].SkillType = Skills[1];
                Knowledge[121].CraftType = Crafts[3];
                Knowledge[121].NeedKnowledge[0] = Knowledge[214];
                // Entries 122 to 137 mostly take Crafts[7], but 123 and 131 to 134 get only
                // Skills[0] and no CraftType.
                Knowledge[122].SkillType = Skills[0];
                Knowledge[122].CraftType = Crafts[7];
                Knowledge[123].SkillType = Skills[0];
                Knowledge[124].SkillType = Skills[0];
                Knowledge[124].CraftType = Crafts[7];
                Knowledge[125].SkillType = Skills[0];
                Knowledge[125].CraftType = Crafts[7];
                Knowledge[126].SkillType = Skills[0];
                Knowledge[126].CraftType = Crafts[7];
                Knowledge[127].SkillType = Skills[0];
                Knowledge[127].CraftType = Crafts[7];
                Knowledge[128].SkillType = Skills[0];
                Knowledge[128].CraftType = Crafts[7];
                Knowledge[129].SkillType = Skills[0];
                Knowledge[129].CraftType = Crafts[7];
                Knowledge[130].SkillType = Skills[0];
                Knowledge[130].CraftType = Crafts[7];
                Knowledge[131].SkillType = Skills[0];
                Knowledge[132].SkillType = Skills[0];
                Knowledge[133].SkillType = Skills[0];
                Knowledge[134].SkillType = Skills[0];
                Knowledge[135].SkillType = Skills[0];
                Knowledge[135].CraftType = Crafts[7];
                Knowledge[136].SkillType = Skills[0];
                Knowledge[136].CraftType = Crafts[7];
                Knowledge[137].SkillType = Skills[0];
                Knowledge[137].CraftType = Crafts[7];
                // Knowledge 138 to 145 share Skills[0] and Crafts[0].
                Knowledge[138].SkillType = Skills[0];
                Knowledge[138].CraftType = Crafts[0];
                Knowledge[139].SkillType = Skills[0];
                Knowledge[139].CraftType = Crafts[0];
                Knowledge[140].SkillType = Skills[0];
                Knowledge[140].CraftType = Crafts[0];
                Knowledge[141].SkillType = Skills[0];
                Knowledge[141].CraftType = Crafts[0];
                Knowledge[142].SkillType = Skills[0];
                Knowledge[142].CraftType = Crafts[0];
                Knowledge[143].SkillType = Skills[0];
                Knowledge[143].CraftType = Crafts[0];
                Knowledge[144].SkillType = Skills[0];
                Knowledge[144].CraftType = Crafts[0];
                Knowledge[145].SkillType = Skills[0];
                Knowledge[145].CraftType = Crafts[0];
                Knowledge[146].SkillType = Skills[0];
                Knowledge[146].CraftType = Crafts[2];
                Knowledge[147].SkillType = Skills[0];
                Knowledge[147].CraftType = Crafts[2];
                Knowledge[148].SkillType = Skills[1];
                Knowledge[148].CraftType = Crafts[3];
                Knowledge[149].SkillType = Skills[1];
                Knowledge[149].CraftType = Crafts[3];
                Knowledge[150].SkillType = Skills[1];
                Knowledge[150].CraftType = Crafts[3];
                // Outside the 107 to 121 run, only 150 (needing 196) and 154 (needing 199) get a
                // prerequisite. That makes 17 distinct prerequisite targets in all.
                Knowledge[150].NeedKnowledge[0] = Knowledge[196];
                Knowledge[151].SkillType = Skills[1];
                Knowledge[151].CraftType = Crafts[3];
                Knowledge[152].SkillType = Skills[1];
                Knowledge[152].CraftType = Crafts[3];
                Knowledge[153].SkillType = Skills[0];
                Knowledge[153].CraftType = Crafts[2];
                Knowledge[154].SkillType = Skills[1];
                Knowledge[154].CraftType = Crafts[3];
                Knowledge[154].NeedKnowledge[0] = Knowledge[199];
                Knowledge[155].SkillType = Skills[0];
                Knowledge[155].CraftType = Crafts[5];
                // Crafts[4] covers 156 to 158 and again 183 to 194, with a Crafts[5] run from 159
                // to 182 in between.
                Knowledge[156].SkillType = Skills[0];
                Knowledge[156].CraftType = Crafts[4];
                Knowledge[157].SkillType = Skills[0];
                Knowledge[157].CraftType = Crafts[4];
                Knowledge[158].SkillType = Skills[0];
                Knowledge[158].CraftType = Crafts[4];
                Knowledge[159].SkillType = Skills[0];
                Knowledge[159].CraftType = Crafts[5];
                Knowledge[160].SkillType = Skills[0];
                Knowledge[160].CraftType = Crafts[5];
                Knowledge[161].SkillType = Skills[0];
                Knowledge[161].CraftType = Crafts[5];
                Knowledge[162].SkillType = Skills[0];
                Knowledge[162].CraftType = Crafts[5];
                Knowledge[163].SkillType = Skills[0];
                Knowledge[163].CraftType = Crafts[5];
                Knowledge[164].SkillType = Skills[0];
                Knowledge[164].CraftType = Crafts[5];
                Knowledge[165].SkillType = Skills[0];
                Knowledge[165].CraftType = Crafts[5];
                Knowledge[166].SkillType = Skills[0];
                Knowledge[166].CraftType = Crafts[5];
                Knowledge[167].SkillType = Skills[0];
                Knowledge[167].CraftType = Crafts[5];
                Knowledge[168].SkillType = Skills[0];
                Knowledge[168].CraftType = Crafts[5];
                Knowledge[169].SkillType = Skills[0];
                Knowledge[169].CraftType = Crafts[5];
                Knowledge[170].SkillType = Skills[0];
                Knowledge[170].CraftType = Crafts[5];
                Knowledge[171].SkillType = Skills[0];
                Knowledge[171].CraftType = Crafts[5];
                Knowledge[172].SkillType = Skills[0];
                Knowledge[172].CraftType = Crafts[5];
                Knowledge[173].SkillType = Skills[0];
                Knowledge[173].CraftType = Crafts[5];
                Knowledge[174].SkillType = Skills[0];
                Knowledge[174].CraftType = Crafts[5];
                Knowledge[175].SkillType = Skills[0];
                Knowledge[175].CraftType = Crafts[5];
                Knowledge[176].SkillType = Skills[0];
                Knowledge[176].CraftType = Crafts[5];
                Knowledge[177].SkillType = Skills[0];
                Knowledge[177].CraftType = Crafts[5];
                Knowledge[178].SkillType = Skills[0];
                Knowledge[178].CraftType = Crafts[5];
                Knowledge[179].SkillType = Skills[0];
                Knowledge[179].CraftType = Crafts[5];
                Knowledge[180].SkillType = Skills[0];
                Knowledge[180].CraftType = Crafts[5];
                Knowledge[181].SkillType = Skills[0];
                Knowledge[181].CraftType = Crafts[5];
                Knowledge[182].SkillType = Skills[0];
                Knowledge[182].CraftType = Crafts[5];
                Knowledge[183].SkillType = Skills[0];
                Knowledge[183].CraftType = Crafts[4];
                Knowledge[184].SkillType = Skills[0];
                Knowledge[184].CraftType = Crafts[4];
                Knowledge[185].SkillType = Skills[0];
                Knowledge[185].CraftType = Crafts[4];
                Knowledge[186].SkillType = Skills[0];
                Knowledge[186].CraftType = Crafts[4];
                Knowledge[187].SkillType = Skills[0];
                Knowledge[187].CraftType = Crafts[4];
                Knowledge[188].SkillType = Skills[0];
                Knowledge[188].CraftType = Crafts[4];
                Knowledge[189].SkillType = Skills[0];
                Knowledge[189].CraftType = Crafts[4];
                Knowledge[190].SkillType = Skills[0];
                Knowledge[190].CraftType = Crafts[4];
                Knowledge[191].SkillType = Skills[0];
                Knowledge[191].CraftType = Crafts[4];
                Knowledge[192].SkillType = Skills[0];
                Knowledge[192].CraftType = Crafts[4];
                Knowledge[193].SkillType = Skills[0];
                Knowledge[193].CraftType = Crafts[4];
                Knowledge[194].SkillType = Skills[0];
                Knowledge[194].CraftType = Crafts[4];
                // Entries 195 to 218 get Skills[1], and only 196, 203 and 204 also get a CraftType
                // (Crafts[3]). Entries 195, 197, 206 and 215 to 218 are not the prerequisite of
                // any entry in this method.
                Knowledge[195].SkillType = Skills[1];
                Knowledge[196].SkillType = Skills[1];
                Knowledge[196].CraftType = Crafts[3];
                Knowledge[197].SkillType = Skills[1];
                Knowledge[198].SkillType = Skills[1];
                Knowledge[199].SkillType = Skills[1];
                Knowledge[200].SkillType = Skills[1];
                Knowledge[201].SkillType = Skills[1];
                Knowledge[202].SkillType = Skills[1];
                Knowledge[203].SkillType = Skills[1];
                Knowledge[203].CraftType = Crafts[3];
                Knowledge[204].SkillType = Skills[1];
                Knowledge[204].CraftType = Crafts[3];
                Knowledge[205].SkillType = Skills[1];
                Knowledge[206].SkillType = Skills[1];
                Knowledge[207].SkillType = Skills[1];
                Knowledge[208].SkillType = Skills[1];
                Knowledge[209].SkillType = Skills[1];
                Knowledge[210].SkillType = Skills[1];
                Knowledge[211].SkillType = Skills[1];
                Knowledge[212].SkillType = Skills[1];
                Knowledge[213].SkillType = Skills[1];
                Knowledge[214].SkillType = Skills[1];
                Knowledge[215].SkillType = Skills[1];
                Knowledge[216].SkillType = Skills[1];
                Knowledge[217].SkillType = Skills[1];
                Knowledge[218].SkillType = Skills[1];
                // Entries 219 to 252 are exactly the ones linked from spells above, and none of
                // them gets a CraftType or prerequisite here. They get SkillType only, in five
                // runs: 219 to 226 Skills[7], 227 to 236 Skills[3], 237 to 241 Skills[6], 242 to
                // 247 Skills[5] and 248 to 252 Skills[4].
                Knowledge[219].SkillType = Skills[7];
                Knowledge[220].SkillType = Skills[7];
                Knowledge[221].SkillType = Skills[7];
                Knowledge[222].SkillType = Skills[7];
                Knowledge[223].SkillType = Skills[7];
                Knowledge[224].SkillType = Skills[7];
                Knowledge[225].SkillType = Skills[7];
                Knowledge[226].SkillType = Skills[7];
                // The Skills[3] run, 227 to 236, covers the knowledge of spells 8 to 17.
                Knowledge[227].SkillType = Skills[3];
                Knowledge[228].SkillType = Skills[3];
                Knowledge[229].SkillType = Skills[3];
                Knowledge[230].SkillType = Skills[3];
                Knowledge[231].SkillType = Skills[3];
                Knowledge[232].SkillType = Skills[3];
                Knowledge[233].SkillType = Skills[3];
                Knowledge[234].SkillType = Skills[3];
                Knowledge[235].SkillType = Skills[3];
                Knowledge[236].SkillType = Skills[3];
                // The Skills[6] run, 237 to 241, covers the knowledge of spells 18 to 22.
                Knowledge[237].SkillType = Skills[6];
                Knowledge[238].SkillType = Skills[6];
                Knowledge[239].SkillType = Skills[6];
                Knowledge[240].SkillType = Skills[6];
                Knowledge[241].SkillType = Skills[6];
                // The Skills[5] run, 242 to 247, covers the knowledge of spells 23 to 28.
                Knowledge[242].SkillType = Skills[5];
                Knowledge[243].SkillType = Skills[5];
                Knowledge[244].SkillType = Skills[5];
                Knowledge[245].SkillType = Skills[5];
                Knowledge[246].SkillType = Skills[5];
                Knowledge[247].SkillType = Skills[5];
                // Knowledge 248 to 252 take Skills[4] for spells 29 to 33. Entry 252 is the
                // highest knowledge index written, so Knowledge needs at least 253 elements and
                // Skills at least 8.
                Knowledge[248].SkillType = Skills[4];
                Knowledge[249].SkillType = Skills[4];
                Knowledge[250].SkillType = Skills[4];
                Knowledge[251].SkillType = Skills[4];
                Knowledge[252].SkillType = Skills[4];
                // ... p1Knowledge Data [13]
                // p1Color Data [13] ...
                Colors[0].ColorType = ColorTypes[2];
                // Colors 0 to 36 (37 entries) take ColorTypes[2], 37 to 58 (22 entries)
                // ColorTypes[0] and 59 to 73 (15 entries) ColorTypes[1]. Together they cover
                // indices 0 to 73 with no gap, so Colors needs at least 74 elements.
                Colors[1].ColorType = ColorTypes[2];
                Colors[2].ColorType = ColorTypes[2];
                Colors[3].ColorType = ColorTypes[2];
                Colors[4].ColorType = ColorTypes[2];
                Colors[5].ColorType = ColorTypes[2];
                Colors[6].ColorType = ColorTypes[2];
                Colors[7].ColorType = ColorTypes[2];
                Colors[8].ColorType = ColorTypes[2];
                Colors[9].ColorType = ColorTypes[2];
                Colors[10].ColorType = ColorTypes[2];
                Colors[11].ColorType = ColorTypes[2];
                Colors[12].ColorType = ColorTypes[2];
                Colors[13].ColorType = ColorTypes[2];
                Colors[14].ColorType = ColorTypes[2];
                Colors[15].ColorType = ColorTypes[2];
                Colors[16].ColorType = ColorTypes[2];
                Colors[17].ColorType = ColorTypes[2];
                Colors[18].ColorType = ColorTypes[2];
                Colors[19].ColorType = ColorTypes[2];
                Colors[20].ColorType = ColorTypes[2];
                Colors[21].ColorType = ColorTypes[2];
                Colors[22].ColorType = ColorTypes[2];
                Colors[23].ColorType = ColorTypes[2];
                Colors[24].ColorType = ColorTypes[2];
                Colors[25].ColorType = ColorTypes[2];
                Colors[26].ColorType = ColorTypes[2];
                Colors[27].ColorType = ColorTypes[2];
                Colors[28].ColorType = ColorTypes[2];
                Colors[29].ColorType = ColorTypes[2];
                Colors[30].ColorType = ColorTypes[2];
                Colors[31].ColorType = ColorTypes[2];
                Colors[32].ColorType = ColorTypes[2];
                Colors[33].ColorType = ColorTypes[2];
                Colors[34].ColorType = ColorTypes[2];
                Colors[35].ColorType = ColorTypes[2];
                Colors[36].ColorType = ColorTypes[2];
                // The type index drops from 2 to 0 here. The runs follow color index order, not
                // type index order.
                Colors[37].ColorType = ColorTypes[0];
                Colors[38].ColorType = ColorTypes[0];
                Colors[39].ColorType = ColorTypes[0];
                Colors[40].ColorType = ColorTypes[0];
                Colors[41].ColorType = ColorTypes[0];
                Colors[42].ColorType = ColorTypes[0];
                Colors[43].ColorType = ColorTypes[0];
                Colors[44].ColorType = ColorTypes[0];
                Colors[45].ColorType = ColorTypes[0];
                Colors[46].ColorType = ColorTypes[0];
                Colors[47].ColorType = ColorTypes[0];
                Colors[48].ColorType = ColorTypes[0];
                Colors[49].ColorType = ColorTypes[0];
                Colors[50].ColorType = ColorTypes[0];
                Colors[51].ColorType = ColorTypes[0];
                Colors[52].ColorType = ColorTypes[0];
                Colors[53].ColorType = ColorTypes[0];
                Colors[54].ColorType = ColorTypes[0];
                Colors[55].ColorType = ColorTypes[0];
                Colors[56].ColorType = ColorTypes[0];
                Colors[57].ColorType = ColorTypes[0];
                Colors[58].ColorType = ColorTypes[0];
                // The last run, 59 to 73, uses ColorTypes[1]. ColorTypes needs at least three
                // entries for this section to complete.
                Colors[59].ColorType = ColorTypes[1];
                Colors[60].ColorType = ColorTypes[1];
                Colors[61].ColorType = ColorTypes[1];
                Colors[62].ColorType = ColorTypes[1];
                Colors[63].ColorType = ColorTypes[1];
                Colors[64].ColorType = ColorTypes[1];
                Colors[65].ColorType = ColorTypes[1];
                Colors[66].ColorType = ColorTypes[1];
                Colors[67].ColorType = ColorTypes[1];
                Colors[68].ColorType = ColorTypes[1];
                Colors[69].ColorType = ColorTypes[1];
                Colors[70].ColorType = ColorTypes[1];
                Colors[71].ColorType = ColorTypes[1];
                Colors[72].ColorType = ColorTypes[1];
                // Color 73 is the last entry written; colors past it get no ColorType from this
                // method.
                Colors[73].ColorType = ColorTypes[1];
                // ... p1Color Data [13]
                // p1QuestType [13] ...
                if (QuestTypes[0] != null)
                {
                    // Each quest type gets a 64-bit tag id and a lookup lambda, and the trailing
                    // comment names the text field the id stands for. The null check skips the
                    // whole block for a missing entry, so an absent quest type neither throws nor
                    // stops the later sections, unlike the unchecked indexing above.
                    QuestTypes[0].NamePart_TagID = 7008310889479027249L; // QuestTypes[0].NamePart
                    // The lambda ignores both parameters and does not hold the id value. It reads
                    // QuestTypes[0] and its NamePart_TagID each time it runs, so changing that
                    // field or replacing the array element later changes what it returns. When
                    // TagValues has no value for the id, it returns an empty string instead of
                    // calling GetValue.
                    QuestTypes[0].OnGetTag_NamePart = (a,b) => { return TagValues.HasValue(QuestTypes[0].NamePart_TagID) ? TagValues.GetValue(QuestTypes[0].NamePart_TagID) : ""; };
                }
                if (QuestTypes[1] != null)
                {
                    // Only the array index and the constant change from block to block. An id
                    // placed under the wrong index would attach another entry's text without any
                    // error.
                    QuestTypes[1].NamePart_TagID = 4396223105827470703L; // QuestTypes[1].NamePart
                    QuestTypes[1].OnGetTag_NamePart = (a,b) => { return TagValues.HasValue(QuestTypes[1].NamePart_TagID) ? TagValues.GetValue(QuestTypes[1].NamePart_TagID) : ""; };
                }
                if (QuestTypes[2] != null)
                {
                    // Nothing is looked up now; HasValue and GetValue run only when
                    // OnGetTag_NamePart is called. A tag that TagValues gains after this method
                    // has run is still found.
                    QuestTypes[2].NamePart_TagID = 2342721437297727873L; // QuestTypes[2].NamePart
                    QuestTypes[2].OnGetTag_NamePart = (a,b) => { return TagValues.HasValue(QuestTypes[2].NamePart_TagID) ? TagValues.GetValue(QuestTypes[2].NamePart_TagID) : ""; };
                }
                if (QuestTypes[3] != null)
                {
                    // If QuestTypes[3] is null now, the block is skipped. An object stored in that
                    // slot later gets neither a tag id nor a lambda from this method.
                    QuestTypes[3].NamePart_TagID = 2846984834821028638L; // QuestTypes[3].NamePart
                    QuestTypes[3].OnGetTag_NamePart = (a,b) => { return TagValues.HasValue(QuestTypes[3].NamePart_TagID) ? TagValues.GetValue(QuestTypes[3].NamePart_TagID) : ""; };
                }
                if (QuestTypes[4] != null)
                {
                    // The lambda names QuestTypes[4] by literal index rather than holding the
                    // object it was assigned to. When called, it reaches whatever object sits in
                    // slot 4 at that moment.
                    QuestTypes[4].NamePart_TagID = 3819902119790084396L; // QuestTypes[4].NamePart
                    QuestTypes[4].OnGetTag_NamePart = (a,b) => { return TagValues.HasValue(QuestTypes[4].NamePart_TagID) ? TagValues.GetValue(QuestTypes[4].NamePart_TagID) : ""; };
                }
                if (QuestTypes[5] != null)
                {
                    QuestTypes[5].NamePart_TagID = 4860343121475301019L; // QuestTypes[5].NamePart
                    QuestTypes[5].OnGetTag_NamePart = (a,b) => { return TagValues.HasValue(QuestTypes[5].NamePart_TagID) ? TagValues.GetValue(QuestTypes[5].NamePart_TagID) : ""; };
                }
                if (QuestTypes[6] != null)
                {
                    // Quest types get only a NamePart text wired here. The danger, success,
                    // caution and pathfinding entries below each get both a Name and a Text.
                    QuestTypes[6].NamePart_TagID = 3783733558390330418L; // QuestTypes[6].NamePart
                    QuestTypes[6].OnGetTag_NamePart = (a,b) => { return TagValues.HasValue(QuestTypes[6].NamePart_TagID) ? TagValues.GetValue(QuestTypes[6].NamePart_TagID) : ""; };
                }
                if (QuestTypes[7] != null)
                {
                    QuestTypes[7].NamePart_TagID = 3275073407511168409L; // QuestTypes[7].NamePart
                    QuestTypes[7].OnGetTag_NamePart = (a,b) => { return TagValues.HasValue(QuestTypes[7].NamePart_TagID) ? TagValues.GetValue(QuestTypes[7].NamePart_TagID) : ""; };
                }
                if (QuestTypes[8] != null)
                {
                    // The lambda has no try of its own and runs long after this method has
                    // returned. If TagValues throws during a lookup, the exception goes to whoever
                    // called OnGetTag_NamePart, not to the catch at the end of this method.
                    QuestTypes[8].NamePart_TagID = 7452115338642344441L; // QuestTypes[8].NamePart
                    QuestTypes[8].OnGetTag_NamePart = (a,b) => { return TagValues.HasValue(QuestTypes[8].NamePart_TagID) ? TagValues.GetValue(QuestTypes[8].NamePart_TagID) : ""; };
                }
                if (QuestTypes[9] != null)
                {
                    QuestTypes[9].NamePart_TagID = 271040515408878776L; // QuestTypes[9].NamePart
                    QuestTypes[9].OnGetTag_NamePart = (a,b) => { return TagValues.HasValue(QuestTypes[9].NamePart_TagID) ? TagValues.GetValue(QuestTypes[9].NamePart_TagID) : ""; };
                }
                if (QuestTypes[10] != null)
                {
                    QuestTypes[10].NamePart_TagID = 5477087018407264583L; // QuestTypes[10].NamePart
                    QuestTypes[10].OnGetTag_NamePart = (a,b) => { return TagValues.HasValue(QuestTypes[10].NamePart_TagID) ? TagValues.GetValue(QuestTypes[10].NamePart_TagID) : ""; };
                }
                if (QuestTypes[11] != null)
                {
                    QuestTypes[11].NamePart_TagID = 1532049246290762037L; // QuestTypes[11].NamePart
                    QuestTypes[11].OnGetTag_NamePart = (a,b) => { return TagValues.HasValue(QuestTypes[11].NamePart_TagID) ? TagValues.GetValue(QuestTypes[11].NamePart_TagID) : ""; };
                }
                if (QuestTypes[12] != null)
                {
                    QuestTypes[12].NamePart_TagID = 4414237506596302589L; // QuestTypes[12].NamePart
                    QuestTypes[12].OnGetTag_NamePart = (a,b) => { return TagValues.HasValue(QuestTypes[12].NamePart_TagID) ? TagValues.GetValue(QuestTypes[12].NamePart_TagID) : ""; };
                }
                if (QuestTypes[13] != null)
                {
                    QuestTypes[13].NamePart_TagID = 2090380099239812963L; // QuestTypes[13].NamePart
                    QuestTypes[13].OnGetTag_NamePart = (a,b) => { return TagValues.HasValue(QuestTypes[13].NamePart_TagID) ? TagValues.GetValue(QuestTypes[13].NamePart_TagID) : ""; };
                }
                if (QuestTypes[14] != null)
                {
                    // Quest type 14 is the last one wired, so QuestTypes needs at least 15
                    // elements. The null check does not guard the index: a slot past the array's
                    // end still throws and ends the method.
                    QuestTypes[14].NamePart_TagID = 4342179911455376207L; // QuestTypes[14].NamePart
                    QuestTypes[14].OnGetTag_NamePart = (a,b) => { return TagValues.HasValue(QuestTypes[14].NamePart_TagID) ? TagValues.GetValue(QuestTypes[14].NamePart_TagID) : ""; };
                }
                // ... p1QuestType [13]
                // p1QuestPredict [13] ...
                if (QuestDanger[0] != null)
                {
                    // Danger entries carry two texts, Name and Text, each with its own id and its
                    // own lambda.
                    QuestDanger[0].Name_TagID = 6071562170977835680L; // QuestDanger[0].Name
                    // As with quest types, this lambda reads QuestDanger[0].Name_TagID when it is
                    // called, not when it is assigned.
                    QuestDanger[0].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestDanger[0].Name_TagID) ? TagValues.GetValue(QuestDanger[0].Name_TagID) : ""; };
                    QuestDanger[0].Text_TagID = 4954669463389952678L; // QuestDanger[0].Text
                    // The Name and Text lookups are independent: each checks TagValues with its
                    // own id. An entry can therefore resolve a name while its text falls back to
                    // an empty string, or the other way round.
                    QuestDanger[0].OnGetTag_Text = (a,b) => { return TagValues.HasValue(QuestDanger[0].Text_TagID) ? TagValues.GetValue(QuestDanger[0].Text_TagID) : ""; };
                }
                if (QuestDanger[1] != null)
                {
                    QuestDanger[1].Name_TagID = 2018322506674155046L; // QuestDanger[1].Name
                    QuestDanger[1].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestDanger[1].Name_TagID) ? TagValues.GetValue(QuestDanger[1].Name_TagID) : ""; };
                    QuestDanger[1].Text_TagID = 324969046782848555L; // QuestDanger[1].Text
                    QuestDanger[1].OnGetTag_Text = (a,b) => { return TagValues.HasValue(QuestDanger[1].Text_TagID) ? TagValues.GetValue(QuestDanger[1].Text_TagID) : ""; };
                }
                if (QuestDanger[2] != null)
                {
                    // Danger entry 2 follows the same pattern as entry 0; the four danger blocks
                    // differ only in index and constants.
                    QuestDanger[2].Name_TagID = 5585173411902043257L; // QuestDanger[2].Name
                    QuestDanger[2].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestDanger[2].Name_TagID) ? TagValues.GetValue(QuestDanger[2].Name_TagID) : ""; };
                    QuestDanger[2].Text_TagID = 1585976942797042813L; // QuestDanger[2].Text
                    QuestDanger[2].OnGetTag_Text = (a,b) => { return TagValues.HasValue(QuestDanger[2].Text_TagID) ? TagValues.GetValue(QuestDanger[2].Text_TagID) : ""; };
                }
                if (QuestDanger[3] != null)
                {
                    // Danger entry 3 is the last, so QuestDanger needs at least four elements.
                    QuestDanger[3].Name_TagID = 3153229613480500203L; // QuestDanger[3].Name
                    QuestDanger[3].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestDanger[3].Name_TagID) ? TagValues.GetValue(QuestDanger[3].Name_TagID) : ""; };
                    QuestDanger[3].Text_TagID = 5495101419713158128L; // QuestDanger[3].Text
                    QuestDanger[3].OnGetTag_Text = (a,b) => { return TagValues.HasValue(QuestDanger[3].Text_TagID) ? TagValues.GetValue(QuestDanger[3].Text_TagID) : ""; };
                }
                // Success entries 0 to 5 follow the same two-text pattern. Danger and success sit
                // under one section marker but are separate arrays, each element checked for null
                // on its own.
                if (QuestSuccess[0] != null)
                {
                    QuestSuccess[0].Name_TagID = 3749292558090859378L; // QuestSuccess[0].Name
                    QuestSuccess[0].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestSuccess[0].Name_TagID) ? TagValues.GetValue(QuestSuccess[0].Name_TagID) : ""; };
                    QuestSuccess[0].Text_TagID = 8937439330667164532L; // QuestSuccess[0].Text
                    QuestSuccess[0].OnGetTag_Text = (a,b) => { return TagValues.HasValue(QuestSuccess[0].Text_TagID) ? TagValues.GetValue(QuestSuccess[0].Text_TagID) : ""; };
                }
                if (QuestSuccess[1] != null)
                {
                    QuestSuccess[1].Name_TagID = 1297746568320348914L; // QuestSuccess[1].Name
                    QuestSuccess[1].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestSuccess[1].Name_TagID) ? TagValues.GetValue(QuestSuccess[1].Name_TagID) : ""; };
                    QuestSuccess[1].Text_TagID = 7674843640676971255L; // QuestSuccess[1].Text
                    QuestSuccess[1].OnGetTag_Text = (a,b) => { return TagValues.HasValue(QuestSuccess[1].Text_TagID) ? TagValues.GetValue(QuestSuccess[1].Text_TagID) : ""; };
                }
                if (QuestSuccess[2] != null)
                {
                    QuestSuccess[2].Name_TagID = 1658034538703614367L; // QuestSuccess[2].Name
                    QuestSuccess[2].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestSuccess[2].Name_TagID) ? TagValues.GetValue(QuestSuccess[2].Name_TagID) : ""; };
                    QuestSuccess[2].Text_TagID = 5729288601846542757L; // QuestSuccess[2].Text
                    QuestSuccess[2].OnGetTag_Text = (a,b) => { return TagValues.HasValue(QuestSuccess[2].Text_TagID) ? TagValues.GetValue(QuestSuccess[2].Text_TagID) : ""; };
                }
                if (QuestSuccess[3] != null)
                {
                    QuestSuccess[3].Name_TagID = 342983447682995779L; // QuestSuccess[3].Name
                    QuestSuccess[3].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestSuccess[3].Name_TagID) ? TagValues.GetValue(QuestSuccess[3].Name_TagID) : ""; };
                    QuestSuccess[3].Text_TagID = 8449462776949888585L; // QuestSuccess[3].Text
                    QuestSuccess[3].OnGetTag_Text = (a,b) => { return TagValues.HasValue(QuestSuccess[3].Text_TagID) ? TagValues.GetValue(QuestSuccess[3].Text_TagID) : ""; };
                }
                if (QuestSuccess[4] != null)
                {
                    QuestSuccess[4].Name_TagID = 3513517585445145027L; // QuestSuccess[4].Name
                    QuestSuccess[4].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestSuccess[4].Name_TagID) ? TagValues.GetValue(QuestSuccess[4].Name_TagID) : ""; };
                    QuestSuccess[4].Text_TagID = 4702467887070955978L; // QuestSuccess[4].Text
                    QuestSuccess[4].OnGetTag_Text = (a,b) => { return TagValues.HasValue(QuestSuccess[4].Text_TagID) ? TagValues.GetValue(QuestSuccess[4].Text_TagID) : ""; };
                }
                if (QuestSuccess[5] != null)
                {
                    // Success entry 5 closes this group, so QuestSuccess needs at least six
                    // elements.
                    QuestSuccess[5].Name_TagID = 4325753343495730067L; // QuestSuccess[5].Name
                    QuestSuccess[5].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestSuccess[5].Name_TagID) ? TagValues.GetValue(QuestSuccess[5].Name_TagID) : ""; };
                    QuestSuccess[5].Text_TagID = 4325753343428621205L; // QuestSuccess[5].Text
                    QuestSuccess[5].OnGetTag_Text = (a,b) => { return TagValues.HasValue(QuestSuccess[5].Text_TagID) ? TagValues.GetValue(QuestSuccess[5].Text_TagID) : ""; };
                }
                // ... p1QuestPredict [13]
                // p1QuestRules [13] ...
                if (QuestCaution[0] != null)
                {
                    // Caution entries 0 to 4 and pathfinding entries 0 to 2 form the next group,
                    // again with a Name and a Text per entry.
                    QuestCaution[0].Name_TagID = 829372213696235622L; // QuestCaution[0].Name
                    QuestCaution[0].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestCaution[0].Name_TagID) ? TagValues.GetValue(QuestCaution[0].Name_TagID) : ""; };
                    QuestCaution[0].Text_TagID = 8359390790659704939L; // QuestCaution[0].Text
                    QuestCaution[0].OnGetTag_Text = (a,b) => { return TagValues.HasValue(QuestCaution[0].Text_TagID) ? TagValues.GetValue(QuestCaution[0].Text_TagID) : ""; };
                }
                if (QuestCaution[1] != null)
                {
                    QuestCaution[1].Name_TagID = 1027530597546054017L; // QuestCaution[1].Name
                    QuestCaution[1].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestCaution[1].Name_TagID) ? TagValues.GetValue(QuestCaution[1].Name_TagID) : ""; };
                    QuestCaution[1].Text_TagID = 4522323908385558918L; // QuestCaution[1].Text
                    QuestCaution[1].OnGetTag_Text = (a,b) => { return TagValues.HasValue(QuestCaution[1].Text_TagID) ? TagValues.GetValue(QuestCaution[1].Text_TagID) : ""; };
                }
                if (QuestCaution[2] != null)
                {
                    QuestCaution[2].Name_TagID = 4396223118989354731L; // QuestCaution[2].Name
                    QuestCaution[2].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestCaution[2].Name_TagID) ? TagValues.GetValue(QuestCaution[2].Name_TagID) : ""; };
                    QuestCaution[2].Text_TagID = 1549948154491201263L; // QuestCaution[2].Text
                    QuestCaution[2].OnGetTag_Text = (a,b) => { return TagValues.HasValue(QuestCaution[2].Text_TagID) ? TagValues.GetValue(QuestCaution[2].Text_TagID) : ""; };
                }
                if (QuestCaution[3] != null)
                {
                    QuestCaution[3].Name_TagID = 5242899849305776899L; // QuestCaution[3].Name
                    QuestCaution[3].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestCaution[3].Name_TagID) ? TagValues.GetValue(QuestCaution[3].Name_TagID) : ""; };
                    QuestCaution[3].Text_TagID = 3549546389414470408L; // QuestCaution[3].Text
                    QuestCaution[3].OnGetTag_Text = (a,b) => { return TagValues.HasValue(QuestCaution[3].Text_TagID) ? TagValues.GetValue(QuestCaution[3].Text_TagID) : ""; };
                }
                // Caution entry 4 is the last caution entry. A null element at any caution index
                // skips only that one block.
                if (QuestCaution[4] != null)
                {
                    QuestCaution[4].Name_TagID = 5801346203297197677L; // QuestCaution[4].Name
                    QuestCaution[4].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestCaution[4].Name_TagID) ? TagValues.GetValue(QuestCaution[4].Name_TagID) : ""; };
                    QuestCaution[4].Text_TagID = 72767477281926771L; // QuestCaution[4].Text
                    QuestCaution[4].OnGetTag_Text = (a,b) => { return TagValues.HasValue(QuestCaution[4].Text_TagID) ? TagValues.GetValue(QuestCaution[4].Text_TagID) : ""; };
                }
                // Pathfinding entries get the same pair of ids and lookups as the caution entries.
                if (QuestPathfinding[0] != null)
                {
                    QuestPathfinding[0].Name_TagID = 8053146018140159774L; // QuestPathfinding[0].Name
                    QuestPathfinding[0].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestPathfinding[0].Name_TagID) ? TagValues.GetValue(QuestPathfinding[0].Name_TagID) : ""; };
                    QuestPathfinding[0].Text_TagID = 8089174815159123747L; // QuestPathfinding[0].Text
                    QuestPathfinding[0].OnGetTag_Text = (a,b) => { return TagValues.HasValue(QuestPathfinding[0].Text_TagID) ? TagValues.GetValue(QuestPathfinding[0].Text_TagID) : ""; };
                }
                if (QuestPathfinding[1] != null)
                {
                    QuestPathfinding[1].Name_TagID = 4504309511973962968L; // QuestPathfinding[1].Name
                    QuestPathfinding[1].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestPathfinding[1].Name_TagID) ? TagValues.GetValue(QuestPathfinding[1].Name_TagID) : ""; };
                    QuestPathfinding[1].Text_TagID = 6846181318206620893L; // QuestPathfinding[1].Text
                    QuestPathfinding[1].OnGetTag_Text = (a,b) => { return TagValues.HasValue(QuestPathfinding[1].Text_TagID) ? TagValues.GetValue(QuestPathfinding[1].Text_TagID) : ""; };
                }
                if (QuestPathfinding[2] != null)
                {
                    QuestPathfinding[2].Name_TagID = 8071160416963819705L; // QuestPathfinding[2].Name
                    QuestPathfinding[2].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestPathfinding[2].Name_TagID) ? TagValues.GetValue(QuestPathfinding[2].Name_TagID) : ""; };
                    QuestPathfinding[2].Text_TagID = 2919042443251972285L; // QuestPathfinding[2].Text
                    // Pathfinding entry 2 ends the group, so QuestPathfinding needs at least three
                    // elements.
                    QuestPathfinding[2].OnGetTag_Text = (a,b) => { return TagValues.HasValue(QuestPathfinding[2].Text_TagID) ? TagValues.GetValue(QuestPathfinding[2].Text_TagID) : ""; };
                }
                // ... p1QuestRules [13]
                // p1QuestState [13] ...
                if (QuestStates[0] != null)
                {
                    // Quest states get only a Name, so only Name_TagID and OnGetTag_Name are set
                    // for them.
                    QuestStates[0].Name_TagID = 2883056007238797003L; // QuestStates[0].Name
                    QuestStates[0].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestStates[0].Name_TagID) ? TagValues.GetValue(QuestStates[0].Name_TagID) : ""; };
                }
                if (QuestStates[1] != null)
                {
                    QuestStates[1].Name_TagID = 5134855821076728474L; // QuestStates[1].Name
                    QuestStates[1].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestStates[1].Name_TagID) ? TagValues.GetValue(QuestStates[1].Name_TagID) : ""; };
                }
                if (QuestStates[2] != null)
                {
                    QuestStates[2].Name_TagID = 7891058793182835351L; // QuestStates[2].Name
                    QuestStates[2].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestStates[2].Name_TagID) ? TagValues.GetValue(QuestStates[2].Name_TagID) : ""; };
                }
                if (QuestStates[3] != null)
                {
                    QuestStates[3].Name_TagID = 5513158190100898266L; // QuestStates[3].Name
                    QuestStates[3].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestStates[3].Name_TagID) ? TagValues.GetValue(QuestStates[3].Name_TagID) : ""; };
                }
                if (QuestStates[4] != null)
                {
                    // State 4 is the last state wired, so QuestStates needs at least five
                    // elements.
                    QuestStates[4].Name_TagID = 2551928381155824429L; // QuestStates[4].Name
                    QuestStates[4].OnGetTag_Name = (a,b) => { return TagValues.HasValue(QuestStates[4].Name_TagID) ? TagValues.GetValue(QuestStates[4].Name_TagID) : ""; };
                }
                // ... p1QuestState [13]
                // p1FlavourText [13] ...
                if (FlavourTexts[0] != null)
                {
                    // Flavour texts 0 to 136, 137 entries, each get only a Text id and its lookup.
                    // The blocks run without gaps, so FlavourTexts needs at least 137 elements. A
                    // missing slot throws and skips every flavour text after it.
                    FlavourTexts[0].Text_TagID = 6847046183362789720L; // FlavourTexts[0].Text
                    FlavourTexts[0].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[0].Text_TagID) ? TagValues.GetValue(FlavourTexts[0].Text_TagID) : ""; };
                }
                if (FlavourTexts[1] != null)
                {
                    // A null FlavourTexts element skips only its own block; the entries before and
                    // after it still get their ids and lookups.
                    FlavourTexts[1].Text_TagID = 7423507059633062299L; // FlavourTexts[1].Text
                    FlavourTexts[1].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[1].Text_TagID) ? TagValues.GetValue(FlavourTexts[1].Text_TagID) : ""; };
                }
                if (FlavourTexts[2] != null)
                {
                    FlavourTexts[2].Text_TagID = 5117664075736187358L; // FlavourTexts[2].Text
                    FlavourTexts[2].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[2].Text_TagID) ? TagValues.GetValue(FlavourTexts[2].Text_TagID) : ""; };
                }
                if (FlavourTexts[3] != null)
                {
                    FlavourTexts[3].Text_TagID = 5117664111622652449L; // FlavourTexts[3].Text
                    FlavourTexts[3].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[3].Text_TagID) ? TagValues.GetValue(FlavourTexts[3].Text_TagID) : ""; };
                }
                if (FlavourTexts[4] != null)
                {
                    FlavourTexts[4].Text_TagID = 6847046396685091428L; // FlavourTexts[4].Text
                    FlavourTexts[4].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[4].Text_TagID) ? TagValues.GetValue(FlavourTexts[4].Text_TagID) : ""; };
                }
                if (FlavourTexts[5] != null)
                {
                    // Each block names its index in five places: the null check, the two
                    // assignment targets and twice inside the lambda. A block copied to add an
                    // entry needs all five changed.
                    FlavourTexts[5].Text_TagID = 794208575546753703L; // FlavourTexts[5].Text
                    FlavourTexts[5].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[5].Text_TagID) ? TagValues.GetValue(FlavourTexts[5].Text_TagID) : ""; };
                }
                if (FlavourTexts[6] != null)
                {
                    FlavourTexts[6].Text_TagID = 5694125009418093290L; // FlavourTexts[6].Text
                    FlavourTexts[6].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[6].Text_TagID) ? TagValues.GetValue(FlavourTexts[6].Text_TagID) : ""; };
                }
                if (FlavourTexts[7] != null)
                {
                    FlavourTexts[7].Text_TagID = 9152889571976446765L; // FlavourTexts[7].Text
                    FlavourTexts[7].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[7].Text_TagID) ? TagValues.GetValue(FlavourTexts[7].Text_TagID) : ""; };
                }
                if (FlavourTexts[8] != null)
                {
                    FlavourTexts[8].Text_TagID = 4252929828745166385L; // FlavourTexts[8].Text
                    FlavourTexts[8].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[8].Text_TagID) ? TagValues.GetValue(FlavourTexts[8].Text_TagID) : ""; };
                }
                if (FlavourTexts[9] != null)
                {
                    FlavourTexts[9].Text_TagID = 7423464139823300330L; // FlavourTexts[9].Text
                    FlavourTexts[9].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[9].Text_TagID) ? TagValues.GetValue(FlavourTexts[9].Text_TagID) : ""; };
                }
                if (FlavourTexts[10] != null)
                {
                    // If one index inside a copied lambda is left unchanged, the new entry's
                    // OnGetTag_Text reads the old entry's Text_TagID. It then returns the other
                    // entry's text without any error.
                    FlavourTexts[10].Text_TagID = 8576385670401277859L; // FlavourTexts[10].Text
                    FlavourTexts[10].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[10].Text_TagID) ? TagValues.GetValue(FlavourTexts[10].Text_TagID) : ""; };
                }
                if (FlavourTexts[11] != null)
                {
                    FlavourTexts[11].Text_TagID = 4829390805057978460L; // FlavourTexts[11].Text
                    FlavourTexts[11].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[11].Text_TagID) ? TagValues.GetValue(FlavourTexts[11].Text_TagID) : ""; };
                }
                if (FlavourTexts[12] != null)
                {
                    FlavourTexts[12].Text_TagID = 5117621240869470670L; // FlavourTexts[12].Text
                    FlavourTexts[12].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[12].Text_TagID) ? TagValues.GetValue(FlavourTexts[12].Text_TagID) : ""; };
                }
                if (FlavourTexts[13] != null)
                {
                    FlavourTexts[13].Text_TagID = 5982312464518529671L; // FlavourTexts[13].Text
                    FlavourTexts[13].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[13].Text_TagID) ? TagValues.GetValue(FlavourTexts[13].Text_TagID) : ""; };
                }
                if (FlavourTexts[14] != null)
                {
                    FlavourTexts[14].Text_TagID = 3388239563813340595L; // FlavourTexts[14].Text
                    FlavourTexts[14].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[14].Text_TagID) ? TagValues.GetValue(FlavourTexts[14].Text_TagID) : ""; };
                }
                if (FlavourTexts[15] != null)
                {
                    // The id stored here is the only link between an entry and its text. It is not
                    // checked against TagValues while this method runs.
                    FlavourTexts[15].Text_TagID = 7999206132822750972L; // FlavourTexts[15].Text
                    FlavourTexts[15].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[15].Text_TagID) ? TagValues.GetValue(FlavourTexts[15].Text_TagID) : ""; };
                }
                if (FlavourTexts[16] != null)
                {
                    FlavourTexts[16].Text_TagID = 2234598654130698047L; // FlavourTexts[16].Text
                    FlavourTexts[16].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[16].Text_TagID) ? TagValues.GetValue(FlavourTexts[16].Text_TagID) : ""; };
                }
                if (FlavourTexts[17] != null)
                {
                    FlavourTexts[17].Text_TagID = 1658137929224468354L; // FlavourTexts[17].Text
                    FlavourTexts[17].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[17].Text_TagID) ? TagValues.GetValue(FlavourTexts[17].Text_TagID) : ""; };
                }
                if (FlavourTexts[18] != null)
                {
                    FlavourTexts[18].Text_TagID = 3387520214370793413L; // FlavourTexts[18].Text
                    FlavourTexts[18].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[18].Text_TagID) ? TagValues.GetValue(FlavourTexts[18].Text_TagID) : ""; };
                }
                if (FlavourTexts[19] != null)
                {
                    FlavourTexts[19].Text_TagID = 6269823998721701896L; // FlavourTexts[19].Text
                    FlavourTexts[19].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[19].Text_TagID) ? TagValues.GetValue(FlavourTexts[19].Text_TagID) : ""; };
                }
                if (FlavourTexts[20] != null)
                {
                    // Each call to a flavour lookup consults TagValues twice when the tag exists,
                    // once for HasValue and once for GetValue, and once when it does not.
                    FlavourTexts[20].Text_TagID = 6558057171501103701L; // FlavourTexts[20].Text
                    FlavourTexts[20].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[20].Text_TagID) ? TagValues.GetValue(FlavourTexts[20].Text_TagID) : ""; };
                }
                if (FlavourTexts[21] != null)
                {
                    FlavourTexts[21].Text_TagID = 216989020885269196L; // FlavourTexts[21].Text
                    FlavourTexts[21].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[21].Text_TagID) ? TagValues.GetValue(FlavourTexts[21].Text_TagID) : ""; };
                }
                if (FlavourTexts[22] != null)
                {
                    FlavourTexts[22].Text_TagID = 1728640584207671672L; // FlavourTexts[22].Text
                    FlavourTexts[22].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[22].Text_TagID) ? TagValues.GetValue(FlavourTexts[22].Text_TagID) : ""; };
                }
                if (FlavourTexts[23] != null)
                {
                    FlavourTexts[23].Text_TagID = 7493248145896612283L; // FlavourTexts[23].Text
                    FlavourTexts[23].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[23].Text_TagID) ? TagValues.GetValue(FlavourTexts[23].Text_TagID) : ""; };
                }
                if (FlavourTexts[24] != null)
                {
                    FlavourTexts[24].Text_TagID = 5115347566082761214L; // FlavourTexts[24].Text
                    FlavourTexts[24].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[24].Text_TagID) ? TagValues.GetValue(FlavourTexts[24].Text_TagID) : ""; };
                }
                if (FlavourTexts[25] != null)
                {
                    // A wrong or unknown id gives an empty string at call time rather than an
                    // exception, so such a mistake shows up as blank text.
                    FlavourTexts[25].Text_TagID = 8285881729756275265L; // FlavourTexts[25].Text
                    FlavourTexts[25].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[25].Text_TagID) ? TagValues.GetValue(FlavourTexts[25].Text_TagID) : ""; };
                }
                if (FlavourTexts[26] != null)
                {
                    FlavourTexts[26].Text_TagID = 215431223865352836L; // FlavourTexts[26].Text
                    FlavourTexts[26].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[26].Text_TagID) ? TagValues.GetValue(FlavourTexts[26].Text_TagID) : ""; };
                }
                if (FlavourTexts[27] != null)
                {
                    FlavourTexts[27].Text_TagID = 4250346819055735325L; // FlavourTexts[27].Text
                    FlavourTexts[27].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[27].Text_TagID) ? TagValues.GetValue(FlavourTexts[27].Text_TagID) : ""; };
                }
                if (FlavourTexts[28] != null)
                {
                    FlavourTexts[28].Text_TagID = 5979729123646853728L; // FlavourTexts[28].Text
                    FlavourTexts[28].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[28].Text_TagID) ? TagValues.GetValue(FlavourTexts[28].Text_TagID) : ""; };
                }
                if (FlavourTexts[29] != null)
                {
                    FlavourTexts[29].Text_TagID = 4538577275100549795L; // FlavourTexts[29].Text
                    FlavourTexts[29].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[29].Text_TagID) ? TagValues.GetValue(FlavourTexts[29].Text_TagID) : ""; };
                }
                if (FlavourTexts[30] != null)
                {
                    // The conditional produces the empty-string literal only on its fallback
                    // branch. The other branch returns whatever TagValues.GetValue gives for the
                    // id.
                    FlavourTexts[30].Text_TagID = 6916478376467714885L; // FlavourTexts[30].Text
                    FlavourTexts[30].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[30].Text_TagID) ? TagValues.GetValue(FlavourTexts[30].Text_TagID) : ""; };
                }
                if (FlavourTexts[31] != null)
                {
                    FlavourTexts[31].Text_TagID = 6914589651110302232L; // FlavourTexts[31].Text
                    FlavourTexts[31].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[31].Text_TagID) ? TagValues.GetValue(FlavourTexts[31].Text_TagID) : ""; };
                }
                if (FlavourTexts[32] != null)
                {
                    FlavourTexts[32].Text_TagID = 6914589854198502381L; // FlavourTexts[32].Text
                    FlavourTexts[32].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[32].Text_TagID) ? TagValues.GetValue(FlavourTexts[32].Text_TagID) : ""; };
                }
                if (FlavourTexts[33] != null)
                {
                    FlavourTexts[33].Text_TagID = 8355742221160780969L; // FlavourTexts[33].Text
                    FlavourTexts[33].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[33].Text_TagID) ? TagValues.GetValue(FlavourTexts[33].Text_TagID) : ""; };
                }
                if (FlavourTexts[34] != null)
                {
                    FlavourTexts[34].Text_TagID = 285259818661967539L; // FlavourTexts[34].Text
                    FlavourTexts[34].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[34].Text_TagID) ? TagValues.GetValue(FlavourTexts[34].Text_TagID) : ""; };
                }
                if (FlavourTexts[35] != null)
                {
                    // Changing an entry's Text_TagID after this method has run changes the text
                    // its lookup returns, since the id is read on every call.
                    FlavourTexts[35].Text_TagID = 6914558509410023158L; // FlavourTexts[35].Text
                    FlavourTexts[35].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[35].Text_TagID) ? TagValues.GetValue(FlavourTexts[35].Text_TagID) : ""; };
                }
                if (FlavourTexts[36] != null)
                {
                    FlavourTexts[36].Text_TagID = 6914558537075652409L; // FlavourTexts[36].Text
                    FlavourTexts[36].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[36].Text_TagID) ? TagValues.GetValue(FlavourTexts[36].Text_TagID) : ""; };
                }
                if (FlavourTexts[37] != null)
                {
                    FlavourTexts[37].Text_TagID = 5473406678429464444L; // FlavourTexts[37].Text
                    FlavourTexts[37].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[37].Text_TagID) ? TagValues.GetValue(FlavourTexts[37].Text_TagID) : ""; };
                }
                if (FlavourTexts[38] != null)
                {
                    FlavourTexts[38].Text_TagID = 6320775007547189589L; // FlavourTexts[38].Text
                    FlavourTexts[38].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[38].Text_TagID) ? TagValues.GetValue(FlavourTexts[38].Text_TagID) : ""; };
                }
                if (FlavourTexts[39] != null)
                {
                    FlavourTexts[39].Text_TagID = 3150241424633784930L; // FlavourTexts[39].Text
                    FlavourTexts[39].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[39].Text_TagID) ? TagValues.GetValue(FlavourTexts[39].Text_TagID) : ""; };
                }
                if (FlavourTexts[40] != null)
                {
                    // If a new object is stored at this index later, the lookup left on the old
                    // object reads the new object's Text_TagID. The new object has no lookup
                    // unless something else sets one.
                    FlavourTexts[40].Text_TagID = 844721254673280161L; // FlavourTexts[40].Text
                    FlavourTexts[40].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[40].Text_TagID) ? TagValues.GetValue(FlavourTexts[40].Text_TagID) : ""; };
                }
                if (FlavourTexts[41] != null)
                {
                    FlavourTexts[41].Text_TagID = 2285873290755304676L; // FlavourTexts[41].Text
                    FlavourTexts[41].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[41].Text_TagID) ? TagValues.GetValue(FlavourTexts[41].Text_TagID) : ""; };
                }
                if (FlavourTexts[42] != null)
                {
                    FlavourTexts[42].Text_TagID = 1421182214879964455L; // FlavourTexts[42].Text
                    FlavourTexts[42].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[42].Text_TagID) ? TagValues.GetValue(FlavourTexts[42].Text_TagID) : ""; };
                }
                if (FlavourTexts[43] != null)
                {
                    FlavourTexts[43].Text_TagID = 8338711261865176426L; // FlavourTexts[43].Text
                    FlavourTexts[43].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[43].Text_TagID) ? TagValues.GetValue(FlavourTexts[43].Text_TagID) : ""; };
                }
                if (FlavourTexts[44] != null)
                {
                    FlavourTexts[44].Text_TagID = 7185789783330123181L; // FlavourTexts[44].Text
                    FlavourTexts[44].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[44].Text_TagID) ? TagValues.GetValue(FlavourTexts[44].Text_TagID) : ""; };
                }
                if (FlavourTexts[45] != null)
                {
                    // The null check runs once, here; the lambda itself does not check again. If
                    // the slot is set to null later, calling the lookup throws a
                    // NullReferenceException.
                    FlavourTexts[45].Text_TagID = 4230698463471702643L; // FlavourTexts[45].Text
                    FlavourTexts[45].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[45].Text_TagID) ? TagValues.GetValue(FlavourTexts[45].Text_TagID) : ""; };
                }
                if (FlavourTexts[46] != null)
                {
                    FlavourTexts[46].Text_TagID = 8914442134808269494L; // FlavourTexts[46].Text
                    FlavourTexts[46].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[46].Text_TagID) ? TagValues.GetValue(FlavourTexts[46].Text_TagID) : ""; };
                }
                if (FlavourTexts[47] != null)
                {
                    FlavourTexts[47].Text_TagID = 7689463066748359417L; // FlavourTexts[47].Text
                    FlavourTexts[47].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[47].Text_TagID) ? TagValues.GetValue(FlavourTexts[47].Text_TagID) : ""; };
                }
                if (FlavourTexts[48] != null)
                {
                    FlavourTexts[48].Text_TagID = 6032138431155770172L; // FlavourTexts[48].Text
                    FlavourTexts[48].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[48].Text_TagID) ? TagValues.GetValue(FlavourTexts[48].Text_TagID) : ""; };
                }
                if (FlavourTexts[49] != null)
                {
                    FlavourTexts[49].Text_TagID = 8626211838046344063L; // FlavourTexts[49].Text
                    FlavourTexts[49].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[49].Text_TagID) ? TagValues.GetValue(FlavourTexts[49].Text_TagID) : ""; };
                }
                if (FlavourTexts[50] != null)
                {
                    // The lambdas capture no local variable; they refer only to the static
                    // FlavourTexts array and to TagValues.
                    FlavourTexts[50].Text_TagID = 265660025870276301L; // FlavourTexts[50].Text
                    FlavourTexts[50].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[50].Text_TagID) ? TagValues.GetValue(FlavourTexts[50].Text_TagID) : ""; };
                }
                if (FlavourTexts[51] != null)
                {
                    FlavourTexts[51].Text_TagID = 5958210001507243792L; // FlavourTexts[51].Text
                    FlavourTexts[51].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[51].Text_TagID) ? TagValues.GetValue(FlavourTexts[51].Text_TagID) : ""; };
                }
                if (FlavourTexts[52] != null)
                {
                    FlavourTexts[52].Text_TagID = 7471419497359136595L; // FlavourTexts[52].Text
                    FlavourTexts[52].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[52].Text_TagID) ? TagValues.GetValue(FlavourTexts[52].Text_TagID) : ""; };
                }
                if (FlavourTexts[53] != null)
                {
                    FlavourTexts[53].Text_TagID = 193602519291975574L; // FlavourTexts[53].Text
                    FlavourTexts[53].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[53].Text_TagID) ? TagValues.GetValue(FlavourTexts[53].Text_TagID) : ""; };
                }
                if (FlavourTexts[54] != null)
                {
                    FlavourTexts[54].Text_TagID = 8912571426922616793L; // FlavourTexts[54].Text
                    FlavourTexts[54].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[54].Text_TagID) ? TagValues.GetValue(FlavourTexts[54].Text_TagID) : ""; };
                }
                if (FlavourTexts[55] != null)
                {
                    // Both lambda parameters are ignored, so callers can pass anything the
                    // delegate type accepts without changing the result.
                    FlavourTexts[55].Text_TagID = 4589116082308307233L; // FlavourTexts[55].Text
                    FlavourTexts[55].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[55].Text_TagID) ? TagValues.GetValue(FlavourTexts[55].Text_TagID) : ""; };
                }
                if (FlavourTexts[56] != null)
                {
                    FlavourTexts[56].Text_TagID = 7759321244994159777L; // FlavourTexts[56].Text
                    FlavourTexts[56].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[56].Text_TagID) ? TagValues.GetValue(FlavourTexts[56].Text_TagID) : ""; };
                }
                if (FlavourTexts[57] != null)
                {
                    FlavourTexts[57].Text_TagID = 1130022645161837796L; // FlavourTexts[57].Text
                    FlavourTexts[57].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[57].Text_TagID) ? TagValues.GetValue(FlavourTexts[57].Text_TagID) : ""; };
                }
                if (FlavourTexts[58] != null)
                {
                    FlavourTexts[58].Text_TagID = 2859404947085378855L; // FlavourTexts[58].Text
                    FlavourTexts[58].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[58].Text_TagID) ? TagValues.GetValue(FlavourTexts[58].Text_TagID) : ""; };
                }
                if (FlavourTexts[59] != null)
                {
                    FlavourTexts[59].Text_TagID = 6029939120489678186L; // FlavourTexts[59].Text
                    FlavourTexts[59].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[59].Text_TagID) ? TagValues.GetValue(FlavourTexts[59].Text_TagID) : ""; };
                }
                if (FlavourTexts[60] != null)
                {
                    // Within each block the id is set before the lambda, but since the lambda
                    // reads the id only when called, swapping the two lines would give the same
                    // result.
                    FlavourTexts[60].Text_TagID = 265331618494072237L; // FlavourTexts[60].Text
                    FlavourTexts[60].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[60].Text_TagID) ? TagValues.GetValue(FlavourTexts[60].Text_TagID) : ""; };
                }
                if (FlavourTexts[61] != null)
                {
                    FlavourTexts[61].Text_TagID = 1616227330857579792L; // FlavourTexts[61].Text
                    FlavourTexts[61].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[61].Text_TagID) ? TagValues.GetValue(FlavourTexts[61].Text_TagID) : ""; };
                }
                if (FlavourTexts[62] != null)
                {
                    FlavourTexts[62].Text_TagID = 5651452643974526343L; // FlavourTexts[62].Text
                    FlavourTexts[62].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[62].Text_TagID) ? TagValues.GetValue(FlavourTexts[62].Text_TagID) : ""; };
                }
                if (FlavourTexts[63] != null)
                {
                    FlavourTexts[63].Text_TagID = 4282358387100562942L; // FlavourTexts[63].Text
                    FlavourTexts[63].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[63].Text_TagID) ? TagValues.GetValue(FlavourTexts[63].Text_TagID) : ""; };
                }
                if (FlavourTexts[64] != null)
                {
                    FlavourTexts[64].Text_TagID = 3417667310973564559L; // FlavourTexts[64].Text
                    FlavourTexts[64].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[64].Text_TagID) ? TagValues.GetValue(FlavourTexts[64].Text_TagID) : ""; };
                }
                if (FlavourTexts[65] != null)
                {
                    // Running this method again sets the same ids and replaces each OnGetTag_Text
                    // with a new lambda of the same behaviour.
                    FlavourTexts[65].Text_TagID = 1039766735622452998L; // FlavourTexts[65].Text
                    FlavourTexts[65].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[65].Text_TagID) ? TagValues.GetValue(FlavourTexts[65].Text_TagID) : ""; };
                }
                if (FlavourTexts[66] != null)
                {
                    FlavourTexts[66].Text_TagID = 1976515949033634337L; // FlavourTexts[66].Text
                    FlavourTexts[66].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[66].Text_TagID) ? TagValues.GetValue(FlavourTexts[66].Text_TagID) : ""; };
                }
                if (FlavourTexts[67] != null)
                {
                    FlavourTexts[67].Text_TagID = 7380835549290642072L; // FlavourTexts[67].Text
                    FlavourTexts[67].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[67].Text_TagID) ? TagValues.GetValue(FlavourTexts[67].Text_TagID) : ""; };
                }
                if (FlavourTexts[68] != null)
                {
                    FlavourTexts[68].Text_TagID = 1688285649285364495L; // FlavourTexts[68].Text
                    FlavourTexts[68].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[68].Text_TagID) ? TagValues.GetValue(FlavourTexts[68].Text_TagID) : ""; };
                }
                if (FlavourTexts[69] != null)
                {
                    FlavourTexts[69].Text_TagID = 9182275486775720957L; // FlavourTexts[69].Text
                    FlavourTexts[69].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[69].Text_TagID) ? TagValues.GetValue(FlavourTexts[69].Text_TagID) : ""; };
                }
                if (FlavourTexts[70] != null)
                {
                    // An index past the end of FlavourTexts throws here and ends the method, so
                    // every block after it is skipped. The catch below records this.
                    FlavourTexts[70].Text_TagID = 7452893260735528052L; // FlavourTexts[70].Text
                    FlavourTexts[70].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[70].Text_TagID) ? TagValues.GetValue(FlavourTexts[70].Text_TagID) : ""; };
                }
                if (FlavourTexts[71] != null)
                {
                    FlavourTexts[71].Text_TagID = 3342987912467389038L; // FlavourTexts[71].Text
                    FlavourTexts[71].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[71].Text_TagID) ? TagValues.GetValue(FlavourTexts[71].Text_TagID) : ""; };
                }
                if (FlavourTexts[72] != null)
                {
                    FlavourTexts[72].Text_TagID = 1685663296638360241L; // FlavourTexts[72].Text
                    FlavourTexts[72].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[72].Text_TagID) ? TagValues.GetValue(FlavourTexts[72].Text_TagID) : ""; };
                }
                if (FlavourTexts[73] != null)
                {
                    FlavourTexts[73].Text_TagID = 1397432945971239668L; // FlavourTexts[73].Text
                    FlavourTexts[73].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[73].Text_TagID) ? TagValues.GetValue(FlavourTexts[73].Text_TagID) : ""; };
                }
                if (FlavourTexts[74] != null)
                {
                    FlavourTexts[74].Text_TagID = 2190066512869137207L; // FlavourTexts[74].Text
                    FlavourTexts[74].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[74].Text_TagID) ? TagValues.GetValue(FlavourTexts[74].Text_TagID) : ""; };
                }
                if (FlavourTexts[75] != null)
                {
                    // Blocks run in index order with no loop. An entry 137 would need its own
                    // block after the last one and a FlavourTexts array long enough to hold it.
                    FlavourTexts[75].Text_TagID = 2838584886892895098L; // FlavourTexts[75].Text
                    FlavourTexts[75].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[75].Text_TagID) ? TagValues.GetValue(FlavourTexts[75].Text_TagID) : ""; };
                }
                if (FlavourTexts[76] != null)
                {
                    FlavourTexts[76].Text_TagID = 8819365222458006461L; // FlavourTexts[76].Text
                    FlavourTexts[76].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[76].Text_TagID) ? TagValues.GetValue(FlavourTexts[76].Text_TagID) : ""; };
                }
                if (FlavourTexts[77] != null)
                {
                    FlavourTexts[77].Text_TagID = 3991125950426547897L; // FlavourTexts[77].Text
                    FlavourTexts[77].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[77].Text_TagID) ? TagValues.GetValue(FlavourTexts[77].Text_TagID) : ""; };
                }
                if (FlavourTexts[78] != null)
                {
                    FlavourTexts[78].Text_TagID = 2766146897415800618L; // FlavourTexts[78].Text
                    FlavourTexts[78].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[78].Text_TagID) ? TagValues.GetValue(FlavourTexts[78].Text_TagID) : ""; };
                }
                if (FlavourTexts[79] != null)
                {
                    FlavourTexts[79].Text_TagID = 7161660188087584667L; // FlavourTexts[79].Text
                    FlavourTexts[79].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[79].Text_TagID) ? TagValues.GetValue(FlavourTexts[79].Text_TagID) : ""; };
                }
                if (FlavourTexts[80] != null)
                {
                    // No flavour text is linked to a map, room, spell or quest in this method;
                    // each is wired only to its own tag id.
                    FlavourTexts[80].Text_TagID = 4279356458514286604L; // FlavourTexts[80].Text
                    FlavourTexts[80].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[80].Text_TagID) ? TagValues.GetValue(FlavourTexts[80].Text_TagID) : ""; };
                }
                if (FlavourTexts[81] != null)
                {
                    FlavourTexts[81].Text_TagID = 6224911527099795581L; // FlavourTexts[81].Text
                    FlavourTexts[81].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[81].Text_TagID) ? TagValues.GetValue(FlavourTexts[81].Text_TagID) : ""; };
                }
                if (FlavourTexts[82] != null)
                {
                    FlavourTexts[82].Text_TagID = 7738121030467881198L; // FlavourTexts[82].Text
                    FlavourTexts[82].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[82].Text_TagID) ? TagValues.GetValue(FlavourTexts[82].Text_TagID) : ""; };
                }
                if (FlavourTexts[83] != null)
                {
                    FlavourTexts[83].Text_TagID = 5720508423377029471L; // FlavourTexts[83].Text
                    FlavourTexts[83].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[83].Text_TagID) ? TagValues.GetValue(FlavourTexts[83].Text_TagID) : ""; };
                }
                if (FlavourTexts[84] != null)
                {
                    FlavourTexts[84].Text_TagID = 7161660337471916496L; // FlavourTexts[84].Text
                    FlavourTexts[84].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[84].Text_TagID) ? TagValues.GetValue(FlavourTexts[84].Text_TagID) : ""; };
                }
                if (FlavourTexts[85] != null)
                {
                    // All flavour lookups share the single TagValues store, so its state at call
                    // time decides every flavour text's result.
                    FlavourTexts[85].Text_TagID = 1971623340192354699L; // FlavourTexts[85].Text
                    FlavourTexts[85].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[85].Text_TagID) ? TagValues.GetValue(FlavourTexts[85].Text_TagID) : ""; };
                }
                if (FlavourTexts[86] != null)
                {
                    FlavourTexts[86].Text_TagID = 1323105111157297651L; // FlavourTexts[86].Text
                    FlavourTexts[86].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[86].Text_TagID) ? TagValues.GetValue(FlavourTexts[86].Text_TagID) : ""; };
                }
                if (FlavourTexts[87] != null)
                {
                    FlavourTexts[87].Text_TagID = 8024461571986608731L; // FlavourTexts[87].Text
                    FlavourTexts[87].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[87].Text_TagID) ? TagValues.GetValue(FlavourTexts[87].Text_TagID) : ""; };
                }
                if (FlavourTexts[88] != null)
                {
                    FlavourTexts[88].Text_TagID = 1971623811481129667L; // FlavourTexts[88].Text
                    FlavourTexts[88].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[88].Text_TagID) ? TagValues.GetValue(FlavourTexts[88].Text_TagID) : ""; };
                }
                if (FlavourTexts[89] != null)
                {
                    FlavourTexts[89].Text_TagID = 2476027146377155408L; // FlavourTexts[89].Text
                    FlavourTexts[89].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[89].Text_TagID) ? TagValues.GetValue(FlavourTexts[89].Text_TagID) : ""; };
                }
                if (FlavourTexts[90] != null)
                {
                    // The comment after each id only labels the entry and field it belongs to;
                    // nothing in the code reads it.
                    FlavourTexts[90].Text_TagID = 6796908361381326489L; // FlavourTexts[90].Text
                    FlavourTexts[90].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[90].Text_TagID) ? TagValues.GetValue(FlavourTexts[90].Text_TagID) : ""; };
                }
                if (FlavourTexts[91] != null)
                {
                    FlavourTexts[91].Text_TagID = 2473452634816916608L; // FlavourTexts[91].Text
                    FlavourTexts[91].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[91].Text_TagID) ? TagValues.GetValue(FlavourTexts[91].Text_TagID) : ""; };
                }
                if (FlavourTexts[92] != null)
                {
                    FlavourTexts[92].Text_TagID = 2833740558433004314L; // FlavourTexts[92].Text
                    FlavourTexts[92].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[92].Text_TagID) ? TagValues.GetValue(FlavourTexts[92].Text_TagID) : ""; };
                }
                if (FlavourTexts[93] != null)
                {
                    FlavourTexts[93].Text_TagID = 6580735426292886119L; // FlavourTexts[93].Text
                    FlavourTexts[93].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[93].Text_TagID) ? TagValues.GetValue(FlavourTexts[93].Text_TagID) : ""; };
                }
                if (FlavourTexts[94] != null)
                {
                    FlavourTexts[94].Text_TagID = 9174808793035581876L; // FlavourTexts[94].Text
                    FlavourTexts[94].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[94].Text_TagID) ? TagValues.GetValue(FlavourTexts[94].Text_TagID) : ""; };
                }
                if (FlavourTexts[95] != null)
                {
                    // Each block is independent of its neighbours; removing one leaves every other
                    // entry's lookup working.
                    FlavourTexts[95].Text_TagID = 6868965757766871297L; // FlavourTexts[95].Text
                    FlavourTexts[95].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[95].Text_TagID) ? TagValues.GetValue(FlavourTexts[95].Text_TagID) : ""; };
                }
                if (FlavourTexts[96] != null)
                {
                    FlavourTexts[96].Text_TagID = 2545510049422518171L; // FlavourTexts[96].Text
                    FlavourTexts[96].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[96].Text_TagID) ? TagValues.GetValue(FlavourTexts[96].Text_TagID) : ""; };
                }
                if (FlavourTexts[97] != null)
                {
                    FlavourTexts[97].Text_TagID = 5715737322583243169L; // FlavourTexts[97].Text
                    FlavourTexts[97].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[97].Text_TagID) ? TagValues.GetValue(FlavourTexts[97].Text_TagID) : ""; };
                }
                if (FlavourTexts[98] != null)
                {
                    FlavourTexts[98].Text_TagID = 6292500121515205870L; // FlavourTexts[98].Text
                    FlavourTexts[98].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[98].Text_TagID) ? TagValues.GetValue(FlavourTexts[98].Text_TagID) : ""; };
                }
                if (FlavourTexts[99] != null)
                {
                    FlavourTexts[99].Text_TagID = 8310112720552993851L; // FlavourTexts[99].Text
                    FlavourTexts[99].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[99].Text_TagID) ? TagValues.GetValue(FlavourTexts[99].Text_TagID) : ""; };
                }
                if (FlavourTexts[100] != null)
                {
                    // Entries from 100 upward follow exactly the same pattern; only the index and
                    // the constant differ.
                    FlavourTexts[100].Text_TagID = 3049908326457680776L; // FlavourTexts[100].Text
                    FlavourTexts[100].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[100].Text_TagID) ? TagValues.GetValue(FlavourTexts[100].Text_TagID) : ""; };
                }
                if (FlavourTexts[101] != null)
                {
                    FlavourTexts[101].Text_TagID = 3338138677208687317L; // FlavourTexts[101].Text
                    FlavourTexts[101].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[101].Text_TagID) ? TagValues.GetValue(FlavourTexts[101].Text_TagID) : ""; };
                }
                if (FlavourTexts[102] != null)
                {
                    FlavourTexts[102].Text_TagID = 1896986767761089058L; // FlavourTexts[102].Text
                    FlavourTexts[102].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[102].Text_TagID) ? TagValues.GetValue(FlavourTexts[102].Text_TagID) : ""; };
                }
                if (FlavourTexts[103] != null)
                {
                    FlavourTexts[103].Text_TagID = 6508672763203690863L; // FlavourTexts[103].Text
                    FlavourTexts[103].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[103].Text_TagID) ? TagValues.GetValue(FlavourTexts[103].Text_TagID) : ""; };
                }
                if (FlavourTexts[104] != null)
                {
                    FlavourTexts[104].Text_TagID = 6580730326908412092L; // FlavourTexts[104].Text
                    FlavourTexts[104].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[104].Text_TagID) ? TagValues.GetValue(FlavourTexts[104].Text_TagID) : ""; };
                }
                if (FlavourTexts[105] != null)
                {
                    // The id is assigned before the lookup is installed. If the id line throws,
                    // the entry gets neither, and the method ends there.
                    FlavourTexts[105].Text_TagID = 3986656914900787209L; // FlavourTexts[105].Text
                    FlavourTexts[105].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[105].Text_TagID) ? TagValues.GetValue(FlavourTexts[105].Text_TagID) : ""; };
                }
                if (FlavourTexts[106] != null)
                {
                    FlavourTexts[106].Text_TagID = 2833735386872946518L; // FlavourTexts[106].Text
                    FlavourTexts[106].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[106].Text_TagID) ? TagValues.GetValue(FlavourTexts[106].Text_TagID) : ""; };
                }
                if (FlavourTexts[107] != null)
                {
                    FlavourTexts[107].Text_TagID = 744065118920515235L; // FlavourTexts[107].Text
                    FlavourTexts[107].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[107].Text_TagID) ? TagValues.GetValue(FlavourTexts[107].Text_TagID) : ""; };
                }
                if (FlavourTexts[108] != null)
                {
                    FlavourTexts[108].Text_TagID = 455532854936615159L; // FlavourTexts[108].Text
                    FlavourTexts[108].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[108].Text_TagID) ? TagValues.GetValue(FlavourTexts[108].Text_TagID) : ""; };
                }
                if (FlavourTexts[109] != null)
                {
                    FlavourTexts[109].Text_TagID = 5931909700399675377L; // FlavourTexts[109].Text
                    FlavourTexts[109].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[109].Text_TagID) ? TagValues.GetValue(FlavourTexts[109].Text_TagID) : ""; };
                }
                if (FlavourTexts[110] != null)
                {
                    // Entries skipped because they are null keep any Text_TagID and OnGetTag_Text
                    // they already had; this method does not clear them.
                    FlavourTexts[110].Text_TagID = 7458881547799167554L; // FlavourTexts[110].Text
                    FlavourTexts[110].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[110].Text_TagID) ? TagValues.GetValue(FlavourTexts[110].Text_TagID) : ""; };
                }
                if (FlavourTexts[111] != null)
                {
                    FlavourTexts[111].Text_TagID = 7242708765114590451L; // FlavourTexts[111].Text
                    FlavourTexts[111].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[111].Text_TagID) ? TagValues.GetValue(FlavourTexts[111].Text_TagID) : ""; };
                }
                if (FlavourTexts[112] != null)
                {
                    FlavourTexts[112].Text_TagID = 1117813271481690797L; // FlavourTexts[112].Text
                    FlavourTexts[112].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[112].Text_TagID) ? TagValues.GetValue(FlavourTexts[112].Text_TagID) : ""; };
                }
                if (FlavourTexts[113] != null)
                {
                    FlavourTexts[113].Text_TagID = 415251729182290523L; // FlavourTexts[113].Text
                    FlavourTexts[113].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[113].Text_TagID) ? TagValues.GetValue(FlavourTexts[113].Text_TagID) : ""; };
                }
                if (FlavourTexts[114] != null)
                {
                    FlavourTexts[114].Text_TagID = 2450878760028561355L; // FlavourTexts[114].Text
                    FlavourTexts[114].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[114].Text_TagID) ? TagValues.GetValue(FlavourTexts[114].Text_TagID) : ""; };
                }
                if (FlavourTexts[115] != null)
                {
                    // Every lookup here treats a missing tag the same way, returning the
                    // empty-string literal, so callers see one fallback value across all flavour
                    // texts.
                    FlavourTexts[115].Text_TagID = 5225096129435466369L; // FlavourTexts[115].Text
                    FlavourTexts[115].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[115].Text_TagID) ? TagValues.GetValue(FlavourTexts[115].Text_TagID) : ""; };
                }
                if (FlavourTexts[116] != null)
                {
                    FlavourTexts[116].Text_TagID = 8557759852602387736L; // FlavourTexts[116].Text
                    FlavourTexts[116].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[116].Text_TagID) ? TagValues.GetValue(FlavourTexts[116].Text_TagID) : ""; };
                }
                if (FlavourTexts[117] != null)
                {
                    FlavourTexts[117].Text_TagID = 5873614474653280354L; // FlavourTexts[117].Text
                    FlavourTexts[117].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[117].Text_TagID) ? TagValues.GetValue(FlavourTexts[117].Text_TagID) : ""; };
                }
                if (FlavourTexts[118] != null)
                {
                    FlavourTexts[118].Text_TagID = 2036547592102737727L; // FlavourTexts[118].Text
                    FlavourTexts[118].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[118].Text_TagID) ? TagValues.GetValue(FlavourTexts[118].Text_TagID) : ""; };
                }
                if (FlavourTexts[119] != null)
                {
                    FlavourTexts[119].Text_TagID = 5693470489450532377L; // FlavourTexts[119].Text
                    FlavourTexts[119].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[119].Text_TagID) ? TagValues.GetValue(FlavourTexts[119].Text_TagID) : ""; };
                }
                if (FlavourTexts[120] != null)
                {
                    // Flavour text 120 onward completes the run toward index 136 with no gaps.
                    FlavourTexts[120].Text_TagID = 5729499267011022735L; // FlavourTexts[120].Text
                    FlavourTexts[120].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[120].Text_TagID) ? TagValues.GetValue(FlavourTexts[120].Text_TagID) : ""; };
                }
                if (FlavourTexts[121] != null)
                {
                    FlavourTexts[121].Text_TagID = 5927657630113764082L; // FlavourTexts[121].Text
                    FlavourTexts[121].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[121].Text_TagID) ? TagValues.GetValue(FlavourTexts[121].Text_TagID) : ""; };
                }
                if (FlavourTexts[122] != null)
                {
                    FlavourTexts[122].Text_TagID = 2288749130110065521L; // FlavourTexts[122].Text
                    FlavourTexts[122].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[122].Text_TagID) ? TagValues.GetValue(FlavourTexts[122].Text_TagID) : ""; };
                }
                if (FlavourTexts[123] != null)
                {
                    FlavourTexts[123].Text_TagID = 8629817350620100832L; // FlavourTexts[123].Text
                    FlavourTexts[123].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[123].Text_TagID) ? TagValues.GetValue(FlavourTexts[123].Text_TagID) : ""; };
                }
                if (FlavourTexts[124] != null)
                {
                    FlavourTexts[124].Text_TagID = 169823503221263678L; // FlavourTexts[124].Text
                    FlavourTexts[124].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[124].Text_TagID) ? TagValues.GetValue(FlavourTexts[124].Text_TagID) : ""; };
                }
                if (FlavourTexts[125] != null)
                {
                    // Tag ids are fixed constants written in the code; none is derived from the
                    // entry's index or from another id.
                    FlavourTexts[125].Text_TagID = 3340356915594267763L; // FlavourTexts[125].Text
                    FlavourTexts[125].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[125].Text_TagID) ? TagValues.GetValue(FlavourTexts[125].Text_TagID) : ""; };
                }
                if (FlavourTexts[126] != null)
                {
                    FlavourTexts[126].Text_TagID = 1971262676470598838L; // FlavourTexts[126].Text
                    FlavourTexts[126].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[126].Text_TagID) ? TagValues.GetValue(FlavourTexts[126].Text_TagID) : ""; };
                }
                if (FlavourTexts[127] != null)
                {
                    FlavourTexts[127].Text_TagID = 6799121510566202617L; // FlavourTexts[127].Text
                    FlavourTexts[127].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[127].Text_TagID) ? TagValues.GetValue(FlavourTexts[127].Text_TagID) : ""; };
                }
                if (FlavourTexts[128] != null)
                {
                    FlavourTexts[128].Text_TagID = 2475668388261924264L; // FlavourTexts[128].Text
                    FlavourTexts[128].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[128].Text_TagID) ? TagValues.GetValue(FlavourTexts[128].Text_TagID) : ""; };
                }
                if (FlavourTexts[129] != null)
                {
                    FlavourTexts[129].Text_TagID = 5141799396673064427L; // FlavourTexts[129].Text
                    FlavourTexts[129].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[129].Text_TagID) ? TagValues.GetValue(FlavourTexts[129].Text_TagID) : ""; };
                }
                if (FlavourTexts[130] != null)
                {
                    // Entries 130 and 131 have different ids, so each resolves to its own tag.
                    FlavourTexts[130].Text_TagID = 2259103976098368077L; // FlavourTexts[130].Text
                    FlavourTexts[130].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[130].Text_TagID) ? TagValues.GetValue(FlavourTexts[130].Text_TagID) : ""; };
                }
                if (FlavourTexts[131] != null)
                {
                    FlavourTexts[131].Text_TagID = 2259104044431968912L; // FlavourTexts[131].Text
                    FlavourTexts[131].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[131].Text_TagID) ? TagValues.GetValue(FlavourTexts[131].Text_TagID) : ""; };
                }
                if (FlavourTexts[132] != null)
                {
                    FlavourTexts[132].Text_TagID = 7159020463908457171L; // FlavourTexts[132].Text
                    FlavourTexts[132].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[132].Text_TagID) ? TagValues.GetValue(FlavourTexts[132].Text_TagID) : ""; };
                }
                if (FlavourTexts[133] != null)
                {
                    FlavourTexts[133].Text_TagID = 8239884401018931990L; // FlavourTexts[133].Text
                    FlavourTexts[133].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[133].Text_TagID) ? TagValues.GetValue(FlavourTexts[133].Text_TagID) : ""; };
                }
                if (FlavourTexts[134] != null)
                {
                    FlavourTexts[134].Text_TagID = 8888402780344290137L; // FlavourTexts[134].Text
                    FlavourTexts[134].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[134].Text_TagID) ? TagValues.GetValue(FlavourTexts[134].Text_TagID) : ""; };
                }
                if (FlavourTexts[135] != null)
                {
                    // Every flavour lookup, like the quest lookups above, runs outside this
                    // method's try block when called.
                    FlavourTexts[135].Text_TagID = 7375193335746792348L; // FlavourTexts[135].Text
                    FlavourTexts[135].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[135].Text_TagID) ? TagValues.GetValue(FlavourTexts[135].Text_TagID) : ""; };
                }
                if (FlavourTexts[136] != null)
                {
                    // Flavour text 136 is the last entry wired. After it, control leaves the try
                    // block normally and the method returns.
                    FlavourTexts[136].Text_TagID = 3699949551785244182L; // FlavourTexts[136].Text
                    FlavourTexts[136].OnGetTag_Text = (a,b) => { return TagValues.HasValue(FlavourTexts[136].Text_TagID) ? TagValues.GetValue(FlavourTexts[136].Text_TagID) : ""; };
                }
                // ... p1FlavourText [13]
            }
            catch (Exception e)
            {
                // Any exception from the sections above ends up here. Its message and stack trace
                // are joined with the literal " Source = " and passed to Error.AddError, with an
                // empty string as the second argument. The exception is not rethrown here, so the
                // method returns normally and the caller cannot tell from the call alone that some
                // wiring was skipped.
                Error.AddError(e.Message + " Source = " + e.StackTrace, "");
            }
        }
        #endregion part 13 
    }
}
