/*
 * Supplies a display string for origins and a settable editor-facing name.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
	public partial class clOrigin : BaseObject, ISerializeBin
	{
		public override string ToString()
		{
			// A null Name yields the placeholder text, while an empty Name is returned as it is.
			return Name != null ? Name : "*No origin name*";
		}

		public override string EditorObjectName { get; set; }
	}
}
