/*
 * Rebuilds a clOrigin from a keyed ReadItem record as one part of a partial class. Deserialize
 * first resets every list and single-reference field, then reads the scalar fields directly. Each
 * referenced object is resolved in one of three ways: by static ObjectID from
 * ClassCreator.StaticObjects, from the hash cache reached through the reader's StringReader, or by
 * building a new instance and calling its own Deserialize on a sub-reader. The isStatic flag is
 * passed down into every nested Deserialize call. Entries of OriginNeeds and OriginRestrict
 * recurse into this same method.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace LogicEngine
{
    public partial class clOrigin : BaseObject, ISerializeBin
    {
        /// <summary>
        /// Fills this object from sr. When sr is null, only the reset lists and null references
        /// remain, and scalar fields such as ID, Possibility and the roll counts keep whatever
        /// values they held before the call. isStatic enables registration under StaticObjectID and
        /// is handed to every nested object read inline, so they can register themselves too.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Every collection is replaced and every single reference nulled before anything is
            // read. A reused object therefore carries nothing over, and a list whose sub-reader is
            // absent ends up empty rather than null, so callers can iterate it without a null
            // check.
            AbItems = new List<clAbilityItem>();
            Gender = null;
            OriginNeeds = new List<clOrigin>();
            OriginRestrict = new List<clOrigin>();
            Stats = new List<clStat>();
            Perks = new List<clPerk>();
            Skills = new List<clSkill>();
            Crafts = new List<clCraft>();
            AllowedLocations = new List<clLocationType>();
            NeedSublocation = null;
            NeedBiome = null;
            NewLocation = null;
            FaceParts = new List<clFacePartProbability>();
            Groups = new List<eOriginGroup>();
            RestrictedGroups = new List<eOriginGroup>();
            NeedGroups = new List<eOriginGroup>();
            Items = new List<clLoot>();
            Conditions = new List<clCondition>();
            MinStats = new List<clStat>();
            MaxStats = new List<clStat>();

            if (sr != null)
            {
                // Scratch values shared by all the blocks below. hashcode, staticID and
                // objectReader are overwritten for each entry or list, so none of them carries
                // meaning from one block into the next.
                Int32 hashcode = 0;
                Int64 staticID = 0;
                ReadItem objectReader = null;
                Int32 objectCount;
                string enumVal = "";
                // Registration needs both the key and isStatic. The first object registered under
                // an ID keeps the slot: a later origin with the same StaticObjectID is still read
                // in full but does not replace it. An ID of 0 is never registered.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    clOrigin_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clOrigin_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clOrigin_ObjectID)) ClassCreator.AllStaticObjects[clOrigin_ObjectID] = this;
                }
                // ID is read whether or not the object is static, and it is kept separate from
                // clOrigin_ObjectID set just above.
                ID = sr.ReadInt64("ID");

                // Each list is read from its own sub-reader holding a Count and indexed keys, for
                // example AbItems[0].ObjectID, AbItems[0].Hash and the inline object AbItems[0].
                // When the sub-reader is absent the list stays as the empty one created by the
                // reset.
                objectReader = sr.ReadObject("AbItems");
                if (objectReader != null)
                {
                    objectCount = objectReader.ReadInt32("Count");
                    // The list is built from an array of Count nulls so entries can be assigned by
                    // index. With Count 3 and only index 1 present, indexes 0 and 2 stay null. A
                    // negative Count makes the array creation throw OverflowException.
                    AbItems = new List<clAbilityItem>(new clAbilityItem[objectCount]);
                    for (Int32 ie = 0; ie < objectCount; ie++)
                    {
                        // A static reference wins over inline data: when ObjectID is present for
                        // an index, the Hash and inline keys for that index are not looked at at
                        // all.
                        if (objectReader.Exists("AbItems[" + ie + "].ObjectID"))
                        {
                            staticID = objectReader.ReadInt64("AbItems[" + ie + "].ObjectID");
                            // An ID of 0, or one missing from StaticObjects, leaves the slot null
                            // without an error. The cast throws InvalidCastException if the stored
                            // object is not a clAbilityItem.
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) AbItems[ie] = (clAbilityItem)ClassCreator.StaticObjects[staticID];
                        }
                        else if (objectReader.Exists("AbItems[" + ie + "]") || objectReader.Exists("AbItems[" + ie + "].Hash"))
                        {
                            hashcode = objectReader.ReadInt32("AbItems[" + ie + "].Hash");
                            // The cache is used only when the hash is nonzero and already known.
                            // For example, hash 517 seen earlier returns the earlier instance, and
                            // this entry's inline body is never read.
                            if (hashcode != 0 && objectReader.StringReader.Exists(hashcode))
                            {
                                // Reuse shares the object rather than copying it, so two slots or
                                // two owners can hold one instance, and changing it through one
                                // reference changes it for all.
                                AbItems[ie] = (clAbilityItem)objectReader.StringReader.Objects[hashcode];
                            }
                            else
                            {
                                // A new item is cached only after its own Deserialize returns, so
                                // later entries carrying the same hash reuse it. A hash of 0 is
                                // never cached, so each such entry gets its own separate instance.
                                AbItems[ie] = new clAbilityItem();
                                ReadItem tempRI = objectReader.ReadObject("AbItems[" + ie + "]");
                                AbItems[ie].Deserialize(tempRI, isStatic);
                                if (hashcode != 0) objectReader.StringReader.Objects[hashcode] = AbItems[ie];
                            }
                        }
                    }
                }
                // Display texts are stored as tag IDs, with separate tags for the female variants;
                // no text itself is read here.
                Name_TagID = sr.ReadInt64("Name");
                FemaleName_TagID = sr.ReadInt64("FemaleName");
                Text_TagID = sr.ReadInt64("Text");
                FemaleText_TagID = sr.ReadInt64("FemaleText");
                // Time falls back to Place when the value is absent or empty. TryParse sets its
                // out value to default(eOriginTime), which is also Place, when the text is not a
                // member name.
                eOriginTime tTime = eOriginTime.Place;
                enumVal = sr.ReadString("Time");
                if (!string.IsNullOrEmpty(enumVal)) Enum.TryParse<eOriginTime>(enumVal, out tTime);
                Time = tTime;
                // Possibility and FemalePossChange are read as plain integers; no range check or
                // clamping is done here.
                Possibility = sr.ReadInt32("Possibility");
                FemalePossChange = sr.ReadInt32("FemalePossChange");

                // Single references use the same three-way resolution as list entries, but with
                // keys directly on sr, such as Gender.ObjectID and Gender.Hash. If none of the
                // keys exist, Gender stays null from the reset.
                if (sr.Exists("Gender.ObjectID"))
                {
                    staticID = sr.ReadInt64("Gender.ObjectID");
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Gender = (clGender)ClassCreator.StaticObjects[staticID];
                }
                else if (sr.Exists("Gender") || sr.Exists("Gender.Hash"))
                {
                    hashcode = sr.ReadInt32("Gender.Hash");
                    if (hashcode != 0 && sr.StringReader.Exists(hashcode))
                    {
                        Gender = (clGender)sr.StringReader.Objects[hashcode];
                    }
                    else
                    {
                        // As with the plain list entries, Gender is put into the cache only after
                        // its body has been read.
                        Gender = new clGender();
                        ReadItem tempRI = sr.ReadObject("Gender");
                        Gender.Deserialize(tempRI, isStatic);
                        if (hashcode != 0) sr.StringReader.Objects[hashcode] = Gender;
                    }
                }
                // OriginNeeds and OriginRestrict hold other clOrigin objects. An inline entry
                // recurses into this same method, and the hash cache lets several origins share
                // one nested instance. An entry is cached before its body is read, so an origin
                // inside it that refers back to it gets the same instance.
                objectReader = sr.ReadObject("OriginNeeds");
                if (objectReader != null)
                {
                    objectCount = objectReader.ReadInt32("Count");
                    // Same Count-sized, null-filled list as the other blocks, so unresolved
                    // indexes keep a null entry.
                    OriginNeeds = new List<clOrigin>(new clOrigin[objectCount]);
                    for (Int32 ie = 0; ie < objectCount; ie++)
                    {
                        if (objectReader.Exists("OriginNeeds[" + ie + "].ObjectID"))
                        {
                            staticID = objectReader.ReadInt64("OriginNeeds[" + ie + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) OriginNeeds[ie] = (clOrigin)ClassCreator.StaticObjects[staticID];
                        }
                        else if (objectReader.Exists("OriginNeeds[" + ie + "]") || objectReader.Exists("OriginNeeds[" + ie + "].Hash"))
                        {
                            // Within this list, any later entry that carries the same hash
                            // resolves to the one clOrigin built for the first such entry.
                            hashcode = objectReader.ReadInt32("OriginNeeds[" + ie + "].Hash");
                            if (hashcode != 0 && objectReader.StringReader.Exists(hashcode))
                            {
                                OriginNeeds[ie] = (clOrigin)objectReader.StringReader.Objects[hashcode];
                            }
                            else
                            {
                                // The empty origin is placed in the list before its fields are
                                // read, so while the nested call runs, this slot already holds the
                                // instance that is being filled.
                                OriginNeeds[ie] = new clOrigin();
                                if (hashcode != 0) objectReader.StringReader.Objects[hashcode] = OriginNeeds[ie];
                                ReadItem tempRI = objectReader.ReadObject("OriginNeeds[" + ie + "]");
                                // The nested origin gets the same isStatic flag, so when it
                                // carries a StaticObjectID it can register itself in
                                // AllStaticObjects during this call.
                                OriginNeeds[ie].Deserialize(tempRI, isStatic);
                            }
                        }
                    }
                }
                // OriginRestrict repeats the OriginNeeds pattern exactly, including caching the
                // new origin before its body is read; only the key prefix and the target list
                // differ.
                objectReader = sr.ReadObject("OriginRestrict");
                if (objectReader != null)
                {
                    objectCount = objectReader.ReadInt32("Count");
                    OriginRestrict = new List<clOrigin>(new clOrigin[objectCount]);
                    for (Int32 ie = 0; ie < objectCount; ie++)
                    {
                        if (objectReader.Exists("OriginRestrict[" + ie + "].ObjectID"))
                        {
                            staticID = objectReader.ReadInt64("OriginRestrict[" + ie + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) OriginRestrict[ie] = (clOrigin)ClassCreator.StaticObjects[staticID];
                        }
                        else if (objectReader.Exists("OriginRestrict[" + ie + "]") || objectReader.Exists("OriginRestrict[" + ie + "].Hash"))
                        {
                            hashcode = objectReader.ReadInt32("OriginRestrict[" + ie + "].Hash");
                            if (hashcode != 0 && objectReader.StringReader.Exists(hashcode))
                            {
                                OriginRestrict[ie] = (clOrigin)objectReader.StringReader.Objects[hashcode];
                            }
                            else
                            {
                                OriginRestrict[ie] = new clOrigin();
                                if (hashcode != 0) objectReader.StringReader.Objects[hashcode] = OriginRestrict[ie];
                                ReadItem tempRI = objectReader.ReadObject("OriginRestrict[" + ie + "]");
                                OriginRestrict[ie].Deserialize(tempRI, isStatic);
                            }
                        }
                    }
                }
                // Stats follows the plain list pattern, with each new clStat cached only after its
                // body is read.
                objectReader = sr.ReadObject("Stats");
                if (objectReader != null)
                {
                    objectCount = objectReader.ReadInt32("Count");
                    Stats = new List<clStat>(new clStat[objectCount]);
                    for (Int32 ie = 0; ie < objectCount; ie++)
                    {
                        if (objectReader.Exists("Stats[" + ie + "].ObjectID"))
                        {
                            staticID = objectReader.ReadInt64("Stats[" + ie + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Stats[ie] = (clStat)ClassCreator.StaticObjects[staticID];
                        }
                        else if (objectReader.Exists("Stats[" + ie + "]") || objectReader.Exists("Stats[" + ie + "].Hash"))
                        {
                            hashcode = objectReader.ReadInt32("Stats[" + ie + "].Hash");
                            if (hashcode != 0 && objectReader.StringReader.Exists(hashcode))
                            {
                                Stats[ie] = (clStat)objectReader.StringReader.Objects[hashcode];
                            }
                            else
                            {
                                Stats[ie] = new clStat();
                                ReadItem tempRI = objectReader.ReadObject("Stats[" + ie + "]");
                                Stats[ie].Deserialize(tempRI, isStatic);
                                if (hashcode != 0) objectReader.StringReader.Objects[hashcode] = Stats[ie];
                            }
                        }
                    }
                }
                // Each list of grantable entries is paired with a Rolls and Chance value read as
                // plain integers. Nothing here relates them to the list length, so a roll count
                // larger than Count is kept exactly as read.
                StatRolls = sr.ReadInt32("StatRolls");
                StatChance = sr.ReadInt32("StatChance");
                // Perks uses the same indexed keys and three-way resolution, and its Rolls and
                // Chance pair is read right after it.
                objectReader = sr.ReadObject("Perks");
                if (objectReader != null)
                {
                    objectCount = objectReader.ReadInt32("Count");
                    Perks = new List<clPerk>(new clPerk[objectCount]);
                    for (Int32 ie = 0; ie < objectCount; ie++)
                    {
                        if (objectReader.Exists("Perks[" + ie + "].ObjectID"))
                        {
                            staticID = objectReader.ReadInt64("Perks[" + ie + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Perks[ie] = (clPerk)ClassCreator.StaticObjects[staticID];
                        }
                        else if (objectReader.Exists("Perks[" + ie + "]") || objectReader.Exists("Perks[" + ie + "].Hash"))
                        {
                            hashcode = objectReader.ReadInt32("Perks[" + ie + "].Hash");
                            if (hashcode != 0 && objectReader.StringReader.Exists(hashcode))
                            {
                                Perks[ie] = (clPerk)objectReader.StringReader.Objects[hashcode];
                            }
                            else
                            {
                                Perks[ie] = new clPerk();
                                ReadItem tempRI = objectReader.ReadObject("Perks[" + ie + "]");
                                Perks[ie].Deserialize(tempRI, isStatic);
                                if (hashcode != 0) objectReader.StringReader.Objects[hashcode] = Perks[ie];
                            }
                        }
                    }
                }
                PerkRolls = sr.ReadInt32("PerkRolls");
                PerkChance = sr.ReadInt32("PerkChance");
                // Skills follows the same pattern with clSkill entries, and SkillRolls and
                // SkillChance are read after the list.
                objectReader = sr.ReadObject("Skills");
                if (objectReader != null)
                {
                    objectCount = objectReader.ReadInt32("Count");
                    Skills = new List<clSkill>(new clSkill[objectCount]);
                    for (Int32 ie = 0; ie < objectCount; ie++)
                    {
                        if (objectReader.Exists("Skills[" + ie + "].ObjectID"))
                        {
                            staticID = objectReader.ReadInt64("Skills[" + ie + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Skills[ie] = (clSkill)ClassCreator.StaticObjects[staticID];
                        }
                        else if (objectReader.Exists("Skills[" + ie + "]") || objectReader.Exists("Skills[" + ie + "].Hash"))
                        {
                            hashcode = objectReader.ReadInt32("Skills[" + ie + "].Hash");
                            if (hashcode != 0 && objectReader.StringReader.Exists(hashcode))
                            {
                                Skills[ie] = (clSkill)objectReader.StringReader.Objects[hashcode];
                            }
                            else
                            {
                                Skills[ie] = new clSkill();
                                ReadItem tempRI = objectReader.ReadObject("Skills[" + ie + "]");
                                Skills[ie].Deserialize(tempRI, isStatic);
                                if (hashcode != 0) objectReader.StringReader.Objects[hashcode] = Skills[ie];
                            }
                        }
                    }
                }
                SkillRolls = sr.ReadInt32("SkillRolls");
                SkillChance = sr.ReadInt32("SkillChance");
                // Crafts follows the same pattern with clCraft entries, and CraftRolls and
                // CraftChance are read after the list.
                objectReader = sr.ReadObject("Crafts");
                if (objectReader != null)
                {
                    objectCount = objectReader.ReadInt32("Count");
                    Crafts = new List<clCraft>(new clCraft[objectCount]);
                    for (Int32 ie = 0; ie < objectCount; ie++)
                    {
                        if (objectReader.Exists("Crafts[" + ie + "].ObjectID"))
                        {
                            staticID = objectReader.ReadInt64("Crafts[" + ie + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Crafts[ie] = (clCraft)ClassCreator.StaticObjects[staticID];
                        }
                        else if (objectReader.Exists("Crafts[" + ie + "]") || objectReader.Exists("Crafts[" + ie + "].Hash"))
                        {
                            hashcode = objectReader.ReadInt32("Crafts[" + ie + "].Hash");
                            if (hashcode != 0 && objectReader.StringReader.Exists(hashcode))
                            {
                                Crafts[ie] = (clCraft)objectReader.StringReader.Objects[hashcode];
                            }
                            else
                            {
                                Crafts[ie] = new clCraft();
                                ReadItem tempRI = objectReader.ReadObject("Crafts[" + ie + "]");
                                Crafts[ie].Deserialize(tempRI, isStatic);
                                if (hashcode != 0) objectReader.StringReader.Objects[hashcode] = Crafts[ie];
                            }
                        }
                    }
                }
                CraftRolls = sr.ReadInt32("CraftRolls");
                CraftChance = sr.ReadInt32("CraftChance");
                // AllowedLocations holds clLocationType entries, the same type that fills
                // NeedSublocation and NewLocation below.
                objectReader = sr.ReadObject("AllowedLocations");
                if (objectReader != null)
                {
                    objectCount = objectReader.ReadInt32("Count");
                    AllowedLocations = new List<clLocationType>(new clLocationType[objectCount]);
                    for (Int32 ie = 0; ie < objectCount; ie++)
                    {
                        if (objectReader.Exists("AllowedLocations[" + ie + "].ObjectID"))
                        {
                            staticID = objectReader.ReadInt64("AllowedLocations[" + ie + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) AllowedLocations[ie] = (clLocationType)ClassCreator.StaticObjects[staticID];
                        }
                        else if (objectReader.Exists("AllowedLocations[" + ie + "]") || objectReader.Exists("AllowedLocations[" + ie + "].Hash"))
                        {
                            hashcode = objectReader.ReadInt32("AllowedLocations[" + ie + "].Hash");
                            if (hashcode != 0 && objectReader.StringReader.Exists(hashcode))
                            {
                                AllowedLocations[ie] = (clLocationType)objectReader.StringReader.Objects[hashcode];
                            }
                            else
                            {
                                AllowedLocations[ie] = new clLocationType();
                                ReadItem tempRI = objectReader.ReadObject("AllowedLocations[" + ie + "]");
                                AllowedLocations[ie].Deserialize(tempRI, isStatic);
                                if (hashcode != 0) objectReader.StringReader.Objects[hashcode] = AllowedLocations[ie];
                            }
                        }
                    }
                }
                // NeedSublocation, NeedBiome and NewLocation are optional single references. Each
                // stays null from the reset when none of its keys is present, or when its static
                // ID is 0 or unknown.
                if (sr.Exists("NeedSublocation.ObjectID"))
                {
                    staticID = sr.ReadInt64("NeedSublocation.ObjectID");
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) NeedSublocation = (clLocationType)ClassCreator.StaticObjects[staticID];
                }
                else if (sr.Exists("NeedSublocation") || sr.Exists("NeedSublocation.Hash"))
                {
                    hashcode = sr.ReadInt32("NeedSublocation.Hash");
                    if (hashcode != 0 && sr.StringReader.Exists(hashcode))
                    {
                        NeedSublocation = (clLocationType)sr.StringReader.Objects[hashcode];
                    }
                    else
                    {
                        NeedSublocation = new clLocationType();
                        ReadItem tempRI = sr.ReadObject("NeedSublocation");
                        NeedSublocation.Deserialize(tempRI, isStatic);
                        if (hashcode != 0) sr.StringReader.Objects[hashcode] = NeedSublocation;
                    }
                }
                if (sr.Exists("NeedBiome.ObjectID"))
                {
                    staticID = sr.ReadInt64("NeedBiome.ObjectID");
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) NeedBiome = (clBiomeType)ClassCreator.StaticObjects[staticID];
                }
                else if (sr.Exists("NeedBiome") || sr.Exists("NeedBiome.Hash"))
                {
                    hashcode = sr.ReadInt32("NeedBiome.Hash");
                    if (hashcode != 0 && sr.StringReader.Exists(hashcode))
                    {
                        NeedBiome = (clBiomeType)sr.StringReader.Objects[hashcode];
                    }
                    else
                    {
                        // NeedBiome is the only single reference of type clBiomeType; its cache
                        // lookup and cast follow the Gender pattern.
                        NeedBiome = new clBiomeType();
                        ReadItem tempRI = sr.ReadObject("NeedBiome");
                        NeedBiome.Deserialize(tempRI, isStatic);
                        if (hashcode != 0) sr.StringReader.Objects[hashcode] = NeedBiome;
                    }
                }
                if (sr.Exists("NewLocation.ObjectID"))
                {
                    staticID = sr.ReadInt64("NewLocation.ObjectID");
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) NewLocation = (clLocationType)ClassCreator.StaticObjects[staticID];
                }
                else if (sr.Exists("NewLocation") || sr.Exists("NewLocation.Hash"))
                {
                    hashcode = sr.ReadInt32("NewLocation.Hash");
                    if (hashcode != 0 && sr.StringReader.Exists(hashcode))
                    {
                        NewLocation = (clLocationType)sr.StringReader.Objects[hashcode];
                    }
                    else
                    {
                        NewLocation = new clLocationType();
                        ReadItem tempRI = sr.ReadObject("NewLocation");
                        NewLocation.Deserialize(tempRI, isStatic);
                        if (hashcode != 0) sr.StringReader.Objects[hashcode] = NewLocation;
                    }
                }
                // Only an absent or empty string keeps Hidden. A non-empty string that names no
                // eVisibility member makes TryParse write default(eVisibility) instead.
                eVisibility tTalentState = eVisibility.Hidden;
                enumVal = sr.ReadString("TalentState");
                if (!string.IsNullOrEmpty(enumVal)) Enum.TryParse<eVisibility>(enumVal, out tTalentState);
                TalentState = tTalentState;
                // Both booleans are stored directly as read; no check here ties TalentRevealed to
                // TalentState.
                TalentRevealed = sr.ReadBoolean("TalentRevealed");
                Proceed = sr.ReadBoolean("Proceed");
                // FaceParts follows the plain list pattern with clFacePartProbability entries,
                // cached after their bodies are read.
                objectReader = sr.ReadObject("FaceParts");
                if (objectReader != null)
                {
                    objectCount = objectReader.ReadInt32("Count");
                    FaceParts = new List<clFacePartProbability>(new clFacePartProbability[objectCount]);
                    for (Int32 ie = 0; ie < objectCount; ie++)
                    {
                        if (objectReader.Exists("FaceParts[" + ie + "].ObjectID"))
                        {
                            staticID = objectReader.ReadInt64("FaceParts[" + ie + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) FaceParts[ie] = (clFacePartProbability)ClassCreator.StaticObjects[staticID];
                        }
                        else if (objectReader.Exists("FaceParts[" + ie + "]") || objectReader.Exists("FaceParts[" + ie + "].Hash"))
                        {
                            hashcode = objectReader.ReadInt32("FaceParts[" + ie + "].Hash");
                            if (hashcode != 0 && objectReader.StringReader.Exists(hashcode))
                            {
                                FaceParts[ie] = (clFacePartProbability)objectReader.StringReader.Objects[hashcode];
                            }
                            else
                            {
                                FaceParts[ie] = new clFacePartProbability();
                                ReadItem tempRI = objectReader.ReadObject("FaceParts[" + ie + "]");
                                FaceParts[ie].Deserialize(tempRI, isStatic);
                                if (hashcode != 0) objectReader.StringReader.Objects[hashcode] = FaceParts[ie];
                            }
                        }
                    }
                }
                // Enum lists store each entry by name under a bare indexed key such as Groups[1],
                // with no ObjectID or Hash because values need no shared identity. Every slot is
                // overwritten in the loop, defaulting to None when its string is absent or empty;
                // a non-empty name that TryParse cannot match yields default(eOriginGroup).
                objectReader = sr.ReadObject("Groups");
                if (objectReader != null)
                {
                    objectCount = objectReader.ReadInt32("Count");
                    Groups = new List<eOriginGroup>(new eOriginGroup[objectCount]);
                    for (Int32 ie = 0; ie < objectCount; ie++)
                    {
                        eOriginGroup tGroups = eOriginGroup.None; ;
                        enumVal = objectReader.ReadString("Groups[" + ie + "]");
                        if (!string.IsNullOrEmpty(enumVal)) Enum.TryParse<eOriginGroup>(enumVal, out tGroups);
                        Groups[ie] = tGroups;
                    }
                }
                // RestrictedGroups is read exactly like Groups. Nothing here compares the group
                // lists, so one group name can appear in several of them at once.
                objectReader = sr.ReadObject("RestrictedGroups");
                if (objectReader != null)
                {
                    objectCount = objectReader.ReadInt32("Count");
                    RestrictedGroups = new List<eOriginGroup>(new eOriginGroup[objectCount]);
                    for (Int32 ie = 0; ie < objectCount; ie++)
                    {
                        eOriginGroup tRestrictedGroups = eOriginGroup.None; ;
                        enumVal = objectReader.ReadString("RestrictedGroups[" + ie + "]");
                        if (!string.IsNullOrEmpty(enumVal)) Enum.TryParse<eOriginGroup>(enumVal, out tRestrictedGroups);
                        RestrictedGroups[ie] = tRestrictedGroups;
                    }
                }
                // NeedGroups is read exactly like Groups and RestrictedGroups, with None for an
                // empty or absent entry.
                objectReader = sr.ReadObject("NeedGroups");
                if (objectReader != null)
                {
                    objectCount = objectReader.ReadInt32("Count");
                    NeedGroups = new List<eOriginGroup>(new eOriginGroup[objectCount]);
                    for (Int32 ie = 0; ie < objectCount; ie++)
                    {
                        eOriginGroup tNeedGroups = eOriginGroup.None; ;
                        enumVal = objectReader.ReadString("NeedGroups[" + ie + "]");
                        if (!string.IsNullOrEmpty(enumVal)) Enum.TryParse<eOriginGroup>(enumVal, out tNeedGroups);
                        NeedGroups[ie] = tNeedGroups;
                    }
                }
                // Here the Rolls and Chance pair is read before its list, unlike the earlier
                // lists, where the pair follows the list.
                ItemRolls = sr.ReadInt32("ItemRolls");
                ItemChance = sr.ReadInt32("ItemChance");
                // Items holds clLoot entries using the plain list pattern, with new entries cached
                // after their bodies are read.
                objectReader = sr.ReadObject("Items");
                if (objectReader != null)
                {
                    objectCount = objectReader.ReadInt32("Count");
                    Items = new List<clLoot>(new clLoot[objectCount]);
                    for (Int32 ie = 0; ie < objectCount; ie++)
                    {
                        if (objectReader.Exists("Items[" + ie + "].ObjectID"))
                        {
                            staticID = objectReader.ReadInt64("Items[" + ie + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Items[ie] = (clLoot)ClassCreator.StaticObjects[staticID];
                        }
                        else if (objectReader.Exists("Items[" + ie + "]") || objectReader.Exists("Items[" + ie + "].Hash"))
                        {
                            hashcode = objectReader.ReadInt32("Items[" + ie + "].Hash");
                            if (hashcode != 0 && objectReader.StringReader.Exists(hashcode))
                            {
                                Items[ie] = (clLoot)objectReader.StringReader.Objects[hashcode];
                            }
                            else
                            {
                                Items[ie] = new clLoot();
                                ReadItem tempRI = objectReader.ReadObject("Items[" + ie + "]");
                                Items[ie].Deserialize(tempRI, isStatic);
                                if (hashcode != 0) objectReader.StringReader.Objects[hashcode] = Items[ie];
                            }
                        }
                    }
                }
                // MoodChange is a plain integer; no bounds are applied here.
                MoodChange = sr.ReadInt32("MoodChange");
                // Conditions follows the plain list pattern with clCondition entries, and
                // ConditionRolls and ConditionChance are read after it.
                objectReader = sr.ReadObject("Conditions");
                if (objectReader != null)
                {
                    objectCount = objectReader.ReadInt32("Count");
                    Conditions = new List<clCondition>(new clCondition[objectCount]);
                    for (Int32 ie = 0; ie < objectCount; ie++)
                    {
                        if (objectReader.Exists("Conditions[" + ie + "].ObjectID"))
                        {
                            staticID = objectReader.ReadInt64("Conditions[" + ie + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Conditions[ie] = (clCondition)ClassCreator.StaticObjects[staticID];
                        }
                        else if (objectReader.Exists("Conditions[" + ie + "]") || objectReader.Exists("Conditions[" + ie + "].Hash"))
                        {
                            hashcode = objectReader.ReadInt32("Conditions[" + ie + "].Hash");
                            if (hashcode != 0 && objectReader.StringReader.Exists(hashcode))
                            {
                                Conditions[ie] = (clCondition)objectReader.StringReader.Objects[hashcode];
                            }
                            else
                            {
                                Conditions[ie] = new clCondition();
                                ReadItem tempRI = objectReader.ReadObject("Conditions[" + ie + "]");
                                Conditions[ie].Deserialize(tempRI, isStatic);
                                if (hashcode != 0) objectReader.StringReader.Objects[hashcode] = Conditions[ie];
                            }
                        }
                    }
                }
                ConditionRolls = sr.ReadInt32("ConditionRolls");
                ConditionChance = sr.ReadInt32("ConditionChance");
                // MinStats and MaxStats hold clStat entries like Stats. Nothing here checks that
                // they line up with each other or with Stats, by count or by order.
                objectReader = sr.ReadObject("MinStats");
                if (objectReader != null)
                {
                    objectCount = objectReader.ReadInt32("Count");
                    MinStats = new List<clStat>(new clStat[objectCount]);
                    for (Int32 ie = 0; ie < objectCount; ie++)
                    {
                        if (objectReader.Exists("MinStats[" + ie + "].ObjectID"))
                        {
                            staticID = objectReader.ReadInt64("MinStats[" + ie + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) MinStats[ie] = (clStat)ClassCreator.StaticObjects[staticID];
                        }
                        else if (objectReader.Exists("MinStats[" + ie + "]") || objectReader.Exists("MinStats[" + ie + "].Hash"))
                        {
                            hashcode = objectReader.ReadInt32("MinStats[" + ie + "].Hash");
                            if (hashcode != 0 && objectReader.StringReader.Exists(hashcode))
                            {
                                MinStats[ie] = (clStat)objectReader.StringReader.Objects[hashcode];
                            }
                            else
                            {
                                MinStats[ie] = new clStat();
                                ReadItem tempRI = objectReader.ReadObject("MinStats[" + ie + "]");
                                MinStats[ie].Deserialize(tempRI, isStatic);
                                if (hashcode != 0) objectReader.StringReader.Objects[hashcode] = MinStats[ie];
                            }
                        }
                    }
                }
                // MaxStats is the last block read. Once it finishes, every list is either the
                // empty one from the reset or a Count-sized list that may hold null slots.
                objectReader = sr.ReadObject("MaxStats");
                if (objectReader != null)
                {
                    objectCount = objectReader.ReadInt32("Count");
                    MaxStats = new List<clStat>(new clStat[objectCount]);
                    for (Int32 ie = 0; ie < objectCount; ie++)
                    {
                        if (objectReader.Exists("MaxStats[" + ie + "].ObjectID"))
                        {
                            staticID = objectReader.ReadInt64("MaxStats[" + ie + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) MaxStats[ie] = (clStat)ClassCreator.StaticObjects[staticID];
                        }
                        else if (objectReader.Exists("MaxStats[" + ie + "]") || objectReader.Exists("MaxStats[" + ie + "].Hash"))
                        {
                            hashcode = objectReader.ReadInt32("MaxStats[" + ie + "].Hash");
                            if (hashcode != 0 && objectReader.StringReader.Exists(hashcode))
                            {
                                MaxStats[ie] = (clStat)objectReader.StringReader.Objects[hashcode];
                            }
                            else
                            {
                                MaxStats[ie] = new clStat();
                                ReadItem tempRI = objectReader.ReadObject("MaxStats[" + ie + "]");
                                MaxStats[ie].Deserialize(tempRI, isStatic);
                                if (hashcode != 0) objectReader.StringReader.Objects[hashcode] = MaxStats[ie];
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Signature for a routine that reads one clOrigin field from a GBufferReader into the
        /// given object.
        /// </summary>
        private delegate void DReadclOriginField(GBufferReader br, clOrigin obj);
    }
}
