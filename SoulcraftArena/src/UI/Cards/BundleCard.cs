using Delta.Graphics;
using Delta.Scene;
using Delta.UserInterface;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Helpers.Preloading;
using Delta.Utilities.Helpers;
using Delta;

namespace SoulcraftArena.UI.Cards
{
	/// <summary>
	/// Card which represents the supporter bundle.
	/// </summary>
	[UICache]
	public class BundleCard : Panel
	{
		#region UI References
		private Label priceLabel;
		private Label descriptionLabel;
		#endregion

		/// <summary>
		/// Gets or sets the price text.
		/// </summary>
		/// <value>The price text.</value>
		public string Price
		{
			get
			{
				// Before AssignReferences runs, the getter returns an empty string and the setter
				// drops the value.
				if (priceLabel != null) {
					return priceLabel.Text;
				}

				return "";
			}
			set
			{
				if (priceLabel != null) {
					priceLabel.Text = value;
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BundleCard" /> class.
		/// </summary>
		public BundleCard() : this(false)
		{
			// Nothing to do.
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BundleCard" /> class.
		/// </summary>
		/// <param name="constructFromContent">If set to<c>true</c> [construct from content].</param>
		public BundleCard(bool constructFromContent) : base(constructFromContent)
		{
			contentName = "SupporterBundleCard";
		}

		/// <summary>
		/// Assigns references.
		/// </summary>
		public override void AssignReferences()
		{
			base.AssignReferences();

			priceLabel = GetChild<Label>("PriceLabel", true);
			descriptionLabel = GetChild<Label>("SupporterBundleDescLabel", true);
		}
        /// <summary>
        /// Must run after AssignReferences, because descriptionLabel is used without a null check.
        /// It also needs Program.RootScene.UserInfo to be set.
        /// </summary>
        public void SetStatus()
        {
            // Early supporters see the description for a bundle they already own, and everyone
            // else sees the purchase description.
            if(Program.RootScene.UserInfo.IsEarlySupporter)
            {
                descriptionLabel.Text = Localization.Get("supporter_bundle_owned_desc");
            }
            else
            {
                descriptionLabel.Text = Localization.Get("supporter_bundle_desc");

            }
        }

	}
}
