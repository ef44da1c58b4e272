/*
 * Draws a line chart of several data series, plus a white line of their summed values, at fixed
 * screen coordinates, with a legend underneath. Each GraphEntryData is matched to the series with
 * the same index. VerticalLength and HorizontalLength must be set before Draw, because they scale
 * the values and the spacing. A series whose color is Unused gets no line, no share of the sum and
 * no legend row.
 */
namespace SoulcraftArena.UI
{
    using Delta.Rendering.Basics.Drawing;
    using Delta.Rendering.Basics.Fonts;
    using Delta.Rendering.Enums;
    using Delta.Utilities.Datatypes;
    using Delta.Utilities.Helpers;

    public class Graph
    {
        private int maxEntries;
        private readonly GraphEntryData[] graphEntryData;

        /// <summary>
        /// The value shown at the top grid line. The plot is 0.25 units tall, so a sample equal to
        /// this value rises from y 0.5 to y 0.25.
        /// </summary>
        public float VerticalLength { get; set; }
        /// <summary>
        /// Samples across the plot width. Draw truncates it to an int for the sample count, but the
        /// fraction still sets the spacing.
        /// </summary>
        public float HorizontalLength { get; set; }

        public Graph(int setMaxEntries, GraphEntryData[] setGraphEntryData)
        {
            this.maxEntries = setMaxEntries;
            this.graphEntryData = setGraphEntryData;
        }

        public void Draw(DataHistory<float>[] results)
        {
            Font font = Font.GetDefaultFont(RenderLayer.Layer8);
            
            // Draw lines
            Line.Draw(new Point(0.125f, 0.25f), new Point(0.125f, 0.5f), Color.Black);
            Line.Draw(new Point(0.125f, 0.5f), new Point(1, 0.5f), Color.Black);
            
            // Draw text
            font.Write(new Point(0.1f, 0.5f), "0");
            
            // Vertical axis labels and horizontal grid lines
            for (int i = 0; i < 4; i++)
            {
                // Labels the quarters from the top down. With VerticalLength 8, i=0 writes 8.00 at
                // y 0.25 and i=3 writes 2.00 at y 0.4375.
                float value = (4 - i) / 4f * this.VerticalLength;
                float ypos = 0.25f + 0.0625f * i;
                
                font.Write(new Point(0.1f, ypos), value.ToString("0.00"));
                Line.Draw(new Point(0.125f, ypos), new Point(1, ypos), Color.Black);
            }
            
            // Dots and Lines
            float distanceBetweenDots = 0.875f / this.HorizontalLength;
            // For example, HorizontalLength 10 gives a step of 0.0875 and ten segments that end at
            // x 1.0.
            int fullEntries = (int)this.HorizontalLength;
            Point TrafficPrevious = new Point(0.125f, 0.5f);
            // Holds one running end point per series, all starting at the origin, so each series
            // is drawn as joined segments.
            Point[] DataPoints = new Point[results.Length];
            
            for (int i = 0; i < results.Length; i++)
            {
                DataPoints[i] = new Point(0.125f, 0.5f);
            }
            
            for (int i = 0; i < fullEntries; i++)
            {
                float totalResult = 0f;
                
                for (int j = 0; j < results.Length; j++)
                {
                    // graphEntryData[j] describes results[j], so graphEntryData needs at least as
                    // many entries as results.
                    if (this.graphEntryData[j].Color == Color.Unused) continue;
                    
                    // Scales the sample to screen units and subtracts it from 0.5, since y grows
                    // downward. A value of 4 with VerticalLength 8 gives 0.125, drawn at y 0.375.
                    float result = results[j][i] * 0.25f / this.VerticalLength;
                    Point CurrentPoint = new Point(DataPoints[j].X + distanceBetweenDots, 0.5f - result);
                    
                    if (this.graphEntryData[j].AddToTraffic)
                    {
                        // Stacks the flagged series, so the white line can rise above the top grid
                        // line.
                        totalResult += result;
                    }
                    
                    Line.Draw(DataPoints[j], CurrentPoint, this.graphEntryData[j].Color);
                    DataPoints[j] = CurrentPoint;
                }

                Point NewTrafficPoint = new Point(TrafficPrevious.X + distanceBetweenDots, 0.5f - totalResult);
                Line.Draw(TrafficPrevious, NewTrafficPoint, Color.White);
                TrafficPrevious = NewTrafficPoint;
            }
            
            int drawnEntries = 0;
            
            for (int i = 0; i < this.graphEntryData.Length; i++)
            {
                // Unused series are skipped without a row, so the legend has no gaps.
                if (this.graphEntryData[i].Color == Color.Unused) continue;
                
                font.Write(new Point(0.5f, 0.55f + drawnEntries * 0.015f), this.graphEntryData[i].Name, this.graphEntryData[i].Color);
                drawnEntries++;
            }
        }
    }

    public struct GraphEntryData
    {
        public string Name;
        public Color Color;
        public bool AddToTraffic;

        public GraphEntryData(string setName, Color setColor, bool setAddToTraffic)
        {
            this.Name = setName;
            this.Color = setColor;
            this.AddToTraffic = setAddToTraffic;
        }
    }
}
