/*
 * Builds an in-game HUD around one player and keeps three layouts as children: touch (tablet or
 * phone, chosen once from Setup.TabletControls), desktop and gamepad. Only one layout is shown and
 * enabled at a time. Each UpdateControl picks the layout that matches the active input device, and
 * ApplyLayout then rebinds the control fields to that layout's same-named children, carrying
 * visibility and restorable values over from the old instances. Most of those fields stay null
 * until ApplyLayout first runs, which AssignReferences does with the desktop layout. Tick runs
 * ProcessDeviceInput, which toggles popups, routes skill presses into the player's skill system
 * (also sending events as a multiplayer client) and turns stick input into movement or free camera
 * motion. Draw advances the notification and queued talk fades and marks overtime or sudden death
 * beside the game stats button.
 */
#region ================== Using Directives

using System;
using System.Collections.Generic;
using Delta.Engine;
using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Devices;
using Delta.Rendering.Cameras;
using Delta.Rendering.Particles.Emitters;
using Delta.UserInterface;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.LayoutProperties;
using Delta.UserInterface.Materials;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Preloading;
using System.Linq;
using SoulcraftArena.UI.Scenes;
using Delta.UserInterface.I18n;
using SoulcraftArena.Components;
using SoulcraftArena.AttributeModifiers;
using SoulcraftArena.Engine;
using SoulcraftArena.UI.Controls;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.Controller;
using SoulcraftArena.Skills;
using SoulcraftArena.Level;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies.Towers;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using Delta.Rendering;
using Delta.Utilities.Datatypes;
using SoulcraftArena.UI.Scenes.Popups.Menu;
using SoulcraftArena.UI.InGame.UILayout;
using SoulcraftArena.Equipment;
using Delta.ContentSystem.Warehouses;
using SoulcraftArena.Entities.Projectiles;
using Delta.ContentSystem;

#endregion

namespace SoulcraftArena.UI.InGame
{
    /// <summary>
    /// Represents the complete Heads-Up Display that is associated to a given <see cref="BasePlayer"/>. The display is
    /// divided into multiple element- and input groups comprised of different controls, which can be shown and hidden at
    /// will. For example the user will not be able interact with the in-game controls all the time, but only once a
    /// popup is opened.
    /// </summary>
    [HideFromEditor]
    public class Hud : SoulcraftPanel
    {
        #region --------------------------------------------------------------------- Constants and Fields --- //

        /// <summary>
        /// The constant percentage value by which the upper left and right corner are offset in the HUD.
        /// </summary>
        private const float     CornerOffset       = 0.17f;
        private const float     PotionCooldown     = 2.0f;
        /// <summary>
        /// Played for emoticon talk indices 6 through 10 and registered for preloading in
        /// GetPreloadData.
        /// </summary>
        private const string    tacticalChatSoundName  = "ping";
        /// <summary>
        /// Played for every emoticon talk index outside 6 through 10, and also preloaded.
        /// </summary>
        private const string    socialChatSoundName    = "sendchat";
        /// <summary>
        /// Public shop panels that ApplyLayout replaces with the active layout's instance on every
        /// layout switch, so outside holders of an earlier reference can end up with a hidden
        /// panel.
        /// </summary>
        public        ItemShopPanel ItemShopPanel;
        public        GoldShopPanel GoldShopPanel;

        /// <summary>
        /// Gates the normal skill path in ProcessDeviceInput. Any popup toggle clears it, and it is
        /// set back to true only after all six skill and recall inputs are released, so the press
        /// that toggled a panel cannot also fire a skill.
        /// </summary>
        public bool CanUseSkill;

        // Primary reference to the played player set in the constructor.
        private BasePlayer          usedPlayer;

        /// <summary>
        /// Icon of the next deck item that auto-buy would order; UpdateItemAutoBuy writes its
        /// material name and blend color.
        /// </summary>
        private Panel               shopButtonItemIconPanel;
        /// <summary>
        /// Shows the next deck item as "(level)  price", refreshed by UpdateItemAutoBuy.
        /// </summary>
        private Label               shopButtonItemSoulLabel;

        // Controls in the HUD group.
        private Button gameStatsButton;
        /// <summary>
        /// Hidden by HideHudControls and shown again by ShowHudControls.
        /// </summary>
        private MinimapPanel        minimapPanel;

        // Pop-up panels.
        public EmoticonsPanel       emoticonsPanel;
        /// <summary>
        /// Its selected skill is read before a layout switch and assigned to the new layout's
        /// instance afterwards.
        /// </summary>
        private SkillUpgradePanel   skillUpgradePanel;
        /// <summary>
        /// The result panel is opened by the GameStats input; hiding the whole HUD does not hide
        /// it.
        /// </summary>
        public ResultPanel          resultPanel;
        public MenuPanel            menuPanel;
        private SurrenderConfirmPanel surrenderConfirmPanel;
        public HeroOverviewPanel    heroOverviewPanel;
        private HeroInfoPanel       heroInfoPanel;
        private SkillInfoPanel      skillInfoPanel;
        private SkillUpgradeChoosePanel skillUpgradeChoosePanel;
        private ChatPanel           chatPanel;

        // Skill icon (ImageButton) texture parameters.
        private SkillButtonPanel    firstSkillButton;
        private SkillButtonPanel    secondSkillButton;
        private SkillButtonPanel    thirdSkillButton;
        private SkillButtonPanel    titanSkillButton;
        private SkillButtonPanel    fourthSkillButton;
        private SkillButtonPanel    teleportButton;

        // Controller parameters.
        private InputController     movementController;

        /// <summary>
        /// Reset to ControllerData.Zero at the start of each UpdateControl and filled by
        /// ProcessDeviceInput only while the primary movement stick is deflected. It is then either
        /// copied to the player or sent to the server.
        /// </summary>
        private ControllerData      movementControllerData;

        /// <summary>
        /// Stick to control the movement of a character by determining the directional component and applying it to the
        /// movement controller.
        /// </summary>
        public MouseStick           MoveMouseStick { get; private set; }

        /// <summary>
        /// Starts as ControllerData.Zero and is set to null each time IsSkillActivatable passes its
        /// checks.
        /// </summary>
        private ControllerData      lastMovementControllerData;

        // Private hud cache to bind elements by names for the different layouts.
        private Dictionary<string, BaseElement> hudElementCache;

        /// <summary>
        /// The single layout that is visible and enabled. ApplyLayout hides and disables the
        /// previous one before switching.
        /// </summary>
        private HudLayout currentLayout;
        private HudLayout desktopLayout;
        private HudLayout touchLayout;
        private HudLayout gamepadLayout;

        // Notification and talk parameters.
        private Label               notificationLabel;
        /// <summary>
        /// Rises above 1 during fade-in when the maximum is larger than 1. It is clamped to 1 only
        /// when written into the label's font color.
        /// </summary>
        private float               notificationAlpha;
        /// <summary>
        /// Fade-in threshold. Once the alpha passes it, the fade switches to fade-out, so a larger
        /// value keeps the label fully opaque for longer.
        /// </summary>
        private float               notificationMaxAlphaValue;
        private bool                notificationFadingIn;
        private bool                notificationFadingOut;
        /// <summary>
        /// Holds whether any skill input was held during the previous input pass with no popups
        /// open. While it is true, skill failure notifications are suppressed, so holding a key
        /// shows the reason once and not on every frame.
        /// </summary>
        private bool                waitForKeyUpBeforeNextNotification;
        /// <summary>
        /// Talk fade alpha that drives the chat panel's transparency. Its fixed fade-in threshold
        /// is 7.
        /// </summary>
        private float               talkAlpha;
        private bool                talkFadingIn;
        private bool                talkFadingOut;

        /// <summary>
        /// One held flag per skill input, kept between frames so that HandleSkill calls OnSkillDown
        /// only on the first frame of a press and OnSkillUp only once on release.
        /// </summary>
        private bool                firstSkillDown;
        private bool                secondSkillDown;
        private bool                thirdSkillDown;
        private bool                titanSkillDown;
        private bool                fouthSkillSkillDown;
        private bool                recallSkillDown;
		
        /// <summary>
        /// Drawn as a small square next to the game stats button while the game is in overtime or
        /// sudden death.
        /// </summary>
        private Material            overTimeMaterial;
        private Material            suddenDeathMaterial;

        /// <summary>
        /// Talk messages waiting to be shown one at a time. The prioritized queue is always drained
        /// before this one.
        /// </summary>
        private Queue<TalkMessage>  talkQueue;
        private Queue<TalkMessage>  prioritizedTalkQueue;

        // Network traffic display control.
        private long                lastIncoming;
        private long                incomingKBytesInSecond;

        private float               manualCamSpeedFactor;

        /// <summary>
        /// Cleared at the end of every Tick.
        /// </summary>
        private bool                nextInfoClickedThisFrame;

        // special variables for goldshop annoyance
        private float               remainingAnnoyPlayerWithGoldShopTime;
        private bool                showHatedGoldShopBecauseOfDead;

