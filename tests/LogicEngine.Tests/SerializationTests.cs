using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LogicEngine;
using Xunit;

namespace LogicEngine.Tests
{
	/// <summary>
	/// Round trips of a character through each of the engine's serialization forms. The graph nests
	/// objects two levels deep and holds two shared references: the dress is the first inventory
	/// item, and that item's ability entry is also the condition's.
	/// </summary>
	public class SerializationTests
	{
		static clCharacter MakeCharacter()
		{
			var ability = new clAbilityItem { Power = 4, Duration = 2 };
			var sword = new clItem { Quantity = 3, Durability = 17, Identify = 1 };
			sword.AbItems.Add(ability);
			var shield = new clItem { Quantity = 5, Durability = 9 };
			shield.AbItems.Add(new clAbilityItem { Power = 7 });
			var character = new clCharacter();
			character.Items.Add(sword);
			character.Items.Add(shield);
			character.Dress = sword;
			var condition = new clCondition { Power = 6, TimeLeft = 12 };
			condition.AbItems.Add(ability);
			character.Conditions.Add(condition);
			return character;
		}

		static clCharacter RoundTrip(string form, clCharacter c)
		{
			byte[] data;
			switch (form)
			{
				case "binary":
					using (var bw = new GBufferWriter()) { c.SerializeBin(bw); data = bw.ToArray(); }
					break;
				case "version-safe":
					data = c.SerializeBinVersionSafe();
					break;
				case "zipped":
					data = Utils.DecompressData(c.SerializeBinVersionSafeZip());
					break;
				case "text":
					return clCharacter.Deserialize(c.Serialize("clCharacter"), "clCharacter");
				default:
					string file = Path.GetTempFileName();
					try
					{
						var loaded = new clCharacter();
						if (form == "binary-file") { c.SerializeToBinFile(file); loaded.DeserializeFromBinFile(file); }
						else { c.Save(file); loaded.Load(file); }
						return loaded;
					}
					finally { File.Delete(file); }
			}
			// A binary stream starts with the class name, which the caller reads to pick the class,
			// and the reader must stop exactly where the writer did.
			var br = new GBufferReader(data);
			Assert.Equal("clCharacter", br.ReadString());
			clCharacter copy = form == "binary" ? clCharacter.DeserializeObject(br) : clCharacter.DeserializeObjectVersionSafe(br);
			Assert.Equal(data.Length, br.Position);
			return copy;
		}

