using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class ExitTile : BaseTile, ISettingDetails
    {
        #region Properties

        /// <summary>
        /// The detail view uses an empty description key, so only the header text is localised.
        /// </summary>
        public string BigDetailMaterialName
        {
            get { return "LargepicExit"; }
        }

        public string DetailHeaderLocaIdentifier
        {
            get { return "button_give_up"; }
        }

        public string DetailDescriptionLocaIdentifier
        {
            get { return ""; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExitTile"/> class.
        /// </summary>
        public ExitTile()
            : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExitTile"/> class.
        /// </summary>
        /// <param name="constructFromContent">
        /// if set to <c>true</c> [construct from content].
        /// </param>
        public ExitTile(bool constructFromContent)
            : base(constructFromContent)
        {
            HandleInput = true;
            Selectable = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Requires the base to have resolved contentPanel, since it is used without a null check.
        /// </summary>
        public override void AssignReferences()
        {
            base.AssignReferences();
            contentPanel.Visible = true;
            contentPanel.DefaultMaterial.Name = "Exit";
        }

        #endregion
    }
}
