/*
 * Shows a selectable tile that opens an external page. LinkType sets the tile picture when it is
 * assigned. The address and the detail-view localization keys are derived from LinkType on each
 * read, so all of them follow the same three-way choice. OpenLink passes the address to the
 * program's browser helper.
 */
using Delta;
using Delta.UserInterface.Controls;
using Delta.Utilities.Authentication;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Rewards;
using SoulcraftArena.UI.Scenes;
using SoulcraftArena.Helpers;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class WebLinkTile : BaseTile, ISettingDetails
    {
        public enum WebLinkType
        {
            Characters,
            Titans,
            MultiPlatform
        }

        private WebLinkType linkType;
        public WebLinkType LinkType
        {
            get
            {
                return linkType;
            }
            set
            {
                linkType = value;

                // contentPanel must exist before LinkType is assigned. A value outside the enum
                // leaves the picture unchanged.
                switch (linkType)
                {
                    case WebLinkType.Characters:
                        contentPanel.DefaultMaterial.Name = "IngameblockCharfaceAnimeKid";
                        break;
                    case WebLinkType.MultiPlatform:
                        contentPanel.DefaultMaterial.Name = "PC";
                        break;
                    case WebLinkType.Titans:
                        contentPanel.DefaultMaterial.Name = "FireDragonIconActivate";
                        break;
                }
            }
        }

        /// <summary>
        /// Computed on each read rather than stored, so it follows the current LinkType. An unknown
        /// value gives an empty string.
        /// </summary>
        public string WebUrl 
        {
            get
            {
                switch (LinkType)
                {
                    case WebLinkType.Characters:
                        return "http://arena.example/Heroes/Yaku/index.html";
                    case WebLinkType.Titans:
                        return "http://arena.example/Titans/FireDragon/index.html";
                    case WebLinkType.MultiPlatform:
                        return "http://arena.example/#Download";
                }

                return "";
            }
        }


        public WebLinkTile() : this(false)
        {
        }

        public WebLinkTile(bool constructFromContent)
            : base(constructFromContent)
        {
            HandleInput = true;
            Selectable = true;
        }

        public void OpenLink()
        {
            // An empty address, which comes from an unknown type, makes OpenLink do nothing.
            if(string.IsNullOrEmpty(WebUrl))
            {
                return;
            }

            Program.OpenWebsite(WebUrl);
        }

        /// <summary>
        /// The panel is shown during custom element setup so that the picture from LinkType
        /// appears.
        /// </summary>
        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();
            contentPanel.Visible = true;
        }

        #region ISettingDetails implementation
        public string BigDetailMaterialName
        {
            // The same large picture is used for every link type.
            get { return "LargepicTutorial"; }
        }

        public string DetailHeaderLocaIdentifier
        {
            get
            {
                // The keys reuse the video_ prefix, so Titans gives video_title_titans. Unknown
                // types give an empty key.
                switch (LinkType)
                {
                    case WebLinkType.Characters:
                        return "video_title_heroes";
                    case WebLinkType.Titans:
                        return "video_title_titans";
                    case WebLinkType.MultiPlatform:
                        return "video_title_pc";
                }

                return "";
            }
        }

        public string DetailDescriptionLocaIdentifier
        {
            get
            {
                // Same mapping as the header key with the desc prefix, so MultiPlatform gives
                // video_desc_pc.
                switch (LinkType)
                {
                    case WebLinkType.Characters:
                        return "video_desc_heroes";
                    case WebLinkType.Titans:
                        return "video_desc_titans";
                    case WebLinkType.MultiPlatform:
                        return "video_desc_pc";
                }

                return "";
            }
        }
        #endregion
    }
}
