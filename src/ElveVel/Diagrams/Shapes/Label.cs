/*
 * Measures a text once when the label is made. On each draw, it places the text's box around the
 * position by the alignment, fills the box and writes the text inside it, turned when vertical.
 * The box sides are the text size rounded up, plus the margin on each side.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Point = ElveVel.Drawing.Point;
using Brush = ElveVel.Drawing.Brush;

namespace ElveVel.Diagrams.Shapes
{
    /// <summary>
    /// Text in a box at a position; the alignment names the side of the position on which the
    /// box lies, so BottomRight puts it below and to the right.
    /// </summary>
    [Serializable]
    public class Label : DiagramShape
    {
        protected Point position;
        protected int margin;
        protected ContentAlignment alignment;
        protected Font font;
        protected Color color;
        protected Brush backgroundStyle;
        protected string text;
        protected bool vertical;
        protected int labelBoxWidth;
        protected int labelBoxHeight;

        // Labels are made on every paint; one surface measures them all.
        private static readonly Graphics measuringGraphics = Graphics.FromImage(new Bitmap(1, 1));

        public Label(Point position, int margin, ContentAlignment alignment, Font font, Color color,
            Brush backgroundStyle, string text, bool vertical, int zOrder)
            : base(zOrder)
        {
            this.position = position;
            this.margin = margin;
            this.alignment = alignment;
            this.font = font;
            this.color = color;
            this.backgroundStyle = backgroundStyle;
            this.text = text;
            this.vertical = vertical;
            // The style is fixed when the label is made, so the box is measured once.
            SizeF textSize = measuringGraphics.MeasureString(text, font);
            // Rounding up keeps the text inside the box. For a text 30.2 by 11.6 with margin 2,
            // the box is 35 by 16, or 16 by 35 when vertical.
            int textWidth = (int)Math.Ceiling(textSize.Width);
            int textHeight = (int)Math.Ceiling(textSize.Height);
            // Turned text swaps the sides of its box.
            this.labelBoxWidth = (vertical ? textHeight : textWidth) + 2 * margin;
            this.labelBoxHeight = (vertical ? textWidth : textHeight) + 2 * margin;
        }

        public int LabelBoxWidth
        {
            get { return labelBoxWidth; }
        }

        public int LabelBoxHeight
        {
            get { return labelBoxHeight; }
        }

        public Rectangle LabelBox
        {
            get
            {
                // For a 40 by 20 box at (100, 50) with MiddleLeft, the box starts at x 60, y 40,
                // so it lies left of the position and is centred on it vertically. Right and
                // Bottom alignments leave x or y as they are.
                int x = (int)position.X;
                int y = (int)position.Y;
                if ((alignment & (ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft)) != 0)
                {
                    x -= labelBoxWidth;
                }
                else if ((alignment & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0)
                {
                    // Integer halving drops the half pixel of an odd size, so a box 41 wide moves
                    // 20 to the left.
                    x -= labelBoxWidth / 2;
                }
                if ((alignment & (ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight)) != 0)
                {
                    y -= labelBoxHeight;
                }
                else if ((alignment & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0)
                {
                    y -= labelBoxHeight / 2;
                }
                return new Rectangle(x, y, labelBoxWidth, labelBoxHeight);
            }
        }

        public string Text
        {
            get { return text; }
        }

        public override void Draw(Graphics graphics)
        {
            Rectangle box = this.LabelBox;
            // The conversion makes a new System.Drawing.Brush on each draw, and the using block
            // disposes of it.
            using (System.Drawing.Brush background = backgroundStyle)
            {
                graphics.FillRectangle(background, box);
            }
            using (SolidBrush textBrush = new SolidBrush(color))
            {
                // Saving the state lets the translation and rotation be undone, so later shapes
                // draw with the untouched transform.
                GraphicsState state = graphics.Save();
                // The origin goes to the text's corner inside the margin: the top left for level
                // text, the bottom left for turned text.
                graphics.TranslateTransform(box.Left + margin, vertical ? box.Bottom - margin : box.Top + margin);
                if (vertical)
                {
                    // Turned text reads upward from the box's lower left corner.
                    graphics.RotateTransform(-90);
                }
                graphics.DrawString(text, font, textBrush, 0, 0);
                graphics.Restore(state);
            }
        }
    }
}
