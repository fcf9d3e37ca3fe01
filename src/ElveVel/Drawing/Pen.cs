/*
 * Holds a pen's colour, width and dash style in fields that can be saved and edited in a property
 * grid. It makes a System.Drawing.Pen from them on demand. Parts that are never set stay black,
 * 1.0 wide and solid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using ElveVel.Diagrams;

namespace ElveVel.Drawing
{
    /// <summary>
    /// Serializable pen description, turned into a System.Drawing.Pen for each drawing.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Pen
    {
        Color color = Color.Black;
        double width = 1.0;
        DashStyle dashStyle = DashStyle.Solid;

        public Pen() { }

        public Pen(Color color) : this()
        {
            this.color = color;
        }

        /// <summary>
        /// Chains through Pen(color) to Pen(), so the field defaults apply before the given values
        /// replace them.
        /// </summary>
        public Pen(Color color, double width, DashStyle dashStyle) : this(color)
        {
            this.width = width;
            this.dashStyle = dashStyle;
        }

        [RuntimeBrowsable(true)]
        public Color Color
        {
            get { return this.color; }
            set { this.color = value; }
        }

        [RuntimeBrowsable(true)]
        public double Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        [RuntimeBrowsable(true)]
        public DashStyle DashStyle
        {
            get { return this.dashStyle; }
            set { this.dashStyle = value; }
        }

        /// <summary>
        /// The caller disposes of the System.Drawing.Pen it gets.
        /// </summary>
        public static implicit operator System.Drawing.Pen(Pen pen)
        {
            // A new pen is made each time, so an edit to this object shows on the next draw. The
            // width narrows from double to float.
            System.Drawing.Pen systemPen = new System.Drawing.Pen(pen.color, (float)pen.width);
            systemPen.DashStyle = pen.dashStyle;
            return systemPen;
        }
    }
}
