using System;

namespace LogicEngine
{
	public partial class clItemsNeeded
	{
		public void CalcMaxSize(ProgressCalc pc)
		{
			// Counts one step each for the start and end records, plus one per written field, to
			// match the items Save writes.
			pc.MaxValue++;
			if(ItemType!=null)
			{
				if(ItemType.clItemType_ObjectID != 0)
				{
					pc.IncMax(1);
				} else
				{
				    // Uses GetHashCode, which is the HashID, as Save does, so repeated sub-objects
				    // are counted once, in the same way Save writes them once.
				    if(!pc.ObjSet.Contains(ItemType.GetHashCode()))
				    {
				        pc.ObjSet.Add(ItemType.GetHashCode());
				ItemType.CalcMaxSize(pc);
					    }
				    else pc.IncMax(1);
				}
			}
			// Zero Quantity or Level is not written by Save, so it is not counted either.
			if(Quantity!=0)pc.IncMax(1);
			if(Level!=0)pc.IncMax(1);
			if(Property!=null)
			{
				if(Property.clIngredientPropertyType_ObjectID != 0)
				{
					pc.IncMax(1);
				} else
				{
				    if(!pc.ObjSet.Contains(Property.GetHashCode()))
				    {
				        pc.ObjSet.Add(Property.GetHashCode());
				Property.CalcMaxSize(pc);
					    }
				    else pc.IncMax(1);
				}
			}
			pc.MaxValue++;
		}
	}
}
