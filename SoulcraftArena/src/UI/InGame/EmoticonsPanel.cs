/*
 * Lets the player pick one of twelve chat buttons, laid out as two rows of six, to send a quick
 * emote or open a text chat box, using either the mouse or a gamepad. AssignReferences must run
 * first, because it finds the child controls, the local player and the parent Hud that the other
 * methods use. A send goes straight to the Hud in single player, and otherwise is queued as an
 * EmoticonSentEvent on the team or global channel, following the player's PrivateTeamChat flag.
 * Each send starts a cooldown that UpdateDelay counts down; readyToSend enables or disables the
 * buttons as it changes.
 */
using System;
using SoulcraftArena.Engine;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.UI.Scenes;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.UserInterface.Materials;
using Delta.UserInterface.Scenes;
using Delta.Engine;
using Delta.ContentSystem;
using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Devices;
namespace SoulcraftArena.UI.InGame
{
	/// <summary>
	/// <para>Panel for sending emoticons and text chat messages</para>
	/// </summary>
	public class EmoticonsPanel : IngamePanel
	{
		#region Class specific

		/// <summary>
		/// Seconds of cooldown after a send before another emote or chat message can go out.
		/// </summary>
		private const float SendDelay = 3.0f;
		#endregion

		#region Members

		// Constans
		private const Int32 ChatTextIndex = 11;

		// Variables
        private SoulcraftArena.Entities.Units.Player.BasePlayer player = null;
		private Button[] chatButtons = null;
		private Button sendButton = null;

		private Label titleLabel = null;

		/// <summary>
		/// Highlighted control. Draw overlays selectionMaterial on it, and Tick and OnSendEmoticon
		/// read its index from its identifier.
		/// </summary>
		private BaseControl selectedButton = null;
		private Material selectionMaterial = null;

		/// <summary>
		/// Starts false with a zero countdown, so the first UpdateDelay call makes the panel ready.
		/// </summary>
		private bool ready = false;
		private float sendCountdown = 0.0f;

		private String titleString = null;
		#endregion

		#region Controls

		private Panel sendControlHint;

		private CheckBox teamChatCheckBox = null;
		private Label teamChatLabel = null;
		private Panel teamChatHint;
		#endregion

		#region Properties

		public Hud Hud { get; set; }

		public override Boolean Visible
		{
		get
		{
			return base.Visible;
		}
		set
		{
			// If panel just got opened
			if (Visible == false && value == true && this.player != null)
			{
				// Update text to reflect chat status
				UpdateTitle();

				teamChatCheckBox.IsChecked = player.PrivateTeamChat;
			}
				 
			base.Visible = value;

			// Disable chat box when user hits escape
			if (value == false && Program.OverrideScene is GameScene)
			{
				(Program.OverrideScene as GameScene).chatBox.Visible = false;
			}
		}
		}

		/// <summary>
		/// The setter calls SetButtonState only on a real change, so the buttons are enabled while
		/// ready and disabled during cooldown.
		/// </summary>
		private Boolean readyToSend
		{
			get
			{
				return this.ready;
			}
			set
			{
				if (value != ready)
				{
					this.SetButtonState(value);

				}
				ready = value;
			}
		}
		#endregion

		#region (De)Construction

		/// <summary>
		/// <para>Constructor</para>
		/// </summary>
		public EmoticonsPanel()
			: this(false)
		{
		}

		/// <summary>
		/// <para>Constructor</para>
		/// </summary>
		/// <param name="constructFromContent"><c>True</c> to construct from contentsystem</param>
		public EmoticonsPanel(Boolean constructFromContent)
			: base(constructFromContent)
		{
			contentName = "Chat";

			DefaultMaterial.Name = "TalkBox";

			selectionMaterial = new Material("IngameblockCharfaceSelection");

			HandleInput = true;
		}
		#endregion

		#region methods

