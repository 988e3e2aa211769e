/*
 * Rebuilds a clBookType from a keyed ReadItem record by filling its fields from named entries.
 * Each reference field is reset first and then resolved by the first route that applies. The
 * routes are an ObjectID looked up in ClassCreator.StaticObjects, a hash already cached in the
 * reader's StringReader.Objects, or a nested record deserialized into a new instance and cached
 * under its hash. List fields resolve each element by the same routes, using keys such as
 * "Groups[0]". Numbers and flags are read directly, and isStatic is passed down to every nested
 * Deserialize call.
 */
using System.Collections.Generic;

namespace LogicEngine
{
    public partial class clBookType : clItemType, ISerializeBin
    {
        /// <summary>
        /// Overrides the clItemType deserializer, so it runs whenever this book is loaded through
        /// the base type. It overwrites the current state in place rather than building a new
        /// object. Callers can therefore reuse one instance, but any object holding references to
        /// the old Knowledge, Rarity or list instances keeps the old ones. The isStatic flag
        /// controls whether this book registers itself by StaticObjectID, and it is forwarded to
        /// every child it creates.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Every reference field is cleared before reading, so a field absent from the record
            // ends as null or an empty list. Without this, a second Deserialize call on the same
            // instance would keep values from the previous record.
            Knowledge = null;
            Rarity = null;
            Groups = new List<clItemGroup>();
            Legal = null;
            IngredientRarity = new List<clRarity>();
            Slot = null;
            StableIngredientProps = new List<clIngredientPropertyType>();
            Biomes = new List<clBiomeType>();
            Locations = new List<clLocationType>();
            FaceParts = new List<clFacePart>();
            AbItems = new List<clAbilityItem>();
            Skill = null;
            Craft = null;
            KnowledgeList = new List<clKnowledgeType>();
            NeedCraft = null;
            // With a null record the object keeps only the reset values above. The numeric and
            // boolean fields are not reset, so they keep whatever they held before the call.
            if (sr != null)
            {
                // These scratch locals are shared by every field block below, and each block
                // overwrites them. subObj in particular is replaced by each list or nested read.
                int hash;
                long id;
                ReadItem subObj;

                // Registration runs only when both the key exists and the caller asked for static
                // loading. It happens before any child is read, so this book is already in
                // AllStaticObjects while its nested objects deserialize.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    this.clBookType_ObjectID = sr.ReadInt64("StaticObjectID");
                    // A zero ID is never registered, and an ID that is already present is left
                    // alone, so the first object loaded under a given ID stays registered.
                    if (clBookType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clBookType_ObjectID))
                        ClassCreator.AllStaticObjects[clBookType_ObjectID] = this;
                }
                // The ObjectID form takes priority over the hash and inline forms. When it is
                // present but the ID is zero or not found in StaticObjects, Knowledge stays null
                // from the reset, and the other forms are not tried.
                if (sr.Exists("Knowledge.ObjectID"))
                {
                    id = sr.ReadInt64("Knowledge.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        Knowledge = (clKnowledgeType)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("Knowledge") || sr.Exists("Knowledge.Hash"))
                {
                    // The hash is read even when only the plain "Knowledge" key exists. The result
                    // is used solely to decide whether a cached object can be shared, so a zero
                    // hash means no sharing.
                    hash = sr.ReadInt32("Knowledge.Hash");
                    // A hit returns the exact instance stored earlier in this reader's cache, so
                    // several fields or books pointing at the same hash end up sharing one object.
                    if (hash != 0 && sr.StringReader.Exists(hash))
                    {
                        Knowledge = (clKnowledgeType)sr.StringReader.Objects[hash];
                    }
                    else
                    {
                        // Cache miss: a fresh clKnowledgeType is built from the nested record. For
                        // example, if the record carries Knowledge.Hash 7 and 7 is not cached yet,
                        // the new object is deserialized and then stored under 7, and a later
                        // entry with hash 7 reuses it.
                        Knowledge = new clKnowledgeType();
                        subObj = sr.ReadObject("Knowledge");
                        Knowledge.Deserialize(subObj, isStatic);
                        // Only nonzero hashes are cached, so objects without a hash are never
                        // shared and each occurrence is deserialized separately.
                        if (hash != 0)
                            sr.StringReader.Objects[hash] = Knowledge;
                    }
                }
                // Same three-route resolution as Knowledge. Rarity uses the same cache as
                // IngredientRarity below, so a matching hash yields the same clRarity instance in
                // both places.
                if (sr.Exists("Rarity.ObjectID"))
                {
                    id = sr.ReadInt64("Rarity.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        Rarity = (clRarity)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("Rarity") || sr.Exists("Rarity.Hash"))
                {
                    hash = sr.ReadInt32("Rarity.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                    {
                        Rarity = (clRarity)sr.StringReader.Objects[hash];
                    }
                    else
                    {
                        Rarity = new clRarity();
                        subObj = sr.ReadObject("Rarity");
                        Rarity.Deserialize(subObj, isStatic);
                        if (hash != 0)
                            sr.StringReader.Objects[hash] = Rarity;
                    }
                }
                // When the list record is missing, Groups keeps the empty list from the reset.
                // When it exists, its "Count" entry fixes the list length.
                subObj = sr.ReadObject("Groups");
                if (subObj != null)
                {
                    int count = subObj.ReadInt32("Count");
                    // The list is pre-filled with count nulls so that elements can be assigned by
                    // index. An element that matches none of the routes stays null. For example,
                    // with Count 3 and an unregistered ObjectID at index 1, the result is [group,
                    // null, group]. A Count of 0 gives an empty list.
                    Groups = new List<clItemGroup>(new clItemGroup[count]);
                    for (int i = 0; i < count; i++)
                    {
                        // Element keys are built from the field name and index, such as
                        // "Groups[2].ObjectID", and are looked up inside the list's own subrecord
                        // rather than in sr.
                        if (subObj.Exists("Groups[" + i + "].ObjectID"))
                        {
                            id = subObj.ReadInt64("Groups[" + i + "].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                Groups[i] = (clItemGroup)ClassCreator.StaticObjects[id];
                        }
                        else if (subObj.Exists("Groups[" + i + "]") || subObj.Exists("Groups[" + i + "].Hash"))
                        {
                            hash = subObj.ReadInt32("Groups[" + i + "].Hash");
                            // Element hashes are checked against the subrecord's StringReader, the
                            // same object that receives new entries a few lines below.
                            if (hash != 0 && subObj.StringReader.Exists(hash))
                            {
                                Groups[i] = (clItemGroup)subObj.StringReader.Objects[hash];
                            }
                            else
                            {
                                Groups[i] = new clItemGroup();
                                // The element record goes into a separate local so that subObj
                                // keeps pointing at the list record for the remaining iterations.
                                var obj = subObj.ReadObject("Groups[" + i + "]");
                                Groups[i].Deserialize(obj, isStatic);
                                // Each newly built element is cached under its hash. A later
                                // element or field with the same hash, within the scope of this
                                // StringReader, then reuses it instead of building a duplicate.
                                if (hash != 0)
                                    subObj.StringReader.Objects[hash] = Groups[i];
                            }
                        }
                    }
                }
                // Legal follows the single-object pattern. A found ObjectID or cached hash gives a
                // shared clItemLegal, and otherwise a new one is read from the "Legal" record.
                if (sr.Exists("Legal.ObjectID"))
                {
                    id = sr.ReadInt64("Legal.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        Legal = (clItemLegal)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("Legal") || sr.Exists("Legal.Hash"))
                {
                    hash = sr.ReadInt32("Legal.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                    {
                        Legal = (clItemLegal)sr.StringReader.Objects[hash];
                    }
                    else
                    {
                        Legal = new clItemLegal();
                        subObj = sr.ReadObject("Legal");
                        Legal.Deserialize(subObj, isStatic);
                        if (hash != 0)
                            sr.StringReader.Objects[hash] = Legal;
                    }
                }
                // IngredientRarity holds clRarity entries built by the same per-element routes as
                // Groups. With a missing record it stays an empty list.
                subObj = sr.ReadObject("IngredientRarity");
                if (subObj != null)
                {
                    int count = subObj.ReadInt32("Count");
                    IngredientRarity = new List<clRarity>(new clRarity[count]);
                    for (int i = 0; i < count; i++)
                    {
                        if (subObj.Exists("IngredientRarity[" + i + "].ObjectID"))
                        {
                            id = subObj.ReadInt64("IngredientRarity[" + i + "].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                IngredientRarity[i] = (clRarity)ClassCreator.StaticObjects[id];
                        }
                        else if (subObj.Exists("IngredientRarity[" + i + "]") || subObj.Exists("IngredientRarity[" + i + "].Hash"))
                        {
                            // The hash read here decides between sharing a cached clRarity and
                            // deserializing a fresh one for this slot.
                            hash = subObj.ReadInt32("IngredientRarity[" + i + "].Hash");
                            if (hash != 0 && subObj.StringReader.Exists(hash))
                            {
                                IngredientRarity[i] = (clRarity)subObj.StringReader.Objects[hash];
                            }
                            else
                            {
                                IngredientRarity[i] = new clRarity();
                                var obj = subObj.ReadObject("IngredientRarity[" + i + "]");
                                IngredientRarity[i].Deserialize(obj, isStatic);
                                if (hash != 0)
                                    subObj.StringReader.Objects[hash] = IngredientRarity[i];
                            }
                        }
                    }
                }
                // Slot follows the single-object pattern. Without any Slot key it stays null.
                if (sr.Exists("Slot.ObjectID"))
                {
                    id = sr.ReadInt64("Slot.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        Slot = (clEquipmentSlot)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("Slot") || sr.Exists("Slot.Hash"))
                {
                    hash = sr.ReadInt32("Slot.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                    {
                        Slot = (clEquipmentSlot)sr.StringReader.Objects[hash];
                    }
                    else
                    {
                        Slot = new clEquipmentSlot();
                        subObj = sr.ReadObject("Slot");
                        Slot.Deserialize(subObj, isStatic);
                        if (hash != 0)
                            sr.StringReader.Objects[hash] = Slot;
                    }
                }
                // StableIngredientProps uses the same indexed-list pattern, keyed as
                // "StableIngredientProps[i]" inside its subrecord.
                subObj = sr.ReadObject("StableIngredientProps");
                if (subObj != null)
                {
                    int count = subObj.ReadInt32("Count");
                    StableIngredientProps = new List<clIngredientPropertyType>(new clIngredientPropertyType[count]);
                    for (int i = 0; i < count; i++)
                    {
                        if (subObj.Exists("StableIngredientProps[" + i + "].ObjectID"))
                        {
                            id = subObj.ReadInt64("StableIngredientProps[" + i + "].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                StableIngredientProps[i] = (clIngredientPropertyType)ClassCreator.StaticObjects[id];
                        }
                        else if (subObj.Exists("StableIngredientProps[" + i + "]") || subObj.Exists("StableIngredientProps[" + i + "].Hash"))
                        {
                            hash = subObj.ReadInt32("StableIngredientProps[" + i + "].Hash");
                            if (hash != 0 && subObj.StringReader.Exists(hash))
                            {
                                StableIngredientProps[i] = (clIngredientPropertyType)subObj.StringReader.Objects[hash];
                            }
                            else
                            {
                                StableIngredientProps[i] = new clIngredientPropertyType();
                                var obj = subObj.ReadObject("StableIngredientProps[" + i + "]");
                                StableIngredientProps[i].Deserialize(obj, isStatic);
                                if (hash != 0)
                                    subObj.StringReader.Objects[hash] = StableIngredientProps[i];
                            }
                        }
                    }
                }
                // These scalars have no fallback branch in this method. They are read
                // unconditionally whenever sr is non-null, so the result for an absent key depends
                // entirely on ReadItem.
                StorageSpace = sr.ReadSingle("StorageSpace");
                Price = sr.ReadInt32("Price");
                Durability = sr.ReadInt32("Durability");
                SpoilChance = sr.ReadInt32("SpoilChance");
                EnergyCost = sr.ReadInt32("EnergyCost");
                // Biomes resolves clBiomeType elements by index, and unresolved slots stay null
                // while keeping their positions.
                subObj = sr.ReadObject("Biomes");
                if (subObj != null)
                {
                    int count = subObj.ReadInt32("Count");
                    Biomes = new List<clBiomeType>(new clBiomeType[count]);
                    for (int i = 0; i < count; i++)
                    {
                        if (subObj.Exists("Biomes[" + i + "].ObjectID"))
                        {
                            id = subObj.ReadInt64("Biomes[" + i + "].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                Biomes[i] = (clBiomeType)ClassCreator.StaticObjects[id];
                        }
                        else if (subObj.Exists("Biomes[" + i + "]") || subObj.Exists("Biomes[" + i + "].Hash"))
                        {
                            hash = subObj.ReadInt32("Biomes[" + i + "].Hash");
                            if (hash != 0 && subObj.StringReader.Exists(hash))
                            {
                                Biomes[i] = (clBiomeType)subObj.StringReader.Objects[hash];
                            }
                            else
                            {
                                Biomes[i] = new clBiomeType();
                                var obj = subObj.ReadObject("Biomes[" + i + "]");
                                Biomes[i].Deserialize(obj, isStatic);
                                if (hash != 0)
                                    subObj.StringReader.Objects[hash] = Biomes[i];
                            }
                        }
                    }
                }
                // Locations follows the same per-element routes. Its list length comes only from
                // the subrecord's Count entry.
                subObj = sr.ReadObject("Locations");
                if (subObj != null)
                {
                    int count = subObj.ReadInt32("Count");
                    Locations = new List<clLocationType>(new clLocationType[count]);
                    for (int i = 0; i < count; i++)
                    {
                        if (subObj.Exists("Locations[" + i + "].ObjectID"))
                        {
                            id = subObj.ReadInt64("Locations[" + i + "].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                Locations[i] = (clLocationType)ClassCreator.StaticObjects[id];
                        }
                        else if (subObj.Exists("Locations[" + i + "]") || subObj.Exists("Locations[" + i + "].Hash"))
                        {
                            hash = subObj.ReadInt32("Locations[" + i + "].Hash");
                            if (hash != 0 && subObj.StringReader.Exists(hash))
                            {
                                Locations[i] = (clLocationType)subObj.StringReader.Objects[hash];
                            }
                            else
                            {
                                Locations[i] = new clLocationType();
                                var obj = subObj.ReadObject("Locations[" + i + "]");
                                Locations[i].Deserialize(obj, isStatic);
                                if (hash != 0)
                                    subObj.StringReader.Objects[hash] = Locations[i];
                            }
                        }
                    }
                }
                // BiomeGen and LocationGen are read as plain integers, separate from the Biomes
                // and Locations lists they sit between.
                BiomeGen = sr.ReadInt32("BiomeGen");
                LocationGen = sr.ReadInt32("LocationGen");
                // FaceParts is resolved element by element, and each newly built clFacePart is
                // cached under its nonzero hash.
                subObj = sr.ReadObject("FaceParts");
                if (subObj != null)
                {
                    int count = subObj.ReadInt32("Count");
                    FaceParts = new List<clFacePart>(new clFacePart[count]);
                    for (int i = 0; i < count; i++)
                    {
                        if (subObj.Exists("FaceParts[" + i + "].ObjectID"))
                        {
                            id = subObj.ReadInt64("FaceParts[" + i + "].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                FaceParts[i] = (clFacePart)ClassCreator.StaticObjects[id];
                        }
                        else if (subObj.Exists("FaceParts[" + i + "]") || subObj.Exists("FaceParts[" + i + "].Hash"))
                        {
                            hash = subObj.ReadInt32("FaceParts[" + i + "].Hash");
                            if (hash != 0 && subObj.StringReader.Exists(hash))
                            {
                                FaceParts[i] = (clFacePart)subObj.StringReader.Objects[hash];
                            }
                            else
                            {
                                FaceParts[i] = new clFacePart();
                                var obj = subObj.ReadObject("FaceParts[" + i + "]");
                                FaceParts[i].Deserialize(obj, isStatic);
                                if (hash != 0)
                                    subObj.StringReader.Objects[hash] = FaceParts[i];
                            }
                        }
                    }
                }
                // The three effect parameters are plain integers with no cross-checks in this
                // method.
                EffectParam1 = sr.ReadInt32("EffectParam1");
                EffectParam2 = sr.ReadInt32("EffectParam2");
                EffectParam3 = sr.ReadInt32("EffectParam3");
                // ID is read from its own key and is a separate value from clBookType_ObjectID,
                // which only StaticObjectID sets and only for static loads.
                ID = sr.ReadInt64("ID");
                // AbItems resolves clAbilityItem elements, either shared through the cache or
                // freshly deserialized when the hash is zero or unseen.
                subObj = sr.ReadObject("AbItems");
                if (subObj != null)
                {
                    int count = subObj.ReadInt32("Count");
                    AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
                    for (int i = 0; i < count; i++)
                    {
                        if (subObj.Exists("AbItems[" + i + "].ObjectID"))
                        {
                            id = subObj.ReadInt64("AbItems[" + i + "].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[id];
                        }
                        else if (subObj.Exists("AbItems[" + i + "]") || subObj.Exists("AbItems[" + i + "].Hash"))
                        {
                            hash = subObj.ReadInt32("AbItems[" + i + "].Hash");
                            if (hash != 0 && subObj.StringReader.Exists(hash))
                            {
                                AbItems[i] = (clAbilityItem)subObj.StringReader.Objects[hash];
                            }
                            else
                            {
                                AbItems[i] = new clAbilityItem();
                                var obj = subObj.ReadObject("AbItems[" + i + "]");
                                AbItems[i].Deserialize(obj, isStatic);
                                if (hash != 0)
                                    subObj.StringReader.Objects[hash] = AbItems[i];
                            }
                        }
                    }
                }
                // Autor and Name are stored only as 64-bit tag IDs. No text is resolved in this
                // method.
                Autor_TagID = sr.ReadInt64("Autor");
                Name_TagID = sr.ReadInt64("Name");
                // Skill follows the single-object pattern. A zero or unknown ObjectID leaves it
                // null rather than falling through to the hash form.
                if (sr.Exists("Skill.ObjectID"))
                {
                    id = sr.ReadInt64("Skill.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        Skill = (clSkillType)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("Skill") || sr.Exists("Skill.Hash"))
                {
                    hash = sr.ReadInt32("Skill.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                    {
                        Skill = (clSkillType)sr.StringReader.Objects[hash];
                    }
                    else
                    {
                        Skill = new clSkillType();
                        subObj = sr.ReadObject("Skill");
                        Skill.Deserialize(subObj, isStatic);
                        if (hash != 0)
                            sr.StringReader.Objects[hash] = Skill;
                    }
                }
                // Craft and NeedCraft are both clCraftType and are resolved through the same
                // caches. If both carry the same nonzero hash, NeedCraft receives the very
                // instance already built for Craft.
                if (sr.Exists("Craft.ObjectID"))
                {
                    id = sr.ReadInt64("Craft.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        Craft = (clCraftType)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("Craft") || sr.Exists("Craft.Hash"))
                {
                    hash = sr.ReadInt32("Craft.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                    {
                        Craft = (clCraftType)sr.StringReader.Objects[hash];
                    }
                    else
                    {
                        Craft = new clCraftType();
                        subObj = sr.ReadObject("Craft");
                        Craft.Deserialize(subObj, isStatic);
                        if (hash != 0)
                            sr.StringReader.Objects[hash] = Craft;
                    }
                }
                // KnowledgeList holds clKnowledgeType elements and shares the hash cache with the
                // single Knowledge field. An element whose hash matches Knowledge's hash reuses
                // that object.
                subObj = sr.ReadObject("KnowledgeList");
                if (subObj != null)
                {
                    int count = subObj.ReadInt32("Count");
                    KnowledgeList = new List<clKnowledgeType>(new clKnowledgeType[count]);
                    for (int i = 0; i < count; i++)
                    {
                        if (subObj.Exists("KnowledgeList[" + i + "].ObjectID"))
                        {
                            id = subObj.ReadInt64("KnowledgeList[" + i + "].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                KnowledgeList[i] = (clKnowledgeType)ClassCreator.StaticObjects[id];
                        }
                        else if (subObj.Exists("KnowledgeList[" + i + "]") || subObj.Exists("KnowledgeList[" + i + "].Hash"))
                        {
                            hash = subObj.ReadInt32("KnowledgeList[" + i + "].Hash");
                            if (hash != 0 && subObj.StringReader.Exists(hash))
                            {
                                KnowledgeList[i] = (clKnowledgeType)subObj.StringReader.Objects[hash];
                            }
                            else
                            {
                                KnowledgeList[i] = new clKnowledgeType();
                                var obj = subObj.ReadObject("KnowledgeList[" + i + "]");
                                KnowledgeList[i].Deserialize(obj, isStatic);
                                if (hash != 0)
                                    subObj.StringReader.Objects[hash] = KnowledgeList[i];
                            }
                        }
                    }
                }
                // NeedCraft is resolved last among the objects, so a hash it shares with any
                // earlier clCraftType entry is already cached by the time it is checked.
                if (sr.Exists("NeedCraft.ObjectID"))
                {
                    id = sr.ReadInt64("NeedCraft.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        NeedCraft = (clCraftType)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("NeedCraft") || sr.Exists("NeedCraft.Hash"))
                {
                    hash = sr.ReadInt32("NeedCraft.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                    {
                        NeedCraft = (clCraftType)sr.StringReader.Objects[hash];
                    }
                    else
                    {
                        NeedCraft = new clCraftType();
                        subObj = sr.ReadObject("NeedCraft");
                        NeedCraft.Deserialize(subObj, isStatic);
                        if (hash != 0)
                            sr.StringReader.Objects[hash] = NeedCraft;
                    }
                }
                // Level and IsFiction are read at the end but, being keyed reads, their position
                // in this sequence does not affect their values.
                Level = sr.ReadInt32("Level");
                IsFiction = sr.ReadBoolean("IsFiction");
            }
        }

        /// <summary>
        /// Delegate type taking a GBufferReader and the target clBookType, giving the shape for a
        /// routine that reads from a binary buffer into a book.
        /// </summary>
        private delegate void DReadclBookTypeField(GBufferReader br, clBookType obj);
    }
}
