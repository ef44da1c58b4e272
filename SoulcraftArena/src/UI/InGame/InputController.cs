/*
 * Turns touches on the left half of the screen into a virtual movement stick and turns stick input
 * into a movement angle and amount. Apply links the control to a design panel whose
 * "MovementPanel" child is the stick base and whose "WalkPanel" child is the knob. OnPressed
 * records the touch point, and UpdateControl measures that point against the base centre to set
 * the direction, the knob placement and moveAmount. StickPosition reports that state, and the
 * static ProcessControls methods turn any direction and amount into ControllerData relative to the
 * camera.
 */
using Delta.Graphics;
using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Devices;
using Delta.InputSystem.interfaces;
using Delta.InputSystem.Interfaces;
using Delta.Rendering.Cameras;
using Delta.UserInterface;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Events;
using Delta.UserInterface.LayoutProperties;
using Delta.UserInterface.Materials;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using SoulcraftArena.Controller;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.UI.Buttons;

namespace SoulcraftArena.UI.InGame
{
    public class InputController : Panel, IStick
    {
        #region Variables

        /// <summary>
        /// The base and knob panels found in the design by Apply; both stay null until Apply gets a
        /// non-null design, and UpdateControl skips whatever is missing.
        /// </summary>
        private Panel backgroundPanel;
        private Panel knobPanel;

        private float backgroundRadius;
        private float knobRadius;

        private Point startPosition;

        private bool isPressed;

        private Point inputPosition;
        private Vector direction;

        private float moveAmount;

        /// <summary>
        /// Cached copy of Setup.PadScaler, so UpdateControl can tell when the setting has changed
        /// and the design must be resized.
        /// </summary>
        private float padScaler;

        private InputControllerPanel controllerDesign;

        #endregion

        #region Properties

        /// <summary>
        /// Unit direction scaled by moveAmount, with Y negated, so it points up on the stick when
        /// the touch is above the base centre.
        /// </summary>
        public Point StickPosition
        {
            get
            {
                Vector dir = new Vector(direction.X, direction.Y, direction.Z);
                dir.Normalize();

                return new Point(dir.X * moveAmount, -dir.Y * moveAmount);
            }
        }

        #endregion

        public InputController() : this(false)
        {
        }

        public InputController(bool constructFromContent)
            : base(constructFromContent)
        {
            Dynamic = true;
            Enable = true;
            DefaultMaterial = null;
            ActiveMaterial = null;
            DisabledMaterial = null;
            HandleInput = true;
            IgnoreInput = false;
            Identifier = "MovementController";

            HorizontalAlignment = HorizontalAlignmentType.Left;
            VerticalAlignment = VerticalAlignmentType.Bottom;
            // Fills half the width and the full height, anchored bottom-left, so touches anywhere
            // on that area reach OnPressed.
            Size = new Size(0.5f, 1);
        }

        public void Apply(InputControllerPanel controllerDesign)
        {
            if (controllerDesign != null)
            {
                this.controllerDesign = controllerDesign;

                // Stores the current scaler before resizing, so the next UpdateControl does not
                // resize the design a second time.
                this.padScaler = Setup.PadScaler;
                this.controllerDesign.Resize();

                this.backgroundPanel = this.controllerDesign.GetChild<Panel>("MovementPanel");
                this.knobPanel = this.controllerDesign.GetChild<Panel>("WalkPanel");
            }
        }

        protected override void UpdateControl()
        {
            if (controllerDesign != null)
            {
                if (this.padScaler != Setup.PadScaler)
                {
                    this.padScaler = Setup.PadScaler;
                    this.controllerDesign.Resize();
                }
            }

            if (backgroundPanel != null)
            {
                // Centre and radius are read again on every update, so the stick follows any
                // change in layout or pad scale.
                startPosition = backgroundPanel.DrawArea.Center;
                backgroundRadius = backgroundPanel.DrawArea.Width * 0.5f;
            }

            if (knobPanel != null)
            {
                knobRadius = knobPanel.DrawArea.Width * 0.5f;
            }

            base.UpdateControl();

            // Direction resets every update and is only rebuilt while a press has been recorded
            // since the last update.
            direction = Vector.Zero;

            if (isPressed)
            {

                Point delta = (inputPosition - startPosition);

                float length = delta.Length;
                // The knob may travel to the base radius minus 45% of the knob radius; with a base
                // radius of 0.1 and a knob radius of 0.04 that gives 0.082, so a 0.041 drag yields
                // moveAmount 0.5.
                float maxLength = backgroundRadius - knobRadius * 0.45f;

                moveAmount = MathHelper.Min(length / maxLength, 1);

                // A drag past the limit, for example 0.2 against 0.082, keeps its direction but is
                // shortened to 0.082, while moveAmount is capped at 1.
                if (length > maxLength)
                {
                    delta = delta.Resize(maxLength);
                }

                direction = new Vector(delta, 0);
            }

            if (knobPanel != null)
            {
                knobPanel.Active = isPressed;
                knobPanel.Margin = new Margin(
                    direction.X < startPosition.X ? direction.X : 0,
                    direction.Y < startPosition.Y ? direction.Y : 0,
                    direction.X > startPosition.X ? direction.X : 0,
                    direction.Y > startPosition.Y ? direction.Y : 0);
            }

            // Clearing the flag means the stick only counts as held in an update that follows an
            // OnPressed call.
            isPressed = false;
        }

        /// <summary>
        /// Flattens the camera's view vector onto the ground plane by dropping Z and measures the
        /// stick direction's angle against it, so movement is relative to the camera; the amount is
        /// clamped to 0..1.
        /// </summary>
        public static ControllerData ProcessControls(float moveAmount, Vector direction)
        {
            Vector cameraDirection = BaseCamera.Current.Target - BaseCamera.Current.Position;
            cameraDirection.Z = 0;

            float angle = Vector.AngleBetweenVectors(cameraDirection, direction);

            moveAmount = MathHelper.Clamp(moveAmount, 0, 1);

            return new ControllerData(angle, moveAmount);
        }

        public static ControllerData ProcessControlsMoveThreshold(float moveAmount, Vector direction)
        {
            // With no own character the amount passes on unchanged.
            if (MultiplayerSystem.Instance.OwnCharacter != null)
            {
                // Below the threshold the character aims instead of moving; above it the amount is
                // raised and scaled by 2.5. With a threshold of 0.2 and an input of 0.5, this
                // gives (0.2 + 0.4) * 2.5 = 1.5, which ProcessControls clamps to 1.
                if (moveAmount < Setup.ControllerMoveThreshold)
                {
                    MultiplayerSystem.Instance.OwnCharacter.IsAiming = true;
                    moveAmount = 0;
                }
                else
                {
                    MultiplayerSystem.Instance.OwnCharacter.IsAiming = false;
                    moveAmount = (Setup.ControllerMoveThreshold + (moveAmount * (1 - Setup.ControllerMoveThreshold))) * 2.5f;
                }
            }

            return ProcessControls(moveAmount, direction);
        }

        protected override void OnPressed(Point screenPosition)
        {
            base.OnPressed(screenPosition);
            inputPosition = screenPosition;
            isPressed = true;

        }
    }
}
