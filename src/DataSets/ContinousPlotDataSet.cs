using System;
using System.Drawing.Design;

namespace ElveVel.Plots.DataSets
{
    /// <summary>
    /// Function data set sampled on demand; the delegate and all cached extremes are not serialized
    /// and hold only the field defaults after deserialization.
    /// </summary>
    [Serializable]
    public class ContinousPlotDataSet : PlotDataSet
    {
        [NonSerialized]
        ContinousPlotDataSet.FunctionDelegate function;

        [NonSerialized]
        int samplingQuantity;

        [NonSerialized]
        Interval sampledArgumentInterval;

        // Minimum function value on the sampled region
        [NonSerialized]
        double minimumFunctionValue;

        // Some argument for which the function value was minimal
        [NonSerialized]
        double minimumArgument;

        // Maximum function value on the sampled region
        [NonSerialized]
        double maximumFunctionValue;

        // Some argument for which the function value was maximal  
        [NonSerialized]
        double maximumArgument;

        // Finite minimum function value on the sampled region 
        // (negative infinity values are ignored) 
        [NonSerialized]
        double finiteMinimumFunctionValue;

        // Some argument for which the negative-infinity-ignored 
        // function value was minimal
        [NonSerialized]
        double finiteMinimumArgument;

        //Finite maximum function value on the sampled region
        //(positive infinity values are ignored) 
        [NonSerialized]
        double finiteMaximumFunctionValue;

        //Some argument for which the positive-infinity-ignored 
        //function value was maximal 
        [NonSerialized]
        double finiteMaximumArgument;

        static FunctionDelegate defaultFunction;

        /// <summary>
        /// The fields are first set to the shared default function and to "nothing sampled yet"
        /// extremes, then the function is replaced by the argument, which may be null.
        /// </summary>
        public ContinousPlotDataSet(FunctionDelegate function)
        {
            if (defaultFunction == null)
            {
                defaultFunction = new FunctionDelegate(Constant);
            }

            this.function = defaultFunction;
            this.samplingQuantity = 1000;
            this.sampledArgumentInterval = new Interval(0, 0);
            // The minimum starts at positive and the maximum at negative infinity, so the first
            // sample replaces both.
            this.minimumFunctionValue = Double.PositiveInfinity;
            this.minimumArgument = Double.NaN;
            this.maximumFunctionValue = Double.NegativeInfinity;
            this.maximumArgument = Double.NaN;
            // Finite extremes start at the opposite extreme finite doubles for the same reason.
            this.finiteMinimumFunctionValue = Double.MaxValue;
            this.finiteMinimumArgument = Double.NaN;
            this.finiteMaximumFunctionValue = Double.MinValue;
            this.finiteMaximumArgument = Double.NaN;
            this.function = function;
        }

        public FunctionDelegate Function
        {
            get { return function; }
            set { function = value; }
        }

