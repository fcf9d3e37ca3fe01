using System;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ElveVel.Plots.PropertyEditors
{
    /// <summary>
    /// Modal dialog of a property editor: a caption and a control a row, then OK and Cancel, and
    /// under them a line as wide as the dialog that wraps what can't be taken. OK closes it only
    /// when Apply makes the new value.
    /// </summary>
    public abstract class EditorForm : Form
    {
        private TableLayoutPanel table = new TableLayoutPanel();
        internal System.Windows.Forms.Label messageLabel = new System.Windows.Forms.Label();
        private object value;

        protected EditorForm(string caption)
        {
            this.Text = caption;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.table.ColumnCount = 2;
            this.table.AutoSize = true;
            this.table.Dock = DockStyle.Fill;
            this.messageLabel.Dock = DockStyle.Bottom;
            this.messageLabel.ForeColor = System.Drawing.Color.Red;
            Button okButton = new Button();
            okButton.Text = "OK";
            okButton.Click += delegate { this.Accept(); };
            Button cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.AutoSize = true;
            buttons.Dock = DockStyle.Bottom;
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
            this.Controls.Add(this.table);
            this.Controls.Add(buttons);
            this.Controls.Add(this.messageLabel);
        }

        protected void AddRow(string caption, Control control)
        {
            System.Windows.Forms.Label captionLabel = new System.Windows.Forms.Label();
            captionLabel.Text = caption;
            captionLabel.AutoSize = true;
            control.Width = 300;
            this.table.Controls.Add(captionLabel);
            this.table.Controls.Add(control);
        }

        /// <summary>
        /// Makes the new value from the controls, or throws a FormatException or an
        /// ArgumentException that says why it can't.
        /// </summary>
        protected abstract object Apply();

        internal void Accept()
        {
            try
            {
                this.value = this.Apply();
                this.DialogResult = DialogResult.OK;
            }
            catch (FormatException exception)
            {
                this.messageLabel.Text = exception.Message;
            }
            catch (ArgumentException exception)
            {
                this.messageLabel.Text = exception.Message;
            }
            this.messageLabel.Height = this.messageLabel.GetPreferredSize(new System.Drawing.Size(this.messageLabel.Width, 0)).Height;
        }

        internal object Value
        {
            get { return value; }
        }

        protected static double ParseNumber(string text)
        {
            double number;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                throw new FormatException("'" + text + "' is not a number.");
            }
            return number;
        }

        protected static string FormatNumber(double number)
        {
            return number.ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Shows the form through the property grid's editor service; the new value on OK, else
        /// the old one.
        /// </summary>
        internal static object Edit(IServiceProvider provider, EditorForm form, object value)
        {
            using (form)
            {
                IWindowsFormsEditorService editorService =
                    (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                return (editorService.ShowDialog(form) == DialogResult.OK) ? form.Value : value;
            }
        }
    }
}
