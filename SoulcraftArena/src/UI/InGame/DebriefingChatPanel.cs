/*
 * Runs the post-match debriefing screen: players trade emotes, then the screen offers an XP boost
 * paid for with account gold. ChatPanel is one message row, holding a label, two icon panels and
 * the player who owns the row, and it fades with Transparency as it draws. DebriefingChatPanel
 * builds five ChatPanels per team and reuses them in a ring as messages arrive, moving each reused
 * row to the end of its team's StackPanel. The local player picks one of six emotes by click or
 * gamepad and can send it once, as a network event. After that the emote frame hides and the boost
 * frame appears, and AddBoostFromPlayer recolours the rows of players who boosted.
 */
using Delta.UserInterface.Materials;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Base;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using Delta.UserInterface.LayoutProperties;
using Delta.Utilities.Datatypes;
using Delta.UserInterface.I18n;
using SoulcraftArena.Helpers;
using Delta.InputSystem;
using SoulcraftArena.Engine;
using Delta.InputSystem.Buttons;
using SoulcraftArena.UI;
using SoulcraftArena.UI.Buttons;
using Delta.InputSystem.Devices;

namespace SoulcraftArena.UI.InGame
{
	public class ChatPanel : IngamePanel
	{
		/// <summary>
		/// Set by AddMessageFromPlayer and compared by reference in AddBoostFromPlayer to find the
		/// rows to recolour. Reset and AssignReferences clear it to null.
		/// </summary>
		public BasePlayer Player;

		public string ChatText 
		{
			get { return chatLabel.Text; }
			set { chatLabel.Text = value; }
		}

		public Color ChatColor
		{
			get { return chatLabel.FontColor; }
			set { chatLabel.FontColor = value; }
		}

		public string LeftIcon
		{
			get { return leftPanel.DefaultMaterial.Name; }
			// Setting an icon renames the panel's existing DefaultMaterial instead of assigning a
			// new material.
			set { leftPanel.DefaultMaterial.Name = value; }
		}

		public string RightIcon
		{
			get { return rightPanel.DefaultMaterial.Name; }
			set { rightPanel.DefaultMaterial.Name = value; }
		}

		private Panel leftPanel;
		private Panel rightPanel;
		private Label chatLabel;

		public ChatPanel(): this(false) {}

		public ChatPanel(bool constructFromContent): base (constructFromContent)
		{
			contentName = "ChatPanel";
		}

		public override void AssignReferences()
		{
			base.AssignReferences();
			// The width 0.4394531 is the same width AssignReferences in DebriefingChatPanel gives
			// BlueTeamPanel and RedTeamPanel, so a row fills its team column.
			this.Size = new Size(0.4394531f, 0.08565625f);
			this.Margin = new Delta.UserInterface.LayoutProperties.Margin(0.0f, 0.0f, 0.0f, 0.0f);

			leftPanel = GetChild<Panel>("LeftPanel", true);
			rightPanel = GetChild<Panel>("RightPanel", true);
			chatLabel = GetChild<Label>("ChatLabel", true);
			chatLabel.Text = "";
			this.Player = null;
		}

		public override void Draw()
		{
			// Each colour keeps its RGB and only its alpha changes, to 1 - Transparency. For
			// example, Transparency 0.25 gives alpha 0.75 on the background, both icons and the
			// text, so the whole row fades together. The null check skips the children until
			// AssignReferences has looked them up.
			DefaultMaterial.BlendColor = new Color(DefaultMaterial.BlendColor, 1.0f - Transparency);
			if (leftPanel != null)
			{
				leftPanel.DefaultMaterial.BlendColor = new Color(leftPanel.DefaultMaterial.BlendColor, 1.0f - Transparency);
				rightPanel.DefaultMaterial.BlendColor = new Color(rightPanel.DefaultMaterial.BlendColor, 1.0f - Transparency);
				chatLabel.FontColor = new Color(chatLabel.FontColor, 1.0f - Transparency);
			}

			base.Draw();
		}
	}

/// <summary>
/// Shows the end of match chat with emotes and the XP boost offer
/// </summary>
	public class DebriefingChatPanel : IngamePanel
	{
		/// <summary>
		/// Maps an emote button's position to the emoticon index sent over the network.
		/// ChatButton(i+1) sends emoteIndices[i], so the third button sends 3.
		/// </summary>
		readonly int[] emoteIndices = new int[6] {12, 1, 3, 5, 10, 13 };
		const int MaxPlayers = 5;                                       // maximum players per team

