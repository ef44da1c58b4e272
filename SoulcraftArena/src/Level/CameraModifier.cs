/*
 * Applies timed zoom and shake effects to the current camera by moving it a little each frame.
 * Activate puts a modifier in a shared static queue, and ProcessModifiers, called per frame, ticks
 * every queued modifier and then drops finished ones from the front of the queue. Each tick moves
 * the camera only by the change since the previous tick, using the remembered zoom and shake
 * offsets, so the effects layer onto whatever else moves the camera. Deactivate takes back the
 * remaining shake offset and marks the modifier finished; removal from the queue happens in
 * ProcessModifiers or DeactivateAll.
 */
namespace SoulcraftArena.Level
{
    using System;
    using System.Collections.Generic;
    using Delta.Rendering.Cameras;
    using Delta.Utilities.Datatypes;
    using Delta.Utilities.Helpers;
    using Delta.Engine;
    using Delta.Rendering;

    public class CameraModifier
    {
        #region Static Fields

        private static Queue<CameraModifier> activeCameraModifiers;

        #endregion

        #region Fields

        /// <summary>
        /// Seconds since activation; Deactivate sets it to Duration so that ProcessModifiers treats
        /// the modifier as finished.
        /// </summary>
        private float activeTime;

        /// <summary>
        /// X offset the shake added on the previous tick; the next tick and Deactivate move the
        /// camera by the difference from it.
        /// </summary>
        private float lastShakeDistance;

        /// <summary>
        /// Zoom distance computed on the previous tick, used to turn the zoom curve into per-tick
        /// steps.
        /// </summary>
        private float lastZoomDistance;

        private float zoomInTime;

        private float zoomOutTime;

        /// <summary>
        /// Camera target at the end of the previous tick; the zoom step carries the camera position
        /// along with any target movement since then.
        /// </summary>
        private Vector lastPlayerPosition;

        #endregion

        #region Properties

        /// <summary>
        /// Creates the shared queue on first access, so the static methods work before any modifier
        /// has been activated.
        /// </summary>
        private static Queue<CameraModifier> ActiveCameraModifiers
        {
            get
            {
                if (activeCameraModifiers == null)
                {
                    activeCameraModifiers = new Queue<CameraModifier>();
                }

                return activeCameraModifiers;
            }
        }

        public float ShakeStrength { get; set; }

        public float ZoomDistance { get; set; }

        public float Duration { get; set; }

        public float ZoomInDuration
        {
            get
            {
                return zoomInTime;
            }

            set
            {
                zoomInTime = value;
            }
        }

        public float ZoomOutDuration
        {
            get
            {
                return zoomOutTime;
            }

            set
            {
                zoomOutTime = value;
            }
        }

        public float ShakeFalloff { get; set; }

        #endregion

        #region Constructors and Destructors

        public CameraModifier()
        {
            this.lastShakeDistance = 0f;
            this.activeTime = 0f;
            this.ShakeFalloff = 2f;
            this.Duration = 1f;
            this.ShakeStrength = 0f;
            this.ZoomDistance = 0f;
            // Requires a current camera to exist when a modifier is constructed.
            this.lastPlayerPosition = BaseCamera.Current.Target;
        }

        #endregion

        #region Methods

        public static void ProcessModifiers()
        {
            foreach (CameraModifier current in ActiveCameraModifiers)
            {
                current.Tick();
            }

            // Only finished modifiers at the front are removed; a finished one behind a running
            // one stays queued, and its later ticks only call Deactivate again, which then moves
            // the camera by zero.
            while (ActiveCameraModifiers.Count > 0 && ActiveCameraModifiers.Peek() != null && ActiveCameraModifiers.Peek().activeTime >= ActiveCameraModifiers.Peek().Duration)
            {
                ActiveCameraModifiers.Dequeue();
            }
        }

        public static void DeactivateAll()
        {
            while (ActiveCameraModifiers.Count > 0)
            {
                // Each modifier is deactivated as it leaves, removing its shake offset and
                // restoring wobble.
                ActiveCameraModifiers.Dequeue().Deactivate();
            }
        }

