// The hex map's parties: forming, moving along a found path, new turns; paths between cells.
using System;
using System.Collections.Generic;
using System.Linq;
using LogicEngine;

namespace Start
{
	public static partial class Program
	{
		/// <summary>
		/// The first of the map's player parties; all party commands act on it.
		/// </summary>
		static Party Party0 => SM.Game.Map.PlayerParties[0];

		static HexCoord Cell(string[] a, int i)
		{
			// Reads q and r from the arguments at i and i + 1, and throws when the map holds no
			// data for that cell.
			var c = new HexCoord(Int(a, i), Int(a, i + 1));
			if (SM.Game.Map.GetCoordData(c) == null) throw new ArgumentException("no cell " + c.q + "," + c.r);
			return c;
		}

		/// <summary>
		/// Each cell is printed as q,r with its move cost in parentheses.
		/// </summary>
		static string Cells(IEnumerable<HexCoord> path) => string.Join(" ", path.Select(c => c.q + "," + c.r + "(" + MapLogic.GetMoveCost(c) + ")"));

		static void ShowParty(Party p) => Console.WriteLine("party at " + p.CurrentCoordinate.q + "," + p.CurrentCoordinate.r + ", " + p.Members.Count + " members, move points " + p.MovePointsLeft + " of " + p.GetMovePoints());

		static partial void AddPartyCommands()
		{
			Add("party", "form | move <q> <r>", a =>
			{
				var p = Party0;
				switch (a[0])
				{
					case "form": p.FormParty(); break;
					case "move":
						// The path is searched from the party's current coordinate to the typed
						// cell.
						var path = MapLogic.MapGetPath(p.CurrentCoordinate, Cell(a, 1));
						if (path.Count == 0) { Console.WriteLine("no path"); return; }
						int moved = 0;
						while (moved < path.Count && p.CanMove()) p.MoveTo(path[moved++]);
						Console.WriteLine("path " + Cells(path) + "; moved " + moved + " of " + path.Count + " cells");
						break;
					default: throw new ArgumentException(a[0]);
				}
				ShowParty(p);
			});
			Add("newturn", "", a => { Party0.NewTurn(); ShowParty(Party0); });
			Add("path", "<q1> <r1> <q2> <r2>", a =>
			{
				var path = MapLogic.MapGetPath(Cell(a, 0), Cell(a, 2));
				// The cost printed is the sum of GetMoveCost over the cells in the path.
				Console.WriteLine(path.Count == 0 ? "no path" : "path " + Cells(path) + ", cost " + path.Sum(MapLogic.GetMoveCost));
			});
		}
	}
}
