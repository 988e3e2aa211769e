/*
 * Builds, once, a lookup table that maps hashed keys to small handlers, each of which reads one
 * Int32 from a GBufferReader and stores it in a matching static field of CONST. The static
 * constructor fills CONST.ReadField with 137 handlers. Each handler is stored under two keys: one
 * hashed from the field's name plus the tag "int", and one hashed from a numeric pair whose second
 * value is 1L in every entry. Loading code looks up a key and calls the handler with a reader
 * positioned at that value. The handler advances the reader and overwrites the field.
 */
namespace LogicEngine
{
	public static partial class CONST
	{
		/// <summary>
		/// As an explicit static constructor, this body runs exactly once, before the first access
		/// to any static member of CONST, ReadField included. A caller that touches CONST.ReadField
		/// therefore sees the table already populated. If any statement here threw, the runtime
		/// would wrap the error in a TypeInitializationException, and every later use of CONST in
		/// that process would fail the same way.
		/// </summary>
		static CONST()
		{
			// A new dictionary replaces whatever ReadField held, so the table holds only the
			// entries assigned below. The default string comparer matches keys exactly and
			// ordinally. Every store uses the indexer, which overwrites an existing key instead of
			// throwing. If two keys ever came out equal, the handler registered later would
			// silently win.
			CONST.ReadField = new System.Collections.Generic.Dictionary<string, CONST.DReadCONSTField>();
			// The chained assignment stores one delegate instance under two keys. Both index
			// expressions are evaluated first, then the numeric-key store runs, then the same
			// value goes under the name key, so both lookups reach the identical handler. If
			// GetHash returned the same string for both forms, the dictionary would hold a single
			// entry for this field instead of two.
			CONST.ReadField[Utils.GetHash("SPIRE_START_ENERGY", "int")] = CONST.ReadField[Utils.GetHash(7867773347717777174L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				// br.ReadInt32() consumes one Int32 and moves the reader forward, so the handler
				// must run exactly when the reader sits at this field's value. Calling it at the
				// wrong spot shifts every later read. The value goes in unchecked: negatives, zero
				// and int.MinValue or int.MaxValue are stored as given.
				CONST.SPIRE_START_ENERGY = br.ReadInt32();
			});
			// Every block from here on has the same shape: a name string with "int", a numeric key
			// with 1L, and a delegate that assigns the named field. Adding a constant means adding
			// a block like this with its own field, its own name string and a numeric key that no
			// other block uses.
			CONST.ReadField[Utils.GetHash("BUILD_COST_PER_LEVEL", "int")] = CONST.ReadField[Utils.GetHash(2478604885537620501L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.BUILD_COST_PER_LEVEL = br.ReadInt32();
			});
			// The name passed to GetHash is a literal string, not read from the field by
			// reflection. Renaming the BUILD_COST_PER_ROOM field alone leaves the key hashed from
			// the old text. The key follows the string, not the field.
			CONST.ReadField[Utils.GetHash("BUILD_COST_PER_ROOM", "int")] = CONST.ReadField[Utils.GetHash(2550662775475307134L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.BUILD_COST_PER_ROOM = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("ROOMS_UPKEEP_INCREMENT", "int")] = CONST.ReadField[Utils.GetHash(4856506036565344990L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.ROOMS_UPKEEP_INCREMENT = br.ReadInt32();
			});
			// Handlers return void, so success shows only as the new value in the field. If
			// ReadInt32 throws, the assignment never happens, CALL_MIN_ENERGY keeps its earlier
			// value, and the exception reaches whoever invoked the handler.
			CONST.ReadField[Utils.GetHash("CALL_MIN_ENERGY", "int")] = CONST.ReadField[Utils.GetHash(4589720077116788913L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.CALL_MIN_ENERGY = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("CALL_PER_APPRENTICE", "int")] = CONST.ReadField[Utils.GetHash(5454411273033109685L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.CALL_PER_APPRENTICE = br.ReadInt32();
			});
			// A stream that carries this key twice runs the handler twice. The second value
			// replaces the first, because each call is a plain assignment with no accumulation.
			CONST.ReadField[Utils.GetHash("CALL_REJECT_PENALTY", "int")] = CONST.ReadField[Utils.GetHash(6030872126587031737L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.CALL_REJECT_PENALTY = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("CALL_MAX_CHANCE", "int")] = CONST.ReadField[Utils.GetHash(6319102567381356733L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.CALL_MAX_CHANCE = br.ReadInt32();
			});
			// Nothing here clamps CALL_PERCENT_ENERGY to any range. Whatever Int32 the stream
			// carries, from int.MinValue to int.MaxValue, lands in the field unchanged.
			CONST.ReadField[Utils.GetHash("CALL_PERCENT_ENERGY", "int")] = CONST.ReadField[Utils.GetHash(6895563448634462401L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.CALL_PERCENT_ENERGY = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("CALL_TODAY_PERCENT", "int")] = CONST.ReadField[Utils.GetHash(1707418156697847916L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.CALL_TODAY_PERCENT = br.ReadInt32();
			});
			// A zero or negative MAX_LOG_ENTRIES is stored as readily as a positive one. Any
			// meaning given to such values belongs to the code that reads the field.
			CONST.ReadField[Utils.GetHash("MAX_LOG_ENTRIES", "int")] = CONST.ReadField[Utils.GetHash(3191363158287936701L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MAX_LOG_ENTRIES = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("START_BOOKS", "int")] = CONST.ReadField[Utils.GetHash(4942535378646431140L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.START_BOOKS = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("MAX_BOOKS_IN_SKILL", "int")] = CONST.ReadField[Utils.GetHash(6743987857117248343L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MAX_BOOKS_IN_SKILL = br.ReadInt32();
			});
			// Each anonymous delegate captures no local variables; it only writes a static field.
			// The handlers therefore hold no per-load state, and the one shared table serves every
			// load.
			CONST.ReadField[Utils.GetHash("TEACH_BASE_EXP", "int")] = CONST.ReadField[Utils.GetHash(8614237815775355761L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.TEACH_BASE_EXP = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("TEACH_LEVEL_DIFF_MULTIPLIER", "int")] = CONST.ReadField[Utils.GetHash(7389258758167651187L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.TEACH_LEVEL_DIFF_MULTIPLIER = br.ReadInt32();
			});
			// DAMAGE_RANDOMNESS and CRITICAL_HIT get separate handlers and keys, so loading one
			// never touches the other, even though they sit next to each other here.
			CONST.ReadField[Utils.GetHash("DAMAGE_RANDOMNESS", "int")] = CONST.ReadField[Utils.GetHash(4898850628493079962L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.DAMAGE_RANDOMNESS = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("CRITICAL_HIT", "int")] = CONST.ReadField[Utils.GetHash(2304770497311028477L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.CRITICAL_HIT = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("TREATMENT_INTERVAL", "int")] = CONST.ReadField[Utils.GetHash(271582189039521886L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.TREATMENT_INTERVAL = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("SKILL_HEAL", "int")] = CONST.ReadField[Utils.GetHash(2300296211858959763L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.SKILL_HEAL = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("BOOK_LITERACY_EXP", "int")] = CONST.ReadField[Utils.GetHash(704750342918877853L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.BOOK_LITERACY_EXP = br.ReadInt32();
			});
			// A zero BOOK_LITERACY_DIVIDER is accepted like any other value. Whether zero is
			// tolerated is settled where the field is used, not at load time.
			CONST.ReadField[Utils.GetHash("BOOK_LITERACY_DIVIDER", "int")] = CONST.ReadField[Utils.GetHash(5604665925061194628L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.BOOK_LITERACY_DIVIDER = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("BOOK_EXP", "int")] = CONST.ReadField[Utils.GetHash(1988341628334880271L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.BOOK_EXP = br.ReadInt32();
			});
			// Registration order carries no meaning for lookups: the dictionary finds
			// BOOK_LITERACY_MULTIPLIER by key, so blocks could be reordered without changing which
			// handler a key reaches.
			CONST.ReadField[Utils.GetHash("BOOK_LITERACY_MULTIPLIER", "int")] = CONST.ReadField[Utils.GetHash(5447106473891313169L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.BOOK_LITERACY_MULTIPLIER = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("RESEARCH_WORK", "int")] = CONST.ReadField[Utils.GetHash(5712649161607018358L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.RESEARCH_WORK = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("RESEARCH_WORK_PER_LEVEL", "int")] = CONST.ReadField[Utils.GetHash(4271497345742731170L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.RESEARCH_WORK_PER_LEVEL = br.ReadInt32();
			});
			// RESEARCH_WORK and RESEARCH_EXPERIMENT_WORK share a prefix, but their name strings
			// and numeric keys differ. The dictionary matches whole keys only, so each key reaches
			// only its own handler.
			CONST.ReadField[Utils.GetHash("RESEARCH_EXPERIMENT_WORK", "int")] = CONST.ReadField[Utils.GetHash(5712648279897208589L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.RESEARCH_EXPERIMENT_WORK = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("RESEARCH_ENERGY_PER_LEVEL", "int")] = CONST.ReadField[Utils.GetHash(7693175125159740493L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.RESEARCH_ENERGY_PER_LEVEL = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("RESEARCH_ENERGY_COST", "int")] = CONST.ReadField[Utils.GetHash(4594698505830040649L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.RESEARCH_ENERGY_COST = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("RESEARCH_BASE_EXP", "int")] = CONST.ReadField[Utils.GetHash(904089462408436766L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.RESEARCH_BASE_EXP = br.ReadInt32();
			});
			// Because every field is an int, values that act as multipliers, such as
			// RESEARCH_LEVEL_MULTIPLIER, can only be whole numbers. Any finer scaling has to come
			// from how the value is used.
			CONST.ReadField[Utils.GetHash("RESEARCH_LEVEL_MULTIPLIER", "int")] = CONST.ReadField[Utils.GetHash(4506969205258017826L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.RESEARCH_LEVEL_MULTIPLIER = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("EXPERIMENTING_BASE_EXP", "int")] = CONST.ReadField[Utils.GetHash(2201128589247108303L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.EXPERIMENTING_BASE_EXP = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("EXPERIMENTING_LEVEL_MULTIPLIER", "int")] = CONST.ReadField[Utils.GetHash(6164296296330417363L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.EXPERIMENTING_LEVEL_MULTIPLIER = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("EXPERIMENTING_OPEN_KNOWLEDGE", "int")] = CONST.ReadField[Utils.GetHash(1624668672918834560L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.EXPERIMENTING_OPEN_KNOWLEDGE = br.ReadInt32();
			});
			// LEADER_RELATIONSHIP_COEFF is also stored as a whole number. A stream cannot express
			// a fractional coefficient through this handler.
			CONST.ReadField[Utils.GetHash("LEADER_RELATIONSHIP_COEFF", "int")] = CONST.ReadField[Utils.GetHash(4543453438310413147L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.LEADER_RELATIONSHIP_COEFF = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("DECISION_CHARISMA_COEFF", "int")] = CONST.ReadField[Utils.GetHash(505253044734008343L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.DECISION_CHARISMA_COEFF = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("DEFAULT_RISK_CHANCE", "int")] = CONST.ReadField[Utils.GetHash(5117658696792767038L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.DEFAULT_RISK_CHANCE = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("DECISION_WILLPOWER_COEFF", "int")] = CONST.ReadField[Utils.GetHash(7154862632552821383L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.DECISION_WILLPOWER_COEFF = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("RISKINESS_MULTIPLIER", "int")] = CONST.ReadField[Utils.GetHash(281588758783383933L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.RISKINESS_MULTIPLIER = br.ReadInt32();
			});
			// CRAFT_MAX_UNSKILL_CHANCE and CRAFT_MIN_CHANCE are loaded by separate handlers with
			// no check between them. If a stream gives 10 for the maximum and 20 for the minimum,
			// both handlers run and store 10 and 20 unchanged.
			CONST.ReadField[Utils.GetHash("CRAFT_MAX_UNSKILL_CHANCE", "int")] = CONST.ReadField[Utils.GetHash(54904240430845096L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.CRAFT_MAX_UNSKILL_CHANCE = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("CRAFT_SKILL_BONUS", "int")] = CONST.ReadField[Utils.GetHash(2144574466134844874L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.CRAFT_SKILL_BONUS = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("CRAFT_MIN_CHANCE", "int")] = CONST.ReadField[Utils.GetHash(253062622485781071L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.CRAFT_MIN_CHANCE = br.ReadInt32();
			});
			// Fields whose keys never appear in a stream, TRAVEL_SPEED included, keep whatever
			// they held before loading. Only handlers that are actually looked up and invoked
			// change anything.
			CONST.ReadField[Utils.GetHash("TRAVEL_SPEED", "int")] = CONST.ReadField[Utils.GetHash(3351561548772564910L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.TRAVEL_SPEED = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("BASIC_EXAM_SUCCESS", "int")] = CONST.ReadField[Utils.GetHash(1009727709447243975L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.BASIC_EXAM_SUCCESS = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("MIN_SKILL_TO_TEACH", "int")] = CONST.ReadField[Utils.GetHash(6269835256866515324L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MIN_SKILL_TO_TEACH = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("MAX_BOOK_SKILL_OVER", "int")] = CONST.ReadField[Utils.GetHash(7189932614646641486L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MAX_BOOK_SKILL_OVER = br.ReadInt32();
			});
			// EVENT_SKIP_CHANCE and ESCAPE_CHANCE are plain ints like the rest. Nothing here ties
			// them to 0..100 or to each other.
			CONST.ReadField[Utils.GetHash("EVENT_SKIP_CHANCE", "int")] = CONST.ReadField[Utils.GetHash(6556145240653720680L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.EVENT_SKIP_CHANCE = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("ESCAPE_CHANCE", "int")] = CONST.ReadField[Utils.GetHash(1373300409749583642L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.ESCAPE_CHANCE = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("GATHER_RADIUS", "int")] = CONST.ReadField[Utils.GetHash(524881045494227783L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.GATHER_RADIUS = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("MAX_BOOK_KNOWLEDGE_DELTA", "int")] = CONST.ReadField[Utils.GetHash(275715766664369112L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MAX_BOOK_KNOWLEDGE_DELTA = br.ReadInt32();
			});
			// MAX_BOOK_KNOWLEDGE_DELTA and MAX_BOOK_KNOWLEDGE are set independently. Loading one
			// leaves the other as it was, so a partial stream can leave this pair half updated.
			CONST.ReadField[Utils.GetHash("MAX_BOOK_KNOWLEDGE", "int")] = CONST.ReadField[Utils.GetHash(2860093275120302554L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MAX_BOOK_KNOWLEDGE = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("SPIRE_SCOUTING_BONUS_PER_FLOOR", "int")] = CONST.ReadField[Utils.GetHash(7981277500555513931L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.SPIRE_SCOUTING_BONUS_PER_FLOOR = br.ReadInt32();
			});
			// SPIRE_SCOUTING_RADIUS, EXPLORE_RADIUS and SCOUTING_RADIUS each have their own
			// handler. A negative or zero radius from the stream is stored without comment.
			CONST.ReadField[Utils.GetHash("SPIRE_SCOUTING_RADIUS", "int")] = CONST.ReadField[Utils.GetHash(4414426595008449295L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.SPIRE_SCOUTING_RADIUS = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("EXPLORE_RADIUS", "int")] = CONST.ReadField[Utils.GetHash(7116586370994047310L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.EXPLORE_RADIUS = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("SCOUTING_RADIUS", "int")] = CONST.ReadField[Utils.GetHash(6504096821576429081L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.SCOUTING_RADIUS = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("EXPLORATION_BASE", "int")] = CONST.ReadField[Utils.GetHash(505310739372154861L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.EXPLORATION_BASE = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("EXPLORATION_PER_HUMAN", "int")] = CONST.ReadField[Utils.GetHash(2847182545674007704L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.EXPLORATION_PER_HUMAN = br.ReadInt32();
			});
			// The four EXPLORATION_ fields are registered back to back, but the keys are
			// unrelated. A stream may carry any subset of them, in any order.
			CONST.ReadField[Utils.GetHash("EXPLORATION_NEED", "int")] = CONST.ReadField[Utils.GetHash(7494897361169982712L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.EXPLORATION_NEED = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("EXPLORATION_LOCATION_BONUS", "int")] = CONST.ReadField[Utils.GetHash(1658232245079068714L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.EXPLORATION_LOCATION_BONUS = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("MAX_LOCATION_EVENTS", "int")] = CONST.ReadField[Utils.GetHash(473680585572120958L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MAX_LOCATION_EVENTS = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("FUNDAMENTAL_BASE_EXP", "int")] = CONST.ReadField[Utils.GetHash(9118660711210893164L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.FUNDAMENTAL_BASE_EXP = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("FUNDAMENTAL_LEVEL_DIVIDER", "int")] = CONST.ReadField[Utils.GetHash(3426110820181426030L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.FUNDAMENTAL_LEVEL_DIVIDER = br.ReadInt32();
			});
			// MAX_STAT is only read in here. Nothing in this body compares it with MAX_SKILL,
			// HEALTH_CAP or the stat sums.
			CONST.ReadField[Utils.GetHash("MAX_STAT", "int")] = CONST.ReadField[Utils.GetHash(2558746642247428255L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MAX_STAT = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("STAT_SUCCESS_CHANCE_BASIC", "int")] = CONST.ReadField[Utils.GetHash(8052818779052470893L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.STAT_SUCCESS_CHANCE_BASIC = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("STAT_SUCCESS_CHANCE_PER_LEVEL", "int")] = CONST.ReadField[Utils.GetHash(8196934312470541107L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.STAT_SUCCESS_CHANCE_PER_LEVEL = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("MIN_STAT_SUM", "int")] = CONST.ReadField[Utils.GetHash(5453423364469523361L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MIN_STAT_SUM = br.ReadInt32();
			});
			// MIN_STAT_SUM and MAX_STAT_SUM are loaded separately. With 60 for the minimum and 40
			// for the maximum, the table stores 60 and 40 as given, and any code that relies on
			// min not exceeding max has to handle that case itself.
			CONST.ReadField[Utils.GetHash("MAX_STAT_SUM", "int")] = CONST.ReadField[Utils.GetHash(4300501947875951525L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MAX_STAT_SUM = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("ENERGY_LIMIT", "int")] = CONST.ReadField[Utils.GetHash(5062934509352487692L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.ENERGY_LIMIT = br.ReadInt32();
			});
			// START_MAX_ENERGY, RANDOM_MAX_ENERGY and ENERGY_LIMIT arrive through three
			// independent handlers. A start value larger than the limit is kept as is.
			CONST.ReadField[Utils.GetHash("START_MAX_ENERGY", "int")] = CONST.ReadField[Utils.GetHash(6448210942223426440L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.START_MAX_ENERGY = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("RANDOM_MAX_ENERGY", "int")] = CONST.ReadField[Utils.GetHash(3565907266286887818L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.RANDOM_MAX_ENERGY = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("MAX_ENERGY_PER_WILLPOWER", "int")] = CONST.ReadField[Utils.GetHash(2268870636602631052L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MAX_ENERGY_PER_WILLPOWER = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("ENERGY_FOR_SLEEP", "int")] = CONST.ReadField[Utils.GetHash(8444303458558873384L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.ENERGY_FOR_SLEEP = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("ENERGY_FOR_SLEEP_HOUR_BONUS", "int")] = CONST.ReadField[Utils.GetHash(662083474211016490L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.ENERGY_FOR_SLEEP_HOUR_BONUS = br.ReadInt32();
			});
			// ENERGY_LACK_DAMAGE follows the same two-key pattern. Its numeric key, like every
			// other one here, is used only as an input to GetHash, never as a value stored in a
			// field.
			CONST.ReadField[Utils.GetHash("ENERGY_LACK_DAMAGE", "int")] = CONST.ReadField[Utils.GetHash(1437202667658614103L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.ENERGY_LACK_DAMAGE = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("ENERGY_FOR_PRACTICE", "int")] = CONST.ReadField[Utils.GetHash(1024702890859980865L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.ENERGY_FOR_PRACTICE = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("MIN_MOOD", "int")] = CONST.ReadField[Utils.GetHash(1261892996941914058L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MIN_MOOD = br.ReadInt32();
			});
			// MIN_MOOD and MAX_MOOD are independent stores with no ordering check, so a loaded
			// pair may have min above max.
			CONST.ReadField[Utils.GetHash("MAX_MOOD", "int")] = CONST.ReadField[Utils.GetHash(3585750404626943521L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MAX_MOOD = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("MOOD_CHAT_INTERVAL_DROP", "int")] = CONST.ReadField[Utils.GetHash(2554830950819209752L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MOOD_CHAT_INTERVAL_DROP = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("DEEP_SLEEP_WISH", "int")] = CONST.ReadField[Utils.GetHash(3130175668310090251L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.DEEP_SLEEP_WISH = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("SLEEPY_CONDITION", "int")] = CONST.ReadField[Utils.GetHash(1977253182341489161L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.SLEEPY_CONDITION = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("HUNGER_FOR_WORK", "int")] = CONST.ReadField[Utils.GetHash(451210375073691222L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.HUNGER_FOR_WORK = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("HUNGER_FOR_HOUR", "int")] = CONST.ReadField[Utils.GetHash(667383157098070258L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.HUNGER_FOR_HOUR = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("MAX_FOOD", "int")] = CONST.ReadField[Utils.GetHash(5657370821148192447L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MAX_FOOD = br.ReadInt32();
			});
			// MAX_FOOD, MAX_STARVING, STARVING and HUNGRY each get their own value. Nothing here
			// enforces an order among these thresholds, so a stream decides how they relate.
			CONST.ReadField[Utils.GetHash("MAX_STARVING", "int")] = CONST.ReadField[Utils.GetHash(7062493903540395801L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MAX_STARVING = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("WILL_EAT", "int")] = CONST.ReadField[Utils.GetHash(4432391722417878921L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.WILL_EAT = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("STARVING", "int")] = CONST.ReadField[Utils.GetHash(4252247736049584506L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.STARVING = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("HUNGRY", "int")] = CONST.ReadField[Utils.GetHash(3747844577766819295L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.HUNGRY = br.ReadInt32();
			});
			// HUNGER_FOR_DAY and HUNGER_FOR_HOUR are separate fields. Neither is derived from the
			// other or from HOURS_IN_DAY at load time.
			CONST.ReadField[Utils.GetHash("HUNGER_FOR_DAY", "int")] = CONST.ReadField[Utils.GetHash(5999788061041783662L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.HUNGER_FOR_DAY = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("MAX_SKILL", "int")] = CONST.ReadField[Utils.GetHash(991493972126247732L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MAX_SKILL = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("EXP_FOR_EXAM", "int")] = CONST.ReadField[Utils.GetHash(2901239561845635426L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.EXP_FOR_EXAM = br.ReadInt32();
			});
			// EXP_FOR_LEVEL and EXP_ADD_PER_LEVEL are plain stored values. No arithmetic on them
			// happens here, so overflow can only arise where they are combined.
			CONST.ReadField[Utils.GetHash("EXP_FOR_LEVEL", "int")] = CONST.ReadField[Utils.GetHash(7386660597123690143L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.EXP_FOR_LEVEL = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("EXP_ADD_PER_LEVEL", "int")] = CONST.ReadField[Utils.GetHash(843992909588853500L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.EXP_ADD_PER_LEVEL = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("EXP_GAIN_MULT_PR", "int")] = CONST.ReadField[Utils.GetHash(7008351394122809925L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.EXP_GAIN_MULT_PR = br.ReadInt32();
			});
			// The _PR and _TH suffixes are part of the exact key strings. EXP_GAIN_MULT_PR and
			// EXP_GAIN_MULT_TH hash differently, and so do their numeric keys.
			CONST.ReadField[Utils.GetHash("EXP_GAIN_MULT_TH", "int")] = CONST.ReadField[Utils.GetHash(8395460079128664333L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.EXP_GAIN_MULT_TH = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("EXP_GAIN_LIMIT_PR", "int")] = CONST.ReadField[Utils.GetHash(4612436391272903600L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.EXP_GAIN_LIMIT_PR = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("EXP_GAIN_LIMIT_TH", "int")] = CONST.ReadField[Utils.GetHash(1297786998400536142L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.EXP_GAIN_LIMIT_TH = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("SKILL_SUCCESS_CHANCE_BASIC", "int")] = CONST.ReadField[Utils.GetHash(4302769768825615726L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.SKILL_SUCCESS_CHANCE_BASIC = br.ReadInt32();
			});
			// The spelling SUCCES appears in both the field name and the hashed string. Changing
			// it in the string alone would change the key this handler is stored under.
			CONST.ReadField[Utils.GetHash("SKILL_SUCCES_CHANCE_MIN", "int")] = CONST.ReadField[Utils.GetHash(2285157656682558974L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.SKILL_SUCCES_CHANCE_MIN = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL", "int")] = CONST.ReadField[Utils.GetHash(8337995192825017738L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("SKILL_SUCCES_CHANCE_PER_THEORY_LVL", "int")] = CONST.ReadField[Utils.GetHash(6608613079865292198L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.SKILL_SUCCES_CHANCE_PER_THEORY_LVL = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("SKILL_SUCCES_CHANCE_CRAFT_PENALTY", "int")] = CONST.ReadField[Utils.GetHash(555775282889291218L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.SKILL_SUCCES_CHANCE_CRAFT_PENALTY = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("INTEREST_PROGRESS_LIMIT", "int")] = CONST.ReadField[Utils.GetHash(3983949852848772972L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.INTEREST_PROGRESS_LIMIT = br.ReadInt32();
			});
			// THEORY_LEVEL_CAP is loaded without reference to MAX_SKILL. Either may end up larger
			// than the other, depending only on the stream.
			CONST.ReadField[Utils.GetHash("THEORY_LEVEL_CAP", "int")] = CONST.ReadField[Utils.GetHash(9169431250376053113L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.THEORY_LEVEL_CAP = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("SKILL_CHECK_EXP_BASE", "int")] = CONST.ReadField[Utils.GetHash(6812815860731235716L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.SKILL_CHECK_EXP_BASE = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("SKILL_CHECK_LEVEL_MULTIPLIER", "int")] = CONST.ReadField[Utils.GetHash(7245161507217493384L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.SKILL_CHECK_LEVEL_MULTIPLIER = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("SKILL_FAIL_PENALTY", "int")] = CONST.ReadField[Utils.GetHash(9118659515448346301L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.SKILL_FAIL_PENALTY = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("STAMINA_LIMIT", "int")] = CONST.ReadField[Utils.GetHash(379191113598470926L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.STAMINA_LIMIT = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("BASIC_STAMINA", "int")] = CONST.ReadField[Utils.GetHash(5621251535338431995L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.BASIC_STAMINA = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("STAMINA_HEALTH_BONUS", "int")] = CONST.ReadField[Utils.GetHash(4378258038383552923L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.STAMINA_HEALTH_BONUS = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("STAMINA_WILLPOWER_BONUS", "int")] = CONST.ReadField[Utils.GetHash(3081221961096419471L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.STAMINA_WILLPOWER_BONUS = br.ReadInt32();
			});
			// TIRED_STAMINA_PERCENT and EXHAUSTED_STAMINA_PERCENT are independent ints. Their
			// relative order and range are not checked here.
			CONST.ReadField[Utils.GetHash("TIRED_STAMINA_PERCENT", "int")] = CONST.ReadField[Utils.GetHash(2986844665594226715L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.TIRED_STAMINA_PERCENT = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("STAMINA_FOR_SLEEP_HOUR_BONUS", "int")] = CONST.ReadField[Utils.GetHash(5866867558390997174L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.STAMINA_FOR_SLEEP_HOUR_BONUS = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("STAMINA_FOR_SLEEP", "int")] = CONST.ReadField[Utils.GetHash(390490286259740852L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.STAMINA_FOR_SLEEP = br.ReadInt32();
			});
			// STAMINA_FOR_REST, STAMINA_FOR_WORK and the sleep values are separate stores. Any
			// sign they take comes straight from the stream.
			CONST.ReadField[Utils.GetHash("STAMINA_FOR_REST", "int")] = CONST.ReadField[Utils.GetHash(4569830632833327282L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.STAMINA_FOR_REST = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("STAMINA_FOR_WORK", "int")] = CONST.ReadField[Utils.GetHash(966950806829441200L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.STAMINA_FOR_WORK = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("EXHAUSTED_STAMINA_PERCENT", "int")] = CONST.ReadField[Utils.GetHash(6869257919159249736L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.EXHAUSTED_STAMINA_PERCENT = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("CURSE_MULT", "int")] = CONST.ReadField[Utils.GetHash(7225845093163919837L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.CURSE_MULT = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("RANDOM_PERKS", "int")] = CONST.ReadField[Utils.GetHash(2594757275040235080L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.RANDOM_PERKS = br.ReadInt32();
			});
			// HEALTH_CAP is stored as read. A zero or negative cap passes through this handler
			// unchanged.
			CONST.ReadField[Utils.GetHash("HEALTH_CAP", "int")] = CONST.ReadField[Utils.GetHash(4918648290828045469L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.HEALTH_CAP = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("ORIGIN_BIOME_RADIUS", "int")] = CONST.ReadField[Utils.GetHash(8071301183397321155L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.ORIGIN_BIOME_RADIUS = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("NORMAL_PAIN_TASTE", "int")] = CONST.ReadField[Utils.GetHash(5999704804657809971L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.NORMAL_PAIN_TASTE = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("NORMAL_STOMACH_SENSITIVITY", "int")] = CONST.ReadField[Utils.GetHash(487302323676944435L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.NORMAL_STOMACH_SENSITIVITY = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("MIN_EFFICIENCY", "int")] = CONST.ReadField[Utils.GetHash(7739586164792952801L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MIN_EFFICIENCY = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("MAX_SLEEP_TIME_BONUS", "int")] = CONST.ReadField[Utils.GetHash(1543412031808315576L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MAX_SLEEP_TIME_BONUS = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("CARRY_CAPACITY", "int")] = CONST.ReadField[Utils.GetHash(678415489252575817L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.CARRY_CAPACITY = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("CARRY_PER_HEALTH", "int")] = CONST.ReadField[Utils.GetHash(3924572714802892831L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.CARRY_PER_HEALTH = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("IDLE_PRIORITY", "int")] = CONST.ReadField[Utils.GetHash(1012265394708919405L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.IDLE_PRIORITY = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("PERK_UNCOVER_CHANCE", "int")] = CONST.ReadField[Utils.GetHash(6625321493150959011L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.PERK_UNCOVER_CHANCE = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("DANGER_COEFF", "int")] = CONST.ReadField[Utils.GetHash(7738012386116403585L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.DANGER_COEFF = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("MIN_PERSONALITY_TRAITS", "int")] = CONST.ReadField[Utils.GetHash(2299881068524048415L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MIN_PERSONALITY_TRAITS = br.ReadInt32();
			});
			// MIN_PERSONALITY_TRAITS and MAX_PERSONALITY_TRAITS get no consistency check here. A
			// loaded minimum of 5 with a maximum of 3 is kept as 5 and 3.
			CONST.ReadField[Utils.GetHash("MAX_PERSONALITY_TRAITS", "int")] = CONST.ReadField[Utils.GetHash(3430820731079188822L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.MAX_PERSONALITY_TRAITS = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("HP_MULT", "int")] = CONST.ReadField[Utils.GetHash(434541076180063186L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.HP_MULT = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("DEFAULT_DANGER_LEVEL", "int")] = CONST.ReadField[Utils.GetHash(4419270501495878525L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.DEFAULT_DANGER_LEVEL = br.ReadInt32();
			});
			// HOURS_IN_DAY is a loaded value, not a language constant. Until a stream supplies it,
			// the field holds whatever it had before, and a zero from the stream is stored
			// unchanged.
			CONST.ReadField[Utils.GetHash("HOURS_IN_DAY", "int")] = CONST.ReadField[Utils.GetHash(8053151135873533207L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.HOURS_IN_DAY = br.ReadInt32();
			});
			// DAYS_IN_YEAR loads independently of HOURS_IN_DAY. Neither is recomputed from the
			// other when one changes.
			CONST.ReadField[Utils.GetHash("DAYS_IN_YEAR", "int")] = CONST.ReadField[Utils.GetHash(5927452111838018689L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.DAYS_IN_YEAR = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("STARTING_APPRENTICES", "int")] = CONST.ReadField[Utils.GetHash(2989437191089335046L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.STARTING_APPRENTICES = br.ReadInt32();
			});
			CONST.ReadField[Utils.GetHash("KNOWLEDGE_BONUS_PROGRESS", "int")] = CONST.ReadField[Utils.GetHash(271589897666982222L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.KNOWLEDGE_BONUS_PROGRESS = br.ReadInt32();
			});
			// This is the final registration. The table is complete when the constructor returns,
			// and nothing in this body adds or removes entries after that point.
			CONST.ReadField[Utils.GetHash("START_HOUR", "int")] = CONST.ReadField[Utils.GetHash(520034394346814299L, 1L)] = new CONST.DReadCONSTField(delegate(GBufferReader br)
			{
				CONST.START_HOUR = br.ReadInt32();
			});
		}
	}
}
