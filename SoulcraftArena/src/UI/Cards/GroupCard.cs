/*
 * Shows a two-player group: a game-mode label, friend tiles for the host and client slots, and a
 * chat log. SetGroup rebuilds the tiles only when a different Group arrives, and passing null
 * resets the card. Chat lines are kept in chatContent, capped at 30, and the scroll panel is
 * rebuilt from that list on every new message. Outgoing chat goes to the network client from an
 * on-screen keyboard; this card does not add it to the log itself.
 */
using SoulcraftArena.Multiplayer.Lobby;
using SoulcraftArena.Player;
using SoulcraftArena.UI.Tiles;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.UserInterface.LayoutProperties;
using SoulcraftArenaServerDatatypes;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Friends;
using Delta.Utilities.Helpers.Preloading;
using System;
using System.Collections.Generic;
using SoulcraftArena.UI.Controls;
using SoulcraftArena.UI.Scenes.Popups.Menu;

namespace SoulcraftArena.UI.Cards
{
	[UICache]
	public class GroupCard : Panel
	{
		private Label gamemodeLabel;
		private Panel hostIconPanel;
		private Panel clientIconPanel;
		private Panel chatPanel;
		private ScrollPanel chatScrollPanel;

		/// <summary>
		/// Compared by reference in SetGroup, so passing the same group again does nothing.
		/// </summary>
		private Group displayGroup;
		/// <summary>
		/// The source list from which the chat panel is rebuilt, oldest line first.
		/// </summary>
		private List<string> chatContent;
		private FriendTile hostFriendTile;
		private FriendTile clientFriendTile;

		public GroupCard()
		  : this(false)
		{
		}

		public GroupCard(bool constructFromContent)
		  : base(constructFromContent)
		{
			contentName = "GroupCard";

			chatContent = new List<string>();
		}

		public override void AssignReferences()
		{
			base.AssignReferences();

			gamemodeLabel = GetChild<Label>("Gamemode", true);
			hostIconPanel = GetChild<Panel>("HostIcon", true);
			clientIconPanel = GetChild<Panel>("ClientIcon", true);
			chatPanel = GetChild<Panel>("ChatPanel", true);
			chatScrollPanel = GetChild<ScrollPanel>("ChatScrollPanel", true);
			chatScrollPanel.ChildMargin = 0.005f;
		}

		public override void InitializeCustomElements()
		{
			base.InitializeCustomElements();

			AddChatMessage(Localization.Get("messagetext_play_welcome"));
		}

		public void SetGroup(Group setGroup)
		{
			// A null group clears the card completely, including the chat, which is refilled with
			// the welcome text.
			if (setGroup != null)
			{
				if (setGroup != displayGroup)
				{
					var RootScene = Program.RootScene;

					displayGroup = setGroup;

					// Players[0] is taken as the other player. With no players, the tiles are left
					// as they were and only the label refreshes.
					if (displayGroup.Players.Count > 0)
					{
						Friend otherFriend = RootScene.FriendManager.GetFriend(displayGroup.Players[0]);

						// Only the list is cleared here, so the next AddChatMessage redraws just
						// the lines added from now on.
						chatContent.Clear();
						FriendTile ownIcon = RootScene.GetClonedUIInstance<FriendTile>();
						ownIcon.Friend = RootScene.FriendManager.OwnInfo;
						ownIcon.IsOnline = true;
						ownIcon.UpdateUser();
						FriendTile otherIcon = RootScene.GetClonedUIInstance<FriendTile>();
						otherIcon.Friend = otherFriend;
						otherIcon.IsOnline = true;
						otherIcon.UpdateUser();
						hostIconPanel.RemoveAll();
						clientIconPanel.RemoveAll();
						// The Host flag decides which panel gets this player's own tile and which
						// gets the other player's.
						if (displayGroup.Host)
						{
							hostIconPanel.Add(ownIcon);
							clientIconPanel.Add(otherIcon);

							hostFriendTile = ownIcon;
							clientFriendTile = otherIcon;
						}
						else
						{
							hostIconPanel.Add(otherIcon);
							clientIconPanel.Add(ownIcon);

							hostFriendTile = otherIcon;
							clientFriendTile = ownIcon;
						}
					}
					UpdateCardContent();
				}
			}
			else
			{
				ResetCard();
			}
		}

