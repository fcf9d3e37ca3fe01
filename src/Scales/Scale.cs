using System;
using System.ComponentModel;

namespace ElveVel.Plots.Scales
{
    /// <summary>
    /// Maps the logical values of the frame to the real values of a plot and back.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class Scale
    {
        public abstract double GetScaledValue(double value);

        public abstract double GetUnscaledValue(double value);
    }
}
