/*
 * Shows one friend entry in a user list. It wraps a Friend record that overrides the user id and
 * name inherited from UserTile, and on each UpdateUser call it picks a portrait material and a
 * status overlay. The portrait comes from the profile picture manager when one is available. The
 * player's own entry falls back to the current hero's tile art, and any other entry falls back to
 * an unknown-face material. Host and join game states are public fields set by callers and read
 * only inside UpdateUser, so a change to them shows after the next update.
 */
using Delta.Engine.ServiceLocation;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Friends;
using Delta.Utilities.Helpers.Preloading;
using Delta.UserInterface.Controls;
using SoulcraftArena.Player;
using SoulcraftArena.Social.Friends;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class FriendTile : UserTile
    {
        #region Variables

        private Friend friend;

        public bool VerifyRemoval;

        public HostGameState HostGameState;

        public JoinGameState JoinGameState;

        #endregion

        #region Properties

        /// <summary>
        /// While a Friend is attached, its UserId wins over the base value and the setter is
        /// ignored, so an id can only be assigned on tiles that have no Friend.
        /// </summary>
        public override long UserId
        {
            get
            {
                if (Friend != null)
                {
                    return this.Friend.UserId;
                }

                return base.UserId;
            }
            set
            {
                if (Friend == null)
                {
                    base.UserId = value;
                }
            }
        }

        public Friend Friend
        {
            get { return friend; }
            // Setting null clears the record but leaves the displayed Name as it was, so a reused
            // tile keeps the previous friend's name until a new Friend is assigned.
            set
            {
                friend = value;
                if (friend != null)
                {
                    this.Name = friend.Name;
                }
            }
        }

        public bool IsOnline { get; set; }

        public bool DetailState { get; set; }

        public int GroupId { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FriendTile"/> class.
        /// </summary>
        public FriendTile()
            : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FriendTile"/> class.
        /// </summary>
        /// <param name="constructFromContent">
        /// if set to <c>true</c> [construct from content].
        /// </param>
        public FriendTile(bool constructFromContent)
            : base(constructFromContent)
        {
        }

        #endregion

        #region Methods

        public override void UpdateUser()
        {
            base.UpdateUser();

            if (Friend != null)
            {
                // Set profile picture
                if (friendIconPanel != null)
                {
                    // The player's own entry is matched by display name. Its picture data is
                    // replaced by the local profile picture and a fetch is requested before the
                    // availability check below runs.
                    if (Friend.Name == Program.RootScene.DisplayName)
                    {
                        Friend.PictureData = Program.RootScene.ProfilePictureData;
                        Program.RootScene.ProfilePictureManager.TryGetProfilePictureData(Friend.PictureData);
                    }

                    if (Friend.PictureData != null
                        && Program.RootScene.ProfilePictureManager.ProfilePictureAvailable(Friend.PictureData))
                    {
                        friendIconPanel.DefaultMaterial.Name = Program.RootScene.ProfilePictureManager.GetPictureMaterialName(Friend.PictureData);
                    }
                    else
                    {
                        // An own entry without a loaded picture, found by name or by user id,
                        // shows the current hero's tile art when both character data and hero data
                        // exist.
                        if ((Friend.Name == Program.RootScene.DisplayName || Friend.UserId == Program.RootScene.UserInfo.UserId)
                            && Program.RootScene.CharacterData != null 
                            && Program.RootScene.CharacterData.HeroData != null)
                        {
                            friendIconPanel.DefaultMaterial.Name = Program.RootScene.CharacterData.HeroData.TileMaterialName;
                        }
                        else
                        {
                            friendIconPanel.DefaultMaterial.Name = "IngameblockCharfaceUnknown";
                        }
                    }
                }

                // These overlay checks run in this order, and each later match overwrites the
                // material, so a joined or accepted game state shows over a pending friend request
                // or an invitation.
                if (friend.State == FriendState.RequestReceived || friend.State == FriendState.RequestPending)
                {
                    statusOverlayPanel.DefaultMaterial.Name = "FriendPending";
                    statusOverlayPanel.Visible = true;
                }

                if (HostGameState == HostGameState.InvitationSent)
                {
                    statusOverlayPanel.DefaultMaterial.Name = "FriendInvite";
                    statusOverlayPanel.Visible = true;
                }

                if (HostGameState == HostGameState.Joined)
                {
                    statusOverlayPanel.DefaultMaterial.Name = "FriendConnected";
                    statusOverlayPanel.Visible = true;
                }

                if (JoinGameState == JoinGameState.Invited)
                {
                    statusOverlayPanel.DefaultMaterial.Name = "FriendInvite";
                    statusOverlayPanel.Visible = true;
                }

                if (JoinGameState == JoinGameState.Accepted)
                {
                    statusOverlayPanel.DefaultMaterial.Name = "FriendConnected";
                    statusOverlayPanel.Visible = true;
                }

                if (darkOverlayPanel != null)
                {
                    darkOverlayPanel.Visible = !IsOnline;
                }
            }
        }

        /// <summary>
        /// Treats every pair of controls as equal, so it puts friend tiles in no order of its own.
        /// </summary>
        public override int CompareTo(BaseControl other)
        {
            return 0;
        }

        #endregion

    }
}
