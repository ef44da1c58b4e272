/*
 * Shows a unit's health, and optionally its energy, as progress bars in a panel that follows the
 * unit on screen, and flashes the panel when health drops. Each Tick reads the unit's health and
 * energy, records whether health fell since the last tick, and projects the unit's interpolated 3D
 * position to screen space to move the panel. Draw picks the bar colour from the team, draws the
 * bars, then adds a name, a medal icon and 200-HP separators where they apply. DrawControl plays
 * the flash that Tick starts, for 0.1 seconds of render time, and Reset cancels it.
 */
using System;
using Delta.Utilities.Datatypes;
using Delta.UserInterface.Controls;
using Delta.UserInterface.LayoutProperties;
using Delta.UserInterface.Materials;
using Delta.Engine;
using Delta.Graphics;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Multiplayer.Medals;
using SoulcraftArena.Helpers;
using Delta.Rendering.Basics.Fonts;
using Delta.UserInterface.I18n;
using Delta.Rendering.Enums;
using Delta.UserInterface.Base;

namespace SoulcraftArena.UI.InGame
{
    public class HealthBar : Panel
    {
        #region Members

        /// <summary>
        /// Shared by every health bar and created on first access, at scaled size 20 on the UI
        /// layer.
        /// </summary>
        static Font soulcraftFont = null;
        static Font SoulcraftFont
        {
            get
            {
                if (soulcraftFont == null)
                {
                    soulcraftFont = Font.GetFont(Font.GameFontName, Font.GetScaledFontSize(20), RenderLayer.UI);
                }
                return soulcraftFont;
            }
        }

        BaseUnit holder;
        ProgressBar progressBar;
        ProgressBar energyProgressBar;
        Material additiveMaterial;

        /// <summary>
        /// Render time since the current flash began; DrawControl resets it to zero once it passes
        /// 0.1 seconds.
        /// </summary>
        float dmgBlinkTime = 0f;
        bool blinkHealth = false;

        /// <summary>
        /// Reference health for spotting a drop; it follows health both down and up, so only a
        /// decrease between ticks starts a flash.
        /// </summary>
        float holderHealthLastFrame = 0;

        /// <summary>
        /// Medal icons; Draw picks one by the player's medal category.
        /// </summary>
        Material ironMaterial;
        Material bronzeMaterial;
        Material silverMaterial;
        Material goldMaterial;
        Material platinumMaterial;
        Material diamondMaterial;
        #endregion

        #region Ctor

        /// <summary>
        /// Bar sizes come from HealthBarInfo.Size. For example, with height 1 and
        /// PercentualEnergyHeight 0.5, the energy bar gets height 0.17 and the health bar gets 0.34
        /// - 0.17 = 0.17. The energy height is subtracted from the health bar even when no energy
        /// bar is created.
        /// </summary>
        public HealthBar(BaseUnit holder) : base(false)
        {
            this.ScaleOrientation = ScaleOrientationType.Relative;
            ironMaterial = new Material("SkillMedalNormalIngame");
            bronzeMaterial = new Material("SkillMedalBronzeIngame");
            silverMaterial = new Material("SkillMedalSilverIngame");
            goldMaterial = new Material("SkillMedalGoldIngame");
            platinumMaterial = new Material("SkillMedalPlatinumIngame");
            diamondMaterial = new Material("SkillMedalDiamondIngame");

            this.holder = holder;
            Identifier = "EnemyHealthBar";

            // Seeding the reference health with the current value keeps the first Tick from
            // treating the starting health as a drop.
            holderHealthLastFrame = holder.Health;

            blinkHealth = false;
            dmgBlinkTime = 0f;

            HandleInput = false;

            // Used as NegativeProgressColor on both bars.
            var negativeColor = new Color(1.0f, 0.73f, 0.23f, 1f);

            //Add Health Progressbar
            progressBar = new ProgressBar()
            {
                ProgressColor = ColorHelper.Team0Color,
                NegativeProgressColor = negativeColor,
                EnableNegativeProgress = true,
                BlendTime = 2f,
                ScaleOrientation = ScaleOrientationType.Relative,
            };
            Add(progressBar);

            //Add Energy Progressbar
            if (holder.HealthBarInfo.ViewEnergy)
            {
                energyProgressBar = new ProgressBar
                {
                    ProgressColor = holder.HealthBarInfo.EnergyColor,
                    NegativeProgressColor = negativeColor,
                    EnableNegativeProgress = true,
                    ScaleOrientation = ScaleOrientationType.Relative
                };
                Add(energyProgressBar);
            }

            DefaultMaterial = new Material("HealthBackground");
            additiveMaterial = new Material("HealthBackgroundAdditive");

            var energyScale = 0.7f;
            // The energy bar takes PercentualEnergyHeight of the 0.34 band that the health bar
            // would otherwise fill alone.
            var energyBarHeight = holder.HealthBarInfo.Size.Height * 0.34f * holder.HealthBarInfo.PercentualEnergyHeight;

            Size = holder.HealthBarInfo.Size * energyScale;

            progressBar.Margin = new Margin(holder.HealthBarInfo.Size.Width * 0.03f, holder.HealthBarInfo.Size.Height * 0.128f, 0f, 0f);
            progressBar.Size = new Size(holder.HealthBarInfo.Size.Width * 0.64f, holder.HealthBarInfo.Size.Height * 0.34f - energyBarHeight);
            
            if (energyProgressBar != null)
            {
                energyProgressBar.Margin = new Margin(holder.HealthBarInfo.Size.Width * 0.03f, holder.HealthBarInfo.Size.Height * 0.46f, 0f, 0f);
                energyProgressBar.Size = new Size(holder.HealthBarInfo.Size.Width * 0.64f, energyBarHeight);
            }
        }
        #endregion

