/*
 * Abstract full-screen HUD that shows one player's souls, gold, stats, level, experience, respawn
 * state and match time, and hosts the in-game popup panels. The constructor creates the info panel
 * and the popups. InitializeCustomElements loads them: the block-input panel and the info panel go
 * on top of this layout, and the popups go hidden under the block-input panel. AssignReferences
 * finds the info panel's controls by name, and Apply binds a player, places the popups and binds
 * input buttons to HUD buttons. Apply and UpdateControl use controls set in AssignReferences, so
 * that has to run first.
 */
namespace SoulcraftArena.UI.InGame.UILayout
{
    using Delta.InputSystem;
    using Delta.UserInterface;
    using Delta.UserInterface.Base;
    using Delta.UserInterface.Controls;
    using Delta.UserInterface.I18n;
    using Delta.UserInterface.LayoutProperties;
    using Delta.Utilities.Datatypes;
    using Delta.Utilities.Helpers;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena.GameTracking;
    using SoulcraftArena.Level.GameModes;
    using SoulcraftArena.UI.InGame.UILayout.InfoPanelLayout;
    using SoulcraftArena.UI.Scenes;

    [HideFromEditor]
    public abstract class HudLayout : Panel
    {
        #region Fields

        #region AssembleFromContent-Fields

        /// <summary>
        /// Created as an InfoPanel in the constructor but held as BaseElement, so UpdateControl
        /// casts it back before setting gold text.
        /// </summary>
        protected BaseElement infoPanel;
        protected BaseElement inputPanel;
        /// <summary>
        /// Set only by Apply and may be null; while null, UpdateControl does nothing beyond the
        /// base update.
        /// </summary>
        protected BasePlayer player;
        protected Button shopButton;
        /// <summary>
        /// May be null after AssignReferences; UpdateControl then writes the soul count into the
        /// shop button's own label instead.
        /// </summary>
        protected Label soulLabel;
        protected Panel itemIconPanel;
        protected Label itemSoulLabel;
        protected Button statsButton;
        protected Panel playerPanel;
        private Label playerDeathLabel;
        private Panel levelUpPanel;
        private Label skillPointsLabel;
        protected Button chatButton;
        protected Button menuButton;
        private Label timeLabel;
        private Label killLabel;
        private Label deathLabel;
        private Label assistLabel;
        private Label creepKilledLabel;
        private Label blueTeamKillsLabel;
        private Label redTeamKillsLabel;
        private Label playerLevelLabel;
        private Panel playerPicturePanel;
        private ProgressBar playerExperienceProgressBar;
        private Button playerButton;

        /// <summary>
        /// The popup panels below are created in the constructor and loaded hidden as children of
        /// blockInputPanel by InitializeCustomElements.
        /// </summary>
        private ChatPanel chatPannel;
        private EmoticonsPanel emoticonsPanel;
        private ItemShopPanel itemShopPanel;
        private GoldShopPanel goldShopPanel;
        private SkillUpgradePanel skillUpgradePanel;
        private ResultPanel resultPanel;
        private MenuPanel menuPanel;
        private HeroInfoPanel heroInfoPanel;
        private HeroOverviewPanel heroOverviewPanel;
        private SkillInfoPanel skillInfoPanel;
        private SkillUpgradeChoosePanel skillUpgradeChoosePanel;
        private BlockInputPanel blockInputPanel;
        private SurrenderConfirmPanel surrenderConfirmPanel;

        #endregion

        /// <summary>
        /// Hero equipment id of the portrait currently shown, or -1 when the player or its
        /// character data is missing; UpdateControl compares it each frame to notice a hero change.
        /// </summary>
        private long currentHeroId;
        private Panel suddenDeathSkullPanel;
        private Panel sudddenDeathSkullInnerPanel;
        private Label pingLabel;
        /// <summary>
        /// Optional label, checked for null each frame, that shows either the revive countdown
        /// message or the consumable-shop hint.
        /// </summary>
        private Label deathLabelExplicit;

