/*
 * Sizes a walk over GameData's static collections into a ProgressCalc. MaxValue is bumped once on
 * entry and once on exit, and between those the method visits a fixed sequence of lists and two
 * single references. Each element is either counted with one IncMax(1) or handed the same pc
 * through its own CalcMaxSize, so nested objects add their share to one shared total. pc.ObjSet is
 * shared by all these calls and collects the hash codes of objects already descended into. An
 * object met again, from another list or from inside a nested walk, therefore costs one IncMax(1)
 * instead of a second walk. The caller must supply a pc whose ObjSet is usable, and nothing here
 * clears it.
 */
using System;
using System.Linq;

namespace LogicEngine
{
	public static partial class GameData
	{
		/// <summary>
		/// Returns nothing; the result is whatever pc.MaxValue and the IncMax calls accumulate. For
		/// each list the cost is two IncMax(1) calls before the loop, one element step per slot,
		/// and one call after. For example, four elements whose IDs are all nonzero give 2 + 4 + 1
		/// = 7 calls. A null list or null single reference contributes nothing, while an empty list
		/// still contributes 3.
		/// </summary>
		private static void CalcMaxSize(ProgressCalc pc)

		{

			// A direct increment rather than an IncMax call, paired with the one on the method's
			// last line. When every collection is null, no IncMax call is made and pc.MaxValue
			// grows by exactly 2.
			pc.MaxValue++;



			// A null StatParameters is skipped entirely, unlike an empty one. The same
			// null-versus-empty rule holds for every list section that follows.
			if (StatParameters != null)
			{
				// First of two fixed IncMax(1) calls made before any element is examined, whatever
				// the list's length.
				pc.IncMax(1);
				// Second fixed call. Together with the call after the loop, each non-null list
				// costs three IncMax(1) calls of its own on top of its elements.
				pc.IncMax(1);
				// Walks by index, front to back, and re-reads Count on each pass. This
				// front-to-back order decides which slot reaches a shared object first and
				// therefore gets to walk it.
				for (int StatParameters_index = 0; StatParameters_index < StatParameters.Count; StatParameters_index++)
				{
				// A null slot is not skipped silently: the trailing else gives it one IncMax(1). A
				// list of three with one null slot still yields three element steps.
				if (StatParameters[StatParameters_index] != null)
				{
				// A nonzero ParameterType_ObjectID means the element is counted with one IncMax(1)
				// and never walked; only elements with a zero ID are descended into. The
				// Parameters list further down tests a differently named field,
				// clParameterType_ObjectID.
				if (StatParameters[StatParameters_index].ParameterType_ObjectID != 0)
				{
				// One call per element whose ID is already set, no matter how much that element
				// holds.
				pc.IncMax(1);
				}
				else
				{
				// Deduplication step: if the element's hash code is already in pc.ObjSet, the else
				// below counts it with one IncMax(1) and skips the walk. For example, the same
				// zero-ID object at indexes 0 and 3 is walked at index 0 and costs one call at
				// index 3. Objects with equal hash codes count as the same visit.
				if (!pc.ObjSet.Contains(StatParameters[StatParameters_index].GetHashCode()))
				{
				// The hash goes into ObjSet before the recursive call. If the element's own walk
				// leads back to it, that inner encounter finds the hash and ends with one
				// IncMax(1) instead of recursing again.
				pc.ObjSet.Add(StatParameters[StatParameters_index].GetHashCode());
				// Passes the same pc, so the element's contents add to the shared total. Hashes it
				// records land in the ObjSet that every later section here checks.
				StatParameters[StatParameters_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				// Closing call for the list, made even when StatParameters holds no elements.
				pc.IncMax(1);
			}


			// QuestTypes elements are tested on clQuestType_ObjectID. Two slots, one null and one
			// with a nonzero ID, give 2 + 1 + 1 + 1 = 5 IncMax(1) calls.
			if (QuestTypes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int QuestTypes_index = 0; QuestTypes_index < QuestTypes.Count; QuestTypes_index++)
				{
				if (QuestTypes[QuestTypes_index] != null)
				{
				if (QuestTypes[QuestTypes_index].clQuestType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(QuestTypes[QuestTypes_index].GetHashCode()))
				{
				pc.ObjSet.Add(QuestTypes[QuestTypes_index].GetHashCode());
				QuestTypes[QuestTypes_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// QuestDanger elements are tested on clQuestPredict_ObjectID, the same field
			// QuestSuccess checks next. A zero-ID object placed in both lists is walked here and
			// costs only one IncMax(1) there.
			if (QuestDanger != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int QuestDanger_index = 0; QuestDanger_index < QuestDanger.Count; QuestDanger_index++)
				{
				if (QuestDanger[QuestDanger_index] != null)
				{
				if (QuestDanger[QuestDanger_index].clQuestPredict_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(QuestDanger[QuestDanger_index].GetHashCode()))
				{
				pc.ObjSet.Add(QuestDanger[QuestDanger_index].GetHashCode());
				QuestDanger[QuestDanger_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// QuestSuccess runs after QuestDanger, so the hash of any object the two lists share
			// is already in ObjSet when this loop reaches it.
			if (QuestSuccess != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int QuestSuccess_index = 0; QuestSuccess_index < QuestSuccess.Count; QuestSuccess_index++)
				{
				if (QuestSuccess[QuestSuccess_index] != null)
				{
				if (QuestSuccess[QuestSuccess_index].clQuestPredict_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(QuestSuccess[QuestSuccess_index].GetHashCode()))
				{
				pc.ObjSet.Add(QuestSuccess[QuestSuccess_index].GetHashCode());
				QuestSuccess[QuestSuccess_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// QuestCaution elements are tested on clQuestRules_ObjectID, the field
			// QuestPathfinding also uses.
			if (QuestCaution != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int QuestCaution_index = 0; QuestCaution_index < QuestCaution.Count; QuestCaution_index++)
				{
				if (QuestCaution[QuestCaution_index] != null)
				{
				if (QuestCaution[QuestCaution_index].clQuestRules_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(QuestCaution[QuestCaution_index].GetHashCode()))
				{
				pc.ObjSet.Add(QuestCaution[QuestCaution_index].GetHashCode());
				QuestCaution[QuestCaution_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// QuestPathfinding uses the same clQuestRules_ObjectID test. A zero-ID element already
			// walked under QuestCaution adds only one more call here.
			if (QuestPathfinding != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int QuestPathfinding_index = 0; QuestPathfinding_index < QuestPathfinding.Count; QuestPathfinding_index++)
				{
				if (QuestPathfinding[QuestPathfinding_index] != null)
				{
				if (QuestPathfinding[QuestPathfinding_index].clQuestRules_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(QuestPathfinding[QuestPathfinding_index].GetHashCode()))
				{
				pc.ObjSet.Add(QuestPathfinding[QuestPathfinding_index].GetHashCode());
				QuestPathfinding[QuestPathfinding_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// QuestStates elements are tested on clQuestState_ObjectID. An empty, non-null
			// QuestStates still adds its three framing calls.
			if (QuestStates != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int QuestStates_index = 0; QuestStates_index < QuestStates.Count; QuestStates_index++)
				{
				if (QuestStates[QuestStates_index] != null)
				{
				if (QuestStates[QuestStates_index].clQuestState_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(QuestStates[QuestStates_index].GetHashCode()))
				{
				pc.ObjSet.Add(QuestStates[QuestStates_index].GetHashCode());
				QuestStates[QuestStates_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// FlavourTexts elements are tested on clFlavourText_ObjectID. A list of two null slots
			// costs 2 + 1 + 1 + 1 = 5 calls and no walks.
			if (FlavourTexts != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int FlavourTexts_index = 0; FlavourTexts_index < FlavourTexts.Count; FlavourTexts_index++)
				{
				if (FlavourTexts[FlavourTexts_index] != null)
				{
				if (FlavourTexts[FlavourTexts_index].clFlavourText_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(FlavourTexts[FlavourTexts_index].GetHashCode()))
				{
				pc.ObjSet.Add(FlavourTexts[FlavourTexts_index].GetHashCode());
				FlavourTexts[FlavourTexts_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// QuestEvents elements use clQuestEventType_ObjectID to decide between a single call
			// and a walk.
			if (QuestEvents != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int QuestEvents_index = 0; QuestEvents_index < QuestEvents.Count; QuestEvents_index++)
				{
				if (QuestEvents[QuestEvents_index] != null)
				{
				if (QuestEvents[QuestEvents_index].clQuestEventType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(QuestEvents[QuestEvents_index].GetHashCode()))
				{
				pc.ObjSet.Add(QuestEvents[QuestEvents_index].GetHashCode());
				QuestEvents[QuestEvents_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// QuestDecisions elements are tested on clDecision_ObjectID, a field name without the
			// Quest prefix that the list carries.
			if (QuestDecisions != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int QuestDecisions_index = 0; QuestDecisions_index < QuestDecisions.Count; QuestDecisions_index++)
				{
				if (QuestDecisions[QuestDecisions_index] != null)
				{
				if (QuestDecisions[QuestDecisions_index].clDecision_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(QuestDecisions[QuestDecisions_index].GetHashCode()))
				{
				pc.ObjSet.Add(QuestDecisions[QuestDecisions_index].GetHashCode());
				QuestDecisions[QuestDecisions_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// First of the Log-prefixed lists; LogObjectTypes elements are tested on
			// clLogObjectType_ObjectID.
			if (LogObjectTypes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int LogObjectTypes_index = 0; LogObjectTypes_index < LogObjectTypes.Count; LogObjectTypes_index++)
				{
				if (LogObjectTypes[LogObjectTypes_index] != null)
				{
				if (LogObjectTypes[LogObjectTypes_index].clLogObjectType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(LogObjectTypes[LogObjectTypes_index].GetHashCode()))
				{
				pc.ObjSet.Add(LogObjectTypes[LogObjectTypes_index].GetHashCode());
				LogObjectTypes[LogObjectTypes_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// LogEventTypes elements are tested on clLogEventType_ObjectID and walked front to
			// back like the other lists.
			if (LogEventTypes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int LogEventTypes_index = 0; LogEventTypes_index < LogEventTypes.Count; LogEventTypes_index++)
				{
				if (LogEventTypes[LogEventTypes_index] != null)
				{
				if (LogEventTypes[LogEventTypes_index].clLogEventType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(LogEventTypes[LogEventTypes_index].GetHashCode()))
				{
				pc.ObjSet.Add(LogEventTypes[LogEventTypes_index].GetHashCode());
				LogEventTypes[LogEventTypes_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// LogTexts elements are tested on clLogText_ObjectID. Five unseen zero-ID entries give
			// three framing calls plus five recursive walks and no per-element IncMax.
			if (LogTexts != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int LogTexts_index = 0; LogTexts_index < LogTexts.Count; LogTexts_index++)
				{
				if (LogTexts[LogTexts_index] != null)
				{
				if (LogTexts[LogTexts_index].clLogText_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(LogTexts[LogTexts_index].GetHashCode()))
				{
				pc.ObjSet.Add(LogTexts[LogTexts_index].GetHashCode());
				LogTexts[LogTexts_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// LogBlockTypes elements are tested on clLogBlockType_ObjectID. Any block objects
			// reached from earlier log walks are already in ObjSet by this point.
			if (LogBlockTypes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int LogBlockTypes_index = 0; LogBlockTypes_index < LogBlockTypes.Count; LogBlockTypes_index++)
				{
				if (LogBlockTypes[LogBlockTypes_index] != null)
				{
				if (LogBlockTypes[LogBlockTypes_index].clLogBlockType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(LogBlockTypes[LogBlockTypes_index].GetHashCode()))
				{
				pc.ObjSet.Add(LogBlockTypes[LogBlockTypes_index].GetHashCode());
				LogBlockTypes[LogBlockTypes_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// LogActions elements are tested on clLogAction_ObjectID.
			if (LogActions != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int LogActions_index = 0; LogActions_index < LogActions.Count; LogActions_index++)
				{
				if (LogActions[LogActions_index] != null)
				{
				if (LogActions[LogActions_index].clLogAction_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(LogActions[LogActions_index].GetHashCode()))
				{
				pc.ObjSet.Add(LogActions[LogActions_index].GetHashCode());
				LogActions[LogActions_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// LogIcons is the last Log-prefixed list; its elements are tested on
			// clLogIcon_ObjectID.
			if (LogIcons != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int LogIcons_index = 0; LogIcons_index < LogIcons.Count; LogIcons_index++)
				{
				if (LogIcons[LogIcons_index] != null)
				{
				if (LogIcons[LogIcons_index].clLogIcon_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(LogIcons[LogIcons_index].GetHashCode()))
				{
				pc.ObjSet.Add(LogIcons[LogIcons_index].GetHashCode());
				LogIcons[LogIcons_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}




			// StartStats is a single reference, not a list, so it gets no framing IncMax calls.
			// When null it adds nothing; otherwise it adds either one IncMax(1) or its own walk.
			if (StartStats != null)
			{
				// Tested on StatSystem_ObjectID, a field name without the cl prefix. A nonzero
				// value means one call and no descent.
				if (StartStats.StatSystem_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				// Same hash check as for list elements. If an earlier section's nested walk
				// already recorded StartStats, it is counted once here rather than walked again.
				if (!pc.ObjSet.Contains(StartStats.GetHashCode()))
				{
				pc.ObjSet.Add(StartStats.GetHashCode());
			StartStats.CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
			}



			// CharacterPrototype is the second single reference and is handled like StartStats,
			// but tested on clCharacter_ObjectID.
			if (CharacterPrototype != null)
			{
				if (CharacterPrototype.clCharacter_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				// A prototype whose hash an earlier walk already put in ObjSet costs one IncMax(1)
				// here instead of a second descent.
				if (!pc.ObjSet.Contains(CharacterPrototype.GetHashCode()))
				{
				pc.ObjSet.Add(CharacterPrototype.GetHashCode());
			CharacterPrototype.CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
			}


			// Stats elements are tested on clStatType_ObjectID. Stats runs after StartStats, so an
			// element whose hash StartStats' walk recorded is counted but not walked.
			if (Stats != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Stats_index = 0; Stats_index < Stats.Count; Stats_index++)
				{
				if (Stats[Stats_index] != null)
				{
				if (Stats[Stats_index].clStatType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Stats[Stats_index].GetHashCode()))
				{
				pc.ObjSet.Add(Stats[Stats_index].GetHashCode());
				Stats[Stats_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Skills elements are tested on clSkillType_ObjectID. Three nonzero-ID skills give 2 +
			// 3 + 1 = 6 calls.
			if (Skills != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Skills_index = 0; Skills_index < Skills.Count; Skills_index++)
				{
				if (Skills[Skills_index] != null)
				{
				if (Skills[Skills_index].clSkillType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Skills[Skills_index].GetHashCode()))
				{
				pc.ObjSet.Add(Skills[Skills_index].GetHashCode());
				Skills[Skills_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// SkillChecks elements are tested on clSkillCheckType_ObjectID.
			if (SkillChecks != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int SkillChecks_index = 0; SkillChecks_index < SkillChecks.Count; SkillChecks_index++)
				{
				if (SkillChecks[SkillChecks_index] != null)
				{
				if (SkillChecks[SkillChecks_index].clSkillCheckType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(SkillChecks[SkillChecks_index].GetHashCode()))
				{
				pc.ObjSet.Add(SkillChecks[SkillChecks_index].GetHashCode());
				SkillChecks[SkillChecks_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Perks elements are tested on clPerkType_ObjectID.
			if (Perks != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Perks_index = 0; Perks_index < Perks.Count; Perks_index++)
				{
				if (Perks[Perks_index] != null)
				{
				if (Perks[Perks_index].clPerkType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Perks[Perks_index].GetHashCode()))
				{
				pc.ObjSet.Add(Perks[Perks_index].GetHashCode());
				Perks[Perks_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Origins elements are tested on clOrigin_ObjectID.
			if (Origins != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Origins_index = 0; Origins_index < Origins.Count; Origins_index++)
				{
				if (Origins[Origins_index] != null)
				{
				if (Origins[Origins_index].clOrigin_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Origins[Origins_index].GetHashCode()))
				{
				pc.ObjSet.Add(Origins[Origins_index].GetHashCode());
				Origins[Origins_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Crafts elements are tested on clCraftType_ObjectID.
			if (Crafts != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Crafts_index = 0; Crafts_index < Crafts.Count; Crafts_index++)
				{
				if (Crafts[Crafts_index] != null)
				{
				if (Crafts[Crafts_index].clCraftType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Crafts[Crafts_index].GetHashCode()))
				{
				pc.ObjSet.Add(Crafts[Crafts_index].GetHashCode());
				Crafts[Crafts_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// ConditionGroups runs before Conditions. A condition object recorded in ObjSet during
			// a group's walk costs one IncMax(1) when Conditions lists it.
			if (ConditionGroups != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int ConditionGroups_index = 0; ConditionGroups_index < ConditionGroups.Count; ConditionGroups_index++)
				{
				if (ConditionGroups[ConditionGroups_index] != null)
				{
				if (ConditionGroups[ConditionGroups_index].clConditionGroup_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(ConditionGroups[ConditionGroups_index].GetHashCode()))
				{
				pc.ObjSet.Add(ConditionGroups[ConditionGroups_index].GetHashCode());
				ConditionGroups[ConditionGroups_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Conditions elements are tested on clConditionType_ObjectID.
			if (Conditions != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Conditions_index = 0; Conditions_index < Conditions.Count; Conditions_index++)
				{
				if (Conditions[Conditions_index] != null)
				{
				if (Conditions[Conditions_index].clConditionType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Conditions[Conditions_index].GetHashCode()))
				{
				pc.ObjSet.Add(Conditions[Conditions_index].GetHashCode());
				Conditions[Conditions_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// CharacterNames elements are tested on clCharacterName_ObjectID.
			if (CharacterNames != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int CharacterNames_index = 0; CharacterNames_index < CharacterNames.Count; CharacterNames_index++)
				{
				if (CharacterNames[CharacterNames_index] != null)
				{
				if (CharacterNames[CharacterNames_index].clCharacterName_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(CharacterNames[CharacterNames_index].GetHashCode()))
				{
				pc.ObjSet.Add(CharacterNames[CharacterNames_index].GetHashCode());
				CharacterNames[CharacterNames_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// CharacterEvents elements are tested on clCharacterEventType_ObjectID.
			if (CharacterEvents != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int CharacterEvents_index = 0; CharacterEvents_index < CharacterEvents.Count; CharacterEvents_index++)
				{
				if (CharacterEvents[CharacterEvents_index] != null)
				{
				if (CharacterEvents[CharacterEvents_index].clCharacterEventType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(CharacterEvents[CharacterEvents_index].GetHashCode()))
				{
				pc.ObjSet.Add(CharacterEvents[CharacterEvents_index].GetHashCode());
				CharacterEvents[CharacterEvents_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// MoodConditions elements are tested on clMoodCondition_ObjectID.
			if (MoodConditions != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int MoodConditions_index = 0; MoodConditions_index < MoodConditions.Count; MoodConditions_index++)
				{
				if (MoodConditions[MoodConditions_index] != null)
				{
				if (MoodConditions[MoodConditions_index].clMoodCondition_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(MoodConditions[MoodConditions_index].GetHashCode()))
				{
				pc.ObjSet.Add(MoodConditions[MoodConditions_index].GetHashCode());
				MoodConditions[MoodConditions_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// FaceGroups, FaceParts and FaceSubgroups are visited in that order; this first one
			// tests clFaceGroup_ObjectID.
			if (FaceGroups != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int FaceGroups_index = 0; FaceGroups_index < FaceGroups.Count; FaceGroups_index++)
				{
				if (FaceGroups[FaceGroups_index] != null)
				{
				if (FaceGroups[FaceGroups_index].clFaceGroup_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(FaceGroups[FaceGroups_index].GetHashCode()))
				{
				pc.ObjSet.Add(FaceGroups[FaceGroups_index].GetHashCode());
				FaceGroups[FaceGroups_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// FaceParts elements are tested on clFacePart_ObjectID, after FaceGroups has had its
			// chance to walk shared parts.
			if (FaceParts != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int FaceParts_index = 0; FaceParts_index < FaceParts.Count; FaceParts_index++)
				{
				if (FaceParts[FaceParts_index] != null)
				{
				if (FaceParts[FaceParts_index].clFacePart_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(FaceParts[FaceParts_index].GetHashCode()))
				{
				pc.ObjSet.Add(FaceParts[FaceParts_index].GetHashCode());
				FaceParts[FaceParts_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// FaceSubgroups elements are tested on clFaceSubgroup_ObjectID, last of the three face
			// lists.
			if (FaceSubgroups != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int FaceSubgroups_index = 0; FaceSubgroups_index < FaceSubgroups.Count; FaceSubgroups_index++)
				{
				if (FaceSubgroups[FaceSubgroups_index] != null)
				{
				if (FaceSubgroups[FaceSubgroups_index].clFaceSubgroup_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(FaceSubgroups[FaceSubgroups_index].GetHashCode()))
				{
				pc.ObjSet.Add(FaceSubgroups[FaceSubgroups_index].GetHashCode());
				FaceSubgroups[FaceSubgroups_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// RelationConditions elements are tested on clRelationCondition_ObjectID.
			if (RelationConditions != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int RelationConditions_index = 0; RelationConditions_index < RelationConditions.Count; RelationConditions_index++)
				{
				if (RelationConditions[RelationConditions_index] != null)
				{
				if (RelationConditions[RelationConditions_index].clRelationCondition_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(RelationConditions[RelationConditions_index].GetHashCode()))
				{
				pc.ObjSet.Add(RelationConditions[RelationConditions_index].GetHashCode());
				RelationConditions[RelationConditions_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Reactions elements are tested on clReactionStates_ObjectID, a field whose name does
			// not follow the list name.
			if (Reactions != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Reactions_index = 0; Reactions_index < Reactions.Count; Reactions_index++)
				{
				if (Reactions[Reactions_index] != null)
				{
				if (Reactions[Reactions_index].clReactionStates_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Reactions[Reactions_index].GetHashCode()))
				{
				pc.ObjSet.Add(Reactions[Reactions_index].GetHashCode());
				Reactions[Reactions_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// StatChecks elements are tested on clStatCheckType_ObjectID.
			if (StatChecks != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int StatChecks_index = 0; StatChecks_index < StatChecks.Count; StatChecks_index++)
				{
				if (StatChecks[StatChecks_index] != null)
				{
				if (StatChecks[StatChecks_index].clStatCheckType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(StatChecks[StatChecks_index].GetHashCode()))
				{
				pc.ObjSet.Add(StatChecks[StatChecks_index].GetHashCode());
				StatChecks[StatChecks_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// BodyParts elements are tested on clWoundTable_ObjectID, the same field BodyDamage
			// uses two sections later.
			if (BodyParts != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int BodyParts_index = 0; BodyParts_index < BodyParts.Count; BodyParts_index++)
				{
				if (BodyParts[BodyParts_index] != null)
				{
				if (BodyParts[BodyParts_index].clWoundTable_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(BodyParts[BodyParts_index].GetHashCode()))
				{
				pc.ObjSet.Add(BodyParts[BodyParts_index].GetHashCode());
				BodyParts[BodyParts_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// ConditionEvolve elements are tested on clConditionEvolve_ObjectID. This section sits
			// between the two wound-table lists.
			if (ConditionEvolve != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int ConditionEvolve_index = 0; ConditionEvolve_index < ConditionEvolve.Count; ConditionEvolve_index++)
				{
				if (ConditionEvolve[ConditionEvolve_index] != null)
				{
				if (ConditionEvolve[ConditionEvolve_index].clConditionEvolve_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(ConditionEvolve[ConditionEvolve_index].GetHashCode()))
				{
				pc.ObjSet.Add(ConditionEvolve[ConditionEvolve_index].GetHashCode());
				ConditionEvolve[ConditionEvolve_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// BodyDamage uses the same clWoundTable_ObjectID test as BodyParts. A zero-ID object
			// in both lists is walked under BodyParts and counted once here.
			if (BodyDamage != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int BodyDamage_index = 0; BodyDamage_index < BodyDamage.Count; BodyDamage_index++)
				{
				if (BodyDamage[BodyDamage_index] != null)
				{
				if (BodyDamage[BodyDamage_index].clWoundTable_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(BodyDamage[BodyDamage_index].GetHashCode()))
				{
				pc.ObjSet.Add(BodyDamage[BodyDamage_index].GetHashCode());
				BodyDamage[BodyDamage_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// SkillGroups elements are tested on clSkillGroup_ObjectID.
			if (SkillGroups != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int SkillGroups_index = 0; SkillGroups_index < SkillGroups.Count; SkillGroups_index++)
				{
				if (SkillGroups[SkillGroups_index] != null)
				{
				if (SkillGroups[SkillGroups_index].clSkillGroup_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(SkillGroups[SkillGroups_index].GetHashCode()))
				{
				pc.ObjSet.Add(SkillGroups[SkillGroups_index].GetHashCode());
				SkillGroups[SkillGroups_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// ItemGroups runs before Items, so items already recorded during a group's walk cost
			// one call each in the next section.
			if (ItemGroups != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int ItemGroups_index = 0; ItemGroups_index < ItemGroups.Count; ItemGroups_index++)
				{
				if (ItemGroups[ItemGroups_index] != null)
				{
				if (ItemGroups[ItemGroups_index].clItemGroup_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(ItemGroups[ItemGroups_index].GetHashCode()))
				{
				pc.ObjSet.Add(ItemGroups[ItemGroups_index].GetHashCode());
				ItemGroups[ItemGroups_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Items elements are tested on clItemType_ObjectID. An Items list of one zero-ID entry
			// already in ObjSet costs 2 + 1 + 1 = 4 calls.
			if (Items != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Items_index = 0; Items_index < Items.Count; Items_index++)
				{
				if (Items[Items_index] != null)
				{
				if (Items[Items_index].clItemType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Items[Items_index].GetHashCode()))
				{
				pc.ObjSet.Add(Items[Items_index].GetHashCode());
				Items[Items_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// ItemLegal elements are tested on clItemLegal_ObjectID.
			if (ItemLegal != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int ItemLegal_index = 0; ItemLegal_index < ItemLegal.Count; ItemLegal_index++)
				{
				if (ItemLegal[ItemLegal_index] != null)
				{
				if (ItemLegal[ItemLegal_index].clItemLegal_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(ItemLegal[ItemLegal_index].GetHashCode()))
				{
				pc.ObjSet.Add(ItemLegal[ItemLegal_index].GetHashCode());
				ItemLegal[ItemLegal_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// IngredientProperty elements are tested on clIngredientPropertyType_ObjectID.
			if (IngredientProperty != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int IngredientProperty_index = 0; IngredientProperty_index < IngredientProperty.Count; IngredientProperty_index++)
				{
				if (IngredientProperty[IngredientProperty_index] != null)
				{
				if (IngredientProperty[IngredientProperty_index].clIngredientPropertyType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(IngredientProperty[IngredientProperty_index].GetHashCode()))
				{
				pc.ObjSet.Add(IngredientProperty[IngredientProperty_index].GetHashCode());
				IngredientProperty[IngredientProperty_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Recipe elements are tested on clRecipe_ObjectID.
			if (Recipe != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Recipe_index = 0; Recipe_index < Recipe.Count; Recipe_index++)
				{
				if (Recipe[Recipe_index] != null)
				{
				if (Recipe[Recipe_index].clRecipe_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Recipe[Recipe_index].GetHashCode()))
				{
				pc.ObjSet.Add(Recipe[Recipe_index].GetHashCode());
				Recipe[Recipe_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// ItemState elements are tested on clItemState_ObjectID.
			if (ItemState != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int ItemState_index = 0; ItemState_index < ItemState.Count; ItemState_index++)
				{
				if (ItemState[ItemState_index] != null)
				{
				if (ItemState[ItemState_index].clItemState_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(ItemState[ItemState_index].GetHashCode()))
				{
				pc.ObjSet.Add(ItemState[ItemState_index].GetHashCode());
				ItemState[ItemState_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Books elements are tested on clBookType_ObjectID.
			if (Books != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Books_index = 0; Books_index < Books.Count; Books_index++)
				{
				if (Books[Books_index] != null)
				{
				if (Books[Books_index].clBookType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Books[Books_index].GetHashCode()))
				{
				pc.ObjSet.Add(Books[Books_index].GetHashCode());
				Books[Books_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}




			// StartingEquipment elements are tested on clLoot_ObjectID. The Loot list further down
			// checks clLootTable_ObjectID instead.
			if (StartingEquipment != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int StartingEquipment_index = 0; StartingEquipment_index < StartingEquipment.Count; StartingEquipment_index++)
				{
				if (StartingEquipment[StartingEquipment_index] != null)
				{
				if (StartingEquipment[StartingEquipment_index].clLoot_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(StartingEquipment[StartingEquipment_index].GetHashCode()))
				{
				pc.ObjSet.Add(StartingEquipment[StartingEquipment_index].GetHashCode());
				StartingEquipment[StartingEquipment_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// EquipmentSlots elements are tested on clEquipmentSlot_ObjectID.
			if (EquipmentSlots != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int EquipmentSlots_index = 0; EquipmentSlots_index < EquipmentSlots.Count; EquipmentSlots_index++)
				{
				if (EquipmentSlots[EquipmentSlots_index] != null)
				{
				if (EquipmentSlots[EquipmentSlots_index].clEquipmentSlot_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(EquipmentSlots[EquipmentSlots_index].GetHashCode()))
				{
				pc.ObjSet.Add(EquipmentSlots[EquipmentSlots_index].GetHashCode());
				EquipmentSlots[EquipmentSlots_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Loot elements are tested on clLootTable_ObjectID. This runs after StartingEquipment,
			// whose walks may already have recorded some of these objects.
			if (Loot != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Loot_index = 0; Loot_index < Loot.Count; Loot_index++)
				{
				if (Loot[Loot_index] != null)
				{
				if (Loot[Loot_index].clLootTable_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Loot[Loot_index].GetHashCode()))
				{
				pc.ObjSet.Add(Loot[Loot_index].GetHashCode());
				Loot[Loot_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}

			// Biomes elements are tested on clBiomeType_ObjectID.
			if (Biomes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Biomes_index = 0; Biomes_index < Biomes.Count; Biomes_index++)
				{
				if (Biomes[Biomes_index] != null)
				{
				if (Biomes[Biomes_index].clBiomeType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Biomes[Biomes_index].GetHashCode()))
				{
				pc.ObjSet.Add(Biomes[Biomes_index].GetHashCode());
				Biomes[Biomes_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// LocationTypes elements are tested on clLocationType_ObjectID.
			if (LocationTypes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int LocationTypes_index = 0; LocationTypes_index < LocationTypes.Count; LocationTypes_index++)
				{
				if (LocationTypes[LocationTypes_index] != null)
				{
				if (LocationTypes[LocationTypes_index].clLocationType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(LocationTypes[LocationTypes_index].GetHashCode()))
				{
				pc.ObjSet.Add(LocationTypes[LocationTypes_index].GetHashCode());
				LocationTypes[LocationTypes_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}




			// Reputation elements are tested on clReputation_ObjectID.
			if (Reputation != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Reputation_index = 0; Reputation_index < Reputation.Count; Reputation_index++)
				{
				if (Reputation[Reputation_index] != null)
				{
				if (Reputation[Reputation_index].clReputation_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Reputation[Reputation_index].GetHashCode()))
				{
				pc.ObjSet.Add(Reputation[Reputation_index].GetHashCode());
				Reputation[Reputation_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Creatures elements are tested on CreatureType_ObjectID, a field name without the cl
			// prefix most other lists use.
			if (Creatures != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Creatures_index = 0; Creatures_index < Creatures.Count; Creatures_index++)
				{
				if (Creatures[Creatures_index] != null)
				{
				if (Creatures[Creatures_index].CreatureType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Creatures[Creatures_index].GetHashCode()))
				{
				pc.ObjSet.Add(Creatures[Creatures_index].GetHashCode());
				Creatures[Creatures_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// MapNames elements are tested on clMapName_ObjectID.
			if (MapNames != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int MapNames_index = 0; MapNames_index < MapNames.Count; MapNames_index++)
				{
				if (MapNames[MapNames_index] != null)
				{
				if (MapNames[MapNames_index].clMapName_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(MapNames[MapNames_index].GetHashCode()))
				{
				pc.ObjSet.Add(MapNames[MapNames_index].GetHashCode());
				MapNames[MapNames_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// LocationGroups elements are tested on clLocationGroup_ObjectID.
			if (LocationGroups != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int LocationGroups_index = 0; LocationGroups_index < LocationGroups.Count; LocationGroups_index++)
				{
				if (LocationGroups[LocationGroups_index] != null)
				{
				if (LocationGroups[LocationGroups_index].clLocationGroup_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(LocationGroups[LocationGroups_index].GetHashCode()))
				{
				pc.ObjSet.Add(LocationGroups[LocationGroups_index].GetHashCode());
				LocationGroups[LocationGroups_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// CreatureGroups elements are tested on clCreatureGroup_ObjectID. This runs after
			// Creatures, so creatures already walked there add one call each if a group's walk
			// meets them again.
			if (CreatureGroups != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int CreatureGroups_index = 0; CreatureGroups_index < CreatureGroups.Count; CreatureGroups_index++)
				{
				if (CreatureGroups[CreatureGroups_index] != null)
				{
				if (CreatureGroups[CreatureGroups_index].clCreatureGroup_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(CreatureGroups[CreatureGroups_index].GetHashCode()))
				{
				pc.ObjSet.Add(CreatureGroups[CreatureGroups_index].GetHashCode());
				CreatureGroups[CreatureGroups_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// EnemyGroups elements are tested on clEnemyGroup_ObjectID.
			if (EnemyGroups != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int EnemyGroups_index = 0; EnemyGroups_index < EnemyGroups.Count; EnemyGroups_index++)
				{
				if (EnemyGroups[EnemyGroups_index] != null)
				{
				if (EnemyGroups[EnemyGroups_index].clEnemyGroup_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(EnemyGroups[EnemyGroups_index].GetHashCode()))
				{
				pc.ObjSet.Add(EnemyGroups[EnemyGroups_index].GetHashCode());
				EnemyGroups[EnemyGroups_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// MapEvents elements are tested on EventType_ObjectID, while the Events list later
			// checks clEventType_ObjectID.
			if (MapEvents != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int MapEvents_index = 0; MapEvents_index < MapEvents.Count; MapEvents_index++)
				{
				if (MapEvents[MapEvents_index] != null)
				{
				if (MapEvents[MapEvents_index].EventType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(MapEvents[MapEvents_index].GetHashCode()))
				{
				pc.ObjSet.Add(MapEvents[MapEvents_index].GetHashCode());
				MapEvents[MapEvents_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Rooms elements are tested on clRoomType_ObjectID.
			if (Rooms != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Rooms_index = 0; Rooms_index < Rooms.Count; Rooms_index++)
				{
				if (Rooms[Rooms_index] != null)
				{
				if (Rooms[Rooms_index].clRoomType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Rooms[Rooms_index].GetHashCode()))
				{
				pc.ObjSet.Add(Rooms[Rooms_index].GetHashCode());
				Rooms[Rooms_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Tasks elements are tested on clTaskType_ObjectID.
			if (Tasks != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Tasks_index = 0; Tasks_index < Tasks.Count; Tasks_index++)
				{
				if (Tasks[Tasks_index] != null)
				{
				if (Tasks[Tasks_index].clTaskType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Tasks[Tasks_index].GetHashCode()))
				{
				pc.ObjSet.Add(Tasks[Tasks_index].GetHashCode());
				Tasks[Tasks_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Activities elements are tested on clActivity_ObjectID.
			if (Activities != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Activities_index = 0; Activities_index < Activities.Count; Activities_index++)
				{
				if (Activities[Activities_index] != null)
				{
				if (Activities[Activities_index].clActivity_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Activities[Activities_index].GetHashCode()))
				{
				pc.ObjSet.Add(Activities[Activities_index].GetHashCode());
				Activities[Activities_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Abilities elements are tested on clAbility_ObjectID.
			if (Abilities != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Abilities_index = 0; Abilities_index < Abilities.Count; Abilities_index++)
				{
				if (Abilities[Abilities_index] != null)
				{
				if (Abilities[Abilities_index].clAbility_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Abilities[Abilities_index].GetHashCode()))
				{
				pc.ObjSet.Add(Abilities[Abilities_index].GetHashCode());
				Abilities[Abilities_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Events elements are tested on clEventType_ObjectID.
			if (Events != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Events_index = 0; Events_index < Events.Count; Events_index++)
				{
				if (Events[Events_index] != null)
				{
				if (Events[Events_index].clEventType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Events[Events_index].GetHashCode()))
				{
				pc.ObjSet.Add(Events[Events_index].GetHashCode());
				Events[Events_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Parameters elements are tested on clParameterType_ObjectID. Because this runs long
			// after StatParameters, any object shared between them was walked in that first
			// section.
			if (Parameters != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Parameters_index = 0; Parameters_index < Parameters.Count; Parameters_index++)
				{
				if (Parameters[Parameters_index] != null)
				{
				if (Parameters[Parameters_index].clParameterType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Parameters[Parameters_index].GetHashCode()))
				{
				pc.ObjSet.Add(Parameters[Parameters_index].GetHashCode());
				Parameters[Parameters_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Spells elements are tested on clSpell_ObjectID.
			if (Spells != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Spells_index = 0; Spells_index < Spells.Count; Spells_index++)
				{
				if (Spells[Spells_index] != null)
				{
				if (Spells[Spells_index].clSpell_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Spells[Spells_index].GetHashCode()))
				{
				pc.ObjSet.Add(Spells[Spells_index].GetHashCode());
				Spells[Spells_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Knowledge elements are tested on clKnowledgeType_ObjectID.
			if (Knowledge != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Knowledge_index = 0; Knowledge_index < Knowledge.Count; Knowledge_index++)
				{
				if (Knowledge[Knowledge_index] != null)
				{
				if (Knowledge[Knowledge_index].clKnowledgeType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Knowledge[Knowledge_index].GetHashCode()))
				{
				pc.ObjSet.Add(Knowledge[Knowledge_index].GetHashCode());
				Knowledge[Knowledge_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Colors elements are tested on clColor_ObjectID. Colors runs before ColorTypes, so a
			// type reached from a color's walk and recorded costs one call in the next section.
			if (Colors != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int Colors_index = 0; Colors_index < Colors.Count; Colors_index++)
				{
				if (Colors[Colors_index] != null)
				{
				if (Colors[Colors_index].clColor_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(Colors[Colors_index].GetHashCode()))
				{
				pc.ObjSet.Add(Colors[Colors_index].GetHashCode());
				Colors[Colors_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// ColorTypes elements are tested on clColorType_ObjectID.
			if (ColorTypes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int ColorTypes_index = 0; ColorTypes_index < ColorTypes.Count; ColorTypes_index++)
				{
				if (ColorTypes[ColorTypes_index] != null)
				{
				if (ColorTypes[ColorTypes_index].clColorType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(ColorTypes[ColorTypes_index].GetHashCode()))
				{
				pc.ObjSet.Add(ColorTypes[ColorTypes_index].GetHashCode());
				ColorTypes[ColorTypes_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// GameEnds is the last collection visited; its elements are tested on
			// clGameEnd_ObjectID.
			if (GameEnds != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int GameEnds_index = 0; GameEnds_index < GameEnds.Count; GameEnds_index++)
				{
				if (GameEnds[GameEnds_index] != null)
				{
				if (GameEnds[GameEnds_index].clGameEnd_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else
				{
				if (!pc.ObjSet.Contains(GameEnds[GameEnds_index].GetHashCode()))
				{
				pc.ObjSet.Add(GameEnds[GameEnds_index].GetHashCode());
				GameEnds[GameEnds_index].CalcMaxSize(pc);
				}
				else

				pc.IncMax(1);
				}
				}
				else
				pc.IncMax(1);
				}
				pc.IncMax(1);
			}


			// Second direct increment, matching the one at entry. Both happen on every call, so
			// each nested CalcMaxSize reaching this same code would add its own pair as well.
			pc.MaxValue++;
		}
	}
}
