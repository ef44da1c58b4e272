using Delta.UserInterface.Controls;
using Delta.UserInterface.Materials;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Engine;

namespace SoulcraftArena.UI.Buttons
{
	/// <summary>
	/// Button of the menus' button bars: a caption, an icon that tells the action (ActionState, none
	/// for None) and a look (SetLayout, e.g. disabled when the gold is not enough); plays SoundName
	/// when released.
	/// </summary>
	public class ActionButton : Button
	{
		#region Constants
		private const string IconMaterialPrefix = "ActionIcon";
		private const string LayoutMaterialSuffix = "ActionButton";
		#endregion

		#region Fields
		private ActionButtonState actionState;
		#endregion

		#region Properties
		public ActionButtonState ActionState
		{
			get
			{
				return actionState;
			}
			set
			{
				actionState = value;
				IconMaterial = value == ActionButtonState.None ? null : new Material(IconMaterialPrefix + value);
			}
		}

		public Material IconMaterial { get; set; }

		public string SoundName { get; set; }
		#endregion

		#region Constructor
		public ActionButton()
		{
			SoundName = "";
			SetLayout(ActionButtonLayoutType.Standard);
		}
		#endregion

		#region Methods
		/// <summary>Changes only the look; whether the button reacts is Enable.</summary>
		public void SetLayout(ActionButtonLayoutType layout)
		{
			// The name starts with the layout (e.g. "Yellow"), which the pages read back.
			string name = layout + LayoutMaterialSuffix;
			DefaultMaterial = new Material(name);
			HoveredMaterial = new Material(name + "Hovered");
			PressedMaterial = new Material(name + "Pressed");
		}

		protected override void OnReleased(Point screenPosition)
		{
			if (SoundName.Length > 0)
			{
				Sound.Play(SoundName);
			}
			base.OnReleased(screenPosition);
		}
		#endregion
	}
}
