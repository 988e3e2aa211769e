/*
 * Gives each fixed slot of the GameData lookup collections a readable static name, so callers can
 * write Reactions_Obj.LostReaction instead of Reactions[22]. Every property is a pass-through: the
 * getter indexes the collection on each read and the setter writes the same slot. Nothing is
 * cached, so a value assigned through a name is seen at once through the index, and the reverse.
 * Each nested class covers one collection, and the number written into a property is the only link
 * between a name and its data. If a collection is reordered without updating these numbers, names
 * return the wrong entries without any error.
 */
using System;

namespace LogicEngine
{
	public static partial class GameData
	{
		public static partial class FaceSubgroups_Obj
		{
			/// <summary>
			/// Names in this class begin at slot 6. From here to slot 25 the subgroups sit in runs
			/// of two to four per facial feature: nose sizes at 6, 7 and 8, mouths at 9 to 11, ears
			/// at 12 and 13, hair at 14 to 17, facial hair at 18 to 20, details at 21 to 23 and
			/// accessories at 24 and 25. Where a feature has an "Unusual" entry, it is the last
			/// slot of that run.
			/// </summary>
			public static clFaceSubgroup Nose_Small { get { return FaceSubgroups[6]; } set { FaceSubgroups[6] = value; } }
			public static clFaceSubgroup Nose_Medium { get { return FaceSubgroups[7]; } set { FaceSubgroups[7] = value; } }
			public static clFaceSubgroup Nose_Large { get { return FaceSubgroups[8]; } set { FaceSubgroups[8] = value; } }
			/// <summary>
			/// The getter reads FaceSubgroups on every call, so if the collection itself is
			/// replaced, these names follow the new one without any reinitialisation. A slot past
			/// the collection's end throws when the property is used, not when the class loads.
			/// </summary>
			public static clFaceSubgroup Mouth_Neutral { get { return FaceSubgroups[9]; } set { FaceSubgroups[9] = value; } }
			public static clFaceSubgroup Mouth_Expressive { get { return FaceSubgroups[10]; } set { FaceSubgroups[10] = value; } }
			public static clFaceSubgroup Mouth_Unusual { get { return FaceSubgroups[11]; } set { FaceSubgroups[11] = value; } }
			public static clFaceSubgroup Ears_Regular { get { return FaceSubgroups[12]; } set { FaceSubgroups[12] = value; } }
			public static clFaceSubgroup Ears_Unusual { get { return FaceSubgroups[13]; } set { FaceSubgroups[13] = value; } }
			public static clFaceSubgroup Hair_Short { get { return FaceSubgroups[14]; } set { FaceSubgroups[14] = value; } }
			public static clFaceSubgroup Hair_Medium { get { return FaceSubgroups[15]; } set { FaceSubgroups[15] = value; } }
			public static clFaceSubgroup Hair_Long { get { return FaceSubgroups[16]; } set { FaceSubgroups[16] = value; } }
			public static clFaceSubgroup Hair_Unusual { get { return FaceSubgroups[17]; } set { FaceSubgroups[17] = value; } }
			public static clFaceSubgroup FacialHair_Mustache { get { return FaceSubgroups[18]; } set { FaceSubgroups[18] = value; } }
			public static clFaceSubgroup FacialHair_Beard { get { return FaceSubgroups[19]; } set { FaceSubgroups[19] = value; } }
			public static clFaceSubgroup FacialHair_Unusual { get { return FaceSubgroups[20]; } set { FaceSubgroups[20] = value; } }
			public static clFaceSubgroup FaceDetails_Scars { get { return FaceSubgroups[21]; } set { FaceSubgroups[21] = value; } }
			public static clFaceSubgroup FaceDetails_Marks { get { return FaceSubgroups[22]; } set { FaceSubgroups[22] = value; } }
			public static clFaceSubgroup FaceDetails_Unusual { get { return FaceSubgroups[23]; } set { FaceSubgroups[23] = value; } }
			public static clFaceSubgroup FaceAccessories_Eyewear { get { return FaceSubgroups[24]; } set { FaceSubgroups[24] = value; } }
			public static clFaceSubgroup FaceAccessories_Jewelry { get { return FaceSubgroups[25]; } set { FaceSubgroups[25] = value; } }
		}
		/// <summary>
		/// The seven relation conditions are stored in order from most hostile at 0 to most
		/// friendly at 6, with Neutral in the middle at 3. Because the names match this scale,
		/// comparing their indexes is equivalent to comparing positions on the scale, so adding a
		/// condition in the middle moves every later index.
		/// </summary>
		public static class RelationConditions_Obj
		{
			public static clRelationCondition Enemy { get { return RelationConditions[0]; } set { RelationConditions[0] = value; } }
			/// <summary>
			/// Antipaty and Sympaty keep their spelling as written. Renaming either one changes the
			/// public member name that every caller uses.
			/// </summary>
			public static clRelationCondition Antipaty { get { return RelationConditions[1]; } set { RelationConditions[1] = value; } }
			public static clRelationCondition Dislike { get { return RelationConditions[2]; } set { RelationConditions[2] = value; } }
			public static clRelationCondition Neutral { get { return RelationConditions[3]; } set { RelationConditions[3] = value; } }
			public static clRelationCondition Like { get { return RelationConditions[4]; } set { RelationConditions[4] = value; } }
			public static clRelationCondition Sympaty { get { return RelationConditions[5]; } set { RelationConditions[5] = value; } }
			public static clRelationCondition Friend { get { return RelationConditions[6]; } set { RelationConditions[6] = value; } }
		}
		/// <summary>
		/// Reaction slots 0 to 27 are laid out in four blocks separated by blank lines: 0 to 6, 7
		/// to 11, 12 to 21 and 22 to 27. Each name maps to exactly one slot, so adding a reaction
		/// to an early block means renumbering every later property here as well.
		/// </summary>
		public static class Reactions_Obj
		{
			/// <summary>
			/// Assigning to a property replaces the object held in Reactions[0] itself. It does not
			/// change the existing object, so other code that already holds a reference to the old
			/// reaction keeps seeing the old one.
			/// </summary>
			public static clReactionStates InsectReaction { get { return Reactions[0]; } set { Reactions[0] = value; } }
			public static clReactionStates ItchReaction { get { return Reactions[1]; } set { Reactions[1] = value; } }
			public static clReactionStates ChestReaction { get { return Reactions[2]; } set { Reactions[2] = value; } }
			public static clReactionStates DiscoveryReaction { get { return Reactions[3]; } set { Reactions[3] = value; } }
			public static clReactionStates KnowledgeReaction { get { return Reactions[4]; } set { Reactions[4] = value; } }
			public static clReactionStates TickReaction { get { return Reactions[5]; } set { Reactions[5] = value; } }
			public static clReactionStates InsectProtectedReaction { get { return Reactions[6]; } set { Reactions[6] = value; } }

