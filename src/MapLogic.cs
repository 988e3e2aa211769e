/*
 * Builds a hex world map and answers queries about it, with save and load entry points that write
 * only an empty MapLogic record framed by hooks. MapGenerate fixes the size at 200 by 150 and
 * seeds DM. It then runs the generators in a set order: region roll tables, a new map, ocean,
 * rivers, chasm, mountains, filler biomes, the spire, and finally deposits, creature dwellings and
 * other locations. Later steps read the SM.Game.Map state that earlier ones left. The roll tables
 * kept in static fields are cleared and rebuilt on each run. The remaining public methods read or
 * change resources, move costs and location levels on the generated map.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace LogicEngine {
    public static class MapLogic {
        #region СЛУЖЕБНЫЕ ПЕРЕМЕННЫЕ И КЛАССЫ

        public class TCell {
            public int X;
            public int Y;
            public TCell(int x, int y) {
                X = x;
                Y = y;
            }
        }

        public class MapCell {
            public int Step;
            public int Weight;

            public MapCell() { }
        }

        /// <summary>
        /// Used in this class only as the number 10, as a bound of several random ranges and as the
        /// margin that river columns keep from the left and right edges.
        /// </summary>
        public const int heiSize = 10; //Размер карты в клетках


        public static int[][] heighmap;

        private static int iterations;
        private static List<int> lakeNum;

        private static bool[][] freePoints;

        private static List<clBiomeType> allowedBiomeTypes = new List<clBiomeType>();

        /// <summary>
        /// Weighted item and creature choices per biome type, cleared and refilled from GameData on
        /// every generation run, so entries from an earlier map never carry over.
        /// </summary>
        private static Dictionary<clBiomeType, List<clRollObj>> BiomeResourcesRolls = new Dictionary<clBiomeType, List<clRollObj>>();
        private static Dictionary<clBiomeType, List<clRollObj>> BiomeCreaturesRolls = new Dictionary<clBiomeType, List<clRollObj>>();

        /// <summary>
        /// Location weights per region, keyed by location type so GenerateLocations can take just
        /// the types that fit one biome; the matching lists below hold the same types in GameData
        /// order.
        /// </summary>
        private static Dictionary<clLocationType, clRollObj> EmpireLocationRolls = new Dictionary<clLocationType, clRollObj>();
        private static Dictionary<clLocationType, clRollObj> WildlandsLocationRolls = new Dictionary<clLocationType, clRollObj>();
        private static Dictionary<clLocationType, clRollObj> DistortedLandsLocationRolls = new Dictionary<clLocationType, clRollObj>();

        private static List<clLocationType> EmpireLocations = new List<clLocationType>();
        private static List<clLocationType> WildlandsLocations = new List<clLocationType>();
        private static List<clLocationType> DistortedLandsLocations = new List<clLocationType>();

        /// <summary>
        /// Biome types allowed per region and their weighted rolls, built by CreateBiomeRegions
        /// from each type's EmpireGen, WildGen and DistortedGen weights.
        /// </summary>
        private static HashSet<clBiomeType> EmpireBiomes = new HashSet<clBiomeType>();
        private static HashSet<clBiomeType> WildlandsBiomes = new HashSet<clBiomeType>();
        private static HashSet<clBiomeType> DistortedLandsBiomes = new HashSet<clBiomeType>();

        private static List<clRollObj> EmpireBiomeRolls = new List<clRollObj>();
        private static List<clRollObj> WildlandsBiomeRolls = new List<clRollObj>();
        private static List<clRollObj> DistortedLandsBiomeRolls = new List<clRollObj>();

        private static Random r = new Random();

        #endregion

        #region TAG-VALUE ФАЙЛЫ НАСТРОЙКИ
        #region Сериализация и десериализация сервисных функций

        /// <summary>
        /// Returns the directory of the running executable with a trailing backslash; when a
        /// "file:\" marker is found, the first six characters are cut off.
        /// </summary>
        public static string SourcePath { // путь к данным
            get {
                string result = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\";
                if (result.IndexOf("file:\\") > -1) result = result.Substring(6);
                return result;
            }
        }

        public static void InitValues() {

        }

        /// <summary>
        /// Field readers for the version-safe format, looked up first by a field's hash ID and then
        /// by its name.
        /// </summary>
        private delegate void DReadMapLogicField(GBufferReader br);
        private static Dictionary<string, DReadMapLogicField> ReadField = new Dictionary<string, DReadMapLogicField>();
        #endregion
        #region Serialize
        #region Bin Format

        /// <summary>
        /// Сохранение класса MapLogic в бинарном формате
        /// </summary>
        /// <param name="fileName"></param>
        public static void SerializeToBinFile(string fileName) {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public static Action OnBeforeSerialize;
        /// <summary>
        /// Fires OnBeforeSerialize and then OnAfterSerialize and writes nothing to bw between them.
        /// </summary>
        public static void SerializeBin(GBufferWriter bw) {
            if (OnBeforeSerialize != null) OnBeforeSerialize();
            if (OnAfterSerialize != null) OnAfterSerialize();
        }

        public static byte[] SerializeBin() {
            using (GBufferWriter gw = new GBufferWriter()) {
                SerializeBin(gw);
                return gw.ToArray();
            }
        }
        #region Сохранение с защитой от несоответствия версий
        // бинарный формат, но для каждого поля сохраняется его длина в байтах, ID и т.д, для различных БД - возможно, случай когда полей менее чем в базовой версии.
        public static void SerializeToBinFileVersionSafe(string fileName) {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public static Action OnAfterSerialize;
        public static byte[] SerializeBinVersionSafe() {
            using (GBufferWriter gw = new GBufferWriter()) {
                SerializeBinVersionSafe(gw);
                return gw.ToArray();
            }
        }

        /// <summary>
        /// The leading int is the count of field records that follow, and DeserializeBinVersionSafe
        /// uses it as its loop count. Writing 0 here means a load runs no field reads and fires no
        /// deserialize hooks.
        /// </summary>
        public static void SerializeBinVersionSafe(GBufferWriter bw) {
            if (OnBeforeSerialize != null) OnBeforeSerialize();
            bw.Write((int)0); //кол-во не отдельно сериализуемых полей

            if (OnAfterSerialize != null) OnAfterSerialize();
        }
        #endregion
        #endregion 
        #endregion

        #region Deserialize
        #region Bin Format

        /// <summary>
        /// Загрузка класса MapLogic из бинарного формата.
        /// </summary>
        /// <param name="fileName">Файл в бинарном формате</param>
        public static void DeserializeFromBinFile(string fileName) {
            // A missing file is ignored with no error, leaving the current state as it was.
            if (File.Exists(fileName)) {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public static void DeserializeBin(byte[] data) {
            using (GBufferReader br = new GBufferReader(data, 0)) {
                DeserializeBin(br);
            }
        }

        public static Action OnBeforeDeserialize;
        public static Action OnAfterDeserialize;
        /// <summary>
        /// Fires the two hooks and reads nothing, so the reader position does not move.
        /// </summary>
        public static void DeserializeBin(GBufferReader br) {
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();

            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }
        #region Загрузка с защитой от несоответствия версий (с защитой если кодирование изменилось)
        /// <summary>
        /// Reads an int count, then that many field records; a count of 0, as
        /// SerializeBinVersionSafe writes, reads nothing more.
        /// </summary>
        public static void DeserializeBinVersionSafe(GBufferReader br) {
            int len = br.ReadInt32();
            for (int i = 0; i < len; i++) {
                DeserializeFieldVersionSafe(br);
            }
        }

        /// <summary>
        /// Each record is a hash ID string, a name string and an int length, followed by the
        /// field's bytes. The hooks fire once per record, so a file with three fields fires
        /// OnBeforeDeserialize three times and an empty one never does.
        /// </summary>
        private static void DeserializeFieldVersionSafe(GBufferReader br) {
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();

            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int fieldLen = br.ReadInt32();
            // The ID is tried first, then the name, with an error logged for the missed ID. If
            // neither matches, a second error is logged and the position is set from the stored
            // length so reading can go on.
            if (ReadField.ContainsKey(hashID)) ReadField[hashID](br); else {
                Error.AddError("DeserializeBinVersionSafe: HashID MapLogic." + hashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashName)) ReadField[hashName](br);
                else {
                    Error.AddError("DeserializeBinVersionSafe: HashName MapLogic." + hashName + " not found. Goto next field.", "");
                    br.Position = fieldLen;
                }
            }
            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }
        #endregion

        public static void DeserializeFromBinFileVersionSafe(string fileName) {
            if (File.Exists(fileName)) {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        public static void DeserializeBinVersionSafe(byte[] data) {
            using (GBufferReader br = new GBufferReader(data, 0)) {
                DeserializeBinVersionSafe(br);
            }
        }
        #endregion
        #endregion 

        #region File string и Tag-value формат
        /// <summary>
        /// Raises the progress maximum by 2, the same as the number of FSItems that Save writes.
        /// </summary>
        private static void CalcMaxSize(ProgressCalc pc) {
            pc.MaxValue++;
            pc.MaxValue++;
        }

        /// <summary>
        /// Builds the whole text in memory and writes it in one call, while SaveStr hands the file
        /// name to FileStringSaver; both write the same two records.
        /// </summary>
        public static void Save(string fileName, ProgressCalc prg = null) {
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg)) {
                Save(fs, "MapLogic", "0082AC111678CCB5", "");
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        public static void SaveStr(string fileName, ProgressCalc prg = null) {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
                Save(fs, "MapLogic", "0082AC111678CCB5", "");
            }
        }

        /// <summary>
        /// Writes an 'O' record with the object name, ID, class ID and key, then the matching 'E'
        /// record, with no fields between them. The class ID string is fixed, while objID comes
        /// from the caller.
        /// </summary>
        public static void Save(FileStringSaver fs, string objName, string objID, string key = "") {
            fs.Write(new FSItem('O') { Name = objName, FieldID = objID, ListType = "None", FieldType = "Static", ClassID = "0082AC111678CCB5", KeyValue = key });
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// A missing file is ignored with no error.
        /// </summary>
        public static void Load(string fileName, ProgressCalc prg = null) {
            if (File.Exists(fileName)) {
                byte[] data = File.ReadAllBytes(fileName);
                using (FileStringLoader sr = new FileStringLoader(data, prg)) {
                    Load(sr);
                }
            }
        }

        public static void LoadStr(string fileName, ProgressCalc prg = null) {
            if (File.Exists(fileName)) {
                using (FileStringLoader sr = new FileStringLoader(fileName, prg)) {
                    Load(sr);
                }
            }
        }

        /// <summary>
        /// Skips items up to and including the first 'E' record, or to the end of the file, without
        /// keeping their contents. An end record of any name stops it.
        /// </summary>
        public static void Load(FileStringLoader sr) {
            while (!sr.EndFile) {
                if (sr.Read().Mode == 'E') return;
            }
        }

        /// <summary>
        /// OnBeforeSerialize fires here and OnAfterSerialize fires in the overload below, so
        /// calling that overload directly fires only the after hook.
        /// </summary>
        public static string Serialize() {
            if (OnBeforeSerialize != null) OnBeforeSerialize();
            using (GStringWriter sw = new GStringWriter()) {
                Serialize(sw, "MapLogic");
                return sw.ToString();
            }
        }

        public static void Serialize(GStringWriter sw, string tag_name) {
            // An empty tag falls back to "MapLogic". A null writer is replaced by a local one
            // whose text is not handed back to the caller.
            if (tag_name == "") tag_name = "MapLogic";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteEndObject(tag_name);
            if (OnAfterSerialize != null) OnAfterSerialize();
        }

        /// <summary>
        /// Only a MapLogic object with at least one field reaches Deserialize(ReadItem); the root
        /// object is freed in finally even if that call throws.
        /// </summary>
        public static void Deserialize(string data) {
            using (GStringReader sr = new GStringReader(data)) {
                if (sr.RootObject != null) {
                    ReadItem item = sr.RootObject.ReadObject("MapLogic");
                    try {
                        if (item != null && item.Fields != null && item.Fields.Count > 0) {
                            Deserialize(item, true);
                        }
                    }
                    finally {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// OnBeforeDeserialize fires even for a null item, while OnAfterDeserialize fires only when
        /// the item is not null.
        /// </summary>
        public static void Deserialize(ReadItem sr, bool isStatic = true) {
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();
            if (sr == null) return;
            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }

        /// <summary>
        /// Runs in order: the MapLogic part of the mod file, then TagValues.LoadMod, then InitMod,
        /// which reads and parses the same file again. A missing file stops before any of them.
        /// </summary>
        public static void LoadMod(string fileName) {
            if (!File.Exists(fileName)) return;
            string data = File.ReadAllText(fileName);
            using (GStringReader sr = new GStringReader(data)) {
                if (sr.RootObject != null) {
                    ReadItem item = sr.RootObject.ReadObject("MapLogic");
                    try {
                        if (item != null && item.Fields != null && item.Fields.Count > 0) {
                            LoadMod(item);
                        }
                    }
                    finally {
                        sr.RootObject.Free();
                    }
                }
            }
            TagValues.LoadMod(fileName);
            InitMod(fileName);
        }

        public static void LoadMod(ReadItem sr) {
        }

        /// <summary>
        /// Parses the file the same way as LoadMod and passes a MapLogic object that has fields to
        /// InitMod(ReadItem).
        /// </summary>
        public static void InitMod(string fileName) {
            if (!File.Exists(fileName)) return;
            string data = File.ReadAllText(fileName);
            using (GStringReader sr = new GStringReader(data)) {
                if (sr.RootObject != null) {
                    ReadItem item = sr.RootObject.ReadObject("MapLogic");
                    try {
                        if (item != null && item.Fields != null && item.Fields.Count > 0) {
                            InitMod(item);
                        }
                    }
                    finally {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        public static void InitMod(ReadItem sr) {
        }
        #endregion
        #endregion

        #region GENERATORS ***

        #region Helper region
        public static Biome MapGetBiome(HexCoord coord) {
            return SM.Game.Map.GetBiomeByCoord(coord);
        }

        public static Biome MapGetBiome(int x, int y) {
            return MapGetBiome(new HexCoord(x, y));
        }

        /// <summary>
        /// Compares squared distances, so no square root is needed and the boundary counts as
        /// inside. For centre (0,0) and radius 5, point (3,4) gives 9 + 16 = 25 &lt;= 25 and is
        /// inside, while (4,4) gives 32 and is outside. Coordinates are treated as plain x/y, not
        /// as hex steps.
        /// </summary>
        public static bool IsInsideCircle(int X, int Y, int CenterX, int CenterY, int Radius) {
            if ((CenterX - X) * (CenterX - X) + (CenterY - Y) * (CenterY - Y) <= Radius * Radius)
                return true;
            return false;
        }

        /// <summary>
        /// Pi is cut to ten decimals, so 180 degrees gives 3.1415926535 rather than Math.PI.
        /// </summary>
        public static double degToRad(double deg) {
            double pi = 3.1415926535;
            return deg * (pi / 180);
        }
        #endregion
        #region MapUtils
        public static List<HexCoord> MapGetPath(HexCoord from, HexCoord to) {
            return SM.Game.Map.FindPath(from, to);
        }
        /// <summary>
        /// Сгенерировать карту на основе параметров Settings
        /// </summary>
        /// <param name="Map">Пременная с параметрами (или Load)</param>
        public static void MapGenerate(clMapSettings Map) {
            SM.Map.Settings = Map;

            // The size is fixed at 200 by 150 whatever values the settings carried; every array
            // and the map below use these numbers.
            Map.X = 200;
            Map.Y = 150; //п.с. при чётном количестве клеток у карты есть проблемы для сквозного перехода в сторону востока
            // DM is seeded before anything random runs, so the random name below and every
            // generator follow the seed.
            DM.Randomize(Map.Seed.ToString());
            // Fog and DistantMap are indexed [x][y], with one inner array per column.
            SM.Map.Fog = new bool[Map.X][];
            SM.Map.DistantMap = new int[Map.X][];
            for (int i = 0; i < Map.X; i++) {
                SM.Map.Fog[i] = new bool[Map.Y];
                SM.Map.DistantMap[i] = new int[Map.Y];
            }

            // An empty name is replaced by a random number drawn from DM.RandomOut(999999).
            if (Map.Name == "")
                Map.Name = DM.RandomOut(999999).ToString();

            // Order matters. The roll tables must exist before GenerateBiomes. GenerateEmpty
            // replaces SM.Game.Map, so it must precede every step that writes cells. Ocean,
            // rivers, chasm and mountains claim cells first because filler biomes take only empty
            // cells. The spire must be placed before deposits, dwellings and locations, since
            // GetLocationLevel measures from SM.Game.Spire.
            CreateBiomeRegions();
            GenerateEmpty(Map);
            GenerateOcean(Map);
            GenerateRivers(Map);
            GenerateChasm(Map);
            GenerateMountains(Map);
            GenerateBiomes(Map);
            GenerateSpire(Map);
            SM.Game.Map.MapInit();
            GenerateResources();
            GenerateCreatures();
            GenerateLocations();
        }
        #endregion

        #region Method region
        /// <summary>
        /// Builds a weighted item table per biome type from items with BiomeGen above 0, each
        /// weighted by its BiomeGen, then places deposits in every biome.
        /// </summary>
        private static void GenerateResources() {
            BiomeResourcesRolls.Clear();
            foreach (clBiomeType biomeType in GameData.Biomes) {
                BiomeResourcesRolls.Add(biomeType, new List<clRollObj>());
            }
            foreach (clItemType itemType in GameData.Items) {
                if (itemType.BiomeGen > 0) {
                    foreach (clBiomeType biomeType in itemType.Biomes) {
                        BiomeResourcesRolls[biomeType].Add(new clRollObj() { Object = itemType, Possibility = itemType.BiomeGen });
                    }
                }
            }
            foreach (Biome biome in SM.Game.Map.Biomes) {
                // The loop bound DM.Random(0, 2) is evaluated again before every pass, so the
                // number of deposits per biome comes from repeated draws, not from one fixed
                // number.
                for (int i = 0; i < DM.Random(0, 2); i++) {
                    clItemType resourceType = (clItemType)DM.Roll(BiomeResourcesRolls[biome.Type], false);
                    AddResourceToBiome(biome, resourceType);
                }
            }
        }

        /// <summary>
        /// Same scheme as GenerateResources, but a biome type listed by a creature and missing from
        /// GameData.Biomes is skipped through the ContainsKey check.
        /// </summary>
        private static void GenerateCreatures() {
            BiomeCreaturesRolls.Clear();
            foreach (clBiomeType biomeType in GameData.Biomes) {
                BiomeCreaturesRolls.Add(biomeType, new List<clRollObj>());
            }
            foreach (CreatureType creatureType in GameData.Creatures) {
                if (creatureType.BiomeGen > 0) {
                    foreach (clBiomeType biomeType in creatureType.Biomes) {
                        if (BiomeCreaturesRolls.ContainsKey(biomeType)) {
                            BiomeCreaturesRolls[biomeType].Add(new clRollObj() { Object = creatureType, Possibility = creatureType.BiomeGen });
                        }
                    }
                }
            }
            foreach (Biome biome in SM.Game.Map.Biomes) {
                // As with deposits, the bound is drawn again before each pass.
                for (int i = 0; i < DM.Random(0, 2); i++) {
                    CreatureType creatureType = (CreatureType)DM.Roll(BiomeCreaturesRolls[biome.Type], false);
                    AddCreatureToBiome(biome, creatureType);
                }
            }
        }
        /// <summary>
        /// Fills per-region location lists and weights. A location type goes into every region
        /// whose weight is positive; for example, EmpireGen 5 and WildGen 0 put it only in the
        /// empire tables.
        /// </summary>
        private static void GenerateLocations() {
            EmpireLocations.Clear(); WildlandsLocations.Clear(); DistortedLandsLocations.Clear();
            EmpireLocationRolls.Clear(); WildlandsLocationRolls.Clear(); DistortedLandsLocationRolls.Clear();
            foreach (clLocationType locationType in GameData.LocationTypes) {
                if (locationType.EmpireGen > 0) {
                    EmpireLocations.Add(locationType);
                    EmpireLocationRolls.Add(locationType, new clRollObj() { Object = locationType, Possibility = locationType.EmpireGen });
                }
                if (locationType.WildGen > 0) {
                    WildlandsLocations.Add(locationType);
                    WildlandsLocationRolls.Add(locationType, new clRollObj() { Object = locationType, Possibility = locationType.WildGen });
                }
                if (locationType.DistortedGen > 0) {
                    DistortedLandsLocations.Add(locationType);
                    DistortedLandsLocationRolls.Add(locationType, new clRollObj() { Object = locationType, Possibility = locationType.DistortedGen });
                }
            }

            foreach (Biome biome in SM.Game.Map.Biomes) {
                // River and lake biomes get no locations.
                if (biome.Type == GameData.Biomes_Obj.River || biome.Type == GameData.Biomes_Obj.Lake)
                    continue;
                for (int i = 0; i < DM.Random(0, 2); i++) {
                    List<clRollObj> rolls = new List<clRollObj>();
                    // Empire is the default, kept when the biome's anchor coordinate matches none
                    // of the three regions. The checks run in order, so empire wins over wildlands
                    // and wildlands wins over distorted lands.
                    List<clLocationType> locationTypes = EmpireLocations;
                    Dictionary<clLocationType, clRollObj> locationRolls = EmpireLocationRolls; ;
                    if (SM.Game.Map.IsEmpire(biome.GetHexCoord())) {
                        locationTypes = EmpireLocations;
                        locationRolls = EmpireLocationRolls;
                    }
                    else if (SM.Game.Map.isWildlands(biome.GetHexCoord())) {
                        locationTypes = WildlandsLocations;
                        locationRolls = WildlandsLocationRolls;
                    }
                    else if (SM.Game.Map.isDistortedlands(biome.GetHexCoord())) {
                        locationTypes = DistortedLandsLocations;
                        locationRolls = DistortedLandsLocationRolls;
                    }

                    // A location type with an empty Biomes list fits any biome; otherwise its list
                    // must contain this biome's type.
                    foreach (clLocationType locationType in locationTypes) {
                        if (locationType.Biomes.Count != 0) {
                            if (locationType.Biomes.Contains(biome.Type)) {
                                rolls.Add(locationRolls[locationType]);
                            }
                        }
                        else {
                            rolls.Add(locationRolls[locationType]);
                        }
                    }


                    clLocationType rolledLocationType = (clLocationType)DM.Roll(rolls, false);
                    AddLocationToBiome(biome, rolledLocationType);
                }
            }

        }
        #region Locations
        /// <summary>
        /// Takes a free cell of the biome and creates a deposit whose amount and maximum come from
        /// the same DM.Random(10, 50) draw, with richness 100. Its level is computed from that
        /// cell's q and r.
        /// </summary>
        private static void AddResourceToBiome(Biome biome, clItemType itemType) {
            HexCoord hexCoord = SM.Game.Map.GetBiomeFreeCoord(biome);
            int deposit = DM.Random(heiSize, 50);
            Location location = new Deposit() {
                Type = GameData.LocationTypes_Obj.Deposit,
                Coord = hexCoord,
                Level = GetLocationLevel(hexCoord.q, hexCoord.r),
                Resource = new clResource() {
                    Item = itemType,
                    Deposit = deposit,
                    MaxDeposit = deposit,
                    Richness = 100
                },
            };
            SM.Game.Map.SetLocation(hexCoord, location);
        }
        /// <summary>
        /// Takes a free cell of the biome and creates an Areal dwelling of the creature type, with
        /// population drawn by DM.Random(10, 50) and a level from the cell.
        /// </summary>
        private static void AddCreatureToBiome(Biome biome, CreatureType creatureType) {
            HexCoord hexCoord = SM.Game.Map.GetBiomeFreeCoord(biome);
            int count = DM.Random(heiSize, 50);
            Location location = new Dwelling() {
                Type = GameData.LocationTypes_Obj.Areal,
                Coord = hexCoord,
                Level = GetLocationLevel(hexCoord.q, hexCoord.r),
                Creature = creatureType,
                Population = count
            };
            SM.Game.Map.SetLocation(hexCoord, location);
        }
        /// <summary>
        /// Puts a plain location of the given type on a free cell of the biome, with a level from
        /// that cell.
        /// </summary>
        private static void AddLocationToBiome(Biome biome, clLocationType locationType) {
            HexCoord hexCoord = SM.Game.Map.GetBiomeFreeCoord(biome);
            Location location = new Location() {
                Type = locationType,
                Coord = hexCoord,
                Level = GetLocationLevel(hexCoord.q, hexCoord.r)
            };
            SM.Game.Map.SetLocation(hexCoord, location);
        }

        #endregion

        #region Slices generation (BF - Biome First)

        /// <summary>
        /// Lays rivers down columns: w starts at 10 and steps by a fresh DM.Random(5, 10) draw
        /// while it stays below the width minus 10, so on a width of 200 every column is below 190.
        /// Each river is a heightmap path from row 0 to the last row at that column.
        /// </summary>
        private static void GenerateRivers(clMapSettings Map) {
            Biome biome = null;

            for (int w = heiSize; w < SM.Game.Map.SizeX - heiSize; w += DM.Random(5, heiSize)) {
                HexCoord from = HexUtils.GetCoordFromXY(w, 0);
                HexCoord to = HexUtils.GetCoordFromXY(w, SM.Game.Map.SizeY - 1);
                List<HexCoord> riverPath = SM.Game.Map.FindPathByHeightmap(from, to);

                // Cells that already have a biome are dropped, so the path list can have gaps. A
                // cell with no data stays in the list and later ends a river segment.
                riverPath.RemoveAll(c => SM.Game.Map.GetCoordData(c)?.Biome != null);

                // Lakes are placed before the segments, so lake cells are already owned and split
                // the river into separate River biomes.
                GenerateLakesOnRiver(riverPath);

                GenerateRiverSegments(riverPath);
            }
        }

        /// <summary>
        /// Consecutive empty cells share one River biome. A cell with no data or an existing biome
        /// closes the current one, and the next empty cell opens a new one. For example, the path
        /// empty, empty, lake, empty gives two River biomes of two cells and one cell.
        /// </summary>
        private static void GenerateRiverSegments(List<HexCoord> riverPath) {
            Biome riverBiome = null;
            for (int i = 0; i < riverPath.Count; i++) {
                HexCoord coord = riverPath[i];
                CoordData hexData = SM.Game.Map.GetCoordData(coord);
                if (hexData != null && hexData.Biome == null) {
                    if (riverBiome == null) {
                        riverBiome = new Biome();
                        riverBiome.Coord = coord;
                        riverBiome.Type = GameData.Biomes_Obj.River;
                        SM.Game.Map.Biomes.Add(riverBiome);
                    }
                    SM.Game.Map.SetBiome(coord, riverBiome);
                }
                else {
                    riverBiome = null;
                }

            }
        }

        /// <summary>
        /// Puts a lake at index 0 and then steps by a fresh DM.Random(10, 20) draw each time. For
        /// example, steps of 12 and 15 on a 40-cell path give lakes at 0, 12 and 27.
        /// </summary>
        private static void GenerateLakesOnRiver(List<HexCoord> riverPath) {
            for (int i = 0; i < riverPath.Count; i += DM.Random(heiSize, 20)) {
                HexCoord coord = riverPath[i];
                GenerateBiome(GameData.Biomes_Obj.Lake, coord);
            }
        }

        /// <summary>
        /// Grows a biome outward from its edge cells in breadth-first order until it has gained a
        /// target number of cells: a draw between 10 and 20, or between 5 and 10 for lakes. New
        /// cells are only collected during the loop and assigned at the end, so the HashSet, not
        /// the map, keeps a cell from being taken twice.
        /// </summary>
        private static void ExtendBiome(Biome biome) {
            HashSet<HexCoord> biomeCoords = SM.Game.Map.GetBiomeCoords(biome);
            HashSet<HexCoord> extendedBiomeCoords = new HashSet<HexCoord>();
            Queue<HexCoord> biomeCoordsEdge = new Queue<HexCoord>();
            foreach (HexCoord coord in biomeCoords) {
                if (SM.Game.Map.IsBiomeEdge(coord)) {
                    biomeCoordsEdge.Enqueue(coord);
                }
            }
            int min = heiSize;
            int max = 20;
            if (biome.Type == GameData.Biomes_Obj.Lake) {
                min = 5;
                max = heiSize;
            }
            int expandDeep = DM.Random(min, max);
            if (biomeCoordsEdge.Count == 0)
                return;
            int guardCeil = 1000;
            int guardCurrent = 0;
            int guardPath = 0;
            // The target is checked only after all neighbours of one edge cell are handled, so the
            // result can pass the target by a few cells. The loop also stops when no edge cells
            // are left or after 1000 dequeues.
            while (extendedBiomeCoords.Count < expandDeep) {
                if (biomeCoordsEdge.Count == 0) {
                    break;
                }
                if (guardCurrent > guardCeil) {
                    break;
                }
                guardCurrent++;
                guardPath = 0;
                foreach (HexCoord coord in biomeCoordsEdge.Dequeue().Neighbors()) {
                    if (!biomeCoords.Contains(coord) && !extendedBiomeCoords.Contains(coord) && SM.Game.Map.GetBiomeByCoord(coord) == null) {
                        // The first free neighbour of each dequeued cell is always taken; each
                        // later one is taken only when DM.Random(0, 100) returns more than 50, so
                        // growth is ragged rather than a full ring.
                        if (guardPath < 1 || DM.Random(0, 100) > 50) {
                            biomeCoordsEdge.Enqueue(coord);
                            extendedBiomeCoords.Add(coord);
                            guardPath++;
                        }
                    }
                }

            }
            foreach (HexCoord coord in extendedBiomeCoords) {
                SM.Game.Map.SetBiome(coord, biome);
            }
        }

        /// <summary>
        /// Fills the cells that still have no biome: it takes an empty edge cell, rolls a type from
        /// that cell's region table and grows a biome there. It returns once more than 5000 biomes
        /// have been generated.
        /// </summary>
        private static void GenerateBiomes(clMapSettings Map) {
            Biome biome = null;
            Random r = new Random();
            List<clBiomeType> biomeTypes = new List<clBiomeType>(GameData.Biomes);
            biomeTypes.RemoveAll(
                delegate (clBiomeType biomeType) {
                    return (
                        biomeType == GameData.Biomes_Obj.River ||
                        biomeType == GameData.Biomes_Obj.Road ||
                        biomeType == GameData.Biomes_Obj.Chasm ||
                        biomeType == GameData.Biomes_Obj.Ocean
                    );
                }
            );
            int guardCeil = 5000;
            int guardCurrent = 0;

            while (SM.Game.Map.GetEmptyBiomeCoords().Count > 0) {
                if (guardCurrent > guardCeil) {
                    return;
                }

                HexCoord coord = SM.Game.Map.GetEmptyEdgeBiomeCoord();
                clBiomeType biomeType = GetPossibleBiomeTypesByCoord(biomeTypes, coord);
                if (biomeType == null) {
                    continue;
                }
                GenerateBiome(biomeType, coord);
                guardCurrent++;
            }
        }

        #endregion

        #region Zone generation (LF - Land First)

        /// <summary>
        /// Rebuilds the three regions' biome sets and weighted tables; a type with several positive
        /// weights goes into several tables.
        /// </summary>
        private static void CreateBiomeRegions() {
            EmpireBiomes.Clear(); WildlandsBiomes.Clear(); DistortedLandsBiomes.Clear();
            EmpireBiomeRolls.Clear(); WildlandsBiomeRolls.Clear(); DistortedLandsBiomeRolls.Clear();
            foreach (clBiomeType biomeType in GameData.Biomes) {
                if (biomeType.EmpireGen > 0) {
                    EmpireBiomes.Add(biomeType);
                    EmpireBiomeRolls.Add(new clRollObj { Object = biomeType, Possibility = biomeType.EmpireGen });
                }
                if (biomeType.WildGen > 0) {
                    WildlandsBiomes.Add(biomeType);
                    WildlandsBiomeRolls.Add(new clRollObj { Object = biomeType, Possibility = biomeType.WildGen });
                }
                if (biomeType.DistortedGen > 0) {
                    DistortedLandsBiomes.Add(biomeType);
                    DistortedLandsBiomeRolls.Add(new clRollObj { Object = biomeType, Possibility = biomeType.DistortedGen });
                }
            }
            // DistortedLand is appended with weight 100 regardless of its DistortedGen, so it is
            // in the distorted table even when that weight is 0, and twice when it is positive.
            DistortedLandsBiomeRolls.Add(new clRollObj() { Object = GameData.Biomes_Obj.DistortedLand, Possibility = 100 });
        }

        /// <summary>
        /// Later checks override earlier ones, so a cell that is both wildlands and distorted uses
        /// the distorted table; a cell in no region falls back to the empire table.
        /// </summary>
        private static clBiomeType GetPossibleBiomeTypesByCoord(List<clBiomeType> biomes, HexCoord coord) {
            bool Empire = SM.Game.Map.IsEmpire(coord);
            bool Wilds = SM.Game.Map.isWildlands(coord);
            bool Distorted = SM.Game.Map.isDistortedlands(coord);
            List<clRollObj> biomeRolls = EmpireBiomeRolls;
            if (Empire) {
                biomeRolls = EmpireBiomeRolls;
            }
            if (Wilds) {
                biomeRolls = WildlandsBiomeRolls;
            }
            if (Distorted) {

                biomeRolls = DistortedLandsBiomeRolls;
            }
            return (clBiomeType)DM.Roll(biomeRolls, false);
        }

        /// <summary>
        /// Creates and grows a biome from coord. If the result has fewer than 5 cells, those cells
        /// are handed to a neighbouring biome: the first edge cell is found, then its neighbours
        /// are scanned for another biome.
        /// </summary>
        private static void GenerateBiome(clBiomeType biomeType, HexCoord coord) {
            Biome biome = new Biome();
            biome.Coord = coord;
            biome.Type = biomeType;
            SM.Game.Map.Biomes.Add(biome);
            SM.Game.Map.SetBiome(coord, biome);
            ExtendBiome(biome);
            HashSet<HexCoord> biomeCoords = SM.Game.Map.GetBiomeCoords(biome);
            HexCoord anotherBiomeCoord = biomeCoords.First();
            Biome anotherBiome = biome;
            if (biomeCoords.Count < 5) {
                foreach (HexCoord helper in biomeCoords) {
                    if (SM.Game.Map.IsBiomeEdge(helper)) {
                        anotherBiomeCoord = helper;
                        break;
                    }
                }
                foreach (HexCoord helper in anotherBiomeCoord.Neighbors()) {
                    anotherBiome = SM.Game.Map.GetBiomeByCoord(helper);
                    if (anotherBiome != null && anotherBiome != biome) {
                        break;
                    }
                }
                // If the scan found no other biome, anotherBiome holds the last neighbour's biome.
                // When that is null nothing moves, and when it is this biome the reassignment
                // changes nothing.
                if (anotherBiome != null) {
                    foreach (HexCoord helper in biomeCoords.ToList()) {
                        SM.Game.Map.SetBiome(helper, anotherBiome);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the biome only on empty cells unless onTop is set; the | operator evaluates both
        /// sides, so the lookup always runs.
        /// </summary>
        private static void AssignBiome(Biome biome, HexCoord coord, bool onTop = false) {
            if (SM.Game.Map.GetBiomeByCoord(coord) == null | onTop) {
                SM.Game.Map.SetBiome(coord, biome);
            }
        }
        #endregion

        #region Specific generators (HF - Helper First)
        /// <summary>
        /// Puts a distorted-land biome on the rightmost cell of every row, then widens it by a
        /// radius of 7 with noise, filling only empty cells.
        /// </summary>
        private static void GenerateDistortedLand(clMapSettings Map) {
            MapGenerateStatusUpdate(new MapUpdateStatus() { Name = "Creating Distortion..." });
            Log.AddLog("Creating Distortion...");
            Biome biome = new Biome();
            biome.Type = GameData.Biomes_Obj.DistortedLand;
            SM.Game.Map.Biomes.Add(biome);
            List<HexCoord> distortedLandCoords = new List<HexCoord>();
            for (int y = 0; y < SM.Game.Map.SizeY; y++) {
                distortedLandCoords.Add(new HexCoord(HexUtils.GetCorrectedHexX(SM.Game.Map.SizeX - 1, y), y));
            }
            AssignBiome(biome, distortedLandCoords);
            ExpandHexBiome(biome, 7, true);
        }

        /// <summary>
        /// Places the spire on a free cell of the AncientForest biome whose anchor lies nearest the
        /// map centre. The spire starts at (0,0) and moves only when a forest is nearer than 9999;
        /// because the comparison is strict, ties keep the first forest found.
        /// </summary>
        private static void GenerateSpire(clMapSettings Map) {
            clSpire spire = new clSpire();
            spire.Coord = new HexCoord(0, 0);
            spire.Visibility = eVisibility.Visible;
            spire.Type = GameData.LocationTypes_Obj.Spire;
            MapGenerateStatusUpdate(new MapUpdateStatus() { Name = "Creating spire..." });
            Log.AddLog("Выбираем место для башни");
            List<Biome> ListBiome = SM.Game.Map.Biomes
                .ToList()
                .FindAll(location => location.Type == GameData.Biomes_Obj.AncientForest);//Выбираем все биомы с Древним Лесом. 

            int min = 9999;
            HexCoord center = HexUtils.GetCoordFromXY(SM.Game.Map.SizeX / 2, SM.Game.Map.SizeY / 2);
            Biome biome = null;
            foreach (Biome forest in ListBiome) {
                int dis = HexCoord.Distance(forest.GetHexCoord(), center);
                if (dis < min) {
                    min = dis;
                    spire.Coord = SM.Game.Map.GetBiomeFreeCoord(forest);
                    biome = forest;
                }
            }
            // The spire is stored before AddLocationToBiome because that call's GetLocationLevel
            // measures from SM.Game.Spire; the Anomaly then goes into the same forest.
            SM.Game.Spire = spire;
            AddLocationToBiome(biome, GameData.LocationTypes_Obj.Anomaly);

        }
        /// <summary>
        /// Mountains take the top row (r = 0) across the width where cells are still empty, then
        /// spread with radius 2 and noise.
        /// </summary>
        private static void GenerateMountains(clMapSettings Map) {
            MapGenerateStatusUpdate(new MapUpdateStatus() { Name = "Creating Mountains..." });
            Log.AddLog("Creating Mountains...");
            iterations = 0;
            Biome biome = new Biome();
            biome.Coord = new HexCoord(0, 0);
            biome.Type = GameData.Biomes_Obj.Mountains;
            SM.Game.Map.Biomes.Add(biome);
            List<HexCoord> coords = new List<HexCoord>();
            for (int x = 0; x < SM.Game.Map.SizeX; x++) {
                coords.Add(new HexCoord(x, 0));
            }
            AssignBiome(biome, coords);
            ExpandHexBiome(biome, 2, true);
        }
        /// <summary>
        /// The chasm takes the rightmost cell of every row with onTop, overwriting ocean or river
        /// cells there, then spreads by radius 2 with noise.
        /// </summary>
        private static void GenerateChasm(clMapSettings Map) {
            MapGenerateStatusUpdate(new MapUpdateStatus() { Name = "Creating Chasm..." });
            Log.AddLog("Creating Chasm...");
            Biome biome = new Biome();
            biome.Coord = new HexCoord(Map.X - 1, 0);
            biome.Type = GameData.Biomes_Obj.Chasm;
            SM.Game.Map.Biomes.Add(biome);
            List<HexCoord> coords = new List<HexCoord>();
            for (int y = 0; y < SM.Game.Map.SizeY; y++) {
                coords.Add(new HexCoord(HexUtils.GetCorrectedHexX(SM.Game.Map.SizeX - 1, y), y));
            }
            AssignBiome(biome, coords, true);
            ExpandHexBiome(biome, 2, true, true);
        }
        #endregion

        #region Common generators (Generic First)
        /// <summary>
        /// Grows a biome around its current edge cells, then calls itself with the radius reduced
        /// by one until it reaches 0. With noise, each edge cell is used with a 49 in 100 chance
        /// (r.Next(100) returning 51 to 99). At radius 1, each cell of its circle is also kept with
        /// that chance, while at larger radii the whole circle is assigned. The Random is seeded
        /// from DM, so its draws follow the DM seed.
        /// </summary>
        private static void ExpandHexBiome(Biome biome, int radius = 1, bool noise = false, bool onTop = false) {
            // Edge cells come from a snapshot taken at the start, so cells added in this pass grow
            // only in the next, smaller pass.
            List<HexCoord> biomeCoords = GetBiomeCoords(biome);
            List<HexCoord> newHexCoords = new List<HexCoord>();
            Random r = new Random(DM.RandomOut(int.MaxValue));
            foreach (HexCoord coord in biomeCoords) {

                if (SM.Game.Map.IsBiomeEdge(coord)) {
                    if (!noise || r.Next(100) > 50) {
                        List<HexCoord> coordArea = HexUtils.GetCircle(coord, radius);
                        if (radius <= 1 & noise) {
                            newHexCoords.Clear();
                            foreach (HexCoord subCoord in coordArea) {
                                if (r.Next(100) > 50) {
                                    newHexCoords.Add(subCoord);
                                }
                            }
                            AssignBiome(biome, newHexCoords, onTop);
                        }
                        else {
                            AssignBiome(biome, coordArea, onTop);
                        }
                    }
                }
            }
            // For example, radius 2 gives one pass with full radius-2 circles and then a radius-1
            // pass with the per-cell filter.
            radius--;
            if (radius > 0) {
                // The recursive call passes no onTop, so only the first pass can overwrite owned
                // cells; later passes fill only empty ones.
                ExpandHexBiome(biome, radius, noise);
            }
        }

        /// <summary>
        /// Scans every map coordinate, so the cost grows with the map size rather than the biome
        /// size.
        /// </summary>
        private static List<HexCoord> GetBiomeCoords(Biome biome) {
            List<HexCoord> coords = new List<HexCoord>();
            foreach (HexCoord coord in SM.Game.Map.Coords) {
                if (SM.Game.Map.GetCoordData(coord)?.Biome == biome) {
                    coords.Add(coord);
                }
            }
            return coords;
        }

        private static void AssignBiome(Biome biome, List<HexCoord> coords, bool onTop = false) {
            foreach (HexCoord coord in coords) {
                AssignBiome(biome, coord, onTop);
            }
        }

        /// <summary>
        /// The ocean takes the bottom row and the left column, then spreads by radius 2 with noise.
        /// It runs before rivers, chasm and mountains, which skip its cells unless they write on
        /// top.
        /// </summary>
        private static void GenerateOcean(clMapSettings Map) {
            MapGenerateStatusUpdate(new MapUpdateStatus() { Name = "Creating Ocean..." });
            Log.AddLog("Creating Ocean...");
            iterations = 0;
            Biome biome = new Biome();
            biome.Coord.r = Map.Y - 1;
            biome.Type = GameData.Biomes_Obj.Ocean;
            SM.Game.Map.Biomes.Add(biome);
            List<HexCoord> coords = new List<HexCoord>();
            for (int x = 0; x < SM.Game.Map.SizeX; x++) {
                coords.Add(new HexCoord(HexUtils.GetCorrectedHexX(x, SM.Game.Map.SizeY - 1), SM.Game.Map.SizeY - 1));
            }
            for (int y = 0; y < SM.Game.Map.SizeY; y++) {
                coords.Add(new HexCoord(HexUtils.GetCorrectedHexX(0, y), y));
            }
            AssignBiome(biome, coords);
            ExpandHexBiome(biome, 2, true);
        }

        /// <summary>
        /// Replaces SM.Game.Map with a new map of the given size, so any cells written to the old
        /// map are gone.
        /// </summary>
        private static void GenerateEmpty(clMapSettings Map) {
            MapGenerateStatusUpdate(new MapUpdateStatus() { Name = "Creating Nothingness..." });
            Log.AddLog("Creating Nothingness...");
            SM.Game.Map = new HexMap(Map.X, Map.Y);
        }

        #endregion

        #region КООРДИНАТЫ, СВЯЗАННЫЕ С КОНТРОЛЛЕРОМ

        public static Action<MapUpdateStatus> OnMapGenerateUpdate { get; set; }
        /// <summary>
        /// Passes the stage status to the subscriber, if there is one.
        /// </summary>
        private static void MapGenerateStatusUpdate(MapUpdateStatus status) {
            if (OnMapGenerateUpdate != null) OnMapGenerateUpdate(status);
        }
        #endregion
        #endregion

        /// <summary>
        /// Groups every cell of the settings-sized grid by its BiomeMap ID, scanning column by
        /// column: (0,0), (0,1), and so on, then (1,0). Each stCoordinate is built from the two
        /// values, so reusing one HexCoord does not alias the stored points.
        /// </summary>
        public static clBiomePoints MapGetBiomesList() {
            clBiomePoints Result = new clBiomePoints();
            HexCoord coord = new HexCoord();
            for (int i = 0; i < SM.Map.Settings.X; i++) {
                for (int j = 0; j < SM.Map.Settings.Y; j++) {
                    int BiomeID = SM.Map.BiomeMap[DM.GetKeyByXY(i, j)];
                    if (!Result.Coords.ContainsKey(BiomeID)) {
                        Result.Coords.Add(BiomeID, new clCoordinates());
                    }
                    coord.X = i;
                    coord.Y = j;
                    Result.Coords[BiomeID].Point.Add(new stCoordinate(coord.X, coord.Y));
                }
            }
            return Result;
        }

        /// <summary>
        /// Получить стоимость перехода по клетке
        /// </summary>
        public static int GetMoveCost(HexCoord coord) {
            // Assumes the cell has data and a biome; if either is missing, a
            // NullReferenceException is thrown.
            return SM.Game.Map.GetCoordData(coord).Biome.Type.MoveCost;
        }
        public static int GetMoveCost(int X, int Y, int Chaos) {
            return SM.Game.Map.GetCoordData(new HexCoord(X, Y)).Biome.Type.MoveCost;
        }

        /// <summary>
        /// Получить список ресурсов в данном гексе
        /// </summary>
        public static List<clResource> MapGetResources(HexCoord coord, bool VisibleOnly, List<clLocation> Discovery) {
            List<clResource> Result = new List<clResource>();
            // The deposit on the hex itself, then the deposits whose radius covers it (as MapChangeResource
            // finds them); with VisibleOnly a hidden one counts only when it is in Discovery.
            CoordData data = SM.Game.Map.GetCoordData(coord);
            // The hex's own deposit is dropped when it is hidden and VisibleOnly is set, whatever
            // Discovery holds; Discovery only lets hidden radius deposits through.
            Deposit deposit = data != null ? data.Location as Deposit : null;
            if (deposit != null && deposit.Resource != null && (!VisibleOnly || deposit.Visibility != eVisibility.Hidden))
                Result.Add(deposit.Resource);
            foreach (clLocation LOC in SM.Map.Locations)
                if (LOC.LocationType == GameData.LocationTypes_Obj.Deposit && LOC.Resource != null && IsInsideCircle(coord.X, coord.Y, LOC.X, LOC.Y, LOC.Radius)
                    && (!VisibleOnly || LOC.Visibility != eVisibility.Hidden || (Discovery != null && Discovery.Contains(LOC))))
                    Result.Add(LOC.Resource);
            return Result;
        }

        /// <summary>
        /// Зменить количество доступного ресурса в локации
        /// </summary>
        public static void MapChangeResource(int X, int Y, clItemType Resource, int Value) {
            // An item with BiomeGen above 0 changes the deposits of that item whose radius covers
            // (X, Y). The change is split with integer division: Value 10 over three deposits adds
            // 3 to each and drops 1, and -10 takes 3 from each. A result above MaxDeposit is cut
            // down to it, and nothing bounds it from below.
            bool NotFound = true;
            if (Resource.BiomeGen > 0) {
                List<clLocation> InRange = new List<clLocation>();
                foreach (clLocation LOC in SM.Map.Locations) {
                    if (LOC.LocationType == GameData.LocationTypes_Obj.Deposit && IsInsideCircle(X, Y, LOC.X, LOC.Y, LOC.Radius)) {
                        if (LOC.Resource.Item == Resource) {
                            InRange.Add(LOC);
                        }
                    }
                }
                if (InRange.Count > 0) {
                    NotFound = false;
                    foreach (clLocation DepositLocation in InRange) {
                        clResource DepositResource = DepositLocation.Resource;
                        if (DepositResource != null) {
                            if (Resource == DepositResource.Item) {
                                DepositResource.Deposit += Value / InRange.Count;
                                if (DepositResource.Deposit > DepositResource.MaxDeposit) DepositResource.Deposit = DepositResource.MaxDeposit;
                            }
                        }
                    }
                }
            }
            // With no covering deposit, or for an item with BiomeGen 0 or less, the change goes to
            // the TakenResources location at exactly (X, Y).
            if (NotFound) {
                bool TakenResourceIsAbsent = true;
                foreach (clLocation TakenResource in SM.Map.Locations) {
                    if (TakenResource.LocationType == GameData.LocationTypes_Obj.TakenResources) {
                        if (TakenResource.X == X & TakenResource.Y == Y) {
                            TakenResourceIsAbsent = false;
                            bool NewResource = true;
                            clResource Res = TakenResource.Resource;
                            // A different item already stored there is replaced by a new resource
                            // holding just Value, so the earlier item's amount is discarded.
                            if (Resource == Res.Item) {
                                NewResource = false;
                                Res.Deposit += Value;
                                break;
                            }
                            if (NewResource) {
                                TakenResource.Resource = new clResource { Item = Resource, Deposit = Value };
                            }
                            break;
                        }
                    }
                }
                // With no such location, one is created at (X, Y) with the type's minimum radius.
                if (TakenResourceIsAbsent) {
                    clLocation NewLocation = new clLocation { X = X, Y = Y, LocationType = GameData.LocationTypes_Obj.TakenResources, Radius = GameData.LocationTypes_Obj.TakenResources.RadiusMin };
                    NewLocation.Resource = new clResource { Item = Resource, Deposit = Value };
                    SM.Map.Locations.Add(NewLocation);
                }
            }
        }

        /// <summary>
        /// Level starts at 1 and grows with distance from the spire, using integer division. Each
        /// half width of horizontal offset adds 14 levels on the larger-x side of the spire and 5
        /// on the smaller side, and each half height of vertical offset adds 4. The sum is kept
        /// between 0 and 15. For example, on a 200 by 150 map, a site 50 columns past the spire and
        /// 30 rows off gives 50*14/100 = 7 and 30*4/75 = 1, so level 9.
        /// </summary>
        public static int GetLocationLevel(int X, int Y) {
            int Level = 1;
            int halfWidth = SM.Game.Map.SizeX / 2;

            stVector2Int siteCoord = HexUtils.GetCorrected(new HexCoord(X, Y));
            stVector2Int spireCoord = HexUtils.GetCorrected(SM.Game.Spire.Coord);

            if (siteCoord.x > spireCoord.x)
                Level = Level + ((siteCoord.x - spireCoord.x) * 14 / halfWidth);
            else
                Level = Level + ((spireCoord.x - siteCoord.x) * 5 / halfWidth);

            Level = Level + Math.Abs(spireCoord.y - siteCoord.y) * 4 / (SM.Game.Map.SizeY / 2);

            if (Level < 0)
                Level = 0;

            if (Level > 15)
                Level = 15;
            return Level;
        }

        public static int GetLocationLevel(Location location) {
            return GetLocationLevel(location.Coord);
        }

        public static int GetLocationLevel(HexCoord coordinate) {
            return GetLocationLevel(coordinate.X, coordinate.Y);
        }

        #region Resources

        /// <summary>
        /// Сгенерировать предметы по уровню и группам
        /// </summary>
        public static List<clItem> GenerateLoot(int Level, int Min, int Max, List<clItemGroup> Groups) {
            List<clItem> Result = new List<clItem>();
            // Draws the item count between Min and Max, then builds a weighted table of eligible
            // item types.
            int Items = DM.Random(Min, Max);
            Log.AddLog("Loot level: " + Level + ", items: " + Items);
            List<clRollObj> Rolls = new List<clRollObj>();
            foreach (clItemType ItemType in GameData.Items) {
                // The weight is the rarity possibility minus 25 plus twice the level, and only
                // positive weights enter: a possibility of 20 enters from level 3 (weight 1) but
                // not at level 2 (weight -1). With Groups, an item must belong to every listed
                // group; null Groups applies no filter.
                int Poss = ItemType.Rarity.Possibility - 25 + Level * 2;
                if (Poss > 0) {
                    bool InAllGroups = true;
                    if (Groups != null) {
                        foreach (clItemGroup ItemGroup in Groups) {
                            if (!ItemType.Groups.Contains(ItemGroup)) {
                                InAllGroups = false;
                                break;
                            }
                        }
                    }
                    if (InAllGroups) {
                        Rolls.Add(new clRollObj() {
                            Object = ItemType,
                            Possibility = Poss
                        });
                    }
                }
            }
            // Each roll takes its type out of the list, so the loot holds distinct types and ends
            // early when no type is left.
            for (int i = 0; i < Items && Rolls.Count > 0; i++) {
                clItem LootItem = new clItem();
                LootItem.ItemType = DM.Roll(Rolls, true) as clItemType;
                LootItem.Quantity = 1;
                // Items with Durability 0 stack: the quantity is 1 plus (P/2 + 3L + a
                // DM.RandomOut(P + 3L) draw) / 20 in integer maths. For example, P 20, level 5 and
                // a draw of 15 give 1 + (10 + 15 + 15)/20 = 3.
                if (LootItem.ItemType.Durability == 0) LootItem.Quantity += (LootItem.ItemType.Rarity.Possibility / 2 + Level * 3 + DM.RandomOut(LootItem.ItemType.Rarity.Possibility + Level * 3)) / 20;
                LootItem.Durability = LootItem.ItemType.Durability;
                Result.Add(LootItem);
                Log.AddLog(LootItem.ItemType.ToString() + " (" + LootItem.Quantity + ")");
            }
            // Logged when Min allowed zero items or no type passed the weight and group checks.
            if (Result.Count < 1) Log.AddLog("!Warning! Empty loot!");
            return Result;
        }
        #endregion        
        #endregion
    }
}
