 /*
  * Runs the menu shell: it holds every sub-page in one list and draws the shared top bar, the
  * three-button bottom bar and a 3D hero-and-titan backdrop around whichever page is active. Page
  * changes are deferred: SwitchToPage only records a target index, and the next UpdateControl
  * calls ExecuteSwitchPage. That call closes the old page, applies the new page's flags to the
  * shared controls, moves the camera, rebuilds the models and opens the new page. AssignReferences
  * must fill ButtonBar and InitializeCustomElements must build menuPages before Open, the click
  * handlers or the update and draw passes run, because all of them index those lists. Bottom-bar,
  * settings, medal and back presses reach the active page only while ActiveInputElements is null.
  */
 using System.Collections.Generic;
using System;
using SoulcraftArena.Notifications.GameNotifications;
using SoulcraftArena.UI.Tiles;
using SoulcraftArena.Analytics;
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Medals;
using SoulcraftArena.UI.Hooks;
using SoulcraftArena.UI.Scenes.Pages.MainPages;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.Equipment;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Effects;
using SoulcraftArena.Rewards;
using Delta.Engine;
using Delta.Graphics.Cameras;
using Delta.Rendering.Cameras;
using Delta.Rendering.Enums;
using Delta.Rendering.Models;
using Delta.UserInterface;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Hooks;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Preloading;
using Delta.UserInterface.LayoutProperties;
using Delta.UserInterface.I18n;
using Delta.InputSystem;
using Delta.InputSystem.Devices;
using Delta.Utilities.Helpers;
using Delta.Rendering;
using Delta.InputSystem.Buttons;
using Delta.UserInterface.Commands;
using Delta.UserInterface.Materials;
using Delta.Platforms.MonoDroid;

namespace SoulcraftArena.UI.Scenes.Pages
{
     [UICache]
     public class BasePage : Panel
     {
          /// <summary>
          /// Radius, in world units, of the small circle the camera sways along on its Y and Z axes
          /// in DrawControl when the active page does not drive the camera itself.
          /// </summary>
          private const float cameraMovementRadius = 0.075f;
          /// <summary>
          /// Per-second rate of the sway angle; each frame adds speed × Time.RenderDelta, clamped
          /// to 0.2, so a 0.016 s frame adds 0.0096.
          /// </summary>
          private const float cameraMovementSpeed = 0.6f;

          /// <summary>
          /// Write-only; a value set before AssignReferences has found the headline label is
          /// dropped, not stored.
          /// </summary>
          public string PageHeader
          {
               set
               {
                    if (headlineLabel != null)
                         headlineLabel.Text = value;
               }
          }

          /// <summary>
          /// Write-only like PageHeader; UpdatePlayerStats sets it and also writes heroNameLabel
          /// directly.
          /// </summary>
          public string HeroName
          {
               set
               {
                    if (heroNameLabel != null)
                         heroNameLabel.Text = value;
               }
          }

          /// <summary>
          /// Mirrors Visible, which Open sets to true and Close sets to false.
          /// </summary>
          public bool IsOpen
          {
               get { return Visible; }
          }

          /// <summary>
          /// Shows or hides the supporter logo and moves the hero name right to make room for it.
          /// </summary>
          public bool SupporterIconVisible
          {
               get { return supporterIconVisible; }
               set
               {
                    supporterIconVisible = value;
                    // No null checks here, so this setter may only run after AssignReferences has
                    // looked up supporterLogoPanel and heroNameLabel.
                    supporterLogoPanel.Visible = value;

                    // Left text margin as a fraction of a 1024 reference width: 45/1024 clears the
                    // logo, while 3/1024 is the small default gap.
                    heroNameLabel.TextMargin = value
                         ? new Margin(45f / 1024f, 0f, 0f, 0f)
                         : new Margin(3f / 1024f, 0f, 0f, 0f);
               }
          }

          /// <summary>
          /// Bottom-bar buttons in the fixed order left, left-middle, right, added by
          /// AssignReferences; index 2 is also the gamepad confirm button.
          /// </summary>
          public List<ActionButton> ButtonBar;
          /// <summary>
          /// When set, the next UpdatePlayerAndTitanModels builds a fresh camera from the active
          /// page's position and target instead of moving the current one, then clears this flag.
          /// </summary>
          public bool NeedsCameraReset;
          /// <summary>
          /// Cleared and rebuilt by UpdateNotifications on every player-stats update, so entries
          /// added from outside last only until the next update.
          /// </summary>
          public IList<BaseNotification> Notifications;
          /// <summary>
          /// While true, each DrawControl blends in a "MenuReaction" animation and plays the hero
          /// click sound.
          /// </summary>
          public bool PlayVariantIdleAnimation;

          private bool supporterIconVisible;

          private Panel bottomPanel;
          private bool pageUpdated;
          private Panel topPanel;

          private Label headlineLabel;
          private Panel heroPanel;
          private Label heroNameLabel;
          private Label accountLevelLabel;
          private Panel topBackgroundPanel;
          private ActionButton backButton;
          private Label goldLabel;
          private Panel goldImagePanel;
          private Panel middlePanel;
          private int selectedButton;
          private List<BaseMainPage> menuPages;
          /// <summary>
          /// currentPage is -1 until the first switch; whenever nextPage differs from it,
          /// UpdateControl performs the switch.
          /// </summary>
          private int currentPage, nextPage;
          private Model playerModel;
          private Matrix playerRenderMatrix;
          private Model titanModel;
          private Matrix titanRenderMatrix;
          /// <summary>
          /// Three background meshes that Open loads and DrawControl draws every frame.
          /// </summary>
          private Model[] sceneModels;
          /// <summary>
          /// Sway angle fed to Math.Cos and Math.Sin in DrawControl.
          /// </summary>
          private float currentAngle;
          private LookAtCamera camera;
          /// <summary>
          /// Effect started for titans that have a menu effect; it runs in UpdateControl and
          /// renders in DrawControl only while the active page shows the titan.
          /// </summary>
          private EditorEffect menuTitanEffect;
          private Panel supporterLogoPanel;

          /// <summary>
          /// Hero picked by the last model update; DrawControl uses it to play the click sound.
          /// </summary>
          private HeroData currentHeroData;

          public ActionButton menuButton;
          private Panel menuControlHint;
          private Panel backControlHint;
          private Panel medalControlHint;

          private Panel medalPanel;
          private Label topLabel;
          private Label percentLabel;
          private Button medalButton;

