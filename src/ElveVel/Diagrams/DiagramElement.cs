using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ElveVel.Diagrams.Shapes;

namespace ElveVel.Diagrams
{
    /// <summary>
    /// Part of a diagram: holds the shapes it draws and child elements; it may be attached to
    /// several parents.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DiagramElement
    {
        protected List<DiagramShape> shapes = new List<DiagramShape>();

        protected List<DiagramElement> children = new List<DiagramElement>();

        // Parents are not saved with an element, so saving an item does not drag its diagram
        // along; OnDeserialized rebuilds the links to the saved children.
        [NonSerialized]
        private List<DiagramElement> parents = new List<DiagramElement>();

        protected int zOrder;

        protected bool visible = true;

        public int ZOrder
        {
            get { return zOrder; }
            set { zOrder = value; }
        }

        [RuntimeBrowsable(true)]
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public List<DiagramShape> Shapes
        {
            get { return shapes; }
        }

        public void AddTo(DiagramElement parent)
        {
            parent.children.Add(this);
            this.parents.Add(parent);
        }

        internal void RemoveFrom(DiagramElement parent)
        {
            parent.children.Remove(this);
            this.parents.Remove(parent);
        }

        public void RemoveFromAll()
        {
            foreach (DiagramElement parent in this.parents.ToArray())
            {
                this.RemoveFrom(parent);
            }
        }

        /// <summary>
        /// Clears the shapes of the last draw, here and in the children.
        /// </summary>
        internal virtual void ResetDraw()
        {
            shapes.Clear();
            foreach (DiagramElement element in children)
            {
                element.ResetDraw();
            }
        }

        /// <summary>
        /// Adds the visible shapes of a visible element and of its visible children, in the order
        /// they were added.
        /// </summary>
        internal void CollectVisibleShapes(List<DiagramShape> visibleShapes)
        {
            if (!this.visible)
            {
                return;
            }
            visibleShapes.AddRange(shapes.FindAll(delegate(DiagramShape shape) { return shape.Visible; }));
            foreach (DiagramElement element in children)
            {
                element.CollectVisibleShapes(visibleShapes);
            }
        }

        [OnDeserialized]
        private void RestoreParents(StreamingContext context)
        {
            // Children may be restored before or after their parent.
            if (this.parents == null)
            {
                this.parents = new List<DiagramElement>();
            }
            foreach (DiagramElement element in children)
            {
                if (element.parents == null)
                {
                    element.parents = new List<DiagramElement>();
                }
                element.parents.Add(this);
            }
        }
    }
}
