/*
 * Drives the property editors the way a property grid would, through a stub editor service that
 * fills the dialog and accepts it. The tests check which properties a RuntimeBrowsable-filtered
 * grid shows, that data sets and scales come back changed after valid input, and that refused
 * input returns the original object while the dialog shows the error in full.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ElveVel.Diagrams;
using ElveVel.Plots.DataSets;
using ElveVel.Plots.Elements;
using ElveVel.Plots.PropertyEditors;
using ElveVel.Plots.Scales;
using Xunit;

namespace ElveVel.Plots.Tests
{
    public class EditorJobTests : PlotTest
    {
        /// <summary>
        /// The property grid's editor service: fills the dialog as a user would, then presses OK.
        /// </summary>
        private class DialogService : IServiceProvider, IWindowsFormsEditorService
        {
            private Action<Form> fill;

            public DialogService(Action<Form> fill) { this.fill = fill; }

            /// <summary>
            /// Answers every service request with itself, so the editor gets this object as its
            /// IWindowsFormsEditorService.
            /// </summary>
            public object GetService(Type serviceType) { return this; }

            public DialogResult ShowDialog(Form dialog)
            {
                this.fill(dialog);
                ((EditorForm)dialog).Accept();
                // The result is whatever Accept left on the dialog, so a refused Accept returns a
                // non-OK result and the editor keeps the old value.
                return dialog.DialogResult;
            }

            /// <summary>
            /// The editors tested here are modal, so the drop-down members have nothing to do.
            /// </summary>
            public void CloseDropDown() { }

            public void DropDownControl(Control control) { }
        }

        private static object EditDataSet(object dataSet, Action<PlotDataSetForm> fill)
        {
            // The context is null, and the cast lets each test reach the form's internal boxes.
            return new PlotDataSetEditor().EditValue(null, new DialogService(dialog => fill((PlotDataSetForm)dialog)), dataSet);
        }

        [Fact]
        public void ShowsOnlyRuntimeBrowsableProperties()
        {
            ExplicitFunctionPlotItem item = Item(Math.Sin);
            TestPlot plot = NewPlot(item);
            PropertyGrid grid = new PropertyGrid();
            // Mono's grid takes a new value only over one that it already holds.
            Assert.NotNull(grid.BrowsableAttributes);
            // Only properties marked RuntimeBrowsable(true) remain in the grid.
            grid.BrowsableAttributes = new AttributeCollection(new RuntimeBrowsableAttribute(true));
            grid.SelectedObject = plot;
            // Labels sorts alphabetically and lifts properties out of their categories, so the
            // expected list is in alphabetical order.
            Assert.Equal(new[] { "BackColor", "EnableMousePan", "EnableMouseZoom", "FitLogicalFrameHeight", "LogicalFrameXMax", "LogicalFrameXMin",
                "LogicalFrameYMax", "LogicalFrameYMin", "MouseButtonsToPan", "MouseZoomFactor" }, Labels(Root(grid)));

            grid.SelectedObject = item;
            GridItem[] properties = Root(grid).GridItems.Cast<GridItem>().SelectMany(category => category.GridItems.Cast<GridItem>()).ToArray();
            Assert.Equal(new[] { "DataSet", "HorizontalGrid", "HorizontalLabelStrip", "HorizontalScale", "Name", "PlotLine", "VerticalGrid",
                "VerticalLabelStrip", "VerticalScale", "Visible" }, properties.Select(property => property.Label).OrderBy(label => label));
            Assert.Equal(new[] { "Pen", "Visible" }, Labels(properties.Single(property => property.Label == "PlotLine")));
            Assert.Equal(new[] { "Factor" }, Labels(properties.Single(property => property.Label == "VerticalScale")));
            GridItem gridElement = properties.Single(property => property.Label == "HorizontalGrid");
            Assert.Equal(new[] { "Color", "DashStyle", "Width" }, Labels(gridElement.GridItems["AuxLinePen"]));
            Assert.Contains("Color", Labels(properties.Single(property => property.Label == "VerticalLabelStrip").GridItems["BackgroundStyle"]));
        }

        private static GridItem Root(PropertyGrid grid)
        {
            // The grid exposes only its selected item, so the root is found by climbing parents.
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null)
            {
                root = root.Parent;
            }
            return root;
        }

        private static string[] Labels(GridItem parent)
        {
            // A category is replaced by its children, one level deep, so category names never
            // appear among the labels.
            return parent.GridItems.Cast<GridItem>()
                .SelectMany(child => child.GridItemType == GridItemType.Category ? child.GridItems.Cast<GridItem>() : new[] { child })
                .Select(child => child.Label).OrderBy(label => label).ToArray();
        }

        [Fact]
        public void EditsADataSetIntoDiscreteValuesThenCode()
        {
            // One point at (1, 1), with 7 left of the data and -7 right of it.
            ExplicitFunctionPlotItem item = new ExplicitFunctionPlotItem(new DiscretePlotDataSet(new double[] { 1 }, new double[] { 1 }, InterpolationType.Linear, 7, -7));
            item.DataSet = (PlotDataSet)EditDataSet(item.DataSet, dialog =>
            {
                Assert.Equal("7", dialog.leftValueBox.Text);
                dialog.argumentsBox.Text = "0 2 1";
                dialog.functionsBox.Text = "1 3 2";
                dialog.leftValueBox.Text = "-4";
                dialog.rightModeBox.SelectedItem = BeyondArgumentValues.BoundFunctionValue;
            });
            // The pairs sort to (0, 1), (1, 2), (2, 3), so linear interpolation at 0.5 gives 1.5.
            // At -1 the new left value -4 applies, and at 5 the bound function value is the last
            // one, 3.
            Assert.Equal(1.5, item.DataSet.GetValue(0.5));
            Assert.Equal(-4, item.DataSet.GetValue(-1));
            Assert.Equal(3, item.DataSet.GetValue(5));
            TestPlot plot = NewPlot(item);
            Paint(plot);
            // The first plotted point sits left of the data, so mapped back from pixels it reads
            // -4.
            Assert.Equal(-4, plot.FromPhysicalToLogical(0, (int)Math.Round(item.PlotLine.Polylines[0].Points[0].Y)).Y, 9);

            item.DataSet = (PlotDataSet)EditDataSet(item.DataSet, dialog =>
            {
                // The pairs were stored sorted, so "0 2 1" comes back as "0 1 2".
                Assert.Equal("0 1 2", dialog.argumentsBox.Text);
                dialog.typeBox.SelectedItem = PlotDataSetType.Continous;
                dialog.codeBox.Text = "Math.Sin(x) * 2";
            });
            Assert.Equal(2 * Math.Sin(1), item.DataSet.GetValue(1));
        }

        /// <summary>
        /// Each row gives input that cannot become a data set and a fragment of the expected
        /// message.
        /// </summary>
        [Theory]
        [InlineData(PlotDataSetType.Discrete, "0 1", "5", "", "one function value")]
        [InlineData(PlotDataSetType.Discrete, "0 1", "5 x", "", "'x' is not a number")]
        [InlineData(PlotDataSetType.Continous, "", "", "Math.Sin(x * 2", "does not compile")]
        public void RefusesADataSetThatCannotBeBuilt(PlotDataSetType type, string arguments, string functions, string code, string message)
        {
            PlotDataSet dataSet = new ContinousPlotDataSet(Math.Cos);
            Assert.Same(dataSet, EditDataSet(dataSet, dialog =>
            {
                dialog.typeBox.SelectedItem = type;
                dialog.argumentsBox.Text = arguments;
                dialog.functionsBox.Text = functions;
                dialog.codeBox.Text = code;
                dialog.Show();
                // Accept is pressed here so the message can be read inside the fill. The service
                // presses it again afterwards, and that press is refused as well.
                dialog.Accept();
                Assert.Contains(message, dialog.messageLabel.Text);
                // The message lies whole within what the dialog draws.
                for (Control control = dialog.messageLabel; control != dialog; control = control.Parent)
                {
                    Assert.True(control.Parent.ClientRectangle.Contains(control.Bounds));
                }
            }));
        }

        [Fact]
        public void EditsAScaleFactor()
        {
            Scale scale = new LinearScale(1);
            Scale edited = (Scale)new ScaleEditor().EditValue(null, new DialogService(dialog =>
            {
                Assert.Equal("1", ((ScaleEditor.ScaleForm)dialog).factorBox.Text);
                ((ScaleEditor.ScaleForm)dialog).factorBox.Text = "2.5";
            }), scale);
            // The typed factor 2.5 applied to 2 gives 5.
            Assert.Equal(5, edited.GetScaledValue(2));
            // "abc" cannot be parsed, so the editor returns the very scale it was given.
            Assert.Same(scale, new ScaleEditor().EditValue(null, new DialogService(dialog => ((ScaleEditor.ScaleForm)dialog).factorBox.Text = "abc"), scale));
        }
    }
}
