using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Entities.Units
{
    /// <summary>
    /// Stores data for an ingame text
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    public class IngameStatusText
    {
        public Vector Position;
        public Vector Velocity;
        public string Text;
        public float MaxLifetime;
        /// <summary>
        /// Seconds since creation; the text is removed once it reaches MaxLifetime.
        /// </summary>
        public float Lifetime;
        public Color TextColor;
        /// <summary>
        /// Peak scale factor, multiplied into the scale computed at render time.
        /// </summary>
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
        public IngameStatusText(Vector position, Vector velocity, string text, float maxLifetime, Color textColor, float maxScale)
        {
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
