/*
 * Applies mod data to a clOrigin and serializes it back to text. The string overloads parse text
 * with GStringReader, take the "clOrigin" node under the root and pass it to the ReadItem
 * overloads, which free the root when done. LoadMod(ReadItem) overwrites each scalar present in
 * the data. It resolves single references by "ValueID" through ClassCreator.AllStaticObjects or
 * loads them in place, and merges keyed lists by StaticObjectID, updating matches and appending
 * and registering new entries. InitMod(ReadItem) walks the same lists and references but creates
 * nothing, so it can reach only objects already present.
 */
using System;
using System.Collections.Generic;
namespace LogicEngine
{
	public partial class clOrigin: BaseObject , ISerializeBin 
	{
		/// <summary>
		/// Static id of this instance, returned by Static_ObjectID; when a parent origin's
		/// OriginNeeds or OriginRestrict merge creates a new clOrigin, it sets this from the
		/// entry's "StaticObjectID" and registers the object under it.
		/// </summary>
		public long clOrigin_ObjectID;
		/// <summary>
		/// The merge loops in this file compare each existing list entry's Static_ObjectID with an
		/// incoming "StaticObjectID", so this value decides whether mod data patches an existing
		/// object or adds a new one.
		/// </summary>
		public override long Static_ObjectID
		{ 
			get { return clOrigin_ObjectID; } 
		}

		/// <summary>
		/// Entry point for a whole mod text: parses it, finds the "clOrigin" node and applies it
		/// with LoadMod(ReadItem); a text without a root or without that node changes nothing.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader srmain = new GStringReader(data))
			{
				if (srmain.RootObject != null)
				{
					// Only the child named "clOrigin" is read; any other nodes under the root are
					// ignored by this method.
					ReadItem sr = srmain.RootObject.ReadObject("clOrigin");

					try
					{
						// An absent node or a node with zero fields skips loading entirely, so an
						// empty "clOrigin" block leaves every field as it was.
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
						{
							LoadMod(sr);
						}
					}
					catch (Exception ex)
					{
						throw (ex);
					}
					finally
					{
						// The root is freed in finally, so it is released both after a successful
						// load and when LoadMod throws, before the using block disposes the
						// reader.
						srmain.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Patches this origin from one node: each field is written only when its key exists, so
		/// absent keys keep their current values. Sections run top to bottom, and a nested object's
		/// own LoadMod finishes before the next section starts.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			// A null node returns at once with nothing changed.
			if (sr == null) return;

			int num_items = 0;
			long ObjID = 0;
			ReadItem subsr = null;
			ReadItem objarr = null;
			int i;
			string str_val = "";

			if (sr.Exists("ID"))
			{
				// The ID is replaced only when the data carries an "ID" key; otherwise the current
				// value stays.
				ID=sr.ReadInt64("ID");
			}

			// Merge pattern used by every list below: each child of "AbItems" is matched by its
			// "StaticObjectID", not by its key. For example, if AbItems holds an item whose
			// Static_ObjectID is 42, an entry with 42 patches that item, while an entry with 77
			// creates, loads, appends and registers a new clAbilityItem under 77. Existing items
			// with no entry are left untouched.
			objarr = sr.ReadObject("AbItems");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					// A missing or zero "StaticObjectID" leaves sid at 0, and the entry is skipped
					// below: nothing is matched, created or registered for it.
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clAbilityItem find_item = null;
						// Linear search over the current list; null slots are passed over, and the
						// first item with the same id wins if ids repeat.
						foreach (clAbilityItem item in AbItems)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.LoadMod(pair.Value);
						}
						else
						{
							if (sr.Exists("AbItems"))
							{
								find_item = new clAbilityItem();
								// The new item loads its own data before it is added to the list
								// or given its id, so its registration below happens after its
								// whole subtree has loaded.
								find_item.LoadMod(pair.Value);
								AbItems.Add(find_item);
								if (pair.Value.Exists("StaticObjectID"))
								{
									// The id is assigned from the entry and then used as the key
									// in both ClassCreator registries; later "ValueID" lookups in
									// this file read AllStaticObjects, so only registered objects
									// can be referenced.
									find_item.clAbilityItem_ObjectID = pair.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[find_item.clAbilityItem_ObjectID] = find_item;
									ClassCreator.AllStaticObjects[find_item.clAbilityItem_ObjectID] = find_item;
								}

							}
						}
					}

				}
			}

