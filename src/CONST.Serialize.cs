/*
 * Converts the game's tunable constants, held as static fields of CONST, to and from a tagged text
 * format through GStringWriter and GStringReader, and applies mod files read from disk. Serialize
 * writes every constant as a named field inside one object, and Deserialize parses text, finds the
 * object tagged CONST and assigns each field back by name. LoadMod and InitMod each read a mod
 * file, look up its CONST object and pass it to their ReadItem overloads; LoadMod then also
 * forwards the file to TagValues.LoadMod and to InitMod. Optional hooks run before and after
 * serializing and deserializing. Because every value is static, a Deserialize call changes what
 * every caller in the process sees.
 */
using System;
using System.IO;

namespace LogicEngine {
    // Contains all constant values.
    public static partial class CONST {
        /// <summary>
        /// Produces the whole constant set as one string. This overload is the only place
        /// OnBeforeSerialize fires, while OnAfterSerialize fires inside the two-argument overload,
        /// so code calling that overload directly gets the after-hook without the before-hook.
        /// </summary>
        public static string Serialize() {
            // The before-hook runs before any text is written, so a listener can still adjust
            // values and have the changes appear in the output.
            if (OnBeforeSerialize != null) OnBeforeSerialize();
            // The using block disposes the writer when it ends, so the text has to be taken with
            // ToString inside the block, as the return below does.
            using (GStringWriter b = new GStringWriter()) {
                // The tag is passed explicitly as "CONST" because Deserialize(String), LoadMod and
                // InitMod all look the object up under exactly that name.
                CONST.Serialize(b, "CONST");
                return b.ToString();
            };
        }

