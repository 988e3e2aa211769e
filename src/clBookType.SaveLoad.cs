/*
 * Writes a clBookType instance to a FileStringSaver as a flat stream of FSItem records, and fills
 * one from a file. Save emits an 'O' record that opens the object, then one record or nested block
 * for each field that is not at its default, then an 'E' record with the same name and field ID. A
 * referenced object is written in one of three forms: a StaticID number when it carries a nonzero
 * ObjectID, a full nested Save the first time its hash code is met in the saver's shared ObjSet,
 * or a Hash back-reference after that. A list field becomes an 'O' header with ListType "List", a
 * Count item, one entry per element and a closing 'E'. Load and LoadStr each wrap the file in a
 * FileStringLoader and pass it to the Load overload that takes a loader.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace LogicEngine
{
    public partial class clBookType
    {
        #region Save&Load

        /// <summary>
        /// Writes this object under objName. objID is the field ID of the slot that holds the
        /// object. Named class fields of a parent pass their field ID, while list elements pass ""
        /// (as the element saves below do), and that choice selects the shorter opening record.
        /// objHash is the uint text of the object's hash code, which later back-references compare
        /// against, and key is stored as KeyValue. Children are handled the same way: each child's
        /// hash is added to fs.ObjSet before its Save is called.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") 
        {

            // Both branches write exactly one 'O' record, and only the field-backed form carries
            // type metadata.
            FSItem item1 = new FSItem('O');
            // A non-empty objID means the object fills a named class field. The record then
            // carries FieldType "Class", this type's ClassID and the slot's FieldID along with the
            // name, key and hash.
            if (objID != "")
            {
                item1.Name = objName;
                item1.FieldType = "Class";
                item1.ClassID = "09B2833B86E6AC5B";
                item1.FieldID = objID;
                item1.KeyValue = key;
                item1.Hash = objHash;
                fs.Write(item1);
            }
            else
            {
                // An empty objID, as list elements pass, writes only the name, key and hash,
                // because the list's own 'O' header already carries the element ClassID.
                item1.Name = objName;
                item1.KeyValue = key;
                item1.Hash = objHash;
                fs.Write(item1);
            }


            // A null Knowledge writes nothing, so its absence from the stream is how null shows
            // up. Every single reference field and list field below follows the same rule.
            if (Knowledge != null)
            {
                // A nonzero clKnowledgeType_ObjectID identifies the referenced object by number.
                // Only that number is written, as StaticID, and none of the object's own fields
                // are written.
                if (Knowledge.clKnowledgeType_ObjectID != 0)
                {
                    FSItem item3 = new FSItem('P');
                    item3.Name = "Knowledge";
                    item3.ClassID = "484229801F4C5319";
                    item3.FieldType = "Class";
                    item3.FieldID = "60028652E24E62CC";
                    item3.StaticID = Knowledge.clKnowledgeType_ObjectID.ToString();
                    fs.Write(item3);
                }
                else
                {
                    // ObjSet holds the int hash codes of the objects already written in this save.
                    // The hash is added before the recursive Save. If Knowledge then leads back to
                    // itself, directly or through its own fields, the inner check finds the hash
                    // and writes a back-reference instead of recursing without end.
                    if (!fs.ObjSet.Contains(Knowledge.GetHashCode()))
                    {
                        fs.ObjSet.Add(Knowledge.GetHashCode());
                        // The first time the object is met, its whole content is nested here,
                        // between this object's opening and closing records, under the name
                        // "Knowledge" and its own field ID.
                        Knowledge.Save(fs, "Knowledge", "60028652E24E62CC", ((uint)(Knowledge.GetHashCode())).ToString(), "");
                    }
                    else
                    {
                        // Already written once in this save, so only a 'P' record is emitted. Its
                        // Hash matches the objHash given to the earlier full Save. For example, a
                        // hash code of -2 becomes 4294967294 in both places because of the uint
                        // cast.
                        FSItem item3 = new FSItem('P');
                        item3.Name = "Knowledge";
                        item3.Hash = ((uint)(Knowledge.GetHashCode())).ToString();
                        item3.ClassID = "484229801F4C5319";
                        item3.FieldType = "Class";
                        item3.FieldID = "60028652E24E62CC";
                        fs.Write(item3);
                    }
                }
            }


            // Rarity makes the same three-way choice as Knowledge, keyed on clRarity_ObjectID. Its
            // ClassID is the same string the IngredientRarity list declares for its elements.
            if (Rarity != null)
            {
                if (Rarity.clRarity_ObjectID != 0)
                {
                    FSItem item3 = new FSItem('P');
                    item3.Name = "Rarity";
                    item3.ClassID = "77828969CB76869F";
                    item3.FieldType = "Class";
                    item3.FieldID = "3682E14A2796CA37";
                    item3.StaticID = Rarity.clRarity_ObjectID.ToString();
                    fs.Write(item3);
                }
                else
                {
                    if (!fs.ObjSet.Contains(Rarity.GetHashCode()))
                    {
                        fs.ObjSet.Add(Rarity.GetHashCode());
                        Rarity.Save(fs, "Rarity", "3682E14A2796CA37", ((uint)(Rarity.GetHashCode())).ToString(), "");
                    }
                    else
                    {
                        FSItem item3 = new FSItem('P');
                        item3.Name = "Rarity";
                        item3.Hash = ((uint)(Rarity.GetHashCode())).ToString();
                        item3.ClassID = "77828969CB76869F";
                        item3.FieldType = "Class";
                        item3.FieldID = "3682E14A2796CA37";
                        fs.Write(item3);
                    }
                }
            }


            // Groups is written as a block, not a single record: an 'O' header, a Count item, one
            // entry per index, and a closing 'E' with the same FieldID.
            if (Groups != null)
            {


                FSItem item3c = new FSItem('O');
                item3c.Name = "Groups";
                item3c.FieldID = "5F6E3820D614ADC3";
                item3c.ListType = "List";
                item3c.FieldType = "Class";
                item3c.ClassID = "5D4232FE6C3EFEBF";
                // The header records the list object's own hash, separate from the hashes of its
                // elements.
                item3c.Hash = ((uint)Groups.GetHashCode()).ToString();
                fs.Write(item3c);


                // Count comes before the elements. For example, a three-element list gives Count
                // "3" followed by entries named Groups[0], Groups[1] and Groups[2].
                FSItem itemb = new FSItem('P');
                itemb.Name = "Count";
                itemb.FieldType = "Int";
                itemb.Value = Groups.Count.ToString();
                fs.Write(itemb);


                // Each index from 0 to Count - 1 produces exactly one entry or one nested block: a
                // StaticID item, a full Save, a Hash item or a null item. The number of entries
                // therefore always equals the written Count.
                for (int i3b = 0; i3b < Groups.Count; i3b++)
                {
                    if (Groups[i3b] != null)
                    {
                        // Element entries carry only a Name plus a StaticID, Hash or Value, with
                        // no ClassID or FieldID. The element type is given once on the list
                        // header.
                        if (Groups[i3b].clItemGroup_ObjectID != 0)
                        {
                            FSItem item3 = new FSItem('P');
                            item3.Name = "Groups[" + i3b + "]";
                            item3.StaticID = Groups[i3b].clItemGroup_ObjectID.ToString();
                            fs.Write(item3);
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Groups[i3b].GetHashCode()))
                            {
                                fs.ObjSet.Add(Groups[i3b].GetHashCode());
                                // Elements are saved with an empty objID, so their opening record
                                // takes the short form with no FieldType, ClassID or FieldID. The
                                // indexed name, such as "Groups[1]", is what places them.
                                Groups[i3b].Save(fs, "Groups[" + i3b + "]", "", ((uint)(Groups[i3b].GetHashCode())).ToString(), "");
                            }
                            else
                            {
                                // A second occurrence of the same unnumbered object, in this list
                                // or anywhere earlier in the save, becomes a Hash entry at this
                                // index.
                                FSItem item3 = new FSItem('P');
                                item3.Name = "Groups[" + i3b + "]";
                                item3.Hash = ((uint)(Groups[i3b].GetHashCode())).ToString();
                                fs.Write(item3);
                            }
                        }
                    }
                    else
                    {
                        // A null element is written as an entry with Value "null" instead of being
                        // skipped. This keeps the positions of later elements matching their
                        // indexes and the Count.
                        FSItem item3 = new FSItem('P');
                        item3.Name = "Groups[" + i3b + "]";
                        item3.Value = "null";
                        fs.Write(item3);
                    }
                }

                // The closing 'E' repeats the list's Name and FieldID, pairing it with the 'O'
                // header written before Count.
                FSItem item3a = new FSItem('E');
                item3a.Name = "Groups";
                item3a.FieldID = "5F6E3820D614ADC3";
                fs.Write(item3a);
            }

            // Legal uses the same single-reference pattern, keyed on clItemLegal_ObjectID, with
            // its own ClassID and FieldID.
            if (Legal != null)
            {
                if (Legal.clItemLegal_ObjectID != 0)
                {
                    FSItem item3 = new FSItem('P');
                    item3.Name = "Legal";
                    item3.ClassID = "658288A25013C4F5";
                    item3.FieldType = "Class";
                    item3.FieldID = "15C288A2EDE2E404";
                    item3.StaticID = Legal.clItemLegal_ObjectID.ToString();
                    fs.Write(item3);
                }
                else
                {
                    if (!fs.ObjSet.Contains(Legal.GetHashCode()))
                    {
                        fs.ObjSet.Add(Legal.GetHashCode());
                        Legal.Save(fs, "Legal", "15C288A2EDE2E404", ((uint)(Legal.GetHashCode())).ToString(), "");
                    }
                    else
                    {
                        FSItem item3 = new FSItem('P');
                        item3.Name = "Legal";
                        item3.Hash = ((uint)(Legal.GetHashCode())).ToString();
                        item3.ClassID = "658288A25013C4F5";
                        item3.FieldType = "Class";
                        item3.FieldID = "15C288A2EDE2E404";
                        fs.Write(item3);
                    }
                }
            }

            // IngredientRarity is a list of the same element type as Rarity (same ClassID). It
            // uses the same header, Count, per-element and closing pattern as Groups. An element
            // that is the same unnumbered object as Rarity, which was written earlier, turns into
            // a Hash entry.
            if (IngredientRarity != null)
            {


                FSItem item3c = new FSItem('O');
                item3c.Name = "IngredientRarity";
                item3c.FieldID = "07827E828E200FE2";
                item3c.ListType = "List";
                item3c.FieldType = "Class";
                item3c.ClassID = "77828969CB76869F";
                item3c.Hash = ((uint)IngredientRarity.GetHashCode()).ToString();
                fs.Write(item3c);


                FSItem itemb = new FSItem('P');
                itemb.Name = "Count";
                itemb.FieldType = "Int";
                itemb.Value = IngredientRarity.Count.ToString();
                fs.Write(itemb);


                for (int i3b = 0; i3b < IngredientRarity.Count; i3b++)
                {
                    if (IngredientRarity[i3b] != null)
                    {
                        if (IngredientRarity[i3b].clRarity_ObjectID != 0)
                        {
                            FSItem item3 = new FSItem('P');
                            item3.Name = "IngredientRarity[" + i3b + "]";
                            item3.StaticID = IngredientRarity[i3b].clRarity_ObjectID.ToString();
                            fs.Write(item3);
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(IngredientRarity[i3b].GetHashCode()))
                            {
                                fs.ObjSet.Add(IngredientRarity[i3b].GetHashCode());
                                IngredientRarity[i3b].Save(fs, "IngredientRarity[" + i3b + "]", "", ((uint)(IngredientRarity[i3b].GetHashCode())).ToString(), "");
                            }
                            else
                            {
                                FSItem item3 = new FSItem('P');
                                item3.Name = "IngredientRarity[" + i3b + "]";
                                item3.Hash = ((uint)(IngredientRarity[i3b].GetHashCode())).ToString();
                                fs.Write(item3);
                            }
                        }
                    }
                    else
                    {
                        FSItem item3 = new FSItem('P');
                        item3.Name = "IngredientRarity[" + i3b + "]";
                        item3.Value = "null";
                        fs.Write(item3);
                    }
                }

                FSItem item3a = new FSItem('E');
                item3a.Name = "IngredientRarity";
                item3a.FieldID = "07827E828E200FE2";
                fs.Write(item3a);
            }

            // Slot is a single reference keyed on clEquipmentSlot_ObjectID. It is written as a
            // StaticID, a first full save under field ID 0760DE913006D116, or a back-reference.
            if (Slot != null)
            {
                if (Slot.clEquipmentSlot_ObjectID != 0)
                {
                    FSItem item3 = new FSItem('P');
                    item3.Name = "Slot";
                    item3.ClassID = "7660DDE67E0417DD";
                    item3.FieldType = "Class";
                    item3.FieldID = "0760DE913006D116";
                    item3.StaticID = Slot.clEquipmentSlot_ObjectID.ToString();
                    fs.Write(item3);
                }
                else
                {
                    if (!fs.ObjSet.Contains(Slot.GetHashCode()))
                    {
                        fs.ObjSet.Add(Slot.GetHashCode());
                        Slot.Save(fs, "Slot", "0760DE913006D116", ((uint)(Slot.GetHashCode())).ToString(), "");
                    }
                    else
                    {
                        FSItem item3 = new FSItem('P');
                        item3.Name = "Slot";
                        item3.Hash = ((uint)(Slot.GetHashCode())).ToString();
                        item3.ClassID = "7660DDE67E0417DD";
                        item3.FieldType = "Class";
                        item3.FieldID = "0760DE913006D116";
                        fs.Write(item3);
                    }
                }
            }

            // StableIngredientProps is a list keyed on clIngredientPropertyType_ObjectID. It uses
            // the same block layout as the other lists.
            if (StableIngredientProps != null)
            {


                FSItem item3c = new FSItem('O');
                item3c.Name = "StableIngredientProps";
                item3c.FieldID = "5E82896A207EB500";
                item3c.ListType = "List";
                item3c.FieldType = "Class";
                item3c.ClassID = "0DC279D3E074F157";
                item3c.Hash = ((uint)StableIngredientProps.GetHashCode()).ToString();
                fs.Write(item3c);


                FSItem itemb = new FSItem('P');
                itemb.Name = "Count";
                itemb.FieldType = "Int";
                itemb.Value = StableIngredientProps.Count.ToString();
                fs.Write(itemb);


                for (int i3b = 0; i3b < StableIngredientProps.Count; i3b++)
                {
                    if (StableIngredientProps[i3b] != null)
                    {
                        if (StableIngredientProps[i3b].clIngredientPropertyType_ObjectID != 0)
                        {
                            FSItem item3 = new FSItem('P');
                            item3.Name = "StableIngredientProps[" + i3b + "]";
                            item3.StaticID = StableIngredientProps[i3b].clIngredientPropertyType_ObjectID.ToString();
                            fs.Write(item3);
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(StableIngredientProps[i3b].GetHashCode()))
                            {
                                fs.ObjSet.Add(StableIngredientProps[i3b].GetHashCode());
                                StableIngredientProps[i3b].Save(fs, "StableIngredientProps[" + i3b + "]", "", ((uint)(StableIngredientProps[i3b].GetHashCode())).ToString(), "");
                            }
                            else
                            {
                                FSItem item3 = new FSItem('P');
                                item3.Name = "StableIngredientProps[" + i3b + "]";
                                item3.Hash = ((uint)(StableIngredientProps[i3b].GetHashCode())).ToString();
                                fs.Write(item3);
                            }
                        }
                    }
                    else
                    {
                        FSItem item3 = new FSItem('P');
                        item3.Name = "StableIngredientProps[" + i3b + "]";
                        item3.Value = "null";
                        fs.Write(item3);
                    }
                }

                FSItem item3a = new FSItem('E');
                item3a.Name = "StableIngredientProps";
                item3a.FieldID = "5E82896A207EB500";
                fs.Write(item3a);
            }



            // Scalar fields are written only when they differ from zero, so a zero value leaves no
            // record at all. StorageSpace is the only field tagged "Float", and its Value is the
            // number's ToString() text.
            if (StorageSpace != 0)
            {
                FSItem item3 = new FSItem('P');
                item3.Name = "StorageSpace";
                item3.FieldType = "Float";
                item3.FieldID = "63C27E8327C9784D";
                item3.Value = StorageSpace.ToString();
                fs.Write(item3);
            }


            // Price produces one 'P' record with FieldType "Int" and its decimal text. For
            // example, 250 gives Value "250", and 0 writes nothing.
            if (Price != 0)
            {
                FSItem item3 = new FSItem('P');
                item3.Name = "Price";
                item3.FieldType = "Int";
                item3.FieldID = "02827E83488754A8";
                item3.Value = Price.ToString();
                fs.Write(item3);
            }


            // Only zero is skipped. A negative Durability is still written, for example -5 as
            // "-5".
            if (Durability != 0)
            {
                FSItem item3 = new FSItem('P');
                item3.Name = "Durability";
                item3.FieldType = "Int";
                item3.FieldID = "0B42870DFF4770A1";
                item3.Value = Durability.ToString();
                fs.Write(item3);
            }


            // SpoilChance and EnergyCost below follow the same nonzero-only Int pattern, each
            // under its own FieldID.
            if (SpoilChance != 0)
            {
                FSItem item3 = new FSItem('P');
                item3.Name = "SpoilChance";
                item3.FieldType = "Int";
                item3.FieldID = "5F82898A86CAC206";
                item3.Value = SpoilChance.ToString();
                fs.Write(item3);
            }


            if (EnergyCost != 0)
            {
                FSItem item3 = new FSItem('P');
                item3.Name = "EnergyCost";
                item3.FieldType = "Int";
                item3.FieldID = "3B64D3E81F0947B6";
                item3.Value = EnergyCost.ToString();
                fs.Write(item3);
            }


            // Biomes is a list whose elements are keyed on clBiomeType_ObjectID. Numbered biomes
            // become StaticID entries, and unnumbered ones become nested saves or Hash entries.
            if (Biomes != null)
            {


                FSItem item3c = new FSItem('O');
                item3c.Name = "Biomes";
                item3c.FieldID = "5702E14632CE699A";
                item3c.ListType = "List";
                item3c.FieldType = "Class";
                item3c.ClassID = "6E8284C56B024469";
                item3c.Hash = ((uint)Biomes.GetHashCode()).ToString();
                fs.Write(item3c);


                FSItem itemb = new FSItem('P');
                itemb.Name = "Count";
                itemb.FieldType = "Int";
                itemb.Value = Biomes.Count.ToString();
                fs.Write(itemb);


                for (int i3b = 0; i3b < Biomes.Count; i3b++)
                {
                    if (Biomes[i3b] != null)
                    {
                        if (Biomes[i3b].clBiomeType_ObjectID != 0)
                        {
                            FSItem item3 = new FSItem('P');
                            item3.Name = "Biomes[" + i3b + "]";
                            item3.StaticID = Biomes[i3b].clBiomeType_ObjectID.ToString();
                            fs.Write(item3);
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Biomes[i3b].GetHashCode()))
                            {
                                fs.ObjSet.Add(Biomes[i3b].GetHashCode());
                                Biomes[i3b].Save(fs, "Biomes[" + i3b + "]", "", ((uint)(Biomes[i3b].GetHashCode())).ToString(), "");
                            }
                            else
                            {
                                FSItem item3 = new FSItem('P');
                                item3.Name = "Biomes[" + i3b + "]";
                                item3.Hash = ((uint)(Biomes[i3b].GetHashCode())).ToString();
                                fs.Write(item3);
                            }
                        }
                    }
                    else
                    {
                        FSItem item3 = new FSItem('P');
                        item3.Name = "Biomes[" + i3b + "]";
                        item3.Value = "null";
                        fs.Write(item3);
                    }
                }

                FSItem item3a = new FSItem('E');
                item3a.Name = "Biomes";
                item3a.FieldID = "5702E14632CE699A";
                fs.Write(item3a);
            }

            // Locations is a list keyed on clLocationType_ObjectID, in the same block layout.
            if (Locations != null)
            {


                FSItem item3c = new FSItem('O');
                item3c.Name = "Locations";
                item3c.FieldID = "7202E146397B5D93";
                item3c.ListType = "List";
                item3c.FieldType = "Class";
                item3c.ClassID = "698232FE4B383F9F";
                item3c.Hash = ((uint)Locations.GetHashCode()).ToString();
                fs.Write(item3c);


                FSItem itemb = new FSItem('P');
                itemb.Name = "Count";
                itemb.FieldType = "Int";
                itemb.Value = Locations.Count.ToString();
                fs.Write(itemb);


                for (int i3b = 0; i3b < Locations.Count; i3b++)
                {
                    if (Locations[i3b] != null)
                    {
                        if (Locations[i3b].clLocationType_ObjectID != 0)
                        {
                            FSItem item3 = new FSItem('P');
                            item3.Name = "Locations[" + i3b + "]";
                            item3.StaticID = Locations[i3b].clLocationType_ObjectID.ToString();
                            fs.Write(item3);
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Locations[i3b].GetHashCode()))
                            {
                                fs.ObjSet.Add(Locations[i3b].GetHashCode());
                                Locations[i3b].Save(fs, "Locations[" + i3b + "]", "", ((uint)(Locations[i3b].GetHashCode())).ToString(), "");
                            }
                            else
                            {
                                FSItem item3 = new FSItem('P');
                                item3.Name = "Locations[" + i3b + "]";
                                item3.Hash = ((uint)(Locations[i3b].GetHashCode())).ToString();
                                fs.Write(item3);
                            }
                        }
                    }
                    else
                    {
                        FSItem item3 = new FSItem('P');
                        item3.Name = "Locations[" + i3b + "]";
                        item3.Value = "null";
                        fs.Write(item3);
                    }
                }

                FSItem item3a = new FSItem('E');
                item3a.Name = "Locations";
                item3a.FieldID = "7202E146397B5D93";
                fs.Write(item3a);
            }


            // BiomeGen and LocationGen are plain Int fields, each written only when nonzero.
            if (BiomeGen != 0)
            {
                FSItem item3 = new FSItem('P');
                item3.Name = "BiomeGen";
                item3.FieldType = "Int";
                item3.FieldID = "4382E464FFEEC46D";
                item3.Value = BiomeGen.ToString();
                fs.Write(item3);
            }


            if (LocationGen != 0)
            {
                FSItem item3 = new FSItem('P');
                item3.Name = "LocationGen";
                item3.FieldType = "Int";
                item3.FieldID = "0442E4651581FDED";
                item3.Value = LocationGen.ToString();
                fs.Write(item3);
            }

            // FaceParts is a list keyed on clFacePart_ObjectID, in the same block layout as the
            // other lists.
            if (FaceParts != null)
            {


                FSItem item3c = new FSItem('O');
                item3c.Name = "FaceParts";
                item3c.FieldID = "01C341343BBA6C9B";
                item3c.ListType = "List";
                item3c.FieldType = "Class";
                item3c.ClassID = "6A0329A75AA866AE";
                item3c.Hash = ((uint)FaceParts.GetHashCode()).ToString();
                fs.Write(item3c);


                FSItem itemb = new FSItem('P');
                itemb.Name = "Count";
                itemb.FieldType = "Int";
                itemb.Value = FaceParts.Count.ToString();
                fs.Write(itemb);


                for (int i3b = 0; i3b < FaceParts.Count; i3b++)
                {
                    if (FaceParts[i3b] != null)
                    {
                        if (FaceParts[i3b].clFacePart_ObjectID != 0)
                        {
                            FSItem item3 = new FSItem('P');
                            item3.Name = "FaceParts[" + i3b + "]";
                            item3.StaticID = FaceParts[i3b].clFacePart_ObjectID.ToString();
                            fs.Write(item3);
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(FaceParts[i3b].GetHashCode()))
                            {
                                fs.ObjSet.Add(FaceParts[i3b].GetHashCode());
                                FaceParts[i3b].Save(fs, "FaceParts[" + i3b + "]", "", ((uint)(FaceParts[i3b].GetHashCode())).ToString(), "");
                            }
                            else
                            {
                                FSItem item3 = new FSItem('P');
                                item3.Name = "FaceParts[" + i3b + "]";
                                item3.Hash = ((uint)(FaceParts[i3b].GetHashCode())).ToString();
                                fs.Write(item3);
                            }
                        }
                    }
                    else
                    {
                        FSItem item3 = new FSItem('P');
                        item3.Name = "FaceParts[" + i3b + "]";
                        item3.Value = "null";
                        fs.Write(item3);
                    }
                }

                FSItem item3a = new FSItem('E');
                item3a.Name = "FaceParts";
                item3a.FieldID = "01C341343BBA6C9B";
                fs.Write(item3a);
            }


            // EffectParam1, EffectParam2 and EffectParam3 are three independent Int fields with
            // separate FieldIDs. Any of them can be missing from the stream while the others are
            // present.
            if (EffectParam1 != 0)
            {
                FSItem item3 = new FSItem('P');
                item3.Name = "EffectParam1";
                item3.FieldType = "Int";
                item3.FieldID = "52AD21434A26FCA5";
                item3.Value = EffectParam1.ToString();
                fs.Write(item3);
            }


            if (EffectParam2 != 0)
            {
                FSItem item3 = new FSItem('P');
                item3.Name = "EffectParam2";
                item3.FieldType = "Int";
                item3.FieldID = "1EAD2163F03DFE57";
                item3.Value = EffectParam2.ToString();
                fs.Write(item3);
            }


            if (EffectParam3 != 0)
            {
                FSItem item3 = new FSItem('P');
                item3.Name = "EffectParam3";
                item3.FieldType = "Int";
                item3.FieldID = "77AD2173F6A0FFF7";
                item3.Value = EffectParam3.ToString();
                fs.Write(item3);
            }


            // ID is tagged "Long" instead of "Int". Like the other numbers, it is skipped when 0.
            if (ID != 0)
            {
                FSItem item3 = new FSItem('P');
                item3.Name = "ID";
                item3.FieldType = "Long";
                item3.FieldID = "31826FA7165422C5";
                item3.Value = ID.ToString();
                fs.Write(item3);
            }

            // AbItems is a list keyed on clAbilityItem_ObjectID, in the same block layout.
            if (AbItems != null)
            {


                FSItem item3c = new FSItem('O');
                item3c.Name = "AbItems";
                item3c.FieldID = "1759FEC925AAF072";
                item3c.ListType = "List";
                item3c.FieldType = "Class";
                item3c.ClassID = "3B59FE6DC544EA69";
                item3c.Hash = ((uint)AbItems.GetHashCode()).ToString();
                fs.Write(item3c);


                FSItem itemb = new FSItem('P');
                itemb.Name = "Count";
                itemb.FieldType = "Int";
                itemb.Value = AbItems.Count.ToString();
                fs.Write(itemb);


                for (int i3b = 0; i3b < AbItems.Count; i3b++)
                {
                    if (AbItems[i3b] != null)
                    {
                        if (AbItems[i3b].clAbilityItem_ObjectID != 0)
                        {
                            FSItem item3 = new FSItem('P');
                            item3.Name = "AbItems[" + i3b + "]";
                            item3.StaticID = AbItems[i3b].clAbilityItem_ObjectID.ToString();
                            fs.Write(item3);
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(AbItems[i3b].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[i3b].GetHashCode());
                                AbItems[i3b].Save(fs, "AbItems[" + i3b + "]", "", ((uint)(AbItems[i3b].GetHashCode())).ToString(), "");
                            }
                            else
                            {
                                FSItem item3 = new FSItem('P');
                                item3.Name = "AbItems[" + i3b + "]";
                                item3.Hash = ((uint)(AbItems[i3b].GetHashCode())).ToString();
                                fs.Write(item3);
                            }
                        }
                    }
                    else
                    {
                        FSItem item3 = new FSItem('P');
                        item3.Name = "AbItems[" + i3b + "]";
                        item3.Value = "null";
                        fs.Write(item3);
                    }
                }

                FSItem item3a = new FSItem('E');
                item3a.Name = "AbItems";
                item3a.FieldID = "1759FEC925AAF072";
                fs.Write(item3a);
            }

            // The record is named "Autor", not after the Autor_TagID property, and its Value is
            // the tag ID number tagged as "Long".
            if (Autor_TagID != 0)
            {
                FSItem item3 = new FSItem('P');
                item3.Name = "Autor";
                item3.FieldType = "Long";
                item3.FieldID = "23B2B4549F2CBC54";
                item3.Value = Autor_TagID.ToString();
                fs.Write(item3);
            }


            // Name_TagID is likewise stored under the record name "Name", as a Long, only when
            // nonzero.
            if (Name_TagID != 0)
            {
                FSItem item3 = new FSItem('P');
                item3.Name = "Name";
                item3.FieldType = "Long";
                item3.FieldID = "55B2B4452794BB78";
                item3.Value = Name_TagID.ToString();
                fs.Write(item3);
            }


            // Skill is a single reference keyed on clSkillType_ObjectID, with the same StaticID,
            // full-save or back-reference choice.
            if (Skill != null)
            {
                if (Skill.clSkillType_ObjectID != 0)
                {
                    FSItem item3 = new FSItem('P');
                    item3.Name = "Skill";
                    item3.ClassID = "2242266D206E0943";
                    item3.FieldType = "Class";
                    item3.FieldID = "39B28386A3E5AE00";
                    item3.StaticID = Skill.clSkillType_ObjectID.ToString();
                    fs.Write(item3);
                }
                else
                {
                    if (!fs.ObjSet.Contains(Skill.GetHashCode()))
                    {
                        fs.ObjSet.Add(Skill.GetHashCode());
                        Skill.Save(fs, "Skill", "39B28386A3E5AE00", ((uint)(Skill.GetHashCode())).ToString(), "");
                    }
                    else
                    {
                        FSItem item3 = new FSItem('P');
                        item3.Name = "Skill";
                        item3.Hash = ((uint)(Skill.GetHashCode())).ToString();
                        item3.ClassID = "2242266D206E0943";
                        item3.FieldType = "Class";
                        item3.FieldID = "39B28386A3E5AE00";
                        fs.Write(item3);
                    }
                }
            }


            // Craft and NeedCraft share the ClassID 2B02AB4D679984BF but use different FieldIDs,
            // so the two fields of the same type can be told apart in the stream. If both point to
            // the same unnumbered object, Craft is saved in full and NeedCraft later becomes a
            // Hash back-reference.
            if (Craft != null)
            {
                if (Craft.clCraftType_ObjectID != 0)
                {
                    FSItem item3 = new FSItem('P');
                    item3.Name = "Craft";
                    item3.ClassID = "2B02AB4D679984BF";
                    item3.FieldType = "Class";
                    item3.FieldID = "7DB2ADBDED0AAFDE";
                    item3.StaticID = Craft.clCraftType_ObjectID.ToString();
                    fs.Write(item3);
                }
                else
                {
                    if (!fs.ObjSet.Contains(Craft.GetHashCode()))
                    {
                        fs.ObjSet.Add(Craft.GetHashCode());
                        Craft.Save(fs, "Craft", "7DB2ADBDED0AAFDE", ((uint)(Craft.GetHashCode())).ToString(), "");
                    }
                    else
                    {
                        FSItem item3 = new FSItem('P');
                        item3.Name = "Craft";
                        item3.Hash = ((uint)(Craft.GetHashCode())).ToString();
                        item3.ClassID = "2B02AB4D679984BF";
                        item3.FieldType = "Class";
                        item3.FieldID = "7DB2ADBDED0AAFDE";
                        fs.Write(item3);
                    }
                }
            }

            // KnowledgeList shares its element ClassID with the single Knowledge field. An element
            // that is the same unnumbered object as Knowledge is written as a Hash entry, because
            // Knowledge was saved first.
            if (KnowledgeList != null)
            {


                FSItem item3c = new FSItem('O');
                item3c.Name = "KnowledgeList";
                item3c.FieldID = "55B28E8BE570B2EF";
                item3c.ListType = "List";
                item3c.FieldType = "Class";
                item3c.ClassID = "484229801F4C5319";
                item3c.Hash = ((uint)KnowledgeList.GetHashCode()).ToString();
                fs.Write(item3c);


                FSItem itemb = new FSItem('P');
                itemb.Name = "Count";
                itemb.FieldType = "Int";
                itemb.Value = KnowledgeList.Count.ToString();
                fs.Write(itemb);


                for (int i3b = 0; i3b < KnowledgeList.Count; i3b++)
                {
                    if (KnowledgeList[i3b] != null)
                    {
                        if (KnowledgeList[i3b].clKnowledgeType_ObjectID != 0)
                        {
                            FSItem item3 = new FSItem('P');
                            item3.Name = "KnowledgeList[" + i3b + "]";
                            item3.StaticID = KnowledgeList[i3b].clKnowledgeType_ObjectID.ToString();
                            fs.Write(item3);
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(KnowledgeList[i3b].GetHashCode()))
                            {
                                fs.ObjSet.Add(KnowledgeList[i3b].GetHashCode());
                                KnowledgeList[i3b].Save(fs, "KnowledgeList[" + i3b + "]", "", ((uint)(KnowledgeList[i3b].GetHashCode())).ToString(), "");
                            }
                            else
                            {
                                FSItem item3 = new FSItem('P');
                                item3.Name = "KnowledgeList[" + i3b + "]";
                                item3.Hash = ((uint)(KnowledgeList[i3b].GetHashCode())).ToString();
                                fs.Write(item3);
                            }
                        }
                    }
                    else
                    {
                        FSItem item3 = new FSItem('P');
                        item3.Name = "KnowledgeList[" + i3b + "]";
                        item3.Value = "null";
                        fs.Write(item3);
                    }
                }

                FSItem item3a = new FSItem('E');
                item3a.Name = "KnowledgeList";
                item3a.FieldID = "55B28E8BE570B2EF";
                fs.Write(item3a);
            }


            // NeedCraft is written after Craft. Its full-save branch is reached only when its
            // object's hash is not yet in ObjSet.
            if (NeedCraft != null)
            {
                if (NeedCraft.clCraftType_ObjectID != 0)
                {
                    FSItem item3 = new FSItem('P');
                    item3.Name = "NeedCraft";
                    item3.ClassID = "2B02AB4D679984BF";
                    item3.FieldType = "Class";
                    item3.FieldID = "7BB2C5D4B779BE6C";
                    item3.StaticID = NeedCraft.clCraftType_ObjectID.ToString();
                    fs.Write(item3);
                }
                else
                {
                    if (!fs.ObjSet.Contains(NeedCraft.GetHashCode()))
                    {
                        fs.ObjSet.Add(NeedCraft.GetHashCode());
                        NeedCraft.Save(fs, "NeedCraft", "7BB2C5D4B779BE6C", ((uint)(NeedCraft.GetHashCode())).ToString(), "");
                    }
                    else
                    {
                        FSItem item3 = new FSItem('P');
                        item3.Name = "NeedCraft";
                        item3.Hash = ((uint)(NeedCraft.GetHashCode())).ToString();
                        item3.ClassID = "2B02AB4D679984BF";
                        item3.FieldType = "Class";
                        item3.FieldID = "7BB2C5D4B779BE6C";
                        fs.Write(item3);
                    }
                }
            }


            // Level is written only when nonzero, as an Int.
            if (Level != 0)
            {
                FSItem item3 = new FSItem('P');
                item3.Name = "Level";
                item3.FieldType = "Int";
                item3.FieldID = "7BB283CA9DCDB06D";
                item3.Value = Level.ToString();
                fs.Write(item3);
            }


            // The bool is written only when true, and then as bool.ToString(), which is "True". A
            // false value leaves no record.
            if (IsFiction)
            {
                FSItem item3 = new FSItem('P');
                item3.Name = "IsFiction";
                item3.FieldType = "Bool";
                item3.FieldID = "7FB119D37508528A";
                item3.Value = IsFiction.ToString();
                fs.Write(item3);
            }

            // The closing 'E' reuses objName and objID, so it pairs with the opening record from
            // the start of Save. Each nested child save sits between the two, which makes the
            // stream a nested sequence of matched blocks.
            FSItem item4 = new FSItem('E');
            item4.Name = objName;
            item4.FieldID = objID;
            fs.Write(item4);

        }

        /// <summary>
        /// Reads the whole file into memory and loads from the byte array. If the file does not
        /// exist, nothing is read, no exception is raised here, and this object keeps its current
        /// values.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                // The file is read completely before parsing begins, so the loader works on bytes
                // held in memory.
                Byte[] b = File.ReadAllBytes(fileName);
                // The loader receives the optional progress object prg, which may be null. The
                // using block disposes the loader when the Load overload returns or throws.
                using (FileStringLoader fs = new FileStringLoader(b, prg))
                {
                    Load(fs);
                }
            }
        }

        /// <summary>
        /// Same as Load, except that the loader gets the file path itself instead of bytes read
        /// here, so opening and reading the file is left to FileStringLoader.
        /// </summary>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            // As in Load, a missing file does nothing.
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }

        #endregion  
    }
}
