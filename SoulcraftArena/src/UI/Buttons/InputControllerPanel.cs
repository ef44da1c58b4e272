namespace SoulcraftArena.UI.Buttons
{
    using Delta.UserInterface.Base;
    using Delta.UserInterface.Controls;
    using Delta.Utilities.Datatypes;
    using Delta.UserInterface.LayoutProperties;

    /// <summary>
    /// Panel elements of the ui, created from an XML-File
    /// </summary>
    public class InputControllerPanel : Panel
    {
        /// <summary>
        /// The designed size of the panel
        /// </summary>
        private Size designedSize;

        /// <summary>
        /// Design margin of the panel
        /// </summary>
        private Margin designMargin;

        /// <summary>
        /// Indicates, whether the design size & margin has been set.
        /// </summary>
        private bool designWasSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="InputControllerPanel"/> class.
        /// </summary>
        public InputControllerPanel()
            : this(false)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="InputControllerPanel"/> class.
        /// </summary>
        /// <param name="constructFromContent">if set to true, then the elements of this object will be constructed from the Content.pak.</param>
        public InputControllerPanel(bool constructFromContent)
            : base(constructFromContent)
        {
            designWasSet = false;
        }

        /// <summary>
        /// Resizes the panel and its child elements based on scaling factors.
        /// </summary>
        public void Resize()
        {
            // Until AssignReferences has stored the designed size, there is nothing to scale
            // against, so a resize before that leaves the panel untouched.
            if (designWasSet)
            {
                // Each factor maps the current size onto the design size times the pad scaler. For
                // example, a design width of 200, a scaler of 1.5 and a current width of 100 give
                // a factor of 3. Because the factor is taken from the current size, calling Resize
                // again with the same scaler gives factors of 1.
                float widthFactor = (designedSize.Width * Setup.PadScaler) / Size.Width;
                float heightFactor = (designedSize.Height * Setup.PadScaler) / Size.Height;

                // The panel itself is resized before its descendants, and every descendant is
                // scaled by the same factors.
                this.ResizeChild(this, widthFactor, heightFactor);

                this.ForEachElement((BaseElement child) =>
                {
                    this.ResizeChild(child, widthFactor, heightFactor);
                    return true;
                }, true);
            }
        }

        /// <summary>
        /// Resizes the child.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="widthFactor">The width factor.</param>
        /// <param name="heightFactor">The height factor.</param>
        private void ResizeChild(BaseElement element, float widthFactor, float heightFactor)
        {
            // A zero or negative factor, which comes from a zero current or design size, would
            // collapse or flip the element, so it is skipped.
            if (element != null && widthFactor > 0f && heightFactor > 0f)
            {
                element.Size = new Size(element.Size.Width * widthFactor, element.Size.Height * heightFactor);
                element.Margin = new Margin(element.Margin.Left * widthFactor, element.Margin.Top * heightFactor, element.Margin.Right * widthFactor, element.Margin.Bottom * heightFactor);
                if (element.DefaultMaterial != null)
                {
                    element.DefaultMaterial.Margin = new Margin(element.DefaultMaterial.Margin.Left * widthFactor, element.DefaultMaterial.Margin.Top * heightFactor, element.DefaultMaterial.Margin.Right * widthFactor, element.DefaultMaterial.Margin.Bottom * heightFactor);
                }

                if (element.DisabledMaterial != null)
                {
                    element.DisabledMaterial.Margin = new Margin(element.DisabledMaterial.Margin.Left * widthFactor, element.DisabledMaterial.Margin.Top * heightFactor, element.DisabledMaterial.Margin.Right * widthFactor, element.DisabledMaterial.Margin.Bottom * heightFactor);
                }

                if (element.ActiveMaterial != null)
                {
                    element.ActiveMaterial.Margin = new Margin(element.ActiveMaterial.Margin.Left * widthFactor, element.ActiveMaterial.Margin.Top * heightFactor, element.ActiveMaterial.Margin.Right * widthFactor, element.ActiveMaterial.Margin.Bottom * heightFactor);
                }

                // Only elements whose exact type is Label get a new font size; subclasses of Label
                // keep theirs. The size is cast to int, so it truncates: 15 * 0.9 gives 13.
                if (element.GetType() == typeof(Label))
                {
                    (element as Label).FontSize = (int)((element as Label).FontSize * heightFactor);
                }
            }
        }

        /// <summary>
        /// Assigns all references needed by the panel.
        /// </summary>
        public override void AssignReferences()
        {
            base.AssignReferences();
            // The size and margin loaded from content are taken as the design baseline that Resize
            // scales from.
            this.designedSize = this.Size;
            this.designMargin = this.Margin;
            this.designWasSet = true;
        }
    }
}