			if (sr.Exists("Name"))
			{
				// Name and Text values are read as Int64 tag ids into the *_TagID fields rather
				// than as strings; the female variants are read the same way and stored
				// separately.
				Name_TagID=sr.ReadInt64("Name");
			}

			if (sr.Exists("FemaleName"))
			{
				FemaleName_TagID=sr.ReadInt64("FemaleName");
			}

			if (sr.Exists("Text"))
			{
				Text_TagID=sr.ReadInt64("Text");
			}

			if (sr.Exists("FemaleText"))
			{
				FemaleText_TagID=sr.ReadInt64("FemaleText");
			}

			if (sr.Exists("Time"))
			{
				// Time starts from Place, so an empty or null string yields Place. For non-empty
				// text, Enum.TryParse sets ei to the enum's zero value when parsing fails. For
				// example, "Place" gives Place, "" gives Place, and an unrecognised word gives
				// whichever member has value 0.
				eOriginTime ei = eOriginTime.Place;

				str_val = sr.ReadString("Time");
				
				if (!String.IsNullOrEmpty(str_val))
					Enum.TryParse<eOriginTime>(str_val, out ei);

				Time = ei;
			}

			if (sr.Exists("Possibility"))
			{
				// Possibility and FemalePossChange are plain Int32 values stored as read, with no
				// range check in this method.
				Possibility=sr.ReadInt32("Possibility");
			}

			if (sr.Exists("FemalePossChange"))
			{
				FemalePossChange=sr.ReadInt32("FemalePossChange");
			}

