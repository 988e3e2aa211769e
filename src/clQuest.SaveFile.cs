using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LogicEngine
{

    public partial class clQuest : BaseObject, ISerializeBin, ILoggable
    {
        /// <summary>
        /// Sets the progress maximum for one save of this quest. It must walk the members in the
        /// same order and under the same conditions that Save writes them, so that each IncMax(1)
        /// here matches one unit of progress reported while writing. If a member is added to or
        /// removed from the save, this walk must change with it, or the progress bar will stop
        /// short of or run past its maximum.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // The type marker counts even when nothing else is written. Together with the
            // finalization byte at the end, an empty quest still reports a maximum of 2.
            pc.MaxValue++; // identification of type (or null)
            // Scalar members that hold their default value (0 or false) are not counted, so the
            // save must also skip them. Counting them here would leave the bar short of full.
            if(ID != 0)
                pc.IncMax(1); // ID

            #region AbItems
            // A null collection adds nothing. A present one adds a type marker, a count, one step
            // per element that is not expanded, and a closing null. For example, three elements
            // where one is null, one has an object ID and one is a first-seen object give 2 + 1 +
            // 1 + (that object's own size) + 1.
            if(AbItems != null)
            {
                pc.IncMax(1); // identification of collection type
                pc.IncMax(1); // Count

                for(int i = 0; i < AbItems.Count; i++)
                {
                    if(AbItems[i] != null)
                    {
                        // An element with a nonzero object ID counts as one step, because it is
                        // written as a reference to that ID and its contents are not walked.
                        if(AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            // The hash code is added to ObjSet before the call that recurses into
                            // the object. This stops an object that refers back to this quest from
                            // recursing forever. Any later meeting of the same hash code counts
                            // one step as a link. Elsewhere ObjSet holds these same hash codes, so
                            // an object met under any member is expanded only once per
                            // calculation.
                            if(!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(AbItems[i].GetHashCode()); // mark that serialization is planned on this object
                                AbItems[i].CalcMaxSize(pc); // just calcs  (if alrady calculated, calcs again, sorry)
                            }
                            else pc.IncMax(1); // link to already serialized object
                        }
                    }
                    else pc.IncMax(1); // null object
                }

                // This closing step is counted even for an empty list, so an empty list costs 3.
                pc.IncMax(1); // null pointer at the end
            }

            #endregion AbItems
            // A single reference follows the same rules as a list element: a nonzero ID costs one
            // step, a first-seen object is expanded, and a repeat costs one link step. A null
            // reference costs nothing here, unlike a null list element, which costs one step.
            if(this.QuestType != null)
            {
                if(this.QuestType.clQuestType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if(!pc.ObjSet.Contains(this.QuestType.GetHashCode()))
                    {
                        pc.ObjSet.Add(this.QuestType.GetHashCode()); // mark that serialization is planned on this object
                        this.QuestType.CalcMaxSize(pc); // just calcs  (if alrady calculated, calcs again, sorry)
                    }
                    else pc.IncMax(1); // link to already serialized object
                }
            }
            if(this.State != null)
            {
                if(this.State.clQuestState_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if(!pc.ObjSet.Contains(this.State.GetHashCode()))
                    {
                        pc.ObjSet.Add(this.State.GetHashCode()); // mark that serialization is planned on this object
                        this.State.CalcMaxSize(pc); // just calcs  (if alrady calculated, calcs again, sorry)
                    }
                    else pc.IncMax(1); // link to already serialized object
                }
            }
            if(this.Location != null)
            {
                if(this.Location.clLocation_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if(!pc.ObjSet.Contains(this.Location.GetHashCode()))
                    {
                        pc.ObjSet.Add(this.Location.GetHashCode()); // mark that serialization is planned on this object
                        this.Location.CalcMaxSize(pc); // just calcs  (if alrady calculated, calcs again, sorry)
                    }
                    else pc.IncMax(1); // link to already serialized object
                }
            }
            if(this.Goal != null)
            {
                if(this.Goal.Static_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if(!pc.ObjSet.Contains(this.Goal.GetHashCode()))
                    {
                        pc.ObjSet.Add(this.Goal.GetHashCode()); // mark that serialization is planned on this object
                        this.Goal.CalcMaxSize(pc); // just calcs  (if alrady calculated, calcs again, sorry)
                    }
                    else pc.IncMax(1); // link to already serialized object
                }
            }
            if(GoalValue != 0)
                pc.IncMax(1); // GoalValue
            if(Priority != 0)
                pc.IncMax(1); // Priority
            if(Permanent)
                pc.IncMax(1); // Permanent
            #region Group1
            // Group1, Group2 and StartGroup are all counted by clCharacter_ObjectID. A character
            // that appears in more than one of them is expanded only the first time, in this
            // order, and counts as a link afterwards.
            if(this.Group1 != null)
            {
                pc.IncMax(1); // identification of collection type
                pc.IncMax(1); // Count

                for(int i = 0; i < Group1.Count; i++)
                {
                    if(Group1[i] != null)
                    {
                        if(Group1[i].clCharacter_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if(!pc.ObjSet.Contains(Group1[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Group1[i].GetHashCode()); // mark that serialization is planned on this object
                                Group1[i].CalcMaxSize(pc); // just calcs  (if alrady calculated, calcs again, sorry)
                            }
                            else pc.IncMax(1); // link to already serialized object
                        }
                    }
                    else pc.IncMax(1); // null object
                }

                pc.IncMax(1); // null pointer at the end
            }

            #endregion Group1
            #region Group2
            if(this.Group2 != null)
            {
                pc.IncMax(1); // identification of collection type
                pc.IncMax(1); // Count

                for(int i = 0; i < Group2.Count; i++)
                {
                    if(Group2[i] != null)
                    {
                        if(Group2[i].clCharacter_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if(!pc.ObjSet.Contains(Group2[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Group2[i].GetHashCode()); // mark that serialization is planned on this object
                                Group2[i].CalcMaxSize(pc); // just calcs  (if alrady calculated, calcs again, sorry)
                            }
                            else pc.IncMax(1); // link to already serialized object
                        }
                    }
                    else pc.IncMax(1); // null object
                }

                pc.IncMax(1); // null pointer at the end
            }

            #endregion Group2
            #region StartGroup
            if(this.StartGroup != null)
            {
                pc.IncMax(1); // identification of collection type
                pc.IncMax(1); // Count

                for(int i = 0; i < StartGroup.Count; i++)
                {
                    if(StartGroup[i] != null)
                    {
                        if(StartGroup[i].clCharacter_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if(!pc.ObjSet.Contains(StartGroup[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(StartGroup[i].GetHashCode()); // mark that serialization is planned on this object
                                StartGroup[i].CalcMaxSize(pc); // just calcs  (if alrady calculated, calcs again, sorry)
                            }
                            else pc.IncMax(1); // link to already serialized object
                        }
                    }
                    else pc.IncMax(1); // null object
                }

                pc.IncMax(1); // null pointer at the end
            }

            #endregion StartGroup
            if(Group1Count != 0)
                pc.IncMax(1); // Group1Count
            if(Group2Count != 0)
                pc.IncMax(1); // Group2Count
            if(Group1First)
                pc.IncMax(1); // Group1First
            #region Items
            if(Items != null)
            {
                pc.IncMax(1); // List type identifier
                pc.IncMax(1); // Count

                for(int i = 0; i < Items.Count; i++)
                {
                    if(Items[i] != null)
                    {
                        if(Items[i].clItem_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if(!pc.ObjSet.Contains(Items[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Items[i].GetHashCode()); // mark that serialization is planned on this object
                                Items[i].CalcMaxSize(pc); // just calcs  (if already calculated, calcs again, sorry)
                            }
                            else pc.IncMax(1); // link to already serialized object
                        }
                    }
                    else pc.IncMax(1); // null object
                }

                pc.IncMax(1); // null pointer at the end
            }

            #endregion Items
            #region StartItems
            // StartItems elements are checked by clItemsNeeded_ObjectID, not clItem_ObjectID.
            if(StartItems != null)
            {
                pc.IncMax(1); // List type identifier
                pc.IncMax(1); // Count

                for(int i = 0; i < StartItems.Count; i++)
                {
                    if(StartItems[i] != null)
                    {
                        if(StartItems[i].clItemsNeeded_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if(!pc.ObjSet.Contains(StartItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(StartItems[i].GetHashCode()); // mark that serialization is planned on this object
                                StartItems[i].CalcMaxSize(pc); // just calcs  (if already calculated, calcs again, sorry)
                            }
                            else pc.IncMax(1); // link to already serialized object
                        }
                    }
                    else pc.IncMax(1); // null object
                }

                pc.IncMax(1); // null pointer at the end
            }

            #endregion StartItems
            // CurrentPosition is dereferenced with no null check, so it must be set before a save
            // is estimated, or a NullReferenceException is thrown.
            CurrentPosition.CalcMaxSize(pc);
            #region Path
            // The array form counts a marker, a length, each element's own size and a closing
            // step. Every element is walked directly, so an array slot holding null throws a
            // NullReferenceException. No ObjSet check is made, so repeated elements are counted
            // each time they appear.
            if(Path != null)
            {
                pc.IncMax(1); // identification that next is array
                pc.IncMax(1); // length of array
                for(int i = 0; i < Path.Length; i++)
                {
                    Path[i].CalcMaxSize(pc);
                }
                // This is the closing step of the array, and it is counted even when the array is
                // empty.
                pc.IncMax(1);
            }

            #endregion Path
            #region CharProgress
            // Each dictionary entry counts exactly one step, whatever its key or value holds. An
            // empty dictionary costs 3: the marker, the count and the closing step.
            if(CharProgress != null)
            {
                pc.IncMax(1); // Dictionary type identifier
                pc.IncMax(1); // Count

                int cnt = 0;
                // The loop only adds one step per entry.
                foreach(var item in CharProgress)
                {
                    pc.IncMax(1); // item.Key - Dictionary does not need to be an object
                    cnt++;
                }

                pc.IncMax(1);
            }

            #endregion CharProgress
            if(Progress != 0)
                pc.IncMax(1); // Progress
            if(WorkCount != 0)
                pc.IncMax(1); // WorkCount
            if(MoveForward)
                pc.IncMax(1); // MoveForward
            if(TravelTime != 0)
                pc.IncMax(1); // TravelTime
            if(WorkTime != 0)
                pc.IncMax(1); // WorkTime
            if(StartTime != 0)
                pc.IncMax(1); // StartTime
            if(EndTime != 0)
                pc.IncMax(1); // EndTime
            // Aggro and Pathfinding share clQuestRules_ObjectID. If both point to the same unsaved
            // object, it is expanded under Aggro and counted as a link under Pathfinding.
            if(Aggro != null)
            {
                if(this.Aggro.clQuestRules_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if(!pc.ObjSet.Contains(this.Aggro.GetHashCode()))
                    {
                        pc.ObjSet.Add(this.Aggro.GetHashCode()); // mark that serialization is planned on this object
                        this.Aggro.CalcMaxSize(pc); // just calcs  (if alrady calculated, calcs again, sorry)
                    }
                    else pc.IncMax(1); // link to already serialized object
                }
            }
            if(Pathfinding != null)
            {
                if(this.Pathfinding.clQuestRules_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if(!pc.ObjSet.Contains(this.Pathfinding.GetHashCode()))
                    {
                        pc.ObjSet.Add(this.Pathfinding.GetHashCode()); // mark that serialization is planned on this object
                        this.Pathfinding.CalcMaxSize(pc); // just calcs  (if alrady calculated, calcs again, sorry)
                    }
                    else pc.IncMax(1); // link to already serialized object
                }
            }
            if(DangerPredict != 0)
                pc.IncMax(1); // DangerPredict
            if(SuccessPredict != 0)
                pc.IncMax(1); // SuccessPredict
            if(GameLog != null)
            {
                if(this.GameLog.clGameLog_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if(!pc.ObjSet.Contains(this.GameLog.GetHashCode()))
                    {
                        pc.ObjSet.Add(this.GameLog.GetHashCode()); // mark that serialization is planned on this object
                        this.GameLog.CalcMaxSize(pc); // just calcs  (if alrady calculated, calcs again, sorry)
                    }
                    else pc.IncMax(1); // link to already serialized object
                }
            }
            if(this.QuestReport != null)
            {
                if(this.QuestReport.clQuestReport_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if(!pc.ObjSet.Contains(this.QuestReport.GetHashCode()))
                    {
                        pc.ObjSet.Add(this.QuestReport.GetHashCode()); // mark that serialization is planned on this object
                        this.QuestReport.CalcMaxSize(pc); // just calcs  (if alrady calculated, calcs again, sorry)
                    }
                    else pc.IncMax(1); // link to already serialized object
                }
            }
            #region FogReport
            // FogReport is counted like CharProgress: one step per entry.
            if(this.FogReport != null)
            {
                pc.IncMax(1); // Dictionary type identifier
                pc.IncMax(1); // Count

                int cnt = 0;
                foreach(var item in this.FogReport)
                {
                    pc.IncMax(1); // item.Key - Dictionary does not need to be an object
                    cnt++;
                }

                pc.IncMax(1);
            }

            #endregion FogReport
            if(SuccessProbability != 0)
                pc.IncMax(1); // SuccessProbability
            if(GainBonus != 0)
                pc.IncMax(1); // GainBonus
            #region Spells
            if(Spells != null)
            {
                pc.IncMax(1); // List type identifier
                pc.IncMax(1); // Count

                for(int i = 0; i < Spells.Count; i++)
                {
                    if(Spells[i] != null)
                    {
                        if(Spells[i].clSpellData_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if(!pc.ObjSet.Contains(Spells[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Spells[i].GetHashCode()); // mark that serialization is planned on this object
                                Spells[i].CalcMaxSize(pc); // just calcs  (if already calculated, calcs again, sorry)
                            }
                            else pc.IncMax(1); // link to already serialized object
                        }
                    }
                    else pc.IncMax(1); // null object
                }

                pc.IncMax(1); // null pointer at the end
            }

            #endregion Spells
            #region ItemEffects
            if(ItemEffects != null)
            {
                pc.IncMax(1); // List type identifier
                pc.IncMax(1); // Count

                for(int i = 0; i < ItemEffects.Count; i++)
                {
                    if(ItemEffects[i] != null)
                    {
                        if(ItemEffects[i].clItemEffect_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if(!pc.ObjSet.Contains(ItemEffects[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(ItemEffects[i].GetHashCode()); // mark that serialization is planned on this object
                                ItemEffects[i].CalcMaxSize(pc); // just calcs  (if already calculated, calcs again, sorry)
                            }
                            else pc.IncMax(1); // link to already serialized object
                        }
                    }
                    else pc.IncMax(1); // null object
                }

                pc.IncMax(1); // null pointer at the end
            }

            #endregion ItemEffects
            #region LocationList
            if(LocationList != null)
            {
                pc.IncMax(1); // List type identifier
                pc.IncMax(1); // Count

                for(int i = 0; i < LocationList.Count; i++)
                {
                    if(LocationList[i] != null)
                    {
                        // Locations in LocationList and DiscoveredLocations share ObjSet with the
                        // single Location reference. A location already expanded there counts here
                        // only as a link.
                        if(LocationList[i].clLocation_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if(!pc.ObjSet.Contains(LocationList[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(LocationList[i].GetHashCode()); // mark that serialization is planned on this object
                                LocationList[i].CalcMaxSize(pc); // just calcs  (if already calculated, calcs again, sorry)
                            }
                            else pc.IncMax(1); // link to already serialized object
                        }
                    }
                    else pc.IncMax(1); // null object
                }

                pc.IncMax(1); // null pointer at the end
            }

            #endregion LocationList
            if(MageTime != 0)
                pc.IncMax(1); // MageTime
            if(MageTimeUsed != 0)
                pc.IncMax(1); // MageTimeUsed
            if(Footwalk != 0)
                pc.IncMax(1); // Footwalk
            #region TimeSkip
            if(TimeSkip != null)
            {
                pc.IncMax(1); // List type identifier
                pc.IncMax(1); // Count

                for(int i = 0; i < TimeSkip.Count; i++)
                {
                    if(TimeSkip[i] != null)
                    {
                        if(TimeSkip[i].clTimeSkip_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if(!pc.ObjSet.Contains(TimeSkip[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(TimeSkip[i].GetHashCode()); // mark that serialization is planned on this object
                                TimeSkip[i].CalcMaxSize(pc); // just calcs  (if already calculated, calcs again, sorry)
                            }
                            else pc.IncMax(1); // link to already serialized object
                        }
                    }
                    else pc.IncMax(1); // null object
                }

                pc.IncMax(1); // null pointer at the end
            }

            #endregion TimeSkip
            if(this.CurrentBattle != null)
            {
                if(this.CurrentBattle.clBattle_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if(!pc.ObjSet.Contains(this.CurrentBattle.GetHashCode()))
                    {
                        pc.ObjSet.Add(this.CurrentBattle.GetHashCode()); // mark that serialization is planned on this object
                        this.CurrentBattle.CalcMaxSize(pc); // just calcs  (if alrady calculated, calcs again, sorry)
                    }
                    else pc.IncMax(1); // link to already serialized object
                }
            }
            #region Knowledge
            if(Knowledge != null)
            {
                pc.IncMax(1); // List type identifier
                pc.IncMax(1); // Count

                for(int i = 0; i < Knowledge.Count; i++)
                {
                    if(Knowledge[i] != null)
                    {
                        if(Knowledge[i].clKnowledgeType_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if(!pc.ObjSet.Contains(Knowledge[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Knowledge[i].GetHashCode()); // mark that serialization is planned on this object
                                Knowledge[i].CalcMaxSize(pc); // just calcs  (if already calculated, calcs again, sorry)
                            }
                            else pc.IncMax(1); // link to already serialized object
                        }
                    }
                    else pc.IncMax(1); // null object
                }

                pc.IncMax(1); // null pointer at the end
            }

            #endregion Knowledge
            #region DiscoveredLocations
            if(DiscoveredLocations != null)
            {
                pc.IncMax(1); // List type identifier
                pc.IncMax(1); // Count

                for(int i = 0; i < DiscoveredLocations.Count; i++)
                {
                    if(DiscoveredLocations[i] != null)
                    {
                        if(DiscoveredLocations[i].clLocation_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if(!pc.ObjSet.Contains(DiscoveredLocations[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(DiscoveredLocations[i].GetHashCode()); // mark that serialization is planned on this object
                                DiscoveredLocations[i].CalcMaxSize(pc); // just calcs  (if already calculated, calcs again, sorry)
                            }
                            else pc.IncMax(1); // link to already serialized object
                        }
                    }
                    else pc.IncMax(1); // null object
                }

                pc.IncMax(1); // null pointer at the end
            }

            #endregion DiscoveredLocations
            #region DangerKnowledge
            if(DangerKnowledge != null)
            {
                pc.IncMax(1); // Dictionary type identifier
                pc.IncMax(1); // Count

                int cnt = 0;
                // Unlike the other dictionaries, each value here is treated as an object. A null
                // value costs one step, an ID costs one step, and a first-seen value is expanded
                // through ObjSet.
                foreach(var item in DangerKnowledge)
                {
                    if(item.Value != null)
                    {
                        if(item.Value.clEventList_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if(!pc.ObjSet.Contains(item.Value.GetHashCode()))
                            {
                                pc.ObjSet.Add(item.Value.GetHashCode()); // mark that serialization is planned on this object
                                item.Value.CalcMaxSize(pc); // just calcs
                            }
                            else pc.IncMax(1); // link to already serialized object
                        }
                    }
                    else pc.IncMax(1); // null object
                    cnt++;
                }

                pc.IncMax(1);
            }

            #endregion DangerKnowledge
            #region PathLocations
            if(PathLocations != null)
            {
                pc.IncMax(1); // Dictionary type identifier
                pc.IncMax(1); // Count

                int cnt = 0;
                // Each value's size is added directly, with no null or ObjSet check. A null value
                // throws, and a value shared between keys is counted once per key.
                foreach(var item in PathLocations)
                {
                    item.Value.CalcMaxSize(pc);
                    cnt++;
                }

                pc.IncMax(1);
            }

            #endregion PathLocations
            #region HappenedEvents
            if(HappenedEvents != null)
            {
                pc.IncMax(1); // Dictionary type identifier
                pc.IncMax(1); // Count

                int cnt = 0;
                foreach(var item in HappenedEvents)
                {
                    pc.IncMax(1); // item.Key - Dictionary does not need to be an object
                    cnt++;
                }

                pc.IncMax(1);
            }

            #endregion HappenedEvents
            if(Fake)
                pc.IncMax(1); // Fake
            // EffectSystem comes last among the members. The finalization step below must stay
            // after it.
            if(this.EffectSystem != null)
            {
                if(this.EffectSystem.clEffectSystem_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if(!pc.ObjSet.Contains(this.EffectSystem.GetHashCode()))
                    {
                        pc.ObjSet.Add(this.EffectSystem.GetHashCode()); // mark that serialization is planned on this object
                        this.EffectSystem.CalcMaxSize(pc); // just calcs  (if alrady calculated, calcs again, sorry)
                    }
                    else pc.IncMax(1); // link to already serialized object
                }
            }

            // This matches the finalization byte written at the end of the save.
            pc.MaxValue++; // finalization byte
        }

        /// <summary>
        /// This overload writes the binary form. The whole output is built in memory first and
        /// written in one call at the end.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // Progress is only estimated when a calculator is given. Without one, the saver
            // receives null and no maximum is set.
            if (prg != null)
                CalcMaxSize(prg);

            byte[] b = null;
            using (var fss = new FileStringSaver(prg))
            {
                // The quest is the root of the save. Its hash code, cast to uint, is used as the
                // root's identifier text, so a negative hash such as -1 becomes "4294967295"
                // rather than "-1".
                Save(fss, "clQuest", "38022CB4D9D41B38", ((uint)GetHashCode()).ToString(), "");

                // The buffer is taken before the saver is disposed, while it still holds the data.
                b = fss.ToArray();
            }

            // The file is written only after serialization succeeds, so an exception during Save
            // leaves an existing file untouched. WriteAllBytes replaces any previous contents.
            File.WriteAllBytes(fileName, b);
        }

        /// <summary>
        /// This overload writes the text form. The saver is given the file name and writes to it
        /// itself, rather than buffering and writing at the end as the binary form does.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);

            // Disposing the saver at the end of the using block completes the file. An exception
            // thrown inside Save can leave a partly written file.
            using (var fss = new FileStringSaver(fileName, prg))
            {
                // The type name, the fixed key and the root identifier must match those in the
                // binary form, so that both forms describe the root the same way.
                Save(fss, "clQuest", "38022CB4D9D41B38", ((uint)GetHashCode()).ToString(), "");
            }
        }

    }

}