        // item shop button auto buy content
        private string currentItemMaterialName = "";
        private int currentItemSoulPrice = 0;
        private int currentItemLevel = 1;
        private Color currentItemBlendColor = Color.White;

        /// <summary>
        /// Time in milliseconds of the last accepted ToggleMenu call, used to ignore toggles that
        /// come within 500 ms.
        /// </summary>
        private long lastTimeToggledMs;
        #endregion ---------------------------------------------------------------- Constants and Fields --- //
        #region -------------------------------------------------------------------------------- Properties --- //

        /// <summary>
        /// Get the <see cref="BasePlayer"/> that is associated to the current HUD instance.
        /// </summary>
        private BasePlayer player
        {
            // Falls back to the alternative player while the primary player is inactive and the
            // alternative is active, so the HUD follows whichever body is playing. Code that uses
            // usedPlayer directly always addresses the primary player.
            get
            {
                if(usedPlayer != null && !usedPlayer.IsActive && usedPlayer.AlternativePlayer != null && usedPlayer.AlternativePlayer.IsActive)
                    return usedPlayer.AlternativePlayer;
                return usedPlayer;
            }

            set
            {
                usedPlayer = value;
            }
        }

        /// <summary>
        /// Gets the current health percentage of the player that is associated to this HUD instance.
        /// </summary>
        public float HealthPercentage
        {
            get
            {
                // Returns 0 when there is no player or no stat properties, without reading health.
                if(player == null || player.StatProperties == null)
                    return 0;

                // Current health as a fraction of the maximum from GetMaxHealth, measured on the
                // effective player.
                return player.Health/player.GetMaxHealth();
            }
        }

        /// <summary>
        /// Get or set the alpha of the red sunrounding albedo controlled by the player who is damaged. Setting the
        /// value to 0 will deactivate the effect.
        /// </summary>
        public float WarningAlpha { get; set; }

        /// <summary>
        /// True when none of six panels blocks input: the item shop, gold shop, menu, emoticons,
        /// result and surrender confirmation panels. The hero and skill info panels do not count
        /// here.
        /// </summary>
        private bool NoPopupPanelOpen
        {
            get
            {
                return !ItemShopPanel.BlockInput && !GoldShopPanel.BlockInput && !menuPanel.BlockInput && !emoticonsPanel.BlockInput && !resultPanel.BlockInput && !surrenderConfirmPanel.BlockInput;
            }
        }

        /// <summary>
        /// Determines wether one of the hud panels is visible.
        /// </summary>
        public bool AnyHudPanelActive
        {
            get
            {
                // Checks visibility of ten panels, including the hero and skill info panels. The
                // skill upgrade panel and the chat panel are not included.
                return ItemShopPanel.Visible || GoldShopPanel.Visible || menuPanel.Visible || emoticonsPanel.Visible ||
                       resultPanel.Visible || surrenderConfirmPanel.Visible || heroInfoPanel.Visible || heroOverviewPanel.Visible || skillInfoPanel.Visible || skillUpgradeChoosePanel.Visible;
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
                // Hiding the HUD also hides the chat panel and eight popup panels. The result,
                // skill info and skill upgrade panels keep their visibility. The null checks cover
                // calls made before the first ApplyLayout has bound the fields.
                base.Visible = value;
                if(!value)
                {
                    if(chatPanel != null)
                        chatPanel.Visible = false;
                    if(emoticonsPanel != null)
                        emoticonsPanel.Visible = false;
                    if(menuPanel != null)
                        menuPanel.Visible = false;
                    if(surrenderConfirmPanel != null)
                        surrenderConfirmPanel.Visible = false;
                    if(heroInfoPanel != null)
                        heroInfoPanel.Visible = false;
                    if(heroOverviewPanel != null)
                        heroOverviewPanel.Visible = false;
                    if(skillUpgradeChoosePanel != null)
                        skillUpgradeChoosePanel.Visible = false;
                    if(ItemShopPanel != null)
                        ItemShopPanel.Visible = false;
                    if(GoldShopPanel != null)
                        GoldShopPanel.Visible = false;
                }

            }
        }

        #endregion ----------------------------------------------------------------------------- Properties --- //
        #region --------------------------------------------------------------------------------- Methods --- //
        #region ------------------------------------------------------------------------ Constructor Method --- //

        /// <summary>
        /// Initializes a new instance of the Hud class for the specified <paramref name="setPlayer"/>.
        /// </summary>
        /// <param name="setPlayer">
        /// The specified player that is associated with the Hud.
        /// </param>
        public Hud(BasePlayer setPlayer)
        {
            // Construct references to all available popup panels and create input handlers.
            Identifier = "InGameHud";
            // Prioritized messages always go ahead of the normal talk queue in UpdateTalk.
            talkQueue = new Queue<TalkMessage>();
            prioritizedTalkQueue = new Queue<TalkMessage>();
            overTimeMaterial = new Material("TimeOvertime");
            suddenDeathMaterial = new Material("TimeSuddendeath");

            HorizontalAlignment = HorizontalAlignmentType.Stretch;
            VerticalAlignment = VerticalAlignmentType.Stretch;

            player = setPlayer;

            // Each layout is loaded, has its custom elements initialized and is added as a child.
            // All three exist at once; which one is visible is decided later by ApplyLayout.
            touchLayout = Setup.TabletControls ? (HudLayout)new TabletLayout(this) : new PhoneLayout(this);
            touchLayout.Load();
            touchLayout.InitializeCustomElements();
            Add(touchLayout);

            desktopLayout = new DesktopLayout(this);
            desktopLayout.Load();
            desktopLayout.InitializeCustomElements();
            Add(desktopLayout);

            gamepadLayout = new GamepadLayout(this);
            gamepadLayout.Load();
            gamepadLayout.InitializeCustomElements();
            Add(gamepadLayout);

            // Created here, but not read or filled in this class.
            hudElementCache   = new Dictionary<string, BaseElement>();

            // Gives lastMovementControllerData a non-null starting value.
            lastMovementControllerData = ControllerData.Zero;

            // Initialize control components.
            MoveMouseStick = new MouseStick(player, 20);
            // Binds the mouse stick to the first player's stick slot. ApplyLayout attaches it
            // again whenever a non-touch layout becomes active.
            Input.AttachToStick((int)PlayerIndex.FirstPlayer, MoveMouseStick);
            // With ReleaseCursor set, the mouse cursor is released. ProcessDeviceInput sets it
            // again whenever a popup is open or being opened.
            MoveMouseStick.ReleaseCursor = true;

            // Skills may be used right away; only popup toggles clear this flag.
            CanUseSkill = true;

            // Initialize notification label.
            notificationLabel = new Label
                {
                    Text                = "",
                    HorizontalAlignment = HorizontalAlignmentType.Center,
                    VerticalAlignment   = VerticalAlignmentType.Top,
                    Identifier          = "NotificationLabel",
                    HandleInput         = false,
                    Dynamic             = true,
                    FontSize            = 32,
                    FontColor           = Color.LightRed,

                    DefaultMaterial     = null,
                    ActiveMaterial      = null,
                    DisabledMaterial    = null,
                    Size                = new Size(0.4f, 0.05f),
                    Margin              = new Margin(0, 0.1f, 0, 0)
                };
            // Starts at alpha 0.2, but UpdateNotification rewrites the alpha on every draw while
            // UI rendering is on, so the label is effectively hidden until a notification fades
            // in.
            notificationLabel.FontColor = new Color(notificationLabel.FontColor, 0.2f);
            Add(notificationLabel);
        }

        #endregion --------------------------------------------------------------------- Constructor Method --- //
        #region ------------------------------------------------------------------------- Member Methods --- //

