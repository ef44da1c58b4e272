using Delta.UserInterface.Controls;
using Delta.Utilities.Xml;

namespace SoulcraftArena.UI.Buttons
{
	/// <summary>
	/// Key of the on-screen keyboard: State 0 shows the capital, 1 the lower case and 2 the special
	/// character of the key (set in the layout). A function key (ContentValues) keeps the caption of
	/// its content. Down is raised every tick while the key is held.
	/// </summary>
	public class KeyboardButton : Button
	{
		#region Fields
		private int state;
		#endregion

		#region Events
		public event ControlEvent Down;
		#endregion

		#region Properties
		public bool ContentValues { get; set; }

		/// <summary>Caption per state: capital, lower case, special.</summary>
		public string[] Values { get; set; }

		public int State
		{
			get
			{
				return state;
			}
			set
			{
				state = value;
				if (!ContentValues && Values != null && value >= 0 && value < Values.Length)
				{
					ButtonLabel.Text = Values[value];
				}
			}
		}
		#endregion

		#region Methods
		protected override void Tick()
		{
			base.Tick();
			if (Down != null && Enable && IsPressed)
			{
				Down(this);
			}
		}

		protected override void RemoveOwnEventHandlers()
		{
			Down = null;
		}

		public override void LoadFromXml(XmlNode node, XmlInfo info)
		{
			base.LoadFromXml(node, info);
			string text = node.GetAttribute("ContentValues", false);
			ContentValues = text.Length > 0 && bool.Parse(text);
			Values = new[] { node.GetAttribute("CapsValue", false), node.GetAttribute("LowerValue", false),
				node.GetAttribute("SpecialValue", false) };
		}
		#endregion
	}
}
