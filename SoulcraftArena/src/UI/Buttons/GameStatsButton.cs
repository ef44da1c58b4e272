/*
 * Builds the in-match stats bar as a button that owns seven child labels: match time, the owner's
 * kills, deaths, assists and farm, and two team figures. HandleDirtyFlag places and sizes the
 * labels as fractions of the button's current size. Tick fills them in. Player figures come from
 * the owner's entry in its level's PlayerStatProcessors. Time and team figures come from the game
 * scene's processors, and only while the override scene is a GameScene. ResetPlayerStats writes
 * zeros into that same entry, and the labels show the zeros on a later tick.
 */
using Delta.UserInterface.Controls;
using Delta.UserInterface.Materials;
using Delta.UserInterface.Base;
using Delta.Utilities.Datatypes;
using Delta.UserInterface.LayoutProperties;

using SoulcraftArena.UI.Scenes;

using SoulcraftArena.Entities.Units.Player;
using Delta.Engine;

namespace SoulcraftArena.UI.Buttons
{
    /// <summary>
    /// In-match stats button showing time, the owner's kills, deaths, assists and farm, and the two
    /// team scores.
    /// </summary>
    public class GameStatsButton : BaseButton
	{
		/// <summary>
		/// Every label is created once in the constructor, positioned in HandleDirtyFlag and given
		/// its text in Tick.
		/// </summary>
		private readonly Label timeLabel;
		private readonly Label championKillsLabel;
		private readonly Label deadsLabel;
		private readonly Label assistsLabel;
		private readonly Label farmLabel;
		private readonly Label blueTeamKillsLabel, redTeamKillsLabel;

		public override float Transparency
		{
			get
			{
				return base.Transparency;
			}
			set
			{
				if (base.Transparency != value)
				{
					base.Transparency = value;
					// The condition holds for any positive transparency, so any nonzero change
					// switches the button to Active.
					if (1f - base.Transparency < 1f)
					{
						base.ControlState = ControlState.Active;
					}
				}
			}
		}

		/// <summary>
		/// The player whose stat entry is read in Tick and zeroed in ResetPlayerStats. Tick checks
		/// it for null before use.
		/// </summary>
		private readonly BasePlayer caster;

		public GameStatsButton(BasePlayer	setCaster)
		{
			// The button's own label is emptied, so only the child labels show text.
			base.ButtonLabel.Text = "";
			base.DefaultMaterial.Name = "IngameblockStatisticsNormal";
			base.PressedMaterial.Name = "IngameblockStatisticsPressed";
			base.HoveredMaterial.Name = "IngameblockStatisticsMouseover";
            // Input stays on for the button itself, while every child label sets HandleInput to
            // false.
            base.HandleInput = true;

			this.caster = setCaster;

			// "0:00" stays in place until the first Tick that runs under a GameScene with a loaded
			// level. All three materials are null, so the label has no material of its own.
			this.timeLabel = new Label
			{
                Identifier = "TimeLabel",
				HandleInput = false,
				Dynamic = true,
				Text = "0:00",
				FontColor = new Color(0.2f, 1f, 0.498f),
                DefaultMaterial = null,
                ActiveMaterial = null,
                DisabledMaterial = null
			};

			// Each label is added as a child right after it is built, before any layout has run.
			this.Add(this.timeLabel);

			this.championKillsLabel = new Label
            {
                Identifier = "ChampionKillsLabel",
				HandleInput = false,
				Dynamic = true,
				Text = "0",
				FontColor = Color.White,
				TextHorizontalAlignment = HorizontalAlignmentType.Left,
                DefaultMaterial = null,
                ActiveMaterial = null,
                DisabledMaterial = null
			};

			this.Add(this.championKillsLabel);

			this.deadsLabel = new Label
            {
                Identifier = "DeadsLabel",
				HandleInput = false,
				Dynamic = true,
				Text = "0",
				FontColor = Color.White,
				TextHorizontalAlignment = HorizontalAlignmentType.Left,
                DefaultMaterial = null,
                ActiveMaterial = null,
                DisabledMaterial = null
			};

			this.Add(this.deadsLabel);

			this.assistsLabel = new Label
            {
                Identifier = "AssistsLabel",
				HandleInput = false,
				Dynamic = true,
				Text = "0",
				FontColor = Color.White,
				TextHorizontalAlignment = HorizontalAlignmentType.Left,
                DefaultMaterial = null,
                ActiveMaterial = null,
                DisabledMaterial = null
			};

			this.Add(this.assistsLabel);
			this.farmLabel = new Label
            {
                Identifier = "FarmLabel",
				HandleInput = false,
				Dynamic = true,
				Text = "0",
				FontColor = Color.White,
				TextHorizontalAlignment = HorizontalAlignmentType.Left,
                DefaultMaterial = null,
                ActiveMaterial = null,
                DisabledMaterial = null
			};

			this.Add(this.farmLabel);
			

			this.blueTeamKillsLabel = new Label
			{
                Identifier = "BlueTeamKillsLabel",
				HandleInput = false,
				Dynamic = true,
				Text = "0",
				FontColor = new Color(0.298f, 0.298f, 1f),
				TextHorizontalAlignment = HorizontalAlignmentType.Right,
                DefaultMaterial = null,
                ActiveMaterial = null,
                DisabledMaterial = null
			};

			this.Add(this.blueTeamKillsLabel);

			this.redTeamKillsLabel = new Label
            {
                Identifier = "RedTeamKillsLabel",
				HandleInput = false,
				Dynamic = true,
				Text = "0",
				FontColor = new Color(1f, 0.498f, 0.486f),
				TextHorizontalAlignment = HorizontalAlignmentType.Left,
                DefaultMaterial = null,
                ActiveMaterial = null,
                DisabledMaterial = null
			};

			this.Add(this.redTeamKillsLabel);
		}
        
