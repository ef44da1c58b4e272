/*
 * Asks the player to rate the game, with a picture card on the left and a localized request text
 * on the right. Both buttons mark the user as rated, send the last rated level and version to the
 * server when online, and switch to the friend page; only the rate button also opens a store page.
 */
namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
  using UI.Buttons;
  using Multiplayer;
  using Cards;
  using Engine;
  using Delta.UserInterface.Controls;
  using Delta.UserInterface.I18n;
  using Delta.Utilities.Helpers.Preloading;
  using System;

  [UICache]
  public class RatingPage : BaseMainPage
  {
    #region -- Variables --

    private CreditsInfoCard teamPictureCard;
    private DescriptionCard descriptionCard;

    #endregion

    #region -- Constructors --

    public RatingPage()
      : this(false)
    {
    }

    public RatingPage(bool constructFromContent)
      : base(constructFromContent)
    {
      // No top menu is shown, so the page is left only through its two bar buttons.
      MenuVisbilityFlags = TopMenuFlags.None;
      ButtonVisibilityFlags = ButtonFlags.Left | ButtonFlags.Right;

      ShowFilterControl = false;
      ShowPlayerModel = false;
      ShowTabControl = false;
      ShowTitanModel = false;
      PreviousPage = typeof(MainHomePage);
    }

    #endregion

    public override void InitializeCustomElements()
    {
      base.InitializeCustomElements();
      teamPictureCard = Program.RootScene.GetClonedUIInstance<CreditsInfoCard>();
      teamPictureCard.Visible = true;
      LeftPanel.Add(teamPictureCard);

      LeftPanel.Visible = true;

      descriptionCard = Program.RootScene.GetClonedUIInstance<DescriptionCard>();
      descriptionCard.Visible = true;
      RightPanel.Add(descriptionCard);

      RightPanel.Visible = true;
    }

    public override void Open()
    {
      base.Open();

      // The null checks guard against the cards not having been created yet.
      if (teamPictureCard != null)
      {
        teamPictureCard.ShowLabels = false;
      }

      if (descriptionCard != null)
      {
        descriptionCard.DescriptionText = Localization.Get("messagetext_rate_us");
      }

      SetupButton(ParentPage.ButtonBar[0], Localization.Get("button_no_thanks"), true, true, ActionButtonState.None);
      // Settings.SupportsWebView is passed as the rate button's first flag.
      SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_rate_now"),
        Delta.Engine.Settings.SupportsWebView, true, ActionButtonState.None);
    }

    #region -- Button Events --

    public override void Button1Clicked(BaseControl sender)
    {
      base.Button1Clicked(sender);
      UserInfo localUserInfo = Program.RootScene.UserInfo;
      // HasRated is set locally even offline; only the server update needs a connection.
      localUserInfo.HasRated = true;

      if (Program.RootScene.CheckOnlineState())
      {
        Program.RootScene.NetworkClient.SendUpdateRateInformation(localUserInfo.LastLevelRated, localUserInfo.LastVersionRated);
      }

      ParentPage.SwitchToPage(typeof(FriendPage));
    }

    public override void Button3Clicked(BaseControl sender)
    {
      base.Button3Clicked(sender);
      UserInfo localUserInfo = Program.RootScene.UserInfo;
      localUserInfo.HasRated = true;

      if (Program.RootScene.CheckOnlineState())
      {
        Program.RootScene.NetworkClient.SendUpdateRateInformation(localUserInfo.LastLevelRated, localUserInfo.LastVersionRated);
      }

      string urlToOpen = "";
      urlToOpen = "https://play.google.com/store/apps/details?id=de.welvofen.soulcraftarena&referrer=utm_source%3Dandroid%26utm_medium%3Ddonation%26utm_term%3Dmoba%26anid%3Dadmob";

      // The store address is opened only when it isn't empty, and the page switch below happens
      // either way.
      if (urlToOpen.CompareTo("") != 0)
      {
        Program.OpenWebsite(urlToOpen);
      }

      ParentPage.SwitchToPage(typeof(FriendPage));
    }

    #endregion
  }
}