		private int currentIndex;
		/// <summary>
		/// The setter ignores out-of-range values, so gamepad stepping stops at the ends: from 5,
		/// ++ stays at 5, and from 0, -- stays at 0. It also ignores every set made before
		/// emoteButtons exists.
		/// </summary>
		private int ControllerEmoteSelectionIndex 
		{
			get { return currentIndex; }
			set { 
				if (emoteButtons != null && value >= 0 && value <= emoteButtons.Length - 1)
				{
					currentIndex = value;
				}
				}
		}
		
		private Material selectionMaterial;
		private ChatPanel[] messagePanelsBlue;
		private ChatPanel[] messagePanelsRed;		
		private Panel emoteSelectionOuterFrame;
		private Button sendButton;
		private Panel sendButtonControllerHint;
		private Button[] emoteButtons;
		private Panel[] winnerPanels;
		private StackPanel[] messageLists;
		private int nextMessageIndexBlue;
		private int nextMessageIndexRed;
		/// <summary>
		/// Limits the local player to one emote per debriefing and switches the screen from the
		/// emote frame to the boost frame.
		/// </summary>
		private bool hasSentMessage;

		private Panel boostSelectionOuterFrame;
		private Label boostDescriptionLabel;
		private ActionButton boostButton;
		private Panel boostButtonControllerHint;
		/// <summary>
		/// The latest boost count received through AddBoostFromPlayer, used as an index into
		/// XPBoostTable.
		/// </summary>
		private int boostCount;
		private bool hasBoosted;

		private Label goldLabel;

		public DebriefingChatPanel() : this(false){}
		/// <summary>
		/// Constructor
		/// </summary>
		public DebriefingChatPanel(bool constructFromContent) : base(constructFromContent)
		{
			contentName = "EndgameChat";
			selectionMaterial = new Material("IngameblockCharfaceSelection");
			messagePanelsBlue = new ChatPanel[5];
			for (int i = 0; i < 5; ++i)
			{
				messagePanelsBlue[i] = new ChatPanel(true);
			}
			messagePanelsRed = new ChatPanel[5];
			for (int i = 0; i < 5; ++i)
			{
				messagePanelsRed[i] = new ChatPanel(true);
			}
		}

		public override void AssignReferences()
		{
			base.AssignReferences();

			emoteSelectionOuterFrame = GetChild<Panel>("ChatPanel");
			sendButton = emoteSelectionOuterFrame.GetChild<Button>("SendButton", true);
			// Clearing handlers before adding them means repeated AssignReferences calls don't
			// stack handlers that would fire several times per press.
			sendButton.RemoveAllEventHandlers();
			sendButton.Released += OnEmoteSend;
			sendButton.Active = true;
			sendButtonControllerHint = emoteSelectionOuterFrame.GetChild<Panel>("SendKey", true);

			emoteButtons = new Button[6];
			for (int i = 0; i < 6; ++i)
			{
				emoteButtons[i] = emoteSelectionOuterFrame.GetChild<Button>("ChatButton" + (i+1), true);
				emoteButtons[i].RemoveAllEventHandlers();
				// One release both selects this emote and sends it. OnEmoteSend selects it again,
				// so a single click sends the clicked emote directly.
				emoteButtons[i].Released += OnEmoteSelect;
				emoteButtons[i].Released += OnEmoteSend;
			}

			BaseElement bluePanel = this.GetChild<Panel>("BlueTeamPanel");
			bluePanel.Margin = new Margin(0f, 0.025f ,0.244f, 0.0f);
			bluePanel.Size = new Size(0.4394531f, 0.6075781f);
			BaseElement redPanel = this.GetChild<Panel>("RedTeamPanel");
			redPanel.Margin =  new Margin(0.244f, 0.025f, 0.0f, 0.0f);
			redPanel.Size = new Size(0.4394531f, 0.6075781f);
			winnerPanels = new Panel[2];
			winnerPanels[0] = GetChild<Panel>("BlueTeamWinPanel", true);
			winnerPanels[1] = GetChild<Panel>("RedTeamWinPanel", true);
			
			messageLists = new StackPanel[2];
			messageLists[0] = GetChild<StackPanel>("BlueTeamStackPanel", true);
			messageLists[0].Margin = new Margin(0,0,0,0);
			messageLists[0].Size = new Size(messageLists[0].Size.Width, 0.5f);
			messageLists[0].ChildMargin = messageLists[0].ChildMargin/1.5f;
			messageLists[1] = GetChild<StackPanel>("RedTeamStackPanel", true);
			messageLists[1].Margin = new Margin(0,0,0,0);
			// The red list copies the blue list's width, so both lists are equally wide. Both get
			// height 0.5 and child spacing cut to two thirds.
			messageLists[1].Size = new Size(messageLists[0].Size.Width, 0.5f);
			messageLists[1].ChildMargin = messageLists[1].ChildMargin/1.5f;

			boostSelectionOuterFrame = GetChild<Panel>("BoosterPanel", true);
			boostDescriptionLabel = GetChild<Label>("DescriptionLabel", true);
			boostButton = boostSelectionOuterFrame.GetChild<ActionButton>("GoldBuyButton", true);
			boostButton.RemoveAllEventHandlers();
			boostButton.Released += OnBoostSend;
			// Computed here and again on every Tick, because the account gold can change while the
			// panel is shown.
			boostButton.Enable = (Multiplayer.MultiplayerSystem.Instance.OwnCharacter.AccountGold >= (Program.RootScene).Level.GameMode.XpBoostGold);
			boostButtonControllerHint = boostSelectionOuterFrame.GetChild<Panel>("BuyKey", true);

			goldLabel = GetChild<Label>("GoldLabel0", true);
		}

