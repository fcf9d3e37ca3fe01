using System;

namespace ElveVel.Plots.PropertyEditors
{
    /// <summary>
    /// What a discrete data set answers beyond its data on one side: the first or last function
    /// value, or a given value.
    /// </summary>
    public enum BeyondArgumentValues
    {
        BoundFunctionValue,
        GivenValue
    }
}
