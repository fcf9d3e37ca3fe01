using System;
using System.ComponentModel;
using System.Drawing;
using ElveVel.Diagrams;

namespace ElveVel.Drawing
{
    /// <summary>
    /// Serializable solid fill, turned into a System.Drawing.Brush for each drawing; a transparent
    /// colour fills nothing.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Brush
    {
        Color color;

        public Brush(Color color)
        {
            this.color = color;
        }

        [RuntimeBrowsable(true)]
        public Color Color
        {
            get { return this.color; }
            set { this.color = value; }
        }

        /// <summary>
        /// The caller disposes of the System.Drawing.Brush it gets.
        /// </summary>
        public static implicit operator System.Drawing.Brush(Brush brush)
        {
            return new SolidBrush(brush.color);
        }
    }
}
