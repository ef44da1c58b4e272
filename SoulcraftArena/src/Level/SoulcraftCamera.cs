/*
 * Implements a follow camera that trails an IPositionDirection target. The offset is built from a
 * horizontal direction, a 2D distance and a height chosen per zoom level. Each Run, only while
 * IsIngame, first handles editor right-button dragging and then takes one of two paths. When
 * following, it advances zoom interpolation and orbit rotation, eases Target toward a point ahead
 * of a moving target or onto a resting one, and sets Position to Target plus the track offset,
 * optionally scaled by a small sine wobble. In FreeMove it instead pans Target by ManualMoveDelta.
 * Zoom moves one level at a time, taking DeltaTimeZoomLevelChange seconds per step.
 * currentTrackOffset is shared state, rebuilt from currentDirection, current2DDist and
 * currentHeight by zoom, orbit, ViewDirectionReverse and ForceZoomLevel.
 */
using System;
using System.Linq;
using Delta.Rendering.Cameras;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Engine;
using SoulcraftArena.Engine;
using SoulcraftPhysics.Geometry.Primitives;
using Plane = SoulcraftPhysics.Geometry.Primitives.Plane;
using SoulcraftArena.Entities;
using Delta.InputSystem;
using Delta.InputSystem.Devices;
using Delta.Utilities.Datatypes.Collisions;
using Delta.Rendering.Basics.Drawing;

namespace SoulcraftArena.Level
{
    public class SoulcraftCamera : LookAtCamera
    {
        /// <summary>
        /// How far ahead of a moving target, along its direction, the camera aims.
        /// </summary>
        private const float DirectionOffset = 2.0f;
        /// <summary>
        /// Follow factor while the target moves, halved when it rests. Target moves by
        /// delta*speed*RenderDelta, so a 2-unit gap at RenderDelta 0.02 moves it 0.1 units that
        /// frame.
        /// </summary>
        private const float BaseCameraMoveSpeed = 2.5f;
        private const float ZoomDistance = 10.0f;

        /// <summary>
        /// Seconds for one step between adjacent zoom levels.
        /// </summary>
        private const float DeltaTimeZoomLevelChange = 2.0f;
        /// <summary>
        /// Horizontal distance for zoom levels 0 to 3; entry 1 is overwritten by the OffsetToTarget
        /// setter with the offset's XY length, entry 2 comes from settings, and 3 is
        /// ObserverModeZoomLevel.
        /// </summary>
        private readonly float[] default2DDistByZoomLevel = new float[] { 5.0f, 5.0f, SoulcraftSettings.Instance.OverviewCamHorizontalDelta, 30.0f };
        /// <summary>
        /// Height for each zoom level, indexed like the distances; entry 1 becomes the offset's Z.
        /// </summary>
        private readonly float[] defaultHeightByZoomLevel = new float[] { 9.0f, 9.0f, SoulcraftSettings.Instance.OverviewCamVerticalDelta, 60.0f };

        public override Vector Target
        {
            get
            {
                return base.target;
            }
            set
            {
                base.target = value;
            }
        }

        /// <summary>
        /// Track offset after wobble scaling; FreeMove reuses its last value to keep the camera at
        /// the same relative spot while panning.
        /// </summary>
        private Vector animatedOffsetToTarget;
        /// <summary>
        /// The offset as assigned; InitZoomLevel takes its XY heading as currentDirection.
        /// </summary>
        private Vector defaultTargetOffset;
        public Vector OffsetToTarget
        {
            get
            {
                return this.defaultTargetOffset;
            }
            set
            {
                // Setting it also fixes TargetHeightOffset at 3, rewrites zoom level 1 from the
                // offset and clears zoomLevelsInitialized, so the UpdateZoomLevel call runs
                // InitZoomLevel and returns to level 0. An offset of (3,4,9) gives level 1 a
                // distance of 5 and a height of 9.
                this.defaultTargetOffset = value;
                TargetHeightOffset = 3f;
                this.defaultHeightByZoomLevel[1] = this.defaultTargetOffset.Z;
                this.default2DDistByZoomLevel[1] = this.defaultTargetOffset.ToPoint().Length;
                zoomLevelsInitialized = false;
                this.UpdateZoomLevel();
            }
        }