		[Theory]
		[InlineData("binary")]
		[InlineData("version-safe")]
		[InlineData("zipped")]
		[InlineData("text")]
		[InlineData("fs-records")]
		[InlineData("binary-file")]
		public void RoundTripKeepsValuesAndSharedReferences(string form)
		{
			clCharacter original = MakeCharacter();
			clCharacter copy = RoundTrip(form, original);

			Assert.NotSame(original, copy);
			Assert.Equal(original.ID, copy.ID);
			Assert.Equal(2, copy.Items.Count);
			clItem sword = copy.Items[0];
			Assert.NotSame(original.Items[0], sword);
			Assert.Equal((3, 17, 1), (sword.Quantity, sword.Durability, sword.Identify));
			clItem shield = copy.Items[1];
			Assert.Equal((5, 9, 7), (shield.Quantity, shield.Durability, Assert.Single(shield.AbItems).Power));
			Assert.Same(sword, copy.Dress);
			clAbilityItem ability = Assert.Single(sword.AbItems);
			Assert.Equal((4, 2), (ability.Power, ability.Duration));
			clCondition condition = Assert.Single(copy.Conditions);
			Assert.Equal((6, 12), (condition.Power, condition.TimeLeft));
			Assert.Same(ability, Assert.Single(condition.AbItems));
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TextRoundTripOfOriginsThatNeedOrRestrictEachOther(bool needs)
		{
			Engine.Load();
			var a = new clOrigin { Possibility = 3 };
			var b = new clOrigin { Possibility = 5 };
			(needs ? a.OriginNeeds : a.OriginRestrict).Add(b);
			(needs ? b.OriginNeeds : b.OriginRestrict).Add(a);
			clOrigin copy = clOrigin.Deserialize(a.Serialize("clOrigin"), "clOrigin");
			clOrigin other = Assert.Single(needs ? copy.OriginNeeds : copy.OriginRestrict);
			clOrigin inner = Assert.Single(needs ? other.OriginNeeds : other.OriginRestrict);
			Assert.Equal((3, 5, 3), (copy.Possibility, other.Possibility, inner.Possibility));
			Assert.Same(other, Assert.Single(needs ? inner.OriginNeeds : inner.OriginRestrict));
		}

		[Fact]
		public void ClearDropsSharedReferencesAndLeavesTheSharedObjectsAsTheyWere()
		{
			Engine.Load();
			var biome = new clBiomeType { Priority = 4 };
			var rarity = new clRarity { Number = 3 };
			var room = new clRoomType { StartQuantity = 5 };
			var reaction = new clReactionStates { Priority = 2 };
			var origin = new clOrigin { NeedBiome = biome };
			var loot = new clLoot { MaxRarity = rarity };
			var type = new clLogBlockType { ReactionType = reaction };
			var block = new clLogBlock { Type = type, Room = room };
			var perkType = new clPerkType { DefaultValue = 6 };
			var perk = new clPerk { PerkType = perkType };
			var place = new clRoom { Type = room };
			var quest = new clQuestType { RoomType = room };
			origin.Clear(); loot.Clear(); block.Clear(); type.Clear(); perk.Clear(); place.Clear(); quest.Clear();
			Assert.Equal((4, 3, 5, 2, 6), (biome.Priority, rarity.Number, room.StartQuantity, reaction.Priority, perkType.DefaultValue));
			Assert.True(origin.NeedBiome == null && loot.MaxRarity == null && block.Room == null && type.ReactionType == null);
			Assert.True(perk.PerkType == null && place.Type == null && quest.RoomType == null);
		}

		[Fact]
		public void OfferedQuestsRecordRoundTripReadsEachTypesOffer()
		{
			Engine.Load();
			var list = new clPossibleQuestsList();
			var offer = new clPossibleQuests();
			offer.Objects.Add(GameData.Items_Obj.DaggerEnchanted);
			list.Quests[GameData.QuestTypes_Obj.Exploration] = offer;
			// the offered item is a shared rule object and reads back as that object in the text form too
			Assert.Same(GameData.Items_Obj.DaggerEnchanted, Assert.Single(clPossibleQuests.Deserialize(offer.Serialize(""), "").Objects));
			string file = Path.GetTempFileName();
			try
			{
				list.Save(file);
				var copy = new clPossibleQuestsList();
				copy.Load(file);
				var entry = Assert.Single(copy.Quests);
				Assert.Same(GameData.QuestTypes_Obj.Exploration, entry.Key);
				Assert.Same(GameData.Items_Obj.DaggerEnchanted, Assert.Single(entry.Value.Objects));
			}
			finally { File.Delete(file); }
		}

		[Fact]
		public void GameSettingsPlainBinaryRoundTripKeepsTheCurseTime()
		{
			var copy = new clGameSettings();
			copy.DeserializeBin(new clGameSettings { CurseTime = 5 }.SerializeBin());
			Assert.Equal(5, copy.CurseTime);
		}

		[Fact]
		public void GameLogPlainBinaryRoundTripReadsItsEntries()
		{
			var log = new clGameLog();
			log.List.Add(new clLogEvent { Time = 7 });
			byte[] data;
			using (var bw = new GBufferWriter()) { log.SerializeBin(bw); data = bw.ToArray(); }
			var br = new GBufferReader(data);
			Assert.Equal("clGameLog", br.ReadString());
			clGameLog copy = clGameLog.DeserializeObject(br);
			Assert.Equal(data.Length, br.Position);
			Assert.Equal(7, Assert.Single(copy.List).Time);
		}

		[Fact]
		public void PlainBinaryFilesLoadBackAPartyAndABattleUnit()
		{
			string file = Path.GetTempFileName();
			try
			{
				new Party { CurrentCoordinate = new HexCoord(3, 4), MovePointsLeft = 5 }.SerializeToBinFile(file);
				var party = new Party();
				party.DeserializeFromBinFile(file);
				Assert.Equal((new HexCoord(3, 4), 5), (party.CurrentCoordinate, party.MovePointsLeft));

				// the unit's own ability entry is written and read in the same plain form
				var unit = new clBattleUnit { MaxHealth = 33 };
				unit.AbItems.Add(new clAbilityItem { Power = 4 });
				unit.SerializeToBinFile(file);
				var copy = new clBattleUnit();
				copy.DeserializeFromBinFile(file);
				Assert.Equal((33, 4), (copy.MaxHealth, Assert.Single(copy.AbItems).Power));
			}
			finally { File.Delete(file); }
		}

		/// <summary>
		/// Every class with the generated byte-array and file forms reads back what each form writes: the plain
		/// forms hold the stream of SerializeBin(GBufferWriter) or SerializeBinVersionSafe(GBufferWriter), class
		/// name first, and the zip forms that stream compressed once. The objects are new, with their public fields
		/// of simple types set, and each field of a generated class, or list of one, holds a new object with its
		/// simple fields other than its static id set, so its body is written and read in the same form.
		/// </summary>
		[Fact]
		public void GeneratedClassesReadBackEachArrayAndFileForm()
		{
			Engine.Load();
			string file = Path.GetTempFileName();
			var wrong = new List<string>();
			foreach (Type t in typeof(BaseObject).Assembly.GetTypes().Where(Generated))
				foreach (string v in new[] { "", "VersionSafe" })
					foreach (string form in new[] { "array", "array Zip", "object", "file", "file Zip" })
					{
						string zip = form.EndsWith("Zip") ? "Zip" : "";
						try
						{
							int firstHash = ClassCreator.NewHash;
							object o = Activator.CreateInstance(t), copy = Activator.CreateInstance(t);
							int n = 3;
							foreach (var f in t.GetFields().Where(f => !f.IsStatic && !f.IsInitOnly && Value(f.FieldType, 0) != null)) f.SetValue(o, Value(f.FieldType, n++));
							foreach (var f in t.GetFields().Where(f => !f.IsStatic && !f.IsInitOnly && Generated(Item(f.FieldType))))
							{
								object x = Activator.CreateInstance(Item(f.FieldType));
								foreach (var g in x.GetType().GetFields().Where(g => !g.IsStatic && !g.IsInitOnly && !g.Name.EndsWith("_ObjectID") && Value(g.FieldType, 0) != null)) g.SetValue(x, Value(g.FieldType, n++));
								f.SetValue(o, x.GetType() == f.FieldType ? x : Activator.CreateInstance(f.FieldType));
								if (x.GetType() != f.FieldType) ((System.Collections.IList)f.GetValue(o)).Add(x);
							}
							byte[] stream = Write(o, v), data;
							if (form.StartsWith("file")) { Call(o, "SerializeToBinFile" + v + zip, file); data = File.ReadAllBytes(file); Call(copy, "DeserializeFromBinFile" + v + zip, file); }
							else if (form == "object") copy = Call(t, "DeserializeObject" + v, data = (byte[])Call(o, "SerializeBin" + v));
							else Call(copy, "DeserializeBin" + v + zip, data = (byte[])Call(o, "SerializeBin" + v + zip));
							if (!(zip == "" ? data : Utils.DecompressData(data)).SequenceEqual(stream) || !SameButHashes(stream, Write(copy, v), firstHash)) wrong.Add(t.Name + " " + v + " " + form);
						}
						catch (Exception e) { wrong.Add(t.Name + " " + v + " " + form + ": " + (e.InnerException ?? e).Message); }
					}
			File.Delete(file);
			Assert.Empty(wrong);
		}

		static bool Generated(Type t) => t.IsClass && t.IsPublic && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null && t.GetMethod("SerializeBinZip", Type.EmptyTypes) != null;

		static Type Item(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : t;

		// A value other than the default for each simple field type.
		static object Value(Type t, int n) => t == typeof(int) ? n : t == typeof(long) ? n * 1000L : t == typeof(bool) ? true : t == typeof(string) ? "s" + n :
			t == typeof(float) ? n + 0.5f : t == typeof(double) ? n + 0.25 : t.IsEnum ? Enum.ToObject(t, 1) : null;

		static object Call(object o, string method, params object[] args) =>
			(o as Type ?? o.GetType()).GetMethod(method, args.Select(a => a.GetType()).ToArray()).Invoke(o is Type ? null : o, args);

		static byte[] Write(object o, string v)
		{
			using (var bw = new GBufferWriter()) { Call(o, "SerializeBin" + v, bw); return bw.ToArray(); }
		}

		// A copy's nested objects take new hash ids, so its stream may differ from the original's only in
		// four-byte values that are both ids taken since the original was made.
		static bool SameButHashes(byte[] a, byte[] b, int firstHash)
		{
			int lastHash = ClassCreator.NewHash;
			Func<byte[], int, bool> isHash = (x, q) => q >= 0 && q + 4 <= x.Length && BitConverter.ToInt32(x, q) >= firstHash && BitConverter.ToInt32(x, q) < lastHash;
			return a.Length == b.Length && Enumerable.Range(0, a.Length).All(i => a[i] == b[i] || Enumerable.Range(i - 3, 4).Any(q => isHash(a, q) && isHash(b, q)));
		}
	}
}
