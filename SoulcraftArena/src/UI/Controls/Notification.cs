/*
 * Holds one message for NotificationPanel to show: its text, how long it stays up, and the
 * material names for the left and right icons, which default to empty.
 */
namespace SoulcraftArena.UI.Controls
{
	using Delta.UserInterface.Controls;

	public class Notification
	{
		public const float DefaultDuration = 5f;

		public string Text { get; private set; }
		public float Duration { get; set; }
		public string LeftMaterialName { get; set; }
		public string RightMaterialName { get; set; }

		public Notification(string message) {
			Text = message;
			Duration = DefaultDuration;
			LeftMaterialName = "";
			RightMaterialName = "";
		}
	}
}
