/*
 * Shows a stack of short-lived text lines that fade out and are dropped once expired. Add queues a
 * line with a colour and lifetime, and Render both draws and ages the lines, so lifetimes only
 * advance while Render is called each frame. Lines are drawn top down from Area's top-left corner,
 * one font line height apart, oldest first.
 */
using System.Collections.Generic;
using Delta.Engine;
using Delta.Rendering.Basics.Fonts;
using Delta.Rendering.Enums;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.UI
{
    public class StatusText
    {
        #region Defaults
        public static readonly Color DefaultTextColor = Color.White;
        /// <summary>
        /// Shared font at scaled size 24 on the lowest render layer, created once when the class is
        /// first used.
        /// </summary>
        public static readonly Font DefaultFont = Font.GetFont(Font.GameFontName, Font.GetScaledFontSize(24), RenderLayer.Lowest);

        public const float DefaultLifeTime = 5.0f;
        #endregion

        #region Types
        public class Status
        {
            public string Text;
            /// <summary>
            /// Seconds this line has been shown, increased in Render; the line counts as expired
            /// once it reaches MaxLifeTime.
            /// </summary>
            public float LifeTime;
            public float MaxLifeTime;
            public Color TextColor;

            public Status(string text, Color textColor, float lifeTime)
            {
                this.Text = text;
                this.MaxLifeTime = lifeTime;
                this.LifeTime = 0.0f;
                this.TextColor = textColor;
            }
        }
        #endregion

        #region Fields
        private Queue<Status> statusTexts;
        #endregion

        #region Properties
        public Font Font { get; set; }
        public Rectangle Area { get; set; }
        public TextAlignmentType Alignment { get; set; }
        #endregion

        #region Constructor
        public StatusText()
        {
            this.statusTexts = new Queue<StatusText.Status>();
            this.Font = DefaultFont;
            this.Area = Rectangle.One;
            this.Alignment = TextAlignmentType.Right;
        }
        #endregion

        #region Methods
        public void Add(string text)
        {
            this.Add(text, DefaultTextColor, DefaultLifeTime);
        }

        public void Add(string text, Color color)
        {
            this.Add(text, color, DefaultLifeTime);
        }

        public void Add(string text, Color color, float lifeTime)
        {
            this.statusTexts.Enqueue(new Status(text, color, lifeTime));
        }

        public void Render()
        {
            Rectangle area = new Rectangle(this.Area.Left, this.Area.Top, this.Area.Width, this.Font.LineHeight);
            foreach (var status in this.statusTexts)
            {
                status.LifeTime += Time.RenderDelta;
                // Alpha is min(1, remaining time), so a line stays opaque until its final second
                // and then fades: with MaxLifeTime 5, at LifeTime 4.5 the alpha is 0.5.
                this.Font.Write(area, status.Text, new Color(status.TextColor, MathHelper.Min(1.0f, status.MaxLifeTime - status.LifeTime)), 0.0f, this.Alignment);
                area.Top += this.Font.LineHeight;
            }

            // Only expired lines at the front are removed; an expired line behind a longer-lived
            // one stays queued until every line ahead of it has expired.
            while (this.statusTexts.Count > 0 && this.statusTexts.Peek().LifeTime >= this.statusTexts.Peek().MaxLifeTime)
            {
                this.statusTexts.Dequeue();
            }
        }

        public void Clear()
        {
            this.statusTexts.Clear();
        }
        #endregion
    }
}