		/// <summary>
		/// Calling RemoveAllEventHandlers before each += keeps repeated calls from attaching the
		/// same handler twice.
		/// </summary>
		public override void AssignReferences()
		{
			base.AssignReferences();

			player = MultiplayerSystem.Instance.OwnCharacter;

			sendButton = GetChild<Button>("SendButton");

			sendButton.RemoveAllEventHandlers();
			sendButton.Released += this.OnSendEmoticon;

			titleLabel = GetChild<Label>("HeadLabel");

			teamChatCheckBox = GetChild<CheckBox>("TeamchatCheckBox");

            if (teamChatCheckBox != null)
            {
                teamChatCheckBox.Changed = this.OnChangeCheck;
                teamChatCheckBox.IsChecked = MultiplayerSystem.Instance.OwnCharacter.PrivateTeamChat;
            }

            teamChatLabel = GetChild<Label>("TeamChatLabel");

            teamChatHint = GetChild<Panel>("TeamchatKey");
            if (teamChatHint != null)
            {
                teamChatHint.Visible = false;
            }


			// ChatButton1 to ChatButton12 map to indices 0 to 11, matching GetIndexFromChatButton.
			chatButtons = new Button[12];

			// Set up button events and store references
			for (int index = 0; index < 12; index++)
			{
				chatButtons[index] = GetChild<Button>("ChatButton" + (index+1));

				chatButtons[index].RemoveAllEventHandlers();

				// Mouse
				chatButtons[index].Pressed += this.OnCharButtonSelected;
				chatButtons[index].DoubleClicked += this.OnSendEmoticon;
			}

			// Find parent hud in order to send emotes
			BaseElement parent = this.Parent;

			// Walk up the parents until one has the identifier "InGameHud"; if none does, Hud
			// keeps its previous value.
			while (parent != null)
			{
				if (parent.Identifier.Equals("InGameHud"))
				{
					this.Hud = parent as Hud;
					break;
				}
				parent = parent.Parent;
			}

			sendControlHint = GetChild<Panel>("SendKey");
            sendControlHint.Visible = false;
		}

		protected override void Tick()
		{
			base.Tick();

			if (Visible == true && readyToSend == false)
			{
				// Shows the remaining seconds rounded up, e.g. sendCountdown 2.3 gives (int)2.3 +
				// 1 = 3, so the title reads "title 3s".
				titleLabel.Text = titleString + " " + ((int) sendCountdown + 1) + "s";
			}

			Int32 currentChatButton = GetIndexFromChatButton(selectedButton);

			// With nothing selected, pad navigation starts from the first button.
			if (currentChatButton == -1)
			{
				currentChatButton = 0;
			}

			// Up and down jump a full row of six, e.g. index 8 goes to 2. Left and right step by
			// one and can cross rows, e.g. index 5 plus left gives 6.
			if (InputHelper.Check(GameInputAction.MenuPadUp) && currentChatButton >= 6)
			{
				currentChatButton -= 6;
			}

			if (InputHelper.Check(GameInputAction.MenuPadDown) && currentChatButton < chatButtons.Length - 6)
			{
				currentChatButton += 6;
			}

			if (InputHelper.Check(GameInputAction.MenuPadLeft) && currentChatButton < chatButtons.Length - 1)
			{
				currentChatButton++;
			}

			if (InputHelper.Check(GameInputAction.MenuPadRight) && currentChatButton > 0)
			{
				currentChatButton--;
			}

			// Reassign only on a change, so a selection made by mouse is kept when no pad input
			// arrives.
			if (currentChatButton != GetIndexFromChatButton(selectedButton))
			{
				selectedButton = chatButtons[currentChatButton];
			}

			// On the chat-text slot, the keyboard opens only when ready, but the panel toggles
			// either way; any other slot goes through OnSendEmoticon.
			if (Input.ActiveDevice == DeviceType.GamePad && InputHelper.Check(GameInputAction.FirstSkill))
			{
				if (currentChatButton == EmoticonsPanel.ChatTextIndex)
				{
					if (readyToSend == true)
					{
						this.InitializeTextChat();
					}
					ToggleOpenClose();
				
				}
				else
				{
					this.OnSendEmoticon(null);
				}
			}

            // Releasing the left stick switches between team and global chat.
            if (Input.GamePad.GetState(GamePadButton.LeftStick) == InputState.Release)
            {
                OnChangeReleased(null);
            }

		}
		/// <summary>
		/// Turns the identifier's numeric suffix into a zero-based index, e.g. "ChatButton7" gives
		/// 6; a suffix that is not a number makes Int32.Parse throw.
		/// </summary>
		private Int32 GetIndexFromChatButton(BaseControl chatButton)
		{
			if (chatButton == null)
			{
				return -1;
			}
			return Int32.Parse(chatButton.Identifier.Replace("ChatButton", "")) - 1;
		}

