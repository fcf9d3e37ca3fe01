/*
 * Tests the parts of a plot item on a painted TestPlot whose drawing area runs from pixel 20 to
 * 400 in both directions. The parts are label strips and their placement, thinning and style,
 * grids by density, replaced parts, and items saved and restored with BinaryFormatter. Assertions
 * read positions and values off the shapes each part keeps after painting, and count pixels of a
 * part's colour in the returned bitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using ElveVel.Plots.DataSets;
using ElveVel.Plots.Elements;
using ElveVel.Plots.Shapes;
using Xunit;

namespace ElveVel.Plots.Tests
{
    public class PartJobTests : PlotTest
    {
        /// <summary>
        /// Expected pixel: the border gives 20 or 400 and the axis at 0 gives 210. The lines at
        /// plus or minus 10 lie about 17.3 pixels inside, giving 37 and 382.
        /// </summary>
        [Theory]
        [InlineData(HorizontalLabelStripPosition.UpperBorder, VerticalLabelStripPosition.LeftBorder, 20)]
        [InlineData(HorizontalLabelStripPosition.LowerBorder, VerticalLabelStripPosition.RightBorder, 400)]
        [InlineData(HorizontalLabelStripPosition.AxisGridLine, VerticalLabelStripPosition.AxisGridLine, 210)]
        [InlineData(HorizontalLabelStripPosition.HighestGridLine, VerticalLabelStripPosition.LeftmostGridLine, 37)]
        [InlineData(HorizontalLabelStripPosition.LowestGridLine, VerticalLabelStripPosition.RightmostGridLine, 382)]
        public void PlacesTheLabelStripsAtTheirPositions(HorizontalLabelStripPosition horizontal, VerticalLabelStripPosition vertical, int expected)
        {
            // In the frame -11..11 the outer grid lines, at 10, lie 380 / 22 pixels inside the border.
            ExplicitFunctionPlotItem item = Item(Math.Sin);
            item.HorizontalLabelStrip.Position = horizontal;
            item.VerticalLabelStrip.Position = vertical;
            TestPlot plot = NewPlot(item);
            plot.LogicalFrameXMin = plot.LogicalFrameYMin = -11;
            plot.LogicalFrameXMax = plot.LogicalFrameYMax = 11;
            Paint(plot);
            Assert.All(item.HorizontalLabelStrip.Labels, label => Assert.Equal(expected, label.LabelBox.Top));
            Assert.All(item.VerticalLabelStrip.Labels, label => Assert.Equal(expected, label.LabelBox.Left));
            // Grid lines from -10 to 10 in steps of 2 give 11 labels.
            Assert.Equal(11, item.HorizontalLabelStrip.Labels.Count);
        }

        [Fact]
        public void ThinsOverlappingLabelsAndShowsOneOriginLabel()
        {
            ExplicitFunctionPlotItem item = Item(Math.Sin);
            TestPlot plot = NewPlot(item);
            Paint(plot);
            Assert.True(item.HorizontalLabelStrip.Labels.All(label => label.Visible));
            // With both strips on the axes, the vertical strip hides its own 0 label so the origin
            // is labelled once.
            Assert.Equal(new double[] { 0 }, item.VerticalLabelStrip.Labels.Where(label => !label.Visible).Select(label => label.Value));

            item.VerticalLabelStrip.Position = VerticalLabelStripPosition.LeftBorder;
            Paint(plot);
            // Away from the axis the vertical strip has no shared origin, so all its labels show
            // again.
            Assert.True(item.VerticalLabelStrip.Labels.All(label => label.Visible));

            // 8 pixels between grid lines: only labels a whole number of steps from zero stay.
            plot.Width = plot.Height = 120;
            Paint(plot);
            foreach (LabelStripElement strip in new LabelStripElement[] { item.HorizontalLabelStrip, item.VerticalLabelStrip })
            {
                List<double> shown = strip.Labels.Where(label => label.Visible).Select(label => label.Value).ToList();
                // Zero always survives the thinning, and what stays is symmetric about it.
                Assert.Contains(0.0, shown);
                Assert.InRange(shown.Count, 3, 7);
                Assert.All(shown, value => Assert.Contains(-value, shown));
            }
        }

        [Fact]
        public void DrawsLabelsInTheStripStyle()
        {
            ExplicitFunctionPlotItem item = Item(Math.Sin);
            TestPlot plot = NewPlot(item);
            Paint(plot);
            // The label at 2 is taken as a reference before the style changes.
            GridLabel plain = item.HorizontalLabelStrip.Labels.Single(label => label.Value == 2);

            item.HorizontalLabelStrip.Margin = 5;
            item.HorizontalLabelStrip.Font = new Font(Text.DefaultFontName, 26);
            item.HorizontalLabelStrip.Alignment = ContentAlignment.TopLeft;
            item.HorizontalLabelStrip.Color = Color.Lime;
            item.HorizontalLabelStrip.BackgroundStyle = new ElveVel.Drawing.Brush(Color.Yellow);
            Bitmap bitmap = Paint(plot);
            GridLabel styled = item.HorizontalLabelStrip.Labels.Single(label => label.Value == 2);
            Assert.True(styled.LabelBoxHeight > 1.5 * plain.LabelBoxHeight);
            // The line at 2 lies at 20 + 12 / 20 * 380 = 248 and the axis at 210, so TopLeft
            // alignment puts the box's right and bottom edges on that point.
            Assert.Equal(new Rectangle(248 - styled.LabelBoxWidth, 210 - styled.LabelBoxHeight, styled.LabelBoxWidth, styled.LabelBoxHeight), styled.LabelBox);
            Assert.True(CountPixels(bitmap, Color.Lime) > 50);
            Assert.True(CountPixels(bitmap, Color.Yellow) > 1000);

            item.HorizontalLabelStrip.Vertical = true;
            Paint(plot);
            GridLabel turned = item.HorizontalLabelStrip.Labels.Single(label => label.Value == 2);
            // Turning the label upright swaps its box's width and height.
            Assert.Equal(styled.LabelBoxWidth, turned.LabelBoxHeight);
            Assert.Equal(styled.LabelBoxHeight, turned.LabelBoxWidth);
        }

        [Fact]
        public void DrawsGridsByDensityFromTheAxisInTheirPens()
        {
            ExplicitFunctionPlotItem item = Item(Math.Sin);
            item.PlotLine.Visible = false;
            item.VerticalGrid.DesiredLineDensity = 4;
            item.VerticalGrid.DesiredAuxLineDensity = 5;
            item.HorizontalGrid.DrawGridFromAxisLine = false;
            item.HorizontalGrid.BasicLinePen = new ElveVel.Drawing.Pen(Color.Lime, 3, DashStyle.Solid);
            item.VerticalGrid.AxisLinePen.Color = Color.Blue;
            item.VerticalGrid.AuxLinePen.Color = Color.Red;
            TestPlot plot = NewPlot(item);
            Bitmap bitmap = Paint(plot);

            // A density of 4 gives steps of 5. The axis line at 0 is held apart, so it is not
            // among the basic lines.
            Assert.Equal(new double[] { -10, -5, 5, 10 }, item.VerticalGrid.BasicLines.Select(line => line.Value).OrderBy(v => v));
            // The basic lines split -10..10 into four spans, and a density of 5 puts four aux
            // lines in each, 16 in all.
            Assert.Equal(16, item.VerticalGrid.AuxLines.Count);
            // Without drawing from the axis there is no separate axis line, and 0 is an ordinary
            // basic line.
            Assert.Null(item.HorizontalGrid.AxisLine);
            Assert.Contains(0.0, item.HorizontalGrid.BasicLines.Select(line => line.Value));
            // Eleven horizontal basic lines, each 3 pixels wide and more than 300 long.
            Assert.True(CountPixels(bitmap, Color.Lime) > 11 * 3 * 300);
            Assert.True(CountPixels(bitmap, Color.Blue) > 300);
            Assert.True(CountPixels(bitmap, Color.Red) > 16 * 150);
        }

        [Fact]
        public void TakesAGridLineStepsAwayFromTheLowestAsTheLineAtZero()
        {
            // From -1 in steps of 0.2, the fifth line misses 0 by a floating-point residue.
            ExplicitFunctionPlotItem item = Item(x => 0);
            item.HorizontalGrid.DrawGridFromAxisLine = false;
            item.VerticalGrid.DrawGridFromAxisLine = false;
            TestPlot plot = NewPlot(item);
            plot.LogicalFrameXMin = plot.LogicalFrameYMin = -1;
            plot.LogicalFrameXMax = plot.LogicalFrameYMax = 1;
            Paint(plot);
            // The line nearest zero is taken as the axis and drawn at pixel 210, the middle of
            // 20..400.
            Assert.Equal(210, item.VerticalGrid.AxisLine.Begin.X, 9);
            Assert.Equal(new[] { "-1", "-0.8", "-0.6", "-0.4", "-0.2", "0", "0.2", "0.4", "0.6", "0.8", "1" },
                item.VerticalLabelStrip.Labels.OrderBy(label => label.Value).Select(label => label.Text));
            Assert.Contains("0", item.HorizontalLabelStrip.Labels.Where(label => label.Visible).Select(label => label.Text));
            // Labels are printed as short decimals, never in exponent form.
            Assert.All(item.HorizontalLabelStrip.Labels, label => Assert.DoesNotContain("E", label.Text));
            Assert.True(item.HorizontalLabelStrip.Labels.Count(label => label.Visible) > 2);
        }

        [Fact]
        public void ReplacedPartsAreDrawnNoMore()
        {
            ExplicitFunctionPlotItem item = Item(Math.Sin);
            item.PlotLine.Pen.Color = Color.Red;
            item.HorizontalGrid.BasicLinePen.Color = Color.Magenta;
            item.VerticalLabelStrip.Color = Color.Cyan;
            TestPlot plot = NewPlot(item);
            Bitmap bitmap = Paint(plot);
            Assert.True(CountPixels(bitmap, Color.Red) > 100);

            PlotLineElement oldLine = item.PlotLine;
            item.PlotLine = new PlotLineElement();
            item.PlotLine.Pen = new ElveVel.Drawing.Pen(Color.Lime);
            item.HorizontalGrid = new GridElement();
            item.VerticalLabelStrip = new VerticalLabelStripElement();
            bitmap = Paint(plot);
            // None of the replaced parts' colours are left in the picture.
            Assert.Equal(0, CountPixels(bitmap, Color.Red));
            Assert.Equal(0, CountPixels(bitmap, Color.Magenta));
            Assert.Equal(0, CountPixels(bitmap, Color.Cyan));
            Assert.True(CountPixels(bitmap, Color.Lime) > 100);
            // The new strip is filled on the next paint, with the usual 11 labels.
            Assert.Equal(11, item.VerticalLabelStrip.Labels.Count);
        }

        [Fact]
        public void SavedItemsComeBackWithTheirDiscreteValuesOnly()
        {
            ExplicitFunctionPlotItem discrete = new ExplicitFunctionPlotItem(new DiscretePlotDataSet(
                new double[] { -5, 0, 5 }, new double[] { 1, 3, -1 }, InterpolationType.Spline), "Points");
            ExplicitFunctionPlotItem continous = Item(Math.Sin);
            continous.PlotLine.Pen.Color = Color.Red;
            TestPlot plot = NewPlot(discrete, continous);
            Paint(plot);

            TestPlot restoredPlot = NewPlot(RoundTrip(discrete), RoundTrip(continous));
            Bitmap bitmap = Paint(restoredPlot);
            ExplicitFunctionPlotItem restored = restoredPlot.Items[0];
            Assert.Equal("Points", restored.Name);
            // The discrete item's points and grid come back equal, while the continuous item's red
            // line is no longer drawn.
            Assert.Equal(discrete.PlotLine.Polylines[0].Points, restored.PlotLine.Polylines[0].Points);
            Assert.Equal(discrete.HorizontalGrid.BasicLines.Count, restored.HorizontalGrid.BasicLines.Count);
            Assert.Equal(0, CountPixels(bitmap, Color.Red));

            // The restored item knows its parts again, so a replaced part is detached.
            restored.PlotLine.Pen.Color = Color.Red;
            Assert.True(CountPixels(Paint(restoredPlot), Color.Red) > 100);
            restored.PlotLine = new PlotLineElement();
            Assert.Equal(0, CountPixels(Paint(restoredPlot), Color.Red));
        }

        private static ExplicitFunctionPlotItem RoundTrip(ExplicitFunctionPlotItem item)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, item);
                // The stream is rewound so Deserialize reads from the start, giving a separate
                // copy of the item.
                stream.Position = 0;
                return (ExplicitFunctionPlotItem)new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