        /// <summary>
        /// Rebinds every control field to the child with the same identifier in the given layout.
        /// Each lookup gets the old reference so the new instance can inherit visibility and panel
        /// values; after that the old layout is hidden and disabled and the new one is applied to
        /// the effective player. A null layout leaves everything unchanged.
        /// </summary>
        private void ApplyLayout(HudLayout layout)
        {
            if(layout != null)
            {
                shopButtonItemIconPanel = GetPanelFromLayout<Panel>(layout, "ShopButtonItemIcon", shopButtonItemIconPanel);
                shopButtonItemSoulLabel = GetPanelFromLayout<Label>(layout, "ShopButtonItemSoulLabel", shopButtonItemSoulLabel);
                gameStatsButton = GetPanelFromLayout<Button>(layout, "GameStatsButton", gameStatsButton);

                firstSkillButton = GetPanelFromLayout<SkillButtonPanel>(layout, "FirstSkillButton", firstSkillButton);
                secondSkillButton = GetPanelFromLayout<SkillButtonPanel>(layout, "SecondSkillButton", secondSkillButton);
                thirdSkillButton = GetPanelFromLayout<SkillButtonPanel>(layout, "ThirdSkillButton", thirdSkillButton);
                // The identifier string must match the layout child's identifier exactly, or the
                // field becomes null.
                fourthSkillButton = GetPanelFromLayout<SkillButtonPanel>(layout, "FouthSkillButton", fourthSkillButton);
                titanSkillButton = GetPanelFromLayout<SkillButtonPanel>(layout, "TitanButton", titanSkillButton);
                // Only the titan button shows its gold price.
                if(titanSkillButton != null)
                    titanSkillButton.ShowGoldPrice = true;
                teleportButton = GetPanelFromLayout<SkillButtonPanel>(layout, "TeleportHomeButton", teleportButton);

                movementController = GetPanelFromLayout<InputController>(layout, "MovementController", movementController);

                minimapPanel = GetPanelFromLayout<MinimapPanel>(layout, "MinimapPanel", minimapPanel);
                chatPanel = GetPanelFromLayout<ChatPanel>(layout, "ChatPanel", chatPanel);
                emoticonsPanel = GetPanelFromLayout<EmoticonsPanel>(layout, "EmoticonsPanel", emoticonsPanel);
                resultPanel = GetPanelFromLayout<ResultPanel>(layout, "ResultPanel", resultPanel);
                menuPanel = GetPanelFromLayout<MenuPanel>(layout, "MenuPanel", menuPanel);
                surrenderConfirmPanel = GetPanelFromLayout<SurrenderConfirmPanel>(layout, "SurrenderConfirmPanel", surrenderConfirmPanel);
                heroInfoPanel = GetPanelFromLayout<HeroInfoPanel>(layout, "HeroInfoPanel", heroInfoPanel);
                heroOverviewPanel = GetPanelFromLayout<HeroOverviewPanel>(layout, "HeroOverviewPanel", heroOverviewPanel);
                skillUpgradeChoosePanel = GetPanelFromLayout<SkillUpgradeChoosePanel>(layout, "SkillUpgradeChoosePanel", skillUpgradeChoosePanel);
                ItemShopPanel = GetPanelFromLayout<ItemShopPanel>(layout, "ItemShopPanel", ItemShopPanel);
                GoldShopPanel = GetPanelFromLayout<GoldShopPanel>(layout, "GoldShopPanel", GoldShopPanel);

                // The skill shown in the info panel is saved before rebinding and reassigned
                // afterwards. Every layout must contain a SkillInfoPanel, because the result is
                // dereferenced without a check.
                ActiveSkill skillInfoPanelSkill = skillInfoPanel != null ? skillInfoPanel.Skill : null;
                skillInfoPanel = GetPanelFromLayout<SkillInfoPanel>(layout, "SkillInfoPanel", skillInfoPanel);
                skillInfoPanel.Skill = skillInfoPanelSkill;

                // The same save-and-restore is done for the upgrade panel's skill, with the same
                // requirement that the layout contains a SkillUpgradePanel.
                ActiveSkill skillUpgradePanelSkill = skillUpgradePanel != null ? skillUpgradePanel.Skill : null;
                skillUpgradePanel = GetPanelFromLayout<SkillUpgradePanel>(layout, "SkillUpgradePanel", skillUpgradePanel);
                skillUpgradePanel.Skill = skillUpgradePanelSkill;

                // Apply right visibility
                if(currentLayout != null)
                {
                    // Only one layout may draw and take input; the outgoing one is switched off
                    // before the new one is turned on.
                    currentLayout.Visible = false;
                    currentLayout.Enable = false;
                }
                currentLayout = layout;
                // Apply gets the effective player, which may be the alternative player.
                currentLayout.Apply(player);
                currentLayout.Visible = true;
                currentLayout.Enable = true;
                // Touch devices drive movement through the layout's own controls, so the mouse
                // stick is attached again only for keyboard, mouse and gamepad.
                if(Input.ActiveDevice != DeviceType.Touch)
                {
                    Input.AttachToStick((int)PlayerIndex.FirstPlayer, MoveMouseStick);
                }
            }
        }

        /// <summary>
        /// Looks up a typed child by identifier in the layout. When both the found element and the
        /// previous element exist, the new one copies the old one's visibility and, if it
        /// implements IRestorePanelValues, pulls its remaining state from the old one. It returns
        /// null when the layout is null or has no such child. On the first application the old
        /// element is null, so the new one keeps its own visibility.
        /// </summary>
        private T GetPanelFromLayout<T>(HudLayout layout, string identifier, BaseElement currentElement) where T : BaseElement
        {
            if(layout != null)
            {
                T panelElement = layout.GetChild<T>(identifier, true);
                if(panelElement != null && currentElement != null)
                {
                    panelElement.Visible = currentElement.Visible;

                    IRestorePanelValues iRestorePanelValues = panelElement as IRestorePanelValues;
                    if(iRestorePanelValues != null)
                    {
                        iRestorePanelValues.RestorePanelValues(currentElement); // read values from current Element
                    }
                }
                return panelElement;
            }
            return default(T);
        }

        /// <summary>
        /// Movement data is cleared before the base update. Each skill button is then bound to a
        /// fixed slot: first 0, second 1, third 2, fourth 3, titan 4, teleport 5, so the skill
        /// array needs at least six entries. Next comes the layout switch for the current device,
        /// then both auto-buy passes.
        /// </summary>
        protected override void UpdateControl()
        {
            movementControllerData = ControllerData.Zero;
            base.UpdateControl();

            //Set up skill props
            firstSkillButton.Apply(player, player.SkillSystem.Skills[0]);
            secondSkillButton.Apply(player, player.SkillSystem.Skills[1]);
            thirdSkillButton.Apply(player, player.SkillSystem.Skills[2]);
            titanSkillButton.Apply(player, player.SkillSystem.Skills[4]);
            fourthSkillButton.Apply(player, player.SkillSystem.Skills[3]);
            teleportButton.Apply(player, player.SkillSystem.Skills[5]);

            UpdateControllerVisibility();

            UpdateSkillsAutoBuy();
            UpdateItemAutoBuy();
        }

        private void UpdateItemAutoBuy()
        {
            // The cast fails with an exception if the override scene is some other non-null scene
            // type; a null scene stays null and only disables buying.
            GameScene gameScene = (GameScene)Program.OverrideScene;
            int startIndex = 0;
            // The timer advances every call, including calls that return early below.
            usedPlayer.AutoBuyingTimer += Time.TickDelta;

            // Finds the first deck index that is neither owned nor already ordered. For example,
            // with items 0 and 1 owned, item 2 ordered and a deck of 5, the scan stops at 3. When
            // every index is taken, it stops at the deck count.
            while((usedPlayer.OwnedItems.ContainsKey(startIndex) || usedPlayer.ItemIndicesOrderedToBuy.Contains(startIndex)) && startIndex < usedPlayer.CharacterData.CharacterItemDeck.Count)
            {
                startIndex++;
            }
            // Leaves without the five-second check or any button refresh when the index where the
            // scan stopped is itself owned or ordered.
            if(usedPlayer.OwnedItems.ContainsKey(startIndex) || usedPlayer.ItemIndicesOrderedToBuy.Contains(startIndex))
            {
                return;
            }

            // Buying runs at most once per five seconds of accumulated tick time. The timer is
            // reset when that point is reached, even if the conditions below prevent a purchase.
            if(usedPlayer.AutoBuyingTimer >= 5.0f)//producte a bit of lag, do it only every 5 sec
            {
                // Requires the auto-upgrade setting, a non-empty deck, a running game scene with a
                // level, and a closed item shop.
                if(Setup.AutoUpgradeItems && usedPlayer.CharacterData.CharacterItemDeck != null && usedPlayer.CharacterData.CharacterItemDeck.Count > 0 && gameScene != null && usedPlayer.ParentLevel != null && !ItemShopPanel.Visible)
                {
                    // Spends from a local copy of the soul count, ordering consecutive deck items
                    // until one is unaffordable or already ordered. For example, with 300 souls
                    // and the next two prices 200 and 150, the first is preordered, 100 remains,
                    // and the loop stops at the second.
                    long cashRemaining = usedPlayer.Souls;
                    while(startIndex < usedPlayer.CharacterData.CharacterItemDeck.Count && !usedPlayer.ItemIndicesOrderedToBuy.Contains(startIndex) && cashRemaining >= usedPlayer.CharacterData.CharacterItemDeck[startIndex].InGameSoulPrice)
                    {
                        cashRemaining -= usedPlayer.CharacterData.CharacterItemDeck[startIndex].InGameSoulPrice;

                        usedPlayer.PreorderItem(startIndex);
                        startIndex++;
                    }
                }
                usedPlayer.AutoBuyingTimer = 0;
            }

            // The button shows the item at the index after any new orders. Its icon is drawn at
            // half alpha when the player's current souls are below that item's price.
            if(startIndex < usedPlayer.CharacterData.CharacterItemDeck.Count)
            {
                currentItemMaterialName = usedPlayer.CharacterData.CharacterItemDeck[startIndex].MaterialName;
                currentItemLevel = usedPlayer.CharacterData.CharacterItemDeck[startIndex].CurrentLevel;
                currentItemSoulPrice = usedPlayer.CharacterData.CharacterItemDeck[startIndex].InGameSoulPrice;
                currentItemBlendColor = usedPlayer.Souls >= usedPlayer.CharacterData.CharacterItemDeck[startIndex].InGameSoulPrice ? Color.White : new Color(1,1,1,0.5f);
            }

            if(shopButtonItemIconPanel != null)
            {
                shopButtonItemIconPanel.DefaultMaterial.Name = currentItemMaterialName;
                shopButtonItemIconPanel.DefaultMaterial.BlendColor = currentItemBlendColor;
            }
            if(shopButtonItemSoulLabel != null)
            {
                shopButtonItemSoulLabel.Text = "(" + currentItemLevel + ")  " + currentItemSoulPrice;
            }
        }

