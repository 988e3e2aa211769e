/*
 * Declares the creation callback, static object ID, editor name and the "ItemType - Quantity" text
 * form of clItemsNeeded.
 */
using System;

namespace LogicEngine
{
	public partial class clItemsNeeded : ISerializeBin
	{
		public static System.Action<clItemsNeeded> OnObjectCreated;
		public long clItemsNeeded_ObjectID = 0;
		public override string ToString()
		{
			return ItemType + " - " + Quantity;
		}
		
		public string EditorObjectName { get; set; }
		public long Static_ObjectID {
			get { return clItemsNeeded_ObjectID; }
		}
	}
}
