/*
 * Converts between q/r hex coordinates and x/y grid positions, where x = q + r / 2 using C#
 * integer division, and lists the hexes on a ring or in a filled disc around a centre.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
    public static class HexUtils
    {
        public static int GetCorrectedHexX(int x, int y)
        {
            // Inverse of the x conversion: q=3, r=5 gives x=5, and 5 - 5/2 = 3. For negative r,
            // division truncates toward zero in both directions, so the round trip still holds.
            return x - y / 2;
        }

        public static stVector2Int GetCorrected(HexCoord coord)
        {
            return new stVector2Int(coord.q + coord.r / 2, coord.r);
        }

        public static List<HexCoord> GetCircle(HexCoord coord, int radius)
        {
            List<HexCoord> results = new List<HexCoord>();
            results.Add(coord);
            // A radius of 1 gives 1 + 6 = 7 hexes and radius 2 gives 19; a negative radius returns
            // only the centre.
            if (radius == 0)
                return results;
            for (int k = 1; k <= radius; k++)
            {
                results.AddRange(GetRing(coord, k));
            }
            return results;
        }

        public static List<HexCoord> GetRing(HexCoord coord, int radius)
        {
            List<HexCoord> results = new List<HexCoord>();
            if (radius == 0)
            {
                results.Add(coord);
                return results;
            }
            // Starts radius steps from the centre in direction 4 and then walks radius steps in
            // each of the six directions, so radius 2 yields 12 hexes. A negative radius yields an
            // empty list.
            HexCoord hex = coord + HexCoord.NeighborVector(4).Scale(radius);
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < radius; j++)
                {

                    results.Add(hex);
                    hex = hex.Neighbor(i);
                }
            }
            return results;
        }

        public static stVector2Int GetXYFromCoord(HexCoord coord)
        {
            return new stVector2Int(coord.q + coord.r / 2, coord.r);
        }

        public static HexCoord GetCoordFromXY(int x, int y)
        {
            return new HexCoord(x - y / 2, y);
        }
    }

    [Serializable]
    public struct stVector2Int
    {
        public int x;
        public int y;

        public stVector2Int(int a, int b)
        {
            x = a;
            y = b;
        }
    }
}