        #region Methods

        protected override void Tick()
        {
            base.Tick();

            // Without a holder or its HealthBarInfo, the panel is neither updated nor
            // repositioned.
            if (holder == null || holder.HealthBarInfo == null)
            {
                return;
            }

            //Update lifebar
            progressBar.Progress = holder.Health / holder.GetMaxHealth();

            if (energyProgressBar != null)
            {
                // The float cast makes this a floating-point division, so a partly filled bar
                // doesn't fall to zero.
                energyProgressBar.Progress = ((float)holder.Energy) / holder.StatProperties.GetStat(StatType.Energy);
            }
            //blinken
            if (holder.Health < holderHealthLastFrame)
            {
                blinkHealth = true;
                holderHealthLastFrame = holder.Health;
            }
            else
            {
                if (holderHealthLastFrame < holder.Health)
                {
                    holderHealthLastFrame = holder.Health;
                }
            }

            if (holder != null && holder is BasePlayer && DefaultMaterial != null)
            {
                // Player bars use the glow background outside combat and the plain background in
                // combat.
                DefaultMaterial.Name = ((holder as BasePlayer).IsInCombat) ? "HealthBackground" : "HealthBackgroundGlow";
            }

            // The world point is the unit's interpolated position, lifted by its interpolated Z
            // and its health bar height.
            var pos = (holder.PositionInterpolated + holder.CurrentZPositionInterpolated * Vector.UnitZ);
            pos.Z += holder.ModifiedHealthbarHeight;
            var projectedPos = Screen.Project(pos);
            // Half the panel size is subtracted to centre the panel on the projected point, and
            // Screen.Area.Top removes the screen's vertical offset. For example, a projection at
            // (0.5, 0.3) with a 0.1 by 0.02 panel and Top 0 gives an offset of (0.45, 0.29).
            DynamicOffset = new Point(projectedPos.X - DrawArea.Size.WidthHalf, projectedPos.Y - DrawArea.Size.HeightHalf - Screen.Area.Top);
        }

        public override void Draw()
        {
            // Dead units and bars at zero progress draw nothing at all, including the name and
            // separators.
            if (holder == null || holder.Health <= 0 || holder.HealthBarInfo == null || progressBar.Progress == 0f)
            {
                return;
            }

            // The unit's own multiplayer character or titan and score-relevant units get the
            // player team colours. If such a unit is in neither team, it keeps the colour it had
            // before.
            if (holder.IsOwnMultiplayerCharacterOrTitan || holder.ScoreRelevant)
            {
                if (holder.Team == UnitTeam.Team0)
                {
                    this.progressBar.ProgressColor = ColorHelper.PlayerTeam0Color;
                }
                else if (holder.Team == UnitTeam.Team1)
                {
                    this.progressBar.ProgressColor = ColorHelper.PlayerTeam1Color;
                }
            }
            else if (holder.Team == UnitTeam.Team0)
            {
                this.progressBar.ProgressColor = ColorHelper.Team0Color;
            }
            else if (holder.Team == UnitTeam.Team1)
            {
                this.progressBar.ProgressColor = ColorHelper.Team1Color;
            }
            else
            {
                this.progressBar.ProgressColor = ColorHelper.NeutralTeamColor;
            }
            base.Draw();

            // print names at lifebar for allied or score relevant units
            if (!holder.IsEnemy || holder.ScoreRelevant)
            {
                // The name is drawn in the bar's current colour, so it matches the team colour
                // picked above.
                string name = "";
                Color nameColor = Color.White;

                BasePlayer player = holder as BasePlayer;
                if (player != null)
                {
                    // When the player is an alternative player with a set AlternativePlayer, that
                    // player's name is shown instead of the player's own.
                    name = player.IsAlternativePlayer && player.AlternativePlayer != null ? player.AlternativePlayer.Name : player.Name;

                    Material material = null;
                    switch (player.Medal)
                    {
                        case MedalCategory.Iron:
                            material = ironMaterial;
                            break;
                        case MedalCategory.Bronze:
                            material = bronzeMaterial;
                            break;
                        case MedalCategory.Silver:
                            material = silverMaterial;
                            break;
                        case MedalCategory.Gold:
                            material = goldMaterial;
                            break;
                        case MedalCategory.Platinum:
                            material = platinumMaterial;
                            break;
                        case MedalCategory.Diamond:
                            material = diamondMaterial;
                            break;
                    }
                    // Any medal category not listed in the switch leaves material null, so no icon
                    // is drawn.
                    if (material != null)
                    {
                        // Offsets and sizes here are in normalised screen units, which places the
                        // icon just above the panel's top-left corner and the name text to its
                        // right.
                        var rect = new Rectangle(new Point(DrawArea.X + 0.002f, DrawArea.Y - 0.013f), new Size(0.01232f, 0.014f));
                        material.Draw(rect, rect);
                    }
                }
                else if (holder.ScoreRelevant)
                {
                    // Score-relevant units that aren't players get their localised unit name
                    // followed by a localised placeholder in brackets.
                    name = Localization.Get(holder.LocalizationNameKey) + " (" + Localization.Get("name_placeholder") + ")";
                }

                SoulcraftFont.Write(new Rectangle(new Point(DrawArea.X + 0.015f, DrawArea.Y - 0.012f), new Size(0.1f, 0.012f)), name, this.progressBar.ProgressColor, 0f, TextAlignmentType.Left);
            }

            // draw separators for interval of 200 healthpoints
            if (holder.HealthBarInfo.Separators)
            {
                DrawSeparators();
            }
        }

