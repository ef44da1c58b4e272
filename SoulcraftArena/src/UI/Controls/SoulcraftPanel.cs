/*
 * A panel whose constructor sets DefaultMaterial to null, replacing whatever the base constructor
 * assigned.
 */
using Delta.Game;
using Delta.UserInterface.Controls;

namespace SoulcraftArena.UI.Controls
	{
		public class SoulcraftPanel : Panel
		{
			public SoulcraftPanel() : this(false) {
			}

			public SoulcraftPanel(bool constructFromContent) : base(constructFromContent) {
				this.DefaultMaterial = null;
			}
		}
	}
