/*
 * Minimap marker tied to a unit. Each UpdateScaleFactor call recomputes the icon rectangle,
 * advances the unit's blink timer, tints the icon by team and lays out an optional health bar;
 * Draw then renders the icon and that bar. The blink time is stored on the unit itself, so it
 * persists even though the panel builds new icon objects on every update. Subclasses change only
 * the tint, through IconColorByTeam.
 */
namespace SoulcraftArena.UI.InGame
{
    using System;
    using Delta.UserInterface.Materials;
    using Delta.Utilities.Datatypes;
    using SoulcraftArena.Entities.Units;
    using Time = Delta.Engine.Time;

    public class MiniMapIconUnit : MiniMapIcon
    {
        private BaseUnit unit;

        private Rectangle healthBarDrawArea;
        private Size fullHealthBarSize;
        private Material healthBarMaterial;
        private Point healthBarPosition;
        public bool ShowHealthBar { get; set; }

        public MiniMapIconUnit(Material material, Point position, BaseUnit setUnit, bool showHealthBar) : base(material, position)
        {
            unit = setUnit;
            // Icon size comes from the unit's minimap info, otherwise a 0.0075 square; the health
            // bar takes the width of that size.
            Size = (unit != null && unit.MinimapInfo != null) ? unit.MinimapInfo.Size : new Size(0.0075f, 0.0075f);
            ShowHealthBar = showHealthBar;
            fullHealthBarSize = new Size(Size.Width, 0.004f);
            healthBarMaterial = new Material(Color.White);
        }

        public override void UpdateScaleFactor(float scaleFactor)
        {
            base.UpdateScaleFactor(scaleFactor);

            if (unit.BlinkOnMinimap)
            {
                if (unit.BlinkingTimeOnMinimap < MaxBlinkingTime)
                {
                    unit.BlinkingTimeOnMinimap += Time.RenderDelta;
                    // The icon is visible only while sin(t·16) ≥ 0.5, about a third of each 0.39 s
                    // cycle. base.UpdateScaleFactor has already reset visibility to true, so a
                    // unit that is not blinking is always shown.
                    isIconVisible = Math.Sin(unit.BlinkingTimeOnMinimap * 16) >= 0.5;
                }

                // deactivate blinking after MaxBlinkingTime has been reached
                else
                {
                    unit.DeactivateMinimapBlinking();
                }
            }

            Material.BlendColor = IconColorByTeam();

            if (ShowHealthBar && unit != null)
            {
                healthBarMaterial.BlendColor = GetPlayerTeamColor(unit.Team);

                // Bar width scales with health: size 0.0075, scale 1 and 60% health give a bar
                // 0.0045 wide by 0.004 high. Its Y is the icon center minus half the unscaled icon
                // height minus 0.002 × scale, and it ignores AdditionalSizeModifier.
                var currentSize = fullHealthBarSize * scaleFactor;
                currentSize.Width *= (unit.HealthPercentage / 100f);

                healthBarPosition = new Point(Position.X - currentSize.WidthHalf, Position.Y - Size.HeightHalf - 0.002f * scaleFactor);
                healthBarDrawArea = new Rectangle(healthBarPosition, currentSize);
            }
        }

        public override void Draw()
        {
            base.Draw();

            if (ShowHealthBar)
            {
                healthBarMaterial.Draw(healthBarDrawArea, healthBarDrawArea);
            }
        }

        protected virtual Color IconColorByTeam()
        {
            if (unit == null)
            {
                return Color.White;
            }

            return GetTeamColor(unit.Team);
        }

        protected virtual Color GetTeamColor(UnitTeam unitTeam)
        {
            switch (unitTeam)
            {
                case UnitTeam.Team0:
                    return Color.FromIntRGB(82, 131, 255);
                case UnitTeam.Team1:
                    return Color.FromIntRGB(255, 0, 0);
            }

            return Color.White;
        }

        protected virtual Color GetPlayerTeamColor(UnitTeam unitTeam)
        {
            switch (unitTeam)
            {
                case UnitTeam.Team0:
                    return Color.FromIntRGB(82, 131, 255);
                case UnitTeam.Team1:
                    return Color.FromIntRGB(255, 0, 0);
            }

            return Color.White;
        }
    }
}
