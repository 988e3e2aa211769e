/*
 * Serializes the current integer settings of CONST into a FileStringSaver as a single object
 * record. Save writes an 'O' item naming the object, then one 'P' item per setting through
 * WriteIntField, then an 'E' item with the same name and id. Every field item therefore lands
 * between the two markers, in the order the calls appear. WriteIntField turns each value into text
 * and drops any value of zero, so the output holds only the nonzero settings. No state is kept
 * between calls: each call to Save reads the static values as they are at that moment and writes a
 * fresh record.
 */
using LogicEngine;

namespace LogicEngine
{
    public static partial class CONST
    {
        /// <summary>
        /// objName and objID are copied onto both the opening and the closing item, which ties the
        /// pair together. key defaults to the empty string and is placed only on the opening item.
        /// No argument is checked, so null or empty values are handed to the items as they are.
        /// </summary>
        public static void Save(FileStringSaver fs, string objName, string objID, string key = "")
        {
            // The character passed to the constructor sets the item kind: 'O' opens the record
            // here, 'P' is used for each field in WriteIntField, and 'E' closes the record at the
            // end of Save.
            FSItem item = new FSItem('O');
            item.Name = objName;
            item.FieldID = objID;
            // ListType and FieldType are fixed literals, the same on every call. As a result,
            // every record this method writes is described identically apart from its name, id and
            // key.
            item.ListType = "None";
            item.FieldType = "Static";
            // ClassID is a constant literal rather than a parameter, so every saved record carries
            // the same class identifier whatever objName is.
            item.ClassID = "3B026DFE758E2DD8";
            item.KeyValue = key;
            // The field items written next carry neither objName nor objID. The record they belong
            // to is marked only by their place between this item and the closing one, so this
            // write must come first.
            fs.Write(item);
            // Each call passes the field's name, a fixed 16-character id and the field's current
            // value. The id is paired with the name only on this line, so changing either string
            // here changes what is written for that field. The order of these lines is the order
            // of the items in the output.
            WriteIntField(fs, "SPIRE_START_ENERGY", "6D2FF22CAC010716", SPIRE_START_ENERGY);
            WriteIntField(fs, "BUILD_COST_PER_LEVEL", "2265C602DD048215", BUILD_COST_PER_LEVEL);
            WriteIntField(fs, "BUILD_COST_PER_ROOM", "2365C647C204827E", BUILD_COST_PER_ROOM);
            WriteIntField(fs, "ROOMS_UPKEEP_INCREMENT", "4365C682670482DE", ROOMS_UPKEEP_INCREMENT);
            WriteIntField(fs, "CALL_MIN_ENERGY", "3FB1F617BF0650B1", CALL_MIN_ENERGY);
            WriteIntField(fs, "CALL_PER_APPRENTICE", "4BB1F627740650B5", CALL_PER_APPRENTICE);
            WriteIntField(fs, "CALL_REJECT_PENALTY", "53B1F63F070650B9", CALL_REJECT_PENALTY);
            WriteIntField(fs, "CALL_MAX_CHANCE", "57B1F64E140650BD", CALL_MAX_CHANCE);
            WriteIntField(fs, "CALL_PERCENT_ENERGY", "5FB1F66C1A0650C1", CALL_PERCENT_ENERGY);
            WriteIntField(fs, "CALL_TODAY_PERCENT", "17B1F7C46907086C", CALL_TODAY_PERCENT);
            WriteIntField(fs, "MAX_LOG_ENTRIES", "2C49FFE247056CBD", MAX_LOG_ENTRIES);
            WriteIntField(fs, "START_BOOKS", "449769BD7E0575A4", START_BOOKS);
            WriteIntField(fs, "MAX_BOOKS_IN_SKILL", "5D97753991057B57", MAX_BOOKS_IN_SKILL);
            WriteIntField(fs, "TEACH_BASE_EXP", "778BEBA73C06E371", TEACH_BASE_EXP);
            WriteIntField(fs, "TEACH_LEVEL_DIFF_MULTIPLIER", "668BEBB0CA06E373", TEACH_LEVEL_DIFF_MULTIPLIER);
            WriteIntField(fs, "DAMAGE_RANDOMNESS", "43FC36B0FF07759A", DAMAGE_RANDOMNESS);
            WriteIntField(fs, "CRITICAL_HIT", "1FFC308E5D0634FD", CRITICAL_HIT);
            WriteIntField(fs, "TREATMENT_INTERVAL", "03C4DA8FE106105E", TREATMENT_INTERVAL);
            WriteIntField(fs, "SKILL_HEAL", "1FEC4B379A07AD93", SKILL_HEAL);
            WriteIntField(fs, "BOOK_LITERACY_EXP", "09C7C6B3F503B29D", BOOK_LITERACY_EXP);
            WriteIntField(fs, "BOOK_LITERACY_DIVIDER", "4DC7C5F6CC023384", BOOK_LITERACY_DIVIDER);
            WriteIntField(fs, "BOOK_EXP", "1B98022D2105B60F", BOOK_EXP);
            WriteIntField(fs, "BOOK_LITERACY_MULTIPLIER", "4B98027A5E05B611", BOOK_LITERACY_MULTIPLIER);
            WriteIntField(fs, "RESEARCH_WORK", "4F4768254404F776", RESEARCH_WORK);
            WriteIntField(fs, "RESEARCH_WORK_PER_LEVEL", "3B4768346004F7A2", RESEARCH_WORK_PER_LEVEL);
            WriteIntField(fs, "RESEARCH_EXPERIMENT_WORK", "4F476757FA04F70D", RESEARCH_EXPERIMENT_WORK);
            WriteIntField(fs, "RESEARCH_ENERGY_PER_LEVEL", "6AC3A6042204844D", RESEARCH_ENERGY_PER_LEVEL);
            WriteIntField(fs, "RESEARCH_ENERGY_COST", "3FC3A5F282048449", RESEARCH_ENERGY_COST);
            WriteIntField(fs, "RESEARCH_BASE_EXP", "0C8BF89374075C1E", RESEARCH_BASE_EXP);
            WriteIntField(fs, "RESEARCH_LEVEL_MULTIPLIER", "3E8BF89CFD075C22", RESEARCH_LEVEL_MULTIPLIER);
            WriteIntField(fs, "EXPERIMENTING_BASE_EXP", "1E8BFACA3307D4CF", EXPERIMENTING_BASE_EXP);
            WriteIntField(fs, "EXPERIMENTING_LEVEL_MULTIPLIER", "558BFAD25907D4D3", EXPERIMENTING_LEVEL_MULTIPLIER);
            WriteIntField(fs, "EXPERIMENTING_OPEN_KNOWLEDGE", "168BFB8CD7084D80", EXPERIMENTING_OPEN_KNOWLEDGE);
            WriteIntField(fs, "LEADER_RELATIONSHIP_COEFF", "3F0D96D47404F35B", LEADER_RELATIONSHIP_COEFF);
            WriteIntField(fs, "DECISION_CHARISMA_COEFF", "070304F79D0E1C17", DECISION_CHARISMA_COEFF);
            WriteIntField(fs, "DEFAULT_RISK_CHANCE", "4705937860057A3E", DEFAULT_RISK_CHANCE);
            WriteIntField(fs, "DECISION_WILLPOWER_COEFF", "634B2DA7FE06F287", DECISION_WILLPOWER_COEFF);
            WriteIntField(fs, "RISKINESS_MULTIPLIER", "03E8677BF406D97D", RISKINESS_MULTIPLIER);
            WriteIntField(fs, "CRAFT_MAX_UNSKILL_CHANCE", "00C30F1DA38B0CA8", CRAFT_MAX_UNSKILL_CHANCE);
            WriteIntField(fs, "CRAFT_SKILL_BONUS", "1DC30F1D505725CA", CRAFT_SKILL_BONUS);
            WriteIntField(fs, "CRAFT_MIN_CHANCE", "03830F1D47319A4F", CRAFT_MIN_CHANCE);
            WriteIntField(fs, "TRAVEL_SPEED", "2E832378A5725FAE", TRAVEL_SPEED);
            WriteIntField(fs, "BASIC_EXAM_SUCCESS", "0E0346008178C8C7", BASIC_EXAM_SUCCESS);
            WriteIntField(fs, "MIN_SKILL_TO_TEACH", "5702EDF275BFA97C", MIN_SKILL_TO_TEACH);
            WriteIntField(fs, "MAX_BOOK_SKILL_OVER", "63C7C59E7F02334E", MAX_BOOK_SKILL_OVER);
            WriteIntField(fs, "EVENT_SKIP_CHANCE", "5AFC1B5C45086C68", EVENT_SKIP_CHANCE);
            WriteIntField(fs, "ESCAPE_CHANCE", "130EF1725505B71A", ESCAPE_CHANCE);
            WriteIntField(fs, "GATHER_RADIUS", "0748C087AA04E347", GATHER_RADIUS);
            WriteIntField(fs, "MAX_BOOK_KNOWLEDGE_DELTA", "03D38A076B0113D8", MAX_BOOK_KNOWLEDGE_DELTA);
            WriteIntField(fs, "MAX_BOOK_KNOWLEDGE", "27B117AE280779DA", MAX_BOOK_KNOWLEDGE);
            WriteIntField(fs, "SPIRE_SCOUTING_BONUS_PER_FLOOR", "6EC33199A26DD04B", SPIRE_SCOUTING_BONUS_PER_FLOOR);
            WriteIntField(fs, "SPIRE_SCOUTING_RADIUS", "3D4331997A840B0F", SPIRE_SCOUTING_RADIUS);
            WriteIntField(fs, "EXPLORE_RADIUS", "62C33199607C894E", EXPLORE_RADIUS);
            WriteIntField(fs, "SCOUTING_RADIUS", "5A4331995ACF6E19", SCOUTING_RADIUS);
            WriteIntField(fs, "EXPLORATION_BASE", "07033970B1779FED", EXPLORATION_BASE);
            WriteIntField(fs, "EXPLORATION_PER_HUMAN", "27833970B5977498", EXPLORATION_PER_HUMAN);
            WriteIntField(fs, "EXPLORATION_NEED", "68033970B88CA4F8", EXPLORATION_NEED);
            WriteIntField(fs, "EXPLORATION_LOCATION_BONUS", "17033970F309502A", EXPLORATION_LOCATION_BONUS);
            WriteIntField(fs, "MAX_LOCATION_EVENTS", "0692D9FBA006797E", MAX_LOCATION_EVENTS);
            WriteIntField(fs, "FUNDAMENTAL_BASE_EXP", "7E8BFD9AA7093F6C", FUNDAMENTAL_BASE_EXP);
            WriteIntField(fs, "FUNDAMENTAL_LEVEL_DIVIDER", "2F8BFDA37E093F6E", FUNDAMENTAL_LEVEL_DIVIDER);
            WriteIntField(fs, "MAX_STAT", "23827E83A961A89F", MAX_STAT);
            WriteIntField(fs, "STAT_SUCCESS_CHANCE_BASIC", "6FC15C038E04726D", STAT_SUCCESS_CHANCE_BASIC);
            WriteIntField(fs, "STAT_SUCCESS_CHANCE_PER_LEVEL", "71C15C53F6047333", STAT_SUCCESS_CHANCE_PER_LEVEL);
            WriteIntField(fs, "MIN_STAT_SUM", "4BAE73A8110583A1", MIN_STAT_SUM);
            WriteIntField(fs, "MAX_STAT_SUM", "3BAE73BC8F0583A5", MAX_STAT_SUM);
            WriteIntField(fs, "ENERGY_LIMIT", "4643281C97058B0C", ENERGY_LIMIT);
            WriteIntField(fs, "START_MAX_ENERGY", "597CA5B01803A388", START_MAX_ENERGY);
            WriteIntField(fs, "RANDOM_MAX_ENERGY", "317CA5C40503A38A", RANDOM_MAX_ENERGY);
            WriteIntField(fs, "MAX_ENERGY_PER_WILLPOWER", "1F7CA5D2B003A38C", MAX_ENERGY_PER_WILLPOWER);
            WriteIntField(fs, "ENERGY_FOR_SLEEP", "7530314177010F28", ENERGY_FOR_SLEEP);
            WriteIntField(fs, "ENERGY_FOR_SLEEP_HOUR_BONUS", "0930316974010F2A", ENERGY_FOR_SLEEP_HOUR_BONUS);
            WriteIntField(fs, "ENERGY_LACK_DAMAGE", "13F1F8362C091557", ENERGY_LACK_DAMAGE);
            WriteIntField(fs, "ENERGY_FOR_PRACTICE", "0E3879D9A2066841", ENERGY_FOR_PRACTICE);
            // A setting whose value is zero is skipped by WriteIntField exactly like any other
            // zero. For example, MIN_MOOD = 0 with MAX_MOOD = 100 yields an item for MAX_MOOD
            // only.
            WriteIntField(fs, "MIN_MOOD", "118324FEB3469FCA", MIN_MOOD);
            WriteIntField(fs, "MAX_MOOD", "31C324FEB1008E21", MAX_MOOD);
            WriteIntField(fs, "MOOD_CHAT_INTERVAL_DROP", "23749536B4C0A218", MOOD_CHAT_INTERVAL_DROP);
            WriteIntField(fs, "DEEP_SLEEP_WISH", "2B709E2F9A31A20B", DEEP_SLEEP_WISH);
            WriteIntField(fs, "SLEEPY_CONDITION", "1B709D4B1C79A209", SLEEPY_CONDITION);
            WriteIntField(fs, "HUNGER_FOR_WORK", "064305720D3CF656", HUNGER_FOR_WORK);
            WriteIntField(fs, "HUNGER_FOR_HOUR", "0943057207E8C0F2", HUNGER_FOR_HOUR);
            WriteIntField(fs, "MAX_FOOD", "4E8304C9AD32AEBF", MAX_FOOD);
            WriteIntField(fs, "MAX_STARVING", "620304C95CE31F19", MAX_STARVING);
            WriteIntField(fs, "WILL_EAT", "3D8304C9A8197789", WILL_EAT);
            WriteIntField(fs, "STARVING", "3B0304C95C31C97A", STARVING);
            WriteIntField(fs, "HUNGRY", "340304C95B2A45DF", HUNGRY);
            WriteIntField(fs, "HUNGER_FOR_DAY", "534387740A06736E", HUNGER_FOR_DAY);
            WriteIntField(fs, "MAX_SKILL", "0DC27E83B586AB34", MAX_SKILL);
            WriteIntField(fs, "EXP_FOR_EXAM", "28434602941E7962", EXP_FOR_EXAM);
            WriteIntField(fs, "EXP_FOR_LEVEL", "6682B0AD47EEAE9F", EXP_FOR_LEVEL);
            WriteIntField(fs, "EXP_ADD_PER_LEVEL", "0BB6771460FDF2FC", EXP_ADD_PER_LEVEL);
            WriteIntField(fs, "EXP_GAIN_MULT_PR", "6142AA760BCDC245", EXP_GAIN_MULT_PR);
            WriteIntField(fs, "EXP_GAIN_MULT_TH", "7482AA75FE6FD90D", EXP_GAIN_MULT_TH);
            WriteIntField(fs, "EXP_GAIN_LIMIT_PR", "4002AA75CAE7F3B0", EXP_GAIN_LIMIT_PR);
            WriteIntField(fs, "EXP_GAIN_LIMIT_TH", "1202AA6629C8CE4E", EXP_GAIN_LIMIT_TH);
            WriteIntField(fs, "SKILL_SUCCESS_CHANCE_BASIC", "3BB6824EC523F56E", SKILL_SUCCESS_CHANCE_BASIC);
            // The name strings are written exactly as given, so the three SKILL_SUCCES entries
            // appear in the output with that text. That text is the same as the member passed on
            // each line.
            WriteIntField(fs, "SKILL_SUCCES_CHANCE_MIN", "1FB682C80E53F5FE", SKILL_SUCCES_CHANCE_MIN);
            WriteIntField(fs, "SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL", "73B68273873FF58A", SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL);
            WriteIntField(fs, "SKILL_SUCCES_CHANCE_PER_THEORY_LVL", "5BB682950B5EF5A6", SKILL_SUCCES_CHANCE_PER_THEORY_LVL);
            WriteIntField(fs, "SKILL_SUCCES_CHANCE_CRAFT_PENALTY", "07B682ACD78EF5D2", SKILL_SUCCES_CHANCE_CRAFT_PENALTY);
            WriteIntField(fs, "INTEREST_PROGRESS_LIMIT", "3749D5488605576C", INTEREST_PROGRESS_LIMIT);
            WriteIntField(fs, "THEORY_LEVEL_CAP", "7F405D23F707D179", THEORY_LEVEL_CAP);
            WriteIntField(fs, "SKILL_CHECK_EXP_BASE", "5E8BFBEDF3084D84", SKILL_CHECK_EXP_BASE);
            WriteIntField(fs, "SKILL_CHECK_LEVEL_MULTIPLIER", "648BFC011A084D88", SKILL_CHECK_LEVEL_MULTIPLIER);
            WriteIntField(fs, "SKILL_FAIL_PENALTY", "7E8BFC843E08C6BD", SKILL_FAIL_PENALTY);
            WriteIntField(fs, "STAMINA_LIMIT", "0543284F0C058B0E", STAMINA_LIMIT);
            WriteIntField(fs, "BASIC_STAMINA", "4E02B27D1CF765FB", BASIC_STAMINA);
            WriteIntField(fs, "STAMINA_HEALTH_BONUS", "3CC2B27D28D9A99B", STAMINA_HEALTH_BONUS);
            WriteIntField(fs, "STAMINA_WILLPOWER_BONUS", "2AC2B30C7148D88F", STAMINA_WILLPOWER_BONUS);
            WriteIntField(fs, "TIRED_STAMINA_PERCENT", "29736765FC03A81B", TIRED_STAMINA_PERCENT);
            WriteIntField(fs, "STAMINA_FOR_SLEEP_HOUR_BONUS", "516B4CF5DA28A0B6", STAMINA_FOR_SLEEP_HOUR_BONUS);
            WriteIntField(fs, "STAMINA_FOR_SLEEP", "056B4CD8B0C0A0B4", STAMINA_FOR_SLEEP);
            WriteIntField(fs, "STAMINA_FOR_REST", "3F6B4CBFA1BAA0B2", STAMINA_FOR_REST);
            WriteIntField(fs, "STAMINA_FOR_WORK", "0D6B4CA2BC58A0B0", STAMINA_FOR_WORK);
            WriteIntField(fs, "EXHAUSTED_STAMINA_PERCENT", "5F5481AEBE06AB48", EXHAUSTED_STAMINA_PERCENT);
            WriteIntField(fs, "CURSE_MULT", "64475BD3FC08E9DD", CURSE_MULT);
            WriteIntField(fs, "RANDOM_PERKS", "24026DFE79223E48", RANDOM_PERKS);
            WriteIntField(fs, "HEALTH_CAP", "44428C8F75E34C9D", HEALTH_CAP);
            WriteIntField(fs, "ORIGIN_BIOME_RADIUS", "700305A9A79659C3", ORIGIN_BIOME_RADIUS);
            WriteIntField(fs, "NORMAL_PAIN_TASTE", "53433BBB66D54A33", NORMAL_PAIN_TASTE);
            WriteIntField(fs, "NORMAL_STOMACH_SENSITIVITY", "06C33EE1ACFC9833", NORMAL_STOMACH_SENSITIVITY);
            WriteIntField(fs, "MIN_EFFICIENCY", "6B68889C5D0307E1", MIN_EFFICIENCY);
            WriteIntField(fs, "MAX_SLEEP_TIME_BONUS", "156B4D10C9FFA0B8", MAX_SLEEP_TIME_BONUS);
            WriteIntField(fs, "CARRY_CAPACITY", "096A374B0705CA49", CARRY_CAPACITY);
            WriteIntField(fs, "CARRY_PER_HEALTH", "3676E2174104501F", CARRY_PER_HEALTH);
            WriteIntField(fs, "IDLE_PRIORITY", "0E0C4A03660BB46D", IDLE_PRIORITY);
            WriteIntField(fs, "PERK_UNCOVER_CHANCE", "5BF1DECBAA0605A3", PERK_UNCOVER_CHANCE);
            WriteIntField(fs, "DANGER_COEFF", "6B62F144760A8181", DANGER_COEFF);
            WriteIntField(fs, "MIN_PERSONALITY_TRAITS", "1FEAD1A58305901F", MIN_PERSONALITY_TRAITS);
            WriteIntField(fs, "MAX_PERSONALITY_TRAITS", "2F9CB94714056156", MAX_PERSONALITY_TRAITS);
            WriteIntField(fs, "HP_MULT", "0607CCCE760753D2", HP_MULT);
            WriteIntField(fs, "DEFAULT_DANGER_LEVEL", "3D54671B5806337D", DEFAULT_DANGER_LEVEL);
            // HOURS_IN_DAY and DAYS_IN_YEAR are saved like every other setting. No range check
            // happens here, so a negative count is written as it is, and only zero is filtered out
            // inside WriteIntField.
            WriteIntField(fs, "HOURS_IN_DAY", "6FC28A4A68468517", HOURS_IN_DAY);
            WriteIntField(fs, "DAYS_IN_YEAR", "52428A4A6D3E7C81", DAYS_IN_YEAR);
            WriteIntField(fs, "STARTING_APPRENTICES", "297C9D495D38AB06", STARTING_APPRENTICES);
            WriteIntField(fs, "KNOWLEDGE_BONUS_PROGRESS", "03C4E192AF06714E", KNOWLEDGE_BONUS_PROGRESS);
            // START_HOUR is the last field written. A start hour of 0 produces no item, so a
            // record saved with that value has no START_HOUR entry at all.
            WriteIntField(fs, "START_HOUR", "07378886C206FB5B", START_HOUR);
            // A new FSItem is created for the closing marker, so ClassID, ListType, FieldType and
            // KeyValue are not assigned on it. Only Name and FieldID repeat the opening item's
            // values, which lets the two markers be matched by name and id.
            item = new FSItem('E');
            item.Name = objName;
            item.FieldID = objID;
            // This is the last write of the record. There is no try block in Save, so if any
            // earlier fs.Write throws, the exception leaves the method and this closing item is
            // never written.
            fs.Write(item);
        }

        /// <summary>
        /// Writes one field as a 'P' item with FieldType "Int" and the value as decimal text. No
        /// object name or id is set on the item. It relies on Save having already written the
        /// opening item and writing the closing item afterwards.
        /// </summary>
        private static void WriteIntField(FileStringSaver fs, string name, string fieldId, int value)
        {
            // Zero is treated as nothing to save. For value 0 the method returns before creating
            // an item, while for value 6 it writes an item whose Value is "6". Negative values are
            // not skipped and are written like positive ones.
            if (value == 0)
            {
                return;
            }
            FSItem item = new FSItem('P');
            item.Name = name;
            item.FieldType = "Int";
            item.FieldID = fieldId;
            // int.ToString() formats with the current culture, which for an int affects only the
            // negative sign. Under the invariant culture, for example, -15 becomes "-15" and 250
            // becomes "250".
            item.Value = value.ToString();
            fs.Write(item);
        }
    }
}
