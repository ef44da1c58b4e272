using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class RefreshTile : BaseTile
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RefreshTile"/> class.
        /// </summary>
        public RefreshTile()
            : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RefreshTile"/> class.
        /// </summary>
        /// <param name="constructFromContent">
        /// if set to <c>true</c> [construct from content].
        /// </param>
        public RefreshTile(bool constructFromContent)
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
            contentPanel.DefaultMaterial.Name = "Refresh";
        }

        #endregion
    }
}