        /// <summary>
        /// Writes an opening object tag, one named field per constant and the matching closing tag
        /// into the given writer, so it can also be nested inside a larger document under another
        /// tag.
        /// </summary>
        public static void Serialize(GStringWriter sw, String tag_name) {
            // An empty tag name falls back to "CONST", so a caller passing "" still produces an
            // object that the readers in this class can find by that name.
            if (tag_name == "") tag_name = "CONST";
            if (sw == null) sw = new GStringWriter();
            // Opens the wrapper object; WriteEndObject at the end must receive the same tag_name
            // so the open and close tags match.
            sw.WriteObject(tag_name);

            // Each field name here is the key Deserialize uses to read the value back with
            // ReadInt32, so this list and the one in Deserialize must stay in step; a constant
            // added to one and not the other is not carried through a save-and-load round trip.
            sw.WriteField("SPIRE_START_ENERGY", SPIRE_START_ENERGY);
            sw.WriteField("BUILD_COST_PER_LEVEL", BUILD_COST_PER_LEVEL);
            sw.WriteField("BUILD_COST_PER_ROOM", BUILD_COST_PER_ROOM);
            sw.WriteField("ROOMS_UPKEEP_INCREMENT", ROOMS_UPKEEP_INCREMENT);
            sw.WriteField("CALL_MIN_ENERGY", CALL_MIN_ENERGY);
            sw.WriteField("CALL_PER_APPRENTICE", CALL_PER_APPRENTICE);
            sw.WriteField("CALL_REJECT_PENALTY", CALL_REJECT_PENALTY);
            sw.WriteField("CALL_MAX_CHANCE", CALL_MAX_CHANCE);
            sw.WriteField("CALL_PERCENT_ENERGY", CALL_PERCENT_ENERGY);
            sw.WriteField("CALL_TODAY_PERCENT", CALL_TODAY_PERCENT);
            sw.WriteField("MAX_LOG_ENTRIES", MAX_LOG_ENTRIES);
            sw.WriteField("START_BOOKS", START_BOOKS);
            sw.WriteField("MAX_BOOKS_IN_SKILL", MAX_BOOKS_IN_SKILL);
            sw.WriteField("TEACH_BASE_EXP", TEACH_BASE_EXP);
            sw.WriteField("TEACH_LEVEL_DIFF_MULTIPLIER", TEACH_LEVEL_DIFF_MULTIPLIER);
            sw.WriteField("DAMAGE_RANDOMNESS", DAMAGE_RANDOMNESS);
            sw.WriteField("CRITICAL_HIT", CRITICAL_HIT);
            sw.WriteField("TREATMENT_INTERVAL", TREATMENT_INTERVAL);
            sw.WriteField("SKILL_HEAL", SKILL_HEAL);
            sw.WriteField("BOOK_LITERACY_EXP", BOOK_LITERACY_EXP);
            sw.WriteField("BOOK_LITERACY_DIVIDER", BOOK_LITERACY_DIVIDER);
            sw.WriteField("BOOK_EXP", BOOK_EXP);
            sw.WriteField("BOOK_LITERACY_MULTIPLIER", BOOK_LITERACY_MULTIPLIER);
            sw.WriteField("RESEARCH_WORK", RESEARCH_WORK);
            sw.WriteField("RESEARCH_WORK_PER_LEVEL", RESEARCH_WORK_PER_LEVEL);
            sw.WriteField("RESEARCH_EXPERIMENT_WORK", RESEARCH_EXPERIMENT_WORK);
            sw.WriteField("RESEARCH_ENERGY_PER_LEVEL", RESEARCH_ENERGY_PER_LEVEL);
            sw.WriteField("RESEARCH_ENERGY_COST", RESEARCH_ENERGY_COST);
            sw.WriteField("RESEARCH_BASE_EXP", RESEARCH_BASE_EXP);
            sw.WriteField("RESEARCH_LEVEL_MULTIPLIER", RESEARCH_LEVEL_MULTIPLIER);
            sw.WriteField("EXPERIMENTING_BASE_EXP", EXPERIMENTING_BASE_EXP);
            sw.WriteField("EXPERIMENTING_LEVEL_MULTIPLIER", EXPERIMENTING_LEVEL_MULTIPLIER);
            sw.WriteField("EXPERIMENTING_OPEN_KNOWLEDGE", EXPERIMENTING_OPEN_KNOWLEDGE);
            sw.WriteField("LEADER_RELATIONSHIP_COEFF", LEADER_RELATIONSHIP_COEFF);
            sw.WriteField("DECISION_CHARISMA_COEFF", DECISION_CHARISMA_COEFF);
            sw.WriteField("DEFAULT_RISK_CHANCE", DEFAULT_RISK_CHANCE);
            sw.WriteField("DECISION_WILLPOWER_COEFF", DECISION_WILLPOWER_COEFF);
            sw.WriteField("RISKINESS_MULTIPLIER", RISKINESS_MULTIPLIER);
            sw.WriteField("CRAFT_MAX_UNSKILL_CHANCE", CRAFT_MAX_UNSKILL_CHANCE);
            sw.WriteField("CRAFT_SKILL_BONUS", CRAFT_SKILL_BONUS);
            sw.WriteField("CRAFT_MIN_CHANCE", CRAFT_MIN_CHANCE);
            sw.WriteField("TRAVEL_SPEED", TRAVEL_SPEED);
            sw.WriteField("BASIC_EXAM_SUCCESS", BASIC_EXAM_SUCCESS);
            sw.WriteField("MIN_SKILL_TO_TEACH", MIN_SKILL_TO_TEACH);
            sw.WriteField("MAX_BOOK_SKILL_OVER", MAX_BOOK_SKILL_OVER);
            sw.WriteField("EVENT_SKIP_CHANCE", EVENT_SKIP_CHANCE);
            sw.WriteField("ESCAPE_CHANCE", ESCAPE_CHANCE);
            sw.WriteField("GATHER_RADIUS", GATHER_RADIUS);
            sw.WriteField("MAX_BOOK_KNOWLEDGE_DELTA", MAX_BOOK_KNOWLEDGE_DELTA);
            sw.WriteField("MAX_BOOK_KNOWLEDGE", MAX_BOOK_KNOWLEDGE);
            sw.WriteField("SPIRE_SCOUTING_BONUS_PER_FLOOR", SPIRE_SCOUTING_BONUS_PER_FLOOR);
            sw.WriteField("SPIRE_SCOUTING_RADIUS", SPIRE_SCOUTING_RADIUS);
            sw.WriteField("EXPLORE_RADIUS", EXPLORE_RADIUS);
            sw.WriteField("SCOUTING_RADIUS", SCOUTING_RADIUS);
            sw.WriteField("EXPLORATION_BASE", EXPLORATION_BASE);
            sw.WriteField("EXPLORATION_PER_HUMAN", EXPLORATION_PER_HUMAN);
            sw.WriteField("EXPLORATION_NEED", EXPLORATION_NEED);
            sw.WriteField("EXPLORATION_LOCATION_BONUS", EXPLORATION_LOCATION_BONUS);
            sw.WriteField("MAX_LOCATION_EVENTS", MAX_LOCATION_EVENTS);
            sw.WriteField("FUNDAMENTAL_BASE_EXP", FUNDAMENTAL_BASE_EXP);
            sw.WriteField("FUNDAMENTAL_LEVEL_DIVIDER", FUNDAMENTAL_LEVEL_DIVIDER);
            sw.WriteField("MAX_STAT", MAX_STAT);
            sw.WriteField("STAT_SUCCESS_CHANCE_BASIC", STAT_SUCCESS_CHANCE_BASIC);
            sw.WriteField("STAT_SUCCESS_CHANCE_PER_LEVEL", STAT_SUCCESS_CHANCE_PER_LEVEL);
            sw.WriteField("MIN_STAT_SUM", MIN_STAT_SUM);
            sw.WriteField("MAX_STAT_SUM", MAX_STAT_SUM);
            sw.WriteField("ENERGY_LIMIT", ENERGY_LIMIT);
            sw.WriteField("START_MAX_ENERGY", START_MAX_ENERGY);
            sw.WriteField("RANDOM_MAX_ENERGY", RANDOM_MAX_ENERGY);
            sw.WriteField("MAX_ENERGY_PER_WILLPOWER", MAX_ENERGY_PER_WILLPOWER);
            sw.WriteField("ENERGY_FOR_SLEEP", ENERGY_FOR_SLEEP);
            sw.WriteField("ENERGY_FOR_SLEEP_HOUR_BONUS", ENERGY_FOR_SLEEP_HOUR_BONUS);
            sw.WriteField("ENERGY_LACK_DAMAGE", ENERGY_LACK_DAMAGE);
            sw.WriteField("ENERGY_FOR_PRACTICE", ENERGY_FOR_PRACTICE);
            sw.WriteField("MIN_MOOD", MIN_MOOD);
            sw.WriteField("MAX_MOOD", MAX_MOOD);
            sw.WriteField("MOOD_CHAT_INTERVAL_DROP", MOOD_CHAT_INTERVAL_DROP);
            sw.WriteField("DEEP_SLEEP_WISH", DEEP_SLEEP_WISH);
            sw.WriteField("SLEEPY_CONDITION", SLEEPY_CONDITION);
            sw.WriteField("HUNGER_FOR_WORK", HUNGER_FOR_WORK);
            sw.WriteField("HUNGER_FOR_HOUR", HUNGER_FOR_HOUR);
            sw.WriteField("MAX_FOOD", MAX_FOOD);
            sw.WriteField("MAX_STARVING", MAX_STARVING);
            sw.WriteField("WILL_EAT", WILL_EAT);
            sw.WriteField("STARVING", STARVING);
            sw.WriteField("HUNGRY", HUNGRY);
            sw.WriteField("HUNGER_FOR_DAY", HUNGER_FOR_DAY);
            sw.WriteField("MAX_SKILL", MAX_SKILL);
            sw.WriteField("EXP_FOR_EXAM", EXP_FOR_EXAM);
            sw.WriteField("EXP_FOR_LEVEL", EXP_FOR_LEVEL);
            sw.WriteField("EXP_ADD_PER_LEVEL", EXP_ADD_PER_LEVEL);
            sw.WriteField("EXP_GAIN_MULT_PR", EXP_GAIN_MULT_PR);
            sw.WriteField("EXP_GAIN_MULT_TH", EXP_GAIN_MULT_TH);
            sw.WriteField("EXP_GAIN_LIMIT_PR", EXP_GAIN_LIMIT_PR);
            sw.WriteField("EXP_GAIN_LIMIT_TH", EXP_GAIN_LIMIT_TH);
            sw.WriteField("SKILL_SUCCESS_CHANCE_BASIC", SKILL_SUCCESS_CHANCE_BASIC);
            sw.WriteField("SKILL_SUCCES_CHANCE_MIN", SKILL_SUCCES_CHANCE_MIN);
            sw.WriteField("SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL", SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL);
            sw.WriteField("SKILL_SUCCES_CHANCE_PER_THEORY_LVL", SKILL_SUCCES_CHANCE_PER_THEORY_LVL);
            sw.WriteField("SKILL_SUCCES_CHANCE_CRAFT_PENALTY", SKILL_SUCCES_CHANCE_CRAFT_PENALTY);
            sw.WriteField("INTEREST_PROGRESS_LIMIT", INTEREST_PROGRESS_LIMIT);
            sw.WriteField("THEORY_LEVEL_CAP", THEORY_LEVEL_CAP);
            sw.WriteField("SKILL_CHECK_EXP_BASE", SKILL_CHECK_EXP_BASE);
            sw.WriteField("SKILL_CHECK_LEVEL_MULTIPLIER", SKILL_CHECK_LEVEL_MULTIPLIER);
            sw.WriteField("SKILL_FAIL_PENALTY", SKILL_FAIL_PENALTY);
            sw.WriteField("STAMINA_LIMIT", STAMINA_LIMIT);
            sw.WriteField("BASIC_STAMINA", BASIC_STAMINA);
            sw.WriteField("STAMINA_HEALTH_BONUS", STAMINA_HEALTH_BONUS);
            sw.WriteField("STAMINA_WILLPOWER_BONUS", STAMINA_WILLPOWER_BONUS);
            sw.WriteField("TIRED_STAMINA_PERCENT", TIRED_STAMINA_PERCENT);
            sw.WriteField("STAMINA_FOR_SLEEP_HOUR_BONUS", STAMINA_FOR_SLEEP_HOUR_BONUS);
            sw.WriteField("STAMINA_FOR_SLEEP", STAMINA_FOR_SLEEP);
            sw.WriteField("STAMINA_FOR_REST", STAMINA_FOR_REST);
            sw.WriteField("STAMINA_FOR_WORK", STAMINA_FOR_WORK);
            sw.WriteField("EXHAUSTED_STAMINA_PERCENT", EXHAUSTED_STAMINA_PERCENT);
            sw.WriteField("CURSE_MULT", CURSE_MULT);
            sw.WriteField("RANDOM_PERKS", RANDOM_PERKS);
            sw.WriteField("HEALTH_CAP", HEALTH_CAP);
            sw.WriteField("ORIGIN_BIOME_RADIUS", ORIGIN_BIOME_RADIUS);
            sw.WriteField("NORMAL_PAIN_TASTE", NORMAL_PAIN_TASTE);
            sw.WriteField("NORMAL_STOMACH_SENSITIVITY", NORMAL_STOMACH_SENSITIVITY);
            sw.WriteField("MIN_EFFICIENCY", MIN_EFFICIENCY);
            sw.WriteField("MAX_SLEEP_TIME_BONUS", MAX_SLEEP_TIME_BONUS);
            sw.WriteField("CARRY_CAPACITY", CARRY_CAPACITY);
            sw.WriteField("CARRY_PER_HEALTH", CARRY_PER_HEALTH);
            sw.WriteField("IDLE_PRIORITY", IDLE_PRIORITY);
            sw.WriteField("PERK_UNCOVER_CHANCE", PERK_UNCOVER_CHANCE);
            sw.WriteField("DANGER_COEFF", DANGER_COEFF);
            sw.WriteField("MIN_PERSONALITY_TRAITS", MIN_PERSONALITY_TRAITS);
            sw.WriteField("MAX_PERSONALITY_TRAITS", MAX_PERSONALITY_TRAITS);
            sw.WriteField("HP_MULT", HP_MULT);
            sw.WriteField("DEFAULT_DANGER_LEVEL", DEFAULT_DANGER_LEVEL);
            sw.WriteField("HOURS_IN_DAY", HOURS_IN_DAY);
            sw.WriteField("DAYS_IN_YEAR", DAYS_IN_YEAR);
            sw.WriteField("STARTING_APPRENTICES", STARTING_APPRENTICES);
            sw.WriteField("KNOWLEDGE_BONUS_PROGRESS", KNOWLEDGE_BONUS_PROGRESS);
            sw.WriteField("START_HOUR", START_HOUR);

            // Closes the object opened at the start of this method, using the same (possibly
            // defaulted) tag name.
            sw.WriteEndObject(tag_name);            
            // The after-hook fires only once every field and the closing tag have been written, so
            // a listener sees a complete object in the writer.
            if (OnAfterSerialize != null) OnAfterSerialize();
        }


