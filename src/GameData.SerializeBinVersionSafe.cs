/*
 * Writes the static definition lists held on GameData into a GBufferWriter as a run of field
 * blocks in a fixed order. An optional OnBeforeSerialize hook runs first, then a leading int is
 * written. Each block has two header hashes, an offset slot that is later patched with the block's
 * end position, and then its content: a count and one entry per element for lists, or a single
 * entry for StartStats and CharacterPrototype. An entry is -1 for null, -2 plus Static_ObjectID,
 * or a HashID followed by the object's own body only the first time this writer meets that HashID.
 * OnAfterSerialize runs last.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Returns nothing; all output goes into bw, whose Position this method moves both forward
        /// and backward. The saved-object set consulted through ContainSavedObject belongs to bw,
        /// so HashIDs recorded here stay recorded after the call, and any HashID the writer already
        /// held beforehand is written here as a bare hash. The blocks are written in one fixed
        /// order, and that order is the layout of the output: inserting, removing or moving a block
        /// shifts where every later block starts.
        /// </summary>
        public static void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // The hook runs before the first int is written, so any change it makes to the
            // GameData lists is what gets serialized. With no subscriber the call is skipped and
            // writing starts at once.
            if (OnBeforeSerialize != null) OnBeforeSerialize();
            // A fixed int written ahead of every field block. Nothing in this method reads it back
            // or derives it, so every call writes the same value here.
            bw.Write(69);
            // Every field block opens with two header ints. This first one is Utils.GetHash over a
            // pair of long constants, and the next is built from the field's name and declared
            // type text. Both are written for each block, in this order, before the offset slot,
            // so the content of a block always starts three ints after its first header.
            bw.Write(Utils.GetHash(1088670319545557353L, 8582659573457231557L));
            // The name and type are passed as plain strings, so editing "StatParameters" or
            // "List<ParameterType>" in this call changes the written header even if the list
            // contents stay the same.
            bw.Write(Utils.GetHash("StatParameters", "List<ParameterType>"));
            {
                // prevPos1 holds where the offset slot begins; the method needs it at the end of
                // the block to return and fill the slot in.
                int prevPos1 = bw.Position;
                // The current position is written only to reserve room for one int. Its value is a
                // placeholder: below, the same slot is overwritten with the position where this
                // block ends, which is what lets a reader holding the slot jump past all of
                // StatParameters at once.
                bw.Write(prevPos1); // for seek
                // A null list and an empty list produce different output: null writes a single -1
                // where the count would be, while an empty list writes Count as 0 and no entries
                // after it.
                if (GameData.StatParameters == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // The count goes out before any element, and the loop writes exactly one entry
                    // per index, null slots included, so the number of entries that follow always
                    // equals this count.
                    bw.Write(GameData.StatParameters.Count);
                    // Each entry takes one of three forms, tested in this order: -1 for a null
                    // slot, -2 followed by Static_ObjectID when that ID is nonzero, and otherwise
                    // the HashID, followed by the object's body only when the writer has not seen
                    // that HashID before.
                    for (int i = 0; i < GameData.StatParameters.Count; i++)
                    {
                        // Writing -1 and continuing, rather than skipping the slot, keeps the
                        // entry count equal to Count, so every later element stays at its own
                        // index.
                        if (GameData.StatParameters[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // A nonzero Static_ObjectID takes priority over HashID: the element
                        // becomes just the -2 marker and that ID, its body is not written, and the
                        // writer's saved-object set is left unchanged. Only an ID of zero leads on
                        // to the HashID path.
                        if (GameData.StatParameters[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.StatParameters[i].Static_ObjectID);
                           continue;
                        }
                        // HashID is read once into h2, and that single value is used for the
                        // written int, the lookup and the registration, so all three always agree.
                        int h2 = GameData.StatParameters[i].HashID;
                        bw.Write((int)h2);
                        // The body is emitted only the first time this writer meets a given
                        // HashID. Example: if StatParameters holds the same object at index 0 and
                        // at index 3, index 0 writes the hash and the full body, while index 3
                        // writes the hash alone.
                        if (bw.ContainSavedObject(h2) == false)
                        {
                           // The HashID is registered before the nested call, not after it. Any
                           // check for the same HashID made on this writer while the element is
                           // writing its own fields already finds it, so a reference that leads
                           // back to this element is written as its hash and the element's body is
                           // not started a second time.
                           bw.AddToSaveObject(h2);
                           // The element writes its fields into the same writer from the current
                           // position, so its bytes land inside this block and are covered by the
                           // end offset patched in below.
                           GameData.StatParameters[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                // pos1 is the first position after everything this block wrote, nested element
                // bodies included.
                int pos1 = bw.Position;
                // Seeking back to the reserved slot lets the placeholder be overwritten in place.
                // Example: if the slot sat at 100 and the block ends at 260, the int at 100
                // becomes 260 while every other value in the block stays as written.
                bw.Position = prevPos1;
                bw.Write(pos1);
                // Returning to pos1 must happen before the next block starts; without it the
                // QuestTypes header would be written just after the slot, over the StatParameters
                // count and entries.
                bw.Position = pos1;
            }
            // The QuestTypes block starts exactly where the StatParameters block ended, at the
            // position restored just above, with the same header pair, slot and content layout.
            bw.Write(Utils.GetHash(6810152505762078410L, 451068957113019428L));
            bw.Write(Utils.GetHash("QuestTypes", "List<clQuestType>"));
            {
                // Each block keeps its slot position in its own local, so the QuestTypes patch can
                // only land on the QuestTypes slot and never on an earlier one.
                int prevPos2 = bw.Position;
                bw.Write(prevPos2); // for seek
                if (GameData.QuestTypes == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // The count reflects QuestTypes as it stands after the before-serialize hook
                    // has run, since nothing between that hook and here changes the list.
                    bw.Write(GameData.QuestTypes.Count);
                    for (int i = 0; i < GameData.QuestTypes.Count; i++)
                    {
                        if (GameData.QuestTypes[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.QuestTypes[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.QuestTypes[i].Static_ObjectID);
                           continue;
                        }
                        int h2 = GameData.QuestTypes[i].HashID;
                        bw.Write((int)h2);
                        // The saved-object set spans every block of this call, so a clQuestType
                        // whose HashID was already written in full earlier in this writer shows up
                        // here as its hash only.
                        if (bw.ContainSavedObject(h2) == false)
                        {
                           bw.AddToSaveObject(h2);
                           GameData.QuestTypes[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos2 = bw.Position;
                // Same back-patch as above: the QuestTypes slot receives its end position, and
                // Position then returns there so the QuestDanger header follows directly after the
                // last QuestTypes entry.
                bw.Position = prevPos2;
                bw.Write(pos2);
                bw.Position = pos2;
            }
            // QuestDanger and QuestSuccess pass the same second long here and the same type text
            // "List<clQuestPredict>"; only their first long and field names differ.
            bw.Write(Utils.GetHash(7945059615660402058L, 4684452500419418676L));
            bw.Write(Utils.GetHash("QuestDanger", "List<clQuestPredict>"));
            {
                int prevPos3 = bw.Position;
                bw.Write(prevPos3); // for seek
                // When QuestDanger is null, the block holds just the two headers, the slot and a
                // -1; the slot is still patched, with the position right after that -1.
                if (GameData.QuestDanger == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.QuestDanger.Count);
                    for (int i = 0; i < GameData.QuestDanger.Count; i++)
                    {
                        if (GameData.QuestDanger[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // An element with a nonzero Static_ObjectID is reduced to two ints, the
                        // marker and the ID, whatever other data the object holds.
                        if (GameData.QuestDanger[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.QuestDanger[i].Static_ObjectID);
                           continue;
                        }
                        int h3 = GameData.QuestDanger[i].HashID;
                        bw.Write((int)h3);
                        if (bw.ContainSavedObject(h3) == false)
                        {
                           // Registration happens only on this body path; the -1 and -2 branches
                           // never add anything to the writer's saved-object set.
                           bw.AddToSaveObject(h3);
                           GameData.QuestDanger[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos3 = bw.Position;
                // Trace for an empty QuestDanger: say the slot is at 500; a count of 0 is written
                // after it, the block ends right after that count, and that end position is
                // written back at 500.
                bw.Position = prevPos3;
                bw.Write(pos3);
                bw.Position = pos3;
            }
            // QuestSuccess comes after QuestDanger and before QuestCaution; moving this block
            // would change where every later block begins and which block carries the body of a
            // shared object.
            bw.Write(Utils.GetHash(3063157621554313621L, 4684452500419418676L));
            bw.Write(Utils.GetHash("QuestSuccess", "List<clQuestPredict>"));
            {
                int prevPos4 = bw.Position;
                bw.Write(prevPos4); // for seek
                // The null test covers only the list itself; a non-null QuestSuccess whose
                // elements are all null writes its Count followed by that many -1 values.
                if (GameData.QuestSuccess == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.QuestSuccess.Count);
                    for (int i = 0; i < GameData.QuestSuccess.Count; i++)
                    {
                        if (GameData.QuestSuccess[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.QuestSuccess[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.QuestSuccess[i].Static_ObjectID);
                           continue;
                        }
                        int h4 = GameData.QuestSuccess[i].HashID;
                        bw.Write((int)h4);
                        // A clQuestPredict object held in both QuestDanger and QuestSuccess is
                        // written in full only under QuestDanger, because that block runs first;
                        // here it appears as its hash alone.
                        if (bw.ContainSavedObject(h4) == false)
                        {
                           bw.AddToSaveObject(h4);
                           GameData.QuestSuccess[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos4 = bw.Position;
                // Every path in this block writes at least one int after the slot (a -1 or a
                // count), so the end position stored at prevPos4 always lies past the slot itself.
                bw.Position = prevPos4;
                bw.Write(pos4);
                bw.Position = pos4;
            }
            // QuestCaution shares its second long and the "List<clQuestRules>" type text with
            // QuestPathfinding, the block directly after it.
            bw.Write(Utils.GetHash(8557549173871350927L, 2180451022579499996L));
            bw.Write(Utils.GetHash("QuestCaution", "List<clQuestRules>"));
            {
                int prevPos5 = bw.Position;
                bw.Write(prevPos5); // for seek
                // A null QuestCaution costs one int after the slot, where an empty list costs one
                // int as well but holds 0 instead of -1.
                if (GameData.QuestCaution == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.QuestCaution.Count);
                    for (int i = 0; i < GameData.QuestCaution.Count; i++)
                    {
                        if (GameData.QuestCaution[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // The -2 marker is followed only by Static_ObjectID, with no length or
                        // count, so this branch always writes exactly two ints for the element.
                        if (GameData.QuestCaution[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.QuestCaution[i].Static_ObjectID);
                           continue;
                        }
                        int h5 = GameData.QuestCaution[i].HashID;
                        bw.Write((int)h5);
                        if (bw.ContainSavedObject(h5) == false)
                        {
                           // The HashID is recorded before the element's own serializer runs, so
                           // references from inside that body back to the same HashID get only the
                           // hash.
                           bw.AddToSaveObject(h5);
                           GameData.QuestCaution[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos5 = bw.Position;
                // The patch writes pos5 over the placeholder that held prevPos5, turning the slot
                // from a start position into an end position.
                bw.Position = prevPos5;
                bw.Write(pos5);
                bw.Position = pos5;
            }
            // QuestPathfinding uses the same element type text as QuestCaution, but its first long
            // and its name differ, so the two header pairs do not match.
            bw.Write(Utils.GetHash(6161634174453565357L, 2180451022579499996L));
            bw.Write(Utils.GetHash("QuestPathfinding", "List<clQuestRules>"));
            {
                int prevPos6 = bw.Position;
                bw.Write(prevPos6); // for seek
                // A null QuestPathfinding still produces a complete block: headers, a patched slot
                // and a single -1.
                if (GameData.QuestPathfinding == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.QuestPathfinding.Count);
                    for (int i = 0; i < GameData.QuestPathfinding.Count; i++)
                    {
                        if (GameData.QuestPathfinding[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.QuestPathfinding[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.QuestPathfinding[i].Static_ObjectID);
                           continue;
                        }
                        int h6 = GameData.QuestPathfinding[i].HashID;
                        bw.Write((int)h6);
                        // Because QuestCaution runs first, a clQuestRules object shared by both
                        // lists has its body under QuestCaution and only its hash here.
                        if (bw.ContainSavedObject(h6) == false)
                        {
                           bw.AddToSaveObject(h6);
                           GameData.QuestPathfinding[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos6 = bw.Position;
                bw.Position = prevPos6;
                // Restoring the position after the patch keeps the QuestStates header from
                // overwriting the QuestPathfinding entries.
                bw.Write(pos6);
                bw.Position = pos6;
            }
            // QuestStates starts its block where QuestPathfinding ended; its headers come from its
            // own long pair and the "List<clQuestState>" text.
            bw.Write(Utils.GetHash(6972324467945698831L, 5621244578508788156L));
            bw.Write(Utils.GetHash("QuestStates", "List<clQuestState>"));
            {
                int prevPos7 = bw.Position;
                bw.Write(prevPos7); // for seek
                // An unassigned QuestStates list is written as -1, so it stays distinguishable
                // from a list with no elements.
                if (GameData.QuestStates == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.QuestStates.Count);
                    for (int i = 0; i < GameData.QuestStates.Count; i++)
                    {
                        if (GameData.QuestStates[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // Example: a QuestStates list of [state with Static_ObjectID 7, null]
                        // writes Count 2, then -2 and 7, then -1, and no body at all.
                        if (GameData.QuestStates[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.QuestStates[i].Static_ObjectID);
                           continue;
                        }
                        int h7 = GameData.QuestStates[i].HashID;
                        bw.Write((int)h7);
                        if (bw.ContainSavedObject(h7) == false)
                        {
                           bw.AddToSaveObject(h7);
                           GameData.QuestStates[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos7 = bw.Position;
                bw.Position = prevPos7;
                // The QuestStates slot now holds pos7, so the whole block can be stepped over
                // without reading its entries.
                bw.Write(pos7);
                bw.Position = pos7;
            }
            // FlavourTexts has its own header pair; the hashes name the field and its
            // "List<clFlavourText>" type and appear once per call.
            bw.Write(Utils.GetHash(1027659100801686356L, 7584899272888242565L));
            bw.Write(Utils.GetHash("FlavourTexts", "List<clFlavourText>"));
            {
                int prevPos8 = bw.Position;
                bw.Write(prevPos8); // for seek
                if (GameData.FlavourTexts == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // Count is read once for the written value, while the loop condition reads
                    // Count again on every pass.
                    bw.Write(GameData.FlavourTexts.Count);
                    for (int i = 0; i < GameData.FlavourTexts.Count; i++)
                    {
                        if (GameData.FlavourTexts[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.FlavourTexts[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.FlavourTexts[i].Static_ObjectID);
                           continue;
                        }
                        int h8 = GameData.FlavourTexts[i].HashID;
                        bw.Write((int)h8);
                        if (bw.ContainSavedObject(h8) == false)
                        {
                           // Marking the HashID before writing the body means a second
                           // FlavourTexts element with the same HashID, later in the list, writes
                           // only the hash.
                           bw.AddToSaveObject(h8);
                           GameData.FlavourTexts[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos8 = bw.Position;
                bw.Position = prevPos8;
                bw.Write(pos8);
                bw.Position = pos8;
            }
            // QuestEvents follows FlavourTexts, and its type text is "List<clQuestEventType>".
            bw.Write(Utils.GetHash(3207449759345335594L, 8413610927483072639L));
            bw.Write(Utils.GetHash("QuestEvents", "List<clQuestEventType>"));
            {
                int prevPos9 = bw.Position;
                bw.Write(prevPos9); // for seek
                if (GameData.QuestEvents == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.QuestEvents.Count);
                    for (int i = 0; i < GameData.QuestEvents.Count; i++)
                    {
                        // A null QuestEvents element writes -1 and nothing more, so the next
                        // element's entry follows directly.
                        if (GameData.QuestEvents[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.QuestEvents[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.QuestEvents[i].Static_ObjectID);
                           continue;
                        }
                        int h9 = GameData.QuestEvents[i].HashID;
                        bw.Write((int)h9);
                        if (bw.ContainSavedObject(h9) == false)
                        {
                           // The nested call writes the event's own fields into this block; their
                           // size varies per element, which is why the end position is only known
                           // once the loop is done.
                           bw.AddToSaveObject(h9);
                           GameData.QuestEvents[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos9 = bw.Position;
                // Seeking back to prevPos9 and writing pos9 fixes the slot; the next line then
                // moves forward again so writing continues at the end.
                bw.Position = prevPos9;
                bw.Write(pos9);
                bw.Position = pos9;
            }
            // QuestDecisions has its own pair of header ints, based on the name and the
            // "List<clDecision>" text.
            bw.Write(Utils.GetHash(505268102822290559L, 8934401355461045505L));
            bw.Write(Utils.GetHash("QuestDecisions", "List<clDecision>"));
            {
                int prevPos10 = bw.Position;
                bw.Write(prevPos10); // for seek
                if (GameData.QuestDecisions == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // Example: a QuestDecisions list of three elements writes 3 here, then three
                    // entries, each being -1, -2 plus an ID, or a HashID.
                    bw.Write(GameData.QuestDecisions.Count);
                    for (int i = 0; i < GameData.QuestDecisions.Count; i++)
                    {
                        if (GameData.QuestDecisions[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // A decision with a nonzero Static_ObjectID is never handed to its own
                        // serializer from here; only the ID is kept.
                        if (GameData.QuestDecisions[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.QuestDecisions[i].Static_ObjectID);
                           continue;
                        }
                        int h10 = GameData.QuestDecisions[i].HashID;
                        bw.Write((int)h10);
                        // Example: decisions [D, D] where D has HashID 42 and no static ID write
                        // 2, then 42 plus D's body, then 42 alone.
                        if (bw.ContainSavedObject(h10) == false)
                        {
                           bw.AddToSaveObject(h10);
                           GameData.QuestDecisions[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos10 = bw.Position;
                bw.Position = prevPos10;
                bw.Write(pos10);
                bw.Position = pos10;
            }
            // LogObjectTypes begins its block right after QuestDecisions, with the type text
            // "List<clLogObjectType>".
            bw.Write(Utils.GetHash(5461656995671295387L, 4020473233102055027L));
            bw.Write(Utils.GetHash("LogObjectTypes", "List<clLogObjectType>"));
            {
                int prevPos11 = bw.Position;
                bw.Write(prevPos11); // for seek
                // If LogObjectTypes is null, no loop runs and the block holds a single -1 after
                // the slot.
                if (GameData.LogObjectTypes == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.LogObjectTypes.Count);
                    for (int i = 0; i < GameData.LogObjectTypes.Count; i++)
                    {
                        if (GameData.LogObjectTypes[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.LogObjectTypes[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.LogObjectTypes[i].Static_ObjectID);
                           continue;
                        }
                        // The HashID read here is written verbatim as the entry header before any
                        // of the element's own data.
                        int h11 = GameData.LogObjectTypes[i].HashID;
                        bw.Write((int)h11);
                        if (bw.ContainSavedObject(h11) == false)
                        {
                           bw.AddToSaveObject(h11);
                           GameData.LogObjectTypes[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos11 = bw.Position;
                bw.Position = prevPos11;
                // The back-patch for LogObjectTypes writes only the slot; the count and entries
                // written earlier stay as they are.
                bw.Write(pos11);
                bw.Position = pos11;
            }
            // LogEventTypes gets its own header pair, with the type text "List<clLogEventType>".
            bw.Write(Utils.GetHash(3876392860014654238L, 6470431485957744509L));
            bw.Write(Utils.GetHash("LogEventTypes", "List<clLogEventType>"));
            {
                int prevPos12 = bw.Position;
                bw.Write(prevPos12); // for seek
                if (GameData.LogEventTypes == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.LogEventTypes.Count);
                    for (int i = 0; i < GameData.LogEventTypes.Count; i++)
                    {
                        // Null elements inside LogEventTypes keep their index by writing -1 in
                        // their place.
                        if (GameData.LogEventTypes[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.LogEventTypes[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.LogEventTypes[i].Static_ObjectID);
                           continue;
                        }
                        int h12 = GameData.LogEventTypes[i].HashID;
                        bw.Write((int)h12);
                        if (bw.ContainSavedObject(h12) == false)
                        {
                           // Any element whose HashID already appeared anywhere earlier in this
                           // call, in any block, skips this registration and its body.
                           bw.AddToSaveObject(h12);
                           GameData.LogEventTypes[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos12 = bw.Position;
                // After this patch, the slot at prevPos12 marks the end of the LogEventTypes
                // block.
                bw.Position = prevPos12;
                bw.Write(pos12);
                bw.Position = pos12;
            }
            // LogTexts follows LogEventTypes; both headers are written even when the list is null
            // or empty.
            bw.Write(Utils.GetHash(5461662271854397009L, 8199850047908134552L));
            bw.Write(Utils.GetHash("LogTexts", "List<clLogText>"));
            {
                int prevPos13 = bw.Position;
                bw.Write(prevPos13); // for seek
                if (GameData.LogTexts == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // The count written for LogTexts is the number of entries that follow, null
                    // ones included.
                    bw.Write(GameData.LogTexts.Count);
                    for (int i = 0; i < GameData.LogTexts.Count; i++)
                    {
                        if (GameData.LogTexts[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // A LogTexts element with a nonzero Static_ObjectID goes out as -2 and its
                        // ID, skipping both the lookup and the body.
                        if (GameData.LogTexts[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.LogTexts[i].Static_ObjectID);
                           continue;
                        }
                        int h13 = GameData.LogTexts[i].HashID;
                        bw.Write((int)h13);
                        if (bw.ContainSavedObject(h13) == false)
                        {
                           bw.AddToSaveObject(h13);
                           GameData.LogTexts[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                // pos13 marks the end of the LogTexts block, after any nested bodies the elements
                // wrote.
                int pos13 = bw.Position;
                bw.Position = prevPos13;
                bw.Write(pos13);
                bw.Position = pos13;
            }
            // LogBlockTypes gets its own header pair, with the type text "List<clLogBlockType>".
            bw.Write(Utils.GetHash(8504074276595544301L, 5405574217767038718L));
            bw.Write(Utils.GetHash("LogBlockTypes", "List<clLogBlockType>"));
            {
                int prevPos14 = bw.Position;
                bw.Write(prevPos14); // for seek
                // A null LogBlockTypes still reserves and patches its slot, so a reader can step
                // past the block the same way as for a full one.
                if (GameData.LogBlockTypes == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.LogBlockTypes.Count);
                    for (int i = 0; i < GameData.LogBlockTypes.Count; i++)
                    {
                        if (GameData.LogBlockTypes[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.LogBlockTypes[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.LogBlockTypes[i].Static_ObjectID);
                           continue;
                        }
                        int h14 = GameData.LogBlockTypes[i].HashID;
                        // The hash goes out before the lookup, so every non-null, non-static
                        // element writes its HashID whether or not its body follows.
                        bw.Write((int)h14);
                        if (bw.ContainSavedObject(h14) == false)
                        {
                           bw.AddToSaveObject(h14);
                           GameData.LogBlockTypes[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos14 = bw.Position;
                bw.Position = prevPos14;
                // Overwriting the placeholder at prevPos14 with pos14 is the only backward write
                // made for the LogBlockTypes block.
                bw.Write(pos14);
                bw.Position = pos14;
            }
            // LogActions follows LogBlockTypes, with the type text "List<clLogAction>".
            bw.Write(Utils.GetHash(3142283733806504441L, 5736356975240173394L));
            bw.Write(Utils.GetHash("LogActions", "List<clLogAction>"));
            {
                int prevPos15 = bw.Position;
                bw.Write(prevPos15); // for seek
                if (GameData.LogActions == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.LogActions.Count);
                    for (int i = 0; i < GameData.LogActions.Count; i++)
                    {
                        // Index order in LogActions is kept in the output, with -1 standing in for
                        // each null slot.
                        if (GameData.LogActions[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.LogActions[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.LogActions[i].Static_ObjectID);
                           continue;
                        }
                        int h15 = GameData.LogActions[i].HashID;
                        bw.Write((int)h15);
                        if (bw.ContainSavedObject(h15) == false)
                        {
                           // A log action is added to the saved-object set just before its body is
                           // written, and never again for the same HashID in this writer.
                           bw.AddToSaveObject(h15);
                           GameData.LogActions[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos15 = bw.Position;
                bw.Position = prevPos15;
                bw.Write(pos15);
                // Position returns to the end of LogActions so that the LogIcons header follows it
                // directly.
                bw.Position = pos15;
            }
            // LogIcons has its own header pair, with the type text "List<clLogIcon>".
            bw.Write(Utils.GetHash(5562214926041154633L, 1022586306784329065L));
            bw.Write(Utils.GetHash("LogIcons", "List<clLogIcon>"));
            {
                int prevPos16 = bw.Position;
                bw.Write(prevPos16); // for seek
                if (GameData.LogIcons == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // An empty LogIcons writes 0 here and the loop body never runs.
                    bw.Write(GameData.LogIcons.Count);
                    for (int i = 0; i < GameData.LogIcons.Count; i++)
                    {
                        if (GameData.LogIcons[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // A nonzero Static_ObjectID makes this icon a two-int entry; a zero value
                        // sends it on to the HashID path.
                        if (GameData.LogIcons[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.LogIcons[i].Static_ObjectID);
                           continue;
                        }
                        int h16 = GameData.LogIcons[i].HashID;
                        bw.Write((int)h16);
                        if (bw.ContainSavedObject(h16) == false)
                        {
                           bw.AddToSaveObject(h16);
                           GameData.LogIcons[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos16 = bw.Position;
                // The LogIcons slot is overwritten with pos16, the position where the StartStats
                // block will begin.
                bw.Position = prevPos16;
                bw.Write(pos16);
                bw.Position = pos16;
            }
            // StartStats is a single object, not a list, so its block has no count: after the
            // headers and slot comes one entry in the same -1 / -2 / HashID form used for list
            // elements.
            bw.Write(Utils.GetHash(7718049804383347240L, 8582729880192906688L));
            bw.Write(Utils.GetHash("StartStats", "StatSystem"));
            {
                // The slot handling is the same as for the list blocks: placeholder first, patched
                // after the entry.
                int prevPos17 = bw.Position;
                bw.Write(prevPos17); // for seek
                // A null StartStats writes -1 directly after the slot, the same value a null list
                // writes in place of its count.
                if (GameData.StartStats == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // For a single object the static case and the hash case are if/else branches
                    // instead of continue statements, but they write the same shapes.
                    if (GameData.StartStats.Static_ObjectID != 0)
                    {
                       bw.Write((int)-2);
                       bw.Write(GameData.StartStats.Static_ObjectID);
                    }
                    else
                    {
                        // With a zero Static_ObjectID, StartStats is identified by its HashID,
                        // which is written before the body.
                        int h17 = GameData.StartStats.HashID;
                        bw.Write((int)h17);
                        // If a StatSystem with the same HashID was already written earlier in this
                        // writer, StartStats writes only its hash here.
                        if (bw.ContainSavedObject(h17) == false)
                        {
                           bw.AddToSaveObject(h17);
                           GameData.StartStats.SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                // pos17 is the end of the single StartStats entry, including its body when one was
                // written.
                int pos17 = bw.Position;
                bw.Position = prevPos17;
                bw.Write(pos17);
                bw.Position = pos17;
            }
            // CharacterPrototype is the second single-object block; it is written right after
            // StartStats with the type text "clCharacter".
            bw.Write(Utils.GetHash(2612754336129486598L, 8503402090408999174L));
            bw.Write(Utils.GetHash("CharacterPrototype", "clCharacter"));
            {
                int prevPos18 = bw.Position;
                bw.Write(prevPos18); // for seek
                // A null CharacterPrototype writes -1 and the block ends after it, once the slot
                // is patched.
                if (GameData.CharacterPrototype == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // A CharacterPrototype with a nonzero Static_ObjectID is written as -2 and
                    // that ID, and its body is skipped.
                    if (GameData.CharacterPrototype.Static_ObjectID != 0)
                    {
                       bw.Write((int)-2);
                       bw.Write(GameData.CharacterPrototype.Static_ObjectID);
                    }
                    else
                    {
                        int h18 = GameData.CharacterPrototype.HashID;
                        bw.Write((int)h18);
                        // Because the saved-object set covers the whole call, a clCharacter
                        // reached earlier through some list's nested bodies writes just its hash
                        // here.
                        if (bw.ContainSavedObject(h18) == false)
                        {
                           bw.AddToSaveObject(h18);
                           // The prototype's body is written inside this block, so the patched end
                           // position takes its full size into account.
                           GameData.CharacterPrototype.SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos18 = bw.Position;
                // Seeking back to prevPos18 patches the CharacterPrototype slot; Position then
                // returns to pos18 for the Stats block.
                bw.Position = prevPos18;
                bw.Write(pos18);
                bw.Position = pos18;
            }
            // Stats is a list block again, with a count; its type text is "List<clStatType>".
            bw.Write(Utils.GetHash(7260407827536727439L, 8377300507587016620L));
            bw.Write(Utils.GetHash("Stats", "List<clStatType>"));
            {
                int prevPos19 = bw.Position;
                bw.Write(prevPos19); // for seek
                if (GameData.Stats == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // The Stats count is written even when every element later turns out to be a
                    // static or repeated reference.
                    bw.Write(GameData.Stats.Count);
                    for (int i = 0; i < GameData.Stats.Count; i++)
                    {
                        if (GameData.Stats[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.Stats[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Stats[i].Static_ObjectID);
                           continue;
                        }
                        // Entries for stat types without a static ID start with their HashID, so
                        // repeated stat types cost one int each after the first.
                        int h20 = GameData.Stats[i].HashID;
                        bw.Write((int)h20);
                        if (bw.ContainSavedObject(h20) == false)
                        {
                           bw.AddToSaveObject(h20);
                           GameData.Stats[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos19 = bw.Position;
                // The Stats slot gets pos19; from here on the blocks follow the same list layout
                // until the end of the method.
                bw.Position = prevPos19;
                bw.Write(pos19);
                bw.Position = pos19;
            }
            // Skills follows Stats, with the type text "List<clSkillType>".
            bw.Write(Utils.GetHash(5098680007929844671L, 2468577795889826115L));
            bw.Write(Utils.GetHash("Skills", "List<clSkillType>"));
            {
                int prevPos20 = bw.Position;
                bw.Write(prevPos20); // for seek
                if (GameData.Skills == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.Skills.Count);
                    for (int i = 0; i < GameData.Skills.Count; i++)
                    {
                        // A null skill in the list writes -1 and leaves the saved-object set
                        // untouched.
                        if (GameData.Skills[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.Skills[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Skills[i].Static_ObjectID);
                           continue;
                        }
                        int h21 = GameData.Skills[i].HashID;
                        bw.Write((int)h21);
                        // A skill type whose HashID was already written under an earlier block,
                        // for example from inside a nested body, is written here as its hash
                        // alone.
                        if (bw.ContainSavedObject(h21) == false)
                        {
                           bw.AddToSaveObject(h21);
                           GameData.Skills[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos20 = bw.Position;
                // The slot write for Skills overwrites only the one placeholder int; the entries
                // around it keep their values.
                bw.Position = prevPos20;
                bw.Write(pos20);
                bw.Position = pos20;
            }
            // SkillChecks has its own header pair, based on "SkillChecks" and
            // "List<clSkillCheckType>".
            bw.Write(Utils.GetHash(4898449919721252855L, 4610217280742529655L));
            bw.Write(Utils.GetHash("SkillChecks", "List<clSkillCheckType>"));
            {
                int prevPos21 = bw.Position;
                bw.Write(prevPos21); // for seek
                // A null SkillChecks is written as -1 in place of the count.
                if (GameData.SkillChecks == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.SkillChecks.Count);
                    for (int i = 0; i < GameData.SkillChecks.Count; i++)
                    {
                        if (GameData.SkillChecks[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // Example: a SkillChecks element with Static_ObjectID 12 writes -2 then
                        // 12, and the loop moves on to the next index.
                        if (GameData.SkillChecks[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.SkillChecks[i].Static_ObjectID);
                           continue;
                        }
                        int h22 = GameData.SkillChecks[i].HashID;
                        bw.Write((int)h22);
                        if (bw.ContainSavedObject(h22) == false)
                        {
                           bw.AddToSaveObject(h22);
                           GameData.SkillChecks[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos21 = bw.Position;
                // pos21 is written into the SkillChecks slot so that the block's full length is
                // known from its start.
                bw.Position = prevPos21;
                bw.Write(pos21);
                bw.Position = pos21;
            }
            // Perks follows SkillChecks, with the type text "List<clPerkType>".
            bw.Write(Utils.GetHash(6377703888977984776L, 4504205602346438174L));
            bw.Write(Utils.GetHash("Perks", "List<clPerkType>"));
            {
                int prevPos22 = bw.Position;
                bw.Write(prevPos22); // for seek
                if (GameData.Perks == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // The Perks count equals the entries written, so a list of five perks gives
                    // five entries, whatever form each takes.
                    bw.Write(GameData.Perks.Count);
                    for (int i = 0; i < GameData.Perks.Count; i++)
                    {
                        if (GameData.Perks[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.Perks[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Perks[i].Static_ObjectID);
                           continue;
                        }
                        int h23 = GameData.Perks[i].HashID;
                        bw.Write((int)h23);
                        if (bw.ContainSavedObject(h23) == false)
                        {
                           // Registering the perk's HashID first means a perk that refers back to
                           // itself is not written twice within this block.
                           bw.AddToSaveObject(h23);
                           GameData.Perks[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos22 = bw.Position;
                // Moving back to pos22 after the patch puts the Origins header immediately after
                // the Perks content.
                bw.Position = prevPos22;
                bw.Write(pos22);
                bw.Position = pos22;
            }
            // Origins has its own header pair, with the type text "List<clOrigin>".
            bw.Write(Utils.GetHash(5873367318805508519L, 4792503388979565018L));
            bw.Write(Utils.GetHash("Origins", "List<clOrigin>"));
            {
                int prevPos23 = bw.Position;
                bw.Write(prevPos23); // for seek
                if (GameData.Origins == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.Origins.Count);
                    for (int i = 0; i < GameData.Origins.Count; i++)
                    {
                        // A null origin keeps its slot as -1, so indices in the written list match
                        // indices in Origins.
                        if (GameData.Origins[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // An origin with a nonzero Static_ObjectID needs no HashID lookup; it is
                        // written as the marker and that ID.
                        if (GameData.Origins[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Origins[i].Static_ObjectID);
                           continue;
                        }
                        int h24 = GameData.Origins[i].HashID;
                        bw.Write((int)h24);
                        if (bw.ContainSavedObject(h24) == false)
                        {
                           bw.AddToSaveObject(h24);
                           GameData.Origins[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos23 = bw.Position;
                // The Origins slot receives the end position pos23, replacing the start position
                // written as a placeholder.
                bw.Position = prevPos23;
                bw.Write(pos23);
                bw.Position = pos23;
            }
            // Crafts follows Origins, with the type text "List<clCraftType>".
            bw.Write(Utils.GetHash(3873846982489814594L, 3099227842523268287L));
            bw.Write(Utils.GetHash("Crafts", "List<clCraftType>"));
            {
                int prevPos24 = bw.Position;
                bw.Write(prevPos24); // for seek
                // When Crafts is null, only the -1 is written and the loop is skipped entirely.
                if (GameData.Crafts == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.Crafts.Count);
                    for (int i = 0; i < GameData.Crafts.Count; i++)
                    {
                        if (GameData.Crafts[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.Crafts[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Crafts[i].Static_ObjectID);
                           continue;
                        }
                        int h25 = GameData.Crafts[i].HashID;
                        bw.Write((int)h25);
                        // A craft type goes through the lookup on every occurrence, but its body
                        // is written only on the first, whichever block that falls in.
                        if (bw.ContainSavedObject(h25) == false)
                        {
                           bw.AddToSaveObject(h25);
                           GameData.Crafts[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos24 = bw.Position;
                // After the Crafts slot is patched, writing resumes at pos24 for the
                // ConditionGroups block.
                bw.Position = prevPos24;
                bw.Write(pos24);
                bw.Position = pos24;
            }
            // ConditionGroups has its own header pair, with the type text
            // "List<clConditionGroup>".
            bw.Write(Utils.GetHash(4900607072020915672L, 2378591280198911317L));
            bw.Write(Utils.GetHash("ConditionGroups", "List<clConditionGroup>"));
            {
                int prevPos25 = bw.Position;
                bw.Write(prevPos25); // for seek
                if (GameData.ConditionGroups == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // The ConditionGroups count is fixed before the loop; each index then writes
                    // one entry.
                    bw.Write(GameData.ConditionGroups.Count);
                    for (int i = 0; i < GameData.ConditionGroups.Count; i++)
                    {
                        if (GameData.ConditionGroups[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // A condition group with a nonzero Static_ObjectID leaves the saved-object
                        // set unchanged, so it does not affect later hash lookups.
                        if (GameData.ConditionGroups[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.ConditionGroups[i].Static_ObjectID);
                           continue;
                        }
                        int h26 = GameData.ConditionGroups[i].HashID;
                        bw.Write((int)h26);
                        if (bw.ContainSavedObject(h26) == false)
                        {
                           bw.AddToSaveObject(h26);
                           GameData.ConditionGroups[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos25 = bw.Position;
                // pos25 replaces the placeholder at prevPos25, closing the ConditionGroups block.
                bw.Position = prevPos25;
                bw.Write(pos25);
                bw.Position = pos25;
            }
            // Conditions follows ConditionGroups, with the type text "List<clConditionType>".
            bw.Write(Utils.GetHash(7945046537593704636L, 4990679061932117451L));
            bw.Write(Utils.GetHash("Conditions", "List<clConditionType>"));
            {
                int prevPos26 = bw.Position;
                bw.Write(prevPos26); // for seek
                if (GameData.Conditions == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.Conditions.Count);
                    for (int i = 0; i < GameData.Conditions.Count; i++)
                    {
                        // Null entries in Conditions are written as -1, the same value a null
                        // Conditions list writes in place of its count.
                        if (GameData.Conditions[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.Conditions[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Conditions[i].Static_ObjectID);
                           continue;
                        }
                        int h27 = GameData.Conditions[i].HashID;
                        bw.Write((int)h27);
                        if (bw.ContainSavedObject(h27) == false)
                        {
                           // The condition type's HashID is recorded here, so any later block that
                           // holds the same condition type writes only the hash.
                           bw.AddToSaveObject(h27);
                           GameData.Conditions[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos26 = bw.Position;
                // The Conditions block is closed by writing its end position back into its slot.
                bw.Position = prevPos26;
                bw.Write(pos26);
                bw.Position = pos26;
            }
            // CharacterNames has its own header pair, with the type text "List<clCharacterName>".
            bw.Write(Utils.GetHash(4053996885111709903L, 8197170348905776678L));
            bw.Write(Utils.GetHash("CharacterNames", "List<clCharacterName>"));
            {
                int prevPos27 = bw.Position;
                bw.Write(prevPos27); // for seek
                // A null CharacterNames is written as a single -1 after the slot, and the slot is
                // still patched.
                if (GameData.CharacterNames == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.CharacterNames.Count);
                    for (int i = 0; i < GameData.CharacterNames.Count; i++)
                    {
                        if (GameData.CharacterNames[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // A character name with a nonzero Static_ObjectID is written as -2 and
                        // that ID only.
                        if (GameData.CharacterNames[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.CharacterNames[i].Static_ObjectID);
                           continue;
                        }
                        int h28 = GameData.CharacterNames[i].HashID;
                        bw.Write((int)h28);
                        if (bw.ContainSavedObject(h28) == false)
                        {
                           bw.AddToSaveObject(h28);
                           GameData.CharacterNames[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos27 = bw.Position;
                // Patching the slot with pos27 makes the CharacterNames block skippable as a
                // whole.
                bw.Position = prevPos27;
                bw.Write(pos27);
                bw.Position = pos27;
            }
            // CharacterEvents follows CharacterNames, with the type text
            // "List<clCharacterEventType>".
            bw.Write(Utils.GetHash(8629739629313659608L, 7837106092678939112L));
            bw.Write(Utils.GetHash("CharacterEvents", "List<clCharacterEventType>"));
            {
                int prevPos28 = bw.Position;
                bw.Write(prevPos28); // for seek
                if (GameData.CharacterEvents == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // Example: CharacterEvents with two events writes 2 here and then exactly two
                    // entries.
                    bw.Write(GameData.CharacterEvents.Count);
                    for (int i = 0; i < GameData.CharacterEvents.Count; i++)
                    {
                        if (GameData.CharacterEvents[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.CharacterEvents[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.CharacterEvents[i].Static_ObjectID);
                           continue;
                        }
                        int h29 = GameData.CharacterEvents[i].HashID;
                        bw.Write((int)h29);
                        // The lookup prevents an event type already written in this call from
                        // having its body written a second time.
                        if (bw.ContainSavedObject(h29) == false)
                        {
                           bw.AddToSaveObject(h29);
                           GameData.CharacterEvents[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos28 = bw.Position;
                // The CharacterEvents slot now holds the position where MoodConditions begins.
                bw.Position = prevPos28;
                bw.Write(pos28);
                bw.Position = pos28;
            }
            // MoodConditions has its own header pair, with the type text "List<clMoodCondition>".
            bw.Write(Utils.GetHash(253086664731392252L, 2432828883022374671L));
            bw.Write(Utils.GetHash("MoodConditions", "List<clMoodCondition>"));
            {
                int prevPos29 = bw.Position;
                bw.Write(prevPos29); // for seek
                if (GameData.MoodConditions == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.MoodConditions.Count);
                    for (int i = 0; i < GameData.MoodConditions.Count; i++)
                    {
                        // A null mood condition takes a single -1 entry in the output.
                        if (GameData.MoodConditions[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // A mood condition with a nonzero static ID is written by that ID alone;
                        // zero sends it on to the HashID path.
                        if (GameData.MoodConditions[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.MoodConditions[i].Static_ObjectID);
                           continue;
                        }
                        int h30 = GameData.MoodConditions[i].HashID;
                        bw.Write((int)h30);
                        if (bw.ContainSavedObject(h30) == false)
                        {
                           bw.AddToSaveObject(h30);
                           GameData.MoodConditions[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos29 = bw.Position;
                // Overwriting prevPos29 with pos29 finishes the MoodConditions block.
                bw.Position = prevPos29;
                bw.Write(pos29);
                bw.Position = pos29;
            }
            // FaceGroups has its own header pair, with the type text "List<clFaceGroup>".
            bw.Write(Utils.GetHash(6648203274433601889L, 3855971504962005847L));
            bw.Write(Utils.GetHash("FaceGroups", "List<clFaceGroup>"));
            {
                int prevPos30 = bw.Position;
                bw.Write(prevPos30); // for seek
                // A null FaceGroups writes -1 in place of its count, keeping it distinct from an
                // empty list.
                if (GameData.FaceGroups == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.FaceGroups.Count);
                    for (int i = 0; i < GameData.FaceGroups.Count; i++)
                    {
                        if (GameData.FaceGroups[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.FaceGroups[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.FaceGroups[i].Static_ObjectID);
                           continue;
                        }
                        int h31 = GameData.FaceGroups[i].HashID;
                        bw.Write((int)h31);
                        // A face group is registered only when its HashID is new to this writer; a
                        // repeat writes the hash and no body.
                        if (bw.ContainSavedObject(h31) == false)
                        {
                           bw.AddToSaveObject(h31);
                           GameData.FaceGroups[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos30 = bw.Position;
                // After the FaceGroups patch, Position goes back to pos30 so that FaceParts
                // follows directly.
                bw.Position = prevPos30;
                bw.Write(pos30);
                bw.Position = pos30;
            }
            // FaceParts follows FaceGroups, with the type text "List<clFacePart>".
            bw.Write(Utils.GetHash(7981268764675299240L, 7638995191707756206L));
            bw.Write(Utils.GetHash("FaceParts", "List<clFacePart>"));
            {
                int prevPos31 = bw.Position;
                bw.Write(prevPos31); // for seek
                if (GameData.FaceParts == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // The FaceParts count includes null and static elements, since each of them
                    // still writes one entry.
                    bw.Write(GameData.FaceParts.Count);
                    for (int i = 0; i < GameData.FaceParts.Count; i++)
                    {
                        if (GameData.FaceParts[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // A face part with a nonzero Static_ObjectID writes two ints and skips the
                        // hash lookup.
                        if (GameData.FaceParts[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.FaceParts[i].Static_ObjectID);
                           continue;
                        }
                        int h32 = GameData.FaceParts[i].HashID;
                        bw.Write((int)h32);
                        if (bw.ContainSavedObject(h32) == false)
                        {
                           bw.AddToSaveObject(h32);
                           GameData.FaceParts[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos31 = bw.Position;
                // The FaceParts slot receives pos31, its block's end position.
                bw.Position = prevPos31;
                bw.Write(pos31);
                bw.Position = pos31;
            }
            // FaceSubgroups has its own header pair, with the type text "List<clFaceSubgroup>".
            bw.Write(Utils.GetHash(109000995719537402L, 2252714418105572405L));
            bw.Write(Utils.GetHash("FaceSubgroups", "List<clFaceSubgroup>"));
            {
                int prevPos32 = bw.Position;
                bw.Write(prevPos32); // for seek
                if (GameData.FaceSubgroups == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.FaceSubgroups.Count);
                    for (int i = 0; i < GameData.FaceSubgroups.Count; i++)
                    {
                        // A null face subgroup is written as -1 so the indices of later subgroups
                        // stay as they are.
                        if (GameData.FaceSubgroups[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.FaceSubgroups[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.FaceSubgroups[i].Static_ObjectID);
                           continue;
                        }
                        int h33 = GameData.FaceSubgroups[i].HashID;
                        bw.Write((int)h33);
                        if (bw.ContainSavedObject(h33) == false)
                        {
                           // The face subgroup's HashID is added just before its body, so a nested
                           // reference back to it writes only the hash.
                           bw.AddToSaveObject(h33);
                           GameData.FaceSubgroups[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos32 = bw.Position;
                // The FaceSubgroups slot is patched here, and the next line moves the position
                // forward again.
                bw.Position = prevPos32;
                bw.Write(pos32);
                bw.Position = pos32;
            }
            // RelationConditions passes negative long constants to GetHash; the header is written
            // the same way as for every other block.
            bw.Write(Utils.GetHash(-5663377567789219269L, -2204616230499647989L));
            bw.Write(Utils.GetHash("RelationConditions", "List<clRelationCondition>"));
            {
                int prevPos33 = bw.Position;
                bw.Write(prevPos33); // for seek
                // A null RelationConditions is written as -1 after the slot.
                if (GameData.RelationConditions == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.RelationConditions.Count);
                    for (int i = 0; i < GameData.RelationConditions.Count; i++)
                    {
                        if (GameData.RelationConditions[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // A relation condition with a nonzero static ID is stored as -2 and that
                        // ID, with no HashID written for it.
                        if (GameData.RelationConditions[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.RelationConditions[i].Static_ObjectID);
                           continue;
                        }
                        int h34 = GameData.RelationConditions[i].HashID;
                        bw.Write((int)h34);
                        if (bw.ContainSavedObject(h34) == false)
                        {
                           bw.AddToSaveObject(h34);
                           GameData.RelationConditions[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos33 = bw.Position;
                // pos33 goes into the RelationConditions slot, closing the block.
                bw.Position = prevPos33;
                bw.Write(pos33);
                bw.Position = pos33;
            }
            // Reactions follows RelationConditions, with the type text "List<clReactionStates>".
            bw.Write(Utils.GetHash(9174108885384287614L, 7372668556989392668L));
            bw.Write(Utils.GetHash("Reactions", "List<clReactionStates>"));
            {
                int prevPos34 = bw.Position;
                bw.Write(prevPos34); // for seek
                if (GameData.Reactions == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // Example: an empty Reactions writes 0 here, and the block ends right after
                    // that count.
                    bw.Write(GameData.Reactions.Count);
                    for (int i = 0; i < GameData.Reactions.Count; i++)
                    {
                        if (GameData.Reactions[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.Reactions[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Reactions[i].Static_ObjectID);
                           continue;
                        }
                        int h35 = GameData.Reactions[i].HashID;
                        bw.Write((int)h35);
                        // A reaction's body is written only if its HashID has not yet been
                        // recorded by this writer in this or any earlier call.
                        if (bw.ContainSavedObject(h35) == false)
                        {
                           bw.AddToSaveObject(h35);
                           GameData.Reactions[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos34 = bw.Position;
                // Position returns to the end of Reactions after the patch, so StatChecks is
                // written after it rather than over it.
                bw.Position = prevPos34;
                bw.Write(pos34);
                bw.Position = pos34;
            }
            // StatChecks has its own header pair, with the type text "List<clStatCheckType>".
            bw.Write(Utils.GetHash(1151458795344808515L, 3169070041551778486L));
            bw.Write(Utils.GetHash("StatChecks", "List<clStatCheckType>"));
            {
                int prevPos35 = bw.Position;
                bw.Write(prevPos35); // for seek
                if (GameData.StatChecks == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.StatChecks.Count);
                    for (int i = 0; i < GameData.StatChecks.Count; i++)
                    {
                        // A null stat check writes -1 and the loop moves on to the next index.
                        if (GameData.StatChecks[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // A stat check with a nonzero Static_ObjectID writes -2 and the ID and
                        // does not touch the saved-object set.
                        if (GameData.StatChecks[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.StatChecks[i].Static_ObjectID);
                           continue;
                        }
                        int h36 = GameData.StatChecks[i].HashID;
                        bw.Write((int)h36);
                        if (bw.ContainSavedObject(h36) == false)
                        {
                           bw.AddToSaveObject(h36);
                           GameData.StatChecks[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos35 = bw.Position;
                // The StatChecks slot now holds pos35 instead of its start position.
                bw.Position = prevPos35;
                bw.Write(pos35);
                bw.Position = pos35;
            }
            // BodyParts shares its second long and the "List<clWoundTable>" type text with
            // BodyDamage, which is written two blocks later.
            bw.Write(Utils.GetHash(6794606278859101864L, 5187068255889922174L));
            bw.Write(Utils.GetHash("BodyParts", "List<clWoundTable>"));
            {
                int prevPos36 = bw.Position;
                bw.Write(prevPos36); // for seek
                // A null BodyParts is written as a lone -1 after the slot.
                if (GameData.BodyParts == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.BodyParts.Count);
                    for (int i = 0; i < GameData.BodyParts.Count; i++)
                    {
                        if (GameData.BodyParts[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.BodyParts[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.BodyParts[i].Static_ObjectID);
                           continue;
                        }
                        int h37 = GameData.BodyParts[i].HashID;
                        bw.Write((int)h37);
                        // Because BodyParts runs before BodyDamage, a wound table held in both
                        // lists has its full body under BodyParts and only its hash under
                        // BodyDamage.
                        if (bw.ContainSavedObject(h37) == false)
                        {
                           bw.AddToSaveObject(h37);
                           GameData.BodyParts[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos36 = bw.Position;
                // pos36 is written into the BodyParts slot, closing this block before
                // ConditionEvolve.
                bw.Position = prevPos36;
                bw.Write(pos36);
                bw.Position = pos36;
            }
            // ConditionEvolve sits between BodyParts and BodyDamage, with the type text
            // "List<clConditionEvolve>".
            bw.Write(Utils.GetHash(6074071469334589708L, 9172547725689218752L));
            bw.Write(Utils.GetHash("ConditionEvolve", "List<clConditionEvolve>"));
            {
                int prevPos37 = bw.Position;
                bw.Write(prevPos37); // for seek
                if (GameData.ConditionEvolve == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // The ConditionEvolve count is written before its entries and equals their
                    // number.
                    bw.Write(GameData.ConditionEvolve.Count);
                    for (int i = 0; i < GameData.ConditionEvolve.Count; i++)
                    {
                        if (GameData.ConditionEvolve[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // An element with a nonzero Static_ObjectID is written by ID and skips the
                        // HashID path entirely.
                        if (GameData.ConditionEvolve[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.ConditionEvolve[i].Static_ObjectID);
                           continue;
                        }
                        int h38 = GameData.ConditionEvolve[i].HashID;
                        bw.Write((int)h38);
                        if (bw.ContainSavedObject(h38) == false)
                        {
                           bw.AddToSaveObject(h38);
                           GameData.ConditionEvolve[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos37 = bw.Position;
                // The ConditionEvolve slot gets its end position, and writing continues there with
                // BodyDamage.
                bw.Position = prevPos37;
                bw.Write(pos37);
                bw.Position = pos37;
            }
            // BodyDamage reuses BodyParts' second long and type text; its first long and its name
            // give it a different header pair.
            bw.Write(Utils.GetHash(2271641224560949501L, 5187068255889922174L));
            bw.Write(Utils.GetHash("BodyDamage", "List<clWoundTable>"));
            {
                int prevPos38 = bw.Position;
                bw.Write(prevPos38); // for seek
                if (GameData.BodyDamage == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.BodyDamage.Count);
                    for (int i = 0; i < GameData.BodyDamage.Count; i++)
                    {
                        // A null wound table in BodyDamage is written as -1.
                        if (GameData.BodyDamage[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.BodyDamage[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.BodyDamage[i].Static_ObjectID);
                           continue;
                        }
                        int h39 = GameData.BodyDamage[i].HashID;
                        bw.Write((int)h39);
                        // This lookup finds any wound table already written under BodyParts, so
                        // such an entry carries only its hash.
                        if (bw.ContainSavedObject(h39) == false)
                        {
                           bw.AddToSaveObject(h39);
                           GameData.BodyDamage[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos38 = bw.Position;
                // Patching prevPos38 with pos38 closes the BodyDamage block.
                bw.Position = prevPos38;
                bw.Write(pos38);
                bw.Position = pos38;
            }
            // SkillGroups has its own header pair, with the type text "List<clSkillGroup>".
            bw.Write(Utils.GetHash(1120179308787499525L, 2705445771477875919L));
            bw.Write(Utils.GetHash("SkillGroups", "List<clSkillGroup>"));
            {
                int prevPos39 = bw.Position;
                bw.Write(prevPos39); // for seek
                // A null SkillGroups produces -1 instead of a count.
                if (GameData.SkillGroups == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.SkillGroups.Count);
                    for (int i = 0; i < GameData.SkillGroups.Count; i++)
                    {
                        if (GameData.SkillGroups[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // Example: a skill group with Static_ObjectID 3 writes -2 then 3, and the
                        // loop continues with the next group.
                        if (GameData.SkillGroups[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.SkillGroups[i].Static_ObjectID);
                           continue;
                        }
                        int h40 = GameData.SkillGroups[i].HashID;
                        bw.Write((int)h40);
                        if (bw.ContainSavedObject(h40) == false)
                        {
                           bw.AddToSaveObject(h40);
                           GameData.SkillGroups[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos39 = bw.Position;
                // The SkillGroups slot now holds the position where ItemGroups begins.
                bw.Position = prevPos39;
                bw.Write(pos39);
                bw.Position = pos39;
            }
            // ItemGroups has its own header pair, with the type text "List<clItemGroup>".
            bw.Write(Utils.GetHash(4882551277059266994L, 6719989662309351103L));
            bw.Write(Utils.GetHash("ItemGroups", "List<clItemGroup>"));
            {
                int prevPos40 = bw.Position;
                bw.Write(prevPos40); // for seek
                if (GameData.ItemGroups == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // The ItemGroups count is followed by one entry per index.
                    bw.Write(GameData.ItemGroups.Count);
                    for (int i = 0; i < GameData.ItemGroups.Count; i++)
                    {
                        if (GameData.ItemGroups[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.ItemGroups[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.ItemGroups[i].Static_ObjectID);
                           continue;
                        }
                        int h41 = GameData.ItemGroups[i].HashID;
                        bw.Write((int)h41);
                        // An item group is registered and written in full only on its first
                        // appearance in this writer.
                        if (bw.ContainSavedObject(h41) == false)
                        {
                           bw.AddToSaveObject(h41);
                           GameData.ItemGroups[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos40 = bw.Position;
                // Position returns to pos40 after the ItemGroups patch.
                bw.Position = prevPos40;
                bw.Write(pos40);
                bw.Position = pos40;
            }
            // Items follows ItemGroups, with the type text "List<clItemType>".
            bw.Write(Utils.GetHash(2828909845129868676L, 1405742100731796767L));
            bw.Write(Utils.GetHash("Items", "List<clItemType>"));
            {
                int prevPos41 = bw.Position;
                bw.Write(prevPos41); // for seek
                if (GameData.Items == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.Items.Count);
                    for (int i = 0; i < GameData.Items.Count; i++)
                    {
                        // A null item in Items writes -1 and keeps its index.
                        if (GameData.Items[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // An item type with a nonzero Static_ObjectID is written as two ints, the
                        // marker and that ID, with no body.
                        if (GameData.Items[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Items[i].Static_ObjectID);
                           continue;
                        }
                        int h42 = GameData.Items[i].HashID;
                        bw.Write((int)h42);
                        if (bw.ContainSavedObject(h42) == false)
                        {
                           bw.AddToSaveObject(h42);
                           GameData.Items[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos41 = bw.Position;
                // The Items slot receives pos41, so the whole Items block can be skipped in one
                // step.
                bw.Position = prevPos41;
                bw.Write(pos41);
                bw.Position = pos41;
            }
            // ItemLegal has its own header pair, with the type text "List<clItemLegal>".
            bw.Write(Utils.GetHash(4558356004685893983L, 7314558975512659189L));
            bw.Write(Utils.GetHash("ItemLegal", "List<clItemLegal>"));
            {
                int prevPos42 = bw.Position;
                bw.Write(prevPos42); // for seek
                // A null ItemLegal is written as -1 after the slot, and the slot is patched as
                // usual.
                if (GameData.ItemLegal == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.ItemLegal.Count);
                    for (int i = 0; i < GameData.ItemLegal.Count; i++)
                    {
                        if (GameData.ItemLegal[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.ItemLegal[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.ItemLegal[i].Static_ObjectID);
                           continue;
                        }
                        int h43 = GameData.ItemLegal[i].HashID;
                        bw.Write((int)h43);
                        // The lookup on the writer keeps an ItemLegal element that was already
                        // written from being written again.
                        if (bw.ContainSavedObject(h43) == false)
                        {
                           bw.AddToSaveObject(h43);
                           GameData.ItemLegal[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos42 = bw.Position;
                // The ItemLegal slot is overwritten with its end position, and the next line
                // resumes writing there.
                bw.Position = prevPos42;
                bw.Write(pos42);
                bw.Position = pos42;
            }
            // IngredientProperty has its own header pair, with the type text
            // "List<clIngredientPropertyType>".
            bw.Write(Utils.GetHash(2180456250332223578L, 991488818885751127L));
            bw.Write(Utils.GetHash("IngredientProperty", "List<clIngredientPropertyType>"));
            {
                int prevPos43 = bw.Position;
                bw.Write(prevPos43); // for seek
                if (GameData.IngredientProperty == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // An empty IngredientProperty writes a count of 0 and no entries.
                    bw.Write(GameData.IngredientProperty.Count);
                    for (int i = 0; i < GameData.IngredientProperty.Count; i++)
                    {
                        if (GameData.IngredientProperty[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // An ingredient property with a nonzero static ID is written as -2 and
                        // that ID.
                        if (GameData.IngredientProperty[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.IngredientProperty[i].Static_ObjectID);
                           continue;
                        }
                        int h44 = GameData.IngredientProperty[i].HashID;
                        bw.Write((int)h44);
                        if (bw.ContainSavedObject(h44) == false)
                        {
                           bw.AddToSaveObject(h44);
                           GameData.IngredientProperty[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos43 = bw.Position;
                // pos43 closes the IngredientProperty block by filling its slot.
                bw.Position = prevPos43;
                bw.Write(pos43);
                bw.Position = pos43;
            }
            // Recipe follows IngredientProperty, with the type text "List<clRecipe>".
            bw.Write(Utils.GetHash(2396629036439423918L, 5314944460320923074L));
            bw.Write(Utils.GetHash("Recipe", "List<clRecipe>"));
            {
                int prevPos44 = bw.Position;
                bw.Write(prevPos44); // for seek
                if (GameData.Recipe == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.Recipe.Count);
                    for (int i = 0; i < GameData.Recipe.Count; i++)
                    {
                        // A null recipe is written as a -1 entry.
                        if (GameData.Recipe[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.Recipe[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Recipe[i].Static_ObjectID);
                           continue;
                        }
                        int h45 = GameData.Recipe[i].HashID;
                        bw.Write((int)h45);
                        if (bw.ContainSavedObject(h45) == false)
                        {
                           // The recipe's HashID is recorded before its body, so the body is
                           // written at most once per writer.
                           bw.AddToSaveObject(h45);
                           GameData.Recipe[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos44 = bw.Position;
                // The Recipe slot holds pos44 after this write.
                bw.Position = prevPos44;
                bw.Write(pos44);
                bw.Position = pos44;
            }
            // ItemState has its own header pair, with the type text "List<clItemState>".
            bw.Write(Utils.GetHash(2216485193783969001L, 8179251099685922762L));
            bw.Write(Utils.GetHash("ItemState", "List<clItemState>"));
            {
                int prevPos45 = bw.Position;
                bw.Write(prevPos45); // for seek
                // A null ItemState writes -1 in place of its count.
                if (GameData.ItemState == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.ItemState.Count);
                    for (int i = 0; i < GameData.ItemState.Count; i++)
                    {
                        if (GameData.ItemState[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // An item state with a nonzero Static_ObjectID does not go through the
                        // lookup or registration.
                        if (GameData.ItemState[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.ItemState[i].Static_ObjectID);
                           continue;
                        }
                        int h46 = GameData.ItemState[i].HashID;
                        bw.Write((int)h46);
                        if (bw.ContainSavedObject(h46) == false)
                        {
                           bw.AddToSaveObject(h46);
                           GameData.ItemState[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos45 = bw.Position;
                // The ItemState slot receives its end position pos45.
                bw.Position = prevPos45;
                bw.Write(pos45);
                bw.Position = pos45;
            }
            // Books follows ItemState, with the type text "List<clBookType>".
            bw.Write(Utils.GetHash(2716452021523301002L, 698765183885421659L));
            bw.Write(Utils.GetHash("Books", "List<clBookType>"));
            {
                int prevPos46 = bw.Position;
                bw.Write(prevPos46); // for seek
                if (GameData.Books == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // The Books count equals the number of entries written, whatever their form.
                    bw.Write(GameData.Books.Count);
                    for (int i = 0; i < GameData.Books.Count; i++)
                    {
                        if (GameData.Books[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.Books[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Books[i].Static_ObjectID);
                           continue;
                        }
                        int h47 = GameData.Books[i].HashID;
                        bw.Write((int)h47);
                        // A book type is registered only when its HashID is new to this writer;
                        // otherwise only its hash is written.
                        if (bw.ContainSavedObject(h47) == false)
                        {
                           bw.AddToSaveObject(h47);
                           GameData.Books[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos46 = bw.Position;
                // Position returns to the end of Books after the slot patch.
                bw.Position = prevPos46;
                bw.Write(pos46);
                bw.Position = pos46;
            }
            // StartingEquipment has its own header pair, with the type text "List<clLoot>".
            bw.Write(Utils.GetHash(8914480185416632936L, 8521624844690296360L));
            bw.Write(Utils.GetHash("StartingEquipment", "List<clLoot>"));
            {
                int prevPos47 = bw.Position;
                bw.Write(prevPos47); // for seek
                if (GameData.StartingEquipment == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.StartingEquipment.Count);
                    for (int i = 0; i < GameData.StartingEquipment.Count; i++)
                    {
                        // A null StartingEquipment element writes -1.
                        if (GameData.StartingEquipment[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // Example: a loot entry with Static_ObjectID 9 writes -2 then 9 and no
                        // body.
                        if (GameData.StartingEquipment[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.StartingEquipment[i].Static_ObjectID);
                           continue;
                        }
                        int h48 = GameData.StartingEquipment[i].HashID;
                        bw.Write((int)h48);
                        if (bw.ContainSavedObject(h48) == false)
                        {
                           bw.AddToSaveObject(h48);
                           GameData.StartingEquipment[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos47 = bw.Position;
                // The StartingEquipment slot now holds pos47.
                bw.Position = prevPos47;
                bw.Write(pos47);
                bw.Position = pos47;
            }
            // EquipmentSlots follows StartingEquipment, with the type text
            // "List<clEquipmentSlot>".
            bw.Write(Utils.GetHash(8818292425727679622L, 8530061676266133469L));
            bw.Write(Utils.GetHash("EquipmentSlots", "List<clEquipmentSlot>"));
            {
                int prevPos48 = bw.Position;
                bw.Write(prevPos48); // for seek
                // A null EquipmentSlots produces -1 after the slot.
                if (GameData.EquipmentSlots == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.EquipmentSlots.Count);
                    for (int i = 0; i < GameData.EquipmentSlots.Count; i++)
                    {
                        if (GameData.EquipmentSlots[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.EquipmentSlots[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.EquipmentSlots[i].Static_ObjectID);
                           continue;
                        }
                        int h49 = GameData.EquipmentSlots[i].HashID;
                        bw.Write((int)h49);
                        // An equipment slot's body is written only when its HashID has not been
                        // seen by this writer.
                        if (bw.ContainSavedObject(h49) == false)
                        {
                           bw.AddToSaveObject(h49);
                           GameData.EquipmentSlots[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos48 = bw.Position;
                // The EquipmentSlots slot is patched, and the next line moves on to pos48.
                bw.Position = prevPos48;
                bw.Write(pos48);
                bw.Position = pos48;
            }
            // Loot has its own header pair, with the type text "List<clLootTable>".
            bw.Write(Utils.GetHash(3671616861835336248L, 6553920293545741481L));
            bw.Write(Utils.GetHash("Loot", "List<clLootTable>"));
            {
                int prevPos49 = bw.Position;
                bw.Write(prevPos49); // for seek
                if (GameData.Loot == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // Loot's count is written before its entries, one per index.
                    bw.Write(GameData.Loot.Count);
                    for (int i = 0; i < GameData.Loot.Count; i++)
                    {
                        if (GameData.Loot[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // A loot table with a nonzero Static_ObjectID is written as -2 and that
                        // ID.
                        if (GameData.Loot[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Loot[i].Static_ObjectID);
                           continue;
                        }
                        int h50 = GameData.Loot[i].HashID;
                        bw.Write((int)h50);
                        if (bw.ContainSavedObject(h50) == false)
                        {
                           bw.AddToSaveObject(h50);
                           GameData.Loot[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos49 = bw.Position;
                // The Loot slot receives pos49, closing the block.
                bw.Position = prevPos49;
                bw.Write(pos49);
                bw.Position = pos49;
            }
            // Biomes follows Loot, with the type text "List<clBiomeType>".
            bw.Write(Utils.GetHash(721286660915224043L, 7963073074583192681L));
            bw.Write(Utils.GetHash("Biomes", "List<clBiomeType>"));
            {
                int prevPos50 = bw.Position;
                bw.Write(prevPos50); // for seek
                if (GameData.Biomes == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.Biomes.Count);
                    for (int i = 0; i < GameData.Biomes.Count; i++)
                    {
                        // A null biome writes -1 so later biomes keep their indices.
                        if (GameData.Biomes[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.Biomes[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Biomes[i].Static_ObjectID);
                           continue;
                        }
                        int h51 = GameData.Biomes[i].HashID;
                        bw.Write((int)h51);
                        if (bw.ContainSavedObject(h51) == false)
                        {
                           // The biome's HashID is recorded just before its body is written.
                           bw.AddToSaveObject(h51);
                           GameData.Biomes[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos50 = bw.Position;
                // After the Biomes patch the position returns to pos50 for LocationTypes.
                bw.Position = prevPos50;
                bw.Write(pos50);
                bw.Position = pos50;
            }
            // LocationTypes has its own header pair, with the type text "List<clLocationType>".
            bw.Write(Utils.GetHash(7134363908855316587L, 7602695188719878047L));
            bw.Write(Utils.GetHash("LocationTypes", "List<clLocationType>"));
            {
                int prevPos51 = bw.Position;
                bw.Write(prevPos51); // for seek
                // A null LocationTypes is written as -1.
                if (GameData.LocationTypes == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.LocationTypes.Count);
                    for (int i = 0; i < GameData.LocationTypes.Count; i++)
                    {
                        if (GameData.LocationTypes[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // A location type with a nonzero static ID skips the HashID path.
                        if (GameData.LocationTypes[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.LocationTypes[i].Static_ObjectID);
                           continue;
                        }
                        int h52 = GameData.LocationTypes[i].HashID;
                        bw.Write((int)h52);
                        if (bw.ContainSavedObject(h52) == false)
                        {
                           bw.AddToSaveObject(h52);
                           GameData.LocationTypes[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos51 = bw.Position;
                // The LocationTypes slot now holds the block's end position.
                bw.Position = prevPos51;
                bw.Write(pos51);
                bw.Position = pos51;
            }
            // Reputation follows LocationTypes, with the type text "List<clReputation>".
            bw.Write(Utils.GetHash(1279736322247642770L, 7440656319584883010L));
            bw.Write(Utils.GetHash("Reputation", "List<clReputation>"));
            {
                int prevPos52 = bw.Position;
                bw.Write(prevPos52); // for seek
                if (GameData.Reputation == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // The Reputation count is written before its entries.
                    bw.Write(GameData.Reputation.Count);
                    for (int i = 0; i < GameData.Reputation.Count; i++)
                    {
                        if (GameData.Reputation[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.Reputation[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Reputation[i].Static_ObjectID);
                           continue;
                        }
                        int h53 = GameData.Reputation[i].HashID;
                        bw.Write((int)h53);
                        // A reputation entry whose HashID is already saved writes only its hash.
                        if (bw.ContainSavedObject(h53) == false)
                        {
                           bw.AddToSaveObject(h53);
                           GameData.Reputation[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos52 = bw.Position;
                // The Reputation slot is patched with pos52.
                bw.Position = prevPos52;
                bw.Write(pos52);
                bw.Position = pos52;
            }
            // Creatures has its own header pair, with the type text "List<CreatureType>".
            bw.Write(Utils.GetHash(306955491736294693L, 1315760028363062114L));
            bw.Write(Utils.GetHash("Creatures", "List<CreatureType>"));
            {
                int prevPos53 = bw.Position;
                bw.Write(prevPos53); // for seek
                if (GameData.Creatures == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.Creatures.Count);
                    for (int i = 0; i < GameData.Creatures.Count; i++)
                    {
                        // A null creature writes -1.
                        if (GameData.Creatures[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // A creature type with a nonzero Static_ObjectID is written as two ints.
                        if (GameData.Creatures[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Creatures[i].Static_ObjectID);
                           continue;
                        }
                        int h54 = GameData.Creatures[i].HashID;
                        bw.Write((int)h54);
                        if (bw.ContainSavedObject(h54) == false)
                        {
                           bw.AddToSaveObject(h54);
                           GameData.Creatures[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos53 = bw.Position;
                // The Creatures slot receives pos53.
                bw.Position = prevPos53;
                bw.Write(pos53);
                bw.Position = pos53;
            }
            // MapNames follows Creatures, with the type text "List<clMapName>".
            bw.Write(Utils.GetHash(7855041083421029702L, 4612449350721723549L));
            bw.Write(Utils.GetHash("MapNames", "List<clMapName>"));
            {
                int prevPos54 = bw.Position;
                bw.Write(prevPos54); // for seek
                // A null MapNames writes -1 in place of its count.
                if (GameData.MapNames == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.MapNames.Count);
                    for (int i = 0; i < GameData.MapNames.Count; i++)
                    {
                        if (GameData.MapNames[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.MapNames[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.MapNames[i].Static_ObjectID);
                           continue;
                        }
                        int h55 = GameData.MapNames[i].HashID;
                        bw.Write((int)h55);
                        // A map name is written in full only the first time its HashID is seen.
                        if (bw.ContainSavedObject(h55) == false)
                        {
                           bw.AddToSaveObject(h55);
                           GameData.MapNames[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos54 = bw.Position;
                // After the MapNames patch, writing resumes at pos54.
                bw.Position = prevPos54;
                bw.Write(pos54);
                bw.Position = pos54;
            }
            // LocationGroups has its own header pair, with the type text "List<clLocationGroup>".
            bw.Write(Utils.GetHash(2146309895916919597L, 1137503032851338127L));
            bw.Write(Utils.GetHash("LocationGroups", "List<clLocationGroup>"));
            {
                int prevPos55 = bw.Position;
                bw.Write(prevPos55); // for seek
                if (GameData.LocationGroups == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // The LocationGroups count matches the number of entries that follow.
                    bw.Write(GameData.LocationGroups.Count);
                    for (int i = 0; i < GameData.LocationGroups.Count; i++)
                    {
                        if (GameData.LocationGroups[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // A location group with a nonzero static ID writes -2 and that ID.
                        if (GameData.LocationGroups[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.LocationGroups[i].Static_ObjectID);
                           continue;
                        }
                        int h56 = GameData.LocationGroups[i].HashID;
                        bw.Write((int)h56);
                        if (bw.ContainSavedObject(h56) == false)
                        {
                           bw.AddToSaveObject(h56);
                           GameData.LocationGroups[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos55 = bw.Position;
                // The LocationGroups slot gets its end position.
                bw.Position = prevPos55;
                bw.Write(pos55);
                bw.Position = pos55;
            }
            // CreatureGroups follows LocationGroups, with the type text "List<clCreatureGroup>".
            bw.Write(Utils.GetHash(6198956386408445856L, 6271013257079926856L));
            bw.Write(Utils.GetHash("CreatureGroups", "List<clCreatureGroup>"));
            {
                int prevPos56 = bw.Position;
                bw.Write(prevPos56); // for seek
                if (GameData.CreatureGroups == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.CreatureGroups.Count);
                    for (int i = 0; i < GameData.CreatureGroups.Count; i++)
                    {
                        // A null creature group writes -1.
                        if (GameData.CreatureGroups[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.CreatureGroups[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.CreatureGroups[i].Static_ObjectID);
                           continue;
                        }
                        int h57 = GameData.CreatureGroups[i].HashID;
                        bw.Write((int)h57);
                        if (bw.ContainSavedObject(h57) == false)
                        {
                           // The creature group's HashID is registered before its body is written.
                           bw.AddToSaveObject(h57);
                           GameData.CreatureGroups[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos56 = bw.Position;
                // Position returns to pos56 after this patch.
                bw.Position = prevPos56;
                bw.Write(pos56);
                bw.Position = pos56;
            }
            // EnemyGroups has its own header pair, with the type text "List<clEnemyGroup>".
            bw.Write(Utils.GetHash(1970195016756679821L, 5428958745839538980L));
            bw.Write(Utils.GetHash("EnemyGroups", "List<clEnemyGroup>"));
            {
                int prevPos57 = bw.Position;
                bw.Write(prevPos57); // for seek
                // A null EnemyGroups is written as -1 after the slot.
                if (GameData.EnemyGroups == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.EnemyGroups.Count);
                    for (int i = 0; i < GameData.EnemyGroups.Count; i++)
                    {
                        if (GameData.EnemyGroups[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // An enemy group with a nonzero Static_ObjectID is written by that ID
                        // only.
                        if (GameData.EnemyGroups[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.EnemyGroups[i].Static_ObjectID);
                           continue;
                        }
                        int h58 = GameData.EnemyGroups[i].HashID;
                        bw.Write((int)h58);
                        if (bw.ContainSavedObject(h58) == false)
                        {
                           bw.AddToSaveObject(h58);
                           GameData.EnemyGroups[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos57 = bw.Position;
                // The EnemyGroups slot now holds pos57.
                bw.Position = prevPos57;
                bw.Write(pos57);
                bw.Position = pos57;
            }
            // MapEvents follows EnemyGroups, with the type text "List<EventType>", which differs
            // from the "List<clEventType>" text used later for Events.
            bw.Write(Utils.GetHash(8583138809481630049L, 2818530656781695428L));
            bw.Write(Utils.GetHash("MapEvents", "List<EventType>"));
            {
                int prevPos58 = bw.Position;
                bw.Write(prevPos58); // for seek
                if (GameData.MapEvents == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // The MapEvents count is written ahead of its entries.
                    bw.Write(GameData.MapEvents.Count);
                    for (int i = 0; i < GameData.MapEvents.Count; i++)
                    {
                        if (GameData.MapEvents[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.MapEvents[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.MapEvents[i].Static_ObjectID);
                           continue;
                        }
                        int h59 = GameData.MapEvents[i].HashID;
                        bw.Write((int)h59);
                        // A map event already written in full earlier in this writer appears here
                        // as its hash.
                        if (bw.ContainSavedObject(h59) == false)
                        {
                           bw.AddToSaveObject(h59);
                           GameData.MapEvents[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos58 = bw.Position;
                // The MapEvents slot is patched with pos58.
                bw.Position = prevPos58;
                bw.Write(pos58);
                bw.Position = pos58;
            }
            // Rooms has its own header pair, with the type text "List<clRoomType>".
            bw.Write(Utils.GetHash(1496013543553909044L, 1658143127153695044L));
            bw.Write(Utils.GetHash("Rooms", "List<clRoomType>"));
            {
                int prevPos59 = bw.Position;
                bw.Write(prevPos59); // for seek
                if (GameData.Rooms == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.Rooms.Count);
                    for (int i = 0; i < GameData.Rooms.Count; i++)
                    {
                        // A null room writes -1.
                        if (GameData.Rooms[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // A room type with a nonzero static ID is written as -2 and that ID.
                        if (GameData.Rooms[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Rooms[i].Static_ObjectID);
                           continue;
                        }
                        int h60 = GameData.Rooms[i].HashID;
                        bw.Write((int)h60);
                        if (bw.ContainSavedObject(h60) == false)
                        {
                           bw.AddToSaveObject(h60);
                           GameData.Rooms[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos59 = bw.Position;
                // The Rooms slot receives its end position.
                bw.Position = prevPos59;
                bw.Write(pos59);
                bw.Position = pos59;
            }
            // Tasks follows Rooms, with the type text "List<clTaskType>".
            bw.Write(Utils.GetHash(4774640983478667220L, 1099703687131755458L));
            bw.Write(Utils.GetHash("Tasks", "List<clTaskType>"));
            {
                int prevPos60 = bw.Position;
                bw.Write(prevPos60); // for seek
                // A null Tasks writes -1 in place of its count.
                if (GameData.Tasks == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.Tasks.Count);
                    for (int i = 0; i < GameData.Tasks.Count; i++)
                    {
                        if (GameData.Tasks[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.Tasks[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Tasks[i].Static_ObjectID);
                           continue;
                        }
                        int h61 = GameData.Tasks[i].HashID;
                        bw.Write((int)h61);
                        // A task type's body follows its hash only if the lookup finds the HashID
                        // new.
                        if (bw.ContainSavedObject(h61) == false)
                        {
                           bw.AddToSaveObject(h61);
                           GameData.Tasks[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos60 = bw.Position;
                // After the Tasks patch, Position goes back to pos60.
                bw.Position = prevPos60;
                bw.Write(pos60);
                bw.Position = pos60;
            }
            // Activities has its own header pair, with the type text "List<clActivity>".
            bw.Write(Utils.GetHash(3989259113816443144L, 4493624843958507634L));
            bw.Write(Utils.GetHash("Activities", "List<clActivity>"));
            {
                int prevPos61 = bw.Position;
                bw.Write(prevPos61); // for seek
                if (GameData.Activities == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // The Activities count is written before its entries.
                    bw.Write(GameData.Activities.Count);
                    for (int i = 0; i < GameData.Activities.Count; i++)
                    {
                        if (GameData.Activities[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // An activity with a nonzero Static_ObjectID is written as two ints.
                        if (GameData.Activities[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Activities[i].Static_ObjectID);
                           continue;
                        }
                        int h62 = GameData.Activities[i].HashID;
                        bw.Write((int)h62);
                        if (bw.ContainSavedObject(h62) == false)
                        {
                           bw.AddToSaveObject(h62);
                           GameData.Activities[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos61 = bw.Position;
                // The Activities slot now holds pos61.
                bw.Position = prevPos61;
                bw.Write(pos61);
                bw.Position = pos61;
            }
            // Abilities follows Activities, with the type text "List<clAbility>".
            bw.Write(Utils.GetHash(2504881418233436770L, 6558119227042850098L));
            bw.Write(Utils.GetHash("Abilities", "List<clAbility>"));
            {
                int prevPos62 = bw.Position;
                bw.Write(prevPos62); // for seek
                if (GameData.Abilities == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.Abilities.Count);
                    for (int i = 0; i < GameData.Abilities.Count; i++)
                    {
                        // A null ability writes -1.
                        if (GameData.Abilities[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.Abilities[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Abilities[i].Static_ObjectID);
                           continue;
                        }
                        int h63 = GameData.Abilities[i].HashID;
                        bw.Write((int)h63);
                        if (bw.ContainSavedObject(h63) == false)
                        {
                           // The ability's HashID is recorded before its body, so repeats write
                           // only the hash.
                           bw.AddToSaveObject(h63);
                           GameData.Abilities[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos62 = bw.Position;
                // The Abilities slot is patched with its end position.
                bw.Position = prevPos62;
                bw.Write(pos62);
                bw.Position = pos62;
            }
            // Events has its own header pair, with the type text "List<clEventType>".
            bw.Write(Utils.GetHash(6864364011190799019L, 469252501828504808L));
            bw.Write(Utils.GetHash("Events", "List<clEventType>"));
            {
                int prevPos63 = bw.Position;
                bw.Write(prevPos63); // for seek
                // A null Events list writes -1.
                if (GameData.Events == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.Events.Count);
                    for (int i = 0; i < GameData.Events.Count; i++)
                    {
                        if (GameData.Events[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // An event with a nonzero static ID is written by that ID.
                        if (GameData.Events[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Events[i].Static_ObjectID);
                           continue;
                        }
                        int h64 = GameData.Events[i].HashID;
                        bw.Write((int)h64);
                        if (bw.ContainSavedObject(h64) == false)
                        {
                           bw.AddToSaveObject(h64);
                           GameData.Events[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos63 = bw.Position;
                // The Events slot receives pos63.
                bw.Position = prevPos63;
                bw.Write(pos63);
                bw.Position = pos63;
            }
            // Parameters follows Events, with the type text "List<clParameterType>", unlike the
            // "List<ParameterType>" text of StatParameters in the first block.
            bw.Write(Utils.GetHash(774525383281506965L, 558352455793145894L));
            bw.Write(Utils.GetHash("Parameters", "List<clParameterType>"));
            {
                int prevPos64 = bw.Position;
                bw.Write(prevPos64); // for seek
                if (GameData.Parameters == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // The Parameters count is written before its entries.
                    bw.Write(GameData.Parameters.Count);
                    for (int i = 0; i < GameData.Parameters.Count; i++)
                    {
                        if (GameData.Parameters[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.Parameters[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Parameters[i].Static_ObjectID);
                           continue;
                        }
                        int h65 = GameData.Parameters[i].HashID;
                        bw.Write((int)h65);
                        // A parameter type is written in full only on its first HashID occurrence
                        // in this writer.
                        if (bw.ContainSavedObject(h65) == false)
                        {
                           bw.AddToSaveObject(h65);
                           GameData.Parameters[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos64 = bw.Position;
                // The Parameters slot is patched with pos64.
                bw.Position = prevPos64;
                bw.Write(pos64);
                bw.Position = pos64;
            }
            // Spells has its own header pair, with the type text "List<clSpell>".
            bw.Write(Utils.GetHash(2955210901382843683L, 1946404583668486749L));
            bw.Write(Utils.GetHash("Spells", "List<clSpell>"));
            {
                int prevPos65 = bw.Position;
                bw.Write(prevPos65); // for seek
                if (GameData.Spells == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.Spells.Count);
                    for (int i = 0; i < GameData.Spells.Count; i++)
                    {
                        // A null spell writes -1.
                        if (GameData.Spells[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // A spell with a nonzero Static_ObjectID writes -2 and that ID.
                        if (GameData.Spells[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Spells[i].Static_ObjectID);
                           continue;
                        }
                        int h66 = GameData.Spells[i].HashID;
                        bw.Write((int)h66);
                        if (bw.ContainSavedObject(h66) == false)
                        {
                           bw.AddToSaveObject(h66);
                           GameData.Spells[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos65 = bw.Position;
                // The Spells slot receives its end position.
                bw.Position = prevPos65;
                bw.Write(pos65);
                bw.Position = pos65;
            }
            // Knowledge follows Spells, with the type text "List<clKnowledgeType>".
            bw.Write(Utils.GetHash(1333674070907034774L, 5206769749451363097L));
            bw.Write(Utils.GetHash("Knowledge", "List<clKnowledgeType>"));
            {
                int prevPos66 = bw.Position;
                bw.Write(prevPos66); // for seek
                // A null Knowledge writes -1 in place of its count.
                if (GameData.Knowledge == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.Knowledge.Count);
                    for (int i = 0; i < GameData.Knowledge.Count; i++)
                    {
                        if (GameData.Knowledge[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.Knowledge[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Knowledge[i].Static_ObjectID);
                           continue;
                        }
                        int h67 = GameData.Knowledge[i].HashID;
                        bw.Write((int)h67);
                        // A knowledge type's body is written only when the writer has not yet seen
                        // its HashID.
                        if (bw.ContainSavedObject(h67) == false)
                        {
                           bw.AddToSaveObject(h67);
                           GameData.Knowledge[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos66 = bw.Position;
                // After the Knowledge patch, writing resumes at pos66.
                bw.Position = prevPos66;
                bw.Write(pos66);
                bw.Position = pos66;
            }
            // Colors has its own header pair, with the type text "List<clColor>".
            bw.Write(Utils.GetHash(3910014730770311372L, 4810734650869679639L));
            bw.Write(Utils.GetHash("Colors", "List<clColor>"));
            {
                int prevPos67 = bw.Position;
                bw.Write(prevPos67); // for seek
                if (GameData.Colors == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    // The Colors count is followed by one entry per color.
                    bw.Write(GameData.Colors.Count);
                    for (int i = 0; i < GameData.Colors.Count; i++)
                    {
                        if (GameData.Colors[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // A color with a nonzero static ID is written as two ints.
                        if (GameData.Colors[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.Colors[i].Static_ObjectID);
                           continue;
                        }
                        int h68 = GameData.Colors[i].HashID;
                        bw.Write((int)h68);
                        if (bw.ContainSavedObject(h68) == false)
                        {
                           bw.AddToSaveObject(h68);
                           GameData.Colors[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos67 = bw.Position;
                // The Colors slot now holds pos67.
                bw.Position = prevPos67;
                bw.Write(pos67);
                bw.Position = pos67;
            }
            // ColorTypes follows Colors, with the type text "List<clColorType>".
            bw.Write(Utils.GetHash(6918421090656886427L, 36920856341652507L));
            bw.Write(Utils.GetHash("ColorTypes", "List<clColorType>"));
            {
                int prevPos68 = bw.Position;
                bw.Write(prevPos68); // for seek
                if (GameData.ColorTypes == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.ColorTypes.Count);
                    for (int i = 0; i < GameData.ColorTypes.Count; i++)
                    {
                        // A null color type writes -1.
                        if (GameData.ColorTypes[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        if (GameData.ColorTypes[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.ColorTypes[i].Static_ObjectID);
                           continue;
                        }
                        int h69 = GameData.ColorTypes[i].HashID;
                        bw.Write((int)h69);
                        if (bw.ContainSavedObject(h69) == false)
                        {
                           // The color type's HashID is registered just before its body.
                           bw.AddToSaveObject(h69);
                           GameData.ColorTypes[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos68 = bw.Position;
                // The ColorTypes slot is patched with its end position.
                bw.Position = prevPos68;
                bw.Write(pos68);
                bw.Position = pos68;
            }
            // GameEnds is the last field block; nothing else is written to bw after it.
            bw.Write(Utils.GetHash(4142320594037222884L, 5871702223997020835L));
            bw.Write(Utils.GetHash("GameEnds", "List<clGameEnd>"));
            {
                int prevPos69 = bw.Position;
                bw.Write(prevPos69); // for seek
                // A null GameEnds writes -1 after the slot, and the slot is still patched.
                if (GameData.GameEnds == null)
                {
                    bw.Write((int)-1);
                }
                else
                {
                    bw.Write(GameData.GameEnds.Count);
                    for (int i = 0; i < GameData.GameEnds.Count; i++)
                    {
                        if (GameData.GameEnds[i] == null)
                        {
                           bw.Write((int)-1);
                           continue;
                        }
                        // A game end with a nonzero Static_ObjectID writes -2 and that ID.
                        if (GameData.GameEnds[i].Static_ObjectID != 0)
                        {
                           bw.Write((int)-2);
                           bw.Write(GameData.GameEnds[i].Static_ObjectID);
                           continue;
                        }
                        int h70 = GameData.GameEnds[i].HashID;
                        bw.Write((int)h70);
                        if (bw.ContainSavedObject(h70) == false)
                        {
                           bw.AddToSaveObject(h70);
                           GameData.GameEnds[i].SerializeBinVersionSafe(bw); 
                        }
                    }
                }
                int pos69 = bw.Position;
                // The final back-patch writes pos69 into the GameEnds slot.
                bw.Position = prevPos69;
                bw.Write(pos69);
                // Position is left at the end of all written data when the method returns, so a
                // caller can keep appending after it.
                bw.Position = pos69;
            }
            // The hook fires only after all 69 blocks have been written and patched; if any write
            // or nested serializer throws, it is not raised.
            if (OnAfterSerialize != null) OnAfterSerialize();
        }
    }
}
