/*
 * Draws one square minimap marker: UpdateScaleFactor must run before Draw, because it computes the
 * centered rectangle that Draw reuses and resets visibility to true, which subclasses may then
 * clear for blinking.
 */
namespace SoulcraftArena.UI.InGame
{
    using Delta.UserInterface.Materials;
    using Delta.Utilities.Datatypes;

    public class MiniMapIcon
    {
        public Material Material;
        public Size Size;
        public Point Position;
        public float AdditionalSizeModifier;
        protected const float MaxBlinkingTime = 3;
        private Rectangle drawArea;

        protected bool isIconVisible;

        public MiniMapIcon(Material material, Point position)
        {
            Material = material;
            Position = position;
            Size = new Size(0.015f, 0.015f);
            isIconVisible = true;
        }

        public virtual void Draw()
        {
            if (isIconVisible)
            {
                Material.Draw(drawArea, Rectangle.One);
            }
        }

        public virtual void UpdateScaleFactor(float scaleFactor)
        {
            isIconVisible = true;

            // The modifier enlarges proportionally: 0.2 at scale 1 gives 1.2, so the default 0.015
            // square becomes 0.018, still centered on Position.
            scaleFactor += scaleFactor * AdditionalSizeModifier;

            var currentSize = Size * scaleFactor;

            drawArea = new Rectangle(Position - currentSize * 0.5f, currentSize);
        }
    }
}
