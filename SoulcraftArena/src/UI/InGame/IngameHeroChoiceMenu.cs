/*
 * Provides the in-game hero choice screen and the panel base class it builds on.
 * IngameHeroChoiceMenu makes hero tiles from the user's owned characters and from equipment
 * products that match hero data, filters them by hero type, and feeds them into a paged grid card
 * with one radio button per page. Turning it visible runs OnOpen, which uses fields set in
 * AssignReferences and InitializeCustomElements, so both must have run first. Tick refreshes which
 * heroes ready teammates hold, and handles touch and mouse swipes; gamepad commands arrive through
 * IngamePanel.HandleInputCommand. IngamePanel wires the close button on each visibility change,
 * toggles on gamepad Back or B, and keeps input blocked after closing until the buttons are
 * released.
 */
using SoulcraftArena.UI.Cards;
using System;
using System.Collections.Generic;
using System.Linq;
using Delta.Engine;
using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Data;
using Delta.InputSystem.Devices;
using Delta.UserInterface;
using Delta.UserInterface.Base;
using Delta.UserInterface.Commands;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Controls.Groups;
using Delta.UserInterface.I18n;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using SoulcraftArena.Billing.Shop;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Equipment;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Player;
using SoulcraftArena.UI.Filters;
using SoulcraftArena.UI.Scenes;
using SoulcraftArena.UI.Tiles;

namespace SoulcraftArena.UI.InGame
{
    public class IngameHeroChoiceMenu : IngamePanel
    {
		/// <summary>
		/// Smallest horizontal distance, in touch and mouse position units, between press and
		/// release that counts as a swipe; Tick picks the right-hand card when the swipe starts at
		/// an x above 0.5.
		/// </summary>
		protected const float SwipeThreshold = .2f;

		/// <summary>
		/// Time between availability and team refreshes in Tick, compared against the sum of
		/// Time.TickDelta values.
		/// </summary>
		private const float TeamUpdateInterval = 0.1f;

		public Panel LeftPanel;

		public Panel RightPanel;

		private StackPanel contentPanel;

		private TeamCharactersCard teamInfoPanel;

		private GridCard gridCard;

		protected Panel tabControlPanel;

		private RadioGroup radioGroup;

		private List<RadioButton> radioGroupButtons;

		/// <summary>
		/// Template that FillGrid clones for each page button; it is never put in radioGroupButtons
		/// itself.
		/// </summary>
		private RadioButton designedRadionButton;

		protected Panel filterPanel;

		protected Label filterLabel;

		protected Button filterButtonLeft;
		protected Button filterButtonRight;

		/// <summary>
		/// Built in the constructor with a HeroTypeFilter; its active filter decides which tiles
		/// reach the grid and what filterLabel shows.
		/// </summary>
		private FilterControl heroTypesFilter;

		/// <summary>
		/// Shared by the touch and mouse paths in Tick, so a press on one and a release on the
		/// other still ends the same swipe.
		/// </summary>
		bool isSwiping = false;

		Point swipeStart;

		/// <summary>
		/// Replaced as a whole by GenerateHeroTiles on every open and filter change, so
		/// IngameBlocked flags must be set again afterwards.
		/// </summary>
		private IList<HeroTile> heroTiles;

		/// <summary>
		/// Set only when a selectable HeroTile is picked while gridCard exists; a non-hero or
		/// unselectable pick leaves the old value.
		/// </summary>
		private BaseTile selectedTile;

		protected Panel rightFilterButtonControlHint;
		protected Panel leftFilterButtonControlHint;
		protected Panel leftPageSwitchControlHint;
		protected Panel rightPageSwitchControlHint;

