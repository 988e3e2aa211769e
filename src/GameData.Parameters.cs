/*
 * Names the seven entries at indexes 0 to 6 of GameData.Parameters. Each getter returns its fixed
 * slot and each setter overwrites it, so a name and its index reach the same clParameterType
 * entry.
 */
namespace LogicEngine
{
	public static partial class GameData
	{
		public static class Parameters_Obj
		{
			public static clParameterType Power
			{
				get
				{
					return GameData.Parameters[0];
				}
				set
				{
					GameData.Parameters[0] = value;
				}
			}
			public static clParameterType Percent
			{
				get
				{
					return GameData.Parameters[1];
				}
				set
				{
					GameData.Parameters[1] = value;
				}
			}
			public static clParameterType Duration
			{
				get
				{
					return GameData.Parameters[2];
				}
				set
				{
					GameData.Parameters[2] = value;
				}
			}
			public static clParameterType ItemDamage
			{
				get
				{
					return GameData.Parameters[3];
				}
				set
				{
					GameData.Parameters[3] = value;
				}
			}
			public static clParameterType Min
			{
				get
				{
					return GameData.Parameters[4];
				}
				set
				{
					GameData.Parameters[4] = value;
				}
			}
			public static clParameterType Max
			{
				get
				{
					return GameData.Parameters[5];
				}
				set
				{
					GameData.Parameters[5] = value;
				}
			}
			/// <summary>
			/// RealPower is slot 6, the last here. Parameters_Obj.ItemDamage at slot 3 is not the
			/// Events_Obj property of the same name, which reads Events[7].
			/// </summary>
			public static clParameterType RealPower
			{
				get
				{
					return GameData.Parameters[6];
				}
				set
				{
					GameData.Parameters[6] = value;
				}
			}
		}
	}
}