          private Panel salePanel;
          private Label saleNumberLabel;
          private Label saleLabel;

          /// <summary>
          /// Set whenever the models are refreshed, so that the next DrawControl skips drawing the
          /// hero and titan for one frame; that same DrawControl clears it at its end.
          /// </summary>
          private bool justChangedHero;
          /// <summary>
          /// Button that has the gamepad highlight; Button3Clicked sends a confirm press to it when
          /// it is not the right button.
          /// </summary>
          public Button activeButtonSelection;

          public BasePage() : this(false)
          {
          }

          public BasePage(bool constructFromContent) : base(constructFromContent)
          {
               contentName = "RootScene";
               DefaultMaterial = null;

               // Capacity 3 matches the three buttons that AssignReferences adds.
               ButtonBar = new List<ActionButton>(3);

               // Starting with -1 and 0 makes the first UpdateControl open menuPages[0], which is
               // MainHomePage, the first page InitializeCustomElements adds.
               currentPage = -1;
               nextPage = 0;

               playerModel = null;
               titanModel = null;
               // Slots only; Open fills them with the backdrop meshes.
               sceneModels = new Model[3];
               currentAngle = 0f;

               // Normalizing keeps only the direction of the light, so its length has no effect on
               // shading.
               var lightDir = new Vector(-2f, -1f, 2f);
               lightDir.Normalize();
               Light.Direction = lightDir;
               Light.AmbientColor = new Color(0.3f, 0.3f, 0.5f);
               Light.DirectionalColor = new PreciseColor(1.4f, 1.4f, 1.5f);

               playerRenderMatrix = Matrix.Identity;
               titanRenderMatrix = Matrix.Identity;

               // Placeholder camera; the first model update moves it to the active page's
               // position. The FOV works out to about 0.785 / 1.77 ≈ 0.444 radians, and IsLocked
               // is set here and again whenever the camera is rebuilt.
               camera = new LookAtCamera(new Vector(10.55f, 1.42f, 0.17f), new Vector(-1.91f, -2.71f, 1f))
               {
                    FOV = MathHelper.DegreeToRadians(45f) / 1.77f,
                    IsLocked = true
               };

               NeedsCameraReset = false;

               Notifications = new List<BaseNotification>();

               // Subscribes only if UserInfo already exists at construction; otherwise the stats
               // refresh only when UpdatePlayerStats is called directly.
               if (Program.RootScene.UserInfo != null)
                   Program.RootScene.UserInfo.UserInfoChangedEvent += UpdatePlayerStats;
               // Plain assignment, so this replaces any handler already stored for the device back
               // key.
               MonoDroidActivity.OnBackButtonPressed = OnBackButtonPressed;
          }

          public virtual void Open()
          {
               // Open and Close are expected to alternate, since each Open adds these three
               // subscriptions again and Close removes them.
               Visible = true;

               ButtonBar[0].Released += Button1Clicked;
               ButtonBar[1].Released += Button2Clicked;
               ButtonBar[2].Released += Button3Clicked;

               // Hidden with no action state until ExecuteSwitchPage applies the active page's
               // button flags.
               ButtonBar[0].Visible = false;
               ButtonBar[0].ActionState = ActionButtonState.None;
               ButtonBar[1].Visible = false;
               ButtonBar[1].ActionState = ActionButtonState.None;
               ButtonBar[2].Visible = false;
               ButtonBar[2].ActionState = ActionButtonState.None;

               ButtonBar[0].Enable = true;
               ButtonBar[1].Enable = true;
               ButtonBar[2].Enable = true;

               backButton.ActionState = ActionButtonState.None;

               ResetControlState(this);

               // The backdrop meshes are placed on RenderLayer.Position2, while DrawControl puts
               // the hero and titan on Position1.
               sceneModels[0] = new Model("MainMenumesh1");
               sceneModels[0].Mesh.Material.DrawLayer = RenderLayer.Position2;
               sceneModels[1] = new Model("MainMenumesh2");
               sceneModels[1].Mesh.Material.DrawLayer = RenderLayer.Position2;
               sceneModels[2] = new Model("MainMenumesh3");
               sceneModels[2].Mesh.Material.DrawLayer = RenderLayer.Position2;

               // Does nothing before the first page switch, because it returns while currentPage
               // is -1.
               UpdatePlayerAndTitanModels();
          }

          public virtual void Close()
          {
               Visible = false;
               ButtonBar[0].Released -= Button1Clicked;
               ButtonBar[1].Released -= Button2Clicked;
               ButtonBar[2].Released -= Button3Clicked;
               // The back button handler is attached by UpdateControlVisbility, not by Open, so it
               // is detached here separately.
               if(backButton != null) backButton.Released -= OnBackPressed;

               // Clearing these lets the click and back handlers act again, because they ignore
               // input while ActiveInputElements is non-null.
               ActiveInputElements = null;
               HighlightElements = null;
               HookManager.ProcessEvent(HookEventTypes.Close, this);
          }

          public void OpenInitialPage()
          {
               // Goes to the home page only when the device is online and auto-login succeeds; in
               // every other case the scene logs out. The switch itself happens on the next
               // UpdateControl.
               if (NetworkHelper.IsOnline() && Program.RootScene.TryAutoLogin())
               {
                    SwitchToPage(typeof(MainHomePage));
               }
               else
               {
                    Program.RootScene.Logout();
               }

               Program.RootScene.GamepadInputHandler.UpdateGamepadButtonContext();
          }

          /// <summary>
          /// Matches the exact runtime type, so a page that derives from T does not match; returns
          /// null when no page matches. Needs menuPages from InitializeCustomElements.
          /// </summary>
          public T GetPage<T>() where T : BaseMainPage
          {
               foreach (BaseMainPage page in menuPages)
               {
                    if (typeof(T) == page.GetType())
                         return page as T;
               }

               return null;
          }

          /// <summary>
          /// Same exact-type lookup as the generic version, for callers that hold a Type value.
          /// </summary>
          public BaseMainPage GetPage(Type pageType)
          {
               for (int i = 0; i < menuPages.Count; i++)
               {
                    if (pageType == menuPages[i].GetType())
                         return menuPages[i];
               }

               return null;
          }

          public BaseMainPage GetActivePage()
          {
               // Returns null before the first switch, while currentPage is still -1.
               if (menuPages != null && currentPage >= 0 && currentPage <= menuPages.Count)
                    return menuPages[currentPage];

               return null;
          }

