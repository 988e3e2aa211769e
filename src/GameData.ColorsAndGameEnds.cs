/*
 * Gives named static access to fixed slots of three shared GameData collections: colors, color
 * types and game endings. Each getter and its setter use the same constant index. Assigning
 * through a property therefore replaces the entry that code indexing the collection directly will
 * also see. The properties do no checks of their own, so an unfilled slot yields whatever the
 * collection returns for that index. The color slots here run without gaps from 29 to 73: hair
 * first, then eyes, then skin.
 */
namespace LogicEngine
{
  public static partial class GameData
  {
		public static partial class Colors_Obj
		{
			/// <summary>
			/// Hair colors map to the index one below their number: HairColor_30 reads slot 29, and
			/// HairColor_37 reads slot 36, the last hair slot before the eye colors begin.
			/// </summary>
			public static clColor HairColor_30
			{
				get { return Colors[29]; }
				set { Colors[29] = value; }
			}
			public static clColor HairColor_31
			{
				get { return Colors[30]; }
				set { Colors[30] = value; }
			}
			public static clColor HairColor_32
			{
				get { return Colors[31]; }
				set { Colors[31] = value; }
			}
			public static clColor HairColor_33
			{
				get { return Colors[32]; }
				set { Colors[32] = value; }
			}
			public static clColor HairColor_34
			{
				get { return Colors[33]; }
				set { Colors[33] = value; }
			}
			public static clColor HairColor_35
			{
				get { return Colors[34]; }
				set { Colors[34] = value; }
			}
			public static clColor HairColor_36
			{
				get { return Colors[35]; }
				set { Colors[35] = value; }
			}
			public static clColor HairColor_37
			{
				get { return Colors[36]; }
				set { Colors[36] = value; }
			}
			/// <summary>
			/// Eye colors start right after the last hair slot, so EyesColor_n uses slot 36 + n;
			/// for example, EyesColor_01 is 37 and EyesColor_22 is 58. The indices are constants,
			/// so if the collection's order changes, these properties point at other colors with no
			/// error.
			/// </summary>
			public static clColor EyesColor_01
			{
				get { return Colors[37]; }
				set { Colors[37] = value; }
			}
			public static clColor EyesColor_02
			{
				get { return Colors[38]; }
				set { Colors[38] = value; }
			}
			public static clColor EyesColor_03
			{
				get { return Colors[39]; }
				set { Colors[39] = value; }
			}
			public static clColor EyesColor_04
			{
				get { return Colors[40]; }
				set { Colors[40] = value; }
			}
			public static clColor EyesColor_05
			{
				get { return Colors[41]; }
				set { Colors[41] = value; }
			}
			public static clColor EyesColor_06
			{
				get { return Colors[42]; }
				set { Colors[42] = value; }
			}
			public static clColor EyesColor_07
			{
				get { return Colors[43]; }
				set { Colors[43] = value; }
			}
			public static clColor EyesColor_08
			{
				get { return Colors[44]; }
				set { Colors[44] = value; }
			}
			public static clColor EyesColor_09
			{
				get { return Colors[45]; }
				set { Colors[45] = value; }
			}
			public static clColor EyesColor_10
			{
				get { return Colors[46]; }
				set { Colors[46] = value; }
			}
			public static clColor EyesColor_11
			{
				get { return Colors[47]; }
				set { Colors[47] = value; }
			}
			public static clColor EyesColor_12
			{
				get { return Colors[48]; }
				set { Colors[48] = value; }
			}
			public static clColor EyesColor_13
			{
				get { return Colors[49]; }
				set { Colors[49] = value; }
			}
			public static clColor EyesColor_14
			{
				get { return Colors[50]; }
				set { Colors[50] = value; }
			}
			public static clColor EyesColor_15
			{
				get { return Colors[51]; }
				set { Colors[51] = value; }
			}
			public static clColor EyesColor_16
			{
				get { return Colors[52]; }
				set { Colors[52] = value; }
			}
			public static clColor EyesColor_17
			{
				get { return Colors[53]; }
				set { Colors[53] = value; }
			}
			public static clColor EyesColor_18
			{
				get { return Colors[54]; }
				set { Colors[54] = value; }
			}
			public static clColor EyesColor_19
			{
				get { return Colors[55]; }
				set { Colors[55] = value; }
			}
			public static clColor EyesColor_20
			{
				get { return Colors[56]; }
				set { Colors[56] = value; }
			}
			public static clColor EyesColor_21
			{
				get { return Colors[57]; }
				set { Colors[57] = value; }
			}
			public static clColor EyesColor_22
			{
				get { return Colors[58]; }
				set { Colors[58] = value; }
			}
			/// <summary>
			/// Skin colors follow the eyes: SkinColor_n uses slot 58 + n, so SkinColor_01 is 59 and
			/// SkinColor_15 is 73, the highest color index used here.
			/// </summary>
			public static clColor SkinColor_01
			{
				get { return Colors[59]; }
				set { Colors[59] = value; }
			}
			public static clColor SkinColor_02
			{
				get { return Colors[60]; }
				set { Colors[60] = value; }
			}
			public static clColor SkinColor_03
			{
				get { return Colors[61]; }
				set { Colors[61] = value; }
			}
			public static clColor SkinColor_04
			{
				get { return Colors[62]; }
				set { Colors[62] = value; }
			}
			public static clColor SkinColor_05
			{
				get { return Colors[63]; }
				set { Colors[63] = value; }
			}
			public static clColor SkinColor_06
			{
				get { return Colors[64]; }
				set { Colors[64] = value; }
			}
			public static clColor SkinColor_07
			{
				get { return Colors[65]; }
				set { Colors[65] = value; }
			}
			public static clColor SkinColor_08
			{
				get { return Colors[66]; }
				set { Colors[66] = value; }
			}
			public static clColor SkinColor_09
			{
				get { return Colors[67]; }
				set { Colors[67] = value; }
			}
			public static clColor SkinColor_10
			{
				get { return Colors[68]; }
				set { Colors[68] = value; }
			}
			public static clColor SkinColor_11
			{
				get { return Colors[69]; }
				set { Colors[69] = value; }
			}
			public static clColor SkinColor_12
			{
				get { return Colors[70]; }
				set { Colors[70] = value; }
			}
			public static clColor SkinColor_13
			{
				get { return Colors[71]; }
				set { Colors[71] = value; }
			}
			public static clColor SkinColor_14
			{
				get { return Colors[72]; }
				set { Colors[72] = value; }
			}
			public static clColor SkinColor_15
			{
				get { return Colors[73]; }
				set { Colors[73] = value; }
			}
		}
		/// <summary>
		/// Color types are in a different order from the color slots above: eyes at 0, skin at 1
		/// and hair at 2, while the color slots run hair, eyes, skin.
		/// </summary>
		public static class ColorTypes_Obj
		{
			public static clColorType Eyes
			{
				get { return ColorTypes[0]; }
				set { ColorTypes[0] = value; }
			}
			public static clColorType Skin
			{
				get { return ColorTypes[1]; }
				set { ColorTypes[1] = value; }
			}
			public static clColorType Hair
			{
				get { return ColorTypes[2]; }
				set { ColorTypes[2] = value; }
			}
		}
		/// <summary>
		/// Game endings take the first three slots of GameEnds, with the same read-through and
		/// write-through behavior as the color properties.
		/// </summary>
		public static class GameEnds_Obj
		{
			public static clGameEnd Elixir
			{
				get { return GameEnds[0]; }
				set { GameEnds[0] = value; }
			}
			public static clGameEnd MageDeath
			{
				get { return GameEnds[1]; }
				set { GameEnds[1] = value; }
			}
			public static clGameEnd ManyHandedEnd
			{
				get { return GameEnds[2]; }
				set { GameEnds[2] = value; }
			}
		}
    /// <summary>
    /// Signature for a routine that reads one field from a GBufferReader, the same shape as the
    /// per-field readers that InitializationLogic looks up by hash during version-safe binary
    /// loading.
    /// </summary>
    private delegate void DReadGameDataField(GBufferReader br);
	}
}
