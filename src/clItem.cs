/*
 * Holds an item's type, state, ability item list, character reference and integer counters, and
 * converts it to and from raw binary, tagged binary that can skip unknown fields, a record-based
 * text file and a keyed text tree, and applies mod patches. The writers encode each object
 * reference as absent or null, as the referenced object's nonzero static ID, or as a hash whose
 * body follows only at its first appearance in the stream. The binary and record readers map
 * hashes to objects already read and register a new object before reading its body, so repeated
 * references resolve to one instance.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace LogicEngine
{
	/// <summary>
	/// The nine persisted fields are ID, AbItems, ItemType, Quantity, State, Temp, Identify,
	/// Durability and InUse. Each serializer and deserializer below handles all nine, so adding a
	/// field means updating every one of them and the field count written by
	/// SerializeBinVersionSafe.
	/// </summary>
	public class clItem : BaseObject, ISerializeBin
	{		
		/// <summary>
		/// Invoked with the new instance by the parameterless constructor only; the copy
		/// constructor, and therefore Clone, does not call it, so copies are not reported.
		/// </summary>
		public static Action<clItem> OnObjectCreated = null;					
			
		/// <summary>
		/// Static ID of this item when it is a registered static object; set by Deserialize when
		/// isStatic is true and exposed through Static_ObjectID. Zero means the item is not static.
		/// </summary>
		public  long      clItem_ObjectID;
		/// <summary>
		/// Maps a field key from the tagged binary format to the code that reads that field's
		/// value. Each field is entered twice, under its ID key and its name key, so
		/// DeserializeFieldVersionSafe can fall back to the name when the ID key is unknown. The
		/// map is shared by all instances and filled once by the static constructor.
		/// </summary>
		private		static Dictionary<string, DReadclItemField> ReadField = new Dictionary<string, DReadclItemField>();
		delegate	void DReadclItemField(GBufferReader br, clItem obj);

		/// <summary>
		/// Each entry reads exactly the value that SerializeBinVersionSafe writes between a field's
		/// header and its end position. The object-valued readers follow the same null, -2 and hash
		/// protocol as DeserializeBin, but recurse with DeserializeBinVersionSafe because nested
		/// objects were written in the tagged form.
		/// </summary>
		static clItem() {
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = (br, obj) => { obj.ID = br.ReadInt64(); };					
			// Reads a count, where -1 means a null list, followed by one reference per element.
			// Example: count 2 followed by -1, then -2 with a static ID, yields a list holding
			// null and the registered static object, or two nulls if that ID is not in
			// StaticObjects.
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = (br, obj) => { 
				int hash_AbItems;	     			
	     			int entity_count_AbItems;	     			
				entity_count_AbItems = br.ReadInt32();
				if(entity_count_AbItems == -1) { obj.AbItems = null; return; }
				obj.AbItems = new List<clAbilityItem>();
				for(int i = 0; i<entity_count_AbItems; i++) {
					hash_AbItems = br.ReadInt32();	     			
					if(hash_AbItems == -1) { obj.AbItems.Add(null); continue; }
					// -2 marks a static object: the next value is its ID, looked up in
					// ClassCreator.StaticObjects. An ID of zero or an unknown ID yields null
					// instead of an error.
					if(hash_AbItems == -2) {
						long staticID_AbItems = br.ReadInt64();
						if(staticID_AbItems != 0 && ClassCreator.StaticObjects.ContainsKey(staticID_AbItems))
							obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticID_AbItems]);
						else obj.AbItems.Add(null);
						continue;	     			
					}				        
					// Any other value is the writer's hash for the object. A hash already in the
					// reader's table means the body was written earlier in this stream, so the
					// existing instance is reused and no body follows.
					if(br.ContainReadObject(hash_AbItems)) { 
						obj.AbItems.Add((clAbilityItem)br.GetReadObject(hash_AbItems)); continue; 
					} else {
						// On first appearance, the class name string at the start of the nested
						// object's data selects the type to create. If the created object is not a
						// clAbilityItem, the cast gives null and null is stored.
						clAbilityItem obj_AbItems = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if(obj_AbItems != null) {
							// The object is registered under its hash before its body is read, so
							// a reference back to it from inside that body resolves to this same
							// instance.
							br.AddToReadObject(hash_AbItems, obj_AbItems);
							obj_AbItems.DeserializeBinVersionSafe(br);					
						}
						obj.AbItems.Add(obj_AbItems);
					}						     					
				}			    
			};
			// Same reference protocol as for list elements, applied to a single field; -1 sets
			// ItemType to null.
			ReadField[Utils.GetHash("ItemType", "clItemType")] = ReadField[Utils.GetHash(8557458311376947577L, 1405742100731796767L)] = (br, obj) => { 
				int hash_ItemType;	     			
				hash_ItemType = br.ReadInt32();	     			
				if(hash_ItemType == -1) { obj.ItemType = null; return; }
				if(hash_ItemType == -2) {
					long staticID_ItemType = br.ReadInt64();
					if(staticID_ItemType != 0 && ClassCreator.StaticObjects.ContainsKey(staticID_ItemType))
						obj.ItemType = (clItemType)ClassCreator.StaticObjects[staticID_ItemType];
					else obj.ItemType = null;
					return;	     			
				}			        
				if(br.ContainReadObject(hash_ItemType)) { 
					obj.ItemType = (clItemType)br.GetReadObject(hash_ItemType); return; 
				} else {
					obj.ItemType = ClassCreator.Create(br.ReadString()) as clItemType;
					if(obj.ItemType != null) {
						br.AddToReadObject(hash_ItemType, obj.ItemType);
						obj.ItemType.DeserializeBinVersionSafe(br);					
					}
				}			    
			};
			// Assigning through the Quantity property fires OnQuantityChanged during loading, with
			// the previous value passed as the old value.
			ReadField[Utils.GetHash("Quantity", "int")] = ReadField[Utils.GetHash(2702861826946267343L, 1L)] = (br, obj) => { obj.Quantity = br.ReadInt32(); };					
			ReadField[Utils.GetHash("State", "clItemState")] = ReadField[Utils.GetHash(198860434245653270L, 8179251099685922762L)] = (br, obj) => { 
				int hash_State;	     			
				hash_State = br.ReadInt32();	     			
				if(hash_State == -1) { obj.State = null; return; }
				if(hash_State == -2) {
					long staticID_State = br.ReadInt64();
					if(staticID_State != 0 && ClassCreator.StaticObjects.ContainsKey(staticID_State))
						obj.State = (clItemState)ClassCreator.StaticObjects[staticID_State];
					else obj.State = null;
					return;	     			
				}			        
				if(br.ContainReadObject(hash_State)) { 
					obj.State = (clItemState)br.GetReadObject(hash_State); return; 
				} else {
					obj.State = ClassCreator.Create(br.ReadString()) as clItemState;
					if(obj.State != null) {
						br.AddToReadObject(hash_State, obj.State);
						obj.State.DeserializeBinVersionSafe(br);					
					}
				}			    
			};
			ReadField[Utils.GetHash("Temp", "int")] = ReadField[Utils.GetHash(5459072420512328408L, 1L)] = (br, obj) => { obj.Temp = br.ReadInt32(); };					
			ReadField[Utils.GetHash("Identify", "int")] = ReadField[Utils.GetHash(1009516168752845521L, 1L)] = (br, obj) => { obj.Identify = br.ReadInt32(); };					
			ReadField[Utils.GetHash("Durability", "int")] = ReadField[Utils.GetHash(1964280882048617992L, 1L)] = (br, obj) => { obj.Durability = br.ReadInt32(); };					
			ReadField[Utils.GetHash("InUse", "clCharacter")] = ReadField[Utils.GetHash(4716221463265494045L, 8503402090408999174L)] = (br, obj) => { 
				int hash_InUse;	     			
				hash_InUse = br.ReadInt32();	     			
				if(hash_InUse == -1) { obj.InUse = null; return; }
				if(hash_InUse == -2) {
					long staticID_InUse = br.ReadInt64();
					if(staticID_InUse != 0 && ClassCreator.StaticObjects.ContainsKey(staticID_InUse))
						obj.InUse = (clCharacter)ClassCreator.StaticObjects[staticID_InUse];
					else obj.InUse = null;
					return;	     			
				}			        
				if(br.ContainReadObject(hash_InUse)) { 
					obj.InUse = (clCharacter)br.GetReadObject(hash_InUse); return; 
				} else {
					obj.InUse = ClassCreator.Create(br.ReadString()) as clCharacter;
					if(obj.InUse != null) {
						br.AddToReadObject(hash_InUse, obj.InUse);
						obj.InUse.DeserializeBinVersionSafe(br);					
					}
				}			    
			};
 }
		        
		/// <summary>
		/// Receives the item, the old value and the new value each time Quantity is assigned. This
		/// includes assignments of an unchanged value and those made by the loaders, CopyFrom and
		/// Clear.
		/// </summary>
		public DCBAction<clItem, int, int> OnQuantityChanged;

/// <summary>
/// Initial value 1; Clear sets 0, so a cleared item and a freshly constructed one differ here.
/// </summary>
private int f_Quantity = 1;
public   int Quantity {
	get { return f_Quantity; }
	set { 
		// The old value is captured before the store so the handler receives both. The handler
		// runs after the new value is already visible through the getter.
		int fo = f_Quantity;
f_Quantity = value; if(OnQuantityChanged != null) OnQuantityChanged(this, fo, value);
	}
}
		        
		/// <summary>
		/// Same contract as OnQuantityChanged, for Durability.
		/// </summary>
		public DCBAction<clItem, int, int> OnDurabilityChanged;

private int f_Durability = 1;
public   int Durability {
	get { return f_Durability; }
	set { 
		int fo = f_Durability;
f_Durability = value; if(OnDurabilityChanged != null) OnDurabilityChanged(this, fo, value);
	}
}
		
		/// <summary>
		/// ToString, CheckIngredient and both field-list methods read ItemType, and CheckIngredient
		/// requires it to be non-null.
		/// </summary>
		public clItemType ItemType = null;		
		public clItemState State = null;		
		public int Temp = 0;		
		public int Identify = 0;		
		
		/// <summary>
		/// Serialized like the other object references, so a non-static character is written out in
		/// full inside this item's stream the first time it appears there.
		/// </summary>
		public clCharacter InUse = null;

		public override string ToString()
		{
			// Example: an ItemType that prints as Sword, with Durability 5 and Quantity 2, gives
			// "Sword — Durability: 5 — Quantity: 2". With no ItemType, the fixed placeholder text
			// is returned whatever the counters hold.
			return ItemType != null ? ItemType + " — Durability: " + Durability + " — Quantity: " + Quantity : "*No Character name*";
		}

		/// <summary>
		/// Returns true when the property appears in the item type's StableIngredientProps or,
		/// while SM.bActive is true, in the Ingredients list that SM.Ingredients holds under
		/// ItemType.ID. Matching uses == and the first hit returns. ItemType must not be null.
		/// </summary>
		public bool CheckIngredient(clIngredientPropertyType property)
		{
			foreach(clIngredientPropertyType prop in ItemType.StableIngredientProps) {
				if(prop == property) return true;
			}
			if(SM.bActive && SM.Ingredients.ContainsKey(ItemType.ID)) {
				foreach(clIngredientPropertyType prop in SM.Ingredients[ItemType.ID].Ingredients) {
					if(prop == property) return true;
				}
			}
			return false;
		}

		public override string EditorObjectName { get; set; }
		/// <summary>
		/// Writers in this scheme test Static_ObjectID: when it is nonzero, a holder writes this
		/// item as a static ID instead of its body.
		/// </summary>
		public override long Static_ObjectID { get { return clItem_ObjectID; } }

/// <summary>
/// Only this constructor raises OnObjectCreated. DeserializeObject, DeserializeObjectVersionSafe
/// and the static Deserialize create items through it, so loaded items are reported before their
/// fields are filled.
/// </summary>
public clItem() { if(OnObjectCreated != null) OnObjectCreated(this); }
		
		/// <summary>
		/// Appends the base fields without recursion, then ItemType; only when goInDeep is true
		/// does it also descend into ItemType's own fields. The base call always passes false,
		/// unlike GetAbilityFieldList, which passes goInDeep through.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false) {
			base.GetFieldList(list, false);
			if(ItemType != null) {
				list.Add(ItemType);
				if(goInDeep) ItemType.GetFieldList(list, goInDeep);
			}
		}
		
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
			base.GetAbilityFieldList(list, goInDeep);
			if(ItemType != null) {
				list.Add(ItemType);
				if(goInDeep) ItemType.GetAbilityFieldList(list, goInDeep);
			}
		}

~clItem() { }

		/// <summary>
		/// Shallow copy of all nine fields, ID included. The AbItems list itself and every
		/// referenced object are shared with the source, so later changes to the list show in both.
		/// A null source leaves this item unchanged, and the Quantity and Durability assignments
		/// fire this item's change handlers.
		/// </summary>
		public void CopyFrom(clItem obj)
		{
			if(obj == null) return;	
			
			ID = obj.ID;
AbItems = obj.AbItems; 
ItemType = obj.ItemType;
Quantity = obj.Quantity;
State = obj.State;
Temp = obj.Temp;
Identify = obj.Identify;
Durability = obj.Durability;
InUse = obj.InUse;
		}

		/// <summary>
		/// Copy used by Clone. It takes a fresh ID from Uin.NewUIN and builds a new AbItems list in
		/// which static ability items are shared and others are copied with the clAbilityItem copy
		/// constructor. ItemType and InUse are shared, and State is copied unless it is in
		/// StaticObjects. A null source leaves a default item with no ID assigned here.
		/// </summary>
		public clItem(clItem obj)

		{	
			if(obj == null) return;	
	 
			ID = Uin.NewUIN; 
			
			if(obj.AbItems != null) {
				AbItems = new List<clAbilityItem>();
				for(int i=0; i< obj.AbItems.Count; i++) {
					if(obj.AbItems[i] != null) {
						// Objects found in ClassCreator.StaticObjects are kept as the same
						// instance; only the others are duplicated.
						if(ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID)) {
							AbItems.Add(obj.AbItems[i]);
						}
						else {
							AbItems.Add(new clAbilityItem(obj.AbItems[i]));				
						}
					}
					else AbItems.Add(null);
				}
			} else AbItems = null;
			if(obj.ItemType != null) {
				if(ClassCreator.StaticObjects.ContainsKey(obj.ItemType.Static_ObjectID)) {
					ItemType = obj.ItemType;
				}
				else {
					ItemType = obj.ItemType;				
				}
			} else ItemType = null;
			Quantity = obj.Quantity;
			if(obj.State != null) {
				if(ClassCreator.StaticObjects.ContainsKey(obj.State.Static_ObjectID)) {
					State = obj.State;
				}
				else {
					State = new clItemState(obj.State);				
				}
			} else State = null;
			Temp = obj.Temp;
			Identify = obj.Identify;
			Durability = obj.Durability;
			
			if(obj.InUse != null) {
				InUse = obj.InUse;
				
			} else InUse = null;
		}

		/// <summary>
		/// Resets the fields declared here to zero or null, with Quantity and Durability set to 0
		/// rather than their initial 1. This override touches neither ID nor AbItems before calling
		/// base.Clear.
		/// </summary>
		public override void Clear()

		{
			ItemType = null;
Quantity = 0; State = null;
Temp = 0;
Identify = 0;
Durability = 0; InUse = null;
			
			base.Clear();
		}

		public clItem Clone()
		{
			return new clItem(this);
		}

		#region Serialize Bin
		public override void SerializeToBinFile(string fileName)
		{		
			File.WriteAllBytes(fileName, SerializeBin());
		}
		
		public override void SerializeToBinFileZip(string fileName)
		{		
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// Writes the raw binary form into a new buffer. The leading class name written by
		/// SerializeBin(bw) is what DeserializeBin(byte[]) skips with its first ReadString.
		/// </summary>
		public override byte[] SerializeBin()
		{		
			using(GBufferWriter bw = new GBufferWriter()) {  
			    SerializeBin(bw); return bw.ToArray();
			}
		}

		public override byte[] SerializeBinZip()
		{		
			using(GBufferWriter bw = new GBufferWriter()) {  
			    SerializeBin(bw); return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Raw form: the class name, then the nine fields in a fixed order with no field tags.
		/// DeserializeBin must read them in exactly this order, so a change to either side makes
		/// data written by the other unreadable.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)

		{
				bw.Write(@"clItem");

bw.Write(ID);
// A list is written as -1 for null, otherwise as its count followed by one reference per element.
// Each reference is -1 for null, -2 plus the static ID for static objects, or the object's HashID;
// the body follows the hash only the first time that hash is saved to this writer.
if(AbItems == null) bw.Write((int)-1); else {
	bw.Write((int)AbItems.Count);
		for(int i=0; i<AbItems.Count; i++) {
			if(AbItems[i] == null) bw.Write((int)-1); else
			if(AbItems[i].Static_ObjectID != 0) { bw.Write((int)-2); bw.Write(AbItems[i].Static_ObjectID); } else {
			int ohashAbItems = AbItems[i].HashID;
			bw.Write(ohashAbItems);
			// Because the hash is recorded before the body is written, a reference back to this
			// object from inside the body is written as a hash only.
			if(!bw.ContainSavedObject(ohashAbItems)) { bw.AddToSaveObject(ohashAbItems); AbItems[i].SerializeBin(bw); }
			}
	}
}
if(ItemType == null) bw.Write((int)-1); else
if(ItemType.Static_ObjectID != 0) { bw.Write((int)-2); bw.Write(ItemType.Static_ObjectID); } else {
int ohashItemType = ItemType.HashID;
bw.Write(ohashItemType);
if(!bw.ContainSavedObject(ohashItemType)) { bw.AddToSaveObject(ohashItemType); ItemType.SerializeBin(bw); }
}
bw.Write(Quantity);
if(State == null) bw.Write((int)-1); else
if(State.Static_ObjectID != 0) { bw.Write((int)-2); bw.Write(State.Static_ObjectID); } else {
int ohashState = State.HashID;
bw.Write(ohashState);
if(!bw.ContainSavedObject(ohashState)) { bw.AddToSaveObject(ohashState); State.SerializeBin(bw); }
}
bw.Write(Temp);
bw.Write(Identify);
bw.Write(Durability);
if(InUse == null) bw.Write((int)-1); else
if(InUse.Static_ObjectID != 0) { bw.Write((int)-2); bw.Write(InUse.Static_ObjectID); } else {
int ohashInUse = InUse.HashID;
bw.Write(ohashInUse);
if(!bw.ContainSavedObject(ohashInUse)) { bw.AddToSaveObject(ohashInUse); InUse.SerializeBin(bw); }
} 
		}
		
		public override void SerializeToBinFileVersionSafe(string fileName)
		{		
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{		
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		public override byte[] SerializeBinVersionSafe()
		{		
			using(GBufferWriter bw = new GBufferWriter()) {  
			    SerializeBinVersionSafe(bw); return bw.ToArray();
			}
		}	

		public override byte[] SerializeBinVersionSafeZip()
		{		
			using(GBufferWriter bw = new GBufferWriter()) {  
			    SerializeBinVersionSafe(bw); return Utils.CompressData(bw.ToArray());
			}
		}	

		/// <summary>
		/// Tagged form: the class name, the field count, then for each field its ID key, its name
		/// key, an int slot and the value. The slot first holds its own position and is then
		/// overwritten with the position where the value ends, which lets a reader skip fields it
		/// does not know.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)

		{
				bw.Write(@"clItem");
				// This count must equal the number of field blocks below, nine, because
				// DeserializeBinVersionSafe loops that many times.
				bw.Write(9); int startPosition, endPosition;
bw.Write(Utils.GetHash(3567536618255688389L, 8L));
bw.Write(Utils.GetHash("ID", "long"));
// Example: if the slot is written at position P and the ID value ends at Q, the writer seeks back
// to P, writes Q over the slot and returns to Q for the next field. A reader that cannot use the
// field jumps straight to Q.
startPosition = bw.Position;
bw.Write(startPosition);
bw.Write(ID);
endPosition = bw.Position;
bw.Position = startPosition;
bw.Write(endPosition);
bw.Position = endPosition;
bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
startPosition = bw.Position;
bw.Write(startPosition);
if(AbItems == null) bw.Write((int)-1); else {
	bw.Write((int)AbItems.Count);
		for(int i=0; i<AbItems.Count; i++) {
			if(AbItems[i] == null) bw.Write((int)-1); else
			if(AbItems[i].Static_ObjectID != 0) { bw.Write((int)-2); bw.Write(AbItems[i].Static_ObjectID); } else {
			int ohashAbItems = AbItems[i].HashID;
			bw.Write(ohashAbItems);
			// Nested objects are written in the tagged form too, matching the ReadField readers,
			// which call DeserializeBinVersionSafe on them.
			if(!bw.ContainSavedObject(ohashAbItems)) { bw.AddToSaveObject(ohashAbItems); AbItems[i].SerializeBinVersionSafe(bw); }
			}
	}
}
endPosition = bw.Position;
bw.Position = startPosition;
bw.Write(endPosition);
bw.Position = endPosition;
bw.Write(Utils.GetHash(8557458311376947577L, 1405742100731796767L));
bw.Write(Utils.GetHash("ItemType", "clItemType"));
startPosition = bw.Position;
bw.Write(startPosition);
if(ItemType == null) bw.Write((int)-1); else
if(ItemType.Static_ObjectID != 0) { bw.Write((int)-2); bw.Write(ItemType.Static_ObjectID); } else {
int ohashItemType = ItemType.HashID;
bw.Write(ohashItemType);
if(!bw.ContainSavedObject(ohashItemType)) { bw.AddToSaveObject(ohashItemType); ItemType.SerializeBinVersionSafe(bw); }
}
endPosition = bw.Position;
bw.Position = startPosition;
bw.Write(endPosition);
bw.Position = endPosition;
bw.Write(Utils.GetHash(2702861826946267343L, 1L));
bw.Write(Utils.GetHash("Quantity", "int"));
startPosition = bw.Position;
bw.Write(startPosition);
bw.Write(Quantity);
endPosition = bw.Position;
bw.Position = startPosition;
bw.Write(endPosition);
bw.Position = endPosition;
bw.Write(Utils.GetHash(198860434245653270L, 8179251099685922762L));
bw.Write(Utils.GetHash("State", "clItemState"));
startPosition = bw.Position;
bw.Write(startPosition);
if(State == null) bw.Write((int)-1); else
if(State.Static_ObjectID != 0) { bw.Write((int)-2); bw.Write(State.Static_ObjectID); } else {
int ohashState = State.HashID;
bw.Write(ohashState);
if(!bw.ContainSavedObject(ohashState)) { bw.AddToSaveObject(ohashState); State.SerializeBinVersionSafe(bw); }
}
endPosition = bw.Position;
bw.Position = startPosition;
bw.Write(endPosition);
bw.Position = endPosition;
bw.Write(Utils.GetHash(5459072420512328408L, 1L));
bw.Write(Utils.GetHash("Temp", "int"));
startPosition = bw.Position;
bw.Write(startPosition);
bw.Write(Temp);
endPosition = bw.Position;
bw.Position = startPosition;
bw.Write(endPosition);
bw.Position = endPosition;
bw.Write(Utils.GetHash(1009516168752845521L, 1L));
bw.Write(Utils.GetHash("Identify", "int"));
startPosition = bw.Position;
bw.Write(startPosition);
bw.Write(Identify);
endPosition = bw.Position;
bw.Position = startPosition;
bw.Write(endPosition);
bw.Position = endPosition;
bw.Write(Utils.GetHash(1964280882048617992L, 1L));
bw.Write(Utils.GetHash("Durability", "int"));
startPosition = bw.Position;
bw.Write(startPosition);
bw.Write(Durability);
endPosition = bw.Position;
bw.Position = startPosition;
bw.Write(endPosition);
bw.Position = endPosition;
bw.Write(Utils.GetHash(4716221463265494045L, 8503402090408999174L));
bw.Write(Utils.GetHash("InUse", "clCharacter"));
startPosition = bw.Position;
bw.Write(startPosition);
if(InUse == null) bw.Write((int)-1); else
if(InUse.Static_ObjectID != 0) { bw.Write((int)-2); bw.Write(InUse.Static_ObjectID); } else {
int ohashInUse = InUse.HashID;
bw.Write(ohashInUse);
if(!bw.ContainSavedObject(ohashInUse)) { bw.AddToSaveObject(ohashInUse); InUse.SerializeBinVersionSafe(bw); }
}
endPosition = bw.Position;
bw.Position = startPosition;
bw.Write(endPosition);
bw.Position = endPosition;
		}
		#endregion Serialize Bin 
		
		#region Deserialize Bin 
		/// <summary>
		/// Does nothing when the file does not exist. The bytes must begin with the class name
		/// written by SerializeBin.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if(File.Exists(fileName)) {
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeFromBinFileZip(string fileName)
		{
			if(File.Exists(fileName)) {
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName))); 
			}
		}

		/// <summary>
		/// Skips the leading class name without checking it, then reads the fields.
		/// DeserializeBin(br) itself expects the stream positioned just after the name, as when a
		/// holder has already consumed it through ClassCreator.Create.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}
		
		public override void DeserializeBinZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
				br.ReadString();
				DeserializeBin(br);
			}
		}		
		
		/// <summary>
		/// Reads the nine fields in SerializeBin's order. hashAbItems also serves as the reference
		/// marker for ItemType, State and InUse, not only for list elements.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)

		{
			int i = 0, entity_count = 0;

ID = br.ReadInt64();
int hashAbItems = 0;
entity_count = br.ReadInt32(); if(entity_count == -1) AbItems = null; else {
AbItems = new List<clAbilityItem>();
	for(i=0; i<entity_count; i++) {
		hashAbItems = br.ReadInt32();
		if(hashAbItems == -1) { AbItems.Add(null); continue; }
		if(hashAbItems == -2) {
			long staticID = br.ReadInt64();
			if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
				AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticID]);
			else AbItems.Add(null);
			continue;
		}
		// The hash was already read in this stream, so the instance is reused and no body is
		// expected.
		if(br.ContainReadObject(hashAbItems)) { AbItems.Add((clAbilityItem)br.GetReadObject(hashAbItems)); continue; }
		else {
			clAbilityItem obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
			if(obj != null) {
				// Registered before DeserializeBin so that references inside its body to this hash
				// resolve to it.
				br.AddToReadObject(hashAbItems, obj);
				obj.DeserializeBin(br);	
			}
			AbItems.Add(obj);
		}
	}
}
hashAbItems = br.ReadInt32();
if(hashAbItems == -1) ItemType = null; else
if(hashAbItems == -2) {
	long staticID = br.ReadInt64();
	if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
		ItemType = (clItemType)ClassCreator.StaticObjects[staticID];
	else ItemType = null;
} else
	if(br.ContainReadObject(hashAbItems)) { ItemType = (clItemType)br.GetReadObject(hashAbItems); } else {
	ItemType = ClassCreator.Create(br.ReadString()) as clItemType;
	if(ItemType != null) {
		br.AddToReadObject(hashAbItems, ItemType);
		ItemType.DeserializeBin(br);	
	}
}
// Quantity and Durability are assigned through their properties, so their change handlers fire
// here.
Quantity = br.ReadInt32();
hashAbItems = br.ReadInt32();
if(hashAbItems == -1) State = null; else
if(hashAbItems == -2) {
	long staticID = br.ReadInt64();
	if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
		State = (clItemState)ClassCreator.StaticObjects[staticID];
	else State = null;
} else
	if(br.ContainReadObject(hashAbItems)) { State = (clItemState)br.GetReadObject(hashAbItems); } else {
	State = ClassCreator.Create(br.ReadString()) as clItemState;
	if(State != null) {
		br.AddToReadObject(hashAbItems, State);
		State.DeserializeBin(br);	
	}
}
Temp = br.ReadInt32();
Identify = br.ReadInt32();
Durability = br.ReadInt32();
hashAbItems = br.ReadInt32();
if(hashAbItems == -1) InUse = null; else
if(hashAbItems == -2) {
	long staticID = br.ReadInt64();
	if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
		InUse = (clCharacter)ClassCreator.StaticObjects[staticID];
	else InUse = null;
} else
	if(br.ContainReadObject(hashAbItems)) { InUse = (clCharacter)br.GetReadObject(hashAbItems); } else {
	InUse = ClassCreator.Create(br.ReadString()) as clCharacter;
	if(InUse != null) {
		br.AddToReadObject(hashAbItems, InUse);
		InUse.DeserializeBin(br);	
	}
}

		}		
		
		/// <summary>
		/// Skips the class name and returns a new item built through the parameterless constructor,
		/// so OnObjectCreated fires before the fields are read.
		/// </summary>
		public static clItem DeserializeObject(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		public static clItem DeserializeObject(GBufferReader br)
		{			
			clItem obj = new clItem();			
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Reads the field count, then that many tagged field blocks in whatever order they were
		/// written. Any exception is caught, recorded with Error.AddError, and turned into a false
		/// result; fields read before the failure keep their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe( GBufferReader br )
		{			
			bool res = true;
			try {
				int count = br.ReadInt32();
				for(int i=0; i< count; i++) {
					DeserializeFieldVersionSafe( br );
				}
			}
			catch( Exception e )  { 
				res = false;
				Error.AddError(e.Message); 
			}
			return res;
		}

		/// <summary>
		/// Each block begins with the ID key, the name key and the end position of the value. The
		/// reader looks up the ID key first, then the name key, logging each miss; if neither is
		/// known, the stream position jumps to the end position, skipping the value.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string id = br.ReadString();
			string name = br.ReadString();
			int seek = br.ReadInt32();

			if(ReadField.ContainsKey(id)) ReadField[id](br, this);
			else {
				Error.AddError("DeserializeBinVersionSafe: HashID clItem." + name + " not found. Try load by hashName...");
				if(ReadField.ContainsKey(name)) ReadField[name](br, this);
				else {
					Error.AddError("DeserializeBinVersionSafe: HashName clItem." + name + " not found. Goto next field.");
					// Because the writer patched the slot with the value's end position, this
					// single assignment skips a value of any size, including nested objects.
					br.Position = seek;
				}
			}
		}
		
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(File.Exists(fileName)) {
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName))); 
			}
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(File.Exists(fileName)) {
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		
		public static clItem DeserializeObjectVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
						
		public static clItem DeserializeObjectVersionSafe(GBufferReader br)
		{			
			clItem obj = new clItem();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}					

		#endregion Deserialize Bin 

		/// <summary>
		/// Counts how many records Save will write for this item, giving a progress tracker its
		/// total. There is one for the opening record, one per field Save writes, the nested count
		/// for each new non-static object, and one for the closing record; the conditions must
		/// match Save's. Example: an item with ID 5, a static ItemType and every other field at its
		/// default counts 1 + 1 + 1 + 1 = 4.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc) 
		{
			pc.MaxValue++;
if(ID != 0) pc.IncMax(1);
if(AbItems != null) {
	// Two units cover the list's opening record and its Count record. Each element then adds one
	// unit unless it is recursed into, and the closing record adds one more.
	pc.IncMax(1);
		pc.IncMax(1);
		for(int i=0; i<AbItems.Count; i++) {
			if(AbItems[i] != null) {
				if(AbItems[i].clAbilityItem_ObjectID != 0) {
					pc.IncMax(1);
				} else {
					// pc.ObjSet is shared by the whole walk, so an object reached twice is counted
					// in full once and as a single reference record afterwards, as Save does with
					// fs.ObjSet.
					if(!pc.ObjSet.Contains(AbItems[i].GetHashCode())) {
						pc.ObjSet.Add(AbItems[i].GetHashCode());
						AbItems[i].CalcMaxSize(pc);
					} else pc.IncMax(1);
				}
			} else pc.IncMax(1);
		}
	pc.IncMax(1);
}
if(ItemType != null) {
	if(ItemType.clItemType_ObjectID != 0) {
		pc.IncMax(1);
	} else {
		if(!pc.ObjSet.Contains(ItemType.GetHashCode())) {
			pc.ObjSet.Add(ItemType.GetHashCode());
			ItemType.CalcMaxSize(pc);
		} else pc.IncMax(1);
	}
}
if(Quantity != 1) pc.IncMax(1);
if(State != null) {
	if(State.clItemState_ObjectID != 0) {
		pc.IncMax(1);
	} else {
		if(!pc.ObjSet.Contains(State.GetHashCode())) {
			pc.ObjSet.Add(State.GetHashCode());
			State.CalcMaxSize(pc);
		} else pc.IncMax(1);
	}
}
if(Temp != 0) pc.IncMax(1);
if(Identify != 0) pc.IncMax(1);
if(Durability != 1) pc.IncMax(1);
if(InUse != null) {
	if(InUse.clCharacter_ObjectID != 0) {
		pc.IncMax(1);
	} else {
		if(!pc.ObjSet.Contains(InUse.GetHashCode())) {
			pc.ObjSet.Add(InUse.GetHashCode());
			InUse.CalcMaxSize(pc);
		} else pc.IncMax(1);
	}
}

			pc.MaxValue++;
		}

		/// <summary>
		/// When a tracker is given, computes the progress total first, then builds the whole text
		/// in memory and writes the file in one call.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null) {
			if(prg != null) CalcMaxSize(prg);
			byte[] buffer = null;
			using(FileStringSaver bw = new FileStringSaver(prg)) {
				// The object's hash is written as an unsigned number so negative hash codes stay
				// digits only; for example, a hash code of -1 becomes 4294967295.
				Save(bw, "clItem", "5A8232FE469AC6D7", ((uint)GetHashCode()).ToString(), "");
				buffer = bw.ToArray();
			}
			File.WriteAllBytes(fileName, buffer);
		}

		/// <summary>
		/// Same content as Save, but the FileStringSaver is given the file name and writes the file
		/// itself.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null) {
			if(prg != null) CalcMaxSize(prg);

			using(FileStringSaver bw = new FileStringSaver(fileName, prg)) {
				Save(bw, "clItem", "5A8232FE469AC6D7", ((uint)GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Writes an opening 'O' record, one record per field that differs from its default, and a
		/// closing 'E' record carrying objName and objID. An empty objID marks a list element, and
		/// the opening record then omits FieldID, FieldType and ClassID.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
			if(objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "5A8232FE469AC6D7", FieldID = objID, KeyValue = key, Hash = objHash }); 
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });	

			if(ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() } ); 

			// List layout: an 'O' record, a Count record, one record or nested object per element,
			// and an 'E' record. Null elements are written as a 'P' record with Value null, static
			// ones carry StaticID, and an object already in fs.ObjSet is written as its hash only.
			if(AbItems != null) {
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType="List", FieldType="Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType= "Int", Value = AbItems.Count.ToString()} );
				for(int i=0; i<AbItems.Count; i++) {
					if(AbItems[i] != null) {
						if(AbItems[i].clAbilityItem_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() } );
						} else {
							// Adding to fs.ObjSet before the nested Save means a cycle back to
							// this element is written as a hash reference.
							if(!fs.ObjSet.Contains(AbItems[i].GetHashCode())) {
								fs.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
							} else
								fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() } );
						}
					} else
						fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" } );
				}
				fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
			}

			// A single reference is written as a 'P' record with StaticID, as a nested object
			// block on first sight, or afterwards as a 'P' record carrying only the hash.
			if(ItemType != null) {
			if(ItemType.clItemType_ObjectID != 0) {
				fs.Write(new FSItem('P') { Name = "ItemType", ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "76C232FEADD64979", StaticID = ItemType.clItemType_ObjectID.ToString() });
			} else {
				if(!fs.ObjSet.Contains(ItemType.GetHashCode())) {
					fs.ObjSet.Add(ItemType.GetHashCode());
					ItemType.Save(fs, "ItemType", "76C232FEADD64979", ((uint)ItemType.GetHashCode()).ToString(), "");
				} else
				fs.Write(new FSItem('P') { Name = "ItemType", Hash = ((uint)ItemType.GetHashCode()).ToString(), ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "76C232FEADD64979" });
			}
			}

			// Quantity and Durability start at 1, so 1 is the value a missing record stands for.
			if(Quantity != 1) fs.Write(new FSItem('P') { Name = "Quantity", FieldType = "Int", FieldID = "25827E82E01878CF", Value = Quantity.ToString() } ); 

			if(State != null) {
			if(State.clItemState_ObjectID != 0) {
				fs.Write(new FSItem('P') { Name = "State", ClassID = "7182898A2580A7CA", FieldType = "Class", FieldID = "02C27E82E7179316", StaticID = State.clItemState_ObjectID.ToString() });
			} else {
				if(!fs.ObjSet.Contains(State.GetHashCode())) {
					fs.ObjSet.Add(State.GetHashCode());
					State.Save(fs, "State", "02C27E82E7179316", ((uint)State.GetHashCode()).ToString(), "");
				} else
				fs.Write(new FSItem('P') { Name = "State", Hash = ((uint)State.GetHashCode()).ToString(), ClassID = "7182898A2580A7CA", FieldType = "Class", FieldID = "02C27E82E7179316" });
			}
			}

			if(Temp != 0) fs.Write(new FSItem('P') { Name = "Temp", FieldType = "Int", FieldID = "4BC285716BC4EAD8", Value = Temp.ToString() } ); 
if(Identify != 0) fs.Write(new FSItem('P') { Name = "Identify", FieldType = "Int", FieldID = "0E02859B5986D2D1", Value = Identify.ToString() } ); 
if(Durability != 1) fs.Write(new FSItem('P') { Name = "Durability", FieldType = "Int", FieldID = "1B42870E15994E08", Value = Durability.ToString() } ); 

			if(InUse != null) {
			if(InUse.clCharacter_ObjectID != 0) {
				fs.Write(new FSItem('P') { Name = "InUse", ClassID = "76022725F5247906", FieldType = "Class", FieldID = "4173626EE803441D", StaticID = InUse.clCharacter_ObjectID.ToString() });
			} else {
				if(!fs.ObjSet.Contains(InUse.GetHashCode())) {
					fs.ObjSet.Add(InUse.GetHashCode());
					InUse.Save(fs, "InUse", "4173626EE803441D", ((uint)InUse.GetHashCode()).ToString(), "");
				} else
				fs.Write(new FSItem('P') { Name = "InUse", Hash = ((uint)InUse.GetHashCode()).ToString(), ClassID = "76022725F5247906", FieldType = "Class", FieldID = "4173626EE803441D" });
			}
			}
// Closes this object. Load returns when it reads an 'E' record, so each nested Load consumes
// exactly its own block.
fs.Write(new FSItem('E') { Name=objName, FieldID = objID } );
}

		/// <summary>
		/// Reads the whole file and parses it; a file that does not exist leaves the item
		/// unchanged.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName)) {
				
				byte[] buffer = File.ReadAllBytes(fileName);
				
				using(FileStringLoader br = new FileStringLoader(buffer, prg)) {
					Load(br);
				}
			}
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName)) {
				using(FileStringLoader br = new FileStringLoader(fileName, prg)) {
					Load(br);
				}
			}
		}

		/// <summary>
		/// Reads records until an 'E' record or the end of input and dispatches on FieldID. Each
		/// case checks that the record's FieldType and ClassID match what Save writes; otherwise,
		/// records are read and dropped until an 'E' record with that field's ID or the end of
		/// input. Fields not present keep their current values, and records with an unknown FieldID
		/// are ignored one at a time.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while(!sr.EndFile) {
				var item = sr.Read();
				
				if(item.Mode == 'E') return;

				switch( item.FieldID ) {
				case "31826FA7165422C5": {
					FSItem stat = item;
					if(item.FieldType == "Long") {
						if (stat.Mode == 'E' && (stat.FieldID == "31826FA7165422C5" )) continue;
						ID = stat.AsLong();
					} else
					if(stat.Mode != 'E' || (stat.Mode == 'E' && stat.FieldID != "31826FA7165422C5")) do stat = sr.Read(); while ((stat.Mode != 'E' || stat.FieldID != "31826FA7165422C5") && !sr.EndFile);
				}
					break;
				case "1759FEC925AAF072": {
					FSItem o = item;
					// The Count record comes next, and a count that fails to parse becomes 0. The
					// list is pre-filled with nulls so each element can be assigned by index; an
					// element record without StaticID, hash or body stays null.
					if(o.ListType == "List" && o.FieldType == "Class" && o.ClassID == "3B59FE6DC544EA69") {
						o = sr.Read();
						int count;
						int.TryParse(o.Value, out count);
						AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
						for(int i=0; i<count; i++) {
							o = sr.Read();
							// An early closing record ends the list, leaving the remaining slots
							// null.
							if(o.Mode == 'E' && o.FieldID == "1759FEC925AAF072") break;
							{
		long staticID = 0;
		uint hash = 0;
		clAbilityItem obj = null;
		// References are resolved in order: a known static ID wins, then a hash already loaded
		// from this file, and only an 'O' record starts a new object. A 'P' record whose hash has
		// not been seen yields null.
		if(!string.IsNullOrEmpty(o.StaticID) && o.StaticID != "0") long.TryParse(o.StaticID, out staticID);
		if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj = (clAbilityItem)ClassCreator.StaticObjects[staticID];
		else {
			if(!string.IsNullOrEmpty(o.Hash) && o.Hash != "0") uint.TryParse(o.Hash, out hash);
			if(hash != 0 && sr.Exists(hash)) obj = (clAbilityItem)sr.Objects[hash];
			else {
				if(o.Mode != 'P') {
					obj = new clAbilityItem();
					// The new object is entered under its hash before Load reads its body, so
					// later or nested references with that hash get this instance.
					if(hash != 0) sr.Objects[hash] = obj;
					obj.Load(sr);
				};
			}
		}
		AbItems[i] = obj;
	};
						}
					}
					// After a full loop, o is still the last element record, so this reads on to
					// and consumes the list's closing record.
					if(o.Mode != 'E' || (o.Mode == 'E' && o.FieldID != "1759FEC925AAF072")) do o = sr.Read(); while ((o.Mode != 'E' || o.FieldID != "1759FEC925AAF072") && !sr.EndFile);
				}
			break;
				case "76C232FEADD64979": {
					FSItem o = item;
					// Only an object record whose ClassID matches the one Save writes for ItemType
					// is accepted; any other type for this field is skipped.
					if(item.FieldType == "Class" && item.ClassID == "138232FE1FEE1D1F") {
							if (o.Mode == 'E' && (o.FieldID == "76C232FEADD64979" )) continue;
						long staticID = 0;
		uint hash = 0;
		clItemType obj = null;
		if(!string.IsNullOrEmpty(o.StaticID) && o.StaticID != "0") long.TryParse(o.StaticID, out staticID);
		if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj = (clItemType)ClassCreator.StaticObjects[staticID];
		else {
			if(!string.IsNullOrEmpty(o.Hash) && o.Hash != "0") uint.TryParse(o.Hash, out hash);
			if(hash != 0 && sr.Exists(hash)) obj = (clItemType)sr.Objects[hash];
			else {
				if(o.Mode != 'P') {
					obj = new clItemType();
					if(hash != 0) sr.Objects[hash] = obj;
					obj.Load(sr);
				};
			}
		}
		ItemType = obj;
					}
					else if(o.Mode != 'E' || (o.Mode == 'E' && o.FieldID != "76C232FEADD64979")) do o = sr.Read(); while ((o.Mode != 'E' || o.FieldID != "76C232FEADD64979") && !sr.EndFile);
				}
		break;
				case "25827E82E01878CF": {
					FSItem o = item;
					if(item.FieldType == "Int") {
							if (o.Mode == 'E' && (o.FieldID == "25827E82E01878CF" )) continue;
						Quantity = o.AsInt();
					} else
					if(o.Mode != 'E' || (o.Mode == 'E' && o.FieldID != "25827E82E01878CF")) do o = sr.Read(); while ((o.Mode != 'E' || o.FieldID != "25827E82E01878CF") && !sr.EndFile);
				}
		break;
				case "02C27E82E7179316": {
					FSItem o = item;
					if(item.FieldType == "Class" && item.ClassID == "7182898A2580A7CA") {
							if (o.Mode == 'E' && (o.FieldID == "02C27E82E7179316" )) continue;
						long staticID = 0;
		uint hash = 0;
		clItemState obj = null;
		if(!string.IsNullOrEmpty(o.StaticID) && o.StaticID != "0") long.TryParse(o.StaticID, out staticID);
		if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj = (clItemState)ClassCreator.StaticObjects[staticID];
		else {
			if(!string.IsNullOrEmpty(o.Hash) && o.Hash != "0") uint.TryParse(o.Hash, out hash);
			if(hash != 0 && sr.Exists(hash)) obj = (clItemState)sr.Objects[hash];
			else {
				if(o.Mode != 'P') {
					obj = new clItemState();
					if(hash != 0) sr.Objects[hash] = obj;
					obj.Load(sr);
				};
			}
		}
		State = obj;
					}
					else if(o.Mode != 'E' || (o.Mode == 'E' && o.FieldID != "02C27E82E7179316")) do o = sr.Read(); while ((o.Mode != 'E' || o.FieldID != "02C27E82E7179316") && !sr.EndFile);
				}
		break;
				case "4BC285716BC4EAD8": {
					FSItem o = item;
					if(item.FieldType == "Int") {
							if (o.Mode == 'E' && (o.FieldID == "4BC285716BC4EAD8" )) continue;
						Temp = o.AsInt();
					} else
					if(o.Mode != 'E' || (o.Mode == 'E' && o.FieldID != "4BC285716BC4EAD8")) do o = sr.Read(); while ((o.Mode != 'E' || o.FieldID != "4BC285716BC4EAD8") && !sr.EndFile);
				}
		break;
				case "0E02859B5986D2D1": {
					FSItem o = item;
					if(item.FieldType == "Int") {
							if (o.Mode == 'E' && (o.FieldID == "0E02859B5986D2D1" )) continue;
						Identify = o.AsInt();
					} else
					if(o.Mode != 'E' || (o.Mode == 'E' && o.FieldID != "0E02859B5986D2D1")) do o = sr.Read(); while ((o.Mode != 'E' || o.FieldID != "0E02859B5986D2D1") && !sr.EndFile);
				}
		break;
				case "1B42870E15994E08": {
					FSItem o = item;
					if(item.FieldType == "Int") {
							if (o.Mode == 'E' && (o.FieldID == "1B42870E15994E08" )) continue;
						Durability = o.AsInt();
					} else
					if(o.Mode != 'E' || (o.Mode == 'E' && o.FieldID != "1B42870E15994E08")) do o = sr.Read(); while ((o.Mode != 'E' || o.FieldID != "1B42870E15994E08") && !sr.EndFile);
				}
		break;
				case "4173626EE803441D": {
					FSItem o = item;
					if(item.FieldType == "Class" && item.ClassID == "76022725F5247906") {
							if (o.Mode == 'E' && (o.FieldID == "4173626EE803441D" )) continue;
						long staticID = 0;
		uint hash = 0;
		clCharacter obj = null;
		if(!string.IsNullOrEmpty(o.StaticID) && o.StaticID != "0") long.TryParse(o.StaticID, out staticID);
		if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj = (clCharacter)ClassCreator.StaticObjects[staticID];
		else {
			if(!string.IsNullOrEmpty(o.Hash) && o.Hash != "0") uint.TryParse(o.Hash, out hash);
			if(hash != 0 && sr.Exists(hash)) obj = (clCharacter)sr.Objects[hash];
			else {
				if(o.Mode != 'P') {
					obj = new clCharacter();
					if(hash != 0) sr.Objects[hash] = obj;
					obj.Load(sr);
				};
			}
		}
		InUse = obj;
					}
					else if(o.Mode != 'E' || (o.Mode == 'E' && o.FieldID != "4173626EE803441D")) do o = sr.Read(); while ((o.Mode != 'E' || o.FieldID != "4173626EE803441D") && !sr.EndFile);
				}
		break;
					default: continue;
				}
			}
		}


		/// <summary>
		/// Parses mod text, takes its clItem object and applies it with LoadMod(ReadItem) only when
		/// it has fields. The parsed tree is freed in the finally block even when applying throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using(GStringReader sr = new GStringReader(data)) {
				if(sr.RootObject != null) {
					var o = sr.RootObject.ReadObject("clItem");
					try {
						if(o != null && o.Fields != null && o.Fields.Count > 0)
						{
							LoadMod(o);
						}
					} catch(Exception e) { throw e; } finally { sr.RootObject.Free(); }
				}
			}
		}

		/// <summary>
		/// Patches the item from a mod object. Only keys that are present change anything, so
		/// absent fields keep their current values.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if(sr == null) return;
			
			long staticID = 0;
			ReadItem o = null;
			
			
if(sr.Exists("ID")) {
	ID = sr.ReadInt64("ID");
}
var osClassID_AbItems = sr.ReadObject("AbItems");
			if(osClassID_AbItems != null) {
				// Each entry is matched to an existing ability item by StaticObjectID. A match is
				// patched in place; an unmatched entry becomes a new clAbilityItem appended to
				// AbItems and registered under that ID in both StaticObjects and AllStaticObjects.
				// Entries without a nonzero StaticObjectID are ignored, and AbItems must not be
				// null here.
				foreach(var kv in osClassID_AbItems.Fields) {
					
					staticID = 0;
					if(kv.Value.Exists("StaticObjectID")) staticID = kv.Value.ReadInt64("StaticObjectID");
					
					if(staticID != 0) {
						clAbilityItem obj = null;
						foreach(var item in AbItems) {
							if(item != null && item.Static_ObjectID == staticID) { obj = item; break; }
						}
						
						if(obj != null)
							obj.LoadMod(kv.Value);
						else {
							if(sr.Exists("AbItems")) {
								obj = new clAbilityItem();
								obj.LoadMod(kv.Value);
								AbItems.Add(obj);
								if(kv.Value.Exists("StaticObjectID")) 
								{
									obj.clAbilityItem_ObjectID = kv.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID] = obj;
									ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID] = obj;
								}
							}
						}
					}
				}
			}
if(sr.Exists("ItemType")) {
o = sr.ReadObject("ItemType");
if(o != null) {
	// A ValueID replaces ItemType with the static object of that ID from AllStaticObjects, leaving
	// it unchanged when the ID is zero or unknown. Without a ValueID, the current ItemType is
	// patched in place and must exist.
	if(o.Exists("ValueID")) {
		staticID = o.ReadInt64("ValueID");
		if(staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
			ItemType = (clItemType)ClassCreator.AllStaticObjects[staticID];
	}
	else {
		ItemType.LoadMod(o);
	}
}
}
if(sr.Exists("Quantity")) {
	Quantity = sr.ReadInt32("Quantity");
}
if(sr.Exists("State")) {
o = sr.ReadObject("State");
if(o != null) {
	if(o.Exists("ValueID")) {
		staticID = o.ReadInt64("ValueID");
		if(staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
			State = (clItemState)ClassCreator.AllStaticObjects[staticID];
	}
	else {
		State.LoadMod(o);
	}
}
}
if(sr.Exists("Temp")) {
	Temp = sr.ReadInt32("Temp");
}
if(sr.Exists("Identify")) {
	Identify = sr.ReadInt32("Identify");
}
if(sr.Exists("Durability")) {
	Durability = sr.ReadInt32("Durability");
}
if(sr.Exists("InUse")) {
o = sr.ReadObject("InUse");
if(o != null) {
	if(o.Exists("ValueID")) {
		staticID = o.ReadInt64("ValueID");
		if(staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
			InUse = (clCharacter)ClassCreator.AllStaticObjects[staticID];
	}
	else {
		InUse.LoadMod(o);
	}
}
}

		}


		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), but applies InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using(GStringReader sr = new GStringReader(data)) {
				if(sr.RootObject != null) {
					var o = sr.RootObject.ReadObject("clItem");
					try {
						if(o != null && o.Fields != null && o.Fields.Count > 0)
						{
							InitMod(o);
						}
					} catch(Exception e) { throw e; } finally { sr.RootObject.Free(); }
				}
			}
		}		

		/// <summary>
		/// Lighter pass than LoadMod: it only swaps ItemType, State and InUse to static objects
		/// named by ValueID and forwards entries to ability items already in AbItems. It never
		/// creates items, registers IDs, patches referenced objects in place, or changes ID or the
		/// integer fields.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if(sr == null) return;
			
			long staticID = 0;
			ReadItem o = null;

var osClassID_AbItems = sr.ReadObject("AbItems");
			if(osClassID_AbItems != null) {
				foreach(var kv in osClassID_AbItems.Fields) {
					
					staticID = 0;
					if(kv.Value.Exists("StaticObjectID")) staticID = kv.Value.ReadInt64("StaticObjectID");
					
					if(staticID != 0) {
						clAbilityItem obj = null;
						foreach(var item in AbItems) {
							if(item != null && item.Static_ObjectID == staticID) { obj = item; break; }
						}
						
						if(obj != null)
							obj.InitMod(kv.Value);
					}
				}
			}
if(sr.Exists("ItemType")) {
o = sr.ReadObject("ItemType");
if(o != null) {
	if(o.Exists("ValueID")) {
		staticID = o.ReadInt64("ValueID");
		if(staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
			ItemType = (clItemType)ClassCreator.AllStaticObjects[staticID];
	}
}
}
if(sr.Exists("State")) {
o = sr.ReadObject("State");
if(o != null) {
	if(o.Exists("ValueID")) {
		staticID = o.ReadInt64("ValueID");
		if(staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
			State = (clItemState)ClassCreator.AllStaticObjects[staticID];
	}
}
}
if(sr.Exists("InUse")) {
o = sr.ReadObject("InUse");
if(o != null) {
	if(o.Exists("ValueID")) {
		staticID = o.ReadInt64("ValueID");
		if(staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
			InUse = (clCharacter)ClassCreator.AllStaticObjects[staticID];
	}
}
}

		}


		/// <summary>
		/// An empty tag name falls back to clItem, both here and in Serialize(sw, tag), so callers
		/// can pass an empty string for the root object.
		/// </summary>
		public override string Serialize(string tag_name) {
			if(tag_name == "") tag_name = "clItem";

			using(GStringWriter sw = new GStringWriter()) {
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes a keyed object: a fixed ClassID that Deserialize checks, then each field as a
		/// named value. References are written as Name.ObjectID for static objects, or as Name.Hash
		/// plus a nested object named after the field the first time its hash appears in sw.ObjSet.
		/// Null references and null list elements write nothing.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name) {
			if(tag_name == "") tag_name = "clItem";
			if(sw == null) sw = new GStringWriter();

sw.WriteObject(tag_name);
// The static Deserialize compares this number with the same constant and skips reading fields when
// they differ.
sw.WriteField("ClassID", 6521831278073530071L);
sw.WriteField("ID", ID);
if(AbItems != null) {
	sw.WriteObject("AbItems");
	sw.WriteField("Count", AbItems.Count);
		for(int i=0; i<AbItems.Count; i++) {
			if(AbItems[i] != null) {
				if(AbItems[i].clAbilityItem_ObjectID != 0) {
					sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
				} else {
					sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
					if(!sw.ObjSet.Contains(AbItems[i].GetHashCode())) {
						AbItems[i].Serialize(sw, "AbItems[" + i + "]");
						sw.ObjSet.Add(AbItems[i].GetHashCode());
					}
				}
			}
		}
	sw.WriteEndObject("AbItems");
}
if(ItemType != null) {
if(ItemType.clItemType_ObjectID != 0) {
	sw.WriteField("ItemType.ObjectID", ItemType.clItemType_ObjectID);
} else {
	sw.WriteField("ItemType.Hash", ItemType.GetHashCode());
	if(!sw.ObjSet.Contains(ItemType.GetHashCode())) {
		ItemType.Serialize(sw, "ItemType");
		sw.ObjSet.Add(ItemType.GetHashCode());
	}
}
}
sw.WriteField("Quantity", Quantity);
if(State != null) {
if(State.clItemState_ObjectID != 0) {
	sw.WriteField("State.ObjectID", State.clItemState_ObjectID);
} else {
	sw.WriteField("State.Hash", State.GetHashCode());
	if(!sw.ObjSet.Contains(State.GetHashCode())) {
		State.Serialize(sw, "State");
		sw.ObjSet.Add(State.GetHashCode());
	}
}
}
sw.WriteField("Temp", Temp);
sw.WriteField("Identify", Identify);
sw.WriteField("Durability", Durability);
if(InUse != null) {
if(InUse.clCharacter_ObjectID != 0) {
	sw.WriteField("InUse.ObjectID", InUse.clCharacter_ObjectID);
} else {
	sw.WriteField("InUse.Hash", InUse.GetHashCode());
	if(!sw.ObjSet.Contains(InUse.GetHashCode())) {
		InUse.Serialize(sw, "InUse");
		sw.ObjSet.Add(InUse.GetHashCode());
	}
}
}
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when there is no root, no object with that tag, or an empty object.
		/// Otherwise it returns a new item, filled only when its ClassID equals the one Serialize
		/// writes, and registered as a static object when isStatic is true and the data has a
		/// StaticObjectID.
		/// </summary>
		public static clItem Deserialize(string data, string tag_name, bool isStatic = false) {
			if(tag_name == "") tag_name = "clItem";

			using(GStringReader sr = new GStringReader(data)) {
				if(sr.RootObject != null) {
					var o = sr.RootObject.ReadObject(tag_name);
					try {
						if(o != null && o.Fields != null && o.Fields.Count > 0)
						{
							clItem obj = new clItem();	
							long cid = o.ReadInt64("ClassID");
							if(cid == 6521831278073530071L)  obj.Deserialize(o, isStatic);
							return obj;
						}
					} catch(Exception e) { throw e; } finally { sr.RootObject.Free(); }
				}
			}

			return null;
		}

		/// <summary>
		/// Resets the references first, so anything absent from the data ends up null. AbItems
		/// becomes an empty list, so a missing AbItems block gives an empty list rather than null.
		/// The integer fields and ID are read without an existence check.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			AbItems = new List<clAbilityItem>();
ItemType = null;
State = null;
InUse = null;
			if(sr != null) {

			int count = 0;
			int hash = 0;
			long staticID = 0;
// The non-short-circuit & evaluates both sides. The item is entered in AllStaticObjects under its
// ID only if that ID is nonzero and not yet taken, so an earlier object with the same ID is kept.
if(sr.Exists("StaticObjectID") & isStatic) { 
	clItem_ObjectID = sr.ReadInt64("StaticObjectID"); 
	if(clItem_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clItem_ObjectID))
		ClassCreator.AllStaticObjects[clItem_ObjectID] = this; 
}

				{
					ID = sr.ReadInt64("ID");
				};
				
				var osAbItems = sr.ReadObject("AbItems");
				if(osAbItems != null) {
					// The list is sized to Count and filled with nulls. Indexes with neither an
					// ObjectID nor a Hash key stay null, which is how the null elements that
					// Serialize skipped come back.
					count = osAbItems.ReadInt32("Count");
					AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
					for(int i=0; i<count; i++) {
						if(osAbItems.Exists("AbItems[" + i + "].ObjectID")) {
							staticID = osAbItems.ReadInt64("AbItems[" + i + "].ObjectID");
							if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
								AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[staticID];
						}
						else if(osAbItems.Exists("AbItems[" + i + "]") || osAbItems.Exists("AbItems[" + i + "].Hash")) {
							hash = osAbItems.ReadInt32("AbItems[" + i + "].Hash");
							// A hash already recorded on the shared StringReader means the object
							// was read earlier in this text, so that instance is reused. Otherwise
							// a new object is read from the nested block and recorded under its
							// hash afterwards.
							if(hash != 0 && osAbItems.StringReader.Exists(hash)) {
								AbItems[i] = (clAbilityItem)osAbItems.StringReader.Objects[hash];
							} else {
								AbItems[i] = new clAbilityItem();
								var osabItems_i = osAbItems.ReadObject("AbItems[" + i + "]");
								AbItems[i].Deserialize(osabItems_i, isStatic);
								if(hash != 0) osAbItems.StringReader.Objects[hash] = AbItems[i];
							}
						}
					}
				}
				
				// An ObjectID that is zero or not found in StaticObjects leaves ItemType null from
				// the reset above.
				if(sr.Exists("ItemType.ObjectID")) {
					staticID = sr.ReadInt64("ItemType.ObjectID");
					if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						ItemType = (clItemType)ClassCreator.StaticObjects[staticID];
				}
				else
				if(sr.Exists("ItemType") || sr.Exists("ItemType.Hash")) {
					hash = sr.ReadInt32("ItemType.Hash");
					if(hash != 0 && sr.StringReader.Exists(hash)) {
						ItemType = (clItemType)sr.StringReader.Objects[hash];
					} else {
						ItemType = new clItemType();
						var osItemType = sr.ReadObject("ItemType");
						ItemType.Deserialize(osItemType, isStatic);
						if(hash != 0) sr.StringReader.Objects[hash] = ItemType;
					}
				}
				{
					Quantity = sr.ReadInt32("Quantity");
				};
				
				if(sr.Exists("State.ObjectID")) {
					staticID = sr.ReadInt64("State.ObjectID");
					if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						State = (clItemState)ClassCreator.StaticObjects[staticID];
				}
				else
				if(sr.Exists("State") || sr.Exists("State.Hash")) {
					hash = sr.ReadInt32("State.Hash");
					if(hash != 0 && sr.StringReader.Exists(hash)) {
						State = (clItemState)sr.StringReader.Objects[hash];
					} else {
						State = new clItemState();
						var osState = sr.ReadObject("State");
						State.Deserialize(osState, isStatic);
						if(hash != 0) sr.StringReader.Objects[hash] = State;
					}
				}
				{
					Temp = sr.ReadInt32("Temp");
				};
				
				{
					Identify = sr.ReadInt32("Identify");
				};
				
				{
					Durability = sr.ReadInt32("Durability");
				};
				
				if(sr.Exists("InUse.ObjectID")) {
					staticID = sr.ReadInt64("InUse.ObjectID");
					if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						InUse = (clCharacter)ClassCreator.StaticObjects[staticID];
				}
				else
				if(sr.Exists("InUse") || sr.Exists("InUse.Hash")) {
					// A Hash key that is absent or zero still leads to a nested InUse block being
					// read, but the resulting object is not recorded for reuse.
					hash = sr.ReadInt32("InUse.Hash");
					if(hash != 0 && sr.StringReader.Exists(hash)) {
						InUse = (clCharacter)sr.StringReader.Objects[hash];
					} else {
						InUse = new clCharacter();
						var osInUse = sr.ReadObject("InUse");
						InUse.Deserialize(osInUse, isStatic);
						if(hash != 0) sr.StringReader.Objects[hash] = InUse;
					}
				}

			}
		}

	}
}
