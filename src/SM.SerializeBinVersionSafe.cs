/*
 * Writes the static game state held by SM into a binary buffer as a series of self-delimiting
 * field records, and loads such state back from a byte array or a file, which may be compressed.
 * Serialization writes a format version number first. Then, for each field, it writes two
 * identifying hashes, a slot that is later back-patched with the record's end position, and the
 * field's payload. An object reference is written as -1 for null, as -2 plus a static id, or as a
 * hash id followed by the object's own body the first time that id is met. The writer's
 * saved-object set is shared by every field and every nested call, so the order of the fields
 * decides which record holds a shared object's body. Loading goes through the byte-array overload,
 * which wraps the data in a reader and passes it to the reader-based DeserializeBin.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
namespace LogicEngine
{
    public static partial class SM
    {
        /// <summary>
        /// Writes every listed field in a fixed order, starting at whatever bw.Position is on
        /// entry. The caller supplies the writer along with its saved-object set. An object already
        /// registered in that set before this call is written here as its id only, with no body.
        /// Every record has the same shape: tag hashes, an end-offset slot, then the payload. A
        /// reader can therefore jump past any record by seeking to its stored end offset, without
        /// knowing the field's type. Nested objects write their bodies through their own
        /// SerializeBinVersionSafe into the same writer, so those bytes fall inside the span of the
        /// enclosing record.
        /// </summary>
        public static void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // The hook runs before anything is written, including the version number, so any state
            // it changes is what gets saved. The matching OnAfterSerialize call at the end runs
            // only if every write succeeded; an exception thrown partway through skips it.
            if (OnBeforeSerialize != null) OnBeforeSerialize();
            //version
            bw.Write(29);
            //Game
            bw.Write(Utils.GetHash(7717696685811875617L, 6276544531937014241L));
            // Each record opens with two tags. The first is the hash of the two 64-bit constants
            // just above. The second is the hash of the field name paired with its declared type
            // text, so changing either string changes what this second tag is computed from.
            bw.Write(Utils.GetHash("Game", "Game"));
            // The current position is remembered so that the slot written next can be found again
            // after the payload, whose size is not known in advance.
            int posLenghtGame = bw.Position;
            // The slot's own position is written only to reserve room at this spot. The later
            // write of the int end position overwrites exactly these bytes.
            bw.Write(posLenghtGame);
            // Single-object encoding: a null reference writes only -1, and nothing else follows
            // for this field.
            if (Game == null) bw.Write(-1);
            else if (Game.Static_ObjectID != 0)
            {
                // A nonzero Static_ObjectID takes priority over HashID. The marker -2 is followed
                // by that id, and the object's body is never written, whatever its contents.
                bw.Write(-2);
                bw.Write(Game.Static_ObjectID);
            }
            else
            {
                // An object without a static id is identified by its HashID. That id is always
                // written, but the body follows only when this writer has not yet registered the
                // id.
                int idGame = Game.HashID;
                bw.Write(idGame);
                // The check runs against a set shared with every nested serializer that uses this
                // writer. A Game object already registered through another path, or by the caller
                // before this method ran, is therefore written here as the id alone.
                if (!bw.ContainSavedObject(idGame))
                {
                    // The id is registered before the nested call rather than after it. If the
                    // object's own fields lead back to it, the check above matches, and the
                    // recursion stops at an id instead of writing the body again.
                    bw.AddToSaveObject(idGame);
                    // The nested body is written inline, so its bytes lie between this record's
                    // slot and the end position patched in below.
                    Game.SerializeBinVersionSafe(bw);
                }
            }
            // Back-patching works in four steps: note the end, jump back to the slot, write the
            // end there, then return to the end so the next record is appended after this one. For
            // example, if the slot sits at offset 100 and the payload ends at 140, offset 100 ends
            // up holding 140 and writing resumes at 140. The stored value is an absolute buffer
            // position, not a byte count.
            int posEndGame = bw.Position;
            bw.Position = posLenghtGame;
            bw.Write(posEndGame);
            // Without this restore, the writer would sit just past the slot, and the next record
            // would overwrite this record's payload.
            bw.Position = posEndGame;
            //bActive
            bw.Write(Utils.GetHash(721410876504842092L, 3L));
            // A bool field's payload is the raw value, with no null or reference marker, because a
            // value type cannot be null.
            bw.Write(Utils.GetHash("bActive", "bool"));
            int posLenghtbActive = bw.Position;
            bw.Write(posLenghtbActive);
            bw.Write(bActive);
            int posEndbActive = bw.Position;
            bw.Position = posLenghtbActive;
            bw.Write(posEndbActive);
            bw.Position = posEndbActive;
            //Characters
            bw.Write(Utils.GetHash(8269214912650136424L, 8503402090408999174L));
            // The list payload is -1 for a null list. Otherwise it is the count followed by one
            // entry per element, and each entry is encoded exactly like a single-object field.
            bw.Write(Utils.GetHash("Characters", "clList<clCharacter>"));
            int posLenghtCharacters = bw.Position;
            bw.Write(posLenghtCharacters);
            // An empty list writes count 0 and no entries, which keeps it distinct from the -1
            // written for a null list.
            if (Characters == null) bw.Write(-1);
            else
            {
                // The count is written before the elements so a reader knows how many entries
                // follow. A null element still takes one entry, written as -1.
                bw.Write(Characters.Count);
                for (int i = 0; i < Characters.Count; i++)
                {
                    if (Characters[i] == null) bw.Write(-1);
                    else if (Characters[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Characters[i].Static_ObjectID);
                    }
                    else
                    {
                        int idCharacters = Characters[i].HashID;
                        bw.Write(idCharacters);
                        // If the same character object appears twice in this list, only its first
                        // occurrence writes a body; the second writes just its HashID.
                        if (!bw.ContainSavedObject(idCharacters))
                        {
                            bw.AddToSaveObject(idCharacters);
                            Characters[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posEndCharacters = bw.Position;
            bw.Position = posLenghtCharacters;
            bw.Write(posEndCharacters);
            bw.Position = posEndCharacters;
            //Dead
            bw.Write(Utils.GetHash(4804555652888574189L, 8503402090408999174L));
            // Dead uses the same list type and layout as Characters. A character that also sits in
            // Characters, with the same HashID, was registered while that earlier record was
            // written, so here it appears as its HashID only.
            bw.Write(Utils.GetHash("Dead", "clList<clCharacter>"));
            int posLenghtDead = bw.Position;
            bw.Write(posLenghtDead);
            if (Dead == null) bw.Write(-1);
            else
            {
                bw.Write(Dead.Count);
                for (int i = 0; i < Dead.Count; i++)
                {
                    if (Dead[i] == null) bw.Write(-1);
                    else if (Dead[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Dead[i].Static_ObjectID);
                    }
                    else
                    {
                        int idDead = Dead[i].HashID;
                        bw.Write(idDead);
                        if (!bw.ContainSavedObject(idDead))
                        {
                            bw.AddToSaveObject(idDead);
                            Dead[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posEndDead = bw.Position;
            bw.Position = posLenghtDead;
            bw.Write(posEndDead);
            bw.Position = posEndDead;
            //Mage
            bw.Write(Utils.GetHash(3009247391533435257L, 8503402090408999174L));
            // Mage is a single character reference written after both character lists. If the same
            // object is an element of Characters or Dead, its body is already in that earlier
            // record, and this record carries only its HashID.
            bw.Write(Utils.GetHash("Mage", "clCharacter"));
            int posLenghtMage = bw.Position;
            bw.Write(posLenghtMage);
            if (Mage == null) bw.Write(-1);
            else if (Mage.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Mage.Static_ObjectID);
            }
            else
            {
                int idMage = Mage.HashID;
                bw.Write(idMage);
                if (!bw.ContainSavedObject(idMage))
                {
                    bw.AddToSaveObject(idMage);
                    Mage.SerializeBinVersionSafe(bw);
                }
            }
            int posEndMage = bw.Position;
            bw.Position = posLenghtMage;
            bw.Write(posEndMage);
            bw.Position = posEndMage;
            //Quests
            bw.Write(Utils.GetHash(4342082165530401566L, 4035837371337677624L));
            // This type text is "clList<clQuest>", while OldQuests below uses "List<clQuest>".
            // Their second tags are therefore built from different strings, even though both lists
            // hold the same element type.
            bw.Write(Utils.GetHash("Quests", "clList<clQuest>"));
            int posLenghtQuests = bw.Position;
            bw.Write(posLenghtQuests);
            if (Quests == null) bw.Write(-1);
            else
            {
                bw.Write(Quests.Count);
                for (int i = 0; i < Quests.Count; i++)
                {
                    if (Quests[i] == null) bw.Write(-1);
                    else if (Quests[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Quests[i].Static_ObjectID);
                    }
                    else
                    {
                        int idQuests = Quests[i].HashID;
                        bw.Write(idQuests);
                        if (!bw.ContainSavedObject(idQuests))
                        {
                            bw.AddToSaveObject(idQuests);
                            Quests[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posEndQuests = bw.Position;
            bw.Position = posLenghtQuests;
            bw.Write(posEndQuests);
            bw.Position = posEndQuests;
            //OldQuests
            bw.Write(Utils.GetHash(8316535182115367151L, 4035837371337677624L));
            // This list is indexed through Count and [i] just like the clList fields, and each
            // element is encoded the same way.
            bw.Write(Utils.GetHash("OldQuests", "List<clQuest>"));
            int posLenghtOldQuests = bw.Position;
            bw.Write(posLenghtOldQuests);
            if (OldQuests == null) bw.Write(-1);
            else
            {
                bw.Write(OldQuests.Count);
                for (int i = 0; i < OldQuests.Count; i++)
                {
                    if (OldQuests[i] == null) bw.Write(-1);
                    else if (OldQuests[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(OldQuests[i].Static_ObjectID);
                    }
                    else
                    {
                        int idOldQuests = OldQuests[i].HashID;
                        bw.Write(idOldQuests);
                        if (!bw.ContainSavedObject(idOldQuests))
                        {
                            bw.AddToSaveObject(idOldQuests);
                            OldQuests[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posEndOldQuests = bw.Position;
            bw.Position = posLenghtOldQuests;
            bw.Write(posEndOldQuests);
            bw.Position = posEndOldQuests;
            //Items
            bw.Write(Utils.GetHash(5062797204403635531L, 6521831278073530071L));
            // Items follow the same count-then-entries layout used by the other lists.
            bw.Write(Utils.GetHash("Items", "clList<clItem>"));
            int posLenghtItems = bw.Position;
            bw.Write(posLenghtItems);
            if (Items == null) bw.Write(-1);
            else
            {
                // The count is written once, up front. The list must not change while
                // serialization runs, including inside nested SerializeBinVersionSafe calls, or
                // the written count and the number of entries could disagree.
                bw.Write(Items.Count);
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i] == null) bw.Write(-1);
                    else if (Items[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Items[i].Static_ObjectID);
                    }
                    else
                    {
                        int idItems = Items[i].HashID;
                        bw.Write(idItems);
                        if (!bw.ContainSavedObject(idItems))
                        {
                            bw.AddToSaveObject(idItems);
                            Items[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posEndItems = bw.Position;
            bw.Position = posLenghtItems;
            bw.Write(posEndItems);
            bw.Position = posEndItems;
            //Rituals
            bw.Write(Utils.GetHash(7147206566054424878L, 6426628601571141281L));
            // Rituals use the same list layout. A ritual object shared with a record written
            // earlier in this method, or during a nested call, shows up here as its HashID only.
            bw.Write(Utils.GetHash("Rituals", "clList<clRitual>"));
            int posLenghtRituals = bw.Position;
            bw.Write(posLenghtRituals);
            if (Rituals == null) bw.Write(-1);
            else
            {
                bw.Write(Rituals.Count);
                for (int i = 0; i < Rituals.Count; i++)
                {
                    if (Rituals[i] == null) bw.Write(-1);
                    else if (Rituals[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Rituals[i].Static_ObjectID);
                    }
                    else
                    {
                        int idRituals = Rituals[i].HashID;
                        bw.Write(idRituals);
                        if (!bw.ContainSavedObject(idRituals))
                        {
                            bw.AddToSaveObject(idRituals);
                            Rituals[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posEndRituals = bw.Position;
            bw.Position = posLenghtRituals;
            bw.Write(posEndRituals);
            bw.Position = posEndRituals;
            //Time
            bw.Write(Utils.GetHash(180890831072333352L, 1L));
            // Int fields follow the bool pattern: tags, slot, raw value, then the patch.
            bw.Write(Utils.GetHash("Time", "int"));
            int posLenghtTime = bw.Position;
            bw.Write(posLenghtTime);
            bw.Write(Time);
            int posEndTime = bw.Position;
            bw.Position = posLenghtTime;
            bw.Write(posEndTime);
            bw.Position = posEndTime;
            //Map
            bw.Write(Utils.GetHash(5495289634736339851L, 2540928363653119290L));
            // Map is a single reference with the same -1 / -2 plus static id / HashID plus
            // optional body encoding as Game and Mage.
            bw.Write(Utils.GetHash("Map", "clMap"));
            int posLenghtMap = bw.Position;
            bw.Write(posLenghtMap);
            if (Map == null) bw.Write(-1);
            else if (Map.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Map.Static_ObjectID);
            }
            else
            {
                int idMap = Map.HashID;
                bw.Write(idMap);
                if (!bw.ContainSavedObject(idMap))
                {
                    bw.AddToSaveObject(idMap);
                    Map.SerializeBinVersionSafe(bw);
                }
            }
            int posEndMap = bw.Position;
            bw.Position = posLenghtMap;
            bw.Write(posEndMap);
            bw.Position = posEndMap;
            //StudentSchedule
            bw.Write(Utils.GetHash(1586092451249758152L, 1099703687131755458L));
            // Arrays use Length in place of Count but otherwise match the list layout. A null
            // array writes -1; an array of length 3 writes 3 followed by three entries, and null
            // slots are written as -1.
            bw.Write(Utils.GetHash("StudentSchedule", "clTaskType[]"));
            int posLenghtStudentSchedule = bw.Position;
            bw.Write(posLenghtStudentSchedule);
            if (StudentSchedule == null) bw.Write(-1);
            else
            {
                bw.Write(StudentSchedule.Length);
                for (int i = 0; i < StudentSchedule.Length; i++)
                {
                    if (StudentSchedule[i] == null) bw.Write(-1);
                    else if (StudentSchedule[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(StudentSchedule[i].Static_ObjectID);
                    }
                    else
                    {
                        int idStudentSchedule = StudentSchedule[i].HashID;
                        bw.Write(idStudentSchedule);
                        if (!bw.ContainSavedObject(idStudentSchedule))
                        {
                            bw.AddToSaveObject(idStudentSchedule);
                            StudentSchedule[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posEndStudentSchedule = bw.Position;
            bw.Position = posLenghtStudentSchedule;
            bw.Write(posEndStudentSchedule);
            bw.Position = posEndStudentSchedule;
            //MageSchedule
            bw.Write(Utils.GetHash(6486008846790590488L, 3639733878609652791L));
            // Unlike the three clTaskType[] fields, this array's type text is "clTask[]", so its
            // second tag comes from a different type string.
            bw.Write(Utils.GetHash("MageSchedule", "clTask[]"));
            int posLenghtMageSchedule = bw.Position;
            bw.Write(posLenghtMageSchedule);
            if (MageSchedule == null) bw.Write(-1);
            else
            {
                bw.Write(MageSchedule.Length);
                for (int i = 0; i < MageSchedule.Length; i++)
                {
                    if (MageSchedule[i] == null) bw.Write(-1);
                    else if (MageSchedule[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(MageSchedule[i].Static_ObjectID);
                    }
                    else
                    {
                        int idMageSchedule = MageSchedule[i].HashID;
                        bw.Write(idMageSchedule);
                        if (!bw.ContainSavedObject(idMageSchedule))
                        {
                            bw.AddToSaveObject(idMageSchedule);
                            MageSchedule[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posEndMageSchedule = bw.Position;
            bw.Position = posLenghtMageSchedule;
            bw.Write(posEndMageSchedule);
            bw.Position = posEndMageSchedule;
            //QuestSchedule
            bw.Write(Utils.GetHash(433170947827048994L, 1099703687131755458L));
            // QuestSchedule and DefaultSchedule share StudentSchedule's element type. A task-type
            // object placed in more than one of these arrays has its body written under
            // StudentSchedule, the first of them, and only its HashID in the later ones.
            bw.Write(Utils.GetHash("QuestSchedule", "clTaskType[]"));
            int posLenghtQuestSchedule = bw.Position;
            bw.Write(posLenghtQuestSchedule);
            if (QuestSchedule == null) bw.Write(-1);
            else
            {
                bw.Write(QuestSchedule.Length);
                for (int i = 0; i < QuestSchedule.Length; i++)
                {
                    if (QuestSchedule[i] == null) bw.Write(-1);
                    else if (QuestSchedule[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(QuestSchedule[i].Static_ObjectID);
                    }
                    else
                    {
                        int idQuestSchedule = QuestSchedule[i].HashID;
                        bw.Write(idQuestSchedule);
                        if (!bw.ContainSavedObject(idQuestSchedule))
                        {
                            bw.AddToSaveObject(idQuestSchedule);
                            QuestSchedule[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posEndQuestSchedule = bw.Position;
            bw.Position = posLenghtQuestSchedule;
            bw.Write(posEndQuestSchedule);
            bw.Position = posEndQuestSchedule;
            //DefaultSchedule
            bw.Write(Utils.GetHash(2558870018109804109L, 1099703687131755458L));
            // This is the last of the three clTaskType[] fields and uses the same array layout.
            bw.Write(Utils.GetHash("DefaultSchedule", "clTaskType[]"));
            int posLenghtDefaultSchedule = bw.Position;
            bw.Write(posLenghtDefaultSchedule);
            if (DefaultSchedule == null) bw.Write(-1);
            else
            {
                bw.Write(DefaultSchedule.Length);
                for (int i = 0; i < DefaultSchedule.Length; i++)
                {
                    if (DefaultSchedule[i] == null) bw.Write(-1);
                    else if (DefaultSchedule[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(DefaultSchedule[i].Static_ObjectID);
                    }
                    else
                    {
                        int idDefaultSchedule = DefaultSchedule[i].HashID;
                        bw.Write(idDefaultSchedule);
                        if (!bw.ContainSavedObject(idDefaultSchedule))
                        {
                            bw.AddToSaveObject(idDefaultSchedule);
                            DefaultSchedule[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posEndDefaultSchedule = bw.Position;
            bw.Position = posLenghtDefaultSchedule;
            bw.Write(posEndDefaultSchedule);
            bw.Position = posEndDefaultSchedule;
            //Idlers
            bw.Write(Utils.GetHash(9183764693201048044L, 8503402090408999174L));
            // Idlers is the fourth character field, after Characters, Dead and Mage. Any idler
            // already written through one of those earlier fields appears here as its HashID only.
            bw.Write(Utils.GetHash("Idlers", "clList<clCharacter>"));
            int posLenghtIdlers = bw.Position;
            bw.Write(posLenghtIdlers);
            if (Idlers == null) bw.Write(-1);
            else
            {
                bw.Write(Idlers.Count);
                for (int i = 0; i < Idlers.Count; i++)
                {
                    if (Idlers[i] == null) bw.Write(-1);
                    else if (Idlers[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Idlers[i].Static_ObjectID);
                    }
                    else
                    {
                        int idIdlers = Idlers[i].HashID;
                        bw.Write(idIdlers);
                        if (!bw.ContainSavedObject(idIdlers))
                        {
                            bw.AddToSaveObject(idIdlers);
                            Idlers[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posEndIdlers = bw.Position;
            bw.Position = posLenghtIdlers;
            bw.Write(posEndIdlers);
            bw.Position = posEndIdlers;
            //Knowledge
            bw.Write(Utils.GetHash(4396362842963824181L, 7909030679878813277L));
            // A dictionary writes its count, then, for each pair, the long key followed by the
            // value's reference entry. Keys are longs and cannot be null, so only values can take
            // the -1 marker.
            bw.Write(Utils.GetHash("Knowledge", "Dictionary<long,clKnowledge>"));
            int posLenghtKnowledge = bw.Position;
            bw.Write(posLenghtKnowledge);
            if (Knowledge == null) bw.Write(-1);
            else
            {
                bw.Write(Knowledge.Count);
                // Pairs are written in the dictionary's enumeration order. Two saves of equal
                // content can therefore differ in byte order if the dictionaries were built
                // through different insert and remove histories.
                foreach (KeyValuePair<long, clKnowledge> pair in Knowledge)
                {
                    // The key comes before the value entry, so each pair is a fixed-size key
                    // followed by a value entry of variable length.
                    bw.Write(pair.Key);
                    if (pair.Value == null) bw.Write(-1);
                    else if (pair.Value.Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(pair.Value.Static_ObjectID);
                    }
                    else
                    {
                        int idKnowledge = pair.Value.HashID;
                        bw.Write(idKnowledge);
                        if (!bw.ContainSavedObject(idKnowledge))
                        {
                            bw.AddToSaveObject(idKnowledge);
                            pair.Value.SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posEndKnowledge = bw.Position;
            bw.Position = posLenghtKnowledge;
            bw.Write(posEndKnowledge);
            bw.Position = posEndKnowledge;
            //DangerKnowledge
            bw.Write(Utils.GetHash(3104893499229923555L, 2012485518755485157L));
            // This uses the same key-then-value layout as Knowledge, with clEventList values.
            bw.Write(Utils.GetHash("DangerKnowledge", "Dictionary<long,clEventList>"));
            int posLenghtDangerKnowledge = bw.Position;
            bw.Write(posLenghtDangerKnowledge);
            if (DangerKnowledge == null) bw.Write(-1);
            else
            {
                bw.Write(DangerKnowledge.Count);
                foreach (KeyValuePair<long, clEventList> pair in DangerKnowledge)
                {
                    bw.Write(pair.Key);
                    if (pair.Value == null) bw.Write(-1);
                    else if (pair.Value.Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(pair.Value.Static_ObjectID);
                    }
                    else
                    {
                        int idDangerKnowledge = pair.Value.HashID;
                        bw.Write(idDangerKnowledge);
                        if (!bw.ContainSavedObject(idDangerKnowledge))
                        {
                            bw.AddToSaveObject(idDangerKnowledge);
                            pair.Value.SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posEndDangerKnowledge = bw.Position;
            bw.Position = posLenghtDangerKnowledge;
            bw.Write(posEndDangerKnowledge);
            bw.Position = posEndDangerKnowledge;
            //Ingredients
            bw.Write(Utils.GetHash(2775072284453490002L, 7584917573008646212L));
            // This uses the same key-then-value layout, with clIngredientList values. A value
            // object shared with an earlier record is written as its id only.
            bw.Write(Utils.GetHash("Ingredients", "Dictionary<long,clIngredientList>"));
            int posLenghtIngredients = bw.Position;
            bw.Write(posLenghtIngredients);
            if (Ingredients == null) bw.Write(-1);
            else
            {
                bw.Write(Ingredients.Count);
                foreach (KeyValuePair<long, clIngredientList> pair in Ingredients)
                {
                    bw.Write(pair.Key);
                    if (pair.Value == null) bw.Write(-1);
                    else if (pair.Value.Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(pair.Value.Static_ObjectID);
                    }
                    else
                    {
                        int idIngredients = pair.Value.HashID;
                        bw.Write(idIngredients);
                        if (!bw.ContainSavedObject(idIngredients))
                        {
                            bw.AddToSaveObject(idIngredients);
                            pair.Value.SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posEndIngredients = bw.Position;
            bw.Position = posLenghtIngredients;
            bw.Write(posEndIngredients);
            bw.Position = posEndIngredients;
            //CallDeposit
            bw.Write(Utils.GetHash(5585306267592406036L, 1L));
            // This is a plain int record with the same four-step pattern as Time.
            bw.Write(Utils.GetHash("CallDeposit", "int"));
            int posLenghtCallDeposit = bw.Position;
            bw.Write(posLenghtCallDeposit);
            bw.Write(CallDeposit);
            int posEndCallDeposit = bw.Position;
            bw.Position = posLenghtCallDeposit;
            bw.Write(posEndCallDeposit);
            bw.Position = posEndCallDeposit;
            //CallToday
            bw.Write(Utils.GetHash(1671224437749852326L, 1L));
            // This is a plain int record with the same four-step pattern as Time.
            bw.Write(Utils.GetHash("CallToday", "int"));
            int posLenghtCallToday = bw.Position;
            bw.Write(posLenghtCallToday);
            bw.Write(CallToday);
            int posEndCallToday = bw.Position;
            bw.Position = posLenghtCallToday;
            bw.Write(posEndCallToday);
            bw.Position = posEndCallToday;
            //CallsAccepted
            bw.Write(Utils.GetHash(5454413671252298183L, 1L));
            // This is a plain int record; it is the third of the consecutive int fields.
            bw.Write(Utils.GetHash("CallsAccepted", "int"));
            int posLenghtCallsAccepted = bw.Position;
            bw.Write(posLenghtCallsAccepted);
            bw.Write(CallsAccepted);
            int posEndCallsAccepted = bw.Position;
            bw.Position = posLenghtCallsAccepted;
            bw.Write(posEndCallsAccepted);
            bw.Position = posEndCallsAccepted;
            //CallLocations
            bw.Write(Utils.GetHash(266285294339736013L, 7602917316299188534L));
            // This list is typed "List<clRollObj>" in its tag text and written with the same
            // count-then-entries layout as the other lists.
            bw.Write(Utils.GetHash("CallLocations", "List<clRollObj>"));
            int posLenghtCallLocations = bw.Position;
            bw.Write(posLenghtCallLocations);
            if (CallLocations == null) bw.Write(-1);
            else
            {
                bw.Write(CallLocations.Count);
                for (int i = 0; i < CallLocations.Count; i++)
                {
                    if (CallLocations[i] == null) bw.Write(-1);
                    else if (CallLocations[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(CallLocations[i].Static_ObjectID);
                    }
                    else
                    {
                        int idCallLocations = CallLocations[i].HashID;
                        bw.Write(idCallLocations);
                        if (!bw.ContainSavedObject(idCallLocations))
                        {
                            bw.AddToSaveObject(idCallLocations);
                            CallLocations[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posEndCallLocations = bw.Position;
            bw.Position = posLenghtCallLocations;
            bw.Write(posEndCallLocations);
            bw.Position = posEndCallLocations;
            //GameLog
            bw.Write(Utils.GetHash(4212180376749395594L, 3995618245532209357L));
            // GameLog is a single reference, encoded like Game and Map.
            bw.Write(Utils.GetHash("GameLog", "clGameLog"));
            int posLenghtGameLog = bw.Position;
            bw.Write(posLenghtGameLog);
            if (GameLog == null) bw.Write(-1);
            else if (GameLog.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(GameLog.Static_ObjectID);
            }
            else
            {
                int idGameLog = GameLog.HashID;
                bw.Write(idGameLog);
                if (!bw.ContainSavedObject(idGameLog))
                {
                    bw.AddToSaveObject(idGameLog);
                    GameLog.SerializeBinVersionSafe(bw);
                }
            }
            int posEndGameLog = bw.Position;
            bw.Position = posLenghtGameLog;
            bw.Write(posEndGameLog);
            bw.Position = posEndGameLog;
            //Mode
            bw.Write(Utils.GetHash(1858001142651533252L, 1L));
            // Mode is written as a raw int, with no reference marker.
            bw.Write(Utils.GetHash("Mode", "int"));
            int posLenghtMode = bw.Position;
            bw.Write(posLenghtMode);
            bw.Write(Mode);
            int posEndMode = bw.Position;
            bw.Position = posLenghtMode;
            bw.Write(posEndMode);
            bw.Position = posEndMode;
            //HospitalLog
            bw.Write(Utils.GetHash(5999412754233226710L, 3405338044155617695L));
            // This uses the list layout, with clHospitalLog elements.
            bw.Write(Utils.GetHash("HospitalLog", "clList<clHospitalLog>"));
            int posLenghtHospitalLog = bw.Position;
            bw.Write(posLenghtHospitalLog);
            if (HospitalLog == null) bw.Write(-1);
            else
            {
                bw.Write(HospitalLog.Count);
                for (int i = 0; i < HospitalLog.Count; i++)
                {
                    if (HospitalLog[i] == null) bw.Write(-1);
                    else if (HospitalLog[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(HospitalLog[i].Static_ObjectID);
                    }
                    else
                    {
                        int idHospitalLog = HospitalLog[i].HashID;
                        bw.Write(idHospitalLog);
                        if (!bw.ContainSavedObject(idHospitalLog))
                        {
                            bw.AddToSaveObject(idHospitalLog);
                            HospitalLog[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posEndHospitalLog = bw.Position;
            bw.Position = posLenghtHospitalLog;
            bw.Write(posEndHospitalLog);
            bw.Position = posEndHospitalLog;
            //BookKnowledge
            bw.Write(Utils.GetHash(3436937877224000266L, 4021218008682584712L));
            // This uses the dictionary layout, with long keys and clKnowledgeList values. It is
            // written after Knowledge, so a value object shared between the two has its body in
            // the Knowledge record.
            bw.Write(Utils.GetHash("BookKnowledge", "Dictionary<long,clKnowledgeList>"));
            int posLenghtBookKnowledge = bw.Position;
            bw.Write(posLenghtBookKnowledge);
            if (BookKnowledge == null) bw.Write(-1);
            else
            {
                bw.Write(BookKnowledge.Count);
                foreach (KeyValuePair<long, clKnowledgeList> pair in BookKnowledge)
                {
                    bw.Write(pair.Key);
                    if (pair.Value == null) bw.Write(-1);
                    else if (pair.Value.Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(pair.Value.Static_ObjectID);
                    }
                    else
                    {
                        int idBookKnowledge = pair.Value.HashID;
                        bw.Write(idBookKnowledge);
                        if (!bw.ContainSavedObject(idBookKnowledge))
                        {
                            bw.AddToSaveObject(idBookKnowledge);
                            pair.Value.SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posEndBookKnowledge = bw.Position;
            bw.Position = posLenghtBookKnowledge;
            bw.Write(posEndBookKnowledge);
            bw.Position = posEndBookKnowledge;
            //Settings
            bw.Write(Utils.GetHash(4416655402830493140L, 1029947682640458536L));
            // Settings is a single reference. If it has a nonzero Static_ObjectID, only -2 and
            // that id are saved, with none of its contents.
            bw.Write(Utils.GetHash("Settings", "clGameSettings"));
            int posLenghtSettings = bw.Position;
            bw.Write(posLenghtSettings);
            if (Settings == null) bw.Write(-1);
            else if (Settings.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Settings.Static_ObjectID);
            }
            else
            {
                int idSettings = Settings.HashID;
                bw.Write(idSettings);
                if (!bw.ContainSavedObject(idSettings))
                {
                    bw.AddToSaveObject(idSettings);
                    Settings.SerializeBinVersionSafe(bw);
                }
            }
            int posEndSettings = bw.Position;
            bw.Position = posLenghtSettings;
            bw.Write(posEndSettings);
            bw.Position = posEndSettings;
            //Spire
            bw.Write(Utils.GetHash(6276826971888818220L, 7783038619722883559L));
            // Spire is the last record. After it is patched, the writer sits at the end of
            // everything this method wrote.
            bw.Write(Utils.GetHash("Spire", "clSpire"));
            int posLenghtSpire = bw.Position;
            bw.Write(posLenghtSpire);
            if (Spire == null) bw.Write(-1);
            else if (Spire.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Spire.Static_ObjectID);
            }
            else
            {
                int idSpire = Spire.HashID;
                bw.Write(idSpire);
                if (!bw.ContainSavedObject(idSpire))
                {
                    bw.AddToSaveObject(idSpire);
                    Spire.SerializeBinVersionSafe(bw);
                }
            }
            int posEndSpire = bw.Position;
            bw.Position = posLenghtSpire;
            bw.Write(posEndSpire);
            bw.Position = posEndSpire;
            // This runs after the final record is patched and the position is restored, so any
            // writes the hook makes on bw land after all of SM's records.
            if (OnAfterSerialize != null) OnAfterSerialize();
        }

        /// <summary>
        /// Reads the whole file into memory and loads it. A missing file is silently ignored: no
        /// exception is thrown and the current state is left untouched, so the caller cannot tell
        /// from this method alone whether anything was loaded.
        /// </summary>
        public static void DeserializeFromBinFile(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                // If the file is removed between the existence check and this read, ReadAllBytes
                // throws.
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// This follows the same flow as DeserializeFromBinFile, except the file's bytes go through
        /// Utils.DecompressData before parsing. The file must therefore be in a form DecompressData
        /// accepts, and an uncompressed save belongs with the other method.
        /// </summary>
        public static void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                // Decompression happens fully in memory before any parsing starts, so the
                // compressed bytes and the decompressed bytes are both held at once.
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Wraps the bytes in a reader that starts at offset 0 and delegates to the reader-based
        /// overload. The using block disposes the reader when that call returns or throws.
        /// </summary>
        public static void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                // Overload resolution picks the GBufferReader version here rather than this method
                // itself, because br is typed GBufferReader.
                DeserializeBin(br);
            }
        }
    }
}
