/*
 * Draws a gamepad-driven pointer image whose picture depends on ImageType and, for the arrow-style
 * images, turns to point away from the player's on-screen position. Update records the mouse
 * position once per tick into a history, and Draw reads that history back blended by the
 * tick-to-render fraction, so Update must run for Draw to have positions to blend.
 * GetDirectionCentre supplies the pivot for the rotation, and GetPreloadData reports material
 * names for preloading. Drawing only happens while Visible is set, the window's own cursor is
 * hidden and the active device is the first or second gamepad.
 */
using Delta.Engine;
using Delta.InputSystem;
using Delta.InputSystem.Devices;
using Delta.Rendering;
using Delta.Rendering.Basics.Fonts;
using Delta.Rendering.Cameras;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Preloading;
using Delta.UserInterface.Materials;
using SoulcraftArena.Engine.Interpolators;
using SoulcraftArena.Level;
using SoulcraftArena.Multiplayer;

namespace SoulcraftArena.UI
{
    public class Cursor : IPreloadable<BasePreloadData>
    {
        #region Fields
        /// <summary>
        /// Cursor size as a fraction of the screen, computed once in the constructor from the
        /// screen width at that moment.
        /// </summary>
        private Size size;
        private Material defaultMaterial;
        private Material attackMaterial;
        private Material moveMaterial;
        private Material magicMaterial;
        private Material runMaterial;
        private Material lookMaterial;
        /// <summary>
        /// Tick-by-tick mouse positions, blended through a point interpolator so the pointer moves
        /// smoothly between ticks.
        /// </summary>
        private DataHistory<Point> positionHistory;
        #endregion

        #region Properties
        public CursorImageType ImageType { get; set; }
        public bool Visible { get; set; }
        #endregion

        #region Constructor
        public Cursor()
        {
            this.ImageType = CursorImageType.Default;

            this.defaultMaterial = new Material("MousecursorIdle");
            this.attackMaterial = new Material("IngameRoundareaArrow");
            this.moveMaterial = new Material("IngameRoundareaArrow");
            this.magicMaterial = new Material("MousecursorMagic");
            this.runMaterial = new Material("MousecursorWalk");
            this.lookMaterial = new Material("MousecursorWatch");

            float width = Screen.ActualWidth;
            // Scales a 64 unit image to the screen width and shrinks it by 0.7: for an ActualWidth
            // of 1280, 64 / 1280 * 0.7 = 0.035.
            this.size = new Size(64.0f / width * 0.7f);

            this.Visible = true;
            this.positionHistory = new DataHistory<Point>(new PointInterpolator());
        }
        #endregion

        public void Update()
        {
            // Called once per tick; Draw interpolates between these samples, so without it the
            // drawn cursor stays at the last recorded position.
            this.positionHistory.Add(Input.Mouse.Position);
        }

