/*
 * Writes a clCharacter into a FileStringSaver as a flat stream of FSItem records. An 'O' record
 * opens the character or a collection, 'P' records carry single values or references, and an 'E'
 * record closes what the matching 'O' opened. Fields are visited in a fixed order, and a field at
 * its default (zero, false, null, empty string or the None status) is left out entirely. Each
 * referenced object is written in one of three ways: as a StaticID when its own ObjectID is
 * nonzero, in full through its own Save when its hash code is not yet in fs.ObjSet, or as a Hash
 * back-reference when it is. fs.ObjSet is state shared across the whole save, so nested Save calls
 * made from here see and extend the same set.
 */
using LogicEngine;

namespace LogicEngine {
    public partial class clCharacter : LogicEngine.BaseObject, LogicEngine.ISerializeBin, LogicEngine.ILoggable {
        /// <summary>
        /// Emits the header, then every non-default field, then the end record. objName becomes the
        /// record name. objID is the FieldID under which the owner holds this character, and is
        /// empty when the character is a list or dictionary element. objHash is the hash text the
        /// caller computed, and key is the dictionary key when the character is a dictionary value.
        /// The method does not add its own hash to fs.ObjSet; the code below does that for each
        /// child before calling the child's Save.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
			// A non-empty objID means the character sits in a named field, so the header carries
			// FieldType "Class", the ClassID and the FieldID itself. Elements of a list or
			// dictionary are saved with objID "" and get only name, key and hash, because the
			// enclosing collection header already names their ClassID.
			if (objID != "") {
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "76022725F5247906", FieldID = objID, KeyValue = key, Hash = objHash});
			} else {
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash});
			}
			// ID is a long, so 0L is the skipped default, and a stored zero and an unset ID
			// produce identical output. Numeric values are written as text via ToString; for
			// example 42 becomes Value "42".
			if (ID != 0L) {
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString()});
			}
			// Every List field below follows this shape: an 'O' header, a Count entry, one entry
			// per index named like "AbItems[0]", and a closing 'E'. A null list writes nothing at
			// all. An empty list writes the header, Count "0" and the end record, so the two cases
			// stay distinguishable.
			if (AbItems != null) {
				// The header's ClassID names the element type, not the list. The list's own hash
				// is written but never added to fs.ObjSet, so collections are not deduplicated:
				// the same list object held by two fields would be written twice.
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString()});
				// Count is written before the elements, from the list's size when this line runs.
				// With three elements it reads "3" and is followed by AbItems[0] through
				// AbItems[2].
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString()});
				for (int i1 = 0; i1 < AbItems.Count; i1++){
					if (AbItems[i1] != null) {
						// A nonzero ObjectID takes precedence over everything else. Only that ID
						// goes out as StaticID, the element's contents are not written, and
						// fs.ObjSet is neither checked nor changed.
						if (AbItems[i1].clAbilityItem_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "AbItems["+i1+"]", StaticID = AbItems[i1].clAbilityItem_ObjectID.ToString()});
						} else {
							// Objects are identified here by GetHashCode, not by reference. Two
							// elements whose hash codes are equal are treated as one object, so
							// only the first is written in full and the second becomes a Hash
							// entry.
							if (!fs.ObjSet.Contains(AbItems[i1].GetHashCode())) {
								// The hash is registered before the nested Save runs. If something
								// reached from inside that element points back to it, the inner
								// code finds it in fs.ObjSet and writes a Hash entry instead of
								// recursing into it again.
								fs.ObjSet.Add(AbItems[i1].GetHashCode());
								// Passing "" as objID makes the nested header use its short form.
								// The key is also "" because list elements have no key.
								AbItems[i1].Save(fs, "AbItems["+i1+"]", "", ((uint)AbItems[i1].GetHashCode()).ToString(), "");
							} else {
								// Back-references carry the hash as an unsigned number, the same
								// text used in the full entry's header, so the two can be matched.
								// A hash code of -1 is written as "4294967295", while fs.ObjSet
								// itself stores the signed int.
								fs.Write(new FSItem('P') { Name = "AbItems["+i1+"]", Hash = ((uint)AbItems[i1].GetHashCode()).ToString()});
							}
						}
					} else {
						// A null element still gets an entry with Value "null", which keeps the
						// written names and Count in step with the list's indexes.
						fs.Write(new FSItem('P') { Name = "AbItems["+i1+"]", Value = "null"});
					}
				}
				// The end record repeats the list name and the FieldID of its header.
				fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072"});
			}
			// Single object fields use the same three-way choice as list elements, but without a
			// surrounding collection header. Each 'P' entry below therefore carries its own
			// ClassID, FieldType and FieldID.
			if (Activity != null) {
				if (Activity.clTaskType_ObjectID != 0) {
					fs.Write(new FSItem('P') { Name = "Activity", ClassID = "0F42EEAD4DACF3C2", FieldType = "Class", FieldID = "096A4221C2037EBF", StaticID = Activity.clTaskType_ObjectID.ToString()});
				} else {
					if (!fs.ObjSet.Contains(Activity.GetHashCode())) {
						fs.ObjSet.Add(Activity.GetHashCode());
						// Here the field's FieldID is passed as objID, so the nested header takes
						// its Class form, unlike list elements, which pass "".
						Activity.Save(fs, "Activity", "096A4221C2037EBF", ((uint)Activity.GetHashCode()).ToString(), "");
					} else {
						// This repeat reference happens when the same Activity object was already
						// written in full earlier in the same save, reached through some other
						// path first.
						fs.Write(new FSItem('P') { Name = "Activity", Hash = ((uint)Activity.GetHashCode()).ToString(), ClassID = "0F42EEAD4DACF3C2", FieldType = "Class", FieldID = "096A4221C2037EBF"});
					}
				}
			}
			// Books maps long keys to plain int values, so nothing is nested. Each entry is a
			// single 'P' with the value in Value and the key in KeyValue, and fs.ObjSet is not
			// involved.
			if (Books != null) {
				fs.Write(new FSItem('O') { Name = "Books", FieldID = "61C7BD436FD5AFAF", ListType = "Dict", FieldType = "Int", Hash = ((uint)Books.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Books.Count.ToString()});
				// Dictionaries have no index, so a running counter supplies the [n] in each entry
				// name. It follows the dictionary's enumeration order, so the key, not the number,
				// ties an entry to its value; Books[0] is just the first pair enumerated.
				int i3 = 0;
				foreach (System.Collections.Generic.KeyValuePair<long, int> item3 in Books) {
					fs.Write(new FSItem('P') { Name = "Books["+i3+"]", Value = item3.Value.ToString(), KeyValue = item3.Key.ToString().ToString()});
					i3 += 1;
				}
				fs.Write(new FSItem('E') { Name = "Books", FieldID = "61C7BD436FD5AFAF"});
			}
			// Like the other int fields, ChatInterval is written whenever it is nonzero, negative
			// values included.
			if (ChatInterval != 0) {
				fs.Write(new FSItem('P') { Name = "ChatInterval", FieldType = "Int", FieldID = "2D6A3F28B70209B9", Value = ChatInterval.ToString()});
			}
			// Comments uses the list layout described at AbItems; only the names, IDs, element
			// type and the ObjectID member differ.
			if (Comments != null) {
				fs.Write(new FSItem('O') { Name = "Comments", FieldID = "6653833DBC0AF407", ListType = "List", FieldType = "Class", ClassID = "6942F9B3C19F5185", Hash = ((uint)Comments.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Comments.Count.ToString()});
				for (int i5 = 0; i5 < Comments.Count; i5++){
					if (Comments[i5] != null) {
						if (Comments[i5].clFlavourText_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "Comments["+i5+"]", StaticID = Comments[i5].clFlavourText_ObjectID.ToString()});
						} else {
							if (!fs.ObjSet.Contains(Comments[i5].GetHashCode())) {
								fs.ObjSet.Add(Comments[i5].GetHashCode());
								Comments[i5].Save(fs, "Comments["+i5+"]", "", ((uint)Comments[i5].GetHashCode()).ToString(), "");
							} else {
								fs.Write(new FSItem('P') { Name = "Comments["+i5+"]", Hash = ((uint)Comments[i5].GetHashCode()).ToString()});
							}
						}
					} else {
						fs.Write(new FSItem('P') { Name = "Comments["+i5+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "Comments", FieldID = "6653833DBC0AF407"});
			}
			// Conditions repeats that layout, with each element's StaticID taken from
			// clCondition_ObjectID.
			if (Conditions != null) {
				fs.Write(new FSItem('O') { Name = "Conditions", FieldID = "3882742B6F94D927", ListType = "List", FieldType = "Class", ClassID = "6CC2742A847FF6FA", Hash = ((uint)Conditions.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Conditions.Count.ToString()});
				for (int i7 = 0; i7 < Conditions.Count; i7++){
					if (Conditions[i7] != null) {
						if (Conditions[i7].clCondition_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "Conditions["+i7+"]", StaticID = Conditions[i7].clCondition_ObjectID.ToString()});
						} else {
							if (!fs.ObjSet.Contains(Conditions[i7].GetHashCode())) {
								fs.ObjSet.Add(Conditions[i7].GetHashCode());
								Conditions[i7].Save(fs, "Conditions["+i7+"]", "", ((uint)Conditions[i7].GetHashCode()).ToString(), "");
							} else {
								fs.Write(new FSItem('P') { Name = "Conditions["+i7+"]", Hash = ((uint)Conditions[i7].GetHashCode()).ToString()});
							}
						}
					} else {
						fs.Write(new FSItem('P') { Name = "Conditions["+i7+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "Conditions", FieldID = "3882742B6F94D927"});
			}
			// Crafts maps long keys to clCraft objects. It combines the Books layout with the
			// object handling of the lists: every value goes through the StaticID, full-save or
			// Hash choice, and each entry carries its key.
			if (Crafts != null) {
				fs.Write(new FSItem('O') { Name = "Crafts", FieldID = "19C2AB4E0F84741D", ListType = "Dict", FieldType = "Class", ClassID = "2842AB4DDBBD9295", Hash = ((uint)Crafts.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Crafts.Count.ToString()});
				int i9 = 0;
				foreach (System.Collections.Generic.KeyValuePair<long, LogicEngine.clCraft> item9 in Crafts) {
					if (item9.Value != null) {
						if (item9.Value.clCraft_ObjectID != 0) {
							// Even a StaticID-only entry needs KeyValue, since the key is the only
							// thing saying which dictionary slot it fills.
							fs.Write(new FSItem('P') { Name = "Crafts["+i9+"]", StaticID = item9.Value.clCraft_ObjectID.ToString(), KeyValue = item9.Key.ToString()});
						} else {
							if (!fs.ObjSet.Contains(item9.Value.GetHashCode())) {
								fs.ObjSet.Add(item9.Value.GetHashCode());
								// The key is passed as the last argument, so the nested object's
								// own 'O' header carries it in KeyValue.
								item9.Value.Save(fs, "Crafts["+i9+"]", "", ((uint)item9.Value.GetHashCode()).ToString(), item9.Key.ToString());
							} else {
								fs.Write(new FSItem('P') { Name = "Crafts["+i9+"]", KeyValue = item9.Key.ToString(), Hash = ((uint)item9.Value.GetHashCode()).ToString()});
							}
						}
					} else {
						// A null value is kept as an entry so that its key is not lost.
						fs.Write(new FSItem('P') { Name = "Crafts["+i9+"]", Value = "null", KeyValue = item9.Key.ToString()});
					}
					// The counter advances for every entry, null ones included, so names run from
					// 0 to Count-1 with no gaps.
					i9 += 1;
				}
				fs.Write(new FSItem('E') { Name = "Crafts", FieldID = "19C2AB4E0F84741D"});
			}
			// Dress is a single clItem field and shares its ClassID with the elements of Equipment
			// and Items. An item with ObjectID 0 that is referenced from Dress and from either
			// collection is written in full only where it is reached first.
			if (Dress != null) {
				if (Dress.clItem_ObjectID != 0) {
					fs.Write(new FSItem('P') { Name = "Dress", ClassID = "5A8232FE469AC6D7", FieldType = "Class", FieldID = "574C50E825073851", StaticID = Dress.clItem_ObjectID.ToString()});
				} else {
					if (!fs.ObjSet.Contains(Dress.GetHashCode())) {
						fs.ObjSet.Add(Dress.GetHashCode());
						Dress.Save(fs, "Dress", "574C50E825073851", ((uint)Dress.GetHashCode()).ToString(), "");
					} else {
						fs.Write(new FSItem('P') { Name = "Dress", Hash = ((uint)Dress.GetHashCode()).ToString(), ClassID = "5A8232FE469AC6D7", FieldType = "Class", FieldID = "574C50E825073851"});
					}
				}
			}
			if (Energy != 0) {
				fs.Write(new FSItem('P') { Name = "Energy", FieldType = "Int", FieldID = "1102B18D4950736F", Value = Energy.ToString()});
			}
			// Equipment is keyed like Crafts. Because Dress is saved just before it, an item with
			// ObjectID 0 already written in full as Dress appears here only as a Hash entry.
			if (Equipment != null) {
				fs.Write(new FSItem('O') { Name = "Equipment", FieldID = "12AD24FEDB011A44", ListType = "Dict", FieldType = "Class", ClassID = "5A8232FE469AC6D7", Hash = ((uint)Equipment.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Equipment.Count.ToString()});
				int i11 = 0;
				foreach (System.Collections.Generic.KeyValuePair<long, LogicEngine.clItem> item11 in Equipment) {
					if (item11.Value != null) {
						if (item11.Value.clItem_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "Equipment["+i11+"]", StaticID = item11.Value.clItem_ObjectID.ToString(), KeyValue = item11.Key.ToString()});
						} else {
							if (!fs.ObjSet.Contains(item11.Value.GetHashCode())) {
								fs.ObjSet.Add(item11.Value.GetHashCode());
								item11.Value.Save(fs, "Equipment["+i11+"]", "", ((uint)item11.Value.GetHashCode()).ToString(), item11.Key.ToString());
							} else {
								fs.Write(new FSItem('P') { Name = "Equipment["+i11+"]", KeyValue = item11.Key.ToString(), Hash = ((uint)item11.Value.GetHashCode()).ToString()});
							}
						}
					} else {
						fs.Write(new FSItem('P') { Name = "Equipment["+i11+"]", Value = "null", KeyValue = item11.Key.ToString()});
					}
					i11 += 1;
				}
				fs.Write(new FSItem('E') { Name = "Equipment", FieldID = "12AD24FEDB011A44"});
			}
			if (Face != null) {
				if (Face.clFace_ObjectID != 0) {
					fs.Write(new FSItem('P') { Name = "Face", ClassID = "05C329AE7F694A96", FieldType = "Class", FieldID = "050329A865D1D1BB", StaticID = Face.clFace_ObjectID.ToString()});
				} else {
					if (!fs.ObjSet.Contains(Face.GetHashCode())) {
						fs.ObjSet.Add(Face.GetHashCode());
						Face.Save(fs, "Face", "050329A865D1D1BB", ((uint)Face.GetHashCode()).ToString(), "");
					} else {
						fs.Write(new FSItem('P') { Name = "Face", Hash = ((uint)Face.GetHashCode()).ToString(), ClassID = "05C329AE7F694A96", FieldType = "Class", FieldID = "050329A865D1D1BB"});
					}
				}
			}
			if (Gender != null) {
				if (Gender.clGender_ObjectID != 0) {
					fs.Write(new FSItem('P') { Name = "Gender", ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "62024785704F13D8", StaticID = Gender.clGender_ObjectID.ToString()});
				} else {
					if (!fs.ObjSet.Contains(Gender.GetHashCode())) {
						fs.ObjSet.Add(Gender.GetHashCode());
						Gender.Save(fs, "Gender", "62024785704F13D8", ((uint)Gender.GetHashCode()).ToString(), "");
					} else {
						fs.Write(new FSItem('P') { Name = "Gender", Hash = ((uint)Gender.GetHashCode()).ToString(), ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "62024785704F13D8"});
					}
				}
			}
			// Only true is written, as the text "True" produced by bool.ToString; false is the
			// omitted default.
			if (HasRoom != false) {
				fs.Write(new FSItem('P') { Name = "HasRoom", FieldType = "Bool", FieldID = "626C876FB104A947", Value = HasRoom.ToString()});
			}
			// None is the value this method treats as the default, so it is omitted. Any
			// other status is written by its enum name, which means renaming an enum member
			// changes what gets saved.
			if (HealingStatus != eHealingStatus.None) {
				fs.Write(new FSItem('P') { Name = "HealingStatus", FieldID = "7EC3A8157F048B43", FieldType = "Enum", ClassID = "3FC3A6DA16048592", Value = HealingStatus.ToString()});
			}
			// HealthHistory and History below both use the list layout, with their own ObjectID
			// members and ClassIDs.
			if (HealthHistory != null) {
				fs.Write(new FSItem('O') { Name = "HealthHistory", FieldID = "23B924F21904CAA9", ListType = "List", FieldType = "Class", ClassID = "23C3BE52CB06B171", Hash = ((uint)HealthHistory.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = HealthHistory.Count.ToString()});
				for (int i15 = 0; i15 < HealthHistory.Count; i15++){
					if (HealthHistory[i15] != null) {
						if (HealthHistory[i15].clHealthItem_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "HealthHistory["+i15+"]", StaticID = HealthHistory[i15].clHealthItem_ObjectID.ToString()});
						} else {
							if (!fs.ObjSet.Contains(HealthHistory[i15].GetHashCode())) {
								fs.ObjSet.Add(HealthHistory[i15].GetHashCode());
								HealthHistory[i15].Save(fs, "HealthHistory["+i15+"]", "", ((uint)HealthHistory[i15].GetHashCode()).ToString(), "");
							} else {
								fs.Write(new FSItem('P') { Name = "HealthHistory["+i15+"]", Hash = ((uint)HealthHistory[i15].GetHashCode()).ToString()});
							}
						}
					} else {
						fs.Write(new FSItem('P') { Name = "HealthHistory["+i15+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "HealthHistory", FieldID = "23B924F21904CAA9"});
			}
			if (History != null) {
				fs.Write(new FSItem('O') { Name = "History", FieldID = "6EC2FE78495832ED", ListType = "List", FieldType = "Class", ClassID = "6CC2FE7811CB4E34", Hash = ((uint)History.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = History.Count.ToString()});
				for (int i17 = 0; i17 < History.Count; i17++){
					if (History[i17] != null) {
						if (History[i17].clCharacterHistory_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "History["+i17+"]", StaticID = History[i17].clCharacterHistory_ObjectID.ToString()});
						} else {
							if (!fs.ObjSet.Contains(History[i17].GetHashCode())) {
								fs.ObjSet.Add(History[i17].GetHashCode());
								History[i17].Save(fs, "History["+i17+"]", "", ((uint)History[i17].GetHashCode()).ToString(), "");
							} else {
								fs.Write(new FSItem('P') { Name = "History["+i17+"]", Hash = ((uint)History[i17].GetHashCode()).ToString()});
							}
						}
					} else {
						fs.Write(new FSItem('P') { Name = "History["+i17+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "History", FieldID = "6EC2FE78495832ED"});
			}
			// HomeLocation and TravelLocation share a ClassID but have different FieldIDs: ClassID
			// names the type, FieldID the field. If both hold the same location object with
			// ObjectID 0, it is written in full here and TravelLocation later becomes a Hash
			// entry.
			if (HomeLocation != null) {
				if (HomeLocation.clLocation_ObjectID != 0) {
					fs.Write(new FSItem('P') { Name = "HomeLocation", ClassID = "724232FE4F1345B8", FieldType = "Class", FieldID = "42C2FDB70F2D7228", StaticID = HomeLocation.clLocation_ObjectID.ToString()});
				} else {
					if (!fs.ObjSet.Contains(HomeLocation.GetHashCode())) {
						fs.ObjSet.Add(HomeLocation.GetHashCode());
						HomeLocation.Save(fs, "HomeLocation", "42C2FDB70F2D7228", ((uint)HomeLocation.GetHashCode()).ToString(), "");
					} else {
						fs.Write(new FSItem('P') { Name = "HomeLocation", Hash = ((uint)HomeLocation.GetHashCode()).ToString(), ClassID = "724232FE4F1345B8", FieldType = "Class", FieldID = "42C2FDB70F2D7228"});
					}
				}
			}
			if (HP != 0) {
				fs.Write(new FSItem('P') { Name = "HP", FieldType = "Int", FieldID = "65C28C8F595ED617", Value = HP.ToString()});
			}
			if (Hunger != 0) {
				fs.Write(new FSItem('P') { Name = "Hunger", FieldType = "Int", FieldID = "1502B252B7E417C0", Value = Hunger.ToString()});
			}
			if (ItemEffects != null) {
				fs.Write(new FSItem('O') { Name = "ItemEffects", FieldID = "2BAD23BC5D010AD7", ListType = "List", FieldType = "Class", ClassID = "6FAD22C69A01047B", Hash = ((uint)ItemEffects.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = ItemEffects.Count.ToString()});
				for (int i19 = 0; i19 < ItemEffects.Count; i19++){
					if (ItemEffects[i19] != null) {
						if (ItemEffects[i19].clItemEffect_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "ItemEffects["+i19+"]", StaticID = ItemEffects[i19].clItemEffect_ObjectID.ToString()});
						} else {
							if (!fs.ObjSet.Contains(ItemEffects[i19].GetHashCode())) {
								fs.ObjSet.Add(ItemEffects[i19].GetHashCode());
								ItemEffects[i19].Save(fs, "ItemEffects["+i19+"]", "", ((uint)ItemEffects[i19].GetHashCode()).ToString(), "");
							} else {
								fs.Write(new FSItem('P') { Name = "ItemEffects["+i19+"]", Hash = ((uint)ItemEffects[i19].GetHashCode()).ToString()});
							}
						}
					} else {
						fs.Write(new FSItem('P') { Name = "ItemEffects["+i19+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "ItemEffects", FieldID = "2BAD23BC5D010AD7"});
			}
			// Items comes after Dress and Equipment, so an item object with ObjectID 0 already
			// written through either of them becomes a Hash entry here rather than a second full
			// copy.
			if (Items != null) {
				fs.Write(new FSItem('O') { Name = "Items", FieldID = "604232FEBF33F05A", ListType = "List", FieldType = "Class", ClassID = "5A8232FE469AC6D7", Hash = ((uint)Items.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Items.Count.ToString()});
				for (int i21 = 0; i21 < Items.Count; i21++){
					if (Items[i21] != null) {
						if (Items[i21].clItem_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "Items["+i21+"]", StaticID = Items[i21].clItem_ObjectID.ToString()});
						} else {
							if (!fs.ObjSet.Contains(Items[i21].GetHashCode())) {
								fs.ObjSet.Add(Items[i21].GetHashCode());
								Items[i21].Save(fs, "Items["+i21+"]", "", ((uint)Items[i21].GetHashCode()).ToString(), "");
							} else {
								fs.Write(new FSItem('P') { Name = "Items["+i21+"]", Hash = ((uint)Items[i21].GetHashCode()).ToString()});
							}
						}
					} else {
						fs.Write(new FSItem('P') { Name = "Items["+i21+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "Items", FieldID = "604232FEBF33F05A"});
			}
			if (KnownSpells != null) {
				fs.Write(new FSItem('O') { Name = "KnownSpells", FieldID = "7F7DDB4FB9035F3E", ListType = "List", FieldType = "Class", ClassID = "1B0304A806C0925D", Hash = ((uint)KnownSpells.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = KnownSpells.Count.ToString()});
				for (int i23 = 0; i23 < KnownSpells.Count; i23++){
					if (KnownSpells[i23] != null) {
						if (KnownSpells[i23].clSpell_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "KnownSpells["+i23+"]", StaticID = KnownSpells[i23].clSpell_ObjectID.ToString()});
						} else {
							if (!fs.ObjSet.Contains(KnownSpells[i23].GetHashCode())) {
								fs.ObjSet.Add(KnownSpells[i23].GetHashCode());
								KnownSpells[i23].Save(fs, "KnownSpells["+i23+"]", "", ((uint)KnownSpells[i23].GetHashCode()).ToString(), "");
							} else {
								fs.Write(new FSItem('P') { Name = "KnownSpells["+i23+"]", Hash = ((uint)KnownSpells[i23].GetHashCode()).ToString()});
							}
						}
					} else {
						fs.Write(new FSItem('P') { Name = "KnownSpells["+i23+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "KnownSpells", FieldID = "7F7DDB4FB9035F3E"});
			}
			// MaxEnergy and Energy are written independently, each only when nonzero; nothing here
			// checks one against the other.
			if (MaxEnergy != 0) {
				fs.Write(new FSItem('P') { Name = "MaxEnergy", FieldType = "Int", FieldID = "33C2B18D9C1424F1", Value = MaxEnergy.ToString()});
			}
			// IsNullOrEmpty skips both null and "", so an empty name and a missing one save the
			// same way. NickName below follows the same rule.
			if (!(string.IsNullOrEmpty(Name))) {
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "String", FieldID = "46C22725F7643280", Value = Name.ToString()});
			}
			if (!(string.IsNullOrEmpty(NickName))) {
				fs.Write(new FSItem('P') { Name = "NickName", FieldType = "String", FieldID = "57022725FC91992F", Value = NickName.ToString()});
			}
			if (Origin != null) {
				fs.Write(new FSItem('O') { Name = "Origin", FieldID = "6D82653BF65115F5", ListType = "List", FieldType = "Class", ClassID = "42826470C4FB91DA", Hash = ((uint)Origin.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Origin.Count.ToString()});
				for (int i25 = 0; i25 < Origin.Count; i25++){
					if (Origin[i25] != null) {
						if (Origin[i25].clOrigin_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "Origin["+i25+"]", StaticID = Origin[i25].clOrigin_ObjectID.ToString()});
						} else {
							if (!fs.ObjSet.Contains(Origin[i25].GetHashCode())) {
								fs.ObjSet.Add(Origin[i25].GetHashCode());
								Origin[i25].Save(fs, "Origin["+i25+"]", "", ((uint)Origin[i25].GetHashCode()).ToString(), "");
							} else {
								fs.Write(new FSItem('P') { Name = "Origin["+i25+"]", Hash = ((uint)Origin[i25].GetHashCode()).ToString()});
							}
						}
					} else {
						fs.Write(new FSItem('P') { Name = "Origin["+i25+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "Origin", FieldID = "6D82653BF65115F5"});
			}
			if (Perks != null) {
				fs.Write(new FSItem('O') { Name = "Perks", FieldID = "298227E781C00B80", ListType = "List", FieldType = "Class", ClassID = "15C227E73E7AF299", Hash = ((uint)Perks.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Perks.Count.ToString()});
				for (int i27 = 0; i27 < Perks.Count; i27++){
					if (Perks[i27] != null) {
						if (Perks[i27].clPerk_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "Perks["+i27+"]", StaticID = Perks[i27].clPerk_ObjectID.ToString()});
						} else {
							if (!fs.ObjSet.Contains(Perks[i27].GetHashCode())) {
								fs.ObjSet.Add(Perks[i27].GetHashCode());
								Perks[i27].Save(fs, "Perks["+i27+"]", "", ((uint)Perks[i27].GetHashCode()).ToString(), "");
							} else {
								fs.Write(new FSItem('P') { Name = "Perks["+i27+"]", Hash = ((uint)Perks[i27].GetHashCode()).ToString()});
							}
						}
					} else {
						fs.Write(new FSItem('P') { Name = "Perks["+i27+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "Perks", FieldID = "298227E781C00B80"});
			}
			// Quest, like the other single fields, writes nothing when null, so a null field and
			// one never set cannot be told apart in the output.
			if (Quest != null) {
				if (Quest.clQuest_ObjectID != 0) {
					fs.Write(new FSItem('P') { Name = "Quest", ClassID = "38022CB4D9D41B38", FieldType = "Class", FieldID = "476A426DB703810A", StaticID = Quest.clQuest_ObjectID.ToString()});
				} else {
					if (!fs.ObjSet.Contains(Quest.GetHashCode())) {
						fs.ObjSet.Add(Quest.GetHashCode());
						Quest.Save(fs, "Quest", "476A426DB703810A", ((uint)Quest.GetHashCode()).ToString(), "");
					} else {
						fs.Write(new FSItem('P') { Name = "Quest", Hash = ((uint)Quest.GetHashCode()).ToString(), ClassID = "38022CB4D9D41B38", FieldType = "Class", FieldID = "476A426DB703810A"});
					}
				}
			}
			if (Relations != null) {
				fs.Write(new FSItem('O') { Name = "Relations", FieldID = "6002920B0AEB4925", ListType = "List", FieldType = "Class", ClassID = "1D42920ABCE350CB", Hash = ((uint)Relations.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Relations.Count.ToString()});
				for (int i29 = 0; i29 < Relations.Count; i29++){
					if (Relations[i29] != null) {
						if (Relations[i29].clRelation_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "Relations["+i29+"]", StaticID = Relations[i29].clRelation_ObjectID.ToString()});
						} else {
							if (!fs.ObjSet.Contains(Relations[i29].GetHashCode())) {
								fs.ObjSet.Add(Relations[i29].GetHashCode());
								Relations[i29].Save(fs, "Relations["+i29+"]", "", ((uint)Relations[i29].GetHashCode()).ToString(), "");
							} else {
								fs.Write(new FSItem('P') { Name = "Relations["+i29+"]", Hash = ((uint)Relations[i29].GetHashCode()).ToString()});
							}
						}
					} else {
						fs.Write(new FSItem('P') { Name = "Relations["+i29+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "Relations", FieldID = "6002920B0AEB4925"});
			}
			if (Skills != null) {
				fs.Write(new FSItem('O') { Name = "Skills", FieldID = "2CC262E907F9DEF8", ListType = "List", FieldType = "Class", ClassID = "6E0227266F5434B8", Hash = ((uint)Skills.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Skills.Count.ToString()});
				for (int i31 = 0; i31 < Skills.Count; i31++){
					if (Skills[i31] != null) {
						if (Skills[i31].clSkill_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "Skills["+i31+"]", StaticID = Skills[i31].clSkill_ObjectID.ToString()});
						} else {
							if (!fs.ObjSet.Contains(Skills[i31].GetHashCode())) {
								fs.ObjSet.Add(Skills[i31].GetHashCode());
								Skills[i31].Save(fs, "Skills["+i31+"]", "", ((uint)Skills[i31].GetHashCode()).ToString(), "");
							} else {
								fs.Write(new FSItem('P') { Name = "Skills["+i31+"]", Hash = ((uint)Skills[i31].GetHashCode()).ToString()});
							}
						}
					} else {
						fs.Write(new FSItem('P') { Name = "Skills["+i31+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "Skills", FieldID = "2CC262E907F9DEF8"});
			}
			if (SleepTime != 0) {
				fs.Write(new FSItem('P') { Name = "SleepTime", FieldType = "Int", FieldID = "3B6B4B94468D9F50", Value = SleepTime.ToString()});
			}
			if (SleepWish != 0) {
				fs.Write(new FSItem('P') { Name = "SleepWish", FieldType = "Int", FieldID = "53888386E005FB12", Value = SleepWish.ToString()});
			}
			// Spells elements are checked through clSpellData_ObjectID and carry a different
			// ClassID from KnownSpells, whose elements use clSpell_ObjectID. The two lists are
			// therefore written as separate element types.
			if (Spells != null) {
				fs.Write(new FSItem('O') { Name = "Spells", FieldID = "4B0853657977E405", ListType = "List", FieldType = "Class", ClassID = "2B01CA082701E106", Hash = ((uint)Spells.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Spells.Count.ToString()});
				for (int i33 = 0; i33 < Spells.Count; i33++){
					if (Spells[i33] != null) {
						if (Spells[i33].clSpellData_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "Spells["+i33+"]", StaticID = Spells[i33].clSpellData_ObjectID.ToString()});
						} else {
							if (!fs.ObjSet.Contains(Spells[i33].GetHashCode())) {
								fs.ObjSet.Add(Spells[i33].GetHashCode());
								Spells[i33].Save(fs, "Spells["+i33+"]", "", ((uint)Spells[i33].GetHashCode()).ToString(), "");
							} else {
								fs.Write(new FSItem('P') { Name = "Spells["+i33+"]", Hash = ((uint)Spells[i33].GetHashCode()).ToString()});
							}
						}
					} else {
						fs.Write(new FSItem('P') { Name = "Spells["+i33+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "Spells", FieldID = "4B0853657977E405"});
			}
			if (Stamina != 0) {
				fs.Write(new FSItem('P') { Name = "Stamina", FieldType = "Int", FieldID = "2CC2B252A53DA7F6", Value = Stamina.ToString()});
			}
			if (Stats != null) {
				fs.Write(new FSItem('O') { Name = "Stats", FieldID = "6D4262E90EBAFFA2", ListType = "List", FieldType = "Class", ClassID = "76022724B7055C4E", Hash = ((uint)Stats.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Stats.Count.ToString()});
				for (int i35 = 0; i35 < Stats.Count; i35++){
					if (Stats[i35] != null) {
						if (Stats[i35].clStat_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "Stats["+i35+"]", StaticID = Stats[i35].clStat_ObjectID.ToString()});
						} else {
							if (!fs.ObjSet.Contains(Stats[i35].GetHashCode())) {
								fs.ObjSet.Add(Stats[i35].GetHashCode());
								Stats[i35].Save(fs, "Stats["+i35+"]", "", ((uint)Stats[i35].GetHashCode()).ToString(), "");
							} else {
								fs.Write(new FSItem('P') { Name = "Stats["+i35+"]", Hash = ((uint)Stats[i35].GetHashCode()).ToString()});
							}
						}
					} else {
						fs.Write(new FSItem('P') { Name = "Stats["+i35+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "Stats", FieldID = "6D4262E90EBAFFA2"});
			}
			if (StatusLog != null) {
				if (StatusLog.clStatusLog_ObjectID != 0) {
					fs.Write(new FSItem('P') { Name = "StatusLog", ClassID = "144A11710506DA43", FieldType = "Class", FieldID = "5448B14124056674", StaticID = StatusLog.clStatusLog_ObjectID.ToString()});
				} else {
					if (!fs.ObjSet.Contains(StatusLog.GetHashCode())) {
						fs.ObjSet.Add(StatusLog.GetHashCode());
						StatusLog.Save(fs, "StatusLog", "5448B14124056674", ((uint)StatusLog.GetHashCode()).ToString(), "");
					} else {
						fs.Write(new FSItem('P') { Name = "StatusLog", Hash = ((uint)StatusLog.GetHashCode()).ToString(), ClassID = "144A11710506DA43", FieldType = "Class", FieldID = "5448B14124056674"});
					}
				}
			}
			// Because HomeLocation is saved first, a location with ObjectID 0 shared by both
			// fields is written in full under HomeLocation. This entry then takes the Hash form,
			// carrying this field's own FieldID.
			if (TravelLocation != null) {
				if (TravelLocation.clLocation_ObjectID != 0) {
					fs.Write(new FSItem('P') { Name = "TravelLocation", ClassID = "724232FE4F1345B8", FieldType = "Class", FieldID = "3342FDB718348962", StaticID = TravelLocation.clLocation_ObjectID.ToString()});
				} else {
					if (!fs.ObjSet.Contains(TravelLocation.GetHashCode())) {
						fs.ObjSet.Add(TravelLocation.GetHashCode());
						TravelLocation.Save(fs, "TravelLocation", "3342FDB718348962", ((uint)TravelLocation.GetHashCode()).ToString(), "");
					} else {
						fs.Write(new FSItem('P') { Name = "TravelLocation", Hash = ((uint)TravelLocation.GetHashCode()).ToString(), ClassID = "724232FE4F1345B8", FieldType = "Class", FieldID = "3342FDB718348962"});
					}
				}
			}
			if (TrueName != null) {
				if (TrueName.clCharacterName_ObjectID != 0) {
					fs.Write(new FSItem('P') { Name = "TrueName", ClassID = "71C2330079E4C626", FieldType = "Class", FieldID = "18C24788A8F827DA", StaticID = TrueName.clCharacterName_ObjectID.ToString()});
				} else {
					if (!fs.ObjSet.Contains(TrueName.GetHashCode())) {
						fs.ObjSet.Add(TrueName.GetHashCode());
						TrueName.Save(fs, "TrueName", "18C24788A8F827DA", ((uint)TrueName.GetHashCode()).ToString(), "");
					} else {
						fs.Write(new FSItem('P') { Name = "TrueName", Hash = ((uint)TrueName.GetHashCode()).ToString(), ClassID = "71C2330079E4C626", FieldType = "Class", FieldID = "18C24788A8F827DA"});
					}
				}
			}
			// EffectSystem and ConditionSystem are saved last, after every list. Any object with
			// ObjectID 0 that they reach and that already appeared in an earlier field is written
			// as a Hash reference rather than again.
			if (EffectSystem != null) {
				if (EffectSystem.clEffectSystem_ObjectID != 0) {
					fs.Write(new FSItem('P') { Name = "EffectSystem", ClassID = "2E84F325960AC3E7", FieldType = "Class", FieldID = "3D8410C13509983E", StaticID = EffectSystem.clEffectSystem_ObjectID.ToString()});
				} else {
					if (!fs.ObjSet.Contains(EffectSystem.GetHashCode())) {
						fs.ObjSet.Add(EffectSystem.GetHashCode());
						EffectSystem.Save(fs, "EffectSystem", "3D8410C13509983E", ((uint)EffectSystem.GetHashCode()).ToString(), "");
					} else {
						fs.Write(new FSItem('P') { Name = "EffectSystem", Hash = ((uint)EffectSystem.GetHashCode()).ToString(), ClassID = "2E84F325960AC3E7", FieldType = "Class", FieldID = "3D8410C13509983E"});
					}
				}
			}
			if (ConditionSystem != null) {
				if (ConditionSystem.clConditionSystem_ObjectID != 0) {
					fs.Write(new FSItem('P') { Name = "ConditionSystem", ClassID = "44854F5D5F0FA185", FieldType = "Class", FieldID = "668551FDCB10AB05", StaticID = ConditionSystem.clConditionSystem_ObjectID.ToString()});
				} else {
					if (!fs.ObjSet.Contains(ConditionSystem.GetHashCode())) {
						fs.ObjSet.Add(ConditionSystem.GetHashCode());
						ConditionSystem.Save(fs, "ConditionSystem", "668551FDCB10AB05", ((uint)ConditionSystem.GetHashCode()).ToString(), "");
					} else {
						fs.Write(new FSItem('P') { Name = "ConditionSystem", Hash = ((uint)ConditionSystem.GetHashCode()).ToString(), ClassID = "44854F5D5F0FA185", FieldType = "Class", FieldID = "668551FDCB10AB05"});
					}
				}
			}
			// Closes the record opened at the header with the same objName and objID. For list or
			// dictionary elements objID is "", so the end record has an empty FieldID. Every 'O'
			// written in this method is matched by exactly one 'E' before this line.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
        }
    }
}
