/*
 * Copies the four fields from another instance, sharing its ItemType and Property references
 * rather than cloning them; a null source changes nothing.
 */
namespace LogicEngine
{
	public partial class clItemsNeeded
	{
		public void CopyFrom(clItemsNeeded obj)
		{		
			if(obj == null)
				return;
			
			ItemType=obj.ItemType;
			Quantity=obj.Quantity;
			Level=obj.Level;
			Property=obj.Property;
								}
		
		/// <summary>
		/// Does not chain to the default constructor, so OnObjectCreated is not raised and hashID
		/// stays 0 until HashID is first read.
		/// </summary>
		public clItemsNeeded(clItemsNeeded obj)
		{		
			if(obj == null)
				return;
			
			if(obj.ItemType!=null)
				if(ClassCreator.StaticObjects.ContainsKey(obj.ItemType.Static_ObjectID))
					ItemType=obj.ItemType;
				else
				{
					ItemType=obj.ItemType;
				}
			else
				ItemType=null;
			Quantity=obj.Quantity;
			Level=obj.Level;
			if(obj.Property!=null)
				if(ClassCreator.StaticObjects.ContainsKey(obj.Property.Static_ObjectID))
					Property=obj.Property;
				else
				{
					Property=obj.Property;
				}
			else
				Property=null;
								}
	}
}
