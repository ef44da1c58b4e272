/*
 * Shows one card that switches between three layouts built from the same five child controls: a
 * plain info view, a revive countdown for the local character, and an active skill's name,
 * description and icon. AssignReferences fetches the children from the loaded content. It must run
 * before ShowInfo, UpdateReviveInfo or UpdateConsumableSkill, because each of them writes to those
 * fields without null checks. Each layout method sets the visibility of all four lower controls
 * itself, so the card ends up in the last chosen layout whatever was shown before.
 */
namespace SoulcraftArena.UI.Cards
{
    using Delta.UserInterface.Base;
    using Delta.UserInterface.Controls;
    using Delta.UserInterface.I18n;
    using Delta.Utilities.Helpers.Preloading;
    using Multiplayer;

    [UICache]
    public class ConsumableCard : Panel
    {
        private Label headLineLabel;

        private Label descriptionLabel;

        private Panel chestIconPanel;

        private Label bigLabel;

        private Label bigDescriptionLabel;

        public ConsumableCard()
            : this(false)
        {
        }

        public ConsumableCard(bool constructFromContent)
            : base(constructFromContent)
        {
            contentName = "ConsumableCard";
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            headLineLabel = GetChild<Label>("Headline", true);
            descriptionLabel = GetChild<Label>("DescriptionLabel", true);
            chestIconPanel = GetChild<Panel>("ChestIcon", true);
            bigLabel = GetChild<Label>("BigLabel", true);
            bigDescriptionLabel = GetChild<Label>("BigDescriptionLabel", true);
        }

        public void ShowInfo()
        {
            descriptionLabel.Visible = false;
            chestIconPanel.Visible = false;
            bigLabel.Visible = false;
            bigDescriptionLabel.Visible = true;
            headLineLabel.Text = Localization.Get("messageheader_info");
        }

        public void UpdateReviveInfo()
        {
            // With no local character the method leaves the card exactly as it was, including the
            // visibility left by the previous layout.
            if (MultiplayerSystem.Instance.OwnCharacter == null)
            {
                return;
            }

            descriptionLabel.Visible = true;
            chestIconPanel.Visible = true;
            bigLabel.Visible = true;
            bigDescriptionLabel.Visible = false;

            // Adding one before truncating shows a fractional remainder as the next whole second
            // and clamps everything below zero: 2.4 becomes 3, 0.2 becomes 1, and -0.5 or -3 both
            // become 0.
            int remainingSeconds = (int)Delta.Utilities.Helpers.MathHelper.Max(0f, MultiplayerSystem.Instance.OwnCharacter.RemainingRespawnTime + 1f);
            headLineLabel.Text = Localization.Get("activeskill_revive", "");
            descriptionLabel.Text = Localization.Get("activeskill_revive_desc", remainingSeconds.ToString());
            bigLabel.Text = remainingSeconds.ToString();
            chestIconPanel.DefaultMaterial.Name = "IngamebuttonContentRevive";
        }

        public void UpdateConsumableSkill(Skills.ActiveSkill skill)
        {
            descriptionLabel.Visible = true;
            chestIconPanel.Visible = true;
            bigLabel.Visible = false;
            bigDescriptionLabel.Visible = false;

            headLineLabel.Text = Localization.Get(skill.Name);
            descriptionLabel.Text = Localization.Get(skill.Description);
            chestIconPanel.DefaultMaterial.Name = skill.MaterialName;
        }
    }
}