        #region Draw
        public void Draw()
        {
            if (this.Visible)
            {
                // Only the first and second gamepad reach the drawing code below; the third passes
                // this test but not the next one.
                if (Input.ActiveDevice == DeviceType.Gamepad1 || Input.ActiveDevice == DeviceType.Gamepad2 || Input.ActiveDevice == DeviceType.Gamepad3)
                {
                    // Drawing is skipped while the window's own cursor is visible, so the two
                    // pointers never appear together.
                    if (Delta.Engine.Application.Window.IsCursorVisible == false)
                    {
                        // Blends the last recorded positions by how far rendering has advanced
                        // into the current tick.
                        Point mousePosition = this.positionHistory.Interpolate(Time.TickToRenderAdvance);
                        Rectangle rectangle = Rectangle.Zero;
                        // Stays 0 when no own character exists, so the rotated images then keep
                        // their unrotated direction.
                        float rotation = 0.0f;

                        // Update cursor position and rotation
                        if (Input.ActiveDevice == DeviceType.Gamepad1 || Input.ActiveDevice == DeviceType.Gamepad2)
                        {
                            if (MultiplayerSystem.Instance.OwnCharacter != null)
                            {
                                Point centre = Cursor.GetDirectionCentre();
                                // Angle of the vector from the pivot to the cursor, so the arrow
                                // points away from the player or from the screen centre.
                                rotation = Point.GetRotation(mousePosition - centre);
                            }

                            rectangle = new Rectangle(mousePosition, this.size);

                            // Default and Magic draw unrotated; Attack, Move, Look and Direction
                            // rotate the arrow, and Move and Look add a small icon on top. Each
                            // branch checks its material for null before drawing.
                            switch (this.ImageType)
                            {
                                case CursorImageType.Default:
                                    if (this.defaultMaterial != null)
                                        this.defaultMaterial.Draw(rectangle, Screen.Area);
                                    break;
                                case CursorImageType.Attack:
                                    if (this.attackMaterial != null)
                                    {
                                        this.attackMaterial.Rotation = rotation;
                                        this.attackMaterial.Draw(rectangle, Screen.Area);
                                    }
                                    break;
                                case CursorImageType.Magic:
                                    if (this.magicMaterial != null)
                                        this.magicMaterial.Draw(rectangle, Screen.Area);
                                    break;
                                case CursorImageType.Move:
                                    if (this.moveMaterial != null)
                                    {
                                        // Rotation is set right before each draw because
                                        // moveMaterial is shared by the Move, Look and Direction
                                        // cases.
                                        this.moveMaterial.Rotation = rotation;
                                        this.moveMaterial.Draw(rectangle, Screen.Area);
                                    }

                                    if (this.runMaterial != null)
                                        this.DrawIconRotated(this.runMaterial, rotation, mousePosition);
                                    break;
                                case CursorImageType.Look:
                                    if (this.moveMaterial != null)
                                    {
                                        this.moveMaterial.Rotation = rotation;
                                        this.moveMaterial.Draw(rectangle, Screen.Area);
                                    }

                                    if (this.lookMaterial != null)
                                        this.DrawIconRotated(this.lookMaterial, rotation, mousePosition);

                                    break;
                                case CursorImageType.Direction:

                                    if (this.moveMaterial != null)
                                    {
                                        this.moveMaterial.Rotation = rotation;
                                        this.moveMaterial.Draw(rectangle, Screen.Area);
                                    }

                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws a small icon inside the cursor box, pushed along the pointing direction. The icon
        /// is 60% of the cursor size and inset by 20% so it sits centred in the box, then moved by
        /// 0.4 times the cursor height rotated by the same angle. With a size of 0.035 the icon is
        /// 0.021 wide and shifted 0.014.
        /// </summary>
        private void DrawIconRotated(Material iconMaterial, float rotation, Point mousePosition)
        {
            Point offset = new Point(0, this.size.Height * 0.4f);
            offset.Rotate(rotation);
            Rectangle rect = new Rectangle(mousePosition.X + offset.X + this.size.Width * 0.2f, mousePosition.Y + offset.Y + this.size.Height * 0.2f, this.size.Width * 0.6f, this.size.Height * 0.6f);
            iconMaterial.Draw(rect, Screen.Area);
        }
        #endregion

        /// <summary>
        /// Registers the names of the default, attack, magic and move materials with the preload
        /// data, skipping any that are null.
        /// </summary>
        public void GetPreloadData(BasePreloadData data)
        {
            if (this.defaultMaterial != null) data.AddUIMaterial(this.defaultMaterial.Name);
            if (this.attackMaterial != null) data.AddUIMaterial(this.attackMaterial.Name);
            if (this.magicMaterial != null) data.AddUIMaterial(this.magicMaterial.Name);
            if (this.moveMaterial != null) data.AddUIMaterial(this.moveMaterial.Name);
        }

        /// <summary>
        /// Returns the screen point the rotation pivots around: the projected position of the
        /// player's active unit when the current camera is a SoulcraftCamera in standard view and
        /// that unit is alive, otherwise the screen centre.
        /// </summary>
        public static Point GetDirectionCentre()
        {
            SoulcraftCamera cam = Delta.Rendering.Cameras.BaseCamera.Current as SoulcraftCamera;
            if (cam != null && cam.IsInStandardView && MultiplayerSystem.Instance.OwnCharacter != null && !MultiplayerSystem.Instance.OwnCharacter.ActivePlayerUnit.IsDead)
            {
                // Projects the world position of the unit into screen space and keeps only X and
                // Y.
                Vector screenPos = Screen.Project(MultiplayerSystem.Instance.OwnCharacter.ActivePlayerUnit.Position);
                return new Point(screenPos.X, screenPos.Y);
            }
            else
            {
                return Screen.Area.Center;
            }
        }
    }
}
