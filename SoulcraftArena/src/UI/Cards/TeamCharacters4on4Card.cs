/*
 * Fills the 4v4 team card with the small hero tiles. After the base update, every other player
 * goes into the next free slot of its team, at most four per team. If the teams are then uneven,
 * one bot tile is added to the smaller team, and the slots left up to playerCount show an unknown
 * tile. UpdateOwnPlayerInfo puts the own hero in slot 0 of its team, except in WarFog mode.
 */
using Delta.UserInterface.Base; // BaseElement
using Delta.UserInterface.Controls; // Panel
using Delta.Utilities.Helpers.Preloading; // UICacheAttribute
using SoulcraftArena.Entities.Units.Player; // BasePlayer
using SoulcraftArenaServerDatatypes; // MatchmakingGameMode
using SoulcraftArena.Multiplayer; // MultiplayerSystem
using SoulcraftArena.Player; // CharacterData

namespace SoulcraftArena.UI.Cards
{
	[UICache]
    public class TeamCharacters4on4Card : TeamCharactersCard
	{
        public TeamCharacters4on4Card() : this(false) { }

		public TeamCharacters4on4Card(bool constructFromContent)
			: base(constructFromContent)
		{
			contentName = "IngameTeamCard";
			// Sets the number of slots per team that the unknown-tile loop covers.
			playerCount = 4;
		}

		public override void UpdateCurrentTeams()
		{
			base.UpdateCurrentTeams();
			foreach (BasePlayer characterCS in Program.RootScene.Players)
			{
				if (characterCS == MultiplayerSystem.Instance.OwnCharacter)
				{
					continue;
				}
				int teamIndex = IndexFromPlayerTeam(characterCS.Team);
				// The range checks and the cap of four keep writes inside the panel grid. Extra
				// players on a full team are skipped.
				if (teamIndex >= 0 && teamIndex < playersPerTeam.Length && teamIndex < 2 && playersPerTeam[teamIndex] < 4)
				{
					teamPlayerPanels[teamIndex, playersPerTeam[teamIndex]++].DefaultMaterial.Name = characterCS.CharacterData.HeroData.TileMaterialName;
				}
			}
			// Only one bot is added. Counts of 3 and 1 become 3 and 2, after which team 0 slot 3
			// and team 1 slots 2 and 3 show the unknown tile.
			if (playersPerTeam[0] != playersPerTeam[1])
			{
				if (playersPerTeam[0] > playersPerTeam[1])
				{
					teamPlayerPanels[1, playersPerTeam[1]].DefaultMaterial.Name = "IngameblockCharfaceSuperBotRed";
					playersPerTeam[1]++;
				}
				else if (playersPerTeam[1] > playersPerTeam[0])
				{
					teamPlayerPanels[0, playersPerTeam[0]].DefaultMaterial.Name = "IngameblockCharfaceSuperBot";
					playersPerTeam[0]++;
				}
			}
			// The clamp keeps each fill loop's start within playerCount.
			playersPerTeam[0] = playersPerTeam[0] > 4 ? 4 : playersPerTeam[0];
			playersPerTeam[1] = playersPerTeam[1] > 4 ? 4 : playersPerTeam[1];
			for (int teamIndex2 = 0; teamIndex2 < 2; teamIndex2++)
			{
				for (int i = playersPerTeam[teamIndex2]; i < playerCount; i++)
				{
					teamPlayerPanels[teamIndex2, i].DefaultMaterial.Name = "IngameblockCharfaceUnknown";
				}
			}
		}

		public override void UpdateOwnPlayerInfo(CharacterData ownCharData)
		{
			base.UpdateOwnPlayerInfo(ownCharData);
			int ownTeamIndex = IndexFromPlayerTeam(MultiplayerSystem.Instance.OwnCharacter.Team);
			// In WarFog mode, the own team's slot 0 is left as the earlier updates set it.
			if (ownTeamIndex >= 0 && MultiplayerSystem.Instance.GameMode != MatchmakingGameMode.WarFog)
			{
				teamPlayerPanels[ownTeamIndex, 0].DefaultMaterial.Name = ownCharData.HeroData.TileMaterialName;
			}
		}
	}
}
