/*
 * Keeps floating world-space texts in a queue. Each text is launched with a random velocity
 * between a minimum and a maximum and then pulled by gravity. Render advances every text by the
 * frame delta, projects it to the screen, draws it with fading alpha and a size that depends on
 * distance and age, and then drops expired texts from the front.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Delta.Engine;
using Delta.Rendering.Basics.Fonts;
using Delta.Rendering.Cameras;
using Delta.Utilities;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using SoulcraftArena.Engine;

namespace SoulcraftArena.Entities.Units
{
    /// <summary>
    /// Manages the rendering of the damage numbers
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    public class IngameTextManager
    {
        private ScaleFont font;
        /// <summary>
        /// The default gravity (0, 0, -12) pulls texts down along Z.
        /// </summary>
        private Vector gravity;
        private Vector minVelocity;
        private Vector maxVelocity;
        /// <summary>
        /// Every text added by this manager gets this same lifetime.
        /// </summary>
        private float lifetime;

        private Queue<IngameStatusText> statusTextQueue;

        /// <summary>
        /// Constructor
        /// </summary>
        public IngameTextManager() : this(new Vector(0, 0, -12), new Vector(-1, -1, 6), new Vector(1, 1, 6.5f), 1.5f)
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="gravity">The gravity for the status text</param>
        /// <param name="minVelocity">The minimum start velocity</param>
        /// <param name="maxVelocity">The maximum start velocity</param>
        /// <param name="lifetime">The lifetimne</param>
        public IngameTextManager(Vector gravity, Vector minVelocity, Vector maxVelocity, float lifetime)
        {
            this.font = ScaleFont.GetScaleFont(Delta.Rendering.Enums.RenderLayer.Game);
            this.statusTextQueue = new Queue<IngameStatusText>(); ;
            this.gravity = gravity;
            this.minVelocity = minVelocity;
            this.maxVelocity = maxVelocity;
            this.lifetime = lifetime;
        }

        /// <summary>
        /// Preload
        /// </summary>
        public void Preload()
        {
            this.font.Write(Point.Half, " ", Color.White, TextAlignmentType.Center, 1);
        }

        /// <summary>
        /// Adds a new status text
        /// </summary>
        /// <param name="position">Position</param>
        /// <param name="text">Text</param>
        /// <param name="color">Color</param>
        /// <param name="maxScale">Maximum scaling</param>
        public void AddStatus(Vector position, string text, Color color, float maxScale)
        {
            // Each axis is drawn on its own between min and max; with the defaults, Z = r × 0.5 +
            // 6, so it falls between 6 and 6.5.
            float x = RandomHelper.RandomFloat() * (this.maxVelocity.X - this.minVelocity.X) + this.minVelocity.X;
            float y = RandomHelper.RandomFloat() * (this.maxVelocity.Y - this.minVelocity.Y) + this.minVelocity.Y;
            float z = RandomHelper.RandomFloat() * (this.maxVelocity.Z - this.minVelocity.Z) + this.minVelocity.Z;
            IngameStatusText status = new IngameStatusText(position, new Vector(x, y, z), text, this.lifetime, color, maxScale);
            this.statusTextQueue.Enqueue(status);
        }

        /// <summary>
        /// Renders the status texts
        /// </summary>
        public void Render()
        {
            // With UI rendering off, lifetimes do not advance and nothing is dequeued, so queued
            // texts wait until rendering resumes.
            if (!Setup.RenderUI)
                return;

            Vector camPos = BaseCamera.Current.Position;
            foreach (var stat in this.statusTextQueue)
            {
                // Velocity is updated before position, so gravity already affects this frame's
                // step.
                stat.Lifetime += Time.RenderDelta;
                stat.Velocity += this.gravity * Time.RenderDelta;
                stat.Position += stat.Velocity * Time.RenderDelta;

                // Text size scales inversely with camera distance: at 10 units the factor is 1, at
                // 20 it is 0.5.
                float normDistance = 10 / Vector.Distance(stat.Position, camPos);
                float scale = 0.6f;

                var projectedPos = Screen.Project(stat.Position);
                // A text is drawn only if its projected X and Y lie between -1 and 2 and Z is
                // positive. Alpha is min(1, remaining lifetime), so with the default 1.5 the text
                // is opaque until 0.5 has passed and then fades. Size is 0.6 × distance factor ×
                // MaxScale × Sin of an angle that runs from 60 at spawn to 180 at expiry.
                if (projectedPos.X > -1 && projectedPos.X < 2 && projectedPos.Y > -1 && projectedPos.Y < 2 && projectedPos.Z > 0)
                    font.Write(new Point(projectedPos), stat.Text, new Color(stat.TextColor, MathHelper.Min(1f, stat.MaxLifetime - stat.Lifetime)),
                        TextAlignmentType.Left, scale * normDistance * stat.MaxScale * MathHelper.Sin(60 + stat.Lifetime / stat.MaxLifetime * 120));
            }

            // All texts share one lifetime and are enqueued in order, so the front always expires
            // first. The loop stops at the first text still alive, and later expired ones leave on
            // following frames.
            while (this.statusTextQueue.Count > 0 && this.statusTextQueue.Peek().Lifetime >= this.statusTextQueue.Peek().MaxLifetime)
            {
                this.statusTextQueue.Dequeue();
            }
        }

        public void Clear()
        {
            statusTextQueue.Clear();
        }
    }
}