        #endregion

        #region Constructors

        protected HudLayout(bool constructFromContent, Hud setHud)
            : base(constructFromContent)
        {
            // Stretching on both axes makes the HUD cover its parent, and scaling follows the
            // height.
            this.Identifier = "HudLayout";
            this.HorizontalAlignment = HorizontalAlignmentType.Stretch;
            this.VerticalAlignment = VerticalAlignmentType.Stretch;
            this.ScaleOrientation = ScaleOrientationType.Height;

            this.infoPanel = new InfoPanel(true);
            this.chatPannel = new ChatPanel(true);
            this.emoticonsPanel = new EmoticonsPanel(true);
            this.itemShopPanel = new ItemShopPanel(true);
            this.goldShopPanel = new GoldShopPanel(true);
            this.skillUpgradePanel = new SkillUpgradePanel(true);
            this.resultPanel = new ResultPanel(true);
            this.menuPanel = new MenuPanel(true);
            // Only the hero info, hero overview and skill info panels receive the Hud passed in.
            this.heroInfoPanel = new HeroInfoPanel(true, setHud);
            this.heroOverviewPanel = new HeroOverviewPanel(true, setHud);
            this.skillInfoPanel = new SkillInfoPanel(true, setHud);
            this.skillUpgradeChoosePanel = new SkillUpgradeChoosePanel(true);
            this.surrenderConfirmPanel = new SurrenderConfirmPanel(true);

            // Built without the content flag, unlike the panels above; InitializeCustomElements
            // adds it directly above this layout.
            this.blockInputPanel = new BlockInputPanel();
        }

        #endregion

        #region Methods

        #region ApplyData

        /// <summary>
        /// Stores the player and resets the portrait and hero id, falling back to the default
        /// portrait material and -1 when the player or its CharacterData is null. It then places
        /// the popups relative to the stats and chat buttons and binds input buttons.
        /// </summary>
        public virtual void Apply(BasePlayer player)
        {
            this.player = player;
            if (player != null)
            {
                this.playerPicturePanel.DefaultMaterial.Name = player.CharacterData == null ? "IngameblockCharfaceTargas" : player.CharacterData.HeroData.TileMaterialName;
                this.currentHeroId = player.CharacterData == null ? -1 : player.CharacterData.HeroEquipmentId;
            }
            else
            {
                this.playerPicturePanel.DefaultMaterial.Name = "IngameblockCharfaceTargas";
                this.currentHeroId = -1;
            }

            // Puts the chat panel at the stats button's left margin, one top margin below its
            // bottom edge; for a top margin of 0.02 and height 0.1 the top is 0.02 + 0.1 + 0.02 =
            // 0.14.
            Margin botMargin = new Margin(this.statsButton.Margin.Left, this.statsButton.Margin.Top + this.statsButton.Size.Height + this.statsButton.Margin.Top, 0, 0);
            // Same vertical offset plus 0.005 (0.145 in the example above), and measured from the
            // right edge, 0.005 inside the chat button's right margin; most popups share this
            // margin.
            Margin chatLabelMargin = new Margin(0, this.statsButton.Margin.Top + this.statsButton.Size.Height + this.statsButton.Margin.Top + 0.005f, this.chatButton.Margin.Right + 0.005f, 0);

            this.chatPannel.Margin = botMargin;
            this.menuPanel.Margin = chatLabelMargin;
            // The menu and surrender panels also receive the player, which may be null.
            this.menuPanel.Apply(player);

            this.surrenderConfirmPanel.Margin = chatLabelMargin;
            this.surrenderConfirmPanel.Apply(player);

            this.emoticonsPanel.Margin = chatLabelMargin;
            this.skillUpgradePanel.Margin = chatLabelMargin;

            this.heroInfoPanel.Margin = chatLabelMargin;
            this.heroOverviewPanel.Margin = chatLabelMargin;
            this.skillInfoPanel.Margin = chatLabelMargin;
            this.skillUpgradeChoosePanel.Margin = chatLabelMargin;

            // Pressing a bound input acts on the HUD button; the menu button is bound to both the
            // MuteEnemyTeam and the Menu input.
            Input.AttachToButton(InputButtons.Shop, this.shopButton);
            Input.AttachToButton(InputButtons.Scoreboard, this.statsButton);
            Input.AttachToButton(InputButtons.Player, this.playerButton);
            Input.AttachToButton(InputButtons.Chat, this.chatButton);
            Input.AttachToButton(InputButtons.MuteEnemyTeam, this.menuButton);
            Input.AttachToButton(InputButtons.Menu, this.menuButton);
        }

