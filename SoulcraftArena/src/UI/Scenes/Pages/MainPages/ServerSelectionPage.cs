/*
 * Lets the player choose a lobby server from NetworkHelper.AvailableServers, with one tile per
 * server and a detail card showing the selected server's picture and localized name. Pressing the
 * select button points the lobby address at that server and starts a connection under a wait lock.
 * UpdateControl watches RootScene.LoginState every frame, and once the previous frame's state was
 * LobbyServerLogin and the current one isn't LobbyServerLoginFailed, it saves the chosen index,
 * releases the lock and returns to the home page.
 */
namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
  using UI.Buttons;
  using UI.Cards;
  using Delta.Engine;
  using Delta.UserInterface.Base;
  using Delta.UserInterface.Controls;
  using Delta.UserInterface.I18n;
  using Delta.Utilities.Helpers.Preloading;
  using System;
  using Multiplayer;
  using Helpers;
  using UI.Tiles;
  using Player;

  [UICache]
  public class ServerSelectionPage : BaseMainPage, ISettingDetails
  {
    #region -- ISettingDetails --

    public string BigDetailMaterialName
    {
      get { return "LargepicServer"; }
    }

    public string DetailHeaderLocaIdentifier
    {
      get { return "button_pick_server"; }
    }

    public string DetailDescriptionLocaIdentifier
    {
      get { return "button_server"; }
    }

    #endregion

    #region -- Variables --

    private SettingDetailCard detailCard;
    /// <summary>
    /// Holds the login state seen in the previous frame, so UpdateControl can react to the state it
    /// left.
    /// </summary>
    private LoginStateTypes lastNetworkClientLoginState;
    /// <summary>
    /// Keeps the index chosen in Button3Clicked until the login outcome allows saving it.
    /// </summary>
    private int usedServerIndex;

    #endregion

    #region -- Constructors --

    public ServerSelectionPage()
      : this(false)
    {
    }

    public ServerSelectionPage(bool constructFromContent)
      : base(constructFromContent)
    {
      MenuVisbilityFlags = TopMenuFlags.BackButton |
        TopMenuFlags.TopMenu | TopMenuFlags.TopMenuBackground;
      ButtonVisibilityFlags = ButtonFlags.Right;

      ShowFilterControl = false;
      PreviousPage = typeof(SettingsPage);
    }

    #endregion

    public override void InitializeCustomElements()
    {
      base.InitializeCustomElements();
      gridCard = Program.RootScene.GetClonedUIInstance<GridCard>();
      RightPanel.Add(gridCard);

      RightPanel.Visible = true;

      detailCard = Program.RootScene.GetClonedUIInstance<SettingDetailCard>();
      detailCard.Visible = true;
      LeftPanel.Add(detailCard);

      LeftPanel.Visible = true;
    }

    public override void Open()
    {
      base.Open();
      if (ParentPage != null && ParentPage.ButtonBar != null)
      {
        ParentPage.PageHeader = Localization.Get("page_title_select_server");
      }

      // Resetting to Ready keeps a LobbyServerLogin left over from an earlier visit from
      // triggering the switch immediately.
      lastNetworkClientLoginState = LoginStateTypes.Ready;
      UpdatePageContent();
    }

    protected override void UpdateControl()
    {
      base.UpdateControl();
      RootScene rootScene = Program.RootScene;

      if (rootScene != null)
      {
        if (lastNetworkClientLoginState == LoginStateTypes.LobbyServerLogin &&
          rootScene.LoginState != LoginStateTypes.LobbyServerLoginFailed)
        {
          // The index is persisted only here, after the login attempt didn't fail.
          SoulcraftArenaSettings.Instance.LastSelectedServerIndex = usedServerIndex;
          SoulcraftArenaSettings.Instance.Save();
          rootScene.DeactivateWaitLock();
          ParentPage.SwitchToPage(typeof(MainHomePage));
        }

        lastNetworkClientLoginState = rootScene.LoginState;
      }
    }

    public override void UpdatePageContent()
    {
      base.UpdatePageContent();
      BaseTile tileToSelect = null;
      FillGrid(false, null, delegate(System.Collections.Generic.List<BaseElement> tileList)
      {
        for (int i = 0; i < NetworkHelper.AvailableServers.Length; i++)
        {
          ServerTile newTile = Program.RootScene.GetClonedUIInstance<ServerTile>();
          newTile.ServerIndex = i;
          tileList.Add(newTile);

          // The first tile is selected unless a later tile matches the saved index, e.g. with
          // three servers and saved index 2 tile 2 is chosen, and an out-of-range index leaves
          // tile 0.
          if (tileToSelect == null || i == SoulcraftArenaSettings.Instance.LastSelectedServerIndex)
          {
            tileToSelect = newTile;
          }
        }
      });

      if (tileToSelect != null)
      {
        gridCard.SelectElement(tileToSelect);
      }
    }

    protected override void OnSelectedTileChanged(BaseControl sender)
    {
      base.OnSelectedTileChanged(sender);
      ParentPage.ButtonBar[2].Visible = false;
      detailCard.Visible = false;
      ServerTile serverTile = sender as ServerTile;

      if (serverTile != null)
      {
        int serverIndex = serverTile.ServerIndex;
        Tuple<string, string, string> serverData = NetworkHelper.AvailableServers[serverIndex];
        detailCard.Visible = true;
        // Item3 is the picture material and Item2 the localization key of the server name.
        detailCard.BigPictureMaterialName = serverData.Item3;
        detailCard.TopText = Localization.Get(serverData.Item2);
        detailCard.BottomText = "";
        // The second flag is false when this tile is the saved server.
        SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_select"),
          true, serverIndex != SoulcraftArenaSettings.Instance.LastSelectedServerIndex, ActionButtonState.None);
      }
    }

    public override void Button3Clicked(BaseControl sender)
    {
      base.Button3Clicked(sender);
      ServerTile serverTile = selectedTile as ServerTile;

      if (serverTile != null)
      {
        usedServerIndex = serverTile.ServerIndex;
        // The whole server tuple becomes the lobby address, and the wait lock is taken only if
        // ConnectToLobbyServer returns true.
        NetworkHelper.SoulcraftArenaLobbyServerAddress = NetworkHelper.AvailableServers[usedServerIndex];

        if (Program.RootScene.ConnectToLobbyServer())
        {
          Program.RootScene.ActivateWaitLock();
        }
      }
    }
  }
}
