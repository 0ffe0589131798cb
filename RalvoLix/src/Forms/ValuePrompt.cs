using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RalvoLix.Forms
{
    /// <summary>
    /// Small dialog that asks the user for one value, typed freely or picked from a list.
    /// </summary>
    public class ValuePrompt : Form
    {
        private readonly Control _valueControl;

        /// <summary>
        /// The entered or picked value after the dialog closed with OK.
        /// </summary>
        public string ValueText => _valueControl.Text;

        /// <summary>
        /// Free form prompt.
        /// </summary>
        public ValuePrompt(string question, string defaultValue, string valueHint, bool multiline, FormStartPosition startPosition)
            : this(question, new TextBox { Text = defaultValue ?? "", Multiline = multiline, Height = multiline ? 80 : 23 }, valueHint, startPosition)
        {
        }

        /// <summary>
        /// Prompt with a list of values; allowValueEditing lets the user type a value not in the
        /// list.
        /// </summary>
        public ValuePrompt(string question, List<string> values, string defaultValue, string valueHint, bool allowValueEditing, FormStartPosition startPosition)
            : this(question, CreateComboBox(values, defaultValue, allowValueEditing), valueHint, startPosition)
        {
        }

        private static ComboBox CreateComboBox(List<string> values, string defaultValue, bool allowValueEditing)
        {
            ComboBox comboBox = new ComboBox();
            comboBox.DropDownStyle = allowValueEditing ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            comboBox.Items.AddRange(values.ToArray());
            if (defaultValue != null && values.Contains(defaultValue))
                comboBox.SelectedItem = defaultValue;
            else if (allowValueEditing)
                comboBox.Text = defaultValue ?? "";
            else if (comboBox.Items.Count > 0)
                comboBox.SelectedIndex = 0;
            return comboBox;
        }

        private ValuePrompt(string question, Control valueControl, string valueHint, FormStartPosition startPosition)
        {
            _valueControl = valueControl;

            Text = question;
            StartPosition = startPosition;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            Label lblQuestion = new Label { Text = question, AutoSize = true, Location = new Point(12, 12) };
            valueControl.Location = new Point(12, 36);
            valueControl.Width = 360;
            Label lblHint = new Label { Text = valueHint ?? "", AutoSize = true, ForeColor = Color.Gray, Location = new Point(12, valueControl.Bottom + 6) };
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(216, lblHint.Bottom + 12) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(297, lblHint.Bottom + 12) };

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(384, btnOK.Bottom + 12);
            Controls.AddRange(new Control[] { lblQuestion, valueControl, lblHint, btnOK, btnCancel });
        }
    }
}
