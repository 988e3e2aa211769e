/*
 * Counts ahead of time how many items Save will write for this object, so a ProgressCalc has a
 * known maximum before saving starts. It follows Save's branches: one item each for the opening
 * and closing markers, one per nonzero field, and for each non-null list a header, a Count item
 * and an end marker plus one item per element. A non-static element is expanded the first time its
 * hash is seen, and later repeats count as one reference. Example: ID and both tag IDs nonzero,
 * Priority 3, other numbers zero, AbItems null and PredictableEvents empty give 1+1+1+1+1+3+1 = 9.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
	public partial class clBiomeType
	{
		public override void CalcMaxSize(ProgressCalc pc)
		{
			//Запись типа.
			pc.MaxValue += 1;

			if (ID != 0) pc.IncMax(1);
			
			//Property AbItems, Type List<clAbilityItem>
			if (AbItems != null)
			{
				// These two count the list's opening item and its Count item, matching the first
				// two writes in Save.
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i=0; i<AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0) //static
						{
							pc.IncMax(1); //static_id   clAbilityItem
						}
						else
						{
							// pc.ObjSet holds the hashes already counted, so an element shared
							// between slots or lists is expanded only once.
							if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								pc.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].CalcMaxSize(pc); 
							}
							else pc.IncMax(1);//hash - id
						}

					}
					else
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}

			
			if (Name_TagID != 0) pc.IncMax(1);
			
			
			if (Text_TagID != 0) pc.IncMax(1);
			
			
			if (Priority != 0) pc.IncMax(1);
			
			
			if (EmpireGen != 0) pc.IncMax(1);
			
			
			if (WildGen != 0) pc.IncMax(1);
			
			
			if (DistortedGen != 0) pc.IncMax(1);
			
			
			if (MoveCost != 0) pc.IncMax(1);
			
			
			if (GatherRadius != 0) pc.IncMax(1);
			
			
			if (ScoutingBonus != 0) pc.IncMax(1);
			
			
			if (HideLevel != 0) pc.IncMax(1);
			
			
			if (Unique) pc.IncMax(1);
			
			
			//Property PredictableEvents, Type List<clAbilityItem>
			if (PredictableEvents != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i=0; i<PredictableEvents.Count; i++)
				{
					if (PredictableEvents[i] != null)
					{
						if (PredictableEvents[i].clAbilityItem_ObjectID != 0) //static
						{
							pc.IncMax(1); //static_id   clAbilityItem
						}
						else
						{
							if (!pc.ObjSet.Contains(PredictableEvents[i].GetHashCode()))
							{
								pc.ObjSet.Add(PredictableEvents[i].GetHashCode());
								PredictableEvents[i].CalcMaxSize(pc); 
							}
							else pc.IncMax(1);//hash - id
						}

					}
					else
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}

			pc.MaxValue += 1;// End class
		}
	}
}
