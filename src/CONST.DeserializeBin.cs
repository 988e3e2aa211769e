/*
 * Loads the CONST game-tuning integers from binary data and saves them back out. There are two
 * load formats. The plain format is a fixed sequence of Int32 values read straight into the static
 * fields. The version-safe format is a count followed by tagged field records, each dispatched
 * through the ReadField table by id or by name. Loading from a file path wraps the bytes in a
 * GBufferReader and passes it to the reader overloads, and every path fires OnBeforeDeserialize
 * and OnAfterDeserialize around the reads. Saving can first size a ProgressCalc from the current
 * field values, then hands the work to a FileStringSaver.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    public static partial class CONST
    {
        /// <summary>
        /// Loads the plain fixed-order format from a path. If the file does not exist, nothing is
        /// read, no error is raised, and every field keeps its current value.
        /// </summary>
        public static void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                DeserializeBin(data);
            }

        }
        /// <summary>
        /// Wraps the byte array in a GBufferReader for the duration of the read, and the using
        /// block disposes the reader once all fields are consumed.
        /// </summary>
        public static void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                DeserializeBin(br);
            }

        }
        /// <summary>
        /// Reads one Int32 per field in a fixed order with no tags or count, so the byte layout
        /// must match the writer's field order exactly. If a field is inserted, removed or
        /// reordered on either side, every later field silently receives its neighbour's value.
        /// OnBeforeDeserialize fires once before the first read and OnAfterDeserialize fires once
        /// after the last, and each is skipped when no handler is attached.
        /// </summary>
        public static void DeserializeBin(GBufferReader br)
        {
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();
            	SPIRE_START_ENERGY = br.ReadInt32();
	BUILD_COST_PER_LEVEL = br.ReadInt32();
	BUILD_COST_PER_ROOM = br.ReadInt32();
	ROOMS_UPKEEP_INCREMENT = br.ReadInt32();
	CALL_MIN_ENERGY = br.ReadInt32();
	CALL_PER_APPRENTICE = br.ReadInt32();
	CALL_REJECT_PENALTY = br.ReadInt32();
	CALL_MAX_CHANCE = br.ReadInt32();
	CALL_PERCENT_ENERGY = br.ReadInt32();
	CALL_TODAY_PERCENT = br.ReadInt32();
	MAX_LOG_ENTRIES = br.ReadInt32();
	START_BOOKS = br.ReadInt32();
	MAX_BOOKS_IN_SKILL = br.ReadInt32();
	TEACH_BASE_EXP = br.ReadInt32();
	TEACH_LEVEL_DIFF_MULTIPLIER = br.ReadInt32();
	DAMAGE_RANDOMNESS = br.ReadInt32();
	CRITICAL_HIT = br.ReadInt32();
	TREATMENT_INTERVAL = br.ReadInt32();
	SKILL_HEAL = br.ReadInt32();
	BOOK_LITERACY_EXP = br.ReadInt32();
	BOOK_LITERACY_DIVIDER = br.ReadInt32();
	BOOK_EXP = br.ReadInt32();
	BOOK_LITERACY_MULTIPLIER = br.ReadInt32();
	RESEARCH_WORK = br.ReadInt32();
	RESEARCH_WORK_PER_LEVEL = br.ReadInt32();
	RESEARCH_EXPERIMENT_WORK = br.ReadInt32();
	RESEARCH_ENERGY_PER_LEVEL = br.ReadInt32();
	RESEARCH_ENERGY_COST = br.ReadInt32();
	RESEARCH_BASE_EXP = br.ReadInt32();
	RESEARCH_LEVEL_MULTIPLIER = br.ReadInt32();
	EXPERIMENTING_BASE_EXP = br.ReadInt32();
	EXPERIMENTING_LEVEL_MULTIPLIER = br.ReadInt32();
	EXPERIMENTING_OPEN_KNOWLEDGE = br.ReadInt32();
	LEADER_RELATIONSHIP_COEFF = br.ReadInt32();
	DECISION_CHARISMA_COEFF = br.ReadInt32();
	DEFAULT_RISK_CHANCE = br.ReadInt32();
	DECISION_WILLPOWER_COEFF = br.ReadInt32();
	RISKINESS_MULTIPLIER = br.ReadInt32();
	CRAFT_MAX_UNSKILL_CHANCE = br.ReadInt32();
	CRAFT_SKILL_BONUS = br.ReadInt32();
	CRAFT_MIN_CHANCE = br.ReadInt32();
	TRAVEL_SPEED = br.ReadInt32();
	BASIC_EXAM_SUCCESS = br.ReadInt32();
	MIN_SKILL_TO_TEACH = br.ReadInt32();
	MAX_BOOK_SKILL_OVER = br.ReadInt32();
	EVENT_SKIP_CHANCE = br.ReadInt32();
	ESCAPE_CHANCE = br.ReadInt32();
	GATHER_RADIUS = br.ReadInt32();
	MAX_BOOK_KNOWLEDGE_DELTA = br.ReadInt32();
	MAX_BOOK_KNOWLEDGE = br.ReadInt32();
	SPIRE_SCOUTING_BONUS_PER_FLOOR = br.ReadInt32();
	SPIRE_SCOUTING_RADIUS = br.ReadInt32();
	EXPLORE_RADIUS = br.ReadInt32();
	SCOUTING_RADIUS = br.ReadInt32();
	EXPLORATION_BASE = br.ReadInt32();
	EXPLORATION_PER_HUMAN = br.ReadInt32();
	EXPLORATION_NEED = br.ReadInt32();
	EXPLORATION_LOCATION_BONUS = br.ReadInt32();
	MAX_LOCATION_EVENTS = br.ReadInt32();
	FUNDAMENTAL_BASE_EXP = br.ReadInt32();
	FUNDAMENTAL_LEVEL_DIVIDER = br.ReadInt32();
	MAX_STAT = br.ReadInt32();
	STAT_SUCCESS_CHANCE_BASIC = br.ReadInt32();
	STAT_SUCCESS_CHANCE_PER_LEVEL = br.ReadInt32();
	MIN_STAT_SUM = br.ReadInt32();
	MAX_STAT_SUM = br.ReadInt32();
	ENERGY_LIMIT = br.ReadInt32();
	START_MAX_ENERGY = br.ReadInt32();
	RANDOM_MAX_ENERGY = br.ReadInt32();
	MAX_ENERGY_PER_WILLPOWER = br.ReadInt32();
	ENERGY_FOR_SLEEP = br.ReadInt32();
	ENERGY_FOR_SLEEP_HOUR_BONUS = br.ReadInt32();
	ENERGY_LACK_DAMAGE = br.ReadInt32();
	ENERGY_FOR_PRACTICE = br.ReadInt32();
	MIN_MOOD = br.ReadInt32();
	MAX_MOOD = br.ReadInt32();
	MOOD_CHAT_INTERVAL_DROP = br.ReadInt32();
	DEEP_SLEEP_WISH = br.ReadInt32();
	SLEEPY_CONDITION = br.ReadInt32();
	HUNGER_FOR_WORK = br.ReadInt32();
	HUNGER_FOR_HOUR = br.ReadInt32();
	MAX_FOOD = br.ReadInt32();
	MAX_STARVING = br.ReadInt32();
	WILL_EAT = br.ReadInt32();
	STARVING = br.ReadInt32();
	HUNGRY = br.ReadInt32();
	HUNGER_FOR_DAY = br.ReadInt32();
	MAX_SKILL = br.ReadInt32();
	EXP_FOR_EXAM = br.ReadInt32();
	EXP_FOR_LEVEL = br.ReadInt32();
	EXP_ADD_PER_LEVEL = br.ReadInt32();
	EXP_GAIN_MULT_PR = br.ReadInt32();
	EXP_GAIN_MULT_TH = br.ReadInt32();
	EXP_GAIN_LIMIT_PR = br.ReadInt32();
	EXP_GAIN_LIMIT_TH = br.ReadInt32();
	SKILL_SUCCESS_CHANCE_BASIC = br.ReadInt32();
	SKILL_SUCCES_CHANCE_MIN = br.ReadInt32();
	SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL = br.ReadInt32();
	SKILL_SUCCES_CHANCE_PER_THEORY_LVL = br.ReadInt32();
	SKILL_SUCCES_CHANCE_CRAFT_PENALTY = br.ReadInt32();
	INTEREST_PROGRESS_LIMIT = br.ReadInt32();
	THEORY_LEVEL_CAP = br.ReadInt32();
	SKILL_CHECK_EXP_BASE = br.ReadInt32();
	SKILL_CHECK_LEVEL_MULTIPLIER = br.ReadInt32();
	SKILL_FAIL_PENALTY = br.ReadInt32();
	STAMINA_LIMIT = br.ReadInt32();
	BASIC_STAMINA = br.ReadInt32();
	STAMINA_HEALTH_BONUS = br.ReadInt32();
	STAMINA_WILLPOWER_BONUS = br.ReadInt32();
	TIRED_STAMINA_PERCENT = br.ReadInt32();
	STAMINA_FOR_SLEEP_HOUR_BONUS = br.ReadInt32();
	STAMINA_FOR_SLEEP = br.ReadInt32();
	STAMINA_FOR_REST = br.ReadInt32();
	STAMINA_FOR_WORK = br.ReadInt32();
	EXHAUSTED_STAMINA_PERCENT = br.ReadInt32();
	CURSE_MULT = br.ReadInt32();
	RANDOM_PERKS = br.ReadInt32();
	HEALTH_CAP = br.ReadInt32();
	ORIGIN_BIOME_RADIUS = br.ReadInt32();
	NORMAL_PAIN_TASTE = br.ReadInt32();
	NORMAL_STOMACH_SENSITIVITY = br.ReadInt32();
	MIN_EFFICIENCY = br.ReadInt32();
	MAX_SLEEP_TIME_BONUS = br.ReadInt32();
	CARRY_CAPACITY = br.ReadInt32();
	CARRY_PER_HEALTH = br.ReadInt32();
	IDLE_PRIORITY = br.ReadInt32();
	PERK_UNCOVER_CHANCE = br.ReadInt32();
	DANGER_COEFF = br.ReadInt32();
	MIN_PERSONALITY_TRAITS = br.ReadInt32();
	MAX_PERSONALITY_TRAITS = br.ReadInt32();
	HP_MULT = br.ReadInt32();
	DEFAULT_DANGER_LEVEL = br.ReadInt32();
	HOURS_IN_DAY = br.ReadInt32();
	DAYS_IN_YEAR = br.ReadInt32();
	STARTING_APPRENTICES = br.ReadInt32();
	KNOWLEDGE_BONUS_PROGRESS = br.ReadInt32();
	START_HOUR = br.ReadInt32();
		// This runs only if every read above completed, so a read that throws leaves the earlier
		// fields already overwritten and the after-hook unfired.
		if (OnAfterDeserialize != null) OnAfterDeserialize();
        }
        /// <summary>
        /// Reads the tagged format: a leading Int32 record count, then that many field records.
        /// Because each record names its own field, records may arrive in any order, and fields
        /// absent from the data keep their current values. With a count of zero, no records are
        /// read and neither hook fires.
        /// </summary>
        public static void DeserializeBinVersionSafe(GBufferReader br)
        {
            int cnt = br.ReadInt32();
            for (int i = 0; i < cnt; i++)
            {
                DeserializeFieldVersionSafe(br);
            }
        }
        /// <summary>
        /// Handles one record laid out as id string, name string, end position Int32, then the
        /// payload. Lookup tries the id first, then falls back to the name. If neither key is in
        /// ReadField, the reader jumps to endPos and the payload is skipped. The before and after
        /// hooks fire for each record here, so a file with N records raises each hook N times.
        /// </summary>
        private static void DeserializeFieldVersionSafe(GBufferReader br)
        {
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            // endPos is the reader position just past this record's payload. It is used only in
            // the skip branch; when a ReadField entry matches, the position is wherever that
            // entry's read leaves it.
            int endPos = br.ReadInt32();
            if (ReadField.ContainsKey(hashID))
            {
                ReadField[hashID](br);
            }
            else
            {

                // A miss on the id is logged as an error even when the name lookup that follows
                // succeeds, so a successful load can still leave entries in Error.
                Error.AddError("DeserializeBinVersionSafe: HashID CONST." + hashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName))
                {
                    ReadField[hashName](br);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName CONST." + hashName + " not found. Goto next field.");
                    // Moving straight to endPos keeps the next record aligned without having to
                    // understand the unknown payload. For example, a record whose payload starts
                    // at 40 with endPos 52 leaves the reader at 52, ready for the next id string.
                    br.Position = endPos;
                }
            }
            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }

        /// <summary>
        /// The version-safe counterpart of DeserializeFromBinFile, and likewise a missing file is a
        /// silent no-op.
        /// </summary>
        public static void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                DeserializeBinVersionSafe(data);
            }

        }
        /// <summary>
        /// Owns and disposes the reader around DeserializeBinVersionSafe(GBufferReader), mirroring
        /// DeserializeBin(byte[]).
        /// </summary>
        public static void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                DeserializeBinVersionSafe(br);
            }

        }

        /// <summary>
        /// Adds to the progress maximum rather than resetting it: one unit before the fields, one
        /// for each field whose current value is nonzero, and one after. For example, if only
        /// SPIRE_START_ENERGY, MAX_STAT and HOURS_IN_DAY are nonzero, MaxValue grows by 5. Fields
        /// equal to zero add nothing, so the total tracks the current values and not the number of
        /// fields.
        /// </summary>
        private static void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++; 
	if (SPIRE_START_ENERGY != 0) pc.IncMax(1);
	if (BUILD_COST_PER_LEVEL != 0) pc.IncMax(1);
	if (BUILD_COST_PER_ROOM != 0) pc.IncMax(1);
	if (ROOMS_UPKEEP_INCREMENT != 0) pc.IncMax(1);
	if (CALL_MIN_ENERGY != 0) pc.IncMax(1);
	if (CALL_PER_APPRENTICE != 0) pc.IncMax(1);
	if (CALL_REJECT_PENALTY != 0) pc.IncMax(1);
	if (CALL_MAX_CHANCE != 0) pc.IncMax(1);
	if (CALL_PERCENT_ENERGY != 0) pc.IncMax(1);
	if (CALL_TODAY_PERCENT != 0) pc.IncMax(1);
	if (MAX_LOG_ENTRIES != 0) pc.IncMax(1);
	if (START_BOOKS != 0) pc.IncMax(1);
	if (MAX_BOOKS_IN_SKILL != 0) pc.IncMax(1);
	if (TEACH_BASE_EXP != 0) pc.IncMax(1);
	if (TEACH_LEVEL_DIFF_MULTIPLIER != 0) pc.IncMax(1);
	if (DAMAGE_RANDOMNESS != 0) pc.IncMax(1);
	if (CRITICAL_HIT != 0) pc.IncMax(1);
	if (TREATMENT_INTERVAL != 0) pc.IncMax(1);
	if (SKILL_HEAL != 0) pc.IncMax(1);
	if (BOOK_LITERACY_EXP != 0) pc.IncMax(1);
	if (BOOK_LITERACY_DIVIDER != 0) pc.IncMax(1);
	if (BOOK_EXP != 0) pc.IncMax(1);
	if (BOOK_LITERACY_MULTIPLIER != 0) pc.IncMax(1);
	if (RESEARCH_WORK != 0) pc.IncMax(1);
	if (RESEARCH_WORK_PER_LEVEL != 0) pc.IncMax(1);
	if (RESEARCH_EXPERIMENT_WORK != 0) pc.IncMax(1);
	if (RESEARCH_ENERGY_PER_LEVEL != 0) pc.IncMax(1);
	if (RESEARCH_ENERGY_COST != 0) pc.IncMax(1);
	if (RESEARCH_BASE_EXP != 0) pc.IncMax(1);
	if (RESEARCH_LEVEL_MULTIPLIER != 0) pc.IncMax(1);
	if (EXPERIMENTING_BASE_EXP != 0) pc.IncMax(1);
	if (EXPERIMENTING_LEVEL_MULTIPLIER != 0) pc.IncMax(1);
	if (EXPERIMENTING_OPEN_KNOWLEDGE != 0) pc.IncMax(1);
	if (LEADER_RELATIONSHIP_COEFF != 0) pc.IncMax(1);
	if (DECISION_CHARISMA_COEFF != 0) pc.IncMax(1);
	if (DEFAULT_RISK_CHANCE != 0) pc.IncMax(1);
	if (DECISION_WILLPOWER_COEFF != 0) pc.IncMax(1);
	if (RISKINESS_MULTIPLIER != 0) pc.IncMax(1);
	if (CRAFT_MAX_UNSKILL_CHANCE != 0) pc.IncMax(1);
	if (CRAFT_SKILL_BONUS != 0) pc.IncMax(1);
	if (CRAFT_MIN_CHANCE != 0) pc.IncMax(1);
	if (TRAVEL_SPEED != 0) pc.IncMax(1);
	if (BASIC_EXAM_SUCCESS != 0) pc.IncMax(1);
	if (MIN_SKILL_TO_TEACH != 0) pc.IncMax(1);
	if (MAX_BOOK_SKILL_OVER != 0) pc.IncMax(1);
	if (EVENT_SKIP_CHANCE != 0) pc.IncMax(1);
	if (ESCAPE_CHANCE != 0) pc.IncMax(1);
	if (GATHER_RADIUS != 0) pc.IncMax(1);
	if (MAX_BOOK_KNOWLEDGE_DELTA != 0) pc.IncMax(1);
	if (MAX_BOOK_KNOWLEDGE != 0) pc.IncMax(1);
	if (SPIRE_SCOUTING_BONUS_PER_FLOOR != 0) pc.IncMax(1);
	if (SPIRE_SCOUTING_RADIUS != 0) pc.IncMax(1);
	if (EXPLORE_RADIUS != 0) pc.IncMax(1);
	if (SCOUTING_RADIUS != 0) pc.IncMax(1);
	if (EXPLORATION_BASE != 0) pc.IncMax(1);
	if (EXPLORATION_PER_HUMAN != 0) pc.IncMax(1);
	if (EXPLORATION_NEED != 0) pc.IncMax(1);
	if (EXPLORATION_LOCATION_BONUS != 0) pc.IncMax(1);
	if (MAX_LOCATION_EVENTS != 0) pc.IncMax(1);
	if (FUNDAMENTAL_BASE_EXP != 0) pc.IncMax(1);
	if (FUNDAMENTAL_LEVEL_DIVIDER != 0) pc.IncMax(1);
	if (MAX_STAT != 0) pc.IncMax(1);
	if (STAT_SUCCESS_CHANCE_BASIC != 0) pc.IncMax(1);
	if (STAT_SUCCESS_CHANCE_PER_LEVEL != 0) pc.IncMax(1);
	if (MIN_STAT_SUM != 0) pc.IncMax(1);
	if (MAX_STAT_SUM != 0) pc.IncMax(1);
	if (ENERGY_LIMIT != 0) pc.IncMax(1);
	if (START_MAX_ENERGY != 0) pc.IncMax(1);
	if (RANDOM_MAX_ENERGY != 0) pc.IncMax(1);
	if (MAX_ENERGY_PER_WILLPOWER != 0) pc.IncMax(1);
	if (ENERGY_FOR_SLEEP != 0) pc.IncMax(1);
	if (ENERGY_FOR_SLEEP_HOUR_BONUS != 0) pc.IncMax(1);
	if (ENERGY_LACK_DAMAGE != 0) pc.IncMax(1);
	if (ENERGY_FOR_PRACTICE != 0) pc.IncMax(1);
	if (MIN_MOOD != 0) pc.IncMax(1);
	if (MAX_MOOD != 0) pc.IncMax(1);
	if (MOOD_CHAT_INTERVAL_DROP != 0) pc.IncMax(1);
	if (DEEP_SLEEP_WISH != 0) pc.IncMax(1);
	if (SLEEPY_CONDITION != 0) pc.IncMax(1);
	if (HUNGER_FOR_WORK != 0) pc.IncMax(1);
	if (HUNGER_FOR_HOUR != 0) pc.IncMax(1);
	if (MAX_FOOD != 0) pc.IncMax(1);
	if (MAX_STARVING != 0) pc.IncMax(1);
	if (WILL_EAT != 0) pc.IncMax(1);
	if (STARVING != 0) pc.IncMax(1);
	if (HUNGRY != 0) pc.IncMax(1);
	if (HUNGER_FOR_DAY != 0) pc.IncMax(1);
	if (MAX_SKILL != 0) pc.IncMax(1);
	if (EXP_FOR_EXAM != 0) pc.IncMax(1);
	if (EXP_FOR_LEVEL != 0) pc.IncMax(1);
	if (EXP_ADD_PER_LEVEL != 0) pc.IncMax(1);
	if (EXP_GAIN_MULT_PR != 0) pc.IncMax(1);
	if (EXP_GAIN_MULT_TH != 0) pc.IncMax(1);
	if (EXP_GAIN_LIMIT_PR != 0) pc.IncMax(1);
	if (EXP_GAIN_LIMIT_TH != 0) pc.IncMax(1);
	if (SKILL_SUCCESS_CHANCE_BASIC != 0) pc.IncMax(1);
	if (SKILL_SUCCES_CHANCE_MIN != 0) pc.IncMax(1);
	if (SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL != 0) pc.IncMax(1);
	if (SKILL_SUCCES_CHANCE_PER_THEORY_LVL != 0) pc.IncMax(1);
	if (SKILL_SUCCES_CHANCE_CRAFT_PENALTY != 0) pc.IncMax(1);
	if (INTEREST_PROGRESS_LIMIT != 0) pc.IncMax(1);
	if (THEORY_LEVEL_CAP != 0) pc.IncMax(1);
	if (SKILL_CHECK_EXP_BASE != 0) pc.IncMax(1);
	if (SKILL_CHECK_LEVEL_MULTIPLIER != 0) pc.IncMax(1);
	if (SKILL_FAIL_PENALTY != 0) pc.IncMax(1);
	if (STAMINA_LIMIT != 0) pc.IncMax(1);
	if (BASIC_STAMINA != 0) pc.IncMax(1);
	if (STAMINA_HEALTH_BONUS != 0) pc.IncMax(1);
	if (STAMINA_WILLPOWER_BONUS != 0) pc.IncMax(1);
	if (TIRED_STAMINA_PERCENT != 0) pc.IncMax(1);
	if (STAMINA_FOR_SLEEP_HOUR_BONUS != 0) pc.IncMax(1);
	if (STAMINA_FOR_SLEEP != 0) pc.IncMax(1);
	if (STAMINA_FOR_REST != 0) pc.IncMax(1);
	if (STAMINA_FOR_WORK != 0) pc.IncMax(1);
	if (EXHAUSTED_STAMINA_PERCENT != 0) pc.IncMax(1);
	if (CURSE_MULT != 0) pc.IncMax(1);
	if (RANDOM_PERKS != 0) pc.IncMax(1);
	if (HEALTH_CAP != 0) pc.IncMax(1);
	if (ORIGIN_BIOME_RADIUS != 0) pc.IncMax(1);
	if (NORMAL_PAIN_TASTE != 0) pc.IncMax(1);
	if (NORMAL_STOMACH_SENSITIVITY != 0) pc.IncMax(1);
	if (MIN_EFFICIENCY != 0) pc.IncMax(1);
	if (MAX_SLEEP_TIME_BONUS != 0) pc.IncMax(1);
	if (CARRY_CAPACITY != 0) pc.IncMax(1);
	if (CARRY_PER_HEALTH != 0) pc.IncMax(1);
	if (IDLE_PRIORITY != 0) pc.IncMax(1);
	if (PERK_UNCOVER_CHANCE != 0) pc.IncMax(1);
	if (DANGER_COEFF != 0) pc.IncMax(1);
	if (MIN_PERSONALITY_TRAITS != 0) pc.IncMax(1);
	if (MAX_PERSONALITY_TRAITS != 0) pc.IncMax(1);
	if (HP_MULT != 0) pc.IncMax(1);
	if (DEFAULT_DANGER_LEVEL != 0) pc.IncMax(1);
	if (HOURS_IN_DAY != 0) pc.IncMax(1);
	if (DAYS_IN_YEAR != 0) pc.IncMax(1);
	if (STARTING_APPRENTICES != 0) pc.IncMax(1);
	if (KNOWLEDGE_BONUS_PROGRESS != 0) pc.IncMax(1);
	if (START_HOUR != 0) pc.IncMax(1);
	// This closing increment pairs with the one at the start, so even when every field is zero the
	// maximum still grows by 2.
	pc.MaxValue++;
        }

        /// <summary>
        /// Sizing happens only when a ProgressCalc is supplied; with null, CalcMaxSize is skipped
        /// and null is passed on to the saver. The saver is filled and its bytes are taken with
        /// ToArray inside the using block, before disposal. The file is then written in one call
        /// afterwards, so it is not touched until the whole serialization has finished without
        /// throwing.
        /// </summary>
        public static void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            byte[] b = null;
            using (FileStringSaver saver = new FileStringSaver(prg))
            {
                // The name and id strings passed here are fixed literals, and the same pair is
                // used by SaveStr.
                Save(saver, "CONST", "3B026DFE758E2DD8");
                b = saver.ToArray();
            }
            // WriteAllBytes creates the file or overwrites it completely with the array produced
            // by the saver.
            File.WriteAllBytes(fileName, b);
        }

        /// <summary>
        /// Unlike Save, this method never writes bytes itself. The saver is constructed with
        /// fileName and receives the same name and id pair, and nothing here collects an array or
        /// calls File.
        /// </summary>
        public static void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            using (FileStringSaver saver = new FileStringSaver(fileName, prg))
            {
                Save(saver, "CONST", "3B026DFE758E2DD8");
            }

        }
    }
}
