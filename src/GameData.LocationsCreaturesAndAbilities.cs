/*
 * Gives fixed game-data entries readable names by binding each name to a constant slot in one of
 * the shared GameData collections. Each nested static class covers one collection. Each property
 * pairs a getter and a setter that read and write the same index, and the property stores nothing
 * of its own. The getter indexes the collection on every call, so an element replaced in GameData,
 * through an alias or by index, shows through the alias at once. Every slot named here must hold
 * an element before its alias is read, and the collection order must match these indices.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        public static partial class Biomes_Obj
        {
            /// <summary>
            /// Biome aliases read and write GameData.Biomes. The first alias declared in this class
            /// uses slot 2, and the rest climb by one up to Spire at slot 19, so declaration order
            /// is not slot order. For example, Swamp reads GameData.Biomes[3], not [1]. Assigning
            /// Forest = x stores x in slot 2, and any code that reads that index afterwards gets x.
            /// </summary>
            public static clBiomeType Forest { get { return GameData.Biomes[2]; } set { GameData.Biomes[2] = value; } }

            public static clBiomeType Swamp { get { return GameData.Biomes[3]; } set { GameData.Biomes[3] = value; } }

            public static clBiomeType Hills { get { return GameData.Biomes[4]; } set { GameData.Biomes[4] = value; } }

            public static clBiomeType DistortedLand { get { return GameData.Biomes[5]; } set { GameData.Biomes[5] = value; } }

            public static clBiomeType Farmland { get { return GameData.Biomes[6]; } set { GameData.Biomes[6] = value; } }

            public static clBiomeType Mountains { get { return GameData.Biomes[7]; } set { GameData.Biomes[7] = value; } }

            public static clBiomeType Lake { get { return GameData.Biomes[8]; } set { GameData.Biomes[8] = value; } }

            public static clBiomeType River { get { return GameData.Biomes[9]; } set { GameData.Biomes[9] = value; } }

            public static clBiomeType Ocean { get { return GameData.Biomes[10]; } set { GameData.Biomes[10] = value; } }

            public static clBiomeType Chasm { get { return GameData.Biomes[11]; } set { GameData.Biomes[11] = value; } }

            public static clBiomeType Road { get { return GameData.Biomes[12]; } set { GameData.Biomes[12] = value; } }

            public static clBiomeType BlackPools { get { return GameData.Biomes[13]; } set { GameData.Biomes[13] = value; } }

            public static clBiomeType Battlefields { get { return GameData.Biomes[14]; } set { GameData.Biomes[14] = value; } }

            public static clBiomeType RustForest { get { return GameData.Biomes[15]; } set { GameData.Biomes[15] = value; } }

            /// <summary>
            /// This Cave is the biome at GameData.Biomes[16]. LocationTypes_Obj.Cave is a different
            /// entry at GameData.LocationTypes[26], so the enclosing class name decides which
            /// collection is touched.
            /// </summary>
            public static clBiomeType Cave { get { return GameData.Biomes[16]; } set { GameData.Biomes[16] = value; } }

            public static clBiomeType Ruin { get { return GameData.Biomes[17]; } set { GameData.Biomes[17] = value; } }

            /// <summary>
            /// Catacomb (biome slot 18) and LocationTypes_Obj.Catacombs (location-type slot 25)
            /// differ by one letter and point into different collections. Ruin (biome slot 17) and
            /// LocationTypes_Obj.Ruins (slot 24) follow the same pattern.
            /// </summary>
            public static clBiomeType Catacomb { get { return GameData.Biomes[18]; } set { GameData.Biomes[18] = value; } }

            /// <summary>
            /// Spire appears three times: as a biome (Biomes slot 19), a location type
            /// (LocationTypes slot 30) and a location group (LocationGroups slot 6). Each alias
            /// reaches only its own collection.
            /// </summary>
            public static clBiomeType Spire { get { return GameData.Biomes[19]; } set { GameData.Biomes[19] = value; } }
        }

        /// <summary>
        /// Location-type aliases cover GameData.LocationTypes from slot 0 (Crossroad) through slot
        /// 34 (Anomaly), 35 names in one unbroken run. The names are bound to positions, not to the
        /// stored objects. Inserting or removing an element before a given index therefore moves
        /// every later alias onto a different entry.
        /// </summary>
        public static class LocationTypes_Obj
        {
            /// <summary>
            /// Crossroad takes slot 0 of its collection, unlike the biome aliases above, whose
            /// first slot in this class is 2.
            /// </summary>
            public static clLocationType Crossroad { get { return GameData.LocationTypes[0]; } set { GameData.LocationTypes[0] = value; } }

            public static clLocationType TrapFloorSpikes { get { return GameData.LocationTypes[1]; } set { GameData.LocationTypes[1] = value; } }

            /// <summary>
            /// Chest1 at slot 2 and the three themed chests at slots 11, 12 and 13 are four
            /// separate entries. Assigning one through its alias leaves the others as they were.
            /// </summary>
            public static clLocationType Chest1 { get { return GameData.LocationTypes[2]; } set { GameData.LocationTypes[2] = value; } }

            public static clLocationType MageGuild { get { return GameData.LocationTypes[3]; } set { GameData.LocationTypes[3] = value; } }

            public static clLocationType TakenResources { get { return GameData.LocationTypes[4]; } set { GameData.LocationTypes[4] = value; } }

            public static clLocationType QuestTarget { get { return GameData.LocationTypes[5]; } set { GameData.LocationTypes[5] = value; } }

            /// <summary>
            /// This Biome is a location type at GameData.LocationTypes[6], not an entry of
            /// GameData.Biomes. LocationGroups_Obj.Biome points to GameData.LocationGroups[4]
            /// instead.
            /// </summary>
            public static clLocationType Biome { get { return GameData.LocationTypes[6]; } set { GameData.LocationTypes[6] = value; } }

            public static clLocationType Cache { get { return GameData.LocationTypes[7]; } set { GameData.LocationTypes[7] = value; } }

            public static clLocationType AncientSymbols { get { return GameData.LocationTypes[8]; } set { GameData.LocationTypes[8] = value; } }

            public static clLocationType ManyhandedTrial { get { return GameData.LocationTypes[9]; } set { GameData.LocationTypes[9] = value; } }

            public static clLocationType GlobalEvents { get { return GameData.LocationTypes[10]; } set { GameData.LocationTypes[10] = value; } }

            public static clLocationType ChestApplied { get { return GameData.LocationTypes[11]; } set { GameData.LocationTypes[11] = value; } }

            public static clLocationType ChestEnvironmental { get { return GameData.LocationTypes[12]; } set { GameData.LocationTypes[12] = value; } }

            public static clLocationType ChestMagic { get { return GameData.LocationTypes[13]; } set { GameData.LocationTypes[13] = value; } }

            public static clLocationType Mill { get { return GameData.LocationTypes[14]; } set { GameData.LocationTypes[14] = value; } }

            public static clLocationType Mine { get { return GameData.LocationTypes[15]; } set { GameData.LocationTypes[15] = value; } }

            public static clLocationType Areal { get { return GameData.LocationTypes[16]; } set { GameData.LocationTypes[16] = value; } }

            /// <summary>
            /// Dwelling (slot 17) and Deposit (slot 18) have location-group namesakes at
            /// LocationGroups slots 0 and 1. The numbers differ, so one set of aliases cannot stand
            /// in for the other by index.
            /// </summary>
            public static clLocationType Dwelling { get { return GameData.LocationTypes[17]; } set { GameData.LocationTypes[17] = value; } }

            public static clLocationType Deposit { get { return GameData.LocationTypes[18]; } set { GameData.LocationTypes[18] = value; } }

            public static clLocationType Camp { get { return GameData.LocationTypes[19]; } set { GameData.LocationTypes[19] = value; } }

            public static clLocationType Bridge { get { return GameData.LocationTypes[20]; } set { GameData.LocationTypes[20] = value; } }

            public static clLocationType MagicSource { get { return GameData.LocationTypes[21]; } set { GameData.LocationTypes[21] = value; } }

            public static clLocationType Idol { get { return GameData.LocationTypes[22]; } set { GameData.LocationTypes[22] = value; } }

            public static clLocationType Monolith { get { return GameData.LocationTypes[23]; } set { GameData.LocationTypes[23] = value; } }

            /// <summary>
            /// The academy ruins do not sit next to Ruins. Ruins + 1 is Catacombs at slot 25, while
            /// the three academy variants follow Spire at slots 31, 32 and 33.
            /// </summary>
            public static clLocationType Ruins { get { return GameData.LocationTypes[24]; } set { GameData.LocationTypes[24] = value; } }

            public static clLocationType Catacombs { get { return GameData.LocationTypes[25]; } set { GameData.LocationTypes[25] = value; } }

            public static clLocationType Cave { get { return GameData.LocationTypes[26]; } set { GameData.LocationTypes[26] = value; } }

            public static clLocationType Village { get { return GameData.LocationTypes[27]; } set { GameData.LocationTypes[27] = value; } }

            public static clLocationType Castle { get { return GameData.LocationTypes[28]; } set { GameData.LocationTypes[28] = value; } }

            public static clLocationType Town { get { return GameData.LocationTypes[29]; } set { GameData.LocationTypes[29] = value; } }

            public static clLocationType Spire { get { return GameData.LocationTypes[30]; } set { GameData.LocationTypes[30] = value; } }

            public static clLocationType RuinsAppliedAcademy { get { return GameData.LocationTypes[31]; } set { GameData.LocationTypes[31] = value; } }

            public static clLocationType RuinsEnvironmentalAcademy { get { return GameData.LocationTypes[32]; } set { GameData.LocationTypes[32] = value; } }

            public static clLocationType RuinsMagicAcademy { get { return GameData.LocationTypes[33]; } set { GameData.LocationTypes[33] = value; } }

            /// <summary>
            /// Anomaly, at slot 34, is the last location-type alias. GameData.LocationTypes must
            /// hold entries through index 34 for every alias in this class to be readable.
            /// </summary>
            public static clLocationType Anomaly { get { return GameData.LocationTypes[34]; } set { GameData.LocationTypes[34] = value; } }
        }

        /// <summary>
        /// Reputation aliases name slots 0 to 3 of GameData.Reputation, with Neutral at 0 and
        /// Victim at 3. The collection is static and shared, so a setter here replaces the element
        /// for every reader of that slot. The accessors do no locking, so callers that write from
        /// more than one thread must order those writes themselves.
        /// </summary>
        public static class Reputation_Obj
        {
            public static clReputation Neutral { get { return GameData.Reputation[0]; } set { GameData.Reputation[0] = value; } }

            public static clReputation Agressive { get { return GameData.Reputation[1]; } set { GameData.Reputation[1] = value; } }

            public static clReputation Friendly { get { return GameData.Reputation[2]; } set { GameData.Reputation[2] = value; } }

            /// <summary>
            /// Victim is the last reputation alias. Assigning Reputation_Obj.Neutral = r replaces
            /// slot 0 and leaves slots 1 to 3, Victim's included, unchanged.
            /// </summary>
            public static clReputation Victim { get { return GameData.Reputation[3]; } set { GameData.Reputation[3] = value; } }
        }

        /// <summary>
        /// Creature aliases cover GameData.Creatures slots 0 to 27, 28 names with Human first. The
        /// property type is written fully qualified as LogicEngine.CreatureType. The accessor adds
        /// no check of its own, so whatever value the setter receives is passed straight to the
        /// collection's indexer.
        /// </summary>
        public static class Creatures_Obj
        {
            public static LogicEngine.CreatureType Human { get { return GameData.Creatures[0]; } set { GameData.Creatures[0] = value; } }

            public static LogicEngine.CreatureType RogueFighter { get { return GameData.Creatures[1]; } set { GameData.Creatures[1] = value; } }

            public static LogicEngine.CreatureType RogueArcher { get { return GameData.Creatures[2]; } set { GameData.Creatures[2] = value; } }

            public static LogicEngine.CreatureType SwampMonster { get { return GameData.Creatures[3]; } set { GameData.Creatures[3] = value; } }

            public static LogicEngine.CreatureType Manyhanded { get { return GameData.Creatures[4]; } set { GameData.Creatures[4] = value; } }

            public static LogicEngine.CreatureType BoneMonster { get { return GameData.Creatures[5]; } set { GameData.Creatures[5] = value; } }

            public static LogicEngine.CreatureType Phantom { get { return GameData.Creatures[6]; } set { GameData.Creatures[6] = value; } }

            public static LogicEngine.CreatureType Golem { get { return GameData.Creatures[7]; } set { GameData.Creatures[7] = value; } }

            public static LogicEngine.CreatureType Oorl { get { return GameData.Creatures[8]; } set { GameData.Creatures[8] = value; } }

            public static LogicEngine.CreatureType Mushroomeater { get { return GameData.Creatures[9]; } set { GameData.Creatures[9] = value; } }

            public static LogicEngine.CreatureType Ashling { get { return GameData.Creatures[10]; } set { GameData.Creatures[10] = value; } }

            public static LogicEngine.CreatureType Oremaster { get { return GameData.Creatures[11]; } set { GameData.Creatures[11] = value; } }

            public static LogicEngine.CreatureType Weaver { get { return GameData.Creatures[12]; } set { GameData.Creatures[12] = value; } }

            public static LogicEngine.CreatureType Waterling { get { return GameData.Creatures[13]; } set { GameData.Creatures[13] = value; } }

            public static LogicEngine.CreatureType Drowner { get { return GameData.Creatures[14]; } set { GameData.Creatures[14] = value; } }

            public static LogicEngine.CreatureType Panzerling { get { return GameData.Creatures[15]; } set { GameData.Creatures[15] = value; } }

            public static LogicEngine.CreatureType Weeper { get { return GameData.Creatures[16]; } set { GameData.Creatures[16] = value; } }

            public static LogicEngine.CreatureType Creeper { get { return GameData.Creatures[17]; } set { GameData.Creatures[17] = value; } }

            public static LogicEngine.CreatureType Giggler { get { return GameData.Creatures[18]; } set { GameData.Creatures[18] = value; } }

            public static LogicEngine.CreatureType TreeCrawler { get { return GameData.Creatures[19]; } set { GameData.Creatures[19] = value; } }

            public static LogicEngine.CreatureType ForestCat { get { return GameData.Creatures[20]; } set { GameData.Creatures[20] = value; } }

            public static LogicEngine.CreatureType Stingtail { get { return GameData.Creatures[21]; } set { GameData.Creatures[21] = value; } }

            public static LogicEngine.CreatureType DeathFlower { get { return GameData.Creatures[22]; } set { GameData.Creatures[22] = value; } }

            public static LogicEngine.CreatureType Tasljuk { get { return GameData.Creatures[23]; } set { GameData.Creatures[23] = value; } }

            public static LogicEngine.CreatureType Fluter { get { return GameData.Creatures[24]; } set { GameData.Creatures[24] = value; } }

            public static LogicEngine.CreatureType Earthleech { get { return GameData.Creatures[25]; } set { GameData.Creatures[25] = value; } }

            public static LogicEngine.CreatureType BlackPaw { get { return GameData.Creatures[26]; } set { GameData.Creatures[26] = value; } }

            /// <summary>
            /// LakeSnarer, at slot 27, is the last creature alias. The collection must hold entries
            /// up to index 27 for all creature aliases to be readable.
            /// </summary>
            public static LogicEngine.CreatureType LakeSnarer { get { return GameData.Creatures[27]; } set { GameData.Creatures[27] = value; } }
        }

        /// <summary>
        /// Location-group aliases name GameData.LocationGroups slots 0 to 8. The order here differs
        /// from LocationTypes_Obj: Dwelling is 0 and Deposit 1, Biome sits at 4 and Spire at 6.
        /// </summary>
        public static class LocationGroups_Obj
        {
            public static clLocationGroup Dwelling { get { return GameData.LocationGroups[0]; } set { GameData.LocationGroups[0] = value; } }

            public static clLocationGroup Deposit { get { return GameData.LocationGroups[1]; } set { GameData.LocationGroups[1] = value; } }

            /// <summary>
            /// Location (slot 2) and POI (slot 3) are entries of the group collection. The group
            /// named Location is not any single entry of GameData.LocationTypes.
            /// </summary>
            public static clLocationGroup Location { get { return GameData.LocationGroups[2]; } set { GameData.LocationGroups[2] = value; } }

            public static clLocationGroup POI { get { return GameData.LocationGroups[3]; } set { GameData.LocationGroups[3] = value; } }

            public static clLocationGroup Biome { get { return GameData.LocationGroups[4]; } set { GameData.LocationGroups[4] = value; } }

            public static clLocationGroup Habitat { get { return GameData.LocationGroups[5]; } set { GameData.LocationGroups[5] = value; } }

            public static clLocationGroup Spire { get { return GameData.LocationGroups[6]; } set { GameData.LocationGroups[6] = value; } }

            public static clLocationGroup InnerGood { get { return GameData.LocationGroups[7]; } set { GameData.LocationGroups[7] = value; } }

            public static clLocationGroup InnerBad { get { return GameData.LocationGroups[8]; } set { GameData.LocationGroups[8] = value; } }
        }

        /// <summary>
        /// Creature-group aliases name GameData.CreatureGroups slots 0 to 4, with MainGroup first.
        /// They index the group collection, not the single creatures in Creatures_Obj. For example,
        /// Creatures_Obj.Human is GameData.Creatures[0], while CreatureGroups_Obj.Humans is
        /// GameData.CreatureGroups[4].
        /// </summary>
        public static class CreatureGroups_Obj
        {
            public static clCreatureGroup MainGroup { get { return GameData.CreatureGroups[0]; } set { GameData.CreatureGroups[0] = value; } }

            public static clCreatureGroup FloraFauna { get { return GameData.CreatureGroups[1]; } set { GameData.CreatureGroups[1] = value; } }

            /// <summary>
            /// The alias named Creatures reads GameData.CreatureGroups[2]. It does not read the
            /// GameData.Creatures collection that Creatures_Obj indexes.
            /// </summary>
            public static clCreatureGroup Creatures { get { return GameData.CreatureGroups[2]; } set { GameData.CreatureGroups[2] = value; } }

            public static clCreatureGroup Monsters { get { return GameData.CreatureGroups[3]; } set { GameData.CreatureGroups[3] = value; } }

            public static clCreatureGroup Humans { get { return GameData.CreatureGroups[4]; } set { GameData.CreatureGroups[4] = value; } }
        }

        /// <summary>
        /// Enemy-group aliases name GameData.EnemyGroups slots 0 to 4. BanditGroup at 0 and
        /// BanditAmbushGroup at 4 are separate entries and are not adjacent; the three groups
        /// between them sit at 1, 2 and 3.
        /// </summary>
        public static class EnemyGroups_Obj
        {
            public static clEnemyGroup BanditGroup { get { return GameData.EnemyGroups[0]; } set { GameData.EnemyGroups[0] = value; } }

            public static clEnemyGroup PaleOnesAmbush { get { return GameData.EnemyGroups[1]; } set { GameData.EnemyGroups[1] = value; } }

            public static clEnemyGroup GigglersPack { get { return GameData.EnemyGroups[2]; } set { GameData.EnemyGroups[2] = value; } }

            public static clEnemyGroup StingtailsGroup { get { return GameData.EnemyGroups[3]; } set { GameData.EnemyGroups[3] = value; } }

            public static clEnemyGroup BanditAmbushGroup { get { return GameData.EnemyGroups[4]; } set { GameData.EnemyGroups[4] = value; } }
        }

        /// <summary>
        /// Room aliases name twelve slots of GameData.Rooms, from 0 (MageSuite) to 11
        /// (EnergySource). Writing through one, as in Rooms_Obj.Kitchen = k, puts k in
        /// GameData.Rooms[7] and leaves the other eleven slots untouched.
        /// </summary>
        public static class Rooms_Obj
        {
            public static clRoomType MageSuite { get { return GameData.Rooms[0]; } set { GameData.Rooms[0] = value; } }

            public static clRoomType MagicEnergyStorage { get { return GameData.Rooms[1]; } set { GameData.Rooms[1] = value; } }

            public static clRoomType Library { get { return GameData.Rooms[2]; } set { GameData.Rooms[2] = value; } }

            public static clRoomType Classroom { get { return GameData.Rooms[3]; } set { GameData.Rooms[3] = value; } }

            public static clRoomType Laboratory { get { return GameData.Rooms[4]; } set { GameData.Rooms[4] = value; } }

            public static clRoomType Workshop { get { return GameData.Rooms[5]; } set { GameData.Rooms[5] = value; } }

            public static clRoomType AlchemicStudio { get { return GameData.Rooms[6]; } set { GameData.Rooms[6] = value; } }

            public static clRoomType Kitchen { get { return GameData.Rooms[7]; } set { GameData.Rooms[7] = value; } }

            public static clRoomType Hospital { get { return GameData.Rooms[8]; } set { GameData.Rooms[8] = value; } }

            public static clRoomType LivingQuarters { get { return GameData.Rooms[9]; } set { GameData.Rooms[9] = value; } }

            public static clRoomType Warehouse { get { return GameData.Rooms[10]; } set { GameData.Rooms[10] = value; } }

            public static clRoomType EnergySource { get { return GameData.Rooms[11]; } set { GameData.Rooms[11] = value; } }
        }

        /// <summary>
        /// Task aliases name GameData.Tasks slots 0 to 5. Sleep, Eat and Rest also exist in
        /// Activities_Obj, but at other indices of another collection. Tasks_Obj.Sleep is
        /// GameData.Tasks[1], while Activities_Obj.Sleep is GameData.Activities[0].
        /// </summary>
        public static class Tasks_Obj
        {
            public static clTaskType FreeTime { get { return GameData.Tasks[0]; } set { GameData.Tasks[0] = value; } }

            public static clTaskType Sleep { get { return GameData.Tasks[1]; } set { GameData.Tasks[1] = value; } }

            public static clTaskType Eat { get { return GameData.Tasks[2]; } set { GameData.Tasks[2] = value; } }

            public static clTaskType Work { get { return GameData.Tasks[3]; } set { GameData.Tasks[3] = value; } }

            public static clTaskType Rest { get { return GameData.Tasks[4]; } set { GameData.Tasks[4] = value; } }

            public static clTaskType Heal { get { return GameData.Tasks[5]; } set { GameData.Tasks[5] = value; } }
        }

        /// <summary>
        /// Activity aliases name GameData.Activities slots 0 to 2 in the order Sleep, Eat, Rest.
        /// The same three names sit at Tasks slots 1, 2 and 4, so an activity index cannot be
        /// reused as a task index. For example, Activities index 2 is Rest, but Tasks[2] is Eat.
        /// </summary>
        public static class Activities_Obj
        {
            public static clActivity Sleep { get { return GameData.Activities[0]; } set { GameData.Activities[0] = value; } }

            public static clActivity Eat { get { return GameData.Activities[1]; } set { GameData.Activities[1] = value; } }

            public static clActivity Rest { get { return GameData.Activities[2]; } set { GameData.Activities[2] = value; } }
        }

        public static partial class Abilities_Obj
        {
            /// <summary>
            /// Ability aliases name GameData.Abilities from slot 0 (RecallParty) to slot 73
            /// (AppetiteChange), 74 names with no gaps. The getter looks up the slot on every call.
            /// A caller that keeps the returned value therefore will not see a later replacement of
            /// that slot, while callers that go through the alias again will.
            /// </summary>
            public static clAbility RecallParty { get { return GameData.Abilities[0]; } set { GameData.Abilities[0] = value; } }

            public static clAbility Immunity { get { return GameData.Abilities[1]; } set { GameData.Abilities[1] = value; } }

            public static clAbility Wit { get { return GameData.Abilities[2]; } set { GameData.Abilities[2] = value; } }

            /// <summary>
            /// CautionCheck at slot 3 and Caution at slot 37 are two different entries. The similar
            /// names share nothing in this code.
            /// </summary>
            public static clAbility CautionCheck { get { return GameData.Abilities[3]; } set { GameData.Abilities[3] = value; } }

            public static clAbility Memory { get { return GameData.Abilities[4]; } set { GameData.Abilities[4] = value; } }

            public static clAbility Speechcraft { get { return GameData.Abilities[5]; } set { GameData.Abilities[5] = value; } }

            public static clAbility Composure { get { return GameData.Abilities[6]; } set { GameData.Abilities[6] = value; } }

            public static clAbility Reflexes { get { return GameData.Abilities[7]; } set { GameData.Abilities[7] = value; } }

            public static clAbility Orientation { get { return GameData.Abilities[8]; } set { GameData.Abilities[8] = value; } }

            public static clAbility Attentiveness { get { return GameData.Abilities[9]; } set { GameData.Abilities[9] = value; } }

            public static clAbility DetectMagic { get { return GameData.Abilities[10]; } set { GameData.Abilities[10] = value; } }

            public static clAbility EnergyControl { get { return GameData.Abilities[11]; } set { GameData.Abilities[11] = value; } }

            public static clAbility Diplomacy { get { return GameData.Abilities[12]; } set { GameData.Abilities[12] = value; } }

            public static clAbility UncoverOfHidden { get { return GameData.Abilities[13]; } set { GameData.Abilities[13] = value; } }

            public static clAbility LockPickAndDisarm { get { return GameData.Abilities[14]; } set { GameData.Abilities[14] = value; } }

            public static clAbility Stealth { get { return GameData.Abilities[15]; } set { GameData.Abilities[15] = value; } }

            public static clAbility WeatherProt { get { return GameData.Abilities[16]; } set { GameData.Abilities[16] = value; } }

            public static clAbility Pathfinding { get { return GameData.Abilities[17]; } set { GameData.Abilities[17] = value; } }

            public static clAbility ShelterSearch { get { return GameData.Abilities[18]; } set { GameData.Abilities[18] = value; } }

            public static clAbility ReadingTracks { get { return GameData.Abilities[19]; } set { GameData.Abilities[19] = value; } }

            public static clAbility Tactics { get { return GameData.Abilities[20]; } set { GameData.Abilities[20] = value; } }

            public static clAbility DestroyBarrier { get { return GameData.Abilities[21]; } set { GameData.Abilities[21] = value; } }

            public static clAbility Geomorphology { get { return GameData.Abilities[22]; } set { GameData.Abilities[22] = value; } }

            public static clAbility Mining { get { return GameData.Abilities[23]; } set { GameData.Abilities[23] = value; } }

            public static clAbility InsectsProtection { get { return GameData.Abilities[24]; } set { GameData.Abilities[24] = value; } }

            public static clAbility ScareAnimals { get { return GameData.Abilities[25]; } set { GameData.Abilities[25] = value; } }

            public static clAbility AnimalsKnowledge { get { return GameData.Abilities[26]; } set { GameData.Abilities[26] = value; } }

            public static clAbility MonstersKnowledge { get { return GameData.Abilities[27]; } set { GameData.Abilities[27] = value; } }

            public static clAbility Hunting { get { return GameData.Abilities[28]; } set { GameData.Abilities[28] = value; } }

            public static clAbility PlantsKnowledge { get { return GameData.Abilities[29]; } set { GameData.Abilities[29] = value; } }

            public static clAbility Gathering { get { return GameData.Abilities[30]; } set { GameData.Abilities[30] = value; } }

            public static clAbility LanguagesKnowledge { get { return GameData.Abilities[31]; } set { GameData.Abilities[31] = value; } }

            public static clAbility Disinfection { get { return GameData.Abilities[32]; } set { GameData.Abilities[32] = value; } }

            public static clAbility Treatment { get { return GameData.Abilities[33]; } set { GameData.Abilities[33] = value; } }

            public static clAbility Greediness { get { return GameData.Abilities[34]; } set { GameData.Abilities[34] = value; } }

            public static clAbility Curiosity { get { return GameData.Abilities[35]; } set { GameData.Abilities[35] = value; } }

            public static clAbility Compassion { get { return GameData.Abilities[36]; } set { GameData.Abilities[36] = value; } }

            public static clAbility Caution { get { return GameData.Abilities[37]; } set { GameData.Abilities[37] = value; } }

            public static clAbility Haste { get { return GameData.Abilities[38]; } set { GameData.Abilities[38] = value; } }

            /// <summary>
            /// The defence aliases run from 39 to 42 and the attack aliases from 43 to 46. An
            /// offset of 4 pairs matching names for three of them: PhysicalDefense to
            /// PhysicalAttack (39 to 43), FireDefense to FireAttack (40 to 44) and AcidDefense to
            /// AcidAttack (42 to 46). It does not match at 41, where AbsorbDamage lines up with
            /// RangedAttack at 45.
            /// </summary>
            public static clAbility PhysicalDefense { get { return GameData.Abilities[39]; } set { GameData.Abilities[39] = value; } }

            public static clAbility FireDefense { get { return GameData.Abilities[40]; } set { GameData.Abilities[40] = value; } }

            public static clAbility AbsorbDamage { get { return GameData.Abilities[41]; } set { GameData.Abilities[41] = value; } }

            public static clAbility AcidDefense { get { return GameData.Abilities[42]; } set { GameData.Abilities[42] = value; } }

            public static clAbility PhysicalAttack { get { return GameData.Abilities[43]; } set { GameData.Abilities[43] = value; } }

            public static clAbility FireAttack { get { return GameData.Abilities[44]; } set { GameData.Abilities[44] = value; } }

            public static clAbility RangedAttack { get { return GameData.Abilities[45]; } set { GameData.Abilities[45] = value; } }

            public static clAbility AcidAttack { get { return GameData.Abilities[46]; } set { GameData.Abilities[46] = value; } }

            /// <summary>
            /// Burn (47) and Acid (48) are separate slots from FireAttack (44) and AcidAttack (46).
            /// Writing one leaves the other unchanged.
            /// </summary>
            public static clAbility Burn { get { return GameData.Abilities[47]; } set { GameData.Abilities[47] = value; } }

            public static clAbility Acid { get { return GameData.Abilities[48]; } set { GameData.Abilities[48] = value; } }

            public static clAbility EnergyStash { get { return GameData.Abilities[49]; } set { GameData.Abilities[49] = value; } }

            public static clAbility EnergyIncome { get { return GameData.Abilities[50]; } set { GameData.Abilities[50] = value; } }

            public static clAbility SkillBookLoot { get { return GameData.Abilities[51]; } set { GameData.Abilities[51] = value; } }

            public static clAbility ItemHandling { get { return GameData.Abilities[52]; } set { GameData.Abilities[52] = value; } }

            public static clAbility TransformIntoPowder { get { return GameData.Abilities[53]; } set { GameData.Abilities[53] = value; } }

            /// <summary>
            /// TorsoHeadProtection at slot 54 is its own entry. TorsoProtection (57) and
            /// HeadProtection (58) are further slots, and assigning any one of the three does not
            /// change the other two.
            /// </summary>
            public static clAbility TorsoHeadProtection { get { return GameData.Abilities[54]; } set { GameData.Abilities[54] = value; } }

            public static clAbility ArmsProtection { get { return GameData.Abilities[55]; } set { GameData.Abilities[55] = value; } }

            public static clAbility LegsProtection { get { return GameData.Abilities[56]; } set { GameData.Abilities[56] = value; } }

            public static clAbility TorsoProtection { get { return GameData.Abilities[57]; } set { GameData.Abilities[57] = value; } }

            public static clAbility HeadProtection { get { return GameData.Abilities[58]; } set { GameData.Abilities[58] = value; } }

            /// <summary>
            /// TravelSpeedChange (59) and TravelStaminaUse (60) are adjacent separate slots, as are
            /// ScoutingBonus (61) and ScoutingRadius (62) just after them.
            /// </summary>
            public static clAbility TravelSpeedChange { get { return GameData.Abilities[59]; } set { GameData.Abilities[59] = value; } }

            public static clAbility TravelStaminaUse { get { return GameData.Abilities[60]; } set { GameData.Abilities[60] = value; } }

            public static clAbility ScoutingBonus { get { return GameData.Abilities[61]; } set { GameData.Abilities[61] = value; } }

            public static clAbility ScoutingRadius { get { return GameData.Abilities[62]; } set { GameData.Abilities[62] = value; } }

            public static clAbility EfficiencyChange { get { return GameData.Abilities[63]; } set { GameData.Abilities[63] = value; } }

            /// <summary>
            /// MoodImpact (64) and MoodImpactPercent (65) are distinct entries, as are
            /// ChangeHealthPerHour (71) and HealthImpact (72). Replacing one member of either pair
            /// leaves its partner unchanged.
            /// </summary>
            public static clAbility MoodImpact { get { return GameData.Abilities[64]; } set { GameData.Abilities[64] = value; } }

            public static clAbility MoodImpactPercent { get { return GameData.Abilities[65]; } set { GameData.Abilities[65] = value; } }

            public static clAbility EnergyReserveChange { get { return GameData.Abilities[66]; } set { GameData.Abilities[66] = value; } }

            public static clAbility CapacityChange { get { return GameData.Abilities[67]; } set { GameData.Abilities[67] = value; } }

            public static clAbility SleepWishChange { get { return GameData.Abilities[68]; } set { GameData.Abilities[68] = value; } }

            public static clAbility PainPercentChange { get { return GameData.Abilities[69]; } set { GameData.Abilities[69] = value; } }

            public static clAbility SleepComfortChange { get { return GameData.Abilities[70]; } set { GameData.Abilities[70] = value; } }

            public static clAbility ChangeHealthPerHour { get { return GameData.Abilities[71]; } set { GameData.Abilities[71] = value; } }

            public static clAbility HealthImpact { get { return GameData.Abilities[72]; } set { GameData.Abilities[72] = value; } }

            /// <summary>
            /// AppetiteChange, at slot 73, is the last ability alias. GameData.Abilities must hold
            /// entries through index 73 for every ability alias to be readable.
            /// </summary>
            public static clAbility AppetiteChange { get { return GameData.Abilities[73]; } set { GameData.Abilities[73] = value; } }
        }
    }
}
