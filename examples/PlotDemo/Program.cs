/*
 * Builds a window with two plots and a side panel. One plot is a sine curve and the other is five
 * points joined by a spline. In the side panel, a drop-down list picks the plot control or one of
 * its items for a property grid to edit. The grid shows only members marked
 * RuntimeBrowsable(true), and each edit repaints the plot.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ElveVel.Diagrams;
using ElveVel.Plots;
using ElveVel.Plots.DataSets;
using ElveVel.Plots.Elements;

namespace PlotDemo
{
    /// <summary>
    /// A plot of Math.Sin and of a few points with Spline interpolation, beside a property grid
    /// on the control or one of its items.
    /// </summary>
    public class PlotForm : Form
    {
        public PlotForm()
        {
            ExplicitFunctionPlotControl plot = new ExplicitFunctionPlotControl();
            plot.Dock = DockStyle.Fill;
            plot.Items.Add(new ExplicitFunctionPlotItem(new ContinousPlotDataSet(Math.Sin), "Sine"));
            // The values pair by position, so the points run from (-8, 2) to (7, -5).
            ExplicitFunctionPlotItem points = new ExplicitFunctionPlotItem(new DiscretePlotDataSet(
                new double[] { -8, -4, 0, 3, 7 }, new double[] { 2, 6, -3, 4, -5 }, InterpolationType.Spline), "Points");
            points.PlotLine.Pen.Color = System.Drawing.Color.Red;
            plot.Items.Add(points);

            PropertyGrid grid = new PropertyGrid();
            grid.Dock = DockStyle.Fill;
            // Mono's grid takes a new value only over one that it already holds, so it is read first.
            AttributeCollection defaultAttributes = grid.BrowsableAttributes;
            grid.BrowsableAttributes = new AttributeCollection(new RuntimeBrowsableAttribute(true));
            // The plot's property setters only store values, so an edit shows once this repaint
            // runs.
            grid.PropertyValueChanged += delegate { plot.Redraw(); };
            ComboBox choice = new ComboBox();
            choice.Dock = DockStyle.Top;
            choice.DropDownStyle = ComboBoxStyle.DropDownList;
            choice.FormattingEnabled = true;
            choice.Items.Add(plot);
            foreach (ExplicitFunctionPlotItem item in plot.Items)
            {
                choice.Items.Add(item);
            }
            choice.Format += delegate(object sender, ListControlConvertEventArgs e)
            {
                e.Value = (e.ListItem == plot) ? "Control" : e.ListItem.ToString();
            };
            choice.SelectedIndexChanged += delegate { grid.SelectedObject = choice.SelectedItem; };
            // This is set after the handler is attached, so the change fires it and the grid opens
            // on the control.
            choice.SelectedIndex = 0;
            Panel side = new Panel();
            side.Dock = DockStyle.Right;
            side.Width = 300;
            // Docking lays out controls from the last added to the first, so the grid, added first
            // with Fill, takes the space the top list leaves. The plot and the side panel follow
            // the same rule.
            side.Controls.Add(grid);
            side.Controls.Add(choice);

            this.Text = "PlotDemo";
            this.Width = 1000;
            this.Height = 600;
            this.Controls.Add(plot);
            this.Controls.Add(side);
        }

        [STAThread]
        public static void Main()
        {
            Application.Run(new PlotForm());
        }
    }
}
