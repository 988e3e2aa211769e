/*
 * Fills in the cross-references of the static origin table for entries 106 through 176. Each
 * origin's slots are pointed at shared entries from the Stats, Skills, Perks, Crafts,
 * LocationTypes, Biomes, Items, gender and Origins tables. Every statement is a plain indexed
 * assignment into arrays that must already exist with enough slots, and whatever the referenced
 * lookup slots hold at that moment is what gets stored, so the lookup tables have to be filled
 * before this runs. Origins point at other origins through OriginNeeds and OriginRestrict, with
 * indices both below and inside the 106–176 range written here. One catch wraps the whole
 * sequence: the first failing assignment stops all later ones and is passed to Error.AddError
 * instead of being thrown.
 */
using System;
namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Has no parameters and no return value; its only effect is on the shared static tables of
        /// GameData, and running it twice writes the same values into the same slots again. The
        /// indices used here reach Stats 0–5, Skills 0–7, Crafts 0–7, Perks 5–27, LocationTypes 15
        /// and 27–29, Biomes 2–9, Items 60–64, Dictionary.Gender 0–2 and Origins 0–176, so each of
        /// those tables needs at least that many entries before the call.
        /// </summary>
        public static void InitValues5()
        {
            // Everything down to the last assignment shares one try, so the statements run
            // strictly in order and the first exception ends the sequence. For example, if
            // Origins[150].OriginRestrict held only 15 slots, writing index 15 would throw
            // IndexOutOfRangeException. The rest of origin 150 and all of origins 151 through 176
            // would be skipped, while 106 through 149 would keep what had already been written.
            try
            {
                // Origin 106 receives only its three location slots and one MinStats slot here; no
                // gender, stat, skill or perk slot of it is written by this method. The three
                // location entries 29, 28 and 27 are the trio most origins below use, in this same
                // order.
                Origins[106].AllowedLocations[0] = LocationTypes[29];
                Origins[106].AllowedLocations[1] = LocationTypes[28];
                Origins[106].AllowedLocations[2] = LocationTypes[27];
                // Only StatType of MinStats slot 0 is set; any other field of that slot keeps the
                // value it had before this method ran.
                Origins[106].MinStats[0].StatType = Stats[0];
                // Origin 107 lists Stats[4] both in its first stat slot and in MaxStats slot 0, a
                // pairing that recurs in 121, 123, 124, 129 and 136 with their own stat indices.
                // Its locations are the usual trio but start with 28 rather than 29, so anything
                // that reads slot 0 first sees 28 here.
                Origins[107].Gender = Dictionary.Gender[0];
                Origins[107].Stats[0].StatType = Stats[4];
                Origins[107].Stats[1].StatType = Stats[3];
                // Skills slots 0 to 2 all hold Skills[6]; each slot is written separately, so the
                // array keeps three entries for the same skill rather than one.
                Origins[107].Skills[0].SkillType = Skills[6];
                Origins[107].Skills[1].SkillType = Skills[6];
                Origins[107].Skills[2].SkillType = Skills[6];
                Origins[107].AllowedLocations[0] = LocationTypes[28];
                Origins[107].AllowedLocations[1] = LocationTypes[29];
                Origins[107].AllowedLocations[2] = LocationTypes[27];
                Origins[107].MaxStats[0].StatType = Stats[4];
                // Origin 108 fills four stat slots with four different stat types and adds one
                // perk; nothing is written to its Skills array in this method, so those slots stay
                // as they were.
                Origins[108].Gender = Dictionary.Gender[0];
                Origins[108].Stats[0].StatType = Stats[0];
                Origins[108].Stats[1].StatType = Stats[4];
                Origins[108].Stats[2].StatType = Stats[5];
                Origins[108].Stats[3].StatType = Stats[1];
                Origins[108].Perks[0].PerkType = Perks[7];
                Origins[108].AllowedLocations[0] = LocationTypes[29];
                Origins[108].AllowedLocations[1] = LocationTypes[28];
                Origins[108].AllowedLocations[2] = LocationTypes[27];
                // Origin 109 repeats Skills[4] in two slots and sets MinStats slot 0 to Stats[4],
                // the same stat type that occupies its third stat slot.
                Origins[109].Gender = Dictionary.Gender[0];
                Origins[109].Stats[0].StatType = Stats[3];
                Origins[109].Stats[1].StatType = Stats[2];
                Origins[109].Stats[2].StatType = Stats[4];
                Origins[109].Skills[0].SkillType = Skills[4];
                Origins[109].Skills[1].SkillType = Skills[4];
                Origins[109].AllowedLocations[0] = LocationTypes[29];
                Origins[109].AllowedLocations[1] = LocationTypes[28];
                Origins[109].AllowedLocations[2] = LocationTypes[27];
                Origins[109].MinStats[0].StatType = Stats[4];
                // Origin 110 sets two stats and two different skills with no perk, craft, MinStats
                // or MaxStats entry, and uses the common 29, 28, 27 location order.
                Origins[110].Gender = Dictionary.Gender[0];
                Origins[110].Stats[0].StatType = Stats[2];
                Origins[110].Stats[1].StatType = Stats[3];
                Origins[110].Skills[0].SkillType = Skills[1];
                Origins[110].Skills[1].SkillType = Skills[0];
                Origins[110].AllowedLocations[0] = LocationTypes[29];
                Origins[110].AllowedLocations[1] = LocationTypes[28];
                Origins[110].AllowedLocations[2] = LocationTypes[27];
                // Origin 111 has no Stats slot written; its three skill slots hold three distinct
                // skill types.
                Origins[111].Gender = Dictionary.Gender[0];
                Origins[111].Skills[0].SkillType = Skills[3];
                Origins[111].Skills[1].SkillType = Skills[1];
                Origins[111].Skills[2].SkillType = Skills[7];
                Origins[111].AllowedLocations[0] = LocationTypes[29];
                Origins[111].AllowedLocations[1] = LocationTypes[28];
                Origins[111].AllowedLocations[2] = LocationTypes[27];
                // Origin 112 is the first entry here to fill OriginNeeds, storing five origins
                // from indices 6 through 18 in slots 0 to 4. The values are read from Origins at
                // the moment each line runs, so whatever those slots hold then is what gets
                // stored.
                Origins[112].Gender = Dictionary.Gender[0];
                Origins[112].OriginNeeds[0] = Origins[14];
                Origins[112].OriginNeeds[1] = Origins[18];
                Origins[112].OriginNeeds[2] = Origins[10];
                Origins[112].OriginNeeds[3] = Origins[12];
                Origins[112].OriginNeeds[4] = Origins[6];
                Origins[112].Perks[0].PerkType = Perks[6];
                Origins[112].Perks[1].PerkType = Perks[12];
                Origins[112].Skills[0].SkillType = Skills[5];
                Origins[112].AllowedLocations[0] = LocationTypes[29];
                Origins[112].AllowedLocations[1] = LocationTypes[28];
                Origins[112].AllowedLocations[2] = LocationTypes[27];
                // Origin 113 is one of four entries here that use Dictionary.Gender[1], with 146,
                // 160 and 171, and it puts Origins[12] in its single OriginRestrict slot. Its
                // locations follow the 28, 29, 27 order also used by 107.
                Origins[113].Gender = Dictionary.Gender[1];
                Origins[113].OriginRestrict[0] = Origins[12];
                Origins[113].Stats[0].StatType = Stats[0];
                Origins[113].Stats[1].StatType = Stats[1];
                Origins[113].Skills[0].SkillType = Skills[7];
                Origins[113].AllowedLocations[0] = LocationTypes[28];
                Origins[113].AllowedLocations[1] = LocationTypes[29];
                Origins[113].AllowedLocations[2] = LocationTypes[27];
                // Origins 114 and 115 receive identical assignments: two Skills[6] slots,
                // Crafts[1] in craft slot 0 and the usual location trio. Nothing in the code ties
                // the two together, so a change to one has to be repeated in the other to keep
                // them equal.
                Origins[114].Gender = Dictionary.Gender[0];
                Origins[114].Skills[0].SkillType = Skills[6];
                Origins[114].Skills[1].SkillType = Skills[6];
                Origins[114].Crafts[0].CraftType = Crafts[1];
                Origins[114].AllowedLocations[0] = LocationTypes[29];
                Origins[114].AllowedLocations[1] = LocationTypes[28];
                Origins[114].AllowedLocations[2] = LocationTypes[27];
                // Same values as origin 114, written line for line.
                Origins[115].Gender = Dictionary.Gender[0];
                Origins[115].Skills[0].SkillType = Skills[6];
                Origins[115].Skills[1].SkillType = Skills[6];
                Origins[115].Crafts[0].CraftType = Crafts[1];
                Origins[115].AllowedLocations[0] = LocationTypes[29];
                Origins[115].AllowedLocations[1] = LocationTypes[28];
                Origins[115].AllowedLocations[2] = LocationTypes[27];
                // Origin 116 depends on four other origins through OriginNeeds and alternates
                // Skills[0] and Skills[5] across four slots, so each of those skill types appears
                // twice. Both of its craft slots hold Crafts[2]. Only two location slots are
                // written, 28 then 27, which leaves slot 2 as it was.
                Origins[116].Gender = Dictionary.Gender[0];
                Origins[116].OriginNeeds[0] = Origins[18];
                Origins[116].OriginNeeds[1] = Origins[19];
                Origins[116].OriginNeeds[2] = Origins[74];
                Origins[116].OriginNeeds[3] = Origins[75];
                Origins[116].Stats[0].StatType = Stats[2];
                Origins[116].Stats[1].StatType = Stats[0];
                Origins[116].Skills[0].SkillType = Skills[0];
                Origins[116].Skills[1].SkillType = Skills[5];
                Origins[116].Skills[2].SkillType = Skills[0];
                Origins[116].Skills[3].SkillType = Skills[5];
                Origins[116].Crafts[0].CraftType = Crafts[2];
                Origins[116].Crafts[1].CraftType = Crafts[2];
                Origins[116].AllowedLocations[0] = LocationTypes[28];
                Origins[116].AllowedLocations[1] = LocationTypes[27];
                // Origin 117 pairs one perk with four skill slots that all hold Skills[1], the
                // only four-fold repeat of a single skill among the entries before 145.
                Origins[117].Gender = Dictionary.Gender[0];
                Origins[117].Stats[0].StatType = Stats[2];
                Origins[117].Stats[1].StatType = Stats[3];
                Origins[117].Perks[0].PerkType = Perks[5];
                Origins[117].Skills[0].SkillType = Skills[1];
                Origins[117].Skills[1].SkillType = Skills[1];
                Origins[117].Skills[2].SkillType = Skills[1];
                Origins[117].Skills[3].SkillType = Skills[1];
                Origins[117].AllowedLocations[0] = LocationTypes[29];
                Origins[117].AllowedLocations[1] = LocationTypes[28];
                Origins[117].AllowedLocations[2] = LocationTypes[27];
                // Origin 118 writes three perk slots and no stat or skill slots; Perks[8] and
                // Perks[5] appear together again in origin 122, in the same slot order.
                Origins[118].Gender = Dictionary.Gender[0];
                Origins[118].Perks[0].PerkType = Perks[8];
                Origins[118].Perks[1].PerkType = Perks[5];
                Origins[118].Perks[2].PerkType = Perks[22];
                Origins[118].AllowedLocations[0] = LocationTypes[29];
                Origins[118].AllowedLocations[1] = LocationTypes[28];
                Origins[118].AllowedLocations[2] = LocationTypes[27];
                // Origin 119 sets two stats and three Skills[6] slots, the same skill layout as
                // 107, with the common location order.
                Origins[119].Gender = Dictionary.Gender[0];
                Origins[119].Stats[0].StatType = Stats[1];
                Origins[119].Stats[1].StatType = Stats[3];
                Origins[119].Skills[0].SkillType = Skills[6];
                Origins[119].Skills[1].SkillType = Skills[6];
                Origins[119].Skills[2].SkillType = Skills[6];
                Origins[119].AllowedLocations[0] = LocationTypes[29];
                Origins[119].AllowedLocations[1] = LocationTypes[28];
                Origins[119].AllowedLocations[2] = LocationTypes[27];
                // Origin 120 lists Stats[3] twice and Stats[4] twice in slots 0 to 3, so each stat
                // type takes two separate slots. Perks[24] here is also the only perk of origins
                // 130 and 155.
                Origins[120].Gender = Dictionary.Gender[0];
                Origins[120].Stats[0].StatType = Stats[3];
                Origins[120].Stats[1].StatType = Stats[3];
                Origins[120].Stats[2].StatType = Stats[4];
                Origins[120].Stats[3].StatType = Stats[4];
                Origins[120].Perks[0].PerkType = Perks[24];
                Origins[120].Skills[0].SkillType = Skills[1];
                Origins[120].AllowedLocations[0] = LocationTypes[29];
                Origins[120].AllowedLocations[1] = LocationTypes[28];
                Origins[120].AllowedLocations[2] = LocationTypes[27];
                // Origin 121 gives MaxStats slot 0 the same stat type as its first stat slot,
                // Stats[1], and writes two perks.
                Origins[121].Gender = Dictionary.Gender[0];
                Origins[121].Stats[0].StatType = Stats[1];
                Origins[121].Stats[1].StatType = Stats[4];
                Origins[121].Perks[0].PerkType = Perks[22];
                Origins[121].Perks[1].PerkType = Perks[20];
                Origins[121].AllowedLocations[0] = LocationTypes[29];
                Origins[121].AllowedLocations[1] = LocationTypes[28];
                Origins[121].AllowedLocations[2] = LocationTypes[27];
                Origins[121].MaxStats[0].StatType = Stats[1];
                // Origin 122 combines two stats, three perks and one Skills[2] slot; it is one of
                // the entries named in the OriginRestrict list of origin 162.
                Origins[122].Gender = Dictionary.Gender[0];
                Origins[122].Stats[0].StatType = Stats[2];
                Origins[122].Stats[1].StatType = Stats[3];
                Origins[122].Perks[0].PerkType = Perks[8];
                Origins[122].Perks[1].PerkType = Perks[5];
                Origins[122].Perks[2].PerkType = Perks[18];
                Origins[122].Skills[0].SkillType = Skills[2];
                Origins[122].AllowedLocations[0] = LocationTypes[29];
                Origins[122].AllowedLocations[1] = LocationTypes[28];
                Origins[122].AllowedLocations[2] = LocationTypes[27];
                // Origin 123 sets MaxStats slot 0 to Stats[0], which is also its first stat slot,
                // and takes Perks[27], the highest perk index used in this method.
                Origins[123].Gender = Dictionary.Gender[0];
                Origins[123].Stats[0].StatType = Stats[0];
                Origins[123].Stats[1].StatType = Stats[4];
                Origins[123].Perks[0].PerkType = Perks[27];
                Origins[123].AllowedLocations[0] = LocationTypes[29];
                Origins[123].AllowedLocations[1] = LocationTypes[28];
                Origins[123].AllowedLocations[2] = LocationTypes[27];
                Origins[123].MaxStats[0].StatType = Stats[0];
                // Origin 124 has one stat slot, one perk, the location trio and MaxStats slot 0,
                // whose stat type Stats[5] matches that single stat slot.
                Origins[124].Gender = Dictionary.Gender[0];
                Origins[124].Stats[0].StatType = Stats[5];
                Origins[124].Perks[0].PerkType = Perks[25];
                Origins[124].AllowedLocations[0] = LocationTypes[29];
                Origins[124].AllowedLocations[1] = LocationTypes[28];
                Origins[124].AllowedLocations[2] = LocationTypes[27];
                Origins[124].MaxStats[0].StatType = Stats[5];
                // Origin 125 fills OriginRestrict slots 0 through 12 with thirteen entries, all
                // from indices 0 to 40 of the table. Its four skill slots alternate Skills[0] and
                // Skills[4]. Only location slot 0 is written, with LocationTypes[28], so slots 1
                // and 2 keep their prior contents.
                Origins[125].Gender = Dictionary.Gender[0];
                Origins[125].OriginRestrict[0] = Origins[12];
                Origins[125].OriginRestrict[1] = Origins[8];
                Origins[125].OriginRestrict[2] = Origins[6];
                Origins[125].OriginRestrict[3] = Origins[26];
                Origins[125].OriginRestrict[4] = Origins[28];
                Origins[125].OriginRestrict[5] = Origins[30];
                Origins[125].OriginRestrict[6] = Origins[32];
                Origins[125].OriginRestrict[7] = Origins[34];
                Origins[125].OriginRestrict[8] = Origins[40];
                Origins[125].OriginRestrict[9] = Origins[0];
                Origins[125].OriginRestrict[10] = Origins[14];
                Origins[125].OriginRestrict[11] = Origins[18];
                Origins[125].OriginRestrict[12] = Origins[16];
                Origins[125].Perks[0].PerkType = Perks[18];
                Origins[125].Skills[0].SkillType = Skills[0];
                Origins[125].Skills[1].SkillType = Skills[4];
                Origins[125].Skills[2].SkillType = Skills[0];
                Origins[125].Skills[3].SkillType = Skills[4];
                Origins[125].Crafts[0].CraftType = Crafts[0];
                Origins[125].AllowedLocations[0] = LocationTypes[28];
                // Origins 126 and 127 share their stats, perks, skills, craft and locations. They
                // differ in how their OriginRestrict slots are filled and in NeedBiome, which is
                // Biomes[9] here and Biomes[8] for 127. Keeping the shared values in step has to
                // be done by hand.
                Origins[126].Gender = Dictionary.Gender[0];
                Origins[126].OriginRestrict[0] = Origins[12];
                Origins[126].OriginRestrict[1] = Origins[6];
                Origins[126].OriginRestrict[2] = Origins[10];
                Origins[126].OriginRestrict[3] = Origins[8];
                Origins[126].OriginRestrict[5] = Origins[16];
                Origins[126].OriginRestrict[6] = Origins[14];
                Origins[126].Stats[0].StatType = Stats[5];
                Origins[126].Stats[1].StatType = Stats[3];
                Origins[126].Perks[0].PerkType = Perks[5];
                Origins[126].Perks[1].PerkType = Perks[22];
                Origins[126].Skills[0].SkillType = Skills[1];
                Origins[126].Skills[1].SkillType = Skills[1];
                Origins[126].Crafts[0].CraftType = Crafts[3];
                Origins[126].AllowedLocations[0] = LocationTypes[29];
                Origins[126].AllowedLocations[1] = LocationTypes[28];
                Origins[126].AllowedLocations[2] = LocationTypes[27];
                // NeedBiome is a single value rather than an array, so each origin names at most
                // one biome; only 126, 127, 128, 156 and 157 set it in this method.
                Origins[126].NeedBiome = Biomes[9];
                // Origin 127 shares its other values with 126; its OriginRestrict slots hold the
                // same six origins as 126 but in a different slot order.
                Origins[127].Gender = Dictionary.Gender[0];
                Origins[127].OriginRestrict[0] = Origins[10];
                Origins[127].OriginRestrict[1] = Origins[12];
                Origins[127].OriginRestrict[2] = Origins[8];
                Origins[127].OriginRestrict[3] = Origins[6];
                Origins[127].OriginRestrict[4] = Origins[14];
                Origins[127].OriginRestrict[6] = Origins[16];
                Origins[127].Stats[0].StatType = Stats[5];
                Origins[127].Stats[1].StatType = Stats[3];
                Origins[127].Perks[0].PerkType = Perks[5];
                Origins[127].Perks[1].PerkType = Perks[22];
                Origins[127].Skills[0].SkillType = Skills[1];
                Origins[127].Skills[1].SkillType = Skills[1];
                Origins[127].Crafts[0].CraftType = Crafts[3];
                Origins[127].AllowedLocations[0] = LocationTypes[29];
                Origins[127].AllowedLocations[1] = LocationTypes[28];
                Origins[127].AllowedLocations[2] = LocationTypes[27];
                // Apart from the restriction order, Biomes[8] is the only value that sets this
                // entry apart from origin 126.
                Origins[127].NeedBiome = Biomes[8];
                // Origin 128 puts twelve origins into OriginRestrict; 0, 6, 8, 12, 14, 16 and 18
                // all also appear in the list of origin 125. It alternates Skills[0] and Skills[5]
                // like origin 116, writes locations 28 then 27, and shares NeedBiome Biomes[2]
                // with origin 157.
                Origins[128].Gender = Dictionary.Gender[0];
                Origins[128].OriginRestrict[0] = Origins[0];
                Origins[128].OriginRestrict[1] = Origins[14];
                Origins[128].OriginRestrict[2] = Origins[18];
                Origins[128].OriginRestrict[3] = Origins[16];
                Origins[128].OriginRestrict[5] = Origins[12];
                Origins[128].OriginRestrict[6] = Origins[8];
                Origins[128].OriginRestrict[7] = Origins[6];
                Origins[128].OriginRestrict[8] = Origins[26];
                Origins[128].OriginRestrict[9] = Origins[28];
                Origins[128].OriginRestrict[10] = Origins[50];
                Origins[128].OriginRestrict[11] = Origins[42];
                Origins[128].OriginRestrict[12] = Origins[34];
                Origins[128].Stats[0].StatType = Stats[5];
                Origins[128].Stats[1].StatType = Stats[1];
                Origins[128].Perks[0].PerkType = Perks[5];
                Origins[128].Skills[0].SkillType = Skills[0];
                Origins[128].Skills[1].SkillType = Skills[5];
                Origins[128].Skills[2].SkillType = Skills[0];
                Origins[128].Skills[3].SkillType = Skills[5];
                Origins[128].Crafts[0].CraftType = Crafts[2];
                Origins[128].AllowedLocations[0] = LocationTypes[28];
                Origins[128].AllowedLocations[1] = LocationTypes[27];
                Origins[128].NeedBiome = Biomes[2];
                // Origin 129 uses five stat slots, with Stats[5] in both slot 3 and slot 4, and is
                // the first entry here to write an Items slot, taking Items[64]. Its MaxStats slot
                // 0 matches its first stat slot, Stats[0].
                Origins[129].Gender = Dictionary.Gender[0];
                Origins[129].Stats[0].StatType = Stats[0];
                Origins[129].Stats[1].StatType = Stats[1];
                Origins[129].Stats[2].StatType = Stats[2];
                Origins[129].Stats[3].StatType = Stats[5];
                Origins[129].Stats[4].StatType = Stats[5];
                Origins[129].Perks[0].PerkType = Perks[16];
                Origins[129].Perks[1].PerkType = Perks[17];
                Origins[129].Skills[0].SkillType = Skills[6];
                Origins[129].Skills[1].SkillType = Skills[0];
                Origins[129].Crafts[0].CraftType = Crafts[2];
                Origins[129].AllowedLocations[0] = LocationTypes[29];
                Origins[129].AllowedLocations[1] = LocationTypes[28];
                Origins[129].AllowedLocations[2] = LocationTypes[27];
                // Only the Item field of Items slot 0 is set; if the slot carries other fields,
                // they keep their previous values.
                Origins[129].Items[0].Item = Items[64];
                Origins[129].MaxStats[0].StatType = Stats[0];
                // Origin 130 gets only a gender, one perk and the location trio; every other array
                // of it keeps whatever it held before.
                Origins[130].Gender = Dictionary.Gender[0];
                Origins[130].Perks[0].PerkType = Perks[24];
                Origins[130].AllowedLocations[0] = LocationTypes[29];
                Origins[130].AllowedLocations[1] = LocationTypes[28];
                Origins[130].AllowedLocations[2] = LocationTypes[27];
                // Origin 131 stores eight origins in OriginNeeds slots 0 to 7, drawn from indices
                // 0 to 48, and gives two perks plus two Skills[0] slots.
                Origins[131].Gender = Dictionary.Gender[0];
                Origins[131].OriginNeeds[0] = Origins[0];
                Origins[131].OriginNeeds[1] = Origins[14];
                Origins[131].OriginNeeds[2] = Origins[18];
                Origins[131].OriginNeeds[3] = Origins[16];
                Origins[131].OriginNeeds[4] = Origins[48];
                Origins[131].OriginNeeds[5] = Origins[12];
                Origins[131].OriginNeeds[6] = Origins[46];
                Origins[131].OriginNeeds[7] = Origins[44];
                Origins[131].Perks[0].PerkType = Perks[9];
                Origins[131].Perks[1].PerkType = Perks[19];
                Origins[131].Skills[0].SkillType = Skills[0];
                Origins[131].Skills[1].SkillType = Skills[0];
                Origins[131].AllowedLocations[0] = LocationTypes[29];
                Origins[131].AllowedLocations[1] = LocationTypes[28];
                Origins[131].AllowedLocations[2] = LocationTypes[27];
                // Origin 132 writes one location slot, LocationTypes[29], three Skills[6] slots
                // and Items[64], the same item origin 129 takes. This origin is named again
                // further down, in the OriginNeeds of 144 and 173 and in the OriginRestrict of
                // 150, 154, 160 and 162.
                Origins[132].Gender = Dictionary.Gender[0];
                Origins[132].Skills[0].SkillType = Skills[6];
                Origins[132].Skills[1].SkillType = Skills[6];
                Origins[132].Skills[2].SkillType = Skills[6];
                Origins[132].AllowedLocations[0] = LocationTypes[29];
                Origins[132].Items[0].Item = Items[64];
                // Origin 133 sets four different stat types and a MinStats slot of Stats[3], a
                // type that is also among its stat slots.
                Origins[133].Gender = Dictionary.Gender[0];
                Origins[133].Stats[0].StatType = Stats[2];
                Origins[133].Stats[1].StatType = Stats[3];
                Origins[133].Stats[2].StatType = Stats[4];
                Origins[133].Stats[3].StatType = Stats[1];
                Origins[133].Perks[0].PerkType = Perks[18];
                Origins[133].Skills[0].SkillType = Skills[6];
                Origins[133].Skills[1].SkillType = Skills[6];
                Origins[133].AllowedLocations[0] = LocationTypes[29];
                Origins[133].AllowedLocations[1] = LocationTypes[28];
                Origins[133].AllowedLocations[2] = LocationTypes[27];
                Origins[133].MinStats[0].StatType = Stats[3];
                // Origin 134 has a one-entry OriginNeeds list, as does 147. The rest follows the
                // common layout of stats, perks, two repeated skill slots and one craft.
                Origins[134].Gender = Dictionary.Gender[0];
                Origins[134].OriginNeeds[0] = Origins[4];
                Origins[134].Stats[0].StatType = Stats[1];
                Origins[134].Stats[1].StatType = Stats[4];
                Origins[134].Perks[0].PerkType = Perks[6];
                Origins[134].Perks[1].PerkType = Perks[16];
                Origins[134].Skills[0].SkillType = Skills[4];
                Origins[134].Skills[1].SkillType = Skills[4];
                Origins[134].Crafts[0].CraftType = Crafts[2];
                Origins[134].AllowedLocations[0] = LocationTypes[29];
                Origins[134].AllowedLocations[1] = LocationTypes[28];
                Origins[134].AllowedLocations[2] = LocationTypes[27];
                // Origin 135 writes only LocationTypes[27] into location slot 0, leaving slots 1
                // and 2 as they were, and uses four stat slots with Stats[4] twice.
                Origins[135].Gender = Dictionary.Gender[0];
                Origins[135].Stats[0].StatType = Stats[0];
                Origins[135].Stats[1].StatType = Stats[1];
                Origins[135].Stats[2].StatType = Stats[4];
                Origins[135].Stats[3].StatType = Stats[4];
                Origins[135].Perks[0].PerkType = Perks[7];
                Origins[135].Perks[1].PerkType = Perks[19];
                Origins[135].Skills[0].SkillType = Skills[6];
                Origins[135].Skills[1].SkillType = Skills[0];
                Origins[135].AllowedLocations[0] = LocationTypes[27];
                // Origin 136 fills all four stat slots with different types and sets MaxStats slot
                // 0 to Stats[4], its first stat slot. Origins 145 and 146 each put this entry in
                // their OriginRestrict slot 0, and 162 lists it too.
                Origins[136].Gender = Dictionary.Gender[0];
                Origins[136].Stats[0].StatType = Stats[4];
                Origins[136].Stats[1].StatType = Stats[3];
                Origins[136].Stats[2].StatType = Stats[2];
                Origins[136].Stats[3].StatType = Stats[0];
                Origins[136].Perks[0].PerkType = Perks[22];
                Origins[136].Perks[1].PerkType = Perks[25];
                Origins[136].Skills[0].SkillType = Skills[4];
                Origins[136].Skills[1].SkillType = Skills[0];
                Origins[136].AllowedLocations[0] = LocationTypes[29];
                Origins[136].AllowedLocations[1] = LocationTypes[28];
                Origins[136].AllowedLocations[2] = LocationTypes[27];
                Origins[136].MaxStats[0].StatType = Stats[4];
                // Origin 137 sets MaxStats slot 0 to Stats[4] although neither of its two stat
                // slots holds Stats[4], unlike 107 or 136. It has three perks, two Skills[4] and
                // two Skills[0] slots, and a single location slot, LocationTypes[27].
                Origins[137].Gender = Dictionary.Gender[0];
                Origins[137].Stats[0].StatType = Stats[0];
                Origins[137].Stats[1].StatType = Stats[2];
                Origins[137].Perks[0].PerkType = Perks[11];
                Origins[137].Perks[1].PerkType = Perks[12];
                Origins[137].Perks[2].PerkType = Perks[16];
                Origins[137].Skills[0].SkillType = Skills[4];
                Origins[137].Skills[1].SkillType = Skills[4];
                Origins[137].Skills[2].SkillType = Skills[0];
                Origins[137].Skills[3].SkillType = Skills[0];
                Origins[137].Crafts[0].CraftType = Crafts[2];
                Origins[137].AllowedLocations[0] = LocationTypes[27];
                Origins[137].MaxStats[0].StatType = Stats[4];
                // Origin 138 uses four stat slots, three perks and four skill slots with Skills[0]
                // twice; it is among the origins listed in the OriginRestrict of 150, 153 and 162.
                Origins[138].Gender = Dictionary.Gender[0];
                Origins[138].Stats[0].StatType = Stats[1];
                Origins[138].Stats[1].StatType = Stats[2];
                Origins[138].Stats[2].StatType = Stats[4];
                Origins[138].Stats[3].StatType = Stats[5];
                Origins[138].Perks[0].PerkType = Perks[7];
                Origins[138].Perks[1].PerkType = Perks[9];
                Origins[138].Perks[2].PerkType = Perks[5];
                Origins[138].Skills[0].SkillType = Skills[0];
                Origins[138].Skills[1].SkillType = Skills[0];
                Origins[138].Skills[2].SkillType = Skills[1];
                Origins[138].Skills[3].SkillType = Skills[2];
                Origins[138].AllowedLocations[0] = LocationTypes[29];
                Origins[138].AllowedLocations[1] = LocationTypes[28];
                Origins[138].AllowedLocations[2] = LocationTypes[27];
                // Origin 139 draws its five OriginNeeds entries from indices 16 through 64, sets
                // MinStats slot 0 to Stats[0] and writes locations 27 then 28.
                Origins[139].Gender = Dictionary.Gender[0];
                Origins[139].OriginNeeds[0] = Origins[64];
                Origins[139].OriginNeeds[1] = Origins[53];
                Origins[139].OriginNeeds[2] = Origins[16];
                Origins[139].OriginNeeds[3] = Origins[24];
                Origins[139].OriginNeeds[4] = Origins[32];
                Origins[139].Perks[0].PerkType = Perks[8];
                Origins[139].Skills[0].SkillType = Skills[1];
                Origins[139].Skills[1].SkillType = Skills[5];
                Origins[139].Skills[2].SkillType = Skills[1];
                Origins[139].Crafts[0].CraftType = Crafts[3];
                Origins[139].AllowedLocations[0] = LocationTypes[27];
                Origins[139].AllowedLocations[1] = LocationTypes[28];
                Origins[139].MinStats[0].StatType = Stats[0];
                // Origin 140 fills both OriginNeeds (22 and 23) and OriginRestrict (12), so one
                // entry carries both kinds of link. It is the first here to use Crafts[5], which
                // 145 then takes twice.
                Origins[140].Gender = Dictionary.Gender[0];
                Origins[140].OriginNeeds[0] = Origins[22];
                Origins[140].OriginNeeds[1] = Origins[23];
                Origins[140].OriginRestrict[0] = Origins[12];
                Origins[140].Perks[0].PerkType = Perks[5];
                Origins[140].Perks[1].PerkType = Perks[18];
                Origins[140].Perks[2].PerkType = Perks[23];
                Origins[140].Skills[0].SkillType = Skills[0];
                Origins[140].Skills[1].SkillType = Skills[0];
                Origins[140].Crafts[0].CraftType = Crafts[5];
                Origins[140].AllowedLocations[0] = LocationTypes[29];
                Origins[140].AllowedLocations[1] = LocationTypes[28];
                Origins[140].AllowedLocations[2] = LocationTypes[27];
                // Origin 141 sets only two stats, the location trio and MinStats slot 0 as
                // Stats[4], which equals its second stat slot.
                Origins[141].Gender = Dictionary.Gender[0];
                Origins[141].Stats[0].StatType = Stats[3];
                Origins[141].Stats[1].StatType = Stats[4];
                Origins[141].AllowedLocations[0] = LocationTypes[29];
                Origins[141].AllowedLocations[1] = LocationTypes[28];
                Origins[141].AllowedLocations[2] = LocationTypes[27];
                Origins[141].MinStats[0].StatType = Stats[4];
                // Origin 142 has two stats and one perk; it appears in the OriginRestrict lists of
                // 152 and 153 and in the OriginNeeds of 163.
                Origins[142].Gender = Dictionary.Gender[0];
                Origins[142].Stats[0].StatType = Stats[2];
                Origins[142].Stats[1].StatType = Stats[3];
                Origins[142].Perks[0].PerkType = Perks[19];
                Origins[142].AllowedLocations[0] = LocationTypes[29];
                Origins[142].AllowedLocations[1] = LocationTypes[28];
                Origins[142].AllowedLocations[2] = LocationTypes[27];
                // Origin 143 repeats Stats[2] in slots 1 and 2 and writes three perks but no
                // skills. Index 143 is the highest origin that any OriginNeeds or OriginRestrict
                // list in this method points to, through origin 163.
                Origins[143].Gender = Dictionary.Gender[0];
                Origins[143].Stats[0].StatType = Stats[0];
                Origins[143].Stats[1].StatType = Stats[2];
                Origins[143].Stats[2].StatType = Stats[2];
                Origins[143].Perks[0].PerkType = Perks[13];
                Origins[143].Perks[1].PerkType = Perks[14];
                Origins[143].Perks[2].PerkType = Perks[20];
                Origins[143].AllowedLocations[0] = LocationTypes[29];
                Origins[143].AllowedLocations[1] = LocationTypes[28];
                Origins[143].AllowedLocations[2] = LocationTypes[27];
                // Origin 144 has the longest OriginNeeds list in this method, eighteen entries in
                // slots 0 to 17, so its array must hold at least eighteen slots; otherwise the
                // write to slot 17 throws and every later origin is skipped. It writes one
                // location, LocationTypes[29], and Items[60].
                Origins[144].Gender = Dictionary.Gender[0];
                Origins[144].OriginNeeds[0] = Origins[60];
                Origins[144].OriginNeeds[1] = Origins[62];
                Origins[144].OriginNeeds[2] = Origins[66];
                Origins[144].OriginNeeds[3] = Origins[70];
                Origins[144].OriginNeeds[4] = Origins[78];
                Origins[144].OriginNeeds[5] = Origins[80];
                Origins[144].OriginNeeds[6] = Origins[0];
                Origins[144].OriginNeeds[7] = Origins[84];
                Origins[144].OriginNeeds[8] = Origins[92];
                Origins[144].OriginNeeds[9] = Origins[93];
                Origins[144].OriginNeeds[10] = Origins[95];
                Origins[144].OriginNeeds[11] = Origins[97];
                Origins[144].OriginNeeds[12] = Origins[100];
                Origins[144].OriginNeeds[13] = Origins[101];
                Origins[144].OriginNeeds[14] = Origins[104];
                Origins[144].OriginNeeds[15] = Origins[106];
                Origins[144].OriginNeeds[16] = Origins[129];
                Origins[144].OriginNeeds[17] = Origins[132];
                Origins[144].Stats[0].StatType = Stats[5];
                Origins[144].Stats[1].StatType = Stats[3];
                Origins[144].Skills[0].SkillType = Skills[6];
                Origins[144].Skills[1].SkillType = Skills[6];
                Origins[144].Skills[2].SkillType = Skills[6];
                Origins[144].Skills[3].SkillType = Skills[4];
                Origins[144].AllowedLocations[0] = LocationTypes[29];
                // Items[60] is also the item of origin 168; origins 129 and 132 use Items[64] and
                // 163 uses Items[62].
                Origins[144].Items[0].Item = Items[60];
                Origins[144].MinStats[0].StatType = Stats[0];
                // Origin 145 is the only entry in this method with Dictionary.Gender[2]. Its eight
                // skill slots hold Skills[4] in slots 0 to 3 and Skills[0] in slots 4 to 7, and
                // both of its craft slots hold Crafts[5].
                Origins[145].Gender = Dictionary.Gender[2];
                Origins[145].OriginRestrict[0] = Origins[136];
                Origins[145].Stats[0].StatType = Stats[4];
                Origins[145].Stats[1].StatType = Stats[0];
                Origins[145].Stats[2].StatType = Stats[1];
                Origins[145].Skills[0].SkillType = Skills[4];
                Origins[145].Skills[1].SkillType = Skills[4];
                Origins[145].Skills[2].SkillType = Skills[4];
                Origins[145].Skills[3].SkillType = Skills[4];
                Origins[145].Skills[4].SkillType = Skills[0];
                Origins[145].Skills[5].SkillType = Skills[0];
                Origins[145].Skills[6].SkillType = Skills[0];
                Origins[145].Skills[7].SkillType = Skills[0];
                Origins[145].Crafts[0].CraftType = Crafts[5];
                Origins[145].Crafts[1].CraftType = Crafts[5];
                Origins[145].AllowedLocations[0] = LocationTypes[29];
                Origins[145].AllowedLocations[1] = LocationTypes[28];
                Origins[145].AllowedLocations[2] = LocationTypes[27];
                Origins[145].MinStats[0].StatType = Stats[0];
                // Origin 146 matches 145 in its restriction to Origins[136], its eight-slot skill
                // layout and its MinStats of Stats[0]. It differs in using Gender[1], ordering its
                // stats 0, 1, 4 instead of 4, 0, 1, and writing one Crafts[4] slot.
                Origins[146].Gender = Dictionary.Gender[1];
                Origins[146].OriginRestrict[0] = Origins[136];
                Origins[146].Stats[0].StatType = Stats[0];
                Origins[146].Stats[1].StatType = Stats[1];
                Origins[146].Stats[2].StatType = Stats[4];
                Origins[146].Skills[0].SkillType = Skills[4];
                Origins[146].Skills[1].SkillType = Skills[4];
                Origins[146].Skills[2].SkillType = Skills[4];
                Origins[146].Skills[3].SkillType = Skills[4];
                Origins[146].Skills[4].SkillType = Skills[0];
                Origins[146].Skills[5].SkillType = Skills[0];
                Origins[146].Skills[6].SkillType = Skills[0];
                Origins[146].Skills[7].SkillType = Skills[0];
                Origins[146].Crafts[0].CraftType = Crafts[4];
                Origins[146].AllowedLocations[0] = LocationTypes[29];
                Origins[146].AllowedLocations[1] = LocationTypes[28];
                Origins[146].AllowedLocations[2] = LocationTypes[27];
                Origins[146].MinStats[0].StatType = Stats[0];
                // Origin 147 needs only Origins[74], sets three Skills[0] slots and writes only
                // location slot 0, with LocationTypes[27].
                Origins[147].Gender = Dictionary.Gender[0];
                Origins[147].OriginNeeds[0] = Origins[74];
                Origins[147].Stats[0].StatType = Stats[0];
                Origins[147].Stats[1].StatType = Stats[1];
                Origins[147].Perks[0].PerkType = Perks[6];
                Origins[147].Perks[1].PerkType = Perks[23];
                Origins[147].Skills[0].SkillType = Skills[0];
                Origins[147].Skills[1].SkillType = Skills[0];
                Origins[147].Skills[2].SkillType = Skills[0];
                Origins[147].AllowedLocations[0] = LocationTypes[27];
                Origins[147].MinStats[0].StatType = Stats[0];
                // Origin 148's eight OriginNeeds entries include four origins that this method
                // also writes to: 106, 119, 120 and 135. Its location slots start with 27,
                // followed by 29 and 28.
                Origins[148].Gender = Dictionary.Gender[0];
                Origins[148].OriginNeeds[0] = Origins[89];
                Origins[148].OriginNeeds[1] = Origins[91];
                Origins[148].OriginNeeds[2] = Origins[92];
                Origins[148].OriginNeeds[3] = Origins[104];
                Origins[148].OriginNeeds[4] = Origins[106];
                Origins[148].OriginNeeds[5] = Origins[119];
                Origins[148].OriginNeeds[6] = Origins[120];
                Origins[148].OriginNeeds[7] = Origins[135];
                Origins[148].Stats[0].StatType = Stats[4];
                Origins[148].Stats[1].StatType = Stats[3];
                Origins[148].Perks[0].PerkType = Perks[22];
                Origins[148].Skills[0].SkillType = Skills[4];
                Origins[148].Skills[1].SkillType = Skills[4];
                Origins[148].Skills[2].SkillType = Skills[0];
                Origins[148].Skills[3].SkillType = Skills[0];
                Origins[148].AllowedLocations[0] = LocationTypes[27];
                Origins[148].AllowedLocations[1] = LocationTypes[29];
                Origins[148].AllowedLocations[2] = LocationTypes[28];
                // Origin 149 restricts twelve origins spread from 0 to 139, including 135 and 139
                // from this method. It spreads Skills[0] over three skill slots and Skills[4] over
                // two. Its locations are written 27, 28, 29, the exact reverse of the common
                // order.
                Origins[149].Gender = Dictionary.Gender[0];
                Origins[149].OriginRestrict[0] = Origins[87];
                Origins[149].OriginRestrict[1] = Origins[12];
                Origins[149].OriginRestrict[2] = Origins[74];
                Origins[149].OriginRestrict[3] = Origins[72];
                Origins[149].OriginRestrict[4] = Origins[76];
                Origins[149].OriginRestrict[5] = Origins[78];
                Origins[149].OriginRestrict[6] = Origins[0];
                Origins[149].OriginRestrict[7] = Origins[93];
                Origins[149].OriginRestrict[8] = Origins[101];
                Origins[149].OriginRestrict[9] = Origins[95];
                Origins[149].OriginRestrict[10] = Origins[135];
                Origins[149].OriginRestrict[11] = Origins[139];
                Origins[149].Stats[0].StatType = Stats[2];
                Origins[149].Stats[1].StatType = Stats[1];
                Origins[149].Stats[2].StatType = Stats[3];
                Origins[149].Stats[3].StatType = Stats[0];
                Origins[149].Perks[0].PerkType = Perks[18];
                Origins[149].Perks[1].PerkType = Perks[23];
                Origins[149].Skills[0].SkillType = Skills[0];
                Origins[149].Skills[1].SkillType = Skills[4];
                Origins[149].Skills[2].SkillType = Skills[0];
                Origins[149].Skills[3].SkillType = Skills[0];
                Origins[149].Skills[4].SkillType = Skills[4];
                Origins[149].AllowedLocations[0] = LocationTypes[27];
                Origins[149].AllowedLocations[1] = LocationTypes[28];
                Origins[149].AllowedLocations[2] = LocationTypes[29];
                Origins[149].MinStats[0].StatType = Stats[1];
                // Origin 150 fills OriginRestrict slots 0 through 15, sixteen entries, and shares
                // nine of them with origin 149: 87, 74, 72, 76, 78, 0, 93, 95 and 135. It sets
                // MaxStats slot 0 to Stats[4], which is in none of its stat slots.
                Origins[150].Gender = Dictionary.Gender[0];
                Origins[150].OriginRestrict[0] = Origins[87];
                Origins[150].OriginRestrict[1] = Origins[60];
                Origins[150].OriginRestrict[2] = Origins[74];
                Origins[150].OriginRestrict[3] = Origins[72];
                Origins[150].OriginRestrict[4] = Origins[76];
                Origins[150].OriginRestrict[5] = Origins[78];
                Origins[150].OriginRestrict[6] = Origins[0];
                Origins[150].OriginRestrict[7] = Origins[93];
                Origins[150].OriginRestrict[8] = Origins[95];
                Origins[150].OriginRestrict[9] = Origins[102];
                Origins[150].OriginRestrict[10] = Origins[132];
                Origins[150].OriginRestrict[11] = Origins[135];
                Origins[150].OriginRestrict[12] = Origins[138];
                Origins[150].OriginRestrict[13] = Origins[105];
                Origins[150].OriginRestrict[14] = Origins[110];
                Origins[150].OriginRestrict[15] = Origins[134];
                Origins[150].Stats[0].StatType = Stats[5];
                Origins[150].Stats[1].StatType = Stats[1];
                Origins[150].Perks[0].PerkType = Perks[22];
                Origins[150].Skills[0].SkillType = Skills[0];
                Origins[150].Skills[1].SkillType = Skills[4];
                Origins[150].Skills[2].SkillType = Skills[0];
                Origins[150].Skills[3].SkillType = Skills[4];
                Origins[150].AllowedLocations[0] = LocationTypes[27];
                Origins[150].AllowedLocations[1] = LocationTypes[29];
                Origins[150].AllowedLocations[2] = LocationTypes[28];
                Origins[150].MaxStats[0].StatType = Stats[4];
                // Origin 151 writes no stats yet sets MaxStats slot 0 to Stats[0]; it takes one
                // perk, two Skills[0] slots and the locations 27, 29, 28.
                Origins[151].Gender = Dictionary.Gender[0];
                Origins[151].Perks[0].PerkType = Perks[10];
                Origins[151].Skills[0].SkillType = Skills[0];
                Origins[151].Skills[1].SkillType = Skills[0];
                Origins[151].AllowedLocations[0] = LocationTypes[27];
                Origins[151].AllowedLocations[1] = LocationTypes[29];
                Origins[151].AllowedLocations[2] = LocationTypes[28];
                Origins[151].MaxStats[0].StatType = Stats[0];
                // Origin 152 restricts eight origins from 88 to 142, two of them (112 and 142)
                // written earlier in this method, and lists its locations starting with 28.
                Origins[152].Gender = Dictionary.Gender[0];
                Origins[152].OriginRestrict[0] = Origins[88];
                Origins[152].OriginRestrict[1] = Origins[89];
                Origins[152].OriginRestrict[2] = Origins[91];
                Origins[152].OriginRestrict[3] = Origins[92];
                Origins[152].OriginRestrict[4] = Origins[98];
                Origins[152].OriginRestrict[5] = Origins[104];
                Origins[152].OriginRestrict[6] = Origins[112];
                Origins[152].OriginRestrict[7] = Origins[142];
                Origins[152].Stats[0].StatType = Stats[2];
                Origins[152].Stats[1].StatType = Stats[3];
                Origins[152].Skills[0].SkillType = Skills[6];
                Origins[152].AllowedLocations[0] = LocationTypes[28];
                Origins[152].AllowedLocations[1] = LocationTypes[27];
                Origins[152].AllowedLocations[2] = LocationTypes[29];
                // Origin 153 shares 89, 91, 92 and 142 with the restriction list of 152 and adds
                // 102 and 138; its four skill slots hold three different types, with Skills[6]
                // twice.
                Origins[153].Gender = Dictionary.Gender[0];
                Origins[153].OriginRestrict[0] = Origins[89];
                Origins[153].OriginRestrict[1] = Origins[91];
                Origins[153].OriginRestrict[2] = Origins[92];
                Origins[153].OriginRestrict[3] = Origins[102];
                Origins[153].OriginRestrict[4] = Origins[138];
                Origins[153].OriginRestrict[5] = Origins[142];
                Origins[153].Perks[0].PerkType = Perks[15];
                Origins[153].Skills[0].SkillType = Skills[4];
                Origins[153].Skills[1].SkillType = Skills[6];
                Origins[153].Skills[2].SkillType = Skills[6];
                Origins[153].Skills[3].SkillType = Skills[5];
                Origins[153].AllowedLocations[0] = LocationTypes[29];
                Origins[153].AllowedLocations[1] = LocationTypes[28];
                Origins[153].AllowedLocations[2] = LocationTypes[27];
                Origins[153].MinStats[0].StatType = Stats[4];
                // Origin 154 restricts seven origins, four of which (120, 132, 135 and 137) are
                // written by this method. It fills four Skills[0] slots and uses Crafts[7], which
                // origin 170 also takes.
                Origins[154].Gender = Dictionary.Gender[0];
                Origins[154].OriginRestrict[0] = Origins[93];
                Origins[154].OriginRestrict[1] = Origins[97];
                Origins[154].OriginRestrict[2] = Origins[101];
                Origins[154].OriginRestrict[3] = Origins[132];
                Origins[154].OriginRestrict[4] = Origins[135];
                Origins[154].OriginRestrict[5] = Origins[137];
                Origins[154].OriginRestrict[6] = Origins[120];
                Origins[154].Stats[0].StatType = Stats[2];
                Origins[154].Stats[1].StatType = Stats[4];
                Origins[154].Perks[0].PerkType = Perks[25];
                Origins[154].Skills[0].SkillType = Skills[0];
                Origins[154].Skills[1].SkillType = Skills[0];
                Origins[154].Skills[2].SkillType = Skills[0];
                Origins[154].Skills[3].SkillType = Skills[0];
                Origins[154].Crafts[0].CraftType = Crafts[7];
                Origins[154].AllowedLocations[0] = LocationTypes[29];
                Origins[154].AllowedLocations[1] = LocationTypes[28];
                Origins[154].AllowedLocations[2] = LocationTypes[27];
                // Origin 155 has a two-entry OriginRestrict list (89 and 102), takes Perks[24] as
                // its only perk and sets MinStats slot 0 to Stats[4], the type in its first stat
                // slot.
                Origins[155].Gender = Dictionary.Gender[0];
                Origins[155].OriginRestrict[0] = Origins[89];
                Origins[155].OriginRestrict[1] = Origins[102];
                Origins[155].Stats[0].StatType = Stats[4];
                Origins[155].Stats[1].StatType = Stats[3];
                Origins[155].Perks[0].PerkType = Perks[24];
                Origins[155].AllowedLocations[0] = LocationTypes[29];
                Origins[155].AllowedLocations[1] = LocationTypes[28];
                Origins[155].AllowedLocations[2] = LocationTypes[27];
                Origins[155].MinStats[0].StatType = Stats[4];
                // Origin 156 restricts five origins, including 140, and is the only origin here
                // with NeedBiome Biomes[4]; its skill slots begin and end with Skills[2].
                Origins[156].Gender = Dictionary.Gender[0];
                Origins[156].OriginRestrict[0] = Origins[90];
                Origins[156].OriginRestrict[1] = Origins[93];
                Origins[156].OriginRestrict[2] = Origins[103];
                Origins[156].OriginRestrict[3] = Origins[105];
                Origins[156].OriginRestrict[4] = Origins[140];
                Origins[156].Stats[0].StatType = Stats[0];
                Origins[156].Stats[1].StatType = Stats[2];
                Origins[156].Perks[0].PerkType = Perks[6];
                Origins[156].Skills[0].SkillType = Skills[2];
                Origins[156].Skills[1].SkillType = Skills[6];
                Origins[156].Skills[2].SkillType = Skills[5];
                Origins[156].Skills[3].SkillType = Skills[2];
                Origins[156].AllowedLocations[0] = LocationTypes[29];
                Origins[156].AllowedLocations[1] = LocationTypes[28];
                Origins[156].AllowedLocations[2] = LocationTypes[27];
                Origins[156].NeedBiome = Biomes[4];
                // Origin 157 restricts nine origins, including 112, 113 and 131 from earlier in
                // this method, and repeats Skills[5] in slots 0 and 4. It writes only locations 28
                // and 27 and shares NeedBiome Biomes[2] with origin 128.
                Origins[157].Gender = Dictionary.Gender[0];
                Origins[157].OriginRestrict[0] = Origins[88];
                Origins[157].OriginRestrict[1] = Origins[89];
                Origins[157].OriginRestrict[2] = Origins[91];
                Origins[157].OriginRestrict[3] = Origins[92];
                Origins[157].OriginRestrict[4] = Origins[103];
                Origins[157].OriginRestrict[5] = Origins[104];
                Origins[157].OriginRestrict[6] = Origins[112];
                Origins[157].OriginRestrict[7] = Origins[113];
                Origins[157].OriginRestrict[8] = Origins[131];
                Origins[157].Stats[0].StatType = Stats[0];
                Origins[157].Stats[1].StatType = Stats[1];
                Origins[157].Stats[2].StatType = Stats[5];
                Origins[157].Perks[0].PerkType = Perks[6];
                Origins[157].Skills[0].SkillType = Skills[5];
                Origins[157].Skills[1].SkillType = Skills[0];
                Origins[157].Skills[2].SkillType = Skills[1];
                Origins[157].Skills[3].SkillType = Skills[6];
                Origins[157].Skills[4].SkillType = Skills[5];
                Origins[157].AllowedLocations[0] = LocationTypes[28];
                Origins[157].AllowedLocations[1] = LocationTypes[27];
                Origins[157].NeedBiome = Biomes[2];
                // Origin 158's three OriginNeeds entries (26, 28, 14) all come from the low end of
                // the table. It lists Stats[1] twice, in slots 0 and 2, fills four Skills[0] slots
                // and sets MinStats slot 0 to Stats[2], the type in its stat slot 3. Only
                // locations 29 and 28 are written.
                Origins[158].Gender = Dictionary.Gender[0];
                Origins[158].OriginNeeds[0] = Origins[26];
                Origins[158].OriginNeeds[1] = Origins[28];
                Origins[158].OriginNeeds[2] = Origins[14];
                Origins[158].Stats[0].StatType = Stats[1];
                Origins[158].Stats[1].StatType = Stats[0];
                Origins[158].Stats[2].StatType = Stats[1];
                Origins[158].Stats[3].StatType = Stats[2];
                Origins[158].Perks[0].PerkType = Perks[5];
                Origins[158].Perks[1].PerkType = Perks[18];
                Origins[158].Skills[0].SkillType = Skills[0];
                Origins[158].Skills[1].SkillType = Skills[0];
                Origins[158].Skills[2].SkillType = Skills[0];
                Origins[158].Skills[3].SkillType = Skills[0];
                Origins[158].AllowedLocations[0] = LocationTypes[29];
                Origins[158].AllowedLocations[1] = LocationTypes[28];
                Origins[158].MinStats[0].StatType = Stats[2];
                // Origin 159's six OriginNeeds entries include 107 and 119 from earlier in this
                // method; its MinStats slot 0 is Stats[3], the same type as its first stat slot.
                Origins[159].Gender = Dictionary.Gender[0];
                Origins[159].OriginNeeds[0] = Origins[88];
                Origins[159].OriginNeeds[1] = Origins[98];
                Origins[159].OriginNeeds[2] = Origins[99];
                Origins[159].OriginNeeds[3] = Origins[100];
                Origins[159].OriginNeeds[4] = Origins[107];
                Origins[159].OriginNeeds[5] = Origins[119];
                Origins[159].Stats[0].StatType = Stats[3];
                Origins[159].Stats[1].StatType = Stats[1];
                Origins[159].Stats[2].StatType = Stats[2];
                Origins[159].Skills[0].SkillType = Skills[6];
                Origins[159].Skills[1].SkillType = Skills[6];
                Origins[159].AllowedLocations[0] = LocationTypes[29];
                Origins[159].AllowedLocations[1] = LocationTypes[28];
                Origins[159].AllowedLocations[2] = LocationTypes[27];
                Origins[159].MinStats[0].StatType = Stats[3];
                // Origin 160 uses Gender[1] and restricts ten origins, seven of them (108, 111,
                // 113, 123, 124, 132, 140) written in this method. Its six skill slots hold four
                // types, with Skills[3] and Skills[6] each taking two slots.
                Origins[160].Gender = Dictionary.Gender[1];
                Origins[160].OriginRestrict[0] = Origins[90];
                Origins[160].OriginRestrict[1] = Origins[93];
                Origins[160].OriginRestrict[2] = Origins[94];
                Origins[160].OriginRestrict[3] = Origins[108];
                Origins[160].OriginRestrict[4] = Origins[111];
                Origins[160].OriginRestrict[5] = Origins[113];
                Origins[160].OriginRestrict[6] = Origins[123];
                Origins[160].OriginRestrict[7] = Origins[124];
                Origins[160].OriginRestrict[8] = Origins[132];
                Origins[160].OriginRestrict[9] = Origins[140];
                Origins[160].Stats[0].StatType = Stats[4];
                Origins[160].Stats[1].StatType = Stats[0];
                Origins[160].Perks[0].PerkType = Perks[23];
                Origins[160].Skills[0].SkillType = Skills[3];
                Origins[160].Skills[1].SkillType = Skills[0];
                Origins[160].Skills[2].SkillType = Skills[6];
                Origins[160].Skills[3].SkillType = Skills[3];
                Origins[160].Skills[4].SkillType = Skills[6];
                Origins[160].Skills[5].SkillType = Skills[5];
                Origins[160].AllowedLocations[0] = LocationTypes[29];
                Origins[160].AllowedLocations[1] = LocationTypes[28];
                Origins[160].AllowedLocations[2] = LocationTypes[27];
                Origins[160].MinStats[0].StatType = Stats[4];
                // Origin 161 fills OriginNeeds slots 0 to 10. It is the first of two origins here
                // with two MinStats slots, Stats[0] and Stats[4], and Stats[0] occupies three of
                // its five stat slots.
                Origins[161].Gender = Dictionary.Gender[0];
                Origins[161].OriginNeeds[0] = Origins[91];
                Origins[161].OriginNeeds[1] = Origins[93];
                Origins[161].OriginNeeds[2] = Origins[95];
                Origins[161].OriginNeeds[3] = Origins[97];
                Origins[161].OriginNeeds[4] = Origins[101];
                Origins[161].OriginNeeds[5] = Origins[104];
                Origins[161].OriginNeeds[6] = Origins[106];
                Origins[161].OriginNeeds[7] = Origins[109];
                Origins[161].OriginNeeds[8] = Origins[113];
                Origins[161].OriginNeeds[9] = Origins[114];
                Origins[161].OriginNeeds[10] = Origins[120];
                Origins[161].Stats[0].StatType = Stats[0];
                Origins[161].Stats[1].StatType = Stats[0];
                Origins[161].Stats[2].StatType = Stats[0];
                Origins[161].Stats[3].StatType = Stats[1];
                Origins[161].Stats[4].StatType = Stats[5];
                Origins[161].Perks[0].PerkType = Perks[11];
                Origins[161].Skills[0].SkillType = Skills[7];
                Origins[161].Skills[1].SkillType = Skills[7];
                Origins[161].AllowedLocations[0] = LocationTypes[29];
                Origins[161].AllowedLocations[1] = LocationTypes[28];
                Origins[161].AllowedLocations[2] = LocationTypes[27];
                // Both MinStats slots 0 and 1 are written, so the MinStats array of this origin
                // needs at least two slots, as it does for origin 172.
                Origins[161].MinStats[0].StatType = Stats[0];
                Origins[161].MinStats[1].StatType = Stats[4];
                // Origin 162 has the longest OriginRestrict list in this method, twenty-two
                // entries in slots 0 to 21, seventeen of which are origins this method also writes
                // (108 through 140). A shorter array would throw at the first missing index and
                // leave 162's stats, perks and skills and all of origins 163 to 176 unset.
                Origins[162].Gender = Dictionary.Gender[0];
                Origins[162].OriginRestrict[0] = Origins[89];
                Origins[162].OriginRestrict[1] = Origins[90];
                Origins[162].OriginRestrict[2] = Origins[94];
                Origins[162].OriginRestrict[3] = Origins[103];
                Origins[162].OriginRestrict[4] = Origins[105];
                Origins[162].OriginRestrict[5] = Origins[108];
                Origins[162].OriginRestrict[6] = Origins[114];
                Origins[162].OriginRestrict[7] = Origins[115];
                Origins[162].OriginRestrict[8] = Origins[117];
                Origins[162].OriginRestrict[9] = Origins[118];
                Origins[162].OriginRestrict[10] = Origins[122];
                Origins[162].OriginRestrict[11] = Origins[123];
                Origins[162].OriginRestrict[12] = Origins[125];
                Origins[162].OriginRestrict[13] = Origins[126];
                Origins[162].OriginRestrict[14] = Origins[127];
                Origins[162].OriginRestrict[15] = Origins[129];
                Origins[162].OriginRestrict[16] = Origins[132];
                Origins[162].OriginRestrict[17] = Origins[136];
                Origins[162].OriginRestrict[18] = Origins[137];
                Origins[162].OriginRestrict[19] = Origins[138];
                Origins[162].OriginRestrict[20] = Origins[139];
                Origins[162].OriginRestrict[21] = Origins[140];
                Origins[162].Stats[0].StatType = Stats[2];
                Origins[162].Stats[1].StatType = Stats[0];
                Origins[162].Perks[0].PerkType = Perks[15];
                Origins[162].Perks[1].PerkType = Perks[18];
                Origins[162].Perks[2].PerkType = Perks[6];
                Origins[162].Skills[0].SkillType = Skills[0];
                Origins[162].Skills[1].SkillType = Skills[5];
                Origins[162].Skills[2].SkillType = Skills[5];
                Origins[162].Skills[3].SkillType = Skills[0];
                Origins[162].Skills[4].SkillType = Skills[1];
                Origins[162].Skills[5].SkillType = Skills[0];
                // Skills[2] in slot 6 ends a seven-slot skill list that mixes four types, with
                // Skills[0] three times and Skills[5] twice.
                Origins[162].Skills[6].SkillType = Skills[2];
                Origins[162].AllowedLocations[0] = LocationTypes[29];
                Origins[162].AllowedLocations[1] = LocationTypes[28];
                Origins[162].AllowedLocations[2] = LocationTypes[27];
                // Origin 163 needs eleven origins, from 88 up to 143, and carries Items[62], the
                // only use of that item index in this method; MinStats slot 0 is Stats[3],
                // matching its first stat slot.
                Origins[163].Gender = Dictionary.Gender[0];
                Origins[163].OriginNeeds[0] = Origins[88];
                Origins[163].OriginNeeds[1] = Origins[97];
                Origins[163].OriginNeeds[2] = Origins[98];
                Origins[163].OriginNeeds[3] = Origins[99];
                Origins[163].OriginNeeds[4] = Origins[100];
                Origins[163].OriginNeeds[5] = Origins[101];
                Origins[163].OriginNeeds[6] = Origins[107];
                Origins[163].OriginNeeds[7] = Origins[134];
                Origins[163].OriginNeeds[8] = Origins[135];
                Origins[163].OriginNeeds[9] = Origins[142];
                Origins[163].OriginNeeds[10] = Origins[143];
                Origins[163].Stats[0].StatType = Stats[3];
                Origins[163].Stats[1].StatType = Stats[1];
                Origins[163].Perks[0].PerkType = Perks[15];
                Origins[163].Perks[1].PerkType = Perks[23];
                Origins[163].Perks[2].PerkType = Perks[25];
                Origins[163].Skills[0].SkillType = Skills[6];
                Origins[163].Skills[1].SkillType = Skills[6];
                Origins[163].AllowedLocations[0] = LocationTypes[29];
                Origins[163].AllowedLocations[1] = LocationTypes[28];
                Origins[163].AllowedLocations[2] = LocationTypes[27];
                Origins[163].Items[0].Item = Items[62];
                Origins[163].MinStats[0].StatType = Stats[3];
                // Origin 164 writes no stats. It has one perk and five skill slots: Skills[0]
                // three times, followed by Skills[1] and Skills[2], the same pair that origin 170
                // places in slots 4 and 5.
                Origins[164].Gender = Dictionary.Gender[0];
                Origins[164].Perks[0].PerkType = Perks[18];
                Origins[164].Skills[0].SkillType = Skills[0];
                Origins[164].Skills[1].SkillType = Skills[0];
                Origins[164].Skills[2].SkillType = Skills[0];
                Origins[164].Skills[3].SkillType = Skills[1];
                Origins[164].Skills[4].SkillType = Skills[2];
                Origins[164].AllowedLocations[0] = LocationTypes[29];
                Origins[164].AllowedLocations[1] = LocationTypes[28];
                Origins[164].AllowedLocations[2] = LocationTypes[27];
                // Origin 165 restricts only 89 and 93 and pairs two Skills[4] slots with one
                // Skills[6].
                Origins[165].Gender = Dictionary.Gender[0];
                Origins[165].OriginRestrict[0] = Origins[89];
                Origins[165].OriginRestrict[1] = Origins[93];
                Origins[165].Stats[0].StatType = Stats[0];
                Origins[165].Stats[1].StatType = Stats[4];
                Origins[165].Perks[0].PerkType = Perks[19];
                Origins[165].Perks[1].PerkType = Perks[22];
                Origins[165].Skills[0].SkillType = Skills[4];
                Origins[165].Skills[1].SkillType = Skills[4];
                Origins[165].Skills[2].SkillType = Skills[6];
                Origins[165].AllowedLocations[0] = LocationTypes[29];
                Origins[165].AllowedLocations[1] = LocationTypes[28];
                Origins[165].AllowedLocations[2] = LocationTypes[27];
                // Origin 166 has one stat slot and two perks, and writes locations 29 and 27
                // without 28.
                Origins[166].Gender = Dictionary.Gender[0];
                Origins[166].Stats[0].StatType = Stats[3];
                Origins[166].Perks[0].PerkType = Perks[5];
                Origins[166].Perks[1].PerkType = Perks[23];
                Origins[166].Skills[0].SkillType = Skills[0];
                Origins[166].Skills[1].SkillType = Skills[6];
                Origins[166].Skills[2].SkillType = Skills[6];
                Origins[166].AllowedLocations[0] = LocationTypes[29];
                Origins[166].AllowedLocations[1] = LocationTypes[27];
                // Origin 167 fills OriginNeeds slots 0 to 13, fourteen entries, all from indices 0
                // to 46. Its six skill slots hold Skills[0] three times, Skills[1] twice and
                // Skills[6] once.
                Origins[167].Gender = Dictionary.Gender[0];
                Origins[167].OriginNeeds[0] = Origins[12];
                Origins[167].OriginNeeds[1] = Origins[28];
                Origins[167].OriginNeeds[2] = Origins[10];
                Origins[167].OriginNeeds[3] = Origins[14];
                Origins[167].OriginNeeds[4] = Origins[32];
                Origins[167].OriginNeeds[5] = Origins[0];
                Origins[167].OriginNeeds[6] = Origins[16];
                Origins[167].OriginNeeds[7] = Origins[8];
                Origins[167].OriginNeeds[8] = Origins[6];
                Origins[167].OriginNeeds[9] = Origins[26];
                Origins[167].OriginNeeds[10] = Origins[30];
                Origins[167].OriginNeeds[11] = Origins[0];
                Origins[167].OriginNeeds[12] = Origins[46];
                Origins[167].OriginNeeds[13] = Origins[40];
                Origins[167].Stats[0].StatType = Stats[2];
                Origins[167].Stats[1].StatType = Stats[1];
                Origins[167].Stats[2].StatType = Stats[4];
                Origins[167].Stats[3].StatType = Stats[0];
                Origins[167].Skills[0].SkillType = Skills[0];
                Origins[167].Skills[1].SkillType = Skills[6];
                Origins[167].Skills[2].SkillType = Skills[0];
                Origins[167].Skills[3].SkillType = Skills[1];
                Origins[167].Skills[4].SkillType = Skills[0];
                Origins[167].Skills[5].SkillType = Skills[1];
                Origins[167].AllowedLocations[0] = LocationTypes[29];
                Origins[167].AllowedLocations[1] = LocationTypes[28];
                Origins[167].AllowedLocations[2] = LocationTypes[27];
                // Origin 168 uses Stats[5] in both stat slots, two Skills[6] slots and Items[60],
                // the same item as origin 144.
                Origins[168].Gender = Dictionary.Gender[0];
                Origins[168].Stats[0].StatType = Stats[5];
                Origins[168].Stats[1].StatType = Stats[5];
                Origins[168].Skills[0].SkillType = Skills[6];
                Origins[168].Skills[1].SkillType = Skills[6];
                Origins[168].AllowedLocations[0] = LocationTypes[29];
                Origins[168].AllowedLocations[1] = LocationTypes[28];
                Origins[168].AllowedLocations[2] = LocationTypes[27];
                Origins[168].Items[0].Item = Items[60];
                // Origin 169 writes three perks and two Skills[0] slots but only location slot 0,
                // LocationTypes[29].
                Origins[169].Gender = Dictionary.Gender[0];
                Origins[169].Stats[0].StatType = Stats[2];
                Origins[169].Stats[1].StatType = Stats[0];
                Origins[169].Perks[0].PerkType = Perks[5];
                Origins[169].Perks[1].PerkType = Perks[23];
                Origins[169].Perks[2].PerkType = Perks[18];
                Origins[169].Skills[0].SkillType = Skills[0];
                Origins[169].Skills[1].SkillType = Skills[0];
                Origins[169].AllowedLocations[0] = LocationTypes[29];
                // Origin 170 restricts Origins[12], the single restriction of 113 and 140 as well.
                // It uses all eight skill slots with Skills[0] in five of them, takes Crafts[7] as
                // origin 154 does, and writes locations 29 and 27.
                Origins[170].Gender = Dictionary.Gender[0];
                Origins[170].OriginRestrict[0] = Origins[12];
                Origins[170].Stats[0].StatType = Stats[1];
                Origins[170].Stats[1].StatType = Stats[0];
                Origins[170].Skills[0].SkillType = Skills[4];
                Origins[170].Skills[1].SkillType = Skills[0];
                Origins[170].Skills[2].SkillType = Skills[0];
                Origins[170].Skills[3].SkillType = Skills[0];
                Origins[170].Skills[4].SkillType = Skills[1];
                Origins[170].Skills[5].SkillType = Skills[2];
                Origins[170].Skills[6].SkillType = Skills[0];
                Origins[170].Skills[7].SkillType = Skills[0];
                Origins[170].Crafts[0].CraftType = Crafts[7];
                Origins[170].AllowedLocations[0] = LocationTypes[29];
                Origins[170].AllowedLocations[1] = LocationTypes[27];
                // Origin 171 uses Gender[1], three Skills[2] slots and Crafts[6], the only use of
                // that craft index here, and it is the only origin in this method to set
                // NeedSublocation.
                Origins[171].Gender = Dictionary.Gender[1];
                Origins[171].OriginRestrict[0] = Origins[90];
                Origins[171].OriginRestrict[1] = Origins[99];
                Origins[171].Stats[0].StatType = Stats[0];
                Origins[171].Stats[1].StatType = Stats[0];
                Origins[171].Stats[2].StatType = Stats[1];
                Origins[171].Stats[3].StatType = Stats[4];
                Origins[171].Perks[0].PerkType = Perks[6];
                Origins[171].Perks[1].PerkType = Perks[12];
                Origins[171].Skills[0].SkillType = Skills[2];
                Origins[171].Skills[1].SkillType = Skills[2];
                Origins[171].Skills[2].SkillType = Skills[2];
                Origins[171].Crafts[0].CraftType = Crafts[6];
                Origins[171].AllowedLocations[0] = LocationTypes[29];
                Origins[171].AllowedLocations[1] = LocationTypes[28];
                Origins[171].AllowedLocations[2] = LocationTypes[27];
                // NeedSublocation reads from the same LocationTypes table as AllowedLocations but
                // at index 15, outside the 27 to 29 range that every AllowedLocations slot here
                // uses.
                Origins[171].NeedSublocation = LocationTypes[15];
                Origins[171].MinStats[0].StatType = Stats[0];
                // Origin 172 needs seven origins, including 134 written earlier here, sets two
                // MinStats slots (Stats[0] and Stats[1]) and writes only location slot 0. Its six
                // skill slots hold Skills[6], Skills[7] and Skills[4] twice each.
                Origins[172].Gender = Dictionary.Gender[0];
                Origins[172].OriginNeeds[0] = Origins[91];
                Origins[172].OriginNeeds[1] = Origins[93];
                Origins[172].OriginNeeds[2] = Origins[95];
                Origins[172].OriginNeeds[3] = Origins[97];
                Origins[172].OriginNeeds[4] = Origins[101];
                Origins[172].OriginNeeds[5] = Origins[104];
                Origins[172].OriginNeeds[6] = Origins[134];
                Origins[172].Stats[0].StatType = Stats[1];
                Origins[172].Stats[1].StatType = Stats[4];
                Origins[172].Stats[2].StatType = Stats[5];
                Origins[172].Stats[3].StatType = Stats[3];
                Origins[172].Perks[0].PerkType = Perks[5];
                Origins[172].Skills[0].SkillType = Skills[6];
                Origins[172].Skills[1].SkillType = Skills[7];
                Origins[172].Skills[2].SkillType = Skills[4];
                Origins[172].Skills[3].SkillType = Skills[6];
                Origins[172].Skills[4].SkillType = Skills[4];
                Origins[172].Skills[5].SkillType = Skills[7];
                Origins[172].AllowedLocations[0] = LocationTypes[29];
                Origins[172].MinStats[0].StatType = Stats[0];
                Origins[172].MinStats[1].StatType = Stats[1];
                // Origin 173's eight OriginNeeds entries include 106, 120, 129, 132 and 135 from
                // this method, and each of its five stat slots holds a different type.
                Origins[173].Gender = Dictionary.Gender[0];
                Origins[173].OriginNeeds[0] = Origins[93];
                Origins[173].OriginNeeds[1] = Origins[97];
                Origins[173].OriginNeeds[2] = Origins[101];
                Origins[173].OriginNeeds[3] = Origins[106];
                Origins[173].OriginNeeds[4] = Origins[120];
                Origins[173].OriginNeeds[5] = Origins[132];
                Origins[173].OriginNeeds[6] = Origins[129];
                Origins[173].OriginNeeds[7] = Origins[135];
                Origins[173].Stats[0].StatType = Stats[0];
                Origins[173].Stats[1].StatType = Stats[1];
                Origins[173].Stats[2].StatType = Stats[4];
                Origins[173].Stats[3].StatType = Stats[5];
                Origins[173].Stats[4].StatType = Stats[3];
                Origins[173].Perks[0].PerkType = Perks[19];
                Origins[173].Skills[0].SkillType = Skills[4];
                Origins[173].Skills[1].SkillType = Skills[6];
                Origins[173].Skills[2].SkillType = Skills[4];
                Origins[173].Skills[3].SkillType = Skills[6];
                Origins[173].AllowedLocations[0] = LocationTypes[29];
                Origins[173].AllowedLocations[1] = LocationTypes[28];
                Origins[173].AllowedLocations[2] = LocationTypes[27];
                // Origin 174 restricts three low-index origins (16, 12, 30), has two perks and
                // four Skills[0] slots, and writes a single location, LocationTypes[29].
                Origins[174].Gender = Dictionary.Gender[0];
                Origins[174].OriginRestrict[0] = Origins[16];
                Origins[174].OriginRestrict[1] = Origins[12];
                Origins[174].OriginRestrict[2] = Origins[30];
                Origins[174].Perks[0].PerkType = Perks[19];
                Origins[174].Perks[1].PerkType = Perks[22];
                Origins[174].Skills[0].SkillType = Skills[0];
                Origins[174].Skills[1].SkillType = Skills[0];
                Origins[174].Skills[2].SkillType = Skills[0];
                Origins[174].Skills[3].SkillType = Skills[0];
                Origins[174].AllowedLocations[0] = LocationTypes[29];
                // Origin 175 gets one perk, two Skills[4] slots and locations 29 and 27.
                Origins[175].Gender = Dictionary.Gender[0];
                Origins[175].Perks[0].PerkType = Perks[16];
                Origins[175].Skills[0].SkillType = Skills[4];
                Origins[175].Skills[1].SkillType = Skills[4];
                Origins[175].AllowedLocations[0] = LocationTypes[29];
                Origins[175].AllowedLocations[1] = LocationTypes[27];
                // Origin 176 is the last entry written here. Its gender, the OriginRestrict slots
                // 0, 1, 2, 4, 5, 6 and 7, and Perks slot 0 are all this method sets for it; no
                // stat, skill or location slot is written.
                Origins[176].Gender = Dictionary.Gender[0];
                Origins[176].OriginRestrict[0] = Origins[94];
                Origins[176].OriginRestrict[1] = Origins[112];
                Origins[176].OriginRestrict[2] = Origins[16];
                Origins[176].OriginRestrict[4] = Origins[10];
                Origins[176].OriginRestrict[5] = Origins[12];
                Origins[176].OriginRestrict[6] = Origins[8];
                Origins[176].OriginRestrict[7] = Origins[6];
                Origins[176].Perks[0].PerkType = Perks[5];
            }
            catch (Exception ex)
            {
                // Catches every exception type and builds one string from the message, the literal
                // " Source = " and the stack trace. Nothing is rethrown, so the method returns
                // normally, and a caller cannot tell from the call alone that the origins after
                // the failing line were left unfilled.
                Error.AddError(ex.Message + " Source = " + ex.StackTrace, "");
            }
        }
    }
}
