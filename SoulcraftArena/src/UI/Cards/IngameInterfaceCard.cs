/*
 * Settings card for the in-game interface that exposes a single profile-picture checkbox, usable
 * by mouse or gamepad. AssignReferences hides the UI scale and default panels, wires the checkbox
 * and registers it as the only gamepad-switchable control. Because the Visible setter can run
 * before the layout is loaded, it leaves a flag that makes the next Draw load and assign
 * references, then set Visible again so the checkbox reflects the stored setting.
 */
using SoulcraftArena.Authentication;
using Delta;
using Delta.Engine;
using Delta.Graphics;
using Delta.UserInterface;
using Delta.UserInterface.Controls;
using Delta.Utilities.Helpers.Preloading;


namespace SoulcraftArena.UI.Cards
{
    [UICache]
    public class IngameInterfaceCard : BaseGamepadCard
    {
        /// <summary>
        /// Set when the card is shown before its checkbox exists; consumed and cleared by the next
        /// Draw call.
        /// </summary>
        bool rememberToCheckIfLoaded = false;

        private CheckBox useProfilePictureCheckbox;

        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;

                if (useProfilePictureCheckbox == null)
                {
                    rememberToCheckIfLoaded = true;
                }

                if (useProfilePictureCheckbox != null)
                {
                    // Each time visibility is set, the checkbox is resynced with the stored
                    // setting.
                    useProfilePictureCheckbox.SetChecked(Settings.UseProfilePicture);
                }
            }
        }

        public IngameInterfaceCard() : this(false)
        {
        }

        public IngameInterfaceCard(bool constructFromContent) : base(constructFromContent)
        {
            contentName = "InterfaceCard";
            HandleInput = true;
        }


        private void OnUseProfilePictureChanged(BaseControl sender, bool value)
        {
            // Saves the new state and asks the root scene to refresh the profile picture for the
            // current authentication mode and user.
            if (sender == useProfilePictureCheckbox)
            {
                Settings.UseProfilePicture = useProfilePictureCheckbox.IsChecked;
                Program.RootScene.UpdateProfilePicture(Authenticator.Instance.AuthenticationMode, Authenticator.Instance.NativeUserId);
            }
        }

        public override void GetPreloadData(BasePreloadData data)
        {
            base.GetPreloadData(data);

            data.AddSound("menuselect");
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            Panel panel = GetChild<Panel>("UIScalePanel", true);
            // Without the UI scale panel the remaining lookups are skipped and the checkbox stays
            // unassigned.
            if (panel == null)
                return;

            panel.Visible = false;
            panel = GetChild<Panel>("UIScaleIcon", true);
            panel.Visible = false;

            panel = GetChild<Panel>("DefaultPanel", true);
            panel.Visible = false;


            useProfilePictureCheckbox = GetChild<CheckBox>("ProfilePicCheckBox", true);
            useProfilePictureCheckbox.Changed += OnUseProfilePictureChanged;
            useProfilePictureCheckbox.Released += OnControlClicked;
            useProfilePictureCheckbox.CheckboxButton.ButtonLabel.HandleInput = false;
            useProfilePictureCheckbox.CheckboxButton.ButtonLabel.IgnoreInput = true;

            //Add the checkbox to the controls so it works with the gamepad.
            gamepadSwitchableControls = new BaseControl[]
            {
                useProfilePictureCheckbox
            };

            //Select first
            SelectFirstControl();

        }
        
        /// <summary>
        /// Gamepad confirmation toggles the selected checkbox, which is the only switchable
        /// control.
        /// </summary>
        public override void ActivateSelectedControl()
        {
            base.ActivateSelectedControl();

            CheckBox selectedItem = GetSelectedControl() as CheckBox;
            if (selectedItem != null)
                selectedItem.IsChecked = !selectedItem.IsChecked;
        }

        public override void Draw()
        {

            if (rememberToCheckIfLoaded)
            {
                if (useProfilePictureCheckbox == null)
                {
                    // Loading and assigning here, then setting Visible to true, runs the setter
                    // again with the checkbox present so it picks up the current setting.
                    Load();
                    AssignReferences();
                    Visible = true;
                }

                rememberToCheckIfLoaded = false;
            }

            base.Draw();
        }
    }
}
