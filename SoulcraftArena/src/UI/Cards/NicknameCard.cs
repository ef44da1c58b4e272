/*
 * Reuses the authentication card's email field as a nickname entry. The design update retitles and
 * clears the field and focuses the first control, and Nickname reads its text, or an empty string
 * before the field exists.
 */
using Delta.UserInterface.I18n;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Helpers;

namespace SoulcraftArena.UI.Cards
{
    [UICache]
    public class NicknameCard : AuthenticationCard
    {
        public string Nickname
        {
            get { return emailTextBox == null ? "" : emailTextBox.Text; }
        }

        public NicknameCard()
            : this(false)
        { }

        public NicknameCard(bool constructFromContent)
            : base(constructFromContent)
        { }

        protected override void UpdateCardDesign()
        {
            base.UpdateCardDesign();

            titleLabel.Text = Localization.Get("account_nickname");

            emailLabel.Visible = true;
            emailLabel.Text = Localization.Get("account_nickname");
            emailTextBox.Visible = true;
            emailTextBox.Text = "";

            SelectFirstControl();
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            // Nicknames are capped at 14 characters.
            emailTextBox.LimitedCharacterCount = 14;
            emailTextBox.Text = "";
        }
    }
}