		/// <summary>
		/// After the first send this does nothing. Otherwise it queues the emote on the Debriefing
		/// channel and swaps the emote frame for the boost frame, with the price and description
		/// filled in. It doesn't add a chat row itself.
		/// </summary>
		private void SendMessage()
		{
			if (!hasSentMessage)
			{			
				Multiplayer.MultiplayerSystem.Instance.EventManager.AddSendEvent(new Multiplayer.Events.EmoticonSentEvent(Multiplayer.MultiplayerSystem.Instance.OwnCharacter, emoteIndices[ControllerEmoteSelectionIndex], Multiplayer.Events.EmoticonSentEvent.ChatChannel.Debriefing));
				hasSentMessage = true;
				emoteSelectionOuterFrame.Visible = false;
				boostSelectionOuterFrame.Visible = true;
				boostButton.ButtonLabel.Text = Localization.Get("button_buy_num", (Program.RootScene).Level.GameMode.XpBoostGold.ToString());
				boostDescriptionLabel.Text = GetXPBoostDescription();
			}
		}

		private string GetXPBoostDescription()
		{
			// Previews the next boost level. With boostCount 0 and a four-entry table, the index
			// is 1; once boostCount reaches the last index, 3, it stays at 3 so the lookup stays
			// in range.
			int tableIndex = boostCount < (Program.RootScene).Level.GameMode.XPBoostTable.Length - 1 ? boostCount + 1 : boostCount;
			// The wording changes once the local player has boosted.
			if (hasBoosted)
			{
				return Localization.Get("menu_ingame_boost_again", (Program.RootScene).Level.GameMode.XPBoostTable[tableIndex].ToString());
			}
			else
			{
				return Localization.Get("menu_ingame_boost_info", (Program.RootScene).Level.GameMode.XPBoostTable[tableIndex].ToString());
			}
		}

		/// <summary>
		/// Nothing here limits repeat boosts. The gamepad path in Tick only requires the button to
		/// be visible and enabled.
		/// </summary>
		private void SendXpBoost()
		{
			Multiplayer.MultiplayerSystem.Instance.EventManager.AddSendEvent(new Multiplayer.Events.XpBoostEvent(Multiplayer.MultiplayerSystem.Instance.OwnCharacter));		
			hasBoosted = true;	
		}

		/// <summary>
		/// Only ever shows a panel. Any other team leaves both panels hidden, and Reset hides them
		/// again.
		/// </summary>
		public void SetWinnerTeam(UnitTeam team)
		{
			if (team == UnitTeam.Team0)
			{
				winnerPanels[0].Visible = true;
			}
			else if (team == UnitTeam.Team1)
			{
				winnerPanels[1].Visible = true;
			}
		}

