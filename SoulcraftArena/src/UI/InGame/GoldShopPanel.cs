/*
 * Runs the in-game gold shop: a grid of consumable tiles on the right and a detail card on the
 * left, with a buy button that spends game gold first and account gold for the rest. Each time the
 * panel is made visible, the grid is rebuilt from the own character's state. Selecting a tile only
 * records it, and the per-update refresh then reads the recorded tile to fill the card and price
 * the buy button. A purchase can come from the button, a grid double click or gamepad A, and each
 * of these calls OnBuyConsumable, which queues a network request rather than changing gold
 * locally. Gamepad directions are throttled before they move the grid selection.
 */
using Delta.Engine;
using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Devices;
using Delta.UserInterface.Base;
using Delta.UserInterface.Commands;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Skills;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Scenes;
using SoulcraftArena.UI.Tiles;
using System;
using System.Collections.Generic;

namespace SoulcraftArena.UI.InGame
{
  public class GoldShopPanel : IngamePanel
  {
    private const long GamepadInputRetriggerDelay = 175L;
    private Panel leftPanel;
    private Panel rightPanel;
    private Label accountGoldLabel;
    private Label gameGoldLabel;
    private Label descriptionLabel;
    private ActionButton buyButton;
    private Panel buyKey;
    private ConsumableCard consumableCard;
    private GridCard gridCard;
    private BaseTile selectedTile;
    private ConsumableTile reviveTile;
    /// <summary>
    /// Time in milliseconds of the last gamepad command that HandleGamePadInput accepted; it starts
    /// at zero.
    /// </summary>
    private long lastGamepadInput;

    public override bool Visible
    {
      get
      {
        return base.Visible;
      }
      set
      {
        base.Visible = value;
        // Rebuilding on every show keeps the tile list in step with whether the character is dead
        // and whether sudden death has begun.
        if (value)
          this.UpdatePageContent();
      }
    }

    public GoldShopPanel()
      : this(false)
    {
    }

    public GoldShopPanel(bool constructFromContent)
      : base(constructFromContent)
    {
      this.contentName = "GoldShop";
      this.HandleInput = true;
      this.consumableCard = new ConsumableCard(true);
      this.gridCard = new GridCard(true);
      // A double click on a grid element buys directly, taking the same path as the buy button.
      this.gridCard.ElementDoubleClicked = new ControlEvent(this.OnBuyConsumable);
    }

    public override void InitializeCustomElements()
    {
      base.InitializeCustomElements();
      if (this.consumableCard != null)
      {
        this.consumableCard.Load();
        this.consumableCard.InitializeCustomElements();
        this.GetChild<Panel>("LeftPanel").Add(this.consumableCard);
      }
      if (this.gridCard == null)
        return;
      // Clears the parent page's button selection before the grid card is loaded and attached.
      Program.RootScene.GetActivePage().ParentPage.activeButtonSelection = null;
      this.gridCard.Load();
      this.gridCard.InitializeCustomElements();
      this.GetChild<Panel>("RightPanel").Add(this.gridCard);
    }

    public override void AssignReferences()
    {
      base.AssignReferences();
      this.leftPanel = this.GetChild<Panel>("LeftPanel");
      this.leftPanel.Dynamic = true;
      this.leftPanel.HandleInput = true;
      this.rightPanel = this.GetChild<Panel>("RightPanel");
      this.rightPanel.Dynamic = true;
      this.rightPanel.HandleInput = false;
      this.accountGoldLabel = this.GetChild<Label>("AccountGoldLabel");
      this.gameGoldLabel = this.GetChild<Label>("GameGoldLabel");
      this.buyButton = this.GetChild<ActionButton>("BuyButton");
      // Dropping existing handlers first means that calling this again still leaves the button
      // with a single Released handler.
      this.buyButton.RemoveAllEventHandlers();
      this.buyButton.Released += new ControlEvent(this.OnBuyConsumable);
      this.buyKey = this.GetChild<Panel>("BuyKey");
      this.descriptionLabel = this.GetChild<Label>("Description");
    }