          /// <summary>
          /// Only records the target index; ExecuteSwitchPage runs on the next UpdateControl. An
          /// unknown type leaves nextPage as it is, and the current page's own type causes no
          /// switch.
          /// </summary>
          public void SwitchToPage(Type pageType)
          {
               for (int i = 0; i < menuPages.Count; i++)
               {
                    if (pageType == menuPages[i].GetType())
                    {
                         nextPage = i;
                         break;
                    }
               }
          }

          private void ExecuteSwitchPage()
          {
               // Hides every page first, so only the page opened below stays visible.
               foreach (BaseMainPage page in menuPages)
                    page.Visible = false;

               if (currentPage != -1)
                    menuPages[currentPage].Close();

               // currentPage must change before the three updates below, because each of them
               // reads the new page's flags, camera values or model settings.
               currentPage = nextPage;
               UpdateControlVisbility();
               UpdateButtonVisibility();
               UpdatePlayerAndTitanModels();

               // ParentPage is assigned before Open so the page can reach this shell while it
               // opens.
               menuPages[currentPage].ParentPage = this;
               menuPages[currentPage].Open();

               // Gamepad handlers register after Open so they see the controls the page set up
               // while opening.
               menuPages[currentPage].RegisterGamepadHandlers();

               // Reports the page's class name as a screen view to the analytics tracker.
               GoogleAnalyticsTracker.View(menuPages[currentPage].GetType().Name);
          }

          public void UpdateButtonVisibility()
          {
               // Each button shows when its bit or the All bit is set; for example, Left|Right
               // shows buttons 0 and 2 and hides the left-middle one.
               ButtonFlags flags = menuPages[currentPage].ButtonVisibilityFlags;
               bool all = (flags & ButtonFlags.All) == ButtonFlags.All;

               ButtonBar[0].Visible = all || (flags & ButtonFlags.Left) == ButtonFlags.Left;
               // Every button is enabled again, whatever its visibility.
               ButtonBar[0].Enable = true;

               ButtonBar[1].Visible = all || (flags & ButtonFlags.LeftMiddle) == ButtonFlags.LeftMiddle;
               ButtonBar[1].Enable = true;

               ButtonBar[2].Visible = all || (flags & ButtonFlags.Right) == ButtonFlags.Right;
               ButtonBar[2].Enable = true;

               // A micro gamepad starts with the right button highlighted, since it has only the
               // confirm and back mappings.
               if (Input.ActiveDevice == DeviceType.GamePad && Input.GamePad.IsMicroGamePad)
               {
                    SelectNewButton(ButtonBar[2]);
               }
          }

          public void UpdateControlVisbility()
          {
               // Applies the active page's top-bar flags to the shared controls and reattaches
               // their handlers.
               TopMenuFlags flags = menuPages[currentPage].MenuVisbilityFlags;
               bool all = (flags & TopMenuFlags.All) == TopMenuFlags.All;

               topPanel.Visible = all || (flags & TopMenuFlags.TopMenu) == TopMenuFlags.TopMenu;
               topBackgroundPanel.Visible = all || (flags & TopMenuFlags.TopMenuBackground) == TopMenuFlags.TopMenuBackground;
               // The headline follows the BackButton bit, not a headline bit of its own.
               headlineLabel.Visible = all || (flags & TopMenuFlags.BackButton) == TopMenuFlags.BackButton;
               // With only Settings set, this first shows the back button and the Settings branch
               // below hides it again, so it ends up hidden.
               backButton.Visible = all || headlineLabel.Visible || (flags & TopMenuFlags.Settings) == TopMenuFlags.Settings;

               // Clearing the handlers first keeps repeated page switches from stacking Released
               // subscriptions.
               backButton.RemoveAllEventHandlers();
               menuButton.RemoveAllEventHandlers();

               if (menuPages[currentPage].ShowMenuButton)
               {
                    menuButton.DefaultMaterial.Name = "SettingsbuttonNormal";
                    menuButton.HoveredMaterial.Name = "SettingsbuttonMouseover";
                    menuButton.PressedMaterial.Name = "SettingsbuttonPressed";
                    menuButton.ActiveMaterial = new Material("SettingsbuttonGlow");

                    menuButton.Visible = true;

                    menuButton.Released += SwitchToSettings;
               }
               else
               {
                    menuButton.Visible = false;
               }

               if ((flags & TopMenuFlags.BackButton) == TopMenuFlags.BackButton)
               {
                    backButton.DefaultMaterial.Name = "BackbuttonNormal";
                    backButton.HoveredMaterial.Name = "BackbuttonMouseover";
                    backButton.PressedMaterial.Name = "BackbuttonPressed";
                    backButton.Visible = true;

                    backButton.Released += OnBackPressed;
               }
               else if ((flags & TopMenuFlags.Settings) == TopMenuFlags.Settings)
               {
                    backButton.Visible = false;
               }

               // The medal button is wired only in the online branch below, so offline it ignores
               // presses.
               medalButton.RemoveAllEventHandlers();

               if ((flags & TopMenuFlags.PlayerStats) == TopMenuFlags.PlayerStats)
               {
                    heroPanel.Visible = true;

                    if (Program.RootScene.PlayOffline == false && Program.RootScene.UserInfo != null)
                    {
                         UpdatePlayerStats();

                         medalButton.Released += SwitchToAccountPage;
                    }
                    else
                    {
                         // Offline or missing user data shows placeholder stats instead of account
                         // values.
                         goldLabel.Text = "0";
                         heroNameLabel.Text = "Offline";
                         accountLevelLabel.Text = "0";
                         accountLevelLabel.DefaultMaterial.Name = "Circleprogress01";
                    }
               }
               else
               {
                    // Without the PlayerStats bit, the medal panel is hidden together with the
                    // hero panel.
                    heroPanel.Visible = false;
                    medalPanel.Visible = false;
               }

               goldLabel.Visible = all || (flags & TopMenuFlags.GoldPanel) == TopMenuFlags.GoldPanel;
               // The gold icon always follows the gold label's visibility.
               goldImagePanel.Visible = goldLabel.Visible;

               UpdateUserAccountProperties();
          }

          public void UpdateUserAccountProperties()
          {
               if (Program.RootScene.UserInfo != null)
               {
                    SupporterIconVisible = Program.RootScene.UserInfo.IsEarlySupporter;
               }
          }

