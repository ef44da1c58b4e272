using Delta.UserInterface.I18n;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Filters;
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    /// <summary>
    /// Defines the <see cref="SkillsPage"/> class.
    /// </summary>
    [UICache]
    internal class SkillsPage : BaseMainPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SkillsPage"/> class.
        /// </summary>
        public SkillsPage() : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SkillsPage"/> class.
        /// </summary>
        /// <param name="constructFromContent"> If true, this page will be constructed from content loaded from the given file. </param>
        public SkillsPage(bool constructFromContent) : base(constructFromContent)
        {
            // Root page.
            this.PreviousPage = typeof(HeroesCustomizePage);
        }
    }
}
