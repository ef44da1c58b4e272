/*
 * Adds no behavior to GridPanel; its constructors pass the content flag straight through.
 */
namespace SoulcraftArena.UI.Controls
{
	using Delta.UserInterface.Controls;

	public class Grid : GridPanel
	{
		public Grid() : this(false) {
		}

		public Grid(bool constructFromContent) : base(constructFromContent) {
		}
	}
}