        /// <summary>
        /// Zeroes deaths, farm, kills and assists in the level's stat processor for this player. It
        /// returns without change when there is no player, no parent level, or no entry for the
        /// player.
        /// </summary>
        public void ResetPlayerStats()
        {
            if ((this.player == null) || (this.player.ParentLevel == null) || (!this.player.ParentLevel.PlayerStatProcessors.ContainsKey(this.player)))
            {
                return;
            }

            this.player.ParentLevel.PlayerStatProcessors[this.player].Deads = 0;
            this.player.ParentLevel.PlayerStatProcessors[this.player].Farm = 0;
            this.player.ParentLevel.PlayerStatProcessors[this.player].Kills = 0;
            this.player.ParentLevel.PlayerStatProcessors[this.player].Assists = 0;
        }

        #endregion

        #region Control-Methods

        /// <summary>
        /// Per-frame refresh that copies the bound player's state into the HUD controls. It skips
        /// all work while the layout is hidden or no player is bound.
        /// </summary>
        protected override void UpdateControl()
        {
            base.UpdateControl();
            if ((this.Visible == false) || (this.player == null))
            {
                return;
            }

            // The shop icon switches to its highlight material whenever the player can afford an
            // item.
            this.shopButton.DefaultMaterial.Name = this.player.HasAffordableItem() ? "IngameblockShopHighlight" : "IngameblockShopNormal";
            if (this.soulLabel != null)
            {
                this.soulLabel.Text = this.player.Souls.ToString();
            }
            else
            {
                this.shopButton.ButtonLabel.Text = this.player.Souls.ToString();
            }

            // Without a stat entry for the player, the four stat labels keep whatever text they
            // last had.
            if ((this.player.ParentLevel != null) && this.player.ParentLevel.PlayerStatProcessors.ContainsKey(this.player))
            {
                this.killLabel.Text = this.player.ParentLevel.PlayerStatProcessors[this.player].Kills.ToString();
                this.deathLabel.Text = this.player.ParentLevel.PlayerStatProcessors[this.player].Deads.ToString();
                this.assistLabel.Text = this.player.ParentLevel.PlayerStatProcessors[this.player].Assists.ToString();
                this.creepKilledLabel.Text = this.player.ParentLevel.PlayerStatProcessors[this.player].Farm.ToString();
            }

            // When no override scene is set this is null, and the time, team score and gold block
            // below is skipped.
            var gameScene = (GameScene)Program.OverrideScene;
            var rootScene = Program.RootScene;

            if (gameScene != null && rootScene != null)
            {
                if (rootScene.Level != null)
                {
                    // Both game-mode times are truncated to int before the time processor formats
                    // the string and picks its color.
                    this.timeLabel.Text = gameScene.GameTimeProcessor.GetTimeString((int)rootScene.Level.GameMode.MaximumGameTime, (int)rootScene.Level.GameMode.AttackStateNexusTurretTime);
                    this.timeLabel.FontColor = gameScene.GameTimeProcessor.GetTimeColor((int)rootScene.Level.GameMode.MaximumGameTime, (int)rootScene.Level.GameMode.AttackStateNexusTurretTime);
                }
                
                // With the point system enabled the team labels show the scene's team points;
                // otherwise they show summed kills.
                if (rootScene.Level != null && rootScene.Level.GameMode.GameModeSettings.GetStat(GameModeFlagProperties.EnablePointSystem))
                {
                    this.blueTeamKillsLabel.Text = gameScene.TeamPointProcessor.BlueTeamPoints.ToString();
                    this.redTeamKillsLabel.Text = gameScene.TeamPointProcessor.RedTeamPoints.ToString();
                }
                else
                {
                    // Adds up kills per team over every player in the root scene that has a stat
                    // entry. Team0 counts as blue and Team1 as red, and any other team is ignored.
                    // Blue players with 3 and 2 kills give a blue label of 5.
                    int tmpBlueTeamKillsLabel = 0;
                    int tmpRedTeamKillsLabel = 0;
                    if (this.player != null && this.player.ParentLevel != null)
                    {
                        foreach (BasePlayer p in Program.RootScene.Players)
                        {
                            if (p.ParentLevel != null && p.ParentLevel.PlayerStatProcessors.ContainsKey(p))
                            {
                                PlayerStatProcessor stats = p.ParentLevel.PlayerStatProcessors[p];
                                
                                switch (p.Team)
                                {
                                    case UnitTeam.Team0:
                                        tmpBlueTeamKillsLabel += stats.Kills;
                                        break;
                                    case UnitTeam.Team1:
                                        tmpRedTeamKillsLabel += stats.Kills;
                                        break;
                                }
                            }
                        }
                    }
                
                    this.blueTeamKillsLabel.Text = tmpBlueTeamKillsLabel.ToString();
                    this.redTeamKillsLabel.Text = tmpRedTeamKillsLabel.ToString();                    
                }

                var hudInfoPanel = this.infoPanel as InfoPanel;
                if (hudInfoPanel != null)
                {
                    // Gold is only refreshed inside the scene check, so without a game scene the
                    // gold text stays stale.
                    hudInfoPanel.GoldText = this.player.GameGold.ToString();
                }
            }

            // The character button is highlighted while unspent skill points exist, and the
            // portrait turns grey while the player is dead.
            this.playerButton.DefaultMaterial.Name = this.player.SkillPoints > 0 ? "IngameblockCharacterHighlight" : "IngameblockCharacterNormal";
            this.playerPicturePanel.DefaultMaterial.BlendColor = this.player.IsDead ? Color.Grey : Color.White;
            this.playerLevelLabel.Text = this.player.Level.ToString();

            if (this.player.ParentLevel != null)
            {
                // The player's Level indexes the game mode's XP table directly. The bar shows how
                // far Experience has moved from this level's entry toward the next one; with
                // entries 100 and 250 and 175 experience it reads (175 - 100) / (250 - 100) = 0.5.
                var oldLevelXp = this.player.ParentLevel.GameMode.XPTable[this.player.Level];
                // Once Level + 1 reaches the table's last index, the current level's entry is used
                // as the upper bound instead of the next one.
                var newLevelXp = this.player.Level + 1 >= this.player.ParentLevel.GameMode.XPTable.Length - 1 ? this.player.ParentLevel.GameMode.XPTable[this.player.Level] : this.player.ParentLevel.GameMode.XPTable[this.player.Level + 1];
                this.playerExperienceProgressBar.Progress = (float)((double)(this.player.Experience - oldLevelXp) / (double)(newLevelXp - oldLevelXp));
            }

            if (this.player.IsDead)
            {
                // A death during sudden death shows the skull panels instead of a respawn
                // countdown.
                if (this.player.DiedWhileSuddenDeath)
                {
                    this.playerDeathLabel.Visible = false;
                    this.suddenDeathSkullPanel.Visible = true;
                    this.sudddenDeathSkullInnerPanel.Visible = true;
                }
                else
                {
                    this.playerDeathLabel.Visible = true;
                    // Shows whole seconds left, rounding up by adding one and truncating, and
                    // never below zero: 2.3 shows 3, -0.5 shows 0.
                    this.playerDeathLabel.Text = ((int)MathHelper.Max(0, this.player.RemainingRespawnTime + 1)).ToString();
                }
            }
            else
            {
                this.playerDeathLabel.Visible = false;
                // Only the outer skull panel is hidden on revive; its inner skull keeps the
                // visibility it was given.
                this.suddenDeathSkullPanel.Visible = false;
            }

            if (this.deathLabelExplicit != null)
            {
                // While any of these ten popups is open the explicit death label is hidden; the
                // chat panel and skill upgrade choose panel are not checked.
                if (this.goldShopPanel.Visible || this.itemShopPanel.Visible || this.resultPanel.Visible || this.menuPanel.Visible || this.skillInfoPanel.Visible || this.skillUpgradePanel.Visible || this.emoticonsPanel.Visible || this.heroInfoPanel.Visible || this.heroOverviewPanel.Visible || this.surrenderConfirmPanel.Visible)
                {
                    this.deathLabelExplicit.Visible = false;
                }
                else
                {
                    // Outside overtime, or without a scene or level to check it, the label follows
                    // the countdown label's visibility; in overtime it stays hidden.
                    if (gameScene == null || this.player.ParentLevel == null || !gameScene.GameTimeProcessor.IsOvertime((int)this.player.ParentLevel.GameMode.MaximumGameTime))
                    {
                        this.deathLabelExplicit.Visible = this.playerDeathLabel.Visible;
                        this.deathLabelExplicit.Text = Localization.Get("msg_game_revive", ((int)MathHelper.Max(0, this.player.RemainingRespawnTime + 1)).ToString());
                    }
                    else
                    {
                        this.deathLabelExplicit.Visible = false;
                    }

                    // The consumable shop hint overrides the revive text whenever the gold shop is
                    // enabled and no countdown is shown. That includes both a living player and
                    // one who died in sudden death.
                    if (this.player.GoldShopEnabled && !this.playerDeathLabel.Visible)
                    {
                        this.deathLabelExplicit.Visible = true;
                        this.deathLabelExplicit.Text = Localization.Get("msg_game_open_consumable_shop");
                    }
                }
            }

            // The level-up alert shows with at least one skill point, and the count label only
            // with two or more.
            this.levelUpPanel.Visible = this.player.SkillPoints > 0;
            this.skillPointsLabel.Visible = this.player.SkillPoints > 1;

            if (this.player.SkillPoints == 1)
            {
                // The count label text is only rewritten for two or more points; with one point it
                // is hidden anyway.
                this.levelUpPanel.DefaultMaterial.Name = "IngameblockCharacterAlert";
            }
            else if (this.player.SkillPoints > 1)
            {
                this.levelUpPanel.DefaultMaterial.Name = "IngameblockCharacterAlertMore";
                this.skillPointsLabel.Text = this.player.SkillPoints.ToString();
            }

            if (this.levelUpPanel.Visible)
            {
                // Pulses the alert's alpha between 0.5 and 1.0 from the engine clock, since 0.5 +
                // 0.5 times the absolute sine stays in that range.
                this.levelUpPanel.DefaultMaterial.BlendColor = new Color(1.0f, 1.0f, 1.0f, 0.5f + 0.5f * MathHelper.Abs(MathHelper.Sin(Delta.Engine.Time.Milliseconds * 0.25f)));
            }

            // Refreshes the portrait when the hero equipment id changes. Because Apply stores -1
            // when there is no character data, data that arrives later makes this branch update
            // the portrait on the next frame.
            if (this.player.CharacterData != null && this.player.CharacterData.HeroEquipmentId != this.currentHeroId)
            {
                this.playerPicturePanel.DefaultMaterial.Name = this.player.CharacterData.HeroData.TileMaterialName;
                this.currentHeroId = this.player.CharacterData.HeroEquipmentId;
            }

            // The ping label only appears at 500 or more, as the localized "ping" text followed by
            // the value.
            if (SoulcraftArena.Helpers.NetworkHelper.LastPing >= 500)
            {
                this.pingLabel.Visible = true;
                this.pingLabel.Text = Localization.Get("ping") + ": " + SoulcraftArena.Helpers.NetworkHelper.LastPing;
            }
            else
            {
                this.pingLabel.Visible = false;
            }
        }

