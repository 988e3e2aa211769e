// Spire commands: rooms (list, cost, building rules, build and remove), energy income, casting a
// spell, a ritual's energy balance, and taking in the character the Call brought.
using System;
using System.Collections.Generic;
using System.Linq;
using LogicEngine;

namespace Start
{
	public static partial class Program
	{
		// the last character the Call ritual brought, until it is taken in
		static clCharacter arrival;

		/// <summary>
		/// A room missing from Spire.Rooms, keyed by the room's ID, is shown at level 0; power and
		/// cost come from the spire for the room type.
		/// </summary>
		static void ShowRoom(clRoomType room) => Console.WriteLine("  " + room.EditorObjectName + ": level " + (SM.Game.Spire.Rooms.TryGetValue(room.ID, out int level) ? level : 0)
			+ ", power " + SM.Game.Spire.GetRoomPower(room) + ", cost " + SM.Game.Spire.GetRoomCost(room));

		static partial void AddSpireCommands()
		{
			Add("rooms", "", a =>
			{
				foreach (var room in GameData.Rooms) ShowRoom(room);
				// The energy line follows the list so the room costs can be weighed against what
				// the mage holds and can hold.
				Console.WriteLine("mage energy " + SM.Mage.Energy + " of " + SM.Mage.GetMaxEnergy());
			});
			Add("roomcost", "<room>", a =>
			{
				var room = TableEntry(GameData.Rooms, a[0]);
				// Beside the energy cost, each resource the room needs is listed with the spire's
				// stock of it, so a shortage shows next to the need.
				Console.WriteLine(room.EditorObjectName + ": energy " + SM.Game.Spire.GetRoomCost(room)
					+ string.Concat(SM.Game.Spire.GetRoomResCost(room).Select(r => ", " + r.ItemType + " x" + r.Quantity + " (in the spire: " + SM.Game.Spire.GetResourceQuantity(r.ItemType) + ")")));
			});
			Add("canbuild", "<room>", a =>
			{
				var room = TableEntry(GameData.Rooms, a[0]);
				Console.WriteLine(room.EditorObjectName + (SM.Game.Spire.IsBuildingAllowed(room) ? ": building allowed" : ": building not allowed") + " (mage energy " + SM.Mage.Energy + ")");
			});
			Add("addroom", "<room>", a =>
			{
				var room = TableEntry(GameData.Rooms, a[0]);
				// AddRoom reports success as a bool; the room and the mage's energy are printed
				// either way, so a failed build shows the unchanged state.
				Console.WriteLine(SM.Game.Spire.AddRoom(room) ? "built" : "not built: too little energy or resources");
				ShowRoom(room);
				Console.WriteLine("mage energy " + SM.Mage.Energy + " of " + SM.Mage.GetMaxEnergy());
			});
			Add("removeroom", "<room>", a =>
			{
				var room = TableEntry(GameData.Rooms, a[0]);
				// RemoveRoom returns nothing here; ShowRoom afterwards shows the level left.
				SM.Game.Spire.RemoveRoom(room);
				ShowRoom(room);
			});
			Add("income", "", a =>
			{
				// Prints the total daily income from MainLogic beside the rooms' own income from
				// the spire.
				Console.WriteLine("energy income " + MainLogic.GetSpireEnergyIncome() + " a day (rooms " + SM.Game.Spire.GetEnergyIncome() + ")");
				foreach (var r in SM.Rituals)
					Console.WriteLine("  ritual " + r.Spell.EditorObjectName + (r.Character != null ? " (" + r.Character.Name + ")" : "") + ": " + r.EnergyBalance);
			});
			Add("cast", "<caster> <spell> [target character]", a =>
			{
				var caster = SM.Characters[Int(a, 0)];
				var spell = TableEntry(GameData.Spells, a[1]);
				var data = new clScriptData();
				// With no third argument the target is null; the caster is passed both as the
				// caster and as the last argument.
				data.CollectDataForCast(caster, a.Length > 2 ? SM.Characters[Int(a, 2)] : null, spell, caster);
				// the spell's own check, for each of its ability items: no effect of it, nor one as strong, may still last
				foreach (var ab in spell.AbItems)
				{
					// Each ability item is added to the script data before the spell's Check, so
					// each check sees that item; the first failing item stops the cast.
					data.CollectDataForAbility(new clAbilityMod(ab, new List<BaseObject> { spell }));
					if (!spell.Check(data)) { Console.WriteLine(caster.Name + " can't cast " + spell.EditorObjectName + " now: its effect, or one as strong, still lasts"); return; }
				}
				Console.WriteLine(spell.EditorObjectName + ", energy cost " + spell.EnergyCost + ": " + (caster.GetSpellSafety(spell) ? "safe" : "unsafe") + " for " + caster.Name);
				// InSpireEvent opens a spire log event around the spell's action and prints what
				// it logged, even when the action throws.
				InSpireEvent(() => spell.Action(data));
				// Concentration's practice and its experience are printed after each cast, so
				// their change can be compared from one cast to the next.
				var concentration = caster.GetSkill(GameData.Skills_Obj.Concentration);
				Console.WriteLine(caster.Name + ": energy " + caster.Energy + ", health " + caster.GetHealthPoints() + " of " + caster.GetMaxHealthPoints()
					+ ", Concentration practice " + concentration.Practice + " (exp " + concentration.PracticeExp + ")");
				foreach (var e in caster.EffectSystem.SpellEffects)
					Console.WriteLine("  effect: " + string.Join(", ", e.AbItems) + ", " + e.Duration + " hours");
			});
			Add("ritual", "<spell> <energy>", a =>
			{
				var spell = TableEntry(GameData.Spells, a[0]);
				// SetRitualEnergy returns false when the spell has no ritual; nothing is printed
				// about energy then.
				if (!RitualLogic.SetRitualEnergy(spell, Int(a, 1))) { Console.WriteLine("no ritual of " + spell.EditorObjectName); return; }
				Console.WriteLine("ritual " + spell.EditorObjectName + ": " + RitualLogic.GetRitualEnergy(spell) + ", energy income " + MainLogic.GetSpireEnergyIncome());
			});
			Add("accept", "(the last character arrived becomes an apprentice)", a =>
			{
				// arrival is set by the CharacterArrived handler in Subscribe, which keeps only
				// the latest arrival.
				if (arrival == null) { Console.WriteLine("no arrival to take in"); return; }
				MainLogic.AddNewDisciple(arrival);
				Console.WriteLine(Who(arrival) + " joins the spire" + (arrival.HasRoom ? "" : " with no free room") + ", mage energy " + SM.Mage.Energy + " of " + SM.Mage.GetMaxEnergy());
				// Cleared after joining, so a second accept can't add the same character again.
				arrival = null;
			});
		}
	}
}
