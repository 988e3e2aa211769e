/*
 * Computes a progress total for a character's object graph, then serializes the character through
 * a FileStringSaver. CalcMaxSize walks every field that holds a value and adds steps to a shared
 * ProgressCalc, recursing into child objects whose ObjectID is zero. Save and SaveStr run
 * CalcMaxSize before serializing whenever a ProgressCalc is supplied, so its maximum is set before
 * the saver reports progress against it. Save builds the bytes in memory and writes the file
 * afterwards; SaveStr passes the file name to the saver instead.
 */
using System;
using System.IO;

namespace LogicEngine
{
public partial class clCharacter : BaseObject, ISerializeBin, ILoggable
{

/// <summary>
/// Only adds to pc and never resets MaxValue or ObjSet, so totals and seen hashes from an earlier
/// call on the same ProgressCalc stay in place. Fields are visited in a fixed order, and each kind
/// of field follows one of a few counting patterns shown below.
/// </summary>
public override void CalcMaxSize(ProgressCalc pc)
	{
	// MaxValue is bumped directly at the start and again at the very end, so an object with every
	// field empty or default still counts 2.
	pc.MaxValue++;
	// Scalar fields count one step only when they differ from their default, so an ID of 0 adds
	// nothing.
	if (ID != 0) pc.IncMax(1);
	if (AbItems != null)
		{
		// A non-null list adds two steps before its elements and one after them. For example,
		// AbItems holding [an item with ObjectID 5, null, an unseen new item] adds 2 + 1 + 1 +
		// that item's own total + 1. An empty list still adds 3, and a null list adds 0.
		pc.IncMax(1);
		pc.IncMax(1);
		for (int i_AbItems = 0; i_AbItems < AbItems.Count; i_AbItems++)
			{
			if (AbItems[i_AbItems] != null)
				{
				// A child with a non-zero ObjectID counts as a single step and is not recursed
				// into or recorded in ObjSet.
				if (AbItems[i_AbItems].clAbilityItem_ObjectID != 0)
					{
					pc.IncMax(1);
					}
				else
					{
					// pc.ObjSet stops an object reached along several paths, or through a cycle,
					// from being counted twice or recursing without end. It is keyed on
					// GetHashCode, which is the object's HashID.
					if (!pc.ObjSet.Contains(AbItems[i_AbItems].GetHashCode()))
						{
						// The hash is added before the recursive call, so a path that leads back
						// to this child during its own walk finds it already recorded and counts 1
						// instead of descending again.
						pc.ObjSet.Add(AbItems[i_AbItems].GetHashCode());
						AbItems[i_AbItems].CalcMaxSize(pc);
						}
					else pc.IncMax(1);
					}
				}
			else pc.IncMax(1);
			}
		// Closing step for the list, matching the two opening steps.
		pc.IncMax(1);
		}
	// Single references use the same ObjectID and ObjSet test as list elements, but they have no
	// opening or closing steps. A null reference adds nothing.
	if (Activity != null)
		{
		if (Activity.clTaskType_ObjectID != 0)
			{
			pc.IncMax(1);
			}
		else
			{
			if (!pc.ObjSet.Contains(Activity.GetHashCode()))
				{
				pc.ObjSet.Add(Activity.GetHashCode());
				Activity.CalcMaxSize(pc);
				}
			else pc.IncMax(1);
			}
		}
	if (Books != null)
		{
		pc.IncMax(1);
		pc.IncMax(1);
		// Books entries are each counted as one step, with no null check and no recursion. Three
		// books therefore add 2 + 3 + 1 = 6.
		foreach (var item_Books1 in Books)
			{
			pc.IncMax(1);
			}
		pc.IncMax(1);
		}
	// Numeric fields such as ChatInterval count only when non-zero.
	if (ChatInterval != 0) pc.IncMax(1);
	if (Comments != null)
		{
		pc.IncMax(1);
		pc.IncMax(1);
		for (int i_Comments = 0; i_Comments < Comments.Count; i_Comments++)
			{
			if (Comments[i_Comments] != null)
				{
				if (Comments[i_Comments].clFlavourText_ObjectID != 0)
					{
					pc.IncMax(1);
					}
				else
					{
					if (!pc.ObjSet.Contains(Comments[i_Comments].GetHashCode()))
						{
						pc.ObjSet.Add(Comments[i_Comments].GetHashCode());
						Comments[i_Comments].CalcMaxSize(pc);
						}
					else pc.IncMax(1);
					}
				}
			else pc.IncMax(1);
			}
		pc.IncMax(1);
		}
	if (Conditions != null)
		{
		pc.IncMax(1);
		pc.IncMax(1);
		for (int i_Conditions = 0; i_Conditions < Conditions.Count; i_Conditions++)
			{
			if (Conditions[i_Conditions] != null)
				{
				if (Conditions[i_Conditions].clCondition_ObjectID != 0)
					{
					pc.IncMax(1);
					}
				else
					{
					if (!pc.ObjSet.Contains(Conditions[i_Conditions].GetHashCode()))
						{
						pc.ObjSet.Add(Conditions[i_Conditions].GetHashCode());
						Conditions[i_Conditions].CalcMaxSize(pc);
						}
					else pc.IncMax(1);
					}
				}
			else pc.IncMax(1);
			}
		pc.IncMax(1);
		}
	if (Crafts != null)
		{
		pc.IncMax(1);
		pc.IncMax(1);
		// Only each entry's Value is examined, so the entries' keys add no steps beyond the one
		// per entry. A null Value still counts 1, as in the lists.
		foreach (var item_Crafts1 in Crafts)
			{
			if (item_Crafts1.Value != null)
				{
				if (item_Crafts1.Value.clCraft_ObjectID != 0)
					{
					pc.IncMax(1);
					}
				else
					{
					if (!pc.ObjSet.Contains(item_Crafts1.Value.GetHashCode()))
						{
						pc.ObjSet.Add(item_Crafts1.Value.GetHashCode());
						item_Crafts1.Value.CalcMaxSize(pc);
						}
					else pc.IncMax(1);
					}
				}
			else pc.IncMax(1);
			}
		pc.IncMax(1);
		}
	if (Dress != null)
		{
		if (Dress.clItem_ObjectID != 0)
			{
			pc.IncMax(1);
			}
		else
			{
			if (!pc.ObjSet.Contains(Dress.GetHashCode()))
				{
				pc.ObjSet.Add(Dress.GetHashCode());
				Dress.CalcMaxSize(pc);
				}
			else pc.IncMax(1);
			}
		}
	if (Energy != 0) pc.IncMax(1);
	if (Equipment != null)
		{
		pc.IncMax(1);
		pc.IncMax(1);
		foreach (var item_Equipment1 in Equipment)
			{
			if (item_Equipment1.Value != null)
				{
				if (item_Equipment1.Value.clItem_ObjectID != 0)
					{
					pc.IncMax(1);
					}
				else
					{
					if (!pc.ObjSet.Contains(item_Equipment1.Value.GetHashCode()))
						{
						pc.ObjSet.Add(item_Equipment1.Value.GetHashCode());
						item_Equipment1.Value.CalcMaxSize(pc);
						}
					else pc.IncMax(1);
					}
				}
			else pc.IncMax(1);
			}
		pc.IncMax(1);
		}
	if (Face != null)
		{
		if (Face.clFace_ObjectID != 0)
			{
			pc.IncMax(1);
			}
		else
			{
			if (!pc.ObjSet.Contains(Face.GetHashCode()))
				{
				pc.ObjSet.Add(Face.GetHashCode());
				Face.CalcMaxSize(pc);
				}
			else pc.IncMax(1);
			}
		}
	if (Gender != null)
		{
		if (Gender.clGender_ObjectID != 0)
			{
			pc.IncMax(1);
			}
		else
			{
			if (!pc.ObjSet.Contains(Gender.GetHashCode()))
				{
				pc.ObjSet.Add(Gender.GetHashCode());
				Gender.CalcMaxSize(pc);
				}
			else pc.IncMax(1);
			}
		}
	// A false HasRoom adds nothing, in the same way as a zero number.
	if (HasRoom) pc.IncMax(1);
	if (HealingStatus != 0) pc.IncMax(1);
	if (HealthHistory != null)
		{
		pc.IncMax(1);
		pc.IncMax(1);
		for (int i_HealthHistory = 0; i_HealthHistory < HealthHistory.Count; i_HealthHistory++)
			{
			if (HealthHistory[i_HealthHistory] != null)
				{
				if (HealthHistory[i_HealthHistory].clHealthItem_ObjectID != 0)
					{
					pc.IncMax(1);
					}
				else
					{
					if (!pc.ObjSet.Contains(HealthHistory[i_HealthHistory].GetHashCode()))
						{
						pc.ObjSet.Add(HealthHistory[i_HealthHistory].GetHashCode());
						HealthHistory[i_HealthHistory].CalcMaxSize(pc);
						}
					else pc.IncMax(1);
					}
				}
			else pc.IncMax(1);
			}
		pc.IncMax(1);
		}
	if (History != null)
		{
		pc.IncMax(1);
		pc.IncMax(1);
		for (int i_History = 0; i_History < History.Count; i_History++)
			{
			if (History[i_History] != null)
				{
				if (History[i_History].clCharacterHistory_ObjectID != 0)
					{
					pc.IncMax(1);
					}
				else
					{
					if (!pc.ObjSet.Contains(History[i_History].GetHashCode()))
						{
						pc.ObjSet.Add(History[i_History].GetHashCode());
						History[i_History].CalcMaxSize(pc);
						}
					else pc.IncMax(1);
					}
				}
			else pc.IncMax(1);
			}
		pc.IncMax(1);
		}
	if (HomeLocation != null)
		{
		if (HomeLocation.clLocation_ObjectID != 0)
			{
			pc.IncMax(1);
			}
		else
			{
			if (!pc.ObjSet.Contains(HomeLocation.GetHashCode()))
				{
				pc.ObjSet.Add(HomeLocation.GetHashCode());
				HomeLocation.CalcMaxSize(pc);
				}
			else pc.IncMax(1);
			}
		}
	if (HP != 0) pc.IncMax(1);
	if (Hunger != 0) pc.IncMax(1);
	if (ItemEffects != null)
		{
		pc.IncMax(1);
		pc.IncMax(1);
		for (int i_ItemEffects = 0; i_ItemEffects < ItemEffects.Count; i_ItemEffects++)
			{
			if (ItemEffects[i_ItemEffects] != null)
				{
				if (ItemEffects[i_ItemEffects].clItemEffect_ObjectID != 0)
					{
					pc.IncMax(1);
					}
				else
					{
					if (!pc.ObjSet.Contains(ItemEffects[i_ItemEffects].GetHashCode()))
						{
						pc.ObjSet.Add(ItemEffects[i_ItemEffects].GetHashCode());
						ItemEffects[i_ItemEffects].CalcMaxSize(pc);
						}
					else pc.IncMax(1);
					}
				}
			else pc.IncMax(1);
			}
		pc.IncMax(1);
		}
	if (Items != null)
		{
		pc.IncMax(1);
		pc.IncMax(1);
		for (int i_Items = 0; i_Items < Items.Count; i_Items++)
			{
			if (Items[i_Items] != null)
				{
				if (Items[i_Items].clItem_ObjectID != 0)
					{
					pc.IncMax(1);
					}
				else
					{
					if (!pc.ObjSet.Contains(Items[i_Items].GetHashCode()))
						{
						pc.ObjSet.Add(Items[i_Items].GetHashCode());
						Items[i_Items].CalcMaxSize(pc);
						}
					else pc.IncMax(1);
					}
				}
			else pc.IncMax(1);
			}
		pc.IncMax(1);
		}
	if (KnownSpells != null)
		{
		pc.IncMax(1);
		pc.IncMax(1);
		for (int i_KnownSpells = 0; i_KnownSpells < KnownSpells.Count; i_KnownSpells++)
			{
			if (KnownSpells[i_KnownSpells] != null)
				{
				if (KnownSpells[i_KnownSpells].clSpell_ObjectID != 0)
					{
					pc.IncMax(1);
					}
				else
					{
					if (!pc.ObjSet.Contains(KnownSpells[i_KnownSpells].GetHashCode()))
						{
						pc.ObjSet.Add(KnownSpells[i_KnownSpells].GetHashCode());
						KnownSpells[i_KnownSpells].CalcMaxSize(pc);
						}
					else pc.IncMax(1);
					}
				}
			else pc.IncMax(1);
			}
		pc.IncMax(1);
		}
	if (MaxEnergy != 0) pc.IncMax(1);
	// The test is against the empty string only, so a null Name or NickName counts one step, the
	// same as a non-empty one.
	if (Name != "") pc.IncMax(1);
	if (NickName != "") pc.IncMax(1);
	if (Origin != null)
		{
		pc.IncMax(1);
		pc.IncMax(1);
		for (int i_Origin = 0; i_Origin < Origin.Count; i_Origin++)
			{
			if (Origin[i_Origin] != null)
				{
				if (Origin[i_Origin].clOrigin_ObjectID != 0)
					{
					pc.IncMax(1);
					}
				else
					{
					if (!pc.ObjSet.Contains(Origin[i_Origin].GetHashCode()))
						{
						pc.ObjSet.Add(Origin[i_Origin].GetHashCode());
						Origin[i_Origin].CalcMaxSize(pc);
						}
					else pc.IncMax(1);
					}
				}
			else pc.IncMax(1);
			}
		pc.IncMax(1);
		}
	if (Perks != null)
		{
		pc.IncMax(1);
		pc.IncMax(1);
		for (int i_Perks = 0; i_Perks < Perks.Count; i_Perks++)
			{
			if (Perks[i_Perks] != null)
				{
				if (Perks[i_Perks].clPerk_ObjectID != 0)
					{
					pc.IncMax(1);
					}
				else
					{
					if (!pc.ObjSet.Contains(Perks[i_Perks].GetHashCode()))
						{
						pc.ObjSet.Add(Perks[i_Perks].GetHashCode());
						Perks[i_Perks].CalcMaxSize(pc);
						}
					else pc.IncMax(1);
					}
				}
			else pc.IncMax(1);
			}
		pc.IncMax(1);
		}
	if (Quest != null)
		{
		if (Quest.clQuest_ObjectID != 0)
			{
			pc.IncMax(1);
			}
		else
			{
			if (!pc.ObjSet.Contains(Quest.GetHashCode()))
				{
				pc.ObjSet.Add(Quest.GetHashCode());
				Quest.CalcMaxSize(pc);
				}
			else pc.IncMax(1);
			}
		}
	if (Relations != null)
		{
		pc.IncMax(1);
		pc.IncMax(1);
		for (int i_Relations = 0; i_Relations < Relations.Count; i_Relations++)
			{
			if (Relations[i_Relations] != null)
				{
				if (Relations[i_Relations].clRelation_ObjectID != 0)
					{
					pc.IncMax(1);
					}
				else
					{
					if (!pc.ObjSet.Contains(Relations[i_Relations].GetHashCode()))
						{
						pc.ObjSet.Add(Relations[i_Relations].GetHashCode());
						Relations[i_Relations].CalcMaxSize(pc);
						}
					else pc.IncMax(1);
					}
				}
			else pc.IncMax(1);
			}
		pc.IncMax(1);
		}
	if (Skills != null)
		{
		pc.IncMax(1);
		pc.IncMax(1);
		for (int i_Skills = 0; i_Skills < Skills.Count; i_Skills++)
			{
			if (Skills[i_Skills] != null)
				{
				if (Skills[i_Skills].clSkill_ObjectID != 0)
					{
					pc.IncMax(1);
					}
				else
					{
					if (!pc.ObjSet.Contains(Skills[i_Skills].GetHashCode()))
						{
						pc.ObjSet.Add(Skills[i_Skills].GetHashCode());
						Skills[i_Skills].CalcMaxSize(pc);
						}
					else pc.IncMax(1);
					}
				}
			else pc.IncMax(1);
			}
		pc.IncMax(1);
		}
	if (SleepTime != 0) pc.IncMax(1);
	if (SleepWish != 0) pc.IncMax(1);
	if (Spells != null)
		{
		pc.IncMax(1);
		pc.IncMax(1);
		for (int i_Spells = 0; i_Spells < Spells.Count; i_Spells++)
			{
			if (Spells[i_Spells] != null)
				{
				if (Spells[i_Spells].clSpellData_ObjectID != 0)
					{
					pc.IncMax(1);
					}
				else
					{
					if (!pc.ObjSet.Contains(Spells[i_Spells].GetHashCode()))
						{
						pc.ObjSet.Add(Spells[i_Spells].GetHashCode());
						Spells[i_Spells].CalcMaxSize(pc);
						}
					else pc.IncMax(1);
					}
				}
			else pc.IncMax(1);
			}
		pc.IncMax(1);
		}
	if (Stamina != 0) pc.IncMax(1);
	if (Stats != null)
		{
		pc.IncMax(1);
		pc.IncMax(1);
		for (int i_Stats = 0; i_Stats < Stats.Count; i_Stats++)
			{
			if (Stats[i_Stats] != null)
				{
				if (Stats[i_Stats].clStat_ObjectID != 0)
					{
					pc.IncMax(1);
					}
				else
					{
					if (!pc.ObjSet.Contains(Stats[i_Stats].GetHashCode()))
						{
						pc.ObjSet.Add(Stats[i_Stats].GetHashCode());
						Stats[i_Stats].CalcMaxSize(pc);
						}
					else pc.IncMax(1);
					}
				}
			else pc.IncMax(1);
			}
		pc.IncMax(1);
		}
	if (StatusLog != null)
		{
		if (StatusLog.clStatusLog_ObjectID != 0)
			{
			pc.IncMax(1);
			}
		else
			{
			if (!pc.ObjSet.Contains(StatusLog.GetHashCode()))
				{
				pc.ObjSet.Add(StatusLog.GetHashCode());
				StatusLog.CalcMaxSize(pc);
				}
			else pc.IncMax(1);
			}
		}
	if (TravelLocation != null)
		{
		if (TravelLocation.clLocation_ObjectID != 0)
			{
			pc.IncMax(1);
			}
		else
			{
			if (!pc.ObjSet.Contains(TravelLocation.GetHashCode()))
				{
				pc.ObjSet.Add(TravelLocation.GetHashCode());
				TravelLocation.CalcMaxSize(pc);
				}
			else pc.IncMax(1);
			}
		}
	if (TrueName != null)
		{
		if (TrueName.clCharacterName_ObjectID != 0)
			{
			pc.IncMax(1);
			}
		else
			{
			if (!pc.ObjSet.Contains(TrueName.GetHashCode()))
				{
				pc.ObjSet.Add(TrueName.GetHashCode());
				TrueName.CalcMaxSize(pc);
				}
			else pc.IncMax(1);
			}
		}
	// EffectSystem and ConditionSystem follow the single-reference pattern even though they come
	// after the alphabetical run of other fields.
	if (EffectSystem != null)
		{
		if (EffectSystem.clEffectSystem_ObjectID != 0)
			{
			pc.IncMax(1);
			}
		else
			{
			if (!pc.ObjSet.Contains(EffectSystem.GetHashCode()))
				{
				pc.ObjSet.Add(EffectSystem.GetHashCode());
				EffectSystem.CalcMaxSize(pc);
				}
			else pc.IncMax(1);
			}
		}
	if (ConditionSystem != null)
		{
		if (ConditionSystem.clConditionSystem_ObjectID != 0)
			{
			pc.IncMax(1);
			}
		else
			{
			if (!pc.ObjSet.Contains(ConditionSystem.GetHashCode()))
				{
				pc.ObjSet.Add(ConditionSystem.GetHashCode());
				ConditionSystem.CalcMaxSize(pc);
				}
			else pc.IncMax(1);
			}
		}
	// Final direct bump, pairing with the one at the start.
	pc.MaxValue++;
	}



/// <summary>
/// The saver is created with prg, which may be null; in that case no total is computed and the
/// saver gets no ProgressCalc.
/// </summary>
public override void Save(string fileName, ProgressCalc prg = null)
	{
	// This must run before the saver starts, so the progress maximum is known when steps begin to
	// be reported.
	if (prg != null) CalcMaxSize(prg);
	byte[] data; 
	using (FileStringSaver saver = new FileStringSaver(prg))
		{
		// The hash code is cast to uint before formatting, so a negative hash gives digits only.
		// For example, -1 becomes "4294967295".
		Save(saver, "clCharacter", "76022725F5247906", ((uint)GetHashCode()).ToString(), "");
		// The bytes are taken inside the using block, while the saver is still undisposed.
		data = saver.ToArray();
		}
	// The file is written only after serialization finishes. If Save or ToArray throws, the
	// exception leaves the method before this line and no file is written.
	File.WriteAllBytes(fileName, data);
	}



/// <summary>
/// Uses the same arguments to the inner Save as the byte-array path, but the saver is given the
/// file name, and this method makes no separate write call.
/// </summary>
public override void SaveStr(string fileName, ProgressCalc prg = null)
	{
	if (prg != null) CalcMaxSize(prg);
	// Disposing the saver at the end of the block is the last step here. Nothing is read back from
	// the saver afterwards.
	using (FileStringSaver saver = new FileStringSaver(fileName, prg))
		{
		Save(saver, "clCharacter", "76022725F5247906", ((uint)GetHashCode()).ToString(), "");
		}
	}
}
}