		/// <summary>
		/// A mouse press only selects a button, except that selecting the chat slot while ready
		/// opens the keyboard at once.
		/// </summary>
		public virtual void OnCharButtonSelected(BaseControl sender)
		{
			selectedButton = sender;

			if (GetIndexFromChatButton(selectedButton) == EmoticonsPanel.ChatTextIndex
				&& readyToSend == true)
			{
				this.InitializeTextChat();
			}
		}
		/// <summary>
		/// Clears and shows the scene's chat box, then opens the keyboard on it with
		/// PostChatMessage as the handler for the entered text.
		/// </summary>
		private void InitializeTextChat()
		{
			GameScene gameScene = Program.OverrideScene as GameScene;

			gameScene.chatBox.Visible = true;
			gameScene.chatBox.Text = "";
			Program.RootScene.ShowKeyboard(gameScene.chatBox, PostChatMessage, false);
		}

		/// <summary>
		/// <para>Called if any chat button is clicked</para>
		/// </summary>
		/// <param name="sender">Sender</param>
		private void OnSendEmoticon(BaseControl sender)
		{

			if (selectedButton == null)
			{
				return;
			}

			Int32 chatButton = GetIndexFromChatButton(selectedButton);

			// Text chat is started from OnCharButtonSelected or Tick, so return here without
			// closing the panel.
			if (chatButton == EmoticonsPanel.ChatTextIndex)
			{
				// Talk button selected
				return;
			}

			// During cooldown nothing is sent, but the panel still toggles.
			if (readyToSend == true)
			{
				this.ShowEmotion(chatButton);

				// Turning ready off disables the buttons until UpdateDelay runs the countdown back
				// to zero.
				readyToSend = false;
				sendCountdown = SendDelay;
			}

			ToggleOpenClose();
		}
		private void ShowEmotion(Int32 index)
		{
			
				// Single player shows the emote directly on the Hud; otherwise an event carries
				// the index and the chosen channel.
				if (MultiplayerSystem.IsSingle == true)
				{
					this.Hud.ActivateTalk(index);
				}
				else
				{

					EmoticonSentEvent.ChatChannel channel = player.PrivateTeamChat ? EmoticonSentEvent.ChatChannel.Team : EmoticonSentEvent.ChatChannel.Global;
					MultiplayerSystem.Instance.EventManager.AddSendEvent(new EmoticonSentEvent(MultiplayerSystem.Instance.OwnCharacter, index, channel));
				}
		}

		/// <summary>
		/// Index 11 has no case here, so it falls to the fallback string, as do values outside 0 to
		/// 13. Cases 12 and 13 exist even though the panel's buttons only produce 0 to 11.
		/// </summary>
		public static String GetIndexMessage(Int32 index)
		{
			switch (index)
			{
				case 0:
					return Localization.Get("emoticon_hello");
				case 1:
					return Localization.Get("emoticon_good");
				case 2:
					return Localization.Get("emoticon_abomination");
				case 3:
					return Localization.Get("emoticon_lol");
				case 4:
					return Localization.Get("emoticon_attention");
				case 5:
					return Localization.Get("emoticon_ohno");
				case 6:
					return Localization.Get("emoticon_attack");
				case 7:
					return Localization.Get("emoticon_defend");
				case 8:
					return Localization.Get("emoticon_help");
				case 9:
					return Localization.Get("emoticon_follow");
				case 10:
					return Localization.Get("emoticon_ouch");
				//case 11 text chat
				case 12:
					return Localization.Get("emoticon_good_game");
				case 13:
					return Localization.Get("emoticon_goodbye");
			}
			return "Invalid Message";
		}
		