        /// <summary>
        /// Levels skills automatically once per five seconds. The guard resets the timer whenever
        /// auto-skilling is off, there is no game scene or level, level playtime is 5 or less, no
        /// skill points remain, or an upgrade or hero info panel is visible. The five seconds
        /// therefore have to pass while all conditions hold.
        /// </summary>
        private void UpdateSkillsAutoBuy()
        {
            GameScene gameScene = (GameScene)Program.OverrideScene;
            if(!Setup.AutoUpgradeSkills || gameScene == null || usedPlayer.ParentLevel == null || usedPlayer.ParentLevel.Playtime <= 5 || usedPlayer.SkillPoints <= 0 || skillUpgradeChoosePanel.Visible || skillUpgradePanel.Visible || heroInfoPanel.Visible || heroOverviewPanel.Visible)
            {
                usedPlayer.AutoSkillingTimer = 0;
                return;
            }
            usedPlayer.AutoSkillingTimer += Time.TickDelta;
            if(usedPlayer.AutoSkillingTimer >= 5.0f)//producte a bit of lag, do it only every 5 sec
            {
                // Orders one skill per available skill point, recomputing the target from
                // ExpectedPostUpgradeSkillLevels on each pass.
                for(int i = usedPlayer.SkillPoints; i > 0; i--)
                {
                    // The minimum starts at 3. A learned skill can only lower it, and any
                    // unlearned eligible skill forces it to -1. OnDeath and Common slot types are
                    // skipped.
                    Int32 minLevel = 3;//store the lowest level available
                    Int32 mimimumSkillIndex = 0;//store the lowest skill the player can level up
                    Int32[] validSkillIndices = {0, 1, 2, 3, 4};
                    // search min skill level
                    for(int skill = 0; skill < usedPlayer.SkillSystem.Skills.Length; skill++)
                    {
                        ActiveSkill currentSkill = usedPlayer.SkillSystem.Skills[skill];
                        if(currentSkill != null && currentSkill.Type != SkillSlotType.OnDeath && currentSkill.Type != SkillSlotType.Common)
                        {
                            if(!currentSkill.Learned)
                                minLevel = -1;
                            else
                                minLevel = MathHelper.Min(minLevel, usedPlayer.ExpectedPostUpgradeSkillLevels[skill]);
                        }
                    }
                    // search skill with min skill level
                    for(int skill = 0; skill < validSkillIndices.Length; skill++)
                    {
                        ActiveSkill currentSkill = usedPlayer.SkillSystem.Skills[validSkillIndices[skill]];
                        if(currentSkill != null && (currentSkill == null || (currentSkill.Type != SkillSlotType.OnDeath && currentSkill.Type != SkillSlotType.Common)))
                            if(usedPlayer.ExpectedPostUpgradeSkillLevels[validSkillIndices[skill]] == minLevel)
                            {
                                mimimumSkillIndex = validSkillIndices[skill];
                                break;
                            }
                    }
                    usedPlayer.AutoSkillingTimer = 0;
                    usedPlayer.PreOrderSkill(mimimumSkillIndex);
                }

            }

        }

        /// <summary>
        /// Draws the HUD.
        /// </summary>
        public override void Draw()
        {
            // The floating experience, soul and gold numbers, together with both fade animations,
            // advance only while UI rendering is enabled, so notifications and talk pause while it
            // is off.
            if(Setup.RenderUI)
            {
                base.Draw();
                if(player.ExperienceNumbers != null)
                    player.ExperienceNumbers.Render();
                if(player.SoulNumbers != null)
                    player.SoulNumbers.Render();
                if(player.GoldNumbers != null)
                    player.GoldNumbers.Render();
                UpdateNotification();
                UpdateTalk();
            }

            GameScene gameScene = (GameScene)Program.OverrideScene;
            if(gameScene != null && usedPlayer != null && usedPlayer.ParentLevel != null)
                if(Visible)
                {
                    // A square as tall as the game stats button, placed 0.01 to its right. For
                    // example, a button with right edge 0.5, top 0.02 and height 0.04 gives a 0.04
                    // square at x 0.51. This marker is drawn even when UI rendering is off, as
                    // long as the HUD is visible.
                    Rectangle drawArea = new Rectangle(gameStatsButton.DrawArea.Right + 0.01f, gameStatsButton.DrawArea.Top, gameStatsButton.DrawArea.Height, gameStatsButton.DrawArea.Height);
                    if(gameScene.GameTimeProcessor.IsOvertime((int)usedPlayer.ParentLevel.GameMode.MaximumGameTime) )
                        overTimeMaterial.Draw(drawArea, drawArea);
                    // When overtime and sudden death are both reported, the two materials draw
                    // over the same square and sudden death ends up on top.
                    if(gameScene.GameTimeProcessor.IsSuddenDeath((int)usedPlayer.ParentLevel.GameMode.MaximumGameTime))
                        suddenDeathMaterial.Draw(drawArea, drawArea);
                }
        }

        /// <summary>
        /// Sets the control states of all active (single-touch interface) control panels to their default states.
        /// </summary>
        public void ResetControlStates()
        {
            // Resets the five skill buttons; the teleport button's state is left as it is.
            firstSkillButton.ControlState = ControlState.Default;
            secondSkillButton.ControlState = ControlState.Default;
            thirdSkillButton.ControlState = ControlState.Default;
            fourthSkillButton.ControlState = ControlState.Default;
            titanSkillButton.ControlState = ControlState.Default;
        }

        /// <summary>
        /// Resets the current player stats in the HUD.
        /// </summary>
        public void ResetPlayerStats()
        {
            // Does nothing before the first layout has been applied.
            if(currentLayout != null)
                currentLayout.ResetPlayerStats();
        }

        #region ---------------------------------------------------------- Notification System Methods --- //

        /// <summary>
        /// Activates the notification system to display the specified notification text.
        /// </summary>
        /// <param name="text">
        /// The message that will be displayed as notification.
        /// </param>
        private void ActivateNotification(string text)
        {
            // The default maximum is 6.
            ActivateNotification(text, 6.0f);
        }

        /// <summary>
        /// Activates the notification system to display the specified notification text.
        /// </summary>
        /// <param name="text">
        /// The message that will be displayed as notification.
        /// </param>
        private void ActivateNotification(string text, float maxAlphaValue)
        {
            // The text is always replaced. A call during fade-in only swaps the text and keeps the
            // current fade; a call at any other time, including during fade-out, restarts the fade
            // from 0.
            notificationLabel.Text = text;
            if(notificationFadingIn) return;

            notificationLabel.Visible     = true;
            notificationFadingIn          = true;
            notificationFadingOut         = false;

            notificationAlpha = 0.0f;
            notificationMaxAlphaValue = maxAlphaValue;

            notificationLabel.FontColor = new Color(notificationLabel.FontColor, notificationAlpha);
        }

        /// <summary>
        /// Updates the current notification.
        /// </summary>
        private void UpdateNotification()
        {
            // Update alpha parameter based on fade in phase.
            if(notificationFadingIn)
            {
                // Fades in at 3 per second and out at 2 per second. With the default maximum of 6,
                // the alpha crosses 1 after about 0.33 s and 6 after 2 s. It is then reset to 1
                // and falls to 0 in 0.5 s, when the label is hidden.
                notificationAlpha += Time.RenderDelta * 3.0f;

                // If alpha reached fade out limit, switch to fade out.
                if(notificationAlpha > notificationMaxAlphaValue)
                {
                    notificationFadingIn  = false;
                    notificationFadingOut = true;

                    notificationAlpha = 1.0f;
                }
            }

            // Update alpha parameter based on fade out phase.
            if(notificationFadingOut)
            {
                notificationAlpha -= Time.RenderDelta * 2.0f;

                // If alpha is reaching zero its time to hide the notification.
                if(notificationAlpha < 0.0f)
                {
                    notificationAlpha      = 0.0f;
                    notificationFadingOut  = false;
                    notificationLabel.Visible = false;
                }
            }

            // Values above 1 during fade-in are clamped, so the label simply stays opaque until
            // fade-out starts.
            notificationLabel.FontColor = new Color(notificationLabel.FontColor, MathHelper.Min(1.0f, notificationAlpha));
        }

        #endregion ------------------------------------------------------- Notification System Methods --- //
        #region ------------------------------------------------------------------ Talk System Methods --- //

