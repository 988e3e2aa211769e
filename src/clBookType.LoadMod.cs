/*
 * Applies modding data to a book item definition and serializes it back to text. LoadMod(string)
 * parses text with GStringReader, takes the root's "clBookType" object and hands it to
 * LoadMod(ReadItem). That method overwrites scalar fields whose keys are present and resolves
 * single references by ValueID through ClassCreator.AllStaticObjects. It also merges list entries
 * by StaticObjectID, creating and registering entries it does not already hold. InitMod(string)
 * and InitMod(ReadItem) walk the same keys but only rebind references and forward InitMod to list
 * entries already held. Serialize(string) writes the object through GStringWriter under a default
 * tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace LogicEngine
{
    public partial class clBookType : clItemType, ISerializeBin
    {
        #region ClassCreator

        /// <summary>
        /// Text entry point for loading a mod. Nothing changes when the parsed text has no root
        /// object, when the root has no "clBookType" child, or when that child has no fields. For
        /// example, an empty clBookType object leaves every field of the book as it was.
        /// </summary>
        public override void LoadMod(string data)
        {
            // The using block disposes the reader once loading is finished or has thrown.
            using (GStringReader r = new GStringReader(data))
            {
                if (r.RootObject != null)
                {
                    // Only the child named "clBookType" is read; other children of the root are
                    // never looked at here.
                    ReadItem rs = r.RootObject.ReadObject("clBookType");
                    try
                    {
                        // The field-count check keeps an empty object from reaching
                        // LoadMod(ReadItem).
                        if ((rs != null) && (rs.Fields != null) && (rs.Fields.Count > 0))
                        {
                            // All field-level work happens in the ReadItem overload below; this
                            // wrapper only parses and frees.
                            LoadMod(rs);
                        }
                    }
                    catch (Exception ex) { throw ex; }
                    finally
                    {
                        // Free runs in finally, so the parsed root is released whether the nested
                        // LoadMod finished or threw.
                        r.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Applies one parsed clBookType object to this instance, section by section in a fixed
        /// order. A key that is absent leaves its field untouched, so a mod only needs to list what
        /// it changes. A null argument returns at once with no change. A single reference set in an
        /// earlier section is already in place when later sections run.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            // j is shared by every single-reference section below; each section overwrites it with
            // ReadInt64 before testing it, so a stale value from an earlier section is never used.
            Int64 j = 0;
            ReadItem fns;
            ReadItem item;
            // This is the pattern for single references. With a ValueID, the reference is replaced
            // only when the id is nonzero and already registered; zero or unknown ids keep the
            // current reference. Without a ValueID, the current object is patched in place from
            // its own entry.
            if (sr.Exists("Knowledge"))
                {
                    // fns is also reused by each single-reference section and is reassigned before
                    // each use.
                    fns = sr.ReadObject("Knowledge");
                    if (fns != null)
                    {
                        if (fns.Exists("ValueID"))
                        {
                            j = fns.ReadInt64("ValueID");
                            // Example: with ValueID 42 registered in AllStaticObjects as a
                            // clKnowledgeType, Knowledge becomes that object. With ValueID 0, or
                            // an id that was never registered, Knowledge stays as it was. A
                            // registered object of another type makes the cast throw
                            // InvalidCastException.
                            if ((j != 0) && ClassCreator.AllStaticObjects.ContainsKey(j)) this.Knowledge = (clKnowledgeType)ClassCreator.AllStaticObjects[j];
                        }
                        else
                        {
                            // This in-place branch calls LoadMod on the current Knowledge object,
                            // so Knowledge must already be non-null when the entry has no ValueID.
                            Knowledge.LoadMod(fns);
                        }
                    }
                }
                // Rarity follows the same single-reference pattern, with a clRarity cast.
                if (sr.Exists("Rarity"))
                {
                    fns = sr.ReadObject("Rarity");
                    if (fns != null)
                    {
                        if (fns.Exists("ValueID"))
                        {
                            j = fns.ReadInt64("ValueID");
                            // Only a nonzero id already present in AllStaticObjects replaces
                            // Rarity; anything else keeps the current reference.
                            if ((j != 0) && ClassCreator.AllStaticObjects.ContainsKey(j)) this.Rarity = (clRarity)ClassCreator.AllStaticObjects[j];
                        }
                        else
                        {
                            // Without a ValueID the current Rarity is patched in place and must be
                            // non-null.
                            Rarity.LoadMod(fns);
                        }
                    }
                }
                
                // Groups is a list section: every child field of this object is one entry, matched
                // to an existing group by its StaticObjectID. Entries are processed in the order
                // item.Fields enumerates them.
                item = sr.ReadObject("Groups");
                if (item != null)
                {
                    foreach (KeyValuePair<string, ReadItem> items in item.Fields)
                    {
                        Int64 j2 = 0;
                        // An entry without a StaticObjectID keeps j2 at 0 and is skipped by the
                        // next check, as is an explicit id of 0.
                        if (items.Value.Exists("StaticObjectID")) j2 = items.Value.ReadInt64("StaticObjectID");
                        if (j2 != 0)
                        {
                            clItemGroup jj = null;
                            // Linear search over the current list. Null slots are stepped over,
                            // and the first group whose Static_ObjectID equals j2 wins, so with
                            // duplicate ids only the first one is patched.
                            foreach(var dd in this.Groups)
                            { if (dd != null && dd.Static_ObjectID == j2) { jj = dd; break; } }
                            if(jj != null)
                            {
                                // A matching group is patched in place from its entry; it is not
                                // registered again and keeps its place in the list.
                                jj.LoadMod(items.Value);
                            }
                            else
                            {
                                // This branch is reached only when no held group matched j2.
                                if (sr.Exists("Groups"))
                                {
                                    // A new group is created and loaded before it is added to the
                                    // list and registered. As a result, it is not yet in
                                    // AllStaticObjects while its own LoadMod runs.
                                    jj = new clItemGroup();
                                    jj.LoadMod(items.Value);
                                    this.Groups.Add(jj);
                                    if (items.Value.Exists("StaticObjectID"))
                                    {
                                        // The entry's StaticObjectID is stored on the new group,
                                        // and the same id is used as the key in both registries.
                                        jj.clItemGroup_ObjectID = items.Value.ReadInt64("StaticObjectID");
                                        // The indexer assignment adds the key or replaces an
                                        // object already stored under it; it does not throw on a
                                        // duplicate id. Example: if id 7 was already registered,
                                        // both StaticObjects and AllStaticObjects now point at
                                        // this new group.
                                        ClassCreator.StaticObjects[jj.clItemGroup_ObjectID] = jj;
                                        ClassCreator.AllStaticObjects[jj.clItemGroup_ObjectID] = jj;
                                    }
                                }
                            }
                        }
                    }
                }
                // Legal is another single reference, resolved to a clItemLegal.
                if (sr.Exists("Legal"))
                {
                    fns = sr.ReadObject("Legal");
                    if (fns != null)
                    {
                        if (fns.Exists("ValueID"))
                        {
                            j = fns.ReadInt64("ValueID");
                            // A zero or unregistered ValueID leaves Legal unchanged.
                            if ((j != 0) && ClassCreator.AllStaticObjects.ContainsKey(j)) this.Legal = (clItemLegal)ClassCreator.AllStaticObjects[j];
                        }
                        else
                        {
                            // With no ValueID the current Legal object is patched in place and
                            // must be non-null.
                            Legal.LoadMod(fns);
                        }
                    }
                }
                
                // IngredientRarity uses the list merge pattern with clRarity entries keyed by
                // StaticObjectID.
                item = sr.ReadObject("IngredientRarity");
                if (item != null)
                {
                    foreach (KeyValuePair<string, ReadItem> items in item.Fields)
                    {
                        Int64 j2 = 0;
                        if (items.Value.Exists("StaticObjectID")) j2 = items.Value.ReadInt64("StaticObjectID");
                        if (j2 != 0)
                        {
                            clRarity jj = null;
                            // The first non-null clRarity whose Static_ObjectID equals j2 is the
                            // one patched.
                            foreach(var dd in this.IngredientRarity)
                            { if (dd != null && dd.Static_ObjectID == j2) { jj = dd; break; } }
                            if(jj != null)
                            {
                                jj.LoadMod(items.Value);
                            }
                            else
                            {
                                if (sr.Exists("IngredientRarity"))
                                {
                                    // New clRarity entries are loaded first, then appended and
                                    // registered under their StaticObjectID.
                                    jj = new clRarity();
                                    jj.LoadMod(items.Value);
                                    this.IngredientRarity.Add(jj);
                                    if (items.Value.Exists("StaticObjectID"))
                                    {
                                        jj.clRarity_ObjectID = items.Value.ReadInt64("StaticObjectID");
                                        // Registration overwrites any object already stored under
                                        // the same id in both registries.
                                        ClassCreator.StaticObjects[jj.clRarity_ObjectID] = jj;
                                        ClassCreator.AllStaticObjects[jj.clRarity_ObjectID] = jj;
                                    }
                                }
                            }
                        }
                    }
                }
                // Slot is a single reference resolved to a clEquipmentSlot.
                if (sr.Exists("Slot"))
                {
                    fns = sr.ReadObject("Slot");
                    if (fns != null)
                    {
                        if (fns.Exists("ValueID"))
                        {
                            j = fns.ReadInt64("ValueID");
                            // A zero or unregistered ValueID keeps the current Slot.
                            if ((j != 0) && ClassCreator.AllStaticObjects.ContainsKey(j)) this.Slot = (clEquipmentSlot)ClassCreator.AllStaticObjects[j];
                        }
                        else
                        {
                            // With no ValueID the current Slot is patched in place and must be
                            // non-null.
                            Slot.LoadMod(fns);
                        }
                    }
                }
                
                // StableIngredientProps uses the list merge pattern with clIngredientPropertyType
                // entries.
                item = sr.ReadObject("StableIngredientProps");
                if (item != null)
                {
                    foreach (KeyValuePair<string, ReadItem> items in item.Fields)
                    {
                        Int64 j2 = 0;
                        if (items.Value.Exists("StaticObjectID")) j2 = items.Value.ReadInt64("StaticObjectID");
                        if (j2 != 0)
                        {
                            clIngredientPropertyType jj = null;
                            // Existing entries are matched by Static_ObjectID; null slots are
                            // skipped.
                            foreach(var dd in this.StableIngredientProps)
                            { if (dd != null && dd.Static_ObjectID == j2) { jj = dd; break; } }
                            if(jj != null)
                            {
                                jj.LoadMod(items.Value);
                            }
                            else
                            {
                                if (sr.Exists("StableIngredientProps"))
                                {
                                    // An unmatched id produces a new clIngredientPropertyType,
                                    // which is loaded, appended and then registered.
                                    jj = new clIngredientPropertyType();
                                    jj.LoadMod(items.Value);
                                    this.StableIngredientProps.Add(jj);
                                    if (items.Value.Exists("StaticObjectID"))
                                    {
                                        jj.clIngredientPropertyType_ObjectID = items.Value.ReadInt64("StaticObjectID");
                                        // Registering under the same id as an earlier object
                                        // replaces that object in both registries.
                                        ClassCreator.StaticObjects[jj.clIngredientPropertyType_ObjectID] = jj;
                                        ClassCreator.AllStaticObjects[jj.clIngredientPropertyType_ObjectID] = jj;
                                    }
                                }
                            }
                        }
                    }
                }
                // Scalar fields from here on are assigned directly whenever their key exists; no
                // range check is made on the values read.
                if (sr.Exists("StorageSpace"))
                {
                    // StorageSpace is read as a single-precision float.
                    this.StorageSpace = sr.ReadSingle("StorageSpace");
                }
                if (sr.Exists("Price"))
                {
                    // Price, Durability, SpoilChance and EnergyCost are each read as Int32 and
                    // replace the current value outright.
                    this.Price = sr.ReadInt32("Price");
                }
                if (sr.Exists("Durability"))
                {
                    this.Durability = sr.ReadInt32("Durability");
                }
                if (sr.Exists("SpoilChance"))
                {
                    this.SpoilChance = sr.ReadInt32("SpoilChance");
                }
                if (sr.Exists("EnergyCost"))
                {
                    this.EnergyCost = sr.ReadInt32("EnergyCost");
                }
                
                // Biomes uses the list merge pattern with clBiomeType entries.
                item = sr.ReadObject("Biomes");
                if (item != null)
                {
                    foreach (KeyValuePair<string, ReadItem> items in item.Fields)
                    {
                        Int64 j2 = 0;
                        if (items.Value.Exists("StaticObjectID")) j2 = items.Value.ReadInt64("StaticObjectID");
                        if (j2 != 0)
                        {
                            clBiomeType jj = null;
                            // The first non-null biome with a matching Static_ObjectID is patched;
                            // with duplicate ids, later ones are left alone.
                            foreach(var dd in this.Biomes)
                            { if (dd != null && dd.Static_ObjectID == j2) { jj = dd; break; } }
                            if(jj != null)
                            {
                                jj.LoadMod(items.Value);
                            }
                            else
                            {
                                if (sr.Exists("Biomes"))
                                {
                                    // An unmatched biome is created, loaded from its entry,
                                    // appended and registered.
                                    jj = new clBiomeType();
                                    jj.LoadMod(items.Value);
                                    this.Biomes.Add(jj);
                                    if (items.Value.Exists("StaticObjectID"))
                                    {
                                        jj.clBiomeType_ObjectID = items.Value.ReadInt64("StaticObjectID");
                                        // The id becomes the key in both registries and overwrites
                                        // any earlier object under that key.
                                        ClassCreator.StaticObjects[jj.clBiomeType_ObjectID] = jj;
                                        ClassCreator.AllStaticObjects[jj.clBiomeType_ObjectID] = jj;
                                    }
                                }
                            }
                        }
                    }
                }
                // Locations uses the list merge pattern with clLocationType entries.
                item = sr.ReadObject("Locations");
                if (item != null)
                {
                    foreach (KeyValuePair<string, ReadItem> items in item.Fields)
                    {
                        Int64 j2 = 0;
                        if (items.Value.Exists("StaticObjectID")) j2 = items.Value.ReadInt64("StaticObjectID");
                        if (j2 != 0)
                        {
                            clLocationType jj = null;
                            // Locations are matched by Static_ObjectID, and null slots are
                            // skipped.
                            foreach(var dd in this.Locations)
                            { if (dd != null && dd.Static_ObjectID == j2) { jj = dd; break; } }
                            if(jj != null)
                            {
                                jj.LoadMod(items.Value);
                            }
                            else
                            {
                                if (sr.Exists("Locations"))
                                {
                                    // An unmatched location is created, loaded, appended and then
                                    // registered under its StaticObjectID.
                                    jj = new clLocationType();
                                    jj.LoadMod(items.Value);
                                    this.Locations.Add(jj);
                                    if (items.Value.Exists("StaticObjectID"))
                                    {
                                        jj.clLocationType_ObjectID = items.Value.ReadInt64("StaticObjectID");
                                        ClassCreator.StaticObjects[jj.clLocationType_ObjectID] = jj;
                                        ClassCreator.AllStaticObjects[jj.clLocationType_ObjectID] = jj;
                                    }
                                }
                            }
                        }
                    }
                }
                // BiomeGen and LocationGen are plain Int32 values that replace the current ones
                // when present.
                if (sr.Exists("BiomeGen"))
                {
                    this.BiomeGen = sr.ReadInt32("BiomeGen");
                }
                if (sr.Exists("LocationGen"))
                {
                    this.LocationGen = sr.ReadInt32("LocationGen");
                }
                
                // FaceParts uses the list merge pattern with clFacePart entries.
                item = sr.ReadObject("FaceParts");
                if (item != null)
                {
                    foreach (KeyValuePair<string, ReadItem> items in item.Fields)
                    {
                        Int64 j2 = 0;
                        if (items.Value.Exists("StaticObjectID")) j2 = items.Value.ReadInt64("StaticObjectID");
                        if (j2 != 0)
                        {
                            clFacePart jj = null;
                            // The first non-null face part whose Static_ObjectID equals j2 is
                            // reused.
                            foreach(var dd in this.FaceParts)
                            { if (dd != null && dd.Static_ObjectID == j2) { jj = dd; break; } }
                            if(jj != null)
                            {
                                jj.LoadMod(items.Value);
                            }
                            else
                            {
                                if (sr.Exists("FaceParts"))
                                {
                                    // An unmatched face part is created, loaded, appended and
                                    // registered under its StaticObjectID.
                                    jj = new clFacePart();
                                    jj.LoadMod(items.Value);
                                    this.FaceParts.Add(jj);
                                    if (items.Value.Exists("StaticObjectID"))
                                    {
                                        jj.clFacePart_ObjectID = items.Value.ReadInt64("StaticObjectID");
                                        ClassCreator.StaticObjects[jj.clFacePart_ObjectID] = jj;
                                        ClassCreator.AllStaticObjects[jj.clFacePart_ObjectID] = jj;
                                    }
                                }
                            }
                        }
                    }
                }
                // The three effect parameters are independent Int32 values; any subset of them may
                // be present.
                if (sr.Exists("EffectParam1"))
                {
                    this.EffectParam1 = sr.ReadInt32("EffectParam1");
                }
                if (sr.Exists("EffectParam2"))
                {
                    this.EffectParam2 = sr.ReadInt32("EffectParam2");
                }
                if (sr.Exists("EffectParam3"))
                {
                    this.EffectParam3 = sr.ReadInt32("EffectParam3");
                }
                // ID is overwritten from the mod whenever the key exists, as an Int64.
                if (sr.Exists("ID"))
                {
                    this.ID = sr.ReadInt64("ID");
                }
                
                // AbItems uses the list merge pattern with clAbilityItem entries.
                item = sr.ReadObject("AbItems");
                if (item != null)
                {
                    foreach (KeyValuePair<string, ReadItem> items in item.Fields)
                    {
                        Int64 j2 = 0;
                        if (items.Value.Exists("StaticObjectID")) j2 = items.Value.ReadInt64("StaticObjectID");
                        if (j2 != 0)
                        {
                            clAbilityItem jj = null;
                            // Ability items are matched by Static_ObjectID; null slots are
                            // skipped.
                            foreach(var dd in this.AbItems)
                            { if (dd != null && dd.Static_ObjectID == j2) { jj = dd; break; } }
                            if(jj != null)
                            {
                                jj.LoadMod(items.Value);
                            }
                            else
                            {
                                if (sr.Exists("AbItems"))
                                {
                                    // An unmatched ability item is created, loaded, appended and
                                    // registered in both registries.
                                    jj = new clAbilityItem();
                                    jj.LoadMod(items.Value);
                                    this.AbItems.Add(jj);
                                    if (items.Value.Exists("StaticObjectID"))
                                    {
                                        jj.clAbilityItem_ObjectID = items.Value.ReadInt64("StaticObjectID");
                                        ClassCreator.StaticObjects[jj.clAbilityItem_ObjectID] = jj;
                                        ClassCreator.AllStaticObjects[jj.clAbilityItem_ObjectID] = jj;
                                    }
                                }
                            }
                        }
                    }
                }
                // The Int64 stored under "Autor" goes into Autor_TagID and the one under "Name"
                // into Name_TagID; no text is read for either.
                if (sr.Exists("Autor"))
                {
                    this.Autor_TagID = sr.ReadInt64("Autor");
                }
                if (sr.Exists("Name"))
                {
                    this.Name_TagID = sr.ReadInt64("Name");
                }
                
                // Skill is a single reference resolved to a clSkillType.
                if (sr.Exists("Skill"))
                    {
                        fns = sr.ReadObject("Skill");
                        if (fns != null)
                        {
                            if (fns.Exists("ValueID"))
                            {
                                j = fns.ReadInt64("ValueID");
                                // A zero or unregistered ValueID keeps the current Skill.
                                if ((j != 0) && ClassCreator.AllStaticObjects.ContainsKey(j)) this.Skill = (clSkillType)ClassCreator.AllStaticObjects[j];
                            }
                            else
                            {
                                // With no ValueID the current Skill object is patched in place and
                                // must be non-null.
                                this.Skill.LoadMod(fns);
                            }
                        }
                    }
                    // Craft is a single reference resolved to a clCraftType.
                    if (sr.Exists("Craft"))
                    {
                        fns = sr.ReadObject("Craft");
                        if (fns != null)
                        {
                            if (fns.Exists("ValueID"))
                            {
                                j = fns.ReadInt64("ValueID");
                                if ((j != 0) && ClassCreator.AllStaticObjects.ContainsKey(j)) this.Craft = (clCraftType)ClassCreator.AllStaticObjects[j];
                            }
                            else
                            {
                                // With no ValueID the current Craft is patched in place and must
                                // be non-null.
                                Craft.LoadMod(fns);
                            }
                        }
                    }
                    // KnowledgeList is a list of clKnowledgeType entries, separate from the single
                    // Knowledge reference handled at the top of this method.
                    item = sr.ReadObject("KnowledgeList");
                    if (item != null)
                    {
                        foreach (KeyValuePair<string, ReadItem> items in item.Fields)
                        {
                            Int64 j2 = 0;
                            if (items.Value.Exists("StaticObjectID")) j2 = items.Value.ReadInt64("StaticObjectID");
                            if (j2 != 0)
                            {
                                clKnowledgeType jj = null;
                                // The first non-null knowledge entry whose Static_ObjectID equals
                                // j2 is patched.
                                foreach(var dd in this.KnowledgeList)
                                { if (dd != null && dd.Static_ObjectID == j2) { jj = dd; break; } }
                                if(jj != null)
                                {
                                    jj.LoadMod(items.Value);
                                }
                                else
                                {
                                    if (sr.Exists("KnowledgeList"))
                                    {
                                        // An unmatched knowledge entry is created, loaded,
                                        // appended and registered. Once registered, it can be
                                        // found by ValueID in any later lookup.
                                        jj = new clKnowledgeType();
                                        jj.LoadMod(items.Value);
                                        this.KnowledgeList.Add(jj);
                                        if (items.Value.Exists("StaticObjectID"))
                                        {
                                            jj.clKnowledgeType_ObjectID = items.Value.ReadInt64("StaticObjectID");
                                            ClassCreator.StaticObjects[jj.clKnowledgeType_ObjectID] = jj;
                                            ClassCreator.AllStaticObjects[jj.clKnowledgeType_ObjectID] = jj;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // NeedCraft is resolved to a clCraftType the same way as Craft, but it is
                    // stored in its own field.
                    if (sr.Exists("NeedCraft"))
                    {
                        fns = sr.ReadObject("NeedCraft");
                        if (fns != null)
                        {
                            if (fns.Exists("ValueID"))
                            {
                                j = fns.ReadInt64("ValueID");
                                if ((j != 0) && ClassCreator.AllStaticObjects.ContainsKey(j)) this.NeedCraft = (clCraftType)ClassCreator.AllStaticObjects[j];
                            }
                            else
                            {
                                // With no ValueID the current NeedCraft is patched in place and
                                // must be non-null.
                                NeedCraft.LoadMod(fns);
                            }
                        }
                    }
                    if (sr.Exists("Level"))
                    {
                        // Level is read as an Int32 when present.
                        this.Level = sr.ReadInt32("Level");
                    }
                    if (sr.Exists("IsFiction"))
                    {
                        // IsFiction is read as a Boolean and replaces the current flag only when
                        // the key exists.
                        this.IsFiction = sr.ReadBoolean("IsFiction");
                    }
        }

        /// <summary>
        /// Text entry point for the init pass. Like LoadMod(string), it does nothing when there is
        /// no root, no "clBookType" child, or an empty child object.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader r = new GStringReader(data))
            {
                if (r.RootObject != null)
                {
                    // Only the "clBookType" child of the root is passed on.
                    ReadItem rs = r.RootObject.ReadObject("clBookType");
                    try
                    {
                        if ((rs != null) && (rs.Fields != null) && (rs.Fields.Count > 0))
                        {
                            InitMod(rs);
                        }
                    }
                    catch (Exception ex) { throw ex; }
                    finally
                    {
                        // The parsed root is freed in finally whether InitMod succeeded or threw.
                        r.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Second pass over the same data. It rebinds single references by ValueID and calls
        /// InitMod on list entries this book already holds. It never patches a reference that lacks
        /// a ValueID, never creates or registers list entries, and never touches scalar fields.
        /// List entries that a mod adds are therefore reached here only if LoadMod has already
        /// added them.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            // j is shared by every reference section and is reassigned before each test.
            Int64 j = 0;
            ReadItem fns;
            ReadItem item;
            if (sr.Exists("Knowledge"))
            {
                fns = sr.ReadObject("Knowledge");
                if (fns != null)
                {
                    if (fns.Exists("ValueID"))
                    {
                        j = fns.ReadInt64("ValueID");
                        // Same resolution rule as in LoadMod: only a nonzero id already present in
                        // AllStaticObjects replaces Knowledge.
                        if ((j != 0) && ClassCreator.AllStaticObjects.ContainsKey(j)) this.Knowledge = (clKnowledgeType)ClassCreator.AllStaticObjects[j];
                    }
                }
            }
            if (sr.Exists("Rarity"))
            {
                fns = sr.ReadObject("Rarity");
                if (fns != null)
                {
                    if (fns.Exists("ValueID"))
                    {
                        j = fns.ReadInt64("ValueID");
                        // Rarity is rebound only for a nonzero, registered ValueID.
                        if ((j != 0) && ClassCreator.AllStaticObjects.ContainsKey(j)) this.Rarity = (clRarity)ClassCreator.AllStaticObjects[j];
                    }
                }
            }
            // Group entries whose StaticObjectID matches no held group are ignored here.
            item = sr.ReadObject("Groups");
            if (item != null)
            {
                foreach (KeyValuePair<string, ReadItem> items in item.Fields)
                {
                    Int64 j2 = 0;
                    if (items.Value.Exists("StaticObjectID")) j2 = items.Value.ReadInt64("StaticObjectID");
                    if (j2 != 0)
                    {
                        clItemGroup jj = null;
                        foreach (var dd in this.Groups)
                        { if (dd != null && dd.Static_ObjectID == j2) { jj = dd; break; } }
                        if (jj != null)
                        {
                            // The matching group receives InitMod, not LoadMod, so the pass
                            // carries down into it.
                            jj.InitMod(items.Value);
                        }
                    }
                }
            }
            if (sr.Exists("Legal"))
            {
                fns = sr.ReadObject("Legal");
                if (fns != null)
                {
                    if (fns.Exists("ValueID"))
                    {
                        j = fns.ReadInt64("ValueID");
                        // Legal is rebound only for a nonzero, registered ValueID.
                        if ((j != 0) && ClassCreator.AllStaticObjects.ContainsKey(j)) this.Legal = (clItemLegal)ClassCreator.AllStaticObjects[j];
                    }
                }
            }
            // IngredientRarity entries are forwarded to the first matching clRarity; unmatched ids
            // are dropped.
            item = sr.ReadObject("IngredientRarity");
            if (item != null)
            {
                foreach (KeyValuePair<string, ReadItem> items in item.Fields)
                {
                    Int64 j2 = 0;
                    if (items.Value.Exists("StaticObjectID")) j2 = items.Value.ReadInt64("StaticObjectID");
                    if (j2 != 0)
                    {
                        clRarity jj = null;
                        foreach (var dd in this.IngredientRarity)
                        { if (dd != null && dd.Static_ObjectID == j2) { jj = dd; break; } }
                        if (jj != null)
                        {
                            jj.InitMod(items.Value);
                        }
                    }
                }
            }
            if (sr.Exists("Slot"))
            {
                fns = sr.ReadObject("Slot");
                if (fns != null)
                {
                    if (fns.Exists("ValueID"))
                    {
                        j = fns.ReadInt64("ValueID");
                        // Slot is rebound only for a nonzero, registered ValueID.
                        if ((j != 0) && ClassCreator.AllStaticObjects.ContainsKey(j)) this.Slot = (clEquipmentSlot)ClassCreator.AllStaticObjects[j];
                    }
                }
            }
            // StableIngredientProps entries reach only property types already in the list.
            item = sr.ReadObject("StableIngredientProps");
            if (item != null)
            {
                foreach (KeyValuePair<string, ReadItem> items in item.Fields)
                {
                    Int64 j2 = 0;
                    if (items.Value.Exists("StaticObjectID")) j2 = items.Value.ReadInt64("StaticObjectID");
                    if (j2 != 0)
                    {
                        clIngredientPropertyType jj = null;
                        foreach (var dd in this.StableIngredientProps)
                        { if (dd != null && dd.Static_ObjectID == j2) { jj = dd; break; } }
                        if (jj != null)
                        {
                            jj.InitMod(items.Value);
                        }
                    }
                }
            }
            // Biomes entries with a zero or missing StaticObjectID are skipped, as in LoadMod.
            item = sr.ReadObject("Biomes");
            if (item != null)
            {
                foreach (KeyValuePair<string, ReadItem> items in item.Fields)
                {
                    Int64 j2 = 0;
                    if (items.Value.Exists("StaticObjectID")) j2 = items.Value.ReadInt64("StaticObjectID");
                    if (j2 != 0)
                    {
                        clBiomeType jj = null;
                        foreach (var dd in this.Biomes)
                        { if (dd != null && dd.Static_ObjectID == j2) { jj = dd; break; } }
                        if (jj != null)
                        {
                            jj.InitMod(items.Value);
                        }
                    }
                }
            }
            // Locations entries are forwarded to the first matching location; unmatched ids are
            // ignored.
            item = sr.ReadObject("Locations");
            if (item != null)
            {
                foreach (KeyValuePair<string, ReadItem> items in item.Fields)
                {
                    Int64 j2 = 0;
                    if (items.Value.Exists("StaticObjectID")) j2 = items.Value.ReadInt64("StaticObjectID");
                    if (j2 != 0)
                    {
                        clLocationType jj = null;
                        foreach (var dd in this.Locations)
                        { if (dd != null && dd.Static_ObjectID == j2) { jj = dd; break; } }
                        if (jj != null)
                        {
                            jj.InitMod(items.Value);
                        }
                    }
                }
            }
            // FaceParts entries reach only face parts already held.
            item = sr.ReadObject("FaceParts");
            if (item != null)
            {
                foreach (KeyValuePair<string, ReadItem> items in item.Fields)
                {
                    Int64 j2 = 0;
                    if (items.Value.Exists("StaticObjectID")) j2 = items.Value.ReadInt64("StaticObjectID");
                    if (j2 != 0)
                    {
                        clFacePart jj = null;
                        foreach (var dd in this.FaceParts)
                        { if (dd != null && dd.Static_ObjectID == j2) { jj = dd; break; } }
                        if (jj != null)
                        {
                            jj.InitMod(items.Value);
                        }
                    }
                }
            }
            // AbItems entries are forwarded to the first matching ability item; unmatched ids are
            // ignored.
            item = sr.ReadObject("AbItems");
            if (item != null)
            {
                foreach (KeyValuePair<string, ReadItem> items in item.Fields)
                {
                    Int64 j2 = 0;
                    if (items.Value.Exists("StaticObjectID")) j2 = items.Value.ReadInt64("StaticObjectID");
                    if (j2 != 0)
                    {
                        clAbilityItem jj = null;
                        foreach (var dd in this.AbItems)
                        { if (dd != null && dd.Static_ObjectID == j2) { jj = dd; break; } }
                        if (jj != null)
                        {
                            jj.InitMod(items.Value);
                        }
                    }
                }
            }
            if (sr.Exists("Skill"))
            {
                fns = sr.ReadObject("Skill");
                if (fns != null)
                {
                    if (fns.Exists("ValueID"))
                    {
                        j = fns.ReadInt64("ValueID");
                        // Skill is rebound only for a nonzero, registered ValueID.
                        if ((j != 0) && ClassCreator.AllStaticObjects.ContainsKey(j)) this.Skill = (clSkillType)ClassCreator.AllStaticObjects[j];
                    }
                }
            }
            if (sr.Exists("Craft"))
                {
                    fns = sr.ReadObject("Craft");
                    if (fns != null)
                    {
                        if (fns.Exists("ValueID"))
                        {
                            j = fns.ReadInt64("ValueID");
                            // Craft is rebound only for a nonzero, registered ValueID.
                            if ((j != 0) && ClassCreator.AllStaticObjects.ContainsKey(j)) this.Craft = (clCraftType)ClassCreator.AllStaticObjects[j];
                        }
                    }
                }
                // KnowledgeList entries are forwarded by StaticObjectID to knowledge entries
                // already in the list.
                item = sr.ReadObject("KnowledgeList");
                if (item != null)
                {
                    foreach (KeyValuePair<string, ReadItem> items in item.Fields)
                    {
                        Int64 j2 = 0;
                        if (items.Value.Exists("StaticObjectID")) j2 = items.Value.ReadInt64("StaticObjectID");
                        if (j2 != 0)
                        {
                            clKnowledgeType jj = null;
                            foreach (var dd in this.KnowledgeList)
                            { if (dd != null && dd.Static_ObjectID == j2) { jj = dd; break; } }
                            if (jj != null)
                            {
                                jj.InitMod(items.Value);
                            }
                        }
                    }
                }
                if (sr.Exists("NeedCraft"))
                {
                    fns = sr.ReadObject("NeedCraft");
                    if (fns != null)
                    {
                        if (fns.Exists("ValueID"))
                        {
                            j = fns.ReadInt64("ValueID");
                            // NeedCraft is rebound only for a nonzero, registered ValueID;
                            // otherwise it keeps its current value.
                            if ((j != 0) && ClassCreator.AllStaticObjects.ContainsKey(j)) this.NeedCraft = (clCraftType)ClassCreator.AllStaticObjects[j];
                        }
                    }
                }
        }

        /// <summary>
        /// Writes this book to text under tag_name. An empty string falls back to "clBookType",
        /// which matches the tag that LoadMod and InitMod look for. A null tag is not replaced,
        /// because null does not equal "".
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clBookType";
            using (GStringWriter w = new GStringWriter())
            {
                // The writer overload does the actual field output; this method only supplies the
                // writer and reads back its text.
                this.Serialize(w, tag_name);
                // The text is captured before the using block disposes the writer.
                return w.ToString();
            }
        }
        #endregion
    }
}
