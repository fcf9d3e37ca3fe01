/*
 * Base of what a diagram draws. The ZOrder fixed when the shape is made sets its place in the
 * paint order, and Visible decides whether it is collected for painting.
 */
using System;
using System.Drawing;

namespace ElveVel.Diagrams.Shapes
{
    /// <summary>
    /// Something a diagram element draws, in ascending ZOrder.
    /// </summary>
    [Serializable]
    public abstract class DiagramShape
    {
        protected int zOrder;

        protected bool visible = true;

        protected DiagramShape(int zOrder)
        {
            this.zOrder = zOrder;
        }

        public int ZOrder
        {
            get { return zOrder; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public abstract void Draw(Graphics graphics);
    }
}