		protected override void Tick()
		{
			base.Tick();	
			boostButton.Enable = (Multiplayer.MultiplayerSystem.Instance.OwnCharacter.AccountGold >= (Program.RootScene).Level.GameMode.XpBoostGold);	
			UpdatePlayerGold();
	
			if (Visible) 
			{
				if (Input.ActiveDevice == Delta.InputSystem.Devices.DeviceType.GamePad)
				{
					// The boost check comes before the send check. On the frame where A sends the
					// emote, hasSentMessage is still false, so that one press can't also buy a
					// boost.
					if (hasSentMessage && boostButton.Visible && boostButton.Enable && Input.GamePad.GetState(GamePadButton.ButtonA) == Delta.InputSystem.InputState.Pressed)
					{
						SendXpBoost();							
					}

					if (sendButton.Visible && sendButton.Enable && Input.GamePad.GetState(GamePadButton.ButtonA) == Delta.InputSystem.InputState.Pressed)
					{
						SendMessage();
					}
					// Both steps go through the bounded setter, so pressing past either end has no
					// effect.
					if (InputHelper.Check(GameInputAction.MenuPadLeft)) 
					{
						ControllerEmoteSelectionIndex++;
					}
					if (InputHelper.Check(GameInputAction.MenuPadRight)) 
					{
						ControllerEmoteSelectionIndex--;
					}
				}
			}
		}

		public override void Draw()
		{
			base.Draw();
			// Drawn after base.Draw so the highlight sits on top of the selected emote button. It
			// shows only until an emote is sent.
			if (Visible && selectionMaterial != null && emoteButtons != null && !hasSentMessage && emoteButtons[ControllerEmoteSelectionIndex].Visible)
			{
				selectionMaterial.Draw(emoteButtons[ControllerEmoteSelectionIndex].DrawArea, emoteButtons[ControllerEmoteSelectionIndex].ClipArea);
			}
		}

		protected override void UpdateControl()
		{
			base.UpdateControl();
			// The button hints show only on a full gamepad, not a micro gamepad, and only while
			// the matching button can be used.
			sendButtonControllerHint.Visible = sendButton.Visible && sendButton.Enable && Input.ActiveDevice == DeviceType.GamePad && !Input.GamePad.IsMicroGamePad;
			boostButtonControllerHint.Visible = boostButton.Visible && boostButton.Enable && Input.ActiveDevice == DeviceType.GamePad && !Input.GamePad.IsMicroGamePad;
		}

		public virtual void OnEmoteSelect(BaseControl sender)
		{
			if (sender is Button)
			{
				// The sender is compared by reference. The send button isn't in emoteButtons, so
				// pressing it leaves the selection as it is and sends the current emote.
				for (int i = 0; i < emoteButtons.Length; ++i)
				{
					if (sender == emoteButtons[i])
					{
						ControllerEmoteSelectionIndex = i;
					}
				}
			}
		}

		public virtual void OnEmoteSend(BaseControl sender)
		{
			OnEmoteSelect(sender);

			SendMessage();
		}

		public virtual void OnBoostSend(BaseControl sender)
		{
			SendXpBoost();		
		}

		/// <summary>
		/// Method to add a message to the message list of the player's team and display it
		/// </summary>
		/// <param name="player"> player who sent the message</param>
		/// <param name="index"> emoticon index</param>
		/// <param name="message"> message( e.g. "Slap!")</param>		
		public void AddMessageFromPlayer(BasePlayer player, int index, string message)
		{
			ChatPanel messagePanel = null;

			// The slot index is incremented before use, so after Reset a team's first message
			// takes slot 1, then 2, 3, 4, 0. The sixth message reuses slot 1, the oldest row.
			// Players on any other team get no row.
			if (player.Team == UnitTeam.Team0)
			{
				if (++nextMessageIndexBlue >= messagePanelsBlue.Length)
				{
					nextMessageIndexBlue = 0;
				}
				messagePanel = messagePanelsBlue[nextMessageIndexBlue];
			}
			else if (player.Team == UnitTeam.Team1)
			{
				if (++nextMessageIndexRed >= messagePanelsRed.Length)
				{
					nextMessageIndexRed = 0;
				}
				messagePanel = messagePanelsRed[nextMessageIndexRed];
			}

			if (messagePanel != null)
			{
				messagePanel.Player = player;
				// Index 11 shows the text passed in; every other index shows the emoticon's own
				// text.
				messagePanel.ChatText = player.Name + ": " + (index == 11 ? message : EmoticonsPanel.GetIndexMessage(index)); 
				messagePanel.ChatColor = Color.White;	
				messagePanel.LeftIcon = player.CharacterData.HeroData.TileMaterialName;
				messagePanel.RightIcon = EmoticonsPanel.GetIndexMaterialName(index);
				messagePanel.Visible = true;	
				
				if (player.Team == UnitTeam.Team0)
				{	
					// Removing before adding keeps a reused row from appearing twice and moves it
					// to the end of the list, below the older rows.
					if (messageLists[0].GetChildren<ChatPanel>() != null && messageLists[0].GetChildren<ChatPanel>().Contains(messagePanel))
					{
						messageLists[0].Remove(messagePanel);
					}
					messageLists[0].Add(messagePanel);
				}
				else if (player.Team == UnitTeam.Team1)
				{
					if (messageLists[1].GetChildren<ChatPanel>() != null && messageLists[1].GetChildren<ChatPanel>().Contains(messagePanel))
					{
						messageLists[1].Remove(messagePanel);
					}
					messageLists[1].Add(messagePanel);
				}
			}
		}

