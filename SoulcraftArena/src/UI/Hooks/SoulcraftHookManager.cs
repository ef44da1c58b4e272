/*
 * Registers hooks that react to UI activations by re-running a notification check, and defines the
 * string identifiers that hooks and lookups use to name UI elements. RegisterNotificationHooks
 * builds two NotificationHook objects and adds them as permanent hooks. One fires when the main
 * page is activated as a page, and the other fires when the reward page is activated as a pop-up.
 * Both callbacks call CheckForNotifications. That method empties the static NotifiedElements
 * collection on BaseElement and then clears the manager's active hooks. UIElementIdentifier holds
 * only static readonly strings, so it is always read through the type name and never through an
 * instance.
 */
using SoulcraftArena.UI.Hooks.Notifications;
using Delta.UserInterface.Hooks;
using Delta.UserInterface.I18n;

namespace SoulcraftArena.UI.Hooks
{
  /// <summary>
  /// Keeps per-manager flags for notifications and menu loading alongside the hook registration
  /// inherited from BaseHookManager.
  /// </summary>
  public class SoulcraftHookManager : BaseHookManager
  {
      private bool shownFreeGoldNotification = false;
      private bool shownQuestNotification = false;
      private bool shownFreeBoosterNotification = false;
      private bool menuLoaded = false;

      /// <summary>
      /// Sets every flag to false again, the same values the field initializers give, so a new
      /// manager starts with no notification marked as shown and the menu not loaded.
      /// </summary>
      public SoulcraftHookManager()
      {
          this.menuLoaded = false;

          this.shownFreeBoosterNotification = false;
          this.shownFreeGoldNotification = false;
          this.shownQuestNotification = false;
      }

      public void RegisterNotificationHooks()
      {
          // The callback ignores the element it receives, re-runs the notification check and
          // returns false.
          var mainPageNotificationHook = new NotificationHook(
              HookEventTypes.PageActivation,
              UIElementIdentifier.MainPage,
              (element) => { CheckForNotifications(); return false; });

          // The event type given here matches the one stored in the hook, PageActivation, so the
          // registration and the hook describe the same trigger.
          AddPermanentHook(HookEventTypes.PageActivation, mainPageNotificationHook);

          // Same pattern for the reward page, but keyed to pop-up activation, because that page is
          // opened as a pop-up rather than as a page.
          var rewardPageNotificationHook = new NotificationHook(
             HookEventTypes.PopUpActivation,
             UIElementIdentifier.RewardPage,
             (element) => { CheckForNotifications(); return false; });

          AddPermanentHook(HookEventTypes.PopUpActivation, rewardPageNotificationHook);
      }
      
      /// <summary>
      /// Manually check for notifications to update.
      /// </summary>
      public void CheckForNotifications()
      {
        // NotifiedElements is static on BaseElement, so clearing it affects every element, not
        // only those reached through this manager.
        Delta.UserInterface.Base.BaseElement.NotifiedElements.Clear();
        var rootScene = Program.RootScene;

        // Active hooks are cleared only after the notified set has been emptied.
        ClearActiveHooks();
      }
  }

  /// <summary>
  /// Lookups use the string values, not the field names, and several of them differ. For example,
  /// MainTabButtonPlay holds "TabButtonPlay", and MainTabButtonSkin holds "MainTabButtonSkins".
  /// </summary>
  struct UIElementIdentifier
  {
    public static readonly string CardPanelId = "CardPanel";
    
    public static readonly string Button1 = "Button1";
    public static readonly string Button2 = "Button2";
    public static readonly string Button3 = "Button3";
    public static readonly string Button4 = "Button4";

    public static readonly string PopupButton1 = "PopupButton1";
    public static readonly string PopupButton2 = "PopupButton2";
    public static readonly string PopupButton3 = "PopupButton3";
    public static readonly string PopupButton4 = "PopupButton4";

    public static readonly string MainTabButtonSariel = "MainTabButtonSariel";

    public static readonly string MainTabButtonElixir = "MainTabButtonElixir";
    public static readonly string MainTabButtonGold = "MainTabButtonGold";

    /// <summary>
    /// The value ends in "Skins", while the field name is singular.
    /// </summary>
    public static readonly string MainTabButtonSkin = "MainTabButtonSkins";

    public static readonly string MainTabButtonSkills = "MainTabButtonSkills";
    public static readonly string TabButtonSarielOffer = "TabButtonSarielOffer";
    public static readonly string TabButtonSarielPack = "TabButtonSarielPack";

    public static readonly string TabButtonWeaponSkill = "TabButtonWeaponSkill";
    public static readonly string TabButtonMagicSkill = "TabButtonMagicSkill";
    public static readonly string TabButtonMoveSkill = "TabButtonMoveSkill";
    public static readonly string TabButtonArmorSkill = "TabButtonArmorSkill";

