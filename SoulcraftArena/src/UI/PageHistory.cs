/*
 * Handles the back action for menu screens, whether it comes from the gamepad Back or B button or
 * from a pending request set by GoBack. Update runs the back action at most once per call and then
 * clears the request, closing the keyboard popup first, else the active popup, else returning the
 * active page to its previous page. Nothing happens while no root scene exists, the game scene is
 * the override scene, or the root scene is wait-locked or connecting.
 */
using System;
using Delta.Engine;
using Delta.InputSystem;
using Delta.Platforms.MonoDroid;
using Delta.UserInterface.I18n;
using Delta.UserInterface.Scenes;
using SoulcraftArena.Social;
using SoulcraftArena.UI.Scenes;
using SoulcraftArena.UI.Scenes.Pages.MainPages;
using SoulcraftArena.UI.Scenes.Popups.Base;
using SoulcraftArena.UI.Scenes.Popups.Menu;

namespace SoulcraftArena.UI
{
    public class PageHistory
    {
        #region Types
        private struct PageTypePair
        {
            public System.Type MainPage;
            public System.Type SubPage;
        }
        #endregion

        #region Before back pressed
        /// <summary>
        /// Pending back request; consumed by the next Update that passes its early checks, so a
        /// request made while one of those guards holds stays pending.
        /// </summary>
        private static bool backWasPressed;
        #endregion

        #region Static Constructor
        static PageHistory() { }
        #endregion

        #region Update
        public static void Update()
        {
            BaseScene overrideScene = Program.OverrideScene;
            RootScene rootScene = Program.RootScene;
            bool gameSceneOpen = overrideScene != null && overrideScene.GetType() == typeof(GameScene);

            if (rootScene == null || gameSceneOpen || rootScene.IsWaitLockActive || rootScene.IsConnectingToGame)
                return;

            if ((Input.GamePad != null && (Input.GamePad.GetState(Delta.InputSystem.Buttons.GamePadButton.Back) == InputState.JustPressed ||
                                           Input.GamePad.GetState(Delta.InputSystem.Buttons.GamePadButton.ButtonB) == InputState.JustPressed)) || backWasPressed)
            {
                KeyboardPopup popup = rootScene.GetUIInstance<KeyboardPopup>();
                BaseMainPage activePage = Program.RootScene.GetActivePage();

                BasePopupScene activePopup = rootScene.GetActivePopup();

                if (popup != null && popup.Visible)
                {
                    popup.Hide();
                }
                else if (activePopup != null && rootScene.IsAnyPopupOpen())
                {
                    activePopup.OnBack(null);
                }
                else if (activePage != null && activePage.ParentPage != null)
                {
                    // The parent page performs the switch; a page without a parent ignores back.
                    activePage.ParentPage.SwitchToPage(activePage.PreviousPage);
                }
            }

            backWasPressed = false;
        }
        #endregion

        #region Simulate Back Event
        public static void GoBack()
        {
            backWasPressed = true;
        }
        #endregion

        #region Exit Game Hint
        /// <summary>
        /// Sets the back request and, while a main page is open, shows the exit-game hint through
        /// the Android activity.
        /// </summary>
        private static void BackPressed()
        {
            backWasPressed = true;
            if (Program.RootScene.IsMainPageOpen)
                MonoDroidActivity.ShowBackButtonHint(Localization.Get("messagetext_exitgame"));
        }
        #endregion
    }
}
