/*
 * Lists the account's unclaimed rewards and locked rewards for the next five levels, shows details
 * for the selected tile in the left panel, and runs reward claiming with a chest-opening effect.
 * Open subscribes OnUserInfoUpdated and fills the grid through UpdatePageContent. Selecting an
 * item reward snapshots item stacks into oldItemStacks and claims it at once. Claiming sets
 * rewardJustClaimed and showEffectAfterNextSync, and the next user-info update turns that into
 * activateChestEffect and builds changedItems from the snapshot. UpdateControl then plays the
 * effect and reveals the claimed reward. Buying an item pack for 200 gold resets this state on the
 * following update, and Close removes the subscription again.
 */
namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
  using Effects;
  using Engine;
  using Equipment;
  using Rewards;
  using Notifications.GameNotifications;
  using SoulcraftArenaServerDatatypes.Equipment;
  using UI.Buttons;
  using UI.Cards;
  using UI.Tiles;
  using Delta.Engine;
  using Delta.Rendering.Effects;
  using Delta.UserInterface.Base;
  using Delta.UserInterface.Controls;
  using Delta.UserInterface.I18n;
  using Delta.Utilities.Datatypes;
  using Delta.Utilities.Helpers;
  using Delta.Utilities.Helpers.Preloading;
  using System.Collections.Generic;

  [UICache]
  public class ProgressPage : BaseMainPage, ISettingDetails
  {
    #region -- ISettingDetails --

    /// <summary>
    /// The three ISettingDetails members return fixed material and localization keys for this
    /// page's settings entry.
    /// </summary>
    public string BigDetailMaterialName
    {
      get
      {
        return "LargepicProgress";
      }
    }

    public string DetailHeaderLocaIdentifier
    {
      get
      {
        return "progress_title";
      }
    }

    public string DetailDescriptionLocaIdentifier
    {
      get
      {
        return "progress_desc";
      }
    }

    #endregion

    #region -- Variables --

    /// <summary>
    /// The claimed reward is revealed once the timer reaches 3.5 - 0.45 = 3.05, counted in
    /// Time.TickDelta units.
    /// </summary>
    private const float ChestEffectDuration = 3.5f;
    /// <summary>
    /// -1 means no particular reward is requested and the first unclaimed reward gets selected; any
    /// other value selects the unclaimed reward with that RewardId.
    /// </summary>
    public long SelectedRewardId;
    /// <summary>
    /// Maps equipment id to its stack count as it was before an item reward was claimed;
    /// OnUserInfoUpdated compares current stacks against it.
    /// </summary>
    private Dictionary<int, int> oldItemStacks = new Dictionary<int, int>();
    /// <summary>
    /// Holds at most five owned items picked after a sync; after an item reward claim they replace
    /// the whole grid.
    /// </summary>
    private List<UserEquipmentData> changedItems = new List<UserEquipmentData>();

    private ProgressDetailsCard detailCard;
    private ItemDetailsCard itemDetailCard;
    private EditorEffect chestEffect;
    /// <summary>
    /// Set by OnUserInfoUpdated and consumed on the next UpdateControl, which starts the effect.
    /// </summary>
    private bool activateChestEffect;
    /// <summary>
    /// Stays true after the reveal until DeactivateChestEffect runs, so the next claim-button press
    /// stops the effect instead of claiming again.
    /// </summary>
    private bool isChestEffectRunning;
    private float chestEffectTimer;
    private RewardTile rewardJustClaimed;
    /// <summary>
    /// Set by ClaimReward so the effect waits for the server's user-info update instead of starting
    /// right away.
    /// </summary>
    private bool showEffectAfterNextSync;
    /// <summary>
    /// Set by Button1Clicked so the next user-info update resets selection and claim state.
    /// </summary>
    private bool reboughtItemPack;

    #endregion

    #region -- Constructors --

    public ProgressPage()
      : this(false)
    {
    }

    public ProgressPage(bool constructFromContent)
      : base(constructFromContent)
    {
      // DeactivateChestEffect restores this same flag set after ClaimReward drops the back button
      // for achievement rewards.
      MenuVisbilityFlags = TopMenuFlags.BackButton |
        TopMenuFlags.TopMenu | TopMenuFlags.RssButton |
        TopMenuFlags.TopMenuBackground;

      ButtonVisibilityFlags = ButtonFlags.Left | ButtonFlags.Right;

      ShowFilterControl = false;
      ShowTabControl = true;
      ShowPlayerModel = false;
      ShowTitanModel = false;
      PreviousPage = typeof(NotificationsPage);
      SelectedRewardId = -1;
      isChestEffectRunning = false;
    }

    #endregion

    #region -- Control Events --

    /// <summary>
    /// Called when the control is opened.
    /// </summary>
    public override void Open()
    {
      base.Open();
      // Clears the stack snapshot and changed items from an earlier visit so they aren't compared
      // against fresh data.
      oldItemStacks.Clear();
      changedItems.Clear();
      Program.RootScene.CheckCharacterUpdateStates();

      if (ParentPage != null && ParentPage.ButtonBar != null)
      {
        ParentPage.PageHeader = Localization.Get("page_title_progress");
      }

      UpdatePageContent();

      if (Program.RootScene.UserInfo != null)
      {
        // Close removes this handler, so each Open must be matched by a Close or the handler is
        // added twice.
        Program.RootScene.UserInfo.UserInfoChangedEvent +=
          OnUserInfoUpdated;
      }
    }

    public override void Close()
    {
      base.Close();
      // Resets the requested reward and the just-claimed tile so the next Open shows the default
      // list.
      SelectedRewardId = -1;
      rewardJustClaimed = null;

      if (Program.RootScene.UserInfo != null)
      {
        Program.RootScene.UserInfo.UserInfoChangedEvent -=
          OnUserInfoUpdated;
      }
    }

    public override void UpdatePageContent()
    {
      base.UpdatePageContent();
      BaseTile tileToSelect = null;
      // The callback fills tileList, and tileToSelect, captured by the closure, is selected after
      // FillGrid returns.
      FillGrid(false, null, delegate(List<BaseElement> tileList)
      {
        // After an item reward claim the grid holds only tiles for changedItems, with the first
        // one selected, and returns before unclaimed or locked rewards are added; an empty
        // changedItems leaves an empty grid.
        if (rewardJustClaimed != null &&
          rewardJustClaimed.Reward.RewardType == RewardTypes.ItemReward)
        {
          foreach (UserEquipmentData eqData in changedItems)
          {
            ItemData item = Program.RootScene.EquipmentManager.Get<ItemData>(eqData.EquipmentId);

            if (item != null)
            {
              ItemTile newTile = Program.RootScene.GetClonedUIInstance<ItemTile>();
              newTile.IsOwned = true;
              newTile.ItemOwnerId = eqData.EquipmentOwnerId;
              newTile.SetItem(item);
              newTile.IsAffordable = true;
              Program.RootScene.UserInfo.FillItemDataLevelAndStacks(item);
              tileList.Add(newTile);
              if (tileToSelect == null)
              {
                tileToSelect = newTile;
              }
            }
          }

          return;
        }

        // A claimed reward of another type stays at the top and keeps the selection, so no
        // unclaimed tile below gets selected when SelectedRewardId is -1.
        if (rewardJustClaimed != null)
        {
          tileList.Add(rewardJustClaimed);
          tileToSelect = rewardJustClaimed;
        }

        if (Program.RootScene.UserInfo != null)
        {
          foreach (BaseReward reward in Program.RootScene.UserInfo.UnclaimedRewards)
          {
            RewardTile newTile = Program.RootScene.GetClonedUIInstance<RewardTile>();
            newTile.IsNotification = false;
            newTile.Reward = reward;
            newTile.ShowLevelLabel = false;
            tileList.Add(newTile);

            // With a reward id requested, the matching unclaimed reward takes the selection;
            // otherwise the first one does.
            if ((SelectedRewardId != -1 && reward.RewardId == SelectedRewardId) ||
              (SelectedRewardId == -1 && tileToSelect == null))
            {
              tileToSelect = newTile;
              // selectedTile is set directly because the Button3Clicked call below reads it before
              // the grid selection is applied.
              selectedTile = tileToSelect;

              newTile.UpdateReward();

              if (newTile.Reward.RewardType == RewardTypes.ItemReward)
              {
                // The snapshot is taken here, before claiming, so OnUserInfoUpdated can tell which
                // stacks the claim changed.
                oldItemStacks.Clear();

                // collect all the old amounts of items that are owned
                foreach (UserEquipmentData eqData in Program.RootScene.UserInfo.OwnedItems)
                {
                  // Duplicate owned entries keep the highest count, e.g. stacks 2 and 5 for id 7
                  // store 5.
                  if (!oldItemStacks.ContainsKey(eqData.EquipmentId))
                  {
                    oldItemStacks.Add(eqData.EquipmentId, eqData.Stacks);
                  }
                  else if (oldItemStacks[eqData.EquipmentId] < eqData.Stacks)
                  {
                    oldItemStacks[eqData.EquipmentId] = eqData.Stacks;
                  }
                }

                // complete using the static equipment
                foreach (ItemData item in Program.RootScene.EquipmentManager.GetAll<ItemData>())
                {
                  // Items not owned yet are seeded with their static TotalStacks.
                  if (!oldItemStacks.ContainsKey(item.Id))
                  {
                    oldItemStacks.Add(item.Id, item.TotalStacks);
                  }
                }

                // Item rewards are claimed as soon as they are selected by running the claim
                // button's handler and its decision logic.
                Button3Clicked(ParentPage.ButtonBar[2]);
              }
            }
          }
        }

        int currentLevel = Program.RootScene.UserInfo.AccountLevel;

        // Adds locked tiles for the next five levels, e.g. account level 12 gives levels 13 to 17,
        // each typed by RewardGenerator.
        for (int i = currentLevel + 1; i < currentLevel + 6; i++)
        {
          RewardTile newTile = Program.RootScene.GetClonedUIInstance<RewardTile>();
          newTile.IsLocked = true;
          newTile.Reward = new BaseReward()
          {
            RewardLevel = i,
            RewardType = RewardGenerator.GetRewardTypeFor(i)
          };

          tileList.Add(newTile);
        }
      });

      if (tileToSelect != null)
      {
        gridCard.SelectElement(tileToSelect);
      }
    }

    public override void InitializeCustomElements()
    {
      base.InitializeCustomElements();
      detailCard = Program.RootScene.GetClonedUIInstance<ProgressDetailsCard>();
      detailCard.IsNotification = false;
      detailCard.Visible = false;
      LeftPanel.Add(detailCard);

      // Both cards start hidden, and OnSelectedTileChanged decides which one shows.
      itemDetailCard = Program.RootScene.GetUIInstance<ItemDetailsCard>();
      itemDetailCard.Visible = false;
      LeftPanel.Add(itemDetailCard);
      LeftPanel.Visible = true;

      RightPanel.Visible = true;
      gridCard = Program.RootScene.GetClonedUIInstance<GridCard>();
      RightPanel.Add(gridCard);
    }

    protected override void OnSelectedTileChanged(BaseControl sender)
    {
      base.OnSelectedTileChanged(sender);

      LeftPanel.Visible = true;
      detailCard.Visible = false;
      itemDetailCard.Visible = false;
      // Every selection change rebuilds the buy button, e.g. a localized "Item Packs" becomes
      // "Item Pack (200)", with a disabled layout when gold is below 200.
      SetupButton(ParentPage.ButtonBar[0], Localization.Get("button_buy") + " " +
        Localization.Get("page_title_item_packs").Replace("Packs", "Pack") + " (" +
        200 + ")", true, true, ActionButtonState.Gold);
      ParentPage.ButtonBar[0].SetLayout(Program.RootScene.UserInfo.Gold >= 200 ?
        ActionButtonLayoutType.OneButtonTiled : ActionButtonLayoutType.OneButtonTiledDisabled);
      SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_claim"), true, true, ActionButtonState.None);

      // Beta info tiles hide the claim button and return before grid and tab visibility are
      // touched.
      if (selectedTile is BetaInfoTile)
      {
        ParentPage.ButtonBar[2].Visible = false;
        return;
      }

      RewardTile rewardTile = selectedTile as RewardTile;
      gridCard.Visible = true;
      tabControlPanel.Visible = true;

      if (rewardTile != null)
      {
        // show the reward details
        if (rewardTile.IsLocked)
        {
          detailCard.Visible = true;
          detailCard.IsLocked = true;
          detailCard.Reward = rewardTile.Reward;
          ParentPage.ButtonBar[2].Visible = false;
        }
        else if (rewardTile.Reward.IsClaimed)
        {
          ShowClaimedReward(rewardTile);
        }
        else
        {
          detailCard.Visible = true;
          detailCard.IsLocked = false;
          detailCard.Reward = rewardTile.Reward;
          SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_open_message"),
            true, true, ActionButtonState.None);
        }
      }
      else
      {
        // show an item or reset
        detailCard.Visible = false;
        detailCard.IsLocked = false;
        itemDetailCard.Visible = false;
        // Only item tiles keep the button, and pressing it then opens ItemsPage from
        // Button3Clicked.
        ParentPage.ButtonBar[2].Visible = selectedTile is ItemTile;

        if (selectedTile is ItemTile)
        {
          SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_customize"),
            true, true, ActionButtonState.None);
        }
      }
    }

    protected override void DrawControl()
    {
      base.DrawControl();

      if (chestEffect != null)
      {
        chestEffect.Effect.Render();
      }
    }

    protected override void UpdateControl()
    {
      base.UpdateControl();

      // Starts the effect one update after the sync requested it, hides the left panel and the
      // claim button during the animation, and clears the request so it starts only once.
      if (activateChestEffect)
      {
        isChestEffectRunning = true;
        chestEffectTimer = 0;
        LeftPanel.Visible = false;
        activateChestEffect = false;

        chestEffect = EditorEffect.Activate("TreasureBoxExplosion", new Vector(2.3f, -3.0f, 0.16f));
        Sound.Play("menuopenchest");

        chestEffect.Effect.Rotation = new Vector(0f, 0f, 116f);
        ParentPage.ButtonBar[2].Visible = false;
      }

      if (isChestEffectRunning)
      {
        chestEffectTimer += Time.TickDelta;

        // The !LeftPanel.Visible check makes the reveal run once; the running flag stays set so
        // the next press ends the effect.
        if (chestEffectTimer >= ChestEffectDuration - 0.45f && !LeftPanel.Visible)
        {
          LeftPanel.Visible = true;
          ShowClaimedReward(rewardJustClaimed);
          ParentPage.ButtonBar[2].Visible = true;
        }
      }
    }

    /// <summary>
    /// Stops the effect, clears the timer and flags, and brings back the menu flags that
    /// ClaimReward may have hidden; it does nothing unless the effect is running.
    /// </summary>
    private void DeactivateChestEffect()
    {
      if (isChestEffectRunning)
      {
        if (chestEffect != null)
        {
          chestEffect.Deactivate();
        }

        isChestEffectRunning = false;
        activateChestEffect = false;
        chestEffectTimer = 0;
        LeftPanel.Visible = true;
        MenuVisbilityFlags = TopMenuFlags.BackButton |
          TopMenuFlags.TopMenu | TopMenuFlags.RssButton |
          TopMenuFlags.TopMenuBackground;
        ParentPage.UpdateControlVisbility();
      }
    }

    #endregion

    #region -- Button Events --

    public override void Button1Clicked(BaseControl sender)
    {
      base.Button1Clicked(sender);

      // The wait lock set here is released in OnUserInfoUpdated when the purchase result arrives.
      if (Program.RootScene.UserInfo.Gold >= 200 && Program.RootScene.CheckOnlineState())
      {
        Program.RootScene.ActivateWaitLock();
        Program.RootScene.NetworkClient.SendPurchaseProduct(Network.SCClient.ItemCrateBoughtProductId, Program.RootScene.TrackingInfo);
        reboughtItemPack = true;
      }
    }

    public override void Button3Clicked(BaseControl sender)
    {
      base.Button3Clicked(sender);

      // A press stops a running effect, goes back to the default list once a claim and its effect
      // are finished, and otherwise claims the selected reward, e.g. claim, reveal, press to stop,
      // press again to reset.
      RewardTile rewardTile = selectedTile as RewardTile;

      if (rewardTile != null)
      {
        if (isChestEffectRunning)
        {
          DeactivateChestEffect();
        }
        else if (rewardJustClaimed != null && !showEffectAfterNextSync && !isChestEffectRunning && !activateChestEffect)
        {
          // return to the default
          rewardJustClaimed = null;
          SelectedRewardId = -1;
          UpdatePageContent();
        }
        else
        {
          ClaimReward(rewardTile);
          rewardTile.UpdateReward();
        }
      }

      if (selectedTile is ItemTile)
      {
        ParentPage.SwitchToPage(typeof(ItemsPage));
      }
    }

    #endregion

    private void OnUserInfoUpdated()
    {
      // Releases the wait lock taken by the purchase or the claim flow.
      Program.RootScene.DeactivateWaitLock();

      // A pending claim becomes an effect start for the next UpdateControl.
      if (showEffectAfterNextSync)
      {
        activateChestEffect = true;
        showEffectAfterNextSync = false;
      }

      refreshPending = true;
      ParentPage.ButtonBar[2].Enable = true;

      changedItems.Clear();
      int oldItemStack;

      // After a pack purchase, claim state is dropped and the unclaimed account reward from the
      // parent's notifications is requested; the last matching notification wins, and refilling
      // the grid may auto-claim it if it is an item reward.
      if (reboughtItemPack)
      {
        reboughtItemPack = false;
        oldItemStacks.Clear();
        changedItems.Clear();
        rewardJustClaimed = null;
        SelectedRewardId = -1;

        if (Program.RootScene.UserInfo != null)
        {
          foreach (SoulcraftArena.Notifications.GameNotifications.BaseNotification notification in ParentPage.Notifications)
          {
            if (notification.NotificationType == GameNotificationTypes.UnclaimedAccountReward)
            {
              SoulcraftArena.Notifications.GameNotifications.UnclaimedRewardNotification rewardNotification =
                notification as SoulcraftArena.Notifications.GameNotifications.UnclaimedRewardNotification;

              if (rewardNotification != null)
              {
                SelectedRewardId = rewardNotification.UnclaimedReward.RewardId;
              }
            }
          }
        }

        Program.RootScene.CheckCharacterUpdateStates();
        UpdatePageContent();
      }

      // First pass: owned items whose stack differs from the snapshot, one per id, stopping at
      // five; ids missing from the snapshot are skipped, e.g. id 7 stored as 5 and now 6 is added.
      foreach (UserEquipmentData itemData in Program.RootScene.UserInfo.OwnedItems)
      {
        bool equpmentAlreadyChanged = false;

        foreach (UserEquipmentData changedItemData in changedItems)
        {
          if (changedItemData.EquipmentId == itemData.EquipmentId)
          {
            equpmentAlreadyChanged = true;
          }
        }

        if (!equpmentAlreadyChanged && oldItemStacks.TryGetValue(itemData.EquipmentId, out oldItemStack) &&
          itemData.Stacks != oldItemStack)
        {
          changedItems.Add(itemData);

          if (changedItems.Count >= 5)
          {
            return;
          }
        }
      }

      // Second pass tops the list up to five with randomly chosen owned items whose snapshot count
      // is above 1 and that aren't listed yet.
      foreach (UserEquipmentData itemData in RandomHelper.RandomizeList(Program.RootScene.UserInfo.OwnedItems, 5))
      {
        if (oldItemStacks.TryGetValue(itemData.EquipmentId, out oldItemStack) && oldItemStack > 1)
        {
          bool equpmentAlreadyChanged = false;

          foreach (UserEquipmentData changedItemData in changedItems)
          {
            if (changedItemData.EquipmentId == itemData.EquipmentId)
            {
              equpmentAlreadyChanged = true;
            }
          }

          if (!equpmentAlreadyChanged)
          {
            changedItems.Add(itemData);

            if (changedItems.Count >= 5)
            {
              return;
            }
          }
        }
      }
    }

    private void ClaimReward(RewardTile rewardTile)
    {
      // Achievement rewards hide the back button until DeactivateChestEffect restores it.
      if (rewardTile.Reward.RewardType == RewardTypes.AchievementReward)
      {
        MenuVisbilityFlags = TopMenuFlags.RssButton | TopMenuFlags.TopMenu |
          TopMenuFlags.TopMenuBackground;
        ParentPage.UpdateControlVisbility();
      }

      rewardTile.ClaimReward();
      rewardJustClaimed = rewardTile;
      // The effect waits for the next user-info update, where OnUserInfoUpdated turns this flag
      // into activateChestEffect.
      showEffectAfterNextSync = true;
      ParentPage.ButtonBar[2].Enable = true;
    }

    private void ShowClaimedReward(RewardTile rewardTile)
    {
      // Does nothing if the reward is not marked claimed yet; item rewards relabel the button to
      // customize and other rewards to OK.
      if (rewardTile.Reward.IsClaimed)
      {
        detailCard.Visible = true;
        detailCard.Reward = rewardTile.Reward;
        SetupButton(ParentPage.ButtonBar[2], rewardTile.Reward.RewardType ==
          RewardTypes.ItemReward ? Localization.Get("button_customize") : Localization.Get("button_ok"),
          true, true, ActionButtonState.None);
      }
    }
  }
}
