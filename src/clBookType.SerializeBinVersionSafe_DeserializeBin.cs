namespace LogicEngine
{

	public partial class clBookType: clItemType, ISerializeBin
	{
		/// <summary>
		/// Serializes the object to bin version safe.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// The writer emits a type-name tag and a field count ahead of the fields. The plain
			// DeserializeBin below reads neither of them, so that reader cannot consume this
			// output.
			bw.Write("clBookType");
			// The field count of 30 must change whenever a field block is added to or removed from
			// this method.
			bw.Write((int)30);
			// Each field block is written as a name hash, a type hash, an end-position slot and
			// then the payload. The slot is back-filled afterwards so that a reader can skip a
			// field it does not know.
			bw.Write(LogicEngine.Utils.GetHash(6918239668136731340, 5206769749451363097)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("Knowledge", "clKnowledgeType")); // Field type hash

			// Store object Knowledge size begin position
			int knowPos = bw.Position;
			// This writes a placeholder. Lines 49-51 overwrite it with the absolute end offset of
			// the block and then restore the cursor. If the cursor were not restored, the
			// following fields would overwrite this one.
			bw.Write(knowPos);

			// Write object Knowledge
			if(Knowledge == null)
				bw.Write((int)(-1));
			else if(Knowledge.Static_ObjectID != 0)
			{
				// A reference is encoded in one of four ways. -1 means null. -2 is followed by a
				// static object ID in 64 bits. A HashID that was already written appears alone as
				// a back-reference. A new HashID is followed by the full nested object.
				bw.Write((int)(-2));
				bw.Write(Knowledge.Static_ObjectID);
			}
				
			else
			{
				// A HashID of -1 or -2 would be read back as a null or static marker, so HashIDs
				// must avoid those two values.
				int Knowledge_hashCode = Knowledge.HashID;
				bw.Write(Knowledge_hashCode);
				// The object is registered before it recurses into SerializeBinVersionSafe. A
				// cycle that leads back to it therefore writes only a back-reference and does not
				// loop forever.
				if(!bw.ContainSavedObject(Knowledge.HashID))
				{
					// Begin new object
					bw.AddToSaveObject(Knowledge_hashCode); // Store new object hash code
					Knowledge.SerializeBinVersionSafe(bw);
				}
			}
				

			// Store object Knowledge size in the beginning
			int knowPosEnd = bw.Position;
			// The stored value is an absolute end position, not a length. For example, a slot at
			// offset 100 with a payload that ends at 140 stores 140.
			bw.Position = knowPos;
			bw.Write(knowPosEnd);
			bw.Position = knowPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(3927949533628516919, 8611596524963923615)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("Rarity", "clRarity")); // Field type hash

			// Store object Rarity size begin position
			int rarityPos = bw.Position;
			bw.Write(rarityPos);

			// Write object Rarity
			if(Rarity == null)
				bw.Write((int)(-1));
			else if(Rarity.Static_ObjectID != 0)
			{
				bw.Write((int)(-2));
				bw.Write(Rarity.Static_ObjectID);
			}
				
			else
			{
				int Rarity_hashCode = Rarity.HashID;
				bw.Write(Rarity_hashCode);
				if(!bw.ContainSavedObject(Rarity.HashID))
				{
					// Begin new object
					bw.AddToSaveObject(Rarity_hashCode); // Store new object hash code
					Rarity.SerializeBinVersionSafe(bw);
				}
			}
				

			// Store object Rarity size in the beginning
			int rarityPosEnd = bw.Position;
			bw.Position = rarityPos;
			bw.Write(rarityPosEnd);
			bw.Position = rarityPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(6876495394723114435, 6719989662309351103)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("Groups", "List<clItemGroup>")); // Field type hash

			// Store object Groups size begin position
			int groupsPos = bw.Position;
			bw.Write(groupsPos);

			// Write object Groups
			if(Groups == null)
				bw.Write((int)(-1));
			else
			{
				// A null list writes -1 in place of the count. An empty list writes 0, so the
				// reader can tell null and empty apart.
				bw.Write(Groups.Count);
				for(int i = 0; i < Groups.Count; i++)
				{
					// List items use the same null, static, back-reference and new-object encoding
					// as the single references above.
					if(Groups[i] == null)
					bw.Write((int)(-1));
				else if(Groups[i].Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(Groups[i].Static_ObjectID);
				}
					
				else
				{
					int Groups_i_hashCode = Groups[i].HashID;
					bw.Write(Groups_i_hashCode);
					if(!bw.ContainSavedObject(Groups[i].HashID))
					{
						// Begin new object
						bw.AddToSaveObject(Groups_i_hashCode); // Store new object hash code
						Groups[i].SerializeBinVersionSafe(bw);
					}
				}
					
				}
			}

			// Store object Groups size in the beginning
			int groupsPosEnd = bw.Position;
			bw.Position = groupsPos;
			bw.Write(groupsPosEnd);
			bw.Position = groupsPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(1567965853635503108, 7314558975512659189)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("Legal", "clItemLegal")); // Field type hash

			// Store object Legal size begin position
			int legalPos = bw.Position;
			bw.Write(legalPos);

			// Write object Legal
			if(Legal == null)
				bw.Write((int)(-1));
			else if(Legal.Static_ObjectID != 0)
			{
				bw.Write((int)(-2));
				bw.Write(Legal.Static_ObjectID);
			}
				
			else
			{
				int Legal_hashCode = Legal.HashID;
				bw.Write(Legal_hashCode);
				if(!bw.ContainSavedObject(Legal.HashID))
				{
					// Begin new object
					bw.AddToSaveObject(Legal_hashCode); // Store new object hash code
					Legal.SerializeBinVersionSafe(bw);
				}
			}
				

			// Store object Legal size in the beginning
			int legalPosEnd = bw.Position;
			bw.Position = legalPos;
			bw.Write(legalPosEnd);
			bw.Position = legalPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(541134004433194978, 8611596524963923615)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("IngredientRarity", "List<clRarity>")); // Field type hash

			// Store object IngredientRarity size begin position
			int ingredientRarityPos = bw.Position;
			bw.Write(ingredientRarityPos);

			// Write object IngredientRarity
			if(IngredientRarity == null)
				bw.Write((int)(-1));
			else
			{
				bw.Write(IngredientRarity.Count);
				for(int i = 0; i < IngredientRarity.Count; i++)
				{
					if(IngredientRarity[i] == null)
					bw.Write((int)(-1));
				else if(IngredientRarity[i].Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(IngredientRarity[i].Static_ObjectID);
				}
					
				else
				{
					int IngredientRarity_i_hashCode = IngredientRarity[i].HashID;
					bw.Write(IngredientRarity_i_hashCode);
					if(!bw.ContainSavedObject(IngredientRarity[i].HashID))
					{
						// Begin new object
						bw.AddToSaveObject(IngredientRarity_i_hashCode); // Store new object hash code
						IngredientRarity[i].SerializeBinVersionSafe(bw);
					}
				}
					
				}
			}

			// Store object IngredientRarity size in the beginning
			int ingredientRarityPosEnd = bw.Position;
			bw.Position = ingredientRarityPos;
			bw.Write(ingredientRarityPosEnd);
			bw.Position = ingredientRarityPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(531669471187095830, 8530061676266133469)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("Slot", "clEquipmentSlot")); // Field type hash

			// Store object Slot size begin position
			int slotPos = bw.Position;
			bw.Write(slotPos);

			// Write object Slot
			if(Slot == null)
				bw.Write((int)(-1));
			else if(Slot.Static_ObjectID != 0)
			{
				bw.Write((int)(-2));
				bw.Write(Slot.Static_ObjectID);
			}
				
			else
			{
				int Slot_hashCode = Slot.HashID;
				bw.Write(Slot_hashCode);
				if(!bw.ContainSavedObject(Slot.HashID))
				{
					// Begin new object
					bw.AddToSaveObject(Slot_hashCode); // Store new object hash code
					Slot.SerializeBinVersionSafe(bw);
				}
			}
				

			// Store object Slot size in the beginning
			int slotPosEnd = bw.Position;
			bw.Position = slotPos;
			bw.Write(slotPosEnd);
			bw.Position = slotPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(6810156675442324736, 991488818885751127)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("StableIngredientProps", "List<clIngredientPropertyType>")); // Field type hash

			// Store object StableIngredientProps size begin position
			int stableIngredientPropsPos = bw.Position;
			bw.Write(stableIngredientPropsPos);

			// Write object StableIngredientProps
			if(StableIngredientProps == null)
				bw.Write((int)(-1));
			else
			{
				bw.Write(StableIngredientProps.Count);
				for(int i = 0; i < StableIngredientProps.Count; i++)
				{
					if(StableIngredientProps[i] == null)
					bw.Write((int)(-1));
				else if(StableIngredientProps[i].Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(StableIngredientProps[i].Static_ObjectID);
				}
					
				else
				{
					int StableIngredientProps_i_hashCode = StableIngredientProps[i].HashID;
					bw.Write(StableIngredientProps_i_hashCode);
					if(!bw.ContainSavedObject(StableIngredientProps[i].HashID))
					{
						// Begin new object
						bw.AddToSaveObject(StableIngredientProps_i_hashCode); // Store new object hash code
						StableIngredientProps[i].SerializeBinVersionSafe(bw);
					}
				}
					
				}
			}

			// Store object StableIngredientProps size in the beginning
			int stableIngredientPropsPosEnd = bw.Position;
			bw.Position = stableIngredientPropsPos;
			bw.Write(stableIngredientPropsPosEnd);
			bw.Position = stableIngredientPropsPosEnd;

			// Scalar fields write their raw value with no null marker. The end slot still brackets
			// the value so that it can be skipped.
			bw.Write(LogicEngine.Utils.GetHash(7188447057010063437, 10)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("StorageSpace", "float")); // Field type hash

			// Write object StorageSpace size
			int storageSpacePos = bw.Position;
			bw.Write(storageSpacePos);

			// Write object StorageSpace
			bw.Write(StorageSpace);

			// Store object StorageSpace size in the beginning
			int storageSpacePosEnd = bw.Position;
			bw.Position = storageSpacePos;
			bw.Write(storageSpacePosEnd);
			bw.Position = storageSpacePosEnd;

			bw.Write(LogicEngine.Utils.GetHash(180846037370885288, 1)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("Price", "int")); // Field type hash

			// Write object Price size
			int pricePos = bw.Position;
			bw.Write(pricePos);

			// Write object Price
			bw.Write(Price);

			// Store object Price size in the beginning
			int pricePosEnd = bw.Position;
			bw.Position = pricePos;
			bw.Write(pricePosEnd);
			bw.Position = pricePosEnd;

			bw.Write(LogicEngine.Utils.GetHash(811359377067307169, 1)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("Durability", "int")); // Field type hash

			// Write object Durability size
			int durabilityPos = bw.Position;
			bw.Write(durabilityPos);

			// Write object Durability
			bw.Write(Durability);

			// Store object Durability size in the beginning
			int durabilityPosEnd = bw.Position;
			bw.Position = durabilityPos;
			bw.Write(durabilityPosEnd);
			bw.Position = durabilityPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(6882214408635466246, 1)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("SpoilChance", "int")); // Field type hash

			// Write object SpoilChance size
			int spoilChancePos = bw.Position;
			bw.Write(spoilChancePos);

			// Write object SpoilChance
			bw.Write(SpoilChance);

			// Store object SpoilChance size in the beginning
			int spoilChancePosEnd = bw.Position;
			bw.Position = spoilChancePos;
			bw.Write(spoilChancePosEnd);
			bw.Position = spoilChancePosEnd;

			bw.Write(LogicEngine.Utils.GetHash(4279778539815389110, 1)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("EnergyCost", "int")); // Field type hash

			// Write object EnergyCost size
			int energyCostPos = bw.Position;
			bw.Write(energyCostPos);

			// Write object EnergyCost
			bw.Write(EnergyCost);

			// Store object EnergyCost size in the beginning
			int energyCostPosEnd = bw.Position;
			bw.Position = energyCostPos;
			bw.Write(energyCostPosEnd);
			bw.Position = energyCostPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(6269821322869500314, 7963073074583192681)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("Biomes", "List<clBiomeType>")); // Field type hash

			// Store object Biomes size begin position
			int biomesPos = bw.Position;
			bw.Write(biomesPos);

			// Write object Biomes
			if(Biomes == null)
				bw.Write((int)(-1));
			else
			{
				bw.Write(Biomes.Count);
				for(int i = 0; i < Biomes.Count; i++)
				{
					if(Biomes[i] == null)
					bw.Write((int)(-1));
				else if(Biomes[i].Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(Biomes[i].Static_ObjectID);
				}
					
				else
				{
					int Biomes_i_hashCode = Biomes[i].HashID;
					bw.Write(Biomes_i_hashCode);
					if(!bw.ContainSavedObject(Biomes[i].HashID))
					{
						// Begin new object
						bw.AddToSaveObject(Biomes_i_hashCode); // Store new object hash code
						Biomes[i].SerializeBinVersionSafe(bw);
					}
				}
					
				}
			}

			// Store object Biomes size in the beginning
			int biomesPosEnd = bw.Position;
			bw.Position = biomesPos;
			bw.Write(biomesPosEnd);
			bw.Position = biomesPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(8215376362005552531, 7602695188719878047)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("Locations", "List<clLocationType>")); // Field type hash

			// Store object Locations size begin position
			int locationsPos = bw.Position;
			bw.Write(locationsPos);

			// Write object Locations
			if(Locations == null)
				bw.Write((int)(-1));
			else
			{
				bw.Write(Locations.Count);
				for(int i = 0; i < Locations.Count; i++)
				{
					if(Locations[i] == null)
					bw.Write((int)(-1));
				else if(Locations[i].Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(Locations[i].Static_ObjectID);
				}
					
				else
				{
					int Locations_i_hashCode = Locations[i].HashID;
					bw.Write(Locations_i_hashCode);
					if(!bw.ContainSavedObject(Locations[i].HashID))
					{
						// Begin new object
						bw.AddToSaveObject(Locations_i_hashCode); // Store new object hash code
						Locations[i].SerializeBinVersionSafe(bw);
					}
				}
					
				}
			}

			// Store object Locations size in the beginning
			int locationsPosEnd = bw.Position;
			bw.Position = locationsPos;
			bw.Write(locationsPosEnd);
			bw.Position = locationsPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(4864701669955257453, 1)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("BiomeGen", "int")); // Field type hash

			// Write object BiomeGen size
			int biomeGenPos = bw.Position;
			bw.Write(biomeGenPos);

			// Write object BiomeGen
			bw.Write(BiomeGen);

			// Store object BiomeGen size in the beginning
			int biomeGenPosEnd = bw.Position;
			bw.Position = biomeGenPos;
			bw.Write(biomeGenPosEnd);
			bw.Position = biomeGenPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(307058847418285549, 1)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("LocationGen", "int")); // Field type hash

			// Write object LocationGen size
			int locationGenPos = bw.Position;
			bw.Write(locationGenPos);

			// Write object LocationGen
			bw.Write(LocationGen);

			// Store object LocationGen size in the beginning
			int locationGenPosEnd = bw.Position;
			bw.Position = locationGenPos;
			bw.Write(locationGenPosEnd);
			bw.Position = locationGenPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(127016907092683931, 7638995191707756206)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("FaceParts", "List<clFacePart>")); // Field type hash

			// Store object FaceParts size begin position
			int facePartsPos = bw.Position;
			bw.Write(facePartsPos);

			// Write object FaceParts
			if(FaceParts == null)
				bw.Write((int)(-1));
			else
			{
				bw.Write(FaceParts.Count);
				for(int i = 0; i < FaceParts.Count; i++)
				{
					if(FaceParts[i] == null)
					bw.Write((int)(-1));
				else if(FaceParts[i].Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(FaceParts[i].Static_ObjectID);
				}
					
				else
				{
					int FaceParts_i_hashCode = FaceParts[i].HashID;
					bw.Write(FaceParts_i_hashCode);
					if(!bw.ContainSavedObject(FaceParts[i].HashID))
					{
						// Begin new object
						bw.AddToSaveObject(FaceParts_i_hashCode); // Store new object hash code
						FaceParts[i].SerializeBinVersionSafe(bw);
					}
				}
					
				}
			}

			// Store object FaceParts size in the beginning
			int facePartsPosEnd = bw.Position;
			bw.Position = facePartsPos;
			bw.Write(facePartsPosEnd);
			bw.Position = facePartsPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(5957454454971628709, 1)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("EffectParam1", "int")); // Field type hash

			// Write object EffectParam1 size
			int effectParam1Pos = bw.Position;
			bw.Write(effectParam1Pos);

			// Write object EffectParam1
			bw.Write(EffectParam1);

			// Store object EffectParam1 size in the beginning
			int effectParam1PosEnd = bw.Position;
			bw.Position = effectParam1Pos;
			bw.Write(effectParam1PosEnd);
			bw.Position = effectParam1PosEnd;

			bw.Write(LogicEngine.Utils.GetHash(2210459705224855127, 1)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("EffectParam2", "int")); // Field type hash

			// Write object EffectParam2 size
			int effectParam2Pos = bw.Position;
			bw.Write(effectParam2Pos);

			// Write object EffectParam2
			bw.Write(EffectParam2);

			// Store object EffectParam2 size in the beginning
			int effectParam2PosEnd = bw.Position;
			bw.Position = effectParam2Pos;
			bw.Write(effectParam2PosEnd);
			bw.Position = effectParam2PosEnd;

			bw.Write(LogicEngine.Utils.GetHash(8623585643427069943, 1)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("EffectParam3", "int")); // Field type hash

			// Write object EffectParam3 size
			int effectParam3Pos = bw.Position;
			bw.Write(effectParam3Pos);

			// Write object EffectParam3
			bw.Write(EffectParam3);

			// Store object EffectParam3 size in the beginning
			int effectParam3PosEnd = bw.Position;
			bw.Position = effectParam3Pos;
			bw.Write(effectParam3PosEnd);
			bw.Position = effectParam3PosEnd;

			// In this stream, ID is written after the ability-related lists. Reordering these
			// blocks changes the layout on disk.
			bw.Write(LogicEngine.Utils.GetHash(3567536618255688389, 8)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("ID", "long")); // Field type hash

			// Write object ID size
			int iDPos = bw.Position;
			bw.Write(iDPos);

			// Write object ID
			bw.Write(ID);

			// Store object ID size in the beginning
			int iDPosEnd = bw.Position;
			bw.Position = iDPos;
			bw.Write(iDPosEnd);
			bw.Position = iDPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(1682656075673432178, 4276729068579514985)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("AbItems", "List<clAbilityItem>")); // Field type hash

			// Store object AbItems size begin position
			int abItemsPos = bw.Position;
			bw.Write(abItemsPos);

			// Write object AbItems
			if(AbItems == null)
				bw.Write((int)(-1));
			else
			{
				bw.Write(AbItems.Count);
				for(int i = 0; i < AbItems.Count; i++)
				{
					if(AbItems[i] == null)
					bw.Write((int)(-1));
				else if(AbItems[i].Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(AbItems[i].Static_ObjectID);
				}
					
				else
				{
					int AbItems_i_hashCode = AbItems[i].HashID;
					bw.Write(AbItems_i_hashCode);
					if(!bw.ContainSavedObject(AbItems[i].HashID))
					{
						// Begin new object
						bw.AddToSaveObject(AbItems_i_hashCode); // Store new object hash code
						AbItems[i].SerializeBinVersionSafe(bw);
					}
				}
					
				}
			}

			// Store object AbItems size in the beginning
			int abItemsPosEnd = bw.Position;
			bw.Position = abItemsPos;
			bw.Write(abItemsPosEnd);
			bw.Position = abItemsPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(2572316612722736212, 8)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("Autor", "long")); // Field type hash

			// Write object Autor size
			int autorPos = bw.Position;
			bw.Write(autorPos);

			// Write object Autor
			bw.Write(Autor_TagID);

			// Store object Autor size in the beginning
			int autorPosEnd = bw.Position;
			bw.Position = autorPos;
			bw.Write(autorPosEnd);
			bw.Position = autorPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(6175196248188173176, 8)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("Name", "long")); // Field type hash

			// Write object Name size
			int name_TagIDPos = bw.Position;
			bw.Write(name_TagIDPos);

			// Write object Name
			bw.Write(Name_TagID);

			// Store object Name size in the beginning
			int name_TagIDPosEnd = bw.Position;
			bw.Position = name_TagIDPos;
			bw.Write(name_TagIDPosEnd);
			bw.Position = name_TagIDPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(4157530020314983936, 2468577795889826115)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("Skill", "clSkillType")); // Field type hash

			// Store object Skill size begin position
			int skillPos = bw.Position;
			bw.Write(skillPos);

			// Write object Skill
			if(Skill == null)
				bw.Write((int)(-1));
			else if(Skill.Static_ObjectID != 0)
			{
				bw.Write((int)(-2));
				bw.Write(Skill.Static_ObjectID);
			}
				
			else
			{
				int _Skill_hashCode = Skill.HashID;
				bw.Write(_Skill_hashCode);
				if(!bw.ContainSavedObject(Skill.HashID))
				{
					// Begin new object
					bw.AddToSaveObject(_Skill_hashCode); // Store new object hash code
					Skill.SerializeBinVersionSafe(bw);
				}
			}
				

			// Store object Skill size in the beginning
			int skillPosEnd = bw.Position;
			bw.Position = skillPos;
			bw.Write(skillPosEnd);
			bw.Position = skillPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(9057492831832813534, 3099227842523268287)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("Craft", "clCraftType")); // Field type hash

			// Store object Craft size begin position
			int craftPos = bw.Position;
			bw.Write(craftPos);

			// Write object Craft
			if(Craft == null)
				bw.Write((int)(-1));
			else if(Craft.Static_ObjectID != 0)
			{
				bw.Write((int)(-2));
				bw.Write(Craft.Static_ObjectID);
			}
				
			else
			{
				int Craft_hashCode = Craft.HashID;
				bw.Write(Craft_hashCode);
				if(!bw.ContainSavedObject(Craft.HashID))
				{
					// Begin new object
					bw.AddToSaveObject(Craft_hashCode); // Store new object hash code
					Craft.SerializeBinVersionSafe(bw);
				}
			}
				

			// Store object Craft size in the beginning
			int craftPosEnd = bw.Position;
			bw.Position = craftPos;
			bw.Write(craftPosEnd);
			bw.Position = craftPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(6175154770579337967, 5206769749451363097)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("KnowledgeList", "List<clKnowledgeType>")); // Field type hash

			// Store object KnowledgeList size begin position
			int knowledgeListPos = bw.Position;
			bw.Write(knowledgeListPos);

			// Write object KnowledgeList
			if(KnowledgeList == null)
				bw.Write((int)(-1));
			else
			{
				bw.Write(KnowledgeList.Count);
				for(int i = 0; i < KnowledgeList.Count; i++)
				{
					if(KnowledgeList[i] == null)
					bw.Write((int)(-1));
				else if(KnowledgeList[i].Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(KnowledgeList[i].Static_ObjectID);
				}
					
				else
				{
					int KnowledgeList_i_hashCode = KnowledgeList[i].HashID;
					bw.Write(KnowledgeList_i_hashCode);
					if(!bw.ContainSavedObject(KnowledgeList[i].HashID))
					{
						// Begin new object
						bw.AddToSaveObject(KnowledgeList_i_hashCode); // Store new object hash code
						KnowledgeList[i].SerializeBinVersionSafe(bw);
					}
				}
					
				}
			}

			// Store object KnowledgeList size in the beginning
			int knowledgeListPosEnd = bw.Position;
			bw.Position = knowledgeListPos;
			bw.Write(knowledgeListPosEnd);
			bw.Position = knowledgeListPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(8913404129921580652, 3099227842523268287)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("NeedCraft", "clCraftType")); // Field type hash

			// Store object NeedCraft size begin position
			int needCraftPos = bw.Position;
			bw.Write(needCraftPos);

			// Write object NeedCraft
			if(NeedCraft == null)
				bw.Write((int)(-1));
			else if(NeedCraft.Static_ObjectID != 0)
			{
				bw.Write((int)(-2));
				bw.Write(NeedCraft.Static_ObjectID);
			}
				
			else
			{
				int NeedCraft_hashCode = NeedCraft.HashID;
				bw.Write(NeedCraft_hashCode);
				if(!bw.ContainSavedObject(NeedCraft.HashID))
				{
					// Begin new object
					bw.AddToSaveObject(NeedCraft_hashCode); // Store new object hash code
					NeedCraft.SerializeBinVersionSafe(bw);
				}
			}
				

			// Store object NeedCraft size in the beginning
			int needCraftPosEnd = bw.Position;
			bw.Position = needCraftPos;
			bw.Write(needCraftPosEnd);
			bw.Position = needCraftPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(8913331518773768301, 1)); // Field name hash

			bw.Write(LogicEngine.Utils.GetHash("Level", "int")); // Field type hash

			// Write object Level size
			int levelPos = bw.Position;
			bw.Write(levelPos);

			// Write object Level
			bw.Write(Level);

			// Store object Level size in the beginning
			int levelPosEnd = bw.Position;
			bw.Position = levelPos;
			bw.Write(levelPosEnd);
			bw.Position = levelPosEnd;

			bw.Write(LogicEngine.Utils.GetHash(9201163909686907530, 3)); // Field name hash

			// The fiction flag is the last field. Any new field has to go after it and must also
			// raise the count on line 16.
			bw.Write(LogicEngine.Utils.GetHash("IsFiction", "bool")); // Field type hash

			// Write object IsFiction size
			int isFictionPos = bw.Position;
			bw.Write(isFictionPos);

			// Write object IsFiction
			bw.Write(IsFiction);

			// Store object IsFiction size in the beginning
			int isFictionPosEnd = bw.Position;
			bw.Position = isFictionPos;
			bw.Write(isFictionPosEnd);
			bw.Position = isFictionPosEnd;

		}

		/// <summary>
		/// Deserializes the object from the binary file.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			// If the file is missing, the method returns without changing the object and without
			// reporting an error.
			if(System.IO.File.Exists(fileName))
			{
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// Deserializes the object from the compressed binary file.
		/// </summary>
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if(System.IO.File.Exists(fileName))
			{
				// The file is decompressed before it is parsed, so it must hold the format that
				// DecompressData expects.
				DeserializeBin(LogicEngine.Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Deserializes the object from the binary data.
		/// </summary>
		public override void DeserializeBin(byte [] data)
		{
			// The reader is disposed after parsing, even if the parse throws.
			using(GBufferReader stream = new GBufferReader(data, 0))
			{
				stream.ReadString();
				DeserializeBin(stream);
			}
		}

		/// <summary>
		/// Deserializes the object from the compressed binary data.
		/// </summary>
		public override void DeserializeBinZip(byte [] data)
		{
			// The whole buffer is decompressed in memory before parsing begins.
			byte [] buff = LogicEngine.Utils.DecompressData(data);
			using(GBufferReader stream = new GBufferReader(buff, 0))
			{
				stream.ReadString();
				DeserializeBin(stream);
			}
		}

		/// <summary>
		/// Deserializes the object from the binary stream.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			// This reader expects the bare payloads in a fixed field order. There are no tags,
			// hashes or end-position slots, so the field order here must match whatever produced
			// the data.
			int sz = 0;
			int num = 0;
			
			{
				// The read order below must match the writer field for field. Once a single read
				// is out of step, every later field is misread.
				sz = br.ReadInt32();
				if(sz == -1)
				{
					Knowledge = null;
				}
				else
				if(sz == -2)
				{
					long objId = br.ReadInt64();
					// A static ID of 0, or one that is not present in StaticObjects, resolves to
					// null and does not throw.
					if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
						Knowledge = (clKnowledgeType)ClassCreator.StaticObjects[objId];
					else
						Knowledge = null;
				}
				else
				if(br.ContainReadObject(sz))
					Knowledge = (clKnowledgeType)br.GetReadObject(sz);
				else
				{
					// A type name that ClassCreator does not recognise leaves the field null. In
					// that case the object's payload is not consumed, and the following reads
					// become misaligned.
					Knowledge = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
					if(Knowledge != null)
					{
						// The object is registered under its hash before its body is read. A
						// reference back to it from inside its own body then resolves to the same
						// instance.
						br.AddToReadObject(sz, Knowledge);
						Knowledge.DeserializeBin(br);
					}
				}
			}
			{
				sz = br.ReadInt32();
				if(sz == -1)
				{
					Rarity = null;
				}
				else
				if(sz == -2)
				{
					long objId = br.ReadInt64();
					if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
						Rarity = (clRarity)ClassCreator.StaticObjects[objId];
					else
						Rarity = null;
				}
				else
				if(br.ContainReadObject(sz))
					Rarity = (clRarity)br.GetReadObject(sz);
				else
				{
					Rarity = ClassCreator.Create(br.ReadString()) as clRarity;
					if(Rarity != null)
					{
						br.AddToReadObject(sz, Rarity);
						Rarity.DeserializeBin(br);
					}
				}
			}
			{
				// A count of -1 means a null list. Any other count, including 0, creates a new
				// list. A negative count other than -1 gives an empty list.
				num = br.ReadInt32();
				if(num == -1)
				{
					Groups = null;
				}
				else
				{
					Groups = new System.Collections.Generic.List<clItemGroup>();
					for(int i = 0; i < num; i++)
					{
						sz = br.ReadInt32();
						if(sz == -1)
						{
							Groups.Add(null);
						}
						else
						if(sz == -2)
						{
							long objId = br.ReadInt64();
							if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
								Groups.Add((clItemGroup)ClassCreator.StaticObjects[objId]);
							else
								Groups.Add(null);
						}
						else
						if(br.ContainReadObject(sz))
							Groups.Add((clItemGroup)br.GetReadObject(sz));
						else
						{
							// When the type cannot be created, a null entry is still added. This
							// keeps the list length equal to the stored count.
							clItemGroup groupsItem = ClassCreator.Create(br.ReadString()) as clItemGroup;
							if(groupsItem != null)
							{
								br.AddToReadObject(sz, groupsItem);
								groupsItem.DeserializeBin(br);
							}
							Groups.Add(groupsItem);
						}
					}
				}
			}
			{
				sz = br.ReadInt32();
				if(sz == -1)
				{
					Legal = null;
				}
				else
				if(sz == -2)
				{
					long objId = br.ReadInt64();
					if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
						Legal = (clItemLegal)ClassCreator.StaticObjects[objId];
					else
						Legal = null;
				}
				else
				if(br.ContainReadObject(sz))
					Legal = (clItemLegal)br.GetReadObject(sz);
				else
				{
					Legal = ClassCreator.Create(br.ReadString()) as clItemLegal;
					if(Legal != null)
					{
						br.AddToReadObject(sz, Legal);
						Legal.DeserializeBin(br);
					}
				}
			}
			{
				num = br.ReadInt32();
				if(num == -1)
				{
					IngredientRarity = null;
				}
				else
				{
					IngredientRarity = new System.Collections.Generic.List<clRarity>();
					for(int i = 0; i < num; i++)
					{
						sz = br.ReadInt32();
						if(sz == -1)
						{
							IngredientRarity.Add(null);
						}
						else
						if(sz == -2)
						{
							long objId = br.ReadInt64();
							if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
								IngredientRarity.Add((clRarity)ClassCreator.StaticObjects[objId]);
							else
								IngredientRarity.Add(null);
						}
						else
						if(br.ContainReadObject(sz))
							IngredientRarity.Add((clRarity)br.GetReadObject(sz));
						else
						{
							clRarity ingredientRarityItem = ClassCreator.Create(br.ReadString()) as clRarity;
							if(ingredientRarityItem != null)
							{
								br.AddToReadObject(sz, ingredientRarityItem);
								ingredientRarityItem.DeserializeBin(br);
							}
							IngredientRarity.Add(ingredientRarityItem);
						}
					}
				}
			}
			{
				sz = br.ReadInt32();
				if(sz == -1)
				{
					Slot = null;
				}
				else
				if(sz == -2)
				{
					long objId = br.ReadInt64();
					if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
						Slot = (clEquipmentSlot)ClassCreator.StaticObjects[objId];
					else
						Slot = null;
				}
				else
				if(br.ContainReadObject(sz))
					Slot = (clEquipmentSlot)br.GetReadObject(sz);
				else
				{
					Slot = ClassCreator.Create(br.ReadString()) as clEquipmentSlot;
					if(Slot != null)
					{
						br.AddToReadObject(sz, Slot);
						Slot.DeserializeBin(br);
					}
				}
			}
			{
				num = br.ReadInt32();
				if(num == -1)
				{
					StableIngredientProps = null;
				}
				else
				{
					StableIngredientProps = new System.Collections.Generic.List<clIngredientPropertyType>();
					for(int i = 0; i < num; i++)
					{
						sz = br.ReadInt32();
						if(sz == -1)
						{
							StableIngredientProps.Add(null);
						}
						else
						if(sz == -2)
						{
							long objId = br.ReadInt64();
							if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
								StableIngredientProps.Add((clIngredientPropertyType)ClassCreator.StaticObjects[objId]);
							else
								StableIngredientProps.Add(null);
						}
						else
						if(br.ContainReadObject(sz))
							StableIngredientProps.Add((clIngredientPropertyType)br.GetReadObject(sz));
						else
						{
							clIngredientPropertyType stableIngredientPropsItem = ClassCreator.Create(br.ReadString()) as clIngredientPropertyType;
							if(stableIngredientPropsItem != null)
							{
								br.AddToReadObject(sz, stableIngredientPropsItem);
								stableIngredientPropsItem.DeserializeBin(br);
							}
							StableIngredientProps.Add(stableIngredientPropsItem);
						}
					}
				}
			}

			{
				// Scalars are read directly and in the same order as the writer, with no marker in
				// front of them.
				StorageSpace = br.ReadFloat();
			}

			{
				Price = br.ReadInt32();
			}

			{
				Durability = br.ReadInt32();
			}

			{
				SpoilChance = br.ReadInt32();
			}

			{
				EnergyCost = br.ReadInt32();
			}
			{
				// In this block sz holds the count and num holds each item's marker, the reverse
				// of the earlier blocks. The two variables are simply reused, and the behaviour is
				// the same.
				sz = br.ReadInt32();
				if(sz == -1)
				{
					Biomes = null;
				}
				else
				{
					Biomes = new System.Collections.Generic.List<clBiomeType>();
					for(int i = 0; i < sz; i++)
					{
						num = br.ReadInt32();
						if(num == -1)
						{
							Biomes.Add(null);
						}
						else
						if(num == -2)
						{
							long objId = br.ReadInt64();
							if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
								Biomes.Add((clBiomeType)ClassCreator.StaticObjects[objId]);
							else
								Biomes.Add(null);
						}
						else
						if(br.ContainReadObject(num))
							Biomes.Add((clBiomeType)br.GetReadObject(num));
						else
						{
							clBiomeType biomesItem = ClassCreator.Create(br.ReadString()) as clBiomeType;
							if(biomesItem != null)
							{
								br.AddToReadObject(num, biomesItem);
								biomesItem.DeserializeBin(br);
							}
							Biomes.Add(biomesItem);
						}
					}
				}
			}
			{
				sz = br.ReadInt32();
				if(sz == -1)
				{
					Locations = null;
				}
				else
				{
					Locations = new System.Collections.Generic.List<clLocationType>();
					for(int i = 0; i < sz; i++)
					{
						num = br.ReadInt32();
						if(num == -1)
						{
							Locations.Add(null);
						}
						else
						if(num == -2)
						{
							long objId = br.ReadInt64();
							if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
								Locations.Add((clLocationType)ClassCreator.StaticObjects[objId]);
							else
								Locations.Add(null);
						}
						else
						if(br.ContainReadObject(num))
							Locations.Add((clLocationType)br.GetReadObject(num));
						else
						{
							clLocationType locationsItem = ClassCreator.Create(br.ReadString()) as clLocationType;
							if(locationsItem != null)
							{
								br.AddToReadObject(num, locationsItem);
								locationsItem.DeserializeBin(br);
							}
							Locations.Add(locationsItem);
						}
					}
				}
			}

			{
				BiomeGen = br.ReadInt32();
			}

			{
				LocationGen = br.ReadInt32();
			}
			{
				sz = br.ReadInt32();
				if(sz == -1)
				{
					FaceParts = null;
				}
				else
				{
					FaceParts = new System.Collections.Generic.List<clFacePart>();
					for(int i = 0; i < sz; i++)
					{
						num = br.ReadInt32();
						if(num == -1)
						{
							FaceParts.Add(null);
						}
						else
						if(num == -2)
						{
							long objId = br.ReadInt64();
							if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
								FaceParts.Add((clFacePart)ClassCreator.StaticObjects[objId]);
							else
								FaceParts.Add(null);
						}
						else
						if(br.ContainReadObject(num))
							FaceParts.Add((clFacePart)br.GetReadObject(num));
						else
						{
							clFacePart facePartsItem = ClassCreator.Create(br.ReadString()) as clFacePart;
							if(facePartsItem != null)
							{
								br.AddToReadObject(num, facePartsItem);
								facePartsItem.DeserializeBin(br);
							}
							FaceParts.Add(facePartsItem);
						}
					}
				}
			}

			{
				EffectParam1 = br.ReadInt32();
			}

			{
				EffectParam2 = br.ReadInt32();
			}

			{
				EffectParam3 = br.ReadInt32();
			}

			{
				// ID is a 64-bit value and must be read with ReadInt64. Reading it as 32 bits
				// would shift every later field.
				ID = br.ReadInt64();
			}
			{
				sz = br.ReadInt32();
				if(sz == -1)
				{
					AbItems = null;
				}
				else
				{
					AbItems = new System.Collections.Generic.List<clAbilityItem>();
					for(int i = 0; i < sz; i++)
					{
						num = br.ReadInt32();
						if(num == -1)
						{
							AbItems.Add(null);
						}
						else
						if(num == -2)
						{
							long objId = br.ReadInt64();
							if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
								AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[objId]);
							else
								AbItems.Add(null);
						}
						else
						if(br.ContainReadObject(num))
							AbItems.Add((clAbilityItem)br.GetReadObject(num));
						else
						{
							clAbilityItem abItemsItem = ClassCreator.Create(br.ReadString()) as clAbilityItem;
							if(abItemsItem != null)
							{
								br.AddToReadObject(num, abItemsItem);
								abItemsItem.DeserializeBin(br);
							}
							AbItems.Add(abItemsItem);
						}
					}
				}
			}

			{
				Autor_TagID = br.ReadInt64();
			}

			{
				Name_TagID = br.ReadInt64();
			}
			{
				sz = br.ReadInt32();
				if(sz == -1)
				{
					Skill = null;
				}
				else
				if(sz == -2)
				{
					long objId = br.ReadInt64();
					if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
						Skill = (clSkillType)ClassCreator.StaticObjects[objId];
					else
						Skill = null;
				}
				else
				if(br.ContainReadObject(sz))
					Skill = (clSkillType)br.GetReadObject(sz);
				else
				{
					Skill = ClassCreator.Create(br.ReadString()) as clSkillType;
					if(Skill != null)
					{
						br.AddToReadObject(sz, Skill);
						Skill.DeserializeBin(br);
					}
				}
			}
			{
				sz = br.ReadInt32();
				if(sz == -1)
				{
					Craft = null;
				}
				else
				if(sz == -2)
				{
					long objId = br.ReadInt64();
					if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
						Craft = (clCraftType)ClassCreator.StaticObjects[objId];
					else
						Craft = null;
				}
				else
				if(br.ContainReadObject(sz))
					Craft = (clCraftType)br.GetReadObject(sz);
				else
				{
					Craft = ClassCreator.Create(br.ReadString()) as clCraftType;
					if(Craft != null)
					{
						br.AddToReadObject(sz, Craft);
						Craft.DeserializeBin(br);
					}
				}
			}
			{
				num = br.ReadInt32();
				if(num == -1)
				{
					KnowledgeList = null;
				}
				else
				{
					KnowledgeList = new System.Collections.Generic.List<clKnowledgeType>();
					for(int i = 0; i < num; i++)
					{
						sz = br.ReadInt32();
						if(sz == -1)
						{
							KnowledgeList.Add(null);
						}
						else
						if(sz == -2)
						{
							long objId = br.ReadInt64();
							if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
								KnowledgeList.Add((clKnowledgeType)ClassCreator.StaticObjects[objId]);
							else
								KnowledgeList.Add(null);
						}
						else
						if(br.ContainReadObject(sz))
							KnowledgeList.Add((clKnowledgeType)br.GetReadObject(sz));
						else
						{
							clKnowledgeType knowledgeListItem = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
							if(knowledgeListItem != null)
							{
								br.AddToReadObject(sz, knowledgeListItem);
								knowledgeListItem.DeserializeBin(br);
							}
							KnowledgeList.Add(knowledgeListItem);
						}
					}
				}
			}
			{
				sz = br.ReadInt32();
				if(sz == -1)
				{
					NeedCraft = null;
				}
				else
				if(sz == -2)
				{
					long objId = br.ReadInt64();
					if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
						NeedCraft = (clCraftType)ClassCreator.StaticObjects[objId];
					else
						NeedCraft = null;
				}
				else
				if(br.ContainReadObject(sz))
					NeedCraft = (clCraftType)br.GetReadObject(sz);
				else
				{
					NeedCraft = ClassCreator.Create(br.ReadString()) as clCraftType;
					if(NeedCraft != null)
					{
						br.AddToReadObject(sz, NeedCraft);
						NeedCraft.DeserializeBin(br);
					}
				}
			}

			{
				Level = br.ReadInt32();
			}

			{
				// The flag is the final value. Any bytes left after it are not read.
				IsFiction = br.ReadBool();
			}
		}

		/// <summary>
		/// Deserializes a book type from the binary data.
		/// </summary>
		public static clBookType DeserializeObject(byte [] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0))
			{
				// This method returns the result of the base DeserializeObject cast to clBookType.
				// If that result has a different runtime type, the cast throws
				// InvalidCastException.
				br.ReadString();
				return (clBookType)DeserializeObject(br);
			}
		}

	}
}
