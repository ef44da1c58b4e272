/*
 * Shows the two teams' player slots and the local player's hero, skin, titan and item deck on a
 * card built from UI content. AssignReferences must run first: it looks up each child panel and
 * label by name, and both update methods write into the fields it fills. UpdateCurrentTeams resets
 * the per-team counts and sets the team labels, counting the own character into its team unless
 * the match is free-for-all. UpdateOwnPlayerInfo fills the lower region from the given character
 * data. IndexFromPlayerTeam maps a team to the row used by the player grid and the counts.
 */
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Equipment;
using SoulcraftArena.Helpers;
using SoulcraftArena.Player;
using System;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.UI.Controls;

namespace SoulcraftArena.UI.Cards
{

    public class TeamCharactersCard : Panel
	{

        private Panel upperRegion, lowerRegion,
            teamAlphaPanel, teamBetaPanel;

        private Label teamAlphaNameLabel, teamBetaNameLabel;
        
        /// <summary>
        /// Two rows of four slots: row 0 holds the Team1 panels and row 1 the Team2 panels,
        /// matching the indices from IndexFromPlayerTeam.
        /// </summary>
        protected Panel[,] teamPlayerPanels;
        /// <summary>
        /// Player count per team, indexed like the rows of teamPlayerPanels and rebuilt with length
        /// two by UpdateCurrentTeams.
        /// </summary>
        protected int[] playersPerTeam;

        /// <summary>
        /// Three labels from top to bottom: hero function, hero name with its level suffix, and
        /// skin name.
        /// </summary>
        private Label[] heroDescriptionLabels;
        private Panel itemListPanel;
        private Panel primaryItemIconLeft;
        /// <summary>
        /// Twelve item slots, so a longer deck shows only its first twelve items.
        /// </summary>
        private Panel[] standardItemIcons;

        protected int playerCount;

        public TeamCharactersCard() : this(false)
		{ }

		public TeamCharactersCard(bool constructFromContent) : base(constructFromContent) {}
		
		public override void AssignReferences()
		{
			base.AssignReferences();
			// Lookups run only when the card was built from named content; with an empty
			// contentName every field here stays unset.
			if(!contentName.Equals(""))
			{
                this.upperRegion = this.GetChild<Panel>("TopPanel");
                this.lowerRegion = this.GetChild<Panel>("BottomPanel");

                this.teamAlphaPanel = this.upperRegion.GetChild<Panel>("Team1");
                this.teamBetaPanel = this.upperRegion.GetChild<Panel>("Team2");

                this.teamPlayerPanels = new Panel[,] { //0, 1
                    {
                        this.teamAlphaPanel.GetChild<Panel>("Team1Player1"),
                        this.teamAlphaPanel.GetChild<Panel>("Team1Player2"),
                        this.teamAlphaPanel.GetChild<Panel>("Team1Player3"),
                        this.teamAlphaPanel.GetChild<Panel>("Team1Player4")

                    }, {

                        this.teamBetaPanel.GetChild<Panel>("Team2Player1"),
                        this.teamBetaPanel.GetChild<Panel>("Team2Player2"),
                        this.teamBetaPanel.GetChild<Panel>("Team2Player3"),
                        this.teamBetaPanel.GetChild<Panel>("Team2Player4")
                    }
                };

                this.teamAlphaNameLabel = this.teamAlphaPanel.GetChild<Label>("Team1Label");
                this.teamBetaNameLabel = this.teamBetaPanel.GetChild<Label>("Team2Label");

                this.heroDescriptionLabels = new Label[]
                {
                    this.lowerRegion.GetChild<Label>("TopLabel"),
                    this.lowerRegion.GetChild<Label>("MiddleLabel"),
                    this.lowerRegion.GetChild<Label>("BottomLabel")
                };

                this.primaryItemIconLeft = this.lowerRegion.GetChild<Panel>("TitanIcon");
                this.itemListPanel = this.lowerRegion.GetChild<Panel>("ItemsPannel");
                this.standardItemIcons = new Panel[]
                {
                    this.itemListPanel.GetChild<Panel>("Item1"),
                    this.itemListPanel.GetChild<Panel>("Item2"),
                    this.itemListPanel.GetChild<Panel>("Item3"),
                    this.itemListPanel.GetChild<Panel>("Item4"),
                    this.itemListPanel.GetChild<Panel>("Item5"),
                    this.itemListPanel.GetChild<Panel>("Item6"),
                    this.itemListPanel.GetChild<Panel>("Item7"),
                    this.itemListPanel.GetChild<Panel>("Item8"),
                    this.itemListPanel.GetChild<Panel>("Item9"),
                    this.itemListPanel.GetChild<Panel>("Item10"),
                    this.itemListPanel.GetChild<Panel>("Item11"),
                    this.itemListPanel.GetChild<Panel>("Item12")
                };
			}
		}
        