		public void UpdateCardContent()
		{
			// "3 vs 3" stays as the text for any mode the switch does not handle.
			gamemodeLabel.Text = "3 vs 3";
			switch (SoulcraftArenaSettings.Instance.LastGameMode)
			{
				case MatchmakingGameMode.TRAINING:
				{
					gamemodeLabel.Text = Localization.Get("gamemode_2v2") + " Training Mode";
				}
				break;
				case MatchmakingGameMode.FreeForAllFive:
				{
					// Every "4" in the localized 4v4 text becomes "5". The 2v2 cases below turn
					// each "2" into "3" the same way.
					gamemodeLabel.Text = Localization.Get("gamemode_4v4").Replace("4", "5");
				}
				break;
				case MatchmakingGameMode.NoLimits:
				case MatchmakingGameMode.Normal:
				case MatchmakingGameMode.Event:
				{
					gamemodeLabel.Text = Localization.Get("gamemode_2v2").Replace("2", "3");
				}
				break;
				case MatchmakingGameMode.Custom:
				{
					gamemodeLabel.Text = Localization.Get("gamemode_4v4").Replace("4", "5");
				}
				break;
				default:
					break;
			}


			if (hostFriendTile != null)
			{
				hostFriendTile.UpdateUser();
			}
			else
			{
				// With no host tile known, this player's own tile is placed in the host panel. It
				// is not stored in hostFriendTile.
				FriendTile ownIcon = Program.RootScene.GetClonedUIInstance<FriendTile>();
				ownIcon.Friend = Program.RootScene.FriendManager.OwnInfo;
				ownIcon.IsOnline = true;
				ownIcon.UpdateUser();
				hostIconPanel.Add(ownIcon);
			}
			
			if (clientFriendTile != null)
			{
				clientFriendTile.UpdateUser();
			}
		}

		public void AddChatMessage(string messageToAdd)
		{
			if(!messageToAdd.Equals(""))
			{
				chatContent.Add(messageToAdd);

				// Keeps at most 30 lines by dropping the oldest first.
				while (chatContent.Count > 30)
				{
					chatContent.RemoveAt(0);
				}

				chatScrollPanel.RemoveAll();
				foreach (var message in chatContent)
				{
					var label = new SoulcraftLabel()
					{
						HorizontalAlignment = HorizontalAlignmentType.Stretch,
						TextHorizontalAlignment = HorizontalAlignmentType.Left,
						FontSize = 32,
						FontColor = Color.White,
						TextVerticalAlignment = VerticalAlignmentType.Top,
						TextMargin = new Margin(0.005f, 0f, 0.005f, 0f),
						Text = message
					};
				
					chatScrollPanel.AddContent(label);

					label.Update();
					// The wrap count is the text width divided by the label's drawn width, rounded
					// up. A width of 2.3 times the area gives 3 lines, so the label is three
					// TextHeights tall.
					int lines = (int)Math.Ceiling((double)(label.GetFont().TextWidth(message) / label.DrawArea.Width));

					if (lines > 1)
					{
						label.Size = new Size(label.Size.Width, label.TextHeight * lines);
					}
				}

				chatScrollPanel.Update();
				// Set after the panel update, so the value uses the new ContentLength.
				chatScrollPanel.ScrollValue = -chatScrollPanel.ContentLength;
			}
		}

		public void ClearChatMessages(bool showWelcome)
		{
			chatContent.Clear();
			chatScrollPanel.RemoveAll();

			if (showWelcome)
			{
				// "\\n" is a literal backslash followed by n in the localized text, so each part
				// becomes its own chat line.
				var messages = Localization.Get("messagetext_play_welcome").Split(new string[] { "\\n" }, StringSplitOptions.None );
				foreach (var message in messages)
				{
					AddChatMessage(message);
				}

				if(SoulcraftArenaSettings.Instance.LastGameMode == MatchmakingGameMode.TRAINING)
				{
					AddChatMessage("Training Mode: You will play against bots and other new players (<5 account level) here, feel free to advance to 3vs3 or 5vs5 for more action.");
				}
			}
		}

		public void OpenChatKeyboard()
		{
			// A throwaway TextBox collects the keyboard input. The callback sends only non-empty
			// text, and only when CheckOnlineState passes.
			var dummyTextBox = new TextBox() { Text = "" };
			Program.RootScene.ShowKeyboard(dummyTextBox, () => 
			{
				if(!dummyTextBox.Text.Equals("") && Program.RootScene.CheckOnlineState())
				{
					Program.RootScene.NetworkClient.SendChatMessage(dummyTextBox.Text);
				}
			});
		}

		private void ResetCard()
		{
			displayGroup = null;
			hostFriendTile = null;
			clientFriendTile = null;

			ClearChatMessages(true);

			hostIconPanel.RemoveAll();
			clientIconPanel.RemoveAll();
		}
	}
}
