/*
 * Turns a login-card layout into a friend-search panel. AssignReferences fetches the layout's
 * children and hides all but the description label and the email text box, which becomes the
 * friend-name input. InitializeCustomElements clears that input, hooks its release event and sets
 * SearchState to Default. Tapping the input clears it and opens the on-screen keyboard, whose
 * callback passes the typed name to the active FriendPage's search. Each assignment to SearchState
 * reruns UpdateSearchState, which swaps the description label's localized text.
 */
using SoulcraftArena.UI.Scenes.Pages.MainPages;
using SoulcraftArena.Social.Friends;
using Delta.UserInterface;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Helpers.Preloading;
using Delta.Engine;
using SoulcraftArena.UI.Scenes.Popups.Menu;

namespace SoulcraftArena.UI.Cards
{
	[UICache]
	public class AddFriendCard : Panel
	{
		/// <summary>
		/// The state of the current searching process.
		/// </summary>
		public FriendSearchState SearchState
		{
			get
			{
				return searchState;
			}
			set
			{
				searchState = value;
				// The field is stored first because UpdateSearchState reads the value back through
				// the property.
				UpdateSearchState();
			}
		}
		private FriendSearchState searchState;

		#region UI References
		// Text elements
		private Label descriptionLabel;
		private Label emailLabel;
		/// <summary>
		/// The textbox for the search entries.
		/// </summary>
		public TextBox FriendNameTextBox
		{
			get
			{
				return friendNameTextBox;
			}
		}
		/// <summary>
		/// Holds the layout's "EmailTextBox" child, which serves as the name input.
		/// </summary>
		private TextBox friendNameTextBox;
		private Label passwordLabel;
		private TextBox passwordTextBox;
		private Label repeatPasswordLabel;
		private TextBox repeatPasswordTextBox;
		private Label nicknameLabel;
		private TextBox nicknameTextBox;
		private CheckBox termsCheckBox;
		private Label acceptLabel;
		private CheckBox showPasswordCheckBox;
		private Label showPasswordLabel;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="AddFriendCard" /> class.
		/// </summary>
		public AddFriendCard() : this(false)
		{
			// Nothing to do.
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AddFriendCard" /> class.
		/// </summary>
		/// <param name="constructFromContent">If set to<c>true</c> the card will be constructed from content.</param>
		public AddFriendCard(bool constructFromContent) : base(constructFromContent)
		{
			// The layout's sign-up controls are hidden in AssignReferences, so only the
			// description label and one text box remain visible.
			contentName = "WelvoFenLoginCard";
		}

		/// <summary>
		/// Links UI references.
		/// </summary>
		public override void AssignReferences()
		{
			base.AssignReferences();

			// Left visible; it is the only text UpdateSearchState changes, so if it is missing,
			// state changes show nothing.
			descriptionLabel = GetChild<Label>("DescriptionLabel", true);

			emailLabel = GetChild<Label>("EmailLabel", true);
			// Each lookup is null-checked, so a layout lacking a child just skips hiding it.
			if (emailLabel != null)
			{
				emailLabel.Visible = false;
			}
			// Not hidden, unlike the other controls here, because it takes the friend name.
			friendNameTextBox = GetChild<TextBox>("EmailTextBox", true);

			passwordLabel = GetChild<Label>("PasswordLabel", true);
			if (passwordLabel != null)
			{
				passwordLabel.Visible = false;
			}
			passwordTextBox = GetChild<TextBox>("PasswordTextBox", true);
			if (passwordTextBox != null)
			{
				passwordTextBox.Visible = false;
			}

			repeatPasswordLabel = GetChild<Label>("RepeatPasswordLabel", true);
			if (repeatPasswordLabel != null)
			{
				repeatPasswordLabel.Visible = false;
			}
			repeatPasswordTextBox = GetChild<TextBox>("RepeatPasswordTextBox1", true);
			if (repeatPasswordTextBox != null)
			{
				repeatPasswordTextBox.Visible = false;
			}

			nicknameLabel = GetChild<Label>("NicknameLabel", true);
			if (nicknameLabel != null)
			{
				nicknameLabel.Visible = false;
			}
			nicknameTextBox = GetChild<TextBox>("NicknameTextBox", true);
			if (nicknameTextBox != null)
			{
				nicknameTextBox.Visible = false;
			}

			termsCheckBox = GetChild<CheckBox>("TermsCheckBox", true);
			if (termsCheckBox != null)
			{
				termsCheckBox.Visible = false;
			}
			acceptLabel = GetChild<Label>("AcceptLabel", true);
			if (acceptLabel != null)
			{
				acceptLabel.Visible = false;
			}

			showPasswordCheckBox = GetChild<CheckBox>("ShowPasswordCheckBox", true);
			if (showPasswordCheckBox != null)
			{
				showPasswordCheckBox.Visible = false;
			}
			showPasswordLabel = GetChild<Label>("ShowPasswordLabel", true);
			if (showPasswordLabel != null)
			{
				showPasswordLabel.Visible = false;
			}
		}

		/// <summary>
		/// Initializes dynamic generated references.
		/// </summary>
		public override void InitializeCustomElements()
		{
			base.InitializeCustomElements();

			if (friendNameTextBox != null)
			{
				// Starts blank so no earlier name is shown.
				friendNameTextBox.Text = "";
				friendNameTextBox.Released += OnTextBoxReleased;
			}

			// Assigning through the property runs UpdateSearchState, which sets the default
			// description and clears the box again.
			SearchState = FriendSearchState.Default;
		}

		/// <summary>
		/// Event handler for textbox prompts.
		/// </summary>
		/// <param name="sender">The instance containing the event data.</param>
		private void OnTextBoxReleased(BaseControl sender)
		{
			if (sender == friendNameTextBox)
			{
				// Emptied before the keyboard opens, so each search starts from a blank entry.
				friendNameTextBox.Text = "";
                // The delegate runs when the keyboard finishes and reads the text at that moment,
                // not at release.
                Program.RootScene.ShowKeyboard(friendNameTextBox, delegate
                {
                    // If any other page is active, the cast gives null and the entered name is
                    // dropped without a search.
                    FriendPage page = Program.RootScene.GetActivePage() as FriendPage;
                    if (page != null)
                    {
                        page.StartSearchFriendByName(friendNameTextBox.Text);
                    }
                });
			}
		}

		/// <summary>
		/// Updates the design of the card according to the <see cref="FriendSearchState" />.
		/// </summary>
		private void UpdateSearchState()
		{
			// Without a description label no case runs, so Default's clearing of the text box is
			// skipped too.
			if (descriptionLabel != null)
			{
				switch (SearchState)
				{
					case FriendSearchState.Default:
						{
							descriptionLabel.Text = Localization.Get("button_friend_add");
							// Returning to Default also wipes the previous search term.
							friendNameTextBox.Text = "";
							break;
						}

					case FriendSearchState.Searching:
						{
							descriptionLabel.Text = Localization.Get("friends_searching");
							break;
						}

					// Success and Failure change only the label and leave the searched name in the
					// box.
					case FriendSearchState.Success:
						{
							descriptionLabel.Text = Localization.Get("friends_player_found");
							break;
						}

					case FriendSearchState.Failure:
						{
							descriptionLabel.Text = Localization.Get("friends_not_found");
							break;
						}
				}
			}
		}
	}
}
