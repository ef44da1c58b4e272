// Stand-in for the Delta engine's input interfaces, under both namespace spellings the game imports.
using Delta.Utilities.Datatypes;

namespace Delta.InputSystem.Interfaces
{
	/// <summary>An on-screen stick attached with Input.AttachToStick.</summary>
	public interface IStick
	{
		Point StickPosition { get; }
	}
}

namespace Delta.InputSystem.interfaces
{
	/// <summary>An on-screen button attached with Input.AttachToButton (a UI control).</summary>
	public interface IButton
	{
		bool Active { get; set; }
		bool IsPressed { get; }
	}
}