    protected override void UpdateControl()
    {
      if (MultiplayerSystem.Instance.OwnCharacter == null)
        return;
      this.accountGoldLabel.Text = Localization.Get("menu_ingame_account_gold") + ": " + MultiplayerSystem.Instance.OwnCharacter.AccountGold.ToString();
      this.gameGoldLabel.Text = Localization.Get("menu_ingame_game_gold") + ": " + MultiplayerSystem.Instance.OwnCharacter.GameGold.ToString();
      // The selected tile decides the card content: the info tile hides the buy button, the revive
      // tile is priced by the character's current instant revive cost, and any other tile is
      // priced by its skill's consumable gold cost.
      if (this.selectedTile != null)
      {
        ConsumableTile selectedTile = this.selectedTile as ConsumableTile;
        if (selectedTile != null)
        {
          if (selectedTile.IsInfo)
          {
            this.consumableCard.ShowInfo();
            this.buyButton.Visible = false;
          }
          else if (selectedTile.IsRevive)
          {
            this.consumableCard.UpdateReviveInfo();
            this.SetBuyButton(MultiplayerSystem.Instance.OwnCharacter.CurrentInstantReviveGoldCost);
            this.buyButton.Visible = true;
          }
          else
          {
            this.consumableCard.UpdateConsumableSkill(selectedTile.Skill);
            this.SetBuyButton((int) selectedTile.Skill.MainSkillActionContainer.GetValue(SkillValueType.ConsumableGoldCost));
            this.buyButton.Visible = true;
          }
        }
      }
      // Gamepad A buys with a null sender, which OnBuyConsumable does not read; the buy button
      // still has to be enabled.
      if (Input.GamePad.GetState(GamePadButton.A) == InputState.Pressed)
        this.OnBuyConsumable((BaseControl) null);
      // The button prompt shows only when a gamepad is the active device and the buy button is
      // visible.
      this.buyKey.Visible = Input.ActiveDevice == DeviceType.GamePad && this.buyButton.Visible;
      base.UpdateControl();
    }

    private void OnSelectedTileChanged(BaseControl sender)
    {
      if (MultiplayerSystem.Instance.OwnCharacter == null)
        return;
      ConsumableTile consumableTile = sender as ConsumableTile;
      if (consumableTile == null || !consumableTile.Selectable || this.gridCard == null)
        return;
      // Only the choice is stored here; the card and the button are refreshed in UpdateControl.
      this.selectedTile = consumableTile;
    }

    public virtual void OnBuyConsumable(BaseControl sender)
    {
      if (this.selectedTile == null)
        return;
      ConsumableTile selectedTile = this.selectedTile as ConsumableTile;
      // The Enable flag set by SetBuyButton is what blocks purchases the character cannot afford,
      // for every input path.
      if (selectedTile == null || !this.buyButton.Enable)
        return;
      if (selectedTile.IsRevive)
      {
        // Only a request is queued here; gold and revive state change when the network side
        // answers.
        MultiplayerSystem.Instance.EventManager.AddSendEvent((BaseNetworkEvent) new TryInstantReviveEvent());
        SoulcraftArena.Engine.Sound.Play("equip");
      }
      else
      {
        if (selectedTile.Skill == null)
          return;
        MultiplayerSystem.Instance.EventManager.AddSendEvent((BaseNetworkEvent) new TryBuyConsumableEvent(selectedTile.Skill));
        SoulcraftArena.Engine.Sound.Play("equip");
        // After a consumable purchase, the selection jumps to the revive tile when one exists.
        if (this.reviveTile == null)
          return;
        this.gridCard.SelectElement((BaseElement) this.reviveTile);
      }
    }

    /// <summary>
    /// Example: cost 100, game gold 60, account gold 50. Game gold alone is short, but 60 + 50
    /// covers the cost, so the label shows 100 with 40 in brackets, the button stays enabled and
    /// the description names the 40 taken from account gold. With only 30 account gold, the button
    /// is disabled.
    /// </summary>
    private void SetBuyButton(int amount)
    {
      int accountGold = MultiplayerSystem.Instance.OwnCharacter.AccountGold;
      int gameGold = MultiplayerSystem.Instance.OwnCharacter.GameGold;
      if (gameGold >= amount)
      {
        this.buyButton.ButtonLabel.Text = Localization.Get("button_buy_num", amount.ToString());
        this.buyButton.Enable = true;
        this.descriptionLabel.Visible = false;
      }
      else if (gameGold + accountGold >= amount)
      {
        int num = amount - gameGold;
        this.buyButton.ButtonLabel.Text = Localization.Get("button_buy_num", amount.ToString() + " (" + num.ToString() + ")");
        this.buyButton.Enable = true;
        this.descriptionLabel.Visible = true;
        this.descriptionLabel.Text = Localization.Get("menu_ingame_account_gold_description", num.ToString());
      }
      else
      {
        this.buyButton.ButtonLabel.Text = Localization.Get("button_buy_num", amount.ToString());
        this.buyButton.Enable = false;
        this.descriptionLabel.Visible = true;
      }
    }