          public override void AssignReferences()
          {
               base.AssignReferences();

               // Without a BottomPanel, ButtonBar stays empty, and Open, Close and the click
               // handlers, which index entries 0 to 2, would fail.
               bottomPanel = GetChild<Panel>("BottomPanel");

               if (bottomPanel != null)
               {
                    // Each button is registered with HookManager under Button1 to Button3 in bar
                    // order and gets a glow material with a -6 pixel margin.
                    ButtonBar.Add(bottomPanel.GetChild<ActionButton>("LeftButton", true));
                    HookManager.RegisterElement(UIElementIdentifier.Button1, ButtonBar[0]);
                    ButtonBar[0].ActiveMaterial = new Material("StandardGlow");
                    ButtonBar[0].ActiveMaterial.PixelMargin = new Margin(-6);

                    ButtonBar.Add(bottomPanel.GetChild<ActionButton>("LeftMiddleButton", true));
                    HookManager.RegisterElement(UIElementIdentifier.Button2, ButtonBar[1]);
                    ButtonBar[1].ActiveMaterial = new Material("StandardGlow");
                    ButtonBar[1].ActiveMaterial.PixelMargin = new Margin(-6);

                    ButtonBar.Add(bottomPanel.GetChild<ActionButton>("RightButton", true));
                    HookManager.RegisterElement(UIElementIdentifier.Button3, ButtonBar[2]);
                    ButtonBar[2].ActiveMaterial = new Material("StandardGlow");
                    ButtonBar[2].ActiveMaterial.PixelMargin = new Margin(-6);
               }

               topPanel = GetChild<Panel>("TopPanel", true);
               topBackgroundPanel = GetChild<Panel>("TopPanelBackground", true);
               headlineLabel = GetChild<Label>("HeadlineLabel", true);
               headlineLabel.IgnoreInput = true;
               backButton = GetChild<ActionButton>("BackButton", true);

               goldLabel = GetChild<Label>("GoldLabel", true);
               // Gold label and icon take input, while the hero panel and its labels below are set
               // to ignore it.
               goldLabel.HandleInput = true;
               goldImagePanel = GetChild<Panel>("GoldIcon", true);
               goldImagePanel.HandleInput = true;

               heroPanel = GetChild<Panel>("HeroPanel", true);
               heroPanel.IgnoreInput = true;
               heroNameLabel = GetChild<Label>("HeroName", true);
               heroNameLabel.IgnoreInput = true;
               accountLevelLabel = GetChild<Label>("LevelLabel", true);
               accountLevelLabel.IgnoreInput = true;

               supporterLogoPanel = GetChild<Panel>("SupporterLogo", true);
               supporterLogoPanel.IgnoreInput = true;
               // Set after both heroNameLabel and supporterLogoPanel exist, because the setter
               // touches both.
               SupporterIconVisible = false;

               // Placeholder values shown until UpdatePlayerStats fills in real account data.
               goldLabel.Text = "0";
               heroNameLabel.Text = "";
               accountLevelLabel.Text = "0";
               accountLevelLabel.DefaultMaterial.Name = "Circleprogress01";

               // These lookups go through topPanel, and medalButton is looked up inside
               // medalPanel, so a missing MedalPanel child would fail here.
               menuButton = topPanel.GetChild<ActionButton>("SettingsButton");
               menuControlHint = topPanel.GetChild<Panel>("SettingsKey");
               backControlHint = topPanel.GetChild<Panel>("BackKey");
               medalControlHint = topPanel.GetChild<Panel>("MedalKey");
               menuButton.ActionState = ActionButtonState.None;
               menuButton.Visible = false;
               menuControlHint.DefaultMaterial.Name = "ControllerCrossTop";
               menuControlHint.Visible = false;
               backControlHint.Visible = false;

               medalPanel = topPanel.GetChild<Panel>("MedalPanel");
               topLabel = topPanel.GetChild<Label>("TopLabel", true);
               percentLabel = topPanel.GetChild<Label>("PercentLabel", true);
               medalButton = medalPanel.GetChild<Button>("MedalButton");

               salePanel = GetChild<Panel>("SalePanel", true);
               saleNumberLabel = salePanel.GetChild<Label>("SaleNumber", true);
               saleLabel = salePanel.GetChild<Label>("SaleLabel", true);
          }

          private void SwitchToSettings(BaseControl sender)
          {
               // Ignored while ActiveInputElements is non-null; otherwise it queues the settings
               // page for the next UpdateControl.
               if (ActiveInputElements == null)
                    SwitchToPage(typeof(SettingsPage));
          }

          private void SwitchToAccountPage(BaseControl sender)
          {
               // Same guard as SwitchToSettings, used for the medal button's Released event.
               if (ActiveInputElements == null)
                    SwitchToPage(typeof(AccountPage));
          }

          public override void InitializeCustomElements()
          {
               base.InitializeCustomElements();

               // The order of the AddPage calls below fixes each page's index; index 0
               // (MainHomePage) is the page the first UpdateControl opens.
               menuPages = new List<BaseMainPage>();

               // middlePanel has to be found before any AddPage call, because each one parents its
               // page under it.
               middlePanel = GetChild<Panel>("MiddlePanel", true);

               AddPage<MainHomePage>();
               AddPage<AuthenticationSelectionPage>();
               AddPage<AuthenticationPage>();
               AddPage<NicknamePage>();
               AddPage<HeroesCustomizePage>();
               AddPage<HeroesPage>();
               AddPage<HeroDetailsPage>();
               AddPage<TitanDetailsPage>();
               AddPage<ItemsPage>();
               AddPage<CraftingPage>();
               AddPage<FriendPage>();
               AddPage<ProgressPage>();
               AddPage<RenamePlayerPage>();
               AddPage<SettingsPage>();
               AddPage<SkillsPage>();
               AddPage<SkinsPage>();
               AddPage<TitansPage>();
               AddPage<VideoSettingsPage>();
               AddPage<AudioSettingsPage>();
               AddPage<DonationPage>();
               AddPage<CreditsPage>();
               AddPage<ItemPacksPage>();
               AddPage<BundleShopPage>();
               AddPage<ControlSettingsPage>();
               AddPage<NotificationsPage>();
               AddPage<AccountPage>();
               AddPage<IngameInterfacePage>();
               AddPage<RatingPage>();
               AddPage<VideoPage>();
               AddPage<ServerSelectionPage>();
          }

