using Delta.Rendering.Basics.Materials;
using Delta.Utilities.Datatypes;
using Delta.UserInterface.Components.Rendering;
using Delta.UserInterface.Components.Monogui;
using Delta.UserInterface.Components;
using Delta.UserInterface.Components.DataType;

namespace SoulcraftArena.Level
{
    /// <summary>
    /// A hint can be a star or something else.
    /// </summary>
    public class Hint
    {
        /// <summary>
        /// The hint type.
        /// </summary>
        public HintType HintType
        {
            get;set;
        }

        /// <summary>
        /// The hint alignment.
        /// </summary>
        public HintAlignment HintAlignment
        {
            get;set;
        }

        /// <summary>
        /// The material used to draw the hint, given by the constructor and replaceable afterwards.
        /// </summary>
        public Material2DColored HintMaterial
        {
            get; set;
        }

        /// <summary>
        /// Creates a new hint.
        /// </summary>
        /// <param name="hintType">The hint type.</param>
        /// <param name="hintAlignment">The hint alignment.</param>
        /// <param name="hintMaterial">The hint material.</param>
        public Hint(HintType hintType, HintAlignment hintAlignment, Material2DColored hintMaterial)
        {
            this.HintType = hintType;
            this.HintAlignment = hintAlignment;
            this.HintMaterial = hintMaterial;
        }
    }
}
