/*
 * Shows terms text as a vertical list of word-wrapped labels inside a scroll panel.
 * AssignReferences hides the inherited description label and finds the scroll panel in the content
 * or creates one, and Reset and AddLine then rely on that panel. AddLine places as much of one
 * line as fits the card width and returns the words it could not place. Velocity and Reset expose
 * and clear the panel's scrolling.
 */
using System;
using Delta.UserInterface.Base;
using Delta.UserInterface.Content.Types;
using Delta.UserInterface.Controls;
using Delta.UserInterface.LayoutProperties;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.UI.Controls;
using Delta.Rendering.Basics.Fonts;
using Delta.Rendering.Enums;

namespace SoulcraftArena.UI.Cards
{
    [UICache]
    public class TermsCard : DescriptionCard
    {
        private ScrollPanel scrollablePanel;

        /// <summary>
        /// Reads 0 and ignores writes while no scroll panel is assigned.
        /// </summary>
        public float Velocity
        {
            get
            {
                return this.scrollablePanel?.Velocity ?? 0;
            }
            set
            {
                if (this.scrollablePanel != null)
                {
                    this.scrollablePanel.Velocity = value;
                }
            }
        }
        public TermsCard() : this(false) { }
        public TermsCard(bool constructFromContent) : base(constructFromContent) { }
        /// <summary>
        /// Sets both the scroll speed and the scroll position back to zero; needs AssignReferences
        /// to have set the panel.
        /// </summary>
        public void Reset()
        {
            this.scrollablePanel.Velocity = 0;
            this.scrollablePanel.ScrollValue = 0;
        }
        /// <summary>
        /// Returns the words left over after wrapping, or an empty string when the whole line was
        /// placed or the input is null or empty.
        /// </summary>
        public string AddLine(string line)
        {
            if (!String.IsNullOrEmpty(line))
            {
                SoulcraftLabel tempLabel = new SoulcraftLabel()
                {
                    HorizontalAlignment = HorizontalAlignmentType.Stretch,
                    TextVerticalAlignment = VerticalAlignmentType.Centered,
                    ScaleOrientation = ScaleOrientationType.FontSize,
                    FontColor = Color.White,
                    HandleInput = false,
                    IgnoreInput = true
                };
                var fontSize = Font.GameFontName;
                // The width is measured with the game font at the label's scaled size, so the wrap
                // point follows the size the label uses.
                Font tempFont = Font.GetFont(fontSize, Font.GetScaledFontSize(tempLabel.FontSize), RenderLayer.Text);
                float lineLength = tempFont.TextWidth(line);

                string remainingLine = "";
                // Wrapping drops words from the end one at a time: for "a b c d" the first try
                // keeps "a b c " and leaves "d "; if that is still too wide, it keeps "a b " and
                // leaves "c d ".
                if (lineLength > DrawArea.Width)
                {

                    bool newLineNotFound = false;
                    String[] words = line.Split(' ');
                    int maxIndex = words.Length - 1;
                    while (!newLineNotFound)
                    {
                        string tempLine = "";
                        remainingLine = "";
                        for (int i = 0; i < words.Length; i++)
                        {
                            if (i < maxIndex)
                            {
                                tempLine = tempLine + words[i] + " ";
                            }
                            else
                            {
                                remainingLine = remainingLine + words[i] + " ";
                            }
                        }

                        if (tempFont.TextWidth(tempLine) < DrawArea.Width)
                        {
                            line = tempLine;
                            newLineNotFound = true;
                        }
                        else
                        {
                            // When even the first word alone does not fit, the search stops and
                            // the full original line is added with nothing returned.
                            if (maxIndex > 1)
                            {
                                maxIndex--;
                            }
                            else
                            {
                                remainingLine = "";
                                newLineNotFound = true;
                            }
                        }
                    }
                }
                // The label gets either the fitted prefix, with its trailing space, or the
                // unchanged line.
                tempLabel.Text = line;
                scrollablePanel.AddContent(tempLabel);
                return remainingLine;
            }
            return "";
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            HorizontalAlignment = HorizontalAlignmentType.Centered;
            VerticalAlignment = VerticalAlignmentType.Centered;

            GetChild<Label>("DescriptionLabel", true).Visible = false;

            scrollablePanel = GetChild<ScrollPanel>("TermsScrollablePanel");
            // A panel with a 20-pixel margin on each side is built when the content does not
            // provide one, so the lines have a container to go into.
            if (scrollablePanel == null)
            {
                scrollablePanel = new ScrollPanel
                {
                    Identifier = "TermsScrollablePanel",
                    Layer = 1,
                    HorizontalAlignment = HorizontalAlignmentType.Stretch,
                    VerticalAlignment = VerticalAlignmentType.Stretch,
                    Orientation = OrientationType.Vertical,
                    PixelMargin = new Margin(20, 20, 20, 20),
                    ChildMargin = 0
                };
                Add(scrollablePanel);
            }
        }
    }
}