		/// <summary>
		/// Unlike GetIndexMessage, index 11 has a material here.
		/// </summary>
		public static String GetIndexMaterialName(Int32 index)
		{
			switch (index)
			{
				case 0:
					return "TalkEmotionHello";
				case 1:
					return "TalkEmotionGoodJob";
				case 2:
					return "TalkEmotionAbo";
				case 3:
					return "TalkEmotionLol";
				case 4:
					return "TalkEmotionWatchOut";
				case 5:
					return "TalkEmotionSorry";
				case 6:
					return "TalkEmotionAttack";
				case 7:
					return "TalkEmotionDefend";
				case 8:
					return "TalkEmotionHelpMe";
				case 9:
					return "TalkEmotionFollowMe";
				case 10:
					return "TalkEmotionOuch";
				case 11: // text chat
					return "TalkEmotionAbc";
				case 12:
					return "TalkEmotionGoodGame";
				case 13:
					return "TalkEmotionGoodbye";
			}

			return "Invalid Index";
		}
		/// <summary>
		/// Returns an empty string for every index.
		/// </summary>
		public static String GetIndexPlayerEffect(Int32 emoteIndex)
		{
			switch (emoteIndex)
			{
				case 0:
					return "";
				case 1:
					return "";
				case 2:
					return "";
				case 3:
					return "";
				case 4:
					return "";
				case 5:
					return "";
				case 6:
					return "";
				case 7:
					return "";
				case 8:
					return "";
				case 9:
					return "";
				case 10:
					return "";
				case 11: // text chat
					return "";
			}
			return "";
		}
		private void PostChatMessage()
		{
			GameScene gameScene = Program.OverrideScene as GameScene;

			// Check if chatStirng is empty
			if (gameScene.chatBox.Text.Length <= 0)
			{
				return;
			}

			if (readyToSend == true)
			{
				gameScene.chatBox.Visible = false;

				if (MultiplayerSystem.IsSingle == true)
				{
                    this.Hud.ActivateTalk(ChatTextIndex, MultiplayerSystem.Instance.OwnCharacter, gameScene.chatBox.Text, false);
				}
				else
				{
					EmoticonSentEvent.ChatChannel channel = player.PrivateTeamChat ? EmoticonSentEvent.ChatChannel.Team : EmoticonSentEvent.ChatChannel.Global;
					MultiplayerSystem.Instance.EventManager.AddSendEvent(new EmoticonSentEvent(MultiplayerSystem.Instance.OwnCharacter, ChatTextIndex, channel, gameScene.chatBox.Text));
				}
			}

			// Runs whether or not the message went out, so a submit during cooldown restarts the
			// full delay.
			readyToSend = false;
			sendCountdown = SendDelay;
			 
			// The guard keeps the toggle from acting on a panel that is already hidden.
			if (Visible == true)
			{
				ToggleOpenClose();
			}
		}

		public override void Draw()
		{
			if (Visible == false)
			{
				return;
			}

			base.Draw();

			// Drawn after base.Draw so the highlight sits on top of the buttons.
			if (selectedButton != null)
			{
				selectionMaterial.Draw(selectedButton.DrawArea, selectedButton.ClipArea);
			}
		}

		private void SetButtonState(Boolean active)
		{
			for (int index = 0; index < chatButtons.Length; index++)
			{
				chatButtons[index].Enable = active;
			}
		}

		/// <summary>
		/// Leaves readyToSend unchanged; the next UpdateDelay call sees a countdown at or below
		/// zero and makes the panel ready.
		/// </summary>
		public void ResetCountdown()
		{
			sendCountdown = 0;
			UpdateTitle();
		}

		/// <summary>
		/// Subtracts Time.TickDelta once per call while not ready, e.g. 3.0 with a tick of 0.5
		/// reaches zero on the sixth call. The value is then clamped to zero and the countdown
		/// suffix is dropped from the title.
		/// </summary>
		public void UpdateDelay()
		{
			if (readyToSend == true)
			{
				return;
			}

			sendCountdown -= Time.TickDelta;

			if (sendCountdown > 0.0f)
			{
				return;
			}

			sendCountdown = 0.0f;
			readyToSend = true;

			if (Visible == true)
			{
				titleLabel.Text = titleString;
			}
		}

		protected override void UpdateControl()
		{
			base.UpdateControl();

			// Key hints show only for a full gamepad, not for a micro gamepad.
			var showHints = Input.ActiveDevice == DeviceType.GamePad && !Input.GamePad.IsMicroGamePad;
			sendControlHint.Visible = showHints;

			if (teamChatHint != null)
			{

				teamChatHint.Visible = showHints;
			}

		}
		/// <summary>
		/// Reads IsChecked rather than the value argument and copies it to the player's team chat
		/// flag.
		/// </summary>
		private void OnChangeCheck(BaseControl sender, Boolean value)
		{

			if (player == null || teamChatCheckBox == null)
			{
				return;
			}

            player.PrivateTeamChat = teamChatCheckBox.IsChecked;

			// Update text to reflect chat status
			this.UpdateTitle();
		}

		/// <summary>
		/// Flips the checkbox directly, so the player flag and title are updated here as well.
		/// </summary>
		private void OnChangeReleased(BaseControl sender)
        {
            teamChatCheckBox.IsChecked = !teamChatCheckBox.IsChecked;

            player.PrivateTeamChat = teamChatCheckBox.IsChecked;

            // Update text to reflect chat status
            this.UpdateTitle();
		}

		/// <summary>
		/// Tick appends the countdown to the string stored here.
		/// </summary>
		private void UpdateTitle()
		{
			this.titleString = MultiplayerSystem.Instance.OwnCharacter.PrivateTeamChat ? Localization.Get("chat_team") : Localization.Get("chat_global");
			titleLabel.Text = titleString;
		}

		#endregion
	}
}
