using System;
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
	/// <summary>
	/// Class defines game data structures
	/// </summary>
	public static partial class GameData
	{
		/// <summary>
		/// Reads game data from FileStringLoader and loads it into class's properties.
		/// </summary>
		/// <param name="sr">FileStringLoader instance, loaded with game data</param>
		public static void Load(FileStringLoader sr)
		{
			// Records are consumed strictly in stream order. Each case below must read exactly the
			// records of its own field, or every following field is misread. The loop ends at end
			// of stream or at the first end record met at this level.
			while (!sr.EndFile)
			{
				// Read next structure item
				FSItem fsi = sr.Read();

				// Check for top-level class end. Done with current object.
				if (fsi.Mode == 'E') { return; }

				// Process current item by it's ID
				switch (fsi.FieldID)
				{
					#region Field property set logic blocks

					// Field GameData+StatParameters. [List<ParameterType>]
					case "0F1BBBE33A062169":
					{
						// StatParameters is a list field. If the ListType, FieldType or ClassID of
						// the record does not match, the list is left as it was, and the closing
						// loop below skips every record up to this field's end tag.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "771BBB68C0061EC5")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI0F1BBBE33A062169);
							// Init List
							StatParameters = new List<ParameterType>(new ParameterType[sI0F1BBBE33A062169]);

							// The count comes from TryParse. Unparsable text gives 0 and an empty
							// list, and the closing loop then skips any items that follow. A
							// negative count throws OverflowException when the array is allocated.
							// If an end record for this field arrives early, the loop stops and
							// the remaining slots stay null; for example, a count of 5 with 3
							// items leaves slots 3 and 4 null.
							for (int i = 0; i < sI0F1BBBE33A062169; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "0F1BBBE33A062169") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									// nL holds the static ID and nH the per-stream hash. Zero in
									// either means no reference, including when TryParse fails.
									uint nH = 0;
									// v stays null when the record is primitive ('P') and matches
									// no known object. That null is then stored in the list slot.
									ParameterType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool is checked before the stream hash, so an
									// object kept under a static ID is shared across loads and
									// wins over any hash entry.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (ParameterType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										// A nonzero hash already in sr.Objects returns the earlier
										// instance, so several list slots can hold the same
										// object.
										if (nH != 0 && sr.Exists(nH)) v = (ParameterType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												// A new object is created only when neither lookup
												// found one and the record is not primitive.
												v = new ParameterType();
												// The object is registered before Load, so nested
												// records that refer back to this hash get this same
												// instance while it is still being filled.
												if (nH != 0) { sr.Objects[nH] = v; }
												// Load reads the object's own records, up to and
												// including its end, from sr.
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									StatParameters[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "0F1BBBE33A062169"))
							do
							{
								// This skips records until this field's end tag. After a normal
								// full loop, fsi1 is still the count record, so this also consumes
								// the list's trailing end record.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "0F1BBBE33A062169") && !sr.EndFile);

						// fsi1 now sits on this field's end record, or the stream is exhausted.
						break;
					}
					// Field GameData+QuestTypes. [List<clQuestType>]
					case "5E82859F4C2F5ECA":
					{
						// QuestTypes follows the same list protocol: header, count, items, end tag
						// with this field ID.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "064284D39DED6C24")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI5E82859F4C2F5ECA);
							// Init List
							QuestTypes = new List<clQuestType>(new clQuestType[sI5E82859F4C2F5ECA]);

							// A missing or unparsable count gives an empty QuestTypes list.
							for (int i = 0; i < sI5E82859F4C2F5ECA; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "5E82859F4C2F5ECA") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clQuestType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool takes priority over the stream hash.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clQuestType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clQuestType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clQuestType();
												// Registering before Load lets back-references
												// inside the object resolve to it.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									QuestTypes[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "5E82859F4C2F5ECA"))
							do
							{
								// Skip to this field's end tag, or to end of stream.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "5E82859F4C2F5ECA") && !sr.EndFile);

						break;
					}
					// Field GameData+QuestDanger. [List<clQuestPredict>]
					case "6E4285A02EBD658A":
					{
						// QuestDanger and QuestSuccess share the clQuestPredict ClassID, so the
						// FieldID alone decides which list is filled.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "410284BAD6B09A34")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI6E4285A02EBD658A);
							// Init List
							QuestDanger = new List<clQuestPredict>(new clQuestPredict[sI6E4285A02EBD658A]);

							// An early end record stops filling and leaves the later slots null.
							for (int i = 0; i < sI6E4285A02EBD658A; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "6E4285A02EBD658A") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clQuestPredict v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// An object under a nonzero static ID is reused from the pool
									// and not reloaded.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clQuestPredict)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clQuestPredict)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clQuestPredict();
												// The hash entry is set before Load so that cyclic
												// references find this instance.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									QuestDanger[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "6E4285A02EBD658A"))
							do
							{
								// This consumes the remaining records of this field, including its
								// end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "6E4285A02EBD658A") && !sr.EndFile);

						break;
					}
					// Field GameData+QuestSuccess. [List<clQuestPredict>]
					case "2A8285A0A3C67995":
					{
						// QuestSuccess uses the same ClassID as QuestDanger.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "410284BAD6B09A34")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI2A8285A0A3C67995);
							// Init List
							QuestSuccess = new List<clQuestPredict>(new clQuestPredict[sI2A8285A0A3C67995]);

							// The count sets the list size up front. Slots are assigned by index
							// and never appended.
							for (int i = 0; i < sI2A8285A0A3C67995; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "2A8285A0A3C67995") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clQuestPredict v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// Static lookup comes first. The hash is parsed only when the
									// static ID is absent or not yet pooled.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clQuestPredict)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clQuestPredict)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clQuestPredict();
												// Early registration keeps one instance per hash
												// within this stream.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									QuestSuccess[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "2A8285A0A3C67995"))
							do
							{
								// Skip to this field's end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "2A8285A0A3C67995") && !sr.EndFile);

						break;
					}
					// Field GameData+QuestCaution. [List<clQuestRules>]
					case "76C285A2408A148F":
					{
						// QuestCaution and QuestPathfinding share the clQuestRules ClassID.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "1E4284A70AFD03DC")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI76C285A2408A148F);
							// Init List
							QuestCaution = new List<clQuestRules>(new clQuestRules[sI76C285A2408A148F]);

							// A zero count leaves QuestCaution empty.
							for (int i = 0; i < sI76C285A2408A148F; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "76C285A2408A148F") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clQuestRules v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// A pooled static object replaces any per-stream lookup.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clQuestRules)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clQuestRules)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clQuestRules();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									QuestCaution[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "76C285A2408A148F"))
							do
							{
								// This reads up to and including this field's end record.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "76C285A2408A148F") && !sr.EndFile);

						break;
					}
					// Field GameData+QuestPathfinding. [List<clQuestRules>]
					case "558285A2CC3647AD":
					{
						// QuestPathfinding uses the same class as QuestCaution.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "1E4284A70AFD03DC")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI558285A2CC3647AD);
							// Init List
							QuestPathfinding = new List<clQuestRules>(new clQuestRules[sI558285A2CC3647AD]);

							// Slots after an early end record remain null.
							for (int i = 0; i < sI558285A2CC3647AD; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "558285A2CC3647AD") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clQuestRules v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool is checked first.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clQuestRules)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clQuestRules)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clQuestRules();
												// The hash is recorded before Load so that nested
												// references resolve.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									QuestPathfinding[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "558285A2CC3647AD"))
							do
							{
								// Skip to the closing tag of this field.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "558285A2CC3647AD") && !sr.EndFile);

						break;
					}
					// Field GameData+QuestStates. [List<clQuestState>]
					case "60C2AC29A2AAF60F":
					{
						// QuestStates list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "4E02AC29599B51BC")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI60C2AC29A2AAF60F);
							// Init List
							QuestStates = new List<clQuestState>(new clQuestState[sI60C2AC29A2AAF60F]);

							// An unparsable count gives an empty list.
							for (int i = 0; i < sI60C2AC29A2AAF60F; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "60C2AC29A2AAF60F") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clQuestState v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static ID, when pooled, wins over the hash.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clQuestState)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clQuestState)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clQuestState();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									QuestStates[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "60C2AC29A2AAF60F"))
							do
							{
								// This consumes the trailing end record.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "60C2AC29A2AAF60F") && !sr.EndFile);

						break;
					}
					// Field GameData+FlavourTexts. [List<clFlavourText>]
					case "0E42FA81E57B5B54":
					{
						// FlavourTexts list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "6942F9B3C19F5185")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI0E42FA81E57B5B54);
							// Init List
							FlavourTexts = new List<clFlavourText>(new clFlavourText[sI0E42FA81E57B5B54]);

							// The count fixes the list length before any item is read.
							for (int i = 0; i < sI0E42FA81E57B5B54; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "0E42FA81E57B5B54") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clFlavourText v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// Static lookup comes first.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clFlavourText)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clFlavourText)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clFlavourText();
												// Early registration makes back-references share
												// this instance.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									FlavourTexts[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "0E42FA81E57B5B54"))
							do
							{
								// Skip to this field's end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "0E42FA81E57B5B54") && !sr.EndFile);

						break;
					}
					// Field GameData+QuestEvents. [List<clQuestEventType>]
					case "2C83268FF4B0DD2A":
					{
						// QuestEvents list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "74C3268FB2F9307F")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI2C83268FF4B0DD2A);
							// Init List
							QuestEvents = new List<clQuestEventType>(new clQuestEventType[sI2C83268FF4B0DD2A]);

							// An early end record leaves later slots null.
							for (int i = 0; i < sI2C83268FF4B0DD2A; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "2C83268FF4B0DD2A") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clQuestEventType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// A pooled static object is reused.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clQuestEventType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clQuestEventType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clQuestEventType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									QuestEvents[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "2C83268FF4B0DD2A"))
							do
							{
								// This consumes the remaining records of this field.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "2C83268FF4B0DD2A") && !sr.EndFile);

						break;
					}
					// Field GameData+QuestDecisions. [List<clDecision>]
					case "070312A9990EE47F":
					{
						// QuestDecisions holds clDecision items.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "7BFD5EB241062D01")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI070312A9990EE47F);
							// Init List
							QuestDecisions = new List<clDecision>(new clDecision[sI070312A9990EE47F]);

							// A zero count gives an empty list.
							for (int i = 0; i < sI070312A9990EE47F; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "070312A9990EE47F") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clDecision v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// Static lookup comes first.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clDecision)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clDecision)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clDecision();
												// The hash is recorded before Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									QuestDecisions[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "070312A9990EE47F"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "070312A9990EE47F") && !sr.EndFile);

						break;
					}
					// Field GameData+LogObjectTypes. [List<clLogObjectType>]
					case "4BCBB419B803C59B":
					{
						// LogObjectTypes list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "37CB971AA803A673")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI4BCBB419B803C59B);
							// Init List
							LogObjectTypes = new List<clLogObjectType>(new clLogObjectType[sI4BCBB419B803C59B]);

							// The count fixes the length.
							for (int i = 0; i < sI4BCBB419B803C59B; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "4BCBB419B803C59B") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clLogObjectType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clLogObjectType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clLogObjectType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clLogObjectType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									LogObjectTypes[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "4BCBB419B803C59B"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "4BCBB419B803C59B") && !sr.EndFile);

						break;
					}
					// Field GameData+LogEventTypes. [List<clLogEventType>]
					case "35CBB6C4A708B31E":
					{
						// LogEventTypes list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "59CB97279803A77D")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI35CBB6C4A708B31E);
							// Init List
							LogEventTypes = new List<clLogEventType>(new clLogEventType[sI35CBB6C4A708B31E]);

							// An early end leaves null slots.
							for (int i = 0; i < sI35CBB6C4A708B31E; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "35CBB6C4A708B31E") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clLogEventType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clLogEventType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clLogEventType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clLogEventType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									LogEventTypes[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "35CBB6C4A708B31E"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "35CBB6C4A708B31E") && !sr.EndFile);

						break;
					}
					// Field GameData+LogTexts. [List<clLogText>]
					case "4BCBB8E62D08C651":
					{
						// LogTexts list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "71CBB82C8508BE98")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI4BCBB8E62D08C651);
							// Init List
							LogTexts = new List<clLogText>(new clLogText[sI4BCBB8E62D08C651]);

							// An unparsable count gives an empty list.
							for (int i = 0; i < sI4BCBB8E62D08C651; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "4BCBB8E62D08C651") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clLogText v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clLogText)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clLogText)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clLogText();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									LogTexts[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "4BCBB8E62D08C651"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "4BCBB8E62D08C651") && !sr.EndFile);

						break;
					}
					// Field GameData+LogBlockTypes. [List<clLogBlockType>]
					case "76048A7F8003B0ED":
					{
						// LogBlockTypes list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "4B04751C7103AEFE")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI76048A7F8003B0ED);
							// Init List
							LogBlockTypes = new List<clLogBlockType>(new clLogBlockType[sI76048A7F8003B0ED]);

							// The count fixes the length.
							for (int i = 0; i < sI76048A7F8003B0ED; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "76048A7F8003B0ED") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clLogBlockType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clLogBlockType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clLogBlockType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clLogBlockType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									LogBlockTypes[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "76048A7F8003B0ED"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "76048A7F8003B0ED") && !sr.EndFile);

						break;
					}
					// Field GameData+LogActions. [List<clLogAction>]
					case "2B9BA268490659F9":
					{
						// LogActions list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "4F9BA246C6065752")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI2B9BA268490659F9);
							// Init List
							LogActions = new List<clLogAction>(new clLogAction[sI2B9BA268490659F9]);

							// An early end leaves null slots.
							for (int i = 0; i < sI2B9BA268490659F9; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "2B9BA268490659F9") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clLogAction v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clLogAction)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clLogAction)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clLogAction();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									LogActions[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "2B9BA268490659F9"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "2B9BA268490659F9") && !sr.EndFile);

						break;
					}
					// Field GameData+LogIcons. [List<clLogIcon>]
					case "4D30F5015F0F0449":
					{
						// LogIcons list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "0E30F4D4000EFD69")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI4D30F5015F0F0449);
							// Init List
							LogIcons = new List<clLogIcon>(new clLogIcon[sI4D30F5015F0F0449]);

							// The count fixes the length.
							for (int i = 0; i < sI4D30F5015F0F0449; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "4D30F5015F0F0449") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clLogIcon v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clLogIcon)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clLogIcon)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clLogIcon();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									LogIcons[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "4D30F5015F0F0449"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "4D30F5015F0F0449") && !sr.EndFile);

						break;
					}
					// Field GameData+StartStats. [StatSystem]
					case "6B1C0567B50AE228":
					{
						// A whole new content as instance of field type
						FSItem fsi1 = fsi;
						// Checking if it's an instance of the field type
						if(fsi1.FieldType == "Class" && fsi1.ClassID == "771BFB5A500775C0")
						{
							// Already closed - nothing to load
							if (fsi1.Mode == 'E' && fsi1.FieldID == "6B1C0567B50AE228") { break; }

							// Fields initialisation for source instance
							long nH = 0;
							// In this single-object case the names are swapped compared with the
							// list cases: nH holds the static ID and nL the stream hash.
							uint nL = 0;
							// iv stays null for a primitive record that matches nothing, and
							// StartStats is then set to null.
							StatSystem iv = null;

							// Load static referencing object if any
							if (!string.IsNullOrEmpty(fsi1.StaticID) && fsi1.StaticID != "0")
								long.TryParse(fsi1.StaticID, out nH);
							// A pooled static object is reused as is.
							if (nH != 0 && ClassCreator.StaticObjects.ContainsKey(nH))
								iv = (StatSystem)ClassCreator.StaticObjects[nH];
							else
							{
								// Load referencing object if any
								if (!string.IsNullOrEmpty(fsi1.Hash) && fsi1.Hash != "0")
									uint.TryParse(fsi1.Hash, out nL);
								// A known hash returns the shared instance.
								if (nL != 0 && sr.Exists(nL)) iv = (StatSystem)sr.Objects[nL];
								else
								{
									// Create new instance
									if (fsi1.Mode != 'P')
									{
										iv = new StatSystem();
										// Registration precedes Load, so nested references resolve
										// to this instance.
										if (nL != 0) { sr.Objects[nL] = iv; }
										// Load instance data
										iv.Load(sr);
									}
								}
							}
							// If static - save to static refs pool
							if (nH != 0) { ClassCreator.StaticObjects[nH] = iv; }

							// Saving new item into it's FieldName
							StartStats = iv;
						}
						else
						{
							// Load closing tag if exists
							if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "6B1C0567B50AE228"))
								do
								{
									// Only a type mismatch is skipped here. On a match, no closing
									// record for this field is consumed in this method.
									fsi1 = sr.Read();
								}
								while ((fsi1.Mode != 'E' || fsi1.FieldID != "6B1C0567B50AE228") && !sr.EndFile);
						}

						// An already-closed record for this field leaves StartStats unchanged.
						break;
					}
					// Field GameData+CharacterPrototype. [clCharacter]
					case "24425E39CA5C0F06":
					{
						// A whole new content as instance of field type
						FSItem fsi1 = fsi;
						// Checking if it's an instance of the field type
						if(fsi1.FieldType == "Class" && fsi1.ClassID == "76022725F5247906")
						{
							// Already closed - nothing to load
							if (fsi1.Mode == 'E' && fsi1.FieldID == "24425E39CA5C0F06") { break; }

							// Fields initialisation for source instance
							long nH = 0;
							// Here nH holds the static ID and nL the hash, the reverse of the list
							// cases.
							uint nL = 0;
							// A null iv assigns null to CharacterPrototype.
							clCharacter iv = null;

							// Load static referencing object if any
							if (!string.IsNullOrEmpty(fsi1.StaticID) && fsi1.StaticID != "0")
								long.TryParse(fsi1.StaticID, out nH);
							// Static lookup comes first.
							if (nH != 0 && ClassCreator.StaticObjects.ContainsKey(nH))
								iv = (clCharacter)ClassCreator.StaticObjects[nH];
							else
							{
								// Load referencing object if any
								if (!string.IsNullOrEmpty(fsi1.Hash) && fsi1.Hash != "0")
									uint.TryParse(fsi1.Hash, out nL);
								// An existing hash gives the shared instance.
								if (nL != 0 && sr.Exists(nL)) iv = (clCharacter)sr.Objects[nL];
								else
								{
									// Create new instance
									if (fsi1.Mode != 'P')
									{
										iv = new clCharacter();
										// Registration precedes Load.
										if (nL != 0) { sr.Objects[nL] = iv; }
										// Load instance data
										iv.Load(sr);
									}
								}
							}
							// If static - save to static refs pool
							if (nH != 0) { ClassCreator.StaticObjects[nH] = iv; }

							// Saving new item into it's FieldName
							CharacterPrototype = iv;
						}
						else
						{
							// Load closing tag if exists
							if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "24425E39CA5C0F06"))
								do
								{
									// A mismatched type skips to this field's end tag.
									fsi1 = sr.Read();
								}
								while ((fsi1.Mode != 'E' || fsi1.FieldID != "24425E39CA5C0F06") && !sr.EndFile);
						}

						// An already-closed record leaves CharacterPrototype unchanged.
						break;
					}
					// Field GameData+Stats. [List<clStatType>]
					case "64C22673ACCACD8F":
					{
						// Stats list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "7442266D436C77AC")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI64C22673ACCACD8F);
							// Init List
							Stats = new List<clStatType>(new clStatType[sI64C22673ACCACD8F]);

							// An unparsable count gives an empty list.
							for (int i = 0; i < sI64C22673ACCACD8F; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "64C22673ACCACD8F") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clStatType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clStatType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clStatType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clStatType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Stats[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "64C22673ACCACD8F"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "64C22673ACCACD8F") && !sr.EndFile);

						break;
					}
					// Field GameData+Skills. [List<clSkillType>]
					case "46C22674080B53BF":
					{
						// Skills list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "2242266D206E0943")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI46C22674080B53BF);
							// Init List
							Skills = new List<clSkillType>(new clSkillType[sI46C22674080B53BF]);

							// The count fixes the length.
							for (int i = 0; i < sI46C22674080B53BF; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "46C22674080B53BF") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clSkillType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clSkillType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clSkillType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clSkillType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Skills[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "46C22674080B53BF"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "46C22674080B53BF") && !sr.EndFile);

						break;
					}
					// Field GameData+SkillChecks. [List<clSkillCheckType>]
					case "43FACA3FB706A7F7":
					{
						// SkillChecks list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "3FFAC830DC069A77")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI43FACA3FB706A7F7);
							// Init List
							SkillChecks = new List<clSkillCheckType>(new clSkillCheckType[sI43FACA3FB706A7F7]);

							// An early end leaves null slots.
							for (int i = 0; i < sI43FACA3FB706A7F7; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "43FACA3FB706A7F7") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clSkillCheckType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clSkillCheckType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clSkillCheckType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clSkillCheckType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									SkillChecks[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "43FACA3FB706A7F7"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "43FACA3FB706A7F7") && !sr.EndFile);

						break;
					}
					// Field GameData+Perks. [List<clPerkType>]
					case "588227E58128FD08":
					{
						// Perks list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "3E8227218B2F0E1E")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI588227E58128FD08);
							// Init List
							Perks = new List<clPerkType>(new clPerkType[sI588227E58128FD08]);

							// The count fixes the length.
							for (int i = 0; i < sI588227E58128FD08; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "588227E58128FD08") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clPerkType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clPerkType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clPerkType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clPerkType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Perks[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "588227E58128FD08"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "588227E58128FD08") && !sr.EndFile);

						break;
					}
					// Field GameData+Origins. [List<clOrigin>]
					case "5182647540CA71A7":
					{
						// Origins list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "42826470C4FB91DA")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI5182647540CA71A7);
							// Init List
							Origins = new List<clOrigin>(new clOrigin[sI5182647540CA71A7]);

							// An unparsable count gives an empty list.
							for (int i = 0; i < sI5182647540CA71A7; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "5182647540CA71A7") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clOrigin v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clOrigin)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clOrigin)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clOrigin();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Origins[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "5182647540CA71A7"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "5182647540CA71A7") && !sr.EndFile);

						break;
					}
					// Field GameData+Crafts. [List<clCraftType>]
					case "35C2AB4E59863642":
					{
						// Crafts list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "2B02AB4D679984BF")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI35C2AB4E59863642);
							// Init List
							Crafts = new List<clCraftType>(new clCraftType[sI35C2AB4E59863642]);

							// The count fixes the length.
							for (int i = 0; i < sI35C2AB4E59863642; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "35C2AB4E59863642") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clCraftType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clCraftType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clCraftType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clCraftType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Crafts[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "35C2AB4E59863642"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "35C2AB4E59863642") && !sr.EndFile);

						break;
					}
					// Field GameData+ConditionGroups. [List<clConditionGroup>]
					case "4402742ADF92E5D8":
					{
						// ConditionGroups list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "2102742AC2190555")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI4402742ADF92E5D8);
							// Init List
							ConditionGroups = new List<clConditionGroup>(new clConditionGroup[sI4402742ADF92E5D8]);

							// An early end leaves null slots.
							for (int i = 0; i < sI4402742ADF92E5D8; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "4402742ADF92E5D8") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clConditionGroup v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clConditionGroup)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clConditionGroup)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clConditionGroup();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									ConditionGroups[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "4402742ADF92E5D8"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "4402742ADF92E5D8") && !sr.EndFile);

						break;
					}
					// Field GameData+Conditions. [List<clConditionType>]
					case "6E4279BB353850BC":
					{
						// Conditions list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "4542742A42718DCB")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI6E4279BB353850BC);
							// Init List
							Conditions = new List<clConditionType>(new clConditionType[sI6E4279BB353850BC]);

							// The count fixes the length.
							for (int i = 0; i < sI6E4279BB353850BC; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "6E4279BB353850BC") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clConditionType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clConditionType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clConditionType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clConditionType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Conditions[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "6E4279BB353850BC"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "6E4279BB353850BC") && !sr.EndFile);

						break;
					}
					// Field GameData+CharacterNames. [List<clCharacterName>]
					case "3842B0B0219FA0CF":
					{
						// CharacterNames list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "71C2330079E4C626")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI3842B0B0219FA0CF);
							// Init List
							CharacterNames = new List<clCharacterName>(new clCharacterName[sI3842B0B0219FA0CF]);

							// An unparsable count gives an empty list.
							for (int i = 0; i < sI3842B0B0219FA0CF; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "3842B0B0219FA0CF") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clCharacterName v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clCharacterName)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clCharacterName)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clCharacterName();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									CharacterNames[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "3842B0B0219FA0CF"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "3842B0B0219FA0CF") && !sr.EndFile);

						break;
					}
					// Field GameData+CharacterEvents. [List<clCharacterEventType>]
					case "77C2FE78755A12D8":
					{
						// CharacterEvents list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "6CC2FE77F12D81E8")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI77C2FE78755A12D8);
							// Init List
							CharacterEvents = new List<clCharacterEventType>(new clCharacterEventType[sI77C2FE78755A12D8]);

							// The count fixes the length.
							for (int i = 0; i < sI77C2FE78755A12D8; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "77C2FE78755A12D8") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clCharacterEventType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clCharacterEventType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clCharacterEventType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clCharacterEventType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									CharacterEvents[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "77C2FE78755A12D8"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "77C2FE78755A12D8") && !sr.EndFile);

						break;
					}
					// Field GameData+MoodConditions. [List<clMoodCondition>]
					case "038324FB0CB3F8FC":
					{
						// MoodConditions list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "21C324FABBDBE70F")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI038324FB0CB3F8FC);
							// Init List
							MoodConditions = new List<clMoodCondition>(new clMoodCondition[sI038324FB0CB3F8FC]);

							// An early end leaves null slots.
							for (int i = 0; i < sI038324FB0CB3F8FC; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "038324FB0CB3F8FC") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clMoodCondition v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clMoodCondition)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clMoodCondition)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clMoodCondition();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									MoodConditions[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "038324FB0CB3F8FC"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "038324FB0CB3F8FC") && !sr.EndFile);

						break;
					}
					// Field GameData+FaceGroups. [List<clFaceGroup>]
					case "5C4329A787342161":
					{
						// FaceGroups list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "358329A76949EB57")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI5C4329A787342161);
							// Init List
							FaceGroups = new List<clFaceGroup>(new clFaceGroup[sI5C4329A787342161]);

							// The count fixes the length.
							for (int i = 0; i < sI5C4329A787342161; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "5C4329A787342161") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clFaceGroup v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clFaceGroup)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clFaceGroup)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clFaceGroup();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									FaceGroups[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "5C4329A787342161"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "5C4329A787342161") && !sr.EndFile);

						break;
					}
					// Field GameData+FaceParts. [List<clFacePart>]
					case "6EC329A7A76457A8":
					{
						// FaceParts list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "6A0329A75AA866AE")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI6EC329A7A76457A8);
							// Init List
							FaceParts = new List<clFacePart>(new clFacePart[sI6EC329A7A76457A8]);

							// An unparsable count gives an empty list.
							for (int i = 0; i < sI6EC329A7A76457A8; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "6EC329A7A76457A8") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clFacePart v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clFacePart)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clFacePart)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clFacePart();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									FaceParts[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "6EC329A7A76457A8"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "6EC329A7A76457A8") && !sr.EndFile);

						break;
					}
					// Field GameData+FaceSubgroups. [List<clFaceSubgroup>]
					case "01833FD3FE06E2FA":
					{
						// FaceSubgroups list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "1F433FD3EF955C35")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI01833FD3FE06E2FA);
							// Init List
							FaceSubgroups = new List<clFaceSubgroup>(new clFaceSubgroup[sI01833FD3FE06E2FA]);

							// The count fixes the length.
							for (int i = 0; i < sI01833FD3FE06E2FA; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "01833FD3FE06E2FA") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clFaceSubgroup v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clFaceSubgroup)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clFaceSubgroup)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clFaceSubgroup();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									FaceSubgroups[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "01833FD3FE06E2FA"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "01833FD3FE06E2FA") && !sr.EndFile);

						break;
					}
					// Field GameData+RelationConditions. [List<clRelationCondition>]
					case "B167A41BA302023B":
					{
						// RelationConditions list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "E167A1380B01FE0B")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sIB167A41BA302023B);
							// Init List
							RelationConditions = new List<clRelationCondition>(new clRelationCondition[sIB167A41BA302023B]);

							// An early end leaves null slots.
							for (int i = 0; i < sIB167A41BA302023B; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "B167A41BA302023B") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clRelationCondition v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clRelationCondition)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clRelationCondition)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clRelationCondition();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									RelationConditions[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "B167A41BA302023B"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "B167A41BA302023B") && !sr.EndFile);

						break;
					}
					// Field GameData+Reactions. [List<clReactionStates>]
					case "7F50FB6CBC15D57E":
					{
						// Reactions holds clReactionStates items.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "6650FAFD920B671C")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI7F50FB6CBC15D57E);
							// Init List
							Reactions = new List<clReactionStates>(new clReactionStates[sI7F50FB6CBC15D57E]);

							// The count fixes the length.
							for (int i = 0; i < sI7F50FB6CBC15D57E; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "7F50FB6CBC15D57E") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clReactionStates v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clReactionStates)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clReactionStates)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clReactionStates();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Reactions[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "7F50FB6CBC15D57E"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "7F50FB6CBC15D57E") && !sr.EndFile);

						break;
					}
					// Field GameData+StatChecks. [List<clStatCheckType>]
					case "0FFACDAC7606CA43":
					{
						// StatChecks list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "2BFACC698F06B2B6")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI0FFACDAC7606CA43);
							// Init List
							StatChecks = new List<clStatCheckType>(new clStatCheckType[sI0FFACDAC7606CA43]);

							// An unparsable count gives an empty list.
							for (int i = 0; i < sI0FFACDAC7606CA43; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "0FFACDAC7606CA43") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clStatCheckType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clStatCheckType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clStatCheckType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clStatCheckType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									StatChecks[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "0FFACDAC7606CA43"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "0FFACDAC7606CA43") && !sr.EndFile);

						break;
					}
					// Field GameData+BodyParts. [List<clWoundTable>]
					case "5E4B4A69480916A8":
					{
						// BodyParts and BodyDamage share the clWoundTable ClassID, so the FieldID
						// alone selects the target list.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "47FC2B18B206187E")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI5E4B4A69480916A8);
							// Init List
							BodyParts = new List<clWoundTable>(new clWoundTable[sI5E4B4A69480916A8]);

							// An early end leaves null slots.
							for (int i = 0; i < sI5E4B4A69480916A8; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "5E4B4A69480916A8") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clWoundTable v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority, so both lists can hold the
									// same pooled table.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clWoundTable)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clWoundTable)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clWoundTable();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									BodyParts[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "5E4B4A69480916A8"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "5E4B4A69480916A8") && !sr.EndFile);

						break;
					}
					// Field GameData+ConditionEvolve. [List<clConditionEvolve>]
					case "544B6FD1CE05F10C":
					{
						// ConditionEvolve list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "7F4B6F8EEB05E6C0")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI544B6FD1CE05F10C);
							// Init List
							ConditionEvolve = new List<clConditionEvolve>(new clConditionEvolve[sI544B6FD1CE05F10C]);

							// The count fixes the length.
							for (int i = 0; i < sI544B6FD1CE05F10C; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "544B6FD1CE05F10C") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clConditionEvolve v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clConditionEvolve)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clConditionEvolve)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clConditionEvolve();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									ConditionEvolve[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "544B6FD1CE05F10C"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "544B6FD1CE05F10C") && !sr.EndFile);

						break;
					}
					// Field GameData+BodyDamage. [List<clWoundTable>]
					case "1F867DA87716B8FD":
					{
						// BodyDamage uses the same class as BodyParts.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "47FC2B18B206187E")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI1F867DA87716B8FD);
							// Init List
							BodyDamage = new List<clWoundTable>(new clWoundTable[sI1F867DA87716B8FD]);

							// An unparsable count gives an empty list.
							for (int i = 0; i < sI1F867DA87716B8FD; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "1F867DA87716B8FD") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clWoundTable v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clWoundTable)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clWoundTable)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clWoundTable();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									BodyDamage[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "1F867DA87716B8FD"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "1F867DA87716B8FD") && !sr.EndFile);

						break;
					}
					// Field GameData+SkillGroups. [List<clSkillGroup>]
					case "0F8BAD2579058205":
					{
						// SkillGroups list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "258BAC9858057CCF")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI0F8BAD2579058205);
							// Init List
							SkillGroups = new List<clSkillGroup>(new clSkillGroup[sI0F8BAD2579058205]);

							// The count fixes the length.
							for (int i = 0; i < sI0F8BAD2579058205; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "0F8BAD2579058205") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clSkillGroup v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clSkillGroup)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clSkillGroup)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clSkillGroup();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									SkillGroups[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "0F8BAD2579058205"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "0F8BAD2579058205") && !sr.EndFile);

						break;
					}
					// Field GameData+ItemGroups. [List<clItemGroup>]
					case "43C24E8482BF59B2":
					{
						// ItemGroups list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "5D4232FE6C3EFEBF")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI43C24E8482BF59B2);
							// Init List
							ItemGroups = new List<clItemGroup>(new clItemGroup[sI43C24E8482BF59B2]);

							// An early end leaves null slots.
							for (int i = 0; i < sI43C24E8482BF59B2; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "43C24E8482BF59B2") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clItemGroup v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clItemGroup)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clItemGroup)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clItemGroup();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									ItemGroups[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "43C24E8482BF59B2"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "43C24E8482BF59B2") && !sr.EndFile);

						break;
					}
					// Field GameData+Items. [List<clItemType>]
					case "27424E8414923584":
					{
						// Items list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "138232FE1FEE1D1F")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI27424E8414923584);
							// Init List
							Items = new List<clItemType>(new clItemType[sI27424E8414923584]);

							// The count fixes the length.
							for (int i = 0; i < sI27424E8414923584; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "27424E8414923584") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clItemType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clItemType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clItemType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clItemType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Items[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "27424E8414923584"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "27424E8414923584") && !sr.EndFile);

						break;
					}
					// Field GameData+ItemLegal. [List<clItemLegal>]
					case "3F4288A29312515F":
					{
						// ItemLegal list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "658288A25013C4F5")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI3F4288A29312515F);
							// Init List
							ItemLegal = new List<clItemLegal>(new clItemLegal[sI3F4288A29312515F]);

							// An unparsable count gives an empty list.
							for (int i = 0; i < sI3F4288A29312515F; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "3F4288A29312515F") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clItemLegal v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clItemLegal)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clItemLegal)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clItemLegal();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									ItemLegal[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "3F4288A29312515F"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "3F4288A29312515F") && !sr.EndFile);

						break;
					}
					// Field GameData+IngredientProperty. [List<clIngredientPropertyType>]
					case "1E4289683955185A":
					{
						// IngredientProperty list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "0DC279D3E074F157")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI1E4289683955185A);
							// Init List
							IngredientProperty = new List<clIngredientPropertyType>(new clIngredientPropertyType[sI1E4289683955185A]);

							// The count fixes the length.
							for (int i = 0; i < sI1E4289683955185A; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "1E4289683955185A") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clIngredientPropertyType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clIngredientPropertyType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clIngredientPropertyType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clIngredientPropertyType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									IngredientProperty[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "1E4289683955185A"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "1E4289683955185A") && !sr.EndFile);

						break;
					}
					// Field GameData+Recipe. [List<clRecipe>]
					case "21428969275BCBAE":
					{
						// Recipe list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "49C279D3AE5BDDC2")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI21428969275BCBAE);
							// Init List
							Recipe = new List<clRecipe>(new clRecipe[sI21428969275BCBAE]);

							// An early end leaves null slots.
							for (int i = 0; i < sI21428969275BCBAE; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "21428969275BCBAE") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clRecipe v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clRecipe)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clRecipe)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clRecipe();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Recipe[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "21428969275BCBAE"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "21428969275BCBAE") && !sr.EndFile);

						break;
					}
					// Field GameData+ItemState. [List<clItemState>]
					case "1EC2898A516804E9":
					{
						// ItemState list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "7182898A2580A7CA")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI1EC2898A516804E9);
							// Init List
							ItemState = new List<clItemState>(new clItemState[sI1EC2898A516804E9]);

							// The count fixes the length.
							for (int i = 0; i < sI1EC2898A516804E9; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "1EC2898A516804E9") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clItemState v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clItemState)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clItemState)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clItemState();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									ItemState[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "1EC2898A516804E9"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "1EC2898A516804E9") && !sr.EndFile);

						break;
					}
					// Field GameData+Books. [List<clBookType>]
					case "25B2C6B8A049C28A":
					{
						// Books list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "09B2833B86E6AC5B")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI25B2C6B8A049C28A);
							// Init List
							Books = new List<clBookType>(new clBookType[sI25B2C6B8A049C28A]);

							// An unparsable count gives an empty list.
							for (int i = 0; i < sI25B2C6B8A049C28A; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "25B2C6B8A049C28A") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clBookType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clBookType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clBookType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clBookType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Books[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "25B2C6B8A049C28A"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "25B2C6B8A049C28A") && !sr.EndFile);

						break;
					}
					// Field GameData+StartingEquipment. [List<clLoot>]
					case "7BB6987F69044A68":
					{
						// StartingEquipment holds clLoot items.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "7642E4A590E88E28")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI7BB6987F69044A68);
							// Init List
							StartingEquipment = new List<clLoot>(new clLoot[sI7BB6987F69044A68]);

							// The count fixes the length.
							for (int i = 0; i < sI7BB6987F69044A68; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "7BB6987F69044A68") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clLoot v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clLoot)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clLoot)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clLoot();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									StartingEquipment[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "7BB6987F69044A68"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "7BB6987F69044A68") && !sr.EndFile);

						break;
					}
					// Field GameData+EquipmentSlots. [List<clEquipmentSlot>]
					case "7A60DE3D69041C86":
					{
						// EquipmentSlots list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "7660DDE67E0417DD")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI7A60DE3D69041C86);
							// Init List
							EquipmentSlots = new List<clEquipmentSlot>(new clEquipmentSlot[sI7A60DE3D69041C86]);

							// An early end leaves null slots.
							for (int i = 0; i < sI7A60DE3D69041C86; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "7A60DE3D69041C86") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clEquipmentSlot v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clEquipmentSlot)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clEquipmentSlot)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clEquipmentSlot();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									EquipmentSlots[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "7A60DE3D69041C86"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "7A60DE3D69041C86") && !sr.EndFile);

						break;
					}
					// Field GameData+Loot. [List<clLootTable>]
					case "32F4341531079A38":
					{
						// Loot holds clLootTable items.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "5AF433C867048CA9")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI32F4341531079A38);
							// Init List
							Loot = new List<clLootTable>(new clLootTable[sI32F4341531079A38]);

							// The count fixes the length.
							for (int i = 0; i < sI32F4341531079A38; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "32F4341531079A38") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clLootTable v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clLootTable)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clLootTable)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clLootTable();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Loot[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "32F4341531079A38"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "32F4341531079A38") && !sr.EndFile);

						break;
					}
					// Field GameData+Biomes. [List<clBiomeType>]
					case "0A02866585145DEB":
					{
						// Biomes list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "6E8284C56B024469")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI0A02866585145DEB);
							// Init List
							Biomes = new List<clBiomeType>(new clBiomeType[sI0A02866585145DEB]);

							// An unparsable count gives an empty list.
							for (int i = 0; i < sI0A02866585145DEB; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "0A02866585145DEB") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clBiomeType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clBiomeType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clBiomeType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clBiomeType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Biomes[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "0A02866585145DEB"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "0A02866585145DEB") && !sr.EndFile);

						break;
					}
					// Field GameData+LocationTypes. [List<clLocationType>]
					case "63025A2CF5B0406B":
					{
						// LocationTypes list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "698232FE4B383F9F")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI63025A2CF5B0406B);
							// Init List
							LocationTypes = new List<clLocationType>(new clLocationType[sI63025A2CF5B0406B]);

							// The count fixes the length.
							for (int i = 0; i < sI63025A2CF5B0406B; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "63025A2CF5B0406B") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clLocationType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clLocationType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clLocationType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clLocationType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									LocationTypes[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "63025A2CF5B0406B"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "63025A2CF5B0406B") && !sr.EndFile);

						break;
					}
					// Field GameData+Reputation. [List<clReputation>]
					case "11C289679DBC4E92":
					{
						// Reputation list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "67428580189F5142")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI11C289679DBC4E92);
							// Init List
							Reputation = new List<clReputation>(new clReputation[sI11C289679DBC4E92]);

							// An early end leaves null slots.
							for (int i = 0; i < sI11C289679DBC4E92; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "11C289679DBC4E92") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clReputation v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clReputation)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clReputation)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clReputation();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Reputation[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "11C289679DBC4E92"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "11C289679DBC4E92") && !sr.EndFile);

						break;
					}
					// Field GameData+Creatures. [List<CreatureType>]
					case "04428664B6CC1525":
					{
						// Creatures holds CreatureType items.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "124284C64C3CFB62")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI04428664B6CC1525);
							// Init List
							Creatures = new List<CreatureType>(new CreatureType[sI04428664B6CC1525]);

							// The count fixes the length.
							for (int i = 0; i < sI04428664B6CC1525; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "04428664B6CC1525") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									CreatureType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (CreatureType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (CreatureType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new CreatureType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Creatures[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "04428664B6CC1525"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "04428664B6CC1525") && !sr.EndFile);

						break;
					}
					// Field GameData+MapNames. [List<clMapName>]
					case "6D02B63F6168F546":
					{
						// MapNames list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "4002B63F263FDC9D")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI6D02B63F6168F546);
							// Init List
							MapNames = new List<clMapName>(new clMapName[sI6D02B63F6168F546]);

							// An unparsable count gives an empty list.
							for (int i = 0; i < sI6D02B63F6168F546; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "6D02B63F6168F546") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clMapName v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clMapName)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clMapName)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clMapName();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									MapNames[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "6D02B63F6168F546"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "6D02B63F6168F546") && !sr.EndFile);

						break;
					}
					// Field GameData+LocationGroups. [List<clLocationGroup>]
					case "1DC9397A8C089B2D":
					{
						// LocationGroups list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "0FC938FB4C08938F")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI1DC9397A8C089B2D);
							// Init List
							LocationGroups = new List<clLocationGroup>(new clLocationGroup[sI1DC9397A8C089B2D]);

							// The count fixes the length.
							for (int i = 0; i < sI1DC9397A8C089B2D; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "1DC9397A8C089B2D") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clLocationGroup v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clLocationGroup)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clLocationGroup)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clLocationGroup();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									LocationGroups[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "1DC9397A8C089B2D"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "1DC9397A8C089B2D") && !sr.EndFile);

						break;
					}
					// Field GameData+CreatureGroups. [List<clCreatureGroup>]
					case "56071DFD6E03B7A0":
					{
						// CreatureGroups list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "57071D550203B048")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI56071DFD6E03B7A0);
							// Init List
							CreatureGroups = new List<clCreatureGroup>(new clCreatureGroup[sI56071DFD6E03B7A0]);

							// An early end leaves null slots.
							for (int i = 0; i < sI56071DFD6E03B7A0; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "56071DFD6E03B7A0") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clCreatureGroup v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clCreatureGroup)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clCreatureGroup)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clCreatureGroup();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									CreatureGroups[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "56071DFD6E03B7A0"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "56071DFD6E03B7A0") && !sr.EndFile);

						break;
					}
					// Field GameData+EnemyGroups. [List<clEnemyGroup>]
					case "1B5789EDE006D48D":
					{
						// EnemyGroups list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "4B5789372A041324")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI1B5789EDE006D48D);
							// Init List
							EnemyGroups = new List<clEnemyGroup>(new clEnemyGroup[sI1B5789EDE006D48D]);

							// The count fixes the length.
							for (int i = 0; i < sI1B5789EDE006D48D; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "1B5789EDE006D48D") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clEnemyGroup v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clEnemyGroup)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clEnemyGroup)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clEnemyGroup();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									EnemyGroups[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "1B5789EDE006D48D"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "1B5789EDE006D48D") && !sr.EndFile);

						break;
					}
					// Field GameData+MapEvents. [List<EventType>]
					case "771D6F4595059161":
					{
						// MapEvents holds EventType items, a different class from the clEventType
						// items of Events.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "271D6EB2FA0579C4")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI771D6F4595059161);
							// Init List
							MapEvents = new List<EventType>(new EventType[sI771D6F4595059161]);

							// An unparsable count gives an empty list.
							for (int i = 0; i < sI771D6F4595059161; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "771D6F4595059161") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									EventType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (EventType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (EventType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new EventType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									MapEvents[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "771D6F4595059161"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "771D6F4595059161") && !sr.EndFile);

						break;
					}
					// Field GameData+Rooms. [List<clRoomType>]
					case "14C2E86442B44134":
					{
						// Rooms list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "1702E86390C05944")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI14C2E86442B44134);
							// Init List
							Rooms = new List<clRoomType>(new clRoomType[sI14C2E86442B44134]);

							// The count fixes the length.
							for (int i = 0; i < sI14C2E86442B44134; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "14C2E86442B44134") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clRoomType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clRoomType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clRoomType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clRoomType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Rooms[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "14C2E86442B44134"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "14C2E86442B44134") && !sr.EndFile);

						break;
					}
					// Field GameData+Tasks. [List<clTaskType>]
					case "4242EEAD664487D4":
					{
						// Tasks list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "0F42EEAD4DACF3C2")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI4242EEAD664487D4);
							// Init List
							Tasks = new List<clTaskType>(new clTaskType[sI4242EEAD664487D4]);

							// An early end leaves null slots.
							for (int i = 0; i < sI4242EEAD664487D4; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "4242EEAD664487D4") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clTaskType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clTaskType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clTaskType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clTaskType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Tasks[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "4242EEAD664487D4"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "4242EEAD664487D4") && !sr.EndFile);

						break;
					}
					// Field GameData+Activities. [List<clActivity>]
					case "375CB2072C04C908":
					{
						// Activities list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "3E5C8FFCC2045872")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI375CB2072C04C908);
							// Init List
							Activities = new List<clActivity>(new clActivity[sI375CB2072C04C908]);

							// The count fixes the length.
							for (int i = 0; i < sI375CB2072C04C908; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "375CB2072C04C908") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clActivity v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clActivity)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clActivity)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clActivity();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Activities[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "375CB2072C04C908"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "375CB2072C04C908") && !sr.EndFile);

						break;
					}
					// Field GameData+Abilities. [List<clAbility>]
					case "22C32060E247DA62":
					{
						// Abilities list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "5B031EB0CA8C6532")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI22C32060E247DA62);
							// Init List
							Abilities = new List<clAbility>(new clAbility[sI22C32060E247DA62]);

							// An unparsable count gives an empty list.
							for (int i = 0; i < sI22C32060E247DA62; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "22C32060E247DA62") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clAbility v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clAbility)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clAbility)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clAbility();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Abilities[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "22C32060E247DA62"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "22C32060E247DA62") && !sr.EndFile);

						break;
					}
					// Field GameData+Events. [List<clEventType>]
					case "5F431EB30000CAAB":
					{
						// Events holds clEventType items.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "06831EAA09738CE8")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI5F431EB30000CAAB);
							// Init List
							Events = new List<clEventType>(new clEventType[sI5F431EB30000CAAB]);

							// The count fixes the length.
							for (int i = 0; i < sI5F431EB30000CAAB; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "5F431EB30000CAAB") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clEventType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clEventType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clEventType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clEventType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Events[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "5F431EB30000CAAB"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "5F431EB30000CAAB") && !sr.EndFile);

						break;
					}
					// Field GameData+Parameters. [List<clParameterType>]
					case "0ABFAABB84047A95":
					{
						// Parameters holds clParameterType items, a different class from
						// StatParameters.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "07BFAA99AB047826")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI0ABFAABB84047A95);
							// Init List
							Parameters = new List<clParameterType>(new clParameterType[sI0ABFAABB84047A95]);

							// An early end leaves null slots.
							for (int i = 0; i < sI0ABFAABB84047A95; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "0ABFAABB84047A95") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clParameterType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clParameterType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clParameterType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clParameterType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Parameters[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "0ABFAABB84047A95"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "0ABFAABB84047A95") && !sr.EndFile);

						break;
					}
					// Field GameData+Spells. [List<clSpell>]
					case "290304A84D494D23":
					{
						// Spells list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "1B0304A806C0925D")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI290304A84D494D23);
							// Init List
							Spells = new List<clSpell>(new clSpell[sI290304A84D494D23]);

							// The count fixes the length.
							for (int i = 0; i < sI290304A84D494D23; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "290304A84D494D23") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clSpell v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clSpell)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clSpell)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clSpell();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Spells[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "290304A84D494D23"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "290304A84D494D23") && !sr.EndFile);

						break;
					}
					// Field GameData+Knowledge. [List<clKnowledgeType>]
					case "128229805A901C96":
					{
						// Knowledge list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "484229801F4C5319")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI128229805A901C96);
							// Init List
							Knowledge = new List<clKnowledgeType>(new clKnowledgeType[sI128229805A901C96]);

							// An unparsable count gives an empty list.
							for (int i = 0; i < sI128229805A901C96; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "128229805A901C96") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clKnowledgeType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clKnowledgeType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clKnowledgeType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clKnowledgeType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Knowledge[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "128229805A901C96"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "128229805A901C96") && !sr.EndFile);

						break;
					}
					// Field GameData+Colors. [List<clColor>]
					case "364329AE761BE8CC":
					{
						// Colors list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "42C329AD35C00617")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI364329AE761BE8CC);
							// Init List
							Colors = new List<clColor>(new clColor[sI364329AE761BE8CC]);

							// The count fixes the length.
							for (int i = 0; i < sI364329AE761BE8CC; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "364329AE761BE8CC") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clColor v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clColor)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clColor)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clColor();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									Colors[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "364329AE761BE8CC"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "364329AE761BE8CC") && !sr.EndFile);

						break;
					}
					// Field GameData+ColorTypes. [List<clColorType>]
					case "60032B539B2C9E9B":
					{
						// ColorTypes list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "00832B52BF0C241B")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI60032B539B2C9E9B);
							// Init List
							ColorTypes = new List<clColorType>(new clColorType[sI60032B539B2C9E9B]);

							// An early end leaves null slots.
							for (int i = 0; i < sI60032B539B2C9E9B; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "60032B539B2C9E9B") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clColorType v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clColorType)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clColorType)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clColorType();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									ColorTypes[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "60032B539B2C9E9B"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "60032B539B2C9E9B") && !sr.EndFile);

						break;
					}
					// Field GameData+GameEnds. [List<clGameEnd>]
					case "397C7AA2215FADE4":
					{
						// GameEnds list field.
						FSItem fsi1 = fsi;
						// Check if current record is a list of the field's type
						if(fsi1.ListType == "List" && fsi1.FieldType == "Class" && fsi1.ClassID == "517C7A102836AAA3")
						{
							// Next field is count
							fsi1 = sr.Read();

							// Get list count
							Int32.TryParse(fsi1.Value, out Int32 sI397C7AA2215FADE4);
							// Init List
							GameEnds = new List<clGameEnd>(new clGameEnd[sI397C7AA2215FADE4]);

							// The count fixes the length.
							for (int i = 0; i < sI397C7AA2215FADE4; i++)
							{
								{
									// Loaded list item field reader item
									FSItem fsi2 = sr.Read();

									// Check for correct end of list field item.
									if (fsi2.Mode == 'E' && fsi2.FieldID == "397C7AA2215FADE4") { fsi1 = fsi2; break; }

									// Fields initialisation for source parameters
									long nL = 0;
									uint nH = 0;
									clGameEnd v = null;

									// Load static referencing parameters if any
									if (!string.IsNullOrEmpty(fsi2.StaticID) && fsi2.StaticID != "0")
										long.TryParse(fsi2.StaticID, out nL);
									// The static pool has priority.
									if (nL != 0 && ClassCreator.StaticObjects.ContainsKey(nL))
										v = (clGameEnd)ClassCreator.StaticObjects[nL];
									else
									{
										// Load referencing parameters if any
										if (!string.IsNullOrEmpty(fsi2.Hash) && fsi2.Hash != "0")
											uint.TryParse(fsi2.Hash, out nH);
										if (nH != 0 && sr.Exists(nH)) v = (clGameEnd)sr.Objects[nH];
										else
										{
											// Create new object. Primitive objects doesn't create new objects
											if (fsi2.Mode != 'P')
											{
												v = new clGameEnd();
												// Registration precedes Load.
												if (nH != 0) { sr.Objects[nH] = v; }
												v.Load(sr);
											}
										}
									}
									// If static - use it
									if (nL != 0) { ClassCreator.StaticObjects[nL] = v; }

									// Value assignment
									GameEnds[i] = v;
								}
							}
						}
						// Load closing tag if exists
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "397C7AA2215FADE4"))
							do
							{
								// Skip to the end tag.
								fsi1 = sr.Read();
							}
							while ((fsi1.Mode != 'E' || fsi1.FieldID != "397C7AA2215FADE4") && !sr.EndFile);

						break;
					}

					#endregion

					// An unknown FieldID is ignored, and only its one record is consumed here.
					default:
					{
						// Pass: fields of unnecesarry type
						break;
					}
				}
			}
		}
	}
}
