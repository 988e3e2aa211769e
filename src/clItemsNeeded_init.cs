namespace LogicEngine
{
	public partial class clItemsNeeded
	{
		~clItemsNeeded()
		{	
		}
		
		public void Clear()
		{						
			// Throws NullReferenceException when ItemType or Property is null. The shared
			// sub-objects themselves are cleared, not detached.
			ItemType.Clear();
			Quantity = 0;
			Level = 0;
			Property.Clear();
					}
		
		public clItemsNeeded Clone()
		{
			return new clItemsNeeded(this);
		}
	}
}
