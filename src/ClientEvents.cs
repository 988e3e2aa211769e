using System.Collections.Generic;

namespace LogicEngine
{
	/// <summary>
	/// Rule table of the events the client starts: the making of the mage and of new characters.
	/// It holds no fields of its own yet, so ClientEvents.dat is read but sets nothing.
	/// </summary>
	public static class ClientEvents
	{
		public static void InitValues()
		{
		}

		public static void Deserialize(string data)
		{
			using (var sr = new GStringReader(data))
			{
				if (sr.RootObject != null) sr.RootObject.Free();
			}
		}

		/// <summary>
		/// The mage, from the character prototype, with a visible talent and the mage's origins.
		/// An empty name keeps the one the origins gave.
		/// </summary>
		public static clCharacter GenerateMage(clGender Sex, string Name)
		{
			clCharacter mage = GenerateCharacter(Sex, eVisibility.Visible, eOriginGroup.MageOnly);
			if (!string.IsNullOrEmpty(Name)) mage.Name = Name;
			return mage;
		}

		public static clCharacter GenerateCharacter(clGender Sex, eVisibility TalentStatus, eOriginGroup Arrival)
		{
			clLocation home = GenerateHome();
			clCharacter character = new clCharacter(GameData.CharacterPrototype);
			character.Generate(Sex, home, home, TalentStatus, Arrival);
			return character;
		}

		/// <summary>
		/// Where a life story starts: a location of a type that a Place origin allows, weighted by
		/// those origins' Possibility, named from the map names of that type (empty if none fits).
		/// It becomes one of the map's known places, where the call finds new apprentices.
		/// </summary>
		private static clLocation GenerateHome()
		{
			var types = new List<clRollObj>();
			foreach (clOrigin origin in GameData.Origins)
				if (origin.Time == eOriginTime.Place)
					foreach (clLocationType type in origin.AllowedLocations)
						types.Add(new clRollObj { Object = type, Possibility = origin.Possibility });
			var home = new clLocation { LocationType = DM.Roll(types, false) as clLocationType };

			var names = new List<clRollObj>();
			foreach (clMapName mapName in GameData.MapNames)
				if (mapName.Location == home.LocationType)
					names.Add(new clRollObj { Object = mapName, Possibility = 10 });
			if (names.Count > 0) home.Name = (DM.Roll(names, false) as clMapName).Name;
			SM.Map?.Locations.Add(home);
			return home;
		}
	}
}
