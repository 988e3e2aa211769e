/*
 * Links entries 23 through 131 of the shared static Items collection to elements already held in
 * the other GameData collections: Abilities, SkillChecks, Conditions, Knowledge,
 * Dictionary.Rarity, ItemGroups, ItemLegal, EquipmentSlots, FaceParts, IngredientProperty and
 * Biomes. InitValues10 only writes into objects and arrays that already exist, so every collection
 * it reads and every per-item array it indexes must be created and large enough before it is
 * called. Each entry is a run of plain assignments with fixed indexes, so nothing depends on
 * input, and a second call writes the same values again. Fields an entry does not assign keep
 * whatever they held before. All the work sits in one try block whose catch hands the failure to
 * Error.AddError and returns normally.
 */
using System.Collections.Generic;

namespace LogicEngine
{
	public static partial class GameData
	{
		/// <summary>
		/// The fixed indexes below set minimum sizes. Items needs at least 132 elements, Knowledge
		/// 195, FaceParts 200, Abilities 96, ItemGroups 37, Conditions 66, SkillChecks 26,
		/// IngredientProperty 24, Biomes 16, EquipmentSlots 13, ItemLegal 3 and Dictionary.Rarity
		/// 4. Each element that is dereferenced (Items[n], and AbItems[k] where it is an object)
		/// must also be non-null. If any of these is short, the first bad access throws and the
		/// rest of the method is skipped.
		/// </summary>
		public static void InitValues10()
		{
			// A single try covers every assignment, so the first exception ends the whole run at
			// that point. Entries before the failing line keep their new values, and the failing
			// entry and all later entries stay as they were. Because the catch does not rethrow,
			// the caller cannot tell from the return that the run stopped early; only the recorded
			// error shows it.
			try
			{
				// Only AbItems[1] is written for this entry, so whatever AbItems[0] held before
				// the call stays in place. Positions in AbItems are chosen entry by entry and are
				// not packed from zero.
				Items[23].AbItems[1].Ability = Abilities[55];
				// Across Items 23 to 54 the Knowledge index is the item index plus 140: Items[23]
				// gets Knowledge[163], Items[40] gets Knowledge[180] and Items[54] gets
				// Knowledge[194]. Nothing in the code checks this pairing; it holds only because
				// each line is written that way.
				Items[23].Knowledge = Knowledge[163];
				// Within Items 23 to 54, consecutive entries that share a slot and a lead ability
				// step through Rarity indexes 1, 2 and 3, as Items 25, 26 and 27 do. The Groups
				// lists below change in step with that index.
				Items[23].Rarity = Dictionary.Rarity[2];
				// Groups is filled by position from index 0. Every entry in Items 23 to 54 opens
				// with ItemGroups[27] and puts ItemGroups[0] at Groups[2]. Groups[1] is
				// ItemGroups[24] for Items 23 to 42 and ItemGroups[26] for Items 43 to 54.
				Items[23].Groups[0] = ItemGroups[27];
				Items[23].Groups[1] = ItemGroups[24];
				Items[23].Groups[2] = ItemGroups[0];
				Items[23].Groups[3] = ItemGroups[1];
				// Every Rarity[2] entry in Items 23 to 54 adds ItemGroups[28] at Groups[4], on top
				// of the four groups the Rarity[1] entries carry. These are Items 23, 26, 29, 32,
				// 35, 38, 41, 44, 47, 50 and 53.
				Items[23].Groups[4] = ItemGroups[28];
				// Slot takes one EquipmentSlots element. Entries in the same run share it; for
				// example, Items 31 to 36 all use EquipmentSlots[1].
				Items[23].Slot = EquipmentSlots[3];

				Items[24].AbItems[0].Ability = Abilities[32];
				// Obj sits beside Ability in the same AbItems element and is written only where a
				// second object goes with the ability. Entries that set only Ability, like
				// AbItems[1] on the next line, leave Obj as it was.
				Items[24].AbItems[0].Obj = SkillChecks[0];
				Items[24].AbItems[1].Ability = Abilities[55];
				Items[24].Knowledge = Knowledge[164];
				Items[24].Rarity = Dictionary.Rarity[3];
				Items[24].Groups[0] = ItemGroups[27];
				Items[24].Groups[1] = ItemGroups[24];
				Items[24].Groups[2] = ItemGroups[0];
				// For most Rarity[3] entries here, ItemGroups[29] takes the place of ItemGroups[1]
				// at Groups[3], giving four groups rather than five, and Groups[4] is not written.
				// Items 27 and 30 are the exceptions: they keep ItemGroups[1] at Groups[3] and put
				// ItemGroups[29] at Groups[4].
				Items[24].Groups[3] = ItemGroups[29];
				Items[24].Slot = EquipmentSlots[3];

				Items[25].AbItems[0].Ability = Abilities[15];
				Items[25].AbItems[0].Obj = SkillChecks[14];
				Items[25].AbItems[1].Ability = Abilities[56];
				Items[25].Knowledge = Knowledge[165];
				Items[25].Rarity = Dictionary.Rarity[1];
				Items[25].Groups[0] = ItemGroups[27];
				Items[25].Groups[1] = ItemGroups[24];
				Items[25].Groups[2] = ItemGroups[0];
				Items[25].Groups[3] = ItemGroups[1];
				// Legal is set only on some entries. Where it is skipped, as for Items 26 and 27
				// just below, the field keeps the value it held before this method ran.
				Items[25].Legal = ItemLegal[0];
				Items[25].Slot = EquipmentSlots[2];

				// Items 25 to 27 share the Abilities[15] and SkillChecks[14] pair at AbItems[0]
				// and Abilities[56] after it. Only Items[27] inserts Abilities[59] at AbItems[1],
				// which moves Abilities[56] to AbItems[2].
				Items[26].AbItems[0].Ability = Abilities[15];
				Items[26].AbItems[0].Obj = SkillChecks[14];
				Items[26].AbItems[1].Ability = Abilities[56];
				Items[26].Knowledge = Knowledge[166];
				Items[26].Rarity = Dictionary.Rarity[2];
				Items[26].Groups[0] = ItemGroups[27];
				Items[26].Groups[1] = ItemGroups[24];
				Items[26].Groups[2] = ItemGroups[0];
				Items[26].Groups[3] = ItemGroups[1];
				Items[26].Groups[4] = ItemGroups[28];
				Items[26].Slot = EquipmentSlots[2];

				Items[27].AbItems[0].Ability = Abilities[15];
				Items[27].AbItems[0].Obj = SkillChecks[14];
				Items[27].AbItems[1].Ability = Abilities[59];
				Items[27].AbItems[2].Ability = Abilities[56];
				Items[27].Knowledge = Knowledge[167];
				Items[27].Rarity = Dictionary.Rarity[3];
				Items[27].Groups[0] = ItemGroups[27];
				Items[27].Groups[1] = ItemGroups[24];
				Items[27].Groups[2] = ItemGroups[0];
				Items[27].Groups[3] = ItemGroups[1];
				Items[27].Groups[4] = ItemGroups[29];
				Items[27].Slot = EquipmentSlots[2];

				// Items 28 to 30 each carry one ability with no Obj. Unlike the other runs, their
				// Legal index climbs with rarity: ItemLegal[0], [1] and [2] go with Rarity[1], [2]
				// and [3].
				Items[28].AbItems[0].Ability = Abilities[67];
				Items[28].Knowledge = Knowledge[168];
				Items[28].Rarity = Dictionary.Rarity[1];
				Items[28].Groups[0] = ItemGroups[27];
				Items[28].Groups[1] = ItemGroups[24];
				Items[28].Groups[2] = ItemGroups[0];
				Items[28].Groups[3] = ItemGroups[1];
				Items[28].Legal = ItemLegal[0];
				Items[28].Slot = EquipmentSlots[8];

				Items[29].AbItems[0].Ability = Abilities[67];
				Items[29].Knowledge = Knowledge[169];
				Items[29].Rarity = Dictionary.Rarity[2];
				Items[29].Groups[0] = ItemGroups[27];
				Items[29].Groups[1] = ItemGroups[24];
				Items[29].Groups[2] = ItemGroups[0];
				Items[29].Groups[3] = ItemGroups[1];
				Items[29].Groups[4] = ItemGroups[28];
				Items[29].Legal = ItemLegal[1];
				Items[29].Slot = EquipmentSlots[8];

				Items[30].AbItems[0].Ability = Abilities[67];
				Items[30].Knowledge = Knowledge[170];
				Items[30].Rarity = Dictionary.Rarity[3];
				Items[30].Groups[0] = ItemGroups[27];
				Items[30].Groups[1] = ItemGroups[24];
				Items[30].Groups[2] = ItemGroups[0];
				Items[30].Groups[3] = ItemGroups[1];
				Items[30].Groups[4] = ItemGroups[29];
				Items[30].Legal = ItemLegal[2];
				Items[30].Slot = EquipmentSlots[8];

				Items[31].AbItems[0].Ability = Abilities[16];
				// Every time Abilities[16] appears in this method it is paired with
				// SkillChecks[11]. Likewise, every Abilities[15] is paired with SkillChecks[14],
				// including Items 25 to 27, 34 to 36 and 88.
				Items[31].AbItems[0].Obj = SkillChecks[11];
				Items[31].AbItems[1].Ability = Abilities[57];
				Items[31].Knowledge = Knowledge[171];
				Items[31].Rarity = Dictionary.Rarity[1];
				Items[31].Groups[0] = ItemGroups[27];
				Items[31].Groups[1] = ItemGroups[24];
				Items[31].Groups[2] = ItemGroups[0];
				Items[31].Groups[3] = ItemGroups[1];
				Items[31].Slot = EquipmentSlots[1];

				Items[32].AbItems[0].Ability = Abilities[16];
				Items[32].AbItems[0].Obj = SkillChecks[11];
				Items[32].AbItems[1].Ability = Abilities[57];
				Items[32].Knowledge = Knowledge[172];
				Items[32].Rarity = Dictionary.Rarity[2];
				Items[32].Groups[0] = ItemGroups[27];
				Items[32].Groups[1] = ItemGroups[24];
				Items[32].Groups[2] = ItemGroups[0];
				Items[32].Groups[3] = ItemGroups[1];
				Items[32].Groups[4] = ItemGroups[28];
				Items[32].Slot = EquipmentSlots[1];

				Items[33].AbItems[0].Ability = Abilities[16];
				Items[33].AbItems[0].Obj = SkillChecks[11];
				Items[33].AbItems[1].Ability = Abilities[57];
				Items[33].Knowledge = Knowledge[173];
				Items[33].Rarity = Dictionary.Rarity[3];
				Items[33].Groups[0] = ItemGroups[27];
				Items[33].Groups[1] = ItemGroups[24];
				Items[33].Groups[2] = ItemGroups[0];
				Items[33].Groups[3] = ItemGroups[29];
				Items[33].Slot = EquipmentSlots[1];

				Items[34].AbItems[0].Ability = Abilities[16];
				Items[34].AbItems[0].Obj = SkillChecks[11];
				// An entry can hold two ability-and-check pairs. Each AbItems element keeps its
				// own Obj, so Items[34] ends with SkillChecks[11] at index 0 and SkillChecks[14]
				// at index 1.
				Items[34].AbItems[1].Ability = Abilities[15];
				Items[34].AbItems[1].Obj = SkillChecks[14];
				Items[34].Knowledge = Knowledge[174];
				Items[34].Rarity = Dictionary.Rarity[1];
				Items[34].Groups[0] = ItemGroups[27];
				Items[34].Groups[1] = ItemGroups[24];
				Items[34].Groups[2] = ItemGroups[0];
				Items[34].Groups[3] = ItemGroups[1];
				Items[34].Legal = ItemLegal[0];
				Items[34].Slot = EquipmentSlots[1];

				Items[35].AbItems[0].Ability = Abilities[16];
				Items[35].AbItems[0].Obj = SkillChecks[11];
				Items[35].AbItems[1].Ability = Abilities[15];
				Items[35].AbItems[1].Obj = SkillChecks[14];
				Items[35].Knowledge = Knowledge[175];
				Items[35].Rarity = Dictionary.Rarity[2];
				Items[35].Groups[0] = ItemGroups[27];
				Items[35].Groups[1] = ItemGroups[24];
				Items[35].Groups[2] = ItemGroups[0];
				Items[35].Groups[3] = ItemGroups[1];
				Items[35].Groups[4] = ItemGroups[28];
				Items[35].Slot = EquipmentSlots[1];

				// Here the unpaired Abilities[70] takes AbItems[0], and the two pairs move to
				// indexes 1 and 2. A given ability therefore sits at different AbItems positions
				// on different entries; compare Items[34], where Abilities[16] is at index 0.
				Items[36].AbItems[0].Ability = Abilities[70];
				Items[36].AbItems[1].Ability = Abilities[15];
				Items[36].AbItems[1].Obj = SkillChecks[14];
				Items[36].AbItems[2].Ability = Abilities[16];
				Items[36].AbItems[2].Obj = SkillChecks[11];
				Items[36].Knowledge = Knowledge[176];
				Items[36].Rarity = Dictionary.Rarity[3];
				Items[36].Groups[0] = ItemGroups[27];
				Items[36].Groups[1] = ItemGroups[24];
				Items[36].Groups[2] = ItemGroups[0];
				Items[36].Groups[3] = ItemGroups[29];
				Items[36].Slot = EquipmentSlots[1];

				// Items 37 to 42 form two runs of three. Each entry carries one ability
				// (Abilities[57] for Items 37 to 39, Abilities[58] for Items 40 to 42), with no
				// Obj and no Legal assignment.
				Items[37].AbItems[0].Ability = Abilities[57];
				Items[37].Knowledge = Knowledge[177];
				Items[37].Rarity = Dictionary.Rarity[1];
				Items[37].Groups[0] = ItemGroups[27];
				Items[37].Groups[1] = ItemGroups[24];
				Items[37].Groups[2] = ItemGroups[0];
				Items[37].Groups[3] = ItemGroups[1];
				Items[37].Slot = EquipmentSlots[10];

				Items[38].AbItems[0].Ability = Abilities[57];
				Items[38].Knowledge = Knowledge[178];
				Items[38].Rarity = Dictionary.Rarity[2];
				Items[38].Groups[0] = ItemGroups[27];
				Items[38].Groups[1] = ItemGroups[24];
				Items[38].Groups[2] = ItemGroups[0];
				Items[38].Groups[3] = ItemGroups[1];
				Items[38].Groups[4] = ItemGroups[28];
				Items[38].Slot = EquipmentSlots[10];

				Items[39].AbItems[0].Ability = Abilities[57];
				Items[39].Knowledge = Knowledge[179];
				Items[39].Rarity = Dictionary.Rarity[3];
				Items[39].Groups[0] = ItemGroups[27];
				Items[39].Groups[1] = ItemGroups[24];
				Items[39].Groups[2] = ItemGroups[0];
				Items[39].Groups[3] = ItemGroups[29];
				Items[39].Slot = EquipmentSlots[10];

				Items[40].AbItems[0].Ability = Abilities[58];
				Items[40].Knowledge = Knowledge[180];
				Items[40].Rarity = Dictionary.Rarity[1];
				Items[40].Groups[0] = ItemGroups[27];
				Items[40].Groups[1] = ItemGroups[24];
				Items[40].Groups[2] = ItemGroups[0];
				Items[40].Groups[3] = ItemGroups[1];
				Items[40].Slot = EquipmentSlots[12];

				Items[41].AbItems[0].Ability = Abilities[58];
				Items[41].Knowledge = Knowledge[181];
				Items[41].Rarity = Dictionary.Rarity[2];
				Items[41].Groups[0] = ItemGroups[27];
				Items[41].Groups[1] = ItemGroups[24];
				Items[41].Groups[2] = ItemGroups[0];
				Items[41].Groups[3] = ItemGroups[1];
				Items[41].Groups[4] = ItemGroups[28];
				Items[41].Slot = EquipmentSlots[12];

				Items[42].AbItems[0].Ability = Abilities[58];
				Items[42].Knowledge = Knowledge[182];
				Items[42].Rarity = Dictionary.Rarity[3];
				Items[42].Groups[0] = ItemGroups[27];
				Items[42].Groups[1] = ItemGroups[24];
				Items[42].Groups[2] = ItemGroups[0];
				Items[42].Groups[3] = ItemGroups[29];
				Items[42].Slot = EquipmentSlots[12];

				// From here to Items[54], Groups[1] is ItemGroups[26]. The AbItems layout still
				// varies by run; this one puts the unpaired Abilities[43] first, then
				// Abilities[30] with SkillChecks[24].
				Items[43].AbItems[0].Ability = Abilities[43];
				Items[43].AbItems[1].Ability = Abilities[30];
				Items[43].AbItems[1].Obj = SkillChecks[24];
				Items[43].Knowledge = Knowledge[183];
				Items[43].Rarity = Dictionary.Rarity[1];
				Items[43].Groups[0] = ItemGroups[27];
				Items[43].Groups[1] = ItemGroups[26];
				Items[43].Groups[2] = ItemGroups[0];
				Items[43].Groups[3] = ItemGroups[1];
				Items[43].Legal = ItemLegal[0];
				Items[43].Slot = EquipmentSlots[4];

				Items[44].AbItems[0].Ability = Abilities[43];
				Items[44].AbItems[1].Ability = Abilities[30];
				Items[44].AbItems[1].Obj = SkillChecks[24];
				Items[44].Knowledge = Knowledge[184];
				Items[44].Rarity = Dictionary.Rarity[2];
				Items[44].Groups[0] = ItemGroups[27];
				Items[44].Groups[1] = ItemGroups[26];
				Items[44].Groups[2] = ItemGroups[0];
				Items[44].Groups[3] = ItemGroups[1];
				Items[44].Groups[4] = ItemGroups[28];
				Items[44].Slot = EquipmentSlots[4];

				Items[45].AbItems[0].Ability = Abilities[43];
				Items[45].AbItems[1].Ability = Abilities[30];
				Items[45].AbItems[1].Obj = SkillChecks[24];
				Items[45].Knowledge = Knowledge[185];
				Items[45].Rarity = Dictionary.Rarity[3];
				Items[45].Groups[0] = ItemGroups[27];
				Items[45].Groups[1] = ItemGroups[26];
				Items[45].Groups[2] = ItemGroups[0];
				Items[45].Groups[3] = ItemGroups[29];
				Items[45].Slot = EquipmentSlots[4];

				// Items 46 to 48 share Abilities[60] and Abilities[43]. Only the Rarity[2] and
				// Rarity[3] entries add the pairs at AbItems[2] and AbItems[3], so those two items
				// need AbItems with at least four elements.
				Items[46].AbItems[0].Ability = Abilities[60];
				Items[46].AbItems[1].Ability = Abilities[43];
				Items[46].Knowledge = Knowledge[186];
				Items[46].Rarity = Dictionary.Rarity[1];
				Items[46].Groups[0] = ItemGroups[27];
				Items[46].Groups[1] = ItemGroups[26];
				Items[46].Groups[2] = ItemGroups[0];
				Items[46].Groups[3] = ItemGroups[1];
				Items[46].Legal = ItemLegal[0];
				Items[46].Slot = EquipmentSlots[4];

				Items[47].AbItems[0].Ability = Abilities[60];
				Items[47].AbItems[1].Ability = Abilities[43];
				Items[47].AbItems[2].Ability = Abilities[10];
				Items[47].AbItems[2].Obj = SkillChecks[20];
				Items[47].AbItems[3].Ability = Abilities[11];
				// Each pair pulls a different SkillChecks element (20 for Abilities[10], 21 for
				// Abilities[11]). Abilities[11] with SkillChecks[21] appears again alone on
				// Items[87].
				Items[47].AbItems[3].Obj = SkillChecks[21];
				Items[47].Knowledge = Knowledge[187];
				Items[47].Rarity = Dictionary.Rarity[2];
				Items[47].Groups[0] = ItemGroups[27];
				Items[47].Groups[1] = ItemGroups[26];
				Items[47].Groups[2] = ItemGroups[0];
				Items[47].Groups[3] = ItemGroups[1];
				Items[47].Groups[4] = ItemGroups[28];
				Items[47].Slot = EquipmentSlots[4];

				Items[48].AbItems[0].Ability = Abilities[60];
				Items[48].AbItems[1].Ability = Abilities[43];
				Items[48].AbItems[2].Ability = Abilities[10];
				Items[48].AbItems[2].Obj = SkillChecks[20];
				Items[48].AbItems[3].Ability = Abilities[11];
				Items[48].AbItems[3].Obj = SkillChecks[21];
				Items[48].Knowledge = Knowledge[188];
				Items[48].Rarity = Dictionary.Rarity[3];
				Items[48].Groups[0] = ItemGroups[27];
				Items[48].Groups[1] = ItemGroups[26];
				Items[48].Groups[2] = ItemGroups[0];
				Items[48].Groups[3] = ItemGroups[29];
				Items[48].Slot = EquipmentSlots[4];

				Items[49].AbItems[0].Ability = Abilities[45];
				// Items 49 to 51 pair Abilities[28] with SkillChecks[8] at AbItems[1], after the
				// unpaired Abilities[45] at index 0. They follow the same Groups and Rarity steps
				// as the runs before.
				Items[49].AbItems[1].Ability = Abilities[28];
				Items[49].AbItems[1].Obj = SkillChecks[8];
				Items[49].Knowledge = Knowledge[189];
				Items[49].Rarity = Dictionary.Rarity[1];
				Items[49].Groups[0] = ItemGroups[27];
				Items[49].Groups[1] = ItemGroups[26];
				Items[49].Groups[2] = ItemGroups[0];
				Items[49].Groups[3] = ItemGroups[1];
				Items[49].Legal = ItemLegal[0];
				Items[49].Slot = EquipmentSlots[5];

				Items[50].AbItems[0].Ability = Abilities[45];
				Items[50].AbItems[1].Ability = Abilities[28];
				Items[50].AbItems[1].Obj = SkillChecks[8];
				Items[50].Knowledge = Knowledge[190];
				Items[50].Rarity = Dictionary.Rarity[2];
				Items[50].Groups[0] = ItemGroups[27];
				Items[50].Groups[1] = ItemGroups[26];
				Items[50].Groups[2] = ItemGroups[0];
				Items[50].Groups[3] = ItemGroups[1];
				Items[50].Groups[4] = ItemGroups[28];
				Items[50].Slot = EquipmentSlots[5];

				Items[51].AbItems[0].Ability = Abilities[45];
				Items[51].AbItems[1].Ability = Abilities[28];
				Items[51].AbItems[1].Obj = SkillChecks[8];
				Items[51].Knowledge = Knowledge[191];
				Items[51].Rarity = Dictionary.Rarity[3];
				Items[51].Groups[0] = ItemGroups[27];
				Items[51].Groups[1] = ItemGroups[26];
				Items[51].Groups[2] = ItemGroups[0];
				Items[51].Groups[3] = ItemGroups[29];
				Items[51].Slot = EquipmentSlots[5];

				Items[52].AbItems[0].Ability = Abilities[43];
				// Abilities[21] with SkillChecks[22] at AbItems[2] here matches the pair at
				// AbItems[1] on Items[86]. The same pairing can therefore sit at different
				// positions on different entries.
				Items[52].AbItems[1].Ability = Abilities[23];
				Items[52].AbItems[1].Obj = SkillChecks[25];
				Items[52].AbItems[2].Ability = Abilities[21];
				Items[52].AbItems[2].Obj = SkillChecks[22];
				Items[52].Knowledge = Knowledge[192];
				Items[52].Rarity = Dictionary.Rarity[1];
				Items[52].Groups[0] = ItemGroups[27];
				Items[52].Groups[1] = ItemGroups[26];
				Items[52].Groups[2] = ItemGroups[0];
				Items[52].Groups[3] = ItemGroups[1];
				Items[52].Slot = EquipmentSlots[4];

				Items[53].AbItems[0].Ability = Abilities[43];
				Items[53].AbItems[1].Ability = Abilities[23];
				Items[53].AbItems[1].Obj = SkillChecks[25];
				Items[53].AbItems[2].Ability = Abilities[21];
				Items[53].AbItems[2].Obj = SkillChecks[22];
				Items[53].Knowledge = Knowledge[193];
				Items[53].Rarity = Dictionary.Rarity[2];
				Items[53].Groups[0] = ItemGroups[27];
				Items[53].Groups[1] = ItemGroups[26];
				Items[53].Groups[2] = ItemGroups[0];
				Items[53].Groups[3] = ItemGroups[1];
				Items[53].Groups[4] = ItemGroups[28];
				Items[53].Slot = EquipmentSlots[4];

				Items[54].AbItems[0].Ability = Abilities[43];
				Items[54].AbItems[1].Ability = Abilities[23];
				Items[54].AbItems[1].Obj = SkillChecks[25];
				Items[54].AbItems[2].Ability = Abilities[21];
				Items[54].AbItems[2].Obj = SkillChecks[22];
				Items[54].Knowledge = Knowledge[194];
				Items[54].Rarity = Dictionary.Rarity[3];
				Items[54].Groups[0] = ItemGroups[27];
				Items[54].Groups[1] = ItemGroups[26];
				Items[54].Groups[2] = ItemGroups[0];
				Items[54].Groups[3] = ItemGroups[29];
				Items[54].Slot = EquipmentSlots[4];

				// Items 55 to 69 use a different set of fields: no AbItems, Slot set to
				// EquipmentSlots[0] where it is set, and a FaceParts list filled from index 0.
				// Their Knowledge index is the item index plus 35 (Items[55] gets Knowledge[90],
				// Items[69] gets Knowledge[104]). Items[55] writes no Groups, so its Groups keep
				// their earlier contents.
				Items[55].Knowledge = Knowledge[90];
				Items[55].Rarity = Dictionary.Rarity[0];
				Items[55].Slot = EquipmentSlots[0];
				Items[55].FaceParts[0] = FaceParts[77];
				Items[55].FaceParts[1] = FaceParts[52];

				Items[56].Knowledge = Knowledge[91];
				Items[56].Rarity = Dictionary.Rarity[1];
				// Every entry in Items 56 to 69 puts ItemGroups[23] at Groups[0] and writes no
				// other group position.
				Items[56].Groups[0] = ItemGroups[23];
				Items[56].Slot = EquipmentSlots[0];
				Items[56].FaceParts[0] = FaceParts[58];
				Items[56].FaceParts[1] = FaceParts[49];

				Items[57].Knowledge = Knowledge[92];
				Items[57].Rarity = Dictionary.Rarity[0];
				Items[57].Groups[0] = ItemGroups[23];
				Items[57].Slot = EquipmentSlots[0];
				Items[57].FaceParts[0] = FaceParts[68];
				Items[57].FaceParts[1] = FaceParts[78];

				Items[58].Knowledge = Knowledge[93];
				Items[58].Rarity = Dictionary.Rarity[2];
				Items[58].Groups[0] = ItemGroups[23];
				Items[58].Slot = EquipmentSlots[0];
				Items[58].FaceParts[0] = FaceParts[80];
				Items[58].FaceParts[1] = FaceParts[53];

				Items[59].Knowledge = Knowledge[94];
				Items[59].Rarity = Dictionary.Rarity[0];
				Items[59].Groups[0] = ItemGroups[23];
				Items[59].Slot = EquipmentSlots[0];
				Items[59].FaceParts[0] = FaceParts[63];
				Items[59].FaceParts[1] = FaceParts[62];
				// The number of FaceParts written varies from one, for Items 64 to 67, to seven,
				// for Items[62]. Positions past the last one written are not cleared by this
				// method.
				Items[59].FaceParts[2] = FaceParts[65];

				Items[60].Knowledge = Knowledge[95];
				Items[60].Rarity = Dictionary.Rarity[1];
				Items[60].Groups[0] = ItemGroups[23];
				Items[60].Slot = EquipmentSlots[0];
				Items[60].FaceParts[0] = FaceParts[59];
				Items[60].FaceParts[1] = FaceParts[60];
				Items[60].FaceParts[2] = FaceParts[70];
				Items[60].FaceParts[3] = FaceParts[69];

				Items[61].Knowledge = Knowledge[96];
				Items[61].Rarity = Dictionary.Rarity[2];
				Items[61].Groups[0] = ItemGroups[23];
				Items[61].Slot = EquipmentSlots[0];
				Items[61].FaceParts[0] = FaceParts[73];
				Items[61].FaceParts[1] = FaceParts[75];
				Items[61].FaceParts[2] = FaceParts[50];
				// FaceParts[199] lies far above the other FaceParts indexes used here, which run
				// from 49 to 92. The FaceParts collection therefore needs at least 200 elements,
				// or this line throws and every later entry is skipped.
				Items[61].FaceParts[3] = FaceParts[199];
				Items[61].FaceParts[4] = FaceParts[83];
				Items[61].FaceParts[5] = FaceParts[74];

				Items[62].Knowledge = Knowledge[97];
				Items[62].Rarity = Dictionary.Rarity[2];
				Items[62].Groups[0] = ItemGroups[23];
				Items[62].Slot = EquipmentSlots[0];
				Items[62].FaceParts[0] = FaceParts[71];
				Items[62].FaceParts[1] = FaceParts[66];
				Items[62].FaceParts[2] = FaceParts[91];
				Items[62].FaceParts[3] = FaceParts[92];
				Items[62].FaceParts[4] = FaceParts[79];
				Items[62].FaceParts[5] = FaceParts[72];
				// Items[62] writes FaceParts up to index 6, the highest here, so its per-item
				// FaceParts array needs at least seven elements.
				Items[62].FaceParts[6] = FaceParts[81];

				Items[63].Knowledge = Knowledge[98];
				Items[63].Rarity = Dictionary.Rarity[1];
				Items[63].Groups[0] = ItemGroups[23];
				Items[63].Slot = EquipmentSlots[0];
				Items[63].FaceParts[0] = FaceParts[76];
				Items[63].FaceParts[1] = FaceParts[51];

				Items[64].Knowledge = Knowledge[99];
				Items[64].Rarity = Dictionary.Rarity[0];
				Items[64].Groups[0] = ItemGroups[23];
				Items[64].Slot = EquipmentSlots[0];
				Items[64].FaceParts[0] = FaceParts[64];

				Items[65].Knowledge = Knowledge[100];
				Items[65].Rarity = Dictionary.Rarity[1];
				Items[65].Groups[0] = ItemGroups[23];
				Items[65].Slot = EquipmentSlots[0];
				Items[65].FaceParts[0] = FaceParts[67];

				Items[66].Knowledge = Knowledge[101];
				Items[66].Rarity = Dictionary.Rarity[0];
				Items[66].Groups[0] = ItemGroups[23];
				Items[66].Slot = EquipmentSlots[0];
				Items[66].FaceParts[0] = FaceParts[57];

				Items[67].Knowledge = Knowledge[102];
				Items[67].Rarity = Dictionary.Rarity[1];
				Items[67].Groups[0] = ItemGroups[23];
				Items[67].Slot = EquipmentSlots[0];
				Items[67].FaceParts[0] = FaceParts[54];

				Items[68].Knowledge = Knowledge[103];
				Items[68].Rarity = Dictionary.Rarity[2];
				Items[68].Groups[0] = ItemGroups[23];
				// No Slot line appears for Items[68], unlike the entries around it, so
				// Items[68].Slot keeps whatever value it had when the method started.
				Items[68].FaceParts[0] = FaceParts[55];
				Items[68].FaceParts[1] = FaceParts[84];
				Items[68].FaceParts[2] = FaceParts[82];
				Items[68].FaceParts[3] = FaceParts[85];

				Items[69].Knowledge = Knowledge[104];
				Items[69].Rarity = Dictionary.Rarity[3];
				Items[69].Groups[0] = ItemGroups[23];
				Items[69].Slot = EquipmentSlots[0];
				Items[69].FaceParts[0] = FaceParts[86];
				Items[69].FaceParts[1] = FaceParts[56];

				// Items 70 to 75 switch to ingredient fields: StableIngredientProps and Biomes,
				// both filled by position from index 0. Their Knowledge indexes are not
				// consecutive: 61, 63, 64, 66, 62 and 67 in item order.
				Items[70].Knowledge = Knowledge[61];
				Items[70].Rarity = Dictionary.Rarity[0];
				Items[70].Groups[0] = ItemGroups[34];
				Items[70].Legal = ItemLegal[0];
				Items[70].StableIngredientProps[0] = IngredientProperty[0];
				// Biomes order differs between entries: Items[70] lists Biomes[2] before
				// Biomes[1], and Items[71] lists them the other way round. This method writes
				// exactly the order shown.
				Items[70].Biomes[0] = Biomes[2];
				Items[70].Biomes[1] = Biomes[1];

				Items[71].Knowledge = Knowledge[63];
				Items[71].Rarity = Dictionary.Rarity[2];
				Items[71].Groups[0] = ItemGroups[34];
				Items[71].Legal = ItemLegal[0];
				Items[71].StableIngredientProps[0] = IngredientProperty[2];
				Items[71].Biomes[0] = Biomes[1];
				Items[71].Biomes[1] = Biomes[2];

				Items[72].Knowledge = Knowledge[64];
				Items[72].Rarity = Dictionary.Rarity[1];
				Items[72].Groups[0] = ItemGroups[34];
				Items[72].Legal = ItemLegal[0];
				Items[72].StableIngredientProps[0] = IngredientProperty[2];
				Items[72].Biomes[0] = Biomes[0];
				Items[72].Biomes[1] = Biomes[2];
				Items[72].Biomes[2] = Biomes[1];
				Items[72].Biomes[3] = Biomes[4];

				// Items[73] writes no Biomes and Items[74] writes only Biomes[0], so later
				// positions in those arrays keep their earlier contents. Items[73] and Items[75]
				// also add ItemGroups[0] as a second group.
				Items[73].Knowledge = Knowledge[66];
				Items[73].Rarity = Dictionary.Rarity[2];
				Items[73].Groups[0] = ItemGroups[34];
				Items[73].Groups[1] = ItemGroups[0];
				Items[73].Legal = ItemLegal[0];
				Items[73].StableIngredientProps[0] = IngredientProperty[2];
				Items[73].StableIngredientProps[1] = IngredientProperty[1];

				Items[74].Knowledge = Knowledge[62];
				Items[74].Rarity = Dictionary.Rarity[3];
				Items[74].Groups[0] = ItemGroups[34];
				Items[74].Legal = ItemLegal[0];
				Items[74].StableIngredientProps[0] = IngredientProperty[0];
				Items[74].StableIngredientProps[1] = IngredientProperty[1];
				Items[74].Biomes[0] = Biomes[1];

				// Items[75] sets no Legal, unlike Items 70 to 74, so its Legal keeps the value it
				// held before the call.
				Items[75].Knowledge = Knowledge[67];
				Items[75].Rarity = Dictionary.Rarity[1];
				Items[75].Groups[0] = ItemGroups[34];
				Items[75].Groups[1] = ItemGroups[0];
				Items[75].StableIngredientProps[0] = IngredientProperty[1];
				Items[75].Biomes[0] = Biomes[4];
				Items[75].Biomes[1] = Biomes[0];
				Items[75].Biomes[2] = Biomes[6];

				// Items 76 to 91 open with ItemGroups[10], then one of ItemGroups[8], [9] or [7],
				// then ItemGroups[1] and [0]. The fifth group varies among [11], [13], [14] and
				// [15]. Entries that fill Groups[5] need a per-item Groups array of at least six
				// elements.
				Items[76].AbItems[0].Ability = Abilities[89];
				Items[76].Knowledge = Knowledge[122];
				Items[76].Rarity = Dictionary.Rarity[1];
				Items[76].Groups[0] = ItemGroups[10];
				Items[76].Groups[1] = ItemGroups[8];
				Items[76].Groups[2] = ItemGroups[1];
				Items[76].Groups[3] = ItemGroups[0];
				Items[76].Groups[4] = ItemGroups[11];
				Items[76].Groups[5] = ItemGroups[16];
				Items[76].Legal = ItemLegal[0];

				Items[77].AbItems[0].Ability = Abilities[89];
				Items[77].Knowledge = Knowledge[127];
				Items[77].Rarity = Dictionary.Rarity[1];
				Items[77].Groups[0] = ItemGroups[10];
				Items[77].Groups[1] = ItemGroups[9];
				Items[77].Groups[2] = ItemGroups[1];
				Items[77].Groups[3] = ItemGroups[0];
				Items[77].Groups[4] = ItemGroups[11];
				Items[77].Groups[5] = ItemGroups[16];

				Items[78].AbItems[0].Ability = Abilities[89];
				Items[78].Knowledge = Knowledge[128];
				Items[78].Rarity = Dictionary.Rarity[3];
				Items[78].Groups[0] = ItemGroups[10];
				Items[78].Groups[1] = ItemGroups[9];
				Items[78].Groups[2] = ItemGroups[1];
				Items[78].Groups[3] = ItemGroups[0];
				Items[78].Groups[4] = ItemGroups[11];
				Items[78].Groups[5] = ItemGroups[16];

				Items[79].AbItems[0].Ability = Abilities[88];
				Items[79].Knowledge = Knowledge[125];
				Items[79].Rarity = Dictionary.Rarity[1];
				Items[79].Groups[0] = ItemGroups[10];
				Items[79].Groups[1] = ItemGroups[9];
				Items[79].Groups[2] = ItemGroups[1];
				Items[79].Groups[3] = ItemGroups[0];
				Items[79].Groups[4] = ItemGroups[14];
				Items[79].Groups[5] = ItemGroups[16];
				Items[79].Legal = ItemLegal[0];

				// Entries with ItemGroups[15] in the fifth position (Items 80 and 84 to 88) never
				// write Groups[5]. Every other entry in Items 76 to 91 puts ItemGroups[16] there.
				Items[80].AbItems[0].Ability = Abilities[24];
				Items[80].AbItems[0].Obj = SkillChecks[7];
				Items[80].AbItems[1].Ability = Abilities[25];
				Items[80].AbItems[1].Obj = SkillChecks[4];
				Items[80].Knowledge = Knowledge[123];
				Items[80].Rarity = Dictionary.Rarity[1];
				Items[80].Groups[0] = ItemGroups[10];
				Items[80].Groups[1] = ItemGroups[9];
				Items[80].Groups[2] = ItemGroups[1];
				Items[80].Groups[3] = ItemGroups[0];
				Items[80].Groups[4] = ItemGroups[15];

				// Knowledge in Items 76 to 91 runs from 122 to 137 but not in item order. For
				// example, Items[81] uses Knowledge[130] while Items[82] uses Knowledge[124].
				Items[81].AbItems[0].Ability = Abilities[86];
				Items[81].Knowledge = Knowledge[130];
				Items[81].Rarity = Dictionary.Rarity[1];
				Items[81].Groups[0] = ItemGroups[10];
				Items[81].Groups[1] = ItemGroups[8];
				Items[81].Groups[2] = ItemGroups[1];
				Items[81].Groups[3] = ItemGroups[0];
				Items[81].Groups[4] = ItemGroups[13];
				Items[81].Groups[5] = ItemGroups[16];

				Items[82].AbItems[0].Ability = Abilities[86];
				Items[82].Knowledge = Knowledge[124];
				Items[82].Rarity = Dictionary.Rarity[2];
				Items[82].Groups[0] = ItemGroups[10];
				Items[82].Groups[1] = ItemGroups[9];
				Items[82].Groups[2] = ItemGroups[1];
				Items[82].Groups[3] = ItemGroups[0];
				Items[82].Groups[4] = ItemGroups[13];
				Items[82].Groups[5] = ItemGroups[16];

				Items[83].AbItems[0].Ability = Abilities[86];
				Items[83].Knowledge = Knowledge[129];
				Items[83].Rarity = Dictionary.Rarity[3];
				Items[83].Groups[0] = ItemGroups[10];
				Items[83].Groups[1] = ItemGroups[9];
				Items[83].Groups[2] = ItemGroups[1];
				Items[83].Groups[3] = ItemGroups[0];
				Items[83].Groups[4] = ItemGroups[13];
				Items[83].Groups[5] = ItemGroups[16];

				Items[84].AbItems[0].Ability = Abilities[68];
				Items[84].AbItems[1].Ability = Abilities[74];
				Items[84].Knowledge = Knowledge[126];
				Items[84].Rarity = Dictionary.Rarity[2];
				Items[84].Groups[0] = ItemGroups[10];
				Items[84].Groups[1] = ItemGroups[9];
				Items[84].Groups[2] = ItemGroups[1];
				Items[84].Groups[3] = ItemGroups[0];
				Items[84].Groups[4] = ItemGroups[15];

				Items[85].AbItems[0].Ability = Abilities[14];
				Items[85].AbItems[0].Obj = SkillChecks[17];
				Items[85].AbItems[1].Ability = Abilities[48];
				Items[85].Knowledge = Knowledge[131];
				Items[85].Rarity = Dictionary.Rarity[2];
				Items[85].Groups[0] = ItemGroups[10];
				Items[85].Groups[1] = ItemGroups[9];
				Items[85].Groups[2] = ItemGroups[1];
				Items[85].Groups[3] = ItemGroups[0];
				Items[85].Groups[4] = ItemGroups[15];

				Items[86].AbItems[0].Ability = Abilities[44];
				Items[86].AbItems[1].Ability = Abilities[21];
				Items[86].AbItems[1].Obj = SkillChecks[22];
				Items[86].AbItems[2].Ability = Abilities[47];
				Items[86].Knowledge = Knowledge[132];
				Items[86].Rarity = Dictionary.Rarity[3];
				Items[86].Groups[0] = ItemGroups[10];
				Items[86].Groups[1] = ItemGroups[9];
				Items[86].Groups[2] = ItemGroups[1];
				Items[86].Groups[3] = ItemGroups[0];
				Items[86].Groups[4] = ItemGroups[15];

				Items[87].AbItems[0].Ability = Abilities[11];
				Items[87].AbItems[0].Obj = SkillChecks[21];
				Items[87].Knowledge = Knowledge[133];
				Items[87].Rarity = Dictionary.Rarity[3];
				Items[87].Groups[0] = ItemGroups[10];
				// Items 87 and 88 use ItemGroups[7] at Groups[1] where their neighbours use
				// ItemGroups[8] or [9]. Each carries a single ability-and-check pair.
				Items[87].Groups[1] = ItemGroups[7];
				Items[87].Groups[2] = ItemGroups[1];
				Items[87].Groups[3] = ItemGroups[0];
				Items[87].Groups[4] = ItemGroups[15];

				Items[88].AbItems[0].Ability = Abilities[15];
				Items[88].AbItems[0].Obj = SkillChecks[14];
				Items[88].Knowledge = Knowledge[134];
				Items[88].Rarity = Dictionary.Rarity[1];
				Items[88].Groups[0] = ItemGroups[10];
				Items[88].Groups[1] = ItemGroups[7];
				Items[88].Groups[2] = ItemGroups[1];
				Items[88].Groups[3] = ItemGroups[0];
				Items[88].Groups[4] = ItemGroups[15];

				// Items 89, 90 and 91 each take a different ability (Abilities[92], [93] and [94])
				// while their Rarity index steps 1, 2 and 3. Their groups are identical.
				Items[89].AbItems[0].Ability = Abilities[92];
				Items[89].Knowledge = Knowledge[135];
				Items[89].Rarity = Dictionary.Rarity[1];
				Items[89].Groups[0] = ItemGroups[10];
				Items[89].Groups[1] = ItemGroups[9];
				Items[89].Groups[2] = ItemGroups[1];
				Items[89].Groups[3] = ItemGroups[0];
				Items[89].Groups[4] = ItemGroups[14];
				Items[89].Groups[5] = ItemGroups[16];

				Items[90].AbItems[0].Ability = Abilities[93];
				Items[90].Knowledge = Knowledge[136];
				Items[90].Rarity = Dictionary.Rarity[2];
				Items[90].Groups[0] = ItemGroups[10];
				Items[90].Groups[1] = ItemGroups[9];
				Items[90].Groups[2] = ItemGroups[1];
				Items[90].Groups[3] = ItemGroups[0];
				Items[90].Groups[4] = ItemGroups[14];
				Items[90].Groups[5] = ItemGroups[16];

				Items[91].AbItems[0].Ability = Abilities[94];
				Items[91].Knowledge = Knowledge[137];
				Items[91].Rarity = Dictionary.Rarity[3];
				Items[91].Groups[0] = ItemGroups[10];
				Items[91].Groups[1] = ItemGroups[9];
				Items[91].Groups[2] = ItemGroups[1];
				Items[91].Groups[3] = ItemGroups[0];
				Items[91].Groups[4] = ItemGroups[14];
				Items[91].Groups[5] = ItemGroups[16];

				// Items 92 to 99 all start with Abilities[75] and end with Abilities[79], with any
				// other abilities placed between. The last position therefore moves from
				// AbItems[1] on Items 92 and 93 to AbItems[4] on Items[97].
				Items[92].AbItems[0].Ability = Abilities[75];
				Items[92].AbItems[1].Ability = Abilities[79];
				Items[92].Knowledge = Knowledge[138];
				Items[92].Rarity = Dictionary.Rarity[0];
				Items[92].Groups[0] = ItemGroups[6];
				Items[92].Groups[1] = ItemGroups[4];
				Items[92].Legal = ItemLegal[0];

				Items[93].AbItems[0].Ability = Abilities[75];
				Items[93].AbItems[1].Ability = Abilities[79];
				Items[93].Knowledge = Knowledge[139];
				Items[93].Rarity = Dictionary.Rarity[1];
				Items[93].Groups[0] = ItemGroups[6];
				Items[93].Groups[1] = ItemGroups[4];
				Items[93].Legal = ItemLegal[0];

				Items[94].AbItems[0].Ability = Abilities[75];
				Items[94].AbItems[1].Ability = Abilities[76];
				Items[94].AbItems[2].Ability = Abilities[77];
				// Obj receives a Conditions element here instead of a SkillChecks one. Both kinds
				// of assignment compile, so the declared type of Obj accepts both, and code that
				// needs the specific kind has to check it.
				Items[94].AbItems[2].Obj = Conditions[42];
				Items[94].AbItems[3].Ability = Abilities[79];
				Items[94].Knowledge = Knowledge[140];
				Items[94].Rarity = Dictionary.Rarity[1];
				Items[94].Groups[0] = ItemGroups[6];
				Items[94].Groups[1] = ItemGroups[4];
				Items[94].Legal = ItemLegal[0];

				Items[95].AbItems[0].Ability = Abilities[75];
				Items[95].AbItems[1].Ability = Abilities[77];
				Items[95].AbItems[1].Obj = Conditions[43];
				Items[95].AbItems[2].Ability = Abilities[79];
				Items[95].Knowledge = Knowledge[141];
				Items[95].Rarity = Dictionary.Rarity[2];
				Items[95].Groups[0] = ItemGroups[6];
				Items[95].Groups[1] = ItemGroups[4];
				Items[95].Legal = ItemLegal[0];

				Items[96].AbItems[0].Ability = Abilities[75];
				Items[96].AbItems[1].Ability = Abilities[72];
				Items[96].AbItems[2].Ability = Abilities[79];
				Items[96].Knowledge = Knowledge[142];
				Items[96].Rarity = Dictionary.Rarity[2];
				Items[96].Groups[0] = ItemGroups[6];
				Items[96].Groups[1] = ItemGroups[4];
				Items[96].Legal = ItemLegal[0];

				Items[97].AbItems[0].Ability = Abilities[75];
				Items[97].AbItems[1].Ability = Abilities[72];
				Items[97].AbItems[2].Ability = Abilities[76];
				Items[97].AbItems[3].Ability = Abilities[77];
				// Items[97] fills AbItems up to index 4, the highest in this method, so its
				// per-item AbItems needs at least five elements.
				Items[97].AbItems[3].Obj = Conditions[43];
				Items[97].AbItems[4].Ability = Abilities[79];
				Items[97].Knowledge = Knowledge[143];
				Items[97].Rarity = Dictionary.Rarity[3];
				Items[97].Groups[0] = ItemGroups[6];
				Items[97].Groups[1] = ItemGroups[4];
				Items[97].Legal = ItemLegal[0];

				Items[98].AbItems[0].Ability = Abilities[75];
				Items[98].AbItems[1].Ability = Abilities[78];
				// Abilities[78] is paired with Conditions[65] on both Items 98 and 99.
				// Abilities[77] is not tied to one condition: Items[94] pairs it with
				// Conditions[42], and Items 95, 97 and 98 pair it with Conditions[43].
				Items[98].AbItems[1].Obj = Conditions[65];
				Items[98].AbItems[2].Ability = Abilities[77];
				Items[98].AbItems[2].Obj = Conditions[43];
				Items[98].AbItems[3].Ability = Abilities[79];
				Items[98].Knowledge = Knowledge[145];
				Items[98].Rarity = Dictionary.Rarity[2];
				Items[98].Groups[0] = ItemGroups[6];
				// Items 98 and 99 swap ItemGroups[4] for ItemGroups[3] and add ItemGroups[0].
				// Their Knowledge indexes are reversed relative to item order: Items[98] gets 145,
				// Items[99] gets 144.
				Items[98].Groups[1] = ItemGroups[3];
				Items[98].Groups[2] = ItemGroups[0];
				Items[98].Legal = ItemLegal[0];

				Items[99].AbItems[0].Ability = Abilities[75];
				Items[99].AbItems[1].Ability = Abilities[78];
				Items[99].AbItems[1].Obj = Conditions[65];
				Items[99].AbItems[2].Ability = Abilities[79];
				Items[99].Knowledge = Knowledge[144];
				Items[99].Rarity = Dictionary.Rarity[1];
				Items[99].Groups[0] = ItemGroups[6];
				Items[99].Groups[1] = ItemGroups[3];
				Items[99].Groups[2] = ItemGroups[0];

				// Items 100 to 103 are Rarity[0] entries that share ItemGroups[5] and [36],
				// ItemLegal[0] and IngredientProperty[7]. They differ only in Knowledge and
				// Biomes. Items 101 and 103 list the same five Biomes in different orders, so
				// per-item Biomes need at least five elements.
				Items[100].Knowledge = Knowledge[146];
				Items[100].Rarity = Dictionary.Rarity[0];
				Items[100].Groups[0] = ItemGroups[5];
				Items[100].Groups[1] = ItemGroups[36];
				Items[100].Legal = ItemLegal[0];
				Items[100].StableIngredientProps[0] = IngredientProperty[7];
				Items[100].Biomes[0] = Biomes[6];

				Items[101].Knowledge = Knowledge[147];
				Items[101].Rarity = Dictionary.Rarity[0];
				Items[101].Groups[0] = ItemGroups[5];
				Items[101].Groups[1] = ItemGroups[36];
				Items[101].Legal = ItemLegal[0];
				Items[101].StableIngredientProps[0] = IngredientProperty[7];
				Items[101].Biomes[0] = Biomes[0];
				Items[101].Biomes[1] = Biomes[1];
				Items[101].Biomes[2] = Biomes[2];
				Items[101].Biomes[3] = Biomes[3];
				Items[101].Biomes[4] = Biomes[4];

				Items[102].Knowledge = Knowledge[148];
				Items[102].Rarity = Dictionary.Rarity[0];
				Items[102].Groups[0] = ItemGroups[5];
				Items[102].Groups[1] = ItemGroups[36];
				Items[102].Legal = ItemLegal[0];
				Items[102].StableIngredientProps[0] = IngredientProperty[7];
				Items[102].Biomes[0] = Biomes[9];
				Items[102].Biomes[1] = Biomes[8];
				Items[102].Biomes[2] = Biomes[10];

				Items[103].Knowledge = Knowledge[149];
				Items[103].Rarity = Dictionary.Rarity[0];
				Items[103].Groups[0] = ItemGroups[5];
				Items[103].Groups[1] = ItemGroups[36];
				Items[103].Legal = ItemLegal[0];
				Items[103].StableIngredientProps[0] = IngredientProperty[7];
				Items[103].Biomes[0] = Biomes[0];
				Items[103].Biomes[1] = Biomes[2];
				Items[103].Biomes[2] = Biomes[1];
				Items[103].Biomes[3] = Biomes[4];
				Items[103].Biomes[4] = Biomes[3];

				Items[104].Knowledge = Knowledge[150];
				Items[104].Rarity = Dictionary.Rarity[1];
				// Groups order is not fixed across entries. Items[104] puts ItemGroups[35] first,
				// and Items 105 to 108 list ItemGroups[36] before [5], the reverse of Items 100 to
				// 103. Items[104] writes no Biomes.
				Items[104].Groups[0] = ItemGroups[35];
				Items[104].Groups[1] = ItemGroups[5];
				Items[104].Groups[2] = ItemGroups[36];
				Items[104].Legal = ItemLegal[0];
				Items[104].StableIngredientProps[0] = IngredientProperty[7];
				Items[104].StableIngredientProps[1] = IngredientProperty[10];

				Items[105].Knowledge = Knowledge[151];
				Items[105].Rarity = Dictionary.Rarity[2];
				Items[105].Groups[0] = ItemGroups[36];
				Items[105].Groups[1] = ItemGroups[5];
				Items[105].Legal = ItemLegal[0];
				Items[105].StableIngredientProps[0] = IngredientProperty[16];
				Items[105].Biomes[0] = Biomes[1];
				Items[105].Biomes[1] = Biomes[2];
				Items[105].Biomes[2] = Biomes[4];

				Items[106].Knowledge = Knowledge[152];
				Items[106].Rarity = Dictionary.Rarity[2];
				Items[106].Groups[0] = ItemGroups[36];
				Items[106].Groups[1] = ItemGroups[5];
				Items[106].Legal = ItemLegal[0];
				Items[106].StableIngredientProps[0] = IngredientProperty[16];
				Items[106].Biomes[0] = Biomes[9];

				// Items[107] is the only entry in Items 100 to 108 with an ability. Abilities[95]
				// appears again, also without an Obj, on Items[129].
				Items[107].AbItems[0].Ability = Abilities[95];
				Items[107].Knowledge = Knowledge[153];
				Items[107].Rarity = Dictionary.Rarity[2];
				Items[107].Groups[0] = ItemGroups[36];
				Items[107].Groups[1] = ItemGroups[5];
				Items[107].Legal = ItemLegal[0];
				Items[107].StableIngredientProps[0] = IngredientProperty[16];
				Items[107].Biomes[0] = Biomes[0];

				Items[108].Knowledge = Knowledge[154];
				Items[108].Rarity = Dictionary.Rarity[1];
				Items[108].Groups[0] = ItemGroups[36];
				Items[108].Groups[1] = ItemGroups[5];
				Items[108].Legal = ItemLegal[0];
				// IngredientRarity takes elements from the same Dictionary.Rarity collection as
				// Rarity, so both fields hold values of one type. Entries write one to three of
				// them; Items 121, 124, 125 and 129 write three, so that per-item array needs at
				// least three elements.
				Items[108].IngredientRarity[0] = Dictionary.Rarity[1];
				Items[108].StableIngredientProps[0] = IngredientProperty[7];

				// Items 109 to 130 use Knowledge 68 to 89, but not in item order. Items[112] gets
				// Knowledge[71], Items[113] gets Knowledge[73], and Items[116] gets Knowledge[72].
				Items[109].Knowledge = Knowledge[68];
				Items[109].Rarity = Dictionary.Rarity[1];
				Items[109].Groups[0] = ItemGroups[30];
				Items[109].Groups[1] = ItemGroups[35];
				Items[109].Groups[2] = ItemGroups[36];
				Items[109].Groups[3] = ItemGroups[2];
				Items[109].Legal = ItemLegal[0];
				Items[109].StableIngredientProps[0] = IngredientProperty[9];
				Items[109].StableIngredientProps[1] = IngredientProperty[8];
				Items[109].Biomes[0] = Biomes[6];

				Items[110].Knowledge = Knowledge[69];
				Items[110].Rarity = Dictionary.Rarity[0];
				// Items[110] sets neither Legal nor IngredientRarity, so both keep their earlier
				// values. It also puts ItemGroups[34] before ItemGroups[30], unlike the entries
				// that follow.
				Items[110].Groups[0] = ItemGroups[34];
				Items[110].Groups[1] = ItemGroups[30];
				Items[110].StableIngredientProps[0] = IngredientProperty[1];
				Items[110].Biomes[0] = Biomes[0];
				Items[110].Biomes[1] = Biomes[6];
				Items[110].Biomes[2] = Biomes[1];

				Items[111].Knowledge = Knowledge[70];
				Items[111].Rarity = Dictionary.Rarity[1];
				Items[111].Groups[0] = ItemGroups[36];
				Items[111].Groups[1] = ItemGroups[1];
				Items[111].Legal = ItemLegal[0];
				Items[111].IngredientRarity[0] = Dictionary.Rarity[1];
				Items[111].StableIngredientProps[0] = IngredientProperty[8];
				Items[111].Biomes[0] = Biomes[3];
				Items[111].Biomes[1] = Biomes[1];

				// This dish has no StableIngredientProps entry, so that array keeps its earlier
				// contents. The same holds for Items 116, 118, 119, 121, 125 and 128.
				Items[112].Knowledge = Knowledge[71];
				Items[112].Rarity = Dictionary.Rarity[1];
				Items[112].Groups[0] = ItemGroups[30];
				Items[112].Groups[1] = ItemGroups[35];
				Items[112].Legal = ItemLegal[0];
				Items[112].IngredientRarity[0] = Dictionary.Rarity[1];
				Items[112].IngredientRarity[1] = Dictionary.Rarity[1];
				Items[112].Biomes[0] = Biomes[0];
				Items[112].Biomes[1] = Biomes[1];

				Items[113].Knowledge = Knowledge[73];
				Items[113].Rarity = Dictionary.Rarity[1];
				Items[113].Groups[0] = ItemGroups[30];
				Items[113].Groups[1] = ItemGroups[35];
				Items[113].Legal = ItemLegal[0];
				Items[113].IngredientRarity[0] = Dictionary.Rarity[1];
				Items[113].StableIngredientProps[0] = IngredientProperty[9];
				Items[113].Biomes[0] = Biomes[2];
				Items[113].Biomes[1] = Biomes[1];

				Items[114].Knowledge = Knowledge[74];
				Items[114].Rarity = Dictionary.Rarity[1];
				Items[114].Groups[0] = ItemGroups[30];
				Items[114].Groups[1] = ItemGroups[35];
				Items[114].Legal = ItemLegal[0];
				Items[114].IngredientRarity[0] = Dictionary.Rarity[1];
				Items[114].StableIngredientProps[0] = IngredientProperty[12];
				Items[114].Biomes[0] = Biomes[2];
				Items[114].Biomes[1] = Biomes[1];

				Items[115].Knowledge = Knowledge[75];
				Items[115].Rarity = Dictionary.Rarity[1];
				Items[115].Groups[0] = ItemGroups[30];
				Items[115].Groups[1] = ItemGroups[35];
				Items[115].Legal = ItemLegal[0];
				Items[115].IngredientRarity[0] = Dictionary.Rarity[1];
				Items[115].IngredientRarity[1] = Dictionary.Rarity[1];
				Items[115].StableIngredientProps[0] = IngredientProperty[19];
				Items[115].Biomes[0] = Biomes[4];
				Items[115].Biomes[1] = Biomes[1];

				Items[116].Knowledge = Knowledge[72];
				Items[116].Rarity = Dictionary.Rarity[1];
				Items[116].Groups[0] = ItemGroups[30];
				Items[116].Groups[1] = ItemGroups[35];
				Items[116].Legal = ItemLegal[0];
				Items[116].IngredientRarity[0] = Dictionary.Rarity[1];
				Items[116].IngredientRarity[1] = Dictionary.Rarity[1];
				Items[116].Biomes[0] = Biomes[0];
				Items[116].Biomes[1] = Biomes[2];
				Items[116].Biomes[2] = Biomes[1];

				Items[117].Knowledge = Knowledge[76];
				Items[117].Rarity = Dictionary.Rarity[1];
				Items[117].Groups[0] = ItemGroups[30];
				Items[117].Groups[1] = ItemGroups[35];
				Items[117].Groups[2] = ItemGroups[2];
				Items[117].Legal = ItemLegal[0];
				Items[117].IngredientRarity[0] = Dictionary.Rarity[1];
				Items[117].StableIngredientProps[0] = IngredientProperty[13];
				Items[117].Biomes[0] = Biomes[2];
				Items[117].Biomes[1] = Biomes[3];
				Items[117].Biomes[2] = Biomes[9];
				Items[117].Biomes[3] = Biomes[1];

				Items[118].Knowledge = Knowledge[78];
				Items[118].Rarity = Dictionary.Rarity[1];
				Items[118].Groups[0] = ItemGroups[30];
				Items[118].Groups[1] = ItemGroups[35];
				// Within Items 109 to 130, ItemLegal[1] is used by Items 118, 119, 122, 123, 126
				// and 130, and ItemLegal[2] only by Items[128]. Every other entry in that range
				// either uses ItemLegal[0] or writes no Legal.
				Items[118].Legal = ItemLegal[1];
				Items[118].IngredientRarity[0] = Dictionary.Rarity[1];
				Items[118].IngredientRarity[1] = Dictionary.Rarity[1];
				Items[118].Biomes[0] = Biomes[2];
				Items[118].Biomes[1] = Biomes[1];

				Items[119].Knowledge = Knowledge[77];
				Items[119].Rarity = Dictionary.Rarity[1];
				Items[119].Groups[0] = ItemGroups[30];
				Items[119].Groups[1] = ItemGroups[35];
				Items[119].Legal = ItemLegal[1];
				Items[119].IngredientRarity[0] = Dictionary.Rarity[1];
				Items[119].IngredientRarity[1] = Dictionary.Rarity[1];
				Items[119].Biomes[0] = Biomes[0];
				Items[119].Biomes[1] = Biomes[1];

				Items[120].Knowledge = Knowledge[80];
				Items[120].Rarity = Dictionary.Rarity[2];
				Items[120].Groups[0] = ItemGroups[30];
				Items[120].Groups[1] = ItemGroups[35];
				Items[120].Groups[2] = ItemGroups[2];
				Items[120].Legal = ItemLegal[0];
				Items[120].IngredientRarity[0] = Dictionary.Rarity[1];
				Items[120].StableIngredientProps[0] = IngredientProperty[17];
				Items[120].Biomes[0] = Biomes[0];

				Items[121].Knowledge = Knowledge[81];
				Items[121].Rarity = Dictionary.Rarity[3];
				Items[121].Groups[0] = ItemGroups[30];
				Items[121].Groups[1] = ItemGroups[35];
				Items[121].Groups[2] = ItemGroups[2];
				Items[121].Legal = ItemLegal[0];
				// IngredientRarity positions do not follow a single order. Items[121] lists
				// Rarity[2], [2], [1], while Items[124] lists Rarity[1], [2], [2].
				Items[121].IngredientRarity[0] = Dictionary.Rarity[2];
				Items[121].IngredientRarity[1] = Dictionary.Rarity[2];
				Items[121].IngredientRarity[2] = Dictionary.Rarity[1];
				Items[121].Biomes[0] = Biomes[3];

				Items[122].Knowledge = Knowledge[79];
				Items[122].Rarity = Dictionary.Rarity[2];
				Items[122].Groups[0] = ItemGroups[30];
				Items[122].Groups[1] = ItemGroups[35];
				Items[122].Groups[2] = ItemGroups[2];
				Items[122].Legal = ItemLegal[1];
				Items[122].IngredientRarity[0] = Dictionary.Rarity[2];
				Items[122].IngredientRarity[1] = Dictionary.Rarity[1];
				Items[122].StableIngredientProps[0] = IngredientProperty[12];
				Items[122].Biomes[0] = Biomes[3];

				Items[123].Knowledge = Knowledge[85];
				Items[123].Rarity = Dictionary.Rarity[3];
				Items[123].Groups[0] = ItemGroups[30];
				Items[123].Groups[1] = ItemGroups[35];
				Items[123].Groups[2] = ItemGroups[2];
				Items[123].Legal = ItemLegal[1];
				Items[123].IngredientRarity[0] = Dictionary.Rarity[2];
				Items[123].IngredientRarity[1] = Dictionary.Rarity[2];
				Items[123].StableIngredientProps[0] = IngredientProperty[14];
				Items[123].Biomes[0] = Biomes[9];
				Items[123].Biomes[1] = Biomes[8];

				Items[124].Knowledge = Knowledge[83];
				Items[124].Rarity = Dictionary.Rarity[2];
				Items[124].Groups[0] = ItemGroups[30];
				Items[124].Groups[1] = ItemGroups[35];
				Items[124].Groups[2] = ItemGroups[2];
				Items[124].Legal = ItemLegal[0];
				Items[124].IngredientRarity[0] = Dictionary.Rarity[1];
				Items[124].IngredientRarity[1] = Dictionary.Rarity[2];
				Items[124].IngredientRarity[2] = Dictionary.Rarity[2];
				Items[124].StableIngredientProps[0] = IngredientProperty[23];
				Items[124].Biomes[0] = Biomes[3];

				Items[125].Knowledge = Knowledge[82];
				Items[125].Rarity = Dictionary.Rarity[2];
				Items[125].Groups[0] = ItemGroups[30];
				Items[125].Groups[1] = ItemGroups[35];
				Items[125].Groups[2] = ItemGroups[2];
				// Items[125] writes no Legal line, so its Legal keeps the value it had before the
				// call.
				Items[125].IngredientRarity[0] = Dictionary.Rarity[1];
				Items[125].IngredientRarity[1] = Dictionary.Rarity[2];
				Items[125].IngredientRarity[2] = Dictionary.Rarity[2];
				Items[125].Biomes[0] = Biomes[3];

				Items[126].Knowledge = Knowledge[86];
				Items[126].Rarity = Dictionary.Rarity[3];
				Items[126].Groups[0] = ItemGroups[30];
				Items[126].Groups[1] = ItemGroups[35];
				// Items[126] writes no Biomes, so its Biomes array keeps its earlier contents. Its
				// first IngredientRarity is Rarity[3], the highest index used for that field here.
				Items[126].Groups[2] = ItemGroups[36];
				Items[126].Legal = ItemLegal[1];
				Items[126].IngredientRarity[0] = Dictionary.Rarity[3];
				Items[126].IngredientRarity[1] = Dictionary.Rarity[2];
				Items[126].StableIngredientProps[0] = IngredientProperty[16];

				Items[127].Knowledge = Knowledge[87];
				Items[127].Rarity = Dictionary.Rarity[2];
				Items[127].Groups[0] = ItemGroups[30];
				Items[127].Groups[1] = ItemGroups[35];
				Items[127].Groups[2] = ItemGroups[34];
				Items[127].Groups[3] = ItemGroups[2];
				Items[127].Legal = ItemLegal[0];
				Items[127].IngredientRarity[0] = Dictionary.Rarity[1];
				Items[127].IngredientRarity[1] = Dictionary.Rarity[2];
				Items[127].StableIngredientProps[0] = IngredientProperty[0];
				Items[127].StableIngredientProps[1] = IngredientProperty[1];
				// Items[127] writes three StableIngredientProps, the most for any entry here, so
				// that per-item array needs at least three elements.
				Items[127].StableIngredientProps[2] = IngredientProperty[3];
				// Biomes[15] is the highest Biomes index used here, so the Biomes collection needs
				// at least 16 elements.
				Items[127].Biomes[0] = Biomes[15];

				Items[128].Knowledge = Knowledge[88];
				Items[128].Rarity = Dictionary.Rarity[2];
				Items[128].Groups[0] = ItemGroups[30];
				Items[128].Groups[1] = ItemGroups[35];
				Items[128].Groups[2] = ItemGroups[2];
				// ItemLegal[2] is the highest Legal index used here, so ItemLegal needs at least
				// three elements.
				Items[128].Legal = ItemLegal[2];
				Items[128].IngredientRarity[0] = Dictionary.Rarity[2];
				Items[128].IngredientRarity[1] = Dictionary.Rarity[2];
				Items[128].Biomes[0] = Biomes[5];

				Items[129].AbItems[0].Ability = Abilities[95];
				Items[129].Knowledge = Knowledge[84];
				Items[129].Rarity = Dictionary.Rarity[3];
				Items[129].Groups[0] = ItemGroups[30];
				Items[129].Groups[1] = ItemGroups[35];
				Items[129].Groups[2] = ItemGroups[2];
				Items[129].Legal = ItemLegal[0];
				Items[129].IngredientRarity[0] = Dictionary.Rarity[3];
				Items[129].IngredientRarity[1] = Dictionary.Rarity[2];
				Items[129].IngredientRarity[2] = Dictionary.Rarity[1];
				Items[129].Biomes[0] = Biomes[3];

				Items[130].Knowledge = Knowledge[89];
				Items[130].Rarity = Dictionary.Rarity[3];
				Items[130].Groups[0] = ItemGroups[30];
				Items[130].Groups[1] = ItemGroups[35];
				Items[130].Groups[2] = ItemGroups[36];
				Items[130].Groups[3] = ItemGroups[2];
				Items[130].Legal = ItemLegal[1];
				Items[130].IngredientRarity[0] = Dictionary.Rarity[3];
				Items[130].IngredientRarity[1] = Dictionary.Rarity[2];
				Items[130].StableIngredientProps[0] = IngredientProperty[16];
				Items[130].Biomes[0] = Biomes[1];

				// Items[131] is the last entry and sets only Knowledge, Rarity, two groups and
				// Legal. If any earlier line throws, it is never reached.
				Items[131].Knowledge = Knowledge[38];
				Items[131].Rarity = Dictionary.Rarity[0];
				Items[131].Groups[0] = ItemGroups[32];
				Items[131].Groups[1] = ItemGroups[34];
				Items[131].Legal = ItemLegal[0];
			}
			catch (System.Exception ex)
			{
				// Catching System.Exception handles out-of-range indexes and null elements from
				// any assignment above in the same way. String concatenation treats a null
				// StackTrace as an empty string, so the message is still passed. The second
				// argument to AddError is always string.Empty here.
				Error.AddError(ex.Message + " Source = " + ex.StackTrace, string.Empty);
			}
		}
	}
}
