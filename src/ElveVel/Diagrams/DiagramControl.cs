using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ElveVel.Diagrams.Shapes;
using Point = ElveVel.Drawing.Point;

namespace ElveVel.Diagrams
{
    /// <summary>
    /// Control that maps a logical frame onto its area within the margins and draws the shapes of
    /// its diagram elements.
    /// </summary>
    public abstract class DiagramControl : Control
    {
        protected DiagramElement diagramElementsContainer = new DiagramElement();

        protected double logicalFrameXMin = -10;
        protected double logicalFrameXMax = 10;
        protected double logicalFrameYMin = -10;
        protected double logicalFrameYMax = 10;

        protected int leftMargin = 20;
        protected int rightMargin = 20;
        protected int topMargin = 20;
        protected int bottomMargin = 20;

        protected DiagramControl()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            this.BackColor = Color.White;
        }

        // The setters only store: the frame may pass through an empty range while it is fitted.
        [RuntimeBrowsable(true)]
        public double LogicalFrameXMin
        {
            get { return logicalFrameXMin; }
            set { logicalFrameXMin = value; }
        }

        [RuntimeBrowsable(true)]
        public double LogicalFrameXMax
        {
            get { return logicalFrameXMax; }
            set { logicalFrameXMax = value; }
        }

        [RuntimeBrowsable(true)]
        public double LogicalFrameYMin
        {
            get { return logicalFrameYMin; }
            set { logicalFrameYMin = value; }
        }

        [RuntimeBrowsable(true)]
        public double LogicalFrameYMax
        {
            get { return logicalFrameYMax; }
            set { logicalFrameYMax = value; }
        }

        public double LogicalFrameWidth
        {
            get { return logicalFrameXMax - logicalFrameXMin; }
        }

        public double LogicalFrameHeight
        {
            get { return logicalFrameYMax - logicalFrameYMin; }
        }

        /// <summary>
        /// XMin lies at the left margin, XMax at the right one; YMax at the top margin and YMin at
        /// the bottom one, as screen Y grows downward.
        /// </summary>
        public Point FromLogicalToPhysical(double x, double y)
        {
            return new Point(
                this.leftMargin + (x - this.logicalFrameXMin) * (this.Width - this.leftMargin - this.rightMargin) / this.LogicalFrameWidth,
                this.topMargin + (this.logicalFrameYMax - y) * (this.Height - this.topMargin - this.bottomMargin) / this.LogicalFrameHeight);
        }

        public Point FromPhysicalToLogical(int x, int y)
        {
            return new Point(
                this.logicalFrameXMin + (x - this.leftMargin) * this.LogicalFrameWidth / (this.Width - this.leftMargin - this.rightMargin),
                this.logicalFrameYMax - (y - this.topMargin) * this.LogicalFrameHeight / (this.Height - this.topMargin - this.bottomMargin));
        }

        protected void MoveLogicalFrame(double dx, double dy)
        {
            this.logicalFrameXMin += dx;
            this.logicalFrameXMax += dx;
            this.logicalFrameYMin += dy;
            this.logicalFrameYMax += dy;
        }

        /// <summary>
        /// Scales the frame about its centre; a factor below 1 zooms in.
        /// </summary>
        protected void ZoomLogicalFrame(double factor)
        {
            double centreX = (this.logicalFrameXMin + this.logicalFrameXMax) / 2;
            double centreY = (this.logicalFrameYMin + this.logicalFrameYMax) / 2;
            double halfWidth = this.LogicalFrameWidth * factor / 2;
            double halfHeight = this.LogicalFrameHeight * factor / 2;
            this.logicalFrameXMin = centreX - halfWidth;
            this.logicalFrameXMax = centreX + halfWidth;
            this.logicalFrameYMin = centreY - halfHeight;
            this.logicalFrameYMax = centreY + halfHeight;
        }

        /// <summary>
        /// Repaints the diagram with freshly prepared shapes.
        /// </summary>
        public void Redraw()
        {
            this.Invalidate();
        }

        /// <summary>
        /// Fills the elements with this paint's shapes.
        /// </summary>
        protected abstract void PrepareDiagramShapes();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            this.diagramElementsContainer.ResetDraw();
            this.PrepareDiagramShapes();
            List<DiagramShape> visibleShapes = new List<DiagramShape>();
            this.diagramElementsContainer.CollectVisibleShapes(visibleShapes);
            // OrderBy is stable, so shapes of equal ZOrder keep the order they were added in.
            foreach (DiagramShape shape in visibleShapes.OrderBy(shape => shape.ZOrder))
            {
                shape.Draw(e.Graphics);
            }
        }
    }
}