        /// <summary>
        /// Builds the child tree from the objects created in the constructor. The block-input panel
        /// goes one layer above this layout and the info panel two layers above, both visible. The
        /// popups go under the block-input panel, hidden, with chat on layer 0 and the rest on
        /// layer 1.
        /// </summary>
        public override void InitializeCustomElements()
        {
            this.LoadAndAddElementAsChild(this, this.blockInputPanel, this.blockInputPanel.Identifier, true, this.Layer + 1);
            if (this.infoPanel != null)
            {
                this.LoadAndAddElementAsChild(this, this.infoPanel, this.infoPanel.Identifier, true, this.Layer + 2);
                // The info panel's own references are assigned right after it is loaded and added.
                this.infoPanel.AssignReferences();
                this.infoPanel.InitializeCustomElements();
            }

            this.LoadAndAddElementAsChild(this.blockInputPanel, this.chatPannel, "ChatPanel", false, 0);
            this.LoadAndAddElementAsChild(this.blockInputPanel, this.emoticonsPanel, "EmoticonsPanel", false, 1);
            this.LoadAndAddElementAsChild(this.blockInputPanel, this.itemShopPanel, "ItemShopPanel", false, 1);
            this.LoadAndAddElementAsChild(this.blockInputPanel, this.goldShopPanel, "GoldShopPanel", false, 1);
            this.LoadAndAddElementAsChild(this.blockInputPanel, this.skillUpgradePanel, "SkillUpgradePanel", false, 1);
            this.LoadAndAddElementAsChild(this.blockInputPanel, this.resultPanel, "ResultPanel", false, 1);
            this.LoadAndAddElementAsChild(this.blockInputPanel, this.menuPanel, "MenuPanel", false, 1);
            this.LoadAndAddElementAsChild(this.blockInputPanel, this.surrenderConfirmPanel, "SurrenderConfirmPanel", false, 1);
            this.LoadAndAddElementAsChild(this.blockInputPanel, this.heroInfoPanel, "HeroInfoPanel", false, 1);
            this.LoadAndAddElementAsChild(this.blockInputPanel, this.heroOverviewPanel, "HeroOverviewPanel", false, 1);
            this.LoadAndAddElementAsChild(this.blockInputPanel, this.skillInfoPanel, "SkillInfoPanel", false, 1);
            this.LoadAndAddElementAsChild(this.blockInputPanel, this.skillUpgradeChoosePanel, "SkillUpgradeChoosePanel", false, 1);

            // The base initialization runs only after all children are attached.
            base.InitializeCustomElements();
        }