        /// <summary>
        /// Offset from Target to Position: currentDirection times current2DDist, plus currentHeight
        /// on Z.
        /// </summary>
        private Vector currentTrackOffset;

        /// <summary>
        /// In the editor, where the target would go during a right-button drag; it is applied when
        /// the button is released.
        /// </summary>
        public Vector DragTarget;
        public IPositionDirection TargetObject;

        public const int ObserverModeZoomLevel = 3;

        private bool wobble;
        public bool IsIngame;
        public bool Wobble
        {
            get
            {
                return this.wobble;
            }
            set
            {
                // When switching on, the paused span is added to wobbleTimeOffset so the sine
                // phase resumes where it stopped; off at 10000 ms and on at 13000 ms adds 3000.
                if (value && !this.wobble)
                {
                    // set the wobbleTimeOffset to a value that makes the camera continue its wobbling from the last point
                    this.wobbleTimeOffset += Time.Milliseconds - this.lastWobbleTime;
                }
                else if (!value && this.wobble)
                {
                    // set the time of switching wobbling off
                    this.lastWobbleTime = Time.Milliseconds;
                }

                this.wobble = value;
            }
        }

        public bool FreeMove { get; set; }

        private Vector currentTarget;
        private Vector currentTargetOffset;

        private Vector targetObjectLastPosition;
        private float currentMoveSpeed;
        private long wobbleTimeOffset = 0;
        private long lastWobbleTime = 0;

        private Vector? startIntersection;

        /// <summary>
        /// targetZoomLevel is the requested level, closestTargetZoomLevel the adjacent level being
        /// animated to, and currentZoomLevel the level the animation starts from.
        /// </summary>
        private int targetZoomLevel, currentZoomLevel, closestTargetZoomLevel;
        private float elapsedZoomTime;

        private float current2DDist;
        private float currentHeight;
        private Vector currentDirection;
        private bool zoomLevelsInitialized = false;

        #region orbit stuff

        private bool orbiting;
        private Vector preOrbitDirection;

        /// <summary>
        /// orbitRotationTime is the seconds per full turn; orbitElapsedTime grows by RenderDelta
        /// each frame.
        /// </summary>
        private float orbitRotationTime;
        private float orbitElapsedTime;

        #endregion

        #region public stuff

        public int ZoomLevel
        {
            get { return this.currentZoomLevel; }
            set
            {
                // Clamped to 0..3, so 5 becomes 3 and -1 becomes 0. Only the goal is set, and the
                // getter returns currentZoomLevel, so a read lags behind a write until
                // UpdateZoomLevel has stepped there.
                this.targetZoomLevel = value < 0 ? 0 : value >= default2DDistByZoomLevel.Length ? default2DDistByZoomLevel.Length - 1 : value;
            }
        }

        /// <summary>
        /// Jumps without animation; unlike the ZoomLevel setter it does not clamp, so the value
        /// must be a valid index into the zoom arrays.
        /// </summary>
        public void ForceZoomLevel(int zoomLevel)
        {
            this.targetZoomLevel = zoomLevel;
            this.currentZoomLevel = zoomLevel;
            this.closestTargetZoomLevel = zoomLevel;
            this.elapsedZoomTime = 0.0f;
            this.current2DDist = default2DDistByZoomLevel[currentZoomLevel];
            this.currentHeight = defaultHeightByZoomLevel[currentZoomLevel];
            this.currentTrackOffset = this.currentDirection * current2DDist + new Vector(0, 0, currentHeight);
            // With all three levels equal, no transition starts here; if zoom levels were
            // uninitialized, InitZoomLevel resets to level 0 instead.
            this.UpdateZoomLevel();
        }

        public Vector ViewDirectionReverse
        {
            get { return this.currentDirection; }
            set
            {
                // Z is dropped so height comes only from currentHeight; the vector is not
                // normalized, so its length scales the horizontal distance.
                this.currentDirection = new Vector(value.X, value.Y, 0f);
                this.currentTrackOffset = this.currentDirection * this.current2DDist + new Vector(0, 0, this.currentHeight);
            }
        }

