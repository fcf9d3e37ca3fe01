using System;

namespace ElveVel.Plots.PropertyEditors
{
    /// <summary>
    /// Kind of data set that a DataSetInfo describes.
    /// </summary>
    public enum PlotDataSetType
    {
        Continous,
        Discrete
    }
}
