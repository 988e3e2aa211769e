/*
 * Holds the game's integer tuning values as static properties of one partial class, finds the
 * directory of the running executable, and turns the values into a byte array or a file. Every
 * property has a private setter, so only code inside CONST can assign it, while any caller can
 * read it. The binary path runs from SerializeToBinFile to SerializeBin(), which creates a
 * GBufferWriter and hands it to SerializeBin(GBufferWriter). That overload writes each value in a
 * fixed sequence between the OnBeforeSerialize and OnAfterSerialize hooks, and the buffer is then
 * copied out. The VersionSafe methods follow the same chain, file to array to writer, through
 * their own writer overload.
 */
using System;
using System.Linq;
using System.IO;
using System.Diagnostics;

namespace LogicEngine
{
    public static partial class CONST
    {
        /// <summary>
        /// Recomputed on every read, with no caching, from the file name of the current process's
        /// main module. The result always ends in a backslash, so callers can append a file name
        /// directly.
        /// </summary>
        public static string SourcePath
        {
            get
            {
                // GetDirectoryName drops the file name, so a main module at C:\Apps\Demo\run.exe
                // yields C:\Apps\Demo, and the appended backslash makes it C:\Apps\Demo\. The
                // separator is a literal backslash rather than Path.DirectorySeparatorChar.
                string path = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\";
                // When the path contains the marker "file:\", the first six characters are cut
                // off, which is exactly that marker's length. For example, file:\C:\Apps\Demo\
                // becomes C:\Apps\Demo\. A path without the marker is returned unchanged.
                if (path.IndexOf("file:\\") > -1) path = path.Substring(6);
                return path;
            }
        }
        /// <summary>
        /// Takes no arguments and returns nothing. As written, its body assigns no property, so
        /// calling it leaves every value as it was.
        /// </summary>
        public static void InitValues()
        {
        }
        /// <summary>
        /// Each tuning value is a plain int auto-property that reads as 0 until assigned.
        /// SerializeBin(GBufferWriter) mirrors this declaration order one-to-one. Adding, removing
        /// or moving a property here therefore needs the same change there, or every later value
        /// lands in the wrong slot for anything reading the bytes back.
        /// </summary>
        public static int SPIRE_START_ENERGY { get; private set; }
        public static int BUILD_COST_PER_LEVEL { get; private set; }
        public static int BUILD_COST_PER_ROOM { get; private set; }
        public static int ROOMS_UPKEEP_INCREMENT { get; private set; }
        public static int CALL_MIN_ENERGY { get; private set; }
        public static int CALL_PER_APPRENTICE { get; private set; }
        public static int CALL_REJECT_PENALTY { get; private set; }
        public static int CALL_MAX_CHANCE { get; private set; }
        public static int CALL_PERCENT_ENERGY { get; private set; }
        public static int CALL_TODAY_PERCENT { get; private set; }
        public static int MAX_LOG_ENTRIES { get; private set; }
        public static int START_BOOKS { get; private set; }
        public static int MAX_BOOKS_IN_SKILL { get; private set; }
        public static int TEACH_BASE_EXP { get; private set; }
        public static int TEACH_LEVEL_DIFF_MULTIPLIER { get; private set; }
        public static int DAMAGE_RANDOMNESS { get; private set; }
        public static int CRITICAL_HIT { get; private set; }
        public static int TREATMENT_INTERVAL { get; private set; }
        public static int SKILL_HEAL { get; private set; }
        public static int BOOK_LITERACY_EXP { get; private set; }
        public static int BOOK_LITERACY_DIVIDER { get; private set; }
        public static int BOOK_EXP { get; private set; }
        public static int BOOK_LITERACY_MULTIPLIER { get; private set; }
        public static int RESEARCH_WORK { get; private set; }
        public static int RESEARCH_WORK_PER_LEVEL { get; private set; }
        public static int RESEARCH_EXPERIMENT_WORK { get; private set; }
        public static int RESEARCH_ENERGY_PER_LEVEL { get; private set; }
        public static int RESEARCH_ENERGY_COST { get; private set; }
        public static int RESEARCH_BASE_EXP { get; private set; }
        public static int RESEARCH_LEVEL_MULTIPLIER { get; private set; }
        public static int EXPERIMENTING_BASE_EXP { get; private set; }
        public static int EXPERIMENTING_LEVEL_MULTIPLIER { get; private set; }
        public static int EXPERIMENTING_OPEN_KNOWLEDGE { get; private set; }
        public static int LEADER_RELATIONSHIP_COEFF { get; private set; }
        public static int DECISION_CHARISMA_COEFF { get; private set; }
        public static int DEFAULT_RISK_CHANCE { get; private set; }
        public static int DECISION_WILLPOWER_COEFF { get; private set; }
        public static int RISKINESS_MULTIPLIER { get; private set; }
        public static int CRAFT_MAX_UNSKILL_CHANCE { get; private set; }
        public static int CRAFT_SKILL_BONUS { get; private set; }
        public static int CRAFT_MIN_CHANCE { get; private set; }
        public static int TRAVEL_SPEED { get; private set; }
        public static int BASIC_EXAM_SUCCESS { get; private set; }
        public static int MIN_SKILL_TO_TEACH { get; private set; }
        public static int MAX_BOOK_SKILL_OVER { get; private set; }
        public static int EVENT_SKIP_CHANCE { get; private set; }
        public static int ESCAPE_CHANCE { get; private set; }
        public static int GATHER_RADIUS { get; private set; }
        public static int MAX_BOOK_KNOWLEDGE_DELTA { get; private set; }
        public static int MAX_BOOK_KNOWLEDGE { get; private set; }
        public static int SPIRE_SCOUTING_BONUS_PER_FLOOR { get; private set; }
        public static int SPIRE_SCOUTING_RADIUS { get; private set; }
        public static int EXPLORE_RADIUS { get; private set; }
        public static int SCOUTING_RADIUS { get; private set; }
        public static int EXPLORATION_BASE { get; private set; }
        public static int EXPLORATION_PER_HUMAN { get; private set; }
        public static int EXPLORATION_NEED { get; private set; }
        public static int EXPLORATION_LOCATION_BONUS { get; private set; }
        public static int MAX_LOCATION_EVENTS { get; private set; }
        public static int FUNDAMENTAL_BASE_EXP { get; private set; }
        public static int FUNDAMENTAL_LEVEL_DIVIDER { get; private set; }
        public static int MAX_STAT { get; private set; }
        public static int STAT_SUCCESS_CHANCE_BASIC { get; private set; }
        public static int STAT_SUCCESS_CHANCE_PER_LEVEL { get; private set; }
        public static int MIN_STAT_SUM { get; private set; }
        public static int MAX_STAT_SUM { get; private set; }
        public static int ENERGY_LIMIT { get; private set; }
        public static int START_MAX_ENERGY { get; private set; }
        public static int RANDOM_MAX_ENERGY { get; private set; }
        public static int MAX_ENERGY_PER_WILLPOWER { get; private set; }
        public static int ENERGY_FOR_SLEEP { get; private set; }
        public static int ENERGY_FOR_SLEEP_HOUR_BONUS { get; private set; }
        public static int ENERGY_LACK_DAMAGE { get; private set; }
        public static int ENERGY_FOR_PRACTICE { get; private set; }
        public static int MIN_MOOD { get; private set; }
        public static int MAX_MOOD { get; private set; }
        public static int MOOD_CHAT_INTERVAL_DROP { get; private set; }
        public static int DEEP_SLEEP_WISH { get; private set; }
        public static int SLEEPY_CONDITION { get; private set; }
        public static int HUNGER_FOR_WORK { get; private set; }
        public static int HUNGER_FOR_HOUR { get; private set; }
        public static int MAX_FOOD { get; private set; }
        public static int MAX_STARVING { get; private set; }
        public static int WILL_EAT { get; private set; }
        public static int STARVING { get; private set; }
        public static int HUNGRY { get; private set; }
        public static int HUNGER_FOR_DAY { get; private set; }
        public static int MAX_SKILL { get; private set; }
        public static int EXP_FOR_EXAM { get; private set; }
        public static int EXP_FOR_LEVEL { get; private set; }
        public static int EXP_ADD_PER_LEVEL { get; private set; }
        public static int EXP_GAIN_MULT_PR { get; private set; }
        public static int EXP_GAIN_MULT_TH { get; private set; }
        public static int EXP_GAIN_LIMIT_PR { get; private set; }
        public static int EXP_GAIN_LIMIT_TH { get; private set; }
        public static int SKILL_SUCCESS_CHANCE_BASIC { get; private set; }
        public static int SKILL_SUCCES_CHANCE_MIN { get; private set; }
        public static int SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL { get; private set; }
        public static int SKILL_SUCCES_CHANCE_PER_THEORY_LVL { get; private set; }
        public static int SKILL_SUCCES_CHANCE_CRAFT_PENALTY { get; private set; }
        public static int INTEREST_PROGRESS_LIMIT { get; private set; }
        public static int THEORY_LEVEL_CAP { get; private set; }
        public static int SKILL_CHECK_EXP_BASE { get; private set; }
        public static int SKILL_CHECK_LEVEL_MULTIPLIER { get; private set; }
        public static int SKILL_FAIL_PENALTY { get; private set; }
        public static int STAMINA_LIMIT { get; private set; }
        public static int BASIC_STAMINA { get; private set; }
        public static int STAMINA_HEALTH_BONUS { get; private set; }
        public static int STAMINA_WILLPOWER_BONUS { get; private set; }
        public static int TIRED_STAMINA_PERCENT { get; private set; }
        public static int STAMINA_FOR_SLEEP_HOUR_BONUS { get; private set; }
        public static int STAMINA_FOR_SLEEP { get; private set; }
        public static int STAMINA_FOR_REST { get; private set; }
        public static int STAMINA_FOR_WORK { get; private set; }
        public static int EXHAUSTED_STAMINA_PERCENT { get; private set; }
        public static int CURSE_MULT { get; private set; }
        public static int RANDOM_PERKS { get; private set; }
        public static int HEALTH_CAP { get; private set; }
        public static int ORIGIN_BIOME_RADIUS { get; private set; }
        public static int NORMAL_PAIN_TASTE { get; private set; }
        public static int NORMAL_STOMACH_SENSITIVITY { get; private set; }
        public static int MIN_EFFICIENCY { get; private set; }
        public static int MAX_SLEEP_TIME_BONUS { get; private set; }
        public static int CARRY_CAPACITY { get; private set; }
        public static int CARRY_PER_HEALTH { get; private set; }
        public static int IDLE_PRIORITY { get; private set; }
        public static int PERK_UNCOVER_CHANCE { get; private set; }
        public static int DANGER_COEFF { get; private set; }
        public static int MIN_PERSONALITY_TRAITS { get; private set; }
        public static int MAX_PERSONALITY_TRAITS { get; private set; }
        public static int HP_MULT { get; private set; }
        public static int DEFAULT_DANGER_LEVEL { get; private set; }
        public static int HOURS_IN_DAY { get; private set; }
        public static int DAYS_IN_YEAR { get; private set; }
        public static int STARTING_APPRENTICES { get; private set; }
        public static int KNOWLEDGE_BONUS_PROGRESS { get; private set; }
        /// <summary>
        /// START_HOUR is declared last and written last. A new value appended after it leaves the
        /// position of every existing value in the byte stream unchanged, whereas one inserted
        /// earlier shifts all values that follow.
        /// </summary>
        public static int START_HOUR { get; private set; }
        /// <summary>
        /// File.WriteAllBytes creates fileName if absent and overwrites it if present. The whole
        /// byte array is built in memory before the call, so a throw during serialization leaves
        /// any existing file untouched.
        /// </summary>
        public static void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        /// <summary>
        /// Returns a new array on each call, holding the values as they stand at that moment. Later
        /// changes to the properties do not alter an array already returned.
        /// </summary>
        public static byte[] SerializeBin()
        {
            // The writer is disposed when the block exits. ToArray still sees the full contents
            // because the return expression is evaluated inside the using scope, before disposal.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        /// <summary>
        /// Writes the values straight into the supplied writer without creating, flushing or
        /// disposing it. A caller can therefore place them after its own data in a larger buffer
        /// and keeps ownership of the writer. Reading them back needs the same number of reads in
        /// the same order.
        /// </summary>
        public static void SerializeBin(GBufferWriter bw)
        {
            // The null-conditional invoke skips the hook when no handler is attached. Handlers run
            // before any value is written, so a handler that assigns properties changes what ends
            // up in the output.
            OnBeforeSerialize?.Invoke();
            // One Write per property, in declaration order. The stream carries no names, counts or
            // markers, so position alone identifies each value. SPIRE_START_ENERGY is always the
            // first value and START_HOUR the last.
            bw.Write(SPIRE_START_ENERGY);
            bw.Write(BUILD_COST_PER_LEVEL);
            bw.Write(BUILD_COST_PER_ROOM);
            bw.Write(ROOMS_UPKEEP_INCREMENT);
            bw.Write(CALL_MIN_ENERGY);
            bw.Write(CALL_PER_APPRENTICE);
            bw.Write(CALL_REJECT_PENALTY);
            bw.Write(CALL_MAX_CHANCE);
            bw.Write(CALL_PERCENT_ENERGY);
            bw.Write(CALL_TODAY_PERCENT);
            bw.Write(MAX_LOG_ENTRIES);
            bw.Write(START_BOOKS);
            bw.Write(MAX_BOOKS_IN_SKILL);
            bw.Write(TEACH_BASE_EXP);
            bw.Write(TEACH_LEVEL_DIFF_MULTIPLIER);
            bw.Write(DAMAGE_RANDOMNESS);
            bw.Write(CRITICAL_HIT);
            bw.Write(TREATMENT_INTERVAL);
            bw.Write(SKILL_HEAL);
            bw.Write(BOOK_LITERACY_EXP);
            bw.Write(BOOK_LITERACY_DIVIDER);
            bw.Write(BOOK_EXP);
            bw.Write(BOOK_LITERACY_MULTIPLIER);
            bw.Write(RESEARCH_WORK);
            bw.Write(RESEARCH_WORK_PER_LEVEL);
            bw.Write(RESEARCH_EXPERIMENT_WORK);
            bw.Write(RESEARCH_ENERGY_PER_LEVEL);
            bw.Write(RESEARCH_ENERGY_COST);
            bw.Write(RESEARCH_BASE_EXP);
            bw.Write(RESEARCH_LEVEL_MULTIPLIER);
            bw.Write(EXPERIMENTING_BASE_EXP);
            bw.Write(EXPERIMENTING_LEVEL_MULTIPLIER);
            bw.Write(EXPERIMENTING_OPEN_KNOWLEDGE);
            bw.Write(LEADER_RELATIONSHIP_COEFF);
            bw.Write(DECISION_CHARISMA_COEFF);
            bw.Write(DEFAULT_RISK_CHANCE);
            bw.Write(DECISION_WILLPOWER_COEFF);
            bw.Write(RISKINESS_MULTIPLIER);
            bw.Write(CRAFT_MAX_UNSKILL_CHANCE);
            bw.Write(CRAFT_SKILL_BONUS);
            bw.Write(CRAFT_MIN_CHANCE);
            bw.Write(TRAVEL_SPEED);
            bw.Write(BASIC_EXAM_SUCCESS);
            bw.Write(MIN_SKILL_TO_TEACH);
            bw.Write(MAX_BOOK_SKILL_OVER);
            bw.Write(EVENT_SKIP_CHANCE);
            bw.Write(ESCAPE_CHANCE);
            bw.Write(GATHER_RADIUS);
            bw.Write(MAX_BOOK_KNOWLEDGE_DELTA);
            bw.Write(MAX_BOOK_KNOWLEDGE);
            bw.Write(SPIRE_SCOUTING_BONUS_PER_FLOOR);
            bw.Write(SPIRE_SCOUTING_RADIUS);
            bw.Write(EXPLORE_RADIUS);
            bw.Write(SCOUTING_RADIUS);
            bw.Write(EXPLORATION_BASE);
            bw.Write(EXPLORATION_PER_HUMAN);
            bw.Write(EXPLORATION_NEED);
            bw.Write(EXPLORATION_LOCATION_BONUS);
            bw.Write(MAX_LOCATION_EVENTS);
            bw.Write(FUNDAMENTAL_BASE_EXP);
            bw.Write(FUNDAMENTAL_LEVEL_DIVIDER);
            // Position dependence in practice: dropping the MAX_STAT write would move
            // STAT_SUCCESS_CHANCE_BASIC, and every value after it, one slot earlier. A reader
            // expecting the full sequence would then assign each of those values to the wrong
            // property and run out of data at the end.
            bw.Write(MAX_STAT);
            bw.Write(STAT_SUCCESS_CHANCE_BASIC);
            bw.Write(STAT_SUCCESS_CHANCE_PER_LEVEL);
            bw.Write(MIN_STAT_SUM);
            bw.Write(MAX_STAT_SUM);
            bw.Write(ENERGY_LIMIT);
            bw.Write(START_MAX_ENERGY);
            bw.Write(RANDOM_MAX_ENERGY);
            bw.Write(MAX_ENERGY_PER_WILLPOWER);
            bw.Write(ENERGY_FOR_SLEEP);
            bw.Write(ENERGY_FOR_SLEEP_HOUR_BONUS);
            bw.Write(ENERGY_LACK_DAMAGE);
            bw.Write(ENERGY_FOR_PRACTICE);
            bw.Write(MIN_MOOD);
            bw.Write(MAX_MOOD);
            bw.Write(MOOD_CHAT_INTERVAL_DROP);
            bw.Write(DEEP_SLEEP_WISH);
            bw.Write(SLEEPY_CONDITION);
            bw.Write(HUNGER_FOR_WORK);
            bw.Write(HUNGER_FOR_HOUR);
            bw.Write(MAX_FOOD);
            bw.Write(MAX_STARVING);
            bw.Write(WILL_EAT);
            bw.Write(STARVING);
            bw.Write(HUNGRY);
            bw.Write(HUNGER_FOR_DAY);
            // MAX_SKILL and the EXP_ and SKILL_ values that follow sit in the middle of the
            // sequence. Their positions depend on every write above them staying in place.
            bw.Write(MAX_SKILL);
            bw.Write(EXP_FOR_EXAM);
            bw.Write(EXP_FOR_LEVEL);
            bw.Write(EXP_ADD_PER_LEVEL);
            bw.Write(EXP_GAIN_MULT_PR);
            bw.Write(EXP_GAIN_MULT_TH);
            bw.Write(EXP_GAIN_LIMIT_PR);
            bw.Write(EXP_GAIN_LIMIT_TH);
            bw.Write(SKILL_SUCCESS_CHANCE_BASIC);
            bw.Write(SKILL_SUCCES_CHANCE_MIN);
            bw.Write(SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL);
            bw.Write(SKILL_SUCCES_CHANCE_PER_THEORY_LVL);
            bw.Write(SKILL_SUCCES_CHANCE_CRAFT_PENALTY);
            bw.Write(INTEREST_PROGRESS_LIMIT);
            bw.Write(THEORY_LEVEL_CAP);
            bw.Write(SKILL_CHECK_EXP_BASE);
            bw.Write(SKILL_CHECK_LEVEL_MULTIPLIER);
            bw.Write(SKILL_FAIL_PENALTY);
            bw.Write(STAMINA_LIMIT);
            bw.Write(BASIC_STAMINA);
            bw.Write(STAMINA_HEALTH_BONUS);
            bw.Write(STAMINA_WILLPOWER_BONUS);
            bw.Write(TIRED_STAMINA_PERCENT);
            bw.Write(STAMINA_FOR_SLEEP_HOUR_BONUS);
            bw.Write(STAMINA_FOR_SLEEP);
            bw.Write(STAMINA_FOR_REST);
            bw.Write(STAMINA_FOR_WORK);
            bw.Write(EXHAUSTED_STAMINA_PERCENT);
            bw.Write(CURSE_MULT);
            bw.Write(RANDOM_PERKS);
            bw.Write(HEALTH_CAP);
            bw.Write(ORIGIN_BIOME_RADIUS);
            bw.Write(NORMAL_PAIN_TASTE);
            bw.Write(NORMAL_STOMACH_SENSITIVITY);
            bw.Write(MIN_EFFICIENCY);
            bw.Write(MAX_SLEEP_TIME_BONUS);
            bw.Write(CARRY_CAPACITY);
            bw.Write(CARRY_PER_HEALTH);
            bw.Write(IDLE_PRIORITY);
            bw.Write(PERK_UNCOVER_CHANCE);
            bw.Write(DANGER_COEFF);
            bw.Write(MIN_PERSONALITY_TRAITS);
            bw.Write(MAX_PERSONALITY_TRAITS);
            bw.Write(HP_MULT);
            bw.Write(DEFAULT_DANGER_LEVEL);
            // HOURS_IN_DAY and DAYS_IN_YEAR are written like any other int. Nothing here checks
            // for zero or negative values, so whatever is stored is written as is.
            bw.Write(HOURS_IN_DAY);
            bw.Write(DAYS_IN_YEAR);
            bw.Write(STARTING_APPRENTICES);
            bw.Write(KNOWLEDGE_BONUS_PROGRESS);
            // START_HOUR is the final write, and the hook after it is the only step left.
            bw.Write(START_HOUR);
            // Runs only after every write has returned. If a Write throws, OnAfterSerialize is
            // skipped, so work begun in an OnBeforeSerialize handler cannot rely on this hook to
            // be undone.
            OnAfterSerialize?.Invoke();
        }
        /// <summary>
        /// Creates or overwrites the file exactly as SerializeToBinFile does. The bytes come from
        /// the VersionSafe chain instead of the plain positional one.
        /// </summary>
        public static void SerializeToBinFileVersionSafe(string fileName)
        {
            // The byte array is produced in full before File.WriteAllBytes is called. An exception
            // while building it leaves any existing file as it was.
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public static byte[] SerializeBinVersionSafe()
        {
            // Mirrors SerializeBin(): the writer is created, filled by the
            // SerializeBinVersionSafe(GBufferWriter) overload and copied out with ToArray. It is
            // disposed on leaving the block.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                // ToArray is evaluated before disposal, so the returned array holds everything the
                // overload wrote.
                return bw.ToArray();
            }
        }
    }
}
