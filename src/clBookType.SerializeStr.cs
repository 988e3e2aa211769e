/*
 * Writes a book-type record through a GStringWriter as one named object, and rebuilds such a
 * record from text through a GStringReader. Serialize writes a class identifier first, then the
 * references, lists and plain values. A referenced object with a nonzero ObjectID is written as
 * that ID alone. Otherwise its hash is written, and its body is written inline only the first time
 * that hash enters the writer's ObjSet. The static Deserialize finds the tagged object, creates an
 * instance, and fills it through the instance Deserialize overload only if the stored class
 * identifier matches the one Serialize writes.
 */
using System;

namespace LogicEngine
{
	/// <summary>
	/// Описывает типы книг как носителей знаний.
	/// </summary>
	public partial class clBookType : clItemType, ISerializeBin
	{
		/// <summary>
		/// Сериализация.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			// An empty tag falls back to the class name, which is the same default Deserialize
			// uses, so untagged writes and reads pair up. A null tag is not equal to "" and is
			// passed through unchanged.
			if(tag_name == "") tag_name = "clBookType";
			// A null writer is replaced with a new one so the writes below have a target.
			if(sw == null) sw = new GStringWriter();

			sw.WriteObject(tag_name);

			// This constant must stay equal to the one checked in Deserialize. If only one of them
			// changes, reading yields an instance whose fields are never filled.
			sw.WriteField("ClassID", 698765183885421659L);

			// Each reference is written in one of two ways. A nonzero ObjectID is written as the
			// ID only. Otherwise the hash field is always written, but the body is emitted once
			// per writer, because ObjSet is shared by every nested Serialize call on this writer.
			// For example, if Knowledge and KnowledgeList[0] are the same unsaved object, the
			// Knowledge branch writes its hash and body, and KnowledgeList[0] later writes only
			// its hash.
			if(Knowledge != null)
			{
				if(Knowledge.clKnowledgeType_ObjectID != 0)
				{
					sw.WriteField("Knowledge.ObjectID", Knowledge.clKnowledgeType_ObjectID);
				}
				else
				{
					sw.WriteField("Knowledge.Hash", Knowledge.GetHashCode());
					if(!sw.ObjSet.Contains(Knowledge.GetHashCode()))
					{
						Knowledge.Serialize(sw, "Knowledge");
						sw.ObjSet.Add(Knowledge.GetHashCode());
					}
				}
			}


			// Same ID-or-hash pattern as Knowledge. Its hash goes into the same ObjSet, so a
			// rarity shared with IngredientRarity is written in full only once.
			if(Rarity != null)
			{
				if(Rarity.clRarity_ObjectID != 0)
				{
					sw.WriteField("Rarity.ObjectID", Rarity.clRarity_ObjectID);
				}
				else
				{
					sw.WriteField("Rarity.Hash", Rarity.GetHashCode());
					if(!sw.ObjSet.Contains(Rarity.GetHashCode()))
					{
						Rarity.Serialize(sw, "Rarity");
						sw.ObjSet.Add(Rarity.GetHashCode());
					}
				}
			}


			// Lists are wrapped in their own object holding Count and indexed entries. Count is
			// the full list length, including null elements, and a null element writes nothing.
			// For example, Groups = [a, null, b] writes Count 3 with entries for indices 0 and 2
			// only.
			if(Groups != null)
			{
				// The entry keys include the index, e.g. "Groups[2].ObjectID", so a reader can
				// place each entry back at its position despite gaps.
				sw.WriteObject("Groups");
				sw.WriteField("Count", Groups.Count);

				for(int i1 = 0; i1 < Groups.Count; i1++)
				{
					if(Groups[i1] != null)
					{
						if(Groups[i1].clItemGroup_ObjectID != 0)
						{
							sw.WriteField("Groups[" + i1 + "].ObjectID", Groups[i1].clItemGroup_ObjectID);
						}
						else
						{
							sw.WriteField("Groups[" + i1 + "].Hash", Groups[i1].GetHashCode());
							if(!sw.ObjSet.Contains(Groups[i1].GetHashCode()))
							{
								Groups[i1].Serialize(sw, "Groups[" + i1 + "]");
								sw.ObjSet.Add(Groups[i1].GetHashCode());
							}
						}
					}
				}

				// The end tag must match the name passed to WriteObject above.
				sw.WriteEndObject("Groups");
			}


