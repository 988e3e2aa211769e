/*
 * Holds part of the game-wide static state of SM: it can reset that state, gather characters and
 * items into a flat list, and write the whole state to a binary buffer or file. Each object
 * reference is written as -1 for null, as -2 followed by its Static_ObjectID for a static object,
 * or as its HashID followed by its own body only the first time that HashID reaches the writer.
 * Lists and arrays are written as a count, or -1 when null, followed by one reference per element.
 * Dictionaries are written as a count followed by key and reference pairs. The stream holds no
 * field names, so the order of writes in SerializeBin is the whole layout.
 */
#pragma warning disable 0618
#pragma warning disable 0612
#pragma warning disable 0108
#pragma warning disable 0219
#pragma warning disable 0414
#pragma warning disable 1591

namespace LogicEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Diagnostics;

    public static partial class SM
    {
        /// <summary>
        /// Gets the folder of the running executable with a trailing backslash, taken from the main
        /// module of the current process. When the text contains "file:\", its first six
        /// characters, the length of that prefix, are dropped, so "file:\C:\Game\" becomes
        /// "C:\Game\". The value is computed again on every read.
        /// </summary>
        public static string SourcePath
        {
            get
            {
                // Process.MainModule gives the path of the executable file, and GetDirectoryName
                // removes the file name, leaving no trailing separator, which is why one is
                // appended here.
                string path = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\";
                if (path.IndexOf("file:\\") > -1)
                    path = path.Substring(6);
                return path;
            }
        }

        /// <summary>
        /// Has an empty body, so calling it changes no state.
        /// </summary>
        public static void InitValues()
        {
        }

        /// <summary>
        /// Appends every non-null character and then every non-null item to the caller's list
        /// without clearing it first, so repeated calls add duplicates. With goInDeep set, each
        /// element is followed at once by whatever its own GetAbilityFieldList adds, so nested
        /// entries sit directly after their owner rather than at the end.
        /// </summary>
        public static void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            // A null collection is skipped rather than treated as an error, so this works on state
            // that Clear or an unfinished load left partly unset.
            if (Characters != null)
                foreach (clCharacter tmpItem in Characters)
                    if (tmpItem != null) { list.Add(tmpItem); if (goInDeep) tmpItem.GetAbilityFieldList(list, goInDeep); }
            if (Items != null)
                foreach (clItem tmpItem in Items)
                    if (tmpItem != null) { list.Add(tmpItem); if (goInDeep) tmpItem.GetAbilityFieldList(list, goInDeep); }

        }

        /// <summary>
        /// Resets the shared state before a new game or a load. Lists and dictionaries are emptied
        /// in place rather than replaced, so any other code holding the same collection instance
        /// also sees it emptied. Single references become null, counters become zero, and the
        /// schedule arrays are swapped for empty arrays.
        /// </summary>
        public static void Clear()
        {
            // Game, Mage, Map, Settings and Spire become null, so a save written straight after
            // Clear records -1 for each of them.
            Game = null;
            bActive = false;
            if (Characters != null)
            {
                // Clear keeps the list object and only removes its elements, so a later save
                // writes a count of 0 here, not the -1 used for null.
                Characters.Clear();
            }
            if (Dead != null)
            {
                Dead.Clear();
            }
            Mage = null;

            if (Quests != null)
            {
                Quests.Clear();
            }
            if (OldQuests != null)
            {
                OldQuests.Clear();
            }
            if (Items != null)
            {
                Items.Clear();
            }
            if (Rituals != null)
            {
                Rituals.Clear();
            }
            Time = 0;
            Map = null;

            if (StudentSchedule != null)
            {
                // An array is only replaced when it already exists: a null schedule stays null and
                // is saved as -1, while an existing one becomes length 0 and is saved as a count
                // of 0.
                StudentSchedule = new clTaskType[0];
            }
            if (MageSchedule != null)
            {
                MageSchedule = new clTask[0];
            }
            if (QuestSchedule != null)
            {
                QuestSchedule = new clTaskType[0];
            }
            if (DefaultSchedule != null)
            {
                DefaultSchedule = new clTaskType[0];
            }
            if (Idlers != null)
            {
                Idlers.Clear();
            }

            if (Knowledge != null)
            {
                Knowledge.Clear();
            }

            if (DangerKnowledge != null)
            {
                DangerKnowledge.Clear();
            }

            if (Ingredients != null)
            {
                Ingredients.Clear();
            }
            // The three call counters are reset together because SerializeBin writes them as one
            // block after Ingredients.
            CallDeposit = 0;
            CallToday = 0;
            CallsAccepted = 0;
            if (CallLocations != null)
            {
                CallLocations.Clear();
            }
            // GameLog gets a fresh instance instead of null, so after Clear a save still writes a
            // full log body, not the -1 null marker.
            GameLog = new clGameLog();
            // Mode goes back to 0, the same value a freshly declared static int has.
            Mode = 0;

            if (HospitalLog != null)
            {
                HospitalLog.Clear();
            }

            if (BookKnowledge != null)
            {
                BookKnowledge.Clear();
            }
            // Settings and Spire are cleared last, matching their place as the last two fields
            // written by SerializeBin.
            Settings = null;
            Spire = null;
        }

        /// <summary>
        /// Writes the raw uncompressed stream, replacing any file already at that path.
        /// </summary>
        public static void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SM.SerializeBin());
        }

        /// <summary>
        /// Same bytes as SerializeToBinFile but passed through Utils.CompressData first, so a
        /// loader must decompress them before reading the layout.
        /// </summary>
        public static void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SM.SerializeBin()));
        }

        /// <summary>
        /// Each call uses a new writer, so its record of saved objects starts empty and every
        /// non-static object is written in full at its first reference within this output.
        /// </summary>
        public static byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SM.SerializeBin(bw);
                // ToArray is taken inside the using block, before the writer is disposed, so the
                // returned bytes exist before the buffer is released.
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Writes every field in a fixed order into the given writer. Because the saved-object
        /// record lives in the writer and is shared by all fields, an object met a second time
        /// anywhere in the stream becomes only its HashID. For example, if two Characters entries
        /// hold the same object with HashID 17, the output is 2, then 17 and the body, then 17
        /// alone.
        /// </summary>
        public static void SerializeBin(GBufferWriter bw)
        {
            // The before hook runs ahead of any write, and the after hook runs only at the very
            // end, so it is skipped if any write throws.
            if (OnBeforeSerialize != null) OnBeforeSerialize();
            // A static object, one with a non-zero Static_ObjectID, is never written in full: only
            // -2 and that ID go into the stream.
            if (Game == null)
                bw.Write((Int32)(-1));
            else
            if (Game.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2));
                bw.Write(Game.Static_ObjectID);
            }
            else
            {
                Int32 bufHashID = Game.HashID;
                bw.Write(bufHashID);
                // The HashID is written before this check, so the reader sees the ID first and
                // then either a body or, on a repeat, nothing more for this reference.
                if (!bw.ContainSavedObject(bufHashID))
                {
                    bw.AddToSaveObject(bufHashID);
                    Game.SerializeBin(bw);
                }
            }
            // bActive is the only bool in the layout and sits between the Game reference and the
            // Characters list.
            bw.Write((bool)SM.bActive);
            // A null list writes -1 where a count would go, which keeps null apart from an empty
            // list with count 0.
            if (Characters == null)
                bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)Characters.Count);
                for (Int32 i0 = 0; i0 < Characters.Count; i0++)
                {
                    // A null element writes -1 in its slot and the loop goes on, so the element
                    // count written above still matches the number of slots that follow.
                    if (Characters[i0] == null)
                        bw.Write((Int32)(-1));
                    else
                    if (Characters[i0].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(Characters[i0].Static_ObjectID);
                    }
                    else
                    {
                        Int32 bufHashID = Characters[i0].HashID;
                        bw.Write(bufHashID);
                        if (!bw.ContainSavedObject(bufHashID))
                        {
                            bw.AddToSaveObject(bufHashID);
                            Characters[i0].SerializeBin(bw);
                        }
                    }
                }
            }
            // Any object already written earlier in this call, from any field, appears here as its
            // HashID alone with no body.
            if (Dead == null)
                bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)Dead.Count);
                for (Int32 i0 = 0; i0 < Dead.Count; i0++)
                {
                    if (Dead[i0] == null)
                        bw.Write((Int32)(-1));
                    else
                    if (Dead[i0].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(Dead[i0].Static_ObjectID);
                    }
                    else
                    {
                        Int32 bufHashID = Dead[i0].HashID;
                        bw.Write(bufHashID);
                        if (!bw.ContainSavedObject(bufHashID))
                        {
                            bw.AddToSaveObject(bufHashID);
                            Dead[i0].SerializeBin(bw);
                        }
                    }
                }
            }
            // Mage is a single reference written with the same three-way marker as Game.
            if (Mage == null)
                bw.Write((Int32)(-1));
            else
            if (Mage.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2));
                bw.Write(Mage.Static_ObjectID);
            }
            else
            {
                Int32 bufHashID = Mage.HashID;
                bw.Write(bufHashID);
                if (!bw.ContainSavedObject(bufHashID))
                {
                    bw.AddToSaveObject(bufHashID);
                    Mage.SerializeBin(bw);
                }
            }
            // Quests and OldQuests are written one after the other, each as its own count and
            // references.
            if (Quests == null)
                bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)Quests.Count);
                for (Int32 i0 = 0; i0 < Quests.Count; i0++)
                {
                    if (Quests[i0] == null)
                        bw.Write((Int32)(-1));
                    else
                    if (Quests[i0].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(Quests[i0].Static_ObjectID);
                    }
                    else
                    {
                        Int32 bufHashID = Quests[i0].HashID;
                        bw.Write(bufHashID);
                        if (!bw.ContainSavedObject(bufHashID))
                        {
                            bw.AddToSaveObject(bufHashID);
                            Quests[i0].SerializeBin(bw);
                        }
                    }
                }
            }
            if (OldQuests == null)
                bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)OldQuests.Count);
                for (Int32 i0 = 0; i0 < OldQuests.Count; i0++)
                {
                    if (OldQuests[i0] == null)
                        bw.Write((Int32)(-1));
                    else
                    if (OldQuests[i0].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(OldQuests[i0].Static_ObjectID);
                    }
                    else
                    {
                        Int32 bufHashID = OldQuests[i0].HashID;
                        bw.Write(bufHashID);
                        if (!bw.ContainSavedObject(bufHashID))
                        {
                            bw.AddToSaveObject(bufHashID);
                            OldQuests[i0].SerializeBin(bw);
                        }
                    }
                }
            }
            // Items and Rituals follow the quest lists in the same count and reference form.
            if (Items == null)
                bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)Items.Count);
                for (Int32 i0 = 0; i0 < Items.Count; i0++)
                {
                    if (Items[i0] == null)
                        bw.Write((Int32)(-1));
                    else
                    if (Items[i0].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(Items[i0].Static_ObjectID);
                    }
                    else
                    {
                        Int32 bufHashID = Items[i0].HashID;
                        bw.Write(bufHashID);
                        if (!bw.ContainSavedObject(bufHashID))
                        {
                            bw.AddToSaveObject(bufHashID);
                            Items[i0].SerializeBin(bw);
                        }
                    }
                }
            }
            if (Rituals == null)
                bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)Rituals.Count);
                for (Int32 i0 = 0; i0 < Rituals.Count; i0++)
                {
                    if (Rituals[i0] == null)
                        bw.Write((Int32)(-1));
                    else
                    if (Rituals[i0].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(Rituals[i0].Static_ObjectID);
                    }
                    else
                    {
                        Int32 bufHashID = Rituals[i0].HashID;
                        bw.Write(bufHashID);
                        if (!bw.ContainSavedObject(bufHashID))
                        {
                            bw.AddToSaveObject(bufHashID);
                            Rituals[i0].SerializeBin(bw);
                        }
                    }
                }
            }
            // Time is written as a 32-bit integer between the Rituals list and the Map reference.
            bw.Write((Int32)SM.Time);
            if (Map == null)
                bw.Write((Int32)(-1));
            else
            if (Map.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2));
                bw.Write(Map.Static_ObjectID);
            }
            else
            {
                Int32 bufHashID = Map.HashID;
                bw.Write(bufHashID);
                if (!bw.ContainSavedObject(bufHashID))
                {
                    bw.AddToSaveObject(bufHashID);
                    Map.SerializeBin(bw);
                }
            }
            // The schedule arrays use Length rather than Count, but their element markers match
            // the list form.
            if (StudentSchedule == null)
                bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)StudentSchedule.Length);
                for (Int32 i0 = 0; i0 < StudentSchedule.Length; i0++)
                {
                    if (StudentSchedule[i0] == null)
                        bw.Write((Int32)(-1));
                    else
                    if (StudentSchedule[i0].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(StudentSchedule[i0].Static_ObjectID);
                    }
                    else
                    {
                        Int32 bufHashID = StudentSchedule[i0].HashID;
                        bw.Write(bufHashID);
                        if (!bw.ContainSavedObject(bufHashID))
                        {
                            bw.AddToSaveObject(bufHashID);
                            StudentSchedule[i0].SerializeBin(bw);
                        }
                    }
                }
            }
            // MageSchedule holds task objects, while the other three schedule arrays hold task
            // types; all four are written the same way.
            if (MageSchedule == null)
                bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)MageSchedule.Length);
                for (Int32 i0 = 0; i0 < MageSchedule.Length; i0++)
                {
                    if (MageSchedule[i0] == null)
                        bw.Write((Int32)(-1));
                    else
                    if (MageSchedule[i0].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(MageSchedule[i0].Static_ObjectID);
                    }
                    else
                    {
                        Int32 bufHashID = MageSchedule[i0].HashID;
                        bw.Write(bufHashID);
                        if (!bw.ContainSavedObject(bufHashID))
                        {
                            bw.AddToSaveObject(bufHashID);
                            MageSchedule[i0].SerializeBin(bw);
                        }
                    }
                }
            }
            if (QuestSchedule == null)
                bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)QuestSchedule.Length);
                for (Int32 i0 = 0; i0 < QuestSchedule.Length; i0++)
                {
                    if (QuestSchedule[i0] == null)
                        bw.Write((Int32)(-1));
                    else
                    if (QuestSchedule[i0].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(QuestSchedule[i0].Static_ObjectID);
                    }
                    else
                    {
                        Int32 bufHashID = QuestSchedule[i0].HashID;
                        bw.Write(bufHashID);
                        if (!bw.ContainSavedObject(bufHashID))
                        {
                            bw.AddToSaveObject(bufHashID);
                            QuestSchedule[i0].SerializeBin(bw);
                        }
                    }
                }
            }
            if (DefaultSchedule == null)
                bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)DefaultSchedule.Length);
                for (Int32 i0 = 0; i0 < DefaultSchedule.Length; i0++)
                {
                    if (DefaultSchedule[i0] == null)
                        bw.Write((Int32)(-1));
                    else
                    if (DefaultSchedule[i0].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(DefaultSchedule[i0].Static_ObjectID);
                    }
                    else
                    {
                        Int32 bufHashID = DefaultSchedule[i0].HashID;
                        bw.Write(bufHashID);
                        if (!bw.ContainSavedObject(bufHashID))
                        {
                            bw.AddToSaveObject(bufHashID);
                            DefaultSchedule[i0].SerializeBin(bw);
                        }
                    }
                }
            }
            // Idlers comes last among the lists before the dictionaries begin.
            if (Idlers == null)
                bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)Idlers.Count);
                for (Int32 i0 = 0; i0 < Idlers.Count; i0++)
                {
                    if (Idlers[i0] == null)
                        bw.Write((Int32)(-1));
                    else
                    if (Idlers[i0].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(Idlers[i0].Static_ObjectID);
                    }
                    else
                    {
                        Int32 bufHashID = Idlers[i0].HashID;
                        bw.Write(bufHashID);
                        if (!bw.ContainSavedObject(bufHashID))
                        {
                            bw.AddToSaveObject(bufHashID);
                            Idlers[i0].SerializeBin(bw);
                        }
                    }
                }
            }
            // Here -1 is an int literal, so it goes through the same Int32 write as a count. Each
            // entry writes its Int64 key first and then a value reference in the usual marker
            // form, in the dictionary's own enumeration order.
            if (Knowledge == null)
                bw.Write(-1);
            else
            {
                bw.Write(Knowledge.Count);
                foreach (KeyValuePair<Int64, clKnowledge> i0 in Knowledge)
                {
                    // The key is written even when the value is null, so an entry with a null
                    // value still costs a key plus a -1.
                    bw.Write(i0.Key);
                    if (i0.Value == null)
                        bw.Write((Int32)(-1));
                    else
                    if (i0.Value.Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(i0.Value.Static_ObjectID);
                    }
                    else
                    {
                        Int32 bufHashID = i0.Value.HashID;
                        bw.Write(bufHashID);
                        if (!bw.ContainSavedObject(bufHashID))
                        {
                            bw.AddToSaveObject(bufHashID);
                            i0.Value.SerializeBin(bw);
                        }
                    }
                }
            }
            // DangerKnowledge and Ingredients repeat the key then reference layout used for
            // Knowledge.
            if (DangerKnowledge == null)
                bw.Write(-1);
            else
            {
                bw.Write(DangerKnowledge.Count);
                foreach (KeyValuePair<Int64, clEventList> i0 in DangerKnowledge)
                {
                    bw.Write(i0.Key);
                    if (i0.Value == null)
                        bw.Write((Int32)(-1));
                    else
                    if (i0.Value.Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(i0.Value.Static_ObjectID);
                    }
                    else
                    {
                        Int32 bufHashID = i0.Value.HashID;
                        bw.Write(bufHashID);
                        if (!bw.ContainSavedObject(bufHashID))
                        {
                            bw.AddToSaveObject(bufHashID);
                            i0.Value.SerializeBin(bw);
                        }
                    }
                }
            }
            if (Ingredients == null)
                bw.Write(-1);
            else
            {
                bw.Write(Ingredients.Count);
                foreach (KeyValuePair<Int64, clIngredientList> i0 in Ingredients)
                {
                    bw.Write(i0.Key);
                    if (i0.Value == null)
                        bw.Write((Int32)(-1));
                    else
                    if (i0.Value.Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(i0.Value.Static_ObjectID);
                    }
                    else
                    {
                        Int32 bufHashID = i0.Value.HashID;
                        bw.Write(bufHashID);
                        if (!bw.ContainSavedObject(bufHashID))
                        {
                            bw.AddToSaveObject(bufHashID);
                            i0.Value.SerializeBin(bw);
                        }
                    }
                }
            }
            // The three call counters are written as consecutive 32-bit integers in this fixed
            // order.
            bw.Write((Int32)SM.CallDeposit);
            bw.Write((Int32)SM.CallToday);
            bw.Write((Int32)SM.CallsAccepted);
            // CallLocations goes back to the list form: a count or -1, then one marker per
            // element.
            if (CallLocations == null)
                bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)CallLocations.Count);
                for (Int32 i0 = 0; i0 < CallLocations.Count; i0++)
                {
                    if (CallLocations[i0] == null)
                        bw.Write((Int32)(-1));
                    else
                    if (CallLocations[i0].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(CallLocations[i0].Static_ObjectID);
                    }
                    else
                    {
                        Int32 bufHashID = CallLocations[i0].HashID;
                        bw.Write(bufHashID);
                        if (!bw.ContainSavedObject(bufHashID))
                        {
                            bw.AddToSaveObject(bufHashID);
                            CallLocations[i0].SerializeBin(bw);
                        }
                    }
                }
            }
            // GameLog is written after CallLocations and before Mode; after Clear it is a new
            // object, so it normally takes the HashID and body path.
            if (GameLog == null)
                bw.Write((Int32)(-1));
            else
            if (GameLog.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2));
                bw.Write(GameLog.Static_ObjectID);
            }
            else
            {
                Int32 bufHashID = GameLog.HashID;
                bw.Write(bufHashID);
                if (!bw.ContainSavedObject(bufHashID))
                {
                    bw.AddToSaveObject(bufHashID);
                    GameLog.SerializeBin(bw);
                }
            }
            // Mode is written as a 32-bit integer between GameLog and HospitalLog.
            bw.Write((Int32)SM.Mode);
            // HospitalLog uses the list form, with null elements written as -1.
            if (HospitalLog == null)
                bw.Write((Int32)(-1));
            else
            {
                bw.Write((Int32)HospitalLog.Count);
                for (Int32 i0 = 0; i0 < HospitalLog.Count; i0++)
                {
                    if (HospitalLog[i0] == null)
                        bw.Write((Int32)(-1));
                    else
                    if (HospitalLog[i0].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(HospitalLog[i0].Static_ObjectID);
                    }
                    else
                    {
                        Int32 bufHashID = HospitalLog[i0].HashID;
                        bw.Write(bufHashID);
                        if (!bw.ContainSavedObject(bufHashID))
                        {
                            bw.AddToSaveObject(bufHashID);
                            HospitalLog[i0].SerializeBin(bw);
                        }
                    }
                }
            }
            // BookKnowledge is the last dictionary, in the same key then reference form.
            if (BookKnowledge == null)
                bw.Write(-1);
            else
            {
                bw.Write(BookKnowledge.Count);
                foreach (KeyValuePair<Int64, clKnowledgeList> i0 in BookKnowledge)
                {
                    bw.Write(i0.Key);
                    if (i0.Value == null)
                        bw.Write((Int32)(-1));
                    else
                    if (i0.Value.Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(i0.Value.Static_ObjectID);
                    }
                    else
                    {
                        Int32 bufHashID = i0.Value.HashID;
                        bw.Write(bufHashID);
                        if (!bw.ContainSavedObject(bufHashID))
                        {
                            bw.AddToSaveObject(bufHashID);
                            i0.Value.SerializeBin(bw);
                        }
                    }
                }
            }
            // Settings and Spire are the last two references in the stream, each a single object
            // with the three-way marker.
            if (Settings == null)
                bw.Write((Int32)(-1));
            else
            if (Settings.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2));
                bw.Write(Settings.Static_ObjectID);
            }
            else
            {
                Int32 bufHashID = Settings.HashID;
                bw.Write(bufHashID);
                if (!bw.ContainSavedObject(bufHashID))
                {
                    bw.AddToSaveObject(bufHashID);
                    Settings.SerializeBin(bw);
                }
            }
            if (Spire == null)
                bw.Write((Int32)(-1));
            else
            if (Spire.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2));
                bw.Write(Spire.Static_ObjectID);
            }
            else
            {
                Int32 bufHashID = Spire.HashID;
                bw.Write(bufHashID);
                if (!bw.ContainSavedObject(bufHashID))
                {
                    bw.AddToSaveObject(bufHashID);
                    Spire.SerializeBin(bw);
                }
            }
            // Runs only after every field has been written without an exception.
            if (OnAfterSerialize != null) OnAfterSerialize();
        }

        /// <summary>
        /// Same wrapper as SerializeToBinFile, but the bytes come from SerializeBinVersionSafe
        /// rather than SerializeBin.
        /// </summary>
        public static void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SM.SerializeBinVersionSafe());
        }

        /// <summary>
        /// Compresses the version-safe bytes with Utils.CompressData before writing, replacing any
        /// file already at that path.
        /// </summary>
        public static void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SM.SerializeBinVersionSafe()));
        }

        /// <summary>
        /// Like SerializeBin, it creates a new writer for each call so the saved-object record
        /// starts empty, then passes it to the GBufferWriter overload of SerializeBinVersionSafe.
        /// </summary>
        public static byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SM.SerializeBinVersionSafe(bw);
                // The array is copied out before the using block disposes the writer.
                return bw.ToArray();
            }
        }


    }
}
