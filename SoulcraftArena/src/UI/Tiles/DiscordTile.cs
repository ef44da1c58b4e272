/*
 * A selectable, input-handling tile that shows a fixed Discord icon and, through ISettingDetails,
 * supplies a splash material name for its detail view. The constructors set the input flags, and
 * AssignReferences runs the base version before showing contentPanel and naming its material.
 */
using System.Linq;

using Delta;
using Delta.UserInterface.Base;
using Delta.Utilities.Helpers.Preloading;

using SoulcraftArena.UI.Tiles;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class DiscordTile : BaseTile, ISettingDetails
    {
        #region ISettingDetails
        public string BigDetailMaterialName
        {
            get
            {
                // Fixed material name for the large detail image; it never varies with tile state.
                return "DiscordSplash";
            }
        }

        public string DetailHeaderLocaIdentifier
        {
            get
            {
                return "";
            }
        }

        public string DetailDescriptionLocaIdentifier
        {
            get
            {
                return "";
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Default constructor for a tile
        /// </summary>
        public DiscordTile()
            : this(false)
        {
        }

        /// <summary>
        /// Constructor for a tile that is being made from content
        /// </summary>
        /// <param name="constructFromContent">Whether the tile is being made from content</param>
        public DiscordTile(bool constructFromContent)
            : base(constructFromContent)
        {
            // The parameterless constructor chains here with false, so every construction path
            // sets both flags.
            HandleInput = true;
            this.Selectable = true;
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            contentPanel.Visible = true;
            // Unlike the upgrade tiles, no cooldownLabel text or visibility is set here, so the
            // label stays as the base left it.
            contentPanel.DefaultMaterial.Name = "DiscordIcon";
        }
        #endregion
    }
}
