/*
 * Saves, loads and edits the object in two text forms and applies patches. Save and Load exchange
 * an item stream through FileStringSaver and FileStringLoader, in which each object is an 'O'
 * item, then 'P' items, then a closing 'E' item, matched by fixed field IDs. LoadMod and InitMod
 * patch an existing instance from text parsed by GStringReader. Serialize and Deserialize write
 * and read a tagged form with GStringWriter and GStringReader. A sub-object is stored as a static
 * object ID or by its hash, and per-run sets and tables make a shared sub-object be written once
 * and relinked to one instance.
 */
using System;

namespace LogicEngine
{
	public partial class clItemsNeeded
	{
		/// <summary>
		/// CalcMaxSize runs first so the progress total is known before writing. The whole tree is
		/// built in memory and written to fileName only at the end.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if(prg != null)
				CalcMaxSize(prg);
			
			byte[] data = null;
			using(FileStringSaver fs = new FileStringSaver(prg))
			{				
				// The root is written with the uint form of its own hash, the same form that
				// references to shared sub-objects use.
				Save(fs, "clItemsNeeded", "09030E28D26AD589", ((uint)GetHashCode()).ToString(), "");
				data = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, data);
		}
		
		/// <summary>
		/// Produces the same items as Save, but FileStringSaver is given the file name directly
		/// instead of returning bytes.
		/// </summary>
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg != null)
				CalcMaxSize(prg);
			
			using(FileStringSaver fs = new FileStringSaver(fileName, prg))
			{				
				Save(fs, "clItemsNeeded", "09030E28D26AD589", ((uint)GetHashCode()).ToString(), "");
			}
		}
		
		/// <summary>
		/// Emits an 'O' item, one item per non-default field, then an 'E' item with objName and
		/// objID that closes the block. Class details are attached to the opening item only when
		/// objID is non-empty.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{			
		    if(objID != "")
			fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "09030E28D26AD589", FieldID = objID, KeyValue = key, Hash = objHash });
			else
			fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
                if(ItemType!=null)
			{
				// A nonzero object ID marks a static object. Only a 'P' item with its StaticID is
				// written, and Load looks that ID up again in ClassCreator.StaticObjects.
				if(ItemType.clItemType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "ItemType", ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "3D030E28D5F1EAE3", StaticID = ItemType.clItemType_ObjectID.ToString() });
				} else
				{
				    // The first occurrence in this save writes the whole sub-object as a nested
				    // block keyed by its hash. Later occurrences write only a 'P' item with that
				    // hash, which Load resolves through sr.Objects.
				    if(!fs.ObjSet.Contains(ItemType.GetHashCode()))
				    {
				        fs.ObjSet.Add(ItemType.GetHashCode());
				ItemType.Save(fs, "ItemType", "3D030E28D5F1EAE3", ((uint)ItemType.GetHashCode()).ToString());
				    }
				    else
				        fs.Write(new FSItem('P') { Name = "ItemType", Hash = ((uint)ItemType.GetHashCode()).ToString(), ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "3D030E28D5F1EAE3" });
}
			}
			// Zero values write nothing, and Load then leaves the field untouched. For example, a
			// saved Quantity of 0 read into a new object stays at its initial 1.
			if(Quantity != 0) fs.Write(new FSItem('P') { Name = "Quantity", FieldType = "Int", FieldID = "6F030E28D8BF340D", Value = Quantity.ToString() });
			if(Level != 0) fs.Write(new FSItem('P') { Name = "Level", FieldType = "Int", FieldID = "6B50731A8C05678C", Value = Level.ToString() });
			if(Property!=null)
			{
				if(Property.clIngredientPropertyType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Property", ClassID = "0DC279D3E074F157", FieldType = "Class", FieldID = "4BE980B91105798A", StaticID = Property.clIngredientPropertyType_ObjectID.ToString() });
				} else
				{
				    if(!fs.ObjSet.Contains(Property.GetHashCode()))
				    {
				        fs.ObjSet.Add(Property.GetHashCode());
				Property.Save(fs, "Property", "4BE980B91105798A", ((uint)Property.GetHashCode()).ToString());
				    }
				    else
				        fs.Write(new FSItem('P') { Name = "Property", Hash = ((uint)Property.GetHashCode()).ToString(), ClassID = "0DC279D3E074F157", FieldType = "Class", FieldID = "4BE980B91105798A" });
}
			}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		/// <summary>
		/// A missing file is ignored and the object keeps its current values; otherwise the file is
		/// read whole and parsed by Load(FileStringLoader).
		/// </summary>
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if(System.IO.File.Exists(fileName))
			{
				byte[] data = System.IO.File.ReadAllBytes(fileName);
				using(FileStringLoader sr = new FileStringLoader(data, prg))
				{
					Load(sr);
				}
			}
		}
		
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if(System.IO.File.Exists(fileName))
			{				
				using(FileStringLoader sr = new FileStringLoader(fileName, prg))
				{
					Load(sr);
				}
			}
		}
		
		/// <summary>
		/// Reads items until the current block's 'E' item or the end of input, dispatching on
		/// FieldID. Unknown IDs, including the root's own 'O' item, match no case and are ignored;
		/// for nested objects the parent has already read the 'O' item. Fields with no item keep
		/// their values.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while(!sr.EndFile)
			{
				FSItem item = sr.Read();
				if(item.Mode == 'E') return;
				switch(item.FieldID)
				{
				case "3D030E28D5F1EAE3":
					FSItem it3D030E28D5F1EAE3 = item;					
					// Accepts only items tagged with the expected class; anything else is skipped
					// in the else branch.
					if(it3D030E28D5F1EAE3.FieldType == "Class" && it3D030E28D5F1EAE3.ClassID == "138232FE1FEE1D1F")
					{
						if(it3D030E28D5F1EAE3.Mode == 'E' && it3D030E28D5F1EAE3.FieldID == "3D030E28D5F1EAE3") continue;
						// read object
						long ItemTypeStaticObjectID = 0;
						uint ItemTypeNo = 0;	
						clItemType ItemTypeObj = null;
						// Resolution order is: static ID in ClassCreator.StaticObjects, then an
						// object already loaded under the item's hash, then, only for an opening
						// item, a new object loaded from the following items. A 'P' item whose
						// hash was never loaded leaves ItemType null.
						if(!string.IsNullOrEmpty(it3D030E28D5F1EAE3.StaticID) && it3D030E28D5F1EAE3.StaticID != "0") long.TryParse(it3D030E28D5F1EAE3.StaticID, out ItemTypeStaticObjectID);
						if(ItemTypeStaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ItemTypeStaticObjectID)) ItemTypeObj = (clItemType)ClassCreator.StaticObjects[ItemTypeStaticObjectID];
						else
						{						
							if(!string.IsNullOrEmpty(it3D030E28D5F1EAE3.Hash) && it3D030E28D5F1EAE3.Hash != "0") uint.TryParse(it3D030E28D5F1EAE3.Hash, out ItemTypeNo);						
							if(ItemTypeNo != 0 && sr.Exists(ItemTypeNo)) 
								ItemTypeObj = (clItemType)sr.Objects[ItemTypeNo];
							else
							{
								if(it3D030E28D5F1EAE3.Mode != 'P')
								{
					            ItemTypeObj = new clItemType();
						            // Registered before loading, so references to this hash met
						            // inside the nested block resolve to the same instance.
						            if(ItemTypeNo != 0) sr.Objects[ItemTypeNo] = ItemTypeObj;
					            ItemTypeObj.Load(sr);
								}
					        }
						}
						ItemType = ItemTypeObj;
					} else
					{
						// Reads forward to the 'E' item that carries this field's ID, discarding
						// the block whose type did not match.
						if(it3D030E28D5F1EAE3.Mode != 'E' || it3D030E28D5F1EAE3.Mode == 'E' && it3D030E28D5F1EAE3.FieldID != "3D030E28D5F1EAE3")
							do
							{
								it3D030E28D5F1EAE3 = sr.Read();
							} while((it3D030E28D5F1EAE3.Mode != 'E' || it3D030E28D5F1EAE3.FieldID != "3D030E28D5F1EAE3") && !sr.EndFile);						
					}
					break;
				case "6F030E28D8BF340D":
					FSItem it6F030E28D8BF340D = item;					
					if(it6F030E28D8BF340D.FieldType == "Int")
					{
						if(it6F030E28D8BF340D.Mode == 'E' && it6F030E28D8BF340D.FieldID == "6F030E28D8BF340D") continue;
						Quantity = it6F030E28D8BF340D.AsInt();
					} else
					{
						if(it6F030E28D8BF340D.Mode != 'E' || it6F030E28D8BF340D.Mode == 'E' && it6F030E28D8BF340D.FieldID != "6F030E28D8BF340D")
							do
							{
								it6F030E28D8BF340D = sr.Read();
							} while((it6F030E28D8BF340D.Mode != 'E' || it6F030E28D8BF340D.FieldID != "6F030E28D8BF340D") && !sr.EndFile);						
					}
					break;
				case "6B50731A8C05678C":
					FSItem it6B50731A8C05678C = item;					
					if(it6B50731A8C05678C.FieldType == "Int")
					{
						if(it6B50731A8C05678C.Mode == 'E' && it6B50731A8C05678C.FieldID == "6B50731A8C05678C") continue;
						Level = it6B50731A8C05678C.AsInt();
					} else
					{
						if(it6B50731A8C05678C.Mode != 'E' || it6B50731A8C05678C.Mode == 'E' && it6B50731A8C05678C.FieldID != "6B50731A8C05678C")
							do
							{
								it6B50731A8C05678C = sr.Read();
							} while((it6B50731A8C05678C.Mode != 'E' || it6B50731A8C05678C.FieldID != "6B50731A8C05678C") && !sr.EndFile);						
					}
					break;
				case "4BE980B91105798A":
					FSItem it4BE980B91105798A = item;					
					if(it4BE980B91105798A.FieldType == "Class" && it4BE980B91105798A.ClassID == "0DC279D3E074F157")
					{
						if(it4BE980B91105798A.Mode == 'E' && it4BE980B91105798A.FieldID == "4BE980B91105798A") continue;
						// read object
						long PropertyStaticObjectID = 0;
						uint PropertyNo = 0;	
						clIngredientPropertyType PropertyObj = null;
						// Uses the same resolution order as ItemType, checked against the Property
						// class ID.
						if(!string.IsNullOrEmpty(it4BE980B91105798A.StaticID) && it4BE980B91105798A.StaticID != "0") long.TryParse(it4BE980B91105798A.StaticID, out PropertyStaticObjectID);
						if(PropertyStaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(PropertyStaticObjectID)) PropertyObj = (clIngredientPropertyType)ClassCreator.StaticObjects[PropertyStaticObjectID];
						else
						{						
							if(!string.IsNullOrEmpty(it4BE980B91105798A.Hash) && it4BE980B91105798A.Hash != "0") uint.TryParse(it4BE980B91105798A.Hash, out PropertyNo);						
							if(PropertyNo != 0 && sr.Exists(PropertyNo)) 
								PropertyObj = (clIngredientPropertyType)sr.Objects[PropertyNo];
							else
							{
								if(it4BE980B91105798A.Mode != 'P')
								{
					            PropertyObj = new clIngredientPropertyType();
						            if(PropertyNo != 0) sr.Objects[PropertyNo] = PropertyObj;
					            PropertyObj.Load(sr);
								}
					        }
						}
						Property = PropertyObj;
					} else
					{
						if(it4BE980B91105798A.Mode != 'E' || it4BE980B91105798A.Mode == 'E' && it4BE980B91105798A.FieldID != "4BE980B91105798A")
							do
							{
								it4BE980B91105798A = sr.Read();
							} while((it4BE980B91105798A.Mode != 'E' || it4BE980B91105798A.FieldID != "4BE980B91105798A") && !sr.EndFile);						
					}
					break;
				}
			}
		}
		/// <summary>
		/// Applies a partial edit from text by finding the object tagged clItemsNeeded under the
		/// root; it patches this instance only if that object has fields. The root is freed in
		/// finally even when patching throws, and the exception is passed on.
		/// </summary>
		public void LoadMod(string data)
		{
      			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					ReadItem objReadItem = sr.RootObject.ReadObject("clItemsNeeded");
					try
					{
					if(objReadItem != null && objReadItem.Fields != null && objReadItem.Fields.Count > 0)
					{
						LoadMod(objReadItem);
					}
					}catch(Exception e)
					{
						throw e;
					}
               		   finally
               		   {
               			sr.RootObject.Free();
               		   }
				}
			}
		}
		
		/// <summary>
		/// Only fields present in the data change. A sub-object entry with ValueID swaps in the
		/// static object from ClassCreator.AllStaticObjects, and does nothing if the ID is 0 or
		/// unknown. An entry without ValueID edits the current sub-object in place instead of
		/// replacing it.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
      			if(sr == null) return;
			int hash = 0;
			long staticObjectID = 0;
			ReadItem itemSubClass;
			if(sr.Exists("ItemType"))
			{	
				itemSubClass = sr.ReadObject("ItemType");
				if(itemSubClass != null)
				{
					if(itemSubClass.Exists("ValueID"))
					{
						staticObjectID = itemSubClass.ReadInt64("ValueID");
						if(staticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjectID)) ItemType = (clItemType)ClassCreator.AllStaticObjects[staticObjectID];
					}else
					{
						// Throws if ItemType is null.
						ItemType.LoadMod(itemSubClass);
					}					
				}
			}
			// Quantity and Level take the value read when their key is present; absent keys leave
			// them unchanged.
			if(sr.Exists("Quantity"))
			{
			    Quantity = sr.ReadInt32("Quantity");
			}
			if(sr.Exists("Level"))
			{
			    Level = sr.ReadInt32("Level");
			}
			if(sr.Exists("Property"))
			{	
				itemSubClass = sr.ReadObject("Property");
				if(itemSubClass != null)
				{
					if(itemSubClass.Exists("ValueID"))
					{
						staticObjectID = itemSubClass.ReadInt64("ValueID");
						if(staticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjectID)) Property = (clIngredientPropertyType)ClassCreator.AllStaticObjects[staticObjectID];
					}else
					{
						Property.LoadMod(itemSubClass);
					}					
				}
			}
		}
		
		/// <summary>
		/// Uses the same parsing and freeing as LoadMod(string), but applies InitMod.
		/// </summary>
		public void InitMod(string data)
		{
      			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					ReadItem objReadItem = sr.RootObject.ReadObject("clItemsNeeded");
					try
					{
					if(objReadItem != null && objReadItem.Fields != null && objReadItem.Fields.Count > 0)
					{
						InitMod(objReadItem);
					}
					}catch(Exception e)
					{
						throw e;
					}
               		   finally
               		   {
               			sr.RootObject.Free();
               		   }
				}
			}
		}
		
		/// <summary>
		/// Only relinks ItemType and Property to static objects by ValueID; Quantity, Level and
		/// in-place sub-object edits are ignored here.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
      			if(sr == null) return;
			int hash = 0;
			long staticObjectID = 0;
			ReadItem itemSubClass;
			if(sr.Exists("ItemType"))
			{	
				itemSubClass = sr.ReadObject("ItemType");
				if(itemSubClass != null)
				{
					if(itemSubClass.Exists("ValueID"))
					{
						staticObjectID = itemSubClass.ReadInt64("ValueID");
						if(staticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjectID)) ItemType = (clItemType)ClassCreator.AllStaticObjects[staticObjectID];
					}
				}
			}
			if(sr.Exists("Property"))
			{	
				itemSubClass = sr.ReadObject("Property");
				if(itemSubClass != null)
				{
					if(itemSubClass.Exists("ValueID"))
					{
						staticObjectID = itemSubClass.ReadInt64("ValueID");
						if(staticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjectID)) Property = (clIngredientPropertyType)ClassCreator.AllStaticObjects[staticObjectID];
					}
				}
			}
		}
		/// <summary>
		/// An empty tag_name falls back to the class name.
		/// </summary>
		public string Serialize(string tag_name)
		{
			if(tag_name == "") tag_name = "clItemsNeeded";
			using(GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		
		/// <summary>
		/// Writes a ClassID field that Deserialize checks before reading. Each sub-object is
		/// written either as an .ObjectID static ID, or as a .Hash followed by the nested object
		/// the first time sw.ObjSet sees it. Unlike Save, Quantity and Level are written even when
		/// zero.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name == "") tag_name = "clItemsNeeded";
			if(sw == null) sw = new GStringWriter();
			
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 649378339763180937);
				if(ItemType!=null)
			{
				if(ItemType.clItemType_ObjectID != 0)
				{
					sw.WriteField("ItemType.ObjectID", ItemType.clItemType_ObjectID);
				} else
				{
					sw.WriteField("ItemType.Hash", ItemType.GetHashCode());
				    if(!sw.ObjSet.Contains(ItemType.GetHashCode()))
				    {
				        ItemType.Serialize(sw, "ItemType");
				        sw.ObjSet.Add(ItemType.GetHashCode());
				    }
				}
			}
			sw.WriteField("Quantity", Quantity);
			sw.WriteField("Level", Level);
			if(Property!=null)
			{
				if(Property.clIngredientPropertyType_ObjectID != 0)
				{
					sw.WriteField("Property.ObjectID", Property.clIngredientPropertyType_ObjectID);
				} else
				{
					sw.WriteField("Property.Hash", Property.GetHashCode());
				    if(!sw.ObjSet.Contains(Property.GetHashCode()))
				    {
				        Property.Serialize(sw, "Property");
				        sw.ObjSet.Add(Property.GetHashCode());
				    }
				}
			}
			sw.WriteEndObject(tag_name);
		}
				
		/// <summary>
		/// Returns null when the text has no root or the tagged object has no fields. A ClassID
		/// other than this class's leaves the new object with its defaults rather than failing.
		/// isStatic is passed down so static objects in the data can register themselves.
		/// </summary>
		public static clItemsNeeded Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if(tag_name == "") tag_name = "clItemsNeeded";
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					ReadItem objReadItem = sr.RootObject.ReadObject(tag_name);
					try
					{
						if(objReadItem != null && objReadItem.Fields != null && objReadItem.Fields.Count > 0)
						{
							clItemsNeeded newObject = new clItemsNeeded();
                            long csid = objReadItem.ReadInt64("ClassID");
                            if(csid == 649378339763180937) newObject.Deserialize(objReadItem, isStatic);                            
							return newObject;

						}
					}
					catch(Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}
				/// <summary>
				/// Clears both sub-object references first, so any that are absent from the data
				/// end up null rather than keeping their old values.
				/// </summary>
				public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			ItemType = null;
			Property = null;
			if(sr == null) return;
			int hash = 0;
			long staticObjectID = 0;
			ReadItem itemSubClass;
			// With isStatic, the object registers itself in ClassCreator.AllStaticObjects under
			// its StaticObjectID; an ID already present keeps pointing to the earlier object.
			if(sr.Exists("StaticObjectID") & isStatic)
			{
				clItemsNeeded_ObjectID = sr.ReadInt64("StaticObjectID");
				if(clItemsNeeded_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clItemsNeeded_ObjectID)) 
					ClassCreator.AllStaticObjects[clItemsNeeded_ObjectID] = this;
			}
			// Static references are looked up here in ClassCreator.StaticObjects, whereas LoadMod
			// uses ClassCreator.AllStaticObjects; an unknown ID leaves the field null.
			if(sr.Exists("ItemType.ObjectID"))
			{
				staticObjectID = sr.ReadInt64("ItemType.ObjectID");
				if(staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID)) ItemType = (clItemType)ClassCreator.StaticObjects[staticObjectID];
			}
			else
			if(sr.Exists("ItemType") || sr.Exists("ItemType.Hash"))	
			{
				// A hash already in the reader's table reuses that object. Otherwise a new object
				// is read from the nested ItemType block and stored under the hash after reading,
				// so references met later in the text share it.
				hash = sr.ReadInt32("ItemType.Hash");
				if(hash != 0 && sr.StringReader.Exists(hash))
				{
					ItemType = (clItemType)sr.StringReader.Objects[hash];
				}else
				{
					ItemType = new clItemType();
					itemSubClass = sr.ReadObject("ItemType");
					ItemType.Deserialize(itemSubClass, isStatic);
                    	                        if(hash != 0) sr.StringReader.Objects[hash] = ItemType;
				}
			}
			// Read whether or not their keys exist, unlike the sub-object fields.
			Quantity = sr.ReadInt32("Quantity");
			Level = sr.ReadInt32("Level");
			if(sr.Exists("Property.ObjectID"))
			{
				staticObjectID = sr.ReadInt64("Property.ObjectID");
				if(staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID)) Property = (clIngredientPropertyType)ClassCreator.StaticObjects[staticObjectID];
			}
			else
			if(sr.Exists("Property") || sr.Exists("Property.Hash"))	
			{
				// Uses the same hash lookup and reuse as ItemType.
				hash = sr.ReadInt32("Property.Hash");
				if(hash != 0 && sr.StringReader.Exists(hash))
				{
					Property = (clIngredientPropertyType)sr.StringReader.Objects[hash];
				}else
				{
					Property = new clIngredientPropertyType();
					itemSubClass = sr.ReadObject("Property");
					Property.Deserialize(itemSubClass, isStatic);
                    	                        if(hash != 0) sr.StringReader.Objects[hash] = Property;
				}
			}
		}
	}
}
