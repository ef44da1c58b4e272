/*
 * Builds an in-game stats panel that sets the blue team (Team0) beside the red team (Team1). Setup
 * has two steps: InitializeCustomElements creates five reusable player blocks per team and adds
 * them to the two stack panels, and AssignReferences looks up the stack panels and summary labels
 * by name. Each update, UpdateControl hides everything and walks the scene's players to refill the
 * blocks and total the team stats. It then fills one bot block for the team with fewer players and
 * writes the totals, plus the distributor's soul and gold, into the labels.
 */
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.UserInterface.LayoutProperties;
using Delta.Utilities.Helpers;
using SoulcraftArena;
using SoulcraftArena.Entities.Trigger;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.GameTracking;
using SoulcraftArena.Level;
using SoulcraftArena.Level.Distribution;
using SoulcraftArena.Multiplayer;

namespace SoulcraftArena.UI.InGame
{
    public class ResultPanel : IngamePanel
    {
        #region Elements

        private Label blueLevelLabel;
        private Label blueKillsLabel;
        private Label blueDeathLabel;
        private Label blueAssistLabel;
        private Label blueCreepKillLabel;
        private Label blueSoulLabel;
        private Label blueGoldLabel;
        
        private Label redLevelLabel;
        private Label redKillsLabel;
        private Label redDeathLabel;
        private Label redAssistLabel;
        private Label redCreepKillLabel;
        private Label redSoulLabel;
        private Label redGoldLabel;

        /// <summary>
        /// Panel for the red team player blocks
        /// </summary>
        private StackPanel redTeamStackPanel;
        
        /// <summary>
        /// Panel for the blue team player blocks
        /// </summary>
        private StackPanel blueTeamStackPanel;
        
        /// <summary>
        /// Fixed pool of red blocks, created once and reused on every update; slots fill from index
        /// 0 upward and unused ones stay hidden.
        /// </summary>
        private PlayerBlock[] redTeamPlayerBlocks;

        private PlayerBlock[] blueTeamPlayerBlocks;

        /// <summary>
        /// Size of each block pool and so the most players shown per team; UpdateControl's hide
        /// loop uses a literal 5 and its cutoff check uses index &gt; 3, both matching this value,
        /// so all three change together.
        /// </summary>
        private const int MaxPlayers = 5;
        
        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a new ResultPanel
        /// </summary>
        public ResultPanel() : this(false)
        {
        }

        /// <summary>
        /// Constructs a new ResultPanel
        /// </summary>
        /// <param name="constructFromContent">Constructs element from content</param>
        public ResultPanel(bool constructFromContent) : base(constructFromContent)
        {
            contentName = "Stats";
            DefaultMaterial.Name = "";
            HandleInput = false;
        }

        #endregion

        /// <summary>
        /// Creates custom elements for this panel
        /// </summary>
        public override void InitializeCustomElements()
        {
            redTeamPlayerBlocks = new PlayerBlock[MaxPlayers];
            blueTeamPlayerBlocks = new PlayerBlock[MaxPlayers];

            redTeamStackPanel = GetChild<StackPanel>("RedTeamPanel", true);
            // Quarters the spacing the layout set between player blocks; for example, a child
            // margin of 8 becomes 2.
            redTeamStackPanel.ChildMargin /= 4;
            blueTeamStackPanel = GetChild<StackPanel>("BlueTeamPanel", true);
            blueTeamStackPanel.ChildMargin /= 4;

            for (int i = 0; i < MaxPlayers; i++)
            {
                // Each block runs Load and InitializeCustomElements itself before it joins the
                // stack panel, and its own margin is zeroed so only the reduced ChildMargin spaces
                // the blocks.
                redTeamPlayerBlocks[i] = new PlayerBlock(true);
                blueTeamPlayerBlocks[i] = new PlayerBlock(true);

                redTeamPlayerBlocks[i].Load();
                redTeamPlayerBlocks[i].InitializeCustomElements();
                redTeamPlayerBlocks[i].Margin = new Margin(0,0,0,0);
                redTeamStackPanel.Add(redTeamPlayerBlocks[i]);

                blueTeamPlayerBlocks[i].Load();
                blueTeamPlayerBlocks[i].InitializeCustomElements();
                blueTeamPlayerBlocks[i].Margin = new Margin(0, 0, 0, 0);
                blueTeamStackPanel.Add(blueTeamPlayerBlocks[i]);
            }

            // The base call comes after the blocks are added, so it runs with the full child list
            // in place.
            base.InitializeCustomElements();
        }

