/*
 * A label with no default material, font size 20 and white text, which also exposes its font field
 * to callers through GetFont.
 */
using Delta;
using Delta.Rendering.Basics.Fonts;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Renderers;
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.UI.Controls
	{
		public class SoulcraftLabel : Label
		{
		    public SoulcraftLabel() : this(false) {
			}

			public SoulcraftLabel(bool constructFromContent) : base(constructFromContent) {
				this.DefaultMaterial = null;
				this.FontSize = 20;
				this.FontColor = Color.White;
			}

		    public Font GetFont()
		    {
		        return this.font;
		    }
		}
	}
