/*
 * Holds one recipe's settings and works out from an inventory how many runs it supports and what
 * each run consumes. The settings are duration, output count, copy limit, energy cost, an
 * ingredient list, ingredient properties and two item-type references. Most of the code moves the
 * object to and from four formats: a fixed-order binary stream, a version-safe binary stream whose
 * fields carry keys and skip offsets, a text stream of FSItem records, and a named-field string
 * form that also feeds mod overlays. Every writer stores a child either as the ID of an object
 * registered in ClassCreator's static tables or inline, and an inline child is written once per
 * output and referred to by a key afterwards. The static ReadField table, filled once by the
 * static constructor, drives version-safe reading, while the other readers mirror their writers
 * field by field, so each writer and reader pair must change together.
 */
using System;
using System.Collections.Generic;
using System.IO;



namespace LogicEngine
{



    /// <summary>
    /// The public fields are the recipe data. clRecipe_ObjectID is nonzero when the recipe is a
    /// registered static object, and Static_ObjectID exposes it, the same test the binary writers
    /// below apply to this class's children. OnObjectCreated is raised from the parameterless
    /// constructor only, which the static DeserializeObject, DeserializeObjectVersionSafe and
    /// Deserialize factories use to create instances.
    /// </summary>
    public class clRecipe : BaseObject, ISerializeBin
    {
        //OnObjectCreated
        public static Action<clRecipe> OnObjectCreated;
        //UidFields
        public long clRecipe_ObjectID;
        //ReadBinFields
        private delegate void DReadclRecipeField(GBufferReader br, clRecipe obj);
        /// <summary>
        /// Maps a field key to the routine that reads that field's value in the version-safe
        /// format. Each routine is stored under two keys, the hash of a fixed number pair and the
        /// hash of the field's name and type text, so DeserializeFieldVersionSafe can still find a
        /// field when only one of the two keys in a stream matches. It is filled once by the static
        /// constructor and only read afterwards.
        /// </summary>
        private static Dictionary<string, DReadclRecipeField> ReadField = new Dictionary<string, DReadclRecipeField>();
        
