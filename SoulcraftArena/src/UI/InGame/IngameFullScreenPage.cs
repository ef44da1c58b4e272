/*
 * Runs a full-screen in-game page built from the "RootScene" layout, which has a top, middle and
 * bottom panel. AssignReferences finds the named child controls, fills a four-slot button array,
 * clears each button's action state and hides the optional labels, icons, menu controls and medal
 * elements. Callers put one content panel in the middle panel with SetPanelContent and attach
 * Released handlers to buttons by index. Each Visible assignment passes the value on to that
 * content and adds or removes the four buttons in the shared CommandManager gamepad mapping.
 * HandleGamePadInput throttles gamepad commands and forwards them to the content.
 */
using System;
using Delta.Engine;
using Delta.InputSystem.Buttons;
using Delta.UserInterface.Base;
using Delta.UserInterface.Commands;
using Delta.UserInterface.Controls;
using SoulcraftArena.UI.Buttons;

namespace SoulcraftArena.UI.InGame
{
    public class IngameFullScreenPage : IngamePanel
    {
        private Panel centrePanel;
        private Panel topPanel;
        private Panel bottomPanel;

        /// <summary>
        /// The slot order is fixed: 0 back (gamepad B), 1 left (X), 2 left-middle (Y), 3 right (A).
        /// The shortcut properties, AddButtonAction indices and the gamepad mapping all rely on
        /// this order.
        /// </summary>
        private ActionButton[] buttons;

        private Label bottomPropertyLabel;
        private Label bottomValueLabel;
        private Label headlineLabel;
        private Label topRightValueLabel;
        private Panel topRightPropertyIcon;
        private Label topLeftPropertyLabel;
        private Panel topLeftPropertyPanel;
        private Label topLeftValueLabel;

        /// <summary>
        /// Holds the content added by SetPanelContent, and stays null until then. It receives
        /// Visible changes and forwarded gamepad commands.
        /// </summary>
        private IngamePanel innerElement;

        private ActionButton menuButton;
        private Panel menuControlHint;
        private Panel backControlHint;

        private Panel medalPanel;
        private Panel medalKey;

        #region Shortcuts

        public ActionButton ConfirmButton {
            get {
                return buttons[ 3 ];
            }
        }

        public ActionButton LeftButton {
            get {
                return buttons[ 1 ];
            }
        }

        public ActionButton CentreButton {
            get {
                return buttons[ 2 ];
            }
        }

        public ActionButton BackButton {
            get {
                return buttons[ 0 ];
            }
        }

        /// <summary>
        /// Write-only. A value set before AssignReferences is dropped because headlineLabel is
        /// still null.
        /// </summary>
        public string PageHeader {
            set {
                if( headlineLabel != null ) {
                    headlineLabel.Text = value;
                }
            }
        }

        public override bool Visible {
            get {
                return base.Visible;
            }
            set {
                // The base value is set first, because UpdateGamepadControls reads Visible to
                // decide whether to add or remove the mappings. Every assignment refreshes the
                // mapping, even when the value does not change.
                base.Visible = value;

                if( innerElement != null ) {
                    innerElement.Visible = value;
                }

                UpdateGamepadControls();
            }
        }

        #endregion Shortcuts

        #region Construction and Initialization

        public IngameFullScreenPage() : this( false ) {
        }

        /// <summary>
        /// The array starts with four null slots, so UpdateGamepadControls adds nothing until
        /// AssignReferences replaces it. closeOnGamepadB is turned off, and B reaches the back
        /// button through the gamepad mapping instead.
        /// </summary>
        public IngameFullScreenPage( bool constructFromContent ) : base( constructFromContent ) {
            contentName = "RootScene";
            buttons = new ActionButton[ 4 ];

            closeOnGamepadB = false;
        }

        public override void AssignReferences() {
            base.AssignReferences();

            topPanel = GetChild<Panel>( "TopPanel" );
            bottomPanel = GetChild<Panel>( "BottomPanel" );
            centrePanel = GetChild<Panel>( "MiddlePanel" );

            // The order of these lookups sets the slot indices described on the buttons field.
            buttons = new ActionButton[]
                        {
                            topPanel.GetChild<ActionButton>( "BackButton" ),
                            bottomPanel.GetChild<ActionButton>( "LeftButton" ),
                            bottomPanel.GetChild<ActionButton>( "LeftMiddleButton" ),
                            bottomPanel.GetChild<ActionButton>( "RightButton" )
                        };

            foreach( ActionButton button in buttons ) {
                button.ActionState =  ActionButtonState.None;
            }

            // The value label is looked up as a child of the property label, so it is only found
            // inside it. Both labels start hidden.
            bottomPropertyLabel = bottomPanel.GetChild<Label>( "TimeLabel" );
            bottomValueLabel = bottomPropertyLabel.GetChild<Label>( "TimeNumber" );
            bottomPropertyLabel.Visible = false;
            bottomValueLabel.Visible = false;

            headlineLabel = topPanel.GetChild<Label>( "HeadlineLabel" );

            topLeftPropertyPanel = topPanel.GetChild<Panel>( "HeroPanel" );
            topLeftPropertyLabel = topPanel.GetChild<Label>( "HeroName" );
            topLeftValueLabel = topLeftPropertyPanel.GetChild<Label>( "LevelLabel" );
            topLeftPropertyPanel.Visible = false;

            topRightPropertyIcon = topPanel.GetChild<Panel>( "GoldIcon" );
            topRightValueLabel = topPanel.GetChild<Label>( "GoldLabel" );
            topRightPropertyIcon.Visible = false;
            topRightValueLabel.Visible = false;

            menuButton = topPanel.GetChild<ActionButton>( "SettingsButton" );
            menuControlHint = topPanel.GetChild<Panel>( "SettingsKey" );
            backControlHint = topPanel.GetChild<Panel>( "BackKey" );
            menuButton.Visible = false;
            menuControlHint.Visible = false;
            backControlHint.Visible = false;

            medalPanel = topPanel.GetChild<Panel>( "MedalPanel" );
            medalPanel.Visible = false;
            medalKey = topPanel.GetChild<Panel>( "MedalKey" );
            medalKey.Visible = false;
        }