			if(Legal != null)
			{
				if(Legal.clItemLegal_ObjectID != 0)
				{
					sw.WriteField("Legal.ObjectID", Legal.clItemLegal_ObjectID);
				}
				else
				{
					sw.WriteField("Legal.Hash", Legal.GetHashCode());
					if(!sw.ObjSet.Contains(Legal.GetHashCode()))
					{
						Legal.Serialize(sw, "Legal");
						sw.ObjSet.Add(Legal.GetHashCode());
					}
				}
			}


			// The same wrapped-list pattern, keyed by clRarity_ObjectID.
			if(IngredientRarity != null)
			{
				sw.WriteObject("IngredientRarity");
				sw.WriteField("Count", IngredientRarity.Count);

				for(int i1 = 0; i1 < IngredientRarity.Count; i1++)
				{
					if(IngredientRarity[i1] != null)
					{
						if(IngredientRarity[i1].clRarity_ObjectID != 0)
						{
							sw.WriteField("IngredientRarity[" + i1 + "].ObjectID", IngredientRarity[i1].clRarity_ObjectID);
						}
						else
						{
							sw.WriteField("IngredientRarity[" + i1 + "].Hash", IngredientRarity[i1].GetHashCode());
							if(!sw.ObjSet.Contains(IngredientRarity[i1].GetHashCode()))
							{
								IngredientRarity[i1].Serialize(sw, "IngredientRarity[" + i1 + "]");
								sw.ObjSet.Add(IngredientRarity[i1].GetHashCode());
							}
						}
					}
				}

				sw.WriteEndObject("IngredientRarity");
			}


			if(Slot != null)
			{
				if(Slot.clEquipmentSlot_ObjectID != 0)
				{
					sw.WriteField("Slot.ObjectID", Slot.clEquipmentSlot_ObjectID);
				}
				else
				{
					sw.WriteField("Slot.Hash", Slot.GetHashCode());
					if(!sw.ObjSet.Contains(Slot.GetHashCode()))
					{
						Slot.Serialize(sw, "Slot");
						sw.ObjSet.Add(Slot.GetHashCode());
					}
				}
			}


			if(StableIngredientProps != null)
			{
				sw.WriteObject("StableIngredientProps");
				sw.WriteField("Count", StableIngredientProps.Count);

				for(int i1 = 0; i1 < StableIngredientProps.Count; i1++)
				{
					if(StableIngredientProps[i1] != null)
					{
						if(StableIngredientProps[i1].clIngredientPropertyType_ObjectID != 0)
						{
							sw.WriteField("StableIngredientProps[" + i1 + "].ObjectID", StableIngredientProps[i1].clIngredientPropertyType_ObjectID);
						}
						else
						{
							sw.WriteField("StableIngredientProps[" + i1 + "].Hash", StableIngredientProps[i1].GetHashCode());
							if(!sw.ObjSet.Contains(StableIngredientProps[i1].GetHashCode()))
							{
								StableIngredientProps[i1].Serialize(sw, "StableIngredientProps[" + i1 + "]");
								sw.ObjSet.Add(StableIngredientProps[i1].GetHashCode());
							}
						}
					}
				}

				sw.WriteEndObject("StableIngredientProps");
			}


			// Plain value fields are written directly, with no reference handling.
			sw.WriteField("StorageSpace", StorageSpace);
			sw.WriteField("Price", Price);
			sw.WriteField("Durability", Durability);
			sw.WriteField("SpoilChance", SpoilChance);
			sw.WriteField("EnergyCost", EnergyCost);