        /// <summary>
        /// Registers one reader for each of the ten fields SerializeBinVersionSafe writes. Each
        /// block builds a lambda, stores it under the name-and-type hash and then, through the same
        /// variable a, under the number-pair hash. These keys must equal the two strings the writer
        /// emits before each field; if neither matches, the field is skipped on load.
        /// </summary>
        static clRecipe()
        {
            {string hash = Utils.GetHash("ID", "long");
            DReadclRecipeField a;
            ReadField[hash] = a = (br, obj) => { 
				obj.ID = br.ReadInt64(); 
			}; 
			ReadField[Utils.GetHash(3567536618255688389L, 8L)] = a;  }
            {string hash = Utils.GetHash("AbItems", "List<clAbilityItem>");
            DReadclRecipeField a;
            ReadField[hash] = a = (br, obj) => { 
				// A count of -1 means the list itself was null; otherwise count elements follow,
				// each with its own int tag, in the layout written by the AbItems block of
				// SerializeBinVersionSafe.
				int type = int.MinValue;
				int count = 0;
				count = br.ReadInt32();
				if (count == -1) obj.AbItems = null; else {
				obj.AbItems = new List<clAbilityItem>();
				for (int i = 0; i < count; i++) {
					// Tag -1 is a null element, -2 is followed by a long static ID, and any other
					// value is the HashID of an inline object. Example: the int -2 followed by the
					// long 7 adds StaticObjects[7] if it is registered, otherwise null; a static
					// ID of 0 also gives null.
					type = br.ReadInt32();
					switch (type) {
						case -1:
						obj.AbItems.Add(null);
						break;
						case -2:
						long objID = br.ReadInt64();
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) 
							obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[objID]);
							else obj.AbItems.Add(null);
						break;
						default:
						// A HashID already seen by this reader means the object was written
						// earlier in the stream, so the same instance is reused and no body is
						// read; this is how one object referenced twice comes back as one object.
						if (br.ContainReadObject(type)){
							obj.AbItems.Add((clAbilityItem)br.GetReadObject(type));
						} else {
							// A first occurrence is followed by the object's class name and then
							// its body. ClassCreator.Create builds the object by that name; if the
							// result is not a clAbilityItem, the as cast gives null, nothing is
							// registered or read, and null is added.
							string clName = br.ReadString();
							clAbilityItem cl_obj = ClassCreator.Create(clName) as clAbilityItem;
							if (cl_obj != null) {
								// Registering before reading the body lets references to the same
								// HashID inside that body, including references back to this
								// element, resolve to this instance instead of creating another.
								br.AddToReadObject(type, cl_obj);
								cl_obj.DeserializeBinVersionSafe(br);
							}
							obj.AbItems.Add(cl_obj);
						}
						break;
					}
					}
				}
			}; 
			ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = a;  }
            {string hash = Utils.GetHash("Time", "int");
            DReadclRecipeField a;
            ReadField[hash] = a = (br, obj) => { 
				obj.Time = br.ReadInt32(); 
			}; 
			ReadField[Utils.GetHash(8053290253403156376L, 1L)] = a;  }
            {string hash = Utils.GetHash("Item", "clItemType");
            DReadclRecipeField a;
            ReadField[hash] = a = (br, obj) => { 
				// Item and WrongItem use the single-reference form of the same tag scheme: -1
				// null, -2 plus a static ID, otherwise a HashID that is either reused or followed
				// by a class name and body. There is no count, unlike the list readers.
				int type = int.MinValue;
				type = br.ReadInt32();
				switch (type) {
					case -1:
					obj.Item = null;
					break;
					case -2:
					long objID = br.ReadInt64();
					if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) 
						obj.Item = (clItemType)ClassCreator.StaticObjects[objID];
						else obj.Item = null;
					break;
					default:
					if (br.ContainReadObject(type)) obj.Item = (clItemType)br.GetReadObject(type); else {
						// When Create's result is not a clItemType, the as cast leaves Item null,
						// and nothing is registered or read.
						obj.Item = ClassCreator.Create(br.ReadString()) as clItemType;
						if (obj.Item != null) {
							br.AddToReadObject(type, obj.Item);
							obj.Item.DeserializeBinVersionSafe(br);
						}
					}
					break;
				}
			}; 
			ReadField[Utils.GetHash(3945850173996764687L, 1405742100731796767L)] = a;  }
            {string hash = Utils.GetHash("WrongItem", "clItemType");
            DReadclRecipeField a;
            ReadField[hash] = a = (br, obj) => { 
				int type = int.MinValue;
				type = br.ReadInt32();
				switch (type) {
					case -1:
					obj.WrongItem = null;
					break;
					case -2:
					long objID = br.ReadInt64();
					if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) 
						obj.WrongItem = (clItemType)ClassCreator.StaticObjects[objID];
						else obj.WrongItem = null;
					break;
					default:
					if (br.ContainReadObject(type)) obj.WrongItem = (clItemType)br.GetReadObject(type); else {
						obj.WrongItem = ClassCreator.Create(br.ReadString()) as clItemType;
						if (obj.WrongItem != null) {
							br.AddToReadObject(type, obj.WrongItem);
							obj.WrongItem.DeserializeBinVersionSafe(br);
						}
					}
					break;
				}
			}; 
			ReadField[Utils.GetHash(631358068013369080L, 1405742100731796767L)] = a;  }
            {string hash = Utils.GetHash("Output", "int");
            DReadclRecipeField a;
            ReadField[hash] = a = (br, obj) => { 
				obj.Output = br.ReadInt32(); 
			}; 
			ReadField[Utils.GetHash(7134555948571245796L, 1L)] = a;  }
            {string hash = Utils.GetHash("MaximumCopies", "int");
            DReadclRecipeField a;
            ReadField[hash] = a = (br, obj) => { 
				obj.MaximumCopies = br.ReadInt32(); 
			}; 
			ReadField[Utils.GetHash(126954909324149964L, 1L)] = a;  }
            {string hash = Utils.GetHash("Ingredients", "List<clItemsNeeded>");
            DReadclRecipeField a;
            ReadField[hash] = a = (br, obj) => { 
				int type = int.MinValue;
				int count = 0;
				count = br.ReadInt32();
				if (count == -1) obj.Ingredients = null; else {
				obj.Ingredients = new List<clItemsNeeded>();
				for (int i = 0; i < count; i++) {
					type = br.ReadInt32();
					switch (type) {
						case -1:
						obj.Ingredients.Add(null);
						break;
						case -2:
						long objID = br.ReadInt64();
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) 
							obj.Ingredients.Add((clItemsNeeded)ClassCreator.StaticObjects[objID]);
							else obj.Ingredients.Add(null);
						break;
						default:
						if (br.ContainReadObject(type)){
							obj.Ingredients.Add((clItemsNeeded)br.GetReadObject(type));
						} else {
							string clName = br.ReadString();
							clItemsNeeded cl_obj = ClassCreator.Create(clName) as clItemsNeeded;
							if (cl_obj != null) {
								br.AddToReadObject(type, cl_obj);
								cl_obj.DeserializeBinVersionSafe(br);
							}
							obj.Ingredients.Add(cl_obj);
						}
						break;
					}
					}
				}
			}; 
			ReadField[Utils.GetHash(5603174838872494712L, 649378339763180937L)] = a;  }
            {string hash = Utils.GetHash("IngredientProperties", "List<clIngredientPropertyType>");
            DReadclRecipeField a;
            ReadField[hash] = a = (br, obj) => { 
				int type = int.MinValue;
				int count = 0;
				count = br.ReadInt32();
				if (count == -1) obj.IngredientProperties = null; else {
				obj.IngredientProperties = new List<clIngredientPropertyType>();
				for (int i = 0; i < count; i++) {
					type = br.ReadInt32();
					switch (type) {
						case -1:
						obj.IngredientProperties.Add(null);
						break;
						case -2:
						long objID = br.ReadInt64();
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) 
							obj.IngredientProperties.Add((clIngredientPropertyType)ClassCreator.StaticObjects[objID]);
							else obj.IngredientProperties.Add(null);
						break;
						default:
						if (br.ContainReadObject(type)){
							obj.IngredientProperties.Add((clIngredientPropertyType)br.GetReadObject(type));
						} else {
							string clName = br.ReadString();
							clIngredientPropertyType cl_obj = ClassCreator.Create(clName) as clIngredientPropertyType;
							if (cl_obj != null) {
								br.AddToReadObject(type, cl_obj);
								cl_obj.DeserializeBinVersionSafe(br);
							}
							obj.IngredientProperties.Add(cl_obj);
						}
						break;
					}
					}
				}
			}; 
			ReadField[Utils.GetHash(3099173446990665808L, 991488818885751127L)] = a;  }
            {string hash = Utils.GetHash("EnergyCost", "int");
            DReadclRecipeField a;
            ReadField[hash] = a = (br, obj) => { 
				obj.EnergyCost = br.ReadInt32(); 
			}; 
			ReadField[Utils.GetHash(4315702673111703013L, 1L)] = a;  }
        }
        //Fields
        public int Time = 1;
        /// <summary>
        /// Item type reference printed by ToString and not read by GetStock or GetMaximum. It is
        /// held by reference: the copy constructor, CopyFrom and Clear never copy or reset the
        /// object it points to, only the field.
        /// </summary>
        public clItemType Item = null;
        public clItemType WrongItem = null;
        /// <summary>
        /// Output, MaximumCopies and EnergyCost are plain values carried through every format, and
        /// none of them is read by GetStock or GetMaximum. Their initial values, 1, 1 and 0, are
        /// what a new object keeps for any field a loader does not supply.
        /// </summary>
        public int Output = 1;
        public int MaximumCopies = 1;
        /// <summary>
        /// Each element pairs an ItemType with a per-run Quantity, the two members GetMaximum and
        /// GetStock read. It starts as an empty list rather than null, so those loops work on a new
        /// object; the binary readers set it to null when the stream holds count -1.
        /// </summary>
        public List<clItemsNeeded> Ingredients = new List<clItemsNeeded>();
        /// <summary>
        /// Only stored, copied and serialized here; no method in this class reads its elements.
        /// </summary>
        public List<clIngredientPropertyType> IngredientProperties = new List<clIngredientPropertyType>();
        public int EnergyCost = 0;

        //Methods
        public override string ToString()
        {
            // Falls back to a fixed marker text when Item is null, so a recipe without an Item
            // still prints.
            return "Recipe: " + (this.Item != null ? this.Item.ToString() : "*Item null*");
        }
        /// <summary>
        /// Returns one stCraftStock per ingredient, giving the inventory item found for it and the
        /// total quantity to take, for as many runs as both WorkCount and the inventory allow.
        /// </summary>
        public List<stCraftStock> GetStock(List<clItem> Inventory, int WorkCount)
        {
            // Caps the runs at the smaller of the inventory limit and WorkCount. Example:
            // GetMaximum gives 3 and WorkCount is 5, so num is 3, and an ingredient with Quantity
            // 2 yields a stock entry of 6.
            int maximum = this.GetMaximum(Inventory);
            int num = (maximum < WorkCount) ? maximum : WorkCount;
            // A zero run count, from WorkCount 0 or from a missing or short ingredient, returns
            // null instead of an empty list, so callers must check for null.
            if (num == 0)
            {
                return null;
            }
            List<stCraftStock> list = new List<stCraftStock>();
            foreach (clItemsNeeded cl in this.Ingredients)
            {
                stCraftStock item = new stCraftStock();
                // The item is looked up again with the same ItemLogic.FindItem call GetMaximum
                // used, rather than reusing its result.
                item.Item = ItemLogic.FindItem(cl.ItemType, Inventory);
                item.Quantity = cl.Quantity * num;
                list.Add(item);
            }
            return list;
        }
        /// <summary>
        /// Returns how many full runs the inventory supports: for each ingredient, the found item's
        /// Quantity divided by the needed Quantity, and then the smallest of those. Example: with 2
        /// wood and 3 stone needed and 7 wood and 10 stone held, 7/2 is 3 and 10/3 is 3, so the
        /// result is 3.
        /// </summary>
        public int GetMaximum(List<clItem> Inventory)
        {
            // Starting at int.MaxValue means the minimum is taken over the ingredients alone; with
            // an empty Ingredients list int.MaxValue is returned, which GetStock then reduces to
            // WorkCount.
            int num = 2147483647;
            foreach (clItemsNeeded cl in this.Ingredients)
            {
                clItem item = ItemLogic.FindItem(cl.ItemType, Inventory);
                int num2 = 0;
                // An ingredient with no matching item counts as 0 runs, which forces the whole
                // result to 0.
                if (item != null)
                {
                    // Integer division drops leftovers: 7 held at 2 per run gives 3 runs with 1
                    // unit unused.
                    num2 = item.Quantity / cl.Quantity;
                }
                if (num2 < num)
                {
                    num = num2;
                }
            }
            return num;
        }

        public override string EditorObjectName { get; set; }
        /// <summary>
        /// A nonzero value marks this recipe as a registered static object; the binary writers in
        /// this class test the same property on their children to choose between writing an ID and
        /// writing the object inline.
        /// </summary>
        public override long Static_ObjectID { get { return clRecipe_ObjectID;}}
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // Passes false for goInDeep whatever the caller asked, while GetAbilityFieldList
            // forwards the caller's value.
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }
        
        //Constructor
        public clRecipe()
        {
            //OnObjectCreated
            if (OnObjectCreated != null) OnObjectCreated(this);
        }
        ~clRecipe()
        {
        }

        //CopyFrom
        public void CopyFrom(clRecipe obj)
        {
            // Copies every field from obj by plain assignment, so the lists and item types become
            // shared with obj: adding to obj.Ingredients afterwards also changes this recipe's
            // ingredients. ID is copied too, so both objects end up with the same ID. A null obj
            // leaves this object unchanged.
            if (obj == null)
				return;
            this.ID = obj.ID;
            this.AbItems = obj.AbItems;
            this.Time = obj.Time;
            this.Item = obj.Item;
            this.WrongItem = obj.WrongItem;
            this.Output = obj.Output;
            this.MaximumCopies = obj.MaximumCopies;
            this.Ingredients = obj.Ingredients;
            this.IngredientProperties = obj.IngredientProperties;
            this.EnergyCost = obj.EnergyCost;
        }

        //MakeCopy
        public clRecipe(clRecipe obj)
        {
            // Copy constructor, used by Clone. It does not chain to the parameterless constructor,
            // so OnObjectCreated is not raised for copies; field initializers still run, so a null
            // obj yields a recipe with Time 1 and empty lists.
            if (obj == null)
				return;
            // The copy gets a fresh ID from Uin.NewUIN instead of obj.ID, unlike CopyFrom.
            this.ID = Uin.NewUIN;
            if (obj.AbItems != null) {
				this.AbItems = new List<clAbilityItem>();
				for (int i=0; i < obj.AbItems.Count; i++){
					if (obj.AbItems[i] != null){
						// Elements registered in ClassCreator.StaticObjects under their
						// Static_ObjectID are shared by reference; the others are duplicated
						// through their own copy constructor, so editing a copied element does not
						// affect obj's. Null elements stay null in place, keeping indexes aligned.
						if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID)){
							this.AbItems.Add(obj.AbItems[i]);
						} else {
							this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
						}
					} else this.AbItems.Add(null);
				}
			} else this.AbItems = null;
            this.Time = obj.Time;
            // Both branches assign the same reference, so Item and WrongItem are shared with obj
            // whether or not they are static.
            if (obj.Item != null) {
				if (ClassCreator.StaticObjects.ContainsKey(obj.Item.Static_ObjectID)){
					this.Item = obj.Item;
				} else {
					this.Item = obj.Item;
				}
			} else this.Item = null;
            if (obj.WrongItem != null) {
				if (ClassCreator.StaticObjects.ContainsKey(obj.WrongItem.Static_ObjectID)){
					this.WrongItem = obj.WrongItem;
				} else {
					this.WrongItem = obj.WrongItem;
				}
			} else this.WrongItem = null;
            this.Output = obj.Output;
            this.MaximumCopies = obj.MaximumCopies;
            // Ingredients follow the AbItems rule: static elements are shared, others are copied
            // through clItemsNeeded's copy constructor.
            if (obj.Ingredients != null) {
				this.Ingredients = new List<clItemsNeeded>();
				for (int i=0; i < obj.Ingredients.Count; i++){
					if (obj.Ingredients[i] != null){
						if (ClassCreator.StaticObjects.ContainsKey(obj.Ingredients[i].Static_ObjectID)){
							this.Ingredients.Add(obj.Ingredients[i]);
						} else {
							this.Ingredients.Add(new clItemsNeeded(obj.Ingredients[i]));
						}
					} else this.Ingredients.Add(null);
				}
			} else this.Ingredients = null;
            // Both branches add the original element, so IngredientProperties gets a new list
            // holding the same element objects as obj's list.
            if (obj.IngredientProperties != null) {
				this.IngredientProperties = new List<clIngredientPropertyType>();
				for (int i=0; i < obj.IngredientProperties.Count; i++){
					if (obj.IngredientProperties[i] != null){
						if (ClassCreator.StaticObjects.ContainsKey(obj.IngredientProperties[i].Static_ObjectID)){
							this.IngredientProperties.Add(obj.IngredientProperties[i]);
						} else {
							this.IngredientProperties.Add(obj.IngredientProperties[i]);
						}
					} else this.IngredientProperties.Add(null);
				}
			} else this.IngredientProperties = null;
            this.EnergyCost = obj.EnergyCost;
        }

        //Clear
        public override void Clear()
        {
            // Values are reset to 0, not to the field initializers (Time, Output and MaximumCopies
            // start at 1), so a cleared recipe differs from a new one.
            this.Time = 0;
            // The item types are shared rule objects, so only the references are dropped.
            this.Item = null;
            this.WrongItem = null;
            this.Output = 0;
            this.MaximumCopies = 0;
            // The lists are emptied in place rather than replaced, so any other object holding the
            // same list, for example one filled by CopyFrom, sees it emptied too. A null list
            // stays null.
            if (Ingredients != null)
            {
                this.Ingredients.Clear();
            }
            if (IngredientProperties != null)
            {
                this.IngredientProperties.Clear();
            }
            this.EnergyCost = 0;
            base.Clear();
        }

        /// <summary>
        /// Uses the copy constructor, so the clone gets a new ID, shares static children and both
        /// item types, and holds copies of non-static AbItems and Ingredients elements.
        /// </summary>
        public clRecipe Clone()
        {
            return new clRecipe(this);
        }
        
        //ISerializeBin
        public override void SerializeToBinFile(string fileName)
        {
            // SerializeToBinFile and its Zip variant write the fixed-order binary form from
            // SerializeBin, the latter passed through Utils.CompressData; DeserializeFromBinFile
            // and DeserializeFromBinFileZip read them back.
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        public override byte[] SerializeBin()
        {
            // Each call uses a new GBufferWriter, so its table of saved objects starts empty and
            // every non-static child is written in full at its first occurrence in this output.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Writes the class name and then the ten fields with no keys or lengths, in this order:
        /// ID, AbItems, Time, Item, WrongItem, Output, MaximumCopies, Ingredients,
        /// IngredientProperties, EnergyCost. DeserializeBin reads the same order with no markers to
        /// guide it, so adding, removing or reordering a field here must be matched there, and
        /// streams written before such a change no longer read correctly.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            //Att List
            bw.Write("clRecipe");

            bw.Write(this.ID);
            // A null list is written as count -1 so the reader can tell it apart from an empty
            // list, which is written as count 0.
            if (this.AbItems == null) bw.Write(-1);
            else
            {
                bw.Write(this.AbItems.Count);
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    // Each element gets a tag: -1 for null, -2 followed by its static ID, or its
                    // HashID.
                    if (this.AbItems[i] == null) bw.Write(-1);
                    else
                    if (this.AbItems[i].Static_ObjectID !=0)
                    {
                        bw.Write(-2);
                        bw.Write(this.AbItems[i].Static_ObjectID);
                    } else {
                        int type = this.AbItems[i].HashID;
                        bw.Write(type);
                        // AddToSaveObject marks the HashID before the body is written, so a
                        // reference back to this element from inside its own body writes just the
                        // HashID instead of recursing.
                        if (!bw.ContainSavedObject(type)) {
                            bw.AddToSaveObject(type);
                            this.AbItems[i].SerializeBin(bw);
                        }
                    }
                }
            }
            bw.Write(this.Time);
            // Single references use the same tags as list elements, without a count.
            if (this.Item == null) bw.Write(-1);
            else
            if (this.Item.Static_ObjectID !=0)
            {
                bw.Write(-2);
                bw.Write(this.Item.Static_ObjectID);
            } else {
                // Example: if Item and WrongItem are the same non-static object, Item writes its
                // HashID and body, WrongItem writes only the HashID, and DeserializeBin puts the
                // same instance into both fields.
                int type = this.Item.HashID;
                bw.Write(type);
                if (!bw.ContainSavedObject(type)) {
                    bw.AddToSaveObject(type);
                    this.Item.SerializeBin(bw);
                }
            }
            if (this.WrongItem == null) bw.Write(-1);
            else
            if (this.WrongItem.Static_ObjectID !=0)
            {
                bw.Write(-2);
                bw.Write(this.WrongItem.Static_ObjectID);
            } else {
                int type = this.WrongItem.HashID;
                bw.Write(type);
                if (!bw.ContainSavedObject(type)) {
                    bw.AddToSaveObject(type);
                    this.WrongItem.SerializeBin(bw);
                }
            }
            bw.Write(this.Output);
            bw.Write(this.MaximumCopies);
            if (this.Ingredients == null) bw.Write(-1);
            else
            {
                bw.Write(this.Ingredients.Count);
                for (int i = 0; i < this.Ingredients.Count; i++)
                {
                    if (this.Ingredients[i] == null) bw.Write(-1);
                    else
                    if (this.Ingredients[i].Static_ObjectID !=0)
                    {
                        bw.Write(-2);
                        bw.Write(this.Ingredients[i].Static_ObjectID);
                    } else {
                        int type = this.Ingredients[i].HashID;
                        bw.Write(type);
                        if (!bw.ContainSavedObject(type)) {
                            bw.AddToSaveObject(type);
                            this.Ingredients[i].SerializeBin(bw);
                        }
                    }
                }
            }
            if (this.IngredientProperties == null) bw.Write(-1);
            else
            {
                bw.Write(this.IngredientProperties.Count);
                for (int i = 0; i < this.IngredientProperties.Count; i++)
                {
                    if (this.IngredientProperties[i] == null) bw.Write(-1);
                    else
                    if (this.IngredientProperties[i].Static_ObjectID !=0)
                    {
                        bw.Write(-2);
                        bw.Write(this.IngredientProperties[i].Static_ObjectID);
                    } else {
                        int type = this.IngredientProperties[i].HashID;
                        bw.Write(type);
                        if (!bw.ContainSavedObject(type)) {
                            bw.AddToSaveObject(type);
                            this.IngredientProperties[i].SerializeBin(bw);
                        }
                    }
                }
            }
            // EnergyCost is the last value, and nothing marks the end of the object, so a reader
            // relies on consuming exactly these fields.
            bw.Write(this.EnergyCost);
        }

        //VersionSafe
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
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Writes the class name, the field count and then one record per field: the number-pair
        /// key string, the name-and-type key string, an int giving the offset where the next record
        /// starts, and the value in the same tag encoding SerializeBin uses. The keys and offset
        /// let DeserializeFieldVersionSafe find each field's reader in ReadField or skip a field it
        /// does not know.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            //Att List
            bw.Write("clRecipe");
            // The count must equal the number of field records that follow, because
            // DeserializeBinVersionSafe reads exactly that many; adding a field means raising it
            // and adding a ReadField entry under the same two keys.
            bw.Write(10);
            int fieldIndexPos;
            int fieldDataPos;
            
