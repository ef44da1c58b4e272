/*
 * Runs the hero customize page, which has two views sharing one grid card. In the normal view the
 * left character card's selection decides what the right panel shows: hero details with skill
 * cards, an item detail card, or a titan model. In the upgrade view a description card replaces
 * the character card and the grid holds upgrade tiles, either the hero stat tiles or the single XP
 * booster tile. The three button bar slots are relabeled whenever the selection or view changes,
 * and HandleButtonClick acts on which slot was pressed, the stored tile and the view. Purchases
 * and reorders go to the network client under a wait lock, and the user info change event,
 * subscribed in Open and removed in Close, then refreshes the page or switches away. Other pages
 * can set the static request flags before this page opens to make Open jump straight into a view.
 */
using System;
using System.Collections.Generic;
using Delta;
using Delta.Graphics.Components;
using Delta.Utilities.Datatypes;
using Delta.UserInterface;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.UserInterface.Base;
using Delta.UserInterface.LayoutProperties;
using Delta.Engine;
using Delta.InputSystem;
using Delta.Utilities.Helpers.Preloading;
using Delta.Utilities.Tracker;
using SoulcraftArena.I18n;
using SoulcraftArena.Player;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Tiles;
using SoulcraftArena.UI.Cards;
using GamePadButton = Delta.InputSystem.Buttons.GamePadButton;
using SoulcraftArena.UI.Scenes.Popups.Menu;
using Delta.UserInterface.Commands;
using Delta.Utilities.Helpers;
using Delta.Platforms.MonoDroid;
using Delta.Utilities;
using Point = Delta.Utilities.Datatypes.Point;
using SoulcraftArena.Billing;
using SoulcraftArena.Billing.Shop;
using SoulcraftArena.Engine;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    /// <summary>
    /// Also implements ISettingDetails, returning a fixed material name and fixed localization
    /// identifiers for the XP booster detail view.
    /// </summary>
    [UICache]
    public class HeroesCustomizePage : BaseMainPage, ISettingDetails
    {
        /// <summary>
        /// Added to the preload data in GetPreloadData and played from Tick, so the sound is loaded
        /// before its first use.
        /// </summary>
        private const string SelectionSoundName = "skillmenuopen";

        public string BigDetailMaterialName
        {
            get { return "ProgressChestOpen"; }
        }

        public string DetailHeaderLocaIdentifier
        {
            get { return "xp_booster_title"; }
        }

        public string DetailDescriptionLocaIdentifier
        {
            get { return "xp_booster_desc"; }
        }

        /// <summary>
        /// Used only when the current hero is not owned: it selects the product whose prices label
        /// the buy buttons and the product sent with a gold purchase. At zero or below no buy
        /// buttons are set up.
        /// </summary>
        public int ProductId { get; set; }

        /// <summary>
        /// Set just before switching to the titans or items page. UpdatePageContent selects it
        /// again in the character card and then clears it. Open clears it before its own
        /// UpdatePageContent call.
        /// </summary>
        public Panel CurrentlySelectedTile;

        private ModelViewCard modelViewCard;
        private ItemDetailsCard itemDetailCard;
        private MenuCharacterCard characterOverviewCard;
        private HeroDetailsCard heroDetailCard;
        /// <summary>
        /// The last tile passed to OnCharacterCardSelectionChanged. The button click handling
        /// branches on its runtime type.
        /// </summary>
        private BaseElement selectedTile;
        /// <summary>
        /// Set on every selection change and cleared in Tick, so the sound plays at most once per
        /// tick however many changes happen in between.
        /// </summary>
        private bool playCharacterSelectionChangedSound;
        /// <summary>
        /// True between ActivateReorderState and the cancel or server update that ends it. While it
        /// is set, an item tile's buttons become move, cancel and save.
        /// </summary>
        private bool isInReorderState;

        /// <summary>
        /// The description card is shown in place of the character card while the upgrade view is
        /// open. Its Visible flag is how the rest of the class tells the two views apart.
        /// </summary>
        private BetaDetailsCard upgradeDescriptionCard;
        /// <summary>
        /// The upgrade tiles below are created inside FillGrid callbacks on the first visit to the
        /// matching view. They stay null until then, which is why every later use is null-checked.
        /// </summary>
        private DamageUpgradeTile damageCard;
        private HealthUpgradeTile healthCard;
        private SpeedUpgradeTile speedCard;
        private DeathCooldownUpgradeTile deathCooldownCard;
        private TitanCooldownUpgradeTile titanCooldownCard;
        private XPBoosterUpgradeTile xpCard;
        
        /// <summary>
        /// Static requests read by Open. The switch methods clear them, so each request acts on one
        /// opening only.
        /// </summary>
        public static bool goToXpBoosterPage = false;
        public static bool goToUpgradePage = false;
        /// <summary>
        /// Within the upgrade view, picks the XP booster tile and booster pricing instead of the
        /// hero stat tiles.
        /// </summary>
        private bool inXpBoosterMode;

        /// <summary>
        /// The old label instances are kept only so ShowUpgradeLevelLabels can remove them before
        /// adding new ones.
        /// </summary>
        private BaseElement damageUpgradeLabel;
        private BaseElement healthUpgradeLabel;
        private BaseElement speedUpgradeLabel;
        /// <summary>
        /// Set when an item upgrade purchase is sent. OnUserInfoUpdated reads it to reopen this
        /// page rather than the heroes page, then resets it.
        /// </summary>
        private bool boughtItemUpgrade;

        public HeroesCustomizePage() : this(false)
        {
        }

        /// <summary>
        /// Only configures page chrome and the camera. The cards themselves are built later in
        /// InitializeCustomElements.
        /// </summary>
        public HeroesCustomizePage(bool constructFromContent)
            : base(constructFromContent)
        {
            MenuVisbilityFlags = TopMenuFlags.CurrencyFrame | TopMenuFlags.Settings | TopMenuFlags.HelpButton2 | TopMenuFlags.Heroes | TopMenuFlags.Backpack;
            ButtonVisibilityFlags = ButtonFlags.Left | ButtonFlags.LeftMiddle | ButtonFlags.Right;
            ShowFilterControl = false;
            ShowTitanModel = true;
            ShowTabControl = true;

            // Fixed camera pose used for the 3D model shown behind the page.
            CameraPosition = new Vector(10.55f, 1.42f, 0.17f);
            CameraTarget = new Vector(-1.91f, -2.71f, 1.0f);
            PreviousPage = typeof(HeroesPage);

            CurrentlySelectedTile = null;

            // False in the normal view. The upgrade view sets it true so the left stick moves
            // through the upgrade tile grid.
            gamePadLeftStickControlsGridCard = false;
        }

        /// <summary>
        /// Builds every card once from cloned UI instances. The right panel holds the item detail,
        /// model view and grid cards, and the left panel holds the character and description cards,
        /// so later code switches views only by toggling their Visible flags.
        /// </summary>
        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();

            itemDetailCard = Program.RootScene.GetClonedUIInstance<ItemDetailsCard>();
            itemDetailCard.Visible = false;
            RightPanel.Add(itemDetailCard);

            modelViewCard = Program.RootScene.GetClonedUIInstance<ModelViewCard>();
            modelViewCard.Visible = false;
            RightPanel.Add(modelViewCard);

            // A 1 by 1 grid shows one tile per page, so the hero details and each skill card get a
            // page of their own.
            gridCard = Program.RootScene.GetClonedUIInstance<GridCard>();
            gridCard.RowCount = 1;
            gridCard.ColumnCount = 1;
            RightPanel.Add(gridCard);

            heroDetailCard = Program.RootScene.GetClonedUIInstance<HeroDetailsCard>();
            // The grid takes the hero detail card's background material, and the card's own
            // material is cleared, so the background is drawn by the grid rather than by the card
            // placed inside it.
            gridCard.DefaultMaterial.Name = heroDetailCard.DefaultMaterial.Name;
            heroDetailCard.DefaultMaterial = null;

            RightPanel.Visible = true;

            characterOverviewCard = Program.RootScene.GetClonedUIInstance<MenuCharacterCard>();
            characterOverviewCard.ShowMenuControls = true;
            // Every selection in the character card runs OnCharacterCardSelectionChanged, which
            // rebuilds the right panel and the buttons.
            characterOverviewCard.OnSelectionChanged = OnCharacterCardSelectionChanged;
            LeftPanel.Add(characterOverviewCard);

            upgradeDescriptionCard = Program.RootScene.GetClonedUIInstance<BetaDetailsCard>();
            upgradeDescriptionCard.Visible = false;
            LeftPanel.Add(upgradeDescriptionCard);
        }

        public override void Open()
        {
            base.Open();

            CurrentlySelectedTile = null;
            isInReorderState = false;
            // The header is set only when there is a parent page with a button bar, so opening
            // without one does not fail here.
            if (ParentPage != null && ParentPage.ButtonBar != null)
            {
                ParentPage.PageHeader = Localization.Get("page_title_customize");
            }
            UpdatePageContent();

            if (Program.RootScene.UserInfo != null)
            {
                // Close removes this subscription. Without that pairing the handler would keep
                // running after the page closed, or run more than once after a reopen.
                Program.RootScene.UserInfo.UserInfoChangedEvent += OnUserInfoUpdated;                                                                     
            }
            LinkCharacterViewDoubleClick();

            // If both requests are set, the XP booster view wins. Each branch returns, so the
            // check on the upgrade card below is skipped.
            if (goToXpBoosterPage)
            {
                SwitchToXpBoosterPage();
                return;
            }

            if (goToUpgradePage)
            {
                SwitchToUpgradePage();
                return;
            }

            // The upgrade card can still be visible from the last time the page was open. With no
            // request pending, the page goes back to the normal view.
            if (upgradeDescriptionCard.Visible)
            {
                BackToCustomizePage();
            }
        }

        /// <summary>
        /// Enters the upgrade view in XP booster mode. The flags are set before
        /// UpdateUpgradeButtonsAndText because that method reads inXpBoosterMode and the card
        /// visibility to choose its texts, tiles and buttons.
        /// </summary>
        public void SwitchToXpBoosterPage()
        {
            ParentPage.UpdateControlVisbility();
            inXpBoosterMode = true;
            goToXpBoosterPage = false;
            gamePadLeftStickControlsGridCard = true;
            ParentPage.PageHeader = Localization.Get("xp_booster_title");
            upgradeDescriptionCard.Visible = true;
            characterOverviewCard.Visible = false;
            UpdateUpgradeButtonsAndText();
        }

        public void SwitchToUpgradePage()
        {
            ParentPage.UpdateControlVisbility();
            inXpBoosterMode = false;
            goToUpgradePage = false;
            gamePadLeftStickControlsGridCard = true;
            // The header for this view is picked by comparing Setup.Language with "German" instead
            // of using a localization key.
            ParentPage.PageHeader = Setup.Language == "German" ? "Held aufwerten" : "Upgrade Hero";
            upgradeDescriptionCard.Visible = true;
            characterOverviewCard.Visible = false;
            UpdateUpgradeButtonsAndText();
        }

        /// <summary>
        /// Leaves the upgrade view. It relabels the buttons and then replays the stored tile
        /// through OnCharacterCardSelectionChanged to rebuild the right panel. Example: with 3
        /// upgrades possible the slot reads the upgrade text plus " (3)", and with 0 there is no
        /// suffix.
        /// </summary>
        private void BackToCustomizePage()
        {
            inXpBoosterMode = false;
            goToXpBoosterPage = false;
            goToUpgradePage = false;
            
            upgradeDescriptionCard.Visible = false;
            characterOverviewCard.Visible = true;
            var upgradesAvailable = Program.RootScene.CharacterData.HeroUpgradesPossible;
            SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_upgrade") + (upgradesAvailable > 0 ? " (" + upgradesAvailable + ")" : ""), true, true, ActionButtonState.None);

            SetupButton(ParentPage.ButtonBar[1], Localization.Get("button_skins"), true, true, ActionButtonState.None);
            // On Android TV slot 0 is not labeled here.
            if (!MonoDroidActivity.isAndroidTV)
            {
                SetupButton(ParentPage.ButtonBar[0], Localization.Get("button_tutorial"), Settings.SupportsWebView, true, ActionButtonState.None);
            }
            OnCharacterCardSelectionChanged(selectedTile as BaseControl);
        }

        public override void Close()
        {
            base.Close();

            inXpBoosterMode = false;
            goToXpBoosterPage = false;
            // Puts slot 0 back to the standard layout, because the item upgrade branch may have
            // left a layout on the bar.
            if(ParentPage.ButtonBar != null) ParentPage.ButtonBar[0].SetLayout(ActionButtonLayoutType.Standard);

            if (Program.RootScene.UserInfo != null)
            {
                Program.RootScene.UserInfo.UserInfoChangedEvent -= OnUserInfoUpdated;
            }

            ParentPage.ButtonBar[2].ActionState = ActionButtonState.None;
            // Dropping the double-click handler lets the next Open's LinkCharacterViewDoubleClick
            // attach exactly one handler.
            characterOverviewCard.GridTileDoubleClicked = null;
        }

        /// <summary>
        /// In the upgrade view only the upgrade tile grid is refreshed. Otherwise the grid is
        /// rebuilt as a one-tile-per-page list of hero details and skills, and the character card
        /// is refreshed.
        /// </summary>
        public override void UpdatePageContent()
        {
            base.UpdatePageContent();

            if (upgradeDescriptionCard.Visible)
            {
                AddUpgradeButtonsToGrid();
            }
            else
            {
                gridCard.RowCount = 1;
                gridCard.ColumnCount = 1;

                ShowTabControl = true;
                tabControlPanel.Visible = ShowTabControl;
                gamePadLeftStickControlsGridCard = false;

                var heroData = Program.RootScene.CharacterData.HeroData;
                // The callback fills the tile list in page order: the hero detail card first, then
                // one skill card per skill index.
                FillGrid(false, null, delegate(List<BaseElement> tileList)
                {
                    heroDetailCard.UpdatePageContent();
                    tileList.Add(heroDetailCard);

                    if (heroData.SkillList != null)
                    {
                        // The loop stops at Count - 1, so the last skill entry gets no card.
                        // Example: 5 skills give cards for indexes 0 to 3, which is 4 cards.
                        for (int i = 0; i < heroData.SkillList.Count - 1; i++)
                        {
                            var skillCard = Program.RootScene.GetClonedUIInstance<SkillDescriptionCard>();
                            // The material is cleared, as for the hero detail card, so the grid
                            // supplies the background.
                            skillCard.DefaultMaterial = null;
                            skillCard.SkillIndex = i;
                            skillCard.UpdatePageContent();
                            tileList.Add(skillCard);
                        }
                    }
                });

                // Selecting the hero detail card makes its page the first one shown after every
                // rebuild.
                gridCard.SelectElement(heroDetailCard);

                characterOverviewCard.UpdatePageContent();
                // Restores the tile remembered before switching to the titans or items page, if
                // there is one.
                if (CurrentlySelectedTile != null)
                {
                    characterOverviewCard.SelectCardElement(CurrentlySelectedTile);
                }
            }

            // Cleared in both views, so a remembered tile is restored at most once.
            CurrentlySelectedTile = null;
        }

        /// <summary>
        /// The grid's own sender is not passed on. Instead the stored character card tile is
        /// replayed, so the buttons and right panel keep following the character card's selection.
        /// </summary>
        protected override void OnSelectedTileChanged(BaseControl sender)
        {
            var oldTile = selectedTile;
            base.OnSelectedTileChanged(sender);
            OnCharacterCardSelectionChanged(oldTile as BaseControl);
        }

        /// <summary>
        /// Every slot starts hidden and enabled with the standard layout, so a slot that is not set
        /// up below stays hidden. The right panel content is then chosen by the sender's type.
        /// </summary>
        private void OnCharacterCardSelectionChanged(BaseControl sender)
        {
            playCharacterSelectionChangedSound = true;
            selectedTile = sender;
            ParentPage.ButtonBar[0].Visible = false;
            ParentPage.ButtonBar[0].Enable = true;

            ParentPage.ButtonBar[1].Visible = false;
            ParentPage.ButtonBar[1].Enable = true;

            ParentPage.ButtonBar[2].Visible = false;
            ParentPage.ButtonBar[2].Enable = true;
            ParentPage.ButtonBar[0].SetLayout(ActionButtonLayoutType.Standard);

            itemDetailCard.Visible = false;
            modelViewCard.Visible = false;
            ShowTitanModel = false;

            if (!upgradeDescriptionCard.Visible)
            {
                // Page radio buttons are hidden while a titan or item is shown. The count check
                // guards against having fewer buttons than grid pages.
                for (var i = 0; i < gridCard.PageCount; i++)
                {
                    if (radioGroupButtons.Count > i)
                    {
                        radioGroupButtons[i].Visible = false;
                    }
                }

                var titanDoubleTile = sender as TitanDoubleTile;
                var itemTile = sender as ItemTile;

                // The titan branch returns early, so the owned and purchase button setup further
                // down does not overwrite the change button.
                if (titanDoubleTile != null)
                {
                    gridCard.Visible = false;
                    modelViewCard.Visible = true;
                    modelViewCard.UpdateTitan(titanDoubleTile);
                    ShowTitanModel = true;
                    SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_change"), true, true, ActionButtonState.None);
                    return;
                }
                else if (itemTile != null)
                {
                    gridCard.Visible = false;
                    itemDetailCard.Visible = true;
                    itemDetailCard.SetItem(itemTile);

                    // While reordering, slot 0 moves tiles, slot 1 cancels and slot 2 saves.
                    // HandleButtonClick maps the same slots to the same actions.
                    if (isInReorderState)
                    {
                        SetupButton(ParentPage.ButtonBar[0], Localization.Get("button_move"), true, true, ActionButtonState.None);
                        SetupButton(ParentPage.ButtonBar[1], Localization.Get("button_cancel"), true, true, ActionButtonState.None);
                        SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_save"), true, true, ActionButtonState.None);
                    }
                    else
                    {
                        SetupButton(ParentPage.ButtonBar[0], Localization.Get("button_reorder"), true, true, ActionButtonState.None);
                        // The item can be upgraded once its stacks reach the requirement. Example:
                        // 10 of 10 stacks offers a gold upgrade at the item's price, while 7 of 10
                        // offers item packs instead.
                        if (itemTile.Item.CurrentStacksTillNextNexel >= itemTile.Item.StacksRequiredTillNextLevel)
                        {
                            SetupButton(ParentPage.ButtonBar[1], Localization.Get("button_upgrade") + " (" + itemTile.Item.GoldNeededForUpgrade + ")", true, true, ActionButtonState.Gold);
                            var enoughGold = Program.RootScene.UserInfo.Gold.GetValue() >= itemTile.Item.GoldNeededForUpgrade;
                            // The button is still set up when gold is short, but it is given the
                            // disabled layout.
                            ParentPage.ButtonBar[1].SetLayout(enoughGold ? ActionButtonLayoutType.Standard : ActionButtonLayoutType.Disabled);
                        }
                        else
                        {
                            SetupButton(ParentPage.ButtonBar[1], Localization.Get("item_packs_tile"), true, true, ActionButtonState.None);
                        }
                        SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_change"), true, true, ActionButtonState.None);
                    }
                    return;
                }
                else
                {
                    // Any other tile, such as the hero tile or none, shows the grid and its page
                    // buttons again, refreshes the hero details and, for an owned hero, adds the
                    // upgrade level labels.
                    ShowTabControl = true;
                    gridCard.Visible = true;
                    for (var i = 0; i < gridCard.PageCount; i++)
                    {
                        if (radioGroupButtons.Count > i)
                        {
                            radioGroupButtons[i].Visible = true;
                        }
                    }

                    heroDetailCard.UpdatePageContent();

                    var character = Program.RootScene.CharacterData;
                    if (character.IsOwned)
                    {
                        ShowUpgradeLevelLabels(character);
                    }
                }
            }

            // Button setup comes in three cases: the upgrade view's purchase buttons, an owned
            // hero's upgrade, skins and tutorial buttons, or the buy buttons for a hero that is
            // not owned.
            if (upgradeDescriptionCard.Visible)
            {
                UpdateUpgradeAndBuyXPForGoldButton();
            }
            else if (Program.RootScene.CharacterData.IsOwned)
            {
                var upgradesAvailable = Program.RootScene.CharacterData.HeroUpgradesPossible;

                SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_upgrade") + (upgradesAvailable > 0 ? " (" + upgradesAvailable + ")" : ""), true, true, ActionButtonState.None);

                SetupButton(ParentPage.ButtonBar[1], Localization.Get("button_skins"), true, true, ActionButtonState.None);
                SetupButton(ParentPage.ButtonBar[0], Localization.Get("button_tutorial"), Settings.SupportsWebView, true, ActionButtonState.None);
            }
            else if (ProductId > 0)
            {
                try
                {
                    var productManager = Program.RootScene.ProductManager;
                    var product = productManager.GetProduct(ProductId);
                    // Slot 0 offers a purchase at the native package's localized price, and slot 1
                    // offers one for gold.
                    var nativePackage = productManager.GetNativePricePackage(product.NativePriceId);
                    SetupButton(ParentPage.ButtonBar[0], Localization.Get("button_buy") + " " + nativePackage.LocalizedPrice, true, true, ActionButtonState.Dollar);
                
                    var goldPrice = product.GoldPrice;
                    if (Program.RootScene.UserInfo.IsHeroSale() && nativePackage.ProductIdAffectedBySale == ProductId)
                    {
                        // Sale discount in percent. Example: 1000 gold with SaleAmount 25 gives
                        // 1000 * 0.75 = 750. The cast truncates, so 999 gives 749.25, which
                        // becomes 749.
                        goldPrice = (int)(goldPrice * (1f - (Program.RootScene.UserInfo.SaleAmount / 100f)));
                    }
                    SetupButton(ParentPage.ButtonBar[1], Localization.Get("button_buy") + " " + goldPrice, true, true, ActionButtonState.Gold);

                    var enoughGold = Program.RootScene.UserInfo.Gold.GetValue() >= goldPrice;
                    ParentPage.ButtonBar[1].SetLayout(enoughGold ? ActionButtonLayoutType.Standard : ActionButtonLayoutType.Disabled);
                    SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_tutorial"), Settings.SupportsWebView, true, ActionButtonState.None);
                }
                catch (Exception e)
                {
                    Log.Info("Failed to set buy buttons for ProductId=" + ProductId + ": " + e);
                }
            }
        }

        /// <summary>
        /// Overlays "+n" labels for the damage, health and speed upgrades on the hero detail card.
        /// The previous labels are removed first, so repeated selection changes do not stack them.
        /// </summary>
        private void ShowUpgradeLevelLabels(CharacterData character)
        {
            if (damageUpgradeLabel != null)
            {
                heroDetailCard.Remove(damageUpgradeLabel);
            }

            damageUpgradeLabel = new Label
            {
                Identifier = "damageUpgradeLabel",
                HandleInput = false,
                DefaultMaterial = null,
                ActiveMaterial = null,
                DisabledMaterial = null,
                Text = "+" + character.DamageUpgraded,
                FontSize = 30,
                FontColor = Color.White,
                Margin = new Margin(0.275f, 0.295f, 0.01f, 0.3f)
            };
            heroDetailCard.Add(damageUpgradeLabel);

            if (healthUpgradeLabel != null)
            {
                heroDetailCard.Remove(healthUpgradeLabel);
            }

            healthUpgradeLabel = new Label
            {
                Identifier = "healthUpgradeLabel",
                HandleInput = false,
                DefaultMaterial = null,
                ActiveMaterial = null,
                DisabledMaterial = null,
                Text = "+" + character.HealthUpgraded,
                FontSize = 30,
                FontColor = Color.White,
                Margin = new Margin(0.275f, 0.325f, 0.01f, 0.3f)

            };
            heroDetailCard.Add(healthUpgradeLabel);

            if (speedUpgradeLabel != null)
            {
                heroDetailCard.Remove(speedUpgradeLabel);
            }

            speedUpgradeLabel = new Label
            {
                Identifier = "speedUpgradeLabel",
                HandleInput = false,
                DefaultMaterial = null,
                ActiveMaterial = null,
                DisabledMaterial = null,
                Text = "+" + character.SpeedUpgraded,
                FontSize = 30,
                FontColor = Color.White,
                Margin = new Margin(0.275f, 0.355f, 0.01f, 0.3f)
            };
            heroDetailCard.Add(speedUpgradeLabel);
        }

        public override void GetPreloadData(BasePreloadData data)
        {
            base.GetPreloadData(data);
            data.AddSound(SelectionSoundName);
        }

        /// <summary>
        /// Handles the right thumb (except on a micro gamepad) and the D-pad only while the
        /// character card is visible. All other input goes to the base page.
        /// </summary>
        public override void OnGamepadInput(BaseControl sender, InputCommand command)
        {
            if (characterOverviewCard != null && characterOverviewCard.Visible && ((command.button == GamePadButton.RightThumb && !Input.GamePad.IsMicroGamePad) || command.button == GamePadButton.DLeft || command.button == GamePadButton.DRight || command.button == GamePadButton.DUp || command.button == GamePadButton.DDown))
            {
                var selectionChangedRight = false;
                var selectionChangedBack = false;

                // Selection moves only when no button has gamepad focus. The edge check comes
                // first, so pushing past the grid's top or bottom row counts as moving back. X is
                // tested before Y, so a diagonal such as (0.5, 0.5) moves right.
                if (ParentPage.activeButtonSelection == null)
                {
                    if ((gridCard.AtTopRow && command.Position.Y > 0.4f) || (gridCard.AtBottomRow && command.Position.Y < -0.4f))
                    {
                        selectionChangedBack = true;
                    }
                    else if (command.Position.X >= 0.1f)
                    {
                        characterOverviewCard.ChangeSelection(new Point(1, 0));
                        selectionChangedRight = true;
                    }
                    else if (command.Position.X <= -0.1f)
                    {
                        characterOverviewCard.ChangeSelection(new Point(-1, 0));
                        selectionChangedRight = true;
                    }
                    else if (command.Position.Y >= 0.1f)
                    {
                        // A positive Y moves the selection up one row (point 0, -1), and a
                        // negative Y moves it down.
                        characterOverviewCard.ChangeSelection(new Point(0, -1));
                        selectionChangedRight = true;
                    }
                    else if (command.Position.Y <= -0.1f)
                    {
                        characterOverviewCard.ChangeSelection(new Point(0, 1));
                        selectionChangedRight = true;
                    }
                }
                // Runs even when nothing moved, passing the two flags so focus is handed back or
                // kept.
                HandleMicroGamePadSelection(command, true, selectionChangedRight, selectionChangedBack);
            }
            else
            {
                base.OnGamepadInput(sender, command);
            }
        }

        /// <summary>
        /// All three slots run the base handler first and then HandleButtonClick, which tells the
        /// slots apart by comparing the sender with ButtonBar entries.
        /// </summary>
        public override void Button1Clicked(BaseControl sender)
        {
            base.Button1Clicked(sender);
            HandleButtonClick(sender);
        }

        public override void Button2Clicked(BaseControl sender)
        {
            base.Button2Clicked(sender);
            HandleButtonClick(sender);
        }

        public override void Button3Clicked(BaseControl sender)
        {
            base.Button3Clicked(sender);
            HandleButtonClick(sender);
        }

        /// <summary>
        /// Works out the action from the view, the slot, the button's material name and the stored
        /// tile. A material whose name starts with "Yellow" always leads to the notifications page,
        /// clearing the request flags first.
        /// </summary>
        private void HandleButtonClick(BaseControl sender)
        {
            var isOwned = Program.RootScene.CharacterData.IsOwned;
            if (upgradeDescriptionCard.Visible)
            {
                //"Tutorial" / Get Gold
                if (sender == ParentPage.ButtonBar[0] || ((BaseControl)sender).DefaultMaterial.Name.StartsWith("Yellow"))
                {
                    inXpBoosterMode = false;
                    goToUpgradePage = false;
                    ParentPage.SwitchToPage(typeof(NotificationsPage));
                }
                else if (Program.RootScene.CheckOnlineState() && !Program.RootScene.IsWaitLockActive)
                {
                    Program.RootScene.ActivateWaitLock();
                    // The product id depends on the slot and on the selected upgrade tile. Any
                    // selection not matched by the checks before it falls through to the last id.
                    // The UserData carries the current character id.
                    Program.RootScene.NetworkClient.SendPurchaseProduct(
                        //XP for Gold
                        sender == ParentPage.ButtonBar[1] ? 52 : 
                        //Hero Damage Upgrade
                        gridCard.SelectedElement is DamageUpgradeTile ? 53 : 
                        //Hero Health Upgrade
                        gridCard.SelectedElement is HealthUpgradeTile ? 54 : 
                        //Hero Speed Upgrade
                        gridCard.SelectedElement is SpeedUpgradeTile ? 55 : 
                        //Hero Death Upgrade
                        gridCard.SelectedElement is DeathCooldownUpgradeTile ? 56 : 
                        //Hero Titan Upgrade
                        gridCard.SelectedElement is TitanCooldownUpgradeTile ? 57 : 
                        //Hero XP Booster Upgrade
                        58,
                        new UserData(Tracker.Instance.Config.UserId, Tracker.Instance.Config.Version, Tracker.Instance.Config.Platform, Program.RootScene.CharacterData.CharacterId));
                }
                return;
            }
            // The label text, not the slot's state, decides here: an owned hero's slot 2 whose
            // label starts with the localized upgrade text opens the upgrade view.
            if (isOwned && sender == ParentPage.ButtonBar[2] && ParentPage.ButtonBar[2].ButtonLabel.Text.StartsWith(Localization.Get("button_upgrade")))
            {
                SwitchToUpgradePage();
            }
            //Upgrade or "Change" pressed
            else if (sender == ParentPage.ButtonBar[2] || (isOwned && sender == ParentPage.ButtonBar[0] && selectedTile is CharacterDoubleTile))
            {
                if (((BaseControl) sender).DefaultMaterial.Name.StartsWith("Yellow"))
                {
                    inXpBoosterMode = false;
                    goToUpgradePage = false;
                    ParentPage.SwitchToPage(typeof(NotificationsPage));
                }
                else if (selectedTile is CharacterDoubleTile)
                {
                    // Opens the hero's web address. The flag is true when there is no current
                    // activity or when the helper's Play returns false, and in that case the
                    // address is opened as a website instead.
                    if (Application.Window != null)
                    {
                        var website = Program.RootScene.CharacterData.HeroData.HeroWebUrl;
                        if (!String.IsNullOrEmpty(website))
                        {
                            var youtubeOpened = true;
                            var current = MonoDroidActivity.Current;
                            if (current != null)
                            {
                                youtubeOpened = !current.YouTubeHelper.Play(website);
                            }

                            if (youtubeOpened)
                            {
                                Program.OpenWebsite(website);
                            }
                        }
                    }
                }
                else
                {
                    if (Program.RootScene.CharacterData.IsOwned)
                    {
                        // Titan and item tiles are remembered in CurrentlySelectedTile before
                        // switching, so UpdatePageContent can select them again on return.
                        var tile = selectedTile;

                        var titanTile = tile as TitanDoubleTile;
                        if (titanTile != null)
                        {
                            CurrentlySelectedTile = titanTile;
                            ParentPage.SwitchToPage(typeof(TitansPage));
                            return;
                        }

                        var itemTile = tile as ItemTile;
                        if (itemTile != null)
                        {
                            if (isInReorderState)
                            {
                                // Slot 2 in the reorder state saves. Saving only sends the
                                // request, and the reorder state ends in OnUserInfoUpdated once
                                // the server reply updates user info.
                                DeactivateReorderState(true);
                            }
                            else
                            {
                                CurrentlySelectedTile = itemTile;
                                ParentPage.SwitchToPage(typeof(ItemsPage));
                                return;
                            }
                        }

                        characterOverviewCard.Visible = true;
                    }
                    else
                    {
                        Program.RootScene.ShowMessageBox(Localization.Get("messagebox_title_buy_hero_hint"), Localization.Get("messagebox_msg_buy_hero_hint"), MessageBoxPopup.MessageButton.OK);
                    }
                }
            }
            else if (sender == ParentPage.ButtonBar[1])
            {
                if (((BaseControl) sender).DefaultMaterial.Name.StartsWith("Yellow"))
                {
                    inXpBoosterMode = false;
                    goToUpgradePage = false;
                    ParentPage.SwitchToPage(typeof(NotificationsPage));
                }
                else if (selectedTile is CharacterDoubleTile)
                {
                    if (Program.RootScene.CharacterData.IsOwned)
                    {
                        ParentPage.SwitchToPage(typeof(SkinsPage));
                    }
                    else
                    {
                        if (Program.RootScene.CheckOnlineState())
                        {
                            Program.RootScene.ActivateWaitLock();
                            // A hero that is not owned is bought for gold with ProductId and the
                            // scene's tracking info.
                            Program.RootScene.NetworkClient.SendPurchaseProduct(ProductId, Program.RootScene.TrackingInfo);
                        }
                    }
                }
                else if (selectedTile is ItemTile)
                {
                    if (isInReorderState)
                    {
                        DeactivateReorderState(false);
                    }
                    else
                    {
                        var itemTile = selectedTile as ItemTile;
                        // Same readiness test as the label in OnCharacterCardSelectionChanged, so
                        // the button does what its label says.
                        if (itemTile.Item.CurrentStacksTillNextNexel >= itemTile.Item.StacksRequiredTillNextLevel)
                        {
                            if (Program.RootScene.CheckOnlineState())
                            {
                                Program.RootScene.ActivateWaitLock();
                                boughtItemUpgrade = true;
                                // The item upgrade purchase carries the item's id in the UserData.
                                // The flag makes OnUserInfoUpdated reopen this page afterwards.
                                Program.RootScene.NetworkClient.SendPurchaseProduct(59, new UserData(Tracker.Instance.Config.UserId, Tracker.Instance.Config.Version, Tracker.Instance.Config.Platform, ((ItemTile) selectedTile).Item.Id));
                            }
                        }
                        else
                        {
                            ParentPage.SwitchToPage(typeof(ItemPacksPage));
                        }
                    }
                }
            }
            else if (sender == ParentPage.ButtonBar[0])
            {
                if (((BaseControl)sender).DefaultMaterial.Name.StartsWith("Yellow"))
                {
                    inXpBoosterMode = false;
                    goToUpgradePage = false;
                    ParentPage.SwitchToPage(typeof(NotificationsPage));
                }
                else if ((selectedTile is CharacterDoubleTile) && !Program.RootScene.CharacterData.IsOwned)
                {
                    if (Program.RootScene.CheckOnlineState())
                    {
                        // A real-money purchase through the default purchase service. The wait
                        // lock is activated with false here, unlike the gold purchases.
                        var product = Program.RootScene.ProductManager.GetProduct(ProductId);
                        var purchaseService = Program.RootScene.GetPurchaseService(PurchaseServices.Default);
                        Program.RootScene.ActivateWaitLock(false);
                        purchaseService.Purchase(product);
                    }
                }
                else if (selectedTile is ItemTile)
                {
                    // The first press on slot 0 enters the reorder state, and later presses swap
                    // tiles.
                    if (isInReorderState)
                    {
                        characterOverviewCard.SwapTiles();
                    }
                    else
                    {
                        ActivateReorderState();
                    }
                }
            }
        }

        /// <summary>
        /// Fills the description card's title and text, then refreshes the buttons and the grid.
        /// Example: an XP booster level of 25 shows "125%".
        /// </summary>
        private void UpdateUpgradeButtonsAndText()
        {
            var character = Program.RootScene.CharacterData;

            if (inXpBoosterMode)
            {
                upgradeDescriptionCard.Title = Language.Get("xp_booster_title");
                upgradeDescriptionCard.Description = "Every time you play a match you will earn experience (XP) for your Account. On every account level up you will earn a chest including free Gold or other surprises.\n\n" +
                                                     "If you play with a bought hero you will also earn XP for this hero when playing. On each level you can upgrade the hero.\n" +
                                                     "If you want to speed up earning XP you can upgrade this permanent XP Booster. Each Upgrade will give you 1% more XP. You can upgrade the XP Booster to Level 100 giving you double XP.\n\n" +
                                                     "Current XP Booster Level: " + (100 + character.CurrentXpBoosterLevel) + "%";
            }
            else
            {
                // The title and description are chosen by comparing Setup.Language with "German".
                // A hero that is not owned gets an explanation in place of its stats.
                upgradeDescriptionCard.Title = (Setup.Language == "German" ? "Werte " + Language.Get(character.HeroData.NameLocaIdentifier) + " auf" : "Upgrade " + Language.Get(character.HeroData.NameLocaIdentifier));

                if (character.IsOwned)
                {
                    upgradeDescriptionCard.Description = (Setup.Language == "German" ?
                                                             "Aktuelles Helden Level: " + @character.HeroLevelDisplay + "\nXP bis zum nächsten Level: " + @character.NextHeroLevelPercentage + "%\n\n" +
                                                             "Du kannst deinen Helden aufleveln mit jedem Spiel oder durch das direkte Kaufen von XP (siehe unten).\n\n" +
                                                             "Für jedes Helden Level kannst Du Schaden, Lebenspunkte, die Bewegungsgeschwindigkeit oder Cooldowns verbessern.\n" +
                                                             "Aufgewerter Schaden: " + character.DamageUpgraded + "\nAufgewertes Leben: " + character.HealthUpgraded + "\n" +
                                                             "Aufgewerte Geschwindigkeit: " + character.SpeedUpgraded + "\n" +
                                                             "Reduzierter Respawntimer: " + character.DeathCooldownUpgraded + "\n" +
                                                             "Reduzierter Titantimer: " + character.TitanCooldownUpgraded + "\n" +
                                                             "Upgrades verfügbar: " + character.HeroUpgradesPossible
                                                             :
                                                             "Current Hero Level: " + @character.HeroLevelDisplay + "\nXP progress to next Level: " + @character.NextHeroLevelPercentage + "%\n\n" +
                                                             "You can level up your hero by playing with him/her or by buying XP for Gold below.\n\n" +
                                                             "On each hero level you can choose to upgrade Damage, Health, Movement Speed or Cooldowns. Choose well :)\n" +
                                                             "Damage Upgraded: " + character.DamageUpgraded + "\nHealth Upgraded: " + character.HealthUpgraded + "\n" +
                                                             "Movement Speed Upgraded: " + character.SpeedUpgraded + "\n" +
                                                             "Reduced Respawn Time: " + character.DeathCooldownUpgraded + "\n" +
                                                             "Reduced Titan Cooldown: " + character.TitanCooldownUpgraded + "\n" +
                                                             "Upgrades left: " + character.HeroUpgradesPossible);
                }
                else
                {
                    upgradeDescriptionCard.Description = (Setup.Language == "German" ?
                                                         "Um den Schaden, die Lebenspunkte, die Bewegungsgeschwindigkeit und die Cooldowns eines Helden aufzuwerten, muss dieser erst gekauft werden.\n\n" +
                                                         "Desweiteren kann ein gekaufter Held auch mit selbst gewählte Items ausgestattet werden."
                                                         :
                                                         "You need to buy the hero to level him up and upgrade movement speed, damage, health or cooldowns.\n\n" +
                                                         "If you buy the hero you can also customize the items you bring into the battle.");
                }
            }
            // Buttons are set before the grid is refreshed, so they read the grid selection from
            // before the refresh.
            UpdateUpgradeAndBuyXPForGoldButton();
            AddUpgradeButtonsToGrid();
        }

        /// <summary>
        /// Shows a 4 by 4 grid without tabs. The tiles are rebuilt only when the grid is not
        /// already showing tiles of the current mode, and the upgrade levels are refreshed every
        /// time.
        /// </summary>
        private void AddUpgradeButtonsToGrid()
        {
            ShowTabControl = false;
            tabControlPanel.Visible = ShowTabControl;
            gridCard.RowCount = 4; gridCard.ColumnCount = 4;
            gamePadLeftStickControlsGridCard = true;

            if (inXpBoosterMode)
            {
                // The grid is rebuilt when the XP tile was never created or is not the selection.
                if (!(gridCard.SelectedElement is XPBoosterUpgradeTile) || xpCard == null)
                {
                    gridCard.ForceGridPageUpdate(1, null);
                    FillGrid(false, xpCard, delegate(List<BaseElement> tileList)
                    {
                        xpCard = Program.RootScene.GetClonedUIInstance<XPBoosterUpgradeTile>();
                        tileList.Add(xpCard);
                    });
                }
                // Reads the level again after every refresh, so a completed purchase shows without
                // a rebuild.
                xpCard.UpgradeLevel = Program.RootScene.CharacterData.CurrentXpBoosterLevel;
            }
            else if(damageCard == null || !(
                gridCard.SelectedElement is DamageUpgradeTile || 
                gridCard.SelectedElement is HealthUpgradeTile ||
                gridCard.SelectedElement is SpeedUpgradeTile || 
                gridCard.SelectedElement is DeathCooldownUpgradeTile || 
                gridCard.SelectedElement is TitanCooldownUpgradeTile)
            )
            {
                gridCard.ForceGridPageUpdate(1, null);
                FillGrid(false, damageCard, delegate(List<BaseElement> tileList)
                {
                    damageCard = Program.RootScene.GetClonedUIInstance<DamageUpgradeTile>();
                    tileList.Add(damageCard);

                    healthCard = Program.RootScene.GetClonedUIInstance<HealthUpgradeTile>();
                    tileList.Add(healthCard);

                    speedCard = Program.RootScene.GetClonedUIInstance<SpeedUpgradeTile>();
                    tileList.Add(speedCard);

                    deathCooldownCard = Program.RootScene.GetClonedUIInstance<DeathCooldownUpgradeTile>();
                    tileList.Add(deathCooldownCard);
                    
                    titanCooldownCard = Program.RootScene.GetClonedUIInstance<TitanCooldownUpgradeTile>();
                    tileList.Add(titanCooldownCard);
                });

                // Selects the damage tile, so the upgrade button's price starts from the damage
                // level.
                gridCard.SelectElement(damageCard);
            }

            // The null checks cover the case where only the XP booster view has been opened and
            // the stat tiles do not exist yet.
            if (damageCard != null) damageCard.UpgradeLevel = Program.RootScene.CharacterData.DamageUpgraded;
            if (healthCard != null) healthCard.UpgradeLevel = Program.RootScene.CharacterData.HealthUpgraded;
            if (speedCard != null) speedCard.UpgradeLevel = Program.RootScene.CharacterData.SpeedUpgraded;
            if (deathCooldownCard != null) deathCooldownCard.UpgradeLevel = Program.RootScene.CharacterData.DeathCooldownUpgraded;
            if (titanCooldownCard != null) titanCooldownCard.UpgradeLevel = Program.RootScene.CharacterData.TitanCooldownUpgraded;
        }

        /// <summary>
        /// Does nothing outside the upgrade view. Slot 0 always leads to getting gold, slot 2
        /// upgrades, and slot 1 buys XP.
        /// </summary>
        private void UpdateUpgradeAndBuyXPForGoldButton()
        {
            if (!upgradeDescriptionCard.Visible) return;
            SetupButton(ParentPage.ButtonBar[0], Localization.Get("button_get_gold"), true, true, ActionButtonState.None);

            bool enoughGold;
            CharacterData character = Program.RootScene.CharacterData;
            if (inXpBoosterMode)
            {
                SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_upgrade") + " (" + Program.RootScene.CharacterData.GoldNeededForXpBoosterUpgrade() + ")", true, true, ActionButtonState.Gold);
                enoughGold = Program.RootScene.UserInfo.Gold.GetValue() >= Program.RootScene.CharacterData.GoldNeededForXpBoosterUpgrade();
                ParentPage.ButtonBar[2].SetLayout(enoughGold ? ActionButtonLayoutType.Standard : ActionButtonLayoutType.Disabled);
            }
            else
            {
                var upgradesAvailable = character.HeroUpgradesPossible;
                // The price follows the selected tile, and any selection that is not one of the
                // first four stat tiles falls back to the titan cooldown level.
                int currentLevel = 
                    gridCard.SelectedElement is DamageUpgradeTile ? Program.RootScene.CharacterData.DamageUpgraded :
                    gridCard.SelectedElement is HealthUpgradeTile ? Program.RootScene.CharacterData.HealthUpgraded :
                    gridCard.SelectedElement is SpeedUpgradeTile ? Program.RootScene.CharacterData.SpeedUpgraded :
                    gridCard.SelectedElement is DeathCooldownUpgradeTile ? Program.RootScene.CharacterData.DeathCooldownUpgraded :
                    Program.RootScene.CharacterData.TitanCooldownUpgraded;
                // The price is for the next level. Example: a current level of 4 gives the price
                // for level 5.
                int goldNeededForUpgrade = CharacterData.GoldNeededForUpgradeLevel(currentLevel + 1);
                enoughGold = Program.RootScene.UserInfo.Gold.GetValue() >= goldNeededForUpgrade;
                bool hasFreeUpgrades = upgradesAvailable > 0;
                // The price is added to the label only while upgrades remain. The third argument
                // turns false once the level reaches 30, and the fourth once no upgrades are left.
                SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_upgrade") + (upgradesAvailable > 0 ? " (" + goldNeededForUpgrade + ")" : ""), currentLevel < 30, hasFreeUpgrades, ActionButtonState.Gold);
                ParentPage.ButtonBar[2].SetLayout(enoughGold ? ActionButtonLayoutType.Standard : ActionButtonLayoutType.Disabled);
            }

            enoughGold = Program.RootScene.UserInfo.Gold.GetValue() >= Program.RootScene.CharacterData.GoldNeededFor100XPToAllowUpgrade();
            // The German label puts "XP" before the localized buy text. The third argument is
            // false in XP booster mode.
            SetupButton(ParentPage.ButtonBar[1], (Setup.Language == "German" ? "XP " + Localization.Get("button_buy") : Localization.Get("button_buy") + " XP") + " (" + character.GoldNeededFor100XPToAllowUpgrade() + ")", !inXpBoosterMode, true, ActionButtonState.Gold);
            ParentPage.ButtonBar[1].SetLayout(enoughGold ? ActionButtonLayoutType.Standard : ActionButtonLayoutType.Disabled);

            // Handlers are registered again after the buttons are relabeled.
            ParentPage.RegisterDefaultGamepadHandlers();
        }

        /// <summary>
        /// Runs after any user info change, usually a purchase or reorder reply. Depending on the
        /// current state it refreshes the upgrade texts, ends the reorder state, or leaves the
        /// normal view.
        /// </summary>
        private void OnUserInfoUpdated()
        {
            if (inXpBoosterMode)
            {
                UpdateUpgradeButtonsAndText();
            }
            else if (isInReorderState)
            {
                isInReorderState = false;
                characterOverviewCard.SelectedElement = null;
                characterOverviewCard.DeactivateSwapMode();
                UpdatePageContent();
            }
            else if (!upgradeDescriptionCard.Visible)
            {
                // In the normal view, this page is reopened after an item-related change, and
                // otherwise the page goes back to the heroes page.
                ParentPage.SwitchToPage(selectedTile is ItemTile || boughtItemUpgrade ? typeof(HeroesCustomizePage) : typeof(HeroesPage));
            }
            else
            {
                UpdateUpgradeButtonsAndText();
            }
            // Reset in every branch, so the flag affects only the first update after it was set.
            boughtItemUpgrade = false;
        }

        /// <summary>
        /// Plays the selection sound here rather than in the handler, so several changes within one
        /// tick give a single sound.
        /// </summary>
        protected override void Tick()
        {
            base.Tick();

            if (playCharacterSelectionChangedSound)
            {
                Sound.Play(SelectionSoundName);
                playCharacterSelectionChangedSound = false;
            }
        }

        private void LinkCharacterViewDoubleClick()
        {
            if (characterOverviewCard != null && ParentPage != null)
            {
                // A double-click on a character card tile acts like pressing slot 2.
                characterOverviewCard.GridTileDoubleClicked += control => Button3Clicked(ParentPage.ButtonBar[2]);
            }
        }

        /// <summary>
        /// Enters the reorder state, then rebuilds the page so the character card shows its swap
        /// mode.
        /// </summary>
        private void ActivateReorderState()
        {
            isInReorderState = true;
            characterOverviewCard.ActivateSwapMode();
            UpdatePageContent();
        }

        /// <summary>
        /// With save, the reordered item list is sent and the state stays on until
        /// OnUserInfoUpdated ends it. Without save, swap mode and the selection are cleared at once
        /// and the page is rebuilt.
        /// </summary>
        private void DeactivateReorderState(bool save)
        {
            if (save)
            {
                if (Program.RootScene.CheckOnlineState())
                {
                    Program.RootScene.ActivateWaitLock();
                    Program.RootScene.NetworkClient.SendReorderEquipment(Program.RootScene.CharacterData.CharacterId, characterOverviewCard.GetReorderedItemList());
                }
            }
            else
            {
                isInReorderState = false;
                characterOverviewCard.SelectedElement = null;
                characterOverviewCard.DeactivateSwapMode();
                UpdatePageContent();
            }
        }

        /// <summary>
        /// Cancels a pending reorder without saving. Because inXpBoosterMode was just cleared, only
        /// the upgrade card's visibility decides between returning to the normal view and the base
        /// back action.
        /// </summary>
        public override void OnBack()
        {
            inXpBoosterMode = false;
            goToUpgradePage = false;
            if (isInReorderState)
            {
                DeactivateReorderState(false);
            }

            if (!inXpBoosterMode && upgradeDescriptionCard.Visible)
            {
                BackToCustomizePage();
            }
            else
            {
                base.OnBack();
            }
        }
    }
}
