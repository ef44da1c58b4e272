/*
 * Drives the end-of-match panel for the local player. When the panel becomes visible and its
 * layout children have been looked up, Refresh fills in the header or leave warning, the game
 * time, the hero info and the button handlers. Each UpdateControl then takes in new contribution
 * data, splits it into base, bonus, community boost and booster XP, and counts these into stacked
 * progress bars one phase at a time, raising the account level when the bar fills. UpdateControl
 * also runs the continue countdown into the next game state. Tick maps gamepad buttons onto the
 * three buttons, and Draw fades in the newest win-streak star.
 */
using System;
using Delta.Engine;
using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Devices;
using Delta.UserInterface;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.UserInterface.LayoutProperties;
using Delta.UserInterface.Materials;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Level;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Medals;
using SoulcraftArena.Multiplayer.Session;
using SoulcraftArena.Player;
using SoulcraftArena.Rewards;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Scenes;

namespace SoulcraftArena.UI.InGame
{
	public class EndGamePanel : IngamePanel
    {
		/// <summary>
		/// Sound played once at the start of each counting phase; GetPreloadData registers it for
		/// preloading.
		/// </summary>
		private const string XPCountingSoundName = "result_XPcountup";

        /// <summary>
        /// Multiplies the tick delta into the per-tick step. At 1, each tick adds about deltaTime
        /// times the phase total, so a phase lasts about one second, with a minimum step of 1.
        /// </summary>
        private const float CountingSpeed = 1;
        /// <summary>
        /// When true, Refresh shows a victory or defeat header; when false, it shows the
        /// leave-penalty warning instead.
        /// </summary>
        public bool ShowVictoryPanel = false;

        /// <summary>
        /// Keeps Refresh from touching child controls until AssignReferences has looked them up.
        /// </summary>
        bool assignedReferences = false;        

        BasePlayer player;

        Panel headPanel;
        Label headLabel;      
        Label baseXpValueLabel, bonusXpValueLabel, boostXpValueLabel;
        Label gametimeLabel;
        Panel heroIconPanel;
        Label heroLabel;
        Panel heroProgressBar;
        ProgressBar heroProgress;
        Label playerLevelLabel;

        

        Label winRewardNumberLabel;
        Label winRewardLabel;
        Label vaultRewardNumberLabel;
        Label vaultRewardLabel;
        Panel vaultRewardGoldIcon;
        Label vaultRewardTopLabel;

        Panel star1Panel;
        Panel star2Panel;
        Panel star3Panel;

        Button statsButton;
        Button exitButton;
        Button continueButton;

        ProgressBar bonusXpProgressBar;
        ProgressBar baseXpProgressBar;
        ProgressBar playerXpProgressBar;
        ProgressBar communityBoostXpProgressBar;
        ProgressBar xpBoosterProgressBar;

        ResultPanel resultPanel;

        /// <summary>
        /// Cached values that UpdateControl compares with the player's current ones, so it only
        /// reacts when something changes. The contribution data is compared by reference.
        /// </summary>
        PlayerContributionData lastContibutionData = null;
        MedalCategory lastMedal = MedalCategory.Bronze;
        byte lastPercentToNexMedal;

        Panel controllerHintPanel;
        Panel exitControlHint;
        Panel statsControlHint;
        Panel continueControlHint;

        bool xpCountingSoundPlayed;
        bool baseXpCountingSoundPlayed;
        bool bonusXpCountingSoundPlayed;
        bool boostXpCountingSoundPlayed;

        /// <summary>
        /// Counts from 0 up to accountXP, which replays the XP the account already had before the
        /// newly counted gains.
        /// </summary>
        int currentPlayerXp;

        /// <summary>
        /// For each XP kind, tmp is the amount still to count, current is the amount already
        /// counted, and the plain field is the total used to size each step. The total is zeroed
        /// once tmp runs out.
        /// </summary>
        int tmpBaseXp;
        int currentBaseXp;
        int baseXp;


        int tmpBonusXp;
        int currentBonusXp;
        int bonusXp;

        int tmpCommunityBoostXp;
        int currentCommunityBoostXp;
        int communityBoostXp;
        /// <summary>
        /// CommunityBoostXP packs two values. The remainder is community boost XP and the quotient
        /// is booster XP; for example, 2000150 gives boost 150 and booster 2.
        /// </summary>
        const int CommunityBoostModulus = 1000000;

        int tmpXpBooster;
        int currentXpBooster;
        int xpBooster;

