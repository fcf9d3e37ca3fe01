/*
 * Draws an open line through its own list of points, with a pen converted afresh on each draw.
 * Points gives a read-only view of that same list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Point = ElveVel.Drawing.Point;
using Pen = ElveVel.Drawing.Pen;

namespace ElveVel.Diagrams.Shapes
{
    /// <summary>
    /// Joined segments through the points, drawn in the pen; under two points it draws nothing.
    /// </summary>
    [Serializable]
    public class Polyline : DiagramShape
    {
        protected List<Point> points;

        protected Pen pen;

        public Polyline(ICollection<Point> points, Pen pen, int zOrder)
            : base(zOrder)
        {
            // Because the points are copied into a new list, later additions to or removals from
            // the caller's collection don't change the line.
            this.points = new List<Point>(points);
            this.pen = pen;
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<Point> Points
        {
            get { return points.AsReadOnly(); }
        }

        public override void Draw(Graphics graphics)
        {
            // Graphics.DrawLines needs at least two points, so fewer draw nothing.
            if (points.Count < 2)
            {
                return;
            }
            using (System.Drawing.Pen systemPen = pen)
            {
                graphics.DrawLines(systemPen, points.ConvertAll<PointF>(delegate(Point point) { return point; }).ToArray());
            }
        }
    }
}
