/*
 * A tile for adding a friend, built on the FriendTile layout with its name label and status
 * overlay hidden and its icon set to the add-friend image.
 */
using Delta.UserInterface.Controls;
using Delta.Utilities.Friends;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Social.Friends;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class AddFriendTile : BaseTile
    {
        public Friend Friend;
        public FriendSearchState SearchState;

        private Panel friendIconPanel;
        private Panel borderPanel;
        private Label nameLabel;
        private Panel statusOverlayPanel;

        /// <summary>
        /// True once a Friend has been stored, so a null Friend reads as an unsuccessful search.
        /// </summary>
        public bool SearchSuccess { get { return this.Friend != null; } }

        public AddFriendTile() : this(false) { }
        public AddFriendTile(bool constructFromContent)
            : base(constructFromContent)
        {
            this.contentName = "FriendTile";
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            this.friendIconPanel = this.GetChild<Panel>("FriendIcon");
            this.borderPanel = this.GetChild<Panel>("Boarder");
            this.nameLabel = this.GetChild<Label>("NameLabel");
            // Each child may be absent from the layout, so each is null-checked before it is
            // hidden.
            if (this.nameLabel != null) this.nameLabel.Visible = false;
            this.statusOverlayPanel = this.GetChild<Panel>("StatusOverlay");
            if (this.statusOverlayPanel != null) this.statusOverlayPanel.Visible = false;
        }

        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();
            // The icon panel may be missing from the layout, in which case no material is set.
            if (this.friendIconPanel != null)
            {
                this.friendIconPanel.DefaultMaterial.Name = "FriendAdd";
            }
        }
    }
}
