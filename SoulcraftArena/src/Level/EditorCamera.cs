/*
 * Pans the editor camera by dragging with the middle mouse button across the horizontal plane
 * through its target. While the button is held, each Run projects the mouse onto that plane and
 * stores the shifted target in DragTarget without moving the camera. On release, both the target
 * and the position move by the drag offset before the base camera update runs.
 */
namespace SoulcraftArena.Level
{
    using Delta.Rendering.Cameras;
    using Delta.Utilities.Datatypes;
    using Delta.InputSystem;
    using SoulcraftArena.Engine;
    using SoulcraftPhysics.Geometry.Primitives;
    using Delta.InputSystem.Buttons;

    public class EditorCamera : LookAtCamera
    {
        #region Fields
        /// <summary>
        /// Where the target would go under the current drag; it is read while dragging and applied
        /// to Target on release.
        /// </summary>
        public Vector DragTarget;

        /// <summary>
        /// Plane hit point where the current drag began; null when no drag is in progress.
        /// </summary>
        private Vector? startIntersection;
        #endregion

        #region Constructors and Destructors

        public EditorCamera(Vector position, Vector target)
            : base(position, target)
        {
            DragTarget = Target;
        }

        #endregion

        #region Methods

        public override void Run()
        {
            var mouse = Input.Mouse;

            if (InputHelper.IsNoKeyboardModifierPressed() && mouse.GetState(MouseButton.MiddleButton) == InputState.Pressed)
            {
                var plane = new Plane(Vector.UnitZ, Target);

                // Set once per drag so the offset is measured from where the drag began.
                if (!this.startIntersection.HasValue)
                {
                    this.startIntersection = PhysicsHelper.GetPlaneIntersectionFromScreenPoint(mouse.Position, plane);
                }

                var currentIntersection = PhysicsHelper.GetPlaneIntersectionFromScreenPoint(mouse.Position, plane);

                var offset = currentIntersection - this.startIntersection.Value;

                DragTarget = this.Target + offset;
            }
            else
            {
                if (this.startIntersection.HasValue)
                {
                    this.startIntersection = null;

                    // Moving Position by the same offset as Target keeps the view direction and
                    // distance unchanged.
                    var diff = DragTarget - this.Target;
                    this.Target = DragTarget;
                    Position += diff;
                    UpdatePosition();
                }
            }

            base.Run();
        }

        #endregion
    }
}
