/*
 * Shows one player's scoreboard row: name, kills, deaths, assists, farm, hero and titan tiles,
 * twelve item slots, an optional medal, a supporter logo and a respawn countdown. The layout is
 * loaded from the content named PlayerBlock, and AssignReferences resolves its named children
 * after loading. UpdateControl then refreshes every field on each update from the player's stat
 * processor in the level. ShowRemainingRespawnTime drives the countdown separately from
 * UpdateControl.
 */
namespace SoulcraftArena.UI.InGame
{
    using Delta.UserInterface.Base;
    using Delta.UserInterface.Controls;
    using Delta.UserInterface.LayoutProperties;
    using Delta.UserInterface.Materials;
    using Delta.Utilities.Datatypes;
    using Delta.Utilities.Helpers.Preloading;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena.Equipment;
    using SoulcraftArena.GameTracking;
    using SoulcraftArena.Multiplayer;
    using SoulcraftArena.Multiplayer.Medals;

    [UICache]
    public class PlayerBlock : BaseElement
    {
        public Label playerNameLabel;
        private Label killsLabel;
        private Label deathLabel;
        private Label assistLabel;
        private Label creepKillLabel;

        private Panel playerIconPanel;
        public Panel heroIconPanel;
        private Panel titanIconPanel;
        private Panel[] itemIconPanels;
        private Panel supporterLogoPanel;

        private Label timerLabel;

        private bool supporterIconVisible;

        public BasePlayer Player { get; set; }

        public bool SupporterIconVisible
        {
            get
            {
                return supporterIconVisible;
            }

            set
            {
                // Needs AssignReferences to have run, because it writes to the resolved logo panel
                // and name label. The name's left text margin grows from 0.0029 to 0.0322 while
                // the logo is visible.
                supporterIconVisible = value;
                supporterLogoPanel.Visible = value;
                playerNameLabel.TextMargin = value ? new Margin(0.032226562f, 0, 0, 0) : new Margin(0.002929688f, 0, 0, 0);
            }
        }

        public PlayerBlock() : this(false)
        {
        }

        public PlayerBlock(bool constructFromContent) : base(constructFromContent)
        {
            // Names the content layout to load; child references are filled in later by
            // AssignReferences.
            contentName = "PlayerBlock";

            HandleInput = false;
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            // copied cause of get children
            // just here to scale with screen res
            Size = new Size(0.9960938f, 0.0350625f);
            foreach (var label in GetChildren<Label>())
            {
                label.FontSize = 28;
            }

            playerNameLabel = GetChild<Label>("PlayerNameLabel", true);
            killsLabel = GetChild<Label>("KillsLabel", true);
            deathLabel = GetChild<Label>("DeathLabel", true);
            assistLabel = GetChild<Label>("AssistLabel", true);
            creepKillLabel = GetChild<Label>("CreepKillLabel", true);

            playerIconPanel = GetChild<Panel>("PlayerIcon", true);
            heroIconPanel = GetChild<Panel>("HeroIcon", true);
            timerLabel = GetChild<Label>("TimerLabel", true);

            // The timer label is optional; it starts hidden until ShowRemainingRespawnTime reveals
            // it.
            if (timerLabel != null)
            {
                timerLabel.Visible = false;
            }

            titanIconPanel = GetChild<Panel>("TitanIcon", true);
            itemIconPanels = new Panel[12];

            // Children Item1Icon through Item12Icon fill array slots 0 through 11.
            for (var i = 1; i < 13; i++)
            {
                itemIconPanels[i - 1] = GetChild<Panel>("Item" + i + "Icon", true);
            }

            supporterLogoPanel = GetChild<Panel>("SupporterLogo", true);

            // Set through the property, so the logo starts hidden and the name uses the narrow
            // margin.
            SupporterIconVisible = false;
        }