		public void AddBoostFromPlayer(BasePlayer player, int newBoostCount)
		{
			// The count arrives from outside. The row text uses XPBoostTable[boostCount], the
			// level reached, while the description label shows the next level.
			boostCount = newBoostCount;
			boostDescriptionLabel.Text = GetXPBoostDescription();
			foreach (ChatPanel panel in messagePanelsBlue)
			{
				// Matches rows by Player reference, so only rows owned by that player turn orange
				// (1, 0.4, 0) and show the boost icon. If the player has no row, only the
				// description changes.
				if (panel.Player == player)
				{
					panel.ChatColor = new Color(1f, 0.4f, 0f);
					panel.ChatText = player.Name + ": " + Localization.Get("emoticon_xp_boost", Program.RootScene.Level.GameMode.XPBoostTable[boostCount].ToString());	
					panel.RightIcon = "CommunityBoostDrink";
				}
			}
			foreach (ChatPanel panel in messagePanelsRed)
			{
				if (panel.Player == player)
				{
					panel.ChatColor = new Color(1f, 0.4f, 0f);
					panel.ChatText = player.Name + ": " + Localization.Get("emoticon_xp_boost", Program.RootScene.Level.GameMode.XPBoostTable[boostCount].ToString());	
					panel.RightIcon = "CommunityBoostDrink";
				}
			}
		}

		public void Reset()
		{
			messageLists[0].RemoveAll();
			messageLists[1].RemoveAll();
			// Runs before the counters are cleared, so the selection returns to the first emote
			// button.
			ControllerEmoteSelectionIndex = 0;
			hasSentMessage = false;
			emoteSelectionOuterFrame.Visible = true;
			winnerPanels[0].Visible = false;
			winnerPanels[1].Visible = false;
			// Zeroing these makes the next round's first message use slot 1 again, as in
			// AddMessageFromPlayer.
			nextMessageIndexBlue = 0;
			nextMessageIndexRed = 0;
			foreach (ChatPanel panel in messagePanelsBlue)
			{
				panel.Visible = false;
				panel.Player = null;
			}
			foreach (ChatPanel panel in messagePanelsRed)
			{
				panel.Visible = false;
				panel.Player = null;
			}
			boostSelectionOuterFrame.Visible = false;
			boostCount = 0;
			hasBoosted = false;
		}

		public override void InitializeCustomElements()
		{
			base.InitializeCustomElements();

			for (int i = 0; i < 5; ++i)
			{
				// Each row is loaded and wired here, before AddMessageFromPlayer writes to its
				// label and icons. The team tint lasts, because ChatPanel.Draw only changes alpha.
				messagePanelsBlue[i].Load();
				messagePanelsBlue[i].AssignReferences();
				messagePanelsBlue[i].InitializeCustomElements();	
				messagePanelsBlue[i].Margin = new Margin(0,0,0,0);	
				messagePanelsBlue[i].DefaultMaterial.BlendColor = ColorHelper.Team0Color;	
			}
			for (int i = 0; i < 5; ++i)
			{
				messagePanelsRed[i].Load();
				messagePanelsRed[i].AssignReferences();
				messagePanelsRed[i].InitializeCustomElements();
				messagePanelsRed[i].Margin = new Margin(0,0,0,0);
				messagePanelsRed[i].DefaultMaterial.BlendColor = ColorHelper.Team1Color;
			}
		}

		public void UpdatePlayerGold()
		{
			// The label may be absent, so the check guards the refresh that Tick calls on every
			// frame.
			if (goldLabel != null)
			{			
				goldLabel.Text = Multiplayer.MultiplayerSystem.Instance.OwnCharacter.AccountGold.ToString();			
			}
		}
	}
}
