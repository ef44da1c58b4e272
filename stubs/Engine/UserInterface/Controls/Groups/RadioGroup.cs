// Stand-in for the Delta engine's UI radio buttons: touching one makes it the group's active one; no renderer.
using Delta.UserInterface.Base;
using Delta.Utilities.Datatypes;

namespace Delta.UserInterface.Controls.Groups
{
	public delegate void ActiveChangedEvent(BaseControl active, BaseControl wasActive, bool changedOnAdding);

	public class RadioButton : Button
	{
		protected internal override void OnReleased(Point screenPosition)
		{
			base.OnReleased(screenPosition);
			RadioGroup group = Parent as RadioGroup;
			if (group != null)
			{
				group.Select(this, false);
			}
		}
	}

	/// <summary>
	/// Holds radio buttons of which one is active; the first one added becomes active.
	/// </summary>
	public class RadioGroup : Panel
	{
		public event ActiveChangedEvent ActiveChanged;

		private RadioButton activeButton;

		public override void Add(BaseElement element, bool checkIdentifier, bool checkDuplicates)
		{
			base.Add(element, checkIdentifier, checkDuplicates);
			RadioButton button = element as RadioButton;
			if (button != null && (activeButton == null || activeButton.Parent != this))
			{
				Select(button, true);
			}
		}

		/// <summary>
		/// Makes the index-th radio button active without raising ActiveChanged.
		/// </summary>
		public void SetSelectedElement(int index)
		{
			var buttons = GetChildren<RadioButton>();
			if (index >= 0 && index < buttons.Count)
			{
				SetActive(buttons[index]);
			}
		}

		internal void Select(RadioButton button, bool changedOnAdding)
		{
			RadioButton wasActive = activeButton;
			if (button == wasActive)
			{
				return;
			}
			SetActive(button);
			if (ActiveChanged != null)
			{
				ActiveChanged(button, wasActive, changedOnAdding);
			}
		}

		private void SetActive(RadioButton button)
		{
			foreach (RadioButton other in GetChildren<RadioButton>())
			{
				other.Active = other == button;
			}
			activeButton = button;
		}

		protected override void RemoveOwnEventHandlers()
		{
			ActiveChanged = null;
		}
	}
}