			public static clReactionStates TreacherousSlopeReaction { get { return Reactions[7]; } set { Reactions[7] = value; } }
			public static clReactionStates QuagmireReaction { get { return Reactions[8]; } set { Reactions[8] = value; } }
			/// <summary>
			/// QuagmireSoloReaction has its own slot next to QuagmireReaction. The two are separate
			/// entries, and changing one does not touch the other.
			/// </summary>
			public static clReactionStates QuagmireSoloReaction { get { return Reactions[9]; } set { Reactions[9] = value; } }
			public static clReactionStates SnakesReaction { get { return Reactions[10]; } set { Reactions[10] = value; } }
			public static clReactionStates WaterloggedAreaReaction { get { return Reactions[11]; } set { Reactions[11] = value; } }

			public static clReactionStates BanditsAmbushReaction { get { return Reactions[12]; } set { Reactions[12] = value; } }
			/// <summary>
			/// TrapNoticed and TrapUnnoticed sit in neighbouring slots 13 and 14. Unlike most
			/// entries in this class, their names have no "Reaction" suffix, but they are accessed
			/// in exactly the same way.
			/// </summary>
			public static clReactionStates TrapNoticed { get { return Reactions[13]; } set { Reactions[13] = value; } }
			public static clReactionStates TrapUnnoticed { get { return Reactions[14]; } set { Reactions[14] = value; } }
			public static clReactionStates ThornyThickets { get { return Reactions[15]; } set { Reactions[15] = value; } }
			public static clReactionStates PeacefulJourneyReaction { get { return Reactions[16]; } set { Reactions[16] = value; } }
			public static clReactionStates DangerAvoidedReaction { get { return Reactions[17]; } set { Reactions[17] = value; } }
			public static clReactionStates OminousViewReaction { get { return Reactions[18]; } set { Reactions[18] = value; } }
			public static clReactionStates CrossroadReaction { get { return Reactions[19]; } set { Reactions[19] = value; } }
			public static clReactionStates DeadBodyBasicReaction { get { return Reactions[20]; } set { Reactions[20] = value; } }
			public static clReactionStates BlackpawsVisitReaction { get { return Reactions[21]; } set { Reactions[21] = value; } }