			if(Biomes != null)
			{
				sw.WriteObject("Biomes");
				sw.WriteField("Count", Biomes.Count);

				for(int i1 = 0; i1 < Biomes.Count; i1++)
				{
					if(Biomes[i1] != null)
					{
						if(Biomes[i1].clBiomeType_ObjectID != 0)
						{
							sw.WriteField("Biomes[" + i1 + "].ObjectID", Biomes[i1].clBiomeType_ObjectID);
						}
						else
						{
							sw.WriteField("Biomes[" + i1 + "].Hash", Biomes[i1].GetHashCode());
							if(!sw.ObjSet.Contains(Biomes[i1].GetHashCode()))
							{
								Biomes[i1].Serialize(sw, "Biomes[" + i1 + "]");
								sw.ObjSet.Add(Biomes[i1].GetHashCode());
							}
						}
					}
				}

				sw.WriteEndObject("Biomes");
			}


			if(Locations != null)
			{
				sw.WriteObject("Locations");
				sw.WriteField("Count", Locations.Count);

				for(int i1 = 0; i1 < Locations.Count; i1++)
				{
					if(Locations[i1] != null)
					{
						if(Locations[i1].clLocationType_ObjectID != 0)
						{
							sw.WriteField("Locations[" + i1 + "].ObjectID", Locations[i1].clLocationType_ObjectID);
						}
						else
						{
							sw.WriteField("Locations[" + i1 + "].Hash", Locations[i1].GetHashCode());
							if(!sw.ObjSet.Contains(Locations[i1].GetHashCode()))
							{
								Locations[i1].Serialize(sw, "Locations[" + i1 + "]");
								sw.ObjSet.Add(Locations[i1].GetHashCode());
							}
						}
					}
				}

				sw.WriteEndObject("Locations");
			}


			// These two values sit between the Locations and FaceParts lists in the write order.
			sw.WriteField("BiomeGen", BiomeGen);
			sw.WriteField("LocationGen", LocationGen);


			if(FaceParts != null)
			{
				sw.WriteObject("FaceParts");
				sw.WriteField("Count", FaceParts.Count);

				for(int i1 = 0; i1 < FaceParts.Count; i1++)
				{
					if(FaceParts[i1] != null)
					{
						if(FaceParts[i1].clFacePart_ObjectID != 0)
						{
							sw.WriteField("FaceParts[" + i1 + "].ObjectID", FaceParts[i1].clFacePart_ObjectID);
						}
						else
						{
							sw.WriteField("FaceParts[" + i1 + "].Hash", FaceParts[i1].GetHashCode());
							if(!sw.ObjSet.Contains(FaceParts[i1].GetHashCode()))
							{
								FaceParts[i1].Serialize(sw, "FaceParts[" + i1 + "]");
								sw.ObjSet.Add(FaceParts[i1].GetHashCode());
							}
						}
					}
				}

				sw.WriteEndObject("FaceParts");
			}


			// The three effect parameters and ID are written as plain values in this fixed order.
			sw.WriteField("EffectParam1", EffectParam1);
			sw.WriteField("EffectParam2", EffectParam2);
			sw.WriteField("EffectParam3", EffectParam3);
			sw.WriteField("ID", ID);


			if(AbItems != null)
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", AbItems.Count);

				for(int i1 = 0; i1 < AbItems.Count; i1++)
				{
					if(AbItems[i1] != null)
					{
						if(AbItems[i1].clAbilityItem_ObjectID != 0)
						{
							sw.WriteField("AbItems[" + i1 + "].ObjectID", AbItems[i1].clAbilityItem_ObjectID);
						}
						else
						{
							sw.WriteField("AbItems[" + i1 + "].Hash", AbItems[i1].GetHashCode());
							if(!sw.ObjSet.Contains(AbItems[i1].GetHashCode()))
							{
								AbItems[i1].Serialize(sw, "AbItems[" + i1 + "]");
								sw.ObjSet.Add(AbItems[i1].GetHashCode());
							}
						}
					}
				}

				sw.WriteEndObject("AbItems");
			}


			// Autor and Name are written as their tag identifiers, not as text.
			sw.WriteField("Autor", Autor_TagID);
			sw.WriteField("Name", Name_TagID);


			if(Skill != null)
			{
				if(Skill.clSkillType_ObjectID != 0)
				{
					sw.WriteField("Skill.ObjectID", Skill.clSkillType_ObjectID);
				}
				else
				{
					sw.WriteField("Skill.Hash", Skill.GetHashCode());
					if(!sw.ObjSet.Contains(Skill.GetHashCode()))
					{
						Skill.Serialize(sw, "Skill");
						sw.ObjSet.Add(Skill.GetHashCode());
					}
				}
			}


