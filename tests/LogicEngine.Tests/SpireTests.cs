/*
 * Each test starts from Engine.NewGame and then reads and changes the game's shared state: the
 * spire's room counts, the mage's energy, rituals and spell effects. Tests set energy or room
 * counts directly, so the result of each call can be predicted, and then check what the spire,
 * ritual and spell methods return and change.
 */
using System.Linq;
using LogicEngine;
using Xunit;

namespace LogicEngine.Tests
{
	/// <summary>The spire's rooms and energy, spells and rituals in a new game.</summary>
	public class SpireTests
	{
		/// <summary>
		/// Read again on every use, so it always follows the game created by the latest NewGame.
		/// </summary>
		static clSpire Spire => SM.Game.Spire;

		[Fact]
		public void BuildAndRemoveRoom()
		{
			Engine.NewGame();
			var room = GameData.Rooms_Obj.Library;
			// Full energy means the first build can only fail for a reason other than energy.
			SM.Mage.Energy = SM.Mage.GetMaxEnergy();
			int energy = SM.Mage.Energy, cost = Spire.GetRoomCost(room), power = Spire.GetRoomPower(room);
			Assert.True(Spire.AddRoom(room));
			Assert.Equal(1, Spire.Rooms[room.ID]);
			Assert.Equal(energy - cost, SM.Mage.Energy);
			// Each built level adds the room's AddQuantity to its power, and removing the room
			// takes that away again.
			Assert.Equal(power + room.AddQuantity, Spire.GetRoomPower(room));
			Spire.RemoveRoom(room);
			Assert.Equal(0, Spire.Rooms[room.ID]);
			Assert.Equal(power, Spire.GetRoomPower(room));
		}

		[Fact]
		public void RoomCostGrowsWithLevelAndRooms()
		{
			Engine.NewGame();
			var room = GameData.Rooms_Obj.Workshop;
			// In a new game the cost is just the room's base EnergyCost.
			Assert.Equal(room.EnergyCost, Spire.GetRoomCost(room));
			Spire.Rooms[GameData.Rooms_Obj.Kitchen.ID] = 2;
			Assert.Equal(room.EnergyCost + 2 * CONST.BUILD_COST_PER_ROOM, Spire.GetRoomCost(room));
			Spire.Rooms[room.ID] = 2;
			// Each level of this room raises the cost by BUILD_COST_PER_LEVEL percent, compounded
			// with integer division. With a base of 100 and 10 percent, two levels give 110 and
			// then 121. Every room in the spire, here two kitchens and two workshops, then adds
			// BUILD_COST_PER_ROOM.
			int compounded = room.EnergyCost + room.EnergyCost * CONST.BUILD_COST_PER_LEVEL / 100;
			compounded += compounded * CONST.BUILD_COST_PER_LEVEL / 100;
			Assert.Equal(compounded + 4 * CONST.BUILD_COST_PER_ROOM, Spire.GetRoomCost(room));
		}

		[Fact]
		public void BuildingNeedsEnergyAndResources()
		{
			Engine.NewGame();
			var room = GameData.Rooms_Obj.Kitchen;
			// One short of the cost is refused; exactly the cost succeeds and leaves no energy.
			SM.Mage.Energy = Spire.GetRoomCost(room) - 1;
			Assert.False(Spire.IsBuildingAllowed(room));
			Assert.False(Spire.AddRoom(room));
			SM.Mage.Energy++;
			Assert.True(Spire.AddRoom(room));
			Assert.Equal(0, SM.Mage.Energy);

			// the next level needs resources from the spire's store too
			var need = Spire.GetRoomResCost(room);
			Assert.NotEmpty(need);
			// Empties the store of the needed types and refills energy, so only missing resources
			// can block this build.
			SM.Items.RemoveAll(i => need.Any(n => n.ItemType == i.ItemType));
			SM.Mage.Energy = SM.Mage.GetMaxEnergy();
			Assert.False(Spire.AddRoom(room));
			foreach (var n in need) ItemLogic.AddItem(n.ItemType, n.Quantity, SM.Items);
			Assert.True(Spire.AddRoom(room));
			Assert.Equal(2, Spire.Rooms[room.ID]);
			// The build uses up exactly the quantities that were added.
			Assert.All(need, n => Assert.Equal(0, Spire.GetResourceQuantity(n.ItemType)));
		}

