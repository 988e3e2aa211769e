// Stands in for the SimplexNoise library (namespace SimplexNoise, static class Noise) that
// HexMap calls for its height map; the package registry does not serve it. Own code: seeded 2D
// simplex noise over a permutation table shuffled from Noise.Seed.
using System;

namespace SimplexNoise
{
	public static class Noise
	{
		static int seed;
		static byte[] perm = BuildPermutation(0);

		/// <summary>
		/// Setting the seed reshuffles the permutation table, so one seed always gives one field.
		/// </summary>
		public static int Seed
		{
			get { return seed; }
			set { seed = value; perm = BuildPermutation(value); }
		}

		/// <summary>
		/// The noise at (x * scale, y * scale) as a pixel value from 0 to 255.
		/// </summary>
		public static float CalcPixel2D(int x, int y, float scale)
		{
			float v = Generate(x * scale, y * scale) * 128f + 128f;
			return Math.Max(0f, Math.Min(255f, v));
		}

		static byte[] BuildPermutation(int s)
		{
			var p = new byte[512];
			var rnd = new Random(s);
			for (int i = 0; i < 256; i++) p[i] = (byte)i;
			for (int i = 255; i > 0; i--)
			{
				int j = rnd.Next(i + 1);
				byte t = p[i]; p[i] = p[j]; p[j] = t;
			}
			Array.Copy(p, 0, p, 256, 256);
			return p;
		}

		/// <summary>
		/// 2D simplex noise, about -1..1: the sum of the three corner contributions of the
		/// triangle (in the skewed grid) that holds the point.
		/// </summary>
		static float Generate(float x, float y)
		{
			const float F2 = 0.366025403f; // (sqrt(3) - 1) / 2
			const float G2 = 0.211324865f; // (3 - sqrt(3)) / 6
			float s = (x + y) * F2;
			int i = (int)Math.Floor(x + s);
			int j = (int)Math.Floor(y + s);
			float t = (i + j) * G2;
			float x0 = x - (i - t);
			float y0 = y - (j - t);
			int i1 = x0 > y0 ? 1 : 0;
			int j1 = 1 - i1;
			float x1 = x0 - i1 + G2;
			float y1 = y0 - j1 + G2;
			float x2 = x0 - 1f + 2f * G2;
			float y2 = y0 - 1f + 2f * G2;
			int ii = i & 255;
			int jj = j & 255;
			float n = Corner(perm[ii + perm[jj]], x0, y0)
				+ Corner(perm[ii + i1 + perm[jj + j1]], x1, y1)
				+ Corner(perm[ii + 1 + perm[jj + 1]], x2, y2);
			return 40f * n;
		}

		static float Corner(int hash, float x, float y)
		{
			float t = 0.5f - x * x - y * y;
			if (t < 0f) return 0f;
			t *= t;
			int h = hash & 7;
			float u = h < 4 ? x : y;
			float v = h < 4 ? y : x;
			return t * t * (((h & 1) != 0 ? -u : u) + ((h & 2) != 0 ? -2f * v : 2f * v));
		}
	}
}
