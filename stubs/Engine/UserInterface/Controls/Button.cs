// Stand-in for the Delta engine's UI button: a control with a caption label; no renderer.
namespace Delta.UserInterface.Controls
{
	public class Button : BaseControl
	{
		public Button()
		{
			// The caption is part of the button: touches on it go to the button.
			ButtonLabel = new Label { Identifier = "ButtonLabel" };
			Add(ButtonLabel);
		}

		public Label ButtonLabel { get; private set; }
	}
}
