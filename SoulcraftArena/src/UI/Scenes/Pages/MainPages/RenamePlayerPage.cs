/*
 * Declares a cached main page that adds nothing to its base page except that going back leads to
 * MainHomePage.
 */
namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
  using UI.Cards;
  using UI.Buttons;
  using UI.Scenes.Pages;
  using Delta.Engine;
  using Delta.UserInterface.Base;
  using Delta.UserInterface.Controls;
  using Delta.UserInterface.I18n;
  using Delta.UserInterface.Layout;
  using Delta.Utilities.Helpers.Preloading;

  [UICache]
  internal class RenamePlayerPage : BaseMainPage
  {
    #region -- Constructors --

    /// <summary>
    /// Passes false for constructFromContent.
    /// </summary>
    public RenamePlayerPage()
      : this(false)
    {
    }

    public RenamePlayerPage(bool constructFromContent)
      : base(constructFromContent)
    {
      PreviousPage = typeof(MainHomePage);
    }

    #endregion
  }
}