        /// <summary>
        /// Assigns the references for this element
        /// </summary>
        public override void AssignReferences()
        {
            base.AssignReferences();

            // The stack panels are looked up here as well as in InitializeCustomElements, so
            // either method leaves them set.
            redTeamStackPanel = GetChild<StackPanel>("RedTeamPanel", true);
            blueTeamStackPanel = GetChild<StackPanel>("BlueTeamPanel", true);

            blueLevelLabel = GetChild<Label>("BlueLevelLabel", true);
            blueKillsLabel = GetChild<Label>("BlueKillsLabel", true);
            blueDeathLabel = GetChild<Label>("BlueDeathLabel", true);
            blueAssistLabel = GetChild<Label>("BlueAssistLabel", true);
            blueCreepKillLabel = GetChild<Label>("BlueCreepKillLabel", true);
            blueSoulLabel = GetChild<Label>("BlueSoulLabel", true);
            
            redLevelLabel = GetChild<Label>("RedLevelLabel", true);
            redKillsLabel = GetChild<Label>("RedKillsLabel", true);
            redDeathLabel = GetChild<Label>("RedDeathLabel", true);
            redAssistLabel = GetChild<Label>("RedAssistLabel", true);
            redCreepKillLabel = GetChild<Label>("RedCreepKillLabel", true);
            redSoulLabel = GetChild<Label>("RedSoulLabel", true);
            
            blueGoldLabel = GetChild<Label>("BlueGoldLabel", true);
            redGoldLabel = GetChild<Label>("RedGoldLabel", true);
        }

