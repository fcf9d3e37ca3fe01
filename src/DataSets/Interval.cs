/*
 * Closed range of doubles, with a constructor that keeps the minimum no greater than the maximum.
 * Intersection and Difference build new intervals instead of changing this one. Both rely on the
 * constructor collapsing reversed bounds to a single point.
 */
using System;

namespace ElveVel.Plots.DataSets
{
    [Serializable]
    sealed class Interval
    {
        private double minValue;
        private double maxValue;

        public Interval(double a, double b)
        {
            // A reversed pair collapses to a point: Interval(5, 2) becomes [5, 5].
            if (a > b)
            {
                b = a;
            }
            minValue = a;
            maxValue = b;
        }

        public bool Contains(double value)
        {
            return (value >= MinimumValue) && (value <= MaximumValue);
        }

        public bool IsEmpty()
        {
            // Zero length counts as empty, so a single point is empty even though Contains accepts
            // it.
            return MinimumValue == MaximumValue;
        }

        public double MinimumValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        public double MaximumValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        public double Length
        {
            get { return maxValue - minValue; }
        }

        public Interval Intersection(Interval interval)
        {
            // For disjoint ranges the bounds cross and the constructor collapses them. [0, 1] with
            // [3, 4] gives Max 3 and Min 1, hence the empty [3, 3].
            return new Interval(Math.Max(minValue, interval.MinimumValue), Math.Min(maxValue, interval.MaximumValue));
        }

        public Interval[] Difference(Interval interval)
        {
            Interval intersection = Intersection(interval);
            // [0, 10] minus [3, 5] falls to the two-piece branch and yields [0, 3] and [5, 10].
            // When the other interval covers this one, that branch yields two zero-length pieces
            // at the ends.
            if (!(intersection.IsEmpty()))
            {
                if ((minValue < intersection.MinimumValue) && (maxValue == intersection.MaximumValue))
                {
                    return new Interval[] { new Interval(minValue, intersection.MinimumValue) };
                }
                else if ((minValue == intersection.MinimumValue) && (maxValue > intersection.MaximumValue))
                {
                    return new Interval[] { new Interval(intersection.MaximumValue, maxValue) };
                }
                else
                {
                    return new Interval[] { new Interval(minValue, intersection.MinimumValue), new Interval(intersection.MaximumValue, maxValue) };
                }
            }
            else
            {
                return new Interval[] { new Interval(minValue, maxValue) };
            }
        }
    }
}
