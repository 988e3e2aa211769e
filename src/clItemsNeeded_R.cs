/*
 * Builds, once per type, the table that version-safe reading uses to decode each field by key.
 * Every field reader is stored under two keys: one hashed from two numeric constants and one
 * hashed from the field's name and type strings. DeserializeFieldVersionSafe tries the first key
 * and then falls back to the second.
 */
using System.Collections.Generic;

namespace LogicEngine
{
	public partial class clItemsNeeded
	{
		/// <summary>
		/// C# runs this initializer before the static constructor body, so ReadField is already
		/// non-null when that body fills it.
		/// </summary>
		private static Dictionary<string, DReadclItemsNeededField> ReadField = new Dictionary<string, DReadclItemsNeededField>();
		private delegate void DReadclItemsNeededField(GBufferReader br, clItemsNeeded obj);
		static clItemsNeeded()
		{
			Dictionary<string, DReadclItemsNeededField> d = ReadField;
			string key;
			DReadclItemsNeededField f;
			key = Utils.GetHash("ItemType", "clItemType");
			// Decodes the marker written by SerializeBinVersionSafe. A marker of -1 means null. A
			// marker of -2 is followed by a static ID looked up in ClassCreator.StaticObjects,
			// where 0 or an unknown ID gives null. Any other value is a HashID: it either reuses
			// an object already read from this buffer, or is followed by a class name and that
			// object's own field list.
			d[Utils.GetHash(4396373229794618083, 1405742100731796767)] = f = delegate(GBufferReader br, clItemsNeeded obj)
				{
					int hash = 0;
					hash = br.ReadInt32();
					if(hash == -1) obj.ItemType = null; else
					if(hash == -2)
					{
						long staticID = br.ReadInt64();
						if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj.ItemType = (clItemType)ClassCreator.StaticObjects[staticID]; else obj.ItemType = null;
					}else
					{
					if(br.ContainReadObject(hash))
						obj.ItemType = (clItemType)br.GetReadObject(hash);
					else {
					obj.ItemType = ClassCreator.Create(br.ReadString()) as clItemType;
					if(obj.ItemType != null)
					{
						// Registered before the nested read, so a later reference to the same hash
						// inside it resolves to this instance.
						br.AddToReadObject(hash, obj.ItemType);
						obj.ItemType.DeserializeBinVersionSafe(br);
					}
					}}
				};
			// The same delegate also goes under the name-and-type key.
			d[key] = f;		
			Dictionary<string, DReadclItemsNeededField> d0 = ReadField;
			string key0;
			DReadclItemsNeededField f0;
			key0 = Utils.GetHash("Quantity", "int");
			d0[Utils.GetHash(7999252931738022925, 1)] = f0 = delegate(GBufferReader br, clItemsNeeded obj)
				{
					obj.Quantity = br.ReadInt32();
				};
			d0[key0] = f0;		
			Dictionary<string, DReadclItemsNeededField> d1 = ReadField;
			string key1;
			DReadclItemsNeededField f1;
			key1 = Utils.GetHash("Level", "int");
			d1[Utils.GetHash(7732807118050649996, 1)] = f1 = delegate(GBufferReader br, clItemsNeeded obj)
				{
					obj.Level = br.ReadInt32();
				};
			d1[key1] = f1;		
			Dictionary<string, DReadclItemsNeededField> d2 = ReadField;
			string key2;
			DReadclItemsNeededField f2;
			key2 = Utils.GetHash("Property", "clIngredientPropertyType");
			d2[Utils.GetHash(5470044754761054602, 991488818885751127)] = f2 = delegate(GBufferReader br, clItemsNeeded obj)
				{
					int hash = 0;
					hash = br.ReadInt32();
					if(hash == -1) obj.Property = null; else
					if(hash == -2)
					{
						long staticID = br.ReadInt64();
						if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj.Property = (clIngredientPropertyType)ClassCreator.StaticObjects[staticID]; else obj.Property = null;
					}else
					{
					if(br.ContainReadObject(hash))
						obj.Property = (clIngredientPropertyType)br.GetReadObject(hash);
					else {
					obj.Property = ClassCreator.Create(br.ReadString()) as clIngredientPropertyType;
					if(obj.Property != null)
					{
						br.AddToReadObject(hash, obj.Property);
						obj.Property.DeserializeBinVersionSafe(br);
					}
					}}
				};
			d2[key2] = f2;		
		}
	}
}