			public static clReactionStates LostReaction { get { return Reactions[22]; } set { Reactions[22] = value; } }
			public static clReactionStates PaleOnesAmbushReaction { get { return Reactions[23]; } set { Reactions[23] = value; } }
			/// <summary>
			/// The two FruitlessSearch outcomes occupy slots 24 and 25. The NoLuck variant comes
			/// first.
			/// </summary>
			public static clReactionStates FruitlessSearchNoLuckReaction { get { return Reactions[24]; } set { Reactions[24] = value; } }
			public static clReactionStates FruitlessSearchLuckReaction { get { return Reactions[25]; } set { Reactions[25] = value; } }
			public static clReactionStates GigglersEncounterReaction { get { return Reactions[26]; } set { Reactions[26] = value; } }
			public static clReactionStates StingtailsEncounterReaction { get { return Reactions[27]; } set { Reactions[27] = value; } }
		}
		/// <summary>
		/// The nine stat check types fill slots 0 to 8 of StatChecks with no gaps. A tenth check
		/// would go at index 9 unless the existing entries are shifted.
		/// </summary>
		public static class StatChecks_Obj
		{
			public static clStatCheckType Immunity { get { return StatChecks[0]; } set { StatChecks[0] = value; } }
			public static clStatCheckType Wit { get { return StatChecks[1]; } set { StatChecks[1] = value; } }
			public static clStatCheckType Caution { get { return StatChecks[2]; } set { StatChecks[2] = value; } }
			public static clStatCheckType Memory { get { return StatChecks[3]; } set { StatChecks[3] = value; } }
			public static clStatCheckType Speechcraft { get { return StatChecks[4]; } set { StatChecks[4] = value; } }
			public static clStatCheckType Composure { get { return StatChecks[5]; } set { StatChecks[5] = value; } }
			public static clStatCheckType Reflexes { get { return StatChecks[6]; } set { StatChecks[6] = value; } }
			public static clStatCheckType Orientation { get { return StatChecks[7]; } set { StatChecks[7] = value; } }
			public static clStatCheckType Attentiveness { get { return StatChecks[8]; } set { StatChecks[8] = value; } }
		}
		/// <summary>
		/// BodyParts and ConditionEvolve both name Torso, Head, Leg and Arm, but in opposite
		/// orders. Torso is slot 0 here and slot 3 in ConditionEvolve, so an index taken from one
		/// collection must never be used to read the other. Always go through the named properties.
		/// </summary>
		public static class BodyParts_Obj
		{
			public static clWoundTable Torso { get { return BodyParts[0]; } set { BodyParts[0] = value; } }
			public static clWoundTable Head { get { return BodyParts[1]; } set { BodyParts[1] = value; } }
			public static clWoundTable Leg { get { return BodyParts[2]; } set { BodyParts[2] = value; } }
			public static clWoundTable Arm { get { return BodyParts[3]; } set { BodyParts[3] = value; } }
		}
		/// <summary>
		/// The order is reversed compared with BodyParts_Obj: Arm 0, Leg 1, Head 2, Torso 3. Code
		/// that pairs a body part with its evolve entry has to match by name, not by position.
		/// </summary>
		public static class ConditionEvolve_Obj
		{
			public static clConditionEvolve Arm { get { return ConditionEvolve[0]; } set { ConditionEvolve[0] = value; } }
			public static clConditionEvolve Leg { get { return ConditionEvolve[1]; } set { ConditionEvolve[1] = value; } }
			public static clConditionEvolve Head { get { return ConditionEvolve[2]; } set { ConditionEvolve[2] = value; } }
			public static clConditionEvolve Torso { get { return ConditionEvolve[3]; } set { ConditionEvolve[3] = value; } }
		}
		/// <summary>
		/// BodyDamage has the same element type as BodyParts, clWoundTable, but it is a separate
		/// collection. Blood at 0 and General at 1 do not overlap with the body part slots.
		/// </summary>
		public static class BodyDamage_Obj
		{
			public static clWoundTable Blood { get { return BodyDamage[0]; } set { BodyDamage[0] = value; } }
			public static clWoundTable General { get { return BodyDamage[1]; } set { BodyDamage[1] = value; } }
		}
		/// <summary>
		/// Three skill groups sit at slots 0 to 2 of SkillGroups.
		/// </summary>
		public static class SkillGroups_Obj
		{
			public static clSkillGroup Applied { get { return SkillGroups[0]; } set { SkillGroups[0] = value; } }
			public static clSkillGroup Environmental { get { return SkillGroups[1]; } set { SkillGroups[1] = value; } }
			public static clSkillGroup Magic { get { return SkillGroups[2]; } set { SkillGroups[2] = value; } }
		}
		/// <summary>
		/// Item groups are laid out in blocks: three loot sources at 0 to 2, then 3 to 36 for
		/// consumables, readables, gear, enchantment tiers and raw resources. Some entries, such as
		/// Food next to CookedFood and RawFood, or Readable next to Scroll, Books and Fiction, have
		/// their own slots even though their names overlap. Each is a separate object, and changing
		/// one does not change the others.
		/// </summary>
		public static class ItemGroups_Obj
		{
			public static clItemGroup LootChest { get { return ItemGroups[0]; } set { ItemGroups[0] = value; } }
			public static clItemGroup LootOpenAir { get { return ItemGroups[1]; } set { ItemGroups[1] = value; } }
			public static clItemGroup LootGather { get { return ItemGroups[2]; } set { ItemGroups[2] = value; } }

