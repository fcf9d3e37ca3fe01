/*
 * Collects the lines of one grid as shapes. Each internal Add method creates a GridLine with the
 * axis, basic or auxiliary pen and the element's zOrder. It then adds the line to the shared
 * shapes list and records it in axisLine or the matching typed list. ResetDraw clears all of these
 * and resets the children before lines are added again. The pens, densities and axis flag are
 * serialized settings; the produced lines are NonSerialized, and OnDeserialized recreates their
 * lists.
 */
using System;
using System.Collections.Generic;
using ElveVel.Diagrams;
using System.Drawing.Design;
using ElveVel.Drawing;
using System.Drawing;
using System.Drawing.Drawing2D;
using ElveVel.Plots.Shapes;
using ElveVel.Plots.Scales;
using ElveVel.Diagrams.Shapes;
using System.Runtime.Serialization;
using Point = ElveVel.Drawing.Point;
using Pen = ElveVel.Drawing.Pen;

namespace ElveVel.Plots.Elements
{
    [Serializable]
    [RuntimeBrowsable(true)]
    public class GridElement : DiagramElement
    {
        [NonSerialized]
        protected GridLine axisLine;

        /// <summary>
        /// A pen is handed to each line when it is created, so assigning a new pen affects only
        /// lines added afterwards.
        /// </summary>
        protected Pen basicLinePen = new Pen(Color.Gray);

        protected Pen axisLinePen = new Pen(Color.Black);

        protected Pen auxLinePen = new Pen(Color.Gray, 1.0, DashStyle.Dash);

        protected int desiredLineDensity = 10;

        protected int desiredAuxLineDensity = 2;

        protected bool drawGridFromAxisLine = true;

        [NonSerialized]
        protected List<GridLine> auxLines = new List<GridLine>();

        [NonSerialized]
        protected List<GridLine> basicLines = new List<GridLine>();

        /// <summary>
        /// Grids use zOrder 100, below label strips at 300 and the plot line at 500.
        /// </summary>
        public GridElement() : base() { zOrder = 100; }

        [RuntimeBrowsable(true)]
        public Pen BasicLinePen
        {
            get { return basicLinePen; }
            set { basicLinePen = value; }
        }

        [RuntimeBrowsable(true)]
        public Pen AxisLinePen
        {
            get { return axisLinePen; }
            set { axisLinePen = value; }
        }

        [RuntimeBrowsable(true)]
        public Pen AuxLinePen
        {
            get { return auxLinePen; }
            set { auxLinePen = value; }
        }

        [RuntimeBrowsable(true)]
        public int DesiredLineDensity
        {
            get { return desiredLineDensity; }
            set { desiredLineDensity = value; }
        }

        [RuntimeBrowsable(true)]
        public int DesiredAuxLineDensity
        {
            get { return desiredAuxLineDensity; }
            set { desiredAuxLineDensity = value; }
        }

        [RuntimeBrowsable(true)]
        public bool DrawGridFromAxisLine
        {
            get { return drawGridFromAxisLine; }
            set { drawGridFromAxisLine = value; }
        }

        public GridLine AxisLine
        {
            get { return axisLine; }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<GridLine> BasicLines
        {
            // AsReadOnly wraps the live list, so a caller's collection also shows later additions
            // and the clearing done by ResetDraw.
            get { return basicLines.AsReadOnly(); }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<GridLine> AuxLines
        {
            get { return auxLines.AsReadOnly(); }
        }

        internal void AddAxisLine(Point p1, Point p2, double value)
        {
            GridLine gridLine =
                new GridLine(p1, p2, axisLinePen, value, zOrder);
            shapes.Add(gridLine);
            // Only the most recently added axis line is kept here, though each one stays in
            // shapes.
            axisLine = gridLine;
        }

        internal void AddBasicLine(Point p1, Point p2, double value)
        {
            GridLine gridLine =
                new GridLine(p1, p2, basicLinePen, value, zOrder);
            shapes.Add(gridLine);
            basicLines.Add(gridLine);
        }

        internal void AddAuxLine(Point p1, Point p2, double value)
        {
            GridLine gridLine =
                new GridLine(p1, p2, auxLinePen, value, zOrder);
            shapes.Add(gridLine);
            auxLines.Add(gridLine);
        }

        internal override void ResetDraw()
        {
            // Shapes and the typed lists are cleared together so that they always hold the same
            // lines.
            shapes.Clear();
            auxLines.Clear();
            basicLines.Clear();
            axisLine = null;
            foreach (DiagramElement element in children)
            {
                element.ResetDraw();
            }
        }

        [OnDeserialized]
        protected void OnDeserialized(StreamingContext context)
        {
            // Field initializers do not run on deserialization, so these NonSerialized lists would
            // otherwise be null; axisLine stays null until an axis line is added.
            auxLines = new List<GridLine>();
            basicLines = new List<GridLine>();
        }
    }
}
