/*
 * Keeps a diagram's container in step with a list of elements. Each element that enters the list
 * is attached to the container, and each one that leaves is detached first. Adding one element
 * twice attaches it twice, and each removal drops one link.
 */
using System;
using System.Collections.ObjectModel;

namespace ElveVel.Diagrams
{
    /// <summary>
    /// Elements of a diagram: adding one attaches it to the container that the diagram draws,
    /// removing one detaches it.
    /// </summary>
    public class DiagramElementCollection<T> : Collection<T> where T : DiagramElement
    {
        private DiagramElement container;

        public DiagramElementCollection(DiagramElement container)
        {
            this.container = container;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            item.AddTo(container);
        }

        protected override void SetItem(int index, T item)
        {
            // The old item is detached while this[index] still returns it.
            this[index].RemoveFrom(container);
            base.SetItem(index, item);
            item.AddTo(container);
        }

        protected override void RemoveItem(int index)
        {
            this[index].RemoveFrom(container);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (T item in this)
            {
                item.RemoveFrom(container);
            }
            base.ClearItems();
        }
    }
}
