/*
 * Shows queued notifications one at a time. Show adds each one to a locked queue. Update takes the
 * next one only when none is showing and fills the child panels and label. Tick counts its
 * duration down by Time.TickDelta, then hides the panel and clears it when the time runs out. The
 * children are used without null checks, so AssignReferences must run before a notification
 * reaches Update.
 */
namespace SoulcraftArena.UI.Controls
{
	using System.Collections.Generic;
	using Delta.UserInterface.Controls;
	using Delta.UserInterface.Base;
	using Delta.Engine;

	[HideFromEditor]
	public class NotificationPanel : Panel
	{
		public const string NotificationPanelIdentifier = "NotificationPanel";

		private Queue<Notification> notificationQueue;
		private Notification notification;
		private float remainingDuration;

		private Panel leftPanel;
		private Panel rightPanel;
		private Label textLabel;

		public NotificationPanel() : this(false) {
		}

		public NotificationPanel(bool constructFromContent) : base(constructFromContent) {
			Identifier = NotificationPanelIdentifier;
			this.contentName = "ChatPanel";
			this.notificationQueue = new Queue<Notification>();
		}

		public void Show(Notification notification) {
			if (notification == null)
				return;

			lock (this.notificationQueue) {
				notificationQueue.Enqueue(notification);
			}
		}

		public override void Update() {
			base.Update();

			// The current notification stays non-null until Tick clears it, so a queued one waits
			// until the previous one has expired.
			if (notification == null && notificationQueue.Count > 0) {
				lock (this.notificationQueue) {
					notification = notificationQueue.Dequeue();
				}

				this.remainingDuration = notification.Duration;
				this.leftPanel.DefaultMaterial.Name = notification.LeftMaterialName;
				this.rightPanel.DefaultMaterial.Name = notification.RightMaterialName;
				this.textLabel.Text = notification.Text;
				Visible = true;
			}
		}

		protected override void Tick() {
			base.Tick();

			if (notification != null) {
				// With Duration 5 and a TickDelta of 1, remaining falls through 5, 4, 3, 2, 1, 0
				// over five ticks, and the sixth tick hides the panel.
				if (remainingDuration <= 0) {
					Visible = false;
					notification = null;
					this.leftPanel.DefaultMaterial.Name = "";
					this.rightPanel.DefaultMaterial.Name = "";
					this.textLabel.Text = "";
					remainingDuration = 0;
				}

				remainingDuration -= Time.TickDelta;
			}
		}

		public override void AssignReferences() {
			base.AssignReferences();

			Identifier = NotificationPanelIdentifier;
			this.leftPanel = GetChild<Panel>("LeftPanel", true);
			this.rightPanel = GetChild<Panel>("RightPanel", true);
			this.textLabel = this.GetChild<Label>("ChatLabel", true);
			this.textLabel.Text = "";
		}
	}
}
