/*
 * Holds one map's state: a settings object, a noise source, lists of biomes and locations, an int
 * grid, an int-to-int dictionary, river and road point sets, and a bool fog grid that Reveal reads
 * and marks. The rest of the class copies that state and moves it through four paired formats: a
 * fixed-order binary stream, a tagged binary stream that can skip unknown fields, an item stream
 * for FileStringSaver and FileStringLoader, and a text tree for GStringWriter and GStringReader.
 * LoadMod and InitMod apply overlays to it. Across all formats, nested objects registered in
 * ClassCreator's static tables travel as their static ID. Other nested objects travel under their
 * hash, with the body written only the first time in a given writer, so shared instances stay
 * shared after reading. Each writer must be paired with its own reader, which consumes fields in
 * the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
    public partial class clMap : ISerializeBin
    {
        /// <summary>
        /// Called with each clMap made by the parameterless constructor, including those built
        /// inside DeserializeObject, DeserializeObjectVersionSafe and Deserialize(string). The copy
        /// constructor, and so Clone, does not call it.
        /// </summary>
        public static Action<clMap> OnObjectCreated;

        /// <summary>
        /// Maps a field key to the reader for that field's tagged-binary payload. Each field is
        /// registered twice, under the key built from its numeric GetHash pair and under the key
        /// built from its name and type strings, and both entries hold the same delegate. The
        /// static constructor fills it once; afterwards it is only read.
        /// </summary>
        private static Dictionary<String, DReadclMapField> ReadField = new Dictionary<String, DReadclMapField>();

        /// <summary>
        /// Backing store for HashID, where zero means not yet assigned. The parameterless
        /// constructor fills it at once; the copy constructor leaves it zero, so the getter assigns
        /// it on first read.
        /// </summary>
        private int hashID;
        /// <summary>
        /// Shape shared by every tagged-binary field reader: consume one field's payload from the
        /// reader's current position and store the result on obj.
        /// </summary>
        private delegate void DReadclMapField(GBufferReader br, clMap obj);

        /// <summary>
        /// Registers one reader per persisted field. Registration order does not matter because
        /// each key is looked up directly. What matters is that each reader consumes exactly the
        /// bytes the matching block in SerializeBinVersionSafe wrote, since a field found by key is
        /// not realigned afterwards.
        /// </summary>
        static clMap()
        {
            DReadclMapField read = (br, obj) => {
                // The first int is a reference tag. -1 means null, -2 means a long static ID
                // follows, and any other value is the writer's HashID for the object. Example: the
                // tag -2 followed by 42 sets Settings to ClassCreator.StaticObjects[42] when that
                // key exists, and to null otherwise.
                int type = br.ReadInt32();
                if (type == -1) obj.Settings = null; else if (type == -2) {
                    long lType = br.ReadInt64();
                    // A zero or unregistered static ID gives null rather than an exception, so the
                    // load goes on with the field empty.
                    if ((lType != 0L) && (ClassCreator.StaticObjects.ContainsKey(lType))) obj.Settings = (clMapSettings)ClassCreator.StaticObjects[lType]; else obj.Settings = null;
                } else if (br.ContainReadObject(type)) obj.Settings = (clMapSettings)br.GetReadObject(type); else {
                    // This is the first time this HashID appears in the stream. The next string
                    // names the class for ClassCreator.Create, and the object's body follows it,
                    // in the same way clMap's own serializers begin with the class name. If the
                    // name yields some other type, the as-cast gives null and no body is read.
                    obj.Settings = ClassCreator.Create(br.ReadString()) as clMapSettings;
                    if (obj.Settings != null) {
                        // Registering the new object under its HashID before reading its body lets
                        // later references to the same HashID, including ones inside this body,
                        // resolve to this instance instead of building a second copy.
                        br.AddToReadObject(type, obj.Settings);
                        obj.Settings.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Both Settings keys share one delegate. DeserializeFieldVersionSafe tries the key it
            // read first and falls back to the name-and-type key.
            ReadField[Utils.GetHash(3657821072684477643L, 7170541332885577771L)] = read;
            ReadField[Utils.GetHash("Settings", "clMapSettings")] = read;

            // Same reference tags as Settings, cast to clStaticRandom.
            read = (br, obj) => {
                int type = br.ReadInt32();
                if (type == -1) obj.Noise = null; else if (type == -2) {
                    long lType = br.ReadInt64();
                    if ((lType != 0L) && (ClassCreator.StaticObjects.ContainsKey(lType))) obj.Noise = (clStaticRandom)ClassCreator.StaticObjects[lType]; else obj.Noise = null;
                } else if (br.ContainReadObject(type)) obj.Noise = (clStaticRandom)br.GetReadObject(type); else {
                    obj.Noise = ClassCreator.Create(br.ReadString()) as clStaticRandom;
                    if (obj.Noise != null) {
                        br.AddToReadObject(type, obj.Noise);
                        obj.Noise.DeserializeBinVersionSafe(br);
                    }
                }
            };
            ReadField[Utils.GetHash(4450454607795543978L, 108906676543982651L)] = read;
            ReadField[Utils.GetHash("Noise", "clStaticRandom")] = read;

            // Biomes and Locations share one element decoder, ReadLocationListVersionSafe, so both
            // lists keep the same null and reference rules.
            read = (br, obj) => { obj.Biomes = ReadLocationListVersionSafe(br); };
            ReadField[Utils.GetHash(6666225624977705859L, 8233199136616433080L)] = read;
            ReadField[Utils.GetHash("Biomes", "List<clLocation>")] = read;

            read = (br, obj) => { obj.Locations = ReadLocationListVersionSafe(br); };
            ReadField[Utils.GetHash(2288726784554433123L, 8233199136616433080L)] = read;
            ReadField[Utils.GetHash("Locations", "List<clLocation>")] = read;

            read = (br, obj) => {
                // Grid payload: the row count (or -1 for null), then one column count that applies
                // to every row, then the cells row by row. Example: 2, then 3, then six ints gives
                // a 2x3 array, filling DistantMap[0][0..2] first and then DistantMap[1][0..2].
                int countX = br.ReadInt32();
                if (countX == -1) obj.DistantMap = null; else {
                    int countY = br.ReadInt32();
                    obj.DistantMap = new int[countX][];
                    for (int i = 0; i < countX; i++) {
                        obj.DistantMap[i] = new int[countY];
                        for (int j = 0; j < countY; j++) {
                            obj.DistantMap[i][j] = br.ReadInt32();
                        }
                    }
                }
            };
            // These keys must match the two keys SerializeBinVersionSafe writes in the DistantMap
            // header. If the numeric key differs, only the name-and-type fallback can find this
            // reader.
            ReadField[Utils.GetHash(6035721675829446159L, 1L)] = read;
            ReadField[Utils.GetHash("DistantMap", "int[][]")] = read;

            read = (br, obj) => {
                // A count (or -1 for null) is followed by that many key and value int pairs. A
                // repeated key keeps the later value because the indexer overwrites.
                int count = br.ReadInt32();
                if (count == -1) obj.BiomeMap = null; else {
                    obj.BiomeMap = new Dictionary<int, int>();
                    for (int i = 0; i < count; i++) {
                        int key = br.ReadInt32();
                        int val = br.ReadInt32();
                        obj.BiomeMap[key] = val;
                    }
                }
            };
            ReadField[Utils.GetHash(2432841974927637489L, 1L)] = read;
            ReadField[Utils.GetHash("BiomeMap", "Dictionary<int,int>")] = read;

            // Rivers and Roads use the single-reference decoder in ReadBiomePointsVersionSafe.
            read = (br, obj) => { obj.Rivers = ReadBiomePointsVersionSafe(br); };
            ReadField[Utils.GetHash(1424035658883129877L, 6972380601636225224L)] = read;
            ReadField[Utils.GetHash("Rivers", "clBiomePoints")] = read;

            read = (br, obj) => { obj.Roads = ReadBiomePointsVersionSafe(br); };
            ReadField[Utils.GetHash(559344530492386976L, 6972380601636225224L)] = read;
            ReadField[Utils.GetHash("Roads", "clBiomePoints")] = read;

            // Same layout as the DistantMap reader, with one bool per cell instead of one int.
            read = (br, obj) => {
                int countX = br.ReadInt32();
                if (countX == -1) obj.Fog = null; else {
                    int countY = br.ReadInt32();
                    obj.Fog = new bool[countX][];
                    for (int i = 0; i < countX; i++) {
                        obj.Fog[i] = new bool[countY];
                        for (int j = 0; j < countY; j++) {
                            obj.Fog[i][j] = br.ReadBool();
                        }
                    }
                }
            };
            ReadField[Utils.GetHash(4972872168523920331L, 3L)] = read;
            ReadField[Utils.GetHash("Fog", "bool[][]")] = read;
        }

        /// <summary>
        /// Reads a list in tagged-binary form: a count or -1, then one reference tag per element.
        /// Null elements are kept as null entries so that indexes match the list that was written.
        /// </summary>
        private static List<clLocation> ReadLocationListVersionSafe(GBufferReader br)
        {
            int count = br.ReadInt32();
            // A count of -1 gives a null list, while a count of 0 gives an empty list. The two
            // stay distinct after a round trip.
            if (count == -1) return null;
            List<clLocation> list = new List<clLocation>();
            for (int i = 0; i < count; i++) {
                int type = br.ReadInt32();
                if (type == -1) list.Add(null);
                else if (type == -2) {
                    // Static elements are resolved through ClassCreator.StaticObjects. An unknown
                    // or zero ID stores null at this index rather than dropping the slot.
                    long lType = br.ReadInt64();
                    if ((lType != 0L) && (ClassCreator.StaticObjects.ContainsKey(lType))) list.Add((clLocation)ClassCreator.StaticObjects[lType]); else list.Add(null);
                }
                else if (br.ContainReadObject(type)) list.Add((clLocation)br.GetReadObject(type));
                else {
                    // The class name read here picks the concrete type. If the result is not a
                    // clLocation, the as-cast gives null and null is stored for this element.
                    clLocation Obj = ClassCreator.Create(br.ReadString()) as clLocation;
                    if (Obj != null) {
                        br.AddToReadObject(type, Obj);
                        Obj.DeserializeBinVersionSafe(br);
                    }
                    // Every branch appends exactly one entry, so the returned list has count
                    // entries.
                    list.Add(Obj);
                }
            }
            return list;
        }

        /// <summary>
        /// Single-reference counterpart of ReadLocationListVersionSafe, typed for clBiomePoints,
        /// with the same tag rules: -1 null, -2 static ID, previously read hash, or class name plus
        /// body.
        /// </summary>
        private static clBiomePoints ReadBiomePointsVersionSafe(GBufferReader br)
        {
            int type = br.ReadInt32();
            if (type == -1) return null;
            if (type == -2) {
                long lType = br.ReadInt64();
                if ((lType != 0L) && (ClassCreator.StaticObjects.ContainsKey(lType))) return (clBiomePoints)ClassCreator.StaticObjects[lType];
                return null;
            }
            // A HashID already met in this stream returns the instance built the first time, so
            // two fields pointing at one object still share it after reading.
            if (br.ContainReadObject(type)) return (clBiomePoints)br.GetReadObject(type);
            clBiomePoints Obj = ClassCreator.Create(br.ReadString()) as clBiomePoints;
            if (Obj != null) {
                br.AddToReadObject(type, Obj);
                Obj.DeserializeBinVersionSafe(br);
            }
            return Obj;
        }

        /// <summary>
        /// Scans a box of cells around (X, Y) and returns every cell that passes
        /// MapLogic.IsInsideCircle and whose Fog flag is still false. The box limits come from DM
        /// calls on X and Y plus or minus Radius against 0 and Settings.X or Settings.Y. Fog is
        /// indexed [x][y], so it must cover the scanned range, and Settings and Fog must be
        /// non-null.
        /// </summary>
        public clCoordinates Reveal(int X, int Y, int Radius, Boolean ChangeMap, out clLocationList LocList)
        {
            // The out list is assigned a new instance on entry whatever the caller holds. Reveal
            // itself only fills the returned coordinates.
            LocList = new clLocationList();
            clCoordinates Crd = new clCoordinates();
            for (int i = DM.GetMax(X - Radius, 0); i < DM.GetMin(X + Radius, Settings.X); i++)
            {
                for (int j = DM.GetMax(Y - Radius, 0); j < DM.GetMin(Y + Radius, Settings.Y); j++)
                {
                    // A cell already true in Fog is never returned again. With ChangeMap set, two
                    // overlapping calls therefore report each cell at most once between them.
                    if (MapLogic.IsInsideCircle(i, j, X, Y, Radius) && !Fog[i][j])
                    {
                        // With ChangeMap false the call only reports cells and leaves Fog
                        // unchanged, so the same cells come back on the next call.
                        if (ChangeMap)
                        {
                            Fog[i][j] = true;
                        }
                        // One coordinate per qualifying cell, added in scan order: the outer loop
                        // runs over the first index and the inner loop over the second.
                        stCoordinate Sc = new stCoordinate();
                        Sc.X = i;
                        Sc.Y = j;
                        Crd.Point.Add(Sc);
                    }
                }
            }
            return Crd;
        }
        /// <summary>
        /// None of the persistence methods write or read this property, and neither CopyFrom nor
        /// the copy constructor copies it.
        /// </summary>
        public string EditorObjectName { set; get; }

        /// <summary>
        /// A nonzero value marks this map as a registered static object. Deserialize sets it from
        /// StaticObjectID when isStatic is true; otherwise it stays 0.
        /// </summary>
        public long clMap_ObjectID = 0;
		/// <summary>
		/// Read-only view of clMap_ObjectID. The copy constructor and the binary writers read the
		/// same-named property on nested objects to decide between sharing by ID and copying or
		/// writing the body.
		/// </summary>
		public long Static_ObjectID
        {
            get { return clMap_ObjectID; }
        }

         
        /// <summary>
        /// The hash is the per-instance HashID, not a value derived from the fields, so two maps
        /// with equal data hash differently. The ObjSet checks in Save, Serialize and CalcMaxSize
        /// rely on this identity to detect repeats.
        /// </summary>
        public override int GetHashCode() { return HashID; }
        public int HashID
        {
            get{
                // Only instances from the copy constructor reach this with zero.
                // Interlocked.Exchange stores the newly drawn value atomically.
                if (hashID == 0) 
                    System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }
        /// <summary>
        /// PrototypeObject is not copied by CopyFrom or the copy constructor and is not persisted
        /// by any method here.
        /// </summary>
        public clMap PrototypeObject = null;
        /// <summary>
        /// Reference fields start null. The collection fields below start empty rather than null,
        /// so a fresh map writes counts of zero rather than the -1 null marker.
        /// </summary>
        public clMapSettings Settings = null;
        public clStaticRandom Noise = null;
        public List<clLocation> Biomes = new List<clLocation>();
        public List<clLocation> Locations = new List<clLocation>();
        /// <summary>
        /// Treated as rectangular by every writer here, which records DistantMap[0].Length as the
        /// column count for all rows.
        /// </summary>
        public int[][] DistantMap = new int[0][];
        public Dictionary<int, int> BiomeMap = new Dictionary<int, int>();
        public clBiomePoints Rivers = null;
        public clBiomePoints Roads = null;
        /// <summary>
        /// A true cell is one Reveal has already returned with ChangeMap set; Reveal reports only
        /// false cells. The grid is indexed [x][y] against Settings.X and Settings.Y.
        /// </summary>
        public bool[][] Fog = new bool[0][];
		/// <summary>
		/// Field initializers have already run, so an OnObjectCreated handler sees the default
		/// empty collections and null references, not loaded data.
		/// </summary>
		public clMap ()
        {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null) 
                OnObjectCreated(this);
        }

        /// <summary>
        /// Adds nothing to list here; subclasses may override it to report their own fields.
        /// </summary>
        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }

        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }

        
        ~clMap()
        {
        }

        /// <summary>
        /// Shallow copy. The lists, arrays, dictionary and nested objects become shared with obj,
        /// so later edits or a Clear on either map show in both. HashID, clMap_ObjectID,
        /// PrototypeObject and EditorObjectName are not copied, and a null obj leaves this map
        /// unchanged.
        /// </summary>
        public void CopyFrom(clMap obj)
        {
            if (obj == null) return;
            Settings = obj.Settings;
            Noise = obj.Noise;
            Biomes = obj.Biomes;
            Locations = obj.Locations;
            DistantMap = obj.DistantMap;
            BiomeMap = obj.BiomeMap;
            Rivers = obj.Rivers;
            Roads = obj.Roads;
            Fog = obj.Fog;
        }
        
		/// <summary>
		/// Deep copy used by Clone. Nested objects whose static ID is a key in
		/// ClassCreator.StaticObjects are shared by reference; the others are duplicated through
		/// their own copy constructors. Lists keep null entries at the same index, and null source
		/// fields stay null. hashID is not set here and OnObjectCreated is not raised.
		/// </summary>
		public clMap (clMap obj)
		{
			// With a null source every field keeps its initializer value: empty collections and
			// null references.
			if (obj == null) return;
            if (obj.Settings != null) {
                // A registered static object is shared, not copied, so the clone and the source
                // refer to the same registered instance.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Settings.Static_ObjectID)) {
                    Settings = obj.Settings;
                } else {
                    Settings = new clMapSettings(obj.Settings);
                }
            } else Settings = null;
            if (obj.Noise != null) {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Noise.Static_ObjectID)) {
                    Noise = obj.Noise;
                } else {
                    Noise = new clStaticRandom(obj.Noise);
                }
            } else Noise = null;
            // The new list mirrors the source's length. Each element is shared, copied or left
            // null by the same static-ID test used for Settings.
            if (obj.Biomes != null) {
                Biomes = new List <clLocation>();
                for (int i = 0; i < obj.Biomes.Count; i++) {
                    if (obj.Biomes[i] != null) {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Biomes[i].Static_ObjectID)) {
                            Biomes.Add(obj.Biomes[i]);
                        } else {
                            Biomes.Add(new clLocation(obj.Biomes[i]));
                        }
                    }else Biomes.Add(null);               
                }
            } else Biomes = null;
            if (obj.Locations != null) {
                Locations = new List <clLocation>();
                for (int i = 0; i < obj.Locations.Count; i++) {
                    if (obj.Locations[i] != null) {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Locations[i].Static_ObjectID)) {
                            Locations.Add(obj.Locations[i]);
                        } else {
                            Locations.Add(new clLocation(obj.Locations[i]));
                        }
                    }else Locations.Add(null);               
                }
            } else Locations = null;
            // Unlike the writers, this copy keeps each row's own length, so rows of unequal length
            // survive a clone.
            if (obj.DistantMap != null) {
                DistantMap = new int[obj.DistantMap.Length][];
                for (int i = 0; i < obj.DistantMap.Length; i++) {
                    DistantMap[i] = new int[obj.DistantMap[i].Length];
                    for (int j = 0; j < obj.DistantMap[i].Length; j++) {
                        DistantMap[i][j] = obj.DistantMap[i][j];
                     }
                }
            } else DistantMap = null;
            // The dictionary is rebuilt pair by pair. Add cannot meet a duplicate here because the
            // keys come from a dictionary.
            if (obj.BiomeMap != null) {
                BiomeMap = new Dictionary <int,int>();
                foreach (var pair in obj.BiomeMap) {
                    BiomeMap.Add(pair.Key, pair.Value);
                }
            } else BiomeMap = null;
            if (obj.Rivers != null) {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Rivers.Static_ObjectID)) {
                    Rivers = obj.Rivers;
                } else {
                    Rivers = new clBiomePoints(obj.Rivers);
                }
            } else Rivers = null;
            if (obj.Roads != null) {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Roads.Static_ObjectID)) {
                    Roads = obj.Roads;
                } else {
                    Roads = new clBiomePoints(obj.Roads);
                }
            } else Roads = null;
            if (obj.Fog != null) {
                Fog = new bool[obj.Fog.Length][];
                for (int i = 0; i < obj.Fog.Length; i++) {
                    Fog[i] = new bool[obj.Fog[i].Length];
                    for (int j = 0; j < obj.Fog[i].Length; j++) {
                        Fog[i][j] = obj.Fog[i][j];
                     }
                }
            } else Fog = null;
        }

        /// <summary>
        /// Empties nested objects, lists and the dictionary in place, so anything sharing those
        /// instances through CopyFrom or static registration is emptied too. DistantMap and Fog
        /// become null rather than empty, so they must be reassigned before Reveal or any code that
        /// indexes them.
        /// </summary>
        public void Clear()
        {

            if (Settings != null) Settings.Clear();
            if (Noise != null) Noise.Clear();
            if (Biomes != null)
            {
                Biomes.Clear();
            }
            if (Locations != null)
            {
                Locations.Clear();
            }
            if (DistantMap != null)
            {
                DistantMap = null;
            }
            if (BiomeMap != null)
            {
                BiomeMap.Clear();
            }
            if (Rivers != null) Rivers.Clear();
            if (Roads != null) Roads.Clear();
            if (Fog != null)
            {
                Fog = null;
            }

        }
		/// <summary>
		/// The clone has static ID 0 and takes a new HashID on first use, so the writers treat it
		/// as a separate object from this map.
		/// </summary>
		public clMap Clone ()
		{
			return new clMap(this);
		}
        
		/// <summary>
		/// Writes the fixed-order binary form, replacing any existing file. DeserializeFromBinFile
		/// reads it back.
		/// </summary>
		public void SerializeToBinFile(String fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}
        /// <summary>
        /// Same bytes passed through Utils.CompressData. DeserializeFromBinFileZip reverses the
        /// compression before reading.
        /// </summary>
        public void SerializeToBinFileZip(String fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

        /// <summary>
        /// Each call uses a new GBufferWriter, whose saved-object table limits deduplication to the
        /// returned array.
        /// </summary>
        public byte[] SerializeBin()
        {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		
		public byte[] SerializeBinZip() {
			using (GBufferWriter bw = new GBufferWriter()){
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		
		/// <summary>
		/// Fixed-order binary layout: the class name, then the nine fields in declaration order,
		/// with no field tags or lengths. DeserializeBin reads in exactly this order, so adding,
		/// removing or reordering a block here makes streams written before the change unreadable.
		/// The tagged pair further down tolerates such changes.
		/// </summary>
		public void SerializeBin(GBufferWriter bw) {
			bw.Write("clMap");
			// Encoding for every nested reference: -1 for null, -2 plus the static ID for a
			// registered object, otherwise the HashID, followed by the object's own serialization
			// the first time this writer meets it. Decoding relies on no HashID equalling -1 or
			// -2.
			if (Settings == null) bw.Write (-1);else if (Settings.Static_ObjectID != 0L) {
							bw.Write (-2);
							bw.Write (Settings.Static_ObjectID);
						} else {
							int hID = Settings.HashID;
							bw.Write (hID);
							// Marking the hash as saved before recursing means a path inside
							// Settings that leads back to Settings writes only the hash, so the
							// recursion ends.
							if (!bw.ContainSavedObject (hID)) {
								bw.AddToSaveObject (hID); 
								Settings.SerializeBin (bw);
							} 
						}
            if (Noise == null) bw.Write (-1);else if (Noise.Static_ObjectID != 0L) {
							bw.Write (-2);
							bw.Write (Noise.Static_ObjectID);
						} else {
							int hID = Noise.HashID;
							bw.Write (hID);
							if (!bw.ContainSavedObject (hID)) {
								bw.AddToSaveObject (hID); 
								Noise.SerializeBin (bw);
							} 
						}
            // List layout: the count or -1, then one reference per element. Null elements are
            // written as -1 so positions are preserved for the reader.
            if (Biomes == null) bw.Write (-1); else {
				bw.Write (Biomes.Count);
				for (int i = 0; i < Biomes.Count; i++) {
					if (Biomes [i] == null) {
						bw.Write (-1);
					} else if (Biomes [i].Static_ObjectID != 0L) {
					    bw.Write (-2);
						bw.Write (Biomes [i].Static_ObjectID);
				    } else {
						int hID = Biomes [i].HashID; 
						bw.Write (hID);
						if (!bw.ContainSavedObject (hID)) {
							bw.AddToSaveObject (hID); 
							Biomes [i].SerializeBin (bw);
						}
					}
			   	 }
			}
			if (Locations == null) bw.Write (-1); else {
				bw.Write (Locations.Count);
				for (int i = 0; i < Locations.Count; i++) {
					if (Locations [i] == null) {
						bw.Write (-1);
					} else if (Locations [i].Static_ObjectID != 0L) {
					    bw.Write (-2);
						bw.Write (Locations [i].Static_ObjectID);
				    } else {
						int hID = Locations [i].HashID; 
						bw.Write (hID);
						if (!bw.ContainSavedObject (hID)) {
							bw.AddToSaveObject (hID); 
							Locations [i].SerializeBin (bw);
						}
					}
			   	 }
			}
			// Grid layout: the row count, the column count taken from row 0, then the cells
			// row-major. Example: a 3x4 grid writes 3 and 4, then 12 ints. A grid with no rows
			// writes 0 and 0 and no cells.
			if (DistantMap == null) bw.Write (-1); else {
				int CountX = DistantMap.Length;
				// Every row is written with row 0's length, so all rows must be at least that
				// long, and any extra cells in longer rows are not written.
				int CountY = CountX > 0 ? DistantMap[0].Length : 0;
				bw.Write(CountX);
				bw.Write(CountY);
				for (int i = 0; i < CountX; i++) {
					for (int j = 0; j < CountY; j++) {
						bw.Write(DistantMap[i][j]);
					}
				} 
			}
			// The count, then the key and value pairs in the dictionary's enumeration order. The
			// reader rebuilds the same pairs whatever that order is.
			if (BiomeMap == null) bw.Write (-1); else {
				bw.Write(BiomeMap.Count);
				foreach (var pair in BiomeMap){
					bw.Write (pair.Key);
					bw.Write (pair.Value);
				}				
			}
            if (Rivers == null) bw.Write (-1);else if (Rivers.Static_ObjectID != 0L) {
							bw.Write (-2);
							bw.Write (Rivers.Static_ObjectID);
						} else {
							int hID = Rivers.HashID;
							bw.Write (hID);
							if (!bw.ContainSavedObject (hID)) {
								bw.AddToSaveObject (hID); 
								Rivers.SerializeBin (bw);
							} 
						}
            if (Roads == null) bw.Write (-1);else if (Roads.Static_ObjectID != 0L) {
							bw.Write (-2);
							bw.Write (Roads.Static_ObjectID);
						} else {
							int hID = Roads.HashID;
							bw.Write (hID);
							if (!bw.ContainSavedObject (hID)) {
								bw.AddToSaveObject (hID); 
								Roads.SerializeBin (bw);
							} 
						}
			// Same grid layout as DistantMap, with one bool per cell.
			if (Fog == null) bw.Write (-1); else {
				int CountX = Fog.Length;
				int CountY = CountX > 0 ? Fog[0].Length : 0;
				bw.Write(CountX);
				bw.Write(CountY);
				for (int i = 0; i < CountX; i++) {
					for (int j = 0; j < CountY; j++) {
						bw.Write(Fog[i][j]);
					}
				} 
			}
		}
        
		/// <summary>
		/// Writes the tagged binary form, which DeserializeFromBinFileVersionSafe reads back.
		/// </summary>
		public void SerializeToBinFileVersionSafe(String fileName)
        {
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
        public void SerializeToBinFileVersionSafeZip(String fileName)
        {
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

        /// <summary>
        /// Each call uses a fresh GBufferWriter, so deduplication and the field end positions are
        /// relative to the returned array only.
        /// </summary>
        public byte[] SerializeBinVersionSafe()
        {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);			
				return bw.ToArray();
			}
		}
		
		public byte[] SerializeBinVersionSafeZip() {
			using (GBufferWriter bw = new GBufferWriter()){
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		
		/// <summary>
		/// Tagged layout: the class name, the field count, then for each field its numeric key, its
		/// name-and-type key, an int holding the stream position just past the field, and the
		/// payload. A reader that does not know a field jumps to that stored position, so fields
		/// can be added or dropped on either side without misreading the rest.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw) {
			bw.Write("clMap");
			// Must equal the number of field blocks below, because DeserializeBinVersionSafe reads
			// exactly this many headers. Adding or removing a block means changing this number.
			bw.Write(9);
			bw.Write(Utils.GetHash(3657821072684477643L,7170541332885577771L));
			bw.Write(Utils.GetHash("Settings","clMapSettings"));
			// Writes a placeholder for the field's end position and remembers where it is. After
			// the payload the writer seeks back and overwrites it. Example: if PosL is 100 and the
			// Settings payload ends at 140, the int at 100 becomes 140.
			int PosL = bw.Position;
			bw.Write(PosL);
			if (Settings == null) bw.Write (-1); else if (Settings.Static_ObjectID != 0L) {
							bw.Write (-2);
							bw.Write (Settings.Static_ObjectID);
						} else {
							int hID = Settings.HashID;
							bw.Write (hID);
							if (!bw.ContainSavedObject (hID)) {
								bw.AddToSaveObject (hID); 
								// Nested bodies use their tagged form as well, which matches the
								// DeserializeBinVersionSafe calls in the static constructor's
								// readers.
								Settings.SerializeBinVersionSafe (bw);
							} 
						}
			int PosF = bw.Position;
			bw.Position = PosL;
			bw.Write(PosF);
			// Returning to PosF resumes writing after the payload. Without this step the next
			// field header would overwrite the data just written.
			bw.Position = PosF;
			bw.Write(Utils.GetHash(4450454607795543978L,108906676543982651L));
			bw.Write(Utils.GetHash("Noise","clStaticRandom"));
			PosL = bw.Position;
			bw.Write(PosL);
            if (Noise == null) bw.Write (-1); else if (Noise.Static_ObjectID != 0L) {
							bw.Write (-2);
							bw.Write (Noise.Static_ObjectID);
						} else {
							int hID = Noise.HashID;
							bw.Write (hID);
							if (!bw.ContainSavedObject (hID)) {
								bw.AddToSaveObject (hID); 
								Noise.SerializeBinVersionSafe (bw);
							} 
						}
			PosF = bw.Position;
			bw.Position = PosL;
			bw.Write(PosF);
			bw.Position = PosF;
			// Same header, placeholder and back-patch steps as Settings, with the list payload
			// laid out as in SerializeBin.
			bw.Write(Utils.GetHash(6666225624977705859L,8233199136616433080L));
			bw.Write(Utils.GetHash("Biomes","List<clLocation>"));
			PosL = bw.Position;
			bw.Write(PosL);
            if (Biomes == null) bw.Write (-1); else {
				bw.Write (Biomes.Count);
				for (int i = 0; i < Biomes.Count; i++) {
					if (Biomes [i] == null) {
						bw.Write (-1);
					} else if (Biomes [i].Static_ObjectID != 0L) {
					    bw.Write (-2);
						bw.Write (Biomes [i].Static_ObjectID);
				    } else {
						int hID = Biomes [i].HashID; 
						bw.Write (hID);
						if (!bw.ContainSavedObject (hID)) {
							bw.AddToSaveObject (hID); 
							Biomes [i].SerializeBinVersionSafe (bw);
						}
					}
			   	 }
			}
			PosF = bw.Position;
			bw.Position = PosL;
			bw.Write(PosF);
			bw.Position = PosF;
			bw.Write(Utils.GetHash(2288726784554433123L,8233199136616433080L));
			bw.Write(Utils.GetHash("Locations","List<clLocation>"));
			PosL = bw.Position;
			bw.Write(PosL);
			if (Locations == null) bw.Write (-1); else {
				bw.Write (Locations.Count);
				for (int i = 0; i < Locations.Count; i++) {
					if (Locations [i] == null) {
						bw.Write (-1);
					} else if (Locations [i].Static_ObjectID != 0L) {
					    bw.Write (-2);
						bw.Write (Locations [i].Static_ObjectID);
				    } else {
						int hID = Locations [i].HashID; 
						bw.Write (hID);
						if (!bw.ContainSavedObject (hID)) {
							bw.AddToSaveObject (hID); 
							Locations [i].SerializeBinVersionSafe (bw);
						}
					}
			   	 }
			}
			PosF = bw.Position;
			bw.Position = PosL;
			bw.Write(PosF);
			bw.Position = PosF;
			// The numeric pair must stay identical to the one registered for DistantMap in the
			// static constructor, or readers can only find the field through the name key.
			bw.Write(Utils.GetHash(6035721675829446159L,1L));
			bw.Write(Utils.GetHash("DistantMap","int[][]"));
			PosL = bw.Position;
			bw.Write(PosL);
			if (DistantMap == null) bw.Write (-1); else {
				int CountX = DistantMap.Length;
				int CountY = CountX > 0 ? DistantMap[0].Length : 0;
				bw.Write(CountX);
				bw.Write(CountY);
				for (int i = 0; i < CountX; i++) {
					for (int j = 0; j < CountY; j++) {
						bw.Write(DistantMap[i][j]);
					}
				} 
			}
			PosF = bw.Position;
			bw.Position = PosL;
			bw.Write(PosF);
			bw.Position = PosF;
			bw.Write(Utils.GetHash(2432841974927637489L,1L));
			bw.Write(Utils.GetHash("BiomeMap","Dictionary<int,int>"));
			PosL = bw.Position;
			bw.Write(PosL);
			if (BiomeMap == null) bw.Write (-1); else {
				bw.Write(BiomeMap.Count);
				foreach (var pair in BiomeMap){
					bw.Write (pair.Key);
					bw.Write (pair.Value);
				}				
			}
			PosF = bw.Position;
			bw.Position = PosL;
			bw.Write(PosF);
			bw.Position = PosF;
			bw.Write(Utils.GetHash(1424035658883129877L,6972380601636225224L));
			bw.Write(Utils.GetHash("Rivers","clBiomePoints"));
			PosL = bw.Position;
			bw.Write(PosL);
            if (Rivers == null) bw.Write (-1);else if (Rivers.Static_ObjectID != 0L) {
							bw.Write (-2);
							bw.Write (Rivers.Static_ObjectID);
						} else {
							int hID = Rivers.HashID;
							bw.Write (hID);
							if (!bw.ContainSavedObject (hID)) {
								bw.AddToSaveObject (hID); 
								Rivers.SerializeBinVersionSafe (bw);
							} 
						}
			PosF = bw.Position;
			bw.Position = PosL;
			bw.Write(PosF);
			bw.Position = PosF;
			bw.Write(Utils.GetHash(559344530492386976L,6972380601636225224L));
			bw.Write(Utils.GetHash("Roads","clBiomePoints"));
			PosL = bw.Position;
			bw.Write(PosL);
            if (Roads == null) bw.Write (-1);else if (Roads.Static_ObjectID != 0L) {
							bw.Write (-2);
							bw.Write (Roads.Static_ObjectID);
						} else {
							int hID = Roads.HashID;
							bw.Write (hID);
							if (!bw.ContainSavedObject (hID)) {
								bw.AddToSaveObject (hID); 
								Roads.SerializeBinVersionSafe (bw);
							} 
						}
			PosF = bw.Position;
			bw.Position = PosL;
			bw.Write(PosF);
			bw.Position = PosF;
			bw.Write(Utils.GetHash(4972872168523920331L,3L));
			bw.Write(Utils.GetHash("Fog","bool[][]"));
			PosL = bw.Position;
			bw.Write(PosL);
			if (Fog == null) bw.Write (-1); else {
				int CountX = Fog.Length;
				int CountY = CountX > 0 ? Fog[0].Length : 0;
				bw.Write(CountX);
				bw.Write(CountY);
				for (int i = 0; i < CountX; i++) {
					for (int j = 0; j < CountY; j++) {
						bw.Write(Fog[i][j]);
					}
				} 
			}
			// The last back-patch leaves the writer at the end of this map, where an enclosing
			// object's serializer continues with its next field.
			PosF = bw.Position;
			bw.Position = PosL;
			bw.Write(PosF);
			bw.Position = PosF;
		}

        /// <summary>
        /// A missing file is ignored: no exception is raised and the fields keep their current
        /// values.
        /// </summary>
        public void DeserializeFromBinFile(String fileName)
        {
			if (System.IO.File.Exists(fileName)) {
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}

        public void DeserializeFromBinFileZip(String fileName)
        {
			if (System.IO.File.Exists(fileName)) {
				DeserializeBin(Utils.DecompressData (System.IO.File.ReadAllBytes(fileName)));
			}
		}
		
		/// <summary>
		/// Skips the class name string that SerializeBin writes first, then overwrites this
		/// instance's fields from the rest.
		/// </summary>
		public void DeserializeBin(byte[] data) {
			using (GBufferReader br = new GBufferReader(data, 0)) {
				br.ReadString();
				DeserializeBin(br);
			}
        }
		
		public void DeserializeBinZip(byte[] data) {
		    byte[] DestData = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(DestData, 0)) {
				br.ReadString();
				DeserializeBin(br);
			}
        }
		
		/// <summary>
		/// Reads the SerializeBin layout without the class name, which the caller must already have
		/// consumed. Each block replaces its field: -1 gives null, and the counts read give the
		/// sizes of the new lists and arrays.
		/// </summary>
		public void DeserializeBin(GBufferReader br) {
			int type = 0;
			// countSA is reused as the element count or row count for each collection block in
			// turn.
			int countSA=0;
			type = br.ReadInt32();
             if (type == -1) Settings = null; else if (type == -2){
							long lType = br.ReadInt64();
							if ((lType != 0L) && (ClassCreator.StaticObjects.ContainsKey(lType))) Settings = (clMapSettings)ClassCreator.StaticObjects[lType]; else Settings = null;
						} else if (br.ContainReadObject(type)) Settings = (clMapSettings)br.GetReadObject(type);  else {
							// Nested bodies are read with their fixed-order DeserializeBin,
							// matching the SerializeBin recursion on the write side.
							Settings = ClassCreator.Create(br.ReadString()) as clMapSettings;
							if (Settings != null) {
								br.AddToReadObject(type, Settings);
								Settings.DeserializeBin(br);
							}
						}
            type = br.ReadInt32();
             if (type == -1) Noise = null; else if (type == -2){
							long lType = br.ReadInt64();
							if ((lType != 0L) && (ClassCreator.StaticObjects.ContainsKey(lType))) Noise = (clStaticRandom)ClassCreator.StaticObjects[lType]; else Noise = null;
						} else if (br.ContainReadObject(type)) Noise = (clStaticRandom)br.GetReadObject(type);  else {
							Noise = ClassCreator.Create(br.ReadString()) as clStaticRandom;
							if (Noise != null) {
								br.AddToReadObject(type, Noise);
								Noise.DeserializeBin(br);
							}
						}
countSA = br.ReadInt32();
			if (countSA == -1) Biomes = null; else {
				// A new list replaces any existing one, so elements present before the call are
				// not merged with those read.
				Biomes = new List<clLocation>();
				for (int i = 0; i < countSA; i++) {
					type = br.ReadInt32();
					if (type == -1) Biomes.Add(null);
					else if (type == -2){
							long lType = br.ReadInt64();
							if ((lType != 0L) && (ClassCreator.StaticObjects.ContainsKey(lType))) Biomes.Add((clLocation)ClassCreator.StaticObjects[lType]); else Biomes.Add(null);
						}
					else if (br.ContainReadObject(type)) Biomes.Add((clLocation)br.GetReadObject(type));
					else {
						clLocation Obj = ClassCreator.Create(br.ReadString()) as clLocation;
						if (Obj != null) {
							br.AddToReadObject(type, Obj);
							Obj.DeserializeBin(br);
						}
						Biomes.Add(Obj);
					}
				}
			}
countSA = br.ReadInt32();
			if (countSA == -1) Locations = null; else {
				Locations = new List<clLocation>();
				for (int i = 0; i < countSA; i++) {
					type = br.ReadInt32();
					if (type == -1) Locations.Add(null);
					else if (type == -2){
							long lType = br.ReadInt64();
							if ((lType != 0L) && (ClassCreator.StaticObjects.ContainsKey(lType))) Locations.Add((clLocation)ClassCreator.StaticObjects[lType]); else Locations.Add(null);
						}
					else if (br.ContainReadObject(type)) Locations.Add((clLocation)br.GetReadObject(type));
					else {
						clLocation Obj = ClassCreator.Create(br.ReadString()) as clLocation;
						if (Obj != null) {
							br.AddToReadObject(type, Obj);
							Obj.DeserializeBin(br);
						}
						Locations.Add(Obj);
					}
				}
			}
			countSA = br.ReadInt32();
			if (countSA == -1) DistantMap = null; else {
				// One column count applies to all rows, matching the writer's use of row 0's
				// length.
				int Y = br.ReadInt32();
				DistantMap = new int[countSA][];
				for (int i = 0; i < countSA; i++) {
					DistantMap[i] = new int[Y];
					for (int j = 0; j < Y; j++) {
						DistantMap[i][j] = br.ReadInt32();
					}
				}
			}
			countSA = br.ReadInt32();
			if (countSA == -1) BiomeMap = null; else {
				BiomeMap = new Dictionary <int, int>();
				for (int i = 0; i < countSA; i++) {
					int key = br.ReadInt32();
					int val = br.ReadInt32();
					// The indexer is used rather than Add, so a repeated key keeps the value read
					// last instead of throwing.
					BiomeMap[key] = val;
				}
			}
            type = br.ReadInt32();
             if (type == -1) Rivers = null; else if (type == -2){
							long lType = br.ReadInt64();
							if ((lType != 0L) && (ClassCreator.StaticObjects.ContainsKey(lType))) Rivers = (clBiomePoints)ClassCreator.StaticObjects[lType]; else Rivers = null;
						} else if (br.ContainReadObject(type)) Rivers = (clBiomePoints)br.GetReadObject(type);  else {
							Rivers = ClassCreator.Create(br.ReadString()) as clBiomePoints;
							if (Rivers != null) {
								br.AddToReadObject(type, Rivers);
								Rivers.DeserializeBin(br);
							}
						}
            type = br.ReadInt32();
             if (type == -1) Roads = null; else if (type == -2){
							long lType = br.ReadInt64();
							if ((lType != 0L) && (ClassCreator.StaticObjects.ContainsKey(lType))) Roads = (clBiomePoints)ClassCreator.StaticObjects[lType]; else Roads = null;
						} else if (br.ContainReadObject(type)) Roads = (clBiomePoints)br.GetReadObject(type);  else {
							Roads = ClassCreator.Create(br.ReadString()) as clBiomePoints;
							if (Roads != null) {
								br.AddToReadObject(type, Roads);
								Roads.DeserializeBin(br);
							}
						}
			countSA = br.ReadInt32();
			if (countSA == -1) Fog = null; else {
				int Y = br.ReadInt32();
				Fog = new bool[countSA][];
				for (int i = 0; i < countSA; i++) {
					Fog[i] = new bool[Y];
					for (int j = 0; j < Y; j++) {
						Fog[i][j] = br.ReadBool();
					}
				}
			}
       }
		
		/// <summary>
		/// Builds a new map (raising OnObjectCreated) and fills it from data after skipping the
		/// leading class name.
		/// </summary>
		public static clMap DeserializeObject(byte[] data) {
			using (GBufferReader br = new GBufferReader(data, 0)) {
				br.ReadString();
				return DeserializeObject(br);
			}
        }
		
		/// <summary>
		/// The reader must already be positioned past the class name, as
		/// DeserializeBin(GBufferReader) expects.
		/// </summary>
		public static clMap DeserializeObject(GBufferReader br) {
			clMap obj = new clMap();
			obj.DeserializeBin(br);
			return obj;
        }

        /// <summary>
        /// Reads the field count, then that many tagged fields. Any exception stops the loop,
        /// passes its message to Error.AddError and makes the result false. Fields read before the
        /// failure keep their new values; the rest keep their old ones.
        /// </summary>
        public Boolean DeserializeBinVersionSafe(GBufferReader br)
        {
			Boolean Res = true;
			try{
				int countSA = br.ReadInt32();
				for (int i = 0; i < countSA; i++) {
					DeserializeFieldVersionSafe(br);
				}
			}catch(Exception e){
				Res = false;
				Error.AddError(e.Message, "");
			}
			return Res;
        }

		/// <summary>
		/// Reads one field header: the primary key, the name-and-type key, and the end position. A
		/// known key runs its reader, which leaves the stream just past the payload. A field
		/// unknown under both keys is logged twice and skipped by seeking to the stored end, which
		/// lines the stream up with the next header.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br) { 
			string hash = br.ReadString();
			string hashName = br.ReadString();
			int oldP = br.ReadInt32();
			// A field found by key is read in full and the stored end position is not used, so the
			// reader must consume exactly what the writer produced.
			if(ReadField.ContainsKey(hash)) ReadField[hash](br, this);
			else { 
				Error.AddError("DeserializeBinVersionSafe: HashID clMap."+hashName+" not found. Try load by hashName...", "");
				// The fallback runs after the first error is logged, so even a successful fallback
				// leaves one error entry behind.
				if(ReadField.ContainsKey(hashName))ReadField[hashName](br, this);
				else {
					Error.AddError("DeserializeBinVersionSafe: HashName clMap."+hashName+" not found. Goto next field.", "");
					// Example: a stream carrying a field this class lacks logs both errors, jumps
					// to the position stored in its header, and the loop continues with the next
					// field.
					br.Position = oldP;
				}
			}
		}


        /// <summary>
        /// The compressed file is read whole, decompressed, and passed to the byte overload; a
        /// missing file is ignored.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(String fileName)
        {
			if (System.IO.File.Exists(fileName)) {
				DeserializeBinVersionSafe(Utils.DecompressData (System.IO.File.ReadAllBytes(fileName)));
			}
		}
		
        public void DeserializeFromBinFileVersionSafe(String fileName)
        {
			if (System.IO.File.Exists(fileName)) {
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
			}
		}
		
		/// <summary>
		/// The bool result of the tagged read is dropped here, so failures show only through the
		/// entries made in Error.
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data) {
			using (GBufferReader br = new GBufferReader(data, 0)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
        }
		
		public void DeserializeBinVersionSafeZip(byte[] data) {
		    byte[] DestData = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(DestData, 0)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
        }
		
		public static clMap DeserializeObjectVersionSafe(byte[] data) {
			using (GBufferReader br = new GBufferReader(data, 0)) {
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
        }
		
		/// <summary>
		/// The new map is returned even when reading failed, holding whichever fields were read
		/// before the failure.
		/// </summary>
		public static clMap DeserializeObjectVersionSafe(GBufferReader br) {
			clMap obj = new clMap();
			obj.DeserializeBinVersionSafe(br);
			return obj;
        }

        /// <summary>
        /// Adds to pc one progress step for each item Save(FileStringSaver, ...) writes for this
        /// map. That is one step each for the opening and closing items and one per reference item.
        /// A collection adds one for its opening item, one per count, one per element or cell, and
        /// one for its end. Nested objects not yet in pc.ObjSet are added to it and counted by
        /// their own CalcMaxSize, as Save recurses only once per object.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc) {
            pc.MaxValue ++;
            if (Settings != null) {
                // A static nested object is written by Save as a single item carrying its ID,
                // hence one step.
                if (Settings.clMapSettings_ObjectID != 0L) {
                    pc.IncMax(1);
                }else{
                    if (!pc.ObjSet.Contains(Settings.GetHashCode())) {
						pc.ObjSet.Add(Settings.GetHashCode());
                    	Settings.CalcMaxSize(pc);
					}else pc.IncMax(1);
				}
			}
            if (Noise != null) {
                if (Noise.clStaticRandom_ObjectID != 0L) {
                    pc.IncMax(1);
                }else{
                    if (!pc.ObjSet.Contains(Noise.GetHashCode())) {
						pc.ObjSet.Add(Noise.GetHashCode());
                    	Noise.CalcMaxSize(pc);
					}else pc.IncMax(1);
				}
			}
			// The two steps match the list's opening item and its Count item; the step after the
			// loop matches the list's end item.
			if (Biomes != null) {
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Biomes.Count; i++) {
					if (Biomes [i] != null) {
						if (Biomes [i].clLocation_ObjectID != 0L) {
							pc.IncMax(1);
						}else{
							if (!pc.ObjSet.Contains(Biomes[i].GetHashCode())) {
								pc.ObjSet.Add(Biomes[i].GetHashCode());
								Biomes[i].CalcMaxSize(pc);
							}else pc.IncMax(1);
						}
					}else pc.IncMax(1);
			   	 }
				pc.IncMax(1);
			}
			if (Locations != null) {
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Locations.Count; i++) {
					if (Locations [i] != null) {
						if (Locations [i].clLocation_ObjectID != 0L) {
							pc.IncMax(1);
						}else{
							if (!pc.ObjSet.Contains(Locations[i].GetHashCode())) {
								pc.ObjSet.Add(Locations[i].GetHashCode());
								Locations[i].CalcMaxSize(pc);
							}else pc.IncMax(1);
						}
					}else pc.IncMax(1);
			   	 }
				pc.IncMax(1);
			}
			// Example: a 3x4 DistantMap adds 1 + 2 + 12 + 1 = 16 steps, matching its opening item,
			// the CountX and CountY items, the 12 cells and the end item.
			if (DistantMap != null) {
				pc.IncMax(1);
				int CountX = DistantMap.Length;
				int CountY = CountX > 0 ? DistantMap[0].Length : 0;
				pc.IncMax(2);
				for (int i = 0; i < CountX; i++) {
					for (int j = 0; j < CountY; j++) {
						pc.IncMax(1);
					}
				} 
				pc.IncMax(1);
			}
			if (BiomeMap != null) {
				pc.IncMax(1);
				pc.IncMax(1);
				int count = 0;
				foreach (var pair in BiomeMap){
					 pc.IncMax(1);
					 count++;
				}
				pc.IncMax(1);
			}
            if (Rivers != null) {
                if (Rivers.clBiomePoints_ObjectID != 0L) {
                    pc.IncMax(1);
                }else{
                    if (!pc.ObjSet.Contains(Rivers.GetHashCode())) {
						pc.ObjSet.Add(Rivers.GetHashCode());
                    	Rivers.CalcMaxSize(pc);
					}else pc.IncMax(1);
				}
			}
            if (Roads != null) {
                if (Roads.clBiomePoints_ObjectID != 0L) {
                    pc.IncMax(1);
                }else{
                    if (!pc.ObjSet.Contains(Roads.GetHashCode())) {
						pc.ObjSet.Add(Roads.GetHashCode());
                    	Roads.CalcMaxSize(pc);
					}else pc.IncMax(1);
				}
			}
			if (Fog != null) {
				pc.IncMax(1);
				int CountX = Fog.Length;
				int CountY = CountX > 0 ? Fog[0].Length : 0;
				pc.IncMax(2);
				for (int i = 0; i < CountX; i++) {
					for (int j = 0; j < CountY; j++) {
						pc.IncMax(1);
					}
				} 
				pc.IncMax(1);
			}
		    pc.MaxValue ++;
        }

        /// <summary>
        /// With a ProgressCalc, the total is computed before any item is written, so progress runs
        /// against a known maximum. The items are built in memory and written to the file in one
        /// call.
        /// </summary>
        public void Save(String fileName,  ProgressCalc prg = null)
        {
			if (prg != null) CalcMaxSize(prg);
			Byte[] Data = null;
			using (FileStringSaver fss = new FileStringSaver (prg)) {
				// The root item uses this class's literal as its FieldID and ClassID and the
				// unsigned HashID as its Hash.
				Save(fss, "clMap", "234330E263423D3A", ((uint) GetHashCode()).ToString());
				Data = fss.ToArray();
			}
            System.IO.File.WriteAllBytes(fileName, Data);
        }
        /// <summary>
        /// Same items as Save, but the FileStringSaver is given the file name and writes it itself.
        /// </summary>
        public void SaveStr(String fileName, ProgressCalc prg = null)
        {
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fss = new FileStringSaver (fileName, prg)) {
				Save(fss, "clMap", "234330E263423D3A", ((uint) GetHashCode()).ToString());
			}
        }
        /// <summary>
        /// Writes this map as an opening item, an item group for each non-null field, and an end
        /// item carrying objID. Null fields write nothing, and Load leaves absent fields as they
        /// are rather than clearing them.
        /// </summary>
        public void Save(FileStringSaver fs, String objName, String objID, String objHash, String key = "")
        {
        
			// An empty objID is used for list elements. Their opening item then has no FieldID or
			// ClassID, and Load's list loop reads them by position instead.
			if (objID != "") fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "234330E263423D3A", FieldID = objID, KeyValue = key, Hash = objHash}); 
				else fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});
			// A static object becomes one 'P' item carrying StaticID. Any other object is written
			// in full under its hash the first time, and as a 'P' item carrying only the hash on
			// each repeat. Load resolves in the same order: StaticID first, then a known hash,
			// then a body.
			if (Settings != null) {
                if (Settings.clMapSettings_ObjectID != 0L) {
                    fs.Write(new FSItem('P'){Name = "Settings", ClassID = "6382E159E1E6A02B", FieldType = "Class", FieldID = "32C330E2B94BECCB",StaticID = Settings.clMapSettings_ObjectID.ToString()});
                }else{
                    // fs.ObjSet records the hashes already written in this save, so each shared
                    // instance is written in full once and repeats become links.
                    if (!fs.ObjSet.Contains(Settings.GetHashCode())) {
						fs.ObjSet.Add(Settings.GetHashCode());
                    	Settings.Save(fs, "Settings", "32C330E2B94BECCB", ((uint) Settings.GetHashCode()).ToString());
					}else fs.Write(new FSItem('P'){Name = "Settings", Hash = ((uint) Settings.GetHashCode()).ToString(), ClassID = "6382E159E1E6A02B", FieldType = "Class", FieldID = "32C330E2B94BECCB"});
				}
			}
            if (Noise != null) {
                if (Noise.clStaticRandom_ObjectID != 0L) {
                    fs.Write(new FSItem('P'){Name = "Noise", ClassID = "0182EA0B99128C3B", FieldType = "Class", FieldID = "3DC330E2E2A75FAA",StaticID = Noise.clStaticRandom_ObjectID.ToString()});
                }else{
                    if (!fs.ObjSet.Contains(Noise.GetHashCode())) {
						fs.ObjSet.Add(Noise.GetHashCode());
                    	Noise.Save(fs, "Noise", "3DC330E2E2A75FAA", ((uint) Noise.GetHashCode()).ToString());
					}else fs.Write(new FSItem('P'){Name = "Noise", Hash = ((uint) Noise.GetHashCode()).ToString(), ClassID = "0182EA0B99128C3B", FieldType = "Class", FieldID = "3DC330E2E2A75FAA"});
				}
			}
			if (Biomes != null) {
				// Load accepts the list only when this ListType, FieldType and ClassID come back
				// unchanged. Otherwise it skips to the item that ends this FieldID.
				fs.Write(new FSItem('O'){Name = "Biomes", FieldID = "5C8330E301670B83", ListType = "List", FieldType = "Class", ClassID = "724232FE4F1345B8", Hash = ((uint)Biomes.GetHashCode()).ToString()} );
				fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value = Biomes.Count.ToString()});
				for (int i = 0; i < Biomes.Count; i++) {
					if (Biomes [i] != null) {
						if (Biomes [i].clLocation_ObjectID != 0L) {
						    fs.Write(new FSItem('P'){Name = "Biomes[" + i + "]", StaticID = Biomes [i].clLocation_ObjectID.ToString()});
						}else {
							if (!fs.ObjSet.Contains(Biomes[i].GetHashCode())) {
							   fs.ObjSet.Add(Biomes[i].GetHashCode());
							   Biomes[i].Save(fs, "Biomes["+i+"]", "", ((uint) Biomes[i].GetHashCode()).ToString());
							} else fs.Write(new FSItem('P'){Name = "Biomes[" + i + "]", Hash = ((uint) Biomes[i].GetHashCode()).ToString()});
						}
					} else fs.Write(new FSItem('P'){Name = "Biomes[" + i + "]", Value = "null"});
			   	 }
				fs.Write(new FSItem('E'){Name = "Biomes", FieldID = "5C8330E301670B83"});
			}
			if (Locations != null) {
				fs.Write(new FSItem('O'){Name = "Locations", FieldID = "1FC330E26549FA63", ListType = "List", FieldType = "Class", ClassID = "724232FE4F1345B8", Hash = ((uint)Locations.GetHashCode()).ToString()} );
				fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value = Locations.Count.ToString()});
				for (int i = 0; i < Locations.Count; i++) {
					if (Locations [i] != null) {
						if (Locations [i].clLocation_ObjectID != 0L) {
						    fs.Write(new FSItem('P'){Name = "Locations[" + i + "]", StaticID = Locations [i].clLocation_ObjectID.ToString()});
						}else {
							if (!fs.ObjSet.Contains(Locations[i].GetHashCode())) {
							   fs.ObjSet.Add(Locations[i].GetHashCode());
							   Locations[i].Save(fs, "Locations["+i+"]", "", ((uint) Locations[i].GetHashCode()).ToString());
							} else fs.Write(new FSItem('P'){Name = "Locations[" + i + "]", Hash = ((uint) Locations[i].GetHashCode()).ToString()});
						}
					} else fs.Write(new FSItem('P'){Name = "Locations[" + i + "]", Value = "null"});
			   	 }
				fs.Write(new FSItem('E'){Name = "Locations", FieldID = "1FC330E26549FA63"});
			}
			if (DistantMap != null) {
				// The cells follow as one 'P' item each, named by their indexes, with every row
				// written at row 0's length.
				fs.Write(new FSItem('O'){Name = "DistantMap", FieldID = "53C330E2B2F0860F", ListType = "Array1_1", FieldType = "Int", Hash = ((uint)DistantMap.GetHashCode()).ToString()} );
				int CountX = DistantMap.Length;
				int CountY = CountX > 0 ? DistantMap[0].Length : 0;
				fs.Write(new FSItem('P'){Name = "CountX", FieldType = "Int", Value = CountX.ToString()});
				fs.Write(new FSItem('P'){Name = "CountY", FieldType = "Int", Value = CountY.ToString()});
				for (int i = 0; i < CountX; i++) {
					for (int j = 0; j < CountY; j++) {
						fs.Write(new FSItem('P'){Name = "DistantMap[" + i + "][" + j + "]", Value = DistantMap[i][j].ToString()});
					}
				} 
				fs.Write(new FSItem('E'){Name = "DistantMap", FieldID = "53C330E2B2F0860F"});
			}
			if (BiomeMap != null) {
				fs.Write(new FSItem('O'){Name = "BiomeMap", FieldID = "21C330E2EE38BBF1", ListType = "Dict", FieldType = "Int", Hash = ((uint)BiomeMap.GetHashCode()).ToString()} );
				fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value = BiomeMap.Count.ToString()});
				int count = 0;
				foreach (var pair in BiomeMap){
					// The key goes in KeyValue and the value in Value; the index in the item name
					// is only a running counter.
					fs.Write(new FSItem('P'){Name = "BiomeMap[" + count + "]", Value = pair.Value.ToString(), KeyValue = pair.Key.ToString().ToString()});
					count++;
				}
				fs.Write(new FSItem('E'){Name = "BiomeMap", FieldID = "21C330E2EE38BBF1"});
			}
            if (Rivers != null) {
                if (Rivers.clBiomePoints_ObjectID != 0L) {
                    fs.Write(new FSItem('P'){Name = "Rivers", ClassID = "60C2DF37475A00C8", FieldType = "Class", FieldID = "13C330E30B37E215",StaticID = Rivers.clBiomePoints_ObjectID.ToString()});
                }else{
                    if (!fs.ObjSet.Contains(Rivers.GetHashCode())) {
						fs.ObjSet.Add(Rivers.GetHashCode());
                    	Rivers.Save(fs, "Rivers", "13C330E30B37E215", ((uint) Rivers.GetHashCode()).ToString());
					}else fs.Write(new FSItem('P'){Name = "Rivers", Hash = ((uint) Rivers.GetHashCode()).ToString(), ClassID = "60C2DF37475A00C8", FieldType = "Class", FieldID = "13C330E30B37E215"});
				}
			}
            if (Roads != null) {
                if (Roads.clBiomePoints_ObjectID != 0L) {
                    fs.Write(new FSItem('P'){Name = "Roads", ClassID = "60C2DF37475A00C8", FieldType = "Class", FieldID = "07C330E30F0E6EA0",StaticID = Roads.clBiomePoints_ObjectID.ToString()});
                }else{
                    if (!fs.ObjSet.Contains(Roads.GetHashCode())) {
						fs.ObjSet.Add(Roads.GetHashCode());
                    	Roads.Save(fs, "Roads", "07C330E30F0E6EA0", ((uint) Roads.GetHashCode()).ToString());
					}else fs.Write(new FSItem('P'){Name = "Roads", Hash = ((uint) Roads.GetHashCode()).ToString(), ClassID = "60C2DF37475A00C8", FieldType = "Class", FieldID = "07C330E30F0E6EA0"});
				}
			}
			if (Fog != null) {
				fs.Write(new FSItem('O'){Name = "Fog", FieldID = "450330E3CE4B73CB", ListType = "Array1_1", FieldType = "Bool", Hash = ((uint)Fog.GetHashCode()).ToString()} );
				int CountX = Fog.Length;
				int CountY = CountX > 0 ? Fog[0].Length : 0;
				fs.Write(new FSItem('P'){Name = "CountX", FieldType = "Int", Value = CountX.ToString()});
				fs.Write(new FSItem('P'){Name = "CountY", FieldType = "Int", Value = CountY.ToString()});
				for (int i = 0; i < CountX; i++) {
					for (int j = 0; j < CountY; j++) {
						fs.Write(new FSItem('P'){Name = "Fog[" + i + "][" + j + "]", Value = Fog[i][j].ToString()});
					}
				} 
				fs.Write(new FSItem('E'){Name = "Fog", FieldID = "450330E3CE4B73CB"});
			}
			// The end item carries objID as its FieldID. An enclosing Load uses it to recognise
			// where this field ends, and this map's own Load stops on it.
			fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
        }

        /// <summary>
        /// A missing file is ignored. Otherwise the bytes are read whole and handed to a
        /// FileStringLoader.
        /// </summary>
        public void Load(String fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName)) {
			    var Data = System.IO.File.ReadAllBytes(fileName);
			    using (FileStringLoader fsr = new FileStringLoader (Data, prg)) {
				    Load(fsr);
			    }
            }
        }
        /// <summary>
        /// Like Load(fileName, prg), but the loader is given the file name and reads the file
        /// itself.
        /// </summary>
        public void LoadStr(String fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName)) {
			    using (FileStringLoader fsr = new FileStringLoader (fileName, prg)) {
				    Load(fsr);
			    }
            }
        }
        /// <summary>
        /// Reads items until this object's end item, dispatching each one by FieldID. Nested
        /// objects consume their own items up to and including their end item, so the first 'E'
        /// this loop sees closes this map. Items with an unrecognised FieldID are passed over one
        /// at a time, and fields absent from the stream keep their current values.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while(!sr.EndFile) {
				var tag = sr.Read();
				if (tag.Mode == 'E') return;
				switch(tag.FieldID) { 
					case "32C330E2B94BECCB":
						// The field is loaded only when its FieldType and ClassID match those Save
						// writes; otherwise the else branch skips to this field's end item.
						if ((tag.FieldType == "Class") && (tag.ClassID == "6382E159E1E6A02B")) {
							if ((tag.Mode == 'E') && (tag.FieldID ==  "32C330E2B94BECCB" )) {//LoadEnd
								
							} else {
								long I = 0L;
								uint H = 0;
								clMapSettings Obj = null;
								// Resolution order: a nonzero StaticID registered in
								// ClassCreator.StaticObjects wins, then a nonzero hash this loader
								// has already met. Otherwise, for an object item, a new instance
								// is created and loaded. Example: a repeat written as 'P' with
								// Hash "123" resolves to sr.Objects[123]; a 'P' item with neither
								// a known ID nor a known hash leaves the field null.
								if (!String.IsNullOrEmpty(tag.StaticID) && (tag.StaticID != "0")) long.TryParse(tag.StaticID, out I);
								if ((I != 0L) && (ClassCreator.StaticObjects.ContainsKey(I))) Obj = (clMapSettings)ClassCreator.StaticObjects[I]; else {
									if (!String.IsNullOrEmpty(tag.Hash) && (tag.Hash != "0")) uint.TryParse(tag.Hash, out H);
									if ((H != 0) && (sr.Exists(H))) Obj = (clMapSettings)sr.Objects[H]; else {
										if (tag.Mode != 'P') {
											Obj = new clMapSettings();
											// Registering before Obj.Load lets references back to
											// this hash from inside the body resolve to the
											// instance still being built.
											if (H != 0) sr.Objects[H] = Obj;
											Obj.Load(sr);
										}
									}
								}
								Settings = Obj;
							}
						} else {
							// Skips forward to this field's end item or the end of input when the
							// type tags do not match, so the outer loop resumes after the whole
							// field.
							if ((tag.Mode != 'E') || ((tag.Mode == 'E') && (tag.FieldID != "32C330E2B94BECCB"))) {
								do {
									tag = sr.Read();
								} while (!(((tag.Mode == 'E') && (tag.FieldID == "32C330E2B94BECCB" )) || (sr.EndFile)));
							} 
						}
						break;
					case "3DC330E2E2A75FAA":
						if ((tag.FieldType == "Class") && (tag.ClassID == "0182EA0B99128C3B")) {
							if ((tag.Mode == 'E') && (tag.FieldID ==  "3DC330E2E2A75FAA" )) {//LoadEnd
								
							} else {
								long I = 0L;
								uint H = 0;
								clStaticRandom Obj = null;
								if (!String.IsNullOrEmpty(tag.StaticID) && (tag.StaticID != "0")) long.TryParse(tag.StaticID, out I);
								if ((I != 0L) && (ClassCreator.StaticObjects.ContainsKey(I))) Obj = (clStaticRandom)ClassCreator.StaticObjects[I]; else {
									if (!String.IsNullOrEmpty(tag.Hash) && (tag.Hash != "0")) uint.TryParse(tag.Hash, out H);
									if ((H != 0) && (sr.Exists(H))) Obj = (clStaticRandom)sr.Objects[H]; else {
										if (tag.Mode != 'P') {
											Obj = new clStaticRandom();
											if (H != 0) sr.Objects[H] = Obj;
											Obj.Load(sr);
										}
									}
								}
								Noise = Obj;
							}
						} else {
							if ((tag.Mode != 'E') || ((tag.Mode == 'E') && (tag.FieldID != "3DC330E2E2A75FAA"))) {
								do {
									tag = sr.Read();
								} while (!(((tag.Mode == 'E') && (tag.FieldID == "3DC330E2E2A75FAA" )) || (sr.EndFile)));
							} 
						}
						break;
					case "5C8330E301670B83":
						var tag1 =tag;
						// The item after the list's opening item is its Count. The list is
						// pre-filled with CountFor nulls so each index can be assigned directly,
						// and indexes never reached stay null.
						if ((tag.ListType == "List") && (tag.FieldType == "Class") && (tag.ClassID == "724232FE4F1345B8")) {
							tag1 = sr.Read();
							int CountFor;
							int.TryParse(tag1.Value, out CountFor);
							Biomes = new List <clLocation>(new clLocation[CountFor]);
							for (int i = 0; i < CountFor; i++) {
								tag1 = sr.Read();
								// An early end item stops the list when the stream holds fewer
								// elements than its Count said.
								if ((tag1.Mode == 'E') && (tag1.FieldID == "5C8330E301670B83" )) { //ListEnd
									break;
								};
								{
									long I = 0L;
									uint H = 0;
									clLocation Obj = null;
									if (!String.IsNullOrEmpty(tag1.StaticID) && (tag1.StaticID != "0")) long.TryParse(tag1.StaticID, out I);
									if ((I != 0L) && (ClassCreator.StaticObjects.ContainsKey(I))) Obj = (clLocation)ClassCreator.StaticObjects[I]; else {
										if (!String.IsNullOrEmpty(tag1.Hash) && (tag1.Hash != "0")) uint.TryParse(tag1.Hash, out H);
										if ((H != 0) && (sr.Exists(H))) Obj = (clLocation)sr.Objects[H]; else {
											// A 'P' element written for a null entry has no
											// StaticID or Hash, so it is left null here, matching
											// Save's encoding of null entries.
											if (tag1.Mode != 'P') {
												Obj = new clLocation();
												if (H != 0) sr.Objects[H] = Obj;
												Obj.Load(sr);
											}
										}
									}
									Biomes[i] = Obj;
								}
							}
						}
						// After a full loop, tag1 is the last element's item rather than the
						// list's end item, so reading continues until the end item. A list whose
						// tags did not match is skipped the same way; if the loop stopped on the
						// end item, nothing more is read.
						if ((tag1.Mode != 'E') || ((tag1.Mode == 'E') && (tag1.FieldID != "5C8330E301670B83"))) {
							do {
								tag1 = sr.Read();
							} while (!(((tag1.Mode == 'E') && (tag1.FieldID == "5C8330E301670B83" )) || sr.EndFile));
						} 
						break;
					case "1FC330E26549FA63":
						tag1 =tag;
						if ((tag.ListType == "List") && (tag.FieldType == "Class") && (tag.ClassID == "724232FE4F1345B8")) {
							tag1 = sr.Read();
							int CountFor;
							int.TryParse(tag1.Value, out CountFor);
							Locations = new List <clLocation>(new clLocation[CountFor]);
							for (int i = 0; i < CountFor; i++) {
								tag1 = sr.Read();
								if ((tag1.Mode == 'E') && (tag1.FieldID == "1FC330E26549FA63" )) { //ListEnd
									break;
								};
								{
									long I = 0L;
									uint H = 0;
									clLocation Obj = null;
									if (!String.IsNullOrEmpty(tag1.StaticID) && (tag1.StaticID != "0")) long.TryParse(tag1.StaticID, out I);
									if ((I != 0L) && (ClassCreator.StaticObjects.ContainsKey(I))) Obj = (clLocation)ClassCreator.StaticObjects[I]; else {
										if (!String.IsNullOrEmpty(tag1.Hash) && (tag1.Hash != "0")) uint.TryParse(tag1.Hash, out H);
										if ((H != 0) && (sr.Exists(H))) Obj = (clLocation)sr.Objects[H]; else {
											if (tag1.Mode != 'P') {
												Obj = new clLocation();
												if (H != 0) sr.Objects[H] = Obj;
												Obj.Load(sr);
											}
										}
									}
									Locations[i] = Obj;
								}
							}
						}
						if ((tag1.Mode != 'E') || ((tag1.Mode == 'E') && (tag1.FieldID != "1FC330E26549FA63"))) {
							do {
								tag1 = sr.Read();
							} while (!(((tag1.Mode == 'E') && (tag1.FieldID == "1FC330E26549FA63" )) || sr.EndFile));
						} 
						break;
					case "53C330E2B2F0860F":
						// Two items give CountX and CountY, then the cells come row by row. A
						// count that fails to parse leaves 0, which gives an empty grid.
						if ((tag.ListType == "Array1_1") && (tag.FieldType == "Int")) {
							tag = sr.Read();
							int CountX;
							int.TryParse(tag.Value, out CountX);
							tag = sr.Read();
							int CountY;
							int.TryParse(tag.Value, out CountY);
							DistantMap = new int[CountX][];
							for (int i = 0; i < CountX; i++) {
								DistantMap[i] = new int[CountY];
								for (int j = 0; j < CountY; j++) {
									tag = sr.Read();
									if ((tag.Mode == 'E') && (tag.FieldID == "53C330E2B2F0860F")) {//ArrayEnd
										break;
									}
									DistantMap[i][j] = tag.AsInt();
								}
							}
						}
						// This leaves the stream just past the array's end item, whether the array
						// was read or its tags did not match.
						if ((tag.Mode != 'E') || ((tag.Mode == 'E') && (tag.FieldID != "53C330E2B2F0860F"))) {
							do {
								tag = sr.Read();
							} while (!(((tag.Mode == 'E') && (tag.FieldID == "53C330E2B2F0860F")) || sr.EndFile));
						} 
						break;
					case "21C330E2EE38BBF1":
						// Dictionary items are read only when the tags match those Save writes for
						// BiomeMap; the Count item sizes the new dictionary.
						if ((tag.FieldType == "Int") && (tag.ListType == "Dict")) {
							tag = sr.Read();
							int CountFor;
							int.TryParse(tag.Value, out CountFor);
							BiomeMap = new Dictionary <int,int>(CountFor);
							for (int i = 0; i < CountFor; i++) {
								tag = sr.Read();
								if ((tag.Mode == 'E') && (tag.FieldID == "21C330E2EE38BBF1")) {//ArrayEnd
									break;
								}
								// The indexer overwrites, so a key repeated in the stream keeps
								// the value read last.
								BiomeMap[tag.KeyAsInt()] = tag.AsInt();
							}
						}
						if ((tag.Mode != 'E') || ((tag.Mode == 'E') && (tag.FieldID != "21C330E2EE38BBF1"))) {
							do {
								tag = sr.Read();
							} while (!(((tag.Mode == 'E') && (tag.FieldID == "21C330E2EE38BBF1" )) || (sr.EndFile)));
						} 
						break;
					case "13C330E30B37E215":
						// Rivers uses the same resolution order as Settings, cast to
						// clBiomePoints.
						if ((tag.FieldType == "Class") && (tag.ClassID == "60C2DF37475A00C8")) {
							if ((tag.Mode == 'E') && (tag.FieldID ==  "13C330E30B37E215" )) {//LoadEnd
								
							} else {
								long I = 0L;
								uint H = 0;
								clBiomePoints Obj = null;
								if (!String.IsNullOrEmpty(tag.StaticID) && (tag.StaticID != "0")) long.TryParse(tag.StaticID, out I);
								if ((I != 0L) && (ClassCreator.StaticObjects.ContainsKey(I))) Obj = (clBiomePoints)ClassCreator.StaticObjects[I]; else {
									if (!String.IsNullOrEmpty(tag.Hash) && (tag.Hash != "0")) uint.TryParse(tag.Hash, out H);
									if ((H != 0) && (sr.Exists(H))) Obj = (clBiomePoints)sr.Objects[H]; else {
										if (tag.Mode != 'P') {
											Obj = new clBiomePoints();
											if (H != 0) sr.Objects[H] = Obj;
											Obj.Load(sr);
										}
									}
								}
								Rivers = Obj;
							}
						} else {
							if ((tag.Mode != 'E') || ((tag.Mode == 'E') && (tag.FieldID != "13C330E30B37E215"))) {
								do {
									tag = sr.Read();
								} while (!(((tag.Mode == 'E') && (tag.FieldID == "13C330E30B37E215" )) || (sr.EndFile)));
							} 
						}
						break;
					case "07C330E30F0E6EA0":
						if ((tag.FieldType == "Class") && (tag.ClassID == "60C2DF37475A00C8")) {
							if ((tag.Mode == 'E') && (tag.FieldID ==  "07C330E30F0E6EA0" )) {//LoadEnd
								
							} else {
								long I = 0L;
								uint H = 0;
								clBiomePoints Obj = null;
								if (!String.IsNullOrEmpty(tag.StaticID) && (tag.StaticID != "0")) long.TryParse(tag.StaticID, out I);
								if ((I != 0L) && (ClassCreator.StaticObjects.ContainsKey(I))) Obj = (clBiomePoints)ClassCreator.StaticObjects[I]; else {
									if (!String.IsNullOrEmpty(tag.Hash) && (tag.Hash != "0")) uint.TryParse(tag.Hash, out H);
									if ((H != 0) && (sr.Exists(H))) Obj = (clBiomePoints)sr.Objects[H]; else {
										if (tag.Mode != 'P') {
											Obj = new clBiomePoints();
											if (H != 0) sr.Objects[H] = Obj;
											Obj.Load(sr);
										}
									}
								}
								Roads = Obj;
							}
						} else {
							if ((tag.Mode != 'E') || ((tag.Mode == 'E') && (tag.FieldID != "07C330E30F0E6EA0"))) {
								do {
									tag = sr.Read();
								} while (!(((tag.Mode == 'E') && (tag.FieldID == "07C330E30F0E6EA0" )) || (sr.EndFile)));
							} 
						}
						break;
					case "450330E3CE4B73CB":
						// Fog is read like DistantMap, with each cell converted through AsBool.
						if ((tag.ListType == "Array1_1") && (tag.FieldType == "Bool")) {
							tag = sr.Read();
							int CountX;
							int.TryParse(tag.Value, out CountX);
							tag = sr.Read();
							int CountY;
							int.TryParse(tag.Value, out CountY);
							Fog = new bool[CountX][];
							for (int i = 0; i < CountX; i++) {
								Fog[i] = new bool[CountY];
								for (int j = 0; j < CountY; j++) {
									tag = sr.Read();
									if ((tag.Mode == 'E') && (tag.FieldID == "450330E3CE4B73CB")) {//ArrayEnd
										break;
									}
									Fog[i][j] = tag.AsBool();
								}
							}
						}
						if ((tag.Mode != 'E') || ((tag.Mode == 'E') && (tag.FieldID != "450330E3CE4B73CB"))) {
							do {
								tag = sr.Read();
							} while (!(((tag.Mode == 'E') && (tag.FieldID == "450330E3CE4B73CB" )) || (sr.EndFile)));
						} 
						break;
				}
			}
        }

        #region SSFunc

            /// <summary>
            /// Parses a text overlay, finds its "clMap" object, and applies it through
            /// LoadMod(ReadItem) only when that object has fields. The parsed tree is freed in
            /// finally, whether or not the overlay throws.
            /// </summary>
            public void LoadMod(String data)
        {
            using (GStringReader ReadStr = new GStringReader (data)) {
				if (ReadStr.RootObject != null) {
					ReadItem Obj = ReadStr.RootObject.ReadObject("clMap");
					try {
						if (Obj != null) {
							if ((Obj.Fields != null) && (Obj.Fields.Count > 0)) {
								this.LoadMod(Obj);
							}
						}
					} catch(Exception ex){
						throw ex;
					} finally {
						ReadStr.RootObject.Free();
					}
				}
			}
        }

        /// <summary>
        /// Applies an overlay to the current state instead of replacing it. For a reference field,
        /// a nonzero ValueID found in ClassCreator.AllStaticObjects swaps in that object, and an
        /// entry without ValueID patches the current object in place. List entries are matched to
        /// elements by static ID. DistantMap, BiomeMap and Fog are not touched.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
        long LongVal= 0L;
        ReadItem readObject = null;
        ReadItem Objects = null;
            if ( sr == null ) return;

            if (sr.Exists("Settings"))
            {
             readObject = sr.ReadObject("Settings");
                if (readObject != null) 
                {
                    if (readObject.Exists("ValueID"))
                    {
                        LongVal = readObject.ReadInt64("ValueID");
                         // A zero ValueID, or one not in AllStaticObjects, leaves the field as it
                         // was.
                         if (LongVal != 0) if(ClassCreator.AllStaticObjects.ContainsKey(LongVal))
                            Settings = (clMapSettings)ClassCreator.AllStaticObjects[LongVal];
                    }else{
                        // Without a ValueID the existing object is updated in place. Settings must
                        // already be non-null here.
                        Settings.LoadMod(readObject); 
                    }
                } 
            }

            if (sr.Exists("Noise"))
            {
             readObject = sr.ReadObject("Noise");
                if (readObject != null) 
                {
                    if (readObject.Exists("ValueID"))
                    {
                        LongVal = readObject.ReadInt64("ValueID");
                         if (LongVal != 0) if(ClassCreator.AllStaticObjects.ContainsKey(LongVal))
                            Noise = (clStaticRandom)ClassCreator.AllStaticObjects[LongVal];
                    }else{
                        // Patching in place needs Noise to be non-null already, as the Settings
                        // branch notes.
                        Noise.LoadMod(readObject); 
                    }
                } 
            }

        // Each overlay entry with a nonzero StaticObjectID updates the element carrying that ID.
        // If there is none, the entry is loaded into a new clLocation, appended, and registered
        // under that ID. Entries without a StaticObjectID are ignored. Example: entries for IDs 7
        // and 9 applied to a list holding only 7 patch element 7 and append a new element 9.
        Objects = sr.ReadObject("Biomes");
            if( Objects != null ) {
                foreach(var pair in Objects.Fields) {
						LongVal = 0L;
                        if (pair.Value.Exists("StaticObjectID")) LongVal = pair.Value.ReadInt64("StaticObjectID");
                        if (LongVal != 0L) {
							clLocation Obj = null;
			        // Linear search by static id, so this costs list length times mod entries.
			        foreach(var obj in Biomes) {
                            if (obj != null && obj.Static_ObjectID == LongVal) {Obj = obj; break;}
						}
						if (Obj != null) {
							Obj.LoadMod(pair.Value);
						}  else {
			       if (sr.Exists("Biomes"))
			       	{
			       		Obj = new clLocation();
                        Obj.LoadMod(pair.Value);
                        Biomes.Add(Obj);
						        if (pair.Value.Exists("StaticObjectID")) {
							      Obj.clLocation_ObjectID = pair.Value.ReadInt64("StaticObjectID");
								// The new element is registered in both static tables only after
								// LoadMod has filled it. Later entries and later overlays can then
								// find it by this ID.
								ClassCreator.StaticObjects[Obj.clLocation_ObjectID] = Obj;
								ClassCreator.AllStaticObjects[Obj.clLocation_ObjectID] = Obj;
						        }
			       	}
						}
					}
                }
            }

        // Same matching, patching and appending rules as Biomes, applied to Locations.
        Objects = sr.ReadObject("Locations");
            if( Objects != null ) {
                foreach(var pair in Objects.Fields) {
						LongVal = 0L;
                        if (pair.Value.Exists("StaticObjectID")) LongVal = pair.Value.ReadInt64("StaticObjectID");
                        if (LongVal != 0L) {
							clLocation Obj = null;
			        foreach(var obj in Locations) {
                            if (obj != null && obj.Static_ObjectID == LongVal) {Obj = obj; break;}
						}
						if (Obj != null) {
							Obj.LoadMod(pair.Value);
						}  else {
			       if (sr.Exists("Locations"))
			       	{
			       		Obj = new clLocation();
                        Obj.LoadMod(pair.Value);
                        Locations.Add(Obj);
						        if (pair.Value.Exists("StaticObjectID")) {
							      Obj.clLocation_ObjectID = pair.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[Obj.clLocation_ObjectID] = Obj;
								ClassCreator.AllStaticObjects[Obj.clLocation_ObjectID] = Obj;
						        }
			       	}
						}
					}
                }
            }

            // Same swap-or-patch rule as Settings, applied to Rivers and then to Roads.
            if (sr.Exists("Rivers"))
            {
             readObject = sr.ReadObject("Rivers");
                if (readObject != null) 
                {
                    if (readObject.Exists("ValueID"))
                    {
                        LongVal = readObject.ReadInt64("ValueID");
                         if (LongVal != 0) if(ClassCreator.AllStaticObjects.ContainsKey(LongVal))
                            Rivers = (clBiomePoints)ClassCreator.AllStaticObjects[LongVal];
                    }else{
                        Rivers.LoadMod(readObject); 
                    }
                } 
            }

            if (sr.Exists("Roads"))
            {
             readObject = sr.ReadObject("Roads");
                if (readObject != null) 
                {
                    if (readObject.Exists("ValueID"))
                    {
                        LongVal = readObject.ReadInt64("ValueID");
                         if (LongVal != 0) if(ClassCreator.AllStaticObjects.ContainsKey(LongVal))
                            Roads = (clBiomePoints)ClassCreator.AllStaticObjects[LongVal];
                    }else{
                        Roads.LoadMod(readObject); 
                    }
                } 
            }

        }

        /// <summary>
        /// Same parsing wrapper as LoadMod(string), but it applies InitMod to the "clMap" object.
        /// </summary>
        public void InitMod(String data)
        {
            using (GStringReader ReadStr = new GStringReader (data)) {
				if (ReadStr.RootObject != null) {
					ReadItem Obj = ReadStr.RootObject.ReadObject("clMap");
					try {
						if (Obj != null) {
							if ((Obj.Fields != null) && (Obj.Fields.Count > 0)) {
								this.InitMod(Obj);
							}
						}
					} catch(Exception ex){
						throw ex;
					} finally {
						ReadStr.RootObject.Free();
					}
				}
			}
        }

        /// <summary>
        /// Narrower than LoadMod. A reference field only switches to a registered object named by
        /// ValueID and is never patched in place. A list entry only reaches an existing element
        /// with the same static ID, through that element's InitMod; no elements are created or
        /// registered.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
        long LongVal= 0L;
        ReadItem readObject = null;
        ReadItem Objects = null;
            if ( sr == null ) return;

            if (sr.Exists("Settings"))
            {
             readObject = sr.ReadObject("Settings");
                if (readObject != null) 
                {
                    if (readObject.Exists("ValueID"))
                    {
                        LongVal = readObject.ReadInt64("ValueID");
                         if (LongVal != 0) if(ClassCreator.AllStaticObjects.ContainsKey(LongVal))
                            Settings = (clMapSettings)ClassCreator.AllStaticObjects[LongVal];
                    }
                } 
            }

            if (sr.Exists("Noise"))
            {
             readObject = sr.ReadObject("Noise");
                if (readObject != null) 
                {
                    if (readObject.Exists("ValueID"))
                    {
                        LongVal = readObject.ReadInt64("ValueID");
                         if (LongVal != 0) if(ClassCreator.AllStaticObjects.ContainsKey(LongVal))
                            Noise = (clStaticRandom)ClassCreator.AllStaticObjects[LongVal];
                    }
                } 
            }

        Objects = sr.ReadObject("Biomes");
            if( Objects != null ) {
                foreach(var pair in Objects.Fields) {
						LongVal = 0L;
                        if (pair.Value.Exists("StaticObjectID")) LongVal = pair.Value.ReadInt64("StaticObjectID");
                        if (LongVal != 0L) {
							clLocation Obj = null;
			        foreach(var obj in Biomes) {
                            if (obj != null && obj.Static_ObjectID == LongVal) {Obj = obj; break;}
						}
						if (Obj != null) {
							Obj.InitMod(pair.Value);
						} 
					}
                }
            }

        Objects = sr.ReadObject("Locations");
            if( Objects != null ) {
                foreach(var pair in Objects.Fields) {
						LongVal = 0L;
                        if (pair.Value.Exists("StaticObjectID")) LongVal = pair.Value.ReadInt64("StaticObjectID");
                        if (LongVal != 0L) {
							clLocation Obj = null;
			        foreach(var obj in Locations) {
                            if (obj != null && obj.Static_ObjectID == LongVal) {Obj = obj; break;}
						}
						if (Obj != null) {
							Obj.InitMod(pair.Value);
						} 
					}
                }
            }

            if (sr.Exists("Rivers"))
            {
             readObject = sr.ReadObject("Rivers");
                if (readObject != null) 
                {
                    if (readObject.Exists("ValueID"))
                    {
                        LongVal = readObject.ReadInt64("ValueID");
                         if (LongVal != 0) if(ClassCreator.AllStaticObjects.ContainsKey(LongVal))
                            Rivers = (clBiomePoints)ClassCreator.AllStaticObjects[LongVal];
                    }
                } 
            }

            if (sr.Exists("Roads"))
            {
             readObject = sr.ReadObject("Roads");
                if (readObject != null) 
                {
                    if (readObject.Exists("ValueID"))
                    {
                        LongVal = readObject.ReadInt64("ValueID");
                         if (LongVal != 0) if(ClassCreator.AllStaticObjects.ContainsKey(LongVal))
                            Roads = (clBiomePoints)ClassCreator.AllStaticObjects[LongVal];
                    }
                } 
            }

        }

        /// <summary>
        /// An empty tag defaults to "clMap". A fresh GStringWriter is used for each call, so shared
        /// objects are deduplicated only within the returned text.
        /// </summary>
        public String Serialize (String tag_name)
        {
			if (tag_name == "") tag_name = "clMap";
			using (GStringWriter sw = new GStringWriter ()) {
				this.Serialize(sw, tag_name);
				return sw.ToString();
			}
        }
        
        /// <summary>
        /// Writes a named object holding ClassID and then each non-null field. A static object is
        /// written as a Name.ObjectID field. Any other object is written as a Name.Hash field,
        /// followed the first time by the nested object under the same name. Null fields and null
        /// list elements write nothing, which Deserialize reads back as null.
        /// </summary>
        public void Serialize(GStringWriter sw, String tag_name)
        {
            if (tag_name == "") tag_name = "clMap";
            if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
            // Deserialize(string) checks this ClassID before reading any field.
            sw.WriteField("ClassID", 2540928363653119290L); 
            if (Settings != null) {
                if (Settings.clMapSettings_ObjectID != 0L) {
                    sw.WriteField("Settings.ObjectID", Settings.clMapSettings_ObjectID);
                } else {
                    sw.WriteField("Settings.Hash", Settings.GetHashCode()); 
                    // The hash joins ObjSet only after the nested object is written. From then on,
                    // later references in the same writer become a bare Hash field.
                    if (!sw.ObjSet.Contains(Settings.GetHashCode())) {
                        Settings.Serialize(sw, "Settings");
                        sw.ObjSet.Add(Settings.GetHashCode());
                    }
                }
            }
            if (Noise != null) {
                if (Noise.clStaticRandom_ObjectID != 0L) {
                    sw.WriteField("Noise.ObjectID", Noise.clStaticRandom_ObjectID);
                } else {
                    sw.WriteField("Noise.Hash", Noise.GetHashCode()); 
                    if (!sw.ObjSet.Contains(Noise.GetHashCode())) {
                        Noise.Serialize(sw, "Noise");
                        sw.ObjSet.Add(Noise.GetHashCode());
                    }
                }
            }
			
			// The Count field comes first, then per-index fields; a null element writes nothing
			// for its index.
			if (Biomes != null) {
				sw.WriteObject("Biomes");
				sw.WriteField("Count", Biomes.Count);
				for (int i = 0; i < Biomes.Count; i++) {
					if (Biomes [i] != null) {
						if (Biomes [i].clLocation_ObjectID != 0L) {
							sw.WriteField("Biomes[" + i + "].ObjectID", Biomes [i].clLocation_ObjectID);
						}else{
							sw.WriteField("Biomes[" + i + "].Hash", Biomes [i].GetHashCode());
							if (!sw.ObjSet.Contains(Biomes[i].GetHashCode())) {
								Biomes[i].Serialize(sw, "Biomes["+i+"]");
								sw.ObjSet.Add(Biomes[i].GetHashCode());
							} 							
						}
					}
			   	}
				sw.WriteEndObject("Biomes");
			}
			if (Locations != null) {
				sw.WriteObject("Locations");
				sw.WriteField("Count", Locations.Count);
				for (int i = 0; i < Locations.Count; i++) {
					if (Locations [i] != null) {
						if (Locations [i].clLocation_ObjectID != 0L) {
							sw.WriteField("Locations[" + i + "].ObjectID", Locations [i].clLocation_ObjectID);
						}else{
							sw.WriteField("Locations[" + i + "].Hash", Locations [i].GetHashCode());
							if (!sw.ObjSet.Contains(Locations[i].GetHashCode())) {
								Locations[i].Serialize(sw, "Locations["+i+"]");
								sw.ObjSet.Add(Locations[i].GetHashCode());
							} 							
						}
					}
			   	}
				sw.WriteEndObject("Locations");
			}
			if (DistantMap != null) {
				sw.WriteObject("DistantMap");
				sw.WriteField("CountX", DistantMap.Length);
				// CountY is taken from row 0 while each row writes its own cells. Deserialize
				// reads CountY cells per row.
				sw.WriteField("CountY", DistantMap.Length > 0 ? DistantMap[0].Length : 0);
				for (int i = 0; i < DistantMap.Length; i++) {
					for (int j = 0; j < DistantMap[i].Length; j++) {
						sw.WriteField("DistantMap[" + i + "][" + j + "]", DistantMap[i][j]);
					}
				} 
				sw.WriteEndObject("DistantMap");
			}
			// Key and value are written as separate indexed fields, so each pair is recovered by
			// its index.
			if (BiomeMap != null) {
				sw.WriteObject("BiomeMap");
				sw.WriteField("Count", BiomeMap.Count);
				int count = 0;
				foreach (var pair in BiomeMap){
					sw.WriteField("BiomeMap[" + count + "].Key", pair.Key);
					sw.WriteField("BiomeMap[" + count + "].Value", pair.Value);
					count++;
				}				
				sw.WriteEndObject("BiomeMap");
			}
            if (Rivers != null) {
                if (Rivers.clBiomePoints_ObjectID != 0L) {
                    sw.WriteField("Rivers.ObjectID", Rivers.clBiomePoints_ObjectID);
                } else {
                    sw.WriteField("Rivers.Hash", Rivers.GetHashCode()); 
                    if (!sw.ObjSet.Contains(Rivers.GetHashCode())) {
                        Rivers.Serialize(sw, "Rivers");
                        sw.ObjSet.Add(Rivers.GetHashCode());
                    }
                }
            }
            if (Roads != null) {
                if (Roads.clBiomePoints_ObjectID != 0L) {
                    sw.WriteField("Roads.ObjectID", Roads.clBiomePoints_ObjectID);
                } else {
                    sw.WriteField("Roads.Hash", Roads.GetHashCode()); 
                    if (!sw.ObjSet.Contains(Roads.GetHashCode())) {
                        Roads.Serialize(sw, "Roads");
                        sw.ObjSet.Add(Roads.GetHashCode());
                    }
                }
            }
			if (Fog != null) {
				sw.WriteObject("Fog");
				sw.WriteField("CountX", Fog.Length);
				sw.WriteField("CountY", Fog.Length > 0 ? Fog[0].Length : 0);
				for (int i = 0; i < Fog.Length; i++) {
					for (int j = 0; j < Fog[i].Length; j++) {
						sw.WriteField("Fog[" + i + "][" + j + "]", Fog[i][j], false);
					}
				} 
				sw.WriteEndObject("Fog");
			}
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root, no object named tag_name, or an object with no
        /// fields. If the ClassID differs from this class's, a new default clMap is returned
        /// without reading any fields. Exceptions propagate after the root tree is freed.
        /// </summary>
        public static clMap Deserialize(String data, String tag_name, Boolean isStatic = false)
        {
            if (tag_name == "") tag_name = "clMap";
            using (GStringReader ReadStr = new GStringReader (data)) {
				if (ReadStr.RootObject != null) {
					ReadItem Obj = ReadStr.RootObject.ReadObject(tag_name);
					try {
						if (Obj != null) {
							if ((Obj.Fields != null) && (Obj.Fields.Count > 0)) {
								clMap Res = new clMap();
								long ClassID = Obj.ReadInt64("ClassID");
								if (ClassID == 2540928363653119290) Res.Deserialize(Obj, isStatic);
								return Res;
							}
						}
					} catch(Exception ex){
						throw ex;
					} finally {
						ReadStr.RootObject.Free();
					}
				}
			}
			return null;
        }
        
        /// <summary>
        /// Resets every field to its initializer value, then reads what sr holds. Fields missing
        /// from the text therefore end up empty or null instead of keeping old values, and a null
        /// sr leaves only the reset.
        /// </summary>
        public void Deserialize(ReadItem sr, Boolean isStatic = false)
        {
			Settings = null;
			
			Noise = null;
			
			Biomes = new List <clLocation>();
				
			Locations = new List <clLocation>();
				
			DistantMap = new int[0][];
				
			BiomeMap = new Dictionary <int,int>();
			
			Rivers = null;
				
			Roads = null;
				
			Fog = new bool[0][];
				
            if (sr != null) {
                int HashID = 0;
                long StaticID = 0L;
                ReadItem Objects = null;
                // With isStatic set, the map takes the StaticObjectID as its own static ID. It
                // registers itself in AllStaticObjects unless that ID is already present, in which
                // case the earlier object stays registered.
                if (sr.Exists("StaticObjectID") & isStatic) {this.clMap_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (this.clMap_ObjectID != 0L) if (!ClassCreator.AllStaticObjects.ContainsKey(this.clMap_ObjectID))
                           ClassCreator.AllStaticObjects[this.clMap_ObjectID] = this;
                }
				int CountFor;
                // An ObjectID field takes precedence over a hash. A static ID missing from
                // ClassCreator.StaticObjects leaves Settings null after the reset.
                if (sr.Exists("Settings.ObjectID")) {
                    StaticID = sr.ReadInt64("Settings.ObjectID");
                    if ((StaticID != 0L) && (ClassCreator.StaticObjects.ContainsKey(StaticID))) Settings = (clMapSettings)ClassCreator.StaticObjects[StaticID];
                } else {
                    if (sr.Exists("Settings") || sr.Exists("Settings.Hash")) {
                        HashID = sr.ReadInt32("Settings.Hash");
                        // A hash this StringReader has already resolved reuses that instance, so
                        // objects that were shared when written are shared again after reading.
                        if ((HashID != 0) && (sr.StringReader.Exists(HashID))) {
                            Settings = (clMapSettings)sr.StringReader.Objects[HashID];
                        } else {
							Settings = new clMapSettings();
							ReadItem readObject = sr.ReadObject("Settings");
							Settings.Deserialize(readObject, isStatic);
                            // The new instance is registered under its hash only after its body
                            // has been read.
                            if (HashID != 0) sr.StringReader.Objects[HashID] = Settings;
                        }
                    }
                }
                if (sr.Exists("Noise.ObjectID")) {
                    StaticID = sr.ReadInt64("Noise.ObjectID");
                    if ((StaticID != 0L) && (ClassCreator.StaticObjects.ContainsKey(StaticID))) Noise = (clStaticRandom)ClassCreator.StaticObjects[StaticID];
                } else {
                    if (sr.Exists("Noise") || sr.Exists("Noise.Hash")) {
                        HashID = sr.ReadInt32("Noise.Hash");
                        if ((HashID != 0) && (sr.StringReader.Exists(HashID))) {
                            Noise = (clStaticRandom)sr.StringReader.Objects[HashID];
                        } else {
							Noise = new clStaticRandom();
							ReadItem readObject = sr.ReadObject("Noise");
							Noise.Deserialize(readObject, isStatic);
                            if (HashID != 0) sr.StringReader.Objects[HashID] = Noise;
                        }
                    }
                }
				Objects = sr.ReadObject("Biomes");
				if (Objects != null) {
					CountFor = Objects.ReadInt32("Count");
					// The list is pre-filled with nulls, so indexes with no ObjectID or Hash field
					// stay null, matching how Serialize omits null elements.
					Biomes = new List <clLocation>(new clLocation[CountFor]);
					for (int i = 0; i < CountFor; i++) {
		if (Objects.Exists("Biomes[" + i + "].ObjectID")) {
					StaticID = Objects.ReadInt64("Biomes[" + i + "].ObjectID");
                    if ((StaticID != 0L) && (ClassCreator.StaticObjects.ContainsKey(StaticID))) Biomes[i] = (clLocation)ClassCreator.StaticObjects[StaticID];
					} else if (Objects.Exists("Biomes[" + i + "]") || Objects.Exists("Biomes[" + i + "].Hash")) {
                    HashID = Objects.ReadInt32("Biomes[" + i + "].Hash");
                    if ((HashID != 0) && (Objects.StringReader.Exists(HashID))) {
                     	Biomes[i] = (clLocation)Objects.StringReader.Objects[HashID];
                    } else {
						Biomes[i] = new clLocation();
						ReadItem readObject = Objects.ReadObject("Biomes[" + i + "]");
						Biomes[i].Deserialize(readObject, isStatic);
                        if (HashID != 0) Objects.StringReader.Objects[HashID] = Biomes[i];
                    }
                }
					}
                }
				Objects = sr.ReadObject("Locations");
				if (Objects != null) {
					CountFor = Objects.ReadInt32("Count");
					Locations = new List <clLocation>(new clLocation[CountFor]);
					for (int i = 0; i < CountFor; i++) {
		if (Objects.Exists("Locations[" + i + "].ObjectID")) {
					StaticID = Objects.ReadInt64("Locations[" + i + "].ObjectID");
                    if ((StaticID != 0L) && (ClassCreator.StaticObjects.ContainsKey(StaticID))) Locations[i] = (clLocation)ClassCreator.StaticObjects[StaticID];
					} else if (Objects.Exists("Locations[" + i + "]") || Objects.Exists("Locations[" + i + "].Hash")) {
                    HashID = Objects.ReadInt32("Locations[" + i + "].Hash");
                    if ((HashID != 0) && (Objects.StringReader.Exists(HashID))) {
                     	Locations[i] = (clLocation)Objects.StringReader.Objects[HashID];
                    } else {
						Locations[i] = new clLocation();
						ReadItem readObject = Objects.ReadObject("Locations[" + i + "]");
						Locations[i].Deserialize(readObject, isStatic);
                        if (HashID != 0) Objects.StringReader.Objects[HashID] = Locations[i];
                    }
                }
					}
                }
				Objects = sr.ReadObject("DistantMap");
				if (Objects != null) {
					// Reads exactly CountX by CountY cells, the shape Serialize recorded from row
					// 0.
					int CountX = Objects.ReadInt32("CountX");
					int CountY = Objects.ReadInt32("CountY");
					DistantMap = new int[CountX][];
					for (int i = 0; i < CountX; i++) {
						DistantMap[i] = new int[CountY];
						for (int j = 0; j < CountY; j++) {
							DistantMap[i][j] = Objects.ReadInt32("DistantMap[" + i + "][" + j + "]");
						}
					}
				}
				Objects = sr.ReadObject("BiomeMap");
				if (Objects != null) {
					CountFor = Objects.ReadInt32("Count");
					BiomeMap = new Dictionary <int, int> (CountFor);
					for (int i = 0; i < CountFor; i++) {
						// A key repeated across indexes keeps the value read last.
						BiomeMap[Objects.ReadInt32("BiomeMap[" + i + "].Key")] = Objects.ReadInt32("BiomeMap[" + i + "].Value");
					}
				}
                if (sr.Exists("Rivers.ObjectID")) {
                    StaticID = sr.ReadInt64("Rivers.ObjectID");
                    if ((StaticID != 0L) && (ClassCreator.StaticObjects.ContainsKey(StaticID))) Rivers = (clBiomePoints)ClassCreator.StaticObjects[StaticID];
                } else {
                    if (sr.Exists("Rivers") || sr.Exists("Rivers.Hash")) {
                        HashID = sr.ReadInt32("Rivers.Hash");
                        if ((HashID != 0) && (sr.StringReader.Exists(HashID))) {
                            Rivers = (clBiomePoints)sr.StringReader.Objects[HashID];
                        } else {
							Rivers = new clBiomePoints();
							ReadItem readObject = sr.ReadObject("Rivers");
							Rivers.Deserialize(readObject, isStatic);
                            if (HashID != 0) sr.StringReader.Objects[HashID] = Rivers;
                        }
                    }
                }
                if (sr.Exists("Roads.ObjectID")) {
                    StaticID = sr.ReadInt64("Roads.ObjectID");
                    if ((StaticID != 0L) && (ClassCreator.StaticObjects.ContainsKey(StaticID))) Roads = (clBiomePoints)ClassCreator.StaticObjects[StaticID];
                } else {
                    if (sr.Exists("Roads") || sr.Exists("Roads.Hash")) {
                        HashID = sr.ReadInt32("Roads.Hash");
                        if ((HashID != 0) && (sr.StringReader.Exists(HashID))) {
                            Roads = (clBiomePoints)sr.StringReader.Objects[HashID];
                        } else {
							Roads = new clBiomePoints();
							ReadItem readObject = sr.ReadObject("Roads");
							Roads.Deserialize(readObject, isStatic);
                            if (HashID != 0) sr.StringReader.Objects[HashID] = Roads;
                        }
                    }
                }
				// Fog is read like DistantMap, one ReadBoolean per named cell.
				Objects = sr.ReadObject("Fog");
				if (Objects != null) {
					int CountX = Objects.ReadInt32("CountX");
					int CountY = Objects.ReadInt32("CountY");
					Fog = new bool[CountX][];
					for (int i = 0; i < CountX; i++) {
						Fog[i] = new bool[CountY];
						for (int j = 0; j < CountY; j++) {
							Fog[i][j] = Objects.ReadBoolean("Fog[" + i + "][" + j + "]");
						}
					}
				}
			}
		} 
		#endregion SSFunc

    }
}