        public virtual void UpdateCurrentTeams()
        {
            // A fresh array on each call, so counts from an earlier call never carry over.
            this.playersPerTeam = new int[2];
            
            this.teamAlphaNameLabel.Text = Delta.UserInterface.I18n.Localization.Get("team_blue");
            this.teamBetaNameLabel.Text = Delta.UserInterface.I18n.Localization.Get("team_red");

            // In free-for-all no team is counted; otherwise the own character adds one to its
            // team, so a character on Team1 gives index 1 and counts {0, 1}.
            if(MultiplayerSystem.Instance.OwnCharacter != null 
               && MultiplayerSystem.Instance.OwnCharacter.CharacterData != null
               && MultiplayerSystem.Instance.GameMode != SoulcraftArenaServerDatatypes.MatchmakingGameMode.FreeForAll)
            { 
                int charTeamIndex = this.IndexFromPlayerTeam(MultiplayerSystem.Instance.OwnCharacter.Team);

                // Teams other than Team0 and Team1 map to -1 and are not counted.
                if((charTeamIndex >= 0 && charTeamIndex < this.playersPerTeam.Length))
                { 
                    this.playersPerTeam[charTeamIndex]++;
                }
            }
        }

        public virtual void UpdateOwnPlayerInfo(CharacterData ownCharData)
        {
            int charTeamIndex = this.IndexFromPlayerTeam (MultiplayerSystem.Instance.OwnCharacter.Team);

            HeroData charHeroData = ownCharData.HeroData;
            SkinData charSkinData = ownCharData.SkinData;

            charHeroData.PlaySound(UnitSoundType.MenuHeroPreview);

            this.heroDescriptionLabels[0].Text = Delta.UserInterface.I18n.Localization.Get(charHeroData.HeroFunctionalName);
            this.heroDescriptionLabels[1].Text = Delta.UserInterface.I18n.Localization.Get(charHeroData.NameLocaIdentifier)
                + ownCharData.HeroLevelAfterNameIfAbove1;
            // Without a skin, the default skin key is localized instead.
            this.heroDescriptionLabels[2].Text = Delta.UserInterface.I18n.Localization.Get(charSkinData != null ? charSkinData.NameLocaIdentifier : "default_skin");

            this.primaryItemIconLeft.DefaultMaterial.Name = ownCharData.TitanData.TileMaterialName;

            // Runs to the shorter of the deck and the twelve icons; with a deck of five, icons six
            // to twelve keep whatever material they had before.
            for (int i = 0; i < ownCharData.CharacterItemDeck.Count
            && i < this.standardItemIcons.Length; i++)
            {
                // A null deck entry is logged and its icon left unchanged, while later entries are
                // still shown.
                if (ownCharData.CharacterItemDeck[i] == null)
                {
                    Log.Warning("Invalid character item data at " + i + " for " + ownCharData.CharacterName);
                    continue;
                }

                this.standardItemIcons[i].DefaultMaterial.Name = ownCharData.CharacterItemDeck[i].MaterialName;
            }
        }

        /// <summary>
        /// Team0 maps to 0, Team1 to 1 and any other team to -1, which callers check before
        /// indexing.
        /// </summary>
        protected int IndexFromPlayerTeam (UnitTeam team) 
		{
            switch (team) {
                default:
                    return -1;
                case UnitTeam.Team0:
                    return 0;
                case UnitTeam.Team1:
                    return 1;
            }
        }

	}
}
