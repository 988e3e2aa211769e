using System;
using System.Collections.Generic;

namespace LogicEngine
{
    public static partial class SM
    {
        /// <summary>
        /// Writes the static state of SM as one tagged block: an 'O' record opens it and the 'E'
        /// record at the end closes it. Every field in between is written inside that pair, so a
        /// reader must see records in the same order to rebuild the state. The objName, objID and
        /// key arguments are copied into the opening and closing records, so a caller can nest this
        /// block under its own name and id.
        /// </summary>
        public static void Save(FileStringSaver fs, string objName, string objID, string key = "")
        {
            // ListType "None" and FieldType "Dynamic" mark this block as a single object and not a
            // list, array or dictionary. KeyValue carries the key argument, which is empty unless
            // a caller passes one.
            fs.Write(new FSItem('O') { Name = objName, FieldID = objID, ListType = "None", FieldType = "Dynamic", ClassID = "6E0227269E70D2F2", KeyValue = key });
            if (Game != null) {
                // if the Object has an id, just write that id and don't save it itself
                  if (Game.Game_ObjectID != 0) {
                    // A nonzero Game_ObjectID is written as a StaticID reference only, and Game's
                    // own fields are not written here. Zero is the only value that counts as
                    // having no fixed id.
                    fs.Write(new FSItem('P') { Name = "Game", ClassID = "571AC3FF4B06B1E1", FieldType = "Class", FieldID = "6B1AC43EE206BF21", StaticID = Game.Game_ObjectID.ToString() });
                } else {
                    // recusively save it if has never been saved before
                    if (!fs.ObjSet.Contains(Game.GetHashCode())) {
                        // The hash is added to ObjSet before Game.Save runs, not after. A nested
                        // Save that reaches the same object again therefore finds it in ObjSet and
                        // writes a Hash pointer instead of recursing without end.
                        fs.ObjSet.Add(Game.GetHashCode());
                        // The hash is cast to uint before it becomes text, so a negative
                        // GetHashCode is written as a large positive number. For example, -1
                        // becomes 4294967295. Every Hash field in this method uses the same cast,
                        // so the pointers match the key written when the object itself was saved.
                        Game.Save(fs, "Game", "6B1AC43EE206BF21", ((uint)Game.GetHashCode()).ToString());
                    } else {
                        // otherwise just write a pointer to where it was already saved
                        fs.Write(new FSItem('P') { Name = "Game", Hash = ((uint)Game.GetHashCode()).ToString(), ClassID = "571AC3FF4B06B1E1", FieldType = "Class", FieldID = "6B1AC43EE206BF21" });
                    }
                }
            }
            // Bool fields are written only when true, and the same rule applies to the int fields
            // below, which are written only when nonzero. A missing record therefore stands for
            // the default value, so a reader has to start from false or 0.
            if (bActive != false) {
                fs.Write(new FSItem('P') { Name = "bActive", FieldType = "Bool", FieldID = "0A02F75EB72C9F6C", Value = bActive.ToString() });
            }
            // A null list writes no records at all, while an empty list writes the 'O', a Count of
            // 0 and the 'E'. A reader can therefore tell a null list from an empty one.
            if (Characters != null) {
                // The list's own hash is written on its 'O' record, but the list is never added to
                // ObjSet. If two fields hold the same list, that list is written out in full
                // twice.
                fs.Write(new FSItem('O') { Name = "Characters", FieldID = "72C227269FDFCB68", ListType = "List", FieldType = "Class", ClassID = "76022725F5247906", Hash = ((uint)Characters.GetHashCode()).ToString()});
                // Count is written before the elements so a reader can size the list first. It
                // includes null slots, so it always equals the number of element records that
                // follow.
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Characters.Count.ToString()});
                for (int i = 0; i < Characters.Count; i++) {
                    if (Characters[i] != null) {
                        // if the Object has an id, just write that id and don't save it itself
                          if (Characters[i].clCharacter_ObjectID != 0) {
                            // Element records written by reference carry no ClassID or FieldType.
                            // The reader is left to take the element type from the ClassID on the
                            // enclosing 'O' record.
                            fs.Write(new FSItem('P') { Name = "Characters[" + i + "]", StaticID = Characters[i].clCharacter_ObjectID.ToString() });
                        } else {
                            // recusively save it if has never been saved before
                            if (!fs.ObjSet.Contains(Characters[i].GetHashCode())) {
                                // Marking the element as seen before its Save call covers both
                                // cycles and repeats. A character that is also held by Dead, Mage
                                // or Idlers is written in full only once, and later sightings
                                // become Hash pointers.
                                fs.ObjSet.Add(Characters[i].GetHashCode());
                                Characters[i].Save(fs, "Characters[" + i + "]", "", ((uint)Characters[i].GetHashCode()).ToString());
                            } else {
                                // otherwise just write a pointer to where it was already saved
                                fs.Write(new FSItem('P') { Name = "Characters[" + i + "]", Hash = ((uint)Characters[i].GetHashCode()).ToString()});
                            }
                        }
                    } else {
                        // Null elements still get a record, so the indexes stay in step with their
                        // positions in the list and Count stays true.
                        fs.Write(new FSItem('P') { Name = "Characters[" + i + "]", Value = "null" });
                    }
                }
                // The 'E' record repeats the FieldID of its 'O' record, so the reader can check
                // that a closing record matches its opening.
                fs.Write(new FSItem('E') { Name = "Characters", FieldID = "72C227269FDFCB68"});
            }
            // Dead, Idlers and Mage share one ObjSet with Characters and the same ClassID.
            // Whichever field reaches a character first writes it in full. Moving this block
            // earlier would change where the full copy sits in the output, though not what it
            // holds.
            if (Dead != null) {
                fs.Write(new FSItem('O') { Name = "Dead", FieldID = "42AD35E92204B8ED", ListType = "List", FieldType = "Class", ClassID = "76022725F5247906", Hash = ((uint)Dead.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Dead.Count.ToString()});
                for (int i = 0; i < Dead.Count; i++) {
                    if (Dead[i] != null) {
                        // if the Object has an id, just write that id and don't save it itself
                          if (Dead[i].clCharacter_ObjectID != 0) {
                            fs.Write(new FSItem('P') { Name = "Dead[" + i + "]", StaticID = Dead[i].clCharacter_ObjectID.ToString() });
                        } else {
                            // recusively save it if has never been saved before
                            if (!fs.ObjSet.Contains(Dead[i].GetHashCode())) {
                                fs.ObjSet.Add(Dead[i].GetHashCode());
                                Dead[i].Save(fs, "Dead[" + i + "]", "", ((uint)Dead[i].GetHashCode()).ToString());
                            } else {
                                // otherwise just write a pointer to where it was already saved
                                fs.Write(new FSItem('P') { Name = "Dead[" + i + "]", Hash = ((uint)Dead[i].GetHashCode()).ToString()});
                            }
                        }
                    } else {
                        fs.Write(new FSItem('P') { Name = "Dead[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Dead", FieldID = "42AD35E92204B8ED"});
            }
            // Unlike the list elements, a single class field writes its ClassID, FieldType and
            // FieldID on every reference form. A pointer to this field therefore still names the
            // field it fills.
            if (Mage != null) {
                // if the Object has an id, just write that id and don't save it itself
                  if (Mage.clCharacter_ObjectID != 0) {
                    fs.Write(new FSItem('P') { Name = "Mage", ClassID = "76022725F5247906", FieldType = "Class", FieldID = "29C2FE8F159F0979", StaticID = Mage.clCharacter_ObjectID.ToString() });
                } else {
                    // recusively save it if has never been saved before
                    if (!fs.ObjSet.Contains(Mage.GetHashCode())) {
                        fs.ObjSet.Add(Mage.GetHashCode());
                        // A single object is saved under its own FieldID with no key. List
                        // elements pass an empty FieldID instead, because their name, such as
                        // "Mage[0]", is what places them.
                        Mage.Save(fs, "Mage", "29C2FE8F159F0979", ((uint)Mage.GetHashCode()).ToString());
                    } else {
                        // otherwise just write a pointer to where it was already saved
                        fs.Write(new FSItem('P') { Name = "Mage", Hash = ((uint)Mage.GetHashCode()).ToString(), ClassID = "76022725F5247906", FieldType = "Class", FieldID = "29C2FE8F159F0979" });
                    }
                }
            }
            if (Quests != null) {
                fs.Write(new FSItem('O') { Name = "Quests", FieldID = "3C422CB965FF9B1E", ListType = "List", FieldType = "Class", ClassID = "38022CB4D9D41B38", Hash = ((uint)Quests.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Quests.Count.ToString()});
                for (int i = 0; i < Quests.Count; i++) {
                    if (Quests[i] != null) {
                        // if the Object has an id, just write that id and don't save it itself
                          if (Quests[i].clQuest_ObjectID != 0) {
                            fs.Write(new FSItem('P') { Name = "Quests[" + i + "]", StaticID = Quests[i].clQuest_ObjectID.ToString() });
                        } else {
                            // recusively save it if has never been saved before
                            if (!fs.ObjSet.Contains(Quests[i].GetHashCode())) {
                                fs.ObjSet.Add(Quests[i].GetHashCode());
                                Quests[i].Save(fs, "Quests[" + i + "]", "", ((uint)Quests[i].GetHashCode()).ToString());
                            } else {
                                // otherwise just write a pointer to where it was already saved
                                fs.Write(new FSItem('P') { Name = "Quests[" + i + "]", Hash = ((uint)Quests[i].GetHashCode()).ToString()});
                            }
                        }
                    } else {
                        fs.Write(new FSItem('P') { Name = "Quests[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Quests", FieldID = "3C422CB965FF9B1E"});
            }
            if (OldQuests != null) {
                fs.Write(new FSItem('O') { Name = "OldQuests", FieldID = "736A44AF6C0668EF", ListType = "List", FieldType = "Class", ClassID = "38022CB4D9D41B38", Hash = ((uint)OldQuests.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = OldQuests.Count.ToString()});
                for (int i = 0; i < OldQuests.Count; i++) {
                    if (OldQuests[i] != null) {
                        // if the Object has an id, just write that id and don't save it itself
                          if (OldQuests[i].clQuest_ObjectID != 0) {
                            fs.Write(new FSItem('P') { Name = "OldQuests[" + i + "]", StaticID = OldQuests[i].clQuest_ObjectID.ToString() });
                        } else {
                            // recusively save it if has never been saved before
                            if (!fs.ObjSet.Contains(OldQuests[i].GetHashCode())) {
                                fs.ObjSet.Add(OldQuests[i].GetHashCode());
                                OldQuests[i].Save(fs, "OldQuests[" + i + "]", "", ((uint)OldQuests[i].GetHashCode()).ToString());
                            } else {
                                // otherwise just write a pointer to where it was already saved
                                fs.Write(new FSItem('P') { Name = "OldQuests[" + i + "]", Hash = ((uint)OldQuests[i].GetHashCode()).ToString()});
                            }
                        }
                    } else {
                        fs.Write(new FSItem('P') { Name = "OldQuests[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "OldQuests", FieldID = "736A44AF6C0668EF"});
            }
            if (Items != null) {
                fs.Write(new FSItem('O') { Name = "Items", FieldID = "4642AB3BCA51C54B", ListType = "List", FieldType = "Class", ClassID = "5A8232FE469AC6D7", Hash = ((uint)Items.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Items.Count.ToString()});
                for (int i = 0; i < Items.Count; i++) {
                    if (Items[i] != null) {
                        // if the Object has an id, just write that id and don't save it itself
                          if (Items[i].clItem_ObjectID != 0) {
                            fs.Write(new FSItem('P') { Name = "Items[" + i + "]", StaticID = Items[i].clItem_ObjectID.ToString() });
                        } else {
                            // recusively save it if has never been saved before
                            if (!fs.ObjSet.Contains(Items[i].GetHashCode())) {
                                fs.ObjSet.Add(Items[i].GetHashCode());
                                Items[i].Save(fs, "Items[" + i + "]", "", ((uint)Items[i].GetHashCode()).ToString());
                            } else {
                                // otherwise just write a pointer to where it was already saved
                                fs.Write(new FSItem('P') { Name = "Items[" + i + "]", Hash = ((uint)Items[i].GetHashCode()).ToString()});
                            }
                        }
                    } else {
                        fs.Write(new FSItem('P') { Name = "Items[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Items", FieldID = "4642AB3BCA51C54B"});
            }
            if (Rituals != null) {
                fs.Write(new FSItem('O') { Name = "Rituals", FieldID = "632FFA811A03712E", ListType = "List", FieldType = "Class", ClassID = "592FF8A9D40366A1", Hash = ((uint)Rituals.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Rituals.Count.ToString()});
                for (int i = 0; i < Rituals.Count; i++) {
                    if (Rituals[i] != null) {
                        // if the Object has an id, just write that id and don't save it itself
                          if (Rituals[i].clRitual_ObjectID != 0) {
                            fs.Write(new FSItem('P') { Name = "Rituals[" + i + "]", StaticID = Rituals[i].clRitual_ObjectID.ToString() });
                        } else {
                            // recusively save it if has never been saved before
                            if (!fs.ObjSet.Contains(Rituals[i].GetHashCode())) {
                                fs.ObjSet.Add(Rituals[i].GetHashCode());
                                Rituals[i].Save(fs, "Rituals[" + i + "]", "", ((uint)Rituals[i].GetHashCode()).ToString());
                            } else {
                                // otherwise just write a pointer to where it was already saved
                                fs.Write(new FSItem('P') { Name = "Rituals[" + i + "]", Hash = ((uint)Rituals[i].GetHashCode()).ToString()});
                            }
                        }
                    } else {
                        fs.Write(new FSItem('P') { Name = "Rituals[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Rituals", FieldID = "632FFA811A03712E"});
            }
            // Time is skipped when it is zero, so a save made at time 0 has no Time record at all.
            if (Time != 0) {
                fs.Write(new FSItem('P') { Name = "Time", FieldType = "Int", FieldID = "0282A740A1310E28", Value = Time.ToString() });
            }
            if (Map != null) {
                // if the Object has an id, just write that id and don't save it itself
                  if (Map.clMap_ObjectID != 0) {
                    fs.Write(new FSItem('P') { Name = "Map", ClassID = "234330E263423D3A", FieldType = "Class", FieldID = "4C4330CEB8587B8B", StaticID = Map.clMap_ObjectID.ToString() });
                } else {
                    // recusively save it if has never been saved before
                    if (!fs.ObjSet.Contains(Map.GetHashCode())) {
                        fs.ObjSet.Add(Map.GetHashCode());
                        Map.Save(fs, "Map", "4C4330CEB8587B8B", ((uint)Map.GetHashCode()).ToString());
                    } else {
                        // otherwise just write a pointer to where it was already saved
                        fs.Write(new FSItem('P') { Name = "Map", Hash = ((uint)Map.GetHashCode()).ToString(), ClassID = "234330E263423D3A", FieldType = "Class", FieldID = "4C4330CEB8587B8B" });
                    }
                }
            }
            // Arrays use ListType "Array1" and write Length as Count. A reader can therefore
            // allocate a fixed-size array of that length before filling slots, including null
            // slots.
            if (StudentSchedule != null) {
                fs.Write(new FSItem('O') { Name = "StudentSchedule", FieldID = "1602EEAE51AB9FC8", ListType = "Array1", FieldType = "Class", ClassID = "0F42EEAD4DACF3C2", Hash = ((uint)StudentSchedule.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = StudentSchedule.Length.ToString()});
                for (int i = 0; i < StudentSchedule.Length; i++) {
                    if (StudentSchedule[i] != null) {
                        // if the Object has an id, just write that id and don't save it itself
                          if (StudentSchedule[i].clTaskType_ObjectID != 0) {
                            fs.Write(new FSItem('P') { Name = "StudentSchedule[" + i + "]", StaticID = StudentSchedule[i].clTaskType_ObjectID.ToString() });
                        } else {
                            // recusively save it if has never been saved before
                            if (!fs.ObjSet.Contains(StudentSchedule[i].GetHashCode())) {
                                fs.ObjSet.Add(StudentSchedule[i].GetHashCode());
                                StudentSchedule[i].Save(fs, "StudentSchedule[" + i + "]", "", ((uint)StudentSchedule[i].GetHashCode()).ToString());
                            } else {
                                // otherwise just write a pointer to where it was already saved
                                fs.Write(new FSItem('P') { Name = "StudentSchedule[" + i + "]", Hash = ((uint)StudentSchedule[i].GetHashCode()).ToString()});
                            }
                        }
                    } else {
                        fs.Write(new FSItem('P') { Name = "StudentSchedule[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "StudentSchedule", FieldID = "1602EEAE51AB9FC8"});
            }
            if (MageSchedule != null) {
                fs.Write(new FSItem('O') { Name = "MageSchedule", FieldID = "5A02EEAE8AFE8018", ListType = "Array1", FieldType = "Class", ClassID = "3282EEADAF7BAC37", Hash = ((uint)MageSchedule.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = MageSchedule.Length.ToString()});
                for (int i = 0; i < MageSchedule.Length; i++) {
                    if (MageSchedule[i] != null) {
                        // if the Object has an id, just write that id and don't save it itself
                          if (MageSchedule[i].clTask_ObjectID != 0) {
                            fs.Write(new FSItem('P') { Name = "MageSchedule[" + i + "]", StaticID = MageSchedule[i].clTask_ObjectID.ToString() });
                        } else {
                            // recusively save it if has never been saved before
                            if (!fs.ObjSet.Contains(MageSchedule[i].GetHashCode())) {
                                fs.ObjSet.Add(MageSchedule[i].GetHashCode());
                                MageSchedule[i].Save(fs, "MageSchedule[" + i + "]", "", ((uint)MageSchedule[i].GetHashCode()).ToString());
                            } else {
                                // otherwise just write a pointer to where it was already saved
                                fs.Write(new FSItem('P') { Name = "MageSchedule[" + i + "]", Hash = ((uint)MageSchedule[i].GetHashCode()).ToString()});
                            }
                        }
                    } else {
                        fs.Write(new FSItem('P') { Name = "MageSchedule[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "MageSchedule", FieldID = "5A02EEAE8AFE8018"});
            }
            if (QuestSchedule != null) {
                fs.Write(new FSItem('O') { Name = "QuestSchedule", FieldID = "0602EEAE98402222", ListType = "Array1", FieldType = "Class", ClassID = "0F42EEAD4DACF3C2", Hash = ((uint)QuestSchedule.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = QuestSchedule.Length.ToString()});
                for (int i = 0; i < QuestSchedule.Length; i++) {
                    if (QuestSchedule[i] != null) {
                        // if the Object has an id, just write that id and don't save it itself
                          if (QuestSchedule[i].clTaskType_ObjectID != 0) {
                            fs.Write(new FSItem('P') { Name = "QuestSchedule[" + i + "]", StaticID = QuestSchedule[i].clTaskType_ObjectID.ToString() });
                        } else {
                            // recusively save it if has never been saved before
                            if (!fs.ObjSet.Contains(QuestSchedule[i].GetHashCode())) {
                                fs.ObjSet.Add(QuestSchedule[i].GetHashCode());
                                QuestSchedule[i].Save(fs, "QuestSchedule[" + i + "]", "", ((uint)QuestSchedule[i].GetHashCode()).ToString());
                            } else {
                                // otherwise just write a pointer to where it was already saved
                                fs.Write(new FSItem('P') { Name = "QuestSchedule[" + i + "]", Hash = ((uint)QuestSchedule[i].GetHashCode()).ToString()});
                            }
                        }
                    } else {
                        fs.Write(new FSItem('P') { Name = "QuestSchedule[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "QuestSchedule", FieldID = "0602EEAE98402222"});
            }
            if (DefaultSchedule != null) {
                fs.Write(new FSItem('O') { Name = "DefaultSchedule", FieldID = "2382EEB957D50E4D", ListType = "Array1", FieldType = "Class", ClassID = "0F42EEAD4DACF3C2", Hash = ((uint)DefaultSchedule.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = DefaultSchedule.Length.ToString()});
                for (int i = 0; i < DefaultSchedule.Length; i++) {
                    if (DefaultSchedule[i] != null) {
                        // if the Object has an id, just write that id and don't save it itself
                          if (DefaultSchedule[i].clTaskType_ObjectID != 0) {
                            fs.Write(new FSItem('P') { Name = "DefaultSchedule[" + i + "]", StaticID = DefaultSchedule[i].clTaskType_ObjectID.ToString() });
                        } else {
                            // recusively save it if has never been saved before
                            if (!fs.ObjSet.Contains(DefaultSchedule[i].GetHashCode())) {
                                fs.ObjSet.Add(DefaultSchedule[i].GetHashCode());
                                DefaultSchedule[i].Save(fs, "DefaultSchedule[" + i + "]", "", ((uint)DefaultSchedule[i].GetHashCode()).ToString());
                            } else {
                                // otherwise just write a pointer to where it was already saved
                                fs.Write(new FSItem('P') { Name = "DefaultSchedule[" + i + "]", Hash = ((uint)DefaultSchedule[i].GetHashCode()).ToString()});
                            }
                        }
                    } else {
                        fs.Write(new FSItem('P') { Name = "DefaultSchedule[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "DefaultSchedule", FieldID = "2382EEB957D50E4D"});
            }
            if (Idlers != null) {
                fs.Write(new FSItem('O') { Name = "Idlers", FieldID = "7F734954AF05D1EC", ListType = "List", FieldType = "Class", ClassID = "76022725F5247906", Hash = ((uint)Idlers.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Idlers.Count.ToString()});
                for (int i = 0; i < Idlers.Count; i++) {
                    if (Idlers[i] != null) {
                        // if the Object has an id, just write that id and don't save it itself
                          if (Idlers[i].clCharacter_ObjectID != 0) {
                            fs.Write(new FSItem('P') { Name = "Idlers[" + i + "]", StaticID = Idlers[i].clCharacter_ObjectID.ToString() });
                        } else {
                            // recusively save it if has never been saved before
                            if (!fs.ObjSet.Contains(Idlers[i].GetHashCode())) {
                                fs.ObjSet.Add(Idlers[i].GetHashCode());
                                Idlers[i].Save(fs, "Idlers[" + i + "]", "", ((uint)Idlers[i].GetHashCode()).ToString());
                            } else {
                                // otherwise just write a pointer to where it was already saved
                                fs.Write(new FSItem('P') { Name = "Idlers[" + i + "]", Hash = ((uint)Idlers[i].GetHashCode()).ToString()});
                            }
                        }
                    } else {
                        fs.Write(new FSItem('P') { Name = "Idlers[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Idlers", FieldID = "7F734954AF05D1EC"});
            }
            if (Knowledge != null) {
                fs.Write(new FSItem('O') { Name = "Knowledge", FieldID = "3D0304B67695CE35", ListType = "Dict", FieldType = "Class", ClassID = "6DC2857FDFD7C65D", Hash = ((uint)Knowledge.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Knowledge.Count.ToString()});
                // Dictionaries have no index, so i counts entries in the order the foreach visits
                // them. That order comes from the dictionary and is not the key order. The real
                // key is written separately in KeyValue, so a reader has to rebuild entries by
                // KeyValue and not by the number in the name.
                int i = 0;
                foreach (KeyValuePair<long, clKnowledge> entityDE in Knowledge)
                {
                    if (entityDE.Value != null) {
                        // if the Object has an id, just write that id and don't save it itself
                          if (entityDE.Value.clKnowledge_ObjectID != 0) {
                            // Every form of a dictionary entry carries KeyValue, including
                            // StaticID references, Hash pointers and null values. Without it the
                            // entry could not be put back under its key.
                            fs.Write(new FSItem('P') { Name = "Knowledge[" + i + "]", StaticID = entityDE.Value.clKnowledge_ObjectID.ToString(), KeyValue = entityDE.Key.ToString() });
                        } else {
                            // recusively save it if has never been saved before
                            if (!fs.ObjSet.Contains(entityDE.Value.GetHashCode())) {
                                fs.ObjSet.Add(entityDE.Value.GetHashCode());
                                // The extra argument passes the dictionary key into the nested
                                // Save, which appears to place it on that object's own opening
                                // record, the same way this method writes its own key.
                                entityDE.Value.Save(fs, "Knowledge[" + i + "]", "", ((uint)entityDE.Value.GetHashCode()).ToString(), entityDE.Key.ToString());
                            } else {
                                // otherwise just write a pointer to where it was already saved
                                fs.Write(new FSItem('P') { Name = "Knowledge[" + i + "]", KeyValue = entityDE.Key.ToString(), Hash = ((uint)entityDE.Value.GetHashCode()).ToString()});
                            }
                        }
                    } else {
                        // A key that maps to null is still written with its KeyValue, so after
                        // loading the key exists with a null value rather than being missing.
                        fs.Write(new FSItem('P') { Name = "Knowledge[" + i + "]", Value = "null", KeyValue = entityDE.Key.ToString() });
                    }
                    // i is advanced on every path, so the names stay unique and match Count even
                    // when an entry is null or written by reference.
                    i++;
                }
                fs.Write(new FSItem('E') { Name = "Knowledge", FieldID = "3D0304B67695CE35"});
            }
            if (DangerKnowledge != null) {
                fs.Write(new FSItem('O') { Name = "DangerKnowledge", FieldID = "2B16CC2FE704E8E3", ListType = "Dict", FieldType = "Class", ClassID = "1BEDC8EAAD09D5E5", Hash = ((uint)DangerKnowledge.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = DangerKnowledge.Count.ToString()});
                int i = 0;
                foreach (KeyValuePair<long, clEventList> entityDE in DangerKnowledge)
                {
                    if (entityDE.Value != null) {
                        // if the Object has an id, just write that id and don't save it itself
                          if (entityDE.Value.clEventList_ObjectID != 0) {
                            fs.Write(new FSItem('P') { Name = "DangerKnowledge[" + i + "]", StaticID = entityDE.Value.clEventList_ObjectID.ToString(), KeyValue = entityDE.Key.ToString() });
                        } else {
                            // recusively save it if has never been saved before
                            if (!fs.ObjSet.Contains(entityDE.Value.GetHashCode())) {
                                fs.ObjSet.Add(entityDE.Value.GetHashCode());
                                entityDE.Value.Save(fs, "DangerKnowledge[" + i + "]", "", ((uint)entityDE.Value.GetHashCode()).ToString(), entityDE.Key.ToString());
                            } else {
                                // otherwise just write a pointer to where it was already saved
                                fs.Write(new FSItem('P') { Name = "DangerKnowledge[" + i + "]", KeyValue = entityDE.Key.ToString(), Hash = ((uint)entityDE.Value.GetHashCode()).ToString()});
                            }
                        }
                    } else {
                        fs.Write(new FSItem('P') { Name = "DangerKnowledge[" + i + "]", Value = "null", KeyValue = entityDE.Key.ToString() });
                    }
                    i++;
                }
                fs.Write(new FSItem('E') { Name = "DangerKnowledge", FieldID = "2B16CC2FE704E8E3"});
            }
            if (Ingredients != null) {
                fs.Write(new FSItem('O') { Name = "Ingredients", FieldID = "2683098A2CE1CD52", ListType = "Dict", FieldType = "Class", ClassID = "69430A5895CC6044", Hash = ((uint)Ingredients.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Ingredients.Count.ToString()});
                int i = 0;
                foreach (KeyValuePair<long, clIngredientList> entityDE in Ingredients)
                {
                    if (entityDE.Value != null) {
                        // if the Object has an id, just write that id and don't save it itself
                          if (entityDE.Value.clIngredientList_ObjectID != 0) {
                            fs.Write(new FSItem('P') { Name = "Ingredients[" + i + "]", StaticID = entityDE.Value.clIngredientList_ObjectID.ToString(), KeyValue = entityDE.Key.ToString() });
                        } else {
                            // recusively save it if has never been saved before
                            if (!fs.ObjSet.Contains(entityDE.Value.GetHashCode())) {
                                fs.ObjSet.Add(entityDE.Value.GetHashCode());
                                entityDE.Value.Save(fs, "Ingredients[" + i + "]", "", ((uint)entityDE.Value.GetHashCode()).ToString(), entityDE.Key.ToString());
                            } else {
                                // otherwise just write a pointer to where it was already saved
                                fs.Write(new FSItem('P') { Name = "Ingredients[" + i + "]", KeyValue = entityDE.Key.ToString(), Hash = ((uint)entityDE.Value.GetHashCode()).ToString()});
                            }
                        }
                    } else {
                        fs.Write(new FSItem('P') { Name = "Ingredients[" + i + "]", Value = "null", KeyValue = entityDE.Key.ToString() });
                    }
                    i++;
                }
                fs.Write(new FSItem('E') { Name = "Ingredients", FieldID = "2683098A2CE1CD52"});
            }
            // The three call counters follow the skip-on-zero rule independently. A save may hold
            // any subset of them, and each missing one should load as 0.
            if (CallDeposit != 0) {
                fs.Write(new FSItem('P') { Name = "CallDeposit", FieldType = "Int", FieldID = "4D82FE75499BB414", Value = CallDeposit.ToString() });
            }
            if (CallToday != 0) {
                fs.Write(new FSItem('P') { Name = "CallToday", FieldType = "Int", FieldID = "173161C5880828A6", Value = CallToday.ToString() });
            }
            if (CallsAccepted != 0) {
                fs.Write(new FSItem('P') { Name = "CallsAccepted", FieldType = "Int", FieldID = "4BB1F855D50709C7", Value = CallsAccepted.ToString() });
            }
            if (CallLocations != null) {
                fs.Write(new FSItem('O') { Name = "CallLocations", FieldID = "03B209107A07C1CD", ListType = "List", FieldType = "Class", ClassID = "6982FD0466ADE936", Hash = ((uint)CallLocations.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = CallLocations.Count.ToString()});
                for (int i = 0; i < CallLocations.Count; i++) {
                    if (CallLocations[i] != null) {
                        // if the Object has an id, just write that id and don't save it itself
                          if (CallLocations[i].clRollObj_ObjectID != 0) {
                            fs.Write(new FSItem('P') { Name = "CallLocations[" + i + "]", StaticID = CallLocations[i].clRollObj_ObjectID.ToString() });
                        } else {
                            // recusively save it if has never been saved before
                            if (!fs.ObjSet.Contains(CallLocations[i].GetHashCode())) {
                                fs.ObjSet.Add(CallLocations[i].GetHashCode());
                                CallLocations[i].Save(fs, "CallLocations[" + i + "]", "", ((uint)CallLocations[i].GetHashCode()).ToString());
                            } else {
                                // otherwise just write a pointer to where it was already saved
                                fs.Write(new FSItem('P') { Name = "CallLocations[" + i + "]", Hash = ((uint)CallLocations[i].GetHashCode()).ToString()});
                            }
                        }
                    } else {
                        fs.Write(new FSItem('P') { Name = "CallLocations[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "CallLocations", FieldID = "03B209107A07C1CD"});
            }
            if (GameLog != null) {
                // if the Object has an id, just write that id and don't save it itself
                  if (GameLog.clGameLog_ObjectID != 0) {
                    fs.Write(new FSItem('P') { Name = "GameLog", ClassID = "3773499FE70450CD", FieldType = "Class", FieldID = "3A74ABBC4E04CE8A", StaticID = GameLog.clGameLog_ObjectID.ToString() });
                } else {
                    // recusively save it if has never been saved before
                    if (!fs.ObjSet.Contains(GameLog.GetHashCode())) {
                        fs.ObjSet.Add(GameLog.GetHashCode());
                        GameLog.Save(fs, "GameLog", "3A74ABBC4E04CE8A", ((uint)GameLog.GetHashCode()).ToString());
                    } else {
                        // otherwise just write a pointer to where it was already saved
                        fs.Write(new FSItem('P') { Name = "GameLog", Hash = ((uint)GameLog.GetHashCode()).ToString(), ClassID = "3773499FE70450CD", FieldType = "Class", FieldID = "3A74ABBC4E04CE8A" });
                    }
                }
            }
            // Mode 0 is never written, so a loader must treat a missing Mode record as 0 and not
            // as unset.
            if (Mode != 0) {
                fs.Write(new FSItem('P') { Name = "Mode", FieldType = "Int", FieldID = "19C8F231F403B7C4", Value = Mode.ToString() });
            }
            // HospitalLog is a list, while GameLog above is a single object. They are saved
            // separately and can share nothing except through ObjSet.
            if (HospitalLog != null) {
                fs.Write(new FSItem('O') { Name = "HospitalLog", FieldID = "5342321D1D04F5D6", ListType = "List", FieldType = "Class", ClassID = "2F4230E8AE04E19F", Hash = ((uint)HospitalLog.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = HospitalLog.Count.ToString()});
                for (int i = 0; i < HospitalLog.Count; i++) {
                    if (HospitalLog[i] != null) {
                        // if the Object has an id, just write that id and don't save it itself
                          if (HospitalLog[i].clHospitalLog_ObjectID != 0) {
                            fs.Write(new FSItem('P') { Name = "HospitalLog[" + i + "]", StaticID = HospitalLog[i].clHospitalLog_ObjectID.ToString() });
                        } else {
                            // recusively save it if has never been saved before
                            if (!fs.ObjSet.Contains(HospitalLog[i].GetHashCode())) {
                                fs.ObjSet.Add(HospitalLog[i].GetHashCode());
                                HospitalLog[i].Save(fs, "HospitalLog[" + i + "]", "", ((uint)HospitalLog[i].GetHashCode()).ToString());
                            } else {
                                // otherwise just write a pointer to where it was already saved
                                fs.Write(new FSItem('P') { Name = "HospitalLog[" + i + "]", Hash = ((uint)HospitalLog[i].GetHashCode()).ToString()});
                            }
                        }
                    } else {
                        fs.Write(new FSItem('P') { Name = "HospitalLog[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "HospitalLog", FieldID = "5342321D1D04F5D6"});
            }
            if (BookKnowledge != null) {
                fs.Write(new FSItem('O') { Name = "BookKnowledge", FieldID = "2FB274CA27058B0A", ListType = "Dict", FieldType = "Class", ClassID = "37CE3C793BEDDA88", Hash = ((uint)BookKnowledge.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = BookKnowledge.Count.ToString()});
                int i = 0;
                foreach (KeyValuePair<long, clKnowledgeList> entityDE in BookKnowledge)
                {
                    if (entityDE.Value != null) {
                        // if the Object has an id, just write that id and don't save it itself
                          if (entityDE.Value.clKnowledgeList_ObjectID != 0) {
                            fs.Write(new FSItem('P') { Name = "BookKnowledge[" + i + "]", StaticID = entityDE.Value.clKnowledgeList_ObjectID.ToString(), KeyValue = entityDE.Key.ToString() });
                        } else {
                            // recusively save it if has never been saved before
                            if (!fs.ObjSet.Contains(entityDE.Value.GetHashCode())) {
                                fs.ObjSet.Add(entityDE.Value.GetHashCode());
                                entityDE.Value.Save(fs, "BookKnowledge[" + i + "]", "", ((uint)entityDE.Value.GetHashCode()).ToString(), entityDE.Key.ToString());
                            } else {
                                // otherwise just write a pointer to where it was already saved
                                fs.Write(new FSItem('P') { Name = "BookKnowledge[" + i + "]", KeyValue = entityDE.Key.ToString(), Hash = ((uint)entityDE.Value.GetHashCode()).ToString()});
                            }
                        }
                    } else {
                        fs.Write(new FSItem('P') { Name = "BookKnowledge[" + i + "]", Value = "null", KeyValue = entityDE.Key.ToString() });
                    }
                    i++;
                }
                fs.Write(new FSItem('E') { Name = "BookKnowledge", FieldID = "2FB274CA27058B0A"});
            }
            if (Settings != null) {
                // if the Object has an id, just write that id and don't save it itself
                  if (Settings.clGameSettings_ObjectID != 0) {
                    fs.Write(new FSItem('P') { Name = "Settings", ClassID = "0E4B1BF5E1057328", FieldType = "Class", FieldID = "3D4B1CB03D0575D4", StaticID = Settings.clGameSettings_ObjectID.ToString() });
                } else {
                    // recusively save it if has never been saved before
                    if (!fs.ObjSet.Contains(Settings.GetHashCode())) {
                        fs.ObjSet.Add(Settings.GetHashCode());
                        Settings.Save(fs, "Settings", "3D4B1CB03D0575D4", ((uint)Settings.GetHashCode()).ToString());
                    } else {
                        // otherwise just write a pointer to where it was already saved
                        fs.Write(new FSItem('P') { Name = "Settings", Hash = ((uint)Settings.GetHashCode()).ToString(), ClassID = "0E4B1BF5E1057328", FieldType = "Class", FieldID = "3D4B1CB03D0575D4" });
                    }
                }
            }
            // Spire is the last field written. Anything it reaches that was already saved earlier,
            // such as characters or the map, appears inside it only as Hash pointers. A loader
            // reading in file order will already have built those objects.
            if (Spire != null) {
                // if the Object has an id, just write that id and don't save it itself
                  if (Spire.clSpire_ObjectID != 0) {
                    fs.Write(new FSItem('P') { Name = "Spire", ClassID = "6C02E86369BAA1E7", FieldType = "Class", FieldID = "571BC4DFF806182C", StaticID = Spire.clSpire_ObjectID.ToString() });
                } else {
                    // recusively save it if has never been saved before
                    if (!fs.ObjSet.Contains(Spire.GetHashCode())) {
                        fs.ObjSet.Add(Spire.GetHashCode());
                        Spire.Save(fs, "Spire", "571BC4DFF806182C", ((uint)Spire.GetHashCode()).ToString());
                    } else {
                        // otherwise just write a pointer to where it was already saved
                        fs.Write(new FSItem('P') { Name = "Spire", Hash = ((uint)Spire.GetHashCode()).ToString(), ClassID = "6C02E86369BAA1E7", FieldType = "Class", FieldID = "571BC4DFF806182C" });
                    }
                }
            }
            // This closing record must be written on every path, because it ends the block opened
            // at the top. It repeats objName and objID so the reader can pair it with that opening
            // record.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
        }
    }
}