        /// <summary>
        /// Updates this panel
        /// </summary>
        protected override void UpdateControl()
        {
            base.UpdateControl();

            // The level figures hold the team's highest player level via MathHelper.Max, not a
            // mean; for example, levels 3, 7 and 5 show 7.
            int blueAverageLevel = 0;
            int blueKills = 0;
            int blueDeath = 0;
            int blueAssist = 0;
            int blueCreepKill = 0;

            int redAverageLevel = 0;
            int redKills = 0;
            int redDeath = 0;
            int redAssist = 0;
            int redCreepKill = 0;

            // Both indices start at -1 and are incremented before use, so each ends one below its
            // team's shown count; a team's fifth player brings it to 4.
            int redIndex = -1;
            int blueIndex = -1;

            // Everything is hidden first so blocks for players no longer listed do not linger;
            // each filled block is made visible again below.
            blueTeamStackPanel.Visible = false;
            redTeamStackPanel.Visible = false;

            for (int i = 0; i < 5; i++)
            {
                redTeamPlayerBlocks[i].Visible = false;
                blueTeamPlayerBlocks[i].Visible = false;
            }

            // The distributor ends up taken from the last listed player whose level has a game
            // mode. With no own character, no players are listed, the stat labels read 0, and the
            // soul and gold labels keep their old text.
            BaseDistributor distributor = null;
            BasePlayer owner = MultiplayerSystem.Instance.OwnCharacter;

            SoulcraftLevel worldLevel = null;

            int[] teamPlayerCount = new int[2];

            if (owner != null)
            {
                worldLevel = owner.ParentLevel;

                foreach (BasePlayer player in Program.RootScene.Players)
                {
                    // Players with no level, or with no stat processor in their level, are skipped
                    // because their stats can't be read.
                    if (player.ParentLevel == null || !player.ParentLevel.PlayerStatProcessors.ContainsKey(player))
                    {
                        continue;
                    }

                    // An index above 3 means all five blocks for that team are used, so further
                    // players of that team are dropped rather than indexing past the array.
                    if (player.Team == UnitTeam.Team0 && blueIndex > 3)
                    {
                        continue;
                    }

                    if (player.Team == UnitTeam.Team1 && redIndex > 3)
                    {
                        continue;
                    }

                    if (player.ParentLevel.GameMode != null)
                    {
                        distributor = player.ParentLevel.GameMode.Distributor;
                    }

                    PlayerStatProcessor playerStatProcessor = player.ParentLevel.PlayerStatProcessors[player];

                    switch (player.Team)
                    {
                        case UnitTeam.Team0:
                            // Team0 feeds the blue column and Team1 the red one; a player on any
                            // other team matches neither case and is neither shown nor counted.
                            blueAverageLevel = MathHelper.Max(player.Level, blueAverageLevel);

                            blueKills += playerStatProcessor.Kills;
                            blueDeath += playerStatProcessor.Deads;
                            blueAssist += playerStatProcessor.Assists;
                            blueCreepKill += playerStatProcessor.Farm;

                            blueIndex++;

                            blueTeamPlayerBlocks[blueIndex].Player = player;
                            blueTeamPlayerBlocks[blueIndex].Visible = true;
                            blueTeamPlayerBlocks[blueIndex].ShowRemainingRespawnTime(player.RemainingRespawnTime, player.IsDead);

                            blueTeamStackPanel.Visible = true;
                            // teamPlayerCount always equals the team index plus one, and it later
                            // picks the slot for the bot block.
                            teamPlayerCount[0]++;
                            break;
                        case UnitTeam.Team1:
                            redAverageLevel = MathHelper.Max(player.Level, redAverageLevel);

                            redKills += playerStatProcessor.Kills;
                            redDeath += playerStatProcessor.Deads;
                            redAssist += playerStatProcessor.Assists;
                            redCreepKill += playerStatProcessor.Farm;

                            redIndex++;

                            redTeamPlayerBlocks[redIndex].Player = player;
                            redTeamPlayerBlocks[redIndex].Visible = true;
                            redTeamPlayerBlocks[redIndex].ShowRemainingRespawnTime(player.RemainingRespawnTime, player.IsDead);

                            redTeamStackPanel.Visible = true;
                            teamPlayerCount[1]++;

                            break;
                    }
                }
            }
            
            // Spawners come only from the own character's level; if several share a team, the last
            // one in BotSpawnerList wins.
            BotSpawner redBotSpawner = null;
            BotSpawner blueBotSpawner = null;
            if (worldLevel != null)
            {
                foreach (BotSpawner botSpawner in worldLevel.BotSpawnerList)
                {
                    if (botSpawner.Team == UnitTeam.Team1)
                    {
                        redBotSpawner = botSpawner;
                    }
                    else if (botSpawner.Team == UnitTeam.Team0)
                    {
                        blueBotSpawner = botSpawner;
                    }
                }
            }
   

            // The team with fewer shown players gets one bot block in its first free slot; for
            // example, blue 3 and red 2 puts the red bot in red block 2. Each count is capped at
            // five, so the smaller count is at most four and that slot exists. Equal counts add no
            // bot, and only one bot block is added however wide the gap.
            if (teamPlayerCount[0] > teamPlayerCount[1])
            {
                redTeamStackPanel.Visible = true;

                // Player is cleared because this reused slot may have held a human player on an
                // earlier update; the name and icon are then set directly.
                redTeamPlayerBlocks[teamPlayerCount[1]].Player = null;
                redTeamPlayerBlocks[teamPlayerCount[1]].SupporterIconVisible = false;
                redTeamPlayerBlocks[teamPlayerCount[1]].playerNameLabel.Text =
                    Localization.Get("name_botred");
                redTeamPlayerBlocks[teamPlayerCount[1]].heroIconPanel.DefaultMaterial.Name =
                    "IngameblockCharfaceSuperBotRed";
                redTeamPlayerBlocks[teamPlayerCount[1]].Visible = true;

                if (redBotSpawner != null)
                {
                    BaseUnit unit;
                    int active = redBotSpawner.GetActiveBot(out unit);
                    // The bot's respawn time is shown only when the spawner reports an active bot
                    // index other than -1 together with a unit; otherwise ShowRemainingRespawnTime
                    // is not called for this block this update.
                    if (active != -1 && unit != null)
                    {
                        redTeamPlayerBlocks[teamPlayerCount[1]].ShowRemainingRespawnTime(
                            redBotSpawner.GetRespawnTime(active), unit.IsDead);
                    }
                }
            }
            else if (teamPlayerCount[1] > teamPlayerCount[0])
            {
                // Mirror of the branch above for a blue shortfall, using the blue bot name and
                // icon.
                blueTeamStackPanel.Visible = true;

                blueTeamPlayerBlocks[teamPlayerCount[0]].Player = null;
                blueTeamPlayerBlocks[teamPlayerCount[0]].SupporterIconVisible = false;
                blueTeamPlayerBlocks[teamPlayerCount[0]].playerNameLabel.Text =
                    Localization.Get("name_botblue");
                blueTeamPlayerBlocks[teamPlayerCount[0]].heroIconPanel.DefaultMaterial.Name =
                    "IngameblockCharfaceSuperBot";
                blueTeamPlayerBlocks[teamPlayerCount[0]].Visible = true;

                if (blueBotSpawner != null)
                {
                    BaseUnit unit;
                    int active = blueBotSpawner.GetActiveBot(out unit);
                    if (active != -1 && unit != null)
                    {
                        blueTeamPlayerBlocks[teamPlayerCount[0]].ShowRemainingRespawnTime(
                            blueBotSpawner.GetRespawnTime(active), unit.IsDead);
                    }
                }
            }

            // The totals are rewritten on every update, so with no counted players each one shows
            // 0.
            blueLevelLabel.Text = blueAverageLevel.ToString();
            blueKillsLabel.Text = blueKills.ToString();
            blueDeathLabel.Text = blueDeath.ToString();
            blueAssistLabel.Text = blueAssist.ToString();
            blueCreepKillLabel.Text = blueCreepKill.ToString();
            // Soul and gold come from the distribution state, with blue read at index 1 and red at
            // index 2; without a distributor these labels are not written and keep their previous
            // text.
            if (distributor != null)
            {
                blueSoulLabel.Text = distributor.DistributionState.TeamSoul[1].ToString();
                blueGoldLabel.Text = distributor.DistributionState.TeamGold[1].ToString();
            }

            redLevelLabel.Text = redAverageLevel.ToString();
            redKillsLabel.Text = redKills.ToString();
            redDeathLabel.Text = redDeath.ToString();
            redAssistLabel.Text = redAssist.ToString();
            redCreepKillLabel.Text = redCreepKill.ToString();
            if (distributor != null)
            {
                redSoulLabel.Text = distributor.DistributionState.TeamSoul[2].ToString();
                redGoldLabel.Text = distributor.DistributionState.TeamGold[2].ToString();
            }
        }
    }
}