        /// <summary>
        /// Parses a full text document and applies its CONST object to the static fields. Only the
        /// tag "CONST" is searched, so text written by Serialize under another tag name is not
        /// found here and leaves every value unchanged.
        /// </summary>
        public static void Deserialize(String data) {

            // The reader parses the string and is disposed when the using block ends, after the
            // finally below has freed the root object.
            using (GStringReader gr = new GStringReader(data)) {
                // When parsing yields no root object, the method returns without touching any
                // constant and without firing either deserialize hook.
                if (gr.RootObject != null) {
                    // Looks up the child object named "CONST" under the root; the result is
                    // checked for null before use because a document may lack that object.
                    ReadItem sr = gr.RootObject.ReadObject("CONST");
                    // The finally attached to this try frees the root object on every path,
                    // including when Deserialize(ReadItem) throws part way; the exception is then
                    // passed on to the caller.
                    try {


                        // Only a CONST object with at least one field is applied; for example, an
                        // object with zero fields fails the Count > 0 test, so the current values
                        // stay as they are and no hooks fire.
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0) { CONST.Deserialize(sr); }


                    } catch (Exception ex) { throw ex; } finally { if (gr.RootObject != null) { gr.RootObject.Free(); } }
                }
            };
        }

        /// <summary>
        /// Assigns every constant from the fields of an already parsed object. It is also the entry
        /// point for code that has located the CONST object inside a larger document itself.
        /// </summary>
        public static void Deserialize(ReadItem sr, bool isStatic = true) {
            // The before-hook fires before the null check, so it runs even when sr is null; the
            // after-hook at the end runs only when the field reads complete.
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();
            // A null object leaves all constants unchanged.
            if (sr == null) return;


            // Fields are assigned one after another directly into the live static values, so if a
            // read throws part way, the constants above that point already hold new values while
            // those below keep their old ones.
            SPIRE_START_ENERGY = sr.ReadInt32("SPIRE_START_ENERGY");
            BUILD_COST_PER_LEVEL = sr.ReadInt32("BUILD_COST_PER_LEVEL");
            BUILD_COST_PER_ROOM = sr.ReadInt32("BUILD_COST_PER_ROOM");
            ROOMS_UPKEEP_INCREMENT = sr.ReadInt32("ROOMS_UPKEEP_INCREMENT");
            CALL_MIN_ENERGY = sr.ReadInt32("CALL_MIN_ENERGY");
            CALL_PER_APPRENTICE = sr.ReadInt32("CALL_PER_APPRENTICE");
            CALL_REJECT_PENALTY = sr.ReadInt32("CALL_REJECT_PENALTY");
            CALL_MAX_CHANCE = sr.ReadInt32("CALL_MAX_CHANCE");
            CALL_PERCENT_ENERGY = sr.ReadInt32("CALL_PERCENT_ENERGY");
            CALL_TODAY_PERCENT = sr.ReadInt32("CALL_TODAY_PERCENT");
            MAX_LOG_ENTRIES = sr.ReadInt32("MAX_LOG_ENTRIES");
            START_BOOKS = sr.ReadInt32("START_BOOKS");
            MAX_BOOKS_IN_SKILL = sr.ReadInt32("MAX_BOOKS_IN_SKILL");
            TEACH_BASE_EXP = sr.ReadInt32("TEACH_BASE_EXP");
            TEACH_LEVEL_DIFF_MULTIPLIER = sr.ReadInt32("TEACH_LEVEL_DIFF_MULTIPLIER");
            DAMAGE_RANDOMNESS = sr.ReadInt32("DAMAGE_RANDOMNESS");
            CRITICAL_HIT = sr.ReadInt32("CRITICAL_HIT");
            TREATMENT_INTERVAL = sr.ReadInt32("TREATMENT_INTERVAL");
            SKILL_HEAL = sr.ReadInt32("SKILL_HEAL");
            BOOK_LITERACY_EXP = sr.ReadInt32("BOOK_LITERACY_EXP");
            BOOK_LITERACY_DIVIDER = sr.ReadInt32("BOOK_LITERACY_DIVIDER");
            BOOK_EXP = sr.ReadInt32("BOOK_EXP");
            BOOK_LITERACY_MULTIPLIER = sr.ReadInt32("BOOK_LITERACY_MULTIPLIER");
            RESEARCH_WORK = sr.ReadInt32("RESEARCH_WORK");
            RESEARCH_WORK_PER_LEVEL = sr.ReadInt32("RESEARCH_WORK_PER_LEVEL");
            RESEARCH_EXPERIMENT_WORK = sr.ReadInt32("RESEARCH_EXPERIMENT_WORK");
            RESEARCH_ENERGY_PER_LEVEL = sr.ReadInt32("RESEARCH_ENERGY_PER_LEVEL");
            RESEARCH_ENERGY_COST = sr.ReadInt32("RESEARCH_ENERGY_COST");
            RESEARCH_BASE_EXP = sr.ReadInt32("RESEARCH_BASE_EXP");
            RESEARCH_LEVEL_MULTIPLIER = sr.ReadInt32("RESEARCH_LEVEL_MULTIPLIER");
            EXPERIMENTING_BASE_EXP = sr.ReadInt32("EXPERIMENTING_BASE_EXP");
            EXPERIMENTING_LEVEL_MULTIPLIER = sr.ReadInt32("EXPERIMENTING_LEVEL_MULTIPLIER");
            EXPERIMENTING_OPEN_KNOWLEDGE = sr.ReadInt32("EXPERIMENTING_OPEN_KNOWLEDGE");
            LEADER_RELATIONSHIP_COEFF = sr.ReadInt32("LEADER_RELATIONSHIP_COEFF");
            DECISION_CHARISMA_COEFF = sr.ReadInt32("DECISION_CHARISMA_COEFF");
            DEFAULT_RISK_CHANCE = sr.ReadInt32("DEFAULT_RISK_CHANCE");
            DECISION_WILLPOWER_COEFF = sr.ReadInt32("DECISION_WILLPOWER_COEFF");
            RISKINESS_MULTIPLIER = sr.ReadInt32("RISKINESS_MULTIPLIER");
            CRAFT_MAX_UNSKILL_CHANCE = sr.ReadInt32("CRAFT_MAX_UNSKILL_CHANCE");
            CRAFT_SKILL_BONUS = sr.ReadInt32("CRAFT_SKILL_BONUS");
            CRAFT_MIN_CHANCE = sr.ReadInt32("CRAFT_MIN_CHANCE");
            TRAVEL_SPEED = sr.ReadInt32("TRAVEL_SPEED");
            BASIC_EXAM_SUCCESS = sr.ReadInt32("BASIC_EXAM_SUCCESS");
            MIN_SKILL_TO_TEACH = sr.ReadInt32("MIN_SKILL_TO_TEACH");
            MAX_BOOK_SKILL_OVER = sr.ReadInt32("MAX_BOOK_SKILL_OVER");
            EVENT_SKIP_CHANCE = sr.ReadInt32("EVENT_SKIP_CHANCE");
            ESCAPE_CHANCE = sr.ReadInt32("ESCAPE_CHANCE");
            GATHER_RADIUS = sr.ReadInt32("GATHER_RADIUS");
            MAX_BOOK_KNOWLEDGE_DELTA = sr.ReadInt32("MAX_BOOK_KNOWLEDGE_DELTA");
            MAX_BOOK_KNOWLEDGE = sr.ReadInt32("MAX_BOOK_KNOWLEDGE");
            SPIRE_SCOUTING_BONUS_PER_FLOOR = sr.ReadInt32("SPIRE_SCOUTING_BONUS_PER_FLOOR");
            SPIRE_SCOUTING_RADIUS = sr.ReadInt32("SPIRE_SCOUTING_RADIUS");
            EXPLORE_RADIUS = sr.ReadInt32("EXPLORE_RADIUS");
            SCOUTING_RADIUS = sr.ReadInt32("SCOUTING_RADIUS");
            EXPLORATION_BASE = sr.ReadInt32("EXPLORATION_BASE");
            EXPLORATION_PER_HUMAN = sr.ReadInt32("EXPLORATION_PER_HUMAN");
            EXPLORATION_NEED = sr.ReadInt32("EXPLORATION_NEED");
            EXPLORATION_LOCATION_BONUS = sr.ReadInt32("EXPLORATION_LOCATION_BONUS");
            MAX_LOCATION_EVENTS = sr.ReadInt32("MAX_LOCATION_EVENTS");
            FUNDAMENTAL_BASE_EXP = sr.ReadInt32("FUNDAMENTAL_BASE_EXP");
            FUNDAMENTAL_LEVEL_DIVIDER = sr.ReadInt32("FUNDAMENTAL_LEVEL_DIVIDER");
            MAX_STAT = sr.ReadInt32("MAX_STAT");
            STAT_SUCCESS_CHANCE_BASIC = sr.ReadInt32("STAT_SUCCESS_CHANCE_BASIC");
            STAT_SUCCESS_CHANCE_PER_LEVEL = sr.ReadInt32("STAT_SUCCESS_CHANCE_PER_LEVEL");
            MIN_STAT_SUM = sr.ReadInt32("MIN_STAT_SUM");
            MAX_STAT_SUM = sr.ReadInt32("MAX_STAT_SUM");
            ENERGY_LIMIT = sr.ReadInt32("ENERGY_LIMIT");
            START_MAX_ENERGY = sr.ReadInt32("START_MAX_ENERGY");
            RANDOM_MAX_ENERGY = sr.ReadInt32("RANDOM_MAX_ENERGY");
            MAX_ENERGY_PER_WILLPOWER = sr.ReadInt32("MAX_ENERGY_PER_WILLPOWER");
            ENERGY_FOR_SLEEP = sr.ReadInt32("ENERGY_FOR_SLEEP");
            ENERGY_FOR_SLEEP_HOUR_BONUS = sr.ReadInt32("ENERGY_FOR_SLEEP_HOUR_BONUS");
            ENERGY_LACK_DAMAGE = sr.ReadInt32("ENERGY_LACK_DAMAGE");
            ENERGY_FOR_PRACTICE = sr.ReadInt32("ENERGY_FOR_PRACTICE");
            MIN_MOOD = sr.ReadInt32("MIN_MOOD");
            MAX_MOOD = sr.ReadInt32("MAX_MOOD");
            MOOD_CHAT_INTERVAL_DROP = sr.ReadInt32("MOOD_CHAT_INTERVAL_DROP");
            DEEP_SLEEP_WISH = sr.ReadInt32("DEEP_SLEEP_WISH");
            SLEEPY_CONDITION = sr.ReadInt32("SLEEPY_CONDITION");
            HUNGER_FOR_WORK = sr.ReadInt32("HUNGER_FOR_WORK");
            HUNGER_FOR_HOUR = sr.ReadInt32("HUNGER_FOR_HOUR");
            MAX_FOOD = sr.ReadInt32("MAX_FOOD");
            MAX_STARVING = sr.ReadInt32("MAX_STARVING");
            WILL_EAT = sr.ReadInt32("WILL_EAT");
            STARVING = sr.ReadInt32("STARVING");
            HUNGRY = sr.ReadInt32("HUNGRY");
            HUNGER_FOR_DAY = sr.ReadInt32("HUNGER_FOR_DAY");
            MAX_SKILL = sr.ReadInt32("MAX_SKILL");
            EXP_FOR_EXAM = sr.ReadInt32("EXP_FOR_EXAM");
            EXP_FOR_LEVEL = sr.ReadInt32("EXP_FOR_LEVEL");
            EXP_ADD_PER_LEVEL = sr.ReadInt32("EXP_ADD_PER_LEVEL");
            EXP_GAIN_MULT_PR = sr.ReadInt32("EXP_GAIN_MULT_PR");
            EXP_GAIN_MULT_TH = sr.ReadInt32("EXP_GAIN_MULT_TH");
            EXP_GAIN_LIMIT_PR = sr.ReadInt32("EXP_GAIN_LIMIT_PR");
            EXP_GAIN_LIMIT_TH = sr.ReadInt32("EXP_GAIN_LIMIT_TH");
            SKILL_SUCCESS_CHANCE_BASIC = sr.ReadInt32("SKILL_SUCCESS_CHANCE_BASIC");
            SKILL_SUCCES_CHANCE_MIN = sr.ReadInt32("SKILL_SUCCES_CHANCE_MIN");
            SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL = sr.ReadInt32("SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL");
            SKILL_SUCCES_CHANCE_PER_THEORY_LVL = sr.ReadInt32("SKILL_SUCCES_CHANCE_PER_THEORY_LVL");
            SKILL_SUCCES_CHANCE_CRAFT_PENALTY = sr.ReadInt32("SKILL_SUCCES_CHANCE_CRAFT_PENALTY");
            INTEREST_PROGRESS_LIMIT = sr.ReadInt32("INTEREST_PROGRESS_LIMIT");
            THEORY_LEVEL_CAP = sr.ReadInt32("THEORY_LEVEL_CAP");
            SKILL_CHECK_EXP_BASE = sr.ReadInt32("SKILL_CHECK_EXP_BASE");
            SKILL_CHECK_LEVEL_MULTIPLIER = sr.ReadInt32("SKILL_CHECK_LEVEL_MULTIPLIER");
            SKILL_FAIL_PENALTY = sr.ReadInt32("SKILL_FAIL_PENALTY");
            STAMINA_LIMIT = sr.ReadInt32("STAMINA_LIMIT");
            BASIC_STAMINA = sr.ReadInt32("BASIC_STAMINA");
            STAMINA_HEALTH_BONUS = sr.ReadInt32("STAMINA_HEALTH_BONUS");
            STAMINA_WILLPOWER_BONUS = sr.ReadInt32("STAMINA_WILLPOWER_BONUS");
            TIRED_STAMINA_PERCENT = sr.ReadInt32("TIRED_STAMINA_PERCENT");
            STAMINA_FOR_SLEEP_HOUR_BONUS = sr.ReadInt32("STAMINA_FOR_SLEEP_HOUR_BONUS");
            STAMINA_FOR_SLEEP = sr.ReadInt32("STAMINA_FOR_SLEEP");
            STAMINA_FOR_REST = sr.ReadInt32("STAMINA_FOR_REST");
            STAMINA_FOR_WORK = sr.ReadInt32("STAMINA_FOR_WORK");
            EXHAUSTED_STAMINA_PERCENT = sr.ReadInt32("EXHAUSTED_STAMINA_PERCENT");
            CURSE_MULT = sr.ReadInt32("CURSE_MULT");
            RANDOM_PERKS = sr.ReadInt32("RANDOM_PERKS");
            HEALTH_CAP = sr.ReadInt32("HEALTH_CAP");
            ORIGIN_BIOME_RADIUS = sr.ReadInt32("ORIGIN_BIOME_RADIUS");
            NORMAL_PAIN_TASTE = sr.ReadInt32("NORMAL_PAIN_TASTE");
            NORMAL_STOMACH_SENSITIVITY = sr.ReadInt32("NORMAL_STOMACH_SENSITIVITY");
            MIN_EFFICIENCY = sr.ReadInt32("MIN_EFFICIENCY");
            MAX_SLEEP_TIME_BONUS = sr.ReadInt32("MAX_SLEEP_TIME_BONUS");
            CARRY_CAPACITY = sr.ReadInt32("CARRY_CAPACITY");
            CARRY_PER_HEALTH = sr.ReadInt32("CARRY_PER_HEALTH");
            IDLE_PRIORITY = sr.ReadInt32("IDLE_PRIORITY");
            PERK_UNCOVER_CHANCE = sr.ReadInt32("PERK_UNCOVER_CHANCE");
            DANGER_COEFF = sr.ReadInt32("DANGER_COEFF");
            MIN_PERSONALITY_TRAITS = sr.ReadInt32("MIN_PERSONALITY_TRAITS");
            MAX_PERSONALITY_TRAITS = sr.ReadInt32("MAX_PERSONALITY_TRAITS");
            HP_MULT = sr.ReadInt32("HP_MULT");
            DEFAULT_DANGER_LEVEL = sr.ReadInt32("DEFAULT_DANGER_LEVEL");
            HOURS_IN_DAY = sr.ReadInt32("HOURS_IN_DAY");
            DAYS_IN_YEAR = sr.ReadInt32("DAYS_IN_YEAR");
            STARTING_APPRENTICES = sr.ReadInt32("STARTING_APPRENTICES");
            KNOWLEDGE_BONUS_PROGRESS = sr.ReadInt32("KNOWLEDGE_BONUS_PROGRESS");
            // The last field read here pairs with the last field written in Serialize; keep both
            // lists ending on the same set of names when extending them.
            START_HOUR = sr.ReadInt32("START_HOUR");

            // Runs only after every constant has been assigned, so listeners see the complete new
            // set rather than a mix of old and new values.
            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }



