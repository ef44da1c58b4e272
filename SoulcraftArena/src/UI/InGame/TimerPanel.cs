/*
 * Shows a floating timer label above a unit: text pushed in through UpdateTimer is redrawn at the
 * unit's projected screen position on every Draw.
 */
using Delta.Engine;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Interfaces;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Events;
using Delta.UserInterface.LayoutProperties;
using Delta.UserInterface.Materials;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.UI.InGame
{
    public class TimerPanel : Panel
    {
        #region Variables

        private BaseUnit owner;

        private Label timeLabel;

        private float offset;


        #endregion

        public TimerPanel(BaseUnit setOwner) : base(false)
        {
            this.owner = setOwner;
            // Height above the unit, in world units along Z, at which the timer floats.
            this.offset = 6.5f;

            this.Identifier = "TimerPanel";
            this.DefaultMaterial = null;

            this.Size = new Size(0.075f, 0.03f);

            this.timeLabel = new Label();
            this.timeLabel.DefaultMaterial = null;
            this.timeLabel.FontColor = Color.LightOrange;
            this.timeLabel.FontSize = 40;
            this.timeLabel.Text = "";
            this.timeLabel.Size = this.Size;

            Add(timeLabel);
        }

        public void UpdateTimer(string timeString)
        {
            this.timeLabel.Text = timeString;
        }

        public override void Draw()
        {
            base.Draw();

            // Uses interpolated position and height, so the timer follows the unit's rendered
            // motion rather than its last simulated step.
            Vector pos = this.owner.PositionInterpolated + this.owner.CurrentZPositionInterpolated * Vector.UnitZ;
            pos.Z += this.offset;
            Vector projected = Screen.Project(pos);
            // Subtracting half the size centres the panel on the projected point; Y is measured
            // from the top of the screen area.
            this.Margin = new Margin(projected.X - this.Size.WidthHalf, projected.Y - this.Size.HeightHalf - Screen.Area.Top, 0, 0);
        }
    }
}
