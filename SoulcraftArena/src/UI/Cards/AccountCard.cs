/*
 * Shows the signed-in account's email, display name, supporter badge, vote and win counts and
 * level in a card built from the "AccountCard" content. AssignReferences looks up the child labels
 * and panels. Each time the card is made visible, the Visible setter calls UpdateAccountInfo,
 * which reads the current user info from the root scene and writes it into those children.
 * Children that were not found stay null and are skipped, so a layout that lacks some of them
 * still fills the rest.
 */
namespace SoulcraftArena.UI.Cards
{
	using SoulcraftArena.Authentication;
	using Delta.UserInterface.Controls;
	using Delta.UserInterface.Controls.Scrolling;
	using SoulcraftArena.UI.Tiles;
	using Delta.Utilities.Datatypes;
	using SoulcraftArena.Equipment;
	using Delta.Utilities.Helpers;
	using SoulcraftArena.UI.Scenes;
	using Delta.Engine;
	using SoulcraftArena.Helpers;
	using Delta.Utilities.Helpers.Preloading;

	[UICache]
	public class AccountCard : Panel
	{
		private bool supporterIconVisible;
		private Label accountEmailLabel;
		private Label accountNameLabel;
		private Panel supporterLogoPanel;
		private Label topLabel;
		private Label voteInfoLabel;
		private Label voteValueLabel;
        private Label accountLevelLabel;

		#region Public Properties

		/// <summary>
		/// The card refreshes on each show, not only once, so it picks up user info that changed
		/// while it was hidden; hiding it does no extra work.
		/// </summary>
		public override bool Visible { get { return base.Visible; } set { base.Visible = value; if (value) this.UpdateAccountInfo(); } }
		public bool SupporterIconVisible {
			get { return this.supporterIconVisible; }
			// This setter can run before AssignReferences: it stores the flag and the null checks
			// skip the missing children, and AssignReferences later applies the hidden state to
			// them. When true, the top label takes the color (1, 0.7, 0); otherwise it is white.
			set {
				this.supporterIconVisible = value;

				if (this.supporterLogoPanel != null)
					this.supporterLogoPanel.Visible = value;

				if (this.topLabel != null)
					this.topLabel.FontColor = value ? new Color(1f, 0.7f, 0f) : Color.White;
			}
		}

		#endregion

		public AccountCard() : this(false) {
        }

	    public AccountCard(bool constructFromContent) : base(constructFromContent) {
			this.contentName = "AccountCard";
		}

	    public override void AssignReferences() {
			base.AssignReferences();

            this.accountEmailLabel = this.GetChild<Label>("EmailLabel", true);
			this.accountNameLabel = this.GetChild<Label>("NichnameLabel", true);
            this.supporterLogoPanel = this.GetChild<Panel>("SupporterLogo", true);
            this.topLabel = this.GetChild<Label>("TopLabel", true);
            this.voteInfoLabel = this.GetChild<Label>("VoteInfo", true);
            this.voteValueLabel = this.GetChild<Label>("VoteLabel", true);
            this.accountLevelLabel = this.GetChild<Label>("LevelLabel", true);
            this.SupporterIconVisible = false;
        }

		private void UpdateAccountInfo() {
			var scene = Program.RootScene as RootScene;

			if (this.accountEmailLabel != null)
				this.accountEmailLabel.Text = Authenticator.Instance.Username;

			// The email comes from the authenticator and is written before this check, so it shows
			// even when the scene has no user info yet; every other field then keeps its previous
			// text.
			if (scene.UserInfo == null)
				return;
            
		    this.SupporterIconVisible = scene.UserInfo.IsEarlySupporter;

			if (this.accountNameLabel != null)
				this.accountNameLabel.Text = scene.UserInfo.DisplayName;

		    if (this.voteInfoLabel != null)
		        this.voteInfoLabel.Text = "Vote Authority: " + scene.UserInfo.FinalVotes;

		    if (this.voteValueLabel != null)
		        this.voteValueLabel.Text = "Wins: " + scene.UserInfo.Wins;
            
			if (this.accountLevelLabel != null)
				UIHelper.SetupLevelCircle(scene.UserInfo.AccountLevel, scene.UserInfo.AccountXP, ref this.accountLevelLabel);

		}

		
	}
}
