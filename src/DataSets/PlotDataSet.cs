/*
 * Abstract source of plot data that maps an argument to a function value, edited through
 * PlotDataSetEditor.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace ElveVel.Plots.DataSets
{
    [Serializable]
    [Editor(typeof(PlotDataSetEditor), typeof(UITypeEditor))]
    public abstract class PlotDataSet
    {
        public abstract double GetValue(double argument);
    }
}