        /// <summary>
        /// Activates the talk system to display the talk text and icons ingame on the HUD.
        /// </summary>
        public void ActivateTalk(int index)
        {
            // Uses the primary player, not the effective one returned by the player property.
            ActivateTalk(index, usedPlayer);
        }

        public void ActivateTalk(int index, BasePlayer talkingPlayer, bool isTeamMessage = false)
        {
            // The emoticon index decides the message text, and in the overload below also the
            // icon, the sound and an optional effect.
            ActivateTalk(index, talkingPlayer, EmoticonsPanel.GetIndexMessage(index), isTeamMessage);
        }

        public void ActivateTalk(int index, BasePlayer talkingPlayer, string message, bool isTeamMessage = false)
        {
            // The chat line has the form name, then a short team or global tag in parentheses,
            // then the message. The emoticon icon goes on the right and the speaker's hero tile on
            // the left.
            string isTeamText = isTeamMessage ? Localization.Get("chat_team_short") : Localization.Get("chat_global_short");
            ActivateTalk(EmoticonsPanel.GetIndexMaterialName(index),  talkingPlayer.CharacterData.HeroData.TileMaterialName, talkingPlayer.Name + " (" + isTeamText + "): " + message, Color.White);
            if(index > 5 && index < 11)//tactical msg
                Sound.Play(tacticalChatSoundName);
            else
                Sound.Play(socialChatSoundName);
            
            // A non-empty buff name for the index attaches a new EffectBuff to the talking player,
            // with that player as caster.
            string buffName = EmoticonsPanel.GetIndexPlayerEffect(index);
            if(!buffName.Equals(""))
            {
                EffectBuff eBuff = new EffectBuff(buffName, "", 10, 0);
                eBuff.Caster = talkingPlayer;
                eBuff.Activate(talkingPlayer);
            }
        }

        /// <summary>
        /// Activates the talk system to display the talk text and icons ingame on the HUD.
        /// </summary>
        public void ActivateTalk(string rightIcon, string leftIcon, string chatText, Color chatColor)
        {
            ActivateTalk(rightIcon, leftIcon, chatText, chatColor, false);
        }

        /// <summary>
        /// Activates the talk system to display the talk text and icons ingame on the HUD.
        /// </summary>
        public void ActivateTalk(string rightIcon, string leftIcon, string chatText, Color chatColor, bool important)
        {
            // Messages marked important skip ahead of all normal messages that are still waiting.
            if(important)
                prioritizedTalkQueue.Enqueue(new TalkMessage(rightIcon, leftIcon, chatText, chatColor));
            else
                talkQueue.Enqueue(new TalkMessage(rightIcon, leftIcon, chatText, chatColor));
        }

        /// <summary>
        /// Stops the current fade without emptying the queues. On the next UpdateTalk the alpha is
        /// 0 with no fade running, so the next queued message starts at once.
        /// </summary>
        public void DeactivateTalk()
        {
            talkFadingIn    = false;
            talkFadingOut   = false;

            talkAlpha = 0.0f;
        }

        /// <summary>
        /// Also empties both queues, so nothing further appears until new talk is queued.
        /// </summary>
        public void ClearTalk()
        {
            talkQueue.Clear();
            prioritizedTalkQueue.Clear();

            talkFadingIn    = false;
            talkFadingOut   = false;

            talkAlpha = 0.0f;
        }

        private void UpdateTalk()
        {
            // Update alpha parameter based on fade in phase.
            if(talkFadingIn)
            {
                // Same fade rates as notifications, but with a fixed threshold of 7: about 2.33 s
                // of fade-in, then a reset to 1 and 0.5 s of fade-out before the chat panel is
                // hidden.
                talkAlpha += Time.RenderDelta * 3.0f;

                // If alpha reached fade out limit, switch to fade out.
                if(talkAlpha > 7.0f)
                {
                    talkFadingIn  = false;
                    talkFadingOut = true;

                    talkAlpha = 1.0f;
                }
            }

            // Update alpha parameter based on fade out phase.
            if(talkFadingOut)
            {
                talkAlpha -= Time.RenderDelta * 2.0f;

                // If alpha is reaching zero its time to hide the notification.
                if(talkAlpha < 0.0f)
                {
                    talkAlpha      = 0.0f;
                    talkFadingOut  = false;
                    chatPanel.Visible = false;
                }
            }

            // Transparency is the complement of the alpha, so alpha 0 means fully transparent.
            chatPanel.Transparency = 1.0f - talkAlpha;

            // A new message starts only when the previous one has fully faded and no fade is
            // running, so messages show strictly one at a time with prioritized ones first.
            if(talkAlpha == 0.0f && !talkFadingOut && !talkFadingIn)
            {
                if(prioritizedTalkQueue.Count > 0)
                {
                    TalkMessage tMsg = prioritizedTalkQueue.Dequeue();
                    DisplayTalkMessage(tMsg);
                }
                else if(talkQueue.Count > 0)
                {
                    TalkMessage tMsg = talkQueue.Dequeue();
                    DisplayTalkMessage(tMsg);
                }
            }
        }

        /// <summary>
        /// Copies the message into the chat panel and starts fade-in from the current alpha, which
        /// is 0 whenever this is reached from UpdateTalk.
        /// </summary>
        private void DisplayTalkMessage(TalkMessage talkMessage)
        {
            chatPanel.ChatText = talkMessage.ChatText;
            chatPanel.ChatColor = talkMessage.ChatColor;
            chatPanel.RightIcon = talkMessage.RightIcon;
            chatPanel.LeftIcon = talkMessage.LeftIcon;

            chatPanel.Visible = true;
            talkFadingIn = true;
            talkFadingOut = false;
        }

        #endregion --------------------------------------------------------------- Talk System Methods --- //

        #region ---------------------------------------------------- Device and Keyboard Input Methods --- //