		public override bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				// OnOpen runs only on a hidden-to-shown change and before base.Visible is set, so
				// setting true twice rebuilds the tiles only once.
				if (value && !this.Visible)
				{
					this.OnOpen();
				}
				else if (this.Visible && !value)
				{
					this.OnClose();
				}
				base.Visible = value;
			}
		}

		public IngameFullScreenPage OuterPage { get; set; }

		private float elapsedSinceLastTeamUpdate = 0f;

		public IngameHeroChoiceMenu() : this(false)
        {
		}

        public IngameHeroChoiceMenu(bool constructFromContent) : base(constructFromContent)
        {
			this.HorizontalAlignment = Delta.UserInterface.LayoutProperties.HorizontalAlignmentType.Center;
			this.VerticalAlignment = Delta.UserInterface.LayoutProperties.VerticalAlignmentType.Center;
			this.heroTypesFilter = new FilterControl()
			{
				ActiveFilter = new HeroTypeFilter()
			};
		}

		/// <summary>
		/// Order matters: the filter is reset before tiles are built, and UpdateSelectionContent
		/// needs both the fresh heroTiles and their IngameBlocked flags. The grid callbacks are
		/// assigned rather than added, so reopening does not stack handlers.
		/// </summary>
		private void OnOpen()
		{
			if (this.OuterPage != null)
			{
				this.OuterPage.PageHeader = Localization.Get("tab_select_hero");
			}

			this.heroTypesFilter.SelectFilter(0);

            this.filterLabel.Text = this.heroTypesFilter.ActiveFilterName;

			// Shows the player's current character in the team card before any tile is picked.
			teamInfoPanel.UpdateOwnPlayerInfo(MultiplayerSystem.Instance.OwnCharacter.CharacterData);

			this.teamInfoPanel.UpdateCurrentTeams();
			if (this.gridCard != null)
			{
				this.gridCard.SelectedElementChanged = this.OnSelectedTileChanged;
				// Double-clicking a tile confirms through the current GameScene, passing the outer
				// page's confirm button or null when there is no outer page.
				this.gridCard.ElementDoubleClicked = (BaseControl a) =>
				{
					GameScene gs = Program.OverrideScene as GameScene;
					if (gs != null)
					{
						gs.OnConfirmHeroSelection(this.OuterPage != null ? this.OuterPage.ConfirmButton : null);
					}
				};
			}

			this.GenerateHeroTiles();
			this.UpdateIngameHeroAvailability();
			this.UpdateSelectionContent();
		}

		private void OnClose()
		{
		}

		/// <summary>
		/// Owned characters become tiles with ProductId -1 and their own expiry and ownership; each
		/// product whose PurchaseData is a key in the hero data map becomes an unowned tile with no
		/// character. When UserInfo is null only product tiles are made.
		/// </summary>
		private void GenerateHeroTiles()
		{
			this.heroTiles = new List<HeroTile>();
			IEnumerable<Product> heroProducts = Program.RootScene.ProductManager.GetProducts(PurchaseType.Equipment);
			Dictionary<int, HeroData> heroData = Program.RootScene.EquipmentManager.GetAllMap<HeroData>();

			//Construct a map hero id --> product id
			Dictionary<int, int> heroIdByProductId = new Dictionary<int, int>();
			foreach (Product heroProduct in heroProducts)
			{
				if (heroData.ContainsKey(heroProduct.PurchaseData))
				{
					// Dictionary.Add throws if two products resolve to the same hero id.
					heroIdByProductId.Add(heroData[heroProduct.PurchaseData].Id, heroProduct.Id);
				}
			}

            HashSet<int> ownedHeroes = new HashSet<int>();

			if (Program.RootScene.UserInfo != null)
			{
				foreach (CharacterData ownedCharacter in Program.RootScene.UserInfo.OwnedCharacters)
				{
					HeroTile heroTile = Program.RootScene.GetClonedUIInstance<HeroTile>();
                    heroTile.Character = Program.RootScene.UserInfo.GetOwnedCharacter(ownedCharacter.CharacterId);
                    heroTile.HeroData = ownedCharacter.HeroData;
					heroTile.ProductId = -1;
					heroTile.ExpireTime = ownedCharacter.ExpireTime;
					heroTile.IsOwned = ownedCharacter.IsOwned;

					heroTile.UpdateHero();
					this.heroTiles.Add(heroTile);
                    ownedHeroes.Add(ownedCharacter.HeroEquipmentId);
				}
			}

			foreach (Product product in heroProducts)
			{
				//If purchase data is available
				if (heroData.ContainsKey(product.PurchaseData))
				{
					HeroData productHeroData = heroData[product.PurchaseData];
					HeroTile heroTile = Program.RootScene.GetClonedUIInstance<HeroTile>();
					heroTile.HeroData = productHeroData;
					heroTile.Character = null;
					heroTile.ProductId = product.Id;
                    heroTile.IsOwned = false;
					// Shop tiles get the current UTC time as their expiry time.
					heroTile.ExpireTime = DateTime.UtcNow;
					heroTile.UpdateHero();
					this.heroTiles.Add(heroTile);
				}
			}

            // sort hero tiles.
            ((List<HeroTile>)this.heroTiles).Sort();
        }

		/// <summary>
		/// Looks up child controls by identifier. The filter buttons lose all handlers before one
		/// is added, so calling this again leaves a single Released handler on each.
		/// </summary>
		public override void AssignReferences()
		{
			base.AssignReferences();

			this.LeftPanel = this.GetChild<Panel>("InnerLeftPanel");
            this.RightPanel = this.GetChild<Panel>("InnerRightPanel");

            this.filterPanel = this.GetChild<Panel>("FilterPanel");
            this.tabControlPanel = this.GetChild<Panel>("TabPanel");

			this.filterLabel = this.GetChild<Label>("FilterLabel");

			this.radioGroup = this.GetChild<RadioGroup>("RadioGroup");
			this.radioGroup.ActiveChanged += RadioGroupPageChanged;
			this.designedRadionButton = this.GetChild<RadioButton>("RadioButton0");
			this.radioGroupButtons = new List<RadioButton>();

			this.filterButtonLeft = this.GetChild<Button>("LeftFilterButton");
			//Remove all event handlers so we do not get double events
			this.filterButtonLeft.RemoveAllEventHandlers();
			this.filterButtonLeft.Released += this.SelectPreviousFilter;
			this.filterButtonRight = this.GetChild<Button>("RightFilterButton");
			//Remove all event handlers so we do not get double events
			this.filterButtonRight.RemoveAllEventHandlers();
			this.filterButtonRight.Released += this.SelectNextFilter;

			this.filterLabel.Text = this.heroTypesFilter.ActiveFilterName;

			this.leftFilterButtonControlHint = filterPanel.GetChild<Panel>("LeftFilterKey");
			this.rightFilterButtonControlHint = filterPanel.GetChild<Panel>("RightFilterKey");

			this.leftPageSwitchControlHint = tabControlPanel.GetChild<Panel>("LeftPageKey");
			this.rightPageSwitchControlHint = tabControlPanel.GetChild<Panel>("RightPageKey");
		}

		/// <summary>
		/// Loads the content panel and picks the team card by team size: PlayersPerTeam 3 gives the
		/// 2on2 card, 4 or more the 4on4 card. The cast throws InvalidCastException if the game
		/// mode is of another type.
		/// </summary>
		public override void InitializeCustomElements()
		{
			base.InitializeCustomElements();

			this.contentPanel = new StackPanel();
			this.contentPanel.Load("RootScenePanel");
			this.contentPanel.Identifier = "HeroChoiceContentPanel";
			this.contentPanel.InitializeCustomElements();
            
			this.Add(this.contentPanel);

			if (((InfiniteArenaGameMode)Program.RootScene.Level.GameMode).PlayersPerTeam < 4)
			{
				this.teamInfoPanel = Program.RootScene.GetUIInstance<SoulcraftArena.UI.Cards.TeamCharacters2on2Card>();
			}
			else
			{
				this.teamInfoPanel = Program.RootScene.GetUIInstance<SoulcraftArena.UI.Cards.TeamCharacters4on4Card>();
			}

            Panel left = this.GetChild<Panel>("InnerLeftPanel");
            if (left != null)
			{
				left.Add(this.teamInfoPanel);
			}

            Program.RootScene.GetActivePage().ParentPage.activeButtonSelection = null;
			// A cloned grid card is used for this menu, while the team card comes from
			// GetUIInstance.
			this.gridCard = Program.RootScene.GetClonedUIInstance<GridCard>();

            Panel right = this.GetChild<Panel>("InnerRightPanel");
			if (right != null)
			{
				right.Add(this.gridCard);
			}
		}

		/// <summary>
		/// Changes raised while FillGrid adds buttons are ignored, so only real selections open a
		/// page. A button missing from radioGroupButtons gives index -1.
		/// </summary>
		private void RadioGroupPageChanged(BaseControl active, BaseControl wasActive, bool changedOnAdding)
		{
			if (!changedOnAdding)
			{
				this.OpenCardPage(this.radioGroupButtons.IndexOf(active as RadioButton));
			}
		}

		/// <summary>
		/// The grid page is one higher than the index passed in: index 0 calls SetGridPage(1).
		/// </summary>
		protected void OpenCardPage(int pageIndex)
		{
			if (this.gridCard != null)
			{
				this.gridCard.SetGridPage(pageIndex + 1);
			}
		}

		/// <summary>
		/// A locked tile, or one held by a teammate, disables the confirm button and leaves the
		/// team card as it was; any other selectable tile updates the team card with its data and
		/// enables confirm.
		/// </summary>
		private void OnSelectedTileChanged(BaseControl sender)
		{
			HeroTile tile = sender as HeroTile;
			if (tile != null)
			{
				if (tile.Selectable)
				{
					if (this.gridCard != null)
					{
						this.selectedTile = tile;

                         if (tile.IsLocked || tile.IngameBlocked) {
							if(this.OuterPage != null) this.OuterPage.ConfirmButton.Enable = false;
						 }
						else {
							this.teamInfoPanel.UpdateOwnPlayerInfo(GetCurrentlySelectedCharData());
							if(this.OuterPage != null) this.OuterPage.ConfirmButton.Enable = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Also called with a null sender from the right trigger. Tiles are rebuilt before
		/// availability and content, matching the order in OnOpen.
		/// </summary>
		private void SelectNextFilter(BaseControl sender)
		{
			this.heroTypesFilter.SelectNextFilter();
			this.filterLabel.Text = this.heroTypesFilter.ActiveFilterName;

			//Only update hero tiles when a new filter is selected
			this.GenerateHeroTiles();
			this.UpdateIngameHeroAvailability();
			this.UpdateSelectionContent();
		}

		private void SelectPreviousFilter(BaseControl sender)
		{
			this.heroTypesFilter.SelectPreviousFilter();
			this.filterLabel.Text = this.heroTypesFilter.ActiveFilterName;

			//Only update hero tiles when a new filter is selected
			this.GenerateHeroTiles();
			this.UpdateIngameHeroAvailability();
			this.UpdateSelectionContent();
		}

		/// <summary>
		/// Clears the page buttons so FillGrid recreates them for the new page count, then keeps
		/// only HeroTiles that pass the filter.
		/// </summary>
		private void UpdateSelectionContent()
		{
			this.radioGroupButtons.Clear();
			this.radioGroup.RemoveAll();
			IList<HeroTile> visibleTiles = this.heroTypesFilter.ApplyFilter(this.heroTiles);
            List<HeroTile> visibleHeroTiles = new List<HeroTile>();
            HeroTile currentlySelectedTile = null;
			if (visibleTiles.Count > 0)
			{
				foreach (BaseTile item in visibleTiles)
				{
					if (item is HeroTile hero)
					{
                        visibleHeroTiles.Add(hero);
						// Preselects the tile of the player's current character: not locked, same
						// hero type and same character id. Shop tiles have no Character and are
						// never preselected.
						if(!Program.RootScene.CharacterData.IsLocked && hero.HeroData != null && hero.HeroData.HeroType == Program.RootScene.CharacterData.HeroData.HeroType && hero.Character != null && hero.Character.CharacterId == Program.RootScene.CharacterData.CharacterId) {
                            currentlySelectedTile = hero;
						}
					}
				}
			}

			this.FillGrid(false, currentlySelectedTile, (List<BaseElement> tileList) =>
			{
				tileList.AddRange(visibleHeroTiles);
			});
		}

        /// <summary>
        /// An unlocked tile returns its own Character; a locked one returns a new CharacterData
        /// carrying only the hero's equipment id. With nothing selected the result is null.
        /// </summary>
        private CharacterData GetCurrentlySelectedCharData()
		{
			HeroTile hero = selectedTile as HeroTile;
            return hero == null ? null : (!hero.IsLocked ? hero.Character : new CharacterData() { HeroEquipmentId = hero.HeroData.Id });
		}

		/// <summary>
		/// Refreshes availability first, so a hero a teammate took since the last Tick refresh is
		/// refused. Returns false with no selection, a disabled confirm button, a locked or blocked
		/// hero, or no level or game mode; otherwise asks the game mode to re-choose the selected
		/// character id.
		/// </summary>
		public bool SelectNewCharacter()
		{
			if (!(this.selectedTile is HeroTile selectedHero))
			{
				return false;
			} else {
				this.UpdateIngameHeroAvailability();

				if (this.OuterPage.ConfirmButton.Enable == false || selectedHero.IsLocked || selectedHero.IngameBlocked || Program.RootScene.Level == null || Program.RootScene.Level.GameMode == null) 
				{
					return false;
				}

				int refCharId = this.GetCurrentlySelectedCharData().CharacterId;

				Program.RootScene.Level.GameMode.ReChooseCharacter(refCharId);

				return true;
			}
		}

		/// <summary>
		/// Overrides IngamePanel.Tick without calling it, so the Back and B toggle there does not
		/// run for this menu. Does nothing while hidden.
		/// </summary>
		protected override void Tick()
		{
			if (!this.Visible)
			{
				return;
			}

			//Show control hints or not
			bool visible = Input.ActiveDevice == DeviceType.GamePad && !Input.GamePad.IsMicroGamePad;
			this.rightFilterButtonControlHint.Visible = visible;
			this.leftFilterButtonControlHint.Visible = visible;
			this.leftPageSwitchControlHint.Visible = visible;
			this.rightPageSwitchControlHint.Visible = visible;

            // check if ingame hero status has changed.
            this.elapsedSinceLastTeamUpdate += Time.TickDelta;
            // With a 0.1 interval, a teammate's new pick shows as blocked within about a tenth of
            // a second plus one tick.
            if (this.elapsedSinceLastTeamUpdate > TeamUpdateInterval)
            {
                this.UpdateIngameHeroAvailability();
                this.teamInfoPanel.UpdateCurrentTeams();
                this.elapsedSinceLastTeamUpdate = 0f;
            }

            //Check controls for swiping through hero tiles
            if (Input.Touch.ActiveButtons.Count > 0)
			{
				TouchData active = Input.Touch.GetActiveTouch(0);
				if (active != null)
				{
					if (active.InputState == InputState.Pressed)
					{
						if (!this.isSwiping)
						{
							this.isSwiping = true;
							this.swipeStart = active.Position;
						}
					}
					else if (active.InputState == InputState.Released)
					{
						this.isSwiping = false;
						Point swipeDirection = active.Position - this.swipeStart;
						if (swipeDirection.X > IngameHeroChoiceMenu.SwipeThreshold || swipeDirection.X < -IngameHeroChoiceMenu.SwipeThreshold)
						{
							if (this.swipeStart.X > 0.5f)
							{
								this.SwipeRightCard(swipeDirection);
							}
							else
							{
								this.SwipeLeftCard(swipeDirection);
							}
						}
					}
				}
			}

			// Same swipe logic for the first active mouse button.
			if (Input.Mouse.ActiveButtons.Count > 0)
			{
				if (Input.Mouse.ActiveButtons[0].InputState == InputState.Pressed)
				{
					if (!this.isSwiping)
					{
						this.isSwiping = true;
						this.swipeStart = Input.Mouse.Position;
					}
				}
				else if (Input.Mouse.ActiveButtons[0].InputState == InputState.Released)
				{
					this.isSwiping = false;
					Point swipeDirection = Input.Mouse.Position - this.swipeStart;
					if (swipeDirection.X > IngameHeroChoiceMenu.SwipeThreshold || swipeDirection.X < -IngameHeroChoiceMenu.SwipeThreshold)
					{
						if (this.swipeStart.X > 0.5f)
						{
							this.SwipeRightCard(swipeDirection);
						}
						else
						{
							this.SwipeLeftCard(swipeDirection);
						}
					}
				}
			}
		}

		/// <summary>
		/// A leftward swipe (negative x) moves to the next page and a rightward one to the previous
		/// page, both through OpenCardPage's +1 offset.
		/// </summary>
		private void SwipeRightCard(Point direction)
		{
			if (this.gridCard != null)
			{
				if (direction.X < 0f)
				{
					this.OpenCardPage(this.gridCard.ActivePage + 1);
				}
				else
				{
					this.OpenCardPage(this.gridCard.ActivePage - 1);
				}
			}
		}

		private void SwipeLeftCard(Point direction)
		{

		}

		/// <summary>
		/// Fills with no beta tile and no preselected tile.
		/// </summary>
		public void FillGrid(FillDelegate fillDelegate)
		{
			this.FillGrid(false, null, fillDelegate);
		}

		/// <summary>
		/// Only logs a warning when there is no grid card. When the grid has more than one page,
		/// existing buttons are shown again by index and missing ones are cloned from the template:
		/// 3 pages with 1 button shows button 0 and adds RadioButton1 and RadioButton2. With one
		/// page no buttons are made. The radio selection then matches the grid's active page.
		/// </summary>
		public void FillGrid(bool enableBetaTile, BaseElement selectedTile, FillDelegate fillDelegate)
		{
			if (this.gridCard == null)
			{
				Log.Warning("You try to fill a not existing grid card.");
			}
			else
			{
				this.gridCard.Fill(enableBetaTile, selectedTile, fillDelegate);
				if (this.gridCard.PageCount > 1)
				{
					for (int i = 0; i < this.gridCard.PageCount; i++)
					{
						if (this.radioGroupButtons.Count > i)
						{
							this.radioGroupButtons[i].Visible = true;
						}
						else
						{
							RadioButton newRadioButton = this.designedRadionButton.Clone() as RadioButton;
							newRadioButton.Identifier = "RadioButton" + i;
							this.radioGroupButtons.Add(newRadioButton);
							this.radioGroup.Add(newRadioButton);
							this.radioGroup.Visible = true;
						}
					}
				}

				this.radioGroup.SetSelectedElement(this.gridCard.ActivePage);
			}
		}

		/// <summary>
		/// Acts only while the grid card is visible. A nonzero stick position moves the tile
		/// selection and syncs the radio group. With the +1 offset, LeftShoulder (x above 0.5) asks
		/// for page ActivePage-1 and RightShoulder (y above 0.5) for page ActivePage+1.
		/// </summary>
		protected override void TakeGamepadCommand(InputCommand command)
		{
			base.TakeGamepadCommand(command);

			if (this.gridCard != null && this.gridCard.Visible == true)
			{
				if (command.Position != Point.Zero)
				{
					this.gridCard.ChangeSelection(command.Position);
					this.radioGroup.SetSelectedElement(this.gridCard.ActivePage);
				}
				
				if (command.button == GamePadButton.LeftTrigger)
				{
					this.SelectPreviousFilter(null);
				}
				if (command.button == GamePadButton.RightTrigger)
				{
					this.SelectNextFilter(null);
				}
				if (command.button == GamePadButton.LeftShoulder && command.Position.X > 0.5f)
				{
					this.OpenCardPage(this.gridCard.ActivePage - 2);
					this.radioGroup.SetSelectedElement(this.gridCard.ActivePage);
				}
				if (command.button == GamePadButton.RightShoulder && command.Position.Y > 0.5f)
				{
					this.OpenCardPage(this.gridCard.ActivePage);
					this.radioGroup.SetSelectedElement(this.gridCard.ActivePage);
				}
			}
		}

		/// <summary>
		/// Collects hero ids held by ready players on the own team, other than the own character,
		/// and marks matching tiles as blocked. Tiles without HeroData keep their previous flag.
		/// </summary>
		public void UpdateIngameHeroAvailability() {
			HashSet<int> ingameHeroIds = new HashSet<int>();
			foreach (BasePlayer p in Program.RootScene.Players) {
				if(p.CharacterData != null && p.PlayerReady && p != MultiplayerSystem.Instance.OwnCharacter && p.Team == MultiplayerSystem.Instance.OwnCharacter.Team && !ingameHeroIds.Contains(p.CharacterData.HeroData.Id)) {
					ingameHeroIds.Add(p.CharacterData.HeroData.Id);
				}
			}
						
			foreach(HeroTile heroTile in this.heroTiles) {
				if (heroTile.HeroData != null)
				{
					heroTile.IngameBlocked = ingameHeroIds.Contains(heroTile.HeroData.Id);
				}
			}
		}
	}

   /// <summary>
   /// Base for in-game overlay panels: close button wiring, gamepad close keys, input blocking
   /// after closing and rate-limited gamepad commands.
   /// </summary>
   public class IngamePanel : Panel, SoulcraftArena.UI.InGame.UILayout.IRestorePanelValues {

        /// <summary>
        /// After ToggleOpenClose hides the panel, this stays true while the first skill or any A,
        /// B, X or Y gamepad button is pressed or held. Once none are, the flag clears and the
        /// result falls back to Visible.
        /// </summary>
        public bool BlockInput
		{
			get
			{
				// prevent closing the panel, when pressing the normal attack button
				if (Engine.InputHelper.Check(Engine.GameInputAction.FirstSkill) || (Input.ActiveDevice == DeviceType.GamePad && (Input.GamePad.GetState(GamePadButton.B) == InputState.Pressed || Input.GamePad.GetState(GamePadButton.A) == InputState.Pressed || Input.GamePad.GetState(GamePadButton.X) == InputState.Pressed || Input.GamePad.GetState(GamePadButton.Y) == InputState.Pressed || Input.GamePad.GetState(GamePadButton.B) == InputState.Hold || Input.GamePad.GetState(GamePadButton.A) == InputState.Hold || Input.GamePad.GetState(GamePadButton.X) == InputState.Hold || Input.GamePad.GetState(GamePadButton.Y) == InputState.Hold)))
				{
					if (this.pendingInputRelease)
					{
						return true;
					}
				}
				this.pendingInputRelease = false;
				return this.Visible;
			}
		}

        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                // On showing, all close button handlers are removed before OnClose is added, so
                // the button carries exactly one handler each time the panel opens.
                if (!base.Visible && (value) && this.closeButton != null)
                {
                    this.closeButton.RemoveAllEventHandlers();
                    this.closeButton.Released += this.OnClose;
                }

                // On hiding, the close button loses its handlers until the panel is shown again.
                if (base.Visible && !value && this.closeButton != null)
                {
                    this.closeButton.Released -= this.OnClose;
                    this.closeButton.RemoveAllEventHandlers();
                }

                base.Visible = value;
            }
        }

        /// <summary>
        /// Set when ToggleOpenClose hides the panel; cleared by the first BlockInput read with no
        /// blocking button down.
        /// </summary>
        private bool pendingInputRelease;

        private Button closeButton;

        /// <summary>
        /// True by default; when false, B still closes the panel on a micro gamepad.
        /// </summary>
        protected bool closeOnGamepadB;

		public IngamePanel() : this(false)
        {
        }

        public IngamePanel(bool constructFromContent) : base(constructFromContent)
        {
            this.closeOnGamepadB = true;
        }

		/// <summary>
		/// Minimum milliseconds between lastGamepadInput and Time.Milliseconds for a command to
		/// pass: with lastGamepadInput 1000, a command at 1150 is dropped and one at 1200 passes.
		/// </summary>
		private const long GamepadInputRetriggerDelay = 175L;
		private long lastGamepadInput;

        private Panel closeControlHint;

		/// <summary>
		/// Both children are optional. The close button is raised two layers, and the close hint
		/// starts hidden until UpdateControl decides.
		/// </summary>
		public override void AssignReferences()
        {
            base.AssignReferences();

            this.closeButton = this.GetChild<Button>("CloseButton");

			if (this.closeButton != null)
			{
				this.closeButton.Layer += 2;
			}

			// hint for pressing the close Button
			this.closeControlHint = this.GetChild<Panel>("CloseKey");

            if (this.closeControlHint != null)
            {
                closeControlHint.Visible = false;
            }
		}

		protected override void Tick()
		{
			base.Tick();

			// Back always toggles the panel; B toggles it only if closeOnGamepadB is set or the
			// pad is a micro gamepad.
			if (Input.ActiveDevice == DeviceType.GamePad && (Input.GamePad.GetState(GamePadButton.Back) == InputState.Pressed || (Input.GamePad.GetState(GamePadButton.B) == InputState.Pressed && (this.closeOnGamepadB || Input.GamePad.IsMicroGamePad))))
			{
				this.ToggleOpenClose();
			}
		}

		private void OnClose(BaseControl sender)
        {
            this.ToggleOpenClose();
        }

        //Is called to open and close panels, like the skill menu.
        public virtual void ToggleOpenClose()
        {
            this.Visible = !Visible;

            if (!this.Visible)
            {
                this.pendingInputRelease = true;
            }
            else
            {
                Engine.Sound.Play("skillmenuopen");
            }
		}

        protected override void UpdateControl()
        {
            if (this.closeControlHint != null)
            {
                // The close hint uses the same full-gamepad test as the menu's own hints.
                this.closeControlHint.Visible = Input.ActiveDevice == DeviceType.GamePad && !Input.GamePad.IsMicroGamePad;
            }

            base.UpdateControl();
        }

		public virtual void RestorePanelValues(BaseElement restorablePanel) {

		}

        /// <summary>
        /// Only gamepad commands reach TakeGamepadCommand, and only once the retrigger delay has
        /// passed.
        /// </summary>
        public void HandleInputCommand(InputCommand command)
        {
			
			if(command.Device == InputDevice.GamePad && Time.Milliseconds - lastGamepadInput > GamepadInputRetriggerDelay)
			{
				this.TakeGamepadCommand(command);
			}
		}

		protected virtual void TakeGamepadCommand(InputCommand command)
		{
			
		}

    }
}
