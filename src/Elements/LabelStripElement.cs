/*
 * Holds the text style of one strip of grid labels and turns each AddLabel call into a GridLabel
 * shape. Each label carries the current margin, alignment, font, color, background, value and
 * orientation. Labels reads the shapes back as GridLabel objects.
 */
using System;
using System.Collections.Generic;
using ElveVel.Diagrams;
using System.Drawing.Drawing2D;
using System.Drawing;
using ElveVel.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using ElveVel.Plots.Scales;
using ElveVel.Plots.Shapes;
using ElveVel.Diagrams.Shapes;
using Point = ElveVel.Drawing.Point;
using Brush = ElveVel.Drawing.Brush;

namespace ElveVel.Plots.Elements
{
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [RuntimeBrowsable(true)]
    public class LabelStripElement : DiagramElement
    {
        protected bool vertical = false;
        protected ContentAlignment alignment = ContentAlignment.BottomRight;
        protected Font font = new Font(Text.DefaultFontName, 13);
        protected Color color = Color.Blue;
        protected Brush backgroundStyle = new Brush(Color.Transparent);
        protected int margin = 1;

        public LabelStripElement() 
        {
            // Label strips use zOrder 300, above grids at 100 and below the plot line at 500.
            zOrder = 300;
        }

        [RuntimeBrowsable(true)]
        public bool Vertical
        {
            get { return vertical; }
            set { vertical = value; }
        }

        [RuntimeBrowsable(true)]
        public ContentAlignment Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }

        [RuntimeBrowsable(true)]
        public Font Font
        {
            get { return font; }
            set { font = value; }
        }

        [RuntimeBrowsable(true)]
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        [RuntimeBrowsable(true)]
        public Brush BackgroundStyle
        {
            get { return backgroundStyle; }
            set { backgroundStyle = value; }
        }

        [RuntimeBrowsable(true)]
        public int Margin
        {
            get { return margin; }
            set { margin = value; }
        }

        internal void AddLabel(Point position, 
            double value, string text)
        {
            // The style values are taken when each label is created, so assigning a property later
            // leaves existing labels unchanged.
            shapes.Add(new GridLabel(position, margin, alignment, font, color, backgroundStyle, text, 
                value, vertical, zOrder));
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<GridLabel> Labels
        {
            get 
            {
                // ConvertAll builds a new list on each call and casts every shape, so a shape that
                // is not a GridLabel throws InvalidCastException.
                return shapes.ConvertAll<GridLabel>(
                    delegate(DiagramShape shape) { return (GridLabel)shape; })
                    .AsReadOnly(); 
            }
        }
    }
}
