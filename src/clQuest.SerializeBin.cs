/*
 * Writes a quest's whole state to a GBufferWriter as one binary stream, field by field in a fixed
 * order, and adds helpers that return that stream as bytes or write it to a file, optionally
 * compressed. Object references use a marker scheme: -1 for null, or -2 and the static ID when
 * Static_ObjectID is nonzero, or else the HashID, followed by the object's own data only the first
 * time that HashID appears in this writer. Collections are prefixed by their count, or by -1 when
 * null. No field names are written, so the values can only be read back in this same order.
 */
using System;
using System.Linq;


namespace LogicEngine
{
    public partial class clQuest : BaseObject, ISerializeBin, ILoggable
    {
        #region Serialization
        /// <summary>
        /// Writes the type name and ID first, then every member in declaration order. The writer's
        /// saved-object set is shared across all the nested SerializeBin calls, so objects are
        /// written at most once per stream.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clQuest");
            bw.Write(ID);

            // For each element: null writes -1; a nonzero Static_ObjectID, say 5, writes -2 then
            // 5; otherwise the HashID is written. The full object follows only if the writer has
            // not seen that HashID. The hash is registered before the recursive call, so a
            // reference that cycles back to this object writes only its HashID rather than
            // recursing without end. A null list writes -1, while an empty list writes 0 and no
            // elements.
            if (AbItems == null) bw.Write(-1); else { bw.Write(AbItems.Count); for (int i = 0; i < AbItems.Count; i++) { if (AbItems[i] == null) bw.Write(-1); else if (AbItems[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(AbItems[i].Static_ObjectID); } else { int HashID = AbItems[i].HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); AbItems[i].SerializeBin(bw); } } } }
            // A single reference uses the same three-way scheme as list elements, with no count in
            // front.
            if (QuestType == null) bw.Write(-1); else if (QuestType.Static_ObjectID != 0) { bw.Write(-2); bw.Write(QuestType.Static_ObjectID); } else { int HashID = QuestType.HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); QuestType.SerializeBin(bw); } }
            if (State == null) bw.Write(-1); else if (State.Static_ObjectID != 0) { bw.Write(-2); bw.Write(State.Static_ObjectID); } else { int HashID = State.HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); State.SerializeBin(bw); } }
            if (Location == null) bw.Write(-1); else if (Location.Static_ObjectID != 0) { bw.Write(-2); bw.Write(Location.Static_ObjectID); } else { int HashID = Location.HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); Location.SerializeBin(bw); } }
            if (Goal == null) bw.Write(-1); else if (Goal.Static_ObjectID != 0) { bw.Write(-2); bw.Write(Goal.Static_ObjectID); } else { int HashID = Goal.HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); Goal.SerializeBin(bw); } }
            // Plain values are written directly, with no marker.
            bw.Write(GoalValue);
            bw.Write(Priority);
            bw.Write(Permanent);
            // Group1, Group2 and StartGroup each use the list scheme. An object held in more than
            // one of these lists is written in full only at its first place in the stream, and
            // later places hold just its HashID.
            if (Group1 == null) bw.Write(-1); else { bw.Write(Group1.Count); for (int i = 0; i < Group1.Count; i++) { if (Group1[i] == null) bw.Write(-1); else if (Group1[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(Group1[i].Static_ObjectID); } else { int HashID = Group1[i].HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); Group1[i].SerializeBin(bw); } } } }
            if (Group2 == null) bw.Write(-1); else { bw.Write(Group2.Count); for (int i = 0; i < Group2.Count; i++) { if (Group2[i] == null) bw.Write(-1); else if (Group2[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(Group2[i].Static_ObjectID); } else { int HashID = Group2[i].HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); Group2[i].SerializeBin(bw); } } } }
            if (StartGroup == null) bw.Write(-1); else { bw.Write(StartGroup.Count); for (int i = 0; i < StartGroup.Count; i++) { if (StartGroup[i] == null) bw.Write(-1); else if (StartGroup[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(StartGroup[i].Static_ObjectID); } else { int HashID = StartGroup[i].HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); StartGroup[i].SerializeBin(bw); } } } }
            // These counts and flags come after the three group lists. Their place in the stream
            // is fixed here, so moving them changes the layout.
            bw.Write(Group1Count);
            bw.Write(Group2Count);
            bw.Write(Group1First);
            if (Items == null) bw.Write(-1); else { bw.Write(Items.Count); for (int i = 0; i < Items.Count; i++) { if (Items[i] == null) bw.Write(-1); else if (Items[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(Items[i].Static_ObjectID); } else { int HashID = Items[i].HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); Items[i].SerializeBin(bw); } } } }
            if (StartItems == null) bw.Write(-1); else { bw.Write(StartItems.Count); for (int i = 0; i < StartItems.Count; i++) { if (StartItems[i] == null) bw.Write(-1); else if (StartItems[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(StartItems[i].Static_ObjectID); } else { int HashID = StartItems[i].HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); StartItems[i].SerializeBin(bw); } } } }
            // CurrentPosition is written inline, with no null marker and no HashID. It must be set
            // whenever this method runs.
            CurrentPosition.SerializeBin(bw);
            // The array's Length comes first, then each element written inline in full. Elements
            // get no marker and are not shared, so the same object appearing twice is written
            // twice.
            if (Path == null) bw.Write(-1); else { bw.Write(Path.Length); for (int i = 0; i < Path.Length; i++) { Path[i].SerializeBin(bw); } }
            // Writes the count, then each key and value pair in the dictionary's enumeration
            // order.
            if (CharProgress == null) bw.Write(-1); else { bw.Write(CharProgress.Count); foreach (var entry in CharProgress) { bw.Write(entry.Key); bw.Write(entry.Value); } }
            // Progress and timing values are written as raw scalars, in this fixed sequence.
            bw.Write(Progress);
            bw.Write(WorkCount);
            bw.Write(MoveForward);
            bw.Write(TravelTime);
            bw.Write(WorkTime);
            bw.Write(StartTime);
            bw.Write(EndTime);
            // Aggro and Pathfinding use the single-reference scheme. If either is the same
            // non-static object already written earlier, only its HashID appears here.
            if (Aggro == null) bw.Write(-1); else if (Aggro.Static_ObjectID != 0) { bw.Write(-2); bw.Write(Aggro.Static_ObjectID); } else { int HashID = Aggro.HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); Aggro.SerializeBin(bw); } }
            if (Pathfinding == null) bw.Write(-1); else if (Pathfinding.Static_ObjectID != 0) { bw.Write(-2); bw.Write(Pathfinding.Static_ObjectID); } else { int HashID = Pathfinding.HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); Pathfinding.SerializeBin(bw); } }
            bw.Write(DangerPredict);
            bw.Write(SuccessPredict);
            // GameLog and QuestReport follow the same scheme. An object already saved anywhere
            // earlier in this writer, including inside a nested object, is not repeated.
            if (GameLog == null) bw.Write(-1); else if (GameLog.Static_ObjectID != 0) { bw.Write(-2); bw.Write(GameLog.Static_ObjectID); } else { int HashID = GameLog.HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); GameLog.SerializeBin(bw); } }
            if (QuestReport == null) bw.Write(-1); else if (QuestReport.Static_ObjectID != 0) { bw.Write(-2); bw.Write(QuestReport.Static_ObjectID); } else { int HashID = QuestReport.HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); QuestReport.SerializeBin(bw); } }
            // Each key is written inline through its own SerializeBin, so keys get no null marker
            // or sharing. The value is written directly after its key.
            if (FogReport == null) bw.Write(-1); else { bw.Write(FogReport.Count); foreach (var entry in FogReport) { entry.Key.SerializeBin(bw); bw.Write(entry.Value); } }
            bw.Write(SuccessProbability);
            bw.Write(GainBonus);
            // Spells, ItemEffects and LocationList use the list scheme. For example, if a
            // LocationList element is the same non-static object as Location above, only its
            // HashID is written here.
            if (Spells == null) bw.Write(-1); else { bw.Write(Spells.Count); for (int i = 0; i < Spells.Count; i++) { if (Spells[i] == null) bw.Write(-1); else if (Spells[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(Spells[i].Static_ObjectID); } else { int HashID = Spells[i].HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); Spells[i].SerializeBin(bw); } } } }
            if (ItemEffects == null) bw.Write(-1); else { bw.Write(ItemEffects.Count); for (int i = 0; i < ItemEffects.Count; i++) { if (ItemEffects[i] == null) bw.Write(-1); else if (ItemEffects[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(ItemEffects[i].Static_ObjectID); } else { int HashID = ItemEffects[i].HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); ItemEffects[i].SerializeBin(bw); } } } }
            if (LocationList == null) bw.Write(-1); else { bw.Write(LocationList.Count); for (int i = 0; i < LocationList.Count; i++) { if (LocationList[i] == null) bw.Write(-1); else if (LocationList[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(LocationList[i].Static_ObjectID); } else { int HashID = LocationList[i].HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); LocationList[i].SerializeBin(bw); } } } }
            bw.Write(MageTime);
            bw.Write(MageTimeUsed);
            bw.Write(Footwalk);
            // TimeSkip elements follow the same per-element markers and count prefix.
            if (TimeSkip == null) bw.Write(-1); else { bw.Write(TimeSkip.Count); for (int i = 0; i < TimeSkip.Count; i++) { if (TimeSkip[i] == null) bw.Write(-1); else if (TimeSkip[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(TimeSkip[i].Static_ObjectID); } else { int HashID = TimeSkip[i].HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); TimeSkip[i].SerializeBin(bw); } } } }
            // CurrentBattle is a single reference. A null battle costs just the four bytes of -1
            // if Write(int) is a plain 32-bit write.
            if (CurrentBattle == null) bw.Write(-1); else if (CurrentBattle.Static_ObjectID != 0) { bw.Write(-2); bw.Write(CurrentBattle.Static_ObjectID); } else { int HashID = CurrentBattle.HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); CurrentBattle.SerializeBin(bw); } }
            // Knowledge and DiscoveredLocations are lists using the shared reference scheme.
            if (Knowledge == null) bw.Write(-1); else { bw.Write(Knowledge.Count); for (int i = 0; i < Knowledge.Count; i++) { if (Knowledge[i] == null) bw.Write(-1); else if (Knowledge[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(Knowledge[i].Static_ObjectID); } else { int HashID = Knowledge[i].HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); Knowledge[i].SerializeBin(bw); } } } }
            if (DiscoveredLocations == null) bw.Write(-1); else { bw.Write(DiscoveredLocations.Count); for (int i = 0; i < DiscoveredLocations.Count; i++) { if (DiscoveredLocations[i] == null) bw.Write(-1); else if (DiscoveredLocations[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(DiscoveredLocations[i].Static_ObjectID); } else { int HashID = DiscoveredLocations[i].HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); DiscoveredLocations[i].SerializeBin(bw); } } } }
            // Each key is written directly, and its value uses the reference scheme. A null value
            // writes -1 right after its key, and the entry is still counted.
            if (DangerKnowledge == null) bw.Write(-1); else { bw.Write(DangerKnowledge.Count); foreach (var entry in DangerKnowledge) { bw.Write(entry.Key); if (entry.Value == null) bw.Write(-1); else if (entry.Value.Static_ObjectID != 0) { bw.Write(-2); bw.Write(entry.Value.Static_ObjectID); } else { int HashID = entry.Value.HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); entry.Value.SerializeBin(bw); } } } }
            // Each key is written directly and its value inline, with no marker and no sharing.
            if (PathLocations == null) bw.Write(-1); else { bw.Write(PathLocations.Count); foreach (var entry in PathLocations) { bw.Write(entry.Key); entry.Value.SerializeBin(bw); } }
            // Each key and value are written directly, in enumeration order.
            if (HappenedEvents == null) bw.Write(-1); else { bw.Write(HappenedEvents.Count); foreach (var entry in HappenedEvents) { bw.Write(entry.Key); bw.Write(entry.Value); } }
            bw.Write(Fake);
            // EffectSystem is the last member written, so anything added after it extends the end
            // of the stream.
            if (EffectSystem == null) bw.Write(-1); else if (EffectSystem.Static_ObjectID != 0) { bw.Write(-2); bw.Write(EffectSystem.Static_ObjectID); } else { int HashID = EffectSystem.HashID; bw.Write(HashID); if (!bw.ContainSavedObject(HashID)) { bw.AddToSaveObject(HashID); EffectSystem.SerializeBin(bw); } }
        }

        /// <summary>
        /// File.WriteAllBytes creates the file or overwrites an existing one, using the bytes from
        /// the parameterless SerializeBinVersionSafe.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName) { System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe()); }
        /// <summary>
        /// Same as the file helper above, but the bytes pass through Utils.CompressData before
        /// writing.
        /// </summary>
        public override void SerializeToBinFileVersionSafeZip(string fileName) { System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe())); }
        /// <summary>
        /// ToArray is called inside the using block, so the bytes are taken before the writer is
        /// disposed.
        /// </summary>
        public override byte[] SerializeBinVersionSafe() { using (GBufferWriter bw = new GBufferWriter()) { SerializeBinVersionSafe(bw); return bw.ToArray(); } }
        /// <summary>
        /// Compresses the finished buffer before the writer is disposed, so the compressed bytes
        /// are the only result returned.
        /// </summary>
        public override byte[] SerializeBinVersionSafeZip() { using (GBufferWriter bw = new GBufferWriter()) { SerializeBinVersionSafe(bw); return Utils.CompressData(bw.ToArray()); } }
        #endregion Serialization
    }
}