        /// <summary>
        /// Processes device input to simulate inputs of virtual controllers.
        /// </summary>
        private void ProcessDeviceInput()
        {
            // The camera is used without a null check in the movement section, so the current
            // camera must be a SoulcraftCamera whenever this runs outside server mode.
            SoulcraftCamera soulcraftCamera = BaseCamera.Current as SoulcraftCamera;
            //Variable that determines, which panels are open and closed.
            var panelsClosed = NoPopupPanelOpen;

            currentLayout.SetSpecialVisibility(NoPopupPanelOpen);

            #region ---------------------------------------------- Microgamepad Info Button Check --- //
            // The gamepad Back button steps through the info panel cycle in NextInfo.
            if(Input.GamePad.GetState(GamePadButton.Back) == InputState.Pressed)
                NextInfo();
            #endregion ------------------------------------------- Microgamepad Info Button Check --- //
            #region --------------------------------------------------------------- Popup Handling --- //

            // All popup and skill keys are ignored while the on-screen keyboard popup is open.
            if(!Program.RootScene.GetUIInstance<KeyboardPopup>().IsOpen)
            {
                // Each toggle also hides every other popup panel, so at most one of them stays
                // open.
                ProcessPopupOpenAndClose(GameInputAction.HeroInfo, heroOverviewPanel);

                ProcessPopupOpenAndClose(GameInputAction.ItemShop, ItemShopPanel);

                ProcessPopupOpenAndClose(GameInputAction.GameStats, resultPanel);

                ProcessPopupOpenAndClose(GameInputAction.EmoticonsPanel, emoticonsPanel);

                ProcessPopupOpenAndClose(GameInputAction.Surrender, surrenderConfirmPanel);

                ProcessPopupOpenAndClose(GameInputAction.Menu, menuPanel);

                // The Recall action also toggles the gold shop when it is enabled. Unlike the
                // toggles above, this does not clear CanUseSkill.
                if(player.GoldShopEnabled && InputCheckWithMicroGamePadSupport(GameInputAction.Recall))
                {
                    GoldShopPanel.ToggleOpenClose();
                    HidePopupPanels(GoldShopPanel);
                }
                #endregion ------------------------------------------------------------ Popup Handling --- //
                #region ---------------------------------------------------------- Active Skill Check --- //


                if(panelsClosed)
                {
                    var checkTitanSkill = false;
                    // A dead player can still use the titan button, which HandleSkill turns into
                    // an instant revive request when the button is in that mode.
                    if(player.IsDead)
                    {
                        HandleSkill(GameInputAction.TitanSkill, titanSkillButton, ref titanSkillDown, ref checkTitanSkill);
                    }
                    // Because && binds tighter than ||, skills run either in the normal state
                    // (skills allowed, shops, emoticons and menu closed, player alive) or whenever
                    // a hero or skill info or upgrade panel is visible. In that second case
                    // HandleSkill uses the keys to choose skills to upgrade.
                    if(CanUseSkill && !ItemShopPanel.Visible && !GoldShopPanel.Visible && !emoticonsPanel.Visible && !menuPanel.Visible && !player.IsDead ||
                            (heroInfoPanel.Visible || heroOverviewPanel.Visible || skillInfoPanel.Visible || skillUpgradeChoosePanel.Visible || skillUpgradePanel.Visible))
                    {
                        HandleSkill(GameInputAction.FirstSkill, firstSkillButton, ref firstSkillDown, ref checkTitanSkill);
                        HandleSkill(GameInputAction.SecondSkill, secondSkillButton, ref secondSkillDown, ref checkTitanSkill);
                        HandleSkill(GameInputAction.ThirdSkill, thirdSkillButton, ref thirdSkillDown, ref checkTitanSkill);
                        HandleSkill(GameInputAction.TitanSkill, titanSkillButton, ref titanSkillDown, ref checkTitanSkill);
                        HandleSkill(GameInputAction.FourthSkill, fourthSkillButton, ref fouthSkillSkillDown, ref checkTitanSkill);
                        HandleSkill(GameInputAction.Recall, teleportButton, ref this.recallSkillDown, ref checkTitanSkill);
                    }

                    // Remembers whether any skill input was held this frame; the next frame uses
                    // it to suppress repeated failure notifications.
                    waitForKeyUpBeforeNextNotification = checkTitanSkill;
                }
                else
                    MoveMouseStick.ReleaseCursor = true;

                #endregion ------------------------------------------------------- Active Skill Check --- //
            }

            #region ///////////////////////////////////////////////////// MOVE CONTROLLER INPUT ////==== //
            // A server has no local stick input, so it skips this section and keeps the movement
            // data cleared in UpdateControl.
            if(MultiplayerSystem.Instance.Mode != MultiplayerMode.Server)
            {
                Point movementStickDelta = InputHelper.GetStick(GameStickAction.MovementPrimary);

                // The secondary stick is read only with no popups open and not on a micro gamepad.
                Point secondaryMovement = panelsClosed && !Input.GamePad.IsMicroGamePad ? InputHelper.GetStick(GameStickAction.MovementSecondary) : Point.Zero;

                // Free camera takes over when the player has been dead for more than 1.5 s or died
                // during sudden death, or while the secondary stick is deflected.
                bool manualCamMoveActive = player.IsDead && (player.DeadTime > 1.5f || player.DiedWhileSuddenDeath);
                bool manualCamMoveSecondaryActive = secondaryMovement.X != 0 || secondaryMovement.Y != 0;

                soulcraftCamera.FreeMove = manualCamMoveActive || manualCamMoveSecondaryActive;

                if(soulcraftCamera.FreeMove)
                {
                    if(!GoldShopPanel.Visible && !ItemShopPanel.Visible)
                    {
                        // When dead, the primary stick steers the camera; otherwise the secondary
                        // stick does. Either way the delta is scaled by 10 and the player stops
                        // moving, and with a shop open the camera is held still.
                        Vector moveDir = manualCamMoveActive
                            ? new Vector(movementStickDelta, 0)
                            : new Vector(secondaryMovement, 0);
                        soulcraftCamera.ManualMoveDelta = moveDir * 10;
                        player.MovementData = ControllerData.Zero;
                    }
                    else
                    {
                        soulcraftCamera.ManualMoveDelta = Vector.Zero;
                        player.MovementData = ControllerData.Zero;
                    }
                }
                else
                {
                    if(movementStickDelta.X != 0 || movementStickDelta.Y != 0)
                    {
                        // Y is negated and the vector normalized, while the stick length is passed
                        // separately as magnitude. For example, a delta of (3, 4) gives length 5
                        // and direction (0.6, -0.8).
                        Vector vec = new Vector(movementStickDelta.X, -movementStickDelta.Y, 0);
                        vec.Normalize();

                        movementControllerData = InputController.ProcessControlsMoveThreshold(
                            movementStickDelta.Length, vec);

                        // OverrideAI is true only while the stick is deflected.
                        player.OverrideAI = true;
                    }
                    else
                        player.OverrideAI = false;
                }
            }
            #endregion ////////////////////////////////////////////////// MOVE CONTROLLER INPUT ////==== //

            // Re-enables skills once none of the six skill or recall inputs is held, ending the
            // lockout started by a popup toggle.
            if(!InputCheckWithMicroGamePadSupport(GameInputAction.FirstSkill)
               && !InputCheckWithMicroGamePadSupport(GameInputAction.SecondSkill)
               && !InputCheckWithMicroGamePadSupport(GameInputAction.ThirdSkill)
               && !InputCheckWithMicroGamePadSupport(GameInputAction.FourthSkill)
               && !InputCheckWithMicroGamePadSupport(GameInputAction.TitanSkill)
               && !InputCheckWithMicroGamePadSupport(GameInputAction.Recall))
            {
                CanUseSkill = true;
            }

            #region ////////////////////////////////////////////// ///|||||| SINGLEPLAYER/SERVER ||||| //// //

            if(MultiplayerSystem.Instance.Mode != MultiplayerMode.Client)
            {
                // On a server or in single player, movement applies only when there is no movement
                // controller or it is enabled, the player is active, and neither shop nor the
                // keyboard popup is open; otherwise the player is stopped.
                if((movementController == null || movementController.Enable)
                   && player.IsActive
                   && !ItemShopPanel.Visible && !GoldShopPanel.Visible && !Program.RootScene.GetUIInstance<KeyboardPopup>().IsOpen)
                {
                    player.MovementData = movementControllerData;
                }
                else
                {
                    player.MovementData = ControllerData.Zero;
                }

                #endregion ////////////////////////////////////////// \\\\\\|||||| SINGLEPLAYER/SERVER ||||| //// //
            }
            #region /////////////////////////////////////////////////////// ||||||| CLIENT ||||||| //// //
            else
            {
                if(!ItemShopPanel.Visible && !GoldShopPanel.Visible && !Program.RootScene.GetUIInstance<KeyboardPopup>().IsOpen && !soulcraftCamera.FreeMove)
                {
                    // The casts force a reference comparison, so an event is sent only when the
                    // data object differs from the last one sent. Repeated ControllerData.Zero is
                    // sent once, then suppressed until movement changes.
                    if(player.LastMovementData == null || (object)player.LastMovementData != (object)movementControllerData)
                    {
                        player.LastMovementData = movementControllerData;
                        player.MovementData = movementControllerData;

                        UpdateInputEvent newInputEvent = new UpdateInputEvent(movementControllerData);
                        MultiplayerSystem.Instance.EventManager.AddSendEvent(newInputEvent);
                    }
                }
                else
                {
                    // With a shop, the keyboard or free camera active, a single zero-movement
                    // event is sent and then suppressed until movement resumes.
                    if(player.LastMovementData == null || (object)player.LastMovementData != (object)ControllerData.Zero)
                    {
                        player.LastMovementData = ControllerData.Zero;
                        player.MovementData = ControllerData.Zero;

                        UpdateInputEvent newInputEvent = new UpdateInputEvent(ControllerData.Zero);
                        MultiplayerSystem.Instance.EventManager.AddSendEvent(newInputEvent);
                    }
                }
                #endregion //////////////////////////////////////////////// \\\\\\\|||||||  CLIENT ||||||| //// // // // // // // ////////// // //////
            }
        }