        /// <summary>
        /// Applies a mod file from disk in three steps, in this order: the file's CONST object
        /// through LoadMod(ReadItem), then TagValues.LoadMod with the same file name, then InitMod,
        /// which reads the file again.
        /// </summary>
        public static void LoadMod(String fileName) {
            // A missing file is ignored silently; none of the three steps run and no exception is
            // raised.
            if (!File.Exists(fileName)) return;

            // Reads the whole file into memory; I/O errors from File.ReadAllText, such as a locked
            // or unreadable file, propagate to the caller.
            String data = File.ReadAllText(fileName);

            // The same parse, lookup and free pattern as Deserialize(String): a null root skips
            // the CONST step, and the root object is freed in the finally even when applying the
            // mod throws.
            using (GStringReader gr = new GStringReader(data)) {
                if (gr.RootObject != null) {
                    // Mod files are matched on the fixed tag "CONST", the same one Serialize()
                    // writes, so a saved constant set has the shape this lookup expects.
                    ReadItem sr = gr.RootObject.ReadObject("CONST");
                    try {


                        // Only a non-empty CONST object reaches LoadMod(ReadItem); the TagValues
                        // and InitMod steps below sit outside this block, so they still run when
                        // the file has no CONST object or no parsable root.
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0) { CONST.LoadMod(sr); }


                    } catch (Exception ex) { throw ex; } finally { if (gr.RootObject != null) { gr.RootObject.Free(); } }
                }
            };



