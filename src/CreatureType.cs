/*
 * Holds one kind of creature's data and acts on it. GetLoot and GetTradeItems wrap LootTable or
 * TradeTable in a temporary clLootTable, and HitTarget turns a rolled attack ability, or
 * DangerLevel when none is rolled, into a health change on a character. The rest copies, clears or
 * persists the same fields through paired writers and readers: fixed-order binary, keyed binary
 * with skip offsets, FSItem records, tagged text, and mod patches. Children with a nonzero static
 * id are stored as that id and resolved through the ClassCreator registries; other children are
 * written in full once per writer and referenced after that. A new field must join every writer
 * and reader.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
	#region Class CreatureType
	public partial class CreatureType : BaseObject, ISerializeBin, IHasKnowledge
	{
		/// <summary>
		/// Delegates to Knowledge.ToString when Knowledge is set, so a creature's display text
		/// comes from its Knowledge object. With no Knowledge it returns a fixed placeholder
		/// instead of dereferencing null.
		/// </summary>
		public override string ToString() { return Knowledge != null ? Knowledge.ToString() : "*No creature name*"; }
	    /// <summary>
	    /// Static hook shared by every instance. Only the parameterless constructor invokes it, so
	    /// objects built by the copy constructor or by Clone never raise it. A plain assignment
	    /// replaces earlier subscribers; callers that need several handlers must combine delegates
	    /// with +=.
	    /// </summary>
	    public static Action<CreatureType> OnObjectCreated;

        // Knowledge
        public clKnowledgeType Knowledge = null;
        /// <summary>
        /// Backs Static_ObjectID. Deserialize sets it from the StaticObjectID entry when isStatic
        /// is true, and a nonzero value marks this creature as a registered static object. The copy
        /// constructor does not copy it, so a clone starts at zero and is treated as non-static by
        /// code that checks the id.
        /// </summary>
        public long CreatureType_ObjectID;

		// Images
		public string Image;
		public string MapImage;
		public string WikiImage;

		// Rarity
		public clRarity Rarity = null;

		// LootTable
		public List<clLoot> LootTable = new List<clLoot>();

		// LootProbability
		public int LootProbability = 0;

		// MaxRandomLoot
		public int MaxRandomLoot = 0;

		// Biomes
		public List<clBiomeType> Biomes = new List<clBiomeType>();

		// Locations
		public List<clLocationType> Locations = new List<clLocationType>();

		// TradeTable
		public List<clLoot> TradeTable = new List<clLoot>();

		// BiomeGen
		public int BiomeGen = 0;

		// LocationGen
		public int LocationGen = 0;

		// MinPopulation
		public int MinPopulation = 0;

		// MaxPopulation
		public int MaxPopulation = 0;

		// StartReputation
		public clReputation StartReputation = null;

		// Groups
		public List<clCreatureGroup> Groups = new List<clCreatureGroup>();

		// Health
		public int Health = 0;

		// DangerLevel
		public int DangerLevel = 0;

		// CanEscape
		public bool CanEscape = false;

		// CanAttack
		public bool CanAttack = true;

		// BodyTargets
		public List<clBodyTarget> BodyTargets = new List<clBodyTarget>();

		// Speed
		public int Speed = 15;

		// Event
		public EventType Event = null;

		// BaseEvents
		public List<EventType> BaseEvents = new List<EventType>();

		// Constructor
		public CreatureType()
		{
		    // Field initializers have already run, so subscribers see empty lists and default
		    // values, not loaded data. DeserializeObject and DeserializeObjectVersionSafe fill the
		    // fields only after this call has returned.
		    if (OnObjectCreated != null) OnObjectCreated(this);
		}

		public clKnowledgeType GetKnowledge()
	    {
		    // Returns the field as is, which may be null; IHasKnowledge callers get the same
		    // instance that ToString formats.
		    return Knowledge;
		}
		
		public List<clItem> GetLoot()
		{
			// A new clLootTable is built on every call, so settings from one call never carry into
			// the next. Only LootTable, MaxRandomLoot and LootProbability are handed over.
			clLootTable Table = new clLootTable();
			Table.Loot = LootTable;
			Table.MaxAmount = MaxRandomLoot;
			Table.Probability = LootProbability;
			// The fixed argument 99 is passed through unchanged. GetTradeItems passes the same
			// value, so both methods differ only in the list and settings they hand over.
			return Table.GetLoot(99);
		}

		public List<clItem> GetTradeItems(int Count)
		{
			// Same construction as GetLoot but over TradeTable. Count becomes MaxAmount, so
			// GetTradeItems(3) sets MaxAmount to 3 and Probability to 100.
			clLootTable Table = new clLootTable();
			Table.Loot = TradeTable;
			Table.MaxAmount = Count;
			// Probability is pinned at 100 here rather than taken from LootProbability, so the
			// creature's loot chance has no effect on the trade list.
			Table.Probability = 100;
			return Table.GetLoot(99);
		}
		/// <summary>
		/// Applies one attack of this creature to Target. Damage comes from a rolled attack ability
		/// when there is one, otherwise from DangerLevel. An extra effect or doubling may follow,
		/// then the total is scaled by CONST.HP_MULT and passed to Target.ChangeHealth as a
		/// negative change. WriteLog is only forwarded to ChangeHealth.
		/// </summary>
		public void HitTarget(clCharacter Target, bool IsPowerfulAttack, bool WriteLog = false)
		{
		    // Collects the abilities tied to the Attack entry of GameData.Events_Obj through the
		    // inherited GetAbilityList. The list may be empty; the value DM.RollAbility returns
		    // for it decides which branch below runs.
		    List<clAbilityMod> Attacks = GetAbilityList(GameData.Events_Obj.Attack);
            clAbilityMod attack = DM.RollAbility(Attacks);

            // Calculate damage
            int Dam;
		    // With a rolled ability, Power is the base damage. A powerful attack always triggers
		    // the ability's effect; otherwise the effect triggers when the value from
		    // DM.RandomOut(100) is at most Percent. The effect is a condition on the target when
		    // Obj is a clConditionType, and double damage otherwise.
		    if (attack != null)
		    {
		        Dam = attack.AbilityItem.Power;
                // The || short-circuits, so DM.RandomOut is not called at all for a powerful
                // attack.
                if (IsPowerfulAttack || DM.RandomOut(100) <= attack.AbilityItem.Percent)
		        {
                    // The 'as' cast yields null both for any other type of Obj and for a null Obj,
                    // and both cases land in the doubling branch.
                    var Condition = attack.AbilityItem.Obj as clConditionType;
                    if (Condition != null)
                    {
                        // When the effect is a condition, damage stays at Power: a powerful attack
                        // with a condition ability applies the condition but is not doubled.
                        // Example: Power 5 with a condition gives 5 damage plus the condition,
                        // before scaling.
                        Target.AddCondition(Condition);
		            }
		            else
		            {
		                // Example: Power 5 with no condition becomes 10 before the CONST.HP_MULT
		                // scaling.
		                Dam *= 2;
		            }
		        }
            }
		    else
		    {
                // Fallback when no ability was rolled. Example: DangerLevel 3 gives 30, and 60 for
                // a powerful attack. This path has no effect roll and never applies a condition.
                Dam = DangerLevel*10;
                if (IsPowerfulAttack) Dam *= 2;
            }

            // Scaling comes after every doubling, so the fallback example ends at 60 times
            // CONST.HP_MULT for a powerful attack.
            Dam *= CONST.HP_MULT;
			// Damage is handed over as a negative change; Dam itself stays positive for the
			// branches above.
			Target.ChangeHealth(-Dam, WriteLog);
		}
	}
	#endregion

	public partial class CreatureType
	{
		public override string EditorObjectName { get; set; }
		/// <summary>
		/// Reports CreatureType_ObjectID through the base-class property. In this file's binary
		/// writers, a nonzero Static_ObjectID on a child makes them emit -2 and the id instead of
		/// the child's data.
		/// </summary>
		public override long Static_ObjectID
		{
			get { return CreatureType_ObjectID; }
		}

		/// <summary>
		/// Signature of one version-safe field reader: it consumes exactly one field's payload from
		/// br and stores the result on obj.
		/// </summary>
		private delegate void DReadCreatureTypeField(GBufferReader br, CreatureType obj);
		/// <summary>
		/// Static map from field key to reader, filled once by the static constructor and shared by
		/// all instances. Every field is registered under both key strings that
		/// SerializeBinVersionSafe writes before that field, so DeserializeFieldVersionSafe can
		/// match on either.
		/// </summary>
		private static Dictionary<string, DReadCreatureTypeField> ReadField;

		/// <summary>
		/// Runs once before the type is first used, so ReadField is complete before any
		/// DeserializeBinVersionSafe call. A new persisted field needs a reader here under the same
		/// two keys the writer emits, or loads will skip it.
		/// </summary>
		static CreatureType()
		{
			ReadField = new Dictionary<string, DReadCreatureTypeField>();

			// The chained assignment registers one lambda under both keys. Each key must be the
			// exact string the writer produces with the same Utils.GetHash call, or the field
			// falls through to the skip path.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.ID = br.ReadInt64();
			};

			// List payload: an int count, where -1 stands for a null list, then one marked entry
			// per element: -1 for null, -2 followed by a long static id, or any other int as a
			// reference id. Example: count 2 with entries -1 and -2, 42 gives [null, registered
			// object 42], or [null, null] when 42 is not registered.
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = (GBufferReader br, CreatureType obj) =>
			{
				int hashid = 0;
				int length = 0;
				length = br.ReadInt32();
				// A -1 count restores a null list rather than an empty one, matching how the
				// writer encodes a null list.
				if (length == -1) obj.AbItems = null;
				else
				{
				obj.AbItems = new List<clAbilityItem>();
				for (int i = 0; i < length; i++)
				{
				hashid = br.ReadInt32();
				if (hashid == -1) obj.AbItems.Add(null);
				else
				if (hashid == -2)	// Static object
				{
					long staticid = br.ReadInt64();
					// The long is consumed even when it cannot be resolved, so the stream stays
					// aligned; a zero or unregistered id becomes a null element.
					if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticid]);
					else obj.AbItems.Add(null);
				}
				else
				{
				// A reference id already known to this reader means the object was read earlier in
				// the same stream, so the existing instance is reused and shared instead of being
				// read again.
				if (br.ContainReadObject(hashid))
				{
				obj.AbItems.Add((clAbilityItem)br.GetReadObject(hashid));
				}
				else
				{
				// First sighting: the writer placed the child's class name right before its
				// fields, and ClassCreator.Create builds the instance from that name.
				clAbilityItem item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
				if (item != null)
				{
				// The new item is registered before its own fields are read, so a reference back
				// to it from inside its own data resolves to this same instance.
				br.AddToReadObject(hashid, item);
				// Children are read with the version-safe reader too, matching
				// SerializeBinVersionSafe, which writes each child with its own field count, keys
				// and offsets.
				item.DeserializeBinVersionSafe(br);
				}
				obj.AbItems.Add(item);
				}
				}
				}
				}
			};

			// Single reference: the same -1, -2 with static id, or reference-id markers as list
			// entries, without a count in front.
			ReadField[Utils.GetHash("Knowledge", "clKnowledgeType")] = ReadField[Utils.GetHash(4558351760175312992, 5206769749451363097)] = (GBufferReader br, CreatureType obj) =>
			{
				int hashid = 0;
				hashid = br.ReadInt32();
				if (hashid == -1) obj.Knowledge = null;
				else
				if (hashid == -2)	// Static object
				{
					long staticid = br.ReadInt64();
					// An unresolved static id sets Knowledge to null, replacing any value it held
					// before the read.
					if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) obj.Knowledge = (clKnowledgeType)ClassCreator.StaticObjects[staticid];
					else obj.Knowledge = null;
				}
				else
				{
				if (br.ContainReadObject(hashid))
				{
				obj.Knowledge = (clKnowledgeType)br.GetReadObject(hashid);
				}
				else
				{
				// The new instance is stored on the field first so it can be registered; if Create
				// returns some other type, the 'as' cast leaves Knowledge null.
				obj.Knowledge = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
				if (obj.Knowledge != null)
				{
				br.AddToReadObject(hashid, obj.Knowledge);
				obj.Knowledge.DeserializeBinVersionSafe(br);
				}
				}
				}
			};

			// Same single-reference protocol as Knowledge, storing into Rarity.
			ReadField[Utils.GetHash("Rarity", "clRarity")] = ReadField[Utils.GetHash(2036441380710223625, 8611596524963923615)] = (GBufferReader br, CreatureType obj) =>
			{
				int hashid = 0;
				hashid = br.ReadInt32();
				if (hashid == -1) obj.Rarity = null;
				else
				if (hashid == -2)	// Static object
				{
					long staticid = br.ReadInt64();
					if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) obj.Rarity = (clRarity)ClassCreator.StaticObjects[staticid];
					else obj.Rarity = null;
				}
				else
				{
				if (br.ContainReadObject(hashid))
				{
				obj.Rarity = (clRarity)br.GetReadObject(hashid);
				}
				else
				{
				obj.Rarity = ClassCreator.Create(br.ReadString()) as clRarity;
				if (obj.Rarity != null)
				{
				br.AddToReadObject(hashid, obj.Rarity);
				obj.Rarity.DeserializeBinVersionSafe(br);
				}
				}
				}
			};

			// Same list protocol as AbItems. A read replaces LootTable with a new list, so entries
			// that existed before loading are dropped.
			ReadField[Utils.GetHash("LootTable", "List<clLoot>")] = ReadField[Utils.GetHash(5134917925415970146, 8521624844690296360)] = (GBufferReader br, CreatureType obj) =>
			{
				int hashid = 0;
				int length = 0;
				length = br.ReadInt32();
				if (length == -1) obj.LootTable = null;
				else
				{
				obj.LootTable = new List<clLoot>();
				for (int i = 0; i < length; i++)
				{
				hashid = br.ReadInt32();
				if (hashid == -1) obj.LootTable.Add(null);
				else
				if (hashid == -2)	// Static object
				{
					long staticid = br.ReadInt64();
					if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) obj.LootTable.Add((clLoot)ClassCreator.StaticObjects[staticid]);
					else obj.LootTable.Add(null);
				}
				else
				{
				if (br.ContainReadObject(hashid))
				{
				obj.LootTable.Add((clLoot)br.GetReadObject(hashid));
				}
				else
				{
				clLoot item = ClassCreator.Create(br.ReadString()) as clLoot;
				if (item != null)
				{
				br.AddToReadObject(hashid, item);
				item.DeserializeBinVersionSafe(br);
				}
				obj.LootTable.Add(item);
				}
				}
				}
				}
			};

			// Plain int fields are read with a single ReadInt32, without any null or reference
			// marker.
			ReadField[Utils.GetHash("LootProbability", "int")] = ReadField[Utils.GetHash(8521624845290504368, 1)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.LootProbability = br.ReadInt32();
			};

			ReadField[Utils.GetHash("MaxRandomLoot", "int")] = ReadField[Utils.GetHash(649332696787657860, 1)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.MaxRandomLoot = br.ReadInt32();
			};

			// Biomes follows the list protocol above; elements that also appeared earlier in the
			// stream come back as the same instances.
			ReadField[Utils.GetHash("Biomes", "List<clBiomeType>")] = ReadField[Utils.GetHash(7386717753920497766, 7963073074583192681)] = (GBufferReader br, CreatureType obj) =>
			{
				int hashid = 0;
				int length = 0;
				length = br.ReadInt32();
				if (length == -1) obj.Biomes = null;
				else
				{
				obj.Biomes = new List<clBiomeType>();
				for (int i = 0; i < length; i++)
				{
				hashid = br.ReadInt32();
				if (hashid == -1) obj.Biomes.Add(null);
				else
				if (hashid == -2)	// Static object
				{
					long staticid = br.ReadInt64();
					if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) obj.Biomes.Add((clBiomeType)ClassCreator.StaticObjects[staticid]);
					else obj.Biomes.Add(null);
				}
				else
				{
				if (br.ContainReadObject(hashid))
				{
				obj.Biomes.Add((clBiomeType)br.GetReadObject(hashid));
				}
				else
				{
				clBiomeType item = ClassCreator.Create(br.ReadString()) as clBiomeType;
				if (item != null)
				{
				br.AddToReadObject(hashid, item);
				item.DeserializeBinVersionSafe(br);
				}
				obj.Biomes.Add(item);
				}
				}
				}
				}
			};

			// Locations follows the list protocol. Static ids resolve only if
			// ClassCreator.StaticObjects already holds them when loading runs, so static data has
			// to be registered before creatures are read.
			ReadField[Utils.GetHash("Locations", "List<clLocationType>")] = ReadField[Utils.GetHash(6395925835640856925, 7602695188719878047)] = (GBufferReader br, CreatureType obj) =>
			{
				int hashid = 0;
				int length = 0;
				length = br.ReadInt32();
				if (length == -1) obj.Locations = null;
				else
				{
				obj.Locations = new List<clLocationType>();
				for (int i = 0; i < length; i++)
				{
				hashid = br.ReadInt32();
				if (hashid == -1) obj.Locations.Add(null);
				else
				if (hashid == -2)	// Static object
				{
					long staticid = br.ReadInt64();
					if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) obj.Locations.Add((clLocationType)ClassCreator.StaticObjects[staticid]);
					else obj.Locations.Add(null);
				}
				else
				{
				if (br.ContainReadObject(hashid))
				{
				obj.Locations.Add((clLocationType)br.GetReadObject(hashid));
				}
				else
				{
				clLocationType item = ClassCreator.Create(br.ReadString()) as clLocationType;
				if (item != null)
				{
				br.AddToReadObject(hashid, item);
				item.DeserializeBinVersionSafe(br);
				}
				obj.Locations.Add(item);
				}
				}
				}
				}
			};

			// TradeTable uses the same encoding as LootTable but is registered under its own keys,
			// so the two clLoot lists cannot be swapped on load.
			ReadField[Utils.GetHash("TradeTable", "List<clLoot>")] = ReadField[Utils.GetHash(1149271056428355921, 8521624844690296360)] = (GBufferReader br, CreatureType obj) =>
			{
				int hashid = 0;
				int length = 0;
				length = br.ReadInt32();
				if (length == -1) obj.TradeTable = null;
				else
				{
				obj.TradeTable = new List<clLoot>();
				for (int i = 0; i < length; i++)
				{
				hashid = br.ReadInt32();
				if (hashid == -1) obj.TradeTable.Add(null);
				else
				if (hashid == -2)	// Static object
				{
					long staticid = br.ReadInt64();
					if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) obj.TradeTable.Add((clLoot)ClassCreator.StaticObjects[staticid]);
					else obj.TradeTable.Add(null);
				}
				else
				{
				if (br.ContainReadObject(hashid))
				{
				obj.TradeTable.Add((clLoot)br.GetReadObject(hashid));
				}
				else
				{
				clLoot item = ClassCreator.Create(br.ReadString()) as clLoot;
				if (item != null)
				{
				br.AddToReadObject(hashid, item);
				item.DeserializeBinVersionSafe(br);
				}
				obj.TradeTable.Add(item);
				}
				}
				}
				}
			};

			// BiomeGen, LocationGen, MinPopulation and MaxPopulation are plain int readers like
			// LootProbability.
			ReadField[Utils.GetHash("BiomeGen", "int")] = ReadField[Utils.GetHash(7620904935551024365, 1)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.BiomeGen = br.ReadInt32();
			};

			ReadField[Utils.GetHash("LocationGen", "int")] = ReadField[Utils.GetHash(5513220309996889267, 1)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.LocationGen = br.ReadInt32();
			};

			ReadField[Utils.GetHash("MinPopulation", "int")] = ReadField[Utils.GetHash(829476698388179353, 1)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.MinPopulation = br.ReadInt32();
			};

			ReadField[Utils.GetHash("MaxPopulation", "int")] = ReadField[Utils.GetHash(7368703357388547186, 1)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.MaxPopulation = br.ReadInt32();
			};

			// StartReputation uses the single-reference protocol; a -1 marker sets it to null.
			ReadField[Utils.GetHash("StartReputation", "clReputation")] = ReadField[Utils.GetHash(8305452136632038280, 7440656319584883010)] = (GBufferReader br, CreatureType obj) =>
			{
				int hashid = 0;
				hashid = br.ReadInt32();
				if (hashid == -1) obj.StartReputation = null;
				else
				if (hashid == -2)	// Static object
				{
					long staticid = br.ReadInt64();
					if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) obj.StartReputation = (clReputation)ClassCreator.StaticObjects[staticid];
					else obj.StartReputation = null;
				}
				else
				{
				if (br.ContainReadObject(hashid))
				{
				obj.StartReputation = (clReputation)br.GetReadObject(hashid);
				}
				else
				{
				obj.StartReputation = ClassCreator.Create(br.ReadString()) as clReputation;
				if (obj.StartReputation != null)
				{
				br.AddToReadObject(hashid, obj.StartReputation);
				obj.StartReputation.DeserializeBinVersionSafe(br);
				}
				}
				}
			};

			// Groups follows the list protocol; a null element read here stays null in the list
			// rather than being removed.
			ReadField[Utils.GetHash("Groups", "List<clCreatureGroup>")] = ReadField[Utils.GetHash(7640108696261244927, 6271013257079926856)] = (GBufferReader br, CreatureType obj) =>
			{
				int hashid = 0;
				int length = 0;
				length = br.ReadInt32();
				if (length == -1) obj.Groups = null;
				else
				{
				obj.Groups = new List<clCreatureGroup>();
				for (int i = 0; i < length; i++)
				{
				hashid = br.ReadInt32();
				if (hashid == -1) obj.Groups.Add(null);
				else
				if (hashid == -2)	// Static object
				{
					long staticid = br.ReadInt64();
					if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) obj.Groups.Add((clCreatureGroup)ClassCreator.StaticObjects[staticid]);
					else obj.Groups.Add(null);
				}
				else
				{
				if (br.ContainReadObject(hashid))
				{
				obj.Groups.Add((clCreatureGroup)br.GetReadObject(hashid));
				}
				else
				{
				clCreatureGroup item = ClassCreator.Create(br.ReadString()) as clCreatureGroup;
				if (item != null)
				{
				br.AddToReadObject(hashid, item);
				item.DeserializeBinVersionSafe(br);
				}
				obj.Groups.Add(item);
				}
				}
				}
				}
			};

			// Health and DangerLevel are plain int readers.
			ReadField[Utils.GetHash("Health", "int")] = ReadField[Utils.GetHash(3700347492920423272, 1)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.Health = br.ReadInt32();
			};

			ReadField[Utils.GetHash("DangerLevel", "int")] = ReadField[Utils.GetHash(1149171626995465974, 1)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.DangerLevel = br.ReadInt32();
			};

			// Bool fields use ReadBool, matching the bw.Write(bool) calls in the writer.
			ReadField[Utils.GetHash("CanEscape", "bool")] = ReadField[Utils.GetHash(7875381685486468813, 3)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.CanEscape = br.ReadBool();
			};

			ReadField[Utils.GetHash("CanAttack", "bool")] = ReadField[Utils.GetHash(1514721141015920798, 3)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.CanAttack = br.ReadBool();
			};

			// BodyTargets follows the list protocol above.
			ReadField[Utils.GetHash("BodyTargets", "List<clBodyTarget>")] = ReadField[Utils.GetHash(9191718938911049541, 3210938315683789533)] = (GBufferReader br, CreatureType obj) =>
			{
				int hashid = 0;
				int length = 0;
				length = br.ReadInt32();
				if (length == -1) obj.BodyTargets = null;
				else
				{
				obj.BodyTargets = new List<clBodyTarget>();
				for (int i = 0; i < length; i++)
				{
				hashid = br.ReadInt32();
				if (hashid == -1) obj.BodyTargets.Add(null);
				else
				if (hashid == -2)	// Static object
				{
					long staticid = br.ReadInt64();
					if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) obj.BodyTargets.Add((clBodyTarget)ClassCreator.StaticObjects[staticid]);
					else obj.BodyTargets.Add(null);
				}
				else
				{
				if (br.ContainReadObject(hashid))
				{
				obj.BodyTargets.Add((clBodyTarget)br.GetReadObject(hashid));
				}
				else
				{
				clBodyTarget item = ClassCreator.Create(br.ReadString()) as clBodyTarget;
				if (item != null)
				{
				br.AddToReadObject(hashid, item);
				item.DeserializeBinVersionSafe(br);
				}
				obj.BodyTargets.Add(item);
				}
				}
				}
				}
			};

			ReadField[Utils.GetHash("Speed", "int")] = ReadField[Utils.GetHash(5124315328310374691, 1)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.Speed = br.ReadInt32();
			};

			// Event uses the single-reference protocol. An EventType read earlier in the stream,
			// for instance the same object also listed in BaseEvents, resolves to that same
			// instance.
			ReadField[Utils.GetHash("Event", "EventType")] = ReadField[Utils.GetHash(6565525873691560917, 2818530656781695428)] = (GBufferReader br, CreatureType obj) =>
			{
				int hashid = 0;
				hashid = br.ReadInt32();
				if (hashid == -1) obj.Event = null;
				else
				if (hashid == -2)	// Static object
				{
					long staticid = br.ReadInt64();
					if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) obj.Event = (EventType)ClassCreator.StaticObjects[staticid];
					else obj.Event = null;
				}
				else
				{
				if (br.ContainReadObject(hashid))
				{
				obj.Event = (EventType)br.GetReadObject(hashid);
				}
				else
				{
				obj.Event = ClassCreator.Create(br.ReadString()) as EventType;
				if (obj.Event != null)
				{
				br.AddToReadObject(hashid, obj.Event);
				obj.Event.DeserializeBinVersionSafe(br);
				}
				}
				}
			};

			// BaseEvents is the last registered field; its list protocol matches the other lists.
			ReadField[Utils.GetHash("BaseEvents", "List<EventType>")] = ReadField[Utils.GetHash(3106761410655653618, 2818530656781695428)] = (GBufferReader br, CreatureType obj) =>
			{
				int hashid = 0;
				int length = 0;
				length = br.ReadInt32();
				if (length == -1) obj.BaseEvents = null;
				else
				{
				obj.BaseEvents = new List<EventType>();
				for (int i = 0; i < length; i++)
				{
				hashid = br.ReadInt32();
				if (hashid == -1) obj.BaseEvents.Add(null);
				else
				if (hashid == -2)	// Static object
				{
					long staticid = br.ReadInt64();
					if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) obj.BaseEvents.Add((EventType)ClassCreator.StaticObjects[staticid]);
					else obj.BaseEvents.Add(null);
				}
				else
				{
				if (br.ContainReadObject(hashid))
				{
				obj.BaseEvents.Add((EventType)br.GetReadObject(hashid));
				}
				else
				{
				EventType item = ClassCreator.Create(br.ReadString()) as EventType;
				if (item != null)
				{
				br.AddToReadObject(hashid, item);
				item.DeserializeBinVersionSafe(br);
				}
				obj.BaseEvents.Add(item);
				}
				}
				}
				}
			};
		}

		/// <summary>
		/// goInDeep is not forwarded here: the base method is always called with false.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}
		
		/// <summary>
		/// Unlike GetFieldList, this forwards goInDeep to the base method.
		/// </summary>
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		~CreatureType()
		{
			
		}

		/// <summary>
		/// Shallow copy: afterwards every list and child reference is shared with obj, so changing
		/// the contents of one creature's LootTable changes the other's too. ID is copied as well,
		/// while CreatureType_ObjectID and EditorObjectName are not. A null obj leaves this object
		/// unchanged.
		/// </summary>
		public void CopyFrom(CreatureType obj)
		{
			if (obj == null) return;

			ID = obj.ID;
			AbItems = obj.AbItems;
			Knowledge = obj.Knowledge;
			Rarity = obj.Rarity;
			LootTable = obj.LootTable;
			LootProbability = obj.LootProbability;
			MaxRandomLoot = obj.MaxRandomLoot;
			Biomes = obj.Biomes;
			Locations = obj.Locations;
			TradeTable = obj.TradeTable;
			BiomeGen = obj.BiomeGen;
			LocationGen = obj.LocationGen;
			MinPopulation = obj.MinPopulation;
			MaxPopulation = obj.MaxPopulation;
			StartReputation = obj.StartReputation;
			Groups = obj.Groups;
			Health = obj.Health;
			DangerLevel = obj.DangerLevel;
			CanEscape = obj.CanEscape;
			CanAttack = obj.CanAttack;
			Image = obj.Image;
			MapImage = obj.MapImage;
			WikiImage = obj.WikiImage;
			BodyTargets = obj.BodyTargets;
			Speed = obj.Speed;
			Event = obj.Event;
			BaseEvents = obj.BaseEvents;

		}

		// Constructor copy object
		public CreatureType(CreatureType obj)
		{
			// Copy constructor used by Clone. It does not chain to this(), so OnObjectCreated is
			// not raised, yet field initializers still run: with a null obj the early return
			// leaves empty lists, Speed 15, CanAttack true and ID unset.
			if (obj == null) return;

			// The copy takes Uin.NewUIN instead of obj.ID, so source and clone do not carry the
			// same ID.
			ID = Uin.NewUIN;

			// Each list is rebuilt as a new List, so adding or removing entries on the clone never
			// affects obj. Per element, null stays null, an element whose Static_ObjectID is a key
			// of ClassCreator.StaticObjects is shared, and any other ability item is copied
			// through its own copy constructor.
			if (obj.AbItems != null)
			{
				AbItems = new List<clAbilityItem>();
				for (int i = 0; i < obj.AbItems.Count; i++)
				{
					if (obj.AbItems[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
						{
							AbItems.Add(obj.AbItems[i]);
						}
						else
						{
							AbItems.Add(new clAbilityItem(obj.AbItems[i]));
						}
					}
					else AbItems.Add(null);
				}
			}
			else AbItems = null;

			// Knowledge ends up shared with obj on either branch, so changes made to it through
			// the clone are visible through the source.
			if (obj.Knowledge != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Knowledge.Static_ObjectID))
				{
					Knowledge = obj.Knowledge;
				}
				else
				{
					Knowledge = obj.Knowledge;
				}
			}
			else Knowledge = null;

			// Rarity is likewise shared with obj whichever branch runs.
			if (obj.Rarity != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Rarity.Static_ObjectID))
				{
					Rarity = obj.Rarity;
				}
				else
				{
					Rarity = obj.Rarity;
				}
			}
			else Rarity = null;

			// LootTable elements that are not registered static objects are copied with new
			// clLoot, so loot edits on the clone stay local.
			if (obj.LootTable != null)
			{
				LootTable = new List<clLoot>();
				for (int i = 0; i < obj.LootTable.Count; i++)
				{
					if (obj.LootTable[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.LootTable[i].Static_ObjectID))
						{
							LootTable.Add(obj.LootTable[i]);
						}
						else
						{
							LootTable.Add(new clLoot(obj.LootTable[i]));
						}
					}
					else LootTable.Add(null);
				}
			}
			else LootTable = null;

			LootProbability = obj.LootProbability;
			MaxRandomLoot = obj.MaxRandomLoot;

			// Biomes gets a new list, but each element is shared with obj on both branches; only
			// the list itself is independent.
			if (obj.Biomes != null)
			{
				Biomes = new List<clBiomeType>();
				for (int i = 0; i < obj.Biomes.Count; i++)
				{
					if (obj.Biomes[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Biomes[i].Static_ObjectID))
						{
							Biomes.Add(obj.Biomes[i]);
						}
						else
						{
							Biomes.Add(obj.Biomes[i]);
						}
					}
					else Biomes.Add(null);
				}
			}
			else Biomes = null;

			// Locations is handled like Biomes: a new list holding the same element instances.
			if (obj.Locations != null)
			{
				Locations = new List<clLocationType>();
				for (int i = 0; i < obj.Locations.Count; i++)
				{
					if (obj.Locations[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Locations[i].Static_ObjectID))
						{
							Locations.Add(obj.Locations[i]);
						}
						else
						{
							Locations.Add(obj.Locations[i]);
						}
					}
					else Locations.Add(null);
				}
			}
			else Locations = null;

			// TradeTable follows LootTable: non-static elements are copied, static ones shared.
			if (obj.TradeTable != null)
			{
				TradeTable = new List<clLoot>();
				for (int i = 0; i < obj.TradeTable.Count; i++)
				{
					if (obj.TradeTable[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.TradeTable[i].Static_ObjectID))
						{
							TradeTable.Add(obj.TradeTable[i]);
						}
						else
						{
							TradeTable.Add(new clLoot(obj.TradeTable[i]));
						}
					}
					else TradeTable.Add(null);
				}
			}
			else TradeTable = null;

			// Plain ints are copied by value.
			BiomeGen = obj.BiomeGen;
			LocationGen = obj.LocationGen;
			MinPopulation = obj.MinPopulation;
			MaxPopulation = obj.MaxPopulation;

			// StartReputation is shared with obj whichever branch runs.
			if (obj.StartReputation != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.StartReputation.Static_ObjectID))
				{
					StartReputation = obj.StartReputation;
				}
				else
				{
					StartReputation = obj.StartReputation;
				}
			}
			else StartReputation = null;

			// Groups gets a new list holding the same group instances as obj.
			if (obj.Groups != null)
			{
				Groups = new List<clCreatureGroup>();
				for (int i = 0; i < obj.Groups.Count; i++)
				{
					if (obj.Groups[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Groups[i].Static_ObjectID))
						{
							Groups.Add(obj.Groups[i]);
						}
						else
						{
							Groups.Add(obj.Groups[i]);
						}
					}
					else Groups.Add(null);
				}
			}
			else Groups = null;

			Health = obj.Health;
			DangerLevel = obj.DangerLevel;
			CanEscape = obj.CanEscape;
			CanAttack = obj.CanAttack;

			// BodyTargets follows LootTable: non-static elements are copied with new clBodyTarget.
			if (obj.BodyTargets != null)
			{
				BodyTargets = new List<clBodyTarget>();
				for (int i = 0; i < obj.BodyTargets.Count; i++)
				{
					if (obj.BodyTargets[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.BodyTargets[i].Static_ObjectID))
						{
							BodyTargets.Add(obj.BodyTargets[i]);
						}
						else
						{
							BodyTargets.Add(new clBodyTarget(obj.BodyTargets[i]));
						}
					}
					else BodyTargets.Add(null);
				}
			}
			else BodyTargets = null;

			Speed = obj.Speed;

			// A non-static Event gets its own EventType copy; a static one stays shared.
			if (obj.Event != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Event.Static_ObjectID))
				{
					Event = obj.Event;
				}
				else
				{
					Event = new EventType(obj.Event);
				}
			}
			else Event = null;

			// BaseEvents gets a new list whose elements are shared on both branches, unlike Event
			// above.
			if (obj.BaseEvents != null)
			{
				BaseEvents = new List<EventType>();
				for (int i = 0; i < obj.BaseEvents.Count; i++)
				{
					if (obj.BaseEvents[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.BaseEvents[i].Static_ObjectID))
						{
							BaseEvents.Add(obj.BaseEvents[i]);
						}
						else
						{
							BaseEvents.Add(obj.BaseEvents[i]);
						}
					}
					else BaseEvents.Add(null);
				}
			}
			else BaseEvents = null;

		}

		/// <summary>
		/// Resets values in place. Knowledge, Rarity, StartReputation and Event are cleared as
		/// objects rather than detached, so any other holder of those instances, such as a creature
		/// filled by CopyFrom or one sharing a static object, sees the cleared state. Non-null
		/// lists are emptied in place, which also empties a list shared through CopyFrom.
		/// </summary>
		public override void Clear()
		{
			Knowledge.Clear();

			Rarity.Clear();

			if (LootTable != null)
			{
				LootTable.Clear();
			}

			LootProbability = 0;

			MaxRandomLoot = 0;

			if (Biomes != null)
			{
				Biomes.Clear();
			}

			if (Locations != null)
			{
				Locations.Clear();
			}

			if (TradeTable != null)
			{
				TradeTable.Clear();
			}

			BiomeGen = 0;

			LocationGen = 0;

			MinPopulation = 0;

			MaxPopulation = 0;

			StartReputation.Clear();

			if (Groups != null)
			{
				Groups.Clear();
			}

			Health = 0;

			DangerLevel = 0;

			CanEscape = false;

			// After Clear, CanAttack is false and Speed is 0, which differs from a newly
			// constructed object.
			CanAttack = false;

			if (BodyTargets != null)
			{
				BodyTargets.Clear();
			}

			Speed = 0;

			Event.Clear();

			if (BaseEvents != null)
			{
				BaseEvents.Clear();
			}

			// The base class's own state is reset last, after this class's fields.
			base.Clear();
		}

		/// <summary>
		/// Goes through the copy constructor, so the result has the mixed copied and shared
		/// children described there, not the fully shared references of CopyFrom.
		/// </summary>
		public CreatureType Clone()
		{
			return new CreatureType(this);
		}

		/// <summary>
		/// Writes the fixed-order binary form, replacing any existing file; DeserializeFromBinFile
		/// reads it back.
		/// </summary>
		public override void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, this.SerializeBin());
		}

		/// <summary>
		/// Same bytes as SerializeToBinFile passed through Utils.CompressData; read it back with
		/// DeserializeFromBinFileZip.
		/// </summary>
		public override void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
		}

		public override byte[] SerializeBin()
		{
			// A fresh writer per call means its saved-object set starts empty, so each shared
			// child is written in full once per call and as a bare reference id after that.
			using (var bw = new GBufferWriter())
			{
				this.SerializeBin(bw);
				return bw.ToArray();
			}
		}

		/// <summary>
		/// Compressed form of SerializeBin(), meant for DeserializeBinZip.
		/// </summary>
		public override byte[] SerializeBinZip()
		{
			using (var bw = new GBufferWriter())
			{
				this.SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Fixed-order layout with no keys or offsets: the class name, then every field in the
		/// order below. DeserializeBin(GBufferReader) reads the same sequence after the class name,
		/// so inserting, removing or reordering a field here needs the same change there and makes
		/// earlier data unreadable.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			// The class name comes first so that a parent reader can pass it to
			// ClassCreator.Create; top-level readers such as DeserializeBin(byte[]) read and
			// discard it.
			bw.Write("CreatureType");
			bw.Write(ID);
			// List encoding: -1 for a null list, else the count and one marked entry per element.
			// Example: [null, static object 42, object A, A again] writes 4, -1, -2 and 42, A's
			// HashID followed by A's data, then A's HashID alone.
			if (AbItems == null) bw.Write(-1);
			else
			{
				bw.Write(AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] == null) bw.Write(-1);
					else
					// This object is static
					if (AbItems[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else
					{
						// HashID is the reference key; readers map it back to the instance they
						// created the first time it appeared.
						int hashid = AbItems[i].HashID;
						bw.Write(hashid);
						// Write all object if this object not present in buffer
						if (!bw.ContainSavedObject(hashid))
						{
							// The object is marked saved before its data is written, so a
							// reference back to it from inside its own fields writes only the id
							// and the recursion ends.
							bw.AddToSaveObject(hashid);
							AbItems[i].SerializeBin(bw);
						}
					}
				}

			}
			// Single references use the same -1, -2 with static id, or HashID markers as list
			// entries, without a count.
			if (Knowledge == null) bw.Write(-1);
			else
			// This object is static
			if (Knowledge.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Knowledge.Static_ObjectID);
			}
			else
			{
				int hashid = Knowledge.HashID;
				bw.Write(hashid);
				// Write all object if this object not present in buffer
				if (!bw.ContainSavedObject(hashid))
				{
					bw.AddToSaveObject(hashid);
					Knowledge.SerializeBin(bw);
				}
			}
			if (Rarity == null) bw.Write(-1);
			else
			// This object is static
			if (Rarity.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Rarity.Static_ObjectID);
			}
			else
			{
				int hashid = Rarity.HashID;
				bw.Write(hashid);
				// Write all object if this object not present in buffer
				if (!bw.ContainSavedObject(hashid))
				{
					bw.AddToSaveObject(hashid);
					Rarity.SerializeBin(bw);
				}
			}
			if (LootTable == null) bw.Write(-1);
			else
			{
				bw.Write(LootTable.Count);
				for (int i = 0; i < LootTable.Count; i++)
				{
					if (LootTable[i] == null) bw.Write(-1);
					else
					// This object is static
					if (LootTable[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(LootTable[i].Static_ObjectID);
					}
					else
					{
						int hashid = LootTable[i].HashID;
						bw.Write(hashid);
						// Write all object if this object not present in buffer
						if (!bw.ContainSavedObject(hashid))
						{
							bw.AddToSaveObject(hashid);
							LootTable[i].SerializeBin(bw);
						}
					}
				}

			}
			// Ints, and the bools further down, are written bare with no marker; DeserializeBin
			// must read them at exactly the same points.
			bw.Write(LootProbability);
			bw.Write(MaxRandomLoot);
			if (Biomes == null) bw.Write(-1);
			else
			{
				bw.Write(Biomes.Count);
				for (int i = 0; i < Biomes.Count; i++)
				{
					if (Biomes[i] == null) bw.Write(-1);
					else
					// This object is static
					if (Biomes[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Biomes[i].Static_ObjectID);
					}
					else
					{
						int hashid = Biomes[i].HashID;
						bw.Write(hashid);
						// Write all object if this object not present in buffer
						if (!bw.ContainSavedObject(hashid))
						{
							bw.AddToSaveObject(hashid);
							Biomes[i].SerializeBin(bw);
						}
					}
				}

			}
			if (Locations == null) bw.Write(-1);
			else
			{
				bw.Write(Locations.Count);
				for (int i = 0; i < Locations.Count; i++)
				{
					if (Locations[i] == null) bw.Write(-1);
					else
					// This object is static
					if (Locations[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Locations[i].Static_ObjectID);
					}
					else
					{
						int hashid = Locations[i].HashID;
						bw.Write(hashid);
						// Write all object if this object not present in buffer
						if (!bw.ContainSavedObject(hashid))
						{
							bw.AddToSaveObject(hashid);
							Locations[i].SerializeBin(bw);
						}
					}
				}

			}
			if (TradeTable == null) bw.Write(-1);
			else
			{
				bw.Write(TradeTable.Count);
				for (int i = 0; i < TradeTable.Count; i++)
				{
					if (TradeTable[i] == null) bw.Write(-1);
					else
					// This object is static
					if (TradeTable[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(TradeTable[i].Static_ObjectID);
					}
					else
					{
						int hashid = TradeTable[i].HashID;
						bw.Write(hashid);
						// Write all object if this object not present in buffer
						if (!bw.ContainSavedObject(hashid))
						{
							bw.AddToSaveObject(hashid);
							TradeTable[i].SerializeBin(bw);
						}
					}
				}

			}
			// Four plain ints in a row; the reader takes them in this order.
			bw.Write(BiomeGen);
			bw.Write(LocationGen);
			bw.Write(MinPopulation);
			bw.Write(MaxPopulation);
			if (StartReputation == null) bw.Write(-1);
			else
			// This object is static
			if (StartReputation.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(StartReputation.Static_ObjectID);
			}
			else
			{
				int hashid = StartReputation.HashID;
				bw.Write(hashid);
				// Write all object if this object not present in buffer
				if (!bw.ContainSavedObject(hashid))
				{
					bw.AddToSaveObject(hashid);
					StartReputation.SerializeBin(bw);
				}
			}
			if (Groups == null) bw.Write(-1);
			else
			{
				bw.Write(Groups.Count);
				for (int i = 0; i < Groups.Count; i++)
				{
					if (Groups[i] == null) bw.Write(-1);
					else
					// This object is static
					if (Groups[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Groups[i].Static_ObjectID);
					}
					else
					{
						int hashid = Groups[i].HashID;
						bw.Write(hashid);
						// Write all object if this object not present in buffer
						if (!bw.ContainSavedObject(hashid))
						{
							bw.AddToSaveObject(hashid);
							Groups[i].SerializeBin(bw);
						}
					}
				}

			}
			bw.Write(Health);
			bw.Write(DangerLevel);
			bw.Write(CanEscape);
			bw.Write(CanAttack);
			if (BodyTargets == null) bw.Write(-1);
			else
			{
				bw.Write(BodyTargets.Count);
				for (int i = 0; i < BodyTargets.Count; i++)
				{
					if (BodyTargets[i] == null) bw.Write(-1);
					else
					// This object is static
					if (BodyTargets[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(BodyTargets[i].Static_ObjectID);
					}
					else
					{
						int hashid = BodyTargets[i].HashID;
						bw.Write(hashid);
						// Write all object if this object not present in buffer
						if (!bw.ContainSavedObject(hashid))
						{
							bw.AddToSaveObject(hashid);
							BodyTargets[i].SerializeBin(bw);
						}
					}
				}

			}
			bw.Write(Speed);
			if (Event == null) bw.Write(-1);
			else
			// This object is static
			if (Event.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Event.Static_ObjectID);
			}
			else
			{
				int hashid = Event.HashID;
				bw.Write(hashid);
				// Write all object if this object not present in buffer
				if (!bw.ContainSavedObject(hashid))
				{
					bw.AddToSaveObject(hashid);
					Event.SerializeBin(bw);
				}
			}
			if (BaseEvents == null) bw.Write(-1);
			else
			{
				bw.Write(BaseEvents.Count);
				for (int i = 0; i < BaseEvents.Count; i++)
				{
					if (BaseEvents[i] == null) bw.Write(-1);
					else
					// This object is static
					if (BaseEvents[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(BaseEvents[i].Static_ObjectID);
					}
					else
					{
						int hashid = BaseEvents[i].HashID;
						bw.Write(hashid);
						// Write all object if this object not present in buffer
						if (!bw.ContainSavedObject(hashid))
						{
							bw.AddToSaveObject(hashid);
							BaseEvents[i].SerializeBin(bw);
						}
					}
				}

			}

		}

		/// <summary>
		/// Writes the keyed, self-describing form to a file, which
		/// DeserializeFromBinFileVersionSafe reads back.
		/// </summary>
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		/// <summary>
		/// Compressed keyed form; DeserializeFromBinFileVersionSafeZip reads it.
		/// </summary>
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		public override byte[] SerializeBinVersionSafe()
		{
			// Fresh writer per call, as in SerializeBin(), so reference tracking spans one call
			// only.
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinVersionSafeZip()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Keyed layout: the class name, a field count, then per field two key strings, an end
		/// offset and the payload. The reader looks each field up by key and uses the offset to
		/// skip fields it has no reader for, so data with extra fields still loads, and fields
		/// missing from the data keep their current values.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("CreatureType");
			// 24 must equal the number of field blocks written below; DeserializeBinVersionSafe
			// loops exactly that many times, so adding a block means raising this count.
			bw.Write(24); // Count of fields

			// The two key strings go in this order: the reader takes the first as hashName and the
			// second as fieldName, and ReadField holds a reader under each.
			bw.Write(Utils.GetHash(3567536618255688389, 8));
			bw.Write(Utils.GetHash("ID", "long"));
			// The current position is written as a placeholder, the payload follows, then the
			// writer seeks back, overwrites the placeholder with the end position and returns to
			// the end. Example: if the payload ends at 140, 140 is stored in the placeholder and
			// writing continues from 140.
			int posStart = bw.Position;
			bw.Write(posStart);
			bw.Write(ID);
			int posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			// The list payload uses the same markers as SerializeBin, but children are written
			// with SerializeBinVersionSafe, so each nested object carries its own keys and
			// offsets.
			bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			posStart = bw.Position;
			bw.Write(posStart);
			if (AbItems == null) bw.Write(-1);
			else
			{
				bw.Write(AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] == null) bw.Write(-1);
					else
					// This object is static
					if (AbItems[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else
					{
						int hashid = AbItems[i].HashID;
						bw.Write(hashid);
						// Write all object if this object not present in buffer
						if (!bw.ContainSavedObject(hashid))
						{
							bw.AddToSaveObject(hashid);
							AbItems[i].SerializeBinVersionSafe(bw);
						}
					}
				}

			}
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(4558351760175312992, 5206769749451363097));
			bw.Write(Utils.GetHash("Knowledge", "clKnowledgeType"));
			posStart = bw.Position;
			bw.Write(posStart);
			if (Knowledge == null) bw.Write(-1);
			else
			// This object is static
			if (Knowledge.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Knowledge.Static_ObjectID);
			}
			else
			{
				int hashid = Knowledge.HashID;
				bw.Write(hashid);
				// Write all object if this object not present in buffer
				if (!bw.ContainSavedObject(hashid))
				{
					bw.AddToSaveObject(hashid);
					Knowledge.SerializeBinVersionSafe(bw);
				}
			}
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(2036441380710223625, 8611596524963923615));
			bw.Write(Utils.GetHash("Rarity", "clRarity"));
			posStart = bw.Position;
			bw.Write(posStart);
			if (Rarity == null) bw.Write(-1);
			else
			// This object is static
			if (Rarity.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Rarity.Static_ObjectID);
			}
			else
			{
				int hashid = Rarity.HashID;
				bw.Write(hashid);
				// Write all object if this object not present in buffer
				if (!bw.ContainSavedObject(hashid))
				{
					bw.AddToSaveObject(hashid);
					Rarity.SerializeBinVersionSafe(bw);
				}
			}
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(5134917925415970146, 8521624844690296360));
			bw.Write(Utils.GetHash("LootTable", "List<clLoot>"));
			posStart = bw.Position;
			bw.Write(posStart);
			if (LootTable == null) bw.Write(-1);
			else
			{
				bw.Write(LootTable.Count);
				for (int i = 0; i < LootTable.Count; i++)
				{
					if (LootTable[i] == null) bw.Write(-1);
					else
					// This object is static
					if (LootTable[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(LootTable[i].Static_ObjectID);
					}
					else
					{
						int hashid = LootTable[i].HashID;
						bw.Write(hashid);
						// Write all object if this object not present in buffer
						if (!bw.ContainSavedObject(hashid))
						{
							bw.AddToSaveObject(hashid);
							LootTable[i].SerializeBinVersionSafe(bw);
						}
					}
				}

			}
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			// Even a plain int gets its own key pair and offset, so a reader without this field
			// can jump over it.
			bw.Write(Utils.GetHash(8521624845290504368, 1));
			bw.Write(Utils.GetHash("LootProbability", "int"));
			posStart = bw.Position;
			bw.Write(posStart);
			bw.Write(LootProbability);
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(649332696787657860, 1));
			bw.Write(Utils.GetHash("MaxRandomLoot", "int"));
			posStart = bw.Position;
			bw.Write(posStart);
			bw.Write(MaxRandomLoot);
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(7386717753920497766, 7963073074583192681));
			bw.Write(Utils.GetHash("Biomes", "List<clBiomeType>"));
			posStart = bw.Position;
			bw.Write(posStart);
			if (Biomes == null) bw.Write(-1);
			else
			{
				bw.Write(Biomes.Count);
				for (int i = 0; i < Biomes.Count; i++)
				{
					if (Biomes[i] == null) bw.Write(-1);
					else
					// This object is static
					if (Biomes[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Biomes[i].Static_ObjectID);
					}
					else
					{
						int hashid = Biomes[i].HashID;
						bw.Write(hashid);
						// Write all object if this object not present in buffer
						if (!bw.ContainSavedObject(hashid))
						{
							bw.AddToSaveObject(hashid);
							Biomes[i].SerializeBinVersionSafe(bw);
						}
					}
				}

			}
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(6395925835640856925, 7602695188719878047));
			bw.Write(Utils.GetHash("Locations", "List<clLocationType>"));
			posStart = bw.Position;
			bw.Write(posStart);
			if (Locations == null) bw.Write(-1);
			else
			{
				bw.Write(Locations.Count);
				for (int i = 0; i < Locations.Count; i++)
				{
					if (Locations[i] == null) bw.Write(-1);
					else
					// This object is static
					if (Locations[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Locations[i].Static_ObjectID);
					}
					else
					{
						int hashid = Locations[i].HashID;
						bw.Write(hashid);
						// Write all object if this object not present in buffer
						if (!bw.ContainSavedObject(hashid))
						{
							bw.AddToSaveObject(hashid);
							Locations[i].SerializeBinVersionSafe(bw);
						}
					}
				}

			}
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(1149271056428355921, 8521624844690296360));
			bw.Write(Utils.GetHash("TradeTable", "List<clLoot>"));
			posStart = bw.Position;
			bw.Write(posStart);
			if (TradeTable == null) bw.Write(-1);
			else
			{
				bw.Write(TradeTable.Count);
				for (int i = 0; i < TradeTable.Count; i++)
				{
					if (TradeTable[i] == null) bw.Write(-1);
					else
					// This object is static
					if (TradeTable[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(TradeTable[i].Static_ObjectID);
					}
					else
					{
						int hashid = TradeTable[i].HashID;
						bw.Write(hashid);
						// Write all object if this object not present in buffer
						if (!bw.ContainSavedObject(hashid))
						{
							bw.AddToSaveObject(hashid);
							TradeTable[i].SerializeBinVersionSafe(bw);
						}
					}
				}

			}
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(7620904935551024365, 1));
			bw.Write(Utils.GetHash("BiomeGen", "int"));
			posStart = bw.Position;
			bw.Write(posStart);
			bw.Write(BiomeGen);
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(5513220309996889267, 1));
			bw.Write(Utils.GetHash("LocationGen", "int"));
			posStart = bw.Position;
			bw.Write(posStart);
			bw.Write(LocationGen);
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(829476698388179353, 1));
			bw.Write(Utils.GetHash("MinPopulation", "int"));
			posStart = bw.Position;
			bw.Write(posStart);
			bw.Write(MinPopulation);
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(7368703357388547186, 1));
			bw.Write(Utils.GetHash("MaxPopulation", "int"));
			posStart = bw.Position;
			bw.Write(posStart);
			bw.Write(MaxPopulation);
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(8305452136632038280, 7440656319584883010));
			bw.Write(Utils.GetHash("StartReputation", "clReputation"));
			posStart = bw.Position;
			bw.Write(posStart);
			if (StartReputation == null) bw.Write(-1);
			else
			// This object is static
			if (StartReputation.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(StartReputation.Static_ObjectID);
			}
			else
			{
				int hashid = StartReputation.HashID;
				bw.Write(hashid);
				// Write all object if this object not present in buffer
				if (!bw.ContainSavedObject(hashid))
				{
					bw.AddToSaveObject(hashid);
					StartReputation.SerializeBinVersionSafe(bw);
				}
			}
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(7640108696261244927, 6271013257079926856));
			bw.Write(Utils.GetHash("Groups", "List<clCreatureGroup>"));
			posStart = bw.Position;
			bw.Write(posStart);
			if (Groups == null) bw.Write(-1);
			else
			{
				bw.Write(Groups.Count);
				for (int i = 0; i < Groups.Count; i++)
				{
					if (Groups[i] == null) bw.Write(-1);
					else
					// This object is static
					if (Groups[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Groups[i].Static_ObjectID);
					}
					else
					{
						int hashid = Groups[i].HashID;
						bw.Write(hashid);
						// Write all object if this object not present in buffer
						if (!bw.ContainSavedObject(hashid))
						{
							bw.AddToSaveObject(hashid);
							Groups[i].SerializeBinVersionSafe(bw);
						}
					}
				}

			}
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(3700347492920423272, 1));
			bw.Write(Utils.GetHash("Health", "int"));
			posStart = bw.Position;
			bw.Write(posStart);
			bw.Write(Health);
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(1149171626995465974, 1));
			bw.Write(Utils.GetHash("DangerLevel", "int"));
			posStart = bw.Position;
			bw.Write(posStart);
			bw.Write(DangerLevel);
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			// Bools are framed the same way as ints.
			bw.Write(Utils.GetHash(7875381685486468813, 3));
			bw.Write(Utils.GetHash("CanEscape", "bool"));
			posStart = bw.Position;
			bw.Write(posStart);
			bw.Write(CanEscape);
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(1514721141015920798, 3));
			bw.Write(Utils.GetHash("CanAttack", "bool"));
			posStart = bw.Position;
			bw.Write(posStart);
			bw.Write(CanAttack);
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(9191718938911049541, 3210938315683789533));
			bw.Write(Utils.GetHash("BodyTargets", "List<clBodyTarget>"));
			posStart = bw.Position;
			bw.Write(posStart);
			if (BodyTargets == null) bw.Write(-1);
			else
			{
				bw.Write(BodyTargets.Count);
				for (int i = 0; i < BodyTargets.Count; i++)
				{
					if (BodyTargets[i] == null) bw.Write(-1);
					else
					// This object is static
					if (BodyTargets[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(BodyTargets[i].Static_ObjectID);
					}
					else
					{
						int hashid = BodyTargets[i].HashID;
						bw.Write(hashid);
						// Write all object if this object not present in buffer
						if (!bw.ContainSavedObject(hashid))
						{
							bw.AddToSaveObject(hashid);
							BodyTargets[i].SerializeBinVersionSafe(bw);
						}
					}
				}

			}
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(5124315328310374691, 1));
			bw.Write(Utils.GetHash("Speed", "int"));
			posStart = bw.Position;
			bw.Write(posStart);
			bw.Write(Speed);
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(6565525873691560917, 2818530656781695428));
			bw.Write(Utils.GetHash("Event", "EventType"));
			posStart = bw.Position;
			bw.Write(posStart);
			if (Event == null) bw.Write(-1);
			else
			// This object is static
			if (Event.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Event.Static_ObjectID);
			}
			else
			{
				int hashid = Event.HashID;
				bw.Write(hashid);
				// Write all object if this object not present in buffer
				if (!bw.ContainSavedObject(hashid))
				{
					bw.AddToSaveObject(hashid);
					Event.SerializeBinVersionSafe(bw);
				}
			}
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

			bw.Write(Utils.GetHash(3106761410655653618, 2818530656781695428));
			bw.Write(Utils.GetHash("BaseEvents", "List<EventType>"));
			posStart = bw.Position;
			bw.Write(posStart);
			if (BaseEvents == null) bw.Write(-1);
			else
			{
				bw.Write(BaseEvents.Count);
				for (int i = 0; i < BaseEvents.Count; i++)
				{
					if (BaseEvents[i] == null) bw.Write(-1);
					else
					// This object is static
					if (BaseEvents[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(BaseEvents[i].Static_ObjectID);
					}
					else
					{
						int hashid = BaseEvents[i].HashID;
						bw.Write(hashid);
						// Write all object if this object not present in buffer
						if (!bw.ContainSavedObject(hashid))
						{
							bw.AddToSaveObject(hashid);
							BaseEvents[i].SerializeBinVersionSafe(bw);
						}
					}
				}

			}
			// After the last offset is patched the writer is left at the end of the data, ready
			// for a parent to continue.
			posEnd = bw.Position;
			bw.Position = posStart;
			bw.Write(posEnd);
			bw.Position = posEnd;

		}

		/// <summary>
		/// A missing file is ignored without error and leaves the object unchanged.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Reads and discards the leading class name written by SerializeBin, then reads the
		/// fields. Only data from SerializeBin fits; keyed data from the version-safe writer has a
		/// different layout.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public override void DeserializeBinZip(byte[] data)
		{
			// Decompresses first, so it expects the output of SerializeBinZip.
			byte[] data_decomp = Utils.DecompressData(data);
			using (var br = new GBufferReader(data_decomp, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Reads fields in exactly the order SerializeBin wrote them, starting at ID because the
		/// class name was already consumed by the caller or by a parent's ClassCreator.Create call.
		/// Nested objects are read with DeserializeBin too, not the version-safe reader.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int hashid = 0;
			int length = 0;
			ID = br.ReadInt64();
			length = br.ReadInt32();
			// A -1 count restores a null list; otherwise a new list replaces the old one.
			if (length == -1) AbItems = null;
			else
			{
				AbItems = new List<clAbilityItem>();
				for (int i = 0; i < length; i++)
				{
						hashid = br.ReadInt32();
						if (hashid == -1) AbItems.Add(null);
						else
						if (hashid == -2)	// Static object
						{
							long staticid = br.ReadInt64();
							if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticid]);
							else AbItems.Add(null);
						}
						else
						{
							if (br.ContainReadObject(hashid))
							{
							AbItems.Add((clAbilityItem)br.GetReadObject(hashid));
							}
							else
							{
								clAbilityItem item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
								if (item != null)
								{
									// Registered before reading, so a back reference inside the
									// item's data resolves to this instance.
									br.AddToReadObject(hashid, item);
									item.DeserializeBin(br);
								}
								AbItems.Add(item);
							}
						}
				}

			}
			// The next int is a single-reference marker; the hashid variable is reused for it.
			hashid = br.ReadInt32();
			if (hashid == -1) Knowledge = null;
			else
			if (hashid == -2)	// Static object
			{
				long staticid = br.ReadInt64();
				if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) Knowledge = (clKnowledgeType)ClassCreator.StaticObjects[staticid];
				else Knowledge = null;
			}
			else
			{
				if (br.ContainReadObject(hashid))
				{
					Knowledge = (clKnowledgeType)br.GetReadObject(hashid);
				}
				else
				{
					Knowledge = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
					if (Knowledge != null)
					{
						br.AddToReadObject(hashid, Knowledge);
						Knowledge.DeserializeBin(br);
					}
				}
			}
			hashid = br.ReadInt32();
			if (hashid == -1) Rarity = null;
			else
			if (hashid == -2)	// Static object
			{
				long staticid = br.ReadInt64();
				if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) Rarity = (clRarity)ClassCreator.StaticObjects[staticid];
				else Rarity = null;
			}
			else
			{
				if (br.ContainReadObject(hashid))
				{
					Rarity = (clRarity)br.GetReadObject(hashid);
				}
				else
				{
					Rarity = ClassCreator.Create(br.ReadString()) as clRarity;
					if (Rarity != null)
					{
						br.AddToReadObject(hashid, Rarity);
						Rarity.DeserializeBin(br);
					}
				}
			}
			length = br.ReadInt32();
			if (length == -1) LootTable = null;
			else
			{
				LootTable = new List<clLoot>();
				for (int i = 0; i < length; i++)
				{
						hashid = br.ReadInt32();
						if (hashid == -1) LootTable.Add(null);
						else
						if (hashid == -2)	// Static object
						{
							long staticid = br.ReadInt64();
							if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) LootTable.Add((clLoot)ClassCreator.StaticObjects[staticid]);
							else LootTable.Add(null);
						}
						else
						{
							if (br.ContainReadObject(hashid))
							{
							LootTable.Add((clLoot)br.GetReadObject(hashid));
							}
							else
							{
								clLoot item = ClassCreator.Create(br.ReadString()) as clLoot;
								if (item != null)
								{
									br.AddToReadObject(hashid, item);
									item.DeserializeBin(br);
								}
								LootTable.Add(item);
							}
						}
				}

			}
			// Two bare ints follow LootTable, as SerializeBin wrote them.
			LootProbability = br.ReadInt32();
			MaxRandomLoot = br.ReadInt32();
			length = br.ReadInt32();
			if (length == -1) Biomes = null;
			else
			{
				Biomes = new List<clBiomeType>();
				for (int i = 0; i < length; i++)
				{
						hashid = br.ReadInt32();
						if (hashid == -1) Biomes.Add(null);
						else
						if (hashid == -2)	// Static object
						{
							long staticid = br.ReadInt64();
							if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) Biomes.Add((clBiomeType)ClassCreator.StaticObjects[staticid]);
							else Biomes.Add(null);
						}
						else
						{
							if (br.ContainReadObject(hashid))
							{
							Biomes.Add((clBiomeType)br.GetReadObject(hashid));
							}
							else
							{
								clBiomeType item = ClassCreator.Create(br.ReadString()) as clBiomeType;
								if (item != null)
								{
									br.AddToReadObject(hashid, item);
									item.DeserializeBin(br);
								}
								Biomes.Add(item);
							}
						}
				}

			}
			length = br.ReadInt32();
			if (length == -1) Locations = null;
			else
			{
				Locations = new List<clLocationType>();
				for (int i = 0; i < length; i++)
				{
						hashid = br.ReadInt32();
						if (hashid == -1) Locations.Add(null);
						else
						if (hashid == -2)	// Static object
						{
							long staticid = br.ReadInt64();
							if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) Locations.Add((clLocationType)ClassCreator.StaticObjects[staticid]);
							else Locations.Add(null);
						}
						else
						{
							if (br.ContainReadObject(hashid))
							{
							Locations.Add((clLocationType)br.GetReadObject(hashid));
							}
							else
							{
								clLocationType item = ClassCreator.Create(br.ReadString()) as clLocationType;
								if (item != null)
								{
									br.AddToReadObject(hashid, item);
									item.DeserializeBin(br);
								}
								Locations.Add(item);
							}
						}
				}

			}
			length = br.ReadInt32();
			if (length == -1) TradeTable = null;
			else
			{
				TradeTable = new List<clLoot>();
				for (int i = 0; i < length; i++)
				{
						hashid = br.ReadInt32();
						if (hashid == -1) TradeTable.Add(null);
						else
						if (hashid == -2)	// Static object
						{
							long staticid = br.ReadInt64();
							if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) TradeTable.Add((clLoot)ClassCreator.StaticObjects[staticid]);
							else TradeTable.Add(null);
						}
						else
						{
							if (br.ContainReadObject(hashid))
							{
							TradeTable.Add((clLoot)br.GetReadObject(hashid));
							}
							else
							{
								clLoot item = ClassCreator.Create(br.ReadString()) as clLoot;
								if (item != null)
								{
									br.AddToReadObject(hashid, item);
									item.DeserializeBin(br);
								}
								TradeTable.Add(item);
							}
						}
				}

			}
			BiomeGen = br.ReadInt32();
			LocationGen = br.ReadInt32();
			MinPopulation = br.ReadInt32();
			MaxPopulation = br.ReadInt32();
			hashid = br.ReadInt32();
			if (hashid == -1) StartReputation = null;
			else
			if (hashid == -2)	// Static object
			{
				long staticid = br.ReadInt64();
				if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) StartReputation = (clReputation)ClassCreator.StaticObjects[staticid];
				else StartReputation = null;
			}
			else
			{
				if (br.ContainReadObject(hashid))
				{
					StartReputation = (clReputation)br.GetReadObject(hashid);
				}
				else
				{
					StartReputation = ClassCreator.Create(br.ReadString()) as clReputation;
					if (StartReputation != null)
					{
						br.AddToReadObject(hashid, StartReputation);
						StartReputation.DeserializeBin(br);
					}
				}
			}
			length = br.ReadInt32();
			if (length == -1) Groups = null;
			else
			{
				Groups = new List<clCreatureGroup>();
				for (int i = 0; i < length; i++)
				{
						hashid = br.ReadInt32();
						if (hashid == -1) Groups.Add(null);
						else
						if (hashid == -2)	// Static object
						{
							long staticid = br.ReadInt64();
							if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) Groups.Add((clCreatureGroup)ClassCreator.StaticObjects[staticid]);
							else Groups.Add(null);
						}
						else
						{
							if (br.ContainReadObject(hashid))
							{
							Groups.Add((clCreatureGroup)br.GetReadObject(hashid));
							}
							else
							{
								clCreatureGroup item = ClassCreator.Create(br.ReadString()) as clCreatureGroup;
								if (item != null)
								{
									br.AddToReadObject(hashid, item);
									item.DeserializeBin(br);
								}
								Groups.Add(item);
							}
						}
				}

			}
			// Health, DangerLevel and the two bools come in writer order.
			Health = br.ReadInt32();
			DangerLevel = br.ReadInt32();
			CanEscape = br.ReadBool();
			CanAttack = br.ReadBool();
			length = br.ReadInt32();
			if (length == -1) BodyTargets = null;
			else
			{
				BodyTargets = new List<clBodyTarget>();
				for (int i = 0; i < length; i++)
				{
						hashid = br.ReadInt32();
						if (hashid == -1) BodyTargets.Add(null);
						else
						if (hashid == -2)	// Static object
						{
							long staticid = br.ReadInt64();
							if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) BodyTargets.Add((clBodyTarget)ClassCreator.StaticObjects[staticid]);
							else BodyTargets.Add(null);
						}
						else
						{
							if (br.ContainReadObject(hashid))
							{
							BodyTargets.Add((clBodyTarget)br.GetReadObject(hashid));
							}
							else
							{
								clBodyTarget item = ClassCreator.Create(br.ReadString()) as clBodyTarget;
								if (item != null)
								{
									br.AddToReadObject(hashid, item);
									item.DeserializeBin(br);
								}
								BodyTargets.Add(item);
							}
						}
				}

			}
			Speed = br.ReadInt32();
			hashid = br.ReadInt32();
			if (hashid == -1) Event = null;
			else
			if (hashid == -2)	// Static object
			{
				long staticid = br.ReadInt64();
				if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) Event = (EventType)ClassCreator.StaticObjects[staticid];
				else Event = null;
			}
			else
			{
				if (br.ContainReadObject(hashid))
				{
					Event = (EventType)br.GetReadObject(hashid);
				}
				else
				{
					Event = ClassCreator.Create(br.ReadString()) as EventType;
					if (Event != null)
					{
						br.AddToReadObject(hashid, Event);
						Event.DeserializeBin(br);
					}
				}
			}
			length = br.ReadInt32();
			if (length == -1) BaseEvents = null;
			else
			{
				BaseEvents = new List<EventType>();
				for (int i = 0; i < length; i++)
				{
						hashid = br.ReadInt32();
						if (hashid == -1) BaseEvents.Add(null);
						else
						if (hashid == -2)	// Static object
						{
							long staticid = br.ReadInt64();
							if (staticid != 0 && ClassCreator.StaticObjects.ContainsKey(staticid)) BaseEvents.Add((EventType)ClassCreator.StaticObjects[staticid]);
							else BaseEvents.Add(null);
						}
						else
						{
							if (br.ContainReadObject(hashid))
							{
							BaseEvents.Add((EventType)br.GetReadObject(hashid));
							}
							else
							{
								EventType item = ClassCreator.Create(br.ReadString()) as EventType;
								if (item != null)
								{
									br.AddToReadObject(hashid, item);
									item.DeserializeBin(br);
								}
								BaseEvents.Add(item);
							}
						}
				}

			}

		}

		/// <summary>
		/// Builds a new object, which raises OnObjectCreated before any field is read, then skips
		/// the class name and reads the fixed-order fields.
		/// </summary>
		public static CreatureType DeserializeObject(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		/// <summary>
		/// Expects br positioned just after the class name.
		/// </summary>
		public static CreatureType DeserializeObject(GBufferReader br)
		{
			var obj = new CreatureType();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Reads the field count and then that many keyed fields. The class name is not read here;
		/// the byte[] overloads and parent readers consume it first. Any exception is logged
		/// through Error.AddError and makes the result false; fields read before the failure keep
		/// their new values and later ones keep their old values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				// The count comes from the data, so older data with fewer fields reads fewer
				// blocks.
				int countFields = br.ReadInt32();
				for (int i = 0; i < countFields; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				result = false;
				Error.AddError(ex.Message, "");
			}
			return result;
		}

		/// <summary>
		/// Reads one field header, the two key strings and the end offset, then finds a reader by
		/// the first key, falling back to the second. A matched reader must consume exactly the
		/// payload, because the offset is not applied on that path. When neither key is known, the
		/// position jumps to the offset and the field is skipped.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashName = br.ReadString();
			string fieldName = br.ReadString();
			int posNextField = br.ReadInt32();
			if (ReadField.ContainsKey(hashName))
			{
				ReadField[hashName](br, this);
			}
			else
			{
				// This miss is logged even when the second key then succeeds.
				Error.AddError("DeserializeBinVersionSafe: HashID CreatureType." + fieldName + " not found. Try load by hashName...", ""); 
				if (ReadField.ContainsKey(fieldName))
				{
					ReadField[fieldName](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName CreatureType." + fieldName + " not found. Goto next field.", ""); 
					// Skipping relies on the absolute end position the writer patched into the
					// header.
					br.Position = posNextField;
				}
			}
		}

		/// <summary>
		/// Missing files are ignored, and the success flag of the stream reader does not reach
		/// callers of these file and byte[] overloads.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// Skips the class name, then reads the keyed fields; the success flag is discarded.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			byte[] data_decomp = Utils.DecompressData(data);
			using (var br = new GBufferReader(data_decomp, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Returns the object even when reading failed, holding whatever fields were read before
		/// the error.
		/// </summary>
		public static CreatureType DeserializeObjectVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		public static CreatureType DeserializeObjectVersionSafe(GBufferReader br)
		{
			var obj = new CreatureType();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		/// <summary>
		/// Pre-computes the progress maximum for Save by counting one step per record Save will
		/// write, under the same conditions: zero and false scalars are not counted, lists count
		/// their opening record, Count record, entries and end record, and a child not yet in
		/// pc.ObjSet adds its own count recursively.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			// Counts this object's opening record; the matching increment at the end counts its
			// closing record.
			pc.MaxValue++;
			if (ID != 0) pc.IncMax(1);
			if (AbItems != null)
			{
				// These two steps are the list's opening record and its Count record.
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							// pc.ObjSet tracks children by GetHashCode, as fs.ObjSet does in Save,
							// so a shared child is counted in full once and as a single reference
							// record after that.
							if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								pc.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].CalcMaxSize(pc);
							}
							else pc.IncMax(1);
						}
					}
					else pc.IncMax(1);
				}
				// The list's closing record.
				pc.IncMax(1);
			}
			if (Knowledge != null)
			{
				if (Knowledge.clKnowledgeType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Knowledge.GetHashCode()))
					{
						pc.ObjSet.Add(Knowledge.GetHashCode());
						Knowledge.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (Rarity != null)
			{
				if (Rarity.clRarity_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Rarity.GetHashCode()))
					{
						pc.ObjSet.Add(Rarity.GetHashCode());
						Rarity.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (LootTable != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < LootTable.Count; i++)
				{
					if (LootTable[i] != null)
					{
						if (LootTable[i].clLoot_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							if (!pc.ObjSet.Contains(LootTable[i].GetHashCode()))
							{
								pc.ObjSet.Add(LootTable[i].GetHashCode());
								LootTable[i].CalcMaxSize(pc);
							}
							else pc.IncMax(1);
						}
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			// Scalars are counted only when Save would write them, that is when they are nonzero.
			if (LootProbability != 0) pc.IncMax(1);
			if (MaxRandomLoot != 0) pc.IncMax(1);
			if (Biomes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Biomes.Count; i++)
				{
					if (Biomes[i] != null)
					{
						if (Biomes[i].clBiomeType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							if (!pc.ObjSet.Contains(Biomes[i].GetHashCode()))
							{
								pc.ObjSet.Add(Biomes[i].GetHashCode());
								Biomes[i].CalcMaxSize(pc);
							}
							else pc.IncMax(1);
						}
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (Locations != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Locations.Count; i++)
				{
					if (Locations[i] != null)
					{
						if (Locations[i].clLocationType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							if (!pc.ObjSet.Contains(Locations[i].GetHashCode()))
							{
								pc.ObjSet.Add(Locations[i].GetHashCode());
								Locations[i].CalcMaxSize(pc);
							}
							else pc.IncMax(1);
						}
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (TradeTable != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < TradeTable.Count; i++)
				{
					if (TradeTable[i] != null)
					{
						if (TradeTable[i].clLoot_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							if (!pc.ObjSet.Contains(TradeTable[i].GetHashCode()))
							{
								pc.ObjSet.Add(TradeTable[i].GetHashCode());
								TradeTable[i].CalcMaxSize(pc);
							}
							else pc.IncMax(1);
						}
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (BiomeGen != 0) pc.IncMax(1);
			if (LocationGen != 0) pc.IncMax(1);
			if (MinPopulation != 0) pc.IncMax(1);
			if (MaxPopulation != 0) pc.IncMax(1);
			if (StartReputation != null)
			{
				if (StartReputation.clReputation_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(StartReputation.GetHashCode()))
					{
						pc.ObjSet.Add(StartReputation.GetHashCode());
						StartReputation.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (Groups != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Groups.Count; i++)
				{
					if (Groups[i] != null)
					{
						if (Groups[i].clCreatureGroup_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							if (!pc.ObjSet.Contains(Groups[i].GetHashCode()))
							{
								pc.ObjSet.Add(Groups[i].GetHashCode());
								Groups[i].CalcMaxSize(pc);
							}
							else pc.IncMax(1);
						}
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (Health != 0) pc.IncMax(1);
			if (DangerLevel != 0) pc.IncMax(1);
			// Bools are counted only when true, matching Save.
			if (CanEscape) pc.IncMax(1);
			if (CanAttack) pc.IncMax(1);
			if (BodyTargets != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < BodyTargets.Count; i++)
				{
					if (BodyTargets[i] != null)
					{
						if (BodyTargets[i].clBodyTarget_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							if (!pc.ObjSet.Contains(BodyTargets[i].GetHashCode()))
							{
								pc.ObjSet.Add(BodyTargets[i].GetHashCode());
								BodyTargets[i].CalcMaxSize(pc);
							}
							else pc.IncMax(1);
						}
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (Speed != 0) pc.IncMax(1);
			if (Event != null)
			{
				if (Event.EventType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Event.GetHashCode()))
					{
						pc.ObjSet.Add(Event.GetHashCode());
						Event.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (BaseEvents != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < BaseEvents.Count; i++)
				{
					if (BaseEvents[i] != null)
					{
						if (BaseEvents[i].EventType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							if (!pc.ObjSet.Contains(BaseEvents[i].GetHashCode()))
							{
								pc.ObjSet.Add(BaseEvents[i].GetHashCode());
								BaseEvents[i].CalcMaxSize(pc);
							}
							else pc.IncMax(1);
						}
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}

			// The object's closing record.
			pc.MaxValue++;
		}

		/// <summary>
		/// Runs CalcMaxSize only when a progress tracker is given, so the maximum is set before
		/// records are written. The records are built in memory and written to the file in one call
		/// at the end.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] data = null;
			using (var fs = new FileStringSaver(prg))
			{
				// Root record named CreatureType with this class's id and this object's hash;
				// GetHashCode is cast to uint so it matches the unsigned parsing in Load.
				this.Save(fs, "CreatureType", "124284C64C3CFB62", ((uint)GetHashCode()).ToString());
				data = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, data);
		}

		/// <summary>
		/// Same records as Save, but the FileStringSaver is constructed with the file name and is
		/// disposed at the end of the using block.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (var fs = new FileStringSaver(fileName, prg))
			{
				this.Save(fs, "CreatureType", "124284C64C3CFB62", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes this object as a record stream: an 'O' record opens it, 'P' records carry values,
		/// nested objects and lists open with their own 'O' and end with 'E', and a final 'E'
		/// closes the object. Zero and false scalars are omitted, so Load leaves such fields as
		/// they were in the object being loaded into.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// List elements are saved with an empty objID, so their opening record carries only
			// the name, key and hash, without class or field ids.
			if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "124284C64C3CFB62", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (ID != 0)
			{
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString()});
			}
			if (AbItems != null)
			{
				// A list is written as an 'O' record with the element class id, a Count record,
				// one record or nested object per element, and an 'E' record with the same FieldID
				// that Load searches for.
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						// This object is static
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
						}
						else
						{
							// fs.ObjSet makes a shared non-static child get saved in full only
							// once; later occurrences are a 'P' record holding just its hash,
							// which Load resolves through sr.Objects.
							if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								fs.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
							}
						}
					}
					else
					{
						// A null element is kept as a 'P' record whose value text is null, so the
						// list length and indices survive the round trip.
						fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
					}
				}
				fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
			}
			if (Knowledge != null)
			{
				// This object is static
				if (Knowledge.clKnowledgeType_ObjectID != 0)
				{
					// A static Knowledge is written as its typed object id only; Load looks that
					// id up in ClassCreator.StaticObjects.
					fs.Write(new FSItem('P') { Name = "Knowledge", ClassID = "484229801F4C5319", FieldType = "Class", FieldID = "3F4284C65286B060", StaticID = Knowledge.clKnowledgeType_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(Knowledge.GetHashCode()))
					{
						fs.ObjSet.Add(Knowledge.GetHashCode());
						// A non-static child is written through its own Save under this field's
						// FieldID, with its hash for later references.
						Knowledge.Save(fs, "Knowledge", "3F4284C65286B060", ((uint)Knowledge.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Knowledge", Hash = ((uint)Knowledge.GetHashCode()).ToString(), ClassID = "484229801F4C5319", FieldType = "Class", FieldID = "3F4284C65286B060" });
					}
				}
			}
			if (Rarity != null)
			{
				// This object is static
				if (Rarity.clRarity_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Rarity", ClassID = "77828969CB76869F", FieldType = "Class", FieldID = "1C42E4A56F238F09", StaticID = Rarity.clRarity_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(Rarity.GetHashCode()))
					{
						fs.ObjSet.Add(Rarity.GetHashCode());
						Rarity.Save(fs, "Rarity", "1C42E4A56F238F09", ((uint)Rarity.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Rarity", Hash = ((uint)Rarity.GetHashCode()).ToString(), ClassID = "77828969CB76869F", FieldType = "Class", FieldID = "1C42E4A56F238F09" });
					}
				}
			}
			if (LootTable != null)
			{
				fs.Write(new FSItem('O') { Name = "LootTable", FieldID = "4742E4A5AF346562", ListType = "List", FieldType = "Class", ClassID = "7642E4A590E88E28", Hash = ((uint)LootTable.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = LootTable.Count.ToString() });
				for (int i = 0; i < LootTable.Count; i++)
				{
					if (LootTable[i] != null)
					{
						// This object is static
						if (LootTable[i].clLoot_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "LootTable[" + i + "]", StaticID = LootTable[i].clLoot_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(LootTable[i].GetHashCode()))
							{
								fs.ObjSet.Add(LootTable[i].GetHashCode());
								LootTable[i].Save(fs, "LootTable[" + i + "]", "", ((uint)LootTable[i].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "LootTable[" + i + "]", Hash = ((uint)LootTable[i].GetHashCode()).ToString() });
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "LootTable[" + i + "]", Value = "null" });
					}
				}
				fs.Write(new FSItem('E') { Name = "LootTable", FieldID = "4742E4A5AF346562" });
			}
			// Written only when nonzero.
			if (LootProbability != 0)
			{
				fs.Write(new FSItem('P') { Name = "LootProbability", FieldType = "Int", FieldID = "7642E4A5B4AF00B0", Value = LootProbability.ToString()});
			}
			if (MaxRandomLoot != 0)
			{
				fs.Write(new FSItem('P') { Name = "MaxRandomLoot", FieldType = "Int", FieldID = "0902E4A5BD132484", Value = MaxRandomLoot.ToString()});
			}
			if (Biomes != null)
			{
				fs.Write(new FSItem('O') { Name = "Biomes", FieldID = "6682E4A92280A866", ListType = "List", FieldType = "Class", ClassID = "6E8284C56B024469", Hash = ((uint)Biomes.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Biomes.Count.ToString() });
				for (int i = 0; i < Biomes.Count; i++)
				{
					if (Biomes[i] != null)
					{
						// This object is static
						if (Biomes[i].clBiomeType_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "Biomes[" + i + "]", StaticID = Biomes[i].clBiomeType_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(Biomes[i].GetHashCode()))
							{
								fs.ObjSet.Add(Biomes[i].GetHashCode());
								Biomes[i].Save(fs, "Biomes[" + i + "]", "", ((uint)Biomes[i].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "Biomes[" + i + "]", Hash = ((uint)Biomes[i].GetHashCode()).ToString() });
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Biomes[" + i + "]", Value = "null" });
					}
				}
				fs.Write(new FSItem('E') { Name = "Biomes", FieldID = "6682E4A92280A866" });
			}
			if (Locations != null)
			{
				fs.Write(new FSItem('O') { Name = "Locations", FieldID = "58C2E4A9131DE15D", ListType = "List", FieldType = "Class", ClassID = "698232FE4B383F9F", Hash = ((uint)Locations.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Locations.Count.ToString() });
				for (int i = 0; i < Locations.Count; i++)
				{
					if (Locations[i] != null)
					{
						// This object is static
						if (Locations[i].clLocationType_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "Locations[" + i + "]", StaticID = Locations[i].clLocationType_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(Locations[i].GetHashCode()))
							{
								fs.ObjSet.Add(Locations[i].GetHashCode());
								Locations[i].Save(fs, "Locations[" + i + "]", "", ((uint)Locations[i].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "Locations[" + i + "]", Hash = ((uint)Locations[i].GetHashCode()).ToString() });
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Locations[" + i + "]", Value = "null" });
					}
				}
				fs.Write(new FSItem('E') { Name = "Locations", FieldID = "58C2E4A9131DE15D" });
			}
			if (TradeTable != null)
			{
				fs.Write(new FSItem('O') { Name = "TradeTable", FieldID = "0FF307EFCD0CD151", ListType = "List", FieldType = "Class", ClassID = "7642E4A590E88E28", Hash = ((uint)TradeTable.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = TradeTable.Count.ToString() });
				for (int i = 0; i < TradeTable.Count; i++)
				{
					if (TradeTable[i] != null)
					{
						// This object is static
						if (TradeTable[i].clLoot_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "TradeTable[" + i + "]", StaticID = TradeTable[i].clLoot_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(TradeTable[i].GetHashCode()))
							{
								fs.ObjSet.Add(TradeTable[i].GetHashCode());
								TradeTable[i].Save(fs, "TradeTable[" + i + "]", "", ((uint)TradeTable[i].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "TradeTable[" + i + "]", Hash = ((uint)TradeTable[i].GetHashCode()).ToString() });
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "TradeTable[" + i + "]", Value = "null" });
					}
				}
				fs.Write(new FSItem('E') { Name = "TradeTable", FieldID = "0FF307EFCD0CD151" });
			}
			if (BiomeGen != 0)
			{
				fs.Write(new FSItem('P') { Name = "BiomeGen", FieldType = "Int", FieldID = "69C2E4A95E8A3CED", Value = BiomeGen.ToString()});
			}
			if (LocationGen != 0)
			{
				fs.Write(new FSItem('P') { Name = "LocationGen", FieldType = "Int", FieldID = "4C82E4A961D564B3", Value = LocationGen.ToString()});
			}
			if (MinPopulation != 0)
			{
				fs.Write(new FSItem('P') { Name = "MinPopulation", FieldType = "Int", FieldID = "0B82E4A994E42999", Value = MinPopulation.ToString()});
			}
			if (MaxPopulation != 0)
			{
				fs.Write(new FSItem('P') { Name = "MaxPopulation", FieldType = "Int", FieldID = "6642E4A9985F6472", Value = MaxPopulation.ToString()});
			}
			if (StartReputation != null)
			{
				// This object is static
				if (StartReputation.clReputation_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "StartReputation", ClassID = "67428580189F5142", FieldType = "Class", FieldID = "7342E4B6CEF63388", StaticID = StartReputation.clReputation_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(StartReputation.GetHashCode()))
					{
						fs.ObjSet.Add(StartReputation.GetHashCode());
						StartReputation.Save(fs, "StartReputation", "7342E4B6CEF63388", ((uint)StartReputation.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "StartReputation", Hash = ((uint)StartReputation.GetHashCode()).ToString(), ClassID = "67428580189F5142", FieldType = "Class", FieldID = "7342E4B6CEF63388" });
					}
				}
			}
			if (Groups != null)
			{
				fs.Write(new FSItem('O') { Name = "Groups", FieldID = "6A071E61560637FF", ListType = "List", FieldType = "Class", ClassID = "57071D550203B048", Hash = ((uint)Groups.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Groups.Count.ToString() });
				for (int i = 0; i < Groups.Count; i++)
				{
					if (Groups[i] != null)
					{
						// This object is static
						if (Groups[i].clCreatureGroup_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "Groups[" + i + "]", StaticID = Groups[i].clCreatureGroup_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(Groups[i].GetHashCode()))
							{
								fs.ObjSet.Add(Groups[i].GetHashCode());
								Groups[i].Save(fs, "Groups[" + i + "]", "", ((uint)Groups[i].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "Groups[" + i + "]", Hash = ((uint)Groups[i].GetHashCode()).ToString() });
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Groups[" + i + "]", Value = "null" });
					}
				}
				fs.Write(new FSItem('E') { Name = "Groups", FieldID = "6A071E61560637FF" });
			}
			if (Health != 0)
			{
				fs.Write(new FSItem('P') { Name = "Health", FieldType = "Int", FieldID = "335A467085077368", Value = Health.ToString()});
			}
			if (DangerLevel != 0)
			{
				fs.Write(new FSItem('P') { Name = "DangerLevel", FieldType = "Int", FieldID = "0FF2AD819505BEF6", Value = DangerLevel.ToString()});
			}
			// Bools are written only when true, as the text of the bool value.
			if (CanEscape)
			{
				fs.Write(new FSItem('P') { Name = "CanEscape", FieldType = "Bool", FieldID = "6D4AF9EADA09BECD", Value = CanEscape.ToString()});
			}
			if (CanAttack)
			{
				fs.Write(new FSItem('P') { Name = "CanAttack", FieldType = "Bool", FieldID = "15055EDA3807409E", Value = CanAttack.ToString()});
			}
			if (BodyTargets != null)
			{
				fs.Write(new FSItem('O') { Name = "BodyTargets", FieldID = "7F8F8BACD5060745", ListType = "List", FieldType = "Class", ClassID = "2C8F8B62C605FADD", Hash = ((uint)BodyTargets.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = BodyTargets.Count.ToString() });
				for (int i = 0; i < BodyTargets.Count; i++)
				{
					if (BodyTargets[i] != null)
					{
						// This object is static
						if (BodyTargets[i].clBodyTarget_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "BodyTargets[" + i + "]", StaticID = BodyTargets[i].clBodyTarget_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(BodyTargets[i].GetHashCode()))
							{
								fs.ObjSet.Add(BodyTargets[i].GetHashCode());
								BodyTargets[i].Save(fs, "BodyTargets[" + i + "]", "", ((uint)BodyTargets[i].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "BodyTargets[" + i + "]", Hash = ((uint)BodyTargets[i].GetHashCode()).ToString() });
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "BodyTargets[" + i + "]", Value = "null" });
					}
				}
				fs.Write(new FSItem('E') { Name = "BodyTargets", FieldID = "7F8F8BACD5060745" });
			}
			if (Speed != 0)
			{
				fs.Write(new FSItem('P') { Name = "Speed", FieldType = "Int", FieldID = "471D39A42D077123", Value = Speed.ToString()});
			}
			if (Event != null)
			{
				// This object is static
				if (Event.EventType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Event", ClassID = "271D6EB2FA0579C4", FieldType = "Class", FieldID = "5B1D6EFF19058BD5", StaticID = Event.EventType_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(Event.GetHashCode()))
					{
						fs.ObjSet.Add(Event.GetHashCode());
						Event.Save(fs, "Event", "5B1D6EFF19058BD5", ((uint)Event.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Event", Hash = ((uint)Event.GetHashCode()).ToString(), ClassID = "271D6EB2FA0579C4", FieldType = "Class", FieldID = "5B1D6EFF19058BD5" });
					}
				}
			}
			if (BaseEvents != null)
			{
				fs.Write(new FSItem('O') { Name = "BaseEvents", FieldID = "2B1D6F0AEC058EF2", ListType = "List", FieldType = "Class", ClassID = "271D6EB2FA0579C4", Hash = ((uint)BaseEvents.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = BaseEvents.Count.ToString() });
				for (int i = 0; i < BaseEvents.Count; i++)
				{
					if (BaseEvents[i] != null)
					{
						// This object is static
						if (BaseEvents[i].EventType_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "BaseEvents[" + i + "]", StaticID = BaseEvents[i].EventType_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(BaseEvents[i].GetHashCode()))
							{
								fs.ObjSet.Add(BaseEvents[i].GetHashCode());
								BaseEvents[i].Save(fs, "BaseEvents[" + i + "]", "", ((uint)BaseEvents[i].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "BaseEvents[" + i + "]", Hash = ((uint)BaseEvents[i].GetHashCode()).ToString() });
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "BaseEvents[" + i + "]", Value = "null" });
					}
				}
				fs.Write(new FSItem('E') { Name = "BaseEvents", FieldID = "2B1D6F0AEC058EF2" });
			}
			// Closes this object with the objID passed in; Load returns when it reads an 'E'
			// record at this level.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		/// <summary>
		/// Reads the file into memory and loads from the start; a missing file is ignored.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				var data = System.IO.File.ReadAllBytes(fileName);
				using (var fs = new FileStringLoader(data, prg))
				{
					this.Load(fs);
				}
			}
		}

		/// <summary>
		/// Loads through a FileStringLoader opened on the file name rather than on a byte array; a
		/// missing file is ignored.
		/// </summary>
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (var fs = new FileStringLoader(fileName, prg))
				{
					this.Load(fs);
				}
			}
		}

		/// <summary>
		/// Reads records until the closing 'E' of this object or the end of input and dispatches on
		/// FieldID. A FieldID not listed in the switch is ignored. Each case checks the recorded
		/// type before using the value; on a mismatch it skips records until the 'E' carrying that
		/// FieldID.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				// The first 'E' read at this level ends the object; it is the record Save writes
				// last.
				if (item.Mode == 'E') return;
				switch (item.FieldID)
				{
					case "31826FA7165422C5":	// ID
						var item_ID = item;
						if (item.FieldType == "Long")
						{
							// An 'E' record for the same field carries no value and is passed
							// over.
							if (item_ID.Mode == 'E' && item_ID.FieldID == "31826FA7165422C5") continue;
							ID = item_ID.AsLong();
						}
						else
						{
							while ((item_ID.Mode != 'E' || item_ID.FieldID != "31826FA7165422C5") && !sr.EndFile)
							{
								item_ID = sr.Read();
							}
						}
						break;

					case "1759FEC925AAF072":	// AbItems
						var item_AbItems = item;
						// The list is read only when the record describes a List of the expected
						// element class; otherwise the skip loop below consumes it.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3B59FE6DC544EA69")
						{
							// Save writes a Count record right after the list's opening record; a
							// missing or unparsable value leaves count at 0.
							item_AbItems = sr.Read();
							// Count of objects
							int count = 0;
							Int32.TryParse(item_AbItems.Value, out count);
							// Pre-sized with count nulls so indices line up; slots not reached
							// stay null. Example: Count 3 followed by two elements and the 'E'
							// record leaves index 2 null.
							AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
							for (int i = 0; i < count; i++)
							{
								item_AbItems = sr.Read();
								// An early 'E' for this list ends the element loop.
								if (item_AbItems.Mode == 'E' && item_AbItems.FieldID == "1759FEC925AAF072") { break; }
								long stid = 0;
								uint hash = 0;
								clAbilityItem uv = null;
								// This object is static
								if (!String.IsNullOrEmpty(item_AbItems.StaticID) && item_AbItems.StaticID != "0") Int64.TryParse(item_AbItems.StaticID, out stid);
								// Resolution order per element: a nonzero StaticID found in
								// ClassCreator.StaticObjects, then a nonzero hash already in
								// sr.Objects, then a bare 'P' record becomes null, and only an 'O'
								// record builds a new object.
								if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) uv = (clAbilityItem)ClassCreator.StaticObjects[stid];
								else
								{
									if (!String.IsNullOrEmpty(item_AbItems.Hash) && item_AbItems.Hash != "0") UInt32.TryParse(item_AbItems.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) uv = (clAbilityItem)sr.Objects[hash];
									else
									if (item_AbItems.Mode == 'P')
									{
										uv = null;
									}
									else
									{
										uv = new clAbilityItem();
										// The hash is registered before uv.Load so that references
										// back to this element from inside its data resolve to it;
										// uv.Load reads through the element's own 'E'.
										if (hash != 0) sr.Objects[hash] = uv;
										uv.Load(sr);
									}
								}
								AbItems[i] = uv;
							}
						}
						// After a normal loop the last record read is the final element, not the
						// list's 'E', so this loop reads on through that 'E'. Example: O, Count,
						// e0, e1, E ends the loop with e1 in hand, and one more read takes the E.
						if (item_AbItems.Mode != 'E' || item_AbItems.Mode == 'E' && item_AbItems.FieldID != "1759FEC925AAF072")
						{
							while ((item_AbItems.Mode != 'E' || item_AbItems.FieldID != "1759FEC925AAF072") && !sr.EndFile)
							{
								item_AbItems = sr.Read();
							}
						}
						break;

					case "3F4284C65286B060":	// Knowledge
						var item_Knowledge = item;
						// Knowledge is accepted only with the expected class id; a record that
						// does not match is skipped through its 'E'.
						if (item.FieldType == "Class" && item.ClassID == "484229801F4C5319")
						{
							if (item_Knowledge.Mode == 'E' && item_Knowledge.FieldID == "3F4284C65286B060") continue;
							long stid = 0;
							uint hash = 0;
							clKnowledgeType uv = null;
							// This object is static
							if (!String.IsNullOrEmpty(item_Knowledge.StaticID) && item_Knowledge.StaticID != "0") Int64.TryParse(item_Knowledge.StaticID, out stid);
							if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) uv = (clKnowledgeType)ClassCreator.StaticObjects[stid];
							else
							{
								if (!String.IsNullOrEmpty(item_Knowledge.Hash) && item_Knowledge.Hash != "0") UInt32.TryParse(item_Knowledge.Hash, out hash);
								if (hash != 0 && sr.Exists(hash)) uv = (clKnowledgeType)sr.Objects[hash];
								else
								if (item_Knowledge.Mode == 'P')
								{
									uv = null;
								}
								else
								{
									// New object registered under its hash before loading, as with
									// list elements.
									uv = new clKnowledgeType();
									if (hash != 0) sr.Objects[hash] = uv;
									uv.Load(sr);
								}
							}
							// A 'P' record whose static id and hash both fail to resolve sets
							// Knowledge to null, replacing any earlier value.
							Knowledge = uv;
						}
						else
						{
							if (item_Knowledge.Mode != 'E' || item_Knowledge.Mode == 'E' && item_Knowledge.FieldID != "3F4284C65286B060")
							{
								while ((item_Knowledge.Mode != 'E' || item_Knowledge.FieldID != "3F4284C65286B060") && !sr.EndFile)
								{
									item_Knowledge = sr.Read();
								}
							}
						}
						break;

					case "1C42E4A56F238F09":	// Rarity
						var item_Rarity = item;
						if (item.FieldType == "Class" && item.ClassID == "77828969CB76869F")
						{
							if (item_Rarity.Mode == 'E' && item_Rarity.FieldID == "1C42E4A56F238F09") continue;
							long stid = 0;
							uint hash = 0;
							clRarity uv = null;
							// This object is static
							if (!String.IsNullOrEmpty(item_Rarity.StaticID) && item_Rarity.StaticID != "0") Int64.TryParse(item_Rarity.StaticID, out stid);
							if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) uv = (clRarity)ClassCreator.StaticObjects[stid];
							else
							{
								if (!String.IsNullOrEmpty(item_Rarity.Hash) && item_Rarity.Hash != "0") UInt32.TryParse(item_Rarity.Hash, out hash);
								if (hash != 0 && sr.Exists(hash)) uv = (clRarity)sr.Objects[hash];
								else
								if (item_Rarity.Mode == 'P')
								{
									uv = null;
								}
								else
								{
									uv = new clRarity();
									if (hash != 0) sr.Objects[hash] = uv;
									uv.Load(sr);
								}
							}
							Rarity = uv;
						}
						else
						{
							if (item_Rarity.Mode != 'E' || item_Rarity.Mode == 'E' && item_Rarity.FieldID != "1C42E4A56F238F09")
							{
								while ((item_Rarity.Mode != 'E' || item_Rarity.FieldID != "1C42E4A56F238F09") && !sr.EndFile)
								{
									item_Rarity = sr.Read();
								}
							}
						}
						break;

					case "4742E4A5AF346562":	// LootTable
						var item_LootTable = item;
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "7642E4A590E88E28")
						{
							item_LootTable = sr.Read();
							// Count of objects
							int count = 0;
							Int32.TryParse(item_LootTable.Value, out count);
							// LootTable is replaced by a new pre-sized list, so existing entries
							// are discarded.
							LootTable = new List<clLoot>(new clLoot[count]);
							for (int i = 0; i < count; i++)
							{
								item_LootTable = sr.Read();
								if (item_LootTable.Mode == 'E' && item_LootTable.FieldID == "4742E4A5AF346562") { break; }
								long stid = 0;
								uint hash = 0;
								clLoot uv = null;
								// This object is static
								if (!String.IsNullOrEmpty(item_LootTable.StaticID) && item_LootTable.StaticID != "0") Int64.TryParse(item_LootTable.StaticID, out stid);
								if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) uv = (clLoot)ClassCreator.StaticObjects[stid];
								else
								{
									if (!String.IsNullOrEmpty(item_LootTable.Hash) && item_LootTable.Hash != "0") UInt32.TryParse(item_LootTable.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) uv = (clLoot)sr.Objects[hash];
									else
									if (item_LootTable.Mode == 'P')
									{
										uv = null;
									}
									else
									{
										uv = new clLoot();
										if (hash != 0) sr.Objects[hash] = uv;
										uv.Load(sr);
									}
								}
								LootTable[i] = uv;
							}
						}
						if (item_LootTable.Mode != 'E' || item_LootTable.Mode == 'E' && item_LootTable.FieldID != "4742E4A5AF346562")
						{
							while ((item_LootTable.Mode != 'E' || item_LootTable.FieldID != "4742E4A5AF346562") && !sr.EndFile)
							{
								item_LootTable = sr.Read();
							}
						}
						break;

					case "7642E4A5B4AF00B0":	// LootProbability
						var item_LootProbability = item;
						// The value is parsed only for an Int record; other types are skipped
						// through the field's 'E'.
						if (item.FieldType == "Int")
						{
							if (item_LootProbability.Mode == 'E' && item_LootProbability.FieldID == "7642E4A5B4AF00B0") continue;
							LootProbability = item_LootProbability.AsInt();
						}
						else
						{
							if (item_LootProbability.Mode != 'E' || item_LootProbability.Mode == 'E' && item_LootProbability.FieldID != "7642E4A5B4AF00B0")
							{
								while ((item_LootProbability.Mode != 'E' || item_LootProbability.FieldID != "7642E4A5B4AF00B0") && !sr.EndFile)
								{
									item_LootProbability = sr.Read();
								}
							}
						}
						break;

					case "0902E4A5BD132484":	// MaxRandomLoot
						var item_MaxRandomLoot = item;
						if (item.FieldType == "Int")
						{
							if (item_MaxRandomLoot.Mode == 'E' && item_MaxRandomLoot.FieldID == "0902E4A5BD132484") continue;
							MaxRandomLoot = item_MaxRandomLoot.AsInt();
						}
						else
						{
							if (item_MaxRandomLoot.Mode != 'E' || item_MaxRandomLoot.Mode == 'E' && item_MaxRandomLoot.FieldID != "0902E4A5BD132484")
							{
								while ((item_MaxRandomLoot.Mode != 'E' || item_MaxRandomLoot.FieldID != "0902E4A5BD132484") && !sr.EndFile)
								{
									item_MaxRandomLoot = sr.Read();
								}
							}
						}
						break;

					case "6682E4A92280A866":	// Biomes
						var item_Biomes = item;
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "6E8284C56B024469")
						{
							item_Biomes = sr.Read();
							// Count of objects
							int count = 0;
							Int32.TryParse(item_Biomes.Value, out count);
							Biomes = new List<clBiomeType>(new clBiomeType[count]);
							for (int i = 0; i < count; i++)
							{
								item_Biomes = sr.Read();
								if (item_Biomes.Mode == 'E' && item_Biomes.FieldID == "6682E4A92280A866") { break; }
								long stid = 0;
								uint hash = 0;
								clBiomeType uv = null;
								// This object is static
								if (!String.IsNullOrEmpty(item_Biomes.StaticID) && item_Biomes.StaticID != "0") Int64.TryParse(item_Biomes.StaticID, out stid);
								if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) uv = (clBiomeType)ClassCreator.StaticObjects[stid];
								else
								{
									if (!String.IsNullOrEmpty(item_Biomes.Hash) && item_Biomes.Hash != "0") UInt32.TryParse(item_Biomes.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) uv = (clBiomeType)sr.Objects[hash];
									else
									if (item_Biomes.Mode == 'P')
									{
										uv = null;
									}
									else
									{
										uv = new clBiomeType();
										if (hash != 0) sr.Objects[hash] = uv;
										uv.Load(sr);
									}
								}
								Biomes[i] = uv;
							}
						}
						if (item_Biomes.Mode != 'E' || item_Biomes.Mode == 'E' && item_Biomes.FieldID != "6682E4A92280A866")
						{
							while ((item_Biomes.Mode != 'E' || item_Biomes.FieldID != "6682E4A92280A866") && !sr.EndFile)
							{
								item_Biomes = sr.Read();
							}
						}
						break;

					case "58C2E4A9131DE15D":	// Locations
						var item_Locations = item;
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "698232FE4B383F9F")
						{
							item_Locations = sr.Read();
							// Count of objects
							int count = 0;
							Int32.TryParse(item_Locations.Value, out count);
							Locations = new List<clLocationType>(new clLocationType[count]);
							for (int i = 0; i < count; i++)
							{
								item_Locations = sr.Read();
								if (item_Locations.Mode == 'E' && item_Locations.FieldID == "58C2E4A9131DE15D") { break; }
								long stid = 0;
								uint hash = 0;
								clLocationType uv = null;
								// This object is static
								if (!String.IsNullOrEmpty(item_Locations.StaticID) && item_Locations.StaticID != "0") Int64.TryParse(item_Locations.StaticID, out stid);
								if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) uv = (clLocationType)ClassCreator.StaticObjects[stid];
								else
								{
									if (!String.IsNullOrEmpty(item_Locations.Hash) && item_Locations.Hash != "0") UInt32.TryParse(item_Locations.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) uv = (clLocationType)sr.Objects[hash];
									else
									if (item_Locations.Mode == 'P')
									{
										uv = null;
									}
									else
									{
										uv = new clLocationType();
										if (hash != 0) sr.Objects[hash] = uv;
										uv.Load(sr);
									}
								}
								Locations[i] = uv;
							}
						}
						if (item_Locations.Mode != 'E' || item_Locations.Mode == 'E' && item_Locations.FieldID != "58C2E4A9131DE15D")
						{
							while ((item_Locations.Mode != 'E' || item_Locations.FieldID != "58C2E4A9131DE15D") && !sr.EndFile)
							{
								item_Locations = sr.Read();
							}
						}
						break;

					case "0FF307EFCD0CD151":	// TradeTable
						var item_TradeTable = item;
						// TradeTable accepts the same element class id as LootTable, since both
						// hold clLoot.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "7642E4A590E88E28")
						{
							item_TradeTable = sr.Read();
							// Count of objects
							int count = 0;
							Int32.TryParse(item_TradeTable.Value, out count);
							TradeTable = new List<clLoot>(new clLoot[count]);
							for (int i = 0; i < count; i++)
							{
								item_TradeTable = sr.Read();
								if (item_TradeTable.Mode == 'E' && item_TradeTable.FieldID == "0FF307EFCD0CD151") { break; }
								long stid = 0;
								uint hash = 0;
								clLoot uv = null;
								// This object is static
								if (!String.IsNullOrEmpty(item_TradeTable.StaticID) && item_TradeTable.StaticID != "0") Int64.TryParse(item_TradeTable.StaticID, out stid);
								if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) uv = (clLoot)ClassCreator.StaticObjects[stid];
								else
								{
									if (!String.IsNullOrEmpty(item_TradeTable.Hash) && item_TradeTable.Hash != "0") UInt32.TryParse(item_TradeTable.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) uv = (clLoot)sr.Objects[hash];
									else
									if (item_TradeTable.Mode == 'P')
									{
										uv = null;
									}
									else
									{
										uv = new clLoot();
										if (hash != 0) sr.Objects[hash] = uv;
										uv.Load(sr);
									}
								}
								TradeTable[i] = uv;
							}
						}
						if (item_TradeTable.Mode != 'E' || item_TradeTable.Mode == 'E' && item_TradeTable.FieldID != "0FF307EFCD0CD151")
						{
							while ((item_TradeTable.Mode != 'E' || item_TradeTable.FieldID != "0FF307EFCD0CD151") && !sr.EndFile)
							{
								item_TradeTable = sr.Read();
							}
						}
						break;

					case "69C2E4A95E8A3CED":	// BiomeGen
						var item_BiomeGen = item;
						if (item.FieldType == "Int")
						{
							if (item_BiomeGen.Mode == 'E' && item_BiomeGen.FieldID == "69C2E4A95E8A3CED") continue;
							BiomeGen = item_BiomeGen.AsInt();
						}
						else
						{
							if (item_BiomeGen.Mode != 'E' || item_BiomeGen.Mode == 'E' && item_BiomeGen.FieldID != "69C2E4A95E8A3CED")
							{
								while ((item_BiomeGen.Mode != 'E' || item_BiomeGen.FieldID != "69C2E4A95E8A3CED") && !sr.EndFile)
								{
									item_BiomeGen = sr.Read();
								}
							}
						}
						break;

					case "4C82E4A961D564B3":	// LocationGen
						var item_LocationGen = item;
						if (item.FieldType == "Int")
						{
							if (item_LocationGen.Mode == 'E' && item_LocationGen.FieldID == "4C82E4A961D564B3") continue;
							LocationGen = item_LocationGen.AsInt();
						}
						else
						{
							if (item_LocationGen.Mode != 'E' || item_LocationGen.Mode == 'E' && item_LocationGen.FieldID != "4C82E4A961D564B3")
							{
								while ((item_LocationGen.Mode != 'E' || item_LocationGen.FieldID != "4C82E4A961D564B3") && !sr.EndFile)
								{
									item_LocationGen = sr.Read();
								}
							}
						}
						break;

					case "0B82E4A994E42999":	// MinPopulation
						var item_MinPopulation = item;
						if (item.FieldType == "Int")
						{
							if (item_MinPopulation.Mode == 'E' && item_MinPopulation.FieldID == "0B82E4A994E42999") continue;
							MinPopulation = item_MinPopulation.AsInt();
						}
						else
						{
							if (item_MinPopulation.Mode != 'E' || item_MinPopulation.Mode == 'E' && item_MinPopulation.FieldID != "0B82E4A994E42999")
							{
								while ((item_MinPopulation.Mode != 'E' || item_MinPopulation.FieldID != "0B82E4A994E42999") && !sr.EndFile)
								{
									item_MinPopulation = sr.Read();
								}
							}
						}
						break;

					case "6642E4A9985F6472":	// MaxPopulation
						var item_MaxPopulation = item;
						if (item.FieldType == "Int")
						{
							if (item_MaxPopulation.Mode == 'E' && item_MaxPopulation.FieldID == "6642E4A9985F6472") continue;
							MaxPopulation = item_MaxPopulation.AsInt();
						}
						else
						{
							if (item_MaxPopulation.Mode != 'E' || item_MaxPopulation.Mode == 'E' && item_MaxPopulation.FieldID != "6642E4A9985F6472")
							{
								while ((item_MaxPopulation.Mode != 'E' || item_MaxPopulation.FieldID != "6642E4A9985F6472") && !sr.EndFile)
								{
									item_MaxPopulation = sr.Read();
								}
							}
						}
						break;

					case "7342E4B6CEF63388":	// StartReputation
						var item_StartReputation = item;
						if (item.FieldType == "Class" && item.ClassID == "67428580189F5142")
						{
							if (item_StartReputation.Mode == 'E' && item_StartReputation.FieldID == "7342E4B6CEF63388") continue;
							long stid = 0;
							uint hash = 0;
							clReputation uv = null;
							// This object is static
							if (!String.IsNullOrEmpty(item_StartReputation.StaticID) && item_StartReputation.StaticID != "0") Int64.TryParse(item_StartReputation.StaticID, out stid);
							if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) uv = (clReputation)ClassCreator.StaticObjects[stid];
							else
							{
								if (!String.IsNullOrEmpty(item_StartReputation.Hash) && item_StartReputation.Hash != "0") UInt32.TryParse(item_StartReputation.Hash, out hash);
								if (hash != 0 && sr.Exists(hash)) uv = (clReputation)sr.Objects[hash];
								else
								if (item_StartReputation.Mode == 'P')
								{
									uv = null;
								}
								else
								{
									uv = new clReputation();
									if (hash != 0) sr.Objects[hash] = uv;
									uv.Load(sr);
								}
							}
							StartReputation = uv;
						}
						else
						{
							if (item_StartReputation.Mode != 'E' || item_StartReputation.Mode == 'E' && item_StartReputation.FieldID != "7342E4B6CEF63388")
							{
								while ((item_StartReputation.Mode != 'E' || item_StartReputation.FieldID != "7342E4B6CEF63388") && !sr.EndFile)
								{
									item_StartReputation = sr.Read();
								}
							}
						}
						break;

					case "6A071E61560637FF":	// Groups
						var item_Groups = item;
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "57071D550203B048")
						{
							item_Groups = sr.Read();
							// Count of objects
							int count = 0;
							Int32.TryParse(item_Groups.Value, out count);
							Groups = new List<clCreatureGroup>(new clCreatureGroup[count]);
							for (int i = 0; i < count; i++)
							{
								item_Groups = sr.Read();
								if (item_Groups.Mode == 'E' && item_Groups.FieldID == "6A071E61560637FF") { break; }
								long stid = 0;
								uint hash = 0;
								clCreatureGroup uv = null;
								// This object is static
								if (!String.IsNullOrEmpty(item_Groups.StaticID) && item_Groups.StaticID != "0") Int64.TryParse(item_Groups.StaticID, out stid);
								if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) uv = (clCreatureGroup)ClassCreator.StaticObjects[stid];
								else
								{
									if (!String.IsNullOrEmpty(item_Groups.Hash) && item_Groups.Hash != "0") UInt32.TryParse(item_Groups.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) uv = (clCreatureGroup)sr.Objects[hash];
									else
									if (item_Groups.Mode == 'P')
									{
										uv = null;
									}
									else
									{
										uv = new clCreatureGroup();
										if (hash != 0) sr.Objects[hash] = uv;
										uv.Load(sr);
									}
								}
								Groups[i] = uv;
							}
						}
						if (item_Groups.Mode != 'E' || item_Groups.Mode == 'E' && item_Groups.FieldID != "6A071E61560637FF")
						{
							while ((item_Groups.Mode != 'E' || item_Groups.FieldID != "6A071E61560637FF") && !sr.EndFile)
							{
								item_Groups = sr.Read();
							}
						}
						break;

					case "335A467085077368":	// Health
						var item_Health = item;
						if (item.FieldType == "Int")
						{
							if (item_Health.Mode == 'E' && item_Health.FieldID == "335A467085077368") continue;
							Health = item_Health.AsInt();
						}
						else
						{
							if (item_Health.Mode != 'E' || item_Health.Mode == 'E' && item_Health.FieldID != "335A467085077368")
							{
								while ((item_Health.Mode != 'E' || item_Health.FieldID != "335A467085077368") && !sr.EndFile)
								{
									item_Health = sr.Read();
								}
							}
						}
						break;

					case "0FF2AD819505BEF6":	// DangerLevel
						var item_DangerLevel = item;
						if (item.FieldType == "Int")
						{
							if (item_DangerLevel.Mode == 'E' && item_DangerLevel.FieldID == "0FF2AD819505BEF6") continue;
							DangerLevel = item_DangerLevel.AsInt();
						}
						else
						{
							if (item_DangerLevel.Mode != 'E' || item_DangerLevel.Mode == 'E' && item_DangerLevel.FieldID != "0FF2AD819505BEF6")
							{
								while ((item_DangerLevel.Mode != 'E' || item_DangerLevel.FieldID != "0FF2AD819505BEF6") && !sr.EndFile)
								{
									item_DangerLevel = sr.Read();
								}
							}
						}
						break;

					case "6D4AF9EADA09BECD":	// CanEscape
						var item_CanEscape = item;
						// Bools are parsed with AsBool; a record of another type is skipped.
						if (item.FieldType == "Bool")
						{
							if (item_CanEscape.Mode == 'E' && item_CanEscape.FieldID == "6D4AF9EADA09BECD") continue;
							CanEscape = item_CanEscape.AsBool();
						}
						else
						{
							if (item_CanEscape.Mode != 'E' || item_CanEscape.Mode == 'E' && item_CanEscape.FieldID != "6D4AF9EADA09BECD")
							{
								while ((item_CanEscape.Mode != 'E' || item_CanEscape.FieldID != "6D4AF9EADA09BECD") && !sr.EndFile)
								{
									item_CanEscape = sr.Read();
								}
							}
						}
						break;

					case "15055EDA3807409E":	// CanAttack
						var item_CanAttack = item;
						if (item.FieldType == "Bool")
						{
							if (item_CanAttack.Mode == 'E' && item_CanAttack.FieldID == "15055EDA3807409E") continue;
							CanAttack = item_CanAttack.AsBool();
						}
						else
						{
							if (item_CanAttack.Mode != 'E' || item_CanAttack.Mode == 'E' && item_CanAttack.FieldID != "15055EDA3807409E")
							{
								while ((item_CanAttack.Mode != 'E' || item_CanAttack.FieldID != "15055EDA3807409E") && !sr.EndFile)
								{
									item_CanAttack = sr.Read();
								}
							}
						}
						break;

					case "7F8F8BACD5060745":	// BodyTargets
						var item_BodyTargets = item;
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "2C8F8B62C605FADD")
						{
							item_BodyTargets = sr.Read();
							// Count of objects
							int count = 0;
							Int32.TryParse(item_BodyTargets.Value, out count);
							BodyTargets = new List<clBodyTarget>(new clBodyTarget[count]);
							for (int i = 0; i < count; i++)
							{
								item_BodyTargets = sr.Read();
								if (item_BodyTargets.Mode == 'E' && item_BodyTargets.FieldID == "7F8F8BACD5060745") { break; }
								long stid = 0;
								uint hash = 0;
								clBodyTarget uv = null;
								// This object is static
								if (!String.IsNullOrEmpty(item_BodyTargets.StaticID) && item_BodyTargets.StaticID != "0") Int64.TryParse(item_BodyTargets.StaticID, out stid);
								if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) uv = (clBodyTarget)ClassCreator.StaticObjects[stid];
								else
								{
									if (!String.IsNullOrEmpty(item_BodyTargets.Hash) && item_BodyTargets.Hash != "0") UInt32.TryParse(item_BodyTargets.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) uv = (clBodyTarget)sr.Objects[hash];
									else
									if (item_BodyTargets.Mode == 'P')
									{
										uv = null;
									}
									else
									{
										uv = new clBodyTarget();
										if (hash != 0) sr.Objects[hash] = uv;
										uv.Load(sr);
									}
								}
								BodyTargets[i] = uv;
							}
						}
						if (item_BodyTargets.Mode != 'E' || item_BodyTargets.Mode == 'E' && item_BodyTargets.FieldID != "7F8F8BACD5060745")
						{
							while ((item_BodyTargets.Mode != 'E' || item_BodyTargets.FieldID != "7F8F8BACD5060745") && !sr.EndFile)
							{
								item_BodyTargets = sr.Read();
							}
						}
						break;

					case "471D39A42D077123":	// Speed
						var item_Speed = item;
						if (item.FieldType == "Int")
						{
							if (item_Speed.Mode == 'E' && item_Speed.FieldID == "471D39A42D077123") continue;
							Speed = item_Speed.AsInt();
						}
						else
						{
							if (item_Speed.Mode != 'E' || item_Speed.Mode == 'E' && item_Speed.FieldID != "471D39A42D077123")
							{
								while ((item_Speed.Mode != 'E' || item_Speed.FieldID != "471D39A42D077123") && !sr.EndFile)
								{
									item_Speed = sr.Read();
								}
							}
						}
						break;

					case "5B1D6EFF19058BD5":	// Event
						var item_Event = item;
						if (item.FieldType == "Class" && item.ClassID == "271D6EB2FA0579C4")
						{
							if (item_Event.Mode == 'E' && item_Event.FieldID == "5B1D6EFF19058BD5") continue;
							long stid = 0;
							uint hash = 0;
							EventType uv = null;
							// This object is static
							if (!String.IsNullOrEmpty(item_Event.StaticID) && item_Event.StaticID != "0") Int64.TryParse(item_Event.StaticID, out stid);
							if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) uv = (EventType)ClassCreator.StaticObjects[stid];
							else
							{
								if (!String.IsNullOrEmpty(item_Event.Hash) && item_Event.Hash != "0") UInt32.TryParse(item_Event.Hash, out hash);
								if (hash != 0 && sr.Exists(hash)) uv = (EventType)sr.Objects[hash];
								else
								if (item_Event.Mode == 'P')
								{
									uv = null;
								}
								else
								{
									uv = new EventType();
									if (hash != 0) sr.Objects[hash] = uv;
									uv.Load(sr);
								}
							}
							Event = uv;
						}
						else
						{
							if (item_Event.Mode != 'E' || item_Event.Mode == 'E' && item_Event.FieldID != "5B1D6EFF19058BD5")
							{
								while ((item_Event.Mode != 'E' || item_Event.FieldID != "5B1D6EFF19058BD5") && !sr.EndFile)
								{
									item_Event = sr.Read();
								}
							}
						}
						break;

					case "2B1D6F0AEC058EF2":	// BaseEvents
						var item_BaseEvents = item;
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "271D6EB2FA0579C4")
						{
							item_BaseEvents = sr.Read();
							// Count of objects
							int count = 0;
							Int32.TryParse(item_BaseEvents.Value, out count);
							BaseEvents = new List<EventType>(new EventType[count]);
							for (int i = 0; i < count; i++)
							{
								item_BaseEvents = sr.Read();
								if (item_BaseEvents.Mode == 'E' && item_BaseEvents.FieldID == "2B1D6F0AEC058EF2") { break; }
								long stid = 0;
								uint hash = 0;
								EventType uv = null;
								// This object is static
								if (!String.IsNullOrEmpty(item_BaseEvents.StaticID) && item_BaseEvents.StaticID != "0") Int64.TryParse(item_BaseEvents.StaticID, out stid);
								if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) uv = (EventType)ClassCreator.StaticObjects[stid];
								else
								{
									if (!String.IsNullOrEmpty(item_BaseEvents.Hash) && item_BaseEvents.Hash != "0") UInt32.TryParse(item_BaseEvents.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) uv = (EventType)sr.Objects[hash];
									else
									if (item_BaseEvents.Mode == 'P')
									{
										uv = null;
									}
									else
									{
										uv = new EventType();
										if (hash != 0) sr.Objects[hash] = uv;
										uv.Load(sr);
									}
								}
								BaseEvents[i] = uv;
							}
						}
						if (item_BaseEvents.Mode != 'E' || item_BaseEvents.Mode == 'E' && item_BaseEvents.FieldID != "2B1D6F0AEC058EF2")
						{
							while ((item_BaseEvents.Mode != 'E' || item_BaseEvents.FieldID != "2B1D6F0AEC058EF2") && !sr.EndFile)
							{
								item_BaseEvents = sr.Read();
							}
						}
						break;

}
			}
		}

		/// <summary>
		/// Parses the mod text, takes the CreatureType entry under the root and applies it only
		/// when it has at least one field. The root is freed in finally whether or not applying
		/// succeeds.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (var gr = new GStringReader(data))
			{
				if (gr.RootObject != null)
				{
					// A null or empty entry leaves the object unchanged.
					var sr = gr.RootObject.ReadObject("CreatureType");
					try
					{
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
						{
							this.LoadMod(sr);
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						gr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Patches this object from a mod entry, where only entries that are present change
		/// anything. Scalars are overwritten when named. Single references are either switched to a
		/// registered object named by ValueID or patched in place. Lists are matched element by
		/// element on static id, and unmatched entries are appended as new registered objects.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			int hash = 0;
			long stid = 0;
			ReadItem rItem = null;
			ReadItem rItem2 = null;
			// ID changes only when the entry names it.
			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}
			// Each child of the AbItems entry is one element patch keyed by its StaticObjectID;
			// children without a nonzero StaticObjectID are ignored.
			rItem = sr.ReadObject("AbItems");
			if (rItem != null)
			{
				foreach(var item in rItem.Fields)
				{
					stid = 0;
					if (item.Value.Exists("StaticObjectID")) stid = item.Value.ReadInt64("StaticObjectID");
					if (stid != 0)
					{
						clAbilityItem uv = null;
						// The list is searched directly, so it must be non-null when a mod names
						// this field.
						foreach (var obj in AbItems)
						{
							if (obj != null && obj.Static_ObjectID == stid)
							{
								uv = (clAbilityItem)obj;
								break;
							}
						}
						// An element with the same Static_ObjectID is patched in place, which also
						// changes that object for every other holder of it.
						if (uv != null)
						{
							uv.LoadMod(item.Value);
						}
						else
						{
							if (sr.Exists("AbItems"))
							{
								// Otherwise a new element is built from the mod data, appended,
								// and registered under the id in both ClassCreator.StaticObjects
								// and ClassCreator.AllStaticObjects, so later lookups by that id
								// find it. Example: an entry with StaticObjectID 5 and no element
								// 5 in the list adds a new element 5.
								uv = new clAbilityItem();
								uv.LoadMod(item.Value);
								AbItems.Add(uv);
								if (item.Value.Exists("StaticObjectID"))
								{
									uv.clAbilityItem_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[uv.clAbilityItem_ObjectID] = uv;
									ClassCreator.AllStaticObjects[uv.clAbilityItem_ObjectID] = uv;
								}
							}
						}
					}
				}
			}
			if (sr.Exists("Knowledge"))
			{
				rItem = sr.ReadObject("Knowledge");
				if (rItem != null)
				{
					// With a ValueID, the reference is switched to an existing registered object,
					// and an unknown id leaves it unchanged. Without one, the current object is
					// patched from its own entry.
					if (rItem.Exists("ValueID"))
					{
						// ValueID is looked up in ClassCreator.AllStaticObjects, whereas the
						// binary and text readers resolve static ids through StaticObjects.
						stid = rItem.ReadInt64("ValueID");
						// Copy to exists object
						if (stid != 0 && ClassCreator.AllStaticObjects.ContainsKey(stid))
						    Knowledge = (clKnowledgeType)ClassCreator.AllStaticObjects[stid];
					}
					else
					{
						// Patching in place changes the current Knowledge object itself, so any
						// other creature holding the same instance sees the change.
						Knowledge.LoadMod(rItem);
					}
				}
			}
			if (sr.Exists("Rarity"))
			{
				rItem = sr.ReadObject("Rarity");
				if (rItem != null)
				{
					if (rItem.Exists("ValueID"))
					{
						stid = rItem.ReadInt64("ValueID");
						// Copy to exists object
						if (stid != 0 && ClassCreator.AllStaticObjects.ContainsKey(stid))
						    Rarity = (clRarity)ClassCreator.AllStaticObjects[stid];
					}
					else
					{
						// Same rule as Knowledge: retarget by ValueID, or patch the current
						// object.
						Rarity.LoadMod(rItem);
					}
				}
			}
			// LootTable, Biomes, Locations, TradeTable, Groups, BodyTargets and BaseEvents below
			// follow the AbItems element rules.
			rItem = sr.ReadObject("LootTable");
			if (rItem != null)
			{
				foreach(var item in rItem.Fields)
				{
					stid = 0;
					if (item.Value.Exists("StaticObjectID")) stid = item.Value.ReadInt64("StaticObjectID");
					if (stid != 0)
					{
						clLoot uv = null;
						foreach (var obj in LootTable)
						{
							if (obj != null && obj.Static_ObjectID == stid)
							{
								uv = (clLoot)obj;
								break;
							}
						}
						if (uv != null)
						{
							uv.LoadMod(item.Value);
						}
						else
						{
							if (sr.Exists("LootTable"))
							{
								uv = new clLoot();
								uv.LoadMod(item.Value);
								LootTable.Add(uv);
								if (item.Value.Exists("StaticObjectID"))
								{
									uv.clLoot_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[uv.clLoot_ObjectID] = uv;
									ClassCreator.AllStaticObjects[uv.clLoot_ObjectID] = uv;
								}
							}
						}
					}
				}
			}
			// Scalars are replaced only when the mod names them; the others keep their current
			// values.
			if (sr.Exists("LootProbability"))
			{
				LootProbability = sr.ReadInt32("LootProbability");
			}
			if (sr.Exists("MaxRandomLoot"))
			{
				MaxRandomLoot = sr.ReadInt32("MaxRandomLoot");
			}
			rItem = sr.ReadObject("Biomes");
			if (rItem != null)
			{
				foreach(var item in rItem.Fields)
				{
					stid = 0;
					if (item.Value.Exists("StaticObjectID")) stid = item.Value.ReadInt64("StaticObjectID");
					if (stid != 0)
					{
						clBiomeType uv = null;
						foreach (var obj in Biomes)
						{
							if (obj != null && obj.Static_ObjectID == stid)
							{
								uv = (clBiomeType)obj;
								break;
							}
						}
						if (uv != null)
						{
							uv.LoadMod(item.Value);
						}
						else
						{
							if (sr.Exists("Biomes"))
							{
								uv = new clBiomeType();
								uv.LoadMod(item.Value);
								Biomes.Add(uv);
								if (item.Value.Exists("StaticObjectID"))
								{
									uv.clBiomeType_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[uv.clBiomeType_ObjectID] = uv;
									ClassCreator.AllStaticObjects[uv.clBiomeType_ObjectID] = uv;
								}
							}
						}
					}
				}
			}
			rItem = sr.ReadObject("Locations");
			if (rItem != null)
			{
				foreach(var item in rItem.Fields)
				{
					stid = 0;
					if (item.Value.Exists("StaticObjectID")) stid = item.Value.ReadInt64("StaticObjectID");
					if (stid != 0)
					{
						clLocationType uv = null;
						foreach (var obj in Locations)
						{
							if (obj != null && obj.Static_ObjectID == stid)
							{
								uv = (clLocationType)obj;
								break;
							}
						}
						if (uv != null)
						{
							uv.LoadMod(item.Value);
						}
						else
						{
							if (sr.Exists("Locations"))
							{
								uv = new clLocationType();
								uv.LoadMod(item.Value);
								Locations.Add(uv);
								if (item.Value.Exists("StaticObjectID"))
								{
									uv.clLocationType_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[uv.clLocationType_ObjectID] = uv;
									ClassCreator.AllStaticObjects[uv.clLocationType_ObjectID] = uv;
								}
							}
						}
					}
				}
			}
			rItem = sr.ReadObject("TradeTable");
			if (rItem != null)
			{
				foreach(var item in rItem.Fields)
				{
					stid = 0;
					if (item.Value.Exists("StaticObjectID")) stid = item.Value.ReadInt64("StaticObjectID");
					if (stid != 0)
					{
						clLoot uv = null;
						foreach (var obj in TradeTable)
						{
							if (obj != null && obj.Static_ObjectID == stid)
							{
								uv = (clLoot)obj;
								break;
							}
						}
						if (uv != null)
						{
							uv.LoadMod(item.Value);
						}
						else
						{
							if (sr.Exists("TradeTable"))
							{
								uv = new clLoot();
								uv.LoadMod(item.Value);
								TradeTable.Add(uv);
								if (item.Value.Exists("StaticObjectID"))
								{
									uv.clLoot_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[uv.clLoot_ObjectID] = uv;
									ClassCreator.AllStaticObjects[uv.clLoot_ObjectID] = uv;
								}
							}
						}
					}
				}
			}
			if (sr.Exists("BiomeGen"))
			{
				BiomeGen = sr.ReadInt32("BiomeGen");
			}
			if (sr.Exists("LocationGen"))
			{
				LocationGen = sr.ReadInt32("LocationGen");
			}
			if (sr.Exists("MinPopulation"))
			{
				MinPopulation = sr.ReadInt32("MinPopulation");
			}
			if (sr.Exists("MaxPopulation"))
			{
				MaxPopulation = sr.ReadInt32("MaxPopulation");
			}
			if (sr.Exists("StartReputation"))
			{
				rItem = sr.ReadObject("StartReputation");
				if (rItem != null)
				{
					if (rItem.Exists("ValueID"))
					{
						stid = rItem.ReadInt64("ValueID");
						// Copy to exists object
						if (stid != 0 && ClassCreator.AllStaticObjects.ContainsKey(stid))
						    StartReputation = (clReputation)ClassCreator.AllStaticObjects[stid];
					}
					else
					{
						StartReputation.LoadMod(rItem);
					}
				}
			}
			rItem = sr.ReadObject("Groups");
			if (rItem != null)
			{
				foreach(var item in rItem.Fields)
				{
					stid = 0;
					if (item.Value.Exists("StaticObjectID")) stid = item.Value.ReadInt64("StaticObjectID");
					if (stid != 0)
					{
						clCreatureGroup uv = null;
						foreach (var obj in Groups)
						{
							if (obj != null && obj.Static_ObjectID == stid)
							{
								uv = (clCreatureGroup)obj;
								break;
							}
						}
						if (uv != null)
						{
							uv.LoadMod(item.Value);
						}
						else
						{
							if (sr.Exists("Groups"))
							{
								uv = new clCreatureGroup();
								uv.LoadMod(item.Value);
								Groups.Add(uv);
								if (item.Value.Exists("StaticObjectID"))
								{
									uv.clCreatureGroup_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[uv.clCreatureGroup_ObjectID] = uv;
									ClassCreator.AllStaticObjects[uv.clCreatureGroup_ObjectID] = uv;
								}
							}
						}
					}
				}
			}
			if (sr.Exists("Health"))
			{
				Health = sr.ReadInt32("Health");
			}
			if (sr.Exists("DangerLevel"))
			{
				DangerLevel = sr.ReadInt32("DangerLevel");
			}
			if (sr.Exists("CanEscape"))
			{
				CanEscape = sr.ReadBoolean("CanEscape");
			}
			if (sr.Exists("CanAttack"))
			{
				CanAttack = sr.ReadBoolean("CanAttack");
			}
			rItem = sr.ReadObject("BodyTargets");
			if (rItem != null)
			{
				foreach(var item in rItem.Fields)
				{
					stid = 0;
					if (item.Value.Exists("StaticObjectID")) stid = item.Value.ReadInt64("StaticObjectID");
					if (stid != 0)
					{
						clBodyTarget uv = null;
						foreach (var obj in BodyTargets)
						{
							if (obj != null && obj.Static_ObjectID == stid)
							{
								uv = (clBodyTarget)obj;
								break;
							}
						}
						if (uv != null)
						{
							uv.LoadMod(item.Value);
						}
						else
						{
							if (sr.Exists("BodyTargets"))
							{
								uv = new clBodyTarget();
								uv.LoadMod(item.Value);
								BodyTargets.Add(uv);
								if (item.Value.Exists("StaticObjectID"))
								{
									uv.clBodyTarget_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[uv.clBodyTarget_ObjectID] = uv;
									ClassCreator.AllStaticObjects[uv.clBodyTarget_ObjectID] = uv;
								}
							}
						}
					}
				}
			}
			if (sr.Exists("Speed"))
			{
				Speed = sr.ReadInt32("Speed");
			}
			if (sr.Exists("Event"))
			{
				rItem = sr.ReadObject("Event");
				if (rItem != null)
				{
					if (rItem.Exists("ValueID"))
					{
						stid = rItem.ReadInt64("ValueID");
						// Copy to exists object
						if (stid != 0 && ClassCreator.AllStaticObjects.ContainsKey(stid))
						    Event = (EventType)ClassCreator.AllStaticObjects[stid];
					}
					else
					{
						Event.LoadMod(rItem);
					}
				}
			}
			rItem = sr.ReadObject("BaseEvents");
			if (rItem != null)
			{
				foreach(var item in rItem.Fields)
				{
					stid = 0;
					if (item.Value.Exists("StaticObjectID")) stid = item.Value.ReadInt64("StaticObjectID");
					if (stid != 0)
					{
						EventType uv = null;
						foreach (var obj in BaseEvents)
						{
							if (obj != null && obj.Static_ObjectID == stid)
							{
								uv = (EventType)obj;
								break;
							}
						}
						if (uv != null)
						{
							uv.LoadMod(item.Value);
						}
						else
						{
							if (sr.Exists("BaseEvents"))
							{
								uv = new EventType();
								uv.LoadMod(item.Value);
								BaseEvents.Add(uv);
								if (item.Value.Exists("StaticObjectID"))
								{
									uv.EventType_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[uv.EventType_ObjectID] = uv;
									ClassCreator.AllStaticObjects[uv.EventType_ObjectID] = uv;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), but applies InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using (var gr = new GStringReader(data))
			{
				if (gr.RootObject != null)
				{
					var sr = gr.RootObject.ReadObject("CreatureType");
					try
					{
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
						{
							this.InitMod(sr);
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						gr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// A narrower pass than LoadMod: scalars and ID are not touched, single references are only
		/// switched by ValueID and never patched, and list entries only reach elements already
		/// present with the same static id, through InitMod. No element is created or registered
		/// here.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			int hash = 0;
			long stid = 0;
			ReadItem rItem = null;
			ReadItem rItem2 = null;
			rItem = sr.ReadObject("AbItems");
			if (rItem != null)
			{
				foreach(var item in rItem.Fields)
				{
					stid = 0;
					if (item.Value.Exists("StaticObjectID")) stid = item.Value.ReadInt64("StaticObjectID");
					if (stid != 0)
					{
						clAbilityItem uv = null;
						foreach (var obj in AbItems)
						{
							if (obj != null && obj.Static_ObjectID == stid)
							{
								uv = (clAbilityItem)obj;
								break;
							}
						}
						// An entry whose static id matches no element is ignored.
						if (uv != null)
						{
							uv.InitMod(item.Value);
						}
					}
				}
			}
			if (sr.Exists("Knowledge"))
			{
				rItem = sr.ReadObject("Knowledge");
				if (rItem != null)
				{
					// Without ValueID nothing happens to Knowledge in this pass.
					if (rItem.Exists("ValueID"))
					{
						stid = rItem.ReadInt64("ValueID");
						// Copy to exists object
						if (stid != 0 && ClassCreator.AllStaticObjects.ContainsKey(stid))
						    Knowledge = (clKnowledgeType)ClassCreator.AllStaticObjects[stid];
					}
				}
			}
			if (sr.Exists("Rarity"))
			{
				rItem = sr.ReadObject("Rarity");
				if (rItem != null)
				{
					if (rItem.Exists("ValueID"))
					{
						stid = rItem.ReadInt64("ValueID");
						// Copy to exists object
						if (stid != 0 && ClassCreator.AllStaticObjects.ContainsKey(stid))
						    Rarity = (clRarity)ClassCreator.AllStaticObjects[stid];
					}
				}
			}
			rItem = sr.ReadObject("LootTable");
			if (rItem != null)
			{
				foreach(var item in rItem.Fields)
				{
					stid = 0;
					if (item.Value.Exists("StaticObjectID")) stid = item.Value.ReadInt64("StaticObjectID");
					if (stid != 0)
					{
						clLoot uv = null;
						foreach (var obj in LootTable)
						{
							if (obj != null && obj.Static_ObjectID == stid)
							{
								uv = (clLoot)obj;
								break;
							}
						}
						if (uv != null)
						{
							uv.InitMod(item.Value);
						}
					}
				}
			}
			rItem = sr.ReadObject("Biomes");
			if (rItem != null)
			{
				foreach(var item in rItem.Fields)
				{
					stid = 0;
					if (item.Value.Exists("StaticObjectID")) stid = item.Value.ReadInt64("StaticObjectID");
					if (stid != 0)
					{
						clBiomeType uv = null;
						foreach (var obj in Biomes)
						{
							if (obj != null && obj.Static_ObjectID == stid)
							{
								uv = (clBiomeType)obj;
								break;
							}
						}
						if (uv != null)
						{
							uv.InitMod(item.Value);
						}
					}
				}
			}
			rItem = sr.ReadObject("Locations");
			if (rItem != null)
			{
				foreach(var item in rItem.Fields)
				{
					stid = 0;
					if (item.Value.Exists("StaticObjectID")) stid = item.Value.ReadInt64("StaticObjectID");
					if (stid != 0)
					{
						clLocationType uv = null;
						foreach (var obj in Locations)
						{
							if (obj != null && obj.Static_ObjectID == stid)
							{
								uv = (clLocationType)obj;
								break;
							}
						}
						if (uv != null)
						{
							uv.InitMod(item.Value);
						}
					}
				}
			}
			rItem = sr.ReadObject("TradeTable");
			if (rItem != null)
			{
				foreach(var item in rItem.Fields)
				{
					stid = 0;
					if (item.Value.Exists("StaticObjectID")) stid = item.Value.ReadInt64("StaticObjectID");
					if (stid != 0)
					{
						clLoot uv = null;
						foreach (var obj in TradeTable)
						{
							if (obj != null && obj.Static_ObjectID == stid)
							{
								uv = (clLoot)obj;
								break;
							}
						}
						if (uv != null)
						{
							uv.InitMod(item.Value);
						}
					}
				}
			}
			if (sr.Exists("StartReputation"))
			{
				rItem = sr.ReadObject("StartReputation");
				if (rItem != null)
				{
					if (rItem.Exists("ValueID"))
					{
						stid = rItem.ReadInt64("ValueID");
						// Copy to exists object
						if (stid != 0 && ClassCreator.AllStaticObjects.ContainsKey(stid))
						    StartReputation = (clReputation)ClassCreator.AllStaticObjects[stid];
					}
				}
			}
			rItem = sr.ReadObject("Groups");
			if (rItem != null)
			{
				foreach(var item in rItem.Fields)
				{
					stid = 0;
					if (item.Value.Exists("StaticObjectID")) stid = item.Value.ReadInt64("StaticObjectID");
					if (stid != 0)
					{
						clCreatureGroup uv = null;
						foreach (var obj in Groups)
						{
							if (obj != null && obj.Static_ObjectID == stid)
							{
								uv = (clCreatureGroup)obj;
								break;
							}
						}
						if (uv != null)
						{
							uv.InitMod(item.Value);
						}
					}
				}
			}
			rItem = sr.ReadObject("BodyTargets");
			if (rItem != null)
			{
				foreach(var item in rItem.Fields)
				{
					stid = 0;
					if (item.Value.Exists("StaticObjectID")) stid = item.Value.ReadInt64("StaticObjectID");
					if (stid != 0)
					{
						clBodyTarget uv = null;
						foreach (var obj in BodyTargets)
						{
							if (obj != null && obj.Static_ObjectID == stid)
							{
								uv = (clBodyTarget)obj;
								break;
							}
						}
						if (uv != null)
						{
							uv.InitMod(item.Value);
						}
					}
				}
			}
			if (sr.Exists("Event"))
			{
				rItem = sr.ReadObject("Event");
				if (rItem != null)
				{
					if (rItem.Exists("ValueID"))
					{
						stid = rItem.ReadInt64("ValueID");
						// Copy to exists object
						if (stid != 0 && ClassCreator.AllStaticObjects.ContainsKey(stid))
						    Event = (EventType)ClassCreator.AllStaticObjects[stid];
					}
				}
			}
			rItem = sr.ReadObject("BaseEvents");
			if (rItem != null)
			{
				foreach(var item in rItem.Fields)
				{
					stid = 0;
					if (item.Value.Exists("StaticObjectID")) stid = item.Value.ReadInt64("StaticObjectID");
					if (stid != 0)
					{
						EventType uv = null;
						foreach (var obj in BaseEvents)
						{
							if (obj != null && obj.Static_ObjectID == stid)
							{
								uv = (EventType)obj;
								break;
							}
						}
						if (uv != null)
						{
							uv.InitMod(item.Value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns this object in the tagged text format; an empty tag means CreatureType.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "CreatureType";
			using (var sw = new GStringWriter())
			{
				this.Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes an object block with a ClassID field that Deserialize(string, ...) compares
		/// before reading, then every field. Unlike Save, scalars are written even when zero or
		/// false. Static children are written as Name.ObjectID; others as Name.Hash plus the full
		/// nested block the first time sw.ObjSet sees them.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "CreatureType";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// Deserialize(string, ...) requires exactly this value before it reads any field.
			sw.WriteField("ClassID", 1315760028363062114); // CreatureType
			sw.WriteField("ID", ID);
			if (AbItems != null)
			{
				sw.WriteObject("AbItems");
				// Null elements write nothing, so only Count records their slot; Deserialize
				// leaves such an index null.
				sw.WriteField("Count", AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						// This object is static
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							sw.WriteField("AbItems[" + i +"]" + ".ObjectID",  AbItems[i].clAbilityItem_ObjectID);
						}
						else
						{
							// The hash field is written every time, the nested block only on first
							// sight; the hash enters sw.ObjSet after the block is written.
							sw.WriteField("AbItems[" + i +"]" + ".Hash", AbItems[i].GetHashCode());
							if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								AbItems[i].Serialize(sw, "AbItems[" + i +"]");
								sw.ObjSet.Add(AbItems[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("AbItems");
			}
			if (Knowledge != null)
			{
				// This object is static
				if (Knowledge.clKnowledgeType_ObjectID != 0)
				{
					sw.WriteField("Knowledge" +".ObjectID",  Knowledge.clKnowledgeType_ObjectID);
				}
				else
				{
					sw.WriteField("Knowledge" +".Hash", Knowledge.GetHashCode());
					if (!sw.ObjSet.Contains(Knowledge.GetHashCode()))
					{
						Knowledge.Serialize(sw, "Knowledge");
						sw.ObjSet.Add(Knowledge.GetHashCode());
					}
				}
			}
			if (Rarity != null)
			{
				// This object is static
				if (Rarity.clRarity_ObjectID != 0)
				{
					sw.WriteField("Rarity" +".ObjectID",  Rarity.clRarity_ObjectID);
				}
				else
				{
					sw.WriteField("Rarity" +".Hash", Rarity.GetHashCode());
					if (!sw.ObjSet.Contains(Rarity.GetHashCode()))
					{
						Rarity.Serialize(sw, "Rarity");
						sw.ObjSet.Add(Rarity.GetHashCode());
					}
				}
			}
			if (LootTable != null)
			{
				sw.WriteObject("LootTable");
				sw.WriteField("Count", LootTable.Count);
				for (int i = 0; i < LootTable.Count; i++)
				{
					if (LootTable[i] != null)
					{
						// This object is static
						if (LootTable[i].clLoot_ObjectID != 0)
						{
							sw.WriteField("LootTable[" + i +"]" + ".ObjectID",  LootTable[i].clLoot_ObjectID);
						}
						else
						{
							sw.WriteField("LootTable[" + i +"]" + ".Hash", LootTable[i].GetHashCode());
							if (!sw.ObjSet.Contains(LootTable[i].GetHashCode()))
							{
								LootTable[i].Serialize(sw, "LootTable[" + i +"]");
								sw.ObjSet.Add(LootTable[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("LootTable");
			}
			// Ints are written unconditionally in this format.
			sw.WriteField("LootProbability", LootProbability);
			sw.WriteField("MaxRandomLoot", MaxRandomLoot);
			if (Biomes != null)
			{
				sw.WriteObject("Biomes");
				sw.WriteField("Count", Biomes.Count);
				for (int i = 0; i < Biomes.Count; i++)
				{
					if (Biomes[i] != null)
					{
						// This object is static
						if (Biomes[i].clBiomeType_ObjectID != 0)
						{
							sw.WriteField("Biomes[" + i +"]" + ".ObjectID",  Biomes[i].clBiomeType_ObjectID);
						}
						else
						{
							sw.WriteField("Biomes[" + i +"]" + ".Hash", Biomes[i].GetHashCode());
							if (!sw.ObjSet.Contains(Biomes[i].GetHashCode()))
							{
								Biomes[i].Serialize(sw, "Biomes[" + i +"]");
								sw.ObjSet.Add(Biomes[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Biomes");
			}
			if (Locations != null)
			{
				sw.WriteObject("Locations");
				sw.WriteField("Count", Locations.Count);
				for (int i = 0; i < Locations.Count; i++)
				{
					if (Locations[i] != null)
					{
						// This object is static
						if (Locations[i].clLocationType_ObjectID != 0)
						{
							sw.WriteField("Locations[" + i +"]" + ".ObjectID",  Locations[i].clLocationType_ObjectID);
						}
						else
						{
							sw.WriteField("Locations[" + i +"]" + ".Hash", Locations[i].GetHashCode());
							if (!sw.ObjSet.Contains(Locations[i].GetHashCode()))
							{
								Locations[i].Serialize(sw, "Locations[" + i +"]");
								sw.ObjSet.Add(Locations[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Locations");
			}
			if (TradeTable != null)
			{
				sw.WriteObject("TradeTable");
				sw.WriteField("Count", TradeTable.Count);
				for (int i = 0; i < TradeTable.Count; i++)
				{
					if (TradeTable[i] != null)
					{
						// This object is static
						if (TradeTable[i].clLoot_ObjectID != 0)
						{
							sw.WriteField("TradeTable[" + i +"]" + ".ObjectID",  TradeTable[i].clLoot_ObjectID);
						}
						else
						{
							sw.WriteField("TradeTable[" + i +"]" + ".Hash", TradeTable[i].GetHashCode());
							if (!sw.ObjSet.Contains(TradeTable[i].GetHashCode()))
							{
								TradeTable[i].Serialize(sw, "TradeTable[" + i +"]");
								sw.ObjSet.Add(TradeTable[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("TradeTable");
			}
			sw.WriteField("BiomeGen", BiomeGen);
			sw.WriteField("LocationGen", LocationGen);
			sw.WriteField("MinPopulation", MinPopulation);
			sw.WriteField("MaxPopulation", MaxPopulation);
			if (StartReputation != null)
			{
				// This object is static
				if (StartReputation.clReputation_ObjectID != 0)
				{
					sw.WriteField("StartReputation" +".ObjectID",  StartReputation.clReputation_ObjectID);
				}
				else
				{
					sw.WriteField("StartReputation" +".Hash", StartReputation.GetHashCode());
					if (!sw.ObjSet.Contains(StartReputation.GetHashCode()))
					{
						StartReputation.Serialize(sw, "StartReputation");
						sw.ObjSet.Add(StartReputation.GetHashCode());
					}
				}
			}
			if (Groups != null)
			{
				sw.WriteObject("Groups");
				sw.WriteField("Count", Groups.Count);
				for (int i = 0; i < Groups.Count; i++)
				{
					if (Groups[i] != null)
					{
						// This object is static
						if (Groups[i].clCreatureGroup_ObjectID != 0)
						{
							sw.WriteField("Groups[" + i +"]" + ".ObjectID",  Groups[i].clCreatureGroup_ObjectID);
						}
						else
						{
							sw.WriteField("Groups[" + i +"]" + ".Hash", Groups[i].GetHashCode());
							if (!sw.ObjSet.Contains(Groups[i].GetHashCode()))
							{
								Groups[i].Serialize(sw, "Groups[" + i +"]");
								sw.ObjSet.Add(Groups[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Groups");
			}
			sw.WriteField("Health", Health);
			sw.WriteField("DangerLevel", DangerLevel);
			sw.WriteField("CanEscape", CanEscape, false);
			sw.WriteField("CanAttack", CanAttack, false);
			if (BodyTargets != null)
			{
				sw.WriteObject("BodyTargets");
				sw.WriteField("Count", BodyTargets.Count);
				for (int i = 0; i < BodyTargets.Count; i++)
				{
					if (BodyTargets[i] != null)
					{
						// This object is static
						if (BodyTargets[i].clBodyTarget_ObjectID != 0)
						{
							sw.WriteField("BodyTargets[" + i +"]" + ".ObjectID",  BodyTargets[i].clBodyTarget_ObjectID);
						}
						else
						{
							sw.WriteField("BodyTargets[" + i +"]" + ".Hash", BodyTargets[i].GetHashCode());
							if (!sw.ObjSet.Contains(BodyTargets[i].GetHashCode()))
							{
								BodyTargets[i].Serialize(sw, "BodyTargets[" + i +"]");
								sw.ObjSet.Add(BodyTargets[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("BodyTargets");
			}
			sw.WriteField("Speed", Speed);
			if (Event != null)
			{
				// This object is static
				if (Event.EventType_ObjectID != 0)
				{
					sw.WriteField("Event" +".ObjectID",  Event.EventType_ObjectID);
				}
				else
				{
					sw.WriteField("Event" +".Hash", Event.GetHashCode());
					if (!sw.ObjSet.Contains(Event.GetHashCode()))
					{
						Event.Serialize(sw, "Event");
						sw.ObjSet.Add(Event.GetHashCode());
					}
				}
			}
			if (BaseEvents != null)
			{
				sw.WriteObject("BaseEvents");
				sw.WriteField("Count", BaseEvents.Count);
				for (int i = 0; i < BaseEvents.Count; i++)
				{
					if (BaseEvents[i] != null)
					{
						// This object is static
						if (BaseEvents[i].EventType_ObjectID != 0)
						{
							sw.WriteField("BaseEvents[" + i +"]" + ".ObjectID",  BaseEvents[i].EventType_ObjectID);
						}
						else
						{
							sw.WriteField("BaseEvents[" + i +"]" + ".Hash", BaseEvents[i].GetHashCode());
							if (!sw.ObjSet.Contains(BaseEvents[i].GetHashCode()))
							{
								BaseEvents[i].Serialize(sw, "BaseEvents[" + i +"]");
								sw.ObjSet.Add(BaseEvents[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("BaseEvents");
			}
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when there is no root or no non-empty entry under tag_name. When the
		/// entry's ClassID differs from this class's constant, a new, unfilled CreatureType is
		/// returned rather than null.
		/// </summary>
		public static CreatureType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "CreatureType";
			using (var gr = new GStringReader(data))
			{
				if (gr.RootObject != null)
				{
					var sr = gr.RootObject.ReadObject(tag_name);
					try
					{
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
						{
							var obj = new CreatureType();
							var new_id = sr.ReadInt64("ClassID");
							// isStatic is passed down so that nested objects can register
							// themselves as static too.
							if (new_id == 1315760028363062114) obj.Deserialize(sr, isStatic);
							return obj;
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						gr.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Fills this object from a text entry. All reference fields are reset first, so a missing
		/// list comes back empty and a missing single reference comes back null instead of keeping
		/// old values. Scalars are read directly with ReadInt32 and ReadBoolean.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			AbItems = new List<clAbilityItem>();
			Knowledge = null;
			Rarity = null;
			LootTable = new List<clLoot>();
			Biomes = new List<clBiomeType>();
			Locations = new List<clLocationType>();
			TradeTable = new List<clLoot>();
			StartReputation = null;
			Groups = new List<clCreatureGroup>();
			BodyTargets = new List<clBodyTarget>();
			Event = null;
			BaseEvents = new List<EventType>();
			if (sr != null)
			{
				int hash = 0;
				long stid = 0;
				ReadItem rItem = null;
				// With isStatic, a nonzero StaticObjectID is kept and this object is registered in
				// AllStaticObjects unless that id is already taken; the first object registered
				// under an id stays.
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					CreatureType_ObjectID = sr.ReadInt64("StaticObjectID");
					if (CreatureType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(CreatureType_ObjectID)) ClassCreator.AllStaticObjects[CreatureType_ObjectID] = this;
				}
				ID = sr.ReadInt64("ID");
				rItem = sr.ReadObject("AbItems");
				if (rItem != null)
				{
					// The list is pre-sized to Count with nulls; indices with neither an ObjectID
					// nor a Hash entry stay null, which is how Serialize records null elements.
					int countli = rItem.ReadInt32("Count");
					AbItems = new List<clAbilityItem>(new clAbilityItem[countli]);
					for (int li = 0; li < countli; li++)
					{
						// This object can be saved by ObjectID
						if (rItem.Exists("AbItems" + "[" + li+ "]" + ".ObjectID"))
						{
							// A static id not found in ClassCreator.StaticObjects leaves the slot
							// null.
							stid = rItem.ReadInt64("AbItems" + "[" + li+ "]" + ".ObjectID");
							// Copy to exists object
							if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) AbItems[li] = (clAbilityItem)ClassCreator.StaticObjects[stid];
						}
						// This object from string
						else if (rItem.Exists("AbItems" + "[" + li + "]") ||
							rItem.Exists("AbItems" + "[" + li + "]" + ".Hash"))
						{
							// A hash already in the reader's object table yields the shared
							// instance; otherwise a new element is read from the nested block and
							// its hash is registered after it is filled, so later references share
							// it.
							hash = rItem.ReadInt32("AbItems" + "[" + li + "]" + ".Hash");
							if (hash != 0 && rItem.StringReader.Exists(hash))
							{
								AbItems[li] = (clAbilityItem)rItem.StringReader.Objects[hash];
							}
							else
							{
								AbItems[li] = new clAbilityItem();
								var AbItems_rItem = rItem.ReadObject("AbItems" + "[" + li+ "]");
								AbItems[li].Deserialize(AbItems_rItem, isStatic);
								if (hash != 0) rItem.StringReader.Objects[hash] = AbItems[li];
							}
						}
					}
				}
				// Single references use the same order as list elements: ObjectID first, then a
				// known Hash, then the nested block.
				if (sr.Exists("Knowledge" +".ObjectID"))
				{
					stid = sr.ReadInt64("Knowledge" +".ObjectID");
					// Copy to exists object
					if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) Knowledge = (clKnowledgeType)ClassCreator.StaticObjects[stid];
				}
				// This object from string
				else if (sr.Exists("Knowledge") ||
					sr.Exists("Knowledge" + ".Hash"))
				{
					hash = sr.ReadInt32("Knowledge" + ".Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						Knowledge = (clKnowledgeType)sr.StringReader.Objects[hash];
					}
					else
					{
						Knowledge = new clKnowledgeType();
						var Knowledge_rItem = sr.ReadObject("Knowledge");
						Knowledge.Deserialize(Knowledge_rItem, isStatic);
						if (hash != 0) sr.StringReader.Objects[hash] = Knowledge;
					}
				}
				if (sr.Exists("Rarity" +".ObjectID"))
				{
					stid = sr.ReadInt64("Rarity" +".ObjectID");
					// Copy to exists object
					if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) Rarity = (clRarity)ClassCreator.StaticObjects[stid];
				}
				// This object from string
				else if (sr.Exists("Rarity") ||
					sr.Exists("Rarity" + ".Hash"))
				{
					hash = sr.ReadInt32("Rarity" + ".Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						Rarity = (clRarity)sr.StringReader.Objects[hash];
					}
					else
					{
						Rarity = new clRarity();
						var Rarity_rItem = sr.ReadObject("Rarity");
						Rarity.Deserialize(Rarity_rItem, isStatic);
						if (hash != 0) sr.StringReader.Objects[hash] = Rarity;
					}
				}
				rItem = sr.ReadObject("LootTable");
				if (rItem != null)
				{
					int countli = rItem.ReadInt32("Count");
					LootTable = new List<clLoot>(new clLoot[countli]);
					for (int li = 0; li < countli; li++)
					{
						// This object can be saved by ObjectID
						if (rItem.Exists("LootTable" + "[" + li+ "]" + ".ObjectID"))
						{
							stid = rItem.ReadInt64("LootTable" + "[" + li+ "]" + ".ObjectID");
							// Copy to exists object
							if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) LootTable[li] = (clLoot)ClassCreator.StaticObjects[stid];
						}
						// This object from string
						else if (rItem.Exists("LootTable" + "[" + li + "]") ||
							rItem.Exists("LootTable" + "[" + li + "]" + ".Hash"))
						{
							hash = rItem.ReadInt32("LootTable" + "[" + li + "]" + ".Hash");
							if (hash != 0 && rItem.StringReader.Exists(hash))
							{
								LootTable[li] = (clLoot)rItem.StringReader.Objects[hash];
							}
							else
							{
								LootTable[li] = new clLoot();
								var LootTable_rItem = rItem.ReadObject("LootTable" + "[" + li+ "]");
								LootTable[li].Deserialize(LootTable_rItem, isStatic);
								if (hash != 0) rItem.StringReader.Objects[hash] = LootTable[li];
							}
						}
					}
				}
				LootProbability = sr.ReadInt32("LootProbability");
				MaxRandomLoot = sr.ReadInt32("MaxRandomLoot");
				rItem = sr.ReadObject("Biomes");
				if (rItem != null)
				{
					int countli = rItem.ReadInt32("Count");
					Biomes = new List<clBiomeType>(new clBiomeType[countli]);
					for (int li = 0; li < countli; li++)
					{
						// This object can be saved by ObjectID
						if (rItem.Exists("Biomes" + "[" + li+ "]" + ".ObjectID"))
						{
							stid = rItem.ReadInt64("Biomes" + "[" + li+ "]" + ".ObjectID");
							// Copy to exists object
							if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) Biomes[li] = (clBiomeType)ClassCreator.StaticObjects[stid];
						}
						// This object from string
						else if (rItem.Exists("Biomes" + "[" + li + "]") ||
							rItem.Exists("Biomes" + "[" + li + "]" + ".Hash"))
						{
							hash = rItem.ReadInt32("Biomes" + "[" + li + "]" + ".Hash");
							if (hash != 0 && rItem.StringReader.Exists(hash))
							{
								Biomes[li] = (clBiomeType)rItem.StringReader.Objects[hash];
							}
							else
							{
								Biomes[li] = new clBiomeType();
								var Biomes_rItem = rItem.ReadObject("Biomes" + "[" + li+ "]");
								Biomes[li].Deserialize(Biomes_rItem, isStatic);
								if (hash != 0) rItem.StringReader.Objects[hash] = Biomes[li];
							}
						}
					}
				}
				rItem = sr.ReadObject("Locations");
				if (rItem != null)
				{
					int countli = rItem.ReadInt32("Count");
					Locations = new List<clLocationType>(new clLocationType[countli]);
					for (int li = 0; li < countli; li++)
					{
						// This object can be saved by ObjectID
						if (rItem.Exists("Locations" + "[" + li+ "]" + ".ObjectID"))
						{
							stid = rItem.ReadInt64("Locations" + "[" + li+ "]" + ".ObjectID");
							// Copy to exists object
							if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) Locations[li] = (clLocationType)ClassCreator.StaticObjects[stid];
						}
						// This object from string
						else if (rItem.Exists("Locations" + "[" + li + "]") ||
							rItem.Exists("Locations" + "[" + li + "]" + ".Hash"))
						{
							hash = rItem.ReadInt32("Locations" + "[" + li + "]" + ".Hash");
							if (hash != 0 && rItem.StringReader.Exists(hash))
							{
								Locations[li] = (clLocationType)rItem.StringReader.Objects[hash];
							}
							else
							{
								Locations[li] = new clLocationType();
								var Locations_rItem = rItem.ReadObject("Locations" + "[" + li+ "]");
								Locations[li].Deserialize(Locations_rItem, isStatic);
								if (hash != 0) rItem.StringReader.Objects[hash] = Locations[li];
							}
						}
					}
				}
				rItem = sr.ReadObject("TradeTable");
				if (rItem != null)
				{
					int countli = rItem.ReadInt32("Count");
					TradeTable = new List<clLoot>(new clLoot[countli]);
					for (int li = 0; li < countli; li++)
					{
						// This object can be saved by ObjectID
						if (rItem.Exists("TradeTable" + "[" + li+ "]" + ".ObjectID"))
						{
							stid = rItem.ReadInt64("TradeTable" + "[" + li+ "]" + ".ObjectID");
							// Copy to exists object
							if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) TradeTable[li] = (clLoot)ClassCreator.StaticObjects[stid];
						}
						// This object from string
						else if (rItem.Exists("TradeTable" + "[" + li + "]") ||
							rItem.Exists("TradeTable" + "[" + li + "]" + ".Hash"))
						{
							hash = rItem.ReadInt32("TradeTable" + "[" + li + "]" + ".Hash");
							if (hash != 0 && rItem.StringReader.Exists(hash))
							{
								TradeTable[li] = (clLoot)rItem.StringReader.Objects[hash];
							}
							else
							{
								TradeTable[li] = new clLoot();
								var TradeTable_rItem = rItem.ReadObject("TradeTable" + "[" + li+ "]");
								TradeTable[li].Deserialize(TradeTable_rItem, isStatic);
								if (hash != 0) rItem.StringReader.Objects[hash] = TradeTable[li];
							}
						}
					}
				}
				BiomeGen = sr.ReadInt32("BiomeGen");
				LocationGen = sr.ReadInt32("LocationGen");
				MinPopulation = sr.ReadInt32("MinPopulation");
				MaxPopulation = sr.ReadInt32("MaxPopulation");
				if (sr.Exists("StartReputation" +".ObjectID"))
				{
					stid = sr.ReadInt64("StartReputation" +".ObjectID");
					// Copy to exists object
					if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) StartReputation = (clReputation)ClassCreator.StaticObjects[stid];
				}
				// This object from string
				else if (sr.Exists("StartReputation") ||
					sr.Exists("StartReputation" + ".Hash"))
				{
					hash = sr.ReadInt32("StartReputation" + ".Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						StartReputation = (clReputation)sr.StringReader.Objects[hash];
					}
					else
					{
						StartReputation = new clReputation();
						var StartReputation_rItem = sr.ReadObject("StartReputation");
						StartReputation.Deserialize(StartReputation_rItem, isStatic);
						if (hash != 0) sr.StringReader.Objects[hash] = StartReputation;
					}
				}
				rItem = sr.ReadObject("Groups");
				if (rItem != null)
				{
					int countli = rItem.ReadInt32("Count");
					Groups = new List<clCreatureGroup>(new clCreatureGroup[countli]);
					for (int li = 0; li < countli; li++)
					{
						// This object can be saved by ObjectID
						if (rItem.Exists("Groups" + "[" + li+ "]" + ".ObjectID"))
						{
							stid = rItem.ReadInt64("Groups" + "[" + li+ "]" + ".ObjectID");
							// Copy to exists object
							if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) Groups[li] = (clCreatureGroup)ClassCreator.StaticObjects[stid];
						}
						// This object from string
						else if (rItem.Exists("Groups" + "[" + li + "]") ||
							rItem.Exists("Groups" + "[" + li + "]" + ".Hash"))
						{
							hash = rItem.ReadInt32("Groups" + "[" + li + "]" + ".Hash");
							if (hash != 0 && rItem.StringReader.Exists(hash))
							{
								Groups[li] = (clCreatureGroup)rItem.StringReader.Objects[hash];
							}
							else
							{
								Groups[li] = new clCreatureGroup();
								var Groups_rItem = rItem.ReadObject("Groups" + "[" + li+ "]");
								Groups[li].Deserialize(Groups_rItem, isStatic);
								if (hash != 0) rItem.StringReader.Objects[hash] = Groups[li];
							}
						}
					}
				}
				Health = sr.ReadInt32("Health");
				DangerLevel = sr.ReadInt32("DangerLevel");
				CanEscape = sr.ReadBoolean("CanEscape");
				CanAttack = sr.ReadBoolean("CanAttack");
				rItem = sr.ReadObject("BodyTargets");
				if (rItem != null)
				{
					int countli = rItem.ReadInt32("Count");
					BodyTargets = new List<clBodyTarget>(new clBodyTarget[countli]);
					for (int li = 0; li < countli; li++)
					{
						// This object can be saved by ObjectID
						if (rItem.Exists("BodyTargets" + "[" + li+ "]" + ".ObjectID"))
						{
							stid = rItem.ReadInt64("BodyTargets" + "[" + li+ "]" + ".ObjectID");
							// Copy to exists object
							if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) BodyTargets[li] = (clBodyTarget)ClassCreator.StaticObjects[stid];
						}
						// This object from string
						else if (rItem.Exists("BodyTargets" + "[" + li + "]") ||
							rItem.Exists("BodyTargets" + "[" + li + "]" + ".Hash"))
						{
							hash = rItem.ReadInt32("BodyTargets" + "[" + li + "]" + ".Hash");
							if (hash != 0 && rItem.StringReader.Exists(hash))
							{
								BodyTargets[li] = (clBodyTarget)rItem.StringReader.Objects[hash];
							}
							else
							{
								BodyTargets[li] = new clBodyTarget();
								var BodyTargets_rItem = rItem.ReadObject("BodyTargets" + "[" + li+ "]");
								BodyTargets[li].Deserialize(BodyTargets_rItem, isStatic);
								if (hash != 0) rItem.StringReader.Objects[hash] = BodyTargets[li];
							}
						}
					}
				}
				Speed = sr.ReadInt32("Speed");
				if (sr.Exists("Event" +".ObjectID"))
				{
					stid = sr.ReadInt64("Event" +".ObjectID");
					// Copy to exists object
					if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) Event = (EventType)ClassCreator.StaticObjects[stid];
				}
				// This object from string
				else if (sr.Exists("Event") ||
					sr.Exists("Event" + ".Hash"))
				{
					hash = sr.ReadInt32("Event" + ".Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						Event = (EventType)sr.StringReader.Objects[hash];
					}
					else
					{
						Event = new EventType();
						var Event_rItem = sr.ReadObject("Event");
						Event.Deserialize(Event_rItem, isStatic);
						if (hash != 0) sr.StringReader.Objects[hash] = Event;
					}
				}
				rItem = sr.ReadObject("BaseEvents");
				if (rItem != null)
				{
					int countli = rItem.ReadInt32("Count");
					BaseEvents = new List<EventType>(new EventType[countli]);
					for (int li = 0; li < countli; li++)
					{
						// This object can be saved by ObjectID
						if (rItem.Exists("BaseEvents" + "[" + li+ "]" + ".ObjectID"))
						{
							stid = rItem.ReadInt64("BaseEvents" + "[" + li+ "]" + ".ObjectID");
							// Copy to exists object
							if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid)) BaseEvents[li] = (EventType)ClassCreator.StaticObjects[stid];
						}
						// This object from string
						else if (rItem.Exists("BaseEvents" + "[" + li + "]") ||
							rItem.Exists("BaseEvents" + "[" + li + "]" + ".Hash"))
						{
							hash = rItem.ReadInt32("BaseEvents" + "[" + li + "]" + ".Hash");
							if (hash != 0 && rItem.StringReader.Exists(hash))
							{
								BaseEvents[li] = (EventType)rItem.StringReader.Objects[hash];
							}
							else
							{
								BaseEvents[li] = new EventType();
								var BaseEvents_rItem = rItem.ReadObject("BaseEvents" + "[" + li+ "]");
								BaseEvents[li].Deserialize(BaseEvents_rItem, isStatic);
								if (hash != 0) rItem.StringReader.Objects[hash] = BaseEvents[li];
							}
						}
					}
				}
			}
		}
	}
}
