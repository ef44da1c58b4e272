/*
 * Settings tab card with a large picture, top and bottom texts and a sale badge with a number. Its
 * properties are write-only and forward straight to the child controls found in AssignReferences.
 * Because of the null checks, values set before AssignReferences runs are silently dropped and not
 * applied later.
 */
using Delta.UserInterface.Base; // BaseElement
using Delta.UserInterface.Controls; // Panel, Label
using Delta.UserInterface.I18n; // Localization
using Delta.Utilities.Helpers.Preloading; // UICacheAttribute


namespace SoulcraftArena.UI.Cards
{
	[UICache]
    public class SettingDetailCard : Panel
	{
		public string BigPictureMaterialName
		{
			set
			{
				if (bigPicturePanel != null)
				{
					bigPicturePanel.DefaultMaterial.Name = value;
				}
			}
		}

		public string TopText
		{
			set
			{
				if (topLabel != null)
				{
					topLabel.Text = value;
				}
			}
		}

		public string BottomText
		{
			set
			{
				if (bottomLabel != null)
				{
					bottomLabel.Text = value;
				}
			}
		}

		public string SaleNumberText
		{
			set
			{
				if (saleNumberLabel != null)
				{
					saleNumberLabel.Text = value;
				}
			}
		}

		/// <summary>
		/// Only shows or hides the badge panel. The number text set through SaleNumberText is left
		/// as it is.
		/// </summary>
		public bool SaleVisible
		{
			set
			{
				if (salePanel != null)
				{
					salePanel.Visible = value;
				}
			}
		}

		public SettingDetailCard() : this(false) { }

		public SettingDetailCard(bool constructFromContent)
			: base(constructFromContent)
		{
			// Names the layout whose children AssignReferences looks up.
			contentName = "SettingsTabCard";
		}


		public override void AssignReferences()
		{
			base.AssignReferences();
			bigPicturePanel = GetChild<Panel>("BigPicture", true);
			topLabel = GetChild<Label>("TopLabel", true);
			bottomLabel = GetChild<Label>("BottomLabel", true);
			salePanel = GetChild<Panel>("SalePanel", true);
			saleNumberLabel = GetChild<Label>("SaleNumber", true);
		}

		private Panel bigPicturePanel;

		private Label topLabel;

		private Label bottomLabel;

		private Panel salePanel;

		private Label saleNumberLabel;
	}
}