          private void AddPage<T>() where T : BaseMainPage, new()
          {
               // The page comes from the root scene's UI instance lookup, is hidden, initializes
               // its own elements and is then parented under middlePanel.
               BaseMainPage page = Program.RootScene.GetUIInstance<T>();

               page.Visible = false;
               menuPages.Add(page);
               page.InitializeCustomElements();

               middlePanel.Add(page);
          }

          protected virtual void Button1Clicked(BaseControl sender)
          {
               // Forwarded to the active page only while ActiveInputElements is null.
               if (ActiveInputElements == null)
                    menuPages[currentPage].Button1Clicked(sender);
          }

          protected virtual void Button2Clicked(BaseControl sender)
          {
               if (ActiveInputElements == null)
                    menuPages[currentPage].Button2Clicked(sender);
          }

          protected virtual void Button3Clicked(BaseControl sender)
          {
               if (ActiveInputElements != null)
                    return;

               // The right button doubles as a gamepad confirm: with no highlight, or with the
               // right button highlighted, the page handles it; otherwise the highlighted button's
               // action runs.
               if (activeButtonSelection == null || activeButtonSelection == ButtonBar[2])
               {
                    menuPages[currentPage].Button3Clicked(sender);
               }
               else
               {
                    HandleActiveButtonAButtonPress(sender);
               }
          }

          public void HandleActiveButtonAButtonPress(BaseControl sender)
          {
               // Maps the highlighted control to its handler; any other highlighted control makes
               // the confirm press do nothing.
               if (activeButtonSelection == ButtonBar[1])
               {
                    Button2Clicked(sender);
               }
               else if (activeButtonSelection == ButtonBar[0])
               {
                    Button1Clicked(sender);
               }
               else if (activeButtonSelection == menuButton)
               {
                    SwitchToSettings(sender);
               }
          }

          public override void GetPreloadData(BasePreloadData data)
          {
               // Registers the menu sound effects for preloading on top of the base panel's
               // preload data.
               base.GetPreloadData(data);

               // itemshop
               data.AddSound("itemshop");
               data.AddSound("buyitemingame");
               data.AddSound("itemavailible");

               // hero customize
               data.AddSound("equip");

               data.AddSound("menuselect");

               data.AddSound("skillmenuopen");
               data.AddSound("menuopenchest");
          }

          /// <summary>
          /// No-op here; derived pages can override it to react to stick movement.
          /// </summary>
          public virtual void HandleGamepadMovement(Point stickValue)
          {

          }

          public virtual void RegisterDefaultGamepadHandlers()
          {
               // Rebuilds the gamepad mapping from scratch, so mappings left by the previous page
               // do not carry over.
               CommandManager.Instance.GamePadControlMapping.Clear();
               InputNotificationElements.Clear();

               // Back and confirm are always mapped, even on a micro gamepad, which stops right
               // after them.
               CommandManager.Instance.GamePadControlMapping.Add(UIGamepadHandler.UIGamePadMapping[3], backButton);
               CommandManager.Instance.GamePadControlMapping.Add(UIGamepadHandler.UIGamePadMapping[2], ButtonBar[2]);

               if (Input.GamePad.IsMicroGamePad)
               {
                    return;
               }

               // Only buttons that are both visible and enabled get a mapping and an on-screen
               // hint; the right button gets only a hint here, since it was mapped above.
               for (int i = 0; i < 3; i++)
               {
                    if (ButtonBar[i] != null && ButtonBar[i].Visible && ButtonBar[i].Enable)
                    {
                         if (i < 2)
                              CommandManager.Instance.GamePadControlMapping.Add(UIGamepadHandler.UIGamePadMapping[i], ButtonBar[i]);

                         InputNotificationElements.Add(ButtonBar[i], UIGamepadHandler.ActionButtonMaterials[i]);
                    }
               }

               // Y and Create are mapped to the settings and medal buttons even while those
               // buttons are hidden.
               CommandManager.Instance.GamePadControlMapping.Add(GamePadButton.Y, menuButton);
               CommandManager.Instance.GamePadControlMapping.Add(GamePadButton.Create, medalButton);
          }

          public virtual BaseControl GetActiveElement()
          {
               return ButtonBar[selectedButton];
          }

          public override void Dispose()
          {
               // Close runs first so the button subscriptions and the back handler are removed
               // before the base panel is disposed.
               Close();
               base.Dispose();
          }

          protected override void UpdateControl()
          {
               base.UpdateControl();

               // This is where switches queued by SwitchToPage happen, once per update.
               if (nextPage != currentPage)
                    ExecuteSwitchPage();

               if (menuPages[currentPage].ShowTitanModel)
               {
                    if (menuTitanEffect != null)
                         menuTitanEffect.Effect.Run();
               }

               // Control hints appear only for a full gamepad, and each hint only while its
               // control is visible.
               bool controllerPressed = (Input.ActiveDevice == DeviceType.GamePad && !Input.GamePad.IsMicroGamePad);
               menuControlHint.Visible = controllerPressed && menuButton.Visible;
               backControlHint.Visible = controllerPressed && backButton.Visible;
               medalControlHint.Visible = controllerPressed && medalPanel.Visible;

               if (ButtonBar != null)
               {
                    foreach (ActionButton button in ButtonBar)
                    {
                         // A pressed bottom-bar button shrinks slightly to 0.99 scale as press
                         // feedback.
                         button.Scale = (button.IsPressed ? 0.99f : 1f);
                    }
               }

               if (Program.RootScene.UserInfo.IsDoubleGoldDay())
               {
                    // Seconds left until the next UTC midnight: 86400 minus the seconds elapsed
                    // today, so 22:30:15 UTC leaves 5385, shown as 01:29:45.
                    double seconds = new TimeSpan(1, 0, 0, 0).TotalSeconds - DateTime.UtcNow.TimeOfDay.TotalSeconds;

                    // The divisions are floating point, so each part is floored before
                    // ToString("00"). For example, 5385 s gives 5385/60 % 60 = 29.75, which is shown as
                    // "29".
                    saleNumberLabel.Text = Math.Floor(seconds / 3600).ToString("00") + ":" +
                    Math.Floor((seconds / 60) % 60).ToString("00") + ":" +
                    Math.Floor(seconds % 60).ToString("00");
               }
          }

