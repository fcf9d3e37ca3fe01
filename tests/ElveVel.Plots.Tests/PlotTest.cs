/*
 * Shared setup for the plot tests. A control subclass exposes its protected mouse handlers so
 * tests can feed input directly. A plot is built at a fixed 420 x 420 with the given items added
 * in order, painted into a bitmap, and the bitmap is scanned for pixels of one colour.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ElveVel.Plots;
using ElveVel.Plots.DataSets;
using ElveVel.Plots.Elements;

// Mono's Windows Forms runs one control at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ElveVel.Plots.Tests
{
    /// <summary>
    /// Joins the control as a program does: sized in code, items added, painted by DrawToBitmap.
    /// The default frame is -10..10 both ways; at 420 x 420 with 20 pixel margins a unit is 19 pixels.
    /// </summary>
    public class PlotTest
    {
        /// <summary>
        /// Raises mouse events through the protected handlers, without a window or real input.
        /// </summary>
        public class TestPlot : ExplicitFunctionPlotControl
        {
            public void Down(int x, int y, System.Windows.Forms.MouseButtons button) { OnMouseDown(new System.Windows.Forms.MouseEventArgs(button, 1, x, y, 0)); }
            public void Drag(int x, int y) { OnMouseMove(new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, x, y, 0)); }
            public void Up(int x, int y, System.Windows.Forms.MouseButtons button) { OnMouseUp(new System.Windows.Forms.MouseEventArgs(button, 1, x, y, 0)); }
            /// <summary>
            /// The wheel always turns at pixel (200, 200), so only the delta varies between calls.
            /// </summary>
            public void Wheel(int delta) { OnMouseWheel(new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, 200, 200, delta)); }
        }

        protected static TestPlot NewPlot(params ExplicitFunctionPlotItem[] items)
        {
            TestPlot plot = new TestPlot();
            plot.Width = 420;
            plot.Height = 420;
            // Items keep the order given here, and that order decides which item is drawn on top
            // when lines overlap.
            foreach (ExplicitFunctionPlotItem item in items)
            {
                plot.Items.Add(item);
            }
            return plot;
        }

        protected static ExplicitFunctionPlotItem Item(ContinousPlotDataSet.FunctionDelegate function)
        {
            return new ExplicitFunctionPlotItem(new ContinousPlotDataSet(function));
        }

        protected static Bitmap Paint(ExplicitFunctionPlotControl plot)
        {
            Bitmap bitmap = new Bitmap(plot.Width, plot.Height);
            plot.DrawToBitmap(bitmap, new Rectangle(0, 0, plot.Width, plot.Height));
            return bitmap;
        }

        protected static int CountPixels(Bitmap bitmap, Color color)
        {
            int count = 0;
            // Reads every pixel, 176,400 GetPixel calls at the default size, so it is slow on
            // large bitmaps.
            for (int x = 0; x < bitmap.Width; x++)
            {
                for (int y = 0; y < bitmap.Height; y++)
                {
                    // Compares ARGB values because Color equality also compares names, so a named
                    // colour would not match the same unnamed pixel colour.
                    if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
                    {
                        count++;
                    }
                }
            }
            return count;
        }
    }
}
