using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class CommunityTile : BaseTile, ISettingDetails
    {
        /// <summary>
        /// Address of the community forum; this tile itself only shows the "Community" material.
        /// </summary>
        public const string CommunityURL = "http://forums.arenacommunity.example";

        #region Properties

        /// <summary>
        /// Material, header and description keys for the settings detail view when this tile is
        /// selected.
        /// </summary>
        public string BigDetailMaterialName
        {
            get { return "LargepicCommunity"; }
        }

        public string DetailHeaderLocaIdentifier
        {
            get { return "community_title"; }
        }

        public string DetailDescriptionLocaIdentifier
        {
            get { return "community_desc"; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunityTile"/> class.
        /// </summary>
        public CommunityTile()
            : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunityTile"/> class.
        /// </summary>
        /// <param name="constructFromContent">
        /// if set to <c>true</c> [construct from content].
        /// </param>
        public CommunityTile(bool constructFromContent)
            : base(constructFromContent)
        {
            // Unlike ConsumableTile, this tile handles input itself so it can be tapped as a
            // settings entry.
            HandleInput = true;
            Selectable = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Requires the base to have resolved contentPanel first, since it is dereferenced without
        /// a null check.
        /// </summary>
        public override void AssignReferences()
        {
            base.AssignReferences();
            contentPanel.Visible = true;
            contentPanel.DefaultMaterial.Name = "Community";
        }

        #endregion
    }
}
