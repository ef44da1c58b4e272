/*
 * Shows a selectable tile whose panel picture reflects a sign-in method. Setting
 * AuthenticationMode stores the value and immediately restyles the content panel through
 * UpdateAuthenticationMode. That method picks a material by name and, for two of the modes,
 * changes whether the tile can be selected.
 */
using Delta;
using Delta.UserInterface.Controls;
using Delta.Utilities.Authentication;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Rewards;
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.UI.Tiles
{
    using Authentication = Delta.Utilities.Authentication.Authentication;
    [UICache]
    public class LoginTile : BaseTile
    {
        private Authentication.AuthenticationMode authenticationMode;
        public Authentication.AuthenticationMode AuthenticationMode
        {
            get 
            {
                return authenticationMode; 
            }
            set
            {
                authenticationMode = value;
                // Runs on every assignment, even when the value is unchanged, so reassigning the
                // same mode reapplies the styling.
                UpdateAuthenticationMode();
            }
        }

        public LoginTile()
            : this(false)
        {
        }

        public LoginTile(bool constructFromContent)
            : base(constructFromContent)
        {
            // Tiles start selectable; only the Facebook mode turns this off, and only the Google
            // mode turns it back on.
            Selectable = true;
        }

        private void UpdateAuthenticationMode()
        {
            // Before the panel exists the mode is only stored and nothing is restyled.
            if (contentPanel != null)
            {
                switch (authenticationMode)
                {
                    case Authentication.AuthenticationMode.UsernamePassword:
                        contentPanel.DefaultMaterial.Name = "Welvofen";
                        break;
                    case Authentication.AuthenticationMode.Google: 
                        contentPanel.DefaultMaterial.Name = "Google";
                        Selectable = true;
                        break;
                    case Authentication.AuthenticationMode.Facebook:
                        // Facebook is shown greyed at half alpha and cannot be selected.
                        contentPanel.DefaultMaterial.Name = "Facebook";
                        Selectable = false;
                        contentPanel.DefaultMaterial.BlendColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                        break;
                }

                // Reached for any mode, including values not matched by a case, which keep the
                // previous material name.
                contentPanel.Visible = true;
            }
        }
    }
}