        public void SetPanelContent( IngamePanel contentElement ) {
            // The middle panel is looked up again by name. RemoveAll keeps at most one content
            // element in it, and the old content is detached but not hidden. This local variable
            // hides the field, which is set on the last line.
            BaseElement innerElement = GetChild<Panel>( "MiddlePanel" );
            innerElement.RemoveAll();
            innerElement.Add( contentElement );
            this.innerElement = contentElement;
        }

        /// <summary>
        /// Indices outside 0..3 are ignored. A valid index needs AssignReferences to have run
        /// first, because before that the slots are null.
        /// </summary>
        public void AddButtonAction( int buttonIndex, ControlEvent action ) {
            if( buttonIndex >= 0 && buttonIndex < buttons.Length ) {
                buttons[ buttonIndex ].Released += action;
            }
        }

        /// <summary>
        /// Removal only works with the same delegate that was added, and it uses the same range
        /// check.
        /// </summary>
        public void RemoveButtonAction( int buttonIndex, ControlEvent action ) {
            if( buttonIndex >= 0 && buttonIndex < buttons.Length ) {
                buttons[ buttonIndex ].Released -= action;
            }
        }

        #endregion Construction and Initialization

        #region Gamepad Implementation

        /// <summary>
        /// Measured in Time.Milliseconds. With a last accepted input at 1000, the next input is
        /// accepted only from 1176 on, since the test is strictly greater.
        /// </summary>
        private const long GamepadInputRetriggerDelay = 175;
        /// <summary>
        /// The last time the gamepad was used.
        /// </summary>
        private long lastGamepadInput;

        /// <summary>
        /// A slot is mapped only if it is not null. Hiding the page removes all four gamepad
        /// buttons, whether or not they were added.
        /// </summary>
        private void UpdateGamepadControls() {
            if( Visible ) {
                // Set buttons
                try {
                    if( buttons[ 0 ] != null ) {
                        CommandManager.Instance.GamePadControlMapping.Add( GamePadButton.GPB, buttons[ 0 ] );
                    }
                    if( buttons[ 1 ] != null ) {
                        CommandManager.Instance.GamePadControlMapping.Add( GamePadButton.GPX, buttons[ 1 ] );
                    }
                    if( buttons[ 2 ] != null ) {
                        CommandManager.Instance.GamePadControlMapping.Add( GamePadButton.GPY, buttons[ 2 ] );
                    }
                    if( buttons[ 3 ] != null ) {
                        CommandManager.Instance.GamePadControlMapping.Add( GamePadButton.GPA, buttons[ 3 ] );
                    }
                } catch( ArgumentException ) {
                    // Ignore - should never happen!
                    // If it does, single input paths may not work.
                }
            } else {
                CommandManager.Instance.GamePadControlMapping.Remove( GamePadButton.GPB );
                CommandManager.Instance.GamePadControlMapping.Remove( GamePadButton.GPA );
                CommandManager.Instance.GamePadControlMapping.Remove( GamePadButton.GPX );
                CommandManager.Instance.GamePadControlMapping.Remove( GamePadButton.GPY );
            }
        }

        public void HandleGamePadInput( InputCommand command ) {
            // Commands from other devices, and gamepad commands inside the delay, are dropped. The
            // timestamp only moves when a command is accepted, so a command rejected at 1100 does
            // not push the window past 1175.
            if( command.Device == InputDevice.Gamepad
                && Time.Milliseconds - lastGamepadInput > GamepadInputRetriggerDelay ) {
                // The timestamp is updated even when there is no content to receive the command.
                lastGamepadInput = Time.Milliseconds;

                // Send to inner element to handle special situations
                if( innerElement != null ) {
                    innerElement.HandleInputCommand( command );
                }
            }
        }
        #endregion Gamepad Implementation
    }
}
