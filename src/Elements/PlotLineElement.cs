/*
 * Holds the pen for a plotted curve and stores each point collection passed to AddPolyline as a
 * Polyline shape at zOrder 500. Polylines returns a new read-only list of the shapes cast to
 * Polyline, built on each call.
 */
using System;
using System.Collections.Generic;
using ElveVel.Diagrams;
using System.Drawing.Design;
using ElveVel.Drawing;
using System.Drawing;
using System.Drawing.Drawing2D;
using ElveVel.Plots.Scales;
using ElveVel.Diagrams.Shapes;
using ElveVel.Plots.Shapes;
using Point = ElveVel.Drawing.Point;
using Pen = ElveVel.Drawing.Pen;
using Polyline = ElveVel.Diagrams.Shapes.Polyline;

namespace ElveVel.Plots.Elements
{
    [Serializable]
    [RuntimeBrowsable(true)]
    public class PlotLineElement : DiagramElement
    {
        private Pen pen = new Pen();

        public PlotLineElement() : base() { zOrder = 500; }

        [RuntimeBrowsable(true)]
        public Pen Pen
        {
            get { return pen; }
            set { pen = value; }
        }

        internal void AddPolyline(ICollection<Point> points)
        {
            // The pen is handed over when the polyline is created, so assigning a new pen affects
            // only polylines added afterwards.
            shapes.Add(new Polyline(points, pen, zOrder));
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<Polyline> Polylines
        {
            get 
            {
                return shapes.ConvertAll<Polyline>(
                    delegate (DiagramShape shape) { return (Polyline)shape; })
                    .AsReadOnly(); 
            }
        }
    }
}
