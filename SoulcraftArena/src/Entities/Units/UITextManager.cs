/*
 * Spawns floating status texts that drift under gravity, fade out and pulse in size, drawn with
 * the UI-layer scale font. AddStatus queues a text with a random velocity between the min and max
 * bounds. Render ages and moves every queued text by the render delta, draws those near the
 * screen, then drops expired texts from the queue's front.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Delta.Engine;
using Delta.Engine.Managers;
using Delta.Rendering.Basics.Fonts;
using Delta.Rendering.Enums;
using Delta.UserInterface.Elements.Types;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using SoulcraftArena.Engine;

namespace SoulcraftArena.Entities.Units
{
    [Preserve(AllMembers = true)]
    public class UITextManager
    {
        private ScaleFont font;
        private Point gravity;
        private Point minVelocity;
        private Point maxVelocity;
        private float lifetime;

        private Queue<UIStatusText> statusTextQueue;

        /// <summary>
        /// Defaults give a gravity of -0.1 on Y only and a lifetime of 1.5.
        /// </summary>
        public UITextManager() : this(new Point(0f, -0.1f), new Point(0.07f, 0.04f), new Point(0.1f, 0.05f), 1.5f)
        {
        }

        public UITextManager(Point gravity, Point minVelocity, Point maxVelocity, float lifetime)
        {
            font = ScaleFont.GetScaleFont(RenderLayer.UI);
            statusTextQueue = new Queue<UIStatusText>();
            this.gravity = gravity;
            this.minVelocity = minVelocity;
            this.maxVelocity = maxVelocity;
            this.lifetime = lifetime;
        }

        public void Preload()
        {
            // Writes a single space so the font is used once before the first real status text.
            font.Write(Point.Half, " ", Color.White, TextAlignmentType.Center, 1f);
        }

        public void AddStatus(Point position, string text, Color color, float maxScale)
        {
            // Each axis is picked between its min and max, so with the defaults vx falls in 0.07
            // to 0.1.
            float vx = RandomHelper.RandomFloat() * (maxVelocity.X - minVelocity.X) + minVelocity.X;
            float vy = RandomHelper.RandomFloat() * (maxVelocity.Y - minVelocity.Y) + minVelocity.Y;
            UIStatusText uiStatusText = new UIStatusText(position, new Point(vx, vy), text, lifetime, color, maxScale);
            statusTextQueue.Enqueue(uiStatusText);
        }

        public void Render()
        {
            if (!Setup.RenderUI)
                return;
            foreach (UIStatusText statusText in statusTextQueue)
            {
                statusText.Lifetime += Time.RenderDelta;
                statusText.Velocity += gravity * Time.RenderDelta;
                statusText.Position += statusText.Velocity * Time.RenderDelta;
                Point point = statusText.Position;

                // Texts outside -1 to 2 on either axis still age and move but are not drawn.
                if (point.X > -1f && point.X < 2f && point.Y > -1f && point.Y < 2f)
                {
                    // Alpha is min(1, time left), so texts fade over their last second. Scale
                    // follows the sine of 60 to 180: with a 1.5 lifetime, at 0.75 the angle is 120
                    // and the scale is about 0.87 of MaxScale.
                    font.Write(point, statusText.Text, new Color(statusText.TextColor,
                        MathHelper.Min(1f, statusText.MaxLifetime - statusText.Lifetime)), TextAlignmentType.Left,
                        statusText.MaxScale * MathHelper.Sin(60f + statusText.Lifetime / statusText.MaxLifetime * 120f));
                }
            }

            // Only the front is checked; every text gets the same lifetime, so texts expire in
            // queue order.
            while (statusTextQueue.Count > 0 && statusTextQueue.Peek().Lifetime >= statusTextQueue.Peek().MaxLifetime)
                statusTextQueue.Dequeue();
        }

        public void Clear()
        {
            statusTextQueue.Clear();
        }
    }

    /// <summary>
    /// Pairs a unit with an aggro amount.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class UnitAggro
    {
        public BaseUnit Unit;
        public float Aggro;

        public UnitAggro(BaseUnit unit, float aggro)
        {
            Unit = unit;
            Aggro = aggro;
        }
    }
}
