/*
 * Counts how many progress units a save of the static SM state will take, then writes that state
 * to a file. It either builds a byte array and writes it here, or hands the file name to the
 * saver. CalcMaxSize walks the static fields in a fixed order and raises the maximum of the shared
 * ProgressCalc. Set scalar fields count one unit each. Each collection counts a header, its
 * elements and a closing unit. Each child object that is not skipped is asked to count itself, and
 * the ProgressCalc with its ObjSet is passed down into every such call. Save and SaveStr run that
 * count first when a ProgressCalc is given, then pass the same ProgressCalc to a FileStringSaver
 * and call the SM.Save overload that takes the saver.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
    public static partial class SM
    {
        #region Public Static Methods

        #region Save Functions

        /// <summary>
        /// Adds to pc the units the save will report, without changing the saved state. Every
        /// object-valued field follows the same three-way rule. A child with a nonzero ObjectID
        /// counts one unit and is not visited. A child whose hash code is already in pc.ObjSet also
        /// counts one unit. Any other child has its hash code recorded and then counts itself
        /// through its own CalcMaxSize. A null field adds nothing.
        /// </summary>
        static void CalcMaxSize(ProgressCalc pc)
        {
            // Opening unit for SM itself, added straight to MaxValue rather than through IncMax;
            // it pairs with the closing increment at the end of the method.
            pc.MaxValue++;

            // Game is a single object, so it gets no header or closing units, only the three-way
            // rule.
            if (Game != null)
            {
                // A nonzero ObjectID means the object counts as one unit here, however large it
                // is, and its own fields are not walked.
                if (Game.Game_ObjectID != 0L)
                {
                    pc.IncMax(1);
                }
                else
                {
                    // Membership is tested by GetHashCode rather than by reference, so any later
                    // field or element whose hash code matches one already recorded counts as one
                    // unit instead of being expanded again.
                    if (!pc.ObjSet.Contains(Game.GetHashCode()))
                    {
                        // The hash code is recorded before recursing, so if the child's own walk
                        // reaches this object again it takes the one-unit branch rather than
                        // looping.
                        pc.ObjSet.Add(Game.GetHashCode());
                        Game.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }

            // Value fields such as this flag count one unit only when set; false adds nothing.
            if (bActive)
                pc.IncMax(1);

            // Collections count two header units, one or more units per element, and one closing
            // unit. For example, a three-element list holding a null, an object with a nonzero
            // ObjectID and an unseen object adds 2 + 1 + 1 + (what the unseen object's CalcMaxSize
            // adds) + 1. That is 5 plus the child's own count, and an empty list adds exactly 3.
            if (Characters != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                // Elements are visited in index order, and each one takes exactly one of the
                // branches below.
                for (int i0 = 0; i0 < Characters.Count; i0++)
                {
                    // A null element still counts one unit, unlike a null field, which counts
                    // none.
                    if (Characters[i0] != null)
                    {
                        if (Characters[i0].clCharacter_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            // ObjSet is shared with every other field, so a character already
                            // expanded earlier in this walk, in this list or elsewhere, is counted
                            // once here.
                            if (!pc.ObjSet.Contains(Characters[i0].GetHashCode()))
                            {
                                pc.ObjSet.Add(Characters[i0].GetHashCode());
                                Characters[i0].CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax(1);
                        }
                    }
                    else
                        pc.IncMax(1);
                }

                // Closing unit for the list, added whether or not it had any elements.
                pc.IncMax(1);
            }

            // Dead, like Characters, holds objects checked by clCharacter_ObjectID and follows the
            // same header, element and closing pattern.
            if (Dead != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                for (int i0 = 0; i0 < Dead.Count; i0++)
                {
                    if (Dead[i0] != null)
                    {
                        if (Dead[i0].clCharacter_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Dead[i0].GetHashCode()))
                            {
                                pc.ObjSet.Add(Dead[i0].GetHashCode());
                                Dead[i0].CalcMaxSize(pc);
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

            // Mage is a single character-typed field. An object that also sits in Characters or
            // Dead and was expanded there counts only one unit here, because its hash code is
            // already in ObjSet.
            if (Mage != null)
            {
                if (Mage.clCharacter_ObjectID != 0L)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(Mage.GetHashCode()))
                    {
                        pc.ObjSet.Add(Mage.GetHashCode());
                        Mage.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }

            // Quests and OldQuests are lists checked by clQuest_ObjectID. An entry found in both
            // is expanded only under Quests, because Quests is walked first, and counts one unit
            // under OldQuests.
            if (Quests != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                for (int i0 = 0; i0 < Quests.Count; i0++)
                {
                    if (Quests[i0] != null)
                    {
                        if (Quests[i0].clQuest_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Quests[i0].GetHashCode()))
                            {
                                pc.ObjSet.Add(Quests[i0].GetHashCode());
                                Quests[i0].CalcMaxSize(pc);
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

            if (OldQuests != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                for (int i0 = 0; i0 < OldQuests.Count; i0++)
                {
                    if (OldQuests[i0] != null)
                    {
                        if (OldQuests[i0].clQuest_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(OldQuests[i0].GetHashCode()))
                            {
                                pc.ObjSet.Add(OldQuests[i0].GetHashCode());
                                OldQuests[i0].CalcMaxSize(pc);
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

            // Items and the Rituals list below repeat the list pattern, each testing the ObjectID
            // field of its own element type.
            if (Items != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                for (int i0 = 0; i0 < Items.Count; i0++)
                {
                    if (Items[i0] != null)
                    {
                        if (Items[i0].clItem_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Items[i0].GetHashCode()))
                            {
                                pc.ObjSet.Add(Items[i0].GetHashCode());
                                Items[i0].CalcMaxSize(pc);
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

            // The walk order decides which field expands a shared object: the first field to reach
            // it adds its full count, and later ones add one unit.
            if (Rituals != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                for (int i0 = 0; i0 < Rituals.Count; i0++)
                {
                    if (Rituals[i0] != null)
                    {
                        if (Rituals[i0].clRitual_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Rituals[i0].GetHashCode()))
                            {
                                pc.ObjSet.Add(Rituals[i0].GetHashCode());
                                Rituals[i0].CalcMaxSize(pc);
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

            // Time counts one unit only when nonzero; a zero value adds nothing, the same rule
            // used below for the call counters and Mode.
            if (Time != 0)
                pc.IncMax(1);

            // Map is a single object, so it gets the single-object rule with no header or closing
            // units.
            if (Map != null)
            {
                if (Map.clMap_ObjectID != 0L)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(Map.GetHashCode()))
                    {
                        pc.ObjSet.Add(Map.GetHashCode());
                        Map.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }

            // The schedules are arrays, read through Length, but are counted exactly like the
            // lists: two header units, one or more per slot and one closing unit, with each empty
            // slot counting one.
            if (StudentSchedule != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                for (int i0 = 0; i0 < StudentSchedule.Length; i0++)
                {
                    if (StudentSchedule[i0] != null)
                    {
                        // StudentSchedule, QuestSchedule and DefaultSchedule test
                        // clTaskType_ObjectID, while MageSchedule tests clTask_ObjectID, so each
                        // array uses the ObjectID field of its own element type.
                        if (StudentSchedule[i0].clTaskType_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(StudentSchedule[i0].GetHashCode()))
                            {
                                pc.ObjSet.Add(StudentSchedule[i0].GetHashCode());
                                StudentSchedule[i0].CalcMaxSize(pc);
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

            if (MageSchedule != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                for (int i0 = 0; i0 < MageSchedule.Length; i0++)
                {
                    if (MageSchedule[i0] != null)
                    {
                        if (MageSchedule[i0].clTask_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(MageSchedule[i0].GetHashCode()))
                            {
                                pc.ObjSet.Add(MageSchedule[i0].GetHashCode());
                                MageSchedule[i0].CalcMaxSize(pc);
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

            if (QuestSchedule != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                for (int i0 = 0; i0 < QuestSchedule.Length; i0++)
                {
                    if (QuestSchedule[i0] != null)
                    {
                        if (QuestSchedule[i0].clTaskType_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(QuestSchedule[i0].GetHashCode()))
                            {
                                pc.ObjSet.Add(QuestSchedule[i0].GetHashCode());
                                QuestSchedule[i0].CalcMaxSize(pc);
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

            if (DefaultSchedule != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                for (int i0 = 0; i0 < DefaultSchedule.Length; i0++)
                {
                    if (DefaultSchedule[i0] != null)
                    {
                        if (DefaultSchedule[i0].clTaskType_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(DefaultSchedule[i0].GetHashCode()))
                            {
                                pc.ObjSet.Add(DefaultSchedule[i0].GetHashCode());
                                DefaultSchedule[i0].CalcMaxSize(pc);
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

            // Idlers holds character-typed entries, so a character already expanded under
            // Characters, Dead or Mage counts one unit here.
            if (Idlers != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                for (int i0 = 0; i0 < Idlers.Count; i0++)
                {
                    if (Idlers[i0] != null)
                    {
                        if (Idlers[i0].clCharacter_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Idlers[i0].GetHashCode()))
                            {
                                pc.ObjSet.Add(Idlers[i0].GetHashCode());
                                Idlers[i0].CalcMaxSize(pc);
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

            // Dictionaries are counted like lists, but only their values are inspected. The long
            // keys add no units of their own, and a null value counts one unit, as a null list
            // element does.
            if (Knowledge != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                int i0 = 0;

                // Each entry's value takes exactly one branch of the three-way rule, so a
                // dictionary with n entries adds at least n + 3 units.
                foreach (KeyValuePair<long, clKnowledge> kv in Knowledge)
                {
                    if (kv.Value != null)
                    {
                        if (kv.Value.clKnowledge_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(kv.Value.GetHashCode()))
                            {
                                pc.ObjSet.Add(kv.Value.GetHashCode());
                                kv.Value.CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax(1);
                        }
                    }
                    else
                        pc.IncMax(1);

                    i0++;
                }

                pc.IncMax(1);
            }

            // DangerKnowledge and Ingredients below follow the same dictionary pattern, testing
            // clEventList_ObjectID and clIngredientList_ObjectID respectively.
            if (DangerKnowledge != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                int i0 = 0;

                foreach (KeyValuePair<long, clEventList> kv in DangerKnowledge)
                {
                    if (kv.Value != null)
                    {
                        if (kv.Value.clEventList_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(kv.Value.GetHashCode()))
                            {
                                pc.ObjSet.Add(kv.Value.GetHashCode());
                                kv.Value.CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax(1);
                        }
                    }
                    else
                        pc.IncMax(1);

                    i0++;
                }

                pc.IncMax(1);
            }

            if (Ingredients != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                int i0 = 0;

                foreach (KeyValuePair<long, clIngredientList> kv in Ingredients)
                {
                    if (kv.Value != null)
                    {
                        if (kv.Value.clIngredientList_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(kv.Value.GetHashCode()))
                            {
                                pc.ObjSet.Add(kv.Value.GetHashCode());
                                kv.Value.CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax(1);
                        }
                    }
                    else
                        pc.IncMax(1);

                    i0++;
                }

                pc.IncMax(1);
            }

            // Each of the three call counters adds one unit only when nonzero.
            if (CallDeposit != 0)
                pc.IncMax(1);

            if (CallToday != 0)
                pc.IncMax(1);

            if (CallsAccepted != 0)
                pc.IncMax(1);

            // CallLocations is a list checked through clRollObj_ObjectID and counted with the same
            // header, element and closing units.
            if (CallLocations != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                for (int i0 = 0; i0 < CallLocations.Count; i0++)
                {
                    if (CallLocations[i0] != null)
                    {
                        if (CallLocations[i0].clRollObj_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(CallLocations[i0].GetHashCode()))
                            {
                                pc.ObjSet.Add(CallLocations[i0].GetHashCode());
                                CallLocations[i0].CalcMaxSize(pc);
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

            // GameLog is a single object and follows the single-object rule.
            if (GameLog != null)
            {
                if (GameLog.clGameLog_ObjectID != 0L)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(GameLog.GetHashCode()))
                    {
                        pc.ObjSet.Add(GameLog.GetHashCode());
                        GameLog.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }

            // Mode follows the same nonzero rule as Time.
            if (Mode != 0)
                pc.IncMax(1);

            // HospitalLog is a list checked through clHospitalLog_ObjectID, with the usual two
            // header units and one closing unit.
            if (HospitalLog != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                for (int i0 = 0; i0 < HospitalLog.Count; i0++)
                {
                    if (HospitalLog[i0] != null)
                    {
                        if (HospitalLog[i0].clHospitalLog_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(HospitalLog[i0].GetHashCode()))
                            {
                                pc.ObjSet.Add(HospitalLog[i0].GetHashCode());
                                HospitalLog[i0].CalcMaxSize(pc);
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

            // BookKnowledge is the last dictionary walked; like the others, its long keys add
            // nothing.
            if (BookKnowledge != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                int i0 = 0;

                foreach (KeyValuePair<long, clKnowledgeList> kv in BookKnowledge)
                {
                    if (kv.Value != null)
                    {
                        if (kv.Value.clKnowledgeList_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(kv.Value.GetHashCode()))
                            {
                                pc.ObjSet.Add(kv.Value.GetHashCode());
                                kv.Value.CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax(1);
                        }
                    }
                    else
                        pc.IncMax(1);

                    i0++;
                }

                pc.IncMax(1);
            }

            // Settings is a single object; it gets no header or closing units.
            if (Settings != null)
            {
                if (Settings.clGameSettings_ObjectID != 0L)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(Settings.GetHashCode()))
                    {
                        pc.ObjSet.Add(Settings.GetHashCode());
                        Settings.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }

            // Spire is the last field walked, so any object it shares with an earlier field counts
            // as one unit here.
            if (Spire != null)
            {
                if (Spire.clSpire_ObjectID != 0L)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(Spire.GetHashCode()))
                    {
                        pc.ObjSet.Add(Spire.GetHashCode());
                        Spire.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }

            // Closing unit for SM, matching the opening increment; together they add 2 even when
            // every field is null or zero.
            pc.MaxValue++;
        }

        /// <summary>
        /// Writes the whole SM state to fileName as bytes. The data is built in memory by a
        /// FileStringSaver and written in one call at the end, so the file is not touched until the
        /// full byte array exists.
        /// </summary>
        public static void Save(string fileName, ProgressCalc prg = null)
        {
            // Counting runs before the saver is created, so prg already holds its maximum when it
            // is handed to the saver. Without a ProgressCalc no counting is done and null is
            // passed on.
            if (prg != null)
                CalcMaxSize(prg);

            byte[] b = null;

            // The using block disposes the saver once its bytes have been taken, and the file
            // write happens after that.
            using (FileStringSaver f = new FileStringSaver(prg))
            {
                // Calls the SM.Save overload that takes a saver, passing the name SM, a fixed
                // string and an empty string; SaveStr passes the same values.
                LogicEngine.SM.Save(f, "SM", "6E0227269E70D2F2", string.Empty);

                // ToArray is read inside the using block, before the saver is disposed.
                b = f.ToArray();
            }

            // WriteAllBytes creates the file, or overwrites an existing one, with the collected
            // bytes.
            System.IO.File.WriteAllBytes(fileName, b);
        }

        /// <summary>
        /// Saves the same state as Save, but gives fileName to the FileStringSaver instead of
        /// collecting a byte array, so writing the file is left to the saver. This method does no
        /// file I/O of its own.
        /// </summary>
        public static void SaveStr(string fileName, ProgressCalc prg = null)
        {
            // Same counting step as in Save: the maximum is set on prg before the saver receives
            // it.
            if (prg != null)
                CalcMaxSize(prg);

            // Unlike Save, the saver here is built with the file name as well as the ProgressCalc,
            // and no ToArray or WriteAllBytes follows the save call.
            using (FileStringSaver f = new FileStringSaver(fileName, prg))
            {
                // Same saver-based SM.Save call and arguments as in Save; the saver is disposed as
                // the block ends.
                LogicEngine.SM.Save(f, "SM", "6E0227269E70D2F2", string.Empty);
            }
        }

        #endregion

        #endregion
    }
}
