using System.Linq;
using System.Text;
using LogicEngine;
using Xunit;

namespace LogicEngine.Tests
{
	/// <summary>New game and world generation: the hex map, the spire, the mage and the apprentices.</summary>
	public class WorldTests
	{
		/// <summary>A new game as the start program's new command makes it: the state cleared first.</summary>
		static void NewGame(int seed)
		{
			Engine.Load();
			SM.Clear();
			MainLogic.NewGame(new clMapSettings { Seed = seed }, new clGameSettings());
		}

		/// <summary>The biome of every cell, the locations, the spire and each character's life story.</summary>
		static string World()
		{
			var map = SM.Game.Map;
			var sb = new StringBuilder();
			foreach (var c in map.Coords) sb.Append(GameData.Biomes.IndexOf(map.GetBiomeByCoord(c).Type)).Append(',');
			foreach (var l in map.Locations) sb.Append(l.Coord.q).Append(':').Append(l.Coord.r).Append(l.Type.EditorObjectName);
			sb.Append(SM.Game.Spire.Coord.q).Append(':').Append(SM.Game.Spire.Coord.r);
			foreach (var c in SM.Characters) sb.Append(string.Join(",", c.Origin.Select(o => o.EditorObjectName))).Append(string.Join(",", c.Stats.Select(s => s.Value)));
			return sb.ToString();
		}

		[Fact]
		public void NewGameMakesTheWorldTheSpireTheMageAndTheApprentices()
		{
			NewGame(1);
			var map = SM.Game.Map;
			Assert.Equal(200 * 150, map.Coords.Count);
			Assert.Empty(map.GetEmptyBiomeCoords());
			Assert.True(map.Biomes.Select(b => b.Type).Distinct().Count() >= 8);
			Assert.Contains(map.Locations, l => l.Type == GameData.LocationTypes_Obj.Village);
			Assert.Equal(GameData.Biomes_Obj.AncientForest, map.GetBiomeByCoord(SM.Game.Spire.Coord).Type);

			// the mage's story ends with the mage's arrival, each apprentice's with the flight with the mentor
			Assert.Same(SM.Mage, SM.Characters[0]);
			Assert.Equal(1 + CONST.STARTING_APPRENTICES, SM.Characters.Count);
			Assert.Equal(GameData.Origins_Obj.TheMage, SM.Mage.Origin.Last());
			foreach (var c in SM.Characters)
			{
				Assert.Equal(new[] { eOriginTime.Place, eOriginTime.Father, eOriginTime.Mother, eOriginTime.Childhood, eOriginTime.Boyhood, eOriginTime.Adult, eOriginTime.Arrival },
					c.Origin.Select(o => o.Time).ToArray());
				Assert.Contains(c.Origin, o => o.TalentRevealed);
				Assert.True(c.MaxEnergy > 0 && c.Face.FaceParts.Count > 0);
				// the name is not one the names table gives to the other gender
				Assert.DoesNotContain(GameData.CharacterNames, n => n.Name == c.Name && n.Gender != c.Gender && n.Gender != Dictionary.Gender_Obj.Any);
			}
			Assert.All(SM.Characters.Skip(1), c => Assert.Equal(GameData.Origins_Obj.RunawayWithMentor, c.Origin.Last()));
			// the tower's own spells (call, bond) are known from the start, the harder ones not
			Assert.All(SM.Characters.Skip(1), c => Assert.InRange(c.KnownSpells.Count, 2, GameData.Spells.Count - 1));
			Assert.Equal(CONST.STARTING_APPRENTICES, map.PlayerParties.Single().Members.Count);

			// the call ritual and a bond for each apprentice; the starting stock; the day's schedules
			Assert.Equal(1 + CONST.STARTING_APPRENTICES, SM.Rituals.Count);
			Assert.Contains(SM.Items, i => i.ItemType == GameData.Items_Obj.RationSimple && i.Quantity == 20);
			Assert.Equal(GameData.Tasks_Obj.Sleep, SM.MageSchedule[0].Type);
			Assert.Equal(GameData.Tasks_Obj.Work, SM.StudentSchedule[CONST.START_HOUR + 2]);
			Assert.Equal(GameData.Books.Count, SM.BookKnowledge.Count);
		}

		[Fact]
		public void BiomesAtTheMapEdgeAreRevealedWithTheirNeighbours()
		{
			NewGame(1);
			var map = SM.Game.Map;
			var edge = map.Coords.First(c => c.CachedNeighbours().Any(n => map.GetCoordData(n) == null));
			map.RevealAreaBiomes(edge.q, edge.r, true);
			Assert.Equal(eVisibility.Explored, map.GetCoordData(edge).Visibility);
		}

		[Fact]
		public void TheSeedMakesTheWorldAndAnotherGameLeavesNothingBehind()
		{
			NewGame(3);
			string first = World();
			NewGame(4);
			Assert.NotEqual(first, World());
			NewGame(3);
			Assert.Equal(first, World());
			Assert.Equal(1 + CONST.STARTING_APPRENTICES, SM.Characters.Count);
			Assert.Equal(1 + CONST.STARTING_APPRENTICES, SM.Rituals.Count);
		}
	}
}