bw.Write(Utils.GetHash(3567536618255688389L, 8L));
bw.Write(Utils.GetHash("ID", "long"));
// The current position is written as a placeholder int and remembered; after the value is written
// the writer seeks back, overwrites the placeholder with the end position and returns to the end.
fieldIndexPos = bw.Position;
bw.Write(fieldIndexPos);

			bw.Write(this.ID);
			// Example: if the placeholder sits at offset 40, it is overwritten with the offset
			// just past the ID's bytes, and a reader that does not know this field jumps straight
			// there.
			fieldDataPos = bw.Position;
			bw.Position = fieldIndexPos;
			bw.Write(fieldDataPos);
			bw.Position = fieldDataPos;

bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
fieldIndexPos = bw.Position;
bw.Write(fieldIndexPos);

			if (this.AbItems == null) bw.Write(-1);
			else
			{
				bw.Write(this.AbItems.Count);
				for (int i = 0; i < this.AbItems.Count; i++)
				{
					if (this.AbItems[i] == null) bw.Write(-1);
					else
					if (this.AbItems[i].Static_ObjectID !=0)
					{
						bw.Write(-2);
						bw.Write(this.AbItems[i].Static_ObjectID);
					} else {
						int type = this.AbItems[i].HashID;
						bw.Write(type);
						if (!bw.ContainSavedObject(type)) {
							bw.AddToSaveObject(type);
							// Nested objects are written in their own version-safe form, so each
							// child carries its own field count and keys and handles unknown
							// fields the same way.
							this.AbItems[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			fieldDataPos = bw.Position;
			bw.Position = fieldIndexPos;
			bw.Write(fieldDataPos);
			bw.Position = fieldDataPos;

bw.Write(Utils.GetHash(8053290253403156376L, 1L));
bw.Write(Utils.GetHash("Time", "int"));
fieldIndexPos = bw.Position;
bw.Write(fieldIndexPos);

			bw.Write(this.Time);
			fieldDataPos = bw.Position;
			bw.Position = fieldIndexPos;
			bw.Write(fieldDataPos);
			bw.Position = fieldDataPos;

bw.Write(Utils.GetHash(3945850173996764687L, 1405742100731796767L));
bw.Write(Utils.GetHash("Item", "clItemType"));
fieldIndexPos = bw.Position;
bw.Write(fieldIndexPos);

			if (this.Item == null) bw.Write(-1);
			else
			if (this.Item.Static_ObjectID !=0)
			{
				bw.Write(-2);
				bw.Write(this.Item.Static_ObjectID);
			} else {
				int type = this.Item.HashID;
				bw.Write(type);
				if (!bw.ContainSavedObject(type)) {
					bw.AddToSaveObject(type);
					this.Item.SerializeBinVersionSafe(bw);
				}
			}
			fieldDataPos = bw.Position;
			bw.Position = fieldIndexPos;
			bw.Write(fieldDataPos);
			bw.Position = fieldDataPos;

bw.Write(Utils.GetHash(631358068013369080L, 1405742100731796767L));
bw.Write(Utils.GetHash("WrongItem", "clItemType"));
fieldIndexPos = bw.Position;
bw.Write(fieldIndexPos);

			if (this.WrongItem == null) bw.Write(-1);
			else
			if (this.WrongItem.Static_ObjectID !=0)
			{
				bw.Write(-2);
				bw.Write(this.WrongItem.Static_ObjectID);
			} else {
				int type = this.WrongItem.HashID;
				bw.Write(type);
				if (!bw.ContainSavedObject(type)) {
					bw.AddToSaveObject(type);
					this.WrongItem.SerializeBinVersionSafe(bw);
				}
			}
			fieldDataPos = bw.Position;
			bw.Position = fieldIndexPos;
			bw.Write(fieldDataPos);
			bw.Position = fieldDataPos;

bw.Write(Utils.GetHash(7134555948571245796L, 1L));
bw.Write(Utils.GetHash("Output", "int"));
fieldIndexPos = bw.Position;
bw.Write(fieldIndexPos);

			bw.Write(this.Output);
			fieldDataPos = bw.Position;
			bw.Position = fieldIndexPos;
			bw.Write(fieldDataPos);
			bw.Position = fieldDataPos;

bw.Write(Utils.GetHash(126954909324149964L, 1L));
bw.Write(Utils.GetHash("MaximumCopies", "int"));
fieldIndexPos = bw.Position;
bw.Write(fieldIndexPos);

			bw.Write(this.MaximumCopies);
			fieldDataPos = bw.Position;
			bw.Position = fieldIndexPos;
			bw.Write(fieldDataPos);
			bw.Position = fieldDataPos;

bw.Write(Utils.GetHash(5603174838872494712L, 649378339763180937L));
bw.Write(Utils.GetHash("Ingredients", "List<clItemsNeeded>"));
fieldIndexPos = bw.Position;
bw.Write(fieldIndexPos);

			if (this.Ingredients == null) bw.Write(-1);
			else
			{
				bw.Write(this.Ingredients.Count);
				for (int i = 0; i < this.Ingredients.Count; i++)
				{
					if (this.Ingredients[i] == null) bw.Write(-1);
					else
					if (this.Ingredients[i].Static_ObjectID !=0)
					{
						bw.Write(-2);
						bw.Write(this.Ingredients[i].Static_ObjectID);
					} else {
						int type = this.Ingredients[i].HashID;
						bw.Write(type);
						if (!bw.ContainSavedObject(type)) {
							bw.AddToSaveObject(type);
							this.Ingredients[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			fieldDataPos = bw.Position;
			bw.Position = fieldIndexPos;
			bw.Write(fieldDataPos);
			bw.Position = fieldDataPos;

bw.Write(Utils.GetHash(3099173446990665808L, 991488818885751127L));
bw.Write(Utils.GetHash("IngredientProperties", "List<clIngredientPropertyType>"));
fieldIndexPos = bw.Position;
bw.Write(fieldIndexPos);

			if (this.IngredientProperties == null) bw.Write(-1);
			else
			{
				bw.Write(this.IngredientProperties.Count);
				for (int i = 0; i < this.IngredientProperties.Count; i++)
				{
					if (this.IngredientProperties[i] == null) bw.Write(-1);
					else
					if (this.IngredientProperties[i].Static_ObjectID !=0)
					{
						bw.Write(-2);
						bw.Write(this.IngredientProperties[i].Static_ObjectID);
					} else {
						int type = this.IngredientProperties[i].HashID;
						bw.Write(type);
						if (!bw.ContainSavedObject(type)) {
							bw.AddToSaveObject(type);
							this.IngredientProperties[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			fieldDataPos = bw.Position;
			bw.Position = fieldIndexPos;
			bw.Write(fieldDataPos);
			bw.Position = fieldDataPos;

bw.Write(Utils.GetHash(4315702673111703013L, 1L));
bw.Write(Utils.GetHash("EnergyCost", "int"));
fieldIndexPos = bw.Position;
bw.Write(fieldIndexPos);

			bw.Write(this.EnergyCost);
			fieldDataPos = bw.Position;
			bw.Position = fieldIndexPos;
			bw.Write(fieldDataPos);
			bw.Position = fieldDataPos;
        }

        //DeSerializeBin

        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored and the object keeps its current values; the other file
            // readers here behave the same way.
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// The stream starts with the class name SerializeBin wrote; it is read and discarded
        /// without being checked, then the fields are read into this object.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            byte[] ndata = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(ndata, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        
        /// <summary>
        /// Reads the fields in exactly SerializeBin's order into this object, replacing the lists
        /// and references with new ones. Nested inline objects are read with DeserializeBin, not
        /// the version-safe reader, so this method matches streams written by SerializeBin.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int type = int.MinValue;
            int count = 0;
            
				this.ID = br.ReadInt64();
				count = br.ReadInt32();
				if (count == -1) this.AbItems = null; else {
				this.AbItems = new List<clAbilityItem>();
				for (int i = 0; i < count; i++) {
					type = br.ReadInt32();
					switch (type) {
						case -1:
						this.AbItems.Add(null);
						break;
						case -2:
						// A static ID that is 0 or not registered in ClassCreator.StaticObjects
						// becomes a null element, so static objects must be registered before a
						// stream that refers to them is read.
						long objID = br.ReadInt64();
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) 
							this.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[objID]);
							else this.AbItems.Add(null);
						break;
						default:
						// A HashID seen earlier by this reader returns the same instance; the
						// AddToReadObject call below is what puts a first occurrence into that
						// table.
						if (br.ContainReadObject(type)){
							this.AbItems.Add((clAbilityItem)br.GetReadObject(type));
						} else {
							string clName = br.ReadString();
							clAbilityItem cl_obj = ClassCreator.Create(clName) as clAbilityItem;
							if (cl_obj != null) {
								// Registering before DeserializeBin keeps references back to this
								// element, from inside its own body, on the same instance.
								br.AddToReadObject(type, cl_obj);
								cl_obj.DeserializeBin(br);
							}
							this.AbItems.Add(cl_obj);
						}
						break;
					}
					}
				}
				// Time follows AbItems directly with no marker between them, matching
				// SerializeBin.
				this.Time = br.ReadInt32();
				type = br.ReadInt32();
				switch (type) {
					case -1:
					this.Item = null;
					break;
					case -2:
					long objID = br.ReadInt64();
					if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) 
						this.Item = (clItemType)ClassCreator.StaticObjects[objID];
						else this.Item = null;
					break;
					default:
					if (br.ContainReadObject(type)) this.Item = (clItemType)br.GetReadObject(type); else {
						this.Item = ClassCreator.Create(br.ReadString()) as clItemType;
						if (this.Item != null) {
							br.AddToReadObject(type, this.Item);
							this.Item.DeserializeBin(br);
						}
					}
					break;
				}
				type = br.ReadInt32();
				switch (type) {
					case -1:
					this.WrongItem = null;
					break;
					case -2:
					long objID = br.ReadInt64();
					if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) 
						this.WrongItem = (clItemType)ClassCreator.StaticObjects[objID];
						else this.WrongItem = null;
					break;
					default:
					if (br.ContainReadObject(type)) this.WrongItem = (clItemType)br.GetReadObject(type); else {
						this.WrongItem = ClassCreator.Create(br.ReadString()) as clItemType;
						if (this.WrongItem != null) {
							br.AddToReadObject(type, this.WrongItem);
							this.WrongItem.DeserializeBin(br);
						}
					}
					break;
				}
				this.Output = br.ReadInt32();
				this.MaximumCopies = br.ReadInt32();
				count = br.ReadInt32();
				if (count == -1) this.Ingredients = null; else {
				this.Ingredients = new List<clItemsNeeded>();
				for (int i = 0; i < count; i++) {
					type = br.ReadInt32();
					switch (type) {
						case -1:
						this.Ingredients.Add(null);
						break;
						case -2:
						long objID = br.ReadInt64();
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) 
							this.Ingredients.Add((clItemsNeeded)ClassCreator.StaticObjects[objID]);
							else this.Ingredients.Add(null);
						break;
						default:
						if (br.ContainReadObject(type)){
							this.Ingredients.Add((clItemsNeeded)br.GetReadObject(type));
						} else {
							string clName = br.ReadString();
							clItemsNeeded cl_obj = ClassCreator.Create(clName) as clItemsNeeded;
							if (cl_obj != null) {
								br.AddToReadObject(type, cl_obj);
								cl_obj.DeserializeBin(br);
							}
							this.Ingredients.Add(cl_obj);
						}
						break;
					}
					}
				}
				count = br.ReadInt32();
				if (count == -1) this.IngredientProperties = null; else {
				this.IngredientProperties = new List<clIngredientPropertyType>();
				for (int i = 0; i < count; i++) {
					type = br.ReadInt32();
					switch (type) {
						case -1:
						this.IngredientProperties.Add(null);
						break;
						case -2:
						long objID = br.ReadInt64();
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) 
							this.IngredientProperties.Add((clIngredientPropertyType)ClassCreator.StaticObjects[objID]);
							else this.IngredientProperties.Add(null);
						break;
						default:
						if (br.ContainReadObject(type)){
							this.IngredientProperties.Add((clIngredientPropertyType)br.GetReadObject(type));
						} else {
							string clName = br.ReadString();
							clIngredientPropertyType cl_obj = ClassCreator.Create(clName) as clIngredientPropertyType;
							if (cl_obj != null) {
								br.AddToReadObject(type, cl_obj);
								cl_obj.DeserializeBin(br);
							}
							this.IngredientProperties.Add(cl_obj);
						}
						break;
					}
					}
				}
				// Last field; the reader is left just past this recipe, where reading of any
				// containing object continues.
				this.EnergyCost = br.ReadInt32();
		}

        /// <summary>
        /// The static readers create a new clRecipe, which raises OnObjectCreated, skip the class
        /// name when given bytes, and fill the object with DeserializeBin.
        /// </summary>
        public static clRecipe DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static clRecipe DeserializeObject(GBufferReader br)
        {
            clRecipe obj = new clRecipe();
            obj.DeserializeBin(br);
            return obj;
        }

        //VersionSafe
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Reads the field count and then that many field records. Any exception stops the
            // loop, is logged through Error.AddError and makes the method return false, while
            // fields read before it keep their new values.
            bool result = true;
            try
            {
                int countField = br.ReadInt32();
                for (int i = 0; i < countField; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch(Exception ex)
            {
                result = false;
                Error.AddError(ex.Message, "");
            }
            return result;
        }
        /// <summary>
        /// Reads one field record: the number-pair key, the name-and-type key and the offset of the
        /// next record, then the value through the ReadField entry found first by the number-pair
        /// key and then by the name-and-type key. If neither key is known, the reader jumps to the
        /// stored offset, so the unknown value is skipped and the remaining fields still load.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
	    string hashIndex = br.ReadString();
	    string name = br.ReadString();
	    int posNext = br.ReadInt32();
            if (ReadField.ContainsKey(hashIndex)) ReadField[hashIndex](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clRecipe." + name + " not found. Try load by hashName...", "");
                // Each miss is logged through Error.AddError, and the message includes the
                // name-and-type key string read from the stream.
                if (ReadField.ContainsKey(name)) ReadField[name](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clRecipe." + name + " not found. Goto next field.", "");
                    // posNext is the offset SerializeBinVersionSafe patched in after writing the
                    // value, so this lands on the next field's key.
                    br.Position = posNext;
                }
            }
        }
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// The byte and file overloads discard the success flag returned by
        /// DeserializeBinVersionSafe(GBufferReader), so a caller that needs to know whether every
        /// field loaded must call that overload directly.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] ndata = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(ndata, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public static clRecipe DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static clRecipe DeserializeObjectVersionSafe(GBufferReader br)
        {
            clRecipe obj = new clRecipe();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        
        /////////////////////////////////////
        //Read and write files formated text

        //calc size
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Sets the number of progress steps Save will report: one for the opening record, one
            // per written scalar, an open, a count and an end step per list plus one per element,
            // and one for the closing record. These rules mirror what Save writes, so the two must
            // change together for the progress total to match.
            pc.MaxValue++;
            if (this.ID != 0) pc.IncMax(1);
            if (this.AbItems != null) {
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i=0; i < this.AbItems.Count; i++){
					if (this.AbItems[i] != null){
						if (this.AbItems[i].clAbilityItem_ObjectID != 0){
							pc.IncMax(1);
						} else {
							// A non-static element is counted in full the first time its hash code
							// enters pc.ObjSet and as one step afterwards, matching Save, which
							// writes the body once and a hash-only record for repeats.
							if (!pc.ObjSet.Contains(this.AbItems[i].GetHashCode())){
								pc.ObjSet.Add(this.AbItems[i].GetHashCode());
								this.AbItems[i].CalcMaxSize(pc);
							} else pc.IncMax(1);
						}
					} else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (this.Time != 0) pc.IncMax(1);
			if (this.Item != null) {
				if (this.Item.clItemType_ObjectID != 0){
					pc.IncMax(1);
				} else {
					if (!pc.ObjSet.Contains(this.Item.GetHashCode())){
						pc.ObjSet.Add(this.Item.GetHashCode());
						this.Item.CalcMaxSize(pc);
					} else pc.IncMax(1);
				}
			}
			if (this.WrongItem != null) {
				if (this.WrongItem.clItemType_ObjectID != 0){
					pc.IncMax(1);
				} else {
					if (!pc.ObjSet.Contains(this.WrongItem.GetHashCode())){
						pc.ObjSet.Add(this.WrongItem.GetHashCode());
						this.WrongItem.CalcMaxSize(pc);
					} else pc.IncMax(1);
				}
			}
			if (this.Output != 0) pc.IncMax(1);
			if (this.MaximumCopies != 0) pc.IncMax(1);
			if (this.Ingredients != null) {
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i=0; i < this.Ingredients.Count; i++){
					if (this.Ingredients[i] != null){
						if (this.Ingredients[i].clItemsNeeded_ObjectID != 0){
							pc.IncMax(1);
						} else {
							if (!pc.ObjSet.Contains(this.Ingredients[i].GetHashCode())){
								pc.ObjSet.Add(this.Ingredients[i].GetHashCode());
								this.Ingredients[i].CalcMaxSize(pc);
							} else pc.IncMax(1);
						}
					} else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (this.IngredientProperties != null) {
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i=0; i < this.IngredientProperties.Count; i++){
					if (this.IngredientProperties[i] != null){
						if (this.IngredientProperties[i].clIngredientPropertyType_ObjectID != 0){
							pc.IncMax(1);
						} else {
							if (!pc.ObjSet.Contains(this.IngredientProperties[i].GetHashCode())){
								pc.ObjSet.Add(this.IngredientProperties[i].GetHashCode());
								this.IngredientProperties[i].CalcMaxSize(pc);
							} else pc.IncMax(1);
						}
					} else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (this.EnergyCost != 0) pc.IncMax(1);
			pc.MaxValue++;
        }

        /// <summary>
        /// Computes the progress total first, builds the whole text in memory through
        /// FileStringSaver and then writes it to fileName; SaveStr passes fileName to
        /// FileStringSaver instead. The top record carries this object's hash code as its hash.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] buf = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "clRecipe", "49C279D3AE5BDDC2", ((uint)GetHashCode()).ToString());
                buf = fs.ToArray();
            }
            File.WriteAllBytes(fileName, buf);
        }
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clRecipe", "49C279D3AE5BDDC2", ((uint)GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// Writes an opening 'O' record, one record per field that has a value, and a closing 'E'
        /// record with the same name and FieldID. When objID is empty, as for list elements, the
        /// opening record carries only name, key and hash. Load dispatches on FieldID, so each
        /// FieldID string here must equal its case label in Load.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
            fs.Write(new FSItem('O')
            {
                Name = objName,
                FieldType = "Class",
                ClassID = "49C279D3AE5BDDC2",
                FieldID = objID,
                KeyValue = key,
                Hash = objHash,
            }); else
            fs.Write(new FSItem('O')
            {
                Name = objName,
                KeyValue = key,
                Hash = objHash,
            });
            // A zero ID or zero int is not written, so Load leaves such fields at the target's
            // current value. Example: a recipe with Time 0 is saved without a Time record, and
            // loading it into a new clRecipe gives Time 1 from the field initializer.
            if (this.ID != 0) 
            fs.Write(new FSItem('P')
            {
                Name = "ID",
                FieldType = "Long",
                FieldID = "31826FA7165422C5",
                Value = this.ID.ToString(),
            });
            // A list is an 'O' record with its FieldID, list type and element class ID, a 'P'
            // record named Count, one record per element and an 'E' record with the same FieldID;
            // Load checks the list type and class ID and skips the list when they differ.
            if (this.AbItems != null) {
				fs.Write(new FSItem('O')
				{
					Name = "AbItems",
					FieldID = "1759FEC925AAF072",
					ListType = "List",
					FieldType = "Class",
					ClassID = "3B59FE6DC544EA69",
					Hash = ((uint)this.AbItems.GetHashCode()).ToString()
				});
				fs.Write(new FSItem('P')
				{
					Name = "Count",
					FieldType = "Int",
					Value = this.AbItems.Count.ToString()
				});
				for (int i=0; i < this.AbItems.Count; i++){
					if (this.AbItems[i] != null){
						// A static element is written as a 'P' record holding only its StaticID,
						// so Load must find it already registered in ClassCreator.StaticObjects.
						if (this.AbItems[i].clAbilityItem_ObjectID != 0){
							fs.Write(new FSItem('P')
							{
								Name = "AbItems[" + i + "]",
								StaticID = this.AbItems[i].clAbilityItem_ObjectID.ToString()
							});
						} else {
							// A non-static element is written in full under its hash code the
							// first time fs.ObjSet meets it; a later occurrence writes a 'P'
							// record with just that hash, which Load resolves to the instance it
							// already loaded.
							if (!fs.ObjSet.Contains(this.AbItems[i].GetHashCode())) {
								fs.ObjSet.Add(this.AbItems[i].GetHashCode());
								this.AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)this.AbItems[i].GetHashCode()).ToString());
							} else {
								fs.Write(new FSItem('P')
								{
									Name = "AbItems[" + i + "]",
									Hash = ((uint)this.AbItems[i].GetHashCode()).ToString()
								});
							}
						}
					} else {
						// A null element is a 'P' record with Value "null"; Load finds neither a
						// static ID nor a known hash in it and keeps null at that index.
						fs.Write(new FSItem('P')
						{
							Name = "AbItems[" + i + "]",
							Value = "null"
						});
					}
				}
				fs.Write(new FSItem('E')
				{
					Name = "AbItems",
					FieldID = "1759FEC925AAF072"
				});
			}
			if (this.Time != 0) 
            fs.Write(new FSItem('P')
            {
                Name = "Time",
                FieldType = "Int",
                FieldID = "6FC308D13B35EF98",
                Value = this.Time.ToString(),
            });
            // Item and WrongItem use the same three forms as list elements but also carry
            // FieldType, ClassID and FieldID so Load can match them; a null reference writes
            // nothing.
            if (this.Item != null) {
				if (this.Item.clItemType_ObjectID != 0){
					fs.Write(new FSItem('P')
					{
						Name = "Item",
						ClassID = "138232FE1FEE1D1F",
						FieldType = "Class",
						FieldID = "36C279D3C5FD8E0F",
						StaticID = this.Item.clItemType_ObjectID.ToString()
					});
				} else {
					if (!fs.ObjSet.Contains(this.Item.GetHashCode())) {
						fs.ObjSet.Add(this.Item.GetHashCode());
						this.Item.Save(fs, "Item", "36C279D3C5FD8E0F", ((uint)this.Item.GetHashCode()).ToString());
					} else {
						fs.Write(new FSItem('P')
						{
							Name = "Item",
							Hash = ((uint)this.Item.GetHashCode()).ToString(),
							ClassID = "138232FE1FEE1D1F",
							FieldType = "Class",
							FieldID = "36C279D3C5FD8E0F"
						});
					}
				}
			}
			if (this.WrongItem != null) {
				if (this.WrongItem.clItemType_ObjectID != 0){
					fs.Write(new FSItem('P')
					{
						Name = "WrongItem",
						ClassID = "138232FE1FEE1D1F",
						FieldType = "Class",
						FieldID = "08C308D15A0386F8",
						StaticID = this.WrongItem.clItemType_ObjectID.ToString()
					});
				} else {
					if (!fs.ObjSet.Contains(this.WrongItem.GetHashCode())) {
						fs.ObjSet.Add(this.WrongItem.GetHashCode());
						this.WrongItem.Save(fs, "WrongItem", "08C308D15A0386F8", ((uint)this.WrongItem.GetHashCode()).ToString());
					} else {
						fs.Write(new FSItem('P')
						{
							Name = "WrongItem",
							Hash = ((uint)this.WrongItem.GetHashCode()).ToString(),
							ClassID = "138232FE1FEE1D1F",
							FieldType = "Class",
							FieldID = "08C308D15A0386F8"
						});
					}
				}
			}
			if (this.Output != 0) 
            fs.Write(new FSItem('P')
            {
                Name = "Output",
                FieldType = "Int",
                FieldID = "630308D5B0BD3CE4",
                Value = this.Output.ToString(),
            });
            if (this.MaximumCopies != 0) 
            fs.Write(new FSItem('P')
            {
                Name = "MaximumCopies",
                FieldType = "Int",
                FieldID = "01C308D140C204CC",
                Value = this.MaximumCopies.ToString(),
            });
            if (this.Ingredients != null) {
				fs.Write(new FSItem('O')
				{
					Name = "Ingredients",
					FieldID = "4DC279D43D66D278",
					ListType = "List",
					FieldType = "Class",
					ClassID = "09030E28D26AD589",
					Hash = ((uint)this.Ingredients.GetHashCode()).ToString()
				});
				fs.Write(new FSItem('P')
				{
					Name = "Count",
					FieldType = "Int",
					Value = this.Ingredients.Count.ToString()
				});
				for (int i=0; i < this.Ingredients.Count; i++){
					if (this.Ingredients[i] != null){
						if (this.Ingredients[i].clItemsNeeded_ObjectID != 0){
							fs.Write(new FSItem('P')
							{
								Name = "Ingredients[" + i + "]",
								StaticID = this.Ingredients[i].clItemsNeeded_ObjectID.ToString()
							});
						} else {
							if (!fs.ObjSet.Contains(this.Ingredients[i].GetHashCode())) {
								fs.ObjSet.Add(this.Ingredients[i].GetHashCode());
								this.Ingredients[i].Save(fs, "Ingredients[" + i + "]", "", ((uint)this.Ingredients[i].GetHashCode()).ToString());
							} else {
								fs.Write(new FSItem('P')
								{
									Name = "Ingredients[" + i + "]",
									Hash = ((uint)this.Ingredients[i].GetHashCode()).ToString()
								});
							}
						}
					} else {
						fs.Write(new FSItem('P')
						{
							Name = "Ingredients[" + i + "]",
							Value = "null"
						});
					}
				}
				fs.Write(new FSItem('E')
				{
					Name = "Ingredients",
					FieldID = "4DC279D43D66D278"
				});
			}
			if (this.IngredientProperties != null) {
				fs.Write(new FSItem('O')
				{
					Name = "IngredientProperties",
					FieldID = "2B0279D475339850",
					ListType = "List",
					FieldType = "Class",
					ClassID = "0DC279D3E074F157",
					Hash = ((uint)this.IngredientProperties.GetHashCode()).ToString()
				});
				fs.Write(new FSItem('P')
				{
					Name = "Count",
					FieldType = "Int",
					Value = this.IngredientProperties.Count.ToString()
				});
				for (int i=0; i < this.IngredientProperties.Count; i++){
					if (this.IngredientProperties[i] != null){
						if (this.IngredientProperties[i].clIngredientPropertyType_ObjectID != 0){
							fs.Write(new FSItem('P')
							{
								Name = "IngredientProperties[" + i + "]",
								StaticID = this.IngredientProperties[i].clIngredientPropertyType_ObjectID.ToString()
							});
						} else {
							if (!fs.ObjSet.Contains(this.IngredientProperties[i].GetHashCode())) {
								fs.ObjSet.Add(this.IngredientProperties[i].GetHashCode());
								this.IngredientProperties[i].Save(fs, "IngredientProperties[" + i + "]", "", ((uint)this.IngredientProperties[i].GetHashCode()).ToString());
							} else {
								fs.Write(new FSItem('P')
								{
									Name = "IngredientProperties[" + i + "]",
									Hash = ((uint)this.IngredientProperties[i].GetHashCode()).ToString()
								});
							}
						}
					} else {
						fs.Write(new FSItem('P')
						{
							Name = "IngredientProperties[" + i + "]",
							Value = "null"
						});
					}
				}
				fs.Write(new FSItem('E')
				{
					Name = "IngredientProperties",
					FieldID = "2B0279D475339850"
				});
			}
			if (this.EnergyCost != 0) 
            fs.Write(new FSItem('P')
            {
                Name = "EnergyCost",
                FieldType = "Int",
                FieldID = "3BE474B73306DDE5",
                Value = this.EnergyCost.ToString(),
            });
            // This closing record is what Load stops at when this recipe is loaded as a child of
            // another object.
            fs.Write(new FSItem('E')
            {
                Name = objName,
                FieldID = objID,
            });
        }

        /// <summary>
        /// Load reads the whole file into memory and LoadStr passes the name to FileStringLoader;
        /// both fill this object through Load(FileStringLoader) and do nothing when the file is
        /// missing.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] buf = File.ReadAllBytes(fileName);
                using (FileStringLoader fs = new FileStringLoader(buf, prg))
                {
                    Load(fs);
                }
            }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }
        /// <summary>
        /// Reads records until this object's closing 'E' record or the end of input and dispatches
        /// on FieldID. A record whose FieldID has no case is passed over, and fields with no record
        /// keep their current values.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem it = sr.Read();
                // The first 'E' record met here ends this object, which is why each field case
                // reads through its own closing record before continuing.
                if (it.Mode == 'E') return;
                switch (it.FieldID)
                {
                    case "31826FA7165422C5":
						// A scalar record is applied only when its FieldType matches; otherwise
						// records are read until an 'E' with this FieldID or the end of input, and
						// the value is dropped.
						if (it.FieldType == "Long")
						{	
							if (it.Mode == 'E' && it.FieldID == "31826FA7165422C5") continue;
							ID = it.AsLong();
						}
						else
						{
							if (it.Mode != 'E' || (it.Mode == 'E' && it.FieldID != "31826FA7165422C5"))
								while (!((it.Mode == 'E' && it.FieldID == "31826FA7165422C5") || sr.EndFile)) 
									it = sr.Read();
						}
						continue;
					case "1759FEC925AAF072":
					// A list whose list type, field type or class ID differs is skipped through
					// its closing record, and the current list is left as it was.
					if (it.ListType != "List" || it.FieldType != "Class" || it.ClassID != "3B59FE6DC544EA69") {
						while ((it.Mode != 'E' || (it.Mode == 'E' && it.FieldID != "1759FEC925AAF072")) && !sr.EndFile)
							it = sr.Read();
						continue;
					}
					// The record after the list opening is the Count record; if its Value does not
					// parse, count is 0 and the list becomes empty.
					FSItem it1 = sr.Read();
					int.TryParse(it1.Value, out int count);
					// The list is created holding count nulls so each element can be stored at its
					// index; elements that are not resolved stay null.
					AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
					for (int i = 0; i < count; i++) {
						it1 = sr.Read();
						// If the closing record arrives before count elements have been read,
						// reading stops and the remaining slots stay null.
						if (it1.Mode == 'E' && it1.FieldID == "1759FEC925AAF072") break;
						// Resolution order: a nonzero StaticID registered in
						// ClassCreator.StaticObjects, then a nonzero hash the loader already
						// knows, then, for a record that is not a 'P', a new object loaded from
						// the records that follow.
						if (!long.TryParse(it1.StaticID, out long objID)) objID = 0;
						clAbilityItem cl_obj = null;
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
							cl_obj = (clAbilityItem)ClassCreator.StaticObjects[objID];
						else {
							if (!uint.TryParse(it1.Hash, out uint hsh)) hsh = 0;
							if (hsh != 0 && sr.Exists(hsh))
								cl_obj = (clAbilityItem)sr.Objects[hsh];
							else if (it1.Mode != 'P') {
								// The new element is stored under its hash before its Load call,
								// so a later hash-only record, even one inside its own body,
								// resolves to this instance. Its Load consumes records through the
								// element's own closing record.
								cl_obj = new clAbilityItem();
								if (hsh != 0) sr.Objects[hsh] = cl_obj;
								cl_obj.Load(sr);
							};
						} 
						AbItems[i] = cl_obj;
					}
					// After the elements, records are read up to and including this list's closing
					// record; with count 0, it1 is still the Count record, so this loop also
					// finishes an empty list.
					if (it1.Mode != 'E' || (it1.Mode == 'E' && it1.FieldID != "1759FEC925AAF072"))
						while (!((it1.Mode == 'E' && it1.FieldID == "1759FEC925AAF072") || sr.EndFile)) 
							it1 = sr.Read();
						continue;
					case "6FC308D13B35EF98":
						if (it.FieldType == "Int")
						{	
							if (it.Mode == 'E' && it.FieldID == "6FC308D13B35EF98") continue;
							Time = it.AsInt();
						}
						else
						{
							if (it.Mode != 'E' || (it.Mode == 'E' && it.FieldID != "6FC308D13B35EF98"))
								while (!((it.Mode == 'E' && it.FieldID == "6FC308D13B35EF98") || sr.EndFile)) 
									it = sr.Read();
						}
						continue;
					case "36C279D3C5FD8E0F":
					// Item is accepted only with FieldType "Class" and the expected ClassID. A
					// static ID, a known hash and an inline 'O' object are tried in that order as
					// for list elements, and an unresolvable 'P' record sets the field to null.
					if (it.FieldType == "Class" && it.ClassID == "138232FE1FEE1D1F") {
						if (it.Mode == 'E' && it.FieldID == "36C279D3C5FD8E0F") continue;
						long objID = 0;
						uint hsh = 0;
						clItemType cl_obj = null;
						if (!long.TryParse(it.StaticID, out objID)) objID = 0;
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
							cl_obj = (clItemType)ClassCreator.StaticObjects[objID];
						else {
							if (!uint.TryParse(it.Hash, out hsh)) hsh = 0;
							if (hsh != 0 && sr.Exists(hsh))
								cl_obj = (clItemType)sr.Objects[hsh];
							else if (it.Mode != 'P') {
								// An inline value is always built as a plain clItemType and filled
								// by its own Load.
								cl_obj = new clItemType();
								if (hsh != 0) sr.Objects[hsh] = cl_obj;
								cl_obj.Load(sr);
							};
						} 
						Item = cl_obj;
					} else {
						if (it.Mode != 'E' || (it.Mode == 'E' && it.FieldID != "36C279D3C5FD8E0F"))
							while (!((it.Mode == 'E' && it.FieldID == "36C279D3C5FD8E0F") || sr.EndFile)) 
								it = sr.Read();
					}
					continue;
					case "08C308D15A0386F8":
					if (it.FieldType == "Class" && it.ClassID == "138232FE1FEE1D1F") {
						if (it.Mode == 'E' && it.FieldID == "08C308D15A0386F8") continue;
						long objID = 0;
						uint hsh = 0;
						clItemType cl_obj = null;
						if (!long.TryParse(it.StaticID, out objID)) objID = 0;
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
							cl_obj = (clItemType)ClassCreator.StaticObjects[objID];
						else {
							if (!uint.TryParse(it.Hash, out hsh)) hsh = 0;
							if (hsh != 0 && sr.Exists(hsh))
								cl_obj = (clItemType)sr.Objects[hsh];
							else if (it.Mode != 'P') {
								cl_obj = new clItemType();
								if (hsh != 0) sr.Objects[hsh] = cl_obj;
								cl_obj.Load(sr);
							};
						} 
						WrongItem = cl_obj;
					} else {
						if (it.Mode != 'E' || (it.Mode == 'E' && it.FieldID != "08C308D15A0386F8"))
							while (!((it.Mode == 'E' && it.FieldID == "08C308D15A0386F8") || sr.EndFile)) 
								it = sr.Read();
					}
					continue;
					case "630308D5B0BD3CE4":
						if (it.FieldType == "Int")
						{	
							if (it.Mode == 'E' && it.FieldID == "630308D5B0BD3CE4") continue;
							Output = it.AsInt();
						}
						else
						{
							if (it.Mode != 'E' || (it.Mode == 'E' && it.FieldID != "630308D5B0BD3CE4"))
								while (!((it.Mode == 'E' && it.FieldID == "630308D5B0BD3CE4") || sr.EndFile)) 
									it = sr.Read();
						}
						continue;
					case "01C308D140C204CC":
						if (it.FieldType == "Int")
						{	
							if (it.Mode == 'E' && it.FieldID == "01C308D140C204CC") continue;
							MaximumCopies = it.AsInt();
						}
						else
						{
							if (it.Mode != 'E' || (it.Mode == 'E' && it.FieldID != "01C308D140C204CC"))
								while (!((it.Mode == 'E' && it.FieldID == "01C308D140C204CC") || sr.EndFile)) 
									it = sr.Read();
						}
						continue;
					case "4DC279D43D66D278":
					if (it.ListType != "List" || it.FieldType != "Class" || it.ClassID != "09030E28D26AD589") {
						while ((it.Mode != 'E' || (it.Mode == 'E' && it.FieldID != "4DC279D43D66D278")) && !sr.EndFile)
							it = sr.Read();
						continue;
					}
					// it1 and count are declared in the AbItems case; C# scopes them to the whole
					// switch block, so this case reuses them, and removing the AbItems case or
					// placing it after this one would stop these lines compiling.
					it1 = sr.Read();
					int.TryParse(it1.Value, out count);
					Ingredients = new List<clItemsNeeded>(new clItemsNeeded[count]);
					for (int i = 0; i < count; i++) {
						it1 = sr.Read();
						if (it1.Mode == 'E' && it1.FieldID == "4DC279D43D66D278") break;
						if (!long.TryParse(it1.StaticID, out long objID)) objID = 0;
						clItemsNeeded cl_obj = null;
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
							cl_obj = (clItemsNeeded)ClassCreator.StaticObjects[objID];
						else {
							if (!uint.TryParse(it1.Hash, out uint hsh)) hsh = 0;
							if (hsh != 0 && sr.Exists(hsh))
								cl_obj = (clItemsNeeded)sr.Objects[hsh];
							else if (it1.Mode != 'P') {
								cl_obj = new clItemsNeeded();
								if (hsh != 0) sr.Objects[hsh] = cl_obj;
								cl_obj.Load(sr);
							};
						} 
						Ingredients[i] = cl_obj;
					}
					if (it1.Mode != 'E' || (it1.Mode == 'E' && it1.FieldID != "4DC279D43D66D278"))
						while (!((it1.Mode == 'E' && it1.FieldID == "4DC279D43D66D278") || sr.EndFile)) 
							it1 = sr.Read();
						continue;
					case "2B0279D475339850":
					if (it.ListType != "List" || it.FieldType != "Class" || it.ClassID != "0DC279D3E074F157") {
						while ((it.Mode != 'E' || (it.Mode == 'E' && it.FieldID != "2B0279D475339850")) && !sr.EndFile)
							it = sr.Read();
						continue;
					}
					it1 = sr.Read();
					int.TryParse(it1.Value, out count);
					IngredientProperties = new List<clIngredientPropertyType>(new clIngredientPropertyType[count]);
					for (int i = 0; i < count; i++) {
						it1 = sr.Read();
						if (it1.Mode == 'E' && it1.FieldID == "2B0279D475339850") break;
						if (!long.TryParse(it1.StaticID, out long objID)) objID = 0;
						clIngredientPropertyType cl_obj = null;
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
							cl_obj = (clIngredientPropertyType)ClassCreator.StaticObjects[objID];
						else {
							if (!uint.TryParse(it1.Hash, out uint hsh)) hsh = 0;
							if (hsh != 0 && sr.Exists(hsh))
								cl_obj = (clIngredientPropertyType)sr.Objects[hsh];
							else if (it1.Mode != 'P') {
								cl_obj = new clIngredientPropertyType();
								if (hsh != 0) sr.Objects[hsh] = cl_obj;
								cl_obj.Load(sr);
							};
						} 
						IngredientProperties[i] = cl_obj;
					}
					if (it1.Mode != 'E' || (it1.Mode == 'E' && it1.FieldID != "2B0279D475339850"))
						while (!((it1.Mode == 'E' && it1.FieldID == "2B0279D475339850") || sr.EndFile)) 
							it1 = sr.Read();
						continue;
					case "3BE474B73306DDE5":
						if (it.FieldType == "Int")
						{	
							if (it.Mode == 'E' && it.FieldID == "3BE474B73306DDE5") continue;
							EnergyCost = it.AsInt();
						}
						else
						{
							if (it.Mode != 'E' || (it.Mode == 'E' && it.FieldID != "3BE474B73306DDE5"))
								while (!((it.Mode == 'E' && it.FieldID == "3BE474B73306DDE5") || sr.EndFile)) 
									it = sr.Read();
						}
						continue;
                }

            }
        }

        ///////////////////////////////
        //LoadMod and InitMod
        public override void LoadMod(string data)
        {
            // Parses the text, finds its "clRecipe" object and applies LoadMod(ReadItem) if that
            // object has fields; the parsed tree is freed in finally even when LoadMod throws.
            using (GStringReader sr = new GStringReader(data))
            {
                ReadItem rdr = sr.RootObject;
                if (rdr != null)
                {
                    ReadItem ri = rdr.ReadObject("clRecipe");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            LoadMod(ri);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Overlays a mod onto this existing recipe: only fields present in sr change, and
        /// everything else keeps its value.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            int type = 0;
            long objID = 0;
            ReadItem rrr = null;
            ReadItem riAtt = null;
            if (sr.Exists("ID")) {
				this.ID = sr.ReadInt64("ID");
			}
			riAtt = sr.ReadObject("AbItems");
			if (riAtt != null) {
				foreach (var pp in riAtt.Fields) {
					objID = 0;
					// Entries without a nonzero StaticObjectID are ignored; the others are matched
					// to list elements by Static_ObjectID.
					if (pp.Value.Exists("StaticObjectID")) objID = pp.Value.ReadInt64("StaticObjectID");
					if (objID != 0) {
						clAbilityItem obj = null;
						// A matching element is changed in place by its own LoadMod. With no
						// match, a new element is built, appended and registered under its
						// StaticObjectID in both ClassCreator.StaticObjects and AllStaticObjects,
						// so later lookups by that ID find it.
						foreach (var pp2 in this.AbItems) {
							if (pp2 != null && pp2.Static_ObjectID == objID) {
								obj = pp2;
								break;
							}
						}
						if (obj != null) {
							obj.LoadMod(pp.Value);
						} else {
							if (sr.Exists("AbItems")) {
							obj = new clAbilityItem();
							obj.LoadMod(pp.Value);
							this.AbItems.Add(obj);
							if (pp.Value.Exists("StaticObjectID")) {
								obj.clAbilityItem_ObjectID = pp.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID] = obj;
								ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID] = obj;
							}}
						}
					}
				}
			}
			if (sr.Exists("Time")) {
				this.Time = sr.ReadInt32("Time");
			}
			if (sr.Exists("Item")) {
				rrr = sr.ReadObject("Item");
				if (rrr != null) {
					// A ValueID switches the reference to the object registered under it in
					// ClassCreator.AllStaticObjects, and is ignored if it is 0 or not registered.
					// Without a ValueID the mod is applied to the current Item object itself,
					// changing it for every holder of that reference.
					if (rrr.Exists("ValueID")) {
						objID = rrr.ReadInt64("ValueID");
						if (objID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objID)) 
							this.Item = (clItemType)ClassCreator.AllStaticObjects[objID];
					} else
					this.Item.LoadMod(rrr);
				}
			}
			if (sr.Exists("WrongItem")) {
				rrr = sr.ReadObject("WrongItem");
				if (rrr != null) {
					if (rrr.Exists("ValueID")) {
						objID = rrr.ReadInt64("ValueID");
						if (objID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objID)) 
							this.WrongItem = (clItemType)ClassCreator.AllStaticObjects[objID];
					} else
					this.WrongItem.LoadMod(rrr);
				}
			}
			if (sr.Exists("Output")) {
				this.Output = sr.ReadInt32("Output");
			}
			if (sr.Exists("MaximumCopies")) {
				this.MaximumCopies = sr.ReadInt32("MaximumCopies");
			}
			riAtt = sr.ReadObject("Ingredients");
			if (riAtt != null) {
				foreach (var pp in riAtt.Fields) {
					objID = 0;
					if (pp.Value.Exists("StaticObjectID")) objID = pp.Value.ReadInt64("StaticObjectID");
					if (objID != 0) {
						clItemsNeeded obj = null;
						foreach (var pp2 in this.Ingredients) {
							if (pp2 != null && pp2.Static_ObjectID == objID) {
								obj = pp2;
								break;
							}
						}
						if (obj != null) {
							obj.LoadMod(pp.Value);
						} else {
							if (sr.Exists("Ingredients")) {
							obj = new clItemsNeeded();
							obj.LoadMod(pp.Value);
							this.Ingredients.Add(obj);
							if (pp.Value.Exists("StaticObjectID")) {
								obj.clItemsNeeded_ObjectID = pp.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[obj.clItemsNeeded_ObjectID] = obj;
								ClassCreator.AllStaticObjects[obj.clItemsNeeded_ObjectID] = obj;
							}}
						}
					}
				}
			}
			riAtt = sr.ReadObject("IngredientProperties");
			if (riAtt != null) {
				foreach (var pp in riAtt.Fields) {
					objID = 0;
					if (pp.Value.Exists("StaticObjectID")) objID = pp.Value.ReadInt64("StaticObjectID");
					if (objID != 0) {
						clIngredientPropertyType obj = null;
						foreach (var pp2 in this.IngredientProperties) {
							if (pp2 != null && pp2.Static_ObjectID == objID) {
								obj = pp2;
								break;
							}
						}
						if (obj != null) {
							obj.LoadMod(pp.Value);
						} else {
							if (sr.Exists("IngredientProperties")) {
							obj = new clIngredientPropertyType();
							obj.LoadMod(pp.Value);
							this.IngredientProperties.Add(obj);
							if (pp.Value.Exists("StaticObjectID")) {
								obj.clIngredientPropertyType_ObjectID = pp.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[obj.clIngredientPropertyType_ObjectID] = obj;
								ClassCreator.AllStaticObjects[obj.clIngredientPropertyType_ObjectID] = obj;
							}}
						}
					}
				}
			}
			if (sr.Exists("EnergyCost")) {
				this.EnergyCost = sr.ReadInt32("EnergyCost");
			}
			
        }
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                ReadItem rdr = sr.RootObject;
                if (rdr != null)
                {
                    ReadItem ri = rdr.ReadObject("clRecipe");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            InitMod(ri);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Like LoadMod but narrower: it only relinks Item and WrongItem through ValueID and passes
        /// mod entries to existing list elements with a matching Static_ObjectID. Scalars are not
        /// touched and no elements are added.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            int type = 0;
            long objID = 0;
            ReadItem rrr = null;
            ReadItem riAtt = null;
            riAtt = sr.ReadObject("AbItems");
            if (riAtt != null) {
				foreach (var pp in riAtt.Fields) {
					objID = 0;
					if (pp.Value.Exists("StaticObjectID")) objID = pp.Value.ReadInt64("StaticObjectID");
					if (objID != 0) {
						clAbilityItem obj = null;
						foreach (var pp2 in this.AbItems) {
							if (pp2 != null && pp2.Static_ObjectID == objID) {
								obj = pp2;
								break;
							}
						}
						if (obj != null) {
							obj.InitMod(pp.Value);
						}
					}
				}
			}
			if (sr.Exists("Item")) {
				rrr = sr.ReadObject("Item");
				if (rrr != null) {
					if (rrr.Exists("ValueID")) {
						objID = rrr.ReadInt64("ValueID");
						if (objID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objID)) 
							this.Item = (clItemType)ClassCreator.AllStaticObjects[objID];
					} 
				}
			}
			if (sr.Exists("WrongItem")) {
				rrr = sr.ReadObject("WrongItem");
				if (rrr != null) {
					if (rrr.Exists("ValueID")) {
						objID = rrr.ReadInt64("ValueID");
						if (objID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objID)) 
							this.WrongItem = (clItemType)ClassCreator.AllStaticObjects[objID];
					} 
				}
			}
			riAtt = sr.ReadObject("Ingredients");
			if (riAtt != null) {
				foreach (var pp in riAtt.Fields) {
					objID = 0;
					if (pp.Value.Exists("StaticObjectID")) objID = pp.Value.ReadInt64("StaticObjectID");
					if (objID != 0) {
						clItemsNeeded obj = null;
						foreach (var pp2 in this.Ingredients) {
							if (pp2 != null && pp2.Static_ObjectID == objID) {
								obj = pp2;
								break;
							}
						}
						if (obj != null) {
							obj.InitMod(pp.Value);
						}
					}
				}
			}
			riAtt = sr.ReadObject("IngredientProperties");
			if (riAtt != null) {
				foreach (var pp in riAtt.Fields) {
					objID = 0;
					if (pp.Value.Exists("StaticObjectID")) objID = pp.Value.ReadInt64("StaticObjectID");
					if (objID != 0) {
						clIngredientPropertyType obj = null;
						foreach (var pp2 in this.IngredientProperties) {
							if (pp2 != null && pp2.Static_ObjectID == objID) {
								obj = pp2;
								break;
							}
						}
						if (obj != null) {
							obj.InitMod(pp.Value);
						}
					}
				}
			}
        }
        
        
        /// <summary>
        /// Returns the named-field text of this recipe under tag_name, or under "clRecipe" when
        /// tag_name is empty.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clRecipe";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes an object tag holding the class ID, every scalar field and the reference fields
        /// under the names Deserialize(ReadItem) reads. Unlike Save, zero values are written, and a
        /// null list element produces no field at all, which Deserialize turns back into null at
        /// that index.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clRecipe";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // This constant lets Deserialize(string) confirm that the object is a clRecipe before
            // filling it.
            sw.WriteField("ClassID", 5314944460320923074L);
            sw.WriteField("ID", this.ID);
            if (this.AbItems != null) {
				sw.WriteObject("AbItems");
				sw.WriteField("Count", this.AbItems.Count);
				for (int i=0; i < this.AbItems.Count; i++){
					if (this.AbItems[i] != null){
						if (this.AbItems[i].clAbilityItem_ObjectID != 0){
							sw.WriteField("AbItems[" + i + "].ObjectID", this.AbItems[i].clAbilityItem_ObjectID);
						} else {
							// A non-static element always gets a Hash field, but its body is
							// written only the first time sw.ObjSet meets that hash code; later
							// occurrences rely on Deserialize finding the hash in the reader's
							// object table.
							sw.WriteField("AbItems[" + i + "].Hash", this.AbItems[i].GetHashCode());
							if (!sw.ObjSet.Contains(this.AbItems[i].GetHashCode())) {
								this.AbItems[i].Serialize(sw, "AbItems[" + i + "]");
								sw.ObjSet.Add(this.AbItems[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("AbItems");
			}
			sw.WriteField("Time", this.Time);
			if (this.Item != null) {
				if (this.Item.clItemType_ObjectID != 0){
					sw.WriteField("Item.ObjectID", this.Item.clItemType_ObjectID);
				} else {
					sw.WriteField("Item.Hash", this.Item.GetHashCode());
					if (!sw.ObjSet.Contains(this.Item.GetHashCode())) {
						this.Item.Serialize(sw, "Item");
						sw.ObjSet.Add(this.Item.GetHashCode());
					}
				}
			}
			if (this.WrongItem != null) {
				if (this.WrongItem.clItemType_ObjectID != 0){
					sw.WriteField("WrongItem.ObjectID", this.WrongItem.clItemType_ObjectID);
				} else {
					sw.WriteField("WrongItem.Hash", this.WrongItem.GetHashCode());
					if (!sw.ObjSet.Contains(this.WrongItem.GetHashCode())) {
						this.WrongItem.Serialize(sw, "WrongItem");
						sw.ObjSet.Add(this.WrongItem.GetHashCode());
					}
				}
			}
			sw.WriteField("Output", this.Output);
			sw.WriteField("MaximumCopies", this.MaximumCopies);
			if (this.Ingredients != null) {
				sw.WriteObject("Ingredients");
				sw.WriteField("Count", this.Ingredients.Count);
				for (int i=0; i < this.Ingredients.Count; i++){
					if (this.Ingredients[i] != null){
						if (this.Ingredients[i].clItemsNeeded_ObjectID != 0){
							sw.WriteField("Ingredients[" + i + "].ObjectID", this.Ingredients[i].clItemsNeeded_ObjectID);
						} else {
							sw.WriteField("Ingredients[" + i + "].Hash", this.Ingredients[i].GetHashCode());
							if (!sw.ObjSet.Contains(this.Ingredients[i].GetHashCode())) {
								this.Ingredients[i].Serialize(sw, "Ingredients[" + i + "]");
								sw.ObjSet.Add(this.Ingredients[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Ingredients");
			}
			if (this.IngredientProperties != null) {
				sw.WriteObject("IngredientProperties");
				sw.WriteField("Count", this.IngredientProperties.Count);
				for (int i=0; i < this.IngredientProperties.Count; i++){
					if (this.IngredientProperties[i] != null){
						if (this.IngredientProperties[i].clIngredientPropertyType_ObjectID != 0){
							sw.WriteField("IngredientProperties[" + i + "].ObjectID", this.IngredientProperties[i].clIngredientPropertyType_ObjectID);
						} else {
							sw.WriteField("IngredientProperties[" + i + "].Hash", this.IngredientProperties[i].GetHashCode());
							if (!sw.ObjSet.Contains(this.IngredientProperties[i].GetHashCode())) {
								this.IngredientProperties[i].Serialize(sw, "IngredientProperties[" + i + "]");
								sw.ObjSet.Add(this.IngredientProperties[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("IngredientProperties");
			}
			sw.WriteField("EnergyCost", this.EnergyCost);
            sw.WriteEndObject(tag_name);
        }
        
        
        

        /// <summary>
        /// Parses data, finds the object under tag_name and returns a new clRecipe filled from it;
        /// returns null when the text has no root or the object is missing or empty.
        /// </summary>
        public static clRecipe Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clRecipe";
            using (GStringReader sr = new GStringReader(data))
            {
                ReadItem rdr = sr.RootObject;
                if (rdr != null)
                {
                    ReadItem ri = rdr.ReadObject(tag_name);
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            clRecipe cl_obj = new clRecipe();
                            long classID = ri.ReadInt64("ClassID");
                            // When the stored ClassID differs, the new object is returned
                            // unfilled, with its initializer defaults, rather than null.
                            if (classID == 5314944460320923074L) cl_obj.Deserialize(ri, isStatic);
                            return cl_obj;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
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
        /// Fills this recipe from a parsed object. The lists and item references are reset first,
        /// even when sr is null, so nothing from earlier content survives in them; scalar fields
        /// are overwritten only when sr is not null.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
                AbItems = new List<clAbilityItem>();
                Item = null;
                WrongItem = null;
                Ingredients = new List<clItemsNeeded>();
                IngredientProperties = new List<clIngredientPropertyType>();
            if (sr != null) {
            int type = 0;
            long objID = 0;
            ReadItem rrr = null;
            ReadItem riAtt = null;
            // With isStatic set and a StaticObjectID present, the recipe takes that ID and is
            // registered in ClassCreator.AllStaticObjects, unless another object is already
            // registered there under it, in which case the earlier one stays.
            if (sr.Exists("StaticObjectID") & isStatic) {
				this.clRecipe_ObjectID = sr.ReadInt64("StaticObjectID");
				if (this.clRecipe_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clRecipe_ObjectID)) ClassCreator.AllStaticObjects[this.clRecipe_ObjectID] = this;
			}
			this.ID = sr.ReadInt64("ID");
			riAtt = sr.ReadObject("AbItems");
			int i;
			int count;
			if (riAtt != null) {
				count = riAtt.ReadInt32("Count");
				// The list is created holding Count nulls; an element whose ObjectID is 0 or not
				// in ClassCreator.StaticObjects, or which has no ObjectID, body or Hash field,
				// stays null.
				this.AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
				for (i = 0; i < count; i++) {
					if (riAtt.Exists("AbItems[" + i + "].ObjectID")) {
						objID = riAtt.ReadInt64("AbItems[" + i + "].ObjectID");
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) 
							this.AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[objID];
					} else
					if (riAtt.Exists("AbItems[" + i + "]") || riAtt.Exists("AbItems[" + i + "].Hash")) {
						// A hash already in the reader's object table reuses that instance;
						// otherwise a new element is filled from the nested object and stored
						// under its hash afterwards, so later elements with the same hash share
						// it.
						type = riAtt.ReadInt32("AbItems[" + i + "].Hash");
						if (type != 0 && riAtt.StringReader.Exists(type)) {
							this.AbItems[i] = (clAbilityItem)riAtt.StringReader.Objects[type];
						} else {
							this.AbItems[i] = new clAbilityItem();
							ReadItem riItem = riAtt.ReadObject("AbItems[" + i + "]");
							this.AbItems[i].Deserialize(riItem, isStatic);
							if (type != 0) riAtt.StringReader.Objects[type] = this.AbItems[i];
						}
					}
				}
			}
			this.Time = sr.ReadInt32("Time");
			// Item and WrongItem are resolved the same way: a registered static ObjectID, then a
			// known hash, then a new clItemType filled from the nested object.
			if (sr.Exists("Item.ObjectID")) {
				objID = sr.ReadInt64("Item.ObjectID");
				if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) 
					this.Item = (clItemType)ClassCreator.StaticObjects[objID];
			} else
			if (sr.Exists("Item") || sr.Exists("Item.Hash")) {
				type = sr.ReadInt32("Item.Hash");
				if (type != 0 && sr.StringReader.Exists(type)) {
					this.Item = (clItemType)sr.StringReader.Objects[type];
				} else {
					this.Item = new clItemType();
					ReadItem riItem = sr.ReadObject("Item");
					this.Item.Deserialize(riItem, isStatic);
					if (type != 0) sr.StringReader.Objects[type] = this.Item;
				}
			}
			if (sr.Exists("WrongItem.ObjectID")) {
				objID = sr.ReadInt64("WrongItem.ObjectID");
				if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) 
					this.WrongItem = (clItemType)ClassCreator.StaticObjects[objID];
			} else
			if (sr.Exists("WrongItem") || sr.Exists("WrongItem.Hash")) {
				type = sr.ReadInt32("WrongItem.Hash");
				if (type != 0 && sr.StringReader.Exists(type)) {
					this.WrongItem = (clItemType)sr.StringReader.Objects[type];
				} else {
					this.WrongItem = new clItemType();
					ReadItem riItem = sr.ReadObject("WrongItem");
					this.WrongItem.Deserialize(riItem, isStatic);
					if (type != 0) sr.StringReader.Objects[type] = this.WrongItem;
				}
			}
			this.Output = sr.ReadInt32("Output");
			this.MaximumCopies = sr.ReadInt32("MaximumCopies");
			riAtt = sr.ReadObject("Ingredients");
			if (riAtt != null) {
				count = riAtt.ReadInt32("Count");
				this.Ingredients = new List<clItemsNeeded>(new clItemsNeeded[count]);
				for (i = 0; i < count; i++) {
					if (riAtt.Exists("Ingredients[" + i + "].ObjectID")) {
						objID = riAtt.ReadInt64("Ingredients[" + i + "].ObjectID");
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) 
							this.Ingredients[i] = (clItemsNeeded)ClassCreator.StaticObjects[objID];
					} else
					if (riAtt.Exists("Ingredients[" + i + "]") || riAtt.Exists("Ingredients[" + i + "].Hash")) {
						type = riAtt.ReadInt32("Ingredients[" + i + "].Hash");
						if (type != 0 && riAtt.StringReader.Exists(type)) {
							this.Ingredients[i] = (clItemsNeeded)riAtt.StringReader.Objects[type];
						} else {
							this.Ingredients[i] = new clItemsNeeded();
							ReadItem riItem = riAtt.ReadObject("Ingredients[" + i + "]");
							this.Ingredients[i].Deserialize(riItem, isStatic);
							if (type != 0) riAtt.StringReader.Objects[type] = this.Ingredients[i];
						}
					}
				}
			}
			riAtt = sr.ReadObject("IngredientProperties");
			if (riAtt != null) {
				count = riAtt.ReadInt32("Count");
				this.IngredientProperties = new List<clIngredientPropertyType>(new clIngredientPropertyType[count]);
				for (i = 0; i < count; i++) {
					if (riAtt.Exists("IngredientProperties[" + i + "].ObjectID")) {
						objID = riAtt.ReadInt64("IngredientProperties[" + i + "].ObjectID");
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) 
							this.IngredientProperties[i] = (clIngredientPropertyType)ClassCreator.StaticObjects[objID];
					} else
					if (riAtt.Exists("IngredientProperties[" + i + "]") || riAtt.Exists("IngredientProperties[" + i + "].Hash")) {
						type = riAtt.ReadInt32("IngredientProperties[" + i + "].Hash");
						if (type != 0 && riAtt.StringReader.Exists(type)) {
							this.IngredientProperties[i] = (clIngredientPropertyType)riAtt.StringReader.Objects[type];
						} else {
							this.IngredientProperties[i] = new clIngredientPropertyType();
							ReadItem riItem = riAtt.ReadObject("IngredientProperties[" + i + "]");
							this.IngredientProperties[i].Deserialize(riItem, isStatic);
							if (type != 0) riAtt.StringReader.Objects[type] = this.IngredientProperties[i];
						}
					}
				}
			}
			this.EnergyCost = sr.ReadInt32("EnergyCost");
			}
        }
        
        
    }
}