          public void UpdatePlayerStats()
          {
               // Skips the whole refresh when there is no network client or no user info; the same
               // method handles UserInfoChangedEvent.
               if (Program.RootScene.NetworkClient != null)
               {
                    UserInfo userInfo = Program.RootScene.UserInfo;

                    if (userInfo != null)
                    {
                         goldLabel.Text = userInfo.Gold.ToString();

                         HeroName = userInfo.DisplayName;
                         heroNameLabel.Text = Program.RootScene.UserInfo.DisplayName;

                         // A hero sale shows its percentage; failing that, a double gold day swaps
                         // in its own caption and font sizes. Neither case changes the sale
                         // panel's visibility.
                         if (userInfo.IsHeroSale())
                         {
                              saleNumberLabel.Text = userInfo.SaleAmount + " %";
                         }
                         else if (userInfo.IsDoubleGoldDay())
                         {
                              saleLabel.Text = "Double Gold Day";
                              saleLabel.FontSize = 24;
                              saleNumberLabel.FontSize = 48;
                         }

                         // The medal shows only once the account has a display name; a medal
                         // category not listed below leaves the panel as it was.
                         if (userInfo.DisplayName != "")
                         {
                              switch (Program.RootScene.UserInfo.Medal)
                              {
                                   case MedalCategory.Iron:
                                   {
                                        medalPanel.Visible = true;
                                        medalPanel.DefaultMaterial.Name = "SkillMedalNormal";
                                        topLabel.Text = Localization.Get("skill_skill");
                                        percentLabel.Text = Localization.Get("account_skill_0");
                                        break;
                                   }

                                   case MedalCategory.Bronze:
                                   {
                                        medalPanel.Visible = true;
                                        medalPanel.DefaultMaterial.Name = "SkillMedalBronzeIngame";
                                        topLabel.Text = Localization.Get("skill_skill");
                                        percentLabel.Text = Localization.Get("account_skill_1");
                                        break;
                                   }

                                   case MedalCategory.Silver:
                                   {
                                        medalPanel.Visible = true;
                                        medalPanel.DefaultMaterial.Name = "SkillMedalSilverIngame";
                                        topLabel.Text = Localization.Get("skill_skill");
                                        percentLabel.Text = Localization.Get("account_skill_2");
                                        break;
                                   }

                                   case MedalCategory.Gold:
                                   {
                                        medalPanel.Visible = true;
                                        medalPanel.DefaultMaterial.Name = "SkillMedalGoldIngame";
                                        topLabel.Text = Localization.Get("skill_skill");
                                        percentLabel.Text = Localization.Get("account_skill_3");
                                        break;
                                   }

                                   case MedalCategory.Platinum:
                                   {
                                        medalPanel.Visible = true;
                                        medalPanel.DefaultMaterial.Name = "SkillMedalPlatinumIngame";
                                        topLabel.Text = Localization.Get("skill_skill");
                                        percentLabel.Text = Localization.Get("account_skill_4");
                                        break;
                                   }

                                   case MedalCategory.Diamond:
                                   {
                                        medalPanel.Visible = true;
                                        medalPanel.DefaultMaterial.Name = "SkillMedalDiamondIngame";
                                        topLabel.Text = Localization.Get("skill_skill");
                                        percentLabel.Text = Localization.Get("account_skill_5");
                                        break;
                                   }
                              }
                         }

                         // Passed by ref so the helper can update the level label's text and
                         // progress material together.
                         UIHelper.SetupLevelCircle(Program.RootScene.UserInfo.AccountLevel, Program.RootScene.UserInfo.AccountXP, ref accountLevelLabel);

                         // Notifications, models and the active page's content refresh after the
                         // stats, so all of them see the same user data.
                         UpdateNotifications();

                         UpdatePlayerAndTitanModels();

                         if (currentPage != -1)
                         {
                              menuPages[currentPage].RefresPageContent();
                         }
                    }
               }
          }

          public void SetSaleVisible(bool visible)
          {
               salePanel.Visible = visible;
          }

        private void UpdateNotifications()
          {
               // Rebuilt from scratch on every call, so earlier entries never pile up.
               Notifications.Clear();

               if (Program.RootScene.UserInfo != null)
               {
                    // One notification for each unclaimed reward, added before any other kind.
                    foreach (BaseReward reward in Program.RootScene.UserInfo.UnclaimedRewards)
                    {
                         UnclaimedRewardNotification unclaimedNotification = new UnclaimedRewardNotification();
                         unclaimedNotification.UnclaimedReward = reward;
                         Notifications.Add(unclaimedNotification);
                    }

                    // Without web view support, only reward notifications are kept, because the
                    // tutorial and website hints below are skipped.
                    if (Settings.SupportsWebView == false)
                    {
                         return;
                    }

                    if (Setup.DisableTutorialNotification == false)
                    {
                         Notifications.Add(new TutorialNotification
                         {
                              TutorialId = VideoTile.TutorialVideoType.Basic
                         });
                    }

                    // Accounts at level 2 or higher can also get the advanced tutorial and
                    // multi-platform website hints, each unless its Setup switch turns it off.
                    if (Program.RootScene.UserInfo.AccountLevel >= 2)
                    {
                         if (Setup.DisableAdvancedTutorialNotification == false)
                         {
                              Notifications.Add(new TutorialNotification
                              {
                                   TutorialId = VideoTile.TutorialVideoType.Advanced
                              });
                         }

                         if (Setup.DisablePcVersionNotification == false)
                         {
                              Notifications.Add(new WebSiteHintNotification
                              {
                                   WebsiteType = WebLinkTile.WebLinkType.MultiPlatform
                              });
                         }
                    }
               }
          }

          private void OnBackButtonPressed()
          {
               // On the main page the exit hint shows, and the press is still passed on below.
               if (Program.RootScene.IsMainPageOpen)
                    MonoDroidActivity.ShowBackButtonHint(Localization.Get("messagetext_exitgame"));

               // During a match the game scene handles the key; otherwise it acts like the menu
               // back button.
               if (Program.GameScene != null)
               {
                    Program.GameScene.OnBackButtonPressed();
               }
               else
               {
                    OnBackPressed(null);
               }  
          }
          
          public virtual void OnBackPressed(BaseControl sender)
          {
               // Ignored while some input element is active or before the first page opens.
               if (ActiveInputElements != null || currentPage == -1)
                    return;

               // The page's OnBack runs first; the switch to its PreviousPage is then queued for
               // the next UpdateControl.
               menuPages[currentPage].OnBack();

               if (menuPages[currentPage].PreviousPage != null)
                    SwitchToPage(menuPages[currentPage].PreviousPage);
          }

