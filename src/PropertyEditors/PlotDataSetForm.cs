/*
 * Edits a data set through a dialog. The constructor copies every DataSetInfo field into an enum
 * drop-down or a text box. Apply builds a fresh DataSetInfo from those controls and hands it to
 * PlotDataSetEditor.CreateDataSet. The type box decides how much is read back: Code is always
 * copied, but the point lists, interpolation and beyond-data settings are read only for Discrete.
 * For any other type those fields keep a new DataSetInfo's defaults. Number lists go out through
 * FormatNumbers and come back through ParseNumbers, so a shown list can be parsed back as it is.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ElveVel.Plots.DataSets;

namespace ElveVel.Plots.PropertyEditors
{
    /// <summary>
    /// The dialog of PlotDataSetEditor: edits a DataSetInfo and makes the data set it describes.
    /// Numbers are written with a point and parted by spaces.
    /// </summary>
    public class PlotDataSetForm : EditorForm
    {
        internal ComboBox typeBox = NewChoice(typeof(PlotDataSetType));
        internal TextBox argumentsBox = new TextBox();
        internal TextBox functionsBox = new TextBox();
        internal ComboBox interpolationBox = NewChoice(typeof(InterpolationType));
        internal ComboBox leftModeBox = NewChoice(typeof(BeyondArgumentValues));
        internal TextBox leftValueBox = new TextBox();
        internal ComboBox rightModeBox = NewChoice(typeof(BeyondArgumentValues));
        internal TextBox rightValueBox = new TextBox();
        internal TextBox codeBox = new TextBox();

        public PlotDataSetForm(DataSetInfo info)
            : base("Data set")
        {
            // Setting SelectedItem to a boxed value works because NewChoice filled the box with
            // values of the same enum type.
            this.typeBox.SelectedItem = info.Type;
            // A null array is shown as an empty box.
            this.argumentsBox.Text = FormatNumbers(info.ArgumentValues);
            this.functionsBox.Text = FormatNumbers(info.FunctionValues);
            this.interpolationBox.SelectedItem = info.InterpolationType;
            this.leftModeBox.SelectedItem = info.LeftHandBeyondMode;
            this.leftValueBox.Text = FormatNumber(info.LeftHandValue);
            this.rightModeBox.SelectedItem = info.RightHandBeyondMode;
            this.rightValueBox.Text = FormatNumber(info.RightHandValue);
            this.codeBox.Text = info.Code;
            this.AddRow("Type", this.typeBox);
            this.AddRow("Arguments", this.argumentsBox);
            this.AddRow("Function values", this.functionsBox);
            this.AddRow("Interpolation", this.interpolationBox);
            this.AddRow("Left of the data", this.leftModeBox);
            this.AddRow("Left value", this.leftValueBox);
            this.AddRow("Right of the data", this.rightModeBox);
            this.AddRow("Right value", this.rightValueBox);
            this.AddRow("Code: f(x) =", this.codeBox);
        }

        protected override object Apply()
        {
            // A new object is built rather than the one shown being changed. Values from the
            // previous type, such as old point lists when Continous is chosen, are not carried
            // over.
            DataSetInfo info = new DataSetInfo();
            info.Type = (PlotDataSetType)this.typeBox.SelectedItem;
            info.Code = this.codeBox.Text;
            // Only the chosen kind's numbers are read.
            if (info.Type == PlotDataSetType.Discrete)
            {
                info.ArgumentValues = ParseNumbers(this.argumentsBox.Text);
                info.FunctionValues = ParseNumbers(this.functionsBox.Text);
                info.InterpolationType = (InterpolationType)this.interpolationBox.SelectedItem;
                info.LeftHandBeyondMode = (BeyondArgumentValues)this.leftModeBox.SelectedItem;
                info.LeftHandValue = ParseNumber(this.leftValueBox.Text);
                info.RightHandBeyondMode = (BeyondArgumentValues)this.rightModeBox.SelectedItem;
                info.RightHandValue = ParseNumber(this.rightValueBox.Text);
            }
            // Building the data set is left to the editor, which may refuse the info, for example
            // on a code text that does not compile.
            return PlotDataSetEditor.CreateDataSet(info);
        }

        /// <summary>
        /// The list is a DropDownList, so the user can only pick one of the enum's own values.
        /// Those values come back out of SelectedItem as boxed enums that Apply casts directly.
        /// </summary>
        private static ComboBox NewChoice(Type enumType)
        {
            ComboBox choice = new ComboBox();
            choice.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (object value in Enum.GetValues(enumType))
            {
                choice.Items.Add(value);
            }
            return choice;
        }

        /// <summary>
        /// Only the space character separates numbers, and RemoveEmptyEntries drops runs of spaces
        /// and leading or trailing ones. So "0  2 1 " gives {0, 2, 1} in typed order, and empty
        /// text gives an empty array. Each part is read by ParseNumber.
        /// </summary>
        private static double[] ParseNumbers(string text)
        {
            List<double> numbers = new List<double>();
            foreach (string part in text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                numbers.Add(ParseNumber(part));
            }
            return numbers.ToArray();
        }

        private static string FormatNumbers(double[] numbers)
        {
            // Joins with single spaces, for example {0, 1, 2} becomes "0 1 2", matching what
            // ParseNumbers splits.
            return (numbers == null) ? "" : string.Join(" ", Array.ConvertAll<double, string>(numbers, FormatNumber));
        }
    }
}
