/*
 * Writes one object's state as a flat run of FSItem records to a FileStringSaver. An 'O' record
 * opens the object, 'P' records carry scalar values or references, and a matching 'E' record
 * closes it. Scalar fields are written only when they are not zero or false. Each reference list
 * sits inside its own 'O'/'E' pair and starts with a Count. Each referenced object is written in
 * one of three forms: a StaticID when it has a nonzero object ID, a full nested Save the first
 * time its hash code is seen, or a Hash-only entry after that. Every nested Save gets the same fs,
 * so fs.ObjSet is the shared state that tracks which hashes were already written during the whole
 * recursive walk.
 */
using System.Collections.Generic;

namespace LogicEngine
{
    public partial class clOrigin : BaseObject, ISerializeBin
    {
        /// <summary>
        /// objName becomes the record name and objID picks the header form. objHash is written as
        /// the header's Hash, and key is written as KeyValue in both header forms. This method
        /// never adds its own hash to fs.ObjSet. It adds only the objects it reaches, each one just
        /// before it recurses into it.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A non-empty objID, like the field identifiers passed for NeedSublocation, NeedBiome
            // and NewLocation below, gives a header with ClassID, FieldType and FieldID. An empty
            // objID, as passed for every list element below, gives the short header with only
            // name, key and hash.
            if (objID != "")
            {
                // This ClassID is the same one that OriginNeeds and OriginRestrict declare for
                // their elements below. Headers written through this branch and those list records
                // therefore name the same class identifier.
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "42826470C4FB91DA", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                // The short header carries no class identity of its own. When it is written for a
                // list element, the enclosing list's 'O' record is the one that holds the ClassID.
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }
            // Only zero is skipped, so an object with ID 0 produces no ID entry at all, and a
            // value such as 1234 is written as the string "1234". Every scalar field in this
            // method follows the same rule: it is left out when it equals zero or false.
            if (ID != 0)
            {
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
            }
            // A null list writes nothing. An empty list still writes its 'O' record, a Count of 0
            // and the closing 'E', so the two cases stay distinct in the output.
            if (AbItems != null)
            {
                // The list's Hash is the list object's own GetHashCode cast to uint, so a negative
                // hash such as -1 is written as 4294967295. Element hashes below go through the
                // same cast.
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
                // Count is written before the elements and includes null slots, because each index
                // from 0 to Count-1 then gets exactly one entry or nested block. For example,
                // three items with a null middle one give Count 3, then AbItems[0], then
                // AbItems[1] with value null, then AbItems[2].
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
                // Entry names embed the index, such as AbItems[2]. This holds whichever of the
                // forms below an element takes, so each entry records its own position.
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        // A nonzero clAbilityItem_ObjectID means the element is written only as a
                        // StaticID reference. None of its fields are written here, and its hash is
                        // not added to fs.ObjSet.
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
                        }
                        else
                        {
                            // The first time a hash is seen anywhere in the save, the element is
                            // written in full. Any later element with the same hash code, in this
                            // list or in any other list or nested object, becomes a Hash-only
                            // entry.
                            if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                // The hash is added before the recursive Save, not after. If the
                                // nested object reaches this same element again, it finds the hash
                                // already present and writes a reference instead of recursing
                                // without end.
                                fs.ObjSet.Add(AbItems[i].GetHashCode());

                                // An empty objID is passed, which in this method's own header
                                // logic picks the short header. The uint hash string passed as
                                // objHash is the value that later Hash-only entries repeat.
                                AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                // This Hash is the same uint string the earlier full save wrote as
                                // its header Hash. That shared value is what ties this entry to
                                // that object.
                                fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        // A null element still gets an explicit "null" entry. Without it the Count
                        // above would not match the number of entries.
                        fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
                    }
                }
                // The closing record repeats the list's FieldID, so it pairs with the 'O' record
                // above. Any nested element blocks lie between the two.
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }
            // The four tag IDs are written under the names Name, FemaleName, Text and FemaleText,
            // without the _TagID suffix of the fields. Each one is written only when nonzero.
            if (Name_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "F168A7B91FBB9B09", Value = Name_TagID.ToString() });
            }
            if (FemaleName_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "FemaleName", FieldType = "Long", FieldID = "E168A7D34E7F9E7F", Value = FemaleName_TagID.ToString() });
            }
            if (Text_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "Text", FieldType = "Long", FieldID = "63826470CED53C5E", Value = Text_TagID.ToString() });
            }
            if (FemaleText_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "FemaleText", FieldType = "Long", FieldID = "5502FD135E093089", Value = FemaleText_TagID.ToString() });
            }
            // Time is compared with zero and written through ToString. Unlike the plain numbers,
            // it also carries a FieldType of Enum and a ClassID of its own.
            if (Time != 0)
            {
                fs.Write(new FSItem('P') { Name = "Time", FieldID = "7582647192805CD8", FieldType = "Enum", ClassID = "17826470ED4B752B", Value = Time.ToString() });
            }
            // Only an exact zero is left out, so negative values are written as well.
            if (Possibility != 0)
            {
                fs.Write(new FSItem('P') { Name = "Possibility", FieldType = "Int", FieldID = "4B42694E489D0095", Value = Possibility.ToString() });
            }
            // For example, a FemalePossChange of -5 is written as "-5", while 0 produces no entry
            // at all.
            if (FemalePossChange != 0)
            {
                fs.Write(new FSItem('P') { Name = "FemalePossChange", FieldType = "Int", FieldID = "4658D8440882E840", Value = FemalePossChange.ToString() });
            }
            // Elements are tested on clOrigin_ObjectID and carry the same ClassID as this object's
            // header, so a non-static element leads to a nested origin record. When a chain of
            // origins leads back to an object already written, the ObjSet check turns that repeat
            // into a Hash-only entry.
            if (OriginNeeds != null)
            {
                fs.Write(new FSItem('O') { Name = "OriginNeeds", FieldID = "384279BA7B663E6C", ListType = "List", FieldType = "Class", ClassID = "42826470C4FB91DA", Hash = ((uint)OriginNeeds.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = OriginNeeds.Count.ToString() });
                for (int i = 0; i < OriginNeeds.Count; i++)
                {
                    if (OriginNeeds[i] != null)
                    {
                        if (OriginNeeds[i].clOrigin_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "OriginNeeds[" + i + "]", StaticID = OriginNeeds[i].clOrigin_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(OriginNeeds[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(OriginNeeds[i].GetHashCode());

                                OriginNeeds[i].Save(fs, "OriginNeeds[" + i + "]", "", ((uint)OriginNeeds[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "OriginNeeds[" + i + "]", Hash = ((uint)OriginNeeds[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "OriginNeeds[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "OriginNeeds", FieldID = "384279BA7B663E6C" });
            }
            // OriginRestrict uses the same handling as OriginNeeds. Because OriginNeeds is written
            // first, a non-static origin found in both lists is written in full under OriginNeeds
            // and appears only as a Hash entry here.
            if (OriginRestrict != null)
            {
                fs.Write(new FSItem('O') { Name = "OriginRestrict", FieldID = "25C2FF386FF3ADBF", ListType = "List", FieldType = "Class", ClassID = "42826470C4FB91DA", Hash = ((uint)OriginRestrict.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = OriginRestrict.Count.ToString() });
                for (int i = 0; i < OriginRestrict.Count; i++)
                {
                    if (OriginRestrict[i] != null)
                    {
                        if (OriginRestrict[i].clOrigin_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "OriginRestrict[" + i + "]", StaticID = OriginRestrict[i].clOrigin_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(OriginRestrict[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(OriginRestrict[i].GetHashCode());

                                OriginRestrict[i].Save(fs, "OriginRestrict[" + i + "]", "", ((uint)OriginRestrict[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "OriginRestrict[" + i + "]", Hash = ((uint)OriginRestrict[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "OriginRestrict[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "OriginRestrict", FieldID = "25C2FF386FF3ADBF" });
            }
            // Stats, MinStats and MaxStats share this element ClassID and the clStat_ObjectID
            // test. A non-static stat object shared among them is therefore written in full only
            // at its first place in write order.
            if (Stats != null)
            {
                fs.Write(new FSItem('O') { Name = "Stats", FieldID = "20826472B228D417", ListType = "List", FieldType = "Class", ClassID = "76022724B7055C4E", Hash = ((uint)Stats.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Stats.Count.ToString() });
                for (int i = 0; i < Stats.Count; i++)
                {
                    if (Stats[i] != null)
                    {
                        if (Stats[i].clStat_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Stats[" + i + "]", StaticID = Stats[i].clStat_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Stats[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Stats[i].GetHashCode());

                                Stats[i].Save(fs, "Stats[" + i + "]", "", ((uint)Stats[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "Stats[" + i + "]", Hash = ((uint)Stats[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Stats[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Stats", FieldID = "20826472B228D417" });
            }
            // Each rolls and chance pair is written as two separate entries. One of them can
            // appear without the other when only one is zero.
            if (StatRolls != 0)
            {
                fs.Write(new FSItem('P') { Name = "StatRolls", FieldType = "Int", FieldID = "31426472C16DB46F", Value = StatRolls.ToString() });
            }
            if (StatChance != 0)
            {
                fs.Write(new FSItem('P') { Name = "StatChance", FieldType = "Int", FieldID = "3482FDD3C03B4AF9", Value = StatChance.ToString() });
            }
            // Perks elements are tested on clPerk_ObjectID. As with every list here, a Perks block
            // holds only indexed entries between its Count and its closing 'E'.
            if (Perks != null)
            {
                fs.Write(new FSItem('O') { Name = "Perks", FieldID = "2C026472CA96CD73", ListType = "List", FieldType = "Class", ClassID = "15C227E73E7AF299", Hash = ((uint)Perks.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Perks.Count.ToString() });
                for (int i = 0; i < Perks.Count; i++)
                {
                    if (Perks[i] != null)
                    {
                        if (Perks[i].clPerk_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Perks[" + i + "]", StaticID = Perks[i].clPerk_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Perks[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Perks[i].GetHashCode());

                                Perks[i].Save(fs, "Perks[" + i + "]", "", ((uint)Perks[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "Perks[" + i + "]", Hash = ((uint)Perks[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Perks[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Perks", FieldID = "2C026472CA96CD73" });
            }
            if (PerkRolls != 0)
            {
                fs.Write(new FSItem('P') { Name = "PerkRolls", FieldType = "Int", FieldID = "3B426472D6C8C21A", Value = PerkRolls.ToString() });
            }
            if (PerkChance != 0)
            {
                fs.Write(new FSItem('P') { Name = "PerkChance", FieldType = "Int", FieldID = "2502FDD3C5770FCA", Value = PerkChance.ToString() });
            }
            // An element written in full can write lists of its own into the same fs.ObjSet. A
            // skill already reached inside an earlier nested object is therefore written here only
            // as a Hash entry.
            if (Skills != null)
            {
                fs.Write(new FSItem('O') { Name = "Skills", FieldID = "1B026F714DA8E33F", ListType = "List", FieldType = "Class", ClassID = "6E0227266F5434B8", Hash = ((uint)Skills.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Skills.Count.ToString() });
                for (int i = 0; i < Skills.Count; i++)
                {
                    if (Skills[i] != null)
                    {
                        if (Skills[i].clSkill_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Skills[" + i + "]", StaticID = Skills[i].clSkill_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Skills[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Skills[i].GetHashCode());

                                Skills[i].Save(fs, "Skills[" + i + "]", "", ((uint)Skills[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "Skills[" + i + "]", Hash = ((uint)Skills[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Skills[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Skills", FieldID = "1B026F714DA8E33F" });
            }
            if (SkillRolls != 0)
            {
                fs.Write(new FSItem('P') { Name = "SkillRolls", FieldType = "Int", FieldID = "38C26F715F610A92", Value = SkillRolls.ToString() });
            }
            if (SkillChance != 0)
            {
                fs.Write(new FSItem('P') { Name = "SkillChance", FieldType = "Int", FieldID = "3CC2FDD3C367CDAB", Value = SkillChance.ToString() });
            }
            // For example, if the same non-static craft object sits at Crafts[0] and Crafts[3],
            // index 0 gets the full nested block and index 3 gets a Hash-only entry with the same
            // uint string.
            if (Crafts != null)
            {
                fs.Write(new FSItem('O') { Name = "Crafts", FieldID = "3142FDB8257BE94E", ListType = "List", FieldType = "Class", ClassID = "2842AB4DDBBD9295", Hash = ((uint)Crafts.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Crafts.Count.ToString() });
                for (int i = 0; i < Crafts.Count; i++)
                {
                    if (Crafts[i] != null)
                    {
                        if (Crafts[i].clCraft_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Crafts[" + i + "]", StaticID = Crafts[i].clCraft_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Crafts[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Crafts[i].GetHashCode());

                                Crafts[i].Save(fs, "Crafts[" + i + "]", "", ((uint)Crafts[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "Crafts[" + i + "]", Hash = ((uint)Crafts[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Crafts[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Crafts", FieldID = "3142FDB8257BE94E" });
            }
            if (CraftRolls != 0)
            {
                fs.Write(new FSItem('P') { Name = "CraftRolls", FieldType = "Int", FieldID = "6202FDB8429AA40B", Value = CraftRolls.ToString() });
            }
            if (CraftChance != 0)
            {
                fs.Write(new FSItem('P') { Name = "CraftChance", FieldType = "Int", FieldID = "5542FDD3C7D4795C", Value = CraftChance.ToString() });
            }
            // AllowedLocations shares its element ClassID with NeedSublocation and NewLocation
            // below. A non-static location type first written here is referenced by hash if it
            // turns up again in those single fields.
            if (AllowedLocations != null)
            {
                fs.Write(new FSItem('O') { Name = "AllowedLocations", FieldID = "4182FDB4A85C7F40", ListType = "List", FieldType = "Class", ClassID = "698232FE4B383F9F", Hash = ((uint)AllowedLocations.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AllowedLocations.Count.ToString() });
                for (int i = 0; i < AllowedLocations.Count; i++)
                {
                    if (AllowedLocations[i] != null)
                    {
                        if (AllowedLocations[i].clLocationType_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "AllowedLocations[" + i + "]", StaticID = AllowedLocations[i].clLocationType_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(AllowedLocations[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(AllowedLocations[i].GetHashCode());

                                AllowedLocations[i].Save(fs, "AllowedLocations[" + i + "]", "", ((uint)AllowedLocations[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "AllowedLocations[" + i + "]", Hash = ((uint)AllowedLocations[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "AllowedLocations[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "AllowedLocations", FieldID = "4182FDB4A85C7F40" });
            }
            // A single reference uses the same three forms as a list element. Each form carries
            // the field's ClassID, FieldType and FieldID itself, because no enclosing list record
            // surrounds it.
            if (NeedSublocation != null)
            {
                // A nonzero clLocationType_ObjectID writes only the StaticID together with the
                // field's class and field identifiers. None of the location's own fields are
                // written.
                if (NeedSublocation.clLocationType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "NeedSublocation", ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "3842FDB543F3E526", StaticID = NeedSublocation.clLocationType_ObjectID.ToString() });
                }
                else
                {
                    // As in the lists, the hash is recorded before the nested Save. An object that
                    // leads back to this location then meets the Hash-only branch.
                    if (!fs.ObjSet.Contains(NeedSublocation.GetHashCode()))
                    {
                        fs.ObjSet.Add(NeedSublocation.GetHashCode());

                        // The field identifier is passed as objID, where list elements pass an
                        // empty string, so the nested Save receives this field's identity.
                        NeedSublocation.Save(fs, "NeedSublocation", "3842FDB543F3E526", ((uint)NeedSublocation.GetHashCode()).ToString());
                    }
                    else
                    {
                        // The repeat form carries ClassID, FieldType and FieldID as well as the
                        // Hash. Its metadata therefore matches the static form above.
                        fs.Write(new FSItem('P') { Name = "NeedSublocation", Hash = ((uint)NeedSublocation.GetHashCode()).ToString(), ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "3842FDB543F3E526" });
                    }
                }
            }

            // NeedBiome is the one single reference here tested on clBiomeType_ObjectID with its
            // own ClassID. It follows the same static, full, then hash order.
            if (NeedBiome != null)
            {
                if (NeedBiome.clBiomeType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "NeedBiome", ClassID = "6E8284C56B024469", FieldType = "Class", FieldID = "460305A9819E6D32", StaticID = NeedBiome.clBiomeType_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(NeedBiome.GetHashCode()))
                    {
                        fs.ObjSet.Add(NeedBiome.GetHashCode());

                        NeedBiome.Save(fs, "NeedBiome", "460305A9819E6D32", ((uint)NeedBiome.GetHashCode()).ToString());
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "NeedBiome", Hash = ((uint)NeedBiome.GetHashCode()).ToString(), ClassID = "6E8284C56B024469", FieldType = "Class", FieldID = "460305A9819E6D32" });
                    }
                }
            }

            // NewLocation is written after NeedSublocation. When both hold the same non-static
            // location object that was not already written earlier, NeedSublocation gets the full
            // block and NewLocation gets the Hash reference.
            if (NewLocation != null)
            {
                if (NewLocation.clLocationType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "NewLocation", ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "3702FDB4DE14F10C", StaticID = NewLocation.clLocationType_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(NewLocation.GetHashCode()))
                    {
                        fs.ObjSet.Add(NewLocation.GetHashCode());

                        NewLocation.Save(fs, "NewLocation", "3702FDB4DE14F10C", ((uint)NewLocation.GetHashCode()).ToString());
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "NewLocation", Hash = ((uint)NewLocation.GetHashCode()).ToString(), ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "3702FDB4DE14F10C" });
                    }
                }
            }
            // TalentState follows the same pattern as Time: it is compared with zero and written
            // through ToString, with FieldType Enum and its own ClassID.
            if (TalentState != 0)
            {
                fs.Write(new FSItem('P') { Name = "TalentState", FieldID = "7382FDB590E44DA6", FieldType = "Enum", ClassID = "43C23C64E6AE735C", Value = TalentState.ToString() });
            }
            // Bools are written only when true, so the stored value is always "True" from
            // bool.ToString. A false field leaves no entry.
            if (TalentRevealed)
            {
                fs.Write(new FSItem('P') { Name = "TalentRevealed", FieldType = "Bool", FieldID = "1DC2FDB59F4135C1", Value = TalentRevealed.ToString() });
            }
            // Proceed follows the same rule, so it is written only when true.
            if (Proceed)
            {
                fs.Write(new FSItem('P') { Name = "Proceed", FieldType = "Bool", FieldID = "5482FDD25E89690D", Value = Proceed.ToString() });
            }
            // FaceParts elements are tested on clFacePartProbability_ObjectID. Otherwise they
            // follow the same static, full or hash handling as the other object lists.
            if (FaceParts != null)
            {
                fs.Write(new FSItem('O') { Name = "FaceParts", FieldID = "07C329A8B65D5221", ListType = "List", FieldType = "Class", ClassID = "3EC329A84B061C0E", Hash = ((uint)FaceParts.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = FaceParts.Count.ToString() });
                for (int i = 0; i < FaceParts.Count; i++)
                {
                    if (FaceParts[i] != null)
                    {
                        if (FaceParts[i].clFacePartProbability_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "FaceParts[" + i + "]", StaticID = FaceParts[i].clFacePartProbability_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(FaceParts[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(FaceParts[i].GetHashCode());

                                FaceParts[i].Save(fs, "FaceParts[" + i + "]", "", ((uint)FaceParts[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "FaceParts[" + i + "]", Hash = ((uint)FaceParts[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "FaceParts[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "FaceParts", FieldID = "07C329A8B65D5221" });
            }
            // Groups, RestrictedGroups and NeedGroups hold values rather than objects. Their
            // FieldType is None, and each element is written from its ToString result, with no
            // null, StaticID or ObjSet handling.
            if (Groups != null)
            {
                fs.Write(new FSItem('O') { Name = "Groups", FieldID = "284341332BBE091F", ListType = "List", FieldType = "None", ClassID = "6DC26471190727C2", Hash = ((uint)Groups.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Groups.Count.ToString() });
                for (int i = 0; i < Groups.Count; i++)
                {
                    // Each element's text goes straight into Value under its indexed name. Equal
                    // values are written again every time they occur, because nothing here checks
                    // for repeats.
                    fs.Write(new FSItem('P') { Name = "Groups[" + i + "]", Value = Groups[i].ToString() });
                }
                fs.Write(new FSItem('E') { Name = "Groups", FieldID = "284341332BBE091F" });
            }
            // RestrictedGroups uses the same ClassID as Groups, so its values are written in the
            // same form.
            if (RestrictedGroups != null)
            {
                fs.Write(new FSItem('O') { Name = "RestrictedGroups", FieldID = "1A03413370066830", ListType = "List", FieldType = "None", ClassID = "6DC26471190727C2", Hash = ((uint)RestrictedGroups.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = RestrictedGroups.Count.ToString() });
                for (int i = 0; i < RestrictedGroups.Count; i++)
                {
                    fs.Write(new FSItem('P') { Name = "RestrictedGroups[" + i + "]", Value = RestrictedGroups[i].ToString() });
                }
                fs.Write(new FSItem('E') { Name = "RestrictedGroups", FieldID = "1A03413370066830" });
            }
            // NeedGroups is the third list written in this value form, with the same ClassID
            // again.
            if (NeedGroups != null)
            {
                fs.Write(new FSItem('O') { Name = "NeedGroups", FieldID = "71034133759CF90D", ListType = "List", FieldType = "None", ClassID = "6DC26471190727C2", Hash = ((uint)NeedGroups.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = NeedGroups.Count.ToString() });
                for (int i = 0; i < NeedGroups.Count; i++)
                {
                    fs.Write(new FSItem('P') { Name = "NeedGroups[" + i + "]", Value = NeedGroups[i].ToString() });
                }
                fs.Write(new FSItem('E') { Name = "NeedGroups", FieldID = "71034133759CF90D" });
            }
            // ItemRolls and ItemChance are written before Items. In the earlier lists the rolls
            // and chance entries come after the list, so the output order follows the order of
            // these blocks.
            if (ItemRolls != 0)
            {
                fs.Write(new FSItem('P') { Name = "ItemRolls", FieldType = "Int", FieldID = "650341334C7F45D6", Value = ItemRolls.ToString() });
            }
            if (ItemChance != 0)
            {
                fs.Write(new FSItem('P') { Name = "ItemChance", FieldType = "Int", FieldID = "34034133539DA499", Value = ItemChance.ToString() });
            }
            // Items elements are tested on clLoot_ObjectID. A loot object with a nonzero ID is
            // written only by that StaticID.
            if (Items != null)
            {
                fs.Write(new FSItem('O') { Name = "Items", FieldID = "050341335FCCCF50", ListType = "List", FieldType = "Class", ClassID = "7642E4A590E88E28", Hash = ((uint)Items.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Items.Count.ToString() });
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i] != null)
                    {
                        if (Items[i].clLoot_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Items[" + i + "]", StaticID = Items[i].clLoot_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Items[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Items[i].GetHashCode());

                                Items[i].Save(fs, "Items[" + i + "]", "", ((uint)Items[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "Items[" + i + "]", Hash = ((uint)Items[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Items[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Items", FieldID = "050341335FCCCF50" });
            }
            // MoodChange is left out when zero and otherwise written as a signed number.
            if (MoodChange != 0)
            {
                fs.Write(new FSItem('P') { Name = "MoodChange", FieldType = "Int", FieldID = "1D73409DDE6AB0FA", Value = MoodChange.ToString() });
            }
            // Conditions are tested on clCondition_ObjectID. Their rolls and chance pair follows
            // right after the list's closing record.
            if (Conditions != null)
            {
                fs.Write(new FSItem('O') { Name = "Conditions", FieldID = "257340B9FEE3B470", ListType = "List", FieldType = "Class", ClassID = "6CC2742A847FF6FA", Hash = ((uint)Conditions.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Conditions.Count.ToString() });
                for (int i = 0; i < Conditions.Count; i++)
                {
                    if (Conditions[i] != null)
                    {
                        if (Conditions[i].clCondition_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Conditions[" + i + "]", StaticID = Conditions[i].clCondition_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Conditions[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Conditions[i].GetHashCode());

                                Conditions[i].Save(fs, "Conditions[" + i + "]", "", ((uint)Conditions[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "Conditions[" + i + "]", Hash = ((uint)Conditions[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Conditions[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Conditions", FieldID = "257340B9FEE3B470" });
            }
            if (ConditionRolls != 0)
            {
                fs.Write(new FSItem('P') { Name = "ConditionRolls", FieldType = "Int", FieldID = "4B73416D65F4B8F7", Value = ConditionRolls.ToString() });
            }
            if (ConditionChance != 0)
            {
                fs.Write(new FSItem('P') { Name = "ConditionChance", FieldType = "Int", FieldID = "0373417A7755BBBB", Value = ConditionChance.ToString() });
            }
            // MinStats comes after Stats. A non-static stat object already written in Stats
            // appears here only as a Hash entry under its MinStats index.
            if (MinStats != null)
            {
                fs.Write(new FSItem('O') { Name = "MinStats", FieldID = "3FAF7BCF35058AF2", ListType = "List", FieldType = "Class", ClassID = "76022724B7055C4E", Hash = ((uint)MinStats.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = MinStats.Count.ToString() });
                for (int i = 0; i < MinStats.Count; i++)
                {
                    if (MinStats[i] != null)
                    {
                        if (MinStats[i].clStat_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "MinStats[" + i + "]", StaticID = MinStats[i].clStat_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(MinStats[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(MinStats[i].GetHashCode());

                                MinStats[i].Save(fs, "MinStats[" + i + "]", "", ((uint)MinStats[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "MinStats[" + i + "]", Hash = ((uint)MinStats[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "MinStats[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "MinStats", FieldID = "3FAF7BCF35058AF2" });
            }
            // A non-static stat object found in both MinStats and MaxStats but not in Stats is
            // written in full under MinStats and as a Hash reference here.
            if (MaxStats != null)
            {
                fs.Write(new FSItem('O') { Name = "MaxStats", FieldID = "07AF7C8D1C0590BC", ListType = "List", FieldType = "Class", ClassID = "76022724B7055C4E", Hash = ((uint)MaxStats.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = MaxStats.Count.ToString() });
                for (int i = 0; i < MaxStats.Count; i++)
                {
                    if (MaxStats[i] != null)
                    {
                        if (MaxStats[i].clStat_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "MaxStats[" + i + "]", StaticID = MaxStats[i].clStat_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(MaxStats[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(MaxStats[i].GetHashCode());

                                MaxStats[i].Save(fs, "MaxStats[" + i + "]", "", ((uint)MaxStats[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "MaxStats[" + i + "]", Hash = ((uint)MaxStats[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "MaxStats[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "MaxStats", FieldID = "07AF7C8D1C0590BC" });
            }
            // The closing record uses the same objName and objID as the header, so an empty objID
            // gives an 'E' with an empty FieldID. Every 'O' opened in this method has been closed
            // by this point.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
    }
}