        private void TranslateCamera(Vector translation)
        {
            BaseCamera camera = BaseCamera.Current;
            camera.Position = camera.Position + translation;
            camera.Target = camera.Target + translation;
        }

        private void TranslateCamera(float distance)
        {
            BaseCamera camera = BaseCamera.Current;
            camera.Position += camera.LookDirection * distance;
            // Adds the target's movement since the last tick to the position only, keeping the
            // camera at its offset from a moving target.
            camera.Position += camera.Target - this.lastPlayerPosition;
        }

        private void Tick()
        {
            this.activeTime += Time.TickDelta;

            if (this.activeTime <= this.Duration)
            {
                float activeTimeFactor = this.activeTime / this.Duration;

                // ZOOM
                if (this.ZoomDistance != 0)
                {
                    float currentZoomDistance;
                    // Between zoomInTime and Duration minus zoomOutTime the full ZoomDistance
                    // holds; before that the distance rises along a quarter sine, and after it
                    // falls along a quarter cosine to zero at Duration.
                    if (this.activeTime >= this.zoomInTime && this.activeTime <= this.Duration - this.zoomOutTime)
                    {
                        currentZoomDistance = this.ZoomDistance;
                    }
                    else
                    {
                        float piHalf = (float)Math.PI / 2;

                        if (this.activeTime < this.zoomInTime)
                        {
                            // Example: ZoomDistance 4, zoomInTime 0.5 and activeTime 0.25 give
                            // sin(pi/4) * 4, about 2.83.
                            currentZoomDistance = (float)Math.Sin(this.activeTime / this.zoomInTime * piHalf) * this.ZoomDistance;
                        }
                        else
                        {
                            currentZoomDistance = (float)Math.Cos((this.activeTime - (this.Duration - this.zoomOutTime)) / this.zoomOutTime * (piHalf)) * this.ZoomDistance;
                        }
                    }

                    // The step is 70 percent of the change along the curve, 0.7 * (current -
                    // last), while lastZoomDistance still takes the full new value.
                    float zoomStep = MathHelper.Lerp(this.lastZoomDistance, currentZoomDistance, 0.7f) - this.lastZoomDistance;
                    this.TranslateCamera(zoomStep);
                    this.lastZoomDistance = currentZoomDistance;
                }

                // SHAKE
                if (this.ShakeStrength > 0)
                {
                    // Amplitude fades by (1 - activeTime / Duration) raised to ShakeFalloff; with
                    // the default falloff of 2, at half the duration it is a quarter of
                    // ShakeStrength.
                    float shakeDistance = MathHelper.Sin(this.activeTime * 360 * 10) * this.ShakeStrength * MathHelper.Pow(1 - activeTimeFactor, this.ShakeFalloff);
                    // Moves only by the difference from last tick's offset, so the camera swings
                    // around its resting place instead of drifting.
                    this.TranslateCamera(new Vector(shakeDistance - this.lastShakeDistance, 0, 0));
                    this.lastShakeDistance = shakeDistance;
                }

                this.lastPlayerPosition = BaseCamera.Current.Target;
            }
            else
            {
                // Reached on the first tick past Duration.
                this.Deactivate();
            }
        }

        public void Activate()
        {
            ActiveCameraModifiers.Enqueue(this);

            // Zooming turns off the camera's wobble until Deactivate turns it back on.
            if (this.ZoomDistance != 0)
            {
                SoulcraftCamera camera = BaseCamera.Current as SoulcraftCamera;
                if (camera != null)
                {
                    camera.Wobble = false;
                }
            }
        }

        public void Deactivate()
        {
            this.TranslateCamera(new Vector(-this.lastShakeDistance, 0, 0));
            this.lastShakeDistance = 0f;

            if (this.ZoomDistance != 0)
            {
                SoulcraftCamera camera = BaseCamera.Current as SoulcraftCamera;
                if (camera != null)
                {
                    camera.Wobble = true;
                }
            }

            this.activeTime = this.Duration;
        }

        #endregion
    }
}
