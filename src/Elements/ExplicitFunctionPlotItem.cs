/*
 * A diagram element for one plot of an explicit function. It holds a data set and horizontal and
 * vertical scales, and owns child elements for the line, two label strips and two grids. The
 * parameterless constructor builds defaults and attaches each child with AddTo; the other
 * constructors chain to it and then replace the data set and name. Child setters detach the old
 * element with RemoveFromAll before attaching the new one. The scales and data set are plain
 * fields that are never attached.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using ElveVel.Diagrams;
using ElveVel.Drawing;
using ElveVel.Plots.DataSets;
using ElveVel.Plots.Scales;

namespace ElveVel.Plots.Elements
{
    [Serializable]
    public class ExplicitFunctionPlotItem : DiagramElement
    {
        protected string name = Text.PlotPlotName;
        protected PlotDataSet dataSet;

        protected PlotLineElement plotLine;
        protected Scale horizontalScale;
        protected Scale verticalScale;
        protected HorizontalLabelStripElement horizontalLabelStrip;
        protected VerticalLabelStripElement verticalLabelStrip;
        protected GridElement horizontalGrid;
        protected GridElement verticalGrid;

        /// <summary>
        /// Created on the first construction and then shared by every instance.
        /// </summary>
        static ContinousPlotDataSet.FunctionDelegate defaultFunction;

        public ExplicitFunctionPlotItem()
            : base()
        {
            if(defaultFunction == null)
            {
                defaultFunction = new ContinousPlotDataSet.FunctionDelegate(Constant);
            }
            // Constant always returns 0.0, so a new item plots a flat line at zero until a data
            // set is given.
            this.dataSet = new ContinousPlotDataSet(defaultFunction);
            this.plotLine = new PlotLineElement();
            this.horizontalScale = new LinearScale(1.0);
            this.verticalScale = new LinearScale(1.0);
            this.horizontalLabelStrip = new HorizontalLabelStripElement();
            this.verticalLabelStrip = new VerticalLabelStripElement();
            this.horizontalGrid = new GridElement();
            this.verticalGrid = new GridElement();
            // Each child is attached so it belongs to this element; the setters below keep one
            // attached child of each kind.
            plotLine.AddTo(this);
            horizontalLabelStrip.AddTo(this);
            horizontalGrid.AddTo(this);
            verticalGrid.AddTo(this);
            verticalLabelStrip.AddTo(this);
        }

        public ExplicitFunctionPlotItem(PlotDataSet dataSet)
            : this()
        {
            // Replaces the default data set built by the chained constructor; the value is stored
            // as given, null included.
            this.dataSet = dataSet;
        }

        public ExplicitFunctionPlotItem(PlotDataSet dataSet, string name)
            : this(dataSet)
        {
            // Without this constructor the name stays Text.PlotPlotName.
            this.name = name;
        }

        [RuntimeBrowsable(true)]
        [Description("Name of the plot")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [Description("Data set of the plot"),
        RuntimeBrowsable(true)]
        public PlotDataSet DataSet
        {
            get { return dataSet; }
            set { dataSet = value; }
        }

        [RuntimeBrowsable(true)]
        [Description("Line of the plot")]
        public PlotLineElement PlotLine
        {
            get { return plotLine; }
            set
            {
                // The new value must not be null, since AddTo is called on it after the old line
                // is detached.
                plotLine.RemoveFromAll();
                plotLine = value;
                plotLine.AddTo(this);
            }
        }

        [RuntimeBrowsable(true),
        Category("Scales"),
        Editor(typeof(ScaleEditor), typeof(UITypeEditor)),
        Description("Horizontal scale of the plot")]
        public Scale HorizontalScale
        {
            get { return horizontalScale; }
            // Scales are only stored, with no attach or detach as the child elements have.
            set { horizontalScale = value; }
        }

        [Description("Vertical scale of the plot"),
        Editor(typeof(ScaleEditor), typeof(UITypeEditor)),
        Category("Scales"),
        RuntimeBrowsable(true)]
        public Scale VerticalScale
        {
            get { return verticalScale; }
            set { verticalScale = value; }
        }

        [Category("Label strips"),
        Description("Horizontal label strip of the plot"),
        RuntimeBrowsable(true)]
        public HorizontalLabelStripElement HorizontalLabelStrip
        {
            get { return horizontalLabelStrip; }
            set
            {
                horizontalLabelStrip.RemoveFromAll();
                horizontalLabelStrip = value;
                horizontalLabelStrip.AddTo(this);
            }
        }

        [Category("Label strips"),
        Description("Vertical label strip of the plot"),
        RuntimeBrowsable(true)]
        public VerticalLabelStripElement VerticalLabelStrip
        {
            get { return verticalLabelStrip; }
            set
            {
                verticalLabelStrip.RemoveFromAll();
                verticalLabelStrip = value;
                verticalLabelStrip.AddTo(this);
            }
        }

        [Category("Grids"),
        Description("Horizontal grid of the plot")]
        [RuntimeBrowsable(true)]
        public GridElement HorizontalGrid
        {
            get { return horizontalGrid; }
            set
            {
                horizontalGrid.RemoveFromAll();
                horizontalGrid = value;
                horizontalGrid.AddTo(this);
            }
        }

        [Category("Grids"),
        Description("Vertical grid of the plot")]
        [RuntimeBrowsable(true)]
        public GridElement VerticalGrid
        {
            get { return verticalGrid; }
            set
            {
                verticalGrid.RemoveFromAll();
                verticalGrid = value;
                verticalGrid.AddTo(this);
            }
        }

        public override string ToString()
        {
            // The plot is shown by its name wherever it is converted to text.
            return name;
        }

        static double Constant(double x)
        {
            return 0.0;
        }
    }
}
