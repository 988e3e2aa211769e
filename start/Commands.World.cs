// World commands: the generated hex map (size, biomes, locations, the spire) and its cells.
using System;
using System.Linq;
using LogicEngine;

namespace Start
{
	public static partial class Program
	{
		/// <summary>A table entry by its editor name (the types of the map share one name text).</summary>
		static string Named(BaseObject o) => o?.EditorObjectName ?? "none";

		static partial void AddWorldCommands()
		{
			Add("map", "", a =>
			{
				var map = SM.Game.Map;
				var spire = SM.Game.Spire.Coord;
				Console.WriteLine("map " + map.SizeX + "x" + map.SizeY + ", " + map.Coords.Count + " cells, " + map.Biomes.Count + " biomes, " + map.Locations.Count + " locations");
				// GetBiomeByCoord may give null for the spire's cell, and Named then prints none.
				Console.WriteLine("spire at " + spire.q + " " + spire.r + " in " + Named(map.GetBiomeByCoord(spire)?.Type));
				// Biome types are sorted by how many biomes they have, most first, ties by name;
				// each line sums the cells of all biomes of that type.
				foreach (var g in map.Biomes.GroupBy(b => b.Type).OrderByDescending(g => g.Count()).ThenBy(g => Named(g.Key)))
					Console.WriteLine("  biome " + Named(g.Key) + ": " + g.Count() + ", " + g.Sum(b => map.GetBiomeCoords(b).Count) + " cells");
				foreach (var g in map.Locations.GroupBy(l => l.Type).OrderByDescending(g => g.Count()).ThenBy(g => Named(g.Key)))
					Console.WriteLine("  location " + Named(g.Key) + ": " + g.Count());
			});
			Add("cell", "<q> <r>", a =>
			{
				// GetCoordData gives null for a coordinate the map lacks, which the check below
				// reports.
				var data = SM.Game.Map.GetCoordData(new HexCoord(Int(a, 0), Int(a, 1)));
				if (data == null)
				{
					Console.WriteLine("no such cell");
					return;
				}
				// With no biome the move cost prints as empty text, since the null-conditional
				// yields null there.
				Console.WriteLine("cell " + a[0] + " " + a[1] + ": " + Named(data.Biome?.Type) + " (move cost " + data.Biome?.Type.MoveCost + "), " + data.Visibility);
				if (data.Coord == SM.Game.Spire.Coord) Console.WriteLine("  the spire");
				var loc = data.Location;
				// Deposits add their resource item and amount, dwellings their population and
				// creature; other locations show only type, level and visibility.
				if (loc != null)
					Console.WriteLine("  location " + Named(loc.Type) + ", level " + loc.Level + ", " + loc.Visibility
						+ (loc is Deposit d ? ", resource " + d.Resource.Item + " " + d.Resource.Deposit : "")
						+ (loc is Dwelling w ? ", " + w.Population + " " + Named(w.Creature) : ""));
			});
		}
	}
}
