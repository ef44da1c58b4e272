/*
 * Turns the mouse's offset from a centre point into a movement direction for a virtual stick, used
 * only while a move action is held or toggled on. Each read of StickPosition runs
 * ProcessMousePosition. That method first checks the game scene, HUD panels, hero menu, window
 * focus and active input device. It then updates the hold and toggle state and, if moving, calls
 * CalculateDirectionFromCursor. ReleaseCursor is shared by both methods: while it is false the
 * cursor image shows the current zone and the mouse can be pulled back to the outer circle.
 */
using System.Globalization;

using Delta.Engine;
using Delta.InputSystem;
using Delta.InputSystem.Interfaces;
using Delta.Utilities.Datatypes;

using Application = Delta.Engine.Application;

using SoulcraftArena.Engine;
using SoulcraftArena.UI.Scenes;

namespace SoulcraftArena.UI.InGame
{
    public class MouseStick : IStick
    {
        /// <summary>
        /// Backing field; CalculateDirectionFromCursor reads it directly, so image updates there
        /// skip the setter.
        /// </summary>
        bool releaseCursor;
        public Point StickPosition => ProcessMousePosition();
        public IPosition Position { get; set; }
        /// <summary>
        /// Setting true puts the cursor image back to Default; setting false leaves the image for
        /// CalculateDirectionFromCursor to choose.
        /// </summary>
        public bool ReleaseCursor
        {
            get { return releaseCursor; }
            set
            {
                releaseCursor = value;
                if(UsedCursor != null && releaseCursor)
                {
                    UsedCursor.ImageType = CursorImageType.Default;
                }
            }
        }
        public Cursor UsedCursor { get; set; }

        /// <summary>
        /// Radii are compared with the mouse offset from Cursor.GetDirectionCentre(), in the same
        /// units as Input.Mouse.Position.
        /// </summary>
        readonly float lengthMultiplier;
        readonly float innerCircleRadius;
        readonly float outerCircleRadius;
        readonly float deadzoneRadius;

        /// <summary>
        /// moveToggleOn keeps movement going without a held button; moveIsPressed marks that the
        /// Move press began on an earlier frame.
        /// </summary>
        bool moveToggleOn;
        bool moveIsPressed;
        long millisecsPressed = 0;
        const long MaximumMillisecsToggle = 250;
        long lastMillisecsCheck;

        /// <summary>
        /// Invariant culture makes setting strings like "0.07" parse the same on every locale.
        /// UsedCursor is still null here, so forcing ReleaseCursor to true changes no image.
        /// </summary>
        public MouseStick(IPosition position, float lengthMultiplier)
        {
            ReleaseCursor = true;

            Position = position;
            this.lengthMultiplier = lengthMultiplier;

            innerCircleRadius = float.Parse(Settings.Optional.Get("MouseControlInnerRadius", "0.07"), CultureInfo.InvariantCulture.NumberFormat);
            outerCircleRadius = float.Parse(Settings.Optional.Get("MouseControlOuterRadius", "0.15"), CultureInfo.InvariantCulture.NumberFormat);
            deadzoneRadius = float.Parse(Settings.Optional.Get("MouseControlDeadzoneRadius", "0.03"), CultureInfo.InvariantCulture.NumberFormat);
        }

