namespace LogicEngine
{
	/// <summary>
	/// Reference markers of the binary streams: in place of an object's HashID, Nill stands for
	/// null and StaticObject for a static object whose Int64 id follows.
	/// </summary>
	public static class BinTypes
	{
		public const int Nill = -1;
		public const int StaticObject = -2;
	}
}
