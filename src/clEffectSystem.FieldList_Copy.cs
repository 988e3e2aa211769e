using System.Collections.Generic;

namespace LogicEngine
{
	public partial class clEffectSystem : BaseObject, ISerializeBin
	{
		/// <summary>
		/// Appends every non-null effect from both lists, alchemy first. AbItems is not walked
		/// here. With goInDeep each effect also appends its own children right after itself, so the
		/// order is depth-first.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			// Always called with false, so base members are never expanded in depth even when
			// goInDeep is true.
			base.GetFieldList(list, false);

			//Обработка списка AlchemyEffects
			if(AlchemyEffects != null)
			{
				foreach(var item in AlchemyEffects)
				{
					if(item != null)
					{
						list.Add(item);
						if(goInDeep)
							item.GetFieldList(list, goInDeep);
					}
				}
			}

			//Обработка списка SpellEffects
			if(SpellEffects != null)
			{
				foreach(var item in SpellEffects)
				{
					if(item != null)
					{
						list.Add(item);
						if(goInDeep)
							item.GetFieldList(list, goInDeep);
					}
				}
			}
		}

		/*		GetAbilityFieldList		*/
		/// <summary>
		/// Возвращает все способности, разбросанные по объекту.
		/// </summary>
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			// This class adds no abilities of its own.
			base.GetAbilityFieldList(list, goInDeep);
		}

		/*		Destructors		*/
		~clEffectSystem()
		{
		}

		/*		CopyFrom		*/
		/// <summary>
		/// Делает копию полей объекта в текущий объект и очищает не копируемые поля текущего объекта (например, ID).
		/// </summary>
		public void CopyFrom(clEffectSystem obj)
		{
			// A null source leaves this object unchanged.
			if(obj == null)
				return;

			// The ID and the three list references are shared with obj, not duplicated. Later
			// edits to either object's lists show in both.
			ID = obj.ID;
			AbItems = obj.AbItems;
			AlchemyEffects = obj.AlchemyEffects;
			SpellEffects = obj.SpellEffects;
		}

		/*		Copy-constructor		*/
		/// <summary>
		/// Копирует поля и объекты, с переназначением ID у скопированных объектов.
		/// </summary>
		public clEffectSystem(clEffectSystem obj)
		{
			if(obj == null)
				return;

			// An early return on a null source skips this, leaving ID and the lists at their
			// defaults.
			ID = Uin.NewUIN;


			// Копируем список активных эффектов
			if(obj.AbItems != null)
			{
				AbItems = new List<clAbilityItem>();
				for(int i = 0; i < obj.AbItems.Count; i++)
				{
					if(obj.AbItems[i] != null)
					{
						// An item found in the static registry is shared rather than cloned, so
						// one instance stays per static id.
						if(ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
						{
							AbItems.Add(obj.AbItems[i]);
						}
						else
						{
							AbItems.Add(new clAbilityItem(obj.AbItems[i]));
						}
					}
					else
						AbItems.Add(null);
				}
			}
			else
				AbItems = null;

			// Копируем список эффектов полученных от Alchemy
			if(obj.AlchemyEffects != null)
			{
				AlchemyEffects = new clList<clEffect>();
				for(int i = 0; i < obj.AlchemyEffects.Count; i++)
				{
					if(obj.AlchemyEffects[i] != null)
					{
						if(ClassCreator.StaticObjects.ContainsKey(obj.AlchemyEffects[i].Static_ObjectID))
						{
							AlchemyEffects.Add(obj.AlchemyEffects[i]);
						}
						else
						{
							AlchemyEffects.Add(new clEffect(obj.AlchemyEffects[i]));
						}
					}
					else
						AlchemyEffects.Add(null);
				}
			}
			else
				AlchemyEffects = null;

			// Копируем список эффектов полученных от SPells
			if(obj.SpellEffects != null)
			{
				SpellEffects = new clList<clEffect>();
				for(int i = 0; i < obj.SpellEffects.Count; i++)
				{
					if(obj.SpellEffects[i] != null)
					{
						if(ClassCreator.StaticObjects.ContainsKey(obj.SpellEffects[i].Static_ObjectID))
						{
							SpellEffects.Add(obj.SpellEffects[i]);
						}
						else
						{
							SpellEffects.Add(new clEffect(obj.SpellEffects[i]));
						}
					}
					else
						SpellEffects.Add(null);
				}
			}
			else
				SpellEffects = null;

		}
	}
}
