using System.Collections.Generic;

namespace LogicEngine
{
	public partial class clEffectSystem : BaseObject, ISerializeBin
	{
		public clList<clEffect> AlchemyEffects = new clList<clEffect>(); // список эффектов полученных от Alchemy
		public clList<clEffect> SpellEffects = new clList<clEffect>(); // список эффектов полученных от SPells

		/// <summary>
		/// Builds a new list on every read, with alchemy effects first and spell effects after.
		/// Adding to or removing from the result does not change either source list.
		/// </summary>
		public clList<clEffect> Effects
		{
			get
			{
				// Throws if AlchemyEffects is null, which the deserializers can leave it as after
				// reading a -1 count.
				clList<clEffect> lst = new clList<clEffect>(AlchemyEffects);
				lst.AddRange(SpellEffects);
				return lst;
			}
		}
	}
}
