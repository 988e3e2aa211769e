/*
 * Rebuilds the static state of SM from a stream of FSItem records supplied by a FileStringLoader.
 * A record can be a field header, a count, an array element or a scalar value. Load reads records
 * in a loop and dispatches on each record's FieldID. Each recognised ID checks the record's
 * FieldType, ListType and ClassID before using it, and on a mismatch reads ahead to the end record
 * with the same FieldID. Object values are looked up first in ClassCreator.StaticObjects by
 * StaticID, then in sr.Objects by Hash, and only otherwise created and filled by their own Load on
 * the same loader.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine {
public static partial class SM {
    /// <summary>
    /// Consumes records from sr until it meets an end record at this level or the loader reports
    /// end of file. Nested objects are read by their own Load calls on the same loader, so whatever
    /// those calls consume is never seen by this loop. Fields whose IDs do not appear in the stream
    /// keep the values they had before the call.
    /// </summary>
    public static void Load(FileStringLoader sr) {
        // End of file stops the loop even if no end record was seen, so the fields that come later
        // in the stream are left untouched.
        while (!sr.EndFile) {
            // Each Read consumes one record and moves the position of the loader, which every
            // nested Load call shares.
            FSItem i = sr.Read();
            // An 'E' record at this level closes SM's own block. Returning here, before the
            // switch, leaves every record after it for the caller of Load.
            if (i.Mode=='E') return;
            // Each case is keyed by a fixed 16-character field identifier. A record whose FieldID
            // matches no case is ignored, and the loop reads the next record.
            switch (i.FieldID) {
            // Single object field. The header record itself carries StaticID and Hash, so the
            // object is resolved from item2 without reading a separate element record.
            case "6B1AC43EE206BF21": {
                FSItem item2 = i;
                // Both the field type and the class identifier must match. Otherwise the else
                // branch skips the whole field, so its contents are not read as SM fields and Game
                // keeps its previous value.
                if (i.FieldType=="Class" && i.ClassID=="571AC3FF4B06B1E1") {
                    if (item2.Mode=='E' && item2.FieldID=="6B1AC43EE206BF21") {
                        break; /*EndClass, this is default*/
                    }
                    // eID and hash stay 0 unless parsing succeeds, and 0 disables the matching
                    // lookup below.
                    long eID = 0;
                    uint hash = 0;
                    // retVal starts as null and is replaced only on the static, shared or
                    // new-instance paths.
                    Game retVal=null;
                    // A missing, empty or "0" StaticID leaves eID at 0. Text that fails to parse
                    // as a 64-bit integer also leaves it at 0, because TryParse writes 0 on
                    // failure. In all these cases the static-object lookup is skipped.
                    if (!String.IsNullOrEmpty(item2.StaticID) && item2.StaticID!="0") Int64.TryParse(item2.StaticID, out eID);
                    // A registered static object takes priority over the stream. The existing
                    // instance is used as it is and no Load is called, so none of its data is read
                    // here. The cast throws InvalidCastException if the registered object is not a
                    // Game.
                    if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (Game)ClassCreator.StaticObjects[eID]; else {
                        // Hash is parsed as an unsigned 32-bit value. For example, "4000000000"
                        // parses, while "-1" or non-numeric text fails and leaves hash at 0, which
                        // disables both the shared lookup and the registration below.
                        if (!String.IsNullOrEmpty(item2.Hash) && item2.Hash!="0") UInt32.TryParse(item2.Hash, out hash);
                        // A nonzero hash already known to the loader gives the instance created
                        // earlier in this load. Several fields that carry the same hash therefore
                        // hold one shared object instead of separate copies.
                        if (hash!=0 && sr.Exists(hash)) retVal = (Game)sr.Objects[hash]; else {
                            // With Mode 'P' no instance is created or read, so retVal stays null
                            // and the assignment after this block sets Game to null.
                            if (item2.Mode=='P') {
                                /*possible weirdness because the current item
                                is consumed, so cannot put it back*/
                            } else {
                                // Only this path creates a fresh object and reads its contents
                                // from the stream.
                                retVal = new Game();
                                // The new instance is stored under its hash before Load is called.
                                // A later lookup of the same hash in sr.Objects then returns this
                                // instance, even a lookup made while its own Load is still
                                // running.
                                if (hash!=0) sr.Objects[hash] = retVal;
                                // Game.Load reads the nested object's records from the same loader
                                // and moves the shared position that this loop continues from.
                                retVal.Load(sr);
                            }
                        }
                    }
                    // Every path through the matching branch reaches this assignment, so the
                    // previous value of Game is always replaced, and in the 'P' case it is
                    // replaced by null.
                    Game = retVal;
                } else {
                    // On a header mismatch, records are consumed until an 'E' record with this
                    // same FieldID or end of file. End records of other fields nested inside do
                    // not stop the scan.
                    if (item2.Mode!='E' || item2.Mode=='E' && item2.FieldID!="6B1AC43EE206BF21") {
                        do {
                            item2 = sr.Read();
                        } while ((item2.Mode!='E' || item2.FieldID != "6B1AC43EE206BF21") && !sr.EndFile);
                    }
                }
                // On the matching path nothing is read for this field beyond the header and the
                // nested Load.
                break;
                } //End Case Class
            // Scalar field. The value travels on the header record itself, so a match consumes
            // exactly one record.
            case "0A02F75EB72C9F6C": {
                FSItem item2 = i;
                // Only a FieldType of "Bool" is converted. Any other type takes the skip branch
                // and leaves bActive unchanged.
                if (i.FieldType=="Bool") {
                    if (item2.Mode=='E' && item2.FieldID=="0A02F75EB72C9F6C") {
                        break; /*EndClass, this is default*/
                    }
                    // AsBool converts the value held on this header record. No further record is
                    // read.
                    bActive = item2.AsBool();
                } else {
                    // A type mismatch, such as this FieldID arriving with FieldType "Int", skips
                    // forward to this field's end record instead of converting the value.
                    if (item2.Mode!='E' || item2.Mode=='E' && item2.FieldID!="0A02F75EB72C9F6C") {
                        do {
                            item2 = sr.Read();
                        } while ((item2.Mode!='E' || item2.FieldID != "0A02F75EB72C9F6C") && !sr.EndFile);
                    }
                }
                break;
                } //End Case Bool
            // List field. The header is followed by a record holding the element count, then one
            // header record per element, then the field's end record.
            case "72C227269FDFCB68": {
                FSItem item3 = i;
                // ListType, FieldType and ClassID must all match. On a mismatch Characters keeps
                // its previous value, item3 stays the header, and the skip loop below consumes the
                // field.
                if (i.ListType=="List" && i.FieldType=="Class" && i.ClassID=="76022725F5247906") { //List
                    // This second record carries only the element count in Value. It is not an
                    // element.
                    item3 = sr.Read(); //Array item
                    // A count that fails to parse gives c = 0, so no element records are read and
                    // the scan below consumes everything up to the field's end record. A negative
                    // count makes the array allocation on the next line throw.
                    Int32.TryParse(item3.Value, out int c);
                    // clList is given an array of c null entries. The loop fills entries by index
                    // j, so element order follows record order in the stream.
                    Characters = new clList<clCharacter>(new clCharacter[c]);
                    //add items
                    for (int j = 0; j < c; j++) {
                        // Each element has its own header record, which carries the StaticID and
                        // Hash used to resolve it.
                        item3 = sr.Read();
                        // An early end record stops filling. For example, a count of 3 with only
                        // two elements before the end record leaves index 2 null. item3 is then
                        // already the end record, so the scan below does not run.
                        if (item3.Mode=='E' && item3.FieldID == "72C227269FDFCB68") break;
                        long eID = 0;
                        uint hash = 0;
                        clCharacter retVal=null;
                        if (!String.IsNullOrEmpty(item3.StaticID) && item3.StaticID!="0") Int64.TryParse(item3.StaticID, out eID);
                        if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clCharacter)ClassCreator.StaticObjects[eID]; else {
                            if (!String.IsNullOrEmpty(item3.Hash) && item3.Hash!="0") UInt32.TryParse(item3.Hash, out hash);
                            if (hash!=0 && sr.Exists(hash)) retVal = (clCharacter)sr.Objects[hash]; else {
                                if (item3.Mode=='P') {
                                    /*possible weirdness because the current item
                                    is consumed, so cannot put it back*/
                                } else {
                                    retVal = new clCharacter();
                                    if (hash!=0) sr.Objects[hash] = retVal;
                                    retVal.Load(sr);
                                }
                            }
                        }
                        // With Mode 'P', null is stored at index j, so the entry is kept in place
                        // rather than dropped.
                        Characters[j] = retVal;
                    }
                }
                // After a complete read, item3 is the last element's header, not an end record.
                // This scan then moves on to the field's end record. For example, with c = 3 all
                // three elements are read, and then the records up to and including the end record
                // are consumed.
                if (item3.Mode!='E' || item3.Mode=='E' && item3.FieldID!="72C227269FDFCB68") {
                    do {
                        item3 = sr.Read();
                    } while ((item3.Mode!='E' || item3.FieldID != "72C227269FDFCB68") && !sr.EndFile);
                }
                break;
                } //End Case List
            // Dead is read exactly like Characters, with the same element class identifier and the
            // same resolution order. An element whose hash was registered while reading Characters
            // can resolve through sr.Objects to that same instance.
            case "42AD35E92204B8ED": {
                FSItem item4 = i;
                if (i.ListType=="List" && i.FieldType=="Class" && i.ClassID=="76022725F5247906") { //List
                    item4 = sr.Read(); //Array item
                    Int32.TryParse(item4.Value, out int c);
                    // A new clList is built on every matching read, so Dead never keeps entries
                    // from before this load.
                    Dead = new clList<clCharacter>(new clCharacter[c]);
                    //add items
                    for (int j = 0; j < c; j++) {
                        item4 = sr.Read();
                        if (item4.Mode=='E' && item4.FieldID == "42AD35E92204B8ED") break;
                        long eID = 0;
                        uint hash = 0;
                        clCharacter retVal=null;
                        if (!String.IsNullOrEmpty(item4.StaticID) && item4.StaticID!="0") Int64.TryParse(item4.StaticID, out eID);
                        if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clCharacter)ClassCreator.StaticObjects[eID]; else {
                            if (!String.IsNullOrEmpty(item4.Hash) && item4.Hash!="0") UInt32.TryParse(item4.Hash, out hash);
                            if (hash!=0 && sr.Exists(hash)) retVal = (clCharacter)sr.Objects[hash]; else {
                                if (item4.Mode=='P') {
                                    /*possible weirdness because the current item
                                    is consumed, so cannot put it back*/
                                } else {
                                    retVal = new clCharacter();
                                    if (hash!=0) sr.Objects[hash] = retVal;
                                    retVal.Load(sr);
                                }
                            }
                        }
                        // Entries are placed by position j, so Dead's order matches the element
                        // order in the stream.
                        Dead[j] = retVal;
                    }
                }
                if (item4.Mode!='E' || item4.Mode=='E' && item4.FieldID!="42AD35E92204B8ED") {
                    do {
                        item4 = sr.Read();
                    } while ((item4.Mode!='E' || item4.FieldID != "42AD35E92204B8ED") && !sr.EndFile);
                }
                break;
                } //End Case List
            // Single clCharacter field, using the same element class identifier as the character
            // lists. Its header carries its own StaticID and Hash.
            case "29C2FE8F159F0979": {
                FSItem item5 = i;
                if (i.FieldType=="Class" && i.ClassID=="76022725F5247906") {
                    if (item5.Mode=='E' && item5.FieldID=="29C2FE8F159F0979") {
                        break; /*EndClass, this is default*/
                    }
                    long eID = 0;
                    uint hash = 0;
                    clCharacter retVal=null;
                    if (!String.IsNullOrEmpty(item5.StaticID) && item5.StaticID!="0") Int64.TryParse(item5.StaticID, out eID);
                    if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clCharacter)ClassCreator.StaticObjects[eID]; else {
                        if (!String.IsNullOrEmpty(item5.Hash) && item5.Hash!="0") UInt32.TryParse(item5.Hash, out hash);
                        if (hash!=0 && sr.Exists(hash)) retVal = (clCharacter)sr.Objects[hash]; else {
                            if (item5.Mode=='P') {
                                /*possible weirdness because the current item
                                is consumed, so cannot put it back*/
                            } else {
                                retVal = new clCharacter();
                                if (hash!=0) sr.Objects[hash] = retVal;
                                retVal.Load(sr);
                            }
                        }
                    }
                    // If sr.Exists reports Mage's hash as known, Mage is the instance stored in
                    // sr.Objects under that hash. That instance may be one created while reading
                    // an earlier list field.
                    Mage = retVal;
                } else {
                    if (item5.Mode!='E' || item5.Mode=='E' && item5.FieldID!="29C2FE8F159F0979") {
                        do {
                            item5 = sr.Read();
                        } while ((item5.Mode!='E' || item5.FieldID != "29C2FE8F159F0979") && !sr.EndFile);
                    }
                }
                break;
                } //End Case Class
            // Quest list. Its elements are clQuest objects, checked against a different class
            // identifier than the character fields.
            case "3C422CB965FF9B1E": {
                FSItem item6 = i;
                if (i.ListType=="List" && i.FieldType=="Class" && i.ClassID=="38022CB4D9D41B38") { //List
                    item6 = sr.Read(); //Array item
                    Int32.TryParse(item6.Value, out int c);
                    // A count of 0 still assigns a clList built over an empty array, so Quests is
                    // not null after a matching header.
                    Quests = new clList<clQuest>(new clQuest[c]);
                    //add items
                    for (int j = 0; j < c; j++) {
                        item6 = sr.Read();
                        if (item6.Mode=='E' && item6.FieldID == "3C422CB965FF9B1E") break;
                        long eID = 0;
                        uint hash = 0;
                        clQuest retVal=null;
                        if (!String.IsNullOrEmpty(item6.StaticID) && item6.StaticID!="0") Int64.TryParse(item6.StaticID, out eID);
                        if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clQuest)ClassCreator.StaticObjects[eID]; else {
                            if (!String.IsNullOrEmpty(item6.Hash) && item6.Hash!="0") UInt32.TryParse(item6.Hash, out hash);
                            if (hash!=0 && sr.Exists(hash)) retVal = (clQuest)sr.Objects[hash]; else {
                                if (item6.Mode=='P') {
                                    /*possible weirdness because the current item
                                    is consumed, so cannot put it back*/
                                } else {
                                    retVal = new clQuest();
                                    if (hash!=0) sr.Objects[hash] = retVal;
                                    retVal.Load(sr);
                                }
                            }
                        }
                        Quests[j] = retVal;
                    }
                }
                if (item6.Mode!='E' || item6.Mode=='E' && item6.FieldID!="3C422CB965FF9B1E") {
                    do {
                        item6 = sr.Read();
                    } while ((item6.Mode!='E' || item6.FieldID != "3C422CB965FF9B1E") && !sr.EndFile);
                }
                break;
                } //End Case List
            // Same record layout as Quests, but the target is a standard List rather than clList.
            case "736A44AF6C0668EF": {
                FSItem item7 = i;
                if (i.ListType=="List" && i.FieldType=="Class" && i.ClassID=="38022CB4D9D41B38") { //List
                    item7 = sr.Read(); //Array item
                    Int32.TryParse(item7.Value, out int c);
                    // A List<clQuest> built from an array of c nulls has Count equal to c, which
                    // is why the loop can assign OldQuests[j] by index. Assigning at an index of
                    // Count or more would throw ArgumentOutOfRangeException.
                    OldQuests = new List<clQuest>(new clQuest[c]);
                    //add items
                    for (int j = 0; j < c; j++) {
                        item7 = sr.Read();
                        if (item7.Mode=='E' && item7.FieldID == "736A44AF6C0668EF") break;
                        long eID = 0;
                        uint hash = 0;
                        clQuest retVal=null;
                        if (!String.IsNullOrEmpty(item7.StaticID) && item7.StaticID!="0") Int64.TryParse(item7.StaticID, out eID);
                        if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clQuest)ClassCreator.StaticObjects[eID]; else {
                            if (!String.IsNullOrEmpty(item7.Hash) && item7.Hash!="0") UInt32.TryParse(item7.Hash, out hash);
                            if (hash!=0 && sr.Exists(hash)) retVal = (clQuest)sr.Objects[hash]; else {
                                if (item7.Mode=='P') {
                                    /*possible weirdness because the current item
                                    is consumed, so cannot put it back*/
                                } else {
                                    retVal = new clQuest();
                                    if (hash!=0) sr.Objects[hash] = retVal;
                                    retVal.Load(sr);
                                }
                            }
                        }
                        // If an end record cuts the loop short, the remaining entries stay null
                        // and still count toward OldQuests.Count.
                        OldQuests[j] = retVal;
                    }
                }
                if (item7.Mode!='E' || item7.Mode=='E' && item7.FieldID!="736A44AF6C0668EF") {
                    do {
                        item7 = sr.Read();
                    } while ((item7.Mode!='E' || item7.FieldID != "736A44AF6C0668EF") && !sr.EndFile);
                }
                break;
                } //End Case List
            // clItem list, read with the same count, element and end-record sequence as the lists
            // above.
            case "4642AB3BCA51C54B": {
                FSItem item8 = i;
                if (i.ListType=="List" && i.FieldType=="Class" && i.ClassID=="5A8232FE469AC6D7") { //List
                    item8 = sr.Read(); //Array item
                    Int32.TryParse(item8.Value, out int c);
                    // Built fresh from the count on each matching header. Any earlier Items
                    // collection is replaced, not extended.
                    Items = new clList<clItem>(new clItem[c]);
                    //add items
                    for (int j = 0; j < c; j++) {
                        item8 = sr.Read();
                        if (item8.Mode=='E' && item8.FieldID == "4642AB3BCA51C54B") break;
                        long eID = 0;
                        uint hash = 0;
                        clItem retVal=null;
                        if (!String.IsNullOrEmpty(item8.StaticID) && item8.StaticID!="0") Int64.TryParse(item8.StaticID, out eID);
                        if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clItem)ClassCreator.StaticObjects[eID]; else {
                            if (!String.IsNullOrEmpty(item8.Hash) && item8.Hash!="0") UInt32.TryParse(item8.Hash, out hash);
                            if (hash!=0 && sr.Exists(hash)) retVal = (clItem)sr.Objects[hash]; else {
                                if (item8.Mode=='P') {
                                    /*possible weirdness because the current item
                                    is consumed, so cannot put it back*/
                                } else {
                                    retVal = new clItem();
                                    if (hash!=0) sr.Objects[hash] = retVal;
                                    retVal.Load(sr);
                                }
                            }
                        }
                        Items[j] = retVal;
                    }
                }
                if (item8.Mode!='E' || item8.Mode=='E' && item8.FieldID!="4642AB3BCA51C54B") {
                    do {
                        item8 = sr.Read();
                    } while ((item8.Mode!='E' || item8.FieldID != "4642AB3BCA51C54B") && !sr.EndFile);
                }
                break;
                } //End Case List
            // clRitual list. The element class identifier must match exactly; otherwise the whole
            // list is skipped and Rituals keeps its previous value.
            case "632FFA811A03712E": {
                FSItem item9 = i;
                if (i.ListType=="List" && i.FieldType=="Class" && i.ClassID=="592FF8A9D40366A1") { //List
                    item9 = sr.Read(); //Array item
                    Int32.TryParse(item9.Value, out int c);
                    Rituals = new clList<clRitual>(new clRitual[c]);
                    //add items
                    for (int j = 0; j < c; j++) {
                        item9 = sr.Read();
                        if (item9.Mode=='E' && item9.FieldID == "632FFA811A03712E") break;
                        long eID = 0;
                        uint hash = 0;
                        clRitual retVal=null;
                        if (!String.IsNullOrEmpty(item9.StaticID) && item9.StaticID!="0") Int64.TryParse(item9.StaticID, out eID);
                        if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clRitual)ClassCreator.StaticObjects[eID]; else {
                            if (!String.IsNullOrEmpty(item9.Hash) && item9.Hash!="0") UInt32.TryParse(item9.Hash, out hash);
                            if (hash!=0 && sr.Exists(hash)) retVal = (clRitual)sr.Objects[hash]; else {
                                if (item9.Mode=='P') {
                                    /*possible weirdness because the current item
                                    is consumed, so cannot put it back*/
                                } else {
                                    retVal = new clRitual();
                                    if (hash!=0) sr.Objects[hash] = retVal;
                                    retVal.Load(sr);
                                }
                            }
                        }
                        // Each resolved ritual, or null for a 'P' element, goes to slot j.
                        Rituals[j] = retVal;
                    }
                }
                if (item9.Mode!='E' || item9.Mode=='E' && item9.FieldID!="632FFA811A03712E") {
                    do {
                        item9 = sr.Read();
                    } while ((item9.Mode!='E' || item9.FieldID != "632FFA811A03712E") && !sr.EndFile);
                }
                break;
                } //End Case List
            // Integer scalar, read directly from the header record.
            case "0282A740A1310E28": {
                FSItem item10 = i;
                if (i.FieldType=="Int") {
                    if (item10.Mode=='E' && item10.FieldID=="0282A740A1310E28") {
                        break; /*EndClass, this is default*/
                    }
                    // AsInt converts the value on this header. What it returns for non-numeric
                    // text is decided inside FSItem.
                    Time = item10.AsInt();
                } else {
                    if (item10.Mode!='E' || item10.Mode=='E' && item10.FieldID!="0282A740A1310E28") {
                        do {
                            item10 = sr.Read();
                        } while ((item10.Mode!='E' || item10.FieldID != "0282A740A1310E28") && !sr.EndFile);
                    }
                }
                break;
                } //End Case Int
            // Single clMap object field, resolved in the same order as Game: StaticID first, then
            // Hash, then a new instance.
            case "4C4330CEB8587B8B": {
                FSItem item11 = i;
                if (i.FieldType=="Class" && i.ClassID=="234330E263423D3A") {
                    if (item11.Mode=='E' && item11.FieldID=="4C4330CEB8587B8B") {
                        break; /*EndClass, this is default*/
                    }
                    long eID = 0;
                    uint hash = 0;
                    clMap retVal=null;
                    if (!String.IsNullOrEmpty(item11.StaticID) && item11.StaticID!="0") Int64.TryParse(item11.StaticID, out eID);
                    if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clMap)ClassCreator.StaticObjects[eID]; else {
                        if (!String.IsNullOrEmpty(item11.Hash) && item11.Hash!="0") UInt32.TryParse(item11.Hash, out hash);
                        if (hash!=0 && sr.Exists(hash)) retVal = (clMap)sr.Objects[hash]; else {
                            if (item11.Mode=='P') {
                                /*possible weirdness because the current item
                                is consumed, so cannot put it back*/
                            } else {
                                retVal = new clMap();
                                if (hash!=0) sr.Objects[hash] = retVal;
                                retVal.Load(sr);
                            }
                        }
                    }
                    // Map is overwritten only when the header matches. A mismatched header leaves
                    // the previous map in place.
                    Map = retVal;
                } else {
                    if (item11.Mode!='E' || item11.Mode=='E' && item11.FieldID!="4C4330CEB8587B8B") {
                        do {
                            item11 = sr.Read();
                        } while ((item11.Mode!='E' || item11.FieldID != "4C4330CEB8587B8B") && !sr.EndFile);
                    }
                }
                break;
                } //End Case Class
            // Fixed-size array field. ListType must be "Array1" here, and the target is a plain
            // clTaskType array rather than a list wrapper.
            case "1602EEAE51AB9FC8": {
                FSItem item12 = i;
                if (i.ListType=="Array1" && i.FieldType=="Class" && i.ClassID=="0F42EEAD4DACF3C2") { //List
                    item12 = sr.Read(); //Array item
                    Int32.TryParse(item12.Value, out int c);
                    // The array length is exactly c from the count record. Elements not delivered
                    // before the end record stay null, and the length never grows past c.
                    StudentSchedule = new clTaskType[c];
                    //add items
                    for (int j = 0; j < c; j++) {
                        item12 = sr.Read();
                        if (item12.Mode=='E' && item12.FieldID == "1602EEAE51AB9FC8") break;
                        long eID = 0;
                        uint hash = 0;
                        clTaskType retVal=null;
                        if (!String.IsNullOrEmpty(item12.StaticID) && item12.StaticID!="0") Int64.TryParse(item12.StaticID, out eID);
                        if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clTaskType)ClassCreator.StaticObjects[eID]; else {
                            if (!String.IsNullOrEmpty(item12.Hash) && item12.Hash!="0") UInt32.TryParse(item12.Hash, out hash);
                            if (hash!=0 && sr.Exists(hash)) retVal = (clTaskType)sr.Objects[hash]; else {
                                if (item12.Mode=='P') {
                                    /*possible weirdness because the current item
                                    is consumed, so cannot put it back*/
                                } else {
                                    retVal = new clTaskType();
                                    if (hash!=0) sr.Objects[hash] = retVal;
                                    retVal.Load(sr);
                                }
                            }
                        }
                        // Element records beyond c are not read by this loop. The scan below
                        // consumes them while it looks for the end record.
                        StudentSchedule[j] = retVal;
                    }
                }
                if (item12.Mode!='E' || item12.Mode=='E' && item12.FieldID!="1602EEAE51AB9FC8") {
                    do {
                        item12 = sr.Read();
                    } while ((item12.Mode!='E' || item12.FieldID != "1602EEAE51AB9FC8") && !sr.EndFile);
                }
                break;
                } //End Case List
            // Array of clTask. Its class identifier is distinct from the one used by the
            // clTaskType arrays around it.
            case "5A02EEAE8AFE8018": {
                FSItem item13 = i;
                if (i.ListType=="Array1" && i.FieldType=="Class" && i.ClassID=="3282EEADAF7BAC37") { //List
                    item13 = sr.Read(); //Array item
                    Int32.TryParse(item13.Value, out int c);
                    // The length comes only from the count record. A count of 0 gives an empty
                    // array, not null.
                    MageSchedule = new clTask[c];
                    //add items
                    for (int j = 0; j < c; j++) {
                        item13 = sr.Read();
                        if (item13.Mode=='E' && item13.FieldID == "5A02EEAE8AFE8018") break;
                        long eID = 0;
                        uint hash = 0;
                        clTask retVal=null;
                        if (!String.IsNullOrEmpty(item13.StaticID) && item13.StaticID!="0") Int64.TryParse(item13.StaticID, out eID);
                        if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clTask)ClassCreator.StaticObjects[eID]; else {
                            if (!String.IsNullOrEmpty(item13.Hash) && item13.Hash!="0") UInt32.TryParse(item13.Hash, out hash);
                            if (hash!=0 && sr.Exists(hash)) retVal = (clTask)sr.Objects[hash]; else {
                                if (item13.Mode=='P') {
                                    /*possible weirdness because the current item
                                    is consumed, so cannot put it back*/
                                } else {
                                    retVal = new clTask();
                                    if (hash!=0) sr.Objects[hash] = retVal;
                                    retVal.Load(sr);
                                }
                            }
                        }
                        MageSchedule[j] = retVal;
                    }
                }
                if (item13.Mode!='E' || item13.Mode=='E' && item13.FieldID!="5A02EEAE8AFE8018") {
                    do {
                        item13 = sr.Read();
                    } while ((item13.Mode!='E' || item13.FieldID != "5A02EEAE8AFE8018") && !sr.EndFile);
                }
                break;
                } //End Case List
            // Uses the same clTaskType class identifier as StudentSchedule. A task type shared by
            // hash between the two schedules can therefore resolve to one instance.
            case "0602EEAE98402222": {
                FSItem item14 = i;
                if (i.ListType=="Array1" && i.FieldType=="Class" && i.ClassID=="0F42EEAD4DACF3C2") { //List
                    item14 = sr.Read(); //Array item
                    Int32.TryParse(item14.Value, out int c);
                    QuestSchedule = new clTaskType[c];
                    //add items
                    for (int j = 0; j < c; j++) {
                        item14 = sr.Read();
                        if (item14.Mode=='E' && item14.FieldID == "0602EEAE98402222") break;
                        long eID = 0;
                        uint hash = 0;
                        clTaskType retVal=null;
                        if (!String.IsNullOrEmpty(item14.StaticID) && item14.StaticID!="0") Int64.TryParse(item14.StaticID, out eID);
                        if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clTaskType)ClassCreator.StaticObjects[eID]; else {
                            if (!String.IsNullOrEmpty(item14.Hash) && item14.Hash!="0") UInt32.TryParse(item14.Hash, out hash);
                            if (hash!=0 && sr.Exists(hash)) retVal = (clTaskType)sr.Objects[hash]; else {
                                if (item14.Mode=='P') {
                                    /*possible weirdness because the current item
                                    is consumed, so cannot put it back*/
                                } else {
                                    retVal = new clTaskType();
                                    if (hash!=0) sr.Objects[hash] = retVal;
                                    retVal.Load(sr);
                                }
                            }
                        }
                        // Each slot receives either a resolved clTaskType or null.
                        QuestSchedule[j] = retVal;
                    }
                }
                if (item14.Mode!='E' || item14.Mode=='E' && item14.FieldID!="0602EEAE98402222") {
                    do {
                        item14 = sr.Read();
                    } while ((item14.Mode!='E' || item14.FieldID != "0602EEAE98402222") && !sr.EndFile);
                }
                break;
                } //End Case List
            // A third clTaskType array, read the same way. Its length comes only from its own
            // count record.
            case "2382EEB957D50E4D": {
                FSItem item15 = i;
                if (i.ListType=="Array1" && i.FieldType=="Class" && i.ClassID=="0F42EEAD4DACF3C2") { //List
                    item15 = sr.Read(); //Array item
                    Int32.TryParse(item15.Value, out int c);
                    DefaultSchedule = new clTaskType[c];
                    //add items
                    for (int j = 0; j < c; j++) {
                        item15 = sr.Read();
                        if (item15.Mode=='E' && item15.FieldID == "2382EEB957D50E4D") break;
                        long eID = 0;
                        uint hash = 0;
                        clTaskType retVal=null;
                        if (!String.IsNullOrEmpty(item15.StaticID) && item15.StaticID!="0") Int64.TryParse(item15.StaticID, out eID);
                        if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clTaskType)ClassCreator.StaticObjects[eID]; else {
                            if (!String.IsNullOrEmpty(item15.Hash) && item15.Hash!="0") UInt32.TryParse(item15.Hash, out hash);
                            if (hash!=0 && sr.Exists(hash)) retVal = (clTaskType)sr.Objects[hash]; else {
                                if (item15.Mode=='P') {
                                    /*possible weirdness because the current item
                                    is consumed, so cannot put it back*/
                                } else {
                                    retVal = new clTaskType();
                                    if (hash!=0) sr.Objects[hash] = retVal;
                                    retVal.Load(sr);
                                }
                            }
                        }
                        DefaultSchedule[j] = retVal;
                    }
                }
                if (item15.Mode!='E' || item15.Mode=='E' && item15.FieldID!="2382EEB957D50E4D") {
                    do {
                        item15 = sr.Read();
                    } while ((item15.Mode!='E' || item15.FieldID != "2382EEB957D50E4D") && !sr.EndFile);
                }
                break;
                } //End Case List
            // Another clCharacter list. Through shared hashes an entry here can be the same object
            // as an entry in Characters.
            case "7F734954AF05D1EC": {
                FSItem item16 = i;
                if (i.ListType=="List" && i.FieldType=="Class" && i.ClassID=="76022725F5247906") { //List
                    item16 = sr.Read(); //Array item
                    Int32.TryParse(item16.Value, out int c);
                    Idlers = new clList<clCharacter>(new clCharacter[c]);
                    //add items
                    for (int j = 0; j < c; j++) {
                        item16 = sr.Read();
                        if (item16.Mode=='E' && item16.FieldID == "7F734954AF05D1EC") break;
                        long eID = 0;
                        uint hash = 0;
                        clCharacter retVal=null;
                        if (!String.IsNullOrEmpty(item16.StaticID) && item16.StaticID!="0") Int64.TryParse(item16.StaticID, out eID);
                        if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clCharacter)ClassCreator.StaticObjects[eID]; else {
                            if (!String.IsNullOrEmpty(item16.Hash) && item16.Hash!="0") UInt32.TryParse(item16.Hash, out hash);
                            if (hash!=0 && sr.Exists(hash)) retVal = (clCharacter)sr.Objects[hash]; else {
                                if (item16.Mode=='P') {
                                    /*possible weirdness because the current item
                                    is consumed, so cannot put it back*/
                                } else {
                                    retVal = new clCharacter();
                                    if (hash!=0) sr.Objects[hash] = retVal;
                                    retVal.Load(sr);
                                }
                            }
                        }
                        Idlers[j] = retVal;
                    }
                }
                if (item16.Mode!='E' || item16.Mode=='E' && item16.FieldID!="7F734954AF05D1EC") {
                    do {
                        item16 = sr.Read();
                    } while ((item16.Mode!='E' || item16.FieldID != "7F734954AF05D1EC") && !sr.EndFile);
                }
                break;
                } //End Case List
            // Dictionary field with ListType "Dict". Each element's key is carried on that
            // element's own header record.
            case "3D0304B67695CE35": {
                FSItem item17 = i;
                if (i.ListType=="Dict" && i.FieldType=="Class" && i.ClassID=="6DC2857FDFD7C65D") { //List
                    item17 = sr.Read(); //Array item
                    Int32.TryParse(item17.Value, out int c);
                    // c is only the initial capacity. Count reflects the entries actually stored.
                    // A negative count makes this constructor throw ArgumentOutOfRangeException.
                    Knowledge = new Dictionary<long, clKnowledge>(c);
                    //add items
                    for (int j = 0; j < c; j++) {
                        item17 = sr.Read();
                        if (item17.Mode=='E' && item17.FieldID == "3D0304B67695CE35") break;
                        long eID = 0;
                        uint hash = 0;
                        clKnowledge retVal=null;
                        if (!String.IsNullOrEmpty(item17.StaticID) && item17.StaticID!="0") Int64.TryParse(item17.StaticID, out eID);
                        if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clKnowledge)ClassCreator.StaticObjects[eID]; else {
                            if (!String.IsNullOrEmpty(item17.Hash) && item17.Hash!="0") UInt32.TryParse(item17.Hash, out hash);
                            if (hash!=0 && sr.Exists(hash)) retVal = (clKnowledge)sr.Objects[hash]; else {
                                if (item17.Mode=='P') {
                                    /*possible weirdness because the current item
                                    is consumed, so cannot put it back*/
                                } else {
                                    retVal = new clKnowledge();
                                    if (hash!=0) sr.Objects[hash] = retVal;
                                    retVal.Load(sr);
                                }
                            }
                        }
                        // Indexer assignment overwrites on a repeated key. For example, two
                        // elements with key 7 leave one entry holding the second value. With Mode
                        // 'P' the key is stored with a null value.
                        Knowledge[item17.KeyAsLong()] = retVal;
                    }
                }
                if (item17.Mode!='E' || item17.Mode=='E' && item17.FieldID!="3D0304B67695CE35") {
                    do {
                        item17 = sr.Read();
                    } while ((item17.Mode!='E' || item17.FieldID != "3D0304B67695CE35") && !sr.EndFile);
                }
                break;
                } //End Case List
            // Dictionary of clEventList, keyed by a long taken from each element header.
            case "2B16CC2FE704E8E3": {
                FSItem item18 = i;
                if (i.ListType=="Dict" && i.FieldType=="Class" && i.ClassID=="1BEDC8EAAD09D5E5") { //List
                    item18 = sr.Read(); //Array item
                    Int32.TryParse(item18.Value, out int c);
                    DangerKnowledge = new Dictionary<long, clEventList>(c);
                    //add items
                    for (int j = 0; j < c; j++) {
                        item18 = sr.Read();
                        if (item18.Mode=='E' && item18.FieldID == "2B16CC2FE704E8E3") break;
                        long eID = 0;
                        uint hash = 0;
                        clEventList retVal=null;
                        if (!String.IsNullOrEmpty(item18.StaticID) && item18.StaticID!="0") Int64.TryParse(item18.StaticID, out eID);
                        if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clEventList)ClassCreator.StaticObjects[eID]; else {
                            if (!String.IsNullOrEmpty(item18.Hash) && item18.Hash!="0") UInt32.TryParse(item18.Hash, out hash);
                            if (hash!=0 && sr.Exists(hash)) retVal = (clEventList)sr.Objects[hash]; else {
                                if (item18.Mode=='P') {
                                    /*possible weirdness because the current item
                                    is consumed, so cannot put it back*/
                                } else {
                                    retVal = new clEventList();
                                    if (hash!=0) sr.Objects[hash] = retVal;
                                    retVal.Load(sr);
                                }
                            }
                        }
                        // Same overwrite rule as Knowledge: a duplicate key replaces the earlier
                        // value instead of throwing.
                        DangerKnowledge[item18.KeyAsLong()] = retVal;
                    }
                }
                if (item18.Mode!='E' || item18.Mode=='E' && item18.FieldID!="2B16CC2FE704E8E3") {
                    do {
                        item18 = sr.Read();
                    } while ((item18.Mode!='E' || item18.FieldID != "2B16CC2FE704E8E3") && !sr.EndFile);
                }
                break;
                } //End Case List
            // clIngredientList dictionary, read with the same count-then-elements layout as the
            // other dictionaries.
            case "2683098A2CE1CD52": {
                FSItem item19 = i;
                if (i.ListType=="Dict" && i.FieldType=="Class" && i.ClassID=="69430A5895CC6044") { //List
                    item19 = sr.Read(); //Array item
                    Int32.TryParse(item19.Value, out int c);
                    Ingredients = new Dictionary<long, clIngredientList>(c);
                    //add items
                    for (int j = 0; j < c; j++) {
                        item19 = sr.Read();
                        if (item19.Mode=='E' && item19.FieldID == "2683098A2CE1CD52") break;
                        long eID = 0;
                        uint hash = 0;
                        clIngredientList retVal=null;
                        if (!String.IsNullOrEmpty(item19.StaticID) && item19.StaticID!="0") Int64.TryParse(item19.StaticID, out eID);
                        if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clIngredientList)ClassCreator.StaticObjects[eID]; else {
                            if (!String.IsNullOrEmpty(item19.Hash) && item19.Hash!="0") UInt32.TryParse(item19.Hash, out hash);
                            if (hash!=0 && sr.Exists(hash)) retVal = (clIngredientList)sr.Objects[hash]; else {
                                if (item19.Mode=='P') {
                                    /*possible weirdness because the current item
                                    is consumed, so cannot put it back*/
                                } else {
                                    retVal = new clIngredientList();
                                    if (hash!=0) sr.Objects[hash] = retVal;
                                    retVal.Load(sr);
                                }
                            }
                        }
                        // The key comes from the element header read at the top of this iteration,
                        // not from the count record.
                        Ingredients[item19.KeyAsLong()] = retVal;
                    }
                }
                if (item19.Mode!='E' || item19.Mode=='E' && item19.FieldID!="2683098A2CE1CD52") {
                    do {
                        item19 = sr.Read();
                    } while ((item19.Mode!='E' || item19.FieldID != "2683098A2CE1CD52") && !sr.EndFile);
                }
                break;
                } //End Case List
            // Integer scalar. A mismatched type skips to this field's end record and leaves
            // CallDeposit unchanged.
            case "4D82FE75499BB414": {
                FSItem item20 = i;
                if (i.FieldType=="Int") {
                    if (item20.Mode=='E' && item20.FieldID=="4D82FE75499BB414") {
                        break; /*EndClass, this is default*/
                    }
                    CallDeposit = item20.AsInt();
                } else {
                    if (item20.Mode!='E' || item20.Mode=='E' && item20.FieldID!="4D82FE75499BB414") {
                        do {
                            item20 = sr.Read();
                        } while ((item20.Mode!='E' || item20.FieldID != "4D82FE75499BB414") && !sr.EndFile);
                    }
                }
                break;
                } //End Case Int
            // Integer scalar, handled like CallDeposit.
            case "173161C5880828A6": {
                FSItem item21 = i;
                if (i.FieldType=="Int") {
                    if (item21.Mode=='E' && item21.FieldID=="173161C5880828A6") {
                        break; /*EndClass, this is default*/
                    }
                    CallToday = item21.AsInt();
                } else {
                    if (item21.Mode!='E' || item21.Mode=='E' && item21.FieldID!="173161C5880828A6") {
                        do {
                            item21 = sr.Read();
                        } while ((item21.Mode!='E' || item21.FieldID != "173161C5880828A6") && !sr.EndFile);
                    }
                }
                break;
                } //End Case Int
            // Integer scalar. The value is taken from the single header record.
            case "4BB1F855D50709C7": {
                FSItem item22 = i;
                if (i.FieldType=="Int") {
                    if (item22.Mode=='E' && item22.FieldID=="4BB1F855D50709C7") {
                        break; /*EndClass, this is default*/
                    }
                    CallsAccepted = item22.AsInt();
                } else {
                    if (item22.Mode!='E' || item22.Mode=='E' && item22.FieldID!="4BB1F855D50709C7") {
                        do {
                            item22 = sr.Read();
                        } while ((item22.Mode!='E' || item22.FieldID != "4BB1F855D50709C7") && !sr.EndFile);
                    }
                }
                break;
                } //End Case Int
            // List of clRollObj stored in a standard List, sized in advance like OldQuests.
            case "03B209107A07C1CD": {
                FSItem item23 = i;
                if (i.ListType=="List" && i.FieldType=="Class" && i.ClassID=="6982FD0466ADE936") { //List
                    item23 = sr.Read(); //Array item
                    Int32.TryParse(item23.Value, out int c);
                    // Count starts at c with all entries null, so the index assignments below stay
                    // in range for every j below c.
                    CallLocations = new List<clRollObj>(new clRollObj[c]);
                    //add items
                    for (int j = 0; j < c; j++) {
                        item23 = sr.Read();
                        if (item23.Mode=='E' && item23.FieldID == "03B209107A07C1CD") break;
                        long eID = 0;
                        uint hash = 0;
                        clRollObj retVal=null;
                        if (!String.IsNullOrEmpty(item23.StaticID) && item23.StaticID!="0") Int64.TryParse(item23.StaticID, out eID);
                        if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clRollObj)ClassCreator.StaticObjects[eID]; else {
                            if (!String.IsNullOrEmpty(item23.Hash) && item23.Hash!="0") UInt32.TryParse(item23.Hash, out hash);
                            if (hash!=0 && sr.Exists(hash)) retVal = (clRollObj)sr.Objects[hash]; else {
                                if (item23.Mode=='P') {
                                    /*possible weirdness because the current item
                                    is consumed, so cannot put it back*/
                                } else {
                                    retVal = new clRollObj();
                                    if (hash!=0) sr.Objects[hash] = retVal;
                                    retVal.Load(sr);
                                }
                            }
                        }
                        CallLocations[j] = retVal;
                    }
                }
                if (item23.Mode!='E' || item23.Mode=='E' && item23.FieldID!="03B209107A07C1CD") {
                    do {
                        item23 = sr.Read();
                    } while ((item23.Mode!='E' || item23.FieldID != "03B209107A07C1CD") && !sr.EndFile);
                }
                break;
                } //End Case List
            // Single clGameLog object field, resolved by StaticID, then Hash, then a new instance.
            case "3A74ABBC4E04CE8A": {
                FSItem item24 = i;
                if (i.FieldType=="Class" && i.ClassID=="3773499FE70450CD") {
                    if (item24.Mode=='E' && item24.FieldID=="3A74ABBC4E04CE8A") {
                        break; /*EndClass, this is default*/
                    }
                    long eID = 0;
                    uint hash = 0;
                    clGameLog retVal=null;
                    if (!String.IsNullOrEmpty(item24.StaticID) && item24.StaticID!="0") Int64.TryParse(item24.StaticID, out eID);
                    if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clGameLog)ClassCreator.StaticObjects[eID]; else {
                        if (!String.IsNullOrEmpty(item24.Hash) && item24.Hash!="0") UInt32.TryParse(item24.Hash, out hash);
                        if (hash!=0 && sr.Exists(hash)) retVal = (clGameLog)sr.Objects[hash]; else {
                            if (item24.Mode=='P') {
                                /*possible weirdness because the current item
                                is consumed, so cannot put it back*/
                            } else {
                                retVal = new clGameLog();
                                if (hash!=0) sr.Objects[hash] = retVal;
                                retVal.Load(sr);
                            }
                        }
                    }
                    // Set to null in the 'P' case, as with the other single-object fields.
                    GameLog = retVal;
                } else {
                    if (item24.Mode!='E' || item24.Mode=='E' && item24.FieldID!="3A74ABBC4E04CE8A") {
                        do {
                            item24 = sr.Read();
                        } while ((item24.Mode!='E' || item24.FieldID != "3A74ABBC4E04CE8A") && !sr.EndFile);
                    }
                }
                break;
                } //End Case Class
            // Integer field named Mode on SM. It is separate from FSItem.Mode, the character that
            // marks 'E' and 'P' records.
            case "19C8F231F403B7C4": {
                FSItem item25 = i;
                if (i.FieldType=="Int") {
                    if (item25.Mode=='E' && item25.FieldID=="19C8F231F403B7C4") {
                        break; /*EndClass, this is default*/
                    }
                    // Assigns SM's own Mode. The record's Mode character was already checked above
                    // and is not stored.
                    Mode = item25.AsInt();
                } else {
                    if (item25.Mode!='E' || item25.Mode=='E' && item25.FieldID!="19C8F231F403B7C4") {
                        do {
                            item25 = sr.Read();
                        } while ((item25.Mode!='E' || item25.FieldID != "19C8F231F403B7C4") && !sr.EndFile);
                    }
                }
                break;
                } //End Case Int
            // clHospitalLog list, with the same count, element and end-record sequence.
            case "5342321D1D04F5D6": {
                FSItem item26 = i;
                if (i.ListType=="List" && i.FieldType=="Class" && i.ClassID=="2F4230E8AE04E19F") { //List
                    item26 = sr.Read(); //Array item
                    Int32.TryParse(item26.Value, out int c);
                    HospitalLog = new clList<clHospitalLog>(new clHospitalLog[c]);
                    //add items
                    for (int j = 0; j < c; j++) {
                        item26 = sr.Read();
                        if (item26.Mode=='E' && item26.FieldID == "5342321D1D04F5D6") break;
                        long eID = 0;
                        uint hash = 0;
                        clHospitalLog retVal=null;
                        if (!String.IsNullOrEmpty(item26.StaticID) && item26.StaticID!="0") Int64.TryParse(item26.StaticID, out eID);
                        if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clHospitalLog)ClassCreator.StaticObjects[eID]; else {
                            if (!String.IsNullOrEmpty(item26.Hash) && item26.Hash!="0") UInt32.TryParse(item26.Hash, out hash);
                            if (hash!=0 && sr.Exists(hash)) retVal = (clHospitalLog)sr.Objects[hash]; else {
                                if (item26.Mode=='P') {
                                    /*possible weirdness because the current item
                                    is consumed, so cannot put it back*/
                                } else {
                                    retVal = new clHospitalLog();
                                    if (hash!=0) sr.Objects[hash] = retVal;
                                    retVal.Load(sr);
                                }
                            }
                        }
                        HospitalLog[j] = retVal;
                    }
                }
                if (item26.Mode!='E' || item26.Mode=='E' && item26.FieldID!="5342321D1D04F5D6") {
                    do {
                        item26 = sr.Read();
                    } while ((item26.Mode!='E' || item26.FieldID != "5342321D1D04F5D6") && !sr.EndFile);
                }
                break;
                } //End Case List
            // clKnowledgeList dictionary. Keys come from KeyAsLong on each element header, and
            // repeated keys overwrite.
            case "2FB274CA27058B0A": {
                FSItem item27 = i;
                if (i.ListType=="Dict" && i.FieldType=="Class" && i.ClassID=="37CE3C793BEDDA88") { //List
                    item27 = sr.Read(); //Array item
                    Int32.TryParse(item27.Value, out int c);
                    BookKnowledge = new Dictionary<long, clKnowledgeList>(c);
                    //add items
                    for (int j = 0; j < c; j++) {
                        item27 = sr.Read();
                        if (item27.Mode=='E' && item27.FieldID == "2FB274CA27058B0A") break;
                        long eID = 0;
                        uint hash = 0;
                        clKnowledgeList retVal=null;
                        if (!String.IsNullOrEmpty(item27.StaticID) && item27.StaticID!="0") Int64.TryParse(item27.StaticID, out eID);
                        if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clKnowledgeList)ClassCreator.StaticObjects[eID]; else {
                            if (!String.IsNullOrEmpty(item27.Hash) && item27.Hash!="0") UInt32.TryParse(item27.Hash, out hash);
                            if (hash!=0 && sr.Exists(hash)) retVal = (clKnowledgeList)sr.Objects[hash]; else {
                                if (item27.Mode=='P') {
                                    /*possible weirdness because the current item
                                    is consumed, so cannot put it back*/
                                } else {
                                    retVal = new clKnowledgeList();
                                    if (hash!=0) sr.Objects[hash] = retVal;
                                    retVal.Load(sr);
                                }
                            }
                        }
                        BookKnowledge[item27.KeyAsLong()] = retVal;
                    }
                }
                if (item27.Mode!='E' || item27.Mode=='E' && item27.FieldID!="2FB274CA27058B0A") {
                    do {
                        item27 = sr.Read();
                    } while ((item27.Mode!='E' || item27.FieldID != "2FB274CA27058B0A") && !sr.EndFile);
                }
                break;
                } //End Case List
            // Single clGameSettings object field. A registered static instance is reused without
            // reading its data from the stream.
            case "3D4B1CB03D0575D4": {
                FSItem item28 = i;
                if (i.FieldType=="Class" && i.ClassID=="0E4B1BF5E1057328") {
                    if (item28.Mode=='E' && item28.FieldID=="3D4B1CB03D0575D4") {
                        break; /*EndClass, this is default*/
                    }
                    long eID = 0;
                    uint hash = 0;
                    clGameSettings retVal=null;
                    if (!String.IsNullOrEmpty(item28.StaticID) && item28.StaticID!="0") Int64.TryParse(item28.StaticID, out eID);
                    if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clGameSettings)ClassCreator.StaticObjects[eID]; else {
                        if (!String.IsNullOrEmpty(item28.Hash) && item28.Hash!="0") UInt32.TryParse(item28.Hash, out hash);
                        if (hash!=0 && sr.Exists(hash)) retVal = (clGameSettings)sr.Objects[hash]; else {
                            if (item28.Mode=='P') {
                                /*possible weirdness because the current item
                                is consumed, so cannot put it back*/
                            } else {
                                retVal = new clGameSettings();
                                if (hash!=0) sr.Objects[hash] = retVal;
                                retVal.Load(sr);
                            }
                        }
                    }
                    Settings = retVal;
                } else {
                    if (item28.Mode!='E' || item28.Mode=='E' && item28.FieldID!="3D4B1CB03D0575D4") {
                        do {
                            item28 = sr.Read();
                        } while ((item28.Mode!='E' || item28.FieldID != "3D4B1CB03D0575D4") && !sr.EndFile);
                    }
                }
                break;
                } //End Case Class
            // Single clSpire object field, resolved in the same order as the other object fields.
            case "571BC4DFF806182C": {
                FSItem item29 = i;
                if (i.FieldType=="Class" && i.ClassID=="6C02E86369BAA1E7") {
                    if (item29.Mode=='E' && item29.FieldID=="571BC4DFF806182C") {
                        break; /*EndClass, this is default*/
                    }
                    long eID = 0;
                    uint hash = 0;
                    clSpire retVal=null;
                    if (!String.IsNullOrEmpty(item29.StaticID) && item29.StaticID!="0") Int64.TryParse(item29.StaticID, out eID);
                    if (eID!=0 && ClassCreator.StaticObjects.ContainsKey(eID)) retVal = (clSpire)ClassCreator.StaticObjects[eID]; else {
                        if (!String.IsNullOrEmpty(item29.Hash) && item29.Hash!="0") UInt32.TryParse(item29.Hash, out hash);
                        if (hash!=0 && sr.Exists(hash)) retVal = (clSpire)sr.Objects[hash]; else {
                            if (item29.Mode=='P') {
                                /*possible weirdness because the current item
                                is consumed, so cannot put it back*/
                            } else {
                                retVal = new clSpire();
                                if (hash!=0) sr.Objects[hash] = retVal;
                                retVal.Load(sr);
                            }
                        }
                    }
                    Spire = retVal;
                } else {
                    if (item29.Mode!='E' || item29.Mode=='E' && item29.FieldID!="571BC4DFF806182C") {
                        do {
                            item29 = sr.Read();
                        } while ((item29.Mode!='E' || item29.FieldID != "571BC4DFF806182C") && !sr.EndFile);
                    }
                }
                // After the last case, control goes back to the while loop, which reads the next
                // record.
                break;
                } //End Case Class
            } //End Select case
        }
    }
}
}
