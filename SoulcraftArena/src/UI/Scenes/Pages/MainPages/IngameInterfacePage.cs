/*
 * Settings subpage that shows one interface options card in the left panel, with the right panel
 * hidden. Open labels button 3 as save and subscribes to the card's selection changes, and Close
 * unsubscribes. Selecting a CheckBox shows a change button, which activates the selected control.
 * Gamepad stick input moves the selection up or down, or nudges a selected Slider left or right.
 */
#region Using Statements

using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Cards;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Control = Delta.UserInterface.Controls.BaseControl;

#endregion

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    /// <summary>
    /// Menu for interface options
    /// </summary>
    [UICache]
    public class IngameInterfacePage : BaseMainPage, ISettingDetails
    {
        #region Fields

        private IngameInterfaceCard interfaceCard;
        /// <summary>
        /// The control last reported by the card's SelectionChanged; gamepad input adjusts it when
        /// it is a Slider.
        /// </summary>
        private Control selectedGamepadControl;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the name of the big detail material.
        /// </summary>
        /// <value>The name of the big detail material.</value>
        public string BigDetailMaterialName
        {
            get { return "LargepicInterface"; }
        }

        /// <summary>
        /// Gets the identifier of the detail header text.
        /// </summary>
        /// <value>The detail header localization string identifier.</value>
        public string DetailHeaderLocaIdentifier
        {
            get { return "interface_title"; }
        }

        /// <summary>
        /// Gets the identifier of the detail description text.
        /// </summary>
        /// <value>The detail description localization string identifier.</value>
        public string DetailDescriptionLocaIdentifier
        {
            get { return "interface_desc"; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="IngameInterfacePage"/> class.
        /// </summary>
        public IngameInterfacePage() 
            : this(false)
        { }

        public IngameInterfacePage (bool constructFromContent)
            : base(constructFromContent)
        { 
            // Only the back button and the top menu are shown, and Back returns to SettingsPage.
            MenuVisbilityFlags = TopMenuFlags.BackButton | TopMenuFlags.TopMenu | TopMenuFlags.TopMenuBackground;
            ButtonVisibilityFlags = ButtonFlags.Right;
            ShowFilterControl = false;

            PreviousPage = typeof(SettingsPage);
        }
        #endregion

        public override void Open()
        {
            base.Open();

            if (ParentPage != null && ParentPage.ButtonBar != null)
            {
                // no PlayPage button
                ParentPage.ButtonBar[0].Visible = false;
                SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_save"), true, true, ActionButtonState.None);
                ParentPage.PageHeader = Localization.Get("page_title_interface");
            }

            interfaceCard.Visible = true;
            interfaceCard.SelectionChanged += OnUpdateButtonsBasedOnControl;
        }

        public override void Close()
        {
            base.Close();
            interfaceCard.SelectionChanged -= OnUpdateButtonsBasedOnControl;
        }

        #region Methods

        /// <summary>
        /// Builds the layout: the right panel is hidden and the shared interface card is added to
        /// the left panel.
        /// </summary>
        public override void AssignReferences()
        {
            base.AssignReferences();

            if (RightPanel != null)
            {
                RightPanel.Visible = false;
            }

            interfaceCard = Program.RootScene.GetUIInstance<IngameInterfaceCard>();

            if (interfaceCard != null)
            {
                interfaceCard.Visible = true;
                if (LeftPanel != null)
                {
                    LeftPanel.Visible = true;
                    LeftPanel.Add(interfaceCard);
                }
            }
        }

        public override void Button1Clicked(Control sender)
        {
            base.Button1Clicked(sender);
            // Button 0 is only shown for a CheckBox, so this toggles the selected checkbox.
            interfaceCard.ActivateSelectedControl();
        }

        public override void Button3Clicked(Control sender)
        {
            base.Button3Clicked(sender);
            // Returns to PreviousPage, which is SettingsPage as set in the constructor.
            ParentPage.SwitchToPage(PreviousPage);
        }

        private void OnUpdateButtonsBasedOnControl(Control control)
        {
            if (ParentPage == null)
            {
                return;
            }

            // Remembered for slider input, whether or not it is a CheckBox.
            selectedGamepadControl = control;
            if (control is CheckBox)
            {
                SetupButton(ParentPage.ButtonBar[0], Localization.Get("button_change"), true, true, ActionButtonState.None);
            }
            else
            {
                ParentPage.ButtonBar[0].Visible = false;
            }
        }

        #endregion


        public override void OnGamepadInput(Control sender, Delta.UserInterface.Commands.InputCommand command)
        {
            // Vertical input takes precedence and returns early. A Y of at least 0.1 moves the
            // selection up, and -0.1 or less moves it down; smaller values fall through as a dead
            // zone.
            if (command.Position.Y >= 0.1f)
            {
                interfaceCard.SelectPreviousControl();
                return;
            }

            if (command.Position.Y <= -0.1f)
            {
                interfaceCard.SelectNextControl();
                return;
            }


            var slider = selectedGamepadControl as Slider;
            if(slider != null)
            {

                if (command.Position.X >= 0.1f)
                {
                    // Each input event moves the slider by 0.1; for example, 0.5 becomes 0.6 when
                    // X is 0.1 or more.
                    slider.Value += 0.1f;
                }
                
                if (command.Position.X <= -0.1f)
                {
                    slider.Value -= 0.1f;
                }

             }
        }

    }
}
