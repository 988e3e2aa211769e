/*
 * Holds the static-object id exposed through Static_ObjectID, and a global hook that only the
 * parameterless constructor calls for each new instance.
 */
using System;

namespace LogicEngine
{
	public partial class clEffectSystem : BaseObject, ISerializeBin
	{
		public static Action<clEffectSystem> OnObjectCreated = null;

		public long clEffectSystem_ObjectID;

		public override long Static_ObjectID
		{
			get { return clEffectSystem_ObjectID; }
		}

		public clEffectSystem()
		{
			if(OnObjectCreated != null)
				OnObjectCreated(this);
		}
	}
}
