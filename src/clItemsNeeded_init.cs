namespace LogicEngine
{
	public partial class clItemsNeeded
	{
		~clItemsNeeded()
		{	
		}
		
		public void Clear()
		{						
			// The shared sub-objects are detached, not cleared.
			ItemType = null;
			Quantity = 0;
			Level = 0;
			Property = null;
					}
		
		public clItemsNeeded Clone()
		{
			return new clItemsNeeded(this);
		}
	}
}
