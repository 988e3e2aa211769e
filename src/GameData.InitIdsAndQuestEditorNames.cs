/*
 * Fills the shared static GameData tables with fixed integer identifiers and then with
 * editor-facing name strings, writing each value into an element picked by a hard-coded index. The
 * single method makes two passes inside one try block. The first pass sets IDs on quest, flavour
 * text, character prototype, stat, skill, face, item, ingredient, reputation and knowledge
 * entries. The second pass sets EditorObjectName on stat parameter, quest, flavour text, event,
 * decision and log entries. Every table and every indexed element must already exist before the
 * call, and any exception ends both passes at the failing statement and is passed to
 * Error.AddError instead of reaching the caller.
 */
using System;
using Key = System.UInt64;

namespace LogicEngine
{
    public static partial class GameData
    {
        /* Initializes constant values.
         */
        public static void InitValues0()
        {
            // One try block covers every assignment, so no table can recover on its own. The first
            // statement that throws, such as an index past the end of a table or a null element of
            // a reference type, skips every statement after it, including the whole
            // EditorObjectName pass. Statements that already ran stay in effect and nothing rolls
            // them back, so a failure leaves the tables partly initialized.
            try
            {
                // Only some QuestTypes indices get an ID here: 0, 1, 3, 6, 10, 12, 13 and 14.
                // Indices 2, 4, 5, 7, 8, 9 and 11 keep whatever ID they already held. Yet the name
                // pass below gives all fifteen entries, 0 through 14, an EditorObjectName, so
                // seven named quest types get no identifier from this method.
                QuestTypes[0].ID = 1478083177907569141;
                QuestTypes[1].ID = 3910026976687650360;
                // Each statement names its own index, so the order of these lines decides only
                // where a failure stops the method. It does not decide which element receives
                // which constant. Swapping two lines changes nothing, but editing an index moves a
                // value to another element.
                QuestTypes[3].ID = 2432846298910178703;
                QuestTypes[6].ID = 2360788704872301916;
                QuestTypes[10].ID = 2612990284005074547;
                QuestTypes[12].ID = 559348853924152974;
                // Index 14 is the highest QuestTypes position written in either pass. A QuestTypes
                // table with fewer than fifteen elements throws here, before any QuestDanger,
                // FlavourTexts or later ID has been set.
                QuestTypes[13].ID = 4144214157311081616;
                QuestTypes[14].ID = 4846775699180892201;
                // QuestDanger is covered densely. Indices 0 to 3 each get an ID here and a name
                // further down, so its four entries pair one to one between the two passes. The
                // table needs at least four elements, or the write to index 3 ends the method.
                QuestDanger[0].ID = 2847177464628486539;
                QuestDanger[1].ID = 4126199758801720860;
                QuestDanger[2].ID = 8287525814492072888;
                QuestDanger[3].ID = 2072558328720802021;
                // QuestSuccess starts at index 1, so element 0 gets no ID here, and no
                // QuestSuccess entry gets an EditorObjectName anywhere in this method. Writing
                // index 4 means the table must hold at least five elements.
                QuestSuccess[1].ID = 5080962879804307537;
                QuestSuccess[2].ID = 6359985173977541845;
                QuestSuccess[3].ID = 5909625211240506030;
                QuestSuccess[4].ID = 4882804496200046521;
                // All five QuestCaution entries, 0 to 4, get IDs, and the name pass names the same
                // five indices, so this table is fully paired by position.
                QuestCaution[0].ID = 3279523028856163708;
                QuestCaution[1].ID = 1676241561512281091;
                QuestCaution[2].ID = 2955263855685515969;
                QuestCaution[3].ID = 4810746902162173952;
                QuestCaution[4].ID = 6666229948638832059;
                // QuestPathfinding gets three IDs, 0 to 2, which match the three names assigned at
                // the same indices later on.
                QuestPathfinding[0].ID = 6792330738205219268;
                QuestPathfinding[1].ID = 8071353032378453473;
                QuestPathfinding[2].ID = 8197453821944841302;
                // Only indices 0 to 3 of QuestStates get an ID. The name pass also writes index 4
                // ("Preparing"), so that entry ends the method with a name but with no ID from
                // this code. The name write to index 4 is also the one that requires the table to
                // hold five elements.
                QuestStates[0].ID = 1297939192813571431;
                QuestStates[1].ID = 6035726000807346959;
                QuestStates[2].ID = 6738287542677157514;
                QuestStates[3].ID = 3982084570726427200;
                // FlavourTexts entries get no top-level ID here. Instead, each entry's MinStats
                // and MaxStats get separate IDs, two writes per entry. The writes cover every
                // index from 0 to 174 without a gap, so the table needs at least 175 elements.
                // Where MinStats or MaxStats is a reference type, it must not be null, or the
                // method stops before any name is set.
                FlavourTexts[0].MinStats.ID = 4541203175357055330;
                FlavourTexts[0].MaxStats.ID = 9152889196636569974;
                // Each pair is written MinStats first. If the MinStats write succeeds and the
                // MaxStats write throws, that entry keeps a new minimum ID next to its old maximum
                // ID, and nothing after it runs.
                FlavourTexts[1].MinStats.ID = 4541203298250162597;
                FlavourTexts[1].MaxStats.ID = 3964742544822665657;
                FlavourTexts[2].MinStats.ID = 8864658963510624744;
                FlavourTexts[2].MaxStats.ID = 5405894452038894076;
                FlavourTexts[3].MinStats.ID = 7135276747368989227;
                FlavourTexts[3].MaxStats.ID = 3388281855702237759;
                FlavourTexts[4].MinStats.ID = 2235360376512873070;
                FlavourTexts[4].MaxStats.ID = 8864659030518825602;
                FlavourTexts[5].MinStats.ID = 1947130080086491825;
                FlavourTexts[5].MaxStats.ID = 4541203465384788677;
                FlavourTexts[6].MinStats.ID = 6270585761067205364;
                FlavourTexts[6].MaxStats.ID = 7711737641758655240;
                FlavourTexts[7].MinStats.ID = 1082439039929844535;
                FlavourTexts[7].MaxStats.ID = 1658899793843880779;
                FlavourTexts[8].MinStats.ID = 1947086819850239547;
                FlavourTexts[8].MaxStats.ID = 5694081708077661775;
                // Both passes address FlavourTexts purely by position. An entry inserted in the
                // middle of the table would shift every later index, and these ID pairs and the
                // names set in the second pass would then land on different elements.
                FlavourTexts[9].MinStats.ID = 7423464138112024308;
                FlavourTexts[9].MaxStats.ID = 4541160377249218312;
                FlavourTexts[10].MinStats.ID = 7711694541325385645;
                FlavourTexts[10].MaxStats.ID = 2523547769705381825;
                FlavourTexts[11].MinStats.ID = 6847003436442239078;
                FlavourTexts[11].MaxStats.ID = 5694081932573589626;
                FlavourTexts[12].MinStats.ID = 2811778231370564056;
                FlavourTexts[12].MaxStats.ID = 1082395975483703788;
                FlavourTexts[13].MinStats.ID = 1370626446896448145;
                FlavourTexts[13].MaxStats.ID = 6558773217157497509;
                FlavourTexts[14].MinStats.ID = 2523548434301240765;
                FlavourTexts[14].MaxStats.ID = 2523548433613374929;
                FlavourTexts[15].MinStats.ID = 7422745381240747782;
                FlavourTexts[15].MaxStats.ID = 793446730506352410;
                FlavourTexts[16].MinStats.ID = 2811059402944460617;
                FlavourTexts[16].MaxStats.ID = 4540441663461832541;
                FlavourTexts[17].MinStats.ID = 1081677177910900620;
                FlavourTexts[17].MaxStats.ID = 8575666955674367904;
                FlavourTexts[18].MinStats.ID = 5116902469620119503;
                FlavourTexts[18].MaxStats.ID = 8287436607892928483;
                FlavourTexts[19].MinStats.ID = 5405132872766371858;
                FlavourTexts[19].MaxStats.ID = 6558054377457104934;
                FlavourTexts[20].MinStats.ID = 505219272633924191;
                FlavourTexts[20].MaxStats.ID = 1658140776603236979;
                FlavourTexts[21].MinStats.ID = 5981596543147752150;
                FlavourTexts[21].MaxStats.ID = 3099292782016510698;
                FlavourTexts[22].MinStats.ID = 791891861395841410;
                FlavourTexts[22].MaxStats.ID = 1368352611685998998;
                FlavourTexts[23].MinStats.ID = 2881562124348662213;
                FlavourTexts[23].MaxStats.ID = 8069708898653020633;
                FlavourTexts[24].MinStats.ID = 1368352677805007368;
                FlavourTexts[24].MaxStats.ID = 1368352675875627548;
                FlavourTexts[25].MinStats.ID = 8357939325740360267;
                FlavourTexts[25].MaxStats.ID = 791891951808258655;
                FlavourTexts[26].MinStats.ID = 4034483705744827022;
                FlavourTexts[26].MaxStats.ID = 5187405213405127330;
                FlavourTexts[27].MinStats.ID = 6628247423448207911;
                FlavourTexts[27].MaxStats.ID = 6340017046205977147;
                // Entries 27 to 30 are the ones named "Lost01" to "Lost04" in the second pass. An
                // ID pair and a name belong to the same entry only because they share an index,
                // and no other link between them exists in this method.
                FlavourTexts[28].MinStats.ID = 1728331073211290218;
                FlavourTexts[28].MaxStats.ID = 863639947859939966;
                FlavourTexts[29].MinStats.ID = 1728331108309226157;
                FlavourTexts[29].MaxStats.ID = 7781169007948157633;
                FlavourTexts[30].MinStats.ID = 5475326497537872719;
                FlavourTexts[30].MaxStats.ID = 4538577774575047523;
                FlavourTexts[31].MinStats.ID = 7995453565202436642;
                FlavourTexts[31].MaxStats.ID = 4536689050845024822;
                FlavourTexts[32].MinStats.ID = 2014673460005278711;
                FlavourTexts[32].MaxStats.ID = 213233608201442315;
                FlavourTexts[33].MinStats.ID = 7995454249578632371;
                FlavourTexts[33].MaxStats.ID = 9148375756316185799;
                FlavourTexts[34].MinStats.ID = 8067479976033253053;
                FlavourTexts[34].MaxStats.ID = 7202788846655370961;
                FlavourTexts[35].MinStats.ID = 3960197153116780288;
                FlavourTexts[35].MaxStats.ID = 2879333243739043604;
                FlavourTexts[36].MinStats.ID = 8860113576703686467;
                FlavourTexts[36].MaxStats.ID = 6266040188821698391;
                FlavourTexts[37].MinStats.ID = 1726411786242619270;
                FlavourTexts[37].MaxStats.ID = 4248427579046492058;
                FlavourTexts[38].MinStats.ID = 2501722525718047071;
                FlavourTexts[38].MaxStats.ID = 6320775007933065587;
                FlavourTexts[39].MinStats.ID = 2573780671793490540;
                FlavourTexts[39].MaxStats.ID = 4807566087925557888;
                FlavourTexts[40].MinStats.ID = 8338711035204988075;
                FlavourTexts[40].MaxStats.ID = 1060894036602514623;
                FlavourTexts[41].MinStats.ID = 4591716299851558126;
                FlavourTexts[41].MaxStats.ID = 3438794795915799810;
                FlavourTexts[42].MinStats.ID = 4231428379070819633;
                FlavourTexts[42].MaxStats.ID = 2502046123502726469;
                FlavourTexts[43].MinStats.ID = 1997642986561072500;
                FlavourTexts[43].MaxStats.ID = 844721480746265992;
                FlavourTexts[44].MinStats.ID = 7401962564487605687;
                FlavourTexts[44].MaxStats.ID = 1709412635625516491;
                FlavourTexts[45].MinStats.ID = 483703575328166525;
                FlavourTexts[45].MaxStats.ID = 1060164328084574865;
                FlavourTexts[46].MinStats.ID = 1132221980809204416;
                FlavourTexts[46].MaxStats.ID = 1060164387459142356;
                FlavourTexts[47].MinStats.ID = 7689463067654329091;
                FlavourTexts[47].MaxStats.ID = 4302756146428875543;
                FlavourTexts[48].MinStats.ID = 6536541590897660742;
                FlavourTexts[48].MaxStats.ID = 2861604294007034714;
                FlavourTexts[49].MinStats.ID = 1996913187915928457;
                FlavourTexts[49].MaxStats.ID = 5383620106708685725;
                FlavourTexts[50].MinStats.ID = 2211215061471778519;
                FlavourTexts[50].MaxStats.ID = 6318497922455754475;
                FlavourTexts[51].MinStats.ID = 5165576467358471962;
                FlavourTexts[51].MaxStats.ID = 4012654960352483118;
                FlavourTexts[52].MinStats.ID = 1346524002021332829;
                FlavourTexts[52].MaxStats.ID = 3940597389215455089;
                FlavourTexts[53].MinStats.ID = 8624341022937503648;
                FlavourTexts[53].MaxStats.ID = 8552283429855877044;
                FlavourTexts[54].MinStats.ID = 553890515318527971;
                FlavourTexts[54].MaxStats.ID = 9128744207442565111;
                FlavourTexts[55].MinStats.ID = 5669979993061775659;
                FlavourTexts[55].MaxStats.ID = 8336110972616104255;
                FlavourTexts[56].MinStats.ID = 7110802898434704555;
                FlavourTexts[56].MaxStats.ID = 8047551618058863807;
                FlavourTexts[57].MinStats.ID = 553561890895480046;
                FlavourTexts[57].MaxStats.ID = 5165247911889782018;
                FlavourTexts[58].MinStats.ID = 3724096076563924273;
                FlavourTexts[58].MaxStats.ID = 7399033370803750213;
                FlavourTexts[59].MinStats.ID = 5453478369461323124;
                FlavourTexts[59].MaxStats.ID = 193274002159224200;
                FlavourTexts[60].MinStats.ID = 6534342300162901431;
                FlavourTexts[60].MaxStats.ID = 5669651169275069899;
                FlavourTexts[61].MinStats.ID = 8821986733660517658;
                FlavourTexts[61].MaxStats.ID = 8317583575294358830;
                FlavourTexts[62].MinStats.ID = 2552976099035002257;
                FlavourTexts[62].MaxStats.ID = 463305870374811045;
                FlavourTexts[63].MinStats.ID = 7452892526111569416;
                FlavourTexts[63].MaxStats.ID = 6299971018837145116;
                // Indices 61 to 70 are named TrapNoticed (61 to 65) and TrapUnnoticed (66 to 70)
                // in the name pass. All ten receive ID pairs here in the same way, with one
                // MinStats and one MaxStats constant each.
                FlavourTexts[64].MinStats.ID = 1400054674874906265;
                FlavourTexts[64].MaxStats.ID = 3633840090050672301;
                FlavourTexts[65].MinStats.ID = 1976515459222812432;
                FlavourTexts[65].MaxStats.ID = 7092604637710858020;
                FlavourTexts[66].MinStats.ID = 6299971591527414315;
                FlavourTexts[66].MaxStats.ID = 2264746323306297919;
                FlavourTexts[67].MinStats.ID = 8605814647230773922;
                FlavourTexts[67].MaxStats.ID = 5435280511306775222;
                FlavourTexts[68].MinStats.ID = 8821987460969610009;
                FlavourTexts[68].MaxStats.ID = 5723510916818615085;
                FlavourTexts[69].MinStats.ID = 5363223003151416327;
                FlavourTexts[69].MaxStats.ID = 247133822767545371;
                FlavourTexts[70].MinStats.ID = 6011741377091288190;
                FlavourTexts[70].MaxStats.ID = 7380835664835329170;
                FlavourTexts[71].MinStats.ID = 2550354377194543736;
                FlavourTexts[71].MaxStats.ID = 7954673930072693388;
                FlavourTexts[72].MinStats.ID = 8314961949604125371;
                FlavourTexts[72].MaxStats.ID = 1685663296000826063;
                FlavourTexts[73].MinStats.ID = 3991506330313235198;
                FlavourTexts[73].MaxStats.ID = 1325375351564213010;
                FlavourTexts[74].MinStats.ID = 3991506362038950721;
                FlavourTexts[74].MaxStats.ID = 6513522152074582869;
                FlavourTexts[75].MinStats.ID = 6801752558727273348;
                FlavourTexts[75].MaxStats.ID = 4784139928685190040;
                FlavourTexts[76].MinStats.ID = 7666443717750496199;
                FlavourTexts[76].MaxStats.ID = 1685663413676219355;
                FlavourTexts[77].MinStats.ID = 532361436689893059;
                FlavourTexts[77].MaxStats.ID = 3126434820075587287;
                FlavourTexts[78].MinStats.ID = 1108822236086961972;
                FlavourTexts[78].MaxStats.ID = 3991125994533848904;
                FlavourTexts[79].MinStats.ID = 5936681092513040293;
                FlavourTexts[79].MaxStats.ID = 1613225447049693113;
                FlavourTexts[80].MinStats.ID = 3919068488593082390;
                FlavourTexts[80].MaxStats.ID = 8818984883860047914;
                FlavourTexts[81].MinStats.ID = 4495529269484882055;
                FlavourTexts[81].MaxStats.ID = 2261743855399635099;
                FlavourTexts[82].MinStats.ID = 6585199528042072312;
                FlavourTexts[82].MaxStats.ID = 1901455912707852556;
                FlavourTexts[83].MinStats.ID = 7738121059609905513;
                FlavourTexts[83].MaxStats.ID = 2477916694438513021;
                FlavourTexts[84].MinStats.ID = 3991126200759388634;
                FlavourTexts[84].MaxStats.ID = 8314581843337054702;
                FlavourTexts[85].MinStats.ID = 5070099883202498965;
                FlavourTexts[85].MaxStats.ID = 9105325151255843241;
                FlavourTexts[86].MinStats.ID = 7952403763988845053;
                FlavourTexts[86].MaxStats.ID = 3701005711875559953;
                FlavourTexts[87].MinStats.ID = 6223021719025144421;
                FlavourTexts[87].MaxStats.ID = 1323105323791733369;
                FlavourTexts[88].MinStats.ID = 2476026972263207629;
                FlavourTexts[88].MaxStats.ID = 1106932686784090849;
                FlavourTexts[89].MinStats.ID = 4277466999791604570;
                FlavourTexts[89].MaxStats.ID = 1395163236546433902;
                FlavourTexts[90].MinStats.ID = 1104358431311277731;
                FlavourTexts[90].MaxStats.ID = 1608761588972793527;
                FlavourTexts[91].MinStats.ID = 2761683013015448714;
                FlavourTexts[91].MaxStats.ID = 4563122863259004062;
                FlavourTexts[92].MinStats.ID = 9102751240940694308;
                FlavourTexts[92].MaxStats.ID = 1896991838506855224;
                FlavourTexts[93].MinStats.ID = 3626374072247790193;
                FlavourTexts[93].MaxStats.ID = 7733656931856034437;
                FlavourTexts[94].MinStats.ID = 7085138566657092030;
                FlavourTexts[94].MaxStats.ID = 3049913299375499730;
                FlavourTexts[95].MinStats.ID = 7661599293140379915;
                FlavourTexts[95].MaxStats.ID = 8886578390694635807;
                FlavourTexts[96].MinStats.ID = 6004274564853671845;
                FlavourTexts[96].MaxStats.ID = 4491065089503537081;
                FlavourTexts[97].MinStats.ID = 9174501836487670187;
                FlavourTexts[97].MaxStats.ID = 7373061982184028607;
                FlavourTexts[98].MinStats.ID = 8886573506276631800;
                FlavourTexts[98].MaxStats.ID = 5355751396958545164;
                FlavourTexts[99].MinStats.ID = 6004269712715031621;
                FlavourTexts[99].MaxStats.ID = 455834969512879193;
                // From index 100 to 174 every entry again gets both IDs. This includes entries 140
                // to 148, which the name pass skips.
                FlavourTexts[100].MinStats.ID = 3049908326357017490;
                FlavourTexts[100].MaxStats.ID = 8598343065180316582;
                FlavourTexts[101].MinStats.ID = 4491060182033638111;
                FlavourTexts[101].MaxStats.ID = 6220442437702394611;
                FlavourTexts[102].MinStats.ID = 7661594294150767148;
                FlavourTexts[102].MaxStats.ID = 6220442412872114752;
                FlavourTexts[103].MinStats.ID = 4779290503172858233;
                FlavourTexts[103].MaxStats.ID = 1320525989134213517;
                FlavourTexts[104].MinStats.ID = 9174803710763868358;
                FlavourTexts[104].MaxStats.ID = 7373363861057183962;
                FlavourTexts[105].MinStats.ID = 527892399469633555;
                FlavourTexts[105].MaxStats.ID = 6220442327929069607;
                FlavourTexts[106].MinStats.ID = 3049908171369095008;
                FlavourTexts[106].MaxStats.ID = 8310112535701626740;
                FlavourTexts[107].MinStats.ID = 167604366482874029;
                FlavourTexts[107].MaxStats.ID = 3626368882048245441;
                FlavourTexts[108].MinStats.ID = 4274585335826233601;
                FlavourTexts[108].MaxStats.ID = 6508370751807306005;
                FlavourTexts[109].MinStats.ID = 167302176509802491;
                FlavourTexts[109].MaxStats.ID = 5067218571256674319;
                FlavourTexts[110].MinStats.ID = 7098593577609527932;
                FlavourTexts[110].MaxStats.ID = 1081784475442545311;
                FlavourTexts[111].MinStats.ID = 4000117033407833395;
                FlavourTexts[111].MaxStats.ID = 6630219215792203130;
                FlavourTexts[112].MinStats.ID = 7098593576629709544;
                FlavourTexts[112].MaxStats.ID = 5117009740586691343;
                FlavourTexts[113].MinStats.ID = 4666649777420038780;
                FlavourTexts[113].MaxStats.ID = 2108605189073597129;
                FlavourTexts[114].MinStats.ID = 7278737560569733130;
                FlavourTexts[114].MaxStats.ID = 6450075229133561906;
                FlavourTexts[115].MinStats.ID = 6594190416156097220;
                FlavourTexts[115].MaxStats.ID = 4612606580113079018;
                FlavourTexts[116].MinStats.ID = 8197471882412748116;
                FlavourTexts[116].MaxStats.ID = 6792348798673153438;
                FlavourTexts[117].MinStats.ID = 1478101238339676320;
                FlavourTexts[117].MaxStats.ID = 7566967934544586947;
                FlavourTexts[118].MinStats.ID = 3982102631126792024;
                FlavourTexts[118].MaxStats.ID = 2000518795083773828;
                FlavourTexts[119].MinStats.ID = 6486104023867739703;
                FlavourTexts[119].MaxStats.ID = 1045755674004180598;
                FlavourTexts[120].MinStats.ID = 5369211296821383080;
                FlavourTexts[120].MaxStats.ID = 1081784451564670940;
                FlavourTexts[121].MinStats.ID = 3261526650710430502;
                FlavourTexts[121].MaxStats.ID = 703482062363988845;
                FlavourTexts[122].MinStats.ID = 6540147178347813787;
                FlavourTexts[122].MaxStats.ID = 8593788608428760043;
                FlavourTexts[123].MinStats.ID = 3081382609699649800;
                FlavourTexts[123].MaxStats.ID = 8593788553601136981;
                FlavourTexts[124].MinStats.ID = 5934431026641374536;
                FlavourTexts[124].MaxStats.ID = 241881096068009308;
                FlavourTexts[125].MinStats.ID = 4493278417348988029;
                FlavourTexts[125].MaxStats.ID = 7375582179654634641;
                FlavourTexts[126].MinStats.ID = 1971262674054679744;
                FlavourTexts[126].MaxStats.ID = 5718257563339066580;
                FlavourTexts[127].MinStats.ID = 7087351886852132099;
                FlavourTexts[127].MaxStats.ID = 1322744363633347863;
                FlavourTexts[128].MinStats.ID = 746286133566246322;
                FlavourTexts[128].MaxStats.ID = 3628589895519571398;
                FlavourTexts[129].MinStats.ID = 4853569023524474357;
                FlavourTexts[129].MaxStats.ID = 5357972180179357193;
                FlavourTexts[130].MinStats.ID = 817952095826348631;
                FlavourTexts[130].MaxStats.ID = 8816345031368772203;
                FlavourTexts[131].MinStats.ID = 3700255925458963098;
                FlavourTexts[131].MaxStats.ID = 817952161374931630;
                FlavourTexts[132].MinStats.ID = 8888402719979866845;
                FlavourTexts[132].MaxStats.ID = 6798732493467159281;
                FlavourTexts[133].MinStats.ID = 7951654023457934112;
                FlavourTexts[133].MaxStats.ID = 5069350263752756020;
                FlavourTexts[134].MinStats.ID = 817952248029252451;
                FlavourTexts[134].MaxStats.ID = 7951654057717009271;
                FlavourTexts[135].MinStats.ID = 1106182654061185958;
                FlavourTexts[135].MaxStats.ID = 8023711682323024826;
                FlavourTexts[136].MinStats.ID = 3411719176271066656;
                FlavourTexts[136].MaxStats.ID = 3627891955213956660;
                FlavourTexts[137].MinStats.ID = 3988180190567495304;
                FlavourTexts[137].MaxStats.ID = 7446944704018937500;
                FlavourTexts[138].MinStats.ID = 4780814021371000560;
                FlavourTexts[138].MaxStats.ID = 457358378961106692;
                FlavourTexts[139].MinStats.ID = 5069044557409580888;
                FlavourTexts[139].MaxStats.ID = 5141102155641812844;
                // Entries 140 through 148 receive MinStats and MaxStats IDs here but no
                // EditorObjectName in the name pass, which jumps from index 139 to 149. A lookup
                // by name cannot find these nine entries through anything this method sets.
                FlavourTexts[140].MinStats.ID = 7951297348486342232;
                FlavourTexts[140].MaxStats.ID = 745537943871465068;
                FlavourTexts[141].MinStats.ID = 7663067019914815131;
                FlavourTexts[141].MaxStats.ID = 4276360099125569199;
                FlavourTexts[142].MinStats.ID = 3627841785030026974;
                FlavourTexts[142].MaxStats.ID = 8527758177344202482;
                FlavourTexts[143].MinStats.ID = 3916072231478273825;
                FlavourTexts[143].MaxStats.ID = 1898459598030415669;
                FlavourTexts[144].MinStats.ID = 241134957371107172;
                FlavourTexts[144].MaxStats.ID = 3988129848165443448;
                FlavourTexts[145].MinStats.ID = 7158664010932987815;
                FlavourTexts[145].MaxStats.ID = 4204302654002210747;
                FlavourTexts[146].MinStats.ID = 7086606442815858666;
                FlavourTexts[146].MaxStats.ID = 5068993809384777726;
                FlavourTexts[147].MinStats.ID = 6798376090286467117;
                FlavourTexts[147].MaxStats.ID = 6582203307417708609;
                FlavourTexts[148].MinStats.ID = 2474920467086485616;
                FlavourTexts[148].MaxStats.ID = 4204302725305378948;
                FlavourTexts[149].MinStats.ID = 2185213429554616447;
                FlavourTexts[149].MaxStats.ID = 3698422903864563859;
                FlavourTexts[150].MinStats.ID = 1032291887568132044;
                FlavourTexts[150].MaxStats.ID = 4563113995661481952;
                FlavourTexts[151].MinStats.ID = 3914595620094220057;
                FlavourTexts[151].MaxStats.ID = 5427805093917628205;
                FlavourTexts[152].MinStats.ID = 8526281603054573158;
                FlavourTexts[152].MaxStats.ID = 4779286714609047162;
                FlavourTexts[153].MinStats.ID = 7085129679530890675;
                FlavourTexts[153].MaxStats.ID = 744061403723470279;
                FlavourTexts[154].MinStats.ID = 167600448365401091;
                FlavourTexts[154].MaxStats.ID = 6220438346897036311;
                FlavourTexts[155].MinStats.ID = 5716035161855103801;
                FlavourTexts[155].MaxStats.ID = 1320521921800180557;
                FlavourTexts[156].MinStats.ID = 5067516730251940192;
                FlavourTexts[156].MaxStats.ID = 8238050868273090932;
                FlavourTexts[157].MinStats.ID = 9102424252329746867;
                FlavourTexts[157].MaxStats.ID = 8598021093258944967;
                FlavourTexts[158].MinStats.ID = 3698104512385638665;
                FlavourTexts[158].MaxStats.ID = 8525963311936954653;
                FlavourTexts[159].MinStats.ID = 4851025741258940267;
                FlavourTexts[159].MaxStats.ID = 2545182732548562815;
                FlavourTexts[160].MinStats.ID = 6220434599689062275;
                FlavourTexts[160].MaxStats.ID = 3338130837551187863;
                FlavourTexts[161].MinStats.ID = 7949816827943847632;
                FlavourTexts[161].MaxStats.ID = 6220434569808840420;
                FlavourTexts[162].MinStats.ID = 6796895284850066973;
                FlavourTexts[162].MaxStats.ID = 6868952880985146929;
                FlavourTexts[163].MinStats.ID = 2545497205087929706;
                FlavourTexts[163].MaxStats.ID = 2185209233941988734;
                FlavourTexts[164].MinStats.ID = 5139570559230936247;
                FlavourTexts[164].MaxStats.ID = 5355743340874958027;
                FlavourTexts[165].MinStats.ID = 4202821794425734148;
                FlavourTexts[165].MaxStats.ID = 1104345250476065816;
                FlavourTexts[166].MinStats.ID = 6004261609940452177;
                FlavourTexts[166].MaxStats.ID = 5067512887665492837;
                FlavourTexts[167].MinStats.ID = 6868952682644898462;
                FlavourTexts[167].MaxStats.ID = 7661586216542012082;
                FlavourTexts[168].MinStats.ID = 5932203819592319352;
                FlavourTexts[168].MaxStats.ID = 2833727276884165004;
                FlavourTexts[169].MinStats.ID = 9174115584475388661;
                FlavourTexts[169].MaxStats.ID = 4850659942854023945;
                FlavourTexts[170].MinStats.ID = 4850624746100262441;
                FlavourTexts[170].MaxStats.ID = 3049184896041256509;
                // Index 174 is the highest FlavourTexts position written. If the table has 174 or
                // fewer elements, the last of these writes throws, and CharacterPrototype and
                // every later table keep their previous IDs.
                FlavourTexts[171].MinStats.ID = 2955263855685971443;
                FlavourTexts[171].MaxStats.ID = 1928443140645512412;
                FlavourTexts[172].MinStats.ID = 2757105472081707821;
                FlavourTexts[172].MaxStats.ID = 4612588518558364003;
                FlavourTexts[173].MinStats.ID = 4144220058578984194;
                FlavourTexts[173].MaxStats.ID = 7927243745570200934;
                FlavourTexts[174].MinStats.ID = 1031607213091183133;
                FlavourTexts[174].MaxStats.ID = 4778602102560119345;
                // CharacterPrototype is written as a single object, not through an index. It gets
                // its own ID, then IDs for twelve Skills positions (0 to 11), six Stats positions
                // (0 to 5) and its EffectSystem. Its nested Skills and Stats are written
                // separately from the top-level Skills and Stats tables just below. At each shared
                // index the two receive different constants, so the prototype's entries and the
                // top-level entries do not share IDs.
                CharacterPrototype.ID = 4738689308124751611;
                // Indices 0 to 11 are written, so CharacterPrototype.Skills must have at least
                // twelve elements. That is four more positions than this method writes in the
                // top-level Skills table (0 to 7).
                CharacterPrototype.Skills[0].ID = 3459667013951642498;
                CharacterPrototype.Skills[1].ID = 7765108257717864688;
                CharacterPrototype.Skills[2].ID = 4576559721539580867;
                CharacterPrototype.Skills[3].ID = 8305540213002378495;
                CharacterPrototype.Skills[4].ID = 7999295438341211953;
                CharacterPrototype.Skills[5].ID = 3081364645252657441;
                CharacterPrototype.Skills[6].ID = 6810345136715455355;
                CharacterPrototype.Skills[7].ID = 5351178857447442060;
                CharacterPrototype.Skills[8].ID = 5044934082786275441;
                CharacterPrototype.Skills[9].ID = 3279523028857096588;
                CharacterPrototype.Skills[10].ID = 1243895997285659896;
                CharacterPrototype.Skills[11].ID = 2937249457177020924;
                // CharacterPrototype.Stats gets six IDs, 0 to 5, the same index range as the
                // top-level Stats writes below. The nine StatParameters names in the second pass
                // belong to a different table from either Stats table.
                CharacterPrototype.Stats[0].ID = 4864790097691139693;
                CharacterPrototype.Stats[1].ID = 955665621133563863;
                CharacterPrototype.Stats[2].ID = 1081766410699951373;
                CharacterPrototype.Stats[3].ID = 2360788704873185964;
                CharacterPrototype.Stats[4].ID = 6522114760563537985;
                CharacterPrototype.Stats[5].ID = 307147274792267479;
                // EffectSystem is reached without an index, so it is one member of the prototype
                // with one ID. If it is a reference type, it must be non-null for this write and
                // for everything after it to run.
                CharacterPrototype.EffectSystem.ID = 2775691196676055403;
                // The top-level Stats and Skills tables are written densely from index 0: six
                // Stats IDs (0 to 5) and eight Skills IDs (0 to 7).
                Stats[0].ID = 6792330738206208286;
                Stats[1].ID = 1730284757041784464;
                Stats[2].ID = 955665621134100033;
                Stats[3].ID = 2811148667610757876;
                Stats[4].ID = 1982486336174559500;
                Stats[5].ID = 1856385546608172236;
                Skills[0].ID = 6540129159073555615;
                Skills[1].ID = 1009708816662668576;
                Skills[2].ID = 3747897390104147573;
                Skills[3].ID = 2558947088478392675;
                Skills[4].ID = 2360788704873952100;
                Skills[5].ID = 8431641002569353815;
                Skills[6].ID = 3279523028857452357;
                Skills[7].ID = 8161425024927096785;
                // Only Perks[0] and Perks[5] get IDs, and indices 1 to 4 are not touched. The
                // write to index 5 still requires the table to hold at least six elements.
                Perks[0].ID = 4684646112597308227;
                Perks[5].ID = 6468071565036175255;
                // Origins 0 to 2 are set densely, so the table needs three elements.
                Origins[0].ID = 739492839022093390;
                Origins[1].ID = 667435244984100710;
                Origins[2].ID = 2072558328723600956;
                // Crafts gets only indices 0 and 4, so it must hold at least five elements even
                // though three of them receive nothing here.
                Crafts[0].ID = 3441652615443455257;
                Crafts[4].ID = 343176071812881116;
                // ConditionGroups is written only at 3, 5, 9 and 12. The write to index 12 sets
                // its minimum length at thirteen.
                ConditionGroups[3].ID = 883608027097570969;
                ConditionGroups[5].ID = 1586169568967381977;
                ConditionGroups[9].ID = 7098575512868841452;
                ConditionGroups[12].ID = 7548935475605877605;
                // CharacterNames is written in two runs: 0 to 13, then 100 to 136. Indices 14 to
                // 99 get no ID here. The table must hold at least 137 elements for the last write
                // to succeed.
                CharacterNames[0].ID = 1099780809226229677;
                CharacterNames[1].ID = 5008905285783811040;
                CharacterNames[2].ID = 3153422239307157821;
                CharacterNames[3].ID = 3027321449740775007;
                CharacterNames[4].ID = 8089367430905203524;
                CharacterNames[5].ID = 8539727393642243651;
                CharacterNames[6].ID = 3225479833345049362;
                CharacterNames[7].ID = 217075282261549107;
                CharacterNames[8].ID = 4126199758819130690;
                CharacterNames[9].ID = 5153020473859594817;
                CharacterNames[10].ID = 7909223445810329234;
                CharacterNames[11].ID = 7206661903940522916;
                CharacterNames[12].ID = 5351178857463869193;
                CharacterNames[13].ID = 613392049470098366;
                // The second run starts at 100. The index written in each statement, not its
                // position in this list, decides which element a constant lands in.
                CharacterNames[100].ID = 7404820287544796225;
                CharacterNames[101].ID = 1514111974944178551;
                CharacterNames[102].ID = 2540932689984642815;
                CharacterNames[103].ID = 2414831900418259998;
                CharacterNames[104].ID = 3441652615458722121;
                CharacterNames[105].ID = 8503698596623150256;
                CharacterNames[106].ID = 3765911788629379655;
                CharacterNames[107].ID = 4792732503669843717;
                CharacterNames[108].ID = 631406447979496582;
                CharacterNames[109].ID = 5116991676840501486;
                CharacterNames[110].ID = 7873194648791236200;
                CharacterNames[111].ID = 7747093859224853326;
                CharacterNames[112].ID = 7620993069658470154;
                CharacterNames[113].ID = 902500147579286;
                CharacterNames[114].ID = 6792330738222278310;
                CharacterNames[115].ID = 6089769196352472088;
                CharacterNames[116].ID = 8269511415999783342;
                CharacterNames[117].ID = 1225881598792318430;
                CharacterNames[118].ID = 2252702313832782624;
                CharacterNames[119].ID = 4432444533480093227;
                CharacterNames[120].ID = 4306343743913710402;
                CharacterNames[121].ID = 1874399945133633232;
                CharacterNames[122].ID = 6936445926298061804;
                CharacterNames[123].ID = 4504502127517985143;
                CharacterNames[124].ID = 4954862090255025922;
                CharacterNames[125].ID = 5405222052992066080;
                CharacterNames[126].ID = 90974492694871030;
                CharacterNames[127].ID = 2270716712342181657;
                CharacterNames[128].ID = 7909223445810033453;
                CharacterNames[129].ID = 8359583408547073719;
                CharacterNames[130].ID = 1315953591339608664;
                CharacterNames[131].ID = 5801538820200613833;
                CharacterNames[132].ID = 6828359535241078116;
                CharacterNames[133].ID = 6125797993371271557;
                CharacterNames[134].ID = 5999697203804888323;
                CharacterNames[135].ID = 5873596414238505589;
                CharacterNames[136].ID = 6323956376975546368;
                // FaceParts is sparse. Only 57 positions between 17 and 194 get IDs, with long
                // gaps such as 28 to 42 and 160 to 171. The highest index written is 194, so the
                // table needs at least 195 elements, and entries not listed keep their prior IDs.
                FaceParts[17].ID = 829565488771024856;
                FaceParts[18].ID = 4558545980151379276;
                FaceParts[19].ID = 2162630978435367729;
                FaceParts[20].ID = 2649019738191873301;
                FaceParts[23].ID = 991695071794701784;
                FaceParts[25].ID = 1388011839025808406;
                FaceParts[28].ID = 3315552479799271943;
                FaceParts[42].ID = 3135408494705464193;
                FaceParts[43].ID = 7837166505679770615;
                FaceParts[44].ID = 5819553872359228948;
                FaceParts[45].ID = 6486086617209537422;
                FaceParts[46].ID = 325162326965906695;
                FaceParts[49].ID = 6774316994475509145;
                FaceParts[50].ID = 6378000227816653564;
                // Small clusters of neighbouring indices, such as 58 and 59, 87 to 89, 97 to 99
                // and 127 to 130, are written together. The positions between clusters are left
                // untouched.
                FaceParts[58].ID = 4522517180684878165;
                FaceParts[59].ID = 3855984435851545070;
                FaceParts[67].ID = 1856386201300766424;
                FaceParts[73].ID = 6954460979484659311;
                FaceParts[76].ID = 523320711600084602;
                FaceParts[87].ID = 649421500514528305;
                FaceParts[88].ID = 5963669063172955352;
                FaceParts[89].ID = 7602979327536335701;
                FaceParts[97].ID = 1388011842036826466;
                FaceParts[98].ID = 6666230605314522191;
                FaceParts[99].ID = 5603381093254593827;
                FaceParts[105].ID = 1658227819463856079;
                FaceParts[106].ID = 3603782858703597138;
                FaceParts[109].ID = 3225480486739413565;
                FaceParts[110].ID = 8377598460369502482;
                FaceParts[113].ID = 4648617968986684817;
                FaceParts[114].ID = 397219920651811826;
                FaceParts[127].ID = 6197856240803285955;
                FaceParts[128].ID = 3009307704623251198;
                FaceParts[129].ID = 6864388985653571516;
                FaceParts[130].ID = 793536687894213488;
                FaceParts[139].ID = 775522290424397915;
                FaceParts[140].ID = 6053741053701985533;
                FaceParts[141].ID = 1532127027820889322;
                FaceParts[143].ID = 2414832554788105674;
                FaceParts[144].ID = 3351581277260903188;
                FaceParts[149].ID = 2955264511274074822;
                FaceParts[150].ID = 8323555267062545515;
                FaceParts[152].ID = 4018114023350848604;
                FaceParts[153].ID = 5621395490524720715;
                FaceParts[155].ID = 3801941241164411768;
                FaceParts[158].ID = 2468875751501491658;
                FaceParts[159].ID = 1045738269316013939;
                FaceParts[160].ID = 6792331393961190742;
                FaceParts[171].ID = 2504904548643665444;
                FaceParts[172].ID = 8449656056771597963;
                FaceParts[177].ID = 6125798649575911634;
                FaceParts[178].ID = 2000501390941232779;
                FaceParts[179].ID = 4126200415061148250;
                FaceParts[180].ID = 2108587782077392924;
                FaceParts[183].ID = 6630201807957837239;
                FaceParts[184].ID = 6341971431728001857;
                FaceParts[194].ID = 2486890150697793392;
                // ItemGroups gets four IDs, at 9, 27, 30 and 31, so it must hold at least 32
                // elements.
                ItemGroups[9].ID = 6377999572504782485;
                ItemGroups[27].ID = 7278719497978852277;
                ItemGroups[30].ID = 3117393442288498962;
                ItemGroups[31].ID = 7981281039848664569;
                // Items gets IDs at 34 and 96, then at 112 to 130 except 125 and 127. The table
                // therefore needs at least 131 elements, and every other position keeps its prior
                // ID.
                Items[34].ID = 721478440530846658;
                Items[96].ID = 6558143557604543121;
                Items[112].ID = 3063350246761743675;
                Items[113].ID = 1406025583889475683;
                Items[114].ID = 991694418172077509;
                Items[115].ID = 6846373933754343445;
                Items[116].ID = 3189451036329408897;
                Items[117].ID = 2883206261667097126;
                Items[118].ID = 2540932689987710855;
                Items[119].ID = 6504100362073669005;
                Items[120].ID = 7566949874132622286;
                Items[121].ID = 7945252242831654481;
                Items[122].ID = 6197855587412643244;
                Items[123].ID = 7350777092019624723;
                Items[124].ID = 2288731110853931773;
                Items[126].ID = 7819151453266557784;
                Items[128].ID = 5080962879824291344;
                Items[129].ID = 7765108257737014918;
                Items[130].ID = 5153020473862294422;
                // All four ItemLegal entries, 0 to 3, are set densely.
                ItemLegal[0].ID = 4936847691751387124;
                ItemLegal[1].ID = 3333566224407513459;
                ItemLegal[2].ID = 6341970775491020650;
                ItemLegal[3].ID = 2432846298933446755;
                // IngredientProperty is written two ways. Entries 0 to 6 get an ID on their nested
                // Rarity member, while their own top-level ID is not touched. Entries 7 and 8
                // receive nothing. For entries 0 to 6, Rarity must be reachable (non-null if it is
                // a reference type), or the method stops here.
                IngredientProperty[0].Rarity.ID = 7487609181463260476;
                IngredientProperty[1].Rarity.ID = 5181766232932756851;
                IngredientProperty[2].Rarity.ID = 8928761149027134890;
                IngredientProperty[3].Rarity.ID = 2011232145427803617;
                IngredientProperty[4].Rarity.ID = 3164153672482565656;
                IngredientProperty[5].Rarity.ID = 4605305608220061263;
                IngredientProperty[6].Rarity.ID = 858310753849060998;
                // From index 9 onward, the write goes to the entry's own ID rather than to Rarity.
                // Entries 9 and 10 therefore keep whatever Rarity ID they held before, so the
                // table must hold at least eleven elements.
                IngredientProperty[9].ID = 7098575512889355116;
                IngredientProperty[10].ID = 2739091073594749553;
                // ItemState entries 0 to 3 are all set.
                ItemState[0].ID = 6828359535248955760;
                ItemState[1].ID = 4648617315601652196;
                ItemState[2].ID = 4198257352864618884;
                ItemState[3].ID = 2018515133217326669;
                // Biomes[1] and LocationTypes[18] each get one ID. Even for that single
                // assignment, LocationTypes must hold at least 19 elements.
                Biomes[1].ID = 2270716712350105840;
                LocationTypes[18].ID = 8629799386198218843;
                // Reputation entries 0 to 2 are set densely.
                Reputation[0].ID = 5405222053001703810;
                Reputation[1].ID = 343176071837282909;
                Reputation[2].ID = 5657423632134484656;
                // Creatures[9] is the only Creatures write, so the table needs at least ten
                // elements.
                Creatures[9].ID = 5044934082812163264;
                // Knowledge gets IDs at 71 to 89 except 82 and 87, plus one more write at index
                // 208.
                Knowledge[71].ID = 6233884384438650186;
                Knowledge[72].ID = 5567351639588043159;
                Knowledge[73].ID = 1748299155577653452;
                Knowledge[74].ID = 5513308444059510122;
                Knowledge[75].ID = 3711868593111381557;
                Knowledge[76].ID = 5333164458964585386;
                Knowledge[77].ID = 5062948481322477684;
                Knowledge[78].ID = 902500158057549;
                Knowledge[79].ID = 127003289724449008;
                Knowledge[80].ID = 4558545323056912247;
                Knowledge[81].ID = 7765108257744670771;
                Knowledge[83].ID = 2649019081051717845;
                Knowledge[84].ID = 8467669799614485714;
                Knowledge[85].ID = 8575756190671551381;
                Knowledge[86].ID = 7675036265197486426;
                Knowledge[88].ID = 2955263855713032880;
                Knowledge[89].ID = 1351982388369154117;
                // This is the final ID statement and needs Knowledge to hold at least 209
                // elements. If the table is shorter, the exception fires here, and the entire name
                // pass below is skipped while every earlier ID stays set.
                Knowledge[208].ID = 5044934082813151599;
                // The name pass begins here and runs only if every ID write above succeeded. It
                // sets EditorObjectName strings instead of IDs. StatParameters gets nine names, 0
                // to 8, and no ID anywhere in this method, so its table must hold nine elements.
                StatParameters[0].EditorObjectName = "Health";
                StatParameters[1].EditorObjectName = "Energy";
                StatParameters[2].EditorObjectName = "MaxHealth";
                StatParameters[3].EditorObjectName = "MaxEnergy";
                StatParameters[4].EditorObjectName = "Capacity";
                StatParameters[5].EditorObjectName = "MovePoints";
                StatParameters[6].EditorObjectName = "Attack";
                StatParameters[7].EditorObjectName = "Defense";
                StatParameters[8].EditorObjectName = "Loyalty";
                // Every QuestTypes index from 0 to 14 gets a name. This includes the seven that
                // received no ID in the first pass, for example index 2 "Mining" and index 4
                // "Fishing".
                QuestTypes[0].EditorObjectName = "Exploration";
                QuestTypes[1].EditorObjectName = "Gathering";
                QuestTypes[2].EditorObjectName = "Mining";
                QuestTypes[3].EditorObjectName = "Hunt";
                QuestTypes[4].EditorObjectName = "Fishing";
                QuestTypes[5].EditorObjectName = "Lumbering";
                QuestTypes[6].EditorObjectName = "Craft";
                QuestTypes[7].EditorObjectName = "Brew";
                QuestTypes[8].EditorObjectName = "Cook";
                QuestTypes[9].EditorObjectName = "Teach";
                QuestTypes[10].EditorObjectName = "Study";
                QuestTypes[11].EditorObjectName = "ReadBook";
                QuestTypes[12].EditorObjectName = "Research";
                QuestTypes[13].EditorObjectName = "Heal";
                QuestTypes[14].EditorObjectName = "Ritual";
                // These four names pair with the four QuestDanger IDs set earlier. A name and an
                // ID belong to the same element only because both statements use the same index.
                QuestDanger[0].EditorObjectName = "Safe";
                QuestDanger[1].EditorObjectName = "Unsafe";
                QuestDanger[2].EditorObjectName = "Dangerous";
                QuestDanger[3].EditorObjectName = "Suicide";
                // Some strings carry a trailing digit, such as "Neutral1" here and "Safe1" in
                // QuestPathfinding, while QuestDanger uses plain "Safe". Each string is stored
                // exactly as written, so a lookup by name must match it exactly.
                QuestCaution[0].EditorObjectName = "VeryCautious";
                QuestCaution[1].EditorObjectName = "Cautious";
                QuestCaution[2].EditorObjectName = "Neutral1";
                QuestCaution[3].EditorObjectName = "Brave";
                QuestCaution[4].EditorObjectName = "Desperate";
                QuestPathfinding[0].EditorObjectName = "Fast";
                QuestPathfinding[1].EditorObjectName = "Safe1";
                QuestPathfinding[2].EditorObjectName = "Explore";
                // QuestStates gets five names, but only four IDs were set above. Index 4, named
                // "Preparing", is the entry without an ID from this method.
                QuestStates[0].EditorObjectName = "Active";
                QuestStates[1].EditorObjectName = "Finished";
                QuestStates[2].EditorObjectName = "Lost";
                QuestStates[3].EditorObjectName = "Failed";
                QuestStates[4].EditorObjectName = "Preparing";
                // FlavourTexts names are set on the entry itself, while the first pass set IDs
                // only on each entry's MinStats and MaxStats. Names run in index order from 0 to
                // 139 and resume at 149. They are grouped by a shared prefix with a two-digit
                // suffix.
                FlavourTexts[0].EditorObjectName = "StingtailsEncounterKnown01";
                FlavourTexts[1].EditorObjectName = "StingtailsEncounterKnown02";
                FlavourTexts[2].EditorObjectName = "StingtailsEncounterKnown03";
                FlavourTexts[3].EditorObjectName = "StingtailsEncounterKnown04";
                FlavourTexts[4].EditorObjectName = "StingtailsEncounterUnknown01";
                FlavourTexts[5].EditorObjectName = "StingtailsEncounterUnknown02";
                FlavourTexts[6].EditorObjectName = "StingtailsEncounterUnknown03";
                FlavourTexts[7].EditorObjectName = "StingtailsEncounterUnknown04";
                FlavourTexts[8].EditorObjectName = "GigglersEncounterKnown01";
                FlavourTexts[9].EditorObjectName = "GigglersEncounterKnown02";
                FlavourTexts[10].EditorObjectName = "GigglersEncounterKnown03";
                FlavourTexts[11].EditorObjectName = "GigglersEncounterKnown04";
                FlavourTexts[12].EditorObjectName = "GigglersEncounterUnknown01";
                FlavourTexts[13].EditorObjectName = "GigglersEncounterUnknown02";
                FlavourTexts[14].EditorObjectName = "GigglersEncounterUnknown03";
                FlavourTexts[15].EditorObjectName = "FruitlessSearch01";
                FlavourTexts[16].EditorObjectName = "FruitlessSearch02";
                FlavourTexts[17].EditorObjectName = "FruitlessSearch03";
                FlavourTexts[18].EditorObjectName = "FruitlessSearch04";
                FlavourTexts[19].EditorObjectName = "FruitlessSearch05";
                FlavourTexts[20].EditorObjectName = "FruitlessSearch06";
                FlavourTexts[21].EditorObjectName = "FruitlessSearch07";
                FlavourTexts[22].EditorObjectName = "PaleOnesAmbush01";
                FlavourTexts[23].EditorObjectName = "PaleOnesAmbush02";
                FlavourTexts[24].EditorObjectName = "PaleOnesAmbush03";
                FlavourTexts[25].EditorObjectName = "PaleOnesAmbush04";
                FlavourTexts[26].EditorObjectName = "PaleOnesAmbush05";
                FlavourTexts[27].EditorObjectName = "Lost01";
                FlavourTexts[28].EditorObjectName = "Lost02";
                FlavourTexts[29].EditorObjectName = "Lost03";
                FlavourTexts[30].EditorObjectName = "Lost04";
                FlavourTexts[31].EditorObjectName = "BlackpawsVisit01";
                FlavourTexts[32].EditorObjectName = "BlackpawsVisit02";
                FlavourTexts[33].EditorObjectName = "BlackpawsVisit03";
                FlavourTexts[34].EditorObjectName = "DeadBodyBasic01";
                FlavourTexts[35].EditorObjectName = "DeadBodyBasic02";
                FlavourTexts[36].EditorObjectName = "DeadBodyBasic03";
                FlavourTexts[37].EditorObjectName = "DeadBodyBasic04";
                FlavourTexts[38].EditorObjectName = "DangerAvoided01";
                FlavourTexts[39].EditorObjectName = "DangerAvoided02";
                FlavourTexts[40].EditorObjectName = "Crossroad01";
                FlavourTexts[41].EditorObjectName = "Crossroad02";
                FlavourTexts[42].EditorObjectName = "Crossroad03";
                FlavourTexts[43].EditorObjectName = "Crossroad04";
                FlavourTexts[44].EditorObjectName = "Crossroad05";
                FlavourTexts[45].EditorObjectName = "OminousView01";
                FlavourTexts[46].EditorObjectName = "OminousView02";
                FlavourTexts[47].EditorObjectName = "OminousView03";
                FlavourTexts[48].EditorObjectName = "OminousView04";
                FlavourTexts[49].EditorObjectName = "OminousView05";
                FlavourTexts[50].EditorObjectName = "PeacefulJourney01";
                FlavourTexts[51].EditorObjectName = "PeacefulJourney02";
                FlavourTexts[52].EditorObjectName = "PeacefulJourney03";
                FlavourTexts[53].EditorObjectName = "PeacefulJourney04";
                FlavourTexts[54].EditorObjectName = "PeacefulJourney05";
                FlavourTexts[55].EditorObjectName = "PeacefulJourney06";
                FlavourTexts[56].EditorObjectName = "ThornyThickets01";
                FlavourTexts[57].EditorObjectName = "ThornyThickets02";
                FlavourTexts[58].EditorObjectName = "ThornyThickets03";
                FlavourTexts[59].EditorObjectName = "ThornyThickets04";
                FlavourTexts[60].EditorObjectName = "ThornyThickets05";
                FlavourTexts[61].EditorObjectName = "TrapNoticed01";
                FlavourTexts[62].EditorObjectName = "TrapNoticed02";
                FlavourTexts[63].EditorObjectName = "TrapNoticed03";
                FlavourTexts[64].EditorObjectName = "TrapNoticed04";
                FlavourTexts[65].EditorObjectName = "TrapNoticed05";
                FlavourTexts[66].EditorObjectName = "TrapUnnoticed01";
                FlavourTexts[67].EditorObjectName = "TrapUnnoticed02";
                FlavourTexts[68].EditorObjectName = "TrapUnnoticed03";
                // Index 69 is named "TrapUnnoticed05" right after "TrapUnnoticed03" at 68. The
                // suffix in a name does not always equal the entry's position within its group, so
                // the index cannot be computed from the suffix.
                FlavourTexts[69].EditorObjectName = "TrapUnnoticed05";
                FlavourTexts[70].EditorObjectName = "TrapUnnoticed06";
                FlavourTexts[71].EditorObjectName = "BanditsAmbush01";
                FlavourTexts[72].EditorObjectName = "BanditsAmbush02";
                FlavourTexts[73].EditorObjectName = "BanditsAmbush03";
                FlavourTexts[74].EditorObjectName = "BanditsAmbush04";
                FlavourTexts[75].EditorObjectName = "BanditsAmbush05";
                FlavourTexts[76].EditorObjectName = "BanditsAmbush06";
                FlavourTexts[77].EditorObjectName = "WaterloggedArea01";
                FlavourTexts[78].EditorObjectName = "WaterloggedArea02";
                FlavourTexts[79].EditorObjectName = "WaterloggedArea03";
                FlavourTexts[80].EditorObjectName = "WaterloggedArea04";
                FlavourTexts[81].EditorObjectName = "WaterloggedArea05";
                FlavourTexts[82].EditorObjectName = "WaterloggedArea06";
                FlavourTexts[83].EditorObjectName = "WaterloggedArea07";
                FlavourTexts[84].EditorObjectName = "WaterloggedArea08";
                FlavourTexts[85].EditorObjectName = "Snakes01";
                FlavourTexts[86].EditorObjectName = "Snakes02";
                FlavourTexts[87].EditorObjectName = "Snakes03";
                FlavourTexts[88].EditorObjectName = "Snakes04";
                FlavourTexts[89].EditorObjectName = "Snakes05";
                // From 90 to 109 the suffixes count down as the index goes up. "Knowledge12" sits
                // at 90 and "Knowledge01" at 97, with suffixes 11, 10, 08 and 03 absent. Then
                // "Discovery12" sits at 98, down to "Discovery01" at 109.
                FlavourTexts[90].EditorObjectName = "Knowledge12";
                FlavourTexts[91].EditorObjectName = "Knowledge09";
                FlavourTexts[92].EditorObjectName = "Knowledge07";
                FlavourTexts[93].EditorObjectName = "Knowledge06";
                FlavourTexts[94].EditorObjectName = "Knowledge05";
                FlavourTexts[95].EditorObjectName = "Knowledge04";
                FlavourTexts[96].EditorObjectName = "Knowledge02";
                FlavourTexts[97].EditorObjectName = "Knowledge01";
                FlavourTexts[98].EditorObjectName = "Discovery12";
                FlavourTexts[99].EditorObjectName = "Discovery11";
                FlavourTexts[100].EditorObjectName = "Discovery10";
                FlavourTexts[101].EditorObjectName = "Discovery09";
                FlavourTexts[102].EditorObjectName = "Discovery08";
                FlavourTexts[103].EditorObjectName = "Discovery07";
                FlavourTexts[104].EditorObjectName = "Discovery06";
                FlavourTexts[105].EditorObjectName = "Discovery05";
                FlavourTexts[106].EditorObjectName = "Discovery04";
                FlavourTexts[107].EditorObjectName = "Discovery03";
                FlavourTexts[108].EditorObjectName = "Discovery02";
                FlavourTexts[109].EditorObjectName = "Discovery01";
                // The Unhappy group mixes plain names with F and M variants. Suffix 11 appears as
                // "Unhappy11F" at 110 and "Unhappy11M" at 111, so one suffix number can map to two
                // consecutive indices.
                FlavourTexts[110].EditorObjectName = "Unhappy11F";
                FlavourTexts[111].EditorObjectName = "Unhappy11M";
                FlavourTexts[112].EditorObjectName = "Unhappy10";
                FlavourTexts[113].EditorObjectName = "Unhappy09";
                FlavourTexts[114].EditorObjectName = "Unhappy08";
                FlavourTexts[115].EditorObjectName = "Unhappy07F";
                FlavourTexts[116].EditorObjectName = "Unhappy07M";
                FlavourTexts[117].EditorObjectName = "Unhappy06";
                FlavourTexts[118].EditorObjectName = "Unhappy05";
                FlavourTexts[119].EditorObjectName = "Unhappy04";
                FlavourTexts[120].EditorObjectName = "Unhappy03";
                FlavourTexts[121].EditorObjectName = "Unhappy02F";
                FlavourTexts[122].EditorObjectName = "Unhappy02M";
                FlavourTexts[123].EditorObjectName = "Unhappy01";
                // "Universal01" stands alone at 124, between the Unhappy group and the Quagmire
                // group at 125 to 129.
                FlavourTexts[124].EditorObjectName = "Universal01";
                FlavourTexts[125].EditorObjectName = "Quagmire01";
                FlavourTexts[126].EditorObjectName = "Quagmire02";
                FlavourTexts[127].EditorObjectName = "Quagmire03";
                FlavourTexts[128].EditorObjectName = "Quagmire04";
                FlavourTexts[129].EditorObjectName = "Quagmire05";
                FlavourTexts[130].EditorObjectName = "TreacherousSlope01";
                FlavourTexts[131].EditorObjectName = "TreacherousSlope02";
                FlavourTexts[132].EditorObjectName = "TreacherousSlope03";
                FlavourTexts[133].EditorObjectName = "TreacherousSlope04";
                FlavourTexts[134].EditorObjectName = "TreacherousSlope05";
                FlavourTexts[135].EditorObjectName = "TreacherousSlope06";
                FlavourTexts[136].EditorObjectName = "InsectProtected01";
                FlavourTexts[137].EditorObjectName = "InsectProtected02";
                FlavourTexts[138].EditorObjectName = "InsectProtected03";
                FlavourTexts[139].EditorObjectName = "InsectProtected04";
                // Naming resumes at 149, so entries 140 to 148 keep their previous
                // EditorObjectName. ChestFound and Insects again count down: "ChestFound11" at 149
                // to "ChestFound01" at 159, and "Insects11" at 160 to "Insects01" at 170.
                FlavourTexts[149].EditorObjectName = "ChestFound11";
                FlavourTexts[150].EditorObjectName = "ChestFound10";
                FlavourTexts[151].EditorObjectName = "ChestFound09";
                FlavourTexts[152].EditorObjectName = "ChestFound08";
                FlavourTexts[153].EditorObjectName = "ChestFound07";
                FlavourTexts[154].EditorObjectName = "ChestFound06";
                FlavourTexts[155].EditorObjectName = "ChestFound05";
                FlavourTexts[156].EditorObjectName = "ChestFound04";
                FlavourTexts[157].EditorObjectName = "ChestFound03";
                FlavourTexts[158].EditorObjectName = "ChestFound02";
                FlavourTexts[159].EditorObjectName = "ChestFound01";
                FlavourTexts[160].EditorObjectName = "Insects11";
                FlavourTexts[161].EditorObjectName = "Insects10";
                FlavourTexts[162].EditorObjectName = "Insects09";
                FlavourTexts[163].EditorObjectName = "Insects08";
                FlavourTexts[164].EditorObjectName = "Insects07";
                FlavourTexts[165].EditorObjectName = "Insects06";
                FlavourTexts[166].EditorObjectName = "Insects05";
                FlavourTexts[167].EditorObjectName = "Insects04";
                FlavourTexts[168].EditorObjectName = "Insects03";
                FlavourTexts[169].EditorObjectName = "Insects02";
                FlavourTexts[170].EditorObjectName = "Insects01";
                // The last four FlavourTexts names, 171 to 174, are single entries without a
                // numeric suffix. "Itch" at 174 is the highest index named, and it matches the
                // highest index given IDs in the first pass.
                FlavourTexts[171].EditorObjectName = "CuriositySnake";
                FlavourTexts[172].EditorObjectName = "CuriosityVomitBrew";
                FlavourTexts[173].EditorObjectName = "AnimalIdentified";
                FlavourTexts[174].EditorObjectName = "Itch";
                // QuestEvents gets 25 names, 0 to 24, and no IDs in this method. The names run in
                // alphabetical order by index. Adding an entry in its alphabetical place would
                // shift the index of every entry after it.
                QuestEvents[0].EditorObjectName = "AtTheCrossroads";
                QuestEvents[1].EditorObjectName = "Cache";
                QuestEvents[2].EditorObjectName = "CarnivorousLocusts";
                QuestEvents[3].EditorObjectName = "Chest";
                QuestEvents[4].EditorObjectName = "ColdWind";
                QuestEvents[5].EditorObjectName = "DangerousCreaturesAhead";
                QuestEvents[6].EditorObjectName = "DeadBodyBasic";
                QuestEvents[7].EditorObjectName = "GrayFoul";
                QuestEvents[8].EditorObjectName = "Inquisition";
                QuestEvents[9].EditorObjectName = "Landslide";
                QuestEvents[10].EditorObjectName = "ManyHandedAnomaly";
                QuestEvents[11].EditorObjectName = "MistyImage";
                QuestEvents[12].EditorObjectName = "Nettle";
                QuestEvents[13].EditorObjectName = "SickAnimalHunted";
                QuestEvents[14].EditorObjectName = "Snakes";
                QuestEvents[15].EditorObjectName = "Storm";
                QuestEvents[16].EditorObjectName = "StrangeLight";
                QuestEvents[17].EditorObjectName = "SwampBloodsuckers";
                QuestEvents[18].EditorObjectName = "Thickets";
                QuestEvents[19].EditorObjectName = "Trap";
                QuestEvents[20].EditorObjectName = "TreesWithEyes";
                QuestEvents[21].EditorObjectName = "UnknownAnimal";
                QuestEvents[22].EditorObjectName = "UnknownCreatures";
                QuestEvents[23].EditorObjectName = "WoundedPerson";
                QuestEvents[24].EditorObjectName = "WritingsOnWalls";
                // QuestDecisions gets 18 names, 0 to 17, and no IDs. Several of its strings are
                // also QuestEvents names, such as "Trap", "Storm", "ColdWind", "MistyImage",
                // "StrangeLight", "GrayFoul", "ManyHandedAnomaly" and "UnknownCreatures". A name
                // therefore identifies an entry only together with its table.
                QuestDecisions[0].EditorObjectName = "UnderAttack";
                QuestDecisions[1].EditorObjectName = "EnemySpotted";
                QuestDecisions[2].EditorObjectName = "InteractWithWounded";
                QuestDecisions[3].EditorObjectName = "NoticedAmbush";
                QuestDecisions[4].EditorObjectName = "InteractWithBandit";
                QuestDecisions[5].EditorObjectName = "UnknownCreatures";
                QuestDecisions[6].EditorObjectName = "UnknownAnimals";
                QuestDecisions[7].EditorObjectName = "NettleDecision";
                // "NettleDecision" and "WhisperDecision" carry a Decision suffix that the other
                // decision names lack. "WhisperDecision" has no QuestEvents counterpart, while
                // LogTexts holds Whisper strings at 1 to 4.
                QuestDecisions[8].EditorObjectName = "WhisperDecision";
                QuestDecisions[9].EditorObjectName = "MistyImage";
                QuestDecisions[10].EditorObjectName = "Trap";
                QuestDecisions[11].EditorObjectName = "ManyHandedAnomaly";
                QuestDecisions[12].EditorObjectName = "Storm";
                QuestDecisions[13].EditorObjectName = "ColdWind";
                QuestDecisions[14].EditorObjectName = "DeadBody";
                QuestDecisions[15].EditorObjectName = "StrangeLight";
                QuestDecisions[16].EditorObjectName = "SickPrey";
                QuestDecisions[17].EditorObjectName = "GrayFoul";
                // LogObjectTypes gets eleven names, 0 to 10. "Knowledge" appears here and again in
                // LogEventTypes[5], another string repeated across tables.
                LogObjectTypes[0].EditorObjectName = "Character";
                LogObjectTypes[1].EditorObjectName = "Item";
                LogObjectTypes[2].EditorObjectName = "Tag";
                LogObjectTypes[3].EditorObjectName = "Skill";
                LogObjectTypes[4].EditorObjectName = "Condition";
                LogObjectTypes[5].EditorObjectName = "TheoryExp";
                LogObjectTypes[6].EditorObjectName = "PracticeExp";
                LogObjectTypes[7].EditorObjectName = "Location";
                LogObjectTypes[8].EditorObjectName = "Spell";
                LogObjectTypes[9].EditorObjectName = "Knowledge";
                LogObjectTypes[10].EditorObjectName = "Value";
                // LogEventTypes gets seventeen names, 0 to 16. "Ritual" at 6 is also the name of
                // QuestTypes[14].
                LogEventTypes[0].EditorObjectName = "Discovery";
                LogEventTypes[1].EditorObjectName = "PredictableEvent";
                LogEventTypes[2].EditorObjectName = "Encounter";
                LogEventTypes[3].EditorObjectName = "Rest";
                LogEventTypes[4].EditorObjectName = "Work";
                LogEventTypes[5].EditorObjectName = "Knowledge";
                LogEventTypes[6].EditorObjectName = "Ritual";
                LogEventTypes[7].EditorObjectName = "Arrived";
                LogEventTypes[8].EditorObjectName = "Final";
                LogEventTypes[9].EditorObjectName = "Spire";
                LogEventTypes[10].EditorObjectName = "ConditionChange";
                LogEventTypes[11].EditorObjectName = "EquipmentChange";
                LogEventTypes[12].EditorObjectName = "WeatherEvent";
                LogEventTypes[13].EditorObjectName = "ChestEvent";
                LogEventTypes[14].EditorObjectName = "TrapEvent";
                LogEventTypes[15].EditorObjectName = "CorpseEvent";
                LogEventTypes[16].EditorObjectName = "RandomEvent";
                // LogTexts is the largest name table here, with 128 names from 0 to 127, so it
                // needs at least 128 elements. Entries are grouped only by adjacent indices that
                // share a prefix, and a group can hold from one to nine strings.
                LogTexts[0].EditorObjectName = "ObstacleEnd";
                LogTexts[1].EditorObjectName = "WhisperTitle";
                LogTexts[2].EditorObjectName = "WhisperFlee";
                LogTexts[3].EditorObjectName = "WhisperScout";
                LogTexts[4].EditorObjectName = "WhisperDispelled";
                LogTexts[5].EditorObjectName = "Chest";
                LogTexts[6].EditorObjectName = "OpenChest";
                LogTexts[7].EditorObjectName = "IgnoreChest";
                LogTexts[8].EditorObjectName = "Nettle";
                LogTexts[9].EditorObjectName = "Mosquito";
                // Base texts and outcome texts follow no fixed order within a group.
                // "QuagmireGoodEnd" and "QuagmireBadEnd" at 10 and 11 come before "Quagmire" at
                // 12, and "SnakesBadEnd" and "SnakesGoodEnd" come before "Snakes".
                LogTexts[10].EditorObjectName = "QuagmireGoodEnd";
                LogTexts[11].EditorObjectName = "QuagmireBadEnd";
                LogTexts[12].EditorObjectName = "Quagmire";
                LogTexts[13].EditorObjectName = "SnakesBadEnd";
                LogTexts[14].EditorObjectName = "SnakesGoodEnd";
                LogTexts[15].EditorObjectName = "Snakes";
                LogTexts[16].EditorObjectName = "TreacherousSlopeEnd";
                LogTexts[17].EditorObjectName = "TreacherousSlope";
                // The Ticks, Hornets and Midges texts at 18 to 25 differ in count (three, three
                // and two), so no fixed stride steps from one group to the next.
                LogTexts[18].EditorObjectName = "TicksEnd";
                LogTexts[19].EditorObjectName = "TicksProtection";
                LogTexts[20].EditorObjectName = "TicksFound";
                LogTexts[21].EditorObjectName = "HornetsProtection";
                LogTexts[22].EditorObjectName = "HornetsEnd";
                LogTexts[23].EditorObjectName = "Hornets";
                LogTexts[24].EditorObjectName = "MidgesEnd";
                LogTexts[25].EditorObjectName = "Midges";
                LogTexts[26].EditorObjectName = "WaterloggedAreaStart";
                LogTexts[27].EditorObjectName = "WaterloggedAreaSuccess";
                LogTexts[28].EditorObjectName = "WaterloggedAreaFail";
                LogTexts[29].EditorObjectName = "BanditsAmbushStart";
                LogTexts[30].EditorObjectName = "BanditsAmbushLose";
                // The trap groups differ in size. TrapPoisonousDarts has seven texts at 31 to 37,
                // while TrapSpikedLog (38 to 40) and TrapFloorSpikes (41 to 43) have three each.
                LogTexts[31].EditorObjectName = "TrapPoisonousDartsUnnoticed";
                LogTexts[32].EditorObjectName = "TrapPoisonousDartsEnd";
                LogTexts[33].EditorObjectName = "TrapPoisonousDartsNoticed";
                LogTexts[34].EditorObjectName = "TrapPoisonousDartsTooHard";
                LogTexts[35].EditorObjectName = "TrapPoisonousDartsDisarmAttempt";
                LogTexts[36].EditorObjectName = "TrapPoisonousDartsDisarmed";
                LogTexts[37].EditorObjectName = "TrapPoisonousDartsDisarmFail";
                LogTexts[38].EditorObjectName = "TrapSpikedLogUnnoticed";
                LogTexts[39].EditorObjectName = "TrapSpikedLogEnd";
                LogTexts[40].EditorObjectName = "TrapSpikedLogDisarmFail";
                LogTexts[41].EditorObjectName = "TrapFloorSpikesUnnoticed";
                LogTexts[42].EditorObjectName = "TrapFloorSpikesEnd";
                LogTexts[43].EditorObjectName = "TrapFloorSpikesDisarmFail";
                LogTexts[44].EditorObjectName = "ThornyThicketsStart";
                LogTexts[45].EditorObjectName = "ThornyThicketsSuccess";
                LogTexts[46].EditorObjectName = "ThornyThicketsFail";
                LogTexts[47].EditorObjectName = "PeacefulJourneyStart";
                LogTexts[48].EditorObjectName = "GreatViewPlains";
                LogTexts[49].EditorObjectName = "GreatViewFarmlands";
                LogTexts[50].EditorObjectName = "GreatViewHills";
                LogTexts[51].EditorObjectName = "GreatViewSwamps";
                LogTexts[52].EditorObjectName = "OminousViewCatacombs";
                LogTexts[53].EditorObjectName = "OminousViewSwamps";
                LogTexts[54].EditorObjectName = "OminousViewFarmlands";
                LogTexts[55].EditorObjectName = "OminousViewAncientForest";
                // The Crossroad texts share a prefix with FlavourTexts 40 to 44 and resemble
                // QuestEvents[0] "AtTheCrossroads". Nothing in this method links those entries;
                // only the strings are alike.
                LogTexts[56].EditorObjectName = "CrossroadStart";
                LogTexts[57].EditorObjectName = "CrossroadSuccess";
                LogTexts[58].EditorObjectName = "CrossroadFail";
                LogTexts[59].EditorObjectName = "BlackpawsVisitStart";
                LogTexts[60].EditorObjectName = "BlackpawsVisitFail";
                LogTexts[61].EditorObjectName = "BlackpawsVisitWake";
                LogTexts[62].EditorObjectName = "DeadBodyBasicStart";
                LogTexts[63].EditorObjectName = "DeadBodyBasicInfectios";
                LogTexts[64].EditorObjectName = "DeadBodyBasicLeaveAlone";
                LogTexts[65].EditorObjectName = "DeadBodyBasicBury";
                LogTexts[66].EditorObjectName = "DeadBodyBasicLoot";
                LogTexts[67].EditorObjectName = "LostStart";
                LogTexts[68].EditorObjectName = "LostEnd";
                LogTexts[69].EditorObjectName = "LostGoodEnd";
                LogTexts[70].EditorObjectName = "PaleOnesAmbushStart";
                LogTexts[71].EditorObjectName = "PaleOnesAmbushVictory";
                LogTexts[72].EditorObjectName = "PaleOnesAmbushDefeat";
                LogTexts[73].EditorObjectName = "FruitlessSearchStart";
                LogTexts[74].EditorObjectName = "FruitlessSearchLuck";
                LogTexts[75].EditorObjectName = "GigglersEncounterStart";
                LogTexts[76].EditorObjectName = "GigglersEncounterScared";
                LogTexts[77].EditorObjectName = "GigglersEncounterBattle";
                // The Stingtails group is the largest single-prefix group, with nine texts at 78
                // to 86. The FlavourTexts names with the same prefix sit at indices 0 to 7 of that
                // other table.
                LogTexts[78].EditorObjectName = "StingtailsEncounterStart";
                LogTexts[79].EditorObjectName = "StingtailsEncounterAvoidAttempt";
                LogTexts[80].EditorObjectName = "StingtailsEncounterBattle";
                LogTexts[81].EditorObjectName = "StingtailsEncounterAvoidSuccess";
                LogTexts[82].EditorObjectName = "StingtailsEncounterRunAway";
                LogTexts[83].EditorObjectName = "StingtailsEncounterRunAwaySuccess";
                LogTexts[84].EditorObjectName = "StingtailsEncounterAvoidFail";
                LogTexts[85].EditorObjectName = "StingtailsEncounterIgnore";
                LogTexts[86].EditorObjectName = "StingtailsEncounterAttack";
                // From 87 to 97 the strings cover battle rounds, escape and initiative without an
                // event prefix. From 98 onward they are short verb-like names such as "Dispel",
                // "Attack" and "Loot".
                LogTexts[87].EditorObjectName = "NewRound";
                LogTexts[88].EditorObjectName = "Escape";
                LogTexts[89].EditorObjectName = "Consequences";
                LogTexts[90].EditorObjectName = "SkipRound";
                LogTexts[91].EditorObjectName = "EscapeFailed";
                LogTexts[92].EditorObjectName = "BattleVictory";
                LogTexts[93].EditorObjectName = "BattleDefeat";
                LogTexts[94].EditorObjectName = "BattleEscape";
                LogTexts[95].EditorObjectName = "InitiativeWon";
                LogTexts[96].EditorObjectName = "InitiativeLose";
                LogTexts[97].EditorObjectName = "InitiativeRoll";
                LogTexts[98].EditorObjectName = "Dispel";
                LogTexts[99].EditorObjectName = "Behold";
                // The string is stored exactly as spelled, "ContunueWithCaution". As with
                // "DeadBodyBasicInfectios" at 63, a lookup by name must use this exact spelling.
                LogTexts[100].EditorObjectName = "ContunueWithCaution";
                LogTexts[101].EditorObjectName = "PickItUp";
                LogTexts[102].EditorObjectName = "GoBackToSpire";
                LogTexts[103].EditorObjectName = "Attack";
                LogTexts[104].EditorObjectName = "CastSpell";
                LogTexts[105].EditorObjectName = "Defend";
                LogTexts[106].EditorObjectName = "MoveOnwards";
                LogTexts[107].EditorObjectName = "SearchForShelter";
                LogTexts[108].EditorObjectName = "Negotiate";
                LogTexts[109].EditorObjectName = "LeaveAlone";
                LogTexts[110].EditorObjectName = "Disarm";
                LogTexts[111].EditorObjectName = "Loot";
                LogTexts[112].EditorObjectName = "Investigate";
                LogTexts[113].EditorObjectName = "Circumvent";
                LogTexts[114].EditorObjectName = "Rob";
                LogTexts[115].EditorObjectName = "Help";
                LogTexts[116].EditorObjectName = "Open";
                LogTexts[117].EditorObjectName = "Wait";
                LogTexts[118].EditorObjectName = "Talk";
                LogTexts[119].EditorObjectName = "Catch";
                LogTexts[120].EditorObjectName = "Leave";
                LogTexts[121].EditorObjectName = "WardOff";
                LogTexts[122].EditorObjectName = "IgnoreAndMoveOn";
                LogTexts[123].EditorObjectName = "GoThrough";
                LogTexts[124].EditorObjectName = "CutThrough";
                LogTexts[125].EditorObjectName = "Read";
                LogTexts[126].EditorObjectName = "Hide";
                // "CollectSpoils" at index 127 is the last assignment. If it runs, every write in
                // the method succeeded and the catch block is not entered.
                LogTexts[127].EditorObjectName = "CollectSpoils";
            }
            catch (Exception ex)
            {
                // The handler joins the exception message and stack trace into one string, with
                // the literal " Source = " between them, and passes it with an empty second
                // argument. The exception is not rethrown, so the method returns normally. The
                // caller gets no return value or exception that shows initialization stopped
                // early; only this Error record carries the failure.
                Error.AddError(ex.Message + " Source = " + ex.StackTrace, "");
            }
        }
    }
}
