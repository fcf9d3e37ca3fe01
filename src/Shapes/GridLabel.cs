/*
 * Adds to a plain label the number its grid line marks. The number is set once in the constructor
 * and can only be read. It stays separate from the displayed text, so code can find a label by its
 * number without parsing what is drawn.
 */
using System;
using System.Drawing;
using ElveVel.Diagrams.Shapes;
using Point = ElveVel.Drawing.Point;
using Brush = ElveVel.Drawing.Brush;

namespace ElveVel.Plots.Shapes
{
    /// <summary>
    /// Label of a grid line, showing the value that the line marks.
    /// </summary>
    [Serializable]
    public class GridLabel : Label
    {
        protected double value;

        public GridLabel(Point position, int margin, ContentAlignment alignment, Font font, Color color,
            Brush backgroundStyle, string text, double value, bool vertical, int zOrder)
            : base(position, margin, alignment, font, color, backgroundStyle, text, vertical, zOrder)
        {
            this.value = value;
        }

        public double Value
        {
            get { return value; }
        }
    }
}
