/*
 * Shows notifications by handing each one to the first panel available: the running game scene's,
 * else the root scene's, else this scene's own. The own panel exists only when the scene is built
 * in code. InitializeCustomElements then loads it and adds it as a hidden overlay that takes no
 * input.
 */
using Delta.UserInterface.Base;
using Delta.UserInterface.Scenes;
using SoulcraftArena.UI.Controls;

namespace SoulcraftArena.UI.Scenes
{
    [HideFromEditor]
    public class NotificationScene : BaseScene
    {
        private NotificationPanel notificationPanel;

        public NotificationScene()
            : this(false)
        {
        }

        public NotificationScene(bool constructFromContent)
            : base(constructFromContent)
        {
            // Only a scene built in code gets its own NotificationPanel; a scene built from
            // content keeps the field null.
            if (!constructFromContent)
                notificationPanel = new NotificationPanel();
        }

        public void Notify(Notification notification)
        {
            var gameScene = Program.GameScene;
            var rootScene = Program.RootScene;
            // The casts to object turn these into plain reference checks against null, bypassing
            // any overloaded == on the scene types.
            if ((object)gameScene != null)
                gameScene.notificationPanel.Show(notification);
            else if ((object)rootScene != null)
                rootScene.notificationPanel.Show(notification);
            else
                notificationPanel.Show(notification);
        }

        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();

            // Without an own panel, as after content construction, nothing is added.
            if (notificationPanel == null)
                return;

            notificationPanel.Load();
            notificationPanel.InitializeCustomElements();
            notificationPanel.AssignReferences();
            notificationPanel.HandleInput = false;
            notificationPanel.IgnoreInput = true;
            // Layer 10, top-center alignment, zero margin and disabled input make the panel an
            // overlay that takes no input. It stays hidden until shown.
            notificationPanel.Layer = 10;
            notificationPanel.HorizontalAlignment = Delta.UserInterface.LayoutProperties.HorizontalAlignmentType.Center;
            notificationPanel.VerticalAlignment = Delta.UserInterface.LayoutProperties.VerticalAlignmentType.Top;
            notificationPanel.Margin = Delta.UserInterface.LayoutProperties.Margin.Zero;
            notificationPanel.Visible = false;

            Add(notificationPanel);
        }
    }
}
