/*
 * Shows the start screen content as the override scene until its right button is pressed. Pressing
 * it closes the scene and clears the override. The left button is hidden, and in the editor no
 * buttons are looked up.
 */
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Materials;
using Delta.UserInterface.Scenes;
using SoulcraftArena.UI.Buttons;

namespace SoulcraftArena.UI.Scenes
{
    public class StartScene : BaseScene
    {
        private Button playButton;

        public StartScene()
        : this(false)
        {
        }

        public StartScene(bool constructFromContent)
            : base(constructFromContent)
        {
            // Name of the content layout loaded for this scene.
            contentName = "StartScreen";
            Background = null;
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            if (IsInEditor)
                return;

            var leftButton = GetChild<Button>("ButtonLeft");
            leftButton.Visible = false;

            playButton = GetChild<Button>("ButtonRight");
            // The play button has one action, closing the scene, and Close clears
            // Program.OverrideScene.
            playButton.Released += c => { Close(); };
        }

        public override void Open()
        {
            base.Open();
            Program.OverrideScene = this;
        }

        public override void Close()
        {
            base.Close();
            Program.OverrideScene = null;
        }
    }
}
