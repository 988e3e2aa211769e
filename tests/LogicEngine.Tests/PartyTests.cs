/*
 * Tests of party movement and path finding on a new game's map. Map and Party read SM.Game.Map and
 * its first player party on each use, so they follow whichever game Engine.NewGame last set.
 * ExploredAt takes the first explored cell at an exact hex distance from the party, and throws if
 * there is none. The last test compares MapGetPath with a cheapest-cost table that the test builds
 * itself by a Dijkstra-style search.
 */
using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using Xunit;

namespace LogicEngine.Tests
{
	/// <summary>Hex parties and paths.</summary>
	public class PartyTests
	{
		static HexMap Map => SM.Game.Map;
		static Party Party => Map.PlayerParties[0];
		/// <summary>
		/// A cell with no coordinate data counts as unexplored, since the ?. comparison is then
		/// false.
		/// </summary>
		static bool Explored(HexCoord c) => Map.GetCoordData(c)?.Visibility == eVisibility.Explored;

		/// <summary>An explored cell at the given distance from the party, on the map.</summary>
		static HexCoord ExploredAt(int distance) => Map.Coords.First(c => Explored(c) && HexCoord.Distance(c, Party.CurrentCoordinate) == distance);

		[Fact]
		public void Party_FormedAndMovedAlongAFoundPath()
		{
			Engine.NewGame();
			Party.FormParty();
			Assert.True(Party.MovePointsLeft > 0);
			var goal = ExploredAt(2);
			var path = MapLogic.MapGetPath(Party.CurrentCoordinate, goal);
			Assert.Equal(goal, path.Last());
			int points = Party.MovePointsLeft;
			foreach (var cell in path) Party.MoveTo(cell);
			Assert.Equal(goal, Party.CurrentCoordinate);
			// Moving onto each cell costs that cell's GetMoveCost; the start cell costs nothing.
			Assert.Equal(points - path.Sum(MapLogic.GetMoveCost), Party.MovePointsLeft);
		}

		[Fact]
		public void Party_NewTurnRefillsUpToTheMaximum_DebtCarries()
		{
			Engine.NewGame();
			Party.FormParty();
			int max = Party.GetMovePoints();
			Party.NewTurn();
			Assert.Equal(max, Party.MovePointsLeft);
			// Spending max + 2 leaves a debt of 2. NewTurn refills only up to max, so for max = 6
			// the party starts the turn with 4.
			Party.SpendMovePoints(max + 2);
			Assert.False(Party.CanMove());
			Party.NewTurn();
			Assert.Equal(max - 2, Party.MovePointsLeft);
		}

		[Fact]
		public void Path_StepsThroughNeighbours_OnlyOverExploredCells()
		{
			Engine.NewGame();
			var start = Party.CurrentCoordinate;
			var goal = ExploredAt(3);
			var path = MapLogic.MapGetPath(start, goal);
			Assert.Equal(goal, path.Last());
			// The path leaves out the start cell: each cell is one step from the one before it,
			// beginning at start.
			Assert.All(path.Zip(path.Prepend(start)), s => Assert.Equal(1, HexCoord.Distance(s.First, s.Second)));
			Assert.All(path, c => Assert.True(Explored(c)));
			Assert.Empty(MapLogic.MapGetPath(start, start));
			// the fog blocks: a hidden cell beyond the explored ones is not reached
			var hidden = Map.Coords.First(c => !Explored(c) && c.CachedNeighbours().All(n => !Explored(n)));
			Assert.Empty(MapLogic.MapGetPath(start, hidden));
		}

		[Fact]
		public void Path_CostsTheLeastOverExploredCells()
		{
			Engine.NewGame();
			var start = Party.CurrentCoordinate;
			// the cheapest cost of each explored cell, cell by cell outward from the party
			var cheapest = new Dictionary<HexCoord, int> { [start] = 0 };
			var open = new List<HexCoord> { start };
			while (open.Count > 0)
			{
				// The open cell with the lowest cost is taken next. A cell may be queued more than
				// once, but a later pass over it finds nothing cheaper.
				var c = open.OrderBy(x => cheapest[x]).First();
				open.Remove(c);
				foreach (var n in c.CachedNeighbours().Where(Explored))
					if (!cheapest.ContainsKey(n) || cheapest[c] + MapLogic.GetMoveCost(n) < cheapest[n])
					{
						cheapest[n] = cheapest[c] + MapLogic.GetMoveCost(n);
						open.Add(n);
					}
			}
			// Every explored cell the search reached must get a path whose summed cost matches the
			// table.
			Assert.All(cheapest.Keys.Where(c => c != start), c => Assert.Equal(cheapest[c], MapLogic.MapGetPath(start, c).Sum(MapLogic.GetMoveCost)));
		}
	}
}
