/*
 * Label strip for the horizontal axis that adds only a Position setting, by default AxisGridLine;
 * the label style and creation come from LabelStripElement.
 */
using System;
using ElveVel.Diagrams;
using System.Drawing.Drawing2D;
using ElveVel.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using ElveVel.Diagrams.Shapes;
using ElveVel.Plots.Scales;
using ElveVel.Plots.Shapes;

namespace ElveVel.Plots.Elements
{
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [RuntimeBrowsable(true)]
    public class HorizontalLabelStripElement : LabelStripElement
    {
        protected HorizontalLabelStripPosition position
            = HorizontalLabelStripPosition.AxisGridLine;

        public HorizontalLabelStripElement() : base() { }

        [RuntimeBrowsable(true)]
        public HorizontalLabelStripPosition Position
        {
            get { return position; }
            set { position = value; }
        }
    }
}
