/*
 * Rebuilds a script data object's members from a stream of FSItem records read through a
 * FileStringLoader. Load pulls one item at a time and dispatches on its field ID. Each item then
 * sets a plain int or bool, resolves a reference to another object, or fills a list one element at
 * a time. Object references are looked up first in the shared ClassCreator.StaticObjects table,
 * then in the reader's Objects table keyed by hash, and only then created and loaded recursively
 * from the same reader. The reader's position is the shared state: each branch must leave it past
 * its own field so that the next pass starts on a fresh field header.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
    public partial class clScriptData : ISerializeBin
    {
		/// <summary>
		/// Reads until the source is exhausted or an item in mode 'E' arrives at this level. Nested
		/// objects get the same reader through their own Load calls, so whatever they consume is
		/// never seen by this loop.
		/// </summary>
		public void Load(FileStringLoader sr)
	{		
		// EndFile is checked before each read, so an empty source leaves every member untouched.
		while(!sr.EndFile)
		{
			FSItem fsItem = sr.Read();

			// Returning rather than breaking leaves the reader just past the end marker, so a
			// caller that started this load as a nested one continues with its own next field.
			if(fsItem.Mode == 'E')
			return;

			// An ID with no matching case falls out of the switch, because there is no default,
			// and the loop moves on to the next item. Several members share one class ID: Parent,
			// Object, Target and Caster share one, and CharacterMain and CharacterSecond share
			// another. Only the field ID decides which member receives the object.
			switch(fsItem.FieldID)
			{
				case "3EC31EA9E218175D": // BaseObject Parent
				{
					FSItem tfsItem = fsItem;

					// Both the field type and the class ID must match what Parent expects.
					// Anything else goes to the skip branch below, so a field stored with another
					// type never reaches the cast.
					if(fsItem.FieldType == "Class" && fsItem.ClassID == "2D8241F64EB42F67")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "3EC31EA9E218175D")
						break;

						long LID = 0;
					
						uint tHash = 0;

						BaseObject ret = null;
		
						// A missing, "0" or unparseable StaticID leaves LID at 0, because TryParse
						// writes 0 on failure. The static table is then not consulted.
						if(!string.IsNullOrEmpty(tfsItem.StaticID) && tfsItem.StaticID != "0")
						long.TryParse(tfsItem.StaticID, out LID);
		
						// A static hit takes precedence over the hash, so every reference carrying
						// the same static ID gets one shared instance. The cast throws
						// InvalidCastException if the table holds an object of another type under
						// that ID.
						if(LID != 0 && ClassCreator.StaticObjects.ContainsKey(LID))
						ret = (BaseObject)ClassCreator.StaticObjects[LID]; 
						else
						{
							// The same rule applies to the hash. An empty value, "0" or text that
							// is not a valid uint leaves tHash at 0, which turns off both the
							// lookup and the registration below.
							if(!string.IsNullOrEmpty(tfsItem.Hash) && tfsItem.Hash != "0")
							uint.TryParse(tfsItem.Hash, out tHash);
									
							// A hash already in the reader's table means the object was created
							// earlier in this load, so the same instance is reused. For example,
							// Target and Caster that both carry hash 17 end up pointing at one
							// BaseObject.
							if(tHash != 0 && sr.Exists(tHash))
							ret = (BaseObject)sr.Objects[tHash]; 
							else
							{
								// An item in mode 'P' never causes a new object to be created. If
								// neither table resolves it, ret stays null.
								if(tfsItem.Mode != 'P')
								{
									ret = new BaseObject();
									// The new object is registered before its Load runs. A
									// reference back to the same hash, met while its contents are
									// loading, then resolves to this instance; registering after
									// Load would build a second copy in that case. With tHash at 0
									// nothing is registered, so later references cannot find this
									// object.
									if(tHash != 0)
									sr.Objects[tHash] = ret;
									// The nested Load reads its contents from the same reader.
									// When it returns, the outer loop continues with this object's
									// next field.
									ret.Load(sr);
								}
							}
						}
						
						// The assignment happens even when ret is null, so an unresolved reference
						// clears any earlier value of Parent.
						Parent = ret;
					}
					else
					{
						// Skip branch: items are read and dropped until the end marker with this
						// field's ID, or until the source runs out. The do-while always reads at
						// least once, so the header item is never taken as its own terminator. For
						// example, a Parent item recorded as "Int" is dropped along with
						// everything up to the 'E' item carrying this ID.
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "3EC31EA9E218175D"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "3EC31EA9E218175D") && !sr.EndFile));
					}
				}
				break;

				// Ability uses the same static, hash and create order as Parent, checked against
				// its own class ID and cast to clAbility.
				case "480323786FF78268": // Ability Ability
				{
					FSItem tfsItem = fsItem;

					if(fsItem.FieldType == "Class" && fsItem.ClassID == "5B031EB0CA8C6532")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "480323786FF78268")
						break;

						long LID = 0;
					
						uint tHash = 0;

						clAbility ret = null;
		
						if(!string.IsNullOrEmpty(tfsItem.StaticID) && tfsItem.StaticID != "0")
						long.TryParse(tfsItem.StaticID, out LID);
		
						if(LID != 0 && ClassCreator.StaticObjects.ContainsKey(LID))
						ret = (clAbility)ClassCreator.StaticObjects[LID]; 
						else
						{
							if(!string.IsNullOrEmpty(tfsItem.Hash) && tfsItem.Hash != "0")
							uint.TryParse(tfsItem.Hash, out tHash);
									
							if(tHash != 0 && sr.Exists(tHash))
							ret = (clAbility)sr.Objects[tHash]; 
							else
							{
								if(tfsItem.Mode != 'P')
								{
									ret = new clAbility();
									if(tHash != 0)
									sr.Objects[tHash] = ret;
									ret.Load(sr);
								}
							}
						}
						
						Ability = ret;
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "480323786FF78268"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "480323786FF78268") && !sr.EndFile));
					}
				}
				break;

				// AbilityItem follows the same resolution and skip rules, with its own field and
				// class IDs.
				case "67F07D7FE30E3967": // AbilityItem AbilityItem
				{
					FSItem tfsItem = fsItem;

					if(fsItem.FieldType == "Class" && fsItem.ClassID == "3B59FE6DC544EA69")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "67F07D7FE30E3967")
						break;

						long LID = 0;
					
						uint tHash = 0;

						clAbilityItem ret = null;
		
						if(!string.IsNullOrEmpty(tfsItem.StaticID) && tfsItem.StaticID != "0")
						long.TryParse(tfsItem.StaticID, out LID);
		
						if(LID != 0 && ClassCreator.StaticObjects.ContainsKey(LID))
						ret = (clAbilityItem)ClassCreator.StaticObjects[LID]; 
						else
						{
							if(!string.IsNullOrEmpty(tfsItem.Hash) && tfsItem.Hash != "0")
							uint.TryParse(tfsItem.Hash, out tHash);
									
							if(tHash != 0 && sr.Exists(tHash))
							ret = (clAbilityItem)sr.Objects[tHash]; 
							else
							{
								if(tfsItem.Mode != 'P')
								{
									ret = new clAbilityItem();
									if(tHash != 0)
									sr.Objects[tHash] = ret;
									ret.Load(sr);
								}
							}
						}
						
						AbilityItem = ret;
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "67F07D7FE30E3967"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "67F07D7FE30E3967") && !sr.EndFile));
					}
				}
				break;

				// AbilityMod follows the same resolution and skip rules. A hash that was
				// registered earlier under another type makes the cast throw.
				case "72BA40182F0881DB": // AbilityMod AbilityMod
				{
					FSItem tfsItem = fsItem;

					if(fsItem.FieldType == "Class" && fsItem.ClassID == "63888B7DE80609E9")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "72BA40182F0881DB")
						break;

						long LID = 0;
					
						uint tHash = 0;

						clAbilityMod ret = null;
		
						if(!string.IsNullOrEmpty(tfsItem.StaticID) && tfsItem.StaticID != "0")
						long.TryParse(tfsItem.StaticID, out LID);
		
						if(LID != 0 && ClassCreator.StaticObjects.ContainsKey(LID))
						ret = (clAbilityMod)ClassCreator.StaticObjects[LID]; 
						else
						{
							if(!string.IsNullOrEmpty(tfsItem.Hash) && tfsItem.Hash != "0")
							uint.TryParse(tfsItem.Hash, out tHash);
									
							if(tHash != 0 && sr.Exists(tHash))
							ret = (clAbilityMod)sr.Objects[tHash]; 
							else
							{
								if(tfsItem.Mode != 'P')
								{
									ret = new clAbilityMod();
									if(tHash != 0)
									sr.Objects[tHash] = ret;
									ret.Load(sr);
								}
							}
						}
						
						AbilityMod = ret;
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "72BA40182F0881DB"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "72BA40182F0881DB") && !sr.EndFile));
					}
				}
				break;

				// List layout: after the list header, the next item's Value holds the element
				// count, and one item per element follows.
				case "63F1D40DCE048121": // List<BaseObject> History
				{
					if(fsItem.ListType == "List" && fsItem.FieldType == "Class" && fsItem.ClassID == "2D8241F64EB42F67")
					{
						fsItem = sr.Read();
						int InSize = 0;
						// An unparseable count leaves InSize at 0, so History becomes an empty
						// list and the loop body never runs.
						int.TryParse(fsItem.Value, out InSize);
						// The list is built from an array of InSize nulls so that the indexer
						// assignment below has a slot to write to. A List given only a capacity
						// would throw on History[i]. For example, a count of 3 gives [null, null,
						// null] before any element is read.
						History = new System.Collections.Generic.List<BaseObject>(new BaseObject[InSize]);
						for(int i=0; i<InSize; i++)
						{
							fsItem = sr.Read();
							// If this list's end marker arrives before InSize elements, the loop
							// ends early. The unfilled slots stay null, and the closing check
							// below then reads nothing more.
							if(fsItem.Mode == 'E' && fsItem.FieldID == "63F1D40DCE048121")
							break;

							long LID = 0;
					
							uint tHash = 0;

							BaseObject ret = null;
		
							// Each element goes through the same static, hash and create order as
							// a single reference. List entries can therefore share instances with
							// members such as Parent or Target.
							if(!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0")
							long.TryParse(fsItem.StaticID, out LID);
		
							if(LID != 0 && ClassCreator.StaticObjects.ContainsKey(LID))
							ret = (BaseObject)ClassCreator.StaticObjects[LID]; 
							else
							{
								if(!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0")
								uint.TryParse(fsItem.Hash, out tHash);
									
								if(tHash != 0 && sr.Exists(tHash))
								ret = (BaseObject)sr.Objects[tHash]; 
								else
								{
									if(fsItem.Mode != 'P')
									{
										ret = new BaseObject();
										if(tHash != 0)
										sr.Objects[tHash] = ret;
										ret.Load(sr);
									}
								}
							}
							
							// An unresolved 'P' element stores null at its index rather than
							// shortening the list.
							History[i] = ret;
						}
					}

					// This skip sits outside the match check, so it serves two cases. After a full
					// read it consumes the list's closing marker, and after a type mismatch it
					// drops the whole list. For example, with a count of 2 and two elements read,
					// items are read until the 'E' item with this list's ID.
					if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "63F1D40DCE048121"))
					do fsItem = sr.Read();
					while(((fsItem.Mode != 'E' || fsItem.FieldID != "63F1D40DCE048121") && !sr.EndFile));
				}
				break;

				// Quest resolves like Parent, cast to clQuest.
				case "37C31EA9D09D98B6": // Quest Quest
				{
					FSItem tfsItem = fsItem;

					if(fsItem.FieldType == "Class" && fsItem.ClassID == "38022CB4D9D41B38")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "37C31EA9D09D98B6")
						break;

						long LID = 0;
					
						uint tHash = 0;

						clQuest ret = null;
		
						if(!string.IsNullOrEmpty(tfsItem.StaticID) && tfsItem.StaticID != "0")
						long.TryParse(tfsItem.StaticID, out LID);
		
						if(LID != 0 && ClassCreator.StaticObjects.ContainsKey(LID))
						ret = (clQuest)ClassCreator.StaticObjects[LID]; 
						else
						{
							if(!string.IsNullOrEmpty(tfsItem.Hash) && tfsItem.Hash != "0")
							uint.TryParse(tfsItem.Hash, out tHash);
									
							if(tHash != 0 && sr.Exists(tHash))
							ret = (clQuest)sr.Objects[tHash]; 
							else
							{
								if(tfsItem.Mode != 'P')
								{
									ret = new clQuest();
									if(tHash != 0)
									sr.Objects[tHash] = ret;
									ret.Load(sr);
								}
							}
						}
						
						Quest = ret;
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "37C31EA9D09D98B6"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "37C31EA9D09D98B6") && !sr.EndFile));
					}
				}
				break;

				case "33033BB99E9C7B2D": // Item Item
				{
					FSItem tfsItem = fsItem;

					if(fsItem.FieldType == "Class" && fsItem.ClassID == "5A8232FE469AC6D7")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "33033BB99E9C7B2D")
						break;

						long LID = 0;
					
						uint tHash = 0;

						clItem ret = null;
		
						if(!string.IsNullOrEmpty(tfsItem.StaticID) && tfsItem.StaticID != "0")
						long.TryParse(tfsItem.StaticID, out LID);
		
						if(LID != 0 && ClassCreator.StaticObjects.ContainsKey(LID))
						ret = (clItem)ClassCreator.StaticObjects[LID]; 
						else
						{
							if(!string.IsNullOrEmpty(tfsItem.Hash) && tfsItem.Hash != "0")
							uint.TryParse(tfsItem.Hash, out tHash);
									
							if(tHash != 0 && sr.Exists(tHash))
							ret = (clItem)sr.Objects[tHash]; 
							else
							{
								if(tfsItem.Mode != 'P')
								{
									ret = new clItem();
									if(tHash != 0)
									sr.Objects[tHash] = ret;
									ret.Load(sr);
								}
							}
						}
						
						Item = ret;
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "33033BB99E9C7B2D"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "33033BB99E9C7B2D") && !sr.EndFile));
					}
				}
				break;

				// CharacterMain and CharacterSecond expect the same class ID, and each is assigned
				// independently. If both carry one hash, they share one clCharacter.
				case "5CC31EA9D6BE23C3": // Character CharacterMain
				{
					FSItem tfsItem = fsItem;

					if(fsItem.FieldType == "Class" && fsItem.ClassID == "76022725F5247906")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "5CC31EA9D6BE23C3")
						break;

						long LID = 0;
					
						uint tHash = 0;

						clCharacter ret = null;
		
						if(!string.IsNullOrEmpty(tfsItem.StaticID) && tfsItem.StaticID != "0")
						long.TryParse(tfsItem.StaticID, out LID);
		
						if(LID != 0 && ClassCreator.StaticObjects.ContainsKey(LID))
						ret = (clCharacter)ClassCreator.StaticObjects[LID]; 
						else
						{
							if(!string.IsNullOrEmpty(tfsItem.Hash) && tfsItem.Hash != "0")
							uint.TryParse(tfsItem.Hash, out tHash);
									
							if(tHash != 0 && sr.Exists(tHash))
							ret = (clCharacter)sr.Objects[tHash]; 
							else
							{
								if(tfsItem.Mode != 'P')
								{
									ret = new clCharacter();
									if(tHash != 0)
									sr.Objects[tHash] = ret;
									ret.Load(sr);
								}
							}
						}
						
						CharacterMain = ret;
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "5CC31EA9D6BE23C3"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "5CC31EA9D6BE23C3") && !sr.EndFile));
					}
				}
				break;

				case "17431EA9DB79DAD3": // Character CharacterSecond
				{
					FSItem tfsItem = fsItem;

					if(fsItem.FieldType == "Class" && fsItem.ClassID == "76022725F5247906")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "17431EA9DB79DAD3")
						break;

						long LID = 0;
					
						uint tHash = 0;

						clCharacter ret = null;
		
						if(!string.IsNullOrEmpty(tfsItem.StaticID) && tfsItem.StaticID != "0")
						long.TryParse(tfsItem.StaticID, out LID);
		
						if(LID != 0 && ClassCreator.StaticObjects.ContainsKey(LID))
						ret = (clCharacter)ClassCreator.StaticObjects[LID]; 
						else
						{
							if(!string.IsNullOrEmpty(tfsItem.Hash) && tfsItem.Hash != "0")
							uint.TryParse(tfsItem.Hash, out tHash);
									
							if(tHash != 0 && sr.Exists(tHash))
							ret = (clCharacter)sr.Objects[tHash]; 
							else
							{
								if(tfsItem.Mode != 'P')
								{
									ret = new clCharacter();
									if(tHash != 0)
									sr.Objects[tHash] = ret;
									ret.Load(sr);
								}
							}
						}
						
						CharacterSecond = ret;
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "17431EA9DB79DAD3"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "17431EA9DB79DAD3") && !sr.EndFile));
					}
				}
				break;

				// Spell and SpellData below follow the same reference pattern, each checked
				// against its own class ID.
				case "3AAEA595E5054A66": // Spell Spell
				{
					FSItem tfsItem = fsItem;

					if(fsItem.FieldType == "Class" && fsItem.ClassID == "1B0304A806C0925D")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "3AAEA595E5054A66")
						break;

						long LID = 0;
					
						uint tHash = 0;

						clSpell ret = null;
		
						if(!string.IsNullOrEmpty(tfsItem.StaticID) && tfsItem.StaticID != "0")
						long.TryParse(tfsItem.StaticID, out LID);
		
						if(LID != 0 && ClassCreator.StaticObjects.ContainsKey(LID))
						ret = (clSpell)ClassCreator.StaticObjects[LID]; 
						else
						{
							if(!string.IsNullOrEmpty(tfsItem.Hash) && tfsItem.Hash != "0")
							uint.TryParse(tfsItem.Hash, out tHash);
									
							if(tHash != 0 && sr.Exists(tHash))
							ret = (clSpell)sr.Objects[tHash]; 
							else
							{
								if(tfsItem.Mode != 'P')
								{
									ret = new clSpell();
									if(tHash != 0)
									sr.Objects[tHash] = ret;
									ret.Load(sr);
								}
							}
						}
						
						Spell = ret;
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "3AAEA595E5054A66"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "3AAEA595E5054A66") && !sr.EndFile));
					}
				}
				break;

				case "5A252D27DCAFE642": // SpellData SpellData
				{
					FSItem tfsItem = fsItem;

					if(fsItem.FieldType == "Class" && fsItem.ClassID == "2B01CA082701E106")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "5A252D27DCAFE642")
						break;

						long LID = 0;
					
						uint tHash = 0;

						clSpellData ret = null;
		
						if(!string.IsNullOrEmpty(tfsItem.StaticID) && tfsItem.StaticID != "0")
						long.TryParse(tfsItem.StaticID, out LID);
		
						if(LID != 0 && ClassCreator.StaticObjects.ContainsKey(LID))
						ret = (clSpellData)ClassCreator.StaticObjects[LID]; 
						else
						{
							if(!string.IsNullOrEmpty(tfsItem.Hash) && tfsItem.Hash != "0")
							uint.TryParse(tfsItem.Hash, out tHash);
									
							if(tHash != 0 && sr.Exists(tHash))
							ret = (clSpellData)sr.Objects[tHash]; 
							else
							{
								if(tfsItem.Mode != 'P')
								{
									ret = new clSpellData();
									if(tHash != 0)
									sr.Objects[tHash] = ret;
									ret.Load(sr);
								}
							}
						}
						
						SpellData = ret;
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "5A252D27DCAFE642"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "5A252D27DCAFE642") && !sr.EndFile));
					}
				}
				break;

				// Object, Target and Caster all expect the BaseObject class ID, the same one
				// Parent uses.
				case "14C3243B4B64E290": // BaseObject Object
				{
					FSItem tfsItem = fsItem;

					if(fsItem.FieldType == "Class" && fsItem.ClassID == "2D8241F64EB42F67")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "14C3243B4B64E290")
						break;

						long LID = 0;
					
						uint tHash = 0;

						BaseObject ret = null;
		
						if(!string.IsNullOrEmpty(tfsItem.StaticID) && tfsItem.StaticID != "0")
						long.TryParse(tfsItem.StaticID, out LID);
		
						if(LID != 0 && ClassCreator.StaticObjects.ContainsKey(LID))
						ret = (BaseObject)ClassCreator.StaticObjects[LID]; 
						else
						{
							if(!string.IsNullOrEmpty(tfsItem.Hash) && tfsItem.Hash != "0")
							uint.TryParse(tfsItem.Hash, out tHash);
									
							if(tHash != 0 && sr.Exists(tHash))
							ret = (BaseObject)sr.Objects[tHash]; 
							else
							{
								if(tfsItem.Mode != 'P')
								{
									ret = new BaseObject();
									if(tHash != 0)
									sr.Objects[tHash] = ret;
									ret.Load(sr);
								}
							}
						}
						
						Object = ret;
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "14C3243B4B64E290"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "14C3243B4B64E290") && !sr.EndFile));
					}
				}
				break;

				case "5B5B63ACC909B3D8": // BaseObject Target
				{
					FSItem tfsItem = fsItem;

					if(fsItem.FieldType == "Class" && fsItem.ClassID == "2D8241F64EB42F67")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "5B5B63ACC909B3D8")
						break;

						long LID = 0;
					
						uint tHash = 0;

						BaseObject ret = null;
		
						if(!string.IsNullOrEmpty(tfsItem.StaticID) && tfsItem.StaticID != "0")
						long.TryParse(tfsItem.StaticID, out LID);
		
						if(LID != 0 && ClassCreator.StaticObjects.ContainsKey(LID))
						ret = (BaseObject)ClassCreator.StaticObjects[LID]; 
						else
						{
							if(!string.IsNullOrEmpty(tfsItem.Hash) && tfsItem.Hash != "0")
							uint.TryParse(tfsItem.Hash, out tHash);
									
							if(tHash != 0 && sr.Exists(tHash))
							ret = (BaseObject)sr.Objects[tHash]; 
							else
							{
								if(tfsItem.Mode != 'P')
								{
									ret = new BaseObject();
									if(tHash != 0)
									sr.Objects[tHash] = ret;
									ret.Load(sr);
								}
							}
						}
						
						Target = ret;
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "5B5B63ACC909B3D8"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "5B5B63ACC909B3D8") && !sr.EndFile));
					}
				}
				break;

				// Targets has the same layout and rules as History, under its own field ID.
				case "525B805CC804BDB2": // List<BaseObject> Targets
				{
					if(fsItem.ListType == "List" && fsItem.FieldType == "Class" && fsItem.ClassID == "2D8241F64EB42F67")
					{
						fsItem = sr.Read();
						int InSize = 0;
						int.TryParse(fsItem.Value, out InSize);
						Targets = new System.Collections.Generic.List<BaseObject>(new BaseObject[InSize]);
						// Elements are read strictly in order, so index i matches the i-th element
						// item in the source.
						for(int i=0; i<InSize; i++)
						{
							fsItem = sr.Read();
							if(fsItem.Mode == 'E' && fsItem.FieldID == "525B805CC804BDB2")
							break;

							long LID = 0;
					
							uint tHash = 0;

							BaseObject ret = null;
		
							if(!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0")
							long.TryParse(fsItem.StaticID, out LID);
		
							if(LID != 0 && ClassCreator.StaticObjects.ContainsKey(LID))
							ret = (BaseObject)ClassCreator.StaticObjects[LID]; 
							else
							{
								if(!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0")
								uint.TryParse(fsItem.Hash, out tHash);
									
								if(tHash != 0 && sr.Exists(tHash))
								ret = (BaseObject)sr.Objects[tHash]; 
								else
								{
									if(fsItem.Mode != 'P')
									{
										ret = new BaseObject();
										if(tHash != 0)
										sr.Objects[tHash] = ret;
										ret.Load(sr);
									}
								}
							}
							
							Targets[i] = ret;
						}
					}

					if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "525B805CC804BDB2"))
					do fsItem = sr.Read();
					while(((fsItem.Mode != 'E' || fsItem.FieldID != "525B805CC804BDB2") && !sr.EndFile));
				}
				break;

				case "3FB6A64D2808B286": // BaseObject Caster
				{
					FSItem tfsItem = fsItem;

					if(fsItem.FieldType == "Class" && fsItem.ClassID == "2D8241F64EB42F67")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "3FB6A64D2808B286")
						break;

						long LID = 0;
					
						uint tHash = 0;

						BaseObject ret = null;
		
						if(!string.IsNullOrEmpty(tfsItem.StaticID) && tfsItem.StaticID != "0")
						long.TryParse(tfsItem.StaticID, out LID);
		
						if(LID != 0 && ClassCreator.StaticObjects.ContainsKey(LID))
						ret = (BaseObject)ClassCreator.StaticObjects[LID]; 
						else
						{
							if(!string.IsNullOrEmpty(tfsItem.Hash) && tfsItem.Hash != "0")
							uint.TryParse(tfsItem.Hash, out tHash);
									
							if(tHash != 0 && sr.Exists(tHash))
							ret = (BaseObject)sr.Objects[tHash]; 
							else
							{
								if(tfsItem.Mode != 'P')
								{
									ret = new BaseObject();
									if(tHash != 0)
									sr.Objects[tHash] = ret;
									ret.Load(sr);
								}
							}
						}
						
						Caster = ret;
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "3FB6A64D2808B286"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "3FB6A64D2808B286") && !sr.EndFile));
					}
				}
				break;

				// Inventory follows the same list layout, with elements cast to clItem. A hash
				// registered earlier as another type makes the cast throw here.
				case "63B8DCA976089546": // List<clItem> Inventory
				{
					if(fsItem.ListType == "List" && fsItem.FieldType == "Class" && fsItem.ClassID == "5A8232FE469AC6D7")
					{
						fsItem = sr.Read();
						int InSize = 0;
						int.TryParse(fsItem.Value, out InSize);
						this.Inventory = new System.Collections.Generic.List<clItem>(new clItem[InSize]);
						for(int i=0; i<InSize; i++)
						{
							fsItem = sr.Read();
							if(fsItem.Mode == 'E' && fsItem.FieldID == "63B8DCA976089546")
							break;

							long LID = 0;
					
							uint tHash = 0;

							clItem ret = null;
		
							if(!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0")
							long.TryParse(fsItem.StaticID, out LID);
		
							if(LID != 0 && ClassCreator.StaticObjects.ContainsKey(LID))
							ret = (clItem)ClassCreator.StaticObjects[LID]; 
							else
							{
								if(!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0")
								uint.TryParse(fsItem.Hash, out tHash);
									
								if(tHash != 0 && sr.Exists(tHash))
								ret = (clItem)sr.Objects[tHash]; 
								else
								{
									if(fsItem.Mode != 'P')
									{
										ret = new clItem();
										if(tHash != 0)
										sr.Objects[tHash] = ret;
										ret.Load(sr);
									}
								}
							}
							
							this.Inventory[i] = ret;
						}
					}

					if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "63B8DCA976089546"))
					do fsItem = sr.Read();
					while(((fsItem.Mode != 'E' || fsItem.FieldID != "63B8DCA976089546") && !sr.EndFile));
				}
				break;

				// Location resolves like the other single references, cast to clLocation.
				case "4F8BD5715B067736": // Location Location
				{
					FSItem tfsItem = fsItem;

					if(fsItem.FieldType == "Class" && fsItem.ClassID == "724232FE4F1345B8")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "4F8BD5715B067736")
						break;

						long LID = 0;
					
						uint tHash = 0;

						clLocation ret = null;
		
						if(!string.IsNullOrEmpty(tfsItem.StaticID) && tfsItem.StaticID != "0")
						long.TryParse(tfsItem.StaticID, out LID);
		
						if(LID != 0 && ClassCreator.StaticObjects.ContainsKey(LID))
						ret = (clLocation)ClassCreator.StaticObjects[LID]; 
						else
						{
							if(!string.IsNullOrEmpty(tfsItem.Hash) && tfsItem.Hash != "0")
							uint.TryParse(tfsItem.Hash, out tHash);
									
							if(tHash != 0 && sr.Exists(tHash))
							ret = (clLocation)sr.Objects[tHash]; 
							else
							{
								if(tfsItem.Mode != 'P')
								{
									ret = new clLocation();
									if(tHash != 0)
									sr.Objects[tHash] = ret;
									ret.Load(sr);
								}
							}
						}
						
						Location = ret;
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "4F8BD5715B067736"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "4F8BD5715B067736") && !sr.EndFile));
					}
				}
				break;

				// In this enum list the elements are parsed from text instead of resolved as
				// object references, so neither object table is consulted.
				case "0843243AA9EA2B52": // List<eScriptCommands> ScriptCommands
				{
					if(fsItem.ListType == "List" && fsItem.FieldType == "Enum" && fsItem.ClassID == "27C3243A52BCA865")
					{
						fsItem = sr.Read();
						int InSize = 0;
						int.TryParse(fsItem.Value, out InSize);
						ScriptCommands = new System.Collections.Generic.List<eScriptCommands>(new eScriptCommands[InSize]);
						for(int i=0; i<InSize; i++)
						{
							fsItem = sr.Read();
							if(fsItem.Mode == 'E' && fsItem.FieldID == "0843243AA9EA2B52")
							break;

							// An empty Value keeps StopScripts. A non-empty value that
							// Enum.TryParse rejects yields the enum's zero value instead, because
							// TryParse overwrites its out argument on failure. Numeric text is
							// accepted as well as member names.
							eScriptCommands InValue = eScriptCommands.StopScripts;
							if(!string.IsNullOrEmpty(fsItem.Value))
							Enum.TryParse(fsItem.Value, out InValue);
									
							ScriptCommands[i] = InValue;
						}
					}

					// This consumes the list's closing marker, or drops a mismatched list, in the
					// same way as for History.
					if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "0843243AA9EA2B52"))
					do fsItem = sr.Read();
					while(((fsItem.Mode != 'E' || fsItem.FieldID != "0843243AA9EA2B52") && !sr.EndFile));
				}
				break;

				// Plain value fields carry their data on the header item itself, so nothing more
				// is read after the assignment.
				case "2243395F721C9CD7": // int Value
				{
					FSItem tfsItem = fsItem;

					// A type other than "Int" leaves Value unchanged and discards items up to this
					// field's end marker.
					if(fsItem.FieldType == "Int")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "2243395F721C9CD7")
						break;

						Value = tfsItem.AsInt();
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "2243395F721C9CD7"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "2243395F721C9CD7") && !sr.EndFile));
					}
				}
				break;

				// Bonus, Percent and DangerLevel follow the same int pattern, each under its own
				// field ID.
				case "3243395F742E31AA": // int Bonus
				{
					FSItem tfsItem = fsItem;

					if(fsItem.FieldType == "Int")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "3243395F742E31AA")
						break;

						Bonus = tfsItem.AsInt();
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "3243395F742E31AA"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "3243395F742E31AA") && !sr.EndFile));
					}
				}
				break;

				case "5A649C5607070237": // int Percent
				{
					FSItem tfsItem = fsItem;

					if(fsItem.FieldType == "Int")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "5A649C5607070237")
						break;

						Percent = tfsItem.AsInt();
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "5A649C5607070237"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "5A649C5607070237") && !sr.EndFile));
					}
				}
				break;

				case "7762EA567B09AD2B": // int DangerLevel
				{
					FSItem tfsItem = fsItem;

					if(fsItem.FieldType == "Int")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "7762EA567B09AD2B")
						break;

						DangerLevel = tfsItem.AsInt();
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "7762EA567B09AD2B"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "7762EA567B09AD2B") && !sr.EndFile));
					}
				}
				break;

				// Bool fields follow the int pattern, with a "Bool" type check and AsBool.
				case "4AB6A0CD2F078A97": // bool Flag
				{
					FSItem tfsItem = fsItem;

					if(fsItem.FieldType == "Bool")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "4AB6A0CD2F078A97")
						break;

						Flag = tfsItem.AsBool();
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "4AB6A0CD2F078A97"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "4AB6A0CD2F078A97") && !sr.EndFile));
					}
				}
				break;

				// BlockActionFlag is the last recognised field. Its type mismatch skip works like
				// that of every other scalar.
				case "4362EC893809B0C1": // bool BlockActionFlag
				{
					FSItem tfsItem = fsItem;

					if(fsItem.FieldType == "Bool")
					{
						if(tfsItem.Mode == 'E' && tfsItem.FieldID == "4362EC893809B0C1")
						break;

						BlockActionFlag = tfsItem.AsBool();
					}
					else
					{
						if(fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "4362EC893809B0C1"))
						do fsItem = sr.Read();
						while(((fsItem.Mode != 'E' || fsItem.FieldID != "4362EC893809B0C1") && !sr.EndFile));
					}
				}
				// After the switch the loop reads the next header. If the source ends without an
				// end marker, Load simply returns and keeps whatever members were set.
				break;

			}
		}
	}
    }
}
