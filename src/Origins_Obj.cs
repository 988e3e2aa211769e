/*
 * Gives fixed names to slots of the shared GameData.Origins collection, so other code can read or
 * replace a particular clOrigin entry by name instead of by number. Each of the 206 static
 * properties reads and writes one hard-coded index, covering 12 through 217 with no gaps or
 * repeats, and stores nothing itself. Every access goes straight to GameData.Origins, so that
 * collection has to be filled before any property here is read. A write through a property is the
 * same as a write to its slot. The entries fall into runs: unmarked/Female pairs on neighbouring
 * indexes, then Child entries, then Boy entries, then Adult entries.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        public static partial class Origins_Obj
        {
            /// <summary>
            /// Index 12 is the lowest slot any property here touches, and slots 0 through 11 have
            /// no name in this class. The getter evaluates GameData.Origins on every call and
            /// caches nothing. If that collection is replaced as a whole, Lord and every other
            /// property here follow the new one immediately.
            /// </summary>
            public static clOrigin                  Lord                        {get { return GameData.Origins [12]; } set { GameData.Origins [12] = value; }}
            /// <summary>
            /// From 12 through 51, the unmarked name sits on the even index and its Female partner
            /// on the next odd one. For example, Lord is 12 and LordFemale is 13, and Innkeeper is
            /// 50 and InnkeeperFemale is 51. Code that finds a partner by stepping one index relies
            /// on this parity holding.
            /// </summary>
            public static clOrigin                  LordFemale                  {get { return GameData.Origins [13]; } set { GameData.Origins [13] = value; }}
            
            /// <summary>
            /// Setting Scholar replaces what slot 14 holds and leaves ScholarFemale at 15
            /// untouched. Anything that read Scholar earlier keeps the value it got. The setter
            /// changes the slot, not a value already handed out.
            /// </summary>
            public static clOrigin                  Scholar                     {get { return GameData.Origins [14]; } set { GameData.Origins [14] = value; }}
            public static clOrigin                  ScholarFemale               {get { return GameData.Origins [15]; } set { GameData.Origins [15] = value; }}
            
            /// <summary>
            /// Nothing here compares the index with the size of GameData.Origins. If slot 16 or 17
            /// is missing, the caller gets whatever that collection's indexer does for a missing
            /// position. This class has no guard or fallback.
            /// </summary>
            public static clOrigin                  CityCouncilMember           {get { return GameData.Origins [16]; } set { GameData.Origins [16] = value; }}
            public static clOrigin                  CityCouncilMemberFemale     {get { return GameData.Origins [17]; } set { GameData.Origins [17] = value; }}
            
            /// <summary>
            /// The getter returns exactly what slot 18 holds, so if that slot holds null, Alchemist
            /// returns null. No default origin is substituted, and callers must handle an empty
            /// slot themselves.
            /// </summary>
            public static clOrigin                  Alchemist                   {get { return GameData.Origins [18]; } set { GameData.Origins [18] = value; }}
            public static clOrigin                  AlchemistFemale             {get { return GameData.Origins [19]; } set { GameData.Origins [19] = value; }}
            
            /// <summary>
            /// The literal index is the only link between a name and an entry. If the entries at 20
            /// and 21 were stored in the other order, Cartographer would return whatever sits at
            /// 20, whatever that entry describes.
            /// </summary>
            public static clOrigin                  Cartographer                {get { return GameData.Origins [20]; } set { GameData.Origins [20] = value; }}
            public static clOrigin                  CartographerFemale          {get { return GameData.Origins [21]; } set { GameData.Origins [21] = value; }}
            
            /// <summary>
            /// Seamstress at 22 and SeamstressFemale at 23 are separate from SeamstressChild at 140
            /// and SeamstressBoy at 183. The shared word in the names does not mean a shared slot,
            /// and writing any one of the four leaves the others unchanged.
            /// </summary>
            public static clOrigin                  Seamstress                  {get { return GameData.Origins [22]; } set { GameData.Origins [22] = value; }}
            public static clOrigin                  SeamstressFemale            {get { return GameData.Origins [23]; } set { GameData.Origins [23] = value; }}
            
            public static clOrigin                  LordAdvisor                 {get { return GameData.Origins [24]; } set { GameData.Origins [24] = value; }}
            public static clOrigin                  LordAdvisorFemale           {get { return GameData.Origins [25]; } set { GameData.Origins [25] = value; }}
            
            /// <summary>
            /// In the 12 to 51 run, the partner of index n is n XOR 1. For Teacher at 26, 26 XOR 1
            /// gives 27, which is TeacherFemale, and 27 XOR 1 gives 26 back. The rule stops working
            /// at 52, where MidwifeFemale stands alone.
            /// </summary>
            public static clOrigin                  Teacher                     {get { return GameData.Origins [26]; } set { GameData.Origins [26] = value; }}
            public static clOrigin                  TeacherFemale               {get { return GameData.Origins [27]; } set { GameData.Origins [27] = value; }}
            
            /// <summary>
            /// The setters are public, so any code can replace the entries at 28 and 29 through
            /// BookSeller and BookSellerFemale. The same write is possible through
            /// GameData.Origins[28] and GameData.Origins[29]. The two forms are interchangeable,
            /// and each sees the other's writes.
            /// </summary>
            public static clOrigin                  BookSeller                  {get { return GameData.Origins [28]; } set { GameData.Origins [28] = value; }}
            public static clOrigin                  BookSellerFemale            {get { return GameData.Origins [29]; } set { GameData.Origins [29] = value; }}
            
            /// <summary>
            /// A property cannot be passed as a ref or out argument. Code that needs a reference to
            /// slot 30 or 31 must index GameData.Origins directly instead of using Healer or
            /// HealerFemale, and only if that collection's indexer allows it.
            /// </summary>
            public static clOrigin                  Healer                      {get { return GameData.Origins [30]; } set { GameData.Origins [30] = value; }}
            public static clOrigin                  HealerFemale                {get { return GameData.Origins [31]; } set { GameData.Origins [31] = value; }}
            
            public static clOrigin                  VillageHead                 {get { return GameData.Origins [32]; } set { GameData.Origins [32] = value; }}
            public static clOrigin                  VillageHeadFemale           {get { return GameData.Origins [33]; } set { GameData.Origins [33] = value; }}
            
            /// <summary>
            /// The properties do no locking. If one thread writes slot 34 while another reads
            /// TaxCollector, the reader sees whatever GameData.Origins itself yields at that
            /// moment.
            /// </summary>
            public static clOrigin                  TaxCollector                {get { return GameData.Origins [34]; } set { GameData.Origins [34] = value; }}
            public static clOrigin                  TaxCollectorFemale          {get { return GameData.Origins [35]; } set { GameData.Origins [35] = value; }}
            
            public static clOrigin                  Confectioner                {get { return GameData.Origins [36]; } set { GameData.Origins [36] = value; }}
            public static clOrigin                  ConfectionerFemale          {get { return GameData.Origins [37]; } set { GameData.Origins [37] = value; }}
            
            /// <summary>
            /// Reading Actor and then ActorFemale indexes GameData.Origins twice, once for 38 and
            /// once for 39. A write to either slot between the two reads shows up in the second
            /// read, because nothing is captured as a pair.
            /// </summary>
            public static clOrigin                  Actor                       {get { return GameData.Origins [38]; } set { GameData.Origins [38] = value; }}
            public static clOrigin                  ActorFemale                 {get { return GameData.Origins [39]; } set { GameData.Origins [39] = value; }}
            
            /// <summary>
            /// Innkeeper at 50 and InnkeeperFemale at 51 are the last pair that keeps the even/odd
            /// alignment that began with Lord at 12. That run holds 40 slots in 20 pairs.
            /// </summary>
            public static clOrigin                  Cook                        {get { return GameData.Origins [40]; } set { GameData.Origins [40] = value; }}
            public static clOrigin                  CookFemale                  {get { return GameData.Origins [41]; } set { GameData.Origins [41] = value; }}
            
            public static clOrigin                  Mercenary                   {get { return GameData.Origins [42]; } set { GameData.Origins [42] = value; }}
            public static clOrigin                  MercenaryFemale             {get { return GameData.Origins [43]; } set { GameData.Origins [43] = value; }}
            
            public static clOrigin                  Blacksmith                  {get { return GameData.Origins [44]; } set { GameData.Origins [44] = value; }}
            public static clOrigin                  BlacksmithFemale            {get { return GameData.Origins [45]; } set { GameData.Origins [45] = value; }}
            
            public static clOrigin                  Craftsman                   {get { return GameData.Origins [46]; } set { GameData.Origins [46] = value; }}
            /// <summary>
            /// Some neighbouring pairs do not share a stem in their names. Craftsman and
            /// CraftswomanFemale are 46 and 47, Fisherman and FisherwomanFemale are 48 and 49,
            /// Hunter and HuntressFemale are 64 and 65, and Herdsman and HerdswomanFemale are 72
            /// and 73. Stripping "Female" from a name does not recover its partner's name in these
            /// cases; only the adjacent index links them.
            /// </summary>
            public static clOrigin                  CraftswomanFemale           {get { return GameData.Origins [47]; } set { GameData.Origins [47] = value; }}
            
            public static clOrigin                  Fisherman                   {get { return GameData.Origins [48]; } set { GameData.Origins [48] = value; }}
            public static clOrigin                  FisherwomanFemale           {get { return GameData.Origins [49]; } set { GameData.Origins [49] = value; }}
            
            public static clOrigin                  Innkeeper                   {get { return GameData.Origins [50]; } set { GameData.Origins [50] = value; }}
            public static clOrigin                  InnkeeperFemale             {get { return GameData.Origins [51]; } set { GameData.Origins [51] = value; }}
            
            /// <summary>
            /// MidwifeFemale has no unmarked partner, so it fills 52 alone and shifts the pairing
            /// by one. From 53 the unmarked name takes the odd index: Baker is 53 and BakerFemale
            /// is 54. Here 53 XOR 1 gives 52, which would land on MidwifeFemale. In this stretch
            /// the partner of an unmarked entry is n + 1.
            /// </summary>
            public static clOrigin                  MidwifeFemale               {get { return GameData.Origins [52]; } set { GameData.Origins [52] = value; }}
            
            public static clOrigin                  Baker                       {get { return GameData.Origins [53]; } set { GameData.Origins [53] = value; }}
            public static clOrigin                  BakerFemale                 {get { return GameData.Origins [54]; } set { GameData.Origins [54] = value; }}
            
            /// <summary>
            /// The odd-first alignment holds through 58. For example, Shoemaker is 55 and
            /// ShoemakerFemale is 56, and Weaver is 57 and WeaverFemale is 58. The 53 to 58 stretch
            /// therefore holds three pairs.
            /// </summary>
            public static clOrigin                  Shoemaker                   {get { return GameData.Origins [55]; } set { GameData.Origins [55] = value; }}
            public static clOrigin                  ShoemakerFemale             {get { return GameData.Origins [56]; } set { GameData.Origins [56] = value; }}
            
            public static clOrigin                  Weaver                      {get { return GameData.Origins [57]; } set { GameData.Origins [57] = value; }}
            public static clOrigin                  WeaverFemale                {get { return GameData.Origins [58]; } set { GameData.Origins [58] = value; }}
            
            /// <summary>
            /// LaundressFemale fills 59 alone, which moves the unmarked name back to the even
            /// index. Servant is 60 and MaidFemale is 61, and the even-first alignment then holds
            /// through Shopkeeper at 84 and ShopkeeperFemale at 85.
            /// </summary>
            public static clOrigin                  LaundressFemale             {get { return GameData.Origins [59]; } set { GameData.Origins [59] = value; }}
            
            public static clOrigin                  Servant                     {get { return GameData.Origins [60]; } set { GameData.Origins [60] = value; }}
            /// <summary>
            /// MaidFemale is Servant's neighbour at 61 even though the two names share no stem.
            /// Matching partners by name alone would leave Servant and MaidFemale unpaired.
            /// </summary>
            public static clOrigin                  MaidFemale                  {get { return GameData.Origins [61]; } set { GameData.Origins [61] = value; }}
            
            public static clOrigin                  Soldier                     {get { return GameData.Origins [62]; } set { GameData.Origins [62] = value; }}
            public static clOrigin                  SoldierFemale               {get { return GameData.Origins [63]; } set { GameData.Origins [63] = value; }}
            
            public static clOrigin                  Hunter                      {get { return GameData.Origins [64]; } set { GameData.Origins [64] = value; }}
            public static clOrigin                  HuntressFemale              {get { return GameData.Origins [65]; } set { GameData.Origins [65] = value; }}
            
            public static clOrigin                  Miner                       {get { return GameData.Origins [66]; } set { GameData.Origins [66] = value; }}
            public static clOrigin                  MinerFemale                 {get { return GameData.Origins [67]; } set { GameData.Origins [67] = value; }}
            
            public static clOrigin                  Scribe                      {get { return GameData.Origins [68]; } set { GameData.Origins [68] = value; }}
            public static clOrigin                  ScribeFemale                {get { return GameData.Origins [69]; } set { GameData.Origins [69] = value; }}
            
            public static clOrigin                  Butcher                     {get { return GameData.Origins [70]; } set { GameData.Origins [70] = value; }}
            public static clOrigin                  ButcherFemale               {get { return GameData.Origins [71]; } set { GameData.Origins [71] = value; }}
            
            public static clOrigin                  Herdsman                    {get { return GameData.Origins [72]; } set { GameData.Origins [72] = value; }}
            public static clOrigin                  HerdswomanFemale            {get { return GameData.Origins [73]; } set { GameData.Origins [73] = value; }}
            
            /// <summary>
            /// Within the 60 to 85 run, n XOR 1 finds the partner again. For example, Farmer at 74
            /// gives 75, which is FarmerFemale, and Laborer at 78 gives 79, which is LaborerFemale.
            /// </summary>
            public static clOrigin                  Farmer                      {get { return GameData.Origins [74]; } set { GameData.Origins [74] = value; }}
            public static clOrigin                  FarmerFemale                {get { return GameData.Origins [75]; } set { GameData.Origins [75] = value; }}
            
            public static clOrigin                  Lumberjack                  {get { return GameData.Origins [76]; } set { GameData.Origins [76] = value; }}
            public static clOrigin                  LumberjackFemale            {get { return GameData.Origins [77]; } set { GameData.Origins [77] = value; }}

            public static clOrigin                  Laborer                     {get { return GameData.Origins [78]; } set { GameData.Origins [78] = value; }}
            public static clOrigin                  LaborerFemale               {get { return GameData.Origins [79]; } set { GameData.Origins [79] = value; }}
            
            public static clOrigin                  Bouncer                     {get { return GameData.Origins [80]; } set { GameData.Origins [80] = value; }}
            public static clOrigin                  BouncerFemale               {get { return GameData.Origins [81]; } set { GameData.Origins [81] = value; }}
            
            /// <summary>
            /// RuinedTrader at 82 and RuinedTraderFemale at 83 follow the same even-first rule as
            /// the pairs around them. Their partner index is found the same way, 82 XOR 1 = 83.
            /// </summary>
            public static clOrigin                  RuinedTrader                {get { return GameData.Origins [82]; } set { GameData.Origins [82] = value; }}
            public static clOrigin                  RuinedTraderFemale          {get { return GameData.Origins [83]; } set { GameData.Origins [83] = value; }}
            
            public static clOrigin                  Shopkeeper                  {get { return GameData.Origins [84]; } set { GameData.Origins [84] = value; }}
            public static clOrigin                  ShopkeeperFemale            {get { return GameData.Origins [85]; } set { GameData.Origins [85] = value; }}
            
            /// <summary>
            /// HousewifeFemale fills 86 alone and closes the gender-marked run. That run spans 12
            /// to 86, which is 75 slots: 36 pairs plus the three single entries at 52, 59 and 86.
            /// No entry after this one has a Female partner.
            /// </summary>
            public static clOrigin                  HousewifeFemale             {get { return GameData.Origins [86]; } set { GameData.Origins [86] = value; }}

            /// <summary>
            /// FarmChild at 87 opens the Child run, which ends with NightmaresChild at 143. That is
            /// 57 consecutive slots with no pairing between neighbours.
            /// </summary>
            public static clOrigin                  FarmChild                   {get { return GameData.Origins [87]; } set { GameData.Origins [87] = value; }}
            public static clOrigin                  PlayChild                   {get { return GameData.Origins [88]; } set { GameData.Origins [88] = value; }}
            public static clOrigin                  LoveChild                   {get { return GameData.Origins [89]; } set { GameData.Origins [89] = value; }}
            public static clOrigin                  IllChild                    {get { return GameData.Origins [90]; } set { GameData.Origins [90] = value; }}
            public static clOrigin                  BrotherChild                {get { return GameData.Origins [91]; } set { GameData.Origins [91] = value; }}
            public static clOrigin                  SisterChild                 {get { return GameData.Origins [92]; } set { GameData.Origins [92] = value; }}
            public static clOrigin                  HoboChild                   {get { return GameData.Origins [93]; } set { GameData.Origins [93] = value; }}
            public static clOrigin                  SmithChild                  {get { return GameData.Origins [94]; } set { GameData.Origins [94] = value; }}
            /// <summary>
            /// StrictParents and CruelParents, at 95 and 96, lack the Child suffix but sit inside
            /// the 87 to 143 run. A test on the index range and a test on the name suffix therefore
            /// give different sets of entries.
            /// </summary>
            public static clOrigin                  StrictParents               {get { return GameData.Origins [95]; } set { GameData.Origins [95] = value; }}
            public static clOrigin                  CruelParents                {get { return GameData.Origins [96]; } set { GameData.Origins [96] = value; }}
            public static clOrigin                  FosterFamilyChild           {get { return GameData.Origins [97]; } set { GameData.Origins [97] = value; }}
            public static clOrigin                  BigFamilyChild              {get { return GameData.Origins [98]; } set { GameData.Origins [98] = value; }}
            public static clOrigin                  ArtisticChild               {get { return GameData.Origins [99]; } set { GameData.Origins [99] = value; }}
            /// <summary>
            /// AgileChild at 100 is the first slot in this class whose index has three digits. Any
            /// fixed-width formatting of these indexes has to allow for values up to 217.
            /// </summary>
            public static clOrigin                  AgileChild                  {get { return GameData.Origins [100]; } set { GameData.Origins [100] = value; }}
            public static clOrigin                  DisobidientChild            {get { return GameData.Origins [101]; } set { GameData.Origins [101] = value; }}
            public static clOrigin                  ObidientChild               {get { return GameData.Origins [102]; } set { GameData.Origins [102] = value; }}
            public static clOrigin                  FatChild                    {get { return GameData.Origins [103]; } set { GameData.Origins [103] = value; }}
            public static clOrigin                  RingleaderChild             {get { return GameData.Origins [104]; } set { GameData.Origins [104] = value; }}
            public static clOrigin                  BookwormChild               {get { return GameData.Origins [105]; } set { GameData.Origins [105] = value; }}
            public static clOrigin                  RoosterChild                {get { return GameData.Origins [106]; } set { GameData.Origins [106] = value; }}
            public static clOrigin                  BlabberChild                {get { return GameData.Origins [107]; } set { GameData.Origins [107] = value; }}
            public static clOrigin                  CowardChild                 {get { return GameData.Origins [108]; } set { GameData.Origins [108] = value; }}
            public static clOrigin                  SelfSufficientChild         {get { return GameData.Origins [109]; } set { GameData.Origins [109] = value; }}
            public static clOrigin                  DreamerChild                {get { return GameData.Origins [110]; } set { GameData.Origins [110] = value; }}
            public static clOrigin                  GreatMageChild              {get { return GameData.Origins [111]; } set { GameData.Origins [111] = value; }}
            public static clOrigin                  TravelerChild               {get { return GameData.Origins [112]; } set { GameData.Origins [112] = value; }}
            public static clOrigin                  TrainedChild                {get { return GameData.Origins [113]; } set { GameData.Origins [113] = value; }}
            public static clOrigin                  DefenderChild               {get { return GameData.Origins [114]; } set { GameData.Origins [114] = value; }}
            /// <summary>
            /// DefenderChild at 114, Defender2Child at 115 and DefenderRevealedBoy at 189 are three
            /// separate slots. Writing through one of them does not change the other two.
            /// </summary>
            public static clOrigin                  Defender2Child              {get { return GameData.Origins [115]; } set { GameData.Origins [115] = value; }}
            public static clOrigin                  HerbalistChild              {get { return GameData.Origins [116]; } set { GameData.Origins [116] = value; }}
            public static clOrigin                  WildLifeInterestChild       {get { return GameData.Origins [117]; } set { GameData.Origins [117] = value; }}
            public static clOrigin                  AstronomyChild              {get { return GameData.Origins [118]; } set { GameData.Origins [118] = value; }}
            public static clOrigin                  DaydreamerChild             {get { return GameData.Origins [119]; } set { GameData.Origins [119] = value; }}
            public static clOrigin                  CruelChild                  {get { return GameData.Origins [120]; } set { GameData.Origins [120] = value; }}
            public static clOrigin                  PredictionChild             {get { return GameData.Origins [121]; } set { GameData.Origins [121] = value; }}
            public static clOrigin                  StonesCollectorChild        {get { return GameData.Origins [122]; } set { GameData.Origins [122] = value; }}
            public static clOrigin                  LimpChild                   {get { return GameData.Origins [123]; } set { GameData.Origins [123] = value; }}
            public static clOrigin                  NaiveChild                  {get { return GameData.Origins [124]; } set { GameData.Origins [124] = value; }}
            public static clOrigin                  MotherCookChild             {get { return GameData.Origins [125]; } set { GameData.Origins [125] = value; }}
            /// <summary>
            /// RiverFisherChild at 126 and LakeFisherChild at 127 are adjacent but independent.
            /// Each property reads and writes only its own index.
            /// </summary>
            public static clOrigin                  RiverFisherChild            {get { return GameData.Origins [126]; } set { GameData.Origins [126] = value; }}
            public static clOrigin                  LakeFisherChild             {get { return GameData.Origins [127]; } set { GameData.Origins [127] = value; }}
            public static clOrigin                  ForagerChampionChild        {get { return GameData.Origins [128]; } set { GameData.Origins [128] = value; }}
            public static clOrigin                  HungryChild                 {get { return GameData.Origins [129]; } set { GameData.Origins [129] = value; }}
            public static clOrigin                  StaringChild                {get { return GameData.Origins [130]; } set { GameData.Origins [130] = value; }}
            public static clOrigin                  DamagingChild               {get { return GameData.Origins [131]; } set { GameData.Origins [131] = value; }}
            public static clOrigin                  BeggarsChild                {get { return GameData.Origins [132]; } set { GameData.Origins [132] = value; }}
            public static clOrigin                  MannerlyChild               {get { return GameData.Origins [133]; } set { GameData.Origins [133] = value; }}
            public static clOrigin                  SingleMotherChild           {get { return GameData.Origins [134]; } set { GameData.Origins [134] = value; }}
            public static clOrigin                  AbandonedChild              {get { return GameData.Origins [135]; } set { GameData.Origins [135] = value; }}
            public static clOrigin                  SpoiledChild                {get { return GameData.Origins [136]; } set { GameData.Origins [136] = value; }}
            public static clOrigin                  ForcedToHardWorkChild       {get { return GameData.Origins [137]; } set { GameData.Origins [137] = value; }}
            public static clOrigin                  CaringFatherChild           {get { return GameData.Origins [138]; } set { GameData.Origins [138] = value; }}
            public static clOrigin                  HunterFatherChild           {get { return GameData.Origins [139]; } set { GameData.Origins [139] = value; }}
            public static clOrigin                  SeamstressChild             {get { return GameData.Origins [140]; } set { GameData.Origins [140] = value; }}
            public static clOrigin                  GreedyCarefulChild          {get { return GameData.Origins [141]; } set { GameData.Origins [141] = value; }}
            public static clOrigin                  KindChild                   {get { return GameData.Origins [142]; } set { GameData.Origins [142] = value; }}
            /// <summary>
            /// NightmaresChild at 143 is the last Child entry. The next index, 144, starts the run
            /// of names built around Boy.
            /// </summary>
            public static clOrigin                  NightmaresChild             {get { return GameData.Origins [143]; } set { GameData.Origins [143] = value; }}
            
            /// <summary>
            /// ThiefBoy at 144 opens the Boy run, which ends with GuildBattleMageBoy at 204.
            /// LaborGirl at 145 is the only name in that run without Boy in it. SchoolBoyGood,
            /// SchoolBoyBad and TheftBoyRevealed have Boy in the middle rather than at the end. A
            /// test for names ending in Boy would miss all four.
            /// </summary>
            public static clOrigin                  ThiefBoy                    {get { return GameData.Origins [144]; } set { GameData.Origins [144] = value; }}
            public static clOrigin                  LaborGirl                   {get { return GameData.Origins [145]; } set { GameData.Origins [145] = value; }}
            /// <summary>
            /// LaborGirl at 145 and LaborBoy at 146 are neighbours, but the Girl entry comes first.
            /// This is the reverse of the earlier pairs, where the unmarked or male name took the
            /// lower index whenever the two aligned.
            /// </summary>
            public static clOrigin                  LaborBoy                    {get { return GameData.Origins [146]; } set { GameData.Origins [146] = value; }}
            public static clOrigin                  FarmBoy                     {get { return GameData.Origins [147]; } set { GameData.Origins [147] = value; }}
            public static clOrigin                  PlayBoy                     {get { return GameData.Origins [148]; } set { GameData.Origins [148] = value; }}
            /// <summary>
            /// SchoolBoyGood at 149 and SchoolBoyBad at 150 are separate slots. Choosing between
            /// them means choosing between indexes 149 and 150.
            /// </summary>
            public static clOrigin                  SchoolBoyGood               {get { return GameData.Origins [149]; } set { GameData.Origins [149] = value; }}
            public static clOrigin                  SchoolBoyBad                {get { return GameData.Origins [150]; } set { GameData.Origins [150] = value; }}
            public static clOrigin                  ThornAppleBoy               {get { return GameData.Origins [151]; } set { GameData.Origins [151] = value; }}
            public static clOrigin                  SolitudeBoy                 {get { return GameData.Origins [152]; } set { GameData.Origins [152] = value; }}
            public static clOrigin                  RunAwayBoy                  {get { return GameData.Origins [153]; } set { GameData.Origins [153] = value; }}
            public static clOrigin                  SickMotherBoy               {get { return GameData.Origins [154]; } set { GameData.Origins [154] = value; }}
            public static clOrigin                  SelfSufficientBoy           {get { return GameData.Origins [155]; } set { GameData.Origins [155] = value; }}
            public static clOrigin                  ExplorerBoy                 {get { return GameData.Origins [156]; } set { GameData.Origins [156] = value; }}
            public static clOrigin                  LonelyBoy                   {get { return GameData.Origins [157]; } set { GameData.Origins [157] = value; }}
            public static clOrigin                  BooksBoy                    {get { return GameData.Origins [158]; } set { GameData.Origins [158] = value; }}
            public static clOrigin                  PublicSpeakerBoy            {get { return GameData.Origins [159]; } set { GameData.Origins [159] = value; }}
            public static clOrigin                  InquisitorBoy               {get { return GameData.Origins [160]; } set { GameData.Origins [160] = value; }}
            public static clOrigin                  FighterBoy                  {get { return GameData.Origins [161]; } set { GameData.Origins [161] = value; }}
            public static clOrigin                  TreasureHunterBoy           {get { return GameData.Origins [162]; } set { GameData.Origins [162] = value; }}
            public static clOrigin                  MinstrelBoy                 {get { return GameData.Origins [163]; } set { GameData.Origins [163] = value; }}
            public static clOrigin                  AlchemyInterestBoy          {get { return GameData.Origins [164]; } set { GameData.Origins [164] = value; }}
            public static clOrigin                  BeatenUpBoy                 {get { return GameData.Origins [165]; } set { GameData.Origins [165] = value; }}
            public static clOrigin                  FishTraderBoy               {get { return GameData.Origins [166]; } set { GameData.Origins [166] = value; }}
            public static clOrigin                  TutorBoy                    {get { return GameData.Origins [167]; } set { GameData.Origins [167] = value; }}
            public static clOrigin                  WagerBoy                    {get { return GameData.Origins [168]; } set { GameData.Origins [168] = value; }}
            public static clOrigin                  GemcutterPupilBoy           {get { return GameData.Origins [169]; } set { GameData.Origins [169] = value; }}
            public static clOrigin                  AlchemistPupilBoy           {get { return GameData.Origins [170]; } set { GameData.Origins [170] = value; }}
            public static clOrigin                  MinerBoy                    {get { return GameData.Origins [171]; } set { GameData.Origins [171] = value; }}
            public static clOrigin                  GangLeaderBoy               {get { return GameData.Origins [172]; } set { GameData.Origins [172] = value; }}
            public static clOrigin                  BehindBarsBoy               {get { return GameData.Origins [173]; } set { GameData.Origins [173] = value; }}
            public static clOrigin                  BadMedicPupilBoy            {get { return GameData.Origins [174]; } set { GameData.Origins [174] = value; }}
            public static clOrigin                  TavernBoy                   {get { return GameData.Origins [175]; } set { GameData.Origins [175] = value; }}
            public static clOrigin                  StableBoy                   {get { return GameData.Origins [176]; } set { GameData.Origins [176] = value; }}
            public static clOrigin                  WoodcutterBoy               {get { return GameData.Origins [177]; } set { GameData.Origins [177] = value; }}
            public static clOrigin                  LoneBoy                     {get { return GameData.Origins [178]; } set { GameData.Origins [178] = value; }}
            public static clOrigin                  RecruitBoy                  {get { return GameData.Origins [179]; } set { GameData.Origins [179] = value; }}
            public static clOrigin                  ButcherBoy                  {get { return GameData.Origins [180]; } set { GameData.Origins [180] = value; }}
            public static clOrigin                  HealerPupilBoy              {get { return GameData.Origins [181]; } set { GameData.Origins [181] = value; }}
            public static clOrigin                  UncertainBoy                {get { return GameData.Origins [182]; } set { GameData.Origins [182] = value; }}
            public static clOrigin                  SeamstressBoy               {get { return GameData.Origins [183]; } set { GameData.Origins [183] = value; }}
            public static clOrigin                  KillerBoy                   {get { return GameData.Origins [184]; } set { GameData.Origins [184] = value; }}
            /// <summary>
            /// The six entries from 185 to 190 all contain Reveal in their names. Five of them use
            /// Revealed, while DelatedRevealBoy at 190 uses Reveal, so a search for Revealed finds
            /// only five of the six.
            /// </summary>
            public static clOrigin                  TheftBoyRevealed            {get { return GameData.Origins [185]; } set { GameData.Origins [185] = value; }}
            public static clOrigin                  MagicFoodRevealedBoy        {get { return GameData.Origins [186]; } set { GameData.Origins [186] = value; }}
            public static clOrigin                  AccidentalKillRevealedBoy   {get { return GameData.Origins [187]; } set { GameData.Origins [187] = value; }}
            public static clOrigin                  EmptyMugRevealedBoy         {get { return GameData.Origins [188]; } set { GameData.Origins [188] = value; }}
            public static clOrigin                  DefenderRevealedBoy         {get { return GameData.Origins [189]; } set { GameData.Origins [189] = value; }}
            public static clOrigin                  DelatedRevealBoy            {get { return GameData.Origins [190]; } set { GameData.Origins [190] = value; }}
            public static clOrigin                  TreacherousParentsBoy       {get { return GameData.Origins [191]; } set { GameData.Origins [191] = value; }}
            public static clOrigin                  ImmediatelyNoticedBoy       {get { return GameData.Origins [192]; } set { GameData.Origins [192] = value; }}
            public static clOrigin                  VolunteerBoy                {get { return GameData.Origins [193]; } set { GameData.Origins [193] = value; }}
            public static clOrigin                  RandomCheckBoy              {get { return GameData.Origins [194]; } set { GameData.Origins [194] = value; }}
            /// <summary>
            /// The Guild entries fill 195 through 204, which is ten consecutive slots. A loop from
            /// 195 to 204 inclusive visits exactly these ten properties' slots.
            /// </summary>
            public static clOrigin                  GuildObidienceBoy           {get { return GameData.Origins [195]; } set { GameData.Origins [195] = value; }}
            public static clOrigin                  GuildHateBoy                {get { return GameData.Origins [196]; } set { GameData.Origins [196] = value; }}
            public static clOrigin                  GuildKnowledgeBoy           {get { return GameData.Origins [197]; } set { GameData.Origins [197] = value; }}
            public static clOrigin                  GuildWantedToRunAwayBoy     {get { return GameData.Origins [198]; } set { GameData.Origins [198] = value; }}
            public static clOrigin                  GuildToBeTheBestBoy         {get { return GameData.Origins [199]; } set { GameData.Origins [199] = value; }}
            public static clOrigin                  GuildNewHomeBoy             {get { return GameData.Origins [200]; } set { GameData.Origins [200] = value; }}
            public static clOrigin                  GuildEnvyBoy                {get { return GameData.Origins [201]; } set { GameData.Origins [201] = value; }}
            public static clOrigin                  GuildBoredBoy               {get { return GameData.Origins [202]; } set { GameData.Origins [202] = value; }}
            public static clOrigin                  GuildAbusedBoy              {get { return GameData.Origins [203]; } set { GameData.Origins [203] = value; }}
            public static clOrigin                  GuildBattleMageBoy          {get { return GameData.Origins [204]; } set { GameData.Origins [204] = value; }}
            /// <summary>
            /// AdultHobo at 205 opens the last run, which covers 205 to 217, thirteen entries in
            /// all. The first five put Adult at the front. The last eight, BusinessOwnerAdult at
            /// 210 through LoanSharkAdult at 217, put it at the end. Matching on only one placement
            /// of the word finds only part of the run.
            /// </summary>
            public static clOrigin                  AdultHobo                   {get { return GameData.Origins [205]; } set { GameData.Origins [205] = value; }}
            public static clOrigin                  AdultFarmer                 {get { return GameData.Origins [206]; } set { GameData.Origins [206] = value; }}
            public static clOrigin                  AdultThief                  {get { return GameData.Origins [207]; } set { GameData.Origins [207] = value; }}
            public static clOrigin                  AdultPrisoner               {get { return GameData.Origins [208]; } set { GameData.Origins [208] = value; }}
            public static clOrigin                  AdultLaborer                {get { return GameData.Origins [209]; } set { GameData.Origins [209] = value; }}
            public static clOrigin                  BusinessOwnerAdult          {get { return GameData.Origins [210]; } set { GameData.Origins [210] = value; }}
            public static clOrigin                  RelicsSeekerAdult           {get { return GameData.Origins [211]; } set { GameData.Origins [211] = value; }}
            public static clOrigin                  BestHunterAdult             {get { return GameData.Origins [212]; } set { GameData.Origins [212] = value; }}
            public static clOrigin                  GreatMasonAdult             {get { return GameData.Origins [213]; } set { GameData.Origins [213] = value; }}
            public static clOrigin                  TownHallAdult               {get { return GameData.Origins [214]; } set { GameData.Origins [214] = value; }}
            /// <summary>
            /// LordAdvisorAdult at 215 and LordAdvisor at 24 name different slots. Code that picks
            /// a property by a similar name must choose the one whose index it actually intends.
            /// </summary>
            public static clOrigin                  LordAdvisorAdult            {get { return GameData.Origins [215]; } set { GameData.Origins [215] = value; }}
            public static clOrigin                  RelicsCollectorAdult        {get { return GameData.Origins [216]; } set { GameData.Origins [216] = value; }}
            /// <summary>
            /// Index 217 is the highest slot named here. For a zero-based indexed collection,
            /// GameData.Origins therefore needs at least 218 entries for every property in this
            /// class to resolve. Slots above 217 have no named property here.
            /// </summary>
            public static clOrigin                  LoanSharkAdult              {get { return GameData.Origins [217]; } set { GameData.Origins [217] = value; }}
        }
    }
}
