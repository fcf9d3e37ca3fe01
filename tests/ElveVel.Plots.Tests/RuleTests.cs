/*
 * Checks the plot's observable rules. These cover mapping between logical and pixel coordinates,
 * drawing order and visibility, skipping arguments where the function throws, and interpolation of
 * discrete data. For discrete data the tests cover linear, step and spline interpolation, unsorted
 * input, values beyond the data range, and arguments generated from a start and a step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ElveVel.Plots.DataSets;
using ElveVel.Plots.Elements;
using Xunit;

namespace ElveVel.Plots.Tests
{
    public class RuleTests : PlotTest
    {
        [Fact]
        public void MapsTheLogicalFrameOntoTheAreaWithinTheMargins()
        {
            // The mapping follows the width set after construction, so the 620 pixel width applies
            // to the next calls.
            TestPlot plot = NewPlot();
            plot.Width = 620;
            // Horizontally 580 pixels span 20 units, so a unit is 29 pixels, while vertically it
            // stays 19. Logical -10 lands at the left and bottom margins.
            Assert.Equal(new ElveVel.Drawing.Point(20, 400), plot.FromLogicalToPhysical(-10, -10));
            Assert.Equal(new ElveVel.Drawing.Point(600, 20), plot.FromLogicalToPhysical(10, 10));
            // Worked example: (455 - 20) / 29 = 15, and -10 + 15 = 5. (400 - 191) / 19 = 11, and
            // -10 + 11 = 1.
            Assert.Equal(new ElveVel.Drawing.Point(5, 1), plot.FromPhysicalToLogical(455, 191));
            // Equal points hash alike, and a point that is null equals null alone.
            Assert.Contains(plot.FromLogicalToPhysical(10, 10), new HashSet<ElveVel.Drawing.Point> { new ElveVel.Drawing.Point(600, 20) });
            ElveVel.Drawing.Point none = null;
            Assert.True(none == null);
            Assert.False(none != null);
        }

        [Fact]
        public void DrawsByZOrderThenInTheOrderAdded()
        {
            ExplicitFunctionPlotItem red = Item(x => 0);
            red.PlotLine.Pen.Color = Color.Red;
            ExplicitFunctionPlotItem blue = Item(x => 0);
            blue.PlotLine.Pen.Color = Color.Blue;
            blue.HorizontalGrid.AxisLinePen.Color = Color.Lime;
            TestPlot plot = NewPlot(red, blue);
            // Both plot lines lie on the axis lines: the later item's line is on top.
            Assert.Equal(Color.Blue.ToArgb(), Paint(plot).GetPixel(100, 210).ToArgb());
            plot.Items.Remove(blue);
            Assert.Equal(Color.Red.ToArgb(), Paint(plot).GetPixel(100, 210).ToArgb());
            red.PlotLine.Visible = false;
            // With no visible plot line left, the pixel shows the black axis line underneath.
            Assert.Equal(Color.Black.ToArgb(), Paint(plot).GetPixel(100, 210).ToArgb());
        }

        [Fact]
        public void SkipsArgumentsWhereTheFunctionFails()
        {
            // The function throws for every negative argument.
            ExplicitFunctionPlotItem item = Item(x => x < 0 ? throw new ArgumentException() : x);
            TestPlot plot = NewPlot(item);
            Paint(plot);
            // Logical 0 maps to pixel 20 + 10 * 19 = 210. The failing left half adds no points, so
            // one polyline starts near the middle.
            Assert.InRange(item.PlotLine.Polylines.Single().Points[0].X, 210, 212);
        }

        [Fact]
        public void InterpolatesDiscreteData()
        {
            double[] arguments = { 0, 2, 4, 6 };
            double[] values = { 0, 2, 6, 4 };
            DiscretePlotDataSet linear = new DiscretePlotDataSet(arguments, values, InterpolationType.Linear);
            // At 3, halfway between (2, 2) and (4, 6), the linear value is 4.
            Assert.Equal(4, linear.GetValue(3));
            Assert.Equal(6, linear.GetValue(4));
            DiscretePlotDataSet step = new DiscretePlotDataSet(arguments, values, InterpolationType.Step);
            // Between 2 and 4, step interpolation takes 6, the value at the right-hand point.
            Assert.Equal(6, step.GetValue(2.5));
            DiscretePlotDataSet spline = new DiscretePlotDataSet(arguments, values, InterpolationType.Spline);
            Assert.Equal(2, spline.GetValue(2));
            // Hermite at the middle: (2 + 6) / 2 + (tangent 6 - tangent 2) / 16 with tangents 6 and 2.
            Assert.Equal(4.25, spline.GetValue(3), 9);
            // Between (4, 6) and (6, 4) the spline value stays within the two neighbouring values.
            Assert.InRange(spline.GetValue(5), 4, 6);
            // Pairs given out of argument order stay together.
            DiscretePlotDataSet shuffled = new DiscretePlotDataSet(new double[] { 4, 0, 6, 2 }, new double[] { 6, 0, 4, 2 }, InterpolationType.Linear);
            // Once sorted, the pairs are (0,0), (2,2), (4,6) and (6,4), so 3 still gives 4.
            Assert.Equal(4, shuffled.GetValue(3));
            // Below the data the sorted first value, 0, is returned, not the first value given,
            // which is 6.
            Assert.Equal(0, shuffled.GetValue(-1));
        }

        [Fact]
        public void AnswersBeyondTheDataWithTheBoundValues()
        {
            double[] arguments = { 0, 2 };
            double[] values = { 5, 9 };
            // Each interpolation type must follow the same bound rules.
            foreach (InterpolationType type in Enum.GetValues(typeof(InterpolationType)))
            {
                DiscretePlotDataSet bounded = new DiscretePlotDataSet(arguments, values, type);
                Assert.Equal(5, bounded.GetValue(-1));
                Assert.Equal(9, bounded.GetValue(3));
                // The two extra arguments replace the values returned below and above the data.
                DiscretePlotDataSet given = new DiscretePlotDataSet(arguments, values, type, -1, 1);
                Assert.Equal(-1, given.GetValue(-1));
                Assert.Equal(1, given.GetValue(3));
            }
        }

        [Fact]
        public void GivesOneArgumentToEachValueFromAStartAndStep()
        {
            double[] values = Enumerable.Range(0, 10).Select(i => (double)i * i).ToArray();
            // Ten values get the arguments 0, 0.1, and so on up to 0.9.
            DiscretePlotDataSet dataSet = new DiscretePlotDataSet(0, 0.1, values, InterpolationType.Linear);
            // 0.85 lies halfway between 0.8 (64) and 0.9 (81), giving 72.5.
            Assert.Equal(72.5, dataSet.GetValue(0.85), 9);
            // 0.95 is past the last argument, 0.9, so the last value, 81, is returned.
            Assert.Equal(81, dataSet.GetValue(0.95));
            Assert.Equal(81, dataSet.GetValue(1.5));
        }
    }
}
