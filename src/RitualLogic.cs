/*
 * Calls new apprentices from weighted map locations, binds and unbinds them, and keeps each bound
 * apprentice's upkeep as a ritual in the shared SM.Rituals list. Call checks Power and the call
 * deposit, builds SM.CallLocations once, and rolls a location. Bound then charges the mage,
 * assigns a room if one is free, and adds both the character and a Bound ritual. Unbound removes
 * the character and that ritual again. GetRitualEnergy and SetRitualEnergy read and write the
 * energy balances of rituals by spell. The rest is the same persistence framing and mod loading
 * used by the other static logic classes, with hooks raised around each core step and no field
 * values written.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace LogicEngine
{
    public static class RitualLogic
    {
        /// <summary>
        /// Field key to reader map used by the field-tagged binary load, tried with HashID and then
        /// HashName. No entries are added in this class.
        /// </summary>
        private static Dictionary<string, DReadRitualLogicField> ReadField = new Dictionary<string, DReadRitualLogicField>();

        /// <summary>
        /// Public static delegate fields rather than events. = replaces existing handlers, while +=
        /// adds one.
        /// </summary>
        public static Action OnBeforeSerialize;
        public static Action OnAfterSerialize;
        public static Action OnBeforeDeserialize;
        public static Action OnAfterDeserialize;

        /// <summary>
        /// Each field reader must consume exactly its field's payload from the buffer.
        /// </summary>
        private delegate void DReadRitualLogicField(GBufferReader br);

        /// <summary>
        /// Returns a new, unbound apprentice or null. Only Power's sign is used: zero or less
        /// returns null immediately.
        /// </summary>
        public static clCharacter Call(int Power)
        {
            if (Power <= 0)
                return null;
            // The required deposit grows with every accepted call. With a minimum of 100, 20 per
            // apprentice and 3 calls accepted, the deposit must be at least 160, and 159 returns
            // null.
            if (SM.CallDeposit < CONST.CALL_MIN_ENERGY + SM.CallsAccepted * CONST.CALL_PER_APPRENTICE)
                return null;
            // The weighted pool of map locations is the game's SM.CallLocations, filled on the first
            // call that finds it empty. Locations with zero or negative possibility are left out of
            // the pool. If none qualify, the pool stays empty and the next call scans the map again.
            if (SM.CallLocations.Count == 0)
            {
                foreach (clLocation Location in SM.Map.Locations)
                {
                    int Possibility = Location.GetStudentPossibility();
                    if (Possibility > 0)
                    {
                        clRollObj roll = new clRollObj();
                        roll.Object = Location;
                        roll.Possibility = Possibility;
                        SM.CallLocations.Add(roll);
                    }
                }
            }
            // The cast turns any non-location roll result into null as well, which sends the call
            // down the fallback branch below.
            clLocation result = DM.Roll(SM.CallLocations, false) as clLocation;
            // With no location on the map to call from, the apprentice gets a home of its own, as
            // the starting apprentices do.
            if (result == null)
                return ClientEvents.GenerateCharacter(Dictionary.Gender_Obj.Any, eVisibility.Any, eOriginGroup.Call);
            // The apprentice starts as a copy-construct from the shared character prototype and is
            // then generated with the rolled location passed in both location parameters.
            clCharacter Apprentice = new clCharacter(GameData.CharacterPrototype);
            Apprentice.Generate(Dictionary.Gender_Obj.Any, result, result, eVisibility.Any, eOriginGroup.Call);
            return Apprentice;
        }

        /// <summary>
        /// Sums the energy balance over every ritual using this spell, so several apprentices bound
        /// with the same spell add up. For example, two Bound rituals of -3 each return -6. With no
        /// match, the result is 0.
        /// </summary>
        public static int GetRitualEnergy(clSpell RitualSpell)
        {
            int value = 0;
            foreach (clRitual Ritual in SM.Rituals)
            {
                if (Ritual.Spell == RitualSpell)
                {
                    value += Ritual.EnergyBalance;
                }
            }
            return value;
        }

        /// <summary>
        /// Sets only the first ritual with this spell and returns true. If none matches, it returns
        /// false. With two matching rituals, GetRitualEnergy still sums both, so setting 5 on one
        /// at -3 makes the total 2.
        /// </summary>
        public static bool SetRitualEnergy(clSpell RitualSpell, int Value)
        {
            foreach (clRitual Ritual in SM.Rituals)
            {
                if (Ritual.Spell == RitualSpell)
                {
                    Ritual.EnergyBalance = Value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Binding always succeeds. There is no energy check here, so callers must confirm the mage
        /// can pay the spell's EnergyCost. Without a free room, the apprentice is still bound.
        /// </summary>
        public static void Bound(clCharacter Apprentice)
        {
            clRitual Ritual;
            SM.Mage.ChangeEnergy(-GameData.Spells_Obj.Bound.EnergyCost, false, GameData.Spells_Obj.Bound);
            // Room power of the living quarters is the number of rooms. Each non-mage character
            // already holding a room uses one. The apprentice is not yet in SM.Characters, so it
            // is not counted against itself.
            int FreeRooms = SM.Game.Spire.GetRoomPower(GameData.Rooms_Obj.LivingQuarters);
            foreach (clCharacter Character in SM.Characters)
            {
                if (Character != SM.Mage)
                {
                    if (Character.HasRoom)
                        FreeRooms -= 1;
                }
            }
            // For example, 4 rooms and 3 housed apprentices leave 1, so the apprentice gets a
            // room. With 3 rooms, 0 are left and HasRoom is false.
            if (FreeRooms < 1)
            {
                Apprentice.HasRoom = false;
            }
            else
            {
                Apprentice.HasRoom = true;
            }
            SM.Characters.Add(Apprentice);
            // The ritual ties the apprentice to the Bound spell. Its negative balance is the
            // upkeep, which GetRitualEnergy sums and Unbound removes again.
            Ritual = new clRitual();
            Ritual.Character = Apprentice;
            Ritual.Spell = GameData.Spells_Obj.Bound;
            Ritual.EnergyBalance = -GameData.Spells_Obj.Bound.Upkeep;
            SM.Rituals.Add(Ritual);
        }

        /// <summary>
        /// Removes the character first, which does nothing if it is absent. Then it deletes the
        /// first Bound ritual for this apprentice. The result reports only whether such a ritual
        /// was found.
        /// </summary>
        public static bool Unbound(clCharacter Apprentice)
        {
            SM.Characters.Remove(Apprentice);
            for (int i = 0; i < SM.Rituals.Count; i++)
            {
                if ((SM.Rituals[i].Spell == GameData.Spells_Obj.Bound) && (SM.Rituals[i].Character == Apprentice))
                {
                    // Returning straight after the removal keeps the index loop from running on a
                    // list it has just shortened.
                    SM.Rituals.Remove(SM.Rituals[i]);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Executable directory plus a trailing backslash, rebuilt on every read.
        /// </summary>
        public static string SourcePath
        {
            get
            {
                string Path = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\";
                // Removes six characters, the length of "file:\", so "file:\D:\Spire\" yields
                // "D:\Spire\".
                if (Path.IndexOf("file:\\") > -1)
                    Path = Path.Substring(6);
                return Path;
            }
        }

        public static void InitValues()
        {
        }

        /// <summary>
        /// Replaces the file with the raw binary output, which is empty for this class.
        /// </summary>
        public static void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public static byte[] SerializeBin()
        {
            using (GBufferWriter Writer = new GBufferWriter())
            {
                SerializeBin(Writer);
                return Writer.ToArray();
            }
        }

        /// <summary>
        /// Runs the before and after hooks with nothing written in between.
        /// </summary>
        public static void SerializeBin(GBufferWriter bw)
        {
            if (OnBeforeSerialize != null)
                OnBeforeSerialize();
            if (OnAfterSerialize != null)
                OnAfterSerialize();
        }

        public static void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public static byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter Writer = new GBufferWriter())
            {
                SerializeBinVersionSafe(Writer);
                return Writer.ToArray();
            }
        }

        /// <summary>
        /// Writes a field count of 0, so the field-tagged form holds only that int32 and no
        /// records.
        /// </summary>
        public static void SerializeBinVersionSafe(GBufferWriter bw)
        {
            if (OnBeforeSerialize != null)
                OnBeforeSerialize();
            bw.Write(0);
            if (OnAfterSerialize != null)
                OnAfterSerialize();
        }

        /// <summary>
        /// Missing files are ignored without any message.
        /// </summary>
        public static void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public static void DeserializeBin(byte[] data)
        {
            using (GBufferReader Reader = new GBufferReader(data, 0))
            {
                DeserializeBin(Reader);
            }
        }

        /// <summary>
        /// Mirrors SerializeBin: only the hooks run, and br is not read.
        /// </summary>
        public static void DeserializeBin(GBufferReader br)
        {
            if (OnBeforeDeserialize != null)
                OnBeforeDeserialize();
            if (OnAfterDeserialize != null)
                OnAfterDeserialize();
        }

        /// <summary>
        /// Processes as many records as the leading count says. The hooks fire once per record, so
        /// an empty save raises none.
        /// </summary>
        public static void DeserializeBinVersionSafe(GBufferReader br)
        {
            int FieldCount = br.ReadInt32();
            for (int i = 0; i < FieldCount; i++)
            {
                DeserializeFieldVersionSafe(br);
            }
        }

        /// <summary>
        /// Record layout: HashID, HashName, int32 next-record position, then the payload. Known
        /// keys are read by their ReadField entry. Unknown ones are logged and skipped.
        /// </summary>
        private static void DeserializeFieldVersionSafe(GBufferReader br)
        {
            if (OnBeforeDeserialize != null)
                OnBeforeDeserialize();
            string HashID = br.ReadString();
            string HashName = br.ReadString();
            int NextPosition = br.ReadInt32();
            // A record whose HashID is unknown can still load through its name, at the cost of one
            // logged error.
            if (ReadField.ContainsKey(HashID))
            {
                ReadField[HashID](br);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID RitualLogic." + HashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(HashName))
                {
                    ReadField[HashName](br);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName RitualLogic." + HashName + " not found. Goto next field.", "");
                    // The stored position puts the reader at the next record's start without
                    // reading the payload.
                    br.Position = NextPosition;
                }
            }
            if (OnAfterDeserialize != null)
                OnAfterDeserialize();
        }

        public static void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        public static void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader Reader = new GBufferReader(data, 0))
            {
                DeserializeBinVersionSafe(Reader);
            }
        }

        /// <summary>
        /// Adds one progress step for each of the two items Save writes.
        /// </summary>
        private static void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            pc.MaxValue++;
        }

        /// <summary>
        /// The bytes are built in memory and written only after the saver is disposed. The target
        /// file is touched only if saving succeeds.
        /// </summary>
        public static void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            byte[] Data = null;
            using (FileStringSaver Saver = new FileStringSaver(prg))
            {
                Save(Saver, "RitualLogic", "6602FE74FB570F6F", "");
                Data = Saver.ToArray();
            }
            File.WriteAllBytes(fileName, Data);
        }

        /// <summary>
        /// The saver receives the file name and produces the file itself.
        /// </summary>
        public static void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            using (FileStringSaver Saver = new FileStringSaver(fileName, prg))
            {
                Save(Saver, "RitualLogic", "6602FE74FB570F6F", "");
            }
        }

        /// <summary>
        /// An 'O' item with the name, ID, class ID and key, followed at once by the closing 'E'
        /// item. Load stops on that 'E'.
        /// </summary>
        public static void Save(FileStringSaver fs, string objName, string objID, string key = "")
        {
            FSItem StartItem = new FSItem('O');
            StartItem.Name = objName;
            StartItem.FieldID = objID;
            StartItem.ListType = "None";
            StartItem.FieldType = "Static";
            StartItem.ClassID = "6602FE74FB570F6F";
            StartItem.KeyValue = key;
            fs.Write(StartItem);
            FSItem EndItem = new FSItem('E');
            EndItem.Name = objName;
            EndItem.FieldID = objID;
            fs.Write(EndItem);
        }

        public static void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] Data = File.ReadAllBytes(fileName);
                using (FileStringLoader Loader = new FileStringLoader(Data, prg))
                {
                    Load(Loader);
                }
            }
        }

        public static void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader Loader = new FileStringLoader(fileName, prg))
                {
                    Load(Loader);
                }
            }
        }

        /// <summary>
        /// Consumes items up to and including the first 'E', or until the stream ends. Item
        /// contents are discarded.
        /// </summary>
        public static void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                if (sr.Read().Mode == 'E')
                    return;
            }
        }

        /// <summary>
        /// The before hook fires here and the after hook fires in the overload below, so both fire
        /// only through this entry.
        /// </summary>
        public static string Serialize()
        {
            if (OnBeforeSerialize != null)
                OnBeforeSerialize();
            using (GStringWriter Writer = new GStringWriter())
            {
                Serialize(Writer, "RitualLogic");
                return Writer.ToString();
            }
        }

        public static void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "RitualLogic";
            // A null writer is replaced by a local one, so the caller sees no output.
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteEndObject(tag_name);
            if (OnAfterSerialize != null)
                OnAfterSerialize();
        }

        /// <summary>
        /// Nothing is deserialized unless the root holds a RitualLogic object with at least one
        /// field.
        /// </summary>
        public static void Deserialize(string data)
        {
            using (GStringReader Reader = new GStringReader(data))
            {
                if (Reader.RootObject != null)
                {
                    ReadItem Item = Reader.RootObject.ReadObject("RitualLogic");
                    try
                    {
                        if (Item != null && Item.Fields != null && Item.Fields.Count > 0)
                        {
                            Deserialize(Item, true);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // The root object is freed on success and on exception alike.
                        Reader.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// The before hook fires even for a null item, but the after hook fires only for a non-null
        /// one.
        /// </summary>
        public static void Deserialize(ReadItem sr, bool isStatic = true)
        {
            if (OnBeforeDeserialize != null)
                OnBeforeDeserialize();
            if (sr == null)
                return;
            if (OnAfterDeserialize != null)
                OnAfterDeserialize();
        }

        /// <summary>
        /// Order matters: this class's mod data first, then TagValues from the same file, then
        /// InitMod, which rereads the file. A missing file stops before all three.
        /// </summary>
        public static void LoadMod(string fileName)
        {
            if (!File.Exists(fileName))
                return;
            string Text = File.ReadAllText(fileName);
            using (GStringReader Reader = new GStringReader(Text))
            {
                if (Reader.RootObject != null)
                {
                    ReadItem Item = Reader.RootObject.ReadObject("RitualLogic");
                    try
                    {
                        if (Item != null && Item.Fields != null && Item.Fields.Count > 0)
                        {
                            LoadMod(Item);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        Reader.RootObject.Free();
                    }
                }
            }
            TagValues.LoadMod(fileName);
            InitMod(fileName);
        }

        public static void LoadMod(ReadItem sr)
        {
        }

        /// <summary>
        /// Rereads the file and passes the RitualLogic object, if it has fields, to the InitMod
        /// overload, freeing the root afterwards in every case.
        /// </summary>
        public static void InitMod(string fileName)
        {
            if (!File.Exists(fileName))
                return;
            string Text = File.ReadAllText(fileName);
            using (GStringReader Reader = new GStringReader(Text))
            {
                if (Reader.RootObject != null)
                {
                    ReadItem Item = Reader.RootObject.ReadObject("RitualLogic");
                    try
                    {
                        if (Item != null && Item.Fields != null && Item.Fields.Count > 0)
                        {
                            InitMod(Item);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        Reader.RootObject.Free();
                    }
                }
            }
        }

        public static void InitMod(ReadItem sr)
        {
        }
    }
}