			if (sr.Exists("Gender"))
			{
				// Single reference pattern: with "ValueID", a non-zero id found in
				// AllStaticObjects replaces Gender with that object, and an id of 0 or an unknown
				// id leaves Gender unchanged. Without "ValueID", the current Gender object is
				// patched in place, so Gender must be non-null at that point.
				subsr=sr.ReadObject("Gender");
				if (subsr != null)
				{
					if (subsr.Exists("ValueID"))
					{
						ObjID = subsr.ReadInt64("ValueID");
						// The cast to clGender throws InvalidCastException if the id is registered
						// to an object of another type.
						if (ObjID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjID)) Gender = (clGender)ClassCreator.AllStaticObjects[ObjID];
					}
					else
					{
						Gender.LoadMod(subsr);
					}
				}
			}

			// OriginNeeds holds clOrigin objects, so merging recurses into this same LoadMod for
			// each matched or new entry. The recursion is as deep as the mod data nests origins.
			objarr = sr.ReadObject("OriginNeeds");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clOrigin find_item = null;
						foreach (clOrigin item in OriginNeeds)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.LoadMod(pair.Value);
						}
						else
						{
							if (sr.Exists("OriginNeeds"))
							{
								find_item = new clOrigin();
								find_item.LoadMod(pair.Value);
								OriginNeeds.Add(find_item);
								if (pair.Value.Exists("StaticObjectID"))
								{
									// New nested origins get clOrigin_ObjectID from their entry,
									// which is what Static_ObjectID returns, so a later load with
									// the same id finds and patches them.
									find_item.clOrigin_ObjectID = pair.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[find_item.clOrigin_ObjectID] = find_item;
									ClassCreator.AllStaticObjects[find_item.clOrigin_ObjectID] = find_item;
								}

							}
						}
					}

				}
			}

			// Same recursive clOrigin merge as OriginNeeds, but into the separate OriginRestrict
			// list; the same id may appear in both lists, and each list is searched on its own.
			objarr = sr.ReadObject("OriginRestrict");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clOrigin find_item = null;
						foreach (clOrigin item in OriginRestrict)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.LoadMod(pair.Value);
						}
						else
						{
							if (sr.Exists("OriginRestrict"))
							{
								find_item = new clOrigin();
								find_item.LoadMod(pair.Value);
								OriginRestrict.Add(find_item);
								if (pair.Value.Exists("StaticObjectID"))
								{
									find_item.clOrigin_ObjectID = pair.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[find_item.clOrigin_ObjectID] = find_item;
									ClassCreator.AllStaticObjects[find_item.clOrigin_ObjectID] = find_item;
								}

							}
						}
					}

				}
			}

			// Stats entries are clStat objects merged by id; new ones register under
			// clStat_ObjectID in the same registries that MinStats and MaxStats below also write
			// to.
			objarr = sr.ReadObject("Stats");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clStat find_item = null;
						foreach (clStat item in Stats)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.LoadMod(pair.Value);
						}
						else
						{
							if (sr.Exists("Stats"))
							{
								find_item = new clStat();
								find_item.LoadMod(pair.Value);
								Stats.Add(find_item);
								if (pair.Value.Exists("StaticObjectID"))
								{
									find_item.clStat_ObjectID = pair.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[find_item.clStat_ObjectID] = find_item;
									ClassCreator.AllStaticObjects[find_item.clStat_ObjectID] = find_item;
								}

							}
						}
					}

				}
			}

			if (sr.Exists("StatRolls"))
			{
				// StatRolls and StatChance are read as Int32 after the Stats list, and each is
				// kept unless its key is present.
				StatRolls=sr.ReadInt32("StatRolls");
			}

			if (sr.Exists("StatChance"))
			{
				StatChance=sr.ReadInt32("StatChance");
			}

			// Perks merge into a list of clPerk by id with the same match-or-create rule.
			objarr = sr.ReadObject("Perks");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clPerk find_item = null;
						foreach (clPerk item in Perks)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.LoadMod(pair.Value);
						}
						else
						{
							if (sr.Exists("Perks"))
							{
								find_item = new clPerk();
								find_item.LoadMod(pair.Value);
								Perks.Add(find_item);
								if (pair.Value.Exists("StaticObjectID"))
								{
									find_item.clPerk_ObjectID = pair.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[find_item.clPerk_ObjectID] = find_item;
									ClassCreator.AllStaticObjects[find_item.clPerk_ObjectID] = find_item;
								}

							}
						}
					}

				}
			}

			if (sr.Exists("PerkRolls"))
			{
				// PerkRolls and PerkChance are stored as read Int32 values.
				PerkRolls=sr.ReadInt32("PerkRolls");
			}

			if (sr.Exists("PerkChance"))
			{
				PerkChance=sr.ReadInt32("PerkChance");
			}

			// Skills merge into a list of clSkill by id; new skills are registered under
			// clSkill_ObjectID.
			objarr = sr.ReadObject("Skills");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clSkill find_item = null;
						foreach (clSkill item in Skills)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.LoadMod(pair.Value);
						}
						else
						{
							if (sr.Exists("Skills"))
							{
								find_item = new clSkill();
								find_item.LoadMod(pair.Value);
								Skills.Add(find_item);
								if (pair.Value.Exists("StaticObjectID"))
								{
									find_item.clSkill_ObjectID = pair.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[find_item.clSkill_ObjectID] = find_item;
									ClassCreator.AllStaticObjects[find_item.clSkill_ObjectID] = find_item;
								}

							}
						}
					}

				}
			}

			if (sr.Exists("SkillRolls"))
			{
				// SkillRolls and SkillChance are stored as read Int32 values.
				SkillRolls=sr.ReadInt32("SkillRolls");
			}

			if (sr.Exists("SkillChance"))
			{
				SkillChance=sr.ReadInt32("SkillChance");
			}

			// Crafts merge into a list of clCraft by id; unmatched entries with a non-zero id
			// become new clCraft objects.
			objarr = sr.ReadObject("Crafts");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clCraft find_item = null;
						foreach (clCraft item in Crafts)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.LoadMod(pair.Value);
						}
						else
						{
							if (sr.Exists("Crafts"))
							{
								find_item = new clCraft();
								find_item.LoadMod(pair.Value);
								Crafts.Add(find_item);
								if (pair.Value.Exists("StaticObjectID"))
								{
									find_item.clCraft_ObjectID = pair.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[find_item.clCraft_ObjectID] = find_item;
									ClassCreator.AllStaticObjects[find_item.clCraft_ObjectID] = find_item;
								}

							}
						}
					}

				}
			}

			if (sr.Exists("CraftRolls"))
			{
				// CraftRolls and CraftChance are stored as read Int32 values.
				CraftRolls=sr.ReadInt32("CraftRolls");
			}

			if (sr.Exists("CraftChance"))
			{
				CraftChance=sr.ReadInt32("CraftChance");
			}

			// AllowedLocations merge into a list of clLocationType by id, and new location types
			// are registered so that NeedSublocation or NewLocation below can refer to them by
			// "ValueID".
			objarr = sr.ReadObject("AllowedLocations");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clLocationType find_item = null;
						foreach (clLocationType item in AllowedLocations)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.LoadMod(pair.Value);
						}
						else
						{
							if (sr.Exists("AllowedLocations"))
							{
								find_item = new clLocationType();
								find_item.LoadMod(pair.Value);
								AllowedLocations.Add(find_item);
								if (pair.Value.Exists("StaticObjectID"))
								{
									find_item.clLocationType_ObjectID = pair.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[find_item.clLocationType_ObjectID] = find_item;
									ClassCreator.AllStaticObjects[find_item.clLocationType_ObjectID] = find_item;
								}

							}
						}
					}

				}
			}

			if (sr.Exists("NeedSublocation"))
			{
				// Same reference rule as Gender, cast to clLocationType. Because AllowedLocations
				// registers its new entries first, a "ValueID" here can point at a location type
				// created a few sections earlier in the same call.
				subsr=sr.ReadObject("NeedSublocation");
				if (subsr != null)
				{
					if (subsr.Exists("ValueID"))
					{
						ObjID = subsr.ReadInt64("ValueID");
						if (ObjID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjID)) NeedSublocation = (clLocationType)ClassCreator.AllStaticObjects[ObjID];
					}
					else
					{
						NeedSublocation.LoadMod(subsr);
					}
				}
			}

			if (sr.Exists("NeedBiome"))
			{
				// Reference resolved to clBiomeType; without "ValueID", the existing NeedBiome
				// must be non-null to be patched in place.
				subsr=sr.ReadObject("NeedBiome");
				if (subsr != null)
				{
					if (subsr.Exists("ValueID"))
					{
						ObjID = subsr.ReadInt64("ValueID");
						if (ObjID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjID)) NeedBiome = (clBiomeType)ClassCreator.AllStaticObjects[ObjID];
					}
					else
					{
						NeedBiome.LoadMod(subsr);
					}
				}
			}

			if (sr.Exists("NewLocation"))
			{
				// NewLocation uses the same rule as NeedSublocation and is kept as a separate
				// reference.
				subsr=sr.ReadObject("NewLocation");
				if (subsr != null)
				{
					if (subsr.Exists("ValueID"))
					{
						ObjID = subsr.ReadInt64("ValueID");
						if (ObjID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjID)) NewLocation = (clLocationType)ClassCreator.AllStaticObjects[ObjID];
					}
					else
					{
						NewLocation.LoadMod(subsr);
					}
				}
			}

			if (sr.Exists("TalentState"))
			{
				// TalentState defaults to Hidden for empty text; unparseable text gives the zero
				// value of eVisibility, as with Time above.
				eVisibility ei = eVisibility.Hidden;

				str_val = sr.ReadString("TalentState");
				
				if (!String.IsNullOrEmpty(str_val))
					Enum.TryParse<eVisibility>(str_val, out ei);

				TalentState = ei;
			}

			if (sr.Exists("TalentRevealed"))
			{
				// Flags are read with ReadBoolean and change only when their keys are present.
				TalentRevealed=sr.ReadBoolean("TalentRevealed");
			}

			if (sr.Exists("Proceed"))
			{
				Proceed=sr.ReadBoolean("Proceed");
			}

			// FaceParts merge into a list of clFacePartProbability by id with the same
			// match-or-create rule.
			objarr = sr.ReadObject("FaceParts");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clFacePartProbability find_item = null;
						foreach (clFacePartProbability item in FaceParts)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.LoadMod(pair.Value);
						}
						else
						{
							if (sr.Exists("FaceParts"))
							{
								find_item = new clFacePartProbability();
								find_item.LoadMod(pair.Value);
								FaceParts.Add(find_item);
								if (pair.Value.Exists("StaticObjectID"))
								{
									find_item.clFacePartProbability_ObjectID = pair.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[find_item.clFacePartProbability_ObjectID] = find_item;
									ClassCreator.AllStaticObjects[find_item.clFacePartProbability_ObjectID] = find_item;
								}

							}
						}
					}

				}
			}

			if (sr.Exists("ItemRolls"))
			{
				// ItemRolls and ItemChance are read before the Items list; the order does not
				// matter because neither depends on the other.
				ItemRolls=sr.ReadInt32("ItemRolls");
			}

			if (sr.Exists("ItemChance"))
			{
				ItemChance=sr.ReadInt32("ItemChance");
			}

			// Items merge into a list of clLoot by id; new loot entries register under
			// clLoot_ObjectID.
			objarr = sr.ReadObject("Items");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clLoot find_item = null;
						foreach (clLoot item in Items)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.LoadMod(pair.Value);
						}
						else
						{
							if (sr.Exists("Items"))
							{
								find_item = new clLoot();
								find_item.LoadMod(pair.Value);
								Items.Add(find_item);
								if (pair.Value.Exists("StaticObjectID"))
								{
									find_item.clLoot_ObjectID = pair.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[find_item.clLoot_ObjectID] = find_item;
									ClassCreator.AllStaticObjects[find_item.clLoot_ObjectID] = find_item;
								}

							}
						}
					}

				}
			}

			if (sr.Exists("MoodChange"))
			{
				// MoodChange is a plain Int32 stored as read.
				MoodChange=sr.ReadInt32("MoodChange");
			}

			// Conditions merge into a list of clCondition by id.
			objarr = sr.ReadObject("Conditions");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clCondition find_item = null;
						foreach (clCondition item in Conditions)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.LoadMod(pair.Value);
						}
						else
						{
							if (sr.Exists("Conditions"))
							{
								find_item = new clCondition();
								find_item.LoadMod(pair.Value);
								Conditions.Add(find_item);
								if (pair.Value.Exists("StaticObjectID"))
								{
									find_item.clCondition_ObjectID = pair.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[find_item.clCondition_ObjectID] = find_item;
									ClassCreator.AllStaticObjects[find_item.clCondition_ObjectID] = find_item;
								}

							}
						}
					}

				}
			}

			if (sr.Exists("ConditionRolls"))
			{
				// ConditionRolls and ConditionChance are stored as read Int32 values.
				ConditionRolls=sr.ReadInt32("ConditionRolls");
			}

			if (sr.Exists("ConditionChance"))
			{
				ConditionChance=sr.ReadInt32("ConditionChance");
			}

			// MinStats is a list separate from Stats, but it holds the same clStat type and
			// registers new entries under the same kind of id in the same registries.
			objarr = sr.ReadObject("MinStats");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clStat find_item = null;
						foreach (clStat item in MinStats)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.LoadMod(pair.Value);
						}
						else
						{
							if (sr.Exists("MinStats"))
							{
								find_item = new clStat();
								find_item.LoadMod(pair.Value);
								MinStats.Add(find_item);
								if (pair.Value.Exists("StaticObjectID"))
								{
									find_item.clStat_ObjectID = pair.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[find_item.clStat_ObjectID] = find_item;
									ClassCreator.AllStaticObjects[find_item.clStat_ObjectID] = find_item;
								}

							}
						}
					}

				}
			}

			// MaxStats follows MinStats exactly; only the target list differs.
			objarr = sr.ReadObject("MaxStats");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clStat find_item = null;
						foreach (clStat item in MaxStats)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.LoadMod(pair.Value);
						}
						else
						{
							if (sr.Exists("MaxStats"))
							{
								find_item = new clStat();
								find_item.LoadMod(pair.Value);
								MaxStats.Add(find_item);
								if (pair.Value.Exists("StaticObjectID"))
								{
									find_item.clStat_ObjectID = pair.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[find_item.clStat_ObjectID] = find_item;
									ClassCreator.AllStaticObjects[find_item.clStat_ObjectID] = find_item;
								}

							}
						}
					}

				}
			}

		}

		/// <summary>
		/// Same wrapper as LoadMod(string), but it drives the InitMod pass over the "clOrigin"
		/// node.
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader srmain = new GStringReader(data))
			{
				if (srmain.RootObject != null)
				{
					ReadItem sr = srmain.RootObject.ReadObject("clOrigin");

					try
					{
						// An absent or empty node skips the pass, so nothing is re-resolved.
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
						{
							InitMod(sr);
						}
					}
					catch (Exception ex)
					{
						throw (ex);
					}
					finally
					{
						// Freed in finally for the same reason as in LoadMod(string): the root is
						// released whether InitMod succeeds or throws.
						srmain.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Second pass over the same node. No scalar is read and no list entry is created; only
		/// existing entries with a matching id receive InitMod, and single references are
		/// re-resolved by "ValueID". Objects a LoadMod pass has registered can therefore be looked
		/// up here.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;

			int num_items = 0;
			long ObjID = 0;
			ReadItem subsr = null;
			ReadItem objarr = null;
			int i;
			string str_val = "";

			// Entries whose id matches no current item are ignored here, unlike in LoadMod, which
			// would create them.
			objarr = sr.ReadObject("AbItems");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clAbilityItem find_item = null;
						foreach (clAbilityItem item in AbItems)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.InitMod(pair.Value);
						}
					}

				}
			}

			// Only the "ValueID" path is taken; a node without it leaves Gender untouched, so this
			// pass does not require Gender to be non-null.
			if (sr.Exists("Gender"))
			{
				subsr=sr.ReadObject("Gender");
				if (subsr != null)
				{
					if (subsr.Exists("ValueID"))
					{
						ObjID = subsr.ReadInt64("ValueID");
						// A zero or unregistered id leaves Gender as it was, and a registered
						// object of another type throws on the cast.
						if (ObjID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjID)) Gender = (clGender)ClassCreator.AllStaticObjects[ObjID];
					}
				}
			}

			// Recurses into InitMod of matched nested origins, so references inside them are
			// resolved as well.
			objarr = sr.ReadObject("OriginNeeds");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clOrigin find_item = null;
						foreach (clOrigin item in OriginNeeds)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.InitMod(pair.Value);
						}
					}

				}
			}

			// Same recursive step for OriginRestrict; its entries are matched against this list
			// only.
			objarr = sr.ReadObject("OriginRestrict");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clOrigin find_item = null;
						foreach (clOrigin item in OriginRestrict)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.InitMod(pair.Value);
						}
					}

				}
			}

			// Forwards InitMod to matched stats; scalar stat values loaded earlier stay untouched
			// here.
			objarr = sr.ReadObject("Stats");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clStat find_item = null;
						foreach (clStat item in Stats)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.InitMod(pair.Value);
						}
					}

				}
			}

			// Perks follow the same forward-to-match rule.
			objarr = sr.ReadObject("Perks");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clPerk find_item = null;
						foreach (clPerk item in Perks)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.InitMod(pair.Value);
						}
					}

				}
			}

			// Skills follow the same forward-to-match rule.
			objarr = sr.ReadObject("Skills");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clSkill find_item = null;
						foreach (clSkill item in Skills)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.InitMod(pair.Value);
						}
					}

				}
			}

			// Crafts follow the same forward-to-match rule.
			objarr = sr.ReadObject("Crafts");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clCraft find_item = null;
						foreach (clCraft item in Crafts)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.InitMod(pair.Value);
						}
					}

				}
			}

			// Matched location types get their own InitMod pass.
			objarr = sr.ReadObject("AllowedLocations");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clLocationType find_item = null;
						foreach (clLocationType item in AllowedLocations)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.InitMod(pair.Value);
						}
					}

				}
			}

			if (sr.Exists("NeedSublocation"))
			{
				// Re-resolves NeedSublocation by id, which can pick up a location type that was
				// registered after this origin's LoadMod read the reference.
				subsr=sr.ReadObject("NeedSublocation");
				if (subsr != null)
				{
					if (subsr.Exists("ValueID"))
					{
						ObjID = subsr.ReadInt64("ValueID");
						if (ObjID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjID)) NeedSublocation = (clLocationType)ClassCreator.AllStaticObjects[ObjID];
					}
				}
			}

			if (sr.Exists("NeedBiome"))
			{
				// Re-resolves NeedBiome by id; a missing id or a zero id keeps the current value.
				subsr=sr.ReadObject("NeedBiome");
				if (subsr != null)
				{
					if (subsr.Exists("ValueID"))
					{
						ObjID = subsr.ReadInt64("ValueID");
						if (ObjID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjID)) NeedBiome = (clBiomeType)ClassCreator.AllStaticObjects[ObjID];
					}
				}
			}

			if (sr.Exists("NewLocation"))
			{
				// Re-resolves NewLocation by id under the same rules.
				subsr=sr.ReadObject("NewLocation");
				if (subsr != null)
				{
					if (subsr.Exists("ValueID"))
					{
						ObjID = subsr.ReadInt64("ValueID");
						if (ObjID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjID)) NewLocation = (clLocationType)ClassCreator.AllStaticObjects[ObjID];
					}
				}
			}

			// FaceParts follow the same forward-to-match rule.
			objarr = sr.ReadObject("FaceParts");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clFacePartProbability find_item = null;
						foreach (clFacePartProbability item in FaceParts)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.InitMod(pair.Value);
						}
					}

				}
			}

			// Items follow the same forward-to-match rule.
			objarr = sr.ReadObject("Items");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clLoot find_item = null;
						foreach (clLoot item in Items)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.InitMod(pair.Value);
						}
					}

				}
			}

			// Conditions follow the same forward-to-match rule.
			objarr = sr.ReadObject("Conditions");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clCondition find_item = null;
						foreach (clCondition item in Conditions)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.InitMod(pair.Value);
						}
					}

				}
			}

			// MinStats entries are matched within MinStats only, even when the same id also
			// appears in Stats.
			objarr = sr.ReadObject("MinStats");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clStat find_item = null;
						foreach (clStat item in MinStats)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.InitMod(pair.Value);
						}
					}

				}
			}

			// MaxStats is handled exactly like MinStats.
			objarr = sr.ReadObject("MaxStats");

			if (objarr != null)
			{
				foreach (KeyValuePair<string, ReadItem> pair in objarr.Fields)
				{
					long sid = 0;
					if (pair.Value.Exists("StaticObjectID")) sid=pair.Value.ReadInt64("StaticObjectID");

					if (sid != 0)
					{
						clStat find_item = null;
						foreach (clStat item in MaxStats)
						{
							if (item != null && item.Static_ObjectID == sid)
							{
								find_item = item;
								break;
							}
						}

							if (find_item != null)
						{
							find_item.InitMod(pair.Value);
						}
					}

				}
			}

		}

		/// <summary>
		/// Returns this origin as text. An empty tag becomes "clOrigin", the name the string
		/// loaders look for. A null tag does not equal "" and is passed on unchanged.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "clOrigin";

			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				// The text is taken inside the using block, before the writer is disposed.
				return sw.ToString();
			}
		}
	}
}
