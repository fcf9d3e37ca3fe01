/*
 * Holds the serializable settings of one plot data set: its type, argument and function arrays,
 * interpolation, code text, and the left and right beyond-range modes and values, each kept in a
 * plain field behind a property that does no checks.
 */
using System;
using ElveVel.Plots.DataSets;

namespace ElveVel.Plots.PropertyEditors
{
    /// <summary>
    /// Lets runtime serializers store every field, private ones included.
    /// </summary>
    [Serializable()]

    public class DataSetInfo
    {
        public DataSetInfo()
        {
		}

        public PlotDataSetType Type{set{type=value;}get{return type;}}
        /// <summary>
        /// Arrays are stored by reference, not copied, and nothing ties this length to
        /// FunctionValues.
        /// </summary>
        public double[] ArgumentValues{set{argumentValues=value;}get{return argumentValues;}}
        public double[] FunctionValues{set{functionValues=value;}get{return functionValues;}}
        public InterpolationType InterpolationType{set{interpolationType=value;}get{return interpolationType;}}
        public string Code{set{code=value;}get{return code;}}
        /// <summary>
        /// Internal, so only this assembly can read or set the beyond modes.
        /// </summary>
        internal BeyondArgumentValues RightHandBeyondMode{set{rightHandBeyondMode=value;}get{return rightHandBeyondMode;}}
        internal BeyondArgumentValues LeftHandBeyondMode{set{leftHandBeyondMode=value;}get{return leftHandBeyondMode;}}
        public double RightHandValue {set{rightHandValue=value;}get{return rightHandValue;}}
        public double LeftHandValue{set{leftHandValue=value;}get{return leftHandValue;}}

        private PlotDataSetType type;

        private double[] argumentValues;
        private double[] functionValues;
        private InterpolationType interpolationType;

        private string  code;

        private BeyondArgumentValues rightHandBeyondMode;
        private BeyondArgumentValues leftHandBeyondMode;

        private double rightHandValue;
        private double leftHandValue;

    }
}
