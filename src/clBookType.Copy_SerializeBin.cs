/*
 * Copies, clears and writes to binary a book item type whose fields mostly refer to shared game
 * objects. The copy constructor builds each list field as a new List but fills it with the same
 * element references. The one exception is ability items without a static ID, which it copies
 * through their own constructor. It also gives the copy a new ID. SerializeBin(GBufferWriter)
 * writes a type tag and then every field in a fixed order. Each object reference becomes -1 for
 * null, -2 plus a static ID, or a hash followed by the object's own data the first time that hash
 * reaches the same writer. The byte-array, zip and file methods each wrap one new writer around
 * either SerializeBin or SerializeBinVersionSafe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace LogicEngine
{
    public partial class clBookType: clItemType, ISerializeBin
    {
       /// <summary>
       /// Builds a copy of obj field by field, but ID is not copied. A null obj returns at once and
       /// leaves every field this constructor would set at its default value.
       /// </summary>
       public clBookType(clBookType obj)
       {
           if (obj == null)
               return;

           // Both arms of the StaticObjects check assign the same reference, so a Knowledge
           // object, static or not, ends up shared by obj and the copy. Rarity, Legal, Slot,
           // Skill, Craft and NeedCraft below follow the same pattern.
           if (obj.Knowledge != null)
           {
               if (ClassCreator.StaticObjects.ContainsKey(obj.Knowledge.Static_ObjectID))
               {
                   this.Knowledge = obj.Knowledge;
               }
               else
               {
                   this.Knowledge = obj.Knowledge;
               }
           }
           else
               this.Knowledge = null;
           if (obj.Rarity != null)
           {
               if (ClassCreator.StaticObjects.ContainsKey(obj.Rarity.Static_ObjectID))
               {
                   this.Rarity = obj.Rarity;
               }
               else
               {
                   this.Rarity = obj.Rarity;
               }
           }
           else
               this.Rarity = null;
           // List fields are rebuilt as new List instances with the same length and order, null
           // slots included. For example, obj.Groups [g1, null, g2] becomes a new list [g1, null,
           // g2]. Adding to or removing from the copy's list leaves obj's list unchanged, while g1
           // and g2 stay the same objects in both.
           if (obj.Groups != null)
           {
               // A null source list stays null in the copy rather than becoming an empty list, so
               // the serializer still writes -1 for it instead of a count of 0.
               this.Groups = new List<clItemGroup>();
               for (int i = 0; i < obj.Groups.Count; i++)
               {
                   if (obj.Groups[i] != null)
                   {
                       if (ClassCreator.StaticObjects.ContainsKey(obj.Groups[i].Static_ObjectID))
                       {
                           this.Groups.Add(obj.Groups[i]);
                       }
                       else
                       {
                           this.Groups.Add(obj.Groups[i]);
                       }
                   }
                   else
                       this.Groups.Add(null);
               }
           }
           else
               this.Groups = null;
           if (obj.Legal != null)
           {
               if (ClassCreator.StaticObjects.ContainsKey(obj.Legal.Static_ObjectID))
               {
                   this.Legal = obj.Legal;
               }
               else
               {
                   this.Legal = obj.Legal;
               }
           }
           else
               this.Legal = null;
           if (obj.IngredientRarity != null)
           {
               this.IngredientRarity = new List<clRarity>();
               for (int i = 0; i < obj.IngredientRarity.Count; i++)
               {
                   if (obj.IngredientRarity[i] != null)
                   {
                       if (ClassCreator.StaticObjects.ContainsKey(obj.IngredientRarity[i].Static_ObjectID))
                       {
                           this.IngredientRarity.Add(obj.IngredientRarity[i]);
                       }
                       else
                       {
                           this.IngredientRarity.Add(obj.IngredientRarity[i]);
                       }
                   }
                   else
                       this.IngredientRarity.Add(null);
               }
           }
           else
               this.IngredientRarity = null;
           if (obj.Slot != null)
           {
               if (ClassCreator.StaticObjects.ContainsKey(obj.Slot.Static_ObjectID))
               {
                   this.Slot = obj.Slot;
               }
               else
               {
                   this.Slot = obj.Slot;
               }
           }
           else
               this.Slot = null;
           if (obj.StableIngredientProps != null)
           {
               this.StableIngredientProps = new List<clIngredientPropertyType>();
               for (int i = 0; i < obj.StableIngredientProps.Count; i++)
               {
                   if (obj.StableIngredientProps[i] != null)
                   {
                       if (ClassCreator.StaticObjects.ContainsKey(obj.StableIngredientProps[i].Static_ObjectID))
                       {
                           this.StableIngredientProps.Add(obj.StableIngredientProps[i]);
                       }
                       else
                       {
                           this.StableIngredientProps.Add(obj.StableIngredientProps[i]);
                       }
                   }
                   else
                       this.StableIngredientProps.Add(null);
               }
           }
           else
               this.StableIngredientProps = null;
           // Plain value fields are assigned directly. They sit between the reference fields in
           // the same order that SerializeBin writes them.
           this.StorageSpace = obj.StorageSpace;
           this.Price = obj.Price;
           this.Durability = obj.Durability;
           this.SpoilChance = obj.SpoilChance;
           this.EnergyCost = obj.EnergyCost;
           if (obj.Biomes != null)
           {
               this.Biomes = new List<clBiomeType>();
               for (int i = 0; i < obj.Biomes.Count; i++)
               {
                   if (obj.Biomes[i] != null)
                   {
                       if (ClassCreator.StaticObjects.ContainsKey(obj.Biomes[i].Static_ObjectID))
                       {
                           this.Biomes.Add(obj.Biomes[i]);
                       }
                       else
                       {
                           this.Biomes.Add(obj.Biomes[i]);
                       }
                   }
                   else
                       this.Biomes.Add(null);
               }
           }
           else
               this.Biomes = null;
           if (obj.Locations != null)
           {
               this.Locations = new List<clLocationType>();
               for (int i = 0; i < obj.Locations.Count; i++)
               {
                   if (obj.Locations[i] != null)
                   {
                       if (ClassCreator.StaticObjects.ContainsKey(obj.Locations[i].Static_ObjectID))
                       {
                           this.Locations.Add(obj.Locations[i]);
                       }
                       else
                       {
                           this.Locations.Add(obj.Locations[i]);
                       }
                   }
                   else
                       this.Locations.Add(null);
               }
           }
           else
               this.Locations = null;
           // BiomeGen and LocationGen are assigned as they stand, with no null or static check.
           this.BiomeGen = obj.BiomeGen;
           this.LocationGen = obj.LocationGen;
           if (obj.FaceParts != null)
           {
               this.FaceParts = new List<clFacePart>();
               for (int i = 0; i < obj.FaceParts.Count; i++)
               {
                   if (obj.FaceParts[i] != null)
                   {
                       if (ClassCreator.StaticObjects.ContainsKey(obj.FaceParts[i].Static_ObjectID))
                       {
                           this.FaceParts.Add(obj.FaceParts[i]);
                       }
                       else
                       {
                           this.FaceParts.Add(obj.FaceParts[i]);
                       }
                   }
                   else
                       this.FaceParts.Add(null);
               }
           }
           else
               this.FaceParts = null;
           // The three effect parameters are copied as plain values.
           this.EffectParam1 = obj.EffectParam1;
           this.EffectParam2 = obj.EffectParam2;
           this.EffectParam3 = obj.EffectParam3;
           // ID is the one field not taken from obj. It comes from Uin.NewUIN, so obj and its copy
           // carry different ID values when serialized.
           this.ID = Uin.NewUIN;
           // AbItems is the only list whose non-static elements are not shared. Elements whose
           // Static_ObjectID is in ClassCreator.StaticObjects keep the same reference, and all
           // others are replaced by new clAbilityItem copies.
           if (obj.AbItems != null)
           {
               this.AbItems = new List<clAbilityItem>();
               for (int i = 0; i < obj.AbItems.Count; i++)
               {
                   if (obj.AbItems[i] != null)
                   {
                       if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                       {
                           this.AbItems.Add(obj.AbItems[i]);
                       }
                       else
                       {
                           // Each non-static ability item is passed through the clAbilityItem copy
                           // constructor. Changing the copy's ability items therefore does not
                           // touch obj's items.
                           this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                       }
                   }
                   else
                       this.AbItems.Add(null);
               }
           }
           else
               this.AbItems = null;
           // Tag IDs are copied as plain values.
           this.Autor_TagID = obj.Autor_TagID;
           this.Name_TagID = obj.Name_TagID;

           // Skill, Craft and NeedCraft follow the same pattern as Knowledge: the same reference
           // is assigned whether or not the static check succeeds.
           if (obj.Skill != null)
           {
               if (ClassCreator.StaticObjects.ContainsKey(obj.Skill.Static_ObjectID))
               {
                   this.Skill = obj.Skill;
               }
               else
               {
                   this.Skill = obj.Skill;
               }
           }
           else
               this.Skill = null;
           if (obj.Craft != null)
           {
               if (ClassCreator.StaticObjects.ContainsKey(obj.Craft.Static_ObjectID))
               {
                   this.Craft = obj.Craft;
               }
               else
               {
                   this.Craft = obj.Craft;
               }
           }
           else
               this.Craft = null;

           // KnowledgeList gets its own new list, but it holds the same clKnowledgeType references
           // as obj.KnowledgeList.
           if (obj.KnowledgeList != null)
           {
               this.KnowledgeList = new List<clKnowledgeType>();
               for (int i = 0; i < obj.KnowledgeList.Count; i++)
               {
                   if (obj.KnowledgeList[i] != null)
                   {
                       if (ClassCreator.StaticObjects.ContainsKey(obj.KnowledgeList[i].Static_ObjectID))
                       {
                           this.KnowledgeList.Add(obj.KnowledgeList[i]);
                       }
                       else
                       {
                           this.KnowledgeList.Add(obj.KnowledgeList[i]);
                       }
                   }
                   else
                       this.KnowledgeList.Add(null);
               }
           }
           else
               this.KnowledgeList = null;
           if (obj.NeedCraft != null)
           {
               if (ClassCreator.StaticObjects.ContainsKey(obj.NeedCraft.Static_ObjectID))
               {
                   this.NeedCraft = obj.NeedCraft;
               }
               else
               {
                   this.NeedCraft = obj.NeedCraft;
               }
           }
           else
               this.NeedCraft = null;
           // Level and IsFiction are the last fields set, matching their place at the end of the
           // serialized record.
           this.Level = obj.Level;
           this.IsFiction = obj.IsFiction;
       }

       /// <summary>
       /// The book-specific fields are reset before base.Clear resets the inherited ones.
       /// </summary>
       public override void Clear()
       {
           // Skill, Craft and NeedCraft are cleared in place rather than set to null. Because the
           // copy constructor shares these references, any other book pointing at the same objects
           // sees them reset too.
           if (this.Skill != null) this.Skill.Clear();
           if (this.Craft != null) this.Craft.Clear();
            // Only the list is emptied here; the clKnowledgeType objects in it are left untouched.
            // A copy made earlier keeps its own list and its entries.
            if (this.KnowledgeList != null)
                this.KnowledgeList.Clear();
            if (this.NeedCraft != null) this.NeedCraft.Clear();
           // Level and IsFiction go back to 0 and false before the inherited fields are reset.
           this.Level = 0;
           this.IsFiction = false;
           base.Clear();
       }
       /// <summary>
       /// Declared with new rather than override, so this runs only when called through a
       /// clBookType reference. A call through a clItemType reference reaches the base Clone
       /// instead.
       /// </summary>
       public new clBookType Clone()
       {
           // The result has new list instances and a new ID, but it shares most referenced objects
           // with this instance.
           return new clBookType(this);
       }

       public override void SerializeToBinFile(string fileName)
       {
           // File.WriteAllBytes creates the file or overwrites an existing one with the
           // uncompressed record.
           File.WriteAllBytes(fileName, SerializeBin());
       }

       public override void SerializeToBinFileZip(string fileName)
       {
           // The whole SerializeBin output is compressed with Utils.CompressData before writing,
           // so reading the file needs the matching decompression first.
           File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
       }

       /// <summary>
       /// Each call uses a new writer, so its record of saved objects starts empty. A non-static
       /// object reachable from this book is written in full at most once per call.
       /// </summary>
       public override byte[] SerializeBin()
       {
           using (GBufferWriter bw = new GBufferWriter())
           {
               SerializeBin(bw);
               // ToArray is taken inside the using block so the bytes are collected before the
               // writer is disposed.
               return bw.ToArray();
           }
       }
       public override byte[] SerializeBinZip()
       {
           using (GBufferWriter bw = new GBufferWriter())
           {
               SerializeBin(bw);
               byte[] Res = bw.ToArray();
               // Compression applies to the complete record, type tag included, not to separate
               // fields.
               return Utils.CompressData(Res);
           }
       }

       /// <summary>
       /// Appends this book's record to bw. Field order here is the record layout, so inserting,
       /// removing or reordering a write shifts every value after it. Object references share bw's
       /// saved-object record with nested calls.
       /// </summary>
       public override void SerializeBin(GBufferWriter bw)
       {
           // The type name goes first, ahead of every field value.
           bw.Write("clBookType");
           // A single reference uses three encodings. Null writes -1. A non-zero Static_ObjectID
           // writes -2 and then that ID, for example -2, 7. Otherwise the object's HashID is
           // written, for example 1234, followed by the object's own record if 1234 has not yet
           // been saved on this writer.
           if (Knowledge == null)
               bw.Write(-1);
           else if (Knowledge.Static_ObjectID != 0)
           {
               bw.Write(-2);
               bw.Write(Knowledge.Static_ObjectID);
           }
           else
           {
               // The hash is written even when the object is already saved. A later reference to
               // the same object therefore costs only the hash, with no repeated data.
               int HashObjectID = Knowledge.HashID;
               bw.Write(HashObjectID);
               if (!bw.ContainSavedObject(HashObjectID))
               {
                   // The hash is recorded before the nested SerializeBin call. A reference back to
                   // this same object met during that nested call is then written as the hash
                   // alone.
                   bw.AddToSaveObject(HashObjectID);
                   Knowledge.SerializeBin(bw);
               }
           }
           if (Rarity == null)
               bw.Write(-1);
           else if (Rarity.Static_ObjectID != 0)
           {
               bw.Write(-2);
               bw.Write(Rarity.Static_ObjectID);
           }
           else
           {
               int HashObjectID = Rarity.HashID;
               bw.Write(HashObjectID);
               if (!bw.ContainSavedObject(HashObjectID))
               {
                   bw.AddToSaveObject(HashObjectID);
                   Rarity.SerializeBin(bw);
               }
           }
           // A list field writes -1 when null and otherwise its Count, followed by each element in
           // the single-reference encoding. An empty list writes just 0. For example, [null,
           // static 5, unsaved hash 99] writes 3, -1, -2, 5, 99 and then the group's record.
           if (Groups == null)
               bw.Write(-1);
           else
           {
               // Writing Count before the elements lets an empty list (0) be told apart from a
               // null list (-1).
               bw.Write(Groups.Count);
               for (int i = 0; i < Groups.Count; i++)
               {
                   if (Groups[i] == null)
                       bw.Write(-1);
                   else if (Groups[i].Static_ObjectID != 0)
                   {
                      bw.Write(-2);
                      bw.Write(Groups[i].Static_ObjectID);
                    }
                   else
                   {
                       int HashObjectID = Groups[i].HashID;
                       bw.Write(HashObjectID);
                       if (!bw.ContainSavedObject(HashObjectID))
                       {
                           bw.AddToSaveObject(HashObjectID);
                           Groups[i].SerializeBin(bw);
                       }
                   }
               }
           }
           if (Legal == null)
               bw.Write(-1);
           else if (Legal.Static_ObjectID != 0)
           {
               bw.Write(-2);
               bw.Write(Legal.Static_ObjectID);
           }
           else
           {
               int HashObjectID = Legal.HashID;
               bw.Write(HashObjectID);
               if (!bw.ContainSavedObject(HashObjectID))
               {
                   bw.AddToSaveObject(HashObjectID);
                   Legal.SerializeBin(bw);
               }
           }
           // IngredientRarity uses the same list encoding as Groups.
           if (IngredientRarity == null)
               bw.Write(-1);
           else
           {
               bw.Write(IngredientRarity.Count);
               for (int i = 0; i < IngredientRarity.Count; i++)
               {
                   if (IngredientRarity[i] == null)
                       bw.Write(-1);
                   else if (IngredientRarity[i].Static_ObjectID != 0)
                   {
                      bw.Write(-2);
                      bw.Write(IngredientRarity[i].Static_ObjectID);
                    }
                   else
                   {
                       int HashObjectID = IngredientRarity[i].HashID;
                       bw.Write(HashObjectID);
                       if (!bw.ContainSavedObject(HashObjectID))
                       {
                           bw.AddToSaveObject(HashObjectID);
                           IngredientRarity[i].SerializeBin(bw);
                       }
                   }
               }
           }
           if (Slot == null)
               bw.Write(-1);
           else if (Slot.Static_ObjectID != 0)
           {
               bw.Write(-2);
               bw.Write(Slot.Static_ObjectID);
           }
           else
           {
               int HashObjectID = Slot.HashID;
               bw.Write(HashObjectID);
               if (!bw.ContainSavedObject(HashObjectID))
               {
                   bw.AddToSaveObject(HashObjectID);
                   Slot.SerializeBin(bw);
               }
           }
           // StableIngredientProps uses the same list encoding, with each property type written
           // through its own SerializeBin.
           if (StableIngredientProps == null)
               bw.Write(-1);
           else
           {
               bw.Write(StableIngredientProps.Count);
               for (int i = 0; i < StableIngredientProps.Count; i++)
               {
                   if (StableIngredientProps[i] == null)
                       bw.Write(-1);
                   else if (StableIngredientProps[i].Static_ObjectID != 0)
                   {
                      bw.Write(-2);
                      bw.Write(StableIngredientProps[i].Static_ObjectID);
                    }
                   else
                   {
                       int HashObjectID = StableIngredientProps[i].HashID;
                       bw.Write(HashObjectID);
                       if (!bw.ContainSavedObject(HashObjectID))
                       {
                           bw.AddToSaveObject(HashObjectID);
                           StableIngredientProps[i].SerializeBin(bw);
                       }
                   }
               }
           }
           // These five scalars are written with whichever GBufferWriter.Write overload matches
           // their declared types.
           bw.Write(StorageSpace);
           bw.Write(Price);
           bw.Write(Durability);
           bw.Write(SpoilChance);
           bw.Write(EnergyCost);
           // Biomes and Locations below each use the same count-then-elements encoding.
           if (Biomes == null)
               bw.Write(-1);
           else
           {
               bw.Write(Biomes.Count);
               for (int i = 0; i < Biomes.Count; i++)
               {
                   if (Biomes[i] == null)
                       bw.Write(-1);
                   else if (Biomes[i].Static_ObjectID != 0)
                   {
                      bw.Write(-2);
                      bw.Write(Biomes[i].Static_ObjectID);
                    }
                   else
                   {
                       int HashObjectID = Biomes[i].HashID;
                       bw.Write(HashObjectID);
                       if (!bw.ContainSavedObject(HashObjectID))
                       {
                           bw.AddToSaveObject(HashObjectID);
                           Biomes[i].SerializeBin(bw);
                       }
                   }
               }
           }
           if (Locations == null)
               bw.Write(-1);
           else
           {
               bw.Write(Locations.Count);
               for (int i = 0; i < Locations.Count; i++)
               {
                   if (Locations[i] == null)
                       bw.Write(-1);
                   else if (Locations[i].Static_ObjectID != 0)
                   {
                      bw.Write(-2);
                      bw.Write(Locations[i].Static_ObjectID);
                    }
                   else
                   {
                       int HashObjectID = Locations[i].HashID;
                       bw.Write(HashObjectID);
                       if (!bw.ContainSavedObject(HashObjectID))
                       {
                           bw.AddToSaveObject(HashObjectID);
                           Locations[i].SerializeBin(bw);
                       }
                   }
               }
           }
           // BiomeGen and LocationGen are written directly, with no null marker.
           bw.Write(BiomeGen);
           bw.Write(LocationGen);
           if (FaceParts == null)
               bw.Write(-1);
           else
           {
               bw.Write(FaceParts.Count);
               for (int i = 0; i < FaceParts.Count; i++)
               {
                   if (FaceParts[i] == null)
                       bw.Write(-1);
                   else if (FaceParts[i].Static_ObjectID != 0)
                   {
                      bw.Write(-2);
                      bw.Write(FaceParts[i].Static_ObjectID);
                    }
                   else
                   {
                       int HashObjectID = FaceParts[i].HashID;
                       bw.Write(HashObjectID);
                       if (!bw.ContainSavedObject(HashObjectID))
                       {
                           bw.AddToSaveObject(HashObjectID);
                           FaceParts[i].SerializeBin(bw);
                       }
                   }
               }
           }
           // The effect parameters follow FaceParts in the record, in order 1, 2, 3.
           bw.Write(EffectParam1);
           bw.Write(EffectParam2);
           bw.Write(EffectParam3);
           // The instance's own ID is stored, so a clone records the value it got from Uin.NewUIN,
           // not its source's ID.
           bw.Write(ID);
           // AbItems uses the list encoding. Items the copy constructor duplicated are written as
           // objects of their own, not as references to the source's items.
           if (AbItems == null)
               bw.Write(-1);
           else
           {
               bw.Write(AbItems.Count);
               for (int i = 0; i < AbItems.Count; i++)
               {
                   if (AbItems[i] == null)
                       bw.Write(-1);
                   else if (AbItems[i].Static_ObjectID != 0)
                   {
                      bw.Write(-2);
                      bw.Write(AbItems[i].Static_ObjectID);
                    }
                   else
                   {
                       int HashObjectID = AbItems[i].HashID;
                       bw.Write(HashObjectID);
                       if (!bw.ContainSavedObject(HashObjectID))
                       {
                           bw.AddToSaveObject(HashObjectID);
                           AbItems[i].SerializeBin(bw);
                       }
                   }
               }
           }
           // The two tag IDs are written as plain values after the ability items.
           bw.Write(Autor_TagID);
           bw.Write(Name_TagID);
           // Skill, Craft and later NeedCraft use the single-reference encoding, with -1 for null.
           if (this.Skill == null)
               bw.Write(-1);
           else if (this.Skill.Static_ObjectID != 0)
           {
               bw.Write(-2);
               bw.Write(this.Skill.Static_ObjectID);
           }
           else
           {
               int HashObjectID = this.Skill.HashID;
               bw.Write(HashObjectID);
               if (!bw.ContainSavedObject(HashObjectID))
               {
                   bw.AddToSaveObject(HashObjectID);
                   this.Skill.SerializeBin(bw);
               }
           }
           if (Craft == null)
               bw.Write(-1);
           else if (Craft.Static_ObjectID != 0)
           {
               bw.Write(-2);
               bw.Write(Craft.Static_ObjectID);
           }
           else
           {
               int HashObjectID = Craft.HashID;
               bw.Write(HashObjectID);
               if (!bw.ContainSavedObject(HashObjectID))
               {
                   bw.AddToSaveObject(HashObjectID);
                   Craft.SerializeBin(bw);
               }
           }
           // KnowledgeList is a separate field from Knowledge and gets its own count and element
           // entries.
           if (KnowledgeList == null)
               bw.Write(-1);
           else
           {
               bw.Write(KnowledgeList.Count);
               for (int i = 0; i < KnowledgeList.Count; i++)
               {
                   if (KnowledgeList[i] == null)
                       bw.Write(-1);
                   else if (KnowledgeList[i].Static_ObjectID != 0)
                   {
                      bw.Write(-2);
                      bw.Write(KnowledgeList[i].Static_ObjectID);
                    }
                   else
                   {
                       int HashObjectID = KnowledgeList[i].HashID;
                       bw.Write(HashObjectID);
                       if (!bw.ContainSavedObject(HashObjectID))
                       {
                           bw.AddToSaveObject(HashObjectID);
                           KnowledgeList[i].SerializeBin(bw);
                       }
                   }
               }
           }
           if (NeedCraft == null)
               bw.Write(-1);
           else if (NeedCraft.Static_ObjectID != 0)
           {
               bw.Write(-2);
               bw.Write(NeedCraft.Static_ObjectID);
           }
           else
           {
               int HashObjectID = NeedCraft.HashID;
               bw.Write(HashObjectID);
               if (!bw.ContainSavedObject(HashObjectID))
               {
                   bw.AddToSaveObject(HashObjectID);
                   NeedCraft.SerializeBin(bw);
               }
           }
           // Level and IsFiction close the record.
           bw.Write(Level);
           bw.Write(IsFiction);
       }
       public override void SerializeToBinFileVersionSafe(string fileName)
       {
           // Writes the output of SerializeBinVersionSafe, not SerializeBin, and overwrites any
           // existing file.
           File.WriteAllBytes(fileName, SerializeBinVersionSafe());
       }

       public override void SerializeToBinFileVersionSafeZip(string fileName)
       {
           // Compresses the version-safe record with Utils.CompressData before writing it to the
           // file.
           File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
       }

       public override byte[] SerializeBinVersionSafe()
       {
           // As with SerializeBin, a new writer per call gives the version-safe record an empty
           // saved-object record.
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
               byte[] Res = bw.ToArray();
               // The version-safe bytes are taken from the writer first and then compressed as one
               // block.
               return Utils.CompressData(Res);
           }
       }
    }
}
