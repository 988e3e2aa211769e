/*
 * Clear empties the two effect lists in place and then runs the base clearing, while Clone returns
 * a copy made by the copy constructor.
 */
namespace LogicEngine
{
	public partial class clEffectSystem : BaseObject, ISerializeBin
	{
		/*		Clear				*/
		public override void Clear()
		{
			if(AlchemyEffects != null)
			{
				AlchemyEffects.Clear();
			}
if(SpellEffects != null)
			{
				SpellEffects.Clear();
			}
			base.Clear();
		}

		public clEffectSystem Clone()
		{
			return new clEffectSystem(this);
		}
	}
}
