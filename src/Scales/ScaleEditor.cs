/*
 * Edits a scale in a property grid through a modal dialog with a single factor box. EditValue
 * passes the current value to ScaleForm, which shows its factor, or 1 when the value is not a
 * LinearScale. On accept, Apply always returns a new LinearScale built from the parsed box text,
 * whatever kind of scale was edited.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using ElveVel.Plots.PropertyEditors;

namespace ElveVel.Plots.Scales
{
    /// <summary>
    /// Edits a scale in a property grid: its dialog shows the factor and makes a LinearScale of
    /// the new one.
    /// </summary>
    public class ScaleEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The "as" cast gives null for any other Scale subclass, which the form then treats as
            // a factor of 1.
            return EditorForm.Edit(provider, new ScaleForm(value as LinearScale), value);
        }

        internal class ScaleForm : EditorForm
        {
            internal TextBox factorBox = new TextBox();

            public ScaleForm(LinearScale scale)
                : base("Scale")
            {
                this.factorBox.Text = FormatNumber((scale != null) ? scale.Factor : 1.0);
                this.AddRow("Factor", this.factorBox);
            }

            protected override object Apply()
            {
                // A new scale is returned instead of the old one being changed, so the grid sees a
                // different object.
                return new LinearScale(ParseNumber(this.factorBox.Text));
            }
        }
    }
}
