using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Entities.Units
{
    /// <summary>
    /// Describes an UI status text
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    public class UIStatusText
    {
        public Point Position;
        /// <summary>
        /// Same as IngameStatusText, but in 2D screen coordinates.
        /// </summary>
        public Point Velocity;
        public string Text;
        public float MaxLifetime;
        public float Lifetime;
        public Color TextColor;
        public float MaxScale;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="position">Position of the status text</param>
        /// <param name="velocity">Velocity of the status text</param>
        /// <param name="text">Text of the status text</param>
        /// <param name="maxLifetime">Maximum lifetime of the status text</param>
        /// <param name="textColor">Color of the text</param>
        /// <param name="maxScale">Maximum scaling of the text</param>
        public UIStatusText(Point position, Point velocity, string text, float maxLifetime, Color textColor, float maxScale)
        {
            // Starts at zero age; the caller advances it toward MaxLifetime.
            this.Lifetime = 0;
            this.Position = position;
            this.Velocity = velocity;
            this.Text = text;
            this.MaxLifetime = maxLifetime;
            this.TextColor = textColor;
            this.MaxScale = maxScale;
        }
    }
}