        public float TargetHeightOffset
        {
            get { return this.currentTargetOffset.Z; }
            set
            {
                // Only the Z of currentTargetOffset is written in this class.
                this.currentTargetOffset = new Vector(this.currentTargetOffset.X, this.currentTargetOffset.Y, value);
            }
        }

        public Vector ManualMoveDelta { get; set; }

        public bool IsInStandardView
        {
            // True only when the camera is settled at level 1, both requested and current, and not
            // orbiting.
            get { return this.zoomLevelsInitialized && this.ZoomLevel == 1 && this.currentZoomLevel == 1 && !this.orbiting; }
        }

        #endregion

        public SoulcraftCamera(IPositionDirection targetObject, Vector offsetToTarget)
            : base(targetObject.Position + offsetToTarget, targetObject.Position + SoulcraftSettings.Instance.BaseCameraTargetOffset)
        {
            this.TargetObject = targetObject;
            // SetPosition runs before OffsetToTarget is assigned, then the setter prepares zoom
            // data, and InitZoomLevel at the end leaves the camera at level 0.
            this.SetPosition(targetObject.Position);
            this.currentTarget = this.Target;

            this.targetObjectLastPosition = this.Target;

            this.OffsetToTarget = offsetToTarget;

            this.currentMoveSpeed = 0.0f;

            this.Wobble = true;
            // Wobble is turned on and then both time fields are zeroed, so the sine phase starts
            // from raw Time.Milliseconds.
            this.wobbleTimeOffset = 0;
            this.lastWobbleTime = 0;

            this.DragTarget = this.Target;

            this.InitZoomLevel();
        }

        public override void Run()
        {
            if (!IsIngame)
            {
                // Outside play nothing runs, not even base.Run.
                return;
            }

            if (BaseEntity.InsideEditor)
            {
                // mouse dragging logic only in editor mode
                BaseMouse mouse = Input.Mouse;

                // check for dragging
                if (InputHelper.IsNoKeyboardModifierPressed() && mouse.GetState(Delta.InputSystem.Buttons.MouseButton.RightButton) == InputState.Down)
                {
                    // Dragging is measured on a horizontal plane through the current Target, so
                    // the drag keeps the target's height.
                    Plane xyPlane = new Plane(Vector.UnitZ, this.Target);

                    // if we didn't get a start intersection yet, get one
                    if (!startIntersection.HasValue)
                    {
                        // The start point is fixed at the press; later frames measure their delta
                        // from it.
                        this.startIntersection = PhysicsHelper.GetPlaneIntersectionFromScreenPoint(mouse.Position, xyPlane);
                    }

                    // get the delta of the current intersection from the start intersection
                    Vector intersectionDelta = PhysicsHelper.GetPlaneIntersectionFromScreenPoint(mouse.Position, xyPlane) - startIntersection.Value;

                    // move target by the target offset
                    this.DragTarget = this.Target + intersectionDelta;
                }
                else if (startIntersection.HasValue)
                {
                    // if we where dragging the mouse the last time, reset the drag and move the position change
                    this.startIntersection = null;

                    Vector dragDelta = this.DragTarget - this.Target;

                    this.TargetObject.Position = this.DragTarget;
                    // On release, the target object and the camera position move by the same drag
                    // delta, so the view keeps its relation to the target.
                    this.Position = this.Position + dragDelta;

                    this.UpdatePosition();
                }
            }

            // The follow path also runs in FreeMove while orbiting.
            if (!this.FreeMove || orbiting)
            {
                this.UpdateZoomLevel();
                this.UpdateOrbit();

                // check if the target changed its position
                if (this.targetObjectLastPosition != this.TargetObject.PositionInterpolated)
                {
                    // if it did move, the target of the camera may not directly move with it
                    this.currentTarget = this.TargetObject.PositionInterpolated + this.TargetObject.Direction * DirectionOffset;
                    // A moving target is led by DirectionOffset units along its direction, at full
                    // speed.
                    this.currentMoveSpeed = BaseCameraMoveSpeed;
                }
                else
                {
                    // if not the camera moves towards the target completely
                    this.currentTarget = this.TargetObject.PositionInterpolated;
                    // A resting target is aimed at directly, at half speed.
                    this.currentMoveSpeed = BaseCameraMoveSpeed * 0.5f;
                }

                // Gap between where Target should be, including the settings offset, and where it
                // is.
                Vector delta = this.currentTarget + SoulcraftSettings.Instance.BaseCameraTargetOffset - this.Target;

                // Re-position the camera faster when it is lagging far behind.
                if (delta.Length > 25)
                {
                    // Beyond 25 units Target snaps; between 0.15 and 25 it eases by a fraction of
                    // the gap; within 0.15 it stays put.
                    this.Target = this.currentTarget + SoulcraftSettings.Instance.BaseCameraTargetOffset;
                }
                else if (delta.Length > 0.15)
                {
                    this.Target += (delta * this.currentMoveSpeed * Time.RenderDelta);
                }

                // check if it is allowed to wobble in the current situation
                if (this.Wobble && !this.orbiting)
                {
                    long wobbleTimeOffsetCalculated = Time.Milliseconds - this.wobbleTimeOffset;
                    // Integer division by 15 advances the phase one radian every 15 ms; the
                    // amplitude is 1/75 of the offset, so a 10-unit offset swings by about 0.13.
                    this.animatedOffsetToTarget = this.currentTrackOffset * (1 + MathHelper.Sin((float)(wobbleTimeOffsetCalculated / 15)) / 75f);
                    // Z follows the object's own Position rather than Target, so height tracks the
                    // object directly.
                    this.Position = new Vector(this.Target.X + this.animatedOffsetToTarget.X, this.Target.Y + this.animatedOffsetToTarget.Y, this.TargetObject.Position.Z + animatedOffsetToTarget.Z);
                }
                else
                {
                    this.Position = new Vector(this.Target.X + this.currentTrackOffset.X, this.Target.Y + this.currentTrackOffset.Y, this.TargetObject.Position.Z + currentTrackOffset.Z);
                }

                if (Setup.RenderDebug)
                {
                    Box.DrawOutline(this.currentTarget - Vector.Half, this.currentTarget + Vector.Half, Color.Red);
                }

                // The next frame compares this against PositionInterpolated, so any difference
                // between the two counts as movement.
                this.targetObjectLastPosition = this.TargetObject.Position;
            }
            else // freemove is activated
            {
                // Pans Target by ManualMoveDelta per second and reuses the last animated offset.
                this.Target += this.ManualMoveDelta * Time.RenderDelta;
                this.Position = this.Target + this.animatedOffsetToTarget;
            }

            base.Run();
        }