        /// <summary>
        /// Draws a separator for every 200 healthpoints. Will not be drawn when HP is below 200.
        /// </summary>
        private void DrawSeparators()
        {
            // don't render when the bar is off screen
            if (progressBar.DrawArea.X > 1.0f || progressBar.DrawArea.X + progressBar.DrawArea.Width < 0f
                || progressBar.DrawArea.Y > 1.0f || progressBar.DrawArea.Y + progressBar.DrawArea.Height < 0f)
            {
                // Bounds are tested against the 0 to 1 screen range, so bars fully outside the
                // screen skip separator drawing.
                return;
            }

            // separators will be drawn every 200 healthpoints
            var healthpointsPerSeparator = 200;
            // how much the full healthbar width needs to increase to add another separator
            var widthIncreasePerSeparator = progressBar.DrawArea.Width * healthpointsPerSeparator / holder.GetMaxHealth();
            // count needed separators to draw
            var separatorCount = (int)(holder.GetMaxHealth() / healthpointsPerSeparator);

            // Each separator is 0.005 wide and ends exactly on its 200-HP boundary. For example,
            // with max health 1000, a bar width of 0.2 and health 450, the spacing is 0.04 and the
            // count is 5. Separators draw at 200 and 400, then the loop stops at 600 because 450
            // is less than 600.
            var material = new Material("StretchSeparator");

            for (int i = 1; i <= separatorCount; i++)
            {
                // skip rendering over empty health area
                if (holder.Health < i * healthpointsPerSeparator)
                {
                    break;
                }

                // draw one separator per interval
                var rect = new Rectangle(
                    progressBar.DrawArea.TopLeft + new Point(widthIncreasePerSeparator * i - 0.005f, 0f),
                    new Size(0.005f, progressBar.DrawArea.Height));
                material.Draw(rect, rect);

            }
        }

        protected override void DrawControl()
        {
            base.DrawControl();
            //blinkeffekt
            if (blinkHealth)
            {
                // The flash alpha falls linearly from 1 to 0 over 0.1 seconds; at dmgBlinkTime
                // 0.05 it is 0.5. Time is added after drawing, so the first flash frame draws at
                // full alpha.
                float c = (0.1f - dmgBlinkTime) * 10;
                if (additiveMaterial != null)
                {
                    additiveMaterial.BlendColor = new Color(Color.White, c);
                    additiveMaterial.Draw(DrawArea, ClipArea);
                }

                dmgBlinkTime += Time.RenderDelta;
                if (dmgBlinkTime > 0.1f)
                {
                    blinkHealth = false;
                    dmgBlinkTime = 0f;
                }
            }
        }

        /// <summary>
        /// Stops any flash in progress; the reference health is left unchanged.
        /// </summary>
        public void Reset()
        {
            blinkHealth = false;
            dmgBlinkTime = 0f;
        }

        protected override void HandleDirtyFlag()
        {
            base.HandleDirtyFlag();
            // Passes the dirty notification on to the child bars as well.
            NotifyChildren(true);
        }

        public override void GetPreloadData(BasePreloadData data)
        {
            base.GetPreloadData(data);
            if (additiveMaterial != null)
            {
                // The flash material is drawn directly in DrawControl rather than as the panel's
                // default material, so it is added here to be preloaded.
                data.AddUIMaterial(additiveMaterial.Name);
            }
        }
        #endregion
    }
}
