// Stand-in for the Delta engine's UI scroll panel: a stack panel whose content scrolls; no renderer.
using Delta.Engine;
using Delta.UserInterface.Base;

namespace Delta.UserInterface.Controls
{
	public class ScrollPanel : StackPanel
	{
		/// <summary>
		/// Scroll distance per second, applied every update.
		/// </summary>
		public float Velocity { get; set; }
		public float ScrollValue { get; set; }

		public int ContentCount
		{
			get { return ChildrenCount; }
		}

		protected override float ContentOffset
		{
			get { return ScrollValue; }
		}

		public void AddContent(BaseElement content)
		{
			Add(content);
		}

		protected override void UpdateControl()
		{
			base.UpdateControl();
			ScrollValue += Velocity * Time.TickDelta;
		}
	}
}
