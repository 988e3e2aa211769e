/*
 * Rebuilds a clCharacter's fields from a FileStringLoader stream of FSItem records, choosing what
 * to do with each record by its FieldID and filling scalars, an enum, lists, dictionaries and
 * object references. A field that spans several records starts with an opening item and closes
 * with an item whose Mode is 'E' and which carries the same FieldID. When a field's declared shape
 * or type does not match what this code expects, every record up to that end item is read and
 * thrown away. Each object entry is looked up in a fixed order: a nonzero StaticID in
 * ClassCreator.StaticObjects, then a nonzero Hash already in sr.Objects, and otherwise a new
 * instance is registered under its hash and loads itself from the same stream. Nested Load calls
 * read from this same sr, so after each one the loop carries on at whatever record that call left
 * next.
 */
using System;
using System.Collections.Generic;
namespace LogicEngine
{
	/// <summary>
	/// All the functions related to the Character.  This often merely points towards larger subclasses that handle specific sets of operations.
	/// This will usually give direct access to these subclasses.
	/// </summary>
	public partial class clCharacter : BaseObject, ISerializeBin, ILoggable
	{
		/// <summary>
		/// Reads records until the stream ends or an end item reaches this level. Only fields
		/// present in the stream are assigned, so any field not written keeps the value the object
		/// already had. Records whose FieldID matches no case leave the switch untouched, and the
		/// loop reads the next record.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			// EndFile is checked before every read, so an empty or used-up loader leaves the
			// object unchanged and returns at once.
			while (!sr.EndFile)
			{
				// The record read here is always either a field's opening or single item, or the
				// end item that stops this object.
				FSItem item = sr.Read();
				// An item with Mode 'E' read at this level ends the load whatever its FieldID. The
				// multi-record cases read through their own end items before coming back here, so
				// the first end item left over is taken as this object's end.
				if (item.Mode == 'E') break;
				// The switch has no default branch. A record with an unknown FieldID is dropped on
				// its own, and any records that follow it are read as top-level records on later
				// passes.
				switch (item.FieldID)
				{
					case "31826FA7165422C5": //ID [Long]
						// Each case copies the opening item into its own local. The list,
						// dictionary and skip paths overwrite that local as they read ahead, and
						// the final end-item test looks at whatever record it holds last.
						FSItem item_0 = item;
						// A Long scalar lives entirely in this one record. Its value is taken only
						// when FieldType is "Long", so a record written with another type is never
						// converted into ID.
						if (item.FieldType == "Long")
						{
							if (item_0.Mode == 'E' && item_0.FieldID == "31826FA7165422C5") continue;
							// No further records are read for a matched scalar; the next loop pass
							// reads the record after it.
							this.ID = item_0.AsLong();
						}
						else
						{
							if (item_0.Mode == 'E' && item_0.FieldID == "31826FA7165422C5") continue;
							// On a type mismatch, records are discarded until this field's end
							// item. If the stream runs out first, EndFile stops this loop and then
							// the outer loop as well.
							do item_0 = sr.Read(); while ((item_0.Mode != 'E' || item_0.FieldID != "31826FA7165422C5") && !sr.EndFile);
						}
						continue;
					case "1759FEC925AAF072": //AbItems [Class-Array]
						FSItem item_2 = item;
						// List shape, element type and ClassID must all match before any element
						// is read. If any one differs, control falls to the skip loop below and
						// the whole field is discarded.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69")
						{
							// The first record after the opening item holds the number of elements
							// in its Value.
							item_2 = sr.Read();
							int arr_max_1 = 0;
							// A missing or non-numeric count leaves arr_max_1 at zero. That gives
							// an empty list, and the skip loop below then reads through to the end
							// item.
							int.TryParse(item_2.Value, out arr_max_1);
							// The list is seeded from an array of arr_max_1 nulls, so its Count
							// already equals the count and the indexed store further down works. A
							// capacity-only constructor would leave Count at zero, and that
							// indexer would then throw.
							this.AbItems = new List<clAbilityItem>(new clAbilityItem[arr_max_1]);
							int arr_1 = 0;
							// At most the declared number of elements is read. For a count of 3
							// the loop fills indexes 0, 1 and 2 unless the end item comes sooner.
							while (arr_1 < arr_max_1)
							{
								item_2 = sr.Read();
								// If the end item arrives early, the loop stops and the slots not
								// yet filled stay null. For example, a count of 3 followed by only
								// 2 elements gives [a, b, null].
								if (item_2.Mode == 'E' && item_2.FieldID == "1759FEC925AAF072") break;
								// These three locals hold one element's resolution: a static id, a
								// hash that is only valid within this stream, and the resolved
								// instance. The instance stays null if nothing resolves.
								long staticref_0 = 0; uint staticref_1 = 0; clAbilityItem staticref_2 = null;
								// A StaticID that is empty or "0" is skipped. A non-numeric one
								// makes TryParse leave zero, so both cases fall through to the
								// hash lookup.
								if (!String.IsNullOrEmpty(item_2.StaticID) && item_2.StaticID != "0") Int64.TryParse(item_2.StaticID, out staticref_0);
								// An object found in the global ClassCreator.StaticObjects table
								// wins over any hash. It is used as stored, and no further records
								// are read for it here.
								if (staticref_0 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_0)) staticref_2 = (clAbilityItem)ClassCreator.StaticObjects[staticref_0];
								else
								{
									// The hash is parsed as an unsigned 32-bit number. A value
									// that is non-numeric or too large leaves staticref_1 at zero,
									// which skips the sr.Objects lookup.
									if (!String.IsNullOrEmpty(item_2.Hash) && item_2.Hash != "0") UInt32.TryParse(item_2.Hash, out staticref_1);
									// If the hash is already registered in this loader, the
									// element was built earlier in the same stream. That same
									// instance is reused, so two references in the data end up as
									// one object.
									if (staticref_1 != 0 && sr.Exists(staticref_1)) staticref_2 = (clAbilityItem)sr.Objects[staticref_1];
									else
									{
										// An item with Mode 'P' that neither lookup resolved
										// creates nothing and reads nothing more, so this slot
										// stays null.
										if (item_2.Mode != 'P')
										{
											// Reached only when the static table and the hash
											// table both missed and the item is not Mode 'P'.
											staticref_2 = new clAbilityItem();
											// The new instance is registered before its Load runs.
											// A later record in this stream with the same hash
											// then finds it, including one read during that Load
											// if that Load resolves hashes the same way. A hash of
											// zero is never registered, so such objects cannot be
											// shared.
											if (staticref_1 != 0) sr.Objects[staticref_1] = staticref_2;
											// The new object reads its own records from sr. The
											// next Read in this loop continues after whatever
											// records it consumed.
											staticref_2.Load(sr);
										}
									}
								}
								// The element is stored by index into the pre-sized list. It can
								// be null when a Mode 'P' item did not resolve.
								this.AbItems[arr_1] = staticref_2;
								arr_1++;
							}
						}
						// After an early break item_2 already holds this field's end item, so
						// nothing more needs to be read.
						if (item_2.Mode == 'E' && item_2.FieldID == "1759FEC925AAF072") continue;
						// After a full count, an empty list or a type mismatch, records are
						// dropped until this field's end item. This also consumes the end marker
						// that follows the last element, along with any elements beyond the
						// declared count.
						do item_2 = sr.Read(); while ((item_2.Mode != 'E' || item_2.FieldID != "1759FEC925AAF072") && !sr.EndFile);
						continue;
					case "096A4221C2037EBF": //Activity [Class]
						FSItem item_6 = item;
						// A single object field is read only when FieldType is "Class" and the
						// ClassID matches. The StaticID and Hash sit on the opening item itself,
						// so no count record comes before it.
						if (item.FieldType == "Class" && item.ClassID == "0F42EEAD4DACF3C2")
						{
							if (item_6.Mode == 'E' && item_6.FieldID == "096A4221C2037EBF") continue;
							long staticref_8 = 0; uint staticref_9 = 0; clTaskType staticref_10 = null;
							if (!String.IsNullOrEmpty(item_6.StaticID) && item_6.StaticID != "0") Int64.TryParse(item_6.StaticID, out staticref_8);
							// The lookup order is the same as for list elements: the static table
							// first, then this stream's hash table, then a new instance.
							if (staticref_8 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_8)) staticref_10 = (clTaskType)ClassCreator.StaticObjects[staticref_8];
							else
							{
								if (!String.IsNullOrEmpty(item_6.Hash) && item_6.Hash != "0") UInt32.TryParse(item_6.Hash, out staticref_9);
								// Reusing the registered instance keeps Activity pointing to the
								// very object that another part of this stream already loaded
								// under the same hash.
								if (staticref_9 != 0 && sr.Exists(staticref_9)) staticref_10 = (clTaskType)sr.Objects[staticref_9];
								else
								{
									// With Mode 'P' and no match, staticref_10 stays null, and the
									// assignment below clears any earlier Activity.
									if (item_6.Mode != 'P')
									{
										staticref_10 = new clTaskType();
										if (staticref_9 != 0) sr.Objects[staticref_9] = staticref_10;
										// clTaskType.Load reads its own records from sr before
										// this case returns to the outer loop.
										staticref_10.Load(sr);
									}
								}
							}
							this.Activity = staticref_10;
						}
						else
						{
							if (item_6.Mode == 'E' && item_6.FieldID == "096A4221C2037EBF") continue;
							// A wrong type or ClassID discards this field's records up to its end
							// item.
							do item_6 = sr.Read(); while ((item_6.Mode != 'E' || item_6.FieldID != "096A4221C2037EBF") && !sr.EndFile);
						}
						continue;
					case "61C7BD436FD5AFAF": //Books [Dict-Int]
						FSItem item_11 = item;
						// Dictionary fields are marked with ListType "Dict". Here the values are
						// plain ints, so no ClassID is checked.
						if (item.ListType == "Dict" && item.FieldType == "Int")
						{
							// As with lists, the record right after the opening item carries the
							// entry count in its Value.
							item_11 = sr.Read();
							int arr_max_12 = 0;
							int.TryParse(item_11.Value, out arr_max_12);
							// Here the count only sets the initial capacity. Entries are added by
							// key, so the result can hold fewer entries than the count.
							this.Books = new Dictionary<long, int>(arr_max_12);
							int arr_12 = 0;
							// The loop counts records, not distinct keys, so it still stops after
							// arr_max_12 records even when keys repeat.
							while (arr_12 < arr_max_12)
							{
								item_11 = sr.Read();
								if (item_11.Mode == 'E' && item_11.FieldID == "61C7BD436FD5AFAF") break;
								// Each record carries both the key and the value. A repeated key
								// overwrites the earlier value: keys 5 and 5 with values 1 and 2
								// leave {5: 2}, yet they still use up two of the declared entries.
								this.Books[item_11.KeyAsLong()] = item_11.AsInt();
								arr_12++;
							}
						}
						if (item_11.Mode == 'E' && item_11.FieldID == "61C7BD436FD5AFAF") continue;
						// Once the count is reached, this reads through the field's end item. With
						// a zero or unreadable count it starts straight after the count record.
						do item_11 = sr.Read(); while ((item_11.Mode != 'E' || item_11.FieldID != "61C7BD436FD5AFAF") && !sr.EndFile);
						continue;
					case "2D6A3F28B70209B9": //ChatInterval [Int]
						FSItem item_13 = item;
						// An Int scalar is read with AsInt. Any other FieldType under this ID is
						// skipped up to its end item, and ChatInterval keeps its previous value.
						if (item.FieldType == "Int")
						{
							if (item_13.Mode == 'E' && item_13.FieldID == "2D6A3F28B70209B9") continue;
							// The whole value is in this one record, so no read-ahead happens for
							// it.
							this.ChatInterval = item_13.AsInt();
						}
						else
						{
							if (item_13.Mode == 'E' && item_13.FieldID == "2D6A3F28B70209B9") continue;
							do item_13 = sr.Read(); while ((item_13.Mode != 'E' || item_13.FieldID != "2D6A3F28B70209B9") && !sr.EndFile);
						}
						continue;
					case "6653833DBC0AF407": //Comments [Class-Array]
						FSItem item_14 = item;
						// The same list pattern as AbItems: a count record, then up to that many
						// element records, each resolved before it is stored.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "6942F9B3C19F5185")
						{
							item_14 = sr.Read();
							int arr_max_15 = 0;
							int.TryParse(item_14.Value, out arr_max_15);
							// Pre-filled with nulls so that Comments[arr_15] can be assigned
							// directly. Slots whose element is never read stay null.
							this.Comments = new List<clFlavourText>(new clFlavourText[arr_max_15]);
							int arr_15 = 0;
							while (arr_15 < arr_max_15)
							{
								item_14 = sr.Read();
								if (item_14.Mode == 'E' && item_14.FieldID == "6653833DBC0AF407") break;
								long staticref_16 = 0; uint staticref_17 = 0; clFlavourText staticref_18 = null;
								if (!String.IsNullOrEmpty(item_14.StaticID) && item_14.StaticID != "0") Int64.TryParse(item_14.StaticID, out staticref_16);
								// The static-table lookup comes first, so a clFlavourText stored
								// there is shared with every other field that names the same
								// StaticID.
								if (staticref_16 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_16)) staticref_18 = (clFlavourText)ClassCreator.StaticObjects[staticref_16];
								else
								{
									if (!String.IsNullOrEmpty(item_14.Hash) && item_14.Hash != "0") UInt32.TryParse(item_14.Hash, out staticref_17);
									if (staticref_17 != 0 && sr.Exists(staticref_17)) staticref_18 = (clFlavourText)sr.Objects[staticref_17];
									else
									{
										// An unresolved Mode 'P' entry leaves a null in Comments
										// instead of an empty clFlavourText.
										if (item_14.Mode != 'P')
										{
											staticref_18 = new clFlavourText();
											if (staticref_17 != 0) sr.Objects[staticref_17] = staticref_18;
											staticref_18.Load(sr);
										}
									}
								}
								this.Comments[arr_15] = staticref_18;
								arr_15++;
							}
						}
						if (item_14.Mode == 'E' && item_14.FieldID == "6653833DBC0AF407") continue;
						// Reads through to the field's end item, so the next top-level record
						// starts cleanly.
						do item_14 = sr.Read(); while ((item_14.Mode != 'E' || item_14.FieldID != "6653833DBC0AF407") && !sr.EndFile);
						continue;
					case "3882742B6F94D927": //Conditions [Class-Array]
						FSItem item_19 = item;
						// The element type and ClassID must both match, or the whole Conditions
						// field is discarded.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "6CC2742A847FF6FA")
						{
							item_19 = sr.Read();
							int arr_max_20 = 0;
							int.TryParse(item_19.Value, out arr_max_20);
							// Conditions is built as a clList<clCondition> from an array of nulls
							// and is then filled by index, in the same way as the List fields.
							this.Conditions = new clList<clCondition>(new clCondition[arr_max_20]);
							int arr_20 = 0;
							while (arr_20 < arr_max_20)
							{
								item_19 = sr.Read();
								if (item_19.Mode == 'E' && item_19.FieldID == "3882742B6F94D927") break;
								long staticref_21 = 0; uint staticref_22 = 0; clCondition staticref_23 = null;
								if (!String.IsNullOrEmpty(item_19.StaticID) && item_19.StaticID != "0") Int64.TryParse(item_19.StaticID, out staticref_21);
								if (staticref_21 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_21)) staticref_23 = (clCondition)ClassCreator.StaticObjects[staticref_21];
								else
								{
									if (!String.IsNullOrEmpty(item_19.Hash) && item_19.Hash != "0") UInt32.TryParse(item_19.Hash, out staticref_22);
									// A condition already built under this hash earlier in the
									// stream is reused rather than loaded again.
									if (staticref_22 != 0 && sr.Exists(staticref_22)) staticref_23 = (clCondition)sr.Objects[staticref_22];
									else
									{
										if (item_19.Mode != 'P')
										{
											staticref_23 = new clCondition();
											// Registering before Load means a record with the same
											// hash that appears later in this stream resolves to
											// this condition.
											if (staticref_22 != 0) sr.Objects[staticref_22] = staticref_23;
											staticref_23.Load(sr);
										}
									}
								}
								// Each slot receives the resolved condition, or null when a Mode
								// 'P' entry matched nothing.
								this.Conditions[arr_20] = staticref_23;
								arr_20++;
							}
						}
						if (item_19.Mode == 'E' && item_19.FieldID == "3882742B6F94D927") continue;
						do item_19 = sr.Read(); while ((item_19.Mode != 'E' || item_19.FieldID != "3882742B6F94D927") && !sr.EndFile);
						continue;
					case "19C2AB4E0F84741D": //Crafts [Dict-Class]
						FSItem item_24 = item;
						// A class-valued dictionary needs ListType "Dict", FieldType "Class" and
						// the clCraft ClassID all to match.
						if (item.ListType == "Dict" && item.FieldType == "Class" && item.ClassID == "2842AB4DDBBD9295")
						{
							item_24 = sr.Read();
							int arr_max_25 = 0;
							int.TryParse(item_24.Value, out arr_max_25);
							// The count is only used as the initial capacity. Entries go in by key
							// below.
							this.Crafts = new Dictionary<long, clCraft>(arr_max_25);
							int arr_25 = 0;
							while (arr_25 < arr_max_25)
							{
								item_24 = sr.Read();
								// An early end item stops the loop, and the dictionary keeps only
								// the entries read so far.
								if (item_24.Mode == 'E' && item_24.FieldID == "19C2AB4E0F84741D") break;
								long staticref_26 = 0; uint staticref_27 = 0; clCraft staticref_28 = null;
								if (!String.IsNullOrEmpty(item_24.StaticID) && item_24.StaticID != "0") Int64.TryParse(item_24.StaticID, out staticref_26);
								// Crafts resolve through the same static table and the same
								// per-stream hash table as the list elements.
								if (staticref_26 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_26)) staticref_28 = (clCraft)ClassCreator.StaticObjects[staticref_26];
								else
								{
									if (!String.IsNullOrEmpty(item_24.Hash) && item_24.Hash != "0") UInt32.TryParse(item_24.Hash, out staticref_27);
									if (staticref_27 != 0 && sr.Exists(staticref_27)) staticref_28 = (clCraft)sr.Objects[staticref_27];
									else
									{
										// A Mode 'P' craft that did not resolve is still stored,
										// as a null value under its key.
										if (item_24.Mode != 'P')
										{
											staticref_28 = new clCraft();
											if (staticref_27 != 0) sr.Objects[staticref_27] = staticref_28;
											// clCraft.Load reads the craft's records from the
											// shared stream before the key is stored.
											staticref_28.Load(sr);
										}
									}
								}
								// One record supplies both the key and the object to resolve. A
								// duplicate key replaces the earlier craft but still counts toward
								// the declared total.
								this.Crafts[item_24.KeyAsLong()] = staticref_28;
								arr_25++;
							}
						}
						if (item_24.Mode == 'E' && item_24.FieldID == "19C2AB4E0F84741D") continue;
						// Reads through the end item of this dictionary, which also drops any
						// entries beyond the declared count.
						do item_24 = sr.Read(); while ((item_24.Mode != 'E' || item_24.FieldID != "19C2AB4E0F84741D") && !sr.EndFile);
						continue;
					case "574C50E825073851": //Dress [Class]
						FSItem item_29 = item;
						// This ClassID is the same one checked for Equipment and Items, since all
						// three hold clItem.
						if (item.FieldType == "Class" && item.ClassID == "5A8232FE469AC6D7")
						{
							if (item_29.Mode == 'E' && item_29.FieldID == "574C50E825073851") continue;
							long staticref_31 = 0; uint staticref_32 = 0; clItem staticref_33 = null;
							if (!String.IsNullOrEmpty(item_29.StaticID) && item_29.StaticID != "0") Int64.TryParse(item_29.StaticID, out staticref_31);
							// A static clItem is used as stored, so Dress can be the same instance
							// as an entry in Items or Equipment.
							if (staticref_31 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_31)) staticref_33 = (clItem)ClassCreator.StaticObjects[staticref_31];
							else
							{
								if (!String.IsNullOrEmpty(item_29.Hash) && item_29.Hash != "0") UInt32.TryParse(item_29.Hash, out staticref_32);
								if (staticref_32 != 0 && sr.Exists(staticref_32)) staticref_33 = (clItem)sr.Objects[staticref_32];
								else
								{
									// With Mode 'P' and no match, nothing is loaded, and Dress is
									// set to null below.
									if (item_29.Mode != 'P')
									{
										staticref_33 = new clItem();
										if (staticref_32 != 0) sr.Objects[staticref_32] = staticref_33;
										staticref_33.Load(sr);
									}
								}
							}
							// Dress is overwritten even when resolution produced null.
							this.Dress = staticref_33;
						}
						else
						{
							if (item_29.Mode == 'E' && item_29.FieldID == "574C50E825073851") continue;
							// A mismatched shape discards records up to this field's end item and
							// leaves Dress unchanged.
							do item_29 = sr.Read(); while ((item_29.Mode != 'E' || item_29.FieldID != "574C50E825073851") && !sr.EndFile);
						}
						continue;
					case "1102B18D4950736F": //Energy [Int]
						FSItem item_34 = item;
						// The Int is converted from this single record by AsInt. Other FieldTypes
						// skip the field.
						if (item.FieldType == "Int")
						{
							if (item_34.Mode == 'E' && item_34.FieldID == "1102B18D4950736F") continue;
							// Stored exactly as read. Nothing here compares Energy with MaxEnergy.
							this.Energy = item_34.AsInt();
						}
						else
						{
							if (item_34.Mode == 'E' && item_34.FieldID == "1102B18D4950736F") continue;
							do item_34 = sr.Read(); while ((item_34.Mode != 'E' || item_34.FieldID != "1102B18D4950736F") && !sr.EndFile);
						}
						continue;
					case "12AD24FEDB011A44": //Equipment [Dict-Class]
						FSItem item_35 = item;
						// Equipment is a clItem dictionary keyed by long, and it uses the same
						// ClassID check as Dress and Items.
						if (item.ListType == "Dict" && item.FieldType == "Class" && item.ClassID == "5A8232FE469AC6D7")
						{
							item_35 = sr.Read();
							int arr_max_36 = 0;
							int.TryParse(item_35.Value, out arr_max_36);
							// The initial capacity comes from the count record. Entries are keyed
							// by KeyAsLong below.
							this.Equipment = new Dictionary<long, clItem>(arr_max_36);
							int arr_36 = 0;
							while (arr_36 < arr_max_36)
							{
								item_35 = sr.Read();
								if (item_35.Mode == 'E' && item_35.FieldID == "12AD24FEDB011A44") break;
								long staticref_37 = 0; uint staticref_38 = 0; clItem staticref_39 = null;
								if (!String.IsNullOrEmpty(item_35.StaticID) && item_35.StaticID != "0") Int64.TryParse(item_35.StaticID, out staticref_37);
								// The lookup order is the same as for other class entries, so an
								// Equipment value can be the same object as one in Items when
								// their records share a StaticID or Hash.
								if (staticref_37 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_37)) staticref_39 = (clItem)ClassCreator.StaticObjects[staticref_37];
								else
								{
									if (!String.IsNullOrEmpty(item_35.Hash) && item_35.Hash != "0") UInt32.TryParse(item_35.Hash, out staticref_38);
									if (staticref_38 != 0 && sr.Exists(staticref_38)) staticref_39 = (clItem)sr.Objects[staticref_38];
									else
									{
										if (item_35.Mode != 'P')
										{
											staticref_39 = new clItem();
											// Registering the new clItem under its hash lets a
											// later Items or Dress record in this stream with the
											// same hash reuse it.
											if (staticref_38 != 0) sr.Objects[staticref_38] = staticref_39;
											staticref_39.Load(sr);
										}
									}
								}
								// Duplicate keys overwrite earlier ones, and a null value is
								// stored when a Mode 'P' entry did not resolve.
								this.Equipment[item_35.KeyAsLong()] = staticref_39;
								arr_36++;
							}
						}
						if (item_35.Mode == 'E' && item_35.FieldID == "12AD24FEDB011A44") continue;
						// Reads through the field's end item, or through everything up to it after
						// a shape mismatch.
						do item_35 = sr.Read(); while ((item_35.Mode != 'E' || item_35.FieldID != "12AD24FEDB011A44") && !sr.EndFile);
						continue;
					case "050329A865D1D1BB": //Face [Class]
						FSItem item_40 = item;
						// Face is read only when FieldType is "Class" and the ClassID matches. The
						// object reference sits on the opening item.
						if (item.FieldType == "Class" && item.ClassID == "05C329AE7F694A96")
						{
							if (item_40.Mode == 'E' && item_40.FieldID == "050329A865D1D1BB") continue;
							long staticref_42 = 0; uint staticref_43 = 0; clFace staticref_44 = null;
							if (!String.IsNullOrEmpty(item_40.StaticID) && item_40.StaticID != "0") Int64.TryParse(item_40.StaticID, out staticref_42);
							if (staticref_42 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_42)) staticref_44 = (clFace)ClassCreator.StaticObjects[staticref_42];
							else
							{
								if (!String.IsNullOrEmpty(item_40.Hash) && item_40.Hash != "0") UInt32.TryParse(item_40.Hash, out staticref_43);
								// A clFace registered earlier in this stream under the same hash
								// is reused rather than loaded again.
								if (staticref_43 != 0 && sr.Exists(staticref_43)) staticref_44 = (clFace)sr.Objects[staticref_43];
								else
								{
									if (item_40.Mode != 'P')
									{
										staticref_44 = new clFace();
										if (staticref_43 != 0) sr.Objects[staticref_43] = staticref_44;
										// The new face consumes its own records from sr before
										// Face is assigned.
										staticref_44.Load(sr);
									}
								}
							}
							// Face becomes null if a Mode 'P' item resolved to nothing.
							this.Face = staticref_44;
						}
						else
						{
							if (item_40.Mode == 'E' && item_40.FieldID == "050329A865D1D1BB") continue;
							do item_40 = sr.Read(); while ((item_40.Mode != 'E' || item_40.FieldID != "050329A865D1D1BB") && !sr.EndFile);
						}
						continue;
					case "62024785704F13D8": //Gender [Class]
						FSItem item_45 = item;
						// Gender is a single class reference checked by FieldType and ClassID, and
						// it follows the same lookup order as the other class fields.
						if (item.FieldType == "Class" && item.ClassID == "718233004D871C5D")
						{
							if (item_45.Mode == 'E' && item_45.FieldID == "62024785704F13D8") continue;
							long staticref_47 = 0; uint staticref_48 = 0; clGender staticref_49 = null;
							if (!String.IsNullOrEmpty(item_45.StaticID) && item_45.StaticID != "0") Int64.TryParse(item_45.StaticID, out staticref_47);
							// The static table takes priority, so Gender usually points to a
							// shared instance when the record carries a known StaticID.
							if (staticref_47 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_47)) staticref_49 = (clGender)ClassCreator.StaticObjects[staticref_47];
							else
							{
								if (!String.IsNullOrEmpty(item_45.Hash) && item_45.Hash != "0") UInt32.TryParse(item_45.Hash, out staticref_48);
								if (staticref_48 != 0 && sr.Exists(staticref_48)) staticref_49 = (clGender)sr.Objects[staticref_48];
								else
								{
									if (item_45.Mode != 'P')
									{
										staticref_49 = new clGender();
										if (staticref_48 != 0) sr.Objects[staticref_48] = staticref_49;
										// If neither table has the gender, a new clGender is built
										// and filled from the stream.
										staticref_49.Load(sr);
									}
								}
							}
							// The assignment happens even when the result is null.
							this.Gender = staticref_49;
						}
						else
						{
							if (item_45.Mode == 'E' && item_45.FieldID == "62024785704F13D8") continue;
							do item_45 = sr.Read(); while ((item_45.Mode != 'E' || item_45.FieldID != "62024785704F13D8") && !sr.EndFile);
						}
						continue;
					case "626C876FB104A947": //HasRoom [Bool]
						FSItem item_50 = item;
						// Bool scalars are converted with AsBool from this single record. Other
						// FieldTypes are skipped up to the end item.
						if (item.FieldType == "Bool")
						{
							if (item_50.Mode == 'E' && item_50.FieldID == "626C876FB104A947") continue;
							// HasRoom keeps its earlier value whenever this field is missing or
							// has the wrong type.
							this.HasRoom = item_50.AsBool();
						}
						else
						{
							if (item_50.Mode == 'E' && item_50.FieldID == "626C876FB104A947") continue;
							do item_50 = sr.Read(); while ((item_50.Mode != 'E' || item_50.FieldID != "626C876FB104A947") && !sr.EndFile);
						}
						continue;
					case "7EC3A8157F048B43": //HealingStatus [Enum-eHealingStatus]
						FSItem item_51 = item;
						// The enum is matched by FieldType "Enum" together with a ClassID for
						// eHealingStatus.
						if (item.FieldType == "Enum" && item.ClassID == "3FC3A6DA16048592")
						{
							if (item_51.Mode == 'E' && item_51.FieldID == "7EC3A8157F048B43") continue;
							// The result is None only when Value is empty. When Enum.TryParse
							// fails, it resets the out value to the enum's default of zero, which
							// is not necessarily None.
							eHealingStatus staticref_52 = eHealingStatus.None;
							// This overload of Enum.TryParse is case-sensitive, and it also
							// accepts numeric strings, including numbers that match no defined
							// member.
							if (!String.IsNullOrEmpty(item_51.Value)) Enum.TryParse<eHealingStatus>(item_51.Value, out staticref_52);
							// HealingStatus is assigned even when parsing failed, so a bad value
							// replaces any earlier status.
							this.HealingStatus = staticref_52;
						}
						else
						{
							if (item_51.Mode == 'E' && item_51.FieldID == "7EC3A8157F048B43") continue;
							do item_51 = sr.Read(); while ((item_51.Mode != 'E' || item_51.FieldID != "7EC3A8157F048B43") && !sr.EndFile);
						}
						continue;
					case "23B924F21904CAA9": //HealthHistory [Class-Array]
						FSItem item_53 = item;
						// HealthHistory needs list shape, FieldType "Class" and the clHealthItem
						// ClassID to match. Otherwise the field is skipped.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "23C3BE52CB06B171")
						{
							item_53 = sr.Read();
							int arr_max_54 = 0;
							int.TryParse(item_53.Value, out arr_max_54);
							// This is built as a clList<clHealthItem> from an array of nulls, so
							// each slot can be set by index below.
							this.HealthHistory = new clList<clHealthItem>(new clHealthItem[arr_max_54]);
							int arr_54 = 0;
							while (arr_54 < arr_max_54)
							{
								item_53 = sr.Read();
								// An early end item leaves the remaining slots of HealthHistory
								// null.
								if (item_53.Mode == 'E' && item_53.FieldID == "23B924F21904CAA9") break;
								long staticref_55 = 0; uint staticref_56 = 0; clHealthItem staticref_57 = null;
								if (!String.IsNullOrEmpty(item_53.StaticID) && item_53.StaticID != "0") Int64.TryParse(item_53.StaticID, out staticref_55);
								if (staticref_55 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_55)) staticref_57 = (clHealthItem)ClassCreator.StaticObjects[staticref_55];
								else
								{
									if (!String.IsNullOrEmpty(item_53.Hash) && item_53.Hash != "0") UInt32.TryParse(item_53.Hash, out staticref_56);
									// Health items registered earlier in this stream under the
									// same hash are reused.
									if (staticref_56 != 0 && sr.Exists(staticref_56)) staticref_57 = (clHealthItem)sr.Objects[staticref_56];
									else
									{
										if (item_53.Mode != 'P')
										{
											staticref_57 = new clHealthItem();
											if (staticref_56 != 0) sr.Objects[staticref_56] = staticref_57;
											staticref_57.Load(sr);
										}
									}
								}
								// Each slot holds the resolved health item, or null.
								this.HealthHistory[arr_54] = staticref_57;
								arr_54++;
							}
						}
						if (item_53.Mode == 'E' && item_53.FieldID == "23B924F21904CAA9") continue;
						// Reads to this field's end item whatever the state of the element loop.
						do item_53 = sr.Read(); while ((item_53.Mode != 'E' || item_53.FieldID != "23B924F21904CAA9") && !sr.EndFile);
						continue;
					case "6EC2FE78495832ED": //History [Class-Array]
						FSItem item_58 = item;
						// History is a list of clCharacterHistory, and all three type checks must
						// match.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "6CC2FE7811CB4E34")
						{
							item_58 = sr.Read();
							int arr_max_59 = 0;
							int.TryParse(item_58.Value, out arr_max_59);
							// Seeded with nulls so that History[arr_59] can be assigned without
							// growing the list.
							this.History = new List<clCharacterHistory>(new clCharacterHistory[arr_max_59]);
							int arr_59 = 0;
							while (arr_59 < arr_max_59)
							{
								item_58 = sr.Read();
								if (item_58.Mode == 'E' && item_58.FieldID == "6EC2FE78495832ED") break;
								long staticref_60 = 0; uint staticref_61 = 0; clCharacterHistory staticref_62 = null;
								if (!String.IsNullOrEmpty(item_58.StaticID) && item_58.StaticID != "0") Int64.TryParse(item_58.StaticID, out staticref_60);
								// Static-table matches are shared and are not loaded again from
								// this stream.
								if (staticref_60 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_60)) staticref_62 = (clCharacterHistory)ClassCreator.StaticObjects[staticref_60];
								else
								{
									if (!String.IsNullOrEmpty(item_58.Hash) && item_58.Hash != "0") UInt32.TryParse(item_58.Hash, out staticref_61);
									if (staticref_61 != 0 && sr.Exists(staticref_61)) staticref_62 = (clCharacterHistory)sr.Objects[staticref_61];
									else
									{
										// An unresolved Mode 'P' entry leaves History[arr_59] as
										// null.
										if (item_58.Mode != 'P')
										{
											staticref_62 = new clCharacterHistory();
											if (staticref_61 != 0) sr.Objects[staticref_61] = staticref_62;
											staticref_62.Load(sr);
										}
									}
								}
								this.History[arr_59] = staticref_62;
								arr_59++;
							}
						}
						if (item_58.Mode == 'E' && item_58.FieldID == "6EC2FE78495832ED") continue;
						// Extra or trailing records are discarded up to this field's end item.
						do item_58 = sr.Read(); while ((item_58.Mode != 'E' || item_58.FieldID != "6EC2FE78495832ED") && !sr.EndFile);
						continue;
					case "42C2FDB70F2D7228": //HomeLocation [Class]
						FSItem item_63 = item;
						// This uses the same ClassID as TravelLocation. Both fields can end up
						// pointing to one clLocation when their records share a StaticID or Hash.
						if (item.FieldType == "Class" && item.ClassID == "724232FE4F1345B8")
						{
							if (item_63.Mode == 'E' && item_63.FieldID == "42C2FDB70F2D7228") continue;
							long staticref_65 = 0; uint staticref_66 = 0; clLocation staticref_67 = null;
							if (!String.IsNullOrEmpty(item_63.StaticID) && item_63.StaticID != "0") Int64.TryParse(item_63.StaticID, out staticref_65);
							if (staticref_65 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_65)) staticref_67 = (clLocation)ClassCreator.StaticObjects[staticref_65];
							else
							{
								if (!String.IsNullOrEmpty(item_63.Hash) && item_63.Hash != "0") UInt32.TryParse(item_63.Hash, out staticref_66);
								// A clLocation already loaded earlier in this stream under this
								// hash is reused for HomeLocation.
								if (staticref_66 != 0 && sr.Exists(staticref_66)) staticref_67 = (clLocation)sr.Objects[staticref_66];
								else
								{
									if (item_63.Mode != 'P')
									{
										staticref_67 = new clLocation();
										// Registering before Load lets a later TravelLocation
										// record with the same hash pick up this instance.
										if (staticref_66 != 0) sr.Objects[staticref_66] = staticref_67;
										staticref_67.Load(sr);
									}
								}
							}
							// HomeLocation is set to null if a Mode 'P' item resolved to nothing.
							this.HomeLocation = staticref_67;
						}
						else
						{
							if (item_63.Mode == 'E' && item_63.FieldID == "42C2FDB70F2D7228") continue;
							do item_63 = sr.Read(); while ((item_63.Mode != 'E' || item_63.FieldID != "42C2FDB70F2D7228") && !sr.EndFile);
						}
						continue;
					case "65C28C8F595ED617": //HP [Int]
						FSItem item_68 = item;
						// HP is an Int scalar taken from this single record.
						if (item.FieldType == "Int")
						{
							if (item_68.Mode == 'E' && item_68.FieldID == "65C28C8F595ED617") continue;
							// It is stored as read. No range checks are applied here.
							this.HP = item_68.AsInt();
						}
						else
						{
							if (item_68.Mode == 'E' && item_68.FieldID == "65C28C8F595ED617") continue;
							do item_68 = sr.Read(); while ((item_68.Mode != 'E' || item_68.FieldID != "65C28C8F595ED617") && !sr.EndFile);
						}
						continue;
					case "1502B252B7E417C0": //Hunger [Int]
						FSItem item_69 = item;
						// Hunger is read with AsInt when FieldType is "Int". Otherwise its records
						// are skipped.
						if (item.FieldType == "Int")
						{
							if (item_69.Mode == 'E' && item_69.FieldID == "1502B252B7E417C0") continue;
							this.Hunger = item_69.AsInt();
						}
						else
						{
							if (item_69.Mode == 'E' && item_69.FieldID == "1502B252B7E417C0") continue;
							do item_69 = sr.Read(); while ((item_69.Mode != 'E' || item_69.FieldID != "1502B252B7E417C0") && !sr.EndFile);
						}
						continue;
					case "2BAD23BC5D010AD7": //ItemEffects [Class-Array]
						FSItem item_70 = item;
						// ItemEffects follows the same count-then-elements list pattern and needs
						// all three type checks to match.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "6FAD22C69A01047B")
						{
							item_70 = sr.Read();
							int arr_max_71 = 0;
							int.TryParse(item_70.Value, out arr_max_71);
							// Pre-filled with nulls so that element assignment by index works.
							this.ItemEffects = new List<clItemEffect>(new clItemEffect[arr_max_71]);
							int arr_71 = 0;
							while (arr_71 < arr_max_71)
							{
								item_70 = sr.Read();
								if (item_70.Mode == 'E' && item_70.FieldID == "2BAD23BC5D010AD7") break;
								long staticref_72 = 0; uint staticref_73 = 0; clItemEffect staticref_74 = null;
								if (!String.IsNullOrEmpty(item_70.StaticID) && item_70.StaticID != "0") Int64.TryParse(item_70.StaticID, out staticref_72);
								// Static clItemEffect objects are shared with any other field that
								// names the same StaticID.
								if (staticref_72 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_72)) staticref_74 = (clItemEffect)ClassCreator.StaticObjects[staticref_72];
								else
								{
									if (!String.IsNullOrEmpty(item_70.Hash) && item_70.Hash != "0") UInt32.TryParse(item_70.Hash, out staticref_73);
									if (staticref_73 != 0 && sr.Exists(staticref_73)) staticref_74 = (clItemEffect)sr.Objects[staticref_73];
									else
									{
										if (item_70.Mode != 'P')
										{
											staticref_74 = new clItemEffect();
											if (staticref_73 != 0) sr.Objects[staticref_73] = staticref_74;
											// The new effect reads its own records before the next
											// element record is fetched.
											staticref_74.Load(sr);
										}
									}
								}
								this.ItemEffects[arr_71] = staticref_74;
								arr_71++;
							}
						}
						if (item_70.Mode == 'E' && item_70.FieldID == "2BAD23BC5D010AD7") continue;
						// Reads through to the end item of ItemEffects.
						do item_70 = sr.Read(); while ((item_70.Mode != 'E' || item_70.FieldID != "2BAD23BC5D010AD7") && !sr.EndFile);
						continue;
					case "604232FEBF33F05A": //Items [Class-Array]
						FSItem item_75 = item;
						// Items shares its ClassID with Dress and Equipment, so the same clItem
						// instances can appear in all three.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "5A8232FE469AC6D7")
						{
							item_75 = sr.Read();
							int arr_max_76 = 0;
							int.TryParse(item_75.Value, out arr_max_76);
							// The list is sized by the count record, and slots that receive no
							// element stay null.
							this.Items = new List<clItem>(new clItem[arr_max_76]);
							int arr_76 = 0;
							while (arr_76 < arr_max_76)
							{
								item_75 = sr.Read();
								if (item_75.Mode == 'E' && item_75.FieldID == "604232FEBF33F05A") break;
								long staticref_77 = 0; uint staticref_78 = 0; clItem staticref_79 = null;
								if (!String.IsNullOrEmpty(item_75.StaticID) && item_75.StaticID != "0") Int64.TryParse(item_75.StaticID, out staticref_77);
								if (staticref_77 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_77)) staticref_79 = (clItem)ClassCreator.StaticObjects[staticref_77];
								else
								{
									if (!String.IsNullOrEmpty(item_75.Hash) && item_75.Hash != "0") UInt32.TryParse(item_75.Hash, out staticref_78);
									// An item already built under this hash, perhaps for Dress or
									// Equipment earlier in the stream, is reused here.
									if (staticref_78 != 0 && sr.Exists(staticref_78)) staticref_79 = (clItem)sr.Objects[staticref_78];
									else
									{
										if (item_75.Mode != 'P')
										{
											staticref_79 = new clItem();
											if (staticref_78 != 0) sr.Objects[staticref_78] = staticref_79;
											staticref_79.Load(sr);
										}
									}
								}
								// The resolved clItem, or null, goes into its slot.
								this.Items[arr_76] = staticref_79;
								arr_76++;
							}
						}
						if (item_75.Mode == 'E' && item_75.FieldID == "604232FEBF33F05A") continue;
						// Discards records until the end item of Items.
						do item_75 = sr.Read(); while ((item_75.Mode != 'E' || item_75.FieldID != "604232FEBF33F05A") && !sr.EndFile);
						continue;
					case "7F7DDB4FB9035F3E": //KnownSpells [Class-Array]
						FSItem item_80 = item;
						// KnownSpells holds clSpell objects, while Spells further down holds
						// clSpellData. The two fields use different ClassIDs.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1B0304A806C0925D")
						{
							item_80 = sr.Read();
							int arr_max_81 = 0;
							int.TryParse(item_80.Value, out arr_max_81);
							// Seeded with nulls to match the declared count.
							this.KnownSpells = new List<clSpell>(new clSpell[arr_max_81]);
							int arr_81 = 0;
							while (arr_81 < arr_max_81)
							{
								item_80 = sr.Read();
								if (item_80.Mode == 'E' && item_80.FieldID == "7F7DDB4FB9035F3E") break;
								long staticref_82 = 0; uint staticref_83 = 0; clSpell staticref_84 = null;
								if (!String.IsNullOrEmpty(item_80.StaticID) && item_80.StaticID != "0") Int64.TryParse(item_80.StaticID, out staticref_82);
								if (staticref_82 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_82)) staticref_84 = (clSpell)ClassCreator.StaticObjects[staticref_82];
								else
								{
									if (!String.IsNullOrEmpty(item_80.Hash) && item_80.Hash != "0") UInt32.TryParse(item_80.Hash, out staticref_83);
									// A spell registered in this loader under the same hash is
									// reused rather than duplicated.
									if (staticref_83 != 0 && sr.Exists(staticref_83)) staticref_84 = (clSpell)sr.Objects[staticref_83];
									else
									{
										if (item_80.Mode != 'P')
										{
											staticref_84 = new clSpell();
											if (staticref_83 != 0) sr.Objects[staticref_83] = staticref_84;
											staticref_84.Load(sr);
										}
									}
								}
								// The slot may be null for an unresolved Mode 'P' entry.
								this.KnownSpells[arr_81] = staticref_84;
								arr_81++;
							}
						}
						if (item_80.Mode == 'E' && item_80.FieldID == "7F7DDB4FB9035F3E") continue;
						do item_80 = sr.Read(); while ((item_80.Mode != 'E' || item_80.FieldID != "7F7DDB4FB9035F3E") && !sr.EndFile);
						continue;
					case "33C2B18D9C1424F1": //MaxEnergy [Int]
						FSItem item_85 = item;
						// MaxEnergy is an Int scalar read from this single record.
						if (item.FieldType == "Int")
						{
							if (item_85.Mode == 'E' && item_85.FieldID == "33C2B18D9C1424F1") continue;
							// Stored exactly as read, with no comparison against Energy.
							this.MaxEnergy = item_85.AsInt();
						}
						else
						{
							if (item_85.Mode == 'E' && item_85.FieldID == "33C2B18D9C1424F1") continue;
							do item_85 = sr.Read(); while ((item_85.Mode != 'E' || item_85.FieldID != "33C2B18D9C1424F1") && !sr.EndFile);
						}
						continue;
					case "46C22725F7643280": //Name [String]
						FSItem item_86 = item;
						// Strings are taken with AsString when FieldType is "String". Any other
						// type skips the field and leaves Name unchanged.
						if (item.FieldType == "String")
						{
							if (item_86.Mode == 'E' && item_86.FieldID == "46C22725F7643280") continue;
							// The string comes from this one record, and no read-ahead happens.
							this.Name = item_86.AsString();
						}
						else
						{
							if (item_86.Mode == 'E' && item_86.FieldID == "46C22725F7643280") continue;
							do item_86 = sr.Read(); while ((item_86.Mode != 'E' || item_86.FieldID != "46C22725F7643280") && !sr.EndFile);
						}
						continue;
					case "57022725FC91992F": //NickName [String]
						FSItem item_87 = item;
						// NickName is read the same way as Name, independently of it.
						if (item.FieldType == "String")
						{
							if (item_87.Mode == 'E' && item_87.FieldID == "57022725FC91992F") continue;
							this.NickName = item_87.AsString();
						}
						else
						{
							if (item_87.Mode == 'E' && item_87.FieldID == "57022725FC91992F") continue;
							do item_87 = sr.Read(); while ((item_87.Mode != 'E' || item_87.FieldID != "57022725FC91992F") && !sr.EndFile);
						}
						continue;
					case "6D82653BF65115F5": //Origin [Class-Array]
						FSItem item_88 = item;
						// Origin is a list of clOrigin objects, and all three type checks must
						// match.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "42826470C4FB91DA")
						{
							item_88 = sr.Read();
							int arr_max_89 = 0;
							int.TryParse(item_88.Value, out arr_max_89);
							// Pre-sized with nulls so that Origin[arr_89] can be assigned
							// directly.
							this.Origin = new List<clOrigin>(new clOrigin[arr_max_89]);
							int arr_89 = 0;
							while (arr_89 < arr_max_89)
							{
								item_88 = sr.Read();
								if (item_88.Mode == 'E' && item_88.FieldID == "6D82653BF65115F5") break;
								long staticref_90 = 0; uint staticref_91 = 0; clOrigin staticref_92 = null;
								if (!String.IsNullOrEmpty(item_88.StaticID) && item_88.StaticID != "0") Int64.TryParse(item_88.StaticID, out staticref_90);
								if (staticref_90 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_90)) staticref_92 = (clOrigin)ClassCreator.StaticObjects[staticref_90];
								else
								{
									if (!String.IsNullOrEmpty(item_88.Hash) && item_88.Hash != "0") UInt32.TryParse(item_88.Hash, out staticref_91);
									// Origins built earlier in this stream under the same hash are
									// shared.
									if (staticref_91 != 0 && sr.Exists(staticref_91)) staticref_92 = (clOrigin)sr.Objects[staticref_91];
									else
									{
										if (item_88.Mode != 'P')
										{
											staticref_92 = new clOrigin();
											if (staticref_91 != 0) sr.Objects[staticref_91] = staticref_92;
											staticref_92.Load(sr);
										}
									}
								}
								// Each slot gets the resolved origin, or null.
								this.Origin[arr_89] = staticref_92;
								arr_89++;
							}
						}
						if (item_88.Mode == 'E' && item_88.FieldID == "6D82653BF65115F5") continue;
						do item_88 = sr.Read(); while ((item_88.Mode != 'E' || item_88.FieldID != "6D82653BF65115F5") && !sr.EndFile);
						continue;
					case "298227E781C00B80": //Perks [Class-Array]
						FSItem item_93 = item;
						// Perks follows the list pattern with the clPerk ClassID.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "15C227E73E7AF299")
						{
							item_93 = sr.Read();
							int arr_max_94 = 0;
							int.TryParse(item_93.Value, out arr_max_94);
							// Filled by index into a list already holding arr_max_94 nulls.
							this.Perks = new List<clPerk>(new clPerk[arr_max_94]);
							int arr_94 = 0;
							while (arr_94 < arr_max_94)
							{
								item_93 = sr.Read();
								if (item_93.Mode == 'E' && item_93.FieldID == "298227E781C00B80") break;
								long staticref_95 = 0; uint staticref_96 = 0; clPerk staticref_97 = null;
								if (!String.IsNullOrEmpty(item_93.StaticID) && item_93.StaticID != "0") Int64.TryParse(item_93.StaticID, out staticref_95);
								// The static table is checked before this stream's hash table.
								if (staticref_95 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_95)) staticref_97 = (clPerk)ClassCreator.StaticObjects[staticref_95];
								else
								{
									if (!String.IsNullOrEmpty(item_93.Hash) && item_93.Hash != "0") UInt32.TryParse(item_93.Hash, out staticref_96);
									if (staticref_96 != 0 && sr.Exists(staticref_96)) staticref_97 = (clPerk)sr.Objects[staticref_96];
									else
									{
										if (item_93.Mode != 'P')
										{
											staticref_97 = new clPerk();
											if (staticref_96 != 0) sr.Objects[staticref_96] = staticref_97;
											staticref_97.Load(sr);
										}
									}
								}
								// An unresolved Mode 'P' entry leaves a null perk.
								this.Perks[arr_94] = staticref_97;
								arr_94++;
							}
						}
						if (item_93.Mode == 'E' && item_93.FieldID == "298227E781C00B80") continue;
						do item_93 = sr.Read(); while ((item_93.Mode != 'E' || item_93.FieldID != "298227E781C00B80") && !sr.EndFile);
						continue;
					case "476A426DB703810A": //Quest [Class]
						FSItem item_98 = item;
						// Quest is a single clQuest reference carried on the opening item.
						if (item.FieldType == "Class" && item.ClassID == "38022CB4D9D41B38")
						{
							if (item_98.Mode == 'E' && item_98.FieldID == "476A426DB703810A") continue;
							long staticref_100 = 0; uint staticref_101 = 0; clQuest staticref_102 = null;
							if (!String.IsNullOrEmpty(item_98.StaticID) && item_98.StaticID != "0") Int64.TryParse(item_98.StaticID, out staticref_100);
							if (staticref_100 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_100)) staticref_102 = (clQuest)ClassCreator.StaticObjects[staticref_100];
							else
							{
								if (!String.IsNullOrEmpty(item_98.Hash) && item_98.Hash != "0") UInt32.TryParse(item_98.Hash, out staticref_101);
								// A quest already built under this hash in the same stream is
								// reused.
								if (staticref_101 != 0 && sr.Exists(staticref_101)) staticref_102 = (clQuest)sr.Objects[staticref_101];
								else
								{
									if (item_98.Mode != 'P')
									{
										staticref_102 = new clQuest();
										if (staticref_101 != 0) sr.Objects[staticref_101] = staticref_102;
										// A new quest loads its own records from sr.
										staticref_102.Load(sr);
									}
								}
							}
							// Quest is set even when the result is null, replacing any earlier
							// quest.
							this.Quest = staticref_102;
						}
						else
						{
							if (item_98.Mode == 'E' && item_98.FieldID == "476A426DB703810A") continue;
							do item_98 = sr.Read(); while ((item_98.Mode != 'E' || item_98.FieldID != "476A426DB703810A") && !sr.EndFile);
						}
						continue;
					case "6002920B0AEB4925": //Relations [Class-Array]
						FSItem item_103 = item;
						// Relations follows the list pattern with clRelation elements.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1D42920ABCE350CB")
						{
							item_103 = sr.Read();
							int arr_max_104 = 0;
							int.TryParse(item_103.Value, out arr_max_104);
							// Seeded with nulls so that indexed assignment works.
							this.Relations = new List<clRelation>(new clRelation[arr_max_104]);
							int arr_104 = 0;
							while (arr_104 < arr_max_104)
							{
								item_103 = sr.Read();
								if (item_103.Mode == 'E' && item_103.FieldID == "6002920B0AEB4925") break;
								long staticref_105 = 0; uint staticref_106 = 0; clRelation staticref_107 = null;
								if (!String.IsNullOrEmpty(item_103.StaticID) && item_103.StaticID != "0") Int64.TryParse(item_103.StaticID, out staticref_105);
								if (staticref_105 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_105)) staticref_107 = (clRelation)ClassCreator.StaticObjects[staticref_105];
								else
								{
									if (!String.IsNullOrEmpty(item_103.Hash) && item_103.Hash != "0") UInt32.TryParse(item_103.Hash, out staticref_106);
									// Relations registered earlier in this stream under the same
									// hash are reused.
									if (staticref_106 != 0 && sr.Exists(staticref_106)) staticref_107 = (clRelation)sr.Objects[staticref_106];
									else
									{
										if (item_103.Mode != 'P')
										{
											staticref_107 = new clRelation();
											if (staticref_106 != 0) sr.Objects[staticref_106] = staticref_107;
											staticref_107.Load(sr);
										}
									}
								}
								// The slot receives the relation, or null.
								this.Relations[arr_104] = staticref_107;
								arr_104++;
							}
						}
						if (item_103.Mode == 'E' && item_103.FieldID == "6002920B0AEB4925") continue;
						do item_103 = sr.Read(); while ((item_103.Mode != 'E' || item_103.FieldID != "6002920B0AEB4925") && !sr.EndFile);
						continue;
					case "2CC262E907F9DEF8": //Skills [Class-Array]
						FSItem item_108 = item;
						// Skills follows the list pattern with clSkill elements.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "6E0227266F5434B8")
						{
							item_108 = sr.Read();
							int arr_max_109 = 0;
							int.TryParse(item_108.Value, out arr_max_109);
							// The list has exactly arr_max_109 slots, and any that are never
							// filled stay null.
							this.Skills = new List<clSkill>(new clSkill[arr_max_109]);
							int arr_109 = 0;
							while (arr_109 < arr_max_109)
							{
								item_108 = sr.Read();
								if (item_108.Mode == 'E' && item_108.FieldID == "2CC262E907F9DEF8") break;
								long staticref_110 = 0; uint staticref_111 = 0; clSkill staticref_112 = null;
								if (!String.IsNullOrEmpty(item_108.StaticID) && item_108.StaticID != "0") Int64.TryParse(item_108.StaticID, out staticref_110);
								if (staticref_110 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_110)) staticref_112 = (clSkill)ClassCreator.StaticObjects[staticref_110];
								else
								{
									if (!String.IsNullOrEmpty(item_108.Hash) && item_108.Hash != "0") UInt32.TryParse(item_108.Hash, out staticref_111);
									// A reused instance keeps one skill object shared wherever the
									// same hash appears in this stream.
									if (staticref_111 != 0 && sr.Exists(staticref_111)) staticref_112 = (clSkill)sr.Objects[staticref_111];
									else
									{
										if (item_108.Mode != 'P')
										{
											staticref_112 = new clSkill();
											if (staticref_111 != 0) sr.Objects[staticref_111] = staticref_112;
											staticref_112.Load(sr);
										}
									}
								}
								// The resolved skill is stored by index.
								this.Skills[arr_109] = staticref_112;
								arr_109++;
							}
						}
						if (item_108.Mode == 'E' && item_108.FieldID == "2CC262E907F9DEF8") continue;
						do item_108 = sr.Read(); while ((item_108.Mode != 'E' || item_108.FieldID != "2CC262E907F9DEF8") && !sr.EndFile);
						continue;
					case "3B6B4B94468D9F50": //SleepTime [Int]
						FSItem item_113 = item;
						// SleepTime is an Int scalar from this single record.
						if (item.FieldType == "Int")
						{
							if (item_113.Mode == 'E' && item_113.FieldID == "3B6B4B94468D9F50") continue;
							this.SleepTime = item_113.AsInt();
						}
						else
						{
							if (item_113.Mode == 'E' && item_113.FieldID == "3B6B4B94468D9F50") continue;
							do item_113 = sr.Read(); while ((item_113.Mode != 'E' || item_113.FieldID != "3B6B4B94468D9F50") && !sr.EndFile);
						}
						continue;
					case "53888386E005FB12": //SleepWish [Int]
						FSItem item_114 = item;
						// SleepWish is an Int scalar and is stored without reference to SleepTime.
						if (item.FieldType == "Int")
						{
							if (item_114.Mode == 'E' && item_114.FieldID == "53888386E005FB12") continue;
							this.SleepWish = item_114.AsInt();
						}
						else
						{
							if (item_114.Mode == 'E' && item_114.FieldID == "53888386E005FB12") continue;
							do item_114 = sr.Read(); while ((item_114.Mode != 'E' || item_114.FieldID != "53888386E005FB12") && !sr.EndFile);
						}
						continue;
					case "4B0853657977E405": //Spells [Class-Array]
						FSItem item_115 = item;
						// Spells holds clSpellData objects, and all three type checks must match.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "2B01CA082701E106")
						{
							item_115 = sr.Read();
							int arr_max_116 = 0;
							int.TryParse(item_115.Value, out arr_max_116);
							// Pre-filled with nulls for indexed assignment.
							this.Spells = new List<clSpellData>(new clSpellData[arr_max_116]);
							int arr_116 = 0;
							while (arr_116 < arr_max_116)
							{
								item_115 = sr.Read();
								if (item_115.Mode == 'E' && item_115.FieldID == "4B0853657977E405") break;
								long staticref_117 = 0; uint staticref_118 = 0; clSpellData staticref_119 = null;
								if (!String.IsNullOrEmpty(item_115.StaticID) && item_115.StaticID != "0") Int64.TryParse(item_115.StaticID, out staticref_117);
								if (staticref_117 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_117)) staticref_119 = (clSpellData)ClassCreator.StaticObjects[staticref_117];
								else
								{
									if (!String.IsNullOrEmpty(item_115.Hash) && item_115.Hash != "0") UInt32.TryParse(item_115.Hash, out staticref_118);
									// Spell data registered earlier in this stream under the same
									// hash is reused.
									if (staticref_118 != 0 && sr.Exists(staticref_118)) staticref_119 = (clSpellData)sr.Objects[staticref_118];
									else
									{
										if (item_115.Mode != 'P')
										{
											staticref_119 = new clSpellData();
											if (staticref_118 != 0) sr.Objects[staticref_118] = staticref_119;
											staticref_119.Load(sr);
										}
									}
								}
								// The slot may be null for an unresolved Mode 'P' entry.
								this.Spells[arr_116] = staticref_119;
								arr_116++;
							}
						}
						if (item_115.Mode == 'E' && item_115.FieldID == "4B0853657977E405") continue;
						do item_115 = sr.Read(); while ((item_115.Mode != 'E' || item_115.FieldID != "4B0853657977E405") && !sr.EndFile);
						continue;
					case "2CC2B252A53DA7F6": //Stamina [Int]
						FSItem item_120 = item;
						// Stamina is an Int scalar read with AsInt.
						if (item.FieldType == "Int")
						{
							if (item_120.Mode == 'E' && item_120.FieldID == "2CC2B252A53DA7F6") continue;
							this.Stamina = item_120.AsInt();
						}
						else
						{
							if (item_120.Mode == 'E' && item_120.FieldID == "2CC2B252A53DA7F6") continue;
							do item_120 = sr.Read(); while ((item_120.Mode != 'E' || item_120.FieldID != "2CC2B252A53DA7F6") && !sr.EndFile);
						}
						continue;
					case "6D4262E90EBAFFA2": //Stats [Class-Array]
						FSItem item_121 = item;
						// Stats follows the list pattern with clStat elements.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "76022724B7055C4E")
						{
							item_121 = sr.Read();
							int arr_max_122 = 0;
							int.TryParse(item_121.Value, out arr_max_122);
							// The list is sized from the count record, and slots not filled stay
							// null.
							this.Stats = new List<clStat>(new clStat[arr_max_122]);
							int arr_122 = 0;
							while (arr_122 < arr_max_122)
							{
								item_121 = sr.Read();
								if (item_121.Mode == 'E' && item_121.FieldID == "6D4262E90EBAFFA2") break;
								long staticref_123 = 0; uint staticref_124 = 0; clStat staticref_125 = null;
								if (!String.IsNullOrEmpty(item_121.StaticID) && item_121.StaticID != "0") Int64.TryParse(item_121.StaticID, out staticref_123);
								if (staticref_123 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_123)) staticref_125 = (clStat)ClassCreator.StaticObjects[staticref_123];
								else
								{
									if (!String.IsNullOrEmpty(item_121.Hash) && item_121.Hash != "0") UInt32.TryParse(item_121.Hash, out staticref_124);
									// Stats already built in this stream under the same hash are
									// reused.
									if (staticref_124 != 0 && sr.Exists(staticref_124)) staticref_125 = (clStat)sr.Objects[staticref_124];
									else
									{
										if (item_121.Mode != 'P')
										{
											staticref_125 = new clStat();
											if (staticref_124 != 0) sr.Objects[staticref_124] = staticref_125;
											staticref_125.Load(sr);
										}
									}
								}
								// The resolved stat, or null, is stored at its index.
								this.Stats[arr_122] = staticref_125;
								arr_122++;
							}
						}
						if (item_121.Mode == 'E' && item_121.FieldID == "6D4262E90EBAFFA2") continue;
						do item_121 = sr.Read(); while ((item_121.Mode != 'E' || item_121.FieldID != "6D4262E90EBAFFA2") && !sr.EndFile);
						continue;
					case "5448B14124056674": //StatusLog [Class]
						FSItem item_126 = item;
						// StatusLog is a single clStatusLog reference checked by FieldType and
						// ClassID.
						if (item.FieldType == "Class" && item.ClassID == "144A11710506DA43")
						{
							if (item_126.Mode == 'E' && item_126.FieldID == "5448B14124056674") continue;
							long staticref_128 = 0; uint staticref_129 = 0; clStatusLog staticref_130 = null;
							if (!String.IsNullOrEmpty(item_126.StaticID) && item_126.StaticID != "0") Int64.TryParse(item_126.StaticID, out staticref_128);
							if (staticref_128 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_128)) staticref_130 = (clStatusLog)ClassCreator.StaticObjects[staticref_128];
							else
							{
								if (!String.IsNullOrEmpty(item_126.Hash) && item_126.Hash != "0") UInt32.TryParse(item_126.Hash, out staticref_129);
								// A status log registered in this loader under the same hash is
								// reused.
								if (staticref_129 != 0 && sr.Exists(staticref_129)) staticref_130 = (clStatusLog)sr.Objects[staticref_129];
								else
								{
									if (item_126.Mode != 'P')
									{
										staticref_130 = new clStatusLog();
										if (staticref_129 != 0) sr.Objects[staticref_129] = staticref_130;
										staticref_130.Load(sr);
									}
								}
							}
							// StatusLog becomes null if a Mode 'P' item resolved to nothing.
							this.StatusLog = staticref_130;
						}
						else
						{
							if (item_126.Mode == 'E' && item_126.FieldID == "5448B14124056674") continue;
							do item_126 = sr.Read(); while ((item_126.Mode != 'E' || item_126.FieldID != "5448B14124056674") && !sr.EndFile);
						}
						continue;
					case "3342FDB718348962": //TravelLocation [Class]
						FSItem item_131 = item;
						// This uses the same clLocation ClassID as HomeLocation, so both fields
						// can end up pointing to one object.
						if (item.FieldType == "Class" && item.ClassID == "724232FE4F1345B8")
						{
							if (item_131.Mode == 'E' && item_131.FieldID == "3342FDB718348962") continue;
							long staticref_133 = 0; uint staticref_134 = 0; clLocation staticref_135 = null;
							if (!String.IsNullOrEmpty(item_131.StaticID) && item_131.StaticID != "0") Int64.TryParse(item_131.StaticID, out staticref_133);
							if (staticref_133 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_133)) staticref_135 = (clLocation)ClassCreator.StaticObjects[staticref_133];
							else
							{
								if (!String.IsNullOrEmpty(item_131.Hash) && item_131.Hash != "0") UInt32.TryParse(item_131.Hash, out staticref_134);
								// An instance already registered for HomeLocation under the same
								// hash is returned here unchanged.
								if (staticref_134 != 0 && sr.Exists(staticref_134)) staticref_135 = (clLocation)sr.Objects[staticref_134];
								else
								{
									if (item_131.Mode != 'P')
									{
										staticref_135 = new clLocation();
										if (staticref_134 != 0) sr.Objects[staticref_134] = staticref_135;
										staticref_135.Load(sr);
									}
								}
							}
							// TravelLocation is assigned even when the result is null.
							this.TravelLocation = staticref_135;
						}
						else
						{
							if (item_131.Mode == 'E' && item_131.FieldID == "3342FDB718348962") continue;
							do item_131 = sr.Read(); while ((item_131.Mode != 'E' || item_131.FieldID != "3342FDB718348962") && !sr.EndFile);
						}
						continue;
					case "18C24788A8F827DA": //TrueName [Class]
						FSItem item_136 = item;
						// TrueName is a clCharacterName reference, separate from the Name and
						// NickName strings read above.
						if (item.FieldType == "Class" && item.ClassID == "71C2330079E4C626")
						{
							if (item_136.Mode == 'E' && item_136.FieldID == "18C24788A8F827DA") continue;
							long staticref_138 = 0; uint staticref_139 = 0; clCharacterName staticref_140 = null;
							if (!String.IsNullOrEmpty(item_136.StaticID) && item_136.StaticID != "0") Int64.TryParse(item_136.StaticID, out staticref_138);
							if (staticref_138 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_138)) staticref_140 = (clCharacterName)ClassCreator.StaticObjects[staticref_138];
							else
							{
								if (!String.IsNullOrEmpty(item_136.Hash) && item_136.Hash != "0") UInt32.TryParse(item_136.Hash, out staticref_139);
								// A character name already loaded in this stream under the same
								// hash is reused.
								if (staticref_139 != 0 && sr.Exists(staticref_139)) staticref_140 = (clCharacterName)sr.Objects[staticref_139];
								else
								{
									if (item_136.Mode != 'P')
									{
										staticref_140 = new clCharacterName();
										if (staticref_139 != 0) sr.Objects[staticref_139] = staticref_140;
										staticref_140.Load(sr);
									}
								}
							}
							// Null is possible when a Mode 'P' item is not found in either table.
							this.TrueName = staticref_140;
						}
						else
						{
							if (item_136.Mode == 'E' && item_136.FieldID == "18C24788A8F827DA") continue;
							do item_136 = sr.Read(); while ((item_136.Mode != 'E' || item_136.FieldID != "18C24788A8F827DA") && !sr.EndFile);
						}
						continue;
					case "3D8410C13509983E": //EffectSystem [Class]
						FSItem item_141 = item;
						// EffectSystem is a single class reference checked by FieldType and
						// ClassID.
						if (item.FieldType == "Class" && item.ClassID == "2E84F325960AC3E7")
						{
							if (item_141.Mode == 'E' && item_141.FieldID == "3D8410C13509983E") continue;
							long staticref_143 = 0; uint staticref_144 = 0; clEffectSystem staticref_145 = null;
							if (!String.IsNullOrEmpty(item_141.StaticID) && item_141.StaticID != "0") Int64.TryParse(item_141.StaticID, out staticref_143);
							if (staticref_143 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_143)) staticref_145 = (clEffectSystem)ClassCreator.StaticObjects[staticref_143];
							else
							{
								if (!String.IsNullOrEmpty(item_141.Hash) && item_141.Hash != "0") UInt32.TryParse(item_141.Hash, out staticref_144);
								// An effect system registered earlier in this stream under the
								// same hash is reused.
								if (staticref_144 != 0 && sr.Exists(staticref_144)) staticref_145 = (clEffectSystem)sr.Objects[staticref_144];
								else
								{
									if (item_141.Mode != 'P')
									{
										staticref_145 = new clEffectSystem();
										if (staticref_144 != 0) sr.Objects[staticref_144] = staticref_145;
										// A new effect system reads its own records from sr.
										staticref_145.Load(sr);
									}
								}
							}
							this.EffectSystem = staticref_145;
						}
						else
						{
							if (item_141.Mode == 'E' && item_141.FieldID == "3D8410C13509983E") continue;
							do item_141 = sr.Read(); while ((item_141.Mode != 'E' || item_141.FieldID != "3D8410C13509983E") && !sr.EndFile);
						}
						continue;
					case "668551FDCB10AB05": //ConditionSystem [Class]
						FSItem item_146 = item;
						// ConditionSystem is a single class reference, separate from the
						// Conditions list read earlier.
						if (item.FieldType == "Class" && item.ClassID == "44854F5D5F0FA185")
						{
							if (item_146.Mode == 'E' && item_146.FieldID == "668551FDCB10AB05") continue;
							long staticref_148 = 0; uint staticref_149 = 0; clConditionSystem staticref_150 = null;
							if (!String.IsNullOrEmpty(item_146.StaticID) && item_146.StaticID != "0") Int64.TryParse(item_146.StaticID, out staticref_148);
							if (staticref_148 != 0 && ClassCreator.StaticObjects.ContainsKey(staticref_148)) staticref_150 = (clConditionSystem)ClassCreator.StaticObjects[staticref_148];
							else
							{
								if (!String.IsNullOrEmpty(item_146.Hash) && item_146.Hash != "0") UInt32.TryParse(item_146.Hash, out staticref_149);
								// A condition system registered earlier in this stream under the
								// same hash is reused.
								if (staticref_149 != 0 && sr.Exists(staticref_149)) staticref_150 = (clConditionSystem)sr.Objects[staticref_149];
								else
								{
									if (item_146.Mode != 'P')
									{
										staticref_150 = new clConditionSystem();
										if (staticref_149 != 0) sr.Objects[staticref_149] = staticref_150;
										// A new condition system reads its records from the shared
										// stream before it is assigned.
										staticref_150.Load(sr);
									}
								}
							}
							this.ConditionSystem = staticref_150;
						}
						else
						{
							if (item_146.Mode == 'E' && item_146.FieldID == "668551FDCB10AB05") continue;
							// A mismatched shape discards records through this field's end item,
							// and the outer loop then reads the next top-level record.
							do item_146 = sr.Read(); while ((item_146.Mode != 'E' || item_146.FieldID != "668551FDCB10AB05") && !sr.EndFile);
						}
						continue;
				}
			}
		}
	}
}