			// Craft and NeedCraft are both clCraftType references. If they share one unsaved
			// object, only Craft writes its body and NeedCraft writes just the hash.
			if(Craft != null)
			{
				if(Craft.clCraftType_ObjectID != 0)
				{
					sw.WriteField("Craft.ObjectID", Craft.clCraftType_ObjectID);
				}
				else
				{
					sw.WriteField("Craft.Hash", Craft.GetHashCode());
					if(!sw.ObjSet.Contains(Craft.GetHashCode()))
					{
						Craft.Serialize(sw, "Craft");
						sw.ObjSet.Add(Craft.GetHashCode());
					}
				}
			}


			if(KnowledgeList != null)
			{
				sw.WriteObject("KnowledgeList");
				sw.WriteField("Count", KnowledgeList.Count);

				for(int i1 = 0; i1 < KnowledgeList.Count; i1++)
				{
					if(KnowledgeList[i1] != null)
					{
						if(KnowledgeList[i1].clKnowledgeType_ObjectID != 0)
						{
							sw.WriteField("KnowledgeList[" + i1 + "].ObjectID", KnowledgeList[i1].clKnowledgeType_ObjectID);
						}
						else
						{
							sw.WriteField("KnowledgeList[" + i1 + "].Hash", KnowledgeList[i1].GetHashCode());
							if(!sw.ObjSet.Contains(KnowledgeList[i1].GetHashCode()))
							{
								KnowledgeList[i1].Serialize(sw, "KnowledgeList[" + i1 + "]");
								sw.ObjSet.Add(KnowledgeList[i1].GetHashCode());
							}
						}
					}
				}

				sw.WriteEndObject("KnowledgeList");
			}


			if(NeedCraft != null)
			{
				if(NeedCraft.clCraftType_ObjectID != 0)
				{
					sw.WriteField("NeedCraft.ObjectID", NeedCraft.clCraftType_ObjectID);
				}
				else
				{
					sw.WriteField("NeedCraft.Hash", NeedCraft.GetHashCode());
					if(!sw.ObjSet.Contains(NeedCraft.GetHashCode()))
					{
						NeedCraft.Serialize(sw, "NeedCraft");
						sw.ObjSet.Add(NeedCraft.GetHashCode());
					}
				}
			}


			// Level is written as a plain value.
			sw.WriteField("Level", Level);
			sw.WriteField("IsFiction", IsFiction, false);

			// Closes the object opened at the start. It uses the same tag_name, including the
			// default when the tag was empty.
			sw.WriteEndObject(tag_name);
		}


		/// <summary>
		/// Десериализация.
		/// </summary>
		public static clBookType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			// The same default as Serialize, so passing an empty tag reads what an empty-tag
			// Serialize wrote.
			if(tag_name == "") tag_name = "clBookType";
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					// Looks up the object under tag_name in the root; ri is checked for null
					// below.
					ReadItem ri = sr.RootObject.ReadObject(tag_name);

					try
					{
						// A missing object, or one with no fields, skips creation and ends at the
						// final return null.
						if(ri != null && ri.Fields != null && ri.Fields.Count > 0)
						{
							clBookType obj = new clBookType();
							// The identifier is read before any other field so that a record
							// written under another class is never fed to this type's field
							// reader.
							long ClassID = ri.ReadInt64("ClassID");

							// On a mismatch the new instance is still returned, with only its
							// constructor state, rather than null.
							if(ClassID == 698765183885421659L) obj.Deserialize(ri, isStatic);
							return obj;
						}
					}
					catch(System.Exception e)
					{
						// Exceptions from reading or filling the object reach the caller. The
						// finally block still runs first.
						throw e;
					}
					finally
					{
						// The root object is freed on every path out of the try, including the
						// return inside it and a thrown exception.
						sr.RootObject.Free();
					}
				}
			}
			// Reached when the reader has no root object, or when the tagged object is absent or
			// empty.
			return null;
		}

	}
}
