/*
 * Offers one tutorial or trailer video as a selectable tile with detail-view content. VideoType
 * drives three things: the tile picture set in its setter, the address that ShowVideo opens, and
 * the localization keys built from the enum name. ShowVideo tries the platform video helper first,
 * falls back to the browser, and then closes the popup scene.
 */
using Delta;
using Delta.UserInterface.Controls;
using Delta.Utilities.Authentication;
using Delta.Utilities.Helpers.Preloading;
using System;
using SoulcraftArena.Rewards;
using Delta.Platforms.MonoDroid;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class VideoTile : BaseTile, ISettingDetails
    {
        public const string IntroVideoUrl = "https://www.youtube.com/watch?v=1ZVOAFuj-4Y";
        public const string BasicVideoUrl = "https://www.youtube.com/watch?v=HvtnimCubNA";
        public const string BasicVideoFullWebsiteUrl = "https://www.youtube.com/watch?v=HvtnimCubNA&list=PLjCzJDNhHi9u1keKXfYknvg-9vSTWExEj&index=3";
        public const string AdvancedVideoFullWebsiteUrl = "https://www.youtube.com/watch?v=dxTneyGPgEw&list=PLjCzJDNhHi9u1keKXfYknvg-9vSTWExEj&index=2";
        public const string AdvancedVideoUrl = "https://www.youtube.com/watch?v=dxTneyGPgEw";

        public enum TutorialVideoType
        {
            Intro,
            Basic,
            Advanced
        }

        /// <summary>
        /// The localization key getters read this field directly. Only the VideoType setter assigns
        /// it, so the keys match the picture.
        /// </summary>
        private TutorialVideoType videoType;
        public TutorialVideoType VideoType
        {
            get
            {
                return videoType;
            }
            set
            {
                // contentPanel is used without a check, so set the type only after the panel
                // exists. A value outside the enum keeps the old picture.
                videoType = value;

                switch (videoType)
                {
                    case TutorialVideoType.Intro:
                        contentPanel.DefaultMaterial.Name = "TrailerCinematic";
                        break;
                    case TutorialVideoType.Basic:
                        contentPanel.DefaultMaterial.Name = "TrailerTutorialBasic";
                        break;
                    case TutorialVideoType.Advanced:
                        contentPanel.DefaultMaterial.Name = "TrailerTutorialAdvanced";
                        break;
                }
            }
        }

        public VideoTile() : this(false)
        {
        }

        public VideoTile(bool constructFromContent)
            : base(constructFromContent)
        {
            HandleInput = true;
            Selectable = true;
        }

        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();
            contentPanel.Visible = true;
        }

        public void ShowVideo()
        {
            // Starts as true so that the browser is used when there is no current activity.
            bool openWebsite = true;
            String url = "";

            switch (VideoType)
            {
                case TutorialVideoType.Intro:
                    url = IntroVideoUrl;
                    break;
                case TutorialVideoType.Basic:
                    url = BasicVideoUrl;
                    break;
                case TutorialVideoType.Advanced:
                    url = AdvancedVideoUrl;
                    break;
            }

            // The address is empty only for a value outside the enum. In that case nothing opens
            // and the popup stays open.
            if (url != "")
            {
                MonoDroidActivity mda = MonoDroidActivity.Current;

                if(mda != null)
                {
                    // If Play returns false, the browser is opened instead.
                    openWebsite = !mda.YouTubeHelper.Play(url);
                }

                if (openWebsite)
                {
                    Program.OpenWebsite(url);
                }

                // This runs on both paths, whether playback went through the helper or the
                // browser.
                Program.RootScene.ClosePopupScene();
            }
        }

        #region ISettingDetails implementation

        public string BigDetailMaterialName
        {
            get
            {
                // The three known types share one picture, and any other value gives an empty
                // name.
                switch(VideoType)
                {
                    case TutorialVideoType.Intro:
                        return "LargepicTutorial";
                    case TutorialVideoType.Basic:
                        return "LargepicTutorial";
                    case TutorialVideoType.Advanced:
                        return "LargepicTutorial";
                }

                return "";
            }
        }

        public string DetailHeaderLocaIdentifier
        {
            // Built from the lowercased enum name, so Basic gives video_title_basic.
            get { return "video_title_" + videoType.ToString().ToLower(); }
        }

        public string DetailDescriptionLocaIdentifier
        {
            get { return "video_desc_" + videoType.ToString().ToLower(); }
        }
        #endregion
    }
}
