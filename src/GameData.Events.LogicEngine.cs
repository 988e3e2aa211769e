/*
 * Static game logic for quest events: the public event handlers take the quest, the event type and
 * the location, apply checks, damage, conditions, time skips, knowledge or loot, and return an
 * eEventResult (Ok, Exit or QuestFailed) to their caller. Handlers share two static inputs, People
 * as the acting group and Difficulty as the check, loot and battle level, and many of them
 * reassign People to the list a group check returns, so what the field holds afterwards depends on
 * which handler ran. Player choices come from DecisionLogic.MakeDecision, and follow-up steps read
 * the chosen specialist and outcome back through GetSpecialistResult or GetResult. Combat runs
 * through Attacked and Battle, and loot through LootCache, HiddenItem and ItemLogic. The
 * serialize, save and mod regions move a nearly empty record: the binary and save forms carry no
 * field data, and the string Deserialize reads only EventPrevented.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace LogicEngine
{
    public static class QuestEventLogic
    {
        /// <summary>
        /// Acting group for the current event. Many handlers read it without assigning it first, so
        /// it has to be set before they run. CatacombTrapsPoisonousDarts, Hornets, Midges, Ticks,
        /// ThornyThickets, TrapSpikedLog, UnknownAnimal and WaterloggedArea overwrite it with the
        /// list a group check returns, and that list stays in the field after they return.
        /// </summary>
        public static List<clCharacter> People;
        /// <summary>
        /// Shared level used as the level of skill checks, as the level passed to loot tables and
        /// group battles, and as a base for derived thresholds; e.g. Cache checks Attentiveness
        /// against 8 + Difficulty, which is 11 at Difficulty 3, and DeadBodyBasic compares it with
        /// DIFF_LVL.
        /// </summary>
        public static int Difficulty;
        public static BaseObject EventObject;

        #region custom static fields

        public static string SourcePath
        {
            get
            {
                // Takes the directory of the running process's main module file and appends a
                // backslash, so a file name can be concatenated directly. If the text contains
                // "file:\", Substring(6) drops the first six characters, the length of that
                // prefix; "file:\Game\" becomes "Game\".
                string str = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\";
                if (str.IndexOf("file:\\") > -1)
                    str = str.Substring(6);
                return str;
            }
        }
        /// <summary>
        /// Has an empty body; calling it changes no state.
        /// </summary>
        public static void InitValues()
        {
        }

        #endregion //custom static fields

        // Квест предотвращён. Нет последствий, нет ресурсов, нет добавления времени. Конец события
        public static bool EventPrevented { get; private set; }

        #region serialize

        /// <summary>
        /// Hooks run around each serialize path. SerializeBin calls both with nothing written in
        /// between, and the string path fires Before in the parameterless Serialize and After in
        /// the two-argument overload, so calling that overload directly fires only After.
        /// </summary>
        public static Action OnBeforeSerialize;
        public static Action OnAfterSerialize;

        public static void SerializeToBinFile(string fileName)
        {
            // Creates or overwrites the file with the SerializeBin output, which holds no field
            // data from this class because nothing is written between the hooks.
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public static byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // The array is taken before the using block disposes the writer.
                return bw.ToArray();
            }
        }
        public static void SerializeBin(GBufferWriter bw)
        {
            // Before and After fire back to back with no write between them, so the binary form
            // holds no field data for this class.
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
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public static void SerializeBinVersionSafe(GBufferWriter bw)
        {
            if (OnBeforeSerialize != null)
                OnBeforeSerialize();
            // Writes the field count, here 0. DeserializeBinVersionSafe reads this Int32 first and
            // loops that many times, so a stream written here makes the reader process no field
            // records.
            bw.Write(0);

            if (OnAfterSerialize != null)
                OnAfterSerialize();
        }

        #endregion // serialize

        #region deserialize

        #region DeserializeVersionSafe fields
        /// <summary>
        /// Maps a field ID or field name to the reader for that field. The static constructor
        /// creates it empty and nothing in this class adds entries, so each lookup in
        /// DeserializeFieldVersionSafe misses and ends in the skip path.
        /// </summary>
        static Dictionary<string, DReadQuestEventLogicField> ReadField;
        private delegate void DReadQuestEventLogicField(GBufferReader br);
        static QuestEventLogic()
        {
            ReadField = new Dictionary<string, DReadQuestEventLogicField>();
        }
        #endregion

        public static void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored silently, leaving the current static state as it was.
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public static void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                DeserializeBin(br);
            }
        }

        public static void DeserializeBin(GBufferReader br)
        {
            // Only the two hooks run; no field is read from the reader, matching SerializeBin,
            // which writes none.
            if (OnBeforeDeserialize != null)
                OnBeforeDeserialize();

            if (OnAfterDeserialize != null)
                OnAfterDeserialize();
        }

        public static System.Action OnBeforeDeserialize;
        public static System.Action OnAfterDeserialize;

        public static void DeserializeBinVersionSafe(GBufferReader br)
        {
            // The leading Int32 is the number of field records that follow; 0, as written by
            // SerializeBinVersionSafe, skips the loop.
            int FieldCount = br.ReadInt32();
            for (int i = 0; i < FieldCount; i++)
            {
                DeserializeFieldVersionSafe(br);
            }
        }

        /// <summary>
        /// Handles one field record: ID string, name string, then an Int32 position. The hooks fire
        /// per record here, so a stream with three records fires Before and After three times each,
        /// while DeserializeBin fires them once per call.
        /// </summary>
        static void DeserializeFieldVersionSafe(GBufferReader br)
        {
            if (OnBeforeDeserialize != null)
                OnBeforeDeserialize();

            string fID = br.ReadString();
            string fName = br.ReadString();
            int startPos = br.ReadInt32();
            // Lookup is by ID first; on a miss an error is logged and the name is tried; if that
            // also misses, a second error is logged and the reader jumps to the stored position.
            if (ReadField.ContainsKey(fID))
                ReadField[fID](br);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID QuestEventLogic." + fName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(fName))
                    ReadField[fName](br);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName QuestEventLogic." + fName + " not found. Goto next field.", "");
                    // Moving the reader to the position stored in the record lets the next
                    // iteration start at the following record instead of inside this field's
                    // payload, whose length is not read anywhere else.
                    br.Position = startPos;
                }
            }

            if (OnAfterDeserialize != null)
                OnAfterDeserialize();
        }

        public static void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                // A missing file means nothing is read and no hooks fire.
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        public static void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        #endregion // deserialize

        #region FileSaveLoad

        static void CalcMaxSize(ProgressCalc pc)
        {
            // Reserves one progress step for saving and one for loading; Save and SaveStr call
            // this only when a ProgressCalc is passed, and the Load methods do not add to
            // MaxValue.
            pc.MaxValue++; // Save
            pc.MaxValue++; // Load
        }

        public static void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);

            byte[] saved = null;
            // The saver is built without a file name, so it collects output in memory; the bytes
            // are taken before disposal and written to disk after the using block closes.
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // Save and SaveStr both emit the object under the name "QuestEventLogic" with the
                // same ID string that the writer below also stores as ClassID.
                Save(fs, "QuestEventLogic", "2FB94D5AC9039445");
                saved = fs.ToArray();
            }

            File.WriteAllBytes(fileName, saved);
        }

        public static void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);

            // This constructor receives the file name, so writing the file is left to the saver
            // itself.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "QuestEventLogic", "2FB94D5AC9039445");
            }
        }

        public static void Save(FileStringSaver fs, string objName, string objID, string key = "")
        {
            // Writes an 'O' start item carrying the object name, its ID, a "Static" field type and
            // the class ID, followed at once by the matching 'E' end item, so no field items lie
            // between them. Load expects the reader to be past this 'O' item already.
            fs.Write(new FSItem('O') { Name = objName, FieldID = objID, ListType = "None", FieldType = "Static", ClassID = "2FB94D5AC9039445", KeyValue = key });

            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public static void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                // The whole file is read into memory and handed to the loader.
                using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(fs);
                }
            }
        }

        public static void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }

        public static void Load(FileStringLoader sr)
        {
            // Начало Объекта не читаем, это делает метод который его загружает
            while (!sr.EndFile)
            {
                // Reads and discards items until one with mode 'E' or the end of the file, so any
                // field items between the start and end markers are consumed without being
                // applied. The 'E' item itself is consumed too, leaving the reader at whatever
                // follows this object.
                if (sr.Read().Mode == 'E')
                    break; // Завершающий объект '<\object>'
            }
        }

        #endregion

        #region DataExchange

        public static string Serialize()
        {
            // Before fires here and After fires inside the two-argument Serialize, so this call
            // wraps the string form in both hooks.
            if (OnBeforeSerialize != null)
                OnBeforeSerialize();

            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, "QuestEventLogic");
                return sw.ToString();
            }
        }
        public static void Serialize(GStringWriter sw, string tag_name)
        {
            // An empty tag name falls back to "QuestEventLogic"; a null writer is replaced by a
            // new local one so the writes below have a target.
            if (tag_name == "") tag_name = "QuestEventLogic";

            if (sw == null)
                sw = new GStringWriter();

            // Only the opening and closing tags are written, so the string form is an empty
            // object; EventPrevented is not written here, though Deserialize reads it.
            sw.WriteObject(tag_name);
            
            sw.WriteEndObject(tag_name);

            if (OnAfterSerialize != null)
                OnAfterSerialize();
        }
        public static void Deserialize(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                // With no root nothing happens. The "QuestEventLogic" child is passed on only when
                // it exists and has at least one field, so an empty object leaves EventPrevented
                // unchanged and fires no hooks.
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("QuestEventLogic");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            Deserialize(ri, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        // Frees the parsed tree whether the inner Deserialize returned or threw.
                        sr.RootObject.Free();
                    }
                }
            }
        }

        public static void Deserialize(ReadItem sr, bool isStatic = true)
        {
            // Before fires even when sr is null; the null return then skips After, so for a null
            // item only one hook of the pair runs.
            if (OnBeforeDeserialize != null)
                OnBeforeDeserialize();
            if (sr == null) return;

            // Reads the boolean field "EventPrevented" into the property, whose private setter
            // leaves code in this class as its only writer.
            EventPrevented = sr.ReadBoolean("EventPrevented");

            if (OnAfterDeserialize != null)
                OnAfterDeserialize();
        }
        
        #endregion
        #region ModRelease
        public static void LoadMod(string fileName)
        {
            // A missing file returns at once, which also skips TagValues.LoadMod and InitMod
            // below.
            if (!File.Exists(fileName)) return;
            string data = File.ReadAllText(fileName);
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    // Same pattern as Deserialize: look up the "QuestEventLogic" child, pass it on
                    // only when it has fields, and free the tree in finally.
                    ReadItem ri = sr.RootObject.ReadObject("QuestEventLogic");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            LoadMod(ri);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
            // After this class's part, TagValues loads from the same file, then InitMod reads and
            // parses the file a second time for the init step, so the order is this class, then
            // TagValues, then init.
            TagValues.LoadMod(fileName);
            InitMod(fileName);
        }
        public static void LoadMod(ReadItem sr)
        {
            // Returns on null; for a non-null item the body reads nothing.
            if (sr == null) return;
        }
        public static void InitMod(string fileName)
        {
            // Repeats the file read and parse done in LoadMod, so InitMod can also be called on
            // its own with just a file name.
            if (!File.Exists(fileName)) return;
            string data = File.ReadAllText(fileName);
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("QuestEventLogic");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            InitMod(ri);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }
        public static void InitMod(ReadItem sr)
        {
            if (sr == null) return;
        }
        #endregion
        /// <summary>
        /// Difficulty threshold for DeadBodyBasic's tidy-up option: below 5 the knowledge granted
        /// is Eyeater, at 5 or above it is WhispersOfFallen; e.g. Difficulty 4 gives Eyeater and
        /// Difficulty 5 gives WhispersOfFallen.
        /// </summary>
        private const int DIFF_LVL = 5;

        // Функция выполняемая при "Защите от кислотного дождя"
        public static eEventResult AcidRain(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Returns Ok without logging, time skips or changes to the group; the handlers below
            // whose body is a single return behave the same way with their own result value.
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Воздушные отражения"
        public static eEventResult AirReflections(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Древние Курганы"
        public static eEventResult AncientBurialGrounds(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Древний Гемант"
        public static eEventResult AncientGolem(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Холмы Вороньих Лап"
        public static eEventResult BlackpawsHollow(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Визит гильдии Вороньих Лап"
        public static eEventResult BlackpawsVisit(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // An empty quest inventory ends the event at once with Exit and no log, so the visit
            // plays out only when there are items to lose.
            if (Quest.Items.Count > 0)
            {
                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.BlackpawsVisitStart);
                List<clCharacter> CharacterHaveDisadvantage = new List<clCharacter>();
                // Collects the members of the whole group who have the LightSleep perk; only
                // whether this list is empty is used below.
                foreach (clCharacter Character in Quest.WholeGroup)
                {
                    if (Character.HasPerk(GameData.Perks_Obj.LightSleep))
                    {
                        // Находим чутко спящих
                        CharacterHaveDisadvantage.Add(Character);
                    }
                }

                if (CharacterHaveDisadvantage.Count == 0)
                {
                    // No light sleeper: the fail text is logged, RandomItemRemove takes items from
                    // the quest inventory with the arguments 3, 6 and 3, and the event exits.
                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.BlackpawsVisitFail);
                    SubEvents.RandomItemRemove(Quest.Items, 3, 6, 3, Quest);
                    return eEventResult.Exit;
                }
                else
                {
                    // The list is replaced by GroupRandomChoose's pick from People, so the
                    // reaction goes to that chosen list rather than to the light sleepers found
                    // above; the event then continues with Ok.
                    CharacterHaveDisadvantage = SubEvents.GroupRandomChoose(QuestEventLogic.People, 1, false);
                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.BlackpawsVisitWake);
                    ReactionLogic.CheckReactions(CharacterHaveDisadvantage, GameData.Reactions_Obj.BlackpawsVisitReaction);
                    return eEventResult.Ok;
                }
            }
            else return eEventResult.Exit;
        }

        public static eEventResult Cache(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // The specialist comes from the static People and Difficulty, so both must be set
            // before this handler runs.
            clCharacter Specialist = SubEvents.GetSpecialist(GameData.SkillChecks_Obj.UncoverOfHidden, QuestEventLogic.People, QuestEventLogic.Difficulty);

            if (Specialist.CheckSkill(GameData.SkillChecks_Obj.UncoverOfHidden, QuestEventLogic.Difficulty))//Если группа смогла найти схрон
            {
                // Passing Attentiveness at 8 + Difficulty, e.g. 13 at Difficulty 5, yields the
                // whole stash through LootCache; failing yields a single item through HiddenItem.
                // WritingsOnWalls reuses these two outcomes.
                if (Specialist.CheckStat(GameData.StatChecks_Obj.Attentiveness, 8 + QuestEventLogic.Difficulty))//Если удалось незаметно для второй фракции забрать содержимое схрона, то...
                {
                    LootCache(Quest, Event, Location);
                }
                else//Если какая-либо вторая фракция смогла сделать то же самое - ниче не досталось.
                {
                    HiddenItem(Quest, Event, Location);
                }
            }
            else//Если группа не смогла найти схрон, то ничего не произошло
            {
                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.NothingThere);
            }
            // Every branch, including a failed search, returns Ok.
            return eEventResult.Ok;
        }

        // Найден схрон: забираем всё содержимое
        static void LootCache(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.FoundCache);
            // Preset location loot is taken through LootLocation; with none, a fresh roll from the
            // HiddenCache table at Difficulty is added to the quest items instead.
            if (Location.Loot.Count > 0)
            {
                Quest.LootLocation(Location);
            }
            else
            {
                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.ItemFound, GameData.LogIcons_Obj.ItemGained);
                ItemLogic.AddItems(GameData.Loot_Obj.HiddenCache.GetLoot(QuestEventLogic.Difficulty), Quest.Items, Quest);
            }
        }

        // Найден схрон: достаётся только один предмет
        static void HiddenItem(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.FoundHiddenItem);
            if (Location.Loot.Count > 0)
            {
                // Trims the location loot to one entry by removing the element at index 1 until a
                // single item remains; e.g. four items lose three and keep Loot[0].
                while (Location.Loot.Count > 1)
                {
                    Location.Loot.Remove(Location.Loot[1]);
                }
                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.ItemFound, GameData.LogIcons_Obj.ItemGained);
                ItemLogic.AddItems(Location.Loot, Quest.Items, Quest);
                // Removes the location from SM.Map.Locations once its item is taken; the branch
                // without preset loot below leaves the location in place.
                SM.Map.Locations.Remove(Location);
            }
            else
            {
                // With no preset loot, a HiddenCache roll at Difficulty is trimmed the same way,
                // so only the first rolled item is added.
                List<clItem> ItemHidden = GameData.Loot_Obj.HiddenCache.GetLoot(QuestEventLogic.Difficulty);
                while (ItemHidden.Count > 1)
                {
                    ItemHidden.Remove(ItemHidden[1]);
                }
                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.ItemFound, GameData.LogIcons_Obj.ItemGained);
                ItemLogic.AddItems(ItemHidden, Quest.Items, Quest);
            }
        }

        // Функция выполняемая при "Ловушка с отравленными дротиками"
        public static eEventResult CatacombTrapsPoisonousDarts(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Обнаружение ловушки
            People = SubEvents.GroupSkillCheck(Quest.WholeGroup, GameData.Skills_Obj.DomesticMagic, QuestEventLogic.Difficulty, false);
            // Nobody passing DomesticMagic means the trap goes unnoticed. Those who then fail
            // Intuition 16 get CreepingVenom, as GroupStatCheck returns them.
            if (People.Count == 0)
            {
                // The unnoticed branch logs, runs TrapUnnoticed reactions for the whole group,
                // applies the Intuition follow-up, removes the location and fails the quest.
                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.TrapPoisonousDartsUnnoticed);
                ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.TrapUnnoticed);

                // Проверка на интуицию
                People = SubEvents.GroupStatCheck(Quest.WholeGroup, GameData.Stats_Obj.Intuition, 16, true);
                SubEvents.GroupAddCondition(People, GameData.Conditions_Obj.CreepingVenom);

                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.TrapPoisonousDartsEnd);
                Location.Remove();
                return eEventResult.QuestFailed;
            }
            else
            {
                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.TrapPoisonousDartsNoticed);
                ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.TrapNoticed);

                // The disarm specialist is chosen from the whole group rather than from People; a
                // null result means nobody qualifies, and the quest fails while the location
                // stays.
                clCharacter Character = SubEvents.GetSpecialist(GameData.SkillChecks_Obj.LockPickAndDisarm, Quest.WholeGroup, QuestEventLogic.Difficulty);
                if (Character == null)
                {
                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.TrapPoisonousDartsTooHard);
                    return eEventResult.QuestFailed;
                }

                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.TrapPoisonousDartsDisarmAttempt, Character);

                // Пробуем обезвредить
                bool Result = Character.CheckSkill(GameData.Skills_Obj.DomesticMagic, null, QuestEventLogic.Difficulty, true);
                // Disarming is decided by a DomesticMagic check at Difficulty, not by the
                // LockPickAndDisarm check that chose the specialist. Success removes the location
                // and returns Ok; failure gives the specialist CreepingVenom, removes the location
                // and fails the quest.
                if (Result)
                {
                    // Обезвредил
                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.TrapPoisonousDartsDisarmed);
                    Location.Remove();
                    return eEventResult.Ok;
                }
                else
                {
                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.TrapPoisonousDartsDisarmFail);
                    // Не обезвредил
                    Character.AddCondition(GameData.Conditions_Obj.CreepingVenom);

                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.TrapPoisonousDartsEnd);
                    Location.Remove();
                    return eEventResult.QuestFailed;
                }
            }

        }

        // Функция выполняемая при "Хаотичные завихрения"
        public static eEventResult ChaosSwirls(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Обнаружен старый сундук" опросом
        public static eEventResult Chest(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Difficulty 0 or below skips every check and loots fully. Otherwise one specialist
            // from People decides for the group: a lockpicking pass loots fully, and a fail tries
            // DestroyObstacle and then a Caution 12 check, passing LootLocation a second argument
            // of 50, 40 or 30 as the outcome worsens.
            if (QuestEventLogic.Difficulty > 0)
            {
                // Лучший из группы определяет судьбу всех
                SubEvents.GroupCheckPrepare(People, GameData.SkillChecks_Obj.LockPickAndDisarm, QuestEventLogic.Difficulty);
                clCharacter Specialist = SubEvents.GetSpecialist(GameData.SkillChecks_Obj.LockPickAndDisarm, QuestEventLogic.People, QuestEventLogic.Difficulty);

                bool Result = Specialist.CheckSkill(GameData.SkillChecks_Obj.LockPickAndDisarm, QuestEventLogic.Difficulty);
                if (Result)
                {
                    Quest.LootLocation(Location);
                }
                else
                {
                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.ChestLockpickFail);

                    if (DestroyObstacle(Quest))
                    {
                        Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.ChestBreakSuccess);
                        Quest.LootLocation(Location, 50);
                    }
                    else
                    {
                        // The Caution check uses the lockpicking specialist, not the one
                        // DestroyObstacle picked.
                        if (Specialist.CheckStat(GameData.StatChecks_Obj.Caution, 12))
                        {
                            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.ChestBreakPartialFail);
                            Quest.LootLocation(Location, 40);
                        }
                        else
                        {
                            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.ChestBreakFail);
                            Quest.LootLocation(Location, 30);
                        }
                    }
                }
            }
            else //Если сложностей нет, то все просто спокойно забирают лут
            {
                Quest.LootLocation(Location);
            }
            return eEventResult.Ok;
        }

        /// <summary>
        /// Попытаться уничтожить закрытую дверь или сундук
        /// </summary>
        /// <param name="Quest"></param>
        /// <returns></returns>
        public static bool DestroyObstacle(clQuest Quest)
        {
            // Лучший из группы определяет судьбу всех
            clCharacter Specialist = SubEvents.GetSpecialist(GameData.SkillChecks_Obj.DestroyBarrier, QuestEventLogic.People, QuestEventLogic.Difficulty);
            // Reads the static People and Difficulty, so the result is for whichever group and
            // level those fields hold at call time.
            return Specialist.CheckSkill(GameData.SkillChecks_Obj.DestroyBarrier, QuestEventLogic.Difficulty);
        }

        // Функция выполняемая при "Холодная ночь"
        public static eEventResult ColdNight(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Пронизывающий ветер" опросом
        public static eEventResult ColdWind(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Decision 0 searches for shelter and 1 goes straight to the weather check; any other
            // value leaves the group untouched. Ok is returned in every case.
            switch (DecisionLogic.MakeDecision(GameData.QuestDecisions_Obj.ColdWind, Quest, Location))
            {
                case 0: // Искать укрытие
                    FindShelterCold(Quest, Event, Location); break;
                case 1: // Двигаться дальше
                    ColdCheck(Quest, Event, Location); break;
                default: break;
            }

            return eEventResult.Ok;
        }

        // Функция вызываемая при "Пронизывающий ветер" опросом
        static void FindShelterCold(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // The search costs a WalkEmulation skip of DM.Random(2, 4) before its outcome is
            // known, so even a successful search takes time.
            Quest.AddTimeSkip(eTimeSkip.WalkEmulation, DM.Random(2, 4));

            // Reads back the specialist and outcome that DecisionLogic holds after the ColdWind
            // decision. On success nothing more happens and no weather check follows.
            bool isResult = DecisionLogic.GetSpecialistResult(out var Specialist);
            if (!isResult)
            {
                // On failure, an Orientation 10 pass costs only a second 2 to 4 walk skip, while a
                // fail logs lost equipment and calls RandomItemRemove with 1, 2 and 0; both paths
                // then run ColdCheck.
                if (Specialist.CheckStat(GameData.StatChecks_Obj.Orientation, 10))
                {
                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.ShelterNotFound);
                    Quest.AddTimeSkip(eTimeSkip.WalkEmulation, DM.Random(2, 4));
                }
                else
                {
                    // Потерял Оборудование(на 1-2)
                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.LostSomeEquipment);
                    SubEvents.RandomItemRemove(Quest.Items, 1, 2, 0, Quest);
                }

                // На любом исходе следует проверка на погоду (Двигаться дальше)
                ColdCheck(Quest, Event, Location);
            }
        }

        /// <summary>
        /// Проверка, выполняемая при условии в событии Пронизывающего ветра
        /// </summary>
        static void ColdCheck(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Preparation uses level 3, while each member's WeatherProtection check below is made
            // at Difficulty. A failed check deals 3 + DM.RandomOut(3) damage in both sub-branches;
            // Immunity 12 decides only whether Chills is added, e.g. a roll of 2 gives 5 damage
            // either way.
            SubEvents.GroupCheckPrepare(People, GameData.SkillChecks_Obj.WeatherProtection, 3);
            foreach (clCharacter Character in People)
            {
                if (!Character.CheckSkill(GameData.SkillChecks_Obj.WeatherProtection, QuestEventLogic.Difficulty))
                {
                    //У каждого в группе индивидуальный чек, с проигрышем получает урон
                    //Достаточно высокая Иммунность защищает от озноба
                    if (Character.CheckStat(GameData.StatChecks_Obj.Immunity, 12))
                        Character.GetDamage(3 + DM.RandomOut(3), null, true, true, true);
                    else
                    {
                        Character.GetDamage(3 + DM.RandomOut(3), null, true, true, true);
                        Character.AddCondition(GameData.Conditions_Obj.Chills);
                    }
                }
            }
        }

        // Функция выполняемая при "Контактные царапины"
        public static eEventResult ContactScratches(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Перекрёсток дорог"
        public static eEventResult AtTheCrossroads(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Самый лучший по навыку Определяет судьбу всех
            SubEvents.GroupCheckPrepare(People, GameData.SkillChecks_Obj.Pathfinding, QuestEventLogic.Difficulty);
            // One Pathfinding specialist from People decides for all. A pass costs nothing; a fail
            // costs a WalkEmulation skip of 6 with an Orientation 10 pass or 12 without. Thickets
            // uses the same shape with 12 and 24.
            clCharacter Specialist = SubEvents.GetSpecialist(GameData.SkillChecks_Obj.Pathfinding, QuestEventLogic.People, QuestEventLogic.Difficulty);

            if (!Specialist.CheckSkill(GameData.SkillChecks_Obj.Pathfinding, QuestEventLogic.Difficulty))
            {
                if (Specialist.CheckStat(GameData.StatChecks_Obj.Orientation, 10))
                {
                    Quest.AddTimeSkip(eTimeSkip.WalkEmulation, 6);
                }
                else
                {
                    Quest.AddTimeSkip(eTimeSkip.WalkEmulation, 12);
                }
            }
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Опасные существа впереди"
        public static eEventResult DangerousCreaturesAhead(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Requires a dweller at the location; without one an error is logged and Ok returned,
            // so the event is skipped rather than failed.
            if (IsDwellersPresent(Location))
            {
                clDweller Dweller = Location.Dweller;
                clCharacter Specialist = SubEvents.GetSpecialist(GameData.SkillChecks_Obj.Stealth, People, QuestEventLogic.Difficulty);
                // The Stealth specialist is chosen at Difficulty but checked against the
                // creature's DangerLevel, so a danger level of 8 means a check at 8 whatever the
                // quest difficulty.
                if (Specialist.CheckSkill(GameData.SkillChecks_Obj.Stealth, Dweller.Creature.DangerLevel))
                {
                    // Если группа смогла преодолеть чек на уровень сложности существа, она выбирает, что делать
                    switch (DecisionLogic.MakeDecision(GameData.QuestDecisions_Obj.EnemySpotted, Quest, Location, Dweller.Creature.DangerLevel))
                    {
                        // Choosing to attack starts a battle with isAmbush false and its result
                        // becomes the event result; detouring costs a walk skip of 3.
                        case 0: // Атака с Засадой
                            return Battle(Quest, Location, false);
                        case 1: // Обойти
                            Quest.AddTimeSkip(eTimeSkip.WalkEmulation, 3);
                            return eEventResult.Ok;
                        default:
                            return eEventResult.Ok;
                    }
                }
                // Если группа не смогла заметить существ, группа атакована
                return Attacked(Quest, Location);
            }
            else
            {
                Log.AddLog("! Error! No dwellers in DangerousCreatures event!");
            }
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Исследуется труп" опросом
        public static eEventResult DeadBodyBasic(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Decision 0 buries the body at a stay cost of 2; 1 leaves it; 2 tidies it at a stay
            // cost of 4 and grants 15 knowledge points chosen by DIFF_LVL; 3 searches it and adds
            // a DeadBodyBasic loot roll at Difficulty. Ok is returned in every case.
            switch (DecisionLogic.MakeDecision(GameData.QuestDecisions_Obj.DeadBody, Quest, Location))
            {
                case 0: //Похоронить
                    Quest.AddTimeSkip(eTimeSkip.StayEmulation, 2);
                    break;
                case 1: //Оставить
                    break;
                case 2: //Привести в порядок 
                    Quest.AddTimeSkip(eTimeSkip.StayEmulation, 4);
                    var Specialist = Desinfect(Quest, Event, Location);
                    if (QuestEventLogic.Difficulty < QuestEventLogic.DIFF_LVL)
                        Quest.AddKnowledge(GameData.Knowledge_Obj.Eyeater, 15);
                    else
                        Quest.AddKnowledge(GameData.Knowledge_Obj.WhispersOfFallen, 15);
                    break;
                case 3: //Обчистить
                    Desinfect(Quest, Event, Location);

                    Quest.AddLogBlock(GameData.LogIcons_Obj.ItemGained);
                    ItemLogic.AddItems(GameData.Loot_Obj.DeadBodyBasic.GetLoot(QuestEventLogic.Difficulty), Quest.Items, Quest);
                    break;
                default:
                    break;
            }
            return eEventResult.Ok;
        }

        /// <summary>
        /// Returns null with no effects, so the calls in DeadBodyBasic neither harm nor reward
        /// anyone.
        /// </summary>
        static clCharacter Desinfect(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return null;
        }

        // Функция выполняемая при "Цветок смерти"
        public static eEventResult DeathFlower(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Землетрясение"
        public static eEventResult Earthquake(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "В первый раз встретить такое"
        public static eEventResult FirstMeetAnimal(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Летающий глаз"
        public static eEventResult FlyingEye(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Напрасные поиски"
        public static eEventResult FruitlessSearch(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // 6-10 часов, делённые на размер группы
            int timeCost = DM.Random(6, 10) / Quest.WholeGroup.Count;
            // Integer division by group size: DM.Random(6, 10) = 8 over 3 members gives 2, and
            // over 12 members gives 0, which is raised to the minimum of 1. WholeGroup must not be
            // empty, since its count is the divisor here and below.
            if (timeCost <= 0) timeCost = 1;
            Quest.AddTimeSkip(eTimeSkip.WalkEmulation, timeCost);

            // Сумма удачи для группы
            int sumLuck = 0;
            foreach (clCharacter person in Quest.WholeGroup)
            {
                sumLuck += person.GetEfficiency();
            }
            // Средняя удача группы
            sumLuck = sumLuck / Quest.WholeGroup.Count / 2;

            // sumLuck becomes the average efficiency halved: efficiencies 60, 40 and 50 sum to
            // 150, divided by 3 give 50 and by 2 give 25, so the search succeeds when DM.Random(1,
            // 100) is at most 25.
            if (DM.Random(1, 100) <= sumLuck)
            {
                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.FruitlessSearchLuck);
                ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.FruitlessSearchLuckReaction);

                // Success adds a CatacombsSearch roll at level 99, a fixed level that ignores
                // Difficulty; failure fails the quest.
                ItemLogic.AddItems(GameData.Loot_Obj.CatacombsSearch.GetLoot(99), Quest.Items, Quest);
                return eEventResult.Ok;
            }
            else // Иначе не повезло
            {
                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.FruitlessSearchStart);
                ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.FruitlessSearchNoLuckReaction);
                return eEventResult.QuestFailed;
            }
        }

        // Функция выполняемая при "Призрачных фигур"
        public static eEventResult GhostlyFigures(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Светящийся осколок"
        public static eEventResult GlowingShard(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Липкий серой пеной" опросом
        public static eEventResult GrayFoul(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Decision 0 runs the weather check on the way to the lair; 1 makes camp for 10 +
            // DM.RandomOut(30); other values do nothing. Ok is returned either way.
            switch (DecisionLogic.MakeDecision(GameData.QuestDecisions_Obj.GrayFoul, Quest, Location))
            {
                case 0: // Попробовать добраться до Логова
                    GrayFoulCheck(Quest, Event, Location);
                    break;
                case 1: // Разбить лагерь
                    Quest.AddTimeSkip(eTimeSkip.Camp, 10 + DM.RandomOut(30));
                    break;
                default: break;
            }

            return eEventResult.Ok;
        }

        // Функция, вызываемая при "Липкий серой пеной", 
        // выбор "Попробовать добраться до Логова"
        // Проверка на погоду
        static void GrayFoulCheck(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Both the preparation and each member's WeatherProtection check use a fixed level of
            // 7 instead of Difficulty. A fail deals 5 + DM.RandomOut(5) damage, and a failed
            // Immunity 13 check adds Grayflesh on top.
            SubEvents.GroupCheckPrepare(People, GameData.SkillChecks_Obj.WeatherProtection, 7);
            foreach (clCharacter Character in People)
            {
                if (!Character.CheckSkill(GameData.SkillChecks_Obj.WeatherProtection, 7))
                {
                    //Получает урон, а при плохой иммунности ещё и серую гниль
                    if (Character.CheckStat(GameData.StatChecks_Obj.Immunity, 13))
                        // Попросту не подцепил Grayflesh
                        Character.GetDamage(5 + DM.RandomOut(5), null, true, true, true);
                    else
                    {
                        Character.GetDamage(5 + DM.RandomOut(5), null, true, true, true);
                        Character.AddCondition(GameData.Conditions_Obj.Grayflesh);
                    }
                }
            }
        }

        // Функция выполняемая при "Великолепный вид (Ферма)"
        public static eEventResult GreatViewFarmlands(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // The four GreatView handlers and PeacefulJourney differ only in their log text: each
            // runs PeacefulJourneyReaction for the whole group, scans mood conditions and returns
            // Ok.
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.GreatViewFarmlands);
            ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.PeacefulJourneyReaction);

            List<clCharacter> Characters = new List<clCharacter>();
            foreach (var Character in Quest.WholeGroup)
            {
                if (Character.CheckMoodCondition() != GameData.Conditions_Obj.Depression)
                    Characters.Add(Character);
            }

            return eEventResult.Ok;
        }

        // Функция выполняемая при "Великолепный вид (Пригорки)"
        public static eEventResult GreatViewHills(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.GreatViewHills);
            ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.PeacefulJourneyReaction);

            List<clCharacter> Characters = new List<clCharacter>();
            foreach (var Character in Quest.WholeGroup)
            {
                if (Character.CheckMoodCondition() != GameData.Conditions_Obj.Depression)
                    Characters.Add(Character);
            }

            return eEventResult.Ok;
        }

        // Функция выполняемая при "Великолепный вид (Равнина)" опросом
        public static eEventResult GreatViewPlains(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.GreatViewPlains);
            ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.PeacefulJourneyReaction);

            List<clCharacter> Characters = new List<clCharacter>();
            foreach (var Character in Quest.WholeGroup)
            {
                if (Character.CheckMoodCondition() != GameData.Conditions_Obj.Depression)
                    Characters.Add(Character);
            }

            return eEventResult.Ok;
        }

        // Функция выполняемая при "Великолепный вид (Болота)"
        public static eEventResult GreatViewSwamps(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.GreatViewSwamps);
            ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.PeacefulJourneyReaction);

            List<clCharacter> Characters = new List<clCharacter>();
            foreach (var Character in Quest.WholeGroup)
            {
                if (Character.CheckMoodCondition() != GameData.Conditions_Obj.Depression)
                    Characters.Add(Character);
            }

            return eEventResult.Ok;
        }

        // Функция выполняемая при "Стая шершней" опросом
        public static eEventResult Hornets(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // The log text comes before the People check, so it appears even when nobody is
            // exposed.
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.Hornets);

            // An empty People list counts as full protection: the protected reaction runs for the
            // whole group and the event is Ok.
            if (People.Count == 0)
            {
                ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.InsectProtectedReaction);
                return eEventResult.Ok;
            }
            else
            {
                ReactionLogic.CheckReactions(People, GameData.Reactions_Obj.InsectReaction);

                // The TravelMagic 1 result replaces People and receives DullPain; the Health 8
                // result then replaces People again and receives no condition here. Whatever those
                // lists hold, this branch returns QuestFailed.
                People = SubEvents.GroupSkillCheck(People, GameData.Skills_Obj.TravelMagic, 1, true);

                SubEvents.GroupAddCondition(People, GameData.Conditions_Obj.DullPain);
                People = SubEvents.GroupStatCheck(People, GameData.Stats_Obj.Health, 8, true);

                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.HornetsEnd);

                return eEventResult.QuestFailed;
            }
        }

        // Функция выполняемая при "Боевой идол"
        public static eEventResult Idol(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        //Функция, вызываемая при возникновении События "Инквизиция"
        public static eEventResult Inquisition(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Returns QuestFailed with no log or effect; Quagmire does the same.
            return eEventResult.QuestFailed;
        }

        // Функция выполняемая при "Древний камень с надписью"
        public static eEventResult InscribedStone(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Гнездо пиявок"
        public static eEventResult LeechesNest(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        //Функция, вызываемая при возникновении События "Саранча"
        public static eEventResult Locust(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Лучший определяет судьбу всех
            SubEvents.GroupCheckPrepare(People, GameData.SkillChecks_Obj.InsectsProtection, QuestEventLogic.Difficulty);
            // One InsectsProtection specialist decides for all, and a pass hurts nobody. On a fail
            // each member of People takes 5 + DM.RandomOut(3) torso damage, and those failing
            // Immunity 11 also get Chills when GetDamage reports more than 0.
            clCharacter Specialist = SubEvents.GetSpecialist(GameData.SkillChecks_Obj.InsectsProtection, QuestEventLogic.People, QuestEventLogic.Difficulty);

            if (!Specialist.CheckSkill(GameData.SkillChecks_Obj.InsectsProtection, QuestEventLogic.Difficulty))
            {
                foreach (clCharacter Target in QuestEventLogic.People)
                {
                    if (Target.CheckStat(GameData.StatChecks_Obj.Immunity, 11))
                    {
                        Target.GetDamage(5 + DM.RandomOut(3), GameData.BodyParts_Obj.Torso, true, true, true);
                    }
                    else
                    {
                        if (Target.GetDamage(5 + DM.RandomOut(3), GameData.BodyParts_Obj.Torso, true, true, true) > 0)
                        {
                            Target.AddCondition(GameData.Conditions_Obj.Chills);
                        }
                    }
                }
            }
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Многорукая аномалия" опросом + проверка победы в игре
        public static eEventResult ManyHandedAnomaly(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Each option asks DecisionLogic.GetResult: true ends the game directly, false starts
            // the golem fight, as an ambush for options 0 to 2 and without one for option 3. Any
            // other decision value returns Ok with no effect.
            switch (DecisionLogic.MakeDecision(GameData.QuestDecisions_Obj.ManyHandedAnomaly, Quest, Location))
            {
                case 0:
                    if (!DecisionLogic.GetResult())
                    {
                        return GolemBattle(Quest, Event, Location, true);
                    }
                    else return FinishGame(Quest);
                case 1:
                    if (!DecisionLogic.GetResult())
                    {
                        return GolemBattle(Quest, Event, Location, true);
                    }
                    else return FinishGame(Quest);
                case 2:
                    if (!DecisionLogic.GetResult())
                    {
                        return GolemBattle(Quest, Event, Location, true);
                    }
                    else return FinishGame(Quest);
                case 3:
                    if (!DecisionLogic.GetResult())
                    {
                        return GolemBattle(Quest, Event, Location, false);
                    }
                    else return FinishGame(Quest);
                default:
                    return eEventResult.Ok;
            }
        }

        static eEventResult GolemBattle(clQuest Quest, clQuestEventType Event, clLocation Location, bool IsAmbush)
        {
            // A single Golem is fought by the whole group at the quest Difficulty. A win or the
            // enemy escaping still ends the game; other results fail the quest.
            List<CreatureType> Enemies = new List<CreatureType>(); Enemies.Add(GameData.Creatures_Obj.Golem);
            clBattle Battle = SubEvents.GroupBattle(Quest, Quest.WholeGroup, Enemies, null, QuestEventLogic.Difficulty, IsAmbush);
            if (Battle.Result == eBattleResult.DisciplesWon || Battle.Result == eBattleResult.EnemyEscaped)
            {
                return FinishGame(Quest);
            }
            else
            {
                return eEventResult.QuestFailed;
            }
        }

        static eEventResult FinishGame(clQuest Quest)
        {
            // The quest is finished before EndGame runs, so it is already closed when the game-end
            // logic starts; the handler then gets Ok.
            Quest.Finish(); // Завершаем событие
            MainLogic.EndGame(GameData.GameEnds_Obj.ManyHandedEnd);
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Чапараль"
        public static eEventResult Thickets(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Лучший из группы
            SubEvents.GroupCheckPrepare(People, GameData.SkillChecks_Obj.Pathfinding, QuestEventLogic.Difficulty);
            // Same layout as AtTheCrossroads with doubled penalties: 12 with an Orientation 10
            // pass, 24 without.
            clCharacter Specialist = SubEvents.GetSpecialist(GameData.SkillChecks_Obj.Pathfinding, QuestEventLogic.People, QuestEventLogic.Difficulty);

            if (!Specialist.CheckSkill(GameData.SkillChecks_Obj.Pathfinding, QuestEventLogic.Difficulty))
            {
                if (Specialist.CheckStat(GameData.StatChecks_Obj.Orientation, 10))
                {
                    Quest.AddTimeSkip(eTimeSkip.WalkEmulation, 12);
                }
                else
                {
                    Quest.AddTimeSkip(eTimeSkip.WalkEmulation, 24);
                }
            }
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Магические скопления"
        public static eEventResult MagicClots(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Магия бурлит"
        public static eEventResult MagicStorm(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Магическая ловушка"
        public static eEventResult MagicTrap(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Карта на стене"
        public static eEventResult MapOnWall(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        //Функция, вызываемая при возникновении События "Облако мошек"
        public static eEventResult Midges(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.Midges);

            // Reactions run for People before the empty check, unlike Hornets and Ticks, so an
            // empty list still gets the reaction call and then Ok.
            ReactionLogic.CheckReactions(People, GameData.Reactions_Obj.InsectReaction);

            if (People.Count == 0)
            {
                return eEventResult.Ok;
            }
            else
            {
                // Two chained filters: the TravelMagic 1 result gets DullPain, then the Health 6
                // check runs on that list and its result gets Pain, so Pain can reach only members
                // who already received DullPain. The branch returns QuestFailed regardless of how
                // the checks turn out.
                People = SubEvents.GroupSkillCheck(People, GameData.Skills_Obj.TravelMagic, 1, true);
                SubEvents.GroupAddCondition(People, GameData.Conditions_Obj.DullPain);

                People = SubEvents.GroupStatCheck(People, GameData.Stats_Obj.Health, 6, true);
                SubEvents.GroupAddCondition(People, GameData.Conditions_Obj.Pain);

                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.MidgesEnd);
                return eEventResult.QuestFailed;
            }
        }

        // Функция выполняемая при "Пропавшие предметы"
        public static eEventResult MissingItems(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Мутное видение"
        public static eEventResult MistyImage(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            bool isResult; clCharacter Specialist;
            // Enemies holds a single Phantom and serves as the opponent list for the attack
            // outcomes below; given a non-empty list, Attacked and Battle do not need a dweller at
            // the location.
            List<CreatureType> Enemies = new List<CreatureType>(); Enemies.Add(GameData.Creatures_Obj.Phantom);
            switch (DecisionLogic.MakeDecision(GameData.QuestDecisions_Obj.MistyImage, Quest, Location))
            {
                case 0: // Заговорить
                    isResult = DecisionLogic.GetSpecialistResult(out Specialist);
                    if (isResult)
                    {
                        Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.MistyImageTalk);
                        // After a successful talk, Wit 12 decides the reward: a pass teaches a
                        // BattleMagic spell and grants 100 experience, a fail grants 50.
                        if (Specialist.CheckStat(GameData.StatChecks_Obj.Wit, 12))
                        {
                            AddSpellKnowledge(Quest, GameData.Skills_Obj.BattleMagic);
                            Specialist.AddExp(GameData.Skills_Obj.BattleMagic, null, 100, 0, true);
                        }
                        else
                        {
                            Specialist.AddExp(GameData.Skills_Obj.BattleMagic, null, 50, 0, true);
                        }
                    }
                    else
                    {
                        // After a failed talk, Composure 12 chooses the outcome: a pass leads to
                        // Attacked with the Phantom, which opens its own UnderAttack decision, and
                        // a fail casts MistyImageSpell on People. The result of either call is
                        // discarded and the case ends with Ok.
                        if (Specialist.CheckStat(GameData.StatChecks_Obj.Composure, 12))
                        {
                            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.MistyImageAttack);
                            Attacked(Quest, Location, Enemies);
                        }
                        else
                        {
                            MistyImageSpell(Quest, Event, Location);
                        }
                    }
                    break;
                case 1: // Пройти мимо
                    isResult = DecisionLogic.GetSpecialistResult(out Specialist);
                    if (isResult)
                    {
                        Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.MistyImageGone);
                        return eEventResult.Ok;
                    }
                    else
                    {
                        // Passing by and failing: a Composure pass goes straight to a non-ambush
                        // Battle with the Phantom, skipping the Attacked decision; a fail casts
                        // the spell. The battle result is discarded.
                        if (Specialist.CheckStat(GameData.StatChecks_Obj.Composure, 12))
                        {
                            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.MistyImageAttack);
                            Battle(Quest, Location, false, Enemies);
                        }
                        else
                        {
                            MistyImageSpell(Quest, Event, Location);
                        }
                    }
                    break;
                case 2: // Уйти от него
                    // Walking away checks the leader's Caution 10 instead of the decision's
                    // specialist; a fail casts the spell first. The walk skip of DM.Random(1, 3)
                    // follows in both cases and the event exits.
                    if (!Quest.GetLeader().CheckStat(GameData.StatChecks_Obj.Caution, 10))
                    {
                        MistyImageSpell(Quest, Event, Location);
                    }

                    Quest.AddTimeSkip(eTimeSkip.WalkEmulation, DM.Random(1, 3));
                    return eEventResult.Exit;
                default: break;
            }

            return eEventResult.Ok;
        }

        static eEventResult MistyImageSpell(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Hits every member of People: a Caution 12 pass takes 4 + DM.RandomOut(3) damage and
            // a fail 9 + DM.RandomOut(3), a difference of 5 for the same roll. It returns Ok,
            // which its callers ignore.
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.MistyImageSpell);
            // 1 DC - less hp of the Group 
            foreach (var Character in People)
            {
                if (Character.CheckStat(GameData.StatChecks_Obj.Caution, 12))
                {
                    Character.GetDamage(4 + DM.RandomOut(3), null, true, true, true);
                }
                else
                {
                    Character.GetDamage(9 + DM.RandomOut(3), null, true, true, true);
                }
            }

            return eEventResult.Ok;
        }

        // Магия - Выучить заговор
        static void AddSpellKnowledge(clQuest Quest, clSkillType Skill)
        {
            List<clRollObj> spells = new List<clRollObj>();
            bool searching = true;

            while (searching) // Сначала ищем по выбранному навыку, затем без фильтра
            {
                foreach (clSpell Spell in GameData.Spells)
                {
                    // Если навыки равны или фильтр отключен
                    if (Skill == null || Spell.Knowledge.SkillType == Skill)
                        if (MainLogic.GetKnowledge(Spell.Knowledge) == null || MainLogic.GetKnowledge(Spell.Knowledge).Level < 1)//Проверяет, знает ли уже персонаж заклинание
                        {
                            // A spell qualifies when GetKnowledge returns null or a level below 1.
                            // Its weight is 20 - SkillValue, so easier spells weigh more:
                            // SkillValue 5 gives 15, SkillValue 12 gives 8.
                            spells.Add(new clRollObj() { Object = Spell.Knowledge, Possibility = 20 - Spell.Knowledge.SkillValue });
                        }
                }

                searching = false;
                // If the skill filter finds nothing, the loop runs once more with Skill set to
                // null, which accepts spells of any skill; that second pass cannot repeat because
                // Skill is then null, so the loop runs at most twice.
                if (spells.Count < 1 && Skill != null)
                {
                    // Выполняем уже без фильтра по навыку
                    Skill = null;
                    searching = true;
                }
            }

            // With no candidate even after dropping the filter, nothing is learned. Otherwise
            // DM.Roll picks one by weight and it is recorded with 20 points.
            if (spells.Count > 0)
            {
                clKnowledgeType NewSpell = (clKnowledgeType)DM.Roll(spells);
                Quest.AddKnowledge(NewSpell, 20); // Вписать знание заклинания выпавшего
            }
        }

        // Функция выполняемая при "Укусы комаров"
        public static eEventResult Mosquito(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Лучший определяет судьбу всех
            SubEvents.GroupCheckPrepare(People, GameData.SkillChecks_Obj.InsectsProtection, QuestEventLogic.Difficulty);
            // Same layout as Locust: one InsectsProtection specialist decides, and on a fail each
            // member of People takes 3 + DM.RandomOut(3) torso damage, with SwampFever for those
            // who fail Immunity 12 when the damage was above 0.
            clCharacter Specialist = SubEvents.GetSpecialist(GameData.SkillChecks_Obj.InsectsProtection, QuestEventLogic.People, QuestEventLogic.Difficulty);

            if (!Specialist.CheckSkill(GameData.SkillChecks_Obj.InsectsProtection, QuestEventLogic.Difficulty))
            {
                foreach (clCharacter Target in QuestEventLogic.People)
                {
                    if (Target.CheckStat(GameData.StatChecks_Obj.Immunity, 12))
                    {
                        Target.GetDamage(3 + DM.RandomOut(3), GameData.BodyParts_Obj.Torso, true, true, true);
                    }
                    else
                    {
                        if (Target.GetDamage(3 + DM.RandomOut(3), GameData.BodyParts_Obj.Torso, true, true, true) > 0)
                        {
                            Target.AddCondition(GameData.Conditions_Obj.SwampFever);
                        }
                    }
                }
            }

            return eEventResult.Ok;
        }

        // Функция выполняемая при "Крапива"
        public static eEventResult Nettle(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            switch (DecisionLogic.MakeDecision(GameData.QuestDecisions_Obj.NettleDecision, Quest, Location))
            {
                case 0: // Идти напролом
                    Nettle_GetThrough(Quest, Event, Location); break;
                case 1: // Обойти заросли
                    Nettle_GetAround(Quest, Event, Location); break;
                case 2: // Попытаться проредить
                    Nettle_Slash(Quest, Event, Location); break;
                default:
                    // The default case also walks around, so an unexpected decision value still
                    // costs the detour time.
                    Nettle_GetAround(Quest, Event, Location); break;
            }
            return eEventResult.Ok;
        }

        #region Nettle Event Options
        static void Nettle_GetThrough(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            foreach (var Character in People)
            {
                // Each member of People checks PlantsKnowledge 2 and a pass avoids harm. A fail
                // deals a fixed 3 torso damage, and a failed Immunity 10 check adds Scratches when
                // the damage returned is above 0.
                if (!Character.CheckSkill(GameData.SkillChecks_Obj.PlantsKnowledge, 2))
                {
                    if (Character.CheckStat(GameData.StatChecks_Obj.Immunity, 10))
                    {
                        Character.GetDamage(3, GameData.BodyParts_Obj.Torso, true, true, true);
                    }
                    else
                    {
                        if (Character.GetDamage(3, GameData.BodyParts_Obj.Torso, true, true, true) > 0)
                        {
                            //При слабом иммунитете к урону добавляются царапины
                            Character.AddCondition(GameData.Conditions_Obj.Scratches);
                        }
                    }
                }
                // Если успешно то ничего не случается
            }
        }

        static void Nettle_GetAround(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            Quest.AddTimeSkip(eTimeSkip.WalkEmulation, DM.Random(2, 4));
        }

        static void Nettle_Slash(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Only the specialist chosen by the decision is at risk. On failure they take a fixed
            // 6 torso damage, with Scratches added if they also fail Immunity 10 and damage got
            // through; success has no effect.
            bool isResult = DecisionLogic.GetSpecialistResult(out clCharacter Specialist);
            if (!isResult)
            {
                if (Specialist.CheckStat(GameData.StatChecks_Obj.Immunity, 10))
                {
                    Specialist.GetDamage(6, GameData.BodyParts_Obj.Torso, true, true, true);
                }
                else
                {
                    if (Specialist.GetDamage(6, GameData.BodyParts_Obj.Torso, true, true, true) > 0)
                    {
                        Specialist.AddCondition(GameData.Conditions_Obj.Scratches);
                    }
                }
            }
        }
        #endregion

        // Функция выполняемая при "Вещи нелюдей"
        public static eEventResult NonHumansItems(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Страшный вид (Древний лес)"
        public static eEventResult OminousViewAncientForest(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // The OminousView handlers mirror the GreatView ones, with OminousViewReaction and
            // Euphoria in place of PeacefulJourneyReaction and Depression.
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.OminousViewAncientForest);
            ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.OminousViewReaction);

            List<clCharacter> Characters = new List<clCharacter>();
            foreach (var Character in Quest.WholeGroup)
            {
                if (Character.CheckMoodCondition() != GameData.Conditions_Obj.Euphoria)
                    Characters.Add(Character);
            }


            return eEventResult.Ok;
        }

        // Функция выполняемая при "Страшный вид (Катакомбы)" опросом
        public static eEventResult OminousViewCatacombs(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.OminousViewCatacombs);
            ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.OminousViewReaction);

            List<clCharacter> Characters = new List<clCharacter>();
            foreach (var Character in Quest.WholeGroup)
            {
                if (Character.CheckMoodCondition() != GameData.Conditions_Obj.Euphoria)
                    Characters.Add(Character);
            }


            // Of the OminousView handlers, only this Catacombs variant removes the location before
            // returning Ok.
            Location.Remove();
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Страшный вид (Ферма)"
        public static eEventResult OminousViewFarmlands(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.OminousViewFarmlands);
            ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.OminousViewReaction);

            List<clCharacter> Characters = new List<clCharacter>();
            foreach (var Character in Quest.WholeGroup)
            {
                if (Character.CheckMoodCondition() != GameData.Conditions_Obj.Euphoria)
                    Characters.Add(Character);
            }


            return eEventResult.Ok;
        }

        // Функция выполняемая при "Страшный вид (Болота)"
        public static eEventResult OminousViewSwamps(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.OminousViewSwamps);
            ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.OminousViewReaction);

            List<clCharacter> Characters = new List<clCharacter>();
            foreach (var Character in Quest.WholeGroup)
            {
                if (Character.CheckMoodCondition() != GameData.Conditions_Obj.Euphoria)
                    Characters.Add(Character);
            }


            return eEventResult.Ok;
        }

        // Функция выполняемая при "Визит Курата" опросом
        public static eEventResult OorlsVisit(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Засада на дороге"
        public static eEventResult PanzerlingsAttackNonHumans(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Мирное путешествие"
        public static eEventResult PeacefulJourney(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.PeacefulJourneyStart);
            ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.PeacefulJourneyReaction);

            List<clCharacter> Characters = new List<clCharacter>();
            foreach (var Character in Quest.WholeGroup)
            {
                if (Character.CheckMoodCondition() != GameData.Conditions_Obj.Depression)
                    Characters.Add(Character);
            }


            return eEventResult.Ok;
        }

        // Функция выполняемая при "Ядовитый туман"
        public static eEventResult PoisonousMist(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Болото"
        public static eEventResult Quagmire(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.QuestFailed;
        }

        // Функция выполняемая при "Следы недавней битвы"
        public static eEventResult RecentBattleMarks(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Пересечение ручья"
        public static eEventResult RiverCrossing(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Добыча зачумлена"
        public static eEventResult SickAnimalHunted(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Option 0 first runs DesinfectAnimal, which may hurt the specialist, then adds
            // resource loot when the quest goal is a clResource; option 1 burns the prey and
            // exits; other values return Ok.
            switch (DecisionLogic.MakeDecision(GameData.QuestDecisions_Obj.SickPrey, Quest, Location))
            {
                case 0:// Она вкусная!
                    DesinfectAnimal(Quest, Event, Location);
                    if (Quest.Goal is clResource)//Если цель квеста - ресурс
                    {
                        clResource Res = (clResource)Quest.Goal;
                        Quest.AddLogBlock(GameData.LogIcons_Obj.ItemGained);
                        // The quantity is 2 plus the item's rarity ResourceBonus plus
                        // DM.RandomOut(3); e.g. a bonus of 1 and a roll of 2 give 5.
                        ItemLogic.AddItem(Res.Item,
                            2 + Res.Item.Rarity.ResourceBonus + DM.RandomOut(3), Quest.Items, Quest);
                    }
                    break;
                case 1:// Сжечь её
                    return eEventResult.Exit;
                default: break;
            }

            return eEventResult.Ok;
        }

        /// <summary>
        /// Hurts the decision's specialist on failure, with severity depending on Difficulty, and
        /// returns that specialist; on success it only returns them.
        /// </summary>
        static clCharacter DesinfectAnimal(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Количество нанесённых повреждений зависит от уровня сложности

            bool isResult = DecisionLogic.GetSpecialistResult(out clCharacter Specialist);
            if (!isResult)
            {
                // The Immunity level grows by half the Difficulty with integer division:
                // Difficulty 5 gives 8 + 2 = 10.
                if (Specialist.CheckStat(GameData.StatChecks_Obj.Immunity, 8 + Difficulty / 2))
                {
                    // Difficulty < 3 + DM.RandomOut(15) picks the light outcome: at Difficulty 6,
                    // a roll of 5 gives 6 < 8 and the light branch, while a roll of 2 gives 6 < 5,
                    // false, and the heavy branch. Higher Difficulty makes the heavy branch more
                    // frequent.
                    if (Difficulty < 3 + DM.RandomOut(15))
                        Specialist.GetDamage(2 + DM.RandomOut(3), GameData.BodyParts_Obj.Arm, true, true, true);
                    else
                        Specialist.GetDamage(3 + DM.RandomOut(5), GameData.BodyParts_Obj.Arm, true, true, true);
                }
                else
                {
                    // With weak immunity the same split adds Scratches to the light hit or Eyeater
                    // to the heavy one.
                    if (Difficulty < 3 + DM.RandomOut(15))
                    {
                        Specialist.GetDamage(2 + DM.RandomOut(3), GameData.BodyParts_Obj.Arm, true, true, true);
                        Specialist.AddCondition(GameData.Conditions_Obj.Scratches);
                    }
                    else
                    {
                        Specialist.GetDamage(3 + DM.RandomOut(5), GameData.BodyParts_Obj.Arm, true, true, true);
                        Specialist.AddCondition(GameData.Conditions_Obj.Eyeater);
                    }
                }
            }

            return Specialist;
        }

        // Функция выполняемая при "Некроз деревьев"
        public static eEventResult SickForest(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Несвойственный аппетит"
        public static eEventResult SickNonHumans(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Опасная рептилия"
        public static eEventResult Snakes(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Лучший определяет судьбу всех
            SubEvents.GroupCheckPrepare(People, GameData.SkillChecks_Obj.ScareAnimals, QuestEventLogic.Difficulty);
            // Only the ScareAnimals specialist is at risk: on a fail they take 3 + DM.RandomOut(3)
            // leg damage, and a failed Caution 12 check adds CreepingVenom when the damage
            // returned is non-zero.
            clCharacter Specialist = SubEvents.GetSpecialist(GameData.SkillChecks_Obj.ScareAnimals, QuestEventLogic.People, QuestEventLogic.Difficulty);

            if (!Specialist.CheckSkill(GameData.SkillChecks_Obj.ScareAnimals, QuestEventLogic.Difficulty))
            {
                if (Specialist.CheckStat(GameData.StatChecks_Obj.Caution, 12))
                {
                    Specialist.GetDamage(3 + DM.RandomOut(3), GameData.BodyParts_Obj.Leg, true, true, true);
                }
                else
                {
                    if (Specialist.GetDamage(3 + DM.RandomOut(3), GameData.BodyParts_Obj.Leg, true, true, true) != 0)
                    {
                        Specialist.AddCondition(GameData.Conditions_Obj.CreepingVenom);
                    }
                }
            }
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Ветрено"
        public static eEventResult Storm(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Same layout as ColdWind, with FindShelter and StormCheck in place of the cold
            // versions.
            switch (DecisionLogic.MakeDecision(GameData.QuestDecisions_Obj.Storm, Quest, Location))
            {
                case 0: // Искать укрытие
                    FindShelter(Quest, Event, Location); break;
                case 1: // Двигаться дальше
                    StormCheck(Quest, Event, Location); break;
                default: break;
            }

            return eEventResult.Ok;
        }

        // Функция вызываемая при "Ветрено" опросом
        static void FindShelter(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            Quest.AddTimeSkip(eTimeSkip.WalkEmulation, DM.Random(2, 4));

            bool isResult = DecisionLogic.GetSpecialistResult(out var Specialist);
            if (!isResult)
            {
                // On failure, an Orientation 10 pass costs a second 2 to 4 walk skip, while a fail
                // logs lost equipment and calls RandomItemRemove with 1, 4 and 0, where the cold
                // version passes 1, 2 and 0. Both paths then face StormCheck.
                if (Specialist.CheckStat(GameData.StatChecks_Obj.Orientation, 10))
                {
                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.ShelterNotFound);
                    Quest.AddTimeSkip(eTimeSkip.WalkEmulation, DM.Random(2, 4));
                }
                else
                {
                    // Потерял Оборудование(на 1-4)
                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.LostSomeEquipment);
                    SubEvents.RandomItemRemove(Quest.Items, 1, 4, 0, Quest);
                }

                // На любом исходе следует проверка на погоду (Двигаться дальше)
                StormCheck(Quest, Event, Location);
            }
        }

        /// <summary>
        /// Проверка, выполняемая при условии в событии Ветрено
        /// </summary>
        static void StormCheck(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Preparation and each check use a fixed level of 4. A fail with Caution 10 passed
            // deals 4 + DM.RandomOut(3); a fail without it splits on DM.RandomOut(100) < 50 into 4
            // + DM.RandomOut(3) plus Chills, or 11 + DM.RandomOut(10) with no condition.
            SubEvents.GroupCheckPrepare(People, GameData.SkillChecks_Obj.WeatherProtection, 4);
            foreach (clCharacter Character in People)
            {
                if (!Character.CheckSkill(GameData.SkillChecks_Obj.WeatherProtection, 4))
                {
                    //У каждого в группе индивидуальный чек, с проигрышем получает урон. Высокая осторожность уменьшает урон от шторма
                    if (Character.CheckStat(GameData.StatChecks_Obj.Caution, 10))
                        Character.GetDamage(4 + DM.RandomOut(3), null, true, true, true);
                    else
                    {
                        // Если невезучий - то пострадает раза в два сильнее
                        if (DM.RandomOut(100) < 50)
                        {
                            Character.GetDamage(4 + DM.RandomOut(3), null, true, true, true);
                            Character.AddCondition(GameData.Conditions_Obj.Chills);
                        }
                        else
                            Character.GetDamage(11 + DM.RandomOut(10), null, true, true, true);
                    }
                }
            }
        }

        // Функция выполняемая при "Таинственный сундук"
        public static eEventResult StrangeChest(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Странное устройство"
        public static eEventResult StrangeDevice(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Загадочный свет" опросом
        public static eEventResult StrangeLight(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            bool isResult;
            switch (DecisionLogic.MakeDecision(GameData.QuestDecisions_Obj.StrangeLight, Quest, Location))
            {
                case 0: // Обследовать источник
                    isResult = DecisionLogic.GetSpecialistResult(out var Specialist);
                    if (isResult)
                    {
                        // On success, DM.RandomOut(100) > 50 gives a HiddenItem find, which can
                        // also remove the location from the map; otherwise a trap is only
                        // reported, with no effect.
                        if (DM.RandomOut(100) > 50)
                        {
                            HiddenItem(Quest, Event, Location);
                        }
                        else
                        {
                            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.DetectedMagicTrap);
                        }
                    }
                    else
                    {
                        //Обнаружен магический сгусток
                        Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.MagicClotsFail);
                        // On failure the specialist takes a fixed 5 arm damage, and a failed
                        // Reflexes 10 check adds LightInjuryArm when the damage is non-zero.
                        if (Specialist.CheckStat(GameData.StatChecks_Obj.Reflexes, 10))
                        {
                            Specialist.GetDamage(5, GameData.BodyParts_Obj.Arm, true, true, true);
                        }
                        else
                        {
                            if (Specialist.GetDamage(5, GameData.BodyParts_Obj.Arm, true, true, true) != 0)
                                Specialist.AddCondition(GameData.Conditions_Obj.LightInjuryArm);
                        }
                    }
                    break;
                case 1: // Обойти стороной
                    break;
                default: break;
            }

            return eEventResult.Ok;
        }

        // Функция выполняемая при "Болотное чудовище"
        public static eEventResult SwampMonster(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Стоянка Тасльюков"
        public static eEventResult TasljuksCamping(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Щупальца тьмы"
        public static eEventResult TendrilsOfDarkness(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Колючие заросли"
        public static eEventResult ThornyThickets(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.ThornyThicketsStart);
            ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.ThornyThickets);

            // People is replaced by the TravelMagic 1 result; an empty list counts as success.
            People = SubEvents.GroupSkillCheck(People, GameData.Skills_Obj.TravelMagic, 1, true);
            if (People.Count == 0)
            {
                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.ThornyThicketsSuccess);
                return eEventResult.Ok;
            }
            else
            {
                int count = 0;
                foreach (clCharacter person in People)
                {
                    if (person.Equipment.Count != 0)
                    { count++; }
                }
                // Equipment damage applies only if at least one member of the list carries
                // equipment; then DamageEquipment(3, 6, true) runs for each member of People and
                // the quest fails. With no equipment on anyone, the success text is logged and the
                // result is Ok.
                if (count > 0)
                {
                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.ThornyThicketsFail);

                    foreach (clCharacter person in People)
                    { person.DamageEquipment(3, 6, true); }

                    return eEventResult.QuestFailed;
                }
                // Поломки за неимением снаряжения не произошло
                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.ThornyThicketsSuccess);
                return eEventResult.Ok;
            }
        }

        //Функция, вызываемая при возникновении События "Клещи"
        public static eEventResult Ticks(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.TicksFound);

            // Empty People means nobody is exposed: the protected reaction runs and the event is
            // Ok. Otherwise the tick reaction and the chained checks run and the quest fails
            // whatever their outcome.
            if (People.Count == 0)
            {
                ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.InsectProtectedReaction);
                return eEventResult.Ok;
            }
            else//При неудачной проверке Урон+Симптом
            {
                ReactionLogic.CheckReactions(People, GameData.Reactions_Obj.TickReaction);

                People = SubEvents.GroupSkillCheck(People, GameData.Skills_Obj.TravelMagic, 1, true);
                // DullPain goes only to those who fail both TravelMagic 1 and Health 2.
                People = SubEvents.GroupStatCheck(People, GameData.Stats_Obj.Health, 2, true);
                SubEvents.GroupAddCondition(People, GameData.Conditions_Obj.DullPain);

                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.TicksEnd);
                return eEventResult.QuestFailed;
            }
        }

        // Функция выполняемая при "Предложение торговли" опросом
        public static eEventResult TradeProposition(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Ловушка"
        public static eEventResult Trap(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Two specialists are picked from People, one for disarming at Difficulty and one for
            // spotting. Spotting is checked at Difficulty - 2, e.g. 3 at Difficulty 5.
            clCharacter Specialist = SubEvents.GetSpecialist(GameData.SkillChecks_Obj.LockPickAndDisarm, QuestEventLogic.People, QuestEventLogic.Difficulty);
            clCharacter Specialist2 = SubEvents.GetSpecialist(GameData.SkillChecks_Obj.UncoverOfHidden, QuestEventLogic.People, QuestEventLogic.Difficulty);

            if (Specialist2.CheckSkill(GameData.SkillChecks_Obj.UncoverOfHidden, QuestEventLogic.Difficulty - 2))
            {
                // A spotted trap that is disarmed ends with Ok and no damage. A failed disarm
                // opens a decision at level Difficulty + 2: option 0 tries to get past, option 1
                // fails the quest, other values return Ok.
                if (!Specialist.CheckSkill(GameData.SkillChecks_Obj.LockPickAndDisarm, QuestEventLogic.Difficulty))
                {
                    switch (DecisionLogic.MakeDecision(GameData.QuestDecisions_Obj.Trap, Quest, Location, QuestEventLogic.Difficulty + 2))
                    {
                        case 0:
                            {
                                // Specialist2 is overwritten with the decision's specialist, who
                                // need not be the one who spotted the trap; only on failure does
                                // that person take damage.
                                bool isResult = DecisionLogic.GetSpecialistResult(out Specialist2);
                                if (!isResult)
                                {
                                    // The Reflexes level is Difficulty + 10. A pass takes (8 +
                                    // Difficulty) * 2, e.g. 22 at Difficulty 3; a fail takes (12 +
                                    // Difficulty) * 2, 30 at Difficulty 3, plus CreepingVenom if
                                    // the damage is non-zero.
                                    if (Specialist2.CheckStat(GameData.StatChecks_Obj.Reflexes, QuestEventLogic.Difficulty + 10))
                                    {
                                        // Ловушка активируется
                                        Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.ActivatedTrap);
                                        Specialist2.GetDamage((8 + QuestEventLogic.Difficulty) * 2, null, true, true, true);
                                    }
                                    else
                                    {
                                        Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.ActivatedRepeatedlyTrap);
                                        // Ловушка активируется повторно
                                        if (Specialist2.GetDamage((12 + QuestEventLogic.Difficulty) * 2, null, true, true, true) != 0)
                                        {
                                            Specialist2.AddCondition(GameData.Conditions_Obj.CreepingVenom);
                                        }
                                    }
                                }
                                break;
                            }
                        case 1:
                            return eEventResult.QuestFailed;
                        default: break;
                    }
                }
            }
            else
            {
                // An unspotted trap hits every member of People with the same Reflexes split and
                // damage formulas as above, with no log lines.
                foreach (var Character in People)
                {
                    if (Character.CheckStat(GameData.StatChecks_Obj.Reflexes, QuestEventLogic.Difficulty + 10))
                    {
                        // Ловушка активируется
                        Character.GetDamage((8 + QuestEventLogic.Difficulty) * 2, null, true, true, true);
                    }
                    else
                    {
                        // Ловушка активируется повторно
                        if (Character.GetDamage((12 + QuestEventLogic.Difficulty) * 2, null, true, true, true) != 0)
                        {
                            Character.AddCondition(GameData.Conditions_Obj.CreepingVenom);
                        }
                    }
                }
            }

            return eEventResult.Ok;
        }

        // Функция выполняемая при "Ловушка с шипастым бревном"
        public static eEventResult TrapSpikedLog(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // People becomes the result of a DomesticMagic level 1 check on the whole group with
            // the last argument false; an empty result is the unnoticed branch.
            People = SubEvents.GroupSkillCheck(Quest.WholeGroup, GameData.Skills_Obj.DomesticMagic, 1, false);

            if (People.Count == 0)
            {
                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.TrapSpikedLogUnnoticed);
                ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.TrapUnnoticed);

                // Последовательные проверки на интуицию
                People = SubEvents.GroupStatCheck(Quest.WholeGroup, GameData.Stats_Obj.Intuition, 16, true);
                // Four chained Intuition checks at 16, 13, 10 and 6, each run on the previous
                // result, give LightInjuryTorso, InjuryTorso, InjuryArm and InjuryHead in turn, so
                // a member present in all four results gets all four conditions. People ends as
                // the last result.
                SubEvents.GroupAddCondition(People, GameData.Conditions_Obj.LightInjuryTorso);

                People = SubEvents.GroupStatCheck(People, GameData.Stats_Obj.Intuition, 13, true);
                SubEvents.GroupAddCondition(People, GameData.Conditions_Obj.InjuryTorso);

                People = SubEvents.GroupStatCheck(People, GameData.Stats_Obj.Intuition, 10, true);
                SubEvents.GroupAddCondition(People, GameData.Conditions_Obj.InjuryArm);

                People = SubEvents.GroupStatCheck(People, GameData.Stats_Obj.Intuition, 6, true);
                SubEvents.GroupAddCondition(People, GameData.Conditions_Obj.InjuryHead);

                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.TrapSpikedLogEnd);
                Location.Remove();
                return eEventResult.QuestFailed;
            }
            else
            {
                // The noticed branch reuses the poisonous-dart log texts for noticing, too-hard,
                // attempt and success, and the spiked-log texts for failure.
                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.TrapPoisonousDartsNoticed);
                ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.TrapNoticed);

                clCharacter Charecter = SubEvents.GetSpecialist(GameData.SkillChecks_Obj.LockPickAndDisarm, Quest.WholeGroup, QuestEventLogic.Difficulty);
                if (Charecter == null)
                {
                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.TrapPoisonousDartsTooHard);
                    return eEventResult.QuestFailed;
                }

                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.TrapPoisonousDartsDisarmAttempt);

                // Пробуем обезвредить
                bool Result = Charecter.CheckSkill(GameData.Skills_Obj.DomesticMagic, null, 1, false);
                // The disarm check is DomesticMagic at a fixed 1 with the last argument false,
                // where the darts trap uses Difficulty and true. Success removes the location for
                // Ok; failure gives LightInjuryTorso, removes the location and fails the quest.
                if (Result)
                {
                    // Обезвредил
                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.TrapPoisonousDartsDisarmed);
                    Location.Remove();
                    return eEventResult.Ok;
                }
                else
                {
                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.TrapSpikedLogDisarmFail);
                    // Не обезвредил
                    Charecter.AddCondition(GameData.Conditions_Obj.LightInjuryTorso);

                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.TrapSpikedLogEnd);
                    Location.Remove();
                    return eEventResult.QuestFailed;
                }
            }
        }

        // Функция выполняемая при "На пути камнепад"
        public static eEventResult Landslide(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Самый лучший из группы

            SubEvents.GroupCheckPrepare(People, GameData.SkillChecks_Obj.Geomorphology, QuestEventLogic.Difficulty);
            // One Geomorphology specialist decides; on a fail every member of People takes a fixed
            // 5 damage with a Reflexes 12 pass or 10 without.
            clCharacter Specialist = SubEvents.GetSpecialist(GameData.SkillChecks_Obj.Geomorphology, QuestEventLogic.People, QuestEventLogic.Difficulty);

            if (!Specialist.CheckSkill(GameData.SkillChecks_Obj.Geomorphology, QuestEventLogic.Difficulty))
            {
                foreach (clCharacter Target in QuestEventLogic.People)
                {
                    if (Target.CheckStat(GameData.StatChecks_Obj.Reflexes, 12))
                    {
                        Target.GetDamage(5, null, true, true, true);
                    }
                    else
                    {
                        Target.GetDamage(10, null, true, true, true);
                    }
                }
            }

            return eEventResult.Ok;
        }

        // Функция выполняемая при "Деревья с глазами"
        public static eEventResult TreesWithEyes(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        //Функция, вызываемая когда группу атакуют обитатели локации
        public static eEventResult UnderAttack(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Unlike the handlers that log and return Ok when no dweller is present, this one
            // returns Exit.
            if (IsDwellersPresent(Location))
            {
                return Attacked(Quest, Location);
            }
            else
            {
                Log.AddLog("!!  Error! No Location data in UnderAttack event !");
                return eEventResult.Exit;
            }
        }

        #region Work Methods

        public static bool IsDwellersPresent(clLocation Location)
        {
            // True only for a non-null location with a non-null Dweller; a null location gives
            // false instead of throwing.
            if (Location != null && Location.Dweller != null)
            {
                return true; //Проверяет, есть ли жильцы в той или иной локации
            }
            return false;
        }

        //Метод для ивентов типа (с неизвестными животными)

        // Функция выполняемая при "Общение с существом"
        public static eEventResult UnknownAnimal(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            if (IsDwellersPresent(Location))
            {
                clDweller Dweller = Location.Dweller;
                // The decision is weighted by the creature's DangerLevel. Option 0 detours for 3,
                // option 1 hunts, option 2 observes through BeholdAnimal; other values end with
                // Ok, as does a missing dweller after its error log.
                switch (DecisionLogic.MakeDecision(GameData.QuestDecisions_Obj.UnknownAnimals, Quest, Location, Dweller.Creature.DangerLevel))
                {
                    case 0: // Обход особей
                        Quest.AddTimeSkip(eTimeSkip.WalkEmulation, 3);
                        return eEventResult.Ok;
                    case 1: // Охота
                        // Hunting avoids a fight only when the creature's StartReputation is
                        // Victim; any other reputation starts a non-ambush Battle.
                        if (Dweller.Creature.StartReputation == GameData.Reputation_Obj.Victim)
                        {
                            // People becomes the result of a check in the creature's own knowledge
                            // skill at its SkillValue, with the Hunting ability.
                            People = SubEvents.GroupSkillCheck(People, Dweller.Creature.Knowledge.SkillType, Dweller.Creature.Knowledge.SkillValue, false, true, GameData.Abilities_Obj.Hunting);

                            List<clItem> Loot = new List<clItem>();
                            foreach (clCharacter Character in People)
                            {
                                // The return inside the loop ends the handler on the first member,
                                // so one GetLoot roll is added however many hunters are in the
                                // list. An empty list skips the loop and the case falls through to
                                // Ok with no loot.
                                Loot.AddRange(Dweller.Creature.GetLoot());
                                Character.AddLogBlock(GameData.LogIcons_Obj.ItemGained);
                                ItemLogic.AddItems(Loot, Quest.Items, Quest);
                                return eEventResult.Ok;
                            }
                        }
                        else
                        {
                            return Battle(Quest, Location, false);
                        }
                        break;
                    case 2: // Понаблюдать
                        return BeholdAnimal(Quest, Location);
                    default: break;
                }
            }
            else
            {
                Log.AddLog("! Error! No dwellers in UnknownAnimal event!");
            }
            return eEventResult.Ok;
        }

        static eEventResult BeholdAnimal(clQuest Quest, clLocation Location)
        {
            if (IsDwellersPresent(Location))
            {
                clDweller Dweller = Location.Dweller;
                // The result comes from the decision made in UnknownAnimal. Success grants 15
                // knowledge points and Monstrology experience of SkillValue * 20 and SkillValue *
                // 5, e.g. 80 and 20 at SkillValue 4, for a stay of 6.
                bool isResult = DecisionLogic.GetSpecialistResult(out var Specialist);
                if (isResult)
                {
                    Quest.AddKnowledge(Dweller.Creature.Knowledge, 15);
                    Specialist.AddExp(
                        GameData.Skills_Obj.Monstrology, null,
                            Dweller.Creature.Knowledge.SkillValue * 20, Dweller.Creature.Knowledge.SkillValue * 5, true);

                    Quest.AddTimeSkip(eTimeSkip.StayEmulation, 6);
                }
                else
                {
                    // On failure, Caution at 10 + DangerLevel / 2 (13 at DangerLevel 7) grants
                    // half rewards: 7 knowledge, SkillValue * 10 and * 2 experience, a stay of 3.
                    // Independently of that check, an Agressive dweller then attacks; otherwise
                    // the animals run off.
                    if (Specialist.CheckStat(GameData.StatChecks_Obj.Caution, 10 + Dweller.Creature.DangerLevel / 2))
                    {
                        Quest.AddKnowledge(Dweller.Creature.Knowledge, 7);
                        Specialist.AddExp(
                            GameData.Skills_Obj.Monstrology, null,
                                Dweller.Creature.Knowledge.SkillValue * 10, Dweller.Creature.Knowledge.SkillValue * 2, true);

                        Quest.AddTimeSkip(eTimeSkip.StayEmulation, 3);
                    }

                    if (Dweller.Reputation == GameData.Reputation_Obj.Agressive)
                    {
                        Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.GroupNoticedAnimalsAttack);
                        return Attacked(Quest, Location);
                    }
                    else
                    {
                        Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.GroupNoticedAnimalsRunAway);
                    }
                }
            }
            else
            {
                Log.AddLog("! Error! No dwellers in Behold method!");
            }
            return eEventResult.Ok;
        }

        //Функция, вызываемая при возникновении событий Исследовательского квеста(с существом)

        // Функция выполняемая при "Неизвестные существа впереди"
        public static eEventResult UnknownCreatures(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            if (IsDwellersPresent(Location))
            {
                clDweller Dweller = Location.Dweller;
                // Option 0 detours for 3, 1 observes, 2 leaves them be, 3 talks; option 2 and
                // other values end with Ok.
                switch (DecisionLogic.MakeDecision(GameData.QuestDecisions_Obj.UnknownCreatures, Quest, Location, Dweller.Creature.DangerLevel))
                {
                    case 0: // Обход существ
                        Quest.AddTimeSkip(eTimeSkip.WalkEmulation, 3);
                        return eEventResult.Ok;
                    case 1: // Понаблюдать
                        return Behold(Quest, Location);
                    case 2: // Оставить их в покое
                        break;
                    case 3: // Заговорить
                        return Talk(Quest, Location);
                    default: break;
                }
            }
            else
            {
                Log.AddLog("! Error! No dwellers in UnknownCreatures event!");
            }
            return eEventResult.Ok;
        }

        static eEventResult Talk(clQuest Quest, clLocation Location)
        {
            if (IsDwellersPresent(Location))
            {
                clDweller Dweller = Location.Dweller;
                bool isResult = DecisionLogic.GetSpecialistResult(out var Specialist);
                // Success logs, grants 5 knowledge points and a flat 100 and 50 Monstrology
                // experience, then, if the creature has a trade table, a Speechcraft check at 10 +
                // DangerLevel / 2 decides whether one round of trade items is given as gifts.
                if (isResult)
                {
                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.UnknownNonhumansTalkExp);

                    Quest.AddKnowledge(Dweller.Creature.Knowledge, 5);
                    Specialist.AddExp(GameData.Skills_Obj.Monstrology, null, 100, 50, true);

                    if (Dweller.Creature.TradeTable.Count > 0)
                    {
                        if (Specialist.CheckStat(GameData.StatChecks_Obj.Speechcraft, 10 + Dweller.Creature.DangerLevel / 2))
                        {
                            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.UnknownNonhumansTalkGifts);
                            List<clItem> Loot = new List<clItem>();
                            Loot.AddRange(Dweller.Creature.GetTradeItems(1));
                            Quest.AddLogBlock(GameData.LogIcons_Obj.ItemGained);
                            ItemLogic.AddItems(Loot, Quest.Items, Quest);
                        }
                        else
                        {
                            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.UnknownNonhumansTalkNoGifts);
                        }
                    }
                }
                else
                {
                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.UnknownNonhumansTalkFail);

                    // After a failed talk only an Agressive dweller is dangerous: the same
                    // Speechcraft check avoids the attack, and a fail returns the result of
                    // Attacked. A non-aggressive dweller leaves the result at Ok.
                    if (Dweller.Reputation == GameData.Reputation_Obj.Agressive)
                    {
                        if (Specialist.CheckStat(GameData.StatChecks_Obj.Speechcraft, 10 + Dweller.Creature.DangerLevel / 2))
                        {
                            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.UnknownNonhumansTalkNoAttack);
                        }
                        else
                        {
                            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.UnknownNonhumansTalkAttack);

                            return Attacked(Quest, Location);
                        }
                    }
                }
            }
            else
            {
                Log.AddLog("! Error! No dwellers in Talk method!");
            }
            return eEventResult.Ok;
        }

        static eEventResult Behold(clQuest Quest, clLocation Location)
        {
            if (IsDwellersPresent(Location))
            {
                clDweller Dweller = Location.Dweller;
                // Same rules as BeholdAnimal, with the non-human log texts and an extra log line
                // on both reward paths.
                bool isResult = DecisionLogic.GetSpecialistResult(out var Specialist);
                if (isResult)
                {
                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.UnknownNonhumansBeholdExp);
                    Quest.AddKnowledge(Dweller.Creature.Knowledge, 15);

                    Specialist.AddExp(GameData.Skills_Obj.Monstrology, null,
                        Dweller.Creature.Knowledge.SkillValue * 20, Dweller.Creature.Knowledge.SkillValue * 5, true);

                    Quest.AddTimeSkip(eTimeSkip.StayEmulation, 6);
                }
                else
                {
                    if (Specialist.CheckStat(GameData.StatChecks_Obj.Caution, 10 + Dweller.Creature.DangerLevel / 2))
                    {
                        Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.UnknownNonhumansBeholdExp);
                        Quest.AddKnowledge(Dweller.Creature.Knowledge, 7);
                        Specialist.AddExp(GameData.Skills_Obj.Monstrology, null,
                                Dweller.Creature.Knowledge.SkillValue * 10, Dweller.Creature.Knowledge.SkillValue * 2, true);

                        Quest.AddTimeSkip(eTimeSkip.StayEmulation, 3);
                    }

                    if (Dweller.Reputation == GameData.Reputation_Obj.Agressive)
                    {
                        Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.GroupNoticedNonhumansAttack);
                        return Attacked(Quest, Location);
                    }
                    else
                    {
                        Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.GroupNoticedNonhumansRunAway);
                    }
                }
            }
            else
            {
                Log.AddLog("! Error! No dwellers in Behold method!");
            }
            return eEventResult.Ok;
        }

        //Функция, вызываемая когда группу атакуют
        public static eEventResult Attacked(clQuest Quest, clLocation Location, List<CreatureType> opponents = null)
        {
            int enemyPower = 0;
            CreatureType opponentType;
            // The enemy is the first entry of opponents when the list is non-empty, otherwise the
            // location's dweller; with neither, an error is logged and Ok returned. Only the first
            // opponent's DangerLevel and type are used for the decision and for the hits in option
            // 0.
            if (opponents != null && opponents.Count > 0)
            {
                enemyPower = opponents[0].DangerLevel;
                opponentType = opponents[0];
            }
            else if (IsDwellersPresent(Location))
            {
                enemyPower = Location.Dweller.Creature.DangerLevel;
                opponentType = Location.Dweller.Creature;
            }
            else
            {
                Log.AddLog("! Error in Attacked method! No opponent found.");
                return eEventResult.Ok;
            }

            switch (DecisionLogic.MakeDecision(GameData.QuestDecisions_Obj.UnderAttack, Quest, Location, enemyPower))
            {
                case 0: // Приготовиться к схватке, но последствия ожидаются
                    // Bracing means each member of the whole group takes a hit from the opponent
                    // type: Caution at DangerLevel / 2 + 10, e.g. 14 for power 8, calls HitTarget
                    // with false when passed and true when failed. The event then exits.
                    foreach (clCharacter Character in Quest.WholeGroup)
                    {
                        if (Character.CheckStat(GameData.StatChecks_Obj.Caution, (enemyPower / 2) + 10))
                        {
                            opponentType.HitTarget(Character, false);
                        }
                        else
                        {
                            opponentType.HitTarget(Character, true);
                        }
                    }
                    return eEventResult.Exit;
                case 1: // Дать боевой отпор
                    // Fighting back and every other decision value start an ambush battle with the
                    // same opponent list.
                    return Battle(Quest, Location, true, opponents);
                default:
                    return Battle(Quest, Location, true, opponents);
            }
        }

        public static eEventResult Battle(clQuest Quest, clLocation Location, bool isAmbush, List<CreatureType> opponents = null)
        {
            List<CreatureType> CreatureList = new List<CreatureType>();
            if (opponents != null && opponents.Count > 0)
            {
                // The opponents list itself becomes CreatureList, not a copy, so GroupBattle
                // receives the caller's list object.
                CreatureList = opponents;
            }
            else if (IsDwellersPresent(Location))
            {
                CreatureList.Add(Location.Dweller.Creature);
            }
            else
            {
                Log.AddLog("!!  Error! No Location or opponent data in Battle method !");
                return eEventResult.Exit;
            }

            // The battle level is the first creature's DangerLevel rather than Difficulty.
            clBattle Battle = SubEvents.GroupBattle(Quest, Quest.WholeGroup, CreatureList, null, CreatureList[0].DangerLevel, isAmbush);
            // A win or an escaped enemy adds battle loot and returns Ok. A loss or the group
            // escaping removes items via RandomItemRemove with 3, 5 and 100 and exits; any other
            // result also exits, with no loss.
            if (Battle.Result == eBattleResult.DisciplesWon || Battle.Result == eBattleResult.EnemyEscaped)
            {
                Quest.AddLogBlock(GameData.LogIcons_Obj.ItemGained);
                ItemLogic.AddItems(Battle.GetLoot(), Quest.Items, Quest);

                return eEventResult.Ok;
            }
            else if (Battle.Result == eBattleResult.EnemyWon || Battle.Result == eBattleResult.DisciplesEscaped)
            {
                SubEvents.RandomItemRemove(Quest.Items, 3, 5, 100, Quest);
                return eEventResult.Exit;
            }
            return eEventResult.Exit;
        }

        #endregion

        // Функция выполняемая при "Необычные говорилки"
        public static eEventResult UnusualGiggler(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Заболоченная местность"
        public static eEventResult WaterloggedArea(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.WaterloggedAreaStart);
            ReactionLogic.CheckReactions(Quest.WholeGroup, GameData.Reactions_Obj.WaterloggedAreaReaction);

            // Exposure is decided by a TravelMagic 2 check. Among those exposed, the ones who fail
            // Health 8 get Chills.
            People = SubEvents.GroupSkillCheck(People, GameData.Skills_Obj.TravelMagic, 2, true);
            // Both branches return Ok, unlike Ticks and Midges, so exposure here costs conditions
            // but does not fail the quest.
            if (People.Count == 0)
            {
                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.WaterloggedAreaSuccess);
            }
            else
            {
                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.WaterloggedAreaFail, People);
                People = SubEvents.GroupStatCheck(People, GameData.Stats_Obj.Health, 8, true);
                SubEvents.GroupAddCondition(People, GameData.Conditions_Obj.Chills);
            }
            return eEventResult.Ok;
        }

        // Функция выполняемая при "Шепотки"
        public static eEventResult Whisper(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // This handler builds its own clDecision and calls MakeDecision on it at level 0
            // instead of going through DecisionLogic.MakeDecision. Option 0 and unknown values
            // leave with Ok; 1 investigates; 2 dispels.
            var decision = new clDecision(GameData.QuestDecisions_Obj.WhisperDecision);
            switch (decision.MakeDecision(Quest, Location, 0))
            {
                case 0: // Свалить отсюда от греха подальше
                    return eEventResult.Ok;
                case 1: // Поискать источник звука
                    Whisper_Investigate(Quest, Event, Location);
                    break;
                case 2: // Попробовать заглушить
                    Whisper_Dispel(Quest, Event, Location);
                    break;
                default:
                    return eEventResult.Ok;
            }
            return eEventResult.Ok;
        }

        static void Whisper_Investigate(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // Проверка на Интуицию лидера: при удаче найден тайник
            int luck = DM.RandomOut(40);
            // The stash needs DM.RandomOut(40) below the leader's Intuition value: with Intuition
            // 15, a roll of 9 finds it and a roll of 20 does not. The stash uses the map level at
            // the quest's current position, the arguments 2 and 5, and the LootChest item group.
            if (luck < Quest.GetLeader().GetStatValue(GameData.Stats_Obj.Intuition))
                SubEvents.StashFound(Quest, MapLogic.GetLocationLevel(Quest.CurrentPosition.X, Quest.CurrentPosition.Y), 2, 5, new List<clItemGroup> { GameData.ItemGroups_Obj.LootChest });

            // Если не повезет, лидер получает проклятие, в противном случае ничего не происходит
            if (DM.RandomOut(100) > 50)
            {
                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.WhisperCurse);
                Quest.GetLeader().AddCondition(GameData.Conditions_Obj.WhispersOfFallen);
            }
            else
                Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.WhisperNothing);
        }

        static void Whisper_Dispel(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.WhisperDispelled);
            // Dispelling has no check or risk: it logs and gives a stash with the same arguments
            // as a successful investigation.
            SubEvents.StashFound(Quest, MapLogic.GetLocationLevel(Quest.CurrentPosition.X, Quest.CurrentPosition.Y), 2, 5, new List<clItemGroup> { GameData.ItemGroups_Obj.LootChest });
        }

        // Функция выполняемая при "Раненый человек" опросом
        public static eEventResult WoundedPerson(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // 70% - действительно раненый, 30% - засада
            if (DM.RandomOut(100) > 30)
            {
                // In this branch, option 0 heals, with GetResult choosing between a
                // WoundedPersonReward roll at level 99 plus Satisfaction for the leader, or
                // Disappointment; option 1 takes the same reward without a check; option 2 and
                // other values return Ok.
                switch (DecisionLogic.MakeDecision(GameData.QuestDecisions_Obj.InteractWithWounded, Quest, Location))
                {
                    case 0: // Приютить и вылечить
                        if (DecisionLogic.GetResult())
                        {
                            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.WoundedHealSuccess);
                            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.ItemFound);
                            ItemLogic.AddItems(GameData.Loot_Obj.WoundedPersonReward.GetLoot(99), Quest.Items, Quest);
                            Quest.GetLeader().AddCondition(GameData.Conditions_Obj.Satisfaction);
                        }
                        else
                        {
                            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.WoundedHealFail);
                            Quest.GetLeader().AddCondition(GameData.Conditions_Obj.Disappointment);
                        }
                        break;
                    case 1: // Выпросить что-нибудь
                        Quest.AddLogBlock(GameData.LogBlockTypes_Obj.ItemFound);
                        ItemLogic.AddItems(GameData.Loot_Obj.WoundedPersonReward.GetLoot(99), Quest.Items, Quest);
                        break;
                    case 2: // Обыскать местность
                        return eEventResult.Ok;
                    default: break;
                }
            }
            else
            {
                // In the ambush branch, GroupTryStat over People at Attentiveness 10 returns
                // someone who noticed, or null. Noticing offers a non-ambush attack or a retreat;
                // not noticing leads to a bandit talk where options 0 and 1 both end in an ambush
                // battle.
                clCharacter Specialist = SubEvents.GroupTryStat(People, GameData.StatChecks_Obj.Attentiveness, 10, false);
                if (Specialist != null)
                {
                    Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.AmbushNotice);
                    switch (DecisionLogic.MakeDecision(GameData.QuestDecisions_Obj.NoticedAmbush, Quest, Location))
                    {
                        case 0: // Прищучить 
                            return WoundedPerson_Attack(Quest, Event, Location);
                        case 1: // Сруливаем
                            return eEventResult.Ok;
                        default: break;
                    }
                }
                else
                {
                    switch (DecisionLogic.MakeDecision(GameData.QuestDecisions_Obj.InteractWithBandit, Quest, Location))
                    {
                        case 0: // Разговор по душам
                            return WoundedPerson_Ambush(Quest, Event, Location);
                        case 1: // Получить по голове
                            return WoundedPerson_Ambush(Quest, Event, Location);
                        case 2: // Слиться
                            return eEventResult.Ok;
                        default: break;
                    }
                }
            }

            return eEventResult.Ok;
        }

        static eEventResult WoundedPerson_Attack(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            return WoundedBandit_Battle(Quest, Event, Location, false);
        }

        static eEventResult WoundedPerson_Ambush(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            Quest.AddLogBlock(GameData.LogBlockTypes_Obj.Text, GameData.LogTexts_Obj.AmbushAttack);
            return WoundedBandit_Battle(Quest, Event, Location, true);
        }

        static eEventResult WoundedBandit_Battle(clQuest Quest, clQuestEventType Event, clLocation Location, bool IsAmbush)
        {
            // Enemies come from BanditAmbushGroup and are fought at Difficulty. A win or escaped
            // enemy adds loot for Ok; a loss logs ItemLost, removes items via RandomItemRemove
            // with 5, 10 and 100, and exits. Other results, such as the group escaping, return Ok
            // with no loss, unlike Battle.
            List<CreatureType> Enemies = GameData.EnemyGroups_Obj.BanditAmbushGroup.GetEnemies();
            clBattle Battle = SubEvents.GroupBattle(Quest, Quest.WholeGroup, Enemies, null, Difficulty, IsAmbush);
            if (Battle.Result == eBattleResult.DisciplesWon || Battle.Result == eBattleResult.EnemyEscaped)
            {
                Quest.AddLogBlock(GameData.LogIcons_Obj.ItemGained);
                ItemLogic.AddItems(Battle.GetLoot(), Quest.Items, Quest);
                return eEventResult.Ok;
            }
            else if (Battle.Result == eBattleResult.EnemyWon)
            {
                Quest.AddLogBlock(GameData.LogIcons_Obj.ItemLost);
                SubEvents.RandomItemRemove(Quest.Items, 5, 10, 100, Quest);
                return eEventResult.Exit;
            }
            return eEventResult.Ok;
        }

        // Функция выполняемая при "На стенах есть надписи"
        public static eEventResult WritingsOnWalls(clQuest Quest, clQuestEventType Event, clLocation Location)
        {
            // A LanguagesKnowledge specialist from People reads the walls at Max(Difficulty - 2,
            // 1), so Difficulty 2 or less still needs level 1 and Difficulty 6 needs 4. A pass
            // then checks Wit at 9 + Difficulty / 2, 11 at Difficulty 5: pass gives LootCache,
            // fail HiddenItem. A failed read gives nothing and returns Ok.
            var Charecter = SubEvents.GetSpecialist(GameData.SkillChecks_Obj.LanguagesKnowledge, QuestEventLogic.People, QuestEventLogic.Difficulty);
            if (Charecter.CheckSkill(GameData.SkillChecks_Obj.LanguagesKnowledge, Math.Max(Difficulty - 2, 1)))
            {
                if (Charecter.CheckStat(GameData.StatChecks_Obj.Wit, 9 + Difficulty / 2))
                {
                    LootCache(Quest, Event, Location);
                }
                else
                {
                    HiddenItem(Quest, Event, Location);
                }
            }
            return eEventResult.Ok;
        }
    } // class QuestEventLogic
} // namespace
