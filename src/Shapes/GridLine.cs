/*
 * Draws a grid line as a polyline of exactly two points and records the scaled value it marks.
 * Begin and End read the first and second of those points. The value is fixed at construction.
 */
using System;
using ElveVel.Diagrams.Shapes;
using Point = ElveVel.Drawing.Point;
using Pen = ElveVel.Drawing.Pen;

namespace ElveVel.Plots.Shapes
{
    /// <summary>
    /// Grid line from Begin to End that marks a scaled value.
    /// </summary>
    [Serializable]
    public class GridLine : Polyline
    {
        protected double value;

        public GridLine(Point p1, Point p2, Pen pen, double value, int zOrder)
            : base(new Point[] { p1, p2 }, pen, zOrder)
        {
            this.value = value;
        }

        public Point Begin
        {
            // Index 0 and 1 exist because the constructor always passes a two-point array.
            get { return points[0]; }
        }

        public Point End
        {
            get { return points[1]; }
        }

        public double Value
        {
            get { return value; }
        }
    }
}