        /// <summary>
        /// Taken from UserInfo when the panel is built, then advanced locally as the counting
        /// animation levels up.
        /// </summary>
        int accountLevel;
        int accountXP;

        /// <summary>
        /// Set by the continue button. UpdateControl then waits for the countdown to end or for a
        /// confirmed surrender before it changes the game state.
        /// </summary>
        bool continueRequested = false;

        Panel medalProgressBar;
        ProgressBar medalProgress;
        Panel medalPanel;

        /// <summary>
        /// Star panel being faded in and its alpha, which Draw advances each frame.
        /// </summary>
        Panel currentFadingInPanel;
        float currentFadeValue;

        /// <summary>
        /// The setter calls Refresh only when the value actually changes, so showing the panel
        /// repopulates it. Hiding it also calls Refresh, which returns at once.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                if (base.Visible != value)
                {
                    base.Visible = value;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Set from outside. UpdateControl uses 15 minus this value as the seconds left before
        /// exit, and shows this value plus one in the wait text.
        /// </summary>
        public int EndgameElapsedSec { get; set; }

        Panel loadingPanel;
        Label warningLabel;

        /// <summary>
        /// If still null when Refresh runs, it is filled from the own character's data.
        /// </summary>
        public CharacterData characterInGame;

        #region Properties

        public EndGamePanel() : this(false)
        { }
        /// <summary>
        /// Captures the account level and XP at construction, so the counting animation starts from
        /// those values. contentName selects the layout content to load.
        /// </summary>
        public EndGamePanel(bool constructFromContent)
            : base(constructFromContent)
        {
            contentName = "EndStatsNew";
            assignedReferences = false;
            accountLevel = Program.RootScene.UserInfo.AccountLevel;
            accountXP = Program.RootScene.UserInfo.AccountXP;
            lastContibutionData = null;
            lastMedal = MedalCategory.Bronze;
        }

        #endregion
        /// <summary>
        /// Needs Visible and assignedReferences to be true. Header and hero details are only filled
        /// when the player has a parent level; the button wiring runs either way.
        /// </summary>
        void Refresh()
        {
            if (Visible==false||!assignedReferences)
            {
                return;
            }

            player = MultiplayerSystem.Instance.OwnCharacter;

            SoulcraftLevel level = player.ParentLevel;

            if (level!=null)
            {
                headPanel.Visible=false;
                headLabel.Visible=false;
                warningLabel.Visible=false;

                if (ShowVictoryPanel)
                {
                    headPanel.Visible=true;
                    headPanel.Margin=new Margin(0, 0.025f, 0, 0);
                    headLabel.Visible=true;
                    if (level.WinTeam == player.Team)
                    {
                        headPanel.DefaultMaterial.Name="EndVictory2";
                        headLabel.Text=Localization.Get("head_victory").ToUpper();
                    }
                    else
                    {
                        headPanel.DefaultMaterial.Name="EndDefeat2";
                        headLabel.Text=Localization.Get("head_defeat").ToUpper();
                    }
                }
                else
                {
                    Color warningColor = Color.White;
                    // LeaveCount 2 gives yellow and type 2, 3 or more gives red and type 3, and
                    // anything lower stays white with type 1. The type picks the localization key
                    // suffix; for example, LeaveCount 4 shows "(4) " followed by the text for
                    // note3.
                    int type = 1;
                    if (player.LeaveCount == 2)
                    {
                        warningColor=Color.Yellow;
                        type=2;
                    }
                    else if (player.LeaveCount>=3)
                    {
                        warningColor=Color.Red;
                        type=3;
                    }

                    warningLabel.FontColor=warningColor;
                    warningLabel.Visible=true;
                    warningLabel.Text="("+player.LeaveCount+") "+Localization.Get("msg_game_leaving_penalty_note"+type);
                }

                GameScene scene = (GameScene)Program.OverrideScene;

                if (scene!=null)
                {
                    // GameTime is treated as seconds and shown as m:ss; for example, 125 becomes
                    // "2:05".
                    gametimeLabel.Text=(scene.GameTimeProcessor.GameTime/60).ToString()+":"+(scene.GameTimeProcessor.GameTime%60).ToString("00");
                }

                if (characterInGame== null)
                {
                    characterInGame=MultiplayerSystem.Instance.OwnCharacter.CharacterData;
                }

                heroIconPanel.DefaultMaterial.Name=characterInGame.HeroData.TileMaterialName;
                // For an unowned hero, the label shows a fixed purchase prompt and the hero
                // progress stays at 0.
                heroLabel.Text= characterInGame.IsOwned? characterInGame.HeroData.Name+characterInGame.HeroLevelAfterNameIfAbove1 : "Buy hero to level it up";
                heroProgress.Progress= characterInGame.IsOwned?characterInGame.NextHeroLevelPercentage/100f : 0;
            }

            // Handlers are removed before being added again because Refresh runs on every
            // visibility change. Without this, each show would stack another handler and fire the
            // action several times.
            statsButton.RemoveAllEventHandlers();
            statsButton.ActiveMaterial=new Material("StandardGlow");
            statsButton.Released+=OnStatsButtonClicked;

            exitButton.RemoveAllEventHandlers();
            exitButton.ActiveMaterial=new Material("StandardGlow");
            exitButton.Released+=OnExitButtonClicked;

            continueButton.RemoveAllEventHandlers();
            continueButton.ActiveMaterial=new Material("StandardGlow");
            // Continue starts out as the gamepad-selected button.
            continueButton.Active=true;
            continueButton.Released+=OnContinueButtonClicked;
        }

        /// <summary>
        /// Gamepad navigation, active only while visible and the gamepad is the active device. Back
        /// moves the selection exit to stats to continue, and Start moves it back the other way.
        /// Back on continue and Start on exit do nothing.
        /// </summary>
        protected override void Tick()
        {
            base.Tick();

            if (Visible&&Input.ActiveDevice==DeviceType.GamePad)
            {
                if (Input.GamePad.GetState(GamePadButton.Back)==InputState.Pressed)
                {
                    if (exitButton.Active)
                    {
                        exitButton.Active=false;
                        statsButton.Active=true;
                        continueButton.Active=false;
                    }
                    else if (statsButton.Active)
                    {
                        exitButton.Active=false;
                        statsButton.Active=false;
                        continueButton.Active=true;
                    }
                }
                else if (Input.GamePad.GetState(GamePadButton.Start)==InputState.Pressed)
                {
                    if (statsButton.Active)
                    {
                        exitButton.Active=true;
                        statsButton.Active=false;
                        continueButton.Active=false;
                    }
                    else if (continueButton.Active)
                    {
                        exitButton.Active=false; 
                        statsButton.Active=true;
                        continueButton.Active=false;
                    }
                }
                else if (Input.GamePad.GetState(GamePadButton.A)==InputState.Pressing)
                {
					// A triggers the selected button, checked in the order exit, continue, stats.
					// If none qualifies, it falls back to continue.
					if (exitButton.Visible&&exitButton.Enable&&exitButton.Active)
                    {
                        OnExitButtonClicked(exitButton);
                    }
                    else if (continueButton.Visible&&continueButton.Enable&&continueButton.Active)
                    {
                        OnContinueButtonClicked(continueButton);
					} else if (statsButton.Visible&&statsButton.Enable&&statsButton.Active)
					{
						OnStatsButtonClicked(statsButton);
					}
					else {
						OnContinueButtonClicked(continueButton);
					}
                }
				else if (exitButton.Visible && exitButton.Enable && Input.GamePad.GetState(GamePadButton.X) == InputState.Pressing)
				{
					OnExitButtonClicked(exitButton);
				}
				else if (statsButton.Visible && statsButton.Enable && Input.GamePad.GetState(GamePadButton.Y) == InputState.Pressing)
				{
					OnStatsButtonClicked(statsButton);
				}
            }
        }

        protected override void UpdateControl()
        {
            base.UpdateControl();

            // player is only set by Refresh, so nothing updates until the panel has been shown
            // with references assigned.
            if (player==null)
            {
                return;
            }

            // Placeholder numbers until contribution data arrives.
            if (player.LastContributionData==null)
            {
                baseXpValueLabel.Text="0";
                bonusXpValueLabel.Text="0";
                boostXpValueLabel.Text="0 +0";
            }

            if (player.Medal!=lastMedal)
            {
                lastMedal = player.Medal;

                // Iron uses the normal medal material. Any other value leaves the previous
                // material in place.
                switch (lastMedal)
                {
                    case MedalCategory.Iron:
                        medalPanel.DefaultMaterial.Name="SkillMedalNormal";
                        break;
                    case MedalCategory.Bronze:
                        medalPanel.DefaultMaterial.Name="SkillMedalBronze";
                        break;
                    case MedalCategory.Silver:
                        medalPanel.DefaultMaterial.Name="SkillMedalSilver";
                        break;
                    case MedalCategory.Gold:
                        medalPanel.DefaultMaterial.Name="SkillMedalGold";
                        break;
                    case MedalCategory.Platinum:
                        medalPanel.DefaultMaterial.Name="SkillMedalPlatinum";
                        break;
                    case MedalCategory.Diamond:
                        medalPanel.DefaultMaterial.Name="SkillMedalDiamond";
                        break;
                    default:
                        break;
                }
            }

            if (player.PercentToNextMedal != lastPercentToNexMedal)
            {
                lastPercentToNexMedal = player.PercentToNextMedal;

                // The percent runs 0 to 100 and is converted to the 0 to 1 range of the bar.
                medalProgress.Progress = lastPercentToNexMedal / 100f;
            }

            float xpToNextLevel;
            float deltaTime;

            // New contribution data. Amounts counted so far are folded into accountXP so they stay
            // after the counters reset, and currentPlayerXp restarts at 0 so the bar counts up
            // again. The new amounts are then added to the pending and total fields.
            if (player.LastContributionData != lastContibutionData)
            {
                lastContibutionData = player.LastContributionData;
                loadingPanel.Visible=false;

                accountXP += currentBonusXp + currentBaseXp + currentCommunityBoostXp + currentXpBooster;

                currentPlayerXp = 0;
                currentBonusXp = 0;
                currentBaseXp = 0;
                currentCommunityBoostXp = 0;
                currentXpBooster = 0;

                tmpBaseXp += lastContibutionData.PlayerBaseXP;
                baseXp += lastContibutionData.PlayerBaseXP;

                // Bonus is the part of PlayerXP above the base; for example, PlayerXP 120 with
                // base 80 gives 40.
                tmpBonusXp += lastContibutionData.PlayerXP - lastContibutionData.PlayerBaseXP;
                bonusXp += lastContibutionData.PlayerXP - lastContibutionData.PlayerBaseXP;

                var boostXpRaw = lastContibutionData.CommunityBoostXP;
                var boostXpActual = boostXpRaw % CommunityBoostModulus;
                var xpBoosterActual = boostXpRaw / CommunityBoostModulus;

                tmpCommunityBoostXp += boostXpActual;
                communityBoostXp += boostXpActual;

                tmpXpBooster += xpBoosterActual;
                xpBooster += xpBoosterActual;

                baseXpValueLabel.Text=lastContibutionData.PlayerBaseXP.ToString();
                bonusXpValueLabel.Text=(lastContibutionData.PlayerXP- lastContibutionData.PlayerBaseXP).ToString();
                boostXpValueLabel.Text=boostXpActual.ToString()+ " +"+xpBoosterActual.ToString();

                // These flags let the base and bonus phases play the counting sound again for this
                // data.
                xpCountingSoundPlayed=false;
                baseXpCountingSoundPlayed = false;
                bonusXpCountingSoundPlayed = false;

                var noWinStar = "StarWinGrey";
                var winStar = "StarWinGold";

                // All stars are reset to grey first, then made gold up to WinStreak. The highest
                // gold star becomes the fade target starting at alpha 0.
                star1Panel.ActiveMaterial.Name = noWinStar;
                star1Panel.DefaultMaterial.Name = noWinStar;

                star2Panel.ActiveMaterial.Name= noWinStar;
                star2Panel.DefaultMaterial.Name = noWinStar;

                star3Panel.ActiveMaterial.Name = noWinStar;
                star3Panel.DefaultMaterial.Name = noWinStar;

                if (lastContibutionData.WinStreak >= 1)
                {
                    star1Panel.DefaultMaterial.Name = winStar;
                    star1Panel.ActiveMaterial.Name = winStar;
                    currentFadingInPanel = star1Panel;
                    currentFadeValue = 0;
                }

                if (lastContibutionData.WinStreak >= 2)
                {
                    star2Panel.DefaultMaterial.Name = winStar;
                    star2Panel.ActiveMaterial.Name = winStar;
                    currentFadingInPanel = star2Panel;
                    currentFadeValue = 0;
                    vaultRewardLabel.Text = Localization.Get("menu_ingame_winstreak_next");
                }

                // Wins left to a streak of three; for example, WinStreak 1 shows "2".
                vaultRewardLabel.Text = Localization.Get("menu_ingame_winstreak_more", new string[] { (3 - lastContibutionData.WinStreak).ToString() });

                winRewardLabel.Text = Localization.Get("menu_ingame_win_reward");
                // The displayed win reward is MatchGold doubled.
                winRewardNumberLabel.Text = (lastContibutionData.MatchGold * 2).ToString();
                vaultRewardNumberLabel.Text = lastContibutionData.WinStreak + "/3";

                // At a streak of three or more, the count and gold icon are hidden, the
                // congratulation text is shown, and the reward texts turn yellow.
                if (lastContibutionData.WinStreak >= 3)
                {
                    star3Panel.DefaultMaterial.Name = winStar;
                    star3Panel.ActiveMaterial.Name = winStar;
                    currentFadingInPanel = star3Panel;
                    currentFadeValue = 0;

                    vaultRewardNumberLabel.Visible=false;
                    vaultRewardGoldIcon.Visible = false;

                    vaultRewardTopLabel.Visible = true;

                    vaultRewardTopLabel.Text = Localization.Get("menu_ingame_winstreak_congrats");
                    vaultRewardLabel.Text = Localization.Get("menu_ingame_winstreak_unlocked");

                    vaultRewardNumberLabel.FontColor=new Color(1,1,0);
                    vaultRewardTopLabel.FontColor=new Color(1,1,0);
                    vaultRewardLabel.FontColor=new Color(1,1,0);
                    winRewardNumberLabel.FontColor=new Color(1,1,0);
                    winRewardLabel.FontColor=new Color(1,1,0);
                }

                SoulcraftLevel level = player.ParentLevel;
                // On a loss, the fade value starts at 1, so the star appears at full alpha without
                // fading.
                if (level != null && level.WinTeam != player.Team)
                {
                    currentFadeValue = 1;
                }

                player = MultiplayerSystem.Instance.OwnCharacter;
			}

			// Only one phase advances per update, in a fixed order: existing account XP, then
			// base, bonus, community boost and booster. A later phase starts only when every
			// earlier one is done.
			playerLevelLabel.Text=accountLevel.ToString();
        	xpToNextLevel = UnitHelper.GetXpToNextLevel(accountLevel);
			deltaTime = Time.TickDelta*CountingSpeed;
            
			if (currentPlayerXp<accountXP)
			{
                int changeValue;
				// Step is max(1, deltaTime × total), truncated and clamped to what remains. For
				// example, a total of 300 at deltaTime 0.016 gives 4.8, so 4 per tick, and the
				// last step is cut to fit.
				changeValue= (int)Math.Max(1, deltaTime*accountXP);

				changeValue = Math.Min(changeValue, accountXP-currentPlayerXp);

				currentPlayerXp+=changeValue;

                if (!xpCountingSoundPlayed)
                {
                    xpCountingSoundPlayed=true;
                    Sound.Play(XPCountingSoundName);
                }
			}
			else if (tmpBaseXp>0)
			{
                int changeValue;
                changeValue = (int)Math.Max(1, deltaTime*baseXp);

                changeValue=Math.Min(changeValue, tmpBaseXp);

                currentBaseXp+=changeValue;
                tmpBaseXp -= changeValue;

                if (tmpBaseXp <= 0)
                {
                    baseXp = 0;
                }

                // Each phase plays the counting sound once, on its first tick.
                if (!baseXpCountingSoundPlayed)
                {
                    baseXpCountingSoundPlayed = true;
                    Sound.Play(XPCountingSoundName);
                }                  
			}
			else if (tmpBonusXp>0)
			{
				int changeValue;
				changeValue = (int)Math.Max(1, deltaTime*bonusXp);

				changeValue=Math.Min(changeValue, tmpBonusXp);

				currentBonusXp+=changeValue;
				tmpBonusXp -= changeValue;

				if (tmpBonusXp <= 0)
				{
					bonusXp = 0;
				}

				if (!bonusXpCountingSoundPlayed)
				{
					bonusXpCountingSoundPlayed=true;
					Sound.Play(XPCountingSoundName);
				}
			}
			else if (tmpCommunityBoostXp>0)
			{
				int changeValue;
				changeValue = (int)Math.Max(1, deltaTime*communityBoostXp);

				changeValue=Math.Min(changeValue, tmpCommunityBoostXp);

				currentCommunityBoostXp+=changeValue;
				tmpCommunityBoostXp -= changeValue;

				if (tmpCommunityBoostXp <= 0)
				{
					communityBoostXp = 0;
				}

				if (!boostXpCountingSoundPlayed)
				{
					boostXpCountingSoundPlayed = true;
					Sound.Play(XPCountingSoundName);
				}
			}
			else if (tmpXpBooster>0)
			{
				int changeValue;
				changeValue= (int)Math.Max(1, deltaTime*xpBooster);

				changeValue=Math.Min(changeValue, tmpXpBooster);

				currentXpBooster+=changeValue;
				tmpXpBooster -= changeValue;

				if (tmpXpBooster <= 0)
				{
					xpBooster = 0;
				}

				// Shares the flag with the community boost phase, so the sound only plays here
				// when that phase has not already played it.
				if (!boostXpCountingSoundPlayed)
				{
					boostXpCountingSoundPlayed = true;
					Sound.Play(XPCountingSoundName);
				}
			}

			// When the counted sum reaches the level threshold, the level goes up and the counted
			// amounts and accountXP restart at zero. Pending tmp amounts keep counting into the
			// new level.
			int finalPlayerXp = currentPlayerXp + currentBaseXp + currentBonusXp + currentCommunityBoostXp + currentXpBooster;
			if (finalPlayerXp >= xpToNextLevel)
			{
				accountLevel++;
				accountXP=0;

				currentPlayerXp=0;
				currentBonusXp=0;
				currentBaseXp=0;
				currentCommunityBoostXp = 0;
				currentXpBooster = 0;

				xpToNextLevel=UnitHelper.GetXpToNextLevel(accountLevel);
				finalPlayerXp =0;
			}

			UpdateRewards();

			// Circle material chosen from the fill fraction of the current level.
			playerLevelLabel.DefaultMaterial.Name=UIHelper.GetCircleMaterialName(finalPlayerXp/xpToNextLevel);

			// The bars are cumulative, each including all earlier kinds, so they show as stacked
			// segments. The int sums are divided by a float, which gives fractions.
			playerXpProgressBar.Progress=(currentPlayerXp)/xpToNextLevel;
			baseXpProgressBar.Progress=(currentPlayerXp+currentBaseXp)/xpToNextLevel;
			bonusXpProgressBar.Progress=(currentPlayerXp+currentBaseXp+currentBonusXp)/xpToNextLevel;
			communityBoostXpProgressBar.Progress=(currentPlayerXp+currentBaseXp+currentBonusXp+currentCommunityBoostXp)/xpToNextLevel;
			xpBoosterProgressBar.Progress=(currentPlayerXp+currentBaseXp+currentBonusXp+currentCommunityBoostXp+ currentXpBooster) / xpToNextLevel;

			// 15-second window measured from EndgameElapsedSec; for example, 12 elapsed seconds
			// leaves 3.
			int timeTillExit =(int)( 15f - EndgameElapsedSec);

            if (continueRequested)
            {
				headLabel.Text = Localization.Get("endgame_wait", ValueHelper.SecondsToTime(EndgameElapsedSec+1));
            }

            GameScene gameScene = Program.GameScene;

            if (gameScene != null)
            {
				// Once continue is requested, the continue button is disabled and exit is hidden.
				// Exit is also hidden after a confirmed surrender.
				continueButton.Enable=!continueRequested;
				exitButton.Visible=!continueRequested && !gameScene.IsSurrenderConfirmed;

				// Leaves when the countdown runs out or a surrender is confirmed. A surrender goes
				// to Exit, otherwise to End.
				if ((continueRequested && (timeTillExit <= 0)) ||
                    (continueRequested && gameScene.IsSurrenderConfirmed))
                {
                    continueRequested = false;//To prevent successive scene changes

					gameScene.ChangeGameState(gameScene.IsSurrenderConfirmed?GameStateType.Exit:GameStateType.End);
					Visible=false;
                }
            }

			// Key hints appear only for a full gamepad, not a micro gamepad.
			controllerHintPanel.Visible = Input.ActiveDevice == DeviceType.GamePad && !Input.GamePad.IsMicroGamePad;
			exitControlHint.Visible = exitButton.Visible && !Input.GamePad.IsMicroGamePad;
			statsControlHint.Visible = statsButton.Visible && !Input.GamePad.IsMicroGamePad;
			continueControlHint.Visible = continueButton.Visible && !Input.GamePad.IsMicroGamePad;
        }


        /// <summary>
        /// The star's alpha is applied before it rises by RenderDelta, so the fade takes about one
        /// second and stops at 1. After the base draw, if the medal has not changed, a red
        /// 0.005-wide marker is drawn at the previous percent, offset by half its width. With a bar
        /// width of 0.4 and 50 percent, it sits at 0.2 − 0.0025.
        /// </summary>
        public override void Draw()
        {
            if (Visible)
            {
                if (currentFadingInPanel != null)
                {
                    currentFadingInPanel.DefaultMaterial.BlendColor = new Color(currentFadingInPanel.DefaultMaterial.BlendColor, currentFadeValue);
                    currentFadeValue += Time.RenderDelta;
                    if (currentFadeValue > 1)
                    {
                        currentFadeValue = 1;
                    }
                }
            }
            base.Draw();

            if (Visible && player!=null && player.LastMedal == player.Medal)
            {
                Material tempMaterial = new Material("StretchSeparator");
                tempMaterial.BlendColor = Color.Red;
                Rectangle separatorRectangle = new Rectangle(medalProgress.DrawArea.TopLeft + new Point(medalProgress.DrawArea.Width / 100 * player.LastPercentToNextMedal - 0.0025f, 0), new Size(0.005f, medalProgress.DrawArea.Height));
                tempMaterial.Draw(separatorRectangle, separatorRectangle);
            }
        }

        /// <summary>
        /// Shows the loading panel, which UpdateControl hides when the next contribution data
        /// arrives, and clears any pending continue request.
        /// </summary>
        public void Reset()
        {
            loadingPanel.Visible = true;
            continueRequested = false;
        }

        /// <summary>
        /// Looks up RewardGenerator's reward types for the next and the following account level.
        /// </summary>
        private void UpdateRewards()
        {
            RewardTypes currentRewardType=RewardGenerator.GetRewardTypeFor(accountLevel+1);
            RewardTypes nextRewardType= RewardGenerator.GetRewardTypeFor(accountLevel+2);
        }

        /// <summary>
        /// Maps reward types to chest material names; any other type gives an empty name.
        /// </summary>
        private string GetRewardMaterialName(RewardTypes type)
        {
            switch (type)
            {
                case RewardTypes.GoldReward:
                    return "ProgressChestGold";
                case RewardTypes.HeroReward:
                    return "ProgressChestHero";
                case RewardTypes.ItemReward:
                    return "ProgressChestItems";
                case RewardTypes.TitanReward:
                    return "ProgressChestTitan";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Carries counting state over from another EndGamePanel instance so the animation picks up
        /// where it was. Because lastContibutionData is copied, UpdateControl does not add the same
        /// contribution again. Anything that is not an EndGamePanel is ignored.
        /// </summary>
        public override void RestorePanelValues(BaseElement restorablePanel)
        {
            EndGamePanel panel = restorablePanel as EndGamePanel;

            if (panel==null)
            {
                return;
            }

            tmpBaseXp=panel.tmpBaseXp;
            currentBaseXp=panel.currentBaseXp;

            tmpBonusXp=panel.tmpBonusXp;
            currentBonusXp=panel.currentBonusXp;

            currentPlayerXp = panel.currentPlayerXp;

            accountLevel = panel.accountLevel;
            accountXP = panel.accountXP;

            tmpCommunityBoostXp = panel.tmpCommunityBoostXp;
            currentCommunityBoostXp = panel.currentCommunityBoostXp;

            currentXpBooster=panel.currentXpBooster;

            lastContibutionData=panel.lastContibutionData;

            gametimeLabel.Text = panel.gametimeLabel.Text;
        }

        #region Eventhandlers

        /// <summary>
        /// Opens the result panel looked up in AssignReferences; does nothing if none was found.
        /// </summary>
        private void OnStatsButtonClicked(BaseControl sender)
        {
            if (resultPanel != null)
            {
                resultPanel.Visible = true;
            }
        }

        /// <summary>
        /// Requests a surrender. UpdateControl later sees IsSurrenderConfirmed, hides exit and
        /// switches to the Exit state.
        /// </summary>
        private void OnExitButtonClicked(BaseControl sender)
        {
			GameScene scene = Program.GameScene;
			if (scene != null)
			{
				scene.Surrender();
			}
        }

        /// <summary>
        /// Only sets the flag; UpdateControl handles the countdown and the state change.
        /// </summary>
        private void OnContinueButtonClicked(BaseControl sender)
        {
            continueRequested = true;
        }

        #endregion
        /// <summary>
        /// Looks up layout children by identifier and sets the button labels. Buttons that are
        /// ActionButtons get the None action state. assignedReferences is set last, which lets
        /// Refresh run.
        /// </summary>
        public override void AssignReferences()
        {
            base.AssignReferences();

            headPanel=GetChild<Panel>("HeadPanel");
            headLabel=GetChild<Label>("HeadLabel");
            baseXpValueLabel=GetChild<Label>("BaseXpNumber");
            bonusXpValueLabel=GetChild<Label>("BonusXpNumber");
            boostXpValueLabel=GetChild<Label>("BoostXpNumber");
            gametimeLabel=GetChild<Label>("TimeNumber");
            heroIconPanel=GetChild<Panel>("HeroIcon");
            heroLabel=GetChild<Label>("HeroLabel");
            heroProgressBar=GetChild<Panel>("HeroProgressBar");
            heroProgress=GetChild<ProgressBar>("HeroProgress");

            playerLevelLabel=GetChild<Label>("LevelLabel");

            statsButton=GetChild<Button>("MiddleRightButton");
            ActionButton actionButton = statsButton as ActionButton;
            if (actionButton!=null)
            {
                actionButton.ActionState=ActionButtonState.None;
            }
            statsButton.ButtonLabel.Text=Localization.Get("button_game_stats");

            exitButton=GetChild<Button>("LeftButton");
            actionButton = exitButton as ActionButton;
            if (actionButton!=null)
            {
                actionButton.ActionState=ActionButtonState.None;
            }
            exitButton.ButtonLabel.Text=Localization.Get("button_give_up");

            continueButton=GetChild<Button>("RightButton");
            actionButton = continueButton as ActionButton;
            if (actionButton!=null)
            {
                actionButton.ActionState=ActionButtonState.None;
            }
            continueButton.ButtonLabel.Text=Localization.Get("button_continue");

            bonusXpProgressBar=GetChild<ProgressBar>("BonusXPProgress");
            baseXpProgressBar=GetChild<ProgressBar>("BaseXPProgress");
            playerXpProgressBar=GetChild<ProgressBar>("LevelProgress");
            communityBoostXpProgressBar = GetChild<ProgressBar>("BoostXPProgress");

            // The booster bar is not in the layout. It is cloned from the boost bar with its own
            // identifier, layer and colour.
            xpBoosterProgressBar=(ProgressBar)communityBoostXpProgressBar.Clone();
            xpBoosterProgressBar.Identifier="XPBoosterProgress";
            xpBoosterProgressBar.Layer=-1;
            xpBoosterProgressBar.ProgressColor=new Color(0.75f, 0.25f, 0.1f, 1f);

            // Looked up from Root rather than this panel, and may be null.
            resultPanel=Root.GetChild<ResultPanel>("GameSceneResultPanel");

            controllerHintPanel=GetChild<Panel>("ControllerKeysPanel");
            exitControlHint=controllerHintPanel.GetChild<Panel>("ExitKey");
            statsControlHint=controllerHintPanel.GetChild<Panel>("StatsKey");
            continueControlHint=controllerHintPanel.GetChild<Panel>("ContinueKey");

            winRewardNumberLabel = GetChild<Label>("WinRewardNumber");
            winRewardLabel= GetChild<Label>("WinRewardLabel");

            vaultRewardNumberLabel = GetChild<Label>("VaultRewardNumber");
            vaultRewardLabel = GetChild<Label>("VaultRewardLabel");
            vaultRewardGoldIcon = GetChild<Panel>("VaultRewardGoldIcon");

            vaultRewardTopLabel = GetChild<Label>("VaultRewardTopLabel");

            star1Panel = GetChild<Panel>("Star1");
            star2Panel = GetChild<Panel>("Star2");
            star3Panel = GetChild<Panel>("Star3");

            medalPanel=GetChild<Panel>("MedalPanel");
            medalProgressBar=GetChild<Panel>("MedalProgressBar");
            medalProgress=GetChild<ProgressBar>("MedalProgress");

            loadingPanel=GetChild<Panel>("LoadingPanel");
            warningLabel=GetChild<Label>("WarningLabel");

            assignedReferences = true;
        }

        /// <summary>
        /// Adds the counting sound to the preload data so it is loaded before the panel plays it.
        /// </summary>
        public override void GetPreloadData(BasePreloadData data)
        {
            base.GetPreloadData(data);

            data.AddSound(XPCountingSoundName);
        }
    }
}
