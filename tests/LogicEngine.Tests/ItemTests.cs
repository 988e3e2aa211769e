using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using Xunit;

namespace LogicEngine.Tests
{
	/// <summary>Items in a new game: inventories, use, damage, equipment slots and loot.</summary>
	public class ItemTests
	{
		static clItemType Ration => GameData.Items_Obj.RationSimple;
		static clItemType Dagger => GameData.Items_Obj.Dagger;

		[Fact]
		public void CreateMoveUseAndDamageItems()
		{
			Engine.NewGame();
			var mage = SM.Mage;
			int inSpire = ItemLogic.GetItemQuantity(Ration, SM.Items), carried = ItemLogic.GetItemQuantity(Ration, mage.Items);
			ItemLogic.AddItem(Ration, 3, SM.Items);
			var ration = ItemLogic.FindItem(Ration, SM.Items);
			Assert.Equal(inSpire + 3, ration.Quantity);
			ItemLogic.MoveItem(ration, 2, SM.Items, mage.Items);
			Assert.Equal(inSpire + 1, ration.Quantity);
			Assert.Equal(carried + 2, ItemLogic.GetItemQuantity(Ration, mage.Items));

			ItemLogic.UseItem(ItemLogic.FindItem(Ration, mage.Items), mage, null, mage.Items);
			Assert.Equal(carried + 1, ItemLogic.GetItemQuantity(Ration, mage.Items));
			// a ration's abilities are instant: they act on use and leave no lasting effect
			Assert.DoesNotContain(mage.EffectSystem.AlchemyEffects, e => e.Object == Ration);

			ItemLogic.AddItem(Dagger, 1, SM.Items);
			var dagger = SM.Items.Last();
			Assert.False(ItemLogic.DamageItem(dagger, 10, 10, mage, SM.Items));
			Assert.Equal(Dagger.Durability - 10, dagger.Durability);
			Assert.True(ItemLogic.DamageItem(dagger, Dagger.Durability, Dagger.Durability, mage, SM.Items));
			Assert.DoesNotContain(dagger, SM.Items);
		}

		[Fact]
		public void StackablesMergeAndDurablesSplit()
		{
			Engine.NewGame();
			var inv = SM.Mage.Items;
			inv.Clear();
			ItemLogic.AddItem(Ration, 2, inv);
			ItemLogic.AddItem(ItemLogic.CreateItem(Ration, 3), inv);
			ItemLogic.AddItem(Dagger, 3, inv);
			Assert.Equal(new[] { 5, 1, 1, 1 }, inv.Select(i => i.Quantity));
			Assert.All(inv.Skip(1), i => Assert.Equal(Dagger.Durability, i.Durability));

			// removing more than a stack holds empties it; a durable type loses whole entries
			ItemLogic.RemoveItem(Ration, 9, inv);
			ItemLogic.RemoveItem(Dagger, 2, inv);
			Assert.Single(inv);
			ItemLogic.MoveItem(inv[0], 5, inv, SM.Items);
			Assert.Empty(inv);
		}

		[Fact]
		public void EquipmentTakesTheTypesSlot()
		{
			Engine.NewGame();
			var mage = SM.Mage;
			var apprentice = SM.Characters.First(c => c != mage);
			var first = ItemLogic.CreateItem(Dagger);
			var second = ItemLogic.CreateItem(Dagger);
			mage.Items.Add(first);
			mage.Items.Add(second);
			long slot = Dagger.Slot.ID;

			mage.AddEquipment(first);
			Assert.Same(first, mage.Equipment[slot]);
			// a second item for the same slot replaces the first
			mage.AddEquipment(second);
			Assert.Same(second, mage.Equipment[slot]);
			Assert.Null(first.InUse);
			// an item worn by one character can't be equipped by another
			apprentice.AddEquipment(second);
			Assert.Same(mage, second.InUse);
			Assert.False(apprentice.Equipment.ContainsKey(slot));
			// an item without a slot is not equipped
			int worn = mage.Equipment.Count;
			mage.AddEquipment(ItemLogic.CreateItem(Ration));
			Assert.Equal(worn, mage.Equipment.Count);
			// removing a worn item from the inventory frees its slot
			ItemLogic.RemoveItem(second, 1, mage.Items);
			Assert.False(mage.Equipment.ContainsKey(slot));
			mage.AddEquipment(first);
			mage.RemoveEquipment(Dagger.Slot);
			Assert.Null(first.InUse);
			Assert.False(mage.Equipment.ContainsKey(slot));
		}

		[Fact]
		public void ClearingACopyLeavesTheSharedGroupsAlone()
		{
			Engine.NewGame();
			// a new face part has no group, subgroup or gender
			new clFacePart().Clear();
			var part = GameData.FaceParts[48].Clone();
			var faceGroup = part.Group;
			int possibility = faceGroup.Possibility;
			long genderID = part.Gender.ID;
			part.Clear();
			Assert.Null(part.Group);
			Assert.Equal(possibility, faceGroup.Possibility);
			Assert.Equal(genderID, GameData.FaceParts[48].Gender.ID);

			var source = GameData.ItemGroups[30];
			long skillID = source.GatherSkill.ID, mainID = source.MainGroup.ID;
			var group = source.Clone();
			group.Clear();
			Assert.Null(group.MainGroup);
			Assert.Equal(skillID, source.GatherSkill.ID);
			Assert.Equal(mainID, source.MainGroup.ID);

			// a recipe's product is a shared item type
			var recipe = GameData.Recipe[0].Clone();
			long itemID = recipe.Item.ID;
			recipe.Clear();
			Assert.Null(recipe.Item);
			Assert.Equal(itemID, GameData.Recipe[0].Item.ID);
		}

		[Fact]
		public void LootKeepsToGroupsAndRarity()
		{
			Engine.NewGame();
			var weapon = GameData.ItemGroups_Obj.Weapon;
			var rare = Dictionary.Rarity_Obj.Rare;
			// a type weighs its rarity's possibility - 25 + 2 * level, and each type comes once
			var loot = MapLogic.GenerateLoot(0, 30, 30, new List<clItemGroup> { weapon });
			Assert.Equal(GameData.Items.Count(t => t.Groups.Contains(weapon) && t.Rarity.Possibility > 25), loot.Select(i => i.ItemType).Distinct().Count());
			Assert.Equal(loot.Count, loot.Select(i => i.ItemType).Distinct().Count());
			Assert.All(loot, i => Assert.Contains(weapon, i.ItemType.Groups));
			Assert.DoesNotContain(loot, i => i.ItemType.Rarity == rare);
			Assert.Contains(MapLogic.GenerateLoot(5, 30, 30, new List<clItemGroup> { weapon }), i => i.ItemType.Rarity == rare);
		}
	}
}
