/*
 * Declares the game's lookup tables as static properties of the partial GameData class and turns
 * the whole data set into bytes. Every table has a public getter and a private setter, so only
 * code inside GameData can replace a table. SerializeToBinFile calls SerializeBin(), which hands a
 * new GBufferWriter to the SerializeBin(GBufferWriter) overload and copies the written buffer out
 * as an array.
 */
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Static auto-properties stay null until some GameData member assigns them. The private
        /// setter stops outside code from swapping a list, but callers can still add or remove
        /// items through the getter, since List&lt;T&gt; is mutable.
        /// </summary>
        public static List<ParameterType> StatParameters { get; private set; }
        public static List<clQuestType> QuestTypes { get; private set; }
        /// <summary>
        /// QuestDanger and QuestSuccess use the same element type, so code that picks between them
        /// has to choose by property, not by type.
        /// </summary>
        public static List<clQuestPredict> QuestDanger { get; private set; }
        public static List<clQuestPredict> QuestSuccess { get; private set; }
        /// <summary>
        /// QuestCaution and QuestPathfinding also share one element type, clQuestRules, so the
        /// property chosen is the only thing that tells the two tables apart.
        /// </summary>
        public static List<clQuestRules> QuestCaution { get; private set; }
        public static List<clQuestRules> QuestPathfinding { get; private set; }
        public static List<clQuestState> QuestStates { get; private set; }
        public static List<clFlavourText> FlavourTexts { get; private set; }
        public static List<clQuestEventType> QuestEvents { get; private set; }
        public static List<clDecision> QuestDecisions { get; private set; }
        public static List<clLogObjectType> LogObjectTypes { get; private set; }
        public static List<clLogEventType> LogEventTypes { get; private set; }
        public static List<clLogText> LogTexts { get; private set; }
        public static List<clLogBlockType> LogBlockTypes { get; private set; }
        public static List<clLogAction> LogActions { get; private set; }
        public static List<clLogIcon> LogIcons { get; private set; }
        /// <summary>
        /// StartStats and CharacterPrototype each hold a single object rather than a list, unlike
        /// the tables around them.
        /// </summary>
        public static StatSystem StartStats { get; private set; }
        public static clCharacter CharacterPrototype { get; private set; }
        public static List<clStatType> Stats { get; private set; }
        public static List<clSkillType> Skills { get; private set; }
        public static List<clSkillCheckType> SkillChecks { get; private set; }
        public static List<clPerkType> Perks { get; private set; }
        public static List<clOrigin> Origins { get; private set; }
        public static List<clCraftType> Crafts { get; private set; }
        public static List<clConditionGroup> ConditionGroups { get; private set; }
        public static List<clConditionType> Conditions { get; private set; }
        public static List<clCharacterName> CharacterNames { get; private set; }
        public static List<clCharacterEventType> CharacterEvents { get; private set; }
        public static List<clMoodCondition> MoodConditions { get; private set; }
        public static List<clFaceGroup> FaceGroups { get; private set; }
        public static List<clFacePart> FaceParts { get; private set; }
        public static List<clFaceSubgroup> FaceSubgroups { get; private set; }
        public static List<clRelationCondition> RelationConditions { get; private set; }
        public static List<clReactionStates> Reactions { get; private set; }
        public static List<clStatCheckType> StatChecks { get; private set; }
        /// <summary>
        /// BodyParts and BodyDamage are both lists of clWoundTable, so a value from one can be
        /// assigned to the other without a compile error.
        /// </summary>
        public static List<clWoundTable> BodyParts { get; private set; }
        public static List<clConditionEvolve> ConditionEvolve { get; private set; }
        public static List<clWoundTable> BodyDamage { get; private set; }
        public static List<clSkillGroup> SkillGroups { get; private set; }
        public static List<clItemGroup> ItemGroups { get; private set; }
        public static List<clItemType> Items { get; private set; }
        public static List<clItemLegal> ItemLegal { get; private set; }
        public static List<clIngredientPropertyType> IngredientProperty { get; private set; }
        public static List<clRecipe> Recipe { get; private set; }
        public static List<clItemState> ItemState { get; private set; }
        public static List<clBookType> Books { get; private set; }
        public static List<clLoot> StartingEquipment { get; private set; }
        public static List<clEquipmentSlot> EquipmentSlots { get; private set; }
        public static List<clLootTable> Loot { get; private set; }
        public static List<clBiomeType> Biomes { get; private set; }
        public static List<clLocationType> LocationTypes { get; private set; }
        public static List<clReputation> Reputation { get; private set; }
        public static List<CreatureType> Creatures { get; private set; }
        public static List<clMapName> MapNames { get; private set; }
        public static List<clLocationGroup> LocationGroups { get; private set; }
        public static List<clCreatureGroup> CreatureGroups { get; private set; }
        public static List<clEnemyGroup> EnemyGroups { get; private set; }
        public static List<EventType> MapEvents { get; private set; }
        public static List<clRoomType> Rooms { get; private set; }
        public static List<clTaskType> Tasks { get; private set; }
        public static List<clActivity> Activities { get; private set; }
        public static List<clAbility> Abilities { get; private set; }
        public static List<clEventType> Events { get; private set; }
        public static List<clParameterType> Parameters { get; private set; }
        public static List<clSpell> Spells { get; private set; }
        public static List<clKnowledgeType> Knowledge { get; private set; }
        public static List<clColor> Colors { get; private set; }
        public static List<clColorType> ColorTypes { get; private set; }
        public static List<clGameEnd> GameEnds { get; private set; }
        /// <summary>
        /// Writes the same bytes that SerializeBin() returns. File.WriteAllBytes creates the file
        /// or overwrites an existing one, and throws on a null or invalid path.
        /// </summary>
        public static void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        /// <summary>
        /// Returns a new array each call, so the caller owns the result and can keep it after the
        /// writer is disposed.
        /// </summary>
        public static byte[] SerializeBin()
        {
            // The using block disposes the writer once the method leaves, including when the
            // serializing overload throws.
            using (GBufferWriter gbw = new GBufferWriter())
            {
                // Resolves to the overload taking a GBufferWriter, not to this method, because the
                // argument type differs.
                SerializeBin(gbw);
                // ToArray must run before the using block ends, since the writer is disposed right
                // after the return value is taken.
                return gbw.ToArray();
            }
        }
    }
}
