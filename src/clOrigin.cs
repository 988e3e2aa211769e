using System;
using System.Collections.Generic;

namespace LogicEngine
{
	public partial class clOrigin : BaseObject, ISerializeBin
	{
		public static Action<clOrigin> OnObjectCreated;

		public long clOrigin_ObjectID;

		private static Dictionary<string, DReadclOriginField> ReadField;

		public eOriginTime Time;

		public override string ToString()
		{
			// Falls back to a fixed label when Name is null; an empty but non-null Name is
			// returned as is.
			return Name != null ? Name : "*No origin name*";
		}

		public override string EditorObjectName { get; set; }

		/// <summary>
		/// Reports this instance's own clOrigin_ObjectID field.
		/// </summary>
		public override long Static_ObjectID
		{
			get { return clOrigin_ObjectID; }
		}
	}
}
