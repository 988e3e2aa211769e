/*
 * Gives each instance a per-object hash from ClassCreator.NewHash that also serves as its
 * GetHashCode, so the serializers key shared objects by instance rather than by field values.
 * Holds the four data fields with their defaults.
 */
namespace LogicEngine
{
	public partial class clItemsNeeded
	{
		int hashID = 0;
		public override int GetHashCode() { return HashID; }
		public int HashID
		{
			get 
			{ 
				// Covers instances built without the default constructor, such as copies, whose
				// hashID starts at 0.
				if(hashID == 0)
					System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}
		
		public clItemsNeeded PrototypeObject = null;
		
		public clItemType ItemType = null;
		public int Quantity = 1;
		public int Level = 0;
		public clIngredientPropertyType Property = null;
		
		public clItemsNeeded()
		{
			hashID = ClassCreator.NewHash;
			if(OnObjectCreated != null)
				OnObjectCreated(this);
		}
		
		public virtual void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
		{
		}
		
		public virtual void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
		{
		}
			}
}
