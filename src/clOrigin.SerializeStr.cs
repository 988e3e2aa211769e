/*
 * Writes a clOrigin and everything it references into a GStringWriter as named fields and nested
 * objects, and reads one back from a string. Serialize emits scalar fields directly. Each list or
 * single reference is written either as an ObjectID or as a Hash plus, the first time that hash is
 * met, the referenced object's own Serialize output under an indexed tag. The writer's ObjSet is
 * shared by every nested call, so an object reached twice in one pass has its body written once.
 * Deserialize only fills a new instance when the stored ClassID equals the constant Serialize
 * writes.
 */
using System;

namespace LogicEngine
{
    public partial class clOrigin : BaseObject, ISerializeBin
    {
		/// <summary>
		/// Writes this origin as one object named tag_name. Nested objects are written into the
		/// same writer, so all of them share its ObjSet while the pass runs.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
        {
            // An empty tag falls back to the class name. Nested calls below always pass an indexed
            // tag such as "Stats[3]", so sibling bodies get distinct names.
            if (tag_name == "") tag_name = "clOrigin";
            // A fresh writer starts with its own ObjSet, so duplicate detection begins from
            // nothing for that writer.
            if (sw == null)
                sw = new GStringWriter();
            // Opens the block that the WriteEndObject(tag_name) at the end of the method closes;
            // every field written in between belongs to this origin.
            sw.WriteObject(tag_name);
            // Deserialize compares this value against the same literal and reads no fields when
            // they differ, so the two literals must stay equal.
            sw.WriteField("ClassID", (long)4792503388979565018);
            sw.WriteField("ID", ID);
            // A null list writes nothing at all, while an empty list still writes the block with
            // Count 0, so a reader can tell the two apart by whether the block exists.
            if (AbItems != null)
            {
            	sw.WriteObject("AbItems");
                // Count is the list length including null slots, so it can exceed the number of
                // element fields written.
                sw.WriteField("Count", AbItems.Count);
            	for (int i = 0; i < AbItems.Count; i++)
            	{
            		// Null entries write no field, leaving a gap in the indices. For example, with
            		// Count 3 and AbItems[1] null, only AbItems[0].* and AbItems[2].* appear.
            		if (AbItems[i] != null)
            		{
                        // A nonzero ObjectID is written as a bare reference and the element's body
                        // is not serialized here.
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
                        }
                        else
                        {
                            // Without an ObjectID the element is identified by its GetHashCode
                            // value. That Hash field is written every time the element is met,
                            // even when its body is not.
                            sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
                            // The body is written only for a hash not yet in ObjSet. If the same
                            // item sits at AbItems[0] and AbItems[4], index 0 gets Hash plus body
                            // and index 4 gets only the Hash field.
                            if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                // The nested Serialize writes into the same writer, so its own
                                // references are checked against and added to the same ObjSet.
                                AbItems[i].Serialize(sw, "AbItems[" + i + "]");
                                sw.ObjSet.Add(AbItems[i].GetHashCode());
                            }
                        }
                	}
                }
            	sw.WriteEndObject("AbItems");
            }
            // The four text fields are stored from their _TagID members under the shorter names
            // Name, FemaleName, Text and FemaleText.
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("FemaleName", FemaleName_TagID);
            sw.WriteField("Text", Text_TagID);
            sw.WriteField("FemaleText", FemaleText_TagID);
            // Place is the value left out of the output. A reader has to treat a missing Time
            // field as Place, and changing which value is skipped changes how older saves read.
            if (Time != eOriginTime.Place)
                sw.WriteField("Time", Time.ToString());
            sw.WriteField("Possibility", Possibility);
            sw.WriteField("FemalePossChange", FemalePossChange);            if (Gender != null)
            {
                // A single reference follows the same ObjectID-or-Hash rule as list entries, but
                // without a wrapping object or Count. Its fields sit directly in this origin as
                // Gender.ObjectID or Gender.Hash, and a null Gender writes neither.
                if (Gender.clGender_ObjectID != 0)
                {
                    sw.WriteField("Gender.ObjectID", Gender.clGender_ObjectID);
                }
                else
                {
                    sw.WriteField("Gender.Hash", Gender.GetHashCode());
                    if (!sw.ObjSet.Contains(Gender.GetHashCode()))
                    {
                        Gender.Serialize(sw, "Gender");
                        sw.ObjSet.Add(Gender.GetHashCode());
                    }
                }
            }
            // OriginNeeds holds other clOrigin objects, so writing an entry re-enters this same
            // method for that origin.
            if (OriginNeeds != null)
            {
            	sw.WriteObject("OriginNeeds");
                sw.WriteField("Count", OriginNeeds.Count);
            	for (int i = 0; i < OriginNeeds.Count; i++)
            	{
            		if (OriginNeeds[i] != null)
            		{
                        if (OriginNeeds[i].clOrigin_ObjectID != 0)
                        {
                            sw.WriteField("OriginNeeds[" + i + "].ObjectID", OriginNeeds[i].clOrigin_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("OriginNeeds[" + i + "].Hash", OriginNeeds[i].GetHashCode());
                            if (!sw.ObjSet.Contains(OriginNeeds[i].GetHashCode()))
                            {
                                // Here the hash is added before the nested call. A chain of
                                // origins that loops back meets an already marked hash and writes
                                // only the Hash field, so the recursion ends.
                                sw.ObjSet.Add(OriginNeeds[i].GetHashCode());
                                OriginNeeds[i].Serialize(sw, "OriginNeeds[" + i + "]");
                            }
                        }
                	}
                }
            	sw.WriteEndObject("OriginNeeds");
            }
            if (OriginRestrict != null)
            {
            	sw.WriteObject("OriginRestrict");
                sw.WriteField("Count", OriginRestrict.Count);
            	for (int i = 0; i < OriginRestrict.Count; i++)
            	{
            		if (OriginRestrict[i] != null)
            		{
                        if (OriginRestrict[i].clOrigin_ObjectID != 0)
                        {
                            sw.WriteField("OriginRestrict[" + i + "].ObjectID", OriginRestrict[i].clOrigin_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("OriginRestrict[" + i + "].Hash", OriginRestrict[i].GetHashCode());
                            if (!sw.ObjSet.Contains(OriginRestrict[i].GetHashCode()))
                            {
                                // Same mark-then-write order as OriginNeeds, for the same reason:
                                // restricted origins may lead back to an origin already being
                                // written.
                                sw.ObjSet.Add(OriginRestrict[i].GetHashCode());
                                OriginRestrict[i].Serialize(sw, "OriginRestrict[" + i + "]");
                            }
                        }
                	}
                }
            	sw.WriteEndObject("OriginRestrict");
            }
            // Stats, MinStats and MaxStats all hold clStat objects and share ObjSet. If one stat
            // with ObjectID 0 is in both Stats[0] and MinStats[2], Stats[0] gets Hash plus body
            // and MinStats[2] gets only MinStats[2].Hash.
            if (Stats != null)
            {
            	sw.WriteObject("Stats");
                sw.WriteField("Count", Stats.Count);
            	for (int i = 0; i < Stats.Count; i++)
            	{
            		if (Stats[i] != null)
            		{
                        if (Stats[i].clStat_ObjectID != 0)
                        {
                            sw.WriteField("Stats[" + i + "].ObjectID", Stats[i].clStat_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Stats[" + i + "].Hash", Stats[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Stats[i].GetHashCode()))
                            {
                                Stats[i].Serialize(sw, "Stats[" + i + "]");
                                sw.ObjSet.Add(Stats[i].GetHashCode());
                            }
                        }
                	}
                }
            	sw.WriteEndObject("Stats");
            }
            // Each Rolls/Chance pair is written whether or not the list it follows is null.
            sw.WriteField("StatRolls", StatRolls);
            sw.WriteField("StatChance", StatChance);
            if (Perks != null)
            {
            	sw.WriteObject("Perks");
                sw.WriteField("Count", Perks.Count);
            	for (int i = 0; i < Perks.Count; i++)
            	{
            		if (Perks[i] != null)
            		{
                        if (Perks[i].clPerk_ObjectID != 0)
                        {
                            sw.WriteField("Perks[" + i + "].ObjectID", Perks[i].clPerk_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Perks[" + i + "].Hash", Perks[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Perks[i].GetHashCode()))
                            {
                                Perks[i].Serialize(sw, "Perks[" + i + "]");
                                sw.ObjSet.Add(Perks[i].GetHashCode());
                            }
                        }
                	}
                }
            	sw.WriteEndObject("Perks");
            }
            sw.WriteField("PerkRolls", PerkRolls);
            sw.WriteField("PerkChance", PerkChance);
            if (Skills != null)
            {
            	sw.WriteObject("Skills");
                sw.WriteField("Count", Skills.Count);
            	for (int i = 0; i < Skills.Count; i++)
            	{
            		if (Skills[i] != null)
            		{
                        if (Skills[i].clSkill_ObjectID != 0)
                        {
                            sw.WriteField("Skills[" + i + "].ObjectID", Skills[i].clSkill_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Skills[" + i + "].Hash", Skills[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Skills[i].GetHashCode()))
                            {
                                Skills[i].Serialize(sw, "Skills[" + i + "]");
                                sw.ObjSet.Add(Skills[i].GetHashCode());
                            }
                        }
                	}
                }
            	sw.WriteEndObject("Skills");
            }
            sw.WriteField("SkillRolls", SkillRolls);
            sw.WriteField("SkillChance", SkillChance);
            if (Crafts != null)
            {
            	sw.WriteObject("Crafts");
                sw.WriteField("Count", Crafts.Count);
            	for (int i = 0; i < Crafts.Count; i++)
            	{
            		if (Crafts[i] != null)
            		{
                        if (Crafts[i].clCraft_ObjectID != 0)
                        {
                            sw.WriteField("Crafts[" + i + "].ObjectID", Crafts[i].clCraft_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Crafts[" + i + "].Hash", Crafts[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Crafts[i].GetHashCode()))
                            {
                                Crafts[i].Serialize(sw, "Crafts[" + i + "]");
                                sw.ObjSet.Add(Crafts[i].GetHashCode());
                            }
                        }
                	}
                }
            	sw.WriteEndObject("Crafts");
            }
            sw.WriteField("CraftRolls", CraftRolls);
            sw.WriteField("CraftChance", CraftChance);
            if (AllowedLocations != null)
            {
            	sw.WriteObject("AllowedLocations");
                sw.WriteField("Count", AllowedLocations.Count);
            	for (int i = 0; i < AllowedLocations.Count; i++)
            	{
            		if (AllowedLocations[i] != null)
            		{
                        if (AllowedLocations[i].clLocationType_ObjectID != 0)
                        {
                            sw.WriteField("AllowedLocations[" + i + "].ObjectID", AllowedLocations[i].clLocationType_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("AllowedLocations[" + i + "].Hash", AllowedLocations[i].GetHashCode());
                            if (!sw.ObjSet.Contains(AllowedLocations[i].GetHashCode()))
                            {
                                AllowedLocations[i].Serialize(sw, "AllowedLocations[" + i + "]");
                                sw.ObjSet.Add(AllowedLocations[i].GetHashCode());
                            }
                        }
                	}
                }
            	sw.WriteEndObject("AllowedLocations");
            }            if (NeedSublocation != null)
            {
                // NeedSublocation, NeedBiome and NewLocation are single references written like
                // Gender. NeedSublocation and NewLocation are clLocationType, so they share hashes
                // with AllowedLocations entries in ObjSet.
                if (NeedSublocation.clLocationType_ObjectID != 0)
                {
                    sw.WriteField("NeedSublocation.ObjectID", NeedSublocation.clLocationType_ObjectID);
                }
                else
                {
                    sw.WriteField("NeedSublocation.Hash", NeedSublocation.GetHashCode());
                    if (!sw.ObjSet.Contains(NeedSublocation.GetHashCode()))
                    {
                        NeedSublocation.Serialize(sw, "NeedSublocation");
                        sw.ObjSet.Add(NeedSublocation.GetHashCode());
                    }
                }
            }
            if (NeedBiome != null)
            {
                if (NeedBiome.clBiomeType_ObjectID != 0)
                {
                    sw.WriteField("NeedBiome.ObjectID", NeedBiome.clBiomeType_ObjectID);
                }
                else
                {
                    sw.WriteField("NeedBiome.Hash", NeedBiome.GetHashCode());
                    if (!sw.ObjSet.Contains(NeedBiome.GetHashCode()))
                    {
                        NeedBiome.Serialize(sw, "NeedBiome");
                        sw.ObjSet.Add(NeedBiome.GetHashCode());
                    }
                }
            }
            if (NewLocation != null)
            {
                if (NewLocation.clLocationType_ObjectID != 0)
                {
                    sw.WriteField("NewLocation.ObjectID", NewLocation.clLocationType_ObjectID);
                }
                else
                {
                    sw.WriteField("NewLocation.Hash", NewLocation.GetHashCode());
                    if (!sw.ObjSet.Contains(NewLocation.GetHashCode()))
                    {
                        NewLocation.Serialize(sw, "NewLocation");
                        sw.ObjSet.Add(NewLocation.GetHashCode());
                    }
                }
            }
            // Hidden is skipped in the same way, so a missing TalentState field stands for
            // Hidden.
            if (TalentState != eVisibility.Hidden)
                sw.WriteField("TalentState", TalentState.ToString());
            sw.WriteField("TalentRevealed", TalentRevealed, false);
            sw.WriteField("Proceed", Proceed, false);            if (FaceParts != null)
            {
            	sw.WriteObject("FaceParts");
                sw.WriteField("Count", FaceParts.Count);
            	for (int i = 0; i < FaceParts.Count; i++)
            	{
            		if (FaceParts[i] != null)
            		{
                        if (FaceParts[i].clFacePartProbability_ObjectID != 0)
                        {
                            sw.WriteField("FaceParts[" + i + "].ObjectID", FaceParts[i].clFacePartProbability_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("FaceParts[" + i + "].Hash", FaceParts[i].GetHashCode());
                            if (!sw.ObjSet.Contains(FaceParts[i].GetHashCode()))
                            {
                                FaceParts[i].Serialize(sw, "FaceParts[" + i + "]");
                                sw.ObjSet.Add(FaceParts[i].GetHashCode());
                            }
                        }
                	}
                }
            	sw.WriteEndObject("FaceParts");
            }
            // Groups and the two lists after it store plain values as strings, with one field per
            // index and no ObjectID/Hash step, so none of them touch ObjSet.
            if (Groups != null)
            {
            	sw.WriteObject("Groups");
            	sw.WriteField("Count", Groups.Count);
                for (int i = 0; i < Groups.Count; i++)
                    sw.WriteField("Groups[" + i + "]", Groups[i].ToString());
            	sw.WriteEndObject("Groups");
            }
            if (RestrictedGroups != null)
            {
            	sw.WriteObject("RestrictedGroups");
            	sw.WriteField("Count", RestrictedGroups.Count);
                for (int i = 0; i < RestrictedGroups.Count; i++)
                    sw.WriteField("RestrictedGroups[" + i + "]", RestrictedGroups[i].ToString());
            	sw.WriteEndObject("RestrictedGroups");
            }
            if (NeedGroups != null)
            {
            	sw.WriteObject("NeedGroups");
            	sw.WriteField("Count", NeedGroups.Count);
                for (int i = 0; i < NeedGroups.Count; i++)
                    sw.WriteField("NeedGroups[" + i + "]", NeedGroups[i].ToString());
            	sw.WriteEndObject("NeedGroups");
            }
            // ItemRolls and ItemChance are written before the Items block, whereas the other
            // Rolls/Chance pairs come after their list.
            sw.WriteField("ItemRolls", ItemRolls);
            sw.WriteField("ItemChance", ItemChance);
            if (Items != null)
            {
            	sw.WriteObject("Items");
                sw.WriteField("Count", Items.Count);
            	for (int i = 0; i < Items.Count; i++)
            	{
            		if (Items[i] != null)
            		{
                        // Items entries are clLoot objects and follow the ObjectID-or-Hash rule
                        // with body-once deduplication.
                        if (Items[i].clLoot_ObjectID != 0)
                        {
                            sw.WriteField("Items[" + i + "].ObjectID", Items[i].clLoot_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Items[" + i + "].Hash", Items[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Items[i].GetHashCode()))
                            {
                                Items[i].Serialize(sw, "Items[" + i + "]");
                                sw.ObjSet.Add(Items[i].GetHashCode());
                            }
                        }
                	}
                }
            	sw.WriteEndObject("Items");
            }
            sw.WriteField("MoodChange", MoodChange);
            if (Conditions != null)
            {
            	sw.WriteObject("Conditions");
                sw.WriteField("Count", Conditions.Count);
            	for (int i = 0; i < Conditions.Count; i++)
            	{
            		// Conditions entries follow the same per-entry rule. ConditionRolls and
            		// ConditionChance are written after the block whether or not the list exists.
            		if (Conditions[i] != null)
            		{
                        if (Conditions[i].clCondition_ObjectID != 0)
                        {
                            sw.WriteField("Conditions[" + i + "].ObjectID", Conditions[i].clCondition_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Conditions[" + i + "].Hash", Conditions[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Conditions[i].GetHashCode()))
                            {
                                Conditions[i].Serialize(sw, "Conditions[" + i + "]");
                                sw.ObjSet.Add(Conditions[i].GetHashCode());
                            }
                        }
                	}
                }
            	sw.WriteEndObject("Conditions");
            }
            sw.WriteField("ConditionRolls", ConditionRolls);
            sw.WriteField("ConditionChance", ConditionChance);
            if (MinStats != null)
            {
            	sw.WriteObject("MinStats");
                sw.WriteField("Count", MinStats.Count);
            	for (int i = 0; i < MinStats.Count; i++)
            	{
            		if (MinStats[i] != null)
            		{
                        if (MinStats[i].clStat_ObjectID != 0)
                        {
                            sw.WriteField("MinStats[" + i + "].ObjectID", MinStats[i].clStat_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("MinStats[" + i + "].Hash", MinStats[i].GetHashCode());
                            if (!sw.ObjSet.Contains(MinStats[i].GetHashCode()))
                            {
                                MinStats[i].Serialize(sw, "MinStats[" + i + "]");
                                sw.ObjSet.Add(MinStats[i].GetHashCode());
                            }
                        }
                	}
                }
            	sw.WriteEndObject("MinStats");
            }
            // MaxStats is checked against the ObjSet already filled by Stats and MinStats, so a
            // stat written earlier in this pass gets only its Hash field here.
            if (MaxStats != null)
            {
            	sw.WriteObject("MaxStats");
                sw.WriteField("Count", MaxStats.Count);
            	for (int i = 0; i < MaxStats.Count; i++)
            	{
            		if (MaxStats[i] != null)
            		{
                        if (MaxStats[i].clStat_ObjectID != 0)
                        {
                            sw.WriteField("MaxStats[" + i + "].ObjectID", MaxStats[i].clStat_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("MaxStats[" + i + "].Hash", MaxStats[i].GetHashCode());
                            if (!sw.ObjSet.Contains(MaxStats[i].GetHashCode()))
                            {
                                MaxStats[i].Serialize(sw, "MaxStats[" + i + "]");
                                sw.ObjSet.Add(MaxStats[i].GetHashCode());
                            }
                        }
                	}
                }
            	sw.WriteEndObject("MaxStats");
            }
            // Closes the block opened at the top. The writer then holds this origin plus every
            // nested body first reached during this pass.
            sw.WriteEndObject(tag_name);
        }

		/// <summary>
		/// Parses data and reads the object named tag_name, or "clOrigin" when tag_name is empty,
		/// from its root. The result is null when there is no root, no such object or no fields. It
		/// is a new clOrigin filled by the instance Deserialize only when ClassID matches. isStatic
		/// is passed through unchanged.
		/// </summary>
		public static clOrigin Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clOrigin";
            // The using block disposes the reader on every return path, including the returns
            // inside the try.
            using (GStringReader sr = new GStringReader(data))
            {
                // A string the reader could not turn into a root object yields null without
                // anything being read.
                if (sr.RootObject == null)
                {
                    return null;
                }
                else
                {
                    // The tag must match the one passed to Serialize: an origin written as
                    // "OriginNeeds[0]" is not found under "clOrigin".
                    var rd = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (rd != null)
                        {
                            // An object block with no fields is treated as absent and falls
                            // through to the final null return.
                            if (rd.Fields != null && rd.Fields.Count > 0)
                            {
                                clOrigin res = new clOrigin();
                                // A mismatched ClassID still returns a new clOrigin, but with none
                                // of the stored fields read into it. For example, a ClassID of 0
                                // gives an unfilled instance rather than null.
                                long class_id = rd.ReadInt64("ClassID");
                                if (class_id == 4792503388979565018)
                                    res.Deserialize(rd, isStatic);
                                return res;
                            }
                        }
					}
                    catch (Exception exc)
                    {
                        // Any exception from reading is passed on to the caller; the finally block
                        // still runs first.
                        throw exc;
                    }
                    finally
                    {
                        // Frees the root object on success, on the null paths inside try and on
                        // exceptions alike.
                        sr.RootObject.Free();
                    }
                }
            }
            // Reached when ReadObject found nothing under tag_name or the object had no fields.
            return null;
        }
	}
}