          public void UpdatePlayerAndTitanModels(int titanOverrideId = -1, int heroOverrideId = -1, int skinOverrideId = -1)
          {
               if (currentPage == -1)
                    return;

               // The camera always follows the active page, either through a rebuilt camera or by
               // moving the existing one, even when the model update below returns early.
               if (NeedsCameraReset)
               {
                    NeedsCameraReset = false;
                    camera = new LookAtCamera(menuPages[currentPage].CameraPosition, menuPages[currentPage].CameraTarget)
                    {

                         FOV = MathHelper.DegreeToRadians(45f) / 1.77f,
                         IsLocked = true
                    };
               }
               else
               {
                    camera.Position = menuPages[currentPage].CameraPosition;
                    camera.Target = menuPages[currentPage].CameraTarget;
               }

               if (Program.RootScene.CharacterData != null)
               {
                    var character = Program.RootScene.CharacterData;

                    HeroData heroData = null;
                    TitanData titanData = null;
                    SkinData skinData = null;

                    // Override mode starts only with a hero or skin override; a titan override on
                    // its own falls through to the random branch. With a hero override but no skin
                    // override, the skin is null, so that hero's base mesh is used.
                    if (heroOverrideId != -1 || skinOverrideId != -1)
                    {
                         heroData = heroOverrideId != -1 ? Program.RootScene.EquipmentManager.Get<HeroData>(heroOverrideId) : Program.RootScene.CharacterData.HeroData;
                         titanData = titanOverrideId != -1 ? Program.RootScene.EquipmentManager.Get<TitanData>(titanOverrideId) : Program.RootScene.CharacterData.TitanData;
                         skinData = skinOverrideId != -1 ? Program.RootScene.EquipmentManager.Get<SkinData>(skinOverrideId) : (heroOverrideId != -1) ? null : Program.RootScene.CharacterData.SkinData;
                    }
                    else
                    {
                         // Random picks happen only on the home page; other pages keep whatever
                         // models are already loaded.
                         if (!(menuPages[currentPage] is MainHomePage))
                            return;

                         if (Program.RootScene.EquipmentManager.EquipmentMap.Count == 0)
                         {
                              Log.Warning("EquipmentMap is empty, check server sql connection!");
                         }

                         // randomize
                         IList<HeroData> heroesList = Program.RootScene.EquipmentManager.GetAll<HeroData>();
                         IList<TitanData> titansList = Program.RootScene.EquipmentManager.GetAll<TitanData>();
                         IList<SkinData> skinsList = Program.RootScene.EquipmentManager.GetAll<SkinData>();

                         if (heroesList.Count > 0)
                              heroData = heroesList[RandomHelper.RandomInt(heroesList.Count)];

                         if (titansList.Count > 0)
                              titanData = titansList[RandomHelper.RandomInt(titansList.Count)];

                         List<SkinData> target = new List<SkinData>();
                         foreach (SkinData skin in skinsList)
                         {
                              if (heroData != null && heroData.Id == skin.HeroEquipmentId)
                                   target.Add(skin);
                         }

                         // A negative draw, or a hero with no skins, leaves skinData null so the
                         // hero's base mesh is used.
                         int random = RandomHelper.RandomInt(-1, target.Count);

                         if (random >= 0 && target.Count > 0)
                              skinData = target[random];
                         else
                              skinData = null;
                    }

                    currentHeroData = heroData;

                    // Mesh chosen in this order: skin mesh, then hero mesh, then empty, which
                    // skips building a player model.
                    string overridedHeroMeshName = skinData != null ? skinData.SkinMeshName : (heroData != null ? heroData.HeroMeshName : "");

                    if (overridedHeroMeshName == "LethalSuccubusBlond")
                         overridedHeroMeshName = "LethalSuccubusBlondMenu";

                    // Hides the hero and titan for the next drawn frame while the models change.
                    justChangedHero = true;

                    if (overridedHeroMeshName != "" && menuPages[currentPage].ShowPlayerModel)
                    {
                         if (heroData != null)
                         {
                              // The hero model is rebuilt only when the mesh name changes, so the
                              // same hero keeps its running animation.
                              if (playerModel == null || overridedHeroMeshName != playerModel.Mesh.Name)
                              {
                                   if (playerModel != null)
                                   {
                                        playerModel.Dispose();
                                        playerModel = null;
                                   }

                                   playerModel = new Model(overridedHeroMeshName);
                                   playerModel.LoadAnimations(overridedHeroMeshName == "LethalSuccubusBlondMenu" 
                                        ? new []{ "LethalSuccubusBlondAnimationMetaInfo" } : heroData.HeroAnimationNames);

                                   // The hero starts with the next entry of its "MenuIdle" group.
                                   AnimationData fa = playerModel.AnimationGroups.Get("MenuIdle").GetNext();

                                   if (playerModel.Animation != null)
                                        playerModel.Animation.PlayAnimation(fa);

                                   // Placement combines the scale for the hero type with the
                                   // page's player position.
                                   playerRenderMatrix = UnitHelper.GetHeroUIScaleMatrix(heroData.HeroType)*menuPages[currentPage].PlayerPosition;
                              }
                         }
                    }
                    
                    // With no titan data, the current titan model and effect are left as they are.
                    if (titanData != null)
                    {
                         if (titanModel != null)
                         {
                              titanModel.Dispose();
                              titanModel = null;
                         }

                         // On pages that do not show the titan, titanModel stays null after the
                         // dispose above.
                         if (menuPages[currentPage].ShowTitanModel)
                         {
                              if (titanData.UIMeshName != "")
                              {
                                   if (titanModel == null || titanData.UIMeshName != titanModel.Mesh.Name)
                                   {
                                        titanModel = new Model(titanData.UIMeshName);
                                        titanModel.LoadAnimations(titanData.AnimationNames);

                                        if (titanModel.Animation != null)
                                             titanModel.Animation.PlayAnimation(titanModel.AnimationGroups.Get("MenuIdle").GetNext());

                                        // Same composition as the hero: the titan-type scale times
                                        // the page's titan position.
                                        titanRenderMatrix = UnitHelper.GetTitanUIScaleMatrix(titanData.TitanType)*menuPages[currentPage].TitanPosition;
                                   }
                              }
                         }

                         if (menuTitanEffect != null)
                         {
                              // The previous menu effect always stops before a new one may start.
                              menuTitanEffect.Deactivate();
                         }

                         if (titanData.MenuEffectName != "")
                         {
                              // A titan with a menu effect is shown by the effect alone:
                              // titanModel is cleared, so DrawControl skips the mesh.
                              titanModel = null;
                              // The effect is placed at the scale matrix multiplied by the
                              // translation of the page's titan position.
                              menuTitanEffect = EditorEffect.Activate(titanData.MenuEffectName,
                                   UnitHelper.GetTitanUIScaleMatrix(titanData.TitanType)*menuPages[currentPage].TitanPosition.Translation);
                         }
                    }
               }
          }

