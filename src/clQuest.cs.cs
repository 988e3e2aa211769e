/*
 * Writes a quest's state as a flat run of FSItem records on a FileStringSaver. The run opens with
 * an 'O' record, then holds one record or nested block for each field that has a non-default
 * value, and ends with an 'E' record named after the caller's objName and objID. Plain values
 * become 'P' records holding text. A referenced object becomes one of three things: a StaticID
 * reference, a full nested Save into the same stream, or a back-reference carrying only its hash.
 * fs.ObjSet is shared across the whole save and decides which of the last two forms is used.
 * Because of that, the order of the field blocks sets which field carries an object's full record.
 */
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
    public partial class clQuest : BaseObject, LogicEngine.ISerializeBin, LogicEngine.ILoggable
    {
        /// <summary>
        /// objName and objID label the opening and closing records. objHash is a hash string the
        /// caller has already made. key fills KeyValue on the opening record; the dictionary blocks
        /// below use it to attach an entry's key to its nested value. Records go into fs in the
        /// order the blocks appear, and nested Save calls add their records at the point where they
        /// are called.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A single FSItem variable is reused for every record. Each one is built fresh with an
            // object initializer and written straight away, so no field carries over from one
            // record to the next.
            FSItem fsi;

            // A non-empty objID gives a full header with class name, ClassID and FieldID. The
            // single-object fields below call nested Save with their own FieldID, so they get this
            // form.
            if (objID != "")
            {
                fsi = new FSItem('O')
                {
                    Name = objName,
                    FieldType = "Class",
                    ClassID = "38022CB4D9D41B38",
                    FieldID = objID,
                    KeyValue = key,
                    Hash = objHash
                };
                fs.Write(fsi);
            }
            else
            {
                // The short header has only the name, key and hash. List elements and dictionary
                // values are saved with an empty objID, so they get this form. Their element class
                // comes from the ClassID on the enclosing collection header instead.
                fsi = new FSItem('O')
                {
                    Name = objName,
                    KeyValue = key,
                    Hash = objHash
                };
                fs.Write(fsi);
            }

            // Zero counts as unset, and no record is written for it. A quest with ID 0 therefore
            // produces no ID record at all, and a reader can only take its absence to mean the
            // default value.
            if (this.ID != 0)
            {
                fsi = new FSItem('P')
                {
                    Name = "ID",
                    FieldType = "Long",
                    FieldID = "31826FA7165422C5",
                    Value = this.ID.ToString()
                };
                fs.Write(fsi); // ID
            }

            // Each list gets its own 'O'/'E' pair. The header's ClassID names the element class,
            // and its Hash is the list object's own hash, not any element's. A null list writes
            // nothing, which is different from an empty list: an empty list writes a header, a
            // Count of 0 and a closing record.
            if (this.AbItems != null)
            {
                fsi = new FSItem('O')
                {
                    Name = "AbItems",
                    FieldID = "1759FEC925AAF072",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "3B59FE6DC544EA69",
                    Hash = ((uint)this.AbItems.GetHashCode()).ToString()
                };
                fs.Write(fsi); // AbItems
                // The count is written before any element, so the number of element records that
                // follow can be known ahead of time. Its record has no FieldID, because it belongs
                // to the enclosing list block.
                fsi = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.AbItems.Count.ToString()
                };
                fs.Write(fsi); // AbItems.Count
                // Every index produces exactly one record or one nested block, so positions are
                // kept. For example, a list [a, null, b] gives AbItems[0], then AbItems[1] with
                // the value "null", then AbItems[2], with indexes matching the count.
                for (int i = 0; i < this.AbItems.Count; i++) // list
                {
                    if (this.AbItems[i] != null)
                    {
                        // An element with a non-zero clAbilityItem_ObjectID is written only as a
                        // reference by that number. Its contents are not written and it is never
                        // added to ObjSet, so the same element gets this short form each time it
                        // appears.
                        if (this.AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            fsi = new FSItem('P')
                            {
                                Name = "AbItems[" + i + "]",
                                StaticID = this.AbItems[i].clAbilityItem_ObjectID.ToString()
                            };
                            fs.Write(fsi); // AbItems[0] or List[0]
                        }
                        else
                        {
                            // ObjSet holds the signed int hash codes of objects already written in
                            // full during this save. The Hash text is the same code cast to uint.
                            // For example, GetHashCode() of -5 is stored in ObjSet as -5 but
                            // written as "4294967291" (2^32 − 5). Both forms come from the same
                            // call, so the check and the written text always stay in step.
                            if (!fs.ObjSet.Contains(this.AbItems[i].GetHashCode()))
                            {
                                // The hash is added before the recursive Save, not after it. If
                                // the element's own graph leads back to the same object through
                                // code that follows this pattern, that path sees it as already
                                // written and writes a back-reference instead of recursing again.
                                fs.ObjSet.Add(this.AbItems[i].GetHashCode());
                                // The element is saved with an empty objID and an empty key. Its
                                // name is its indexed slot, for example "AbItems[3]", and it
                                // passes its own unsigned hash, so a later back-reference with the
                                // same hash text points to this block.
                                this.AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)this.AbItems[i].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                // The back-reference holds only the unsigned hash, so loading
                                // depends on the earlier full record for the same hash.
                                fsi = new FSItem('P')
                                {
                                    Name = "AbItems[" + i + "]",
                                    Hash = ((uint)this.AbItems[i].GetHashCode()).ToString()
                                };
                                fs.Write(fsi); // AbItems[0] or List[0]
                            }
                        }
                    }
                    else
                    {
                        // A null slot still gets a record with the literal Value "null". Without
                        // it, the elements after this one would appear one index early against the
                        // count written above.
                        fsi = new FSItem('P')
                        {
                            Name = "AbItems[" + i + "]",
                            Value = "null"
                        };
                        fs.Write(fsi); // AbItems[0] or List[0]
                    }
                }
                // The closing record repeats the list's name and FieldID but has no hash or count.
                // It marks where the element records end, and it comes before the next field's
                // records.
                fsi = new FSItem('E')
                {
                    Name = "AbItems",
                    FieldID = "1759FEC925AAF072"
                };
                fs.Write(fsi); // AbItems
            }

            // Single-object fields use the same three-way choice as list elements: StaticID when
            // the object's own ID is non-zero, a full nested Save on first sight, and a hash-only
            // record after that. A null field writes no record.
            if (this.QuestType != null)
            {
                if (this.QuestType.clQuestType_ObjectID != 0)
                {
                    // Unlike a list element reference, a reference in a single field carries
                    // ClassID, FieldType and FieldID as well as the StaticID. Each record for the
                    // field is then self-describing, with no enclosing header to supply the class.
                    fsi = new FSItem('P')
                    {
                        Name = "QuestType",
                        ClassID = "064284D39DED6C24",
                        FieldType = "Class",
                        FieldID = "2D422CB4DB5B63F7",
                        StaticID = this.QuestType.clQuestType_ObjectID.ToString()
                    };
                    fs.Write(fsi); // QuestType
                }
                else
                {
                    if (!fs.ObjSet.Contains(this.QuestType.GetHashCode()))
                    {
                        fs.ObjSet.Add(this.QuestType.GetHashCode());
                        // Here the nested Save gets the field's FieldID as objID, not an empty
                        // string. The nested object's header then has the full form, tied to the
                        // QuestType field.
                        this.QuestType.Save(fs, "QuestType", "2D422CB4DB5B63F7", ((uint)this.QuestType.GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        // This back-reference carries the same ClassID and FieldID as the full and
                        // StaticID forms, so all three forms of the QuestType field agree on class
                        // and field identity.
                        fsi = new FSItem('P')
                        {
                            Name = "QuestType",
                            Hash = ((uint)this.QuestType.GetHashCode()).ToString(),
                            ClassID = "064284D39DED6C24",
                            FieldType = "Class",
                            FieldID = "2D422CB4DB5B63F7"
                        };
                        fs.Write(fsi); // QuestType
                    }
                }
            }

            // State follows the single-object pattern, keyed by clQuestState_ObjectID. Because
            // ObjSet is shared, a State object already written in full by an earlier block in this
            // save is written here only as a hash record.
            if (this.State != null)
            {
                if (this.State.clQuestState_ObjectID != 0)
                {
                    fsi = new FSItem('P')
                    {
                        Name = "State",
                        ClassID = "4E02AC29599B51BC",
                        FieldType = "Class",
                        FieldID = "0C02AC298F6D162E",
                        StaticID = this.State.clQuestState_ObjectID.ToString()
                    };
                    fs.Write(fsi); // State
                }
                else
                {
                    if (!fs.ObjSet.Contains(this.State.GetHashCode()))
                    {
                        fs.ObjSet.Add(this.State.GetHashCode());
                        this.State.Save(fs, "State", "0C02AC298F6D162E", ((uint)this.State.GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "State",
                            Hash = ((uint)this.State.GetHashCode()).ToString(),
                            ClassID = "4E02AC29599B51BC",
                            FieldType = "Class",
                            FieldID = "0C02AC298F6D162E"
                        };
                        fs.Write(fsi); // State
                    }
                }
            }

            // Location's ClassID also appears as the element ClassID of LocationList and
            // DiscoveredLocations. This block runs before those lists, so a location object held
            // both here and in a list has its full record here, and the lists carry hash
            // references to it.
            if (this.Location != null)
            {
                if (this.Location.clLocation_ObjectID != 0)
                {
                    fsi = new FSItem('P')
                    {
                        Name = "Location",
                        ClassID = "724232FE4F1345B8",
                        FieldType = "Class",
                        FieldID = "60C232FF14D6394B",
                        StaticID = this.Location.clLocation_ObjectID.ToString()
                    };
                    fs.Write(fsi); // Location
                }
                else
                {
                    if (!fs.ObjSet.Contains(this.Location.GetHashCode()))
                    {
                        fs.ObjSet.Add(this.Location.GetHashCode());
                        this.Location.Save(fs, "Location", "60C232FF14D6394B", ((uint)this.Location.GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "Location",
                            Hash = ((uint)this.Location.GetHashCode()).ToString(),
                            ClassID = "724232FE4F1345B8",
                            FieldType = "Class",
                            FieldID = "60C232FF14D6394B"
                        };
                        fs.Write(fsi); // Location
                    }
                }
            }

            // Goal is tested on Static_ObjectID, not on a class-prefixed ID member as the other
            // references are. The rest of the pattern is the same: StaticID reference, or a full
            // Save on first sight, or a hash record after that.
            if (this.Goal != null)
            {
                if (this.Goal.Static_ObjectID != 0)
                {
                    fsi = new FSItem('P')
                    {
                        Name = "Goal",
                        ClassID = "2D8241F64EB42F67",
                        FieldType = "Class",
                        FieldID = "49422CB917892062",
                        StaticID = this.Goal.Static_ObjectID.ToString()
                    };
                    fs.Write(fsi); // Goal
                }
                else
                {
                    if (!fs.ObjSet.Contains(this.Goal.GetHashCode()))
                    {
                        fs.ObjSet.Add(this.Goal.GetHashCode());
                        this.Goal.Save(fs, "Goal", "49422CB917892062", ((uint)this.Goal.GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "Goal",
                            Hash = ((uint)this.Goal.GetHashCode()).ToString(),
                            ClassID = "2D8241F64EB42F67",
                            FieldType = "Class",
                            FieldID = "49422CB917892062"
                        };
                        fs.Write(fsi); // Goal
                    }
                }
            }

            // GoalValue, Priority and the other int fields below are each written as a 'P' record
            // with FieldType "Int" and Value from ToString(). The record is written only when the
            // value is non-zero, so zero and "not set" read back the same.
            if (this.GoalValue != 0)
            {
                fsi = new FSItem('P')
                {
                    Name = "GoalValue",
                    FieldType = "Int",
                    FieldID = "36430EF915F0B8BD",
                    Value = this.GoalValue.ToString()
                };
                fs.Write(fsi); // GoalValue
            }

            if (this.Priority != 0)
            {
                fsi = new FSItem('P')
                {
                    Name = "Priority",
                    FieldType = "Int",
                    FieldID = "67AD40EC2E045D6C",
                    Value = this.Priority.ToString()
                };
                fs.Write(fsi); // Priority
            }

            // Bool fields are written only when true, and bool.ToString() makes the Value "True".
            // False is never written, so a missing Permanent record means false.
            if (this.Permanent)
            {
                fsi = new FSItem('P')
                {
                    Name = "Permanent",
                    FieldType = "Bool",
                    FieldID = "7F7DF7246E035E23",
                    Value = this.Permanent.ToString()
                };
                fs.Write(fsi); // Permanent
            }

            // Group1, Group2 and StartGroup all use the same element ClassID and test
            // clCharacter_ObjectID. A character object that is in more than one of these lists is
            // written in full only in the first one reached here, Group1 before Group2 before
            // StartGroup, and as hash records in the rest.
            if (this.Group1 != null)
            {
                fsi = new FSItem('O')
                {
                    Name = "Group1",
                    FieldID = "19822CB8FA66EEAC",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "76022725F5247906",
                    Hash = ((uint)this.Group1.GetHashCode()).ToString()
                };
                fs.Write(fsi); // Group1
                fsi = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.Group1.Count.ToString()
                };
                fs.Write(fsi); // Group1.Count
                for (int i = 0; i < this.Group1.Count; i++) // list
                {
                    if (this.Group1[i] != null)
                    {
                        // A character with a non-zero object ID becomes a bare StaticID record
                        // with no ClassID. The Group1 header above already names the element class
                        // for every slot.
                        if (this.Group1[i].clCharacter_ObjectID != 0)
                        {
                            fsi = new FSItem('P')
                            {
                                Name = "Group1[" + i + "]",
                                StaticID = this.Group1[i].clCharacter_ObjectID.ToString()
                            };
                            fs.Write(fsi); // Group1[0] or List[0]
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(this.Group1[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(this.Group1[i].GetHashCode());
                                this.Group1[i].Save(fs, "Group1[" + i + "]", "", ((uint)this.Group1[i].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fsi = new FSItem('P')
                                {
                                    Name = "Group1[" + i + "]",
                                    Hash = ((uint)this.Group1[i].GetHashCode()).ToString()
                                };
                                fs.Write(fsi); // Group1[0] or List[0]
                            }
                        }
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "Group1[" + i + "]",
                            Value = "null"
                        };
                        fs.Write(fsi); // Group1[0] or List[0]
                    }
                }
                fsi = new FSItem('E')
                {
                    Name = "Group1",
                    FieldID = "19822CB8FA66EEAC"
                };
                fs.Write(fsi); // Group1
            }

            // Group2 follows the Group1 layout exactly, with its own FieldID on both header and
            // closer. Its slots are numbered from 0 on their own, so "Group2[0]" and "Group1[0]"
            // are separate records.
            if (this.Group2 != null)
            {
                fsi = new FSItem('O')
                {
                    Name = "Group2",
                    FieldID = "6942EDFDCBCA82AA",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "76022725F5247906",
                    Hash = ((uint)this.Group2.GetHashCode()).ToString()
                };
                fs.Write(fsi); // Group2
                fsi = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.Group2.Count.ToString()
                };
                fs.Write(fsi); // Group2.Count
                for (int i = 0; i < this.Group2.Count; i++) // list
                {
                    if (this.Group2[i] != null)
                    {
                        if (this.Group2[i].clCharacter_ObjectID != 0)
                        {
                            fsi = new FSItem('P')
                            {
                                Name = "Group2[" + i + "]",
                                StaticID = this.Group2[i].clCharacter_ObjectID.ToString()
                            };
                            fs.Write(fsi); // Group2[0] or List[0]
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(this.Group2[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(this.Group2[i].GetHashCode());
                                this.Group2[i].Save(fs, "Group2[" + i + "]", "", ((uint)this.Group2[i].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fsi = new FSItem('P')
                                {
                                    Name = "Group2[" + i + "]",
                                    Hash = ((uint)this.Group2[i].GetHashCode()).ToString()
                                };
                                fs.Write(fsi); // Group2[0] or List[0]
                            }
                        }
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "Group2[" + i + "]",
                            Value = "null"
                        };
                        fs.Write(fsi); // Group2[0] or List[0]
                    }
                }
                fsi = new FSItem('E')
                {
                    Name = "Group2",
                    FieldID = "6942EDFDCBCA82AA"
                };
                fs.Write(fsi); // Group2
            }

            // StartGroup is the third list using the character element class. Its full records can
            // only appear for characters not already written in full by Group1 or Group2 earlier
            // in this save.
            if (this.StartGroup != null)
            {
                fsi = new FSItem('O')
                {
                    Name = "StartGroup",
                    FieldID = "66C383F55B04794C",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "76022725F5247906",
                    Hash = ((uint)this.StartGroup.GetHashCode()).ToString()
                };
                fs.Write(fsi); // StartGroup
                fsi = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.StartGroup.Count.ToString()
                };
                fs.Write(fsi); // StartGroup.Count
                for (int i = 0; i < this.StartGroup.Count; i++) // list
                {
                    if (this.StartGroup[i] != null)
                    {
                        if (this.StartGroup[i].clCharacter_ObjectID != 0)
                        {
                            fsi = new FSItem('P')
                            {
                                Name = "StartGroup[" + i + "]",
                                StaticID = this.StartGroup[i].clCharacter_ObjectID.ToString()
                            };
                            fs.Write(fsi); // StartGroup[0] or List[0]
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(this.StartGroup[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(this.StartGroup[i].GetHashCode());
                                this.StartGroup[i].Save(fs, "StartGroup[" + i + "]", "", ((uint)this.StartGroup[i].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fsi = new FSItem('P')
                                {
                                    Name = "StartGroup[" + i + "]",
                                    Hash = ((uint)this.StartGroup[i].GetHashCode()).ToString()
                                };
                                fs.Write(fsi); // StartGroup[0] or List[0]
                            }
                        }
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "StartGroup[" + i + "]",
                            Value = "null"
                        };
                        fs.Write(fsi); // StartGroup[0] or List[0]
                    }
                }
                fsi = new FSItem('E')
                {
                    Name = "StartGroup",
                    FieldID = "66C383F55B04794C"
                };
                fs.Write(fsi); // StartGroup
            }

            // Group1Count and Group2Count are stored as separate int fields with their own
            // FieldIDs. They are not computed from Group1.Count or Group2.Count here, and each is
            // written only when non-zero.
            if (this.Group1Count != 0)
            {
                fsi = new FSItem('P')
                {
                    Name = "Group1Count",
                    FieldType = "Int",
                    FieldID = "1042EDFDDADAC30D",
                    Value = this.Group1Count.ToString()
                };
                fs.Write(fsi); // Group1Count
            }

            if (this.Group2Count != 0)
            {
                fsi = new FSItem('P')
                {
                    Name = "Group2Count",
                    FieldType = "Int",
                    FieldID = "5F42EDFDDE807694",
                    Value = this.Group2Count.ToString()
                };
                fs.Write(fsi); // Group2Count
            }

            // Written only when true, with Value "True". Group1First being false and the field
            // being absent look the same in the stream.
            if (this.Group1First)
            {
                fsi = new FSItem('P')
                {
                    Name = "Group1First",
                    FieldType = "Bool",
                    FieldID = "5042EDFDF1F1AB2F",
                    Value = this.Group1First.ToString()
                };
                fs.Write(fsi); // Group1First
            }

            // Items holds objects keyed by clItem_ObjectID. Null slots, static references, first
            // full records and repeat hash records are written in the same way as in the lists
            // above.
            if (this.Items != null)
            {
                fsi = new FSItem('O')
                {
                    Name = "Items",
                    FieldID = "2F8284BB2BEE39AE",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "5A8232FE469AC6D7",
                    Hash = ((uint)this.Items.GetHashCode()).ToString()
                };
                fs.Write(fsi); // Items
                fsi = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.Items.Count.ToString()
                };
                fs.Write(fsi); // Items.Count
                for (int i = 0; i < this.Items.Count; i++) // list
                {
                    if (this.Items[i] != null)
                    {
                        if (this.Items[i].clItem_ObjectID != 0)
                        {
                            fsi = new FSItem('P')
                            {
                                Name = "Items[" + i + "]",
                                StaticID = this.Items[i].clItem_ObjectID.ToString()
                            };
                            fs.Write(fsi); // Items[0] or List[0]
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(this.Items[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(this.Items[i].GetHashCode());
                                this.Items[i].Save(fs, "Items[" + i + "]", "", ((uint)this.Items[i].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fsi = new FSItem('P')
                                {
                                    Name = "Items[" + i + "]",
                                    Hash = ((uint)this.Items[i].GetHashCode()).ToString()
                                };
                                fs.Write(fsi); // Items[0] or List[0]
                            }
                        }
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "Items[" + i + "]",
                            Value = "null"
                        };
                        fs.Write(fsi); // Items[0] or List[0]
                    }
                }
                fsi = new FSItem('E')
                {
                    Name = "Items",
                    FieldID = "2F8284BB2BEE39AE"
                };
                fs.Write(fsi); // Items
            }
            // StartItems uses a different element class from Items and tests
            // clItemsNeeded_ObjectID. ObjSet is still shared, but an element here would only match
            // an Items entry if it is the same object with the same hash.
            if (this.StartItems != null)
            {
                fsi = new FSItem('O')
                {
                    Name = "StartItems",
                    FieldID = "4D79E5B77F6EA2DE",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "09030E28D26AD589",
                    Hash = ((uint)this.StartItems.GetHashCode()).ToString()
                };
                fs.Write(fsi); // StartItems
                fsi = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.StartItems.Count.ToString()
                };
                fs.Write(fsi); // StartItems.Count
                for (int i = 0; i < this.StartItems.Count; i++) // list
                {
                    if (this.StartItems[i] != null)
                    {
                        if (this.StartItems[i].clItemsNeeded_ObjectID != 0)
                        {
                            fsi = new FSItem('P')
                            {
                                Name = "StartItems[" + i + "]",
                                StaticID = this.StartItems[i].clItemsNeeded_ObjectID.ToString()
                            };
                            fs.Write(fsi); // StartItems[0] or List[0]
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(this.StartItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(this.StartItems[i].GetHashCode());
                                this.StartItems[i].Save(fs, "StartItems[" + i + "]", "", ((uint)this.StartItems[i].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fsi = new FSItem('P')
                                {
                                    Name = "StartItems[" + i + "]",
                                    Hash = ((uint)this.StartItems[i].GetHashCode()).ToString()
                                };
                                fs.Write(fsi); // StartItems[0] or List[0]
                            }
                        }
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "StartItems[" + i + "]",
                            Value = "null"
                        };
                        fs.Write(fsi); // StartItems[0] or List[0]
                    }
                }
                fsi = new FSItem('E')
                {
                    Name = "StartItems",
                    FieldID = "4D79E5B77F6EA2DE"
                };
                fs.Write(fsi); // StartItems
            }

            // CurrentPosition is saved on every call: there is no default-value skip, no StaticID
            // branch and no ObjSet check. Its block always appears between StartItems and Path,
            // with the field's FieldID as objID and an empty key.
            this.CurrentPosition.Save(fs, "CurrentPosition", "2F02E92649B1FB34", ((uint)this.CurrentPosition.GetHashCode()).ToString(), "");


            // Path is an array, marked by ListType "Array1", and its Count record comes from
            // Length rather than Count. Otherwise it has the same header, count and closer layout
            // as the lists.
            if (this.Path != null)
            {
                fsi = new FSItem('O')
                {
                    Name = "Path",
                    FieldID = "0482E9263B60A266",
                    ListType = "Array1",
                    FieldType = "Class",
                    ClassID = "3D02E32230DBA39E",
                    Hash = ((uint)this.Path.GetHashCode()).ToString()
                };
                fs.Write(fsi); // Path
                fsi = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.Path.Length.ToString()
                };
                fs.Write(fsi); // Path.Count
                // Unlike the list elements, array elements are each passed straight to their own
                // Save. They have no null marker, no StaticID form and no ObjSet check, so an
                // object repeated in the array is written in full at every index where it appears.
                for (int i = 0; i < this.Path.Length; i++) // array1
                {
                    this.Path[i].Save(fs, "Path[" + i + "]", "", ((uint)this.Path[i].GetHashCode()).ToString(), "");
                }
                fsi = new FSItem('E')
                {
                    Name = "Path",
                    FieldID = "0482E9263B60A266"
                };
                fs.Write(fsi); // Path
            }

            // A dictionary block has ListType "Dict" and, for plain int values, no ClassID. Each
            // entry becomes one 'P' record, with the value's text in Value and the key's text in
            // KeyValue.
            if (this.CharProgress != null)
            {
                fsi = new FSItem('O')
                {
                    Name = "CharProgress",
                    FieldID = "557DFC38D5041561",
                    ListType = "Dict",
                    FieldType = "Int",
                    Hash = ((uint)this.CharProgress.GetHashCode()).ToString()
                };
                fs.Write(fsi); // CharProgress
                fsi = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.CharProgress.Count.ToString()
                };
                fs.Write(fsi); // CharProgress.Count
                // This counter only names the records in enumeration order, as "CharProgress[0]",
                // "CharProgress[1]" and so on. The index is not the key. A reader has to take the
                // key from KeyValue, because the position depends on how the dictionary
                // enumerates.
                int i = 0;
                foreach (var dictKeyValue in this.CharProgress)
                {
                    // Key and value each become text here. For example, an entry whose key prints
                    // as "7" with value 3 gives Value "3" and KeyValue "7" under the name
                    // CharProgress[i].
                    fsi = new FSItem('P')
                    {
                        Name = "CharProgress[" + i + "]",
                        Value = dictKeyValue.Value.ToString(),
                        KeyValue = dictKeyValue.Key.ToString().ToString()
                    };
                    fs.Write(fsi); // CharProgress[0]
                    i++;
                }
                fsi = new FSItem('E')
                {
                    Name = "CharProgress",
                    FieldID = "557DFC38D5041561"
                };
                fs.Write(fsi); // CharProgress
            }

            // Progress and WorkCount are plain int fields. They are written only when non-zero,
            // each with its own FieldID, and have no link in this code to the CharProgress entries
            // above.
            if (this.Progress != 0)
            {
                fsi = new FSItem('P')
                {
                    Name = "Progress",
                    FieldType = "Int",
                    FieldID = "6DC30F1AEF8ED3B1",
                    Value = this.Progress.ToString()
                };
                fs.Write(fsi); // Progress
            }

            if (this.WorkCount != 0)
            {
                fsi = new FSItem('P')
                {
                    Name = "WorkCount",
                    FieldType = "Int",
                    FieldID = "5D030F1B4FE7718D",
                    Value = this.WorkCount.ToString()
                };
                fs.Write(fsi); // WorkCount
            }

            // MoveForward is written only when true, as "True". The travel and time fields that
            // follow are ints written only when non-zero.
            if (this.MoveForward)
            {
                fsi = new FSItem('P')
                {
                    Name = "MoveForward",
                    FieldType = "Bool",
                    FieldID = "2E02E964F79E63BA",
                    Value = this.MoveForward.ToString()
                };
                fs.Write(fsi); // MoveForward
            }

            // TravelTime, WorkTime, StartTime and EndTime are written in that fixed order, each
            // only when non-zero. A time value of exactly 0 leaves no record at all.
            if (this.TravelTime != 0)
            {
                fsi = new FSItem('P')
                {
                    Name = "TravelTime",
                    FieldType = "Int",
                    FieldID = "51C283EFC93A400F",
                    Value = this.TravelTime.ToString()
                };
                fs.Write(fsi); // TravelTime
            }

            if (this.WorkTime != 0)
            {
                fsi = new FSItem('P')
                {
                    Name = "WorkTime",
                    FieldType = "Int",
                    FieldID = "220284BAFF94FCBC",
                    Value = this.WorkTime.ToString()
                };
                fs.Write(fsi); // WorkTime
            }

            if (this.StartTime != 0)
            {
                fsi = new FSItem('P')
                {
                    Name = "StartTime",
                    FieldType = "Int",
                    FieldID = "610283EFDD8450AE",
                    Value = this.StartTime.ToString()
                };
                fs.Write(fsi); // StartTime
            }

            if (this.EndTime != 0)
            {
                fsi = new FSItem('P')
                {
                    Name = "EndTime",
                    FieldType = "Int",
                    FieldID = "52C1021D1C046F41",
                    Value = this.EndTime.ToString()
                };
                fs.Write(fsi); // EndTime
            }

            // Aggro and Pathfinding carry the same ClassID but different FieldIDs, and both test
            // clQuestRules_ObjectID. If both fields point to one object with a zero ID, Aggro gets
            // the full record and Pathfinding gets a hash record carrying its own FieldID.
            if (this.Aggro != null)
            {
                if (this.Aggro.clQuestRules_ObjectID != 0)
                {
                    fsi = new FSItem('P')
                    {
                        Name = "Aggro",
                        ClassID = "1E4284A70AFD03DC",
                        FieldType = "Class",
                        FieldID = "2BC284A722146604",
                        StaticID = this.Aggro.clQuestRules_ObjectID.ToString()
                    };
                    fs.Write(fsi); // Aggro
                }
                else
                {
                    if (!fs.ObjSet.Contains(this.Aggro.GetHashCode()))
                    {
                        fs.ObjSet.Add(this.Aggro.GetHashCode());
                        this.Aggro.Save(fs, "Aggro", "2BC284A722146604", ((uint)this.Aggro.GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "Aggro",
                            Hash = ((uint)this.Aggro.GetHashCode()).ToString(),
                            ClassID = "1E4284A70AFD03DC",
                            FieldType = "Class",
                            FieldID = "2BC284A722146604"
                        };
                        fs.Write(fsi); // Aggro
                    }
                }
            }

            // Pathfinding runs after Aggro, so it can only hold a full record when its object was
            // not already written in full by Aggro or any earlier block in this save.
            if (this.Pathfinding != null)
            {
                if (this.Pathfinding.clQuestRules_ObjectID != 0)
                {
                    fsi = new FSItem('P')
                    {
                        Name = "Pathfinding",
                        ClassID = "1E4284A70AFD03DC",
                        FieldType = "Class",
                        FieldID = "28C284BB0C660CBE",
                        StaticID = this.Pathfinding.clQuestRules_ObjectID.ToString()
                    };
                    fs.Write(fsi); // Pathfinding
                }
                else
                {
                    if (!fs.ObjSet.Contains(this.Pathfinding.GetHashCode()))
                    {
                        fs.ObjSet.Add(this.Pathfinding.GetHashCode());
                        this.Pathfinding.Save(fs, "Pathfinding", "28C284BB0C660CBE", ((uint)this.Pathfinding.GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "Pathfinding",
                            Hash = ((uint)this.Pathfinding.GetHashCode()).ToString(),
                            ClassID = "1E4284A70AFD03DC",
                            FieldType = "Class",
                            FieldID = "28C284BB0C660CBE"
                        };
                        fs.Write(fsi); // Pathfinding
                    }
                }
            }

            // DangerPredict and SuccessPredict are int fields written only when non-zero.
            // SuccessProbability and GainBonus further down follow the same rule.
            if (this.DangerPredict != 0)
            {
                fsi = new FSItem('P')
                {
                    Name = "DangerPredict",
                    FieldType = "Int",
                    FieldID = "5C0284BAE6651C3E",
                    Value = this.DangerPredict.ToString()
                };
                fs.Write(fsi); // DangerPredict
            }

            if (this.SuccessPredict != 0)
            {
                fsi = new FSItem('P')
                {
                    Name = "SuccessPredict",
                    FieldType = "Int",
                    FieldID = "644284BAF0CE474B",
                    Value = this.SuccessPredict.ToString()
                };
                fs.Write(fsi); // SuccessPredict
            }

            // GameLog uses the single-object pattern, keyed by clGameLog_ObjectID. A non-zero ID
            // puts only a StaticID record into the stream, however large the log object is.
            if (this.GameLog != null)
            {
                if (this.GameLog.clGameLog_ObjectID != 0)
                {
                    fsi = new FSItem('P')
                    {
                        Name = "GameLog",
                        ClassID = "3773499FE70450CD",
                        FieldType = "Class",
                        FieldID = "5B735E5BE906A674",
                        StaticID = this.GameLog.clGameLog_ObjectID.ToString()
                    };
                    fs.Write(fsi); // GameLog
                }
                else
                {
                    if (!fs.ObjSet.Contains(this.GameLog.GetHashCode()))
                    {
                        fs.ObjSet.Add(this.GameLog.GetHashCode());
                        this.GameLog.Save(fs, "GameLog", "5B735E5BE906A674", ((uint)this.GameLog.GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "GameLog",
                            Hash = ((uint)this.GameLog.GetHashCode()).ToString(),
                            ClassID = "3773499FE70450CD",
                            FieldType = "Class",
                            FieldID = "5B735E5BE906A674"
                        };
                        fs.Write(fsi); // GameLog
                    }
                }
            }

            // QuestReport follows the same pattern, with its own ClassID and FieldID on every form
            // and clQuestReport_ObjectID choosing the StaticID form.
            if (this.QuestReport != null)
            {
                if (this.QuestReport.clQuestReport_ObjectID != 0)
                {
                    fsi = new FSItem('P')
                    {
                        Name = "QuestReport",
                        ClassID = "7F1447B60C08F542",
                        FieldType = "Class",
                        FieldID = "431447CB7508F929",
                        StaticID = this.QuestReport.clQuestReport_ObjectID.ToString()
                    };
                    fs.Write(fsi); // QuestReport
                }
                else
                {
                    if (!fs.ObjSet.Contains(this.QuestReport.GetHashCode()))
                    {
                        fs.ObjSet.Add(this.QuestReport.GetHashCode());
                        this.QuestReport.Save(fs, "QuestReport", "431447CB7508F929", ((uint)this.QuestReport.GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "QuestReport",
                            Hash = ((uint)this.QuestReport.GetHashCode()).ToString(),
                            ClassID = "7F1447B60C08F542",
                            FieldType = "Class",
                            FieldID = "431447CB7508F929"
                        };
                        fs.Write(fsi); // QuestReport
                    }
                }
            }

            // FogReport is a dictionary with int values whose key is not written with ToString().
            // Each key first goes through its own SerializeStruct() call, and that result's
            // ToString() text becomes the KeyValue.
            if (this.FogReport != null)
            {
                fsi = new FSItem('O')
                {
                    Name = "FogReport",
                    FieldID = "2783331C9C55234D",
                    ListType = "Dict",
                    FieldType = "Int",
                    Hash = ((uint)this.FogReport.GetHashCode()).ToString()
                };
                fs.Write(fsi); // FogReport
                fsi = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.FogReport.Count.ToString()
                };
                fs.Write(fsi); // FogReport.Count
                int i = 0;
                foreach (var dictKeyValue in this.FogReport)
                {
                    // Each entry record pairs the value's text with the key's serialized text. As
                    // in the other dictionaries, the name index counts entries in enumeration
                    // order only.
                    fsi = new FSItem('P')
                    {
                        Name = "FogReport[" + i + "]",
                        Value = dictKeyValue.Value.ToString(),
                        KeyValue = dictKeyValue.Key.SerializeStruct().ToString()
                    };
                    fs.Write(fsi); // FogReport[0]
                    i++;
                }
                fsi = new FSItem('E')
                {
                    Name = "FogReport",
                    FieldID = "2783331C9C55234D"
                };
                fs.Write(fsi); // FogReport
            }

            // Both int fields are written only when non-zero, so zero and absent read back the
            // same.
            if (this.SuccessProbability != 0)
            {
                fsi = new FSItem('P')
                {
                    Name = "SuccessProbability",
                    FieldType = "Int",
                    FieldID = "54C321067BA3EEBE",
                    Value = this.SuccessProbability.ToString()
                };
                fs.Write(fsi); // SuccessProbability
            }

            if (this.GainBonus != 0)
            {
                fsi = new FSItem('P')
                {
                    Name = "GainBonus",
                    FieldType = "Int",
                    FieldID = "42C3210685FC58AB",
                    Value = this.GainBonus.ToString()
                };
                fs.Write(fsi); // GainBonus
            }

            // Spells is tested on clSpellData_ObjectID. Spell data with a non-zero ID is written
            // only as a StaticID record, so its contents never enter this quest's stream.
            if (this.Spells != null)
            {
                fsi = new FSItem('O')
                {
                    Name = "Spells",
                    FieldID = "57085492355BEA0F",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "2B01CA082701E106",
                    Hash = ((uint)this.Spells.GetHashCode()).ToString()
                };
                fs.Write(fsi); // Spells
                fsi = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.Spells.Count.ToString()
                };
                fs.Write(fsi); // Spells.Count
                for (int i = 0; i < this.Spells.Count; i++) // list
                {
                    if (this.Spells[i] != null)
                    {
                        if (this.Spells[i].clSpellData_ObjectID != 0)
                        {
                            fsi = new FSItem('P')
                            {
                                Name = "Spells[" + i + "]",
                                StaticID = this.Spells[i].clSpellData_ObjectID.ToString()
                            };
                            fs.Write(fsi); // Spells[0] or List[0]
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(this.Spells[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(this.Spells[i].GetHashCode());
                                this.Spells[i].Save(fs, "Spells[" + i + "]", "", ((uint)this.Spells[i].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fsi = new FSItem('P')
                                {
                                    Name = "Spells[" + i + "]",
                                    Hash = ((uint)this.Spells[i].GetHashCode()).ToString()
                                };
                                fs.Write(fsi); // Spells[0] or List[0]
                            }
                        }
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "Spells[" + i + "]",
                            Value = "null"
                        };
                        fs.Write(fsi); // Spells[0] or List[0]
                    }
                }
                fsi = new FSItem('E')
                {
                    Name = "Spells",
                    FieldID = "57085492355BEA0F"
                };
                fs.Write(fsi); // Spells
            }
            // ItemEffects is tested on clItemEffect_ObjectID. Effects without an ID are written in
            // full once per save through ObjSet, and every later mention becomes a hash record.
            if (this.ItemEffects != null)
            {
                fsi = new FSItem('O')
                {
                    Name = "ItemEffects",
                    FieldID = "17F2FAE18F0A5BB2",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "6FAD22C69A01047B",
                    Hash = ((uint)this.ItemEffects.GetHashCode()).ToString()
                };
                fs.Write(fsi); // ItemEffects
                fsi = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.ItemEffects.Count.ToString()
                };
                fs.Write(fsi); // ItemEffects.Count
                for (int i = 0; i < this.ItemEffects.Count; i++) // list
                {
                    if (this.ItemEffects[i] != null)
                    {
                        if (this.ItemEffects[i].clItemEffect_ObjectID != 0)
                        {
                            fsi = new FSItem('P')
                            {
                                Name = "ItemEffects[" + i + "]",
                                StaticID = this.ItemEffects[i].clItemEffect_ObjectID.ToString()
                            };
                            fs.Write(fsi); // ItemEffects[0] or List[0]
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(this.ItemEffects[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(this.ItemEffects[i].GetHashCode());
                                this.ItemEffects[i].Save(fs, "ItemEffects[" + i + "]", "", ((uint)this.ItemEffects[i].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fsi = new FSItem('P')
                                {
                                    Name = "ItemEffects[" + i + "]",
                                    Hash = ((uint)this.ItemEffects[i].GetHashCode()).ToString()
                                };
                                fs.Write(fsi); // ItemEffects[0] or List[0]
                            }
                        }
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "ItemEffects[" + i + "]",
                            Value = "null"
                        };
                        fs.Write(fsi); // ItemEffects[0] or List[0]
                    }
                }
                fsi = new FSItem('E')
                {
                    Name = "ItemEffects",
                    FieldID = "17F2FAE18F0A5BB2"
                };
                fs.Write(fsi); // ItemEffects
            }

            // LocationList uses the same element ClassID as the Location field. Entries already
            // written in full by Location, or by earlier blocks, appear here only as hash records,
            // with no class or field identity on them.
            if (this.LocationList != null)
            {
                fsi = new FSItem('O')
                {
                    Name = "LocationList",
                    FieldID = "430EEB97F003BA5E",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "724232FE4F1345B8",
                    Hash = ((uint)this.LocationList.GetHashCode()).ToString()
                };
                fs.Write(fsi); // LocationList
                fsi = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.LocationList.Count.ToString()
                };
                fs.Write(fsi); // LocationList.Count
                for (int i = 0; i < this.LocationList.Count; i++) // list
                {
                    if (this.LocationList[i] != null)
                    {
                        if (this.LocationList[i].clLocation_ObjectID != 0)
                        {
                            fsi = new FSItem('P')
                            {
                                Name = "LocationList[" + i + "]",
                                StaticID = this.LocationList[i].clLocation_ObjectID.ToString()
                            };
                            fs.Write(fsi); // LocationList[0] or List[0]
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(this.LocationList[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(this.LocationList[i].GetHashCode());
                                this.LocationList[i].Save(fs, "LocationList[" + i + "]", "", ((uint)this.LocationList[i].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fsi = new FSItem('P')
                                {
                                    Name = "LocationList[" + i + "]",
                                    Hash = ((uint)this.LocationList[i].GetHashCode()).ToString()
                                };
                                fs.Write(fsi); // LocationList[0] or List[0]
                            }
                        }
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "LocationList[" + i + "]",
                            Value = "null"
                        };
                        fs.Write(fsi); // LocationList[0] or List[0]
                    }
                }
                fsi = new FSItem('E')
                {
                    Name = "LocationList",
                    FieldID = "430EEB97F003BA5E"
                };
                fs.Write(fsi); // LocationList
            }

            // MageTime, MageTimeUsed and Footwalk are independent int fields, each written only
            // when non-zero. No record is derived from another.
            if (this.MageTime != 0)
            {
                fsi = new FSItem('P')
                {
                    Name = "MageTime",
                    FieldType = "Int",
                    FieldID = "76F2E3136204DD3D",
                    Value = this.MageTime.ToString()
                };
                fs.Write(fsi); // MageTime
            }

            if (this.MageTimeUsed != 0)
            {
                fsi = new FSItem('P')
                {
                    Name = "MageTimeUsed",
                    FieldType = "Int",
                    FieldID = "0FF2E3358504DE7A",
                    Value = this.MageTimeUsed.ToString()
                };
                fs.Write(fsi); // MageTimeUsed
            }

            if (this.Footwalk != 0)
            {
                fsi = new FSItem('P')
                {
                    Name = "Footwalk",
                    FieldType = "Int",
                    FieldID = "2E38B964AB059A54",
                    Value = this.Footwalk.ToString()
                };
                fs.Write(fsi); // Footwalk
            }

            // TimeSkip list elements are tested on clTimeSkip_ObjectID. The element name, for
            // example "TimeSkip[0]", is the field name followed by the slot index.
            if (this.TimeSkip != null)
            {
                fsi = new FSItem('O')
                {
                    Name = "TimeSkip",
                    FieldID = "63F9BD757A07A6F8",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "4FF9BC592F048F82",
                    Hash = ((uint)this.TimeSkip.GetHashCode()).ToString()
                };
                fs.Write(fsi); // TimeSkip
                fsi = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.TimeSkip.Count.ToString()
                };
                fs.Write(fsi); // TimeSkip.Count
                for (int i = 0; i < this.TimeSkip.Count; i++) // list
                {
                    if (this.TimeSkip[i] != null)
                    {
                        if (this.TimeSkip[i].clTimeSkip_ObjectID != 0)
                        {
                            fsi = new FSItem('P')
                            {
                                Name = "TimeSkip[" + i + "]",
                                StaticID = this.TimeSkip[i].clTimeSkip_ObjectID.ToString()
                            };
                            fs.Write(fsi); // TimeSkip[0] or List[0]
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(this.TimeSkip[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(this.TimeSkip[i].GetHashCode());
                                this.TimeSkip[i].Save(fs, "TimeSkip[" + i + "]", "", ((uint)this.TimeSkip[i].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fsi = new FSItem('P')
                                {
                                    Name = "TimeSkip[" + i + "]",
                                    Hash = ((uint)this.TimeSkip[i].GetHashCode()).ToString()
                                };
                                fs.Write(fsi); // TimeSkip[0] or List[0]
                            }
                        }
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "TimeSkip[" + i + "]",
                            Value = "null"
                        };
                        fs.Write(fsi); // TimeSkip[0] or List[0]
                    }
                }
                fsi = new FSItem('E')
                {
                    Name = "TimeSkip",
                    FieldID = "63F9BD757A07A6F8"
                };
                fs.Write(fsi); // TimeSkip
            }

            // CurrentBattle is a single reference with the usual three forms. A null battle writes
            // no record, so a missing CurrentBattle entry means null.
            if (this.CurrentBattle != null)
            {
                if (this.CurrentBattle.clBattle_ObjectID != 0)
                {
                    fsi = new FSItem('P')
                    {
                        Name = "CurrentBattle",
                        ClassID = "0E579CD5F5050AE2",
                        FieldType = "Class",
                        FieldID = "130EAED472067E1A",
                        StaticID = this.CurrentBattle.clBattle_ObjectID.ToString()
                    };
                    fs.Write(fsi); // CurrentBattle
                }
                else
                {
                    if (!fs.ObjSet.Contains(this.CurrentBattle.GetHashCode()))
                    {
                        fs.ObjSet.Add(this.CurrentBattle.GetHashCode());
                        this.CurrentBattle.Save(fs, "CurrentBattle", "130EAED472067E1A", ((uint)this.CurrentBattle.GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "CurrentBattle",
                            Hash = ((uint)this.CurrentBattle.GetHashCode()).ToString(),
                            ClassID = "0E579CD5F5050AE2",
                            FieldType = "Class",
                            FieldID = "130EAED472067E1A"
                        };
                        fs.Write(fsi); // CurrentBattle
                    }
                }
            }

            // Knowledge list elements are tested on clKnowledgeType_ObjectID. Typed knowledge with
            // an ID is written by reference, and other entries are written in full once and as
            // hashes afterwards.
            if (this.Knowledge != null)
            {
                fsi = new FSItem('O')
                {
                    Name = "Knowledge",
                    FieldID = "5717EBB0DD073007",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "484229801F4C5319",
                    Hash = ((uint)this.Knowledge.GetHashCode()).ToString()
                };
                fs.Write(fsi); // Knowledge
                fsi = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.Knowledge.Count.ToString()
                };
                fs.Write(fsi); // Knowledge.Count
                for (int i = 0; i < this.Knowledge.Count; i++) // list
                {
                    if (this.Knowledge[i] != null)
                    {
                        if (this.Knowledge[i].clKnowledgeType_ObjectID != 0)
                        {
                            fsi = new FSItem('P')
                            {
                                Name = "Knowledge[" + i + "]",
                                StaticID = this.Knowledge[i].clKnowledgeType_ObjectID.ToString()
                            };
                            fs.Write(fsi); // Knowledge[0] or List[0]
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(this.Knowledge[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(this.Knowledge[i].GetHashCode());
                                this.Knowledge[i].Save(fs, "Knowledge[" + i + "]", "", ((uint)this.Knowledge[i].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fsi = new FSItem('P')
                                {
                                    Name = "Knowledge[" + i + "]",
                                    Hash = ((uint)this.Knowledge[i].GetHashCode()).ToString()
                                };
                                fs.Write(fsi); // Knowledge[0] or List[0]
                            }
                        }
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "Knowledge[" + i + "]",
                            Value = "null"
                        };
                        fs.Write(fsi); // Knowledge[0] or List[0]
                    }
                }
                fsi = new FSItem('E')
                {
                    Name = "Knowledge",
                    FieldID = "5717EBB0DD073007"
                };
                fs.Write(fsi); // Knowledge
            }

            // DiscoveredLocations is the last block here using the location class. Since Location
            // and LocationList are written first, a location shared with them appears here as a
            // hash record.
            if (this.DiscoveredLocations != null)
            {
                fsi = new FSItem('O')
                {
                    Name = "DiscoveredLocations",
                    FieldID = "5E379E688806616E",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "724232FE4F1345B8",
                    Hash = ((uint)this.DiscoveredLocations.GetHashCode()).ToString()
                };
                fs.Write(fsi); // DiscoveredLocations
                fsi = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.DiscoveredLocations.Count.ToString()
                };
                fs.Write(fsi); // DiscoveredLocations.Count
                for (int i = 0; i < this.DiscoveredLocations.Count; i++) // list
                {
                    if (this.DiscoveredLocations[i] != null)
                    {
                        if (this.DiscoveredLocations[i].clLocation_ObjectID != 0)
                        {
                            fsi = new FSItem('P')
                            {
                                Name = "DiscoveredLocations[" + i + "]",
                                StaticID = this.DiscoveredLocations[i].clLocation_ObjectID.ToString()
                            };
                            fs.Write(fsi); // DiscoveredLocations[0] or List[0]
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(this.DiscoveredLocations[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(this.DiscoveredLocations[i].GetHashCode());
                                this.DiscoveredLocations[i].Save(fs, "DiscoveredLocations[" + i + "]", "", ((uint)this.DiscoveredLocations[i].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fsi = new FSItem('P')
                                {
                                    Name = "DiscoveredLocations[" + i + "]",
                                    Hash = ((uint)this.DiscoveredLocations[i].GetHashCode()).ToString()
                                };
                                fs.Write(fsi); // DiscoveredLocations[0] or List[0]
                            }
                        }
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "DiscoveredLocations[" + i + "]",
                            Value = "null"
                        };
                        fs.Write(fsi); // DiscoveredLocations[0] or List[0]
                    }
                }
                fsi = new FSItem('E')
                {
                    Name = "DiscoveredLocations",
                    FieldID = "5E379E688806616E"
                };
                fs.Write(fsi); // DiscoveredLocations
            }

            // DangerKnowledge is a dictionary whose values are objects tested on
            // clEventList_ObjectID. In every value form, the entry's key travels in KeyValue so it
            // stays with the value.
            if (this.DangerKnowledge != null)
            {
                fsi = new FSItem('O')
                {
                    Name = "DangerKnowledge",
                    FieldID = "4B4736A1CB08E776",
                    ListType = "Dict",
                    FieldType = "Class",
                    ClassID = "1BEDC8EAAD09D5E5",
                    Hash = ((uint)this.DangerKnowledge.GetHashCode()).ToString()
                };
                fs.Write(fsi); // DangerKnowledge
                fsi = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.DangerKnowledge.Count.ToString()
                };
                fs.Write(fsi); // DangerKnowledge.Count
                int i = 0;
                foreach (var dictKeyValue in this.DangerKnowledge)
                {
                    if (dictKeyValue.Value != null)
                    {
                        if (dictKeyValue.Value.clEventList_ObjectID != 0)
                        {
                            // The StaticID form here also carries the key. A dictionary slot needs
                            // its key even when the value is only a reference.
                            fsi = new FSItem('P')
                            {
                                Name = "DangerKnowledge[" + i + "]",
                                StaticID = dictKeyValue.Value.clEventList_ObjectID.ToString(),
                                KeyValue = dictKeyValue.Key.ToString()
                            };
                            fs.Write(fsi); // DangerKnowledge[0]
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(dictKeyValue.Value.GetHashCode()))
                            {
                                fs.ObjSet.Add(dictKeyValue.Value.GetHashCode());
                                // The key is passed as the nested Save's key argument, so it lands
                                // on the nested header's KeyValue. The empty objID gives that
                                // header the short form.
                                dictKeyValue.Value.Save(fs, "DangerKnowledge[" + i + "]", "", ((uint)dictKeyValue.Value.GetHashCode()).ToString(), dictKeyValue.Key.ToString());
                            }
                            else
                            {
                                fsi = new FSItem('P')
                                {
                                    Name = "DangerKnowledge[" + i + "]",
                                    KeyValue = dictKeyValue.Key.ToString(),
                                    Hash = ((uint)dictKeyValue.Value.GetHashCode()).ToString()
                                };
                                fs.Write(fsi); // DangerKnowledge[0]
                            }
                        }
                    }
                    else
                    {
                        // A null value still gets a slot record with Value "null" and its key. The
                        // entry is kept, with nothing attached to it.
                        fsi = new FSItem('P')
                        {
                            Name = "DangerKnowledge[" + i + "]",
                            Value = "null",
                            KeyValue = dictKeyValue.Key.ToString()
                        };
                        fs.Write(fsi); // DangerKnowledge[0]
                    }
                    // The counter goes up after every entry, whichever of the four forms was
                    // written. Names then stay consecutive and match the Count record.
                    i++;
                }
                fsi = new FSItem('E')
                {
                    Name = "DangerKnowledge",
                    FieldID = "4B4736A1CB08E776"
                };
                fs.Write(fsi); // DangerKnowledge
            }
            // PathLocations values are each saved in full with their key and an empty objID. There
            // is no null check, no StaticID form and no ObjSet check, so a shared value object is
            // written in full under every key that holds it.
            if (this.PathLocations != null)
            {
                fsi = new FSItem('O')
                {
                    Name = "PathLocations",
                    FieldID = "4345E3309C04E7C4",
                    ListType = "Dict",
                    FieldType = "Class",
                    ClassID = "1743AA7B0B0B0CBB",
                    Hash = ((uint)this.PathLocations.GetHashCode()).ToString()
                };
                fs.Write(fsi); // PathLocations
                fsi = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.PathLocations.Count.ToString()
                };
                fs.Write(fsi); // PathLocations.Count
                int i = 0;
                foreach (var dictKeyValue in this.PathLocations)
                {
                    var dictValue = dictKeyValue.Value;
                    // The header's hash is read again from dictKeyValue.Value. That is the same
                    // object as dictValue, so it matches the object being saved.
                    dictValue.Save(fs, "PathLocations[" + i + "]", "", ((uint)dictKeyValue.Value.GetHashCode()).ToString(), dictKeyValue.Key.ToString());
                    i++;
                }
                fsi = new FSItem('E')
                {
                    Name = "PathLocations",
                    FieldID = "4345E3309C04E7C4"
                };
                fs.Write(fsi); // PathLocations
            }

            // HappenedEvents is an int-valued dictionary laid out like CharProgress: key text in
            // KeyValue, value text in Value, and an enumeration index in the name.
            if (this.HappenedEvents != null)
            {
                fsi = new FSItem('O')
                {
                    Name = "HappenedEvents",
                    FieldID = "334776AE9B05C893",
                    ListType = "Dict",
                    FieldType = "Int",
                    Hash = ((uint)this.HappenedEvents.GetHashCode()).ToString()
                };
                fs.Write(fsi); // HappenedEvents
                fsi = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.HappenedEvents.Count.ToString()
                };
                fs.Write(fsi); // HappenedEvents.Count
                int i = 0;
                foreach (var dictKeyValue in this.HappenedEvents)
                {
                    fsi = new FSItem('P')
                    {
                        Name = "HappenedEvents[" + i + "]",
                        Value = dictKeyValue.Value.ToString(),
                        KeyValue = dictKeyValue.Key.ToString().ToString()
                    };
                    fs.Write(fsi); // HappenedEvents[0]
                    i++;
                }
                fsi = new FSItem('E')
                {
                    Name = "HappenedEvents",
                    FieldID = "334776AE9B05C893"
                };
                fs.Write(fsi); // HappenedEvents
            }

            // Fake is written only when true, as "True". Its absence means false.
            if (this.Fake)
            {
                fsi = new FSItem('P')
                {
                    Name = "Fake",
                    FieldType = "Bool",
                    FieldID = "575347A0160AAC9E",
                    Value = this.Fake.ToString()
                };
                fs.Write(fsi); // Fake
            }

            // EffectSystem is the last reference field, tested on clEffectSystem_ObjectID. Any
            // object it reaches that was already written in full earlier in the save gets a hash
            // record here.
            if (this.EffectSystem != null)
            {
                if (this.EffectSystem.clEffectSystem_ObjectID != 0)
                {
                    fsi = new FSItem('P')
                    {
                        Name = "EffectSystem",
                        ClassID = "2E84F325960AC3E7",
                        FieldType = "Class",
                        FieldID = "3784141E1A09AF93",
                        StaticID = this.EffectSystem.clEffectSystem_ObjectID.ToString()
                    };
                    fs.Write(fsi); // EffectSystem
                }
                else
                {
                    if (!fs.ObjSet.Contains(this.EffectSystem.GetHashCode()))
                    {
                        fs.ObjSet.Add(this.EffectSystem.GetHashCode());
                        this.EffectSystem.Save(fs, "EffectSystem", "3784141E1A09AF93", ((uint)this.EffectSystem.GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fsi = new FSItem('P')
                        {
                            Name = "EffectSystem",
                            Hash = ((uint)this.EffectSystem.GetHashCode()).ToString(),
                            ClassID = "2E84F325960AC3E7",
                            FieldType = "Class",
                            FieldID = "3784141E1A09AF93"
                        };
                        fs.Write(fsi); // EffectSystem
                    }
                }
            }

            // The closing record uses the objName and objID passed in, so it matches this call's
            // opening record. Nested Save calls close their own blocks before this one closes the
            // quest.
            fsi = new FSItem('E')
            {
                Name = objName,
                FieldID = objID
            };
            fs.Write(fsi); // objName
        }
    }
}