        public void SetPosition(Vector target)
        {
            this.Target = target;
            long wobbleTimeOffsetCalculated = Time.Milliseconds - this.wobbleTimeOffset;
            // Applies the wobble formula from Run, but to OffsetToTarget rather than the zoom
            // track offset.
            this.animatedOffsetToTarget = this.OffsetToTarget * (1 + MathHelper.Sin((float)(wobbleTimeOffsetCalculated / 15)) / 75f);
            this.Position = this.Target + this.animatedOffsetToTarget;
        }

        /// <summary>
        /// Works in two phases. While currentZoomLevel differs from closestTargetZoomLevel it
        /// interpolates toward that neighbour and finishes after DeltaTimeZoomLevelChange seconds.
        /// Otherwise, if targetZoomLevel differs, it picks the neighbour one step toward it and
        /// resets the timer. Going from 0 to 3 therefore passes through 1 and 2, about 2 s each,
        /// plus one frame per step to choose the next.
        /// </summary>
        private void UpdateZoomLevel()
        {
            // check if the zoom levels are initialized
            if (!this.zoomLevelsInitialized)
            {
                this.InitZoomLevel();
            }

            // check if there is a zoom level change in action
            if (this.currentZoomLevel != this.closestTargetZoomLevel)
            {
                // increase the elapsed zoom time by render delta
                this.elapsedZoomTime += Time.RenderDelta;

                // check if the zoom level change took more time than allowed
                if (this.elapsedZoomTime > DeltaTimeZoomLevelChange)
                {
                    // if so, set current zoom level and zoom values
                    this.currentZoomLevel = this.closestTargetZoomLevel;
                    // Step complete: snap to the exact values of the reached level.
                    this.current2DDist = default2DDistByZoomLevel[currentZoomLevel];
                    this.currentHeight = defaultHeightByZoomLevel[currentZoomLevel];
                }
                else
                {
                    // if not, interpolate the zoom levels
                    this.current2DDist = this.default2DDistByZoomLevel[currentZoomLevel] + (this.default2DDistByZoomLevel[closestTargetZoomLevel] - this.default2DDistByZoomLevel[currentZoomLevel]) * (this.elapsedZoomTime / DeltaTimeZoomLevelChange);
                    // Linear blend by elapsed over 2 s; from distance 5 to 15 at 0.5 s gives 5 +
                    // 10*0.25 = 7.5.
                    this.currentHeight = this.defaultHeightByZoomLevel[currentZoomLevel] + (this.defaultHeightByZoomLevel[closestTargetZoomLevel] - this.defaultHeightByZoomLevel[currentZoomLevel]) * (this.elapsedZoomTime / DeltaTimeZoomLevelChange);
                }

                // update the track offset depending on current zoom level
                this.currentTrackOffset = this.currentDirection * current2DDist + new Vector(0, 0, currentHeight);
            }
            else
            {
                // no zoom level change is taking place, so check if we have to make one in the next frame
                if (this.currentZoomLevel != this.targetZoomLevel)
                {
                    // compare the current zoom level to the target zoom level to get the direction we have to zoom
                    int zoomLevelDirection = this.targetZoomLevel - this.currentZoomLevel;

                    // set the new zoom level depending on the zoom level direction
                    this.closestTargetZoomLevel = this.currentZoomLevel + (zoomLevelDirection > 0 ? 1 : -1);

                    // zoom elapsed time is now 0 again
                    this.elapsedZoomTime = 0.0f;
                }
            }
        }

