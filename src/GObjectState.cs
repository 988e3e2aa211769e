namespace LogicEngine
{
	/// <summary> The reference markers of BinTypes, written as (int)GObjectState. </summary>
	public enum GObjectState
	{
		Null = BinTypes.Nill,
		StaticObject = BinTypes.StaticObject
	}
}
