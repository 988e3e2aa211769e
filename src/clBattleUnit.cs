/*
 * Models one combatant in a battle: it wraps a game object (Unit), tracks health, initiative,
 * morale and timed effects, and resolves attacks, morale checks and per-turn effects against the
 * owning clBattle. UpdateAbilities caches the attack, defense and absorb ability lists from Unit.
 * UpdateMorale, GetHighestAttack and GetMaximumDefense read those caches, so they see old data
 * until it runs again. MakeAttack and MakeEffects write to CurrentBattle's log, and MakeAttack
 * also reads BattleAction, so both must be set first. The rest of the class saves and loads the
 * unit in a tagged binary stream, a field-keyed binary stream, a line-item file format and a keyed
 * text format with mod overlays. Each writer stores a registered static object by its id and any
 * other shared object in full only once, then refers to it by hash.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
namespace LogicEngine {
	/// <summary>
	/// ID, AbItems and GetRunScriptsList are inherited. The ISerializeBin members are the overrides
	/// in the regions below.
	/// </summary>
	public class clBattleUnit: BaseObject, ISerializeBin {
		/// <summary>
		/// The action chosen for this turn: MakeAttack reads its ability, RealPower, AbsorbPower
		/// and AcidPower. CheckPanic and CheckEscape set it to null when they fire, which drops the
		/// action.
		/// </summary>
		public clAbilityBattleMod BattleAction;
		/// <summary>
		/// Backing field for Morale, kept within 0..100 by the setter.
		/// </summary>
		private int _morale;
		/// <summary>
		/// Supplies the log for MakeAttack and MakeEffects and the round count that UpdateMorale
		/// uses to pick its late-round branch; it must be set before any of these are called.
		/// </summary>
		public clBattle CurrentBattle;
		/// <summary>
		/// Static hook called with each instance made by the parameterless constructor, including
		/// those made by DeserializeObject and DeserializeObjectVersionSafe. The copy constructor
		/// calls base() directly, so Clone does not raise it.
		/// </summary>
		static public Action<clBattleUnit> OnObjectCreated = null;
		/// <summary>
		/// Nonzero when this unit is a registered static object; Deserialize sets it only when
		/// called with isStatic.
		/// </summary>
		public long clBattleUnit_ObjectID = 0;

        /// <summary>
        /// Empty until UpdateAbilities fills these from Unit. UpdateMorale reads Safe and Chance
        /// from the attack and defense entries, GetHighestAttack reads the attack entries and
        /// GetMaximumDefense reads the defense entries.
        /// </summary>
        public List<clAbilityMod> AttackAbilities = new List<clAbilityMod>();
		public List<clAbilityMod> AbsorbAbilities = new List<clAbilityMod>();
		public List<clAbilityMod> DefenseAbilities = new List<clAbilityMod>();
		/// <summary>
		/// UpdateMorale casts this to CreatureType when IsEnemy is set and to clCharacter
		/// otherwise, so that pairing must hold whenever it runs.
		/// </summary>
		public BaseObject Unit = null;
		/// <summary>
		/// Each effect's first ability item supplies the ability and power that MakeEffects runs.
		/// </summary>
		public clList<clEffect> Effects = new clList<clEffect>();
		/// <summary>
		/// MakeAttack subtracts damage here with no clamp, so the value can go below zero.
		/// </summary>
		public int Health = 0;
		public int MaxHealth = 0;
		public int Initiative = 0;
		/// <summary>
		/// Chooses the side: UpdateMorale passes it to Battle.GetUnits and branches on it for
		/// willpower and the health-ratio step. MakeAttack uses it to pick what the log shows as
		/// the attack source.
		/// </summary>
		public bool IsEnemy = false;
		/// <summary>
		/// CheckKnowledge returns the negation of this flag on the target unit.
		/// </summary>
		public bool IsUnknown = false;
		/// <summary>
		/// Every write goes through the setter, including the += and -= steps in UpdateMorale, so
		/// each intermediate value is clamped too. For example, 130 becomes 100 and -5 becomes 0.
		/// At Morale 0, subtracting 100 and then adding 20 ends at 20, not 0.
		/// </summary>
		public int Morale {
			get {
				return this._morale;
			}
			set {
				if (value > 100) _morale = 100;
				else
					_morale = value < 0 ? 0 : value;
			}
		}
		public override string EditorObjectName { get; set; }
		/// <summary>
		/// Serializers of objects that reference this unit write this id instead of its contents
		/// when it is nonzero.
		/// </summary>
		public override long Static_ObjectID {
			get {
				return clBattleUnit_ObjectID;
			}
		}
		public clBattleUnit() : base() {
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
		/// <summary>
		/// Appends referenced objects to list. The base members are always added shallowly, because
		/// false is passed whatever goInDeep is. Then Unit and each non-null effect are added, and
		/// each is recursed into when goInDeep is set. A null Effects list or null entries are
		/// skipped.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false) {
			base.GetFieldList(list, false);
			if (Unit != null) {
				list.Add(Unit);
				if (goInDeep)
					Unit.GetFieldList(list, goInDeep);
			}
			if (Effects != null) {
				foreach (clEffect item1 in Effects) {
					if (item1 != null) {
						list.Add(item1);
						if (goInDeep)
							item1.GetFieldList(list, goInDeep);
					}
				}
			}
		}
		/// <summary>
		/// Unlike GetFieldList, this passes goInDeep through to the base call and adds only Unit,
		/// not the effects.
		/// </summary>
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
			base.GetAbilityFieldList(list, goInDeep);
			if (Unit != null) {
				list.Add(Unit);
				if (goInDeep)
					Unit.GetAbilityFieldList(list, goInDeep);
			}
		}
		~clBattleUnit() {
		}
		/// <summary>
		/// Assigns ID, AbItems, Unit and Effects by reference, so both units then share the same
		/// lists and Unit; MakeEffects removing an expired effect from one shows in the other.
		/// Morale, CurrentBattle, BattleAction and the ability caches keep this unit's values. A
		/// null argument changes nothing.
		/// </summary>
		public void CopyFrom(clBattleUnit obj) {
			if (obj == null) return;
			this.ID = obj.ID;
			this.AbItems = obj.AbItems;
			this.Unit = obj.Unit;
			this.Effects = obj.Effects;
			this.Health = obj.Health;
			this.MaxHealth = obj.MaxHealth;
			this.Initiative = obj.Initiative;
			this.IsEnemy = obj.IsEnemy;
			this.IsUnknown = obj.IsUnknown;
		}
		/// <summary>
		/// Gives the copy a fresh ID from Uin.NewUIN. List entries and a Unit registered in
		/// ClassCreator.StaticObjects are shared by reference; the rest are copied through their
		/// own copy constructors. Null entries are kept in place so indices line up. A null source
		/// returns early and leaves the defaults.
		/// </summary>
		public clBattleUnit(clBattleUnit obj) : base() {
			if (obj == null) return;
			this.ID = Uin.NewUIN;
            if (obj.AbItems != null) {
                this.AbItems = new List<clAbilityItem>();
                for (int i1 = 0; i1 < obj.AbItems.Count; i1++) {
                    if (obj.AbItems[i1] != null) {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i1].Static_ObjectID)) {
                            this.AbItems.Add(obj.AbItems[i1]);
                        } else {
                            this.AbItems.Add(new clAbilityItem(obj.AbItems[i1]));
                        }
                    }
                    else this.AbItems.Add(null);
                }
            } else this.AbItems = null;
            // A Unit that is not static is copied with new BaseObject(obj.Unit), so the copy's
            // runtime type is BaseObject whatever the source Unit's type was.
            if (obj.Unit != null) {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Unit.Static_ObjectID)) {
                    this.Unit = obj.Unit;
                } else {
                    this.Unit = new BaseObject(obj.Unit);
                }
            } else this.Unit = null;
            if (obj.Effects != null) {
                this.Effects = new clList<clEffect>();
                for (int i0 = 0; i0 < obj.Effects.Count; i0++) {
                    if (obj.Effects[i0] != null) {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Effects[i0].Static_ObjectID)) {
                            this.Effects.Add(obj.Effects[i0]);
                        } else {
                            this.Effects.Add(new clEffect(obj.Effects[i0]));
                        }
                    }
                    else this.Effects.Add(null);
                }
            } else this.Effects = null;
            // Morale, BattleAction, CurrentBattle and the three ability caches are not copied;
            // they keep their defaults of 0, null and empty lists.
            this.Health = obj.Health;
			this.MaxHealth = obj.MaxHealth;
			this.Initiative = obj.Initiative;
			this.IsEnemy = obj.IsEnemy;
			this.IsUnknown = obj.IsUnknown;
		}

		
		
		
		public override string ToString() {
			return Unit != null ? Unit.ToString() : "*Unit null*";
		}
		/// <summary>
		/// Replaces Initiative with the value of DM.RandomOut(20) on each call rather than adding
		/// to it.
		/// </summary>
		public void UpdateInitiative() {
			Initiative = DM.RandomOut(20);
		}
		/// <summary>
		/// Applies only above Morale 50 and fires when DM.RandomOut(100) returns more than Morale.
		/// At Morale 70, a result of 85 fires and a result of 60 does not. CheckEscape covers
		/// Morale 50 and below, so for a given morale only one of the two can fire.
		/// </summary>
		public bool CheckPanic() {
			if (Morale > 50) {
				if (DM.RandomOut(100) > Morale) {
					BattleAction = null;
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Compares DM.RandomOut(50) with Morale instead of DM.RandomOut(100). At Morale 30, a
		/// result of 40 means escape and a result of 20 does not.
		/// </summary>
		public bool CheckEscape() {
			if (Morale <= 50) {
				if (DM.RandomOut(50) > Morale) {
					BattleAction = null;
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Rebuilds Morale from scratch on every call, so it should follow UpdateAbilities to see
		/// current abilities. Enemies whose CreatureType cannot escape are set to 100 and skip
		/// every later step, willpower included.
		/// </summary>
		public void UpdateMorale(clBattle Battle) {
			if (IsEnemy && !((CreatureType)Unit).CanEscape) {
				Morale = 100;
				return;
			}
			// The starting value is the highest Chance among Safe attack abilities, or 0 when
			// there are none.
			Morale = 0;
			foreach (clAbilityMod aa in AttackAbilities) {
				if (aa.Safe && aa.Chance > Morale) Morale = aa.Chance;
			}
			// Defense abilities count only while this unit's side, as returned by
			// Battle.GetUnits(IsEnemy), has more than one unit.
			if (Battle.GetUnits(IsEnemy).Count > 1) {
				foreach (clAbilityMod da in DefenseAbilities) {
					if (da.Safe && da.Chance > Morale) Morale = da.Chance;
				}
			}
			// Enemies use a fixed 20 and characters use their Willpower stat. The final step adds
			// (willpower - 10) * 2, so 20 gives +20, 14 gives +8 and 7 gives -6.
			int CurrentWillpower;
			if (IsEnemy) {
				CreatureType tempEnemy = (CreatureType)Unit;
				CurrentWillpower = 20;
			}
			else {
				clCharacter tempChar = (clCharacter)Unit;
				CurrentWillpower = tempChar.GetStatValue(GameData.Stats_Obj.Willpower);
			}
			// Runs only for non-enemy units and only after round 0, so the per-round division is
			// defined. For the true side and the false side of GetHealth and GetMaxHealth, it
			// divides remaining health by average loss per round, giving how many more rounds that
			// side lasts at the current rate. A loss rate below 0.001 in size is replaced by 1.
			// scale is the false side's figure and scale_mb the true side's.
			if ((!IsEnemy) && (Battle.currentRound > 0)) {
				int p_heal = Battle.GetHealth(true);
				float p_avg = (Battle.GetMaxHealth(true) - Battle.GetHealth(true)) / (float)Battle.currentRound;
				int e_heal = Battle.GetHealth(false);
				float e_avg = (Battle.GetMaxHealth(false) - Battle.GetHealth(false)) / (float)Battle.currentRound;
				float scale = e_heal / ((Math.Abs(e_avg) < 0.001) ? 1 : e_avg);
				float scale_mb = p_heal / ((Math.Abs(p_avg) < 0.001) ? 1 : p_avg);
				// From round 3 on, judged by CurrentBattle's round count, Morale is scaled by
				// scale / scale_mb. Example: at round 4 the false side has 120 of 200 left, a loss
				// of 20 per round, so scale is 6. The true side has 80 of 100 left, a loss of 5,
				// so scale_mb is 16. At Morale 60, 60 * 6 / 16 = 22.5 is passed to DM.FloorToInt.
				if (CurrentBattle.currentRound > 2) {
					Morale = DM.FloorToInt(Morale * scale / scale_mb);
				}
				else {
					// Otherwise Morale can only drop, and only when scale is under 5 and below
					// scale_mb. With scale 3, (5 - 3) * 20 = 40 goes to DM.CeilToInt and is
					// subtracted, and the setter stops the result at 0.
					if ((scale < 5) && (scale_mb > scale)) {
						Morale -= DM.CeilToInt((5 - scale) * 20);
					}
				}
			}
			// Applied last and clamped by the setter, so a unit left at 0 by the health step can
			// still end positive.
			Morale += (CurrentWillpower - 10) * 2;
		}
		/// <summary>
		/// Sums the Percent of every cached defense ability whose Ability is counter, rather than
		/// taking the largest. Entries of 30 and 25 give 55, no matches give 0, and the sum is not
		/// capped.
		/// </summary>
		public int GetMaximumDefense(clAbility counter) {
			List<clAbilityMod> list = DefenseAbilities.FindAll(delegate(clAbilityMod x) { return x.AbilityItem.Ability == counter; });
			if (list.Count > 0)
				return list.Sum(x => x.AbilityItem.Percent);
			else
				return 0;
		}
		/// <summary>
		/// For each cached attack ability (all of them, or only those of attackType), Power is
		/// reduced by the victim's summed defense percent against the ability's Counter, in integer
		/// math: 40 - 40 * 25 / 100 = 30. Abilities with no Counter keep full Power. Returns the
		/// largest value, or 0 when nothing matches.
		/// </summary>
		public int GetHighestAttack(clBattleUnit victim, clAbility attackType = null) {
			List<int> TempAttacks = new List<int>();
			List<clAbilityMod> AttackList = null;
			if (attackType != null)
				AttackList = AttackAbilities.FindAll(delegate(clAbilityMod x) { return x.AbilityItem.Ability == attackType; });
			else
				AttackList = AttackAbilities;
			foreach (clAbilityMod ability in AttackList) {
				int Power = ability.AbilityItem.Power;
				clAbility Counter = ability.AbilityItem.Ability.Counter;
				if (Counter != null) Power -= (Power * victim.GetMaximumDefense(Counter) / 100);
				TempAttacks.Add(Power);
			}
			return TempAttacks.Count > 0 ? TempAttacks.Max() : 0;
		}
		/// <summary>
		/// Asks Unit for its abilities on the Attack event, with Unit as caster and DangerLevel 3.
		/// GetAbsorb does the same for AbsorbDamage, while GetDefense takes Unit's run-scripts list
		/// for the Defense event with no script data. All three need Unit to be non-null.
		/// </summary>
		List<clAbilityMod> GetAttack() {
			return Unit.GetAbilityList(GameData.Events_Obj.Attack,
				new clScriptData() { Caster = Unit, DangerLevel = 3 });
		}
		List<clAbilityMod> GetAbsorb() {
			return Unit.GetAbilityList(GameData.Abilities_Obj.AbsorbDamage,
				new clScriptData() { Caster = Unit, DangerLevel = 3 });
		}
		List<clAbilityMod> GetDefense() {
			return Unit.GetRunScriptsList(GameData.Events_Obj.Defense);
		}
		/// <summary>
		/// Ignores this unit's own state; only the target's IsUnknown flag decides.
		/// </summary>
		public bool CheckKnowledge(clBattleUnit Target) {
			return !Target.IsUnknown;
		}
		/// <summary>
		/// Replaces the three caches with new lists, so any reference to an old list held elsewhere
		/// is not updated. Call it after Unit's abilities change and before UpdateMorale or the
		/// attack and defense estimates.
		/// </summary>
		public void UpdateAbilities() {
			AttackAbilities = GetAttack();
			DefenseAbilities = GetDefense();
			AbsorbAbilities = GetAbsorb();
		}
		/// <summary>
		/// Walks Effects backwards so that RemoveAt does not shift entries still to be visited. A
		/// non-instant first ability item with a script is logged, then run with this unit as
		/// Caster and the item's Power as Value. Every effect, scripted or not, loses 1 Duration
		/// per call and is removed at 0 or less, so Duration 2 runs on this call and the next. Each
		/// effect needs at least one AbItems entry.
		/// </summary>
		public void MakeEffects() {
			for (int i = Effects.Count - 1; i >= 0; i--) {
				clAbilityItem abits = Effects[i].AbItems[0];
				if (!abits.Instant && (abits.Ability.Script != null)) {
					clScriptData SD = new clScriptData();
					SD.Caster = this;
					SD.GameLog = CurrentBattle.BattleLog;
					SD.Value = abits.Power;
					// Logged before the script runs, so the entry records Health as it was before
					// the effect.
					CurrentBattle.BattleLog.AddLogBlock(GameData.LogBlockTypes_Obj.BattleAction, this, this.Health, abits.Ability);
					abits.Ability.Script(SD);
				}
				Effects[i].Duration--;
				if (!(Effects[i].Duration > 0)) Effects.RemoveAt(i);
			}
		}
		/// <summary>
		/// Resolves one hit from BattleAction. It varies RealPower, subtracts absorb, doubles on a
		/// critical and lets a character target adjust the damage. It then applies the damage and
		/// any acid to enemy.Health and may add a condition.
		/// </summary>
		public void MakeAttack(clBattleUnit enemy) {
			clCharacter IsCharacter = Unit as clCharacter;
			clCharacter IsEnemyCharacter = enemy.Unit as clCharacter;
			clAbilityMod AttackType = BattleAction.AbilityMod;
			int Damage = BattleAction.RealPower;
			// The spread is Damage / CONST.DAMAGE_RANDOMNESS in integer division, so a Damage
			// smaller than the divisor gets no spread. With a spread of 5 on Damage 50, the call
			// is DM.Random(45, 55).
			int Random_place = Damage / CONST.DAMAGE_RANDOMNESS;
			int Real_attack = DM.Random(Damage - Random_place, Damage + Random_place);
			// An ability owned by an item type exercises a character attacker's BattleMagic skill
			// at the battle's difficulty level.
			if ((IsCharacter != null) && (AttackType.Owner is clItemType)) {
				IsCharacter.UseSkill(GameData.Skills_Obj.BattleMagic, null, CurrentBattle.DifficultyLevel);
			}
			// Absorb is logged only when positive but is always subtracted, and before the
			// critical check. A critical therefore doubles the post-absorb value: 50 minus 10
			// absorbed, doubled, gives 80.
			if (BattleAction.AbsorbPower > 0) {
				CurrentBattle.BattleLog.AddLogBlock(GameData.LogBlockTypes_Obj.BattleAction, enemy, enemy.Health, GameData.Abilities_Obj.AbsorbDamage, GameData.LogIcons_Obj.Defense, BattleAction.AbsorbPower);
			}
			Real_attack -= BattleAction.AbsorbPower;
			if (DM.RandomIn(CONST.CRITICAL_HIT) == CONST.CRITICAL_HIT) {
				Real_attack *= 2;
			}
			clConditionType Cndt = null;
			// Only character targets get their damage adjusted or receive conditions; any other
			// target takes Real_attack as computed so far.
			if (IsEnemyCharacter != null) {
				// The body-part roll runs when the attacking unit, not the target, is a
				// CreatureType; its BodyTargets replace each part's DefaultChance as the roll
				// weights. The target's GetDamage then adjusts damage for the rolled part. That
				// part's wound table, queried with the adjusted damage, may supply a condition
				// kept in Cndt.
				CreatureType IsEnemyCreature = Unit as CreatureType;
				if (IsEnemyCreature != null) {
					List<clRollObj> rollBodyParts = new List<clRollObj>();//Temporary roll object
					foreach (clWoundTable bodyPart in GameData.BodyParts) {
						clBodyTarget tmpBodyTarget = IsEnemyCreature.BodyTargets.Find(x => x.Part == bodyPart);
						rollBodyParts.Add(new clRollObj() {
							Object = bodyPart,
							Possibility = (tmpBodyTarget != null ? tmpBodyTarget.Chance : bodyPart.DefaultChance)
						});
					}
					clWoundTable RolledBodyPart = DM.Roll(rollBodyParts, false) as clWoundTable;
					Real_attack = IsEnemyCharacter.GetDamage(Real_attack, RolledBodyPart, false, false, true);
					clWound Wnd = RolledBodyPart.GetWound(Real_attack);
					if (Wnd != null) {
						Cndt = Wnd.GetWound();
					}
				}
				else {
					Real_attack = IsEnemyCharacter.GetDamage(Real_attack, null, false, false, true);
				}
			}
			enemy.Health = enemy.Health - Real_attack;
			// The log names the ability itself for enemy attackers and the ability's owner for
			// everyone else, and shows the damage as a negative number.
			CurrentBattle.BattleLog.AddLogBlock(GameData.LogBlockTypes_Obj.BattleAction, this, this.Health, IsEnemy ? AttackType.AbilityItem.Ability : AttackType.Owner,
				enemy, enemy.Health, GameData.LogIcons_Obj.HealthPoint, -Real_attack);
			// Acid is applied after the main hit, so absorb, criticals and GetDamage do not touch
			// it.
			if (BattleAction.AcidPower > 0) {
				enemy.Health -= BattleAction.AcidPower;
				CurrentBattle.BattleLog.AddLogBlock(GameData.LogBlockTypes_Obj.BattleAction, enemy, enemy.Health, GameData.Abilities_Obj.Acid, GameData.LogIcons_Obj.HealthPoint, -BattleAction.AcidPower);
			}
			// A Percent of 0 means this step always runs; otherwise it runs when DM.RandomOut(100)
			// returns at most Percent. A clConditionType carried by the ability takes precedence;
			// the wound condition from the body-part roll is added only when the ability carries
			// none.
			if ((AttackType.AbilityItem.Percent == 0) || (DM.RandomOut(100) <= AttackType.AbilityItem.Percent)) {
				clConditionType CndtCnd = AttackType.AbilityItem.Obj as clConditionType;
				if (CndtCnd != null && IsEnemyCharacter != null) {
					IsEnemyCharacter.AddCondition(CndtCnd);
				}
				if (CndtCnd == null && IsEnemyCharacter != null && Cndt != null) {
					IsEnemyCharacter.AddCondition(Cndt);
				}
			}
		}
		/// <summary>
		/// Scans the inherited run-scripts list for ability. A negative Percent is taken when it is
		/// below the current result and a positive one when it is above it, so with mixed signs the
		/// order matters. For example, [-20, 30] gives 30 but [30, -20] gives -20. An empty list
		/// gives 0.
		/// </summary>
		public int CurrentEffectPercent(IAbility ability) {
			List<clAbilityMod> tempAbList = GetRunScriptsList(ability);
			int percent = 0;
			foreach (clAbilityMod tempAbMod in tempAbList) {
				if (tempAbMod.AbilityItem.Percent < 0) {
					if (tempAbMod.AbilityItem.Percent < percent) {
						percent = tempAbMod.AbilityItem.Percent;
					}
				}
				else {
					if (tempAbMod.AbilityItem.Percent > percent) {
						percent = tempAbMod.AbilityItem.Percent;
					}
				}
			}
			return percent;
		}
		/// <summary>
		/// True when any run-script entry exists for ability, whatever the sign of its Percent.
		/// </summary>
		public bool HasDebuff(IAbility ability) {
			return GetRunScriptsList(ability).Count > 0;
		}
		#region ISerializeBin Members
		/// <summary>
		/// Clears the Unit object and the Effects list in place, which affects every other holder
		/// of those same references, such as a unit that CopyFrom linked to them. Morale,
		/// BattleAction, CurrentBattle and the ability caches are not reset, and base.Clear runs
		/// last.
		/// </summary>
		public override void Clear() {
			if (Unit != null) {
				Unit.Clear();
			}
			if (Effects != null) {
				Effects.Clear();
			}
			Health = 0;
			MaxHealth = 0;
			Initiative = 0;
			IsEnemy = false;
			IsUnknown = false;
			base.Clear();
		}
		/// <summary>
		/// Goes through the copy constructor, so the clone gets a new ID and does not raise
		/// OnObjectCreated.
		/// </summary>
		public clBattleUnit Clone() {
			return new clBattleUnit(this);
		}

		#region Serialize methods
		/// <summary>
		/// Overwrites fileName with the plain binary form; the Zip variants pass the same bytes
		/// through Utils.CompressData.
		/// </summary>
		public override void SerializeToBinFile(string fileName) {
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName) {
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		/// <summary>
		/// Each call makes a fresh GBufferWriter, so the once-per-writer table starts empty and
		/// each shared object appears in full once in this stream.
		/// </summary>
		public override byte[] SerializeBin() {
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinZip() {
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Writes the class name, ID, AbItems, Unit, Effects, MaxHealth and IsEnemy, in the order
		/// DeserializeBin reads them. Health, Initiative, IsUnknown and Morale are not written, and
		/// DeserializeBin leaves them untouched.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw) {
			bw.Write("clBattleUnit");
			bw.Write(ID);
			// Every reference gets a tag: -1 for null, or -2 followed by the static id for a
			// registered object. Any other object gets its HashID, followed by its own serialized
			// form the first time it appears. Lists start with -1 for null, otherwise with their
			// count.
			if (AbItems == null) bw.Write((int)-1);
			else {
				bw.Write(AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++) {
					if (AbItems[i] == null) bw.Write((int)-1);
					else if (AbItems[i].Static_ObjectID != 0) {
						bw.Write((int)-2);
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else {
						int objHash = AbItems[i].HashID;
						bw.Write(objHash);
						// Objects shared by hash are written once per writer, and later
						// occurrences write only the hash.
						if (!bw.ContainSavedObject(objHash)) {
							bw.AddToSaveObject(objHash);
							AbItems[i].SerializeBin(bw);
						}
					}
				}
			}
			if (Unit == null) bw.Write((int)-1);
			else if (Unit.Static_ObjectID != 0) {
				bw.Write((int)-2);
				bw.Write(Unit.Static_ObjectID);
			}
			else {
				int objHash = Unit.HashID;
				bw.Write(objHash);
				if (!bw.ContainSavedObject(objHash)) {
					bw.AddToSaveObject(objHash);
					Unit.SerializeBin(bw);
				}
			}
			if (Effects == null) bw.Write((int)-1);
			else {
				bw.Write(Effects.Count);
				for (int i = 0; i < Effects.Count; i++) {
					if (Effects[i] == null) bw.Write((int)-1);
					else if (Effects[i].Static_ObjectID != 0) {
						bw.Write((int)-2);
						bw.Write(Effects[i].Static_ObjectID);
					}
					else {
						int objHash = Effects[i].HashID;
						bw.Write(objHash);
						if (!bw.ContainSavedObject(objHash)) {
							bw.AddToSaveObject(objHash);
							Effects[i].SerializeBin(bw);
						}
					}
				}
			}
			bw.Write(MaxHealth);
			bw.Write(IsEnemy);
		}

		public override void SerializeToBinFileVersionSafe(string fileName) {
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public override void SerializeToBinFileVersionSafeZip(string fileName) {
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		public override byte[] SerializeBinVersionSafe() {
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinVersionSafeZip() {
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Writes the class name and a field count, then one block per field: a hash key, a
		/// name-and-type key, an int slot and the value. Each slot first holds its own position as
		/// a placeholder and is then overwritten with the field's end position, so a reader that
		/// does not know a field can jump past it. The count must equal the number of blocks
		/// written.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw) {
			bw.Write("clBattleUnit");
			bw.Write(6);//Fields count
			// Both keys of each field must match a key registered in ReadField by the static
			// constructor, or the reader logs errors and skips the field.
			bw.Write(Utils.GetHash(3567536618255688389L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
			// If the slot starts at position P, P is written there first; after the value, the
			// current position E replaces it at P and writing resumes at E.
			int temppos0 = bw.Position;
			bw.Write(temppos0);
			bw.Write(this.ID);
			int endpos0 = bw.Position;
			bw.Position = temppos0;
			bw.Write(endpos0);
			bw.Position = endpos0;
			bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			temppos0 = bw.Position;
			bw.Write(temppos0);
			// Inside a block, references use the same -1, -2 and hash tags as the plain format,
			// but nested objects are written with SerializeBinVersionSafe.
			if (this.AbItems == null) bw.Write((int)-1);
			else {
				bw.Write(this.AbItems.Count);
				for (int i1 = 0; i1 < this.AbItems.Count; i1++) {
					if (this.AbItems[i1] == null) bw.Write((int)-1);
					else if (this.AbItems[i1].Static_ObjectID != 0) {
						bw.Write((int)-2);
						bw.Write(this.AbItems[i1].Static_ObjectID);
					}
					else {
						int tempHashID = this.AbItems[i1].HashID;
						bw.Write(tempHashID);
						if (!bw.ContainSavedObject(tempHashID)) {
							bw.AddToSaveObject(tempHashID);
							this.AbItems[i1].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			endpos0 = bw.Position;
			bw.Position = temppos0;
			bw.Write(endpos0);
			bw.Position = endpos0;
			bw.Write(Utils.GetHash(6222292942414175325L, 3279256004817334119L));
			bw.Write(Utils.GetHash("Unit", "BaseObject"));
			temppos0 = bw.Position;
			bw.Write(temppos0);
			if (this.Unit == null) bw.Write((int)-1);
			else if (this.Unit.Static_ObjectID != 0) {
				bw.Write((int)-2);
				bw.Write(this.Unit.Static_ObjectID);
			}
			else {
				int tempHashID = this.Unit.HashID;
				bw.Write(tempHashID);
				if (!bw.ContainSavedObject(tempHashID)) {
					bw.AddToSaveObject(tempHashID);
					this.Unit.SerializeBinVersionSafe(bw);
				}
			}
			endpos0 = bw.Position;
			bw.Position = temppos0;
			bw.Write(endpos0);
			bw.Position = endpos0;
			bw.Write(Utils.GetHash(4003312640672119324L, 6234126336467245472L));
			bw.Write(Utils.GetHash("Effects", "clList<clEffect>"));
			temppos0 = bw.Position;
			bw.Write(temppos0);
			if (this.Effects == null) bw.Write((int)-1);
			else {
				bw.Write(this.Effects.Count);
				for (int i1 = 0; i1 < this.Effects.Count; i1++) {
					if (this.Effects[i1] == null) bw.Write((int)-1);
					else if (this.Effects[i1].Static_ObjectID != 0) {
						bw.Write((int)-2);
						bw.Write(this.Effects[i1].Static_ObjectID);
					}
					else {
						int tempHashID = this.Effects[i1].HashID;
						bw.Write(tempHashID);
						if (!bw.ContainSavedObject(tempHashID)) {
							bw.AddToSaveObject(tempHashID);
							this.Effects[i1].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			endpos0 = bw.Position;
			bw.Position = temppos0;
			bw.Write(endpos0);
			bw.Position = endpos0;
			bw.Write(Utils.GetHash(5732653203599076726L, 1L));
			bw.Write(Utils.GetHash("MaxHealth", "int"));
			temppos0 = bw.Position;
			bw.Write(temppos0);
			bw.Write(this.MaxHealth);
			endpos0 = bw.Position;
			bw.Position = temppos0;
			bw.Write(endpos0);
			bw.Position = endpos0;
			bw.Write(Utils.GetHash(1034217308690019750L, 3L));
			bw.Write(Utils.GetHash("IsEnemy", "bool"));
			temppos0 = bw.Position;
			bw.Write(temppos0);
			bw.Write(this.IsEnemy);
			endpos0 = bw.Position;
			bw.Position = temppos0;
			bw.Write(endpos0);
			bw.Position = endpos0;
		}
		#endregion

		#region Deserialize methods
		/// <summary>
		/// Reads one field block header and dispatches on the hash key first, then on the name key,
		/// logging an error at each miss. If neither key is known, it seeks to the end position.
		/// After a known handler runs, the position is not reset, so each handler must consume
		/// exactly what the writer wrote.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br) {
			//Run read Field method by Name or Hash
			string hashname = br.ReadString();
			string name = br.ReadString();
			int endPos = br.ReadInt32();

			if (ReadField.ContainsKey(hashname)) {
				ReadField[hashname](br, this);
			}
			else {
				Error.AddError("DeserializeBinVersionSafe: HashID clBattleUnit." + name + " not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(name)) {
					ReadField[name](br, this);
				}
				else {
					Error.AddError("DeserializeBinVersionSafe: HashName clBattleUnit." + name + " not found. Goto next field.", "");
					br.Position = endPos;
				}
			}
		}
		/// <summary>
		/// A missing file is skipped without error and leaves the object unchanged, as in the other
		/// file loaders here.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeFromBinFileZip(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		/// <summary>
		/// Skips the class name that SerializeBin writes first. DeserializeBin(GBufferReader)
		/// expects that name already consumed, as it is for nested objects once ClassCreator.Create
		/// has read it.
		/// </summary>
		public override void DeserializeBin(byte[] data) {
			using (GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data) {
			byte[] decompdata = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(decompdata)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// For each reference tag: -1 gives null, and -2 is followed by a static id looked up in
		/// ClassCreator.StaticObjects, giving null when it is 0 or unknown. A hash already read by
		/// this reader reuses that object. Otherwise a class name is read, the object is created,
		/// registered under the hash before its own fields so back-references inside it resolve,
		/// and then read.
		/// </summary>
		public override void DeserializeBin(GBufferReader br) {
			int ObjType;
			int ObjLength;
			ID = br.ReadInt64();
			ObjLength = br.ReadInt32();
			if (ObjLength == -1) this.AbItems = null;
			else {
				this.AbItems = new List<clAbilityItem>();
				for (int i1 = 0; i1 < ObjLength; i1++) {
					ObjType = br.ReadInt32();
					if (ObjType == -1) this.AbItems.Add(null);
					else if (ObjType == -2) {
						long ObjectID = br.ReadInt64();
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) this.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[ObjectID]);
						else this.AbItems.Add(null);
					}
					else if (br.ContainReadObject(ObjType)) this.AbItems.Add((clAbilityItem)br.GetReadObject(ObjType));
					else {
						// ClassCreator.Create must return a clAbilityItem for the name read;
						// otherwise null is added and that object's data is not read.
						clAbilityItem readClassType = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (readClassType != null) {
							br.AddToReadObject(ObjType, readClassType);
							readClassType.DeserializeBin(br);
						}
						this.AbItems.Add(readClassType);
					}
				}
			}
			ObjType = br.ReadInt32();
			if (ObjType == -1) this.Unit = null;
			else if (ObjType == -2) {
				long ObjectID = br.ReadInt64();
				if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) this.Unit = (BaseObject)ClassCreator.StaticObjects[ObjectID];
				else this.Unit = null;
			}
			else if (br.ContainReadObject(ObjType)) this.Unit = (BaseObject)br.GetReadObject(ObjType);
			else {
				this.Unit = ClassCreator.Create(br.ReadString()) as BaseObject;
				if (Unit != null) {
					br.AddToReadObject(ObjType, this.Unit);
					this.Unit.DeserializeBin(br);
				}
			}
			ObjLength = br.ReadInt32();
			if (ObjLength == -1) this.Effects = null;
			else {
				this.Effects = new clList<clEffect>();
				for (int i1 = 0; i1 < ObjLength; i1++) {
					ObjType = br.ReadInt32();
					if (ObjType == -1) this.Effects.Add(null);
					else if (ObjType == -2) {
						long ObjectID = br.ReadInt64();
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) this.Effects.Add((clEffect)ClassCreator.StaticObjects[ObjectID]);
						else this.Effects.Add(null);
					}
					else if (br.ContainReadObject(ObjType)) this.Effects.Add((clEffect)br.GetReadObject(ObjType));
					else {
						clEffect readClassType = ClassCreator.Create(br.ReadString()) as clEffect;
						if (readClassType != null) {
							br.AddToReadObject(ObjType, readClassType);
							readClassType.DeserializeBin(br);
						}
						this.Effects.Add(readClassType);
					}
				}
			}
			MaxHealth = br.ReadInt32();
			IsEnemy = br.ReadBool();
		}
		/// <summary>
		/// Builds the unit with the parameterless constructor, so OnObjectCreated fires before any
		/// field is read.
		/// </summary>
		public static clBattleUnit DeserializeObject(byte[] data) {
			using (GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static clBattleUnit DeserializeObject(GBufferReader br) {
			clBattleUnit result = new clBattleUnit();
			result.DeserializeBin(br);
			return result;
		}
		/// <summary>
		/// Reads the field count, then that many field blocks in whatever order they were written.
		/// Any exception stops reading, is logged, and makes the result false; fields read before
		/// the failure keep their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br) {
			bool result = true;
			try {
				int FieldCount = br.ReadInt32();
				for (int I = 0; I < FieldCount; I++) {
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception e) {
				result = false;
				Error.AddError(e.Message, "");
			}
			return result;
		}
		public override void DeserializeFromBinFileVersionSafeZip(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		/// <summary>
		/// Skips the class name, then reads; the bool result is dropped here.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data) {
			using (GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data) {
			byte[] decompdata = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(decompdata)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public static clBattleUnit DeserializeObjectVersionSafe(byte[] data) {
			using (GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static clBattleUnit DeserializeObjectVersionSafe(GBufferReader br) {
			clBattleUnit result = new clBattleUnit();
			result.DeserializeBinVersionSafe(br);
			return result;
		}
		#endregion
		#region Set Read Field Delegate Dictionary
		private delegate void DReadclBattleUnitField(GBufferReader br, clBattleUnit obj);
		/// <summary>
		/// Shared by all instances. Each reader is stored twice, under the hash key and under the
		/// name-and-type key that SerializeBinVersionSafe writes, so DeserializeFieldVersionSafe
		/// can match either one.
		/// </summary>
		static Dictionary<string, DReadclBattleUnitField> ReadField = new Dictionary<string, DReadclBattleUnitField>();
		/// <summary>
		/// Fills ReadField once for the type. Nested objects are read here with
		/// DeserializeBinVersionSafe, unlike the plain DeserializeBin path.
		/// </summary>
		static clBattleUnit() {
			DReadclBattleUnitField readFieldMethod = (GBufferReader br, clBattleUnit obj) => {obj.ID = br.ReadInt64();};
			ReadField[Utils.GetHash(3567536618255688389L, 8L)] = readFieldMethod;
			ReadField[Utils.GetHash("ID", "long")] = readFieldMethod;
			readFieldMethod = (GBufferReader br, clBattleUnit obj) => {
				int ObjType = 0;
				int ObjLength = 0;
				ObjLength = br.ReadInt32();
				if (ObjLength == -1) obj.AbItems = null;
				else {
					obj.AbItems = new List<clAbilityItem>();
					for (int i1 = 0; i1 < ObjLength; i1++) {
						ObjType = br.ReadInt32();
						if (ObjType == -1) obj.AbItems.Add(null);
						else if (ObjType == -2) {
							long ObjectID = br.ReadInt64();
							if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[ObjectID]);
							else obj.AbItems.Add(null);
						}
						else if (br.ContainReadObject(ObjType)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(ObjType));
						else {
							clAbilityItem readClassType = ClassCreator.Create(br.ReadString()) as clAbilityItem;
							if (readClassType != null) {
								br.AddToReadObject(ObjType, readClassType);
								readClassType.DeserializeBinVersionSafe(br);
							}
							obj.AbItems.Add(readClassType);
						}
					}
				}
			};
			ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = readFieldMethod;
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = readFieldMethod;
			readFieldMethod = (GBufferReader br, clBattleUnit obj) => {
				int ObjType = 0;
				ObjType = br.ReadInt32();
				if (ObjType == -1) obj.Unit = null;
				else if (ObjType == -2) {
					long ObjectID = br.ReadInt64();
					if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) obj.Unit = (BaseObject)ClassCreator.StaticObjects[ObjectID];
					else obj.Unit = null;
				}
				else if (br.ContainReadObject(ObjType)) obj.Unit = (BaseObject)br.GetReadObject(ObjType);
				else {
					obj.Unit = ClassCreator.Create(br.ReadString()) as BaseObject;
					if (obj.Unit != null) {
						br.AddToReadObject(ObjType, obj.Unit);
						obj.Unit.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash(6222292942414175325L, 3279256004817334119L)] = readFieldMethod;
			ReadField[Utils.GetHash("Unit", "BaseObject")] = readFieldMethod;
			readFieldMethod = (GBufferReader br, clBattleUnit obj) => {
				int ObjType = 0;
				int ObjLength = 0;
				ObjLength = br.ReadInt32();
				if (ObjLength == -1) obj.Effects = null;
				else {
					obj.Effects = new clList<clEffect>();
					for (int i1 = 0; i1 < ObjLength; i1++) {
						ObjType = br.ReadInt32();
						if (ObjType == -1) obj.Effects.Add(null);
						else if (ObjType == -2) {
							long ObjectID = br.ReadInt64();
							if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID)) obj.Effects.Add((clEffect)ClassCreator.StaticObjects[ObjectID]);
							else obj.Effects.Add(null);
						}
						else if (br.ContainReadObject(ObjType)) obj.Effects.Add((clEffect)br.GetReadObject(ObjType));
						else {
							clEffect readClassType = ClassCreator.Create(br.ReadString()) as clEffect;
							if (readClassType != null) {
								br.AddToReadObject(ObjType, readClassType);
								readClassType.DeserializeBinVersionSafe(br);
							}
							obj.Effects.Add(readClassType);
						}
					}
				}
			};
			ReadField[Utils.GetHash(4003312640672119324L, 6234126336467245472L)] = readFieldMethod;
			ReadField[Utils.GetHash("Effects", "clList<clEffect>")] = readFieldMethod;
			readFieldMethod = (GBufferReader br, clBattleUnit obj) => {obj.MaxHealth = br.ReadInt32();};
			ReadField[Utils.GetHash(5732653203599076726L, 1L)] = readFieldMethod;
			ReadField[Utils.GetHash("MaxHealth", "int")] = readFieldMethod;
			readFieldMethod = (GBufferReader br, clBattleUnit obj) => {obj.IsEnemy = br.ReadBool();};
			ReadField[Utils.GetHash(1034217308690019750L, 3L)] = readFieldMethod;
			ReadField[Utils.GetHash("IsEnemy", "bool")] = readFieldMethod;
		}
		#endregion

		#region Save methods
		/// <summary>
		/// Counts the items Save is expected to emit, so a progress display has a maximum. Shared
		/// objects that are not static are counted once through pc.ObjSet, keyed by GetHashCode. A
		/// zero ID or MaxHealth and a false IsEnemy add nothing, because Save omits them.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc) {
			pc.MaxValue++;
			if (ID != 0) pc.IncMax(1);
			if (AbItems != null) {
				pc.IncMax(1);//Count
				pc.IncMax(1);//End object
				for (int i1 = 0; i1 < AbItems.Count; i1++) {
					if (AbItems[i1] != null) {
						if (AbItems[i1].clAbilityItem_ObjectID != 0) {
							pc.IncMax(1);//ObjectID
						}
						else {
							if (!pc.ObjSet.Contains(AbItems[i1].GetHashCode())) {
								pc.ObjSet.Add(AbItems[i1].GetHashCode());
								AbItems[i1].CalcMaxSize(pc);
							}
							else pc.IncMax(1);//Hash
						}
					}
					else pc.IncMax(1);//Null
				}
				pc.IncMax(1);//End object
			}
			if (Unit != null) {
				if (Unit.BaseObject_ObjectID != 0) {
					pc.IncMax(1);//ObjectID
				}
				else {
					if (!pc.ObjSet.Contains(Unit.GetHashCode())) {
						pc.ObjSet.Add(Unit.GetHashCode());
						Unit.CalcMaxSize(pc);
					}
					else pc.IncMax(1);//Hash
				}
			}
			if (Effects != null) {
				pc.IncMax(1);//Count
				pc.IncMax(1);//End object
				for (int i1 = 0; i1 < Effects.Count; i1++) {
					if (Effects[i1] != null) {
						if (Effects[i1].clEffect_ObjectID != 0) {
							pc.IncMax(1);//ObjectID
						}
						else {
							if (!pc.ObjSet.Contains(Effects[i1].GetHashCode())) {
								pc.ObjSet.Add(Effects[i1].GetHashCode());
								Effects[i1].CalcMaxSize(pc);
							}
							else pc.IncMax(1);//Hash
						}
					}
					else pc.IncMax(1);//Null
				}
				pc.IncMax(1);//End object
			}
			if (MaxHealth != 0) pc.IncMax(1);
			if (IsEnemy) pc.IncMax(1);
			pc.MaxValue++;
		}
		/// <summary>
		/// Builds the whole item stream in memory and writes it in one call, while SaveStr has
		/// FileStringSaver write to the file. Both use this object's GetHashCode, as unsigned text,
		/// as the root hash and size the progress only when prg is given.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null) {
			if (prg != null) CalcMaxSize(prg);
			byte[] data = null;
			using(FileStringSaver fs = new FileStringSaver(prg)) {
				Save(fs, "clBattleUnit", "4E579869C404113E", ((uint)GetHashCode()).ToString());
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}
		public override void SaveStr(string fileName, ProgressCalc prg = null) {
			if (prg != null) CalcMaxSize(prg);
			using(FileStringSaver fs = new FileStringSaver(fileName, prg)) {
				Save(fs, "clBattleUnit", "4E579869C404113E", ((uint)GetHashCode()).ToString());
			}		
		}	
		/// <summary>
		/// Writes an 'O' item, one 'P' item per scalar or reference, nested 'O'...'E' blocks for
		/// lists and new objects, then an 'E' item that Load stops on. Static entries are written
		/// as a StaticID, objects already in fs.ObjSet as a Hash only, and null list entries with
		/// Value "null". ID, MaxHealth and IsEnemy are omitted at 0 or false, and Health,
		/// Initiative and IsUnknown are not written. The FieldID and ClassID strings must match
		/// Load's cases.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
			if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID="4E579869C404113E", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (ID != 0) {
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID="31826FA7165422C5", Value = ID.ToString() });
			}
				if (AbItems != null) {
					fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
					fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
					for (int i2 = 0; i2 < AbItems.Count; i2++) {
						if (AbItems[i2] != null) {
							if (AbItems[i2].clAbilityItem_ObjectID != 0) {
								fs.Write(new FSItem('P') { Name = "AbItems[" + i2 + "]", StaticID = AbItems[i2].clAbilityItem_ObjectID.ToString()});
							}
							else {
								if(!fs.ObjSet.Contains(AbItems[i2].GetHashCode())) {
									fs.ObjSet.Add(AbItems[i2].GetHashCode());
									AbItems[i2].Save(fs, "AbItems[" + i2 + "]", "", ((uint)AbItems[i2].GetHashCode()).ToString(), "");
								}
								else fs.Write(new FSItem('P') { Name = "AbItems[" + i2 + "]", Hash = ((uint)AbItems[i2].GetHashCode()).ToString() });
							}
						}
						else {
							fs.Write(new FSItem('P') { Name = "AbItems[" + i2 + "]", Value = "null" });
						}
					}
					fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
				}
				if (Unit != null) {
					if (Unit.Static_ObjectID != 0) {
						fs.Write(new FSItem('P') { Name = "Unit", ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "565A0676C9045C5D", StaticID = Unit.Static_ObjectID.ToString() });
					}
					else {
						if (!fs.ObjSet.Contains(Unit.GetHashCode())) {
							fs.ObjSet.Add(Unit.GetHashCode());
							Unit.Save(fs, "Unit", "565A0676C9045C5D", ((uint)Unit.GetHashCode()).ToString());
						}
						else fs.Write(new FSItem('P') { Name = "Unit", Hash = ((uint)Unit.GetHashCode()).ToString(), ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "565A0676C9045C5D" });
					}
				}
				if (Effects != null) {
					fs.Write(new FSItem('O') { Name = "Effects", FieldID = "378E9FA2E017BA1C", ListType = "List", FieldType = "Class", ClassID = "568410DF8A0999A0", Hash = ((uint)Effects.GetHashCode()).ToString() });
					fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Effects.Count.ToString() });
					for (int i2 = 0; i2 < Effects.Count; i2++) {
						if (Effects[i2] != null) {
							if (Effects[i2].clEffect_ObjectID != 0) {
								fs.Write(new FSItem('P') { Name = "Effects[" + i2 + "]", StaticID = Effects[i2].clEffect_ObjectID.ToString()});
							}
							else {
								if(!fs.ObjSet.Contains(Effects[i2].GetHashCode())) {
									fs.ObjSet.Add(Effects[i2].GetHashCode());
									Effects[i2].Save(fs, "Effects[" + i2 + "]", "", ((uint)Effects[i2].GetHashCode()).ToString(), "");
								}
								else fs.Write(new FSItem('P') { Name = "Effects[" + i2 + "]", Hash = ((uint)Effects[i2].GetHashCode()).ToString() });
							}
						}
						else {
							fs.Write(new FSItem('P') { Name = "Effects[" + i2 + "]", Value = "null" });
						}
					}
					fs.Write(new FSItem('E') { Name = "Effects", FieldID = "378E9FA2E017BA1C" });
				}
				if (MaxHealth != 0) {
					fs.Write(new FSItem('P') { Name = "MaxHealth", FieldType = "Int", FieldID="4F8E79B73D072D76", Value = MaxHealth.ToString() });
				}
				if (IsEnemy) {
					fs.Write(new FSItem('P') { Name = "IsEnemy", FieldType = "Bool", FieldID="0E5A4729A90775A6", Value = IsEnemy.ToString() });
				}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		/// <summary>
		/// Reads the whole file into memory; a missing file is skipped and the object is left as it
		/// is.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null) {
			if (File.Exists(fileName)) {
				byte[] data = File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(data, prg)) {
					Load(fs);
				}
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null) {
			if (File.Exists(fileName)) {
				using (FileStringLoader fs = new FileStringLoader(fileName, prg)) {
					Load(fs);
				}
			}
		}
		/// <summary>
		/// Reads items until this object's 'E' or the end of input and dispatches on FieldID; items
		/// with other FieldIDs match no case and change nothing. Fields absent from the stream keep
		/// their current values.
		/// </summary>
		public override void Load(FileStringLoader sr) {
			while (!sr.EndFile) {
				FSItem ln = sr.Read();
				if (ln.Mode == 'E') return;
				switch (ln.FieldID) {
					case "31826FA7165422C5":
						FSItem val0 = ln;
						// Takes the value only when the item is typed Long; otherwise it reads
						// forward to an 'E' carrying this FieldID.
						if (ln.FieldType == "Long" && !(val0.Mode == 'E' && val0.FieldID == "31826FA7165422C5")) {
							if (ln.FieldType == "Long") {
 								ID = val0.AsLong();
							}
						}
						else {
							while (val0.Mode != 'E' || (val0.Mode == 'E' && val0.FieldID != "31826FA7165422C5")) {
								val0 = sr.Read();
								if (sr.EndFile) break;
							}
						}
						break;
					case "1759FEC925AAF072":
						FSItem val1 = ln;
						// The item after the list header holds Count, and the list is presized
						// with nulls. Each entry is resolved by a known static id, then by a hash
						// already loaded. Only for a non-'P' item is a new clAbilityItem built,
						// registered under its hash before Load so later hash references find it.
						// A 'P' item with an unknown hash or Value "null" leaves null, and the
						// list's 'E' ends the loop early.
						if (ln.ListType == "List" && ln.FieldType == "Class" && ((val1.ClassID == "3B59FE6DC544EA69"))) {
								val1 = sr.Read();
								// int.TryParse sets ListCount to 0 when Count does not parse,
								// which gives an empty list.
								int.TryParse(val1.Value, out ln.ListCount);
								AbItems = new List<clAbilityItem>(new clAbilityItem[ln.ListCount]);
								for (int i1 = 0; i1 < ln.ListCount; i1++) {
									val1 = sr.Read();
									if (val1.Mode == 'E' && val1.FieldID == "1759FEC925AAF072") break;									
									long objectID = 0;
									uint objHash = 0;
									clAbilityItem obj = null;
									if (!string.IsNullOrEmpty(val1.StaticID) && val1.StaticID != "0") long.TryParse(val1.StaticID, out objectID);
									if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) obj = (clAbilityItem)ClassCreator.StaticObjects[objectID];
									else {
										if (!string.IsNullOrEmpty(val1.Hash) && val1.Hash != "0") uint.TryParse(val1.Hash, out objHash);
										if (objHash != 0 && sr.Exists(objHash)) obj = (clAbilityItem)sr.Objects[objHash];
										else {
											if (val1.Mode != 'P') {
												obj = new clAbilityItem();
												if (objHash != 0) sr.Objects[objHash] = obj;
												obj.Load(sr);
											}
										}
									}
									AbItems[i1] = obj;
								}
						}						
						// Reads forward to the list's closing 'E' unless that item was just read,
						// so the outer loop resumes after the list.
						if ((val1.Mode != 'E' || (val1.Mode == 'E' && val1.FieldID != "1759FEC925AAF072"))) {
							while (val1.Mode != 'E' || (val1.Mode == 'E' && val1.FieldID != "1759FEC925AAF072")) {
								val1 = sr.Read();
								if (sr.EndFile) break;
							};
						}
						break;
					case "565A0676C9045C5D":
						FSItem val2 = ln;
						// Unit arrives either as a 'P' item with a StaticID or Hash, or as an 'O'
						// item that opens its own fields. Only the 'O' form builds a new object,
						// which is always a plain BaseObject and is registered under its hash
						// before loading.
						if (ln.FieldType == "Class" && ((val2.ClassID == "2D8241F64EB42F67"))) {
							// An 'E' with this FieldID closes an already-read Unit block and is
							// passed over.
							if (val2.Mode == 'E' && val2.FieldID == "565A0676C9045C5D") continue;
							long objectID = 0;
							uint objHash = 0;
							BaseObject obj = null;
							if (!string.IsNullOrEmpty(val2.StaticID) && val2.StaticID != "0") long.TryParse(val2.StaticID, out objectID);
							if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) obj = (BaseObject)ClassCreator.StaticObjects[objectID];
							else {
								if (!string.IsNullOrEmpty(val2.Hash) && val2.Hash != "0") uint.TryParse(val2.Hash, out objHash);
								if (objHash != 0 && sr.Exists(objHash)) obj = (BaseObject)sr.Objects[objHash];
								else {
									if (val2.Mode != 'P') {
										obj = new BaseObject();
										if (objHash != 0) sr.Objects[objHash] = obj;
										obj.Load(sr);
									}
								}
							}
							Unit = obj;
						}
						else {
							while (val2.Mode != 'E' || (val2.Mode == 'E' && val2.FieldID != "565A0676C9045C5D")) {
								val2 = sr.Read();
								if (sr.EndFile) break;
							}
						}
						break;
					case "378E9FA2E017BA1C":
						FSItem val3 = ln;
						// Follows the same steps as the AbItems case, building clEffect entries
						// and using this list's own FieldID and ClassID.
						if (ln.ListType == "List" && ln.FieldType == "Class" && ((val3.ClassID == "568410DF8A0999A0"))) {
								val3 = sr.Read();
								int.TryParse(val3.Value, out ln.ListCount);
								Effects = new clList<clEffect>(new clEffect[ln.ListCount]);
								for (int i1 = 0; i1 < ln.ListCount; i1++) {
									val3 = sr.Read();
									if (val3.Mode == 'E' && val3.FieldID == "378E9FA2E017BA1C") break;									
									long objectID = 0;
									uint objHash = 0;
									clEffect obj = null;
									if (!string.IsNullOrEmpty(val3.StaticID) && val3.StaticID != "0") long.TryParse(val3.StaticID, out objectID);
									if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) obj = (clEffect)ClassCreator.StaticObjects[objectID];
									else {
										if (!string.IsNullOrEmpty(val3.Hash) && val3.Hash != "0") uint.TryParse(val3.Hash, out objHash);
										if (objHash != 0 && sr.Exists(objHash)) obj = (clEffect)sr.Objects[objHash];
										else {
											if (val3.Mode != 'P') {
												obj = new clEffect();
												if (objHash != 0) sr.Objects[objHash] = obj;
												obj.Load(sr);
											}
										}
									}
									Effects[i1] = obj;
								}
						}
						if ((val3.Mode != 'E' || (val3.Mode == 'E' && val3.FieldID != "378E9FA2E017BA1C"))) {
							while (val3.Mode != 'E' || (val3.Mode == 'E' && val3.FieldID != "378E9FA2E017BA1C")) {
								val3 = sr.Read();
								if (sr.EndFile) break;
							};
						}
						break;
					case "4F8E79B73D072D76":
						FSItem val4 = ln;
						// Like the ID case, but for an Int item; the IsEnemy case below does the
						// same for a Bool item.
						if (ln.FieldType == "Int" && !(val4.Mode == 'E' && val4.FieldID == "4F8E79B73D072D76")) {
							if (ln.FieldType == "Int") {
 								MaxHealth = val4.AsInt();
							}
						}
						else {
							while (val4.Mode != 'E' || (val4.Mode == 'E' && val4.FieldID != "4F8E79B73D072D76")) {
								val4 = sr.Read();
								if (sr.EndFile) break;
							}
						}
						break;
					case "0E5A4729A90775A6":
						FSItem val5 = ln;
						if (ln.FieldType == "Bool" && !(val5.Mode == 'E' && val5.FieldID == "0E5A4729A90775A6")) {
							if (ln.FieldType == "Bool") {
 								IsEnemy = val5.AsBool();
							}
						}
						else {
							while (val5.Mode != 'E' || (val5.Mode == 'E' && val5.FieldID != "0E5A4729A90775A6")) {
								val5 = sr.Read();
								if (sr.EndFile) break;
							}
						}
						break;
				}
			}
		}
		#endregion

		#region Load methods
		/// <summary>
		/// Applies only a non-empty "clBattleUnit" object from the parsed text. The finally block
		/// frees the parsed tree whether or not applying throws, and any exception is rethrown.
		/// </summary>
		public override void LoadMod(string data) {
			using (GStringReader gsr = new GStringReader(data)) {
				if (gsr.RootObject != null) {
					ReadItem sr = gsr.RootObject.ReadObject("clBattleUnit");
					try {
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0) {
							LoadMod(sr);
						}
					}
					catch (Exception e) {
						throw e;
					}
					finally {
						gsr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Applies mod data on top of the existing state. Only list entries with a nonzero
		/// StaticObjectID are merged or added, and other entries are ignored. AbItems and Effects
		/// must not be null when the mod contains those lists.
		/// </summary>
		public override void LoadMod(ReadItem sr) {
			if (sr == null) return;
			long objectID = 0;
			ReadItem sr1 = null;
			ReadItem sr2 = null;
			if (sr.Exists("ID")) {
				this.ID = sr.ReadInt64("ID");
			}
			sr1 = sr.ReadObject("AbItems");
			if (sr1 != null) {
				foreach (KeyValuePair<string, ReadItem> item in sr1.Fields) {
					objectID = 0;
					if (item.Value.Exists("StaticObjectID")) objectID = item.Value.ReadInt64("StaticObjectID");
					if (objectID != 0) {
						clAbilityItem obj = null;
						// The first entry whose Static_ObjectID matches gets the mod applied in
						// place.
						foreach (clAbilityItem item1 in AbItems) {
							if (item1 != null && item1.Static_ObjectID == objectID) {
								obj = item1;
								break;
							}
						}
						if (obj != null) {
							obj.LoadMod(item.Value);
						}
						else {
							if (sr.Exists("AbItems")) {
								// A new entry is built from the mod data and appended. It is also
								// stored in both StaticObjects and AllStaticObjects under its id,
								// replacing any object already stored under that id.
								obj = new clAbilityItem();
								obj.LoadMod(item.Value);
								AbItems.Add(obj);
								if (item.Value.Exists("StaticObjectID")) {
									obj.clAbilityItem_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID] = obj;
									ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID] = obj;
								}
							}
						}
					}
				}
			}
			// A ValueID points Unit at that object in AllStaticObjects; a zero or unknown id
			// leaves Unit unchanged. Without a ValueID, the mod is applied to the current Unit in
			// place, so Unit must be non-null then.
			if (sr.Exists("Unit")) {
				sr2 = sr.ReadObject("Unit");
				if (sr2 != null) {
					if (sr2.Exists("ValueID")) {
 						objectID = sr2.ReadInt64("ValueID");
 						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) Unit = (BaseObject)ClassCreator.AllStaticObjects[objectID];
 					}
					else {
						Unit.LoadMod(sr2);
					}
				}
			}
			sr1 = sr.ReadObject("Effects");
			if (sr1 != null) {
				foreach (KeyValuePair<string, ReadItem> item in sr1.Fields) {
					objectID = 0;
					if (item.Value.Exists("StaticObjectID")) objectID = item.Value.ReadInt64("StaticObjectID");
					if (objectID != 0) {
						clEffect obj = null;
						foreach (clEffect item1 in Effects) {
							if (item1 != null && item1.Static_ObjectID == objectID) {
								obj = item1;
								break;
							}
						}
						if (obj != null) {
							obj.LoadMod(item.Value);
						}
						else {
							if (sr.Exists("Effects")) {
								obj = new clEffect();
								obj.LoadMod(item.Value);
								Effects.Add(obj);
								if (item.Value.Exists("StaticObjectID")) {
									obj.clEffect_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[obj.clEffect_ObjectID] = obj;
									ClassCreator.AllStaticObjects[obj.clEffect_ObjectID] = obj;
								}
							}
						}
					}
				}
			}
			// Unlike the binary and line-item formats, a mod can also set Health, Initiative and
			// IsUnknown.
			if (sr.Exists("Health")) {
				this.Health = sr.ReadInt32("Health");
			}
			if (sr.Exists("MaxHealth")) {
				this.MaxHealth = sr.ReadInt32("MaxHealth");
			}
			if (sr.Exists("Initiative")) {
				this.Initiative = sr.ReadInt32("Initiative");
			}
			if (sr.Exists("IsEnemy")) {
				this.IsEnemy = sr.ReadBoolean("IsEnemy");
			}
			if (sr.Exists("IsUnknown")) {
				this.IsUnknown = sr.ReadBoolean("IsUnknown");
			}
		}
		public override void InitMod(string data) {
			using (GStringReader gsr = new GStringReader(data)) {
				if (gsr.RootObject != null) {
					ReadItem sr = gsr.RootObject.ReadObject("clBattleUnit");
					try {
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0) {
							InitMod(sr);
						}
					}
					catch (Exception e) {
						throw e;
					}
					finally {
						gsr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// A narrower pass than LoadMod: it forwards InitMod only to list entries that already
		/// exist with a matching static id and never adds entries. Unit is repointed by ValueID
		/// only, and no scalar field changes.
		/// </summary>
		public override void InitMod(ReadItem sr) {
			if (sr == null) return;
			long objectID = 0;
			ReadItem sr1 = null;
			ReadItem sr2 = null;
			sr1 = sr.ReadObject("AbItems");
			if (sr1 != null) {
				foreach (KeyValuePair<string, ReadItem> item in sr1.Fields) {
					objectID = 0;
					if (item.Value.Exists("StaticObjectID")) objectID = item.Value.ReadInt64("StaticObjectID");
					if (objectID != 0) {
						clAbilityItem obj = null;
						foreach (clAbilityItem item1 in AbItems) {
							if (item1 != null && item1.Static_ObjectID == objectID) {
								obj = item1;
								break;
							}
						}
						if (obj != null) {
							obj.InitMod(item.Value);
						}
					}
				}
			}
			if (sr.Exists("Unit")) {
				sr2 = sr.ReadObject("Unit");
				if (sr2 != null) {
					if (sr2.Exists("ValueID")) {
 						objectID = sr2.ReadInt64("ValueID");
 						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) Unit = (BaseObject)ClassCreator.AllStaticObjects[objectID];
 					}
				}
			}
			sr1 = sr.ReadObject("Effects");
			if (sr1 != null) {
				foreach (KeyValuePair<string, ReadItem> item in sr1.Fields) {
					objectID = 0;
					if (item.Value.Exists("StaticObjectID")) objectID = item.Value.ReadInt64("StaticObjectID");
					if (objectID != 0) {
						clEffect obj = null;
						foreach (clEffect item1 in Effects) {
							if (item1 != null && item1.Static_ObjectID == objectID) {
								obj = item1;
								break;
							}
						}
						if (obj != null) {
							obj.InitMod(item.Value);
						}
					}
				}
			}
		}
		#endregion

		#region Serialize methods
		/// <summary>
		/// An empty tag_name becomes "clBattleUnit", and a fresh GStringWriter means its ObjSet
		/// starts empty.
		/// </summary>
		public override string Serialize(string tag_name) {
			if (tag_name == "") tag_name = "clBattleUnit";
			using (GStringWriter gsw = new GStringWriter()) {
				Serialize(gsw, tag_name);
				return gsw.ToString();
			}
		}
		/// <summary>
		/// Writes ClassID first, which Deserialize checks before reading anything else. Static
		/// entries are written as X.ObjectID and others as X.Hash, followed by the object's own
		/// block only the first time its hash is in sw.ObjSet. Null list entries write nothing but
		/// are counted in Count, so the reader leaves those slots null. Health, Initiative and
		/// IsUnknown are not written.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name) {
			if (tag_name == "") tag_name = "clBattleUnit";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name); // ObjectStart
			sw.WriteField("ClassID", 5645148237959795006); // ClassIDField
			sw.WriteField("ID", ID);
			if (AbItems != null) { // ClassField
				sw.WriteObject("AbItems"); // ClassListStart
				sw.WriteField("Count", AbItems.Count);
				for (int i1 = 0; i1 < AbItems.Count; i1++) {
					if (AbItems[i1] != null) {
						if (AbItems[i1].clAbilityItem_ObjectID != 0) {
							sw.WriteField("AbItems[" + i1 + "].ObjectID", AbItems[i1].clAbilityItem_ObjectID);
						}
						else {
							sw.WriteField("AbItems[" + i1 + "].Hash", AbItems[i1].GetHashCode());
							if (!sw.ObjSet.Contains(AbItems[i1].GetHashCode())) {
								AbItems[i1].Serialize(sw, "AbItems[" + i1 + "]");
								sw.ObjSet.Add(AbItems[i1].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("AbItems"); // ClassListEnd
			}
			if (Unit != null) { // ClassField
				if (Unit.Static_ObjectID != 0) {
					sw.WriteField("Unit.ObjectID", Unit.Static_ObjectID);
				}
				else {
					sw.WriteField("Unit.Hash", Unit.GetHashCode());
					if (!sw.ObjSet.Contains(Unit.GetHashCode())) {
						Unit.Serialize(sw, "Unit");
						sw.ObjSet.Add(Unit.GetHashCode());
					}
				}
			}
			if (Effects != null) { // ClassField
				sw.WriteObject("Effects"); // ClassListStart
				sw.WriteField("Count", Effects.Count);
				for (int i1 = 0; i1 < Effects.Count; i1++) {
					if (Effects[i1] != null) {
						if (Effects[i1].clEffect_ObjectID != 0) {
							sw.WriteField("Effects[" + i1 + "].ObjectID", Effects[i1].clEffect_ObjectID);
						}
						else {
							sw.WriteField("Effects[" + i1 + "].Hash", Effects[i1].GetHashCode());
							if (!sw.ObjSet.Contains(Effects[i1].GetHashCode())) {
								Effects[i1].Serialize(sw, "Effects[" + i1 + "]");
								sw.ObjSet.Add(Effects[i1].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Effects"); // ClassListEnd
			}
			sw.WriteField("MaxHealth", MaxHealth); // ClassField
			sw.WriteField("IsEnemy", IsEnemy, false); // ClassField
			sw.WriteEndObject(tag_name); // ObjectEnd
		}
		/// <summary>
		/// Returns null when the tag is missing or has no fields. When the stored ClassID differs
		/// from the expected value, it still returns a new default unit without reading any fields.
		/// </summary>
		public static clBattleUnit Deserialize(string data, string tag_name, bool isStatic = false) {
			if (tag_name == "") tag_name = "clBattleUnit";
			using (GStringReader gsr = new GStringReader(data)) {
				if (gsr.RootObject != null) {
					ReadItem sr = gsr.RootObject.ReadObject(tag_name);
					try {
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0) {
							clBattleUnit result = new clBattleUnit();
							long TempClassID = sr.ReadInt64("ClassID");
							if (TempClassID == 5645148237959795006) result.Deserialize(sr, isStatic);
							return result;
						}
					}
					catch (Exception e) {
						throw e;
					}
					finally {
						gsr.RootObject.Free();
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Resets AbItems and Effects to empty lists and Unit to null first, so anything missing
		/// from sr ends up empty rather than keeping old values. ID, MaxHealth and IsEnemy are read
		/// whether or not they are present.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false) {
			this.AbItems = new List<clAbilityItem>();
			this.Unit = null;
			this.Effects = new clList<clEffect>();
			if (sr != null) {
				int hash = 0;
				long objectID = 0;
				ReadItem sr1 = null;
				// With isStatic and a StaticObjectID, the id is stored and this unit is added to
				// AllStaticObjects unless the id is already taken; in that case the earlier object
				// stays registered.
				if (sr.Exists("StaticObjectID") & isStatic) {
					clBattleUnit_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clBattleUnit_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clBattleUnit_ObjectID)) ClassCreator.AllStaticObjects[clBattleUnit_ObjectID] = this;
				}
				this.ID = sr.ReadInt64("ID");
				sr1 = sr.ReadObject("AbItems");
				if (sr1 != null) {
					int ArrayLength = sr1.ReadInt32("Count");
					// Presized to Count with nulls. Each index is resolved by static id, then by a
					// hash the reader already holds. Otherwise a new item is built and read, then
					// registered under its hash. Indices with no field stay null, matching the
					// null entries Serialize skipped.
					AbItems = new List<clAbilityItem>(new clAbilityItem[ArrayLength]);
					for (int i1 = 0; i1 < ArrayLength; i1++) {
						if (sr1.Exists("AbItems[" + i1 + "].ObjectID")) {
 							objectID = sr1.ReadInt64("AbItems[" + i1 + "].ObjectID");
 							if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID )) AbItems[i1] = (clAbilityItem)ClassCreator.StaticObjects[objectID];
 						}
						else if (sr1.Exists("AbItems[" + i1 + "]") || sr1.Exists("AbItems[" + i1 + "].Hash")) {
							hash = sr1.ReadInt32("AbItems[" + i1 + "].Hash");
							if (hash != 0 && sr1.StringReader.Exists(hash)) {
								AbItems[i1] = (clAbilityItem)sr1.StringReader.Objects[hash];
							}
							else {
								AbItems[i1] = new clAbilityItem();
								ReadItem sr2 = sr1.ReadObject("AbItems[" + i1 + "]");
								AbItems[i1].Deserialize(sr2, isStatic);
								if (hash != 0) sr1.StringReader.Objects[hash] = AbItems[i1];
							}
						}
					}
				}
				if (sr.Exists("Unit.ObjectID")) {
 					objectID = sr.ReadInt64("Unit.ObjectID");
 					if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID )) Unit = (BaseObject)ClassCreator.StaticObjects[objectID];
 				}
				else if (sr.Exists("Unit") || sr.Exists("Unit.Hash")) {
					hash = sr.ReadInt32("Unit.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash)) {
						Unit = (BaseObject)sr.StringReader.Objects[hash];
					}
					else {
						// A Unit that is not static is rebuilt as a plain BaseObject, whatever
						// class it had when saved.
						Unit = new BaseObject();
						ReadItem sr2 = sr.ReadObject("Unit");
						Unit.Deserialize(sr2, isStatic);
						if (hash != 0) sr.StringReader.Objects[hash] = Unit;
					}
				}
				sr1 = sr.ReadObject("Effects");
				if (sr1 != null) {
					int ArrayLength = sr1.ReadInt32("Count");
					Effects = new clList<clEffect>(new clEffect[ArrayLength]);
					for (int i1 = 0; i1 < ArrayLength; i1++) {
						if (sr1.Exists("Effects[" + i1 + "].ObjectID")) {
 							objectID = sr1.ReadInt64("Effects[" + i1 + "].ObjectID");
 							if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID )) Effects[i1] = (clEffect)ClassCreator.StaticObjects[objectID];
 						}
						else if (sr1.Exists("Effects[" + i1 + "]") || sr1.Exists("Effects[" + i1 + "].Hash")) {
							hash = sr1.ReadInt32("Effects[" + i1 + "].Hash");
							if (hash != 0 && sr1.StringReader.Exists(hash)) {
								Effects[i1] = (clEffect)sr1.StringReader.Objects[hash];
							}
							else {
								Effects[i1] = new clEffect();
								ReadItem sr2 = sr1.ReadObject("Effects[" + i1 + "]");
								Effects[i1].Deserialize(sr2, isStatic);
								if (hash != 0) sr1.StringReader.Objects[hash] = Effects[i1];
							}
						}
					}
				}
				this.MaxHealth = sr.ReadInt32("MaxHealth");
				this.IsEnemy = sr.ReadBoolean("IsEnemy");
			}
		}
		#endregion
		#endregion
	}
}
