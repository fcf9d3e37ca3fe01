/*
 * Mutable 2D point with double coordinates that can be built from doubles, floats, ints or
 * System.Drawing points. It converts back to those point types implicitly. Equals, GetHashCode and
 * == compare coordinates, so two separate instances with the same X and Y are equal. The + and -
 * operators work coordinate by coordinate.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Design;

namespace ElveVel.Drawing
{
    [Serializable]
    public class Point
    {
        double x;
        double y;

        public Point() { }

        public Point(double x, double y) : this() 
        {
            this.x = x;
            this.y = y;
        }

        public Point(float x, float y) : this((double)x, (double)y) { }

        public Point(int x, int y) : this((double)x, (double)y) { }

        public Point(System.Drawing.Point point) : this(point.X, point.Y) { }

        public Point(System.Drawing.PointF point) : this(point.X, point.Y) { }

        public double X
        {
            get { return this.x; }
            set { this.x = value; }
        }

        public double Y
        {
            get { return this.y; }
            set { this.y = value; }
        }

        public override bool Equals(object obj)
        {
            // The comparison is exact, so a point with a NaN coordinate is not equal even to
            // itself.
            return obj != null && obj is Point && x == (obj as Point).x && y == (obj as Point).y;
        }

        /// <summary>
        /// Hashing is by the coordinates, as equality is, so equal points land in the same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash follows the current coordinates, so it changes whenever X or Y is set.
            return x.GetHashCode() ^ y.GetHashCode();
        }

        public override string ToString()
        {
            return x.ToString() + ", " + y.ToString();
        }

        public static Point operator-(Point left, Point right)
        {
            // Both operands are dereferenced, so a null operand throws NullReferenceException.
            return new Point(left.x - right.x, left.y - right.y);
        }

        public static Point operator+(Point left, Point right)
        {
            return new Point(left.x + right.x, left.y + right.y);
        }

        /// <summary>
        /// Calls Equals on the left operand; a null left operand equals only null.
        /// </summary>
        public static bool operator==(Point left, Point right)
        {
            return object.ReferenceEquals(left, null) ? object.ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator!=(Point left, Point right)
        {
            return !(left == right);
        }

        public static implicit operator System.Drawing.Point(Point point)
        {
            // Casting to int truncates toward zero: (2.7, -2.7) becomes (2, -2).
            return new System.Drawing.Point((int)point.X, (int)point.Y);
        }

        public static implicit operator System.Drawing.PointF(Point point)
        {
            // Coordinates are rounded to float precision.
            return new System.Drawing.PointF((float)point.X, (float)point.Y);
        }
    }
}
