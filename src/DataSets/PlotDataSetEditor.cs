using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using Microsoft.CSharp;
using ElveVel.Plots.PropertyEditors;

namespace ElveVel.Plots.DataSets
{
    /// <summary>
    /// Edits a data set in a property grid through the dialog of a DataSetInfo.
    /// </summary>
    public class PlotDataSetEditor : UITypeEditor
    {
        // The info that made each data set of this editor, so that its dialog opens on it again.
        private static ConditionalWeakTable<PlotDataSet, DataSetInfo> infos = new ConditionalWeakTable<PlotDataSet, DataSetInfo>();

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return EditorForm.Edit(provider, new PlotDataSetForm(GetInfo((PlotDataSet)value)), value);
        }

        /// <summary>
        /// The info that made the data set, else a new one of its kind with its public bounds.
        /// </summary>
        internal static DataSetInfo GetInfo(PlotDataSet dataSet)
        {
            DataSetInfo info;
            if ((dataSet != null) && infos.TryGetValue(dataSet, out info))
            {
                return info;
            }
            info = new DataSetInfo();
            DiscretePlotDataSet discreteDataSet = dataSet as DiscretePlotDataSet;
            if (discreteDataSet != null)
            {
                info.Type = PlotDataSetType.Discrete;
                info.LeftHandBeyondMode = BeyondArgumentValues.GivenValue;
                info.LeftHandValue = discreteDataSet.LowerArgumentFunctionValue;
                info.RightHandBeyondMode = BeyondArgumentValues.GivenValue;
                info.RightHandValue = discreteDataSet.HigherArgumentFunctionValue;
            }
            return info;
        }

        /// <summary>
        /// Makes the data set that the info describes, or throws an ArgumentException that says
        /// why it can't.
        /// </summary>
        internal static PlotDataSet CreateDataSet(DataSetInfo info)
        {
            PlotDataSet dataSet;
            if (info.Type == PlotDataSetType.Continous)
            {
                dataSet = new ContinousPlotDataSet(CompileFunction(info.Code));
            }
            else
            {
                double[] functionValues = info.FunctionValues;
                if (info.ArgumentValues.Length != functionValues.Length)
                {
                    throw new ArgumentException("Each argument needs one function value.");
                }
                // Pairs in argument order, so the bound function values are those at the ends.
                Array.Sort(info.ArgumentValues, functionValues);
                dataSet = new DiscretePlotDataSet(info.ArgumentValues, functionValues, info.InterpolationType,
                    (info.LeftHandBeyondMode == BeyondArgumentValues.GivenValue || functionValues.Length == 0)
                        ? info.LeftHandValue : functionValues[0],
                    (info.RightHandBeyondMode == BeyondArgumentValues.GivenValue || functionValues.Length == 0)
                        ? info.RightHandValue : functionValues[functionValues.Length - 1]);
            }
            infos.Add(dataSet, info);
            return dataSet;
        }

        /// <summary>
        /// Compiles a C# expression in x, such as Math.Sin(x) * 2, into a function.
        /// </summary>
        private static ContinousPlotDataSet.FunctionDelegate CompileFunction(string code)
        {
            CompilerParameters parameters = new CompilerParameters();
            parameters.GenerateInMemory = true;
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters,
                "using System; public static class PlotFunction { public static double Evaluate(double x) { return "
                + code + "; } }");
            foreach (CompilerError error in results.Errors)
            {
                if (!error.IsWarning)
                {
                    throw new ArgumentException("The code does not compile: " + error.ErrorText);
                }
            }
            return (ContinousPlotDataSet.FunctionDelegate)Delegate.CreateDelegate(typeof(ContinousPlotDataSet.FunctionDelegate),
                results.CompiledAssembly.GetType("PlotFunction").GetMethod("Evaluate"));
        }
    }
}
