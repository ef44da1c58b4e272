/*
 * Lets the user choose a nickname, with the entry card in the left panel and an explanatory card
 * in the right panel. The OK button checks that the name is not empty, raises the scene wait lock
 * and sends the name to the friend service on a background thread. On success that thread only
 * sets a flag. The next UpdateControl call sees the flag, lifts the wait lock and opens the basic
 * tutorial video. On failure the thread shows an error message box instead.
 */
using Delta.UserInterface.Base;
using Delta.UserInterface.Commands;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Friends;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Scenes.Popups.Menu;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    [UICache]
    public class NicknamePage : BaseMainPage
    {
        private NicknameCard nicknameCard;
        private SettingDetailCard logCard;
        /// <summary>
        /// Set by the background thread in Button3Clicked when the server accepts the name, then
        /// read and cleared by UpdateControl, where the page switch happens.
        /// </summary>
        private bool namingFinished;

        public NicknamePage()
            : this(false)
        {
        }

        public NicknamePage(bool constructFromContent)
            : base(constructFromContent)
        {
            MenuVisbilityFlags = TopMenuFlags.None;
            ButtonVisibilityFlags = ButtonFlags.LeftMiddle | ButtonFlags.Right | ButtonFlags.Left;
            ShowFilterControl = false;
            ShowMenuButton = false;
            HandleInput = true;

            PreviousPage = null;
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            LeftPanel.Visible = true;
            RightPanel.Visible = true;
        }

        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();

            var scene = Program.RootScene;

            // Both cards start hidden and are shown only by Open.
            nicknameCard = scene.GetClonedUIInstance<NicknameCard>();
            nicknameCard.Visible = false;
            LeftPanel.Add(nicknameCard);

            logCard = scene.GetClonedUIInstance<SettingDetailCard>();
            logCard.Visible = false;
            RightPanel.Add(logCard);
        }

        public override void Open()
        {
            base.Open();

            if (ParentPage != null
                && ParentPage.ButtonBar != null)
            {
                // Reuses the parent's shared button bar: the first two buttons are hidden, and the
                // third becomes the OK button that Button3Clicked handles.
                ParentPage.PageHeader = Localization.Get("button_give_up");

                ParentPage.ButtonBar[0].Visible = false;
                ParentPage.ButtonBar[1].Visible = false;
                SetupButton(
                    ParentPage.ButtonBar[2], Localization.Get("button_ok"),
                    true, true);
            }

            // Added on every Open and removed in Close; without that pairing, repeated opens would
            // attach the handler again and run it once per extra subscription.
            nicknameCard.SelectionChanged += OnUpdateButtonsBasedOnControl;

            // Reset so that a flag left from an earlier visit can't trigger an immediate switch.
            namingFinished = false;
            nicknameCard.Visible = true;

            logCard.Visible = true;
            logCard.BigPictureMaterialName = "LargepicAccount";
            logCard.TopText = Localization.Get("nickname_title");
            logCard.BottomText = Localization.Get("nickname_desc");
        }

        protected override void UpdateControl()
        {
            base.UpdateControl();

            // Polled on every update; the flag is cleared before switching, so the switch runs
            // once per success.
            if (namingFinished == false)
            {
                return;
            }

            namingFinished = false;

            Program.RootScene.DeactivateWaitLock();

            // Basic is preselected before the switch so that VideoPage opens on it.
            var videoPage = ParentPage.GetPage<VideoPage>();
            videoPage.PreselectedVideo = Tiles.VideoTile.TutorialVideoType.Basic;
            ParentPage.SwitchToPage(typeof(VideoPage));

            Program.RootScene.TryGetFriendsInfo();
        }

        public override void Close()
        {
            base.Close();

            nicknameCard.SelectionChanged -= OnUpdateButtonsBasedOnControl;
        }

        public override void OnGamepadInput(
            BaseControl sender,
            InputCommand command)
        {
            // Dead zone: only a Y value at or beyond ±0.1 moves the selection, so 0.3 selects the
            // previous control, -0.3 the next, and 0.05 does nothing.
            if (command.Position.Y >= 0.1f)
            {
                nicknameCard.SelectPreviousControl();
            }

            if (command.Position.Y <= -0.1f)
            {
                nicknameCard.SelectNextControl();
            }
        }

        private void OnUpdateButtonsBasedOnControl(BaseControl control)
        {
            if (ParentPage == null)
            {
                return;
            }

            // Any selection change reveals the first button as "change", which Button1Clicked uses
            // to activate the selected control.
            SetupButton(
                ParentPage.ButtonBar[0],
                Localization.Get("button_change"),
                true, true);
        }

        public override void Button1Clicked(BaseControl sender)
        {
            base.Button1Clicked(sender);

            nicknameCard.ActivateSelectedControl();
        }

        public override void Button3Clicked(BaseControl sender)
        {
            base.Button3Clicked(sender);

            var nickname = nicknameCard.Nickname;

            if (string.IsNullOrEmpty(nickname))
            {
                Program.RootScene.ShowMessageBox(
                    Localization.Get("messageheader_info"),
                    Localization.Get("messagetext_enter_username"),
                                     MessageBoxPopup.MessageButton.OK);
                return;
            }

            // Dont blocking at all on UpdateControl, 
            // otherwise close animation of current page get paused
            Program.RootScene.ActivateWaitLock();

            // The network waits run off the UI thread, and IsBackground stops this thread from
            // keeping the process alive.
            var thread = new System.Threading.Thread(() =>
            {
                using (var client = new FriendClient(Authentication.Authenticator.Instance.AuthenticationData, 16000))
                {
                    client.BlockUntilAuthenticated(16);

                    // The name is sent only after authentication succeeds; a failed authentication
                    // or a rejected update both fall through to the message built from
                    // client.ErrorData.
                    if (client.GetAuthenticationResult())
                    {
                        client.SendUpdateUserInfo(nickname,
                        new ProfilePictureData());

                        client.BlockUntilUpdateUserInfoResult(16);

                        if (client.GetUpdateUserInfoResult())
                        {
                            // Success returns before the message box and leaves the page switch to
                            // UpdateControl.
                            namingFinished = true;
                            return;
                        }
                    }

                    Program.RootScene.ShowMessageBox(
                    Localization.Get("messageheader_info"),
                    Localization.Get(Authentication.AuthHelper.GetError(client.ErrorData)),
                                     MessageBoxPopup.MessageButton.OK);
                }
            })
            {
                IsBackground = true
            };
            thread.Start();
        }

        public override void OnBack()
        {
            base.OnBack();
        }
    }
}
