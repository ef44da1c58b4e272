namespace SoulcraftArena.UI.Buttons
{
    using SoulcraftArena.Entities.Units;

    /// <summary>
    /// Custom buttons for the MenuPanel
    /// </summary>
    public class MenuButton : BaseButton
    {
        /// <summary>
        /// Character using the button
        /// </summary>
        private BaseUnit caster;

        /// <summary>
        /// Gets or sets the Transparency of the button.
        /// </summary>
        /// <value>The Transparency.</value>
        public override float Transparency
        {
            get
            {
                return base.Transparency;
            }

            set
            {
                // Setting the same value again changes nothing, including the control state.
                if (base.Transparency != value)
                {
                    base.Transparency = value;
                    // This is true whenever the transparency is above zero, so any partly hidden
                    // button falls back to Idle and does not stay pressed or hovered.
                    if (1f - base.Transparency < 1f)
                    {
                        this.ControlState = Delta.UserInterface.Controls.ControlState.Idle;
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuButton"/> class.
        /// </summary>
        /// <param name="setCaster">The caster.</param>
        public MenuButton(BaseUnit setCaster)
        {
            this.ButtonLabel.Text = "";
            this.DefaultMaterial.Name = "IngameblockMenuNormal";
            this.PressedMaterial.Name = "IngameblockMenuPressed";
            this.HoveredMaterial.Name = "IngameblockMenuMouseover";

            this.HandleInput = true;
            // The caster is stored but nothing in this class reads it.
            this.caster = setCaster;
        }
    }
}
