/*
 * A selectable tile with a fixed leaderboard picture. Through ISettingDetails it also supplies
 * fixed detail-view content: a large picture and the localization keys for the header and
 * description.
 */
using Delta;
using Delta.UserInterface.Controls;
using Delta.Utilities.Authentication;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Rewards;
using SoulcraftArena.UI.Scenes;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class TopPlayersTile : BaseTile, ISettingDetails
    {
        public const string TopPlayersURL = "http://www.arena.example/League/Top100/";

        public TopPlayersTile()
            : this(false)
        {
        }

        public TopPlayersTile(bool constructFromContent)
            : base(constructFromContent)
        {
            HandleInput = true;
            Selectable = true;
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            contentPanel.Visible = true;
            contentPanel.DefaultMaterial.Name = "Top100";
        }

        #region ISettingDetails implementation
        /// <summary>
        /// These getters return constants that do not depend on tile state, so the detail view
        /// shows the same content for every instance.
        /// </summary>
        public string BigDetailMaterialName
        {
            get { return "LargepicTop100"; }
        }

        public string DetailHeaderLocaIdentifier
        {
            get { return "top100_title"; }
        }

        public string DetailDescriptionLocaIdentifier
        {
            get { return "top100_desc"; }
        }
        #endregion
    }
}
