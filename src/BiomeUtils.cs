/*
 * Extension helpers that read the hex coordinate of a location or biome and filter biome lists
 * with FindAll, which returns a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
    public static class BiomeUtils
    {
        public static HexCoord GetHexCoord(this Location location)
        {
            return location.Coord;
        }
        public static HexCoord GetHexCoord(this Biome location)
        {
            return location.Coord;
        }

        /// <summary>
        /// An empty allowedBiomeTypes list yields an empty result.
        /// </summary>
        public static List<Biome> ByType(this List<Biome> biomes, List<clBiomeType> allowedBiomeTypes)
        {
            return biomes.FindAll(l => allowedBiomeTypes.Contains(l.Type));
        }

        public static List<Biome> ByDangerLevel(this List<Biome> biomes, int min, int max)
        {
            return biomes.FindAll(l => true);
        }
    }
}
