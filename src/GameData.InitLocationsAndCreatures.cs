/*
 * Links the game's data tables to each other by fixed index: skills to books, items to starting
 * equipment, item groups and rarity caps to loot lists, quest events to biomes, and groups,
 * nesting, satellites, events and quest types to location types. It then fills each creature's
 * abilities, knowledge, rarity, loot and trade tables, habitats, starting reputation, group and
 * body targets, and finally tags ranges of map names with a location type or a biome. Every
 * reference is a lookup by position, so each table must already hold entries at the positions used
 * here before the method runs. All assignments share one try block: the first failed lookup skips
 * everything after it and is reported through Error.AddError, while the assignments made before it
 * stay in place.
 */
using System;

namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Only writes into fields of entries that already exist; it creates no entries and returns
        /// nothing. Each assignment stores a fixed table entry, so a second call stores the same
        /// entries again and ends in the same state as one call, as long as the looked-up entries
        /// have not been replaced in between.
        /// </summary>
        public static void InitValues12()
        {
            // One try covers the whole body, so the wiring is not all-or-nothing. For example, if
            // Creatures held only 20 entries, the lookup Creatures[20] would throw. The remaining
            // creatures and every map-name loop would then be skipped, while the books, equipment,
            // loot, biomes, location types and creatures 0 to 19 keep what was already assigned.
            try
            {
                // The three consecutive books 357 to 359 all get the same skill entry, so Books
                // needs at least 360 entries and Skills at least six.
                Books[357].Skill = Skills[5];
                Books[358].Skill = Skills[5];
                Books[359].Skill = Skills[5];

                //starting equipment
                StartingEquipment[0].Item = Items[92];
                // Together with slot 0 above, the ten slots 0 to 9 each get one item; no item
                // index repeats among them. Items must hold at least 154 entries for the highest
                // index used in this method, 153.
                StartingEquipment[1].Item = Items[94];
                StartingEquipment[2].Item = Items[28];
                StartingEquipment[3].Item = Items[19];
                StartingEquipment[4].Item = Items[25];
                StartingEquipment[5].Item = Items[81];
                StartingEquipment[6].Item = Items[101];
                StartingEquipment[7].Item = Items[15];
                StartingEquipment[8].Item = Items[89];
                StartingEquipment[9].Item = Items[90];

                //item loot
                Loot[0].Loot[0].ItemGroup = ItemGroups[26];
                // Loot[0] sets three item groups but no MaxRarity, as does Loot[3] below, so those
                // slots keep whatever cap they already held; only Loot[1] and Loot[2] set caps
                // here.
                Loot[0].Loot[1].ItemGroup = ItemGroups[10];
                Loot[0].Loot[2].ItemGroup = ItemGroups[24];

                // Each slot of Loot[1] pairs a group with a cap from Dictionary.Rarity. Slot 0 is
                // capped at rarity entry 2 and slot 1 at entry 1, so group 26 may drop one rarity
                // step higher than group 24.
                Loot[1].Loot[0].ItemGroup = ItemGroups[26];
                Loot[1].Loot[0].MaxRarity = Dictionary.Rarity[2];
                Loot[1].Loot[1].ItemGroup = ItemGroups[24];
                Loot[1].Loot[1].MaxRarity = Dictionary.Rarity[1];

                // The four slots of Loot[2] split into two pairs: groups 10 and 3 are capped at
                // rarity entry 2, and groups 1 and 4 at entry 1.
                Loot[2].Loot[0].ItemGroup = ItemGroups[10];
                Loot[2].Loot[0].MaxRarity = Dictionary.Rarity[2];
                Loot[2].Loot[1].ItemGroup = ItemGroups[3];
                Loot[2].Loot[1].MaxRarity = Dictionary.Rarity[2];
                Loot[2].Loot[2].ItemGroup = ItemGroups[1];
                Loot[2].Loot[2].MaxRarity = Dictionary.Rarity[1];
                Loot[2].Loot[3].ItemGroup = ItemGroups[4];
                Loot[2].Loot[3].MaxRarity = Dictionary.Rarity[1];

                // All three slots name ItemGroups[0] and set no cap, so this list holds the same
                // group three times.
                Loot[3].Loot[0].ItemGroup = ItemGroups[0];
                Loot[3].Loot[1].ItemGroup = ItemGroups[0];
                Loot[3].Loot[2].ItemGroup = ItemGroups[0];

                //biomes
                Biomes[0].AbItems[0].Ability = QuestEvents[6];
                // Each biome wired here (0 to 4 and 6) gets QuestEvents[6] in its first ability
                // slot. QuestEvents[14] appears among the predictable events of every biome from 0
                // to 4. Biomes 5, 7, 8 and 9 receive nothing in this block, though creatures and
                // map names below still refer to them, so Biomes needs at least ten entries.
                Biomes[0].PredictableEvents[0].Ability = QuestEvents[14];
                Biomes[0].PredictableEvents[1].Ability = QuestEvents[2];

                // Biomes 1 and 2 share their first five assignments: ability slots 6 and 23 and
                // predictable events 12, 14 and 18. Biome 1 then adds events 2, 11 and 7 for six
                // in all, while biome 2 stops at three.
                Biomes[1].AbItems[0].Ability = QuestEvents[6];
                Biomes[1].AbItems[1].Ability = QuestEvents[23];
                Biomes[1].PredictableEvents[0].Ability = QuestEvents[12];
                Biomes[1].PredictableEvents[1].Ability = QuestEvents[14];
                Biomes[1].PredictableEvents[2].Ability = QuestEvents[18];
                Biomes[1].PredictableEvents[3].Ability = QuestEvents[2];
                Biomes[1].PredictableEvents[4].Ability = QuestEvents[11];
                Biomes[1].PredictableEvents[5].Ability = QuestEvents[7];

                Biomes[2].AbItems[0].Ability = QuestEvents[6];
                Biomes[2].AbItems[1].Ability = QuestEvents[23];
                Biomes[2].PredictableEvents[0].Ability = QuestEvents[12];
                Biomes[2].PredictableEvents[1].Ability = QuestEvents[14];
                Biomes[2].PredictableEvents[2].Ability = QuestEvents[18];

                // Biome 3 has a single ability slot and four predictable events: 17, 14, 11 and 7.
                Biomes[3].AbItems[0].Ability = QuestEvents[6];
                Biomes[3].PredictableEvents[0].Ability = QuestEvents[17];
                Biomes[3].PredictableEvents[1].Ability = QuestEvents[14];
                Biomes[3].PredictableEvents[2].Ability = QuestEvents[11];
                Biomes[3].PredictableEvents[3].Ability = QuestEvents[7];

                // Biome 4 differs from biomes 1 and 2 in its second ability slot, QuestEvents[4],
                // and in its events 9, 14 and 2.
                Biomes[4].AbItems[0].Ability = QuestEvents[6];
                Biomes[4].AbItems[1].Ability = QuestEvents[4];
                Biomes[4].PredictableEvents[0].Ability = QuestEvents[9];
                Biomes[4].PredictableEvents[1].Ability = QuestEvents[14];
                Biomes[4].PredictableEvents[2].Ability = QuestEvents[2];

                // Biome 6 gets ability slots only and no predictable events. Its second slot,
                // QuestEvents[8], is the same event that location types 14, 15, 27, 28 and 29
                // place in their first ability slot.
                Biomes[6].AbItems[0].Ability = QuestEvents[6];
                Biomes[6].AbItems[1].Ability = QuestEvents[8];

                //location types
                LocationTypes[0].Group = LocationGroups[8];
                // Location types 0 and 1 are alike in group 8 and the four containers 25, 31, 32
                // and 33 listed in InnerOf. They differ only in the event they carry.
                LocationTypes[0].InnerOf[0] = LocationTypes[25];
                LocationTypes[0].InnerOf[1] = LocationTypes[31];
                LocationTypes[0].InnerOf[2] = LocationTypes[32];
                LocationTypes[0].InnerOf[3] = LocationTypes[33];
                LocationTypes[0].Event = QuestEvents[0];

                LocationTypes[1].Group = LocationGroups[8];
                LocationTypes[1].InnerOf[0] = LocationTypes[25];
                LocationTypes[1].InnerOf[1] = LocationTypes[31];
                LocationTypes[1].InnerOf[2] = LocationTypes[32];
                LocationTypes[1].InnerOf[3] = LocationTypes[33];
                LocationTypes[1].Event = QuestEvents[19];

                // Types 2, 7 and 8 share group 7 and the InnerOf pair 24 and 25, and they differ
                // in their event. Types 24 and 25 name type 2 as their FinalInnerSite further
                // down, so these references form a cycle: type 2 lists 24 as a container, and 24
                // points back to 2.
                LocationTypes[2].Group = LocationGroups[7];
                LocationTypes[2].InnerOf[0] = LocationTypes[24];
                LocationTypes[2].InnerOf[1] = LocationTypes[25];
                LocationTypes[2].Event = QuestEvents[3];

                // Type 3 gets only a container, type 29, and its other fields keep whatever they
                // already held.
                LocationTypes[3].InnerOf[0] = LocationTypes[29];

                // Type 6 gets only a group. Types 4 and 5 are not touched anywhere in this method.
                LocationTypes[6].Group = LocationGroups[4];

                LocationTypes[7].Group = LocationGroups[7];
                LocationTypes[7].InnerOf[0] = LocationTypes[24];
                LocationTypes[7].InnerOf[1] = LocationTypes[25];
                LocationTypes[7].Event = QuestEvents[1];

                LocationTypes[8].Group = LocationGroups[7];
                LocationTypes[8].InnerOf[0] = LocationTypes[24];
                LocationTypes[8].InnerOf[1] = LocationTypes[25];
                LocationTypes[8].Event = QuestEvents[24];

                // Type 9 sits in group 3 and is inner to type 34, which also gets group 3 at the
                // end of this block.
                LocationTypes[9].Group = LocationGroups[3];
                LocationTypes[9].InnerOf[0] = LocationTypes[34];
                LocationTypes[9].Event = QuestEvents[10];

                // Type 10 gets three quest events in its ability slots and no group, container or
                // event.
                LocationTypes[10].AbItems[0].Ability = QuestEvents[15];
                LocationTypes[10].AbItems[1].Ability = QuestEvents[1];
                LocationTypes[10].AbItems[2].Ability = QuestEvents[16];

                // Types 11, 12 and 13 follow one pattern. Ability 51 sits in slot 0, its Obj picks
                // skill group 0, 1 or 2, and the FinalInnerSite moves in step through 31, 32 and
                // 33. All three carry event 3. So type 11 pairs skill group 0 with site 31, type
                // 12 pairs group 1 with site 32, and type 13 pairs group 2 with site 33. These
                // sites are the same containers that types 0 and 1 list in InnerOf.
                LocationTypes[11].AbItems[0].Ability = Abilities[51];
                LocationTypes[11].AbItems[0].Obj = SkillGroups[0];
                LocationTypes[11].FinalInnerSite = LocationTypes[31];
                LocationTypes[11].Event = QuestEvents[3];

                LocationTypes[12].AbItems[0].Ability = Abilities[51];
                LocationTypes[12].AbItems[0].Obj = SkillGroups[1];
                LocationTypes[12].FinalInnerSite = LocationTypes[32];
                LocationTypes[12].Event = QuestEvents[3];

                LocationTypes[13].AbItems[0].Ability = Abilities[51];
                LocationTypes[13].AbItems[0].Obj = SkillGroups[2];
                LocationTypes[13].FinalInnerSite = LocationTypes[33];
                LocationTypes[13].Event = QuestEvents[3];

                // Types 14 and 15 differ only in their biome (6 versus 4) and in that only type 14
                // gets a quest type. Both are satellites of type 29 and then type 27, in that
                // order.
                LocationTypes[14].AbItems[0].Ability = QuestEvents[8];
                LocationTypes[14].Group = LocationGroups[3];
                LocationTypes[14].Biomes[0] = Biomes[6];
                LocationTypes[14].SatelliteOf[0] = LocationTypes[29];
                LocationTypes[14].SatelliteOf[1] = LocationTypes[27];
                LocationTypes[14].QuestTypes[0] = QuestTypes[0];

                LocationTypes[15].AbItems[0].Ability = QuestEvents[8];
                LocationTypes[15].Group = LocationGroups[3];
                LocationTypes[15].Biomes[0] = Biomes[4];
                LocationTypes[15].SatelliteOf[0] = LocationTypes[29];
                LocationTypes[15].SatelliteOf[1] = LocationTypes[27];

                // Type 16 is the location most creatures below point to: creatures 3, 5, 13, 16
                // and 17 to 27 all list it.
                LocationTypes[16].AbItems[0].Ability = QuestEvents[13];
                LocationTypes[16].Group = LocationGroups[5];

                // The same quest-type entry fills all three slots, so this type holds
                // QuestTypes[0] three times. Types 19, 27 and 29 do the same with two or three
                // slots.
                LocationTypes[17].Group = LocationGroups[0];
                LocationTypes[17].QuestTypes[0] = QuestTypes[0];
                LocationTypes[17].QuestTypes[1] = QuestTypes[0];
                LocationTypes[17].QuestTypes[2] = QuestTypes[0];

                LocationTypes[18].Group = LocationGroups[1];

                LocationTypes[19].Group = LocationGroups[2];
                LocationTypes[19].QuestTypes[0] = QuestTypes[0];
                LocationTypes[19].QuestTypes[1] = QuestTypes[0];

                // Type 20 gets group 3 and biome 9, the same biome that type 29 lists and that the
                // largest map-name range below is tagged with.
                LocationTypes[20].Group = LocationGroups[3];
                LocationTypes[20].Biomes[0] = Biomes[9];

                // Types 21, 22 and 23 share group 3 and quest type 14. Type 21 uses ability 50,
                // while 22 and 23 are identical in every field set here, both using ability 49.
                LocationTypes[21].AbItems[0].Ability = Abilities[50];
                LocationTypes[21].Group = LocationGroups[3];
                LocationTypes[21].QuestTypes[0] = QuestTypes[14];

                LocationTypes[22].AbItems[0].Ability = Abilities[49];
                LocationTypes[22].Group = LocationGroups[3];
                LocationTypes[22].QuestTypes[0] = QuestTypes[14];

                LocationTypes[23].AbItems[0].Ability = Abilities[49];
                LocationTypes[23].Group = LocationGroups[3];
                LocationTypes[23].QuestTypes[0] = QuestTypes[14];

                // Types 24 and 25 close the cycle with type 2 described above, each naming it as
                // FinalInnerSite.
                LocationTypes[24].Group = LocationGroups[2];
                LocationTypes[24].FinalInnerSite = LocationTypes[2];

                LocationTypes[25].Group = LocationGroups[2];
                LocationTypes[25].FinalInnerSite = LocationTypes[2];

                // Type 26 lists two biomes, 4 and then 1. Creatures 8, 10, 11 and 17 include it
                // among their locations.
                LocationTypes[26].Group = LocationGroups[2];
                LocationTypes[26].Biomes[0] = Biomes[4];
                LocationTypes[26].Biomes[1] = Biomes[1];

                // Types 27, 28 and 29 share QuestEvents[8] and group 2. Types 27 and 29 both set
                // BiomeGen to biome 6, and type 29 also lists biome 9. These three are the
                // Location values given to map-name ranges at the end, and types 14 and 15 are
                // satellites of 29 and 27.
                LocationTypes[27].AbItems[0].Ability = QuestEvents[8];
                LocationTypes[27].Group = LocationGroups[2];
                LocationTypes[27].BiomeGen = Biomes[6];
                LocationTypes[27].QuestTypes[0] = QuestTypes[0];
                LocationTypes[27].QuestTypes[1] = QuestTypes[0];
                LocationTypes[27].QuestTypes[2] = QuestTypes[0];

                LocationTypes[28].AbItems[0].Ability = QuestEvents[8];
                LocationTypes[28].Group = LocationGroups[2];
                LocationTypes[28].QuestTypes[0] = QuestTypes[0];

                LocationTypes[29].AbItems[0].Ability = QuestEvents[8];
                LocationTypes[29].Group = LocationGroups[2];
                LocationTypes[29].Biomes[0] = Biomes[9];
                LocationTypes[29].BiomeGen = Biomes[6];
                LocationTypes[29].QuestTypes[0] = QuestTypes[0];
                LocationTypes[29].QuestTypes[1] = QuestTypes[0];

                // Types 30 to 34 only receive a group. Types 31 to 33 share group 2, which types
                // 19 and 24 to 29 also hold, so group 2 covers the most location types in this
                // method.
                LocationTypes[30].Group = LocationGroups[6];
                LocationTypes[31].Group = LocationGroups[2];
                LocationTypes[32].Group = LocationGroups[2];
                LocationTypes[33].Group = LocationGroups[2];

                LocationTypes[34].Group = LocationGroups[3];

        #region creatures

                // Creature 0 gets only knowledge and group 4, which no other creature here uses.
                // Each creature gets its own Knowledge entry, except creatures 1 and 2, which both
                // use Knowledge[0].
                Creatures[0].Knowledge = Knowledge[195];
                Creatures[0].Groups[0] = CreatureGroups[4];

                // Creature 1's loot table puts a fixed item in slot 0 and three item groups with
                // rarity caps in slots 1 to 3. Creature 2 below uses the same three groups with
                // the same caps (4 at rarity entry 1, 3 at entry 2, 8 at entry 1), shifted one
                // slot later after two fixed items.
                Creatures[1].AbItems[0].Ability = Abilities[43];
                Creatures[1].AbItems[1].Ability = Abilities[39];
                Creatures[1].AbItems[2].Ability = QuestEvents[5];
                Creatures[1].Knowledge = Knowledge[0];
                Creatures[1].Rarity = Dictionary.Rarity[2];
                Creatures[1].LootTable[0].Item = Items[66];
                Creatures[1].LootTable[1].ItemGroup = ItemGroups[4];
                Creatures[1].LootTable[1].MaxRarity = Dictionary.Rarity[1];
                Creatures[1].LootTable[2].ItemGroup = ItemGroups[3];
                Creatures[1].LootTable[2].MaxRarity = Dictionary.Rarity[2];
                Creatures[1].LootTable[3].ItemGroup = ItemGroups[8];
                Creatures[1].LootTable[3].MaxRarity = Dictionary.Rarity[1];
                Creatures[1].Biomes[0] = Biomes[1];
                Creatures[1].Biomes[1] = Biomes[2];
                Creatures[1].Locations[0] = LocationTypes[0];
                Creatures[1].StartReputation = Reputation[1];

                // Creature 2 sets no rarity, biome, location, reputation or group here, so those
                // fields keep whatever they already held.
                Creatures[2].AbItems[0].Ability = Abilities[45];
                Creatures[2].AbItems[1].Ability = Abilities[39];
                Creatures[2].Knowledge = Knowledge[0];
                Creatures[2].LootTable[0].Item = Items[49];
                Creatures[2].LootTable[1].Item = Items[66];
                Creatures[2].LootTable[2].ItemGroup = ItemGroups[4];
                Creatures[2].LootTable[2].MaxRarity = Dictionary.Rarity[1];
                Creatures[2].LootTable[3].ItemGroup = ItemGroups[3];
                Creatures[2].LootTable[3].MaxRarity = Dictionary.Rarity[2];
                Creatures[2].LootTable[4].ItemGroup = ItemGroups[8];
                Creatures[2].LootTable[4].MaxRarity = Dictionary.Rarity[1];

                // Creatures 3, 4 and 5 make up group 3 and carry no abilities or loot here.
                // Creature 4 also sets no rarity, biome or location, only knowledge and a starting
                // reputation.
                Creatures[3].Knowledge = Knowledge[216];
                Creatures[3].Rarity = Dictionary.Rarity[4];
                Creatures[3].Biomes[0] = Biomes[3];
                Creatures[3].Locations[0] = LocationTypes[16];
                Creatures[3].StartReputation = Reputation[1];
                Creatures[3].Groups[0] = CreatureGroups[3];

                Creatures[4].Knowledge = Knowledge[217];
                Creatures[4].StartReputation = Reputation[0];
                Creatures[4].Groups[0] = CreatureGroups[3];

                Creatures[5].Knowledge = Knowledge[218];
                Creatures[5].Rarity = Dictionary.Rarity[5];
                Creatures[5].Locations[0] = LocationTypes[16];
                Creatures[5].StartReputation = Reputation[1];
                Creatures[5].Groups[0] = CreatureGroups[3];

                // Creatures 6 and 7 get no group. Creature 7 stops after two abilities and its
                // knowledge.
                Creatures[6].AbItems[0].Ability = Abilities[39];
                Creatures[6].AbItems[1].Ability = Abilities[44];
                Creatures[6].Knowledge = Knowledge[2];
                Creatures[6].Rarity = Dictionary.Rarity[3];
                Creatures[6].LootTable[0].Item = Items[136];
                Creatures[6].StartReputation = Reputation[1];

                Creatures[7].AbItems[0].Ability = Abilities[43];
                Creatures[7].AbItems[1].Ability = Abilities[39];
                Creatures[7].Knowledge = Knowledge[1];

                // Slot 2 pairs Abilities[43] with a condition through Obj. Creatures 9, 18, 19 and
                // 21 do the same with conditions 23, 14, 24 and 25, and every other creature
                // leaves Obj unset. Creatures 8 to 16 form group 2 and all start with
                // Abilities[95].
                Creatures[8].AbItems[0].Ability = Abilities[95];
                Creatures[8].AbItems[1].Ability = QuestEvents[22];
                Creatures[8].AbItems[2].Ability = Abilities[43];
                Creatures[8].AbItems[2].Obj = Conditions[17];
                Creatures[8].AbItems[3].Ability = Abilities[42];
                Creatures[8].Knowledge = Knowledge[214];
                Creatures[8].Rarity = Dictionary.Rarity[1];
                Creatures[8].LootTable[0].Item = Items[14];
                Creatures[8].Biomes[0] = Biomes[1];
                Creatures[8].Biomes[1] = Biomes[3];
                Creatures[8].Biomes[2] = Biomes[4];
                Creatures[8].Biomes[3] = Biomes[9];
                Creatures[8].Biomes[4] = Biomes[0];
                Creatures[8].Locations[0] = LocationTypes[26];
                Creatures[8].Locations[1] = LocationTypes[25];
                Creatures[8].Locations[2] = LocationTypes[17];
                // Only creatures 8 to 14 get trade tables, of 2, 4, 4, 6, 2, 2 and 3 slots in
                // turn. Some traded items also appear elsewhere: Items[101] is a
                // starting-equipment item, and Items[72], [9], [2] and [11] are loot for creatures
                // 18, 20, 21 and 27.
                Creatures[8].TradeTable[0].Item = Items[131];
                Creatures[8].TradeTable[1].Item = Items[132];
                // Starting reputations use Reputation entries 0 to 3 across all creatures, so that
                // table needs at least four entries.
                Creatures[8].StartReputation = Reputation[2];
                Creatures[8].Groups[0] = CreatureGroups[2];
                // The four BodyTargets are filled in the order 0, 2, 1, 3. Every creature that
                // sets body targets in this method uses that same order.
                Creatures[8].BodyTargets[0].Part = BodyParts[0];
                Creatures[8].BodyTargets[1].Part = BodyParts[2];
                Creatures[8].BodyTargets[2].Part = BodyParts[1];
                Creatures[8].BodyTargets[3].Part = BodyParts[3];

                // Creature 9 has the same four ability slots as creature 8, in the same order, and
                // differs only in the condition attached to slot 2.
                Creatures[9].AbItems[0].Ability = Abilities[95];
                Creatures[9].AbItems[1].Ability = QuestEvents[22];
                Creatures[9].AbItems[2].Ability = Abilities[43];
                Creatures[9].AbItems[2].Obj = Conditions[23];
                Creatures[9].AbItems[3].Ability = Abilities[42];
                Creatures[9].Knowledge = Knowledge[208];
                Creatures[9].Rarity = Dictionary.Rarity[3];
                Creatures[9].LootTable[0].Item = Items[4];
                Creatures[9].Biomes[0] = Biomes[1];
                Creatures[9].Locations[0] = LocationTypes[17];
                Creatures[9].TradeTable[0].Item = Items[122];
                Creatures[9].TradeTable[1].Item = Items[114];
                Creatures[9].TradeTable[2].Item = Items[101];
                Creatures[9].TradeTable[3].Item = Items[125];
                Creatures[9].StartReputation = Reputation[0];
                Creatures[9].Groups[0] = CreatureGroups[2];
                Creatures[9].BodyTargets[0].Part = BodyParts[0];
                Creatures[9].BodyTargets[1].Part = BodyParts[2];
                Creatures[9].BodyTargets[2].Part = BodyParts[1];
                Creatures[9].BodyTargets[3].Part = BodyParts[3];

                // Creatures 10 to 14 order their abilities differently from 8 and 9. Slots 0 to 4
                // hold 95, 43, 39 and then quest events 22 and 5, with 43 carrying no condition.
                Creatures[10].AbItems[0].Ability = Abilities[95];
                Creatures[10].AbItems[1].Ability = Abilities[43];
                Creatures[10].AbItems[2].Ability = Abilities[39];
                Creatures[10].AbItems[3].Ability = QuestEvents[22];
                Creatures[10].AbItems[4].Ability = QuestEvents[5];
                Creatures[10].Knowledge = Knowledge[207];
                Creatures[10].Rarity = Dictionary.Rarity[3];
                Creatures[10].LootTable[0].Item = Items[0];
                Creatures[10].Locations[0] = LocationTypes[26];
                Creatures[10].Locations[1] = LocationTypes[25];
                Creatures[10].Locations[2] = LocationTypes[17];
                Creatures[10].TradeTable[0].Item = Items[2];
                Creatures[10].TradeTable[1].Item = Items[9];
                Creatures[10].TradeTable[2].Item = Items[103];
                Creatures[10].TradeTable[3].Item = Items[72];
                Creatures[10].StartReputation = Reputation[1];
                Creatures[10].Groups[0] = CreatureGroups[2];
                Creatures[10].BodyTargets[0].Part = BodyParts[0];
                Creatures[10].BodyTargets[1].Part = BodyParts[2];
                Creatures[10].BodyTargets[2].Part = BodyParts[1];
                Creatures[10].BodyTargets[3].Part = BodyParts[3];

                // Creature 11 adds Abilities[40] in slot 5. It is one of two creatures here with
                // six trade slots filled, the most in this method.
                Creatures[11].AbItems[0].Ability = Abilities[95];
                Creatures[11].AbItems[1].Ability = Abilities[43];
                Creatures[11].AbItems[2].Ability = Abilities[39];
                Creatures[11].AbItems[3].Ability = QuestEvents[22];
                Creatures[11].AbItems[4].Ability = QuestEvents[5];
                Creatures[11].AbItems[5].Ability = Abilities[40];
                Creatures[11].Knowledge = Knowledge[209];
                Creatures[11].Rarity = Dictionary.Rarity[3];
                Creatures[11].LootTable[0].Item = Items[3];
                Creatures[11].Locations[0] = LocationTypes[26];
                Creatures[11].Locations[1] = LocationTypes[17];
                Creatures[11].TradeTable[0].Item = Items[144];
                Creatures[11].TradeTable[1].Item = Items[145];
                Creatures[11].TradeTable[2].Item = Items[149];
                Creatures[11].TradeTable[3].Item = Items[139];
                Creatures[11].TradeTable[4].Item = Items[135];
                Creatures[11].TradeTable[5].Item = Items[137];
                Creatures[11].StartReputation = Reputation[0];
                Creatures[11].Groups[0] = CreatureGroups[2];
                Creatures[11].BodyTargets[0].Part = BodyParts[0];
                Creatures[11].BodyTargets[1].Part = BodyParts[2];
                Creatures[11].BodyTargets[2].Part = BodyParts[1];
                Creatures[11].BodyTargets[3].Part = BodyParts[3];

                // Creature 12 adds Abilities[42] rather than 40 in slot 5 and sets no body
                // targets.
                Creatures[12].AbItems[0].Ability = Abilities[95];
                Creatures[12].AbItems[1].Ability = Abilities[43];
                Creatures[12].AbItems[2].Ability = Abilities[39];
                Creatures[12].AbItems[3].Ability = QuestEvents[22];
                Creatures[12].AbItems[4].Ability = QuestEvents[5];
                Creatures[12].AbItems[5].Ability = Abilities[42];
                Creatures[12].Knowledge = Knowledge[210];
                Creatures[12].Rarity = Dictionary.Rarity[3];
                Creatures[12].LootTable[0].Item = Items[5];
                Creatures[12].Biomes[0] = Biomes[1];
                Creatures[12].Locations[0] = LocationTypes[17];
                Creatures[12].TradeTable[0].Item = Items[73];
                Creatures[12].TradeTable[1].Item = Items[105];
                Creatures[12].StartReputation = Reputation[0];
                Creatures[12].Groups[0] = CreatureGroups[2];

                // Creature 13 fills seven ability slots, holding both 40 and 42, the most of any
                // creature here. It also lives in biomes 8 and 9 and at location 16 rather than
                // 17.
                Creatures[13].AbItems[0].Ability = Abilities[95];
                Creatures[13].AbItems[1].Ability = Abilities[43];
                Creatures[13].AbItems[2].Ability = Abilities[39];
                Creatures[13].AbItems[3].Ability = QuestEvents[22];
                Creatures[13].AbItems[4].Ability = QuestEvents[5];
                Creatures[13].AbItems[5].Ability = Abilities[40];
                Creatures[13].AbItems[6].Ability = Abilities[42];
                Creatures[13].Knowledge = Knowledge[211];
                Creatures[13].Rarity = Dictionary.Rarity[3];
                Creatures[13].LootTable[0].Item = Items[6];
                Creatures[13].Biomes[0] = Biomes[8];
                Creatures[13].Biomes[1] = Biomes[9];
                Creatures[13].Locations[0] = LocationTypes[16];
                Creatures[13].TradeTable[0].Item = Items[123];
                Creatures[13].TradeTable[1].Item = Items[11];
                Creatures[13].StartReputation = Reputation[0];
                Creatures[13].Groups[0] = CreatureGroups[2];
                Creatures[13].BodyTargets[0].Part = BodyParts[0];
                Creatures[13].BodyTargets[1].Part = BodyParts[2];
                Creatures[13].BodyTargets[2].Part = BodyParts[1];
                Creatures[13].BodyTargets[3].Part = BodyParts[3];

                // Creature 14 matches creature 11 in its six abilities but sets no body targets.
                Creatures[14].AbItems[0].Ability = Abilities[95];
                Creatures[14].AbItems[1].Ability = Abilities[43];
                Creatures[14].AbItems[2].Ability = Abilities[39];
                Creatures[14].AbItems[3].Ability = QuestEvents[22];
                Creatures[14].AbItems[4].Ability = QuestEvents[5];
                Creatures[14].AbItems[5].Ability = Abilities[40];
                Creatures[14].Knowledge = Knowledge[212];
                Creatures[14].Rarity = Dictionary.Rarity[3];
                Creatures[14].LootTable[0].Item = Items[7];
                Creatures[14].Biomes[0] = Biomes[3];
                Creatures[14].Locations[0] = LocationTypes[17];
                Creatures[14].TradeTable[0].Item = Items[102];
                Creatures[14].TradeTable[1].Item = Items[106];
                Creatures[14].TradeTable[2].Item = Items[153];
                Creatures[14].StartReputation = Reputation[0];
                Creatures[14].Groups[0] = CreatureGroups[2];

                // Creature 15 has three abilities and no loot, trade table, biome or body targets.
                Creatures[15].AbItems[0].Ability = Abilities[95];
                Creatures[15].AbItems[1].Ability = QuestEvents[22];
                Creatures[15].AbItems[2].Ability = QuestEvents[5];
                Creatures[15].Knowledge = Knowledge[215];
                Creatures[15].Rarity = Dictionary.Rarity[3];
                Creatures[15].Locations[0] = LocationTypes[17];
                Creatures[15].StartReputation = Reputation[1];
                Creatures[15].Groups[0] = CreatureGroups[2];

                // Creature 16 has only Abilities[95], rarity entry 4 and reputation entry 3.
                Creatures[16].AbItems[0].Ability = Abilities[95];
                Creatures[16].Knowledge = Knowledge[213];
                Creatures[16].Rarity = Dictionary.Rarity[4];
                Creatures[16].LootTable[0].Item = Items[10];
                Creatures[16].Biomes[0] = Biomes[1];
                Creatures[16].Locations[0] = LocationTypes[16];
                Creatures[16].StartReputation = Reputation[3];
                Creatures[16].Groups[0] = CreatureGroups[2];

                // Creatures 17 to 27 form group 1. Creatures 17 to 21 share abilities 43, 39 and
                // quest events 21 and 5 in slots 0 to 3, then vary in whether they add 42, 40 or
                // both.
                Creatures[17].AbItems[0].Ability = Abilities[43];
                Creatures[17].AbItems[1].Ability = Abilities[39];
                Creatures[17].AbItems[2].Ability = QuestEvents[21];
                Creatures[17].AbItems[3].Ability = QuestEvents[5];
                Creatures[17].AbItems[4].Ability = Abilities[42];
                Creatures[17].AbItems[5].Ability = Abilities[40];
                Creatures[17].Knowledge = Knowledge[198];
                Creatures[17].Rarity = Dictionary.Rarity[1];
                Creatures[17].LootTable[0].Item = Items[8];
                Creatures[17].Biomes[0] = Biomes[8];
                Creatures[17].Biomes[1] = Biomes[9];
                Creatures[17].Biomes[2] = Biomes[3];
                Creatures[17].Locations[0] = LocationTypes[26];
                Creatures[17].Locations[1] = LocationTypes[16];
                Creatures[17].StartReputation = Reputation[1];
                Creatures[17].Groups[0] = CreatureGroups[1];
                Creatures[17].BodyTargets[0].Part = BodyParts[0];
                Creatures[17].BodyTargets[1].Part = BodyParts[2];
                Creatures[17].BodyTargets[2].Part = BodyParts[1];
                Creatures[17].BodyTargets[3].Part = BodyParts[3];

                // Here the condition sits on slot 0, because Abilities[43] comes first for this
                // set of creatures.
                Creatures[18].AbItems[0].Ability = Abilities[43];
                Creatures[18].AbItems[0].Obj = Conditions[14];
                Creatures[18].AbItems[1].Ability = Abilities[39];
                Creatures[18].AbItems[2].Ability = QuestEvents[21];
                Creatures[18].AbItems[3].Ability = QuestEvents[5];
                Creatures[18].AbItems[4].Ability = Abilities[40];
                Creatures[18].Knowledge = Knowledge[199];
                Creatures[18].Rarity = Dictionary.Rarity[1];
                Creatures[18].LootTable[0].Item = Items[72];
                Creatures[18].Biomes[0] = Biomes[2];
                Creatures[18].Biomes[1] = Biomes[1];
                Creatures[18].Biomes[2] = Biomes[0];
                Creatures[18].Biomes[3] = Biomes[4];
                Creatures[18].Locations[0] = LocationTypes[16];
                Creatures[18].StartReputation = Reputation[1];
                Creatures[18].Groups[0] = CreatureGroups[1];
                Creatures[18].BodyTargets[0].Part = BodyParts[0];
                Creatures[18].BodyTargets[1].Part = BodyParts[2];
                Creatures[18].BodyTargets[2].Part = BodyParts[1];
                Creatures[18].BodyTargets[3].Part = BodyParts[3];

                Creatures[19].AbItems[0].Ability = Abilities[43];
                Creatures[19].AbItems[0].Obj = Conditions[24];
                Creatures[19].AbItems[1].Ability = Abilities[39];
                Creatures[19].AbItems[2].Ability = QuestEvents[21];
                Creatures[19].AbItems[3].Ability = QuestEvents[5];
                Creatures[19].AbItems[4].Ability = Abilities[42];
                Creatures[19].AbItems[5].Ability = Abilities[40];
                Creatures[19].Knowledge = Knowledge[201];
                Creatures[19].Rarity = Dictionary.Rarity[2];
                Creatures[19].LootTable[0].Item = Items[13];
                Creatures[19].Biomes[0] = Biomes[1];
                Creatures[19].Locations[0] = LocationTypes[16];
                Creatures[19].StartReputation = Reputation[1];
                Creatures[19].Groups[0] = CreatureGroups[1];
                Creatures[19].BodyTargets[0].Part = BodyParts[0];
                Creatures[19].BodyTargets[1].Part = BodyParts[2];
                Creatures[19].BodyTargets[2].Part = BodyParts[1];
                Creatures[19].BodyTargets[3].Part = BodyParts[3];

                Creatures[20].AbItems[0].Ability = Abilities[43];
                Creatures[20].AbItems[1].Ability = Abilities[39];
                Creatures[20].AbItems[2].Ability = QuestEvents[21];
                Creatures[20].AbItems[3].Ability = QuestEvents[5];
                Creatures[20].AbItems[4].Ability = Abilities[42];
                Creatures[20].AbItems[5].Ability = Abilities[40];
                Creatures[20].Knowledge = Knowledge[203];
                Creatures[20].Rarity = Dictionary.Rarity[2];
                Creatures[20].LootTable[0].Item = Items[9];
                Creatures[20].Biomes[0] = Biomes[2];
                Creatures[20].Biomes[1] = Biomes[1];
                Creatures[20].Locations[0] = LocationTypes[16];
                Creatures[20].StartReputation = Reputation[1];
                Creatures[20].Groups[0] = CreatureGroups[1];
                Creatures[20].BodyTargets[0].Part = BodyParts[0];
                Creatures[20].BodyTargets[1].Part = BodyParts[2];
                Creatures[20].BodyTargets[2].Part = BodyParts[1];
                Creatures[20].BodyTargets[3].Part = BodyParts[3];

                Creatures[21].AbItems[0].Ability = Abilities[43];
                Creatures[21].AbItems[0].Obj = Conditions[25];
                Creatures[21].AbItems[1].Ability = Abilities[39];
                Creatures[21].AbItems[2].Ability = QuestEvents[21];
                Creatures[21].AbItems[3].Ability = QuestEvents[5];
                Creatures[21].AbItems[4].Ability = Abilities[42];
                Creatures[21].Knowledge = Knowledge[204];
                Creatures[21].Rarity = Dictionary.Rarity[2];
                Creatures[21].LootTable[0].Item = Items[2];
                Creatures[21].Biomes[0] = Biomes[4];
                Creatures[21].Biomes[1] = Biomes[0];
                Creatures[21].Locations[0] = LocationTypes[16];
                Creatures[21].StartReputation = Reputation[1];
                Creatures[21].Groups[0] = CreatureGroups[1];
                Creatures[21].BodyTargets[0].Part = BodyParts[0];
                Creatures[21].BodyTargets[1].Part = BodyParts[2];
                Creatures[21].BodyTargets[2].Part = BodyParts[1];
                Creatures[21].BodyTargets[3].Part = BodyParts[3];

                // Creatures 22 to 27 list location 16 alone and set no body targets. Among them,
                // only creature 23 gets an ability.
                Creatures[22].Knowledge = Knowledge[206];
                Creatures[22].Rarity = Dictionary.Rarity[4];
                Creatures[22].LootTable[0].Item = Items[126];
                Creatures[22].Biomes[0] = Biomes[1];
                Creatures[22].Locations[0] = LocationTypes[16];
                Creatures[22].StartReputation = Reputation[1];
                Creatures[22].Groups[0] = CreatureGroups[1];

                Creatures[23].AbItems[0].Ability = QuestEvents[21];
                Creatures[23].Knowledge = Knowledge[196];
                Creatures[23].Rarity = Dictionary.Rarity[1];
                Creatures[23].LootTable[0].Item = Items[104];
                Creatures[23].Biomes[0] = Biomes[0];
                Creatures[23].Biomes[1] = Biomes[2];
                Creatures[23].Biomes[2] = Biomes[1];
                Creatures[23].Locations[0] = LocationTypes[16];
                // Reputation entry 3 goes to creature 16 and to creatures 23, 24, 26 and 27.
                Creatures[23].StartReputation = Reputation[3];
                Creatures[23].Groups[0] = CreatureGroups[1];

                Creatures[24].Knowledge = Knowledge[205];
                Creatures[24].Rarity = Dictionary.Rarity[2];
                Creatures[24].LootTable[0].Item = Items[1];
                // Creature 24 is the only reference to Biomes[5] in this method.
                Creatures[24].Biomes[0] = Biomes[5];
                Creatures[24].Locations[0] = LocationTypes[16];
                Creatures[24].StartReputation = Reputation[3];
                Creatures[24].Groups[0] = CreatureGroups[1];

                Creatures[25].Knowledge = Knowledge[200];
                Creatures[25].Rarity = Dictionary.Rarity[2];
                Creatures[25].LootTable[0].Item = Items[12];
                Creatures[25].Biomes[0] = Biomes[8];
                Creatures[25].Biomes[1] = Biomes[9];
                Creatures[25].Biomes[2] = Biomes[3];
                Creatures[25].Locations[0] = LocationTypes[16];
                Creatures[25].StartReputation = Reputation[1];
                Creatures[25].Groups[0] = CreatureGroups[1];

                Creatures[26].Knowledge = Knowledge[197];
                Creatures[26].Rarity = Dictionary.Rarity[2];
                Creatures[26].LootTable[0].Item = Items[71];
                Creatures[26].Biomes[0] = Biomes[1];
                Creatures[26].Locations[0] = LocationTypes[16];
                Creatures[26].StartReputation = Reputation[3];
                Creatures[26].Groups[0] = CreatureGroups[1];

                Creatures[27].Knowledge = Knowledge[202];
                Creatures[27].Rarity = Dictionary.Rarity[3];
                Creatures[27].LootTable[0].Item = Items[11];
                Creatures[27].Biomes[0] = Biomes[9];
                Creatures[27].Biomes[1] = Biomes[8];
                Creatures[27].Locations[0] = LocationTypes[16];
                Creatures[27].StartReputation = Reputation[3];
                Creatures[27].Groups[0] = CreatureGroups[1];

                #endregion creatures

                //map names
                for (int i = 0; i <= 44; i++)
                {
                    // The loops tag MapNames 0 to 489 in ranges that follow on with no gaps, so
                    // MapNames needs at least 490 entries. Each range sets either Location or
                    // Biome; only entry 57 gets both. This first range covers entries 0 to 44, 45
                    // in all, and gives each location type 29.
                    MapNames[i].Location = LocationTypes[29];
                }
                // Entries 45 to 76, 32 in all, get location type 28. Entry 57 also gets biome 2,
                // the only map name tagged with that biome.
                for (int i = 45; i <= 76; i++)
                {
                    if (i == 57)
                    {
                        MapNames[i].Biome = Biomes[2];
                    }
                    MapNames[i].Location = LocationTypes[28];
                }
                // Entries 77 to 211 span 135 indexes and get biome 9. The continue leaves entry
                // 153 untouched, so 134 are set.
                for (int i = 77; i <= 211; i++)
                {
                    if (i == 153)
                    {
                        continue;
                    }
                    MapNames[i].Biome = Biomes[9];
                }
                // Entries 212 to 249 get location type 27, except entry 215, which the continue
                // skips. That sets 37 of the 38.
                for (int i = 212; i <= 249; i++)
                {
                    if (i == 215)
                    {
                        continue;
                    }
                    MapNames[i].Location = LocationTypes[27];
                }
                // Entries 250 to 279, 30 in all, get biome 8.
                for (int i = 250; i <= 279; i++)
                {
                    MapNames[i].Biome = Biomes[8];
                }
                // Entries 280 to 328, 49 in all, get biome 7. This is the only place the method
                // uses Biomes[7].
                for (int i = 280; i <= 328; i++)
                {
                    MapNames[i].Biome = Biomes[7];
                }
                // Entries 329 to 377, also 49, get biome 6.
                for (int i = 329; i <= 377; i++)
                {
                    MapNames[i].Biome = Biomes[6];
                }
                // Entries 378 to 411, 34 in all, get biome 4.
                for (int i = 378; i <= 411; i++)
                {
                    MapNames[i].Biome = Biomes[4];
                }
                // The last range, entries 412 to 489, tags 78 entries with biome 0. Biomes 1, 3
                // and 5 are given to no map name.
                for (int i = 412; i <= 489; i++)
                {
                    MapNames[i].Biome = Biomes[0];
                }

            }
            catch (Exception e)
            {
                // The message and stack trace are joined into one string, and the exception is not
                // rethrown. The method therefore returns normally, and its caller cannot tell from
                // the call that the wiring stopped partway.
                Error.AddError(e.Message + " Source = " + e.StackTrace, "");
            }
        }
    }
}
