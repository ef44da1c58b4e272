/*
 * Fills the 2v2 team card. After the base update, each other player's wide hero tile goes into the
 * next free slot of its team, at most two per team. If the teams are then uneven, one bot tile is
 * added to the smaller team, and the remaining slots up to playerCount show an unknown tile.
 * UpdateOwnPlayerInfo writes the own hero into slot 0 of its team, except in WarFog2on2 mode.
 */
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Player;
using SoulcraftArenaServerDatatypes;


namespace SoulcraftArena.UI.Cards
{
	[UICache]
    public class TeamCharacters2on2Card : TeamCharactersCard
	{
        public TeamCharacters2on2Card() : this(false) { }

		public TeamCharacters2on2Card(bool constructFromContent)
			: base(constructFromContent)
		{
			contentName = "IngameTeamCard2vs2";
			// Sets how many slots per team the unknown-tile loop fills.
			playerCount = 2;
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
				// The range checks and the cap of two keep every write inside the panel grid. A
				// third player on a team is ignored.
				if (teamIndex >= 0 && teamIndex < playersPerTeam.Length && teamIndex < 2 && playersPerTeam[teamIndex] < 2)
				{
					teamPlayerPanels[teamIndex, playersPerTeam[teamIndex]++].DefaultMaterial.Name = characterCS.CharacterData.HeroData.WideTileMaterialName;
				}
			}
			// Only one bot is added. Counts of 2 and 0 give a bot in team 1 slot 0, which makes
			// them 2 and 1, and the remaining slot then shows the unknown tile.
			if (playersPerTeam[0] != playersPerTeam[1])
			{
				if (playersPerTeam[0] > playersPerTeam[1])
				{
					teamPlayerPanels[1, playersPerTeam[1]].DefaultMaterial.Name = "ItemsystemSuperBotRed";
					playersPerTeam[1]++;
				}
				else if (playersPerTeam[1] > playersPerTeam[0])
				{
					teamPlayerPanels[0, playersPerTeam[0]].DefaultMaterial.Name = "ItemsystemSuperBot";
					playersPerTeam[0]++;
				}
			}
			// The clamp keeps each fill loop from starting past the last slot.
			playersPerTeam[0] = playersPerTeam[0] > 2 ? 2 : playersPerTeam[0];
			playersPerTeam[1] = playersPerTeam[1] > 2 ? 2 : playersPerTeam[1];
			for (int teamIndex2 = 0; teamIndex2 < 2; teamIndex2++)
			{
				for (int i = playersPerTeam[teamIndex2]; i < playerCount; i++)
				{
					teamPlayerPanels[teamIndex2, i].DefaultMaterial.Name = "IngameblockCharfaceUnknownWide";
				}
			}
		}

		public override void UpdateOwnPlayerInfo(CharacterData ownCharData)
		{
			base.UpdateOwnPlayerInfo(ownCharData);
			int ownTeamIndex = IndexFromPlayerTeam(MultiplayerSystem.Instance.OwnCharacter.Team);
			// In WarFog2on2, the own team's slot 0 keeps whatever the earlier updates wrote there.
			if (ownTeamIndex >= 0 && MultiplayerSystem.Instance.GameMode != MatchmakingGameMode.WarFog2on2)
			{
				teamPlayerPanels[ownTeamIndex, 0].DefaultMaterial.Name = ownCharData.HeroData.WideTileMaterialName;
			}
		}
	}
}