        /// <summary>
        /// Shortcut that adds the child visible and on layer 0.
        /// </summary>
        protected void LoadAndAddElementAsChild(BaseElement parent, BaseElement child, string identifier)
        {
            this.LoadAndAddElementAsChild(parent, child, identifier, true, 0);
        }

        /// <summary>
        /// Loads the child, then overwrites its identifier, layer and visibility with the given
        /// values. It initializes the child's custom elements before adding it to the parent. A
        /// null parent or child only logs a warning and adds nothing.
        /// </summary>
        protected void LoadAndAddElementAsChild(BaseElement parent, BaseElement child, string identifier, bool visibility, int layer)
        {
            if (parent == null || child == null)
            {
                Log.Warning("Can not add a ui element if it is null.");
                return;
            }

            child.Load();
            child.Identifier = identifier;
            child.Layer = layer;
            child.Visible = visibility;
            child.InitializeCustomElements();

            parent.Add(child);
        }

        /// <summary>
        /// Looks up the HUD controls by name inside the info panel, so a missing name in its
        /// content leaves a null field behind. Several controls are renamed after lookup, for
        /// example StatsButton to GameStatsButton and SettingsButton to MenuButton. The match timer
        /// is the stats button's child named Label.
        /// </summary>
        public override void AssignReferences()
        {
            this.shopButton = this.infoPanel.GetChild<Button>("ShopButton");
            this.shopButton.Identifier = "ShopButton";
            this.itemIconPanel = this.shopButton.GetChild<Panel>("ItemIcon");
            this.itemIconPanel.Identifier = "ShopButtonItemIcon";
            this.itemSoulLabel = this.itemIconPanel.GetChild<Label>("ItemSoulLabel");
            this.itemSoulLabel.Identifier = "ShopButtonItemSoulLabel";
            this.statsButton = this.infoPanel.GetChild<Button>("StatsButton");
            this.statsButton.Identifier = "GameStatsButton";
            this.soulLabel = this.infoPanel.GetChild<Label>("SoulLabel");
            
            this.timeLabel = this.statsButton.GetChild<Label>("Label");
            
            this.killLabel = this.statsButton.GetChild<Label>("KillLabel");
            this.deathLabel = this.statsButton.GetChild<Label>("DeathLabel");
            this.assistLabel = this.statsButton.GetChild<Label>("AssistLabel");
            this.creepKilledLabel = this.statsButton.GetChild<Label>("CreepkillLabel");
            
            this.blueTeamKillsLabel = this.statsButton.GetChild<Label>("BlueTeamLabel");
            this.redTeamKillsLabel = this.statsButton.GetChild<Label>("RedTeamLabel");

            this.playerPanel = this.infoPanel.GetChild<Panel>("HeroPanel");
            this.playerPicturePanel = this.playerPanel.GetChild<Panel>("HeroPicture");
            this.playerButton = this.playerPanel.GetChild<Button>("HeroButton");
            this.playerButton.Identifier = "PlayerButton";
            this.playerLevelLabel = this.playerPanel.GetChild<Label>("Label", true);
            this.playerExperienceProgressBar = this.playerPanel.GetChild<ProgressBar>("LevelProgress", true);
            this.playerDeathLabel = this.playerPanel.GetChild<Label>("DeathPanel");
            // The death, level-up and skill point overlays sit on the hero panel and are set to
            // ignore input.
            this.playerDeathLabel.IgnoreInput = true;
            this.levelUpPanel = this.playerPanel.GetChild<Panel>("LevelUpPannel");
            this.levelUpPanel.IgnoreInput = true;
            this.skillPointsLabel = this.playerPanel.GetChild<Label>("SkillPointsLabel", true);
            this.skillPointsLabel.IgnoreInput = true;

            this.suddenDeathSkullPanel = this.playerPanel.GetChild<Panel>("SuddenDeathPanel");
            this.sudddenDeathSkullInnerPanel = this.suddenDeathSkullPanel.GetChild<Panel>("Skull");

            this.pingLabel = this.infoPanel.GetChild<Label>("PingLabel");
            this.deathLabelExplicit = this.infoPanel.GetChild<Label>("DeathLabelExplicit", true);

            this.chatButton = this.infoPanel.GetChild<Button>("ChatButton");
            this.chatButton.Identifier = "ChatButton";
            this.menuButton = this.infoPanel.GetChild<Button>("SettingsButton");
            this.menuButton.Identifier = "MenuButton";

            // After the base assignment the layout itself stops handling input and ignores it;
            // input goes to the child controls.
            base.AssignReferences();

            this.HandleInput = false;
            this.IgnoreInput = true;
        }

        #endregion

        /// <summary>
        /// Virtual hook that does nothing here; derived layouts may override it.
        /// </summary>
        public virtual void SetSpecialVisibility(bool visible)
        {
        }

        #endregion
    }
}
