/*
 * Stores a function as argument/value pairs kept in ascending argument order, and answers GetValue
 * with a binary search. An exact match returns its stored value. Otherwise the insertion point
 * selects the two neighbouring samples, and the interpolation type picks linear, step or cubic
 * Hermite blending between them. Arguments below the first sample or above the last get the lower
 * or higher bound values instead. The shorter constructors chain to the full one: they default the
 * bounds to the first and last stored values, or build evenly spaced arguments.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;

namespace ElveVel.Plots.DataSets
{
    [Serializable]
    public class DiscretePlotDataSet : PlotDataSet
    {
        //Sorted list which contains arguments data values.
        protected List<double> argumentValues;

        //List which contains the function values in the order of their arguments.
        protected List<double> functionValues;

        //The type of interpolation between
        //arguments and functions values.
        protected InterpolationType interpolationType;

        //The minimum argument bound function value which
        //is used when the value doesn't exists. 
        protected double lowerArgumentFunctionValue;

        //The maximum argument bound function value which
        //is used when the value doesn't exists.  
        protected double higherArgumentFunctionValue;

        public DiscretePlotDataSet(
            IEnumerable<double> argumentValues,
            IEnumerable<double> functionValues,
            InterpolationType interpolationType,
            double lowerArgumentFunctionValue,
            double higherArgumentFunctionValue)
        {
            // The arguments are sorted with their function values, so each pair stays together.
            double[] arguments = new List<double>(argumentValues).ToArray();
            // Array.Sort(keys, items) moves each value with its argument, so it needs at least as
            // many values as arguments.
            double[] values = new List<double>(functionValues).ToArray();
            Array.Sort(arguments, values);
            this.functionValues = new List<double>(values);
            this.argumentValues = new List<double>(arguments);
            this.interpolationType = interpolationType;
            this.lowerArgumentFunctionValue = lowerArgumentFunctionValue;
            this.higherArgumentFunctionValue = higherArgumentFunctionValue;
        }

        public DiscretePlotDataSet(
            IEnumerable<double> argumentValues,
            IEnumerable<double> functionValues,
            InterpolationType interpolationType)
            : this(argumentValues, functionValues, interpolationType, 0.0, 0.0)
        {
            // The bounds become the first and last values after sorting; with no values both stay
            // 0.0.
            this.lowerArgumentFunctionValue = (this.functionValues.Count > 0) ? this.functionValues[0] : 0.0;
            this.higherArgumentFunctionValue = (this.functionValues.Count > 0) ? this.functionValues[this.functionValues.Count - 1] : 0.0;
        }

        /// <summary>
        /// One argument per value, start + i * step: with start 0, step 0.5 and three values, the
        /// arguments are 0, 0.5 and 1.
        /// </summary>
        public DiscretePlotDataSet(
            double argumentStartValue,
            double argumentStep,
            IEnumerable<double> functionValues,
            InterpolationType interpolationType)
            : this(new List<double>(), functionValues, interpolationType)
        {
            // The arguments are appended after an empty sort, so the values keep their given
            // order. BinarySearch in GetValue needs ascending arguments, which holds here when
            // argumentStep is positive.
            for (int i = 0; i < this.functionValues.Count; i++)
            {
                this.argumentValues.Add(argumentStartValue + i * argumentStep);
            }
        }

        public double LowerArgumentFunctionValue { get { return lowerArgumentFunctionValue; } set { lowerArgumentFunctionValue = value; } }

        public double HigherArgumentFunctionValue { get { return higherArgumentFunctionValue; } set { higherArgumentFunctionValue = value; } }

        public override double GetValue(double argument)
        {
            // BinarySearch returns the index of an exact match, or else the bitwise complement of
            // the index of the first larger argument.
            int index = argumentValues.BinarySearch(argument);
            if (index >= 0)
            {
                return functionValues[index];
            }
            // For arguments {0, 1, 2} and argument 1.5, the search returns ~2, so index becomes 2
            // and the neighbours are the samples at 1 and 2.
            index = ~index;
            if (interpolationType == InterpolationType.Linear)
            {
                // Index 0 means the argument lies before the first sample, and index equal to
                // Count means it lies after the last.
                if (index == 0)
                {
                    return LowerArgumentFunctionValue;
                }
                else if (index == argumentValues.Count)
                {
                    return HigherArgumentFunctionValue;
                }
                else
                {
                    // With 10 at argument 1 and 30 at argument 2, argument 1.5 gives 10 + 0.5 * 20
                    // / 1 = 20.
                    return functionValues[index - 1] +
                        (argument - argumentValues[index - 1]) *
                        (functionValues[index] - functionValues[index - 1]) /
                        (argumentValues[index] - argumentValues[index - 1]);

                }
            }
            else if (interpolationType == InterpolationType.Step)
            {
                if (index == 0)
                {
                    return LowerArgumentFunctionValue;
                }
                else if (index == argumentValues.Count)
                {
                    return HigherArgumentFunctionValue;
                }
                else
                {
                    // Step mode takes the right-hand neighbour's value, so in the same example any
                    // argument strictly between 1 and 2 returns 30.
                    return functionValues[index];
                }
            }
            else if (interpolationType == InterpolationType.Spline)
            {
                if (index == 0)
                {
                    return LowerArgumentFunctionValue;
                }
                else if (index == argumentValues.Count)
                {
                    return HigherArgumentFunctionValue;
                }
                else
                {
                    // t runs from 0 at the left sample to 1 at the right sample.
                    double t = (argument - argumentValues[index - 1]) / (argumentValues[index] - argumentValues[index - 1]);

                    double funcPrim1 = 0.0;
                    if (index > 1)
                    {
                        // The tangent estimate is the difference of the values one sample either
                        // side, not divided by spacing; the halving at the return turns it into a
                        // central difference.
                        funcPrim1 = functionValues[index] - functionValues[index - 2];
                    }
                    else
                    {
                        // The first segment has no left neighbour, so a point before it is
                        // extrapolated from the segment's value difference times its width. With
                        // width 1, 10 and 30 give an extra point of -10, a difference of 40, and a
                        // halved tangent of 20.
                        double extraPoint = functionValues[index - 1] -
                            (functionValues[index] - functionValues[index - 1]) *
                            (argumentValues[index] - argumentValues[index - 1]);
                        funcPrim1 = functionValues[index] - extraPoint;
                    }

                    double funcPrim2 = 0.0;
                    if (index < argumentValues.Count - 1)
                    {
                        funcPrim2 = functionValues[index + 1] - functionValues[index - 1];
                    }
                    else
                    {
                        // The last segment has no right neighbour, so its own value difference is
                        // used.
                        funcPrim2 = functionValues[index] - functionValues[index - 1];
                    }

                    double f1 = functionValues[index - 1];
                    double f2 = functionValues[index];

                    // Cubic Hermite basis: at t = 0 only f1 remains and at t = 1 only f2, so the
                    // curve passes through both samples.
                    return (2.0 * t * t * t - 3.0 * t * t + 1.0) * f1 +
                        (t * t * t - 2.0 * t * t + t) * funcPrim1 / 2.0 +
                        (-2.0 * t * t * t + 3.0 * t * t) * f2 +
                        (t * t * t - t * t) * funcPrim2 / 2.0;
                }
            }
            else
            {
                // Any interpolation type not handled above yields 0.0 between samples.
                return 0.0;
            }
        }
    }
}
