/*
 * Maps values by multiplying with a settable factor and unmaps them by dividing. With factor 2, a
 * logical 3 becomes 6 and 6 goes back to 3.
 */
using System;
using ElveVel.Diagrams;

namespace ElveVel.Plots.Scales
{
    /// <summary>
    /// Real value = logical value * factor.
    /// </summary>
    [Serializable]
    public class LinearScale : Scale
    {
        protected double factor;

        public LinearScale(double factor)
        {
            this.factor = factor;
        }

        /// <summary>
        /// This attribute lets Factor show in a property grid filtered to RuntimeBrowsable
        /// properties.
        /// </summary>
        [RuntimeBrowsable(true)]
        public double Factor
        {
            get { return factor; }
            set { factor = value; }
        }

        public override double GetScaledValue(double value)
        {
            return value * factor;
        }

        public override double GetUnscaledValue(double value)
        {
            // A zero factor gives an infinity or NaN here, as double division does.
            return value / factor;
        }
    }
}
