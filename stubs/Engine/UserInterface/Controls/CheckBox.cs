// Stand-in for the Delta engine's UI check box: a touch toggles it and raises Changed; no renderer.
using Delta.Utilities.Datatypes;

namespace Delta.UserInterface.Controls
{
	public delegate void CheckedChangedEvent(BaseControl sender, bool value);

	public class CheckBox : BaseControl
	{
		public CheckBox()
		{
			// The box image is part of the check box: touches on it go to the check box.
			CheckboxButton = new Button { Identifier = "CheckboxButton", HandleInput = false };
			Add(CheckboxButton);
		}

		/// <summary>
		/// Assignable as well as subscribable, as the callers do both.
		/// </summary>
		public CheckedChangedEvent Changed;

		private bool isChecked;

		public Button CheckboxButton { get; private set; }

		/// <summary>
		/// Setting a new value raises Changed; SetChecked doesn't.
		/// </summary>
		public bool IsChecked
		{
			get { return isChecked; }
			set
			{
				if (isChecked == value)
				{
					return;
				}
				isChecked = value;
				if (Changed != null)
				{
					Changed(this, value);
				}
			}
		}

		public void SetChecked(bool value)
		{
			isChecked = value;
		}

		protected internal override void OnReleased(Point screenPosition)
		{
			base.OnReleased(screenPosition);
			IsChecked = !IsChecked;
		}

		protected override void RemoveOwnEventHandlers()
		{
			Changed = null;
		}
	}
}
