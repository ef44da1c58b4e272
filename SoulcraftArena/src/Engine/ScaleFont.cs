/*
 * Draws short strings from per-character image glyphs, with one shared instance per render layer
 * obtained from GetScaleFont. TextWidth and Write apply the same metrics: each glyph advances by
 * its pixel width times scale/1024, and an unmapped character by 32 pixels times that factor.
 * Write calls TextWidth to shift the start point for centered or right-aligned text, then draws
 * left to right.
 */
using Delta.Rendering;
using Delta.Rendering.Enums;
using Delta.Rendering.Basics.Materials;
using Delta.Rendering.Basics.Fonts;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Engine;

namespace SoulcraftArena.Engine
{
	public class ScaleFont 
    {
        private const float SpacePixelWidth = 32;
		/// <summary>
		/// Maps the caller's scale to a multiplier on glyph pixel sizes, so a scale of 2048 draws
		/// glyphs at twice their pixel size.
		/// </summary>
		private const float FontSizeScaler = 1f/1024f;

		#region Fields

        Material2DColored[] glyphs;
        #endregion

        #region Construktor

        /// <summary>
        /// One entry per RenderLayer value, created on demand so that each layer gets its own glyph
        /// materials with that draw layer set.
        /// </summary>
        static ScaleFont[] instances;

        public static ScaleFont GetScaleFont(RenderLayer layer)
        {
            if (instances == null)
            {
                instances = new ScaleFont[EnumHelper.GetCount(layer)];
            }
            if (instances[(int)layer] == null)
            {
                instances[(int)layer] = new ScaleFont(layer);
            }
            return instances[(int)layer];
        }

        private ScaleFont(RenderLayer layer)
        {
            // Indexed directly by character code; only the digits and the characters assigned
            // below get a material, and every other slot stays null.
            glyphs = new Material2DColored[255];
            glyphs['0'] = new Material2DColored("Damage0");
            glyphs['1'] = new Material2DColored("Damage1");
            glyphs['2'] = new Material2DColored("Damage2");
            glyphs['3'] = new Material2DColored("Damage3");
            glyphs['4'] = new Material2DColored("Damage4");
            glyphs['5'] = new Material2DColored("Damage5");
            glyphs['6'] = new Material2DColored("Damage6");
            glyphs['7'] = new Material2DColored("Damage7");
            glyphs['8'] = new Material2DColored("Damage8");
            glyphs['9'] = new Material2DColored("Damage9");

            glyphs['K'] = new Material2DColored("DamageK");
            glyphs['M'] = new Material2DColored("DamageM");
            glyphs['G'] = new Material2DColored("DamageG");

            glyphs['+'] = new Material2DColored("DamagePlus");

            glyphs['B'] = new Material2DColored("DamageBlock");
            glyphs['S'] = new Material2DColored("DamageStun");
            glyphs['L'] = new Material2DColored("DamageSlow");

            glyphs['P'] = new Material2DColored("DamagePoints");

            foreach (Material2DColored glyph in glyphs)
            {
                if (glyph != null)
                {
                    glyph.DrawLayer = layer;
                }
            }
        }
        #endregion

        #region Methods

        public float TextWidth(string text, float scale)
        {
            Size scaler = Screen.ToQuadraticSpace(Size.One);
            scale *= FontSizeScaler;
            float width = 0;
            foreach (char character in text)
            {
                // Characters above 255 and characters without a glyph both advance by the space
                // width.
                Material2DColored glyph = (character > 255 ? null : glyphs[character]);

                if (glyph != null)
                {
                    width += glyph.PixelSize.Width * scale;
                }
                else
                {
                    width += SpacePixelWidth * scale;
                }
            }
            return width;
        }
        
        /// <summary>
        /// Writes a text.
        /// </summary>
        public void Write(Point position, string text, Color textColor, TextAlignmentType alignment, float scale)
        {
            Size scaler = Screen.ToQuadraticSpace(Size.One);
            float scaleFactor = scale * FontSizeScaler;
            float width;

            if (alignment == TextAlignmentType.Center || alignment == TextAlignmentType.Right)
            {
                // TextWidth gets the raw scale because it applies FontSizeScaler itself; two digit
                // glyphs 40 pixels wide at scale 2048 give a width of 160, so centering moves X
                // left by 80.
                width = TextWidth(text, scale);
                if (alignment == TextAlignmentType.Center)
                {
                    position.X -= width / 2f;
                    // Only centering also moves Y, by half the height of the 0 glyph; right
                    // alignment shifts X alone, and left alignment shifts nothing.
                    position.Y -= glyphs['0'].PixelSize.Height * scaleFactor / 2f;
                }
                else
                {
                    position.X -= width;
                }
            }

            foreach (char character in text)
            {
                Material2DColored glyph = (character > 255 ? null : glyphs[character]);

                if (glyph != null)
                {
                    // B, S and L keep their own blend color while all other glyphs take textColor;
                    // the materials are shared per layer, so a color set here stays on that glyph
                    // until a later Write changes it.
                    switch (character)
                    {
                        case 'B':
                        case 'S':
                        case 'L':
                            break;
                        default:
                            glyph.BlendColor = textColor;
                            break;
                    }

                    glyph.Draw(new Rectangle(position, glyph.PixelSize * scaleFactor));
                    position.X += glyph.PixelSize.Width * scaleFactor;
                }
                else
                {
                    position.X += SpacePixelWidth * scaleFactor;
                }
            }
        } 
        #endregion
	}
}