        /// <summary>
        /// Does nothing when the player is not in a level or has no stat entry there.
        /// </summary>
        public void ResetPlayerStats()
        {
            // Both checks are needed. Without the guard, a player outside a level, or one with no
            // entry, would fail at the indexer.
            if (this.caster.ParentLevel == null || !this.caster.ParentLevel.PlayerStatProcessors.ContainsKey(this.caster))
            {
                return;
            }
        
            // Each line repeats the lookup by caster and sets one counter. The four writes are
            // independent, so their order does not matter.
            this.caster.ParentLevel.PlayerStatProcessors[this.caster].Deads = 0;
            this.caster.ParentLevel.PlayerStatProcessors[this.caster].Farm = 0;
            this.caster.ParentLevel.PlayerStatProcessors[this.caster].Kills = 0;
            this.caster.ParentLevel.PlayerStatProcessors[this.caster].Assists = 0;
        }
        
		protected override void HandleDirtyFlag()
		{
			// Base handling runs first, and then every label is sized from base.Size.
			base.HandleDirtyFlag();
			// Every label position is a fraction of the button size. For example, on a 450 px wide
			// button the kills label starts at 0.233 × 450 ≈ 105 px and is 0.111 × 450 ≈ 50 px
			// wide.
			this.timeLabel.Margin = new Margin(0.022f * base.Size.Width, 0f, 0f, 0f);
			// Each label is half the button's height and is centred vertically.
			this.timeLabel.Size = new Size(0.178f * base.Size.Width, 0.5f * base.Size.Height);
			this.timeLabel.VerticalAlignment = VerticalAlignmentType.Centered;

			this.championKillsLabel.Margin = new Margin(0.233f * base.Size.Width, 0f, 0f, 0f);
			this.championKillsLabel.Size = new Size(0.111f * base.Size.Width, 0.5f * base.Size.Height);
			this.championKillsLabel.VerticalAlignment = VerticalAlignmentType.Centered;
            // Unlike Margin, TextMargin is not multiplied by the button width, so its 0.004 stays
            // the same at any size.
            this.championKillsLabel.TextMargin = new Margin(0.004f, 0, 0, 0);
            
			this.deadsLabel.Margin = new Margin(0.378f * base.Size.Width, 0f, 0f, 0f);
			this.deadsLabel.Size = new Size(0.111f * base.Size.Width, 0.5f * base.Size.Height);
			this.deadsLabel.VerticalAlignment = VerticalAlignmentType.Centered;
            this.deadsLabel.TextMargin = new Margin(0.004f, 0, 0, 0);
            
			this.assistsLabel.Margin = new Margin(0.52f * base.Size.Width, 0f, 0f, 0f);
			this.assistsLabel.Size = new Size(0.111f * base.Size.Width, 0.5f * base.Size.Height);
			this.assistsLabel.VerticalAlignment = VerticalAlignmentType.Centered;
            this.assistsLabel.TextMargin = new Margin(0.004f, 0, 0, 0);

			this.farmLabel.Margin = new Margin(0.667f * base.Size.Width, 0f, 0f, 0f);
			this.farmLabel.Size = new Size(0.111f * base.Size.Width, 0.5f * base.Size.Height);
			this.farmLabel.VerticalAlignment = VerticalAlignmentType.Centered;
            this.farmLabel.TextMargin = new Margin(0.004f, 0, 0, 0);
            
			// The blue score (0.733–0.844) sits right-aligned and the red score (0.884–0.995)
			// left-aligned, so the two numbers face each other.
			this.blueTeamKillsLabel.Margin = new Margin(0.733f * base.Size.Width, 0f, 0f, 0f);
			this.blueTeamKillsLabel.Size = new Size(0.111f * base.Size.Width, 0.5f * base.Size.Height);
			this.blueTeamKillsLabel.VerticalAlignment = VerticalAlignmentType.Centered;
			// Both team labels get the same left and right text margin, so the right-aligned blue
			// number and the left-aligned red number keep equal inset from their edges.
			this.blueTeamKillsLabel.TextMargin = new Margin(0.004f, 0.00f, 0.004f, 0);

			this.redTeamKillsLabel.Margin = new Margin(0.884f * base.Size.Width, 0f, 0f, 0f);
			this.redTeamKillsLabel.Size = new Size(0.111f * base.Size.Width, 0.5f * base.Size.Height);
			this.redTeamKillsLabel.VerticalAlignment = VerticalAlignmentType.Centered;
			this.redTeamKillsLabel.TextMargin = new Margin(0.004f, 0.00f, 0.004f, 0);
		}