			/// <summary>
			/// From here to the end of the class, slots run without gaps from 3 to 36. Inserting a
			/// group anywhere means every later property must be moved up by one.
			/// </summary>
			public static clItemGroup Alcohol { get { return ItemGroups[3]; } set { ItemGroups[3] = value; } }
			public static clItemGroup CookedFood { get { return ItemGroups[4]; } set { ItemGroups[4] = value; } }
			public static clItemGroup RawFood { get { return ItemGroups[5]; } set { ItemGroups[5] = value; } }
			public static clItemGroup Food { get { return ItemGroups[6]; } set { ItemGroups[6] = value; } }
			public static clItemGroup Powder { get { return ItemGroups[7]; } set { ItemGroups[7] = value; } }
			public static clItemGroup Ointment { get { return ItemGroups[8]; } set { ItemGroups[8] = value; } }
			public static clItemGroup Potions { get { return ItemGroups[9]; } set { ItemGroups[9] = value; } }
			public static clItemGroup Mixtures { get { return ItemGroups[10]; } set { ItemGroups[10] = value; } }
			public static clItemGroup HealWounds { get { return ItemGroups[11]; } set { ItemGroups[11] = value; } }
			public static clItemGroup HealPoison { get { return ItemGroups[12]; } set { ItemGroups[12] = value; } }
			public static clItemGroup HealDisease { get { return ItemGroups[13]; } set { ItemGroups[13] = value; } }
			public static clItemGroup HealSymptoms { get { return ItemGroups[14]; } set { ItemGroups[14] = value; } }
			public static clItemGroup OtherSubstances { get { return ItemGroups[15]; } set { ItemGroups[15] = value; } }
			public static clItemGroup Pharmaceutics { get { return ItemGroups[16]; } set { ItemGroups[16] = value; } }
			public static clItemGroup Scroll { get { return ItemGroups[17]; } set { ItemGroups[17] = value; } }
			public static clItemGroup Books { get { return ItemGroups[18]; } set { ItemGroups[18] = value; } }
			public static clItemGroup Readable { get { return ItemGroups[19]; } set { ItemGroups[19] = value; } }
			public static clItemGroup Fiction { get { return ItemGroups[20]; } set { ItemGroups[20] = value; } }
			public static clItemGroup Artifact { get { return ItemGroups[21]; } set { ItemGroups[21] = value; } }
			public static clItemGroup Accessory { get { return ItemGroups[22]; } set { ItemGroups[22] = value; } }
			public static clItemGroup Dress { get { return ItemGroups[23]; } set { ItemGroups[23] = value; } }
			public static clItemGroup TravelEquipment { get { return ItemGroups[24]; } set { ItemGroups[24] = value; } }
			public static clItemGroup Armor { get { return ItemGroups[25]; } set { ItemGroups[25] = value; } }
			public static clItemGroup Weapon { get { return ItemGroups[26]; } set { ItemGroups[26] = value; } }
			public static clItemGroup Equipment { get { return ItemGroups[27]; } set { ItemGroups[27] = value; } }
			/// <summary>
			/// ItemCharmed at 28 and ItemEnchanted at 29 are groups in their own right. Their names
			/// match the Charmed and Enchanted item variants in Items_Obj, but they are stored in
			/// ItemGroups, not in Items.
			/// </summary>
			public static clItemGroup ItemCharmed { get { return ItemGroups[28]; } set { ItemGroups[28] = value; } }
			public static clItemGroup ItemEnchanted { get { return ItemGroups[29]; } set { ItemGroups[29] = value; } }
			public static clItemGroup Herbs { get { return ItemGroups[30]; } set { ItemGroups[30] = value; } }
			public static clItemGroup Furniture { get { return ItemGroups[31]; } set { ItemGroups[31] = value; } }
			public static clItemGroup Mineral { get { return ItemGroups[32]; } set { ItemGroups[32] = value; } }
			public static clItemGroup TailorMaterials { get { return ItemGroups[33]; } set { ItemGroups[33] = value; } }
			/// <summary>
			/// The four resource groups, crafting, alchemy, cooking and tailoring materials, sit
			/// together near the end at 33 to 36.
			/// </summary>
			public static clItemGroup CraftingResources { get { return ItemGroups[34]; } set { ItemGroups[34] = value; } }
			public static clItemGroup AlchemyResources { get { return ItemGroups[35]; } set { ItemGroups[35] = value; } }
			public static clItemGroup CookingResources { get { return ItemGroups[36]; } set { ItemGroups[36] = value; } }
		}
		public static partial class Items_Obj
		{
			/// <summary>
			/// Items starts with fifteen creature parts at slots 0 to 14. These are followed by
			/// equipment, clothing sets, raw materials and remedies.
			/// </summary>
			public static clItemType PaleOneTeeth { get { return Items[0]; } set { Items[0] = value; } }
			public static clItemType FluterWings { get { return Items[1]; } set { Items[1] = value; } }
			public static clItemType StingtailPoison { get { return Items[2]; } set { Items[2] = value; } }
			public static clItemType CyclopEye { get { return Items[3]; } set { Items[3] = value; } }
			public static clItemType MushroomFerment { get { return Items[4]; } set { Items[4] = value; } }
			public static clItemType WeaverMandibles { get { return Items[5]; } set { Items[5] = value; } }
			public static clItemType MermaidTentacle { get { return Items[6]; } set { Items[6] = value; } }
			public static clItemType DrownerGrowths { get { return Items[7]; } set { Items[7] = value; } }
			public static clItemType CreeperSaliva { get { return Items[8]; } set { Items[8] = value; } }
			public static clItemType ForestCatFangs { get { return Items[9]; } set { Items[9] = value; } }
			public static clItemType WeeperBlood { get { return Items[10]; } set { Items[10] = value; } }
			public static clItemType LakeSnarerPearl { get { return Items[11]; } set { Items[11] = value; } }
			public static clItemType EarthLeechSaliva { get { return Items[12]; } set { Items[12] = value; } }
			public static clItemType TreeBleederSpike { get { return Items[13]; } set { Items[13] = value; } }
			public static clItemType OorlSlime { get { return Items[14]; } set { Items[14] = value; } }
			/// <summary>
			/// Bandage at 15 is a single entry without variants. From slot 16 onwards, each piece
			/// of equipment has three slots in a row: base, Charmed and Enchanted.
			/// </summary>
			public static clItemType Bandage { get { return Items[15]; } set { Items[15] = value; } }
			/// <summary>
			/// The tier pattern is base at n, Charmed at n + 1 and Enchanted at n + 2. For
			/// ThievesTools that is 16, 17 and 18, and for Dagger it is 43, 44 and 45. The pattern
			/// holds for every triple up to Pickaxe at 52 to 54. Adding a tier to one item would
			/// shift all later triples.
			/// </summary>
			public static clItemType ThievesTools { get { return Items[16]; } set { Items[16] = value; } }
			public static clItemType ThievesToolsCharmed { get { return Items[17]; } set { Items[17] = value; } }
			public static clItemType ThievesToolsEnchanted { get { return Items[18]; } set { Items[18] = value; } }
			public static clItemType Bedroll { get { return Items[19]; } set { Items[19] = value; } }
			public static clItemType BedrollCharmed { get { return Items[20]; } set { Items[20] = value; } }
			public static clItemType BedrollEnchanted { get { return Items[21]; } set { Items[21] = value; } }
			public static clItemType LeatherGauntlets { get { return Items[22]; } set { Items[22] = value; } }
			public static clItemType LeatherGauntletsCharmed { get { return Items[23]; } set { Items[23] = value; } }
			public static clItemType LeatherGauntletsEnchanted { get { return Items[24]; } set { Items[24] = value; } }
			public static clItemType ProtectiveBoots { get { return Items[25]; } set { Items[25] = value; } }
			public static clItemType ProtectiveBootsCharmed { get { return Items[26]; } set { Items[26] = value; } }
			public static clItemType ProtectiveBootsEnchanted { get { return Items[27]; } set { Items[27] = value; } }
			/// <summary>
			/// Backpack, Mantle and WandererCloak continue the same three-slot pattern at 28, 31
			/// and 34. Each Enchanted entry is always two slots after its base.
			/// </summary>
			public static clItemType Backpack { get { return Items[28]; } set { Items[28] = value; } }
			public static clItemType BackpackCharmed { get { return Items[29]; } set { Items[29] = value; } }
			public static clItemType BackpackEnchanted { get { return Items[30]; } set { Items[30] = value; } }
			public static clItemType Mantle { get { return Items[31]; } set { Items[31] = value; } }
			public static clItemType MantleCharmed { get { return Items[32]; } set { Items[32] = value; } }
			public static clItemType MantleEnchanted { get { return Items[33]; } set { Items[33] = value; } }
			public static clItemType WandererCloak { get { return Items[34]; } set { Items[34] = value; } }
			public static clItemType WandererCloakCharmed { get { return Items[35]; } set { Items[35] = value; } }
			public static clItemType WandererCloakEnchanted { get { return Items[36]; } set { Items[36] = value; } }
			public static clItemType LeatherArmor { get { return Items[37]; } set { Items[37] = value; } }
			public static clItemType LeatherArmorCharmed { get { return Items[38]; } set { Items[38] = value; } }
			public static clItemType LeatherArmorEnchanted { get { return Items[39]; } set { Items[39] = value; } }
			public static clItemType LeatherHelmet { get { return Items[40]; } set { Items[40] = value; } }
			public static clItemType LeatherHelmetCharmed { get { return Items[41]; } set { Items[41] = value; } }
			public static clItemType LeatherHelmetEnchanted { get { return Items[42]; } set { Items[42] = value; } }
			public static clItemType Dagger { get { return Items[43]; } set { Items[43] = value; } }
			public static clItemType DaggerCharmed { get { return Items[44]; } set { Items[44] = value; } }
			public static clItemType DaggerEnchanted { get { return Items[45]; } set { Items[45] = value; } }
			public static clItemType WandererStaff { get { return Items[46]; } set { Items[46] = value; } }
			public static clItemType WandererStaffCharmed { get { return Items[47]; } set { Items[47] = value; } }
			public static clItemType WandererStaffEnchanted { get { return Items[48]; } set { Items[48] = value; } }
			/// <summary>
			/// Bow at 49 to 51 and Pickaxe at 52 to 54 are the last tiered triples. Slot 54 is the
			/// final Enchanted entry.
			/// </summary>
			public static clItemType Bow { get { return Items[49]; } set { Items[49] = value; } }
			public static clItemType BowCharmed { get { return Items[50]; } set { Items[50] = value; } }
			public static clItemType BowEnchanted { get { return Items[51]; } set { Items[51] = value; } }
			public static clItemType Pickaxe { get { return Items[52]; } set { Items[52] = value; } }
			public static clItemType PickaxeCharmed { get { return Items[53]; } set { Items[53] = value; } }
			public static clItemType PickaxeEnchanted { get { return Items[54]; } set { Items[54] = value; } }
			/// <summary>
			/// Slots 55 to 69 are single entries named after social roles, with no Charmed or
			/// Enchanted variants. Townsfolk and Inquisitor each take three neighbouring slots,
			/// ordered from the lowest rank to the highest: 59 to 61 and 67 to 69.
			/// </summary>
			public static clItemType Herder { get { return Items[55]; } set { Items[55] = value; } }
			public static clItemType Hunter { get { return Items[56]; } set { Items[56] = value; } }
			public static clItemType Villager { get { return Items[57]; } set { Items[57] = value; } }
			public static clItemType Merchant { get { return Items[58]; } set { Items[58] = value; } }
			public static clItemType Townsfolk_Poor { get { return Items[59]; } set { Items[59] = value; } }
			public static clItemType Townsfolk_Regular { get { return Items[60]; } set { Items[60] = value; } }
			public static clItemType Townsfolk_Rich { get { return Items[61]; } set { Items[61] = value; } }
			public static clItemType Performer { get { return Items[62]; } set { Items[62] = value; } }
			public static clItemType Soldier { get { return Items[63]; } set { Items[63] = value; } }
			public static clItemType Rags { get { return Items[64]; } set { Items[64] = value; } }
			public static clItemType Wildling { get { return Items[65]; } set { Items[65] = value; } }
			public static clItemType Traveler { get { return Items[66]; } set { Items[66] = value; } }
			/// <summary>
			/// The Inquisitor ranks are stored from lowest to highest, so Footman at 67 comes
			/// before Principal at 68 and GrandMaster at 69.
			/// </summary>
			public static clItemType Inquisitor_Footman { get { return Items[67]; } set { Items[67] = value; } }
			public static clItemType Inquisitor_Principal { get { return Items[68]; } set { Items[68] = value; } }
			public static clItemType Inquisitor_GrandMaster { get { return Items[69]; } set { Items[69] = value; } }
			/// <summary>
			/// Six material items take slots 70 to 75, each as a single entry.
			/// </summary>
			public static clItemType Wood { get { return Items[70]; } set { Items[70] = value; } }
			public static clItemType Fur { get { return Items[71]; } set { Items[71] = value; } }
			public static clItemType Hide { get { return Items[72]; } set { Items[72] = value; } }
			public static clItemType ExpensiveFabric { get { return Items[73]; } set { Items[73] = value; } }
			public static clItemType RareWood { get { return Items[74]; } set { Items[74] = value; } }
			public static clItemType Wool { get { return Items[75]; } set { Items[75] = value; } }
			/// <summary>
			/// The remedies begin at 76. The three Hurt entries, ointment, tincture and potion, sit
			/// next to each other at 76 to 78, followed by PainkillerBrew at 79.
			/// </summary>
			public static clItemType HurtOintment { get { return Items[76]; } set { Items[76] = value; } }
			public static clItemType HurtTincture { get { return Items[77]; } set { Items[77] = value; } }
			public static clItemType HurtPotion { get { return Items[78]; } set { Items[78] = value; } }
			public static clItemType PainkillerBrew { get { return Items[79]; } set { Items[79] = value; } }
			/// <summary>
			/// SmokeBomb at 80 is the highest slot named here, so a new item property would use 81.
			/// If the Items collection has fewer than 81 entries, reading or writing this property
			/// throws an out-of-range error when it is accessed.
			/// </summary>
			public static clItemType SmokeBomb { get { return Items[80]; } set { Items[80] = value; } }
		}
	}
}
