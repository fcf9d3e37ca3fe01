using System;

namespace ElveVel.Plots.Elements
{
    /// <summary>
    /// Row on which the horizontal label strip lies.
    /// </summary>
    public enum HorizontalLabelStripPosition
    {
        UpperBorder,
        LowerBorder,
        AxisGridLine,
        HighestGridLine,
        LowestGridLine
    }
}