		/// <summary>
		/// Player stats refresh every tick. The time is shown only while the override scene is a
		/// game scene.
		/// </summary>
		protected override void Tick()
		{
            base.Tick();

            // The local copy is only used for the null check; the body reads this.caster directly.
            BasePlayer caster = this.caster;
            // If the caster is null, has no level, or has no entry, the four player labels keep
            // their last text, which starts as "0".
            if (caster != null && caster.ParentLevel != null && caster.ParentLevel.PlayerStatProcessors.ContainsKey(this.caster))
			{
				this.championKillsLabel.Text = this.caster.ParentLevel.PlayerStatProcessors[this.caster].Kills.ToString();
				this.deadsLabel.Text = this.caster.ParentLevel.PlayerStatProcessors[this.caster].Deads.ToString();
                this.assistsLabel.Text = this.caster.ParentLevel.PlayerStatProcessors[this.caster].Assists.ToString();
                this.farmLabel.Text = this.caster.ParentLevel.PlayerStatProcessors[this.caster].Farm.ToString();
			}

			// Any override scene that is not a game scene yields null and the time display is skipped.
			GameScene gameScene = Program.OverrideScene as GameScene;
			if (gameScene != null)
			{
				// Without a loaded level, the time label keeps its previous text and colour.
				if (Program.RootScene.Level != null)
				{
					// The same two game-mode values, each cast to int, go to both GetTimeString
					// and GetTimeColor, so the text and its colour come from the same inputs. Any
					// fractional part is dropped; for example, 1800.9 becomes 1800.
					this.timeLabel.Text = gameScene.GameTimeProcessor.GetTimeString((int)Program.RootScene.Level.GameMode.MaximumGameTime, (int)Program.RootScene.Level.GameMode.AttackStateNexusTurretTime);
					this.timeLabel.FontColor = gameScene.GameTimeProcessor.GetTimeColor((int)Program.RootScene.Level.GameMode.MaximumGameTime, (int)Program.RootScene.Level.GameMode.AttackStateNexusTurretTime);
				}

                // With the point system on, the team points are shown every tick. Otherwise, once
                // per second, the labels show how many players are on each team.
                if (Program.RootScene.Level != null && Program.RootScene.Level.GameMode.GameModeSettings.GetStat(SoulcraftArena.Level.GameModes.GameModeFlagProperties.EnablePointSystem))
				{
					this.blueTeamKillsLabel.Text = gameScene.TeamPointProcessor.BlueTeamPoints.ToString();
					this.redTeamKillsLabel.Text = gameScene.TeamPointProcessor.RedTeamPoints.ToString();
				}
                else if (Time.EverySecond)
				{
					// These count players, not kills. For example, three Team0 players, two Team1
					// players and one on any other team give "3" and "2"; the third player is
					// ignored.
					int blueTeamKills = 0;
					int redTeamKills = 0;
					foreach (BasePlayer p in Program.RootScene.Players)
					{
						if (p.Team == Entities.Units.UnitTeam.Team0)
						{
							blueTeamKills += 1;
						}
						else if (p.Team == Entities.Units.UnitTeam.Team1)
						{
							redTeamKills += 1;
						}
					}
					this.blueTeamKillsLabel.Text = blueTeamKills.ToString();
					this.redTeamKillsLabel.Text = redTeamKills.ToString();
				}
            }
		}
	}
}