            // Passes the file name, not the parsed object, so TagValues works from the file path
            // on its own.
            TagValues.LoadMod(fileName);
            // InitMod checks that the file exists and parses it again, so it depends only on the
            // file path and not on the reader used above.
            InitMod(fileName);
        }

        /// <summary>
        /// Receives the CONST object found in a mod file by LoadMod(String); a null argument
        /// returns at once.
        /// </summary>
        public static void LoadMod(ReadItem sr) {
            if (sr == null) return;

        }

        /// <summary>
        /// Second stage of applying a mod, also callable on its own: reads the file, finds its
        /// CONST object and hands it to InitMod(ReadItem). Unlike LoadMod(String) it does not
        /// forward the file to TagValues.
        /// </summary>
        public static void InitMod(String fileName) {
            // As in LoadMod(String), a missing file returns quietly without reading or changing
            // anything.
            if (!File.Exists(fileName)) return;

            String data = File.ReadAllText(fileName);

            using (GStringReader gr = new GStringReader(data)) {
                if (gr.RootObject != null) {
                    ReadItem sr = gr.RootObject.ReadObject("CONST");
                    try {


                        // Same guard as the other readers: an object with no fields is not passed
                        // on, and the finally below frees the parsed root whatever happens.
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0) { CONST.InitMod(sr); }


                    } catch (Exception ex) { throw ex; } finally { if (gr.RootObject != null) { gr.RootObject.Free(); } }
                }
            };

        }

        /// <summary>
        /// Receives the CONST object found by InitMod(String); a null argument returns at once.
        /// </summary>
        public static void InitMod(ReadItem sr) {
            if (sr == null) return;

        }



        /// <summary>
        /// Signature for a per-field read step that takes a GBufferReader; being private and
        /// nested, it can only be named by code inside CONST.
        /// </summary>
        private delegate void DReadCONSTField(GBufferReader br);
    }
}