		[Fact]
		public void EnergyIncomeCountsRoomsAndRituals()
		{
			Engine.NewGame();
			var source = GameData.Rooms_Obj.EnergySource;
			int rituals = SM.Rituals.Sum(r => r.EnergyBalance);
			// The income is the spire's own income plus each ritual's energy balance.
			Assert.Equal(source.StartQuantity + rituals, MainLogic.GetSpireEnergyIncome());
			Spire.Rooms[source.ID] = 2;
			Assert.Equal(source.StartQuantity + 2 * source.AddQuantity, Spire.GetEnergyIncome());

			var call = GameData.Spells_Obj.Call;
			int callBalance = RitualLogic.GetRitualEnergy(call);
			Assert.True(RitualLogic.SetRitualEnergy(call, 7));
			Assert.Equal(7, RitualLogic.GetRitualEnergy(call));
			// Setting Call to 7 replaces its old balance in the total.
			Assert.Equal(Spire.GetEnergyIncome() + rituals - callBalance + 7, MainLogic.GetSpireEnergyIncome());
			Assert.False(RitualLogic.SetRitualEnergy(GameData.Spells_Obj.MagicShield, 7));
		}

		[Fact]
		public void CastSpellCostsEnergyAndAddsItsEffect()
		{
			Engine.NewGame();
			var mage = SM.Mage;
			var shield = GameData.Spells_Obj.MagicShield;
			mage.Energy = mage.GetMaxEnergy();
			int energy = mage.Energy;
			// a cast that leaves most of the energy is safe
			Assert.True(mage.GetSpellSafety(shield));
			var concentration = mage.GetSkill(GameData.Skills_Obj.Concentration);
			int practice = concentration.Practice, exp = concentration.PracticeExp;
			var data = new clScriptData();
			data.CollectDataForCast(mage, null, shield, mage);
			shield.Action(data);
			Assert.Equal(energy - shield.EnergyCost, mage.Energy);
			var effect = mage.EffectSystem.SpellEffects.Single(e => e.Object == shield);
			Assert.Equal(shield.AbItems[0].Duration, effect.Duration);
			// every cast trains Concentration
			Assert.True(concentration.Practice > practice || concentration.PracticeExp > exp);

			// one that drains the energy is not, but for a battle's higher danger level
			mage.Energy = shield.EnergyCost;
			// The optional second argument is the danger level; at 3 the same draining cast counts
			// as safe.
			Assert.False(mage.GetSpellSafety(shield));
			Assert.True(mage.GetSpellSafety(shield, 3));

			// a cast beyond the energy left leaves none and costs health
			mage.Energy = shield.EnergyCost - 1;
			int hp = mage.HP;
			mage.CastSpell(shield);
			Assert.Equal(0, mage.Energy);
			Assert.True(mage.HP < hp);
		}

		[Fact]
		public async System.Threading.Tasks.Task CheckRefusesASpellWhileItsEffectLasts()
		{
			Engine.NewGame();
			var shield = GameData.Spells_Obj.MagicShield;
			var data = new clScriptData();
			data.CollectDataForCast(SM.Mage, null, shield, SM.Mage);
			// Check also needs the ability entry and its source object in the script data.
			data.CollectDataForAbility(new clAbilityMod(shield.AbItems[0], new System.Collections.Generic.List<BaseObject> { shield }));
			Assert.True(shield.Check(data));
			shield.Action(data);
			Assert.False(shield.Check(data));
			// One world step for each unit of the effect's duration lets the effect end, so the
			// spell is allowed again.
			for (int i = 0; i < shield.AbItems[0].Duration; i++) await MainLogic.SimulateWorld();
			Assert.True(shield.Check(data));
		}
	}
}