        // Sets or approximates minimum and maximum function values 
        // on the interval from minimumArgument to maximumArgument 
        private void ComputeMinimumsAndMaximums(double minimumArgument, double maximumArgument)
        {
                //This algorithm allows to avoid iterating over some  
                //sampled argument interval multiple times.
                Interval requiredArgumentInterval = new Interval(minimumArgument, maximumArgument);

                Interval overlappingArgumentInterval
                    = sampledArgumentInterval.Intersection(requiredArgumentInterval);

                // Reuses the previous samples only when the overlap is non-empty and every
                // recorded extreme argument lies inside it; any NaN argument fails Contains and
                // forces a full resample.
                if (!(overlappingArgumentInterval.IsEmpty())
                    && overlappingArgumentInterval.Contains(this.minimumArgument)
                    && overlappingArgumentInterval.Contains(this.maximumArgument)
                    && overlappingArgumentInterval.Contains(this.finiteMinimumArgument)
                    && overlappingArgumentInterval.Contains(this.finiteMaximumArgument))
                {
                    // Samples the parts of the required interval that fall outside the overlap.
                    Interval[] requiredIntervals
                        = requiredArgumentInterval.Difference(overlappingArgumentInterval);
                    foreach (Interval interval in requiredIntervals)
                    {
                        // Each piece gets at least 1% of the sampling quantity plus one, otherwise
                        // a share proportional to its length; with 1000 samples a piece a tenth of
                        // the required length gets max(11, 100) = 100 steps.
                        int n = (int)Math.Max(
                            (1.0 + this.samplingQuantity * 0.01),
                            this.samplingQuantity * interval.Length / requiredArgumentInterval.Length);
                        double step = interval.Length / n;

                        // Counting the n + 1 samples, both ends included, ends the loop even
                        // when a piece of zero length gives a step of zero.
                        for (int i = 0; i <= n; i++)
                        {
                            double argument = interval.MinimumValue + i * step;
                            double newValue = GetValue(argument);
                            // NaN results, including those from a throwing function, are skipped
                            // and never become extremes.
                            if (!(Double.IsNaN(newValue)))
                            {
                                if (newValue < this.minimumFunctionValue)
                                {
                                    this.minimumFunctionValue = newValue;
                                    this.minimumArgument = argument;
                                }
                                if (newValue > maximumFunctionValue)
                                {
                                    maximumFunctionValue = newValue;
                                    this.maximumArgument = argument;
                                }
                                // Infinite values update only the plain extremes, never the finite
                                // ones.
                                if (!(Double.IsInfinity(newValue))
                                    && (newValue < this.finiteMinimumFunctionValue))
                                {
                                    this.finiteMinimumFunctionValue = newValue;
                                    this.finiteMinimumArgument = argument;
                                }
                                if (!(Double.IsInfinity(newValue))
                                    && (newValue > this.finiteMaximumFunctionValue))
                                {
                                    this.finiteMaximumFunctionValue = newValue;
                                    this.finiteMaximumArgument = argument;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A full resample starts again from the "nothing sampled yet" extremes.
                    this.minimumFunctionValue = Double.PositiveInfinity;
                    this.maximumFunctionValue = Double.NegativeInfinity;
                    this.finiteMinimumFunctionValue = Double.MaxValue;
                    this.finiteMaximumFunctionValue = Double.MinValue;
                    this.minimumArgument = this.maximumArgument = Double.NaN;
                    this.finiteMinimumArgument = this.finiteMaximumArgument = Double.NaN;

                    // A zero-length interval gives a step of zero; counting the samples still
                    // ends the loop.
                    double step = requiredArgumentInterval.Length / this.samplingQuantity;

                    for (int i = 0; i <= this.samplingQuantity; i++)
                    {
                        double argument = requiredArgumentInterval.MinimumValue + i * step;
                        double newValue = GetValue(argument);
                        if (!(Double.IsNaN(newValue)))
                        {
                            if (newValue < this.minimumFunctionValue)
                            {
                                this.minimumFunctionValue = newValue;
                                this.minimumArgument = argument;
                            }
                            if (newValue > maximumFunctionValue)
                            {
                                maximumFunctionValue = newValue;
                                this.maximumArgument = argument;
                            }
                            if (!(Double.IsInfinity(newValue))
                                && (newValue < this.finiteMinimumFunctionValue))
                            {
                                this.finiteMinimumFunctionValue = newValue;
                                this.finiteMinimumArgument = argument;
                            }
                            if (!(Double.IsInfinity(newValue))
                                && (newValue > this.finiteMaximumFunctionValue))
                            {
                                this.finiteMaximumFunctionValue = newValue;
                                this.finiteMaximumArgument = argument;
                            }
                        }
                    }
                }

                // Records the required interval as sampled so the next call can reuse the overlap.
                this.sampledArgumentInterval = requiredArgumentInterval;
        }

        /// <summary>
        /// Any exception from the function is swallowed and reported as NaN.
        /// </summary>
        public override double GetValue(double argument)
        {
            double result = Double.NaN;
            try
            {
                result = this.function(argument);
            }
            catch (Exception)
            {
            }
            return result;
        }

        public delegate double FunctionDelegate(double x);

        static double Constant(double x)
        {
            return 0.0;
        }
    }
}