        Point ProcessMousePosition()
        {
            GameScene gameScene = Program.OverrideScene as GameScene;
            if(gameScene == null)
                return Point.Zero;

            // Any device other than mouse or keyboard cancels mouse movement mode, but the frame
            // still continues below.
            if(Input.ActiveDevice != Delta.InputSystem.Devices.DeviceType.Mouse && Input.ActiveDevice != Delta.InputSystem.Devices.DeviceType.Keyboard)
            {
                moveToggleOn = false;
                ReleaseCursor = true;
            }
            // An open HUD panel ends the hold but keeps the toggle, so movement resumes once the
            // panel closes.
            if(gameScene.PlayerHud.AnyHudPanelActive)
            {
                ReleaseCursor = true;
                moveIsPressed = false;
                return Point.Zero;
            }
            if(gameScene.HeroChoiceMenu.Visible || !Application.Window.IsFocused)
            {
                ReleaseCursor = true;
                moveToggleOn = false;
                moveIsPressed = false;
                return Point.Zero;
            }

            if(InputHelper.Check(GameInputAction.Menu) || Input.HasGamepadInput(0))
            {
                ReleaseCursor = true;
            }
            if(InputHelper.Check(GameInputAction.MouseToggleMove))
            {
                moveToggleOn = !moveToggleOn;
            }


            // The hold time adds up from the first frame of the press, and lastMillisecsCheck is
            // updated on every frame of the press.
            if(InputHelper.Check(GameInputAction.Move))
            {
                if(!moveIsPressed)
                {
                    millisecsPressed = 0;
                    lastMillisecsCheck = Time.Milliseconds;
                    moveIsPressed = true;
                }
                millisecsPressed += Time.Milliseconds - lastMillisecsCheck;
                lastMillisecsCheck = Time.Milliseconds;
                ReleaseCursor = false;
                return CalculateDirectionFromCursor();
            }
            else
            {
                // A tap turns into a toggle. Held 100 ms, then released: 100 < 250 flips
                // moveToggleOn. Held 400 ms: no flip, and movement stops unless the toggle was
                // already on.
                if(moveIsPressed && millisecsPressed < MaximumMillisecsToggle)
                {
                    moveToggleOn = !moveToggleOn;
                }
                moveIsPressed = false;
            }

            if(moveToggleOn)
            {
                ReleaseCursor = false;
                return CalculateDirectionFromCursor();
            }
            else
            {
                if(!ReleaseCursor)
                {
                    ReleaseCursor = true;
                }
            }
            return Point.Zero;
        }

        /// <summary>
        /// Returns a stick vector with Y flipped for the stick's axis, and sets the cursor image
        /// for the zone the mouse is in.
        /// </summary>
        Point CalculateDirectionFromCursor()
        {
            Point centre = Cursor.GetDirectionCentre();
            Vector cursorVec = new Vector(centre);
            cursorVec.X = Input.Mouse.Position.X - cursorVec.X;
            cursorVec.Y = Input.Mouse.Position.Y - cursorVec.Y;
            cursorVec.Z = 0;

            // Length is taken before Normalize, so the zone checks use the real distance while the
            // output uses the unit direction.
            float length = cursorVec.Length;
            cursorVec.Normalize();
            
            if(length < deadzoneRadius)
            {
                if(UsedCursor != null && !releaseCursor) UsedCursor.ImageType = CursorImageType.Direction;

                return Point.Zero;
            }
            else if(length < innerCircleRadius)
            {
                if(UsedCursor != null && !releaseCursor) UsedCursor.ImageType = CursorImageType.Look;

                // Inner ring gives a fifth-strength push. With the defaults, an offset of 0.05
                // lies between 0.03 and 0.07 and yields 0.2 times the direction.
                return new Point(cursorVec.X * 0.2f, -cursorVec.Y * 0.2f);
            }
            else
            {
                if(UsedCursor != null && !releaseCursor) UsedCursor.ImageType = CursorImageType.Move;

                // The 2% margin avoids re-snapping every frame. With the default 0.15, an offset
                // past 0.153 puts the mouse back at centre plus direction times 0.15.
                if(length > outerCircleRadius * 1.02f && !ReleaseCursor)
                {

                    Vector mousePos = new Vector(centre) + (cursorVec * outerCircleRadius);
                    mousePos.Z = 0;
                    Input.Mouse.SetAsyncPosition(mousePos.ToPoint());
                }
            }
            return new Point(cursorVec.X, -cursorVec.Y);

        }

        /// <summary>
        /// Clears every press and toggle state; the next press starts timing from zero.
        /// </summary>
        public void ResetControls()
        {
            ReleaseCursor = true;
            moveToggleOn = false;
            moveIsPressed = false;
            millisecsPressed = 0;
        }
    }
}
