/*
 * Computes the progress-step total for a Save of this object and adds it to pc, so it tracks the
 * records Save writes. The object's opening and closing records count one step each, and a nonzero
 * ID counts one more. Each non-null list adds a header, a count and an end step, plus one step per
 * element. The exception is a non-static element met for the first time: its hash code is recorded
 * in pc.ObjSet and it counts its own fields recursively.
 */
using System;
using System.Linq;

namespace LogicEngine
{
	public partial class clEffectSystem : BaseObject, ISerializeBin
	{
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++; //Сохранение заголока объекта

			if(ID != 0) pc.IncMax(1); //ID
			if(AbItems != null)
			{
				pc.IncMax(1); //Заголовок списка
				pc.IncMax(1); //Количество записей в списк

				for(int i = 0; i < AbItems.Count; i++)
				{
					//Получение размера элемента списка
					if(AbItems[i] != null)
					{
						// A nonzero object ID means Save writes only a one-record static reference
						// for this element, so it costs a single step.
						if(AbItems[i].clAbilityItem_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							// The first occurrence recurses to count its own fields, and any later
							// occurrence with the same hash code costs one step. Example: the same
							// effect placed twice in the list recurses once and then adds 1.
							if(!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								pc.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);
						}
					}
					else
						pc.IncMax(1);
				}
				pc.IncMax(1); //Конец списка
			}
			if(AlchemyEffects != null)
			{
				pc.IncMax(1); //Заголовок списка
				pc.IncMax(1); //Количество записей в списк

				for(int i = 0; i < AlchemyEffects.Count; i++)
				{
					//Получение размера элемента списка
					if(AlchemyEffects[i] != null)
					{
						if(AlchemyEffects[i].clEffect_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							if(!pc.ObjSet.Contains(AlchemyEffects[i].GetHashCode()))
							{
								pc.ObjSet.Add(AlchemyEffects[i].GetHashCode());
								AlchemyEffects[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);
						}
					}
					else
						pc.IncMax(1);
				}
				pc.IncMax(1); //Конец списка
			}
			if(SpellEffects != null)
			{
				pc.IncMax(1); //Заголовок списка
				pc.IncMax(1); //Количество записей в списк

				for(int i = 0; i < SpellEffects.Count; i++)
				{
					//Получение размера элемента списка
					if(SpellEffects[i] != null)
					{
						if(SpellEffects[i].clEffect_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							if(!pc.ObjSet.Contains(SpellEffects[i].GetHashCode()))
							{
								pc.ObjSet.Add(SpellEffects[i].GetHashCode());
								SpellEffects[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);
						}
					}
					else
						pc.IncMax(1);
				}
				pc.IncMax(1); //Конец списка
			}
			// Counts the closing 'E' record Save writes for this object, pairing with the header
			// increment at the top.
			pc.MaxValue++;
		}
	}
}