    public static readonly string TabButtonFreeGold = "TabButtonFreeGold";
    public static readonly string TabButtonBooster = "TabButtonBooster";
    
    public static readonly string MainTabButtonItems = "MainTabButtonItems";
    public static readonly string TabButtonWeaponItem = "TabButtonWeaponItem";
    public static readonly string TabButtonArmorItem = "TabButtonArmorItem";
    public static readonly string TabButtonBootsItem = "TabButtonBootsItem";
    public static readonly string TabButtonHelmetItem = "TabButtonHelmetItem";
    public static readonly string TabButtonGemItem = "TabButtonGemItem";
    public static readonly string TabButtonAmuletItem = "TabButtonAmuletItem";
    public static readonly string TabButtonItemStats = "TabButtonItemStats";
    
    /// <summary>
    /// The value has no "Main" prefix, unlike the other MainTab fields.
    /// </summary>
    public static readonly string MainTabButtonPlay = "TabButtonPlay";

    public static readonly string TabButtonCharacter = "TabButtonCharacter";
    public static readonly string TabButtonLogin = "TabButtonLogin";

    // MainPage
    public static readonly string MainPage = "MainPage";
    /// <summary>
    /// The value order differs from the field name: "MainCharacterPage", not "MainPage_Character".
    /// </summary>
    public static readonly string MainPage_Character = "MainCharacterPage";
    public static readonly string MainPage_CharacterPopup = "MainCharacterPopup";

    // RootScene
    public static readonly string RootScene = "RootScene";

    // SarielPage
    public static readonly string SarielPage_Offers = "SarielPage_Offers";
    public static readonly string SarielPage_Packages = "SarielPage_Packages";

    // ElixirPage
    public static readonly string ElixirPage = "ElixirPage";
    /// <summary>
    /// The Elixir tab values end in "Tab", so they match "ElixirPage_PotionTab" and
    /// "ElixirPage_BoosterTab".
    /// </summary>
    public static readonly string ElixirPage_Potions = "ElixirPage_PotionTab";
    public static readonly string ElixirPage_Booster = "ElixirPage_BoosterTab";

    // GoldPage
    public static readonly string GoldPage = "GoldPage";
    public static readonly string GoldPage_FreeGold = "GoldPage_FreeGoldTab";

    // SkillPage
    public static readonly string SkillPage = "SkillPage";
    /// <summary>
    /// The skill and item page values put the page kind in the middle, as in "SkillWeaponPage",
    /// instead of following the field's underscore form.
    /// </summary>
    public static readonly string SkillPage_Weapon = "SkillWeaponPage";
    public static readonly string SkillPage_Magic = "SkillMagicPage";
    public static readonly string SkillPage_Armor = "SkillArmorPage";
    public static readonly string SkillPage_Move = "SkillMovePage";

    // ItemsPage
    public static readonly string ItemsPage = "ItemsPage";
    public static readonly string ItemsPage_Armor = "ItemsArmorPage";
    public static readonly string ItemsPage_Weapon = "ItemsWeaponPage";
    public static readonly string ItemsPage_Amulet = "ItemsAmuletPage";
    public static readonly string ItemsPage_Boots = "ItemsBootsPage";
    public static readonly string ItemsPage_Helmet = "ItemsHelmetPage";
    /// <summary>
    /// The gem value is plural, "ItemsGemsPage", unlike the singular field name.
    /// </summary>
    public static readonly string ItemsPage_Gem = "ItemsGemsPage";

    // PlayPage
    public static readonly string PlayPage = "PlayPage";
    public static readonly string PlayPage_Campaign = "PlayPageCampaign";
    public static readonly string PlayPage_Quest = "PlayPageQuest";
    public static readonly string PlayPage_Custom = "PlayPageCustom";
    public static readonly string PlayPage_Unlocks = "PlayPageUnlocks";
    public static readonly string PlayPage_Journal = "PlayPageJournal";

    // RewardPage
    public static readonly string RewardPage = "RewardPage";
    public static readonly string RewardPageCardPanel = "RewardPage_CardPanel";
    /// <summary>
    /// This value has no "RewardPage" prefix, so it is simply "BonusTile".
    /// </summary>
    public static readonly string RewardPageBonusTile = "BonusTile";

    // EasyPlayHelpSequence
    public static readonly string EasyPlayTile = "EasyTile";

    // Popups
    public static readonly string ItemComparePopup = "Popup_ItemCompare";
    /// <summary>
    /// Every pop-up identifier starts with "Popup_".
    /// </summary>
    public static readonly string EssencePopup = "Popup_Essences";
    public static readonly string CraftPopup = "Popup_Craft";
    public static readonly string SyncPopup = "Popup_Syncscreen";
  }
}
