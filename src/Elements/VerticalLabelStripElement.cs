/*
 * Label strip for the vertical axis that adds only a Position setting, by default AxisGridLine;
 * the label style and creation come from LabelStripElement.
 */
using System;
using ElveVel.Diagrams;
using System.Security.Permissions;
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
    public class VerticalLabelStripElement : LabelStripElement
    {
        private VerticalLabelStripPosition position
            = VerticalLabelStripPosition.AxisGridLine;

        public VerticalLabelStripElement()
            : base()
        {
        }

        [RuntimeBrowsable(true)]
        public VerticalLabelStripPosition Position
        {
            get { return position; }
            set { position = value; }
        }
    }
}
