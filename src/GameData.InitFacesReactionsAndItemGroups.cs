/*
 * Links entries of the static GameData tables to each other by fixed index, without creating or
 * computing anything. Face parts get a group, subgroup, gender value, restricted-part list and
 * first MaxStats stat type. Reactions get flavour-text lists. Stat checks, body parts, condition
 * progressions, skill groups, item groups and items get the stats, abilities, conditions, skills,
 * groups, knowledge, rarity, legality, slots and skill checks they point at. Every table element
 * and nested array written into must already exist at a sufficient length before the call. One try
 * block wraps all of it, so the first exception skips every later assignment and goes to
 * Error.AddError instead of the caller.
 */
using System;
using System.Text.RegularExpressions;
namespace LogicEngine
{
    // The base game data set
    public static partial class GameData
    {
        /// <summary>
        /// Takes no arguments and returns nothing; all of its effect is on the shared static tables
        /// of GameData. Each right-hand side is read from a table by a literal index, so it only
        /// picks up entries that earlier initialisation has already stored at those indexes. It
        /// only assigns, and never allocates an element or a nested array.
        /// </summary>
        public static void InitValues9()
        {
            // There is no rollback. If one statement throws, for example on an index past the end
            // of a Texts array, everything above it stays written and everything below it is never
            // run. The tables are then left partly linked: face parts may be set while reactions,
            // checks and items are not.
            try
            {
                // Face parts are set up in index order from 47 to 204, and each part's fields are
                // assigned one after another. Every restricted-part list is filled from slot 0
                // upward with no gaps. The length of each part's RestrictedParts array must
                // therefore cover the highest slot written for it. Here that is slot 5, so six
                // entries.
                FaceParts[47].Subgroup = FaceSubgroups[11];
                // Gender values are taken from Dictionary.Gender by index, and across this run
                // indexes 0, 1 and 2 all occur. Only the index is chosen here; what each entry
                // means is defined where Dictionary.Gender is filled.
                FaceParts[47].Gender = Dictionary.Gender[0];
                // The parts listed for 47 (159, 161, 162, 163, 165 and 174) all receive
                // FaceGroups[6] further down. FaceParts[159] in turn lists 47 in its own
                // restricted list. Each side of such a pair is written by its own statement, so
                // editing one side does not change the other.
                FaceParts[47].RestrictedParts[0] = FaceParts[159];
                FaceParts[47].RestrictedParts[1] = FaceParts[161];
                FaceParts[47].RestrictedParts[2] = FaceParts[162];
                FaceParts[47].RestrictedParts[3] = FaceParts[174];
                FaceParts[47].RestrictedParts[4] = FaceParts[165];
                FaceParts[47].RestrictedParts[5] = FaceParts[163];
                // Only the StatType of the first MaxStats entry is set, and no other field of that
                // entry is touched in this method. The same Stats[3] is given to parts 47, 48, 97,
                // 99, 132, 134, 135 and 144, which are the only MaxStats writes here.
                FaceParts[47].MaxStats[0].StatType = Stats[3];
                // FaceParts[48] fills eight restricted slots (0 to 7), so its array needs at least
                // eight entries. Like 47, it is listed back by FaceParts[159].
                FaceParts[48].Group = FaceGroups[3];
                FaceParts[48].Subgroup = FaceSubgroups[11];
                FaceParts[48].Gender = Dictionary.Gender[0];
                FaceParts[48].RestrictedParts[0] = FaceParts[159];
                FaceParts[48].RestrictedParts[1] = FaceParts[172];
                FaceParts[48].RestrictedParts[2] = FaceParts[171];
                FaceParts[48].RestrictedParts[3] = FaceParts[161];
                FaceParts[48].RestrictedParts[4] = FaceParts[162];
                FaceParts[48].RestrictedParts[5] = FaceParts[174];
                FaceParts[48].RestrictedParts[6] = FaceParts[165];
                FaceParts[48].RestrictedParts[7] = FaceParts[164];
                FaceParts[48].MaxStats[0].StatType = Stats[3];
                // Parts 49 to 56 form the FaceGroups[12] run and get no subgroup in this method.
                // The restriction targets of 49 and 53 (177, 193, 197 and 203) all belong to
                // FaceGroups[5], which is assigned near the end of the face-part block.
                FaceParts[49].Group = FaceGroups[12];
                FaceParts[49].Gender = Dictionary.Gender[0];
                FaceParts[49].RestrictedParts[0] = FaceParts[193];
                FaceParts[49].RestrictedParts[1] = FaceParts[203];
                FaceParts[49].RestrictedParts[2] = FaceParts[197];
                FaceParts[49].RestrictedParts[3] = FaceParts[177];
                FaceParts[50].Group = FaceGroups[12];
                FaceParts[50].Gender = Dictionary.Gender[1];
                FaceParts[51].Group = FaceGroups[12];
                FaceParts[51].Gender = Dictionary.Gender[0];
                FaceParts[52].Group = FaceGroups[12];
                FaceParts[52].Gender = Dictionary.Gender[0];
                FaceParts[53].Group = FaceGroups[12];
                FaceParts[53].Gender = Dictionary.Gender[0];
                FaceParts[53].RestrictedParts[0] = FaceParts[193];
                FaceParts[53].RestrictedParts[1] = FaceParts[197];
                FaceParts[54].Group = FaceGroups[12];
                FaceParts[54].Gender = Dictionary.Gender[0];
                FaceParts[55].Group = FaceGroups[12];
                FaceParts[55].Gender = Dictionary.Gender[0];
                FaceParts[56].Group = FaceGroups[12];
                FaceParts[56].Gender = Dictionary.Gender[0];
                // Parts 57 to 86 form the FaceGroups[9] run and get no subgroup here. Every
                // restricted entry in this run is one of FaceParts[18] through FaceParts[22], and
                // the list lengths vary from two to four. For example, FaceParts[65] fills only
                // slots 0 and 1, while FaceParts[79] fills slots 0 to 3.
                FaceParts[57].Group = FaceGroups[9];
                FaceParts[57].Gender = Dictionary.Gender[0];
                FaceParts[58].Group = FaceGroups[9];
                FaceParts[58].Gender = Dictionary.Gender[0];
                FaceParts[59].Group = FaceGroups[9];
                FaceParts[59].Gender = Dictionary.Gender[1];
                FaceParts[60].Group = FaceGroups[9];
                FaceParts[60].Gender = Dictionary.Gender[2];
                // The same four-entry list of 18, 19, 21 and 22 is written separately for parts
                // 60, 62, 66, 75 and 85. Changing the list for one of them leaves the others as
                // they are.
                FaceParts[60].RestrictedParts[0] = FaceParts[18];
                FaceParts[60].RestrictedParts[1] = FaceParts[19];
                FaceParts[60].RestrictedParts[2] = FaceParts[21];
                FaceParts[60].RestrictedParts[3] = FaceParts[22];
                FaceParts[61].Group = FaceGroups[9];
                FaceParts[61].Gender = Dictionary.Gender[0];
                FaceParts[62].Group = FaceGroups[9];
                FaceParts[62].Gender = Dictionary.Gender[2];
                FaceParts[62].RestrictedParts[0] = FaceParts[18];
                FaceParts[62].RestrictedParts[1] = FaceParts[19];
                FaceParts[62].RestrictedParts[2] = FaceParts[21];
                FaceParts[62].RestrictedParts[3] = FaceParts[22];
                FaceParts[63].Group = FaceGroups[9];
                FaceParts[63].Gender = Dictionary.Gender[1];
                FaceParts[64].Group = FaceGroups[9];
                FaceParts[64].Gender = Dictionary.Gender[0];
                FaceParts[65].Group = FaceGroups[9];
                FaceParts[65].Gender = Dictionary.Gender[2];
                FaceParts[65].RestrictedParts[0] = FaceParts[18];
                FaceParts[65].RestrictedParts[1] = FaceParts[20];
                FaceParts[66].Group = FaceGroups[9];
                FaceParts[66].Gender = Dictionary.Gender[2];
                FaceParts[66].RestrictedParts[0] = FaceParts[18];
                FaceParts[66].RestrictedParts[1] = FaceParts[19];
                FaceParts[66].RestrictedParts[2] = FaceParts[21];
                FaceParts[66].RestrictedParts[3] = FaceParts[22];
                FaceParts[67].Group = FaceGroups[9];
                FaceParts[67].Gender = Dictionary.Gender[0];
                FaceParts[68].Group = FaceGroups[9];
                FaceParts[68].Gender = Dictionary.Gender[2];
                FaceParts[69].Group = FaceGroups[9];
                FaceParts[69].Gender = Dictionary.Gender[2];
                FaceParts[69].RestrictedParts[0] = FaceParts[18];
                FaceParts[69].RestrictedParts[1] = FaceParts[20];
                FaceParts[69].RestrictedParts[2] = FaceParts[21];
                FaceParts[69].RestrictedParts[3] = FaceParts[22];
                FaceParts[70].Group = FaceGroups[9];
                FaceParts[70].Gender = Dictionary.Gender[2];
                FaceParts[70].RestrictedParts[0] = FaceParts[18];
                FaceParts[70].RestrictedParts[1] = FaceParts[19];
                FaceParts[70].RestrictedParts[2] = FaceParts[20];
                FaceParts[71].Group = FaceGroups[9];
                FaceParts[71].Gender = Dictionary.Gender[1];
                FaceParts[71].RestrictedParts[0] = FaceParts[18];
                FaceParts[71].RestrictedParts[1] = FaceParts[19];
                FaceParts[71].RestrictedParts[2] = FaceParts[22];
                FaceParts[72].Group = FaceGroups[9];
                FaceParts[72].Gender = Dictionary.Gender[1];
                FaceParts[72].RestrictedParts[0] = FaceParts[20];
                FaceParts[72].RestrictedParts[1] = FaceParts[21];
                FaceParts[72].RestrictedParts[2] = FaceParts[22];
                FaceParts[73].Group = FaceGroups[9];
                FaceParts[73].Gender = Dictionary.Gender[1];
                FaceParts[74].Group = FaceGroups[9];
                FaceParts[74].Gender = Dictionary.Gender[2];
                FaceParts[74].RestrictedParts[0] = FaceParts[18];
                FaceParts[74].RestrictedParts[1] = FaceParts[20];
                FaceParts[74].RestrictedParts[2] = FaceParts[21];
                FaceParts[74].RestrictedParts[3] = FaceParts[22];
                FaceParts[75].Group = FaceGroups[9];
                FaceParts[75].Gender = Dictionary.Gender[2];
                FaceParts[75].RestrictedParts[0] = FaceParts[18];
                FaceParts[75].RestrictedParts[1] = FaceParts[19];
                FaceParts[75].RestrictedParts[2] = FaceParts[21];
                FaceParts[75].RestrictedParts[3] = FaceParts[22];
                FaceParts[76].Group = FaceGroups[9];
                FaceParts[76].Gender = Dictionary.Gender[0];
                FaceParts[77].Group = FaceGroups[9];
                FaceParts[77].Gender = Dictionary.Gender[0];
                FaceParts[78].Group = FaceGroups[9];
                FaceParts[78].Gender = Dictionary.Gender[1];
                FaceParts[79].Group = FaceGroups[9];
                FaceParts[79].Gender = Dictionary.Gender[2];
                FaceParts[79].RestrictedParts[0] = FaceParts[18];
                FaceParts[79].RestrictedParts[1] = FaceParts[19];
                FaceParts[79].RestrictedParts[2] = FaceParts[20];
                FaceParts[79].RestrictedParts[3] = FaceParts[21];
                FaceParts[80].Group = FaceGroups[9];
                FaceParts[80].Gender = Dictionary.Gender[0];
                FaceParts[81].Group = FaceGroups[9];
                FaceParts[81].Gender = Dictionary.Gender[2];
                FaceParts[81].RestrictedParts[0] = FaceParts[18];
                FaceParts[81].RestrictedParts[1] = FaceParts[20];
                FaceParts[81].RestrictedParts[2] = FaceParts[21];
                FaceParts[81].RestrictedParts[3] = FaceParts[22];
                FaceParts[82].Group = FaceGroups[9];
                FaceParts[82].Gender = Dictionary.Gender[0];
                FaceParts[82].RestrictedParts[0] = FaceParts[18];
                FaceParts[82].RestrictedParts[1] = FaceParts[19];
                FaceParts[82].RestrictedParts[2] = FaceParts[20];
                FaceParts[83].Group = FaceGroups[9];
                FaceParts[83].Gender = Dictionary.Gender[2];
                FaceParts[83].RestrictedParts[0] = FaceParts[18];
                FaceParts[83].RestrictedParts[1] = FaceParts[19];
                FaceParts[83].RestrictedParts[2] = FaceParts[20];
                FaceParts[84].Group = FaceGroups[9];
                FaceParts[84].Gender = Dictionary.Gender[0];
                FaceParts[84].RestrictedParts[0] = FaceParts[20];
                FaceParts[84].RestrictedParts[1] = FaceParts[21];
                FaceParts[84].RestrictedParts[2] = FaceParts[22];
                FaceParts[85].Group = FaceGroups[9];
                FaceParts[85].Gender = Dictionary.Gender[0];
                FaceParts[85].RestrictedParts[0] = FaceParts[18];
                FaceParts[85].RestrictedParts[1] = FaceParts[19];
                FaceParts[85].RestrictedParts[2] = FaceParts[21];
                FaceParts[85].RestrictedParts[3] = FaceParts[22];
                FaceParts[86].Group = FaceGroups[9];
                FaceParts[86].Gender = Dictionary.Gender[0];
                // Parts 87 to 92 form the FaceGroups[8] run, and only 91 and 92 get a subgroup.
                // That subgroup, FaceSubgroups[23], is also given to parts 105 to 108 under
                // FaceGroups[7]. In this data a subgroup is therefore not bound to a single group.
                FaceParts[87].Group = FaceGroups[8];
                FaceParts[87].Gender = Dictionary.Gender[0];
                FaceParts[88].Group = FaceGroups[8];
                FaceParts[88].Gender = Dictionary.Gender[0];
                FaceParts[89].Group = FaceGroups[8];
                FaceParts[89].Gender = Dictionary.Gender[0];
                FaceParts[90].Group = FaceGroups[8];
                FaceParts[90].Gender = Dictionary.Gender[2];
                FaceParts[91].Group = FaceGroups[8];
                FaceParts[91].Subgroup = FaceSubgroups[23];
                FaceParts[91].Gender = Dictionary.Gender[1];
                FaceParts[92].Group = FaceGroups[8];
                FaceParts[92].Subgroup = FaceSubgroups[23];
                FaceParts[92].Gender = Dictionary.Gender[2];
                // Parts 93 to 108 form the FaceGroups[7] run and use subgroups 22, 21 and 23 in
                // index blocks: 93 to 99, 100 to 104, and 105 to 108.
                FaceParts[93].Group = FaceGroups[7];
                FaceParts[93].Subgroup = FaceSubgroups[22];
                FaceParts[93].Gender = Dictionary.Gender[0];
                FaceParts[94].Group = FaceGroups[7];
                FaceParts[94].Subgroup = FaceSubgroups[22];
                FaceParts[94].Gender = Dictionary.Gender[0];
                FaceParts[95].Group = FaceGroups[7];
                FaceParts[95].Subgroup = FaceSubgroups[22];
                FaceParts[95].Gender = Dictionary.Gender[0];
                FaceParts[96].Group = FaceGroups[7];
                FaceParts[96].Subgroup = FaceSubgroups[22];
                FaceParts[96].Gender = Dictionary.Gender[0];
                // The restriction lists of 96, 97 and 99 point into parts 26 to 48, and each of
                // them includes 35 and 48. FaceParts[98] lists only 41. FaceParts[99] fills seven
                // slots (0 to 6), the most in this run.
                FaceParts[96].RestrictedParts[0] = FaceParts[43];
                FaceParts[96].RestrictedParts[1] = FaceParts[39];
                FaceParts[96].RestrictedParts[2] = FaceParts[36];
                FaceParts[96].RestrictedParts[3] = FaceParts[35];
                FaceParts[96].RestrictedParts[4] = FaceParts[48];
                FaceParts[97].Group = FaceGroups[7];
                FaceParts[97].Subgroup = FaceSubgroups[22];
                FaceParts[97].Gender = Dictionary.Gender[0];
                FaceParts[97].RestrictedParts[0] = FaceParts[31];
                FaceParts[97].RestrictedParts[1] = FaceParts[37];
                FaceParts[97].RestrictedParts[2] = FaceParts[26];
                FaceParts[97].RestrictedParts[3] = FaceParts[35];
                FaceParts[97].RestrictedParts[4] = FaceParts[48];
                FaceParts[97].RestrictedParts[5] = FaceParts[32];
                FaceParts[97].MaxStats[0].StatType = Stats[3];
                FaceParts[98].Group = FaceGroups[7];
                FaceParts[98].Subgroup = FaceSubgroups[22];
                FaceParts[98].Gender = Dictionary.Gender[0];
                FaceParts[98].RestrictedParts[0] = FaceParts[41];
                FaceParts[99].Group = FaceGroups[7];
                FaceParts[99].Subgroup = FaceSubgroups[22];
                FaceParts[99].Gender = Dictionary.Gender[0];
                FaceParts[99].RestrictedParts[0] = FaceParts[43];
                FaceParts[99].RestrictedParts[1] = FaceParts[39];
                FaceParts[99].RestrictedParts[2] = FaceParts[36];
                FaceParts[99].RestrictedParts[3] = FaceParts[47];
                FaceParts[99].RestrictedParts[4] = FaceParts[35];
                FaceParts[99].RestrictedParts[5] = FaceParts[48];
                FaceParts[99].RestrictedParts[6] = FaceParts[33];
                FaceParts[99].MaxStats[0].StatType = Stats[3];
                FaceParts[100].Group = FaceGroups[7];
                FaceParts[100].Subgroup = FaceSubgroups[21];
                FaceParts[100].Gender = Dictionary.Gender[0];
                FaceParts[101].Group = FaceGroups[7];
                FaceParts[101].Subgroup = FaceSubgroups[21];
                FaceParts[101].Gender = Dictionary.Gender[0];
                FaceParts[102].Group = FaceGroups[7];
                FaceParts[102].Subgroup = FaceSubgroups[21];
                FaceParts[102].Gender = Dictionary.Gender[0];
                FaceParts[103].Group = FaceGroups[7];
                FaceParts[103].Subgroup = FaceSubgroups[21];
                FaceParts[103].Gender = Dictionary.Gender[0];
                FaceParts[104].Group = FaceGroups[7];
                FaceParts[104].Subgroup = FaceSubgroups[21];
                FaceParts[104].Gender = Dictionary.Gender[0];
                FaceParts[105].Group = FaceGroups[7];
                FaceParts[105].Subgroup = FaceSubgroups[23];
                FaceParts[105].Gender = Dictionary.Gender[0];
                FaceParts[106].Group = FaceGroups[7];
                FaceParts[106].Subgroup = FaceSubgroups[23];
                FaceParts[106].Gender = Dictionary.Gender[0];
                FaceParts[107].Group = FaceGroups[7];
                FaceParts[107].Subgroup = FaceSubgroups[23];
                FaceParts[107].Gender = Dictionary.Gender[0];
                FaceParts[108].Group = FaceGroups[7];
                FaceParts[108].Subgroup = FaceSubgroups[23];
                FaceParts[108].Gender = Dictionary.Gender[0];
                // Parts 109 to 135 form the FaceGroups[1] run, with subgroups 3, 4 and 5. Index
                // order does not keep subgroups together: 119 is in subgroup 5 but sits between
                // subgroup-4 parts, and 117 and 118 are subgroup 4 before it. A subgroup's members
                // cannot be taken as one contiguous index range.
                FaceParts[109].Group = FaceGroups[1];
                FaceParts[109].Subgroup = FaceSubgroups[3];
                FaceParts[109].Gender = Dictionary.Gender[2];
                FaceParts[110].Group = FaceGroups[1];
                FaceParts[110].Subgroup = FaceSubgroups[3];
                FaceParts[110].Gender = Dictionary.Gender[2];
                FaceParts[111].Group = FaceGroups[1];
                FaceParts[111].Subgroup = FaceSubgroups[3];
                FaceParts[111].Gender = Dictionary.Gender[0];
                FaceParts[112].Group = FaceGroups[1];
                FaceParts[112].Subgroup = FaceSubgroups[3];
                FaceParts[112].Gender = Dictionary.Gender[0];
                FaceParts[113].Group = FaceGroups[1];
                FaceParts[113].Subgroup = FaceSubgroups[3];
                FaceParts[113].Gender = Dictionary.Gender[0];
                FaceParts[114].Group = FaceGroups[1];
                FaceParts[114].Subgroup = FaceSubgroups[3];
                FaceParts[114].Gender = Dictionary.Gender[0];
                FaceParts[115].Group = FaceGroups[1];
                FaceParts[115].Subgroup = FaceSubgroups[3];
                FaceParts[115].Gender = Dictionary.Gender[2];
                FaceParts[116].Group = FaceGroups[1];
                FaceParts[116].Subgroup = FaceSubgroups[3];
                FaceParts[116].Gender = Dictionary.Gender[2];
                FaceParts[117].Group = FaceGroups[1];
                FaceParts[117].Subgroup = FaceSubgroups[4];
                FaceParts[117].Gender = Dictionary.Gender[2];
                FaceParts[118].Group = FaceGroups[1];
                FaceParts[118].Subgroup = FaceSubgroups[4];
                FaceParts[118].Gender = Dictionary.Gender[2];
                FaceParts[119].Group = FaceGroups[1];
                FaceParts[119].Subgroup = FaceSubgroups[5];
                FaceParts[119].Gender = Dictionary.Gender[0];
                FaceParts[120].Group = FaceGroups[1];
                FaceParts[120].Subgroup = FaceSubgroups[4];
                FaceParts[120].Gender = Dictionary.Gender[0];
                FaceParts[121].Group = FaceGroups[1];
                FaceParts[121].Subgroup = FaceSubgroups[4];
                FaceParts[121].Gender = Dictionary.Gender[0];
                FaceParts[122].Group = FaceGroups[1];
                FaceParts[122].Subgroup = FaceSubgroups[4];
                FaceParts[122].Gender = Dictionary.Gender[0];
                FaceParts[123].Group = FaceGroups[1];
                FaceParts[123].Subgroup = FaceSubgroups[4];
                FaceParts[123].Gender = Dictionary.Gender[0];
                FaceParts[124].Group = FaceGroups[1];
                FaceParts[124].Subgroup = FaceSubgroups[4];
                FaceParts[124].Gender = Dictionary.Gender[1];
                FaceParts[125].Group = FaceGroups[1];
                FaceParts[125].Subgroup = FaceSubgroups[4];
                FaceParts[125].Gender = Dictionary.Gender[0];
                FaceParts[126].Group = FaceGroups[1];
                FaceParts[126].Subgroup = FaceSubgroups[4];
                FaceParts[126].Gender = Dictionary.Gender[0];
                FaceParts[127].Group = FaceGroups[1];
                FaceParts[127].Subgroup = FaceSubgroups[4];
                FaceParts[127].Gender = Dictionary.Gender[0];
                FaceParts[128].Group = FaceGroups[1];
                FaceParts[128].Subgroup = FaceSubgroups[4];
                FaceParts[128].Gender = Dictionary.Gender[0];
                FaceParts[129].Group = FaceGroups[1];
                FaceParts[129].Subgroup = FaceSubgroups[4];
                FaceParts[129].Gender = Dictionary.Gender[0];
                FaceParts[130].Group = FaceGroups[1];
                FaceParts[130].Subgroup = FaceSubgroups[4];
                FaceParts[130].Gender = Dictionary.Gender[0];
                FaceParts[131].Group = FaceGroups[1];
                FaceParts[131].Subgroup = FaceSubgroups[5];
                FaceParts[131].Gender = Dictionary.Gender[0];
                FaceParts[132].Group = FaceGroups[1];
                FaceParts[132].Subgroup = FaceSubgroups[5];
                FaceParts[132].Gender = Dictionary.Gender[0];
                FaceParts[132].MaxStats[0].StatType = Stats[3];
                FaceParts[133].Group = FaceGroups[1];
                FaceParts[133].Subgroup = FaceSubgroups[5];
                FaceParts[133].Gender = Dictionary.Gender[0];
                FaceParts[134].Group = FaceGroups[1];
                FaceParts[134].Subgroup = FaceSubgroups[5];
                FaceParts[134].Gender = Dictionary.Gender[0];
                FaceParts[134].MaxStats[0].StatType = Stats[3];
                FaceParts[135].Group = FaceGroups[1];
                FaceParts[135].Subgroup = FaceSubgroups[5];
                FaceParts[135].Gender = Dictionary.Gender[0];
                FaceParts[135].MaxStats[0].StatType = Stats[3];
                // Parts 136 to 144 form the FaceGroups[4] run: 136 to 141 in subgroup 12, and 142
                // to 144 in subgroup 13. Part 144 also gets the Stats[3] MaxStats type.
                FaceParts[136].Group = FaceGroups[4];
                FaceParts[136].Subgroup = FaceSubgroups[12];
                FaceParts[136].Gender = Dictionary.Gender[0];
                FaceParts[137].Group = FaceGroups[4];
                FaceParts[137].Subgroup = FaceSubgroups[12];
                FaceParts[137].Gender = Dictionary.Gender[0];
                FaceParts[138].Group = FaceGroups[4];
                FaceParts[138].Subgroup = FaceSubgroups[12];
                FaceParts[138].Gender = Dictionary.Gender[0];
                FaceParts[139].Group = FaceGroups[4];
                FaceParts[139].Subgroup = FaceSubgroups[12];
                FaceParts[139].Gender = Dictionary.Gender[0];
                FaceParts[140].Group = FaceGroups[4];
                FaceParts[140].Subgroup = FaceSubgroups[12];
                FaceParts[140].Gender = Dictionary.Gender[0];
                FaceParts[141].Group = FaceGroups[4];
                FaceParts[141].Subgroup = FaceSubgroups[12];
                FaceParts[141].Gender = Dictionary.Gender[0];
                FaceParts[142].Group = FaceGroups[4];
                FaceParts[142].Subgroup = FaceSubgroups[13];
                FaceParts[142].Gender = Dictionary.Gender[0];
                FaceParts[143].Group = FaceGroups[4];
                FaceParts[143].Subgroup = FaceSubgroups[13];
                FaceParts[143].Gender = Dictionary.Gender[0];
                FaceParts[144].Group = FaceGroups[4];
                FaceParts[144].Subgroup = FaceSubgroups[13];
                FaceParts[144].Gender = Dictionary.Gender[0];
                FaceParts[144].MaxStats[0].StatType = Stats[3];
                // Parts 145 to 158 form the FaceGroups[0] run, with subgroups 0, 1 and 2. These
                // are exactly the parts that the FaceGroups[6] parts 169 to 175 list in their
                // restricted lists below.
                FaceParts[145].Group = FaceGroups[0];
                FaceParts[145].Subgroup = FaceSubgroups[0];
                FaceParts[145].Gender = Dictionary.Gender[0];
                FaceParts[146].Group = FaceGroups[0];
                FaceParts[146].Subgroup = FaceSubgroups[0];
                FaceParts[146].Gender = Dictionary.Gender[0];
                FaceParts[147].Group = FaceGroups[0];
                FaceParts[147].Subgroup = FaceSubgroups[0];
                FaceParts[147].Gender = Dictionary.Gender[0];
                FaceParts[148].Group = FaceGroups[0];
                FaceParts[148].Subgroup = FaceSubgroups[0];
                FaceParts[148].Gender = Dictionary.Gender[0];
                FaceParts[149].Group = FaceGroups[0];
                FaceParts[149].Subgroup = FaceSubgroups[0];
                FaceParts[149].Gender = Dictionary.Gender[0];
                FaceParts[150].Group = FaceGroups[0];
                FaceParts[150].Subgroup = FaceSubgroups[0];
                FaceParts[150].Gender = Dictionary.Gender[2];
                FaceParts[151].Group = FaceGroups[0];
                FaceParts[151].Subgroup = FaceSubgroups[1];
                FaceParts[151].Gender = Dictionary.Gender[1];
                FaceParts[152].Group = FaceGroups[0];
                FaceParts[152].Subgroup = FaceSubgroups[1];
                FaceParts[152].Gender = Dictionary.Gender[0];
                FaceParts[153].Group = FaceGroups[0];
                FaceParts[153].Subgroup = FaceSubgroups[1];
                FaceParts[153].Gender = Dictionary.Gender[1];
                FaceParts[154].Group = FaceGroups[0];
                FaceParts[154].Subgroup = FaceSubgroups[1];
                FaceParts[154].Gender = Dictionary.Gender[0];
                FaceParts[155].Group = FaceGroups[0];
                FaceParts[155].Subgroup = FaceSubgroups[1];
                FaceParts[155].Gender = Dictionary.Gender[0];
                FaceParts[156].Group = FaceGroups[0];
                FaceParts[156].Subgroup = FaceSubgroups[2];
                FaceParts[156].Gender = Dictionary.Gender[0];
                FaceParts[157].Group = FaceGroups[0];
                FaceParts[157].Subgroup = FaceSubgroups[2];
                FaceParts[157].Gender = Dictionary.Gender[0];
                FaceParts[158].Group = FaceGroups[0];
                FaceParts[158].Subgroup = FaceSubgroups[2];
                FaceParts[158].Gender = Dictionary.Gender[0];
                // Parts 159 to 175 form the FaceGroups[6] run, and every part in it gets
                // Dictionary.Gender[1]. FaceParts[159] has the longest restricted list in the
                // method: slots 0 to 13, so at least fourteen entries. Its targets are parts 33 to
                // 48, not in sorted order.
                FaceParts[159].Group = FaceGroups[6];
                FaceParts[159].Subgroup = FaceSubgroups[18];
                FaceParts[159].Gender = Dictionary.Gender[1];
                FaceParts[159].RestrictedParts[0] = FaceParts[46];
                FaceParts[159].RestrictedParts[1] = FaceParts[45];
                FaceParts[159].RestrictedParts[2] = FaceParts[44];
                FaceParts[159].RestrictedParts[3] = FaceParts[43];
                FaceParts[159].RestrictedParts[4] = FaceParts[42];
                FaceParts[159].RestrictedParts[5] = FaceParts[40];
                FaceParts[159].RestrictedParts[6] = FaceParts[39];
                FaceParts[159].RestrictedParts[7] = FaceParts[38];
                FaceParts[159].RestrictedParts[8] = FaceParts[37];
                FaceParts[159].RestrictedParts[9] = FaceParts[36];
                FaceParts[159].RestrictedParts[10] = FaceParts[47];
                FaceParts[159].RestrictedParts[11] = FaceParts[35];
                FaceParts[159].RestrictedParts[12] = FaceParts[48];
                FaceParts[159].RestrictedParts[13] = FaceParts[33];
                FaceParts[160].Group = FaceGroups[6];
                FaceParts[160].Subgroup = FaceSubgroups[18];
                FaceParts[160].Gender = Dictionary.Gender[1];
                FaceParts[161].Group = FaceGroups[6];
                FaceParts[161].Subgroup = FaceSubgroups[18];
                FaceParts[161].Gender = Dictionary.Gender[1];
                FaceParts[162].Group = FaceGroups[6];
                FaceParts[162].Subgroup = FaceSubgroups[18];
                FaceParts[162].Gender = Dictionary.Gender[1];
                FaceParts[163].Group = FaceGroups[6];
                FaceParts[163].Subgroup = FaceSubgroups[18];
                FaceParts[163].Gender = Dictionary.Gender[1];
                FaceParts[164].Group = FaceGroups[6];
                FaceParts[164].Subgroup = FaceSubgroups[18];
                FaceParts[164].Gender = Dictionary.Gender[1];
                FaceParts[165].Group = FaceGroups[6];
                FaceParts[165].Subgroup = FaceSubgroups[18];
                FaceParts[165].Gender = Dictionary.Gender[1];
                FaceParts[166].Group = FaceGroups[6];
                FaceParts[166].Subgroup = FaceSubgroups[18];
                FaceParts[166].Gender = Dictionary.Gender[1];
                FaceParts[167].Group = FaceGroups[6];
                FaceParts[167].Subgroup = FaceSubgroups[19];
                FaceParts[167].Gender = Dictionary.Gender[1];
                FaceParts[168].Group = FaceGroups[6];
                FaceParts[168].Subgroup = FaceSubgroups[19];
                FaceParts[168].Gender = Dictionary.Gender[1];
                FaceParts[169].Group = FaceGroups[6];
                FaceParts[169].Subgroup = FaceSubgroups[19];
                FaceParts[169].Gender = Dictionary.Gender[1];
                // The restricted lists of 169 to 175 point only at parts 145 to 158.
                // FaceParts[170] fills eleven slots, and its targets are exactly the eleven parts
                // 145 through 155, written in a mixed order.
                FaceParts[169].RestrictedParts[0] = FaceParts[154];
                FaceParts[170].Group = FaceGroups[6];
                FaceParts[170].Subgroup = FaceSubgroups[19];
                FaceParts[170].Gender = Dictionary.Gender[1];
                FaceParts[170].RestrictedParts[0] = FaceParts[153];
                FaceParts[170].RestrictedParts[1] = FaceParts[155];
                FaceParts[170].RestrictedParts[2] = FaceParts[150];
                FaceParts[170].RestrictedParts[3] = FaceParts[149];
                FaceParts[170].RestrictedParts[4] = FaceParts[152];
                FaceParts[170].RestrictedParts[5] = FaceParts[148];
                FaceParts[170].RestrictedParts[6] = FaceParts[145];
                FaceParts[170].RestrictedParts[7] = FaceParts[154];
                FaceParts[170].RestrictedParts[8] = FaceParts[147];
                FaceParts[170].RestrictedParts[9] = FaceParts[146];
                FaceParts[170].RestrictedParts[10] = FaceParts[151];
                FaceParts[171].Group = FaceGroups[6];
                FaceParts[171].Subgroup = FaceSubgroups[19];
                FaceParts[171].Gender = Dictionary.Gender[1];
                FaceParts[171].RestrictedParts[0] = FaceParts[151];
                FaceParts[172].Group = FaceGroups[6];
                FaceParts[172].Subgroup = FaceSubgroups[19];
                FaceParts[172].Gender = Dictionary.Gender[1];
                FaceParts[172].RestrictedParts[0] = FaceParts[156];
                FaceParts[173].Group = FaceGroups[6];
                FaceParts[173].Subgroup = FaceSubgroups[19];
                FaceParts[173].Gender = Dictionary.Gender[1];
                FaceParts[173].RestrictedParts[0] = FaceParts[158];
                FaceParts[173].RestrictedParts[1] = FaceParts[157];
                FaceParts[173].RestrictedParts[2] = FaceParts[156];
                FaceParts[174].Group = FaceGroups[6];
                FaceParts[174].Subgroup = FaceSubgroups[19];
                FaceParts[174].Gender = Dictionary.Gender[1];
                FaceParts[174].RestrictedParts[0] = FaceParts[148];
                FaceParts[175].Group = FaceGroups[6];
                FaceParts[175].Subgroup = FaceSubgroups[20];
                FaceParts[175].Gender = Dictionary.Gender[1];
                FaceParts[175].RestrictedParts[0] = FaceParts[150];
                FaceParts[175].RestrictedParts[1] = FaceParts[149];
                FaceParts[175].RestrictedParts[2] = FaceParts[148];
                FaceParts[175].RestrictedParts[3] = FaceParts[145];
                FaceParts[175].RestrictedParts[4] = FaceParts[154];
                FaceParts[175].RestrictedParts[5] = FaceParts[147];
                FaceParts[175].RestrictedParts[6] = FaceParts[156];
                // Parts 176 to 204 form the FaceGroups[5] run, with subgroups 14 to 17. As in the
                // FaceGroups[1] run, the subgroups are not strictly contiguous: 203 is in subgroup
                // 16 but sits among subgroup-17 parts.
                FaceParts[176].Group = FaceGroups[5];
                FaceParts[176].Subgroup = FaceSubgroups[14];
                FaceParts[176].Gender = Dictionary.Gender[1];
                FaceParts[177].Group = FaceGroups[5];
                FaceParts[177].Subgroup = FaceSubgroups[14];
                FaceParts[177].Gender = Dictionary.Gender[1];
                FaceParts[178].Group = FaceGroups[5];
                FaceParts[178].Subgroup = FaceSubgroups[14];
                FaceParts[178].Gender = Dictionary.Gender[0];
                FaceParts[179].Group = FaceGroups[5];
                FaceParts[179].Subgroup = FaceSubgroups[14];
                FaceParts[179].Gender = Dictionary.Gender[1];
                FaceParts[180].Group = FaceGroups[5];
                FaceParts[180].Subgroup = FaceSubgroups[14];
                FaceParts[180].Gender = Dictionary.Gender[1];
                FaceParts[181].Group = FaceGroups[5];
                FaceParts[181].Subgroup = FaceSubgroups[14];
                FaceParts[181].Gender = Dictionary.Gender[1];
                FaceParts[182].Group = FaceGroups[5];
                FaceParts[182].Subgroup = FaceSubgroups[15];
                FaceParts[182].Gender = Dictionary.Gender[0];
                FaceParts[183].Group = FaceGroups[5];
                FaceParts[183].Subgroup = FaceSubgroups[15];
                FaceParts[183].Gender = Dictionary.Gender[0];
                FaceParts[184].Group = FaceGroups[5];
                FaceParts[184].Subgroup = FaceSubgroups[15];
                FaceParts[184].Gender = Dictionary.Gender[1];
                FaceParts[185].Group = FaceGroups[5];
                FaceParts[185].Subgroup = FaceSubgroups[15];
                FaceParts[185].Gender = Dictionary.Gender[2];
                FaceParts[186].Group = FaceGroups[5];
                FaceParts[186].Subgroup = FaceSubgroups[15];
                FaceParts[186].Gender = Dictionary.Gender[0];
                FaceParts[187].Group = FaceGroups[5];
                FaceParts[187].Subgroup = FaceSubgroups[15];
                FaceParts[187].Gender = Dictionary.Gender[0];
                FaceParts[188].Group = FaceGroups[5];
                FaceParts[188].Subgroup = FaceSubgroups[15];
                FaceParts[188].Gender = Dictionary.Gender[0];
                FaceParts[189].Group = FaceGroups[5];
                FaceParts[189].Subgroup = FaceSubgroups[15];
                FaceParts[189].Gender = Dictionary.Gender[1];
                FaceParts[190].Group = FaceGroups[5];
                FaceParts[190].Subgroup = FaceSubgroups[15];
                FaceParts[190].Gender = Dictionary.Gender[1];
                FaceParts[191].Group = FaceGroups[5];
                FaceParts[191].Subgroup = FaceSubgroups[16];
                FaceParts[191].Gender = Dictionary.Gender[0];
                FaceParts[192].Group = FaceGroups[5];
                FaceParts[192].Subgroup = FaceSubgroups[16];
                FaceParts[192].Gender = Dictionary.Gender[2];
                FaceParts[193].Group = FaceGroups[5];
                FaceParts[193].Subgroup = FaceSubgroups[16];
                FaceParts[193].Gender = Dictionary.Gender[2];
                FaceParts[194].Group = FaceGroups[5];
                FaceParts[194].Subgroup = FaceSubgroups[16];
                FaceParts[194].Gender = Dictionary.Gender[0];
                FaceParts[195].Group = FaceGroups[5];
                FaceParts[195].Subgroup = FaceSubgroups[17];
                FaceParts[195].Gender = Dictionary.Gender[2];
                FaceParts[196].Group = FaceGroups[5];
                FaceParts[196].Subgroup = FaceSubgroups[17];
                FaceParts[196].Gender = Dictionary.Gender[2];
                FaceParts[197].Group = FaceGroups[5];
                FaceParts[197].Subgroup = FaceSubgroups[17];
                FaceParts[197].Gender = Dictionary.Gender[2];
                FaceParts[198].Group = FaceGroups[5];
                FaceParts[198].Subgroup = FaceSubgroups[17];
                FaceParts[198].Gender = Dictionary.Gender[1];
                FaceParts[199].Group = FaceGroups[5];
                FaceParts[199].Subgroup = FaceSubgroups[17];
                FaceParts[199].Gender = Dictionary.Gender[2];
                FaceParts[200].Group = FaceGroups[5];
                FaceParts[200].Subgroup = FaceSubgroups[17];
                FaceParts[200].Gender = Dictionary.Gender[2];
                FaceParts[201].Group = FaceGroups[5];
                FaceParts[201].Subgroup = FaceSubgroups[17];
                FaceParts[201].Gender = Dictionary.Gender[2];
                FaceParts[202].Group = FaceGroups[5];
                FaceParts[202].Subgroup = FaceSubgroups[17];
                FaceParts[202].Gender = Dictionary.Gender[2];
                FaceParts[203].Group = FaceGroups[5];
                FaceParts[203].Subgroup = FaceSubgroups[16];
                FaceParts[203].Gender = Dictionary.Gender[2];
                FaceParts[204].Group = FaceGroups[5];
                FaceParts[204].Subgroup = FaceSubgroups[17];
                FaceParts[204].Gender = Dictionary.Gender[1];

                // Each of the 28 reactions (0 to 27) gets its Texts list filled from slot 0
                // upward, with between one and twelve entries. Reactions 3 and 4 reach slot 11, so
                // their Texts arrays need at least twelve entries. Reactions[0] takes FlavourTexts
                // 170 down to 160, so its slot k holds index 170 minus k; for example, slot 10
                // holds 160.
                Reactions[0].Texts[0] = FlavourTexts[170];
                Reactions[0].Texts[1] = FlavourTexts[169];
                Reactions[0].Texts[2] = FlavourTexts[168];
                Reactions[0].Texts[3] = FlavourTexts[167];
                Reactions[0].Texts[4] = FlavourTexts[166];
                Reactions[0].Texts[5] = FlavourTexts[165];
                Reactions[0].Texts[6] = FlavourTexts[164];
                Reactions[0].Texts[7] = FlavourTexts[163];
                Reactions[0].Texts[8] = FlavourTexts[162];
                Reactions[0].Texts[9] = FlavourTexts[161];
                Reactions[0].Texts[10] = FlavourTexts[160];
                // Reactions[1] gets a single text, as does Reactions[9] further down, so only slot
                // 0 of these two is written here.
                Reactions[1].Texts[0] = FlavourTexts[174];
                // Reactions[2] follows the same descending rule as Reactions[0], with slot k
                // holding 159 minus k, so slot 10 holds 149. Its slots 6, 7 and 9 (indexes 153,
                // 152 and 150) are reused by Reactions[13].
                Reactions[2].Texts[0] = FlavourTexts[159];
                Reactions[2].Texts[1] = FlavourTexts[158];
                Reactions[2].Texts[2] = FlavourTexts[157];
                Reactions[2].Texts[3] = FlavourTexts[156];
                Reactions[2].Texts[4] = FlavourTexts[155];
                Reactions[2].Texts[5] = FlavourTexts[154];
                Reactions[2].Texts[6] = FlavourTexts[153];
                Reactions[2].Texts[7] = FlavourTexts[152];
                Reactions[2].Texts[8] = FlavourTexts[151];
                Reactions[2].Texts[9] = FlavourTexts[150];
                Reactions[2].Texts[10] = FlavourTexts[149];
                // Reactions[3] descends from 109, so slot k holds 109 minus k, and slot 11 holds
                // 98.
                Reactions[3].Texts[0] = FlavourTexts[109];
                Reactions[3].Texts[1] = FlavourTexts[108];
                Reactions[3].Texts[2] = FlavourTexts[107];
                Reactions[3].Texts[3] = FlavourTexts[106];
                Reactions[3].Texts[4] = FlavourTexts[105];
                Reactions[3].Texts[5] = FlavourTexts[104];
                Reactions[3].Texts[6] = FlavourTexts[103];
                Reactions[3].Texts[7] = FlavourTexts[102];
                Reactions[3].Texts[8] = FlavourTexts[101];
                Reactions[3].Texts[9] = FlavourTexts[100];
                Reactions[3].Texts[10] = FlavourTexts[99];
                Reactions[3].Texts[11] = FlavourTexts[98];
                Reactions[4].Texts[0] = FlavourTexts[97];
                Reactions[4].Texts[1] = FlavourTexts[96];
                Reactions[4].Texts[2] = FlavourTexts[0];
                Reactions[4].Texts[3] = FlavourTexts[95];
                Reactions[4].Texts[4] = FlavourTexts[94];
                Reactions[4].Texts[5] = FlavourTexts[93];
                Reactions[4].Texts[6] = FlavourTexts[92];
                Reactions[4].Texts[7] = FlavourTexts[0];
                Reactions[4].Texts[8] = FlavourTexts[91];
                Reactions[4].Texts[9] = FlavourTexts[0];
                Reactions[4].Texts[10] = FlavourTexts[0];
                Reactions[4].Texts[11] = FlavourTexts[90];
                // Reactions[5] ascends through FlavourTexts 140 to 148 in slots 0 to 8. Slots 9
                // and 10 then take 162 and 165, which Reactions[0] also uses in its slots 8 and 5.
                Reactions[5].Texts[0] = FlavourTexts[140];
                Reactions[5].Texts[1] = FlavourTexts[141];
                Reactions[5].Texts[2] = FlavourTexts[142];
                Reactions[5].Texts[3] = FlavourTexts[143];
                Reactions[5].Texts[4] = FlavourTexts[144];
                Reactions[5].Texts[5] = FlavourTexts[145];
                Reactions[5].Texts[6] = FlavourTexts[146];
                Reactions[5].Texts[7] = FlavourTexts[147];
                Reactions[5].Texts[8] = FlavourTexts[148];
                Reactions[5].Texts[9] = FlavourTexts[162];
                Reactions[5].Texts[10] = FlavourTexts[165];
                // Reactions 6 to 12 each take one ascending run of consecutive FlavourTexts
                // indexes. For example, Reactions[7] slot k holds 130 plus k, from 130 to 135. The
                // runs themselves step downward from reaction to reaction: 136 to 139, then 130 to
                // 135, then 125 to 129.
                Reactions[6].Texts[0] = FlavourTexts[136];
                Reactions[6].Texts[1] = FlavourTexts[137];
                Reactions[6].Texts[2] = FlavourTexts[138];
                Reactions[6].Texts[3] = FlavourTexts[139];
                Reactions[7].Texts[0] = FlavourTexts[130];
                Reactions[7].Texts[1] = FlavourTexts[131];
                Reactions[7].Texts[2] = FlavourTexts[132];
                Reactions[7].Texts[3] = FlavourTexts[133];
                Reactions[7].Texts[4] = FlavourTexts[134];
                Reactions[7].Texts[5] = FlavourTexts[135];
                Reactions[8].Texts[0] = FlavourTexts[125];
                Reactions[8].Texts[1] = FlavourTexts[126];
                Reactions[8].Texts[2] = FlavourTexts[127];
                Reactions[8].Texts[3] = FlavourTexts[128];
                Reactions[8].Texts[4] = FlavourTexts[129];
                Reactions[9].Texts[0] = FlavourTexts[124];
                Reactions[10].Texts[0] = FlavourTexts[85];
                Reactions[10].Texts[1] = FlavourTexts[86];
                Reactions[10].Texts[2] = FlavourTexts[87];
                Reactions[10].Texts[3] = FlavourTexts[88];
                Reactions[10].Texts[4] = FlavourTexts[89];
                Reactions[11].Texts[0] = FlavourTexts[77];
                Reactions[11].Texts[1] = FlavourTexts[78];
                Reactions[11].Texts[2] = FlavourTexts[79];
                Reactions[11].Texts[3] = FlavourTexts[80];
                Reactions[11].Texts[4] = FlavourTexts[81];
                Reactions[11].Texts[5] = FlavourTexts[82];
                Reactions[11].Texts[6] = FlavourTexts[83];
                Reactions[11].Texts[7] = FlavourTexts[84];
                Reactions[12].Texts[0] = FlavourTexts[71];
                Reactions[12].Texts[1] = FlavourTexts[72];
                Reactions[12].Texts[2] = FlavourTexts[73];
                Reactions[12].Texts[3] = FlavourTexts[74];
                Reactions[12].Texts[4] = FlavourTexts[75];
                Reactions[12].Texts[5] = FlavourTexts[76];
                // Reactions[13] takes 61 to 65 in slots 0 to 4, then 153, 152 and 150, the same
                // indexes as slots 6, 7 and 9 of Reactions[2]. Reactions[14] then takes 66 to 70,
                // so the two runs are not in reaction order.
                Reactions[13].Texts[0] = FlavourTexts[61];
                Reactions[13].Texts[1] = FlavourTexts[62];
                Reactions[13].Texts[2] = FlavourTexts[63];
                Reactions[13].Texts[3] = FlavourTexts[64];
                Reactions[13].Texts[4] = FlavourTexts[65];
                Reactions[13].Texts[5] = FlavourTexts[153];
                Reactions[13].Texts[6] = FlavourTexts[152];
                Reactions[13].Texts[7] = FlavourTexts[150];
                Reactions[14].Texts[0] = FlavourTexts[66];
                Reactions[14].Texts[1] = FlavourTexts[67];
                Reactions[14].Texts[2] = FlavourTexts[68];
                Reactions[14].Texts[3] = FlavourTexts[69];
                Reactions[14].Texts[4] = FlavourTexts[70];
                Reactions[15].Texts[0] = FlavourTexts[56];
                Reactions[15].Texts[1] = FlavourTexts[57];
                Reactions[15].Texts[2] = FlavourTexts[58];
                Reactions[15].Texts[3] = FlavourTexts[59];
                Reactions[15].Texts[4] = FlavourTexts[60];
                Reactions[16].Texts[0] = FlavourTexts[50];
                Reactions[16].Texts[1] = FlavourTexts[51];
                Reactions[16].Texts[2] = FlavourTexts[52];
                Reactions[16].Texts[3] = FlavourTexts[53];
                Reactions[16].Texts[4] = FlavourTexts[54];
                Reactions[16].Texts[5] = FlavourTexts[55];
                // Reactions 17 to 19 together use FlavourTexts 38 to 49, but not in reaction
                // order. Reactions[17] gets 38 and 39, Reactions[19] gets 40 to 44, and
                // Reactions[18] gets 45 to 49.
                Reactions[17].Texts[0] = FlavourTexts[38];
                Reactions[17].Texts[1] = FlavourTexts[39];
                Reactions[18].Texts[0] = FlavourTexts[45];
                Reactions[18].Texts[1] = FlavourTexts[46];
                Reactions[18].Texts[2] = FlavourTexts[47];
                Reactions[18].Texts[3] = FlavourTexts[48];
                Reactions[18].Texts[4] = FlavourTexts[49];
                Reactions[19].Texts[0] = FlavourTexts[40];
                Reactions[19].Texts[1] = FlavourTexts[41];
                Reactions[19].Texts[2] = FlavourTexts[42];
                Reactions[19].Texts[3] = FlavourTexts[43];
                Reactions[19].Texts[4] = FlavourTexts[44];
                Reactions[20].Texts[0] = FlavourTexts[34];
                Reactions[20].Texts[1] = FlavourTexts[35];
                Reactions[20].Texts[2] = FlavourTexts[36];
                Reactions[20].Texts[3] = FlavourTexts[37];
                Reactions[21].Texts[0] = FlavourTexts[31];
                Reactions[21].Texts[1] = FlavourTexts[32];
                Reactions[21].Texts[2] = FlavourTexts[33];
                Reactions[22].Texts[0] = FlavourTexts[27];
                Reactions[22].Texts[1] = FlavourTexts[28];
                Reactions[22].Texts[2] = FlavourTexts[29];
                Reactions[22].Texts[3] = FlavourTexts[30];
                // Reactions[23] takes its own run 22 to 26 in slots 0 to 4. Slots 5 to 8 then take
                // 71 to 74, the same indexes as slots 0 to 3 of Reactions[12].
                Reactions[23].Texts[0] = FlavourTexts[22];
                Reactions[23].Texts[1] = FlavourTexts[23];
                Reactions[23].Texts[2] = FlavourTexts[24];
                Reactions[23].Texts[3] = FlavourTexts[25];
                Reactions[23].Texts[4] = FlavourTexts[26];
                Reactions[23].Texts[5] = FlavourTexts[71];
                Reactions[23].Texts[6] = FlavourTexts[72];
                Reactions[23].Texts[7] = FlavourTexts[73];
                Reactions[23].Texts[8] = FlavourTexts[74];
                // Reactions[24] gets 15 to 17 and Reactions[25] gets 18 to 21. Together these
                // continue the ascending runs into the range just below Reactions[23]'s 22.
                Reactions[24].Texts[0] = FlavourTexts[15];
                Reactions[24].Texts[1] = FlavourTexts[16];
                Reactions[24].Texts[2] = FlavourTexts[17];
                Reactions[25].Texts[0] = FlavourTexts[18];
                Reactions[25].Texts[1] = FlavourTexts[19];
                Reactions[25].Texts[2] = FlavourTexts[20];
                Reactions[25].Texts[3] = FlavourTexts[21];
                // Reactions[26] takes 8 to 14 in slots 0 to 6, and Reactions[27] takes 0 to 7 in
                // slots 0 to 7. Both end with 22 and 26, which are the first and last indexes of
                // Reactions[23]'s own run.
                Reactions[26].Texts[0] = FlavourTexts[8];
                Reactions[26].Texts[1] = FlavourTexts[9];
                Reactions[26].Texts[2] = FlavourTexts[10];
                Reactions[26].Texts[3] = FlavourTexts[11];
                Reactions[26].Texts[4] = FlavourTexts[12];
                Reactions[26].Texts[5] = FlavourTexts[13];
                Reactions[26].Texts[6] = FlavourTexts[14];
                Reactions[26].Texts[7] = FlavourTexts[22];
                Reactions[26].Texts[8] = FlavourTexts[26];
                Reactions[27].Texts[0] = FlavourTexts[0];
                Reactions[27].Texts[1] = FlavourTexts[1];
                Reactions[27].Texts[2] = FlavourTexts[2];
                Reactions[27].Texts[3] = FlavourTexts[3];
                Reactions[27].Texts[4] = FlavourTexts[4];
                Reactions[27].Texts[5] = FlavourTexts[5];
                Reactions[27].Texts[6] = FlavourTexts[6];
                Reactions[27].Texts[7] = FlavourTexts[7];
                Reactions[27].Texts[8] = FlavourTexts[22];
                Reactions[27].Texts[9] = FlavourTexts[26];

                // Each of the nine stat checks pairs one stat with one ability, and the ability
                // index is always the check index plus one: check 0 uses Abilities[1], and check 8
                // uses Abilities[9]. The stat indexes run 0, 1, 1, 2, 3, 4, 5, 5, 5. Stats[1]
                // therefore backs two checks and Stats[5] backs three.
                StatChecks[0].StatType = Stats[0];
                StatChecks[0].Ability = Abilities[1];
                StatChecks[1].StatType = Stats[1];
                StatChecks[1].Ability = Abilities[2];
                StatChecks[2].StatType = Stats[1];
                StatChecks[2].Ability = Abilities[3];
                StatChecks[3].StatType = Stats[2];
                StatChecks[3].Ability = Abilities[4];
                StatChecks[4].StatType = Stats[3];
                StatChecks[4].Ability = Abilities[5];
                StatChecks[5].StatType = Stats[4];
                StatChecks[5].Ability = Abilities[6];
                StatChecks[6].StatType = Stats[5];
                StatChecks[6].Ability = Abilities[7];
                StatChecks[7].StatType = Stats[5];
                StatChecks[7].Ability = Abilities[8];
                StatChecks[8].StatType = Stats[5];
                StatChecks[8].Ability = Abilities[9];

                // Each of the four body parts gets three wound tiers whose condition indexes are
                // k, k+4 and k+8. BodyParts[0] uses 2, 6 and 10, BodyParts[1] uses 3, 7 and 11,
                // BodyParts[2] uses 1, 5 and 9, and BodyParts[3] uses 0, 4 and 8. The twelve
                // conditions 0 to 11 are each used exactly once across the four parts.
                BodyParts[0].Wounds[0].Type = Conditions[2];
                BodyParts[0].Wounds[1].Type = Conditions[6];
                BodyParts[0].Wounds[2].Type = Conditions[10];
                // The defense abilities are Abilities[55] to [58] in the order 57, 58, 56 and 55
                // for body parts 0 to 3. Abilities[55], given to BodyParts[3], is also the second
                // ability of Items[22].
                BodyParts[0].DefenseAbility = Abilities[57];

                BodyParts[1].Wounds[0].Type = Conditions[3];
                BodyParts[1].Wounds[1].Type = Conditions[7];
                BodyParts[1].Wounds[2].Type = Conditions[11];
                BodyParts[1].DefenseAbility = Abilities[58];

                BodyParts[2].Wounds[0].Type = Conditions[1];
                BodyParts[2].Wounds[1].Type = Conditions[5];
                BodyParts[2].Wounds[2].Type = Conditions[9];
                BodyParts[2].DefenseAbility = Abilities[56];

                BodyParts[3].Wounds[0].Type = Conditions[0];
                BodyParts[3].Wounds[1].Type = Conditions[4];
                BodyParts[3].Wounds[2].Type = Conditions[8];
                BodyParts[3].DefenseAbility = Abilities[55];

                // Each of the four progressions repeats one body part's wound triplet in the same
                // tier order. ConditionEvolve[0] matches BodyParts[3], [1] matches BodyParts[2],
                // [2] matches BodyParts[1], and [3] matches BodyParts[0]. These pairs are written
                // independently, so changing a wound condition above does not change the matching
                // progression; the two must be edited together to stay aligned.
                ConditionEvolve[0].Progression[0] = Conditions[0];
                ConditionEvolve[0].Progression[1] = Conditions[4];
                ConditionEvolve[0].Progression[2] = Conditions[8];
                ConditionEvolve[1].Progression[0] = Conditions[1];
                ConditionEvolve[1].Progression[1] = Conditions[5];
                ConditionEvolve[1].Progression[2] = Conditions[9];
                ConditionEvolve[2].Progression[0] = Conditions[3];
                ConditionEvolve[2].Progression[1] = Conditions[7];
                ConditionEvolve[2].Progression[2] = Conditions[11];
                ConditionEvolve[3].Progression[0] = Conditions[2];
                ConditionEvolve[3].Progression[1] = Conditions[6];
                ConditionEvolve[3].Progression[2] = Conditions[10];
                BodyDamage[0].DefenseAbility = Events[1];

                SkillGroups[0].Skills[0] = Skills[0];
                SkillGroups[0].Skills[1] = Skills[0];
                SkillGroups[0].Skills[2] = Skills[0];
                SkillGroups[0].Skills[3] = Skills[0];
                // SkillGroups[1] takes Skills 0 to 2, and SkillGroups[2] takes Skills 3 to 7 in
                // slots 0 to 4, so its Skills array needs at least five entries. Skills[0] also
                // appears in SkillGroups[0].
                SkillGroups[1].Skills[0] = Skills[0];
                SkillGroups[1].Skills[1] = Skills[1];
                SkillGroups[1].Skills[2] = Skills[2];
                SkillGroups[2].Skills[0] = Skills[3];
                SkillGroups[2].Skills[1] = Skills[4];
                SkillGroups[2].Skills[2] = Skills[5];
                SkillGroups[2].Skills[3] = Skills[6];
                SkillGroups[2].Skills[4] = Skills[7];

                // MainGroup links point from a child item group to a parent. The parents used are
                // 6, 10, 19, 27, 34 and 35, and none of them gets a MainGroup of its own here, so
                // the links set in this method are one level deep. Children are grouped by parent,
                // not by index: ItemGroups[15] sits under 10 with 7 to 9, and 17, 18 and 20 sit
                // around their parent 19.
                ItemGroups[3].MainGroup = ItemGroups[6];
                ItemGroups[4].MainGroup = ItemGroups[6];
                ItemGroups[5].MainGroup = ItemGroups[6];
                ItemGroups[7].MainGroup = ItemGroups[10];
                ItemGroups[8].MainGroup = ItemGroups[10];
                ItemGroups[9].MainGroup = ItemGroups[10];
                ItemGroups[15].MainGroup = ItemGroups[10];
                ItemGroups[17].MainGroup = ItemGroups[19];
                ItemGroups[18].MainGroup = ItemGroups[19];
                ItemGroups[20].MainGroup = ItemGroups[19];
                // Groups 21 to 26, 28 and 29 all hang under ItemGroups[27]. Items 15 to 23 list 27
                // directly in Groups[0] and also list some of these children (24, 28, 29). Such an
                // item reaches 27 both from its own list and through a child's MainGroup.
                ItemGroups[21].MainGroup = ItemGroups[27];
                ItemGroups[22].MainGroup = ItemGroups[27];
                ItemGroups[23].MainGroup = ItemGroups[27];
                ItemGroups[24].MainGroup = ItemGroups[27];
                ItemGroups[25].MainGroup = ItemGroups[27];
                ItemGroups[26].MainGroup = ItemGroups[27];
                ItemGroups[28].MainGroup = ItemGroups[27];
                ItemGroups[29].MainGroup = ItemGroups[27];

                // Only groups 30 and 32 get a GatherSkill, Skills[0] and Skills[2]. Group 30 hangs
                // under 35, which is the group of items 0 to 14. Groups 32 and 33 hang under 34,
                // which item 13 also lists.
                ItemGroups[30].GatherSkill = Skills[0];
                ItemGroups[30].MainGroup = ItemGroups[35];
                ItemGroups[32].GatherSkill = Skills[2];
                ItemGroups[32].MainGroup = ItemGroups[34];
                ItemGroups[33].MainGroup = ItemGroups[34];

                // Items 0 to 14 each get knowledge, an item rarity, ItemGroups[35] as a group, and
                // one to three ingredient rarities filled from slot 0. For items 3 to 14 the
                // knowledge index is 107 plus the item index, so item 14 gets 121. Items 0, 1 and
                // 2 take 108, 109 and 107 instead.
                Items[0].Knowledge = Knowledge[108];
                Items[0].Rarity = Dictionary.Rarity[2];
                Items[0].Groups[0] = ItemGroups[35];
                // Among items 0 to 16, ItemLegal[3] is used only for item 0 and ItemLegal[1] only
                // for item 16. The other items in that range that get a legality value here use
                // ItemLegal[0].
                Items[0].Legal = ItemLegal[3];
                // In items 0 to 14, no ingredient rarity index is higher than the item's own
                // rarity index. For example, item 1 is rarity 3 with ingredients 1, 2 and 3, and
                // item 12 is rarity 2 with ingredients 1 and 1. This holds only in this data;
                // nothing here checks it.
                Items[0].IngredientRarity[0] = Dictionary.Rarity[1];
                Items[0].IngredientRarity[1] = Dictionary.Rarity[1];
                Items[0].IngredientRarity[2] = Dictionary.Rarity[2];
                Items[1].Knowledge = Knowledge[109];
                Items[1].Rarity = Dictionary.Rarity[3];
                Items[1].Groups[0] = ItemGroups[35];
                Items[1].Legal = ItemLegal[0];
                Items[1].IngredientRarity[0] = Dictionary.Rarity[1];
                Items[1].IngredientRarity[1] = Dictionary.Rarity[2];
                Items[1].IngredientRarity[2] = Dictionary.Rarity[3];
                Items[2].Knowledge = Knowledge[107];
                Items[2].Rarity = Dictionary.Rarity[3];
                Items[2].Groups[0] = ItemGroups[35];
                Items[2].Legal = ItemLegal[0];
                Items[2].IngredientRarity[0] = Dictionary.Rarity[1];
                Items[2].IngredientRarity[1] = Dictionary.Rarity[2];
                // StableIngredientProps is filled only for some items (2, 4, 6, 8, 11, 12, 14),
                // always in slot 0. For the others nothing is written here.
                Items[2].StableIngredientProps[0] = IngredientProperty[12];
                Items[3].Knowledge = Knowledge[110];
                Items[3].Rarity = Dictionary.Rarity[2];
                Items[3].Groups[0] = ItemGroups[35];
                Items[3].Legal = ItemLegal[0];
                Items[3].IngredientRarity[0] = Dictionary.Rarity[2];
                Items[3].IngredientRarity[1] = Dictionary.Rarity[2];
                Items[4].Knowledge = Knowledge[111];
                Items[4].Rarity = Dictionary.Rarity[2];
                Items[4].Groups[0] = ItemGroups[35];
                Items[4].Legal = ItemLegal[0];
                Items[4].IngredientRarity[0] = Dictionary.Rarity[1];
                Items[4].IngredientRarity[1] = Dictionary.Rarity[1];
                Items[4].IngredientRarity[2] = Dictionary.Rarity[2];
                Items[4].StableIngredientProps[0] = IngredientProperty[11];
                Items[5].Knowledge = Knowledge[112];
                Items[5].Rarity = Dictionary.Rarity[2];
                Items[5].Groups[0] = ItemGroups[35];
                Items[5].Legal = ItemLegal[0];
                Items[5].IngredientRarity[0] = Dictionary.Rarity[1];
                Items[5].IngredientRarity[1] = Dictionary.Rarity[2];
                Items[5].IngredientRarity[2] = Dictionary.Rarity[1];
                Items[6].Knowledge = Knowledge[113];
                Items[6].Rarity = Dictionary.Rarity[2];
                Items[6].Groups[0] = ItemGroups[35];
                Items[6].Legal = ItemLegal[0];
                Items[6].IngredientRarity[0] = Dictionary.Rarity[2];
                Items[6].IngredientRarity[1] = Dictionary.Rarity[2];
                Items[6].StableIngredientProps[0] = IngredientProperty[14];
                Items[7].Knowledge = Knowledge[114];
                Items[7].Rarity = Dictionary.Rarity[2];
                Items[7].Groups[0] = ItemGroups[35];
                Items[7].Legal = ItemLegal[0];
                Items[7].IngredientRarity[0] = Dictionary.Rarity[1];
                Items[7].IngredientRarity[1] = Dictionary.Rarity[2];
                Items[8].Knowledge = Knowledge[115];
                Items[8].Rarity = Dictionary.Rarity[1];
                Items[8].Groups[0] = ItemGroups[35];
                Items[8].Legal = ItemLegal[0];
                Items[8].IngredientRarity[0] = Dictionary.Rarity[1];
                // Items 8 and 14 are the only items among 0 to 14 with a single ingredient rarity,
                // and both have item rarity 1 and ingredient rarity 1.
                Items[8].StableIngredientProps[0] = IngredientProperty[18];
                Items[9].Knowledge = Knowledge[116];
                Items[9].Rarity = Dictionary.Rarity[2];
                Items[9].Groups[0] = ItemGroups[35];
                Items[9].Legal = ItemLegal[0];
                Items[9].IngredientRarity[0] = Dictionary.Rarity[1];
                Items[9].IngredientRarity[1] = Dictionary.Rarity[2];
                Items[10].Knowledge = Knowledge[117];
                Items[10].Rarity = Dictionary.Rarity[3];
                Items[10].Groups[0] = ItemGroups[35];
                Items[10].Legal = ItemLegal[0];
                Items[10].IngredientRarity[0] = Dictionary.Rarity[2];
                Items[10].IngredientRarity[1] = Dictionary.Rarity[1];
                Items[10].IngredientRarity[2] = Dictionary.Rarity[1];
                Items[11].Knowledge = Knowledge[118];
                Items[11].Rarity = Dictionary.Rarity[3];
                Items[11].Groups[0] = ItemGroups[35];
                Items[11].Legal = ItemLegal[0];
                Items[11].IngredientRarity[0] = Dictionary.Rarity[2];
                Items[11].IngredientRarity[1] = Dictionary.Rarity[2];
                Items[11].IngredientRarity[2] = Dictionary.Rarity[1];
                Items[11].StableIngredientProps[0] = IngredientProperty[4];
                Items[12].Knowledge = Knowledge[119];
                Items[12].Rarity = Dictionary.Rarity[2];
                Items[12].Groups[0] = ItemGroups[35];
                Items[12].Legal = ItemLegal[0];
                Items[12].IngredientRarity[0] = Dictionary.Rarity[1];
                Items[12].IngredientRarity[1] = Dictionary.Rarity[1];
                Items[12].StableIngredientProps[0] = IngredientProperty[20];
                Items[13].Knowledge = Knowledge[120];
                Items[13].Rarity = Dictionary.Rarity[2];
                // Item 13 is the only item among 0 to 14 in two groups. ItemGroups[34] comes first
                // in slot 0 and ItemGroups[35] in slot 1, so slot 0 is not 35 for every item in
                // this range.
                Items[13].Groups[0] = ItemGroups[34];
                Items[13].Groups[1] = ItemGroups[35];
                Items[13].Legal = ItemLegal[0];
                Items[13].IngredientRarity[0] = Dictionary.Rarity[1];
                Items[13].IngredientRarity[1] = Dictionary.Rarity[1];
                Items[13].IngredientRarity[2] = Dictionary.Rarity[2];
                // Item 14 gets no Legal value in this method, and neither do items 17, 18, 20 and
                // 21 below. Those items keep whatever value their Legal field already held.
                Items[14].Knowledge = Knowledge[121];
                Items[14].Rarity = Dictionary.Rarity[1];
                Items[14].Groups[0] = ItemGroups[35];
                Items[14].IngredientRarity[0] = Dictionary.Rarity[1];
                Items[14].StableIngredientProps[0] = IngredientProperty[9];
                // For items 15 to 23 the knowledge index is 140 plus the item index, so item 15
                // gets 155 and item 22 gets 162. Each of them has ItemGroups[27] in Groups[0].
                // Item 15 is the only item in this method with Dictionary.Rarity[0], and it sets
                // only the Ability of its first AbItems entry, without an Obj.
                Items[15].AbItems[0].Ability = Abilities[90];
                Items[15].Knowledge = Knowledge[155];
                Items[15].Rarity = Dictionary.Rarity[0];
                Items[15].Groups[0] = ItemGroups[27];
                Items[15].Groups[1] = ItemGroups[24];
                Items[15].Groups[2] = ItemGroups[0];
                Items[15].Groups[3] = ItemGroups[1];
                Items[15].Legal = ItemLegal[0];
                // Items 16 to 18 form a tier triple with rarity 1, 2 and 3. They share
                // Abilities[14] and SkillChecks[17] in their first AbItems entry. Item 17 adds
                // ItemGroups[28] in slot 3. Item 18 has ItemGroups[29] in slot 2 where the others
                // have ItemGroups[1], and fills only three group slots.
                Items[16].AbItems[0].Ability = Abilities[14];
                Items[16].AbItems[0].Obj = SkillChecks[17];
                Items[16].Knowledge = Knowledge[156];
                Items[16].Rarity = Dictionary.Rarity[1];
                Items[16].Groups[0] = ItemGroups[27];
                Items[16].Groups[1] = ItemGroups[0];
                Items[16].Groups[2] = ItemGroups[1];
                Items[16].Legal = ItemLegal[1];
                Items[17].AbItems[0].Ability = Abilities[14];
                Items[17].AbItems[0].Obj = SkillChecks[17];
                Items[17].Knowledge = Knowledge[157];
                Items[17].Rarity = Dictionary.Rarity[2];
                Items[17].Groups[0] = ItemGroups[27];
                Items[17].Groups[1] = ItemGroups[0];
                Items[17].Groups[2] = ItemGroups[1];
                Items[17].Groups[3] = ItemGroups[28];
                Items[18].AbItems[0].Ability = Abilities[14];
                Items[18].AbItems[0].Obj = SkillChecks[17];
                Items[18].Knowledge = Knowledge[158];
                Items[18].Rarity = Dictionary.Rarity[3];
                Items[18].Groups[0] = ItemGroups[27];
                Items[18].Groups[1] = ItemGroups[0];
                Items[18].Groups[2] = ItemGroups[29];
                // Items 19 to 21 repeat the tier pattern with rarity 1, 2 and 3, all with
                // Abilities[70] and EquipmentSlots[9], and with ItemGroups[24] as their last
                // group. Item 20 fills five group slots (0 to 4), the most here, because it adds
                // 28 before 24. Item 21 uses 29 in place of 1, as item 18 does.
                Items[19].AbItems[0].Ability = Abilities[70];
                Items[19].Knowledge = Knowledge[159];
                Items[19].Rarity = Dictionary.Rarity[1];
                Items[19].Groups[0] = ItemGroups[27];
                Items[19].Groups[1] = ItemGroups[0];
                Items[19].Groups[2] = ItemGroups[1];
                Items[19].Groups[3] = ItemGroups[24];
                Items[19].Legal = ItemLegal[0];
                Items[19].Slot = EquipmentSlots[9];
                Items[20].AbItems[0].Ability = Abilities[70];
                Items[20].Knowledge = Knowledge[160];
                Items[20].Rarity = Dictionary.Rarity[2];
                Items[20].Groups[0] = ItemGroups[27];
                Items[20].Groups[1] = ItemGroups[0];
                Items[20].Groups[2] = ItemGroups[1];
                Items[20].Groups[3] = ItemGroups[28];
                Items[20].Groups[4] = ItemGroups[24];
                Items[20].Slot = EquipmentSlots[9];
                Items[21].AbItems[0].Ability = Abilities[70];
                Items[21].Knowledge = Knowledge[161];
                Items[21].Rarity = Dictionary.Rarity[3];
                Items[21].Groups[0] = ItemGroups[27];
                Items[21].Groups[1] = ItemGroups[0];
                Items[21].Groups[2] = ItemGroups[29];
                Items[21].Groups[3] = ItemGroups[24];
                Items[21].Slot = EquipmentSlots[9];
                // Item 22 has two ability entries. The first pairs Abilities[32] with
                // SkillChecks[0]; the second sets only an Ability, Abilities[55], with no Obj. It
                // goes in EquipmentSlots[3], unlike items 19 to 21, which use slot 9.
                Items[22].AbItems[0].Ability = Abilities[32];
                Items[22].AbItems[0].Obj = SkillChecks[0];
                Items[22].AbItems[1].Ability = Abilities[55];
                Items[22].Knowledge = Knowledge[162];
                Items[22].Rarity = Dictionary.Rarity[1];
                Items[22].Groups[0] = ItemGroups[27];
                Items[22].Groups[1] = ItemGroups[24];
                Items[22].Groups[2] = ItemGroups[0];
                Items[22].Groups[3] = ItemGroups[1];
                Items[22].Legal = ItemLegal[0];
                Items[22].Slot = EquipmentSlots[3];
                // Only the first ability entry of Items[23] is set in this method, with the same
                // Abilities[32] and SkillChecks[0] pair as Items[22]. Its knowledge, rarity,
                // groups, legality and slot are not assigned here.
                Items[23].AbItems[0].Ability = Abilities[32];
                Items[23].AbItems[0].Obj = SkillChecks[0];
            }
            catch (Exception ex)
            {
                // The error text joins the exception message and its stack trace with the literal
                // " Source = ", and passes an empty second argument. After this the method returns
                // normally, so a caller cannot tell from the call that initialisation stopped
                // early. Only what Error recorded shows it.
                Error.AddError(ex.Message + " Source = " + ex.StackTrace, "");
            }
        }
    }
}
