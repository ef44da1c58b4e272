/*
 * Frames the screen with four image panels built from the four given material names. The left and
 * right panels are 100 by 800 pixels and the top and bottom are 800 by 100, each aligned to its
 * own edge. The container and all four pieces ignore input, so clicks pass through. Tinting is
 * deferred: BorderAlpha only marks a change, and the next UpdateControl writes the colour with
 * that alpha into all four materials.
 */
using Delta.UserInterface.Base;
using Delta.UserInterface.LayoutProperties;
using Delta.UserInterface.Materials;
using Delta.Utilities.Datatypes;

using SoulcraftArena.UI.Controls;

namespace SoulcraftArena.UI.InGame
{
    [HideFromEditor]
    public class ScreenBorderPanel : SoulcraftPanel
    {
        /// <summary>
        /// Opacity written into the blend colour's A channel on the next update; assigning the same
        /// value again does not mark a change.
        /// </summary>
        float borderAlpha;
        public Color borderBlendColor;
        bool alphaChanged;

        public float BorderAlpha
        {
            get
            {
                return borderAlpha;
            }
            set
            {
                if(borderAlpha != value)
                {
                    borderAlpha = value;
                    alphaChanged = true;
                }
            }
        }
        /// <summary>
        /// Setting the colour does not mark a change. A colour set after the tint was last applied
        /// reaches the materials only when BorderAlpha next changes.
        /// </summary>
        public Color BorderBlendColor
        {
            get
            {
                return borderBlendColor;
            }
            set
            {
                borderBlendColor = value;
            }
        }

        SoulcraftPanel borderLeft;
        SoulcraftPanel borderTop;
        SoulcraftPanel borderRight;
        SoulcraftPanel borderBottom;

        public ScreenBorderPanel(string leftMaterialName, string topMaterialName, string rightMaterialName, string bottomMaterialName) : base(false)
        {
            borderLeft = new SoulcraftPanel()
            {
                Identifier = "LeftPanel",
                DefaultMaterial = new Material(leftMaterialName),
                PixelSize = new Size(100, 800),
                HorizontalAlignment = HorizontalAlignmentType.Left,
                VerticalAlignment = VerticalAlignmentType.Center,
                Dynamic = true,
                IgnoreInput = true,
                HandleInput = false
            };
            Add(borderLeft);

            borderTop = new SoulcraftPanel()
            {
                Identifier = "TopPanel",
                DefaultMaterial = new Material(topMaterialName),
                PixelSize = new Size(800, 100),
                HorizontalAlignment = HorizontalAlignmentType.Center,
                VerticalAlignment = VerticalAlignmentType.Top,
                Dynamic = true,
                IgnoreInput = true,
                HandleInput = false
            };
            Add(borderTop);

            borderRight = new SoulcraftPanel()
            {
                Identifier = "RightPanel",
                DefaultMaterial = new Material(rightMaterialName),
                PixelSize = new Size(100, 800),
                HorizontalAlignment = HorizontalAlignmentType.Right,
                VerticalAlignment = VerticalAlignmentType.Center,
                Dynamic = true,
                IgnoreInput = true,
                HandleInput = false
            };
            Add(borderRight);

            borderBottom = new SoulcraftPanel()
            {
                Identifier = "BottomPanel",
                DefaultMaterial = new Material(bottomMaterialName),
                PixelSize = new Size(800, 100),
                HorizontalAlignment = HorizontalAlignmentType.Center,
                VerticalAlignment = VerticalAlignmentType.Bottom,
                Dynamic = true,
                IgnoreInput = true,
                HandleInput = false
            };
            Add(borderBottom);


            // Forces the first update to apply the tint, as long as a colour other than
            // Color.Unused is set by then.
            alphaChanged = true;
            IgnoreInput = true;
            HandleInput = false;
        }

        protected override void UpdateControl()
        {
            base.UpdateControl();

            // Color.Unused means no tint has been chosen, so the materials keep their own colour
            // and the change flag stays raised.
            if(BorderBlendColor != Color.Unused && alphaChanged)
            {
                // Alpha replaces the stored colour's A. A colour given with A 1 and BorderAlpha
                // 0.4 is applied with A 0.4.
                borderBlendColor.A = borderAlpha;
                borderLeft.DefaultMaterial.BlendColor = borderBlendColor;
                borderTop.DefaultMaterial.BlendColor = borderBlendColor;
                borderRight.DefaultMaterial.BlendColor = borderBlendColor;
                borderBottom.DefaultMaterial.BlendColor = borderBlendColor;
                alphaChanged = false;
            }
        }
    }
}