        protected override void UpdateControl()
        {
            base.UpdateControl();

            // All item slots are hidden first, so only items owned right now are shown again
            // below.
            for (var i = 0; i < 12; i++)
            {
                itemIconPanels[i].Visible = false;
            }

            // With no player, the stats show dashes and the medal and titan tiles are hidden; the
            // early return leaves the name, hero tile and colors as they were.
            if (Player == null)
            {
                supporterIconVisible = false;
                killsLabel.Text = "-";
                deathLabel.Text = "-";
                assistLabel.Text = "-";
                creepKillLabel.Text = "-";

                if (playerIconPanel != null)
                {
                    playerIconPanel.Visible = false;
                }

                titanIconPanel.Visible = false;

                return;
            }

            // A player with no level, or with no stat processor in it, hides the whole block.
            if (Player.ParentLevel == null || !Player.ParentLevel.PlayerStatProcessors.ContainsKey(Player))
            {
                Visible = false;
                return;
            }

            // update stats
            var stats = Player.ParentLevel.PlayerStatProcessors[Player];

            titanIconPanel.Visible = true;
            // The hero level suffix comes from the character data and is appended directly to the
            // name.
            playerNameLabel.Text = Player.Name + Player.CharacterData.HeroLevelAfterNameIfAbove1;
            killsLabel.Text = stats.Kills.ToString();
            deathLabel.Text = stats.Deads.ToString();
            assistLabel.Text = stats.Assists.ToString();
            creepKillLabel.Text = stats.Farm.ToString();
            heroIconPanel.DefaultMaterial.Name = Player.CharacterData.HeroData.TileMaterialName;
            titanIconPanel.DefaultMaterial.Name = Player.CharacterData.TitanData.TileMaterialName;
            SupporterIconVisible = Player.EarlySupporter;

            var count = 0;

            // Each owned item takes the next slot in the order Values yields them, so the first
            // item fills Item1Icon.
            foreach (var itemData in Player.OwnedItems.Values)
            {
                itemIconPanels[count].DefaultMaterial.Name = itemData.MaterialName;
                itemIconPanels[count].Visible = true;
                count++;
            }

            // The local character's row is yellow and every other row white; this is reset on each
            // update so the colors follow whichever Player is set.
            if (Player == MultiplayerSystem.Instance.OwnCharacter)
            {
                playerNameLabel.FontColor = Color.Yellow;
                killsLabel.FontColor = Color.Yellow;
                deathLabel.FontColor = Color.Yellow;
                assistLabel.FontColor = Color.Yellow;
                creepKillLabel.FontColor = Color.Yellow;
            }
            else
            {
                playerNameLabel.FontColor = Color.White;
                killsLabel.FontColor = Color.White;
                deathLabel.FontColor = Color.White;
                assistLabel.FontColor = Color.White;
                creepKillLabel.FontColor = Color.White;
            }

            // If the layout has no medal panel, the update ends here.
            if (playerIconPanel == null)
            {
                return;
            }

            playerIconPanel.Visible = true;

            // Each medal tier maps to its in-game medal material; any other value keeps the
            // previous material.
            switch (Player.Medal)
            {
                case MedalCategory.Iron:
                    playerIconPanel.DefaultMaterial.Name = "SkillMedalNormalIngame";
                    break;
                case MedalCategory.Bronze:
                    playerIconPanel.DefaultMaterial.Name = "SkillMedalBronzeIngame";
                    break;
                case MedalCategory.Silver:
                    playerIconPanel.DefaultMaterial.Name = "SkillMedalSilverIngame";
                    break;
                case MedalCategory.Gold:
                    playerIconPanel.DefaultMaterial.Name = "SkillMedalGoldIngame";
                    break;
                case MedalCategory.Platinum:
                    playerIconPanel.DefaultMaterial.Name = "SkillMedalPlatinumIngame";
                    break;
                case MedalCategory.Diamond:
                    playerIconPanel.DefaultMaterial.Name = "SkillMedalDiamondIngame";
                    break;
            }
        }

        public void ShowRemainingRespawnTime(float remainingRespawnTime, bool isDead)
        {
            if (timerLabel != null)
            {
                // Shown only while dead with time left. The seconds are truncated, so 4.7 displays
                // as 4 and 0.4 as 0.
                if ((remainingRespawnTime > 0) & isDead)
                {
                    timerLabel.Visible = true;
                    timerLabel.Text = ((int)remainingRespawnTime).ToString();
                }
                else
                {
                    timerLabel.Visible = false;
                }
            }
        }
    }
}
