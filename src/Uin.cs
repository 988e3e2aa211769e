/*
 * Generates 63-bit identifiers from the current UTC time, a per-process counter and random bits,
 * and converts them to and from 16-digit hex text. NewUIN works out the calendar year, month and
 * day from the tick count. It packs a seconds value into the upper bits and the counter with
 * random filler into the lower 32 bits. All of this runs under a lock, so the counter and Random
 * are never used concurrently.
 */
namespace LogicEngine {
	using System;
	using System.Globalization;
	using System.Text.RegularExpressions;

	public static class Uin {
		private const long TicksPerMillisecond = 10000L;
		private const long TicksPerSecond = 10000000L;
		private const long TicksPerMinute = 600000000L;
		private const long TicksPerHour = 36000000000L;
		private const long TicksPerDay = 864000000000L;
		private const int DaysPerYear = 365;
		private const int DaysPer4Years = 1461;
		private const int DaysPer100Years = 36524;
		private const int DaysPer400Years = 146097;
		private static readonly Int32[] DaysToMonth365 = new Int32[] { 0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334, 365 };
		private static readonly Int32[] DaysToMonth366 = new Int32[] { 0, 31, 60, 91, 121, 152, 182, 213, 244, 274, 305, 335, 366 };

		static Random random = new Random(System.Environment.TickCount);
		/// <summary>
		/// The counter starts at a random value below 1000 and grows by one per generated id.
		/// </summary>
		static int tick = random.Next(1000);
		static byte[] firstChar = new Byte[] { 0xA0, 0xB0, 0xC0, 0xD0, 0xE0, 0xF0 };

		static object newLocker = new object();
		public static long NewUIN {
			get {
				lock (newLocker) {
					long ticks = DateTime.UtcNow.Ticks;
					tick++;
					int at = (int)(ticks / TicksPerDay);
					int n400 = at / DaysPer400Years;
					at -= n400 * DaysPer400Years;
					int n100 = at / DaysPer100Years;
					// Splits the days since 0001-01-01 into 400-, 100-, 4- and 1-year cycles. The
					// clamps keep the last day of a 400- or 4-year cycle in that cycle's final
					// year rather than in a fifth one.
					if (n100 == 4) n100 = 3;
					at -= n100 * DaysPer100Years;
					int n4 = at / DaysPer4Years;
					at -= n4 * DaysPer4Years;
					int n1 = at / DaysPerYear;
					if (n1 == 4) n1 = 3;
					int year = n400 * 400 + n100 * 100 + n4 * 4 + n1 + 1;
					at -= n1 * DaysPerYear;
					Boolean isLeapYear = (n1 == 3) && ((n4 != 24) || (n100 == 3));

					// at >> 6 gives a month index no later than the right one. The loop then
					// advances to the first month whose starting day exceeds at, so d1 ends as the
					// 1-based month, e.g. day 40 gives 2.
					int d1 = at >> 6;
					if (isLeapYear) {
						while (at >= DaysToMonth366[d1]) d1++;
					} else {
						while (at >= DaysToMonth365[d1]) d1++;
					}

					// Approximates seconds since 2010 using 365-day years and 30-day months, so it
					// is not an exact elapsed time; its low 24 bits fill bits 32..55 of the id.
					uint sec = (uint)((year - 2010) * 365 * 24 * 3600 +  //31536000
						d1 * 30 * 24 * 3600 +			//2592000
						(at + 1) * 24 * 3600 +			//86400
						((int)((ticks / TicksPerHour) % 24)) * 3600 +
						((int)((ticks / TicksPerMinute) % 60)) * 60 +
						((int)((ticks / TicksPerSecond) % 60)));

					Int64 n = tick;
					// Random bytes fill the bytes above the counter up to bit 31, e.g. tick 300
					// keeps bits 0..8 and gets random bytes at bits 16..23 and 24..31.
					if (tick < 256) {
						n |= ((Int64)random.Next(256)) << 8;
						n |= ((Int64)random.Next(256)) << 16;
						n |= ((Int64)random.Next(256)) << 24;
					} else if (tick < 65536) {
						n |= ((Int64)random.Next(256)) << 16;
						n |= ((Int64)random.Next(256)) << 24;
					} else if (tick < 16777216) {
						n |= ((Int64)random.Next(256)) << 24;
					}
					var top = (byte)(sec >> 24);
					top = (byte)((top & 0x0f) | random.Next(255));
					n |= ((Int64)(0xffffff & sec)) << 32 | ((Int64)top) << 56;
					// Clearing the sign bit keeps every id non-negative.
					n &= 0x7fffffffffffffff;
					return n;
				}
			} 
		}
		public static Int64 EmptyUin = 0L;

		/// <summary>
		/// Exactly 16 hex digits are parsed as hex; any other length is parsed as decimal, and a
		/// failed parse yields 0. For example, "1A" passes the pattern but returns 0.
		/// </summary>
		public static long FromString(string s) {
			if (string.IsNullOrEmpty(s) || s == "0") return EmptyUin;
			var r = new Regex(@"\A\b[0-9a-fA-F]+\b\Z");
			if (!r.IsMatch(s)) return EmptyUin;
			Int64 n;
			if (s.Length == 16) {
				Int64.TryParse(s, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out n);
			} else {
				Int64.TryParse(s, out n);
			}
			return n;
		}

		/// <summary>
		/// Pads to 16 uppercase digits, so FromString takes its hex branch and the value
		/// round-trips.
		/// </summary>
		public static string AsString(this long n) {
			string s = n.ToString("X").ToUpper();
			while (s.Length < 16) s = "0" + s;
			return s;
		}
	}
}