          protected override void DrawControl()
          {
               base.DrawControl();

               if (sceneModels != null)
               {
                    // The backdrop meshes are drawn every frame, before the hero and titan.
                    foreach (Model sceneModel in sceneModels)
                    {
                         sceneModel.Draw();
                    }
               }

               if (currentPage != -1)
               {
                    if (menuPages[currentPage].ShowPlayerModel && playerModel != null)
                    {
                         // While the flag is set, the reaction is blended in and the click sound
                         // plays on every frame.
                         if (PlayVariantIdleAnimation)
                         {
                              var group = playerModel.AnimationGroups.Get("MenuReaction");
                              playerModel.Animation.BlendAnimation(group.GetNext());

                              currentHeroData.PlaySound(UnitSoundType.MenuHeroClick);
                         }

                         // When the current clip has finished, the next "MenuIdle" entry starts,
                         // which keeps the hero animating.
                         var fa = playerModel.UpdateAnimation();

                         if (fa != null && fa.Finished)
                         {
                              AnimationData ad = playerModel.AnimationGroups.Get("MenuIdle").GetNext();
                              playerModel.Animation.PlayAnimation(ad);
                         }

                         // Moves the hero to the front layer, ahead of the backdrop on Position2.
                         playerModel.Mesh.Material.DrawLayer = RenderLayer.Position1;
                         
                        // Skipped on the frame right after a model change; the flag is cleared at
                        // the end of this method.
                        if (!justChangedHero)
                         playerModel.Draw(ref playerRenderMatrix);
                    }

                    if (menuPages[currentPage].ShowTitanModel && titanModel != null)
                    {
                         AnimationData fa = titanModel.UpdateAnimation();

                         if (fa != null && fa.Finished)
                         {
                              titanModel.Animation.PlayAnimation(titanModel.AnimationGroups.Get("MenuIdle").GetNext());
                         }

                         titanModel.Mesh.Material.DrawLayer = RenderLayer.Position1;
                        if (!justChangedHero)
                         titanModel.Draw(ref titanRenderMatrix);
                    }

                    // The titan effect renders whenever the page shows the titan, whether or not a
                    // titan mesh exists.
                    if (menuPages[currentPage].ShowTitanModel)
                    {
                         if (menuTitanEffect != null)
                         {
                              menuTitanEffect.Effect.Render();
                         }
                    }

                    // Pages with their own camera animation pin the camera to their values; all
                    // other pages get the sway below.
                    if (menuPages[currentPage].PlayCameraAnimation)
                    {
                         camera.Target = menuPages[currentPage].CameraTarget;
                         camera.Position = menuPages[currentPage].CameraPosition;
                    }
                    else
                    {
                         Vector pos = camera.Position;
                         pos.X = menuPages[currentPage].CameraPosition.X;
                         // X stays fixed while Z and Y trace a circle: at angle 0 the camera sits
                         // 0.075 above the base Z with Y unchanged, and at π/2 it is offset 0.075
                         // in Y.
                         pos.Z = menuPages[currentPage].CameraPosition.Z + (float)Math.Cos(currentAngle) * cameraMovementRadius;
                         pos.Y = menuPages[currentPage].CameraPosition.Y + (float)Math.Sin(currentAngle) * cameraMovementRadius;

                         camera.Position = pos;
                         // Clamping the step to 0.2 keeps a long frame from jumping the camera,
                         // and the modulo keeps the angle below 360.
                         currentAngle = (currentAngle + MathHelper.Clamp(cameraMovementSpeed * Time.RenderDelta, 0f, 0.2f)) % 360f;
                    }
               }
               if (justChangedHero == true)
               {
                    // Cleared only after this frame skipped drawing, so the next frame draws the
                    // new models.
                    justChangedHero = false;
               }
          }

          public void ChangeButtonSelection(Point gamePadLeftStickPosition)
          {
               // Stick values beyond ±0.4 count; downward is checked first, so (0.5, -0.5) selects
               // the right button and does not move right.
               if (gamePadLeftStickPosition.Y < -0.4f)
               {
                    SelectNewButton(ButtonBar[2]);
                    return;
               }

               if (gamePadLeftStickPosition.X > 0.4f)
               {
                    SelectNextHorizontalButton(activeButtonSelection, false, true);
                    return;
               }

               if (gamePadLeftStickPosition.X < -0.4f)
               {
                    SelectNextHorizontalButton(activeButtonSelection, true, false);
               }
          }

          private void SelectNextHorizontalButton(Button current, bool moveLeft, bool moveRight)
          {
               // Moving past the outer buttons does nothing.
               if (current == ButtonBar[2] && moveRight ||
                   current == ButtonBar[0]  && moveLeft)
               {
                    return;
               }

               int index;
               // From either end the next button is the middle one; from the middle, or from no or
               // another selection, the next button is the end in the direction of travel.
               if (current == ButtonBar[0] || current == ButtonBar[2])
               {
                    index = 1;
               }
               else
               {
                    index = moveRight ? 2 : 0;
               }

               // A hidden or disabled target is skipped by recursing from it. For example, moving
               // right from button 0 with button 1 hidden ends on button 2, and the recursion
               // stops at the bar's edge.
               if (!ButtonBar[index].Enable || !ButtonBar[index].Visible)
               {
                    SelectNextHorizontalButton(ButtonBar[index], moveLeft, moveRight);
               }
               else
               {
                    SelectNewButton(ButtonBar[index]);
               }
          }

          public void SelectNewButton(ActionButton newButton)
          {
               // Only one button is active at a time; passing null clears the highlight.
               if (activeButtonSelection != null)
                    activeButtonSelection.Active = false;

               activeButtonSelection = newButton;

               if (activeButtonSelection != null)
                    activeButtonSelection.Active = true;
          }
     }
}
