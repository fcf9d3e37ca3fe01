/*
 * Tests whole plots painted on a TestPlot whose drawing area spans pixels 20 to 400. They cover
 * clipping a function at the frame, discrete data beyond its points, several items and hidden
 * parts, scales, fitting the frame height, and mouse pan and zoom. Results are read from the
 * polylines, grid lines and labels kept after painting, from pixel counts of distinctive colours,
 * and from logical points mapped back from pixels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ElveVel.Diagrams.Shapes;
using ElveVel.Plots.DataSets;
using ElveVel.Plots.Elements;
using ElveVel.Plots.Shapes;
using Xunit;

namespace ElveVel.Plots.Tests
{
    public class PlotJobTests : PlotTest
    {
        [Fact]
        public void PlotsAFunctionClippedAtTheFrameWithGridsAndLabels()
        {
            ExplicitFunctionPlotItem item = Item(x => 20 * Math.Sin(x));
            item.PlotLine.Pen.Color = Color.Red;
            TestPlot plot = NewPlot(item);
            Bitmap bitmap = Paint(plot);

            // 20 sin x starts above the frame -10..10 (a lone edge point), comes back seven times
            // and ends below it; each part is drawn once.
            IList<Polyline> polylines = item.PlotLine.Polylines;
            Assert.Equal(8, polylines.Count);
            // Every middle piece enters and leaves at the top or bottom edge, pixel 20 or 400.
            for (int i = 1; i < polylines.Count - 1; i++)
            {
                Assert.Contains(polylines[i].Points.First().Y, new double[] { 20, 400 });
                Assert.Contains(polylines[i].Points.Last().Y, new double[] { 20, 400 });
            }
            Assert.All(polylines.SelectMany(polyline => polyline.Points), point => Assert.InRange(point.Y, 20, 400));
            Assert.True(CountPixels(bitmap, Color.Red) > 500);

            Assert.Equal(0, item.HorizontalGrid.AxisLine.Value);
            // The axis line at 0 is held apart from the basic lines, which run in steps of 2.
            Assert.Equal(new double[] { -10, -8, -6, -4, -2, 2, 4, 6, 8, 10 }, item.HorizontalGrid.BasicLines.Select(line => line.Value).OrderBy(v => v));
            Assert.Equal(10, item.VerticalGrid.AuxLines.Count);
            Assert.Equal(11, item.HorizontalLabelStrip.Labels.Count);
            Assert.Equal(11, item.VerticalLabelStrip.Labels.Count);
            Assert.Equal("-10", item.VerticalLabelStrip.Labels.Single(label => label.Value == -10).Text);
        }

        [Fact]
        public void PlotsDiscreteDataWithItsValuesBeyondTheData()
        {
            // Step: between two points the right-hand value; beyond the data, the given bounds.
            ExplicitFunctionPlotItem item = new ExplicitFunctionPlotItem(new DiscretePlotDataSet(
                new double[] { -5, 0, 5 }, new double[] { 1, 3, -1 }, InterpolationType.Step, 7, -7));
            TestPlot plot = NewPlot(item);
            Paint(plot);

            // Each point's pixel height is mapped back to a logical height, keeping distinct
            // values in left-to-right order.
            List<double> heights = item.PlotLine.Polylines.Single().Points
                .Select(point => plot.FromPhysicalToLogical(0, (int)Math.Round(point.Y)).Y).Distinct().ToList();
            // The value at -5 is 1, but a step takes the right-hand value, so 3 is drawn up to 0
            // and 1 never appears.
            Assert.Equal(new double[] { 7, 3, -1, -7 }, heights);
        }

        [Fact]
        public void PlotsSeveralItemsAndLeavesHiddenPartsOut()
        {
            ExplicitFunctionPlotItem sine = Item(Math.Sin);
            sine.PlotLine.Pen.Color = Color.Red;
            ExplicitFunctionPlotItem line = Item(x => x / 2);
            line.PlotLine.Pen.Color = Color.Lime;
            line.HorizontalGrid.BasicLinePen.Color = Color.Magenta;
            line.VerticalLabelStrip.Color = Color.Cyan;
            TestPlot plot = NewPlot(sine, line);
            Bitmap bitmap = Paint(plot);
            Assert.True(CountPixels(bitmap, Color.Red) > 100);
            Assert.True(CountPixels(bitmap, Color.Lime) > 100);
            Assert.True(CountPixels(bitmap, Color.Magenta) > 100);
            Assert.True(CountPixels(bitmap, Color.Cyan) > 10);

            line.HorizontalGrid.Visible = false;
            line.VerticalLabelStrip.Visible = false;
            bitmap = Paint(plot);
            // Hidden parts of the second item leave none of their colours on the picture.
            Assert.Equal(0, CountPixels(bitmap, Color.Magenta));
            Assert.Equal(0, CountPixels(bitmap, Color.Cyan));
            Assert.True(CountPixels(bitmap, Color.Lime) > 100);

            line.PlotLine.Visible = false;
            sine.Visible = false;
            bitmap = Paint(plot);
            // A hidden plot line and a hidden whole item both disappear.
            Assert.Equal(0, CountPixels(bitmap, Color.Lime));
            Assert.Equal(0, CountPixels(bitmap, Color.Red));
        }

        [Fact]
        public void ScalesChangeTheArgumentsHeightsAndLabels()
        {
            ExplicitFunctionPlotItem scaled = Item(x => x);
            scaled.HorizontalScale = new ElveVel.Plots.Scales.LinearScale(2);
            TestPlot scaledPlot = NewPlot(scaled);
            ExplicitFunctionPlotItem plain = Item(x => 2 * x);
            TestPlot plainPlot = NewPlot(plain);
            Paint(scaledPlot);
            Paint(plainPlot);
            // With horizontal factor 2, logical x maps to real 2x, so plotting x draws the same
            // points as plotting 2x unscaled.
            Assert.Equal(plain.PlotLine.Polylines[0].Points, scaled.PlotLine.Polylines[0].Points);
            Assert.Equal(plain.HorizontalLabelStrip.Labels.Select(label => 2 * label.Value), scaled.HorizontalLabelStrip.Labels.Select(label => label.Value));

            scaled.HorizontalScale = new ElveVel.Plots.Scales.LinearScale(1);
            scaled.VerticalScale = new ElveVel.Plots.Scales.LinearScale(4);
            plain.DataSet = new ContinousPlotDataSet(x => x / 4);
            Paint(scaledPlot);
            Paint(plainPlot);
            Assert.Equal(plain.PlotLine.Polylines[0].Points, scaled.PlotLine.Polylines[0].Points);
            // Vertical factor 4 against x / 4 gives the same points, with labels four times
            // larger.
            Assert.Equal(plain.VerticalLabelStrip.Labels.Select(label => 4 * label.Value), scaled.VerticalLabelStrip.Labels.Select(label => label.Value));

            // The line at x = 0 takes its value from the horizontal scale alone.
            scaled.VerticalScale = new ShiftedScale();
            Paint(scaledPlot);
            // The shift would make 0 read 100 if the vertical scale were used for the line at x =
            // 0.
            Assert.Equal(0, scaled.VerticalGrid.AxisLine.Value);
        }

        class ShiftedScale : ElveVel.Plots.Scales.Scale
        {
            public override double GetScaledValue(double value) { return value + 100; }

            public override double GetUnscaledValue(double value) { return value - 100; }
        }

        [Fact]
        public void FitsTheFrameHeightToThePlots()
        {
            ExplicitFunctionPlotItem item = Item(x => 100 * Math.Sin(x));
            TestPlot plot = NewPlot(item, Item(x => x - 200));
            plot.FitLogicalFrameHeight = true;
            Paint(plot);

            // The frame grows 5% beyond the extremes, so no plot is cut.
            Assert.InRange(plot.LogicalFrameYMax, 100, 105.001);
            Assert.InRange(plot.LogicalFrameYMin, -210 * 1.05 - 0.001, -210);
            // Nothing is clipped after fitting, so the sine is drawn in one piece.
            Assert.Single(item.PlotLine.Polylines);
        }

        [Fact]
        public void PansWithTheChosenButtonsKeepingThePointUnderTheCursor()
        {
            TestPlot plot = NewPlot(Item(Math.Sin));
            ElveVel.Drawing.Point anchor = plot.FromPhysicalToLogical(100, 100);
            plot.Down(100, 100, System.Windows.Forms.MouseButtons.Right);
            plot.Drag(173, 51);
            Assert.Equal(anchor.X, plot.FromPhysicalToLogical(173, 51).X, 9);
            Assert.Equal(anchor.Y, plot.FromPhysicalToLogical(173, 51).Y, 9);
            // After release, a bare drag, a left-button drag and a drag with panning disabled all
            // leave the frame where it was.
            plot.Up(173, 51, System.Windows.Forms.MouseButtons.Right);
            double xMin = plot.LogicalFrameXMin;
            plot.Drag(20, 20);
            plot.Down(100, 100, System.Windows.Forms.MouseButtons.Left);
            plot.Drag(150, 150);
            plot.EnableMousePan = false;
            plot.Down(100, 100, System.Windows.Forms.MouseButtons.Right);
            plot.Drag(150, 150);
            Assert.Equal(xMin, plot.LogicalFrameXMin);
        }

        [Fact]
        public void ZoomsWithTheWheelByTheFactor()
        {
            TestPlot plot = NewPlot(Item(Math.Sin));
            plot.MouseZoomFactor = 2;
            // Factor 2 halves the frame -10..10 to -5..5.
            plot.Wheel(120);
            Assert.Equal(-5, plot.LogicalFrameXMin, 9);
            Assert.Equal(5, plot.LogicalFrameYMax, 9);
            plot.Wheel(-120);
            plot.Wheel(-120);
            // Two steps out double it twice, to a width of 40.
            Assert.Equal(40, plot.LogicalFrameWidth, 9);
            plot.EnableMouseZoom = false;
            plot.Wheel(120);
            // With zoom off the wheel changes nothing, so the height stays 40.
            Assert.Equal(40, plot.LogicalFrameHeight, 9);
        }
    }
}
