using System;

namespace ElveVel.Plots.DataSets
{
    /// <summary>
    /// How a discrete data set joins its points.
    /// </summary>
    public enum InterpolationType
    {
        Linear,
        Step,
        Spline
    }
}
