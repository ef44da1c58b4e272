/*
 * Serves as the abstract base for the main menu pages, which share a filter bar, a tab row of page
 * buttons and a paged tile grid. AssignReferences must run first, because it finds the named child
 * panels, buttons and radio group and wires the filter buttons and page change events. Open
 * applies the ShowFilterControl and ShowTabControl flags, clears the page buttons, resets the
 * parent's first three action buttons and attaches the grid callbacks, so ParentPage must be set
 * before it runs. FillGrid fills the grid and adds or shows one radio button per grid page. Each
 * Tick runs any pending refresh, keeps the beta support and forum buttons shown, updates the
 * gamepad hints and turns touch or mouse drags into swipes. OnGamepadInput sends stick, d-pad,
 * bumper, trigger and A input to the grid, the filters, the page switching or the parent's button
 * bar.
 */
using SoulcraftArena.Engine;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Filters;
using SoulcraftArena.UI.Tiles;
using System;
using System.Collections.Generic;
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

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
  public abstract class BaseMainPage : StackPanel
  {

      /// <summary>
      /// This is the minimum horizontal drag, in the same units as the pointer positions in Tick,
      /// that counts as a swipe. For example, press at X 0.6 and release at X 0.35: dif.X is -0.25,
      /// which is past -0.2, so it counts.
      /// </summary>
      protected const float SwipeThreshold = 0.2f;
      public FilterControl PageFilter;

      public Type PreviousPage;

      public BasePage ParentPage;
      
      public Panel LeftPanel;
      public Panel RightPanel;

      /// <summary>
      /// Subclasses set these layout and scene flags. This class only reads ShowFilterControl and
      /// ShowTabControl, in Open, FillGrid, the filter switching and the swipe handling.
      /// </summary>
      public TopMenuFlags MenuVisbilityFlags;
      public ButtonFlags ButtonVisibilityFlags;
      public bool ShowFilterControl;
      public bool ShowTabControl;
      public bool ShowPlayerModel;
      public bool ShowTitanModel;

      public Matrix PlayerPosition;
      public Matrix TitanPosition;
      public bool PlayCameraAnimation;
      public Vector CameraPosition;
      public Vector CameraTarget;
      public bool ShowMenuButton;
      
      protected Panel tabControlPanel;
      private RadioGroup radioGroup;
      /// <summary>
      /// Holds one button per grid page, where list index i is the zero-based page index. The list
      /// is rebuilt by cloning designedRadionButton.
      /// </summary>
      protected List<RadioButton> radioGroupButtons;
      private RadioButton designedRadionButton;
      protected Panel filterPanel;
      protected Label filterLabel;
      protected Button filterButtonLeft;
      protected Button filterButtonRight;
      protected Panel rightFilterButtonControlHint;
      protected Panel leftFilterButtonControlHint;
      protected Panel leftPageSwitchControlHint;
      protected Panel rightPageSwitchControlHint;
      protected GridCard gridCard;
      protected BetaDetailsCard betaDescriptionCard;
      /// <summary>
      /// The swipe state is shared by touch and mouse, so a drag begun with one input is finished
      /// by whichever input ends first.
      /// </summary>
      private bool isSwiping;
      private Point swipeStart;
      /// <summary>
      /// Set by RefresPageContent and consumed in the next Tick, so several requests in one frame
      /// cause a single UpdatePageContent.
      /// </summary>
      protected bool refreshPending;
      protected BaseTile selectedTile;
      /// <summary>
      /// True while a BetaInfoTile is selected and the beta card exists. It makes Tick show the
      /// support and forum buttons, and it changes what Button1Clicked and Button3Clicked do.
      /// </summary>
      private bool ShowBetaButton;

      /// <summary>
      /// When this is false, stick and d-pad input skip grid navigation and only move the parent's
      /// button selection.
      /// </summary>
      protected bool gamePadLeftStickControlsGridCard;
      /// <summary>
      /// Static, so one timestamp is shared by every page. It is set from Time.Milliseconds when A
      /// is pressed on AuthenticationSelectionPage.
      /// </summary>
      public static long blockAButtonMs;

      public BaseMainPage()
          : this(false)
      {
      }

      /// <summary>
      /// Sets the content name, the default model and camera placement, and the default flags.
      /// Subclasses can overwrite the public placement fields after this runs.
      /// </summary>
      public BaseMainPage(bool constructFromContent)
          : base(constructFromContent)
      {
        contentName = "RootScenePanel";

        PlayerPosition = Matrix.CreateRotationZ(97) * Matrix.CreateTranslation(new Vector(4.38f, 0.81f, -0.45f));
        TitanPosition = Matrix.CreateRotationZ(100) * Matrix.CreateTranslation(new Vector(-0.3f, -0.63f, 0));
        CameraPosition = new Vector(10.55f, 1.42f, 0.17f);
        CameraTarget = new Vector(-1.91f, -2.71f, 1);
        PlayCameraAnimation = false;

        ShowPlayerModel = false;
        ShowTitanModel = false;
        ShowTabControl = false;
        isSwiping = false;
        swipeStart = Point.Zero;
        selectedTile = null;
        ShowBetaButton = false;
        gamePadLeftStickControlsGridCard = true;
        ShowMenuButton = true;
      }

      public override void AssignReferences()
      {
          // The base references are assigned first, then the children are looked up by name. A
          // missing child leaves its field holding whatever GetChild returns.
          base.AssignReferences();

          LeftPanel = GetChild<Panel>("InnerLeftPanel", true);
          RightPanel = GetChild<Panel>("InnerRightPanel", true);
          
          filterPanel = GetChild<Panel>("FilterPanel", true);
          tabControlPanel = GetChild<Panel>("TabPanel", true);
          filterLabel = GetChild<Label>("FilterLabel", true);

          radioGroup = GetChild<RadioGroup>("RadioGroup", true);
          radioGroup.ActiveChanged += RadioGroupPageChanged;
          radioGroupButtons = new List<RadioButton>();
          designedRadionButton = GetChild<RadioButton>("RadioButton0", true);
          
          filterButtonLeft = GetChild<Button>("LeftFilterButton", true);
          // Removing existing handlers first leaves SelectPreviousFilter as the only Released
          // handler this code adds to the button.
          filterButtonLeft.RemoveAllEventHandlers();
          filterButtonLeft.Released += SelectPreviousFilter;
          
          filterButtonRight = GetChild<Button>("RightFilterButton", true);
          filterButtonRight.RemoveAllEventHandlers();
          filterButtonRight.Released += SelectNextFilter;

          // The hint panels are looked up inside filterPanel and tabControlPanel, so those two
          // panels must be assigned above this point.
          leftFilterButtonControlHint = filterPanel.GetChild<Panel>("LeftFilterKey");
          rightFilterButtonControlHint = filterPanel.GetChild<Panel>("RightFilterKey");
          leftPageSwitchControlHint = tabControlPanel.GetChild<Panel>("LeftPageKey");
          rightPageSwitchControlHint = tabControlPanel.GetChild<Panel>("RightPageKey");
      }

      public override void InitializeCustomElements()
      {
        base.InitializeCustomElements();

        // The beta card is created only for a major version below 1 on platforms with web view
        // support. Otherwise betaDescriptionCard stays null, and Close and OnSelectedTileChanged
        // check for null before using it.
        if (SoulcraftVersionInfo.SoulcraftVersion.CurrentVersion.Major < 1 &&
            Settings.SupportsWebView)
        {
          betaDescriptionCard = Program.RootScene.GetClonedUIInstance<BetaDetailsCard>();
          betaDescriptionCard.Visible = false;
          LeftPanel.Add(betaDescriptionCard);
        }
      }

      public virtual void Open()
      {
          Visible = true;
          selectedTile = null;
          
          filterPanel.Visible = ShowFilterControl;
          tabControlPanel.Visible = ShowTabControl;

          if (ShowFilterControl && PageFilter != null)
          {
              filterLabel.Text = PageFilter.ActiveFilterName;
          }
          
          // Existing page buttons are hidden here, and FillGrid makes them visible again for as
          // many pages as the grid holds.
          if (ShowTabControl)
          {
              HandleInput = true;

              foreach (RadioButton button in radioGroupButtons)
              {
                  button.Visible = false;
              }
          }

          // This reads ParentPage.ButtonBar[0] through [2], so ParentPage and a bar of at least
          // three buttons must exist before Open runs.
          ResetPageButtons();

          // The callbacks are assigned with "=" rather than "+=", so reopening a page replaces
          // them instead of stacking them.
          if (gridCard != null)
          {
            gridCard.SelectedElementChanged = OnSelectedTileChanged;
            gridCard.ElementDoubleClicked = OnTileDoubleClicked;
          }
      }


      public virtual void Close()
      {
        if (betaDescriptionCard != null)
        {
          betaDescriptionCard.Visible = false;
        }
      }


      public virtual void OnBack()
      {
      }

      /// <summary>
      /// Empties the radio group and the list, so the next FillGrid clones fresh page buttons. It
      /// also returns the first three action buttons to no action state and scale 1. Open and both
      /// filter switches call it.
      /// </summary>
      private void ResetPageButtons()
      {
        radioGroup.RemoveAll();
        radioGroupButtons.Clear();

        ParentPage.ButtonBar[0].ActionState = ActionButtonState.None;
        ParentPage.ButtonBar[0].Scale = 1f;
        ParentPage.ButtonBar[1].ActionState = ActionButtonState.None;
        ParentPage.ButtonBar[1].Scale = 1f;
        ParentPage.ButtonBar[2].ActionState = ActionButtonState.None;
        ParentPage.ButtonBar[2].Scale = 1f;
      }

      public override void Dispose()
      {
      }

      public virtual void UpdatePageContent()
      {
      }

      protected virtual void OnSelectedTileChanged(BaseControl sender)
      {
        // Hides every action button on any selection change. In the beta case, Tick shows the
        // support and forum buttons again.
        if (ParentPage != null && ParentPage.ButtonBar != null)
        {
          foreach (ActionButton button in ParentPage.ButtonBar)
            button.Visible = false;
        }

        var bt = sender as BaseTile;
        if (bt != null && bt.Selectable)
        {
          // Tiles that cannot be selected leave the previous selection in selectedTile.
          selectedTile = bt;
        }

        // The card and ShowBetaButton follow whether the new selection is a BetaInfoTile. Without
        // a card, ShowBetaButton keeps its current value, which starts as false.
        var betasender = sender as BetaInfoTile;
        if (betaDescriptionCard != null)
        {
          if (betasender != null)
          {
            betaDescriptionCard.Visible = true;
            ShowBetaButton = true;
          }
          else
          {
            ShowBetaButton = false;
            betaDescriptionCard.Visible = false;
          }
        }
      }

      protected virtual void OnTileDoubleClicked(BaseControl control)
      {
        // A double click acts as a press of the third bar button, but only if that button exists
        // and is both visible and enabled.
        if (ParentPage != null && ParentPage.ButtonBar != null && ParentPage.ButtonBar[2] != null && ParentPage.ButtonBar[2].Visible && ParentPage.ButtonBar[2].Enable)
          Button3Clicked(ParentPage.ButtonBar[2]);
      }


      public void FillGrid(FillDelegate fillDelegate)
      {
        // Fills the grid with no beta tile and no preselected element.
        FillGrid(false, null, fillDelegate);
      }


      public void FillGrid(bool enableBetaTile, BaseElement selectedTile, FillDelegate fillDelegate)
      {
        // Without a grid card, FillGrid only logs a warning, and no page buttons are touched.
        if (gridCard == null)
        {
          Log.Warning("You try to fill a not existing grid card.");
          return;
        }
          
        gridCard.Fill(enableBetaTile, selectedTile, fillDelegate);
        // Page buttons appear only when tabs are shown and there are at least two pages. Existing
        // buttons are reused, and missing ones are cloned from the template. For example, the
        // third page (i = 2) gets the identifier "RadioButton2".
        if (ShowTabControl && gridCard.PageCount > 1)
        {
          for (int i = 0; i < gridCard.PageCount; i++)
          {
            if (radioGroupButtons.Count > i)
            {
              radioGroupButtons[i].Visible = true;
            }
            else
            {
              var newRadioButton = designedRadionButton.Clone() as RadioButton;
              newRadioButton.Identifier = "RadioButton" + i;
              radioGroupButtons.Add(newRadioButton);

              radioGroup.Add(newRadioButton);
              radioGroup.Visible = true;
            }
          }
        }

        radioGroup.SetSelectedElement(gridCard.ActivePage);
      }
      /// <summary>
      /// Defers the rebuild to the next Tick instead of running it immediately.
      /// </summary>
      public void RefresPageContent()
      {
          refreshPending = true;
      }

      protected override void Tick()
      {
        base.Tick();

        // Page content is rebuilt before the account properties are updated, and the flag is
        // cleared last.
        if (refreshPending == true)
        {
          UpdatePageContent();
          ParentPage.UpdateUserAccountProperties();
          refreshPending = false;
        }

        // Runs every frame while the beta tile is selected, showing the buttons again if a
        // selection change hid them. The support button is skipped on BundleShopPage, which is
        // where that button leads.
        if (ShowBetaButton == true)
        {
          if (ParentPage.ButtonBar[0].Visible == false
              && (Program.RootScene.GetActivePage() is BundleShopPage) == false)
          {
            SetupButton(ParentPage.ButtonBar[0], Localization.Get("button_support"), true, true, ActionButtonState.None);
          }

          if (ParentPage.ButtonBar[2].Visible == false)
          {
            SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_forum"), true, true, ActionButtonState.None);
          }

          ParentPage.RegisterDefaultGamepadHandlers();
        }

        // A micro gamepad does not count, so on that device no hints are shown.
        var isGamePadActive = Input.ActiveDevice == DeviceType.GamePad && !Input.GamePad.IsMicroGamePad;

        rightFilterButtonControlHint.Visible = isGamePadActive;
        leftFilterButtonControlHint.Visible = isGamePadActive;
        // The page switch hints need a visible grid with more than one page, because a single page
        // has nothing to switch to.
        leftPageSwitchControlHint.Visible = isGamePadActive && gridCard != null && gridCard.Visible && gridCard.PageCount > 1;
        rightPageSwitchControlHint.Visible = isGamePadActive && gridCard != null && gridCard.Visible && gridCard.PageCount > 1;

        // Only the first active touch is tracked. A Began state starts a swipe only if none is in
        // progress, and Ended measures the horizontal distance.
        if (Input.Touch.ActiveButtons.Count > 0)
        {
          var ad = Input.Touch.GetActiveTouch(0);
          if (ad != null)
          {
            if (ad.InputState == InputState.Began)
            {
              if (isSwiping == false)
              {
                isSwiping = true;
                swipeStart = ad.Position;
              }
            }
            else if (ad.InputState == InputState.Ended)
            {
              isSwiping = false;
              Point dif = ad.Position - swipeStart;

              // Which handler runs depends on where the drag started, not on its direction. A
              // start right of X 0.5 goes to SwipeRightCard, and any other start goes to
              // SwipeLeftCard.
              if (dif.X > SwipeThreshold || dif.X < -SwipeThreshold)
              {
                if (swipeStart.X > 0.5f)
                {
                  SwipeRightCard(dif);
                }
                else
                {
                  SwipeLeftCard(dif);
                }
              }
            }
          }
        }

        // Mouse input uses the same logic as touch, based on the first active mouse button.
        if (Input.Mouse.ActiveButtons.Count > 0)
        {
          if (Input.Mouse.ActiveButtons[0].InputState == InputState.Began)
          {
            if (isSwiping == false)
            {
              isSwiping = true;
              swipeStart = Input.Mouse.Position;
            }
          }
          else if (Input.Mouse.ActiveButtons[0].InputState == InputState.Ended)
          {
            isSwiping = false;
            Point dif = Input.Mouse.Position - swipeStart;

            if (dif.X > SwipeThreshold || dif.X < -SwipeThreshold)
            {
              if (swipeStart.X > 0.5f)
              {
                SwipeRightCard(dif);
              }
              else
              {
                SwipeLeftCard(dif);
              }
            }
          }
        }
      }

      protected virtual void SwipeLeftCard(Point direction)
      {
      }

      /// <summary>
      /// A leftward drag (negative X) passes ActivePage + 1, and any other drag passes ActivePage -
      /// 1. OpenCardPage then adds one more before calling SetGridPage.
      /// </summary>
      protected virtual void SwipeRightCard(Point direction)
      {
        if (gridCard != null && ShowTabControl)
        {
          if (direction.X < 0)
          {
            OpenCardPage(gridCard.ActivePage + 1);
          }
          else
          {
            OpenCardPage(gridCard.ActivePage - 1);
          }
        }
      }

      private void RadioGroupPageChanged(BaseControl active, BaseControl wasActive, bool changedOnAdding)
      {
        // Changes raised while FillGrid adds buttons are ignored, so building the tab row neither
        // switches pages nor plays the sound.
        if (!changedOnAdding)
        {
          OpenCardPage(radioGroupButtons.IndexOf(active as RadioButton));
          Sound.Play("itemshop");
        }
      }

      /// <summary>
      /// Adds one to the index before handing it to SetGridPage. For example, radio button 0 leads
      /// to SetGridPage(1).
      /// </summary>
      protected void OpenCardPage(int pageIndex)
      {
        if (gridCard != null)
        {
          gridCard.SetGridPage(pageIndex + 1);
        }
      }
      

      public virtual void OnGamepadInput(BaseControl sender, InputCommand command)
      {
          bool gridCardInputHandled = false;
          bool movingAwayFromGrid = false;

          // The grid only takes input when it is visible and the parent has no action button
          // selected.
          if (gridCard != null
              && gridCard.Visible
              && ParentPage.activeButtonSelection == null)
          {
              if (gamePadLeftStickControlsGridCard)
              {
                  if (command.button == GamePadButton.LeftStick && !Input.GamePad.IsMicroGamePad
                      || command.button == GamePadButton.DPadLeft || command.button == GamePadButton.DPadRight
                      || command.button == GamePadButton.DPadUp || command.button == GamePadButton.DPadDown)
                  {
                      // Pushing past the top row (Y > 0.4, except on SettingsPage) or past the
                      // bottom row (Y < -0.4) leaves the grid. Otherwise the grid moves its
                      // selection and the tab row follows the active page.
                      if (((gridCard.AtTopRow && command.Position.Y > 0.4f) && !(this is SettingsPage))
                          || (gridCard.AtBottomRow && command.Position.Y < -0.4f))
                      {
                          movingAwayFromGrid = true;
                      }
                      else
                      {
                          gridCard.ChangeSelection(command.Position);
                          radioGroup.SetSelectedElement(gridCard.ActivePage);
                          gridCardInputHandled = true;
                      }
                  }
              }

              if (command.button == GamePadButton.BumperLeft)
              {
                  SelectPreviousFilter(null);
              }

              if (command.button == GamePadButton.BumperRight)
              {
                  SelectNextFilter(null);
              }

              if (command.button == GamePadButton.TriggerLeft && command.Position.X > 0.5f)
              {
                  // With ActivePage 3, this passes 1, so SetGridPage receives 2. The TriggerRight
                  // branch below passes 3, so SetGridPage receives 4.
                  OpenCardPage(gridCard.ActivePage - 2);
                  radioGroup.SetSelectedElement(gridCard.ActivePage);
              }

              if (command.button == GamePadButton.TriggerRight && command.Position.Y > 0.5f)
              {
                  OpenCardPage(gridCard.ActivePage);
                  radioGroup.SetSelectedElement(gridCard.ActivePage);
              }

              // On AuthenticationSelectionPage, A moves the parent's selection by (1, 0) and
              // stamps blockAButtonMs. On other pages, A selects the third bar button if it is
              // enabled and visible, and otherwise the first.
              if (command.button == GamePadButton.A)
              {
                  if (this is AuthenticationSelectionPage)
                  {
                      movingAwayFromGrid = true;
                      blockAButtonMs = Time.Milliseconds;
                      ParentPage.ChangeButtonSelection(new Point(1, 0));
                  }
                  else
                  {
                      ParentPage.SelectNewButton(ParentPage.ButtonBar[ParentPage.ButtonBar[2].Enable && ParentPage.ButtonBar[2].Visible ? 2 : 0]);
                  }
              }
          }

          // Runs after the grid branch for every command, so input the grid did not consume can
          // still move the button selection.
          HandleMicroGamePadSelection(command, gridCard != null && gridCard.Visible, gridCardInputHandled, movingAwayFromGrid);

          if (gridCard != null)
          {
              gridCard.UpdateSelectedElementIsActive();
          }

          // This check runs whether or not the grid branch ran. On pages other than
          // AuthenticationSelectionPage, when the third button is unavailable, the parent handles
          // A for its active button.
          if (command.button == GamePadButton.A && this is AuthenticationSelectionPage == false)
          {
              if ((ParentPage.ButtonBar[2].Enable && ParentPage.ButtonBar[2].Visible) == false)
              {
                  ParentPage.HandleActiveButtonAButtonPress(sender);
              }
          }
      }
      
      /// <summary>
      /// Acts only on stick (not on a micro gamepad) and d-pad commands that the grid did not
      /// consume. With a grid, pushing down from the menu button or up from one of the first three
      /// bar buttons clears the button selection. Otherwise, pushing up (Y &gt; 0.4) selects the
      /// menu button, and any other push moves the parent's selection by the command position.
      /// </summary>
      protected void HandleMicroGamePadSelection(InputCommand command, bool gotGrid, bool gridCardInputHandled, bool movingAwayFromGrid)
      {
          if (command.button == GamePadButton.LeftStick && !Input.GamePad.IsMicroGamePad
              || command.button == GamePadButton.DPadLeft || command.button == GamePadButton.DPadRight
              || command.button == GamePadButton.DPadUp || command.button == GamePadButton.DPadDown)
          {
              if (gridCardInputHandled == false)
              {
                  if (movingAwayFromGrid == false && gotGrid && gamePadLeftStickControlsGridCard)
                  {
                      if ((ParentPage.activeButtonSelection == ParentPage.menuButton && command.Position.Y < -0.4f)
                          || ((ParentPage.activeButtonSelection == ParentPage.ButtonBar[0] || ParentPage.activeButtonSelection == ParentPage.ButtonBar[1] || ParentPage.activeButtonSelection == ParentPage.ButtonBar[2]) && command.Position.Y > 0.4f))
                      {
                          ParentPage.SelectNewButton(null);
                          return;
                      }
                  }

                  if (command.Position.Y > 0.4f)
                  {
                      ParentPage.SelectNewButton(ParentPage.menuButton);
                      return;
                  }

                  ParentPage.ChangeButtonSelection(command.Position);
              }
          }
      }

      public virtual void RegisterGamepadHandlers()
      {
        ParentPage.RegisterDefaultGamepadHandlers();
      }

      /// <summary>
      /// The sender may be null here, unlike in the other two handlers. While the beta tile is
      /// selected, this switches to BundleShopPage.
      /// </summary>
      public virtual void Button1Clicked(BaseControl sender)
      {
        if (sender != null)
        {
          sender.ControlState = ControlState.None;
        }

        if (ShowBetaButton == true)
        {
          ParentPage.SwitchToPage(typeof (BundleShopPage));
        }
      }

      public virtual void Button2Clicked(BaseControl sender)
      {
        sender.ControlState = ControlState.None;
      }

      public virtual void Button3Clicked(BaseControl sender)
      {
        sender.ControlState = ControlState.None;
        
        // While the beta tile is selected, the third button opens the forum website through
        // Program.OpenWebsite.
        if (ShowBetaButton)
        {
          Program.OpenWebsite("http://forums.example");
        }
      }

      /// <summary>
      /// The sender is not used, so the bumper handler passes null. The filter advances, the label
      /// updates, the page buttons reset and the content is rebuilt, in that order.
      /// </summary>
      private void SelectNextFilter(BaseControl sender)
      {
          if (ShowFilterControl && PageFilter != null)
          {
              PageFilter.SelectNextFilter();
              filterLabel.Text = PageFilter.ActiveFilterName;

              ResetPageButtons();
              UpdatePageContent();
          }
      }

      /// <summary>
      /// Works the same way as SelectNextFilter, but steps back to the previous filter.
      /// </summary>
      private void SelectPreviousFilter(BaseControl sender)
      {
          if (ShowFilterControl && PageFilter != null)
          {
              PageFilter.SelectPreviousFilter();
              filterLabel.Text = PageFilter.ActiveFilterName;

              ResetPageButtons();
              UpdatePageContent();
          }
      }

      /// <summary>
      /// Sets text, visibility (confirm), enable state and action state, then goes back to the standard
      /// layout. A null button is ignored.
      /// </summary>
      protected void SetupButton(ActionButton button, string setText, bool confirm = true, bool enabled = true, ActionButtonState setState = ActionButtonState.None)
      {
        if (button == null) return;

        button.Visible = confirm;
        button.ButtonLabel.Text = setText;
        button.Enable = enabled;
        button.ActionState = setState;
        button.SetLayout(ActionButtonLayoutType.Standard);
      }
  }
}
