namespace SoulcraftArena.UI.Buttons
{
    /// <summary>
    /// Custom buttons for the MenuPanel
    /// </summary>
    public class TalkButton : BaseButton
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TalkButton"/> class.
        /// </summary>
        public TalkButton() 
        {
            this.ButtonLabel.Text = "";
            this.DefaultMaterial.Name = "TalkButtonNormal";
            this.PressedMaterial.Name = "TalkButtonPressed";
            this.HoveredMaterial.Name = "TalkButtonMouseover";

            // Unlike the skill hint buttons, this button takes input itself.
            this.HandleInput = true;
        }
    }
}
