/*
 * Shows the running game version on the logo card by filling VersionLabel when the references are
 * assigned.
 */
using System;
using Delta.UserInterface.Controls;
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Cards
{
    [UICache]
    public class LogoCard : Panel
    {
        private Label versionLabel;

        public LogoCard() : this(false) { }
        public LogoCard(bool constructFromContent): base(constructFromContent)
        {
            this.contentName = "LogoCard";
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            this.versionLabel = this.GetChild<Label>("VersionLabel");

            Version version = SoulcraftVersionInfo.SoulcraftVersion.CurrentVersion;

            this.versionLabel.Text = 
                version.Major.ToString() + "." + 
                version.Minor.ToString() + "." + 
                version.Build.ToString();
        }
    }
}
