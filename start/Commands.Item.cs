// Item commands: inventories of the spire and the characters, creating, moving, using, damaging,
// equipping and unequipping items, and loot generation.
using System;
using System.Collections.Generic;
using System.Linq;
using LogicEngine;

namespace Start
{
	public static partial class Program
	{
		/// <summary>An entry of a rule table, by its number or its editor name.</summary>
		static T TableEntry<T>(List<T> table, string arg) where T : BaseObject =>
			int.TryParse(arg, out int n) ? table[n] : table.FirstOrDefault(x => string.Equals(x.EditorObjectName, arg, StringComparison.OrdinalIgnoreCase)) ?? throw new KeyNotFoundException(arg);

		/// <summary>"spire" for the spire's store, else a character's number (0 is the mage).</summary>
		static List<clItem> InvArg(string arg) => arg == "spire" ? SM.Items : SM.Characters[int.Parse(arg)].Items;

		/// <summary>
		/// Numbers the items by their index in the list, which move, use, damage and equip take.
		/// The rarity name and the wearer are appended only when they are set.
		/// </summary>
		static void ShowItems(List<clItem> items)
		{
			for (int i = 0; i < items.Count; i++)
				Console.WriteLine("  " + i + ": " + items[i] + (items[i].ItemType.Rarity != null ? ", " + items[i].ItemType.Rarity.Name : "") + (items[i].InUse != null ? " (equipped by " + items[i].InUse.Name + ")" : ""));
		}

		static partial void AddItemCommands()
		{
			Add("items", "[spire|<character>]", a =>
			{
				// Without an argument the spire's store is shown.
				var items = InvArg(a.Length > 0 ? a[0] : "spire");
				Console.WriteLine(items.Count + " items");
				ShowItems(items);
				// For a character, its equipment follows. Each slot's name is found by ID in
				// GameData.EquipmentSlots, and First throws if no slot has that ID.
				if (a.Length > 0 && a[0] != "spire")
					foreach (var e in SM.Characters[Int(a, 0)].Equipment)
						Console.WriteLine("  slot " + GameData.EquipmentSlots.First(s => s.ID == e.Key).EditorObjectName + ": " + e.Value.ItemType);
			});
			Add("create", "<spire|character> <item type> [quantity]", a =>
			{
				var items = InvArg(a[0]);
				// The item type is given by number or editor name, and the quantity defaults to 1.
				ItemLogic.AddItem(TableEntry(GameData.Items, a[1]), a.Length > 2 ? Int(a, 2) : 1, items);
				ShowItems(items);
			});
			Add("move", "<from: spire|character> <to: spire|character> <item> [quantity]", a =>
			{
				List<clItem> from = InvArg(a[0]), to = InvArg(a[1]);
				var item = from[Int(a, 2)];
				// Without a quantity the whole stack moves, as item.Quantity is passed.
				ItemLogic.MoveItem(item, a.Length > 3 ? Int(a, 3) : item.Quantity, from, to);
				Console.WriteLine("from:");
				ShowItems(from);
				Console.WriteLine("to:");
				ShowItems(to);
			});
			Add("use", "<character> <spire|character> <item> [target character]", a =>
			{
				var user = SM.Characters[Int(a, 0)];
				var items = InvArg(a[1]);
				var item = items[Int(a, 2)];
				// Items with durability above 0 are refused here and meant to be equipped.
				if (item.ItemType.Durability > 0) { Console.WriteLine(item.ItemType + " is worn, not used up: equip it"); return; }
				// The target is the character given as the fourth argument, or null without one.
				InSpireEvent(() => ItemLogic.UseItem(item, user, a.Length > 3 ? SM.Characters[Int(a, 3)] : null, items));
				ShowItems(items);
				// Lists the user's alchemy effects afterwards, each with its items and duration in
				// hours.
				foreach (var e in user.EffectSystem.AlchemyEffects)
					Console.WriteLine("  effect: " + string.Join(", ", e.AbItems) + ", " + e.Duration + " hours");
			});
			Add("damage", "<spire|character> <item> <min> <max> [character]", a =>
			{
				var items = InvArg(a[0]);
				var item = items[Int(a, 1)];
				// DamageItem is given the min and max bounds and an optional character, and its
				// result tells whether the item was destroyed.
				bool destroyed = ItemLogic.DamageItem(item, Int(a, 2), Int(a, 3), a.Length > 4 ? SM.Characters[Int(a, 4)] : null, items);
				Console.WriteLine(destroyed ? "destroyed: " + item.ItemType : "durability now " + item.Durability);
			});
			Add("equip", "<character> <spire|character> <item>", a =>
			{
				var c = SM.Characters[Int(a, 0)];
				var item = InvArg(a[1])[Int(a, 2)];
				// An item type without an equipment slot is refused before AddEquipment.
				if (item.ItemType.Slot == null) { Console.WriteLine(item.ItemType + " has no equipment slot"); return; }
				c.AddEquipment(item);
				// Success is judged by InUse pointing to this character afterwards; otherwise the
				// current wearer is named.
				Console.WriteLine(item.InUse == c ? c.Name + " wears " + item.ItemType + " in slot " + item.ItemType.Slot.EditorObjectName : "not equipped: already worn by " + item.InUse?.Name);
			});
			Add("unequip", "<character> <slot>", a =>
			{
				var c = SM.Characters[Int(a, 0)];
				// The slot is given by number or by editor name.
				var slot = TableEntry(GameData.EquipmentSlots, a[1]);
				c.RemoveEquipment(slot);
				Console.WriteLine("slot " + slot.EditorObjectName + " of " + c.Name + " is free, " + c.Equipment.Count + " slots in use");
			});
			Add("loot", "<level> <min> <max> [item group ...]", a =>
			{
				// Item groups start at the fourth argument; without any, null is passed to
				// GenerateLoot.
				var groups = a.Length > 3 ? a.Skip(3).Select(g => TableEntry(GameData.ItemGroups, g)).ToList() : null;
				// The arguments are passed as the level, min and max.
				var loot = MapLogic.GenerateLoot(Int(a, 0), Int(a, 1), Int(a, 2), groups);
				Console.WriteLine(loot.Count + " items");
				ShowItems(loot);
			});
		}
	}
}