        /// <summary>
        /// A client sends a give-up event and also sets the winner locally. Team0 and Team1 each
        /// hand the win to the other; any other team leaves WinTeam unchanged.
        /// </summary>
        public void Surrender()
        {
            if(MultiplayerSystem.IsClient)
                MultiplayerSystem.Instance.EventManager.AddSendEvent(new ClientGiveUpEvent());
            switch(player.Team)
            {
                case UnitTeam.Team0:
                    player.ParentLevel.WinTeam = UnitTeam.Team1;
                    break;
                case UnitTeam.Team1:
                    player.ParentLevel.WinTeam = UnitTeam.Team0;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Opens the surrender confirmation on top of everything else, with IgnoreInput set on it.
        /// </summary>
        public void VerifySurrender()
        {
            HidePopupPanels(surrenderConfirmPanel);
            surrenderConfirmPanel.Visible = true;
            surrenderConfirmPanel.IgnoreInput = true;
        }

        /// <summary>
        /// Any toggle, opening or closing, clears CanUseSkill until all skill inputs are released.
        /// Opening also releases the first skill if it is active, so a held skill does not keep
        /// running behind the panel.
        /// </summary>
        private void ProcessPopupOpenAndClose(GameInputAction inputAction, IngamePanel ingamePanel)
        {
            if(InputCheckWithMicroGamePadSupport(inputAction))
            {
                ingamePanel.ToggleOpenClose();
                HidePopupPanels(ingamePanel);
                CanUseSkill = false;

                if(ingamePanel.Visible)
                {
                    MoveMouseStick.ReleaseCursor = true;
                    if(player.SkillSystem.Skills[0].IsActive)
                        player.SkillSystem.ReleaseSkill(SkillSlotType.First);
                }
            }
        }

        //Panel schließen durch auto zuschlagen und da Panel UI Input nicht mehr erkannt wird soll der Input noch über den SKill erkannt werden
        private static bool InputCheckWithMicroGamePadSupport(GameInputAction inputAction)
        {
            // Without a micro gamepad, the action's own binding decides. With one, the action
            // counts only while the FirstSkill input is detected together with the generic button
            // at the action's index.
            return (!Input.GamePad.IsMicroGamePad && InputHelper.Check(inputAction)) ||
                   Input.GamePad.IsMicroGamePad && InputHelper.Check(GameInputAction.FirstSkill) && Input.Generic.Buttons[(int)inputAction].Active;
        }

        public void ToggleMenu()
        {
            // Ignores toggles within 500 ms of the last accepted one. For example, after a toggle
            // at 1000 ms, a call at 1400 ms is ignored and one at 1501 ms goes through.
            if(Time.Milliseconds - lastTimeToggledMs > 500)
            {
                lastTimeToggledMs = Time.Milliseconds;

                menuPanel.ToggleOpenClose();
                HidePopupPanels(menuPanel);
            }
        }

        public void HideHudControls()
        {
            // Makes the minimap invisible and the five skill buttons fully transparent. The
            // teleport button is untouched, and the fields must already be bound.
            minimapPanel.Visible = false;
            firstSkillButton.Transparency = 1.0f;
            secondSkillButton.Transparency = 1.0f;
            thirdSkillButton.Transparency = 1.0f;
            titanSkillButton.Transparency = 1.0f;
            fourthSkillButton.Transparency = 1.0f;
        }

        public void ShowHudControls()
        {
            // The reverse of HideHudControls, with null checks for the skill buttons only.
            minimapPanel.Visible = true;
            if(firstSkillButton != null)
                firstSkillButton.Transparency = 0;
            if(secondSkillButton != null)
                secondSkillButton.Transparency = 0;
            if(thirdSkillButton != null)
                thirdSkillButton.Transparency = 0;
            if(titanSkillButton != null)
                titanSkillButton.Transparency = 0;
            if(fourthSkillButton != null)
                fourthSkillButton.Transparency = 0;
        }

        /// <summary>
        /// Each panel stays visible only if it is the given control and was already visible, so
        /// passing null hides all eleven panels. Callers toggle a panel first and call this
        /// afterwards, so the toggled panel keeps its new state. The chat panel is not affected.
        /// </summary>
        public void HidePopupPanels(BaseControl ignoreControl)
        {
            menuPanel.Visible            = (ignoreControl == menuPanel             && menuPanel.Visible);
            surrenderConfirmPanel.Visible = (ignoreControl == surrenderConfirmPanel && surrenderConfirmPanel.Visible);
            skillUpgradePanel.Visible    = (ignoreControl == skillUpgradePanel     && skillUpgradePanel.Visible);
            ItemShopPanel.Visible        = (ignoreControl == ItemShopPanel         && ItemShopPanel.Visible);
            GoldShopPanel.Visible        = (ignoreControl == GoldShopPanel         && GoldShopPanel.Visible);
            emoticonsPanel.Visible       = (ignoreControl == emoticonsPanel        && emoticonsPanel.Visible);
            resultPanel.Visible          = (ignoreControl == resultPanel           && resultPanel.Visible);
            heroInfoPanel.Visible         = (ignoreControl == heroInfoPanel          && heroInfoPanel.Visible);
            heroOverviewPanel.Visible         = (ignoreControl == heroOverviewPanel          && heroOverviewPanel.Visible);
            skillInfoPanel.Visible        = (ignoreControl == skillInfoPanel        && skillInfoPanel.Visible);
            skillUpgradeChoosePanel.Visible = (ignoreControl == skillUpgradeChoosePanel && skillUpgradeChoosePanel.Visible);
        }

        private void ViewSkillActivationPreventReason(SkillActivationPreventReason reason)
        {
            // While a skill input was held in the previous pass, no failure reason is shown.
            if(waitForKeyUpBeforeNextNotification)
                return;

            switch(reason)
            {
                case SkillActivationPreventReason.NoCaster:
                    ActivateNotification(Localization.Get("skill_msg_no_caster_set"));
                    break;
                case SkillActivationPreventReason.NotEnabled:
                    ActivateNotification(Localization.Get("skill_msg_not_enabled"));
                    break;
                case SkillActivationPreventReason.NotEnoughEnergy:
                    ActivateNotification(Localization.Get("skill_msg_not_enough_energy"));
                    break;
                case SkillActivationPreventReason.NotEnoughGold:
                    ActivateNotification(Localization.Get("skill_msg_not_enough_gold"));
                    break;
                case SkillActivationPreventReason.OnCooldown:
                    ActivateNotification(Localization.Get("skill_msg_on_cooldown"));
                    break;
                case SkillActivationPreventReason.None:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns false for a disabled button, a button without a skill, an inactive player, or a
        /// paused or frozen level. Otherwise it returns true even if the skill will refuse to fire;
        /// it only displays the skill's prevent reason, looked up by casting the slot type to an
        /// array index, and skips the All type.
        /// </summary>
        private bool IsSkillActivatable(SkillButtonPanel skillButton)
        {
            if(!skillButton.Enable || skillButton.Skill == null)
                return false;

            if(player != null && player.IsActive)
            {
                if(player.ParentLevel != null)
                {
                    if(player.ParentLevel.IsPaused || player.ParentLevel.IsFreezed)
                        return false;
                }

                // simulate jump in ControllerData
                lastMovementControllerData = null;

                if(skillButton.Skill.Type != SkillSlotType.All)
                    ViewSkillActivationPreventReason(player.SkillSystem.Skills[(int)skillButton.Skill.Type].SkillActivationPreventReason); // view precise fail information

                return true;
            }

            return false;
        }

        /// <summary>
        /// Each call advances one step: overview, then skill info for the first, second, third,
        /// titan and fourth buttons, with the counter text going from 0/6 to 5/6, then the hero
        /// info panel at 6/6. Skills are matched by reference. From the hero info panel, a further
        /// call takes the last branch, which reopens the overview on non-micro gamepads and does
        /// nothing on a micro gamepad.
        /// </summary>
        public void NextInfo()
        {
            #region steps
            // everything closed => HeroOverviewPanel
            // HeroOverviewPanel => 1/x SkillInfoPanel
            // SkillInfoPanel => 2/x SkillInfoPanel
            // SkillInfoPanel => 3/x SkillInfoPanel
            // SkillInfoPanel => 4/x SkillInfoPanel
            // SkillInfoPanel => 5/x SkillInfoPanel
            // SkillInfoPanel => 6/x HeroInfoPanel => Close all
            #endregion

            var count = 6;//0/6 to 6/6

            if(heroOverviewPanel.Visible)
            {
                skillInfoPanel.Skill = firstSkillButton.Skill;
                skillInfoPanel.ToggleOpenClose();
                // Opens skill info for the first button and hides the overview through
                // HidePopupPanels.
                skillInfoPanel.HelpText = Localization.Get("button_help") + " 1/" + count;
                HidePopupPanels(skillInfoPanel);
            }
            else if(skillInfoPanel.Visible)
            {
                if(skillInfoPanel.Skill == firstSkillButton.Skill)
                {
                    skillInfoPanel.Skill = secondSkillButton.Skill;
                    skillInfoPanel.HelpText = Localization.Get("button_help") + " 2/" + count;
                    return;
                }
                if(skillInfoPanel.Skill == secondSkillButton.Skill)
                {
                    skillInfoPanel.Skill = thirdSkillButton.Skill;
                    skillInfoPanel.HelpText = Localization.Get("button_help") + " 3/" + count;
                    return;
                }
                if(skillInfoPanel.Skill == thirdSkillButton.Skill)
                {
                    skillInfoPanel.Skill = titanSkillButton.Skill;
                    skillInfoPanel.HelpText = Localization.Get("button_help") + " 4/" + count;
                    return;
                }
                if(skillInfoPanel.Skill == titanSkillButton.Skill)
                {
                    skillInfoPanel.Skill = fourthSkillButton.Skill;
                    skillInfoPanel.HelpText = Localization.Get("button_help") + " 5/" + count;
                    return;
                }
                if(skillInfoPanel.Skill == fourthSkillButton.Skill)
                {
                    heroInfoPanel.ToggleOpenClose();
                    heroInfoPanel.HelpText = Localization.Get("button_help") + " 6/" + count;
                    HidePopupPanels(heroInfoPanel);
                }
            }
            else if(!Input.GamePad.IsMicroGamePad)//because the info button is used for cycle menu
            {
                // Toggles the overview and hides all other popup panels.
                heroOverviewPanel.ToggleOpenClose();
                heroOverviewPanel.HelpText = Localization.Get("button_help") + " 0/" + count;
                HidePopupPanels(heroOverviewPanel);
            }
        }

        /// <summary>
        /// Edge-triggered handling of one skill input. The first frame of a press requests an
        /// instant revive, drives the upgrade panel, or presses the skill; the frame after release
        /// calls OnSkillUp. While an info or upgrade panel is open, input is ignored entirely
        /// whenever the left mouse button is down or pressed.
        /// </summary>
        private void HandleSkill(GameInputAction gameInputAction, SkillButtonPanel skillButton, ref bool isDown, ref bool anySkillChecked)
        {
            if(InputCheckWithMicroGamePadSupport(gameInputAction))
            {
                if(heroInfoPanel.Visible || skillInfoPanel.Visible || skillUpgradePanel.Visible)
                {
                    //IgnoreInput not working well for microgamepads, so ignore any input if mouse is down
                    if(Input.Mouse.GetState(MouseButton.LeftButton) == InputState.Down
                        || Input.Mouse.GetState(MouseButton.LeftButton) == InputState.Pressed)
                        return;

                }

                if(!isDown)
                {
                    isDown = true;

                    if(player.IsDead && skillButton.IsInstantReviceMode)
                    {
                        // Only the revive request is sent; nothing is pressed locally.
                        MultiplayerSystem.Instance.EventManager.AddSendEvent(new TryInstantReviveEvent());
                    }
                    else
                        if(heroInfoPanel.Visible || heroOverviewPanel.Visible || skillInfoPanel.Visible || skillUpgradePanel.Visible)
                        {
                            // With skill points left, a key press buys the matching skill
                            // immediately. Without points, it selects that skill for viewing, and
                            // pressing the already shown skill closes the upgrade panel.
                            if(usedPlayer.SkillPoints > 0)
                            {
                                skillUpgradePanel.Skill = skillButton.Skill;
                                skillUpgradePanel.BuySelectedSkill();
                            }
                            else
                            {
                                if(skillUpgradePanel.Skill == skillButton.Skill && skillUpgradePanel.Visible)
                                {
                                    skillUpgradePanel.ToggleOpenClose();
                                    HidePopupPanels(skillUpgradePanel);
                                    return;
                                }
                                skillUpgradePanel.Skill = skillButton.Skill;
                            }
                            if(!skillUpgradePanel.Visible)
                            {
                                skillUpgradePanel.ToggleOpenClose();
                                HidePopupPanels(skillUpgradePanel);
                            }
                            // This path returns before marking the input as checked, so it does
                            // not suppress notifications on the next frame.
                            return;
                        }
                        else
                            OnSkillDown(skillButton);
                }
                anySkillChecked = true;
            }
            else if(isDown)
            {
                OnSkillUp(skillButton);
                isDown = false;
            }
        }

        /// <summary>
        /// A client sends the press to the server and still presses the skill locally in the same
        /// call.
        /// </summary>
        private void OnSkillDown(SkillButtonPanel skillButton)
        {
            if(!IsSkillActivatable(skillButton)) return;

            if(MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
            {
                MultiplayerSystem.Instance.EventManager.AddSendEvent(
                        new ClientSkillDownEvent(skillButton.Skill.Type));
            }

            player.SkillSystem.PressSkill(skillButton.Skill.Type);
        }

        /// <summary>
        /// The release is also checked through IsSkillActivatable and mirrored to the server in
        /// client mode.
        /// </summary>
        private void OnSkillUp(SkillButtonPanel skillButton)
        {
            if(!IsSkillActivatable(skillButton)) return;

            if(MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
            {
                MultiplayerSystem.Instance.EventManager.AddSendEvent(
                        new ClientSkillUpEvent(skillButton.Skill.Type));
            }
            player.SkillSystem.ReleaseSkill(skillButton.Skill.Type);
        }

        private void UpdateControllerVisibility()
        {
            // Touch input needs the skill buttons to handle taps themselves. Keyboard and gamepad
            // input come through HandleSkill, so there the buttons stop handling input and the
            // matching layout is applied only when it differs from the current one.
            if(Input.ActiveDevice == DeviceType.Touch)
            {
                // Make sure that hud controls are active, so that the player can interact with them.
                UpdateHandleInputsForControls(true);

                if(currentLayout != touchLayout && touchLayout != null)
                    ApplyLayout(touchLayout);
            }
            else
            {
                // If active device is keyboard or gamepad, make sure that hud controls are no longer handled by the
                // HUD.
                UpdateHandleInputsForControls(false);

                if(Input.ActiveDevice == DeviceType.GamePad)
                {
                    if(currentLayout != gamepadLayout && gamepadLayout != null)
                        ApplyLayout(gamepadLayout);
                }
                else
                {
                    if(currentLayout != desktopLayout && desktopLayout != null)
                        ApplyLayout(desktopLayout);
                }
            }
        }

        /// <summary>
        /// Affects the five skill buttons; the teleport button's HandleInput is never changed here.
        /// </summary>
        private void UpdateHandleInputsForControls(bool enable)
        {
            firstSkillButton.HandleInput = enable;
            secondSkillButton.HandleInput = enable;
            thirdSkillButton.HandleInput = enable;
            titanSkillButton.HandleInput = enable;
            fourthSkillButton.HandleInput = enable;
        }

        #endregion ------------------------------------------------- Device and Keyboard Input Methods --- //

        /// <summary>
        /// Assigns the HUD controls with their references.
        /// </summary>
        public override void AssignReferences()
        {
            // The HUD panel itself stops handling input while its children keep theirs. All
            // layouts are hidden first, then the desktop layout is applied, which binds every
            // field and makes it visible.
            base.AssignReferences();

            HandleInput = false;
            IgnoreInput = true;
            if(desktopLayout != null)
                desktopLayout.Visible = false;
            if(gamepadLayout != null)
                gamepadLayout.Visible = false;
            if(touchLayout != null)
                touchLayout.Visible = false;

            ApplyLayout(desktopLayout);
        }

        /// <summary>
        /// Gets all requirements (textures, sounds etc.) for the HUD.
        /// </summary>
        /// <param name="data">
        /// A container of objects that need to be loaded for the HUD.
        /// </param>
        public override void GetPreloadData(Delta.Utilities.Helpers.Preloading.BasePreloadData data)
        {
            // Registers both chat sounds so they are loaded before the first talk message plays.
            base.GetPreloadData(data);
            data.AddSound(tacticalChatSoundName);
            data.AddSound(socialChatSoundName);
        }

        public void ResetTimers()
        {
            emoticonsPanel.ResetCountdown();
        }

        /// <summary>
        /// Updates the HUD for each method execution.
        /// </summary>
        protected override void Tick()
        {
            // Device input is processed after the base tick; the emoticon delay and the per-frame
            // info flag are updated after that.
            base.Tick();
            ProcessDeviceInput();

            emoticonsPanel.UpdateDelay();

            nextInfoClickedThisFrame = false;
        }

        public void NotifyUnitKill(BaseUnit destroyer, BaseUnit casualty)
        {
            // Only score-relevant units, players and towers produce a kill message.
            if(!casualty.ScoreRelevant && !(casualty is BasePlayer) && !(casualty is BaseTower))
                return;

            // Players are named directly, while other units use their localized name key. When a
            // killer or victim is flagged as an alternative player, its linked player's name is
            // shown instead.
            string destroyerName = destroyer is BasePlayer ? destroyer.Name : Localization.Get(destroyer.LocalizationNameKey);
            string casualtyName = casualty is BasePlayer ? casualty.Name : Localization.Get(casualty.LocalizationNameKey);

            string message = casualty is BaseTower ? Localization.Get("msg_game_destroyed") : Localization.Get("msg_game_killed");
            Color color = casualty is BaseTower ? Color.Red : Color.White;

            //check alternative player name
            var killerPlayer = destroyer as BasePlayer;
            if(killerPlayer != null && killerPlayer.IsAlternativePlayer && killerPlayer.AlternativePlayer != null)
            {
                destroyerName = killerPlayer.AlternativePlayer.Name;
            }
            var casualtyPlayer = casualty as BasePlayer;
            if(casualtyPlayer != null && casualtyPlayer.IsAlternativePlayer && casualtyPlayer.AlternativePlayer != null)
            {
                casualtyName = casualtyPlayer.AlternativePlayer.Name;
            }

            // Empty names fall back to a generic localized player, tower or creep name.
            if(string.IsNullOrEmpty(casualtyName))
            {
                if(casualtyPlayer != null)
                    casualtyName = Localization.Get("name_player");
                else if(casualty is BaseTower)
                    casualtyName = Localization.Get("name_tower");
                else
                    casualtyName = Localization.Get("name_creep");
            }

            if(string.IsNullOrEmpty(destroyerName))
            {
                if(killerPlayer != null)
                    destroyerName = Localization.Get("name_player");
                else if(destroyer is BaseTower)
                    destroyerName = Localization.Get("name_tower");
                else
                    destroyerName = Localization.Get("name_creep");
            }

            var chatText = destroyerName + " " + message + " " + casualtyName;

            // The victim's portrait goes on the right and the killer's on the left, in white, or
            // red for a destroyed tower.
            ActivateTalk(casualty.PortraitTextureName, destroyer.PortraitTextureName, chatText, color);
        }

        #endregion ---------------------------------------------------------------------- Member Methods --- //
        #endregion ----------------------------------------------------------------------------------- Methods --- //

        public static readonly float ButtonSizeMultiplier = 0.8f;
    }
}
