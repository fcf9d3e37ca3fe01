using System;

namespace ElveVel.Plots.Elements
{
    /// <summary>
    /// Column on which the vertical label strip lies.
    /// </summary>
    public enum VerticalLabelStripPosition
    {
        LeftBorder,
        RightBorder,
        AxisGridLine,
        LeftmostGridLine,
        RightmostGridLine
    }
}
