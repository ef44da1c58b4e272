/*
 * Shows one entry of the server list as a selectable tile. Setting ServerIndex stores the index
 * and repaints the tile at once from the matching NetworkHelper.AvailableServers tuple.
 * AssignReferences finds the child panels and label that the repaint writes to. AssignReferences
 * does not repaint, so a new index only shows when it is set after the references are assigned.
 */
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using System;


using SoulcraftArena.Helpers;
using Delta.UserInterface.I18n;
using Delta;
using Delta.Utilities.Datatypes;
using Delta.UserInterface;
using SoulcraftArena.UI.Scenes;
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class ServerTile : BaseTile
    {
        private int serverIndex = 0;
        public int ServerIndex
        {
            get
            {
                return serverIndex;
            }
            set
            {
                serverIndex = value;
                UpdateTileDesign();
            }
        }

        private Panel iconPanel;
        private Panel borderPanel;
        private Label nameLabel;
        private Panel darkenPanel;
        private Panel statusOverlayPanel;

        public ServerTile()
            : this(false)
        {

        }

        public ServerTile(bool constructFromContent)
            : base(constructFromContent)
        {
            contentName = "FriendTile";
            Selectable = true;
        }

        /// <summary>
        /// An index out of range, for example 3 when there are three servers, returns early and
        /// leaves the tile as it was.
        /// </summary>
        private void UpdateTileDesign()
        {
            if(ServerIndex < 0 || ServerIndex >= NetworkHelper.AvailableServers.Length)
            {
                return;
            }

            // Item2 is read as a localization key for the label and Item3 as the icon material
            // name.
            Tuple<string, string, string> data = NetworkHelper.AvailableServers[ServerIndex];

            // The null checks let ServerIndex be set before AssignReferences without failing, but
            // nothing is drawn in that case.
            if (iconPanel != null)
            {
                iconPanel.DefaultMaterial.Name = data.Item3;
            }

            if(nameLabel != null)
            {
                nameLabel.Text = Localization.Get(data.Item2);
                nameLabel.Visible = true;
            }
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            iconPanel = GetChild<Panel>("FriendIcon");
            borderPanel = GetChild<Panel>("Boarder");
            nameLabel = GetChild<Label>("NameLabel");
            darkenPanel = GetChild<Panel>("DarkenTile");
            statusOverlayPanel = GetChild<Panel>("StatusOverlay");
        }
    }
}
