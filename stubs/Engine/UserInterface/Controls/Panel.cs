// Stand-in for the Delta engine's UI panel: a control that holds other elements; no renderer.
namespace Delta.UserInterface.Controls
{
	public class Panel : BaseControl
	{
		public Panel() : this(false)
		{
		}

		public Panel(bool constructFromContent) : base(constructFromContent)
		{
		}
	}
}