        private void UpdateOrbit()
        {
            if (this.orbiting)
            {
                this.orbitElapsedTime += Time.RenderDelta;

                // The angle grows linearly, 360 per orbitRotationTime seconds, and is always
                // applied to the saved pre-orbit direction, so rounding does not accumulate from
                // frame to frame.
                Matrix rotZ = Matrix.CreateRotationZ((360f * this.orbitElapsedTime) / this.orbitRotationTime);

                this.currentDirection = Vector.Transform(this.preOrbitDirection, rotZ);
                this.currentTrackOffset = this.currentDirection * this.current2DDist + new Vector(0, 0, this.currentHeight);
            }
        }

        public void StartOrbiting(float secsPerRotation)
        {
            // Ignored while already orbiting, so the start direction and period are kept.
            if (this.orbiting)
            {
                return;
            }

            this.preOrbitDirection = this.currentDirection;
            this.orbitRotationTime = secsPerRotation;
            this.orbitElapsedTime = 0;

            this.orbiting = true;
        }

        public void StopOrbiting(bool returnToDefaultAngle)
        {
            // With returnToDefaultAngle false, the rotated direction stays as the new view
            // direction.
            if (this.orbiting && returnToDefaultAngle)
            {
                this.currentDirection = this.preOrbitDirection;
                this.currentTrackOffset = this.currentDirection * this.current2DDist + new Vector(0, 0, this.currentHeight);
            }

            this.orbiting = false;
        }

        /// <summary>
        /// Resets all three zoom levels to 0 and takes currentDirection from defaultTargetOffset's
        /// XY, normalized, so only the offset's heading matters. The first currentTrackOffset
        /// assignment is replaced at the end.
        /// </summary>
        private void InitZoomLevel()
        {
            this.currentZoomLevel = 0;
            this.closestTargetZoomLevel = 0;
            this.targetZoomLevel = 0;

            this.currentTrackOffset = this.defaultTargetOffset;
            this.current2DDist = default2DDistByZoomLevel[currentZoomLevel];
            this.currentHeight = defaultHeightByZoomLevel[currentZoomLevel];
            this.currentDirection = new Vector(this.defaultTargetOffset.X, this.defaultTargetOffset.Y, 0.0f);
            this.currentDirection.Normalize();

            this.zoomLevelsInitialized = true;

            this.currentTrackOffset = this.currentDirection * current2DDist + new Vector(0, 0, currentHeight);
        }
    }
}
