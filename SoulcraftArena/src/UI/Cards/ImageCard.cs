/*
 * Shows a single material on its InnerPanel child and exposes that material's name as ImageName.
 */
using Delta.UserInterface.Controls;
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Cards
{
	[UICache]
	public class ImageCard : Panel
	{
		private Panel innerPanel;

		/// <summary>
		/// Before AssignReferences finds InnerPanel, reading gives "" and writing is dropped.
		/// </summary>
		public string ImageName 
		{ 
			get 
			{
				if (innerPanel == null)
				{
					return "";
				}

				return innerPanel.DefaultMaterial.Name;
			}
			set 
			{
				if (innerPanel != null)
				{
					innerPanel.DefaultMaterial.Name = value;
				}
			}
		}

		public ImageCard()
		  : this(false)
		{
		}

		public ImageCard(bool constructFromContent)
		  : base(constructFromContent)
		{
			contentName = "TileListCard";
		}

		public override void AssignReferences()
		{
			base.AssignReferences();

			innerPanel = GetChild<Panel>("InnerPanel", true);
		}
	}
}
