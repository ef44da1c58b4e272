/*
 * Extends the user card with a friend record. Assigning Friend copies its name and refreshes the
 * card, and UpdateInfo adds the friend's profile picture and a status message chosen by the
 * friend's state. VerifyRemoval puts a removal confirmation into the message label and stops later
 * refreshes from replacing it with the default placeholder. ShowGroupInvitationMessage refreshes
 * first and then overrides the message.
 */
namespace SoulcraftArena.UI.Cards
{
    using Delta.Utilities.Friends;
    using Delta.Utilities.Helpers.Preloading;

    [UICache]
    public class FriendCard : UserCard
    {
        private Friend friend;

        private bool verifyRemoval;

        public Friend Friend
        {
            get
            {
                return this.friend;
            }

            set
            {
                this.friend = value;
                // A null friend is stored without a refresh, so the card keeps whatever it showed
                // before.
                if (this.friend != null)
                {
                    this.Name = this.Friend.Name;
                    this.LastPlayedHeroId = -1;
                    this.UpdateInfo();
                }
            }
        }

        public bool VerifyRemoval
        {
            get
            {
                return this.verifyRemoval;
            }

            set
            {
                this.verifyRemoval = value;
                // Only turning the flag on writes text; turning it off leaves the confirmation in
                // place until the next UpdateInfo writes a message.
                if (this.messagePanel != null && this.verifyRemoval && this.messageLabel != null)
                {
                    this.messageLabel.Text = Delta.UserInterface.I18n.Localization.Get("friends_player_really_remove");
                }
            }
        }

        public FriendCard()
            : this(false)
        {
        }

        public FriendCard(bool constructFromContent)
            : base(constructFromContent)
        {
        }

        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();
            // Each card starts with no pending removal confirmation.
            this.VerifyRemoval = false;
        }

        public override void UpdateInfo()
        {
            base.UpdateInfo();
            if (this.Friend != null)
            {
                var scene = Program.RootScene;
                // Falls back to the unknown-face material when no picture is available for the
                // friend's picture data.
                if (scene.ProfilePictureManager.ProfilePictureAvailable(this.Friend.PictureData))
                {
                    this.friendIconPanel.DefaultMaterial.Name = scene.ProfilePictureManager.GetPictureMaterialName(this.Friend.PictureData);
                }
                else
                {
                    this.friendIconPanel.DefaultMaterial.Name = "IngameblockCharfaceUnknown";
                }

                switch (this.Friend.State)
                {
                    case FriendState.AddPending:
                        this.messagePanel.Visible = true;
                        this.messageLabel.Text = Delta.UserInterface.I18n.Localization.Get("friends_player_added_pending");
                        break;
                    case FriendState.RemovePending:
                        this.messagePanel.Visible = true;
                        this.messageLabel.Text = Delta.UserInterface.I18n.Localization.Get("friends_player_pending");
                        break;

                    default:
                        // While a removal confirmation is shown, the default case leaves the
                        // message untouched so the question stays visible; the pending states
                        // still override it.
                        if (!this.VerifyRemoval)
                        {
                            this.messagePanel.Visible = true;
                            this.messageLabel.Text = Delta.UserInterface.I18n.Localization.Get("more_info_soon");
                        }

                        break;
                }
            }
        }

        public void ShowGroupInvitationMessage()
        {
            // Refreshing first means the invitation text is written last and wins over any status
            // message.
            this.UpdateInfo();
            if (this.Friend != null)
            {
                this.messagePanel.Visible = true;
                this.messageLabel.Text = Delta.UserInterface.I18n.Localization.Get("friends_player_invited_you", this.Friend.Name);
            }
        }
    }
}