    private void UpdatePageContent()
    {
      GameScene overrideScene = (GameScene) Program.OverrideScene;
      if (overrideScene == null || MultiplayerSystem.Instance.OwnCharacter == null || this.gridCard == null)
        return;
      this.gridCard.SelectedElementChanged = new ControlEvent(this.OnSelectedTileChanged);
      ConsumableTile infoTile = Program.RootScene.GetClonedUIInstance<ConsumableTile>();
      infoTile.IsInfo = true;
      infoTile.UpdateConsumable();
      // Cleared on each rebuild so that a revive tile from an earlier opening is not reused after
      // the character respawns.
      this.reviveTile = null;
      // A revive tile is offered only while the character is dead and the game time has not
      // reached sudden death.
      if (!overrideScene.GameTimeProcessor.IsSuddenDeath((int) MultiplayerSystem.Instance.OwnCharacter.ParentLevel.GameMode.MaximumGameTime) && MultiplayerSystem.Instance.OwnCharacter.IsDead)
      {
        this.reviveTile = Program.RootScene.GetClonedUIInstance<ConsumableTile>();
        this.reviveTile.IsRevive = true;
        this.reviveTile.GoldShopPanel = this;
        this.reviveTile.UpdateConsumable();
      }
      // When a revive tile exists, it is passed instead of the info tile as Fill's second
      // argument. The tiles are added in this order: info, then revive, then skills.
      this.gridCard.Fill(false, this.reviveTile != null ? this.reviveTile : infoTile, tileList =>
      {
        tileList.Add(infoTile);
        if (this.reviveTile != null)
          tileList.Add(this.reviveTile);
        List<ConsumableTile> skillTileList = new List<ConsumableTile>();
        MultiplayerSystem.Instance.OwnCharacter.SkillSystem.ForEachSkill(skill =>
        {
          // Only common-slot skills become tiles, and the recall skill is excluded; returning true
          // moves on to the next skill.
          if (skill.Type != Skills.SkillSlotType.Common || skill.Name == "activeskill_recall")
            return true;
          ConsumableTile inst = Program.RootScene.GetClonedUIInstance<ConsumableTile>();
          inst.Skill = skill;
          inst.GoldShopPanel = this;
          inst.UpdateConsumable();
          skillTileList.Add(inst);
          return true;
        });
        // Sorts skill tiles by ascending consumable gold cost, so costs 80, 20, 50 become 20, 50,
        // 80.
        skillTileList.Sort((a, b) => a.Skill.MainSkillActionContainer.GetValue(SkillValueType.ConsumableGoldCost).CompareTo(b.Skill.MainSkillActionContainer.GetValue(SkillValueType.ConsumableGoldCost)));
        foreach (BaseElement element in skillTileList)
          tileList.Add(element);
      });
    }

    public void HandleGamePadInput(InputCommand command)
    {
      // A gamepad command is dropped unless more than 175 ms have passed since the last accepted
      // one. For example, with the last accepted command at 1000, a command at 1150 is dropped and
      // one at 1176 goes through.
      if (command.Device != InputDevice.GamePad || Delta.Engine.Time.Milliseconds - this.lastGamepadInput <= 175L)
        return;
      this.lastGamepadInput = Delta.Engine.Time.Milliseconds;
      this.TakeGamepadCommand(command);
    }

    protected override void TakeGamepadCommand(InputCommand command)
    {
      base.TakeGamepadCommand(command);
      // A direction moves the grid selection only when it is non-zero, and only while the grid
      // card is visible.
      if (this.gridCard == null || !this.gridCard.Visible || !(command.Position != Delta.Utilities.Datatypes.Point.Zero))
        return;
      this.gridCard.ChangeSelection(command.Position);
    }
  }
}
