/*
 * Holds the runtime hex grid: the set of cells, per-cell CoordData (biome, location, visibility),
 * per-biome BiomeData, a reverse index from each biome to its cells, and the cells still without a
 * biome. SetBiome and SetLocation keep these tables in step; MapInit then prunes biomes without
 * cells and derives movement costs, while OnAfterDeserialize rebuilds the tables from the lists
 * OnBeforeSerialize fills. On them sit an A* search over cell neighbours, fog reveal that moves
 * cells, biomes and locations toward Explored or Visible and raises the static events, and queries
 * about biome edges and corners.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections;
using System.Linq;
using Priority_Queue;

namespace LogicEngine
{
    [Serializable]
    public partial class HexMap 
    {
		public const float GRID_TO_HEX_COEF = 7;

		/// <summary>
		/// Static events raised by the reveal methods; handlers are shared by all maps.
		/// </summary>
		public static Action<List<HexCoord>> OnCoordsVisibilityChange;
		public static Action<Biome> OnBiomeVisibilityChange;
		public static Action<Location> OnLocationVisibilityChange;

		public HashSet<HexCoord> Coords = new HashSet<HexCoord>();
		public HashSet<Biome> Biomes = new HashSet<Biome>();
		public HashSet<Location> Locations = new HashSet<Location>();

		public Dictionary<long, Biome> BiomesDict { get; set; }
        public Dictionary<long, Location> LocationsDict { get; set; }

		/// <summary>
		/// Reverse index from biome to cells, kept by SetBiome and rebuilt by CacheBiomeCoords;
		/// GetBiomeCoords hands out these live sets.
		/// </summary>
		private Dictionary<Biome, HashSet<HexCoord>> _biomeCoords = new Dictionary<Biome, HashSet<HexCoord>>();
		/// <summary>
		/// Cells never given a biome; filled by the sized constructor and drained by SetBiome.
		/// </summary>
		private HashSet<HexCoord> _emptyCoords = new HashSet<HexCoord>();
		  
		/// <summary>
		/// Per-cell data for every cell in Coords; many lookups here index it directly and throw
		/// for cells outside the map.
		/// </summary>
		private Dictionary<HexCoord, CoordData> _coordsData = new Dictionary<HexCoord, CoordData>();
		private Dictionary<Biome, BiomeData> _biomesData = new Dictionary<Biome, BiomeData>();

		/// <summary>
		/// Multiplier on the hex distance returned by the A* heuristic.
		/// </summary>
		public float HeuristicPrecision = 1.0f;
		/// <summary>
		/// Per-cell movement cost from SetCosts; int.MaxValue for cells without a biome.
		/// </summary>
		Dictionary<HexCoord, int> MapCosts = new Dictionary<HexCoord, int>();
		/// <summary>
		/// Random per-cell values and simplex heights filled by the sized constructor; HeightMap
		/// supplies the step weight in height-map searches.
		/// </summary>
		Dictionary<HexCoord, int> NoiseCosts = new Dictionary<HexCoord, int>();
		Dictionary<HexCoord, int> HeightMap = new Dictionary<HexCoord, int>();

		Dictionary<HexCoord, int> MapDangers = new Dictionary<HexCoord, int>();

		/// <summary>
		/// Builds a sizeX by sizeY block of cells in axial coordinates, each row shifted by -y/2 so
		/// every row holds exactly sizeX cells; e.g. with sizeX 4, row 0 covers x 0..3 and row 3
		/// covers x -1..2. It does not chain to the parameterless constructor, so OnObjectCreated
		/// is not raised.
		/// </summary>
		public HexMap(int sizeX, int sizeY)
		{
			SizeX = sizeX;
			SizeY = sizeY;

			// The noise seed comes from the global settings before any height is sampled, so
			// heights depend on that seed.
			SimplexNoise.Noise.Seed = SM.Map.Settings.Seed;
			
			for (int y = 0; y < sizeY; y++)
			{
				for (int x = -y / 2; x < sizeX - y / 2; x++)
				{
				
					HexCoord coord = new HexCoord(x,y);
					Coords.Add(coord);
					_emptyCoords.Add(coord);
					_coordsData.Add(coord, new CoordData { Coord = coord });

					NoiseCosts.Add(coord, DM.Random(-100, 100));
					HeightMap.Add(coord, (int)SimplexNoise.Noise.CalcPixel2D(y, x, 100));
				}
			}
		}

		/// <summary>
		/// Always the global map settings, whichever map instance is asked.
		/// </summary>
		public clMapSettings Settings
		{
			get { return SM.Map.Settings; }
		}

		/// <summary>
		/// A* from startHex, returning the predecessor map rather than a path: each reached cell
		/// points to the cell it was reached from, and the start points to itself. Search stops
		/// when the goal is dequeued, the frontier empties, or more than 10000 cells have been
		/// expanded. Without the height map, step cost is the neighbour's biome MoveCost, so every
		/// in-map neighbour must have a biome.
		/// </summary>
		public Dictionary<HexCoord, HexCoord> AStarSearch(HexCoord startHex, HexCoord goalHex, bool useHeighmap = false)
		{
			// Queue capacity is fixed at a quarter of the cell count, e.g. 400 cells give room for
			// 100 nodes.
			FastPriorityQueue<HexCoordQueueNode> frontier = new FastPriorityQueue<HexCoordQueueNode>(Coords.Count / 4);
			Dictionary<HexCoord, HexCoord> came_from = new Dictionary<HexCoord, HexCoord>();
			Dictionary<HexCoord, float> cost_so_far = new Dictionary<HexCoord, float>();

			frontier.Enqueue(new HexCoordQueueNode() { Coord = startHex }, 0);
			came_from.Add(startHex, startHex);
			cost_so_far.Add(startHex, 0);

			int maxloops = 10000;
			int counter = 0;
			float current_cost = 0;
			float prev_cost = 0;
			// Priority ceiling: the start-to-goal hex distance times 100, e.g. 500 for a goal five
			// cells away. Neighbours above it are recorded in came_from but never queued.
			int baseCost = HexCoord.Distance(startHex, goalHex) * 100;
			int coordCost;
			// Visibility is checked only in biome-cost searches; height-map searches also cross
			// unexplored cells.
			bool useVisibility = useHeighmap ? false : true;
			while (frontier.Count > 0)
			{
				if (counter > maxloops) 
				{
					break;
				}
				
				// get closest coord to goal
				HexCoord current = frontier.Dequeue().Coord;
				if (current == goalHex)
					break;

				foreach (var cachedNeighbor in current.CachedNeighbours())
				{
					HexCoord neighbor = cachedNeighbor;
					// Neighbours outside the map are skipped.
					if (!_coordsData.ContainsKey(neighbor))
					{
						continue;
					}

					if (useHeighmap)
						coordCost = HeightMap[neighbor];
					else
						coordCost = _coordsData[neighbor].Biome.Type.MoveCost;

					// A height-map search keeps the parent's cost and weighs only the next cell's
					// height, so a river path across the map stays within the loop limit.
					current_cost = cost_so_far[current] + (useHeighmap ? 0 : coordCost);
					if (!cost_so_far.ContainsKey(neighbor) || current_cost < cost_so_far[neighbor])
					{
						// A cheaper route replaces the neighbour's entries, since Dictionary.Add
						// would throw on an existing key.
						if (cost_so_far.ContainsKey(neighbor))
						{
							cost_so_far.Remove(neighbor);
							came_from.Remove(neighbor);
						}
						
						// Stores the parent's cost plus the step cost, if any, for the neighbour.
						cost_so_far.Add(neighbor, current_cost);
						came_from.Add(neighbor, current);
						prev_cost = current_cost;

						// Priority is cost so far plus the heuristic, plus the neighbour's height
						// in height-map searches, plus 0.001 times |current.q·goal.q −
						// goal.r·current.r| as a tie-break. An unexplored neighbour in a
						// visibility search gets float.MaxValue here and always exceeds the
						// ceiling.
						current_cost = prev_cost + HexHeuristicDistance(ref neighbor, ref goalHex, useVisibility) + (useHeighmap ? coordCost : 0) + Math.Abs(current.q * goalHex.q - goalHex.r * current.r) * 0.001f;
						if (current_cost > baseCost)
						{
							continue;
						}

						frontier.Enqueue(new HexCoordQueueNode() { Coord = neighbor }, current_cost);
						
					}
				}

				counter++;
			}

			return came_from;
		}

		/// <summary>
		/// Runs AStarSearch and walks its result; an unreached goal gives an empty list.
		/// </summary>
		public List<HexCoord> FindPath(HexCoord start, HexCoord goal, bool useHeighmap = false)
		{
			return GetPath(start, goal, AStarSearch(start, goal, useHeighmap));
		}

		/// <summary>
		/// Follows predecessors back from goal to start and reverses them, so the path excludes
		/// start and ends at goal; e.g. C→B and B→A with start A give [B, C]. A goal absent from
		/// the map gives an empty list, as does goal equal to start.
		/// </summary>
		public List<HexCoord> GetPath(HexCoord start, HexCoord goal, Dictionary<HexCoord, HexCoord> astarResults)
		{
			List<HexCoord> path = new List<HexCoord>();
			HexCoord current = goal;
			while (current != start)
			{
				if (!astarResults.ContainsKey(current))
				{
					return new List<HexCoord>();
				}
				path.Add(current);
				current = astarResults[current];
			}

			path.Reverse();
			return path;
		}

		int distance;
		int danger;
		float noise;
		/// <summary>
		/// Returns float.MaxValue for a cell not yet Explored when visibility applies; otherwise
		/// the hex distance scaled by HeuristicPrecision, e.g. 3 cells at 1.0 gives 3. The
		/// neighbour must be in the map.
		/// </summary>
		private float HexHeuristicDistance(ref HexCoord neighbor, ref HexCoord goalHex, bool useVisibility = true)
		{
			distance = HexCoord.Distance(neighbor, goalHex);
			// can use fog
			if (useVisibility && _coordsData[neighbor].Visibility != eVisibility.Explored)
			{
				return float.MaxValue;
			}
			danger = 1;
			if (MapDangers.ContainsKey(neighbor))
			{
				danger = MapDangers[neighbor];
			}

			if (NoiseCosts.ContainsKey(neighbor))
			{
				noise = NoiseCosts[neighbor] / 50f;
			}
			
			return distance * HeuristicPrecision;
		}

		/// <summary>
		/// Rebuilds the cost table from scratch over all cells.
		/// </summary>
		public void SetCosts()
		{
			MapCosts.Clear();
			foreach (HexCoord coord in Coords)
			{
				MapCosts.Add(coord, _coordsData[coord].Biome?.Type.MoveCost ?? int.MaxValue);
			}
		}

		public HashSet<HexCoord> GetEmptyBiomeCoords()
		{
			// Returns the live set, not a copy.
			return _emptyCoords;
		}

		/// <summary>
		/// Cells holding no location.
		/// </summary>
		public List<HexCoord> GetEmptyLocationCoords()
		{
			List<HexCoord> empty = new List<HexCoord>();
			
			foreach (var coord in Coords)
			{
				if (_coordsData.ContainsKey(coord) && IsCoordEmptyLocation(coord))
				{
					empty.Add(coord);
				}
			}

			return empty;
		}

		public List<Biome> FindBiomesByType(List<clBiomeType> allowedBiomeTypes)
		{
			return Biomes.ToList().FindAll(l => allowedBiomeTypes.Contains(l.Type));
		}

		/// <summary>
		/// Order matters: CacheBiomeCoords prunes empty biomes from Biomes before costs are taken.
		/// </summary>
		public void MapInit()
		{
			CacheBiomeCoords();
			SetCosts();
			SetDangerLevels();
		}

		private void SetDangerLevels()
		{
			foreach (var biome in Biomes)
			{
			}
		}

		/// <summary>
		/// Rebuilds the index for biomes in Biomes only; cells whose biome is not in Biomes are
		/// left out. Biomes with no cells are then dropped and logged.
		/// </summary>
		private void CacheBiomeCoords()
		{
			_biomeCoords.Clear();
			
			foreach (var biome in Biomes)
			{
				if (!_biomeCoords.ContainsKey(biome))
					 _biomeCoords.Add(biome, new HashSet<HexCoord>());
			}

			foreach (var coord in Coords)
			{
				var biome = _coordsData[coord].Biome;

				if (biome == null)
				{
					continue;
				}

				if (_biomeCoords.ContainsKey(biome))
				{
					_biomeCoords[biome].Add(coord);
				}
			}

			// removing empty biomes
			foreach (var biome in Biomes)
			{
				if (_biomeCoords[biome].Count == 0)
				{
					_biomeCoords.Remove(biome);
					Log.AddLog("Removed empty biome - " + biome);
				}
			}

			// Biomes becomes a new set, so references to the old set no longer follow the map.
			Biomes = new HashSet<Biome>(_biomeCoords.Keys);
		}

		/// <summary>
		/// Picks a random cell of the biome that has no location and whose in-map neighbours have
		/// none; returns HexCoord.origin when the biome has no cells or none qualify.
		/// </summary>
		public HexCoord GetBiomeFreeCoord(Biome biome)
		{
			var existing = GetBiomeCoords(biome);
			if (existing.Count > 0)
			{
				List<HexCoord> coords = existing.ToList();
				coords.RemoveAll(c => !IsCoordEmptyLocation(c) || !IsNeighbourCoordsEmptyLocations(c));

				if (coords.Count == 0)
				{
					return HexCoord.origin;
				}

				int rand = DM.Random(0, coords.Count - 1);
				return coords[rand];
			}
			else
				return HexCoord.origin;
		}

		private bool IsNeighbourCoordsEmptyLocations(HexCoord hexCoord)
		{
			foreach (var hex in hexCoord.CachedNeighbours())
			{
				if (Coords.Contains(hex) && !IsCoordEmptyLocation(hex))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Keeps biomes with at least one cell without a location; each biome must have an entry in
		/// the cell index.
		/// </summary>
		public List<Biome> ByFreePositions(List<Biome> biomes, HexMap hexMap)
		{
			List<Biome> freeBiomes = new List<Biome>();

			foreach (Biome biome in biomes)
			{
				foreach (HexCoord coord in _biomeCoords[biome])
				{
					if (IsCoordEmptyLocation(coord))
					{
						freeBiomes.Add(biome);
						break;
					}
				}
			}

			return freeBiomes;
		}

		/// <summary>
		/// Throws for a cell outside the map.
		/// </summary>
		private bool IsCoordEmptyLocation(HexCoord coord)
		{
			return _coordsData[coord].Location == null;
		}

		/// <summary>
		/// Moves an in-map cell to biome, keeping the reverse index, the empty-cell set and
		/// per-biome data in step; cells outside Coords are ignored. The previous biome keeps its
		/// entry even when left with no cells, until MapInit prunes it.
		/// </summary>
		public void SetBiome(HexCoord coord, Biome biome)
		{
			if (!Coords.Contains(coord))
				return;

			if (!Biomes.Contains(biome))
				Biomes.Add(biome);

			if (!_biomesData.ContainsKey(biome))
			{
				_biomesData.Add(biome, new BiomeData{Biome = biome});
			}

			HashSet<HexCoord> oldBiomeCoords;
			if (_coordsData[coord].Biome != null && _biomeCoords.TryGetValue(_coordsData[coord].Biome, out oldBiomeCoords))
			{
				oldBiomeCoords.Remove(coord);
			}

			_coordsData[coord].Biome = biome;
			
			if (!_biomeCoords.ContainsKey(biome))
			{
				_biomeCoords.Add(biome, new HashSet<HexCoord>());
			}
			
			_biomeCoords[biome].Add(coord);
			_emptyCoords.Remove(coord);
		}

		/// <summary>
		/// No bounds check: a cell outside the map throws. A location already on the cell is
		/// replaced but stays in Locations.
		/// </summary>
		public void SetLocation(HexCoord coord, Location location)
		{
			if (!Locations.Contains(location))
			{
				Locations.Add(location);
			}

			_coordsData[coord].Location = location;
		}

		/// <summary>
		/// Collects the biomes next to this biome's edge cells. Off-map neighbours give null, which
		/// is added, so callers must skip a null member.
		/// </summary>
		public HashSet<Biome> GetBiomeNeighbours(Biome biome)
		{
			HashSet<Biome> neighbours = new HashSet<Biome>();

			HashSet<HexCoord> edges = GetBiomeEdges(biome);
			Biome foundBiome = null;
			foreach (var edge in edges)
			{
				foreach (var neighbour in edge.Neighbors())
				{
					foundBiome = GetBiomeByCoord(neighbour);
					if (foundBiome != biome)
					{
						neighbours.Add(foundBiome);
					}
				}
			}

			return neighbours;
		}

		/// <summary>
		/// Edge cells are those with any neighbour in another biome; an off-map neighbour counts as
		/// different.
		/// </summary>
		public HashSet<HexCoord> GetBiomeEdges(Biome biome)
		{
			HashSet<HexCoord> edges = new HashSet<HexCoord>();

			foreach (HexCoord hex in GetBiomeCoords(biome))
			{
				if (IsBiomeEdge(hex))
					edges.Add(hex);
			}

			return edges;
		}

		/// <summary>
		/// Null for cells off the map or without a biome.
		/// </summary>
		public Biome GetBiomeByCoord(HexCoord coord)
		{
			CoordData result = null;
			_coordsData.TryGetValue(coord, out result);
			return result?.Biome;
		}
		
		/// <summary>
		/// Marks every cell within radius of (x, y) Explored, which also makes locations on them
		/// Visible, then raises the cell event with that list.
		/// </summary>
		public void RevealArea(int x, int y, int radius, bool changeMap)
		{
			List<HexCoord> innerCircle = HexUtils.GetCircle(new HexCoord(x,y), radius);
			List<HexCoord> outerCircle = HexUtils.GetRing(new HexCoord(x, y), radius + 1);

			// reveal tiles fully
			SetCoordsVisibility(innerCircle, eVisibility.Explored);

			OnCoordsVisibilityChange?.Invoke(innerCircle);
		}

		/// <summary>
		/// Explores the biome under (x, y) and each biome next to it, marks biomes bordering those
		/// PartiallyExplored unless already Explored, and optionally shows hidden map-visible
		/// locations in the explored set.
		/// </summary>
		public void RevealAreaBiomes(int x, int y, bool changeMap)
		{
			HexCoord startCoord = new HexCoord(x, y);

			// explore center tile
			var mainBiome = GetBiomeByCoord(startCoord);

			// explore neighbour biomes
			HashSet<Biome> neighbourBiomes = GetBiomeNeighbours(mainBiome);

			neighbourBiomes.Add(mainBiome);
			// set biome explored
			foreach (var biome in neighbourBiomes)
			{
				if (biome == null)
					continue;

				SetBiomeVisibility(biome, eVisibility.Explored);

				// reveal neighbour biome border
				var borderingBiomes = GetBiomeNeighbours(biome);
				foreach (var borderBiome in borderingBiomes)
				{
					// Biomes explored earlier in the loop keep their state. Null neighbours from
					// the map edge are skipped.
					if (borderBiome != null && borderBiome.Visibility != eVisibility.Explored)
					{
						SetBiomeVisibility(borderBiome, eVisibility.PartiallyExplored);
					}
				}
			}

			// reveal visible locations
			List<Location> neighbourLocations = GetLocationsByBiomes(neighbourBiomes);
			
			// Locations on cells just set to Explored were already made Visible by
			// SetCoordVisibility; this loop reaches the rest, such as those in biomes whose data
			// was already Explored. With changeMap false, no location changes here.
			foreach (var location in neighbourLocations)
			{
				if (location == null)
				{
					continue;
				}

				if (location.Type.ShowOnMap && location.Visibility == eVisibility.Hidden)
				{
					if (changeMap)
					{
						location.Visibility = eVisibility.Visible;
						OnLocationVisibilityChange?.Invoke(location);
					}
				}
			}
		}

		/// <summary>
		/// Throws for a biome that never went through SetBiome or deserialization. Does nothing
		/// when the biome already has this visibility; otherwise updates each of its cells and
		/// raises the biome event.
		/// </summary>
		private void SetBiomeVisibility(Biome biome, eVisibility visibility)
		{
			var biomeData = _biomesData[biome];

			if (biomeData.Visibility == visibility)
				return;

			biomeData.Visibility = visibility;

			HashSet<HexCoord> coords = GetBiomeCoords(biome);

			SetCoordsVisibility(coords, visibility);
			
			OnBiomeVisibilityChange?.Invoke(biome);
		}

		private void SetCoordsVisibility(IEnumerable<HexCoord> coords, eVisibility newVisibility)
		{
			foreach (var coord in coords)
			{
				SetCoordVisibility(newVisibility, coord);
			}
		}

		/// <summary>
		/// PartiallyExplored only upgrades cells that are Hidden, Any or already PartiallyExplored,
		/// so an Explored cell is not downgraded by it; any other value is set unconditionally.
		/// Making a cell Explored also makes its location Visible and raises the location event. A
		/// cell outside the map throws.
		/// </summary>
		private void SetCoordVisibility(eVisibility newVisibility, HexCoord coord)
		{
			var data = GetCoordData(coord);
			var visibility = data.Visibility;
			
			if (newVisibility == eVisibility.PartiallyExplored)
			{
				switch (visibility)
				{
					case eVisibility.Hidden:
						data.Visibility = newVisibility;
						break;
					case eVisibility.Any:
					case eVisibility.PartiallyExplored:
						data.Visibility = newVisibility;
						break;
				}
			}
			else
			{
				data.Visibility = newVisibility;
			}

			if (data.Location != null &&
				data.Location.Visibility != eVisibility.Visible &&
				newVisibility == eVisibility.Explored)
			{
				data.Location.Visibility = eVisibility.Visible;
				OnLocationVisibilityChange?.Invoke(data.Location);
			}
		}

		/// <summary>
		/// Null for a biome with no data.
		/// </summary>
		public BiomeData GetBiomeData(Biome biome)
		{
			if (_biomesData.ContainsKey(biome))
				return _biomesData[biome];

			return null;
		}

		List<Location> GetLocationsByBiomes(IEnumerable<Biome> biomes)
		{
			List<Location> locations = new List<Location>();

			foreach (var biome in biomes)
			{
				locations.AddRange(GetLocationsByBiome(biome));
			}

			return locations;
		}

		/// <summary>
		/// Empty for a null biome; throws for a biome missing from the cell index.
		/// </summary>
		private List<Location> GetLocationsByBiome(Biome biome)
		{
			List<Location> locations = new List<Location>();
			if (biome == null)
				return locations;

			foreach (var coord in _biomeCoords[biome])
			{
				Location loc = _coordsData[coord].Location;
				if (loc != null)
					locations.Add(loc);
			}

			return locations;
		}

		/// <summary>
		/// May contain null for cells without a biome; off-map cells are skipped.
		/// </summary>
		HashSet<Biome> GetBiomes(IEnumerable<HexCoord> coords)
		{
			HashSet<Biome> foundBiomes = new HashSet<Biome>();
			
			foreach (var coord in coords)
			{
				if (_coordsData.ContainsKey(coord))
				{
					foundBiomes.Add(_coordsData[coord].Biome);
				}
			}

			return foundBiomes;
		}

		List<Location> GetLocationsByCoords(IEnumerable<HexCoord> coords)
		{
			List<Location> locations = new List<Location>();
			
			foreach (var coord in coords)
			{
				if (_coordsData.ContainsKey(coord))
				{
					var location = _coordsData[coord].Location;
					if (location != null)
						locations.Add(location);
				}
			}

			return locations;
		}
		/// <summary>
		/// Zones by corrected column against SizeX: e.g. SizeX 20 gives empire for x &lt; 5,
		/// wildlands for x ≥ 5 and distorted lands for x &gt; 15, so distorted lands lie inside the
		/// wildlands.
		/// </summary>
		public bool IsEmpire(HexCoord coord)
		{
			return (HexUtils.GetCorrected(coord).x < SizeX / 4f);
		}
		public bool isWildlands(HexCoord coord)
		{
			return (HexUtils.GetCorrected(coord).x >= SizeX / 4f);
		}
		public bool isDistortedlands(HexCoord coord)
		{
			return (HexUtils.GetCorrected(coord).x > SizeX*3 / 4f);
		}
		/// <summary>
		/// Returns the live cached set when present, else a new empty set.
		/// </summary>
		public HashSet<HexCoord> GetBiomeCoords(Biome biome)
		{
			HashSet<HexCoord> coords = new HashSet<HexCoord>();
			if (_biomeCoords.ContainsKey(biome))
			{
				coords = _biomeCoords[biome];
			}
			return coords;
		}

		/// <summary>
		/// An off-map neighbour counts as different unless this cell itself has no biome.
		/// </summary>
		public bool IsBiomeEdge(HexCoord coord)
		{
			Biome currBiome = GetCoordData(coord)?.Biome;

			foreach (var neigh in coord.Neighbors())
			{	
				if (GetCoordData(neigh)?.Biome != currBiome)
					return true;
			}

			return false;
		}
		
		/// <summary>
		/// With no biomes, returns the centre by size; otherwise the first biome-less cell found
		/// next to a biome cell, in set enumeration order, falling back to the first cell. An empty
		/// map throws on that fallback.
		/// </summary>
		public HexCoord GetEmptyEdgeBiomeCoord()
		{
			if (Biomes.Count == 0)
			{
				return new HexCoord{ X = SizeX / 2, Y = SizeY / 2};
			}
			foreach (var coord in _emptyCoords)
			{
				foreach (var neigh in coord.Neighbors())
				{
					if (GetBiomeByCoord(neigh) != null)
						return coord;
				}
			}

			return Coords.First();
		}

		public List<HexCoord> FindPathByHeightmap(HexCoord from, HexCoord to)
		{
			return FindPath(from, to, true);
		}

		public void SetBiome(List<HexCoord> coords, Biome biome)
		{
			foreach (var coord in coords)
			{
				SetBiome(coord, biome);
			}
		}

		public CoordData GetCoordData(HexCoord coord)
		{
			if (_coordsData.ContainsKey(coord))
			{
				return _coordsData[coord];
			}
			return null;
		}

		/// <summary>
		/// Walks the six neighbours in order: a neighbour in the cell's own biome resets the set,
		/// and any other adds its biome. True once three distinct values, null included, are held,
		/// e.g. neighbours B then C around a cell in A.
		/// </summary>
		public bool IsBiomeCross(HexCoord coord)
		{
			var coordBiome = GetCoordData(coord);
			HashSet<Biome> biomes = new HashSet<Biome>();
			biomes.Add(coordBiome.Biome);
			for (int i = 0; i < 6; i++)
			{
				if (GetCoordData(coord.Neighbor(i))?.Biome == coordBiome.Biome)
				{
					biomes.Clear();
					biomes.Add(coordBiome.Biome);
				}
				else
				{
					biomes.Add(GetCoordData(coord.Neighbor(i))?.Biome);
				}

				if (biomes.Count >= 3)
					return true;
			}
			return false;
		}

		/// <summary>
		/// True when the cell and its neighbours at corner and corner + 1 all differ in biome, null
		/// counting as one value.
		/// </summary>
		public bool IsBiomeCrossHexCorner(HexCoord coord, int corner)
		{
			HashSet<Biome> biomes = new HashSet<Biome>();

			biomes.Add(GetCoordData(coord)?.Biome);
			biomes.Add(GetCoordData(coord.Neighbor(corner))?.Biome);
			biomes.Add(GetCoordData(coord.Neighbor(corner + 1))?.Biome);

			if (biomes.Count >= 3)
				return true;
			else
				return false;
		}

		/// <summary>
		/// First corner index from 0 to 5 passing the same test as IsBiomeCrossHexCorner, or -1.
		/// </summary>
		public int GetBiomeCrossHexCornerIndex(HexCoord coord)
		{
			HashSet<Biome> biomes = new HashSet<Biome>();

			for (int i = 0; i < 6; i++)
			{
				biomes.Clear();

				biomes.Add(GetCoordData(coord)?.Biome);
				biomes.Add(GetCoordData(coord.Neighbor(i))?.Biome);
				biomes.Add(GetCoordData(coord.Neighbor(i + 1))?.Biome);

				if (biomes.Count >= 3)
					return i;
			}
			
			return -1;
		}

		/// <summary>
		/// Copies the per-cell and per-biome tables into the serialized lists, in dictionary
		/// enumeration order.
		/// </summary>
		void OnBeforeSerialize()
		{
			s_CoordDatas = _coordsData.Values.ToList();
			s_BiomeDatas = _biomesData.Values.ToList();
		}
		/// <summary>
		/// Runtime state comes only from the lists; the caches MapInit builds at generation are
		/// rebuilt from them.
		/// </summary>
		void OnAfterDeserialize()
		{
			// ToDictionary throws if a list is null, holds a null entry, or repeats a coordinate
			// or biome, so the lists must be complete.
			_coordsData = s_CoordDatas.ToDictionary(data => data.Coord, data => data);
			_biomesData = s_BiomeDatas.ToDictionary(data => data.Biome, data => data);

			// Biomes comes only from cells, so a BiomeData whose biome lies on no cell stays in
			// _biomesData but not in Biomes.
			Coords = new HashSet<HexCoord>(s_CoordDatas.Select(data => data.Coord));
			Locations = new HashSet<Location>(s_CoordDatas.Where(data => data.Location != null).Select(data => data.Location));
			Biomes = new HashSet<Biome>(s_CoordDatas.Where(data => data.Biome != null).Select(data => data.Biome));

			_coordsData = s_CoordDatas.ToDictionary(data => data.Coord, data => data);
			_biomesData = s_BiomeDatas.ToDictionary(data => data.Biome, data => data);
			// Rebuilds the biome cell index and costs from the new tables.
			MapInit();
		}

		/// <summary>
		/// Signature of the per-field readers stored in ReadField.
		/// </summary>
		private delegate void DReadHexMapField(GBufferReader br, HexMap obj);
    }
}
